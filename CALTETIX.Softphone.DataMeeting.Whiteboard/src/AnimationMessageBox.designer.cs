namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	partial class AnimationMessageBox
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
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナ生成のコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.pictureAnimation = new System.Windows.Forms.PictureBox();
			this.panelHint = new System.Windows.Forms.Panel();
			this.labelHint = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureAnimation)).BeginInit();
			this.panelHint.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Location = new System.Drawing.Point(19, 24);
			this.labelMessage.TextChanged += new System.EventHandler(this.labelMessage_TextChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.Location = new System.Drawing.Point(12, 73);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// pictureAnimation
			// 
			this.pictureAnimation.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.Ani_register;
			this.pictureAnimation.Location = new System.Drawing.Point(12, 54);
			this.pictureAnimation.Name = "pictureAnimation";
			this.pictureAnimation.Size = new System.Drawing.Size(211, 53);
			this.pictureAnimation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureAnimation.TabIndex = 3;
			this.pictureAnimation.TabStop = false;
			// 
			// panelHint
			// 
			this.panelHint.AutoSize = true;
			this.panelHint.Controls.Add(this.labelHint);
			this.panelHint.Location = new System.Drawing.Point(12, 142);
			this.panelHint.Name = "panelHint";
			this.panelHint.Size = new System.Drawing.Size(84, 18);
			this.panelHint.TabIndex = 4;
			this.panelHint.Visible = false;
			// 
			// labelHint
			// 
			this.labelHint.Location = new System.Drawing.Point(0, 0);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(50, 12);
			this.labelHint.TabIndex = 0;
			this.labelHint.Text = "Hint";
			// 
			// AnimationMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(242, 133);
			this.Controls.Add(this.panelHint);
			this.Controls.Add(this.pictureAnimation);
			this.Controls.Add(this.buttonCancel);
			this.Name = "AnimationMessageBox";
			this.SizeChanged += new System.EventHandler(this.RegisteringMessageBox_SizeChanged);
			this.Load += new System.EventHandler(this.RegisteringMessageBox_Load);
			this.Controls.SetChildIndex(this.panel, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.pictureAnimation, 0);
			this.Controls.SetChildIndex(this.panelHint, 0);
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureAnimation)).EndInit();
			this.panelHint.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.PictureBox pictureAnimation;
		protected System.Windows.Forms.Panel panelHint;
		protected System.Windows.Forms.Label labelHint;
	}
}
