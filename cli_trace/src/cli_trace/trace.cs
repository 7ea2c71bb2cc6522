/*
 * Wraps a native trace engine for managed callers. The trace and CapiTrace classes each hold a
 * pointer to a native data block. Their setters pass that pointer and the given values straight to
 * TraceEngine functions. CloseRequest deletes the block and clears the pointer, and Dispose leads
 * to CloseRequest. Messages from the engine reach subscribers through InfoEventIf and a per-class
 * event. getLinkTypeList copies the engine's table of channel types into managed LinkInterface
 * objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace cli_trace
{
    public class traceInterface
    {
        public int ifIndex { get; set; }

        public int ifType { get; set; }

        /// <summary>
        /// Always derived from ifIndex as its hundreds digit, and assigned values are discarded:
        /// ifIndex 2345 gives 345 / 100 = 3.
        /// </summary>
        public int ifUnit
        {
            get { return (ifIndex % 1000) / 100; }
            set { }
        }

        /// <summary>
        /// Always derived from ifIndex as the part above the thousands: ifIndex 2345 gives 2345 /
        /// 1000 = 2.
        /// </summary>
        public int ifSlot
        {
            get { return(ifIndex / 1000); }
            set { }
        }

        public string ifDesciption { get; set; }
    }

    public class LinkInterface
    {
        public string chantypename { get; set; }

        public int chantype { get; set; }

        public int pcaptype { get; set; }
    }

    /// <summary>
    /// Shared contract that lets trace and CapiTrace be driven the same way.
    /// </summary>
    public abstract class traceIf
    {
        public abstract void CloseRequest();

        public abstract void SetBasicData(string host, string pwd, int port);

        public abstract void Trace();

        public abstract void InfoEventIf(string p0);

    }

    public delegate void traceEventHandler(Object sender, string message);
    public delegate void traceEventHandlerCapi(Object sender, string message);

    unsafe public partial class trace : traceIf, IDisposable
    {
        // trace object, including socket and data
        private TraceObserverCli* cmd;
        private TraceSocketWin* socket;
        private TraceData* pData;

        private Boolean readIfList = false;


        // Event raise events from controller class
        public event traceEventHandler traceEvent;

        protected void RaiseTraceEvent(Object sender, String message)
        {
            if (traceEvent != null)
            {
                traceEvent(sender, message);
            }
        }

        /// <summary>
        /// Messages are only raised while readIfList is true; otherwise they are dropped silently.
        /// </summary>
        public override void InfoEventIf(string p)
        {
            if (readIfList)
            {
                RaiseTraceEvent(this, p);
            }
        }

        public override void CloseRequest()
        {
            // The null check plus the reset below mean a second call finds null and skips
            // deletion.
            if (pData != null)
            {
                TraceEngine.DeleteTraceData(pData, 1);
            }

            pData = null;
        }

        /// <summary>
        /// This and the following setters pass pData as is, so they need a live block; after
        /// CloseRequest they pass null.
        /// </summary>
        public void SetIfData(int _if, UInt32 flags)
        {
            TraceEngine.SetTraceTime(pData, _if, flags);
        }

        public void SetDumpData(uint tei, uint callref)
        {
            TraceEngine.set_tei_callref(pData, tei, callref);
        }

        /// <summary>
        /// The method name and the engine call differ: this calls SetTraceLevel.
        /// </summary>
        public void SetTraceLength(int p)
        {
            TraceEngine.SetTraceLevel(pData, p);
        }

        /// <summary>
        /// This forwards to the engine's SetTraceLength.
        /// </summary>
        public void SetPcapLength(int p)
        {
            TraceEngine.SetTraceLength(pData, p);
        }

        public void SetFilter(string p)
        {
            // The string is copied to unmanaged ANSI memory, and that memory is freed as soon as
            // AddTraceFilter returns.
            IntPtr intPtr = Marshal.StringToHGlobalAnsi(p);
            TraceEngine.AddTraceFilter(pData, (sbyte*)intPtr.ToPointer(), 66);

            Marshal.FreeHGlobal(intPtr);
        }

        public void SetChannelInfo(int type)
        {
            TraceEngine.AddTraceChannel(pData, type);
        }

        public void SetWireSharkOn()
        {
            TraceEngine.set_for_wireshark_on(pData);
        }

        public void getLinkTypeList(List<LinkInterface> ltData)
        {
            chantype_descr_s* p;
            LinkInterface wData = null;


            // Walks a native table of records: a string pointer, a short channel type and an int
            // pcap type. The walk stops at the first record whose channel type is -1, and that
            // record is not added.
            for (p = TraceEngine.get_available_chan_types();
                p->chantype != -1;
                p++)
            {
                wData = new LinkInterface();
                // Copies the null-terminated ANSI name into a managed string.
                wData.chantypename = new String(p->name);
                wData.chantype = p->chantype;
                wData.pcaptype = p->pcaptype;

                ltData.Add(wData);
            }
        }

        private void final()
        {
            release();
        }

        private void release()
        {
            CloseRequest();
        }

        /// <summary>
        /// Both branches end in CloseRequest, so disposal is the same either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                //  free managed objects
                final();
            }
            else
            {
                //  free unmanaged objects
                release();
            }
        }

        /// <summary>
        /// Calls Dispose(true), then suppresses finalization, since the native block has already
        /// been released.
        /// </summary>
        public void Dispose()
        {
            //  True: giving possibility to free managed objects
            Dispose(true);
            //  stop running finalizers
            //  because all needed work
            //  has already done by this method
            GC.SuppressFinalize(this);
        }

    }

    unsafe public partial class CapiTrace : traceIf, IDisposable
    {
        // trace object, including socket and data
        private TraceObserverCli* cmd;
        private TraceSocketWin* socket;
        private CapiData* pCData;

        // Event raise events from controller class
        public event traceEventHandlerCapi traceEventCapi;

        protected void RaiseTraceEventCapi(Object sender, String message)
        {
            if (traceEventCapi != null)
            {
                traceEventCapi(sender, message);
            }
        }

        private void final()
        {
            CloseRequest();
        }

        /// <summary>
        /// Same release rule as in trace: the pointer is cleared, so repeated calls delete only
        /// once.
        /// </summary>
        public override void CloseRequest()
        {
            
            if (pCData != null)
            {
                TraceEngine.DeleteCapiData(pCData, 1);
            }

            pCData = null;
        }

        /// <summary>
        /// The given value goes to the engine's SetCapiLength on the CAPI data block.
        /// </summary>
        public void SetTraceLength(int p)
        {
            TraceEngine.SetCapiLength(pCData, p);
        }

        public void ReadIfList()
        {
        }


        /// <summary>
        /// Unlike trace, this raises the event every time, with no flag checked.
        /// </summary>
        public override void InfoEventIf(string p)
        {
            RaiseTraceEventCapi(this, p);
        }

        /// <summary>
        /// Dispose(false) does nothing here; only Dispose(true) releases the block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                final();
            }
        }

        public void Dispose()
        {
            //  True: giving possibility to free managed objects
            Dispose(true);
            //  stop running finalizers
            //  because all needed work
            //  has already done by this method
            GC.SuppressFinalize(this);
        }
    }
}
