using System;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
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

}
