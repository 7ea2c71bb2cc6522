/*
 * Shows the BOOTP data of the device manager's bootp-filtered device list in a read-only grid
 * docked as a pane. From the grid the user can open the BOOTP settings dialog for the current
 * device or delete BOOTP entries for the selected rows. The grid is fed through a BindingSource
 * over dm.DevicesFilteredListBootp, with its columns built in code after InitializeComponent. Grid
 * selection and pane activation push the current row into dm.CurrentDevice. Deletes go to the
 * device manager one row at a time; after that, the handler passed to SetDeleteEventH and
 * dm.NotifyDelete run once for the whole batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;



using DeviceManagement;
using Translations;

namespace Dime
{
    /// <summary>
    /// Displays bootp information for the devices from the device manager.
    /// </summary>
    public class BootpPane : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Owner of the bound device list; it also receives the deletes and the current-device
        /// selection made in this pane.
        /// </summary>
        private DeviceManager          dm;
        /// <summary>
        /// Callback run once after a delete batch that changed something; set through
        /// SetDeleteEventH.
        /// </summary>
        private RemoveDeviceEvent      deleteEvent;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuBootpDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.DataGridView dataGridViewBootp;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripButton btnBootpSettings;
        private System.Windows.Forms.ToolStripMenuItem menuBootpSettins;
        /// <summary>
        /// Sits between the grid and the device list; its Current item is what the settings dialog
        /// and the selection sync act on.
        /// </summary>
        BindingSource bsDevices = new BindingSource();

        /// <summary>
        /// OnClickDelete calls the stored callback directly whenever a delete changed something, so
        /// set it before the pane is used.
        /// </summary>
        public void SetDeleteEventH(RemoveDeviceEvent _deleteEvent)
        {
            deleteEvent = _deleteEvent;
        }

        public BootpPane(DeviceManager managedDeviceCollection)
        {
            dm = managedDeviceCollection;
            // The data source is assigned here, but the grid is bound to bsDevices only at the end
            // of the constructor, after all columns exist.
            bsDevices.DataSource = dm.DevicesFilteredListBootp;
            this.InitializeComponent();

            // Turned off so that only the columns added below appear, each mapped to a property
            // through DataPropertyName.
            this.dataGridViewBootp.AutoGenerateColumns = false;

            // This hidden column holds the state text. Clicking the icon column's header sorts
            // on it, because images cannot be sorted.
            int index = this.dataGridViewBootp.Columns.Add("", "");
            this.dataGridViewBootp.Columns[index].Visible = false;
            this.dataGridViewBootp.Columns[index].Resizable = DataGridViewTriState.False;
            this.dataGridViewBootp.Columns[index].DataPropertyName = "OverallState_str";
            this.dataGridViewBootp.Columns[index].Width = this.dataGridViewBootp.Columns[index].MinimumWidth;
            dataGridViewBootp.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dgOrders_ColumnHeaderMouseClick);

            // Added second, so it lands at index 1. dgOrders_ColumnHeaderMouseClick reacts only to
            // index 1 and sorts index 0, so the order of these two adds matters.
            DataGridViewImageColumn colImage = new DataGridViewImageColumn();
            this.dataGridViewBootp.Columns.Add(colImage);
            colImage.Width = 32;
            colImage.DataPropertyName = "OverallStateIcon16";
            // The shared formatter in DevicePane turns the bound icon value into the image shown
            // in this column.
            dataGridViewBootp.CellFormatting += DevicePane.IconsAsImages;

            index = this.dataGridViewBootp.Columns.Add("DeviceName", StringTable.GetString("DeviceName"));
            this.dataGridViewBootp.Columns[index].DataPropertyName = "BootpDeviceName";
            this.dataGridViewBootp.Columns[index].Width = 90;

            index = this.dataGridViewBootp.Columns.Add("IpAddress", StringTable.GetString("IPAddress"));
            this.dataGridViewBootp.Columns[index].DataPropertyName = "BootpIpAddress";
            this.dataGridViewBootp.Columns[index].Width = 120;

            index = this.dataGridViewBootp.Columns.Add("Mac", StringTable.GetString("MacAddress"));
            this.dataGridViewBootp.Columns[index].DataPropertyName = "BootpMac";
            this.dataGridViewBootp.Columns[index].Width = 120;

            index = this.dataGridViewBootp.Columns.Add("Ignore", StringTable.GetString("Ignore"));
            this.dataGridViewBootp.Columns[index].DataPropertyName = "BootpIgnore";
            this.dataGridViewBootp.Columns[index].Width = 120;

            index = this.dataGridViewBootp.Columns.Add("Filename", StringTable.GetString("BootpConfigFile"));
            this.dataGridViewBootp.Columns[index].DataPropertyName = "BootpCfFile";
            // Fill makes the config file column take whatever width the fixed-width columns leave.
            this.dataGridViewBootp.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            this.dataGridViewBootp.DataSource = bsDevices;
        }

        /// <summary>
        /// Returns the binding source's current item, or null when there is none or it is not a
        /// UINetworkDevice.
        /// </summary>
        private UINetworkDevice GetSelectedDevice()
        {
            UINetworkDevice selectedDevice = this.bsDevices.Current as UINetworkDevice;
            if (selectedDevice == null)
            {
                return null;
            }
            return selectedDevice;
        }

        /// <summary>
        /// One entry per selected row, in SelectedRows order. An entry is null if its row is not
        /// bound to a UINetworkDevice, and OnClickDelete skips those.
        /// </summary>
        private UINetworkDevice[] GetSelectedDevices()
        {
            UINetworkDevice[] deviceArray = new UINetworkDevice[dataGridViewBootp.SelectedRows.Count];
            int selDev = 0;
            foreach (DataGridViewRow dr in dataGridViewBootp.SelectedRows)
            {
                deviceArray[selDev++] = dr.DataBoundItem as UINetworkDevice;
            }
            return deviceArray;
        }

        /// <summary>
        /// Only a click on the icon header (index 1) does anything. It flips the hidden column's
        /// sort from its current glyph, so a first click, with no glyph yet, sorts ascending;
        /// clicks on other headers are ignored here.
        /// </summary>
        void dgOrders_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ListSortDirection direction = ListSortDirection.Ascending;
            int column = e.ColumnIndex;
            if (column == 1)
            {
                if (this.dataGridViewBootp.Columns[0].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    direction = ListSortDirection.Descending;
                }
                else
                {
                    direction = ListSortDirection.Ascending;
                }
                this.dataGridViewBootp.Sort(this.dataGridViewBootp.Columns[0], direction);
            }

        }

        private void OnClickDelete(object sender, EventArgs e)
        {
            // Records whether any device went to the device manager, so the callbacks below run
            // only when something was deleted and only once per batch.
            bool changed = false;
            UINetworkDevice[] deviceArray = GetSelectedDevices();
            if (deviceArray != null && deviceArray.Length > 0)
            {
                foreach (UINetworkDevice selectedDevice in deviceArray)
                {
                    if (selectedDevice != null && dm != null)
                    {
                        // Devices with no managed extension are removed entirely, without
                        // notification. For the others only the BOOTP entry is removed and their
                        // BOOTP extension is cleared.
                        if (selectedDevice.Device.ManagedDeviceObjectExtention == null)
                        {
                            dm.DeleteNoNotify(selectedDevice);
                            changed = true;
                        }
                        else
                        {
                            dm.DeleteBootp(selectedDevice);
                            changed = true;
                            selectedDevice.Device.BootpDeviceObjectExtention = null;
                        }
                        // Runs once per deleted device, not once per batch.
                        MainForm.DeleteCliBootp(dm);
                    }
                }
                if (changed)
                {
                    // The pane's callback runs before the device manager notifies its own
                    // listeners.
                    deleteEvent();
                    dm.NotifyDelete();
                }
            }
        }

        void OnDoubleClick(object sender, MouseEventArgs e)
        {
            ClickSettings(sender, null);
        }

        private void ClickSettings(object sender, EventArgs e)
        {
            UINetworkDevice selectedDevice = this.bsDevices.Current as UINetworkDevice;
            if (selectedDevice == null)
            {
                return;
            }

            // The flag stays raised for the dialog's lifetime and is lowered after the dialog is
            // disposed, whatever the result.
            MainForm.IsBootpDlgOpen = true;
            cBootpCf bootp;
            // The last constructor argument is true only when the device has no managed extension,
            // the same test OnClickDelete uses.
            if (selectedDevice.Device.ManagedDeviceObjectExtention == null)
            {   // no CME device
                bootp = new cBootpCf(selectedDevice, dm, true);
            }
            else
            {
                bootp = new cBootpCf(selectedDevice, dm, false);
            }
            if (bootp.ShowDialog() == DialogResult.OK)
            {
                // Any state other than Success or WarningCfFileRemainedOnBootd is only logged; the
                // grid refresh and the MainForm update below still run.
                if (bootp.SetErrorState != BootpSetError.Success &&
                    bootp.SetErrorState != BootpSetError.WarningCfFileRemainedOnBootd)
                {
                    if (bootp.SetErrorState == BootpSetError.WarningMacAddressDiscovered)
                    {
                        TalnoRex.Log.DoLog(LogSource.Bootp, LogType.Protocol, "Impossible error state after Bootp add, Mac Discoverd");
                    }
                    else
                    {
                        TalnoRex.Log.DoLog(LogSource.Bootp, LogType.Protocol, "Impossible error state after Bootp add");
                    }
                }
                // Repaints the grid so the edited values show, then passes the device's BOOTP
                // extension, as the dialog left it, to MainForm.
                dataGridViewBootp.Invalidate();
                MainForm.UpdateCliBootp(selectedDevice.Device.BootpDeviceObjectExtention, false);
            }
            bootp.Dispose();
            MainForm.IsBootpDlgOpen = false;
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            // Keeps dm.CurrentDevice equal to the grid's current row; it becomes null when no
            // UINetworkDevice is current.
            dm.CurrentDevice = bsDevices.Current as UINetworkDevice;
        }

        void OnActivated(object sender, EventArgs e)
        {
            // Repeats the sync on activation, so the manager's current device follows this pane
            // when the pane regains focus.
            dm.CurrentDevice = bsDevices.Current as UINetworkDevice;
        }

        private void menuBootpSettins_Click(object sender, EventArgs e)
        {
            ClickSettings(sender, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu, the grid and the toolbar. The settings button, the settings
        /// menu item and a double-click on the grid all lead to ClickSettings; the delete button
        /// and the delete menu item both lead to OnClickDelete. HideOnClose hides the pane on close
        /// instead of disposing it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BootpPane));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuBootpSettins = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuBootpDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewBootp = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnBootpSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBootp)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBootpSettins,
            this.toolStripSeparator5,
            this.menuBootpDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // menuBootpSettins
            // 
            this.menuBootpSettins.Image = global::Dime.Properties.Resources.tools32;
            this.menuBootpSettins.Name = "menuBootpSettins";
            resources.ApplyResources(this.menuBootpSettins, "menuBootpSettins");
            this.menuBootpSettins.Click += new System.EventHandler(this.menuBootpSettins_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // menuBootpDelete
            // 
            resources.ApplyResources(this.menuBootpDelete, "menuBootpDelete");
            this.menuBootpDelete.Name = "menuBootpDelete";
            this.menuBootpDelete.Click += new System.EventHandler(this.OnClickDelete);
            // 
            // dataGridViewBootp
            // 
            this.dataGridViewBootp.AllowUserToAddRows = false;
            this.dataGridViewBootp.AllowUserToDeleteRows = false;
            this.dataGridViewBootp.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.dataGridViewBootp.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dataGridViewBootp, "dataGridViewBootp");
            this.dataGridViewBootp.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewBootp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewBootp.Name = "dataGridViewBootp";
            this.dataGridViewBootp.ReadOnly = true;
            this.dataGridViewBootp.RowHeadersVisible = false;
            this.dataGridViewBootp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewBootp.ShowCellErrors = false;
            this.dataGridViewBootp.ShowRowErrors = false;
            this.dataGridViewBootp.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnDoubleClick);
            this.dataGridViewBootp.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBootpSettings,
            this.toolStripSeparator1,
            this.btnDelete});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnBootpSettings
            // 
            this.btnBootpSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBootpSettings.Image = global::Dime.Properties.Resources.tools32;
            resources.ApplyResources(this.btnBootpSettings, "btnBootpSettings");
            this.btnBootpSettings.Name = "btnBootpSettings";
            this.btnBootpSettings.Click += new System.EventHandler(this.ClickSettings);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.OnClickDelete);
            // 
            // BootpPane
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.dataGridViewBootp);
            this.HideOnClose = true;
            this.Name = "BootpPane";
            this.Activated += new System.EventHandler(this.OnActivated);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBootp)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
