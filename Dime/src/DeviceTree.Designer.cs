namespace Dime
{
    partial class DeviceTree
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // Mono's ContextMenuStrip(IContainer) leaves the menu out of the container; its
                // text box would be finalized after the display connection has closed.
                configDeviceProp.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceTree));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.rblocation = new System.Windows.Forms.RadioButton();
            this.rbCompany = new System.Windows.Forms.RadioButton();
            this.configDeviceProp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.compLoc = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.configDeviceProp.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.HideSelection = false;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            this.treeView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TreeViewHandleClick);
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            // The image list pictures are not in the tree: blank placeholders stand in for them.
            while (this.imageList1.Images.Count < 10) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "open16.gif");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            // 
            // rblocation
            // 
            resources.ApplyResources(this.rblocation, "rblocation");
            this.rblocation.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.rblocation.Name = "rblocation";
            this.rblocation.UseVisualStyleBackColor = true;
            this.rblocation.CheckedChanged += new System.EventHandler(this.rblocation_CheckedChanged);
            // 
            // rbCompany
            // 
            resources.ApplyResources(this.rbCompany, "rbCompany");
            this.rbCompany.Checked = true;
            this.rbCompany.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.rbCompany.Name = "rbCompany";
            this.rbCompany.TabStop = true;
            this.rbCompany.UseVisualStyleBackColor = true;
            this.rbCompany.CheckedChanged += new System.EventHandler(this.rbCompany_CheckedChanged);
            // 
            // configDeviceProp
            // 
            this.configDeviceProp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compLoc,
            this.toolStripSeparator1,
            this.newItem,
            this.editItem,
            this.deleteItem});
            this.configDeviceProp.Name = "contextMenuStrip1";
            resources.ApplyResources(this.configDeviceProp, "configDeviceProp");
            // 
            // compLoc
            // 
            resources.ApplyResources(this.compLoc, "compLoc");
            this.compLoc.Name = "compLoc";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // newItem
            // 
            resources.ApplyResources(this.newItem, "newItem");
            this.newItem.Name = "newItem";
            this.newItem.Click += new System.EventHandler(this.newItem_Click);
            // 
            // editItem
            // 
            this.editItem.Name = "editItem";
            resources.ApplyResources(this.editItem, "editItem");
            this.editItem.Click += new System.EventHandler(this.editItem_Click);
            // 
            // deleteItem
            // 
            resources.ApplyResources(this.deleteItem, "deleteItem");
            this.deleteItem.Name = "deleteItem";
            this.deleteItem.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 1000;
            this.updateTimer.Tick += new System.EventHandler(this.udpateTimer_Tick);
            // 
            // DeviceTree
            // 
            resources.ApplyResources(this, "$this");
            this.CloseButton = false;
            this.ContextMenuStrip = this.configDeviceProp;
            this.Controls.Add(this.rbCompany);
            this.Controls.Add(this.rblocation);
            this.Controls.Add(this.treeView1);
            this.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceTree";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.configDeviceProp.ResumeLayout(false);
            this.configDeviceProp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.RadioButton rblocation;
        private System.Windows.Forms.RadioButton rbCompany;
        private System.Windows.Forms.ContextMenuStrip configDeviceProp;
        private System.Windows.Forms.ToolStripTextBox compLoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem newItem;
        private System.Windows.Forms.ToolStripMenuItem editItem;
        private System.Windows.Forms.ToolStripMenuItem deleteItem;
        private System.Windows.Forms.Timer updateTimer;
    }
}
