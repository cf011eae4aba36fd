namespace CALTETIX.Softphone.DataMeeting.Chat
{
    partial class WhisperChatForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhisperChatForm));
            this.whisperChatText = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.addressList = new System.Windows.Forms.ComboBox();
            this.closeCheckBox = new System.Windows.Forms.CheckBox();
            this.fileMenuItemTop = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItemSend = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItemTop = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItemCutout = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.displayMenuItemTop = new System.Windows.Forms.ToolStripMenuItem();
            this.displayMenuItemLeaves = new System.Windows.Forms.ToolStripMenuItem();
            this.sendButton = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // whisperChatText
            // 
            this.whisperChatText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.whisperChatText.Location = new System.Drawing.Point(12, 88);
            this.whisperChatText.Multiline = true;
            this.whisperChatText.Name = "whisperChatText";
            this.whisperChatText.Size = new System.Drawing.Size(214, 36);
            this.whisperChatText.TabIndex = 2;
            this.whisperChatText.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.whisperChatText_PreviewKeyDown);
            this.whisperChatText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.whisperChatText_KeyPress);
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(12, 40);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(29, 12);
            this.labelAddress.TabIndex = 0;
            this.labelAddress.Text = "宛先";
            // 
            // addressList
            // 
            this.addressList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.addressList.FormattingEnabled = true;
            this.addressList.Location = new System.Drawing.Point(12, 55);
            this.addressList.Name = "addressList";
            this.addressList.Size = new System.Drawing.Size(159, 20);
            this.addressList.TabIndex = 1;
            // 
            // closeCheckBox
            // 
            this.closeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.closeCheckBox.AutoSize = true;
            this.closeCheckBox.Location = new System.Drawing.Point(12, 133);
            this.closeCheckBox.Name = "closeCheckBox";
            this.closeCheckBox.Size = new System.Drawing.Size(79, 16);
            this.closeCheckBox.TabIndex = 4;
            this.closeCheckBox.Text = "表示を残す";
            this.closeCheckBox.UseVisualStyleBackColor = true;
            this.closeCheckBox.Click += new System.EventHandler(this.closeCheckBox_Click);
            // 
            // fileMenuItemTop
            // 
            this.fileMenuItemTop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItemSend,
            this.fileMenuItemClose});
            this.fileMenuItemTop.Name = "fileMenuItemTop";
            this.fileMenuItemTop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F)));
            this.fileMenuItemTop.Size = new System.Drawing.Size(66, 20);
            this.fileMenuItemTop.Text = "ファイル(&F)";
            // 
            // fileMenuItemSend
            // 
            this.fileMenuItemSend.Name = "fileMenuItemSend";
            this.fileMenuItemSend.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.fileMenuItemSend.Size = new System.Drawing.Size(147, 22);
            this.fileMenuItemSend.Text = "送信(&E)";
            this.fileMenuItemSend.Click += new System.EventHandler(this.fileMenuItemSend_Click);
            // 
            // fileMenuItemClose
            // 
            this.fileMenuItemClose.Name = "fileMenuItemClose";
            this.fileMenuItemClose.Size = new System.Drawing.Size(147, 22);
            this.fileMenuItemClose.Text = "閉じる(&C)";
            this.fileMenuItemClose.Click += new System.EventHandler(this.fileMenuItemClose_Click);
            // 
            // editMenuItemTop
            // 
            this.editMenuItemTop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editMenuItemCopy,
            this.editMenuItemCutout,
            this.editMenuItemPaste,
            this.editMenuItemDelete});
            this.editMenuItemTop.Name = "editMenuItemTop";
            this.editMenuItemTop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.E)));
            this.editMenuItemTop.Size = new System.Drawing.Size(56, 20);
            this.editMenuItemTop.Text = "編集(&E)";
            this.editMenuItemTop.DropDownOpened += new System.EventHandler(this.editMenuItemTop_DropDownOpened);
            // 
            // editMenuItemCopy
            // 
            this.editMenuItemCopy.Name = "editMenuItemCopy";
            this.editMenuItemCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.editMenuItemCopy.Size = new System.Drawing.Size(165, 22);
            this.editMenuItemCopy.Text = "コピー(&C)";
            this.editMenuItemCopy.Click += new System.EventHandler(this.editMenuItemCopy_Click);
            // 
            // editMenuItemCutout
            // 
            this.editMenuItemCutout.Name = "editMenuItemCutout";
            this.editMenuItemCutout.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.editMenuItemCutout.Size = new System.Drawing.Size(165, 22);
            this.editMenuItemCutout.Text = "切り取り(&T)";
            this.editMenuItemCutout.Click += new System.EventHandler(this.editMenuItemCutout_Click);
            // 
            // editMenuItemPaste
            // 
            this.editMenuItemPaste.Name = "editMenuItemPaste";
            this.editMenuItemPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.editMenuItemPaste.Size = new System.Drawing.Size(165, 22);
            this.editMenuItemPaste.Text = "貼り付け(&P)";
            this.editMenuItemPaste.Click += new System.EventHandler(this.editMenuItemPaste_Click);
            // 
            // editMenuItemDelete
            // 
            this.editMenuItemDelete.Name = "editMenuItemDelete";
            this.editMenuItemDelete.ShowShortcutKeys = false;
            this.editMenuItemDelete.Size = new System.Drawing.Size(165, 22);
            this.editMenuItemDelete.Text = "削除(&D)";
            this.editMenuItemDelete.Click += new System.EventHandler(this.editMenuItemDelete_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItemTop,
            this.editMenuItemTop,
            this.displayMenuItemTop});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(276, 24);
            this.menuStrip.TabIndex = 5;
            // 
            // displayMenuItemTop
            // 
            this.displayMenuItemTop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayMenuItemLeaves});
            this.displayMenuItemTop.Name = "displayMenuItemTop";
            this.displayMenuItemTop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.V)));
            this.displayMenuItemTop.Size = new System.Drawing.Size(57, 20);
            this.displayMenuItemTop.Text = "表示(&V)";
            // 
            // displayMenuItemLeaves
            // 
            this.displayMenuItemLeaves.CheckOnClick = true;
            this.displayMenuItemLeaves.Name = "displayMenuItemLeaves";
            this.displayMenuItemLeaves.Size = new System.Drawing.Size(140, 22);
            this.displayMenuItemLeaves.Text = "表示を残す(&K)";
            this.displayMenuItemLeaves.Click += new System.EventHandler(this.displayMenuItemLeaves_Click);
            // 
            // sendButton
            // 
            this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sendButton.AutoSize = true;
            this.sendButton.BackColor = System.Drawing.Color.Transparent;
            this.sendButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("sendButton.ClickedImage")));
            this.sendButton.DisabledImage = null;
            this.sendButton.FlatAppearance.BorderSize = 0;
            this.sendButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.sendButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.sendButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sendButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("sendButton.FocusedImage")));
            this.sendButton.Location = new System.Drawing.Point(232, 88);
            this.sendButton.Name = "sendButton";
            this.sendButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("sendButton.NormalImage")));
            this.sendButton.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.sendButton.Size = new System.Drawing.Size(40, 36);
            this.sendButton.TabIndex = 3;
            this.sendButton.TextVisible = false;
            this.sendButton.UseOnMouseFocus = true;
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // WhisperChatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(212)))), ((int)(((byte)(216)))));
            this.ClientSize = new System.Drawing.Size(276, 158);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.closeCheckBox);
            this.Controls.Add(this.addressList);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.whisperChatText);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(284, 192);
            this.Name = "WhisperChatForm";
            this.Text = "ささやきチャット";
            this.SizeChanged += new System.EventHandler(this.WhisperChatForm_SizeChanged);
            this.Activated += new System.EventHandler(this.WhisperChatForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WhisperChatForm_FormClosing);
            this.Load += new System.EventHandler(this.WhisperChatForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox whisperChatText;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.ComboBox addressList;
        private System.Windows.Forms.CheckBox closeCheckBox;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItemTop;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItemSend;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItemClose;
        private System.Windows.Forms.ToolStripMenuItem editMenuItemTop;
        private System.Windows.Forms.ToolStripMenuItem editMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem editMenuItemCutout;
        private System.Windows.Forms.ToolStripMenuItem editMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem editMenuItemDelete;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem displayMenuItemTop;
        private System.Windows.Forms.ToolStripMenuItem displayMenuItemLeaves;
        private CALTETIX.Softphone.DataMeeting.Common.ImageButton sendButton;
    }
}
