// Stand-in for the native trace engine of cli_trace (not in the tree: TraceData, CapiData,
// TraceSocketWin, TraceObserverCli, chantype_descr_s and the TraceEngine functions trace.cs calls).
// It keeps the trace request, connects over TCP to the device's trace port, sends the request
// and hands each received frame on as one text line (hex and printable characters, no protocol
// decoder), writing the trace file and the pcap file or pipe when asked.
//
// Wire form: the client sends one line, "TRACE <md5 of password> <slot> <unit> <channel>
// <length> <flags> <tei> <callref> <filters>" or "CAPI <md5 of password> <length>"; the device
// answers "OK" or "DENIED", then sends frames, each a 2-byte big-endian length and the bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public unsafe struct chantype_descr_s
{
    public sbyte* name;
    public short chantype;
    public int pcaptype;
}

public struct TraceObserverCli
{
}

public struct TraceSocketWin
{
}

public struct TraceData
{
    public IntPtr session;
}

public struct CapiData
{
    public IntPtr session;
}

public class TraceSession
{
    public bool Capi;
    public string Host, Password;
    public int Port;
    public int Slot, Unit, Channel, TraceLength, PcapLength;
    public uint Flags, Tei, CallRef;
    public readonly List<string> Filters = new List<string>();
    public bool WireShark;
    public string TraceFile, PcapFile;
    public int TraceFileLimit, LinkType;

    private TcpClient client;
    private volatile bool stopped;

    public void Start(Action<string> onLine)
    {
        stopped = false;
        Thread reader = new Thread(() => Run(onLine)) { IsBackground = true, Name = "Trace " + Host + ":" + Port };
        reader.Start();
    }

    public void Stop()
    {
        stopped = true;
        TcpClient c = client;
        if (c != null)
            c.Close();
    }

    private void Run(Action<string> onLine)
    {
        Stream pcap = null;
        StreamWriter traceFile = null;
        try
        {
            client = new TcpClient(Host, Port);
            NetworkStream net = client.GetStream();
            string hash = Hash.Md5Hex(Password ?? "");
            string request = Capi
                ? string.Format("CAPI {0} {1}\n", hash, TraceLength)
                : string.Format("TRACE {0} {1} {2} {3} {4} {5} {6} {7} {8}\n", hash, Slot, Unit, Channel, TraceLength, Flags, Tei, CallRef, string.Join(";", Filters));
            byte[] req = Encoding.ASCII.GetBytes(request);
            net.Write(req, 0, req.Length);
            string answer = ReadLine(net);
            if (answer != "OK")
            {
                onLine("trace refused by " + Host + ": " + answer);
                return;
            }
            if (!string.IsNullOrEmpty(TraceFile))
                traceFile = new StreamWriter(TraceFile, false);
            if (!string.IsNullOrEmpty(PcapFile))
                pcap = OpenPcap();
            long written = 0, pcapWritten = 24;
            byte[] head = new byte[2];
            while (!stopped && ReadAll(net, head))
            {
                byte[] frame = new byte[(head[0] << 8) | head[1]];
                if (!ReadAll(net, frame))
                    break;
                DateTime now = DateTime.Now;
                string text = new string(frame.Select(b => b >= 32 && b < 127 ? (char)b : '.').ToArray());
                string line = string.Format("{0:HH:mm:ss.fff} {1,5}: {2} | {3}", now, frame.Length, BitConverter.ToString(frame).Replace('-', ' '), text);
                onLine(line);
                if (traceFile != null && (TraceFileLimit <= 0 || written < TraceFileLimit))
                {
                    traceFile.WriteLine(line);
                    traceFile.Flush();
                    written += line.Length + 2;
                }
                if (pcap != null && (PcapLength <= 0 || pcapWritten < PcapLength))
                {
                    WritePcapPacket(pcap, frame, now);
                    pcapWritten += 16 + frame.Length;
                }
            }
        }
        catch (Exception e)
        {
            if (!stopped)
                onLine("trace connection to " + Host + ":" + Port + " failed: " + e.Message);
        }
        finally
        {
            if (traceFile != null)
                traceFile.Dispose();
            if (pcap != null)
                pcap.Dispose();
            if (client != null)
                client.Close();
        }
    }

    // A pcap file, or a named pipe when the name starts with \\.\pipe\ (as Wireshark reads it).
    private Stream OpenPcap()
    {
        Stream s;
        const string pipePrefix = @"\\.\pipe\";
        if (PcapFile.StartsWith(pipePrefix))
        {
            NamedPipeServerStream pipe = new NamedPipeServerStream(PcapFile.Substring(pipePrefix.Length), PipeDirection.Out);
            pipe.WaitForConnection();
            s = pipe;
        }
        else
            s = new FileStream(PcapFile, FileMode.Create, FileAccess.Write);
        BinaryWriter w = new BinaryWriter(s);
        w.Write(0xa1b2c3d4u);
        w.Write((ushort)2);
        w.Write((ushort)4);
        w.Write(0);
        w.Write(0u);
        w.Write(65535u);
        w.Write((uint)LinkType);
        w.Flush();
        return s;
    }

    private void WritePcapPacket(Stream s, byte[] frame, DateTime time)
    {
        // LINUX_LAPD frames start with the 16-byte Linux cooked header naming ETH_P_LAPD.
        if (LinkType == 177)
        {
            byte[] header = new byte[16 + frame.Length];
            header[14] = 0x00;
            header[15] = 0x30;
            frame.CopyTo(header, 16);
            frame = header;
        }
        TimeSpan t = time.ToUniversalTime() - new DateTime(1970, 1, 1);
        int caplen = frame.Length;
        BinaryWriter w = new BinaryWriter(s);
        w.Write((uint)t.TotalSeconds);
        w.Write((uint)(t.Ticks % TimeSpan.TicksPerSecond / 10));
        w.Write((uint)caplen);
        w.Write((uint)frame.Length);
        w.Write(frame, 0, caplen);
        w.Flush();
    }

    private static bool ReadAll(Stream s, byte[] buffer)
    {
        int got = 0;
        while (got < buffer.Length)
        {
            int n = s.Read(buffer, got, buffer.Length - got);
            if (n <= 0)
                return false;
            got += n;
        }
        return true;
    }

    private static string ReadLine(Stream s)
    {
        StringBuilder sb = new StringBuilder();
        int c;
        while ((c = s.ReadByte()) >= 0 && c != '\n')
            sb.Append((char)c);
        return sb.ToString().TrimEnd('\r');
    }
}

public static unsafe class TraceEngine
{
    private static chantype_descr_s* chanTypes;

    public static TraceSession Session(void* data)
    {
        return (TraceSession)GCHandle.FromIntPtr(*(IntPtr*)data).Target;
    }

    public static TraceData* NewTraceData(bool capi)
    {
        TraceData* p = (TraceData*)Marshal.AllocHGlobal(sizeof(TraceData));
        p->session = GCHandle.ToIntPtr(GCHandle.Alloc(new TraceSession { Capi = capi }));
        return p;
    }

    public static void* DeleteTraceData(TraceData* p, uint r)
    {
        GCHandle handle = GCHandle.FromIntPtr(p->session);
        ((TraceSession)handle.Target).Stop();
        handle.Free();
        Marshal.FreeHGlobal((IntPtr)p);
        return null;
    }

    public static void* DeleteCapiData(CapiData* p, uint r)
    {
        return DeleteTraceData((TraceData*)p, r);
    }

    // Interface and flags: the slot and unit come from the interface index's digits unless flag
    // bit 0 asks for the whole index as the channel.
    public static void SetTraceTime(TraceData* p, int _if, uint flags)
    {
        TraceSession s = Session(p);
        s.Flags = flags;
        if ((flags & 1) == 0)
        {
            s.Slot = _if / 1000;
            s.Unit = _if % 1000 / 100;
        }
        else
            s.Channel = _if;
    }

    public static void AddTraceChannel(TraceData* p, int _chan)
    {
        TraceSession s = Session(p);
        s.Channel = (s.Flags & 1) == 0 ? _chan : s.Channel + _chan;
    }

    public static void AddTraceFilter(TraceData* p, sbyte* arg, int type)
    {
        Session(p).Filters.Add(new string(arg));
    }

    public static void set_tei_callref(TraceData* p, uint tei, uint callref)
    {
        Session(p).Tei = tei;
        Session(p).CallRef = callref;
    }

    public static void SetTraceLevel(TraceData* p, int r)
    {
        Session(p).TraceLength = r;
    }

    public static void SetTraceLength(TraceData* p, int len)
    {
        Session(p).PcapLength = len;
    }

    public static void SetCapiLength(CapiData* p, int len)
    {
        Session(p).TraceLength = len;
    }

    public static void set_for_wireshark_on(TraceData* p)
    {
        Session(p).WireShark = true;
    }

    // The channel types the engine traces, with their pcap link types; the table ends with
    // channel type -1.
    public static chantype_descr_s* get_available_chan_types()
    {
        if (chanTypes == null)
        {
            object[,] table = { { "D-channel (LAPD)", 0, 177 }, { "B-channel (PPP)", 1, 9 }, { "ATM", 3, 123 }, { "LAN (Ethernet)", 6, 1 }, { "LAN (802.3)", 7, 1 }, { null, -1, 0 } };
            chantype_descr_s* t = (chantype_descr_s*)Marshal.AllocHGlobal(sizeof(chantype_descr_s) * table.GetLength(0));
            for (int i = 0; i < table.GetLength(0); i++)
            {
                t[i].name = table[i, 0] == null ? null : (sbyte*)Marshal.StringToHGlobalAnsi((string)table[i, 0]);
                t[i].chantype = (short)(int)table[i, 1];
                t[i].pcaptype = (int)table[i, 2];
            }
            chanTypes = t;
        }
        return chanTypes;
    }
}
