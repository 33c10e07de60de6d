namespace Tether_Control_Fixed_Speed
{
	partial class TetherControlForm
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
			this.components = new System.ComponentModel.Container();
			this.portLabel = new System.Windows.Forms.Label();
			this.portComboBox = new System.Windows.Forms.ComboBox();
			this.connectButton = new System.Windows.Forms.Button();
			this.manualControlGroupBox = new System.Windows.Forms.GroupBox();
			this.upButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.pressureLabel = new System.Windows.Forms.Label();
			this.reelStateLabel = new System.Windows.Forms.Label();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.offsetNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.getOffsetButton = new System.Windows.Forms.Button();
			this.setOffsetButton = new System.Windows.Forms.Button();
			this.logTextBox = new System.Windows.Forms.TextBox();
			this.logToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.automaticTetherControl1 = new Tether_Control_Fixed_Speed.AutomaticTetherControl();
			this.manualControlGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.offsetNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// portLabel
			// 
			this.portLabel.AutoSize = true;
			this.portLabel.Location = new System.Drawing.Point(12, 15);
			this.portLabel.Name = "portLabel";
			this.portLabel.Size = new System.Drawing.Size(29, 13);
			this.portLabel.TabIndex = 0;
			this.portLabel.Text = "Port:";
			// 
			// portComboBox
			// 
			this.portComboBox.FormattingEnabled = true;
			this.portComboBox.Location = new System.Drawing.Point(47, 12);
			this.portComboBox.Name = "portComboBox";
			this.portComboBox.Size = new System.Drawing.Size(200, 21);
			this.portComboBox.TabIndex = 1;
			// 
			// connectButton
			// 
			this.connectButton.Location = new System.Drawing.Point(253, 11);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(75, 23);
			this.connectButton.TabIndex = 2;
			this.connectButton.Text = "Connect";
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
			// 
			// manualControlGroupBox
			// 
			this.manualControlGroupBox.Controls.Add(this.upButton);
			this.manualControlGroupBox.Controls.Add(this.stopButton);
			this.manualControlGroupBox.Controls.Add(this.downButton);
			this.manualControlGroupBox.Location = new System.Drawing.Point(12, 42);
			this.manualControlGroupBox.Name = "manualControlGroupBox";
			this.manualControlGroupBox.Size = new System.Drawing.Size(316, 55);
			this.manualControlGroupBox.TabIndex = 3;
			this.manualControlGroupBox.TabStop = false;
			this.manualControlGroupBox.Text = "Manual Control";
			// 
			// upButton
			// 
			this.upButton.Location = new System.Drawing.Point(6, 19);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(96, 23);
			this.upButton.TabIndex = 0;
			this.upButton.Text = "Up";
			this.upButton.UseVisualStyleBackColor = true;
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Location = new System.Drawing.Point(110, 19);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(96, 23);
			this.stopButton.TabIndex = 1;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// downButton
			// 
			this.downButton.Location = new System.Drawing.Point(214, 19);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(96, 23);
			this.downButton.TabIndex = 2;
			this.downButton.Text = "Down";
			this.downButton.UseVisualStyleBackColor = true;
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// pressureLabel
			// 
			this.pressureLabel.AutoSize = true;
			this.pressureLabel.Location = new System.Drawing.Point(12, 106);
			this.pressureLabel.Name = "pressureLabel";
			this.pressureLabel.Size = new System.Drawing.Size(90, 13);
			this.pressureLabel.TabIndex = 4;
			this.pressureLabel.Text = "Pressure: --- [mb]";
			// 
			// reelStateLabel
			// 
			this.reelStateLabel.AutoSize = true;
			this.reelStateLabel.Location = new System.Drawing.Point(180, 106);
			this.reelStateLabel.Name = "reelStateLabel";
			this.reelStateLabel.Size = new System.Drawing.Size(80, 13);
			this.reelStateLabel.TabIndex = 5;
			this.reelStateLabel.Text = "Reel: unknown";
			// 
			// offsetLabel
			// 
			this.offsetLabel.AutoSize = true;
			this.offsetLabel.Location = new System.Drawing.Point(12, 136);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(110, 13);
			this.offsetLabel.TabIndex = 6;
			this.offsetLabel.Text = "Pressure Offset [mb]:";
			// 
			// offsetNumericUpDown
			// 
			this.offsetNumericUpDown.DecimalPlaces = 2;
			this.offsetNumericUpDown.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.offsetNumericUpDown.Location = new System.Drawing.Point(128, 134);
			this.offsetNumericUpDown.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			-2147483648});
			this.offsetNumericUpDown.Name = "offsetNumericUpDown";
			this.offsetNumericUpDown.Size = new System.Drawing.Size(60, 20);
			this.offsetNumericUpDown.TabIndex = 7;
			// 
			// getOffsetButton
			// 
			this.getOffsetButton.Location = new System.Drawing.Point(194, 132);
			this.getOffsetButton.Name = "getOffsetButton";
			this.getOffsetButton.Size = new System.Drawing.Size(64, 23);
			this.getOffsetButton.TabIndex = 8;
			this.getOffsetButton.Text = "Get Offset";
			this.getOffsetButton.UseVisualStyleBackColor = true;
			this.getOffsetButton.Click += new System.EventHandler(this.getOffsetButton_Click);
			// 
			// setOffsetButton
			// 
			this.setOffsetButton.Location = new System.Drawing.Point(264, 132);
			this.setOffsetButton.Name = "setOffsetButton";
			this.setOffsetButton.Size = new System.Drawing.Size(64, 23);
			this.setOffsetButton.TabIndex = 9;
			this.setOffsetButton.Text = "Set Offset";
			this.setOffsetButton.UseVisualStyleBackColor = true;
			this.setOffsetButton.Click += new System.EventHandler(this.setOffsetButton_Click);
			// 
			// logTextBox
			// 
			this.logTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.logTextBox.Location = new System.Drawing.Point(340, 12);
			this.logTextBox.Multiline = true;
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.ReadOnly = true;
			this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.logTextBox.Size = new System.Drawing.Size(528, 160);
			this.logTextBox.TabIndex = 10;
			// 
			// automaticTetherControl1
			// 
			this.automaticTetherControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.automaticTetherControl1.Location = new System.Drawing.Point(12, 180);
			this.automaticTetherControl1.Name = "automaticTetherControl1";
			this.automaticTetherControl1.TabIndex = 11;
			// 
			// TetherControlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(880, 510);
			this.Controls.Add(this.portLabel);
			this.Controls.Add(this.portComboBox);
			this.Controls.Add(this.connectButton);
			this.Controls.Add(this.manualControlGroupBox);
			this.Controls.Add(this.pressureLabel);
			this.Controls.Add(this.reelStateLabel);
			this.Controls.Add(this.offsetLabel);
			this.Controls.Add(this.offsetNumericUpDown);
			this.Controls.Add(this.getOffsetButton);
			this.Controls.Add(this.setOffsetButton);
			this.Controls.Add(this.logTextBox);
			this.Controls.Add(this.automaticTetherControl1);
			this.Name = "TetherControlForm";
			this.Text = "Tether Control (Fixed Speed)";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TetherControlForm_FormClosing);
			this.Load += new System.EventHandler(this.TetherControlForm_Load);
			this.manualControlGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.offsetNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label portLabel;
		private System.Windows.Forms.ComboBox portComboBox;
		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.GroupBox manualControlGroupBox;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Label pressureLabel;
		private System.Windows.Forms.Label reelStateLabel;
		private System.Windows.Forms.Label offsetLabel;
		private System.Windows.Forms.NumericUpDown offsetNumericUpDown;
		private System.Windows.Forms.Button getOffsetButton;
		private System.Windows.Forms.Button setOffsetButton;
		private System.Windows.Forms.TextBox logTextBox;
		private System.Windows.Forms.ToolTip logToolTip;
		private AutomaticTetherControl automaticTetherControl1;
	}
}
