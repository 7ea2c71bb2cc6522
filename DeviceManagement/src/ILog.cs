using RALSABEX.Net3;

namespace DeviceManagement
{
    /// <summary>
    /// Log interface defines methods that can be invoked by different sources of external communication. for example Bootp and Easp.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// DoLog writes a unique ID, the log type level and the source that the message originated from, to the log file.
        /// </summary>
        /// <param name="source">
        /// The source of the communication that generated the log entry
        /// </param>
        /// <param name="level">
        /// The level of importance of the log message 
        /// </param>
        /// <param name="msgId">
        /// the message ID that is identified in the StringTable
        /// </param>
        void DoLog(LogSource source, LogType level, string msgId);
        /// <summary>
        /// The key ties the message to one device so observers can attribute it.
        /// </summary>
        void DoLog(LogSource source, LogType level, string msgId, LogKey key);
        void DoLog(LogSource source, LogType level, string msgId, string msgInfo, LogKey key);

        /// <summary>
        /// Level is an int here, unlike DoLog, which takes LogType.
        /// </summary>
        void Trace(LogSource source, int level, LogKey key, string msg);
        void Trace(LogSource source, int level, string msg);
        void SetLogFileSize(long size);

        void RegisterLogObserver(ILoggerObserver observer);
        void AddLogTargetLogDimeM(LogSource source);
        void AddLogTargetTrace(string id);

        void SetCompanyAndProduct(string company, string product);
        void SetLogLevel(int level);

        void Deactiveate();
        void Activate();

        void DeactivateTrace(string ID);
        /// <summary>
        /// Pairs with ActivateTrace to pause a trace target without removing it.
        /// </summary>
        void DeactivateTrace_temp(string ID);
        void ActivateTrace(string ID);

        int GetLogLevel();

        void SetTraceEventHandler(LogTraceEventHandler eh);
        void SetTargetEventHandler(DebugTargetEventHandler teh);
    }

    public delegate void DebugTargetEventHandler(string ID, string msg);

    public interface ILoggerObserver
    {
        /// <summary>
        /// Observers provide their own queue, presumably so updates can be marshalled onto their
        /// thread.
        /// </summary>
        IDelegateQueue DelegateQueue { get; }
        void UpdateData(LogMsg msg, LogKey key);
    }



}
