using CALTETIX.Softphone.DataMeeting.Common;


namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// 資料管理クラス
    /// </summary>
    public class DocumentManager
    {
    }
}
