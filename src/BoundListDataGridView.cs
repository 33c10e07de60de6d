using System;
using System.Windows.Forms;

namespace Tether_Control_Fixed_Speed
{
	//////////////////////////////////////////////////////////////////////////////
	// The grid of the ascent and descent tables. Under Mono, DataGridView adds an item to its
	// bound list as soon as the new row is entered, and the nested current-cell moves of its own
	// edit handling then cancel, re-add and strand such items, or throw. Here only the outermost
	// move adds a row, the current cell leaves the new row before its item is added, the item is
	// committed when an edit in it ends, and an item left empty below other rows is cancelled when
	// the grid loses the focus. Elsewhere it is a plain DataGridView.
	//////////////////////////////////////////////////////////////////////////////
	public class BoundListDataGridView : DataGridView
	{
		private static readonly bool isMono = Type.GetType("Mono.Runtime") != null;
		private int currentCellMoveDepth = 0;

		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			if (isMono && currentCellMoveDepth == 0 && rowIndex == NewRowIndex && OnNewRowItem && CurrentCell.ColumnIndex != columnIndex && !IsCurrentCellInEditMode)
			{
				// To another cell of an untouched new row: Mono would cancel the row's item under
				// the move, so the row is left first and entered again.
				MoveOffNewRow();
			}
			currentCellMoveDepth++;
			try
			{
				return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
			}
			finally
			{
				currentCellMoveDepth--;
			}
		}

		protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
		{
			if (!isMono)
			{
				base.OnUserAddedRow(e);
				return;
			}
			if (currentCellMoveDepth > 1)
			{
				return;
			}
			bool onlyRow = NewRowIndex == 0;
			MoveOffNewRow();
			base.OnUserAddedRow(e);
			if (onlyRow)
			{
				// Mono throws when it cancels the only item, so that one is committed at once.
				CommitCurrentItem();
			}
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			if (isMono && e.RowIndex == NewRowIndex)
			{
				CommitCurrentItem();
			}
			base.OnCellEndEdit(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			if (isMono && OnNewRowItem)
			{
				MoveOffNewRow();
			}
			base.OnLeave(e);
		}

		// The current cell is on the item of the new row, below other rows
		private bool OnNewRowItem
		{
			get
			{
				return CurrentCell != null && CurrentCell.RowIndex == NewRowIndex && NewRowIndex > 0 && CurrentCell.OwningRow.DataBoundItem != null;
			}
		}

		private void CommitCurrentItem()
		{
			if (DataSource != null)
			{
				BindingContext[DataSource, DataMember].EndCurrentEdit();
			}
		}

		private void MoveOffNewRow()
		{
			CurrentCell = NewRowIndex > 0 ? Rows[NewRowIndex - 1].Cells[CurrentCell.ColumnIndex] : null;
		}
	}
}
