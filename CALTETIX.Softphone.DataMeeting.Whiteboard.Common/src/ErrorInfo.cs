using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard 
{
    /// <summary>
    /// エラー情報クラス
    /// </summary>
    public class ErrorInfo : SerializableData
    {
        /// <summary>
        /// エラー内容
        /// </summary>
        public WhiteboardError Error;

        /// <summary>
        /// タグ
        /// </summary>
        public object Tag;
    }
}
