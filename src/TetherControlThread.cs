/*
 * Runs a background worker that alone talks to a tether box over a serial port, while other
 * threads pass requests to it. Speed, port name and the quit flag go through the ThreadData object
 * under a lock on it. Offset reads and writes go through ThreadRequestEvent handshakes that block
 * the caller for up to five seconds. Roughly every 200 ms the worker copies the shared state and
 * reconnects when the port changed. It then sends at most one of a get-offset, set-offset or speed
 * command, in that priority, and polls pressure once a second. Pressure is logged as averages to a
 * file and passed to callbacks. Every error is reported through reportError, and the loop carries
 * on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Threading;

namespace Tether_Control_Fixed_Speed
{
    public class TetherControlThread
    {
        #region Declarations

        private Thread thread;
        /// <summary>
        /// Used only by the worker thread, except in ProgramClosing after the worker has been
        /// joined.
        /// </summary>
        private SerialPort serialPort = new SerialPort();

        /// <summary>
        /// Opened in append mode by the constructor and closed in ProgramClosing.
        /// </summary>
        private StreamWriter pressureLogWriter;
        /// <summary>
        /// Lets the very first reading be logged at once instead of waiting for a full batch.
        /// </summary>
        private bool firstPressureLogged = false;
        /// <summary>
        /// Readings gathered between log lines. It is flushed to one averaged line once it holds
        /// 30.
        /// </summary>
        private List<double> pressureBuffer = new List<double>();

        /// <summary>
        /// Handshake between a calling thread and the worker. The caller raises RequestStarted (and
        /// sets Value for a write) and then blocks in Wait. The worker notices the flag, performs
        /// the command, stores any result in Value and calls Set. The fields are volatile because
        /// they are read across threads without a lock.
        /// </summary>
        private class ThreadRequestEvent
        {
            public volatile bool RequestStarted = false;
            public volatile object Value = null;
            private AutoResetEvent autoResetEvent = new AutoResetEvent(false);

            public void Wait()
            {
                bool success = this.autoResetEvent.WaitOne();
                if (!success)
                {
                    throw new Exception("Thread request \"wait\" command failed");
                }
            }

            /// <summary>
            /// Throws when no signal arrives within the timeout, so the caller gets an exception
            /// rather than a stale Value.
            /// </summary>
            public void Wait(int millisecondsTimeout)
            {
                bool success = this.autoResetEvent.WaitOne(millisecondsTimeout);
                if (!success)
                {
                    throw new Exception("Thread request \"wait\" command failed");
                }
            }

            public void Set()
            {
                // RequestStarted is cleared before the signal, so the worker does not repeat the
                // command on its next pass and a request raised by the woken caller is kept.
                this.RequestStarted = false;
                bool success = this.autoResetEvent.Set();
                if (!success)
                {
                    throw new Exception("Thread request \"set\" command failed");
                }
            }

            /// <summary>
            /// Clears the signal of an earlier request whose caller timed out before the worker
            /// answered, so that the next Wait waits for its own answer.
            /// </summary>
            public void Reset()
            {
                this.autoResetEvent.Reset();
            }
        }

        private ThreadRequestEvent getOffsetEvent = new ThreadRequestEvent();

        private ThreadRequestEvent setOffsetEvent = new ThreadRequestEvent();

        /// <summary>
        /// State shared between the public methods and the worker. Every access locks this
        /// instance.
        /// </summary>
        private class ThreadData
        {
            public bool threadQuit;

            /// <summary>
            /// -1 means down, 0 stop and 1 up. Any other value makes the worker throw and report an
            /// error on each pass.
            /// </summary>
            public int speedToSet;

            public string portName;

            /// <summary>
            /// Time of the last speed command the box acknowledged. The worker resends the speed
            /// once 1000 ms have passed since then.
            /// </summary>
            public DateTime prevSpeedCommandTime;

            public DateTime prevPressureCommandTime;

            /// <summary>
            /// NaN until the first pressure reading arrives.
            /// </summary>
            public double pressure;

            public ThreadData()
            {
                this.threadQuit = false;
                this.speedToSet = 0;
                this.portName = Properties.Settings.Default.portName;
                this.prevSpeedCommandTime = DateTime.UtcNow;
                this.prevPressureCommandTime = DateTime.UtcNow;
                this.pressure = Double.NaN;
            }
        }

        private ThreadData threadData = new ThreadData();

        /// <summary>
        /// Raised when the box sends the line "failsafe". The worker's handler also calls
        /// failsafeCallback.
        /// </summary>
        private class FailsafeException : Exception
        {
            public FailsafeException(string message)
                : base(message)
            {
            }
        }

        private class ManualException : Exception
        {
            public ManualException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// These callbacks are invoked on the worker thread, not on the caller's thread.
        /// </summary>
        public delegate void PressureReceivedDelegate(double pressure);
        private GearingInfo gearingInfo;
        private ExtraCalculations.ReportErrorDelegate reportError;
        private ExtraCalculations.ReportDelegate reportStatus;
        private PressureReceivedDelegate pressureReceived;
        private ExtraCalculations.NoParamDelegate failsafeCallback;

        public ExtraCalculations.ReportErrorDelegate ReportError
        {
            set
            {
                this.reportError = value;
            }
        }

        public ExtraCalculations.ReportDelegate ReportStatus
        {
            set
            {
                this.reportStatus = value;
            }
        }

        public PressureReceivedDelegate PressureReceived
        {
            get
            {
                return this.pressureReceived;
            }
            set
            {
                this.pressureReceived = value;
            }
        }

        public delegate void SpeedSetDelegate(int speed);
        private SpeedSetDelegate speedSet;

        public SpeedSetDelegate SpeedSet
        {
            set
            {
                this.speedSet = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The thread is started last, so every field and callback is set before the worker's first
        /// pass.
        /// </summary>
        public TetherControlThread(GearingInfo gearingInfo,
            ExtraCalculations.ReportErrorDelegate reportError,
            ExtraCalculations.ReportDelegate reportStatus, 
            PressureReceivedDelegate pressureReceived, 
            SpeedSetDelegate speedSet,
            ExtraCalculations.NoParamDelegate failsafeCallback)
        {
            this.gearingInfo = gearingInfo;
            this.reportError = reportError;
            this.reportStatus = reportStatus;
            this.pressureReceived = pressureReceived;
            this.speedSet = speedSet;
            this.failsafeCallback = failsafeCallback;

            this.pressureLogWriter = new StreamWriter(
                new FileStream("C:\\TetherBoxPressureLog.txt", FileMode.Append, FileAccess.Write));
            // A ReadLine with no reply in 2 s throws TimeoutException, which the worker reports as
            // a communication timeout. NewLine applies to both WriteLine and ReadLine.
            this.serialPort.ReadTimeout = 2000; // ms
            this.serialPort.NewLine = "\r\n";
            this.thread = new Thread(this.ThreadEntry);
            this.thread.Start();
        }

        /// <summary>
        /// Only records the request. The worker sends it on its next pass and confirms it through
        /// speedSet.
        /// </summary>
        public void SetSpeedAsync(int speed)
        {
            lock (this.threadData)
            {
                this.threadData.speedToSet = speed;

                // Reset the previous command time in order to guarantee that we'll send the speed back down to the tether
                this.threadData.prevSpeedCommandTime = new DateTime(1900, 1, 1);
            }
        }

        /// <summary>
        /// Reset comes before the flag is raised. Otherwise the worker could signal first and the
        /// Reset would erase that answer, making Wait time out. The result is the boxed double
        /// stored by the worker.
        /// </summary>
        public double GetPressureOffset()
        {
            this.getOffsetEvent.Reset();
            this.getOffsetEvent.RequestStarted = true;
            this.getOffsetEvent.Wait(5000);
            return (double)this.getOffsetEvent.Value;
        }

        public void SetPressureOffset(double offset)
        {
            this.setOffsetEvent.Reset();
            // Value is written before RequestStarted, so the worker reads this offset when it sees
            // the flag.
            this.setOffsetEvent.Value = offset;
            this.setOffsetEvent.RequestStarted = true;
            this.setOffsetEvent.Wait(5000);
        }

        /// <summary>
        /// Returns NaN until the worker has read a first pressure.
        /// </summary>
        public double GetLatestPressure()
        {
            double result = Double.NaN;
            lock (this.threadData)
            {
                result = this.threadData.pressure;
            }
            return result;
        }

        /// <summary>
        /// The worker sees that the name differs from the open port's and reconnects on its next
        /// pass.
        /// </summary>
        public void SetCOMPort(string portName)
        {
            lock (this.threadData)
            {
                this.threadData.portName = portName;
            }
        }

        public void ProgramClosing()
        {
            lock (this.threadData)
            {
                this.threadData.threadQuit = true;
            }
            // Waits for the current pass to finish, including any pending serial read and the 200
            // ms sleep. Only then are the port and the log closed, so the worker never uses them
            // after closing.
            this.thread.Join();

            if (this.serialPort.IsOpen)
            {
                this.serialPort.Close();
            }
            this.pressureLogWriter.Close();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Drains pending input, checking it for failsafe or manual lines. It then writes the
        /// command and reads one reply line. The reply counts as an acknowledgement when it starts
        /// with the command's name, the part before '='. For "setoffset=1.50" the name is
        /// "setoffset", and a reply "setoffset=1.50" returns true with resultParam "1.50". A reply
        /// without '=' yields "".
        /// </summary>
        private bool TetherCommand(string command, out string resultParam)
        {
            resultParam = "";

            ClearBufferAndCheckForErrors();
            this.serialPort.WriteLine(command);
            string resultLine = this.serialPort.ReadLine().Trim();
            CheckSerialLineForErrors(resultLine);

            if (command.Contains("="))
            {
                command = command.Split('=')[0].Trim();
            }

            if (!resultLine.StartsWith(command))
            {
                return false;
            }

            // Empty pieces are dropped, so a reply "getoffset=" gives a single part and
            // resultParam stays "". For "a=b=c" only "b" is returned.
            string[] resultLineParts = resultLine.Split(new char[] {'='},StringSplitOptions.RemoveEmptyEntries);
            if (resultLineParts.Length > 1)
            {
                resultParam = resultLineParts[1];
            }

            return true;
        }

        private bool TetherCommand(string command)
        {
            string temp;
            return TetherCommand(command, out temp);
        }

        /// <summary>
        /// Reads whole lines while bytes are waiting. A partial line with no terminator blocks
        /// until the read timeout.
        /// </summary>
        private void ClearBufferAndCheckForErrors()
        {
            while (this.serialPort.BytesToRead > 0)
            {
                string lineRead = this.serialPort.ReadLine();
                CheckSerialLineForErrors(lineRead);
            }
        }

        private void CheckSerialLineForErrors(string line)
        {
            line = line.Trim();
            // Matches only a line that equals the keyword once trimmed.
            if (line == "failsafe")
            {
                throw new FailsafeException("Failsafe condition detected... use manual switches in electronics box to fix this");
            }
            else if (line == "manual")
            {
                throw new ManualException("Manual switch control is set in the electronics box... flip to auto for computer control");
            }
        }

        private void ThreadEntry()
        {
            bool threadQuit = false;
            while (!threadQuit)
            {
                int speedToSet;
                string portName;

                // Query shared thread memory
                DateTime prevSpeedCommandTime;
                DateTime prevPressureCommandTime;
                // Copies the shared values and then works outside the lock, so the public methods
                // never wait on serial I/O.
                lock (this.threadData)
                {
                    threadQuit = this.threadData.threadQuit;
                    speedToSet = this.threadData.speedToSet;
                    portName = this.threadData.portName;
                    prevSpeedCommandTime = this.threadData.prevSpeedCommandTime;
                    prevPressureCommandTime = this.threadData.prevPressureCommandTime;
                }

                if (!threadQuit)
                {
                    try
                    {
                        // Connect to the serial port
                        if (!this.serialPort.IsOpen || portName != this.serialPort.PortName)
                        {
                            SerialConnect(portName);
                        }

                        // At most one request is served per pass. When the reply does not match,
                        // the flag stays raised and the command is retried on the next pass.
                        if (getOffsetEvent.RequestStarted)
                        {
                            string offsetStr;
                            if (TetherCommand("getoffset", out offsetStr))
                            {
                                this.getOffsetEvent.Value = double.Parse(offsetStr, CultureInfo.InvariantCulture);
                                this.getOffsetEvent.Set();
                                this.reportStatus(string.Format("Pressure Offset = {0:0.00} mb", this.getOffsetEvent.Value));
                            }
                        }
                        else if (this.setOffsetEvent.RequestStarted)
                        {
                            double offset = (double) this.setOffsetEvent.Value;
                            if (TetherCommand(string.Format(CultureInfo.InvariantCulture, "setoffset={0:0.00}", offset)))
                            {
                                this.setOffsetEvent.Set();
                                this.reportStatus(string.Format("Set pressure offset to {0:0.00} mb", offset));
                            }
                        }
                        else if ((DateTime.UtcNow - prevSpeedCommandTime).TotalMilliseconds >= 1000)
                        {
                            string command = "";
                            if (speedToSet == -1)
                            {
                                command = "down";
                            }
                            else if (speedToSet == 0)
                            {
                                command = "stop";
                            }
                            else if (speedToSet == 1)
                            {
                                command = "up";
                            }
                            else
                            {
                                throw new Exception("Invalid speed value: " + speedToSet);
                            }

                            if (TetherCommand(command))
                            {
                                lock (this.threadData)
                                {
                                    // The time moves forward only on an acknowledged command, so
                                    // an unmatched reply is retried on the next pass.
                                    this.threadData.prevSpeedCommandTime = DateTime.UtcNow;
                                }
                                this.speedSet(speedToSet);
                            }
                        }

                        // Runs on every pass regardless of the branch above. The reply must have
                        // exactly two comma-separated fields, and the first is parsed as the
                        // pressure.
                        if ((DateTime.UtcNow - prevPressureCommandTime).TotalMilliseconds >= 1000)
                        {
                            ClearBufferAndCheckForErrors();
                            this.serialPort.WriteLine("pressure");
                            string line = this.serialPort.ReadLine();
                            CheckSerialLineForErrors(line);
                            string[] lineParts = line.Split(',');
                            if (lineParts.Length != 2)
                            {
                                throw new Exception("Invalid pressure response from tether box: " + line);
                            }
                            double pressure = double.Parse(lineParts[0], CultureInfo.InvariantCulture);

                            pressureBuffer.Add(pressure);
                            // The first reading is logged alone. After that, readings collect
                            // until 30 are buffered and are written as one average.
                            if (pressureBuffer.Count >= 30 || !this.firstPressureLogged)
                            {
                                double pressureBufferAvg = pressureBuffer.Average();
                                this.firstPressureLogged = true;

                                DateTime now = DateTime.UtcNow;
                                // Backdates the stamp by half the batch in whole seconds, for
                                // example 30 samples gives 15 s and one sample gives 0 s.
                                now = now.AddSeconds(-1 * (pressureBuffer.Count / 2));
                                pressureBuffer.Clear();

                                // Each log line is "yyyy/MM/dd, HH:mm:ss.fff, average" in UTC.
                                pressureLogWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:d4}/{1:d2}/{2:d2}, {3:d2}:{4:d2}:{5:d2}.{6:d3}, {7:0.00}",
                                    now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond, pressureBufferAvg));
                                pressureLogWriter.Flush();
                            }

                            this.pressureReceived(pressure);
                            lock (this.threadData)
                            {
                                this.threadData.pressure = pressure;
                                // The poll time advances only after a successful parse. If a throw
                                // happens earlier, the next pass retries the poll.
                                this.threadData.prevPressureCommandTime = DateTime.UtcNow;
                            }
                        }
                    }
                    catch (FailsafeException fe)
                    {
                        this.failsafeCallback();
                        this.reportError(fe.Message, fe.ToString());
                    }
                    catch (ManualException me)
                    {
                        this.reportError(me.Message, me.ToString());
                    }
                    catch (TimeoutException te)
                    {
                        this.reportError("Serial port communication timeout", te.ToString());
                    }
                    catch (Exception e)
                    {
                        this.reportError(e.Message, e.ToString());
                    }

                    // Allow the thread to sleep for dt milliseconds
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// The port is closed before PortName changes, because SerialPort does not allow renaming
        /// an open port. The line is set to 1200 baud, 8 data bits, no parity, 1 stop bit.
        /// </summary>
        private void SerialConnect(string portName)
        {
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }

            serialPort.PortName = portName;
            serialPort.BaudRate = 1200;
            serialPort.DataBits = 8;
            serialPort.Parity = Parity.None;
            serialPort.StopBits = StopBits.One;
            serialPort.Open();

            // The name is saved only after Open succeeds, so a port that fails to open is not
            // stored as the default.
            Properties.Settings.Default.portName = serialPort.PortName;
            Properties.Settings.Default.Save();

            this.reportStatus("Connected to " + portName);
        }

        #endregion

    }
}
