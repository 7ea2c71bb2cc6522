namespace Dime
{
  partial class FileHdlWithPwd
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileHdlWithPwd));
      this.panel4 = new System.Windows.Forms.Panel();
      this.pnlConstructors = new System.Windows.Forms.Panel();
      this.tbFilename = new System.Windows.Forms.TextBox();
      this.bFileName = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.lblConstrMain = new System.Windows.Forms.Label();
      this.picConstr = new System.Windows.Forms.PictureBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btCancel = new System.Windows.Forms.Button();
      this.bnNo = new System.Windows.Forms.Button();
      this.bnYes = new System.Windows.Forms.Button();
      this.pnlInterfaces = new System.Windows.Forms.Panel();
      this.tbPasswordConf = new System.Windows.Forms.TextBox();
      this.lbPwConf = new System.Windows.Forms.Label();
      this.tbPassword = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cbPassword = new System.Windows.Forms.CheckBox();
      this.lblInterMain = new System.Windows.Forms.Label();
      this.picInt = new System.Windows.Forms.PictureBox();
      this.lbSettings = new System.Windows.Forms.Label();
      this.lbDataChange = new System.Windows.Forms.Label();
      this.panel4.SuspendLayout();
      this.pnlConstructors.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picConstr)).BeginInit();
      this.panel1.SuspendLayout();
      this.pnlInterfaces.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
      this.SuspendLayout();
      // 
      // panel4
      // 
      this.panel4.BackColor = System.Drawing.Color.Gainsboro;
      this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel4.Controls.Add(this.pnlConstructors);
      this.panel4.Controls.Add(this.panel1);
      this.panel4.Controls.Add(this.pnlInterfaces);
      resources.ApplyResources(this.panel4, "panel4");
      this.panel4.Name = "panel4";
      // 
      // pnlConstructors
      // 
      this.pnlConstructors.BackColor = System.Drawing.Color.White;
      this.pnlConstructors.Controls.Add(this.tbFilename);
      this.pnlConstructors.Controls.Add(this.bFileName);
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
      // bFileName
      // 
      this.bFileName.Image = Dime.Properties.Resources.open16;
      resources.ApplyResources(this.bFileName, "bFileName");
      this.bFileName.Name = "bFileName";
      this.bFileName.UseVisualStyleBackColor = true;
      this.bFileName.Click += new System.EventHandler(this.bFileName_Click);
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
      this.picConstr.Image = Dime.Properties.Resources.save16;
      resources.ApplyResources(this.picConstr, "picConstr");
      this.picConstr.Name = "picConstr";
      this.picConstr.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panel1.Controls.Add(this.btCancel);
      this.panel1.Controls.Add(this.bnNo);
      this.panel1.Controls.Add(this.bnYes);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // btCancel
      // 
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btCancel, "btCancel");
      this.btCancel.Name = "btCancel";
      this.btCancel.UseVisualStyleBackColor = true;
      // 
      // bnNo
      // 
      this.bnNo.DialogResult = System.Windows.Forms.DialogResult.No;
      resources.ApplyResources(this.bnNo, "bnNo");
      this.bnNo.Name = "bnNo";
      this.bnNo.UseVisualStyleBackColor = true;
      // 
      // bnYes
      // 
      resources.ApplyResources(this.bnYes, "bnYes");
      this.bnYes.Name = "bnYes";
      this.bnYes.UseVisualStyleBackColor = true;
      this.bnYes.Click += new System.EventHandler(this.bnOk_Click);
      // 
      // pnlInterfaces
      // 
      this.pnlInterfaces.BackColor = System.Drawing.Color.WhiteSmoke;
      this.pnlInterfaces.Controls.Add(this.tbPasswordConf);
      this.pnlInterfaces.Controls.Add(this.lbPwConf);
      this.pnlInterfaces.Controls.Add(this.tbPassword);
      this.pnlInterfaces.Controls.Add(this.label1);
      this.pnlInterfaces.Controls.Add(this.cbPassword);
      this.pnlInterfaces.Controls.Add(this.lblInterMain);
      this.pnlInterfaces.Controls.Add(this.picInt);
      resources.ApplyResources(this.pnlInterfaces, "pnlInterfaces");
      this.pnlInterfaces.Name = "pnlInterfaces";
      // 
      // tbPasswordConf
      // 
      resources.ApplyResources(this.tbPasswordConf, "tbPasswordConf");
      this.tbPasswordConf.Name = "tbPasswordConf";
      this.tbPasswordConf.UseSystemPasswordChar = true;
      // 
      // lbPwConf
      // 
      resources.ApplyResources(this.lbPwConf, "lbPwConf");
      this.lbPwConf.Name = "lbPwConf";
      // 
      // tbPassword
      // 
      resources.ApplyResources(this.tbPassword, "tbPassword");
      this.tbPassword.Name = "tbPassword";
      this.tbPassword.UseSystemPasswordChar = true;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // cbPassword
      // 
      resources.ApplyResources(this.cbPassword, "cbPassword");
      this.cbPassword.Name = "cbPassword";
      this.cbPassword.UseVisualStyleBackColor = true;
      this.cbPassword.CheckedChanged += new System.EventHandler(this.cbPassword_CheckedChanged);
      // 
      // lblInterMain
      // 
      resources.ApplyResources(this.lblInterMain, "lblInterMain");
      this.lblInterMain.ForeColor = System.Drawing.Color.CornflowerBlue;
      this.lblInterMain.Name = "lblInterMain";
      // 
      // picInt
      // 
      this.picInt.Image = Dime.Properties.Resources.signatureline16;
      resources.ApplyResources(this.picInt, "picInt");
      this.picInt.Name = "picInt";
      this.picInt.TabStop = false;
      // 
      // lbSettings
      // 
      resources.ApplyResources(this.lbSettings, "lbSettings");
      this.lbSettings.ForeColor = System.Drawing.Color.CornflowerBlue;
      this.lbSettings.Name = "lbSettings";
      // 
      // lbDataChange
      // 
      resources.ApplyResources(this.lbDataChange, "lbDataChange");
      this.lbDataChange.Name = "lbDataChange";
      // 
      // FileHdlWithPwd
      // 
      this.AcceptButton = this.bnYes;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Gainsboro;
      this.CancelButton = this.btCancel;
      this.Controls.Add(this.lbDataChange);
      this.Controls.Add(this.panel4);
      this.Controls.Add(this.lbSettings);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FileHdlWithPwd";
      this.panel4.ResumeLayout(false);
      this.pnlConstructors.ResumeLayout(false);
      this.pnlConstructors.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picConstr)).EndInit();
      this.panel1.ResumeLayout(false);
      this.pnlInterfaces.ResumeLayout(false);
      this.pnlInterfaces.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button bnNo;
    private System.Windows.Forms.Button bnYes;
    private System.Windows.Forms.Panel pnlInterfaces;
    private System.Windows.Forms.CheckBox cbPassword;
    private System.Windows.Forms.Panel pnlConstructors;
    private System.Windows.Forms.Label lblConstrMain;
    private System.Windows.Forms.PictureBox picConstr;
    private System.Windows.Forms.Label lblInterMain;
    private System.Windows.Forms.PictureBox picInt;
    private System.Windows.Forms.TextBox tbPassword;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button bFileName;
    private System.Windows.Forms.Label lbSettings;
    private System.Windows.Forms.TextBox tbPasswordConf;
    private System.Windows.Forms.Label lbPwConf;
    private System.Windows.Forms.Label lbDataChange;
    private System.Windows.Forms.TextBox tbFilename;
    private System.Windows.Forms.Button btCancel;
  }
}
