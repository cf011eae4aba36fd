/*
 * Defines the central client contract of the console and three smaller contracts beside it.
 * ICtiClient extends ITelephonyApplication and four more interfaces, so an implementer must supply
 * every member of all five alongside its own events, settings, feature flags and its call,
 * presence, chat, video, recording and window operations. Several of its events are typed by the
 * delegates declared elsewhere in this namespace. ITelephonyApplication carries the transfer,
 * conference, dial, pickup, destination and logging API; IPreferences is the contract for one
 * preferences page; IProgress is a progress indicator whose properties can only be written.
 */
namespace CtiClientCommon
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using PresenceClient;
    using PresenceCommon;

    using Consts = Constants;
    using Constants;
    using Licensing;

    using TorvoTix.Directory;
    using TorvoTix.QuickMessage;
    using TorvoTix.UdpEvent;

    using ElriNia;

    using ShellLib;

    using WaveLib;

    #endregion // Using Directives


    /// <summary>
    /// Adding a member here or to any base interface forces every implementing class to add it too.
    /// Its events are typed by this namespace's delegates: BlfChange by DeviceChangeEvent,
    /// EnableButtons by EnableCommandsEvent, the playback events by PlaybackChanged and four
    /// recording events by RecordingStateChanged.
    /// </summary>
    public interface ICtiClient : ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent
    {
        event DeviceChangeEvent BlfChange;
        event AddToDialedList DialedNumber;
        event EnableCommandsEvent EnableButtons;
        event ElriNia.DisplayChangeEvent OnDisplayChange;
        event ElriNia.LampChangeEvent OnLampChange;
        /// <summary>
        /// OnPlaybackOpened and OnPlaybackClosed share the PlaybackChanged signature, so a handler
        /// gets only a file name and can tell the two apart only by being subscribed to each
        /// separately.
        /// </summary>
        event PlaybackChanged OnPlaybackOpened;
        event PlaybackChanged OnPlaybackClosed;

        /// <summary>
        /// Pause, resume, start and stop all pass the RecordingSession through
        /// RecordingStateChanged; only OnRecordingSaved uses its own RecordingSaved delegate.
        /// </summary>
        event RecordingStateChanged OnRecordingPause;
        event RecordingStateChanged OnRecordingResume;
        event RecordingSaved OnRecordingSaved;
        event RecordingStateChanged OnRecordingStart;
        event RecordingStateChanged OnRecordingStop;

        event ParkStateEvent OrbitChanged;
        /// <summary>
        /// ReloadSpeedDials, UpdateCustomWindow and PresenceReadyEvent pass no arguments;
        /// UpdateCallTable passes a start and end index, while RemoveCallEntry and SpeedDialAdded
        /// each pass the single entry concerned.
        /// </summary>
        event ReloadSpeedDialsEvent ReloadSpeedDials;
        event RemoveCallEntryEvent RemoveCallEntry;
        event SpeedDialAddedEvent SpeedDialAdded;
        event UpdateCallTableEvent UpdateCallTable;
        event UpdateCustomWindowEvent UpdateCustomWindow;

        event QMUserLoggedInEvent IMUserLoggedIn;
        event QMUserLoggedOutEvent IMUserLoggedOut;
        event VoidEventHandler PresenceReadyEvent;

        /// <summary>
        /// Most properties from here on are get-only; those with setters, such as
        /// PresenceAnimationStyle, BlfPrefsChanged, BlfSort and BlfView, must accept writes from
        /// callers, so an implementer cannot back them with read-only values.
        /// </summary>
        bool AllowAbandonedCallAlerts { get; }
        bool AllowProfileImages { get; }
        bool AllowCustomColors { get; }
        int AbandonedCallsCount { get; }
        IAcdConnection AcdConnection { get; }
        /// <summary>
        /// ActiveCall, ActiveEntry and ActiveManager are separate members from CurrentCall,
        /// CurrentEntry and CTIManager further down, and each must be supplied on its own.
        /// </summary>
        CallDescriptor ActiveCall { get; }
        CallTableEntry ActiveEntry { get; }
        ICtiManager ActiveManager { get; }
        bool AllowCustomWindow { get; }
        bool AllowDataConference { get; }
        bool AllowEnhancedXml { get; }
        bool AllowManualLayout { get; }
        BelnetiaVmSettings BelnetiaSettings { get; }
        bool EnhancedChat { get; }
        bool EnhancedPark { get; }
        bool EnhancedVM { get; }
        bool AllowTransparency { get; }
        bool BelnetiaVM { get; }
        int DevVersion { get; }
        bool AnimatePresence { get; }
        PresenceAnimationStyles PresenceAnimationStyle { get; set; }
        /// <summary>
        /// AnimatePresenceChanged is get-only while PresenceAnimationStyle has a setter, so callers
        /// can change the style but can only read this flag.
        /// </summary>
        bool AnimatePresenceChanged { get; }

        bool AutoHide { get; }
        bool AutoRestart { get; }
        bool Beep { get; }

        BlfLabelModes BlfDisplayMode { get; }
        /// <summary>
        /// BlfPrefsChanged has a setter, unlike BlfViewChanged at the end of this group, so callers
        /// can write it true or false directly.
        /// </summary>
        bool BlfPrefsChanged { get; set; }
        BlfSortModes BlfSort { get; set; }
        ElLabelEx.DisplayFormats BlfView { get; set; }
        IPhotoMgr PhotoMgr { get; }
        bool BlfViewChanged { get; }

        CallLog CallLog { get; }
        bool CanControlHook { get; }
        bool CanChat { get; }
        bool CanDataConference { get; }
        bool CanRecord { get; }
        bool CanSwitchLogin { get; }
        bool CanToggleHeadset { get; }
        bool CanVMTransfer { get; }

        bool ChimeOnMessage { get; set; }
        /// <summary>
        /// CommandMask, CurMask below, the inherited CurrentMask and SupportedFeatures are four
        /// separate TelephonyFeatures members; nothing in this interface ties their values
        /// together.
        /// </summary>
        TelephonyFeatures CommandMask { get; }
        TorvoTix.Directory.DirectoryListener CompanyListener { get; }

        bool ConnectionLost { get; }

        string ContactMgr { get; }

        DirectoryListener ContactsListener { get; }
        TorvoTix.Directory.ContactDirectory ContactsPrivate { get; }
        ContactMapper Crm { get; }

        ICtiManager CTIManager { get; }
        bool CtiMode { get; }
        TelephonyFeatures CurMask { get; }
        BlfGroupList CurrentBlfGroups { get; }
        CallDescriptor CurrentCall { get; }
        DeviceDescriptor CurrentDevice { get; }
        CallTableEntry CurrentEntry { get; }
        string CurrentExtension { get; }
        LicenseMode CurrentLicense { get; }
        StartupMode CurrentMode { get; }
        NightServiceModes CurrentNightMode { get; }
        PbxType CurrentPbx { get; }
        RecordingSession CurrentSession { get; }
        CtiUser CurrentUser { get; }
        UserSettings CurSettings { get; }
        /// <summary>
        /// Initialize further down takes the same CygSettings type as a parameter.
        /// </summary>
        ElriNia.CygSettings CygnusSettings { get; set; }
        SelteLioDevice Device { get; }
        int DialPlanLength { get; }
        string Display { get; set; }
        DoubleClickActions DoubleClickBehavior { get; }

        AppBarEdges Edge { get; }
        bool EnableAutomaticDial { get; set; }
        bool EnableHighlightedDial { get; set; }
        bool EnableQMsg { get; }
        UdpEventReceiver EvtReceiver { get; }
        AcceleratorKey[] FunctionKeys { get; }
        bool GoldmineCache { get; }
        int GoldmineRefresh { get; }
        bool GreetEnabled { get; }
        FileInfo GreetingFile { get; }
        bool HasCollaboration { get; }
        bool HasCallControl { get; }
        bool HasDataConference { get; }
        bool HasHeadset { get; }
        bool HasPhoneMessage { get; }
        bool HasQuickMessage { get; }
        bool HasVideo { get; }
        bool HasVMail { get; }
        bool HasXLMeeting { get; }
        /// <summary>
        /// HighlightedDialHotkey is an AcceleratorKey, while RegisterHotKey and HotkeyAvailable
        /// below take a plain Keys value.
        /// </summary>
        AcceleratorKey HighlightedDialHotkey { get; set; }
        int ImageSize { get; set; }
        bool IsAssistant { get; }
        bool IsAttendant { get; }
        bool IsJapan { get; }
        bool IsOffhook { get; }
        bool IsRecording { get; }
        bool IsSipOnly { get; }
        bool UsePbxNames { get; set; }
        /// <summary>
        /// UsePbxNames and UsePbxNamesChanged are both settable, unlike the get-only BlfViewChanged
        /// and AnimatePresenceChanged.
        /// </summary>
        bool UsePbxNamesChanged { get; set; }
        string LastDialedNumber { get; }

        LicenseClient LicensingClient { get; }
        ICtiManager LocalManager { get; set; }
        Form MainForm { get; set; }
        StringCollection MRUDialed { get; set; }
        bool OMAvailable { get; }
        bool OMFetched { get; }
        DateTime OMLastFetch { get; }
        bool OneTouchTransfer { get; }
        ContactList PersonalContacts { get; }
        PhoneMsgTemplates PhoneMessages { get; }
        int PhoneVolume { get; set; }
        WavePlayer Playback { get; }
        /// <summary>
        /// PlaybackInProgress has a setter, so its value depends on callers as well as on the
        /// implementer; Playback and PlaybackWindow are read-only.
        /// </summary>
        bool PlaybackInProgress { get; set; }
        frmPlayback PlaybackWindow { get; }
        bool PlayPresent { get; }
        bool PopAllCalls { get; }
        bool PopAnswer { get; }
        bool PopExternalCalls { get; }
        bool PopRinging { get; }
        bool PresenceAllowed { get; }
        PresenceClient.PresenceClient PresenceClient { get; set; }
        bool PresenceReady { get; }
        TorvoTix.Directory.DirectoryListener PrivateListener { get; }
        /// <summary>
        /// Removal of quick messages is configured as two pairs, each an auto-remove flag with an
        /// int time, one pair for messages and one for responses.
        /// </summary>
        bool QMsgMessageAutoRemove { get; set; }
        int QMsgMessageRemoveTime { get; set; }
        bool QMsgResponseAutoRemove { get; set; }
        int QMsgResponseRemoveTime { get; set; }
        /// <summary>
        /// QMsgSvc and QuickMessageServer both return IQMsgService; they are separate members, and
        /// nothing here requires them to return the same object.
        /// </summary>
        IQMsgService QMsgSvc { get; }
        IQMsgClient QuickMessageClient { get; }
        QDataMsg QuickMessageData { get; }
        bool QuickMessageEnabled { get; }
        QMsgProcCls QuickMessageProcessing { get; }
        IQMsgService QuickMessageServer { get; }
        bool RecordEverything { get; }
        Compression RecordingCompression { get; }

        bool Ringing { get; }
        bool RtpEncrypted { get; }

        TimeSpan ServerTimeBias { get; }
        ContactList SharedContacts { get; }
        bool SharingActive { get; }
        StringCollection SpeedDialList { get; }
        NameDisplayModes SpeedSort { get; set; }
        bool Standalone { get; set; }
        string StrEdge { get; }
        TelephonyFeatures SupportedFeatures { get; }
        string SwitchIP { get; set; }
        bool ToolPrefsChanged { get; set; }
        clsTrialPeriod TrialPeriod { get; }
        bool UseHeadset { get; set; }

        VideoSettings VideoSettings { get; }

        IVideoWindow VidWindow { get; }
        GuiMode WindowMode { get; set; }
        AppLink XLMeetingLink { get; }
        string WorkingFolder { get; set; }

        VoicemailHandler VmHandler { get; }

        Form DirectoryForm { get; }
        Form CallLogForm { get; }
        Hashtable AbandonedCalls { get; }
        Form AbandonedCallsForm { get; }
        Point MainformScreenOrigin { get; }

        /// <summary>
        /// Methods from here to the end cover call handling, presence, chat, sharing, video,
        /// playback, windows and hotkeys; several come as overloads that an implementer must supply
        /// separately.
        /// </summary>
        bool AcceptFiles(FileSession session);
        /// <summary>
        /// The return type lets the granted LicenseMode differ from the requested one, so callers
        /// should use the returned mode.
        /// </summary>
        LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested);
        void AddCallEntry(CallTableEntry entry);
        void AddToSpeedDial(ContactItem item);
        bool CanChatInvite(string extension);
        void ChatSend(RtcSession session, string msg);
        /// <summary>
        /// ChatStart returns an RtcSession, the same type ChatSend, SharingAddApp,
        /// SharingAddWhiteboard and RtcSessionStop take.
        /// </summary>
        RtcSession ChatStart(string remote);
        bool ChatInvite(string extension);
        int CompleteStartup();

        void CreatePresenceClient();
        void EditNote(CallTableEntry entry);
        void EnableCommands();
        /// <summary>
        /// The second EnableDestination overload also carries a destination string;
        /// DisableDestination and DestinationActive live on ITelephonyApplication.
        /// </summary>
        void EnableDestination(DestinationStates state);
        void EnableDestination(DestinationStates state, string dest);
        void EndSharing();
        ContactItem FindContactById(string id);
        ContactDirectory FindDirectory(string id);
        CallDescriptor FindOfferingCall();
        DeviceDescriptor FindTrunkDevice(int trunk);
        /// <summary>
        /// GetAudioDevices has a parameterless form and one with a recording flag; both return a
        /// string array.
        /// </summary>
        string[] GetAudioDevices();
        string[] GetAudioDevices(bool recording);

        DeviceDescriptorList GetDevices();
        string GetLicenseString();

        DeviceDescriptorList GetLocalDevices();
        string GetNameForAddress(int addr);
        PhoneMsgList GetPhoneMsgTemplates();
        PresenceStates GetPresenceState(ContactItem item);
        string GetSelectableTextMessage(int msgNo);

        void GroupPickup(bool other);
        void HandleAnswer();
        void HandleAutoCallback();
        void HandleAutoRedial();
        void HandleBackgroundMusic();
        void HandleCallbackRequest();
        /// <summary>
        /// HandleDrop has a parameterless form and one taking a specific CallDescriptor.
        /// </summary>
        void HandleDrop();
        void HandleDrop(CallDescriptor cd);
        void HandleHold();
        /// <summary>
        /// HandleProfiles returns a GuiMode, the same type as the settable WindowMode property.
        /// </summary>
        GuiMode HandleProfiles();
        void HandleRedirect(CallTableEntry entry);
        /// <summary>
        /// This overload adds a StraightToVoicemail flag to the entry-only form above.
        /// </summary>
        void HandleRedirect(CallTableEntry entry, bool StraightToVoicemail);
        void HandleVoiceAnnounce();
        void HandleVoiceOver();
        void HighlightedDialToast(bool enabled);
        bool HotkeyAvailable(Keys key);
        /// <summary>
        /// Initialize returns bool, so callers can detect a failed setup.
        /// </summary>
        bool Initialize(CygSettings settings, int localPort, string telProvider);
        void InitializeForms();
        bool IsIPAddress(string addr);
        void KeyPress(ButtonIds button);
        void LaunchLink(AppLink app);
        void LeaveDataConference();
        bool LoadOMCodes();
        void LoadPreferences(string userName, string extension);
        bool loginQuickMessage(bool loginQM);

        void LogToForm(string s);
        void MainFormReady_Handler();
        void MonitorAllDevices();
        void NewCall();
        Point NormalizeLocation(Point _preferred, Point _default);
        Point NormalizeOrigin(Point _point);
        int OpenDevice(DeviceDescriptor dev, string user);
        bool PlaybackRecording(string recording);
        bool PlaybackShow(string wave, string title);
        void PlaybackStop();
        void PopulateLinks(ToolStripMenuItem mnuLinks, string appName);
        /// <summary>
        /// This signature matches Microsoft.Win32.SystemEvents.PowerModeChanged, so an
        /// implementer's method can be attached to that event directly.
        /// </summary>
        void PowerModeChanged(object sender, PowerModeChangedEventArgs e);
        /// <summary>
        /// ProcessAnswer, ProcessHold, ProcessPark and ProcessUnpark each take one object state,
        /// matching the System.Threading WaitCallback and TimerCallback signatures, so they can be
        /// queued on the thread pool or run from a timer.
        /// </summary>
        void ProcessAnswer(Object state);
        void ProcessEntryClick(CallTableEntry entry);
        void ProcessHold(Object state);
        void ProcessPark(Object state);
        void ProcessPhoneMessage(frmPhoneMsg f);
        void ProcessUnpark(Object state);
        void RefreshDevices();
        bool RegisterHotKey(Keys hotkey);
        bool RegisterToCustomWindow(CustomFunction cf);
        void ReloadSpeedDialList();
        void RemoveAlert(NotifyType _type);
        void RemoveFromSpeedDial(string id);
        void RtcSessionStop(RtcSession session);
        /// <summary>
        /// ScreenPop has a parameterless form and one taking a CallTableEntry row.
        /// </summary>
        void ScreenPop();
        void ScreenPop(CallTableEntry row);
        void SeizeTrunk(ElriNia.DeviceDescriptor dev);
        void SendPhoneMessage(string ext);
        void SetBlfAllowed(DeviceDescriptor dev, bool allowBlf);
        void SharingAddApp(RtcSession session);
        void SharingAddWhiteboard(RtcSession session);
        /// <summary>
        /// SharingStart returns an RtcSession, as ChatStart does, and takes an RtcSessionType to
        /// choose the kind of session.
        /// </summary>
        RtcSession SharingStart(string remote, ElriNia.RtcSessionType type);
        void ShowAbandonedCallsList();
        void ShowAlert(NotifyType _type);
        void ShowBusyLamps();
        void ShowCallLog();
        void ShowChatWindow();
        void ShowChatWindow(RtcSession session, string dest);
        void ShowConfig();
        void ShowDataConference(String remote);
        void ShowDirectory();
        void ShowFtpWindow(String remote);
        void ShowHelpFile(string filename);
        /// <summary>
        /// ShowPreferences returns bool; the overload takes the name of the page to select.
        /// </summary>
        bool ShowPreferences();
        bool ShowPreferences(string SelectedPref);
        void ShowSharingWindow(string dest, ElriNia.RtcSessionType type);
        void ShowVideoWindow(string dest, bool voiceCheck);
        void ShowVolume(Point p);
        /// <summary>
        /// Shutdown returns bool here, unlike IConsoleForm.Shutdown and IPhoneForm.Shutdown, which
        /// return void.
        /// </summary>
        bool Shutdown();
        bool SwitchLoginMode();
        Form SwitchView();
        bool SynchronizeDevices();
        void ToggleCustomWindow();
        void ToggleDterm();
        void ToggleRecording(bool auto);
        void UnholdCall(CallDescriptor call);

        /// <summary>
        /// VideoStart and VideoShowSelf each take a window handle plus width and height; VideoStart
        /// returns a VideoPartnerInfo, the type VideoEnd takes, and VideoShowSelf returns a string,
        /// the type VideoEndSelf, VideoResume and VideoStop take.
        /// </summary>
        void VideoChangeSelfSettings(VideoDescriptor desc);
        void VideoChangeSettings(VideoDescriptor desc);
        void VideoEnd(VideoPartnerInfo info);
        void VideoEndSelf(string handle);
        void VideoMirrorSelf(bool mirror);
        void VideoPauseSelf(bool pause);
        void VideoResume(string handle);
        string VideoShowSelf(IntPtr hwnd, int width, int height);
        VideoPartnerInfo VideoStart(string remote, IntPtr hwnd, int width, int height);
        void VideoStop(string handle);

        /// <summary>
        /// Each Handle*Pin method takes one bool, so a single method serves both values of the pin
        /// state.
        /// </summary>
        void HandleCallLogPin(bool Pin);
        void HandleDirectoryPin(bool Pin);
        void HandleVmPin(bool Pin);
        void HandleAbandonCallsPin(bool Pin);
    }

	/// <summary>
	/// Base contract that ICtiClient extends, holding the device and manager handles, call lists,
	/// directories and the destination, transfer, conference, dial, pickup and e-mail operations.
	/// </summary>
	public interface ITelephonyApplication
	{
		SelteLioDevice	Provider { get; } //The Cti Device interface that provides contacts last called etc.
		ElriNiaManager	Manager { get; }	 //The Cti Manager interface that implements all the Api calls

		//elements that may require other interfaces  namely asterisk and avaya
		TelephonyFeatures CurrentMask { get; }	
		/// <summary>
		/// Calls and CallEntries are separate lists of different types.
		/// </summary>
		CallDescriptorList Calls { get; } 
		CallEntryList CallEntries { get; }
		bool MakeTopOnCall { get; set; }
        bool PopupOnCall { get; set; }
		bool EMailEnabled { get; set; }
		bool VoiceMailEnabled { get; }
		bool ConfirmExit { get; set; }
		int NightModeKey { get; set; }

        ContactDirectory CompanyDirectory { get; }
        ContactDirectory ContactsDirectory { get; }
        ContactList Contacts { get; }
		BlfGroupList BlfGroups{get;}
		bool IsTypeB { get; }
	    ContactItem FindContactByPhone(string phone);

		/// <summary>
		/// ProcessDestination, DestinationActive and DisableDestination form the destination API
		/// here, while enabling a destination is done through ICtiClient.EnableDestination.
		/// </summary>
		void ProcessDestination(string dest);
		bool DestinationActive { get; }
		void DisableDestination();
		string GetString(string key);

		// Transfer API
		void BlindTransfer(string dest);
		/// <summary>
		/// InitiateTransfer takes a blind flag alongside the separate BlindTransfer method; an
		/// implementer supplies both.
		/// </summary>
		void InitiateTransfer(string dest, bool blind);
		void TransferVoiceMail();
        /// <summary>
        /// This overload names a destination; the parameterless form above takes none.
        /// </summary>
        void TransferVoiceMail(string dest);
		void StopTransfer();

		// Conference API
		void InitiateConference(string dest);
		void StopConference();

		// Dial API
		void InitiateDial(string dest);
		void VoiceMailDial(string mailbox);
		void VoiceMailTransfer(string mailbox);

		// Unpark API
		void InitiateUnpark(int loc);

		//Other functions
		void InitiateCamp(string dest);
		void InitiateVoiceOver(string dest);
		/// <summary>
		/// The isTrunk flag tells the implementer how to treat dest.
		/// </summary>
		void InitiatePickup(string dest, bool isTrunk);

		void InitiateRedirect(string dest);
		int CreateEMail(string recip);
		/// <summary>
		/// Both CreateEMail overloads return an int; this one adds subject, body and attachments to
		/// the recipient.
		/// </summary>
		int CreateEMail(string recip, string subj, string body, StringCollection attach);
		void ShowMsgWindow(string dest);

		void SaveDirectory();
		void Log(string msg);
        void EnsurePageVisible(string pageName);

        void LogCall(CallDescriptor theCall, string recordFile);
        void SaveCallLog();
        bool IsConnected(string client);
        void RemoveEntry(CallTableEntry entry);

    }



	/// <summary>
	/// Contract for one preferences page; IConsoleAddIn.Preferences returns this type.
	/// </summary>
	public interface IPreferences
	{
		string PreferenceName { get; } // short name for advanced prefs tabs
        bool Hidden { get; set; } // hides the preference page in the preferences dialog

        void Initialize();

		/// <summary>
		/// Only UpdatePreferences reports a result; CancelChanges returns nothing.
		/// </summary>
		bool UpdatePreferences();
        void CancelChanges();
	}

	/// <summary>
	/// Visible and Value are set-only, so a caller must keep its own copy of any value it needs
	/// back; setRange takes minimum and maximum bounds and bumpProgress takes a step size.
	/// </summary>
	public interface IProgress
	{
		bool Visible { set; }
		int Value { set; }
		void setRange(int min, int max);
		void bumpProgress(int step);
	}


}
