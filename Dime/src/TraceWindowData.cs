/*
 * Holds the panel, the device and the trace object kept under one trace ID.
 */
using Dime;
using DeviceManagement;
using cli_trace;

namespace Dime
{
    class TraceWindowData
    {
        public TracePanel panel;
        public UINetworkDevice device;
        public traceIf _trace;
    }
}
