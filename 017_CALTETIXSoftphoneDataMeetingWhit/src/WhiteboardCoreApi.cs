using System;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ペン種別
    /// </summary>
    public enum WhiteboardToolType
    {
        /// <summary>
        /// ペン
        /// </summary>
        Pen,
        /// <summary>
        /// マーカー
        /// </summary>
        Marker,
        /// <summary>
        /// 文字
        /// </summary>
        TextBox,
        /// <summary>
        /// 消しゴム
        /// </summary>
        Eraser,
        /// <summary>
        /// 全消去
        /// </summary>
        AllErase,
        /// <summary>
        /// 線
        /// </summary>
        Line,
        /// <summary>
        /// 四角
        /// </summary>
        Rectangle,
        /// <summary>
        /// 楕円
        /// </summary>
        Ellipse,
        /// <summary>
        /// 選択ツール
        /// </summary>
        Selection,
        /// <summary>
        /// 手書き
        /// </summary>
        Hand
    };

    /// <summary>
    /// Xml画像情報構造体
    /// 
    /// Descriptorは/WorkingFolder/Image/グループID/ipアドレス.pngがつながった文字列
    /// 
    /// Filenameは/WorkingFolder/Image/グループID/ipアドレス.pngがつながった文字列
    /// </summary>
    public struct XmlFileData
    {
        /// <summary>
        /// Descriptor
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string Descriptor;
        /// <summary>
        /// Filename
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string Filename;
        /// <summary>
        /// Attribute
        /// </summary>
        public XmlFileAttribute Attribute;
    };

    /// <summary>
    /// Xml画像情報属性構造体
    /// </summary>
    public struct XmlFileAttribute
    {
        /// <summary>
        /// マスク
        /// </summary>
        public UInt32 Mask;
        /// <summary>
        /// 常時表示 true:常時表示する false:常時表示しない
        /// </summary>
        public Boolean IsShow;
        /// <summary>
        /// コールバック要求 true:コールバックを返す false:コールバックを返さない
        /// </summary>
        public Boolean NeedsCallback;
        /// <summary>
        /// ビューワ表示 true:ビューワ表示する false:ビューワ表示しない
        /// </summary>
        public Boolean IsView;
    };

    /// <summary>
    /// Field order and types set the struct's memory layout, so keep them unchanged if this struct
    /// is passed to native code like the other structs here.
    /// </summary>
    public struct ScrollParam
    {
        /// <summary>
        /// Units are not fixed by this struct; the sender and receiver must agree on them.
        /// </summary>
        public int time;
        /// <summary>
        /// Like time, this is only carried here; no range is checked in this struct.
        /// </summary>
        public int width;
    };

    /// <summary>
    /// ログパラメータ構造体
    /// </summary>
    public struct LogParam
    {
        /// <summary>
        /// ログ格納フォルダ。末尾にフォルダセパレータは不要
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]public string logFolder;
        /// <summary>
        /// ログファイル名
        /// </summary>
        public string logFilename;
        /// <summary>
        /// ログレベル
        /// </summary>
        public int logLevel;
        /// <summary>
        /// キューに積める敷居値
        /// </summary>
        public int queueSize;
        /// <summary>
        /// ３つのキューが互いにせめぎあって必要なログを取得できないときのための処置
        /// 　キューの退避回数の制限
        /// </summary>
        public int retryMax;
        /// <summary>
        /// ログファイルの容量の最大サイズ(バイト)
        /// </summary>
        public int logSizeMax;
        /// <summary>
        /// 一行の文字列の最大長
        /// </summary>
        public int logLineMax;
        /// <summary>
        /// ログファイル書込みモード
        /// </summary>
        public bool logMode;
        /// <summary>
        /// バックアップ実施時間
        /// </summary>
        public int backupHour;
        /// <summary>
        /// ファイル圧縮方式
        /// </summary>
        public int fileComplessType;
        /// <summary>
        /// バックアップファイル圧縮分割数
        /// </summary>
        public int fileCountMax;
    }
}
