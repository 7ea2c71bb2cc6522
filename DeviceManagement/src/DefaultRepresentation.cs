/*
 * Holds the BOOTP settings of a device and the validation rules that go with them.
 * BootpDeviceObject stores addresses, name servers and boot options as strings, registers a
 * factory for itself under BOOTP_DEVICE when the type is first initialised, and reads or writes
 * its values as flat child elements of an XML node. Validation is rule-based: CreateChecks adds
 * Check objects to the inherited list, and RegexCheck tests a named property by reflection against
 * a pattern. DefaultRepresentation exposes a NetworkDeviceObject's own error reporting through
 * IDataErrorInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Xml;
using Translations;

namespace DeviceManagement
{
    /// <summary>
    /// Forwards every IDataErrorInfo member to the wrapped device, so all error text comes from
    /// NetworkDeviceObject.
    /// </summary>
    public class DefaultRepresentation : IDataErrorInfo
    {
        private NetworkDeviceObject _device;

        public DefaultRepresentation(NetworkDeviceObject device)
        {
            _device = device;
        }

        public NetworkDeviceObject Device
        {
            get { return _device; }
        }

        #region Implementation of IDataErrorInfo
        public string Error
        {
            get { return Device.Error; }
        }

        public bool IsValid
        {
            get { return Device.IsValid; }
        }

        public string this[string propertyName]
        {
            get { return Device[propertyName]; }
        }
        #endregion
    }

    public class BootpDeviceObject : DeviceObject
    {
        /// <summary>
        /// Edit state of an entry. It is copied by the copy constructor but is neither written to
        /// nor read from XML, so a loaded entry is DeviceUnchanged.
        /// </summary>
        public enum BootpDeviceType { DeviceUnchanged, DeviceEdit, DeviceDelete, DeviceAdd };

        #region Fields

        /// <summary>
        /// Factory key for this type; it is set in the static constructor just before being
        /// registered.
        /// </summary>
        public static readonly string BOOTP_DEVICE;

        private string deviceName = "";
        private string ipAddress = "";
        private string mac = "";
        private string _NetMask = "";
        private string _DomainName = "";
        private string _Dns1 = "";
        private string _Dns2 = "";
        private string _TimeServer = "";
        private string _SysLogHost = "";
        private string _BootFile = "";

        private bool _Ignored = false;
        private long _TimeOffset = 0;
        BootpDeviceType _Type = BootpDeviceType.DeviceUnchanged;

        #endregion

        #region Konstruktor
        public BootpDeviceObject()
        { }

        /// <summary>
        /// Copies every field, including Type, so the copy can be edited without touching the
        /// source; the string fields are immutable, so sharing them is enough.
        /// </summary>
        public BootpDeviceObject(BootpDeviceObject objectToCopy)
        {
            deviceName = objectToCopy.DeviceName;
            mac = objectToCopy.Mac;
            ipAddress = objectToCopy.IpAddress;
            _NetMask = objectToCopy.NetMask;
            _DomainName = objectToCopy.DomainName;
            _Dns1 = objectToCopy.Dns1;
            _Dns2 = objectToCopy.Dns2;
            _TimeServer = objectToCopy.TimeServer;
            _SysLogHost = objectToCopy.SysLogHost;
            _BootFile = objectToCopy.BootFile;
            _Ignored = objectToCopy.Ignored;
            _TimeOffset = objectToCopy.TimeOffset;
            _Type = objectToCopy.Type;
        }
        #endregion
        #region Static Constructors
        /// <summary>
        /// Runs once, before the first use of the type, so the factory entry for BOOTP_DEVICE
        /// exists only after something has touched BootpDeviceObject.
        /// </summary>
        static BootpDeviceObject()
        {
            BOOTP_DEVICE = "BOOTP_DEVICE";
            DeviceObjectFactory.registerDeviceObject(BOOTP_DEVICE, () => { return new BootpDeviceObject(); });
        }
        #endregion
        #region Properties
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }
        public string Mac
        {
            get { return mac; }
            set { mac = value; }
        }
        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }


        public string NetMask
        {
            get { return _NetMask; }
            set { _NetMask = value; }
        }
        /// <summary>
        /// This setter and the five after it route the value through CleanString; DeviceName, Mac,
        /// IpAddress and NetMask are stored as given.
        /// </summary>
        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = CleanString(value); }
        }
        public string Dns1
        {
            get { return _Dns1; }
            set { _Dns1 = CleanString(value); }
        }
        public string Dns2
        {
            get { return _Dns2; }
            set { _Dns2 = CleanString(value); }
        }
        public string TimeServer
        {
            get { return _TimeServer; }
            set { _TimeServer = CleanString(value); }
        }
        public string SysLogHost
        {
            get { return _SysLogHost; }
            set { _SysLogHost = CleanString(value); }
        }
        public string BootFile
        {
            get { return _BootFile; }
            set { _BootFile = CleanString(value); }
        }
        public bool Ignored
        {
            get { return _Ignored; }
            set { _Ignored = value; }
        }
        public long TimeOffset
        {
            get { return _TimeOffset; }
            set { _TimeOffset = value; }
        }
        public BootpDeviceType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        #endregion

        #region Override Checks


        /// <summary>
        /// Extends the inherited checks with a pattern test on NetMask and a range test on
        /// TimeOffset that accepts -12 through 9 inclusive: 9 and -12 pass, while 10 or -13 fail.
        /// </summary>
        protected override List<Check> CreateChecks()
        {
            List<Check> checks = base.CreateChecks();

            checks.Add(new RegexCheck("NetMask", StringTable.GetString("IpNotValid"), RegExpIp));
            checks.Add(new SimpleCheck("TimeOffset", StringTable.GetString("TimerOffsetError"), delegate { return (TimeOffset <= 9 && TimeOffset >= -12); }));

            return checks;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Matches children by name, so element order is free and unknown elements are ignored.
        /// DeviceName, Mac and IpAddress go straight to the fields, while the other strings go
        /// through the properties and so through CleanString. Ignored is stored as an integer, and
        /// any non-zero value becomes true.
        /// </summary>
        public override void ReadDataFromXML(XmlNode _node)
        {
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.Name == "DeviceName")
                    deviceName = node.InnerText;
                else if (node.Name == "Mac")
                    mac = node.InnerText;
                else if (node.Name == "IpAddress")
                    ipAddress = node.InnerText;
                else if (node.Name == "NetMask")
                    NetMask = node.InnerText;
                else if (node.Name == "DomainName")
                    DomainName = node.InnerText;
                else if (node.Name == "Dns1")
                    Dns1 = node.InnerText;
                else if (node.Name == "Dns2")
                    Dns2 = node.InnerText;
                else if (node.Name == "TimeServer")
                    TimeServer = node.InnerText;
                else if (node.Name == "SysLogHost")
                    SysLogHost = node.InnerText;
                else if (node.Name == "BootFile")
                    BootFile = node.InnerText;
                else if (node.Name == "TimeOffset")
                    TimeOffset = GetIntValue(node.InnerText);
                else if (node.Name == "Ignored")
                    Ignored = Convert.ToBoolean(GetIntValue(node.InnerText));
            }
        }

        /// <summary>
        /// Writes Ignored as "1" or "0" so that ReadDataFromXML can parse it back through
        /// GetIntValue; Type is not written.
        /// </summary>
        public override void WriteDataToXML(XmlElement parent, XmlDocument xmlDoc)
        {
            AddXmlNode(parent, xmlDoc, "DeviceName", DeviceName);
            AddXmlNode(parent, xmlDoc, "IpAddress", IpAddress);
            AddXmlNode(parent, xmlDoc, "Mac", Mac);
            AddXmlNode(parent, xmlDoc, "NetMask", NetMask);
            AddXmlNode(parent, xmlDoc, "DomainName", DomainName);
            AddXmlNode(parent, xmlDoc, "Dns1", Dns1);
            AddXmlNode(parent, xmlDoc, "Dns2", Dns2);
            AddXmlNode(parent, xmlDoc, "TimeServer", TimeServer);
            AddXmlNode(parent, xmlDoc, "SysLogHost", SysLogHost);
            AddXmlNode(parent, xmlDoc, "BootFile", BootFile);
            AddXmlNode(parent, xmlDoc, "Ignored", Convert.ToInt32(Ignored).ToString());
            AddXmlNode(parent, xmlDoc, "TimeOffset", TimeOffset.ToString());
        }
        #endregion
    }

    /// <summary>
    /// A single validation rule made of a property name, a message shown when the rule fails, and
    /// Validate, which decides whether a device passes.
    /// </summary>
    public abstract class Check 
    {
        #region Fields
        private string _description; 
        private string _propertyName;
        #endregion
        #region Methods
        public abstract bool Validate(DeviceObject deviceObject);
        #endregion
        #region Konstruktor
        public Check(string propertyName, string brokenDescription)
        {
            Description = brokenDescription;
            PropertyName = propertyName;
        }
        #endregion

        #region Properties
        public virtual string Description
        {
            get { return _description; }
            protected set { _description = value; }
        }
        
        public virtual string PropertyName
        { 
            get
            {
                // A null name reads as empty and surrounding spaces are dropped, so " NetMask "
                // looks up the NetMask property.
                return (_propertyName ?? string.Empty).Trim();
            }
            protected set 
            {
                _propertyName = value;
            }
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// The hash is taken from the description text, so checks with equal messages hash alike
        /// whatever their property.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        #endregion
    }

    public class RegexCheck : Check
    {
        private string _regex;

        public RegexCheck(string propertyName, string description, string regex) :base(propertyName, description)
        {
            _regex = regex;
        }

        /// <summary>
        /// Looks up a public property of the device's runtime type by name, turns its value into a
        /// string and tests it with Regex.Match. A null device or an unknown property fails the
        /// check.
        /// </summary>
        public override bool Validate(DeviceObject deviceObject)
        {
            if (deviceObject == null)
            {
                return false;
            }

            PropertyInfo propertyInfo = deviceObject.GetType().GetProperty(PropertyName);

            if (propertyInfo == null)
            {
                return false;
            }

            // Regex.Match searches anywhere in the string, so unless the pattern is anchored a
            // partial match is enough to pass.
            Match match = Regex.Match(propertyInfo.GetValue(deviceObject, null).ToString(), _regex);

            if (match.Success)
            {
                return true;
            }

            return false;
        }
    }
}
