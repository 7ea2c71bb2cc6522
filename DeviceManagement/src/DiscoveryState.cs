/*
 * Tracks whether a device was discovered and when. SetIsDiscoverd stamps the local current time,
 * and Update copies another state only if that state is discovered, so Update never clears a true
 * flag.
 */
using System;
using System.Net.NetworkInformation;

namespace DeviceManagement {
	public class DiscoveryState {

        public bool discovered;
        public System.DateTime lastDiscoveredTime;

        public void Update(DiscoveryState _copy) {
            if (_copy.discovered)
            {
                discovered = _copy.discovered;
                lastDiscoveredTime = _copy.lastDiscoveredTime;
            }
        }

        public void SetIsDiscoverd() {
            discovered = true;
            lastDiscoveredTime = System.DateTime.Now;
        }
	}
}
