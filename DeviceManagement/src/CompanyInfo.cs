/*
 * Groups network devices under a company name and keeps two company-wide switches, EaspRequest and
 * PingDevices, which are copied onto the devices the company holds. A company is built either from
 * an XML node with Company, EaspRequest and PingDevices children or from explicit values. Devices
 * join through AddNDevice, which stamps the given flags onto them. Later changes through the
 * setters are pushed to every device already in the list.
 */
namespace DeviceManagement
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class CompanyInfo
    {
        public String cmpName;
        public bool easpRequest { get; set; }
        public bool pingCmp { get; set; }

        private List<NetworkDeviceObject> lstNDevice = new List<NetworkDeviceObject>();

        public CompanyInfo(XmlNode node)
        {
            ReadXmlData(node);
        }
        public CompanyInfo(String Name, bool _easpRequest, bool _pingCmp)
        {
            // An empty name is replaced by the same placeholder that
            // ManagedDeviceCollection.AddCmpToCmpInf uses, so both paths file nameless companies
            // under one key.
            if (Name.ToString() == "")
                Name = "_Company_Unknown";

            cmpName = Name;
            easpRequest = _easpRequest;
            pingCmp = _pingCmp;
        }
        /// <summary>
        /// A device already in the list (by List.Contains equality) is skipped entirely, so its
        /// flags are not overwritten.
        /// </summary>
        public void AddNDevice(NetworkDeviceObject _NDevice, bool easp, bool ping)
        {
            if (!lstNDevice.Contains(_NDevice))
            {
                _NDevice.EaspRequest = easp;
                _NDevice.PingDevice = ping;
                lstNDevice.Add(_NDevice);
            }
        }
        public List<NetworkDeviceObject> GetNDeviceList()
        {
            return lstNDevice;
        }
        public int GetCountNDev()
        {
            return lstNDevice.Count;
        }

        /// <summary>
        /// Removes the device from the list of the company passed in, which need not be this
        /// instance; returns false when the device isn't there.
        /// </summary>
        public bool DeleteDevice(CompanyInfo _cmpInf, NetworkDeviceObject _NDevice)
        {
            if (_cmpInf.lstNDevice.Contains(_NDevice))
            {
                _cmpInf.lstNDevice.Remove(_NDevice);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the Ping Option for this Company
        /// </summary>
        /// <param name="CompanyName"></param>
        /// <param name="_cmpPing"></param>
        public void setPingDevice(String CompanyName, bool _cmpPing)
        {
            pingCmp = _cmpPing;
            foreach (NetworkDeviceObject ndo in lstNDevice)
            {
                ndo.PingDevice = _cmpPing;
            }
        }

        /// <summary>
        /// Set the EASP Request for this Device(s).
        /// </summary>
        /// <param name="CompanyName"></param>
        /// <param name="_cmpEaspRequest"></param>
        public void setEaspRequest(String CompanyName, bool _cmpEaspRequest)
        {
            easpRequest = _cmpEaspRequest;
            foreach (NetworkDeviceObject ndo in lstNDevice)
            {
                ndo.EaspRequest = _cmpEaspRequest;
            }
        }
        
        public bool getPingDevice(String CompanyName)
        {
            return pingCmp;
        }

        public bool getEaspRequest(String CompanyName)
        {
            return easpRequest;
        }

        public void ReadXmlData(XmlNode _node)
        {
            // Unrecognised child elements are ignored, and missing ones leave the defaults (null
            // name, false flags). Convert.ToBoolean accepts "True" or "False" in any case and
            // throws FormatException on anything else.
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.Name == "Company")
                    cmpName = node.InnerText;
                else if (node.Name == "EaspRequest")
                    easpRequest = Convert.ToBoolean(node.InnerText);
                else if (node.Name == "PingDevices")
                    pingCmp = Convert.ToBoolean(node.InnerText);
            }
        }
    }

}
