/*
 * Shows a fixed-size dialog that lists received files with a success or failure icon, the sender,
 * and an editable save folder, so the user can choose save, save and open, or cancel. The Load
 * handler fills the list from the request parameter and stores a default result with no save
 * requested. The Save and Save-and-open handlers check the folder, rebuild the result from the
 * list, and look for existing files with the same names, asking about each one before closing with
 * Yes; Cancel closes with No. The result field is shared by all handlers, and each one replaces it
 * whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// 受信通知ダイアログ
	/// </summary>
	public class RecvNoticeDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox listFile;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtUserInfo;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtTarget;
		private System.Windows.Forms.Button btnRef;
		/// <summary>
		/// The two picture boxes stay hidden and only supply the OK and NG icon images for drawing
		/// the list, measuring its width and setting its item height.
		/// </summary>
		private System.Windows.Forms.PictureBox picFileOK;
		private System.Windows.Forms.PictureBox picFileNG;
		private System.Windows.Forms.ToolTip toolTipOpen;
		private System.Windows.Forms.FolderBrowserDialog folderDlg;

		/// <summary>
		/// ファイルリスト項目
		/// </summary>
		private class FileListItem
		{
			/// <summary>
			/// SaveFileName is the received name with any folder part removed. RecvFileName keeps
			/// the name exactly as received, and that is the value later matched against
			/// result.RecvFileNames.
			/// </summary>
			public string SaveFileName;
			public string RecvFileName;
			public bool IsSucceeded;
			
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="fileName"></param>
			/// <param name="isSucceeded"></param>
			public FileListItem(string fileName, bool isSucceeded)
			{
				this.SaveFileName = ToSaveFileName(fileName);
				this.RecvFileName = fileName;
				this.IsSucceeded = isSucceeded;
			}

			/// <summary>
			/// オブジェクトを表わす文字列を取得する
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				// The list box shows this text, and SetHorizontalExtent measures it, so only the
				// bare file name is displayed and sized.
				return SaveFileName;
			}
		}

		/// <summary>
		/// ウィンドウのフラッシュ表示のために FlashWindowEx に渡す情報
		/// </summary>
		private struct FLASHWINFO
		{
			/// <summary>
			/// cbSize must hold the byte size of this struct, which FlashWindow sets through
			/// Marshal.SizeOf before the call.
			/// </summary>
			public int cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		/// <summary>
		/// User32 DLL の FlashWindowEx メソッドを使ってウィンドウを点滅表示する
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		[DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
		private static extern bool FlashWindowEx(ref FLASHWINFO info);

		/// <summary>
		/// Disposes resources used by this form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// このメソッドの内容はフォーム デザイナで変更しないでください。
		/// コード エディタを使って内容を変更してください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecvNoticeDlg));
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.listFile = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtUserInfo = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.txtTarget = new System.Windows.Forms.TextBox();
			this.btnRef = new System.Windows.Forms.Button();
			this.picFileOK = new System.Windows.Forms.PictureBox();
			this.picFileNG = new System.Windows.Forms.PictureBox();
			this.toolTipOpen = new System.Windows.Forms.ToolTip(this.components);
			this.folderDlg = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.picFileOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileNG)).BeginInit();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 26);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(389, 23);
			this.label3.TabIndex = 9;
			this.label3.Text = "ファイルを受信します。";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 126);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 8;
			this.label2.Text = "受信ファイル";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// listFile
			// 
			this.listFile.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listFile.FormattingEnabled = true;
			this.listFile.HorizontalScrollbar = true;
			this.listFile.Location = new System.Drawing.Point(120, 126);
			this.listFile.Name = "listFile";
			this.listFile.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.listFile.Size = new System.Drawing.Size(380, 108);
			this.listFile.TabIndex = 5;
			this.listFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listFile_DrawItem);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(389, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "保存先を指定してから、保存を押してください。";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 11;
			this.label4.Text = "送信元";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUserInfo
			// 
			this.txtUserInfo.BackColor = System.Drawing.SystemColors.Window;
			this.txtUserInfo.Location = new System.Drawing.Point(120, 90);
			this.txtUserInfo.Name = "txtUserInfo";
			this.txtUserInfo.ReadOnly = true;
			this.txtUserInfo.Size = new System.Drawing.Size(380, 19);
			this.txtUserInfo.TabIndex = 4;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(404, 319);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(303, 319);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 23);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "保存";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new System.Drawing.Point(181, 319);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(117, 23);
			this.btnOpen.TabIndex = 1;
			this.btnOpen.Text = "保存して開く";
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 272);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 23);
			this.label6.TabIndex = 18;
			this.label6.Text = "保存先パス";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTarget
			// 
			this.txtTarget.Location = new System.Drawing.Point(119, 274);
			this.txtTarget.Name = "txtTarget";
			this.txtTarget.Size = new System.Drawing.Size(305, 19);
			this.txtTarget.TabIndex = 6;
			// 
			// btnRef
			// 
			this.btnRef.Location = new System.Drawing.Point(430, 272);
			this.btnRef.Name = "btnRef";
			this.btnRef.Size = new System.Drawing.Size(70, 23);
			this.btnRef.TabIndex = 7;
			this.btnRef.Text = "参照";
			this.btnRef.UseVisualStyleBackColor = true;
			this.btnRef.Click += new System.EventHandler(this.btnRef_Click);
			// 
			// picFileOK
			// 
			this.picFileOK.Image = ((System.Drawing.Image)(resources.GetObject("picFileOK.Image")));
			this.picFileOK.Location = new System.Drawing.Point(564, 162);
			this.picFileOK.Name = "picFileOK";
			this.picFileOK.Size = new System.Drawing.Size(14, 14);
			this.picFileOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picFileOK.TabIndex = 23;
			this.picFileOK.TabStop = false;
			this.picFileOK.Visible = false;
			// 
			// picFileNG
			// 
			this.picFileNG.Image = ((System.Drawing.Image)(resources.GetObject("picFileNG.Image")));
			this.picFileNG.Location = new System.Drawing.Point(564, 186);
			this.picFileNG.Name = "picFileNG";
			this.picFileNG.Size = new System.Drawing.Size(14, 15);
			this.picFileNG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picFileNG.TabIndex = 24;
			this.picFileNG.TabStop = false;
			this.picFileNG.Visible = false;
			// 
			// RecvNoticeDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(512, 352);
			this.Controls.Add(this.picFileNG);
			this.Controls.Add(this.picFileOK);
			this.Controls.Add(this.btnRef);
			this.Controls.Add(this.txtTarget);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.txtUserInfo);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecvNoticeDlg";
			this.Text = "ファイル受信";
			this.Shown += new System.EventHandler(this.RecvNoticeDlg_Shown);
			this.Load += new System.EventHandler(this.RecvNoticeDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.picFileOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFileNG)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The control passed to the constructor is kept here; nothing else in this class reads it.
		/// </summary>
		private System.Windows.Forms.Control control;
		/// <summary>
		/// The request supplies the sender, the success and failure file lists, the transfer info
		/// and the default save folder; it is only read, never changed.
		/// </summary>
		private RecvNoticeDlgParam param;
		/// <summary>
		/// Replaced whole by Load and by each button handler, so callers must read Result after the
		/// dialog closes to get the final choice.
		/// </summary>
		private RecvNoticeDlgResult result;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="control"></param>
		/// <param name="param"></param>
		public RecvNoticeDlg(System.Windows.Forms.Control control, RecvNoticeDlgParam param)
		{
			//
			// Windows フォーム デザイナ サポートに必要
			//
			InitializeComponent();

			// The fixed background colour and the texts and fonts loaded from MessageUtil below
			// replace the designer defaults, so the dialog follows the message resources and not
			// the designer strings.
			this.BackColor = System.Drawing.Color.FromArgb(198, 212, 216);

			this.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Text");
			this.label3.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_label_Message1");
			this.label3.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.label3.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.label1.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_label_Message2");
			this.label1.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.label1.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.label4.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_label_Sender");
			this.label4.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.label4.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.label2.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_label_RecvFiles");
			this.label2.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.label2.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.label6.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_label_SaveFolder");
			this.label6.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.label6.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);

			this.txtTarget.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.txtTarget.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.txtUserInfo.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.txtUserInfo.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.listFile.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.listFile.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);

			this.btnRef.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_btnRef_Text") + "...";
			this.btnRef.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.btnRef.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.btnOpen.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_btnOpen_Text");
			this.btnOpen.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.btnOpen.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.btnSave.Text = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_btnSave_Text");
			this.btnSave.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.btnSave.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.btnCancel.Text = MessageUtil.GetMessageString("2_0_0_0 Cancel");
			this.btnCancel.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
			this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);

			// リストにアイコンが見切れないよう代わり値を設定
			this.listFile.ItemHeight = this.picFileOK.Height;

			this.control = control;
			this.param = param;
			// Creating a result here means Result is never null, even if it is read before Load
			// has run.
			this.result = new RecvNoticeDlgResult();
		}

		/// <summary>
		/// ファイル受信依頼を取得する
		/// </summary>
		public RecvNoticeDlgParam Param
		{
			get { return param; }
		}

		/// <summary>
		/// ファイル受信結果を取得する
		/// </summary>
		public RecvNoticeDlgResult Result
		{
			get { return result; }
		}

		/// <summary>
		/// メッセージボックスを表示する
		/// </summary>
		/// <param name="message"></param>
		/// <param name="title"></param>
		public void ShowMessageBox(string message, string title)
		{
			MessageBox.Show(this, message, title);
		}

		/// <summary>
		/// ダイアログが表示開始するときに呼ばれる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RecvNoticeDlg_Load(object sender, System.EventArgs e)
		{
			#region ファイルリストを表示する
			string senderName = param.SenderName;
			string senderID = param.TransInfo.UserID;

			// With no sender name only the ID is shown; otherwise name and ID are joined by a
			// space, e.g. "Sato" and "u01" become "Sato u01".
			if (senderName == null || senderName.Length == 0)
				this.txtUserInfo.Text = senderID;
			else
				this.txtUserInfo.Text = senderName + " " + senderID;
			
			// Successful files are added first and failed ones after, so in list order every
			// successful item comes before any failed one.
			foreach (string fileName in param.SuccessFiles)
			{
				FileListItem item = new FileListItem(fileName, true);
				listFile.Items.Add(item);
			}
			foreach (string fileName in param.FailureFiles)
			{
				FileListItem item = new FileListItem(fileName, false);
				listFile.Items.Add(item);
			}
			
			// With no successfully received file there is nothing to save, so both save buttons
			// are turned off and only Cancel can close the dialog.
			if ((param.SuccessFiles == null) || (param.SuccessFiles.Length == 0))
			{
				this.btnOpen.Enabled = false;
				this.btnSave.Enabled = false;
			}

			// Runs after the list is filled, because the extent is measured from the items now in
			// it.
			SetHorizontalExtent();
			#endregion

			this.txtTarget.Text = param.DefSaveFolder;

			#region ヘルプを表示する

			// The tooltip stays up for 10000 ms (2 × 5000), appears after 300 ms and reappears at
			// once when moving back to the button.
			toolTipOpen.AutoPopDelay = 2 * 5000;
			toolTipOpen.InitialDelay = 300;
			toolTipOpen.ReshowDelay = 0;
			{
				string toolTipMessage = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_tooltip_message");
				toolTipOpen.SetToolTip(this.btnOpen, toolTipMessage);
			}
			#endregion

			#region 受信結果の初期化
			this.Enabled = true;

			// This default result asks for no save, so closing the window another way, such as
			// with its close box, still leaves a valid "do not save" answer.
			result = new RecvNoticeDlgResult();
			result.SaveFileFlag = false;
			result.TransInfo = param.TransInfo;
			result.OpenSavedFlag = false;
			result.SaveFolderPath = txtTarget.Text;
			result.SaveFileNames = GetSaveFileNames();
			result.RecvFileNames = GetRecvFileNames(true);
			result.RecvFailureFileNames = GetRecvFileNames(false);

			#endregion
		}

		/// <summary>
		/// ファイルリストに水平スクロールバーを表示できるように、
		/// 最大の文字列の長さを計測して設定する
		/// </summary>
		private void SetHorizontalExtent()
		{
			// IntegralHeight makes the list show only whole rows, so no item is cut off at the
			// bottom edge.
			this.listFile.IntegralHeight = true;
			
			int max = 0;
			using(System.Drawing.Graphics g = listFile.CreateGraphics())
			{
				for (int i = 0; i < listFile.Items.Count; i++)
				{
					string label = listFile.Items[i].ToString();
					// Each width is the measured text width plus the icon width, since DrawItem
					// draws the text to the right of the icon; e.g. 200 px of text plus a 14 px
					// icon gives 214.
					int w =	(int)g.MeasureString(label, listFile.Font).Width + this.picFileOK.Image.Width;
					if (max < w)
						max = w;
				}
			}
			// The widest value found becomes the scroll extent; with an empty list it stays 0, so
			// no horizontal scrollbar is needed.
			listFile.HorizontalExtent = max;
		}

		/// <summary>
		/// ダイアログが表示されたときに呼ばれる。
		/// ウィンドウを点滅表示する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RecvNoticeDlg_Shown(object sender, System.EventArgs e)
		{
			// Flashing on Shown and not on Load ensures the window handle exists and the dialog is
			// visible before the caption flashes.
			FlashWindow();
		}

		/// <summary>
		/// ウィンドウを点滅表示する
		/// </summary>
		public void FlashWindow()
		{
			// FLASHWINFO 構造体に値を設定する
			FLASHWINFO fi = new FLASHWINFO();
			fi.cbSize = Marshal.SizeOf(fi);
			// Reading Handle gives the native window that FlashWindowEx targets; the handle is
			// created here if it does not exist yet.
			fi.hwnd = this.Handle;
			fi.dwFlags = 0x00000002; // FLASHW_CAPTION
			fi.uCount = 3;           // 点滅 3回
			fi.dwTimeout = 1000;     // 点滅間隔 1秒

			// ウィンドウを点滅表示する
			FlashWindowEx(ref fi);
		}

		/// <summary>
		/// 参照が押されたときに呼ばれる
		/// フォルダ選択ダイアログを表示する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRef_Click(object sender, System.EventArgs e)
		{
			// The starting folder falls back step by step: the typed path, then the default save
			// folder, then the process current directory, stopping at the first one that exists.
			string path = txtTarget.Text;
			if (!CheckFolderPath(path))
				path = param.DefSaveFolder;
			if (!CheckFolderPath(path))
				path = System.Environment.CurrentDirectory;

			folderDlg.Description = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_folderDlg_Text");
			folderDlg.SelectedPath = path;

			if (folderDlg.ShowDialog(this) == DialogResult.OK)
			{
				// The text box changes only when the user confirms with OK; cancelling the folder
				// dialog keeps the earlier path.
				txtTarget.Text = folderDlg.SelectedPath;
			}
		}

		/// <summary>
		/// 指定のフォルダにある指定ファイルが存在するかを調べる
		/// </summary>
		/// <param name="targetDir">調べるフォルダパス</param>
		/// <param name="saveFileNames">調べるファイル名配列</param>
		/// <returns>同名ファイルが存在したファイルリスト</returns>
		private string[] VerifyRepeatNameFiles(string targetDir, string[] saveFileNames)
		{
			// Returns null when the folder does not exist; both button handlers check the folder
			// with CheckFolderPath first, so there they always get an array.
			DirectoryInfo dir = new DirectoryInfo(targetDir);
			if (dir.Exists == false)
				return null;

			List<string> repeatList = new List<string>();
			foreach (string fileName in saveFileNames)
			{
				// Each received name is cut to its bare file name before being joined to the
				// folder, so "sub\a.txt" is tested as "<folder>\a.txt", while the original
				// received name is what goes into the returned list.
				string path = Path.Combine(targetDir, ToSaveFileName(fileName));
				// Paths longer than 255 characters are not tested at all, and any exception from
				// FileInfo is ignored, so such files are never reported as clashing.
				if (path.Length <= 255)
				{
					try
					{
						FileInfo fi = new FileInfo(path);
						if (fi.Exists)
							repeatList.Add(fileName);
					}
					catch {}
				}
			}
			return repeatList.ToArray();
		}

		/// <summary>
		/// ファイルリストから受信ファイル名を取得する
		/// </summary>
		/// <param name="isSucceeded">受信済みであるか</param>
		/// <returns>受信ファイル名</returns>
		private string[] GetRecvFileNames(bool isSucceeded)
		{
			// Items keep list order, so the true and false calls return the successful and failed
			// received names in the same order the Load handler added them.
			List<string> fileNames = new List<string>();
			foreach (FileListItem item in this.listFile.Items)
			{
				if (item.IsSucceeded == isSucceeded)
					fileNames.Add(item.RecvFileName);
			}
			return fileNames.ToArray();
		}

		/// <summary>
		/// ファイルリストから受信済みファイルの保存ファイル名を取得する
		/// </summary>
		/// <returns>保存ファイル名</returns>
		private string[] GetSaveFileNames()
		{
			// Only successful items are taken, in list order, so index i here matches index i of
			// GetRecvFileNames(true); AskRepeatNameFiles depends on this pairing.
			List<string> fileNames = new List<string>();
			foreach (FileListItem item in this.listFile.Items)
			{
				if (item.IsSucceeded)
					fileNames.Add(item.SaveFileName);
			}
			return fileNames.ToArray();
		}

		/// <summary>
		/// 受信ファイル名からフォルダ部分を除いた保存ファイル名を取得する
		/// </summary>
		/// <param name="fileName">受信ファイル名</param>
		/// <returns>保存ファイル名</returns>
		private static string ToSaveFileName(string fileName)
		{
			if (fileName == null)
				return null;
			// On Windows the separators are backslash, slash and colon. "docs\a.txt" gives index 4
			// and returns "a.txt"; with no separator the index is -1 and Substring(0) returns the
			// whole name.
			int index = fileName.LastIndexOfAny(new char[] {
				Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar });
			return fileName.Substring(index + 1);
		}
		#region テンポラリファイル変更

		/// <summary>
		/// 一時ファイルのインデックスを取得する
		/// </summary>
		/// <param name="fileName">一時ファイル名</param>
		/// <returns>インデックス</returns>
		private int GetTempFileIndex(string fileName)
		{
			// The returned index is a position in RecvFileNames, and AskRepeatNameFiles uses it to
			// index SaveFileNames too, relying on both arrays being built in the same order.
			if (this.result.RecvFileNames == null)
				return -1;

			for (int i = 0; i < this.result.RecvFileNames.Length; i++)
			{
				string tempFileName = this.result.RecvFileNames[i];
				// The comparison ignores case, so "A.TXT" matches "a.txt"; the first match wins.
				if (string.Compare(tempFileName, fileName, true) == 0)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// 保存するファイル件数を取得する
		/// </summary>
		/// <returns></returns>
		private int GetSaveFileCount()
		{
			// Returns -1 when no array exists, to tell that apart from 0, an array whose entries
			// are all null.
			if (this.result.SaveFileNames == null)
				return -1;

			// Entries set to null by AskRepeatNameFiles are not counted, so the count equals the
			// files still to be saved.
			int count = 0;

			for (int i = 0; i < this.result.SaveFileNames.Length; i++)
			{
				if (this.result.SaveFileNames[i] != null)
					count ++;
			}
			return count;
		}
		#endregion

		/// <summary>
		/// フォルダパスがあるかを調べ、なければ false を返す
		/// </summary>
		/// <param name="dirPath">フォルダパス</param>
		/// <returns></returns>
		private static bool CheckFolderPath(string dirPath)
		{
			try
			{
				// Any exception while building or querying DirectoryInfo, such as from a null or
				// malformed path, is turned into false.
				DirectoryInfo dir = new DirectoryInfo(dirPath);
				if (dir.Exists == false)
					return false;
			}
			catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// ファイルパスの長さをチェックする
		/// </summary>
		/// <param name="dirPath">フォルダパス</param>
		/// <param name="fileNames">ファイル名配列</param>
		/// <returns></returns>
		private static bool CheckFilePathLength(string dirPath, string[] fileNames)
		{
			// Stops at the first combined path longer than 255 characters; an empty array passes.
			foreach (string fileName in fileNames)
			{
				string path = Path.Combine(dirPath, fileName);
				if (path.Length > 255)
					return false;
			}
			return true;
		}

		/// <summary>
		/// 保存して開くが押されたときに呼ばれる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			// The checks run in order (empty text, missing folder, not saveable), and each failure
			// shows its own message and leaves the dialog open.
			string dirPath = this.txtTarget.Text;

			//保存しない限り、次へ進めない
			if ((dirPath == null) || (dirPath.Length == 0))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_NoSaveFolderPath");
				ShowMessageBox(mes, caption);
				return;
			}
			if (!CheckFolderPath(dirPath))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_NotFoundSaveFolder");
				ShowMessageBox(mes, caption);
				return;
			}
			// FolderAccessUtil.CanSave decides whether the folder may be written to; a false
			// result stops the save here.
			if (!FolderAccessUtil.CanSave(dirPath))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_FolderCanNotAccess");
				ShowMessageBox(mes, caption);
				return;
			}

			// This result differs from the Save button's only in OpenSavedFlag being true.
			result = new RecvNoticeDlgResult();
			result.SaveFileFlag = true;
			result.TransInfo = param.TransInfo;
			result.OpenSavedFlag = true;
			result.SaveFolderPath = txtTarget.Text;
			result.SaveFileNames = GetSaveFileNames();
			result.RecvFileNames = GetRecvFileNames(true);
			result.RecvFailureFileNames = GetRecvFileNames(false);

			//ファイルの変名処理
			string[] repeatFiles = this.VerifyRepeatNameFiles(dirPath, result.RecvFileNames);
			// Clashes are found by checking the received names against files already in the chosen
			// folder.
			if (repeatFiles.Length > 0)
			{
				// The form is disabled while RepeatFileDlg is open and enabled again on both of
				// its paths.
				this.Enabled = false;
				RepeatFileDlg dlg = new RepeatFileDlg(repeatFiles);
				// Anything other than OK from the clash list returns to this dialog without
				// closing it, so the user can pick another folder.
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					this.Enabled = true;
					return;
				}
				// Asks about each clashing file in turn and writes the answers into
				// result.SaveFileNames before the dialog closes.
				AskRepeatNameFiles(repeatFiles);
				this.Enabled = true;
			}
			// Yes is returned both for save and for save-and-open; the caller tells them apart
			// through Result.OpenSavedFlag.
			DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// 保存が押されたときに呼ばれる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The same three folder checks as in btnOpen_Click, in the same order and with the
			// same messages.
			string dirPath = this.txtTarget.Text;

			//保存しない限り、次へ進めない
			if ((dirPath == null) || (dirPath.Length == 0))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_NoSaveFolderPath");
				ShowMessageBox(mes, caption);
				return;
			}
			if (!CheckFolderPath(dirPath))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_NotFoundSaveFolder");
				ShowMessageBox(mes, caption);
				return;
			}
			if (!FolderAccessUtil.CanSave(dirPath))
			{
				string caption = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_Message");
				string mes = MessageUtil.GetMessageString("2_5_3_0_RecvNoticeDlg_FolderCanNotAccess");
				ShowMessageBox(mes, caption);
				return;
			}

			// Same result as the open handler except that OpenSavedFlag is false.
			result = new RecvNoticeDlgResult();
			result.SaveFileFlag = true;
			result.TransInfo = param.TransInfo;
			result.OpenSavedFlag = false;
			result.SaveFolderPath = txtTarget.Text;
			result.SaveFileNames = GetSaveFileNames();
			result.RecvFileNames = GetRecvFileNames(true);
			result.RecvFailureFileNames = GetRecvFileNames(false);

			//ファイルの変名
			string[] repeatFiles = VerifyRepeatNameFiles(dirPath, result.RecvFileNames);
			// Same clash handling as in btnOpen_Click: cancelling the clash list keeps the dialog
			// open, otherwise each file is asked about before closing.
			if (repeatFiles.Length > 0)
			{
				this.Enabled = false;
				RepeatFileDlg dlg = new RepeatFileDlg(repeatFiles);
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					this.Enabled = true;
					return;
				}
				AskRepeatNameFiles(repeatFiles);
				this.Enabled = true;
			}
			DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// キャンセルが押されたときに呼ばれる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel still fills in the folder and all file name arrays, but with SaveFileFlag
			// false and a No dialog result.
			result = new RecvNoticeDlgResult();

			result.SaveFileFlag = false;
			result.TransInfo = param.TransInfo;
			result.OpenSavedFlag = false;
			result.SaveFolderPath = txtTarget.Text;
			result.SaveFileNames = GetSaveFileNames();
			result.RecvFileNames = GetRecvFileNames(true);
			result.RecvFailureFileNames = GetRecvFileNames(false);

			DialogResult = DialogResult.No;
			Close();
		}

		/// <summary>
		/// ファイルリストを描画する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listFile_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Items that are not FileListItem are skipped and not drawn.
			FileListItem item = listFile.Items[e.Index] as FileListItem;
			if (item == null)
				return;

			// The whole item rectangle is painted in the list background first, and because
			// SelectionMode is None no selection highlight is ever drawn.
			using(SolidBrush b = new SolidBrush(listFile.BackColor))
			{
				e.Graphics.FillRectangle(b, e.Bounds);
			}

			Image icon = null;
			if (item.IsSucceeded)
				icon = this.picFileOK.Image;
			else
				icon = this.picFileNG.Image;

			// アイコンを描画
			e.Graphics.DrawImage(icon, e.Bounds.Location);

			Rectangle textRect = e.Bounds;
			// The text starts after the icon's width so it never overlaps the icon; the same width
			// is added in SetHorizontalExtent.
			textRect.X = textRect.X + icon.Width;

			// ファイル名描画用のフォーマットを指定
			StringFormat format = new StringFormat();
			// Centred vertically, because ItemHeight was set to the icon height in the
			// constructor.
			format.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(item.ToString(), e.Font, Brushes.Black, textRect, format);

			// Only the focus rectangle reflects state; item colours do not change with focus.
			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}
		}

		/// <summary>
		/// ファイル名の重複を尋ねるメッセージを表示する
		/// </summary>
		/// <param name="repeatFiles">重複ファイル名</param>
		private void AskRepeatNameFiles(string[] repeatFiles)
		{
			// Each clashing file gets its own SaveAskDlg, which is given the folder, the bare name
			// and the current save names.
			foreach (string repeatFile in repeatFiles)
			{
				// 重複ファイル名を尋ねるダイアログを表示
				SaveAskDlg dlg = new SaveAskDlg(
					this.result.SaveFolderPath,
					ToSaveFileName(repeatFile), this.result.SaveFileNames);
				dlg.ShowDialog(this);

				// The clash list holds received names, so the index is looked up among
				// RecvFileNames and then used in the parallel SaveFileNames array; no match leaves
				// the entry as it was.
				int fileIndex = GetTempFileIndex(repeatFile);
				if (fileIndex >= 0)
				{
					// ChangeName stores the new name from the dialog, OverWrite keeps the bare
					// received name, and Cancel or any other answer stores null, which
					// GetSaveFileCount then leaves out of its count.
					if (dlg.AskResult == SaveAskDlg.Result.ChangeName)
						result.SaveFileNames[fileIndex] = dlg.FileName;
					else if (dlg.AskResult == SaveAskDlg.Result.OverWrite)
						result.SaveFileNames[fileIndex] = ToSaveFileName(repeatFile);
					else if (dlg.AskResult == SaveAskDlg.Result.Cancel)
						result.SaveFileNames[fileIndex] = null;
					else
						result.SaveFileNames[fileIndex] = null;
				}
			}
		}
	}
}
