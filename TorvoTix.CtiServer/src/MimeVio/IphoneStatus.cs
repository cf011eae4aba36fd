/*
 * Snapshot of a phone's current state: owners and monitors, ring settings, and hookswitch mode,
 * volume and gain for handset, headset and speaker. It also holds display text, lamp modes and
 * owner, with each variable-length part paired with a Size member.
 */
namespace MimeVio
{
	public interface IPhoneStatus
	{
		#region properties
		int TotalSize { get; }
		int NeededSize { get; }
		int UsedSize { get; }
		int StatusFlags { get; }
		int NumOwners { get; }
		int NumMonitors { get; }
		int RingMode { get; }
		int RingVolume { get; }
		int HandsetHookswitchMode { get; }
		int HandsetVolume { get; }
		int HandsetGain { get; }
		int HeadsetHookswitchMode { get; }
		int HeadsetVolume { get; }
		int HeadsetGain { get; }
		int SpeakerHookswitchMode { get; }
		int SpeakerVolume { get; }
		int SpeakerGain { get; }
		int DisplaySize { get; }
		string Display { get; }
		int LampSize { get; }
		int[] LampModes { get; }
		int OwnerSize { get; }
		string Owner { get; }
		int DevSpecificSize { get; }
		/// <summary>
		/// Device-specific data is exposed both as a string and as raw bytes.
		/// </summary>
		string DevSpecific { get; }
		byte[] DevSpecificBytes { get; }
		int Features { get; }
		#endregion properties

		#region methods
		int getLampMode(int lampNumber);
		#endregion methods
	}
}
