/*
 * Shows the outcome of a file send. Each sent path is listed with an OK or NG icon, under a
 * summary lamp and message. The constructor stores the sent paths and the error list and applies
 * the localized texts. On load, every path is checked against the error list by IsFileSucceeded
 * and wrapped in a FileListItem. The horizontal scroll width is then sized to the widest entry,
 * and the lamp and message are chosen from the failure count. The list is owner-drawn:
 * listFile_DrawItem paints each row's icon and text itself, using hidden PictureBoxes as image
 * sources.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// 送信結果ダイアログ
	/// </summary>
	public class SendResultDlg : System.Windows.Forms.Form
	{
		#region デザイン上必要な変数
		
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region フィールド
		
		/// <summary>
		/// メッセージです。
		/// </summary>
		private System.Windows.Forms.Label lblMsg;
		
		/// <summary>
		/// 送信ファイルリストボックスです。
		/// </summary>
		private System.Windows.Forms.ListBox listFile;
		
		/// <summary>
		/// 閉じるボタンです。
		/// </summary>
		private System.Windows.Forms.Button btnOK;
		
		/// <summary>
		/// 送信NGイメージです。
		/// </summary>
		private System.Windows.Forms.PictureBox picSendNG;
		
		/// <summary>
		/// 送信結果ランプイメージです。
		/// </summary>
		private System.Windows.Forms.PictureBox picRamp;

		/// <summary>
		/// 送信OKイメージです。
		/// </summary>
		private System.Windows.Forms.PictureBox picSendOK;

		/// <summary>
		/// 送信失敗イメージ
		/// </summary>
		private PictureBox picFileNG;

		/// <summary>
		/// 送信成功イメージ
		/// </summary>
		private PictureBox picFileOK;

		/// <summary>
		/// 送信ファイルのパスリストです。
		/// </summary>
		public string[] SendFilesPath;

		/// <summary>
		/// 送信に失敗した原因リストです。
		/// </summary>
		public SendErrorInfo[] SendErrList;
		#endregion
		
		#region Windows フォーム デザイナでは、dispose を実行し、コンポーネント一覧の後処理を行います。
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))	{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region デザイナで使用されます。

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendResultDlg));
			this.lblMsg = new System.Windows.Forms.Label();
			this.listFile = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.picSendNG = new System.Windows.Forms.PictureBox();
			this.picRamp = new System.Windows.Forms.PictureBox();
			this.picSendOK = new System.Windows.Forms.PictureBox();
			this.picFileNG = new System.Windows.Forms.PictureBox();
			this.picFileOK = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picSendNG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picRamp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picSendOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileNG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileOK)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(48, 20);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(302, 19);
			this.lblMsg.TabIndex = 9;
			this.lblMsg.Text = "ファイルを正常に送信しました。";
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// listFile
			// 
			this.listFile.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listFile.FormattingEnabled = true;
			this.listFile.HorizontalScrollbar = true;
			this.listFile.Location = new System.Drawing.Point(12, 51);
			this.listFile.Name = "listFile";
			this.listFile.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.listFile.Size = new System.Drawing.Size(430, 108);
			this.listFile.TabIndex = 2;
			this.listFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listFile_DrawItem);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(178, 171);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(98, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// picSendNG
			// 
			this.picSendNG.Image = ((System.Drawing.Image)(resources.GetObject("picSendNG.Image")));
			this.picSendNG.Location = new System.Drawing.Point(512, 92);
			this.picSendNG.Name = "picSendNG";
			this.picSendNG.Size = new System.Drawing.Size(24, 24);
			this.picSendNG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSendNG.TabIndex = 11;
			this.picSendNG.TabStop = false;
			this.picSendNG.Visible = false;
			// 
			// picRamp
			// 
			this.picRamp.Image = ((System.Drawing.Image)(resources.GetObject("picRamp.Image")));
			this.picRamp.Location = new System.Drawing.Point(17, 15);
			this.picRamp.Name = "picRamp";
			this.picRamp.Size = new System.Drawing.Size(24, 24);
			this.picRamp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picRamp.TabIndex = 12;
			this.picRamp.TabStop = false;
			// 
			// picSendOK
			// 
			this.picSendOK.Image = ((System.Drawing.Image)(resources.GetObject("picSendOK.Image")));
			this.picSendOK.Location = new System.Drawing.Point(512, 66);
			this.picSendOK.Name = "picSendOK";
			this.picSendOK.Size = new System.Drawing.Size(24, 24);
			this.picSendOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picSendOK.TabIndex = 13;
			this.picSendOK.TabStop = false;
			this.picSendOK.Visible = false;
			// 
			// picFileNG
			// 
			this.picFileNG.Image = ((System.Drawing.Image)(resources.GetObject("picFileNG.Image")));
			this.picFileNG.Location = new System.Drawing.Point(559, 102);
			this.picFileNG.Name = "picFileNG";
			this.picFileNG.Size = new System.Drawing.Size(14, 14);
			this.picFileNG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFileNG.TabIndex = 26;
			this.picFileNG.TabStop = false;
			this.picFileNG.Visible = false;
			// 
			// picFileOK
			// 
			this.picFileOK.Image = ((System.Drawing.Image)(resources.GetObject("picFileOK.Image")));
			this.picFileOK.Location = new System.Drawing.Point(559, 76);
			this.picFileOK.Name = "picFileOK";
			this.picFileOK.Size = new System.Drawing.Size(14, 14);
			this.picFileOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFileOK.TabIndex = 25;
			this.picFileOK.TabStop = false;
			this.picFileOK.Visible = false;
			// 
			// SendResultDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(455, 206);
			this.Controls.Add(this.picFileNG);
			this.Controls.Add(this.picFileOK);
			this.Controls.Add(this.picSendOK);
			this.Controls.Add(this.picRamp);
			this.Controls.Add(this.picSendNG);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblMsg);
			this.Controls.Add(this.listFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendResultDlg";
			this.Text = "送信結果";
			this.Load += new System.EventHandler(this.SendResultDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.picSendNG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picRamp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picSendOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileNG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileOK)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="sendFilesPath">送信ファイルのパス</param>
		/// <param name="sendErrList">送信NGファイル情報</param>
		public SendResultDlg(string[] sendFilesPath, SendErrorInfo[] sendErrList)
		{
			// The designer controls, including the hidden icon PictureBoxes, must exist before
			// their properties are read or overwritten below.
			InitializeComponent();

			//******** 背景色 ********
			// 背景色
			this.BackColor = Color.FromArgb(198, 212, 216);

			//メッセージ・フォント
			this.Text = MessageUtil.GetMessageString("2_5_3_0_SendResultDlg_Text");
			this.lblMsg.Text = MessageUtil.GetMessageString("2_5_3_0_SendResultDlg_lblMsg_Text");
			this.lblMsg.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.lblMsg.ForeColor = Color.FromArgb(50, 50, 50);

			this.listFile.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.listFile.ForeColor = Color.FromArgb(50, 50, 50);

			// The OK button text comes from a shared message key rather than one specific to this
			// dialog.
			this.btnOK.Text = MessageUtil.GetMessageString("2_0_0_0 OK");
			this.btnOK.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.btnOK.ForeColor = Color.FromArgb(50, 50, 50);

			// With fixed owner drawing, every row is exactly as tall as the small file icon, so
			// one icon fills a row.
			this.listFile.ItemHeight= this.picFileOK.Height;

			// Both arrays are only read when the form loads, so they must be set before the dialog
			// is shown.
			this.SendFilesPath = sendFilesPath;
			this.SendErrList   = sendErrList;
		}

		#region イベント処理
		
		/// <summary>
		/// Loadイベント
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void SendResultDlg_Load(object sender, System.EventArgs e)
		{
			// Counts failed files. It decides between the OK and NG lamp and message.
			int ngCnt = 0;

			//事前条件
			if (this.SendFilesPath == null)
			{
				//処理なし
			}
			else
			{
				bool isSucceeded;
				// With a null path list nothing is added, ngCnt stays 0, and the success message
				// is shown for an empty list.
				foreach (string filePath in this.SendFilesPath)
				{
					// Each path is checked once here. The result is stored in the item, so drawing
					// never needs to search the error list.
					isSucceeded = this.IsFileSucceeded(filePath);
					this.listFile.Items.Add(new FileListItem(filePath, isSucceeded));
					if (isSucceeded == false)
					{
						ngCnt++;
					}
				}
			}

			// Must run after the list is filled, because it measures the items now present.
			this.SetHorizontalExtent();


			// A single failure is enough for the NG state. For example, paths {"C:\a.txt",
			// "C:\b.txt"} with an error entry "c:\A.TXT" give ngCnt 1, because the comparison
			// ignores case.
			if (ngCnt > 0)
			{
				this.picRamp.Image  = this.picSendNG.Image;
				this.lblMsg.Text    = MessageUtil.GetMessageString("2_5_3_0_SendResultDlg_lblMsg_Text_Error");
			}
			else
			{
				this.picRamp.Image  = this.picSendOK.Image;
				this.lblMsg.Text = MessageUtil.GetMessageString("2_5_3_0_SendResultDlg_lblMsg_Text");
			}
		}

		/// <summary>
		/// リストボックスに、水平スクロールバーを追加する
		/// </summary>
		private void SetHorizontalExtent()
		{
			//設定
			this.listFile.IntegralHeight = true;

			//初期化
			int maxItemWidth = 0;

			//取得
			using (Graphics g = this.listFile.CreateGraphics())
			{
				for (int i = 0; i < this.listFile.Items.Count; i++)
				{
					string s = this.listFile.Items[i].ToString();
					// Adds the icon width because the drawn text starts after the icon. For
					// example, a measured width of 200.7 is truncated to 200, and with a 14-pixel
					// icon the result is 214.
					int itemWidth = (int)(g.MeasureString(s, this.listFile.Font).Width) + this.picFileOK.Image.Width;
					if (maxItemWidth < itemWidth)
					{
						maxItemWidth = itemWidth;
					}
				}
			}

			//設定
			this.listFile.HorizontalExtent = maxItemWidth;
		}

		/// <summary>
		/// 閉じるボタンをクリック
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}
		#endregion

		#region Logic

		/// <summary>
		/// 正常な処理が行われたファイルか取得する
		/// </summary>
		/// <param name="filePath">ファイルのフルパス</param>
		/// <returns>true:正常な処理が行われた / false:正常な処理が行われなかった[または、不明]</returns>
		private bool IsFileSucceeded(string filePath)
		{
			// Returns false on the first entry whose path matches regardless of case. With an
			// empty error list, every file counts as succeeded.
			foreach (SendErrorInfo info in this.SendErrList)
			{
				//ファイル名で判断
				if (string.Compare(info.FilePath, filePath, true) == 0)
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		/// <summary>
		/// ファイルリストの描画イベント
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void listFile_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Guards against draw requests for an index outside the list, such as -1.
			if (e.Index < 0 || e.Index >= this.listFile.Items.Count)
			{
				return;
			}

			// Anything other than a FileListItem is left unpainted.
			FileListItem item = this.listFile.Items[e.Index] as FileListItem;
			if (item == null)
			{
				return;
			}

			//背景
			using (SolidBrush background = new SolidBrush(this.listFile.BackColor))
			{
				// The background is filled on every draw. Because selection is disabled, rows
				// never get a highlight color.
				e.Graphics.FillRectangle(background, e.Bounds);
			}

			{
				//イメージ
				Image icon = null;
				if (item.IsSucceeded)
				{
					icon = this.picFileOK.Image;
				}
				else
				{
					icon = this.picFileNG.Image;
				}
				// The icon is drawn at the row's top-left corner, without scaling.
				e.Graphics.DrawImage(icon, e.Bounds.Location);

				//テキスト
				Rectangle bounds = e.Bounds;
				// Moves the text right by the icon width so the two do not overlap. The same
				// offset is used in SetHorizontalExtent.
				bounds.X += icon.Width;
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				// The text is centered vertically within the row height, which was set from the
				// icon height.
				e.Graphics.DrawString(item.ToString(), e.Font, Brushes.Black, bounds, format);

				//フォーカス枠
				if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				{
					// A focus rectangle is drawn only when the row reports focus.
					ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
				}
			}
		}

		/// <summary>
		/// ファイルリストの項目
		/// </summary>
		private class FileListItem
		{
			/// <summary>
			/// ファイルのフルパス
			/// </summary>
			public string SendFileName;

			/// <summary>
			/// 正常な処理が行われたファイルか
			/// </summary>
			public bool IsSucceeded;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="fileName">ファイルのパス</param>
			/// <param name="isSucceeded">正常な処理が行われたかどうか</param>
			public FileListItem(string fileName, bool isSucceeded)
			{
				// Stores the full path as given, which is what the list shows and what the width
				// is measured from.
				this.SendFileName = fileName;
				this.IsSucceeded  = isSucceeded;
			}

			/// <summary>
			/// 文字列化
			/// </summary>
			/// <returns>ファイル名</returns>
			public override string ToString()
			{
				// Both the list painting and SetHorizontalExtent use this string, so the drawn
				// text and the measured text match.
				return this.SendFileName;
			}
		}
	}
}
