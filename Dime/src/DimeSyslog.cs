/*
 * Shows the entries of the Windows event log named DimeSyslog in a dockable list window, either as
 * a live tail of the newest lines or as a paused, filterable full listing, and adds an installer
 * that manages a related service and that log. A background worker thread blocks on an
 * AutoResetEvent and, each time it is set by a new log entry, a resize or the list becoming
 * visible, reads the log and marshals the newest entries to the list box through Invoke. Pausing
 * through the trace button or a double-click sets state to off and threadSleeps to true, so the
 * worker is no longer woken, and ShowAllEventLogEntries then lists every entry on the UI thread
 * with severity and source filters. The entry collection is shared between the worker and the UI
 * thread, and the list box is owner-drawn so error lines appear red and warning lines orange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Remoting;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using System.Net.Sockets;
using System.Threading;
using System.Resources;
using WeifenLuo.WinFormsUI.Docking;

using EaspControl;
using Utilities;
using System.Drawing.Text;

using DeviceManagement;

namespace Dime
{
    public class DimeSyslog : ToolWindow
    {
        /// <summary>
        /// Used both as the event log name that is read and as the window's Name.
        /// </summary>
        const string STR_Syslog = "DimeSyslog";

        private System.ComponentModel.IContainer components;
        private ListBox rtbSyslog;
        private ToolStrip toolStrip1;
        private ToolStripButton tbstarttrace;
        private ToolStripComboBox cbFilter;
        private ToolStripComboBox cbIpFilter;
        private ToolStripButton bSearch;
        private ToolStripLabel tslLogType;
        private ToolStripLabel tslDevice;
        private ToolStripProgressBar proBar;
        private ContextMenuStrip cMenu;
        private ToolStripMenuItem SelectItem;
        private ToolStripMenuItem copyItem;
        private ToolStripMenuItem clearItem;

        /// <summary>
        /// Width in pixels of the widest line measured while drawing; it only grows until
        /// WriteTraceToBox clears the list and resets it to 0, and it drives the list's horizontal
        /// scroll extent.
        /// </summary>
        private int biggest;

        /// <summary>
        /// Worker loop condition; set true in OnLoad and false in OnFormClosing.
        /// </summary>
        private bool m_running;
        private Thread m_thread;
        /// <summary>
        /// Used only to raise EntryWritten events; the worker reads entries through its own
        /// EventLog instance.
        /// </summary>
        private EventLog m_EventLog;
        
        /// <summary>
        /// Static and reassigned by every constructor; the worker waits on it after each pass and
        /// every wake-up source calls Set on it.
        /// </summary>
        private static AutoResetEvent signal;
        private System.Timers.Timer uiUpdateTimer;
        /// <summary>
        /// Set by the UI timer so the long listing loop in ShowAllEventLogEntries ends its
        /// BeginUpdate block and lets the list repaint.
        /// </summary>
        private bool timerupdate;

        /// <summary>
        /// True while tracing is paused; wake-up handlers check it and skip signal.Set, so the
        /// worker stays blocked on the signal.
        /// </summary>
        private bool threadSleeps;
        /// <summary>
        /// Either "on" (live tail) or "off" (paused listing); selection highlighting and the mouse
        /// handler act only in "off".
        /// </summary>
        private string state = "on";
        /// <summary>
        /// True while ShowAllEventLogEntries runs, so the trace button and double-click cannot
        /// switch state in the middle of a listing.
        /// </summary>
        private bool searching;
        /// <summary>
        /// Number of lines that fit in the list; recalculated by Calc_anzSysLogLines before each
        /// live refresh.
        /// </summary>
        private int anzSysLogLines = 25;

        /// <summary>
        /// Sources collected by the full listing; it starts with "All" so index 0 of the source
        /// filter always means no filtering.
        /// </summary>
        private List<string> iplist = new List<string>();

        /// <summary>
        /// Shared entry collection: null until the worker's first pass fills it, after which the UI
        /// listing reads the same object.
        /// </summary>
        private EventLogEntryCollection myLogEntryCollection;

        private ResourceManager rm;
        /// <summary>
        /// Holds the source filter's selected index while its items are rebuilt.
        /// </summary>
        private int lastSelectedIP = 0;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimeSyslog));
            this.rtbSyslog = new System.Windows.Forms.ListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbstarttrace = new System.Windows.Forms.ToolStripButton();
            this.tslLogType = new System.Windows.Forms.ToolStripLabel();
            this.cbFilter = new System.Windows.Forms.ToolStripComboBox();
            this.tslDevice = new System.Windows.Forms.ToolStripLabel();
            this.cbIpFilter = new System.Windows.Forms.ToolStripComboBox();
            this.bSearch = new System.Windows.Forms.ToolStripButton();
            this.proBar = new System.Windows.Forms.ToolStripProgressBar();
            this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SelectItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.cMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtbSyslog
            // 
            resources.ApplyResources(this.rtbSyslog, "rtbSyslog");
            this.rtbSyslog.Name = "rtbSyslog";
            this.rtbSyslog.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.rtbSyslog.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.rtbSyslog_MouseDoubleClick);
            this.rtbSyslog.VisibleChanged += new System.EventHandler(this.rtbSyslog_VisibleChanged);
            this.rtbSyslog.SizeChanged += new System.EventHandler(this.DimeSyslog_ResizeEnd);
            this.rtbSyslog.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtbSyslog_MouseDown);
            this.rtbSyslog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtbSyslog_KeyDown);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbstarttrace,
            this.tslLogType,
            this.cbFilter,
            this.tslDevice,
            this.cbIpFilter,
            this.bSearch,
            this.proBar});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbstarttrace
            // 
            this.tbstarttrace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbstarttrace.Image = global::Dime.Properties.Resources.scroll_view;
            resources.ApplyResources(this.tbstarttrace, "tbstarttrace");
            this.tbstarttrace.Name = "tbstarttrace";
            this.tbstarttrace.Click += new System.EventHandler(this.tbstarttrace_Click);
            // 
            // tslLogType
            // 
            this.tslLogType.Name = "tslLogType";
            resources.ApplyResources(this.tslLogType, "tslLogType");
            // 
            // cbFilter
            // 
            resources.ApplyResources(this.cbFilter, "cbFilter");
            this.cbFilter.Name = "cbFilter";
            // 
            // tslDevice
            // 
            this.tslDevice.Name = "tslDevice";
            resources.ApplyResources(this.tslDevice, "tslDevice");
            // 
            // cbIpFilter
            // 
            resources.ApplyResources(this.cbIpFilter, "cbIpFilter");
            this.cbIpFilter.Name = "cbIpFilter";
            // 
            // bSearch
            // 
            this.bSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bSearch, "bSearch");
            this.bSearch.Image = global::Dime.Properties.Resources.preview32;
            this.bSearch.Name = "bSearch";
            this.bSearch.Click += new System.EventHandler(this.bSearch_Click);
            // 
            // proBar
            // 
            this.proBar.Name = "proBar";
            resources.ApplyResources(this.proBar, "proBar");
            this.proBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // cMenu
            // 
            this.cMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectItem,
            this.copyItem,
            this.clearItem});
            this.cMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cMenu, "cMenu");
            // 
            // SelectItem
            // 
            this.SelectItem.Name = "SelectItem";
            resources.ApplyResources(this.SelectItem, "SelectItem");
            this.SelectItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // copyItem
            // 
            this.copyItem.Name = "copyItem";
            resources.ApplyResources(this.copyItem, "copyItem");
            this.copyItem.Click += new System.EventHandler(this.copyToolStripMenuItem1_Click);
            // 
            // clearItem
            // 
            this.clearItem.Name = "clearItem";
            resources.ApplyResources(this.clearItem, "clearItem");
            this.clearItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
            // 
            // DimeSyslog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.rtbSyslog);
            this.DoubleBuffered = true;
            this.Name = DimeSyslog.STR_Syslog;
            this.ShowHint = global::WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.Load += new System.EventHandler(this.OnLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.cMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Builds the window, fills both filter combos with "All" selected, and prepares the timer;
        /// the worker thread is not started until the Load event.
        /// </summary>
        public DimeSyslog()
        {
            InitializeComponent();
            proBar.Enabled = false;
            rm = new ResourceManager(typeof(DimeSyslog));

            // Created unset, so the worker's first WaitOne blocks until some event sets it.
            signal = new AutoResetEvent(false);
            m_EventLog = new EventLog(STR_Syslog);

            // Owner drawing with variable height hands all text painting to rtbSyslog_DrawItem.
            rtbSyslog.DrawMode = DrawMode.OwnerDrawVariable;
            rtbSyslog.DrawItem += new DrawItemEventHandler(rtbSyslog_DrawItem);

            this.SizeChanged += new EventHandler(DimeSyslog_SizeChanged);

            // Add ComboBox items
            cbFilter.Items.AddRange(new object[] { "All", "LogInfo", "LogWarn", "LogError" });

            // iplist is always empty here, so the source filter always starts with the single item
            // "All", which is then selected.
            if (iplist.Count == 0)
            {
                iplist.Add("All");
                UpdateIpAdress(iplist);
                cbIpFilter.SelectedItem = cbIpFilter.Items[0];
            }

            // DropDownList prevents typing values, so the selected items are always one of the
            // listed strings that ShowAllEventLogEntries compares against.
            cbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cbIpFilter.DropDownStyle = ComboBoxStyle.DropDownList;

            if (cbFilter.Items.Count > 0)
            {
                cbFilter.SelectedItem = cbFilter.Items[0];
            }

            // set up timer for updating ui when searching
            uiUpdateTimer = new System.Timers.Timer();
            // Elapsed runs on a thread-pool thread; the handler only sets a flag that the
            // UI-thread loop reads.
            uiUpdateTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            // Fires about once per second while a full listing is running; started and stopped by
            // ShowAllEventLogEntries.
            uiUpdateTimer.Interval = 1000;
        }
        /// <summary>
        /// Keeps the list 30 pixels shorter than the window; the list's own SizeChanged then
        /// triggers a line-count recalculation and a refresh.
        /// </summary>
        public void DimeSyslog_SizeChanged(object Sender, EventArgs e)
        {
            rtbSyslog.BeginUpdate();
            rtbSyslog.Height = this.Size.Height - 30;
            rtbSyslog.EndUpdate();
        }
        
        /// <summary>
        /// Marks that a repaint is due and starts the timer again in case it has been stopped.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            timerupdate = true;
            uiUpdateTimer.Start();
        }

        /// <summary>
        /// Paints one list line in a colour chosen by its first space-separated word, then widens
        /// the horizontal scroll extent if this line is the widest seen so far.
        /// </summary>
        private void rtbSyslog_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A separate Graphics object is created only for measuring the text width; it is
            // disposed on every path out of the method.
            Graphics graphics = rtbSyslog.CreateGraphics();
            int length = 0;

            // Index -1 is passed when the list has no items to draw; nothing is painted.
            if (e.Index == -1)
            {
                graphics.Dispose();
                return;
            }

            string str = rtbSyslog.Items[e.Index].ToString();
            // Lines are stored as "<LogType> <message>"; the full listing uses three spaces
            // instead of one, but Split(' ') still yields the type name as the first element.
            string[] strArray = str.Split(' ');
            if (strArray.Length > 0)
            {
                // Matches the LogType names added by WriteTraceToBox and ShowAllEventLogEntries;
                // LogInfo and any other first word fall to the black default.
                switch (strArray[0])
                {
                    case "LogError":
                        {
                            e.Graphics.DrawString(rtbSyslog.Items[e.Index].ToString(), this.Font, Brushes.Red, (float)e.Bounds.X, (float)e.Bounds.Y);
                            break;
                        }
                    case "LogWarn":
                        {
                            e.Graphics.DrawString(rtbSyslog.Items[e.Index].ToString(), this.Font, Brushes.Orange, (float)e.Bounds.X, (float)e.Bounds.Y);
                            break;
                        }
                    default:
                        {
                            e.Graphics.DrawString(rtbSyslog.Items[e.Index].ToString(), this.Font, Brushes.Black, (float)e.Bounds.X, (float)e.Bounds.Y);
                            break;
                        }
                } // end switch 
                // In the paused "off" state a selected line is repainted white on a blue
                // background over the coloured text; while live tracing the selection is not
                // highlighted.
                if ((((e.State & DrawItemState.Selected) == DrawItemState.Selected)) && (state == "off"))
                {
                    e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
                    e.Graphics.DrawString(rtbSyslog.Items[e.Index].ToString(), this.Font, Brushes.White, (float)e.Bounds.X, (float)e.Bounds.Y);
                } // end if 

                // For example, if the widest line so far measured 540 pixels and this one measures
                // 612, biggest becomes 612 and the list can scroll horizontally to 612.
                length = (int)graphics.MeasureString(rtbSyslog.Items[e.Index].ToString(), rtbSyslog.Font).Width;

                if (length > biggest)
                {
                    biggest = length;
                }
                rtbSyslog.HorizontalExtent = biggest;

            } // end if length > 0
            graphics.Dispose();

        }

        // --------------- Worker Thread & Handling -----------------

        /// <summary>
        /// Thread to write EventLog Entries from Syslog Device into a ListBox.
        /// </summary>
        private void OnLoad(Object sender, EventArgs e)
        {
            // Registers this window as a log target with the device layer before tracing starts.
            DeviceManagement.TalnoRex.Log.AddLogTargetLogDimeM(LogSource.DimeSyslog);

            // upon an event in the event log, the programm should go on through
            // OnSyslogEntryWritten
            m_EventLog.EntryWritten += new EntryWrittenEventHandler(OnSyslogEntryWritten);
            // Without this flag EventLog does not raise EntryWritten at all, so the worker would
            // never be woken by new entries.
            m_EventLog.EnableRaisingEvents = true;

            m_running = true;
            m_thread = new Thread(new ThreadStart(Worker));
            // A background thread does not keep the process alive if the window is never closed
            // normally.
            m_thread.IsBackground = true;
            m_thread.Name = "Worker";
            m_thread.Priority = ThreadPriority.BelowNormal;

            // The worker's first pass loads the log immediately, before waiting for any signal.
            m_thread.Start();
        }
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag must be cleared before signal.Set so that the woken worker sees false,
            // leaves its loop and disposes its own EventLog.
            m_running = false;                      // End Worker Fkt., let it return
            m_EventLog.EnableRaisingEvents = false;
            m_EventLog.Dispose();
            signal.Set();
        }
        /// <summary>
        /// Loop run on the worker thread: each pass reads the log, refreshes the list through the
        /// UI thread, then blocks until the signal is set.
        /// </summary>
        private void Worker()
        {
            // Source list kept by the worker, separate from the UI listing's iplist; "All" is
            // added first so that index 0 stays the unfiltered choice.
            List<string> iplist2 = new List<string>();

            // Own EventLog instance so the worker can close and recreate it after an error without
            // touching the one raising events.
            EventLog myLog = new EventLog(STR_Syslog);

            while (m_running)
            {
                try
                {
                    string sourceString = "";
                    // After the first pass the collection is non-null, so every later pass also
                    // updates the source filter; the first pass only loads and shows entries.
                    if (myLogEntryCollection != null)
                    {
                        myLogEntryCollection = myLog.Entries;

                        int j = 0;

                        lock (myLog.Entries)
                        {
                            if (iplist2.Count == 0)
                            {
                                iplist2.Add("All");
                            }

                            // The loop starts at Count - 1, so each pass inspects only the newest
                            // entry and adds its Source if it is not yet in the list; with 250
                            // entries only index 249 is checked.
                            for (j = myLogEntryCollection.Count - 1; j < myLogEntryCollection.Count; ++j)
                            {
                                if (sourceString != myLogEntryCollection[j].Source)
                                {
                                    bool found = false;

                                    foreach (string ip in iplist2)
                                    {
                                        if (ip == myLogEntryCollection[j].Source)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }

                                    if (!found)
                                    {
                                        iplist2.Add(myLogEntryCollection[j].Source);
                                    }

                                    sourceString = myLogEntryCollection[j].Source;
                                }
                            }
                        }
                        // Runs synchronously on the UI thread via Invoke, so the worker blocks
                        // until the list is redrawn.
                        WriteTraceToBox(myLogEntryCollection);

                        UpdateIpAdress(iplist2);
                    }
                    else
                    {
                        myLogEntryCollection = myLog.Entries;
                        WriteTraceToBox(myLogEntryCollection);
                    }
                }
                catch
                {
                    myLog.Close();
                    myLog = new EventLog(STR_Syslog);
                }

                // AutoResetEvent resets itself after releasing the wait, so several Set calls
                // before this point cause only one extra pass.
                signal.WaitOne();
            }
            myLog.Dispose();
        }

        delegate void UpdateIpAdressCallBack(List<string> ipList);

        /// <summary>
        /// Replaces the source filter items with the given list, moving itself onto the UI thread
        /// first when called from the worker.
        /// </summary>
        private void UpdateIpAdress(List<string> ipList)
        {
            if (rtbSyslog.InvokeRequired)
            {
                UpdateIpAdressCallBack d = new UpdateIpAdressCallBack(UpdateIpAdress);
                object[] ipAdresses = new object[] { ipList };
                this.Invoke(d, ipAdresses);
            }
            else
            {
                // Only the counts are compared, so the combo is rebuilt only when the list has
                // gained or lost entries; a list of equal length with different names leaves it
                // unchanged.
                if (cbIpFilter.Items.Count != ipList.Count)
                {
                    lastSelectedIP = cbIpFilter.SelectedIndex;

                    cbIpFilter.Items.Clear();

                    cbIpFilter.Items.AddRange(ipList.ToArray());

                    // Restores the previous position by index; a previous index of -1 leaves
                    // nothing selected.
                    cbIpFilter.SelectedIndex = lastSelectedIP;

                }
            }
        }
        /// <summary>
        /// When the syslog-thread wrote a message, this event will be triggered, to
        /// print all log entries into the ui
        /// </summary>
        public void OnSyslogEntryWritten(Object source, EntryWrittenEventArgs e)
        {
            // Raised by EventLog on another thread; while paused the worker is left blocked so the
            // paused listing stays as it is.
            if (!threadSleeps)
            {
                signal.Set();
            }
        }

        delegate void WriteTraceToBoxCallBack(EventLogEntryCollection myLogEntryCollection);
        /// <summary>
        /// Synchronously write log entries into ui.
        /// </summary>
        public void WriteTraceToBox(EventLogEntryCollection myLogEntryCollection)
        {
            // Does nothing for a null collection; otherwise moves itself onto the UI thread before
            // touching the list box.
            if (myLogEntryCollection != null)
            {
                if (rtbSyslog.InvokeRequired)
                {
                    WriteTraceToBoxCallBack d = new WriteTraceToBoxCallBack(WriteTraceToBox);
                   
                    object[] logCollection = new object[] { myLogEntryCollection };
                    this.Invoke(d, logCollection);
                }
                else
                {
                    // While the list is hidden no lines are rebuilt; becoming visible sets the
                    // signal, which triggers a fresh pass.
                    if (rtbSyslog.Visible)
                    {
                        anzSysLogLines = Calc_anzSysLogLines();

                        if (rtbSyslog.Items.Count > 0)
                        {
                            rtbSyslog.Items.Clear();
                            // Clearing the list also resets the widest-line width so the scroll
                            // extent is recomputed from the lines drawn next.
                            biggest = 0;
                        }

                        // Removes newlines, carriage returns and, inside a character class,
                        // backspace characters so each entry stays on one list line.
                        Regex rg = new Regex("[\n\b\r]");

                        if (myLogEntryCollection.Count > 0)
                        {
                            int j = 0;

                            // Shows only the lines that fit: with 100 entries and room for 21
                            // lines, j starts at 79 and entries 79 to 99 are added; with 10
                            // entries the negative start is clamped to 0.
                            j = myLogEntryCollection.Count - Calc_anzSysLogLines();
                            if (j < 0)
                            {
                                j = 0;
                            }
                            rtbSyslog.BeginUpdate();
                            for (; j < myLogEntryCollection.Count; j++)
                            {
                               
                                LogType logType = LogType.LogInfo;
                                // Entry types other than Error, Warning and Information keep the
                                // LogInfo default.
                                switch (myLogEntryCollection[j].EntryType)
                                {
                                    case EventLogEntryType.Error:
                                        logType = LogType.LogError;
                                        break;
                                    case EventLogEntryType.Warning:
                                        logType = LogType.LogWarn;
                                        break;
                                    case EventLogEntryType.Information:
                                        logType = LogType.LogInfo;
                                        break;
                                } // end switch
                                rtbSyslog.Items.Add(logType + " " + rg.Replace(myLogEntryCollection[j].Message, ""));

                            }
                            // Scrolls so the newest entry, added last, is visible.
                            rtbSyslog.TopIndex = rtbSyslog.Items.Count - 1;
                            rtbSyslog.EndUpdate();
                        } // end if EventLog not empty
                    } // end if syslog visible
                }// invoke required
            }// if Eventlog
        } // End Function WriteTraceToBox

       /// <summary>
       /// Number of list lines that fit, from the list height below its top position divided by the
       /// line height.
       /// </summary>
       private int Calc_anzSysLogLines()
        {
            if (rtbSyslog.ItemHeight > 0)
            {
                // For example, Height 300, Location.Y 25 and ItemHeight 13 give (300 - 25) / 13 =
                // 21 lines, rounded down by integer division.
                anzSysLogLines = (rtbSyslog.Height - rtbSyslog.Location.Y) / rtbSyslog.ItemHeight;
            }
            else
            {
                // A zero item height would divide by zero, so a fixed count of 21 is used instead.
                anzSysLogLines = 21;
            }

            return anzSysLogLines;
        }

        /// <summary>
        /// Wired to the list's SizeChanged; recomputes the visible line count and, unless paused,
        /// wakes the worker to refill the list for the new size.
        /// </summary>
        private void DimeSyslog_ResizeEnd(object sender, EventArgs e)
        {
            anzSysLogLines = Calc_anzSysLogLines();
            if (!threadSleeps)
            {
                signal.Set();
            }

        }
        /// <summary>
        /// Double-clicking while live tracing pauses it and lists every entry, the same as pressing
        /// the trace button in the on state, and additionally re-enables that button.
        /// </summary>
        private void rtbSyslog_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!searching && !threadSleeps)
            {
                tbstarttrace.Image = global::Dime.Properties.Resources.scroll_run;
                tbstarttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_start");

                state = "off";   // Klicken soll nur im off-Mode möglich sein
                threadSleeps = true;

                // Both filters are reset to index 0, "All", before the full listing so the
                // controls match what is shown.
                cbIpFilter.SelectedItem = cbIpFilter.Items[0];
                cbFilter.SelectedItem = cbFilter.Items[0];
                ShowAllEventLogEntries("All", "All");

                tbstarttrace.Enabled = true;
                cbIpFilter.Enabled = true;
                cbFilter.Enabled = true;
                bSearch.Enabled = true;

                // The copy, select-all and clear menu is attached only in the paused state.
                this.ContextMenuStrip = cMenu;
                rtbSyslog.ContextMenuStrip = cMenu;
            }
        }

        /// <summary>
        /// Lists every entry of the shared collection on the UI thread, adding those that pass the
        /// severity and source filters, while collecting new sources into the source filter.
        /// </summary>
        private void ShowAllEventLogEntries(String filterString, String ipFilter)
        {
            searching = true;
            bSearch.Visible = true;

            if (rtbSyslog.Items.Count > 0)
            {
                rtbSyslog.Items.Clear();
            }

            Regex rg = new Regex("[\n\b\r]");
            String sourceString = "";

            // All filter and trace controls stay disabled until the listing finishes, because
            // Application.DoEvents in the loop lets the user click them meanwhile.
            cbIpFilter.Enabled = false;
            cbFilter.Enabled = false;
            bSearch.Enabled = false;
            tbstarttrace.Enabled = false;

            rtbSyslog.BeginUpdate();

            try
            {
                // The collection is null until the worker's first pass, and an empty log has
                // nothing to list; in both cases the list simply stays cleared.
                if ((myLogEntryCollection != null) && (myLogEntryCollection.Count > 0))
                {
                    // Locks the shared collection object for the whole listing.
                    lock (myLogEntryCollection)
                    {
                        uiUpdateTimer.Start();

                        if (iplist.Count == 0)
                        {
                            iplist.Add("All");
                        }

                        proBar.Value = 0;
                        // The maximum is the entry count, and it is set again in every iteration
                        // so the bar tracks a log that grows while being listed.
                        proBar.Maximum = myLogEntryCollection.Count;
                        proBar.Minimum = 0;

                        for (int j = 0; j < myLogEntryCollection.Count; j++)
                        {
                            proBar.Maximum = myLogEntryCollection.Count;
                            proBar.Value++;

                            // Consecutive entries from the same source skip the list search; a
                            // source is appended to iplist only the first time it is met.
                            if (sourceString != myLogEntryCollection[j].Source)
                            {
                                bool found = false;

                                foreach (string ip in iplist)
                                {
                                    if (ip == myLogEntryCollection[j].Source)
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    iplist.Add(myLogEntryCollection[j].Source);
                                }

                                sourceString = myLogEntryCollection[j].Source;
                            }

                            LogType logType = LogType.LogInfo;
                            switch (myLogEntryCollection[j].EntryType)
                            {
                                case EventLogEntryType.Error:
                                    logType = LogType.LogError;
                                    break;
                                case EventLogEntryType.Warning:
                                    logType = LogType.LogWarn;
                                    break;
                                case EventLogEntryType.Information:
                                    logType = LogType.LogInfo;
                                    break;
                            } // end switch

                            // Add log item depending on filter
                            // The severity filter names the canonical LogType members; Mono may print
                            // an enum value under another of its names, so the value is compared.
                            bool isFilterType = filterString != "All" && Enum.Parse(typeof(LogType), filterString).Equals(logType);
                            // Four filter combinations: both "All" adds every entry; a severity
                            // and a source adds entries matching both; "All" severity with a
                            // source adds entries whose Source equals it; a severity with "All"
                            // sources adds entries of that severity. For example, "LogWarn" with
                            // "All" adds only warning lines.
                            if ((filterString == "All") && (ipFilter == "All"))
                            {
                                rtbSyslog.Items.Add(logType + "   " + rg.Replace(myLogEntryCollection[j].Message, ""));
                            }
                            else if (isFilterType && (ipFilter == myLogEntryCollection[j].Source))
                            {
                                rtbSyslog.Items.Add(logType + "   " + rg.Replace(myLogEntryCollection[j].Message, ""));
                            }
                            else if ((filterString == "All") && (ipFilter == myLogEntryCollection[j].Source))
                            {
                                rtbSyslog.Items.Add(logType + "   " + rg.Replace(myLogEntryCollection[j].Message, ""));
                            }
                            else if (isFilterType && (ipFilter == "All"))
                            {
                                rtbSyslog.Items.Add(logType + "   " + rg.Replace(myLogEntryCollection[j].Message, ""));
                            }

                            // Once the timer has fired, each iteration ends the update block so
                            // the list repaints during a long listing.
                            if (timerupdate)
                            {
                                rtbSyslog.EndUpdate();
                            }
                            // Processes pending window messages so the window keeps repainting and
                            // the progress bar moves during the loop.
                            Application.DoEvents();
                        }// end for

                        
                        UpdateIpAdress(iplist);

                        // Scrolls so the last added line is visible.
                        rtbSyslog.TopIndex = rtbSyslog.Items.Count - 1;
                        rtbSyslog.EndUpdate();

                        uiUpdateTimer.Stop();
                    } // end lock
                } // end if
            }
            catch
            {
                // On any error the lines added so far are kept, and the source filter, scroll
                // position, update block and timer are finished the same way as on success.
                UpdateIpAdress(iplist);

                rtbSyslog.TopIndex = rtbSyslog.Items.Count - 1;
                rtbSyslog.EndUpdate();
                uiUpdateTimer.Stop();
            }

            // The tooltip keeps the number of entries processed before the bar is reset to empty.
            proBar.ToolTipText = proBar.Value.ToString();
            proBar.Value = 0;

            cbIpFilter.Enabled = true;
            cbFilter.Enabled = true;
            bSearch.Enabled = true;
            tbstarttrace.Enabled = true;
            searching = false;
        }

        /// <summary>
        /// Start and stop tracing.
        /// </summary>
        private void tbstarttrace_Click(object sender, EventArgs e)
        {
            // Toggles between live tracing and the paused full listing; neither branch runs while
            // a listing is in progress.
            if ((state == "off") && !searching)
            {
                tbstarttrace.Image = global::Dime.Properties.Resources.scroll_view;
                tbstarttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_stop");
                // Switching to live tracing does not set the signal, so the worker refreshes the
                // list on the next new entry, resize or visibility change.
                state = "on";

                if (cbIpFilter.Items.Count > 0)
                {
                    cbIpFilter.SelectedItem = cbIpFilter.Items[0];
                }

                if (cbFilter.Items.Count > 0)
                {
                    cbFilter.SelectedItem = cbFilter.Items[0];
                }

                // Filters and the search button are disabled because live tracing always shows the
                // unfiltered newest lines.
                bSearch.Enabled = false;
                cbFilter.Enabled = false;
                cbIpFilter.Enabled = false;

                rtbSyslog.ContextMenuStrip = null;
                this.ContextMenuStrip = null;

                if (threadSleeps)
                {
                    threadSleeps = false;
                }
            }
            else if ((state == "on") && !searching)
            {
                tbstarttrace.Image = global::Dime.Properties.Resources.scroll_run;
                tbstarttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_start");

                state = "off";
                // Pausing first stops the worker from being woken, so the full listing is not
                // replaced by a live refresh.
                threadSleeps = true;

                cbIpFilter.SelectedItem = cbIpFilter.Items[0];
                cbFilter.SelectedItem = cbFilter.Items[0];
                ShowAllEventLogEntries("All", "All");

                cbIpFilter.Enabled = true;
                cbFilter.Enabled = true;
                bSearch.Enabled = true;

                rtbSyslog.ContextMenuStrip = cMenu;
                this.ContextMenuStrip = cMenu;
            }

        } // End tbStarttrace_Click
        private void bSearch_Click(object sender, EventArgs e)
        {
            // Searches only when the worker is a background thread that is blocked waiting on the
            // signal, so the full listing does not run while the worker is inside a pass.
            if ((m_thread.ThreadState & (System.Threading.ThreadState.WaitSleepJoin | System.Threading.ThreadState.Background))
                == (System.Threading.ThreadState.WaitSleepJoin | System.Threading.ThreadState.Background))
            {
                // Passes the selected combo texts, which are always list items because both combos
                // are DropDownList.
                ShowAllEventLogEntries(cbFilter.SelectedItem.ToString(), cbIpFilter.SelectedItem.ToString());
            }
        }
        private void rtbSyslog_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In the paused state a click repaints the list so the owner-drawn selection highlight
            // follows the new selection.
            if (state == "off")
            {
                rtbSyslog.IndexFromPoint(e.X, e.Y);
                rtbSyslog.Refresh();
            }
        }
        /// <summary>
        /// Copies the selected lines to the clipboard, each followed by a newline; with nothing
        /// selected the clipboard is left as it was.
        /// </summary>
        private void CopySelectedItems()
        {
            if (rtbSyslog.SelectedItems.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < rtbSyslog.SelectedItems.Count; i++)
                {
                    sb.Append(rtbSyslog.SelectedItems[i].ToString());
                    sb.Append("\n");
                }

                Clipboard.SetText(sb.ToString());
            }

        }
        /// <summary>
        /// Selects every line inside one update block so the list repaints once instead of once per
        /// item.
        /// </summary>
        private void SelectAll()
        {
            rtbSyslog.BeginUpdate();

            for (int i = 0; i < rtbSyslog.Items.Count; i++)
            {
                rtbSyslog.SetSelected(i, true);
            }

            rtbSyslog.EndUpdate();
        }
        private void rtbSyslog_KeyDown(object sender, KeyEventArgs e)
        {
            // Requires exactly Control as the modifier, so for example Ctrl+Shift+C does not copy.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.B:
                        break;
                    // Ctrl+C and Ctrl+Insert both copy the selection; Ctrl+A selects all lines.
                    case Keys.C:
                        CopySelectedItems();
                        break;
                    case Keys.A:
                        SelectAll();
                        break;
                    case Keys.Insert:
                        CopySelectedItems();
                        break;
                }
            }

        }
        /// <summary>
        /// Wakes the worker when the list becomes visible, unless paused, so lines skipped while
        /// hidden are filled in.
        /// </summary>
        private void rtbSyslog_VisibleChanged(object sender, EventArgs e)
        {
            if ((rtbSyslog != null) && rtbSyslog.Visible)
            {
                if (!threadSleeps)
                {
                    signal.Set();
                }
            }
        }
        /// <summary>
        /// Handler of the select-all menu item.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectAll();
        }
        /// <summary>
        /// Handler of the copy menu item.
        /// </summary>
        private void copyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CopySelectedItems();
        }
        /// <summary>
        /// Clears only the displayed lines; the event log itself is not changed.
        /// </summary>
        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rtbSyslog.Items.Clear();
        }

    } // End class DimeSyslog

    /// <summary>
    /// Installer class for the service. No GUI
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class DimeInstaller : Installer
    {
        /// <summary>
        /// Name of the service executable.
        /// </summary>
        const string STR_Syslogdexe = "DimeSyslogd.exe";
        /// <summary>
        /// Service name checked, stopped and removed by both Install and Uninstall.
        /// </summary>
        const string STR_Syslogd = "DimeSyslogd";
        /// <summary>
        /// Name of the event log deleted on uninstall; it matches the log read by DimeSyslog.
        /// </summary>
        const string STR_Syslog = "DimeSyslog";


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public DimeInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }
        /// <summary>
        /// Writes a marker entry under the DimeInstaller source, calls the firewall helper with
        /// true and removes an already installed DimeSyslogd service before the base installer
        /// runs.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
			EventLog.WriteEntry("DimeInstaller", "Install");
            Firewall.FireWallApp("DimeM", true);
            // With true this call does nothing, because the install branch of InstallEventlog is
            // empty.
            InstallEventlog(true);
            if (WinService.IsServiceInstalled(STR_Syslogd))
            {
                WinService.UnInstallService(STR_Syslogd);
            }
            base.Install(stateSaver);
        }
        /// <summary>
        /// Calls the firewall helper with false, stops and removes the DimeSyslogd service if
        /// installed, and deletes the DimeSyslog event log only after the base uninstall has run.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
			EventLog.WriteEntry("DimeInstaller", "Uninstall");
            Firewall.FireWallApp("DimeM", false);
            if (WinService.IsServiceInstalled(STR_Syslogd))
            {
                // The service is stopped before it is uninstalled.
                WinService.StopService(STR_Syslogd, 1000);

                WinService.UnInstallService(STR_Syslogd);
            }
            base.Uninstall(savedState);
            InstallEventlog(false);
        }
        /// <summary>
        /// Deletes the DimeSyslog event log when called with false; any exception while checking or
        /// deleting is ignored so uninstall continues.
        /// </summary>
        private void InstallEventlog(bool install)
        {
            string myLog = STR_Syslog;

            if (install)
            {
            }
            else
            {
                try
                {
                    if (EventLog.Exists(myLog)) EventLog.Delete(myLog);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose call, not from the
            // finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    } // End Class DimeInstaller : Installer
} // End namespace Dime
