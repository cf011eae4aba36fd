/*
 * Declares single-argument delegate types for CTI notifications, along with the CtiKeys codes for
 * phone keys.
 */
namespace ElriNia
{
	public delegate void AgentStateChangeEvent( AgentStateArgs args );
	public delegate void ParkStateEvent( ParkChangeArgs args );
	public delegate void CtiUserEvent( CtiUser user );
	public delegate void DataConfError( int errNo, string confId, string ip );
	public delegate void DataConfInvite( string id, string ext, string ip );
	public delegate void DataConfReply( bool accepted, string ext, string ip );
	public delegate void DeviceStateChangeEvent( DeviceChangeArgs args );
	public delegate void DisplayChangeEvent( string display );
	public delegate void ExtensionNamesEvent( DeviceDescriptorList names );
	public delegate void FeatureChangeEvent( FeatureChangeArgs args );
	public delegate void LampChangeEvent( LampChangeArgs args );
	public delegate void MessageWaitingChangeEvent( MsgWaitingArgs args );
	public delegate void MobilityChangedEvent( MobilePresenceState state );
	public delegate void PhoneMessageError( PhoneMsgError error );
	public delegate void PhoneMessageKey( PhoneKeyEventArgs args );
	public delegate void PhoneMessageResponse( PhoneMsgResponse response );
	public delegate void PhoneStateChangedEvent( PhoneDescriptor phone );
	public delegate void PlaybackCompleteEvent( bool cancel );


	/// <summary>
	/// Key groups sit in separate ranges. Dialpad keys start at 65536. Fixed keys are 131072 plus a
	/// code, so Transfer = 131072 + 12 = 131084. SoftKey, OneTouch and Dss are the single bits
	/// 262144, 524288 and 1048576.
	/// </summary>
	public enum CtiKeys
	{
		None = -1,

		//Lamp Key
		LineKey = (int)KeyFunction.Ignored,

		Dialpad0 = 65536,
		Dialpad1 = 65537,
		Dialpad2 = 65538,
		Dialpad3 = 65539,
		Dialpad4 = 65540,
		Dialpad5 = 65541,
		Dialpad6 = 65542,
		Dialpad7 = 65543,
		Dialpad8 = 65544,
		Dialpad9 = 65545,
		/// <summary>
		/// These two have no explicit value, so they follow Dialpad9: DialpadAsterisk is 65546 and
		/// DialpadPound is 65547.
		/// </summary>
		DialpadAsterisk,
		DialpadPound,

		/// <summary>
		/// Speaker is 0, the same value as LineKey, so converting 0 to a name may yield either one.
		/// </summary>
		Speaker = 0,
		Call1 = 250,
		Call2 = 251,
		Transfer = 131084,
		Redial = 131085,
		Conference = 131086,
		Hold = 131087,
		Recall = 131088,
		Feature = 131089,
		Mic = 131090,
		Message = 131094,
		Directory = 131095,
		Exit = 131096,
		Help = 131097,
		VolDown = 131098,
		VolUp = 131099,
		Page = 131173,
		Protect = 131174,

		//Soft Key
		Menu = 131166,
		Back = 131167,
		Enter = 131168,
		Up = 131169,
		Down = 131170,
		Left = 131171,
		Right = 131172,

		SoftKey = 262144,
		OneTouch = 524288,
		Dss = 1048576
	};

}
