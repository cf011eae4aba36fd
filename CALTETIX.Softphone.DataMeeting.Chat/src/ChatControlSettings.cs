/*
 * Stores the chat's per-user preferences through ApplicationSettingsBase. Each property reads and
 * writes the base indexer under its own name, and the getter casts the stored object to the
 * property's type. When no saved value exists, the DefaultSettingValue text is converted to that
 * type instead. All callers share the one instance exposed by Default.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    /// <summary>
    /// The chat's per-user settings (userSettings section
    /// "CALTETIX.Softphone.DataMeeting.Chat.ChatControlSettings").
    /// </summary>
    public sealed class ChatControlSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized.
        /// </summary>
        private static ChatControlSettings defaultInstance = (ChatControlSettings)Synchronized(new ChatControlSettings());

        /// <summary>
        /// Changed values stay in memory until Save is called on this instance.
        /// </summary>
        public static ChatControlSettings Default { get { return defaultInstance; } }

        /// <summary>
        /// The default text is converted to a Font of 9 points in the named family.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("MS UI Gothic, 9pt")]
        public Font ChatFont { get { return (Font)this["ChatFont"]; } set { this["ChatFont"] = value; } }

        [UserScopedSetting, DefaultSettingValue("MS UI Gothic, 9pt")]
        public Font SendTextboxFont { get { return (Font)this["SendTextboxFont"]; } set { this["SendTextboxFont"] = value; } }

        /// <summary>
        /// Color defaults are color names that the Color converter turns into Color values.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Black")]
        public Color MyFontColor { get { return (Color)this["MyFontColor"]; } set { this["MyFontColor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Blue")]
        public Color OtherFontColor { get { return (Color)this["OtherFontColor"]; } set { this["OtherFontColor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Red")]
        public Color WhisperFontColor { get { return (Color)this["WhisperFontColor"]; } set { this["WhisperFontColor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("White")]
        public Color ChatBackColor { get { return (Color)this["ChatBackColor"]; } set { this["ChatBackColor"] = value; } }

        /// <summary>
        /// A bool default is parsed from "True" or "False".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ChangingLine { get { return (bool)this["ChangingLine"]; } set { this["ChangingLine"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoSave { get { return (bool)this["AutoSave"]; } set { this["AutoSave"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string AutoSaveFolder { get { return (string)this["AutoSaveFolder"]; } set { this["AutoSaveFolder"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultSaveFolder { get { return (string)this["DefaultSaveFolder"]; } set { this["DefaultSaveFolder"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool WhisperClose { get { return (bool)this["WhisperClose"]; } set { this["WhisperClose"] = value; } }

        /// <summary>
        /// The default is the name of a FormWindowState member, converted to the enum value.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Normal")]
        public FormWindowState WhisperChatForm_WindowStatus { get { return (FormWindowState)this["WhisperChatForm_WindowStatus"]; } set { this["WhisperChatForm_WindowStatus"] = value; } }

        /// <summary>
        /// The text "-1, -1" is parsed into a Point whose X and Y are both -1.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("-1, -1")]
        public Point WhisperChatForm_Location { get { return (Point)this["WhisperChatForm_Location"]; } set { this["WhisperChatForm_Location"] = value; } }

        /// <summary>
        /// The defaults give a width of 400 and, below, a height of 300.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("400")]
        public int WhisperChatForm_Width { get { return (int)this["WhisperChatForm_Width"]; } set { this["WhisperChatForm_Width"] = value; } }

        [UserScopedSetting, DefaultSettingValue("300")]
        public int WhisperChatForm_Height { get { return (int)this["WhisperChatForm_Height"]; } set { this["WhisperChatForm_Height"] = value; } }
    }
}
