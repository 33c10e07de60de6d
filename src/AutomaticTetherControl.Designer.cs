namespace Tether_Control_Fixed_Speed
{
	partial class AutomaticTetherControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label10 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.surfaceAltitudeUnitsLabel = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.startStopAutoButton = new System.Windows.Forms.Button();
			this.balloonCeilingUnitsLabel = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.balloonDataGroupBox = new System.Windows.Forms.GroupBox();
			this.balloonDataRichTextBox = new System.Windows.Forms.RichTextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.ascentDescentProfileDefaultsComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.descentDataGridView = new Tether_Control_Fixed_Speed.BoundListDataGridView();
			this.descentAltitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.descentDelayColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label1 = new System.Windows.Forms.Label();
			this.ascentDataGridView = new Tether_Control_Fixed_Speed.BoundListDataGridView();
			this.altitudeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.delayColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.updateGraphButton = new System.Windows.Forms.Button();
			this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
			this.autoTimer = new System.Windows.Forms.Timer(this.components);
			this.stopPressureDeltaNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.numberOfProfilesNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.surfaceAltitudeNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.balloonCeilingNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.balloonDataGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.descentDataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ascentDataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopPressureDeltaNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numberOfProfilesNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.surfaceAltitudeNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.balloonCeilingNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(530, 0);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(88, 13);
			this.label10.TabIndex = 18;
			this.label10.Text = "Estimated Profile:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(193, 270);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(27, 13);
			this.label5.TabIndex = 16;
			this.label5.Text = "[mb]";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 270);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(92, 13);
			this.label8.TabIndex = 12;
			this.label8.Text = "Stop Press. Delta:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(3, 296);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(96, 13);
			this.label9.TabIndex = 13;
			this.label9.Text = "Number of Profiles:";
			// 
			// surfaceAltitudeUnitsLabel
			// 
			this.surfaceAltitudeUnitsLabel.AutoSize = true;
			this.surfaceAltitudeUnitsLabel.Location = new System.Drawing.Point(193, 218);
			this.surfaceAltitudeUnitsLabel.Name = "surfaceAltitudeUnitsLabel";
			this.surfaceAltitudeUnitsLabel.Size = new System.Drawing.Size(44, 13);
			this.surfaceAltitudeUnitsLabel.TabIndex = 14;
			this.surfaceAltitudeUnitsLabel.Text = "[m ASL]";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(3, 218);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(85, 13);
			this.label7.TabIndex = 10;
			this.label7.Text = "Surface Altitude:";
			// 
			// startStopAutoButton
			// 
			this.startStopAutoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.startStopAutoButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.startStopAutoButton.Location = new System.Drawing.Point(715, 279);
			this.startStopAutoButton.Name = "startStopAutoButton";
			this.startStopAutoButton.Size = new System.Drawing.Size(138, 36);
			this.startStopAutoButton.TabIndex = 8;
			this.startStopAutoButton.Text = "Start Automatic";
			this.startStopAutoButton.UseVisualStyleBackColor = true;
			this.startStopAutoButton.Click += new System.EventHandler(this.startStopAutoButton_Click);
			// 
			// balloonCeilingUnitsLabel
			// 
			this.balloonCeilingUnitsLabel.AutoSize = true;
			this.balloonCeilingUnitsLabel.Location = new System.Drawing.Point(193, 244);
			this.balloonCeilingUnitsLabel.Name = "balloonCeilingUnitsLabel";
			this.balloonCeilingUnitsLabel.Size = new System.Drawing.Size(45, 13);
			this.balloonCeilingUnitsLabel.TabIndex = 15;
			this.balloonCeilingUnitsLabel.Text = "[m AGL]";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(3, 244);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(79, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Balloon Ceiling:";
			// 
			// balloonDataGroupBox
			// 
			this.balloonDataGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.balloonDataGroupBox.Controls.Add(this.balloonDataRichTextBox);
			this.balloonDataGroupBox.Location = new System.Drawing.Point(319, 172);
			this.balloonDataGroupBox.Name = "balloonDataGroupBox";
			this.balloonDataGroupBox.Size = new System.Drawing.Size(218, 143);
			this.balloonDataGroupBox.TabIndex = 17;
			this.balloonDataGroupBox.TabStop = false;
			this.balloonDataGroupBox.Text = "Balloon Data";
			// 
			// balloonDataRichTextBox
			// 
			this.balloonDataRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.balloonDataRichTextBox.Location = new System.Drawing.Point(6, 19);
			this.balloonDataRichTextBox.Name = "balloonDataRichTextBox";
			this.balloonDataRichTextBox.ReadOnly = true;
			this.balloonDataRichTextBox.Size = new System.Drawing.Size(206, 118);
			this.balloonDataRichTextBox.TabIndex = 0;
			this.balloonDataRichTextBox.Text = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 175);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(162, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Ascent/Descent Profile Defaults:";
			// 
			// ascentDescentProfileDefaultsComboBox
			// 
			this.ascentDescentProfileDefaultsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ascentDescentProfileDefaultsComboBox.FormattingEnabled = true;
			this.ascentDescentProfileDefaultsComboBox.Location = new System.Drawing.Point(171, 172);
			this.ascentDescentProfileDefaultsComboBox.Name = "ascentDescentProfileDefaultsComboBox";
			this.ascentDescentProfileDefaultsComboBox.Size = new System.Drawing.Size(142, 21);
			this.ascentDescentProfileDefaultsComboBox.TabIndex = 2;
			this.ascentDescentProfileDefaultsComboBox.SelectedIndexChanged += new System.EventHandler(this.ascentDescentProfileDefaultsComboBox_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(209, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(126, 13);
			this.label2.TabIndex = 21;
			this.label2.Text = "Descent Speeds/Delays:";
			// 
			// descentDataGridView
			// 
			this.descentDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.descentDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.descentAltitudeColumn,
			this.descentDelayColumn});
			this.descentDataGridView.Location = new System.Drawing.Point(212, 16);
			this.descentDataGridView.Name = "descentDataGridView";
			this.descentDataGridView.Size = new System.Drawing.Size(200, 150);
			this.descentDataGridView.TabIndex = 1;
			this.descentDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.descentDataGridView_CellValueChanged);
			// 
			// descentAltitudeColumn
			// 
			this.descentAltitudeColumn.HeaderText = "Alt [m AGL]";
			this.descentAltitudeColumn.Name = "descentAltitudeColumn";
			this.descentAltitudeColumn.Width = 85;
			// 
			// descentDelayColumn
			// 
			this.descentDelayColumn.HeaderText = "Delay [min]";
			this.descentDelayColumn.Name = "descentDelayColumn";
			this.descentDelayColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.descentDelayColumn.Width = 70;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(119, 13);
			this.label1.TabIndex = 20;
			this.label1.Text = "Ascent Speeds/Delays:";
			// 
			// ascentDataGridView
			// 
			this.ascentDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ascentDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.altitudeColumn,
			this.delayColumn});
			this.ascentDataGridView.Location = new System.Drawing.Point(6, 16);
			this.ascentDataGridView.Name = "ascentDataGridView";
			this.ascentDataGridView.Size = new System.Drawing.Size(200, 150);
			this.ascentDataGridView.TabIndex = 0;
			this.ascentDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ascentDataGridView_CellValueChanged);
			// 
			// altitudeColumn
			// 
			this.altitudeColumn.HeaderText = "Alt [m AGL]";
			this.altitudeColumn.Name = "altitudeColumn";
			this.altitudeColumn.Width = 85;
			// 
			// delayColumn
			// 
			this.delayColumn.HeaderText = "Delay [min]";
			this.delayColumn.Name = "delayColumn";
			this.delayColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.delayColumn.Width = 70;
			// 
			// updateGraphButton
			// 
			this.updateGraphButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.updateGraphButton.Location = new System.Drawing.Point(543, 279);
			this.updateGraphButton.Name = "updateGraphButton";
			this.updateGraphButton.Size = new System.Drawing.Size(91, 23);
			this.updateGraphButton.TabIndex = 7;
			this.updateGraphButton.Text = "Update Graph";
			this.updateGraphButton.UseVisualStyleBackColor = true;
			this.updateGraphButton.Click += new System.EventHandler(this.updateGraphButton_Click);
			// 
			// zedGraphControl1
			// 
			this.zedGraphControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.zedGraphControl1.Location = new System.Drawing.Point(543, 16);
			this.zedGraphControl1.Name = "zedGraphControl1";
			this.zedGraphControl1.ScrollGrace = 0D;
			this.zedGraphControl1.ScrollMaxX = 0D;
			this.zedGraphControl1.ScrollMaxY = 0D;
			this.zedGraphControl1.ScrollMaxY2 = 0D;
			this.zedGraphControl1.ScrollMinX = 0D;
			this.zedGraphControl1.ScrollMinY = 0D;
			this.zedGraphControl1.ScrollMinY2 = 0D;
			this.zedGraphControl1.Size = new System.Drawing.Size(310, 257);
			this.zedGraphControl1.TabIndex = 19;
			// 
			// autoTimer
			// 
			this.autoTimer.Interval = 500;
			this.autoTimer.Tick += new System.EventHandler(this.autoTimer_Tick);
			// 
			// stopPressureDeltaNumericUpDown
			// 
			this.stopPressureDeltaNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::Tether_Control_Fixed_Speed.Properties.Settings.Default, "stopPressureDelta", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.stopPressureDeltaNumericUpDown.DecimalPlaces = 2;
			this.stopPressureDeltaNumericUpDown.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.stopPressureDeltaNumericUpDown.Location = new System.Drawing.Point(105, 268);
			this.stopPressureDeltaNumericUpDown.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.stopPressureDeltaNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.stopPressureDeltaNumericUpDown.Name = "stopPressureDeltaNumericUpDown";
			this.stopPressureDeltaNumericUpDown.Size = new System.Drawing.Size(82, 20);
			this.stopPressureDeltaNumericUpDown.TabIndex = 5;
			this.stopPressureDeltaNumericUpDown.Value = global::Tether_Control_Fixed_Speed.Properties.Settings.Default.stopPressureDelta;
			this.stopPressureDeltaNumericUpDown.ValueChanged += new System.EventHandler(this.stopPressureDeltaNumericUpDown_ValueChanged);
			// 
			// numberOfProfilesNumericUpDown
			// 
			this.numberOfProfilesNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::Tether_Control_Fixed_Speed.Properties.Settings.Default, "numberOfProfiles", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.numberOfProfilesNumericUpDown.Location = new System.Drawing.Point(105, 294);
			this.numberOfProfilesNumericUpDown.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.numberOfProfilesNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numberOfProfilesNumericUpDown.Name = "numberOfProfilesNumericUpDown";
			this.numberOfProfilesNumericUpDown.Size = new System.Drawing.Size(58, 20);
			this.numberOfProfilesNumericUpDown.TabIndex = 6;
			this.numberOfProfilesNumericUpDown.Value = global::Tether_Control_Fixed_Speed.Properties.Settings.Default.numberOfProfiles;
			this.numberOfProfilesNumericUpDown.ValueChanged += new System.EventHandler(this.numberOfProfilesNumericUpDown_ValueChanged);
			// 
			// surfaceAltitudeNumericUpDown
			// 
			this.surfaceAltitudeNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::Tether_Control_Fixed_Speed.Properties.Settings.Default, "surfaceAltitude", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.surfaceAltitudeNumericUpDown.Location = new System.Drawing.Point(105, 216);
			this.surfaceAltitudeNumericUpDown.Maximum = new decimal(new int[] {
			9000,
			0,
			0,
			0});
			this.surfaceAltitudeNumericUpDown.Minimum = new decimal(new int[] {
			500,
			0,
			0,
			-2147483648});
			this.surfaceAltitudeNumericUpDown.Name = "surfaceAltitudeNumericUpDown";
			this.surfaceAltitudeNumericUpDown.Size = new System.Drawing.Size(82, 20);
			this.surfaceAltitudeNumericUpDown.TabIndex = 3;
			this.surfaceAltitudeNumericUpDown.Value = global::Tether_Control_Fixed_Speed.Properties.Settings.Default.surfaceAltitude;
			this.surfaceAltitudeNumericUpDown.ValueChanged += new System.EventHandler(this.surfaceAltitudeNumericUpDown_ValueChanged);
			// 
			// balloonCeilingNumericUpDown
			// 
			this.balloonCeilingNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::Tether_Control_Fixed_Speed.Properties.Settings.Default, "balloonCeiling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.balloonCeilingNumericUpDown.Location = new System.Drawing.Point(105, 242);
			this.balloonCeilingNumericUpDown.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.balloonCeilingNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.balloonCeilingNumericUpDown.Name = "balloonCeilingNumericUpDown";
			this.balloonCeilingNumericUpDown.Size = new System.Drawing.Size(82, 20);
			this.balloonCeilingNumericUpDown.TabIndex = 4;
			this.balloonCeilingNumericUpDown.Value = global::Tether_Control_Fixed_Speed.Properties.Settings.Default.balloonCeiling;
			this.balloonCeilingNumericUpDown.ValueChanged += new System.EventHandler(this.balloonCeilingNumericUpDown_ValueChanged);
			// 
			// AutomaticTetherControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.zedGraphControl1);
			this.Controls.Add(this.updateGraphButton);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.stopPressureDeltaNumericUpDown);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.numberOfProfilesNumericUpDown);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.surfaceAltitudeNumericUpDown);
			this.Controls.Add(this.surfaceAltitudeUnitsLabel);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.balloonCeilingNumericUpDown);
			this.Controls.Add(this.startStopAutoButton);
			this.Controls.Add(this.balloonCeilingUnitsLabel);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.balloonDataGroupBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.ascentDescentProfileDefaultsComboBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.descentDataGridView);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ascentDataGridView);
			this.Name = "AutomaticTetherControl";
			this.Size = new System.Drawing.Size(856, 318);
			this.balloonDataGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.descentDataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ascentDataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stopPressureDeltaNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numberOfProfilesNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.surfaceAltitudeNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.balloonCeilingNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown stopPressureDeltaNumericUpDown;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numberOfProfilesNumericUpDown;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown surfaceAltitudeNumericUpDown;
		private System.Windows.Forms.Label surfaceAltitudeUnitsLabel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown balloonCeilingNumericUpDown;
		private System.Windows.Forms.Button startStopAutoButton;
		private System.Windows.Forms.Label balloonCeilingUnitsLabel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox balloonDataGroupBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox ascentDescentProfileDefaultsComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DataGridView descentDataGridView;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView ascentDataGridView;
		private System.Windows.Forms.Button updateGraphButton;
		private System.Windows.Forms.RichTextBox balloonDataRichTextBox;
		private ZedGraph.ZedGraphControl zedGraphControl1;
		private System.Windows.Forms.Timer autoTimer;
		private System.Windows.Forms.DataGridViewTextBoxColumn descentAltitudeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn descentDelayColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn altitudeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn delayColumn;
	}
}
