namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// タイプ列挙型
	/// </summary>
	public enum WhiteboardMessageType
    {
        /// <summary>
        /// 表示同期情報要求 (Client　→ Server)
        /// </summary>
        GetSyncPageInfoRequest = 0,
        
        /// <summary>
        /// 表示同期情報通知 (Client　→ Server)
        /// </summary>
        GetSyncPageInfoResponse,

        /// <summary>
        /// 資料登録要求 (Client　→ Server)
        /// </summary>
        RegisterDocumentRequest,
        
        /// <summary>
        /// 資料登録通知(Client ⇔ Server)
        /// </summary>
        RegisterDocumentNotify,
        
        /// <summary>
        /// 資料リスト情報要求(Client → Server)
        /// </summary>
        GetDocumentListRequest,
        
        /// <summary>
        /// 資料リスト情報取得応答(Server → Client)
        /// </summary>
        GetDocumentListResponse,
        
        /// <summary>
        /// 資料リスト情報通知(Client ⇔ Server)
        /// </summary>
        UpdateDocumentListNotify,
        
        /// <summary>
        /// 資料情報更新通知(Client ⇔ Server)
        /// </summary>
        UpdateDocumentInfoNotify,
        
        /// <summary>
        /// ページ表示変更要求(Client→ Server)
        /// </summary>
        ChangePageRequest,
        
        /// <summary>
        /// ページ表示変更通知(Client ⇔ Server)
        /// </summary>
        ChangePageNotify,
        
        /// <summary>
        /// ページ描画情報要求(Client  → Server)
        /// </summary>
        GetPageDataRequest,
        
        /// <summary>
        /// ページ描画情報応答(Server→Client)
        /// </summary>
        GetPageDataResponse,
        
        /// <summary>
        /// 資料配布用ページ描画情報通知(Client⇔Server)
        /// </summary>
        HandOutPageData,
        
        /// <summary>
        /// 資料配布用ページ描画情報通知完了(Client → Server)
        /// </summary>
        HandOutPageDataFinishedNotify,
        
        /// <summary>
        /// ページ追加要求(Client⇔ Server)
        /// </summary>
        AddPageRequest,
        
        /// <summary>
        /// ページ追加通知(Client⇔Server)
        /// </summary>
        AddPageNotify,
        
        /// <summary>
        /// オブジェクト描画要求(Client⇔Server)
        /// </summary>
        DrawObjectRequest,
        
        /// <summary>
        /// オブジェクト描画通知(Client⇔Server)
        /// </summary>
        DrawObjectNotify,
        
        /// <summary>
        /// オブジェクト全消去要求(Client⇔Server)
        /// </summary>
        RemoveAllObjectRequest,
        
        /// <summary>
        /// オブジェクト全消去通知(Client⇔Server)
        /// </summary>
        RemoveAllObjectNotify,
        
        /// <summary>
        /// オブジェクト重ね順変更要求(Client⇔Server)
        /// </summary>
        ReplaceZOrderRequest,
        
        /// <summary>
        /// オブジェクト重ね順 変更通知(Client⇔Server)
        /// </summary>
        ReplaceZOrderNotify,
        
        /// <summary>
        /// 編集許可要求(Client →Server)
        /// </summary>
        GetLockRequest,
        
        /// <summary>
        /// 編集ロック通知(Client←Server)
        /// </summary>
        LockNotify,
        
        /// <summary>
        /// 編集ロック解除要求(Client→ Server)
        /// </summary>
        ReleaseLockRequest,
        
        /// <summary>
        /// 編集ロック解除通知(Client ←Server)
        /// </summary>
        UnlockNotify,
        
        /// <summary>
        /// キャッチアップ要求(Client→Server)
        /// </summary>
        CatchupRequest,
        
        /// <summary>
        /// キャッチアップ応答(Server→Client)
        /// </summary>
        CatchupResponse,
        
        /// <summary>
        /// エラー通知(Client←Server)
        /// </summary>
        ErrorNotify,
        
        /// <summary>
        /// 資料登録中止通知(Client ⇔ Server)
        /// </summary>
        StopRegisterDocumentNotify,
        
        /// <summary>
        /// ログイン通知(Client → Server)
        /// </summary>
        LoginNotify,
    }
}
