/*
 * Shows a configured firmware folder as a folder tree beside a detail list of the files in the
 * selected folder, and keeps both current through two file system watchers. PopulateTreeView
 * builds the tree, selects its root and calls PopulateListView, which reads each file's image data
 * and fills the type, Boss version and date columns. The first watcher rebuilds the whole tree on
 * folder changes; the second refills the list when the shown folder changes. Every node's Tag
 * holds its DirectoryInfo, and currentNodeSelected is shared by list filling, dragging and the
 * Explorer menu. A single left click on a file that passes the Fwr check starts a copy drag of a
 * tagged path string.
 */
namespace Dime
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    public class FirmwarePanel : ToolWindow
    {
        private IContainer components;
        private SplitContainer splitContainer1;
        private TreeView treeView1;
        private ListView listView1;
        private ImageList imageList1;
        private ColumnHeader headerName;
        private ColumnHeader headerType;
        private ColumnHeader headerCreated;
        private Label label1;
        private FileSystemWatcher fileSystemWatcher1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem explorerToolStripMenuItem;
        private ColumnHeader headerBossVersion;
        private FileSystemWatcher fileSystemWatcher2;
        private ContextMenuStrip docMenu;
        /// <summary>
        /// Node whose Tag DirectoryInfo the list shows; it is set to the root on every tree rebuild
        /// and to any clicked node, and is read by PopulateListView, the drag start and the
        /// Explorer menu.
        /// </summary>
        private TreeNode currentNodeSelected;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwarePanel));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.headerName = new System.Windows.Forms.ColumnHeader();
            this.headerType = new System.Windows.Forms.ColumnHeader();
            this.headerBossVersion = new System.Windows.Forms.ColumnHeader();
            this.headerCreated = new System.Windows.Forms.ColumnHeader();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.explorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSystemWatcher2 = new System.IO.FileSystemWatcher();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listView1);
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            // The image list pictures are not in the tree: blank placeholders stand in for them.
            while (this.imageList1.Images.Count < 2) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.ico");
            this.imageList1.Images.SetKeyName(1, "Document.ico");
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerName,
            this.headerType,
            this.headerBossVersion,
            this.headerCreated});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // headerName
            // 
            resources.ApplyResources(this.headerName, "headerName");
            // 
            // headerType
            // 
            resources.ApplyResources(this.headerType, "headerType");
            // 
            // headerBossVersion
            // 
            resources.ApplyResources(this.headerBossVersion, "headerBossVersion");
            // 
            // headerCreated
            // 
            resources.ApplyResources(this.headerCreated, "headerCreated");
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.IncludeSubdirectories = true;
            this.fileSystemWatcher1.NotifyFilter = System.IO.NotifyFilters.DirectoryName;
            this.fileSystemWatcher1.SynchronizingObject = this;
            this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.explorerToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // explorerToolStripMenuItem
            // 
            this.explorerToolStripMenuItem.Name = "explorerToolStripMenuItem";
            resources.ApplyResources(this.explorerToolStripMenuItem, "explorerToolStripMenuItem");
            this.explorerToolStripMenuItem.Click += new System.EventHandler(this.explorerToolStripMenuItem_Click);
            // 
            // fileSystemWatcher2
            // 
            this.fileSystemWatcher2.SynchronizingObject = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "FirmwarePanel";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher2)).EndInit();
            this.ResumeLayout(false);

        }

        public FirmwarePanel()
        {
            // InitializeComponent must run first, because InitializePanel fills and wires controls
            // it creates.
            InitializeComponent();
            InitializePanel();
        }

        private void InitializePanel()
        {
            // Fills the tree at construction, which also sets and enables the first watcher's path
            // when the folder exists.
            UpdateView();
            treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView1_NodeMouseClick);

            listView1.MouseDown += new MouseEventHandler(listView1_OnMouseDown);
            listView1.DragDrop += new DragEventHandler(listView1_OnDragDrop);
            listView1.DragEnter += new DragEventHandler(listView1_OnDragEnter);
            listView1.DragLeave += new EventHandler(listView1_OnDragLeave);

            this.FormClosing += new FormClosingEventHandler(FirmwarePanel_FormClosing);

            // Create, Delete and Rename events reach the same rebuild as Change, so any folder
            // change below the root refreshes the tree.
            fileSystemWatcher1.Changed += new FileSystemEventHandler(fileSystemWatcher1_Changed);
            fileSystemWatcher1.Created += new FileSystemEventHandler(fileSystemWatcher1_Changed);
            fileSystemWatcher1.Deleted += new FileSystemEventHandler(fileSystemWatcher1_Changed);
            fileSystemWatcher1.Renamed += new RenamedEventHandler(fileSystemWatcher1_Renamed);

            // The second watcher watches the folder shown in the list; its path is set only by
            // PopulateListView.
            fileSystemWatcher2.Changed += new FileSystemEventHandler(fileSystemWatcher2_Changed);
            fileSystemWatcher2.Created += new FileSystemEventHandler(fileSystemWatcher2_Changed);
            fileSystemWatcher2.Deleted += new FileSystemEventHandler(fileSystemWatcher2_Changed);
            fileSystemWatcher2.Renamed += new RenamedEventHandler(fileSystemWatcher2_Renamed);
        }

        void FirmwarePanel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops both watchers so no refresh reaches the panel's controls while it is closing.
            this.fileSystemWatcher1.EnableRaisingEvents = false;
            this.fileSystemWatcher2.EnableRaisingEvents = false;
        }

        public void UpdateView()
        {
            // Rebuilding from scratch drops the user's selection and expansion; the root becomes
            // selected again.
            this.treeView1.Nodes.Clear();
            PopulateTreeView();
        }

        private void PopulateTreeView()
        {
            String fwFilePath = Dime.Properties.Settings.Default.FirmwareFileDirectory;
            DirectoryInfo topDirectory = new DirectoryInfo(fwFilePath);
            // A missing folder is created; if that fails the exception is only traced, and the
            // tree stays empty with the first watcher not re-armed.
            if (!topDirectory.Exists)
            {
                try
                {
                    topDirectory.Create();
                    // A fresh DirectoryInfo is made because the earlier instance's cached Exists
                    // stays false after Create.
                    topDirectory = new DirectoryInfo(fwFilePath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
            if (topDirectory.Exists)
            {
                fileSystemWatcher1.Path = fwFilePath;
                fileSystemWatcher1.EnableRaisingEvents = true;
                TreeNode rootNode = new TreeNode(topDirectory.Name);
                rootNode.Tag = topDirectory;
                rootNode.ContextMenuStrip = contextMenuStrip1;
                // Subfolders are read before the root is added to the tree, so it appears
                // complete.
                GetDirectories(topDirectory.GetDirectories(), rootNode);
                this.treeView1.Nodes.Add(rootNode);
                currentNodeSelected = rootNode;
                PopulateListView();
            }
        }

        /// <summary>
        /// Builds the whole folder tree eagerly and recursively. A folder that cannot be read is
        /// shown without subfolders.
        /// </summary>
        private void GetDirectories(DirectoryInfo[] subDirs,
        TreeNode nodeToAddTo)
        {
            foreach (DirectoryInfo subDir in subDirs)
            {
                // Image index 0 is the folder icon in imageList1; file items in the list use index
                // 1.
                TreeNode aNode = new TreeNode(subDir.Name, 0, 0);
                aNode.Tag = subDir;
                aNode.ImageKey = "folder";
                DirectoryInfo[] subSubDirs = new DirectoryInfo[0];
                try
                {
                    subSubDirs = subDir.GetDirectories();
                }
                catch (UnauthorizedAccessException)
                {
                }
                if (subSubDirs.Length != 0)
                {
                    GetDirectories(subSubDirs, aNode);
                }

                aNode.ContextMenuStrip = this.contextMenuStrip1;

                nodeToAddTo.Nodes.Add(aNode);
            }                           
        }

        private void listView1_OnMouseDown(object sender, MouseEventArgs e)
        {
            // Double clicks and other buttons are ignored so they do not start a drag.
            if ((e.Button == MouseButtons.Left) && (e.Clicks == 1))
            {
                // Retrieve the ListView control that was clicked.
                ListView sourceListView = (ListView)sender;
                ListViewItem clickedItem = sourceListView.GetItemAt(e.X, e.Y);
                if (clickedItem != null)
                {
                    DirectoryInfo directory = (DirectoryInfo)currentNodeSelected.Tag;
                    String fwDir = directory.FullName;
                    // The file path is rebuilt from the selected folder and the item text, since
                    // items store only the file name.
                    string fileName = fwDir + Path.DirectorySeparatorChar + clickedItem.Text;
                    if (DimeApplication.fwrFile.IsFwrFile(fileName))
                    {
                        // Used in drag/drop, starts the drag event
                        string obj = "FWR" + "|" + fileName;

                        // DoDragDrop returns only once the drag ends.
                        DoDragDrop(obj, DragDropEffects.Copy);
                    }
                }
            }
        }

        private void listView1_OnDragDrop(object sender, DragEventArgs e)
        {
            // Drops on the list itself are accepted as copies with no further action.
            e.Effect = DragDropEffects.Copy;

        }

        private void listView1_OnDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void listView1_OnDragLeave(object sender, EventArgs e)
        {

        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            currentNodeSelected = e.Node;
            PopulateListView();

        }

        /// <summary>
        /// Fills the list from currentNodeSelected; the second watcher is disabled first so events
        /// from the old folder cannot refill the list during the rebuild.
        /// </summary>
        private void PopulateListView()
        {
            this.fileSystemWatcher2.EnableRaisingEvents = false;
            if (currentNodeSelected != null)
            {
                this.listView1.Items.Clear();
                DirectoryInfo directory = (DirectoryInfo)currentNodeSelected.Tag;
                // Only files directly in the folder are listed, not those in subfolders.
                FileInfo[] files = directory.GetFiles();
                ListViewItem item = null;
                ListViewItem.ListViewSubItem[] subItems;

                foreach (FileInfo file in files)
                {
                    item = new ListViewItem(file.Name, 1);
                    string type = Translations.StringTable.GetString("File");
                    string bossVersion = string.Empty;
                    RALSABEXDimeUtil.Managed_Util util = new RALSABEXDimeUtil.Managed_Util();
                    // Each file is probed through the util; an empty reply leaves the type as the
                    // translated word File and the Boss version blank.
                    string xmlResponse = util.GetImageFileData(file.DirectoryName + Path.DirectorySeparatorChar + file.Name);
                    if (!string.IsNullOrEmpty(xmlResponse))
                    {
                        List<BlupInfo> info = BlupInfo.ParseXmlResponse(xmlResponse);
                        if (info != null && info.Count > 0)
                        {
                            // The tooltip starts with the first entry's type and box, then one
                            // line per component; the Boss line gets two tabs and its version also
                            // fills the Boss column.
                            string tooltip = String.Format("{0}\t{1}\n\r", info[0].type, info[0].box);
                            type = info[0].type;
                            foreach (BlupInfo.BlupComponentInfo blop in info[0].blupComponents)
                            {
                                if (blop.name == "Boss")
                                {
                                    bossVersion = blop.version;
                                    tooltip += String.Format("{0}\t\t{1}\n\r", blop.name, blop.version);
                                }
                                else
                                    tooltip
                                        += String.Format("{0}\t{1}\n\r", blop.name, blop.version);
                            }
                            item.ToolTipText = tooltip;
                        }
                    }

                    // Sub-items follow the column order after the name: type, Boss version, then
                    // the last-write date in short form under the Created column.
                    subItems =
                        new ListViewItem.ListViewSubItem[] {
                        new ListViewItem.ListViewSubItem(item, type),
                        new ListViewItem.ListViewSubItem(item, bossVersion),
                        new ListViewItem.ListViewSubItem(item, file.LastWriteTime.ToShortDateString())};
                    item.SubItems.AddRange(subItems);
                    this.listView1.Items.Add(item);
                }
                // Columns are sized to their headers, not to their contents.
                this.listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                this.fileSystemWatcher2.Path = directory.FullName;
                // Re-armed on the folder just listed, so later changes there refill the list.
                this.fileSystemWatcher2.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// SynchronizingObject is the panel, so watcher events run on the UI thread and may touch
        /// controls.
        /// </summary>
        private void fileSystemWatcher1_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            this.UpdateView();
        }

        private void fileSystemWatcher1_Renamed(object sender, System.IO.RenamedEventArgs e)
        {
            this.UpdateView();
        }

        private void fileSystemWatcher2_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            this.PopulateListView();
        }

        private void fileSystemWatcher2_Renamed(object sender, System.IO.RenamedEventArgs e)
        {
            this.PopulateListView();
        }

        private void explorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the selected folder through the shell's open verb, which shows it in a file
            // window.
            Process on = new Process();
            DirectoryInfo directory = (DirectoryInfo)currentNodeSelected.Tag;
            string dir = directory.FullName;
            try
            {
                on.StartInfo.FileName = dir;
                on.StartInfo.Verb = "open";
                on.StartInfo.UseShellExecute = true;
                on.StartInfo.CreateNoWindow = false;
                on.Start();
            }
            catch (Win32Exception excep)
            {
                // Native code 2 is file not found and 5 is access denied; both are only traced,
                // and any other code is dropped without a message.
                if (excep.NativeErrorCode == 2)
                {
                    Trace.WriteLine(excep.Message + ". Check the path.");
                }
                else if (excep.NativeErrorCode == 5)
                {
                    Trace.WriteLine(excep.Message + ". Access Denied.");
                }
            }
            on.Dispose();
        }

    }
}
