/*
 * Defines the contract shared by a presence server and its clients: event-code enumerations, two
 * delegate signatures, a remotable event relay and the IPresenceGlue interface covering contacts,
 * custom icons, mobile settings and lifecycle calls. A client subscribes to
 * GluEventWrapper.PresenceClientEvent, and whoever holds the wrapper calls
 * PresenceClientEventHandler to pass an event code and argument on to every subscriber.
 * IPresenceGlue declares SendPresenceClientEvent and SendPresenceServerEvent next to matching
 * events, each carrying an enum code plus one untyped argument.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using TorvoTix.Directory;

namespace PresenceCommon
{
	/// <summary>
	/// Summary description for PresenceSrvrGlu.
	/// </summary>
	public class PresenceSrvrGlu
	{
		//----------------------------------------------------------------------
		public enum PresenceServerStates
		{
			/// <summary>
			/// Foo is the only member, with value zero, so ServerState can hold no other named
			/// state.
			/// </summary>
			Foo
		};
		//----------------------------------------------------------------------
		public enum PRESENCE_CLIENT_EVENTS
		{
			ADD_CONTACT,
			DEFINITION_CHANGE,
			LOG,
			MESSAGE_BOX,
			MOBILITY_CHANGE,
			REMOVE_CONTACT,
			RESTART,
			RESTART_QUERY,
			RUN_SETUP_DIALOG,
			SHUTDOWN_WITH_MESSAGE,
			UPDATE_CONTACT,
		};
		//----------------------------------------------------------------------
		public enum PRESENCE_SERVER_EVENTS
		{
			LOG,
			PERFORM_SETUP,
			PRESENCE_KEEP_ALIVE,
			RUN_FROM_LOG,
			UPDATE_CONTACT,
			SAVE_DATABASE,
			UPDATE_GREETING,
			VM_CONNECTED,
			VM_CONNECTION_ENDED,
		};
		//----------------------------------------------------------------------
		public delegate void PresenceClientEventDelegate ( PRESENCE_CLIENT_EVENTS evt, object arg );
		/// <summary>
		/// Both delegates pass an untyped arg, so a handler must cast it according to the event
		/// code it receives.
		/// </summary>
		public delegate void PresenceServerEventDelegate ( PRESENCE_SERVER_EVENTS evt, object arg );

		//----------------------------------------------------------------------
		// This is the class that both sides connect to.
		// it has no implementation, just events handlers
		// that appear as methods to the client side.
		//----------------------------------------------------------------------
		public class GluEventWrapper : MarshalByRefObject
		{
			//------------------------------------------------------------------
			public event PresenceClientEventDelegate PresenceClientEvent;

			//------------------------------------------------------------------
			public GluEventWrapper ()
			{
			}
			//------------------------------------------------------------------
			//------------------------------------------------------------------
			public override object InitializeLifetimeService()
			{
				// Returning null gives the remoted wrapper an unlimited lease, so it is not
				// disconnected while clients remain subscribed.
				return null;
			}
			//------------------------------------------------------------------
			public void PresenceClientEventHandler ( PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS evt, object arg )
			{
				// Copying the event to a local before the null check keeps a concurrent
				// unsubscribe from nulling it between the check and the call.
				PresenceClientEventDelegate handler = PresenceClientEvent;
				// With no subscribers the event is dropped silently.
				if ( handler != null )
					handler ( evt, arg );
			}
		}

		public interface IPresenceGlue
		{
			DialogResult DlgResult { get; set; }
			bool debugBoolean { get; set; }
			bool Dirty { get; }
			bool HasUI { get; set; }
			String logFile { get; set; }
			/// <summary>
			/// Only a getter is declared, but the returned Hashtable itself can still be changed by
			/// callers.
			/// </summary>
			Hashtable PresenceContactList { get; }
			bool PresenceSvrReady { get; set; }
			// The Client asks if the client dll version is checking the server data with Sanity Checks
			bool RemotedCheckSanity { get; set; }
			PresenceServerStates ServerState { get; set; }
			bool sim { get; set; }
			PresenceStateDescriptor[] StateDescriptors { get; set; }
			String WebPort { get; set; }
			/// <summary>
			/// AddContact, UpdateContact and RemoveContact are overloaded on ContactItem,
			/// PresenceContactItem or, for removal, a string ID, and each of these returns a bool.
			/// </summary>
			bool AddContact ( ContactItem item );
			bool AddContact ( PresenceContactItem item );
			bool EventIsHooked(PresenceClientEventDelegate d, string id);
			byte[] GetCustomIcon ( PresenceStates state );
			PresenceContactItem GetContact ( string ID );
			MobileAccountData GetMobileInfo ();
			void Log ( string msg );
			void no_op();
			void PerformSetup();
			bool RemoveContact ( PresenceContactItem item );
			bool RemoveContact ( string ID );
			bool ResetContact ( string ID );
			void RunFromLog( string fileName );
			void SendPresenceClientEvent ( PRESENCE_CLIENT_EVENTS evt, object arg );
			void SendPresenceServerEvent ( PRESENCE_SERVER_EVENTS evt, object arg );
			bool SetCustomIcon ( PresenceStates state, byte[] ico );
			bool SetMobileInfo ( MobileAccountData info );
			void Shutdown();
			bool UpdateContact ( ContactItem item );
			bool UpdateContact ( PresenceContactItem item );
			bool UpdateContact(PresenceContactItem item, bool thirdParty);
			bool VmConnected ( string ID );
			bool VmConnectionEnded ( string ID );
			// Events that are called by proper method for call use
			event PresenceClientEventDelegate PresenceClientEvent;
			event PresenceServerEventDelegate PresenceServerEvent;
		}
	}
}
