using System;
using System.Drawing;
using System.Windows.Forms;
using Translations;

namespace Dime
{
    /// <summary>
    /// Asks for a company's name and its EASP request and ping flags, for a new company ("add")
    /// or an existing one ("edit").
    /// </summary>
    public class CompanyConfigDialog : Form
    {
        private readonly DeviceManager dm;
        private readonly string oldName;
        private readonly TextBox tbName = new TextBox();
        private readonly CheckBox cbEaspRequest = new CheckBox();
        private readonly CheckBox cbPingDevice = new CheckBox();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public string nodeName;
        public bool _easpRequest;
        public bool _pingDevice;

        /// <summary>
        /// Only mode "edit" loads the company's flags, looked up by _nodeName. Any other mode, or
        /// an edit of a name that is not found, starts both flags as true.
        /// </summary>
        public CompanyConfigDialog(string _nodeName, string mode, DeviceManager _dm)
        {
            dm = _dm;
            // oldName keeps the name from before editing, so an edit may keep its own name without
            // OnOk reporting it as a duplicate.
            oldName = _nodeName;
            nodeName = _nodeName;
            _easpRequest = true;
            _pingDevice = true;
            if (mode == "edit")
            {
                DeviceManagement.CompanyInfo company = dm.GetCompanyInfoWithName(_nodeName);
                if (company != null)
                {
                    _easpRequest = company.easpRequest;
                    _pingDevice = company.pingCmp;
                }
            }

            Text = StringTable.GetStringOtherwiseId("Company");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 150);

            Label lbName = new Label { Text = StringTable.GetStringOtherwiseId("CompanyName"), Location = new Point(12, 15), AutoSize = true };
            tbName.Location = new Point(110, 12);
            tbName.Width = 190;
            tbName.Text = _nodeName;
            cbEaspRequest.Text = StringTable.GetStringOtherwiseId("EaspRequest");
            cbEaspRequest.Location = new Point(110, 42);
            cbEaspRequest.AutoSize = true;
            cbEaspRequest.Checked = _easpRequest;
            cbPingDevice.Text = StringTable.GetStringOtherwiseId("PingDevice");
            cbPingDevice.Location = new Point(110, 68);
            cbPingDevice.AutoSize = true;
            cbPingDevice.Checked = _pingDevice;
            Button btnOk = new Button { Text = "OK", Location = new Point(144, 110) };
            Button btnCancel = new Button { Text = StringTable.GetStringOtherwiseId("btnCancel"), Location = new Point(225, 110), DialogResult = DialogResult.Cancel };
            btnOk.Click += OnOk;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbName, tbName, cbEaspRequest, cbPingDevice, btnOk, btnCancel });
        }

        /// <summary>
        /// The public fields change and the dialog closes with OK only for a nonblank, unused name.
        /// Cancel leaves them as the constructor set them.
        /// </summary>
        private void OnOk(object sender, EventArgs e)
        {
            // The name is trimmed before it is checked or stored, so " A " is saved as "A".
            string name = tbName.Text.Trim();
            if (name == "")
            {
                // The error is shown next to the name field, and the dialog stays open for a
                // correction.
                errorProvider.SetError(tbName, StringTable.GetString("FieldBlank"));
                return;
            }
            if (name != oldName && dm.GetCompanyInfoWithName(name) != null)
            {
                errorProvider.SetError(tbName, StringTable.GetString("CompanyExists"));
                return;
            }
            nodeName = name;
            _easpRequest = cbEaspRequest.Checked;
            _pingDevice = cbPingDevice.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
