/*
 * Wraps one NetworkDeviceObject, reached through the base class as Device, so it can be shown as a
 * row in a bound grid. Most properties forward to the device or to its managed or bootp extension,
 * and raise PropertyChanged only when the value actually changes. The constructor links the row to
 * a DeviceManager: device events go up through OnEventQueue, property changes go to the manager's
 * handler, and serial number changes go to its serial handler. Discovery, ping, login, EASP error
 * and multicast flags combine in OverallState. Any change to those flags goes through
 * NotifyOverallState, so the grid re-reads the derived state, icon and string columns and the
 * selected device is redisplayed. UpdateLog feeds two DeviceLogMsg buffers and may also change
 * ping or login state from the message it receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.ComponentModel;

using RALSABEX.Net3;
using System.Net;
using DeviceManagement;
using System.ServiceProcess;
using EaspControl;
using System.Drawing;
using Translations;
using System.IO;
using System.Net.NetworkInformation;
using cli_trace;

namespace Dime


{    
    /// <summary>
    /// UINetworkDevice is intended to allow for displaying a list of NetworkDevices in a DataGrid control (View)
    /// One frequently used way to accomplish this is to create an ObservableCollection and bind it to the grid.  Each
    /// row binds to an object that CAN request event notifications.  If the object supports the INotifyPropertyChanged
    /// interface, it can raise an event that tells the ObservableCollection that a Property (column) has been changed.
    /// Then the DataGrid connects the events to the UI.
    /// 
    /// UI Bindings:  The PropertyChangedEventHandler is automatically connected when using the GUI bindings in DataGrid.
    /// 
    /// Update Mechanism:  If the eventhandler needs to be invoked from anywhere but an eventhandler, agents such as RALSABEX.Network.Net3
    /// can be used.  I use lambda function invocations quite frequently.  Calling "InvokeRequired" was not found to work correctly on
    /// the main thread.
    /// </summary>

    public class UINetworkDevice : DefaultRepresentation, INotifyPropertyChanged, IDataErrorInfo, INetworkDevice, IINetworkDeviceBase
    {

        /// <summary>
        /// Public field that nothing in this class reads or writes.
        /// </summary>
        public int capability;
        /// <summary>
        /// Owning manager. Many members call it without a null check (UpdateLog,
        /// UpdateCurrentCommand, Easp, SetIpAddress, the serial number helpers), so they need a
        /// manager to be present.
        /// </summary>
        private DeviceManager dm;

        /// <summary>
        /// Kept here rather than on Device, so it is not carried by the NetworkDeviceObject itself.
        /// The copy constructor copies it explicitly.
        /// </summary>
        private bool _multicastSetIpPossible;


        /// <summary>
        /// Set while a discovery round is open. UpdateLog clears it on the first DiscoveryRequest
        /// or DiscoveryResponse message, and IsInDiscoveredState clears it when the round is
        /// evaluated.
        /// </summary>
        private bool _DiscoveryReqInProgress;

        public bool DiscoveryReqInProgress
        {
            get { return _DiscoveryReqInProgress; }
            set { _DiscoveryReqInProgress = value; }
        }

        //this event is for feeding upwards updates in the UNDs device object to the DeviceManger.
        public delegate void OnUINDEventQueueType(UINetworkDevice o, string msg);
        /// <summary>
        /// Receives this row plus the message for every event the wrapped device raises, through
        /// OnNDEventQueue. The first constructor points it at the manager's OnNDEventQueue; the
        /// copy constructor leaves it null.
        /// </summary>
        public OnUINDEventQueueType OnEventQueue = null;

        private NetworkDeviceObject oldDevice
        {
            get;
            set;
        }

        public string UserName
        {
            // Read straight from Device, with no change notification, because there is no setter.
            get { return Device.UserName; }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Backing delegate for the explicit event accessors below. The constructor subscribes the
        /// manager's UIDevicePropertyChangedEventHandler, so the manager also sees every
        /// notification the grid sees.
        /// </summary>
        PropertyChangedEventHandler onPropertyChanged = null;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { onPropertyChanged += value; }
            remove { onPropertyChanged -= value; }
        }

        public bool HasTraceIfs()
        {
            // True when the additional data holds at least one trace interface.
            return (AddData.TraceIfs.Count != 0);
        }

        public List<traceInterface> getTraceIfs()
        {
            // Returns the list instance itself, so changes made by the caller affect this device's
            // data.
            return AddData.TraceIfs;
        }

        public void NotifyPropertyChanged(string info)
        {
            // Handlers run synchronously on the calling thread, before this method returns.
            if (onPropertyChanged != null)
                onPropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        #endregion

        #region SerialnumberChangedEventHandler

        /// <summary>
        /// The first constructor sets this to the manager's SerialNumberChangedHandler, replacing
        /// rather than adding to any earlier handler.
        /// </summary>
        public event EventHandler SerialNumberChangedEH = null;

        public void OnSerialNumberChanged(string sn)
        {
            // The sender is this row and the arguments are empty, so a handler must read
            // SerialNumber to see the new value.
            if (SerialNumberChangedEH != null)
                SerialNumberChangedEH(this, new EventArgs());
        }

        #endregion

        /// <summary>
        /// Holds the files, config files, trace interfaces and IP-set state of this row. The copy
        /// constructor replaces it with a copy.
        /// </summary>
        AdditionalData addData = new AdditionalData();

        /// <summary>
        /// General log shown in the Logs and AllLogs columns. It receives every message passed to
        /// UpdateLog except PingReq.
        /// </summary>
        private DeviceLogMsg logMsg = new DeviceLogMsg();
        /// <summary>
        /// Action log. It receives only messages whose source is APPLICATION, and the constructor
        /// limits its display to 10 entries.
        /// </summary>
        private DeviceLogMsg logMsgActions = new DeviceLogMsg();

        public UINetworkDevice(DeviceManager _dm, NetworkDeviceObject device)
            : base(device)
        {
            // The manager is stored before the delegate below is built from it. Every constructed
            // row is therefore tied to its manager from the start.
            dm = _dm;
            OnEventQueue = new OnUINDEventQueueType(dm.OnNDEventQueue);
            // Routes the device's own event queue notifications back through this row, so the
            // manager receives the row rather than the bare device.
            device.OnEventQueue = new NetworkDeviceObject.OnNDEventQueueType(OnNDEventQueue);

            logMsgActions.MaxDisplayed = 10;
            // With "0", IsIpSetPossible is false until some other code assigns a different
            // interface type.
            IFtype = "0";

            if (dm != null)
            {
                SerialNumberChangedEH = new System.EventHandler(dm.SerialNumberChangedHandler);

                onPropertyChanged += dm.UIDevicePropertyChangedEventHandler;
            }
        }

        /// <summary>
        /// this will refector the current device's gui if the device is currently selected (current)
        /// </summary>
        public void refreshPropertyGrid()
        {
            // Only the currently selected device is redisplayed. Assigning CurrentDevice to itself
            // makes whatever the manager does on selection run again for this row.
            if (dm != null && dm.CurrentDevice == this)
            {
                dm.CurrentDevice = dm.CurrentDevice;
            }
        }

        //*****************************************************************
        public void IsInDiscoveredState(DateTime lastDiscoveryReq)
        {
            // Evaluating a discovery round closes it, so late discovery log messages no longer
            // pass the pending check in UpdateLog.
            DiscoveryReqInProgress = false;
            // The reset happens before the switch. A device that was discovered and is found again
            // therefore goes false, then true, and raises the overall-state notifications on each
            // call.
            DiscoveredState = false; // always start with false

            switch (Device.IsDiscoveredSince(lastDiscoveryReq))
            {
                case NetworkDeviceObject.DiscoveryType.NOT_FOUND:

                    // Only a NOT_FOUND result is logged. It also removes the multicast path for
                    // setting the IP.
                    TalnoRex.Log.DoLog(LogSource.DISCOVERY, LogType.DEBUG, "DiscoveryRespFailed", LogKey.KeyID(Device.Id));
                    DiscoveredState = false;
                    MulticastSetIpPossible = false;
                    break;

                case NetworkDeviceObject.DiscoveryType.DIFFERENT_DEVICE:

                    // other device
                    DiscoveredState = true;
                    // A response that came from a different device still counts as discovered, and
                    // it enables setting the IP by multicast. That is what moves OverallState
                    // toward EASP_OFF or MANAGEABLE_WRONG_IP.
                    MulticastSetIpPossible = true;
                    break;

                default:
                    // device found, nothing to do
                    DiscoveredState = true;
                    // Any other result means the device answered as itself, so no multicast IP set
                    // is offered.
                    MulticastSetIpPossible = false;
                    break;
            }
        }

        /// <summary>
        /// Builds a separate row from an existing one. The NetworkDeviceObject, the additional data
        /// and each present extension are built anew from the source's, while the manager reference
        /// is shared. OnEventQueue, SerialNumberChangedEH, the manager's PropertyChanged
        /// subscription and IFtype are not set up, so changes made on the copy are not reported to
        /// the manager.
        /// </summary>
        public UINetworkDevice(UINetworkDevice objectToCopy)
            : base(new NetworkDeviceObject(objectToCopy.Device))
        {
            dm = objectToCopy.dm;

            addData = new AdditionalData(objectToCopy.AddData);

            if (objectToCopy.Device.ManagedDeviceObjectExtention != null)
            {
                // Replaces whatever extension the NetworkDeviceObject copy holds with a
                // ManagedDeviceObject built from the source, so Action, State and product data can
                // change on one row without touching the other.
                Device.ManagedDeviceObjectExtention = new ManagedDeviceObject(objectToCopy.Device.ManagedDeviceObjectExtention);
            }

            if (objectToCopy.Device.BootpDeviceObjectExtention != null)
            {
                // Handled the same way for the bootp extension, and only when the source has one.
                Device.BootpDeviceObjectExtention = new BootpDeviceObject(objectToCopy.Device.BootpDeviceObjectExtention);
            }

            // The multicast flag lives in this class, not in Device, so copying the device alone
            // would lose it.
            MulticastSetIpPossible = objectToCopy.MulticastSetIpPossible;
        }

        public void UpdateCurrentCommand(string description, string state)
        {
            // Never changes state directly. It queues OnUpdateCurrentCommand on the manager's
            // delegate queue, so the update runs wherever that queue executes its delegates.
            dm.DelegateQueue.Invoke<string, string>(OnUpdateCurrentCommand, description, state);
        }

        //called by delegate queue!
        public void OnUpdateCurrentCommand(string description, string state)
        {
            // Tracks whether Action or State really changed, so that a repeated report neither
            // logs nor refreshes.
            bool changed = false;

            if (Action != description)
            {
                Action = description;
                changed = true;
            }

            if (State != state)
            {
                State = state;
                changed = true;
            }

            // A successful reboot or factory reset clears discovery, login, ping and multicast.
            // The overall state then has to be earned again by later discovery, ping and login
            // results. Clearing LoginState from true also sets EaspError to AUTH_FAILED through
            // its setter.
            if (state == "RequestSuccess")
            {
                switch (description)
                {
                    case "DeviceReboot":
                    case "FactoryReset":
                        DiscoveredState = false;
                        LoginState = false;
                        PingState = false;
                        MulticastSetIpPossible = false;
                        break;
                    default:
                        break;
                }
            }

            // The log entry and the refresh happen only when a value differed. Reporting
            // "DeviceReboot"/"RequestSuccess" twice logs once, although the state flags are
            // cleared both times.
            if (changed)
            {
                TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, description, "Result:" + state, LogKey.KeyID(Device.Id));
                refreshPropertyGrid();
            }          
        }

        // This are in fact notification handlers.  The device object keeps a rotating array of log strings.
        // When the UI wants to display them, it accesses this property to connect the rotating queue to the GUI
        // to allow for updates from the program.
        public string Logs { get { return logMsg.Logs; } }
        /// <summary>
        /// Read side of the action log, which receives only APPLICATION-source messages.
        /// </summary>
        public string LogsAction { get { return logMsgActions.Logs; } }

        public SortableBindingList<UILogMsg> AllLogs
        {
            // Builds the bindable list from the general log each time it is read.
            get { return logMsg.AllLogs(); }
        }

        /// <summary>
        /// DeviceLogMsg messages can be sent from anywhere (but are supposed to be sent from DM).
        /// The goal of these messages is to allow the device to be updated in the GUI to whatever the most
        /// recent status of the device is.  Logs are maintained in the (containing) object.
        /// </summary>
        /// <param name="msg">Message describing the action and the resulting behavior</param>
        public void UpdateLog(LogMsg msg)
        {
            // The switch handles state effects and a few conditional log entries. The shared
            // logging after the switch then records every message except PingReq.
            switch (msg.MsgId)
            {
                case "DiscoveryRequest":
                    // Taken only while a discovery round is pending. The flag is cleared here, so
                    // later request or response messages of the same round do not enter this
                    // branch.
                    if (DiscoveryReqInProgress)
                    {
                        DiscoveryReqInProgress = false;
                        logMsg.UpdateData(msg);
                        NotifyPropertyChanged("Logs");
                        NotifyPropertyChanged("AllLogs");
                        dm.UpdateObservers();
                        break;
                    }
                    break;

                case "DiscoveryResponse":
                    if (DiscoveryReqInProgress)
                    {
                        DiscoveryReqInProgress = false;
                        logMsg.UpdateData(msg);
                        NotifyPropertyChanged("Logs");
                        NotifyPropertyChanged("AllLogs");

                        dm.UpdateObservers();
                    }
                    break;

                case "PingRespOk":
                    // Adds a log entry only when the ping state flips from failed to ok, then
                    // marks the device pingable. The PingState setter ignores this while the IP is
                    // ambiguous.
                    if (Device.PingState == false)
                    {
                        logMsg.UpdateData(msg);
                        NotifyPropertyChanged("Logs");
                        NotifyPropertyChanged("AllLogs");
                    }
                    PingState = true;
                    break;

                case "PingRespFailed":
                    // A failed ping also drops the login. If login was true, that in turn sets
                    // EaspError to AUTH_FAILED.
                    if (Device.PingState == true)
                    {
                        logMsg.UpdateData(msg);
                        NotifyPropertyChanged("Logs");
                        NotifyPropertyChanged("AllLogs");
                    }
                    PingState = false;
                    LoginState = false;
                    break;

                case "LoginOk":
                    // Login messages only change LoginState. The LoginState setter still forces
                    // false while the IP is ambiguous.
                    LoginState = true;
                    break;

                case "LoginFailed":
                    LoginState = false;
                    break;

                default:
                    break;
            }

            // Ping requests are frequent and are kept out of both logs. All other messages,
            // including unknown ids, reach the general log, and APPLICATION-source ones also reach
            // the action log.
            if (msg.MsgId != "PingReq")
            {
                logMsg.UpdateData(msg);

                if (msg.Source == LogSource.APPLICATION)
                {
                    logMsgActions.UpdateData(msg);
                }

                NotifyPropertyChanged("Logs");
                NotifyPropertyChanged("AllLogs");
            }

            // Observers are notified for every message, including PingReq and unknown ids.
            dm.UpdateObservers();
        }

        public void NotifyPropertyChangeForAllGridData()
        {
            // Raises one change per grid column that forwards to Device, for use after Device was
            // changed without going through the setters here.
            NotifyPropertyChanged("IPAddress");
            NotifyPropertyChanged("UrlAddress");
            NotifyPropertyChanged("HttpsPort");
            NotifyPropertyChanged("HttpPort");
            NotifyPropertyChanged("CompanyName");
            NotifyPropertyChanged("Location");
            NotifyPropertyChanged("IPAddressModeString");
            NotifyPropertyChanged("ProductName");
            NotifyPropertyChanged("OverallStateIcon16");
            NotifyPropertyChanged("SoftwareVersion");
            NotifyPropertyChanged("DeviceName");
            NotifyPropertyChanged("MacAddress");
            NotifyPropertyChanged("Action");
        }

        public AdditionalData AddData
        {
            // There is no setter. addData is replaced only by the copy constructor.
            get { return addData; }
        }

        #region NetworkDeviceObject bindings into the UND

        public string Gateway
        {
            get { return Device.Gateway; }
            set
            {
                // Unlike most forwarded setters, a changed gateway also redisplays the selected
                // device.
                if (value != Device.Gateway)
                {
                    Device.Gateway = value;
                    NotifyPropertyChanged("Gateway");
                    refreshPropertyGrid();
                }
            }
        }

        public Dictionary<string, FileData> Files
        {
            get
            {
                return addData.Files;
            }
            set
            {
                // Compares references, so assigning a different dictionary with the same content
                // still raises the change.
                if (value != addData.Files)
                {
                    addData.Files = value;
                    NotifyPropertyChanged("Files");
                }
            }
        }

        public List<string> ConfigFiles
        {
            get
            {
                return addData.ConfigFiles;
            }
            set
            {
                if (value != addData.ConfigFiles)
                {
                    addData.ConfigFiles = value;
                    NotifyPropertyChanged("ConfigFiles");
                }
            }
        }

        public bool BootConfigOk
        {
            get
            {
                // True only when the config file list exists and holds an entry equal to "boot".
                // Lists are compared with string equality, so "Boot" does not count.
                return (addData != null && addData.ConfigFiles != null && addData.ConfigFiles.Contains("boot"));
            }
        }



        /// <summary>
        /// Starts as OK. A false-going LoginState sets it to AUTH_FAILED, and only an explicit
        /// assignment sets it back.
        /// </summary>
        EaspErrors _errorState = EaspErrors.OK;

        public EaspErrors EaspError
        {
            get
            {
                return _errorState;
            }
            set
            {
                // HttpSetIpPossible depends on this value, so a change also refreshes the overall
                // state.
                if (value != _errorState)
                {
                    _errorState = value;
                    NotifyPropertyChanged("EaspError");
                    NotifyOverallState();
                }
            }
        }

        public string EaspErrorString
        {
            get
            {
                // Localized text for the current error, read on each access.
                return StringTable.GetStringForEnum(EaspError);
            }
        }

        public string DeviceName
        {
            get
            {
                return Device.DeviceName;
            }
            set
            {
                if (value != Device.DeviceName)
                {
                    Device.DeviceName = value;
                    NotifyPropertyChanged("DeviceName");
                }
            }
        }

        public string ProductID
        {
            get
            {
                return Device.ProductID;
            }
            set
            {
                if (value != Device.ProductID)
                {
                    Device.ProductID = value;
                    NotifyPropertyChanged("ProductID");
                }
            }
        }

        public string SubnetMask
        {
            get
            {
                return Device.SubnetMask;
            }
            set
            {
                if (value != Device.SubnetMask)
                {
                    Device.SubnetMask = value;
                    NotifyPropertyChanged("SubnetMask");
                }
            }
        }

        /// <summary>
        /// Formats as [Nd ]HH:MM:SS.mmm, with the day part only when at least one day has passed.
        /// For example, 1 day, 2 h, 3 min, 4 s and 5 ms gives "1d 02:03:04.005", and 2 min 5 s
        /// gives "00:02:05.000".
        /// </summary>
        public string FormatTimeSpam(TimeSpan span)
        {
            string dayToSpamFormat = String.Empty;

            if (span.Days > 0)
            {
                dayToSpamFormat = span.Days.ToString("0") + "d ";
            }
            // Hours come from TimeSpan.Hours, so they never exceed 23; whole days go into the
            // prefix.
            return dayToSpamFormat + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + "." + span.Milliseconds.ToString("000");
        }

        public long UpTime
        {
            get 
            { 
                return Device.UpTime; 
            }
            set
            {
                // Stored without a change notification, so SysUpTime is not refreshed by this
                // setter.
                Device.UpTime = value;
            }
        }

        public string SysUpTime
        {
            // uptime value is in hundredths of a second
            get
            {
                // One hundredth of a second is 100,000 ticks of 100 ns, hence the factor 1000 *
                // 100. For example, UpTime 360000 gives 3600 s and "01:00:00.000", and UpTime
                // 9000000 gives "1d 01:00:00.000".
                TimeSpan timeSpan = new TimeSpan(this.UpTime * 1000 * 100);
                return FormatTimeSpam(timeSpan);
            }
        }

        public string IPAddress
        {
            get
            {
                return Device.IPAddress;
            }
            set
            {
                if (value != Device.IPAddress)
                {
                    Device.IPAddress = value;
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }

        public string IPAddressPort
        {
            get
            {
                // The port is left out only for the default HTTPS port 443. For example, port 8443
                // gives the address followed by ":8443".
                if (HttpsPort == 443)
                    return Device.IPAddress;

                return Device.IPAddress + ":" + HttpsPort;
            }
        }

        public int HttpsPort
        {
            get
            {
                return Device.HttpsPort;
            }
            set
            {
                // Both port setters notify on every assignment, even when the value is unchanged.
                Device.HttpsPort = value;
                NotifyPropertyChanged("HttpsPort");
            }
        }

        public int HttpPort
        {
            get
            {
                return Device.HttpPort;
            }
            set
            {
                Device.HttpPort = value;
                NotifyPropertyChanged("HttpPort");
            }
        }

        public void SetIpAddress(string ip)
        {
            // The manager performs the IP change for this row.
            dm.SetIP(this, ip);
        }

        public string oldIPAddress
        {
            get;
            set;
        }

        public string UrlName
        {
            get;
            set;
        }

        public string UrlAddress
        {
            get
            {
                return Device.UrlAddress;
            }
            set
            {
                if (value != Device.UrlAddress)
                {
                    Device.UrlAddress = value;
                    NotifyPropertyChanged("UrlAddress");
                }
            }
        }

        public string IFtype
        {
            get;
            set;
        }


        public bool IsIpSetPossible
        {
            get
            {
                // IFtype is a string; only the exact value "0" blocks IP setting, and any other
                // value, including null, allows it.
                return (IFtype != "0");
            }
        }


        //*************************************************************
        /// <summary>
        /// What the device calls the company (returned by the device).
        /// </summary>
        public string CompanyName
        {
            get
            {
                return Device.CompanyName;
            }
            set
            {
                if (value != Device.CompanyName)
                {
                    Device.CompanyName = value;
                    NotifyPropertyChanged("CompanyName");
                }
            }
        }

        /// <summary>
        /// This is a special translation required for tracking parameters against
        /// the given default values in the depreciated application.  Once transition
        /// is successful, this can be eliminated
        /// </summary>
        public string CompanyString
        {
            get
            {
                // Only the placeholder company name is translated, falling back to the id itself.
                // Real names are returned unchanged.
                if (Device.CompanyName == "_Company_Unknown")
                    return StringTable.GetStringOtherwiseId(Device.CompanyName);

                return Device.CompanyName;
            }
        }

        /// <summary>
        /// Forces Location not to be "" since some data structures have a hard
        /// time managing this case.
        /// </summary>
        public string Location_Gui
        {
            get
            {
                // An empty location is shown as the placeholder. A null location is returned as
                // null.
                if (Location == "")
                    return "_Location_Unknown";

                return Location;
            }
            set
            {
                // The check compares the raw value. Setting "" while the placeholder is already
                // stored still counts as a change and notifies again.
                if (value != Device.Location)
                {
                    // Empty input is stored as the placeholder, so Device.Location never becomes
                    // "" through this setter.
                    if (value == "")
                        Device.Location = "_Location_Unknown";
                    else
                        Device.Location = value;

                    NotifyPropertyChanged("Location");
                }
            }
        }

        /// <summary>
        /// Main entry for Location Name on the device
        /// </summary>
        public string Location
        {
            get
            {
                return Device.Location;
            }
            set
            {
                if (value != Device.Location)
                {
                    Device.Location = value;
                    NotifyPropertyChanged("Location");
                }
            }
        }

        /// <summary>
        /// This is a special translation required for tracking parameters against
        /// the given default values in the depreciated application.  Once transition
        /// is successful, this can be eliminated
        /// </summary>
        public string LocationString
        {
            get
            {
                // Translates only the placeholder, in the same way as CompanyString.
                if (Device.Location == "_Location_Unknown")
                    return StringTable.GetStringOtherwiseId(Device.Location);

                return Device.Location;
            }
        }

        public string LocationSplit
        {
            get
            {
                // Returns the text before the first comma, trimmed. "Hall A, Floor 2" gives "Hall
                // A", a location without a comma is returned trimmed, and a null location gives
                // "".
                if (Location_Gui != null)
                {
                    var locationSplit = Location_Gui.Split(new char[] { ',' });

                    return CleanString(locationSplit[0]);
                }
                return "";
            }
        }

        protected static string CleanString(string parameter)
        {
            // Null becomes an empty string before trimming.
            return (parameter ?? string.Empty).Trim();
        }
        
        #endregion

        #region NetworkDeviceObject bindings into the UND

        public bool IPAddressEnable
        {
            get
            {
                // The address is editable only when the device uses a static address.
                if (IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.STATIC)
                {
                    return true;
                }
                return false;
            }
        }

        public bool PingDevice
        {
            get
            {
                return Device.PingDevice;
            }
            set
            {
                if (value != Device.PingDevice)
                {
                    Device.PingDevice = value;
                    NotifyPropertyChanged("PingDevice");
                }
            }
        }

        public bool EaspRequest
        {
            get
            {
                return Device.EaspRequest;
            }
            set
            {
                if (value != Device.EaspRequest)
                {
                    Device.EaspRequest = value;
                    NotifyPropertyChanged("EaspRequest");
                }
            }
        }

        public string TargetIP
        {
            get
            {
                return Device.TargetIP;
            }
            set
            {
                if (value != Device.TargetIP)
                {
                    Device.TargetIP = value;
                    NotifyPropertyChanged("TargetIP");
                }
            }
        }

        public string TargetPassword
        {
            get
            {
                return Device.TargetPassword;
            }
            set
            {
                if (value != Device.TargetPassword)
                {
                    Device.TargetPassword = value;
                    NotifyPropertyChanged("TargetPassword");
                }
            }
        }

        public NetworkDeviceObject.IPAddressModeEnum IPAddressMode
        {
            get
            {
                return Device.IPAddressMode;
            }
            set
            {
                if (value != Device.IPAddressMode)
                {
                    Device.IPAddressMode = value;
                    // IPAddressEnable is derived from the mode, so it is announced together with
                    // it.
                    NotifyPropertyChanged("IPAddressMode");
                    NotifyPropertyChanged("IPAddressEnable");
                }
            }
        }

        public string IPAddressModeString
        {
            get
            {
                return StringTable.GetStringForEnum(this.IPAddressMode);
            }
        }

        public string MacAddress
        {
            get
            {
                return Device.MacAddress;
            }
            set
            {
                if (value != Device.MacAddress)
                {
                    // The stored value is upper-cased, but the change test uses the input as
                    // given. Lower-case input that matches ignoring case is therefore written and
                    // announced again.
                    Device.MacAddress = value.ToUpper();
                    NotifyPropertyChanged("MacAddress");
                }
            }
        }

        public string Password
        {
            get
            {
                return Device.Password;
            }
            set
            {
                if (value != Device.Password)
                {
                    Device.Password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        public bool DiscoveredState
        {
            get
            {
                return Device.DiscoveredState;
            }
            set
            {
                // Discovery feeds OverallState, so any change also refreshes the derived columns
                // and the selected device.
                if (value != Device.DiscoveredState)
                {
                    Device.DiscoveredState = value;
                    NotifyOverallState();
                    NotifyPropertyChanged("DiscoveryState");
                }
            }
        }

        public bool MulticastSetIpPossible
        {
            get
            {
                return _multicastSetIpPossible;
            }

            set
            {
                // No property change is raised for the flag itself, only the overall-state
                // notifications.
                if (value != _multicastSetIpPossible)
                {
                    _multicastSetIpPossible = value;
                    NotifyOverallState();
                }
            }
        }


        public bool HttpSetIpPossible
        {
            get
            {
                // LoginState is already false for an ambiguous IP. HTTPS IP setting therefore
                // needs a login on a unique IP and no EASP error.
                bool status = 
                  LoginState
                    &&
                    (EaspError == EaspErrors.OK);
                
                return status;
            }
        }

        public string StingSetIpPossible
        {
            get
            {
                string str;

                // Names the paths usable for setting the IP. For example, a login with no error
                // plus a multicast offer gives "HTTPS & MULTICAST", and neither path gives the
                // localized NoIPSetPossible text.
                if (HttpSetIpPossible && MulticastSetIpPossible)
                    str = "HTTPS & MULTICAST";
                else if (HttpSetIpPossible)
                    str = "HTTPS";
                else if (MulticastSetIpPossible)
                    str = "MULTICAST";
                else
                    str = StringTable.GetString("NoIPSetPossible");

                return str;
            }
        }

        public bool PingState
        {
            get
            {
                return Device.PingState;
            }
            set
            {
                // Changes are ignored while the IP is ambiguous, so a ping result cannot mark such
                // a device pingable.
                if ((IsAmbiguousIP == false) && (value != Device.PingState))
                {
                    Device.PingState = value;
                    NotifyOverallState();
                    NotifyPropertyChanged("PingState");

                    if (value == true)
                    {
                        Device.PingState = value;
                    }
                }
            }
        }

        /// <summary>
        /// Created on the first WriteData call and reused afterwards with new old data.
        /// </summary>
        IPSettingsFSM fsmIPSet = null;

        public IPSetStatus IPSetState
        {
            get
            {
                return AddData.IPSetState;
            }
            private set
            {
                // The IP-set status lives in the additional data. A change refreshes the
                // overall-state columns.
                if (value != AddData.IPSetState)
                {
                    AddData.IPSetState = value;
                    NotifyOverallState();
                }
            }
        }

        public void UpdateIpSetState(IPSetStatus action, ActionState actionState)
        {
            bool change = false;

            // The change test runs before the assignments below; comparing afterwards would always
            // find them equal.
            if (Action != action.ToString() || State != actionState.ToString())
            {
                change = true;
            }

            // While the IP is ambiguous the selected device is redisplayed on every call, whether
            // or not anything changed.
            if (IsAmbiguousIP == true)
            {
                refreshPropertyGrid();
            }

            // IPSetState is assigned before Action and State. The Action setter also raises the
            // overall-state notifications when it changes.
            IPSetState = action;
            Action = action.ToString();
            State = actionState.ToString();

            if (change == true)
            {
                TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, Action, "Result:" + State, LogKey.KeyID(Device.Id));
                refreshPropertyGrid();
            }
        }

        private void NotifyOverallState()
        {
            // MulticastSetIpPossible is not a Device parameter but has to be  
            // handled in the xNetwork to get the right OVERALL state

            NotifyPropertyChanged("OverallState");
            // Both icon sizes are derived from OverallState, so they are announced along with it.
            NotifyPropertyChanged("OverallStateIcon16");
            NotifyPropertyChanged("OverallStateIcon");

            // Redisplays the selected device after every overall-state change, on top of the grid
            // notifications.
            refreshPropertyGrid();
        }

        public bool LoginState
        {
            get
            {
                // An ambiguous IP hides a stored login without clearing it on Device.
                return (Device.LoginState && (IsAmbiguousIP == false));
            }
            set
            {
                // With an ambiguous IP any assignment becomes false, so only a drop from true to
                // false can take effect.
                if (IsAmbiguousIP == true)      // Login only possible if IP is NOT ambiguous
                {
                    value = false;
                }

                if (value != Device.LoginState)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.DEBUG, "LoginState", value.ToString(), LogKey.KeyID(Device.Id));
                    Device.LoginState = value;
                    if (value == false)
                    {
                        // Every transition to logged-out, including one caused by a failed ping or
                        // a reboot, records AUTH_FAILED, which also blocks HttpSetIpPossible.
                        this.EaspError = EaspErrors.AUTH_FAILED;
                    }
                    NotifyOverallState();
                    NotifyPropertyChanged("LoginState");
                }
            }
        }

        bool _isAmbiguousIP = false;

        public bool IsAmbiguousIP
        {
            get
            {
                return _isAmbiguousIP;
            }
            set
            {
                // When the flag turns on, login and ping are cleared before the field is stored.
                // The PingState setter ignores changes while the field is already true, so storing
                // it first would leave PingState set.
                if (value != _isAmbiguousIP)
                {
                    // Loginstate and Pingstate can't work with ambiguous IP's.
                    // Therefore set Login- and PingState to FALSE and do not allow to set it to TRUE.
                    // Don't notify state change here, because a notify is done later with IP's property state.
                    if (value == true)
                    {
                        LoginState = false;
                        PingState = false;
                    }

                }
                // Assigned on every call, even when unchanged.
                _isAmbiguousIP = value;
            }
        }

        public string PasswordStateString
        {
            get
            {
                // Localized text for the password state held on Device.
                return StringTable.GetStringForEnum(Device.PasswordState);
            }
        }

        public OverallStateEnum OverallState
        {
            get
            {
                OverallStateEnum state = OverallStateEnum.UNDEFINED;

                // Devices outside EASP are either EASP_OFF, when multicast IP setting is offered,
                // or OFFLINE.
                if (EaspRequest == false)
                {
                    if (MulticastSetIpPossible == true)
                    {
                        state = OverallStateEnum.EASP_OFF;
                    }
                    else
                    {
                        state = OverallStateEnum.OFFLINE;
                    }
                }
                else
                {
                    // found by EASP
                    if (HttpSetIpPossible && MulticastSetIpPossible)
                    {
                        state = OverallStateEnum.MANAGED;
                    }

                    else if (HttpSetIpPossible)
                    {
                        state = OverallStateEnum.MANAGED;
                    }

                    else if (LoginState)
                    {
                        state = OverallStateEnum.MANAGEABLE_OLD_FW;
                    }

                    else if (PingState)
                    {
                        state = OverallStateEnum.MANAGEABLE_WRONG_PWD;
                    }

                    else if (MulticastSetIpPossible)
                    {
                        state = OverallStateEnum.MANAGEABLE_WRONG_IP;
                    }

                    else if (DiscoveredState)
                    {
                        state = OverallStateEnum.DISCOVERED;
                    }

                    else if (Device.PasswordState == PasswordStates.VALID)
                    {
                        state = OverallStateEnum.KONFIGURED;
                    }

                    else
                    {
                        state = OverallStateEnum.OFFLINE;
                    }
                }
                return state;
            }
        }

        public string GetIconNameForOverallState()
        {
            string icon;

            // UNDEFINED, OFFLINE and any unlisted state share the error icon. The file names are
            // relative paths passed to ImageResource.
            switch (OverallState)
            {
                case OverallStateEnum.UNDEFINED:
                    icon = "images/error.ico";
                    break;

                case OverallStateEnum.DISCOVERED:
                    icon = "images/nav_up_red.ico";
                    break;

                case OverallStateEnum.OFFLINE:
                    icon = "images/error.ico";
                    break;

                case OverallStateEnum.KONFIGURED:
                    icon = "images/nav_up_yellow.ico";
                    break;

                case OverallStateEnum.MANAGED:
                    icon = "images/nav_up_green.ico";
                    break;

                case OverallStateEnum.MANAGEABLE_OLD_FW:
                    icon = "images/nav_down_left_green.ico";
                    break;

                case OverallStateEnum.MANAGEABLE_WRONG_PWD:
                    icon = "images/nav_left_yellow.ico";
                    break;

                case OverallStateEnum.MANAGEABLE_WRONG_IP:
                    icon = "images/nav_down_left_yellow.ico";
                    break;

                case OverallStateEnum.EASP_OFF:
                    icon = "images/nav_down_left_gray.ico";
                    break;

                default:
                    icon = "images/error.ico";
                    break;


            }
            return icon;
        }

        public string OverallState_str
        {
            get
            {
                string state;

                // Each state gets a digit prefix, so sorting the strings orders states from
                // "0_easpoff" up to "8_mang". Unlisted states sort with EASP_OFF.
                switch (OverallState)
                {
                    case OverallStateEnum.UNDEFINED:
                        state = "1_undef";
                        break;

                    case OverallStateEnum.DISCOVERED:
                        state = "3_dis";
                        break;

                    case OverallStateEnum.OFFLINE:
                        state = "2_off";
                        break;

                    case OverallStateEnum.KONFIGURED:
                        state = "6_upy";
                        break;

                    case OverallStateEnum.MANAGED:
                        state = "8_mang";
                        break;

                    case OverallStateEnum.MANAGEABLE_OLD_FW:
                        state = "7_downg";
                        break;

                    case OverallStateEnum.MANAGEABLE_WRONG_PWD:
                        state = "5_lefty";
                        break;

                    case OverallStateEnum.MANAGEABLE_WRONG_IP:
                        state = "4_downy";
                        break;

                    case OverallStateEnum.EASP_OFF:
                        state = "0_easpoff";
                        break;

                    default:
                        state = "0_easpoff";
                        break;


                }
                return state;
            }
        }

        public Icon OverallStateIcon16
        {
            get
            {
                string icon = GetIconNameForOverallState();
                // The icon is looked up again on every read, with no caching here.
                return ImageResource.GetIcon16(icon);
            }
        }

        public Icon OverallStateIcon
        {
            get
            {
                string icon = GetIconNameForOverallState();
                return (ImageResource.GetIcon(icon));
            }
        }

        //****************************************************
        //defer additonal properties to the Extention managedDevice...
        public string ProductName
        {
            get
            {
                // Rows without a managed extension show an empty product name, so Photo and the
                // grouping levels fall back to their handling of "".
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.ManagedDeviceObjectExtention.ProductName;
            }
            set
            {
                // Without a managed extension the assignment is dropped and only an error is
                // logged.
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set product name with no managed extention",LogKey.KeyID(Device.Id));
                    return;
                }
                if (value != Device.ManagedDeviceObjectExtention.ProductName)
                {
                    Device.ManagedDeviceObjectExtention.ProductName = value;
                    NotifyPropertyChanged("ProductName");
                }
            }
        }

        public string SoftwareVersion
        {
            get
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.ManagedDeviceObjectExtention.SoftwareVersion;
            }
            set
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set product name with no managed extention",LogKey.KeyID(Device.Id));
                    return;
                }
                if (value != Device.ManagedDeviceObjectExtention.SoftwareVersion)
                {
                    Device.ManagedDeviceObjectExtention.SoftwareVersion = value;
                    NotifyPropertyChanged("SoftwareVersion");
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.ManagedDeviceObjectExtention.SerialNumber;
            }
            set
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set product name with no managed extention",LogKey.KeyID(Device.Id));
                    return;
                }
                if (value != Device.ManagedDeviceObjectExtention.SerialNumber)
                {
                    Device.ManagedDeviceObjectExtention.SerialNumber = value;
                    NotifyPropertyChanged("SerialNumber");
                    // After the grid notification, the serial handler (the manager's, when set by
                    // the constructor) is also told of the new number.
                    OnSerialNumberChanged(value);
                }
            }
        }
        #endregion

        #region bootp bindings
        //defer additonal properties to the bootp extention...
        public string BootpDeviceName
        {
            get
            {
                // Every bootp column is empty when the device has no bootp extension; only the
                // device name can be assigned.
                if (Device.BootpDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.BootpDeviceObjectExtention.DeviceName;
            }
            set
            {
                if (Device.BootpDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set with no bootp extention",LogKey.KeyID(Device.Id));
                    return;
                }
                if (value != Device.BootpDeviceObjectExtention.DeviceName)
                {
                    Device.BootpDeviceObjectExtention.DeviceName = value;
                    NotifyPropertyChanged("BootpDeviceName");
                }
            }
        }

        public string BootpIpAddress
        {
            get
            {
                if (Device.BootpDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.BootpDeviceObjectExtention.IpAddress;
            }
        }

        public string BootpMac
        {
            get
            {
                if (Device.BootpDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.BootpDeviceObjectExtention.Mac;
            }
        }

        public string BootpIgnore
        {
            get
            {
                if (Device.BootpDeviceObjectExtention == null)
                {
                    return "";
                }
                // Shows the localized Yes or No text instead of the boolean.
                return (Device.BootpDeviceObjectExtention.Ignored ? StringTable.GetString("Yes") : StringTable.GetString("No"));
            }
        }

        public string BootpCfFile
        {
            get
            {
                if (Device.BootpDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.BootpDeviceObjectExtention.BootFile;
            }
        }
        #endregion        

        public string Action
        {
            get
            {
                if (Device.ManagedDeviceObjectExtention != null)
                {
                    return Device.ManagedDeviceObjectExtention.Action;
                }
                return "";
            }
            set
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set product name with no managed extention",LogKey.KeyID(Device.Id));
                    return;
                }
                if (value != Device.ManagedDeviceObjectExtention.Action)
                {
                    // The overall state is re-announced along with Action. Action is also the
                    // column NotifyPropertyChangeForAllGridData refreshes.
                    Device.ManagedDeviceObjectExtention.Action = value;
                    NotifyPropertyChanged("Action");
                    NotifyOverallState();
                }
            }
        }

        public string State
        {
            get
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    return "";
                }
                return Device.ManagedDeviceObjectExtention.State;
            }
            set
            {
                if (Device.ManagedDeviceObjectExtention == null)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "try to set product name with no managed extention",LogKey.KeyID(Device.Id));
                    return;
                }
                // Stored only on the managed extension, so rows without one keep showing "".
                if (value != Device.ManagedDeviceObjectExtention.State)
                {
                    Device.ManagedDeviceObjectExtention.State = value;
                    NotifyPropertyChanged("Action");
                }
            }
        }



        /// <summary>
        /// Cached photo. Once loaded it is never reloaded, even if ProductName changes later.
        /// </summary>
        Image currentPhoto = null;

        // this constructs the product photo.  It uses the product name to figure out which file to load.
        // if no product image can be found, it loads an "Unknown.jpg" image.
        public Image Photo
        {
            get
            {
                if (currentPhoto == null)
                {
                    try
                    {
                        // The file name is the product name plus ".jpg" in the device image
                        // folder. DirectoryInfo is used only to get the full path.
                        var fi = new DirectoryInfo(AppPath.PathDeviceImages + Path.DirectorySeparatorChar + ProductName + ".jpg");

                        currentPhoto = Image.FromFile(fi.FullName);
                    }
                    catch (Exception)
                    {
                        // Any failure, such as a missing file or an empty product name, loads
                        // Unknown.jpg instead. If that file cannot be loaded either, the exception
                        // leaves the getter and nothing is cached.
                        var fi = new DirectoryInfo(AppPath.PathDeviceImages + Path.DirectorySeparatorChar + "Unknown.jpg");

                        currentPhoto = Image.FromFile(fi.FullName);
                    }
                }

                return currentPhoto;
            }
        }

        public string level1
        {
            get
            {
                // Reading this writes the placeholder into CompanyName when it is empty. That is a
                // real assignment, so it raises a CompanyName change from inside a getter.
                if (CompanyName == "")
                {
                    CompanyName = "_Company_Unknown";
                    return CompanyName;
                }
                return CompanyName;
            }
        }

        public string level2
        {
            get
            {
                // The middle two grouping levels come from the group info for the product name.
                // Level 2 takes that node's first level and level 3 its second.
                NodeInfo _nodeInfo = GroupInfo.GetNodeInfo(ProductName);
                return _nodeInfo.level1;
            }
        }

        public string level3
        {
            get
            {
                NodeInfo _nodeInfo = GroupInfo.GetNodeInfo(ProductName);
                return _nodeInfo.level2;
            }
        }

        public string level4
        {
            get
            {
                return ProductName;
            }
        }

        public RequestWrapperEasp Easp
        {
            get
            {
                // A new wrapper is built on each access, bound to this row and the manager's
                // delegate queue, so no request state carries over between accesses.
                return new RequestWrapperEasp(this, dm.DelegateQueue);
            }
        }


        public bool VerifyConnection()
        {
            if (Easp.VerifyConnection())
            {
                // Writes Device.LoginState directly, skipping the LoginState setter. A successful
                // check therefore raises no notification or log and ignores the ambiguous-IP rule.
                Device.LoginState = true;
                return true;
            }
            return false;
        }


        public void WriteData(UINetworkDevice oldData)
        {
            // The state machine is created once, with the first old data. Later calls may start a
            // new IP set only when it is back in Idle; otherwise the request is logged and
            // dropped.
            if (fsmIPSet == null)
                fsmIPSet = new IPSettingsFSM(this, oldData); // create fsm
            else
            {
                if (fsmIPSet.CurrentState != IPSettingsFSM.State.Idle)
                {
                    TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "IPSetState not Idle", LogKey.KeyID(Device.Id));
                    return;
                }
                else
                    fsmIPSet.OldData = oldData; // restore old data record
            }
            // Starts the IP set. Progress is reported through UpdateIpSetState.
            fsmIPSet.tevent(IPSettingsFSM.Evt.START_SET);
            return;
        }

        #region serialNR

        public void CheckAddNewSerialNr(string serial)
        {
            // The manager decides whether the serial number is new and how it relates to this row.
            dm.CheckAddNewSerialNr(serial, this);
        }

        public bool IsKnownSerialNr(string serial)
        {
            return dm.IsKnownSerialNr(serial);
        }
        #endregion

        public void OnNDEventQueue(NetworkDeviceObject ndo, string msg)
        {
            // Called by the wrapped device. It passes this row instead of the raw device, and does
            // nothing on a copy whose OnEventQueue is null.
            if (OnEventQueue != null)
            {
                OnEventQueue(this, msg);
            }
        }

        public void HandleNdEventQueue()
        {
            // Processes the device's queued events. Only a true result, as reported by the device,
            // triggers the Action column update.
            if (Device.HandleEventQueue())
            {
                NotifyPropertyChanged("Action");
            }
        }

        public void EnqueueEvent(DeviceEvent e)
        {
            // Queues the event on the device only; it is processed later by HandleNdEventQueue.
            Device.EnqueueEvent(e);
        }

        NetworkDeviceObject IINetworkDeviceBase.Device
        {
            // Explicit interface member that gives callers of the interface the same wrapped
            // device as the base class.
            get { return Device; }
        }
    }
}
