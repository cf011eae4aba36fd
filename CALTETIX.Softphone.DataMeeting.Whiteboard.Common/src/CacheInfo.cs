using System.Drawing;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// キャッシュ情報クラス
    /// </summary>
    public class CacheInfo : SerializableData
    {
        /// <summary>
        /// ページ情報
        /// </summary>
        public PageInfo CachePageInfo;

        /// <summary>
        /// 資料画像パス
        /// </summary>
        public string DocumentImagePath = string.Empty;

        /// <summary>
        /// 共有描画情報パス
        /// </summary>
        public string ShareDrawInfoPath = string.Empty;

        /// <summary>
        /// 画像サイズ
        /// </summary>
        public System.Drawing.Size ImageSize = new Size();
    }
}
