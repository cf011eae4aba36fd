using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// 処理対象ファイル区分
	/// </summary>
	public enum DocumentType
    {
		/// <summary>
        /// 不明
        /// </summary>
        Unknown,

        /// <summary>
        /// ワープロ
        /// </summary>
        Word,

        /// <summary>
        /// プレゼンテーション
        /// </summary>
        PowerPoint,

        /// <summary>
        /// 表計算
        /// </summary>
        Excel,

        /// <summary>
        /// PDF
        /// </summary>
        PDF,

        /// <summary>
        /// テキスト
        /// </summary>
        Text,
    }
}
