/*
 * Packs an XML request body, an id, the target device and the callback that receives the result
 * into a DeviceRequest, which HttpsDevice.ReadDeviceData posts to the device's easp page.
 */
namespace EaspControl
{
    public class EaspRequest : DeviceRequest
    {
        public string Request
        {
            get
            {
                return responseData.Request;
            }
        }

        public EaspRequest(string _id, string _request, EaspNetworkDeviceData _device, EaspCallBackObject _callBack)
        {
            responseData.Request = _request;
            device = _device;
            callBackObject = _callBack;
            responseData.Id = _id;
        }
    }
}
