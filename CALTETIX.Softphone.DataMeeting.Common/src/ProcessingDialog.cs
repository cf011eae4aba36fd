/*
 * A fixed-border window without a control box that shows a message label inside a centred panel
 * and resizes the label to fit multi-line text. Message may be set from any thread; once the
 * window handle exists, updates from other threads are marshalled to the UI thread. The user
 * cannot close the window; only the Close method here sets canClose first, and that lets
 * FormClosing go through.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <summary>
	/// ProcessingDialog の概要の説明です。
	/// </summary>
	public class ProcessingDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Panel panel;
		protected System.Windows.Forms.Label labelMessage;

		private bool canClose;
		private string message = string.Empty;
		
		public ProcessingDialog()
		{
			InitializeComponent();
		}

		public string Message {
			get {
				return this.message;
			}
			set {
				this.message = value;
				//表示済みならMessageの変更時に適切にリサイズする
				if(this.IsHandleCreated && this.InvokeRequired) {
					// BeginInvoke queues the update and returns without waiting, so the label may
					// change after the setter has returned.
					this.BeginInvoke(new SetMessageHandler(this.SetMessage), new object[]{value});
				}else {
					SetMessage(value);
				}
			}
		}

		#region デリゲート
		/// <summary>
		/// デリゲートを宣言する。
		/// </summary>
		private delegate void SetMessageHandler(string message);
		#endregion

		/// <summary>
		/// ディスポーズ処理を実装する。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingDialog));
			this.labelMessage = new System.Windows.Forms.Label();
			this.panel = new System.Windows.Forms.Panel();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(0, 0);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(50, 12);
			this.labelMessage.TabIndex = 0;
			this.labelMessage.Text = "Message";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel
			// 
			this.panel.AutoSize = true;
			this.panel.Controls.Add(this.labelMessage);
			this.panel.Location = new System.Drawing.Point(12, 24);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(84, 26);
			this.panel.TabIndex = 1;
			// 
			// ProcessingDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(198)), ((System.Byte)(212)), ((System.Byte)(216)));
			this.ClientSize = new System.Drawing.Size(115, 65);
			this.ControlBox = false;
			this.Controls.Add(this.panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProcessingDialog";
			this.ShowInTaskbar = false;
			this.Text = "ProcessingDialog";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessingDialog_FormClosing);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void Show()
		{
			TopMost = true;
			base.Show();
		}

		public void Show(IWin32Window owner,string text)
		{
			Show(owner, text, string.Empty);	
		}

		public void Show(IWin32Window owner,string text,string caption)
		{
			if(caption.Length == 0) {
				// An empty caption becomes a single space before it is assigned to Text; a null
				// caption would throw on Length.
				caption = " ";
			}

			this.Text = caption;
			Message = text;
			base.Show(owner);
		}

		public new void Close()
		{
			canClose = true;
			base.Close();
		}

		protected override void OnLoad(EventArgs e)
		{
			//真ん中あたりに表示
			panel.Left = (this.Width -panel.Width) / 2;
			base.OnLoad (e);
		}

		protected Size CaluculateTextSize(string text, Font font)
		{
			string[] lines = text.Split('\n');
			int maxWidth = 0;
			int lineHeight = 0;

			foreach(string line in lines) {
				using(Label labelTmp = new Label()) {
					labelTmp.Text = line;
					labelTmp.Font = font;
					int width = labelTmp.PreferredWidth;
					lineHeight = labelTmp.PreferredHeight;
					if(width > maxWidth) {
						maxWidth = width;
					}
				}
			}

			// The height comes from the last line measured and is multiplied by the line count, so
			// "ab\ncdef" gives the wider line's width and twice one line's height.
			return new Size(maxWidth, lineHeight * lines.Length);
		}

		private void ProcessingDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(e.CloseReason == CloseReason.UserClosing && !canClose) {
				e.Cancel = true;
			}
		}

		private void SetMessage(string message)
		{
			this.labelMessage.Text = message;
			this.labelMessage.Size = CaluculateTextSize(message, labelMessage.Font);
		}
	}
}
