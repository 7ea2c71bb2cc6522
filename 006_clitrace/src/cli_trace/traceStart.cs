using System;

namespace cli_trace
{
    // The halves of trace and CapiTrace that create the native request data, pass the device's
    // address and login, the output files, and start the trace.
    unsafe public partial class trace
    {
        public trace()
        {
            pData = Module1.NewTraceData(false);
        }

        public override void SetBasicData(string host, string pwd, int port)
        {
            TraceSession s = Module1.Session(pData);
            s.Host = host;
            s.Password = pwd;
            s.Port = port;
        }

        /// <summary>
        /// Lines go to the file up to limitBytes (0 or less: no limit).
        /// </summary>
        public void SetTraceFile(string file, int limitBytes)
        {
            Module1.Session(pData).TraceFile = file;
            Module1.Session(pData).TraceFileLimit = limitBytes;
        }

        /// <summary>
        /// Frames go to a pcap file or pipe of the given link type.
        /// </summary>
        public void SetPcapFile(string file, int linkType)
        {
            Module1.Session(pData).PcapFile = file;
            Module1.Session(pData).LinkType = linkType;
        }

        public override void Trace()
        {
            Module1.Session(pData).Start(line => raise_traceEvent(this, line));
        }
    }

    unsafe public partial class CapiTrace
    {
        public CapiTrace()
        {
            pCData = (CapiData*)Module1.NewTraceData(true);
        }

        public override void SetBasicData(string host, string pwd, int port)
        {
            TraceSession s = Module1.Session(pCData);
            s.Host = host;
            s.Password = pwd;
            s.Port = port;
        }

        public void SetTraceFile(string file, int limitBytes)
        {
            Module1.Session(pCData).TraceFile = file;
            Module1.Session(pCData).TraceFileLimit = limitBytes;
        }

        public override void Trace()
        {
            Module1.Session(pCData).Start(line => raise_traceEventCapi(this, line));
        }
    }
}
