/*
 * Edits a copy of a network device's name, passwords, IP settings and HTTPS port in a dialog, then
 * writes accepted changes back to the device object passed in. The constructor makes two copies of
 * that device: one bound to the controls through a BindingSource, and one left unbound as the
 * prior state later handed to WriteData. OnOk checks the binding errors, asks the user to confirm
 * address changes, and builds a comma-joined log text of what changed. It then copies every edited
 * field onto the passed device and calls WriteData only when that text is not empty.
 * btnVerify_Click tests a connection with the edited values and records the password and port that
 * worked, so OnOk can keep the login state for exactly those values.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Dime
{
    public partial class IPSetupForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The working copy that every binding edits; its values reach the passed device only in
        /// OnOk.
        /// </summary>
        private UINetworkDevice data;
        /// <summary>
        /// The device passed in by the caller; OnOk compares against it and then overwrites its
        /// fields.
        /// </summary>
        private UINetworkDevice no;
        /// <summary>
        /// Copy taken at construction and never bound to controls; it is passed to WriteData as the
        /// state before editing, and OnOk changes only its IPAddressMode.
        /// </summary>
        private UINetworkDevice oldData;
        /// <summary>
        /// Not assigned anywhere in this class, so GeneralErrorChecking sets the error providers'
        /// data sources again on every call.
        /// </summary>
        private bool errorProviderSet;
        private DeviceManager dm;
        /// <summary>
        /// bsDevice wraps the working copy and bsAddData wraps its AddData, so each error provider
        /// reads errors from its own source.
        /// </summary>
        private BindingSource bsDevice = new BindingSource();
        private BindingSource bsAddData = new BindingSource();
        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Stays true while the constructor fills and selects the combo box, so
        /// OnSelectedValueChanged ignores any change events those assignments raise.
        /// </summary>
        private bool isFirstCall = true;
        /// <summary>
        /// Toggled by the clear-text check box; true means both password boxes mask their text.
        /// </summary>
        private bool UsePasswordChar = true;
        /// <summary>
        /// Set by OnOk when the port differs and never reset, so any later OK click in the same
        /// dialog also resets the ping, login and discovery flags.
        /// </summary>
        private bool CurrentHttpsPortChanged = false;
        // the password and HTTPS port that Verify last logged in with
        private string verifiedLogin;
        
        #region CurrentPasswordChanged
        /// <summary>
        /// Set by OnOk to whether the current password was edited, so the caller can read it after
        /// the dialog closes.
        /// </summary>
        public bool CurrentPasswordChanged { get; private set; } 
        #endregion

        #region Constructors
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public IPSetupForm(UINetworkDevice _no, DeviceManager _dm)
        {
            // Controls must exist before the bindings below are added to them.
            InitializeComponent();

            dm = _dm;

            // Store the UI device locally for editing
            this.data = new UINetworkDevice(_no);
            this.oldData = new UINetworkDevice(_no);
            this.no = _no;
            bsDevice.DataSource = data;
            bsAddData.DataSource = data.AddData;

            // An empty target address is seeded from the current address, so OnOk sees an address
            // change only when the user actually edits the field.
            if (data.TargetIP == "")
                data.TargetIP = data.IPAddress;

            // create databindings
            DeviceName.DataBindings.Add("Text", this.bsDevice, "DeviceName");
            // Password holds the password used to log in now; changePassword edits TargetPassword,
            // the one OnOk treats as a new device password.
            Password.DataBindings.Add("Text", this.bsDevice, "Password");
            changePassword.DataBindings.Add("Text", this.bsDevice, "TargetPassword");
            picLogo.DataBindings.Add("Image", this.bsDevice, "OverallStateIcon");

            // fill ipModes list
            ArrayList ipModeslist = new ArrayList();
            // The list offers only the static and dynamic modes, each paired with its translated
            // display text.
            ipModes static_mode = new ipModes(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_STATIC,
                                        Translations.StringTable.GetStringForEnum(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_STATIC));
            ipModes dyn_mode = new ipModes(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_DYNAMIC,
                                           Translations.StringTable.GetStringForEnum(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_DYNAMIC));
            ipModeslist.Add(static_mode);
            ipModeslist.Add(dyn_mode);
            
            // The else branch covers devices with HttpSetIpPossible true and IsIpSetPossible
            // false, the same case OnOk later sets to IP_UNKNOWN; for those the address fields get
            // no bindings and stay disabled.
            if (!no.HttpSetIpPossible || no.IsIpSetPossible)
            {
                IPAddress.DataBindings.Add("Text", this.bsDevice, "TargetIP");
                // The Enabled state of each address field follows the copy's IPAddressEnable
                // property through the binding.
                IPAddress.DataBindings.Add("Enabled", this.bsDevice, "IPAddressEnable");
                SubnetMask.DataBindings.Add("Text", this.bsDevice, "SubnetMask");
                SubnetMask.DataBindings.Add("Enabled", this.bsDevice, "IPAddressEnable");
                Gateway.DataBindings.Add("Text", this.bsDevice, "Gateway");
                Gateway.DataBindings.Add("Enabled", this.bsDevice, "IPAddressEnable");
                tbHttpsPort.DataBindings.Add("Text", this.bsDevice, "HttpsPort");
                cbIpAddressMode.DataSource = ipModeslist;
                cbIpAddressMode.DisplayMember = "ModeString";
                cbIpAddressMode.ValueMember = "Mode";
                // Any SelectedValueChanged raised here is ignored because isFirstCall is still
                // true.
                cbIpAddressMode.SelectedValue = data.IPAddressMode;

                //As USTATIC cannot be changed in dime we need this special case.
                if (cbIpAddressMode.SelectedValue != null &&
                    (cbIpAddressMode.SelectedValue.Equals(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_STATIC) || 
                    cbIpAddressMode.SelectedValue.Equals(DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_DYNAMIC)))                    
                {
                    // Only a mode present in the list keeps the box editable.
                    cbIpAddressMode.Enabled = true;
                }
                else
                {
                    // Any other mode has no entry in the list, so the box is locked and the device
                    // keeps that mode.
                    cbIpAddressMode.Enabled = false;
                }

            }
            else
            {
                IPAddress.Enabled = false;
                SubnetMask.Enabled = false;
                Gateway.Enabled = false;
                cbIpAddressMode.Enabled = false;
            }

            // Bound through bsAddData so its validation errors appear via errorProviderAddData,
            // not errorProvider.
            SaveConfig.DataBindings.Add("Checked", this.bsAddData, "SaveConfigPermanently");
            toolTip.SetToolTip(btnOK, Translations.StringTable.GetString("btnOkIpConfig"));
            toolTip.SetToolTip(btnVerify, Translations.StringTable.GetString("btnVerifyIpConfig"));
            toolTip.SetToolTip(btnCancel, Translations.StringTable.GetString("btnCancel"));

            // From here on, combo box changes come from the user and update data.IPAddressMode.
            isFirstCall = false;
        }

        //--------------------------------------------------------------------------------
        private void OnCancel(object sender, System.EventArgs e)
        {
            dm.CurrentDevice = dm.CurrentDevice;            // For live updating
            // Closes without copying anything from the working copy, so the passed device keeps
            // its values.
            this.Close();
        }

        //--------------------------------------------------------------------------------
        private bool GeneralErrorChecking()
        {
            if (!errorProviderSet)
            {
                errorProvider.DataSource = bsDevice;
                errorProviderAddData.DataSource = bsAddData;
            }

            // A Current that is not a UINetworkDevice blocks the action just like a validation
            // error.
            UINetworkDevice uiDevice = bsDevice.Current as UINetworkDevice;
            if (uiDevice == null)
            {
                System.Console.WriteLine("type mismatch");
                return false;
            }
            // Any non-empty Error text on the copy or on its AddData blocks both OK and Verify.
            if (uiDevice.Error != null && uiDevice.Error.Length > 0)
            {
                // Don't allow error
                return false;
            }
            if (uiDevice.AddData.Error != null && uiDevice.AddData.Error.Length > 0)
            {
                // Don't allow error
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins items with a comma and space: ("", "password") gives "password", and ("box1",
        /// "password") gives "box1, password".
        /// </summary>
        private static string addMsgStr(string _old, string _new)
        {
            if (_old.Length > 0)
            {
                _old = _old + ", " + _new;
            }
            else
            {
                _old = _new;
            }
            return _old;
        }

        //--------------------------------------------------------------------------------
        private void OnOk(object sender, System.EventArgs e)
        {
            if (!GeneralErrorChecking())
            {
                return;
            }

            // This can change the IPAddress of the device, so warn for this
            if ((no.IPAddress != data.TargetIP
                 || no.IPAddressMode != data.IPAddressMode
                 || no.SubnetMask != data.SubnetMask)
                && !no.MulticastSetIpPossible)
            {
                // Asked only when address, mode or mask differ and the device can't be set over
                // multicast; answering No returns with the dialog still open and nothing stored.
                DialogResult dr = MessageBox.Show(Translations.StringTable.GetString("InfoIpDataChanged"),
                                                  Translations.StringTable.GetString("Information"),
                                                  MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                {
                    // The user wants to just go back out, and not make the change after all
                    return;
                }
            }

            // Collects the changed items; a non-empty result means WriteData is called and an
            // IPSetRequest entry is logged.
            string strIpSetRequest = "";
            string strCurrPasswordChanged = "";

            // check changes for either parameter
            if (no.DeviceName != data.DeviceName)
            {
                // The new device name, when changed, starts the text with no separator.
                strIpSetRequest += data.DeviceName;
            }
            if (no.TargetPassword != data.TargetPassword)
            {
                strIpSetRequest = addMsgStr(strIpSetRequest, "password");
            }
            if (no.Password != data.Password)
            {
                strCurrPasswordChanged = addMsgStr(strIpSetRequest, "password");
                CurrentPasswordChanged = true;
            }
            else
            {
                CurrentPasswordChanged = false;
            }
            if (no.IPAddressMode != data.IPAddressMode)
            {
                strIpSetRequest = addMsgStr(strIpSetRequest, Translations.StringTable.GetStringForEnum(data.IPAddressMode));
            }
            // A new address, mask or gateway is listed only when the chosen mode is static.
            if (data.IPAddressMode == DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_STATIC)
            {
                if (no.IPAddress != data.TargetIP)
                {
                    strIpSetRequest = addMsgStr(strIpSetRequest, data.TargetIP.ToString());
                }
                if (no.SubnetMask != data.SubnetMask)
                {
                    strIpSetRequest = addMsgStr(strIpSetRequest, data.SubnetMask.ToString());
                }
                if (no.Gateway != data.Gateway)
                {
                    strIpSetRequest = addMsgStr(strIpSetRequest, data.Gateway.ToString());
                }
            }
            if (no.HttpsPort != data.HttpsPort)
            {
                CurrentHttpsPortChanged = true;
            }


            // special case for devices which doesnt support multicast IP device setting
            if ((!no.IsIpSetPossible && no.HttpSetIpPossible))
            {
                // For INetConnected Device
                no.IPAddressMode = DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_UNKNOWN;
                // All three copies get IP_UNKNOWN, so the check below always adds an entry and
                // WriteData runs for these devices.
                data.IPAddressMode = DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_UNKNOWN;
                oldData.IPAddressMode = DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_UNKNOWN;
            }

            // test ip setting
            if (data.IPAddressMode == DeviceManagement.NetworkDeviceObject.IPAddressModeEnum.IP_UNKNOWN)
            {
                strIpSetRequest = addMsgStr(strIpSetRequest, "Nothing to Do maybe it is an INetconnected Device");
            }

            // add SaveConfigPermanently to the log string if not equal
            if (data.AddData.SaveConfigPermanently != no.AddData.SaveConfigPermanently
                && data.AddData.SaveConfigPermanently == true)
            {
                // Only switching permanent saving on is logged; switching it off adds nothing to
                // the text.
                strIpSetRequest = addMsgStr(strIpSetRequest, "savepermanent=" + data.AddData.SaveConfigPermanently.ToString());
            }


            // Warn the user that the IP is currently being set for potentially another device
            if (strIpSetRequest.Length > 0 && !no.HttpSetIpPossible &&
                DiscoveryInstance.Discovery.SetThread != null)
            {
                // Asked only when something changed, the device is not set over HTTP and a
                // discovery set thread exists; Yes aborts the OK click.
                DialogResult dr = MessageBox.Show(Translations.StringTable.GetString("MulticastWait"),
                                                  Translations.StringTable.GetString("Information"),
                                                  MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    return;
                }
            }

            // A password and port that Verify has just logged in with keep the login: the next
            // requests reuse its session and log no new login.
            bool verified = data.Password + ":" + data.HttpsPort == verifiedLogin;
            // A changed current password clears the login state unless Verify succeeded with this
            // same password and port.
            if (CurrentPasswordChanged && !verified)
            {
                no.LoginState = false;
            }

            // store modified settings
            no.DeviceName = data.DeviceName;
            no.Password = data.Password;
            no.TargetPassword = data.TargetPassword;
            no.IPAddress = data.IPAddress;
            no.HttpsPort = data.HttpsPort;
            no.IPAddressMode = data.IPAddressMode;
            no.TargetIP = data.TargetIP;
            no.SubnetMask = data.SubnetMask;
            no.Gateway = data.Gateway;
            no.EaspError = data.EaspError;

            if (CurrentHttpsPortChanged)
            {
                // if Webserverports are changed set all actual values to false, but for a verified login
                no.PingState = false;
                // A changed port clears the ping and discovery flags; the login flag stays true
                // only for a verified password and port.
                no.LoginState = verified;
                no.DiscoveredState = false;
            }

            // store modified settings
            no.AddData.SaveConfigPermanently = data.AddData.SaveConfigPermanently;
            dm.CurrentDevice = dm.CurrentDevice;           // For live updating


            if (strIpSetRequest.Length > 0)
            {
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.DEVICE,
                    DeviceManagement.LogType.INFO, "IPSetRequest", strIpSetRequest, 
                    DeviceManagement.LogKey.KeyID(no.Device.Id));
                // WriteData receives oldData, the device state captured before any editing.
                no.WriteData(oldData);
            }
            else
            {
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.DEVICE,
                    DeviceManagement.LogType.INFO, "NoDataChange", 
                    DeviceManagement.LogKey.KeyID(no.Device.Id));
  
            }

            // The current password change gets its own log entry, separate from the IP set
            // request.
            if (strCurrPasswordChanged.Length > 0)
            {
                DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.DEVICE,
                    DeviceManagement.LogType.INFO, "SetCurrentPassword", 
                    strCurrPasswordChanged, DeviceManagement.LogKey.KeyID(no.Device.Id));
            }

            // An OK result lets the caller tell an accepted edit from a cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        //--------------------------------------------------------------------------------
        private void btnVerify_Click(object sender, System.EventArgs e)
        {
            if (!GeneralErrorChecking())
            {
                return;
            }

            // The wait cursor is set back to default on both the success and failure paths.
            this.Cursor = Cursors.WaitCursor;
            if (data.VerifyConnection())
            {
                errorProvider.SetError(btnVerify, "");
                // Stored as "password:port", the same form OnOk builds for comparison; password
                // "abc" with port 443 gives "abc:443".
                verifiedLogin = data.Password + ":" + data.HttpsPort;
                btnVerify.Image = ImageResource.GetBitmap("Images/check_h.png");
            }
            else
            {
                // On failure the button shows the copy's EaspErrorString and a help image, and
                // verifiedLogin keeps whatever value it had before.
                errorProvider.SetError(btnVerify, data.EaspErrorString);
                btnVerify.Image = ImageResource.GetBitmap("Images/help_h.png");
                this.Cursor = Cursors.Default;
                return;
            }
            this.Cursor = Cursors.Default;
        }

        #endregion

        //--------------------------------------------------------------------------------
        private void OnSelectedValueChanged(object sender, System.EventArgs e)
        {
            if (!isFirstCall)
            {
                // The user's choice goes only to the working copy; the passed device changes in
                // OnOk.
                data.IPAddressMode = (DeviceManagement.NetworkDeviceObject.IPAddressModeEnum)cbIpAddressMode.SelectedValue;
            }
        }
        private void chbShowClearText_CheckedChanged(object sender, EventArgs e)
        {
            // Flips on every CheckedChanged instead of reading the check box, and masks or unmasks
            // both password boxes together.
            UsePasswordChar = !UsePasswordChar;
            Password.UseSystemPasswordChar = UsePasswordChar; 
            changePassword.UseSystemPasswordChar = UsePasswordChar; 
        }
    }
}
