/*
 * Keeps the in-memory set of network devices together with their company grouping, and saves or
 * loads it as XML, optionally encrypted. Devices without a serial number live in a list and are
 * matched by IsSameDevice or by address, while devices with one are kept in a dictionary keyed by
 * serial. AllObjects joins both and, as it goes, files each serial-keyed device under its company.
 * Devices come in through Add or AddOrUpdate, BOOTP entries through AddBootp and UpdateBootpEntry,
 * and companies are managed by name in a third dictionary. CreateXmlDoc and ReadDataFromXML
 * convert the whole state, while DoSaveEnc, GetCryptedData and CheckPassword wrap or unwrap it.
 */
namespace DeviceManagement
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml;
    using System.Collections.ObjectModel;

    public class ManagedDeviceCollection
    {
        /// <summary>
        /// Devices kept without a serial-number key: those added with an empty serial and all
        /// entries from AddBootp.
        /// </summary>
        private List<NetworkDeviceObject> _objects = new List<NetworkDeviceObject>();
        /// <summary>
        /// Maps company name to CompanyInfo. Keys are compared exactly; GetCompanyWithID adds a
        /// lower-case and an upper-case fallback.
        /// </summary>
        private Dictionary<string, CompanyInfo> cmpInf = new Dictionary<string, CompanyInfo>();
        /// <summary>
        /// Devices with a non-empty serial number, one entry per serial.
        /// </summary>
        private Dictionary<string, NetworkDeviceObject> ndBySerialNr = new Dictionary<string, NetworkDeviceObject>();
        private int _RefreshTime = 60;
        public static readonly string ROOTTAGNAME = "ManagedDeviceCollection";

        /// <summary>
        /// Storage format detected by GetCryptedData: plain, a password-prefixed base64 payload in
        /// CDATA, or AES-256 output in base64.
        /// </summary>
        public enum ECryptType
        {
            ECT_none,
            ECT_base64,
            ECT_aes256_base64,
        }
#region Properties
        /// <summary>
        /// Builds a new list on each call, with list entries first and serial-keyed ones after.
        /// Reading it also registers every serial-keyed device with its company through
        /// AddCmpToCmpInf, so any reader of this property updates cmpInf as a side effect.
        /// List-only devices are not registered here.
        /// </summary>
        private List<NetworkDeviceObject> AllObjects
        {
            get
            {
                List<NetworkDeviceObject> lstAllObjects = new List<NetworkDeviceObject>();
                
                foreach (NetworkDeviceObject ndo in _objects)
                    lstAllObjects.Add(ndo);
                
                foreach (KeyValuePair<string, NetworkDeviceObject> kvSerialNr in ndBySerialNr)
                {
                    // Add Objects to Company
                    lstAllObjects.Add(kvSerialNr.Value);
                    AddCmpToCmpInf(kvSerialNr.Value.CompanyName, kvSerialNr.Value, kvSerialNr.Value.EaspRequest, kvSerialNr.Value.PingDevice);
                }
                
                return lstAllObjects;
            }
        }

        /// <summary>
        /// Renames a company: the CompanyInfo moves to the new key and each of its devices gets the
        /// new CompanyName. An unknown old name does nothing. The new name must not already be a
        /// key, because Dictionary.Add throws ArgumentException after the old key has been removed.
        /// </summary>
        public void chgKey(string oldvalue, string newvalue)
        {
            CompanyInfo OldCompany = null;

            cmpInf.TryGetValue(oldvalue, out OldCompany);
            if (OldCompany != null)
            {
                OldCompany.cmpName = newvalue;
                // Set New Name in CompanyInfo Object
                if (OldCompany.GetCountNDev() > 0)
                {
                    // If there are Devices within the Object, we have to change the name into this Devices too
                    foreach (NetworkDeviceObject ndo in OldCompany.GetNDeviceList())
                    {
                        if (ndo != null)
                        {
                            ndo.CompanyName = newvalue;
                            ndo.oldCompanyName = OldCompany.cmpName;
                        }
                    }
                }
                // Remove the CompanyInfo Object with the old CompnayName
                cmpInf.Remove(oldvalue);
                // Change CompanyInfo Key from Dictionary
                cmpInf.Add(newvalue, OldCompany);
            }


        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers can change companies
        /// directly.
        /// </summary>
        public Dictionary<string, CompanyInfo> GetAllCmpDev()
        {
            if (cmpInf != null)
                return cmpInf;
            else
                return null;
        }

        /// <summary>
        /// for getting an company with the ID
        /// </summary>
        /// <param name="cmpName"></param>
        /// <returns></returns>
        public CompanyInfo GetCompanyWithID(String cmpName)
        {
            // Tries the name as given, then lower-case, then upper-case. A company stored as
            // "ACME" is found for "Acme" on the third lookup, but one stored as "AcMe" is found
            // only by its exact name.
            CompanyInfo ci = null;

            cmpInf.TryGetValue(cmpName, out ci);
            if (ci != null)
                return ci;
            // Lower case
            cmpInf.TryGetValue(cmpName.ToLower(), out ci);
            if (ci != null)
                return ci;
            // Upper case
            cmpInf.TryGetValue(cmpName.ToUpper(), out ci);
            if (ci != null)
                return ci;

            return null;
        }

        public void RemoveEmptyCompanyByID(String cmpName)
        {
            CompanyInfo ci = null;

            // Look for Empty Company and remove it
            cmpInf.TryGetValue(cmpName, out ci);
            // Only an exact-name company with no devices is removed; a company that still has
            // devices stays.
            if (ci != null)
                if (ci.GetCountNDev() == 0)
                    cmpInf.Remove(cmpName);
        }

        public void RemoveDeviceFromCompanyByID(String cmpName, NetworkDeviceObject _NDevice)
        {
            CompanyInfo ci = null;
            
            // Matches the exact name only. The company is kept even if this leaves it empty;
            // RemoveEmptyCompanyByID handles that case.
            cmpInf.TryGetValue(cmpName, out ci);
            if (ci != null)
                ci.DeleteDevice(ci, _NDevice);
        }

        public void AddCmpToCmpInf(String cmpName, NetworkDeviceObject _NDevice, bool easpRequest, bool pingDevice)
        {
            CompanyInfo ci = null;

            // An empty name goes to the same placeholder that CompanyInfo uses for nameless
            // companies.
            if (cmpName == "")
                cmpName = "_Company_Unknown";

            cmpInf.TryGetValue(cmpName, out ci);
            // The flag arguments matter only when the company is created here; an existing company
            // keeps its own settings.
            if (ci == null)
            {
                ci = new CompanyInfo(cmpName, easpRequest, pingDevice);
                cmpInf.Add(cmpName, ci);
            }
            
            if (_NDevice != null)
            {
                // oldCompanyName records the company the device is filed under, and
                // MoveDeviceFromCmpToCmp later uses it to find that company.
                _NDevice.oldCompanyName = cmpName;
                
                // A new member takes the company's flags, not its own. For example, a device with
                // EaspRequest true that joins a company whose easpRequest is false ends up with
                // false.
                if ((ci.GetNDeviceList()).Contains(_NDevice))
                    ;// DEVICE ALREADY IN COLLECTION;
                else
                    ci.AddNDevice(_NDevice, ci.easpRequest, ci.pingCmp);
            }
        }

        /// <summary>
        /// Saved as RefreshTime in the XML; no range is enforced.
        /// </summary>
        public int RefreshTime
        {
            get
            {
                return _RefreshTime;
            }
            set
            {
                _RefreshTime = value;
            }
        }

        /// <summary>
        /// This property and the next two filter AllObjects by which extension is set and return a
        /// read-only view of a new list. The result is therefore a snapshot, and each read also
        /// triggers the company registration in AllObjects.
        /// </summary>
        public ReadOnlyCollection<NetworkDeviceObject> TraceDeviceList
        {
            get
            {
                List<NetworkDeviceObject> results = new List<NetworkDeviceObject>();

                foreach (NetworkDeviceObject ndo in AllObjects)
                {
                    // if we have a trace object add it to the list
                    if (ndo.TraceDeviceObjectExtention != null)
                        results.Add(ndo);
                }
                 
                return results.AsReadOnly();
            }
        }

        public ReadOnlyCollection<NetworkDeviceObject> ManagedDeviceList
        {
            get
            {
                List<NetworkDeviceObject> lstManagedDevices = new List<NetworkDeviceObject>();

                foreach (NetworkDeviceObject ndo in AllObjects)
                {
                    // if we have a managed object add it to the list
                    if (ndo.ManagedDeviceObjectExtention!=null)
                        lstManagedDevices.Add(ndo);
                }

                return lstManagedDevices.AsReadOnly();
            }
        }


        public ReadOnlyCollection<NetworkDeviceObject> BootpDeviceList
        {
            get
            {

                List<NetworkDeviceObject> lstBootpDevices = new List<NetworkDeviceObject>();

                foreach (NetworkDeviceObject ndo in AllObjects)
                {
                    // if we have a bootp object add it to the list
                    if (ndo.BootpDeviceObjectExtention!=null)
                        lstBootpDevices.Add(ndo);
                }

                return lstBootpDevices.AsReadOnly();
            }
        }

        /// <summary>
        /// Runs a linear search over AllObjects and returns the first device whose Id matches, or
        /// null.
        /// </summary>
        public NetworkDeviceObject GetNetworkDeviceById(string id)
        {
            foreach (NetworkDeviceObject ndo in AllObjects)
            {
                if (ndo.Id == id)
                    return ndo;
            }

            return null;
        }

        public ReadOnlyCollection<NetworkDeviceObject> DeviceList
        {
            get { return AllObjects.AsReadOnly(); }
        }
#endregion
#region Methods


        public bool Add(NetworkDeviceObject networkDevice)
        {
            // A device without a serial is compared with IsSameDevice against every known device
            // and is rejected with a warning on the first match. A device with a serial is
            // rejected only if that serial is already a key, with no IsSameDevice check.
            bool result = true;

            if (networkDevice.SerialNumber == "")
            {
                foreach (NetworkDeviceObject l_Device in AllObjects)
                {
                    if (networkDevice.IsSameDevice(l_Device))
                    {
                        TalnoRex.Log.DoLog(LogSource.Discovery, LogType.LogWarn, "Add", "Fail to add Device", LogKey.KeyID(l_Device.IPAddress));
                        result = false;
                        break;
                    }
                }

                if (result)
                    _objects.Add(networkDevice);
            }
            else if (ndBySerialNr.ContainsKey(networkDevice.SerialNumber))
            {
                result = false;
            }
            else
            {
                ndBySerialNr[networkDevice.SerialNumber] = networkDevice;
            }

            return result;
        }
        /// <summary>
        /// Moves a device from the company named in oldCompanyName to newCmp. When the two names
        /// are exactly equal, nothing happens and false is returned. If newCmp does not exist, it
        /// is created with both flags true and true is returned. Otherwise the device joins it with
        /// EaspRequest and PingDevice set to false, and the result is false.
        /// </summary>
        public bool MoveDeviceFromCmpToCmp(string newCmp, NetworkDeviceObject _NDevice)
        {
            CompanyInfo OldCompany = GetCompanyWithID(_NDevice.oldCompanyName);
            CompanyInfo NewCompany = GetCompanyWithID(newCmp);

            if (_NDevice.oldCompanyName != newCmp)
            {
                if (OldCompany != null)
                    OldCompany.DeleteDevice(OldCompany, _NDevice);

                // In this branch AddCmpToCmpInf overwrites oldCompanyName with newCmp, while in
                // the else branch oldCompanyName keeps the previous CompanyName.
                if (NewCompany == null)
                {
                    // No Company for this device, create a new one. all Rules are true.
                    _NDevice.oldCompanyName = _NDevice.CompanyName;
                    _NDevice.CompanyName = newCmp;
                    AddCmpToCmpInf(newCmp, _NDevice, true, true);
                    return true;
                }
                else
                {
                    // Company for this Device found. Add him to the new Rules
                    _NDevice.oldCompanyName = _NDevice.CompanyName;
                    _NDevice.CompanyName = newCmp;
                    NewCompany.AddNDevice(_NDevice, false, false);
                }
            }

            return false;

        }

        /// <summary>
        /// Looks only in the list for a device whose discovered MAC equals the BOOTP MAC. It stores
        /// a copy of the given extension, so later edits to the caller's object don't reach the
        /// stored entry. Returns false and logs a trace when no list device matches.
        /// </summary>
        public bool UpdateBootpEntry(NetworkDeviceObject _device)
        {
            // find the entry to update
            foreach (NetworkDeviceObject ndo in _objects)
            {
                if (ndo.MacAddress == _device.BootpDeviceObjectExtention.Mac)
                {
                    if (ndo.BootpDeviceObjectExtention != null)
                        TalnoRex.Log.DoLog(LogSource.Debug, LogType.LogTrace, "Bootp update failed, extention not emtpy");

                    ndo.BootpDeviceObjectExtention = new BootpDeviceObject(_device.BootpDeviceObjectExtention);
                    return true;
                }
            }

            TalnoRex.Log.DoLog(LogSource.Debug, LogType.LogTrace, "Update BootpData failed");
            return false;
        }

        /// <summary>
        /// Checks a BOOTP setting against every other list entry, skipping _device and _ref, and
        /// returns the first conflict in list order. For each entry it checks the BOOTP MAC, then
        /// the BOOTP IP, then the discovered MAC (for managed entries), then the discovered IP.
        /// NoError means no list entry conflicts; serial-keyed devices are not checked.
        /// </summary>
        public BootpSetError IsBootpEntry(NetworkDeviceObject _device, NetworkDeviceObject _ref)
        {
            foreach (NetworkDeviceObject ndo in _objects)
            {
                // the entries we want to edit should not be found
                if (ndo == _device || ndo == _ref)
                    continue;

                if (ndo.BootpDeviceObjectExtention != null)
                {
                    if (ndo.BootpDeviceObjectExtention.Mac == _device.BootpDeviceObjectExtention.Mac)
                        return BootpSetError.MacAlreadyInUse;
                    else if (ndo.BootpDeviceObjectExtention.IpAddress == _device.BootpDeviceObjectExtention.IpAddress)
                        return BootpSetError.IpAlreadyInUse;
                }

                if (ndo.ManagedDeviceObjectExtention != null && ndo.MacAddress == _device.BootpDeviceObjectExtention.Mac)
                    return BootpSetError.MacDiscoverd;
                else if (ndo.IPAddress == _device.BootpDeviceObjectExtention.IpAddress)
                    return BootpSetError.IpDiscoverd;

            }

            return BootpSetError.NoError;
        }

        /// <summary>
        /// Appends to the list with no duplicate check and always returns true.
        /// </summary>
        public bool AddBootp(NetworkDeviceObject networkDevice)
        {
            _objects.Add(networkDevice);
            return true;
        }

        public NetworkDeviceObject FindObjBySerialNr(string serialNr)
        {
            NetworkDeviceObject ndo = null;
            // An empty serial is never looked up, so it yields null even if the list holds
            // serial-less devices.
            if (serialNr != "")
                ndBySerialNr.TryGetValue(serialNr, out ndo);
            return ndo;
        }
        /// <summary>
        /// Check if a device with this serial number exists.
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public bool IsSerialNumber(String serial)
        {
            bool result = false;
            if (FindObjBySerialNr(serial) != null)
                result = true;

            return result;
        }

        /// <summary>
        /// Check if Device already exist, if yes update it, if not add it.
        /// </summary>
        /// <param name="networkDevice"></param>
        /// <param name="ndo"></param>
        /// <returns></returns>
        public bool AddOrUpdate(NetworkDeviceObject networkDevice, out NetworkDeviceObject ndo)
        {
            // Matching runs in a fixed order: the same device in the list, then the serial number,
            // then a BOOTP-only entry with the same MAC, then a serial-less managed entry with the
            // same IP. Only if all of these fail is the device stored as new. The out parameter
            // always ends as the stored object, either the existing one updated in place or
            // networkDevice itself.
            ndo = null;
            
            foreach (NetworkDeviceObject ndo1 in _objects)
            {
                if (networkDevice.IsSameDevice(ndo1))
                {
                    Trace.TraceInformation("AddOrUpdate: update " + ndo1.IPAddress + "sn: " + ndo1.Id + "type: " + ndo1.ManagedDeviceObjectExtention.ProductName + "mac: " + ndo1.MacAddress);
                    // ConfigChanged must run before Update, because afterwards the stored device
                    // already holds the new values; its result is the return value.
                    bool ret = ndo1.ConfigChanged(networkDevice);
                    ndo1.Update(networkDevice);
                    // A device that gained a serial number moves from the list into the serial
                    // map. The return right after the removal keeps the loop from advancing,
                    // because List<T> enumeration throws InvalidOperationException once the list
                    // has changed.
                    if (ndo1.SerialNumber != "")
                    {
                        ndBySerialNr[ndo1.SerialNumber] = ndo1;
                        _objects.Remove(ndo1);
                    }
                    ndo = ndo1;

                    return ret;
                }
            }

            NetworkDeviceObject ndInDicSn = FindObjBySerialNr(networkDevice.SerialNumber);
            if (ndInDicSn != null)
            {
                Trace.TraceInformation("AddOrUpdate: update " + ndInDicSn.IPAddress + "sn: " + ndInDicSn.Id + "type: " + ndInDicSn.ManagedDeviceObjectExtention.ProductName + "mac: " + ndInDicSn.MacAddress);
                bool ret = ndInDicSn.ConfigChanged(networkDevice);
                ndInDicSn.Update(networkDevice);
                ndo = ndInDicSn;
                return ret;
            }

            foreach (NetworkDeviceObject ndo2 in _objects)
            {
                // A BOOTP-only entry whose BOOTP MAC matches the discovered MAC gets a new managed
                // extension and is filled from the incoming device; this counts as a change.
                if (ndo2.BootpDeviceObjectExtention != null && ndo2.ManagedDeviceObjectExtention == null && ndo2.BootpDeviceObjectExtention.Mac == networkDevice.MacAddress)
                {
                    Trace.TraceInformation("AddOrUpdate: Update Bootp only Entry " + ndo2.BootpDeviceObjectExtention.IpAddress + "Mac: " + ndo2.BootpDeviceObjectExtention.Mac);

                    // this is a Bootp Only entry, update data in the managed object.
                    ndo2.ManagedDeviceObjectExtention = new ManagedDeviceObject();
                    ndo2.Update(networkDevice);
                    ndo = ndo2;
                    return true;
                }
            }

            foreach (NetworkDeviceObject ndo3 in _objects)
            {
                // A BOOTP-only entry of another MAC address is another device.
                if (ndo3.SerialNumber == "" && ndo3.ManagedDeviceObjectExtention != null && ndo3.IPAddress == networkDevice.IPAddress)
                {
                    Trace.TraceInformation("AddOrUpdate: update " + ndo3.IPAddress + "sn: " + ndo3.Id + "type: " + ndo3.ManagedDeviceObjectExtention.ProductName + "mac: " + ndo3.MacAddress);
                    ndo3.Update(networkDevice);
                    ndo = ndo3;
                    return true;
                }
            }
            // A new device is keyed by serial when it has one and appended to the list otherwise.
            // The serial lookup above already showed that a non-empty serial is not yet a key.
            if (networkDevice.SerialNumber == "")
            {
                _objects.Add(networkDevice);
            }
            else
            {
                ndBySerialNr[networkDevice.SerialNumber] = networkDevice;
            }
            ndo = networkDevice;
            return true;
        }

        /// <summary>
        /// Removes the device from both stores, but the result reports only on the serial map: a
        /// device held only in the list is removed and false is returned.
        /// </summary>
        public bool Remove(NetworkDeviceObject item)
        {
            NetworkDeviceObject ndo = FindObjBySerialNr(item.SerialNumber);
            bool result = false;
            if (ndo != null)
                result = ndBySerialNr.Remove(item.SerialNumber);

            if (_objects.Contains(item))
                _objects.Remove(item);
            return result;
        }
        public bool AddDeviceInfo(int id, DeviceObject item)
        {
            return true;
        }

        public void ReadDataFromXML(String filecontent, bool addDevices)
        {
            XmlDocument xmlData = new XmlDocument();
            // A null resolver keeps the parser from fetching external DTDs or entities.
            xmlData.XmlResolver = null;

            try
            {
                // Companies are cleared only after the text parses, so malformed input returns
                // with all state untouched. Devices are never cleared here, so loading appends to
                // what is already held.
                xmlData.LoadXml(filecontent);

                // Clear the CompanyCollection, once the file is read
                if (addDevices == false)
                    cmpInf.Clear();
            }
            catch (Exception )
            {
                return;
            }
            // load refresh time
            XmlNode RefreshTimeNode = xmlData.SelectSingleNode("/ManagedDeviceCollection/RefreshTime");
            if (RefreshTimeNode != null)
                RefreshTime = DeviceObject.GetIntValue(RefreshTimeNode.InnerText);

            XmlNodeList deviceInfoList = xmlData.SelectNodes("/ManagedDeviceCollection/NetworkDeviceInfo");
            foreach (XmlNode node in deviceInfoList)
            {
                NetworkDeviceObject networkDevice = new NetworkDeviceObject(node);

                // An entry with neither extension is treated as a managed device with an empty
                // extension.
                if (networkDevice.ManagedDeviceObjectExtention == null && networkDevice.BootpDeviceObjectExtention == null)
                    networkDevice.ManagedDeviceObjectExtention = new ManagedDeviceObject();

                // BOOTP-only entries have no serial number or IP address to tell them apart.
                if (networkDevice.ManagedDeviceObjectExtention == null)
                    AddBootp(networkDevice);
                else
                    Add(networkDevice);
            }

            // Read Company Informations
            deviceInfoList = xmlData.SelectNodes("/ManagedDeviceCollection/CompanyInfo");
            foreach (XmlNode node in deviceInfoList)
            {  
                CompanyInfo cmpInfo = new CompanyInfo(node);

                // A company that lacks a Company element or repeats a name makes Dictionary.Add
                // throw. The exception is logged, and the first company with that name is kept.
                try
                {
                    cmpInf.Add(cmpInfo.cmpName, cmpInfo);
                }
                catch (Exception)
                {
                    TalnoRex.Log.DoLog(LogSource.Debug, LogType.LogWarn, "Adding Company Name imposible.");
                }

            }
        }

        /// <summary>
        /// Unwraps a file identified by GetCryptedData. In the base64 form, the decoded text is the
        /// password followed directly by the root element. For example, decoding to
        /// "abc&lt;ManagedDeviceCollection&gt;..." gives pwdEndPos 3, and with pwd "abc" xmlcontent
        /// becomes the text from the root tag on. In the AES form, success means only that
        /// Aes256_Dec returned non-null. An unencrypted document returns false with an empty
        /// xmlcontent.
        /// </summary>
        public static bool CheckPassword(XmlDocument xmlDoc, String pwd, out String xmlcontent)
        {
            SSLCrypto.Crypto crypto = new SSLCrypto.Crypto();
            bool rv = false;
            ECryptType cryptType;
            String cryptData;

            GetCryptedData(xmlDoc,out cryptType, out cryptData);
            xmlcontent = "";
            
            if (cryptType==ECryptType.ECT_base64)
            {
                // just do base64 and check sign
                
                string ret = crypto.B64_Dec(cryptData, 0);
                int pwdEndPos = -1;
                if (ret != null)
                {
                    pwdEndPos = ret.IndexOf("<" + ROOTTAGNAME + ">");
                }
                if (pwdEndPos >= 0)
                {   
                    string localPwd = ret.Remove(pwdEndPos);
                    if (localPwd == pwd)
                    {
                        xmlcontent = ret.Substring(pwdEndPos);
                        rv = true;
                    }
                }
            }
            else if (cryptType == ECryptType.ECT_aes256_base64)
            {
                xmlcontent = crypto.Aes256_Dec(pwd, cryptData);
                if (xmlcontent != null)
                    rv = true;
            }
            return rv;
        }

        // read the crypted data field out from a xml document 
        public static bool GetCryptedData(XmlDocument xmlDoc, out ECryptType cryptType, out String cryptData)
        {
            bool rv = false;
            cryptType = ECryptType.ECT_none;
            cryptData="";
            
            // An md_aes256_b64 root means AES, and a ManagedDeviceCollection root whose entire
            // inner XML is one CDATA section means base64. A plain saved collection has child
            // elements, so it matches neither and returns false with ECT_none.
            XmlNode nodeBase64 = xmlDoc.SelectSingleNode("/md_aes256_b64");
            if (nodeBase64 != null)
            {   
                cryptData = nodeBase64.InnerText;
                cryptType = ECryptType.ECT_aes256_base64;
                rv = true;
            }
            else if ((nodeBase64=xmlDoc.SelectSingleNode("/" + ROOTTAGNAME))!=null)
            {
                string innertxt = nodeBase64.InnerXml;
                if (innertxt.StartsWith("<![CDATA[") && innertxt.EndsWith("]]>"))
                {
                    rv = true;
                    // Strips the 9-character CDATA opener and the 3-character closer:
                    // "<![CDATA[abc]]>" (length 15) gives Substring(9, 3) = "abc".
                    cryptData = innertxt.Substring("<![CDATA[".Length, innertxt.Length - "<![CDATA[".Length - "]]>".Length);
                    cryptType = ECryptType.ECT_base64;
                }
            }
            return rv;
        }

        // check if there is a enc data section in the file 
        public static bool CheckIsFileEncrypted(XmlDocument xmlDoc)
        {
            bool rv = false;

            ECryptType cryptType;
            String cryptedData;
            rv = GetCryptedData( xmlDoc, out cryptType, out cryptedData);

            return rv;
        }

        /// <summary>
        /// Produces the layout that GetCryptedData reads back: a single md_aes256_b64 root whose
        /// CDATA text is the AES output, so its InnerText is the encrypted string.
        /// </summary>
        public XmlDocument DoSaveEnc(String pwd,  String innerxml)
        {
            SSLCrypto.Crypto crypto = new SSLCrypto.Crypto();

            String encData = crypto.Aes256_Enc(pwd,innerxml);
            
            // create ihp data
            XmlDocument xmldoc = new XmlDocument();
            XmlElement aesb64 = xmldoc.CreateElement("md_aes256_b64");
            xmldoc.AppendChild(aesb64);
            XmlCDataSection mdc = xmldoc.CreateCDataSection(encData);
            aesb64.AppendChild(mdc);

            return xmldoc;        
        }


        // construct the System.Xml.XmlDocument file what is needed for write it to the file.
        public XmlDocument CreateXmlDoc()
        {
            XmlDocument xmlDoc = new XmlDocument();
            
            XmlElement parent = xmlDoc.CreateElement(ROOTTAGNAME);
            xmlDoc.AppendChild(parent);

            DeviceObject.AddXmlNode(parent, xmlDoc, "RefreshTime", RefreshTime.ToString());

            // Devices are written before companies, and enumerating AllObjects files serial-keyed
            // devices into cmpInf, so companies created by that pass are included in the company
            // section.
            foreach (NetworkDeviceObject ndo in AllObjects)
            {
                XmlElement nwDevElement = xmlDoc.CreateElement("NetworkDeviceInfo");
                parent.AppendChild(nwDevElement);
                ndo.WriteDataToXML(nwDevElement, xmlDoc);
            }

            // write company information
            if (cmpInf.Count > 0)
            {
                foreach (KeyValuePair<String, CompanyInfo> kv in cmpInf)
                {
                    XmlElement cmpInfElement = xmlDoc.CreateElement("CompanyInfo");
                    parent.AppendChild(cmpInfElement);
                    WriteCompanyDataToXML(cmpInfElement, xmlDoc, kv);
                }
            }

            return xmlDoc;
        }
        public static void AddXmlNode(XmlElement parent, XmlDocument xmlDoc, String elmName, String value)
        {
            XmlElement elm = xmlDoc.CreateElement(elmName);
            elm.InnerText = value;
            parent.AppendChild(elm);
        }
        /// <summary>
        /// Write internal Company Info"mations"
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="kv"></param>
        public void WriteCompanyDataToXML(XmlElement parent, XmlDocument xmlDoc, KeyValuePair<String, CompanyInfo> kv)
        {
            // The dictionary key is written as the name, not cmpName. Flags are written by
            // bool.ToString as "True" or "False", which CompanyInfo.ReadXmlData parses back with
            // Convert.ToBoolean. A null entry gets both flags set to true.
            AddXmlNode(parent, xmlDoc, "Company", kv.Key.ToString());
            if (kv.Value != null)
            {
                AddXmlNode(parent, xmlDoc, "EaspRequest", kv.Value.easpRequest.ToString());
                AddXmlNode(parent, xmlDoc, "PingDevices", kv.Value.pingCmp.ToString());
            }
            else
            { 
                // If there is no CompanyObject
                AddXmlNode(parent, xmlDoc, "EaspRequest", "true");
                AddXmlNode(parent, xmlDoc, "PingDevices", "true");
            }
        }

        /// <summary>
        /// Unknown or differently-cased names do nothing. Otherwise CompanyInfo sets the company
        /// flag and its devices, and the loop below sets the devices again. setEaspRequest works
        /// the same way.
        /// </summary>
        public void setPingDevice(String CompanyName, bool _cmpPing)
        {
            CompanyInfo ci = null;

            cmpInf.TryGetValue(CompanyName, out ci);
            if (ci != null)
            {
                ci.setPingDevice(CompanyName, _cmpPing);
                foreach (NetworkDeviceObject ndo in ci.GetNDeviceList())
                {
                    ndo.PingDevice = _cmpPing;
                }
            }
        }
        public void setEaspRequest(String CompanyName, bool _cmpEaspRequest)
        {
            CompanyInfo ci = null;

            cmpInf.TryGetValue(CompanyName, out ci);
            if (ci != null)
            {
                ci.setEaspRequest(CompanyName, _cmpEaspRequest);
                foreach (NetworkDeviceObject ndo in ci.GetNDeviceList())
                {
                    ndo.EaspRequest = _cmpEaspRequest;
                }
            }
        }

    }


#endregion
}
