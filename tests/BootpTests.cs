using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using cli_bootp;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class BootpTests
    {
        /// <summary>
        /// A BOOTP request from the MAC; the reply, or null when none comes.
        /// </summary>
        internal static byte[] Request(int port, byte last)
        {
            // BOOTP header fields: op 1 is a request, hardware type 1 is Ethernet, and the address
            // length is 6. Byte 4 starts the transaction id, which the reply must echo.
            byte[] request = new byte[300];
            request[0] = 1;
            request[1] = 1;
            request[2] = 6;
            request[4] = 7;
            // The client hardware address starts at offset 28.
            new byte[] { 0x00, 0xa0, 0xf9, 0x00, 0x03, last }.CopyTo(request, 28);
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Past the timeout, Receive throws a SocketException, which counts as no reply.
                client.Client.ReceiveTimeout = 1500;
                client.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, port));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    return client.Receive(ref from);
                }
                catch (SocketException)
                {
                    return null;
                }
            }
        }

        private static byte[] Option(byte[] reply, byte code)
        {
            // Options follow the magic cookie at 240. Each one is code, length, data, and 255 ends
            // them.
            for (int i = 240; i < reply.Length && reply[i] != 255; i += 2 + reply[i + 1])
                if (reply[i] == code)
                    return reply.Skip(i + 2).Take(reply[i + 1]).ToArray();
            return null;
        }

        [Fact]
        public void AnswersConfiguredMacsWithTheirEntryAndReportsUnknownOnes()
        {
            int port = StandIn.FreePort();
            List<bootpEventArgs> events = new List<bootpEventArgs>();
            using (bootp server = new bootp(port))
            {
                server.bootpEvent += (s, e) => { lock (events) events.Add(e); };
                BootpDeviceObject entry = new BootpDeviceObject { Mac = "00-A0-F9-00-03-01", DeviceName = "dev1", IpAddress = "192.0.2.10", NetMask = "255.255.255.0", Dns1 = "192.0.2.1", Dns2 = "192.0.2.2", DomainName = "example.org", TimeServer = "192.0.2.3", SysLogHost = "192.0.2.4", TimeOffset = 3600, BootFile = "dev1.cf" };
                cli_bootp.deviceData data = DeviceManager.ToBootpEntry(entry);
                server.SetDevices(new[] { data });

                byte[] reply = Request(port, 0x01);
                Assert.NotNull(reply);
                Assert.Equal(2, reply[0]);
                Assert.Equal(7, reply[4]);
                // The address given to the client (yiaddr) is at offset 16.
                Assert.Equal("192.0.2.10", new IPAddress(reply.Skip(16).Take(4).ToArray()).ToString());
                // The boot file name field starts at offset 108.
                Assert.Equal("dev1.cf", Encoding.ASCII.GetString(reply, 108, 7));
                Assert.Equal(new byte[] { 99, 130, 83, 99 }, reply.Skip(236).Take(4));
                Assert.Equal(new byte[] { 255, 255, 255, 0 }, Option(reply, 1));
                // TimeOffset 3600 as a 32-bit big-endian value is 0x00000E10, which gives 0, 0,
                // 14, 16.
                Assert.Equal(new byte[] { 0, 0, 14, 16 }, Option(reply, 2));
                Assert.Equal(new byte[] { 192, 0, 2, 1, 192, 0, 2, 2 }, Option(reply, 6));
                Assert.Equal(new byte[] { 192, 0, 2, 4 }, Option(reply, 7));
                Assert.Equal("dev1", Encoding.ASCII.GetString(Option(reply, 12)));
                Assert.Equal("example.org", Encoding.ASCII.GetString(Option(reply, 15)));

                // Ignored, then deleted: no answer.
                entry.Ignored = true;
                data = DeviceManager.ToBootpEntry(entry);
                data.type = bootpDeviceType.DeviceEdit;
                server.UpdateDevice(data);
                Assert.Null(Request(port, 0x01));
                data.type = bootpDeviceType.DeviceDelete;
                server.UpdateDevice(data);
                Assert.Null(Request(port, 0x01));

                // An unconfigured MAC gets no reply, only an EthAddr event with the MAC in dashed
                // form.
                Assert.Null(Request(port, 0x02));
                lock (events)
                    Assert.Contains(events, e => e.bootpType == bootpMsgType.EthAddr && e.devData.scEthAdr == "00-A0-F9-00-03-02");
            }
        }
    }
}
