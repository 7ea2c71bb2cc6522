namespace Dime
{
    partial class cBootpCf
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cBootpCf));
            this.lblBootpHeadline = new System.Windows.Forms.Label();
            this.msktxtBootpHwAddress = new System.Windows.Forms.MaskedTextBox();
            this.msktxtBootpNetMask = new System.Windows.Forms.MaskedTextBox();
            this.msktxtBootpIPAddress = new System.Windows.Forms.MaskedTextBox();
            this.txtBootpName = new System.Windows.Forms.TextBox();
            this.lblBootpNetMask = new System.Windows.Forms.Label();
            this.lblBootpIpAddr = new System.Windows.Forms.Label();
            this.lblBootpHardwareAdd = new System.Windows.Forms.Label();
            this.lblBootpName = new System.Windows.Forms.Label();
            this.lblBootpDomainName = new System.Windows.Forms.Label();
            this.lblBootpDomainNameS1 = new System.Windows.Forms.Label();
            this.lblBootpDomainNameS2 = new System.Windows.Forms.Label();
            this.lblBootpTimeServer = new System.Windows.Forms.Label();
            this.lblBootpTimeOffset = new System.Windows.Forms.Label();
            this.lblBootpSyslogHost = new System.Windows.Forms.Label();
            this.txtBootpDomainName = new System.Windows.Forms.TextBox();
            this.txtBootpDomainNameS1 = new System.Windows.Forms.TextBox();
            this.txtBootpDomainNameS2 = new System.Windows.Forms.TextBox();
            this.txtBootpSyslogHost = new System.Windows.Forms.TextBox();
            this.txtBootpTimeOffset = new System.Windows.Forms.TextBox();
            this.tbTimeServer = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbIgnore = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbFilename = new System.Windows.Forms.TextBox();
            this.bFileName = new System.Windows.Forms.Button();
            this.picConstr = new System.Windows.Forms.PictureBox();
            this.lblConstrMain = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlConstructors = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbFileInfoWarning = new System.Windows.Forms.TextBox();
            this.bnCancel = new System.Windows.Forms.Button();
            this.bnOk = new System.Windows.Forms.Button();
            this.pnlInterfaces = new System.Windows.Forms.Panel();
            this.lblInterMain = new System.Windows.Forms.Label();
            this.picInt = new System.Windows.Forms.PictureBox();
            this.lbSettings = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConstr)).BeginInit();
            this.pnlConstructors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlInterfaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBootpHeadline
            // 
            this.errorProvider.SetIconAlignment(this.lblBootpHeadline, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpHeadline.IconAlignment"))));
            resources.ApplyResources(this.lblBootpHeadline, "lblBootpHeadline");
            this.lblBootpHeadline.Name = "lblBootpHeadline";
            // 
            // msktxtBootpHwAddress
            // 
            this.errorProvider.SetIconAlignment(this.msktxtBootpHwAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("msktxtBootpHwAddress.IconAlignment"))));
            resources.ApplyResources(this.msktxtBootpHwAddress, "msktxtBootpHwAddress");
            this.msktxtBootpHwAddress.Name = "msktxtBootpHwAddress";
            // 
            // msktxtBootpNetMask
            // 
            this.errorProvider.SetIconAlignment(this.msktxtBootpNetMask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("msktxtBootpNetMask.IconAlignment"))));
            resources.ApplyResources(this.msktxtBootpNetMask, "msktxtBootpNetMask");
            this.msktxtBootpNetMask.Name = "msktxtBootpNetMask";
            // 
            // msktxtBootpIPAddress
            // 
            this.errorProvider.SetIconAlignment(this.msktxtBootpIPAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("msktxtBootpIPAddress.IconAlignment"))));
            resources.ApplyResources(this.msktxtBootpIPAddress, "msktxtBootpIPAddress");
            this.msktxtBootpIPAddress.Name = "msktxtBootpIPAddress";
            // 
            // txtBootpName
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpName.IconAlignment"))));
            resources.ApplyResources(this.txtBootpName, "txtBootpName");
            this.txtBootpName.Name = "txtBootpName";
            // 
            // lblBootpNetMask
            // 
            resources.ApplyResources(this.lblBootpNetMask, "lblBootpNetMask");
            this.errorProvider.SetIconAlignment(this.lblBootpNetMask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpNetMask.IconAlignment"))));
            this.lblBootpNetMask.Name = "lblBootpNetMask";
            // 
            // lblBootpIpAddr
            // 
            resources.ApplyResources(this.lblBootpIpAddr, "lblBootpIpAddr");
            this.errorProvider.SetIconAlignment(this.lblBootpIpAddr, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpIpAddr.IconAlignment"))));
            this.lblBootpIpAddr.Name = "lblBootpIpAddr";
            // 
            // lblBootpHardwareAdd
            // 
            resources.ApplyResources(this.lblBootpHardwareAdd, "lblBootpHardwareAdd");
            this.errorProvider.SetIconAlignment(this.lblBootpHardwareAdd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpHardwareAdd.IconAlignment"))));
            this.lblBootpHardwareAdd.Name = "lblBootpHardwareAdd";
            // 
            // lblBootpName
            // 
            resources.ApplyResources(this.lblBootpName, "lblBootpName");
            this.errorProvider.SetIconAlignment(this.lblBootpName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpName.IconAlignment"))));
            this.lblBootpName.Name = "lblBootpName";
            // 
            // lblBootpDomainName
            // 
            resources.ApplyResources(this.lblBootpDomainName, "lblBootpDomainName");
            this.errorProvider.SetIconAlignment(this.lblBootpDomainName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpDomainName.IconAlignment"))));
            this.lblBootpDomainName.Name = "lblBootpDomainName";
            // 
            // lblBootpDomainNameS1
            // 
            resources.ApplyResources(this.lblBootpDomainNameS1, "lblBootpDomainNameS1");
            this.errorProvider.SetIconAlignment(this.lblBootpDomainNameS1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpDomainNameS1.IconAlignment"))));
            this.lblBootpDomainNameS1.Name = "lblBootpDomainNameS1";
            // 
            // lblBootpDomainNameS2
            // 
            resources.ApplyResources(this.lblBootpDomainNameS2, "lblBootpDomainNameS2");
            this.errorProvider.SetIconAlignment(this.lblBootpDomainNameS2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpDomainNameS2.IconAlignment"))));
            this.lblBootpDomainNameS2.Name = "lblBootpDomainNameS2";
            // 
            // lblBootpTimeServer
            // 
            resources.ApplyResources(this.lblBootpTimeServer, "lblBootpTimeServer");
            this.errorProvider.SetIconAlignment(this.lblBootpTimeServer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpTimeServer.IconAlignment"))));
            this.lblBootpTimeServer.Name = "lblBootpTimeServer";
            // 
            // lblBootpTimeOffset
            // 
            resources.ApplyResources(this.lblBootpTimeOffset, "lblBootpTimeOffset");
            this.errorProvider.SetIconAlignment(this.lblBootpTimeOffset, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpTimeOffset.IconAlignment"))));
            this.lblBootpTimeOffset.Name = "lblBootpTimeOffset";
            // 
            // lblBootpSyslogHost
            // 
            resources.ApplyResources(this.lblBootpSyslogHost, "lblBootpSyslogHost");
            this.errorProvider.SetIconAlignment(this.lblBootpSyslogHost, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblBootpSyslogHost.IconAlignment"))));
            this.lblBootpSyslogHost.Name = "lblBootpSyslogHost";
            // 
            // txtBootpDomainName
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpDomainName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpDomainName.IconAlignment"))));
            resources.ApplyResources(this.txtBootpDomainName, "txtBootpDomainName");
            this.txtBootpDomainName.Name = "txtBootpDomainName";
            // 
            // txtBootpDomainNameS1
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpDomainNameS1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpDomainNameS1.IconAlignment"))));
            resources.ApplyResources(this.txtBootpDomainNameS1, "txtBootpDomainNameS1");
            this.txtBootpDomainNameS1.Name = "txtBootpDomainNameS1";
            // 
            // txtBootpDomainNameS2
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpDomainNameS2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpDomainNameS2.IconAlignment"))));
            resources.ApplyResources(this.txtBootpDomainNameS2, "txtBootpDomainNameS2");
            this.txtBootpDomainNameS2.Name = "txtBootpDomainNameS2";
            // 
            // txtBootpSyslogHost
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpSyslogHost, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpSyslogHost.IconAlignment"))));
            resources.ApplyResources(this.txtBootpSyslogHost, "txtBootpSyslogHost");
            this.txtBootpSyslogHost.Name = "txtBootpSyslogHost";
            // 
            // txtBootpTimeOffset
            // 
            this.errorProvider.SetIconAlignment(this.txtBootpTimeOffset, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtBootpTimeOffset.IconAlignment"))));
            resources.ApplyResources(this.txtBootpTimeOffset, "txtBootpTimeOffset");
            this.txtBootpTimeOffset.Name = "txtBootpTimeOffset";
            // 
            // tbTimeServer
            // 
            this.errorProvider.SetIconAlignment(this.tbTimeServer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbTimeServer.IconAlignment"))));
            resources.ApplyResources(this.tbTimeServer, "tbTimeServer");
            this.tbTimeServer.Name = "tbTimeServer";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.panel3);
            this.panel4.Controls.Add(this.panel2);
            this.panel4.Controls.Add(this.pnlConstructors);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Controls.Add(this.pnlInterfaces);
            resources.ApplyResources(this.panel4, "panel4");
            this.errorProvider.SetIconAlignment(this.panel4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel4.IconAlignment"))));
            this.panel4.Name = "panel4";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel3.Controls.Add(this.cbIgnore);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.pictureBox2);
            this.panel3.Controls.Add(this.label6);
            resources.ApplyResources(this.panel3, "panel3");
            this.errorProvider.SetIconAlignment(this.panel3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel3.IconAlignment"))));
            this.panel3.Name = "panel3";
            // 
            // cbIgnore
            // 
            resources.ApplyResources(this.cbIgnore, "cbIgnore");
            this.errorProvider.SetIconAlignment(this.cbIgnore, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cbIgnore.IconAlignment"))));
            this.cbIgnore.Name = "cbIgnore";
            this.cbIgnore.UseVisualStyleBackColor = true;
            this.cbIgnore.CheckedChanged += new System.EventHandler(this.cbIgnore_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.errorProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
            this.label3.Name = "label3";
            // 
            // pictureBox2
            // 
            this.errorProvider.SetIconAlignment(this.pictureBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pictureBox2.IconAlignment"))));
            this.pictureBox2.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.errorProvider.SetIconAlignment(this.label6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
            this.label6.Name = "label6";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.tbFilename);
            this.panel2.Controls.Add(this.bFileName);
            this.panel2.Controls.Add(this.picConstr);
            this.panel2.Controls.Add(this.lblConstrMain);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.errorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment"))));
            this.panel2.Name = "panel2";
            // 
            // label1
            // 
            this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbFilename
            // 
            this.errorProvider.SetIconAlignment(this.tbFilename, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbFilename.IconAlignment"))));
            resources.ApplyResources(this.tbFilename, "tbFilename");
            this.tbFilename.Name = "tbFilename";
            // 
            // bFileName
            // 
            this.errorProvider.SetIconAlignment(this.bFileName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bFileName.IconAlignment"))));
            this.bFileName.Image = global::Dime.Properties.Resources.open16;
            resources.ApplyResources(this.bFileName, "bFileName");
            this.bFileName.Name = "bFileName";
            this.bFileName.UseVisualStyleBackColor = true;
            this.bFileName.Click += new System.EventHandler(this.bFileName_Click);
            // 
            // picConstr
            // 
            this.errorProvider.SetIconAlignment(this.picConstr, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picConstr.IconAlignment"))));
            this.picConstr.Image = global::Dime.Properties.Resources.save16;
            resources.ApplyResources(this.picConstr, "picConstr");
            this.picConstr.Name = "picConstr";
            this.picConstr.TabStop = false;
            // 
            // lblConstrMain
            // 
            resources.ApplyResources(this.lblConstrMain, "lblConstrMain");
            this.lblConstrMain.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.errorProvider.SetIconAlignment(this.lblConstrMain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblConstrMain.IconAlignment"))));
            this.lblConstrMain.Name = "lblConstrMain";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.label2.Name = "label2";
            // 
            // pnlConstructors
            // 
            this.pnlConstructors.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlConstructors.Controls.Add(this.label4);
            this.pnlConstructors.Controls.Add(this.lblBootpDomainNameS2);
            this.pnlConstructors.Controls.Add(this.txtBootpDomainNameS2);
            this.pnlConstructors.Controls.Add(this.txtBootpDomainNameS1);
            this.pnlConstructors.Controls.Add(this.txtBootpSyslogHost);
            this.pnlConstructors.Controls.Add(this.lblBootpDomainNameS1);
            this.pnlConstructors.Controls.Add(this.lblBootpDomainName);
            this.pnlConstructors.Controls.Add(this.label5);
            this.pnlConstructors.Controls.Add(this.txtBootpTimeOffset);
            this.pnlConstructors.Controls.Add(this.txtBootpDomainName);
            this.pnlConstructors.Controls.Add(this.pictureBox1);
            this.pnlConstructors.Controls.Add(this.tbTimeServer);
            this.pnlConstructors.Controls.Add(this.lblBootpTimeServer);
            this.pnlConstructors.Controls.Add(this.lblBootpSyslogHost);
            this.pnlConstructors.Controls.Add(this.lblBootpTimeOffset);
            resources.ApplyResources(this.pnlConstructors, "pnlConstructors");
            this.errorProvider.SetIconAlignment(this.pnlConstructors, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlConstructors.IconAlignment"))));
            this.pnlConstructors.Name = "pnlConstructors";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.errorProvider.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.errorProvider.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
            this.label5.Name = "label5";
            // 
            // pictureBox1
            // 
            this.errorProvider.SetIconAlignment(this.pictureBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pictureBox1.IconAlignment"))));
            this.pictureBox1.Image = global::Dime.Properties.Resources.home16;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.tbFileInfoWarning);
            this.panel1.Controls.Add(this.bnCancel);
            this.panel1.Controls.Add(this.bnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
            this.panel1.Name = "panel1";
            // 
            // tbFileInfoWarning
            // 
            resources.ApplyResources(this.tbFileInfoWarning, "tbFileInfoWarning");
            this.errorProvider.SetIconAlignment(this.tbFileInfoWarning, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbFileInfoWarning.IconAlignment"))));
            this.tbFileInfoWarning.Name = "tbFileInfoWarning";
            this.tbFileInfoWarning.TabStop = false;
            // 
            // bnCancel
            // 
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.errorProvider.SetIconAlignment(this.bnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bnCancel.IconAlignment"))));
            resources.ApplyResources(this.bnCancel, "bnCancel");
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.UseVisualStyleBackColor = true;
            // 
            // bnOk
            // 
            this.errorProvider.SetIconAlignment(this.bnOk, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bnOk.IconAlignment"))));
            resources.ApplyResources(this.bnOk, "bnOk");
            this.bnOk.Name = "bnOk";
            this.bnOk.UseVisualStyleBackColor = true;
            this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
            // 
            // pnlInterfaces
            // 
            this.pnlInterfaces.BackColor = System.Drawing.Color.White;
            this.pnlInterfaces.Controls.Add(this.msktxtBootpHwAddress);
            this.pnlInterfaces.Controls.Add(this.lblInterMain);
            this.pnlInterfaces.Controls.Add(this.msktxtBootpNetMask);
            this.pnlInterfaces.Controls.Add(this.picInt);
            this.pnlInterfaces.Controls.Add(this.msktxtBootpIPAddress);
            this.pnlInterfaces.Controls.Add(this.lblBootpHardwareAdd);
            this.pnlInterfaces.Controls.Add(this.txtBootpName);
            this.pnlInterfaces.Controls.Add(this.lblBootpName);
            this.pnlInterfaces.Controls.Add(this.lblBootpNetMask);
            this.pnlInterfaces.Controls.Add(this.lblBootpIpAddr);
            resources.ApplyResources(this.pnlInterfaces, "pnlInterfaces");
            this.errorProvider.SetIconAlignment(this.pnlInterfaces, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlInterfaces.IconAlignment"))));
            this.pnlInterfaces.Name = "pnlInterfaces";
            // 
            // lblInterMain
            // 
            resources.ApplyResources(this.lblInterMain, "lblInterMain");
            this.lblInterMain.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.errorProvider.SetIconAlignment(this.lblInterMain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblInterMain.IconAlignment"))));
            this.lblInterMain.Name = "lblInterMain";
            // 
            // picInt
            // 
            this.errorProvider.SetIconAlignment(this.picInt, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("picInt.IconAlignment"))));
            this.picInt.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.picInt, "picInt");
            this.picInt.Name = "picInt";
            this.picInt.TabStop = false;
            // 
            // lbSettings
            // 
            resources.ApplyResources(this.lbSettings, "lbSettings");
            this.lbSettings.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.errorProvider.SetIconAlignment(this.lbSettings, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lbSettings.IconAlignment"))));
            this.lbSettings.Name = "lbSettings";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // cBootpCf
            // 
            this.AcceptButton = this.bnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.CancelButton = this.bnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.lbSettings);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.lblBootpHeadline);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "cBootpCf";
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConstr)).EndInit();
            this.pnlConstructors.ResumeLayout(false);
            this.pnlConstructors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlInterfaces.ResumeLayout(false);
            this.pnlInterfaces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblBootpHeadline;
        private System.Windows.Forms.Label lblBootpNetMask;
        private System.Windows.Forms.Label lblBootpIpAddr;
        private System.Windows.Forms.Label lblBootpHardwareAdd;
        private System.Windows.Forms.Label lblBootpName;
        private System.Windows.Forms.Label lblBootpDomainName;
        private System.Windows.Forms.Label lblBootpDomainNameS1;
        private System.Windows.Forms.Label lblBootpDomainNameS2;
        private System.Windows.Forms.Label lblBootpTimeServer;
        private System.Windows.Forms.Label lblBootpTimeOffset;
        private System.Windows.Forms.Label lblBootpSyslogHost;
        private System.Windows.Forms.TextBox txtBootpName;
        private System.Windows.Forms.TextBox txtBootpDomainName;
        private System.Windows.Forms.TextBox txtBootpDomainNameS1;
        private System.Windows.Forms.TextBox txtBootpDomainNameS2;
        private System.Windows.Forms.MaskedTextBox msktxtBootpIPAddress;
        private System.Windows.Forms.MaskedTextBox msktxtBootpNetMask;
        private System.Windows.Forms.TextBox tbTimeServer;
        private System.Windows.Forms.TextBox txtBootpTimeOffset;
        private System.Windows.Forms.MaskedTextBox msktxtBootpHwAddress;
        private System.Windows.Forms.TextBox txtBootpSyslogHost;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlConstructors;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.Button bFileName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblConstrMain;
        private System.Windows.Forms.PictureBox picConstr;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bnCancel;
        private System.Windows.Forms.Button bnOk;
        private System.Windows.Forms.Panel pnlInterfaces;
        private System.Windows.Forms.Label lblInterMain;
        private System.Windows.Forms.PictureBox picInt;
        private System.Windows.Forms.Label lbSettings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox cbIgnore;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox tbFileInfoWarning;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox3;
    }
}
