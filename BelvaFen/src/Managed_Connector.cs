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
}
