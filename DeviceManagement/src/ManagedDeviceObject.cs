using System;
using System.Collections.Generic;
using System.Xml;
using Translations;

namespace DeviceManagement
{
    /// <summary>
    /// Defines a custom object type of DeviceObject that is a managed device defined for the management system.
    /// This has instrinsic properties that define the device being managed.
    /// </summary>
    public class ManagedDeviceObject : DeviceObject
    {
        private string _ProductName = "Unknown";
        private string _LastUserActionPerformed;
        private string _TimestampOfLastAction;
        private string _TimestampOfLastDiscovery;
        private string _SoftwareVersion = "";
        private string _SerialNumber = "";
        private string _Action = "";
        private string _State = "";
        private string _UrlAddress = "";
        private string _CompanyName = "";
        private string _Location = "";
        /// <summary>
        /// Poll flags are stored as text and default to "true".
        /// </summary>
        private string _PingDevice = "true";
        private string _EaspRequest = "true";
        public static readonly string MANAGED_DEVICE = "MANAGED_DEVICE";

        /// <summary>
        /// default Constructor
        /// </summary>
        public ManagedDeviceObject()
        {
        }

        /// <summary>
        /// Constructor sets values in the object being created from an existing object (used for cloning).
        /// </summary>
        /// <param name="objectToCopy">
        /// The object that is being copied.
        /// </param>
        public ManagedDeviceObject(ManagedDeviceObject objectToCopy)
        {
            _ProductName = objectToCopy.ProductName;
            _LastUserActionPerformed = objectToCopy.LastUserActionPerformed;
            _TimestampOfLastAction = objectToCopy.TimestampOfLastAction;
            _TimestampOfLastDiscovery = objectToCopy.TimestampOfLastDiscovery;
            _SoftwareVersion = objectToCopy.SoftwareVersion;
            _SerialNumber = objectToCopy.SerialNumber;
            _Action = objectToCopy.Action;
            _State = objectToCopy.State;
            _UrlAddress = objectToCopy.UrlAddress;
            _CompanyName = objectToCopy.CompanyName;
            _Location = objectToCopy.Location;
            _PingDevice = objectToCopy.PingDevice;
            _EaspRequest = objectToCopy.EaspRequest;
        }

        /// <summary>
        /// Register a callback with the factory that allows us to construct a copy of this (very) specific DeviceObject .
        /// </summary>
        static ManagedDeviceObject()
        {
            // The static constructor runs before first use of the type, so the factory learns the
            // MANAGED_DEVICE key only after this class is touched.
            DeviceObjectFactory.registerDeviceObject(MANAGED_DEVICE, () => { return new ManagedDeviceObject(); });
        }

        /// <summary>
        /// gets product name
        /// </summary>
        public string ProductName
        {
            get
            {
                return _ProductName;
            }
            set
            {
                _ProductName = CleanString(value);
            }
        }

        /// <summary>
        /// gets last performed action
        /// </summary>
        public string LastUserActionPerformed
        {
            get
            {
                return _LastUserActionPerformed;
            }
            set
            {
                _LastUserActionPerformed = CleanString(value);
            }
        }

        /// <summary>
        /// gets time of last action
        /// </summary>
        public string TimestampOfLastAction
        {
            get
            {
                return _TimestampOfLastAction;
            }
            set
            {
                _TimestampOfLastAction = CleanString(value);
            }
        }

        /// <summary>
        /// gets timestamp of last discovery
        /// </summary>
        public string TimestampOfLastDiscovery
        {
            get
            {
                return _TimestampOfLastDiscovery;
            }
            set
            {
                _TimestampOfLastDiscovery = CleanString(value);
            }
        }

        /// <summary>
        /// gets software version
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                return _SoftwareVersion;
            }
            set
            {
                // The timestamp is stripped only when the value differs from the stored one, and a
                // null value throws on Contains.
                if (value != _SoftwareVersion)
                {
                    // patch to handle syslog messages that contain the time stamp in the version.
                    if (value.Contains("00:00:00"))
                    {
                        // Removes every "00:00:00" occurrence, e.g. "V2.1 00:00:00" becomes "V2.1
                        // " before cleaning.
                        value = value.Replace("00:00:00", "");
                    }

                    _SoftwareVersion = CleanString(value);
                }
            }
        }

        /// <summary>
        /// gets serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                _SerialNumber = CleanString(value);
            }
        }

        /// <summary>
        /// gets action
        /// </summary>
        public string Action
        {
            get
            {
                return _Action;
            }
            set
            {
                // Unlike the other setters, this one is stored without CleanString.
                _Action = value;
            }
        }

        /// <summary>
        /// gets state 
        /// </summary>
        public string State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = CleanString(value);
            }
        }

        /// <summary>
        /// gets URL address
        /// </summary>
        public string UrlAddress
        {
            get
            {
                return _UrlAddress;
            }
            set
            {
                _UrlAddress = CleanString(value);
            }
        }

        /// <summary>
        /// gets company name
        /// </summary>
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                _CompanyName = CleanString(value);
            }
        }

        /// <summary>
        /// gets location
        /// </summary>
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = CleanString(value);
            }
        }

        /// <summary>
        /// gets a boolean value that determines if this device will ping while doing a poll
        /// </summary>
        public string PingDevice
        {
            get
            {
                return _PingDevice;
            }
            set
            {
                // A null value reverts to the default "true" instead of being stored.
                if (value == null)
                    value = "true";
                _PingDevice = value;
            }
        }

        /// <summary>
        /// gets a boolean value that determines if this device will perform a Easp request while doing a poll
        /// </summary>
        public string EaspRequest
        {
            get
            {
                return _EaspRequest;
            }
            set
            {
                if (value == null)
                    value = "true";

                _EaspRequest = value;
            }
        }

        /// <summary>
        /// Creates a list of Checks. Used for various tasks, like word matching for filters (represents all the fields of this object in string format (backwards compatible).
        /// </summary>
        /// <returns>A List of Checks to perform on this object</returns>
        protected override List<Check> CreateChecks()
        {
            List<Check> listOfChecks = base.CreateChecks();

            /* Overridden in each class that inherits from this class. Contains those strings 
             * that need to be matched when a filter is applied. */

            return listOfChecks;
        }

        /// <summary>
        /// Read XML data specified as argument.
        /// It loops through all the XML nodes and sets the appropriate fields with the information
        /// </summary>
        /// <param name="_node">XML data specified in an XMLNode</param>
        public override void ReadDataFromXML(XmlNode _node)
        {
            // Unknown element names are skipped, and missing ones leave current values intact.
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.Name == "ProductName")
                {
                    ProductName = node.InnerText;
                }
                else
                    if (node.Name == "LastUserActionPerformed")
                    {
                        LastUserActionPerformed = node.InnerText;
                    }
                    else
                        if (node.Name == "TimestampOfLastAction")
                        {
                            TimestampOfLastAction = node.InnerText;
                        }
                        else
                            if (node.Name == "TimestampOfLastDiscovery")
                            {
                                TimestampOfLastDiscovery = node.InnerText;
                            }
                            else
                                if (node.Name == "SoftwareVersion")
                                {
                                    SoftwareVersion = node.InnerText;
                                }
                                else
                                    if (node.Name == "SerialNumber")
                                    {
                                        SerialNumber = node.InnerText;
                                    }
                                    else
                                        if (node.Name == "UrlAddress")
                                        {
                                            UrlAddress = node.InnerText;
                                        }
            }
        }

        /// <summary>
        /// Writes data to an XML document specified as an argument as a set of XML Element nodes
        /// </summary>
        /// <param name="parent">Parent node called, so that the current node can be addded to it as a child node</param>
        /// <param name="xmlDoc">XML document to add node to</param>
        public override void WriteDataToXML(XmlElement parent, XmlDocument xmlDoc)
        {
            // Element names must match those in ReadDataFromXML for a saved file to reload.
            AddXmlNode(parent, xmlDoc, "ProductName", ProductName);
            AddXmlNode(parent, xmlDoc, "LastUserActionPerformed", LastUserActionPerformed);
            AddXmlNode(parent, xmlDoc, "TimestampOfLastAction", TimestampOfLastAction);
            AddXmlNode(parent, xmlDoc, "TimestampOfLastDiscovery", TimestampOfLastDiscovery);
            AddXmlNode(parent, xmlDoc, "SoftwareVersion", SoftwareVersion);
            AddXmlNode(parent, xmlDoc, "SerialNumber", SerialNumber);
            AddXmlNode(parent, xmlDoc, "UrlAddress", UrlAddress);
        }

        /// <summary>
        /// Matches two objects for equality
        /// </summary>
        /// <param name="managedObject">Second object against which to match</param>
        /// <returns>True if the objects are same, else returns false</returns>
        public bool IsSameDevice(ManagedDeviceObject managedObject)
        {
            // Identity rests on serial number alone; two devices without one are not the same.
            if (SerialNumber.Length > 0 && SerialNumber == managedObject.SerialNumber)
                return true;
            else return false;
        }
    }
}
