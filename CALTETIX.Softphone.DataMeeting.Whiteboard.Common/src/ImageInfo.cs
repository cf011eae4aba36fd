using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// 配信用画像情報
    /// </summary>
    public class ImageInfo : SerializableData
    {
        /// <summary>
        /// 画像サイズ
        /// </summary>
        public long Size;

        /// <summary>
        /// ファイル名
        /// </summary>
        public string Filename = string.Empty;

    }
}
