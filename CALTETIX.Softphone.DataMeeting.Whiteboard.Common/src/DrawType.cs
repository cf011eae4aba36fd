namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// 描画区分
	/// </summary>
	public enum DrawType
    {
		/// <summary>
        /// 配信描画
        /// </summary>
        Draw,

        /// <summary>
        /// キャプチャ描画
        /// </summary>
        Capture,

        /// <summary>
        /// 表示のみ
        /// </summary>
        View,

        /// <summary>
        /// マーカー
        /// </summary>
        Marker
    }
}
