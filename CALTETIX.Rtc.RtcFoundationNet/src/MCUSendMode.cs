namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// 送信キュー溢れ発生時のファイル保存制御
    /// </summary>
    public enum MCUSendMode : int
    {
        /// <summary>
        /// 通常（ファイル保存する）
        /// </summary>
        Normal = 0,

        /// <summary>
        /// ファイル保存しない
        /// </summary>
        NoFileSave = 1,
    }
}
