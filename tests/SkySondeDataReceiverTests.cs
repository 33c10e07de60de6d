/*
 * Tests the sonde packet receiver over TCP, with the test acting as the server the receiver
 * connects to. Packet builds one line of hex text for the test to write to the socket, and
 * StartServer listens on the configured loopback port. The test covers the receiver's retry after
 * a refused connection, the pressure it decodes, the altitude it derives once anchored, its
 * direction sign, and a packet of another type being ignored.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tether_Control_Fixed_Speed.Tests
{
    public class SkySondeDataReceiverTests
    {
        /// <summary>One packet in ASCII hex as SkySonde Server sends it: type, pressure, temperature.</summary>
        public static string Packet(byte type, double pressure, double temperature)
        {
            // Pressure in hundredths of a millibar, written as three little-endian bytes; 1013.25
            // becomes 101325.
            int p = (int)Math.Round(pressure * 100);
            // Temperature in hundredths of a degree as a signed 16-bit value, two little-endian
            // bytes; 15 becomes 1500.
            short t = (short)Math.Round(temperature * 100);
            byte[] bytes = { type, 0x01, 0x07, 0x00, (byte)p, (byte)(p >> 8), (byte)(p >> 16), (byte)t, (byte)(t >> 8), 0x88, 0x13, 0x00, 0x00 };
            // BitConverter writes dash-separated uppercase pairs; removing the dashes gives the
            // continuous hex the receiver reads.
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        public static TcpListener StartServer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, Properties.Settings.Default.skySondeServerPort);
            // ReuseAddress lets each test bind the same port soon after an earlier listener has
            // stopped.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            return listener;
        }

        [Fact]
        public void PacketsGivePressureAltitudeAndDirectionAfterAFailedConnection()
        {
            TestSupport.ResetSettings();
            BlockingCollection<string> errors = new BlockingCollection<string>();
            BlockingCollection<SkySondeDataReceiver.PacketType> received = new BlockingCollection<SkySondeDataReceiver.PacketType>();
            SkySondeDataReceiver receiver = new SkySondeDataReceiver();
            receiver.ReportErrorCallback = (message, details) => errors.Add(message);
            receiver.DataReceived = type => received.Add(type);
            TcpListener listener = null;
            try
            {
                // No server yet: the failure is reported, and the receiver tries again
                string error;
                // Up to 8 seconds for the first failure, reported while no server is listening.
                Assert.True(errors.TryTake(out error, 8000));
                Assert.StartsWith("No connection to SkySonde Server", error);
                listener = StartServer();
                using (TcpClient server = listener.AcceptTcpClient())
                using (StreamWriter writer = new StreamWriter(server.GetStream()))
                {
                    writer.AutoFlush = true;
                    // Writes one line and waits up to 5 seconds for the receiver's callback before
                    // taking its data, so the snapshot reflects that packet.
                    Func<string, SkySondeDataReceiver.SkySondeData> send = line =>
                    {
                        writer.WriteLine(line);
                        SkySondeDataReceiver.PacketType type;
                        Assert.True(received.TryTake(out type, 5000));
                        Assert.Equal(SkySondeDataReceiver.PacketType.SkySonde_v1_03_PACKET_TYPE1, type);
                        return receiver.GetSkySondeData();
                    };

                    SkySondeDataReceiver.SkySondeData data = send(Packet(0x01, 1013.25, 15));
                    Assert.Equal(1013.25, data.pressure, 6);
                    // Altitude stays NaN until the receiver is anchored to a known pressure and
                    // height.
                    Assert.True(double.IsNaN(data.geopotAltitude));
                    Assert.True((DateTime.UtcNow - data.receivedDateTime).TotalSeconds < 5);

                    // Anchors 1013.25 mb at 100 m, so that pressure reads as exactly 100 m.
                    receiver.ReinitializeGeopotAltitude(1013.25, 100);
                    Assert.Equal(100.0, receiver.GetSkySondeData().geopotAltitude, 6);

                    // The mean temperature runs from the anchoring: 15 and 5 degC give 283.15 K
                    data = send(Packet(0x01, 1000, 5));
                    // Worked: 287.05 / 9.80665 × 283.15 K × ln(1013.25 / 1000) is about 109.1 m,
                    // so the expected altitude is about 209.1 m.
                    Assert.Equal(100 + 287.05 / 9.80665 * 283.15 * Math.Log(1013.25 / 1000), data.geopotAltitude, 6);
                    // Falling pressure means rising, so the direction is +1; the next packet's
                    // rise to 1005 mb gives -1.
                    Assert.Equal(1, data.calculatedVerticalDirection);
                    Assert.Equal(-1, send(Packet(0x01, 1005, 5)).calculatedVerticalDirection);

                    writer.WriteLine(Packet(0x02, 900, 5));
                    SkySondeDataReceiver.PacketType other;
                    // A packet of type 0x02 raises no callback within 1.5 seconds and leaves the
                    // pressure at the last type 1 value.
                    Assert.False(received.TryTake(out other, 1500));
                    Assert.Equal(1005, receiver.GetSkySondeData().pressure, 6);
                }
            }
            finally
            {
                // In finally so the receiver is shut down even when an assert fails.
                receiver.ProgramClosing();
                if (listener != null)
                {
                    listener.Stop();
                }
            }
        }
    }
}
