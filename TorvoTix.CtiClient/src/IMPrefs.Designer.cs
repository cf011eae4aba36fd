namespace TorvoTix.CtiClient
{
    partial class IMPrefs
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbGeneral      = new System.Windows.Forms.GroupBox();
            this.nudFont        = new System.Windows.Forms.NumericUpDown();
            this.lblFont        = new System.Windows.Forms.Label();
            this.chkSendEnter   = new System.Windows.Forms.CheckBox();
            this.chkShowInvite  = new System.Windows.Forms.CheckBox();
            this.gbHistory      = new System.Windows.Forms.GroupBox();
            this.lblSessions    = new System.Windows.Forms.Label();
            this.nudSessionMax  = new System.Windows.Forms.NumericUpDown();
            this.chkHistoryMax  = new System.Windows.Forms.CheckBox();
            this.chkDisplayHistory  = new System.Windows.Forms.CheckBox();
            this.gbNotifications    = new System.Windows.Forms.GroupBox();
            this.chkPopMessage      = new System.Windows.Forms.CheckBox();
            this.chkMessageAlert    = new System.Windows.Forms.CheckBox();
            this.chkInviteAlert     = new System.Windows.Forms.CheckBox();
            this.gbAutoSave         = new System.Windows.Forms.GroupBox();
            this.btnBrowse      = new System.Windows.Forms.Button();
            this.txtLoc         = new System.Windows.Forms.TextBox();
            this.lblLocation    = new System.Windows.Forms.Label();
            this.chkAutoSave    = new System.Windows.Forms.CheckBox();
            this.chkSavePrompt  = new System.Windows.Forms.CheckBox();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFont)).BeginInit();
            this.gbHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSessionMax)).BeginInit();
            this.gbNotifications.SuspendLayout();
            this.gbAutoSave.SuspendLayout();
            this.SuspendLayout();
            //
            // gbGeneral
            //
            this.gbGeneral.Controls.Add(this.nudFont);
            this.gbGeneral.Controls.Add(this.lblFont);
            this.gbGeneral.Controls.Add(this.chkSendEnter);
            this.gbGeneral.Controls.Add(this.chkShowInvite);
            this.gbGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbGeneral.Location = new System.Drawing.Point(0, 0);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.Size = new System.Drawing.Size(409, 105);
            this.gbGeneral.TabIndex = 10;
            this.gbGeneral.TabStop = false;
            this.gbGeneral.Text = "General";
            //
            // nudFont
            //
            this.nudFont.BackColor = System.Drawing.Color.White;
            this.nudFont.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudFont.Location = new System.Drawing.Point(92, 66);
            this.nudFont.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.nudFont.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudFont.Name = "nudFont";
            this.nudFont.ReadOnly = true;
            this.nudFont.Size = new System.Drawing.Size(39, 20);
            this.nudFont.TabIndex = 13;
            this.nudFont.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            //
            // lblFont
            //
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(17, 66);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(54, 13);
            this.lblFont.TabIndex = 2;
            this.lblFont.Text = "Font Size:";
            //
            // chkSendEnter
            // 
            this.chkSendEnter.AutoSize = true;
            this.chkSendEnter.Location = new System.Drawing.Point(20, 42);
            this.chkSendEnter.Name = "chkSendEnter";
            this.chkSendEnter.Size = new System.Drawing.Size(250, 17);
            this.chkSendEnter.TabIndex = 12;
            this.chkSendEnter.Text = "Pressing the <Enter> key will send the message";
            this.chkSendEnter.UseVisualStyleBackColor = true;
            //
            // chkShowInvite
            // 
            this.chkShowInvite.AutoSize = true;
            this.chkShowInvite.Location = new System.Drawing.Point(20, 19);
            this.chkShowInvite.Name = "chkShowInvite";
            this.chkShowInvite.Size = new System.Drawing.Size(256, 17);
            this.chkShowInvite.TabIndex = 11;
            this.chkShowInvite.Text = "Display invitation form when receiving IM request";
            this.chkShowInvite.UseVisualStyleBackColor = true;
            //
            // gbHistory
            //
            this.gbHistory.Controls.Add(this.lblSessions);
            this.gbHistory.Controls.Add(this.nudSessionMax);
            this.gbHistory.Controls.Add(this.chkHistoryMax);
            this.gbHistory.Controls.Add(this.chkDisplayHistory);
            this.gbHistory.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbHistory.Location = new System.Drawing.Point(0, 211);
            this.gbHistory.Name = "gbHistory";
            this.gbHistory.Size = new System.Drawing.Size(409, 112);
            this.gbHistory.TabIndex = 30;
            this.gbHistory.TabStop = false;
            this.gbHistory.Text = "History";
            //
            // lblSessions
            //
            this.lblSessions.AutoSize = true;
            this.lblSessions.Location = new System.Drawing.Point(39, 72);
            this.lblSessions.Name = "lblSessions";
            this.lblSessions.Size = new System.Drawing.Size(140, 13);
            this.lblSessions.TabIndex = 8;
            this.lblSessions.Text = "Number of sessions to save:";
            //
            // nudSessionMax
            //
            this.nudSessionMax.BackColor = System.Drawing.Color.White;
            this.nudSessionMax.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudSessionMax.Location = new System.Drawing.Point(196, 72);
            this.nudSessionMax.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudSessionMax.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudSessionMax.Name = "nudSessionMax";
            this.nudSessionMax.ReadOnly = true;
            this.nudSessionMax.Size = new System.Drawing.Size(44, 20);
            this.nudSessionMax.TabIndex = 7;
            this.nudSessionMax.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            //
            // chkHistoryMax
            //
            this.chkHistoryMax.AutoSize = true;
            this.chkHistoryMax.Location = new System.Drawing.Point(20, 42);
            this.chkHistoryMax.Name = "chkHistoryMax";
            this.chkHistoryMax.Size = new System.Drawing.Size(226, 17);
            this.chkHistoryMax.TabIndex = 6;
            this.chkHistoryMax.Text = "Save IM sessions to display in History area";
            this.chkHistoryMax.UseVisualStyleBackColor = true;
            this.chkHistoryMax.CheckedChanged += new System.EventHandler(this.chkHistoryMax_CheckedChanged);
            //
            // chkDisplayHistory
            //
            this.chkDisplayHistory.AutoSize = true;
            this.chkDisplayHistory.Location = new System.Drawing.Point(20, 19);
            this.chkDisplayHistory.Name = "chkDisplayHistory";
            this.chkDisplayHistory.Size = new System.Drawing.Size(241, 17);
            this.chkDisplayHistory.TabIndex = 5;
            this.chkDisplayHistory.Text = "Display most recent IM session in History area";
            this.chkDisplayHistory.UseVisualStyleBackColor = true;
            //
            // gbNotifications
            //
            this.gbNotifications.Controls.Add(this.chkPopMessage);
            this.gbNotifications.Controls.Add(this.chkMessageAlert);
            this.gbNotifications.Controls.Add(this.chkInviteAlert);
            this.gbNotifications.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbNotifications.Location = new System.Drawing.Point(0, 323);
            this.gbNotifications.Name = "gbNotifications";
            this.gbNotifications.Size = new System.Drawing.Size(409, 105);
            this.gbNotifications.TabIndex = 2;
            this.gbNotifications.TabStop = false;
            this.gbNotifications.Text = "Notifications";
            //
            // chkPopMessage
            //
            this.chkPopMessage.AutoSize = true;
            this.chkPopMessage.Location = new System.Drawing.Point(20, 65);
            this.chkPopMessage.Name = "chkPopMessage";
            this.chkPopMessage.Size = new System.Drawing.Size(280, 17);
            this.chkPopMessage.TabIndex = 2;
            this.chkPopMessage.Text = "Pop IM window to top when new message is received";
            this.chkPopMessage.UseVisualStyleBackColor = true;
            //
            // chkMessageAlert
            //
            this.chkMessageAlert.AutoSize = true;
            this.chkMessageAlert.Location = new System.Drawing.Point(20, 42);
            this.chkMessageAlert.Name = "chkMessageAlert";
            this.chkMessageAlert.Size = new System.Drawing.Size(208, 17);
            this.chkMessageAlert.TabIndex = 1;
            this.chkMessageAlert.Text = "Alarm when new IM message received";
            this.chkMessageAlert.UseVisualStyleBackColor = true;
            //
            // chkInviteAlert
            //
            this.chkInviteAlert.AutoSize = true;
            this.chkInviteAlert.Location = new System.Drawing.Point(20, 19);
            this.chkInviteAlert.Name = "chkInviteAlert";
            this.chkInviteAlert.Size = new System.Drawing.Size(228, 17);
            this.chkInviteAlert.TabIndex = 0;
            this.chkInviteAlert.Text = "Alarm on Invitation/Start of new IM session";
            this.chkInviteAlert.UseVisualStyleBackColor = true;
            //
            // gbAutoSave
            //
            this.gbAutoSave.Controls.Add(this.btnBrowse);
            this.gbAutoSave.Controls.Add(this.txtLoc);
            this.gbAutoSave.Controls.Add(this.lblLocation);
            this.gbAutoSave.Controls.Add(this.chkAutoSave);
            this.gbAutoSave.Controls.Add(this.chkSavePrompt);
            this.gbAutoSave.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbAutoSave.Location = new System.Drawing.Point(0, 105);
            this.gbAutoSave.Name = "gbAutoSave";
            this.gbAutoSave.Size = new System.Drawing.Size(409, 106);
            this.gbAutoSave.TabIndex = 20;
            this.gbAutoSave.TabStop = false;
            this.gbAutoSave.Text = "Auto Save";
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(350, 68);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(64, 24);
            this.btnBrowse.TabIndex = 24;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // txtLoc
            //
            this.txtLoc.Location = new System.Drawing.Point(110, 68);
            this.txtLoc.Name = "txtLoc";
            this.txtLoc.Size = new System.Drawing.Size(222, 20);
            this.txtLoc.TabIndex = 23;
            //
            // lblLocation
            //
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(39, 71);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 7;
            this.lblLocation.Text = "Location:";
            //
            // chkAutoSave
            //
            this.chkAutoSave.AutoSize = true;
            this.chkAutoSave.Location = new System.Drawing.Point(20, 42);
            this.chkAutoSave.Name = "chkAutoSave";
            this.chkAutoSave.Size = new System.Drawing.Size(185, 17);
            this.chkAutoSave.TabIndex = 22;
            this.chkAutoSave.Text = "Automatically save all IM sessions";
            this.chkAutoSave.UseVisualStyleBackColor = true;
            this.chkAutoSave.CheckedChanged += new System.EventHandler(this.chkAutoSave_CheckedChanged);
            //
            // chkSavePrompt
            // 
            this.chkSavePrompt.AutoSize = true;
            this.chkSavePrompt.Location = new System.Drawing.Point(20, 19);
            this.chkSavePrompt.Name = "chkSavePrompt";
            this.chkSavePrompt.Size = new System.Drawing.Size(184, 17);
            this.chkSavePrompt.TabIndex = 21;
            this.chkSavePrompt.Text = "Prompt to save IM session on exit";
            this.chkSavePrompt.UseVisualStyleBackColor = true;
            //
            // IMPrefs
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbNotifications);
            this.Controls.Add(this.gbHistory);
            this.Controls.Add(this.gbAutoSave);
            this.Controls.Add(this.gbGeneral);
            this.Name = "IMPrefs";
            this.Size = new System.Drawing.Size(409, 425);
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFont)).EndInit();
            this.gbHistory.ResumeLayout(false);
            this.gbHistory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSessionMax)).EndInit();
            this.gbNotifications.ResumeLayout(false);
            this.gbNotifications.PerformLayout();
            this.gbAutoSave.ResumeLayout(false);
            this.gbAutoSave.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.NumericUpDown nudFont;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.CheckBox chkSendEnter;
        private System.Windows.Forms.CheckBox chkShowInvite;
        private System.Windows.Forms.GroupBox gbHistory;
        private System.Windows.Forms.NumericUpDown nudSessionMax;
        private System.Windows.Forms.CheckBox chkHistoryMax;
        private System.Windows.Forms.CheckBox chkDisplayHistory;
        private System.Windows.Forms.GroupBox gbNotifications;
        private System.Windows.Forms.CheckBox chkPopMessage;
        private System.Windows.Forms.CheckBox chkMessageAlert;
        private System.Windows.Forms.CheckBox chkInviteAlert;
        private System.Windows.Forms.Label lblSessions;
        private System.Windows.Forms.GroupBox gbAutoSave;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtLoc;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.CheckBox chkAutoSave;
        private System.Windows.Forms.CheckBox chkSavePrompt;


    }
}
