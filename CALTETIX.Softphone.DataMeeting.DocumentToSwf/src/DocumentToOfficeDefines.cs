namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// エラーコード定義(DOCtoPDF)
    /// </summary>
    public class DocumentToOfficeDefines
    {
        //////////////////////////////////////////////////////////////////////////
        // エラーメッセージ
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// エラーなし
        /// </summary>
        public const int NO_ERROR = 0;

        /// <summary>
        /// DOC変換
        /// </summary>
        public const int DOC_MANAGE = 0x08000000;

        /// <summary>
        /// 共通 - ファイル
        /// </summary>
        public const int FILE_COMMON = 0x00101000;
        /// <summary>
        /// N002
        /// ファイルオープン
        /// </summary>
        public const int FILE_OPEN = FILE_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// ファイルリード
        /// </summary>
        public const int FILE_READ = FILE_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// ファイルライト
        /// </summary>
        public const int FILE_WRITE = FILE_COMMON + 0x00003000;
        /// <summary>
        /// N002
        /// ファイルクローズ
        /// </summary>
        public const int FILE_CLOSE = FILE_COMMON + 0x00004000;
        /// <summary>
        /// N002
        /// ファイル作成
        /// </summary>
        public const int FILE_MAKE = FILE_COMMON + 0x00005000;
        /// <summary>
        /// N002
        /// ファイルリネーム
        /// </summary>
        public const int FILE_RENAME = FILE_COMMON + 0x00006000;
        /// <summary>
        /// ファイル削除
        /// </summary>
        public const int FILE_DELETE = FILE_COMMON + 0x00007000;
        /// <summary>
        /// N002
        /// ファイルが無い
        /// </summary>
        public const int FILE_NOTEXIST = FILE_COMMON + 0x00008000;
        /// <summary>
        /// N002
        /// ファイルに対するアクセス権が無い
        /// </summary>
        public const int FILE_ACCESS = FILE_COMMON + 0x00009000;

        /// <summary>
        /// 共通 - メモリ
        /// </summary>
        public const int MEMORY_COMMON = 0x00201000;
        /// <summary>
        /// N002
        /// メモリ初期化
        /// </summary>
        public const int MEMORY_ALLOC = MEMORY_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// メモリ再割り当て
        /// </summary>
        public const int MEMORY_EXPAND = MEMORY_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// メモリ新規確保
        /// </summary>
        public const int MEMORY_NEW = MEMORY_COMMON + 0x00003000;

        /// <summary>
        /// 共通 - 通信
        /// </summary>
        public const int COMMUNICATION_COMMON = 0x00301000;
        /// <summary>
        /// N002
        /// 通信ライブラリ初期化
        /// </summary>
        public const int COMMUNICATION_INIT = COMMUNICATION_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// URL解析
        /// </summary>
        public const int COMMUNICATION_URL = COMMUNICATION_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// データバッファ作成
        /// </summary>
        public const int COMMUNICATION_DATA = COMMUNICATION_COMMON + 0x00003000;
        /// <summary>
        /// N002
        /// サーバに接続
        /// </summary>
        public const int COMMUNICATION_CONNECT = COMMUNICATION_COMMON + 0x00004000;
        /// <summary>
        /// N002
        /// サーバにリクエスト送信
        /// </summary>
        public const int COMMUNICATION_REQUEST = COMMUNICATION_COMMON + 0x00005000;
        /// <summary>
        /// N002
        /// サーバからレスポンス受信
        /// </summary>
        public const int COMMUNICATION_RESPONSE = COMMUNICATION_COMMON + 0x00006000;
        /// <summary>
        /// N002
        /// HTTP通信
        /// </summary>
        public const int COMMUNICATION_HTTP = COMMUNICATION_COMMON + 0x00007000;
        /// <summary>
        /// N002
        /// サーバとの切断
        /// </summary>
        public const int COMMUNICATION_DISCONNECT = COMMUNICATION_COMMON + 0x00008000;
        /// <summary>
        /// n002
        /// 接続終了
        /// </summary>
        public const int COMMUNICATION_FINISH = COMMUNICATION_COMMON + 0x00009000;

        /// <summary>
        /// 共通 - 認証
        /// </summary>
        public const int AUTHORIZE_COMMON = 0x00401000;
        /// <summary>
        /// N002
        /// 認証に失敗
        /// </summary>
        public const int AUTHORIZE_ACCESS = AUTHORIZE_COMMON + 0x00001000;
        /// <summary>
        /// 認証成功かつ次の処理失敗
        /// </summary>
        public const int AUTHORIZE_OK_DBINSERT_NG = AUTHORIZE_COMMON + 0x00002000;

        /// <summary>
        /// 共通 - データベース
        /// </summary>
        public const int DB_COMMON = 0x00501000;
        /// <summary>
        /// N002
        /// データベースオープン
        /// </summary>
        public const int DB_DBOPEN = DB_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// テーブルオープン
        /// </summary>
        public const int DB_TABLEOPEN = DB_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// INSERT文実行
        /// </summary>
        public const int DB_INSERT = DB_COMMON + 0x00003000;
        /// <summary>
        /// N002
        /// UPDATE文実行
        /// </summary>
        public const int DB_UPDATE = DB_COMMON + 0x00004000;
        /// <summary>
        /// N002
        /// SEARCH文実行
        /// </summary>
        public const int DB_SEARCH = DB_COMMON + 0x00005000;
        /// <summary>
        /// N002
        /// DELETE文実行
        /// </summary>
        public const int DB_DELETE = DB_COMMON + 0x00006000;
        /// <summary>
        /// N002
        /// テーブルクローズ
        /// </summary>
        public const int DB_TABLECLOSE = DB_COMMON + 0x00007000;
        /// <summary>
        /// N002
        /// データベースクローズ
        /// </summary>
        public const int DB_DBCLOSE = DB_COMMON + 0x00008000;

        /// <summary>
        /// 共通 - ユーザーインターフェース
        /// </summary>
        public const int UI_COMMON = 0x00601000;
        /// <summary>
        /// N002
        /// 画面表示出力
        /// </summary>
        public const int UI_DISPLAY = UI_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// 利用者入力取得
        /// </summary>
        public const int UI_OPERATION = UI_COMMON + 0x00002000;

        /// <summary>
        /// 共通 - データ
        /// </summary>
        public const int DATA_COMMON = 0x00701000;
        /// <summary>
        /// N002
        /// データ値の形式不正
        /// </summary>
        public const int DATA_FORMAT = DATA_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// データ値不足
        /// </summary>
        public const int DATA_NOVALUE = DATA_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// データ値範囲外
        /// </summary>
        public const int DATA_OUTOFRANGE = DATA_COMMON + 0x00003000;
        /// <summary>
        /// N002
        /// データ値の種類不正
        /// </summary>
        public const int DATA_TYPE = DATA_COMMON + 0x00004000;
        /// <summary>
        /// N002
        /// データ自体の不正
        /// </summary>
        public const int DATA_INVALID = DATA_COMMON + 0x00005000;

        /// <summary>
        /// データありえない
        /// </summary>
        public const int GENERAL_COMMON = 0x00F01000;
        /// <summary>
        /// N002
        /// 環境設定不正
        /// </summary>
        public const int GENERAL_SETTING = GENERAL_COMMON + 0x00001000;
        /// <summary>
        /// N002
        /// データ不正(内部認証など)
        /// </summary>
        public const int GENERAL_DATA = GENERAL_COMMON + 0x00002000;
        /// <summary>
        /// N002
        /// 呼び出し関数異常
        /// </summary>
        public const int GENERAL_CALL = GENERAL_COMMON + 0x00003000;
        /// <summary>
        /// N002
        /// パラメータ指定異常
        /// </summary>
        public const int GENERAL_PARAMETER = GENERAL_COMMON + 0x00004000;

        //////////////////////////////////////////////////////////////////////////
        // OFFICE文書変換
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// OfficeToPDF初期化処理 - OFFICE、関連アプリが起動中
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_INIT_PROCESSING_OFFICE = DOC_MANAGE + GENERAL_DATA + 0x142;

        /// <summary>
        /// OfficeToPDF初期化処理 - ディレクトリなし
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_INIT_DIRNOTFOUND = DOC_MANAGE + GENERAL_DATA + 0x143;

        /// <summary>
        /// OfficeToPDF初期化処理 － SkyPDF初期化でエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_INIT_SKYPDF_INIT = DOC_MANAGE + GENERAL_DATA + 0x144;

        /// <summary>
        /// OfficeToPDF変換処理  - コマンドライン引数が足りない
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_NOARGS = DOC_MANAGE + GENERAL_DATA + 0x145;

        /// <summary>
        /// OfficeToPDF変換処理  - 入力で指定したファイルがない
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_FILENOTFOUND = DOC_MANAGE + GENERAL_DATA + 0x146;
        /// <summary>
        /// OfficeToPDF変換処理  - 入力ファイルの親ディレクトリないけど
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_DIRNOTFOUND = DOC_MANAGE + GENERAL_DATA + 0x147;
        /// <summary>
        /// OfficeToPDF変換処理  - デフォルトプリンタの取得でエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_GETDEFAULTPRINTER = DOC_MANAGE + GENERAL_DATA + 0x148;
        /// <summary>
        /// OfficeToPDF変換処理  - デフォルトプリンタの設定（仮デフォルト）でエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_SETDEFAULTPRINTER = DOC_MANAGE + GENERAL_DATA + 0x149;
        /// <summary>
        /// OfficeToPDF変換処理  - ファイル変換失敗
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_CONVERTFAILURE = DOC_MANAGE + GENERAL_DATA + 0x14a;
        /// <summary>
        /// OfficeToPDF変換処理  - ファイル変換タイムアウト
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_CONVERTTIMEOUT = DOC_MANAGE + GENERAL_DATA + 0x14b;
        /// <summary>
        /// OfficeToPDF変換処理  - 入力ファイルを出力ファイルにコピーする際にエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_FILECOPY = DOC_MANAGE + GENERAL_DATA + 0x14c;
        /// <summary>
        /// OfficeToPDF変換処理  - OFFICEを閉じる命令でエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_ENDOFFICE = DOC_MANAGE + GENERAL_DATA + 0x14d;
        /// <summary>
        /// OfficeToPDF変換処理  - デフォルトプリンタの設定（元のデフォルト）でエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_SETDEFAULTPRINTER2 = DOC_MANAGE + GENERAL_DATA + 0x14e;
        /// <summary>
        /// OfficeToPDF変換処理  - 上記以外のエラー発生
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_UNKNOWN = DOC_MANAGE + GENERAL_DATA + 0x14f;

        /// <summary>
        /// 印刷品質取得
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_INIT_GETPRINTERMODE = DOC_MANAGE + GENERAL_DATA + 0x150;

        /// <summary>
        /// 印刷品質設定
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_INIT_SETPRINTERMODE = DOC_MANAGE + GENERAL_DATA + 0x151;

        /// <summary>
        /// 印刷品質設定(戻し処理)
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_END_SETPRINTERMODE = DOC_MANAGE + GENERAL_DATA + 0x152;

        /// <summary>
        /// パスが存在しない
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_DIRNOTEXIST = DOC_MANAGE + GENERAL_DATA + 0x153;
        /// <summary>
        /// パスのアクセス権がない
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_DIRSECURITYERROR = DOC_MANAGE + GENERAL_SETTING + 0x154;

        /// <summary>
        /// 指定したファイル（WORD）のアプリケーションの起動をチェック
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_IS_WORD_BOOTED_CHECK = DOC_MANAGE + GENERAL_DATA + 0x155;

        /// <summary>
        /// 指定したファイル（EXCEL）のアプリケーションの起動をチェック
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_IS_EXCEL_BOOTED_CHECK = DOC_MANAGE + GENERAL_DATA + 0x156;

        /// <summary>
        /// プリントキューイング待機タイムアウト
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_PRINTJOBTIMEOUT = DOC_MANAGE + GENERAL_DATA + 0x157;

        /// <summary>
        /// OfficeToPDF変換処理  - キャンセルによる割込み
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_CANCEL = DOC_MANAGE + GENERAL_DATA + 0x900;
        /// <summary>
        /// OfficeToPDF変換処理  - 二重起動エラー
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_DOUBLE = DOC_MANAGE + GENERAL_DATA + 0x901;

        /// <summary>
        /// Microsoft Office 未インストール
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_NOT_INSTALL_OFFICE = DOC_MANAGE + GENERAL_DATA + 0x902;

        /// <summary>
        /// ファイルオープンエラー
        /// </summary>
        public const int DOC_MANAGE_GENERAL_DATA_CONVERT_FILE_OPEN_ERROR = DOC_MANAGE + GENERAL_DATA + 0x903;
    }
}
