/*
 * Keeps a device's recent log messages ready for display. DeviceLogMsg passes each incoming LogMsg
 * to a LogMsgListImpl, which copies its time and type into a new UILogMsg, translates the id and
 * any "Result: " tokens through the string table, and inserts the entry at the front of a bounded
 * bindable list. Firmware-update messages prefixed "Tmp:" replace the earlier temporary entry that
 * has the same untranslated id, so progress stays on one line. A later success, failure or cancel
 * message makes that entry permanent. The list is read both as tooltip text and as the live list
 * that a grid binds to through MsgStr and IconLogType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DeviceManagement;

namespace Dime
{
    /// <summary>
    /// Display wrapper around its own LogMsg copy; OldId keeps the untranslated id that temporary
    /// firmware entries are matched on.
    /// </summary>
    public class UILogMsg
    {
        private LogMsg msg = new LogMsg();
        private bool isTmp = false;

        public LogMsg Msg
        {
            get
            {
                return msg;
            }
            set
            {
                msg = value;
            }
        }

        public bool IsTemp
        {
            get
            {
                return isTmp;
            }
            set
            {
                isTmp = value;
            }
        }

        public string OldId { get; set; }

        /// <summary>
        /// The setter ignores any value; the text always comes from Msg.ToString().
        /// </summary>
        public string MsgStr
        {
            get
            {
                return msg.ToString();
            }
            set
            {

            }
        }


        /// <summary>
        /// Only LOG_ERROR maps to the error icon; every other type, unknown ones included, gets the
        /// warning icon, and the setter discards writes.
        /// </summary>
        public Bitmap IconLogType
        {
            get
            {
                switch (Msg.Type)
                {
                    case LogType.LOG_WARNING:
                        return BitmapContainer.WarningBitmap;
                    case LogType.LOG_ERROR:
                        return BitmapContainer.ErrorBitmap;
                    case LogType.LOG_INFO:
                        return BitmapContainer.WarningBitmap;
                    case LogType.LOG_DEVICE_INFO:
                        return BitmapContainer.WarningBitmap;
                    case LogType.LOG_DEVICE_STATUS:
	                    return BitmapContainer.WarningBitmap;
                    default:
                         return BitmapContainer.WarningBitmap;
                }
            }

            set
            {

            }
        }
    }

    public abstract class LogMsgList
    {
        public abstract void Add(LogMsg msg);
        public abstract string LogsForTooltip();
        public abstract SortableBindingList<UILogMsg> LogsForForm();

        /// <summary>
        /// A new limit is applied only on the next Add, which is where the list is trimmed.
        /// </summary>
        private int maxDisplayed = 30;

        protected LogMsgList()
        {

        }

		public int MaxDisplayed
		{
			get
			{
				return maxDisplayed;
			}
			set
			{
				maxDisplayed = value;
			}
		}
    }

    class LogMsgControler
    {
        /// <summary>
        /// Each word after "Result: " is looked up in the string table, then the "Result:" labels
        /// are removed. For example, "Done Result: OK now" is split into "Done Result: ", the
        /// translation of "OK", and the remainder " now"; the join and Replace then give "Done " +
        /// " " + that translation + " now". Text that has "Result:" without a following space is
        /// not translated, but the label is still removed.
        /// </summary>
        public string translateMsgInfo(string msgInfo)
        {
            if (msgInfo.Contains("Result:"))
            {
                List<string> list = new List<string>();

                string s = msgInfo;
                while (s.Contains("Result: "))
                {
                    int i = s.IndexOf("Result: ");

                    list.Add(s.Substring(0, i + 8));
                    s = s.Substring(i + 8);
                    int j = s.IndexOf(' ');
                    string token = s;
                    if (j != -1)
                    {
                        token = s.Substring(0, j);
                    }
                    list.Add(Translations.StringTable.GetStringOtherwiseId(token));
                    // When no space follows, the token took the rest of the string, so nothing
                    // remains to scan.
                    if (j < s.Length && j != -1)
                    {
                        s = s.Substring(j);
                    }
                    else
                    {
                        s = "";
                    }
                }

                string lastS = String.Join("", list.ToArray()) + s;

                return lastS.Replace("Result:", "");
            }
            return msgInfo;
        }
    }

    class LogMsgListImpl : LogMsgList
    {
        private SortableBindingList<UILogMsg> list = new SortableBindingList<UILogMsg>();
        private LogMsgControler controler = new LogMsgControler();

        /// <summary>
        /// Acts only on the three firmware-update ids. It strips the "Tmp:" prefix from the
        /// caller's LogMsg itself, which is why Add calls it before translating MsgInfo.
        /// </summary>
        private void handleUpdateFwrMsg(LogMsg _msg, UILogMsg logmsg)
        {
            if (_msg.MsgId != "UpdateFwrFile" && _msg.MsgId != "UpdateFwrVendor" && _msg.MsgId != "UpdateFwrUrl")
            {
                return;
            }
            
            if (_msg.MsgInfo.StartsWith("Tmp:"))
            {
                _msg.MsgInfo = _msg.MsgInfo.Substring(4);
                logmsg.IsTemp = true;

                int index = 0;
                // Only the first matching temporary entry is removed, and the loop stops right
                // after RemoveAt, so the enumerator never steps over the changed list.
                foreach (UILogMsg tmpMsg in list)
                {
                    if (tmpMsg.IsTemp && tmpMsg.OldId == _msg.MsgId)
                    {
                        // remove the logmsg from tempmp
                        list.RemoveAt(index);
                        break;
                    }
                    ++index;
                }
            }
            else if (_msg.MsgInfo.Contains("RequestSuccess") || _msg.MsgInfo.Contains("RequestFailed") || _msg.MsgInfo.Contains("RequestCancelled"))
            {
                logmsg.IsTemp = false;

                int index = 0;
                foreach (UILogMsg tmpMsg in list)
                {
                    if (tmpMsg.IsTemp && tmpMsg.OldId == _msg.MsgId)
                    {
                        tmpMsg.IsTemp = false;
                        break;
                    }
                    ++index;
                }
            }
        }

        /// <summary>
        /// Only time and type are copied; id and info are set after handleUpdateFwrMsg, in
        /// translated form.
        /// </summary>
        public override void Add(LogMsg _msg)
        {
            UILogMsg logmsg = new UILogMsg();
            logmsg.Msg.Time = _msg.Time;
            logmsg.Msg.Type = _msg.Type;
            logmsg.OldId = _msg.MsgId;

            handleUpdateFwrMsg(_msg, logmsg);

            logmsg.Msg.MsgId = Translations.StringTable.GetStringOtherwiseId(_msg.MsgId);
            logmsg.Msg.MsgInfo = controler.translateMsgInfo(_msg.MsgInfo);

            // The oldest entry is at the end. With MaxDisplayed 30, the 31st message drops the
            // entry at index 29 before the new one goes in at index 0; a lowered MaxDisplayed
            // drops all entries beyond it.
            while (list.Count > 0 && list.Count >= MaxDisplayed)
                list.RemoveAt(list.Count - 1);

            list.Insert(0, logmsg);
        }

        /// <summary>
        /// Newest first, at most ten entries joined by "\n"; an empty list gives "".
        /// </summary>
        public override string LogsForTooltip()
        {
            int showInterval = 0;
            string toolTipText = "";
            foreach (UILogMsg _msg in list)
            {
                if (showInterval == 10)
                {
                    break;
                }
                showInterval++;
                if (toolTipText.Length > 0)
                {
                    toolTipText += "\n";
                }
                toolTipText += _msg.Msg.ToString();
            }
            return toolTipText;
        }

        /// <summary>
        /// Returns the live list, so a bound grid sees every later Add and removal.
        /// </summary>
        public override SortableBindingList<UILogMsg> LogsForForm()
        {
			return list;
        }

    }

    /// <summary>
    /// Owns one LogMsgListImpl per instance and only forwards calls to it.
    /// </summary>
    public class DeviceLogMsg
    {
        private LogMsgList list = new LogMsgListImpl();

        public string Logs
        {
            get
            {
                return list.LogsForTooltip();
            }
        }

        public void UpdateData(LogMsg msg)
        {
            list.Add(msg);
        }

        public SortableBindingList<UILogMsg> AllLogs()
        {
            return list.LogsForForm();
        }

		/// <summary>
		/// Write-only; the value reaches the list and is enforced on its next Add.
		/// </summary>
		public int MaxDisplayed
		{
			set
			{
				list.MaxDisplayed = value;
			}
		}
    }
}
