using System;
#if DOTNET1
#else
#endif
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
    public class RecvSavedDlg : Form
    {
        ///<summary>
        ///Windows フォーム デザイナ変数です。
        ///</summary>
        private System.ComponentModel.Container components = null;

        private Button btnClose;

        public FileTransferInfo TransInfo;
        public string[] SavedFilesPath;         //保存しているファイルのフルパス（ファイル名を含んでいます）
        public string SaveFolderPath;           //保存しているフォルダのパス
        public string[] SaveFileNames;         //ファイル名

        #region パーツ

        #region イメージ

        private PictureBox picFileNG;
        private PictureBox picFileOK;
        private PictureBox picSendOK;
        private PictureBox picRamp;
        private PictureBox picSendNG;

        #endregion

        #region テキスト

        private Label label1;

        #endregion

        #region リスト

        private ListBox listFile;

        #endregion

        private Button btnOpen;

        #endregion

        #region 内部クラス

        ///<summary>リスト表示用のクラス</summary>
        private class FileListItem
        {
            public string SendFileName;
            public bool IsSucceeded;

            public FileListItem(string fileName, bool isSucceeded)
            {
                this.SendFileName = fileName;
                this.IsSucceeded = isSucceeded;
            }

            public override string ToString()
            {
                return SendFileName;
            }
        }

        #endregion

        #region 開放処理

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ウィンドウデザイナで生成されたコード

        ///<summary>
        ///デザイナサポートに必要なメソッドです。このメソッドの内容をコード エディタで変更しないでください。
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CALTETIX.Softphone.DataMeeting.FileTransfer.RecvSavedDlg));
            this.btnClose = new System.Windows.Forms.Button();
            this.picFileNG = new System.Windows.Forms.PictureBox();
            this.picFileOK = new System.Windows.Forms.PictureBox();
            this.picSendOK = new System.Windows.Forms.PictureBox();
            this.picRamp = new System.Windows.Forms.PictureBox();
            this.picSendNG = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.listFile = new System.Windows.Forms.ListBox();
            this.btnOpen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picFileNG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFileOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSendOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSendNG)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(344, 175);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(98, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // picFileNG
            // 
            this.picFileNG.Image = ((System.Drawing.Image)(resources.GetObject("picFileNG.Image")));
            this.picFileNG.Location = new System.Drawing.Point(553, 105);
            this.picFileNG.Name = "picFileNG";
            this.picFileNG.Size = new System.Drawing.Size(14, 14);
            this.picFileNG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFileNG.TabIndex = 33;
            this.picFileNG.TabStop = false;
            this.picFileNG.Visible = false;
            // 
            // picFileOK
            // 
            this.picFileOK.Image = ((System.Drawing.Image)(resources.GetObject("picFileOK.Image")));
            this.picFileOK.Location = new System.Drawing.Point(553, 79);
            this.picFileOK.Name = "picFileOK";
            this.picFileOK.Size = new System.Drawing.Size(14, 14);
            this.picFileOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFileOK.TabIndex = 32;
            this.picFileOK.TabStop = false;
            this.picFileOK.Visible = false;
            // 
            // picSendOK
            // 
            this.picSendOK.Image = ((System.Drawing.Image)(resources.GetObject("picSendOK.Image")));
            this.picSendOK.Location = new System.Drawing.Point(515, 79);
            this.picSendOK.Name = "picSendOK";
            this.picSendOK.Size = new System.Drawing.Size(24, 24);
            this.picSendOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSendOK.TabIndex = 31;
            this.picSendOK.TabStop = false;
            this.picSendOK.Visible = false;
            // 
            // picRamp
            // 
            this.picRamp.Image = ((System.Drawing.Image)(resources.GetObject("picRamp.Image")));
            this.picRamp.Location = new System.Drawing.Point(17, 15);
            this.picRamp.Name = "picRamp";
            this.picRamp.Size = new System.Drawing.Size(24, 24);
            this.picRamp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picRamp.TabIndex = 30;
            this.picRamp.TabStop = false;
            // 
            // picSendNG
            // 
            this.picSendNG.Image = ((System.Drawing.Image)(resources.GetObject("picSendNG.Image")));
            this.picSendNG.Location = new System.Drawing.Point(515, 105);
            this.picSendNG.Name = "picSendNG";
            this.picSendNG.Size = new System.Drawing.Size(24, 24);
            this.picSendNG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSendNG.TabIndex = 29;
            this.picSendNG.TabStop = false;
            this.picSendNG.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(319, 19);
            this.label1.TabIndex = 28;
            this.label1.Text = "ファイルを保存しました。";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.listFile.TabIndex = 27;
            this.listFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listFile_DrawItem);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(240, 175);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(98, 23);
            this.btnOpen.TabIndex = 34;
            this.btnOpen.Text = "保存して開く";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // RecvSavedDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 208);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.picFileNG);
            this.Controls.Add(this.picFileOK);
            this.Controls.Add(this.picSendOK);
            this.Controls.Add(this.picRamp);
            this.Controls.Add(this.picSendNG);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listFile);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecvSavedDlg";
            this.Text = "ファイル保存完了";
            this.Load += new System.EventHandler(this.RecvSavedDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picFileNG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFileOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSendOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSendNG)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public RecvSavedDlg(FileTransferInfo transInfo, string[] savedFilesPath, string saveFolderPath, string[] saveFileNames)
        {
            InitializeComponent();

            #region 表示文言の設定

            {
                //フォームの背景色
                this.BackColor = Color.FromArgb(198, 212, 216);
                
                //フォームの表示文言
                this.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_Text");

                //ラベル
                this.label1.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_label_Text");
                this.label1.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
                this.label1.ForeColor = Color.FromArgb(50, 50, 50);

                //リストボックス
                this.listFile.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
                this.listFile.ForeColor = Color.FromArgb(50, 50, 50);


                //保存して開くボタン
                this.btnOpen.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_btnOpen_Text");
                this.btnOpen.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
                this.btnOpen.ForeColor = Color.FromArgb(50, 50, 50);

                //閉じるボタン
                this.btnClose.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_btnClose_Text");
                this.btnClose.Font = MessageUtil.GetMessageFont("2_5_4_0_FileTransfer_DialogsFont");
                this.btnClose.ForeColor = Color.FromArgb(50, 50, 50);
            }

            #endregion

            TransInfo = transInfo;
            this.SavedFilesPath = savedFilesPath;
            this.SaveFolderPath = saveFolderPath;
            this.SaveFileNames = saveFileNames;
        }

        #region イベント

        #region ファイル保存完了画面のロード処理

        private void RecvSavedDlg_Load(object sender, EventArgs e)
        {
            int nErrorNum = 0;

            //ファイルをリストに登録
            if (SaveFileNames != null)
            {
                bool isFileSucceeded = false;
                foreach (string fileName in SaveFileNames)
                {
                    if (fileName != null && fileName.Length > 0)
                    {
                        //成功したファイルかを判定
                        isFileSucceeded = IsFileSucceeded(fileName);
                        //リストに追加
                        listFile.Items.Add(new RecvSavedDlg.FileListItem(fileName, isFileSucceeded));
                        if (!isFileSucceeded)
                        {
                            nErrorNum++;
                        }
                    }
                }
            }
            //リストボックスの横へのスクロールを可能にする
            SetHorizontalExtent();

            if (nErrorNum > 0)
            {
                //一部のファイルの保存に失敗
                picRamp.Image = picSendNG.Image;

                //失敗時の文言をセット
                label1.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_label_Text_Error");

                //成功したファイルがなければ、保存して開くボタンを非活性にする
                if (this.SavedFilesPath == null || this.SavedFilesPath.Length == 0)
                {
                    this.btnOpen.Enabled = false;
                }
            }
            else
            {
                //全てのファイルの保存に成功
                picRamp.Image = picSendOK.Image;

                //成功時の文言をセット
                label1.Text = MessageUtil.GetMessageString("2_5_3_0_RecvSavedDlg_label_Text");
            }
            this.Activate();
        }

        #endregion

        #region HorizontalScrollbarを有効にする

        ///<summary>リストボックスの横へのスクロールを可能にする</summary>
        ///<remarks>リストボックスの横へのスクロールを可能にする</remarks>
        private void SetHorizontalExtent()
        {
            listFile.IntegralHeight = true; //IntegralHeight有効化しないと1/2(?)ItemずれたTextと画像が描画される

            int maxWidth = 0; //取り敢えず0
            using (Graphics g = listFile.CreateGraphics())
            {
                for (int i = 0; i < listFile.Items.Count; i++)
                {
                    //ファイル名の長さを測定
                    string fileName = listFile.Items[i].ToString();
                    int fileNameWidth = (int)g.MeasureString(fileName, listFile.Font).Width;
                    //画像幅も考慮
                    int itemWidth = fileNameWidth + picFileOK.Image.Width;
                    if (maxWidth < itemWidth)
                    {
                        //リストボックス最大の文字の長さを保存
                        maxWidth = itemWidth;
                    }
                }
            }
            listFile.HorizontalExtent = maxWidth;
        }

        #endregion

        #region 保存に成功したかの判定

        ///<summary>保存できたかの判定</summary>
        ///<remarks>保存できたかの判定</remarks>
        ///<param name="fileName">保存したファイル名</param>
        ///<returns>判定結果：true→成功,false→失敗</returns>
        private bool IsFileSucceeded(string fileName)
        {
            if (fileName == null || fileName.Length == 0)
            {
                return false;
            }
            if (this.SavedFilesPath == null || this.SavedFilesPath.Length == 0)
            {
                return false;
            }
            //Path.Combineを利用して確実にファイルパスを作成
            string str = Path.Combine(this.SaveFolderPath, fileName);
            foreach (string path in this.SavedFilesPath)
            {
                if (String.Compare(path, str, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region リストのDrawイベント

        private void listFile_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= listFile.Items.Count)
            {
                return;
            }
            RecvSavedDlg.FileListItem item = listFile.Items[e.Index] as RecvSavedDlg.FileListItem;
            if (item == null)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(listFile.BackColor))
            {
                //背景描画
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            //ファイルの状況による有無によって画像を変更
            Image img = null;
            if (item.IsSucceeded)
            {
                img = picFileOK.Image;
            }
            else
            {
                img = picFileNG.Image;
            }
            //画像描画
            e.Graphics.DrawImage(img, e.Bounds.Location);

            //文字列(ファイル名)描画
            Rectangle textRect = e.Bounds;
            textRect.X += img.Width;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(item.ToString(), e.Font, Brushes.Black, textRect, sf);

            //フォーカスのチェック
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                //フォーカス枠を描画
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
            }
        }

        #endregion

        #region 「保存して開く」ボタン

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        #endregion

        #region 「閉じる」ボタン

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        #endregion
        #endregion
    }
}
