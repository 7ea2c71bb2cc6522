/*
 * Shows log text in a docked rich text box that is hidden rather than closed. On load it hands
 * LogSource.DHCP to the logger. Each text change trims old text past a size limit and scrolls to
 * the end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DeviceManagement;
using WeifenLuo.WinFormsUI.Docking;

namespace Dime
{
    public class BootpPanel : ToolWindow
    {
        private IContainer components;
        private System.Windows.Forms.RichTextBox rtbBootp;

        public BootpPanel()
        {
            this.InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            TalnoRex.Log.AddLogTargetLogDimeM(LogSource.DHCP);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Past 102400 characters the first 3000 are cut, so 102401 becomes 99401. The
            // assignment raises TextChanged again, but that call is under the limit and only
            // scrolls.
            if (this.rtbBootp.Text.Length > 102400)
                this.rtbBootp.Text = this.rtbBootp.Text.Substring(0x0BB8);
            // Moving the caret to the end before ScrollToCaret keeps the newest text in view.
            this.rtbBootp.SelectionStart = this.rtbBootp.Text.Length;
            this.rtbBootp.Focus();
            this.rtbBootp.ScrollToCaret();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BootpPanel));
            this.rtbBootp = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            resources.ApplyResources(this.rtbBootp, "rtbBootp");
            this.rtbBootp.Name = "rtbBootp";
            this.rtbBootp.TextChanged += new System.EventHandler(this.OnTextChanged);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbBootp);
            this.HideOnClose = true;
            this.Name = "BootpPanel";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);

        }
    }
}
