/*
 * Declares the telephony state and operations that ICtiClient inherits: calls, call entries,
 * directories and contacts, busy-lamp groups, and actions for dialing, transfer, conference,
 * voicemail, pickup, e-mail and logging. Most actions take their destination as a string; unpark
 * takes an int location instead.
 */
using System.Windows.Forms;
using System.Collections.Specialized;
using TorvoTix.Directory;
using ElriNia;

namespace CtiClientCommon
{
	public interface ITelephonyApplication
	{
		#region Properties
		ElriNia.SelteLioDevice			Provider				{ get;}
		ElriNia.ElriNiaManager			Manager					{ get;}
		TelephonyFeatures			CurrentMask				{ get;}
		CallDescriptorList			Calls					{ get;}
		CallEntryList				CallEntries				{ get;}
		bool						MakeTopOnCall			{ get; set;}
		bool						PopupOnCall				{ get; set;}
		bool						EMailEnabled			{ get; set; }
		bool						VoiceMailEnabled		{ get; }
		bool						ConfirmExit				{ get; set; }
		/// <summary>
		/// NightModeKey is a settable int, while ICtiClient separately exposes CurrentNightMode as
		/// a NightServiceModes value.
		/// </summary>
		int							NightModeKey			{ get; set; }
		ContactDirectory			CompanyDirectory		{ get;}
		ContactDirectory			ContactsDirectory		{ get;}
		ContactList					Contacts				{ get;}
		BlfGroupList                BlfGroups               { get;}
		bool						IsTypeB                 { get;}

		ContactItem					FindContactByPhone	(string phone);
		void						ProcessDestination	(string dest);
		bool						DestinationActive	{ get;}
		void						DisableDestination	();
		string						GetString			(string key);
		void						BlindTransfer		(string dest);
		/// <summary>
		/// Takes a blind flag beside the destination; BlindTransfer is a separate member that takes
		/// only the destination.
		/// </summary>
		void						InitiateTransfer	(string dest, bool blind);
		void						TransferVoiceMail	();
		void						TransferVoiceMail	(string dest);
		void						StopTransfer		();
		void						InitiateConference	(string dest);
		void						StopConference		();
		void						InitiateDial		(string dest);
		void						VoiceMailDial		(string mailbox);
		void						VoiceMailTransfer	(string mailbox);
		void						InitiateUnpark		(int loc);
		void						InitiateCamp		(string dest);
		void						InitiateVoiceOver	(string dest);
		void						InitiatePickup		(string dest, bool isTrunk);
		void						InitiateRedirect	(string dest);
		int							CreateEMail			(string recip);
		/// <summary>
		/// The longer overload adds subject, body and a StringCollection of attachments; both
		/// return int.
		/// </summary>
		int							CreateEMail			(string recip, string subj, string body, StringCollection attach);
		void						ShowMsgWindow		(string dest);
		void						SaveDirectory		();
		void						Log					(string msg);
        void EnsurePageVisible(string pageName);
		void						LogCall					(CallDescriptor theCall, string recordFile);
		void						SaveCallLog				();
		bool						IsConnected				(string client);
        void RemoveEntry(CallTableEntry entry);
		#endregion   
	}
}
