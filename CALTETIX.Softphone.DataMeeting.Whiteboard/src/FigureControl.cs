/*
 * Declares the event data classes for whiteboard status, mouse, draw and move events, then a
 * palette of three figure-tool buttons. Each button's Tag holds its WhiteboardToolType. A click
 * copies that Tag into FigureTool and raises FigureChanged, but only while a handler is
 * subscribed. The constructor maps each tool to its button so that GetButton can find it, and it
 * sets the tooltips. Tab on a button moves focus within the palette by hand, and entering the
 * palette always focuses the line button.
 */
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

        /// <summary>
        /// Like the other string fields here, this starts as an empty string, so readers see null
        /// only if a caller sets it.
        /// </summary>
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
    /// 図形ツールの選択ボタンのUserControlです。
    /// </summary>
    public class FigureControl : UserControl
    {
        /// <summary>
        /// デザイナで使用するコンポーネントコレクションです。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The buttons are stacked at Y = 0, 23 and 46, each 22 high. The last ends at 68, inside
        /// the 69-pixel-high control.
        /// </summary>
        private ImageToggleButton buttonLine;
        private ImageToggleButton buttonRectangle;
        private ImageToggleButton buttonEllipse;
        /// <summary>
        /// The tooltip is created with components as its container, so it is disposed together with
        /// them.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The buttons are child controls, so
            // base.Dispose disposes them.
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
            // The getter returns the stored tool, which starts as Line.
            get
            {
                return this.figureTool;
            }
            // The setter only stores the value. It raises no FigureChanged and changes no button.
            set
            {
                this.figureTool = value;
            }
        }

        /// <summary>
        /// Backing delegate for FigureChanged. It is null while nobody is subscribed, and
        /// FigureButtons_Click checks for that.
        /// </summary>
        private EventHandler figureChangedHandler;
        /// <summary>
        /// 図形ツールが変更されたときに発生するイベント。
        /// </summary>
        public event EventHandler FigureChanged
        {
            add
            {
                // Combine builds a new delegate, so the lock makes the read, combine and write one
                // step against a concurrent add or remove.
                lock (this)
                {
                    this.figureChangedHandler = (EventHandler)Delegate.Combine(this.figureChangedHandler, value);
                }
            }
            remove
            {
                lock (this)
                {
                    // Removing a handler that was never added leaves the delegate unchanged.
                    // Removing the last one sets it back to null.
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

            // This must run first, because the buttons that the table and the tooltips use are
            // created here.
            InitializeComponent();
            // ワークアラウンドの応急対応用（ボタンのキー入力処理）
            this.buttonTable[WhiteboardToolType.Line] = this.buttonLine;
            this.buttonTable[WhiteboardToolType.Rectangle] = this.buttonRectangle;
            this.buttonTable[WhiteboardToolType.Ellipse] = this.buttonEllipse;

            // Each tooltip is attached to the button's ToolTipControl, not to the button itself.
            // The texts come from the message resources by key.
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

               // This is raised after FigureTool is set, so handlers that read FigureTool see the
               // new tool. For example, clicking buttonRectangle sets FigureTool to Rectangle and
               // then notifies.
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
                // The search runs over this palette's children. With wrapping, Tab on
                // buttonEllipse (TabIndex 2) goes back to buttonLine, and Shift+Tab on buttonLine
                // goes to buttonEllipse.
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
