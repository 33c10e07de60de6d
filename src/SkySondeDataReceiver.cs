/*
 * Connects to the SkySonde Server host and port from the settings on a background thread, reads
 * one hex-encoded packet per line, and keeps the newest pressure with an altitude derived from it.
 * After any failure it reconnects every three seconds until ProgramClosing sets the quit event.
 * Packets are decoded on that thread and stored under dataLock. GetSkySondeData copies the stored
 * data out, and ReinitializeGeopotAltitude re-anchors the altitude to a ground pressure and
 * height. The DataReceived callback runs on the reader thread, outside the lock.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Tether_Control_Fixed_Speed
{
    /// <summary>
    /// Reads radiosonde packets from SkySonde Server over TCP on a background thread, one packet
    /// of ASCII hex per line, and keeps the latest PTU data with an altitude derived from it.
    /// </summary>
    public class SkySondeDataReceiver
    {
        public enum PacketType
        {
            SkySonde_v1_03_PACKET_TYPE1
        }

        public delegate void SkySondeDataReceivedDelegate(PacketType packetType);

        public struct SkySondeData
        {
            public double pressure;
            public double geopotAltitude;
            public int calculatedVerticalDirection;
            public DateTime receivedDateTime;
        }

        // Gas constant of dry air [J/(kg K)] and standard gravity [m/s^2] for the hypsometric equation
        private const double Rd = 287.05;
        private const double g0 = 9.80665;

        private Thread thread;
        /// <summary>
        /// Set once at shutdown. The read loop, the error report and the retry wait all test it, so
        /// once it is set no error is reported and the loop ends.
        /// </summary>
        private ManualResetEvent quitEvent = new ManualResetEvent(false);
        private TcpClient client;

        /// <summary>
        /// Guards data and every altitude field below, which the reader thread writes and callers
        /// on other threads read or re-anchor.
        /// </summary>
        private object dataLock = new object();
        private SkySondeData data;
        private double latestTemperatureKelvin = double.NaN;
        /// <summary>
        /// Both stay NaN until ReinitializeGeopotAltitude first runs, so every computed altitude is
        /// NaN until then.
        /// </summary>
        private double groundPressure = double.NaN;
        private double groundAltitude = double.NaN;
        /// <summary>
        /// Running sum and count of Kelvin temperatures since the last anchoring; their quotient is
        /// the mean temperature used for the altitude.
        /// </summary>
        private double temperatureSum;
        private int temperatureCount;

        private SkySondeDataReceivedDelegate dataReceived;
        private ExtraCalculations.ReportErrorDelegate reportError;

        public SkySondeDataReceivedDelegate DataReceived
        {
            set
            {
                this.dataReceived = value;
            }
        }

        public ExtraCalculations.ReportErrorDelegate ReportErrorCallback
        {
            set
            {
                this.reportError = value;
            }
        }

        public SkySondeDataReceiver()
        {
            this.data.pressure = double.NaN;
            this.data.geopotAltitude = double.NaN;
            this.data.receivedDateTime = DateTime.MinValue;

            // The thread starts before any callback is assigned; until one is, packets are still
            // stored but nobody is notified.
            this.thread = new Thread(this.ThreadEntry);
            this.thread.IsBackground = true;
            this.thread.Start();
        }

        public SkySondeData GetSkySondeData()
        {
            lock (this.dataLock)
            {
                // Returning the struct hands the caller a copy taken under the lock, so its fields
                // all come from one update.
                return this.data;
            }
        }

        /// <summary>
        /// Anchors the altitude: the given ground pressure stands at surfaceAltitude, and the mean
        /// temperature restarts from the latest packet.
        /// </summary>
        public void ReinitializeGeopotAltitude(double pressure, double surfaceAltitude)
        {
            lock (this.dataLock)
            {
                this.groundPressure = pressure;
                this.groundAltitude = surfaceAltitude;
                this.temperatureSum = 0;
                this.temperatureCount = 0;
                // Seeding the mean with the latest packet's temperature gives an altitude at once
                // instead of the NaN a zero count produces.
                if (!double.IsNaN(this.latestTemperatureKelvin))
                {
                    this.temperatureSum = this.latestTemperatureKelvin;
                    this.temperatureCount = 1;
                }
                // The last pressure is recomputed against the new anchor, so a reading equal to
                // the ground pressure gives exactly surfaceAltitude.
                this.data.geopotAltitude = CalculateGeopotAltitude(this.data.pressure);
            }
        }

        public void ProgramClosing()
        {
            // The event is set before the socket is closed, so the read failure this causes is not
            // reported. Closing the socket unblocks the pending read, and Join then waits for the
            // loop to end.
            this.quitEvent.Set();
            TcpClient curClient = this.client;
            if (curClient != null)
            {
                curClient.Close();
            }
            this.thread.Join();
        }

        private double CalculateGeopotAltitude(double pressure)
        {
            // NaN before any packet, before the first anchoring, or when the ground pressure is NaN
            double meanTemperature = this.temperatureSum / this.temperatureCount;
            // With a ground pressure of 1000 mb at 0 m, a mean of 288.15 K and a reading of 900
            // mb, 29.27 × 288.15 × ln(1000/900) gives about 889 m.
            return this.groundAltitude + (Rd / g0) * meanTemperature * Math.Log(this.groundPressure / pressure);
        }

        private void ThreadEntry()
        {
            bool errorReported = false;
            do
            {
                try
                {
                    this.client = new TcpClient(Properties.Settings.Default.skySondeServerHost, Properties.Settings.Default.skySondeServerPort);
                    // A server silent this long counts as a lost connection
                    this.client.ReceiveTimeout = 10000;
                    // Cleared only after a successful connect, so the next outage is reported
                    // again.
                    errorReported = false;
                    StreamReader reader = new StreamReader(this.client.GetStream());
                    string line;
                    while (!this.quitEvent.WaitOne(0) && (line = reader.ReadLine()) != null)
                    {
                        ProcessPacket(line.Trim());
                    }
                    // A closed stream makes ReadLine return null. Throwing sends that case through
                    // the same report, close and retry path as a socket error or the read timeout.
                    throw new IOException("SkySonde Server closed the connection");
                }
                catch (Exception ex)
                {
                    // Reported once per outage, not at every retry
                    if (!this.quitEvent.WaitOne(0) && !errorReported && this.reportError != null)
                    {
                        errorReported = true;
                        this.reportError("No connection to SkySonde Server: " + ex.Message, ex.ToString());
                    }
                }
                finally
                {
                    // Each attempt is closed, connected or not, before the three-second wait,
                    // which ends early once the quit event is set.
                    if (this.client != null)
                    {
                        this.client.Close();
                    }
                }
            }
            while (!this.quitEvent.WaitOne(3000));
        }

        private void ProcessPacket(string hexLine)
        {
            // Two hex digits make each byte, and an odd trailing digit is dropped. A pair that is
            // not hex discards the whole line.
            byte[] packet = new byte[hexLine.Length / 2];
            for (int i = 0; i < packet.Length; ++i)
            {
                if (!byte.TryParse(hexLine.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out packet[i]))
                {
                    return;
                }
            }
            // Only PTU packets (type 1) are used
            if (packet.Length < 13 || packet[0] != 0x01 || packet[1] != 0x01)
            {
                return;
            }
            // A 24-bit little-endian value in hundredths: bytes 20 A1 01 give 0x01A120 = 106784,
            // that is 1067.84 mb.
            double pressure = (packet[4] | (packet[5] << 8) | (packet[6] << 16)) / 100.0;
            // The cast to short makes the value signed: bytes 0C FE give 0xFE0C = -500, that is
            // -5.00 °C.
            double temperature = (short)(packet[7] | (packet[8] << 8)) / 100.0;

            lock (this.dataLock)
            {
                this.latestTemperatureKelvin = temperature + 273.15;
                this.temperatureSum += this.latestTemperatureKelvin;
                this.temperatureCount++;

                double previousAltitude = this.data.geopotAltitude;
                this.data.pressure = pressure;
                this.data.receivedDateTime = DateTime.UtcNow;
                this.data.geopotAltitude = CalculateGeopotAltitude(pressure);
                double altitudeChange = this.data.geopotAltitude - previousAltitude;
                // On the first packet the previous altitude is NaN, so the change is NaN, both
                // comparisons fail and the direction is 0.
                this.data.calculatedVerticalDirection = altitudeChange > 0 ? 1 : (altitudeChange < 0 ? -1 : 0);
            }

            // Read once into a local, so a reassignment on another thread cannot change it between
            // the check and the call.
            SkySondeDataReceivedDelegate callback = this.dataReceived;
            if (callback != null)
            {
                callback(PacketType.SkySonde_v1_03_PACKET_TYPE1);
            }
        }
    }
}
