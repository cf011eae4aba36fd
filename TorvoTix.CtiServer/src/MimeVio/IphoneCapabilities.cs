/*
 * Declares the capability record of a phone device. Variable-length items come with a matching
 * Size member, such as ProviderInfo and ProviderInfoSize, or ButtonModes and ButtonModesSize.
 * TotalSize, NeededSize and UsedSize repeat the trio that opens the InitializeExParams structs.
 * Per-lamp and per-area values are also read through the three methods.
 */
namespace MimeVio
{
	public interface IPhoneCapabilities
	{
		#region properties
		int TotalSize { get; }
		int NeededSize { get; }
		int UsedSize { get; }
		int ProviderInfoSize { get; }
		string ProviderInfo { get; }
		int PhoneInfoSize { get; }
		string PhoneInfo { get; }
		int PermanentPhoneID { get; }
		int PhoneNameSize { get; }
		string PhoneName { get; }
		int StringFormat { get; }
		int HookswitchDevices { get; }
		int PhoneStates { get; }
		int HandsetHookswitchModes { get; }
		int SpeakerHookswitchModes { get; }
		int HeadsetHookswitchModes { get; }
		int VolumeFlags { get; }
		int GainFlags { get; }
		int DisplayNumRows { get; }
		int DisplayNumColumns { get; }
		int NumRingModes { get; }
		int NumButtonLamps { get; }
		int ButtonModesSize { get; }
		int[] ButtonModes { get; }
		int ButtonFunctionsSize { get; }
		int[] ButtonFunctions { get; }
		int LampModesSize { get; }
		int[] LampModes { get; }
		int NumSetData { get; }
		int NumGetData { get; }
		int DevSpecificSize { get; }
		/// <summary>
		/// Raw bytes, with their length given by DevSpecificSize.
		/// </summary>
		byte[] DevSpecific { get; }
		int DeviceClassesSize { get; }
		string DeviceClasses { get; }
		int PhoneFeatures { get; }
		int SettableHandsetHookswitchModes { get; }
		int SettableSpeakerHookswitchModes { get; }
		int SettableHeadsetHookswitchModes { get; }
		int MonitoredHandsetHookswitchModes { get; }
		int MonitoredSpeakerHookswitchModes { get; }
		int MonitoredHeadsetHookswitchModes { get; }
		string PermanentGUID { get; }
		#endregion properties

		#region methods
		int getLampMode(int lampNumber);
		int getSetDataSize(int area);
		int getGetDataSize(int area);

		#endregion methods
	}
}
