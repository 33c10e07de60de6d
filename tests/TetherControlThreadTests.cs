using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tether_Control_Fixed_Speed.Tests
{
    public class TetherControlThreadTests
    {
        [Fact]
        public void TheWorkerConnectsDrivesTheReelReadsPressureAndReportsModes()
        {
            TestSupport.ResetSettings();
            List<string> statuses = new List<string>();
            List<string> errors = new List<string>();
            List<double> pressures = new List<double>();
            List<int> speeds = new List<int>();
            int failsafes = 0;
            // The box speaks with a decimal point, also where the culture writes a decimal comma
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            using (StandIn standIn = new StandIn("--ground-pressure 1001.5"))
            {
                // As the owning form joins it, with its callbacks
                TetherControlThread thread = new TetherControlThread(new GearingInfo(),
                    (message, details) => { lock (errors) { errors.Add(message); } },
                    message => { lock (statuses) { statuses.Add(message); } },
                    pressure => { lock (pressures) { pressures.Add(pressure); } },
                    speed => { lock (speeds) { speeds.Add(speed); } },
                    () => Interlocked.Increment(ref failsafes));
                try
                {
                    thread.SetCOMPort(standIn.Port);
                    Assert.True(TestSupport.Pump(() => { lock (statuses) { return statuses.Contains("Connected to " + standIn.Port); } }));
                    // A successful connection stores the port in settings.
                    Assert.Equal(standIn.Port, Properties.Settings.Default.portName);

                    // Speed 1 must reach the speed callback and make the box run the reel up.
                    thread.SetSpeedAsync(1);
                    Assert.True(TestSupport.Pump(() => { lock (speeds) { return speeds.Contains(1); } }));
                    Assert.True(TestSupport.Pump(() => standIn.ReelCommands.Contains("up")));

                    Assert.True(TestSupport.Pump(() => { lock (pressures) { return pressures.Contains(1001.5); } }));
                    Assert.Equal(1001.5, thread.GetLatestPressure());

                    // An offset of -1.25 mb turns the 1001.5 reading into 1000.25.
                    thread.SetPressureOffset(-1.25);
                    Assert.Equal(-1.25, thread.GetPressureOffset(), 6);
                    Assert.True(TestSupport.Pump(() => { lock (pressures) { return pressures.Contains(1000.25); } }));

                    // A box that answers after the caller gave up: the next request waits for its own answer
                    standIn.Signal("STOP");
                    Assert.Throws<Exception>(() => thread.GetPressureOffset());
                    standIn.Signal("CONT");
                    // Waits until the late answer has arrived as a second "Pressure Offset"
                    // status, so the next request gets its own answer of 0.5.
                    Assert.True(TestSupport.Pump(() => { lock (statuses) { return statuses.Count(s => s.StartsWith("Pressure Offset")) == 2; } }));
                    thread.SetPressureOffset(0.5);
                    Assert.Equal(0.5, thread.GetPressureOffset(), 6);

                    // A failsafe line must reach both the failsafe callback and an error message.
                    standIn.Send("failsafe");
                    Assert.True(TestSupport.Pump(() => failsafes > 0));
                    Assert.True(TestSupport.Pump(() => { lock (errors) { return errors.Any(e => e.StartsWith("Failsafe condition detected")); } }));

                    standIn.Send("manual");
                    Assert.True(TestSupport.Pump(() => { lock (errors) { return errors.Any(e => e.StartsWith("Manual switch control")); } }));
                    // After switching to manual, one second passes with no further failsafe
                    // callbacks.
                    int failsafesSoFar = failsafes;
                    TestSupport.Pump(() => false, 1000);
                    Assert.Equal(failsafesSoFar, failsafes);
                }
                finally
                {
                    // In finally so the worker ends and the culture is restored even when an
                    // assert fails.
                    thread.ProgramClosing();
                    CultureInfo.DefaultThreadCurrentCulture = null;
                }
            }
            // The log's last line holds the ground pressure with a point and two decimals,
            // although the worker ran under de-DE.
            Assert.Contains(", 1001.50", File.ReadAllLines(TestSupport.PressureLogPath).Last());
        }
    }
}
