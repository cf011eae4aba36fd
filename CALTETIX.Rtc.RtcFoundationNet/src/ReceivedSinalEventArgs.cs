using System;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// MCU受信通知イベント生成要求時に渡す引数クラス
    /// </summary>
    public class ReceivedDataEventArgs : EventArgs
    {
        /// <summary>
        /// SLAPID
        /// </summary>
        public string slapid;

        /// <summary>
        /// 受信電文
        /// </summary>
        public byte[] data;
    }

    /// <summary>
    /// 受信通知を伝搬するイベントハンドラ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ReceivedDataEventHandler(object sender, ReceivedDataEventArgs e);
}
