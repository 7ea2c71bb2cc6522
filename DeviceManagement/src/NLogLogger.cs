/*
 * Routes application log calls into NLog loggers, per-panel rich text boxes, a method-call buffer
 * and an observer's grid. SetCompanyAndProduct must run first: it builds the file target, async
 * wrappers, named loggers and rules in the shared config. RegisterLogObserver supplies the
 * delegate queue, and Activate enables output. DoLog packs each call into LogData and posts it to
 * that queue. DologInvoke then formats the message and dispatches it by source, and finally writes
 * it to the Debug logger subject to the log level. Every add, activate and deactivate method edits
 * the same config and reassigns it to LogManager.Configuration.
 */
using NLog;
using System;
using System.IO;
using RALSABEX.Net3;
using System.Collections.Generic;

using NLog.Config;
using NLog.Targets;
using NLog.Windows.Forms;
using NLog.Targets.Wrappers;
using System.Windows.Forms;

namespace DeviceManagement
{
    /// <summary>
    /// Per-id trace state: the logger named "Trace"+id, its Info-level rule and the rich text box
    /// target it feeds; AddLogTargetTrace builds it.
    /// </summary>
    internal class TraceLogData
    {
        public Logger loggerTrace;
        public NLog.Config.LoggingRule ruleTrace;
        public RichTextBoxTarget targetTrace = new RichTextBoxTarget();
    }

    /// <summary>
    /// use NLog to log into files
    /// </summary>
    internal class NLogLogger : ILog
    {
        /// <summary>
        /// Carries one DoLog call across the delegate queue, which passes a fixed pair of
        /// arguments; DologInvoke ignores the second one.
        /// </summary>
        public class LogData
        {
            public LogSource source;
            public LogType level;
            public String msgId;
            public String msgInfo;
            public LogKey _key;
        }

        /// <summary>
        /// NLog calls this through targetBuffer (see AddTargetBuffer) with the rendered level and
        /// message. Because it is static, the handler set last by any instance receives every call,
        /// and nothing happens until one is set.
        /// </summary>
        public static void SendToBuffer(string level, string message)
        {
            if (debugtargetevent != null)
                debugtargetevent(level, message);
        }
        
        /// <summary>
        /// This handler receives Trace-source messages with their key id in DologInvoke.
        /// </summary>
        public void SetTraceEventHandler(LogTraceEventHandler eh)
        {
            logevent = eh;
        }

        public void SetTargetEventHandler(DebugTargetEventHandler teh)
        {
            debugtargetevent = teh;
        }

        #region imports
        private DelegateMarshaler _delegateMarshaller = null;
        /// <summary>
        /// The queue comes from the registered observer; while it is null, DoLog drops every
        /// message.
        /// </summary>
        private IDelegateQueue _delegateQueue = null;
        #endregion
        
        #region Private Data
        /// <summary>
        /// This single configuration is edited by every add, activate and deactivate method, then
        /// reassigned to LogManager.Configuration so NLog applies the change.
        /// </summary>
        private LoggingConfiguration config = new LoggingConfiguration();

        /// <summary>
        /// Shared file target; the ${logger} in its file name gives each named logger its own file.
        /// </summary>
        private FileTarget target = new FileTarget();
        private FormControlTarget targetFormControl = new FormControlTarget();
        private AsyncTargetWrapper wrapper = new AsyncTargetWrapper();
        private AsyncTargetWrapper wrapperFormControl = new AsyncTargetWrapper();

        private RichTextBoxTarget targetTftp = new RichTextBoxTarget();
        private RichTextBoxTarget targetBootp = new RichTextBoxTarget();
        private RichTextBoxTarget targetSysLog = new RichTextBoxTarget();
        private MethodCallTarget targetBuffer = new MethodCallTarget();
        private SplitGroupTarget splitTarget = new SplitGroupTarget();
        private SplitGroupTarget splitTargetFormControl = new SplitGroupTarget();

        /// <summary>
        /// Trace panels keyed by id; DologInvoke rejects Trace-source messages whose key id is not
        /// in here.
        /// </summary>
        private Dictionary<string, TraceLogData> logTrace = new Dictionary<string, TraceLogData>();

        private LogTraceEventHandler logevent = null;
        private static DebugTargetEventHandler debugtargetevent = null;


        private String company;
        private String product;

        /// <summary>
        /// 0 keeps Trace and Debug messages out of the Debug logger, 1 keeps only Trace out, and
        /// higher lets all through. The value is also the threshold for the Trace methods.
        /// </summary>
        private int logLevel = 0;

        private Logger loggerEvents;
        private Logger loggerTftp;
        private Logger loggerBootp;
        private Logger loggerSyslog;
        private Logger loggerDebug;

        /// <summary>
        /// Starts true, so DologInvoke discards everything until Activate clears it; Deactiveate
        /// sets it again.
        /// </summary>
        private bool SwitchLanguage = true;


        #endregion
        
        /// <summary>
        /// These rules are null until SetCompanyAndProduct creates them, so adding or removing them
        /// needs that call first.
        /// </summary>
        private NLog.Config.LoggingRule ruleBuffer;
        
        private NLog.Config.LoggingRule ruleTftp;
            
        private NLog.Config.LoggingRule ruleBootp;
        

        private NLog.Config.LoggingRule ruleSyslog;

        #region ILog Members

        /// <summary>
        /// Observer that fills the grid/tree
        /// </summary>
        private ILoggerObserver logObserver;

        /// <summary>
        /// Must run before logging, since DoLog posts its work to the observer's queue.
        /// </summary>
        public void RegisterLogObserver(ILoggerObserver observer)
        {
            _delegateQueue = observer.DelegateQueue;
            logObserver = observer;
        }

        /// <summary>
        /// Size in bytes before a file is archived; SetCompanyAndProduct sets 102400, which
        /// overwrites a value set before it.
        /// </summary>
        public void SetLogFileSize(long size) {
            target.ArchiveAboveSize = size;
        }

        public void DoLog(LogSource source, LogType level, String msgId)
        {
            DoLog(source, level, msgId, "", new LogKey());
        }

        /// <summary>
        /// Logs only when the current level is at least level: with level 1 set, a call at level 2
        /// is dropped and a call at level 1 passes.
        /// </summary>
        public void Trace(LogSource source, int level, LogKey key, String msg)
        {
            if(GetLogLevel() >= level)
                DoLog(source, LogType.LogTrace, msg, key);
        }

        public void Trace(LogSource source, int level, String msg)
        {
            if (GetLogLevel() >= level)
                DoLog(source, LogType.LogTrace, msg);
        }

        public void DoLog(LogSource source, LogType level, String msgId, LogKey key)
        {
            DoLog(source, level, msgId, "", key);
        }

        /// <summary>
        /// Packs the arguments and posts DologInvoke on the observer's queue, so all formatting and
        /// writing happen there, later. With no observer registered, the call does nothing.
        /// </summary>
        public void DoLog(LogSource source, LogType level, String msgId, String msgInfo, LogKey _key)
        {
            LogData ld = new LogData();
            ld.source = source;
            ld.level = level;
            ld.msgId = msgId;
            ld.msgInfo = msgInfo;
            ld._key = _key;

            if (_delegateQueue != null)
                _delegateQueue.BeginInvoke<LogData, string>(new RALSABEX.Net3.Action<LogData, string>(DologInvoke), ld, "");
        }

        /// <summary>
        /// Log data to buffer using an observer
        /// </summary>
        public void DologInvoke(LogData ld, String x)
        {
            // Drops messages that run before Activate or after Deactiveate.
            if (SwitchLanguage) return;

            LogSource source = ld.source;
            LogType level = ld.level;
            String msgId = ld.msgId;
            String msgInfo = ld.msgInfo;
            LogKey _key = ld._key;

            // loggerEvents stays null until SetCompanyAndProduct runs.
            if (loggerEvents == null) return;

            // Time of day is taken when the queued call runs, not when DoLog was called, on the
            // 24-hour clock.
            string key = _key.KeyToFile;
           
            // The observer gets the culture-formatted date and time; file lines use only timeStr.
            string time = DateTime.Now.ToString();
            String timeStr = DateTime.Now.ToString("HH:mm:ss.fff");

            // At 14:03:07.125 with msgInfo "x", this gives "14:03:07.125|<KeyToFile>|msgId|x"; an
            // empty or null msgInfo adds no trailing field.
            string formattedMessage = timeStr + "|" + key + "|" + msgId;

            if (!string.IsNullOrEmpty(msgInfo))
            {
                formattedMessage += "|" + msgInfo;
            }
            
            // there might be different formats for diffferent loggers
            switch (source) {
                case LogSource.Bootp:
                    // Bootp lines skip the time/key format and use the string-table result for
                    // msgId, followed by msgInfo after a space.
                    String bootpLog = Translations.StringTable.GetStringOtherwiseId(msgId);
                    if (!string.IsNullOrEmpty(msgInfo))
                    {
                        bootpLog += " " + msgInfo;
                    }
                    LogMsg(loggerBootp, level, bootpLog);
                    break;              
                case LogSource.Maint:
                case LogSource.Easp:
                case LogSource .Discovery:
                case LogSource .Action:
                    // These four sources also go to the observer's grid, with the full date-time
                    // string and the key.
                    if (logObserver != null)
                        logObserver.UpdateData(new LogMsg(time, level, msgId, msgInfo, source), _key);
                    LogMsg(loggerEvents, level, formattedMessage);
                    break;
                case LogSource.SysLog:
                    LogMsg(loggerSyslog, level, formattedMessage);
                    // Returns here, so syslog lines never also reach the Debug logger.
                    return;
                case LogSource .Tftp:
                    LogMsg(loggerTftp, level, formattedMessage);
                    break;
                case LogSource .Trace:
                    // Trace-source text goes only to the logevent handler, not through the trace
                    // logger. An unknown id is logged as an error to the Debug logger and the
                    // message is dropped.
                    if (!logTrace.ContainsKey(_key.Id))
                    {
                        LogMsg(loggerDebug, LogType.LogError, "Unkown trace id");
                        return;
                    }


                    if (logevent != null)
                    {
                        logevent(_key.Id, formattedMessage);
                    }
                    break;

                // Debug-source messages are written only by the Debug logger step below.
                case LogSource .Debug:
                    break;
                default:
                    LogMsg(loggerEvents, LogType.LogDebug, "Unkown log type: " + source.ToString() + DateTime.Now.ToString());
                    break;
            }

            // Debug-logger filter: with level 0, a LogDebug message returns here; with level 2,
            // every type passes.
            if (GetLogLevel() == 0 && (level == LogType.LogTrace || level == LogType.LogDebug))
                return;

            if (GetLogLevel() == 1 && level == LogType.LogTrace)
                return;

            // Trace-source messages never reach the Debug logger, which feeds the debug file and
            // the buffer target.
            if (source == LogSource.Trace) return;

            LogMsg(loggerDebug, level, formattedMessage);
        }

        /// <summary>
        /// Maps LogType to the matching NLog call; any other value writes nothing.
        /// </summary>
        private void LogMsg(Logger logger, LogType level, String msg)
        {
            switch (level)
            {
                case LogType.LogDebug:
                    logger.Debug(msg);
                    break;
                case LogType.LogError:
                    logger.Error(msg);
                    break;
                case LogType.LogInfo:
                    logger.Info(msg);
                    break;
                case LogType.LogTrace:
                    logger.Trace(msg);
                    break;
                case LogType.LogWarn:
                    logger.Warn(msg);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Registers a panel for id. Its logger "Trace"+id reaches the text box through an Info
        /// rule and, via the "Trace*" rule, the form control wrapper. The layout set after
        /// AddTarget replaces the level prefix with the bare message. Ids must be unique, since
        /// Dictionary.Add throws on a repeat.
        /// </summary>
        public void AddLogTargetTrace(string id) {
            TraceLogData data = new TraceLogData();
            data.loggerTrace = LogManager.GetLogger("Trace" + id);  
            AddTarget(data.targetTrace, "rtbTraceLog" + id, "Trace" + id);
            data.ruleTrace = new NLog.Config.LoggingRule("Trace" + id, NLog.LogLevel.Info, data.targetTrace);
            data.targetTrace.Layout = "${message}";
            
            config.LoggingRules.Add(data.ruleTrace);
            splitTargetFormControl.Targets.Add(data.targetTrace);
            LogManager.Configuration = config;
            logTrace.Add(id, data);
        }


        /// <summary>
        /// Turns on the panel for Tftp, Bootp or SysLog by adding its rule and target; other
        /// sources only reapply config. Needs SetCompanyAndProduct first, and calling it again adds
        /// the rule a second time.
        /// </summary>
        public void AddLogTargetLogDimeM(LogSource source)
        {

            switch (source)
            {
                case LogSource.Tftp:
                    config.LoggingRules.Add(ruleTftp);  
                    splitTarget.Targets.Add(targetTftp);
                    break;
                case LogSource.Bootp: 
                    config.LoggingRules.Add(ruleBootp);
                    splitTarget.Targets.Add(targetBootp);
                    break;
                case LogSource.SysLog:   
                    config.LoggingRules.Add(ruleSyslog);
                    splitTarget.Targets.Add(targetSysLog);
                    break;

                default:
                    break;
            }

            LogManager.Configuration = config;    
        }

        #endregion

        public void SetLogLevel(int level)
        {
            logLevel = level;
        }

        public int GetLogLevel()
        {
            return logLevel;
        }
        /// <summary>
        /// Points a rich text box target at a control and a form by name; NLog looks them up when
        /// it writes.
        /// </summary>
        private void AddTarget(RichTextBoxTarget rtbTarget, string control, string form )
        {
            rtbTarget.Layout = "${level}|${message}";
            rtbTarget.ControlName = control;
            rtbTarget.FormName = form;            
            rtbTarget.UseDefaultRowColoringRules = true;
        }

        /// <summary>
        /// Makes NLog call the static SendToBuffer with the rendered level and message for each
        /// event on rules that use this target.
        /// </summary>
        private void AddTargetBuffer(MethodCallTarget _target)
        {
            _target.ClassName = typeof(NLogLogger).AssemblyQualifiedName;
            _target.MethodName = "SendToBuffer";
            _target.Parameters.Add(new MethodCallParameter("${level}"));
            _target.Parameters.Add(new MethodCallParameter("${message}"));
        }

        /// <summary>
        /// Replaces the default colouring: rows whose message contains 'SendSuccess' are shown blue
        /// on white.
        /// </summary>
        private void SetColoringRouleTftp(RichTextBoxTarget rtbTarget)
        {
            rtbTarget.UseDefaultRowColoringRules = false;
            rtbTarget.RowColoringRules.Add(new RichTextBoxRowColoringRule("level >= LogLevel.Trace and contains(message,'SendSuccess')",
                  "Blue", "White"));
        }

        /// <summary>
        /// Removes the optional panel rules, their targets and every trace rule and target, then
        /// sets SwitchLanguage so that queued messages are dropped. Each removal has its own empty
        /// catch, so one failure does not stop the rest. The logTrace entries stay, so Activate can
        /// add their rules back.
        /// </summary>
        public void Deactiveate() {

            try
            {
                config.LoggingRules.Remove(ruleBootp);
            }

            catch {
            }

            try
            {
                config.LoggingRules.Remove(ruleTftp);
            }
            catch
            {

            }

            try
            {
                config.LoggingRules.Remove(ruleBuffer);
            }

            catch
            {
            }
            
            try
            {
                config.LoggingRules.Remove(ruleSyslog);
            }

            catch{

            }

            // splitTarget
            try {
                splitTarget.Targets.Remove(targetBuffer);
            }

            catch {
            

            }

            try
            {
                splitTarget.Targets.Remove(targetTftp);
            }
            catch
            {


            }

            try
            {
                splitTarget.Targets.Remove(targetBootp);
            }
            catch
            {


            }

            try
            {
                splitTarget.Targets.Remove(targetSysLog);
            }
            catch
            {


            }



            // only Trace left

            foreach (KeyValuePair<string, TraceLogData> kv in logTrace)
            {
                try
                {
                    config.LoggingRules.Remove(kv.Value.ruleTrace);
                }
                catch { 
                }

                try
                {
                    splitTarget.Targets.Remove(kv.Value.targetTrace);          
                }
                catch { }

            }

           
            LogManager.Configuration = config;

            SwitchLanguage = true;
        }

        /// <summary>
        /// Removes an id's rule and target and forgets the id; unknown ids are ignored. Later
        /// Trace-source messages with that id are then reported as unknown.
        /// </summary>
        public void DeactivateTrace(string ID)
        {
            if (logTrace.ContainsKey(ID)) {

                try
                {
                    config.LoggingRules.Remove(logTrace[ID].ruleTrace);
                }
                catch { 
                    
                }

                try
                {
                    splitTarget.Targets.Remove(logTrace[ID].targetTrace);
                }
                catch { }


                LogManager.Configuration = config;

                logTrace.Remove(ID);            
            }
        }

        /// <summary>
        /// Works like DeactivateTrace but keeps the id in logTrace, so ActivateTrace can restore it
        /// and its messages still reach logevent.
        /// </summary>
        public void DeactivateTrace_temp(string ID)
        {
            if (logTrace.ContainsKey(ID)) {       

                try
                {
                    config.LoggingRules.Remove(logTrace[ID].ruleTrace);
                }

                catch { }

                try
                {
                    splitTarget.Targets.Remove(logTrace[ID].targetTrace);
                }

                catch { }


                LogManager.Configuration = config;
            }
        }


        /// <summary>
        /// Re-adds the rule and target for a known id without checking whether they are already
        /// present.
        /// </summary>
        public void ActivateTrace(string ID)
        {
            if (logTrace.ContainsKey(ID)) {

                try
                {
                    config.LoggingRules.Add(logTrace[ID].ruleTrace);
                }

                catch { }

                try
                {
                    splitTarget.Targets.Add(logTrace[ID].targetTrace);
                }

                catch { }

                
                LogManager.Configuration = config;
                
            }
        }

        /// <summary>
        /// Enables logging and adds each registered trace rule and target. Unlike ActivateTrace, it
        /// has no try blocks and no duplicate check, so pair it with Deactiveate.
        /// </summary>
        public void Activate() {
            SwitchLanguage = false;

            foreach (KeyValuePair<string, TraceLogData> kv in logTrace) {             
                config.LoggingRules.Add(kv.Value.ruleTrace);
                splitTarget.Targets.Add(kv.Value.targetTrace);
            }

            LogManager.Configuration = config;  
        }

        /// <summary>
        /// Bootp rows show only the message, without the level prefix that AddTarget sets.
        /// </summary>
        private void SetColoringRouleBootp(RichTextBoxTarget rtbTarget)
        {
            rtbTarget.Layout = "${message}";
        }

        /// <summary>
        /// Main setup, which must run before logging: it builds the file and panel targets, the
        /// named loggers and all rules.
        /// </summary>
        public void SetCompanyAndProduct(String _company, String _product) {
            company = _company;
            product = _product;

            // buffer
            AddTargetBuffer(targetBuffer);

            AddTarget(targetTftp, "rtbTftp", "TftpPanel");
            SetColoringRouleTftp(targetTftp);

            AddTarget(targetBootp, "rtbBootp", "BootpPanel");
            SetColoringRouleBootp(targetBootp);
            
            AddTarget(targetSysLog, "rtbSyslog", "DimeSyslog");

            target.Layout = "${level}|${message}";
            // The log root is the user's Personal folder plus company and product; each logger
            // writes logs/<logger name>-log.txt under it.
            string abc = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + System.IO.Path.DirectorySeparatorChar;
            
            abc += company + System.IO.Path.DirectorySeparatorChar + product + System.IO.Path.DirectorySeparatorChar;

            target.FileName = abc + "/logs/${logger}-log.txt";
            target.KeepFileOpen = false;
            target.Encoding = System.Text.Encoding.UTF8;

            // Files over 102400 bytes roll into archives with five-digit sequence numbers, keeping
            // at most three per logger.
            target.ArchiveNumbering = NLog.Targets.ArchiveNumberingMode.Sequence;
            target.MaxArchiveFiles = 3;
            target.ArchiveFileName = abc + "/logs/${logger}-log.{#####}.txt";
            
            target.ArchiveAboveSize = 102400;
            wrapper.WrappedTarget = target;
            // The async wrappers queue up to 5000 events and grow the queue rather than drop
            // events when it is full.
            wrapper.QueueLimit = 5000;
            wrapper.OverflowAction = AsyncTargetWrapperOverflowAction.Grow;
            wrapperFormControl.WrappedTarget = targetFormControl; ;
            wrapperFormControl.QueueLimit = 5000;
            wrapperFormControl.OverflowAction = AsyncTargetWrapperOverflowAction.Grow;
            splitTarget.Targets.Add(wrapper);    
            splitTargetFormControl.Targets.Add(wrapperFormControl); 
            SimpleConfigurator.ConfigureForTargetLogging(splitTarget, NLog.LogLevel.Trace);

            // The "File*" rule sends the four File loggers to the file wrapper; "Debug" goes to
            // both the file wrapper and the buffer method call.
            loggerEvents = LogManager.GetLogger("FileEvents");
            loggerTftp = LogManager.GetLogger("FileTftp");
            loggerBootp = LogManager.GetLogger("FileBootp");
            loggerSyslog = LogManager.GetLogger("FileSyslog");
            loggerDebug = LogManager.GetLogger("Debug");

            var rule = new NLog.Config.LoggingRule("Debug", NLog.LogLevel.Trace, wrapper);
            
            var ruleBuff = new NLog.Config.LoggingRule("Debug", NLog.LogLevel.Trace, targetBuffer);
            var ruleTrace = new NLog.Config.LoggingRule("File*", NLog.LogLevel.Trace, wrapper);
            // Any logger whose name starts with "Trace" also goes to the form control wrapper.
            var ruleTraceForm = new NLog.Config.LoggingRule("Trace*", NLog.LogLevel.Trace, wrapperFormControl);

            config.LoggingRules.Add(rule);
            config.LoggingRules.Add(ruleBuff);
            config.LoggingRules.Add(ruleTrace);
            config.LoggingRules.Add(ruleTraceForm);
           
            LogManager.Configuration = config;

            ruleBuffer = new NLog.Config.LoggingRule("Debug", NLog.LogLevel.Trace, targetBuffer);
            
            // These optional panel rules at Info level are added to config only by
            // AddLogTargetLogDimeM.
            ruleTftp = new NLog.Config.LoggingRule("FileTftp", NLog.LogLevel.Info, targetTftp);
            
            ruleBootp = new NLog.Config.LoggingRule("FileBootp", NLog.LogLevel.Info, targetBootp);

            ruleSyslog = new NLog.Config.LoggingRule("FileSyslog", NLog.LogLevel.Info, targetSysLog);

        }

    }
}
