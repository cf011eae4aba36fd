namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    partial class WhiteboardSettingsControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.textBoxAutoSaveFolder = new System.Windows.Forms.TextBox();
            this.buttonAutoSaveFolderReference = new System.Windows.Forms.Button();
            this.labelAutoSaveFolder = new System.Windows.Forms.Label();
            this.checkBoxAutoSave = new System.Windows.Forms.CheckBox();
            this.labelAutoSave = new System.Windows.Forms.Label();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelValidate = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.layoutPanelAutoSave = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelAutoSaveFolder = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxPrintQuality = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.labelRegisterDocument = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            this.layoutPanelAutoSave.SuspendLayout();
            this.layoutPanelAutoSaveFolder.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxAutoSaveFolder
            // 
            this.textBoxAutoSaveFolder.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxAutoSaveFolder.Location = new System.Drawing.Point(0, 0);
            this.textBoxAutoSaveFolder.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxAutoSaveFolder.Name = "textBoxAutoSaveFolder";
            this.textBoxAutoSaveFolder.Size = new System.Drawing.Size(220, 19);
            this.textBoxAutoSaveFolder.TabIndex = 2;
            this.textBoxAutoSaveFolder.TextChanged += new System.EventHandler(this.textBoxAutoSaveFolder_TextChanged);
            // 
            // buttonAutoSaveFolderReference
            // 
            this.buttonAutoSaveFolderReference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAutoSaveFolderReference.AutoSize = true;
            this.buttonAutoSaveFolderReference.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAutoSaveFolderReference.Location = new System.Drawing.Point(270, 0);
            this.buttonAutoSaveFolderReference.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.buttonAutoSaveFolderReference.Name = "buttonAutoSaveFolderReference";
            this.buttonAutoSaveFolderReference.Size = new System.Drawing.Size(39, 22);
            this.buttonAutoSaveFolderReference.TabIndex = 3;
            this.buttonAutoSaveFolderReference.Text = "参照";
            this.buttonAutoSaveFolderReference.UseVisualStyleBackColor = true;
            this.buttonAutoSaveFolderReference.Click += new System.EventHandler(this.buttonAutoSaveFolderReference_Click);
            // 
            // labelAutoSaveFolder
            // 
            this.labelAutoSaveFolder.AutoSize = true;
            this.labelAutoSaveFolder.Location = new System.Drawing.Point(0, 3);
            this.labelAutoSaveFolder.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelAutoSaveFolder.Name = "labelAutoSaveFolder";
            this.labelAutoSaveFolder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelAutoSaveFolder.Size = new System.Drawing.Size(41, 12);
            this.labelAutoSaveFolder.TabIndex = 0;
            this.labelAutoSaveFolder.Text = "保存先";
            // 
            // checkBoxAutoSave
            // 
            this.checkBoxAutoSave.AutoSize = true;
            this.checkBoxAutoSave.Location = new System.Drawing.Point(48, 31);
            this.checkBoxAutoSave.Name = "checkBoxAutoSave";
            this.checkBoxAutoSave.Size = new System.Drawing.Size(91, 16);
            this.checkBoxAutoSave.TabIndex = 1;
            this.checkBoxAutoSave.Text = "自動保存する";
            this.checkBoxAutoSave.UseVisualStyleBackColor = true;
            this.checkBoxAutoSave.CheckedChanged += new System.EventHandler(this.checkBoxAutoSave_CheckedChanged);
            // 
            // labelAutoSave
            // 
            this.labelAutoSave.AutoSize = true;
            this.labelAutoSave.ForeColor = System.Drawing.Color.Blue;
            this.labelAutoSave.Location = new System.Drawing.Point(16, 0);
            this.labelAutoSave.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this.labelAutoSave.Name = "labelAutoSave";
            this.labelAutoSave.Size = new System.Drawing.Size(53, 12);
            this.labelAutoSave.TabIndex = 0;
            this.labelAutoSave.Text = "自動保存";
            // 
            // buttonDefault
            // 
            this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDefault.AutoSize = true;
            this.buttonDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDefault.Location = new System.Drawing.Point(24, 0);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(94, 22);
            this.buttonDefault.TabIndex = 4;
            this.buttonDefault.Text = "初期設定に戻す";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // labelValidate
            // 
            this.labelValidate.AutoSize = true;
            this.labelValidate.ForeColor = System.Drawing.Color.Red;
            this.labelValidate.Location = new System.Drawing.Point(0, 20);
            this.labelValidate.Margin = new System.Windows.Forms.Padding(0);
            this.labelValidate.MaximumSize = new System.Drawing.Size(220, 0);
            this.labelValidate.Name = "labelValidate";
            this.labelValidate.Size = new System.Drawing.Size(41, 12);
            this.labelValidate.TabIndex = 0;
            this.labelValidate.Text = "未設定";
            this.labelValidate.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.I_midasi;
            this.pictureBox2.Location = new System.Drawing.Point(0, 2);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(9, 9);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 46;
            this.pictureBox2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonDefault);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 516);
            this.panel1.MaximumSize = new System.Drawing.Size(0, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 34);
            this.panel1.TabIndex = 47;
            // 
            // layoutPanelAutoSave
            // 
            this.layoutPanelAutoSave.AutoSize = true;
            this.layoutPanelAutoSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelAutoSave.Controls.Add(this.pictureBox2);
            this.layoutPanelAutoSave.Controls.Add(this.labelAutoSave);
            this.layoutPanelAutoSave.Location = new System.Drawing.Point(24, 12);
            this.layoutPanelAutoSave.Name = "layoutPanelAutoSave";
            this.layoutPanelAutoSave.Size = new System.Drawing.Size(72, 12);
            this.layoutPanelAutoSave.TabIndex = 48;
            // 
            // layoutPanelAutoSaveFolder
            // 
            this.layoutPanelAutoSaveFolder.AutoSize = true;
            this.layoutPanelAutoSaveFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelAutoSaveFolder.Controls.Add(this.labelAutoSaveFolder);
            this.layoutPanelAutoSaveFolder.Controls.Add(this.panel2);
            this.layoutPanelAutoSaveFolder.Controls.Add(this.buttonAutoSaveFolderReference);
            this.layoutPanelAutoSaveFolder.Location = new System.Drawing.Point(69, 49);
            this.layoutPanelAutoSaveFolder.Name = "layoutPanelAutoSaveFolder";
            this.layoutPanelAutoSaveFolder.Size = new System.Drawing.Size(312, 32);
            this.layoutPanelAutoSaveFolder.TabIndex = 49;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.textBoxAutoSaveFolder);
            this.panel2.Controls.Add(this.labelValidate);
            this.panel2.Location = new System.Drawing.Point(44, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panel2.MaximumSize = new System.Drawing.Size(220, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(220, 32);
            this.panel2.TabIndex = 50;
            // 
            // checkBoxPrintQuality
            // 
            this.checkBoxPrintQuality.AutoSize = true;
            this.checkBoxPrintQuality.Location = new System.Drawing.Point(48, 120);
            this.checkBoxPrintQuality.Name = "checkBoxPrintQuality";
            this.checkBoxPrintQuality.Size = new System.Drawing.Size(96, 16);
            this.checkBoxPrintQuality.TabIndex = 50;
            this.checkBoxPrintQuality.Text = "印刷品質設定";
            this.checkBoxPrintQuality.UseVisualStyleBackColor = true;
            this.checkBoxPrintQuality.CheckedChanged += new System.EventHandler(this.checkBoxPrintQuality_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.pictureBox3);
            this.flowLayoutPanel1.Controls.Add(this.labelRegisterDocument);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(24, 100);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(72, 12);
            this.flowLayoutPanel1.TabIndex = 51;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.I_midasi;
            this.pictureBox3.Location = new System.Drawing.Point(0, 2);
            this.pictureBox3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(9, 9);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 46;
            this.pictureBox3.TabStop = false;
            // 
            // labelRegisterDocument
            // 
            this.labelRegisterDocument.AutoSize = true;
            this.labelRegisterDocument.ForeColor = System.Drawing.Color.Blue;
            this.labelRegisterDocument.Location = new System.Drawing.Point(16, 0);
            this.labelRegisterDocument.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this.labelRegisterDocument.Name = "labelRegisterDocument";
            this.labelRegisterDocument.Size = new System.Drawing.Size(53, 12);
            this.labelRegisterDocument.TabIndex = 0;
            this.labelRegisterDocument.Text = "資料登録";
            // 
            // WhiteboardSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.checkBoxPrintQuality);
            this.Controls.Add(this.layoutPanelAutoSaveFolder);
            this.Controls.Add(this.layoutPanelAutoSave);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.checkBoxAutoSave);
            this.Name = "WhiteboardSettingsControl";
            this.Size = new System.Drawing.Size(600, 550);
            this.Load += new System.EventHandler(this.WhiteboardSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.layoutPanelAutoSave.ResumeLayout(false);
            this.layoutPanelAutoSave.PerformLayout();
            this.layoutPanelAutoSaveFolder.ResumeLayout(false);
            this.layoutPanelAutoSaveFolder.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxAutoSaveFolder;
        private System.Windows.Forms.Button buttonAutoSaveFolderReference;
        private System.Windows.Forms.Label labelAutoSaveFolder;
        private System.Windows.Forms.CheckBox checkBoxAutoSave;
        private System.Windows.Forms.Label labelAutoSave;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label labelValidate;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.FlowLayoutPanel layoutPanelAutoSave;
        private System.Windows.Forms.FlowLayoutPanel layoutPanelAutoSaveFolder;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox checkBoxPrintQuality;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label labelRegisterDocument;
    }
}
