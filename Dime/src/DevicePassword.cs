namespace Dime
{
    /// <summary>
    /// The login hash of a device password, as the device's login page expects it.
    /// </summary>
    static class DevicePassword
    {
        public static string HashString(string password)
        {
            return EaspControl.HttpsDevice.HashString(password);
        }
    }
}
