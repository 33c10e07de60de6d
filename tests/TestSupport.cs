using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tether_Control_Fixed_Speed.Tests
{
    static class TestSupport
    {
        /// <summary>The pressure log, as the worker names it, in the working directory.</summary>
        public const string PressureLogPath = "C:\\TetherBoxPressureLog.txt";

        /// <summary>Runs in the output folder, where gearing.xml lies, with the settings' defaults.</summary>
        public static void ResetSettings()
        {
            // The working directory goes back first, because GearingInfo reads gearing.xml from it
            // and UseGearing may have moved it.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Properties.Settings.Default.Reset();
        }

        public static T Field<T>(object owner, string name)
        {
            // NonPublic with Instance finds private fields of the runtime type only; an unknown
            // name returns a null FieldInfo, so GetValue then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Pumps the GUI thread's messages until done() holds; false after the timeout.</summary>
        public static bool Pump(Func<bool> done, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is tested before any wait, so one that already holds returns at once;
            // each further round handles messages and sleeps 20 ms.
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// The program's window, opened as Program.Main opens it. A message box it shows is closed and
    /// its caption kept, so that an error at start fails the test instead of blocking it.
    /// </summary>
    sealed class OpenedForm : IDisposable
    {
        public readonly TetherControlForm Form;
        public readonly AutomaticTetherControl Panel;
        public readonly List<string> MessageBoxes = new List<string>();
        /// <summary>
        /// A Forms timer ticks only while messages are being pumped, by Pump or by a modal loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer { Interval = 100 };

        public OpenedForm()
        {
            watchdog.Tick += (sender, e) =>
            {
                // The open forms are copied to a list first, because closing one changes
                // Application.OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!(open is TetherControlForm) && !(open is AutomaticResumeDialog))
                    {
                        MessageBoxes.Add(open.Text);
                        open.Close();
                    }
                }
            };
            // Started before the window is built, so it already runs while the constructor and
            // Show execute.
            watchdog.Start();
            Form = new TetherControlForm();
            Form.Show();
            Panel = Get<AutomaticTetherControl>("automaticTetherControl1");
            // A 300 ms pump lets the messages queued by opening the window run before a test
            // touches its controls.
            TestSupport.Pump(() => false, 300);
        }

        public T Get<T>(string name)
        {
            return TestSupport.Field<T>(Form, name);
        }

        public T GetInPanel<T>(string name)
        {
            return TestSupport.Field<T>(Panel, name);
        }

        public string Log
        {
            get { return Get<TextBox>("logTextBox").Text; }
        }

        public bool WaitForLog(string text, int timeoutMs = 10000)
        {
            return TestSupport.Pump(() => Log.Contains(text), timeoutMs);
        }

        public double[] GridColumn(string gridName, int column)
        {
            DataGridView grid = GetInPanel<DataGridView>(gridName);
            // The new row is skipped; each cell is cast to double, so an empty or non-double cell
            // throws.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (double)r.Cells[column].Value).ToArray();
        }

        public void Dispose()
        {
            // Closing runs the window's closing handlers, which the form tests rely on to save the
            // profiles and end the worker.
            Form.Close();
            watchdog.Dispose();
        }
    }

    /// <summary>stubs/tethered_balloon.py, started for one test: the tether box and SkySonde Server.</summary>
    sealed class StandIn : IDisposable
    {
        public readonly string Port = "/tmp/ttyTetherBoxTest";
        private readonly Process process;
        private readonly List<string> output = new List<string>();

        public StandIn(string arguments = "")
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders until one holds stubs; TrimEnd is needed because
            // GetDirectoryName of a path ending in a slash returns that same folder.
            while (!Directory.Exists(Path.Combine(directory, "stubs")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd('/'));
            }
            // The script path is quoted so a folder name containing spaces stays one argument.
            ProcessStartInfo startInfo = new ProcessStartInfo("python3",
                "\"" + Path.Combine(directory, "stubs", "tethered_balloon.py") + "\" --port " + Port + " " + arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            process = Process.Start(startInfo);
            // A background thread collects stdout lines until the stream ends, without keeping the
            // test process alive.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    lock (output)
                    {
                        output.Add(line);
                    }
                }
            });
            reader.IsBackground = true;
            reader.Start();
            if (!TestSupport.Pump(() => Output.Any(l => l.StartsWith("tether box on"))))
            {
                Dispose();
                throw new Exception("The stand-in did not start");
            }
        }

        public List<string> Output
        {
            // A copy taken under the lock, so callers can enumerate it while the reader thread
            // keeps adding.
            get { lock (output) { return new List<string>(output); } }
        }

        /// <summary>The reel commands the box ran, in order: "up", "stop", "down".</summary>
        public List<string> ReelCommands
        {
            // The second space-separated word of each "reel: " line.
            get { return Output.Where(l => l.StartsWith("reel: ")).Select(l => l.Split(' ')[1]).ToList(); }
        }

        /// <summary>Sends the stand-in's process a signal: STOP holds its answers, CONT lets them go.</summary>
        public void Signal(string signal)
        {
            // Runs the system kill command with the signal name and waits for it, so the signal is
            // sent before the call returns.
            Process.Start("kill", "-" + signal + " " + process.Id).WaitForExit();
        }

        public void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }
}
