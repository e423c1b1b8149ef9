/*
 * Shows a yes/no dialog with eight public count labels and a question. A FormClosing handler lets
 * it close only when DialogResult is Yes or No. The two buttons set exactly those results.
 */
using System;
using System.Windows.Forms;

namespace AudioSync
{
    /// <summary>
    /// Shows the counts of a sync plan. sync_Click appends each count to the caption of its label
    /// and applies the plan on Yes. There is no close box, and closing by any other way than the
    /// two buttons is refused, since sync stays disabled until one of the two answers is handled.
    /// </summary>
    public class SyncReport : Form
    {
        /// <summary>
        /// Public so the caller can append counts to their texts; until then each shows only its
        /// caption from resources.
        /// </summary>
        public System.Windows.Forms.Label HR_LTD_ADD;
        public System.Windows.Forms.Label HR_LTD_UPDATE;
        public System.Windows.Forms.Label HR_LTD_DELETE;
        public System.Windows.Forms.Label HR_LTD_HIGHLIGHT;
        public System.Windows.Forms.Label ADD;
        public System.Windows.Forms.Label UPDATE;
        public System.Windows.Forms.Label DELETE;
        public System.Windows.Forms.Label DELETEFOLDER;
        private System.Windows.Forms.Label question;
        private System.Windows.Forms.Button yes;
        private System.Windows.Forms.Button no;
        private System.ComponentModel.IContainer components = null;

        public SyncReport()
        {
            InitializeComponent();
        }

        private void SyncReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The yes and no buttons set DialogResult before the form closes, so only those closes
            // pass; any other value, such as None or Cancel, sets e.Cancel and keeps the dialog
            // open.
            if (DialogResult != DialogResult.Yes && DialogResult != DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives yes and no the DialogResult values the closing handler checks, hides the control
        /// box, and centres the dialog on its parent.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncReport));
            this.HR_LTD_ADD = new System.Windows.Forms.Label();
            this.HR_LTD_UPDATE = new System.Windows.Forms.Label();
            this.HR_LTD_DELETE = new System.Windows.Forms.Label();
            this.HR_LTD_HIGHLIGHT = new System.Windows.Forms.Label();
            this.ADD = new System.Windows.Forms.Label();
            this.UPDATE = new System.Windows.Forms.Label();
            this.DELETE = new System.Windows.Forms.Label();
            this.DELETEFOLDER = new System.Windows.Forms.Label();
            this.question = new System.Windows.Forms.Label();
            this.yes = new System.Windows.Forms.Button();
            this.no = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // HR_LTD_ADD
            // 
            resources.ApplyResources(this.HR_LTD_ADD, "HR_LTD_ADD");
            this.HR_LTD_ADD.Name = "HR_LTD_ADD";
            // 
            // HR_LTD_UPDATE
            // 
            resources.ApplyResources(this.HR_LTD_UPDATE, "HR_LTD_UPDATE");
            this.HR_LTD_UPDATE.Name = "HR_LTD_UPDATE";
            // 
            // HR_LTD_DELETE
            // 
            resources.ApplyResources(this.HR_LTD_DELETE, "HR_LTD_DELETE");
            this.HR_LTD_DELETE.Name = "HR_LTD_DELETE";
            // 
            // HR_LTD_HIGHLIGHT
            // 
            resources.ApplyResources(this.HR_LTD_HIGHLIGHT, "HR_LTD_HIGHLIGHT");
            this.HR_LTD_HIGHLIGHT.Name = "HR_LTD_HIGHLIGHT";
            // 
            // ADD
            // 
            resources.ApplyResources(this.ADD, "ADD");
            this.ADD.Name = "ADD";
            // 
            // UPDATE
            // 
            resources.ApplyResources(this.UPDATE, "UPDATE");
            this.UPDATE.Name = "UPDATE";
            // 
            // DELETE
            // 
            resources.ApplyResources(this.DELETE, "DELETE");
            this.DELETE.Name = "DELETE";
            // 
            // DELETEFOLDER
            // 
            resources.ApplyResources(this.DELETEFOLDER, "DELETEFOLDER");
            this.DELETEFOLDER.Name = "DELETEFOLDER";
            // 
            // question
            // 
            resources.ApplyResources(this.question, "question");
            this.question.Name = "question";
            // 
            // yes
            // 
            resources.ApplyResources(this.yes, "yes");
            this.yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yes.Name = "yes";
            this.yes.UseVisualStyleBackColor = true;
            // 
            // no
            // 
            resources.ApplyResources(this.no, "no");
            this.no.DialogResult = System.Windows.Forms.DialogResult.No;
            this.no.Name = "no";
            this.no.UseVisualStyleBackColor = true;
            // 
            // SyncReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.no);
            this.Controls.Add(this.yes);
            this.Controls.Add(this.question);
            this.Controls.Add(this.DELETEFOLDER);
            this.Controls.Add(this.DELETE);
            this.Controls.Add(this.UPDATE);
            this.Controls.Add(this.ADD);
            this.Controls.Add(this.HR_LTD_HIGHLIGHT);
            this.Controls.Add(this.HR_LTD_DELETE);
            this.Controls.Add(this.HR_LTD_UPDATE);
            this.Controls.Add(this.HR_LTD_ADD);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncReport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyncReport_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
