using System;

namespace CygnusAddIn
{
	#region enumerations
	/// <summary>
	/// This enumeration identifies all Cygnus destinations and actions.
	/// This item appears in various button macro actions in Admin Console.
	/// Always add new destinations to the end of this list so as not
	/// to alter identifiers blocking the action already existing.
	/// </summary>
	public enum DestinationStates
	{
		/// <summary>
		/// Values rely on implicit sequential numbering from zero, so inserting or reordering
		/// members shifts every later number stored by existing button actions.
		/// </summary>
		NoDest		= 0,			// unknown destination
		Transfer,					// transfer selected member to number
		Conference,					// call number
		Park,						// park a conversation
		Unpark,						// unpark a conversation
		Dial,						// dial a number
		Page,						// page an extension
		Answer,						// tell console to answer
		Hold,						// tell console to hold the line
		Unhold,						// tell console to go off hold
		Blind,						// tell console to do a blind transfer
		Forward,					// set call forward
		Pickup,						// use call pickup
		Barge,						// use call barge
		CustMsg,					// send a custom message
		Redirect,					// redirect the call to a destination
		Night,						// this is night mode
		GroupPickup,				// do a pickup group call
		Dnd,						// turn DND on and off
		Redial,						// redial a number
		QMsg,						// go to a specific web page (QuickMessage)
		/// <summary>
		/// New destinations go after this member so earlier numeric values stay unchanged.
		/// </summary>
		PhMsg						// send a phone message
	};

	/// <summary>
	/// This enum identifies the startup status
	/// </summary>
	public enum StatusCodes
	{
		/// <summary>
		/// Zero is the only fully connected state; every other value reports a startup problem.
		/// </summary>
		Online = 0,			// connected to all services
		NoSettings,			// no registry settings
		ServerUnavailable,	// could not reach server
		InvalidUser,		// user does not exist
		InvalidPassword,	// password incorrect
		NoDevice,			// phone service not installed
		DeviceInUse,		// device is in use by another application
		NoLicense,			// license is not valid
		/// <summary>
		/// Covers any startup failure not matched by a more specific code above.
		/// </summary>
		UnknownError,		// other problem
		/// <summary>
		/// Placed last so the failure codes keep their numbers; the add-in still runs without a
		/// connection.
		/// </summary>
		Offline				// continue but not connected
	};

	/// <summary>
	/// Members take implicit values starting at zero.
	/// </summary>
	public enum AboutEnum
	{
		Administrator,
		Console,
		Directory
	};
	#endregion

	/// <summary>
	/// Delegate to handle an interop word processor double-click action
	/// </summary>
	public delegate void HighlightTextHandler(string data);

	/// <summary>
	/// This delegate is called when an appointment has been selected in the calendar view.
	/// Pass this user data when the appointment is created.
	/// </summary>
	public delegate void AppointmentEvent(Outlook.AppointmentItem item);

	/// <summary>
	/// Delegate that receives the currently enabled telephony feature mask.
	/// </summary>
	internal delegate void EnableCommandsEvent(ElriNia.TelephonyFeatures currentMask);
}
