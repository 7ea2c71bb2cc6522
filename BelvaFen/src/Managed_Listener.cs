/*
 * Starts device discovery and lets callers subscribe to discovery events. The snmpDiscovery flag
 * picks the route: the SNMP handler sends a reachability trigger, or the native connector is
 * started. The parameterless constructor passes true to another constructor. Both dispose paths
 * end in CloseListenerData.
 */
using System;

namespace BelvaFen
{
    public partial class Managed_Listener : IDisposable
    {
        unsafe public DiscServiceListener* pInner;
        /// <summary>
        /// Static, so there is one flag for the whole process, not one per listener.
        /// </summary>
        private static bool WinsockInitialized = false;

        /// <summary>
        /// When true, discovery goes through SnmpHandler; when false, it goes through
        /// Managed_Connector.
        /// </summary>
        bool snmpDiscovery;

        public Managed_Listener() : this(true)
        {
        }

        private void DisposeManaged()
        {
            // Managed and native disposal both close the same listener data, so Dispose and the
            // non-disposing path behave alike.
            this.CloseListenerData();
        }

        private void DisposeNative()
        {
            this.CloseListenerData();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.DisposeNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /******************************************************************

            This method initializes ndc event hanlder.
        ******************************************************************/
        unsafe public void SetNdcEventHandler(NdcEventHandler ndcEvh)
        {
            // Delegates combine with +=, so each call adds another subscriber, and adding the same
            // handler twice makes it fire twice.
            this.ndcEventHandler += (ndcEvh);
        }


        /******************************************************************

            This method send discovery request.
        ******************************************************************/
        unsafe public void SendDiscoveryRequest()
        {
            DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Discovery, DeviceManagement.LogType.Debug, "DiscoveryRequest");

            // If the selected backend's pointer is null, the request is silently dropped apart
            // from the log line above.
            if( snmpDiscovery == true )
            {
                if( SnmpHandler.snmpHandler != null )
                {
                    SnmpHandler.snmpHandler->SendTrigger( 0 , 1 );   // device reachability
                }
            }
            else
            {
                if (Managed_Connector.pInner != null)
                {
                    Managed_Connector.pInner->Start();
                }
            }

        }

        /// <summary>
        /// Marshals the adapter name once, uses it to refresh the SNMP address or to switch the
        /// connector's adapter, then frees it at the end.
        /// </summary>
        unsafe public void SendDiscoveryRequest(string adapter)
        {
            bool adaptorNameValid = false;
            sbyte* pString = null;
            
            // Only an empty string skips marshalling; otherwise adaptorNameValid tells the code
            // below that unmanaged memory was allocated.
            if (adapter != String.Empty)
            {
                IntPtr iptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(adapter);

                pString = (sbyte*)iptr.ToPointer();
                adaptorNameValid = true;
            }

            if ( snmpDiscovery == true ) {
                if ( SnmpHandler.snmpHandler != null ) {

                    if ( adaptorNameValid == true ) {
                        SnmpHandler.snmpHandler->RefreshIpAddress( pString );
                    }

                    SnmpHandler.snmpHandler->SendTrigger( 0 , 1 );   // device reachability
                } else {
                    // With SNMP selected but no handler, only a log entry is written and no
                    // request goes out.
                    DeviceManagement.TalnoRex.Log.DoLog( DeviceManagement.LogSource.Discovery , DeviceManagement.LogType.Debug , "SendDiscoveryRequest (snmp) with create" );
                }
            } else if (Managed_Connector.Initialize(false, 0)) {
                // Reached only when Managed_Connector.Initialize(false, 0) returned true. The
                // adapter is switched before Start so the request uses it.
                if (adaptorNameValid)
                {
                    Managed_Connector.pInner->ChangeAdapterByName(pString);
                }
                Managed_Connector.pInner->Start();
            }

            // Freed after both branches so no native call can still be reading the string. The
            // flag ensures only memory this method allocated is released.
            if (adaptorNameValid)
            {
                IntPtr iPtr = new IntPtr(pString);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(iPtr);
            }
        }

        /******************************************************************

            This method sets time for auto trigger
        ******************************************************************/
        unsafe public static void SetPeriodicTriggerTime( Int32 triggerInterval)
        {
            if (Managed_Connector.pInner != null)
            {
                // The interval is narrowed to 16 bits: 70000 becomes 4464 and -1 becomes 65535.
                // Nothing happens if the connector has no native object.
                Managed_Connector.pInner->SetPeriodicTriggerTime((UInt16)triggerInterval);
            }
        }
    }
}
