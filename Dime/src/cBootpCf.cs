/*
 * Lets the user edit a network device's BOOTP settings and, on OK, validates them and writes them
 * onto the device passed in. The constructor builds `data` from that device and binds the form's
 * controls through `bsBootpData` to `data.Device.BootpDeviceObjectExtention`, then checks the
 * stored boot file. `bFileName_Click` and the constructor both go through `ValidateConfigFile`,
 * which uses `CheckFileInfo` to look for the file in the TFTP directory. `bnOk_Click` checks the
 * MAC and IP, turns DNS and time server names into addresses with `CheckIPAndDns`, asks
 * `dm.IsBootpEntry` for conflicts, and only then writes each field to `no`. `hasError` is shared
 * state: `bnOk_Click` must clear it before the `CheckIPAndDns` calls and read it after them.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using Dime.Properties;
using DeviceManagement;
using Utilities;
using Translations;

namespace Dime
{
    public partial class cBootpCf : Form
    {
        /// <summary>
        /// Binding source over the BOOTP extension of `data`; its `Current` is cast to
        /// `BootpDeviceObject` wherever code reads or writes bound values.
        /// </summary>
        private BindingSource bsBootpData = new BindingSource();
        private DeviceManager dm;
        /// <summary>
        /// Device built from the passed one; every control is bound to its extension, and it is
        /// what `dm.IsBootpEntry` checks.
        /// </summary>
        private UINetworkDevice data;
        /// <summary>
        /// Device passed in; it receives the edited values field by field on OK, and its product
        /// name controls whether the boot file is checked.
        /// </summary>
        private UINetworkDevice no;
        /// <summary>
        /// Set by `CheckIPAndDns` when a name cannot be resolved; `bnOk_Click` resets it and stops
        /// the save if it ends up true.
        /// </summary>
        private bool hasError = false; 
        /// <summary>
        /// Starts true, so a device with an empty MAC always keeps the MAC box enabled, whatever
        /// `_macEditable` says.
        /// </summary>
        private bool macEditable = true;
        /// <summary>
        /// Result of the conflict check in `bnOk_Click`; it stays readable after the dialog closes
        /// and is only assigned when that check runs.
        /// </summary>
        public DeviceManagement.BootpSetError SetErrorState { get; set; }

        public bool MacIsEditable
        {
            get { return macEditable; }
        }

        public cBootpCf(UINetworkDevice _no, DeviceManager _dm, bool _macEditable)
        {
            dm = _dm;

            if (_no.MacAddress != "")
                macEditable = _macEditable;
                                                   
            // The controls are created here, so this call must come before any data binding below.
            InitializeComponent();

            data = new UINetworkDevice(_no);
            no = _no;
            bsBootpData.DataSource = data.Device.BootpDeviceObjectExtention;

            txtBootpName.DataBindings.Add("Text", bsBootpData, "DeviceName");
            msktxtBootpIPAddress.DataBindings.Add("Text", bsBootpData, "IpAddress");
            msktxtBootpNetMask.DataBindings.Add("Text", bsBootpData, "NetMask");
            msktxtBootpHwAddress.DataBindings.Add("Text", bsBootpData, "Mac");
            msktxtBootpHwAddress.Enabled = MacIsEditable ;

            txtBootpDomainName.DataBindings.Add("Text", bsBootpData, "DomainName");
            txtBootpDomainNameS1.DataBindings.Add("Text", bsBootpData, "Dns1");
            txtBootpDomainNameS2.DataBindings.Add("Text", bsBootpData, "Dns2");
            tbTimeServer.DataBindings.Add("Text", bsBootpData, "TimeServer");
            txtBootpTimeOffset.DataBindings.Add("Text", bsBootpData, "TimeOffset");
            txtBootpSyslogHost.DataBindings.Add("Text", bsBootpData, "SysLogHost");

            // validate bootfile
            string fileName = data.Device.BootpDeviceObjectExtention.BootFile;
            // The boot file is stored as a bare name and shown with the TFTP directory in front;
            // e.g. directory `C:\tftp` and `a.cf` give `C:\tftp\a.cf`.
            if (fileName != "")
                tbFilename.Text = Settings.Default.TftpDirectory + Path.DirectorySeparatorChar + fileName;

            // Passing true picks a warning that tells a file missing from the TFTP directory apart
            // from a file that is not a config file.
            ValidateConfigFile(tbFilename.Text, true, fileName);

            cbIgnore.DataBindings.Add("Checked", bsBootpData, "Ignored");
        }

        /// <summary>
        /// Splits at the last directory separator: `C:\tftp\a.cf` gives `C:\tftp` and `a.cf`. The
        /// input must contain a separator, because `Substring(0, -1)` throws.
        /// </summary>
        private void SetFileNameAndPath(string complete, ref string purePath, ref string pureFileName)
        {
            purePath = complete.Substring(0, complete.LastIndexOf(Path.DirectorySeparatorChar));
            pureFileName = complete.Substring(complete.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        }

        /// <summary>
        /// Returns true for an empty name and when the device has no product name, and in that case
        /// the warning box is left as it is. A config file for another product type only adds a
        /// warning and still counts as valid; a file that is not a config file returns false. With
        /// `openBootp` false, the warning text is left unchanged in that case.
        /// </summary>
        private bool ValidateConfigFile(string filename, bool openBootp, string filenameShort)
        {
            if (string.IsNullOrEmpty(filename))
                return true;

            bool valid = true;
            if (no.ProductName != "")
            {
                ConfigfileInfo cf = new ConfigfileInfo(filename);
                if (cf.IsConfigFile)
                {
                    string deviceInfo = cf.DeviceInfo;
                    // The product names are compared without regard to case.
                    if (deviceInfo.ToUpper() != no.Device.ProductName.ToUpper())
                        tbFileInfoWarning.Text = StringTable.GetString("WrnConfOtherDevType");
                    else
                        tbFileInfoWarning.Text = "";
                }
                else
                {
                    if (openBootp)
                    {
                        bool exist = CheckFileInfo(filenameShort);

                        if (exist == false)
                            tbFileInfoWarning.Text = StringTable.GetString("BootpFileNotInTftp");
                        else
                            tbFileInfoWarning.Text = StringTable.GetString("NoValidConfigFile");
                    }
                    valid = false;
                }

                // The warning box is visible only while it holds text.
                if (string.IsNullOrEmpty(tbFileInfoWarning.Text))
                    tbFileInfoWarning.Hide();
                else
                    tbFileInfoWarning.Show();
            }
            return valid;
        }

        private void bFileName_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.Filter = "Cf files (*.cf)|*.cf|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.InitialDirectory = Settings.Default.TftpDirectory;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string path = "";
                    string filename = "";
                    SetFileNameAndPath(openFileDialog1.FileName, ref path, ref filename);

                    // Exact string compare, so a trailing separator or a difference in case counts
                    // as another folder. This only informs; a valid file is still taken.
                    if (path != Settings.Default.TftpDirectory)
                        MessageBox.Show(StringTable.GetString("BootpFilePath"), StringTable.GetString("Information"), MessageBoxButtons.OK);

                    // validate the config file
                    if (!ValidateConfigFile(openFileDialog1.FileName, false, filename))
                    {
                       // An invalid file leaves `tbFilename` unchanged.
                       MessageBox.Show(StringTable.GetString("NoValidConfigFile"), StringTable.GetString("Information"), MessageBoxButtons.OK);
                       return;
                    }

                    tbFilename.Text = openFileDialog1.FileName;
                }
            }
        }

        // check text ip address oder dns-namen -> return ip address
        private string CheckIPAndDns(TextBox tb, string tbText)
        {
            if (tbText == "")
                return tbText;

            string testIp = tbText;

            // direct IP???
            Match match = Regex.Match(testIp, DeviceObject.RegExpIp);
            if (match.Success)
                return tbText;

            // Dns in () with text before  -> ()-auswerten
            if (tbText.Contains("(") && tbText.EndsWith(")"))
            {
                testIp = tbText.Substring(tbText.IndexOf('(') + 1);
                testIp = testIp.Substring(0, testIp.Length - 1);
            }

            // regex?
            match = Regex.Match(testIp, DeviceObject.RegExpIp);
            if (match.Success)
                return tbText;

            // try to convert
            IPHostEntry hostEntry = null;

            try
            {
                hostEntry = Dns.GetHostEntry(testIp);
            }
            catch (Exception)
            {
                // On a failed lookup the box gets an error icon and its text is returned
                // unchanged.
                errorProvider.SetError(tb, StringTable.GetString("CantConvertToIP"));
                hasError = true;
                return tbText;
            }

            //show the ip to use full name (yes we use only the first we find)
            foreach (IPAddress ip in hostEntry.AddressList)
            {
                string tmp = tbText;
                int dotPos = tbText.IndexOf('.');
                if (dotPos >= 0)
                    tbText = tbText.Substring(0, dotPos);
                tbText = tbText + " (" + ip.ToString() + ")";

                // fill domain for the first time
                if (txtBootpDomainName.Text == "" && dotPos >= 0)
                {
                    BootpDeviceObject bootpData = bsBootpData.Current as BootpDeviceObject;
                    // Only fills an empty domain box, taking everything after the first dot of the
                    // name: `ns1.lan` gives `lan`. The value is written both to the box and to the
                    // bound object.
                    bootpData.DomainName = txtBootpDomainName.Text = tmp.Substring(tmp.IndexOf('.') + 1);
                }

                break; // we use the first ip
            }

            // When the address list is empty the loop does not run and the original text comes
            // back.
            return tbText;
        }

        /// <summary>
        /// Matches the exact, case-sensitive name against the files directly in the TFTP directory
        /// and returns false if none matches.
        /// </summary>
        private bool CheckFileInfo(string fileName)
        {
            DirectoryInfo tftpDirInfo = new DirectoryInfo(Settings.Default.TftpDirectory);
            FileInfo[] fileInfoArray = tftpDirInfo.GetFiles("*.*");

            foreach (FileInfo fi in fileInfoArray)
            {
                if (fileName == fi.Name)
                {
                    return true;
                }
            }
            return false; 
        }  

        private void bnOk_Click(object sender, EventArgs e)
        {
        	// Colons become dashes before the MAC check, and the value is later stored in this
        	// form.
        	msktxtBootpHwAddress.Text = msktxtBootpHwAddress.Text.Replace(':', '-');

			errorProvider.DataSource = bsBootpData; // check all with dataerrorinfo before accepting OK
			
			BootpDeviceObject bootpData = bsBootpData.Current as BootpDeviceObject;

			if (bootpData == null)
			{
				DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Dime, DeviceManagement.LogType.INF, "no bootpdevice in binding source, bootp add data");
				return;
			}
			
			// check mac
			Match match = Regex.Match(msktxtBootpHwAddress.Text, DeviceObject.RegExpMac);
			
			// Each failed check returns with the dialog still open and an error icon on the field.
			if (match.Success == false)
			{
				errorProvider.SetError(msktxtBootpHwAddress, StringTable.GetString("MacAddressNotValid"));
				return;
			}
			
			
			// An ignored entry may have an invalid IP.
			if (bootpData.Ignored == false)
			{
				// check ip
				match = Regex.Match(msktxtBootpIPAddress.Text, DeviceObject.RegExpIp);
				
				if (match.Success == false)
				{
					errorProvider.SetError(msktxtBootpIPAddress, StringTable.GetString("IpNotValid"));
					return;
				}
			}
			
			hasError = false; // set in check ip and dns

			// check if ip or dns-> save only ip
			bootpData.Dns1 = txtBootpDomainNameS1.Text = CheckIPAndDns(txtBootpDomainNameS1, txtBootpDomainNameS1.Text);
			bootpData.Dns2 = txtBootpDomainNameS2.Text = CheckIPAndDns(txtBootpDomainNameS2, txtBootpDomainNameS2.Text);
			bootpData.TimeServer = tbTimeServer.Text = CheckIPAndDns(tbTimeServer, tbTimeServer.Text);
			
			// Any non-empty object-level error from the bound entry stops the save.
			if (bootpData.Error != null && bootpData.Error.Length > 0)
				return;

			if (hasError)
				return;
			
			// ignore with no set ip is allowed
			if (bootpData.Ignored == false || bootpData.IpAddress != "")
			{
				// check entrys
				SetErrorState = dm.IsBootpEntry(data, no.Device);
				
				// Only `ipIsDiscoverd` lets the user choose to continue; the two `AlreadyInUse`
				// results stop the save, and every other result goes on. The check is skipped for
				// an ignored entry with an empty IP.
				switch (SetErrorState)
				{
	                case DeviceManagement.BootpSetError.ipDiscoverAlreadyInUse:
	                    MessageBox.Show(StringTable.GetString("IpAlreadyInUseBootp"), StringTable.GetString("Information"), MessageBoxButtons.OK);
	                    return;
	                case DeviceManagement.BootpSetError.macAlreadyInUse:
	                    MessageBox.Show(StringTable.GetString("MacAlreadyInUse"), StringTable.GetString("Information"), MessageBoxButtons.OK);
	                    return;
	                case DeviceManagement.BootpSetError.ipIsDiscoverd:
	                    DialogResult questionResult = MessageBox.Show(StringTable.GetString("IpDiscoverd"), StringTable.GetString("Information"), MessageBoxButtons.YesNo);
	                    if (questionResult == DialogResult.No)
	                        return;
	                    DeviceManagement.TalnoRex.Log.DoLog(DeviceManagement.LogSource.Dime, DeviceManagement.LogType.INF, "Add Bootp Data with already discoverd IP");
	                    break;
	                default:
	                    // do add
	                    break;
	            }//end switch (IsBootpEntry)
            }

            string path = "";
            string filename = "";
            // Path problems only set error icons and do not stop the save; `filename` is still
            // taken from the split. An empty box leaves it empty, which clears `BootFile`.
            if (tbFilename.Text != "")
            {
                SetFileNameAndPath(tbFilename.Text, ref path, ref filename);

                if (path != Settings.Default.TftpDirectory)
                    errorProvider.SetError(tbFilename, StringTable.GetString("BootpFilePath"));
                else
                {
                    if (CheckFileInfo(filename) == false)
                        errorProvider.SetError(tbFilename, StringTable.GetString("BootpFileNotInTftp"));
                }
            }

            // transfer changes if noting happend
            no.Device.BootpDeviceObjectExtention.DeviceName = bootpData.DeviceName;
            // The MAC is taken from the box in upper case, not from the bound object.
            no.Device.BootpDeviceObjectExtention.Mac = msktxtBootpHwAddress.Text.ToUpper();
            no.Device.BootpDeviceObjectExtention.IpAddress = bootpData.IpAddress;
            no.Device.BootpDeviceObjectExtention.NetMask = bootpData.NetMask;
            no.Device.BootpDeviceObjectExtention.DomainName = bootpData.DomainName;
            no.Device.BootpDeviceObjectExtention.Dns1 = bootpData.Dns1;
            no.Device.BootpDeviceObjectExtention.Dns2 = bootpData.Dns2;
            no.Device.BootpDeviceObjectExtention.TimeServer = bootpData.TimeServer;
            no.Device.BootpDeviceObjectExtention.TimeOffset = bootpData.TimeOffset;
            no.Device.BootpDeviceObjectExtention.SysLogHost = bootpData.SysLogHost;
            no.Device.BootpDeviceObjectExtention.BootFile = filename;
            no.Device.BootpDeviceObjectExtention.Ignored = bootpData.Ignored;
            
            // Set here because, unlike `bnCancel`, `bnOk` has no `DialogResult` of its own.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Sets the MAC box's enabled state again from `MacIsEditable`, which does not depend on
        /// the checkbox.
        /// </summary>
        private void cbIgnore_CheckedChanged(object sender, EventArgs e)
        {
            // never allowed to edit because it must be the complete set of the discoverd device
            msktxtBootpHwAddress.Enabled = MacIsEditable; 
        }
	}
}
