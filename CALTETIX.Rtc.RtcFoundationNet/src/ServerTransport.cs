using System;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// サーバ通信用クラス
    /// </summary>
    public class ServerTransport : TransportBase
    {
        /// <summary>
        /// サーバコールバックのインスタンスを保持する
        /// </summary>
        private ServerCallbackInterface _instance;
        /// <summary>
        /// 子クラスのログクラス
        /// </summary>
        private LoggingNet _loggingNet;

        /// <summary>
        /// ログ出力レベルを設定する
        /// </summary>
        public override int LogLevel
        {
            set
            {
                // Sets this class's logger, then the base setter covers the base logger, the
                // wrapper and the data manager.
                _loggingNet.SetoutLevel(value);
                base.LogLevel = value;
            }
        }

        /// <summary>
        /// ログ出力機能名を設定する
        /// </summary>
        public override string LogFunctionName
        {
            set
            {
                _loggingNet.SetfunctionName(value);
                base.LogFunctionName = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="instance">サーバコールバックのインスタンス</param>
        public ServerTransport(ServerCallbackInterface instance, string logFileName)
            : this(instance, logFileName, MCUSendMode.Normal)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="instance">サーバコールバックのインスタンス</param>
        public ServerTransport(ServerCallbackInterface instance, string logFileName, MCUSendMode mcuSendMode)
            : base(logFileName, mcuSendMode)
        {
            // This logger is separate from the base class's private one. The LogLevel and
            // LogFunctionName overrides keep both set alike.
            _loggingNet = new LoggingNet(logFileName);
            _loggingNet.SetfunctionName("RtcFoundationNet");
            _loggingNet.SetfileName("ServerTransport.cs");

            // Every socket and MCU callback below goes to _instance without a null check, so a
            // null instance throws NullReferenceException at the first callback. The two-argument
            // constructor passes MCUSendMode.Normal, which enables saving to file on a full send
            // queue.
            _instance = instance;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        public override void Dispose()
        {
            // Only calls base, which stops the resend thread and releases the data manager, the
            // wrapper and the socket.
            base.Dispose();
        }

        /// <summary>
        /// 接続コールバック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void tcpClientCS_Connected(object sender, EventArgs e)
        {
            // TcpClientCS events reach here through the handlers subscribed in SocketConnect and
            // are passed on unchanged.
            _instance.OnSocketConnect();
        }

        /// <summary>
        /// 切断コールバック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void tcpClientCS_Disconnected(object sender, EventArgs e)
        {
            _instance.OnSocketClose();
        }

        /// <summary>
        /// 受信コールバック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void tcpClientCS_ReceivedCommand(object sender, ReceivedDataEventArgs e)
        {
            // The received array is passed on as is, with no copy.
            _instance.OnSocketReceive(e.ReceivedData);
        }

        /// <summary>
        /// MCUのListen I/Fのラップ関数
        /// </summary>
        /// <param name="serverID"></param>
        /// <param name="groupID"></param>
        /// <param name="channelID"></param>
        /// <param name="media"></param>
        /// <param name="connection"></param>
        /// <param name="timeout">msec単位で指定</param>
        /// <returns></returns>
        public IntPtr McuListen(string serverID, string groupID, uint channelID,
                                                        string media, IntPtr connection, uint timeout)
        {
            IntPtr result = this._mcuWrapper.McuListen(serverID, groupID, channelID, media, connection, timeout);
            return result;
        }

        /// <summary>
        /// MCUのAccept I/Fのラップ関数
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="status"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int McuAccept(string userID, string circuitID, int status, IntPtr channel)
        {
            int result = this._mcuWrapper.McuAccept(userID, circuitID, status, channel);
            return result;
        }

        /// <summary>
        /// MCUのAbort I/Fのラップ関数
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int McuAbort(string userID, string circuitID, IntPtr channel)
        {
            int result = this._mcuWrapper.McuAbort(userID, circuitID, channel);
            return result;
        }

        /// <summary>
        /// サーバからのログアウト応答送信のラップ関数
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <returns></returns>
        public int McuLogoutAnswer(IntPtr channel, string userID, string circuitID)
        {
            // The wrapper takes the arguments in a different order: channel moves from first to
            // last.
            int result = this._mcuWrapper.McuLogoutAnswer(userID, circuitID, channel);
            return result;
        }

        /// <summary>
        /// MCU接続コールバック
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="descriptor"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode)
        {
            // MCU notifications arrive through these overrides of TransportBase's virtual methods
            // and go unchanged to the server callback.
            _instance.OnMcuCreateConnection(connection, status, descriptor, errorcode);
        }


        /// <summary>
        /// MCU切断コールバック
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuCloseConnection(IntPtr connection, int status, int errorcode)
        {
            _instance.OnMcuCloseConnection(connection, status, errorcode);
        }

        /// <summary>
        /// MCU再接続コールバック
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode)
        {
            _instance.OnMcuReconnectStatus(connection, status, errorcode);
        }

        /// <summary>
        /// MCU受信コールバック
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="buffer"></param>
        /// <param name="size"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode)
        {
            _instance.OnMcuReceive(userID, buffer, size, errorcode);
        }

        /// <summary>
        /// MCU送信コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuSend(IntPtr channel, int status, int errorcode)
        {
            _instance.OnMcuSend(channel, status, errorcode);
        }

        /// <summary>
        /// MCU送信可能通知コールバック
        /// </summary>
        public override void OnMcuSendReady()
        {
            // The base call comes first, so the resend thread is signalled before the application
            // is told it may send again.
            base.OnMcuSendReady();
            _instance.OnMcuSendReady();
        }

        /// <summary>
        /// Listenコールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuListen(IntPtr channel, int status, int errorcode)
        {
            _instance.OnMcuListen(channel, status, errorcode);
        }
 
        /// <summary>
        /// ログイン要求コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="onetimePasswd"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuLoginRequest(IntPtr channel, string userID, string circuitID,
                                                                         string onetimePasswd, int errorcode)
        {
            _instance.OnMcuLoginRequest(channel, userID, circuitID, onetimePasswd, errorcode);
        }
        
        /// <summary>
        /// ログアウト通知コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public override void OnMcuLogoutNotification(IntPtr channel, string userID, string circuitID, int status,
                                                                                       int errorcode)
        {
            _instance.OnMcuLogoutNotification(channel, userID, circuitID, status, errorcode);
        }
    }
}
