/*
 * A DeviceRequest for the device's maintenance page. It carries form fields and an optional file
 * to upload, forwards progress events to the device data and collects the raw reply bytes.
 * HttpsDevice.UploadToRemoteUrl reads deviceCmd and fileName and calls DeviceEvent and
 * AddResponseDataBytes while sending and receiving.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace EaspControl
{
    public class MaintRequest : DeviceRequest
    {
        public NameValueCollection deviceCmd { get; private set;}

        public string fileName { get; private set; }

        public MaintRequest(string _id, EaspNetworkDeviceData _device, EaspCallBackObject _callBack, NameValueCollection _requestParameter, string _fileName)
        {
            device = _device;
            callBackObject = _callBack;
            responseData.Id = _id;
            deviceCmd = _requestParameter;
            fileName = _fileName;
            // Without a file name the progress step is set to 20; UploadToRemoteUrl sets it to 1
            // before reading it.
            if ( string.IsNullOrEmpty(_fileName) )
            {
                notifyProgress = 20;
            }
        }

        public int notifyProgress = 0;

        /// <summary>
        /// Events are dropped when the request has no device data.
        /// </summary>
        public void DeviceEvent(DeviceManagement.DeviceEvent e)
        {
            if ( device != null )
            {
                device.EnqueueEvent(e);
            }
        }

        /// <summary>
        /// Copies cnt bytes because the caller reuses its read buffer for the next block. A
        /// 2500-byte reply read in full blocks, for example, arrives as entries of 1024, 1024 and
        /// 452 bytes.
        /// </summary>
        public void AddResponseDataBytes(byte[] _bytes, int cnt)
        {
            if ( responseData.binaryResponse == null )
            {
                responseData.binaryResponse = new List<BinaryResponse>();
            }
            BinaryResponse br = new BinaryResponse();
            br.bytes = new byte[cnt];
            Array.Copy(_bytes, br.bytes, cnt);
            br.bytecnt = cnt;
            responseData.binaryResponse.Add(br);
        }
    }
}
