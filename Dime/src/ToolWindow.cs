/*
 * Base dockable window built on the docking library's DockContent; its setup applies the resource
 * layout, hides the control box, and allows floating or docking on the left, right, top or bottom.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Translations;

namespace Dime
{
    /// <summary>
    /// ToolWindow base class
    /// </summary>
    public class ToolWindow : DockContent
    {
        /// <summary>
        /// Disposed only when not null; the setup method here never creates it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //--------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //--------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ToolWindow));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((DockAreas.Float | DockAreas.DockLeft)
                        | DockAreas.DockRight)
                        | DockAreas.DockTop)
                        | DockAreas.DockBottom)));
            this.Name = "ToolWindow";
            this.ResumeLayout(false);
            
        }
        
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public ToolWindow()
        {
            InitializeComponent();
        }

    }
}
