namespace CALTETIX.Rtc.RtcFoundationNet
{
    public class RTCTransportAPIDefines
    {
        /// <summary>
        /// 正常終了
        /// </summary>
        public const int RTC_OK = 0;

        /// <summary>
        /// 正常動作
        /// </summary>
        public const int MCU_OK = 0;

        /// <summary>
        /// 異常動作
        /// </summary>
        public const int MCU_NG = -1;


        // MCUを通じて通信するか否かを決めるシステムコンフィグの設定
        /// <summary>
        /// IEのプロキシー設定が有効の場合
        /// </summary>
        public const int MCU_PROXYSETTING_USEIE = 1;

        /// <summary>
        /// 直接接続指定の場合
        /// </summary>
        public const int MCU_PROXYSETTING_DIRECT = 2;

        /// <summary>
        /// プロキシー設定の場合
        /// </summary>
        public const int MCU_PROXYSETTING_PROXY = 4;

        /// <summary>
        /// MCUログイン完了
        /// </summary>
        public const int MCU_LOGIN_OK = 1;

        /// <summary>
        /// ログイン完了（確認？）
        /// </summary>
        public const int MCU_LOGIN_ACCEPT = 2;

        /// <summary>
        /// ログイン拒否
        /// </summary>
        public const int MCU_LOGIN_REJECT = 3;

        /// <summary>
        /// ログイン応答タイムアウト
        /// </summary>
        public const int MCU_LOGIN_TIMEOUT = 4;

        /// <summary>
        /// ログイン拒否 : リソース不足エラー
        /// </summary>
        public const int MCU_LOGIN_BUSY = 5;

        /// <summary>
        /// ログアウト完了 : 中断
        /// </summary>
        public const int MCU_LOGOUT_ABORT = 1;

        /// <summary>
        /// ログアウト完了 : 切断
        /// </summary>
        public const int MCU_LOGOUT_DISCONNECT = 2;

        /// <summary>
        /// ログアウト完了 : ログアウト
        /// </summary>
        public const int MCU_LOGOUT_ONLOGOUT = 3;

        /// <summary>
        /// MCULogoutNtfy : ログアウト
        /// </summary>
        public const int MCU_LOGOUTNTFY_LOGOUT = 1;

        /// <summary>
        /// MCULogoutNtfy : 切断
        /// </summary>
        public const int MCU_LOGOUTNTFY_DISCONNECT = 2;

        /// <summary>
        /// MCULogoutNtfy : 切断 (らいとん回線切断)
        /// </summary>
        public const int MCU_LOGOUTNTFY_LISTEN_DISCONNECT = 3;

        /// <summary>
        /// MCULogoutNtfy : ログアウト
        /// </summary>
        public const int MCU_LOGOUTNTFY_AUTO = 4;

        /// <summary>
        /// 接続確立
        /// </summary>
        public const int MCU_LISTEN_OK = 1;

        /// <summary>
        /// 接続拒否
        /// </summary>
        public const int MCU_LISTEN_REJECT = 2;

        /// <summary>
        /// 接続応答タイムアウト
        /// </summary>
        public const int MCU_LISTEN_TIMEOUT = 3;


        /// <summary>
        /// 答呼受け入れOK
        /// </summary>
        public const int MCU_ACCEPT_OK = 1;

        /// <summary>
        /// 答呼受入
        /// </summary>
        public const int MCU_ACCEPT_ACCEPT = 2;

        /// <summary>
        /// 答呼拒否
        /// </summary>
        public const int MCU_ACCEPT_REJECT = 3;

        /// <summary>
        /// 答呼応答タイムアウト
        /// </summary>
        public const int MCU_ACCEPT_BUSY = 4;

        /// <summary>
        /// MCU送信エラー：送信キュー回数アッパーリミット
        /// </summary>
        public const int MCU_MCUSEND_SENDQUEUE_UPPERLIMIT = -266985185;

        //
        // NetworkParam
        //

        // トランスポートプロトコル
        /// <summary>
        /// NetworkParam：プロトコル TCP/IP
        /// </summary>
        public const uint MCU_PROTOCOL_TCP_IP = 0x00000001;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Tunneling
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_TUNNELING = 0x00000400;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Tunneling Proxy
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_TUNNELING_PROXY = 0x00000800;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Polling SSL
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_POLLING_SSL = 0x00001000;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Polling SSL Proxy
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_POLLING_SSL_PROXY = 0x00002000;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Polling
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_POLLING = 0x00004000;

        /// <summary>
        /// NetworkParam：プロトコル HTTP Polling Proxy
        /// </summary>
        public const uint MCU_PROTOCOL_HTTP_POLLING_PROXY = 0x00008000;


        //
        // MCUCreateConnection
        //

        /// <summary>
        /// WSAEADDRINUSE
        /// </summary>
        public const int WSAEADDRINUSE = 10048;

        /// <summary>
        /// WSAEADDRNOTAVAIL
        /// </summary>
        public const int WSAEADDRNOTAVAIL = 10049;

        /// <summary>
        ///  WSAEAFNOSUPPORT
        /// </summary>
        public const int WSAEAFNOSUPPORT = 10047;

        /// <summary>
        /// WSAECONNREFUSED
        /// </summary>
        public const int WSAECONNREFUSED = 10061;

        /// <summary>
        /// WSAEDESTADDRREQ
        /// </summary>
        public const int WSAEDESTADDRREQ = 10039;

        /// <summary>
        /// WSAEFAULT
        /// </summary>
        public const int WSAEFAULT = 10014;

        /// <summary>
        /// WSAEINVAL
        /// </summary>
        public const int WSAEINVAL = 10022;

        /// <summary>
        /// WSAEISCONN
        /// </summary>
        public const int WSAEISCONN = 10056;

        /// <summary>
        /// WSAEMFILE
        /// </summary>
        public const int WSAEMFILE = 10024;

        /// <summary>
        /// WSAENETUNREACH
        /// </summary>
        public const int WSAENETUNREACH = 10051;

        /// <summary>
        /// WSAENOBUFS
        /// </summary>
        public const int WSAENOBUFS = 10055;

        /// <summary>
        /// WSAENOTCONN
        /// </summary>
        public const int WSAENOTCONN = 10057;

        /// <summary>
        /// WSAENOTSOCK
        /// </summary>
        public const int WSAENOTSOCK = 10038;

        /// <summary>
        /// WSAETIMEDOUT
        /// </summary>
        public const int WSAETIMEDOUT = 10060;

        /// <summary>
        /// WSAENETDOWN
        /// </summary>
        public const int WSAENETDOWN = 10050;

        /// <summary>
        /// WSAECONNRESET
        /// </summary>
        public const int WSAECONNRESET = 10054;

        /// <summary>
        /// WSAECONNABORTED
        /// </summary>
        public const int WSAECONNABORTED = 10053;

        /// <summary>
        /// WSAEWOULDBLOCK
        /// </summary>
        public const int WSAEWOULDBLOCK = 10035;

        /// <summary>
        /// コネクション作成結果通知：WSAEADDRINUSE
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEADDRINUSE = 10048;

        /// <summary>
        /// コネクション作成結果通知：WSAEADDRNOTAVAIL
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEADDRNOTAVAIL = 10049;

        /// <summary>
        /// コネクション作成結果通知：WSAEAFNOSUPPORT
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEAFNOSUPPORT = 10047;

        /// <summary>
        /// コネクション作成結果通知：WSAECONNREFUSED
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAECONNREFUSED = 10061;

        /// <summary>
        /// コネクション作成結果通知：WSAEDESTADDRREQ
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEDESTADDRREQ = 10039;

        /// <summary>
        /// コネクション作成結果通知：WSAEFAULT
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEFAULT = 10014;

        /// <summary>
        /// コネクション作成結果通知：WSAEISCONN
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEISCONN = 10056;

        /// <summary>
        /// コネクション作成結果通知：WSAEMFILE
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAEMFILE = 10024;

        /// <summary>
        /// コネクション作成結果通知：WSAENETUNREACH
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAENETUNREACH = 10051;

        /// <summary>
        /// コネクション作成結果通知：WSAENOBUFS
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAENOBUFS = 10055;

        /// <summary>
        /// コネクション作成結果通知：WSAENOTCONN
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAENOTCONN = 10057;

        /// <summary>
        /// コネクション作成結果通知：WSAENOTSOCK
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAENOTSOCK = 10038;

        /// <summary>
        /// コネクションがタイムアウトしました
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_WSAETIMEDOUT = 10060;

        /// <summary>
        /// ソケット接続が完了しない状況でソケットの接続を開始してから、5 分以内にソケットの接続
        /// に失敗した場合、アプリケーションが TCP ソケットの選択モードのもとでのセレクト関数の FD_CONNECT
        /// の通知を受け取る前に connect 関数は呼び出されます。ソケットが非ブロックの場合は、アプリケーションが
        /// その状態を取得する前に connect 関数は呼び出されます。こういう場合は、connect 関数はコネクショ
        /// ンがタイムアウトしました EndPoint (10060 , 0zFFFF , 0z2754 ) から返されます
        /// </summary>
        public const int MCU_ONMCUCREATECONNECTION_TIMEOUT = 1;

        //
        // MCUCloseConnection
        //

        /// <summary>
        /// WSAENETDOWN
        /// </summary>
        public const int MCU_ONMCUCLOSECONNECTION_WSAENETDOWN = 10050;

        /// <summary>
        /// MCUクローズコネクション：WSAECONNRESET
        /// </summary>
        public const int MCU_ONMCUCLOSECONNECTION_WSAECONNRESET = 10054;

        /// <summary>
        /// MCUクローズコネクション：WSAECONNABORTED
        /// </summary>
        public const int MCU_ONMCUCLOSECONNECTION_WSAECONNABORTED = 10053;

        //
        // MCUSend
        //

        /// <summary>
        /// MCU送信結果通知：送信切断エラー
        /// </summary>
        public const int MCU_ONMCUSEND_WSAENETDOWN = 10050;

        //
        // MCUReconnect
        //
        /// <summary>
        /// MCU再接続状況通知：再接続中
        /// </summary>
        public const int MCU_ONMCURECONNECT_RECONNECT = 10053;

        /// <summary>
        /// MCU再接続状況通知：接続完了
        /// </summary>
        public const int MCU_ONMCURECONNECT_CONNECTED = 0;

        //
        // 不正遷移
        //
        /// <summary>
        /// 不正遷移
        /// </summary>
        public const int MCU_COMMON_WSAEINVAL = 10022;

        /// <summary>
        /// 不定エラー
        /// </summary>
        public const int MCU_COMMON_UNKNOWN = -1;

    }
}
