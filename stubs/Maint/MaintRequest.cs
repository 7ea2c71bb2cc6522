// Stand-in for the maker's RALSABEX.Maint library (not to be had): flash file maintenance of a
// device. Each command logs in and goes to the device's /maint page over HTTPS through 010's
// EaspCtrl and HttpsDevice, on a worker thread; RaiseMaintEvent reports the end on the requesting thread, WaitRequest
// waits for it, and RequestResult holds the text of the device's answer (its <diagOutput>).
using System;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using EaspControl;

namespace RALSABEX.Maint
{
    public class MaintRequestEventArgs : EventArgs
    {
        public MaintRequestEventArgs(MaintRequest.MaintRequestState state)
        {
            RequestState = state;
        }

        public MaintRequest.MaintRequestState RequestState { get; private set; }
    }

    public class MaintRequest
    {
        public enum MaintRequestState
        {
            LoginFailed,
            ListFilesOk,
            ListFilesFailed,
            DeleteFileOk,
            DeleteFileFailed,
            CheckFlashOk,
            CheckFlashFailed,
            ReorgFlashOk,
            ReorgFlashFailed,
            FlashInfoOk,
            FlashInfoFailed,
        }

        private class Device : EaspNetworkDeviceData
        {
            public override void EnqueueEvent(DeviceManagement.DeviceEvent e)
            {
            }
        }

        private readonly string host;
        private readonly int port = 443;
        private Thread worker;
        private bool success;

        public event EventHandler<MaintRequestEventArgs> RaiseMaintEvent;

        /// <summary>
        /// The device's address, with ":port" when its HTTPS port is not 443.
        /// </summary>
        public MaintRequest(string ip)
        {
            host = ip;
            int colon = ip.LastIndexOf(':');
            if (colon > 0 && int.TryParse(ip.Substring(colon + 1), out port))
                host = ip.Substring(0, colon);
            RequestResult = "";
        }

        public string RequestResult { get; private set; }

        public bool IsActive
        {
            get { return worker != null && worker.IsAlive; }
        }

        public void ListFwrFiles(string user, string password)
        {
            Start(user, password, "list", null, MaintRequestState.ListFilesOk, MaintRequestState.ListFilesFailed);
        }

        public void DeleteFwrFile(string user, string password, string name)
        {
            Start(user, password, "delete", name, MaintRequestState.DeleteFileOk, MaintRequestState.DeleteFileFailed);
        }

        public void CheckFlashFiles(string user, string password)
        {
            Start(user, password, "check", null, MaintRequestState.CheckFlashOk, MaintRequestState.CheckFlashFailed);
        }

        public void ReorgFlashFiles(string user, string password)
        {
            Start(user, password, "reorg", null, MaintRequestState.ReorgFlashOk, MaintRequestState.ReorgFlashFailed);
        }

        public void GetFlashInfo(string user, string password)
        {
            Start(user, password, "flashinfo", null, MaintRequestState.FlashInfoOk, MaintRequestState.FlashInfoFailed);
        }

        /// <summary>
        /// Waits for the running command; true when the device carried it out.
        /// </summary>
        public bool WaitRequest()
        {
            Thread running = worker;
            if (running != null)
                running.Join();
            return success;
        }

        private void Start(string user, string password, string cmd, string file, MaintRequestState ok, MaintRequestState failed)
        {
            WaitRequest();
            Device device = new Device { IPAddress = host, HttpsPort = port, UserName = user, Password = password, PingEnabled = false };
            NameValueCollection command = new NameValueCollection { { "cmd", cmd } };
            if (file != null)
                command.Add("file", file);
            success = false;
            SynchronizationContext caller = SynchronizationContext.Current;
            worker = new Thread(delegate ()
            {
                EaspResponseData response;
                EaspErrors error;
                EaspCtrl.MaintRequest(host + ":" + port, command, null, out response, out error, device);
                MaintRequestState state;
                if (error == EaspErrors.EaspErrorLoginFailed)
                    state = MaintRequestState.LoginFailed;
                else
                {
                    string answer = Answer(response);
                    Match diag = Regex.Match(answer, @"<diagOutput>\s*<!\[CDATA\[(.*?)\]\]>\s*</diagOutput>", RegexOptions.Singleline);
                    RequestResult = diag.Success ? diag.Groups[1].Value : "";
                    success = error == EaspErrors.EaspErrorNo && Regex.IsMatch(answer, @"<state>\s*OK\s*</state>");
                    state = success ? ok : failed;
                }
                // The event reaches the handler on the thread that made the request.
                EventHandler<MaintRequestEventArgs> handler = RaiseMaintEvent;
                MaintRequestEventArgs args = new MaintRequestEventArgs(state);
                if (handler != null && caller != null)
                    caller.Post(delegate { handler(this, args); }, null);
                else if (handler != null)
                    handler(this, args);
            });
            worker.IsBackground = true;
            worker.Start();
        }

        // The device's answer arrives in the binary response chunks.
        private static string Answer(EaspResponseData response)
        {
            StringBuilder text = new StringBuilder(response.Response ?? "");
            if (response.binaryResponse != null)
                foreach (BinaryResponse chunk in response.binaryResponse)
                    text.Append(Encoding.UTF8.GetString(chunk.bytes, 0, chunk.bytecnt));
            return text.ToString();
        }
    }
}
