namespace Dime.Dialogs
{
    partial class CapiLogCf
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CapiLogCf));
            this.rbTraceFile = new System.Windows.Forms.RadioButton();
            this.rbNoTraceFile = new System.Windows.Forms.RadioButton();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.ofdCapiTaceFile = new System.Windows.Forms.OpenFileDialog();
            this.gbTraceMode = new System.Windows.Forms.GroupBox();
            this.cbModeLong = new System.Windows.Forms.CheckBox();
            this.cbShortDescr = new System.Windows.Forms.CheckBox();
            this.cbModeHex = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCapiPort = new System.Windows.Forms.Label();
            this.tbCapiPort = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.filename = new System.Windows.Forms.Label();
            this.lbCapiKbyte = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.tbSizeCapiTrace = new System.Windows.Forms.TextBox();
            this.cbTraceUpTo = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbTraceAll = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.picInt = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLongDescr = new System.Windows.Forms.CheckBox();
            this.gbTraceMode.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
            this.SuspendLayout();
            // 
            // rbTraceFile
            // 
            resources.ApplyResources(this.rbTraceFile, "rbTraceFile");
            this.rbTraceFile.Name = "rbTraceFile";
            this.rbTraceFile.UseVisualStyleBackColor = true;
            this.rbTraceFile.CheckedChanged += new System.EventHandler(this.rbTraceFile_CheckedChanged);
            this.rbTraceFile.MouseHover += new System.EventHandler(this.rbTraceFile_MouseHover);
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
            // btnSelectFile
            // 
            resources.ApplyResources(this.btnSelectFile, "btnSelectFile");
            this.btnSelectFile.Image = global::Dime.Properties.Resources.open16;
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // ofdCapiTaceFile
            // 
            this.ofdCapiTaceFile.CheckFileExists = false;
            this.ofdCapiTaceFile.DefaultExt = "txt";
            this.ofdCapiTaceFile.FileName = "capitrc.txt";
            resources.ApplyResources(this.ofdCapiTaceFile, "ofdCapiTaceFile");
            this.ofdCapiTaceFile.RestoreDirectory = true;
            // 
            // gbTraceMode
            // 
            this.gbTraceMode.Controls.Add(this.cbModeLong);
            resources.ApplyResources(this.gbTraceMode, "gbTraceMode");
            this.gbTraceMode.Name = "gbTraceMode";
            this.gbTraceMode.TabStop = false;
            // 
            // cbModeLong
            // 
            resources.ApplyResources(this.cbModeLong, "cbModeLong");
            this.cbModeLong.Checked = true;
            this.cbModeLong.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbModeLong.Name = "cbModeLong";
            this.cbModeLong.UseVisualStyleBackColor = true;
            // 
            // cbShortDescr
            // 
            resources.ApplyResources(this.cbShortDescr, "cbShortDescr");
            this.cbShortDescr.Name = "cbShortDescr";
            this.cbShortDescr.UseVisualStyleBackColor = true;
            // 
            // cbModeHex
            // 
            resources.ApplyResources(this.cbModeHex, "cbModeHex");
            this.cbModeHex.Name = "cbModeHex";
            this.cbModeHex.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblCapiPort
            // 
            resources.ApplyResources(this.lblCapiPort, "lblCapiPort");
            this.lblCapiPort.Name = "lblCapiPort";
            // 
            // tbCapiPort
            // 
            resources.ApplyResources(this.tbCapiPort, "tbCapiPort");
            this.tbCapiPort.Name = "tbCapiPort";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbCapiPort);
            this.panel1.Controls.Add(this.lblCapiPort);
            this.panel1.Controls.Add(this.gbTraceMode);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.filename);
            this.panel2.Controls.Add(this.lbCapiKbyte);
            this.panel2.Controls.Add(this.pictureBox3);
            this.panel2.Controls.Add(this.tbSizeCapiTrace);
            this.panel2.Controls.Add(this.cbTraceUpTo);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.cbTraceAll);
            this.panel2.Controls.Add(this.rbTraceFile);
            this.panel2.Controls.Add(this.rbNoTraceFile);
            this.panel2.Controls.Add(this.btnSelectFile);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // filename
            // 
            resources.ApplyResources(this.filename, "filename");
            this.filename.Name = "filename";
            // 
            // lbCapiKbyte
            // 
            resources.ApplyResources(this.lbCapiKbyte, "lbCapiKbyte");
            this.lbCapiKbyte.Name = "lbCapiKbyte";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Dime.Properties.Resources.home16;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // tbSizeCapiTrace
            // 
            resources.ApplyResources(this.tbSizeCapiTrace, "tbSizeCapiTrace");
            this.tbSizeCapiTrace.Name = "tbSizeCapiTrace";
            // 
            // cbTraceUpTo
            // 
            resources.ApplyResources(this.cbTraceUpTo, "cbTraceUpTo");
            this.cbTraceUpTo.Name = "cbTraceUpTo";
            this.cbTraceUpTo.UseVisualStyleBackColor = true;
            this.cbTraceUpTo.CheckedChanged += new System.EventHandler(this.cbTraceUpTo_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label3.Name = "label3";
            // 
            // cbTraceAll
            // 
            resources.ApplyResources(this.cbTraceAll, "cbTraceAll");
            this.cbTraceAll.Checked = true;
            this.cbTraceAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTraceAll.Name = "cbTraceAll";
            this.cbTraceAll.UseVisualStyleBackColor = true;
            this.cbTraceAll.CheckedChanged += new System.EventHandler(this.cbTraceAll_CheckedChanged);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.picInt);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.cbLongDescr);
            this.panel3.Controls.Add(this.cbModeHex);
            this.panel3.Controls.Add(this.cbShortDescr);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // picInt
            // 
            this.picInt.Image = global::Dime.Properties.Resources.signatureline16;
            resources.ApplyResources(this.picInt, "picInt");
            this.picInt.Name = "picInt";
            this.picInt.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label4.Name = "label4";
            // 
            // cbLongDescr
            // 
            resources.ApplyResources(this.cbLongDescr, "cbLongDescr");
            this.cbLongDescr.Checked = true;
            this.cbLongDescr.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLongDescr.Name = "cbLongDescr";
            this.cbLongDescr.UseVisualStyleBackColor = true;
            // 
            // CapiLogCf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "CapiLogCf";
            this.Load += new System.EventHandler(this.OnLoad);
            this.gbTraceMode.ResumeLayout(false);
            this.gbTraceMode.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbTraceFile;
        private System.Windows.Forms.RadioButton rbNoTraceFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.OpenFileDialog ofdCapiTaceFile;
        private System.Windows.Forms.GroupBox gbTraceMode;
        private System.Windows.Forms.CheckBox cbModeHex;
        private System.Windows.Forms.CheckBox cbModeLong;
        private System.Windows.Forms.CheckBox cbShortDescr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCapiPort;
        private System.Windows.Forms.TextBox tbCapiPort;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox cbLongDescr;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox picInt;
        private System.Windows.Forms.TextBox tbSizeCapiTrace;
        private System.Windows.Forms.CheckBox cbTraceAll;
        private System.Windows.Forms.CheckBox cbTraceUpTo;
        private System.Windows.Forms.Label lbCapiKbyte;
        private System.Windows.Forms.Label filename;

    }
}
