/*
 * Dockable tool window holding a rich text box, docked at the bottom by default and hidden rather
 * than destroyed when closed. On load it calls Log.AddLogTargetLogDimeM for the GUI_TFTP_SERVER
 * source. Each text change trims the box and scrolls to the end.
 */
using System;
using System.Windows.Forms;
using DeviceManagement;
using static DeviceManagement.TalnoRex;

using WeifenLuo.WinFormsUI.Docking;

namespace Dime
{
	public class TftpPanel : ToolWindow
	{
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox rtbTftp;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TftpPanel));
            this.rtbTftp = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtbTftp
            // 
            resources.ApplyResources(this.rtbTftp, "rtbTftp");
            this.rtbTftp.Name = "rtbTftp";
            this.rtbTftp.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // TftpPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.rtbTftp);
            this.HideOnClose = true;
            this.Name = "TftpPanel";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);

        }
        #endregion

		public TftpPanel()
		{
			InitializeComponent();
		}

        private void OnFormLoad(object sender, EventArgs e)
        {
            Log.AddLogTargetLogDimeM(LogSource.GUI_TFTP_SERVER);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Past 102,400 characters the first 3,000 are dropped, so 102,401 becomes 99,401;
            // setting Text raises this handler again, but the shorter text passes the check.
            if (rtbTftp.Text.Length > 102400)
            {
                rtbTftp.Text = rtbTftp.Text.Substring(3000);
            }
            // The caret moves to the end so that ScrollToCaret keeps the newest text in view.
            rtbTftp.SelectionStart = rtbTftp.Text.Length;
            rtbTftp.Focus();
            rtbTftp.ScrollToCaret();
        }
    }
}
