// Stand-in for the network devices the program manages (none is here). One process plays one
// device for each state file it is given; a state file holds "key=value" lines (name, ip, mask,
// gw, mac, product, version, serial, password, location, ipstatus 1 static or 2 DHCP, httpsport, httpport,
// files as name:version:size:date,..., traceifs as index:type:description,...) and the stand-in
// writes every change back to it.
//
//   mono DeviceStandIn.exe [--discovery PORT] STATEFILE...
//   mono DeviceStandIn.exe --bootp-request MAC PORT   (a device asking a BOOTP server on PORT)
//   mono DeviceStandIn.exe --syslog PORT              (the syslog service filling the event log)
//
// It answers the discovery request on the UDP port (default 7171, on 127.0.0.1) with one answer for
// each device, and applies a multicast IP set addressed to a device's MAC when the password hash
// matches. Each device serves HTTPS at its IP (Https.cs), and its trace and CAPI trace ports
// (TracePort.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class Device
    {
        private readonly string file;

        public string File
        {
            get { return file; }
        }
        private readonly Dictionary<string, string> state = new Dictionary<string, string>();

        private DateTime read;

        public Device(string file)
        {
            this.file = file;
            Load();
        }

        // The state file is read again when it was changed from outside.
        private void Load()
        {
            if (System.IO.File.GetLastWriteTimeUtc(file) == read)
                return;
            read = System.IO.File.GetLastWriteTimeUtc(file);
            state.Clear();
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    state[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public string this[string key]
        {
            get
            {
                lock (state)
                {
                    Load();
                    return state.ContainsKey(key) ? state[key] : "";
                }
            }
            set
            {
                lock (state)
                {
                    Load();
                    state[key] = value;
                    System.IO.File.WriteAllLines(file, state.Select(kv => kv.Key + "=" + kv.Value));
                    read = System.IO.File.GetLastWriteTimeUtc(file);
                }
            }
        }

        public int Port(string key, int fallback)
        {
            int port;
            return int.TryParse(this[key], out port) ? port : fallback;
        }

        /// <summary>
        /// The device's servers, each started again at the device's IP when it changed.
        /// </summary>
        public readonly List<Action> Servers = new List<Action>();

        public void Listen()
        {
            foreach (Action start in Servers)
                start();
        }

        /// <summary>
        /// Listens at the device's current IP on the port in place of the old listener; each
        /// connection is served on a thread of its own.
        /// </summary>
        public TcpListener Listen(TcpListener old, int port, Action<TcpClient> serve)
        {
            if (old != null)
                old.Stop();
            TcpListener listener = new TcpListener(IPAddress.Parse(this["ip"]), port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (SocketException)
                    {
                        return;
                    }
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        public static string Md5(string text)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(text))).Replace("-", "").ToLower();
        }
    }

    public static class Program
    {
        public static readonly List<Device> Devices = new List<Device>();

        public static void Main(string[] args)
        {
            int discoveryPort = 7171;
            if (args.Length == 3 && args[0] == "--bootp-request")
            {
                BootpRequest(args[1], int.Parse(args[2]));
                return;
            }
            if (args.Length == 2 && args[0] == "--syslog")
            {
                Syslog(int.Parse(args[1]));
                return;
            }
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--discovery")
                    discoveryPort = int.Parse(args[++i]);
                else
                    Devices.Add(new Device(args[i]));
            }
            UdpClient discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, discoveryPort));
            new Thread(() => Discovery(discovery)) { IsBackground = true }.Start();
            foreach (Device d in Devices)
            {
                d.Servers.Add(new TracePort(d, "traceport", 7000, false).Start);
                d.Servers.Add(new TracePort(d, "capiport", 2662, true).Start);
                d.Servers.Add(new Https(d, true).Start);
                if (d["httpport"] != "")
                    d.Servers.Add(new Https(d, false).Start);
                d.Listen();
            }
            Console.WriteLine("device stand-in: " + Devices.Count + " devices, discovery on udp " + discoveryPort);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// A device asking for its address: sends a BOOTP request for the MAC to the server's port
        /// on 127.0.0.1 and prints the reply's fields.
        /// </summary>
        private static void BootpRequest(string mac, int port)
        {
            byte[] request = new byte[300];
            request[0] = 1;
            request[1] = 1;
            request[2] = 6;
            request[4] = 42;
            string[] hex = mac.Split(':', '-');
            for (int i = 0; i < 6; i++)
                request[28 + i] = Convert.ToByte(hex[i], 16);
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                client.Client.ReceiveTimeout = 3000;
                client.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, port));
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] reply;
                try
                {
                    reply = client.Receive(ref from);
                }
                catch (SocketException)
                {
                    Console.WriteLine("no reply");
                    return;
                }
                Console.WriteLine("ip=" + new IPAddress(reply.Skip(16).Take(4).ToArray()));
                Console.WriteLine("host=" + Encoding.ASCII.GetString(reply, 44, 64).TrimEnd('\0'));
                Console.WriteLine("file=" + Encoding.ASCII.GetString(reply, 108, 128).TrimEnd('\0'));
                for (int i = 240; i < reply.Length && reply[i] != 255; i += 2 + reply[i + 1])
                {
                    byte[] value = reply.Skip(i + 2).Take(reply[i + 1]).ToArray();
                    string text = reply[i] == 12 || reply[i] == 15 ? Encoding.ASCII.GetString(value)
                        : reply[i] == 2 ? IPAddress.NetworkToHostOrder(BitConverter.ToInt32(value, 0)).ToString()
                        : string.Join(",", Enumerable.Range(0, value.Length / 4).Select(k => new IPAddress(value.Skip(k * 4).Take(4).ToArray()).ToString()));
                    Console.WriteLine("option" + reply[i] + "=" + text);
                }
            }
        }

        /// <summary>
        /// The syslog service: each syslog message that arrives on the UDP port (127.0.0.1) becomes
        /// an entry of the event log "DimeSyslog" with the sender's address as its source and the
        /// message's severity as its type (MONO_EVENTLOG_TYPE picks the event log's folder).
        /// </summary>
        private static void Syslog(int port)
        {
            UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Console.WriteLine("syslog stand-in on udp " + port);
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                string message = Encoding.UTF8.GetString(socket.Receive(ref from)).TrimEnd('\n', '\0');
                int severity = 6;
                if (message.StartsWith("<") && message.IndexOf('>') > 0)
                {
                    int pri;
                    if (int.TryParse(message.Substring(1, message.IndexOf('>') - 1), out pri))
                        severity = pri % 8;
                    message = message.Substring(message.IndexOf('>') + 1);
                }
                string source = from.Address.ToString();
                if (!System.Diagnostics.EventLog.SourceExists(source))
                    System.Diagnostics.EventLog.CreateEventSource(source, "DimeSyslog");
                System.Diagnostics.EventLog.WriteEntry(source, message, severity <= 3 ? System.Diagnostics.EventLogEntryType.Error
                    : severity == 4 ? System.Diagnostics.EventLogEntryType.Warning : System.Diagnostics.EventLogEntryType.Information);
            }
        }

        private static Dictionary<string, string> Parse(string text, out string kind)
        {
            string[] lines = text.Split('\n');
            kind = lines[0].Trim();
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in lines.Skip(1))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    values[line.Substring(0, eq)] = line.Substring(eq + 1).Trim();
            }
            return values;
        }

        private static void Discovery(UdpClient socket)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                string kind;
                Dictionary<string, string> request = Parse(Encoding.UTF8.GetString(socket.Receive(ref from)), out kind);
                List<string> answers = new List<string>();
                if (kind == "DISCOVER")
                {
                    foreach (Device d in Devices)
                        answers.Add(string.Format("DEVICE\nip={0}\nmask={1}\ngw={2}\nmac={3}\nname={4}\nproduct={5}\nversion={6}\nserial={7}\nipstatus={8}\n",
                            d["ip"], d["mask"], d["gw"], d["mac"], d["name"], d["product"], d["version"], d["serial"], d["ipstatus"] == "" ? "1" : d["ipstatus"]));
                }
                else if (kind == "SETIP")
                {
                    Device d = Devices.FirstOrDefault(x => x["mac"] == request["mac"]);
                    if (d == null)
                        continue;
                    if (Device.Md5(d["password"]) != request["password"])
                        answers.Add("SETIP-ERROR\nmac=" + d["mac"] + "\ncode=3\n");
                    else
                    {
                        d["ip"] = request["ip"];
                        d["mask"] = request["mask"];
                        d["gw"] = request["gw"];
                        d["ipstatus"] = request["ipstatus"];
                        d.Listen();
                        answers.Add("SETIP-OK\nmac=" + d["mac"] + "\n");
                    }
                }
                foreach (string answer in answers)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    socket.Send(bytes, bytes.Length, from);
                }
            }
        }
    }
}
