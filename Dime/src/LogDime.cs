/*
 * Collects log messages in a static 10000-entry circular buffer and shows them in a dockable,
 * owner-drawn list box. The static HandleDebugEvent is registered with
 * DeviceManagement.TalnoRex.Log. It splits each message into lines, buffers every line and, when
 * the most recently created window is visible, asks that window to refresh. Refreshes run at most
 * once per 200 ms, and a one-shot timer picks up messages that arrive sooner. Double-clicking
 * freezes the view on the whole buffer and enables the context menu; a second double-click returns
 * to live following.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using DeviceManagement;
using WeifenLuo.WinFormsUI.Docking;

using Translations;




namespace Dime
{
    // new concept for access debug output
    public class LogDime : ToolWindow
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbDebugLog;
        private System.Windows.Forms.ContextMenuStrip cMenu;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;

        /// <summary>
        /// Signature used to marshal WriteDirectDebugWindow onto the UI thread.
        /// </summary>
        delegate void WriteTraceToBoxCallBack(CombineData data);
        /// <summary>
        /// One-shot delay for messages that arrive within 200 ms of the last refresh; SetTextUI
        /// starts it, and both a tick and an immediate refresh stop it.
        /// </summary>
        private Timer refreshTimer = new Timer();
        /// <summary>
        /// Shared by all instances and filled even while no window exists or is visible, so a
        /// window shows earlier messages once it refreshes.
        /// </summary>
        static CircularBuffer buffer = new CircularBuffer(10000);
        /// <summary>
        /// The instance that receives refresh requests; each constructor replaces it, so only the
        /// newest LogDime is updated live.
        /// </summary>
        static LogDime debugWindow = null;
        /// <summary>
        /// Creates a new instance of the LogDime class.
        /// </summary>
        public LogDime()
        {
            //Suscribe to debug messages
            DeviceManagement.TalnoRex.Log.SetTargetEventHandler(new DebugTargetEventHandler(HandleDebugEvent));
            // InitializeComponent must run before the list box is used below.
            InitializeComponent();
            SetDebugWindow(this);
            refreshTimer.Interval = 1000;
            lbDebugLog.DrawMode = DrawMode.OwnerDrawFixed;
            lbDebugLog.DrawItem += new DrawItemEventHandler(lbDebugLog_DrawItem);
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            UpdateLogWindow = true;
            UpdateList();

            // The startup line takes the normal path, so it is buffered even if the window is not
            // yet visible.
            HandleDebugEvent("Info", "|" + DateTime.Now.ToString() + "|Start Dime LOG");
        }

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogDime));
            this.lbDebugLog = new System.Windows.Forms.ListBox();
            this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbDebugLog
            // 
            resources.ApplyResources(this.lbDebugLog, "lbDebugLog");
            this.lbDebugLog.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbDebugLog.Name = "lbDebugLog";
            this.lbDebugLog.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbDebugLog.VisibleChanged += new System.EventHandler(this.lbDebugLog_VisibleChanged);
            this.lbDebugLog.DoubleClick += new System.EventHandler(this.lbDebugLog_DoubleClick);
            this.lbDebugLog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbDebugLog_KeyDown);
            // 
            // cMenu
            // 
            this.cMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.clearAllToolStripMenuItem});
            this.cMenu.Name = "contextMenuStrip1";
            this.cMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            resources.ApplyResources(this.cMenu, "cMenu");
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            resources.ApplyResources(this.clearAllToolStripMenuItem, "clearAllToolStripMenuItem");
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
            // 
            // LogDime
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbDebugLog);
            this.DoubleBuffered = true;
            this.HideOnClose = true;
            this.Name = "LogDime";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottomAutoHide;
            this.Load += new System.EventHandler(this.OnLoad);
            this.cMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Gets/Sets the flag indicating whether the debug window is actively logging
        /// </summary>
        private bool UpdateLogWindow
        {
            // True while the list follows the buffer live; false in the frozen view, which also
            // enables the selection highlight and the context menu.
            get;
            set;
        }

        #region Event Handlers

        /// <summary>
        /// Handles the DebugEvent Window and forwards the message to the window interface for display
        /// </summary>
        /// <param name="level">Level of the debug statement</param>
        /// <param name="message">The message string</param>
        public static void HandleDebugEvent(string level, string message)
        {
            CombineData printmsg = null;
            // Each line becomes its own entry with the same level, e.g. "a\nb" gives two entries;
            // with a "\r\n" ending, '\r' stays on each line.
            string[] lines = message.Split(new char[] { '\n' });

            if (lines != null)
            {

                for (int i = 0; i < lines.Length; i++)
                {
                    printmsg = new CombineData(level, lines[i]);
                    if (null != buffer)
                    {
                        buffer.Enqueue(printmsg);
                    }
                    // Hidden windows are skipped; the buffered lines appear when visibility or
                    // load calls UpdateList.
                    if (null != debugWindow && debugWindow.Visible)
                    {
                        debugWindow.WriteDirectDebugWindow(printmsg);
                    }
                }
                return;
            }

            printmsg = new CombineData(level, message);
            if (null != buffer)
            {
                buffer.Enqueue(printmsg);
            }
            if (null == debugWindow)
            {
                return;
            }

            debugWindow.WriteDirectDebugWindow(printmsg);


        }

        /// <summary>
        /// The data argument only travels through the marshalled call; the list is rebuilt from the
        /// shared buffer, not from this single entry.
        /// </summary>
        public void WriteDirectDebugWindow(CombineData data)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (debugWindow.InvokeRequired)
            {
                WriteTraceToBoxCallBack d = new WriteTraceToBoxCallBack(WriteDirectDebugWindow);
                // Invoke blocks the logging thread until the UI thread has run this method again
                // with the same data.
                this.Invoke(d, new object[] { data });
            }
            else
            {
                SetTextUI();
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, so the first message refreshes at once.
        /// </summary>
        private DateTime lastOutTime;
        public void SetTextUI()
        {
            // E.g. messages at 0, 80 and 150 ms: only the first refreshes at once; the other two
            // arm the timer, and its tick shows them about a second later.
            if ((DateTime.Now - lastOutTime).TotalMilliseconds > 200)
            {
                if (debugWindow.Visible)
                {
                    // Update list with new information
                    UpdateList();
                }
                lastOutTime = DateTime.Now;
                // An immediate refresh already includes everything buffered, so any pending
                // delayed refresh is cancelled.
                refreshTimer.Stop();
            }
            else
            {
                refreshTimer.Interval = 1000;
                refreshTimer.Start();
            }

        }
        #endregion

        /// <summary>
        /// This method updates the list in the debug window from the debug buffer
        /// </summary>
        private void UpdateList()
        {
            // If window is active, update the list from the buffer
            if (UpdateLogWindow)
            {

                // The list is rebuilt from the buffer each time rather than appended to, so
                // repainting is suspended while it is replaced.
                lbDebugLog.BeginUpdate();
                lbDebugLog.Items.Clear();
                
                int count = 50;


                if (lbDebugLog.ItemHeight > 0)
                {
                    // Shows one row fewer than fits, e.g. a 300 px list with 15 px items gives 20
                    // - 1 = 19 entries, and none below one row. The 50 applies only when
                    // ItemHeight is 0.
                    count = lbDebugLog.Size.Height / lbDebugLog.ItemHeight;
                    count = Math.Max(0, count - 1);
                }
                // count is at least 0 here, so the uint cast keeps its value.
                lbDebugLog.Items.AddRange(buffer.GetFromHead((uint)count));
                // Scrolls so the last added entry is in view.
                lbDebugLog.TopIndex = lbDebugLog.Items.Count - 1;
                lbDebugLog.EndUpdate();
            }
        }

        private void SetDebugWindow(LogDime tmp)
        {
            debugWindow = tmp;
        }


        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            UpdateList();
            // Stopping makes each arming fire only once.
            refreshTimer.Stop();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // On load the handler is registered again, AddLogTargetLogDimeM is called with
            // LogSource.LSRC_DIME, and the list shows whatever was buffered before.
            DeviceManagement.TalnoRex.Log.SetTargetEventHandler(new DebugTargetEventHandler(HandleDebugEvent));
            DeviceManagement.TalnoRex.Log.AddLogTargetLogDimeM(LogSource.LSRC_DIME);
            UpdateLogWindow = true;
            UpdateList();
        }

        /// <summary>
        /// This eventhandler renders each item in the list, and decides the coloration of individual hits (Error Warning, Info)
        /// </summary>
        /// <param name="sender">List box that initiated the event</param>
        /// <param name="e">Draw Event Property</param>
        private void lbDebugLog_DrawItem(object sender, DrawItemEventArgs e)
        {
            int datasize;

            // Index -1 comes when an empty list is painted; there is no item to draw.
            if (e.Index == -1)
                return;


            string inp = (lbDebugLog.Items[e.Index] as CombineData).GetLevel();

            // Entries with an empty level are not painted in a level colour; only the selection
            // highlight below can draw them.
            if (inp.Length > 0)
            {
                e.DrawBackground();
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                e.Graphics.DrawString((lbDebugLog.Items[e.Index] as CombineData).GetAll(), this.Font, (lbDebugLog.Items[e.Index] as CombineData).levelcolor, e.Bounds.X, e.Bounds.Y);
            }
            // The highlight is drawn only in the frozen view; in live mode a selected row looks
            // like any other.
            if (((e.State & DrawItemState.Selected) == DrawItemState.Selected) && !UpdateLogWindow)
            {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
                e.Graphics.DrawString((lbDebugLog.Items[e.Index] as CombineData).GetAll(), this.Font, Brushes.White, e.Bounds.X, e.Bounds.Y);

            }

            // get the size of the string
            datasize = (int)e.Graphics.MeasureString((lbDebugLog.Items[e.Index] as CombineData).GetAll(), lbDebugLog.Font).Width;

            // determine if this is the biggest string yet
            if (datasize > biggest)
            {
                // biggest keeps the widest text measured so far, so the horizontal extent covers
                // the longest entry drawn.
                biggest = datasize;
            }

            // and set the horizontal scroll bar appropriately
            lbDebugLog.HorizontalExtent = biggest;
        }

        private void lbDebugLog_DoubleClick(object sender, EventArgs e)
        {

            // Live to frozen: loads up to the buffer's 10000-entry capacity, scrolls to the end
            // and attaches the copy/select/clear menu.
            if (UpdateLogWindow)
            {

                UpdateLogWindow = !UpdateLogWindow;
                lbDebugLog.BeginUpdate();
                lbDebugLog.Items.Clear();
                object[] buffout = null;
                buffout = buffer.GetFromHead(10000);
                lbDebugLog.Items.AddRange(buffout);
                lbDebugLog.TopIndex = lbDebugLog.Items.Count - 1;

                lbDebugLog.EndUpdate();
                this.ContextMenuStrip = cMenu;
                lbDebugLog.ContextMenuStrip = cMenu;
            }
            else
            {
                // Frozen to live: the menu is detached before UpdateList rebuilds the shorter live
                // view.
                lbDebugLog.ContextMenuStrip = null;
                this.ContextMenuStrip = null;

                UpdateLogWindow = !UpdateLogWindow;
                UpdateList();

            }

        }

        private void lbDebugLog_KeyDown(object sender, KeyEventArgs e)
        {

            // Modifiers must equal Control exactly, so combinations such as Ctrl+Shift+C are
            // ignored.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    // copy selected items key combo
                    case Keys.C:
                    case Keys.Insert:
                        CopySelectedItems();
                        break;

                    // select all items keys combo
                    case Keys.A:
                        SelectAll();
                        break;
                    default: break;
                }

            }
        }

        /// <summary>
        /// Joins the full text of each selected entry, each followed by '\n' (including the last);
        /// nothing reaches the clipboard when no entry is selected.
        /// </summary>
        private void CopySelectedItems()
        {
            if (lbDebugLog.SelectedItems.Count > 0)
            {
                // copy item text to ClipBoard
                StringBuilder tmpString = new StringBuilder();
                for (int i = 0; i < lbDebugLog.SelectedItems.Count; i++)
                {
                    tmpString.Append((lbDebugLog.SelectedItems[i] as CombineData).GetAll());
                    tmpString.Append("\n");
                }

                Clipboard.SetText(tmpString.ToString());
            }
 
        }

        private void SelectAll()
        {
            lbDebugLog.BeginUpdate();
            for (int i = 0; i < lbDebugLog.Items.Count; i++)
            {
                // Pumps window messages between selections, since the frozen view can hold up to
                // 10000 entries.
                Application.DoEvents();
                lbDebugLog.SetSelected(i, true);
            }
            lbDebugLog.EndUpdate();
 
        }
        private int biggest = 0;

        private void lbDebugLog_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes when the list becomes visible, catching up on lines buffered while it was
            // hidden.
            if (null != debugWindow && debugWindow.Visible)
            {
                UpdateList();
            }
        }

        // context menu items
        // copy selected items to clipboard
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelectedItems();
 
        }

        // select all items
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectAll();

        }

        // clear all items from debug list
        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the displayed items go; the buffer keeps them, so the next UpdateList brings
            // them back.
            lbDebugLog.Items.Clear();
        }



    }
}
