namespace Dime
{
    partial class TftpSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TftpSetup));
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.lbSettings = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlConstructors = new System.Windows.Forms.Panel();
            this.tbFilename = new System.Windows.Forms.TextBox();
            this.buttonTftpFolder = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblConstrMain = new System.Windows.Forms.Label();
            this.picConstr = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bnCancel = new System.Windows.Forms.Button();
            this.bnOk = new System.Windows.Forms.Button();
            this.panel4.SuspendLayout();
            this.pnlConstructors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConstr)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbSettings
            // 
            resources.ApplyResources(this.lbSettings, "lbSettings");
            this.lbSettings.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lbSettings.Name = "lbSettings";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.pnlConstructors);
            this.panel4.Controls.Add(this.panel1);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pnlConstructors
            // 
            this.pnlConstructors.BackColor = System.Drawing.Color.White;
            this.pnlConstructors.Controls.Add(this.tbFilename);
            this.pnlConstructors.Controls.Add(this.buttonTftpFolder);
            this.pnlConstructors.Controls.Add(this.label2);
            this.pnlConstructors.Controls.Add(this.lblConstrMain);
            this.pnlConstructors.Controls.Add(this.picConstr);
            resources.ApplyResources(this.pnlConstructors, "pnlConstructors");
            this.pnlConstructors.Name = "pnlConstructors";
            // 
            // tbFilename
            // 
            resources.ApplyResources(this.tbFilename, "tbFilename");
            this.tbFilename.Name = "tbFilename";
            // 
            // buttonTftpFolder
            // 
            this.buttonTftpFolder.Image = global::Dime.Properties.Resources.open16;
            resources.ApplyResources(this.buttonTftpFolder, "buttonTftpFolder");
            this.buttonTftpFolder.Name = "buttonTftpFolder";
            this.buttonTftpFolder.UseVisualStyleBackColor = true;
            this.buttonTftpFolder.Click += new System.EventHandler(this.OnClickFolder);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblConstrMain
            // 
            resources.ApplyResources(this.lblConstrMain, "lblConstrMain");
            this.lblConstrMain.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblConstrMain.Name = "lblConstrMain";
            // 
            // picConstr
            // 
            this.picConstr.Image = global::Dime.Properties.Resources.save16;
            resources.ApplyResources(this.picConstr, "picConstr");
            this.picConstr.Name = "picConstr";
            this.picConstr.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.bnCancel);
            this.panel1.Controls.Add(this.bnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // bnCancel
            // 
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bnCancel, "bnCancel");
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.UseVisualStyleBackColor = true;
            // 
            // bnOk
            // 
            resources.ApplyResources(this.bnOk, "bnOk");
            this.bnOk.Name = "bnOk";
            this.bnOk.UseVisualStyleBackColor = true;
            this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
            // 
            // TftpSetup
            // 
            this.AcceptButton = this.bnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.bnCancel;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.lbSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TftpSetup";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.panel4.ResumeLayout(false);
            this.pnlConstructors.ResumeLayout(false);
            this.pnlConstructors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConstr)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lbSettings;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnlConstructors;
        private System.Windows.Forms.TextBox tbFilename;
        private System.Windows.Forms.Button buttonTftpFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblConstrMain;
        private System.Windows.Forms.PictureBox picConstr;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bnCancel;
        private System.Windows.Forms.Button bnOk;
    }
}
