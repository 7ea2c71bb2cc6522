using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace DeviceStandIn
{
    /// <summary>
    /// One HTTP request as the device's web server sees it.
    /// </summary>
    public class Request
    {
        public string Method, Path, Body = "";
        public byte[] RawBody = new byte[0];
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, string> Form
        {
            get
            {
                return Body.Split('&').Where(p => p.Contains('=')).ToDictionary(p => HttpUtility.UrlDecode(p.Substring(0, p.IndexOf('='))), p => HttpUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1)));
            }
        }
    }

    /// <summary>
    /// The device's web server on HTTPS (state key "httpsport", default 443) or HTTP ("httpport",
    /// default 80) at the device's IP: the start page, the login page, the EASP page that reads
    /// and writes the device's state, and the maintenance page. The certificate is made with
    /// openssl on first use.
    /// </summary>
    public class Https
    {
        private readonly Device device;
        private readonly bool secure;
        private static readonly Dictionary<Device, string> sessions = new Dictionary<Device, string>();
        private TcpListener listener;
        private static X509Certificate2 certificate;

        public Https(Device device, bool secure)
        {
            this.device = device;
            this.secure = secure;
        }

        // One login session for each device, on HTTPS and HTTP alike.
        private string session
        {
            get
            {
                lock (sessions)
                {
                    if (!sessions.ContainsKey(device))
                        sessions[device] = Guid.NewGuid().ToString("N").Substring(0, 10);
                    return sessions[device];
                }
            }
        }

        public static X509Certificate2 Certificate
        {
            get
            {
                if (certificate == null)
                {
                    string folder = AppDomain.CurrentDomain.BaseDirectory;
                    string pfx = Path.Combine(folder, "standin.pfx");
                    if (!File.Exists(pfx))
                    {
                        Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=device -keyout standin.key -out standin.crt", folder);
                        Run("openssl", "pkcs12 -export -in standin.crt -inkey standin.key -out standin.pfx -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1", folder);
                    }
                    certificate = new X509Certificate2(pfx, "");
                }
                return certificate;
            }
        }

        private static void Run(string program, string args, string folder)
        {
            Process p = Process.Start(new ProcessStartInfo(program, args) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true });
            p.StandardError.ReadToEnd();
            p.WaitForExit();
        }

        /// <summary>
        /// Listens at the device's current IP; called again when the IP changed.
        /// </summary>
        public void Start()
        {
            listener = device.Listen(listener, secure ? device.Port("httpsport", 443) : device.Port("httpport", 80), Serve);
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (Stream ssl = secure ? new SslStream(client.GetStream()) : (Stream)client.GetStream())
            {
                try
                {
                    if (secure)
                        ((SslStream)ssl).AuthenticateAsServer(Certificate);
                    Request request;
                    while ((request = Read(ssl)) != null)
                    {
                        bool moved = false;
                        int status = 200;
                        string answer = Handle(request, ref status, ref moved);
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: text/html\r\nContent-Length: {2}\r\n\r\n", status, status == 200 ? "OK" : "Forbidden", body.Length));
                        ssl.Write(head, 0, head.Length);
                        ssl.Write(body, 0, body.Length);
                        ssl.Flush();
                        if (moved)
                        {
                            device.Listen();
                            return;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static Request Read(Stream s)
        {
            List<byte> head = new List<byte>();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n')
                    break;
            }
            if (b < 0)
                return null;
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            Request request = new Request { Method = first[0] };
            string[] target = first[1].Split(new[] { '?' }, 2);
            request.Path = target[0];
            if (target.Length > 1)
                foreach (string p in target[1].Split('&').Where(p => p.Contains('=')))
                    request.Query[p.Substring(0, p.IndexOf('='))] = HttpUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1));
            foreach (string line in lines.Skip(1).Where(l => l.Contains(':')))
                request.Headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
            string length;
            if (request.Headers.TryGetValue("Content-Length", out length))
            {
                request.RawBody = new byte[int.Parse(length)];
                int got = 0;
                while (got < request.RawBody.Length)
                {
                    int n = s.Read(request.RawBody, got, request.RawBody.Length - got);
                    if (n <= 0)
                        break;
                    got += n;
                }
                request.Body = Encoding.UTF8.GetString(request.RawBody);
            }
            return request;
        }

        private string Handle(Request request, ref int status, ref bool moved)
        {
            if (request.Path == "/" && request.Method == "GET")
                return "<html><head><script>location.href='/start.htm?page=status';</script></head><body></body></html>";
            if (request.Path == "/proclog.htm" && request.Method == "POST")
            {
                Dictionary<string, string> form = request.Form;
                string hash;
                if (form.TryGetValue("sessionLoginHash", out hash) && hash == Device.Md5(device["password"]))
                    return "<html><head><title>Login Successful</title></head><body><script>location.href='/maint?sessionID=" + session + "';</script></body></html>";
                return "<html><head><title>Login Failed</title></head><body>Login failed</body></html>";
            }
            string id;
            if (!request.Query.TryGetValue("sessionID", out id) && !request.Query.TryGetValue("session_id", out id) || id != session)
            {
                status = 403;
                return "";
            }
            if (request.Path == "/easp")
                return Easp(request.Body, ref moved);
            if (request.Path == "/maint")
                return Maint(request);
            status = 403;
            return "";
        }

        /// <summary>
        /// The fields of a multipart form, the file part's name and bytes among them.
        /// </summary>
        private static Dictionary<string, byte[]> Parts(Request request, out string fileName)
        {
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            fileName = null;
            string type;
            if (!request.Headers.TryGetValue("Content-Type", out type) || !type.Contains("boundary="))
                return parts;
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(type.IndexOf("boundary=") + 9));
            byte[] body = request.RawBody;
            List<int> marks = new List<int>();
            for (int i = 0; i + boundary.Length <= body.Length; i++)
            {
                int k = 0;
                while (k < boundary.Length && body[i + k] == boundary[k])
                    k++;
                if (k == boundary.Length)
                    marks.Add(i);
            }
            for (int m = 0; m + 1 < marks.Count; m++)
            {
                int start = marks[m] + boundary.Length + 2, end = marks[m + 1];
                if (end >= 2 && body[end - 2] == '\r' && body[end - 1] == '\n')
                    end -= 2;
                string text = Encoding.UTF8.GetString(body, start, Math.Max(0, end - start));
                int split = text.IndexOf("\r\n\r\n");
                if (split < 0)
                    continue;
                string head = text.Substring(0, split);
                Match name = Regex.Match(head, "name=\"(.*?)\"");
                int headBytes = Encoding.UTF8.GetByteCount(text.Substring(0, split + 4));
                byte[] value = new byte[Math.Max(0, end - start - headBytes)];
                Array.Copy(body, start + headBytes, value, 0, value.Length);
                Match file = Regex.Match(head, "filename=\"(.*?)\"");
                if (file.Success)
                    fileName = file.Groups[1].Value;
                parts[name.Groups[1].Value] = value;
            }
            return parts;
        }

        private static string MaintAnswer(bool ok, string text)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><MaintResponse><state>" + (ok ? "OK" : "ERROR") + "</state><diagOutput><![CDATA[" + text + "]]></diagOutput></MaintResponse>";
        }

        /// <summary>
        /// The maintenance page: a firmware upload, or a command on the flash files (list, delete,
        /// check, reorg, flashinfo), answered with a state and the command's text output.
        /// </summary>
        private string Maint(Request request)
        {
            string fileName;
            Dictionary<string, byte[]> parts = Parts(request, out fileName);
            List<string> files = device["files"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Func<string, string[]> fields = f => (f + ":::").Split(':');
            if (fileName != null)
            {
                byte[] data = parts["file"];
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(device.File), device["serial"] + "-" + fileName), data);
                files.RemoveAll(f => fields(f)[0] == fileName);
                files.Add(fileName + ":" + device["version"] + ":" + data.Length + ":" + DateTime.Now.ToString("yyyy-MM-dd"));
                device["files"] = string.Join(",", files);
                return MaintAnswer(true, "Upload of " + fileName + " (" + data.Length + " bytes) complete");
            }
            string cmd = parts.ContainsKey("cmd") ? Encoding.UTF8.GetString(parts["cmd"]) : "";
            switch (cmd)
            {
                case "list":
                    return MaintAnswer(true, "NR VERSION SIZE DATE NAME\n" + string.Join("\n", files.Select((f, i) => string.Format("{0} {1} {2} {3} {4}", i, fields(f)[1], fields(f)[2], fields(f)[3], fields(f)[0]))));
                case "delete":
                    string name = Encoding.UTF8.GetString(parts["file"]);
                    bool found = files.RemoveAll(f => fields(f)[0] == name) > 0;
                    device["files"] = string.Join(",", files);
                    return MaintAnswer(found, found ? name + " deleted" : name + " not found");
                case "check":
                    return MaintAnswer(true, string.Join("\n", files.Select(f => fields(f)[0] + " - " + (fields(f)[2] == "0" ? "bad  CRC" : "ok"))));
                case "reorg":
                    return MaintAnswer(true, "flash reorganised, " + files.Count + " files");
                case "flashinfo":
                    long used = files.Sum(f => { long n; return long.TryParse(fields(f)[2], out n) ? n : 0; });
                    return MaintAnswer(true, "used " + used + " bytes, free " + (8388608 - used) + " bytes");
            }
            return MaintAnswer(false, "unknown command " + cmd);
        }

        private static string Attr(string xml, string name, string attr)
        {
            Match m = Regex.Match(xml, "<easp:SetObjectAttr name='" + name + "' attr='" + attr + "' value=\"'(.*?)'\"/>");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>
        /// A read of the device's status, or a write of its name, location, password and IP
        /// settings; a write with a bad address is refused with an error element.
        /// </summary>
        private string Easp(string body, ref bool moved)
        {
            if (body.Contains("<easp:GetStatus"))
            {
                StringBuilder status = new StringBuilder("<document><status>");
                foreach (string[] kv in new[] { new[] { "sysName", "name" }, new[] { "sysLocation", "location" }, new[] { "productName", "product" }, new[] { "softwareVersion", "version" }, new[] { "serialNumber", "serial" }, new[] { "macAddress", "mac" }, new[] { "netMask", "mask" }, new[] { "gateway", "gw" } })
                    status.AppendFormat("<{0}>{1}</{0}>", kv[0], WebUtility.HtmlEncode(device[kv[1]]));
                status.AppendFormat("<ipMode>{0}</ipMode><ifType>1</ifType>", device["ipstatus"] == "2" ? "dhcp" : "static");
                foreach (string file in device["files"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] f = file.Split(':');
                    status.AppendFormat("<file name=\"{0}\" version=\"{1}\" size=\"{2}\" date=\"{3}\"/>", f[0], f.Length > 1 ? f[1] : "", f.Length > 2 ? f[2] : "", f.Length > 3 ? f[3] : "");
                }
                foreach (string traceIf in device["traceifs"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] t = traceIf.Split(':');
                    status.AppendFormat("<traceIf index=\"{0}\" type=\"{1}\" description=\"{2}\"/>", t[0], t.Length > 1 ? t[1] : "0", t.Length > 2 ? t[2] : "");
                }
                return status.Append("</status></document>").ToString();
            }
            Match ip = Regex.Match(body, "<ipconfig targetip=\"(.*?)\" netmask=\"(.*?)\" gateway=\"(.*?)\" modechange=\"(.*?)\"");
            IPAddress parsed;
            if (ip.Success && ip.Groups[1].Value != "" && !IPAddress.TryParse(ip.Groups[1].Value, out parsed))
                return "<document><config><error>bad IP address " + WebUtility.HtmlEncode(ip.Groups[1].Value) + "</error></config></document>";
            string value;
            if ((value = Attr(body, "system", "sysName")) != null)
                device["name"] = value;
            if ((value = Attr(body, "system", "sysLocation")) != null)
                device["location"] = value;
            if ((value = Attr(body, "sec", "biboAdmAdminCommunity")) != null)
                device["password"] = value;
            if (ip.Success)
            {
                if (ip.Groups[2].Value != "")
                    device["mask"] = ip.Groups[2].Value;
                if (ip.Groups[3].Value != "")
                    device["gw"] = ip.Groups[3].Value;
                string mode = ip.Groups[4].Value;
                if (mode == "ToDhcp" || mode == "InDhcp")
                    device["ipstatus"] = "2";
                else if (mode == "FromDhcp" || mode == "InStatic")
                    device["ipstatus"] = "1";
                if (ip.Groups[1].Value != "" && ip.Groups[1].Value != device["ip"])
                {
                    device["ip"] = ip.Groups[1].Value;
                    moved = true;
                }
            }
            return "<document><config/></document>";
        }
    }
}
