// Stand-in for the native discovery engine behind BelvaFen (not in the tree: the connector,
// DiscServiceListener, AmDevice, AmAdmin, AmData, AmDiscoverData, Amarrs.Mem and SnmpHandler).
// It sends the discovery request over UDP to AmConnector.Target, raises one event per device
// that answers, and sends a multicast IP set to a device and waits for its answer.
//
// Datagrams are text, one "key=value" a line after a first line naming the message:
//   request  "DISCOVER"
//   answer   "DEVICE" with ip, mask, gw, mac, name, product, version, serial, ipstatus
//   IP set   "SETIP" with mac, password (MD5 hex), ip, mask, gw, ipstatus; answered by
//            "SETIP-OK" or "SETIP-ERROR" with mac and code
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using RALSABEX.Networks;

/// <summary>
/// One answering device, as the engine hands it to the listeners.
/// </summary>
public unsafe struct AmDiscoverData
{
    public uint ip, gw, mask;
    public int ipConfStatus;
    public sbyte* mac, name, product, version, serial;
}

public struct AmData
{
}

/// <summary>
/// A listener of discovery answers; the callback is a GCHandle to a managed delegate.
/// </summary>
public unsafe struct DiscServiceListener
{
    public delegate void DiscoverCallback(int type, AmDiscoverData* data);

    private IntPtr callback;

    private static readonly List<IntPtr> listeners = new List<IntPtr>();

    public static DiscServiceListener* Create(DiscoverCallback onDevice)
    {
        DiscServiceListener* p = (DiscServiceListener*)Marshal.AllocHGlobal(sizeof(DiscServiceListener));
        p->callback = GCHandle.ToIntPtr(GCHandle.Alloc(onDevice));
        lock (listeners)
            listeners.Add((IntPtr)p);
        return p;
    }

    public static void Delete(DiscServiceListener* p)
    {
        lock (listeners)
            listeners.Remove((IntPtr)p);
        GCHandle.FromIntPtr(p->callback).Free();
        Marshal.FreeHGlobal((IntPtr)p);
    }

    internal static void Raise(int type, AmDiscoverData* data)
    {
        IntPtr[] all;
        lock (listeners)
            all = listeners.ToArray();
        foreach (IntPtr p in all)
            ((DiscoverCallback)GCHandle.FromIntPtr(((DiscServiceListener*)p)->callback).Target)(type, data);
    }
}

/// <summary>
/// The connector: sends discovery requests and receives the answers.
/// </summary>
public unsafe struct AmConnector
{
    /// <summary>
    /// Where discovery requests go; the program sets it from its settings.
    /// </summary>
    public static IPEndPoint Target = new IPEndPoint(IPAddress.Loopback, 7171);

    private static UdpClient socket;
    private static Timer periodic;

    public static AmConnector* Create()
    {
        AmConnector* p = (AmConnector*)Marshal.AllocHGlobal(sizeof(AmConnector));
        if (socket == null)
        {
            socket = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            socket.EnableBroadcast = true;
            new Thread(Receive) { IsBackground = true, Name = "Discovery" }.Start();
        }
        return p;
    }

    public void Start()
    {
        byte[] request = Encoding.ASCII.GetBytes("DISCOVER\n");
        socket.Send(request, request.Length, Target);
    }

    public void ChangeAdapterByName(sbyte* name)
    {
        IPAddress address;
        if (name != null && IPAddress.TryParse(new string(name), out address))
            Target = new IPEndPoint(address, Target.Port);
    }

    /// <summary>
    /// Repeats the request every interval seconds; 0 stops it.
    /// </summary>
    public void SetPeriodicTriggerTime(ushort interval)
    {
        if (periodic != null)
            periodic.Dispose();
        periodic = interval == 0 ? null : new Timer(delegate
        {
            byte[] request = Encoding.ASCII.GetBytes("DISCOVER\n");
            socket.Send(request, request.Length, Target);
        }, null, interval * 1000, interval * 1000);
    }

    private static void Receive()
    {
        while (true)
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            Dictionary<string, string> answer;
            try
            {
                answer = Message.Parse(socket.Receive(ref from), "DEVICE");
            }
            catch (SocketException)
            {
                continue;
            }
            if (answer == null)
                continue;
            List<IntPtr> strings = new List<IntPtr>();
            Func<string, IntPtr> ansi = key =>
            {
                IntPtr s = Marshal.StringToHGlobalAnsi(answer.ContainsKey(key) ? answer[key] : "");
                strings.Add(s);
                return s;
            };
            AmDiscoverData data = new AmDiscoverData
            {
                ip = Message.Ip(answer, "ip"),
                gw = Message.Ip(answer, "gw"),
                mask = Message.Ip(answer, "mask"),
                ipConfStatus = answer.ContainsKey("ipstatus") ? int.Parse(answer["ipstatus"]) : 0,
                mac = (sbyte*)ansi("mac"),
                name = (sbyte*)ansi("name"),
                product = (sbyte*)ansi("product"),
                version = (sbyte*)ansi("version"),
                serial = (sbyte*)ansi("serial"),
            };
            try
            {
                DiscServiceListener.Raise(0, &data);
            }
            finally
            {
                foreach (IntPtr s in strings)
                    Marshal.FreeHGlobal(s);
            }
        }
    }
}

internal static class Message
{
    public static Dictionary<string, string> Parse(byte[] datagram, string kind)
    {
        string[] lines = Encoding.UTF8.GetString(datagram).Split('\n');
        if (lines[0].Trim() != kind)
            return null;
        Dictionary<string, string> values = new Dictionary<string, string>();
        for (int i = 1; i < lines.Length; i++)
        {
            int eq = lines[i].IndexOf('=');
            if (eq > 0)
                values[lines[i].Substring(0, eq)] = lines[i].Substring(eq + 1).TrimEnd('\r');
        }
        return values;
    }

    public static uint Ip(Dictionary<string, string> values, string key)
    {
        return values.ContainsKey(key) ? (uint)IPConversion.IPToLong(values[key]) : 0;
    }
}

/// <summary>
/// The device that a multicast IP set goes to: its MAC, login and new address.
/// </summary>
public unsafe struct AmDevice
{
    public fixed sbyte mac[32];
    public fixed sbyte password[64];
    public uint ip, gw, mask;
    public ushort ipStatus;
    public int error;

    public static AmDevice* Create(string macAddress, uint ip, uint gw, uint mask)
    {
        AmDevice* p = (AmDevice*)Marshal.AllocHGlobal(sizeof(AmDevice));
        *p = new AmDevice { ip = ip, gw = gw, mask = mask };
        byte[] bytes = Encoding.ASCII.GetBytes(macAddress ?? "");
        for (int i = 0; i < bytes.Length && i < 31; i++)
            p->mac[i] = (sbyte)bytes[i];
        return p;
    }

    public static int SetPassword(AmDevice* p, sbyte* pwd)
    {
        string hash = Hash.Md5Hex(new string(pwd));
        for (int i = 0; i < hash.Length; i++)
            p->password[i] = (sbyte)hash[i];
        p->password[hash.Length] = 0;
        return 0;
    }

    public static void IpStatusSet(AmDevice* p, ushort status)
    {
        p->ipStatus = status;
    }

    public static int ErrorGetCode(AmDevice* p)
    {
        return p->error;
    }
}

/// <summary>
/// The administration side that carries out a multicast IP set.
/// </summary>
public unsafe struct AmAdmin
{
    /// <summary>
    /// How long an IP set waits for the device's answer, in milliseconds.
    /// </summary>
    public static int Timeout = 3000;

    private int unused;

    public static AmAdmin* Create(AmAdmin* p)
    {
        p->unused = 0;
        return p;
    }

    /// <summary>
    /// Sends the new address to the device with that MAC and waits for its answer. Returns 0 on
    /// success, else the device's error code (or -1 when no answer came).
    /// </summary>
    public static int SetIp(AmAdmin* admin, AmDevice* device)
    {
        string mac = new string(device->mac);
        string request = string.Format("SETIP\nmac={0}\npassword={1}\nip={2}\nmask={3}\ngw={4}\nipstatus={5}\n",
            mac, new string(device->password), IPConversion.LongToIP(device->ip), IPConversion.LongToIP(device->mask), IPConversion.LongToIP(device->gw), device->ipStatus);
        using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
        {
            client.EnableBroadcast = true;
            client.Client.ReceiveTimeout = Timeout;
            byte[] bytes = Encoding.UTF8.GetBytes(request);
            client.Send(bytes, bytes.Length, AmConnector.Target);
            DateTime end = DateTime.Now.AddMilliseconds(Timeout);
            while (DateTime.Now < end)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer;
                try
                {
                    answer = client.Receive(ref from);
                }
                catch (SocketException)
                {
                    break;
                }
                Dictionary<string, string> ok = Message.Parse(answer, "SETIP-OK");
                Dictionary<string, string> failed = Message.Parse(answer, "SETIP-ERROR");
                Dictionary<string, string> values = ok ?? failed;
                if (values == null || !values.ContainsKey("mac") || values["mac"] != mac)
                    continue;
                device->error = ok != null ? 0 : (values.ContainsKey("code") ? int.Parse(values["code"]) : 1);
                return device->error;
            }
        }
        device->error = -1;
        return -1;
    }
}

public static class Amarrs
{
    public static unsafe class Mem
    {
        public static void* Alloc(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)size);
        }

        public static void Free(void* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}

/// <summary>
/// The SNMP side of the engine: SNMP is not here, so a trigger sends the same discovery request.
/// </summary>
public unsafe struct SnmpHandler
{
    public static SnmpHandler* snmpHandler;

    public void SendTrigger(int type, int what)
    {
        AmConnector connector = new AmConnector();
        connector.Start();
    }

    public void RefreshIpAddress(sbyte* address)
    {
        AmConnector connector = new AmConnector();
        connector.ChangeAdapterByName(address);
    }
}
