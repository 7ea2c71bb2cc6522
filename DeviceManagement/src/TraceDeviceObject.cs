using System;
using System.Collections.Generic;
using System.Xml;
using Translations;

namespace DeviceManagement
{
    /// <summary>
    /// Defines custom objects that are associated with the device management system, to identify a device that 
    /// has the trace process running.
    /// </summary>
    public class TraceDeviceObject : DeviceObject
    {
        /// <summary>
        /// Port defaults to 7000, which passes the Port &gt; 100 check.
        /// </summary>
        private uint _port = 7000; //default value
        private string _file = "";
        private string _chantypeName;
        public static readonly string TRACE_DEVICE = "TRACE_DEVICE";

        /// <summary>
        /// default Constructor
        /// </summary>
        public TraceDeviceObject()
        {
        }

        /// <summary>
        /// Constructor sets values in the object being created from an existing object (used for cloning).
        /// </summary>
        /// <param name="objectToCopy">
        /// The object that is being copied.
        /// </param>
        public TraceDeviceObject(TraceDeviceObject objectToCopy)
        {
            _port = objectToCopy.Port;
            _file = objectToCopy.File;
            _chantypeName = objectToCopy.ChannelTypeName;
            TraceLength = objectToCopy.TraceLength;
            Version = objectToCopy.Version;
            InterfaceType = objectToCopy.InterfaceType;
        }

        /// <summary>
        /// Register a callback with the factory that allows us to construct a copy of this (very) specific DeviceObject .
        /// </summary>
        static TraceDeviceObject()
        {
            // Registers under the same text as TRACE_DEVICE.
            DeviceObjectFactory.registerDeviceObject("TRACE_DEVICE", () => { return new TraceDeviceObject(); });
        }

        /// <summary>
        /// gets port number
        /// </summary>
        public uint Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// gets file from which to stream trace data
        /// </summary>
        public string File
        {
            get
            {
                return _file;
            }
            set
            {
                _file = CleanString(value);
            }
        }

        /// <summary>
        /// gets length of the trace
        /// </summary>
        public int TraceLength { get; set; }

        /// <summary>
        /// gets software version of the device
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// gets interface type
        /// </summary>
        public uint InterfaceType { get; set; }

        /// <summary>
        /// gets name of channel type name
        /// </summary>
        public string ChannelTypeName
        {
            get
            {
                return _chantypeName;
            }
            set
            {
                _chantypeName = CleanString(value);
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
            listOfChecks.Add(new SimpleCheck("File", StringTable.GetString("FieldBlank"), () => { return (File.Length != 0); }));
            // Port must be above 100, so 100 itself fails.
            listOfChecks.Add(new SimpleCheck("Port", StringTable.GetString("ValueGreaterThan") + " 100", () => { return (Port > 100); }));
            return listOfChecks;
        }

        /// <summary>
        /// Read XML data specified as argument.
        /// It loops through all the XML nodes and sets the appropriate fields with the information
        /// </summary>
        /// <param name="_node">XML data specified in an XMLNode</param>
        public override void ReadDataFromXML(XmlNode _node)
        {
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.Name == "TraceLength")
                {
                    // A non-numeric value throws FormatException and aborts the rest of the read.
                    TraceLength = int.Parse(node.InnerText);
                }
                else
                    if (node.Name == "Version")
                    {
                        Version = int.Parse(node.InnerText);
                    }
                    else
                        if (node.Name == "InterfaceType")
                        {
                            InterfaceType = uint.Parse(node.InnerText);
                        }
                        else
                            if (node.Name == "Port")
                            {
                                Port = uint.Parse(node.InnerText);
                            }
                            else
                                if (node.Name == "File")
                                {
                                    File = node.InnerText;
                                }
                                else
                                    if (node.Name == "ChannelTypeName")
                                    {
                                        ChannelTypeName = node.InnerText;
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
            AddXmlNode(parent, xmlDoc, "TraceLength", TraceLength.ToString());
            AddXmlNode(parent, xmlDoc, "Version", Version.ToString());
            AddXmlNode(parent, xmlDoc, "InterfaceType", InterfaceType.ToString());
            AddXmlNode(parent, xmlDoc, "Port", Port.ToString());
            AddXmlNode(parent, xmlDoc, "File", File);
            AddXmlNode(parent, xmlDoc, "ChannelTypeName", ChannelTypeName);
        }

        /// <summary>
        /// Returns the maximal container count
        /// </summary>
        /// <returns>Container Count</returns>
        public override int MaximalContainerCount()
        {
            // Caps this device type at 10 containers.
            return 10;
        }
    }
}
