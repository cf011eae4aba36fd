/*
 * A modal-style dialog that asks what to do when a file name being saved already exists, and
 * records the choice for its caller. The constructor stores the folder, the file name and the list
 * of names to check. It also fills the localized texts. On load, the file name is put into the
 * message. Each button stores a Result in AskResult and closes the form. The rename button first
 * opens a nested FileNameDlg, and only closes this form if that dialog returns OK. The caller then
 * reads AskResult and FileName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// ファイル名重複確認ダイアログ
	/// </summary>
	public class SaveAskDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// 結果
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// AskResult keeps this value when the form is closed without any button, for example
			/// from the title-bar close box.
			/// </summary>
			None = 0,	//なし
			ChangeName,	//名前を変更する
			OverWrite,	//上書きする
			Cancel,		//保存しない
		}

		#region デザイン上必要な変数
		
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region フィールド
		
		/// <summary>
		/// テキストメッセージです。
		/// </summary>
		private Label txtMsg;
		
		/// <summary>
		/// BTN:名前を変更する
		/// </summary>
		private System.Windows.Forms.Button btnChangeName;

		/// <summary>
		/// BTN:上書きする
		/// </summary>
		private System.Windows.Forms.Button btnOverWrite;
	
		/// <summary>
		/// BTN:保存しない
		/// </summary>
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// フォルダです。
		/// </summary>
		public string Folder;

		/// <summary>
		/// ファイル名です。
		/// </summary>
		public string FileName;

		/// <summary>
		/// ダイアログ動作結果
		/// </summary>
		public Result AskResult;

		/// <summary>
		/// 送信の際に重複チェック用のファイル名です。
		/// </summary>
		public string[] SaveFileNames;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveAskDlg));
			this.txtMsg = new System.Windows.Forms.Label();
			this.btnChangeName = new System.Windows.Forms.Button();
			this.btnOverWrite = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtMsg
			// 
			this.txtMsg.Location = new System.Drawing.Point(16, 26);
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.Size = new System.Drawing.Size(380, 49);
			this.txtMsg.TabIndex = 0;
			this.txtMsg.Text = "保存先には同一のファイル名「##FileName##」がすでに存在します。";
			// 
			// btnChangeName
			// 
			this.btnChangeName.Location = new System.Drawing.Point(78, 93);
			this.btnChangeName.Name = "btnChangeName";
			this.btnChangeName.Size = new System.Drawing.Size(102, 23);
			this.btnChangeName.TabIndex = 0;
			this.btnChangeName.Text = "名前を変更する";
			this.btnChangeName.UseVisualStyleBackColor = true;
			this.btnChangeName.Click += new System.EventHandler(this.btnChangeName_Click);
			// 
			// btnOverWrite
			// 
			this.btnOverWrite.Location = new System.Drawing.Point(186, 93);
			this.btnOverWrite.Name = "btnOverWrite";
			this.btnOverWrite.Size = new System.Drawing.Size(102, 23);
			this.btnOverWrite.TabIndex = 1;
			this.btnOverWrite.Text = "上書きする";
			this.btnOverWrite.UseVisualStyleBackColor = true;
			this.btnOverWrite.Click += new System.EventHandler(this.btnOverWrite_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(294, 93);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(102, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "保存しない";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SaveAskDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(408, 127);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOverWrite);
			this.Controls.Add(this.btnChangeName);
			this.Controls.Add(this.txtMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveAskDlg";
			this.ShowInTaskbar = false;
			this.Text = "ファイル名の重複";
			this.Load += new System.EventHandler(this.SaveAskDlg_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="folder">フォルダ名</param>
		/// <param name="fileName">ファイル名</param>
		/// <param name="saveFileNames">重複チェック用ファイル名リスト</param>
		public SaveAskDlg(string folder, string fileName, string[] saveFileNames)
		{
			// The designer controls must exist before the lines below replace their text, font and
			// color.
			InitializeComponent();

			//******** 背景色 ********
			// 背景色
			this.BackColor = Color.FromArgb(198, 212, 216);

			//メッセージ・フォント
			this.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_Text");
			// This message still holds the file-name placeholder. The substitution is done in the
			// Load handler, once FileName has been assigned below.
			this.txtMsg.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_txtMsg_Text");
			this.txtMsg.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.txtMsg.ForeColor = Color.FromArgb(50, 50, 50);

			//メッセージ・フォント
			this.btnChangeName.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_btnChangeName_Text") + "...";
			this.btnChangeName.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.btnChangeName.ForeColor = Color.FromArgb(50, 50, 50);

			//メッセージ・フォント
			this.btnOverWrite.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_btnOverWrite_Text");
			this.btnOverWrite.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.btnOverWrite.ForeColor = Color.FromArgb(50, 50, 50);

			//メッセージ・フォント
			this.btnCancel.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_btnCancel_Text");
			this.btnCancel.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			//文字色
			this.btnCancel.ForeColor = Color.FromArgb(50, 50, 50);

			// Folder, FileName and SaveFileNames are read later by the Load handler and the rename
			// handler. AskResult starts at None so the caller can tell that no choice was made.
			this.Folder = folder;
			this.FileName = fileName;
			this.AskResult = Result.None;
			this.SaveFileNames = saveFileNames;
		}

		#region イベント処理

		/// <summary>
		/// ロード時の処理です。
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void SaveAskDlg_Load(object sender, System.EventArgs e)
		{
			this.txtMsg.Text = MessageUtil.GetMessageString("2_5_3_0_SaveAskDlg_txtMsg_Text");
			// Replaces every "###FileName###" token in the localized message. For example, with
			// FileName "report.doc", "...「###FileName###」..." becomes "...「report.doc」...".
			this.txtMsg.Text = this.txtMsg.Text.Replace("###FileName###", this.FileName);
		}

		/// <summary>
		/// BTN:[名前を変更する...]クリック時の処理
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void btnChangeName_Click(object sender, System.EventArgs e)
		{
			// Disabling the form keeps its buttons from being clicked again while the nested
			// rename dialog is open.
			this.Enabled = false;

			// The nested dialog gets the same folder, the current name and the name list this
			// dialog was given. It is shown with this form as its owner.
			FileNameDlg f = new FileNameDlg(this.Folder, this.FileName, this.SaveFileNames);
			if (f.ShowDialog(this) == DialogResult.OK)
			{
				this.Enabled = true;

				//ユーザー変更ありの場合
				this.FileName  = f.FileName;
				// On OK, FileName now holds the name returned by FileNameDlg. The caller reads
				// that name together with ChangeName after this form closes.
				this.AskResult = Result.ChangeName;
				this.Close ();
			}

			// Reached when the rename dialog returns anything but OK. The form stays open, with
			// AskResult unchanged, so the user can pick again.
			this.Enabled = true;
		}

		/// <summary>
		/// BTN:[上書きする]クリック時の処理
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void btnOverWrite_Click(object sender, System.EventArgs e)
		{
			// Overwrite keeps FileName as it was given to the constructor.
			this.AskResult = Result.OverWrite;
			this.Close ();
		}

		/// <summary>
		/// BTN:[保存しない]クリック時の処理
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">送信オブジェクトに関する情報が格納されている引数</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Unlike None, Cancel records that the user explicitly chose not to save.
			this.AskResult = Result.Cancel;
			this.Close ();
		}
		#endregion
	}
}
