/*
 * Runs a BOOTP responder on a UDP port. The constructor binds the socket, keeps the device table
 * and the socket behind GCHandles stored in unmanaged structs, and starts a background thread that
 * loops in Receive. UpdateDevice and SetDevices change the table under a lock on the dictionary,
 * and Receive takes the same lock for each lookup. For each valid request, Receive looks up the
 * client MAC and raises an event; for a known entry that is not ignored, it also sends the packet
 * built by Reply. ClosebootpRequest closes the socket, which ends the receive loop, then frees
 * both handles and structs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace cli_bootp
{
    /// <summary>
    /// The server's data: a handle to its admin table.
    /// </summary>
    public struct BootpData
    {
        /// <summary>
        /// Holds a GCHandle to the dictionary keyed by normalized MAC; ClosebootpRequest frees it.
        /// </summary>
        public IntPtr table;
    }

    /// <summary>
    /// The server's socket: a handle to the UDP socket the requests arrive on.
    /// </summary>
    public struct CBootPSocket
    {
        /// <summary>
        /// Holds a GCHandle to the UdpClient that both Receive and ClosebootpRequest use.
        /// </summary>
        public IntPtr socket;
    }

    /// <summary>
    /// The BOOTP server (RFC 951, with the RFC 1497 vendor options of the table's fields): it
    /// answers each request from a MAC in its admin table with that entry, unless the entry is
    /// ignored, and reports a request from an unknown MAC as EthAddr.
    /// </summary>
    public partial class bootp
    {
        /// <summary>
        /// Values of the op byte at offset 0 of a BOOTP packet.
        /// </summary>
        private const int OpRequest = 1, OpReply = 2;
        /// <summary>
        /// Opens the vendor area at offset 236, so the options that follow are read in RFC 1497
        /// format.
        /// </summary>
        private static readonly byte[] MagicCookie = { 99, 130, 83, 99 };

        public unsafe bootp(int port)
        {
            UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            // Needed so that replies can be sent to the broadcast address when the client has no
            // address yet.
            socket.EnableBroadcast = true;
            m_BootpData = (BootpData*)Marshal.AllocHGlobal(sizeof(BootpData));
            m_BootpData->table = GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<string, deviceData>()));
            m_pSocket = (CBootPSocket*)Marshal.AllocHGlobal(sizeof(CBootPSocket));
            m_pSocket->socket = GCHandle.ToIntPtr(GCHandle.Alloc(socket));
            // A background thread, so the receive loop does not keep the process alive.
            new Thread(() => Receive(socket)) { IsBackground = true, Name = "BOOTP" }.Start();
        }

        private unsafe Dictionary<string, deviceData> Table
        {
            // Resolved through the handle on each use, so it must not be read after
            // ClosebootpRequest has set m_BootpData to null.
            get { return (Dictionary<string, deviceData>)GCHandle.FromIntPtr(m_BootpData->table).Target; }
        }

        /// <summary>
        /// The form MACs are kept in: upper case, bytes separated by dashes.
        /// </summary>
        public static string NormalizeMac(string mac)
        {
            // Example: "00:1a:2b:3c:4d:5e" becomes "00-1A-2B-3C-4D-5E", the same form Receive
            // builds from a packet; null gives an empty key.
            return (mac ?? "").Replace(':', '-').ToUpper();
        }

        /// <summary>
        /// Adds, changes or (with type DeviceDelete) removes the entry of the device's MAC.
        /// </summary>
        public void UpdateDevice(deviceData device)
        {
            lock (Table)
            {
                if (device.type == bootpDeviceType.DeviceDelete)
                    Table.Remove(NormalizeMac(device.scEthAdr));
                else
                    Table[NormalizeMac(device.scEthAdr)] = device;
            }
        }

        /// <summary>
        /// Replaces the whole table.
        /// </summary>
        public void SetDevices(IEnumerable<deviceData> devices)
        {
            lock (Table)
            {
                // Clear and refill happen under one lock, so Receive never sees a half-filled
                // table; for duplicate MACs the last entry wins.
                Table.Clear();
                foreach (deviceData device in devices)
                    Table[NormalizeMac(device.scEthAdr)] = device;
            }
        }

        private void Raise(bootpEventArgs e)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a NullReferenceException.
            bootpEventHandler handler = bootpEvent;
            if (handler != null)
                handler(this, e);
        }

        private void Receive(UdpClient socket)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try
                {
                    request = socket.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A failed receive is skipped, and the loop waits for the next datagram.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    // The socket was closed by ClosebootpRequest, so the thread ends here.
                    return;
                }
                // 236 bytes is the fixed BOOTP header. Byte 2 is the hardware address length, so
                // only 6-byte addresses are served.
                if (request.Length < 236 || request[0] != OpRequest || request[2] != 6)
                    continue;
                // The client hardware address starts at offset 28; bytes 00 1A 2B 3C 4D 5E give
                // "00-1A-2B-3C-4D-5E", which matches NormalizeMac keys.
                string mac = string.Join("-", request.Skip(28).Take(6).Select(b => b.ToString("X2")));
                deviceData entry;
                lock (Table)
                    Table.TryGetValue(mac, out entry);
                if (entry == null)
                {
                    Raise(new bootpEventArgs(bootpMsgType.EthAddr, mac, DateTime.Now.ToString("HH:mm:ss")));
                    continue;
                }
                if (entry.bIgnored)
                {
                    Raise(new bootpEventArgs(bootpMsgType.DevIgnored_StatementInAdmTbl, mac, ""));
                    continue;
                }
                byte[] reply = Reply(request, entry);
                IPEndPoint to = from.Address.Equals(IPAddress.Any) ? new IPEndPoint(IPAddress.Broadcast, 68) : from;
                socket.Send(reply, reply.Length, to);
                bootpEventArgs answered = new bootpEventArgs(bootpMsgType.ResponseData, entry.scHostName, entry.scIpAdr, entry.scNetMask, entry.scDomainName,
                    entry.scDns1, entry.scDns2, entry.scTimeServer, entry.lTimeOffset, entry.scSysLogHost);
                answered.devData.scEthAdr = entry.scEthAdr;
                Raise(answered);
            }
        }

        private byte[] Address(string ip)
        {
            return BitConverter.GetBytes(ipAddressToULong(ip));
        }

        /// <summary>
        /// The reply: the request's transaction and hardware address, the entry's IP address and
        /// boot file, and its other fields as vendor options.
        /// </summary>
        private byte[] Reply(byte[] request, deviceData entry)
        {
            byte[] reply = new byte[300];
            // Copying the request header keeps its transaction id, flags, relay address and client
            // hardware address in the reply.
            Array.Copy(request, reply, 236);
            reply[0] = OpReply;
            // yiaddr at offset 16 carries the address given to the client.
            Array.Copy(Address(entry.scIpAdr), 0, reply, 16, 4);
            byte[] host = Encoding.ASCII.GetBytes(entry.scHostName ?? "");
            // sname is 64 bytes at offset 44 and file is 128 bytes at offset 108; at most 63 and
            // 127 bytes are copied, so a zero terminator always remains.
            Array.Copy(host, 0, reply, 44, Math.Min(63, host.Length));
            byte[] file = Encoding.ASCII.GetBytes(entry.scBootFile ?? "");
            Array.Copy(file, 0, reply, 108, Math.Min(127, file.Length));
            List<byte> vendor = new List<byte>(MagicCookie);
            Action<byte, byte[]> option = (code, value) =>
            {
                vendor.Add(code);
                vendor.Add((byte)value.Length);
                vendor.AddRange(value);
            };
            // Each option is a code, a length byte and the value; an option is added only when its
            // field is set.
            if (!string.IsNullOrEmpty(entry.scNetMask))
                option(1, Address(entry.scNetMask));
            if (entry.lTimeOffset != 0)
                option(2, BitConverter.GetBytes(IPAddress.HostToNetworkOrder(entry.lTimeOffset)));
            if (!string.IsNullOrEmpty(entry.scTimeServer))
                option(4, Address(entry.scTimeServer));
            string[] dns = new[] { entry.scDns1, entry.scDns2 }.Where(d => !string.IsNullOrEmpty(d)).ToArray();
            if (dns.Length > 0)
                option(6, dns.SelectMany(Address).ToArray());
            if (!string.IsNullOrEmpty(entry.scSysLogHost))
                option(7, Address(entry.scSysLogHost));
            if (host.Length > 0)
                option(12, host);
            if (!string.IsNullOrEmpty(entry.scDomainName))
                option(15, Encoding.ASCII.GetBytes(entry.scDomainName));
            // Code 255 ends the option list.
            vendor.Add(255);
            byte[] vend = vendor.ToArray();
            // 300 bytes is the minimum packet size; longer option lists grow the reply.
            if (236 + vend.Length > reply.Length)
                Array.Resize(ref reply, 236 + vend.Length);
            Array.Clear(reply, 236, reply.Length - 236);
            Array.Copy(vend, 0, reply, 236, vend.Length);
            return reply;
        }

        private unsafe void ClosebootpRequest()
        {
            // The socket is closed before the table is freed, and each pointer is set to null, so
            // a second call does nothing.
            if (m_pSocket != null)
            {
                GCHandle socket = GCHandle.FromIntPtr(m_pSocket->socket);
                // Closing the socket under the client ends a blocked receive with
                // ObjectDisposedException; Mono's closed UdpClient throws NullReferenceException.
                ((UdpClient)socket.Target).Client.Close();
                socket.Free();
                Marshal.FreeHGlobal((IntPtr)m_pSocket);
                m_pSocket = null;
            }
            if (m_BootpData != null)
            {
                GCHandle.FromIntPtr(m_BootpData->table).Free();
                Marshal.FreeHGlobal((IntPtr)m_BootpData);
                m_BootpData = null;
            }
        }
    }
}
