/*
 * Groups the types that link a presence server with its clients. It defines the event kinds each
 * side can raise, with matching delegates that take an event and an untyped argument.
 * IPresenceGlue is the server-side contract for contacts, custom icons, mobile account data,
 * logging, setup and shutdown, and it exposes one event for each direction. GluEventWrapper is a
 * MarshalByRefObject that relays client events to its own subscribers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;


namespace PresenceCommon
{
    public class PresenceSrvrGlu
    {
        #region Events
        /// <summary>
        /// Kinds of event sent to clients; the argument passed with each is an untyped object, so
        /// sender and receiver must agree on its type.
        /// </summary>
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
            UPDATE_CONTACT
        }

        public delegate void PresenceClientEventDelegate(PRESENCE_CLIENT_EVENTS evt, object arg);

        public delegate void PresenceServerEventDelegate(PRESENCE_SERVER_EVENTS evt, object arg);

        /// <summary>
        /// Kinds of event sent toward the server, carried with an object argument in the same way.
        /// </summary>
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
            VM_CONNECTION_ENDED
        }
        #endregion

        #region Interfaces
        /// <summary>
        /// The contract that links the server and its clients; it takes both TorvoTix contact items
        /// and PresenceContactItem in its add and update overloads.
        /// </summary>
        public interface IPresenceGlue
        {
            bool debugBoolean { get; set; }
            System.Windows.Forms.DialogResult DlgResult { get; set; }
            bool Dirty { get; }
            bool HasUI { get; set; }
            string logFile { get; set; }
            System.Collections.Hashtable PresenceContactList { get; }
            bool PresenceSvrReady { get; set; }
            bool RemotedCheckSanity { get; set; }
            PresenceServerStates ServerState { get; set; }
            bool sim { get; set; }
            PresenceStateDescriptor[] StateDescriptors { get; set; }
            string WebPort { get; set; }
            bool AddContact(TorvoTix.Directory.ContactItem item);
            bool AddContact(PresenceContactItem item);
            /// <summary>
            /// Takes a delegate and an id, so a caller can check for an existing handler before
            /// hooking the same one again.
            /// </summary>
            bool EventIsHooked(PresenceClientEventDelegate d, string id);
            byte[] GetCustomIcon(PresenceStates state);
            PresenceContactItem GetContact(string ID);
			MobileAccountData GetMobileInfo();
            void Log(string msg);
            void no_op();
            void PerformSetup();
            bool RemoveContact(PresenceContactItem item);
            bool RemoveContact(string ID);
            bool ResetContact(string ID);
            void RunFromLog(string fileName);
            void SendPresenceClientEvent(PRESENCE_CLIENT_EVENTS evt, object arg);
            void SendPresenceServerEvent(PRESENCE_SERVER_EVENTS evt, object arg);
            bool SetCustomIcon(PresenceStates state, byte[] ico);
			bool SetMobileInfo(MobileAccountData info);
            void Shutdown();
            bool UpdateContact(TorvoTix.Directory.ContactItem item);
            bool UpdateContact(PresenceContactItem item);
            bool UpdateContact(PresenceContactItem item, bool thirdParty);
            bool VmConnected(string ID);
            bool VmConnectionEnded(string ID);
            event PresenceClientEventDelegate PresenceClientEvent;
            event PresenceServerEventDelegate PresenceServerEvent;
        }

        /// <summary>
        /// Has only the member Foo, so ServerState can hold no other named value.
        /// </summary>
        public enum PresenceServerStates
        {
            Foo
        }
        #endregion

        #region Remoting Helpers
        /// <summary>
        /// Because it derives from MarshalByRefObject, remoting hands out a reference to it, and
        /// calls on that reference run on the instance where it was created.
        /// </summary>
        public class GluEventWrapper : MarshalByRefObject
        {
            /// <summary>
            /// The private backing event that PresenceClientEventHandler invokes.
            /// </summary>
            private event PresenceClientEventDelegate PresenceClientEventEvent;

            /// <summary>
            /// Explicit accessors combine each new handler into the private event and remove a
            /// given one, so subscribers attach to the wrapper rather than to the remote source.
            /// </summary>
            public event PresenceClientEventDelegate PresenceClientEvent
            {
                add
                {
                    PresenceClientEventEvent = (PresenceClientEventDelegate)System.Delegate.Combine(PresenceClientEventEvent, value);
                }
                remove
                {
					PresenceClientEventEvent = (PresenceClientEventDelegate)System.Delegate.Remove(PresenceClientEventEvent, value);
                }
            }

            /// <summary>
            /// Returning null gives the object an infinite remoting lease, so the lease never
            /// expires it.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                // will last forever (until rm'ted)
                return null;
            }

            /// <summary>
            /// Has the same signature as PresenceClientEventDelegate, so it can be subscribed to
            /// IPresenceGlue.PresenceClientEvent and pass each event and argument on to the
            /// wrapper's subscribers.
            /// </summary>
            public void PresenceClientEventHandler(PRESENCE_CLIENT_EVENTS evt, object arg)
            {
                // With no subscribers the backing event is null, and invoking it would throw
                // NullReferenceException.
                if (PresenceClientEventEvent != null)
                {
                    PresenceClientEventEvent(evt, arg);
                }
            }
        }
        #endregion
    }
}
