using System;
using System.Collections.Generic;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// 描画情報クラス
    /// </summary>
    public class DrawInfo : SerializableData
    {
        /// <summary>
        /// 描画種別
        /// </summary>
        public DrawType Type;

        /// <summary>
        /// 描画データ(Xml)
        /// </summary>
        public string DrawXml = string.Empty;

        /// <summary>
        /// 描画するイメージデータ
        /// </summary>
        public List<ImageInfo> ImageInfos = new List<ImageInfo>();
    }
}
