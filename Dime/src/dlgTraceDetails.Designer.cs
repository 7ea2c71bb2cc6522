namespace Dime
{
    partial class dlgTraceDetails
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgTraceDetails));
            this.lblBannerText1 = new System.Windows.Forms.Label();
            this.lblInterMain = new System.Windows.Forms.Label();
            this.lbtsui = new System.Windows.Forms.Label();
            this.btTraceAdvCancel = new System.Windows.Forms.Button();
            this.btTraceAdvOk = new System.Windows.Forms.Button();
            this.cbHex = new System.Windows.Forms.CheckBox();
            this.cbASC = new System.Windows.Forms.CheckBox();
            this.cbLayer2 = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlSettingsScroll = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.rbUpTo_trace = new System.Windows.Forms.CheckBox();
            this.rbAll_trace = new System.Windows.Forms.CheckBox();
            this.rbNoTraceFile = new System.Windows.Forms.RadioButton();
            this.lbFile = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.tbTraceLen_trace = new System.Windows.Forms.TextBox();
            this.tbFilename = new System.Windows.Forms.Label();
            this.bFileName = new System.Windows.Forms.Button();
            this.lbTraceFile = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbUpTo = new System.Windows.Forms.CheckBox();
            this.rbAll = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lUseFilePcap = new System.Windows.Forms.Label();
            this.tbPcapLen = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.cbLaunchWireshark = new System.Windows.Forms.CheckBox();
            this.lbLinktype = new System.Windows.Forms.Label();
            this.cbLinkType = new System.Windows.Forms.ComboBox();
            this.rbUseFile = new System.Windows.Forms.RadioButton();
            this.rbUseNamedPipe = new System.Windows.Forms.RadioButton();
            this.rbNoPcap = new System.Windows.Forms.RadioButton();
            this.lbPcap = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.cbFilterTracePort7000 = new System.Windows.Forms.Panel();
            this.cbFilterTrace = new System.Windows.Forms.CheckBox();
            this.cbFaxG3 = new System.Windows.Forms.CheckBox();
            this.cbIP = new System.Windows.Forms.CheckBox();
            this.cbFrameRelay = new System.Windows.Forms.CheckBox();
            this.cbAsyncPPP = new System.Windows.Forms.CheckBox();
            this.cbPPP = new System.Windows.Forms.CheckBox();
            this.cbAsynchronousHDLC = new System.Windows.Forms.CheckBox();
            this.cbLayer3 = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lbtraceModus = new System.Windows.Forms.Label();
            this.pnlConstructors = new System.Windows.Forms.Panel();
            this.tbChanNum = new System.Windows.Forms.TextBox();
            this.rbBChan = new System.Windows.Forms.RadioButton();
            this.rbDChan = new System.Windows.Forms.RadioButton();
            this.lbisdnChannel = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pnlInterfaces = new System.Windows.Forms.Panel();
            this.picInt = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.mcbTraceIfSelection = new MultiColumnComboBox.MultiColumnComboBox();
            this.panel4.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlSettingsScroll.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.cbFilterTracePort7000.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlConstructors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlInterfaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBannerText1
            // 
            resources.ApplyResources(this.lblBannerText1, "lblBannerText1");
            this.lblBannerText1.BackColor = System.Drawing.Color.Transparent;
            this.lblBannerText1.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblBannerText1.Name = "lblBannerText1";
            // 
            // lblInterMain
            // 
            resources.ApplyResources(this.lblInterMain, "lblInterMain");
            this.lblInterMain.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblInterMain.Name = "lblInterMain";
            // 
            // lbtsui
            // 
            resources.ApplyResources(this.lbtsui, "lbtsui");
            this.lbtsui.Name = "lbtsui";
            // 
            // btTraceAdvCancel
            // 
            this.btTraceAdvCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btTraceAdvCancel, "btTraceAdvCancel");
            this.btTraceAdvCancel.Name = "btTraceAdvCancel";
            this.btTraceAdvCancel.UseVisualStyleBackColor = true;
            this.btTraceAdvCancel.Click += new System.EventHandler(this.btTraceAdvCancel_Click);
            // 
            // btTraceAdvOk
            // 
            resources.ApplyResources(this.btTraceAdvOk, "btTraceAdvOk");
            this.btTraceAdvOk.Name = "btTraceAdvOk";
            this.btTraceAdvOk.UseVisualStyleBackColor = true;
            this.btTraceAdvOk.Click += new System.EventHandler(this.btTraceAdvOk_Click);
            // 
            // cbHex
            // 
            resources.ApplyResources(this.cbHex, "cbHex");
            this.cbHex.Name = "cbHex";
            this.cbHex.UseVisualStyleBackColor = true;
            // 
            // cbASC
            // 
            resources.ApplyResources(this.cbASC, "cbASC");
            this.cbASC.Name = "cbASC";
            this.cbASC.UseVisualStyleBackColor = true;
            // 
            // cbLayer2
            // 
            resources.ApplyResources(this.cbLayer2, "cbLayer2");
            this.cbLayer2.Name = "cbLayer2";
            this.cbLayer2.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.pnlButtons);
            this.panel4.Controls.Add(this.pnlSettingsScroll);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlButtons.Controls.Add(this.btTraceAdvOk);
            this.pnlButtons.Controls.Add(this.btTraceAdvCancel);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // pnlSettingsScroll
            // 
            resources.ApplyResources(this.pnlSettingsScroll, "pnlSettingsScroll");
            this.pnlSettingsScroll.Controls.Add(this.panel5);
            this.pnlSettingsScroll.Controls.Add(this.panel2);
            this.pnlSettingsScroll.Controls.Add(this.cbFilterTracePort7000);
            this.pnlSettingsScroll.Controls.Add(this.pnlConstructors);
            this.pnlSettingsScroll.Controls.Add(this.pnlInterfaces);
            this.pnlSettingsScroll.Name = "pnlSettingsScroll";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel5.Controls.Add(this.rbUpTo_trace);
            this.panel5.Controls.Add(this.rbAll_trace);
            this.panel5.Controls.Add(this.rbNoTraceFile);
            this.panel5.Controls.Add(this.lbFile);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.tbTraceLen_trace);
            this.panel5.Controls.Add(this.tbFilename);
            this.panel5.Controls.Add(this.bFileName);
            this.panel5.Controls.Add(this.lbTraceFile);
            this.panel5.Controls.Add(this.pictureBox6);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // rbUpTo_trace
            // 
            resources.ApplyResources(this.rbUpTo_trace, "rbUpTo_trace");
            this.rbUpTo_trace.Name = "rbUpTo_trace";
            this.rbUpTo_trace.UseVisualStyleBackColor = true;
            this.rbUpTo_trace.Click += new System.EventHandler(this.rbUpTo_trace_Click);
            // 
            // rbAll_trace
            // 
            resources.ApplyResources(this.rbAll_trace, "rbAll_trace");
            this.rbAll_trace.Checked = true;
            this.rbAll_trace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbAll_trace.Name = "rbAll_trace";
            this.rbAll_trace.UseVisualStyleBackColor = true;
            this.rbAll_trace.Click += new System.EventHandler(this.rbAll_trace_Click);
            // 
            // rbNoTraceFile
            // 
            resources.ApplyResources(this.rbNoTraceFile, "rbNoTraceFile");
            this.rbNoTraceFile.Checked = true;
            this.rbNoTraceFile.Name = "rbNoTraceFile";
            this.rbNoTraceFile.TabStop = true;
            this.rbNoTraceFile.UseVisualStyleBackColor = true;
            this.rbNoTraceFile.CheckedChanged += new System.EventHandler(this.rbNoTraceFile_CheckedChanged);
            // 
            // lbFile
            // 
            resources.ApplyResources(this.lbFile, "lbFile");
            this.lbFile.Name = "lbFile";
            this.lbFile.Tag = "";
            this.lbFile.UseVisualStyleBackColor = true;
            this.lbFile.CheckedChanged += new System.EventHandler(this.lbFile_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbTraceLen_trace
            // 
            resources.ApplyResources(this.tbTraceLen_trace, "tbTraceLen_trace");
            this.tbTraceLen_trace.Name = "tbTraceLen_trace";
            // 
            // tbFilename
            // 
            resources.ApplyResources(this.tbFilename, "tbFilename");
            this.tbFilename.MaximumSize = new System.Drawing.Size(120, 36);
            this.tbFilename.Name = "tbFilename";
            this.tbFilename.MouseEnter += new System.EventHandler(this.tbFilename_MouseEnter);
            // 
            // bFileName
            // 
            this.bFileName.Image = global::Dime.Properties.Resources.open16;
            resources.ApplyResources(this.bFileName, "bFileName");
            this.bFileName.Name = "bFileName";
            this.bFileName.UseVisualStyleBackColor = true;
            this.bFileName.Click += new System.EventHandler(this.bFileName_Click);
            // 
            // lbTraceFile
            // 
            resources.ApplyResources(this.lbTraceFile, "lbTraceFile");
            this.lbTraceFile.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lbTraceFile.Name = "lbTraceFile";
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::Dime.Properties.Resources.home16;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this.rbUpTo);
            this.panel2.Controls.Add(this.rbAll);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.lUseFilePcap);
            this.panel2.Controls.Add(this.tbPcapLen);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.cbLaunchWireshark);
            this.panel2.Controls.Add(this.lbLinktype);
            this.panel2.Controls.Add(this.cbLinkType);
            this.panel2.Controls.Add(this.rbUseFile);
            this.panel2.Controls.Add(this.rbUseNamedPipe);
            this.panel2.Controls.Add(this.rbNoPcap);
            this.panel2.Controls.Add(this.lbPcap);
            this.panel2.Controls.Add(this.pictureBox4);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // rbUpTo
            // 
            resources.ApplyResources(this.rbUpTo, "rbUpTo");
            this.rbUpTo.Name = "rbUpTo";
            this.rbUpTo.UseVisualStyleBackColor = true;
            this.rbUpTo.Click += new System.EventHandler(this.rbUpTo_CheckedChanged);
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Checked = true;
            this.rbAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbAll.Name = "rbAll";
            this.rbAll.UseVisualStyleBackColor = true;
            this.rbAll.Click += new System.EventHandler(this.rbAll_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lUseFilePcap
            // 
            resources.ApplyResources(this.lUseFilePcap, "lUseFilePcap");
            this.lUseFilePcap.MaximumSize = new System.Drawing.Size(120, 36);
            this.lUseFilePcap.Name = "lUseFilePcap";
            this.lUseFilePcap.MouseEnter += new System.EventHandler(this.lUseFilePcap_MouseEnter);
            // 
            // tbPcapLen
            // 
            resources.ApplyResources(this.tbPcapLen, "tbPcapLen");
            this.tbPcapLen.Name = "tbPcapLen";
            // 
            // button1
            // 
            this.button1.Image = global::Dime.Properties.Resources.open16;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbLaunchWireshark
            // 
            resources.ApplyResources(this.cbLaunchWireshark, "cbLaunchWireshark");
            this.cbLaunchWireshark.Name = "cbLaunchWireshark";
            this.cbLaunchWireshark.UseVisualStyleBackColor = true;
            // 
            // lbLinktype
            // 
            resources.ApplyResources(this.lbLinktype, "lbLinktype");
            this.lbLinktype.Name = "lbLinktype";
            // 
            // cbLinkType
            // 
            this.cbLinkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLinkType.FormattingEnabled = true;
            resources.ApplyResources(this.cbLinkType, "cbLinkType");
            this.cbLinkType.Name = "cbLinkType";
            this.cbLinkType.SelectedIndexChanged += new System.EventHandler(this.cbLinkType_SelectedIndexChanged);
            // 
            // rbUseFile
            // 
            resources.ApplyResources(this.rbUseFile, "rbUseFile");
            this.rbUseFile.Name = "rbUseFile";
            this.rbUseFile.UseVisualStyleBackColor = true;
            this.rbUseFile.CheckedChanged += new System.EventHandler(this.rbUseFile_CheckedChanged);
            // 
            // rbUseNamedPipe
            // 
            resources.ApplyResources(this.rbUseNamedPipe, "rbUseNamedPipe");
            this.rbUseNamedPipe.Name = "rbUseNamedPipe";
            this.rbUseNamedPipe.UseVisualStyleBackColor = true;
            this.rbUseNamedPipe.CheckedChanged += new System.EventHandler(this.rbUseNamedPipe_CheckedChanged);
            // 
            // rbNoPcap
            // 
            resources.ApplyResources(this.rbNoPcap, "rbNoPcap");
            this.rbNoPcap.Checked = true;
            this.rbNoPcap.Name = "rbNoPcap";
            this.rbNoPcap.TabStop = true;
            this.rbNoPcap.UseVisualStyleBackColor = true;
            this.rbNoPcap.CheckedChanged += new System.EventHandler(this.rbNoPcap_CheckedChanged);
            // 
            // lbPcap
            // 
            resources.ApplyResources(this.lbPcap, "lbPcap");
            this.lbPcap.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lbPcap.Name = "lbPcap";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::Dime.Properties.Resources.home16;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // cbFilterTracePort7000
            // 
            this.cbFilterTracePort7000.BackColor = System.Drawing.Color.White;
            this.cbFilterTracePort7000.Controls.Add(this.cbFilterTrace);
            this.cbFilterTracePort7000.Controls.Add(this.cbFaxG3);
            this.cbFilterTracePort7000.Controls.Add(this.cbIP);
            this.cbFilterTracePort7000.Controls.Add(this.cbFrameRelay);
            this.cbFilterTracePort7000.Controls.Add(this.cbAsyncPPP);
            this.cbFilterTracePort7000.Controls.Add(this.cbPPP);
            this.cbFilterTracePort7000.Controls.Add(this.cbAsynchronousHDLC);
            this.cbFilterTracePort7000.Controls.Add(this.cbLayer3);
            this.cbFilterTracePort7000.Controls.Add(this.pictureBox3);
            this.cbFilterTracePort7000.Controls.Add(this.cbASC);
            this.cbFilterTracePort7000.Controls.Add(this.cbLayer2);
            this.cbFilterTracePort7000.Controls.Add(this.cbHex);
            this.cbFilterTracePort7000.Controls.Add(this.lbtraceModus);
            resources.ApplyResources(this.cbFilterTracePort7000, "cbFilterTracePort7000");
            this.cbFilterTracePort7000.Name = "cbFilterTracePort7000";
            // 
            // cbFilterTrace
            // 
            resources.ApplyResources(this.cbFilterTrace, "cbFilterTrace");
            this.cbFilterTrace.Name = "cbFilterTrace";
            this.cbFilterTrace.UseVisualStyleBackColor = true;
            // 
            // cbFaxG3
            // 
            resources.ApplyResources(this.cbFaxG3, "cbFaxG3");
            this.cbFaxG3.Name = "cbFaxG3";
            this.cbFaxG3.UseVisualStyleBackColor = true;
            this.cbFaxG3.CheckedChanged += new System.EventHandler(this.cbFaxG3_CheckedChanged);
            // 
            // cbIP
            // 
            resources.ApplyResources(this.cbIP, "cbIP");
            this.cbIP.Name = "cbIP";
            this.cbIP.UseVisualStyleBackColor = true;
            // 
            // cbFrameRelay
            // 
            resources.ApplyResources(this.cbFrameRelay, "cbFrameRelay");
            this.cbFrameRelay.Name = "cbFrameRelay";
            this.cbFrameRelay.UseVisualStyleBackColor = true;
            // 
            // cbAsyncPPP
            // 
            resources.ApplyResources(this.cbAsyncPPP, "cbAsyncPPP");
            this.cbAsyncPPP.Name = "cbAsyncPPP";
            this.cbAsyncPPP.UseVisualStyleBackColor = true;
            // 
            // cbPPP
            // 
            resources.ApplyResources(this.cbPPP, "cbPPP");
            this.cbPPP.Name = "cbPPP";
            this.cbPPP.UseVisualStyleBackColor = true;
            // 
            // cbAsynchronousHDLC
            // 
            resources.ApplyResources(this.cbAsynchronousHDLC, "cbAsynchronousHDLC");
            this.cbAsynchronousHDLC.Name = "cbAsynchronousHDLC";
            this.cbAsynchronousHDLC.UseVisualStyleBackColor = true;
            // 
            // cbLayer3
            // 
            resources.ApplyResources(this.cbLayer3, "cbLayer3");
            this.cbLayer3.Name = "cbLayer3";
            this.cbLayer3.UseVisualStyleBackColor = true;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // lbtraceModus
            // 
            resources.ApplyResources(this.lbtraceModus, "lbtraceModus");
            this.lbtraceModus.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lbtraceModus.Name = "lbtraceModus";
            // 
            // pnlConstructors
            // 
            this.pnlConstructors.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlConstructors.Controls.Add(this.tbChanNum);
            this.pnlConstructors.Controls.Add(this.rbBChan);
            this.pnlConstructors.Controls.Add(this.rbDChan);
            this.pnlConstructors.Controls.Add(this.lbisdnChannel);
            this.pnlConstructors.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.pnlConstructors, "pnlConstructors");
            this.pnlConstructors.Name = "pnlConstructors";
            // 
            // tbChanNum
            // 
            resources.ApplyResources(this.tbChanNum, "tbChanNum");
            this.tbChanNum.Name = "tbChanNum";
            this.tbChanNum.TextChanged += new System.EventHandler(this.tbChanNum_TextChanged);
            this.tbChanNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbChanNum_KeyDown);
            // 
            // rbBChan
            // 
            resources.ApplyResources(this.rbBChan, "rbBChan");
            this.rbBChan.Name = "rbBChan";
            this.rbBChan.TabStop = true;
            this.rbBChan.UseVisualStyleBackColor = true;
            this.rbBChan.CheckedChanged += new System.EventHandler(this.rbBChan_CheckedChanged);
            // 
            // rbDChan
            // 
            resources.ApplyResources(this.rbDChan, "rbDChan");
            this.rbDChan.Name = "rbDChan";
            this.rbDChan.TabStop = true;
            this.rbDChan.UseVisualStyleBackColor = true;
            this.rbDChan.CheckedChanged += new System.EventHandler(this.rbDChan_CheckedChanged);
            // 
            // lbisdnChannel
            // 
            resources.ApplyResources(this.lbisdnChannel, "lbisdnChannel");
            this.lbisdnChannel.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lbisdnChannel.Name = "lbisdnChannel";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Dime.Properties.Resources.home16;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pnlInterfaces
            // 
            this.pnlInterfaces.BackColor = System.Drawing.Color.White;
            this.pnlInterfaces.Controls.Add(this.picInt);
            this.pnlInterfaces.Controls.Add(this.lblInterMain);
            this.pnlInterfaces.Controls.Add(this.lbtsui);
            this.pnlInterfaces.Controls.Add(this.mcbTraceIfSelection);
            resources.ApplyResources(this.pnlInterfaces, "pnlInterfaces");
            this.pnlInterfaces.Name = "pnlInterfaces";
            // 
            // picInt
            // 
            this.picInt.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.picInt, "picInt");
            this.picInt.Name = "picInt";
            this.picInt.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // mcbTraceIfSelection
            // 
            this.mcbTraceIfSelection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mcbTraceIfSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mcbTraceIfSelection.ForeColor = System.Drawing.Color.Black;
            this.mcbTraceIfSelection.FormattingEnabled = true;
            resources.ApplyResources(this.mcbTraceIfSelection, "mcbTraceIfSelection");
            this.mcbTraceIfSelection.Name = "mcbTraceIfSelection";
            this.mcbTraceIfSelection.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // dlgTraceDetails
            // 
            this.AcceptButton = this.btTraceAdvOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btTraceAdvCancel;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblBannerText1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgTraceDetails";
            this.ShowInTaskbar = false;
            this.panel4.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlSettingsScroll.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.cbFilterTracePort7000.ResumeLayout(false);
            this.cbFilterTracePort7000.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlConstructors.ResumeLayout(false);
            this.pnlConstructors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnlInterfaces.ResumeLayout(false);
            this.pnlInterfaces.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblBannerText1;
        private System.Windows.Forms.Label lblInterMain;
        private System.Windows.Forms.Label lbtsui;
        private MultiColumnComboBox.MultiColumnComboBox mcbTraceIfSelection;
        private System.Windows.Forms.Button btTraceAdvCancel;
        private System.Windows.Forms.Button btTraceAdvOk;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox cbHex;
        private System.Windows.Forms.CheckBox cbASC;
        private System.Windows.Forms.CheckBox cbLayer2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlSettingsScroll;
        private System.Windows.Forms.Panel pnlInterfaces;
        private System.Windows.Forms.PictureBox picInt;
        private System.Windows.Forms.Panel pnlConstructors;
        private System.Windows.Forms.Label lbisdnChannel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.RadioButton rbBChan;
        private System.Windows.Forms.RadioButton rbDChan;
        private System.Windows.Forms.Panel cbFilterTracePort7000;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lbtraceModus;
        private System.Windows.Forms.TextBox tbChanNum;
        private System.Windows.Forms.CheckBox cbFrameRelay;
        private System.Windows.Forms.CheckBox cbAsyncPPP;
        private System.Windows.Forms.CheckBox cbPPP;
        private System.Windows.Forms.CheckBox cbAsynchronousHDLC;
        private System.Windows.Forms.CheckBox cbLayer3;
        private System.Windows.Forms.CheckBox cbFaxG3;
        private System.Windows.Forms.CheckBox cbIP;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbUseFile;
        private System.Windows.Forms.RadioButton rbUseNamedPipe;
        private System.Windows.Forms.RadioButton rbNoPcap;
        private System.Windows.Forms.Label lbPcap;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.CheckBox cbLaunchWireshark;
        private System.Windows.Forms.Label lbLinktype;
        private System.Windows.Forms.ComboBox cbLinkType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbPcapLen;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lbTraceFile;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.CheckBox cbFilterTrace;
        private System.Windows.Forms.Button bFileName;
        private System.Windows.Forms.Label tbFilename;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lUseFilePcap;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbTraceLen_trace;
        private System.Windows.Forms.RadioButton lbFile;
        private System.Windows.Forms.RadioButton rbNoTraceFile;
        private System.Windows.Forms.CheckBox rbUpTo_trace;
        private System.Windows.Forms.CheckBox rbAll_trace;
        private System.Windows.Forms.CheckBox rbUpTo;
        private System.Windows.Forms.CheckBox rbAll;
    }
}
