using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using DeviceManagement;
using RALSABEX.Net3;

namespace Dime
{
    /// <summary>
    /// The four tree levels that the device list is filtered by; "" matches every value.
    /// </summary>
    public class DeviceFilter
    {
        private string[] levels = { "_All_Devices_", "", "", "" };

        public void set_all_filter(string filter0, string filter1, string filter2, string filter3)
        {
            levels = new[] { filter0, filter1, filter2, filter3 };
        }

        public string get_filter2()
        {
            return levels[2];
        }

        /// <summary>
        /// Level 1 is the company or the location, as the tree groups; levels 2 and 3 are the
        /// device's group and product.
        /// </summary>
        public bool Matches(UINetworkDevice nd, string criteria)
        {
            string level1 = criteria == "location" ? nd.LocationSplit : nd.level1;
            return (levels[1] == "" || levels[1] == level1)
                && (levels[2] == "" || levels[2] == nd.level2)
                && (levels[3] == "" || levels[3] == nd.level3);
        }
    }

    /// <summary>
    /// Keeps the program's devices: the device data and companies in a ManagedDeviceCollection, one
    /// UINetworkDevice for each device, the lists the panels show, the current device and the tree
    /// filter. It is the log observer that hands each device its log lines.
    /// </summary>
    public class DeviceManager : ILoggerObserver, INotifyPropertyChanged
    {
        private readonly ManagedDeviceCollection collection = new ManagedDeviceCollection();
        private readonly List<UINetworkDevice> devices = new List<UINetworkDevice>();
        private readonly SortableBindingList<UINetworkDevice> devicesFilteredList = new SortableBindingList<UINetworkDevice>();
        private readonly SortableBindingList<UINetworkDevice> devicesFilteredListBootp = new SortableBindingList<UINetworkDevice>();
        private readonly DelegateMarshaler delegateQueue = DelegateMarshaler.Create();
        private UINetworkDevice currentDevice;
        private PropertyRepresentationDynamic currentProperty;
        private string sortCriteria = "company";

        public DeviceFilter filter = new DeviceFilter();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when devices or their data changed, so the views can refresh.
        /// </summary>
        public event EventHandler Updated;

        public ManagedDeviceCollection Collection
        {
            get { return collection; }
        }

        public IDelegateQueue DelegateQueue
        {
            get { return delegateQueue; }
        }

        public IEnumerable<UINetworkDevice> DevicesAll
        {
            get { return devices.ToArray(); }
        }

        public SortableBindingList<UINetworkDevice> DevicesFilteredList
        {
            get { return devicesFilteredList; }
        }

        public SortableBindingList<UINetworkDevice> DevicesFilteredListBootp
        {
            get { return devicesFilteredListBootp; }
        }

        /// <summary>
        /// Setting it, even to the same device, rebuilds the property view.
        /// </summary>
        public UINetworkDevice CurrentDevice
        {
            get { return currentDevice; }
            set
            {
                currentDevice = value;
                currentProperty = value == null ? null : new PropertyRepresentationDynamic(value);
                NotifyPropertyChanged("CurrentProperty");
            }
        }

        public PropertyRepresentationDynamic CurrentProperty
        {
            get { return currentProperty; }
        }

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public void UpdateObservers()
        {
            if (Updated != null)
                Updated(this, EventArgs.Empty);
        }

        #region devices

        /// <summary>
        /// Adds a device the user entered, or one discovered on the network.
        /// </summary>
        public void AddDevice(UINetworkDevice nd)
        {
            collection.Add(nd.Device);
            devices.Add(nd);
            collection.AddCmpToCmpInf(nd.CompanyName, nd.Device, nd.EaspRequest, nd.PingDevice);
            RefreshLists();
        }

        /// <summary>
        /// A device that answered a discovery: an unknown one is added, a known one updated in place.
        /// Returns the device's UINetworkDevice.
        /// </summary>
        public UINetworkDevice DeviceDiscovered(NetworkDeviceObject discovered)
        {
            if (discovered.ManagedDeviceObjectExtention == null)
                discovered.ManagedDeviceObjectExtention = new ManagedDeviceObject();
            NetworkDeviceObject ndo;
            collection.AddOrUpdate(discovered, out ndo);
            UINetworkDevice nd = Find(ndo);
            if (nd == null)
            {
                nd = new UINetworkDevice(this, ndo);
                devices.Add(nd);
                collection.AddCmpToCmpInf(nd.CompanyName, ndo, nd.EaspRequest, nd.PingDevice);
            }
            nd.NotifyPropertyChangeForAllGridData();
            RefreshLists();
            return nd;
        }

        public UINetworkDevice Find(NetworkDeviceObject ndo)
        {
            return devices.FirstOrDefault(nd => nd.Device == ndo);
        }

        public void SetIP(UINetworkDevice nd, string ip)
        {
            nd.IPAddress = ip;
            UpdateObservers();
        }

        public bool IsIPAddressInUse(string ip, UINetworkDevice nd)
        {
            return devices.Any(other => other != nd && other.IPAddress == ip);
        }

        public bool IsKnownSerialNr(string serial)
        {
            return collection.IsSerialNumber(serial);
        }

        /// <summary>
        /// A device reported its serial number: a device already known under that number is
        /// replaced by this one.
        /// </summary>
        public void CheckAddNewSerialNr(string serial, UINetworkDevice nd)
        {
            NetworkDeviceObject known = collection.FindObjBySerialNr(serial);
            if (known != null && known != nd.Device)
            {
                UINetworkDevice old = Find(known);
                if (old != null)
                    DeleteNoNotify(old);
            }
        }

        /// <summary>
        /// A device's serial number changed: it is filed again under the new number.
        /// </summary>
        public void SerialNumberChangedHandler(object sender, EventArgs e)
        {
            UINetworkDevice nd = sender as UINetworkDevice;
            if (nd == null || !devices.Contains(nd))
                return;
            CheckAddNewSerialNr(nd.SerialNumber, nd);
            RemoveFromCollection(nd);
            collection.Add(nd.Device);
            collection.AddCmpToCmpInf(nd.CompanyName, nd.Device, nd.EaspRequest, nd.PingDevice);
            RefreshLists();
        }

        public void UIDevicePropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            UINetworkDevice nd = sender as UINetworkDevice;
            if (nd != null && e.PropertyName == "CompanyName" && devices.Contains(nd))
                collection.MoveDeviceFromCmpToCmp(nd.CompanyName, nd.Device);
            UpdateObservers();
        }

        /// <summary>
        /// Events queued on a device (progress of a request) are handled on the UI thread.
        /// </summary>
        public void OnNDEventQueue(UINetworkDevice nd, string msg)
        {
            delegateQueue.BeginInvoke<UINetworkDevice, string>(HandleNDEventQueue, nd, msg);
        }

        private void HandleNDEventQueue(UINetworkDevice nd, string msg)
        {
            nd.HandleNdEventQueue();
            UpdateObservers();
        }

        // Takes the device out of the collection and out of its company.
        private void RemoveFromCollection(UINetworkDevice nd)
        {
            collection.Remove(nd.Device);
            foreach (KeyValuePair<string, CompanyInfo> company in collection.GetAllCmpDev())
                company.Value.DeleteDevice(company.Value, nd.Device);
        }

        public void DeleteNoNotify(UINetworkDevice nd)
        {
            RemoveFromCollection(nd);
            devices.Remove(nd);
            if (currentDevice == nd)
                CurrentDevice = null;
            Fill(devicesFilteredList, devicesFilteredList.Where(other => other != nd).ToList());
            Fill(devicesFilteredListBootp, devicesFilteredListBootp.Where(other => other != nd).ToList());
        }

        public void DeleteBootp(UINetworkDevice nd)
        {
            Fill(devicesFilteredListBootp, devicesFilteredListBootp.Where(other => other != nd).ToList());
        }

        public void NotifyDelete()
        {
            RefreshLists();
        }

        #endregion

        #region files

        /// <summary>
        /// The device list as it is written to a file.
        /// </summary>
        public string DeviceListXml
        {
            get { return collection.CreateXmlDoc().OuterXml; }
        }

        /// <summary>
        /// Writes the devices, companies and BOOTP entries to the file, encrypted when a password
        /// is given.
        /// </summary>
        public void Save(string fileName, string password)
        {
            XmlDocument doc = collection.CreateXmlDoc();
            if (!string.IsNullOrEmpty(password))
                doc = collection.DoSaveEnc(password, doc.OuterXml);
            doc.Save(fileName);
        }

        /// <summary>
        /// Replaces the devices by those of a device list (the plain XML of a file).
        /// </summary>
        public void Load(string xml)
        {
            foreach (UINetworkDevice nd in devices.ToArray())
                DeleteNoNotify(nd);
            collection.ReadDataFromXML(xml, false);
            foreach (NetworkDeviceObject ndo in collection.DeviceList)
            {
                UINetworkDevice nd = new UINetworkDevice(this, ndo);
                devices.Add(nd);
                // A BOOTP-only entry joins no company, as one made by AddBootpDevice.
                if (ndo.ManagedDeviceObjectExtention != null)
                    collection.AddCmpToCmpInf(nd.CompanyName, ndo, ndo.EaspRequest, ndo.PingDevice);
            }
            RefreshLists();
        }

        #endregion

        #region lists and filter

        public void SortAllDevices(string criteria)
        {
            sortCriteria = criteria;
            List<UINetworkDevice> matching = devices.Where(nd => nd.Device.ManagedDeviceObjectExtention != null && filter.Matches(nd, criteria))
                .OrderBy(nd => criteria == "location" ? nd.LocationSplit : nd.level1)
                .ThenBy(nd => nd.level2).ThenBy(nd => nd.level3).ThenBy(nd => nd.IPAddress).ToList();
            Fill(devicesFilteredList, matching);
            UpdateObservers();
        }

        private void RefreshLists()
        {
            Fill(devicesFilteredListBootp, devices.Where(nd => nd.Device.BootpDeviceObjectExtention != null).ToList());
            SortAllDevices(sortCriteria);
        }

        // The list is brought to the items one removal or insertion at a time: Mono's grids lose
        // their rows on a reset of a bound list.
        private static void Fill(SortableBindingList<UINetworkDevice> list, List<UINetworkDevice> items)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                if (!items.Contains(list[i]))
                    list.RemoveAt(i);
            for (int i = 0; i < items.Count; i++)
            {
                if (i < list.Count && list[i] == items[i])
                    continue;
                int at = list.IndexOf(items[i]);
                if (at >= 0)
                    list.RemoveAt(at);
                list.Insert(i, items[i]);
            }
        }

        #endregion

        #region bootp

        /// <summary>
        /// A device known only by the MAC it asked for an address with: it gets an empty BOOTP
        /// entry, once.
        /// </summary>
        public void AddBootpDevice(string mac)
        {
            if (devices.Any(nd => cli_bootp.bootp.NormalizeMac(nd.MacAddress) == mac
                || nd.Device.BootpDeviceObjectExtention != null && cli_bootp.bootp.NormalizeMac(nd.Device.BootpDeviceObjectExtention.Mac) == mac))
                return;
            NetworkDeviceObject ndo = new NetworkDeviceObject();
            ndo.BootpDeviceObjectExtention = new BootpDeviceObject { Mac = mac };
            collection.AddBootp(ndo);
            devices.Add(new UINetworkDevice(this, ndo));
            RefreshLists();
            UpdateObservers();
        }

        /// <summary>
        /// The BOOTP entries in the form the BOOTP server keeps them.
        /// </summary>
        public IEnumerable<cli_bootp.deviceData> BootpEntries
        {
            get
            {
                return devices.Where(nd => nd.Device.BootpDeviceObjectExtention != null).Select(nd => ToBootpEntry(nd.Device.BootpDeviceObjectExtention)).ToList();
            }
        }

        public static cli_bootp.deviceData ToBootpEntry(BootpDeviceObject b)
        {
            return new cli_bootp.deviceData(b.DeviceName, b.Mac, b.IpAddress, b.NetMask, b.DomainName, b.Dns1, b.Dns2, b.TimeServer, b.SysLogHost, b.BootFile, b.Ignored, (int)b.TimeOffset);
        }

        public bool HasBootpWithFileConfig()
        {
            return devices.Any(nd => nd.BootpCfFile != "");
        }

        public BootpSetError IsBootpEntry(UINetworkDevice data, NetworkDeviceObject reference)
        {
            return collection.IsBootpEntry(data.Device, reference);
        }

        #endregion

        #region companies

        public Dictionary<string, CompanyInfo> GetAllCmpDic()
        {
            return collection.GetAllCmpDev();
        }

        public CompanyInfo GetCompanyInfoWithName(string name)
        {
            return collection.GetCompanyWithID(name);
        }

        public void AddCompany(string name, NetworkDeviceObject device, bool easpRequest, bool pingDevice)
        {
            collection.AddCmpToCmpInf(name, device, easpRequest, pingDevice);
        }

        public void chgCompanyName(string oldName, string newName)
        {
            collection.chgKey(oldName, newName);
        }

        public void SetEaspCmpDev(string name, bool easpRequest)
        {
            collection.setEaspRequest(name, easpRequest);
        }

        public void SetPingCmpDev(string name, bool pingDevice)
        {
            collection.setPingDevice(name, pingDevice);
        }

        public void RemoveCmpByName(string name)
        {
            collection.RemoveEmptyCompanyByID(name);
        }

        #endregion

        #region ILoggerObserver

        /// <summary>
        /// A log line for a device (named by its id, or by its IP address, which the HTTPS layer
        /// also fills with the id, or by IP and serial number) goes to that device's log.
        /// </summary>
        public void UpdateData(LogMsg msg, LogKey key)
        {
            foreach (UINetworkDevice nd in devices.ToArray())
            {
                bool match;
                if (key.Id != "")
                    match = nd.Device.Id == key.Id;
                else if (key.Serial != "")
                    match = nd.SerialNumber == key.Serial;
                else if (key.Ip != "")
                    match = nd.IPAddress == key.Ip || nd.Device.Id == key.Ip;
                else
                    match = key.Mac != "" && nd.MacAddress == key.Mac;
                if (match)
                    nd.UpdateLog(msg);
            }
        }

        #endregion
    }
}
