using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace cli_trace
{
    public class traceInterface
    {
        public int ifIndex { get; set; }

        public int ifType { get; set; }

        public int ifUnit
        {
            // Slot and unit come out of the index digits: index 3204 gives slot 3 (3204 / 1000)
            // and unit 2 (204 / 100). The setters do nothing, so these values always follow
            // ifIndex.
            get { return (ifIndex % 1000) / 100; }
            set { }
        }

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

        protected void raise_traceEvent(Object value0, String value1)
        {

            // The null check keeps raising the event from throwing when no listener is attached.
            if ((traceEvent != null))
            {
                traceEvent(value0,value1);
            }
            return;
        }

        public override void InfoEventIf(string p)
        {
            // Interface info is passed on only while readIfList is set; otherwise messages are
            // dropped.
            if (readIfList)
            {
                raise_traceEvent(this, p);
            }
            return;
        }

        public override void CloseRequest()
        {
            if (pData != null)
            {
                Module1.DeleteTraceData(pData, 1);
            }

            // Clearing the pointer after the delete lets CloseRequest run more than once without
            // deleting the same native data twice.
            pData = null;
            return;
        }

        /// <summary>
        /// These setters pass pData through without checking it, so they must be called before
        /// CloseRequest clears it.
        /// </summary>
        public void SetIfData(int _if, UInt32 flags)
        {
            Module1.SetTraceTime(pData, _if, flags);
        }

        public void SetDumpData(uint tei, uint callref)
        {
            Module1.set_tei_callref(pData, tei, callref);
        }

        public void SetTraceLength(int p)
        {
            Module1.SetTraceLevel(pData, p);
        }

        public void SetPcapLength(int p)
        {
            Module1.SetTraceLength(pData, p);
        }

        public void SetFilter(string p)
        {
            sbyte* filter;
            
            // The native filter call takes an ANSI char pointer, so the string is copied to
            // unmanaged memory and freed right after the call. The native side must not keep the
            // pointer past this call.
            IntPtr intPtr = Marshal.StringToHGlobalAnsi(p);
            filter = (sbyte*)intPtr.ToPointer();
            // 66 is passed through unchanged with the filter; its meaning is defined by the native
            // engine.
            Module1.AddTraceFilter(pData, filter, 66);

            IntPtr pnt = new IntPtr(filter);
            Marshal.FreeHGlobal(pnt);
        }

        public void SetChannelInfo(int type)
        {
            Module1.AddTraceChannel(pData, type);
        }

        public void SetWireSharkOn()
        {
            Module1.set_for_wireshark_on(pData);
        }

        public void getLinkTypeList(List<LinkInterface> ltData)
        {
            chantype_descr_s* p;
            LinkInterface wData = null;


            // Walks a native table of records: a string pointer, a short channel type and an int
            // pcap type. The walk stops at the first record whose channel type is -1, and that
            // record is not added.
            for (p = Module1.get_available_chan_types();
                p->chantype != -1;
                p++)
            {
                wData = new LinkInterface();
                // Copies the native name into a managed string, so the entry stays valid after the
                // loop moves on.
                wData.chantypename = new String(p->name);
                wData.chantype = p->chantype;
                wData.pcaptype = p->pcaptype;

                ltData.Add(wData);
            }


            return;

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
        /// Both branches end in CloseRequest, so the native trace data is released whether the call
        /// comes from Dispose or from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool p)
        {
            if (p)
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

        protected void raise_traceEventCapi(Object value0, String value1)
        {

            if ((traceEventCapi != null))
            {
                traceEventCapi(value0, value1);
            }
            return;
        }

        private void final()
        {
            CloseRequest();
        }

        public override void CloseRequest()
        {
            
            if (pCData != null)
            {
                Module1.DeleteCapiData(pCData, 1);
            }

            // Clearing the pointer makes a second CloseRequest, such as Dispose after an explicit
            // close, a no-op.
            pCData = null;

            return;
        }

        public void SetTraceLength(int p)
        {
            Module1.SetCapiLength(pCData, p);
        }

        public void ReadIfList()
        {
        }


        public override void InfoEventIf(string p)
        {
            raise_traceEventCapi(this, p);
        }

        /// <summary>
        /// Native data is released only when disposing is true; this class has no finalizer path
        /// that frees it.
        /// </summary>
        protected virtual void Dispose(bool p)
        {
            if (p)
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
