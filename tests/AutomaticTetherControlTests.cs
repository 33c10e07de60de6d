using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tether_Control_Fixed_Speed.Tests
{
    public class AutomaticTetherControlTests
    {
        [Fact]
        public void ChoosingADefaultFillsBothGridsWithItsOwnRowsEachTime()
        {
            TestSupport.ResetSettings();
            using (OpenedForm opened = new OpenedForm())
            {
                ComboBox defaults = opened.GetInPanel<ComboBox>("ascentDescentProfileDefaultsComboBox");
                // The defaults combo holds exactly two profiles; index 0 is the one whose ascent
                // altitudes run from 0 to 250 in 50 m steps.
                Assert.Equal(2, defaults.Items.Count);
                defaults.SelectedIndex = 0;
                double[] altitudes = { 0, 50, 100, 150, 200, 250 };
                Assert.Equal(altitudes, opened.GridColumn("ascentDataGridView", 0));
                Assert.Equal(new double[] { 1, 2, 2, 2, 2, 2 }, opened.GridColumn("descentDataGridView", 1));

                opened.GetInPanel<DataGridView>("ascentDataGridView").Rows[1].Cells[0].Value = 999.0;
                // The edit is confirmed in the grid first, so the refill that follows really shows
                // the rows being replaced rather than left alone.
                Assert.Equal(999.0, opened.GridColumn("ascentDataGridView", 0)[1]);
                // Choosing the same default again must restore its rows, so each choice reloads
                // the grids from the default instead of keeping earlier edits.
                defaults.SelectedIndex = 0;
                Assert.Equal(altitudes, opened.GridColumn("ascentDataGridView", 0));
            }
        }

        [Fact]
        public void ARowTypedIntoTheNewRowIsKeptAndAnUntouchedNewRowIsNot()
        {
            TestSupport.ResetSettings();
            using (OpenedForm opened = new OpenedForm())
            {
                DataGridView grid = opened.GetInPanel<DataGridView>("ascentDataGridView");
                grid.Focus();
                // Entering the new row and leaving it without typing must not add a row: the reset
                // settings give three ascent rows plus the new row, four in all.
                grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                grid.CurrentCell = grid.Rows[0].Cells[1];
                Assert.Equal(4, grid.Rows.Count);

                grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                // BeginEdit with the text selected, then setting the editing control's text,
                // stands in for a user typing; EndEdit commits the value to the cell.
                grid.BeginEdit(true);
                grid.EditingControl.Text = "300";
                grid.EndEdit();
                // Leaving the row is what turns the typed new row into a real one, giving five
                // rows including the next new row.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                Assert.Equal(5, grid.Rows.Count);
            }
            // Read after the window has closed: the typed row is stored as altitude 300, and its
            // untouched delay cell comes through as 0.
            Assert.Equal(new double[] { 0, 100, 200, 300 }, Properties.Settings.Default.ascentProfileAltitudeList);
            Assert.Equal(new double[] { 0, 2, 2, 0 }, Properties.Settings.Default.ascentProfileDelayList);
        }

        [Fact]
        public void UpdateGraphSortsTheRowsAndPlotsTheEstimatedProfile()
        {
            TestSupport.ResetSettings();
            // Rows are given out of order, each delay paired with its altitude, and the ceiling is
            // 60 m, so the estimate climbs past the last row to the ceiling.
            Properties.Settings.Default.balloonCeiling = 60;
            Properties.Settings.Default.ascentProfileAltitudeList = new double[] { 30, 0 };
            Properties.Settings.Default.ascentProfileDelayList = new double[] { 2, 0 };
            Properties.Settings.Default.descentProfileAltitudeList = new double[] { 0 };
            Properties.Settings.Default.descentProfileDelayList = new double[] { 0 };
            using (OpenedForm opened = new OpenedForm())
            {
                // The click sorts by altitude and keeps each delay with its row: (30, 2), (0, 0)
                // becomes (0, 0), (30, 2).
                opened.GetInPanel<Button>("updateGraphButton").PerformClick();
                Assert.Equal(new double[] { 0, 30 }, opened.GridColumn("ascentDataGridView", 0));
                Assert.Equal(new double[] { 0, 2 }, opened.GridColumn("ascentDataGridView", 1));

                // The reel's top line speed in metres per minute, so the X values of the plotted
                // points are minutes.
                double speed = new GearingInfo().ReelSpeedMaxMetersPerMinute;
                List<ZedGraph.PointPair> points = opened.GetInPanel<ZedGraph.PointPairList>("estimatedGraphData").ToList();
                // The estimate peaks at the 60 m ceiling and finishes back at the ground.
                Assert.Equal(60.0, points.Max(p => p.Y), 6);
                Assert.Equal(0.0, points.Last().Y);
                // The climb to 30 m takes 30 m / speed, then the level holds for 2 minutes
                ZedGraph.PointPair pauseStart = points.First(p => p.Y >= 30);
                // The first point at or above 30 m starts the pause and the point after it ends
                // it, at the same height and two minutes later.
                ZedGraph.PointPair pauseEnd = points[points.IndexOf(pauseStart) + 1];
                Assert.Equal(30 / speed, pauseStart.X, 1);
                Assert.Equal(pauseStart.Y, pauseEnd.Y);
                // Worked: at speed s, 60 m up and 60 m down take 120/s minutes, plus the 2 minute
                // pause; the range below allows up to four more one-second steps (4/60 minute).
                Assert.Equal(2.0, pauseEnd.X - pauseStart.X, 1);
                // Up 60 m and down 60 m at the line speed, plus the pause, in one-second steps
                Assert.InRange(points.Last().X, 120 / speed + 2, 120 / speed + 2 + 4 / 60.0);
            }
        }

        [Fact]
        public void AutomaticControlClimbsPausesTurnsAndEndsByPressure()
        {
            TestSupport.ResetSettings();
            // A 10 m ceiling with a pause at 5 m of 0.05 minutes (3 seconds) keeps the whole run
            // short.
            Properties.Settings.Default.balloonCeiling = 10;
            Properties.Settings.Default.ascentProfileAltitudeList = new double[] { 0, 5 };
            Properties.Settings.Default.ascentProfileDelayList = new double[] { 0, 0.05 };
            Properties.Settings.Default.descentProfileAltitudeList = new double[] { 0 };
            Properties.Settings.Default.descentProfileDelayList = new double[] { 0 };
            using (StandIn standIn = new StandIn("--speed 2"))
            {
                Properties.Settings.Default.portName = standIn.Port;
                using (OpenedForm opened = new OpenedForm())
                {
                    // Starting before both pressures are real readings rather than NaN would leave
                    // automatic control without the data it compares.
                    WaitForBothPressures(opened);
                    opened.GetInPanel<Button>("startStopAutoButton").PerformClick();

                    Assert.True(opened.WaitForLog("Automatic control finished successfully", 60000), opened.Log);
                    Assert.Contains("Delay level reached (on ascent), stopping for 0.05 minutes", opened.Log);
                    Assert.Contains("Automatic control switching to descent", opened.Log);
                    Assert.True(TestSupport.Pump(() => standIn.ReelCommands.Last() == "stop"));
                    // Up to the delay level, stop for the pause, up again to the ceiling, down,
                    // and stop when control ends.
                    Assert.Equal(new[] { "up", "stop", "up", "down", "stop" }, standIn.ReelCommands);
                    // Finishing hands control back, so the manual group is enabled again.
                    Assert.True(opened.Get<GroupBox>("manualControlGroupBox").Enabled);
                    // The balloon's own curve was drawn from the sonde's packets
                    Assert.True(opened.GetInPanel<ZedGraph.PointPairList>("balloonGraphData").Count > 5);
                    Assert.Contains("Alt Above Gnd:", opened.GetInPanel<RichTextBox>("balloonDataRichTextBox").Text);
                }
            }
        }

        [Fact]
        public void WithTheBalloonUpTheResumeDialogLeadsToDescentOrAscentAndFailsafeEndsControl()
        {
            TestSupport.ResetSettings();
            using (StandIn standIn = new StandIn("--speed 3"))
            {
                Properties.Settings.Default.portName = standIn.Port;
                using (OpenedForm opened = new OpenedForm())
                {
                    WaitForBothPressures(opened);
                    Button startStop = opened.GetInPanel<Button>("startStopAutoButton");

                    // First round: with the balloon up, the dialog is answered with descent, and
                    // starting must drive the reel down.
                    RaiseBalloonByHand(opened);
                    AnswerResumeDialog(false);
                    startStop.PerformClick();
                    Assert.True(TestSupport.Pump(() => standIn.ReelCommands.Last() == "down"));
                    // A second click stops automatic control so the next round starts from the
                    // stopped state.
                    startStop.PerformClick();

                    RaiseBalloonByHand(opened);
                    // Second round: answering with ascent must drive the reel up instead.
                    AnswerResumeDialog(true);
                    startStop.PerformClick();
                    Assert.True(TestSupport.Pump(() => standIn.ReelCommands.Last() == "up"));

                    standIn.Send("failsafe");
                    Assert.True(opened.WaitForLog("Stopped auto mode due to failsafe condition"));
                    Assert.Equal("Start Automatic", startStop.Text);
                    Assert.True(opened.Get<GroupBox>("manualControlGroupBox").Enabled);

                    // Cancelling the dialog leaves automatic control off
                    standIn.Send("auto");
                    Assert.True(TestSupport.Pump(() => standIn.Output.Contains("tether box mode: auto")));
                    AnswerResumeDialog(null);
                    startStop.PerformClick();
                    // After a cancel the button still offers to start, so control never began.
                    Assert.Equal("Start Automatic", startStop.Text);
                    Assert.True(opened.Get<GroupBox>("manualControlGroupBox").Enabled);
                }
            }
        }

        [Fact]
        public void AutomaticControlWaitsOnStaleDataAndStopsOnTheWrongDirection()
        {
            TestSupport.ResetSettings();
            // The tether box from the stand-in; the sonde's packets from this test
            TcpListener sondeServer = SkySondeDataReceiverTests.StartServer();
            try
            {
                using (StandIn standIn = new StandIn("--sonde-port 5001"))
                {
                    Properties.Settings.Default.portName = standIn.Port;
                    // AcceptTcpClient blocks until the window's receiver connects, so the window
                    // must be opened first, as the using order does.
                    using (OpenedForm opened = new OpenedForm())
                    using (TcpClient server = sondeServer.AcceptTcpClient())
                    using (StreamWriter writer = new StreamWriter(server.GetStream()))
                    {
                        writer.AutoFlush = true;
                        TetherControlThread thread = opened.GetInPanel<TetherControlThread>("tetherControlThread");
                        // Only the box pressure is awaited; no packet has been sent, so starting
                        // logs missing sonde data yet stays in automatic mode.
                        Assert.True(TestSupport.Pump(() => !double.IsNaN(thread.GetLatestPressure())));
                        Button startStop = opened.GetInPanel<Button>("startStopAutoButton");
                        startStop.PerformClick();
                        Assert.True(opened.WaitForLog("No SkySonde data incoming"));
                        Assert.Equal("Stop Automatic", startStop.Text);

                        // The balloon falls while the reel pays out
                        writer.WriteLine(SkySondeDataReceiverTests.Packet(0x01, 1012.0, 15));
                        writer.WriteLine(SkySondeDataReceiverTests.Packet(0x01, 1012.5, 15));
                        Assert.True(TestSupport.Pump(() => opened.GetInPanel<RichTextBox>("balloonDataRichTextBox").Text.Contains("down")));
                        // The private timer handler is called directly by reflection to advance
                        // control without waiting real time, a bounded number of times, stopping
                        // once the panel has stopped.
                        MethodInfo tick = typeof(AutomaticTetherControl).GetMethod("autoTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                        for (int i = 0; i < 121 && startStop.Text == "Stop Automatic"; ++i)
                        {
                            tick.Invoke(opened.Panel, new object[] { null, EventArgs.Empty });
                        }
                        Assert.True(opened.WaitForLog("Stopped automatic control due to error: Balloon travelling in the wrong direction!"));
                        Assert.Equal("Start Automatic", startStop.Text);
                        Assert.True(TestSupport.Pump(() => standIn.ReelCommands.Last() == "stop"));
                    }
                }
            }
            finally
            {
                // Stopped in finally so the port is free for the next test even when an assert
                // fails.
                sondeServer.Stop();
            }
        }

        private static void WaitForBothPressures(OpenedForm opened)
        {
            // NaN means no reading yet; both the box and the sonde must have reported before a
            // test goes on.
            TetherControlThread thread = opened.GetInPanel<TetherControlThread>("tetherControlThread");
            Assert.True(TestSupport.Pump(() => !double.IsNaN(thread.GetLatestPressure())));
            Assert.True(TestSupport.Pump(() => !double.IsNaN(opened.GetInPanel<SkySondeDataReceiver>("skySondeDataReceiver").GetSkySondeData().pressure)));
        }

        /// <summary>Reels up by hand until the sonde reads 1 mb below the box, past the dialog's 0.7 mb.</summary>
        private static void RaiseBalloonByHand(OpenedForm opened)
        {
            TetherControlThread thread = opened.GetInPanel<TetherControlThread>("tetherControlThread");
            SkySondeDataReceiver receiver = opened.GetInPanel<SkySondeDataReceiver>("skySondeDataReceiver");
            opened.Get<Button>("upButton").PerformClick();
            Assert.True(TestSupport.Pump(() => opened.Get<Label>("reelStateLabel").Text == "Reel: up"));
            // The sonde reading more than 1 mb below the box means the balloon is above it;
            // reeling up may take up to 20 seconds.
            Assert.True(TestSupport.Pump(() => thread.GetLatestPressure() - receiver.GetSkySondeData().pressure > 1.0, 20000));
            opened.Get<Button>("stopButton").PerformClick();
            Assert.True(TestSupport.Pump(() => opened.Get<Label>("reelStateLabel").Text == "Reel: stopped"));
        }

        /// <summary>Answers the resume dialog when it opens, as a user would; null cancels it.</summary>
        private static void AnswerResumeDialog(bool? resumeAscent)
        {
            // A Forms timer ticks on the GUI thread, so it can find and operate the dialog while
            // the click that opened it is still waiting.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                AutomaticResumeDialog dialog = Application.OpenForms.OfType<AutomaticResumeDialog>().FirstOrDefault();
                if (dialog != null)
                {
                    // Disposed on the first tick that finds the dialog, so it is answered exactly
                    // once.
                    timer.Dispose();
                    if (resumeAscent.HasValue)
                    {
                        TestSupport.Field<RadioButton>(dialog, resumeAscent.Value ? "resumeAscentRadioButton" : "goToDescentRadioButton").Checked = true;
                    }
                    // OK confirms the chosen radio button; with no value the dialog is cancelled
                    // instead.
                    TestSupport.Field<Button>(dialog, resumeAscent.HasValue ? "okButton" : "cancelButton").PerformClick();
                }
            };
            timer.Start();
        }
    }
}
