using System;

namespace BelvaFen
{
    /// <summary>
    /// The connector singleton of the native discovery engine.
    /// </summary>
    public static unsafe class Managed_Connector
    {
        public static AmConnector* pInner;

        public static bool Initialize(bool periodic, int interval)
        {
            if (pInner == null)
                pInner = AmConnector.Create();
            if (periodic)
                pInner->SetPeriodicTriggerTime((UInt16)interval);
            return true;
        }
    }

    public partial class Managed_Listener
    {
        // The handlers of the answering devices; the native listener calls back into OnDevice.
        private NdcEventHandler ndcEventHandler;
        private DiscServiceListener.DiscoverCallback callback;

        unsafe public Managed_Listener(bool create)
        {
            callback = OnDevice;
            pInner = DiscServiceListener.Create(callback);
            Managed_Connector.Initialize(false, 0);
        }

        unsafe private void OnDevice(int type, AmDiscoverData* data)
        {
            NdcEventArgs args = new NdcEventArgs(type, new string(data->mac), data->ip, data->gw, data->mask,
                new string(data->name), new string(data->product), new string(data->version), new string(data->serial), data->ipConfStatus);
            NdcEventHandler handler = ndcEventHandler;
            if (handler != null)
                handler(this, args);
        }

        unsafe private void CloseListerData()
        {
            if (pInner != null)
                DiscServiceListener.Delete(pInner);
            pInner = null;
        }
    }

    public partial class NdcEventArgs
    {
        unsafe private void init(Int32 _type, AmDiscoverData* add)
        {
            this.ndcType = _type;
            this._ip = add->ip;
            this._gw = add->gw;
            this._mask = add->mask;
            this._mac = new string(add->mac);
            this._name = new string(add->name);
            this._ipConfStatus = add->ipConfStatus;
        }
    }

    public unsafe partial class Managed_AmAdmin
    {
        /// <summary>
        /// Sends the device's new address, mask and gateway to it; returns the device's error code,
        /// 0 on success.
        /// </summary>
        public Int32 SetIp(Managed_AmDevice device)
        {
            return AmAdmin.SetIp(pInner, Managed_AmDevice.pInner);
        }

        private void DisposeNative()
        {
            if (this.pInner != null)
                Amarrs.Mem.Free(this.pInner);
            this.pInner = null;
        }
    }
}
