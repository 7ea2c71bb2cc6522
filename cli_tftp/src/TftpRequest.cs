namespace cli_tftp
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// The server's data: a handle to its managed state.
    /// </summary>
    internal struct TftpData
    {
        public IntPtr server;
    }

    /// <summary>
    /// The request socket: a handle to the socket the requests arrive on.
    /// </summary>
    internal struct CTftpRequestSocket
    {
        public IntPtr socket;
    }

    /// <summary>
    /// One read transfer (RFC 1350): its own socket, the file's bytes, the last block sent and when.
    /// </summary>
    internal class TftpTransfer
    {
        public const int BlockSize = 512;
        public UdpClient Socket;
        public IPEndPoint Client;
        public byte[] Data;
        public string File, Mode;
        public int Block;
        public int Retries;
        public DateTime Sent;
        public bool Done;
    }

    /// <summary>
    /// The server's managed state: the folder it serves, the transfers and the event to raise.
    /// </summary>
    internal class TftpServerState
    {
        public string Directory;
        public Action<TFTPEventArgs> Raise;
        public readonly List<TftpTransfer> Transfers = new List<TftpTransfer>();
    }

    internal static class TftpEngine
    {
        public static int Timeout = 1000;
        public const int MaxRetries = 5;

        public static unsafe TftpServerState State(TftpData* data)
        {
            return (TftpServerState)GCHandle.FromIntPtr(data->server).Target;
        }

        /// <summary>
        /// The timer's step: a block not acknowledged in time is sent again, and a transfer that
        /// stays unanswered ends with a timeout.
        /// </summary>
        public static unsafe void ResendOverdueBlocks(TftpData* data)
        {
            TftpServerState state = State(data);
            lock (state.Transfers)
            {
                foreach (TftpTransfer t in state.Transfers.ToArray())
                {
                    if (t.Done || (DateTime.Now - t.Sent).TotalMilliseconds < Timeout)
                        continue;
                    if (++t.Retries > MaxRetries)
                    {
                        t.Done = true;
                        t.Socket.Close();
                        state.Transfers.Remove(t);
                        state.Raise(new TFTPEventArgs(TftpMsgType.TimeoutError, t.Mode, Tftp.Now, t.File, t.Client.Address.ToString()));
                    }
                    else
                        Tftp.SendBlock(t);
                }
            }
        }
    }

    /// <summary>
    /// The TFTP server (RFC 1350 read requests in octet and netascii; writes are refused) on the
    /// given port, serving the files of its folder.
    /// </summary>
    public partial class Tftp
    {
        private const byte RRQ = 1, WRQ = 2, DATA = 3, ACK = 4, ERROR = 5;
        private UdpClient requests;

        public unsafe Tftp(string directory, int port)
        {
            TftpServerState state = new TftpServerState { Directory = directory, Raise = e => RaiseTftpEvent(this, e) };
            requests = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            m_tftpData = (TftpData*)Marshal.AllocHGlobal(sizeof(TftpData));
            m_tftpData->server = GCHandle.ToIntPtr(GCHandle.Alloc(state));
            m_pRequestSocket = (CTftpRequestSocket*)Marshal.AllocHGlobal(sizeof(CTftpRequestSocket));
            m_pRequestSocket->socket = GCHandle.ToIntPtr(GCHandle.Alloc(requests));
            new Thread(() => Receive(requests, state)) { IsBackground = true, Name = "TFTP" }.Start();
            stateTimer = new Timer(OnTimer, null, 200, 200);
        }

        /// <summary>
        /// The folder the server serves.
        /// </summary>
        public unsafe string Directory
        {
            get { return TftpEngine.State(m_tftpData).Directory; }
            set { TftpEngine.State(m_tftpData).Directory = value; }
        }

        internal static string Now
        {
            get { return DateTime.Now.ToString("HH:mm:ss"); }
        }

        private void Receive(UdpClient socket, TftpServerState state)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try
                {
                    packet = socket.Receive(ref from);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (packet.Length < 4)
                    continue;
                ushort opcode = (ushort)(packet[0] << 8 | packet[1]);
                string[] fields = Encoding.ASCII.GetString(packet, 2, packet.Length - 2).Split('\0');
                string file = fields[0], mode = fields.Length > 1 ? fields[1].ToLower() : "";
                if (opcode == WRQ)
                {
                    state.Raise(new TFTPEventArgs(TftpMsgType.Write, mode, Now, file, from.Address.ToString()));
                    SendError(socket, from, 2, "Access violation: writes are not accepted");
                    state.Raise(new TFTPEventArgs(TftpMsgType.NotSupportedMode, "write of " + file + " refused", Now));
                    continue;
                }
                if (opcode != RRQ)
                    continue;
                state.Raise(new TFTPEventArgs(TftpMsgType.Read, mode, Now, file, from.Address.ToString()));
                if (mode != "octet" && mode != "netascii")
                {
                    SendError(socket, from, 4, "Mode " + mode + " not supported");
                    state.Raise(new TFTPEventArgs(TftpMsgType.NotSupportedMode, mode, Now, file, from.Address.ToString()));
                    continue;
                }
                string path = Path.Combine(state.Directory, Path.GetFileName(file));
                if (!File.Exists(path))
                {
                    SendError(socket, from, 1, "File not found");
                    state.Raise(new TFTPEventArgs(TftpMsgType.FileOpenError, mode, Now, file, from.Address.ToString()));
                    continue;
                }
                byte[] data = File.ReadAllBytes(path);
                if (mode == "netascii")
                    data = NetAscii(data);
                TftpTransfer t = new TftpTransfer { Socket = new UdpClient(new IPEndPoint(IPAddress.Any, 0)), Client = from, Data = data, File = file, Mode = mode, Block = 1 };
                lock (state.Transfers)
                    state.Transfers.Add(t);
                SendBlock(t);
                new Thread(() => Transfer(t, state)) { IsBackground = true }.Start();
            }
        }

        // Line ends become CR LF and a lone CR becomes CR NUL.
        private static byte[] NetAscii(byte[] data)
        {
            List<byte> text = new List<byte>();
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == '\n' && (i == 0 || data[i - 1] != '\r'))
                    text.Add((byte)'\r');
                text.Add(data[i]);
                if (data[i] == '\r' && (i + 1 == data.Length || data[i + 1] != '\n'))
                    text.Add(0);
            }
            return text.ToArray();
        }

        internal static void SendBlock(TftpTransfer t)
        {
            int offset = (t.Block - 1) * TftpTransfer.BlockSize;
            int length = Math.Max(0, Math.Min(TftpTransfer.BlockSize, t.Data.Length - offset));
            byte[] packet = new byte[4 + length];
            packet[1] = DATA;
            packet[2] = (byte)(t.Block >> 8);
            packet[3] = (byte)t.Block;
            Array.Copy(t.Data, offset, packet, 4, length);
            t.Sent = DateTime.Now;
            try
            {
                t.Socket.Send(packet, packet.Length, t.Client);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static void SendError(UdpClient socket, IPEndPoint to, int code, string message)
        {
            byte[] text = Encoding.ASCII.GetBytes(message);
            byte[] packet = new byte[5 + text.Length];
            packet[1] = ERROR;
            packet[3] = (byte)code;
            text.CopyTo(packet, 4);
            socket.Send(packet, packet.Length, to);
        }

        // Takes the client's acknowledgements; the block after the last one acknowledged goes out,
        // and a block shorter than 512 bytes that is acknowledged ends the transfer.
        private static void Transfer(TftpTransfer t, TftpServerState state)
        {
            while (!t.Done)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try
                {
                    packet = t.Socket.Receive(ref from);
                }
                catch (Exception)
                {
                    return;
                }
                if (packet.Length < 4 || packet[1] != ACK || !from.Equals(t.Client))
                    continue;
                int block = packet[2] << 8 | packet[3];
                lock (state.Transfers)
                {
                    if (block != t.Block || t.Done)
                        continue;
                    if ((long)t.Block * TftpTransfer.BlockSize > t.Data.Length)
                    {
                        t.Done = true;
                        t.Socket.Close();
                        state.Transfers.Remove(t);
                        state.Raise(new TFTPEventArgs(TftpMsgType.SendSuccess, t.Mode, Now, t.File, t.Client.Address.ToString()));
                        return;
                    }
                    t.Block++;
                    t.Retries = 0;
                    SendBlock(t);
                }
            }
        }

        private unsafe void CloseTftpRequest()
        {
            if (stateTimer != null)
                stateTimer.Dispose();
            stateTimer = null;
            if (m_pRequestSocket != null)
            {
                GCHandle socket = GCHandle.FromIntPtr(m_pRequestSocket->socket);
                // Closing the socket under the client ends a blocked receive with
                // ObjectDisposedException; Mono's closed UdpClient throws NullReferenceException.
                ((UdpClient)socket.Target).Client.Close();
                socket.Free();
                Marshal.FreeHGlobal((IntPtr)m_pRequestSocket);
                m_pRequestSocket = null;
            }
            if (m_tftpData != null)
            {
                TftpServerState state = TftpEngine.State(m_tftpData);
                lock (state.Transfers)
                    foreach (TftpTransfer t in state.Transfers)
                        t.Socket.Close();
                GCHandle.FromIntPtr(m_tftpData->server).Free();
                Marshal.FreeHGlobal((IntPtr)m_tftpData);
                m_tftpData = null;
            }
        }
    }
}
