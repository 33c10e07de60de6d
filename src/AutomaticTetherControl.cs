using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Media;
using System.Threading;
using ZedGraph;


namespace Tether_Control_Fixed_Speed
{
	//////////////////////////////////////////////////////////////////////////////
	//
	//////////////////////////////////////////////////////////////////////////////
	public partial class AutomaticTetherControl : UserControl
	{
		private SkySondeDataReceiver skySondeDataReceiver = new SkySondeDataReceiver();

		private BindingList<AutoAltSpeedDelay> ascentAltSpeedDelayList = new BindingList<AutoAltSpeedDelay>();

		private BindingList<AutoAltSpeedDelay> descentAltSpeedDelayList = new BindingList<AutoAltSpeedDelay>();

		/// <summary>
		/// Holds recent calculated vertical directions for the wrong-direction check.
		/// </summary>
		private List<int> calculatedDirectionList = new List<int>();

		private PointPairList balloonGraphData;

		private PointPairList estimatedGraphData;

		private DateTime graphStartDateTime;

		private double graphElapsedMinutes;

		private TetherControlThread tetherControlThread;

		private GearingInfo gearingInfo;

		private ExtraCalculations.EnableDelegate enableManualControls;

		private ExtraCalculations.ReportErrorDelegate reportError;

		private ExtraCalculations.ReportDelegate reportStatus;

		private bool autoModeStarted;

		private int autoProfilesRemaining;

		private bool autoInAscent;

		/// <summary>
		/// During ascent this counts up from 0, where Count means all levels are passed. During
		/// descent it counts down, where -1 means none remain.
		/// </summary>
		private int stopThresholdIndex;

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// This is the set function used by the owning form to pass in a reference to the
		// TetherControlThread object so that this class may control the speed of the reel
		public TetherControlThread TetherControlThread
		{
			set
			{
				tetherControlThread = value;

				// Seeds the altitude only when the receiver has none yet and a valid pressure is
				// available.
				if (double.IsNaN(skySondeDataReceiver.GetSkySondeData().geopotAltitude))
				{
					double curPressure = tetherControlThread.GetLatestPressure();

					if (!double.IsNaN(curPressure))
					{
						skySondeDataReceiver.ReinitializeGeopotAltitude(curPressure, (double)Properties.Settings.Default.surfaceAltitude);
					}
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// This is the set function used by the owning form to pass in a reference to the
		// GearingInfo object so that this class may convert speed commands into true RPM values
		public GearingInfo GearingInfoInstance
		{
			set
			{
				gearingInfo = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// This is the set function used by the owning form to pass in its callback
		// function for enabling or disabling the manual controls
		public ExtraCalculations.EnableDelegate EnableManualControlsCallback
		{
			set
			{
				enableManualControls = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// This is the set function used by the owning form to pass in its callback
		// function for error reporting
		public ExtraCalculations.ReportErrorDelegate ReportErrorCallback
		{
			set
			{
				reportError = value;
				skySondeDataReceiver.ReportErrorCallback = reportError;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// This is the set function used by the owning form to pass in its callback
		// function for status logging
		public ExtraCalculations.ReportDelegate ReportStatusCallback
		{
			set
			{
				reportStatus = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////	
		// A helper function for parsing xml text strings into a list of doubles
		private List<double> ParseCSVList(string csvStr)
		{
			List<double> myList = new List<double>();
			string[] tokens = csvStr.Split(',');
			foreach (String curToken in tokens)
			{
				// An empty token, such as one from a trailing comma, throws FormatException here.
				myList.Add(Double.Parse(curToken, CultureInfo.InvariantCulture));
			}
			return myList;
		}

		// Class for storing profiles read from xml
		private class DefaultAutoAltSpeedDelayProfile
		{
			public string Name { get; set; }
			public BindingList<AutoAltSpeedDelay> AscentList { get; private set; }
			public BindingList<AutoAltSpeedDelay> DescentList { get; private set; }
			public DefaultAutoAltSpeedDelayProfile()
			{
				Name = "";
				AscentList = new BindingList<AutoAltSpeedDelay>();
				DescentList = new BindingList<AutoAltSpeedDelay>();
			}
			public override string ToString()
			{
				return Name;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void ParseXMLAscentDescentProfileDefaults()
		{
			ascentDescentProfileDefaultsComboBox.Items.Clear();
			if (!File.Exists("ascentDescentProfileDefaults.xml"))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			// With no resolver, the loader does not fetch external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load("ascentDescentProfileDefaults.xml");
			XmlNodeList profilesList = doc.GetElementsByTagName("profile");
			foreach (XmlNode curNode in profilesList)
			{
				DefaultAutoAltSpeedDelayProfile curProfile = new DefaultAutoAltSpeedDelayProfile();
				foreach (XmlNode curChild in curNode.ChildNodes)
				{
					if (curChild.Name == "name")
					{
						// An empty element has no FirstChild and throws. The constructor's catch
						// then shows the error and resets the settings.
						curProfile.Name = curChild.FirstChild.Value;
					}
					else if (curChild.Name == "ascent")
					{
						List<double> altitudes = new List<double>();
						List<double> delays = new List<double>();

						foreach (XmlNode curProfileChild in curChild.ChildNodes)
						{
							if (curProfileChild.Name == "altitudes")
							{
								altitudes = ParseCSVList(curProfileChild.FirstChild.Value);
							}
							else if (curProfileChild.Name == "delays")
							{
								delays = ParseCSVList(curProfileChild.FirstChild.Value);
							}
						}
						// Altitudes and delays pair by index, so both lists must be the same
						// length.
						if (altitudes.Count != delays.Count)
						{
							throw new Exception("Count mismatch in ascent profile default " + curProfile.Name);
						}
						for (int i = 0; i < altitudes.Count; ++i)
						{
							curProfile.AscentList.Add(new AutoAltSpeedDelay(altitudes[i], delays[i]));
						}
					}
					else if (curChild.Name == "descent")
					{
						List<double> altitudes = new List<double>();
						List<double> delays = new List<double>();

						foreach (XmlNode curProfileChild in curChild.ChildNodes)
						{
							if (curProfileChild.Name == "altitudes")
							{
								altitudes = ParseCSVList(curProfileChild.FirstChild.Value);
							}
							else if (curProfileChild.Name == "delays")
							{
								delays = ParseCSVList(curProfileChild.FirstChild.Value);
							}
						}
						if (altitudes.Count != delays.Count)
						{
							throw new Exception("Count mismatch in descent profile default " + curProfile.Name);
						}
						for (int i = 0; i < altitudes.Count; ++i)
						{
							curProfile.DescentList.Add(new AutoAltSpeedDelay(altitudes[i], delays[i]));
						}
					}
				}
				// A profile without ascent or descent elements is still added, with empty lists.
				ascentDescentProfileDefaultsComboBox.Items.Add(curProfile);
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void LoadProfilesFromProperties()
		{
			// Since there is no atomic assignment of a list to a property I will copy the default into
			// the lists
			if (Properties.Settings.Default.ascentProfileAltitudeList.Length != Properties.Settings.Default.ascentProfileDelayList.Length ||
				Properties.Settings.Default.descentProfileAltitudeList.Length != Properties.Settings.Default.descentProfileDelayList.Length)
			{
				// The four arrays pair by index. A length mismatch makes the stored profile
				// unusable, so all settings fall back to their defaults.
				Properties.Settings.Default.Reset();
				Properties.Settings.Default.Save();
			}
			ascentAltSpeedDelayList.Clear();
			for (int i = 0; i < Properties.Settings.Default.ascentProfileAltitudeList.Length; ++i)
			{
				ascentAltSpeedDelayList.Add(new AutoAltSpeedDelay(Properties.Settings.Default.ascentProfileAltitudeList[i], Properties.Settings.Default.ascentProfileDelayList[i]));
			}
			descentAltSpeedDelayList.Clear();
			for (int i = 0; i < Properties.Settings.Default.descentProfileAltitudeList.Length; ++i)
			{
				descentAltSpeedDelayList.Add(new AutoAltSpeedDelay(Properties.Settings.Default.descentProfileAltitudeList[i], Properties.Settings.Default.descentProfileDelayList[i]));
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void SaveProfilesToProperties()
		{
			// Convert the lists of AutoAltSpeedDelay into the four C# 'atomic' double lists
			Properties.Settings.Default.ascentProfileAltitudeList = ascentAltSpeedDelayList.Select(a => a.Altitude).ToArray();
			Properties.Settings.Default.ascentProfileDelayList = ascentAltSpeedDelayList.Select(d => d.Delay).ToArray();
			Properties.Settings.Default.descentProfileAltitudeList = descentAltSpeedDelayList.Select(a => a.Altitude).ToArray();
			Properties.Settings.Default.descentProfileDelayList = descentAltSpeedDelayList.Select(d => d.Delay).ToArray();
			Properties.Settings.Default.Save();
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		public AutomaticTetherControl()
		{
			InitializeComponent();

			balloonGraphData = new PointPairList();
			estimatedGraphData = new PointPairList();

			graphStartDateTime = DateTime.UtcNow;
			graphElapsedMinutes = 0;

			LineItem balloonCurve = zedGraphControl1.GraphPane.AddCurve("automatic profile", balloonGraphData, Color.Red, SymbolType.None);
			balloonCurve.Line.Width = 2.0f;
			LineItem estimatedCurve = zedGraphControl1.GraphPane.AddCurve("estimated profile", estimatedGraphData, Color.Blue, SymbolType.None);
			estimatedCurve.Line.Width = 2.0f;
			zedGraphControl1.GraphPane.Title.IsVisible = false;
			zedGraphControl1.GraphPane.XAxis.Title.Text = "Elapsed Time [min]";
			zedGraphControl1.GraphPane.YAxis.Title.Text = "Altitude [m AGL]";
			zedGraphControl1.GraphPane.Legend.IsVisible = false;

			try
			{
				skySondeDataReceiver.DataReceived = new SkySondeDataReceiver.SkySondeDataReceivedDelegate(SkySondeDataReceived);

				ascentDataGridView.AutoGenerateColumns = false;
				ascentDataGridView.Columns[0].DataPropertyName = "Altitude";
				ascentDataGridView.Columns[1].DataPropertyName = "Delay";

				descentDataGridView.AutoGenerateColumns = false;
				descentDataGridView.Columns[0].DataPropertyName = "Altitude";
				descentDataGridView.Columns[1].DataPropertyName = "Delay";

				ascentDataGridView.Columns[0].ValueType = typeof(double);
				ascentDataGridView.Columns[1].ValueType = typeof(double);
				descentDataGridView.Columns[0].ValueType = typeof(double);
				descentDataGridView.Columns[1].ValueType = typeof(double);

				ParseXMLAscentDescentProfileDefaults();

				// The lists are filled before they are bound: under Mono, the first item added to
				// an empty bound list throws in the grid.
				LoadProfilesFromProperties();

				ascentDataGridView.DataSource = ascentAltSpeedDelayList;
				descentDataGridView.DataSource = descentAltSpeedDelayList;

				// Called directly to fill the unit labels at startup; the handlers ignore their
				// arguments.
				surfaceAltitudeNumericUpDown_ValueChanged(null, null);
				balloonCeilingNumericUpDown_ValueChanged(null, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString(), "Error setting up automatic tether control", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A failed setup resets the settings so the next start uses defaults.
				Properties.Settings.Default.Reset();
				Properties.Settings.Default.Save();
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		// 
		////////////////////////////////////////////////////////////////////////////////
		public void ProgramClosing()
		{
			// Profiles are saved before the receiver is shut down.
			SaveProfilesToProperties();
			skySondeDataReceiver.ProgramClosing();
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void ascentDescentProfileDefaultsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ascentDescentProfileDefaultsComboBox.SelectedIndex >= 0)
			{
				// The grids get copies of the profile's rows, so grid edits leave the stored
				// default as it is.
				ascentAltSpeedDelayList = new BindingList<AutoAltSpeedDelay>(((DefaultAutoAltSpeedDelayProfile)ascentDescentProfileDefaultsComboBox.Items[ascentDescentProfileDefaultsComboBox.SelectedIndex]).AscentList.Select(a => new AutoAltSpeedDelay(a.Altitude, a.Delay)).ToList());
				descentAltSpeedDelayList = new BindingList<AutoAltSpeedDelay>(((DefaultAutoAltSpeedDelayProfile)ascentDescentProfileDefaultsComboBox.Items[ascentDescentProfileDefaultsComboBox.SelectedIndex]).DescentList.Select(a => new AutoAltSpeedDelay(a.Altitude, a.Delay)).ToList());
				ascentDataGridView.DataSource = ascentAltSpeedDelayList;
				descentDataGridView.DataSource = descentAltSpeedDelayList;

				// Resetting to -1 lets the same entry be chosen again. The resulting event with
				// index -1 is ignored by the check above.
				ascentDescentProfileDefaultsComboBox.SelectedIndex = -1;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void surfaceAltitudeNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			// 3.28084 ft per metre: 100 m shows as 328 ft.
			surfaceAltitudeUnitsLabel.Text = String.Format("[m ASL] ({0:0.} ft ASL)", Convert.ToDouble(surfaceAltitudeNumericUpDown.Value) * 3.28084);
			if (tetherControlThread != null && skySondeDataReceiver != null)
			{
				double curPressure = tetherControlThread.GetLatestPressure();
				// Re-anchors the sonde's geopotential altitude to the new surface altitude.
				skySondeDataReceiver.ReinitializeGeopotAltitude(curPressure, (double)Properties.Settings.Default.surfaceAltitude);
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void balloonCeilingNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			balloonCeilingUnitsLabel.Text = String.Format("[m AGL] ({0:0.} ft AGL)", Convert.ToDouble(balloonCeilingNumericUpDown.Value) * 3.28084);
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void stopPressureDeltaNumericUpDown_ValueChanged(object sender, EventArgs e)
		{

		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void numberOfProfilesNumericUpDown_ValueChanged(object sender, EventArgs e)
		{

		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void ascentDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void descentDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void UpdateEstimatedProfilePlot()
		{
			try
			{
				if (gearingInfo == null)
				{
					throw new Exception("Invalid gearing info object");
				}
				Cursor.Current = Cursors.WaitCursor;

				// If either of the tables don't have any rows just ignore this
				if (ascentDataGridView.RowCount <= 1) // Note there is always at least one row because the user can always add rows
				{
					return;
				}
				if (descentDataGridView.RowCount <= 1)
				{
					return;
				}

				// Sort the ascent and descent profiles by altitude
				List<AutoAltSpeedDelay> tempAscent = ascentAltSpeedDelayList.ToList();
				tempAscent.Sort((x, y) => x.Altitude.CompareTo(y.Altitude));
				// Overwriting the items in place keeps the same BindingList instance bound to the
				// grid, so the grid shows the sorted order.
				for (int i = 0; i < tempAscent.Count; ++i)
				{
					ascentAltSpeedDelayList[i] = tempAscent[i];
				}
				List<AutoAltSpeedDelay> tempDescent = descentAltSpeedDelayList.ToList();
				tempDescent.Sort((x, y) => x.Altitude.CompareTo(y.Altitude));
				for (int i = 0; i < tempDescent.Count; ++i)
				{
					descentAltSpeedDelayList[i] = tempDescent[i];
				}

				bool plotDone = false;
				bool isAscent = true;
				int curLevel = 0;
				double curAlt = 0;
				double curTime = 0;

				// Make the graph and ensure the point list is cleared
				int numberOfPasses = (int)Properties.Settings.Default.numberOfProfiles;
				estimatedGraphData.Clear();
				estimatedGraphData.Add(curTime, curAlt);

				while (!plotDone)
				{
					// Each loop step simulates one second; curTime is in minutes to match the
					// graph and the Delay column.
					curTime += 1.0 / 60.0;								// Simulate one-second passes
					double altChange = 0.0;								// Positive altitude change is defined as ascent, negative is descent
					if (isAscent)
					{
						altChange = 1.0;
						// A level at 0 m matches immediately, so its delay is plotted before any
						// climb.
						if (curLevel < ascentAltSpeedDelayList.Count && curAlt >= ascentAltSpeedDelayList[curLevel].Altitude)
						{
							double delayTime = ascentAltSpeedDelayList[curLevel].Delay;
							curLevel++;
							if (delayTime > 0)
							{
								curTime += delayTime;
								estimatedGraphData.Add(curTime, curAlt);
								continue;
							}
						}
					}
					else
					{
						altChange = -1.0;
						if (curLevel >= 0 && curAlt <= descentAltSpeedDelayList[curLevel].Altitude)
						{
							double delayTime = descentAltSpeedDelayList[curLevel].Delay;
							curLevel--;
							if (delayTime > 0)
							{
								curTime += delayTime;
								estimatedGraphData.Add(curTime, curAlt);
								continue;
							}
						}
					}
					// Paused steps skip this through continue, so altitude only moves on non-pause
					// steps. For example, 30 m/min gives 0.5 m per step, and a 300 m ceiling takes
					// 600 steps, or 10 minutes.
					curAlt += altChange * gearingInfo.ReelSpeedMaxMetersPerMinute * 1.0 / 60.0;
					if (curAlt >= (double)Properties.Settings.Default.balloonCeiling) // Limit the ceiling with the balloon ceiling setting
					{
						curAlt = (double)Properties.Settings.Default.balloonCeiling;
						isAscent = false;
						curLevel = descentAltSpeedDelayList.Count - 1;
						for (; curLevel >= 0; curLevel--) // check for delay level immediately
						{
							if (descentAltSpeedDelayList[curLevel].Altitude <= curAlt)
							{
								break;
							}
						}
					}
					// Reaching the ground completes one pass; the ascent index restarts at the
					// lowest level.
					if (!isAscent && curAlt <= 0)
					{
						curAlt = 0;
						numberOfPasses--;
						curLevel = 0;
						if (numberOfPasses == 0)
						{
							plotDone = true;
						}
						else
						{
							isAscent = true;
							// RowCount above 1 guarantees at least one entry, so index 0 exists
							// here.
							if (descentAltSpeedDelayList[0].Delay > 0 && descentAltSpeedDelayList[0].Altitude == 0)
							{
								curTime += descentAltSpeedDelayList[0].Delay;
								estimatedGraphData.Add(curTime, curAlt);
							}
						}
					}
					estimatedGraphData.Add(curTime, curAlt);
				}
				zedGraphControl1.GraphPane.AxisChange();
				zedGraphControl1.Refresh();
			}
			catch (Exception ex)
			{
				if (reportError != null)
				{
					reportError("Error graphing estimated profile", ex.ToString());
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void updateGraphButton_Click(object sender, EventArgs e)
		{
			// just do this even if the auto profile isn't started
			UpdateEstimatedProfilePlot();
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void SkySondeDataReceived(SkySondeDataReceiver.PacketType packetType)
		{
			// BeginInvoke is used so the receiving thread is not blocked waiting for the GUI.
			if (this.InvokeRequired) // Marshall to the GUI thread if we're in a different one
			{
				BeginInvoke(new SkySondeDataReceiver.SkySondeDataReceivedDelegate(SkySondeDataReceived), new object[] { packetType });
				return;
			}

			// Only this packet type updates the display and the graph.
			if (packetType == SkySondeDataReceiver.PacketType.SkySonde_v1_03_PACKET_TYPE1)
			{
				// Fill in the displayed values for the balloon data
				SkySondeDataReceiver.SkySondeData data = skySondeDataReceiver.GetSkySondeData();

				// Vertical direction
				string verticalDirection = "unknown";
				if (data.calculatedVerticalDirection == 1)
				{
					verticalDirection = "up";
				}
				else if (data.calculatedVerticalDirection == -1)
				{
					verticalDirection = "down";
				}

				// Height Above Ground Level
				double altAGL = data.geopotAltitude - (double)Properties.Settings.Default.surfaceAltitude;

				string balloonStatus = String.Format("Pressure:\t\t{0:0.00} [mb]\nGeo Altitude:\t{1:0.0} [m ASL]\nAlt Above Gnd:\t{2:0.0} [m AGL]\nVert Direction:\t{3}\nPacket Time:\t{4} [GMT]", data.pressure, data.geopotAltitude, altAGL, verticalDirection, data.receivedDateTime.ToLongTimeString());
				balloonDataRichTextBox.Text = balloonStatus;

				// Graph the latest balloon data point
				graphElapsedMinutes = (DateTime.UtcNow - graphStartDateTime).TotalMinutes;
				balloonGraphData.Add(graphElapsedMinutes, altAGL);
				zedGraphControl1.Refresh();
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		private void startStopAutoButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (tetherControlThread == null)
				{
					throw new Exception("Tether control thread property not set in the automatic controller");
				}
				if (enableManualControls == null)
				{
					throw new Exception("Invalid callback for enabling/disabling manual controls");
				}
				if (autoModeStarted)
				{
					// Stop the auto timer and halt the motors
					autoTimer.Stop();
					autoModeStarted = false;
					tetherControlThread.SetSpeedAsync(0);

					// Inform the owning form that auto control is over
					enableManualControls(true);

					// Re-enable all the UI controls in the automatic control
					foreach (Control curControl in this.Controls)
					{
						curControl.Enabled = true;
					}

					// Update the button appearance
					startStopAutoButton.Text = "Start Automatic";

					reportStatus("Stopped automatic control");
				}
				else
				{
					// Plot the estimated profile 
					UpdateEstimatedProfilePlot();

					// Inform the owning form that auto control is starting
					enableManualControls(false);

					// Disable all the UI controls in the automatic control (it's easier this way) -- by reading the sonde we're removing the need to set this up
					foreach (Control curControl in this.Controls)
					{
						// Everything is disabled first, then the few controls needed while running
						// are re-enabled.
						curControl.Enabled = false;
					}

					// Enable the pieces we need
					startStopAutoButton.Enabled = true;
					balloonDataRichTextBox.Enabled = true;
					zedGraphControl1.Enabled = true;

					// Stop the hardware to start with
					tetherControlThread.SetSpeedAsync(0);

					// Save the current profiles to the user settings
					SaveProfilesToProperties();

					// Initialization prior to starting the profile
					autoProfilesRemaining = (int)Properties.Settings.Default.numberOfProfiles;

					// Clear out the influence of the average between different auto-control sessions
					double pressure = tetherControlThread.GetLatestPressure();
					// Anchors the altitude estimate to the current ground pressure for this
					// session, before the altitude is read below.
					skySondeDataReceiver.ReinitializeGeopotAltitude(pressure, (double)Properties.Settings.Default.surfaceAltitude);
					SkySondeDataReceiver.SkySondeData skySondeData = skySondeDataReceiver.GetSkySondeData();

					double curPressure = tetherControlThread.GetLatestPressure();
					// The 0.2 mb margin means that with a delta of 0.5 the resume dialog appears
					// only above a 0.7 mb difference. If the dialog is cancelled, automatic control
					// does not start. On this path the balloon graph is not cleared, so its time
					// axis continues from the earlier start.
					if ((curPressure - skySondeData.pressure) > (double)Properties.Settings.Default.stopPressureDelta + 0.2)	// Using a 0.2 offset of the delta for noise immunity)
					{
						// We're already below the profile start point (probably) so ask the user if we want to skip to descent
						AutomaticResumeDialog resumeDialog = new AutomaticResumeDialog();
						if (resumeDialog.ShowDialog() == DialogResult.OK)
						{
							if (resumeDialog.ResumeAscent)
							{
								autoInAscent = true;
								stopThresholdIndex = 0;
							}
							else
							{
								autoInAscent = false;
								// Set the index to the most recent profile level we've passed	
								double curAlt = skySondeData.geopotAltitude - (double)Properties.Settings.Default.surfaceAltitude;
								stopThresholdIndex = descentAltSpeedDelayList.Count - 1;
								// Same search as at the ceiling: the highest descent level at or
								// below the balloon.
								while (stopThresholdIndex >= 0 && descentAltSpeedDelayList[stopThresholdIndex].Altitude > curAlt)
								{
									stopThresholdIndex--;
								}
							}
						}
						else
						{
							// Cancelled: the reel stays stopped and the controls come back
							enableManualControls(true);
							foreach (Control curControl in this.Controls)
							{
								curControl.Enabled = true;
							}
							return;
						}
					}
					else // otherwise start on-ascent and clear the graph
					{
						autoInAscent = true;
						stopThresholdIndex = 0;

						// Prepare the graph pane to receive data
						balloonGraphData.Clear();
						graphStartDateTime = DateTime.UtcNow;
					}
					calculatedDirectionList.Clear();

					// Enable the timer which will drive the auto control loop
					autoTimer.Start();
					autoModeStarted = true;

					// Update the button appearance
					startStopAutoButton.Text = "Stop Automatic";

					reportStatus("Started automatic control");
				}
			}
			catch (Exception ex)
			{
				if (reportError != null)
				{
					reportError(ex.Message, ex.ToString());
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// These members are used by the timer to send commands to the
		// Arduino and will report an error to the owning form to potentially handle it
		private void autoTimer_Tick(object sender, EventArgs e)
		{
			// A pause sets the interval to the pause length. The first tick after it lands here
			// and restores the normal 500 ms polling.
			autoTimer.Interval = 500;
			try
			{
				SkySondeDataReceiver.SkySondeData skySondeData = skySondeDataReceiver.GetSkySondeData();

				double curPressure = tetherControlThread.GetLatestPressure();
				// Stale data stops the reel but leaves the timer running. Control therefore
				// resumes by itself once packets arrive again within 10 seconds.
				if ((DateTime.UtcNow - skySondeData.receivedDateTime).TotalSeconds >= 10.0)
				{
					tetherControlThread.SetSpeedAsync(0);        // just stop the reel for now

					string noDataMsg = "No SkySonde data incoming.  Delaying auto profile until balloon data is received.  ";
					reportError(noDataMsg, noDataMsg);
					return;
				}

				// Do the profiling
				if (!Double.IsNaN(skySondeData.geopotAltitude))
				{
					double curAlt = skySondeData.geopotAltitude - (double)Properties.Settings.Default.surfaceAltitude;

					int desiredDirection = 0;

					// Profile takes one of the following paths, depending on the direction
					if (autoInAscent) // ascent to the ceiling
					{
						desiredDirection = 1;

						// Rows are matched in table order, one level per tick. Start calls
						// UpdateEstimatedProfilePlot, which sorts both lists by ascending
						// altitude. Once the index reaches Count, no ascent pauses remain. A row
						// with zero delay is simply passed over.
						if (stopThresholdIndex < ascentAltSpeedDelayList.Count && curAlt >= ascentAltSpeedDelayList[stopThresholdIndex].Altitude)
						{
							double delayTime = ascentAltSpeedDelayList[stopThresholdIndex].Delay;
							stopThresholdIndex++;
							if (delayTime > 0)
							{
								tetherControlThread.SetSpeedAsync(0);        // halt the reel
								calculatedDirectionList.Clear();
								autoTimer.Stop();
								// Delays are in minutes and the timer counts milliseconds, so 2.5
								// min gives 2.5 * 1000 * 60 = 150000 ms. Stop and Start restart
								// the countdown from the new interval. A delay so small that it
								// truncates to 0 ms is rejected by Timer.Interval, and the catch
								// block then ends automatic control.
								autoTimer.Interval = (int)(delayTime * 1000 * 60);
								autoTimer.Start();
								reportStatus("Delay level reached (on ascent), stopping for " + delayTime + " minutes");
								return;
							}
						}

						// Check for proper behavior 
						calculatedDirectionList.Add(skySondeData.calculatedVerticalDirection);
						// The window holds the last 120 ticks, about 60 s at 500 ms, and is judged
						// only once full. With directions of -1, 0 or 1, an average below -0.9
						// means almost every reading was downward while the reel was paying out.
						// The list is cleared at pauses and at the start of each pass, so
						// stationary readings do not count.
						if (calculatedDirectionList.Count > 120)
						{
							calculatedDirectionList.RemoveAt(0);
							double averageDirection = calculatedDirectionList.Average();
							if (averageDirection < -0.9)
							{
								reportStatus("Balloon travelling in the wrong direction.  Stopping automatic control");
								throw new Exception("Balloon travelling in the wrong direction!  Reel may have run out of cord and wrapped.");
							}
						}

						// Don't go above the ceiling
						if (curAlt >= (double)Properties.Settings.Default.balloonCeiling)
						{
							autoInAscent = false;
							// Set the index to the most recent profile level we've passed
							stopThresholdIndex = descentAltSpeedDelayList.Count - 1;
							while (stopThresholdIndex >= 0 && descentAltSpeedDelayList[stopThresholdIndex].Altitude > curAlt)
							{
								stopThresholdIndex--;
							}

							SystemSounds.Asterisk.Play();
							reportStatus("Automatic control switching to descent");
						}
					}
					else	// descent to the ground
					{
						desiredDirection = -1;

						// Find if we've entered a stop/delay level
						if (stopThresholdIndex >= 0)
						{
							// Descent levels are matched from the top down, one per tick; -1 means
							// none remain.
							if (curAlt <= descentAltSpeedDelayList[stopThresholdIndex].Altitude)
							{
								double delayTime = descentAltSpeedDelayList[stopThresholdIndex].Delay;
								stopThresholdIndex--;
								if (delayTime > 0)
								{
									tetherControlThread.SetSpeedAsync(0);        // halt the reel
									autoTimer.Stop();
									autoTimer.Interval = (int)(delayTime * 1000 * 60);
									autoTimer.Start();
									reportStatus("Delay level reached (on descent), stopping for " + delayTime + " minutes");
									return;
								}
							}
						}

						// Find the pressure-based cut-off
						if ((curPressure - skySondeData.pressure) <= (double)Properties.Settings.Default.stopPressureDelta)
						{
							desiredDirection = 0;

							// Check to see if we need to do more profiles or not
							autoProfilesRemaining--;
							if (autoProfilesRemaining > 0)
							{
								autoInAscent = true;
								stopThresholdIndex = 0;
								calculatedDirectionList.Clear();
								// Re-anchors the altitude at the ground before each new pass.
								skySondeDataReceiver.ReinitializeGeopotAltitude(curPressure, (double)Properties.Settings.Default.surfaceAltitude);

								// Do a new delay
								if (descentAltSpeedDelayList.Count > 0 && descentAltSpeedDelayList[0].Altitude == 0 && descentAltSpeedDelayList[0].Delay > 0)
								{
									tetherControlThread.SetSpeedAsync(0);        // halt the reel
									autoTimer.Stop();
									autoTimer.Interval = (int)(descentAltSpeedDelayList[0].Delay * 1000 * 60);
									autoTimer.Start();
									reportStatus("Delay level reached (on descent), stopping for " + descentAltSpeedDelayList[0].Delay + " minutes");
								}
								reportStatus("Starting the next automatic profile (" + autoProfilesRemaining + " profile(s) remaining)");
								SystemSounds.Asterisk.Play();
							}
							else
							{
								// Done... disable our thread's operation, change the button's appearance
								autoTimer.Stop();
								autoModeStarted = false;
								enableManualControls(true);
								foreach (Control curControl in this.Controls)
								{
									curControl.Enabled = true;
								}
								startStopAutoButton.Text = "Start Automatic";

								reportStatus("Automatic control finished successfully, stopping motors");
								SystemSounds.Asterisk.Play();
								// The sleeps block the GUI thread briefly so the three sounds are
								// heard separately.
								Thread.Sleep(250);
								SystemSounds.Asterisk.Play();
								Thread.Sleep(250);
								SystemSounds.Asterisk.Play();
							}
						}
					}
					// The direction value itself is sent every tick: 1 up, -1 down, 0 stop.
					tetherControlThread.SetSpeedAsync(desiredDirection);
				}
				else
				{
					reportError("Invalid radiosonde geopot altitude", "Invalid radiosonde geopot altitude for automatic tether control");
				}

			}
			catch (Exception ex)
			{
				SystemSounds.Beep.Play();
				Thread.Sleep(250);
				SystemSounds.Beep.Play();
				Thread.Sleep(250);
				SystemSounds.Beep.Play();

				// Stop the auto timer, halt the reel and report the failure to the owning form
				autoTimer.Stop();
				autoModeStarted = false;
				tetherControlThread.SetSpeedAsync(0);        // just stop the reel for now
				enableManualControls(true);
				foreach (Control curControl in this.Controls)
				{
					curControl.Enabled = true;
				}
				startStopAutoButton.Text = "Start Automatic";
				reportError(ex.Message, ex.ToString());
				reportStatus("Stopped automatic control due to error: " + ex.Message);
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// 
		//////////////////////////////////////////////////////////////////////////////
		// Members needed to handle the fail safe event
		public void FailsafeHandler()
		{
			// Does nothing unless automatic control is running; it undoes the same state as the
			// stop button.
			if (autoModeStarted)
			{
				// Stop the auto timer and halt the motors
				autoTimer.Stop();
				autoModeStarted = false;

				tetherControlThread.SetSpeedAsync(0);

				// Inform the owning form that auto control is over
				enableManualControls(true);

				// Re-enable all the UI controls in the automatic control
				foreach (Control curControl in this.Controls)
				{
					curControl.Enabled = true;
				}

				// Update the button appearance
				startStopAutoButton.Text = "Start Automatic";
				reportStatus("Stopped auto mode due to failsafe condition");
			}
		}
		/// <summary>
		/// One table row: altitude in m AGL and delay in minutes. Change notification keeps the
		/// grid cells current. The parameterless constructor lets the grid add new rows.
		/// </summary>
		private class AutoAltSpeedDelay : INotifyPropertyChanged
		{
			private double altitude;
			private double delay;
			public AutoAltSpeedDelay()
			{
				Altitude = 0;
				Delay = 0;
			}
			public AutoAltSpeedDelay(double altitude, double delay)
			{
				Altitude = altitude;
				Delay = delay;
			}

			public event PropertyChangedEventHandler PropertyChanged;

			private void NotifyPropertyChanged(String name)
			{

				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(name));
				}
			}

			public double Altitude
			{
				get { return altitude; }

				set
				{
					altitude = value;
					NotifyPropertyChanged("Altitude");
				}
			}
			public double Delay
			{
				get { return delay; }

				set
				{
					delay = value;
					NotifyPropertyChanged("Delay");
				}
			}
		}
	}
}
