/*
 * A FlowLayoutPanel for watch boxes that keeps two derived sizes in step with its children and
 * scroll bars. MinimizationSize is one WatchBox plus its margins and any visible scroll bars, and
 * the AutoScrollMinSize width spans a row of up to FlowBreakCount boxes. Adding or removing
 * controls refreshes the scroll width. Adding a SenderWatchBox, changing VideoEnable or a
 * scroll-bar change seen in OnStyleChanged refreshes the minimization size, and scroll-bar changes
 * also raise ScrollbarStyleChanged. Both calculations treat the first child as representative and
 * do nothing unless Controls[0] is a WatchBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// ユーザー情報表示パネル
    /// </summary>
    class VideoFlowLayoutPanel : FlowLayoutPanel
    {
        /// <summary>
        /// スクロールバー状態通知デリゲート
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="args">イベント情報</param>
        internal delegate void ScrollbarStyleChangedEventHandler(object sender, ScrollbarStyleChangedEventArgs args);
        /// <summary>
        /// スクロールバー状態通知イベント
        /// </summary>
        internal event ScrollbarStyleChangedEventHandler ScrollbarStyleChanged;
        /// <summary>
        /// Stays Empty until CalcMinimizationSize first succeeds.
        /// </summary>
        System.Drawing.Size _minimizationSize = System.Drawing.Size.Empty;
        private bool _videoEnable = false;
        /// <summary>
        /// Number of boxes per row used for the scroll width; 4 unless changed.
        /// </summary>
        private ushort _flowBreakCount = 4;
        /// <summary>
        /// Last seen scroll-bar visibility, compared in OnStyleChanged to detect a change.
        /// </summary>
        private bool _hScrollState;
        private bool _vScrollState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VideoFlowLayoutPanel()
        {
            // AutoScroll is enabled first, and the initial scroll-bar states are captured after
            // it.
            InitializeComponent();
            this._hScrollState = HScroll;
            this._vScrollState = VScroll;
        }

        /// <summary>
        /// 折り返されるビデオボックスの数
        /// </summary>
        public ushort FlowBreakCount
        {
            get { return _flowBreakCount; }
            set
            {
                // The new count does not recompute the scroll width; it takes effect at the next
                // control add or remove, OneStep or TwoStep.
                _flowBreakCount = value;
            }
        }

        /// <summary>
        /// パネルの最小化サイズを取得する
        /// </summary>
        public Size MinimizationSize
        {
            get { return _minimizationSize; }
        }

        /// <summary>
        /// ビデオ表示の有無
        /// </summary>
        public bool VideoEnable
        {
            set
            {
                // The old value is kept so the size is recalculated only on a real change, while
                // VideoVisible is pushed to each WatchBox on every set.
                bool saveVideoEnable = _videoEnable;
                _videoEnable = value;
                if (Controls != null)
                {
                    // Only WatchBox children are updated here; other controls are skipped.
                    foreach (Control control in Controls)
                    {
                        WatchBox watchBox = control as WatchBox;
                        if (watchBox != null)
                        {
                            watchBox.VideoVisible = value;
                        }
                    }
                    if (saveVideoEnable != value)
                    {
                        //最小サイズの再計算
                        CalcMinimizationSize();
                    }
                }
            }
            get { return _videoEnable; }
        }

        /// <summary>
        ///　コントロールの初期化
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // VideoFlowLayoutPanel
            //
            this.AutoScroll = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// レイアウトイベント処理
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
        }

        /// <summary>
        /// コントロール追加後のイベント処理
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Only a SenderWatchBox triggers the minimization size here; other added controls do
            // not.
            if (e.Control is SenderWatchBox)
            {
                //送信ウォッチボックスが追加されたときは最小化サイズも
                //合わせて計算する
                CalcMinimizationSize();
            }
            // The scroll size is updated before the base call raises ControlAdded, so subscribers
            // see the new value.
            ChangeAutoScrollMinSize();
            base.OnControlAdded(e);
        }

        /// <summary>
        /// コントロール削除後のイベント処理
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // Removal recomputes only the scroll width; MinimizationSize keeps its last value.
            ChangeAutoScrollMinSize();
            base.OnControlRemoved(e);
        }

        /// <summary>
        /// スタイル変更イベント
        /// </summary>
        protected override void OnStyleChanged(EventArgs e)
        {
            //スクロールバーの状態変更後の通知
            if (_vScrollState != VScroll || _hScrollState != HScroll)
            {
                // Stored first, so the calculation and the event both see the new state and
                // repeated style changes without a visibility change do not notify again.
                _vScrollState = VScroll;
                _hScrollState = HScroll;
                CalcMinimizationSize();
                if (null != ScrollbarStyleChanged)
                {
                    //スクロールバーの表示位置が変更したら通知する
                    ScrollbarStyleChanged(this, new ScrollbarStyleChangedEventArgs(HScroll, VScroll));
                }
            }
            base.OnStyleChanged(e);
        }
        
        /// <summary>
        /// 最小化状態の時のサイズを計算する
        /// </summary>
        private void CalcMinimizationSize()
        {
            //最小サイズ計算
            if (Controls == null)
            {
                return;
            }
            if (Controls.Count <= 0)
            {
                return;
            }
            //ウォッチボックス以外が先頭に並んでいるなら処理の必要はない
            if (!(Controls[0] is WatchBox))
            {
                return;
            }
            WatchBox watchBox = (WatchBox)Controls[0];
            //最小化サイズ計算
            Size minSize;
            Padding padding = watchBox.Margin;
            // Example: a 160x120 box with a margin of 3 on every side gives 166x126; with a
            // vertical scroll bar 17 wide it becomes 183x126.
            minSize = new Size(padding.Horizontal + watchBox.Width,
                               watchBox.Margin.Vertical + watchBox.Height);
            if (VScroll)
            {
                //垂直スクロールバーがあるなら、サイズに加える
                minSize.Width += SystemInformation.VerticalScrollBarWidth;
            }
            if (HScroll)
            {
                //水平スクロールバーがあるなら、サイズに加える
                minSize.Height += SystemInformation.HorizontalScrollBarHeight;
            }
            _minimizationSize = minSize;
        }

        /// <summary>
        /// 折り返しの概算幅を算出する
        /// </summary>
        /// <returns>折り返される幅</returns>
        private int CalcFlowBreakWidth()
        {
            // -1 means no width limit and is returned when there is no leading WatchBox.
            int result = -1;

            if (Controls == null || Controls.Count < 1)
            {
                //コントロールがないなら制限なしで無効
                return result;
            }
            if (!(Controls[0] is WatchBox))
            {
                //ウォッチボックスがないなら制限なしで無効
                return result;
            }
            int cnt = Controls.Count;
            // The row is capped at FlowBreakCount boxes, or at fewer when fewer controls exist.
            if (cnt > _flowBreakCount)
            {
                cnt = _flowBreakCount;
            }
            WatchBox watchBox = (WatchBox)Controls[0];
            result = watchBox.Width * cnt;
            // Example: Width 160, Left 3, margin 3 on each side, 6 controls, FlowBreakCount 4: cnt
            // = 4, 160*4 = 640, plus 3 + 7*3 + 3 = 27, giving 667.
            result += watchBox.Left + (watchBox.Margin.Horizontal + 1) * (cnt - 1) + watchBox.Margin.Right;

            return result;
        }

        /// <summary>
        /// 自動スクロールサイズを変更する
        /// </summary>
        private void ChangeAutoScrollMinSize()
        {
            if (Controls == null)
            {
                return;
            }
            // A result of -1 is used as the width as is.
            int flowBreakWidth = CalcFlowBreakWidth();

            // Both branches keep the current height, set the width to the flow-break width and
            // assign only when the value differs, so no layout is triggered when nothing changed.
            if (WrapContents)
            {
                if (flowBreakWidth != AutoScrollMinSize.Width)
                {
                    AutoScrollMinSize = new Size(flowBreakWidth, AutoScrollMinSize.Height);
                }
            }
            else
            {
                Size sz = new Size(flowBreakWidth, AutoScrollMinSize.Height);
                if (AutoScrollMinSize != sz)
                {
                    AutoScrollMinSize = sz;
                }
            }
        }

        /// <summary>
        /// ワンステップ時の処理
        /// </summary>
        public void OneStep()
        {
            // Unwrapped mode lays the boxes out in one row, and the scroll width is refreshed to
            // match.
            WrapContents = false;
            ChangeAutoScrollMinSize();
        }

        /// <summary>
        /// ツウステップ時の処理
        /// </summary>
        public void TwoStep()
        {
            // Wrapped mode breaks rows at the panel edge, and the scroll width is refreshed
            // afterwards.
            WrapContents = true;
            ChangeAutoScrollMinSize();
        }
    }
}
