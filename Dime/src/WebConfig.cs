/*
 * Three web configuration modes: non-secure, secure and setup.
 */
using System.Windows.Forms;
using global::DeviceManagement;

namespace Dime
{
    internal enum WebConfig
    {
        ConfigNonSecure,
        ConfigSecure,
        ConfigSetup
    }
}
