using System;
using System.Net;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// ユーザーの状態
    /// </summary>
    public enum PhoneStatus
    {
        /// <summary>
        /// 通話中
        /// </summary>
        Call,
        /// <summary>
        /// 保留中
        /// </summary>
        Hold
    }

    /// <summary>
    /// ユーザーのデータ共有会議の状態
    /// </summary>
    public enum DataMeetingStatus
    {
        /// <summary>
        /// データ共有会議に参加できる状態
        /// </summary>
        EnableDataMeeting = 0,
        /// <summary>
        /// データ共有会議に不参加
        /// </summary>
        NoDataMeeting,
        /// <summary>
        /// 一般電話扱いの会議
        /// </summary>
        GeneralPhone
    }

    /// <summary>
    /// ファイルドロップのイベントの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void FileDropEventHandler(object sender, FileDropEventArgs e);

    /// <summary>
    /// ミニ最化サイズ変更の処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MinimizationSizeChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// ユーザーリスト更新の処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void UserListRefreshEventHandler(object sender, EventArgs e);

    /// <summary>
    /// 送信中止イベントの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void StopSendEventHandler(object sender, StatusChangeEventArgs e);

    /// <summary>
    /// 送受信中止イベントの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void StopSendReceiveEventHandler(object sender, StatusChangeEventArgs e);

    /// <summary>
    /// ワンステップイベントの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void OneStepEventHandler(object sender, StatusChangeEventArgs e);

    /// <summary>
    /// ツウステップイベントの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void TwoStepEventHandler(object sender, StatusChangeEventArgs e);
    /// <summary>
    /// ビデオ共有の画質
    /// </summary>
    public enum VideoQuality
    {
        /// <summary>
        /// 低の場合
        /// </summary>
        Low = 1,

        /// <summary>
        /// 標準の場合
        /// </summary>
        Normal = 2,

        /// <summary>
        /// 高の場合
        /// </summary>
        High = 3,
    }
    /// <summary>
    /// 会議ユーザの属性
    /// </summary>
    public enum AttendeeType
    {
        /// <summary>
        /// 参加会議の場合
        /// </summary>
        Guest = 0,

        /// <summary>
        /// 設定する会議の場合
        /// </summary>
        Host = 1,
    }

    /// <summary>
    ///  ビデオ共有を自動的に開始する
    /// </summary>
    public enum AutoStart
    {
        /// <summary>
        /// 送受信するする場合
        /// </summary>
        SendingReceiving = 1,

        /// <summary>
        /// 受信するだけの場合
        /// </summary>
        Receiving = 2,

        /// <summary>
        /// 利用しない場合
        /// </summary>
        None = 3,
    }


    /// <summary>
    /// 映像の設定
    /// </summary>
    public interface IVideoSettings
    {
        /// <summary>
        /// TOS
        /// </summary>
        byte Tos { get; set; }

        /// <summary>
        /// 使用するカメラのデバイスID
        /// </summary>
        Guid CaptureDeviceGuid { get; set; }

        /// <summary>
        /// VideClient で使用するアドレス
        /// </summary>
        IPAddress SenderNetworkDevice { get; set; }

        /// <summary>
        /// VideoClient で使用する送信元ポート
        /// </summary>
        UshortRange SourcePort { get; set; }

        /// <summary>
        /// ビデオパケットの送受信に使用するポート範囲の下限
        /// </summary>
        ushort ListenPortMin { get; set; }

        /// <summary>
        /// ビデオパケットの送受信に使用するポート範囲の上限
        /// </summary>
        ushort ListenPortMax { get; set; }
    }
}
