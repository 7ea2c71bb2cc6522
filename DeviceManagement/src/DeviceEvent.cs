/*
 * Tagged event objects: ev defaults to "non", and the progress subclass sets it to "progress" and
 * adds an integer.
 */
using System.Windows.Forms;
using System;

namespace DeviceManagement {
	public class DeviceEvent {
		public String ev = "non";
		public DeviceEvent() { }
	}

	public class DeviceEventProgress : DeviceEvent {
		public int progress;
		public DeviceEventProgress(int p) {
			ev = "progress";
			progress = p;
		}
	}

}
