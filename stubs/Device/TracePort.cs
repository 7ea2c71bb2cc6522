using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    /// <summary>
    /// The device's trace port (state key "traceport", default 7000) or CAPI trace port
    /// ("capiport", default 2662) at its IP: after a request line with the MD5 of its password it
    /// answers "OK" and sends frames of its activity (a 2-byte length and the bytes) every quarter
    /// second until the connection closes; "traces" in the state counts the open connections.
    /// </summary>
    public class TracePort
    {
        private static readonly object count = new object();
        private readonly Device device;
        private readonly string key;
        private readonly int fallback;
        private readonly bool capi;

        public TracePort(Device device, string key, int fallback, bool capi)
        {
            this.device = device;
            this.key = key;
            this.fallback = fallback;
            this.capi = capi;
        }

        private TcpListener listener;

        /// <summary>
        /// Listens at the device's current IP; called again when the IP changed.
        /// </summary>
        public void Start()
        {
            listener = device.Listen(listener, device.Port(key, fallback), Serve);
        }

        private void Count(int change)
        {
            lock (count)
            {
                int open;
                int.TryParse(device["traces"], out open);
                device["traces"] = (open + change).ToString();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream net = client.GetStream();
                StringBuilder line = new StringBuilder();
                int c;
                while ((c = net.ReadByte()) >= 0 && c != '\n')
                    line.Append((char)c);
                string[] request = line.ToString().Trim().Split(' ');
                bool ok = request.Length > 1 && request[0] == (capi ? "CAPI" : "TRACE") && request[1] == Device.Md5(device["password"]);
                byte[] answer = Encoding.ASCII.GetBytes(ok ? "OK\n" : "DENIED\n");
                net.Write(answer, 0, answer.Length);
                if (!ok)
                    return;
                Count(1);
                try
                {
                    for (int frame = 1; ; frame++)
                    {
                        string text = capi ? string.Format("CAPI_DATA_B3_IND appl 1 ncci 0x{0:x4} len {1}", 0x100 + frame % 4, 20 + frame % 50)
                            : string.Format("{0} frame {1} from {2}", request.Length > 4 && request[4] == "0" ? "D-channel" : "B-channel", frame, device["name"]);
                        byte[] bytes = Encoding.ASCII.GetBytes(text);
                        byte[] head = { (byte)(bytes.Length >> 8), (byte)bytes.Length };
                        net.Write(head, 0, 2);
                        net.Write(bytes, 0, bytes.Length);
                        Thread.Sleep(250);
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    Count(-1);
                }
            }
        }
    }
}
