using System;

namespace cli_trace
{
    // The parts of trace and CapiTrace that create the native request data, pass the device's
    // address and login, the output files, and start the trace.
    unsafe public partial class trace
    {
        public trace()
        {
            pData = TraceEngine.NewTraceData(false);
        }

        public override void SetBasicData(string host, string pwd, int port)
        {
            TraceSession s = TraceEngine.Session(pData);
            s.Host = host;
            s.Password = pwd;
            s.Port = port;
        }

        /// <summary>
        /// Lines go to the file up to limitBytes (0 or less: no limit).
        /// </summary>
        public void SetTraceFile(string file, int limitBytes)
        {
            TraceEngine.Session(pData).TraceFile = file;
            TraceEngine.Session(pData).TraceFileLimit = limitBytes;
        }

        /// <summary>
        /// Frames go to a pcap file or pipe of the given link type.
        /// </summary>
        public void SetPcapFile(string file, int linkType)
        {
            TraceEngine.Session(pData).PcapFile = file;
            TraceEngine.Session(pData).LinkType = linkType;
        }

        public override void Trace()
        {
            TraceEngine.Session(pData).Start(line => RaiseTraceEvent(this, line));
        }
    }

    unsafe public partial class CapiTrace
    {
        public CapiTrace()
        {
            pCData = (CapiData*)TraceEngine.NewTraceData(true);
        }

        public override void SetBasicData(string host, string pwd, int port)
        {
            TraceSession s = TraceEngine.Session(pCData);
            s.Host = host;
            s.Password = pwd;
            s.Port = port;
        }

        public void SetTraceFile(string file, int limitBytes)
        {
            TraceEngine.Session(pCData).TraceFile = file;
            TraceEngine.Session(pCData).TraceFileLimit = limitBytes;
        }

        public override void Trace()
        {
            TraceEngine.Session(pCData).Start(line => RaiseTraceEventCapi(this, line));
        }
    }
}
