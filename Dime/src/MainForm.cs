using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DeviceManagement;
using cli_trace;
using WeifenLuo.WinFormsUI.Docking;

namespace Dime
{
    /// <summary>
    /// The device list: a grid over the manager's filtered devices. Its selection is the current
    /// device, selected rows can be dragged onto the device tree, and a firmware file dropped on
    /// a row is uploaded to that device.
    /// </summary>
    public class DevicePane : DockContent
    {
        private readonly DeviceManager dm;
        private readonly BindingSource bsDevices = new BindingSource();
        public readonly DataGridView Grid = new DataGridView();

        public DevicePane(DeviceManager _dm)
        {
            dm = _dm;
            Name = "DevicePane";
            Text = TabText = Translations.StringTable.GetStringOtherwiseId("_All_Devices_");
            CloseButton = false;
            DockAreas = DockAreas.Document | DockAreas.Float;

            Grid.Dock = DockStyle.Fill;
            // The columns are added by hand, so only these properties show, in this order.
            Grid.AutoGenerateColumns = false;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.ReadOnly = true;
            Grid.RowHeadersVisible = false;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.BackgroundColor = Color.White;
            Grid.AllowDrop = true;
            Grid.Columns.Add(new DataGridViewImageColumn { DataPropertyName = "OverallStateIcon16", Width = 24, HeaderText = "" });
            // Each column's Name equals its property name. The header is the translated string, or
            // the id when there is none.
            foreach (string column in new[] { "DeviceName", "IPAddress", "SubnetMask", "Gateway", "MacAddress", "ProductName", "SoftwareVersion", "SerialNumber", "CompanyString", "Location" })
                Grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column, Name = column, HeaderText = Translations.StringTable.GetStringOtherwiseId(column), Width = 110 });
            // Action has no DataPropertyName, so the device does not fill it through the binding.
            Grid.Columns.Add(new DataGridViewProgressColumn { Name = "Action", HeaderText = Translations.StringTable.GetStringOtherwiseId("Action"), Width = 160 });
            bsDevices.DataSource = dm.DevicesFilteredList;
            Grid.DataSource = bsDevices;
            Grid.CellFormatting += IconsAsImages;
            Grid.SelectionChanged += OnSelectionChanged;
            Grid.MouseMove += OnMouseMove;
            Grid.DragOver += OnDragOver;
            Grid.DragDrop += OnDragDrop;
            Controls.Add(Grid);
        }

        public UINetworkDevice[] SelectedDevices
        {
            get
            {
                // Rows that are not bound to a UINetworkDevice are dropped, so the array can be
                // shorter than the selection. It is empty when nothing is selected.
                return Grid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.DataBoundItem as UINetworkDevice)
                    .Where(nd => nd != null).ToArray();
            }
        }

        /// <summary>
        /// Mono's image cells show no Icon values: they get the icon's bitmap.
        /// </summary>
        public static void IconsAsImages(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Values that are not an Icon pass through unchanged. Each formatting call builds a
            // new bitmap.
            System.Drawing.Icon icon = e.Value as System.Drawing.Icon;
            if (icon != null)
            {
                e.Value = icon.ToBitmap();
                // FormattingApplied stops the grid from converting the value again.
                e.FormattingApplied = true;
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UINetworkDevice nd = bsDevices.Current as UINetworkDevice;
            // Only a change is passed on, so a selection event for the same row does not set
            // CurrentDevice again.
            if (nd != dm.CurrentDevice)
                dm.CurrentDevice = nd;
        }

        /// <summary>
        /// The firmware file of a drop from the firmware panel ("FWR|path") and the device it is
        /// over, if that device logs in and the file is for its product.
        /// </summary>
        private UINetworkDevice FirmwareTarget(DragEventArgs e, out string file)
        {
            // DragOver and DragDrop both call this, so a drop gets exactly the checks that set the
            // cursor.
            file = e.Data.GetData(typeof(string)) as string;
            if (file == null || !file.StartsWith("FWR|"))
                return null;
            // Removes the 4 characters of "FWR|": "FWR|a.bin" gives "a.bin".
            file = file.Substring(4);
            // The drag coordinates are screen coordinates, so they are converted to the grid's
            // before the hit test.
            Point point = Grid.PointToClient(new Point(e.X, e.Y));
            // RowIndex is -1 over headers or over empty space, and then no device is chosen.
            int row = Grid.HitTest(point.X, point.Y).RowIndex;
            UINetworkDevice nd = row < 0 ? null : Grid.Rows[row].DataBoundItem as UINetworkDevice;
            if (nd == null || !nd.LoginState || !DimeApplication.fwrFile.IsMatchingDevice(nd.ProductName, file))
                return null;
            return nd;
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            string file;
            e.Effect = FirmwareTarget(e, out file) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            string file;
            UINetworkDevice nd = FirmwareTarget(e, out file);
            if (nd != null)
                nd.Easp.UploadFirmware(file);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Any move with the left button held and a selection starts a drag. The dragged data
            // is the UINetworkDevice array.
            if (e.Button != MouseButtons.Left)
                return;
            UINetworkDevice[] selected = SelectedDevices;
            if (selected.Length > 0)
                Grid.DoDragDrop(selected, DragDropEffects.Copy);
        }
    }

    /// <summary>
    /// The main window: a DockPanel with the device tree, the device list, the properties, the
    /// BOOTP, TFTP, firmware, syslog and log panels, and the commands on the devices.
    /// </summary>
    public class MainForm : Form
    {
        private readonly DeviceManager dm;
        private readonly DockPanel dockPanel = new DockPanel();
        private readonly MenuStrip menu = new MenuStrip();
        private readonly DeviceTree deviceTree;
        private readonly DevicePane devicePane;
        private readonly PropertyPanel propertyPanel = new PropertyPanel();
        private readonly OutputPanel outputPanel;
        private readonly LogDime logDime = new LogDime();
        private readonly BootpPanel bootpPanel = new BootpPanel();
        private readonly TftpPanel tftpPanel = new TftpPanel();
        private readonly FirmwarePanel firmwarePanel = new FirmwarePanel();
        private readonly DimeSyslog dimeSyslog = new DimeSyslog();
        private readonly BootpPane bootpPane;

        /// <summary>
        /// True only while OpenBootpEntry's dialog is open.
        /// </summary>
        public static bool IsBootpDlgOpen { get; set; }

        private cli_tftp.Tftp tftp;
        /// <summary>
        /// Static so that the static UpdateCliBootp and DeleteCliBootp can reach it. Those do
        /// nothing while it is null: before StartBootp, after a failed start, or after closing.
        /// </summary>
        private static cli_bootp.bootp bootpServer;

        // the password and contents of the device list file last saved or loaded
        private string filePassword = "";
        /// <summary>
        /// OnClosing compares this with the manager's current XML to detect unsaved changes.
        /// </summary>
        private string savedXml;

        public MainForm(DeviceManager _dm)
        {
            dm = _dm;
            Name = "MainForm";
            Text = Application.ProductName;
            Size = new Size(1260, 960);

            deviceTree = new DeviceTree(dm);
            devicePane = new DevicePane(dm);
            outputPanel = new OutputPanel(dm);
            bootpPane = new BootpPane(dm);
            propertyPanel.SetDeviceManager(dm);
            deviceTree.SetNewTabEventH(OnNewTabName);
            bootpPane.SetDeleteEventH(OnDeviceRemoved);
            // Closed with its caption's X, a panel is hidden, so the View menu can show it again.
            propertyPanel.HideOnClose = firmwarePanel.HideOnClose = dimeSyslog.HideOnClose = true;

            dockPanel.Dock = DockStyle.Fill;
            dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            dockPanel.Theme = new Stubs.DockTheme();
            IsMdiContainer = true;
            Controls.Add(dockPanel);
            Controls.Add(menu);
            MainMenuStrip = menu;
            BuildMenu();

            dm.PropertyChanged += delegate { outputPanel.UpdateView(); };
            dm.Updated += delegate { InvalidateDevicePane(); };
            Load += OnLoad;
            FormClosing += OnClosing;
            FormClosed += OnClosed;
            // The list at startup counts as saved, so closing without changes asks nothing.
            savedXml = dm.DeviceListXml;
        }

        /// <summary>
        /// Asks for the file and password and saves the device list; false when the user did not
        /// save. With changedOnExit the dialog asks whether to save before leaving (Yes, No, Cancel).
        /// </summary>
        private DialogResult SaveDeviceList(bool changedOnExit)
        {
            // Returns the dialog's result. Cancel from the exit question keeps the window open in
            // OnClosing. The file name comes from the settings after the dialog.
            FileHdlWithPwd dialog = new FileHdlWithPwd(changedOnExit, filePassword);
            DialogResult result = dialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                filePassword = dialog.Password;
                dm.Save(Properties.Settings.Default.LastSaveFileName, filePassword);
                Properties.Settings.Default.Save();
                // savedXml moves only after a save on OK, so a cancelled save still counts as
                // unsaved.
                savedXml = dm.DeviceListXml;
            }
            return result;
        }

        private void LoadDeviceList()
        {
            OpenFileDialog open = new OpenFileDialog { Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*", FileName = Properties.Settings.Default.LastLoadFileName };
            if (open.ShowDialog(this) != DialogResult.OK)
                return;
            string password = "";
            string xml;
            // Only XmlException is caught here. Any other error from loading the file reaches the
            // caller.
            try
            {
                // The delegate also stores the typed password. For an unencrypted file it stays
                // "", and that becomes filePassword.
                xml = LoadDeviceListXml(open.FileName, delegate { return password = AskPassword(); });
            }
            catch (System.Xml.XmlException ex)
            {
                // A file that does not parse loads nothing.
                MessageBox.Show(this, ex.Message, Translations.StringTable.GetString("Information"));
                return;
            }
            // Null means the password did not match the file. Nothing is loaded.
            if (xml == null)
            {
                MessageBox.Show(this, Translations.StringTable.GetString("PwdWrong"), Translations.StringTable.GetString("Information"));
                return;
            }
            // The BOOTP server is reset to the new entries, and savedXml is taken after loading,
            // so the loaded list counts as saved.
            dm.Load(xml);
            DeleteCliBootp(dm);
            filePassword = password;
            savedXml = dm.DeviceListXml;
            Properties.Settings.Default.LastLoadFileName = open.FileName;
            Properties.Settings.Default.LastFileAction = "Load";
            Properties.Settings.Default.Save();
            deviceTree.Clear_TreeView();
        }

        /// <summary>
        /// The device list XML of a file; an encrypted file asks for its password, and a wrong
        /// one gives null.
        /// </summary>
        public static string LoadDeviceListXml(string fileName, Func<string> askPassword)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(fileName);
            if (!ManagedDeviceCollection.CheckIsFileEncrypted(doc))
                return doc.OuterXml;
            string xml;
            // askPassword is called once, and only for an encrypted file. A wrong password gives
            // null with no second try.
            return ManagedDeviceCollection.CheckPassword(doc, askPassword(), out xml) ? xml : null;
        }

        private string AskPassword()
        {
            Form ask = new Form { Text = Translations.StringTable.GetStringOtherwiseId("Password"), ClientSize = new Size(300, 80), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false };
            TextBox box = new TextBox { Location = new Point(12, 12), Width = 276, UseSystemPasswordChar = true };
            Button ok = new Button { Text = "OK", Location = new Point(213, 45), DialogResult = DialogResult.OK };
            ask.Controls.AddRange(new Control[] { box, ok });
            ask.AcceptButton = ok;
            // Closing the box without OK returns "", which is then checked as the password.
            return ask.ShowDialog(this) == DialogResult.OK ? box.Text : "";
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // Any difference in the XML string asks about saving. Only Cancel keeps the window
            // open.
            if (dm.DeviceListXml != savedXml && SaveDeviceList(true) == DialogResult.Cancel)
                e.Cancel = true;
        }

        /// <summary>
        /// Starts the TFTP server on its port, serving the TFTP folder; its transfers go to the TFTP
        /// panel's log.
        /// </summary>
        private void StartTftp()
        {
            // If the socket fails, for example because the port is taken, the failure is logged
            // and tftp stays null. OpenTftpSetup and OnClosed then skip it.
            try
            {
                System.IO.Directory.CreateDirectory(Properties.Settings.Default.TftpDirectory);
                tftp = new cli_tftp.Tftp(Properties.Settings.Default.TftpDirectory, Properties.Settings.Default.TftpPort);
                tftp.TftpEvent += delegate (object sender, cli_tftp.TFTPEventArgs e)
                {
                    // Only Read and SendSuccess log as info. Every other transfer type logs as an
                    // error.
                    LogType level = e.tftpType == cli_tftp.TftpMsgType.Read || e.tftpType == cli_tftp.TftpMsgType.SendSuccess ? LogType.LogInfo : LogType.LogError;
                    // A set errorMsg replaces the "file (mode) ip" text. A missing IP gives a key
                    // of "".
                    TalnoRex.Log.DoLog(LogSource.Tftp, level, e.tftpType.ToString(), e.errorMsg ?? (e.file + " (" + e.mode + ") " + e.ip), LogKey.KeyIP(e.ip ?? ""));
                };
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                TalnoRex.Log.DoLog(LogSource.Tftp, LogType.LogError, "TFTP server not started", ex.Message, new LogKey());
            }
        }

        private void OpenTftpSetup()
        {
            if (new TftpSetup(dm).ShowDialog(this) == DialogResult.OK)
            {
                Properties.Settings.Default.Save();
                // A running server gets the new folder. The port is read only when the server
                // starts.
                if (tftp != null)
                    tftp.Directory = Properties.Settings.Default.TftpDirectory;
            }
        }

        /// <summary>
        /// Opens a trace panel for the device and registers it; "" when ten traces are open.
        /// </summary>
        private string OpenTracePanel(UINetworkDevice nd, string description, traceIf request)
        {
            // The panel is built before the id is known. When no id is given it is never shown.
            TracePanel panel = new TracePanel(nd);
            string id = TraceWindowHdl.AddTraceWindow(panel, nd);
            if (id == "")
                return id;
            panel.ID = id;
            TalnoRex.Log.AddLogTargetTrace(id);
            TraceWindowHdl.SetTraceForId(id, request);
            panel.SetWindowDescription(nd.DeviceName + " " + description);
            panel.Show(dockPanel);
            return id;
        }

        private static void TraceLine(string id, string line)
        {
            TalnoRex.Log.DoLog(LogSource.Trace, LogType.LogInfo, line, LogKey.KeyID(id));
        }

        /// <summary>
        /// Asks for the trace settings of one of the device's trace interfaces, then traces it in
        /// a panel of its own.
        /// </summary>
        public string StartTrace(UINetworkDevice nd)
        {
            trace request = new trace();
            List<cli_trace.LinkInterface> links = new List<cli_trace.LinkInterface>();
            request.getLinkTypeList(links);
            if (nd.getTraceIfs().Count == 0)
            {
                MessageBox.Show(this, Translations.StringTable.GetString("NoTraceIfs"), Translations.StringTable.GetString("Information"));
                return "";
            }
            dlgTraceDetails dialog = new dlgTraceDetails(nd.getTraceIfs(), links);
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return "";
            return StartTrace(nd, dialog.IF, (uint)dialog.flags, dialog.channelType, dialog.SetFilter, dialog.TraceLen_trace, dialog.TraceFile,
                dialog.TracePcapMode, dialog.PcapFile, dialog.PacpLen, dialog.LinkType, dialog.LaunchWireShark, request);
        }

        public string StartTrace(UINetworkDevice nd, cli_trace.traceInterface traceIf, uint flags, int channel, bool filter, int traceLength, string traceFile,
            dlgTraceDetails.PCapMode pcapMode, string pcapFile, int pcapLength, int linkType, bool wireshark, trace request)
        {
            // On "" the request is disposed here and no trace runs.
            string id = OpenTracePanel(nd, traceIf.ifDesciption, request);
            if (id == "")
            {
                request.Dispose();
                return id;
            }
            // The port is the first trace extension's, or 7000 when the device has none. It is
            // also used by the filter below.
            int port = nd.Device.TraceDeviceObjectExtention.Count > 0 ? (int)nd.Device.TraceDeviceObjectExtention[0].Port : 7000;
            request.SetBasicData(nd.IPAddress, nd.Password, port);
            request.SetIfData(traceIf.ifIndex, flags);
            request.SetChannelInfo(channel);
            if (filter)
                request.SetFilter("notport" + port);
            request.SetTraceLength(traceLength);
            request.SetPcapLength(pcapLength);
            if (traceFile != "")
                request.SetTraceFile(traceFile, traceLength);
            // Wireshark reads the frames of a pipe named after the trace.
            if (pcapMode == dlgTraceDetails.PCapMode.PCapToPipe && wireshark)
                pcapFile = @"\\.\pipe\DimeTrace" + id;
            if (pcapMode == dlgTraceDetails.PCapMode.PCapToFile || pcapMode == dlgTraceDetails.PCapMode.PCapToPipe)
                request.SetPcapFile(pcapFile, linkType);
            request.traceEvent += delegate (object sender, string line) { TraceLine(id, line); };
            request.Trace();
            if (wireshark && pcapFile != "")
            {
                request.SetWireSharkOn();
                try
                {
                    // -k starts capturing at once, and -i names the pipe or file. The quotes keep
                    // a path with spaces together.
                    System.Diagnostics.Process.Start(Properties.Settings.Default.WiresharkProgram, "-k -i \"" + pcapFile + "\"");
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // If Wireshark cannot be started, the error is logged and the trace goes on.
                    TalnoRex.Log.DoLog(LogSource.Trace, LogType.LogError, "Wireshark not started", ex.Message, LogKey.KeyID(id));
                }
            }
            return id;
        }

        /// <summary>
        /// Asks for the CAPI trace settings, then traces the device's CAPI port in a panel.
        /// </summary>
        private void StartCapiTrace(UINetworkDevice nd)
        {
            Dialogs.CapiLogCf dialog = new Dialogs.CapiLogCf(nd);
            if (dialog.ShowDialog(this) == DialogResult.OK)
                StartCapiTrace(nd, dialog.CapiTracePort, dialog.CapiTraceFile, dialog.CapiTraceSize);
        }

        public string StartCapiTrace(UINetworkDevice nd, int port, string file, int sizeKB)
        {
            CapiTrace request = new CapiTrace();
            string id = OpenTracePanel(nd, "CAPI", request);
            if (id == "")
            {
                request.Dispose();
                return id;
            }
            request.SetBasicData(nd.IPAddress, nd.Password, port);
            // The size is in KiB: 64 gives 65536 bytes.
            request.SetTraceLength(sizeKB * 1024);
            if (!string.IsNullOrEmpty(file))
                request.SetTraceFile(file, sizeKB * 1024);
            request.traceEventCapi += delegate (object sender, string line) { TraceLine(id, line); };
            request.Trace();
            return id;
        }

        public DockPanel GetDockPanel()
        {
            return dockPanel;
        }

        /// <summary>
        /// The panels in the order they are docked and listed in the View menu.
        /// </summary>
        private IEnumerable<DockContent> Panels
        {
            get
            {
                // A new array on each read. Its order is also the order of the View menu.
                return new DockContent[] { deviceTree, devicePane, propertyPanel, outputPanel, logDime, bootpPanel, tftpPanel, firmwarePanel, dimeSyslog, bootpPane };
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            deviceTree.Show(dockPanel, DockState.DockLeft);
            devicePane.Show(dockPanel, DockState.Document);
            // The BOOTP pane takes the bottom 0.35 of the device list's area.
            bootpPane.Show(devicePane.Pane, DockAlignment.Bottom, 0.35);
            propertyPanel.Show(dockPanel, DockState.DockRight);
            bootpPanel.Show(dockPanel, DockState.DockBottom);
            // Each of these three splits the BOOTP panel's pane again, so their order decides the
            // widths.
            dimeSyslog.Show(bootpPanel.Pane, DockAlignment.Right, 0.25);
            firmwarePanel.Show(bootpPanel.Pane, DockAlignment.Right, 0.33);
            tftpPanel.Show(bootpPanel.Pane, DockAlignment.Right, 0.5);
            outputPanel.Show(dockPanel, DockState.DockBottomAutoHide);
            logDime.Show(dockPanel, DockState.DockBottomAutoHide);
            // Mono ignores the auto-hide strip's region, so it would cover the docked panes.
            foreach (Control child in dockPanel.Controls)
                if (child is AutoHideStripBase)
                    child.SendToBack();
            firmwarePanel.UpdateView();
            StartTftp();
            StartBootp();
            // Discovery is started before its first request is sent.
            DiscoveryInstance.Discovery.Start(dm);
            DiscoveryInstance.Discovery.SendDiscoveryRequest();
        }

        private void BuildMenu()
        {
            ToolStripMenuItem file = new ToolStripMenuItem(Translations.StringTable.GetStringOtherwiseId("File"));
            file.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Load"), null, delegate { LoadDeviceList(); });
            file.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Save"), null, delegate { SaveDeviceList(false); });
            file.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Exit"), null, delegate { Close(); });
            ToolStripMenuItem view = new ToolStripMenuItem(Translations.StringTable.GetStringOtherwiseId("View"));
            foreach (DockContent panel in Panels)
            {
                // A copy per iteration, so each menu item's delegate opens its own panel.
                DockContent shown = panel;
                // Falls back to Text when a panel has no TabText.
                view.DropDownItems.Add(panel.TabText ?? panel.Text, null, delegate { ShowPanel(shown); });
            }
            ToolStripMenuItem devices = new ToolStripMenuItem(Translations.StringTable.GetStringOtherwiseId("Devices"));
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Discover"), null, delegate { DiscoveryInstance.Discovery.SendDiscoveryRequest(); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("AddDevice"), null, delegate { AddNewDevice(); });
            // Commands on the current device do nothing when no device is selected. The web and
            // terminal commands take all selected rows instead.
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("IPConfig"), null, delegate { OnCurrentDevice(nd => new IPSetupForm(nd, dm).ShowDialog(this)); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("FlashMaint"), null, delegate { OnCurrentDevice(nd => new formFlashMaint(nd.UserName, nd.Password, DeviceAddress(nd)).ShowDialog(this)); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("WebConfigHttp"), null, delegate { new DeviceWebConfig(devicePane.SelectedDevices, WebConfig.ConfigNonSecure).StartConfig(); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("WebConfigHttps"), null, delegate { new DeviceWebConfig(devicePane.SelectedDevices, WebConfig.ConfigSecure).StartConfig(); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Terminal"), null, delegate { new DeviceWebConfig(devicePane.SelectedDevices, WebConfig.ConfigSetup).StartConfig(); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("BootpEntry"), null, delegate { OnCurrentDevice(OpenBootpEntry); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("Trace"), null, delegate { OnCurrentDevice(nd => StartTrace(nd)); });
            devices.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("CapiTrace"), null, delegate { OnCurrentDevice(nd => StartCapiTrace(nd)); });
            ToolStripMenuItem tools = new ToolStripMenuItem(Translations.StringTable.GetStringOtherwiseId("Tools"));
            tools.DropDownItems.Add(Translations.StringTable.GetStringOtherwiseId("TftpDir"), null, delegate { OpenTftpSetup(); });
            menu.Items.AddRange(new ToolStripItem[] { file, view, devices, tools });
        }

        /// <summary>
        /// Runs a command on the selected device, if one is selected.
        /// </summary>
        private void OnCurrentDevice(Action<UINetworkDevice> command)
        {
            if (dm.CurrentDevice != null)
                command(dm.CurrentDevice);
        }

        /// <summary>
        /// The device's IP address, with its HTTPS port when that is not 443.
        /// </summary>
        public static string DeviceAddress(UINetworkDevice nd)
        {
            return nd.HttpsPort == 443 ? nd.IPAddress : nd.IPAddress + ":" + nd.HttpsPort;
        }

        private void AddNewDevice()
        {
            NetworkDeviceObject ndo = new NetworkDeviceObject();
            // The new device gets a managed extension before the dialog sees it.
            ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
            UINetworkDevice nd = new UINetworkDevice(dm, ndo);
            // The device is added only on OK. Otherwise it is dropped.
            if (new AddDevice(nd, dm).ShowDialog(this) == DialogResult.OK)
                dm.AddDevice(nd);
        }

        private void ShowPanel(DockContent panel)
        {
            // Shows a panel that was never shown or was hidden by its X, before it is activated.
            if (panel.DockPanel == null || panel.IsHidden)
                panel.Show(dockPanel);
            // Mono never slides an auto-hide panel in: it is docked instead.
            if (DockHelper.IsDockStateAutoHide(panel.DockState))
                panel.DockState = DockHelper.ToggleAutoHideState(panel.DockState);
            panel.Activate();
        }

        public void InvalidateDevicePane()
        {
            devicePane.Grid.Invalidate();
            deviceTree.updateTreeView(false);
        }

        private void OnNewTabName(string tabname)
        {
            devicePane.TabText = tabname;
        }

        private void OnDeviceRemoved()
        {
            InvalidateDevicePane();
        }

        /// <summary>
        /// The BOOTP server takes an added or changed entry, or removes it.
        /// </summary>
        public static void UpdateCliBootp(BootpDeviceObject entry, bool delete)
        {
            cli_bootp.deviceData data = DeviceManager.ToBootpEntry(entry);
            // The same conversion serves both cases. Only the type decides between edit and
            // delete.
            data.type = delete ? cli_bootp.bootpDeviceType.DeviceDelete : cli_bootp.bootpDeviceType.DeviceEdit;
            if (bootpServer != null)
                bootpServer.UpdateDevice(data);
        }

        /// <summary>
        /// After entries were deleted or a list was loaded, the BOOTP server keeps exactly the
        /// manager's entries.
        /// </summary>
        public static void DeleteCliBootp(DeviceManager dm)
        {
            if (bootpServer != null)
                bootpServer.SetDevices(dm.BootpEntries);
        }

        /// <summary>
        /// Starts the BOOTP server on its port with the manager's entries; a request from an
        /// unknown MAC adds a device with an empty entry to the BOOTP pane.
        /// </summary>
        private void StartBootp()
        {
            try
            {
                bootpServer = new cli_bootp.bootp(Properties.Settings.Default.BootpPort);
                // The server gets the current entries before any request event is handled.
                bootpServer.SetDevices(dm.BootpEntries);
                bootpServer.bootpEvent += delegate (object sender, cli_bootp.bootpEventArgs e)
                {
                    TalnoRex.Log.DoLog(LogSource.Bootp, LogType.LogInfo, e.bootpType.ToString(), e.devData.scEthAdr + " " + e.devData.scIpAdr, new LogKey());
                    if (e.bootpType == cli_bootp.bootpMsgType.EthAddr)
                        dm.DelegateQueue.BeginInvoke<string, string>(delegate (string mac, string unused) { dm.AddBootpDevice(mac); }, e.devData.scEthAdr, "");
                };
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                TalnoRex.Log.DoLog(LogSource.Bootp, LogType.LogError, "BOOTP server not started", ex.Message, new LogKey());
            }
        }

        /// <summary>
        /// Opens the BOOTP entry of the selected device; a device without one gets one with its
        /// MAC and address, kept only if the dialog ends with OK.
        /// </summary>
        private void OpenBootpEntry(UINetworkDevice nd)
        {
            // Remembers whether the entry was made here, so Cancel removes only an entry made for
            // this dialog.
            bool added = nd.Device.BootpDeviceObjectExtention == null;
            if (added)
                nd.Device.BootpDeviceObjectExtention = new BootpDeviceObject { Mac = nd.MacAddress, IpAddress = nd.IPAddress, NetMask = nd.SubnetMask, DeviceName = nd.DeviceName };
            IsBootpDlgOpen = true;
            // The dialog's third argument is true when the device has no managed extension.
            if (new cBootpCf(nd, dm, nd.Device.ManagedDeviceObjectExtention == null).ShowDialog(this) == DialogResult.OK)
            {
                UpdateCliBootp(nd.Device.BootpDeviceObjectExtention, false);
                dm.NotifyDelete();
            }
            else if (added)
                nd.Device.BootpDeviceObjectExtention = null;
            IsBootpDlgOpen = false;
        }

        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            // Traces, syslog and discovery stop before the servers are disposed. bootpServer then
            // becomes null, so the static BOOTP helpers do nothing afterwards.
            TraceWindowHdl.CloseAllServices();
            // Closing the syslog panel lets go of its event logs.
            dimeSyslog.Close();
            DiscoveryInstance.Discovery.Stop();
            if (tftp != null)
                tftp.Dispose();
            if (bootpServer != null)
                bootpServer.Dispose();
            bootpServer = null;
        }
    }
}
