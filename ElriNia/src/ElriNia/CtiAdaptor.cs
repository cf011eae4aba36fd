/*
 * Declares the DeviceEventHandler callback contract and four small structs, each of which pairs a
 * monitor string with the values of one change. Every Fire method takes a single untyped object,
 * so the sender and the handler must agree on what that object holds for each kind of event.
 */
using System.Runtime.CompilerServices;
using Microsoft.Win32;

[assembly:System.Security.SecurityCritical]
[assembly:System.Security.AllowPartiallyTrustedCallers]
namespace ElriNia
{
	/// <summary>
	/// Implementers must also satisfy BlfHandler. Each Fire member receives an object that it has
	/// to cast to whatever payload its sender supplied.
	/// </summary>
	public interface DeviceEventHandler : BlfHandler
	{
		void FireCallInfo( object state );
		void FireCallReply( object state );
		void FireCallRemove( object state );
		void FireCallState( object state );
		void FireDisplayChange( object state );
		void FireFeatureChange( object state );
		void FireLampChange( object state );
		void FireMsgWaiting( object state );
		void FireAgentState( object state );
		void FireParkState( object state );
		void FireVmResult( object state );
		void FireVmMsgCount( object state );
		void FireVmMsgInfo( object state );
		void FireVmPlayFinished( object state );
	}

	public struct ConferenceMemberChange
	{
		string monitor;
		int deviceID;

		public ConferenceMemberChange( string monitor, int deviceID )
		{
			this.deviceID = deviceID;
			this.monitor = monitor;
		}
	}


	public struct PhoneMessagingChange
	{
		public string monitor;
		public string extStart;
		public string extEnd;

		/// <summary>
		/// Values are stored as given. No check is made for null strings or for how extStart and
		/// extEnd relate to each other.
		/// </summary>
		public PhoneMessagingChange( string monitor, string extStart, string extEnd )
		{
			this.monitor = monitor;
			this.extStart = extStart;
			this.extEnd = extEnd;
		}
	}


	public struct DialOptionsChange
	{
		string monitor;
		string digits;

		public DialOptionsChange( string monitor, string digits )
		{
			this.digits = digits;
			this.monitor = monitor;
		}
	}


	public struct OperatingModeChange
	{
		string monitor;
		bool inConference;
		bool inPlayback;
		bool inRecord;

		/// <summary>
		/// The three flags are set independently, so more than one may be true at the same time.
		/// </summary>
		public OperatingModeChange( string monitor, bool inConference, bool inPlayback, bool inRecord )
		{
			this.inConference = inConference;
			this.inPlayback = inPlayback;
			this.inRecord = inRecord;
			this.monitor = monitor;
		}
	}
}
