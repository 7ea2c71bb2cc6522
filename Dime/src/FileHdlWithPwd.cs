/*
 * Collects a file name and an optional password for saving, and checks both before closing with
 * OK. The constructor fills the file name from the last save or load name in the application
 * settings, and fills both password boxes from the given password. On OK, bnOk_Click writes the
 * accepted name and "Save" back to those settings and publishes the entered password through
 * Password. No and Cancel close through the buttons' own DialogResult without any checks.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DeviceManagement;

namespace Dime
{
  /// <summary>
  /// edit password, MY dialog form.
  /// </summary>
  public partial class FileHdlWithPwd : Form
  {
    /// <summary>
    /// Holds the password passed to the constructor until OK is accepted, so after No or Cancel it
    /// still returns that value.
    /// </summary>
    public string Password{ get; private set; }
    private ErrorProvider errorP = new ErrorProvider();
    private ToolTip toolTip = new ToolTip();

    /// <summary>
    /// When showLbChange is false, the label shows the "ShortSave" text and Cancel is hidden,
    /// leaving Yes and No. Setting cbPassword.Checked to true enables both password boxes through
    /// cbPassword_CheckedChanged whenever this changes the box's state.
    /// </summary>
    public FileHdlWithPwd(bool showLbChange, string pass)
    {
      this.InitializeComponent();
      if (Dime.Properties.Settings.Default.LastFileAction == "Save")
      {
          tbFilename.Text = Dime.Properties.Settings.Default.LastSaveFileName;
      }
      else
      {
          tbFilename.Text = Dime.Properties.Settings.Default.LastLoadFileName;
      }
      
      Password = pass;
      tbPassword.Text = pass;
      tbPasswordConf.Text = pass;

      if (!showLbChange)
      {
        this.lbDataChange.Text = Translations.StringTable.GetString("ShortSave");
      }
      cbPassword.Checked = true;

      if (showLbChange)
      {   
        toolTip.SetToolTip(this.bnYes, Translations.StringTable.GetString("btnAppSaveYes"));
        toolTip.SetToolTip(this.bnNo, Translations.StringTable.GetString("btnAppSaveNo"));
        toolTip.SetToolTip(this.btCancel, Translations.StringTable.GetString("btnAppSaveCancel"));
      }
      else
      {
        this.btCancel.Hide();
      }
    }

    #region event handlers
    private void bFileName_Click(object sender, EventArgs e)
    {
      SaveFileDialog localSFD = new SaveFileDialog();

      // FilterIndex counts from one, so 1 selects the xml filter as the initial choice.
      localSFD.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
      localSFD.FilterIndex = 1;
      localSFD.FileName = tbFilename.Text;

      if (localSFD.ShowDialog() == DialogResult.OK)
      {
        tbFilename.Text = localSFD.FileName;
      }
      localSFD.Dispose();
    }

    private void bnOk_Click(object sender, EventArgs e)
    {
      // Check for input errors related to passwords, and try to explain them to user
      if (cbPassword.Checked)
      {
        // The password checks run only while the box is ticked. For example, "abc" with
        // confirmation "abd" sets PwdConfirmFailed on tbPassword and returns, so the dialog stays
        // open.
        if (tbPassword.Text == "")
        {
          errorP.SetError(this.tbPassword, Translations.StringTable.GetString("PwdBlank"));
          return;
        }
        else if (tbPassword.Text != tbPasswordConf.Text)
        {
          errorP.SetError(this.tbPassword, Translations.StringTable.GetString("PwdConfirmFailed"));
          return;
        }
      }
      if (tbFilename.Text == "")
      {
        errorP.SetError(this.tbFilename, Translations.StringTable.GetString("FieldBlank"));
        return;
      }
      // If the box was unticked, both password boxes were cleared, so Password becomes an empty
      // string here.
      Dime.Properties.Settings.Default.LastSaveFileName = tbFilename.Text;
      Dime.Properties.Settings.Default.LastFileAction = "Save";
      Password = tbPassword.Text;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

      

    private void cbPassword_CheckedChanged(object sender, EventArgs e)
    {
      if (this.cbPassword.Checked)
      {
        this.tbPassword.Enabled = this.tbPasswordConf.Enabled = this.cbPassword.Checked;
      }
      else
      {
        // Both boxes are cleared before they are disabled, so hidden text cannot reach Password
        // when OK is clicked.
        this.tbPassword.Text = this.tbPasswordConf.Text = "";
        this.tbPassword.Enabled = this.tbPasswordConf.Enabled = this.cbPassword.Checked;
      }
    }

    #endregion

  }
}
