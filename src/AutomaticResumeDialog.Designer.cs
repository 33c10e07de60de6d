namespace Tether_Control_Fixed_Speed
{
	partial class AutomaticResumeDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.resumeAscentRadioButton = new System.Windows.Forms.RadioButton();
			this.goToDescentRadioButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.Location = new System.Drawing.Point(12, 9);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(265, 13);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "The balloon is already above its start point.";
			// 
			// resumeAscentRadioButton
			// 
			this.resumeAscentRadioButton.AutoSize = true;
			this.resumeAscentRadioButton.Checked = true;
			this.resumeAscentRadioButton.Location = new System.Drawing.Point(15, 35);
			this.resumeAscentRadioButton.Name = "resumeAscentRadioButton";
			this.resumeAscentRadioButton.Size = new System.Drawing.Size(98, 17);
			this.resumeAscentRadioButton.TabIndex = 1;
			this.resumeAscentRadioButton.TabStop = true;
			this.resumeAscentRadioButton.Text = "Resume ascent";
			this.resumeAscentRadioButton.UseVisualStyleBackColor = true;
			// 
			// goToDescentRadioButton
			// 
			this.goToDescentRadioButton.AutoSize = true;
			this.goToDescentRadioButton.Location = new System.Drawing.Point(15, 58);
			this.goToDescentRadioButton.Name = "goToDescentRadioButton";
			this.goToDescentRadioButton.Size = new System.Drawing.Size(92, 17);
			this.goToDescentRadioButton.TabIndex = 2;
			this.goToDescentRadioButton.Text = "Go to descent";
			this.goToDescentRadioButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(121, 86);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(202, 86);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// AutomaticResumeDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(289, 121);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.resumeAscentRadioButton);
			this.Controls.Add(this.goToDescentRadioButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutomaticResumeDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Resume Automatic Control";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.RadioButton resumeAscentRadioButton;
		private System.Windows.Forms.RadioButton goToDescentRadioButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
