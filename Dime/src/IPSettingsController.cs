/*
 * Carries out an IP settings change for one network device by reacting to replies and sending
 * events to an IPSettingsFSM. determineSet picks the route: an EASP write over HTTPS (easpSet), or
 * a multicast set (ndcSet). For a DHCP device, the multicast route then confirms the result by
 * discovery with a timeout. Replies from EASP, the multicast set, discovery and the timer all pass
 * through DelegateMarshaler before they touch the device or the fsm. Each handler reads
 * fsm.CurrentState to decide whether a reply still counts. The device's IPSetState and ActionState
 * are updated as each step succeeds or fails, and TargetIP and TargetPassword are moved into the
 * live values once a change is confirmed.
 */
using System;
using System.Threading;
using System.Timers;
using System.Net;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Windows.Forms;
using RALSABEX.Net3;
using DeviceManagement;
using EaspControl;
using System.Resources;

namespace Dime
{
    class IPSettingsController : DiscoveryObserver, MulticastSetObserver 
    {
        INetworkDevice device;
        INetworkDevice oldData;
        IPSettingsFSM fsm;
        /// <summary>
        /// Bounds the wait for a discovery answer; discover starts it and OnDiscoveryTimer stops
        /// it.
        /// </summary>
        System.Timers.Timer discoveryTimer = new System.Timers.Timer();
        /// <summary>
        /// Runs the callbacks below through Invoke, so that their changes to the device and the fsm
        /// happen on its side rather than on the calling thread.
        /// </summary>
        DelegateMarshaler _delegateMarshaller;

        public IPSettingsController(INetworkDevice _device, IPSettingsFSM _fsm, INetworkDevice _oldData)
        {
            _delegateMarshaller = DelegateMarshaler.Create();
            device = _device;
            oldData = _oldData;
            fsm = _fsm;
            discoveryTimer.Elapsed+=new ElapsedEventHandler(OnDiscoveryTimer);
            // System.Timers.Timer counts in milliseconds; one is added to the configured discovery
            // timeout.
            discoveryTimer.Interval = Properties.Settings.Default.DiscoverTimeout+1;

        }

        public INetworkDevice Device
        {
            get
            {
                return device;
            }
        }

        public INetworkDevice OldDevice
        {
            set
            {
                oldData = value;
            }
            get
            {
                return oldData;
            }
        }

        public void UpdatePropertyGrid()
        {
            TalnoRex.Log.DoLog(LogSource.IpSet, LogType.Info, "UpdateEaspData", LogKey.KeyID(this.device.Device.Id));
            // EASP data is reloaded only for devices flagged with EaspRequest; the two log entries
            // are written either way.
            if (device.Device.EaspRequest)
                device.Easp.UpdateEaspData();

            //log
            TalnoRex.Log.DoLog(LogSource.IpSet, LogType.Info, "RefreshPropertyGrid", LogKey.KeyID(this.device.Device.Id));
        }

        private void OnDiscoveryTimerUI(ElapsedEventArgs e)
        {
            // A discovery answer handled before this call has ended the wait already.
            if (fsm.CurrentState != IPSettingsFSM.State.EASP_RESP_FAILED &&
                fsm.CurrentState != IPSettingsFSM.State.UPDATE_DATA)
            {
                return;
            }
            device.UpdateIpSetState(device.IPSetState,ActionState.RequestFailed);
            fsm.tevent(IPSettingsFSM.Evt.TIMEOUT);
        }

        private void OnDiscoveryTimer(object source, ElapsedEventArgs e)
        {
            // Stopping first makes the timeout fire once per discover call, and unregistering ends
            // further DeviceDiscovered callbacks for this wait.
            discoveryTimer.Stop();
            DiscoveryInstance.Discovery.UnregisterDiscoveryObserver(this);

            // Only the two waiting states react to a timeout; in any other state the expiry is
            // dropped here without touching the UI thread.
            if (fsm.CurrentState == IPSettingsFSM.State.EASP_RESP_FAILED ||
                fsm.CurrentState == IPSettingsFSM.State.UPDATE_DATA)
            {
                _delegateMarshaller.Invoke((Action<System.Timers.ElapsedEventArgs>)OnDiscoveryTimerUI, e);
               
            }
        }

        public void ndcSet()
        {
            // This guard ends the fsm at once and logs, without changing IPSetState.
            if (!Device.MulticastSetIpPossible)
            {
                TalnoRex.Log.DoLog(LogSource.IpSet, LogType.Error, "Dialog should not be opend if ip set is not possible", LogKey.KeyID(this.device.Device.Id));
                fsm.tevent(IPSettingsFSM.Evt.END);
                return;
            }
            device.UpdateIpSetState(IPSetStatus.IPSetInProgressMulticast, ActionState.RequestActive);

            // A false return means the request never started, so the failure is reported here. On
            // success, the answer arrives later through MulticastSetFinished.
            var retVal = DiscoveryInstance.Discovery.InetSet(this.Device, this);

            if(!retVal)
            {
                device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                fsm.tevent(IPSettingsFSM.Evt.END);
            }
           
        }

        /// <summary>
        /// This runs through MulticastSetFinished. Every path either starts a discovery or sends
        /// END to the fsm.
        /// </summary>
        public void multicWaitResp(bool retval)
        {
            if (retval)
            {
                device.UpdateIpSetState(device.IPSetState, ActionState.RequestSuccess);

                // An empty target password leaves the stored password as it is.
                if (!string.IsNullOrEmpty(device.TargetPassword))
                {
                    if (device.TargetPassword != device.Password)
                        device.Password = device.TargetPassword;
                }

                // A DHCP address is not known in advance, so success is confirmed by discovery.
                // RequestSuccess set above may still be changed to RequestFailed by
                // DeviceDiscoveredUI or the timeout.
                if (device.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP)
                {
                    discover();
                    return;
                }
                else 
                {
                    // A static address is the device's address at once, as in the HTTPS path.
                    if (device.TargetIP != device.IPAddress)
                    {
                        device.IPAddress = device.TargetIP;
                        device.TargetIP = "";
                    }
                    fsm.tevent(IPSettingsFSM.Evt.END);
                }
                    
            }
            else
            {
                device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                fsm.tevent(IPSettingsFSM.Evt.END);
            }
         }

        public void MulticastSetFinished(bool state)
        {
            // MulticastSetObserver callback; it hands the result to multicWaitResp via the
            // marshaler.
            _delegateMarshaller.Invoke((Action<bool>)multicWaitResp, state);
        }

        public void discover()
        {
            device.Device.DiscoveredState = false;
            // The timer starts before the discovery request, so the timeout also covers the time
            // the request takes.
            discoveryTimer.Start();
            DiscoveryInstance.Discovery.ConfirmByDiscovery(this);
        }

       private void UpdateDataDiscoveryUI(NetworkDeviceObject _device)
        {
            // Answers from other devices are ignored. A match copies the reported address, mask
            // and gateway without changing IPSetState.
            if (this.device.SerialNumber == _device.SerialNumber)
            {
                this.device.IPAddress = _device.IPAddress;
                this.device.TargetIP = "";
                this.device.SubnetMask = _device.SubnetMask;
                this.device.Gateway = _device.Gateway;
                
                fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
            }
        }


       public void DeviceDiscoveredUI(NetworkDeviceObject _device)
       {
           // Only EASP_RESP_FAILED accepts this answer, because DeviceDiscovered sends UPDATE_DATA
           // answers elsewhere. Other states are only logged.
           if (fsm.CurrentState != IPSettingsFSM.State.EASP_RESP_FAILED)
           {
               TalnoRex.Log.DoLog(LogSource.IpSet, LogType.Debug, "state" + fsm.CurrentState.ToString() + "should not receive discoverd msg", LogKey.KeyID(this.Device.Device.Id));
               
               return;
           }

           // Answers from devices with other serial numbers send no event, so the wait then ends
           // by timeout.
           if (device.SerialNumber == _device.SerialNumber)
           {
               if (device.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP)
               {
                   // A DHCP change counts as confirmed only when the device still reports DHCP and
                   // the same name. Either way, DISCOVERED is sent, and success or failure is
                   // carried only by ActionState.
                   if (device.IPAddressMode == _device.IPAddressMode)
                   {
                       if (device.DeviceName == _device.DeviceName)
                       {
                           device.IPAddress = _device.IPAddress;
                           device.SubnetMask = _device.SubnetMask;
                           device.Gateway = _device.Gateway;
                           device.TargetIP = "";

                           device.UpdateIpSetState(device.IPSetState, ActionState.RequestSuccess);
                           fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
                       }
                       else
                       {
                           device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                           fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
                       }
                   }
                   else
                   {
                       device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                       fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
                   }
               }
               else 
               {
                   // For a static address, success means the device answered from the requested
                   // TargetIP; its mask and gateway are not copied.
                   if (device.TargetIP == _device.IPAddress)
                   {
                       device.IPAddress = _device.IPAddress;
                       device.TargetIP = "";
                       device.UpdateIpSetState(device.IPSetState, ActionState.RequestSuccess);
                       fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
                   }
                   else
                   {
                      
                       device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                       fsm.tevent(IPSettingsFSM.Evt.DISCOVERED);
                   }
               }
           }
       }

       public void DeviceDiscovered(NetworkDeviceObject _device)
        {
           // The state read here picks the handler before marshaling; UpdateDataDiscoveryUI does
           // not check the state again.
           if (fsm.CurrentState == IPSettingsFSM.State.UPDATE_DATA)
           {
               _delegateMarshaller.Invoke((Action<NetworkDeviceObject>)UpdateDataDiscoveryUI, _device);
           }
           else 
           {
               _delegateMarshaller.Invoke((Action<NetworkDeviceObject>)DeviceDiscoveredUI, _device);
           }
        }

        public void UpdateDiscoveryState(bool state)
        { }

        private void ReceiveEaspWriteCompleteUI(EaspRequestEventArgs args)
        {
            // Every branch below returns or breaks, so only the first response is examined, and an
            // empty Result sends no event.
            foreach (EaspResponseData resp in args.Result)
            {
                if (resp.Error != EaspErrors.NoEaspError)
                {
                    fsm.tevent(IPSettingsFSM.Evt.EASP_RESP_NOTOK);
                    return;
                }
                device.LoginState = true;
                XmlDocument xmldoc = new XmlDocument();
                try
                {
                    xmldoc.LoadXml(resp.Response);
                }
                catch (Exception)
                {
                    device.EaspError = EaspErrors.BadData;
                    fsm.tevent(IPSettingsFSM.Evt.EASP_RESP_FILEERROR);
                    return;
                }
                
                // Error elements under /document/config in the reply mean the device rejected the
                // settings.
                XmlNodeList nodes = xmldoc.SelectNodes("/document/config/error");
                if (nodes.Count == 0)//no error tags found within config
                {
                    // An EaspError already recorded on the device leaves the loop with no event
                    // sent and no values copied.
                    if (device.EaspError != EaspErrors.NoEaspError)
                    { 
                        break;
                    }
                    if (device.TargetPassword != device.Password)
                    {
                        if (device.TargetPassword != "")
                        {
                            device.Password = device.TargetPassword;
                        }
                    }
                    if (device.TargetIP != device.IPAddress)
                    {
                        device.IPAddress = device.TargetIP;
                        device.TargetIP = "";
                    }
                    device.UpdateIpSetState(device.IPSetState, ActionState.RequestSuccess);

                    fsm.tevent(IPSettingsFSM.Evt.EASP_RESP_OK);
                    break;
                }
                else
                {
                    // The texts of all error elements are joined, each followed by a newline, for
                    // the log entry.
                    string tmpval = "";
                    foreach (XmlNode node in nodes)
                    {
                        tmpval += node.InnerText + "\n";
                    }
                    device.UpdateIpSetState(device.IPSetState, ActionState.RequestFailed);
                    TalnoRex.Log.DoLog(LogSource.Easp, LogType.Error, device.IPSetState.ToString(), "Result:FileError ErrorTag Content: " + tmpval, LogKey.KeyID(this.Device.Device.Id));
                    fsm.tevent(IPSettingsFSM.Evt.EASP_RESP_FILEERROR);
                    break;
                }
            }
        }

        private void ReceiveEaspWriteComplete(object sender, EaspRequestEventArgs args)
        {
            _delegateMarshaller.Invoke((Action<EaspRequestEventArgs>)ReceiveEaspWriteCompleteUI, args);
        }
      
        public void easpSet()
        {
            // ReceiveEaspWriteComplete is hooked to this callback object, so the device's reply
            // comes back through the marshaler to ReceiveEaspWriteCompleteUI.
            EaspCallBackObjectEvent reqOb = new EaspCallBackObjectEvent(0);
            reqOb.reqCompleteDelegate += new EaspCallBackObjectEvent.EasReqCompletedg(ReceiveEaspWriteComplete);
            
            TransactionController tctr = new TransactionController(Device, OldDevice);

            // Each transaction built from the new and old device data is executed in list order,
            // and together they fill OutStream before it is sent.
            foreach (Transaction t1 in tctr.TList)
            {
                t1.execute();
            }

            // Text still containing "repl:" is only logged; the write below goes ahead anyway.
            if (tctr.OutStream.Contains("repl:"))
            {
                TalnoRex.Log.DoLog(LogSource.IpSet, LogType.Error, "repl: overlooked", LogKey.KeyID(this.Device.Device.Id));
            }

            device.Easp.EaspWriteData(reqOb, tctr.OutStream);
        }

        public void determineSet()
        {
            // HTTPS is preferred whenever the device allows it. The choice reaches the rest of the
            // program only as SET_EASP or SET_DISCOVERY sent to the fsm.
            if (device.HttpSetIpPossible)
            {
                device.UpdateIpSetState(IPSetStatus.IPSetInProgressHttps, ActionState.RequestActive);
                fsm.tevent(IPSettingsFSM.Evt.SET_EASP);
                return;
            }
            fsm.tevent(IPSettingsFSM.Evt.SET_DISCOVERY);
        }

    }//IPSettingsController
}
