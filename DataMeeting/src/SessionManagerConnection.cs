/*
 * Wraps the native library RtcSvMgmNet.dll, whose static P/Invoke entry points take ANSI strings
 * through StringBuilder and return 0 or -1. Each instance method checks its arguments, calls one
 * entry point, logs entry and exit, and turns a -1 result into a SessionManagerException.
 * Constructing the object creates the logger and runs MGMInit with the main form handle.
 * CreateMeeting, AddUser and DeleteUser each send a serialized RtcTable built from the meeting id,
 * the participants and a tool list. CreateMeeting stores that tool list in a field, and AddUser
 * and DeleteUser reuse it, so CreateMeeting must run first on the same instance.
 */
using System;
using System.Text;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Collections.Generic;
using System.Xml.Serialization;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting
{
    /// <summary>
    /// SessionManagerクラス
    /// </summary>
    /// <remarks>
    /// SessionManagerとの連携を担うクラスです。
    /// </remarks>
    public class SessionManagerConnection
    {
        #region 定数

        /// <summary>
        /// 通信鍵通知発生
        /// </summary>
        public const int STATUS_REGISTCOMMUNICATIONKEYIND  = 3302;
        /// <summary>
        /// 通信鍵通知終了
        /// </summary>
        public const int STATUS_DELETECOMMUNICATIONKEYIND  = 3304;
        /// <summary>
        /// 会議の起動完了通知（アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_MEETING_START = 3201;
        /// <summary>
        /// 会議終了時応答  （アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_MEETING_END = 3202;
        /// <summary>
        /// ユーザ情報更新  （アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_ADD_USER = 3203;
        public const int RES_CMD_DEL_USER = 3204;
        /// <summary>
        /// ユーザ情報更新（ユーザログイン） （アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_LOGIN_USER = 3205;
        /// <summary>
        /// ユーザ情報更新（ユーザログアウト）（アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_LOGOUT_USER = 3206;
        /// <summary>
        /// 会議強制終了
        /// </summary>
        public const int RES_CMD_FORCE_MEETING_END = 3207;
        /// <summary>
        /// 回線切断強制要求（アプリ→セッマネ）
        /// </summary>
        public const int RES_CMD_ERROR = 3299;

        /// <summary>
        /// サーバ処理結果： OK
        /// </summary>
        public const int RC_OK = 0;
        /// <summary>
        /// サーバ処理結果： NG
        /// </summary>
        public const int RC_NG = -1;
        /// <summary>
        /// ソリューション種別（会議）
        /// </summary>
        private const string MEETING_NAME = "DataMeeting";
        /// <summary>
        /// ソリューション種別（ソリューション）
        /// </summary>
        public const string SLAPID_SOLUTION	= "10000";
        /// <summary>
        /// ソリューション種別（チャット）
        /// </summary>
        public const string SLAPID_CHAT	= "20000";
        /// <summary>
        /// ソリューション種別（ビデオ）
        /// </summary>
        public const string SLAPID_VIDEO = "30000";
        /// <summary>
        /// ソリューション種別（ファイル送受信）
        /// </summary>
        public const string SLAPID_FILETRANSFER = "40000";
        /// <summary>
        /// ソリューション種別（ホワイトボード）
        /// </summary>
        public const string SLAPID_WHITEBOARD = "50000";
        #region RtcTable
        /// <summary>
        /// user情報配信方法 （第２版シングルSAP対応新規項目）
        /// </summary>
        private const string USER_LIST_DELIVERY_WAY = "0";
        /// <summary>
        /// Copied into the CommunicationStatus field of every table that CreateRtcTable builds.
        /// </summary>
        private const string COMMUNICATION_STATUS = "2";
        /// <summary>
        /// Copied into the ErrorStatus field of every table that CreateRtcTable builds.
        /// </summary>
        private const string ERROR_STATUS = "2";
        /// <summary>
        /// ソリューション起動フラグ（BootFlg OFF）
        /// </summary>
        private const string BOOT_OFF = "0";
        /// <summary>
        /// ソリューション起動フラグ（BootFlg ON）
        /// </summary>
        private const string BOOT_ON = "1";
        #endregion
        #region ログ

        /// <summary>
        /// デフォルトのログファイル名
        /// </summary>
        private const string LOG_FILE_NAME = "DataMeeting";
        /// <summary>
        /// The constructor sets this on the logger as the function name for its entries.
        /// </summary>
        private const string LOG_FUNCTION_NAME = "DataMeeting";
        /// <summary>
        /// The constructor sets this on the logger as the source file name for its entries.
        /// </summary>
        private const string LOG_CODE_NAME = "SessionManagerConnection.cs";
        #endregion ログ

        #endregion 定数

        #region フィールド

        #region private
        /// <summary>
        /// ログ
        /// </summary>
        private LoggingNet log;
        /// <summary>
        /// ツールリスト
        /// </summary>
        private List<string> bootToolList;
        private string meetingId = string.Empty;
        #endregion private

        #endregion フィールド

        #region メソッド
        #region DLLインポート

        /// <summary>
        /// セッションマネージャの初期化処理を行います。
        /// </summary> 
        /// <param name="hWnd">メインフォームのハンドル値</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MGMInit", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MGMInit(IntPtr hWnd);
        
        /// <summary>
        /// SessionManagerの開始を開始します。
        /// </summary>
        /// <param name="param">初期化用XMLテーブル文字列
        /// ※SessionManager Interface.docのｐ.51（10　付録）を参照</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MGMStart", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MGMStart(StringBuilder param,
                                          int logLevel,
                                          int logSize,
                                          int logCount,
                                          StringBuilder ip,
                                          int startPort,
                                          int endPort,
                                          StringBuilder tmpPath);

        /// <summary>
        /// SessionManagerの終了を開始します。
        /// </summary> 
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MGMStop", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MGMStop();

        /// <summary>
        /// 会議の開始を依頼します。
        /// </summary> 
        /// <param name="param">会議情報（ＸＭＬテーブル）
        ///                     ※SessionManager Interface.docのｐ.52（10　付録）を参照</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MeetingStart", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MeetingStart(StringBuilder param);

        /// <summary>
        /// 会議の終了を依頼します。
        /// </summary> 
        /// <param name="param">会議制御情報（ＸＭＬテーブル）
        ///                     ※SessionManager Interface.docのｐ.58（10　付録）を参照</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MeetingStop", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MeetingStop(StringBuilder param);

        /// <summary>
        /// 会議への参加を依頼します。
        /// </summary> 
        /// <param name="param">会議情報・ユーザ情報（ＸＭＬテーブル）
        ///                     ※SessionManager Interface.docのｐ.74（10　付録）を参照</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MeetingUserAdd", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MeetingUserAdd(StringBuilder param);

        /// <summary>
        /// 会議からの離脱を依頼します。
        /// </summary> 
        /// <param name="param">会議情報・ユーザ情報（ＸＭＬテーブル）
        ///                     ※SessionManager Interface.docのｐ.80（10　付録）を参照</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint="MeetingUserDel", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]	
        public static extern int MeetingUserDel(StringBuilder param);


        /// <summary>
        /// コールバック関数を設定します。
        /// </summary> 
        /// <param name="callBack">コールバック関数のポインタ</param>
        /// <returns>0:正常、-1:異常</returns>
        [System.Runtime.InteropServices.DllImport("RtcSvMgmNet.dll", EntryPoint = "SetCallBack", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int SetCallBack(IntPtr callBack);
        #endregion DLLインポート
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="hWnd">メインフォームのハンドル値</param>
        public SessionManagerConnection( IntPtr hWnd )
        {
            // The logger is created before MGMInit runs, so every method of this instance can log
            // from its first line.
            log = LogUtil.CreateGuiLogInstance( LOG_FILE_NAME );
            log.SetfunctionName(LOG_FUNCTION_NAME);
            log.SetfileName(LOG_CODE_NAME);
			// The native side is initialized with the form handle as soon as the object exists,
			// before any wrapper method can be called on this instance.
			MGMInit(hWnd);
        }

        /// <summary>
        /// コールバック関数のポインタを設定する
        /// </summary>
        /// <param name="ptr">コールバック関数のポインタ</param>
        /// <returns>
        /// ResultId
        /// 0：成功
        /// 1：失敗
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int SetCallBackFunction( IntPtr ptr )
        {
            log.Debug("I_SetCallBackFunction");

            Int32 ret = 0;
            try
            {
                // A zero pointer is rejected here, so the native SetCallBack never receives it.
                if (ptr == IntPtr.Zero)
                {
                    throw new ArgumentException("SetCallBack Error : IntPtr.Zero");
                }
                ret = SessionManagerConnection.SetCallBack(ptr);
                // Only RC_NG (-1) counts as failure. Any other value, 0 or otherwise, is handed
                // back unchanged through ret.
                if(ret == RC_NG)
                {
                    throw new SessionManagerException("SetCallBack ReturnValue RC_NG");
                }
            }
            finally
            {
                // The exit line is written even when one of the exceptions above is thrown.
                log.Debug("O_SetCallBackFunction");
            }
            return ret;
        }

        /// <summary>
        /// SessionManagerを起動する
        /// </summary>
        /// <param name="nicIpAddress">
        /// NICのIPｱﾄﾞﾚｽ
        /// </param>
        /// <param name="networkInformation">
        /// ネットワーク情報
        /// </param>
        /// <param name="traceLogInformation">
        /// トレースログ情報
        /// </param>
        /// <param name="temporaryFolder">
        /// テンポラリフォルダ
        /// </param>
        /// <returns>
        /// ResultId
        /// 1：失敗
        /// 0：成功
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int StartSessionManager(
            string nicIpAddress,
            SoftphoneConnector.NetworkInformation networkInformation,
            SoftphoneConnector.TraceLogInformation traceLogInformation,
            string temporaryFolder)
        {
            log.Information("I_StartSessionManager");

            Int32 ret = 0;
            // These three checks run outside the try/finally, so each one logs the exit line
            // itself before throwing. An empty address string fails the same way as null.
            if (nicIpAddress == null || nicIpAddress.Length == 0)
            {
                log.Information("O_StartSessionManager");
                throw new ArgumentException("StartSessionManager Error : " +
                    "nicIpAddress null");
            }
            if (networkInformation == null)
            {
                log.Information("O_StartSessionManager");
                throw new ArgumentException("StartSessionManager Error : " +
                    "networkInformation null");
            }
            if (traceLogInformation == null)
            {
                log.Information("O_StartSessionmanager");
                throw new ArgumentException("StartSessionManager Error : " +
                    "traceLogInformation null");
            }
            // temporaryFolder is not checked. A null value turns into an empty StringBuilder, so
            // the native call gets an empty path.
            try
            {
                // The trace log folder is passed as MGMStart's first StringBuilder argument. The
                // container log level, the maximum log file length and the maximum log file count
                // fill the three int parameters that follow.
                StringBuilder traceLogFolder = new StringBuilder(traceLogInformation.TraceLogFolder);
                StringBuilder ip = new StringBuilder( nicIpAddress );
                StringBuilder tmp = new StringBuilder( temporaryFolder );
                // The group communication port minimum and maximum are cast to int and become the
                // start and end ports of the range given to the native side.
                ret = MGMStart(traceLogFolder,
                    traceLogInformation.ContainerLogLevel,
                    traceLogInformation.MaxLengthLogFile,
                    traceLogInformation.MaxCountMediumLogFile,
                    ip,
                    (int)networkInformation.GroupCommunicationPortMin,
                    (int)networkInformation.GroupCommunicationPortMax,
                    tmp);

                // As in the other wrappers, only -1 throws. Other nonzero codes are returned to
                // the caller.
                if( ret == RC_NG )
                {
                    throw new SessionManagerException("StartSessionManager " +
                        "ReturnValue RC_NG");
                }
            }
            finally
            {
                log.Information("O_StartSessionmanager");
            }
            return ret;
        }

        /// <summary>
        /// SessionManagerを終了する
        /// </summary>
        /// <exception>
        /// SessionManagerException
        /// </exception>
        public void StopSessionManager()
        {
            log.Information("I_StopSessionManager");
            try
            {
                // Any return value other than RC_NG is discarded, because this method returns
                // nothing.
                int ret = MGMStop();
                if(ret == RC_NG)
                {
                    throw new SessionManagerException("MGMStop ReturnValue RC_NG");
                }
            }
            finally
            {
                log.Information("O_StopSessionManager");
            }
        }
        /// <summary>
        /// 会議を開始する
        /// </summary>
        /// <param name="gId">
        /// 会議ID(GID)
        /// </param>
        /// <param name="toolList">
        /// 会議に使用するツールのリスト
        /// </param>
        /// <param name="participant">
        /// メンバーリスト
        /// </param>
        /// <returns>
        /// ResultId
        /// 1：失敗
        /// 0：成功
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int CreateMeeting(
            string gId,
            uint toolList,
            RtcTableParticipant[] participant)
        {
            log.Information("I_CreateMeeting");
            Int32 ret = 0;
            try
            {
                // Validation runs inside the try here, so the finally block logs the exit line
                // even when these ArgumentExceptions are thrown.
                if (gId == null || gId.Length == 0)
                {
                    throw new ArgumentException("CreateMeeting Error : gId null");
                }
                if (participant == null || participant.Length == 0)
                {
                    throw new ArgumentException(
                        "CreateMeeting Error : participant null");
                }

                // This must come before CreateRtcTable, which iterates the bootToolList field. The
                // call replaces the list kept from any earlier CreateMeeting, and AddUser and
                // DeleteUser later send that list again.
                SetBootToolList(toolList);

                // The same table builder serves AddUser and DeleteUser, so all three send one
                // table layout.
                string rtcTable = CreateRtcTable(gId, participant);

                StringBuilder param = new StringBuilder(rtcTable);
                ret = MeetingStart(param);
                // For example, MeetingStart returning -1 throws, while 0 is returned as the
                // result.
                if(ret == RC_NG )
                {
                    throw new SessionManagerException(
                        "CreateMeeting ReturnValue RC_NG");
                }
            }
            finally 
            {
                log.Information("O_CreateMeeting");
            }
            return ret;
        }

        /// <summary>
        /// 会議を終了する
        /// </summary>
        /// <param name="gId">
        /// 会議ID(GID)
        /// </param>
        /// <returns>
        /// ResultId
        /// 1：失敗
        /// 0：成功
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int EndMeeting(string gId)
        {
            log.Information("I_EndMeeting");
            Int32 ret = 0;
            try
            {
                if (gId == null || gId.Length == 0)
                {
                    throw new ArgumentException("EndMeeting Error : gId null");
                }

                // Unlike the other meeting calls, MeetingStop receives the bare meeting id, not a
                // serialized RtcTable.
                StringBuilder param = new StringBuilder(gId);
                ret = MeetingStop(param);
                if (ret == RC_NG)
                {
                    throw new SessionManagerException(
                        "EndMeeting ReturnValue RC_NG");
                }
            }
            finally 
            {
                log.Information("O_EndMeeting");
            }
            return ret;
        }

        /// <summary>
        /// 会議に参加する
        /// </summary>
        /// <param name="gId">
        /// 会議ID(GID)
        /// </param>
        /// <param name="participant">
        /// メンバーリスト
        /// </param>
        /// <returns>
        /// ResultId
        /// 1：失敗
        /// 0：成功
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int AddUser(string gId, RtcTableParticipant[] participant)
        {
            log.Information("I_AddUser");
            Int32 ret = 0;
            try
            {
                if (gId == null || gId.Length == 0)
                {
                    throw new ArgumentException("AddUser Error : gId null");
                }
                if (participant == null || participant.Length == 0)
                {
                    throw new ArgumentException(
                        "AddUser Error : participant null");
                }

                // The tool section comes from bootToolList as CreateMeeting last set it. If
                // CreateMeeting has not run on this instance, the field is still null and building
                // the table fails.
                string rtcTable = CreateRtcTable(gId, participant);

                StringBuilder param = new StringBuilder(rtcTable);
                // The native call receives the whole participant array in one table, so adding
                // several users takes a single call.
                ret = MeetingUserAdd(param);
                if (ret == RC_NG)
                {
                    throw new SessionManagerException(
                        "AddUser ReturnValue RC_NG");
                }
            }
            finally
            {
                log.Information("O_AddUser");
            }
            return ret;
        }

        /// <summary>
        /// 会議から離脱する
        /// </summary>
        /// <param name="gId">
        /// 会議ID(GID)
        /// </param>
        /// <param name="participant">
        /// メンバーリスト
        /// </param>
        /// <returns>
        /// ResultId
        /// 1：失敗
        /// 0：成功
        /// </returns>
        /// <exception>
        /// ArgumentException
        /// SessionManagerException
        /// </exception>
        public int DeleteUser(
            string gId, 
            RtcTableParticipant[] participant)
        {
            log.Information("I_DeleteUser");
            Int32 ret = 0;
            try
            {
                if (gId == null || gId.Length == 0)
                {
                    throw new ArgumentException("DeleteUser Error : gId null");
                }
                if (participant == null || participant.Length == 0)
                {
                    throw new ArgumentException(
                        "DeleteUser Error : participant null");
                }

                // The table is built exactly as in AddUser, including the tool entries stored by
                // the last CreateMeeting. Only the native entry point differs.
                string rtcTable = CreateRtcTable(gId, participant);

                StringBuilder param = new StringBuilder(rtcTable);
                // A -1 result throws below. Any other value is returned.
                ret = MeetingUserDel(param);
                if (ret == RC_NG)
                {
                    throw new SessionManagerException(
                        "DeleteUser ReturnValue RC_NG");
                }
            }
            finally 
            {
                log.Information("O_DeleteUser");
            }
            return ret;
        }
        /// <summary>
        /// ツールリストを設定する
        /// </summary>
        /// <param name="toolList">ツールリスト</param>
        private void SetBootToolList(uint toolList)
        {
            // A new list is built on each call, so tools from an earlier meeting do not carry
            // over. If toolList has none of the tested bits set, the list is empty and the table
            // gets no tool entries.
            bootToolList = new List<string>();
            
            // Each test is a bitwise AND against a flag defined on MainForm. Bits that none of the
            // five tests check are ignored.
            if ((toolList & MainForm.DATAMEETING_TOOL_OPERATOR) != 0)
            {
                bootToolList.Add(SLAPID_SOLUTION);
            }
            if ((toolList & MainForm.DATAMEETING_TOOL_CHAT) != 0)
            {
                bootToolList.Add(SLAPID_CHAT);
            }
            if ((toolList & MainForm.DATAMEETING_TOOL_FILE_TRANSFER) != 0)
            {
                bootToolList.Add(SLAPID_FILETRANSFER);
            }
            // Video is tested after file transfer, so the list order is not the numeric order of
            // the ids. If the chat, file transfer and video bits are all set, the list is "20000",
            // "40000", "30000".
            if ((toolList & MainForm.DATAMEETING_TOOL_VIDEO) != 0)
            {
                bootToolList.Add(SLAPID_VIDEO);
            }
            if ((toolList & MainForm.DATAMEETING_TOOL_WHITEBOARD) != 0)
            {
                bootToolList.Add(SLAPID_WHITEBOARD);
            }

        }

        /// <summary>
        /// RtcTableを生成する
        /// </summary>
        /// <param name="gId">GID</param>
        /// <param name="participant">参加者情報</param>
        /// <returns>RtcTable文字列</returns>
        private string CreateRtcTable(
            string gId,
            RtcTableParticipant[] participant)
        {
            // Items are collected as plain objects because the table holds mixed entry types in
            // one array.
            RtcTable table = new RtcTable();

            // 会議情報
            RtcTableCommunicationInfo commInfo = new RtcTableCommunicationInfo();
            // Local time is used, and the same instant feeds both the start and the end string.
            DateTime dt = DateTime.Now;
            // The format gives a 14-digit string: four-digit year, then month, day, hour, minute
            // and second, each as two digits.
            string st = dt.ToString("yyyyMMddHHmmss");
            // The end time is set one year after the start. AddYears maps February 29 to February
            // 28 when the target year has no leap day.
            string et = dt.AddYears(1).ToString("yyyyMMddHHmmss");
            commInfo.CommunicationID = gId;
            commInfo.CommunicationName = MEETING_NAME;
            commInfo.StartDateTime = st;
            commInfo.EndDateTime = et;
            commInfo.UserListDeliveryWay = USER_LIST_DELIVERY_WAY;
            commInfo.CommunicationStatus = COMMUNICATION_STATUS;
            commInfo.ErrorStatus = ERROR_STATUS;
            // ソリューション情報
            List<RtcTableCommunicationSLAP> soluList = 
                new List<RtcTableCommunicationSLAP>();
            // Each selected tool produces one entry whose InnerSLAPID, SLAPID and ChannelID all
            // hold the same id string, with BootFlag set to BOOT_ON. Two tools give two entries,
            // in the list's order.
            foreach (string tool in bootToolList)
            {
                RtcTableCommunicationSLAP soluTable = 
                    new RtcTableCommunicationSLAP();
                soluTable.InnerSLAPID = tool;
                soluTable.SLAPID = tool;
                soluTable.BootFlag = BOOT_ON;
                soluTable.ChannelID = tool;
                soluList.Add(soluTable);
            }
            // テーブル作成
            List<object> itemList = new List<object>();
            // Order of Items: the communication info first, then the tool entries, then the
            // participants exactly as passed in. With two tools and three participants, the array
            // holds six items.
            itemList.Add(commInfo);
            itemList.AddRange(soluList.ToArray());
            itemList.AddRange(participant);
            table.Items = itemList.ToArray();
            // The string that RtcTable.Serialize produces is what the callers wrap in a
            // StringBuilder and pass to the native entry points.
            return table.Serialize();
        }
        #endregion メソッド
    }
}
