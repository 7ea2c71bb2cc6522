/*
 * Holds the device chosen for a firmware upload, fixed at construction, and a file name that
 * starts empty.
 */
using System;

namespace Dime.Dialogs
{
    public class DeviceFwrUploadData
    {
        public UINetworkDevice Device { get; private set; }
        public DeviceFwrUploadData(UINetworkDevice device)
        {
            Device = device;
            FirmwareFileName = String.Empty;
        }
        public string FirmwareFileName;
    }
}
