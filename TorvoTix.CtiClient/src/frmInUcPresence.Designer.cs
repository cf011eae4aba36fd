namespace TorvoTix.CtiClient
{
    partial class frmInUcPresence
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInUcPresence));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.picState = new System.Windows.Forms.PictureBox();
            this.cbState = new System.Windows.Forms.ComboBox();
            this.cboGreetings = new System.Windows.Forms.ComboBox();
            this.lblGreetings = new System.Windows.Forms.Label();
            this.cbFwdSetting = new System.Windows.Forms.ComboBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.lblSpecial = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.cboContactMethods = new System.Windows.Forms.ComboBox();
            this.lblDirect = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.ilPresence = new System.Windows.Forms.ImageList(this.components);
            this.pnlPhone = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picState)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.pnlPhone.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlPhone);
            this.pnlMain.Controls.Add(this.picState);
            this.pnlMain.Controls.Add(this.cbState);
            this.pnlMain.Controls.Add(this.cboGreetings);
            this.pnlMain.Controls.Add(this.lblGreetings);
            this.pnlMain.Controls.Add(this.txtNote);
            this.pnlMain.Controls.Add(this.lblSpecial);
            this.pnlMain.Controls.Add(this.lblState);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // picState
            // 
            resources.ApplyResources(this.picState, "picState");
            this.picState.Name = "picState";
            this.picState.TabStop = false;
            // 
            // cbState
            // 
            this.cbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbState.FormattingEnabled = true;
            resources.ApplyResources(this.cbState, "cbState");
            this.cbState.Name = "cbState";
            this.cbState.SelectedIndexChanged += new System.EventHandler(this.cbState_SelectedIndexChanged);
            // 
            // cboGreetings
            // 
            this.cboGreetings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGreetings.FormattingEnabled = true;
            resources.ApplyResources(this.cboGreetings, "cboGreetings");
            this.cboGreetings.Name = "cboGreetings";
            // 
            // lblGreetings
            // 
            resources.ApplyResources(this.lblGreetings, "lblGreetings");
            this.lblGreetings.Name = "lblGreetings";
            // 
            // cbFwdSetting
            // 
            this.cbFwdSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFwdSetting.FormattingEnabled = true;
            this.cbFwdSetting.Items.AddRange(new object[] {
            resources.GetString("cbFwdSetting.Items"),
            resources.GetString("cbFwdSetting.Items1"),
            resources.GetString("cbFwdSetting.Items2"),
            resources.GetString("cbFwdSetting.Items3"),
            resources.GetString("cbFwdSetting.Items4")});
            resources.ApplyResources(this.cbFwdSetting, "cbFwdSetting");
            this.cbFwdSetting.Name = "cbFwdSetting";
            // 
            // txtNote
            // 
            resources.ApplyResources(this.txtNote, "txtNote");
            this.txtNote.Name = "txtNote";
            // 
            // lblSpecial
            // 
            resources.ApplyResources(this.lblSpecial, "lblSpecial");
            this.lblSpecial.Name = "lblSpecial";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // cboContactMethods
            // 
            this.cboContactMethods.FormattingEnabled = true;
            resources.ApplyResources(this.cboContactMethods, "cboContactMethods");
            this.cboContactMethods.Name = "cboContactMethods";
            // 
            // lblDirect
            // 
            resources.ApplyResources(this.lblDirect, "lblDirect");
            this.lblDirect.Name = "lblDirect";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ilPresence
            // 
            this.ilPresence.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPresence.ImageStream")));
            this.ilPresence.TransparentColor = System.Drawing.Color.Transparent;
            this.ilPresence.Images.SetKeyName(0, "InTheOffice.png");
            this.ilPresence.Images.SetKeyName(1, "OnVacation.png");
            this.ilPresence.Images.SetKeyName(2, "BusinessTravel.png");
            this.ilPresence.Images.SetKeyName(3, "InMeeting.png");
            this.ilPresence.Images.SetKeyName(4, "OutToLunch.png");
            this.ilPresence.Images.SetKeyName(5, "Sick.png");
            this.ilPresence.Images.SetKeyName(6, "GoneForTheDay.png");
            this.ilPresence.Images.SetKeyName(7, "OutOfOffice.png");
            this.ilPresence.Images.SetKeyName(8, "Unavailable.png");
            this.ilPresence.Images.SetKeyName(9, "UserDefined1.png");
            this.ilPresence.Images.SetKeyName(10, "UserDefined2.png");
            this.ilPresence.Images.SetKeyName(11, "UserDefined3.png");
            this.ilPresence.Images.SetKeyName(12, "UserDefined4.png");
            // 
            // pnlPhone
            // 
            this.pnlPhone.Controls.Add(this.cbFwdSetting);
            this.pnlPhone.Controls.Add(this.cboContactMethods);
            this.pnlPhone.Controls.Add(this.lblDirect);
            resources.ApplyResources(this.pnlPhone, "pnlPhone");
            this.pnlPhone.Name = "pnlPhone";
            // 
            // frmInUcPresence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInUcPresence";
            this.Load += new System.EventHandler(this.frmInUcPresence_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picState)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlPhone.ResumeLayout(false);
            this.pnlPhone.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        internal System.Windows.Forms.ComboBox cboGreetings;
        internal System.Windows.Forms.Label lblGreetings;
        internal System.Windows.Forms.ComboBox cbFwdSetting;
        internal System.Windows.Forms.TextBox txtNote;
        internal System.Windows.Forms.Label lblSpecial;
        internal System.Windows.Forms.Label lblState;
        internal System.Windows.Forms.ComboBox cboContactMethods;
        internal System.Windows.Forms.Label lblDirect;
        private System.Windows.Forms.Panel pnlBottom;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ImageList ilPresence;
        private System.Windows.Forms.PictureBox picState;
        internal System.Windows.Forms.ComboBox cbState;
        private System.Windows.Forms.Panel pnlPhone;

    }
}
