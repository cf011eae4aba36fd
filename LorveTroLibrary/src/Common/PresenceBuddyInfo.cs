/*
 * Holds one presence record as notifying properties over private fields, plus byte constants for
 * presence values, external-call states and forward-destination kinds. Each setter stores the
 * value, then calls BaseEntity's OnPropertyChanged with the property name as a string literal. It
 * does not compare with the old value and does no range check. The TEL_CALL_STATUS values work as
 * bit flags. 0x01, 0x02 and 0x04 are single bits, and 0x03, 0x05, 0x06 and 0x07 are their ORs, for
 * example 0x07 = 0x01 | 0x02 | 0x04. 0x08 and 0x10 are further bits outside that group.
 */
using System;
using System.Xml.Serialization;

using LogLibrary;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// プレゼンスの情報を管理するエンティティクラスです。
    /// PresenceInfoテーブルの主キー( UserID, IPAddress, SystemID )を全て保持します。
    /// テーブルに保存されたレコードを取得する場合は、
    /// ブランクで初期化してから主キーをセットして実行します。
    /// </summary>
    [Serializable()]
    public class PresenceBuddyInfo : BaseEntity
    {
        // プレゼンス値：オンライン
        public const Byte PRESENCE_0 = 0;
        // プレゼンス値：オフライン
        public const Byte PRESENCE_1 = 1;
        // プレゼンス値：取り込み中
        public const Byte PRESENCE_2 = 2;
        // プレゼンス値：退席中
        public const Byte PRESENCE_3 = 3;
        // プレゼンス値：外出中
        public const Byte PRESENCE_4 = 4;
        // プレゼンス値：退室中　（会議用）
        public const Byte PRESENCE_5 = 5;

        // プレゼンス名：オンライン
        public const string PRESENCE_ONLINE = "オンライン";
        // プレゼンス名：オフライン
        public const string PRESENCE_OFFLINE = "オフライン";
        // プレゼンス名：取り込み中
        public const string PRESENCE_BUSY = "取り込み中";
        // プレゼンス名：退席中
        public const string PRESENCE_LEAVE = "退席中";
        // プレゼンス名：外出中
        public const string PRESENCE_GOOUT = "外出中";
        
        // 外線呼出状態：発呼可（TEL_CALL_STATUS_DND）
        public const Byte TEL_CALL_STATUS_IDLE = 0x00;
        // 外線呼出状態：着中応答拒否（TEL_CALL_STATUS_DND | TEL_CALL_STATUS_BUSY）
        public const Byte TEL_CALL_STATUS_BUSY = 0x01;
        // 外線呼出状態：発呼可：転送対象（TEL_CALL_STATUS_DND | TEL_CALL_STATUS_CFW）
        public const Byte TEL_CALL_STATUS_CFW = 0x02;
        // 外線呼出状態：着中転送（TEL_CALL_STATUS_DND | TEL_CALL_STATUS_CFW | TEL_CALL_STATUS_BUSY）
        public const Byte TEL_CALL_STATUS_BUSY_CFW = 0x03;
        // 外線呼出状態：発着信不可（TEL_CALL_STATUS_DND）
        public const Byte TEL_CALL_STATUS_DND = 0x04;
        // 外線呼出状態：発着信不可＆着中応答拒否（TEL_CALL_STATUS_DND | TEL_CALL_STATUS_BUSY）
        public const Byte TEL_CALL_STATUS_BUSY_DND = 0x05;
        // 外線呼出状態：発着信不可（TEL_CALL_STATUS_DND）
        public const Byte TEL_CALL_STATUS_CFW_DND = 0x06;
        // 外線呼出状態：発着信不可＆着中応答拒否（TEL_CALL_STATUS_DND | TEL_CALL_STATUS_BUSY）
        public const Byte TEL_CALL_STATUS_BUSY_CFW_DND = 0x07;
        // 外線呼出状態：コンフ最大数（通話中による制御）
        public const Byte TEL_CALL_STATUS_CONF_MAX = 0x08;
        // 外線呼出状態：転送先未登録（通話中による制御）
        public const Byte TEL_CALL_STATUS_CONF_NOSETTING = 0x10;

        // 転送先種類：処理未実施
        public const Byte DND_FORWARD_STATUS_0 = 0x00;
        // 転送先種類：転送先はZ-Mail
        public const Byte DND_FORWARD_STATUS_1 = 0x01;
        // 転送先種類：転送先は外線番号
        public const Byte DND_FORWARD_STATUS_2 = 0x02;

        #region フィールド
        /// <summary>
        /// PresenceInfo.UserID
        /// </summary>
        private string userID;

        /// <summary>
        /// PresenceInfo.SystemID
        /// </summary>
        private Byte systemID;

        /// <summary>
        /// PresenceInfo.Extension
        /// </summary>
        private string extension;

        /// <summary>
        /// PresenceInfo.LinePresence
        /// </summary>
        private Byte linePresence;

        /// <summary>
        /// PresenceInfo.AppPresence
        /// </summary>
        private Byte appPresence;

        /// <summary>
        /// PresenceInfo.ShortText
        /// </summary>
        private string shortText;
        
        /// <summary>
        /// PresenceInfo.TelPresence
        /// </summary>
        private Byte telPresence;

        /// <summary>
        /// PresenceInfo.IPAddress
        /// </summary>
        private string ipAddress;

        /// <summary>
        /// PresenceInfo.ApplicationType
        /// </summary>
        private Byte applicationType;

        /// <summary>
        /// PresenceInfo.IMPort
        /// </summary>
        private int imPort;

        /// <summary>
        /// PresenceInfo.ReasonCode
        /// </summary>
        private Byte reasonCode;

        #endregion

        #region プロパティ

        /// <summary>
        /// PresenceInfo.UserID
        /// </summary>
        public string UserID
        {
            // Returns null until set, because userID has no initializer.
            get { return this.userID; }
            // The literal must match the property name exactly. If the property is renamed and the
            // string is not, notifications still carry the old name.
            set { this.userID = value; OnPropertyChanged(this, "UserID"); }
        }

        /// <summary>
        /// PresenceInfo.SystemID
        /// </summary>
        public Byte SystemID
        {
            // An unset Byte field, so it reads 0 by default.
            get { return this.systemID; }
            // Any value from 0 to 255 is accepted.
            set { this.systemID = value; OnPropertyChanged(this, "SystemID"); }
        }

        /// <summary>
        /// PresenceInfo.Extension
        /// </summary>
        public string Extension
        {
            // Null until assigned, like every string field in this class.
            get { return this.extension; }
            // Assigning the same value twice raises the notification twice, because the setter
            // does not compare first.
            set { this.extension = value; OnPropertyChanged(this, "Extension"); }
        }

        /// <summary>
        /// PresenceInfo.LinePresence
        /// </summary>
        public Byte LinePresence
        {
            get { return this.linePresence; }
            // Nothing here limits the value to the PRESENCE_0 to PRESENCE_5 range or to any other
            // set.
            set { this.linePresence = value; OnPropertyChanged(this, "LinePresence"); }
        }

        /// <summary>
        /// PresenceInfo.AppPresence
        /// </summary>
        public Byte AppPresence
        {
            // The PRESENCE_ONLINE to PRESENCE_GOOUT name strings are separate constants, and
            // nothing in this class maps a byte value to a name.
            get { return this.appPresence; }
            // Stored as given and then announced as "AppPresence".
            set { this.appPresence = value; OnPropertyChanged(this, "AppPresence"); }
        }

        /// <summary>
        /// PresenceInfo.ShortText
        /// </summary>
        public string ShortText
        {
            get { return this.shortText; }
            // Null and empty strings are stored unchanged.
            set { this.shortText = value; OnPropertyChanged(this, "ShortText"); }
        }

        /// <summary>
        /// PresenceInfo.TelPresence
        /// </summary>
        public Byte TelPresence
        {
            // To test one flag in a combined byte, use & rather than ==. For example, 0x05 &
            // TEL_CALL_STATUS_DND gives 0x04 (set), while 0x05 & TEL_CALL_STATUS_CFW gives 0
            // (clear). A test with == matches only the exact combination.
            get { return this.telPresence; }
            // No check ties the stored byte to the TEL_CALL_STATUS constants above.
            set { this.telPresence = value; OnPropertyChanged(this, "TelPresence"); }
        }

        /// <summary>
        /// PresenceInfo.IPAddress
        /// </summary>
        public string IPAddress
        {
            get { return this.ipAddress; }
            // Kept as text, with no parsing or format check of the address.
            set { this.ipAddress = value; OnPropertyChanged(this, "IPAddress"); }
        }

        /// <summary>
        /// PresenceInfo.ApplicationType
        /// </summary>
        public Byte ApplicationType
        {
            get { return this.applicationType; }
            // Any byte is accepted, and the notification names "ApplicationType".
            set { this.applicationType = value; OnPropertyChanged(this, "ApplicationType"); }
        }

        /// <summary>
        /// PresenceInfo.IMPort
        /// </summary>
        public int IMPort
        {
            // Defaults to 0 until set.
            get { return this.imPort; }
            // Any int is accepted, including negative values and values above 65535.
            set { this.imPort = value; OnPropertyChanged(this, "IMPort"); }
        }

        /// <summary>
        /// PresenceInfo.ReasonCode
        /// </summary>
        public Byte ReasonCode
        {
            get { return this.reasonCode; }
            // Like the others, it notifies even when the value is unchanged.
            set { this.reasonCode = value; OnPropertyChanged(this, "ReasonCode"); }
        }

        #endregion
    }
}
