/*
 * Declares the shared enumerations for animation styles, call-forwarding modes, presence states
 * and user privileges; none sets explicit values, so each member is numbered from zero in
 * declaration order.
 */
namespace PresenceCommon
{
	/// <summary>
	/// Summary description for Enums.
	/// </summary>
	//----------------------------------------------------------------------
	public enum PresenceAnimationStyles
	{
		BURST,
		WIPE
	}
	//----------------------------------------------------------------------
	public enum PresenceForwardMode
	{
		DoNotForward,
		ForwardImmediate,
		DoNotDisturb,
		ForwardBothRinging,
		DoNotChangeForward
	};
	//----------------------------------------------
	public enum PresenceStates
	{
		InTheOffice,
		OnVacation,
		BusinessTravel,
		InMeeting,
		OutToLunch,
		Sick,
		GoneForTheDay,
		OutOfOffice,
		Unavailable,
		UserDefined1,
		UserDefined2,
		UserDefined3,
		UserDefined4,
		/// <summary>
		/// Unknown follows the four user-defined slots, so its underlying value is 13.
		/// </summary>
		Unknown,
	};
	//----------------------------------------------
	//----------------------------------------------
	public enum Privilege 
	{
		ADMIN,
		ATTENDANT,
		NONE,
		USER
	};
}
