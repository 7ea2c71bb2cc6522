using System;

namespace DeviceManagement
{
    /// <summary>
    /// Receives trace output keyed by a trace ID.
    /// </summary>
    public delegate void LogTraceEventHandler(string ID, string msg);


    /// <summary>
    /// Logtype defines the level and type of log information
    /// </summary>
    public enum LogType
    {
        //ds defines levels of importance to mark the importance of the log info
        LogTrace = 0,       //ds trace information
        LogDebug = 1,       //ds debug print type
        LogInfo = 2,        //ds information print 
        LogWarn = 3,        //ds important information that has to be emphasized
        LogError = 4,       //ds error information in a communication process or device handling (very important)
    }

    /// <summary>
    /// Source for the log entry which is used to select an apropriate target or target handling method.
    /// </summary>
    public enum LogSource
    {
        //ds source (type of communication) that is responsible for generating the log message
        Discovery = 0,
        Easp,
        Bootp,
        Tftp,
        Trace,
        SysLog,
        Maint,
        Debug,
        Action,
    }

}
