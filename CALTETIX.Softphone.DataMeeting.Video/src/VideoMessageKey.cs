namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// These values are lookup keys, not display text. CaptureDeviceDialog passes the
    /// VIDEO_CAPUTUREDEVICE_ keys to MessageUtil.GetMessageString for its title, label and button.
    /// Several keys share the same numeric prefix, such as the five starting with "2_2_2_0", so the
    /// whole string is the key, not the prefix. Every member is a const and is reached through the
    /// type name, so an instance is never needed to read them.
    /// </summary>
    class VideoMessageKey
    {
        /// <summary>
        /// タイトル
        /// </summary>
        public const string VIDEO_TITLE = "2_2_1_0 Video_Title_Attendees";

        /// <summary>
        /// 会議ユーザ情報更新ボタン
        /// </summary>
        public const string VIDEO_BUTTON_UPDATEUSERLIST = "2_2_2_0 Video_Button_UpdataUserList";

        /// <summary>
        /// 送信中止ボタン
        /// </summary>
        public const string VIDEO_BUTTON_SENDSTOP = "2_2_2_0 Video_Button_SendStop";

        /// <summary>
        /// 送受信中止ボタン
        /// </summary>
        public const string VIDEO_BUTTON_SENDRECEIVESTOP = "2_2_2_0 Video_Button_SendReceiveStop";

        /// <summary>
        /// ワンステップ（画像の非表示）
        /// </summary>
        public const string VIDEO_BUTTON_STEP1 = "2_2_2_0 Video_Button_Step1";

        /// <summary>
        /// ワンステップ（画像の表示）
        /// </summary>
        public const string VIDEO_BUTTON_STEP2 = "2_2_2_0 Video_Button_Step2";

        /// <summary>
        /// HeaderTitleFont
        /// </summary>
        public const string VIDEO_HEADERTITLE_FONT = "$font_Video_HeaderTitleFont";

        /// <summary>
        /// 主催予定者のアイコン
        /// </summary>
        public const string VIDEO_ICON_HOST = "2_2_3_0 Video_Icon_Host";

        /// <summary>
        /// 保留中のアイコン
        /// </summary>
        public const string VIDEO_ICON_HOLD = "2_2_3_0 Video_Icon_Hold";

        /// <summary>
        /// 未参加のアイコン
        /// </summary>
        public const string VIDEO_ICON_ENTRY = "2_2_3_0 Video_Icon_Entry";

        /// <summary>
        /// データ共有なしのアイコン
        /// </summary>
        public const string VIDEO_ICON_ABSTENTION = "2_2_3_0 Video_Icon_Abstention";

        /// <summary>
        /// 通常電話の場合のアイコン
        /// </summary>
        public const string VIDEO_ICON_GENERALPHONE = "2_2_3_0 Video_Icon_GeneralPhone";

        /// <summary>
        /// ウォッチボックスのドラッグ文字
        /// </summary>
        public const string VIDEO_WATCHBOX_DRAGFILE = "2_2_3_0 Video_WatchBox_DragFile";

        /// <summary>
        /// 画像のラベル
        /// </summary>
        public const string VIDEO_LABEL_IMAGE = "2_2_5_0 Video_Image_Label";

        /// <summary>
        /// WatchBoxの文字
        /// </summary>
        public const string VIDEO_WATCHBOX_FONT = "$font_Video_WatchBoxString";

        /// <summary>
        ///  ビデオ共有を自動的に開始する
        /// </summary>
        public const string VIDEO_SETTINGS_AUTOSTART = "2_2_4_0 Video_Setting_AutoStart";

        /// <summary>
        /// 送受信
        /// </summary>
        public const string VIDEO_SETTINGS_SENDRECEIVE = "2_2_4_0 Video_Setting_SendReceive";

        /// <summary>
        /// 受信
        /// </summary>
        public const string VIDEO_SETTINGS_RECEIVE = "2_2_4_0 Video_Setting_Receive";

        /// <summary>
        /// 利用しない
        /// </summary>
        public const string VIDEO_SETTINGS_MANUAL = "2_2_4_0 Video_Setting_Manual";

        /// <summary>
        /// 品質
        /// </summary>
        public const string VIDEO_SETTINGS_QUALITY = "2_2_4_0 Video_Setting_VideoQuality";

        /// <summary>
        /// 高
        /// </summary>
        public const string VIDEO_SETTINGS_HIGH = "2_2_4_0 Video_Setting_High";

        /// <summary>
        /// 標準
        /// </summary>
        public const string VIDEO_SETTINGS_NORMAL = "2_2_4_0 Video_Setting_Normal";

        /// <summary>
        /// 低
        /// </summary>
        public const string VIDEO_SETTINGS_LOW = "2_2_4_0 Video_Setting_Low";

        /// <summary>
        /// 動画キャプチャデバイス
        /// </summary>
        public const string VIDEO_SETTINGS_CAPUTUREDEVICE = "2_2_4_0 Video_Setting_CaputureDevice";

        /// <summary>
        /// 初期化
        /// </summary>
        public const string VIDEO_SETTINGS_INITIALIZE = "2_2_4_0 Video_Setting_Initialize";

        /// <summary>
        /// カメラデバイスの変更
        /// </summary>
        public const string VIDEO_CAPUTUREDEVICE_TITLE = "2_2_5_0 Video_CaptureDevice_Title";

        /// <summary>
        /// カメラデバイスの変更
        /// </summary>
        public const string VIDEO_CAPUTUREDEVICE_LABEL = "2_2_5_0 Video_CaptureDevice_Label";

        /// <summary>
        /// OK
        /// </summary>
        public const string VIDEO_CAPUTUREDEVICE_BUTTONOK = "2_2_5_0 Video_CaptureDevice_ButtonOk";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VideoMessageKey()
        {
        }
    }
}
