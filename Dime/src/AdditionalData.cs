/*
 * Holds a device's extra data: per-file entries shown read-only in a property grid, the result of
 * setting an IP address, whether configuration is saved permanently, and a list of trace
 * interfaces. In FileData, Size and DateTime stay visible in the grid, while Name and FileVersion
 * are hidden by Browsable(false). AdditionalData adds no checks beyond those of its base class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cli_trace;
using DeviceManagement;

namespace Dime
{
    [System.ComponentModel.ReadOnly(true)]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class FileData
    {
        [System.ComponentModel.Browsable(false)]
        public string Name { get; set; }
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        public string FileVersion { get; set; }
        [System.ComponentModel.ReadOnly(true)]
        public string Size { get; set; }
        [System.ComponentModel.ReadOnly(true)]
        public string DateTime { get; set; }

        /// <summary>
        /// ExpandableObjectConverter shows this text as the collapsed value in a grid, so a file
        /// entry reads as its version even though FileVersion itself is hidden.
        /// </summary>
        override public string ToString()
        {
            return FileVersion;
        }
    }

    public class AdditionalData : DeviceObject
    {
        // holds the result of the setip
        public IPSetStatus IPSetState { get; set; }

        public bool SaveConfigPermanently { get; set; }

        public List<traceInterface> TraceIfs { get; set; }

        public AdditionalData()
        {
            SaveConfigPermanently = false;
            TraceIfs = new List<traceInterface>();
        }
        
        /// <summary>
        /// Takes over only the save flag and the IP-set result; the list and dictionary properties
        /// are left unset in the copy.
        /// </summary>
        public AdditionalData(AdditionalData objectToCopy)
        {
            SaveConfigPermanently   = objectToCopy.SaveConfigPermanently;
            IPSetState              = objectToCopy.IPSetState;
        }
        
        protected override List<Check> CreateChecks()
        {
            List<Check> checks = base.CreateChecks();
            return checks;
        }

        Dictionary<string, FileData> fileData;
        public Dictionary<string, FileData> Files { get { return fileData; }  set { fileData = value; } }

        List<string> configFileData;
        public List<string> ConfigFiles { get { return configFileData; } set { configFileData = value; } }

        public string IPSetStateString
        {
            // Looks up the translated text for the current IPSetState in the string table.
            get { return Translations.StringTable.GetStringForEnum(IPSetState); }
        }

        public override void ReadDataFromXML(XmlNode _node)
        {
        }

        public override void WriteDataToXML(XmlElement parent, XmlDocument xmlDoc)
        {
        }
    }
}
