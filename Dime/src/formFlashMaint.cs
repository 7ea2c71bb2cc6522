/*
 * Lists the files in a device's flash storage and lets the user delete them, check them,
 * reorganize the flash and view flash usage, all through one MaintRequest object. The constructor
 * subscribes OnMaintListEvent and starts an asynchronous file listing. The handler parses the
 * returned text into FlashFile objects, fills the list view and unsubscribes itself on each of its
 * three handled outcomes. The Delete, Check, Reorg and Flash Info buttons instead start a request
 * and block on WaitRequest, then read RequestResult. Delete ends by subscribing the handler again
 * and requesting a fresh listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using WeifenLuo.WinFormsUI.Docking;

namespace Dime
{
    /// <summary>
    /// Device Flash Maintenance, List all Flash-Files
    /// Delete, Check and Make Flash Reorgnize.
    /// </summary>
    public partial class formFlashMaint : Form
    {
        /// <summary>
        /// One request object serves the whole dialog, so RequestResult always holds the text of
        /// the most recently finished request.
        /// </summary>
        private RALSABEX.Maint.MaintRequest mr;

        /// <summary>
        /// Get the Login Username used for this Request
        /// </summary>
        public string Username
        {
            get;
            private set;
        }
        /// <summary>
        /// Get the Login Password used for this Request
        /// </summary>
        public string Password
        {
            get;
            private set;
        }
        /// <summary>
        /// Get the Device IP-Address of the Meeting-Room-Controller
        /// </summary>
        public string DeviceAddr
        {
            get;
            private set;
        }

        /// <summary>
        /// Create an instance of the Dlg for FlashFiles Maintenance
        /// Etablish the connection to the target and get the Flashfilist
        /// </summary>
        /// <param name="username">login username</param>
        /// <param name="password">login password</param>
        /// <param name="deviceAddr">IP-Address of target device</param>
        public formFlashMaint(string username, string password, string deviceAddr)
        {
            // Credentials are stored because every later request passes them again.
            Username = username;
            Password = password;
            DeviceAddr = deviceAddr;

            InitializeComponent();

            // Appends to the caption loaded from resources, so the window title shows which device
            // is open.
            this.Text += " - " + DeviceAddr;


            // Column order must match the handler, which sets the item text to Name and then adds
            // Version, Size and Date as subitems; btnCheck_Click may append a fifth CRC column.
            lvFlashFiles.Columns.Add("Name", 150, HorizontalAlignment.Left);
            lvFlashFiles.Columns.Add("Version", 80, HorizontalAlignment.Left);
            lvFlashFiles.Columns.Add("Size", 80, HorizontalAlignment.Right);
            lvFlashFiles.Columns.Add("Date", 120, HorizontalAlignment.Left);
            lvFlashFiles.View = View.Details;
            lvFlashFiles.FullRowSelect = true;


            mr = new RALSABEX.Maint.MaintRequest(DeviceAddr);
            lblState.Text = "Request Filelist";
            // Subscribing before ListFwrFiles means the result event cannot be raised before the
            // handler is attached.
            mr.RaiseMaintEvent +=
                new EventHandler<RALSABEX.Maint.MaintRequestEventArgs>(OnMaintListEvent);
            mr.ListFwrFiles(Username, Password);
        }
        /// <summary>
        /// Handle the TheardEvent for result of ListFiles-Request
        /// </summary>
        public void OnMaintListEvent(object sender, RALSABEX.Maint.MaintRequestEventArgs e)
        {
            // Any other state falls to default and is ignored, and the handler stays subscribed
            // until one of the three handled states arrives.
            switch (e.RequestState)
            {
                case RALSABEX.Maint.MaintRequest.MaintRequestState.LoginFailed:
                    lblState.Text = "Device Login Failed!";
                    mr.RaiseMaintEvent -= OnMaintListEvent;
                    btnExit.Enabled = true;
                    break;

                case RALSABEX.Maint.MaintRequest.MaintRequestState.ListFilesOk:
                    List<FlashFile> l = new List<FlashFile> { };
                    char[] c = new char[] { ' ' };
                    string text = mr.RequestResult;
                    // The loop starts at index 1, so the first line of the result is never parsed.
                    string[] ls = text.Split(new char[] { '\n' });
                    for (int i = 1; i < ls.Length; i++)
                    {
                        // RemoveEmptyEntries makes a run of spaces count as one separator; lines
                        // that split into anything other than 5 or 6 fields are dropped.
                        string[] fi = ls[i].Split(c, StringSplitOptions.RemoveEmptyEntries);
                        if (fi.Length == 5)
                        {
                            //00 = NR
                            //01 = VERSION
                            //02 = SIZE
                            //03 = DATE
                            //04 = NAME
                            var FlashF = new FlashFile(fi[4], fi[1], fi[3], fi[2], fi[0]);
                            l.Add(FlashF);
                        }
                        else if (fi.Length == 6)
                        {
                            // With six fields the date spans two tokens, which are joined with one
                            // space; for fields a b c d e f this gives Date "d e", Size c and Name
                            // f.
                            var FlashF = new FlashFile(fi[5], fi[1], fi[3] + " " + fi[4], fi[2], fi[0]);
                            l.Add(FlashF);
                        }
                    }
                    // Unsubscribing here keeps exactly one subscription when btnDelete_Click
                    // subscribes again for its reload.
                    mr.RaiseMaintEvent -= OnMaintListEvent;

                    lvFlashFiles.Items.Clear();
                    // Fresh items carry only four subitems, so a CRC column left from an earlier
                    // check would no longer match them.
                    if (lvFlashFiles.Columns.ContainsKey("CRC"))
                        lvFlashFiles.Columns.RemoveByKey("CRC");

                    foreach (FlashFile f in l)
                    {
                        var item = new ListViewItem(f.Name);
                        // Setting the key to the file name lets btnCheck_Click find the row with
                        // Items.Find.
                        item.Name = f.Name;
                        item.SubItems.Add(f.Version);
                        item.SubItems.Add(f.Size);
                        item.SubItems.Add(f.Date);
                        lvFlashFiles.Items.Add(item);
                    }
                    lblState.Text = String.Empty;
                    EnableButtons();
                    break;

                case RALSABEX.Maint.MaintRequest.MaintRequestState.ListFilesFailed:
                    mr.RaiseMaintEvent -= OnMaintListEvent;
                    lblState.Text = "Failed to get the Files from the Device!";
                    btnExit.Enabled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Delete selected File in the Device-List
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // On success the buttons come back only through EnableButtons in the list handler
            // after the reload; on failure only Exit is re-enabled.
            DisableButtons();
            ListView.SelectedListViewItemCollection l = lvFlashFiles.SelectedItems;
            // Files are deleted one at a time, blocking on each; the first failure stops the loop,
            // but the list is still reloaded.
            foreach (ListViewItem li in l)
            {
                lblState.Text = "Delete File" + li.Text;
                mr.DeleteFwrFile(Username, Password, li.Text);
                if (!mr.WaitRequest())
                {
                    lblState.Text = "Delete File Failed";
                    break;
                }
            }
            // The handler removed itself after the last listing, so it has to be attached again
            // before the new request.
            mr.RaiseMaintEvent +=
            new EventHandler<RALSABEX.Maint.MaintRequestEventArgs>(OnMaintListEvent);
            mr.ListFwrFiles(Username, Password);

        }
        /// <summary>
        /// Check Device Flashfilist and write results to the lvItem-list
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            DisableButtons();
            mr.CheckFlashFiles(Username, Password);
            // WaitRequest blocks the UI thread until the check finishes and reports whether it
            // succeeded.
            if (mr.WaitRequest())
            {
                if (!lvFlashFiles.Columns.ContainsKey("CRC"))
                    lvFlashFiles.Columns.Add("CRC", "CRC", 80);

                // Each result line is split at "- " into the file name and its status; a line
                // without that separator gives one part and is skipped.
                string[] delim = { "- " };
                string[] files = mr.RequestResult.Split(new char[] { '\n' });
                foreach (string s in files)
                {
                    string[] inf = s.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                    if (inf.Length >= 2)
                    {
                        inf[0] = inf[0].Trim();
                        // If several rows share a name, only the first match receives the status.
                        var l = lvFlashFiles.Items.Find(inf[0], false);
                        if (l.Length > 0)
                        {
                            // A check before this one left its value in the CRC column.
                            if (l[0].SubItems.Count > lvFlashFiles.Columns["CRC"].Index)
                                l[0].SubItems.RemoveAt(lvFlashFiles.Columns["CRC"].Index);
                            inf[1] = inf[1].Trim();
                            // The exact text "bad  CRC" (two spaces) for the entry "acctstor" is
                            // shown as "---"; every other status is shown as it arrived.
                            if (inf[1] == "bad  CRC" && inf[0] == "acctstor")
                                l[0].SubItems.Add("---");
                            else
                                l[0].SubItems.Add(inf[1]);
                        }
                    }
                }
            }
            else
            {
                lblState.Text = "Check Flash Failed";
            }
            // Runs on both success and failure, so the dialog never stays locked after a check.
            EnableButtons();
        }
        private void btnReorg_Click(object sender, EventArgs e)
        {
            // Reorg reads no result text; the status label shows only whether WaitRequest
            // succeeded.
            DisableButtons();
            lblState.Text = "Reorg Flash";
            mr.ReorgFlashFiles(Username, Password);
            if (mr.WaitRequest())
            {
                lblState.Text = "Reorg Flash Ok";
            }
            else
            {
                lblState.Text = "Reorg Flash failed";
            }
            EnableButtons();
        }
        /// <summary>
        /// Request Flash-Info from the Flash-Card, which shows, how much Space is used or still available
        /// </summary>
        private void btnFlashInfo_Click(object sender, EventArgs e)
        {
            DisableButtons();
            lblState.Text = "Get Flash Info";
            mr.GetFlashInfo(Username, Password);
            if (mr.WaitRequest())
            {
                string result = mr.RequestResult;
                // The device's text is shown as it arrived, without any parsing.
                MessageBox.Show(result, "Flash Info", MessageBoxButtons.OK);
                lblState.Text = String.Empty;
            }
            else
            {
                lblState.Text = "Get Flash Info Failed";
            }
            EnableButtons();
        }

        /// <summary>
        /// Close the Dialog, wait for ends of active Requests.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // A running request is waited for first, so the dialog does not close while the device
            // is still answering.
            if (mr.IsActive)
                mr.WaitRequest();
            this.Close();
        }

        // Huelfsfunktionen
        private void EnableButtons()
        {
            // Exit is toggled together with the other four buttons, so it cannot be pressed while
            // a request runs.
            btnDelete.Enabled = true;
            btnCheck.Enabled = true;
            btnReorg.Enabled = true;
            btnFlashInfo.Enabled = true;
            btnExit.Enabled = true;
        }
        private void DisableButtons()
        {
            btnDelete.Enabled = false;
            btnCheck.Enabled = false;
            btnReorg.Enabled = false;
            btnFlashInfo.Enabled = false;
            btnExit.Enabled = false;
        }
    }
    /// <summary>
    /// Class of an Item, which represents one file entry. 
    /// of the Target Flash-Card
    /// </summary>
    public class FlashFile
    {
        /// <summary>
        /// All values stay strings exactly as parsed from the listing; no number or date conversion
        /// happens.
        /// </summary>
        public String Name
        {
            get;
            private set;
        }
        public String Version
        {
            get;
            private set;
        }
        public String Date
        {
            get;
            private set;
        }
        public String Size
        {
            get;
            private set;
        }
        /// <summary>
        /// The list handler passes the first field of each listing line, marked NR in its comments,
        /// as Flags.
        /// </summary>
        public String Flags
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter order (name, version, date, size, flags) differs from the field order in a
        /// listing line, which the handler rearranges when it calls this constructor.
        /// </summary>
        public FlashFile(string filename, string fileversion, string filedate,
                                   string filesize, string flags)
        {
            Name = filename;
            Version = fileversion;
            Date = filedate;
            Size = filesize;
            Flags = flags;
        }
    }

}
