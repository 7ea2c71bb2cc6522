/*
 * Shows the devices as a docked tree under one "_All_Devices_" root, grouped by company or by
 * location according to the two radio buttons. updateTreeView adds or refreshes nodes from the
 * DeviceManager lists, is throttled through lastOutTime and updateTimer, and matches nodes by
 * Name. It never removes nodes, so Clear_TreeView, which drops every node and rebuilds from a new
 * root, is how mode switches and deletions reach the tree. Selecting a node turns its path into a
 * four-part filter, re-sorts the devices and sends the node's display name through the
 * NewTabNameEvent handler. In company mode, first-level nodes take a right-click menu for adding,
 * editing and deleting companies, and accept dropped devices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

using DeviceManagement;
using System.Timers;
using Dime.Dialogs;
using Dime.Properties;
using Utilities;
using Translations;

namespace Dime
{
    public partial class DeviceTree : ToolWindow
    {
        #region devicetree attributes

        /// <summary>
        /// Root node that every AddNodeLevel method goes through, so it must point at the root
        /// currently in the tree; Clear_TreeView reassigns it after building a new root.
        /// </summary>
        private TreeNode all = null;
        private DeviceManager dm = null;
        /// <summary>
        /// Holds "company" or "location" and is also passed to SortAllDevices; with any other value
        /// updateTreeView adds nothing below the root.
        /// </summary>
        private string filterCirteria { get; set; }
        /// <summary>
        /// Name of the company node opened for editing; set back to "" on delete and on the switch
        /// to location mode.
        /// </summary>
        private string oldNode { get; set; }
        private string filter_old_level1;
        private string filter_old_level2;
        private string filter_old_level3;
        private string filter_old_level4;

        /// <summary>
        /// Time of the last refresh that went through; it starts at DateTime.MinValue, so the first
        /// updateTreeView call always passes the throttle.
        /// </summary>
        private DateTime lastOutTime;
        /// <summary>
        /// Die zuletzt vor dem treeview.clear selektierte Node
        /// </summary>        
        private String lastSelectedNode;
        /// <summary>
        /// Overwrites all four filter_old_level fields with the device's level strings.
        /// </summary>
        public void CopyNewToOld(UINetworkDevice device)
        {
            filter_old_level1 = device.level1;
            filter_old_level2 = device.level2;
            filter_old_level3 = device.level3;
            filter_old_level4 = device.level4;
        }
        #endregion

        #region the newtabhandler
        /// <summary>
        /// Receives the display name of the selected node; it stays null until SetNewTabEventH is
        /// called, and every Invoke checks it first.
        /// </summary>
        private NewTabNameEvent ntneEvent = null;
        public void SetNewTabEventH(NewTabNameEvent newTabEvent)
        {
            this.ntneEvent = newTabEvent;
        }
        #endregion


        /// <summary>
        /// creates the DeviceList as a TreeView
        /// </summary>
        /// 
        public DeviceTree(DeviceManager _dm): base()
        {
            // Must run first, since it creates treeView1, the radio buttons and updateTimer that
            // the lines below use.
            InitializeComponent();
            this.filterCirteria = "company";
            this.rbCompany.Checked = true;
            this.dm = _dm;
            UpdateTreeEvent treeUpdateEvent = new UpdateTreeEvent(updateTreeView);
            treeView1.Sort();
            
            treeView1.MouseClick +=new MouseEventHandler(TreeViewHandleClick);
            // The root has to exist before the lookup by its Name key below, and before
            // updateTreeView adds children under it.
            createRootNode("_All_Devices_", false, false);           
            // Replaces the company menu with an empty one, so a right click shows nothing until
            // TreeViewHandleClick picks the menu for the clicked node.
            this.ContextMenuStrip = new ContextMenuStrip();
            all = treeView1.Nodes["_All_Devices_"];
            // Not skipped by the throttle even without quickstart, because lastOutTime still holds
            // its starting value.
            updateTreeView(false);            
            treeView1.SelectedNode = all;
            // translateTab reads treeView1.SelectedNode, so the selection made on the line above
            // has to come first.
            if (ntneEvent != null)
                ntneEvent.Invoke(translateTab(treeView1.SelectedNode.Name));
            this.updateTimer.Start();
        }

        /// <summary>
        /// Picks the context menu for the next right click and, for any click on the selected node,
        /// sends its display name to the tab handler.
        /// </summary>
        private void TreeViewHandleClick(object sender, MouseEventArgs e)
        {
            // In location mode every click leaves an empty menu, so companies can only be changed
            // while grouping by company.
            if (this.rbCompany.Checked == true)
            {
                //create context menu item depending on which node is right clicked
                if (e.Button == MouseButtons.Right && e.Clicks == 1 && this.treeView1.SelectedNode != null)
                {
                    TreeView tview = (TreeView)sender;
                    // The right clicked node becomes the selection before the menu is chosen, so
                    // edit and delete act on the clicked node and not on the earlier one. A click
                    // below the items keeps the selection and gets no menu.
                    TreeNode hitNode = tview.HitTest(e.X, e.Y).Node;
                    if (hitNode != null)
                        treeView1.SelectedNode = hitNode;
                    if (hitNode != null && treeView1.SelectedNode.Name != "_All_Devices_")
                    {
                        TreeNode nodeToEdit = this.treeView1.SelectedNode;

                        // Only direct children of the root, which are companies in this mode, get
                        // the company menu; deeper nodes get an empty one. compLoc shows the
                        // node's Text, so it carries the count suffix, for example "Lab (3)".
                        if (nodeToEdit != null && nodeToEdit.Parent.Name=="_All_Devices_")
                        {
                            this.ContextMenuStrip = configDeviceProp;
                            compLoc.Text = nodeToEdit.Text;
                            configDeviceProp.Show();
                        }
                        else
                        {
                            this.ContextMenuStrip = new ContextMenuStrip();
                        }
                    }
                    else
                    {
                        this.ContextMenuStrip = new ContextMenuStrip();
                    }
                }
            }
            else
            {
                this.ContextMenuStrip = new ContextMenuStrip();
            }
            
            // HitTest returns no node when the click lands on empty space below the items. The
            // tab name is only sent when the clicked node is the selected one.
            TreeNode clickedNode = ((TreeView)sender).HitTest(e.X, e.Y).Node;
            string nodeName = clickedNode == null ? null : clickedNode.Name;
            // A left click that lands on a node only selects it, so AfterSelect has already sent
            // the name; this repeats it for clicks on the node that was already selected.
            if (ntneEvent != null && nodeName != null && this.treeView1.SelectedNode.Name == nodeName)
            {
                ntneEvent.Invoke(translateTab(nodeName));
            }
        }

        /// <summary>
        /// creates the root node/tag at the top of the devicetree
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ping"></param>
        /// <param name="easprequest"></param>
        private void createRootNode(string key, bool ping, bool easprequest)
        {
            // The constructor sets Text and both image indexes to 1; ImageIndex then becomes 2
            // while SelectedImageIndex stays 1. Text is the translation, or the key when
            // StringTable has none, while Name keeps the untranslated key that all lookups use.
            TreeNode allNode = new TreeNode(key, 1, 1);
            allNode.Text = Translations.StringTable.GetStringOtherwiseId(key);
            allNode.Name = key;
            allNode.ImageIndex = 2;
            this.treeView1.Nodes.Add(allNode);
        }

        /// <summary>
        /// Selects the node with the given name within the first four levels
        /// </summary>
        /// <param name="name"></param>
        public void expandCurrentNode(string name)
        {
            // Searches depth first below the root and selects the first node whose Name matches;
            // with no match the selection is left as it was.
            foreach (TreeNode level1 in this.all.Nodes)
            {
                if (level1.Name == name)
                {
                    this.treeView1.SelectedNode = level1;
                    return;
                }
                foreach (TreeNode level2 in level1.Nodes)
                {
                    if (level2.Name == name)
                    {
                        this.treeView1.SelectedNode = level2;
                        return;
                    }
                    foreach (TreeNode level3 in level2.Nodes)
                    {
                        if (level3.Name == name)
                        {
                            this.treeView1.SelectedNode = level3;
                            return;
                        }
                        foreach (TreeNode level4 in level3.Nodes)
                        {
                            if (level4.Name == name)
                            {
                                this.treeView1.SelectedNode = level4;
                                return;
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Rebuilds or refreshes the tree unless the last refresh was too recent. In that case it
        /// restarts updateTimer at one second, and the tick calls back with quickstart set.
        /// Example: a refresh at t=0, then a call without quickstart at t=400 ms gives diff 400
        /// &lt;= 1000, so it returns; the tick at about t=1400 runs with quickstart, 1400 &gt; 0,
        /// and refreshes.
        /// </summary>
        public void updateTreeView(bool quickstart)
        {
            if (this.treeView1 == null)
                return;

            TimeSpan diff = DateTime.Now - lastOutTime;
            int millis = 1000;
            // With quickstart a call is skipped only when DateTime.Now has not moved since the
            // last refresh.
            if (quickstart )
                millis = 0;

            if (diff.TotalMilliseconds <= millis)
            {
                this.updateTimer.Interval =1000;
                this.updateTimer.Start();
                return;
            }

            // Stopped while the refresh runs; only a throttled call starts it again, so after a
            // refresh the timer stays idle until a call comes in too soon.
            this.updateTimer.Stop();

            lastOutTime = DateTime.Now;
            // BeginUpdate holds painting until the EndUpdate at the end, so the many node edits
            // below redraw once.
            treeView1.BeginUpdate();

            //Every companyname maybe in conflick with a devicename....
            //So the order of using this method is important
            if (this.filterCirteria == "company")
            {
                // Companies are added first, so a company with no devices still gets its node,
                // coloured by the company's own flags. Each of its devices then gets the company's
                // easpRequest and pingCmp.
                foreach (KeyValuePair<string, CompanyInfo> kvp in dm.GetAllCmpDic())
                {
                    AddNodeLevel1(kvp.Value.cmpName, kvp.Value.pingCmp, kvp.Value.easpRequest);
                    foreach (NetworkDeviceObject ndo in kvp.Value.GetNDeviceList())
                    {
                        if (ndo != null)
                        {
                            ndo.EaspRequest = kvp.Value.easpRequest;
                            ndo.PingDevice = kvp.Value.pingCmp;
                        }
                    }
                }
            }
            // Nodes are only added or refreshed here, never removed; a node whose devices are gone
            // stays until Clear_TreeView rebuilds the tree.
            foreach (UINetworkDevice nd in (dm.DevicesAll))
            {
                // ------ CreateListByCompanies ------
                if (this.filterCirteria == "company")
                {
                    AddNodeLevel1(nd.level1, nd.PingDevice, nd.EaspRequest);
                    AddNodeLevel2(nd.level1, nd.level2, 2, nd.PingDevice, nd.EaspRequest);
                    // A level2 of "Unknown" gets no third-level child, so those devices stop at
                    // the second level.
                    if (nd.level2 != "Unknown")
                    {
                        AddNodeLevel3(nd.level1, nd.level2, nd.level3, 2, nd.PingDevice, nd.EaspRequest);
                    }
                }
                else if (this.filterCirteria == "location")
                // ------ CreateListByLocation ------
                {
                    // Devices with an empty Location_Gui go under one "_Location_Unknown"
                    // first-level node; the rest are grouped by LocationSplit.
                    if (nd.Location_Gui == "")
                    {
                        AddNodeLevel1("_Location_Unknown", nd.PingDevice, nd.EaspRequest);
                        AddNodeLevel2("_Location_Unknown", nd.level2, 2, nd.PingDevice, nd.EaspRequest);
                        if (nd.level2 != "Unknown")
                        {
                            AddNodeLevel3("_Location_Unknown", nd.level2, nd.level3, 2, nd.PingDevice, nd.EaspRequest);
                        }
                    }
                    else
                    {
                        AddNodeLevel1(nd.LocationSplit, nd.PingDevice, nd.EaspRequest);
                        AddNodeLevel2(nd.LocationSplit, nd.level2, 2, nd.PingDevice, nd.EaspRequest);
                        if (nd.level2 != "Unknown")
                        {
                            AddNodeLevel3(nd.LocationSplit, nd.level2, nd.level3, 2, nd.PingDevice, nd.EaspRequest);
                        }
                    }
                }
            }
            // The root is expanded once it has children, so the first level is visible after each
            // refresh.
            if (all.Nodes.Count > 0)
                if (!this.all.IsExpanded)
                    this.all.Expand();

            treeView1.EndUpdate();
        }


        /// <summary>
        /// adds or refreshes a node on the first level below the root
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ping"></param>
        /// <param name="easprequest"></param>
        private void AddNodeLevel1(string key, bool ping, bool easprequest)
        {
            if (this.all.Nodes == null) { return; }
            // Nodes are matched by Name, the untranslated key; translated Text is never used for
            // lookups.
            if (this.all.Nodes.ContainsKey(key) == false)
            {
                TreeNode level1 = new TreeNode(key, 1, 1);
                level1.Text = Translations.StringTable.GetStringOtherwiseId(key);
                level1.Name = key;

                if (rbCompany.Checked)
                {
                    level1 = SetColorNode(level1, ping, easprequest);
                    // In company mode the company's device count is appended, for example "Lab"
                    // with three devices reads "Lab (3)".
                    if (dm.GetCompanyInfoWithName(key) != null)
                        level1.Text += " ("+ dm.GetCompanyInfoWithName(key).GetCountNDev() + ")";
                } 
                level1.ImageIndex = 2;
                this.all.Nodes.Add(level1);
            }
            else
            {
                // Find with false searches only the root's direct children, so a deeper node with
                // the same Name is not touched.
                TreeNode[] tnChildren = this.all.Nodes.Find(key, false);
                if (tnChildren.Length > 0)
                {//set layout of node
                    // Text is reset to the bare translation before the count is added again, so
                    // repeated refreshes give "Lab (3)" and not "Lab (3) (3)".
                    tnChildren[0].Text = Translations.StringTable.GetStringOtherwiseId(key);
                    tnChildren[0].Name = key;
                    

                    if (rbCompany.Checked)
                    {
                        tnChildren[0] = SetColorNode(tnChildren[0], ping, easprequest);
                        if (dm.GetCompanyInfoWithName(key) != null)
                            tnChildren[0].Text += " (" + dm.GetCompanyInfoWithName(key).GetCountNDev() + ")";
                    }
                }
            }
        }

        private TreeNode SetColorNode(TreeNode level, bool ping, bool easprequest)
        {
            // Ping and easpRequest both true gives black; easpRequest false gives gray whatever
            // ping is; ping false with easpRequest true leaves the current colour as it is.
            if (ping == true && easprequest != false)
            {
                level.ForeColor = System.Drawing.Color.Black;
            }
            else if (easprequest == false)
            {
                level.ForeColor = System.Drawing.Color.Gray;
            }
            return level;
        }

        /// <summary>
        /// adds or refreshes a node on the second level
        /// </summary>
        /// <param name="keyl1"></param>
        /// <param name="keyl2"></param>
        private bool AddNodeLevel2(string keyl1, string keyl2, int imageIdx, bool ping, bool easprequest)
        {
            if (this.all.Nodes == null) { return false; }
            // A second-level node is only added under an existing first-level node; the method
            // returns false only when it refreshed a node that was already there.
            if (this.all.Nodes.ContainsKey(keyl1))
            {
                if (this.all.Nodes[keyl1].Nodes.ContainsKey(keyl2))
                {
                    TreeNode[] tnChildren = this.all.Nodes[keyl1].Nodes.Find(keyl2, false);
                    tnChildren[0].Text = Translations.StringTable.GetStringOtherwiseId(keyl2);
                    tnChildren[0].Name = keyl2;                    
                    return false;
                }
                else
                {
                    TreeNode level2 = new TreeNode(keyl2, 1, 1);
                    level2.Text = Translations.StringTable.GetStringOtherwiseId(keyl2);
                    level2.Name = keyl2;
                    level2.ImageIndex = imageIdx;
                    this.all.Nodes[keyl1].Nodes.Add(level2);
                }
            }
            return true;
        }

        /// <summary>
        /// adds or refreshes a node on the third level
        /// </summary>
        /// <param name="keyl1"></param>
        /// <param name="keyl2"></param>
        /// <param name="keyl3"></param>
        private bool AddNodeLevel3(string keyl1, string keyl2, string keyl3, int imageIdx, bool ping, bool easprequest)
        {
            // Both parents must already exist; otherwise nothing is added and the method returns
            // true.
            if (this.all.Nodes.ContainsKey(keyl1) && this.all.Nodes[keyl1].Nodes.ContainsKey(keyl2))
            {
                if (this.all.Nodes[keyl1].Nodes[keyl2].Nodes.ContainsKey(keyl3))
                {
                    TreeNode[] tnChildren = this.all.Nodes[keyl1].Nodes[keyl2].Nodes.Find(keyl3, false);
                    tnChildren[0].Text = Translations.StringTable.GetStringOtherwiseId(keyl3);
                    tnChildren[0].Name = keyl3;
                    return false;
                }
                else
                {
                    TreeNode level3 = new TreeNode(keyl3, 1, 1);
                    level3.Text = Translations.StringTable.GetStringOtherwiseId(keyl3);
                    level3.Name = keyl3;
                    level3.ImageIndex = imageIdx;
                    this.all.Nodes[keyl1].Nodes[keyl2].Nodes.Add(level3);
                }
            }
            return true;
        }

        /// <summary>
        /// Checks parents mirorring setting
        /// passes it on again for automatic 
        /// mirroring.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRightToLeftLayoutChanged(EventArgs e)
        {
            // Copies the window's mirroring setting onto the tree so both lay out the same way.
            this.treeView1.RightToLeftLayout = this.RightToLeftLayout;
        }


        //Select sth. in treeview
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            //get level of node
            //get parents of node
            //satisfy filter		
            int level = 0;
            int hierarch = 0;
            TreeNode tn = null;
            level = e.Node.Level;
            if (e.Node == null) { return; }
            String[] tempArray = new string[4];
            tn = e.Node;
            // Walks up from the selected node and fills the slot of each level with that
            // ancestor's Name, leaving deeper slots empty. Example: root, "Lab", "Routers" at
            // level 2 gives "_All_Devices_", "Lab", "Routers", "".
            for (hierarch = 3; hierarch >= 0; hierarch--)
            {
                if ((tn != null) && (hierarch <= level))
                {
                    tempArray[hierarch] = tn.Name;
                    tn = tn.Parent;
                }
                else
                {
                    tempArray[hierarch] = "";
                }
            }
            // The filter is set before sorting, so SortAllDevices works with the new path and the
            // current grouping.
            dm.filter.set_all_filter(tempArray[0], tempArray[1], tempArray[2], tempArray[3]);
            dm.SortAllDevices(this.filterCirteria);
            if (ntneEvent != null)
                ntneEvent.Invoke(translateTab(treeView1.SelectedNode.Name));
        }


        public void Clear_TreeView()
        {
            if (treeView1 != null)
            {
                // Taken before the filter is reset below, so it still holds the second level of
                // the last selection.
                lastSelectedNode = dm.filter.get_filter2();
                // Removes every node, including the root that all pointed to.
                treeView1.Nodes.Clear();

                if (dm.DevicesFilteredList.Count > 0)
                {
                    dm.DevicesFilteredList.Clear();
                }

                // Resets the filter to the bare root, matching the root selection made below.
                dm.filter.set_all_filter("_All_Devices_", "", "", "");
                // The root is rebuilt and all reassigned before updateTreeView, which adds every
                // node through all.
                this.createRootNode("_All_Devices_", false, false);
                all = treeView1.Nodes["_All_Devices_"];
                // Quickstart keeps the throttle from skipping this rebuild unless the last refresh
                // happened at the same DateTime.Now value.
                updateTreeView(true);
                treeView1.SelectedNode = this.all;
                if (ntneEvent != null)
                    ntneEvent.Invoke(translateTab(treeView1.SelectedNode.Name));
            }
        }

        /// <summary>
        /// Tests the selected node's Name, not the argument. For the root, the two unknown buckets,
        /// "Routers" and "Unknown" it returns the translation of name; otherwise name unchanged.
        /// </summary>
        private String translateTab(String name)
        {
            String retName = null;
            if (treeView1.SelectedNode.Name == "_Company_Unknown"
                || treeView1.SelectedNode.Name == "_Location_Unknown"
                || treeView1.SelectedNode.Name == "_All_Devices_")
                retName = Translations.StringTable.GetStringOtherwiseId(name);
            else if (treeView1.SelectedNode.Name == "Routers" || treeView1.SelectedNode.Name == "Unknown")
                retName = Translations.StringTable.GetStringOtherwiseId(name);
            else
                retName = name;
            return retName;
        }

        private void rbCompany_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking also raises CheckedChanged; this check keeps the rebuild to the button
            // that became checked, so one switch rebuilds once.
            if (rbCompany.Checked == true)
            {
                this.filterCirteria = "company";
                Clear_TreeView();
            }
        }

        private void rblocation_CheckedChanged(object sender, EventArgs e)
        {
            if (rblocation.Checked == true)
            {
                // Drops the company menu, which only applies in company mode.
                this.ContextMenuStrip = new ContextMenuStrip();
                this.oldNode = "";
                this.filterCirteria = "location";
                Clear_TreeView();
            }
        }

        /// <summary>
        /// Deletes the selected company and rebuilds the tree.
        /// </summary>
        private void deleteItem_Click(object sender, EventArgs e)
        {
            this.ContextMenuStrip = new ContextMenuStrip();
            if (treeView1.SelectedNode != null)
            {
                // Each device in DevicesFilteredList is moved to "_Company_Unknown" before the
                // company is removed by the node's Name.
                foreach (UINetworkDevice device in (dm.DevicesFilteredList))
                {
                    device.CompanyName = "_Company_Unknown";
                }
                dm.RemoveCmpByName(treeView1.SelectedNode.Name);
                treeView1.SelectedNode.Remove();
                oldNode = "";
            }

            // Runs even with nothing selected, so the tree is rebuilt either way.
            Clear_TreeView();
        }

        private void editItem_Click(object sender, EventArgs e)
        {
            this.ContextMenuStrip = new ContextMenuStrip();
            if (treeView1.SelectedNode != null)
            {
                // The Name, not the Text, so the count suffix does not reach the dialog or the
                // DeviceManager calls.
                oldNode = treeView1.SelectedNode.Name;
                CompanyConfigDialog ccd = new CompanyConfigDialog(oldNode, "edit", dm);
                ccd.ShowDialog();
                if (ccd.DialogResult == DialogResult.OK)
                {
                    // Both flags are set under oldNode, before chgCompanyName is called with the
                    // new name from the dialog.
                    dm.SetEaspCmpDev(oldNode, ccd._easpRequest);
                    dm.SetPingCmpDev(oldNode, ccd._pingDevice);
                    dm.chgCompanyName(oldNode, ccd.nodeName);
                    // The old node is removed by hand because updateTreeView never removes nodes;
                    // the refresh then adds the node under its new name.
                    treeView1.SelectedNode.Remove();                    
                    updateTreeView(true);
                    // Searches the whole tree and selects the first node with the new Name; if
                    // none is found the selection is left alone.
                    TreeNode[] tns = treeView1.Nodes.Find(ccd.nodeName, true);
                    if (tns.Length > 0)
                    {
                        treeView1.SelectedNode = tns[0];
                    }
                }
            }
        }

        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }

        private void newItem_Click(object sender, EventArgs e)
        {
            this.ContextMenuStrip = new ContextMenuStrip();
            CompanyConfigDialog ccd = new CompanyConfigDialog("", "add", dm);
            ccd.ShowDialog();
            if (ccd.DialogResult == DialogResult.OK)
            {
                // Adds the company with the dialog's flags and null as the second argument; the
                // refresh then shows its node.
                dm.AddCompany(ccd.nodeName, null, ccd._easpRequest, ccd._pingDevice);
                updateTreeView(true);
            }
        }

        /// <summary>
        /// Dropping is only offered while grouping by company, matching the check at the start of
        /// treeView1_DragDrop.
        /// </summary>
        private void treeView1_DragEnter(object sender, DragEventArgs  e)
        {
            if (rbCompany.Checked == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeView1_DragDrop(object sender, DragEventArgs  e)
        {
            if (rbCompany.Checked != true) return;
            Point droppoint = new Point(e.X, e.Y);
            // e.X and e.Y are screen coordinates, so they are converted before the node lookup.
            droppoint = treeView1.PointToClient(droppoint);
            TreeNode cmpNode = treeView1.GetNodeAt(droppoint);
            if (cmpNode == null)
                return;
            // Only a direct child of the root, a company in this mode, can take a drop; drops on
            // the root or deeper nodes do nothing.
            if (cmpNode.Parent == null || cmpNode.Parent.Name != "_All_Devices_")
            {
                return;
            }
            if (e.Data.GetDataPresent(typeof(UINetworkDevice[])))
            {
                UINetworkDevice[] activeNodes = e.Data.GetData(typeof(UINetworkDevice[])) as UINetworkDevice[];
                CompanyInfo old_cmpInfo;
                foreach (UINetworkDevice nd in activeNodes)
                {
                    old_cmpInfo = null;
                    old_cmpInfo = dm.GetCompanyInfoWithName(nd.Device.CompanyName);
                    //Alten CompanyNode in der nDevList löschen falls vorhanden,
                    //List-Eintrag des NwDevice löschen
                    if (old_cmpInfo != null && old_cmpInfo.GetNDeviceList().Contains(nd.Device))
                    {
                        // A device is moved only when its old company lists it and DeleteDevice
                        // returns true; otherwise its CompanyName stays as it is.
                        if (old_cmpInfo.DeleteDevice(old_cmpInfo, nd.Device))
                        {
                            if (cmpNode.Name != "_All_Devices_")
                                nd.CompanyName = cmpNode.Name;
                            else
                                nd.CompanyName = "_Company_Unknown";
                            old_cmpInfo = null;
                            // If no company has the new name, the device keeps that name but is
                            // added to no company list.
                            old_cmpInfo = dm.GetCompanyInfoWithName(nd.CompanyName);
                            if (old_cmpInfo != null)
                                old_cmpInfo.AddNDevice(nd.Device, nd.EaspRequest, nd.PingDevice);
                        }
                    }
                }
            }
            // The refresh shows the new counts, then the drop target is selected, which runs
            // OnAfterSelect and updates the filter.
            updateTreeView(true);
            treeView1.SelectedNode = cmpNode;
        }

        private void udpateTimer_Tick(object sender, EventArgs e)
        {
            // Uses quickstart, so a tick refreshes unless DateTime.Now has not moved since the
            // last refresh.
            updateTreeView(true);
        }
    }
}
