/*
 * Defines the job model: JobRequest has a virtual job() that the worker thread and HttpsDevice
 * call, and DeviceRequest is the job for one request to one device. A DeviceRequest holds a single
 * EaspResponseData with its id, request text, response and error, and hands it to the shared
 * callback object each time a result is added. SetHttpsDevice must be called before job() runs for
 * a request that has device data.
 */
using System.Diagnostics;

namespace EaspControl
{
    // base class for jobs (=sending and answer a http request)
	public class JobRequest
	{
        public virtual void job()
        {
            Trace.WriteLine("empty job");
        }
	}


    public class DeviceRequest : JobRequest
    {
        protected EaspNetworkDeviceData device;
        protected EaspCallBackObject callBackObject;
        private HttpsDevice httpDevice;
        protected EaspResponseData responseData = new EaspResponseData();

        public void SetHttpsDevice(HttpsDevice d)
        {
            httpDevice = d;
        }
        /// <summary>
        /// Processes the request through its HttpsDevice, then holds the thread for 2000 ms before
        /// the next queued request runs. Without device data it reports
        /// EaspErrorDeviceInfoForIdNotFound instead.
        /// </summary>
        public override void job()
        {
            if (device != null)
            {
                httpDevice.ReadDeviceData(device, this);
                System.Threading.Thread.Sleep(2000);
                DeviceManagement.TalnoRex.Log.Trace(DeviceManagement.LogSource.EaspCtrl, DeviceManagement.LogLevel.TraceDetails,
                        DeviceManagement.LogKey.KeyIP(device.IPAddress),
                        "sleep end");
            }
            else
            {
                AddResponseData("", EaspErrors.EaspErrorDeviceInfoForIdNotFound);
            }
        }

        public EaspNetworkDeviceData dataModel
        {
            get
            {
                return device;
            }
        }

        public string Id
        {
            get
            {
                return responseData.Id;
            }
        }

        public EaspErrors Error
        {
            get
            {
                return responseData.Error;
            }
            set
            {
                responseData.Error = value;
            }
        }
        public string Request
        {
            get
            {
                return responseData.Request;
            }
        }

        /// <summary>
        /// Overwrites Response and Error on the single responseData object and passes that same
        /// object to the callback. A request that reports twice therefore adds the same instance
        /// twice, and both entries show only the last values.
        /// </summary>
        public void AddResponseData(string _response, EaspErrors _error)
        {
            responseData.Response = _response;
            responseData.Error = _error;  
            callBackObject.AddResult(responseData);
        }

    }
}
