using System;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// サーバ用のコールバックインターフェイス
    /// </summary>
    public interface ServerCallbackInterface
    {
        /// <summary>
        /// ソケット接続イベント発生時の処理
        /// </summary>
        void OnSocketConnect();

        /// <summary>
        /// ソケット切断イベント発生時の処理
        /// </summary>
        void OnSocketClose();

        /// <summary>
        /// ソケット受信通知
        /// </summary>
        /// <param name="data">受信データ</param>
        void OnSocketReceive(byte[] data);

        /// <summary>
        /// OnMcu2CreateConnectionイベント、OnMcu2ReconnectCreateConnectionイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">コネクション作成結果</param>
        /// <param name="descriptor">原本はdescriptor</param>
        /// <param name="errorcode">status = MCU_NGのときのエラーコード</param>
        void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode);

        /// <summary>
        /// OnMcu2CloseConnectionイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuCloseConnection(IntPtr connection, int status, int errorcode);

        /// <summary>
        /// OnMcu2ReconnectStatusイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">通信再接続状況通知を行う（MCU_ONMCUCREATECONNECTION_WSAEADDRINUSE、MCU_ONMCUCREATECONNECTION_WSAEADDRNOTAVAIL、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEAFNOSUPPORT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAECONNREFUSED、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEDESTADDRREQ、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEFAULT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEISCONN、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEMFILE、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENETUNREACH、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOBUFS、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOTCONN、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOTSOCK、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAETIMEDOUT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_TIMEOUT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCURECONNECT_RECONNECT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCURECONNECT_CONNECTED）</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode);

        /// <summary>
        /// OnMcu2Receiveイベント発生時の処理
        /// </summary>
        /// <param name="userID">UserID</param>
        /// <param name="buffer">受信データ</param>
        /// <param name="size">受信データサイズ</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode);

        /// <summary>
        /// OnMcu2Sendイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuSend(IntPtr channel, int status, int errorcode);

        /// <summary>
        /// OnMcu2SendReadyイベント発生時の処理
        /// </summary>
        void OnMcuSendReady();

        /// <summary>
        /// OnMcu2Listenイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuListen(IntPtr channel, int status, int errorcode);

        /// <summary>
        /// OnMcuLoginRequestイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="userID">userID</param>
        /// <param name="circuitID">circuitID</param>
        /// <param name="onetimePasswd">代理クライアントの使用者の認証を行うためのワンタイムパスワード</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuLoginRequest(IntPtr channel, string userID, string circuitID, string onetimePasswd, int errorcode);

        /// <summary>
        /// OnMcuLogoutNotificationイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="userID">userID</param>
        /// <param name="circuitID">circuitID</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        void OnMcuLogoutNotification(IntPtr channel, string userID, string circuitID, int status, int errorcode);
    }
}
