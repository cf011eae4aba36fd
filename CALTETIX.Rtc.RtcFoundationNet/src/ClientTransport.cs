/*
 * Adapts the shared transport base for client use. Login and logout requests go straight to the
 * MCU wrapper held by TransportBase. Each MCU event arriving through the base class's overridable
 * handlers is passed on, with its arguments unchanged, to the ClientCallbackInterface given to the
 * constructor. Log level and function name settings are applied both to this class's own
 * LoggingNet and to the base class. OnMcuSendReady is the only event that also runs the base
 * handler, and it does so before the application callback runs.
 */
using System;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// クライアント用トランスポート管理クラス
    /// </summary>
    public class ClientTransport : TransportBase
    {
        /// <summary>
        /// コールバックインターフェイス
        /// </summary>
        private ClientCallbackInterface _interface;

        /// <summary>
        /// ログ出力オブジェクト
        /// </summary>
        private LoggingNet _loggingNet;

        /// <summary>
        /// ログレベル設定
        /// </summary>
        public override int LogLevel
        {
            set
            {
                // The logger created in the constructor gets the new level, so output from this
                // class follows the same threshold as the base.
                this._loggingNet.SetoutLevel(value);

                // Passing the value on keeps TransportBase's logging in step; without this call
                // the base would keep its previous level while this class changed.
                base.LogLevel = value;
            }
        }

        /// <summary>
        /// ログ出力時の関数名設定
        /// </summary>
        public override string LogFunctionName
        {
            set
            {
                // Replaces the "RtcFoundationNet" name set in the constructor for this class's log
                // lines.
                this._loggingNet.SetfunctionName(value);

                // Forwarded so the base class's log lines carry the same function name as this
                // class's.
                base.LogFunctionName = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="instance">コールバックインターフェイス</param>
        /// <param name="logFileName">ログ出力ファイル名</param>
        public ClientTransport(
            ClientCallbackInterface instance,
            string logFileName) : this(instance, logFileName, MCUSendMode.Normal)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="instance">コールバックインターフェイス</param>
        /// <param name="logFileName">ログ出力ファイル名</param>
        /// <param name="mcuSendMode">送信キュー溢れ発生時のファイル保存制御</param>
        public ClientTransport(
            ClientCallbackInterface instance,
            string logFileName,
            MCUSendMode mcuSendMode) : base(logFileName, mcuSendMode)
        {

            // Stored without a null check. Every event override below calls through this field, so
            // a null instance would throw NullReferenceException on the first event.
            this._interface = instance;

            // This class keeps its own logger, writing to the same log file name that was passed
            // to the base constructor.
            this._loggingNet = new LoggingNet(logFileName);
            // Default function-name tag for log lines; the LogFunctionName setter can replace it
            // later.
            this._loggingNet.SetfunctionName("RtcFoundationNet");
            // Marks every line from this logger with the source file name ClientTransport.cs.
            this._loggingNet.SetfileName("ClientTransport.cs");
        }

        /// <summary>
        /// オブジェクトを開放する
        /// </summary>
        public override void Dispose()
        {
            // Only the base cleanup runs; this class adds nothing of its own to release.
            base.Dispose();
        }

        /// <summary>
        /// MCUログイン
        /// </summary>
        /// <param name="userID">相手UserID</param>
        /// <param name="onetimePasswd">ワンタイムパスワード</param>
        /// <param name="serverID">サーバID</param>
        /// <param name="groupID">グループID</param>
        /// <param name="channelID">ログイン時、固有のChannelIDを渡却通知する。サーバ側使用</param>
        /// <param name="media">データ別名</param>
        /// <param name="connection">データ別名</param>
        /// <param name="timeout">ログイン完了までのタイムアウト指定(ミリ秒)</param>
        /// <returns>
        ///     ハンドル
        ///         0  : 失敗
        ///             -101        ： 不正遷移
        ///             -172        ： WinSocke通信エラー
        ///             -198        ： 引数指定誤り
        ///         0以外 ： 正常
        ///             MCU_LOGINStub(原本MCULogin)の戻り値参照
        /// </returns>
        public IntPtr McuLogin(
            string userID,
            string onetimePasswd,
            string serverID,
            string groupID,
            uint channelID,
            string media,
            IntPtr connection,
            uint timeout)
        {
            // MCULoginを呼び出す
            IntPtr value = this._mcuWrapper.McuLogin(
                userID,
                onetimePasswd,
                serverID,
                groupID,
                channelID,
                media,
                connection,
                timeout);

            // 戻り値を返す
            return value;
        }

        /// <summary>
        /// MCUログアウト
        /// </summary>
        /// <param name="channel">ハンドル</param>
        /// <returns>
        ///      0    ： 正常(即座に、ログアウト完了の動作が実行される)
        ///     -101  ： 不正遷移
        ///     -163  ： WinSocket通信エラー
        ///     -198  ： 引数指定誤り
        /// </returns>
        public int McuLogout(IntPtr channel)
        {
            // MCULogoutを呼び出す
            int value = this._mcuWrapper.McuLogout(channel);

            // 戻り値を返す
            return value;
        }

        /// <summary>
        /// OnMcuCreateConnectionイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">コネクション作成結果</param>
        /// <param name="descriptor">原本はdescriptor</param>
        /// <param name="errorcode">status = MCU_NGのときのエラーコード</param>
        public override void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode)
        {
            // Connection-creation results reach the application with connection handle, status,
            // descriptor and error code unchanged. Nothing is interpreted here, so deciding what
            // to do when status is MCU_NG is left to the callback.
            this._interface.OnMcuCreateConnection(connection, status, descriptor, errorcode);
        }

        /// <summary>
        /// OnMcuCloseConnectionイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuCloseConnection(IntPtr connection, int status, int errorcode)
        {
            // Close notifications go straight to the application; status and errorcode, such as
            // the MCU_ONMCUCLOSECONNECTION_ values in RTCTransportAPIDefines, are not inspected
            // here.
            this._interface.OnMcuCloseConnection(connection, status, errorcode);
        }

        /// <summary>
        /// OnMcuReconnectStatusイベント発生時の処理
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="status">通信再接続状況通知を行う（MCU_ONMCUCREATECONNECTION_WSAEADDRINUSE、MCU_ONMCUCREATECONNECTION_WSAEADDRNOTAVAIL、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEAFNOSUPPORT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAECONNREFUSED、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEDESTADDRREQ、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEFAULT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEISCONN、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAEMFILE、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENETUNREACH、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOBUFS、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOTCONN、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAENOTSOCK、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_WSAETIMEDOUT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCUCREATECONNECTION_TIMEOUT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCURECONNECT_RECONNECT、CALTETIX.RTC.RtcFoundationNet.RTCTransportAPIDefines.MCU_ONMCURECONNECT_CONNECTED）</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode)
        {
            // Reconnect progress is passed through unchanged. For example, status is
            // MCU_ONMCURECONNECT_RECONNECT (10053) while retrying and MCU_ONMCURECONNECT_CONNECTED
            // (0) once connected again.
            this._interface.OnMcuReconnectStatus(connection, status, errorcode);
        }

        /// <summary>
        /// OnMcuReceiveイベント発生時の処理
        /// </summary>
        /// <param name="userID">UserID</param>
        /// <param name="buffer">受信データ</param>
        /// <param name="size">受信データサイズ</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode)
        {
            // The received buffer and size reach the application exactly as the base supplied
            // them. Parsing the framed message, for example with MsgLibrary.InterpretMessage, is
            // left to the callback.
            this._interface.OnMcuReceive(userID, buffer, size, errorcode);
        }

        /// <summary>
        /// OnMcuSendイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuSend(IntPtr channel, int status, int errorcode)
        {
            // Send results are forwarded as they are; a status such as MCU_ONMCUSEND_WSAENETDOWN
            // is left for the application to handle.
            this._interface.OnMcuSend(channel, status, errorcode);
        }

        /// <summary>
        /// OnMcuSendReadyイベント発生時の処理
        /// </summary>
        public override void OnMcuSendReady()
        {
            // Runs TransportBase's own send-ready handling first, so whatever the base does on
            // this event is complete before the application is told.
            base.OnMcuSendReady();

            // The application is notified last; reversing these two calls would let the callback
            // act before the base had processed the event.
            this._interface.OnMcuSendReady();
        }

        /// <summary>
        /// OnMcuLoginイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuLogin(IntPtr channel, int status, int errorcode)
        {
            // Login results such as MCU_LOGIN_OK or MCU_LOGIN_REJECT are forwarded with the
            // channel handle, which the application can compare with the handle McuLogin returned.
            this._interface.OnMcuLogin(channel, status, errorcode);
        }

        /// <summary>
        /// OnMcuLogoutイベント発生時の処理
        /// </summary>
        /// <param name="channel">チャネル番号</param>
        /// <param name="status">status</param>
        /// <param name="errorcode">エラーコード</param>
        public override void OnMcuLogout(IntPtr channel, int status, int errorcode)
        {
            // Logout completion is forwarded unchanged, with reasons such as MCU_LOGOUT_ABORT,
            // MCU_LOGOUT_DISCONNECT or MCU_LOGOUT_ONLOGOUT.
            this._interface.OnMcuLogout(channel, status, errorcode);
        }

        /// <summary>
        /// MCUGatewayLogin
        /// </summary>
        /// <param name="descriptor">original descriptor</param>
        /// <param name="userID">original userID</param>
        /// <param name="onetimepasswd">original onetimepasswd</param>
        /// <param name="serverID">original serverID</param>
        /// <param name="groupID">original groupID</param>
        /// <param name="channelID">original channelID</param>
        /// <param name="media">original media</param>
        /// <param name="timeout">original timeout</param>
        public int McuWrappedLogin(
            uint descriptor,
            string userID,
            string onetimepasswd,
            string serverID,
            string groupID,
            uint channelID,
            string media,
            uint timeout)
        {
            // マクロ化したMCULoginを呼び出す
            int result = this._mcuWrapper.Login(
                descriptor,
                userID,
                onetimepasswd,
                serverID,
                groupID,
                channelID,
                media,
                timeout);

            // 戻り値を返す
            return result;
        }

        /// <summary>
        /// MCUGatewayLogout
        /// </summary>
        /// <param name="timeout">original timeout</param>
        public int McuWrappedLogout(uint timeout)
        {
            // マクロ化したMCULogoutを呼び出す
            int result = this._mcuWrapper.Logout(timeout);

            // 戻り値を返す
            return result;
        }
    }
}
