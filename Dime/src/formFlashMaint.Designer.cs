namespace Dime
{
    partial class formFlashMaint
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formFlashMaint));
            this.lvFlashFiles = new System.Windows.Forms.ListView();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnReorg = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnFlashInfo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvFlashFiles
            // 
            resources.ApplyResources(this.lvFlashFiles, "lvFlashFiles");
            this.lvFlashFiles.Name = "lvFlashFiles";
            this.lvFlashFiles.UseCompatibleStateImageBehavior = false;
            this.lvFlashFiles.View = System.Windows.Forms.View.Details;
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnReorg
            // 
            resources.ApplyResources(this.btnReorg, "btnReorg");
            this.btnReorg.Name = "btnReorg";
            this.btnReorg.UseVisualStyleBackColor = true;
            this.btnReorg.Click += new System.EventHandler(this.btnReorg_Click);
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // btnCheck
            // 
            resources.ApplyResources(this.btnCheck, "btnCheck");
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnFlashInfo
            // 
            resources.ApplyResources(this.btnFlashInfo, "btnFlashInfo");
            this.btnFlashInfo.Name = "btnFlashInfo";
            this.btnFlashInfo.UseVisualStyleBackColor = true;
            this.btnFlashInfo.Click += new System.EventHandler(this.btnFlashInfo_Click);
            // 
            // formFlashMaint
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFlashInfo);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnReorg);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lvFlashFiles);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formFlashMaint";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView lvFlashFiles;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnReorg;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnFlashInfo;
    }
}
