using System.Configuration;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	/// <summary>
	/// The file transfer's settings (userSettings section
	/// "CALTETIX.Softphone.DataMeeting.FileTransfer.FileTransferControlSettings").
	/// </summary>
	public sealed class FileTransferControlSettings : ApplicationSettingsBase
	{
		/// <summary>Folder of the received files until they are saved (empty: %TEMP%).</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string StoreFolderPath { get { return (string)this["StoreFolderPath"]; } set { this["StoreFolderPath"] = value; } }

		/// <summary>Folder offered for saving (empty: My Documents).</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string DefaultSavePath { get { return (string)this["DefaultSavePath"]; } set { this["DefaultSavePath"] = value; } }

		[UserScopedSetting, DefaultSettingValue(".tmp")]
		public string TempFileExt { get { return (string)this["TempFileExt"]; } set { this["TempFileExt"] = value; } }

		/// <summary>Most files one transfer may bring.</summary>
		[UserScopedSetting, DefaultSettingValue("10")]
		public int ReceiveFileMax { get { return (int)this["ReceiveFileMax"]; } set { this["ReceiveFileMax"] = value; } }

		[UserScopedSetting, DefaultSettingValue("32768")]
		public int PacketDataSize { get { return (int)this["PacketDataSize"]; } set { this["PacketDataSize"] = value; } }

		/// <summary>The last transfer ID this user sent.</summary>
		[UserScopedSetting, DefaultSettingValue("0")]
		public long FileTransferID { get { return (long)this["FileTransferID"]; } set { this["FileTransferID"] = value; } }

		/// <summary>Most files one transfer may send.</summary>
		[UserScopedSetting, DefaultSettingValue("10")]
		public long SendFileMax { get { return (long)this["SendFileMax"]; } set { this["SendFileMax"] = value; } }

		/// <summary>Extensions of received files that are opened rather than shown in their folder.</summary>
		[UserScopedSetting, DefaultSettingValue(".txt,.doc,.xls,.ppt,.pdf,.jpg,.jpeg,.gif,.tiff,.html,.htm")]
		public string EnableOpenFileExtension { get { return (string)this["EnableOpenFileExtension"]; } set { this["EnableOpenFileExtension"] = value; } }
	}
}
