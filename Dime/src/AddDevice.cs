/*
 * Edits an existing UINetworkDevice in a modal dialog. The constructor copies the device's
 * password, HTTPS port and host or IP address into the text boxes. OnOk then resolves the host
 * entry, validates the password and port, and asks the DeviceManager whether the IP address is
 * taken; it writes the values back to the device and closes with OK only when every check passes.
 * Cancel closes through the button's DialogResult without touching the device. The check box
 * switches the password box between masked and plain text, and ipModes pairs an address mode with
 * its display string.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net;
using System.Drawing;
using System.Resources;

using Translations;
using DeviceManagement;


namespace Dime
{
    /// <summary>
    /// Summary description for AddDevice.
    /// </summary>
    public class AddDevice : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblBannerText1;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lblBannerText2;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlInterfaces;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblInterMain;
        private System.Windows.Forms.PictureBox picInt;
        public System.Windows.Forms.TextBox Password;
        public System.Windows.Forms.TextBox urlbox;
        private System.Windows.Forms.Label lblHostname;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label lblpasswordClear;
        private System.Windows.Forms.TextBox tbHttpsPort;
        private System.Windows.Forms.Label lblHttpsPor;

        /// <summary>
        /// The dialog writes straight into this caller-owned object, so the caller sees the new
        /// values through its own reference once the dialog returns OK.
        /// </summary>
        private UINetworkDevice device;
        /// <summary>
        /// Used only in OnOk, where IsIPAddressInUse is passed both the candidate address and this
        /// device.
        /// </summary>
        private DeviceManager dm;
        /// <summary>
        /// Kept apart from the designer's errorProvider: this one shows the host lookup and port
        /// errors, while errorProvider shows the blank-password and IP-in-use errors.
        /// </summary>
        private ErrorProvider errorP = new ErrorProvider();

        /// <summary>
        /// Working copy of the address, seeded from the device in the constructor and replaced in
        /// OnOk. It reaches the device only at the end of a successful OK.
        /// </summary>
        private string IPAddress;
        private bool sPC { get; set; }
        private ResourceManager rm;

        /// <summary>
        /// Initializes a new instance of the AddDevice class.
        /// </summary>
        public AddDevice(UINetworkDevice _device, DeviceManager _dm)
        {
            device = _device;
            dm = _dm;
            // Must run before the text boxes are filled, because it creates them; reading Password
            // or urlbox earlier would throw a NullReferenceException.
            InitializeComponent();

            Password.Text = device.Password;
            IPAddress = device.IPAddress;
            // Shown as plain text so the user can edit it; OnOk parses it back and range-checks
            // it.
            tbHttpsPort.Text = device.HttpsPort.ToString();
            urlbox.Text = device.UrlAddress;
            // UrlAddress must not be null. When it is empty, the host box shows the IP address
            // instead.
            if (device.UrlAddress.Length == 0)
            {
                urlbox.Text = device.IPAddress;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout, sizes and texts come from the form's resource file through ApplyResources. The
        /// event wiring here connects btnOK to OnOk and the check box's CheckedChanged to
        /// checkBox1_Click. Cancel closes the dialog through its DialogResult and the form's
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDevice));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblBannerText1 = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblBannerText2 = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblpasswordClear = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.lblInterMain = new System.Windows.Forms.Label();
            this.picInt = new System.Windows.Forms.PictureBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlInterfaces = new System.Windows.Forms.Panel();
            this.tbHttpsPort = new System.Windows.Forms.TextBox();
            this.urlbox = new System.Windows.Forms.TextBox();
            this.lblHostname = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblHttpsPor = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlInterfaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.OnOk);
            // 
            // lblBannerText1
            // 
            resources.ApplyResources(this.lblBannerText1, "lblBannerText1");
            this.lblBannerText1.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblBannerText1.Name = "lblBannerText1";
            // 
            // picLogo
            // 
            this.picLogo.Image = global::Dime.Properties.Resources.devicegallery32;
            this.picLogo.InitialImage = global::Dime.Properties.Resources.devicegallery32;
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // lblBannerText2
            // 
            resources.ApplyResources(this.lblBannerText2, "lblBannerText2");
            this.lblBannerText2.ForeColor = System.Drawing.Color.Black;
            this.lblBannerText2.Name = "lblBannerText2";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.panel2);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Controls.Add(this.pnlInterfaces);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this.lblpasswordClear);
            this.panel2.Controls.Add(this.checkBox1);
            this.panel2.Controls.Add(this.lblInterMain);
            this.panel2.Controls.Add(this.picInt);
            this.panel2.Controls.Add(this.Password);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblpasswordClear
            // 
            resources.ApplyResources(this.lblpasswordClear, "lblpasswordClear");
            this.lblpasswordClear.ForeColor = System.Drawing.Color.Black;
            this.lblpasswordClear.Name = "lblpasswordClear";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_Click);
            // 
            // lblInterMain
            // 
            resources.ApplyResources(this.lblInterMain, "lblInterMain");
            this.lblInterMain.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblInterMain.Name = "lblInterMain";
            // 
            // picInt
            // 
            this.picInt.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.picInt, "picInt");
            this.picInt.Name = "picInt";
            this.picInt.TabStop = false;
            // 
            // Password
            // 
            resources.ApplyResources(this.Password, "Password");
            this.Password.Name = "Password";
            this.Password.UseSystemPasswordChar = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pnlInterfaces
            // 
            this.pnlInterfaces.BackColor = System.Drawing.Color.White;
            this.pnlInterfaces.Controls.Add(this.lblHttpsPor);
            this.pnlInterfaces.Controls.Add(this.tbHttpsPort);
            this.pnlInterfaces.Controls.Add(this.urlbox);
            this.pnlInterfaces.Controls.Add(this.lblHostname);
            this.pnlInterfaces.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.pnlInterfaces, "pnlInterfaces");
            this.pnlInterfaces.Name = "pnlInterfaces";
            // 
            // tbHttpsPort
            // 
            resources.ApplyResources(this.tbHttpsPort, "tbHttpsPort");
            this.tbHttpsPort.Name = "tbHttpsPort";
            // 
            // urlbox
            // 
            resources.ApplyResources(this.urlbox, "urlbox");
            this.urlbox.Name = "urlbox";
            // 
            // lblHostname
            // 
            resources.ApplyResources(this.lblHostname, "lblHostname");
            this.lblHostname.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblHostname.Name = "lblHostname";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Dime.Properties.Resources.link16;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblHttpsPor
            // 
            resources.ApplyResources(this.lblHttpsPor, "lblHttpsPor");
            this.lblHttpsPor.Name = "lblHttpsPor";
            // 
            // AddDevice
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.lblBannerText2);
            this.Controls.Add(this.lblBannerText1);
            this.Controls.Add(this.picLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDevice";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlInterfaces.ResumeLayout(false);
            this.pnlInterfaces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Handle the Ok button - applying input fields to the current device
        /// </summary>
        /// <param name="sender">OK button</param>
        /// <param name="e">Event arguments</param>
        private void OnOk(object sender, EventArgs e)
        {
            
            // Every check must pass before the dialog closes. btnOK has no DialogResult, so an
            // early return keeps the dialog open. An empty host box skips resolution and keeps the
            // device's current IP and host name; a plain IP clears the host name. Only HttpPort is
            // written before the last check; the rest is written at the end.
            Match match = null;
            // Stays null when the text is a literal IP address, because no lookup is made then.
            IPHostEntry hostInfo = null;
            string urlAddress = device.UrlAddress;

            //Process Hostname/IP
            if (urlbox.Text.Length > 0)
            {
                try
                {
                    // Set before the regex and the DNS call, so the cursor shows during a slow
                    // lookup.
                    this.UseWaitCursor = true;
                    // Text matching the IP pattern is used as it is, with no lookup. Anything else
                    // goes to DNS, which blocks the UI thread, hence the wait cursor.
                    match = Regex.Match(urlbox.Text, DeviceObject.RegExpIp);
                    if (!match.Success)
                    {
                        hostInfo = Dns.GetHostEntry(urlbox.Text);
                        // The first resolved address is taken. An empty address list throws and,
                        // like any lookup failure, ends in the host-not-found error.
                        IPAddress = hostInfo.AddressList[0].ToString();
                        urlAddress = hostInfo.HostName;
                    }
                    else
                    {
                        IPAddress = urlbox.Text;
                        urlAddress = "";
                    }
                    this.UseWaitCursor = false;
                }
                catch (Exception)
                {
                    // The wait cursor is reset here as well, because the exception skips the reset
                    // at the end of the try block.
                    this.UseWaitCursor = false;
                    IPAddress = "";
                    
                    errorP.SetError(urlbox, StringTable.GetStringOtherwiseId("HostNotFound"));
                    return;
                }
            }

            // This runs after the host step, so a DNS lookup still happens when the password is
            // blank.
            if (Password.Text == "")
            {
                errorProvider.SetError(Password, StringTable.GetString("PwdBlank"));
                return;
            }

            // HttpPort is reset to 80 on every OK that gets this far.
            device.HttpPort = 80;

            //Process Port Information
            int _port = 443;
           
            // Accepts 1 to 65535. Inputs such as "0", "70000" or "abc" are rejected and the box is
            // reset to 443.
            if (!int.TryParse(tbHttpsPort.Text, out _port) || _port < 1 || _port > 65535)
            {
                // int.TryParse allows surrounding whitespace, so " 8443 " is accepted as 8443,
                // while "8443a" lands here.
                errorP.SetError(tbHttpsPort, StringTable.GetStringOtherwiseId("PortNotValid"));
                tbHttpsPort.Text = "443";
                return;
            }

            //Process Ip address

            if( dm.IsIPAddressInUse( IPAddress, device))
            {
               // Host and port errors that were already shown through errorP stay visible; this
               // uses the other provider.
               errorProvider.SetError(urlbox, StringTable.GetString("IPAlreadyInUse"));
                return;
            }

            device.HttpsPort = _port;
            device.Password = Password.Text;
            device.IPAddress = IPAddress;
            device.UrlAddress = urlAddress;
            // Called only after the port, password, address and host name are assigned, so
            // anything it reads from the device sees the new values.
            device.Easp.UpdateEaspData();

            // On a modal dialog, setting DialogResult already ends ShowDialog; Close also closes
            // the form when it is shown modeless.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel Button Handler
        /// </summary>
        /// <param name="sender">Cancel Button</param>
        /// <param name="e">Event arguments</param>
        private void OnCancel(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Wired to CheckedChanged, so this toggles on every change, including changes made in
        /// code. sPC starts false, matching an unchecked box; when checked, the password is shown
        /// in plain text.
        /// </summary>
        private void checkBox1_Click(object sender, EventArgs e)
        {
            sPC = !sPC;
            Password.UseSystemPasswordChar = !sPC;
        }

    }

    /// <summary>
    /// Pairs an address mode with its display text.
    /// </summary>
    class ipModes
    {
        /// <summary>
        /// Mode and ModeString are kept together so that a list holding ipModes items can show the
        /// text and give back the matching enum value.
        /// </summary>
        public NetworkDeviceObject.IPAddressModeEnum Mode { get; set; }
        public string ModeString { get; set; }
        public ipModes(NetworkDeviceObject.IPAddressModeEnum _mode, string _string)
        {
            Mode = _mode;
            ModeString = _string;
        }
    }
}
