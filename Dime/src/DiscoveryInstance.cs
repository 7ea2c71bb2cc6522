using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using BelvaFen;
using DeviceManagement;
using RALSABEX.Networks;

namespace Dime
{
    /// <summary>
    /// The program's device discovery through BelvaFen: it sends the discovery request, turns
    /// each answer into a NetworkDeviceObject for the device manager and the registered
    /// observers, and runs the multicast IP set of a device.
    /// </summary>
    public class DiscoveryInstance
    {
        // ipStatus values of the discovery answer and the IP set
        private const int IpStatusStatic = 1;
        private const int IpStatusDhcp = 2;

        private static readonly DiscoveryInstance discovery = new DiscoveryInstance();

        private DeviceManager dm;
        private Managed_Listener listener;
        private readonly List<DiscoveryObserver> observers = new List<DiscoveryObserver>();
        private readonly List<Timer> timers = new List<Timer>();

        public static DiscoveryInstance Discovery
        {
            get { return discovery; }
        }

        /// <summary>
        /// The thread of a multicast IP set while one runs, else null.
        /// </summary>
        public Thread SetThread { get; private set; }

        /// <summary>
        /// Starts listening for answers on behalf of the device manager.
        /// </summary>
        public void Start(DeviceManager _dm)
        {
            dm = _dm;
            IPAddress address;
            if (IPAddress.TryParse(Properties.Settings.Default.DiscoveryAddress, out address))
                AmConnector.Target = new IPEndPoint(address, Properties.Settings.Default.DiscoveryPort);
            if (listener == null)
            {
                listener = new Managed_Listener(true);
                listener.SetNdcEventHandler(OnNdcEvent);
            }
        }

        public void Stop()
        {
            if (listener != null)
                listener.Dispose();
            listener = null;
        }

        /// <summary>
        /// Sends a discovery request; when the discovery time is over, each device that did not
        /// answer is marked as not discovered.
        /// </summary>
        public void SendDiscoveryRequest()
        {
            DateTime request = DateTime.Now;
            LastDiscoveryTime.LastDiscoveryReq = request;
            listener.SendDiscoveryRequest();
            // The timer is kept in the list until it fired, so that it is not collected before.
            Timer timer = new Timer(delegate (object self)
            {
                lock (timers)
                    timers.Remove((Timer)self);
                ((Timer)self).Dispose();
                dm.DelegateQueue.BeginInvoke<DateTime, string>(DiscoveryOver, request, "");
            });
            lock (timers)
                timers.Add(timer);
            timer.Change(Properties.Settings.Default.DiscoverTimeout, Timeout.Infinite);
        }

        private void DiscoveryOver(DateTime request, string unused)
        {
            foreach (UINetworkDevice nd in dm.DevicesAll)
                if (nd.Device.ManagedDeviceObjectExtention != null)
                    nd.IsInDiscoveredState(request);
            dm.UpdateObservers();
        }

        /// <summary>
        /// Sends a new request whose answers reach the observer until it is unregistered.
        /// </summary>
        public void ConfirmByDiscovery(DiscoveryObserver observer)
        {
            lock (observers)
            {
                if (!observers.Contains(observer))
                    observers.Add(observer);
            }
            SendDiscoveryRequest();
        }

        public void UnregisterDiscoveryObserver(DiscoveryObserver observer)
        {
            lock (observers)
                observers.Remove(observer);
        }

        /// <summary>
        /// Writes the device's new IP, mask, gateway and mode to it by multicast; the result goes to
        /// observer.MulticastSetFinished. Returns false when the set could not start.
        /// </summary>
        public bool InetSet(INetworkDevice device, MulticastSetObserver observer)
        {
            if (SetThread != null || string.IsNullOrEmpty(device.MacAddress))
                return false;
            string ip = string.IsNullOrEmpty(device.TargetIP) ? device.IPAddress : device.TargetIP;
            string mac = device.MacAddress;
            string password = device.Password;
            ushort status = (ushort)(device.IPAddressMode == NetworkDeviceObject.IPAddressModeEnum.DHCP ? IpStatusDhcp : IpStatusStatic);
            uint ipAddr = (uint)IPConversion.IPToLong(ip), gwAddr = (uint)IPConversion.IPToLong(device.Gateway), mask = (uint)IPConversion.IPToLong(device.SubnetMask);
            SetThread = new Thread(delegate ()
            {
                bool ok;
                unsafe
                {
                    Managed_AmDevice amDevice = new Managed_AmDevice { macAddress = mac, ipAddr = ipAddr, gwAddr = gwAddr, subnetMask = mask };
                    Managed_AmDevice.pInner = AmDevice.Create(mac, ipAddr, gwAddr, mask);
                    amDevice.SetPassword(password);
                    amDevice.IpStatusSet(status);
                    using (Managed_AmAdmin admin = new Managed_AmAdmin())
                        ok = admin.SetIp(amDevice) == 0 && amDevice.ErrorGetCode() == 0;
                    Amarrs.Mem.Free(Managed_AmDevice.pInner);
                    Managed_AmDevice.pInner = null;
                }
                SetThread = null;
                observer.MulticastSetFinished(ok);
            });
            SetThread.IsBackground = true;
            SetThread.Start();
            return true;
        }

        /// <summary>
        /// The device as the answer describes it, marked as discovered now.
        /// </summary>
        public static NetworkDeviceObject ToDevice(NdcEventArgs e)
        {
            NetworkDeviceObject ndo = new NetworkDeviceObject();
            ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
            ndo.IPAddress = IPConversion.LongToIP(e._ip);
            ndo.SubnetMask = IPConversion.LongToIP(e._mask);
            ndo.Gateway = IPConversion.LongToIP(e._gw);
            ndo.MacAddress = e._mac;
            ndo.DeviceName = e._name;
            ndo.ManagedDeviceObjectExtention.ProductName = e._productName;
            ndo.ManagedDeviceObjectExtention.SoftwareVersion = e._versionString;
            ndo.SerialNumber = e._serialNumber;
            ndo.IPAddressMode = e._ipConfStatus == IpStatusDhcp ? NetworkDeviceObject.IPAddressModeEnum.IP_DYNAMIC : NetworkDeviceObject.IPAddressModeEnum.IP_STATIC;
            ndo.SetDiscovered(false);
            return ndo;
        }

        private void OnNdcEvent(object sender, NdcEventArgs e)
        {
            if (dm != null)
                dm.DelegateQueue.BeginInvoke<NdcEventArgs, string>(DeviceAnswered, e, "");
        }

        private void DeviceAnswered(NdcEventArgs e, string unused)
        {
            TalnoRex.Log.DoLog(LogSource.Discovery, LogType.Debug, "DiscoveryResponse", LogKey.KeyIP(IPConversion.LongToIP(e._ip)));
            UINetworkDevice nd = dm.DeviceDiscovered(ToDevice(e));
            nd.IsInDiscoveredState(LastDiscoveryTime.LastDiscoveryReq);
            DiscoveryObserver[] current;
            lock (observers)
                current = observers.ToArray();
            foreach (DiscoveryObserver observer in current)
                observer.DeviceDiscovered(ToDevice(e));
        }
    }
}
