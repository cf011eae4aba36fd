namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using CALTETIX.Softphone.DataMeeting;
    using CALTETIX.Softphone.DataMeeting.Common;

    #region イベント用のデータクラス

    /// <summary>
    /// ホワイトボードの状態を変更時に発生するイベントに使われるデータクラス。
    /// </summary>
    public class FlashStatusEventArgs : EventArgs
    {
        /// <summary>
        /// SWFの状態を取得する。
        /// </summary>
        public int Status;
    }

    /// <summary>
    /// ホワイトボードのマウス操作時に発生するイベントのデータクラス。
    /// </summary>
    public class FlashMouseEventArgs : EventArgs
    {
        /// <summary>
        /// マウスのX座標を取得する。
        /// </summary>
        public int X;

        /// <summary>
        /// マウスのY座標を取得する。
        /// </summary>
        public int Y;
    }

    /// <summary>
    /// ホワイトボード上でAdd/Modify/Delete操作が行われたときに発生するイベントに使われるデータクラス。
    /// </summary>
    public class FlashDrawEventArgs : FlashStatusEventArgs
    {
        /// <summary>
        /// ドキュメントのID
        /// </summary>
        public string DocId = string.Empty;

        /// <summary>
        /// ページ番号を取得する。
        /// </summary>
        public int PageNum;

        /// <summary>
        /// ホワイトボードオブジェクトのタイプ
        /// </summary>
        public FlashElementType elementType;

        /// <summary>
        /// ホワイトボードオブジェクトのディスクリプタを取得する。
        /// </summary>
        public string Descriptor = string.Empty;

        /// <summary>
        /// 操作したユーザのユーザIDを取得する。
        /// </summary>
        public string UserId = string.Empty;

        /// <summary>
        /// ホワイトボードオブジェクトを取得する。
        /// </summary>
        public string Object = string.Empty;

        public string image = string.Empty;
    }

    /// <summary>
    /// ホワイトボードオブジェクトの移動、削除を行ったときに発生するイベントに使われるデータクラス。
    /// </summary>
    public class FlashOperateEventArgs : FlashStatusEventArgs
    {
        /// <summary>
        /// 操作種別を取得する。
        /// </summary>
        public MoveType Type;

        /// <summary>
        /// ホワイトボードオブジェクトのXMLを取得する。
        /// </summary>
        public string ObjectXml = string.Empty;
    }
    #endregion

   

    /// <summary>
    /// アニメーション画像の入ったメッセージボックスを表示します。
    /// </summary>
    public class AnimationMessageBox : ProcessingDialog
    {
        /// <summary>
        /// デザイナで使用するコンポーネントコレクションです。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button buttonCancel;
        private PictureBox pictureAnimation;
        protected Panel panelHint;
        protected Label labelHint;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region デザイナ で生成されたコード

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
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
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

        private EventHandler canceledHandler;
        public event EventHandler Canceled
        {
            add
            {
                // Add and remove are serialized on this instance so concurrent subscribers do not
                // overwrite each other's combined delegate.
                lock (this)
                {
                    this.canceledHandler = (EventHandler)Delegate.Combine(this.canceledHandler, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.canceledHandler = (EventHandler)Delegate.Remove(canceledHandler, value);
                }
            }
        }

        #region プロパティの定義

        /// <summary>
        /// キャンセルボタンを使用可能にするかどうかを示す値を取得または設定する。
        /// </summary>
        public bool CancelEnabled
        {
            get
            {
                return buttonCancel.Enabled;
            }
            set
            {
                buttonCancel.Enabled = value;
            }
        }

        public bool CancelVisible
        {
            get
            {
                return buttonCancel.Visible;
            }
            set
            {
                buttonCancel.Visible = value;
                // Visible is set first; the control is then also added to or taken out of the
                // form's Controls, so a hidden cancel button no longer belongs to the form.
                if (value)
                {
                    Controls.Add(buttonCancel);
                }
                else
                {
                    Controls.Remove(buttonCancel);
                }
            }
        }

        /// <summary>
        /// このメッセージボックスに表示する画像を取得または設定する。
        /// </summary>
        public Image Animation
        {
            get
            {
                return pictureAnimation.Image;
            }
            set
            {
                pictureAnimation.Image = value;
            }
        }

        /// <summary>
        /// このメッセージボックスに表示するヒント文字列を取得または設定する。
        /// </summary>
        public string Hint
        {
            get
            {
                return labelHint.Text;
            }
            set
            {
                labelHint.Text = value;
                // The label is resized to the measured text after every change, so the hint panel
                // can grow or shrink with it.
                labelHint.Size = base.CaluculateTextSize(value, labelHint.Font);
            }
        }

        /// <summary>
        /// ヒント文字列を表示するかどうかを示す値を取得または設定する。
        /// </summary>
        public bool HintVisible
        {
            get
            {
                return panelHint.Visible;
            }
            set
            {
                panelHint.Visible = value;
                // Same pattern as CancelVisible: showing adds the hint panel back to Controls,
                // hiding removes it.
                if (value)
                {
                    Controls.Add(panelHint);
                }
                else
                {
                    Controls.Remove(panelHint);
                }
            }
        }
        #endregion

        /// <summary>
        /// <see cref="AnimationMessageBox"/>クラスのインスタンスを初期化する。
        /// </summary>
        public AnimationMessageBox()
        {
            this.InitializeComponent();
            // Replaces the designer's caption with the text from the message table once the
            // controls exist.
            buttonCancel.Text = MessageUtil.GetMessageString("2_0_0_0 Cancel");
        }

        /// <summary>
        /// 画像やメッセージが表示されたときの処置について定義する。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // コントロールの位置をずらす
            this.pictureAnimation.Top = this.panel.Bottom + 4;
            // The order matters because each Top reads the Bottom of the control placed just
            // before it: picture, then cancel button, then hint, each 4 pixels apart. This runs
            // before base.OnLoad so handlers of the Load event already see the final vertical
            // layout.
            this.buttonCancel.Top = this.pictureAnimation.Bottom + 4;
            this.panelHint.Top = this.buttonCancel.Bottom + 4;

            base.OnLoad(e);
        }

        #region イベントハンドラ

        /// <summary>
        /// キャンセルボタンがクリックされた時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            // The button is disabled before the cancel is posted, so a second click cannot queue a
            // second Canceled event. BeginInvoke lets this click handler return first; subscribers
            // then run in a later message and may close or dispose the dialog.
            this.BeginInvoke(new MethodInvoker(ExecuteCancel));
        }

        private void RegisteringMessageBox_Load(object sender, EventArgs e)
        {
            this.LayoutCancelButton();
        }

        private void RegisteringMessageBox_SizeChanged(object sender, EventArgs e)
        {
            this.LayoutCancelButton();
        }
        #endregion

        /// <summary>
        /// The message label text can change the dialog's size, so the centring is redone here as
        /// well as on load and resize.
        /// </summary>
        private void labelMessage_TextChanged(object sender, EventArgs e)
        {
            this.LayoutCancelButton();
        }

        private void LayoutCancelButton()
        {
            // Centres horizontally on the outer Width, not ClientSize, with integer division. For
            // example, Width 250 and a picture 211 wide give Left 19.
            this.pictureAnimation.Left = (this.Width - pictureAnimation.Width) / 2;
            this.buttonCancel.Left = (this.Width - buttonCancel.Width) / 2;
        }

        private void ExecuteCancel()
        {
            // With no subscribers nothing is raised, but the button stays disabled from the click.
            if (canceledHandler != null)
            {
                canceledHandler(this, new EventArgs());
            }
        }
    }

    /// <summary>
    /// 図形ツールの選択ボタンのUserControlです。
    /// </summary>
    public class FigureControl : UserControl
    {
        /// <summary>
        /// デザイナで使用するコンポーネントコレクションです。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ImageToggleButton buttonLine;
        private ImageToggleButton buttonRectangle;
        private ImageToggleButton buttonEllipse;
        private ToolTip toolTip;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region デザイナ で生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。 
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FigureControl));
            this.buttonEllipse = new ImageToggleButton();
            this.buttonRectangle = new ImageToggleButton();
            this.buttonLine = new ImageToggleButton();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // buttonEllipse
            // 
            this.buttonEllipse.AutoSize = true;
            this.buttonEllipse.BackColor = System.Drawing.Color.Transparent;
            this.buttonEllipse.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonEllipse.ClickedImage")));
            this.buttonEllipse.DisabledImage = null;
            this.buttonEllipse.FlatStyle = FlatStyle.System;
            this.buttonEllipse.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonEllipse.FocusedImage")));
            this.buttonEllipse.Location = new System.Drawing.Point(0, 46);
            this.buttonEllipse.Name = "buttonEllipse";
            this.buttonEllipse.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonEllipse.NormalImage")));
            this.buttonEllipse.Selected = false;
            this.buttonEllipse.SelectedClickedImage = null;
            this.buttonEllipse.SelectedDisabledImage = null;
            this.buttonEllipse.SelectedFocusedImage = null;
            this.buttonEllipse.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonEllipse.SelectedNormalImage")));
            this.buttonEllipse.Size = new System.Drawing.Size(23, 22);
            this.buttonEllipse.TabIndex = 2;
            this.buttonEllipse.Tag = WhiteboardToolType.Ellipse;
            this.buttonEllipse.Text = "imageToggleButton3";
            this.buttonEllipse.TextVisible = false;
            this.buttonEllipse.UseOnMouseFocus = true;
            this.buttonEllipse.UseVisualStyleBackColor = true;
            this.buttonEllipse.PreviewKeyDown += new PreviewKeyDownEventHandler(Control_PreviewKeyDown);
            this.buttonEllipse.Click += new System.EventHandler(this.FigureButtons_Click);
            // 
            // buttonRectangle
            // 
            this.buttonRectangle.AutoSize = true;
            this.buttonRectangle.BackColor = System.Drawing.Color.Transparent;
            this.buttonRectangle.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonRectangle.ClickedImage")));
            this.buttonRectangle.DisabledImage = null;
            this.buttonRectangle.FlatStyle = FlatStyle.System;
            this.buttonRectangle.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonRectangle.FocusedImage")));
            this.buttonRectangle.Location = new System.Drawing.Point(0, 23);
            this.buttonRectangle.Name = "buttonRectangle";
            this.buttonRectangle.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonRectangle.NormalImage")));
            this.buttonRectangle.Selected = false;
            this.buttonRectangle.SelectedClickedImage = null;
            this.buttonRectangle.SelectedDisabledImage = null;
            this.buttonRectangle.SelectedFocusedImage = null;
            this.buttonRectangle.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonRectangle.SelectedNormalImage")));
            this.buttonRectangle.Size = new System.Drawing.Size(23, 22);
            this.buttonRectangle.TabIndex = 1;
            this.buttonRectangle.Tag = WhiteboardToolType.Rectangle;
            this.buttonRectangle.Text = "imageToggleButton2";
            this.buttonRectangle.TextVisible = false;
            this.buttonRectangle.UseOnMouseFocus = true;
            this.buttonRectangle.UseVisualStyleBackColor = true;
            this.buttonRectangle.PreviewKeyDown += new PreviewKeyDownEventHandler(Control_PreviewKeyDown);
            this.buttonRectangle.Click += new System.EventHandler(this.FigureButtons_Click);
            // 
            // buttonLine
            // 
            this.buttonLine.AutoSize = true;
            this.buttonLine.BackColor = System.Drawing.Color.Transparent;
            this.buttonLine.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonLine.ClickedImage")));
            this.buttonLine.DisabledImage = null;
            this.buttonLine.FlatStyle = FlatStyle.System;
            this.buttonLine.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonLine.FocusedImage")));
            this.buttonLine.Location = new System.Drawing.Point(0, 0);
            this.buttonLine.Name = "buttonLine";
            this.buttonLine.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonLine.NormalImage")));
            this.buttonLine.Selected = false;
            this.buttonLine.SelectedClickedImage = null;
            this.buttonLine.SelectedDisabledImage = null;
            this.buttonLine.SelectedFocusedImage = null;
            this.buttonLine.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonLine.SelectedNormalImage")));
            this.buttonLine.Size = new System.Drawing.Size(23, 22);
            this.buttonLine.TabIndex = 0;
            this.buttonLine.Tag = WhiteboardToolType.Line;
            this.buttonLine.Text = "imageToggleButton1";
            this.buttonLine.TextVisible = false;
            this.buttonLine.UseOnMouseFocus = true;
            this.buttonLine.UseVisualStyleBackColor = true;
            this.buttonLine.PreviewKeyDown += new PreviewKeyDownEventHandler(Control_PreviewKeyDown);
            this.buttonLine.Click += new System.EventHandler(this.FigureButtons_Click);
            // 
            // FigureControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.buttonEllipse);
            this.Controls.Add(this.buttonRectangle);
            this.Controls.Add(this.buttonLine);
            this.Name = "FigureControl";
            this.Size = new System.Drawing.Size(23, 69);
            this.Enter += new System.EventHandler(this.FigureControl_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// 図形ツールの種別を取得または設定する。
        /// </summary>
        public WhiteboardToolType FigureTool
        {
            get
            {
                return this.figureTool;
            }
            set
            {
                this.figureTool = value;
            }
        }

        private EventHandler figureChangedHandler;
        /// <summary>
        /// 図形ツールが変更されたときに発生するイベント。
        /// </summary>
        public event EventHandler FigureChanged
        {
            add
            {
                lock (this)
                {
                    this.figureChangedHandler = (EventHandler)Delegate.Combine(this.figureChangedHandler, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.figureChangedHandler = (EventHandler)Delegate.Remove(this.figureChangedHandler, value);
                }
            }
        }

        // 図形ツールの種別。
        private WhiteboardToolType figureTool = WhiteboardToolType.Line;

        // ワークアラウンドの応急対応用（ボタンのキー入力処理）
        private Dictionary<WhiteboardToolType, ImageToggleButton> buttonTable = new Dictionary<WhiteboardToolType, ImageToggleButton>();


        /// <summary>
        /// <see cref="FigureControl"/>クラスのインスタンスを初期化する。
        /// </summary>
        public FigureControl()
        {

            InitializeComponent();
            // ワークアラウンドの応急対応用（ボタンのキー入力処理）
            this.buttonTable[WhiteboardToolType.Line] = this.buttonLine;
            this.buttonTable[WhiteboardToolType.Rectangle] = this.buttonRectangle;
            this.buttonTable[WhiteboardToolType.Ellipse] = this.buttonEllipse;

            this.toolTip.SetToolTip(this.buttonLine.ToolTipControl, MessageUtil.GetMessageString("2_3_3_0_Whiteboard_ToolTip_Line"));
            this.toolTip.SetToolTip(this.buttonRectangle.ToolTipControl, MessageUtil.GetMessageString("2_3_3_0_Whiteboard_ToolTip_Rectangle"));
            this.toolTip.SetToolTip(this.buttonEllipse.ToolTipControl, MessageUtil.GetMessageString("2_3_3_0_Whiteboard_ToolTip_Ellipse"));
        }


        /// <summary>
        /// 指定したツールに該当するボタンを取得する。
        /// </summary>
        /// <param name="tool"></param>
        /// <returns></returns>
        public ImageToggleButton GetButton(WhiteboardToolType tool)
        {
            ImageToggleButton button = null;
            // A tool without an entry leaves button null, so callers get null rather than an
            // exception.
            this.buttonTable.TryGetValue(tool, out button);
            return button;
        }

        private void FigureButtons_Click(object sender, System.EventArgs e)
        {
            // FigureTool is updated only when at least one FigureChanged handler is subscribed.
            if (figureChangedHandler != null)
            {
               Control button = (Control)sender;
               // Each button's Tag holds its WhiteboardToolType, set in InitializeComponent. A
               // button wired to this handler without such a Tag makes the cast throw.
               this.FigureTool = (WhiteboardToolType)button.Tag;

               figureChangedHandler(this, new EventArgs());
            }
        }

        private void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Tab without Ctrl moves focus by hand, and Shift reverses the direction. The search
            // stays on tab stops, goes into nested controls and wraps around.
            if (e.KeyCode == Keys.Tab && !e.Control)
            {
                bool forward = true;
                if(e.Shift)
                {
                    forward = false;
                }
                SelectNextControl((Control)sender, forward, true, true, true);
                // Tab is marked as an input key because focus has already been moved here. It is
                // then not handled again as dialog navigation.
                e.IsInputKey = true;
            }
        }

        private void FigureControl_Enter(object sender, EventArgs e)
        {
            // Entering the panel always focuses the line button, whichever tool is currently
            // selected.
            this.buttonLine.Focus();
        }
    }

}
