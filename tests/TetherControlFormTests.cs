using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Tether_Control_Fixed_Speed.Tests
{
    public class TetherControlFormTests
    {
        [Fact]
        public void TheWindowOpensWithThePanelJoinedToTheThreadAndTheManualControls()
        {
            TestSupport.ResetSettings();
            Properties.Settings.Default.ascentProfileAltitudeList = new double[] { 0, 30 };
            Properties.Settings.Default.ascentProfileDelayList = new double[] { 0, 1 };
            // Saved, so the window opens with these lists as stored settings rather than only in
            // memory.
            Properties.Settings.Default.Save();
            using (OpenedForm opened = new OpenedForm())
            {
                // No message box was shown while the window opened.
                Assert.Empty(opened.MessageBoxes);
                Assert.Equal(new double[] { 0, 30 }, opened.GridColumn("ascentDataGridView", 0));
                Assert.Equal(new double[] { 0, 1 }, opened.GridColumn("ascentDataGridView", 1));
                // The descent grid was left alone, so it shows the reset default of 0, 100 and
                // 200.
                Assert.Equal(new double[] { 0, 100, 200 }, opened.GridColumn("descentDataGridView", 0));

                // Starting automatic control goes through the thread and the callbacks the form
                // handed over; it disables the manual controls until it is stopped
                GroupBox manual = opened.Get<GroupBox>("manualControlGroupBox");
                Button startStop = opened.GetInPanel<Button>("startStopAutoButton");
                // Works without a box connected: starting draws an estimated curve of more than
                // two points and writes to the log.
                startStop.PerformClick();
                // The manual group is disabled at once by the click, before the log message
                // appears.
                Assert.False(manual.Enabled);
                Assert.True(opened.WaitForLog("Started automatic control"));
                Assert.True(opened.GetInPanel<ZedGraph.PointPairList>("estimatedGraphData").Count > 2);
                startStop.PerformClick();
                Assert.True(manual.Enabled);
                Assert.True(opened.WaitForLog("Stopped automatic control"));
            }
        }

        [Fact]
        public void AMissingPortIsReportedOnceWithItsDetails()
        {
            TestSupport.ResetSettings();
            Properties.Settings.Default.portName = "/tmp/noSuchTetherBox";
            // A server that sends nothing keeps the receiver's errors out of the log
            TcpListener sondeServer = SkySondeDataReceiverTests.StartServer();
            try
            {
                using (OpenedForm opened = new OpenedForm())
                {
                    opened.Get<Button>("upButton").PerformClick();
                    // Pumping 2.5 seconds gives repeated failures time to show, yet exactly one
                    // ERROR line may appear.
                    TestSupport.Pump(() => false, 2500);
                    string[] errors = opened.Log.Split('\n').Where(l => l.Contains("ERROR")).ToArray();
                    Assert.Single(errors);
                    // The details, which name SerialConnect, go to the log's tooltip rather than
                    // into the log text.
                    Assert.Contains("SerialConnect", opened.Get<ToolTip>("logToolTip").GetToolTip(opened.Get<TextBox>("logTextBox")));
                    Assert.Equal("Reel: unknown", opened.Get<Label>("reelStateLabel").Text);
                    // A failed connection leaves portName as it was; a successful one stores the
                    // port, as the worker test shows.
                    Assert.Equal("/tmp/noSuchTetherBox", Properties.Settings.Default.portName);
                }
            }
            finally
            {
                sondeServer.Stop();
            }
        }

        [Fact]
        public void NumberBoxesAreSettingsAndClosingSavesTheProfilesAndClosesTheLog()
        {
            TestSupport.ResetSettings();
            // A first start: the saved settings (in <company>/<exe name>_<id>/) are removed
            string settingsRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Looks two levels below LocalApplicationData, the company folder and then the folders
            // whose names start with the test assembly's name.
            foreach (string folder in Directory.GetDirectories(settingsRoot).SelectMany(Directory.GetDirectories)
                .Where(d => Path.GetFileName(d).StartsWith("TetherControlFixedSpeed.Tests")))
            {
                Directory.Delete(folder, true);
            }
            // Reload, with the saved file gone, brings back the defaults.
            Properties.Settings.Default.Reload();
            using (OpenedForm opened = new OpenedForm())
            {
                opened.GetInPanel<NumericUpDown>("surfaceAltitudeNumericUpDown").Value = 200;
                Assert.Equal(200m, Properties.Settings.Default.surfaceAltitude);
                // Worked: 200 m × 3.2808 is 656.2 ft, shown as 656; 50 m is 164.04 ft, shown as
                // 164.
                Assert.Equal("[m ASL] (656 ft ASL)", opened.GetInPanel<Label>("surfaceAltitudeUnitsLabel").Text);
                opened.GetInPanel<NumericUpDown>("balloonCeilingNumericUpDown").Value = 50;
                Assert.Equal(50m, Properties.Settings.Default.balloonCeiling);
                Assert.Equal("[m AGL] (164 ft AGL)", opened.GetInPanel<Label>("balloonCeilingUnitsLabel").Text);

                // Changes the second descent row from 100 to 75, to show the grid is saved when
                // the window closes.
                opened.GetInPanel<DataGridView>("descentDataGridView").Rows[1].Cells[0].Value = 75.0;
            }
            // Read back from the saved file: the edits, and the port name left at its default
            Properties.Settings.Default.Reload();
            // Read back after Reload, so the values come from the file written on closing.
            Assert.Equal(new double[] { 0, 75, 200 }, Properties.Settings.Default.descentProfileAltitudeList);
            Assert.Equal(50m, Properties.Settings.Default.balloonCeiling);
            // The port name stays at its default because the window never connected anywhere else.
            Assert.Equal("COM1", Properties.Settings.Default.portName);
            // The worker has ended and let go of the pressure log
            using (new FileStream(TestSupport.PressureLogPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }
        }
    }
}
