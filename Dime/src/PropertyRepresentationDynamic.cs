/*
 * Exposes a network device's details as a property bag, grouped into translated categories. The
 * constructor declares the fixed property names. It also adds one property named after the
 * device's current action, and, through AddFileInfo, a serial number and one entry per device
 * file. The bag stores no values: bag_GetValue reads each one from the device when asked, turning
 * flags and placeholder strings into translated text, and bag_SetValue writes back only
 * DeviceName. With a null device the names are still declared, but both handlers leave values
 * untouched.
 */
using System;
using DeviceManagement;
using System.Windows.Forms;
namespace Dime
{
    public class PropertyRepresentationDynamic : PropertyBag
    {
        /// <summary>
        /// Every value is read from this device, and DeviceName is written to it; it may be null.
        /// </summary>
        private UINetworkDevice uiNetworkDevice;
        /// <summary>
        /// Turns a state flag into the translated "Success" or "NotOk" text; used for the ping and
        /// login states.
        /// </summary>
        private string convertBoolToYesNo(bool val){
            string str = (val) ? Translations.StringTable.GetString("Success") : Translations.StringTable.GetString("NotOk");
            return str;
        }
        /// <summary>
        /// Turns a flag into the translated "Yes" or "No"; used for EaspRequest and AmbiguousIP.
        /// </summary>
        private string convertBoolToYesNo_(bool val)
        {
            string str = (val) ? Translations.StringTable.GetString("Yes") : Translations.StringTable.GetString("No");
            return str;
        }

        /// <summary>
        /// True selects the "_PING_" key and false the "_HTTPS_" key, both looked up with
        /// GetStringOtherwiseId.
        /// </summary>
        private string convertBoolToPingHttps(bool val)
        {
            string str = (val) ? Translations.StringTable.GetStringOtherwiseId("_PING_") : Translations.StringTable.GetStringOtherwiseId("_HTTPS_");
            return str;
        }

        public PropertyRepresentationDynamic(UINetworkDevice _device)
        {
            // The category labels are the translated texts themselves, fetched once for each bag
            // that is built.
            string category_ipconfig = Translations.StringTable.GetString("IPConfig");
            string category_misc = Translations.StringTable.GetString("Misc");
            string category_states = Translations.StringTable.GetString("States");

            uiNetworkDevice = _device;
            // Values are fetched from the device every time they are requested, so the shown
            // values follow device changes without rebuilding the bag.
            GetValue += new PropertySpecEventHandler(bag_GetValue);
            SetValue += new PropertySpecEventHandler(bag_SetValue);

            Properties.Add(new PropertySpec("DeviceName", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("CompanyName", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("Location", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("PingDevice", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("EaspRequest", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("MacAddress", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("ProductName", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("SoftwareVersion", typeof(string), category_misc, (string)null, true));
            Properties.Add(new PropertySpec("Gateway", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("SubnetMask", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("IPAddress", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("UrlAddress", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("HttpsPort", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("IPAddressMode", typeof(string), category_ipconfig, (string)null, true));
            Properties.Add(new PropertySpec("Password", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("Ping", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("Login", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("Discovery", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("AmbiguousIP", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("ErrorState", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("SetIpPossible", typeof(string), category_states, (string)null, true));
            Properties.Add(new PropertySpec("SysUpTime", typeof(string), category_states, (string)null, true));
            // The action string itself becomes a property name, and bag_GetValue fills it from the
            // device's State. The property is added only when the action is non-null and
            // non-empty.
            if (_device != null && _device.Action != null && _device.Action.Length > 0)
            {
                Properties.Add(new PropertySpec(_device.Action.ToString(), typeof(string), category_states, (string)null, true));
            }
            
            AddFileInfo();
        }

        /// <summary>
        /// Adds the device-dependent names after the fixed ones; the constructor calls it once.
        /// SerialNumber is declared only when the device has a non-empty serial number.
        /// </summary>
        public void AddFileInfo()
        {
            string category_misc = Translations.StringTable.GetString("Misc");

            if (uiNetworkDevice != null && uiNetworkDevice.SerialNumber.Length > 0)
            {
                Properties.Add(new PropertySpec("SerialNumber", typeof(string), category_misc, (string)null, true));
            }

            if (uiNetworkDevice != null && uiNetworkDevice.Files != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, FileData> kvp in uiNetworkDevice.Files)
                {
                    // Example: with the translated prefix "File" and the key "cfg.xml", the
                    // property is named "File cfg.xml". bag_GetValue strips the prefix to find the
                    // entry again, and the value is the FileData itself.
                    Properties.Add(new PropertySpec(Translations.StringTable.GetString("File") + " " + kvp.Key, typeof(FileData), category_misc, (string)null, true));
                }
            }
        }

        private void bag_GetValue(object sender, PropertySpecEventArgs e)
        {
            // Without a device, e.Value is left untouched for every name.
            if (uiNetworkDevice == null)
            {
                return;
            }

            // This check runs before the switch, so if the action string equals a fixed name such
            // as "Ping", that property shows the translated State instead. A null action fails the
            // name comparison and falls through to the switch.
            if (uiNetworkDevice.Action != "" && e.Property.NameOrg == uiNetworkDevice.Action)
            {
                e.Value = Translations.StringTable.GetStringOtherwiseId(uiNetworkDevice.State);
                return;
            }

            switch (e.Property.NameOrg)
            {
                case "DeviceName":
                    e.Value = uiNetworkDevice.DeviceName;
                    break;
                case "MacAddress":
                    e.Value = uiNetworkDevice.MacAddress;
                    break;
                case "ProductName":
                    e.Value = uiNetworkDevice.ProductName;
                    break;
                case "SoftwareVersion":
                    e.Value = uiNetworkDevice.SoftwareVersion;
                    break;
                case "Gateway":
                    e.Value = uiNetworkDevice.Gateway;
                    break;
                case "SubnetMask":
                    e.Value = uiNetworkDevice.SubnetMask;
                    break;
                case "IPAddress":
                    e.Value = uiNetworkDevice.IPAddress;
                    break;
                case "UrlAddress":
                    e.Value = uiNetworkDevice.UrlAddress;
                    break;
                case "HttpsPort":
                    e.Value = uiNetworkDevice.HttpsPort;
                    break;
                case "CompanyName":
                    e.Value = uiNetworkDevice.CompanyName;
                    // Only the placeholder "_Company_Unknown" is translated; any other company
                    // name is shown as stored. Location below works the same way.
                    if (uiNetworkDevice.CompanyName == "_Company_Unknown")
                    {
                        e.Value = Translations.StringTable.GetStringOtherwiseId(uiNetworkDevice.CompanyName);
                    }
                    break;
                case "Location":
                    e.Value = uiNetworkDevice.Location_Gui;
                    if (uiNetworkDevice.Location_Gui == "_Location_Unknown")
                    {
                        e.Value = Translations.StringTable.GetStringOtherwiseId(uiNetworkDevice.Location_Gui);
                    }
                    break;
                case "IPAddressMode":
                    e.Value = uiNetworkDevice.IPAddressModeString;
                    break;
                case "PingDevice":
                    e.Value = convertBoolToPingHttps(uiNetworkDevice.PingDevice);
                    break;
                case "EaspRequest":
                    e.Value = convertBoolToYesNo_(uiNetworkDevice.EaspRequest);
                    break;
                case "Password":
                    e.Value = uiNetworkDevice.PasswordStateString;
                    break;
                case "Ping":
                    // Ping and Login come from the inner Device object, not from the wrapper's own
                    // properties.
                    e.Value = convertBoolToYesNo(uiNetworkDevice.Device.PingState);
                    break;
                case "Login":
                    e.Value = convertBoolToYesNo(uiNetworkDevice.Device.LoginState);
                    break;
                case "Discovery":
                    e.Value = uiNetworkDevice.Device.LastDiscovery;
                    break;
                case "AmbiguousIP":
                    e.Value = convertBoolToYesNo_(uiNetworkDevice.IsAmbiguousIP);
                    break;
                case "SerialNumber":
                    e.Value = uiNetworkDevice.SerialNumber;
                    break;
                case "ErrorState":
                    e.Value = uiNetworkDevice.EaspErrorString;
                    break;
                case "SetIpPossible":
                    e.Value = uiNetworkDevice.StingSetIpPossible;
                    break;
                case "SysUpTime":
                    e.Value = uiNetworkDevice.SysUpTime;
                    break;
                default:
                    {
                        // Replace removes the prefix and its space, turning "File cfg.xml" back
                        // into the key "cfg.xml" that was used when the name was built. A name
                        // that starts with neither a fixed name nor the prefix leaves e.Value
                        // untouched.
                        string files = Translations.StringTable.GetString("File");
                        if ((e.Property.NameOrg as string).StartsWith(files))
                        {
                            string starterStr = files + " ";
                            string fileNameOnly = (e.Property.NameOrg as string).Replace(starterStr, "");
                            e.Value = uiNetworkDevice.Files[fileNameOnly];
                        }
                    }
                    break;
            }
        }

        private void bag_SetValue(object sender, PropertySpecEventArgs e)
        {
            if (uiNetworkDevice == null)
            {
                return;
            }
            // Only DeviceName is written back; a value set on any other name is ignored, and the
            // device keeps its old value.
            string name = e.Property.NameOrg;
           
            switch (name)
            {
                case "DeviceName":
                    uiNetworkDevice.DeviceName = (string)e.Value;
                    break;
                default:
                    break;
            }
        }
    }
}
