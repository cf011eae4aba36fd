/*
 * Carries one received byte array to handlers of the ReceivedDataEventHandler delegate; the array
 * is set once by the constructor and then only readable.
 */
using System;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// 受信イベント情報クラス
    /// </summary>
    public class ReceivedDataEventArgs : EventArgs
    {
        private byte[] _receivedData;
        /// <summary>
        /// 受信データ
        /// </summary>
        public byte[] ReceivedData
        {
            get { return this._receivedData; }
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        /// <param name="reveivedData"></param>
        public ReceivedDataEventArgs(byte[] reveivedData) 
        {
            // Keeps the caller's array reference as given, so changes the caller later makes to
            // that array show through ReceivedData; null is not rejected.
            _receivedData = reveivedData;
        }
    }
}

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// 受信通知を伝搬するイベントハンドラ
    /// </summary>
    public delegate void ReceivedDataEventHandler(object sender, ReceivedDataEventArgs e);
}
