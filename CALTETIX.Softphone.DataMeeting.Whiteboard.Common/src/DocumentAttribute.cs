namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// 資料属性値クラス
    /// </summary>
    public class DocumentAttribute
    {
        /// <summary>
        /// 資料属性「ホワイトボード」
        /// </summary>
        public static string WHITEBOARD = "whiteboard";

        /// <summary>
        /// 資料属性「共有」
        /// </summary>
        public static string SHARE = "share";

        /// <summary>
        /// 資料属性「登録中」
        /// </summary>
        public static string REGISTERING = "registering";

    }
}
