/*
 * Plain record of one log entry, which the logger passes to its observer. ToString joins Time,
 * MsgId and MsgInfo as "time : id info" and leaves Type and Source out.
 */
using System;
namespace DeviceManagement {
	public class LogMsg {
		public String Time {
			get;
			set;
		}
		public LogType Type {
			get;
			set;
		}
		public LogSource Source {
			get; set;
		}
		public String MsgId {
			get;
			set;
		}
		public String MsgInfo {
			get;
			set;
		}
		public LogMsg(String _time, LogType _type, String _msgId, String _msgInfo, LogSource _source) {
			Time = _time;
			Type = _type;
			MsgId = _msgId;
			MsgInfo = _msgInfo;
			Source = _source;
		}
		public LogMsg() {
		}
		public override string ToString() {
			return Time + " : " + MsgId + " " + MsgInfo;
		}
	}
}
