using Translations;
namespace Dime
{
    partial class IPSetupForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDeviceName;
        private System.Windows.Forms.TextBox DeviceName;
        private System.Windows.Forms.Label lblSubnetMask;
        private System.Windows.Forms.Label lblGateway;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblBannerText1;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.Label lblCurrentPwd;
        private System.Windows.Forms.TextBox Gateway;
        private System.Windows.Forms.TextBox SubnetMask;
        private System.Windows.Forms.TextBox IPAddress;

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ErrorProvider errorProviderAddData;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Label lblNewPwd;
        private System.Windows.Forms.TextBox changePassword;
        private System.Windows.Forms.ComboBox cbIpAddressMode;
        private System.Windows.Forms.CheckBox SaveConfig;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chbShowClearText;
        private System.Windows.Forms.Label llbHttpsPort;
        private System.Windows.Forms.TextBox tbHttpsPort;


        //--------------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox groupIPConfiguration;
            System.Windows.Forms.Label lblIPAddressMode;
            System.Windows.Forms.Label labelIPAddress;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IPSetupForm));
            this.tbHttpsPort = new System.Windows.Forms.TextBox();
            this.llbHttpsPort = new System.Windows.Forms.Label();
            this.Gateway = new System.Windows.Forms.TextBox();
            this.SubnetMask = new System.Windows.Forms.TextBox();
            this.IPAddress = new System.Windows.Forms.TextBox();
            this.lblGateway = new System.Windows.Forms.Label();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.cbIpAddressMode = new System.Windows.Forms.ComboBox();
            this.lblDeviceName = new System.Windows.Forms.Label();
            this.DeviceName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblBannerText1 = new System.Windows.Forms.Label();
            this.Password = new System.Windows.Forms.TextBox();
            this.lblCurrentPwd = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblNewPwd = new System.Windows.Forms.Label();
            this.changePassword = new System.Windows.Forms.TextBox();
            this.SaveConfig = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnVerify = new System.Windows.Forms.Button();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.chbShowClearText = new System.Windows.Forms.CheckBox();
            this.errorProviderAddData = new System.Windows.Forms.ErrorProvider(this.components);
            labelIPAddress = new System.Windows.Forms.Label();
            groupIPConfiguration = new System.Windows.Forms.GroupBox();
            lblIPAddressMode = new System.Windows.Forms.Label();
            groupIPConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderAddData)).BeginInit();
            this.SuspendLayout();
            // 
            // labelIPAddress
            // 
            resources.ApplyResources(labelIPAddress, "labelIPAddress");
            labelIPAddress.Name = "labelIPAddress";
            // 
            // groupIPConfiguration
            // 
            groupIPConfiguration.Controls.Add(this.Gateway);
            groupIPConfiguration.Controls.Add(this.SubnetMask);
            groupIPConfiguration.Controls.Add(this.IPAddress);
            groupIPConfiguration.Controls.Add(lblIPAddressMode);
            groupIPConfiguration.Controls.Add(this.cbIpAddressMode);
            groupIPConfiguration.Controls.Add(this.lblGateway);
            groupIPConfiguration.Controls.Add(this.lblSubnetMask);
            groupIPConfiguration.Controls.Add(labelIPAddress);
            resources.ApplyResources(groupIPConfiguration, "groupIPConfiguration");
            groupIPConfiguration.Name = "groupIPConfiguration";
            groupIPConfiguration.TabStop = false;
            // 
            // tbHttpsPort
            // 
            resources.ApplyResources(this.tbHttpsPort, "tbHttpsPort");
            this.tbHttpsPort.Name = "tbHttpsPort";
            // 
            // llbHttpsPort
            // 
            resources.ApplyResources(this.llbHttpsPort, "llbHttpsPort");
            this.llbHttpsPort.Name = "llbHttpsPort";
            // 
            // Gateway
            // 
            resources.ApplyResources(this.Gateway, "Gateway");
            this.Gateway.Name = "Gateway";
            // 
            // SubnetMask
            // 
            resources.ApplyResources(this.SubnetMask, "SubnetMask");
            this.SubnetMask.Name = "SubnetMask";
            // 
            // IPAddress
            // 
            resources.ApplyResources(this.IPAddress, "IPAddress");
            this.IPAddress.Name = "IPAddress";
            // 
            // lblGateway
            // 
            resources.ApplyResources(this.lblGateway, "lblGateway");
            this.lblGateway.Name = "lblGateway";
            // 
            // lblSubnetMask
            // 
            resources.ApplyResources(this.lblSubnetMask, "lblSubnetMask");
            this.lblSubnetMask.Name = "lblSubnetMask";
            // 
            // lblIPAddressMode
            // 
            resources.ApplyResources(lblIPAddressMode, "lblIPAddressMode");
            lblIPAddressMode.Name = "lblIPAddressMode";
            // 
            // cbIpAddressMode
            // 
            this.cbIpAddressMode.FormattingEnabled = true;
            resources.ApplyResources(this.cbIpAddressMode, "cbIpAddressMode");
            this.cbIpAddressMode.Name = "cbIpAddressMode";
            this.cbIpAddressMode.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // lblDeviceName
            // 
            resources.ApplyResources(this.lblDeviceName, "lblDeviceName");
            this.lblDeviceName.Name = "lblDeviceName";
            // 
            // DeviceName
            // 
            resources.ApplyResources(this.DeviceName, "DeviceName");
            this.DeviceName.Name = "DeviceName";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OnOk);
            // 
            // lblBannerText1
            // 
            resources.ApplyResources(this.lblBannerText1, "lblBannerText1");
            this.lblBannerText1.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblBannerText1.Name = "lblBannerText1";
            // 
            // Password
            // 
            resources.ApplyResources(this.Password, "Password");
            this.Password.Name = "Password";
            this.Password.UseSystemPasswordChar = true;
            // 
            // lblCurrentPwd
            // 
            resources.ApplyResources(this.lblCurrentPwd, "lblCurrentPwd");
            this.lblCurrentPwd.Name = "lblCurrentPwd";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblNewPwd
            // 
            resources.ApplyResources(this.lblNewPwd, "lblNewPwd");
            this.lblNewPwd.Name = "lblNewPwd";
            // 
            // changePassword
            // 
            resources.ApplyResources(this.changePassword, "changePassword");
            this.changePassword.Name = "changePassword";
            this.changePassword.UseSystemPasswordChar = true;
            // 
            // SaveConfig
            // 
            resources.ApplyResources(this.SaveConfig, "SaveConfig");
            this.SaveConfig.Name = "SaveConfig";
            this.SaveConfig.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.SaveConfig);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label7
            // 
            this.label7.Image = global::Dime.Properties.Resources.save16;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnVerify
            // 
            resources.ApplyResources(this.btnVerify, "btnVerify");
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // picLogo
            // 
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // chbShowClearText
            // 
            resources.ApplyResources(this.chbShowClearText, "chbShowClearText");
            this.chbShowClearText.Name = "chbShowClearText";
            this.chbShowClearText.UseVisualStyleBackColor = true;
            this.chbShowClearText.CheckedChanged += new System.EventHandler(this.chbShowClearText_CheckedChanged);
            // 
            // errorProviderAddData
            // 
            this.errorProviderAddData.ContainerControl = this;
            // 
            // IPSetupForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tbHttpsPort);
            this.Controls.Add(this.chbShowClearText);
            this.Controls.Add(this.llbHttpsPort);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblNewPwd);
            this.Controls.Add(this.changePassword);
            this.Controls.Add(this.btnVerify);
            this.Controls.Add(this.lblCurrentPwd);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.lblBannerText1);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(groupIPConfiguration);
            this.Controls.Add(this.DeviceName);
            this.Controls.Add(this.lblDeviceName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPSetupForm";
            groupIPConfiguration.ResumeLayout(false);
            groupIPConfiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderAddData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
