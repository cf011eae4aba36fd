/*
 * Holds a three-part version (major, minor, release) and a region code as byte properties. Each
 * starts at 0 and, when set, raises BaseEntity's change notification with its own name.
 */
using System;
using System.Xml.Serialization;
using LorveTroLibrary;
using LogLibrary;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// システム情報を管理する静的エンティティクラスです。
    /// </summary>
    internal class SystemInfo : BaseEntity
    {
        #region フィールド
        /// <summary>
        /// システムバージョン（メジャー）
        /// </summary>
        private Byte major = 0;

        /// <summary>
        /// システムバージョン（マイナー）
        /// </summary>
        private Byte minor = 0;

        /// <summary>
        /// システムバージョン（リリース）
        /// </summary>
        private Byte release = 0;

        /// <summary>
        /// リージョン情報
        /// </summary>
        private Byte region = 0;
        #endregion

        #region プロパティ
        /// <summary>
        /// システムバージョン（メジャー）取得/設定
        /// </summary>
        public Byte MajorVersion
        {
            // Each part is one byte, so 0 to 255. A version such as 2.10.3 is stored as three
            // independent values, and nothing here combines or compares them.
            get { return this.major; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set { this.major = value; OnPropertyChanged(this, "MajorVersion"); }
        }

        /// <summary>
        /// システムバージョン（マイナー）取得/設定
        /// </summary>
        public Byte MinorVersion
        {
            get { return this.minor; }
            set { this.minor = value; OnPropertyChanged(this, "MinorVersion"); }
        }

        /// <summary>
        /// システムバージョン（リリース）取得/設定
        /// </summary>
        public Byte ReleaseVersion
        {
            get { return this.release; }
            set { this.release = value; OnPropertyChanged(this, "ReleaseVersion"); }
        }

        /// <summary>
        /// リージョン情報取得/設定
        /// </summary>
        public Byte Region
        {
            // Kept as a raw byte with no check against any set of values.
            get { return this.region; }
            set { this.region = value; OnPropertyChanged(this, "Region"); }
        }
        #endregion
    }
}
