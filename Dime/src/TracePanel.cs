/*
 * Shows trace messages for one device in a docked panel. WriteTraceToBox moves each message onto
 * the UI thread, where SetTextUI splits it into lines and queues them in a CircularBuffer. The
 * ListBox shows only a slice read from that buffer, redrawn at most every 200 ms while live
 * updating is on, with refreshTimer catching the last burst. A one-second timer shows message
 * counts per second and per minute. Pausing dumps a large part of the buffer; cancel and close
 * stop the trace service for ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DeviceManagement;
using WeifenLuo.WinFormsUI.Docking;

namespace Dime
{
    public class TracePanel : ToolWindow
    {
        private IContainer components = null;
        private ToolStrip toolStrip;
        private ToolStripButton bCancel;
        private ToolStripButton toolStripButton_starttrace;
        private ListBox libTraceLog;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lbMinPacket;
        private ToolStripStatusLabel packets_s;
        private Timer SecTimerTick;        
        private Timer refreshTimer;
        /// <summary>
        /// Counts SetTextUI calls, once per message whatever its line count; reset every second
        /// tick.
        /// </summary>
        private int packet_counter;
        /// <summary>
        /// Reset every 60 second ticks.
        /// </summary>
        private int packet_counter_min = 0;
        private ToolStripButton deleteAll;
        private ToolStripStatusLabel lbMin;
        private ToolStripStatusLabel lbSec;
        private delegate void WriteTraceToBoxCallBack(string text);
        /// <summary>
        /// Live-refresh flag: when false, new messages are buffered and counted but the list is not
        /// redrawn.
        /// </summary>
        private bool updateText;
        /// <summary>
        /// Counts second ticks up to 60 to roll the per-minute figure.
        /// </summary>
        private int sec=0;
        private CircularBuffer buffer;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first message always passes the 200 ms check.
        /// </summary>
        private DateTime lastOutTime;

        private UINetworkDevice device;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracePanel));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.bCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_starttrace = new System.Windows.Forms.ToolStripButton();
            this.deleteAll = new System.Windows.Forms.ToolStripButton();
            this.libTraceLog = new System.Windows.Forms.ListBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbMinPacket = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbMin = new System.Windows.Forms.ToolStripStatusLabel();
            this.packets_s = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbSec = new System.Windows.Forms.ToolStripStatusLabel();
            this.SecTimerTick = new System.Windows.Forms.Timer(this.components);
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);

            this.toolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();

            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bCancel,
            this.toolStripButton_starttrace,
            this.deleteAll});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // bCancel
            // 
            this.bCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.Name = "bCancel";
            this.bCancel.Click += new System.EventHandler(this.OnClickCancel);
            // 
            // toolStripButton_starttrace
            // 
            this.toolStripButton_starttrace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_starttrace.Image = global::Dime.Properties.Resources.scroll_view;
            resources.ApplyResources(this.toolStripButton_starttrace, "toolStripButton_starttrace");
            this.toolStripButton_starttrace.Name = "toolStripButton_starttrace";
            this.toolStripButton_starttrace.Click += new System.EventHandler(this.toolStripButton_starttrace_Click);
            // 
            // deleteAll
            // 
            this.deleteAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteAll.Image = global::Dime.Properties.Resources.erase16;
            resources.ApplyResources(this.deleteAll, "deleteAll");
            this.deleteAll.Name = "deleteAll";
            this.deleteAll.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // libTraceLog
            //
            this.libTraceLog.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.libTraceLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.libTraceLog, "libTraceLog");
            this.libTraceLog.FormattingEnabled = true;
            this.libTraceLog.Name = "libTraceLog";
            this.libTraceLog.TabStop = false;
            this.libTraceLog.VisibleChanged += new System.EventHandler(this.visibleChanged);
            this.libTraceLog.DoubleClick += new System.EventHandler(this.rtbTraceLog_DoubleClick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbMinPacket,
            this.lbMin,
            this.packets_s,
            this.lbSec});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lbMinPacket
            // 
            this.lbMinPacket.Name = "lbMinPacket";
            resources.ApplyResources(this.lbMinPacket, "lbMinPacket");
            // 
            // lbMin
            // 
            this.lbMin.Name = "lbMin";
            resources.ApplyResources(this.lbMin, "lbMin");
            // 
            // packets_s
            // 
            this.packets_s.Name = "packets_s";
            resources.ApplyResources(this.packets_s, "packets_s");
            // 
            // lbSec
            // 
            this.lbSec.Name = "lbSec";
            resources.ApplyResources(this.lbSec, "lbSec");
            // 
            // SecTimerTick
            // 
            this.SecTimerTick.Interval = 1000;
            this.SecTimerTick.Tick += new System.EventHandler(this.sectimer_Tick);
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 10;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick); 
            
            // 
            // TracePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.libTraceLog);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Name = "TracePanel";
            this.Load += new System.EventHandler(this.OnLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        
        #region ListenerTrace

       
        private int GetPacketCounterSec()
        {
            return this.packet_counter;
        }


        private void SetPacketCounterSec()
        {
            this.packet_counter++;
        }

        
        private int GetPacketCounterMin()
        {
            return this.packet_counter_min;
        }


        private void SetPacketCounterMin()
        {
            this.packet_counter_min++;
        }



        #endregion

        private void SetUpdateOnOff(bool value)
        {
            this.updateText = value;
        }

        public bool GetUpdateOnOff()
        {
            return this.updateText;
        }


        public string ID { get; set;}
        public bool ShowWarning { get; set; }

        public TracePanel(UINetworkDevice _device)
        {
            this.packet_counter = 0;
            this.packet_counter_min = 0;
            this.ShowWarning = true;
            this.device = _device;
            this.SetUpdateOnOff(true);
            // The buffer must exist before any message arrives, because SetTextUI enqueues without
            // checking.
            this.buffer = new CircularBuffer(10000);
            this.InitializeComponent();
        }

        /// <summary>
        /// updates the internal ListBox
        /// with elements of the buffer
        /// </summary>
        private void UpdateList()
        {
            

            libTraceLog.BeginUpdate();
            libTraceLog.Items.Clear();


            // 50 rows is kept when ItemHeight is not positive.
            uint m_nrOfRows = 50;

            if (libTraceLog.ItemHeight > 0)
            {
                // Visible rows minus 5, capped at 50: a 300 px box with 15 px items gives 20, then
                // 15. Below 5 rows the unsigned subtraction wraps to a huge number, which the cap
                // brings back to 50.
                m_nrOfRows = (uint)(libTraceLog.Size.Height/libTraceLog.ItemHeight);
                m_nrOfRows -= 5;
                if(m_nrOfRows > 50) m_nrOfRows = 50;
            }

            
            object[] newValues = null;
            newValues = this.buffer.GetFromHead(m_nrOfRows);

            libTraceLog.Items.AddRange(newValues);
            // Scrolls so the newest line shows last.
            libTraceLog.TopIndex = libTraceLog.Items.Count - 1;
            libTraceLog.EndUpdate();
        }

        public void WriteTraceToBox(string msg)
        {
            // Invoke is synchronous, so a background caller waits until the UI thread has stored
            // the message.
            if (libTraceLog.InvokeRequired)
            {
                TracePanel.WriteTraceToBoxCallBack callBack = new TracePanel.WriteTraceToBoxCallBack(WriteTraceToBox);
                base.Invoke(callBack, msg);
            }
            else
            {
                this.SetTextUI(msg);
            }
        }

        private void SetTextUI(string msg)
        {
            // Each '\n'-separated line is handed to the buffer as one array.
            buffer.Enqueue(msg.Split('\n'));

            TimeSpan lastOut = DateTime.Now - lastOutTime;
            // The else belongs to the time check, so with updating off neither branch runs and
            // only the counters change.
            if(GetUpdateOnOff())
                if (lastOut.TotalMilliseconds > 200)
                {                    
                    //if tab is visible print it
                    if (libTraceLog.Visible)
                    {
                        // A hidden list is skipped; visibleChanged redraws it when it shows again.
                        UpdateList();
                    }
                    lastOutTime = DateTime.Now;
                    refreshTimer.Stop();
                }
                else
                {
                    //make a last print
                    refreshTimer.Interval = 1000;
                    // Within 200 ms of the last redraw, refreshTimer is armed so a burst still
                    // ends with a redraw. The interval is left at 1000 from then on.
                    refreshTimer.Start();
                }

            // Counting happens even while paused or hidden.
            this.SetPacketCounterSec();
            this.SetPacketCounterMin();
        }

        public void SetWindowDescription(string text)
        {
            // Tab text, window text and tooltip all get the same "TRACE: " prefixed value.
            this.ToolTipText = @"TRACE: " + text;
            this.Text = this.TabText = this.ToolTipText; 
            this.Invalidate();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Names are made unique per ID, so several trace panels can be docked at once.
            this.libTraceLog.Name = "rtbTraceLog" + ID;
            this.Name = "Trace" + ID;
            this.libTraceLog.Items.Add(device.IPAddress.ToString());            
            this.ShowWarning = true;
            this.SecTimerTick.Enabled = true;
            // The first refresh comes 10 ms after load, from the interval set in
            // InitializeComponent.
            this.refreshTimer.Start();
        }

        private void OnClickCancel(object sender, EventArgs e)
        {
            this.ShowWarning = true;
            // After cancel, both buttons are disabled. The pause, resume and double-click handlers
            // all require bCancel.Enabled, so they do nothing from then on.
            TraceWindowHdl.StopTraceService(this.ID);
            this.toolStripButton_starttrace.Enabled = false;
            this.refreshTimer.Stop();
            //also do a last refresh to ensure that the buffer is flushed           
            this.libTraceLog.BeginUpdate();
            this.libTraceLog.Items.Clear();
            // A final full dump, so lines that arrived after the last throttled redraw are shown.
            this.libTraceLog.Items.AddRange(this.buffer.GetFromHead(10240));
            this.libTraceLog.EndUpdate();
            this.bCancel.Enabled = false;


        }

        private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            
            // While ShowWarning is false the panel closes without asking, stopping the service or
            // disabling timers. Every shown path sets it to true.
            if (this.ShowWarning)
            {
                DialogResult ret = MessageBox.Show(Translations.StringTable.GetString("CloseTrace"),
                  Translations.StringTable.GetString("Information"), MessageBoxButtons.OKCancel);
                

                  if (ret == DialogResult.Cancel)
                  {
                      // Cancelling the dialog keeps the panel open and the trace running.
                      e.Cancel = true;
                      return;
                  }
                  else
                  {
                      this.libTraceLog.Items.Clear();
                      TraceWindowHdl.StopTraceService(this.ID);
                      this.SecTimerTick.Enabled = false;
                      this.refreshTimer.Enabled=false;
                      
                  }
           }
        }

        private void toolStripButton_starttrace_Click(object sender, EventArgs e)
        {
            // Resume: only the flag is set; the list redraws on the next message or timer tick.
            if (!GetUpdateOnOff() && bCancel.Enabled)
            {
                toolStripButton_starttrace.Image = global::Dime.Properties.Resources.scroll_view;
                toolStripButton_starttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_stop");
                this.Cursor = Cursors.WaitCursor;
                SetUpdateOnOff(true);
                this.Cursor = Cursors.Default;
            }
            else if (GetUpdateOnOff() && bCancel.Enabled)
            {
                try
                {
                    // Pause: the icon and tooltip switch to "start", and the view is replaced with
                    // a larger dump from the buffer.
                    toolStripButton_starttrace.Image = global::Dime.Properties.Resources.scroll_run;
                    toolStripButton_starttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_start");
                    this.Cursor = Cursors.WaitCursor;
                    SetUpdateOnOff(false);
                    //also show available packets
                    libTraceLog.BeginUpdate();
                    libTraceLog.Items.Clear();
                    
                    libTraceLog.Items.AddRange(this.buffer.GetFromHead(10240));
                    
                    libTraceLog.EndUpdate();
                    
                }
                catch (Exception) {
                    this.Cursor = Cursors.Default;
                }
                finally { 
                    this.Cursor = Cursors.Default;
                }
               
            }
        }

        //timer second triggered
        private void sectimer_Tick(object sender, EventArgs e)
        {
            // lbSec shows messages from the past second; lbMin is updated once per 60 ticks with
            // that minute's total.
            this.lbSec.Text = GetPacketCounterSec().ToString();
            this.packet_counter = 0;
            this.sec++;
            if (sec == 60)
            {
                sec = 0;
                this.lbMin.Text = GetPacketCounterMin().ToString();
                this.packet_counter_min = 0;
            }
            
        }

        private void visibleChanged(object sender, EventArgs e)
        {

            // Catches up on redraws skipped while the list was hidden.
            if (libTraceLog != null && libTraceLog.Visible)
            {
                UpdateList();
            }

        }

        

        //small refresh timer for RealTime Rendering
       
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Redraws only while live updating is on; the scroll below happens even when paused.
            if (GetUpdateOnOff())
            {
                if (libTraceLog.Visible)
                {
                    UpdateList();
                }
            }
            //move to end of view 
            libTraceLog.TopIndex = libTraceLog.Items.Count - 1;

            // Acts as a one-shot; SetTextUI arms it again when needed.
            refreshTimer.Stop();
        }

        /// <summary>
        /// clears the listbox
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Only the view is cleared; the buffer keeps its lines, so the next UpdateList fills
            // the list again.
            libTraceLog.Items.Clear();
        }



        private void rtbTraceLog_DoubleClick(object sender, EventArgs e)
        {
            // Double-click pauses like the toolbar button and also re-enables that button to
            // resume.
            if (GetUpdateOnOff() && bCancel.Enabled)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    SetUpdateOnOff(false);
                    //also show available packets
                    libTraceLog.BeginUpdate();
                    libTraceLog.Items.Clear();
                    
                    libTraceLog.Items.AddRange(this.buffer.GetFromHead(10240));

                    libTraceLog.EndUpdate();
                    
                    toolStripButton_starttrace.Enabled = true;
                    toolStripButton_starttrace.Image = global::Dime.Properties.Resources.scroll_run;
                    toolStripButton_starttrace.ToolTipText = Translations.StringTable.GetStringOtherwiseId("trace_start");
                    
                }
                catch (Exception)
                {
                    this.Cursor = Cursors.Default;
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

            }
        }
    }
}
