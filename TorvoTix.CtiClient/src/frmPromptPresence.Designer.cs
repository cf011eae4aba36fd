namespace TorvoTix.CtiClient
{
    partial class frmPromptPresence
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPromptPresence));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.rbExit = new System.Windows.Forms.RadioButton();
            this.rbIgnore = new System.Windows.Forms.RadioButton();
            this.rbChange = new System.Windows.Forms.RadioButton();
            this.rbOffice = new System.Windows.Forms.RadioButton();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.rbExit);
            this.pnlTop.Controls.Add(this.rbIgnore);
            this.pnlTop.Controls.Add(this.rbChange);
            this.pnlTop.Controls.Add(this.rbOffice);
            this.pnlTop.Controls.Add(this.lblStatus);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // rbExit
            // 
            resources.ApplyResources(this.rbExit, "rbExit");
            this.rbExit.Name = "rbExit";
            this.rbExit.TabStop = true;
            this.rbExit.UseVisualStyleBackColor = true;
            // 
            // rbIgnore
            // 
            resources.ApplyResources(this.rbIgnore, "rbIgnore");
            this.rbIgnore.Name = "rbIgnore";
            this.rbIgnore.TabStop = true;
            this.rbIgnore.UseVisualStyleBackColor = true;
            // 
            // rbChange
            // 
            resources.ApplyResources(this.rbChange, "rbChange");
            this.rbChange.Name = "rbChange";
            this.rbChange.TabStop = true;
            this.rbChange.UseVisualStyleBackColor = true;
            // 
            // rbOffice
            // 
            resources.ApplyResources(this.rbOffice, "rbOffice");
            this.rbOffice.Name = "rbOffice";
            this.rbOffice.TabStop = true;
            this.rbOffice.UseVisualStyleBackColor = true;
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.UseVisualStyleBackColor = true;
            // 
            // frmPromptPresence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmPromptPresence";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.RadioButton rbExit;
        private System.Windows.Forms.RadioButton rbIgnore;
        private System.Windows.Forms.RadioButton rbChange;
        private System.Windows.Forms.RadioButton rbOffice;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnContinue;
    }
}
