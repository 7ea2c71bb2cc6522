/*
 * Collects the results of a batch of device requests and signals when the expected number has
 * arrived. EaspNetworkDeviceData carries a device's address, ports, credentials and ping mode, and
 * receives progress events. Each request reports into a shared EaspCallBackObject through
 * AddResult, which counts results under a lock. The blocking variant then sets an AutoResetEvent
 * that a caller can wait on, while the event variant hands the whole result list to
 * reqCompleteDelegate. Completion fires only on the call that makes received equal expected.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace EaspControl
{
    public abstract class EaspNetworkDeviceData
    {
        public string IPAddress;
        public int HttpsPort;
        public int HttpPort;
        public string SerialNumber;
        public string UserName;
        public string Password;
        public string UrlAddress;
        /// <summary>
        /// Selects how HttpsDevice.PingOk checks reachability: an ICMP echo when true, a TCP
        /// connect to the HTTPS port when false.
        /// </summary>
        public bool PingEnabled;

        /// <summary>
        /// Receives the progress events that MaintRequest.DeviceEvent forwards during a multipart
        /// upload: 0, then each step, then 100.
        /// </summary>
        public abstract void EnqueueEvent(DeviceManagement.DeviceEvent e);
    }

	public abstract class EaspCallBackObject
	{
        /// <summary>
        /// The check is an equality test, so with expected at 0 completion never fires, and results
        /// beyond expected do not fire it again.
        /// </summary>
        protected int expected;
        protected int received;
        /// <summary>
        /// One list per callback object; every request sharing this object appends to it.
        /// </summary>
        protected List<EaspResponseData> result = new List<EaspResponseData>();

        public EaspCallBackObject(int _expected)
        {
            expected = _expected;
        }
        public abstract void AddResult(EaspResponseData item);
	}

	public class EaspCallBackObjectBlocking : EaspCallBackObject
	{
		/// <summary>
		/// A waiter is released once and the event resets itself, so a second wait on the same
		/// batch would block.
		/// </summary>
		AutoResetEvent autoReset = new AutoResetEvent(false);
		public AutoResetEvent AutoReset
		{
			get
			{
				return autoReset;
			}
		}

        public EaspCallBackObjectBlocking(int _expected) : base(_expected)
        {
        }

        /// <summary>
        /// Returns the first stored result, or null when nothing has been added yet.
        /// </summary>
        public EaspResponseData GetSingleResponse()
        {
            foreach (EaspResponseData response in result)
            {
                return response;
            }
            return null; 
        }

        public override void AddResult(EaspResponseData item)
        {
            // The lock keeps the list and the count consistent when several worker threads report
            // into the same object.
            lock (this)
            {
                result.Add(item);
                received++;
                if ( received == expected )
                {
                    autoReset.Set();
                }
            }
        }

    }

    public class EaspRequestEventArgs : EventArgs
    {
        public EaspRequestEventArgs(List<EaspResponseData> _result)
        {
            Result = _result;
        }
        public List<EaspResponseData> Result { get; set; }
    }

	public class EaspCallBackObjectEvent : EaspCallBackObject
	{
		public delegate void EasReqCompletedg(object sender, EaspRequestEventArgs result);
		public EasReqCompletedg reqCompleteDelegate = null;

        public EaspCallBackObjectEvent(int _expected) : base(_expected)
		{
		}

        /// <summary>
        /// Lets the caller change the count after construction; the new value is used at the next
        /// AddResult comparison.
        /// </summary>
        public int Expected
        {
            set 
            {
                expected = value;
            }
        }

		public override void AddResult(EaspResponseData item)
        {
            // While the application is shutting down, results are neither stored nor counted, so
            // completion cannot fire.
            if (!EaspCtrl.ApplicationIsRunning)
            {
                return;
            }
            lock (this)
            {
                result.Add(item);
                // The error is written by its enum name, using the "G" format.
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Easp, DeviceManagement.LogType.DoLog, "EaspResp", string.Format("Result: {0}", item.Error.ToString("G")), DeviceManagement.LogKey.KeyID(item.Id));
                received++;
                if (received == expected )
                {
                    // The handler gets the same list instance, not a copy, and runs while the lock
                    // is still held, so other AddResult calls wait until it returns.
                    EaspRequestEventArgs e = new EaspRequestEventArgs(result);
                    EasReqCompletedg tmp = reqCompleteDelegate;
                    tmp(this, e);
                }
            }
		}
	}
}
