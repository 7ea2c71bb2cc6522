using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using cli_tftp;
using Xunit;

namespace DimeTests
{
    public class TftpTests
    {
        /// <summary>
        /// Fetches a file as a device does (RRQ, octet), acknowledging each block; null when the
        /// server answers with an error, whose code is then given.
        /// </summary>
        private static byte[] Fetch(int port, string file, out int error)
        {
            error = 0;
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                client.Client.ReceiveTimeout = 5000;
                // Read request: opcode 1, then the file name and the mode "octet", each ended by a
                // zero byte.
                byte[] request = new byte[] { 0, 1 }.Concat(Encoding.ASCII.GetBytes(file + "\0octet\0")).ToArray();
                client.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, port));
                List<byte> data = new List<byte>();
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] packet = client.Receive(ref from);
                    // Opcode 5 is an error packet. Only the low byte of the error code is kept,
                    // which is enough for code 1.
                    if (packet[1] == 5)
                    {
                        error = packet[3];
                        return null;
                    }
                    data.AddRange(packet.Skip(4));
                    // Each block is acknowledged with opcode 4 and its block number. The reply
                    // goes to the port the data came from, which is not necessarily the port the
                    // request was sent to.
                    client.Send(new byte[] { 0, 4, packet[2], packet[3] }, 4, from);
                    // A block with fewer than 512 data bytes ends the transfer. For 1300 bytes the
                    // blocks hold 512, 512 and 276 bytes.
                    if (packet.Length < 4 + 512)
                        return data.ToArray();
                }
            }
        }

        [Fact]
        public void ServesFilesOfItsFolderAndAnswersAMissingFileWithAnError()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tftp-test");
            Directory.CreateDirectory(folder);
            // The length 1300 is not a multiple of 512, so the last block is short. The byte cast
            // wraps the values, so 256 becomes 0.
            byte[] image = Enumerable.Range(0, 1300).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(folder, "boot.cf"), image);
            int port = StandIn.FreePort();
            List<TftpMsgType> events = new List<TftpMsgType>();
            using (Tftp server = new Tftp(folder, port))
            {
                server.TftpEvent += (s, e) => { lock (events) events.Add(e.tftpType); };
                int error;
                Assert.Equal(image, Fetch(port, "boot.cf", out error));
                Assert.Null(Fetch(port, "missing.cf", out error));
                Assert.Equal(1, error);
                // The events arrive on other threads, hence the lock. They are sorted so the check
                // does not depend on their order.
                App.Pump(() => { lock (events) return events.Count == 4; }, 3000);
                lock (events)
                    Assert.Equal(new[] { TftpMsgType.Read, TftpMsgType.Read, TftpMsgType.SendSuccess, TftpMsgType.FileOpenError }, events.OrderBy(t => t).ToArray());

                string other = Path.Combine(folder, "other");
                Directory.CreateDirectory(other);
                File.WriteAllBytes(Path.Combine(other, "boot.cf"), new byte[] { 7 });
                // A new folder applies to later requests without restarting the server.
                server.Directory = other;
                Assert.Equal(new byte[] { 7 }, Fetch(port, "boot.cf", out error));
            }
        }

        [Fact]
        public void SavingTheTftpFolderKeepsTheSettingsNotReadInThatRun()
        {
            Dime.Properties.Settings run = new Dime.Properties.Settings();
            run.TftpDirectory = Path.Combine(Path.GetTempPath(), "tftp-test");
            run.Save();
            Dime.Properties.Settings next = new Dime.Properties.Settings();
            // This run never read the Wireshark program, and saving must not overwrite it.
            Assert.Equal("wireshark", next.WiresharkProgram);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "tftp-test"), next.TftpDirectory);
        }
    }
}
