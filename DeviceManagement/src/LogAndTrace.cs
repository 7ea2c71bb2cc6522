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

        // the names the other parts use for these levels
        Trace = LogTrace,
        Debug_2 = LogTrace,
        Debug = LogDebug,
        DEBUG = LogDebug,
        DoLog = LogDebug,
        Info = LogInfo,
        INFO = LogInfo,
        INF = LogInfo,
        LOG_INFO = LogInfo,
        Protocol = LogInfo,
        LOG_WARNING = LogWarn,
        Error = LogError,
        ERROR = LogError,
        LOG_ERROR = LogError,
        LOG_DEVICE_INFO = 5,
        LOG_DEVICE_STATUS = 6,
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

        // the names the other parts use for these sources
        DISCOVERY = Discovery,
        EaspCtrl = Easp,
        DHCP = Bootp,
        UtilBootp = Bootp,
        GUI_TFTP_SERVER = Tftp,
        DimeSyslog = SysLog,
        LSRC_DIME = Debug,
        BASE = Debug,
        DEVICE = Debug,
        IpSet = Debug,
        TraceWindow = Debug,
        Dime = Debug,
        DIME = Debug,
        FwrFile = Debug,
        APPLICATION = Action,
        APP = Action,
    }

    /// <summary>
    /// Levels passed as the int level of ILog.Trace.
    /// </summary>
    public static class LogLevel
    {
        public const int TraceDetails = 3;
    }

}
