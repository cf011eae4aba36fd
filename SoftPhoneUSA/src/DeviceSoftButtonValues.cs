using ElriNia;

namespace SoftPhoneUSA
{
	/// <summary>
	/// Numbers of the fixed soft-button lamps that OnLampChange receives with KeyKind LocalKey.
	/// A fixed lamp is numbered as its key's function number (the ButtonIds value less
	/// FKeyOffset), as frmPhoneB numbers the same lamps: Transfer is F1, so lamp 1.
	/// </summary>
	public enum DeviceSoftButtonValues
	{
		TRANSFER = ButtonIds.Transfer - ButtonIds.FKeyOffset,
		FEATURE = ButtonIds.Feature - ButtonIds.FKeyOffset,
		ANSWER = ButtonIds.Answer - ButtonIds.FKeyOffset,
		SPEAKER = ButtonIds.Speaker - ButtonIds.FKeyOffset,
		// The speaker's status lamp sits on the next function number, F9.
		SPEAKER_STATUS = ButtonIds.Call2 - ButtonIds.FKeyOffset,
		MICROPHONE_STATUS = ButtonIds.Mic - ButtonIds.FKeyOffset,
	}
}
