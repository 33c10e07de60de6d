/*
 * Hosts the serial-port connection, the manual reel buttons, the log and the automatic panel, and
 * wires them all to one TetherControlThread created when the form loads. The worker reports
 * errors, status, pressure, reel speed and failsafe through callbacks. Each callback re-posts
 * itself onto the GUI thread with BeginInvoke before touching controls. The panel gets the same
 * gearing data, error and status callbacks and worker. At closing the panel is shut down before
 * the worker.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Tether_Control_Fixed_Speed
{
	//////////////////////////////////////////////////////////////////////////////
	// The owning form: the tether box connection, manual reel control, the log and the automatic
	// panel. The panel keeps the size it gives itself: under Mono, a size set in the designer
	// here is not scaled with the form's font.
	//////////////////////////////////////////////////////////////////////////////
	public partial class TetherControlForm : Form
	{
		private GearingInfo gearingInfo;

		private TetherControlThread tetherControlThread;

		private string lastErrorMessage;

		public TetherControlForm()
		{
			InitializeComponent();

			// Lists the ports present at startup. The saved name goes into the text even if that
			// port is absent, and the user can type over it.
			portComboBox.Items.AddRange(SerialPort.GetPortNames());
			portComboBox.Text = Properties.Settings.Default.portName;
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void TetherControlForm_Load(object sender, EventArgs e)
		{
			// If reading fails, the exception is shown and gearingInfo stays null, and that null
			// is still handed to the worker and the panel.
			try
			{
				gearingInfo = new GearingInfo();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Error reading gearing.xml", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The worker calls back at once, so it is created here, once the handle exists
			tetherControlThread = new TetherControlThread(gearingInfo, ReportError, ReportStatus, PressureReceived, SpeedSet, Failsafe);

			automaticTetherControl1.GearingInfoInstance = gearingInfo;
			automaticTetherControl1.EnableManualControlsCallback = EnableManualControls;
			automaticTetherControl1.ReportErrorCallback = ReportError;
			automaticTetherControl1.ReportStatusCallback = ReportStatus;
			automaticTetherControl1.TetherControlThread = tetherControlThread;
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void TetherControlForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The panel is shut down before the worker it drives.
			automaticTetherControl1.ProgramClosing();
			tetherControlThread.ProgramClosing();
		}

		//////////////////////////////////////////////////////////////////////////////
		// Callbacks, which the worker threads call; each one runs on the GUI thread
		//////////////////////////////////////////////////////////////////////////////
		private void ReportError(string message, string details)
		{
			// Called from a worker thread, it re-posts itself with BeginInvoke, which returns
			// without waiting, and then returns. Each callback below uses the same pattern.
			if (InvokeRequired)
			{
				BeginInvoke(new ExtraCalculations.ReportErrorDelegate(ReportError), message, details);
				return;
			}
			// The worker repeats its error on every pass, so a repeat of the last one is not added
			if (message == lastErrorMessage)
			{
				return;
			}
			// ReportStatus clears this value, so the same error is logged again if it follows a
			// status message.
			lastErrorMessage = message;
			AppendLog("ERROR: " + message);
			// The full details replace the log's tooltip, so only the latest error's details can
			// be seen.
			logToolTip.SetToolTip(logTextBox, details);
		}

		private void ReportStatus(string message)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ExtraCalculations.ReportDelegate(ReportStatus), message);
				return;
			}
			lastErrorMessage = null;
			AppendLog(message);
		}

		private void AppendLog(string text)
		{
			logTextBox.AppendText(DateTime.UtcNow.ToString("HH:mm:ss") + " UTC  " + text + Environment.NewLine);
		}

		private void PressureReceived(double pressure)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new TetherControlThread.PressureReceivedDelegate(PressureReceived), pressure);
				return;
			}
			pressureLabel.Text = String.Format("Pressure: {0:0.00} [mb]", pressure);
		}

		private void SpeedSet(int speed)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new TetherControlThread.SpeedSetDelegate(SpeedSet), speed);
				return;
			}
			// Only the sign matters here: positive shows up, negative shows down and zero shows
			// stopped, matching the 1, -1 and 0 the manual buttons send.
			reelStateLabel.Text = "Reel: " + (speed > 0 ? "up" : (speed < 0 ? "down" : "stopped"));
		}

		private void Failsafe()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ExtraCalculations.NoParamDelegate(Failsafe));
				return;
			}
			// Runs the panel's failsafe handling on the GUI thread.
			automaticTetherControl1.FailsafeHandler();
		}

		private void EnableManualControls(bool enable)
		{
			manualControlGroupBox.Enabled = enable;
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void connectButton_Click(object sender, EventArgs e)
		{
			tetherControlThread.SetCOMPort(portComboBox.Text);
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			// The sign gives the direction: 1 is up, 0 is stop and -1 is down, as SpeedSet labels
			// them.
			tetherControlThread.SetSpeedAsync(1);
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			tetherControlThread.SetSpeedAsync(0);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			tetherControlThread.SetSpeedAsync(-1);
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void getOffsetButton_Click(object sender, EventArgs e)
		{
			try
			{
				// If the query fails, or the value lies outside the control's Minimum and Maximum,
				// an exception is thrown and logged as an error.
				offsetNumericUpDown.Value = (decimal)tetherControlThread.GetPressureOffset();
			}
			catch (Exception ex)
			{
				ReportError("Getting the pressure offset failed: " + ex.Message, ex.ToString());
			}
		}

		private void setOffsetButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The two-decimal value in the control is converted to double before it is sent.
				tetherControlThread.SetPressureOffset((double)offsetNumericUpDown.Value);
			}
			catch (Exception ex)
			{
				ReportError("Setting the pressure offset failed: " + ex.Message, ex.ToString());
			}
		}
	}
}
