/*
 * Saves and loads a group of per-device configuration file records as XML, with a comment and a
 * creation time at the root. WriteDataToXML builds a ConfigFileGroup document with one
 * ConfigFileInfo element per FileInfo, holding each field as a text element. ReadDataFromXML
 * parses the same layout back into the public fields. IsConfigGroupFile reports whether a read
 * found a loadable document with both Comment and CreationTime nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dime
{
    class ConfigFileGroup
    {
        public struct FileInfo
        {
            public string fileName;
            public string filePath;
            public string serialNo;
            public string deviceType;
            public string deviceName;
            public string deviceIp;
            public string deviceUrl;
            public bool IsEncrypted;
        }

        /// <summary>
        /// Callers fill this before writing; reading appends to it without clearing, so repeated
        /// reads accumulate entries.
        /// </summary>
        public List<FileInfo> fileInfoList = new List<FileInfo>();

        public string comment;

        public DateTime timestamp;

        public bool IsConfigGroupFile { get; private set; }

        public void WriteDataToXML(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.CreateXmlDeclaration("1.0", null, null);

            XmlElement root = xmlDoc.CreateElement("ConfigFileGroup");
            xmlDoc.AppendChild(root);

            AddXmlNode(root, xmlDoc, "Comment", comment);
            // Formatted with the current culture, which is also the culture TryParse uses when
            // reading.
            AddXmlNode(root, xmlDoc, "CreationTime", timestamp.ToString());
            foreach (FileInfo fi in fileInfoList)
            {
                XmlElement fileInfoElm = xmlDoc.CreateElement("ConfigFileInfo");
                root.AppendChild(fileInfoElm);

                AddXmlNode(fileInfoElm, xmlDoc, "Filename", fi.fileName);
                AddXmlNode(fileInfoElm, xmlDoc, "Filepath", fi.filePath);
                AddXmlNode(fileInfoElm, xmlDoc, "SerialNo", fi.serialNo);
                AddXmlNode(fileInfoElm, xmlDoc, "DeviceType", fi.deviceType);
                AddXmlNode(fileInfoElm, xmlDoc, "DeviceName", fi.deviceName);
                AddXmlNode(fileInfoElm, xmlDoc, "DeviceIp", fi.deviceIp);
                AddXmlNode(fileInfoElm, xmlDoc, "DeviceUrl", fi.deviceUrl);
                // bool.ToString gives True or False, which Boolean.TryParse reads back.
                AddXmlNode(fileInfoElm, xmlDoc, "IsEncrypted", fi.IsEncrypted.ToString());
            }

            // Save overwrites any existing file at fileName.
            xmlDoc.Save(fileName);
        }

        public void ReadDataFromXML(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load fetches no external DTDs or entities.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(fileName);
            }
            catch (Exception)
            {
                // A missing file or malformed XML ends the read here with no data fields changed.
                IsConfigGroupFile = false;
                return;
            }

            // Check if required nodes exist
            var commentNode = xmlDoc.SelectSingleNode("/ConfigFileGroup/Comment");
            var creationTimeNode = xmlDoc.SelectSingleNode("/ConfigFileGroup/CreationTime");
            // A loadable document lacking either node returns before any field is set.
            if (commentNode == null || creationTimeNode == null)
                return;

            IsConfigGroupFile = true;

            comment = commentNode.InnerText;
            // If the value cannot be parsed, TryParse sets timestamp to DateTime.MinValue.
            DateTime.TryParse(creationTimeNode.InnerText, out timestamp);

            XmlNodeList fileInfoNodeList = xmlDoc.SelectNodes("/ConfigFileGroup/ConfigFileInfo");

            foreach (XmlNode fileInfoNode in fileInfoNodeList)
            {
                FileInfo fi = new FileInfo();
                // Child elements are matched by name, so their order does not matter; unknown
                // names are ignored, and missing ones leave their field null or false.
                foreach (XmlNode node in fileInfoNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "Filename":
                            fi.fileName = node.InnerText;
                            break;
                        case "Filepath":
                            fi.filePath = node.InnerText;
                            break;
                        case "SerialNo":
                            fi.serialNo = node.InnerText;
                            break;
                        case "DeviceType":
                            fi.deviceType = node.InnerText;
                            break;
                        case "DeviceName":
                            fi.deviceName = node.InnerText;
                            break;
                        case "DeviceIp":
                            fi.deviceIp = node.InnerText;
                            break;
                        case "DeviceUrl":
                            fi.deviceUrl = node.InnerText;
                            break;
                        case "IsEncrypted":
                            Boolean.TryParse(node.InnerText, out fi.IsEncrypted);
                            break;
                        default:
                            break;
                    }
                }
                fileInfoList.Add(fi);
            }
        }

        /// <summary>
        /// Creates elmName under parent with value as its text content; markup characters are
        /// escaped on save.
        /// </summary>
        private static void AddXmlNode(XmlElement parent, XmlDocument xmlDoc, string elmName, string value)
        {
            XmlElement subElm = xmlDoc.CreateElement(elmName);
            subElm.InnerText = value;
            parent.AppendChild(subElm);
        }
    }
}
