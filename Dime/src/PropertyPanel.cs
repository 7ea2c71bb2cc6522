/*
 * Dockable panel whose PropertyGrid shows the object returned by a DeviceManager's
 * CurrentProperty. The grid's SelectedObject is bound to that property through a BindingSource.
 * The binding is re-read on every PropertyChanged the manager raises. SetDeviceManager must be
 * called after construction before the grid shows anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DeviceManagement;
using WeifenLuo.WinFormsUI.Docking;
using Translations;

namespace Dime
{
    public class PropertyPanel : ToolWindow
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PropertyGrid DeviceProperties;

        BindingSource bsNetwork = new BindingSource();

        private DeviceManager manager;
        private UINetworkDevice device;

        public PropertyPanel()
        {
                InitializeComponent();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyPanel));
            this.DeviceProperties = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // DeviceProperties
            // 
            this.DeviceProperties.AccessibleDescription = null;
            this.DeviceProperties.AccessibleName = null;
            resources.ApplyResources(this.DeviceProperties, "DeviceProperties");
            this.DeviceProperties.BackgroundImage = null;
            this.DeviceProperties.Font = null;
            this.DeviceProperties.Name = "DeviceProperties";
            // 
            // PropertyPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.DeviceProperties);
            this.Font = null;
            this.Icon = null;
            this.Name = "PropertyPanel";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.ToolTipText = null;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Call once per panel: a second call would add another SelectedObject binding, which the
        /// bindings collection rejects, and the handler below reads DataBindings[0].
        /// </summary>
        public void SetDeviceManager(DeviceManager _manager)
        {
            manager = _manager;
            bsNetwork.DataSource = manager;
            // The grid shows whatever object CurrentProperty returns on the manager held by
            // bsNetwork.
            DeviceProperties.DataBindings.Add("SelectedObject", bsNetwork, "CurrentProperty");
            // Mono's BindingSource does not pass on the manager's PropertyChanged by itself.
            manager.PropertyChanged += delegate { DeviceProperties.DataBindings[0].ReadValue(); };

        }
        private void OnFormLoad(object sender, EventArgs e)
        {

        }
    }
}
