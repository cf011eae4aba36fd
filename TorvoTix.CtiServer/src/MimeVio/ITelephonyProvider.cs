/*
 * Declares the call-control facade. It exposes call state through several ICall properties and
 * configuration for lamps, forwarding, dialing and feature codes. It raises events for call,
 * display, lamp and feature changes, and offers primitives from dial and answer through transfer,
 * conference, park and voice mail. Several primitives come as a parameterless form next to an
 * overload taking an ICall, so the parameterless form picks its target from state the provider
 * itself holds.
 */
namespace MimeVio
{
	using System;
	using System.IO;

	using ElriNia;

	#region delegates
	/// <summary>
	/// The message arrives as a bare int, so the meaning of the three trailing params depends on
	/// how the receiver interprets dwMessage.
	/// </summary>
	public delegate void LineCallBack(
		int dwDevice,
		int dwMessage,
		int dwInstance,
		int dwParam1,
		int dwParam2,
		int dwParam3);

	/// <summary>
	/// Carries only the device id, so a handler that needs the phone object has to obtain it
	/// separately, for example through ITapiPhone.phoneOpen.
	/// </summary>
	public delegate void PhoneCreateEvent(int deviceId);
	#endregion delegates

	public interface ITelephonyProvider
	{
		#region properties
		int CommandMask { get; }

		ElriNia.TelephonyFeatures SupportedFeatures { get; }

		ElriNia.TelephonyFeatures FeatureMask { get; }

		ICall CurrentCall { get; }

		ICall ActiveCall { get; }

		ICall ConsultCall { get; }
		ICall ConferenceCall { get; }
		ICall TransferCall { get; }

		int CallCount { get; }
		ElriNia.BusyLamp[] LocalLamps { get; }
		ElriNia.BusyLamp[] ExtendedLamps { get; }
		/// <summary>
		/// Write-only: no property in this interface reads the flag back.
		/// </summary>
		bool VoiceMailEnabled { set; }
		string VoiceMailPilot { get; set; }
		string MailBoxDialTerminator { get; set; }
		int ForwardState { get; }

		int LineKeyCount { get; }

		int ButtonCount { get; }

		/// <summary>
		/// Assigning replaces the whole array reference; changing an element of a returned array
		/// does not invoke the setter.
		/// </summary>
		string[] PagingCodes { get; set; }
		string[] DialingRules { get; set; }

		string EmergencyNumber
		{
			get; set;
		}

		int DialPlanLength
		{
			get; set;
		}

		ForwardingMode[] ForwardModeList { get; }
		FeatureCode[] AllFeatureCodes { get; }
		FeatureCode[] WriteableFeatureCodes { get; }
		FeatureCode[] PickupCodes { get; }
		int SpeedDialCount { get; }
		#endregion properties

		#region event definitions
		event CallEvent NewCall;
		event CallEvent RemoveCall;
		event CallEvent CallStateChange;
		event CallEvent CallInfoChange;
		event CallEvent CallReply;
		event DisplayChangeEvent DisplayChanged;
		event LampChangeEvent LampChanged;
		event FeatureChangeEvent FeatureChanged;
		#endregion event definitions

		#region auxillary methods
		int initialize();
		void shutdown();
		bool loadConfig(FileInfo cfg);
		void saveConfig(FileInfo cfg);
		void saveSettings();
		void redefineLamps(ElriNia.BusyLamp[] local, ElriNia.BusyLamp[] extended);
		string getNameForAddress(int addr);
		#endregion auxillary methods

		#region public primitives
		/// <summary>
		/// Void primitives such as drop, completeTransfer, stopTransfer and the parameterless hold
		/// hand the caller no call or status. Any outcome of those has to be observed through the
		/// properties or events above.
		/// </summary>
		ICall newCall();
		ICall answer();
		void answer(ICall call);
		ICall dial(string dest);
		void drop();
		ICall setupTransfer(string dest);
		void completeTransfer();
		void stopTransfer();
		ICall setupConference(string dest);
		ICall extendConference(string dest);
		void addToConference();
		void hold();
		void hold(ICall call);
		ICall unhold();
		ICall unhold(ICall call);
		void blindTransfer(string dest);
		void park(string dest);
		ICall page(string dest);
		ICall unpark(string dest);
		ICall pickup(FeatureCode code, string dest);
		ICall bargeIn(string dest, bool trunk);
		bool VoiceOver(ICall call);
		void AutoCallback(ICall call);
		void AutoRedial(ICall call);
		void CallbackRequest(ICall call);
		#endregion public primitives

		#region utility functions
		ICall getCallAt(int idx);
		string callStateToText(int state);
		void refreshLamps();
		#endregion utility functions

		#region compound operations
		// voice/facsimile mail support
		bool hasVoiceMail();
		int voiceMailTransfer(ICall call, string mailBox);
		int voiceMailTransfer(string mailBox);
		int transferVoiceMail();   // where the destination is the voice mail pilot.

		// lets us dial off numbers we're not allowed to dial.
		ICall voiceMailDial(string mailBox);
		void setupDialOptions(string number);
		void setupLineConfig();
		bool forwardAllCalls(string dest);
		/// <summary>
		/// setForward and cancelForward act per ForwardModes value, while forwardAllCalls and
		/// forwardCancel take no mode.
		/// </summary>
		bool setForward(string dest, ForwardModes mode);
		bool cancelForward(ForwardModes mode);
		bool forwardCancel();
		bool DoNotDisturb(bool enable);
		void CustomMessage(int num, DateTime back);
		void CancelMessage();
		bool ToggleBackgroundMusic();
		/// <summary>
		/// Returns an int rather than a SpeedDial; GetSpeedDial takes the same int loc to read an
		/// entry.
		/// </summary>
		int ProgramSpeedDial(int loc, string dest, string label);
		SpeedDial GetSpeedDial(int loc);
		int ProgramOneTouch(int loc, string dest, bool isLineKey);
		int toggleNightMode();
		string translateNumber(string number);
		string getDisplayableNumber(string number);
		string checkButtons();
		bool UpdateButtonDefinitions();
		#endregion compound operations
	}
}
