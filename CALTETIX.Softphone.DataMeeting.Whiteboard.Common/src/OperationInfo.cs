using System;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ドローイング操作情報
    /// </summary>
    public class OperationInfo : SerializableData
    {
        /// <summary>
        /// 操作種別
        /// </summary>
        public MoveType Type;

        /// <summary>
        /// 描画情報のxmlデータ
        /// </summary>
        public string DrawXml = string.Empty;
    }

}
