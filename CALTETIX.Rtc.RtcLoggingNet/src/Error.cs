namespace CALTETIX.Rtc.RtcLoggingNet
{
    /// <summary>
    /// RTCログ出力エラーコード定義
    /// </summary>
    
    public class Error
    {
        #region RTCログコンポーネントエラーコード
        
        /// <summary>
        ///  該当なし
        /// </summary>
        public const int NO_ERROR = 0;

        /// <summary>
        /// 　共通
        /// </summary>
        public const int COMMON = 0xE000000;

        /// <summary>
        /// 　SP-Phone
        /// </summary>
        public const int SPHONE = 0x10000000;
        
        /// <summary>
        /// ファイル出力処理共通
        /// </summary> 
        public const int FILE_COMMON = 0x101000;

        /// <summary>
        /// 　ファイルOpen／作成時
        /// </summary> 
        public const int FILE_OPEN = 0x102000;

        /// <summary>
        /// 　ファイルRead時
        /// </summary>
        public const int FILE_READ = 0x103000;

        /// <summary>
        /// 　ファイルWrite時
        /// </summary>
        public const int FILE_WRITE = 0x104000;
        
        /// <summary>
        /// 　ファイルClose時
        /// </summary> 
        public const int FILE_CLOSE = 0x105000;

        /// <summary>
        /// 　フォルダ作成時
        /// </summary>
        public const int FILE_MAKE = 0x106000;

        /// <summary>
        /// 　ファイルリネーム時
        /// </summary>
        public const int FILE_RENAME = 0x107000;

        /// <summary>
        /// 　ファイル削除時
        /// </summary>
        public const int FILE_DELETE = 0x108000;

        /// <summary>
        /// 　ファイルが存在しない
        /// </summary>
        public const int FILE_NOTEXIST = 0x109000;

        /// <summary>
        /// 　ファイルアクセス権限不足
        /// </summary>
        public const int FILE_ACCESS = 0x10A000;

        /// <summary>
        /// メモリ処理共通
        /// </summary>
        public const int MEMORY_COMMON = 0x201000;

        /// <summary>
        /// 　メモリの割当失敗
        /// </summary>
        public const int MEMORY_ALLOC = 0x202000;

        /// <summary>
        /// 　メモリサイズの動的拡張失敗
        /// </summary>
        public const int MEMORY_EXPAND = 0x203000;

        /// <summary>
        /// 　メモリの新規メモリ登録失敗
        /// </summary>
        public const int MEMORY_NEW = 0x204000;

        /// <summary>
        /// 共通通信処理共通
        /// </summary>
        public const int COMMUNICATION_COMMON = 0x301000;

        /// <summary>
        /// 　通信初期化処理
        /// </summary>
        public const int COMMUNICATION_INIT = 0x302000;

        /// <summary>
        /// 　URL書式エラー
        /// </summary>
        public const int COMMUNICATION_URL = 0x303000;

        /// <summary>
        /// 　受信XMLデータ書式エラー
        /// </summary>
        public const int COMMUNICATION_DATA = 0x304000;

        /// <summary>
        /// 　サーバへの接続エラー
        /// </summary>
        public const int COMMUNICATION_CONNECT = 0x305000;

        /// <summary>
        /// 　リクエスト送信失敗
        /// </summary>
        public const int COMMUNICATION_REQUEST = 0x306000;
        /// <summary>
        /// 　レスポンス受信失敗
        /// </summary>
        public const int COMMUNICATION_RESPONSE = 0x307000;
        /// <summary>
        /// 　HTTPエラー
        /// </summary>
        public const int COMMUNICATION_HTTP = 0x308000;
        /// <summary>
        /// 　サーバへの切断エラー
        /// </summary>
        public const int COMMUNICATION_DISCONNECT = 0x309000;
        /// <summary>
        /// 　通信終了処理
        /// </summary>
        public const int COMMUNICATION_FINISH = 0x30A000;

        /// <summary>
        /// 認証処理共通
        /// </summary>
        public const int AUTHORIZE_COMMON = 0x401000;

        /// <summary>
        /// 　アクセスディクショナリ追加失敗
        /// </summary>
        public const int AUTHORIZE_ACCESS = 0x402000;

        /// <summary>
        /// 　認証成功操作処理結果登録失敗
        /// </summary>
        public const int AUTHORIZE_OK_DBINSERT_NG = 0x403000;

        ///<summary>
        /// DB処理共通
        /// </summary>
        public const int DB_COMMON = 0x501000;

        /// <summary>
        /// 　DB接続(OpenDB)
        /// </summary>
        public const int DB_DBOPEN = 0x502000;

        /// <summary>
        /// 　テーブルオープン(Open)
        /// </summary>
        public const int DB_TABLEOPEN = 0x503000;

        /// <summary>
        /// 　データ挿入(Insert)
        /// </summary>
        public const int DB_INSERT = 0x504000;

        /// <summary>
        /// 　データ更新(Update)
        /// </summary>
        public const int DB_UPDATE = 0x505000;

        /// <summary>
        /// 　データ検索処理(Search)
        /// </summary>
        public const int DB_SEARCH = 0x506000;

        /// <summary>
        /// 　データ削除(Delete)
        /// </summary>
        public const int DB_DELETE = 0x507000;

        /// <summary>
        /// 　テーブルクローズ(Close)
        /// </summary>
        public const int DB_TABLECLOSE = 0x508000;

        /// <summary>
        /// 　DB切断(Close)
        /// </summary>
        public const int DB_DBCLOSE = 0x509000;

        /// <summary>
        /// UI画面処理共通
        /// </summary>
        public const int UI_COMMON = 0x601000;

        /// <summary>
        /// 　画面表示処理
        /// </summary>
        public const int UI_DISPLAY = 0x602000;

        /// <summary>
        /// 　実行中操作続行確認処理
        /// </summary>
        public const int UI_OPERATION = 0x603000;

        /// <summary>
        /// データチェック処理共通
        /// </summary>
        public const int DATA_COMMON = 0x701000;

        /// <summary>
        /// 　データ書式エラー
        /// </summary>
        public const int DATA_FORMAT = 0x702000;

        /// <summary>
        /// 　データ未設定エラー
        /// </summary>
        public const int DATA_NOVALUE = 0x703000;

        /// <summary>
        /// 　データ範囲外
        /// </summary>
        public const int DATA_OUTOFRANGE = 0x704000;

        /// <summary>
        /// 　データ型エラー
        /// </summary>
        public const int DATA_TYPE = 0x705000;

        /// <summary>
        /// 　　UTF8データ変換エラー(C#のみ)
        /// </summary>
        public const int DATA_INVALID = 0x706000;

        /// <summary>
        /// 設定パラメータチェック処理共通
        /// </summary>
        public const int GENERAL_COMMON = 0xF01000;

        /// <summary>
        /// 　設定値取得失敗
        /// </summary>
        public const int GENERAL_SETTING = 0xF02000;

        /// <summary>
        /// 　取得したデータ内容不正
        /// </summary>
        public const int GENERAL_DATA = 0xF03000;

        /// <summary>
        /// 　API呼び出し処理
        /// </summary>
        public const int GENERAL_CALL = 0xF04000;

        /// <summary>
        /// 　引数不正
        /// </summary>
        public const int GENERAL_PARAMETER = 0xF05000;

        /// <summary>
        /// ログファイル読み込み処理(ファイルリードに失敗したために
        /// </summary>
        public const int COMMON_FILE_READ_LOG = (COMMON | FILE_READ | 0x001);

        /// <summary>
        /// 一般条件設定取得失敗(LogInfoが無い場合)
        /// </summary>
        public const int COMMON_GENERAL_SETTING_NOLOGINFO = (COMMON | GENERAL_SETTING | 0x013);

        /// <summary>
        /// 一般条件設定取得失敗(LogOutItem無しの場合)
        /// </summary>
        public const int COMMON_GENERAL_SETTING_EXISTLOGOUT = (COMMON | GENERAL_SETTING | 0x014);

        /// <summary>
        /// 一般条件設定ログファイル無しの場合
        /// </summary>
        public const int COMMON_GENERAL_PARAMETER_LOGFILE = (COMMON | GENERAL_PARAMETER | 0x019);

    }
    #endregion
}
