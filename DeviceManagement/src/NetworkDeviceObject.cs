using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using Translations; // for gettext
using static DeviceManagement.TalnoRex;

namespace DeviceManagement
{
	/// <summary>
	/// A network device. Network devices have DeviceObject extentions.
	/// </summary>
	public class NetworkDeviceObject : DeviceObject
	{ // a network device, can have other specific devices  
		public delegate void OnNDEventQueueType(NetworkDeviceObject o, string msg);
		public OnNDEventQueueType OnEventQueue;

		public enum IPAddressModeEnum
		{
			IP_UNDEFINED = 0,
			IP_STATIC = 1,
			IP_DYNAMIC=2,
			DO_NOTHING=3,
			// the names the other parts use for these modes
			IP_UNKNOWN = IP_UNDEFINED,
			STATIC = IP_STATIC,
			Static = IP_STATIC,
			DHCP = IP_DYNAMIC,
			BOOTP = 4
		}

		public enum DiscoveryType
		{
			NotDiscoverd = 1,
			ArtemDiscovery = 2,
			SnmpDiscovery = 3,
			// the names the other parts use for these results
			NOT_FOUND = NotDiscoverd,
			DIFFERENT_DEVICE = ArtemDiscovery
		}

		public enum ENDDataSrc
		{	// who is the origin of the data?
			discovery = 0, // fromm a new network discovery: authentication inforamtion may be not correct!
			server=1,	// from the server (probaby reliable authentication informaitonis available)
			database=2	// from a local database with old data
		};
		public ENDDataSrc deviceDataSrc = ENDDataSrc.discovery;
		
		// a progess bar from o to 100%
		private int actionPorgess;

		/// <summary>
		/// to the state machin: this if the default ctr for writing to a xml file!
		/// </summary>
		static string _DefaultConstructorState=TraceDeviceObject.TRACE_DEVICE;
		/// <summary>
		/// The parameterless constructor attaches a trace extension, by way of the string
		/// constructor, so an object created for XML writing already carries one.
		/// </summary>
		public NetworkDeviceObject():this(_DefaultConstructorState)
		{}

		Queue<DeviceEvent> events = new Queue<DeviceEvent>();
		
		// use the product ID to find out specific infomrations about the device and load additional dataobject
		string _ProductID = "";
		
		// user friendy specific properties for this device
		string _deviceName = "";
		string _IpAddress = "";
		int _HttpsPort = 443;
		int _HttpPort = 80;
		string _UrlAddress = "";
		string _CompanyName = "";
		string _Location = "";
		bool _PingDevice = true;
		bool _EaspRequest = true;

		// basic device level specific properties for all managed devices
		string _SubnetMask = "";
		IPAddressModeEnum _IpAddressMode;
		string _MacAddress = "";
		
		// default password is assigned by the product itself
		string _defaultPwd;
		string _password = "";
		
		string userName = "admin";
		string currentPassword = "";
		string currentIP = "";
		bool discovered;
		bool ping;
		bool login;
		string gateway = "0.0.0.0";
		PasswordStates passwordState;
		
		
		DiscoveryState artemDiscovery = new DiscoveryState();
		DiscoveryState snmpDiscovery = new DiscoveryState();
		
		// memento for chancel
		StateMemento _memento;
		
		// a device object can have extentions		
		Dictionary<string, List<DeviceObject>> _registeredObjects=new Dictionary<string, List<DeviceObject>>();
		
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_node">Device node of the xml document.</param>
		public NetworkDeviceObject(XmlNode _node)
		{ // this construcor is used from the server in the future
			// its used from the device manager
			// its used within the server to create the XML
			ReadDataFromXML(_node);
		}
		
		// needed for deep copies (while editing device configuration)
		public NetworkDeviceObject(NetworkDeviceObject objectToCopy)
		{
			// Copies values, not extensions: only the bootp extension object is shared by
			// reference. Managed and trace extensions are not carried over, so SerialNumber and
			// ProductName read empty on the copy.
			_deviceName = objectToCopy.DeviceName;
			_ProductID = objectToCopy.ProductID;
			_IpAddress = objectToCopy.IPAddress;
			_HttpPort = objectToCopy._HttpPort;
			_HttpsPort = objectToCopy._HttpsPort;
			_UrlAddress = objectToCopy.UrlAddress;
			_CompanyName = objectToCopy.CompanyName;
			_Location = objectToCopy.Location;
			_EaspRequest = objectToCopy.EaspRequest;
			_PingDevice = objectToCopy.PingDevice;
			_SubnetMask = objectToCopy.SubnetMask;
			_IpAddressMode = objectToCopy.IPAddressMode;
			_MacAddress = objectToCopy.MacAddress;
			_password = objectToCopy.Password;
			passwordState = objectToCopy.passwordState;
			
            userName = objectToCopy.UserName;
            TargetIP = objectToCopy.TargetIP;
            TargetPassword = objectToCopy.TargetPassword;
            gateway=objectToCopy.Gateway;

            DiscoveredState = objectToCopy.DiscoveredState;
            PingState = objectToCopy.PingState;
            LoginState = objectToCopy.LoginState;

            // Discovery states are merged into this object's own instances rather than shared, so
            // later changes to the source do not leak in.
            artemDiscovery.Update(objectToCopy.artemDiscovery);
            snmpDiscovery.Update(objectToCopy.snmpDiscovery);
			
			BootpDeviceObjectExtention = objectToCopy.BootpDeviceObjectExtention;
		}

		public void Update(NetworkDeviceObject no)
		{ // depending on the data source we have to decide what to update!
			// Server data replaces the MAC address and product data unconditionally. Discovery
			// data is merged selectively.
			if(no.deviceDataSrc == ENDDataSrc.server)
			{ // update from the Server in non browser scenarrios (e.g. wzard, siteVew)	
				UpdateFromServer(no);
				return;
			}
			UpdateByDiscovery(no);
		} // Update

		public void UpdateByDiscovery(NetworkDeviceObject no)
		{ // may be the returned NetworkDeviceObject configuration incomplete
			// NOTE: we do not have the password, so how can we read a configuration!
			// less infomation
			if(IsDiscoveredSince(LastDiscoveryTime.LastDiscoveryReq) == DiscoveryType.NotDiscoverd || no.snmpDiscovery.discovered == true)
			{ // discovery type is unknown, we assume its a new discovery
				// accepes mac address only from the disocvery
				_MacAddress = no.MacAddress;
				if(this.ManagedDeviceObjectExtention != null && no.ManagedDeviceObjectExtention != null)
				{
					ManagedDeviceObjectExtention.ProductName   = no.ManagedDeviceObjectExtention.ProductName;
					ManagedDeviceObjectExtention.SoftwareVersion = no.ManagedDeviceObjectExtention.SoftwareVersion;
				}
			}
			
			_deviceName = no.DeviceName;
			_IpAddress = no.IPAddress;
			_SubnetMask = no.SubnetMask;
			_IpAddressMode = no.IPAddressMode;
			// SerialNumber is only stored when a managed extension exists; otherwise the
			// assignment does nothing.
			this.SerialNumber = no.SerialNumber;
			
			this.artemDiscovery.Update(no.artemDiscovery);
			this.snmpDiscovery.Update(no.snmpDiscovery);
			
			// A zero uptime means it was not reported, so the stored value is kept.
			if(no.UpTime != 0)
				this.UpTime = no.UpTime;  
		} // UpdateByDiscovery
		
		public void UpdateFromServer(NetworkDeviceObject no)
		{ // by Update() this method was only called from the server
            _MacAddress = no.MacAddress;
			if(this.ManagedDeviceObjectExtention != null && no.ManagedDeviceObjectExtention != null)
			{
				ManagedDeviceObjectExtention.ProductName   = no.ManagedDeviceObjectExtention.ProductName;
				ManagedDeviceObjectExtention.SoftwareVersion = no.ManagedDeviceObjectExtention.SoftwareVersion;
                ManagedDeviceObjectExtention.TimestampOfLastDiscovery = no.ManagedDeviceObjectExtention.TimestampOfLastDiscovery;
			}
			_deviceName = no.DeviceName;
			_IpAddress = no.IPAddress;
			_SubnetMask = no.SubnetMask;
			_IpAddressMode = no.IPAddressMode;
			this.SerialNumber = no.SerialNumber;
			if(no.UpTime != 0)
				this.UpTime = no.UpTime;  
			
			// this seems not to be correct here
			this.PingState = no.PingState;
		} // UpdateFromServer
		
		void DbgMsg(string msg)
		{
			Log.Trace(LogSource.Debug, 5, "NetDev: " + SerialNumber + " " + msg);
		}
		// events
		// add at the end
		public void EnqueueEvent(DeviceEvent e)
		{
			// The handler is signalled only when the queue goes from empty to non-empty. Later
			// events ride on that one signal until HandleEventQueue or GetActionProgess drains the
			// queue. The handler is invoked outside the lock, so it may dequeue without blocking.
			bool start = false;
			lock(events)
			{
				if(events.Count == 0)
					start = true;
				events.Enqueue(e);
			}
			if(start && OnEventQueue!=null)
			{	// we need to signal that there is something to do in the queue
				OnEventQueue(this, "");
			}
		}
		// take from the start
		DeviceEvent DequeueEvent()
		{
			DeviceEvent e = null;
			lock(events)
			{
				if(events.Count>0)
					e = events.Dequeue();
			}
			return e;
		}
		
		/// <summary>
		/// Handles user interface updates received by events.
		/// </summary>
		/// <returns>True if deselect device in device list view.</returns>
		public bool HandleEventQueue()
		{
			DeviceEvent e;
			bool doDeselect = false;
			// Drains every pending event. Only the last progress value survives. Any event at all,
			// progress or not, makes the result true.
			while((e = DequeueEvent()) != null)
			{
				doDeselect = true;

				if(e is DeviceEventProgress)
				{
					 
					DeviceEventProgress p = (DeviceEventProgress)e;
					actionPorgess = p.progress;
				}
			}
            return doDeselect;
		}
		
		public int GetActionProgess()
		{ // read on demand
			DeviceEvent e;
			// Consumes the same queue as HandleEventQueue, so events read here are no longer seen
			// there. With no queued events, the last stored progress is returned.
			while((e = DequeueEvent()) != null)
			{
				if(e is DeviceEventProgress)
				{
					 
					DeviceEventProgress p = (DeviceEventProgress)e;
					actionPorgess = p.progress;
				}
			}
			return actionPorgess;
		}
		
		/// <summary>
		/// SoftwareVersion reads empty when either side lacks a managed extension. In that case a
		/// missing extension compares equal to an empty version.
		/// </summary>
		public bool ConfigChanged(NetworkDeviceObject device)
		{
			if(
				_IpAddressMode != device.IPAddressMode	||
				IPAddress != device.IPAddress			||
				HttpsPort != device.HttpsPort			||
				HttpPort != device.HttpPort				||
				UrlAddress != device.UrlAddress			||
				CompanyName != device.CompanyName		||
				Location != device.Location				||
				PingDevice != device.PingDevice			||
				EaspRequest != device.EaspRequest		||
				SubnetMask != device.SubnetMask 		||
				Gateway != device.Gateway				||
				MacAddress != device.MacAddress			||
				artemDiscovery.discovered != device.artemDiscovery.discovered ||
				snmpDiscovery.discovered != device.snmpDiscovery.discovered  ||
			    SoftwareVersion != device.SoftwareVersion)
			return true;
			
			return false;
		}

		public string Id
		{ // either we have a serial number or IPAddress
			get
			{
				// A device without a managed extension or serial number is identified by its IP
				// address.
				if (SerialNumber.Length > 0)
					return SerialNumber;
				return IPAddress;
			}
		}


        // to load data from xml file (from server)
        public override void ReadDataFromXML(XmlNode _node)
        {
            string pw="";
            foreach(XmlNode i in _node.ChildNodes) {
                if(i.Name == "DeviceName")
                    DeviceName = i.InnerText;
                if(i.Name == "ProductID") 
                    ProductID = i.InnerText;
                else if(i.Name == "IpAddress") 
                    IPAddress = i.InnerText;
                else if(i.Name == "HttpsPort") 
                    HttpsPort = GetIntValue (i.InnerText);
                else if(i.Name == "HttpPort") 
                    HttpPort = GetIntValue(i.InnerText);
                else if(i.Name == "UrlAddress")
                    UrlAddress = i.InnerText;
                else if(i.Name == "SubnetMask") 
                    SubnetMask = i.InnerText;
                else if(i.Name == "IpAddressMode")  
                    IPAddressMode = (IPAddressModeEnum) GetIntValue (i.InnerText);
                else if(i.Name == "MacAddress") 
                    MacAddress = i.InnerText;
                else if(i.Name == "Password") 
                    pw = i.InnerText;
                else if (i.Name == "UserName")
                    UserName = i.InnerText;
                else if (i.Name == "TargetIP")
                    TargetIP = i.InnerText;
                else if (i.Name == "TargetPassword")
                    TargetPassword = i.InnerText;
                else if (i.Name == "Gateway")
                    Gateway = i.InnerText;

                // informational data from server
                else if(i.Name == "CompanyName") 
                    CompanyName = i.InnerText;
                else if(i.Name == "Location") 
                    Location = i.InnerText;
                else if(i.Name == "PingDevice") 
                    PingDevice = System.Convert.ToBoolean(i.InnerText);
                else if(i.Name == "EaspRequest") 
                    EaspRequest = System.Convert.ToBoolean(i.InnerText);
                else if (i.Name == "DeviceData")
                {
                    // The "type" attribute picks the factory handler and the registration key. A
                    // DeviceData node without it throws here. An unknown type is skipped without
                    // error.
                    DeviceObject deviceObject = DeviceObjectFactory.createDeviceObject(i.Attributes["type"].Value);
                    if (deviceObject != null)
                    {
                        // The extension is registered before its own data is read. If
                        // AddDeviceExtention refuses it as a duplicate of a single-instance type,
                        // the new object still reads its data but is not kept.
                        AddDeviceExtention(i.Attributes["type"].Value, deviceObject);
                        deviceObject.ReadDataFromXML(i);
                    }
                }
            }
            // Password is assigned only after every child node has been read. Its setter compares
            // the value with DefaultPassword, which depends on ProductName from the managed
            // extension. That extension comes from a DeviceData node that may follow the Password
            // node, so assigning earlier could classify the password against the wrong default.
            Password = pw;
        }

        #region XML writing functions
        public void WriteNetworkDataToXML(XmlElement parent, 
										  XmlDocument xmlDoc)
		{
			AddXmlNode (parent, xmlDoc, "DeviceName", DeviceName);
			AddXmlNode (parent, xmlDoc, "ProductID", ProductID);
			AddXmlNode (parent, xmlDoc, "IpAddress", IPAddress);
			AddXmlNode (parent, xmlDoc, "HttpsPort", HttpsPort.ToString ());
			AddXmlNode (parent, xmlDoc, "HttpPort", HttpPort.ToString ());
			AddXmlNode (parent, xmlDoc, "UrlAddress",UrlAddress);
			AddXmlNode (parent, xmlDoc, "CompanyName",CompanyName);
			AddXmlNode (parent, xmlDoc, "Location",Location);
			AddXmlNode (parent, xmlDoc, "SubnetMask",SubnetMask);
			// The mode is written as its numeric value, matching the integer cast on read.
			AddXmlNode (parent, xmlDoc, "IpAddressMode",((int)IPAddressMode).ToString());
			AddXmlNode (parent, xmlDoc, "MacAddress", MacAddress);
			AddXmlNode (parent, xmlDoc, "Password", Password);
            AddXmlNode(parent, xmlDoc, "UserName",UserName);
            AddXmlNode(parent, xmlDoc, "TargetIP", TargetIP);
            AddXmlNode(parent, xmlDoc, "TargetPassword", TargetPassword);
            AddXmlNode(parent, xmlDoc, "Gateway", Gateway);
            AddXmlNode(parent, xmlDoc, "PingDevice", PingDevice.ToString());
            AddXmlNode(parent, xmlDoc, "EaspRequest", EaspRequest.ToString());
        }
		
		public override void WriteDataToXML(XmlElement parent, XmlDocument xmlDoc)
		{
			WriteNetworkDataToXML(parent, xmlDoc);
			
			XmlElement deviceData;
            XmlAttribute attr;
			// One DeviceData element is written per extension instance, with the type key as
			// attribute. ReadDataFromXML rebuilds them from that key. Null entries are skipped.
			foreach(KeyValuePair<string, List<DeviceObject>> keyValue in _registeredObjects)
			{
				foreach(DeviceObject deviceObject in keyValue.Value)
				{
					if(deviceObject != null)
					{
						deviceData = xmlDoc.CreateElement("DeviceData");
						parent.AppendChild(deviceData);
						attr = xmlDoc.CreateAttribute("type");
						attr.Value = keyValue.Key;
						deviceData.Attributes.Append(attr);
						
						deviceObject.WriteDataToXML(deviceData, xmlDoc);
					}
				}
			}
		}
		
        #endregion

		/// <summary>
		///  called after processing discovery response XML doc
		/// </summary>
		/// <param name="_snmp">True if snmp discovery method else false.</param>
		public void SetDiscovered(bool _snmp) {
			if(_snmp) {
				System.Diagnostics.Trace.TraceInformation("\nSetDiscovered snmp");
				snmpDiscovery.SetIsDiscoverd();
			} else {
				System.Diagnostics.Trace.TraceInformation("\nSetDiscovered artem");
				artemDiscovery.SetIsDiscoverd();
			}
			

		}
		/// <summary>
		/// Checks whether device is a result of our lastest discovery. At that time this copy 
		/// in the database was no from discovery. Right for vm interfaces.
		/// </summary>
		/// <param name="lastDiscoveryRequestTime">Time of discovery.</param>
		public DiscoveryType IsDiscoveredSince(DateTime lastDiscoveryRequestTime) {
			// SNMP takes precedence over artem. The time comparison is strict, so a discovery
			// stamped exactly at the request time counts as not discovered.
			DiscoveryType isDiscovedSince = DiscoveryType.NotDiscoverd;
			if(snmpDiscovery.discovered &&
				snmpDiscovery.lastDiscoveredTime >
				lastDiscoveryRequestTime)
				isDiscovedSince = DiscoveryType.SnmpDiscovery;
			else if(artemDiscovery.discovered  &&
				artemDiscovery.lastDiscoveredTime >
				lastDiscoveryRequestTime)
				isDiscovedSince = DiscoveryType.ArtemDiscovery;

			return isDiscovedSince;
		}

		public string LastDiscovery {
			get {
				string lstStr = "";
				// SNMP is shown in preference to artem. Only the time of day is shown, without the
				// date.
				if(snmpDiscovery.discovered)
					lstStr = snmpDiscovery.lastDiscoveredTime.ToLongTimeString();
				else if (artemDiscovery.discovered) {
					lstStr = artemDiscovery.lastDiscoveredTime.ToLongTimeString()
						+ " (artem)";
				} else {
					lstStr = Translations.StringTable.GetString("NotDiscoverd");
				}
				return lstStr;
			}
		}
		
		#region properties
		// device level properties
		public string UserName
		{
			get { return userName; }
			set {
				userName = CleanString(value);
			}
		}

        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                _deviceName = CleanString(value);
            }
        }
		
		public string Gateway
		{
			get { return gateway; }
			set {
				gateway = value;
			}
		}
		
		public string IPAddress
		{
			get { return _IpAddress; }
			set
			{
				_IpAddress = CleanString(value);
			}
		}
		
		public int HttpsPort
		{
			get { return _HttpsPort; }
			set
			{ _HttpsPort = value; }
		}
		
		public int HttpPort
		{
			get { return _HttpPort; }
			set
			{ _HttpPort = value; }
		}
		public string UrlAddress
		{
			get 
			{ 
				if(_UrlAddress=="")
					return _UrlAddress;
				return _UrlAddress; 
			}
			set
			{
				_UrlAddress = CleanString(value);
			}
		}
		public string CompanyName
		{
			get { 
				// Reading an empty company name stores the placeholder permanently. After that,
				// ConfigChanged and the XML output see the placeholder rather than an empty
				// string.
				if(_CompanyName == "") 
					_CompanyName = "_Company_Unknown";
				return _CompanyName; }
			set
			{
				_CompanyName = CleanString(value);
			}
		}
		
		public string oldCompanyName { get; set;}  

		public string Location 
		{// is the custom define location description for the device
			get { return _Location; }
			set
			{
				if(value!=_Location)
				{
					_Location = CleanString(value);
				}
			}
		}
		
		public bool PingDevice
		{
			get { return _PingDevice; }
			set
			{
				_PingDevice = value;
			}
		}
		public bool EaspRequest
		{
			get { return _EaspRequest; }
			set
			{
				_EaspRequest = value;
			}
		}
		
		// more basic information
		
		public string SubnetMask
		{
			get { return _SubnetMask; }
			set
			{
				_SubnetMask = CleanString(value);
			}
		}
		public string MacAddress
		{
			get { return _MacAddress; }
			set
			{
				_MacAddress = CleanString(value);
			}
		}
		
		public IPAddressModeEnum IPAddressMode
		{
			get { return _IpAddressMode; }
			set { _IpAddressMode = value; }
		}

		public string Password
		{	
			get { return _password; }
			set { 
				_password = value; 
				// The state is derived on every assignment: empty gives UNDEFINED, equal to the
				// default gives STANDARD, anything else gives SAVE. Changing ProductName or
				// DefaultPassword afterwards does not re-derive it.
				if(Password == "") {
					passwordState = PasswordStates.UNDEFINED;
				} else {
					if(Password == DefaultPassword)
						passwordState = PasswordStates.STANDARD;
					else
						passwordState = PasswordStates.SAVE;
				}
			}
		}
		
		public string DefaultPassword
		{
			get {
				string pw;
				// Null, not empty, means no explicit default, so an assigned empty string
				// overrides the product default.
				if(_defaultPwd == null) {
					pw = GroupInfo.getDefaultPassword (ProductName);
				} else {
					pw = _defaultPwd;
				}
				return pw;
			}
			set { _defaultPwd = value; }
		}
		
		public string TargetIP
		{
			get { return currentIP; }
			set { currentIP = value; }
		}
		
		public string TargetPassword
		{
			get { return currentPassword; }
			set { currentPassword = value; }
		}
		
		public bool DiscoveredState
		{
			get{ return discovered;	}
			set{ discovered = value; }
		}
		  
		public bool PingState
		{
			get{ return ping; }
			set{ ping = value; }
		}
		
		public bool LoginState
		{
			get{ return login; }
			set{ login = value; }
		}

		public PasswordStates PasswordState
		{
			get{ return passwordState; }
		}
		
		public long UpTime { get; set; }

		/// <summary>
		/// Attaches one extension of the given type, if the factory knows it. Otherwise the device
		/// starts with no extensions.
		/// </summary>
		public NetworkDeviceObject(string id)
		{	// read it directly from a node
			DeviceObject deviceObject = DeviceObjectFactory.createDeviceObject(id);
			if (deviceObject != null)
                AddDeviceExtention(id, deviceObject);
		}
		/// <summary>
		/// defines editing reules for the device, i.e. especially which fields a required
		/// </summary>
		/// <returns></returns>
		protected override List<Check> CreateChecks()
		{
			List<Check> checks = base.CreateChecks();
			checks.Add(new SimpleCheck("DeviceName", 
			                           StringTable.GetString("FieldBlank"), 
			                           delegate { return (DeviceName.Length != 0); }));
			
			checks.Add(new RegexCheck("IPAddress", 
			                          StringTable.GetString("IpNotValid"), 
			                          RegExpIp));
			
			checks.Add(new RegexCheck("SubnetMask", 
			                          StringTable.GetString("IpNotValid"), 
			                          RegExpIp));

			// pw may be blank, because we assign a default pw later
			checks.Add(new SimpleCheck("Password", 
			                           StringTable.GetString("FieldBlank"), 
			                           delegate { return (true); }));
			
			checks.Add(new RegexCheck("TargetIP",
			                          StringTable.GetString("IpNotValid"), 
			                          RegExpIp));
			
			checks.Add(new RegexCheck("Gateway",
			                          StringTable.GetString("IpNotValid"), 
			                          RegExpIp));
			
			// Ports must lie in 1 to 65535.
			checks.Add(new SimpleCheck("HttpPort", 
			                           StringTable.GetString("PortNotValid"), 
			                           delegate { return HttpPort > 0 && HttpPort < 65536; }));
			
			checks.Add(new SimpleCheck("HttpsPort", 
			                           StringTable.GetString("PortNotValid"), 
			                           delegate { return HttpsPort > 0 && HttpsPort < 65536; }));
			
			return checks;
		}
		
		bool hasDeviceExtention(string id)
		{
			if(_registeredObjects.ContainsKey(id))
				return true;
			return false;
		}
		
		public List<TraceDeviceObject> TraceDeviceObjectExtention
		{
			get 
			{ 
				if(_registeredObjects.ContainsKey(TraceDeviceObject.TRACE_DEVICE))
				{
					List<TraceDeviceObject> tDevs = new List<TraceDeviceObject>();
					foreach(DeviceObject d in _registeredObjects[TraceDeviceObject.TRACE_DEVICE])
					{
						// An entry that is not a TraceDeviceObject is added as null.
						tDevs.Add(d as TraceDeviceObject);
					}
					return tDevs; 
				}
				return null;
			}
			set {
				// Replaces every trace extension with the given list. A null list throws after the
				// old list has already been cleared.
				_registeredObjects[TraceDeviceObject.TRACE_DEVICE] = new List<DeviceObject>();
				foreach(TraceDeviceObject t in value)
				{
					_registeredObjects[TraceDeviceObject.TRACE_DEVICE].Add(t);
				}
			}
		}
		
		string SoftwareVersion
		{
		 	get 
		 	{ 
				if(ManagedDeviceObjectExtention != null)
				 	return ManagedDeviceObjectExtention.SoftwareVersion;
		 		return ""; 
		 	}
		}
		
		public string SerialNumber
		{
			get { 
				
				if(ManagedDeviceObjectExtention != null)
					return ManagedDeviceObjectExtention.SerialNumber; 
				return ""; 
			}
			set
			{
				if(ManagedDeviceObjectExtention != null)
				{
					ManagedDeviceObjectExtention.SerialNumber = value;
				}
			}
		}


        public string ProductID
        {
            get 
            {
                // Spaces are replaced only when read. For example, "AB 12" is stored as is and
                // returned as "AB-12". XML output therefore writes the hyphenated form.
                Regex objSpace = new Regex(" ");
                return objSpace.Replace(_ProductID, "-");
            }
            set
            {
                if(value != _ProductID)
                {
                    _ProductID = value;
                }
            }
        }
		
		public string ProductName
		{
			get {
				if(ManagedDeviceObjectExtention != null)
					return ManagedDeviceObjectExtention.ProductName;
				return "";
			}
			set
			{
				// Without a managed extension, the product name has nowhere to be stored.
				if(ManagedDeviceObjectExtention == null)
					throw new NullReferenceException();
				if(value != ManagedDeviceObjectExtention.ProductName)
				{				
					ManagedDeviceObjectExtention.ProductName = value;
				}
			}
		}
        #endregion

        #region Accessor methods
        public ManagedDeviceObject ManagedDeviceObjectExtention
		{	// hides convert cast to generic extention DeviceObject
			get {
				if(_registeredObjects.ContainsKey(ManagedDeviceObject.MANAGED_DEVICE))
				{
					// Only the first managed extension is used even if more are registered.
					if(_registeredObjects[ManagedDeviceObject.MANAGED_DEVICE].Count > 1)
						Console.WriteLine("managed collection contains more than one element");
					foreach(ManagedDeviceObject managedDev in _registeredObjects[ManagedDeviceObject.MANAGED_DEVICE])
					{
						return managedDev;
					}
				}

				return null;
			}
            set
            {
                // Replaces any existing list, so at most one managed extension remains after
                // assignment.
                _registeredObjects[ManagedDeviceObject.MANAGED_DEVICE] = new List<DeviceObject>();
                _registeredObjects[ManagedDeviceObject.MANAGED_DEVICE].Add(value);
            }
		}

		
		public BootpDeviceObject BootpDeviceObjectExtention
		{
			get {
				if(_registeredObjects.ContainsKey(BootpDeviceObject.BOOTP_DEVICE))
				{
					if(_registeredObjects[BootpDeviceObject.BOOTP_DEVICE].Count > 1)
						Console.WriteLine("bootp collection contains more than one element");
					// there seems to be a bug in the the following line. When the call comes from the
					// Broadcast Bootp save operation with a permitted device then the _registeredObjects
					// may contain a gernaric DeviceObject with count zero 
					foreach(BootpDeviceObject bootpDev in _registeredObjects[BootpDeviceObject.BOOTP_DEVICE])
					{
						return bootpDev;
					}
				}

				return null;
			}
			set
			{ 
				if(value == null)
				{
					// Null removes only the first bootp entry and keeps the key, so the list may
					// stay registered with zero elements.
					if(_registeredObjects.ContainsKey(BootpDeviceObject.BOOTP_DEVICE) && _registeredObjects[BootpDeviceObject.BOOTP_DEVICE].Count >0)
						_registeredObjects[BootpDeviceObject.BOOTP_DEVICE].RemoveAt(0);
				}
				else
				{
					_registeredObjects[BootpDeviceObject.BOOTP_DEVICE] = new List<DeviceObject>();
					_registeredObjects[BootpDeviceObject.BOOTP_DEVICE].Add(value);
				}
			}
		}
		
		
		public bool AddDeviceExtention(string id, DeviceObject deviceObject)
		{
			// add an extention to this device
			if(hasDeviceExtention(id) && deviceObject.MaximalContainerCount() == 1)
				return false;
			
			if(!hasDeviceExtention(id))
			{
				_registeredObjects[id] = new List<DeviceObject>();
			}
			_registeredObjects[id].Add(deviceObject);
			return true;
		}
        #endregion

        public bool IsSameDevice(NetworkDeviceObject networkObject)
		{ // check if this device matches the arg device
			// ID is either serial number or ipAddress
			bool retval = false;
			
			// If the serial numbers are both not null
			if(SerialNumber.Length>0 && networkObject.SerialNumber.Length > 0) {
				if(SerialNumber == networkObject.SerialNumber)
					retval = true;
			} else if(UrlAddress.Length > 0 && networkObject.UrlAddress.Length > 0) {
				if(UrlAddress == networkObject.UrlAddress)
					retval = true;
			} else if(IPAddress == networkObject.IPAddress) {
				retval = true;
			}
			
			// Id ignores the URL step, so this comparison only traces the cases where the two
			// rules disagree. The result is not affected.
			bool testVal = Id == networkObject.Id;
			if(testVal != retval) System.Diagnostics.Trace.TraceInformation("testval != retval)");
			
			return retval;
		}

		#region Edit
		// memento for chancel
		public void BeginEdit()
		{ // save the states for undo/cancell operation
			// A second BeginEdit keeps the first snapshot, so CancelEdit restores the state from
			// the start of the outermost edit.
			if(_memento != null)
				return;
			
			_memento = new StateMemento();
			_memento.BeginEdit(this);		
		}
		
		public bool HasDataChanged()
		{ // check if the data has changeg, if so we nead to send it to the server
			return _memento.HasDataChanged(this);
		}
		public void CancelEdit()
		{ //cancel edit and set back to the memento saved before
			// Cancel without a prior BeginEdit does nothing.
			if(_memento == null)
				return;
			
			_memento.CancelEdit(this);
			_memento = null;
		}
		
		public void EndEdit()
		{ // end the edit session and clean up
			// Discards the snapshot without restoring, which keeps the edited values.
			_memento = null;
		}

		#endregion
		
		public override string ToString()
		{
			string retval = "NetworkDeviceObject: ";
			retval += " SerialNumber " + SerialNumber;
			retval += " ID " + Id;
			retval += " ProductName " + ProductName;
			retval += " MacAddress " + MacAddress;
			retval += " _deviceName " + _deviceName;
			retval += " _IpAddress " + _IpAddress;
			retval += " _UrlAddress " + _UrlAddress;
			retval += " _CompanyName " + _CompanyName;
			retval += " _Location " + _Location;
			return retval;
		}
	} // NetworkDeviceObject
	/// <summary>
	/// Maps an extension type id to the handler that builds it. The map is static and shared by
	/// every device; registerDeviceObject uses Dictionary.Add, so registering the same id twice
	/// throws.
	/// </summary>
	internal static class DeviceObjectFactory
	{
		static Dictionary<string, CreateDeviceHandler> _registeredObjects = new Dictionary<string, CreateDeviceHandler>();
		
		public static void registerDeviceObject(string id, CreateDeviceHandler handler)
		{
			_registeredObjects.Add(id, handler);
		}
		
		/// <summary>
		/// Returns null for an id with no registered handler. Callers skip the extension in that
		/// case.
		/// </summary>
		public static DeviceObject createDeviceObject(string id) 
		{
			if(_registeredObjects.ContainsKey(id))
				return _registeredObjects[id]();
			return null;
		}
		
		static DeviceObjectFactory()
		{ 	// deviceObjects must register 
			string dummy1 = ManagedDeviceObject.MANAGED_DEVICE;
			string dummy2 = BootpDeviceObject.BOOTP_DEVICE;
			string dummy3 = TraceDeviceObject.TRACE_DEVICE;
		}
	}
}
