/*
 * Opens configuration front ends for a set of network devices on a background thread. For setup
 * mode, StartConfig launches the configured telnet application once per device. For web modes, it
 * picks http or https. Then, for each reachable device, it fetches the start page to find a
 * redirect target, logs in as admin to get a session ID, and opens the browser on the resulting
 * URL. The mode and scheme live in thread-static fields, so the constructor and StartConfig must
 * run on the same thread, and StartConfig copies them into the worker thread it creates.
 * Exceptions from process starts and web requests are caught per device and traced or logged.
 */
using DeviceManagement;
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using static DeviceManagement.TalnoRex;

namespace Dime
{
    class DeviceWebConfig
    {
        /// <summary>
        /// Handed unchanged to the worker thread as its start argument.
        /// </summary>
        private UINetworkDevice[] devices;
        private static readonly string HttpStringNonSecure = "http://";
        private static readonly string HttpStringSecure = "https://";
        /// <summary>
        /// Scheme prefix read by ExecuteWebConfig; set from the mode in StartConfig, and null on
        /// any thread that never set it.
        /// </summary>
        [ThreadStatic]
        private static string HttpString;
        /// <summary>
        /// These are static because the static thread entry points read them. Each thread has its
        /// own: StartConfig hands them to the thread it starts.
        /// </summary>
        [ThreadStatic]
        private static WebConfig type;

        //constructor
        public DeviceWebConfig(UINetworkDevice[] netDevices, WebConfig _type)
        {
            devices     = netDevices;
            type        = _type;
        }

        public void StartConfig()
        {
            // Setup mode reads neither thread-static field, so its thread starts the static method
            // directly.
            if(type == WebConfig.ConfigSetup)
            {
                Thread t = new Thread(new ParameterizedThreadStart(ExecuteConfigSetup));
                t.Start(devices);
            }
            else
            {
                // Only ConfigSecure selects https; every other web mode uses plain http.
                if (type == WebConfig.ConfigSecure)
                {
                    HttpString = HttpStringSecure;
                }
                else
                {
                    HttpString = HttpStringNonSecure;
                }

                // Thread-static values are per thread, so a new thread would see its own defaults;
                // the lambda captures these locals and writes them into the worker's fields before
                // calling ExecuteWebConfig.
                WebConfig threadType = type;
                string threadHttpString = HttpString;
                Thread t = new Thread(delegate (object obj) { type = threadType; HttpString = threadHttpString; ExecuteWebConfig(obj); });
                t.Start(devices);
            }
        }

        public static void ExecuteConfigSetup(object obj)
        {
            // The as-cast gives null for anything but a device array, and the null check below
            // then skips all work.
            UINetworkDevice[] devices = obj as UINetworkDevice[];

            // Walks the configured telnet application list to the entry whose index equals
            // TelnetAppDefault; if none matches, filename and parameters stay empty.
            int defaultIx = 0;
            string filename = "";
            string parameters = "";

            foreach (string telnetApp in Properties.Settings.Default.TelnetApplicationsList)
            {
                if (defaultIx == Properties.Settings.Default.TelnetAppDefault)
                {
                    char[] delimiterChars = { ' ' };
                    // Splits at the first space only, so "app.exe -x -y" gives filename "app.exe"
                    // and parameters "-x -y"; an entry without a space yields one element and
                    // leaves parameters empty.
                    string[] extendedValues = telnetApp.Split(delimiterChars,2);

                    // get the filename and start parameter
                    int ix = 0;
                    foreach (var val in extendedValues)
                    {
                        if(ix == 0)
                            filename = extendedValues[0];
                        else
                            parameters = extendedValues[1];
                        ix++;
                    }

                    break;
                }
                defaultIx++;
            }
            if (devices != null && devices.Length > 0)
            {
                foreach (UINetworkDevice device in devices)
                {
                    Process ConfigProcess = new Process();

                    try
                    {
                        ConfigProcess.StartInfo.Arguments = parameters + " " + device.IPAddress;
                        ConfigProcess.StartInfo.FileName = filename;
                        ConfigProcess.StartInfo.Verb = "open";
                        ConfigProcess.StartInfo.UseShellExecute = true;
                        ConfigProcess.StartInfo.CreateNoWindow = false;
                        ConfigProcess.Start();
                    }
                    catch(Exception e)
                    {
                        // On OS major version 6 and above, a 32-bit process is redirected away
                        // from the native System32 folder; retrying through the Sysnative alias
                        // reaches the native copy of the program.
                        if(Environment.OSVersion.Version.Major >=6)
                        {
                            // redirect to the native system directory
                            try
                            {
                                string nativeFilename = Environment.GetEnvironmentVariable("windir") + @"\Sysnative\" + filename;

                                ConfigProcess.StartInfo.Arguments = parameters + " " + device.IPAddress;
                                ConfigProcess.StartInfo.FileName = nativeFilename;
                                ConfigProcess.StartInfo.Verb = "open";
                                ConfigProcess.StartInfo.UseShellExecute = true;
                                ConfigProcess.StartInfo.CreateNoWindow = false;
                                ConfigProcess.Start();
                            }
                            catch(Exception)
                            {
                                // The message logged is that of the first failure, not of the
                                // retry.
                                Log.DoLog(LogSource.DIME, LogType.Error, e.Message);
                            }
                        }
                        else
                        {
                            Log.DoLog(LogSource.DIME, LogType.Error, e.Message);
                        }
                    }
                    // Releases the Process object only; the started program keeps running.
                    ConfigProcess.Dispose();
                }
            }
        }


        public static void ExecuteWebConfig(object obj)
        {
            UINetworkDevice[] devices = obj as UINetworkDevice[];

            if (devices != null && devices.Length > 0)
            {

                //loop through all devices in the list
                foreach (UINetworkDevice device in devices)
                {
                    //get IP-address out of the device list
                    string IP = device.IPAddress;
                    
                    // Only ConfigNonSecure uses the HTTP port; every other mode uses the HTTPS
                    // port.
                    int Port = device.HttpsPort;
                    if (type == WebConfig.ConfigNonSecure)
                        Port = device.HttpPort;
                    
                    
                    //if IP is not null and ping suceceed, continue
                    if (!String.IsNullOrEmpty(IP) && device.PingState)
                    {
                        // Stays empty unless the start page holds a location.href redirect.
                        string jumpTo = "";
                        // The devices' certificates are accepted on these requests, as EaspControl
                        // accepts them; WebClient's own timeout stays.
                        WebClient client = new EaspControl.TimeoutWebClient { TimeOut = 100000 };
                        client.Encoding = UTF8Encoding.UTF8;
                        try
                        {
                            Uri uri = new Uri(HttpString + IP + ":" + Port);
                            string responseFromBW = client.DownloadString(uri);

                            // jump to login page
                            if (responseFromBW.Contains("location.href='"))
                            {
                                // Takes the text between "location.href='" and the next single
                                // quote; a page with location.href='/login.htm?x=1' gives jumpTo
                                // "/login.htm?x=1".
                                int index   = responseFromBW.IndexOf("location.href='") + "location.href='".Length;
                                int endIndex= responseFromBW.IndexOf('\'', index);
                                if (index >= 0 && endIndex > index && endIndex <= responseFromBW.Length)
                                    jumpTo = responseFromBW.Substring(index, endIndex - index);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed first request only leaves jumpTo empty; the login is still
                            // attempted.
                            Trace.WriteLine(ex.ToString());
                        }

                        // login
                        string sessionID    = "";
                        string url          = HttpString + IP + ":" + Port + "/proclog.htm";
                        // Form body for the device's login handler: the fixed user name admin, the
                        // hashed device password, and /maint as target.
                        string postBody     = "sessionLoginName=admin" +
                                              "&sessionLoginHash=" + DevicePassword.HashString(device.Password) +
                                              "&savedTarget=/maint";
                        
                        try
                        {
                            Uri targetUri   = new Uri(url);
                            // The same client is reused, so this header goes with the login POST
                            // made below.
                            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            string response = client.UploadString(targetUri, postBody);

                            // get session ID from result
                            if (response.Contains("<title>Login Successful</title>"))
                            {
                                // The session ID is taken as the 10 characters after the marker;
                                // if fewer follow, Substring throws, the catch traces it, and
                                // sessionID stays empty.
                                int index = response.IndexOf("/maint?sessionID=");
                                if (index > 0)
                                {
                                    index += "/maint?sessionID=".Length;
                                    sessionID = response.Substring(index, 10);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }
                        // Disposed only after both requests, since the redirect fetch and the
                        // login share this client.
                        client.Dispose();

                        // open the browser
                        Process config = new Process();

                        try
                        {
                            // The deep link needs both parts, e.g. jumpTo "/login.htm?x=1" and
                            // session "abc1234567" give scheme, IP and port followed by
                            // "/login.htm?x=1&sessionID=abc1234567"; otherwise only the device
                            // root is opened.
                            if (jumpTo == "" || sessionID == "")
                                config.StartInfo.FileName = HttpString + device.IPAddress + ":" + Port;
                            else
                                config.StartInfo.FileName = HttpString + device.IPAddress + ":" + Port +
                                                            jumpTo + "&sessionID=" + sessionID;

                            // With shell execute, a URL as FileName opens in the default browser.
                            // Mono opens no URL given as the program: it goes to xdg-open.
                            if (Environment.OSVersion.Platform == PlatformID.Unix)
                            {
                                config.StartInfo.Arguments = config.StartInfo.FileName;
                                config.StartInfo.FileName = "xdg-open";
                            }
                            config.StartInfo.Verb = "open";
                            config.StartInfo.UseShellExecute = true;
                            config.StartInfo.CreateNoWindow = false;
                            config.Start();
                        }

                        catch (System.ComponentModel.Win32Exception wx)
                        {
                            // Win32 codes 2 and 5 are file not found and access denied. Other
                            // codes are traced with their message.
                            if (wx.NativeErrorCode == 2)
                            {
                                Trace.WriteLine(wx.Message + ". Check the path.");
                            }
                            else
                                if (wx.NativeErrorCode == 5)
                                {
                                    Trace.WriteLine(wx.Message + ". Access Denied.");
                                }
                                else
                                {
                                    Trace.WriteLine(wx.Message);
                                }
                        }
                        // Releases the Process object only; the browser keeps running.
                        config.Dispose();
                    }
                }
            }
        }
    }
}
