using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using cli_trace;
using DeviceManagement;
using EaspControl;
using RALSABEX.Net3;

namespace Dime
{
    /// <summary>
    /// The go-between from a UINetworkDevice to EaspCtrl: it hands EaspCtrl the device's address
    /// and login, sends the EASP requests, and brings the device's answers and progress events
    /// back to the device on the UI queue.
    /// </summary>
    public class RequestWrapperEasp : EaspNetworkDeviceData
    {
        /// <summary>
        /// The EASP read of the device's status: system data, IP settings, flash files, config
        /// files and trace interfaces.
        /// </summary>
        public const string ReadRequest = "<document xmlns:easp=\"urn:easp\"><status><easp:GetStatus/></status></document>";

        private readonly UINetworkDevice device;
        private readonly IDelegateQueue queue;

        public RequestWrapperEasp(UINetworkDevice _device, IDelegateQueue _queue)
        {
            device = _device;
            queue = _queue;
            IPAddress = device.IPAddress;
            HttpsPort = device.HttpsPort;
            HttpPort = device.HttpPort;
            SerialNumber = device.SerialNumber;
            UserName = device.UserName;
            Password = device.Password;
            UrlAddress = device.UrlAddress;
            PingEnabled = device.PingDevice;
        }

        public override void EnqueueEvent(DeviceEvent e)
        {
            device.EnqueueEvent(e);
        }

        /// <summary>
        /// Logs in to the device and waits for the answer.
        /// </summary>
        public bool VerifyConnection()
        {
            string response;
            EaspErrors error;
            EaspCtrl.EaspRequest(device.Device.Id, "Login", out response, out error, this);
            device.EaspError = error;
            return error == EaspErrors.EaspErrorNo;
        }

        /// <summary>
        /// Reads the device's data; the answer is written to the device on the UI queue.
        /// </summary>
        public void UpdateEaspData()
        {
            EaspCallBackObjectEvent callBack = new EaspCallBackObjectEvent(1);
            callBack.reqCompleteDelegate += delegate (object sender, EaspRequestEventArgs e)
            {
                queue.BeginInvoke<EaspRequestEventArgs, string>(ReadComplete, e, "");
            };
            EaspCtrl.EaspRequest(new List<EaspRequest> { new EaspRequest(device.Device.Id, ReadRequest, this, callBack) }, callBack);
        }

        /// <summary>
        /// Sends an EASP write document; callBack is told of the one answer to expect.
        /// </summary>
        public void EaspWriteData(EaspCallBackObjectEvent callBack, string xml)
        {
            callBack.Expected = 1;
            EaspCtrl.EaspRequest(new List<EaspRequest> { new EaspRequest(device.Device.Id, xml, this, callBack) }, callBack);
        }

        /// <summary>
        /// Uploads a firmware file to the device's maintenance page; the progress comes back
        /// through EnqueueEvent, the end state from the device's answer.
        /// </summary>
        public void UploadFirmware(string fileName)
        {
            EaspCallBackObjectEvent callBack = new EaspCallBackObjectEvent(1);
            callBack.reqCompleteDelegate += delegate (object sender, EaspRequestEventArgs e)
            {
                queue.BeginInvoke<EaspRequestEventArgs, string>(UploadComplete, e, Path.GetFileName(fileName));
            };
            device.UpdateCurrentCommand("UpdateFwrFile", ActionState.RequestActive.ToString());
            NameValueCollection command = new NameValueCollection { { "cmd", "update" } };
            EaspCtrl.EaspMaintRequest(new List<MaintRequest> { new MaintRequest(device.Device.Id, this, callBack, command, fileName) }, callBack);
        }

        private void UploadComplete(EaspRequestEventArgs e, string fileName)
        {
            foreach (EaspResponseData response in e.Result)
            {
                ActionState state = ActionState.RequestFailed;
                string info = response.Error.ToString();
                if (response.Error == EaspErrors.EaspErrorNo)
                {
                    MaintResult result = new MaintResult(response);
                    info = result.Info;
                    if (result.State == MaintResult.MaintState.Ok || result.State == MaintResult.MaintState.Ok_Cfgdelete)
                        state = ActionState.RequestSuccess;
                    else if (result.State == MaintResult.MaintState.Progress)
                        state = ActionState.RequestActive;
                }
                TalnoRex.Log.DoLog(LogSource.Maint, state == ActionState.RequestFailed ? LogType.LogError : LogType.LogInfo, "UpdateFwrFile", fileName + ": " + info, LogKey.KeyID(device.Device.Id));
                device.UpdateCurrentCommand("UpdateFwrFile", state.ToString());
            }
        }

        private void ReadComplete(EaspRequestEventArgs e, string unused)
        {
            foreach (EaspResponseData response in e.Result)
            {
                device.EaspError = response.Error;
                if (response.Error != EaspErrors.EaspErrorNo)
                    continue;
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(response.Response);
                }
                catch (XmlException)
                {
                    device.EaspError = EaspErrors.BadData;
                    continue;
                }
                XmlNode status = doc.SelectSingleNode("/document/status");
                if (status == null)
                {
                    device.EaspError = EaspErrors.BadData;
                    continue;
                }
                Apply(status);
            }
            device.refreshPropertyGrid();
        }

        private static string Text(XmlNode status, string name)
        {
            XmlNode node = status.SelectSingleNode(name);
            return node == null ? null : node.InnerText;
        }

        private static string Attr(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes[name];
            return attr == null ? "" : attr.Value;
        }

        private void Apply(XmlNode status)
        {
            string value;
            if ((value = Text(status, "sysName")) != null)
                device.DeviceName = value;
            if ((value = Text(status, "sysLocation")) != null)
                device.Location = value;
            if ((value = Text(status, "productName")) != null)
                device.ProductName = value;
            if ((value = Text(status, "softwareVersion")) != null)
                device.SoftwareVersion = value;
            if ((value = Text(status, "macAddress")) != null)
                device.MacAddress = value;
            if ((value = Text(status, "netMask")) != null)
                device.SubnetMask = value;
            if ((value = Text(status, "gateway")) != null)
                device.Gateway = value;
            if ((value = Text(status, "ipMode")) != null)
                device.IPAddressMode = value == "dhcp" ? NetworkDeviceObject.IPAddressModeEnum.IP_DYNAMIC : NetworkDeviceObject.IPAddressModeEnum.IP_STATIC;
            if ((value = Text(status, "ifType")) != null)
                device.IFtype = value;
            if ((value = Text(status, "serialNumber")) != null && value != device.SerialNumber)
            {
                device.CheckAddNewSerialNr(value);
                device.SerialNumber = value;
            }

            Dictionary<string, FileData> files = new Dictionary<string, FileData>();
            foreach (XmlNode file in status.SelectNodes("file"))
                files[Attr(file, "name")] = new FileData { Name = Attr(file, "name"), FileVersion = Attr(file, "version"), Size = Attr(file, "size"), DateTime = Attr(file, "date") };
            device.Files = files;

            List<string> configFiles = new List<string>();
            foreach (XmlNode file in status.SelectNodes("configFile"))
                configFiles.Add(Attr(file, "name"));
            device.ConfigFiles = configFiles;

            device.AddData.TraceIfs.Clear();
            foreach (XmlNode traceIf in status.SelectNodes("traceIf"))
            {
                int index, type;
                int.TryParse(Attr(traceIf, "index"), out index);
                int.TryParse(Attr(traceIf, "type"), out type);
                device.AddData.TraceIfs.Add(new traceInterface { ifIndex = index, ifType = type, ifDesciption = Attr(traceIf, "description") });
            }
        }
    }
}
