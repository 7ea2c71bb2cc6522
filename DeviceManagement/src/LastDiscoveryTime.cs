/*
 * Holds one process-wide time of the last discovery request in a static property.
 */
using System;

namespace DeviceManagement {
	public class LastDiscoveryTime {
        public static DateTime LastDiscoveryReq { get; set; }
	}
}
