/*
 * Declares the callback signatures and the contract a presence client exposes. It covers icon
 * size, the current user, greetings, state image lists, voice mail, a hashtable of contacts and
 * four events for contact updates, log text, readiness and shutdown. Its methods edit a user,
 * describe states, build tooltip text, update contacts and report voice-mail connects and
 * disconnects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace PresenceCommon
{
    /// <summary>
    /// These three signatures back the interface's events: one with no data, one carrying text and
    /// one carrying a contact.
    /// </summary>
    public delegate void PresenceVoidEvent();
    public delegate void PresenceTextEvent(string text);
    public delegate void PresenceContactEvent(PresenceContactItem contact);

	public interface IPresenceClient
    {
        #region Properties
        int IconSize { get; set; }
        bool CanSchedule { get; }
        PresenceContactItem CurrentUser { get; }
        string CurrentUserID { get; set; }
        bool EnableGreetings { get; set; }
        List<string> GreetingNames { get; set; }
        /// <summary>
        /// The non-generic Hashtable gives no key or value types, so callers must cast what they
        /// read.
        /// </summary>
        Hashtable PresenceContactItems { get; }
        bool Ready { get; }
        ImageList StateImagesLarge { get; }
        ImageList StateImagesMedium { get; }
        ImageList StateImagesSmall { get; }
        /// <summary>
        /// Typed as object, so any kind of UI element can be stored and callers cast it back.
        /// </summary>
        object UI_Control { get; set; }
        string VoiceMail { get; set; }
        #endregion
        #region PresenceEvents
        event PresenceContactEvent ContactUpdatedEvent;
        event PresenceTextEvent LogEvent;
        event PresenceVoidEvent ReadyEvent;
        event PresenceVoidEvent ShutdownEvent;
		#endregion
		#region Functions
		DialogResult EditUI(string userID, ElriNia.IVoiceMail ivm);

		PresenceStateDescriptor[] GetStateDescriptors();

        string PresenceStateString(PresenceStates state);

        string GetToolTipText(PresenceContactItem user);

        void ListFutureEvents(string userID, ElriNia.IVoiceMail ivm);

        void Shutdown();

        bool UpdateContact(PresenceContactItem item);

        bool VmConnected(string id);

        bool VmConnectionEnded(string id);

        #endregion
    }
}
