using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// エラー番号
    /// </summary>
	public enum WhiteboardError
    {
		/// <summary>
        /// 0:正常終了：エラー以外
        /// </summary>
        NoError,

        /// <summary>
        /// 1:資料変換エラー：配信番号なし、または変換に失敗した場合
        /// </summary>
        DocumentTranslateError,

        /// <summary>
        /// 2:資料登録エラー：配信番号あり、変換したファイルの読み込みに失敗した場合
        /// </summary>
        RegisterDocumentError,

        /// <summary>
        /// 3:資料登録件数オーバー：配信可能な資料数を超えた場合
        /// </summary>
        MaxRegisterCountOverError,

        /// <summary>
        /// 4:資料配布エラー：資料配布用のページデータ取得に失敗した場合
        /// </summary>
        HandoutPageDataError,

        /// <summary>
        /// 5:上書き先基本資料エラー：上書き先の基本資料がない場合
        /// </summary>
        OverwriteBaseDocumentError,

        /// <summary>
        /// 6:無変換ファイルなしエラー：変換されていないファイルがない場合
        /// </summary>
        NoImageCapturedError,

        /// <summary>
        /// 7:保存イベント可能ユーザ以外エラー：ホワイトボード上書き資料保存イベント送信権を持っていないユーザが指示した場合
        /// </summary>
        SaveDocumentError,

        /// <summary>
        /// 8:非対応ファイルエラー
        /// </summary>
        UnsupportedDocumentError,

        /// <summary>
        /// 9:ページ追加エラー
        /// </summary>
        AddPageError,

        /// <summary>
        /// 10:画像容量超過エラー
        /// </summary>
        CapturedImageTooLargeError,

        /// <summary>
        /// 11:保存資料の拡張子エラー
        /// </summary>
        InvalidSaveFileExtensionError,

        /// <summary>
        /// 12:変更禁止資料への保存エラー
        /// </summary>
        CannotSaveReadonlyFileError,
	}
}
