namespace CALTETIX.Softphone.DataMeeting.Video
{
    partial class VideoSettingsControl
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

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.AutoStartLabel = new System.Windows.Forms.Label();
            this.panelAutoStart = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.NoneRadioButton = new System.Windows.Forms.RadioButton();
            this.ReceivingRadioButton = new System.Windows.Forms.RadioButton();
            this.ReceivingSendingRadioButton = new System.Windows.Forms.RadioButton();
            this.VideoQualityLabel = new System.Windows.Forms.Label();
            this.panelVideoQuality = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.LowRadioButton = new System.Windows.Forms.RadioButton();
            this.NormalRadioButton = new System.Windows.Forms.RadioButton();
            this.HighRadioButton = new System.Windows.Forms.RadioButton();
            this.CaptureDeviceComboBox = new System.Windows.Forms.ComboBox();
            this.CaptureDeviceLabel = new System.Windows.Forms.Label();
            this.InitializeButton = new System.Windows.Forms.Button();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panelInitialize = new System.Windows.Forms.Panel();
            this.panelCaptureDevice = new System.Windows.Forms.Panel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelBase = new System.Windows.Forms.FlowLayoutPanel();
            this.panelAutoStart.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelVideoQuality.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panelInitialize.SuspendLayout();
            this.panelCaptureDevice.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.layoutPanelBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // AutoStartLabel
            // 
            this.AutoStartLabel.AutoSize = true;
            this.AutoStartLabel.ForeColor = System.Drawing.Color.Blue;
            this.AutoStartLabel.Location = new System.Drawing.Point(16, 0);
            this.AutoStartLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.AutoStartLabel.Name = "AutoStartLabel";
            this.AutoStartLabel.Size = new System.Drawing.Size(122, 12);
            this.AutoStartLabel.TabIndex = 0;
            this.AutoStartLabel.Text = "映像送受信設定を変更";
            // 
            // panelAutoStart
            // 
            this.panelAutoStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAutoStart.AutoSize = true;
            this.panelAutoStart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelAutoStart.Controls.Add(this.flowLayoutPanel1);
            this.panelAutoStart.Controls.Add(this.NoneRadioButton);
            this.panelAutoStart.Controls.Add(this.ReceivingRadioButton);
            this.panelAutoStart.Controls.Add(this.ReceivingSendingRadioButton);
            this.panelAutoStart.Location = new System.Drawing.Point(24, 12);
            this.panelAutoStart.Margin = new System.Windows.Forms.Padding(24, 12, 0, 0);
            this.panelAutoStart.MinimumSize = new System.Drawing.Size(550, 0);
            this.panelAutoStart.Name = "panelAutoStart";
            this.panelAutoStart.Size = new System.Drawing.Size(550, 87);
            this.panelAutoStart.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel1.Controls.Add(this.AutoStartLabel);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(138, 12);
            this.flowLayoutPanel1.TabIndex = 14;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.I_midasi;
            this.pictureBox1.Location = new System.Drawing.Point(0, 2);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(9, 9);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // NoneRadioButton
            // 
            this.NoneRadioButton.AutoSize = true;
            this.NoneRadioButton.Location = new System.Drawing.Point(30, 68);
            this.NoneRadioButton.Name = "NoneRadioButton";
            this.NoneRadioButton.Size = new System.Drawing.Size(260, 16);
            this.NoneRadioButton.TabIndex = 3;
            this.NoneRadioButton.TabStop = true;
            this.NoneRadioButton.Text = "起動直後は何も行わず、手動で映像送受信開始";
            this.NoneRadioButton.UseVisualStyleBackColor = true;
            this.NoneRadioButton.CheckedChanged += new System.EventHandler(this.NoneRadioButton_CheckedChanged);
            // 
            // ReceivingRadioButton
            // 
            this.ReceivingRadioButton.AutoSize = true;
            this.ReceivingRadioButton.Location = new System.Drawing.Point(30, 44);
            this.ReceivingRadioButton.Name = "ReceivingRadioButton";
            this.ReceivingRadioButton.Size = new System.Drawing.Size(256, 16);
            this.ReceivingRadioButton.TabIndex = 2;
            this.ReceivingRadioButton.TabStop = true;
            this.ReceivingRadioButton.Text = "起動と同時に映像受信のみ開始（送信はしない）";
            this.ReceivingRadioButton.UseVisualStyleBackColor = true;
            this.ReceivingRadioButton.CheckedChanged += new System.EventHandler(this.ReceivingRadioButton_CheckedChanged);
            // 
            // ReceivingSendingRadioButton
            // 
            this.ReceivingSendingRadioButton.AutoSize = true;
            this.ReceivingSendingRadioButton.Checked = true;
            this.ReceivingSendingRadioButton.Location = new System.Drawing.Point(30, 20);
            this.ReceivingSendingRadioButton.Name = "ReceivingSendingRadioButton";
            this.ReceivingSendingRadioButton.Size = new System.Drawing.Size(148, 16);
            this.ReceivingSendingRadioButton.TabIndex = 1;
            this.ReceivingSendingRadioButton.TabStop = true;
            this.ReceivingSendingRadioButton.Text = "起動と同時に送受信開始";
            this.ReceivingSendingRadioButton.UseVisualStyleBackColor = true;
            this.ReceivingSendingRadioButton.CheckedChanged += new System.EventHandler(this.ReceivingSendingRadioButton_CheckedChanged);
            // 
            // VideoQualityLabel
            // 
            this.VideoQualityLabel.AutoSize = true;
            this.VideoQualityLabel.ForeColor = System.Drawing.Color.Blue;
            this.VideoQualityLabel.Location = new System.Drawing.Point(16, 0);
            this.VideoQualityLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.VideoQualityLabel.Name = "VideoQualityLabel";
            this.VideoQualityLabel.Size = new System.Drawing.Size(110, 12);
            this.VideoQualityLabel.TabIndex = 0;
            this.VideoQualityLabel.Text = "送信映像品質を変更";
            // 
            // panelVideoQuality
            // 
            this.panelVideoQuality.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVideoQuality.AutoSize = true;
            this.panelVideoQuality.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelVideoQuality.Controls.Add(this.flowLayoutPanel2);
            this.panelVideoQuality.Controls.Add(this.LowRadioButton);
            this.panelVideoQuality.Controls.Add(this.NormalRadioButton);
            this.panelVideoQuality.Controls.Add(this.HighRadioButton);
            this.panelVideoQuality.Location = new System.Drawing.Point(24, 119);
            this.panelVideoQuality.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.panelVideoQuality.MinimumSize = new System.Drawing.Size(550, 0);
            this.panelVideoQuality.Name = "panelVideoQuality";
            this.panelVideoQuality.Size = new System.Drawing.Size(550, 87);
            this.panelVideoQuality.TabIndex = 0;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.pictureBox2);
            this.flowLayoutPanel2.Controls.Add(this.VideoQualityLabel);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(126, 12);
            this.flowLayoutPanel2.TabIndex = 14;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.I_midasi;
            this.pictureBox2.Location = new System.Drawing.Point(0, 2);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(9, 9);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 10;
            this.pictureBox2.TabStop = false;
            // 
            // LowRadioButton
            // 
            this.LowRadioButton.AutoSize = true;
            this.LowRadioButton.Location = new System.Drawing.Point(30, 68);
            this.LowRadioButton.Name = "LowRadioButton";
            this.LowRadioButton.Size = new System.Drawing.Size(147, 16);
            this.LowRadioButton.TabIndex = 6;
            this.LowRadioButton.TabStop = true;
            this.LowRadioButton.Text = "低 : QCIF(176*144) 5fps";
            this.LowRadioButton.UseVisualStyleBackColor = true;
            this.LowRadioButton.CheckedChanged += new System.EventHandler(this.LowRadioButton_CheckedChanged);
            // 
            // NormalRadioButton
            // 
            this.NormalRadioButton.AutoSize = true;
            this.NormalRadioButton.Location = new System.Drawing.Point(30, 44);
            this.NormalRadioButton.Name = "NormalRadioButton";
            this.NormalRadioButton.Size = new System.Drawing.Size(153, 16);
            this.NormalRadioButton.TabIndex = 5;
            this.NormalRadioButton.TabStop = true;
            this.NormalRadioButton.Text = "中 : QCIF(176*144) 15fps";
            this.NormalRadioButton.UseVisualStyleBackColor = true;
            this.NormalRadioButton.CheckedChanged += new System.EventHandler(this.NormalRadioButton_CheckedChanged);
            // 
            // HighRadioButton
            // 
            this.HighRadioButton.AutoSize = true;
            this.HighRadioButton.Location = new System.Drawing.Point(30, 20);
            this.HighRadioButton.Name = "HighRadioButton";
            this.HighRadioButton.Size = new System.Drawing.Size(153, 16);
            this.HighRadioButton.TabIndex = 4;
            this.HighRadioButton.TabStop = true;
            this.HighRadioButton.Text = "高 : QCIF(176*144) 30fps";
            this.HighRadioButton.UseVisualStyleBackColor = true;
            this.HighRadioButton.CheckedChanged += new System.EventHandler(this.HighRadioButton_CheckedChanged);
            // 
            // CaptureDeviceComboBox
            // 
            this.CaptureDeviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CaptureDeviceComboBox.FormattingEnabled = true;
            this.CaptureDeviceComboBox.Location = new System.Drawing.Point(30, 20);
            this.CaptureDeviceComboBox.Name = "CaptureDeviceComboBox";
            this.CaptureDeviceComboBox.Size = new System.Drawing.Size(173, 20);
            this.CaptureDeviceComboBox.TabIndex = 7;
            this.CaptureDeviceComboBox.SelectedIndexChanged += new System.EventHandler(this.CaptureDeviceComboBox_SelectedIndexChanged);
            // 
            // CaptureDeviceLabel
            // 
            this.CaptureDeviceLabel.AutoSize = true;
            this.CaptureDeviceLabel.ForeColor = System.Drawing.Color.Blue;
            this.CaptureDeviceLabel.Location = new System.Drawing.Point(16, 0);
            this.CaptureDeviceLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.CaptureDeviceLabel.Name = "CaptureDeviceLabel";
            this.CaptureDeviceLabel.Size = new System.Drawing.Size(101, 12);
            this.CaptureDeviceLabel.TabIndex = 0;
            this.CaptureDeviceLabel.Text = "カメラデバイスを変更";
            // 
            // InitializeButton
            // 
            this.InitializeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InitializeButton.AutoSize = true;
            this.InitializeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.InitializeButton.Location = new System.Drawing.Point(24, 0);
            this.InitializeButton.Name = "InitializeButton";
            this.InitializeButton.Size = new System.Drawing.Size(94, 22);
            this.InitializeButton.TabIndex = 8;
            this.InitializeButton.Text = "初期設定に戻す";
            this.InitializeButton.UseVisualStyleBackColor = true;
            this.InitializeButton.Click += new System.EventHandler(this.InitializeButton_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::CALTETIX.Softphone.DataMeeting.Video.Properties.Resources.I_midasi;
            this.pictureBox3.Location = new System.Drawing.Point(0, 2);
            this.pictureBox3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(9, 9);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 11;
            this.pictureBox3.TabStop = false;
            // 
            // panelInitialize
            // 
            this.panelInitialize.Controls.Add(this.InitializeButton);
            this.panelInitialize.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelInitialize.Location = new System.Drawing.Point(0, 516);
            this.panelInitialize.MaximumSize = new System.Drawing.Size(0, 34);
            this.panelInitialize.Name = "panelInitialize";
            this.panelInitialize.Size = new System.Drawing.Size(600, 34);
            this.panelInitialize.TabIndex = 12;
            // 
            // panelCaptureDevice
            // 
            this.panelCaptureDevice.AutoSize = true;
            this.panelCaptureDevice.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelCaptureDevice.Controls.Add(this.flowLayoutPanel3);
            this.panelCaptureDevice.Controls.Add(this.CaptureDeviceComboBox);
            this.panelCaptureDevice.Location = new System.Drawing.Point(24, 218);
            this.panelCaptureDevice.Margin = new System.Windows.Forms.Padding(24, 12, 0, 0);
            this.panelCaptureDevice.MinimumSize = new System.Drawing.Size(550, 0);
            this.panelCaptureDevice.Name = "panelCaptureDevice";
            this.panelCaptureDevice.Size = new System.Drawing.Size(550, 43);
            this.panelCaptureDevice.TabIndex = 13;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Controls.Add(this.pictureBox3);
            this.flowLayoutPanel3.Controls.Add(this.CaptureDeviceLabel);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(117, 12);
            this.flowLayoutPanel3.TabIndex = 14;
            // 
            // layoutPanelBase
            // 
            this.layoutPanelBase.AutoSize = true;
            this.layoutPanelBase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelBase.Controls.Add(this.panelAutoStart);
            this.layoutPanelBase.Controls.Add(this.panelVideoQuality);
            this.layoutPanelBase.Controls.Add(this.panelCaptureDevice);
            this.layoutPanelBase.Dock = System.Windows.Forms.DockStyle.Top;
            this.layoutPanelBase.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelBase.Name = "layoutPanelBase";
            this.layoutPanelBase.Size = new System.Drawing.Size(600, 261);
            this.layoutPanelBase.TabIndex = 14;
            // 
            // VideoSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutPanelBase);
            this.Controls.Add(this.panelInitialize);
            this.Name = "VideoSettingsControl";
            this.Size = new System.Drawing.Size(600, 550);
            this.Load += new System.EventHandler(this.VideoSettingsControl_Load);
            this.panelAutoStart.ResumeLayout(false);
            this.panelAutoStart.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelVideoQuality.ResumeLayout(false);
            this.panelVideoQuality.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panelInitialize.ResumeLayout(false);
            this.panelInitialize.PerformLayout();
            this.panelCaptureDevice.ResumeLayout(false);
            this.panelCaptureDevice.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.layoutPanelBase.ResumeLayout(false);
            this.layoutPanelBase.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label AutoStartLabel;
        private System.Windows.Forms.Panel panelAutoStart;
        private System.Windows.Forms.RadioButton NoneRadioButton;
        private System.Windows.Forms.RadioButton ReceivingRadioButton;
        private System.Windows.Forms.RadioButton ReceivingSendingRadioButton;
        private System.Windows.Forms.Label VideoQualityLabel;
        private System.Windows.Forms.Panel panelVideoQuality;
        private System.Windows.Forms.RadioButton LowRadioButton;
        private System.Windows.Forms.RadioButton NormalRadioButton;
        private System.Windows.Forms.RadioButton HighRadioButton;
        private System.Windows.Forms.ComboBox CaptureDeviceComboBox;
        private System.Windows.Forms.Label CaptureDeviceLabel;
        private System.Windows.Forms.Button InitializeButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panelInitialize;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelCaptureDevice;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel layoutPanelBase;
    }
}
