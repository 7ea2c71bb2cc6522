/*
 * Edits the TFTP directory setting. On load, the text box shows the stored path, and the folder
 * button lets the user browse for another one. OK writes the box text back to the settings and
 * closes the form with an OK result.
 */
using System;
using System.Windows.Forms;
using Translations;


namespace Dime
{
    public partial class TftpSetup : Form
    {
        private DeviceManager dm;

        public TftpSetup(DeviceManager _dm)
        {
            dm = _dm;

            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            tbFilename.Text = Properties.Settings.Default.TftpDirectory;
        }

        private void OnClickFolder(object sender, EventArgs e)
        {
            // The notice is informational only; the folder dialog still opens afterwards.
            if(dm.HasBootpWithFileConfig())
            {
                MessageBox.Show(StringTable.GetString("BootpConfigInUse"), StringTable.GetString("Information"), MessageBoxButtons.OK);
            }

            folderBrowserDialog.SelectedPath = Properties.Settings.Default.TftpDirectory;
            folderBrowserDialog.Description = StringTable.GetString("TftpDir");
            if(folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                tbFilename.Text = folderBrowserDialog.SelectedPath;
            }            
        }

        private void bnOk_Click(object sender, EventArgs e)
        {
            // The text is stored as typed, whether it came from the folder dialog or was entered
            // by hand.
            Properties.Settings.Default.TftpDirectory = tbFilename.Text;
            
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
