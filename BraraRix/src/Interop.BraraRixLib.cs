/*
 * Declares the COM event interface through which an external CTI component notifies its host,
 * along with managed delegates whose signatures mirror single event methods. The events cover
 * login outcomes, phone display, lamp and key updates, call-state changes, call-info notices, and
 * the results of call-control requests. The interface is dispatch-only, so the component raises
 * each event through IDispatch by DispId. The DispId attribute, not the declaration order,
 * identifies each method. The ids skip 9, 10 and 14, so no id can be worked out from a method's
 * position. Warnings for missing XML comments and hidden members are switched off for the rest of
 * the file.
 */
namespace BraraRix
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108

    /// <summary>
    /// 操作元（CTI-ACTX）のCTIイベントインタフェースであることを示すインタフェース
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("473F9F30-7ABA-4BA7-90F2-040346981EEB")]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ITellaViaBasicEvents
    {
        /// <summary>
        /// ソフトフォン機能によりログイン完了が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLoginCompleteBySoftPhone([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string extensionNumber);

        /// <summary>
        /// 端末表示情報のタイマー表示情報の表示指定が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneShowTalkTime([System.Runtime.InteropServices.InAttribute()] int dispMode, [System.Runtime.InteropServices.InAttribute()] int dispTime, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string hour, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string min, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sec, [System.Runtime.InteropServices.InAttribute()] int countSet, [System.Runtime.InteropServices.InAttribute()] int row, [System.Runtime.InteropServices.InAttribute()] int column);

        /// <summary>
        /// CTI機能によりログイン完了が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLoginCompleteByCti([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string extensionNumber);

        /// <summary>
        /// 端末表示情報の日時表示情報の表示指定が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneDateTime([System.Runtime.InteropServices.InAttribute()] int timeKind, [System.Runtime.InteropServices.InAttribute()] int year, [System.Runtime.InteropServices.InAttribute()] int month, [System.Runtime.InteropServices.InAttribute()] int day, [System.Runtime.InteropServices.InAttribute()] int hour, [System.Runtime.InteropServices.InAttribute()] int min, [System.Runtime.InteropServices.InAttribute()] int sec, [System.Runtime.InteropServices.InAttribute()] int week);

        /// <summary>
        /// 端末表示情報の表示指定が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneShowDisplay([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string dispChar, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string detailStatus, [System.Runtime.InteropServices.InAttribute()] int timeDisp, [System.Runtime.InteropServices.InAttribute()] int doubleTargetArea, [System.Runtime.InteropServices.InAttribute()] int cursorFlashLine, [System.Runtime.InteropServices.InAttribute()] int cursorFlashFigure);

        /// <summary>
        /// 端末表示情報の消去指定が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneClearDisplay();

        /// <summary>
        /// 端末表示情報のランプ表示の制御が発生した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneStatusLamp([System.Runtime.InteropServices.InAttribute()] int lampStatus, [System.Runtime.InteropServices.InAttribute()] int lampColor);

        /// <summary>
        /// ファンクションキーランプ状態通知を受信した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneStatusKeyLamp([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object keyKind, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object keyNumber, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object keyLampStatus, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object keyLampColor);

        /// <summary>
        /// ユーザがログイン操作を実施できない状態になった場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLoginOverride();

        /// <summary>
        /// メッセージ表示設定の日時の表示形式が変更された場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnTimeFormat([System.Runtime.InteropServices.InAttribute()] int dispLine);

        /// <summary>
        /// ソフトフォン機能でのログイン失敗時に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLoginErrorBySoftphone([System.Runtime.InteropServices.InAttribute()] int errorCode);

        /// <summary>
        /// 発信操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnMakeCallResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// CTI機能でのログイン失敗時に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLoginErrorByCti([System.Runtime.InteropServices.InAttribute()] int errorCode);

        /// <summary>
        /// 呼終了状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateIdle([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateDialTone([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateDialing([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateRingBack([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateBusy([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateConnected([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateProceeding([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateOnHold([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateOnHoldPendingTransfer([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateUnknown([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateOffering([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind, [System.Runtime.InteropServices.InAttribute()] int callFeature);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateConferenced([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateOnHoldPendConf([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateDisconnected([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 呼状態を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallStateSpecialInfo([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ伝送帯域情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateBearerMode([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ発信者情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateCallerId([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ着信宛先情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateCalledId([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ伝達情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateRedirectingId([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ発着信先情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateConnectedId([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ転送起因元情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateOrigin([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ切断起因情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateReason([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// 操作元へ着信トランク情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateTrunk([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// ログイン画面を出力するタイミングで操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnLogout([System.Runtime.InteropServices.InAttribute()] int reason);

        /// <summary>
        /// 発信操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnDialResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 保留操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnHoldResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int holdType);

        /// <summary>
        /// 応答操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnAnswerResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 会議準備操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPrepareAddToConferenceResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 会議開始操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnSetupConferenceResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 転送操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(46)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnForwardResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object forwardMode, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object setMode, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object destNumber, [System.Runtime.InteropServices.InAttribute()] int numRingsNoAnswer);

        /// <summary>
        /// 保留操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(47)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnParkResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int parkNumber);

        /// <summary>
        /// 保留解除操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(48)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnUnparkResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 代表応答操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(49)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPickupResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

        /// <summary>
        /// 切断操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnDropResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 保留解除操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnUnholdResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 取次操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(52)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnSetupTransferResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 転送操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(53)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCompleteTransferResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 転送操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(54)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnBlindTransferResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 転送操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(55)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnRedirectResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 交代操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(56)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnSwapHoldResult([System.Runtime.InteropServices.InAttribute()] int requestId, int result);

        /// <summary>
        /// 会議操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(57)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnAddToConferenceResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 秘話操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(58)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnSecureCallResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 完了操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(59)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCompleteCallResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 不完了操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnUnompleteCallResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 割込操作結果を操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(61)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnBreakInResult([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

        /// <summary>
        /// 操作元へ内線転送情報を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(62)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnCallInfoStateRedirectionId([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

        /// <summary>
        /// ファンクションキーアイコン状態通知を受信した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(63)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneStatusKeyIcon([System.Runtime.InteropServices.InAttribute()] int keyKind, [System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int iconNumber, [System.Runtime.InteropServices.InAttribute()] int dispFigure, [System.Runtime.InteropServices.InAttribute()] int keyIconStatus, [System.Runtime.InteropServices.InAttribute()] int keyIconColor);

        /// <summary>
        /// ファンクションキー表示状態通知を受信した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(64)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnPhoneStatusKeyDisplay([System.Runtime.InteropServices.InAttribute()] int keyKind, [System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string keyDispChar, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string keyDetailStatus);

        /// <summary>
        /// メッセージ表示切替指定を受信した場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnDisplayPageDesiless([System.Runtime.InteropServices.InAttribute()] int pageNumber);

        /// <summary>
        /// メッセージ表示設定で、転送通知情報が有効の場合に操作元へ通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(66)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnForwardInfo();

        /// <summary>
        /// 着信を通知するイベント
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(67)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void OnIncomingCall([System.Runtime.InteropServices.InAttribute()] int state, [System.Runtime.InteropServices.InAttribute()] int origin, [System.Runtime.InteropServices.InAttribute()] int trunkNo, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string callerId);
    }

    /// <summary>
    /// Delegate matching OnAddToConferenceResult (DispId 57) parameter for parameter.
    /// ComVisible(false) keeps this managed-only type out of what COM clients see. The events still
    /// reach managed code through _ITellaViaBasicEvents. Keep requestId before result: the source
    /// calls the dispatch interface by DispId with positional arguments, so reordering or retyping
    /// here breaks the match with the interface method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnAddToConferenceResultEventHandler([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

    /// <summary>
    /// Mirrors OnAnswerResult (DispId 43) as requestId, result, keyNumber. That three-int shape is
    /// shared by OnMakeCallResult (15), OnDialResult (41), OnPrepareAddToConferenceResult (44),
    /// OnSetupConferenceResult (45), OnUnparkResult (48) and OnPickupResult (49). A method written
    /// for this delegate therefore converts to any of those handler types without complaint, and
    /// only the event it is attached to tells which operation the result belongs to. All three
    /// parameters are int, so putting keyNumber ahead of result would still compile but silently
    /// swap the two values a handler receives.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnAnswerResultEventHandler([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result, [System.Runtime.InteropServices.InAttribute()] int keyNumber);

    /// <summary>
    /// Mirrors OnBlindTransferResult (DispId 54) with just requestId and result. The interface
    /// reports transfer-related outcomes under separate ids: 52 for setup, 53 for complete, 54 for
    /// this one and 55 for redirect. A handler bound to this delegate's event sees only DispId 54
    /// calls. The two-int shape is the same one used by the result events from 50 through 61, so a
    /// single method can serve several of them, but each subscription still needs its own event.
    /// Because the arguments come by position, the first int here is always requestId and the
    /// second is always result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnBlindTransferResultEventHandler([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

    /// <summary>
    /// Mirrors OnBreakInResult (DispId 61), the last of the consecutive two-int result events that
    /// runs from 50 to 61. In every result event the interface declares, requestId comes first and
    /// result comes second, and this delegate keeps that order. The [In] marks on these by-value
    /// ints restate the default marshaling direction. Their presence or absence does not change
    /// what the handler receives, but the parameter types and their order do. The delegate returns
    /// void, matching the interface method, so a handler has no return value through which to
    /// answer the source.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnBreakInResultEventHandler([System.Runtime.InteropServices.InAttribute()] int requestId, [System.Runtime.InteropServices.InAttribute()] int result);

    /// <summary>
    /// Mirrors OnCallInfoStateBearerMode (DispId 32), which begins the consecutive call-info block
    /// from 32 to 39. Like every call-state event except OnCallStateOffering (27), it carries only
    /// keyNumber and callKind. OnCallStateOffering adds a third int, callFeature, so a method
    /// matching this delegate cannot be attached to that event. It can be attached to any other
    /// call-state or call-info event of the same two-int shape. The event itself carries no bearer
    /// details beyond those two values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateBearerModeEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateCalledId (DispId 34). The delegates are listed alphabetically rather
    /// than by DispId, which is why CalledId (34) appears here ahead of CallerId (33). The two
    /// names differ by a single letter and have identical keyNumber/callKind signatures. Because of
    /// that, a handler wired to the wrong one compiles and runs normally, but it reacts to the
    /// other party's notification. Compare against the DispId on the interface method rather than
    /// the delegate's position in this list.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateCalledIdEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateCallerId (DispId 33), which carries only keyNumber and callKind and
    /// no caller string. The separate OnIncomingCall event (67) is the only place in this interface
    /// where a callerId arrives as text, marshaled as a BSTR. A handler that needs the number
    /// itself cannot get it from this delegate's arguments. The int values are handed over as
    /// received. Over IDispatch, the arguments travel as VARIANTs, and the runtime converts them to
    /// the declared int parameters before the call reaches managed code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateCallerIdEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateConnectedId (DispId 36) with keyNumber first and callKind second.
    /// keyNumber is first in every call-state and call-info event. In the three-int result events
    /// such as OnAnswerResult, however, it is third, after requestId and result. A method meant for
    /// one family cannot be reused for the other, because the parameter counts differ (two ints
    /// here, three there). Even where counts happen to match, the same position would carry a
    /// different meaning.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateConnectedIdEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateOrigin (DispId 37), a two-int notification keyed by keyNumber and
    /// callKind. OnIncomingCall (67) also has an int parameter named origin, but there it is the
    /// second of four values alongside state, trunkNo and callerId. That is a different event with
    /// a different signature, so a handler for this delegate is neither called for it nor
    /// convertible to it. Keep the two apart when subscribing, even though the names overlap.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateOriginEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateReason (DispId 38) with keyNumber and callKind. OnLogout (40) takes a
    /// single int parameter named reason. Despite the shared word, its signature has one parameter
    /// instead of two, so a method matching this delegate cannot be attached to the logout event,
    /// and the reverse also fails. The int values this event delivers are passed on to subscribers
    /// as received, with no range check in this declaration.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateReasonEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);

    /// <summary>
    /// Mirrors OnCallInfoStateRedirectingId (DispId 35). Note OnCallInfoStateRedirectionId (DispId
    /// 62): its name differs by only a few letters and its keyNumber/callKind parameters are
    /// identical, yet it is a separate event raised under a different id. A handler subscribed
    /// through this delegate's event fires only for DispId 35. A method with this signature also
    /// converts to the other event's handler, so the choice of event, not the compiler, decides
    /// which notification is handled.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _ITellaViaBasicEvents_OnCallInfoStateRedirectingIdEventHandler([System.Runtime.InteropServices.InAttribute()] int keyNumber, [System.Runtime.InteropServices.InAttribute()] int callKind);
}
