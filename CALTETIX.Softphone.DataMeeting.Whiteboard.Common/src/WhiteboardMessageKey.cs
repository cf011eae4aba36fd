namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ホワイトボード「メッセージキー」クラス
    /// </summary>
    public class WhiteboardMessageKey
    {
        #region ラベル

        /// <summary>
        /// ラベル「ホワイトボード(title)」
        /// </summary>
        public const string TITLE = "2_3_1_0_Whiteboard_Title";

        #endregion

        #region ボタン

        /// <summary>
        /// ボタン「開く/閉じる」
        /// </summary>
        public const string BUTTON_OPENCLOSE = "2_3_2_0_Whiteboard_Button_OpenClose";

        /// <summary>
        /// ボタン「先頭ページ」
        /// </summary>
        public const string BUTTON_HEADPAGE = "2_3_2_0_Whiteboard_Button_HeadPage";

        /// <summary>
        /// ボタン「前の頁」
        /// </summary>
        public const string BUTTON_PREVIOUSPAGE = "2_3_2_0_Whiteboard_Button_PreviousPage";

        /// <summary>
        /// ボタン「次の頁」
        /// </summary>
        public const string BUTTON_NEXTPAGE = "2_3_2_0_Whiteboard_Button_NextPage";
        
        /// <summary>
        /// ボタン「最終ページ」
        /// </summary>
        public const string BUTTON_TAILPAGE = "2_3_2_0_Whiteboard_Button_TailPage";

        /// <summary>
        /// ボタン「ロック」
        /// </summary>
        public const string BUTTON_LOCK = "2_3_2_0_Whiteboard_Button_Lock";

        /// <summary>
        /// ボタン「同期」
        /// </summary>
        public const string BUTTON_SYNCHRONIZE = "2_3_2_0_Whiteboard_Button_Synchronize";

        /// <summary>
        /// ボタン「ページ増加」
        /// </summary>
        public const string BUTTON_ADDPAGE = "2_3_2_0_Whiteboard_Button_AddPage";

        /// <summary>
        /// ボタン「ドキュメント保存」
        /// </summary>
        public const string BUTTON_SAVEDOCUMENT = "2_3_2_0_Whiteboard_Button_SaveDocument";

        /// <summary>
        /// ボタン「選択」
        /// </summary>
        public const string BUTTON_SELECTION = "2_3_2_0_Whiteboard_Button_Selection";

        /// <summary>
        /// ボタン「手」
        /// </summary>
        public const string BUTTON_HAND = "2_3_2_0_Whiteboard_Button_Hand";

        /// <summary>
        /// ボタン「消しゴム」
        /// </summary>
        public const string BUTTON_ERASER = "2_3_2_0_Whiteboard_Button_Eraser";
 
        /// <summary>
        /// ボタン「全消去」
        /// </summary>
        public const string BUTTON_ALLERASE = "2_3_2_0_Whiteboard_Button_AllErase";        

        /// <summary>
        /// ボタン「テキストボックス」
        /// </summary>
        public const string BUTTON_TEXTBOX = "2_3_2_0_Whiteboard_Button_TextBox";

        /// <summary>
        /// ボタン「鉛筆」
        /// </summary>
        public const string BUTTON_PEN = "2_3_2_0_Whiteboard_Button_Pen";

        /// <summary>
        /// ボタン「マーカー」
        /// </summary>
        public const string BUTTON_MARKER = "2_3_2_0_Whiteboard_Button_Marker";

        /// <summary>
        /// ボタン「図形」
        /// </summary>
        public const string BUTTON_FIGURE = "2_3_2_0_Whiteboard_Button_Figure";

        /// <summary>
        /// ボタン「直線」
        /// </summary>
        public const string BUTTON_LINE = "2_3_2_0_Whiteboard_Button_Line";

        /// <summary>
        /// ボタン「四角」
        /// </summary>
        public const string BUTTON_RECTANGLE = "2_3_2_0_Whiteboard_Button_Rectangle";

        /// <summary>
        /// ボタン「円」
        /// </summary>
        public const string BUTTON_ELLIPSE = "2_3_2_0_Whiteboard_Button_Ellipse";

        /// <summary>
        /// ボタン「画面取込み」
        /// </summary>
        public const string BUTTON_PASTECAPTURE = "2_3_2_0_Whiteboard_Button_PasteCapture";

        /// <summary>
        /// ボタン「線幅」
        /// </summary>
        public const string LABEL_LINEWIDTH = "2_3_2_0_Whiteboard_Label_LineWidth";

        /// <summary>
        /// ボタン「色」
        /// </summary>
        public const string BUTTON_COLOR = "2_3_2_0_Whiteboard_Button_Color";

        /// <summary>
        /// ボタン「フォント」
        /// </summary>
        
        public const string BUTTON_FONT = "2_3_2_0_Whiteboard_Button_Font"; 

        #endregion

        #region ツールチップ
        /// <summary>
        /// ツール「開く」
        /// </summary>
        public const string TOOLTIP_OPEN = "2_3_3_0_Whiteboard_ToolTip_Open";

        /// <summary>
        /// ツールチップ「閉じる」
        /// </summary>
        public const string TOOLTIP_CLOSE = "2_3_3_0_Whiteboard_ToolTip_Close";

        /// <summary>
        /// ツールチップ「先頭ページ」
        /// </summary>
        public const string TOOLTIP_HEADPAGE = "2_3_3_0_Whiteboard_ToolTip_HeadPage";

        /// <summary>
        /// ツールチップ「前の頁」
        /// </summary>
        public const string TOOLTIP_PREVIOUSPAGE = "2_3_3_0_Whiteboard_ToolTip_PreviousPage";

        /// <summary>
        /// ツールチップ「次の頁」
        /// </summary>
        public const string TOOLTIP_NEXTPAGE = "2_3_3_0_Whiteboard_ToolTip_NextPage";

        /// <summary>
        /// ツールチップ「最終ページ」
        /// </summary>
        public const string TOOLTIP_TAILPAGE = "2_3_3_0_Whiteboard_ToolTip_TailPage";
        
        /// <summary>
        /// ツールチップ「ロック」
        /// </summary>
        public const string TOOLTIP_LOCK = "2_3_3_0_Whiteboard_ToolTip_Lock";

        /// <summary>
        /// ツールチップ「同期」
        /// </summary>
        public const string TOOLTIP_SYNCHRONIZE = "2_3_3_0_Whiteboard_ToolTip_Synchronize";

        /// <summary>
        /// ツールチップ「非同期」
        /// </summary>
        public const string TOOLTIP_ASYNCHRONIZE = "2_3_3_0_Whiteboard_ToolTip_Asynchronize";

        /// <summary>
        /// ツールチップ「ページ増加」
        /// </summary>
        public const string TOOLTIP_ADDPAGE = "2_3_3_0_Whiteboard_ToolTip_AddPage";

        /// <summary>
        /// ツールチップ「ドキュメント保存」
        /// </summary>
        public const string TOOLTIP_SAVEDOCUMENT = "2_3_3_0_Whiteboard_ToolTip_SaveDocument";

        /// <summary>
        /// ツールチップ「ズーム」
        /// </summary>
        public const string TOOLTIP_ZOOM = "2_3_3_0_Whiteboard_ToolTip_Zoom";

        /// <summary>
        /// ツールチップ「選択」
        /// </summary>
        public const string TOOLTIP_SELECTION = "2_3_3_0_Whiteboard_ToolTip_Selection";

        /// <summary>
        /// ツールチップ「手」
        /// </summary>
        public const string TOOLTIP_HAND = "2_3_3_0_Whiteboard_ToolTip_Hand";

        /// <summary>
        /// ツールチップ「消しゴム」
        /// </summary>
        public const string TOOLTIP_ERASER = "2_3_3_0_Whiteboard_ToolTip_Eraser";

        /// <summary>
        /// ツールチップ「全消去」
        /// </summary>
        public const string TOOLTIP_ALLERASE = "2_3_3_0_Whiteboard_ToolTip_AllErase";
    
        /// <summary>
        /// ツールチップ「テキストボックス」
        /// </summary>
        public const string TOOLTIP_TEXTBOX = "2_3_3_0_Whiteboard_ToolTip_TextBox";

        /// <summary>
        /// ツールチップ「鉛筆」
        /// </summary>
        public const string TOOLTIP_PEN = "2_3_3_0_Whiteboard_ToolTip_Pen";

        /// <summary>
        /// ツールチップ「マーカー」
        /// </summary>
        public const string TOOLTIP_MARKER = "2_3_3_0_Whiteboard_ToolTip_Marker";

        /// <summary>
        /// ツールチップ「図形」
        /// </summary>
        public const string TOOLTIP_FIGURE = "2_3_3_0_Whiteboard_ToolTip_Figure";

        /// <summary>
        /// ツールチップ「直線」
        /// </summary>
        public const string TOOLTIP_LINE = "2_3_3_0_Whiteboard_ToolTip_Line";

        /// <summary>
        /// ツールチップ「四角」
        /// </summary>
        public const string TOOLTIP_RECTANGLE = "2_3_3_0_Whiteboard_ToolTip_Rectangle";

        /// <summary>
        /// ツールチップ「円」
        /// </summary>
        public const string TOOLTIP_ELLIPSE = "2_3_3_0_Whiteboard_ToolTip_Ellipse";

        /// <summary>
        /// ツールチップ「画面取込み」
        /// </summary>
        public const string TOOLTIP_PASTECAPTURE = "2_3_3_0_Whiteboard_ToolTip_PasteCapture";

        /// <summary>
        /// ツールチップ「色」
        /// </summary>
        public const string TOOLTIP_COLOR = "2_3_3_0_Whiteboard_ToolTip_Color";

        /// <summary>
        /// ツールチップ「線幅」
        /// </summary>
        public const string TOOLTIP_LINEWIDTH = "2_3_3_0_Whiteboard_ToolTip_LineWidth";

        /// <summary>
        /// ツールチップ「フォント」
        /// </summary>
        public const string TOOLTIP_FONT = "2_3_3_0_Whiteboard_ToolTip_Font";

        #endregion

        #region メニュー

        /// <summary>
        /// メニュー「資料登録」
        /// </summary>
        public const string MENU_REGISTERDOCUMENT = "2_3_4_0_Whiteboard_Menu_RegisterDocument";

        /// <summary>
        /// メニュー「ページ増加」
        /// </summary>
        public const string MENU_ADDPAGE = "2_3_4_0_Whiteboard_Menu_AddPage";

        /// <summary>
        /// メニュー「ドキュメント保存」
        /// </summary>
        public const string MENU_SAVEDOCUEMNT = "2_3_4_0_Whiteboard_Menu_SaveDocuemnt";

        /// <summary>
        /// メニュー「表示資料選択」
        /// </summary>
        public const string MENU_CHANGEDOCUMENT = "2_3_4_0_Whiteboard_Menu_ChangeDocument";

        /// <summary>
        /// メニュー「選択解除」
        /// </summary>
        public const string MENU_UNSELECTION = "2_3_4_0_Whiteboard_Menu_Unselection";

        /// <summary>
        /// メニュー「画面取込み」
        /// </summary>
        public const string MENU_PASTECAPTURE = "2_3_4_0_Whiteboard_Menu_PasteCapture";

        /// <summary>
        /// メニュー「ズーム」
        /// </summary>
        public const string MENU_ZOOM = "2_3_4_0_Whiteboard_Menu_Zoom";

        /// <summary>
        /// メニュー「フォント」
        /// </summary>
        public const string MENU_FONT = "2_3_4_0_Whiteboard_Menu_Font";

        /// <summary>
        /// メニュー「ツール」
        /// </summary>
        public const string MENU_TOOLS = "2_3_4_0_Whiteboard_Menu_Tools";

        /// <summary>
        /// メニュー「ツール:選択」
        /// </summary>
        public const string MENU_TOOLS_SELECTION = "2_3_4_0_Whiteboard_Menu_Tools_Selection";

        /// <summary>
        /// メニュー「ツール:手」
        /// </summary>
        public const string MENU_TOOLS_HAND = "2_3_4_0_Whiteboard_Menu_Tools_Hand";

        /// <summary>
        /// メニュー「ツール:テキストボックス」
        /// </summary>
        public const string MENU_TOOLS_TEXTBOX = "2_3_4_0_Whiteboard_Menu_Tools_TextBox";

        /// <summary>
        /// メニュー「ツール:鉛筆」
        /// </summary>
        public const string MENU_TOOLS_PEN = "2_3_4_0_Whiteboard_Menu_Tools_Pen";

        /// <summary>
        /// メニュー「ツール:マーカー」
        /// </summary>
        public const string MENU_TOOLS_MARKER = "2_3_4_0_Whiteboard_Menu_Tools_Marker";

        /// <summary>
        /// メニュー「ツール:直線」
        /// </summary>
        public const string MENU_TOOLS_LINE = "2_3_4_0_Whiteboard_Menu_Tools_Line";

        /// <summary>
        /// メニュー「ツール:四角」
        /// </summary>
        public const string MENU_TOOLS_RECTANGLE = "2_3_4_0_Whiteboard_Menu_Tools_Rectangle";

        /// <summary>
        /// メニュー「ツール:円」
        /// </summary>
        public const string MENU_TOOLS_ELLIPSE = "2_3_4_0_Whiteboard_Menu_Tools_Ellipse";

        /// <summary>
        /// メニュー「ツール:消しゴム」
        /// </summary>
        public const string MENU_TOOLS_ERASER = "2_3_4_0_Whiteboard_Menu_Tools_Eraser";

        /// <summary>
        /// メニュー「ツール:全消去」
        /// </summary>
        public const string MENU_TOOLS_ALLERASE = "2_3_4_0_Whiteboard_Menu_Tools_AllErase";

        /// <summary>
        /// メニュー「色」
        /// </summary>
        public const string MENU_COLOR = "2_3_4_0_Whiteboard_Menu_Color";

        /// <summary>
        /// メニュー「線幅」
        /// </summary>
        public const string MENU_LINEWIDTH = "2_3_4_0_Whiteboard_Menu_LineWidth";

        /// <summary>
        /// メニュー「線幅:太く」
        /// </summary>
        public const string MENU_LINEWIDTH_BOLD = "2_3_4_0_Whiteboard_Menu_LineWidth_Bold";

        /// <summary>
        /// メニュー「線幅:細く」
        /// </summary>
        public const string MENU_LINEWIDTH_THIN = "2_3_4_0_Whiteboard_Menu_LineWidth_Thin";

        /// <summary>
        /// メニュー「順番」
        /// </summary>
        public const string MENU_ORDER = "2_3_4_0_Whiteboard_Menu_Order";

        /// <summary>
        /// メニュー「順番:先頭」
        /// </summary>
        public const string MENU_ORDER_TOP = "2_3_4_0_Whiteboard_Menu_Order_Top";

        /// <summary>
        /// メニュー「順番:末尾」
        /// </summary>
        public const string MENU_ORDER_BOTTOM = "2_3_4_0_Whiteboard_Menu_Order_Bottom";

        /// <summary>
        /// メニュー「順番:前面」
        /// </summary>
        public const string MENU_ORDER_UPPER = "2_3_4_0_Whiteboard_Menu_Order_Upper";

        /// <summary>
        /// メニュー「順番:背面」
        /// </summary>
        public const string MENU_ORDER_LOWER = "2_3_4_0_Whiteboard_Menu_Order_Lower";

        /// <summary>
        /// メニュー「ページ」
        /// </summary>
        public const string MENU_PAGE = "2_3_4_0_Whiteboard_Menu_Page";

        /// <summary>
        /// メニュー「ページ:先頭ページ」
        /// </summary>
        public const string MENU_PAGE_HEAD = "2_3_4_0_Whiteboard_Menu_Page_Head";

        /// <summary>
        /// メニュー「ページ:前ページ」
        /// </summary>
        public const string MENU_PAGE_PREVIOUS = "2_3_4_0_Whiteboard_Menu_Page_Previous";

        /// <summary>
        /// メニュー「ページ:次ページ」
        /// </summary>
        public const string MENU_PAGE_NEXT = "2_3_4_0_Whiteboard_Menu_Page_Next";

        /// <summary>
        /// メニュー「ページ:最終ページ」
        /// </summary>
        public const string MENU_PAGE_TAIL = "2_3_4_0_Whiteboard_Menu_Page_Tail";

        /// <summary>
        /// メニュー「同期」
        /// </summary>
        public const string MENU_SYNCHRONIZE = "2_3_4_0_Whiteboard_Menu_Synchronize";

        /// <summary>
        /// メニュー「ロック」
        /// </summary>
        public const string MENU_LOCK = "2_3_4_0_Whiteboard_Menu_Lock";

        /// <summary>
        /// メニュー「ツールバー」
        /// </summary>
        public const string MENU_TOOLBAR = "2_3_4_0_Whiteboard_Menu_ToolBar";

        #endregion

        #region コンテキストメニュー

        /// <summary>
        /// コンテキストメニュー「コピー」
        /// </summary>
        public const string CONTEXTMENU_COPY = "2_3_5_0_Whiteboard_ContextMenu_Copy";

        /// <summary>
        /// コンテキストメニュー「切り取り」
        /// </summary>
        public const string CONTEXTMENU_CUT = "2_3_5_0_Whiteboard_ContextMenu_Cut";

        /// <summary>
        /// コンテキストメニュー「貼り付け」
        /// </summary>
        public const string CONTEXTMENU_PASTE = "2_3_5_0_Whiteboard_ContextMenu_Paste";

        /// <summary>
        /// コンテキストメニュー「削除」
        /// </summary>
        public const string CONTEXTMENU_DELETE = "2_3_5_0_Whiteboard_ContextMenu_Delete";


        #endregion

        #region 設定画面

        /// <summary>
        /// 自動保存タイトル
        /// </summary>
        public const string SETTING_AUTOSAVETITLE = "2_3_6_0_Whiteboard_Setting_AutoSaveTitle";

        /// <summary>
        /// 自動保存用チェックボックス
        /// </summary>
        public const string SETTING_AUTOSAVE_CHECKBOX = "2_3_6_0_Whiteboard_Setting_AutoSave_CheckBox";

        /// <summary>
        /// 自動保存用フォルダ名ラベル
        /// </summary>
        public const string SETTING_AUTOSAVE_FOLDERLABEL = "2_3_6_0_Whiteboard_Setting_AutoSave_FolderLabel";

        /// <summary>
        /// 自動保存用選択ボタン
        /// </summary>
        public const string SETTING_AUTOSAVE_BUTTON = "2_3_6_0_Whiteboard_Setting_AutoSave_Button";

        /// <summary>
        /// 設定「初期化」
        /// </summary>
        public const string SETTING_INITIALIZE = "2_3_6_0_Whiteboard_Setting_Initialize";

        /// <summary>
        /// テキストボックスに入力値に妥当性
        /// </summary>
        public const string SETTING_VALIDATE_TEXT = "2_3_6_0_Whiteboard_Setting_Validate_Text";

        /// <summary>
        /// 自動保存フォルダが無効
        /// </summary>
        public const string SETTING_VALIDATE_FOLDER = "2_3_6_0_Whiteboard_Setting_Validate_Folder";

        /// <summary>
        /// 設定「資料登録」
        /// </summary>
        public const string SETTING_REGISTER_DOCUMENT = "2_3_6_0_Whiteboard_Setting_RegisterDocument";

        /// <summary>
        /// 設定:印刷時の品質
        /// </summary>
        public const string SETTING_PRINT_QUALITY = "2_3_6_0_Whiteboard_Setting_RegisterDocument_PrintQuality";

        #endregion

        #region Document

        /// <summary>
        /// ドキュメント情報「ノートブックページ」
        /// </summary>
        public const string DOCUMENT_NOTEBOOK = "2_3_7_0_Whiteboard_Document_Notebook";

        #endregion

        #region 登録時のダイアログ用

        /// <summary>
        /// 登録可能なファイル
        /// </summary>
        public const string REGISTER_REGISTABLEFILES = "2_3_8_0_Whiteboard_Register_RegistableFiles";

        /// <summary>
        /// Word文書ファイル
        /// </summary>
        public const string REGISTER_WORD_FILE = "2_3_8_0_Whiteboard_Register_Word";

        /// <summary>
        /// Excelファイル
        /// </summary>
        public const string REGISTER_EXCEL_FILE = "2_3_8_0_Whiteboard_Register_Excel";

        /// <summary>
        /// PowerPointファイル
        /// </summary>
        public const string REGISTER_PPT_FILE = "2_3_8_0_Whiteboard_Register_PPT";

        /// <summary>
        /// PDFファイル
        /// </summary>
        public const string REGISTER_PDF_FILE = "2_3_8_0_Whiteboard_Register_PDF";

        /// <summary>
        /// テキストファイル
        /// </summary>
        public const string REGISTER_TEXT_FILE = "2_3_8_0_Whiteboard_Register_Text";

        #endregion

        #region メッセージ表示用

        /// <summary>
        /// 「警告」
        /// </summary>

        public const string MESSAGE_WARNING = "2_3_10_0_Whiteboard_Message_Warning";

        /// <summary>
        /// 「エラー」
        /// </summary>

        public const string MESSAGE_ERROR = "2_3_10_0_Whiteboard_Message_Error";

        /// <summary>
        /// 「資料登録中」
        /// </summary>

        public const string MESSAGE_REGISTERINGCAPTION = "2_3_10_0_Whiteboard_Message_RegisteringCaption";

        /// <summary>
        /// 「資料を変換中です。」
        /// </summary>

        public const string MESSAGE_TRANSLATINGMESSAGE = "2_3_10_0_Whiteboard_Message_TranslatingMessage";

        /// <summary>
        /// 「資料を登録中です。」
        /// </summary>

        public const string MESSAGE_REGISTERINGMESSAGE = "2_3_10_0_Whiteboard_Message_RegisteringMessage";

        /// <summary>
        /// 「資料を登録用に加工中です。」
        /// </summary>

        public const string MESSAGE_HANDOUTINGMESSAGE = "2_3_10_0_Whiteboard_Message_HandoutingMessage";

        /// <summary>
        /// 「処理に時間がかかる場合があります。」
        /// </summary>

        public const string MESSAGE_REGISTERINGHINT = "2_3_10_0_Whiteboard_Message_RegisterHint";

        /// <summary>
        /// 「保存中です。」
        /// </summary>

        public const string MESSAGE_SAVINGCAPTION = "2_3_10_0_Whiteboard_Message_SavingCaption";

        /// <summary>
        /// 「資料保存中」
        /// </summary>

        public const string MESSAGE_SAVINGMESSAGE = "2_3_10_0_Whiteboard_Message_SavingMessage";

        /// <summary>
        /// 「現在、他のユーザが資料登録中です。」
        /// </summary>

        public const string MESSAGE_NOMOREREGISTERIDOCUMENT = "2_3_10_0_Whiteboard_Message_NoMoreRegisterDocument";

        /// <summary>
        /// 「資料をの変換に失敗しました。
        /// </summary>

        public const string MESSAGE_FAILEDTRANSLATEDOCUMENT = "2_3_10_0_Whiteboard_Message_FailedTranslateDocument";

        /// <summary>
        /// 「資料の登録に失敗しました。」
        /// </summary>

        public const string MESSAGE_FAILEDREGISTERDOCUMENT = "2_3_10_0_Whiteboard_Message_FailedRegisterDocument";

        /// <summary>
        /// 「資料の登録用の加工に失敗しました。」
        /// </summary>

        public const string MESSAGE_FAILEDHANDOUT1 = "2_3_10_0_Whiteboard_Message_FailedHandout1";

        /// <summary>
        /// 「資料の登録は完了しましたが、縦横幅が324ドットを超えているため、資料配布に失敗しました。」
        /// </summary>

        public const string MESSAGE_FAILEDHANDOUT2 = "2_3_10_0_Whiteboard_Message_FailedHandout2";

        /// <summary>
        /// 「原本資料を上書きしますか？」
        /// </summary>

        public const string MESSAGE_OVERWRITEBASEDOCUMENT = "2_3_10_0_Whiteboard_Message_OverwriteBaseDocument";

        /// <summary>
        /// 「取込んだ画像はありません。」
        /// </summary>

        public const string MESSAGE_NOCAPTUREDIMAGE = "2_3_10_0_Whiteboard_Message_NoCapturedImage";

        /// <summary>
        /// 「資料の保存に失敗しました。」
        /// </summary>

        public const string MESSAGE_FAILEDSAVEDOCUMENT = "2_3_10_0_Whiteboard_Message_FailedSaveDocument";

        /// <summary>
        /// 「ファイルの形式が不正です。」
        /// </summary>

        public const string MESSAGE_UNSUPPORTEDDOCUMENT = "2_3_10_0_Whiteboard_Message_UnsupportedDocument";

        /// <summary>
        /// 「データ処理が行われていません。」
        /// </summary>
        
        public const string MESSAGE_REGISTERDOCUMENTTIMEOUT = "2_3_10_0_Whiteboard_Message_RegisterDocumentTimeout";

        /// <summary>
        /// 「Microsoft Officeがインストールされていません。」
        /// </summary>
        
        public const string MESSAGE_NOTINSTALLOFFICE = "2_3_10_0_Whiteboard_Message_NotInstallOffice";

        /// <summary>
        /// 「pdf変換ソフトがインストールされていません。」
        /// </summary>
        
        public const string MESSAGE_NOTINSTALLSKYPDF = "2_3_10_0_Whiteboard_Message_NotInstallSkyPDF";

        /// <summary>
        /// 変換ソフトがインストールされていないメッセージ文字列
        /// </summary>
        public const string MESSAGE_NOTINSTALLSWFTOOLS = "2_3_10_0_Whiteboard_Message_NotInstallSwfTools";

        /// <summary>
        /// 「資料登録を中止しましか？」
        /// </summary>
        
        public const string MESSAGE_REGISTERDOCUMENTCANCELED = "2_3_10_0_Whiteboard_Message_RegisterDocumentCanceled";

        /// <summary>
        /// 「取込んだ用紙サイズが大きすぎるために貼り付けできませんでした。」
        /// </summary>
        
        public const string MESSAGE_CAPTUREDIMAGETOOLARGE = "2_3_10_0_Whiteboard_Message_CapturedImageTooLarge";

        /// <summary>
        /// 「ファイル名が不正です。」
        /// </summary>
        
        public const string MESSAGE_INVALIDSAVEFILEEXTENSION = "2_3_10_0_Whiteboard_Message_InvalidSaveFileExtension";

        /// <summary>
        /// 「用紙サイズが不正です。」
        /// </summary>

        public const string MESSAGE_PAGESIZEILLEGAL = "2_3_10_0_Whiteboard_Message_PageSizeIllegal";

        /// <summary>
        /// 「I/Oエラーが発生しました。」
        /// </summary>
        
        public const string MESSAGE_IOERROR = "2_3_10_0_Whiteboard_Message_IOError";

        /// <summary>
        /// 「読み込み専用ファイルは保存できません。」
        /// </summary>

        public const string MESSAGE_CANNOTSAVEREADONLYFILE = "2_3_10_0_Whiteboard_Message_CannotSaveReadonlyFile";

        /// <summary>
        /// 「全消去の確認」
        /// </summary>

        public const string MESSAGE_ERASEALLCONFIRMATIONCAPTION = "2_3_10_0_Whiteboard_Message_EraseAllConfirmationCaption";

        /// <summary>
        /// 「本当に全消去しますか？」
        /// </summary>

        public const string MESSAGE_ERASEALLCONFIRMATIONMESSAGE = "2_3_10_0_Whiteboard_Message_EraseAllConfirmationMessage";

        /// <summary>
        /// 許容できるファイル名長オーバーのメッセージ
        /// </summary>
        public const string MESSAGE_SAVEFILELENGTHTOOLONG = "2_3_10_0_Whiteboard_Message_SaveFileLengthTooLong";

        /// <summary>
        /// 資料登録中はロックに出来ない、のメッセージ
        /// </summary>
        public const string MESSAGE_CANNOTREGISTERINLOCK = "2_3_10_0_Whiteboard_Message_CannotRegisterInLock";

        /// <summary>
        /// ロック中は全クリアが出来ない、のメッセージ
        /// </summary>
        public const string MESSAGE_CANNOTALLCLEARINLOCK = "2_3_10_0_Whiteboard_Message_CannotAllClearInLock";

        /// <summary>
        /// PDF登録中のキャプション
        /// </summary>
        public const string MESSAGE_PDFREGISTCAPTION = "2_3_10_0_Whiteboard_Message_PDFRegistCaption";

        /// <summary>
        /// PDF登録中のメッセージ
        /// </summary>
        public const string MESSAGE_PDFREGISTMESSAGE = "2_3_10_0_Whiteboard_Message_PDFRegistMessage";

        #endregion

        #region フォント

        /// <summary>
        /// フォント「ヘッダ」
        /// </summary>
        public const string FONT_TITLE = "$font_Whiteboard_HeaderTitleFont";

        /// <summary>
        /// フォント「テキストボックス」
        /// </summary>
        public const string FONT_TEXTBOX = "$font_Whiteboard_TextBoxFont";

        /// <summary>
        /// フォント「ツール類」
        /// </summary>
        public const string FONT_TOOL = "$font_Whiteboard_ToolFont";

        #endregion

        #region メッセージボックス

        /// <summary>
        /// メッセージボックス「メッセージ」
        /// </summary>
        public const string MESSAGEBOX_TITLE = "2_3_11_0_Whiteboard_MessageBox_Title";

        /// <summary>
        /// メッセージボックス「自動保存」
        /// </summary>
        public const string MESSAGEBOX_AUTOSAVE = "2_3_11_0_Whiteboard_MessageBox_AutoSave";

        /// <summary>
        /// メッセージボックス「手動保存」
        /// </summary>
        public const string MESSAGEBOX_MANUALSAVE = "2_3_11_0_Whiteboard_MessageBox_ManualSave";

        #endregion

        #region 手動保存

        /// <summary>
        /// 保存ダイアログ「タイトル」
        /// </summary>
        public const string SAVEDIALOG_TITLE = "2_3_12_0_Whiteboard_SaveDialog_Title";

        /// <summary>
        /// 保存ダイアログ「フォルダ設定」
        /// </summary>
        public const string SAVEDIALOG_SETFOLDER = "2_3_12_0_Whiteboard_SaveDialog_SetFolder";

        /// <summary>
        /// 保存ダイアログ「ファイル名を変更」
        /// </summary>
        public const string SAVEDIALOG_CHANGENAME = "2_3_12_0_Whiteboard_SaveDialog_ChangeName";

        #endregion  
    }
}
