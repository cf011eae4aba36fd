/*
 * Defines integer module codes, error categories and detail codes, and packs them into one int
 * error code. The three-argument MakeErrorCode puts the module above bit 16, the category in bits
 * 8 to 15 and the detail in the low byte. The four-argument overload splits bits 8 to 15 into a
 * major nibble at bit 12 and a minor nibble at bit 8. Fields are added, not masked, so a value
 * wider than its slot spills into the field above it.
 */
namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// エラーコード定義クラスです。
    /// </summary>
    /// <remarks>
    /// モジュールコード、大分類、小分類、詳細コードからエラーコードを作成します。
    /// </remarks>
    public class RtcError
	{
        // 大分類
	    // システムエラー
		public const int TYPE_SYSTEM_ERROR = 0x00;
	    // ファイルアクセス関連エラー
		public const int TYPE_FILE_ERROR = 0x01;
	    // メモリ関連エラー
		public const int TYPE_MEMORY_ERROR = 0x02;
	    // 通信エラー
		public const int TYPE_COMMUNICATION_ERROR = 0x03;
	    // DB（データベース）エラー
		public const int TYPE_DB_ERROR = 0x04;
	    // パラメータエラー
		public const int TYPE_PARAMETER_ERROR = 0x05;
	    // コンフィグファイル未存在エラー
		public const int TYPE_NOT_FOUND_CONFIG = 0x0e;
	    // その他のエラー
		public const int TYPE_OTHER_ERROR = 0x0f;

        // 詳細エラーコード定数
		public const int ERROR_DETAIL_INITIALIZE = 0x00;
		/// <summary>
		/// These detail codes fill the low byte of the three-argument MakeErrorCode, next to a
		/// TYPE_ value in the byte above.
		/// </summary>
		public const int ERROR_DETAIL_COMMUNICATION_MASTER = 0x01;
		public const int ERROR_DETAIL_PARTICIPANT = 0x02;
		public const int ERROR_DETAIL_COMMUNICATION_SLAP = 0x03;
		public const int ERROR_DETAIL_SLAP_MASTER = 0x04;
		public const int ERROR_DETAIL_USERS_RIGHTS = 0x05;
		public const int ERROR_DETAIL_OPERATION_RIGHTS = 0x06;
		public const int ERROR_DETAIL_COMMUNICATION_SET = 0x07;

        // アプリ.サーバコンテナ・モジュールコード（Management用）
        public const int RTC_MODULE_CODE_SV_CONTAINER_MGM = 0x100;
        // アプリ.サーバコンテナ・モジュールコード（Group Manager用）
        public const int RTC_MODULE_CODE_SV_CONTAINER_GM = 0x111;
        // アプリ.クライアントコンテナ・モジュールコード
        public const int RTC_MODULE_CODE_CL_CONTAINER = 0x120;
        // 基盤・モジュールコード
        public const int RTC_MODULE_CODE_FOUNDATION = 0x130;
        // 基盤.通信ライブラリ関連・モジュールコード
        public const int RTC_MODULE_CODE_COMMUNICATION_LIBS = 0x140;
        // スタンド・ロケーションサーバ・モジュールコード
        public const int RTC_MODULE_CODE_LOCATION_SERVER = 0x150;
        // スタンド・準備Web・モジュールコード
        public const int RTC_MODULE_CODE_PREPARATION_WEB = 0x160;
        // スタンド・時限サーバ・モジュールコード
        public const int RTC_MODULE_CODE_IM = 0x170;
        // スタンド・IDTサーバ・モジュールコード
        public const int RTC_MODULE_CODE_ID_TRANSLATION_SERVER = 0x180;
        // スタンド.DBMS・モジュールコード
        public const int RTC_MODULE_CODE_DB_DBMS = 0x190;
        // スタンド.XML・モジュールコード
        public const int RTC_MODULE_CODE_DB_XML = 0x191;
        // スタンド.サーバプラグイン（Wrapper）・モジュールコード
        public const int RTC_MODULE_CODE_SV_PLUGIN_WRAPPER = 0x1A0;
        // スタンド.サーバプラグイン（キャッチアップ）・モジュールコード
        public const int RTC_MODULE_CODE_SV_PLUGIN_CATCHUP = 0x1A1;
        // スタンド.サーバプラグイン（標準スキン）・モジュールコード
        public const int RTC_MODULE_CODE_SV_PLUGIN_SKIN = 0x1A2;
        // スタンド.クライアントプラグイン（Wrapper）・モジュールコード
        public const int RTC_MODULE_CODE_CL_PLUGIN_WRAPPER = 0x1B0;
        // スタンド.Native・共通ライブラリ・モジュールコード
        public const int RTC_MODULE_CODE_COMMON_LIBRARY = 0x1C0;
        // スタンド.Native・電文操作ライブラリ・モジュールコード
        public const int RTC_MODULE_CODE_MSG_LIBRARY = 0x1C1;
        // スタンド.Native・インスタンス管理ライブラリ（処理状態確認モジュール）・モジュールコード
        public const int RTC_MODULE_CODE_STATE_CHECKER = 0x1C2;
        // スタンド.Native・ジェネリックテーブル・モジュールコード
        public const int RTC_MODULE_CODE_GENERICTBL = 0x1C3;
        // スタンド.Native・電文雛形情報生成ツール・モジュールコード
        public const int RTC_MODULE_CODE_MSG_DATA_GENERATOR = 0x1C4;
        // スタンド.Native・DivideCommand（電文分割・結合モジュール）・モジュールコード
        public const int RTC_MODULE_CODE_DIVIDE_COMMAND = 0x1C5;
        // スタンド.Native・XML解析ライブラリ・モジュールコード
        public const int RTC_MODULE_CODE_XML_ANALYZER = 0x1C6;
        // スタンド.Native・ジェネリックノードモジュール・モジュールコード
        public const int RTC_MODULE_CODE_GENERIC_NODE = 0x1C7;
        // スタンド.クライアントコンテナ・Launchモジュール・モジュールコード
        public const int RTC_MODULE_CODE_CL_CONTAINER_LAUNCH = 0x1D0;
        // スタンド.クライアントプラグイン（標準スキン）・モジュールコード
        public const int RTC_MODULE_CODE_CL_PLUGIN_SKIN = 0x1E0;
        // SL1.サーバ・モジュールコード
        public const int RTC_MODULE_CODE_SV_SL1 = 0x800;
        // SL1.クライアント・モジュールコード
        public const int RTC_MODULE_CODE_CL_SL1 = 0xA00;
        // Chat.サーバ・モジュールコード
        public const int RTC_MODULE_CODE_SV_CHAT = 0xC00;
        // Chat.サーバ.ConversationObj・モジュールコード
        public const int RTC_MODULE_CODE_SV_CONVERSATION_OBJ = 0xC01;
        // Chat.サーバ.FT・モジュールコード
        public const int RTC_MODULE_CODE_SV_FT = 0xC02;
        // Chat.クライアント・モジュールコード
        public const int RTC_MODULE_CODE_CL_CHAT = 0xE00;
        // Chat.クライアント.ConversationObj・モジュールコード
        public const int RTC_MODULE_CODE_CL_CONVERSATION_OBJ = 0xE01;
        // Chat.クライアント.FT・モジュールコード
        public const int RTC_MODULE_CODE_CL_FT = 0xE02;

        /// <summary>
        /// Zero for the minor nibble of the four-argument MakeErrorCode; TransportBase passes a
        /// literal 0 in that slot.
        /// </summary>
        public const int ERROR_MINORCODE = 0x00;

        /// <summary>
        /// EFOUNDATION_ values are detail codes for the foundation module and go in the low byte;
        /// they are grouped from 0x00 for socket steps, 0x0A for allocation and creation, and 0x14
        /// for MCU calls.
        /// </summary>
        public const int EFOUNDATION_SOCKET_CREATE = 0x00;
        public const int EFOUNDATION_SOCKET_ASYNCSELECT = 0x01;
        public const int EFOUNDATION_SOCKET_CONNECT = 0x02;
        public const int EFOUNDATION_SOCKET_SEND = 0x03;

        public const int EFOUNDATION_ALLOC = 0x0A;
        public const int EFOUNDATION_CREATE_EVENT = 0x0B;
        public const int EFOUNDATION_CREATE_OBJECT = 0x0C;
         
        /// <summary>
        /// MCU-call details run from 0x14 to 0x22 and all fit in the one-byte detail slot.
        /// </summary>
        public const int EFOUNDATION_MCU_CONNECT = 0x14;
        public const int EFOUNDATION_MCU_LOGIN = 0x15;
        public const int EFOUNDATION_MCU_LOGOUT = 0x16;
        public const int EFOUNDATION_MCU_RECEIVE = 0x17;
        public const int EFOUNDATION_MCU_SEND = 0x18;
        public const int EFOUNDATION_MCU_SETPROTOCOLPRIORITY = 0x19;
        public const int EFOUNDATION_MCU_SETPROXY = 0x1A;
        public const int EFOUNDATION_MCU_SETCONNECTIONADDR = 0x1B;
        public const int EFOUNDATION_MCU_GETSUPPORTEDPROTOCOLS = 0x1C;
        public const int EFOUNDATION_MCU_GETUSINGPROTOCOL = 0x1D;
        public const int EFOUNDATION_MCU_CLOSE = 0x1E;
        public const int EFOUNDATION_MCU_LISTEN = 0x1F;
        public const int EFOUNDATION_MCU_ACCEPT = 0x20;
        public const int EFOUNDATION_MCU_ABORT = 0x21;
        public const int EFOUNDATION_MCU_LOGOUTANSWER = 0x22;


		/// <summary>
		/// エラーコード作成用メソッド。
		/// </summary>
		/// <param name="moduleCode">モジュールコード</param>
        /// <param name="type">大分類(TYPE_SYSTEM_ERROR,TYPE_FILE_ERROR, TYPE_MEMORY_ERROR,TYPE_COMMUNICATION_ERROR, TYPE_DB_ERROR,TYPE_PARAMETER_ERROR,TYPE_NOT_FOUND_CONFIG, TYPE_OTHER_ERROR)</param>
		/// <param name="detail">詳細エラーコード</param>
		/// <returns>エラーコード</returns>
        public static int MakeErrorCode(int moduleCode, int type, int detail)
        {
            // Example: module 0x130, type TYPE_COMMUNICATION_ERROR (0x03), detail 0x0C gives
            // 0x01300000 + 0x300 + 0x0C = 0x0130030C. The largest module constant, 0xE02, shifts
            // to 0x0E020000 and stays positive; a module of 0x8000 or more would reach the sign
            // bit.
            return ((moduleCode << 16) + (type << 8) + detail);
		}

        /// <summary>
        /// エラーコード作成用メソッド。
        /// </summary>
        /// <param name="nModule">モジュールコード</param>
        /// <param name="nMajor">大分類</param>
        /// <param name="nMinor">小分類</param>
        /// <param name="nDetail">詳細コード</param>
        /// <returns>int エラーコード</returns>
        public static int MakeErrorCode(int nModule, int nMajor, int nMinor, int nDetail )
        {
            // Example from TransportBase: module 0x130, major 0x03, minor 0, detail
            // EFOUNDATION_CREATE_OBJECT (0x0C) gives 0x01300000 + 0x3000 + 0 + 0x0C = 0x0130300C.
            // The same module, category and detail passed to the three-argument overload give
            // 0x0130030C instead, so both layouts produce different codes from the same parts. A
            // major or minor above 0x0F overlaps the next field.
            return ( (nModule << 16) + (nMajor << 12) + (nMinor << 8) + nDetail );
        }

		/// <summary>
		/// 大分類フィールド
		/// </summary>
		public enum MAJOR_CODE 
		{
			/// <summary>
			/// Members without a value count up from 0, so FILE_ERR to PARAM_ERR are 1 to 5 and
			/// match the TYPE_ constants of the same meaning.
			/// </summary>
			SYSTEM_ERR = 0x00,		// システムエラー 
			FILE_ERR,				// ファイルアクセス関連エラー 
			MEMORY_ERR,				// メモリ関連エラー 
			COMM_ERR,				// 通信エラー 
			DB_ERR,					// DB（データベース）エラー 
			PARAM_ERR,				// パラメータエラー 
			/// <summary>
			/// Set explicitly to 0x0f to equal TYPE_OTHER_ERROR; the enum has no member for 0x0e,
			/// TYPE_NOT_FOUND_CONFIG.
			/// </summary>
			OTHER_ERR = 0x0f		// その他のエラー      
		}
    }
}
