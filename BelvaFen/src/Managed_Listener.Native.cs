using System;

namespace BelvaFen
{
    public partial class Managed_Listener
    {
        // The handlers of the answering devices; the native listener calls back into OnDevice.
        private NdcEventHandler ndcEventHandler;
        private DiscServiceListener.DiscoverCallback callback;

        unsafe public Managed_Listener(bool create)
        {
            // Kept in a field so the delegate stays reachable for as long as the native listener
            // can still call it.
            callback = OnDevice;
            pInner = DiscServiceListener.Create(callback);
            Managed_Connector.Initialize(false, 0);
        }

        unsafe private void OnDevice(int type, AmDiscoverData* data)
        {
            NdcEventArgs args = new NdcEventArgs(type, new string(data->mac), data->ip, data->gw, data->mask,
                new string(data->name), new string(data->product), new string(data->version), new string(data->serial), data->ipConfStatus);
            // The local copy means an unsubscribe between the null check and the call cannot leave
            // a null handler.
            NdcEventHandler handler = ndcEventHandler;
            if (handler != null)
                handler(this, args);
        }

        unsafe private void CloseListenerData()
        {
            if (pInner != null)
                DiscServiceListener.Delete(pInner);
            pInner = null;
        }
    }
}
