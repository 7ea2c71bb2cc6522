/*
 * Talks HTTPS to one network device on behalf of queued requests. It checks that the device is
 * reachable, logs in to get a session identifier, and then posts either an XML easp request or a
 * maintenance command with an optional file upload. Other threads queue requests with
 * EnqueueRequest, and job() drains them one by one; each DeviceRequest calls back into
 * ReadDeviceData. LoginData caches the session so that later requests with the same address, port
 * and password skip the login. A forbidden reply or a failed maintenance call clears the cache to
 * force a fresh login. Results reach the caller through DeviceRequest.AddResponseData rather than
 * through return values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace EaspControl
{
    /// <summary>
    /// Session state for one HttpsDevice: IsLogin, together with the stored IP, Port and Password,
    /// decides whether Login can reuse Ident.
    /// </summary>
    internal class LoginData
    {
        private bool isLogin = false;
        public string Username { get; set; }
        public string Password { get; set; }
        private string _ip = "";
        public string IP
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }
        /// <summary>
        /// The default of 443 holds only until the first Login call overwrites it.
        /// </summary>
        private int _Port = 443;
        public int Port
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
            }
        }
        /// <summary>
        /// The sessionID parsed from the login page, appended to every easp and maint URL.
        /// </summary>
        public string Ident { get; set; }
        public bool IsLogin 
        {
            get
            {
                return isLogin;
            }
            set
            {
                isLogin = value;
            }
        }
    }

    public class HttpsDevice : JobRequest
    {
        /// <summary>
        /// Pending requests for this device. Every access is wrapped in a Monitor on the queue
        /// itself, because enqueuing and dequeuing happen on different threads.
        /// </summary>
        private Queue<DeviceRequest> requests = new Queue<DeviceRequest>();
        /// <summary>
        /// Set to true by each successful dequeue and to false when a dequeue finds the queue
        /// empty.
        /// </summary>
        private bool threadActive = false;
        /// <summary>
        /// One login session per HttpsDevice instance, shared by all the requests it runs in
        /// sequence.
        /// </summary>
        private LoginData loginData = new LoginData();
        private static readonly string HttpString = "https://";

        private void Trace(string msg)
        {
            if (loginData != null && loginData.IP != null)
            {
                DeviceManagement.TalnoRex.Log.Trace(DeviceManagement.LogSource.EaspCtrl, DeviceManagement.LogLevel.TraceDetails,
                            DeviceManagement.LogKey.KeyIP(loginData.IP),
                            "HttpsDevice: " + msg);
            }
            else
            {
                DeviceManagement.TalnoRex.Log.Trace(DeviceManagement.LogSource.EaspCtrl, DeviceManagement.LogLevel.TraceDetails, 
                            "HttpsDevice: " + msg);
            }
        }

		/// <summary>
		/// Runs the queued requests one after another on the calling thread until the queue is
		/// empty; the counter only numbers the trace lines.
		/// </summary>
		public override void job()
		{
			JobRequest request =  null;

            int count = 0;
            while((request = DequeueRequest()) != null)
            {
                count++;
                Trace("start job: " + count);
		        request.job();
            }
            Trace("job end");

        }

        // called from worker threads        
        public bool EnqueueRequest(DeviceRequest request)
        {
            Monitor.Enter(requests);
            try
            {
               requests.Enqueue(request);
            }
            catch (Exception )
            {
            }
            Monitor.Exit(requests);
            // Returns threadActive as the last dequeue left it. False means job() found the queue
            // empty or has not taken anything yet.
            return threadActive;
        }

        // dequeue requests from a worker thread and perfom request. exits worker thread if queue is empty.
        private DeviceRequest DequeueRequest()
        {
            Monitor.Enter(requests);
            DeviceRequest ret = null;
            try
            {
                // An empty queue clears threadActive inside the same lock that ends job()'s loop.
                // A concurrent enqueue either lands before this check and gets run, or comes after
                // it and sees false.
                if ( requests.Count > 0 )
                {
                    ret = requests.Dequeue();
                    threadActive = true;
                }
                else
                {
                    threadActive = false;
                }
            }
            catch (Exception )
            {
            }
            Monitor.Exit(requests);
            return ret;
        }

        /// <summary>
        /// Returns true at once when a session already exists for the same IP, port and password;
        /// the user name is not part of that comparison.
        /// </summary>
        private bool Login(string ip, int port, string username, string password, DeviceRequest request)
        {
            if (loginData.IsLogin && loginData.Password == password && loginData.IP == ip && loginData.Port == port)
            {
                return true;
            }
            loginData.IP = ip;
            loginData.Port = port;
            loginData.Password = password;
            loginData.Username = username;
            // Only the hash from HashString is sent as sessionLoginHash; the plain password stays
            // in loginData for the cache comparison.
            string hashed = HashString(loginData.Password);
            // Error is reset first because MaintLogin signals failure only by setting it through
            // AddResponseData. A change away from EaspErrorNo afterwards marks a failed login
            // whose result has already gone to the callback.
            request.Error = EaspErrors.EaspErrorNo;
            loginData.Ident = MaintLogin(loginData.IP, port, loginData.Username, hashed, request);
            if (request.Error != EaspErrors.EaspErrorNo)
            {
                loginData.IsLogin = false;
                return false;
            }
            loginData.IsLogin = true;
            return true;
        }

        /// <summary>
        /// Checks reachability before any HTTP work: an ICMP echo with a 1000 ms timeout when
        /// PingEnabled is set, otherwise a TCP connect to the given port.
        /// </summary>
        private bool PingOk(string ip, int port, bool PingEnabled, DeviceRequest request)
        {
            if (PingEnabled)
            {
                Ping pingSender = new Ping();

                string host = ip;
                string data = "123ping8901fec56789012345ping0";
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
                int timeout = 1000;
                if (ip == "0.0.0.0")
                {
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingReq ivalid host '0.0.0.0'", DeviceManagement.LogKey.KeyIP(ip));
                    return false;
                }

                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingReq", DeviceManagement.LogKey.KeyIP(ip));
                PingOptions options = new PingOptions();

                PingReply reply = pingSender.Send(host, timeout, buffer, options);
                // Any status other than Success, including TimedOut, counts as unreachable.
                if (reply.Status == IPStatus.Success)
                {
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingRespOk", DeviceManagement.LogKey.KeyIP(ip));
                    return true;
                }
                else
                {
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingRespFailed", DeviceManagement.LogKey.KeyIP(ip));
                    return false;
                }
            }
            return PingHttps(ip, port, request);
        }

        /// <summary>
        /// Opens a plain TCP connection to the port and closes it again; no TLS handshake or HTTP
        /// exchange takes place. The address must be an IPv4 literal: IPAddress.Parse throws for a
        /// host name, and an IPv6 endpoint fails on the InterNetwork socket, both ending in the
        /// catch with false.
        /// </summary>
        private bool PingHttps(string DeviceAddr, int port, DeviceRequest request)
        {
            if (!String.IsNullOrEmpty(DeviceAddr))
            {
                Socket conn = null;
                try
                {
                    IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(DeviceAddr), port);
                    conn = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    conn.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 100);
                    conn.Connect(remoteEndPoint);
                    // These log entries pass the request id to KeyIP, not the device address.
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingReq", "(HTTPS)", DeviceManagement.LogKey.KeyIP(request.Id));
                    if (conn.Connected)
                    {
                        conn.Close();
                        DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingRespOk", "(HTTPS)", DeviceManagement.LogKey.KeyIP(request.Id));
                        return true;
                    }
                    else
                    {
                        DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingRespFailed", "(HTTPS)"+string.Format("Result: {0}", EaspErrors.EaspErrorDeviceNotResponding), DeviceManagement.LogKey.KeyIP(request.Id));
                        return false;
                    }
                }
                catch (Exception )
                {
                    // Any failure, including a refused or timed-out connect, closes the socket if
                    // it was created and reports the device as unreachable.
                    if (conn != null)
                    {
                        conn.Close();
                    }
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingRespFailed", "(HTTPS)"+string.Format("Result: {0}", EaspErrors.EaspErrorDeviceNotResponding), DeviceManagement.LogKey.KeyIP(request.Id));
                    return false;
                }
            }
            else
            {
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "PingReq", "(https) ivalid host '0.0.0.0'", DeviceManagement.LogKey.KeyIP(DeviceAddr));
                return false;
            }
        }

        /// <summary>
        /// Computes MD5 over the ASCII bytes of the value and writes two lowercase hex digits per
        /// byte, so the 16-byte digest becomes a 32-character string. The ASCII encoding turns
        /// non-ASCII characters into '?' before hashing.
        /// </summary>
        public static string HashString(string Value)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            Byte[] Hashed = System.Text.Encoding.ASCII.GetBytes(Value);
            Hashed = md5.ComputeHash(Hashed);
            string HexString = "";
            for (int i = 0; i < Hashed.Length; i++)
            {
                HexString += Hashed[i].ToString("x2").ToLower();
            }
            return HexString;
        }

        /// <summary>
        /// Posts the user name and the password hash as a form to /proclog.htm and extracts the
        /// session id from the returned page. TimeoutWebClient gives the call a 2000 ms timeout and
        /// accepts the device's certificate.
        /// </summary>
        private string MaintLogin(string DeviceAddr, int port, string UserName, string Password, DeviceRequest request)
        {
            if (!String.IsNullOrEmpty(DeviceAddr))
            {
                string url = HttpString + DeviceAddr + ":" + port + "/proclog.htm";
                string Ident = "";
                NameValueCollection postData = new NameValueCollection();
                postData.Add("sessionLoginName", UserName);
                postData.Add("sessionLoginHash", Password);
                postData.Add("savedTarget", "/maint");
                TimeoutWebClient client = new TimeoutWebClient();
                client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "LoginReq", DeviceManagement.LogKey.KeyIP(request.Id));
                try
                {
                    Byte[] responseData = client.UploadValues(url, "POST", postData);
                    string strResponse = System.Text.Encoding.ASCII.GetString(responseData);
                    // Success is recognised only by this exact title in the page; any other page
                    // is reported as EaspErrorLoginFailed.
                    if (strResponse.IndexOf("<title>Login Successful</title>") != -1)
                    {
                        int index = strResponse.IndexOf("sessionID=");
                        if (index > 0)
                        {
                            index += "sessionID=".Length;
                            // The closing quote must lie within the 20 characters after
                            // "sessionID=", so the id can be at most 19 characters. For
                            // sessionID=ab12' the quote is found 4 characters in and Substring
                            // yields ab12. If fewer than 20 characters follow, IndexOf throws and
                            // the catch reports EaspErrorDeviceNotResponding.
                            int end = strResponse.IndexOf('\'', index, 20);
                            if (end > 0)
                            {
                                string Value = strResponse.Substring(index, end - index);
                                Ident = Value;
                                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "LoginOk", DeviceManagement.LogKey.KeyIP(request.Id));
                            }
                        }
                    }
                    else
                    {
                        request.AddResponseData("", EaspErrors.EaspErrorLoginFailed);
                        DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "LoginFailed", DeviceManagement.LogKey.KeyIP(request.Id));
                    }
                    // If the title matched but no sessionID or closing quote was found, Ident
                    // stays empty and no error is set, so Login counts it as a success.
                    return Ident;
                }
                catch (Exception )
                {
                    // Network, TLS and timeout failures from UploadValues, as well as parsing
                    // exceptions, are all reported as EaspErrorDeviceNotResponding.
                    request.AddResponseData("", EaspErrors.EaspErrorDeviceNotResponding);
                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "LoginFailed", string.Format("Result: {0}", EaspErrors.EaspErrorDeviceNotResponding), DeviceManagement.LogKey.KeyIP(request.Id));
                    return "";
                }
            }
            else
            {
                Trace("Try to Login with no Device Address");
                request.AddResponseData("", EaspErrors.EaspErrorDeviceNotResponding);
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "LoginFailed", string.Format("Result: {0}", EaspErrors.EaspErrorDeviceNotResponding), DeviceManagement.LogKey.KeyIP(request.Id));
                return "";
            }
        }

        /// <summary>
        /// Builds a POST with an XML content type, a 4000 ms timeout and the device certificate
        /// callback. On failure it reports EaspErrorUnknown itself and returns null. TryReadData
        /// then returns EaspErrorUnknown, which the first-attempt branch of ReadDeviceData passes
        /// over without reporting again.
        /// </summary>
        private HttpWebRequest CreateWebRequest(string httpServer, EaspRequest request)
        {
            HttpWebRequest req = null;
            try
            {
                req = (HttpWebRequest)WebRequest.Create(httpServer);
                req.ContentType = "text/xml;charset=\"utf-8\"";
                req.Accept = "text/xml";
                req.Method = "POST";
                req.Timeout = 4000;
                req.ServerCertificateValidationCallback = TimeoutWebClient.AcceptDeviceCertificate;
            }
            catch
            {
                request.AddResponseData("", EaspErrors.EaspErrorUnknown);
            }

            return req;
        }


        /// <summary>
        /// Sends the request's XML text as the body. StreamWriter encodes it as UTF-8, which
        /// matches the charset in the content type. A failure only returns false and leaves the
        /// report to ReadDeviceData.
        /// </summary>
        private bool WriteHttpRequest(HttpWebRequest req, EaspRequest request)
        {
            Stream writeStream = null;
            StreamWriter swrite = null;
            bool success = true;

            try
            {
                writeStream = req.GetRequestStream();

                swrite = new StreamWriter(writeStream);
                swrite.Write(request.Request);
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                // The writer is disposed first so that its buffered text is flushed into the
                // request stream before that stream closes.
                if (swrite != null)
                {
                    swrite.Dispose();
                }
                if (writeStream != null)
                {
                    writeStream.Dispose();
                }
            }
            return success;
        }

        /// <summary>
        /// Reads the whole reply as text and reports it with EaspErrorNo. On a WebException it
        /// reports nothing, returns false and leaves httpStatus for TryReadData to classify; only
        /// WebException is caught here.
        /// </summary>
        private bool ReceiveHttpRequest(HttpWebRequest req, EaspRequest request, out System.Net.HttpStatusCode httpStatus)
        {
            WebResponse res = null;
            Stream resultStream = null;
            StreamReader sread = null;
            bool success = true;
            httpStatus = System.Net.HttpStatusCode.OK;

            try
            {
                res = req.GetResponse();

                resultStream = res.GetResponseStream();
                sread = new StreamReader(resultStream);
                string respStr = sread.ReadToEnd();
                request.AddResponseData(respStr, EaspErrors.EaspErrorNo);

            }
            catch (WebException wexp)
            {
                string infoStr = "";
                if (wexp.Status == WebExceptionStatus.ProtocolError)
                {
                    // An HTTP error reply passes its status code out; a 403 Forbidden, for
                    // example, becomes the re-login case in TryReadData.
                    infoStr += string.Format("Status Code : {0}", ((HttpWebResponse)wexp.Response).StatusCode);
                    infoStr += string.Format("Status Description : {0}", ((HttpWebResponse)wexp.Response).StatusDescription);
                    httpStatus = ((HttpWebResponse)wexp.Response).StatusCode;

                }
                else if (wexp.Status == WebExceptionStatus.KeepAliveFailure)
                {
                    // A dropped keep-alive connection is also mapped to Forbidden, so it goes
                    // through the same re-login and retry.
                    infoStr += "KeepAliveFailure";
                    httpStatus = HttpStatusCode.Forbidden;
                }
                if (wexp.Response != null)
                {
                    // The error response is closed to release its connection.
                    wexp.Response.Close();
                }

                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "ReceiveHttpRequestFailed", string.Format("Exception: {0} "+infoStr, wexp.Message), DeviceManagement.LogKey.KeyIP(request.Id));
                success = false;
            }
            finally
            {
                if (sread != null)
                {
                    sread.Dispose();
                }
                if (resultStream != null)
                {
                    resultStream.Dispose();
                }
                if (res != null)
                {
                    res.Close();
                }

            }
            return success;
        }
        /// <summary>
        /// Runs one request from start to end: reachability check, login, then either the easp read
        /// or the maintenance upload. The branch is chosen by exact runtime type, so a subclass of
        /// either request type takes neither branch. Each failure is either reported here through
        /// AddResponseData or was already reported by a helper, which is why some branches return
        /// without a report.
        /// </summary>
        public void ReadDeviceData(EaspNetworkDeviceData device, DeviceRequest request)
        {
            // Only HttpsPort is used here, both for the ping fallback and for the session.
            int port = device.HttpsPort;
            if (!PingOk(device.IPAddress, port, device.PingEnabled, request ))
            {
                string res = "";
                request.AddResponseData(res, EaspErrors.EaspErrorPing);
                return;

            }
            // A failed login has already reported its error from MaintLogin.
            if (!Login(device.IPAddress, port, device.UserName, device.Password, request))
			{
				return;
			}

            // A request whose text is exactly "Login" only sets up the session and reports
            // success.
            if (request.Request == "Login")
            {
                string res = "";
                request.AddResponseData(res, EaspErrors.EaspErrorNo);
                return;
            }

            if (request.GetType() == typeof(EaspRequest))
            {
                EaspErrors couldReadData = TryReadData(request as EaspRequest);

                switch (couldReadData)
                {
                    case EaspErrors.EaspErrorNo:
                        // continue
                        break;

                    // The device refused the session. Clearing IsLogin forces Login to run
                    // MaintLogin again instead of reusing Ident, and the read is retried once; a
                    // second failure of any kind is reported with its own code.
                    case EaspErrors.EaspErrorWriteHttpResponseFailedForbidden:
                        loginData.IsLogin = false;
                        if (!Login(device.IPAddress, port, device.UserName, device.Password, request))
                        {
                            return;
                        }

                        couldReadData = TryReadData(request as EaspRequest);
                        if (couldReadData != EaspErrors.EaspErrorNo)
                        {
                            request.AddResponseData("", couldReadData);
                        }
                        break;

                    case EaspErrors.EaspErrorUnknown:
                        // CreateWebRequest has already reported this error.
                        return;

                    // Write failures, a failed second ping and receive failures have not been
                    // reported yet, so they are reported here.
                    default:
                        if (couldReadData != EaspErrors.EaspErrorNo)
                        {
                            request.AddResponseData("", couldReadData);
                        }
                        break;
                }
            }

            if (request.GetType() == typeof(MaintRequest))
            {
                EaspErrors errors = EaspErrors.EaspErrorUnknown;
                int count = 0;

                // Makes at most two attempts. The first WebException triggers a re-login and sets
                // count to 1, so the loop runs again. A second one sets count to 2, reports
                // EaspErrorFailed with the exception text and ends the loop. A success sets errors
                // to EaspErrorNo and ends the loop at once.
                while (count < 2 && errors != EaspErrors.EaspErrorNo)
                {
                    try
                    {
                        Trace("Sending Command to Maint.");
                        string result = UploadToRemoteUrl(request as MaintRequest);
                        errors = EaspErrors.EaspErrorNo;
                        request.AddResponseData(result, EaspErrors.EaspErrorNo);

                    }
                    catch (WebException e)
                    {
                        Trace("WebException: " + e.ToString());
                        errors = EaspErrors.EaspErrorFailed;
                        loginData.IsLogin = false;
                        // If the re-login fails, MaintLogin has already reported the error, and
                        // the loop is left without another report.
                        if (!Login(device.IPAddress, port, device.UserName, device.Password, request))
                        {
                            break;
                        }
                        count++;
                        if (count >= 2)
                        {
                            request.AddResponseData(e.ToString(), EaspErrors.EaspErrorFailed);
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Posts the request body to the easp status page using the cached session. It classifies
        /// the outcome as an EaspErrors value for ReadDeviceData and reports nothing itself, apart
        /// from what CreateWebRequest and ReceiveHttpRequest report.
        /// </summary>
        private EaspErrors TryReadData(EaspRequest request)
        {
            string url = HttpString + loginData.IP + ":" + loginData.Port + "/easp?page=status-index.xml&sessionID=" + loginData.Ident + "&EaspAction=test";
            HttpWebRequest req = CreateWebRequest(url, request);
            if (req == null)
            {
                return EaspErrors.EaspErrorUnknown;
            }

            if (!WriteHttpRequest(req, request))
            {
                return EaspErrors.EaspErrorWriteHttpRequestFailed;
            }

            // A second reachability check runs after the body is written and before the reply is
            // awaited. An unreachable device therefore yields EaspErrorPing instead of a wait on
            // GetResponse.
            if ( !PingOk(loginData.IP, loginData.Port, request.dataModel.PingEnabled, request))
            {
                return EaspErrors.EaspErrorPing;
            }
            System.Net.HttpStatusCode httpStatus = System.Net.HttpStatusCode.OK;
            if (!ReceiveHttpRequest(req, request, out httpStatus))
            {

                // Forbidden gets its own code so that ReadDeviceData can log in again and retry;
                // every other receive failure maps to EaspErrorWriteHttpResponseFailed.
                if (httpStatus == System.Net.HttpStatusCode.Forbidden)
                {
                    return EaspErrors.EaspErrorWriteHttpResponseFailedForbidden;
                }
                return EaspErrors.EaspErrorWriteHttpResponseFailed;
            }

            return EaspErrors.EaspErrorNo;
        }

        EaspNetworkDeviceData UpdateDeviceInfo(DeviceRequest request)
        {
            return request.dataModel;
        }

        /// <summary>
        /// Sends a maintenance command to /maint with the session id. With no command fields it
        /// posts an empty form with a 100000 ms timeout and returns the reply text. Otherwise it
        /// builds a multipart/form-data body in memory, sends it with progress events and stores
        /// the reply bytes on the request. Network errors come out as WebException, which feeds the
        /// retry loop in ReadDeviceData.
        /// </summary>
        string UploadToRemoteUrl(MaintRequest maintRequest)
        {
            string url = HttpString + loginData.IP + ":" + loginData.Port + "/maint?session_id=" + loginData.Ident;
            string result;

            // With no command fields the file name is never looked at, so an upload needs at least
            // one field.
            if (maintRequest.deviceCmd == null || maintRequest.deviceCmd.Keys.Count == 0)
            {
                WebClient client = new TimeoutWebClient { TimeOut = 100000, Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
                result = client.UploadString(url, "");
            }
            else
            {
                // The boundary text comes from the current tick count in hex. Every part starts
                // with "--" plus the boundary, and the body ends with the boundary followed by
                // "--".
                string formDataBoundary = String.Format("---------------------------{0}", DateTime.Now.Ticks.ToString("x"));
                string formItem = "--" + formDataBoundary + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}\r\n";

                byte[] boundaryNewLine = System.Text.Encoding.ASCII.GetBytes("--" + formDataBoundary + "\r\n");
                byte[] boundaryFinal = System.Text.Encoding.ASCII.GetBytes("--" + formDataBoundary + "--\r\n");
                byte[] lineEnd = System.Text.Encoding.ASCII.GetBytes("\r\n");

                // Set up as a single non-chunked POST: the full length is set before writing,
                // 100-continue is turned off so the body goes out without waiting for an interim
                // reply, and the timeout is 180000 ms.
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
                request.Method = "POST";
                request.Headers.Add("Cache-Control", "no-cache");
                request.UserAgent = "Mozilla/4.0";
                request.Referer = url;
                request.KeepAlive = true;
                request.Pipelined = true;
                request.SendChunked = false;
                request.Timeout = 180000;
                request.AllowWriteStreamBuffering = true;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.ServicePoint.Expect100Continue = false;
                request.ServerCertificateValidationCallback = TimeoutWebClient.AcceptDeviceCertificate;

                // The body is built in memory so that its length is known for ContentLength and
                // for cutting it into progress chunks.
                MemoryStream mStream = new MemoryStream();
                // write strings to be posted first
                if (maintRequest.deviceCmd != null && maintRequest.deviceCmd.Keys.Count > 0)
                {

                    foreach (string key in maintRequest.deviceCmd.Keys)
                    {
                        // Each field becomes its own part: boundary line, Content-Disposition with
                        // the key as its name, a blank line, the value and a CRLF, all encoded as
                        // UTF-8.
                        string formStr = string.Format(formItem, key, maintRequest.deviceCmd[key]);
                        byte[] item = System.Text.Encoding.UTF8.GetBytes(formStr);

                        mStream.Write(item, 0, item.Length);
                    }
                }

                // The file part is added only if the path exists; when the file is missing, the
                // fields are still sent and no error is raised.
                if ( !string.IsNullOrEmpty(maintRequest.fileName) && System.IO.File.Exists(maintRequest.fileName) )
                {
                    mStream.Write(boundaryNewLine, 0, boundaryNewLine.Length);
                    string formItemFilename = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n", "file", Path.GetFileName(maintRequest.fileName));
                    byte[] headerFile = System.Text.Encoding.UTF8.GetBytes(formItemFilename);
                    mStream.Write(headerFile, 0, headerFile.Length);

                    // open file and write file content into request stream
                    using (System.IO.FileStream fs = new FileStream(maintRequest.fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        // The file is copied in blocks of up to 4096 bytes.
                        byte[] buffer = new Byte[4096];
                        int bytesRead = 0;
                        while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            mStream.Write(buffer, 0, bytesRead);
                        }
                    }
                    mStream.Write(lineEnd, 0, lineEnd.Length);
                }

                // add trailer
                mStream.Write(boundaryFinal, 0, boundaryFinal.Length);
                // The length covers the fields, the file part and the trailer.
                request.ContentLength = mStream.Length;

                Stream postStream = request.GetRequestStream();
                try
                {
                    mStream.Position = 0;
                    byte[] postBuffer = new byte[mStream.Length];
                    mStream.Read(postBuffer, 0, postBuffer.Length);
                    mStream.Close();
                    // send data via post
                    maintRequest.DeviceEvent(new DeviceManagement.DeviceEventProgress(0));
                    // The progress step is fixed at 1 percent here, whatever the constructor set.
                    maintRequest.notifyProgress = 1;

                    // Bodies of 2048 bytes or less go out in one write with only the 0 and 100
                    // events. Larger bodies are cut into chunks of length/100 bytes: 100000 bytes
                    // gives 1000-byte chunks and events 1 to 100, and a remainder adds one more
                    // chunk. Because the length exceeds 2048, each chunk is at least 20 bytes, so
                    // the loop always moves forward.
                    if (maintRequest.notifyProgress > 0 && postBuffer.Length > 2048)
                    {
                        int chunckSize = postBuffer.Length / (100 / maintRequest.notifyProgress);
                        int progress = 0;
                        int written = 0;

                        while (written < postBuffer.Length)
                        {
                            int w = Math.Min( postBuffer.Length-written, chunckSize);
                            postStream.Write(postBuffer, written, w);
                            written += w;
                            progress += maintRequest.notifyProgress;
                            maintRequest.DeviceEvent(new DeviceManagement.DeviceEventProgress(progress));
                            // The 10 ms pause per chunk adds about a second over 100 chunks.
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        postStream.Write(postBuffer, 0, postBuffer.Length);
                    }

                    // A final 100 event is sent on both paths once the body is written.
                    maintRequest.DeviceEvent(new DeviceManagement.DeviceEventProgress(100));

                    postStream.Flush();
                }
                finally
                {
                    postStream.Close();
                }

                System.Net.WebResponse response = request.GetResponse();
                try
                {
                    Stream responseStream = response.GetResponseStream();

                    byte[] responseData = new byte[1024];
                    int read = 0;

                    // The reply is copied raw, in blocks of up to 1024 bytes, into the request's
                    // binaryResponse.
                    while ((read = responseStream.Read(responseData, 0, responseData.Length)) > 0)
                    {
                        maintRequest.AddResponseDataBytes(responseData, read);
                    }

                    StreamReader _Answer = new StreamReader(responseStream);
                    result = _Answer.ReadToEnd();
                }
                finally
                {
                    response.Close();
                }

                request = null;
                response = null;
            }
            return result;
        }
    }


}
