#region

// <summary>
// ホワイトボード描画コントロールのスライダクラス
// </summary>

#endregion


using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ホワイトボード描画コントロールのスライダクラス
    /// </summary>
    class PointControl : UpDownBase
    {
        #region 定数
        /// <summary>
        /// デフォルトの最大サイズ
        /// </summary>
        private const int DEFAULT_MAX_SIZE = 1584;
        /// <summary>
        /// デフォルトの最小サイズ
        /// </summary>
        private const int DEFAULT_MIN_SIZE = 1;
        /// <summary>
        /// デフォルトサイズ
        /// </summary>
        private const int DEFAULT_SIZE = 3;
        /// <summary>
        /// localize
        /// </summary>
        private const string POINT_UNIT = " pt";
        #endregion

        #region インスタンス変数

        /// <summary>
        /// サイズ
        /// </summary>
        private int pointSize = DEFAULT_SIZE;
        /// <summary>
        /// 最小サイズ
        /// </summary>
        private int pointMinSize = DEFAULT_MIN_SIZE;
        /// <summary>
        /// 最大サイズ
        /// </summary>
        private int pointMaxSize = DEFAULT_MAX_SIZE;
        #endregion

        #region アクセサ

        /// <summary>
        /// サイズを取得、設定します
        /// </summary>
        public int PointSize
        {
            get { return pointSize; }
            // The setter stores the value as given, with no check against PointMinSize or
            // PointMaxSize, and leaves Text alone. The new size is shown only when UpdateEditText
            // next runs, for example on the next up or down press.
            set { pointSize = value; }
        }

        /// <summary>
        /// 最小サイズを取得、設定します
        /// </summary>
        public int PointMinSize
        {
            get { return pointMinSize; }
            set { pointMinSize = value; }
        }

        /// <summary>
        /// 最大サイズを取得、設定します
        /// </summary>
        public int PointMaxSize
        {
            get { return pointMaxSize; }
            set { pointMaxSize = value; }
        }
        #endregion
        
        #region コンストラクタ
        /// <summary>
        /// インスタンス初期化
        /// </summary>
        public PointControl()
            : base()
        {
            // With the edit box read-only, the size can change only through UpButton and
            // DownButton or the PointSize setter, not by typing.
            this.ReadOnly = true;
            this.BackColor = Color.White;
            this.ForeColor = Color.Black;
            // At construction pointSize is still DEFAULT_SIZE, so the box starts out showing "3
            // pt".
            this.Text = GetText();
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// テキスト取得
        /// </summary>
        /// <returns>テキスト</returns>
        private string GetText()
        {
            // Size and unit are joined before string.Format sees them, so 12 becomes "12 pt". The
            // joined string is used as the format string, and it holds no placeholders.
            return string.Format(this.PointSize + POINT_UNIT);
        }
        #endregion

        #region オーバーライドメソッド
        /// <summary>
        /// ダウンボタン含めた処理
        /// </summary>
        public override void DownButton()
        {
            // The strict comparison stops at PointMinSize: with the defaults, pressing down at 1
            // leaves 1. A size already below the minimum is left as it is.
            if (this.PointSize > PointMinSize)
            {
                this.PointSize--;
            }
            // The text is refreshed even when the size did not change, so a value set earlier
            // through PointSize becomes visible here.
            UpdateEditText();
        }

        /// <summary>
        /// アップボタン含めた処理
        /// </summary>
        public override void UpButton()
        {
            // With the default maximum, pressing up at 1584 leaves 1584, and a size above the
            // maximum is left unchanged.
            if (this.PointSize < PointMaxSize)
            {
                this.PointSize++;
            }
            UpdateEditText();
        }

        /// <summary>
        /// テキスト情報更新
        /// </summary>
        protected override void UpdateEditText()
        {
            // The edit box is always rebuilt from PointSize, so it never holds anything but the
            // number and its unit.
            this.Text = GetText();
        }
        #endregion

    }
}
