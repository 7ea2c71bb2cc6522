/*
 * Keeps a static registry of trace windows, keyed by IDs from TraceIdMan. Each entry holds a panel
 * and its device, and SetTraceForId attaches the trace object later. AddTraceWindow also sends the
 * log's trace events to EventTraceData, which writes each message into the panel registered for
 * its ID. Stopping one trace removes its entry and lowers the shared count, and closing all clears
 * the registry and resets the count to zero, so the limit of ten counts only open entries. Break
 * and Restart only switch the log's trace activation off or on and leave the registry unchanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dime;
using DeviceManagement;
using cli_trace;
using System.Timers;

namespace Dime
{
    class TraceWindowHdl
    {   
        /// <summary>
        /// trace ID wird hier berücksichtigt 
        /// </summary>
        public static void EventTraceData(string id, string msg) {
            string str = id;
            TracePanel tp = GetPanelForId(str);
            tp.WriteTraceToBox(msg);            
        }

        private static Dictionary<string, TraceWindowData> traceWdData = new Dictionary<string, TraceWindowData>();

        /// <summary>
        /// Must be set before StopTraceService is called, since that method calls
        /// InvalidateDevicePane on it.
        /// </summary>
        public static MainForm mainForm {get;set;}

        public static string AddTraceWindow(TracePanel panel, UINetworkDevice device)
        {
            // The handler is set on every call, including calls that the limit refuses.
            TalnoRex.Log.SetTraceEventHandler(new LogTraceEventHandler(EventTraceData));
            if (TraceIdMan.checkAddTracePossible())
            {
                string uniqueId = TraceIdMan.getUniqueId();

                traceWdData[uniqueId] = new TraceWindowData();
                traceWdData[uniqueId].panel = panel;
                traceWdData[uniqueId].device = device;

                return uniqueId;
            }
            else
            {
                TalnoRex.Log.DoLog(LogSource.TraceWindow, LogType.Error, "maxTrace exceeded");
                // An empty string tells the caller that the limit was reached, as opposed to a
                // GUID.
                return "";
            }
        }

        /// <summary>
        /// Builds a new panel for every registered ID, shows it in the main form's dock panel and
        /// stores it in place of the old panel. Returns the ID of the last panel enumerated, or ""
        /// when nothing is registered.
        /// </summary>
        public static string ReopenAllTraces(MainForm mainForm)
        {
            string lastID = "";
            foreach (KeyValuePair<string, TraceWindowData> kvp in traceWdData)
            {
                TracePanel tp = new TracePanel(kvp.Value.device);
                tp.ID = kvp.Key;
                tp.Show(mainForm.GetDockPanel());
                // This assignment changes the stored object, not the dictionary, so the
                // enumeration stays valid.
                kvp.Value.panel = tp;
                lastID = tp.ID;
            }
            return lastID;
        }

        public static void CloseAllServices()
        {
            foreach (KeyValuePair<string, TraceWindowData> kvp in traceWdData)
            {   
                TalnoRex.Log.DeactivateTrace(kvp.Key);
                traceWdData[kvp.Key]._trace.CloseRequest();
            }
            // The closed traces leave the registry with their count.
            traceWdData.Clear();
            TraceIdMan.CurrentCount = 0;
        }

        /// <summary>
        /// stoppt trace, löscht trace objekt aus der liste
        /// </summary>
        public static void StopTraceService(string ID)
        {
            TalnoRex.Log.DeactivateTrace(ID);
            // The log deactivation above runs even for unknown IDs; only a registered ID is
            // closed, removed and taken off the count.
            if (traceWdData.ContainsKey(ID))
            {
                traceWdData[ID]._trace.CloseRequest();
                traceWdData.Remove(ID);
                TraceIdMan.CurrentCount--;
                mainForm.InvalidateDevicePane();
            }
        }

        public static void BreakTraceService(string ID)
        {
            TalnoRex.Log.DeactivateTrace_temp(ID);
        }

        public static void RestartTraceService(string ID)
        {
            TalnoRex.Log.ActivateTrace(ID);
        }

        /// <summary>
        /// An unknown ID is logged and yields null; the other lookups below behave the same way.
        /// </summary>
        public static traceIf GetTraceForId(string ID)
        {
            if (!traceWdData.ContainsKey(ID))
            {
                TalnoRex.Log.DoLog(LogSource.TraceWindow, LogType.Error, "trace ID do not exist");
                return null;
            }
            else
            {
                return traceWdData[ID]._trace;
            }
        }

        public static void SetTraceForId(string ID,traceIf _trace)
        {
            if (!traceWdData.ContainsKey(ID))
            {
                TalnoRex.Log.DoLog(LogSource.TraceWindow, LogType.Error, "trace ID do not exist");
            }
            else
            {
                traceWdData[ID]._trace = _trace;
            }
        }

        public static UINetworkDevice GetDeviceForId(string ID)
        {
            if (!traceWdData.ContainsKey(ID))
            {
                TalnoRex.Log.DoLog(LogSource.TraceWindow, LogType.Error, "trace ID do not exist");
                return null;
            }
            else
            {
                return traceWdData[ID].device;
            }
        }

        public static TracePanel GetPanelForId(string ID)
        {
            if (!traceWdData.ContainsKey(ID))
            {
                TalnoRex.Log.DoLog(LogSource.TraceWindow, LogType.Error, "trace ID do not exist");
                return null;
            }
            else
            {
                return traceWdData[ID].panel;
            }
        }
    }
}
