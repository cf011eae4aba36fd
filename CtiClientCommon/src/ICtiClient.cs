/*
 * Declares the full contract of the client object the application works through: call control,
 * presence, quick messages, recording and playback, video, chat and sharing, directories, busy
 * lamps, licensing and window handling. It inherits ITelephonyApplication and four event
 * interfaces, so an implementer must also provide all of their members. Callers observe changes by
 * subscribing to the events, read state and settings through the properties, and act through the
 * methods. Nothing in the interface fixes a call order or how state is shared; those rules live in
 * the implementing class.
 */
using System;
using System.Collections.Specialized;
using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using PresenceClient;
using PresenceCommon;
using System.Windows.Forms;
using System.Drawing;
using CtiClientCommon;
using WaveLib;
using Constants;

namespace CtiClientCommon
{
    /// <summary>
    /// Because it inherits five interfaces, any ICtiClient can be passed wherever one of them is
    /// expected, and a member added to any of them must also be implemented by every ICtiClient
    /// class.
    /// </summary>
    public interface ICtiClient : ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent
    {
        #region DataMembers
        #region Events
        /// <summary>
        /// Each handler must match its event's delegate; VoidEventHandler, ReloadBlfsEvent,
        /// ReloadSpeedDialsEvent, RemoveCallEntryEvent, SpeedDialAddedEvent, UpdateCallTableEvent
        /// and UpdateCustomWindowEvent are declared in this namespace.
        /// </summary>
        event DeviceChangeEvent BlfChange;
        event AddToDialedList DialedNumber;
        event EnableCommandsEvent EnableButtons;
        event DisplayChangeEvent OnDisplayChange;
        event LampChangeEvent OnLampChange;
        /// <summary>
        /// OnPlaybackOpened and OnPlaybackClosed share the PlaybackChanged delegate, so one handler
        /// that takes the file name string can be attached to both.
        /// </summary>
        event PlaybackChanged OnPlaybackOpened;
        event PlaybackChanged OnPlaybackClosed;
        /// <summary>
        /// Pause, resume, start and stop all use RecordingStateChanged and pass the
        /// RecordingSession; OnRecordingSaved alone uses a different delegate, RecordingSaved, so
        /// its handler has its own signature.
        /// </summary>
        event RecordingStateChanged OnRecordingPause;
        event RecordingStateChanged OnRecordingResume;
        event RecordingSaved OnRecordingSaved;
        event RecordingStateChanged OnRecordingStart;
        event RecordingStateChanged OnRecordingStop;
        event ParkStateEvent OrbitChanged;
        event ReloadSpeedDialsEvent ReloadSpeedDials;
        event ReloadBlfsEvent ReloadBlfs;
        event RemoveCallEntryEvent RemoveCallEntry;
        event SpeedDialAddedEvent SpeedDialAdded;
        /// <summary>
        /// UpdateCallTableEvent carries a start and an end index rather than a single row, so one
        /// raise can describe a span of call table rows.
        /// </summary>
        event UpdateCallTableEvent UpdateCallTable;
        event UpdateCustomWindowEvent UpdateCustomWindow;
        event QMUserLoggedInEvent IMUserLoggedIn;
        event QMUserLoggedOutEvent IMUserLoggedOut;
        /// <summary>
        /// VoidEventHandler passes no arguments, so a handler that needs details has to read them
        /// afterward, for example from PresenceReady or PresenceFirstReady.
        /// </summary>
        event VoidEventHandler PresenceReadyEvent;
        event BlfAddedEvent BlfAdded;
        #endregion
		/// <summary>
		/// Most properties below are read-only through this interface; those with a set accessor,
		/// such as MainForm, LocalManager, PresenceClient, CygnusSettings and SwitchIP, can be
		/// replaced by any caller holding an ICtiClient.
		/// </summary>
		bool AllowAbandonedCallAlerts { get; }
		bool AllowProfileImages { get; }
        bool AllowCustomColors { get; }
        int AbandonedCallsCount{get;}
        IAcdConnection AcdConnection { get; }
		CallDescriptor ActiveCall { get; }
		CallTableEntry ActiveEntry { get; }
		ICtiManager ActiveManager { get; }
		bool AdvancedFeatures { get; }
		bool AllowCustomWindow { get; }
        bool AllowEnhancedXml { get; }
		bool AllowManualLayout { get; }
        bool AllowDataConference { get; }
        ElriNia.BelnetiaVmSettings BelnetiaSettings { get; }
        bool EnhancedChat { get; }
        bool EnhancedPark { get; }
        bool EnhancedVM { get; }
        bool AllowTransparency { get; }
        bool BelnetiaVM { get; }
        int DevVersion { get; }
		bool AnimatePresence { get; }
        PresenceCommon.PresenceAnimationStyles PresenceAnimationStyle { set; get; }
        bool AnimatePresenceChanged{get;}
		bool AutoHide { get; }
        bool AutoRestart { get; }
        bool Beep { get; }
        BlfLabelModes BlfDisplayMode { get; }
        /// <summary>
        /// BlfPrefsChanged, UsePbxNamesChanged, ProfileImageChanged and ToolPrefsChanged can be set
        /// and cleared by callers, whereas AnimatePresenceChanged and BlfViewChanged are read-only,
        /// so through this interface only the implementer can reset those two.
        /// </summary>
        bool BlfPrefsChanged { get; set; }
        BlfSortModes BlfSort { set; get; }
        ElLabelEx.DisplayFormats BlfView { set; get; }
        IPhotoMgr PhotoMgr { get; }
        bool BlfViewChanged { get; }
        ElriNia.CallLog CallLog { get; }
		bool CanControlHook { get; }
        bool CanChat { get; }
        bool CanDataConference { get; }
        bool CanDockWindows { get; }
        bool CanEditPresence { get; }
        bool CanRecord { get; }
        bool CanSeeBlfDetails { get; }
        bool CanSwitchLogin { get; }
        bool CanToggleHeadset { get; }
        bool CanVMTransfer { get; }
        bool ChimeOnMessage { set; get; }
        TelephonyFeatures CommandMask { get; }
        DirectoryListener CompanyListener { get; }
		bool ConnectionLost { get; }
        string ContactMgr { get; }
        DirectoryListener ContactsListener { get; }
        ContactDirectory ContactsPrivate { get; }
        ContactMapper Crm { get; }
        /// <summary>
        /// Three ICtiManager accessors exist: CTIManager, ActiveManager and LocalManager. Only
        /// LocalManager can be assigned through this interface, and nothing here says whether they
        /// return the same object.
        /// </summary>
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
        CygSettings CygnusSettings { get; set; }
		SelteLioDevice Device { get; }
		int DialPlanLength { get; }
		string Display { set; get; }
        DoubleClickActions DoubleClickBehavior { get; }
        TorvoTix.Controls.PopupNotify.AppBarEdges Edge { get; }
        bool EnableAutomaticDial { get; set; }
        bool EnableHighlightedDial { get; set; }
        bool EnableQMsg { get; }
        UdpEventReceiver EvtReceiver { get; }
        bool ForceExit { get; set; }
        AcceleratorKey[] FunctionKeys { get; }
        bool GoldmineCache { get; }
        int GoldmineRefresh { get; }
        bool GreetEnabled { get; }
        System.IO.FileInfo GreetingFile { get; }
        bool HasCollaboration { get; }
		bool HasCallControl { get; }
        bool HasDataConference { get; }
        bool HasHeadset { get; }
        bool HasMultiRing { get; }
        bool HasPhoneMessage { get; }
        bool HasQuickMessage { get; }
        bool HasVideo { get; }
        bool HasVMail { get; }
        bool HasXLMeeting { get; }
		AcceleratorKey HighlightedDialHotkey { set; get; }
        int ImageSize { set; get; }
		bool InUcMode { get; }
        bool IsAssistant { get; }
        bool IsAttendant { get; }
		bool IsJapan { get; }
        bool IsOffhook { get; }
        bool IsRecording { get; }
        bool IsSipOnly { get; }
        bool IsSL { get; }
        bool UsePbxNames{get;set;}
        bool UsePbxNamesChanged { get; set; }
        string LastDialedNumber { get; }
        Licensing.LicenseClient LicensingClient { get; }
        ICtiManager LocalManager { get; set; }
		Form MainForm { set; get; }
        /// <summary>
        /// MRUDialed has a setter, so a caller can swap in a whole new StringCollection;
        /// SpeedDialList and BlfList have only getters.
        /// </summary>
        StringCollection MRUDialed { set; get; }
        bool MultiTab { get; }
        bool OMAvailable { get; }
        bool OMFetched { get; }
        DateTime OMLastFetch { get; }
        bool OneTouchTransfer { get; }
		ContactList PersonalContacts { get; }
        PhoneMsgTemplates PhoneMessages { get; }
        int PhoneVolume { get; set; }
		WavePlayer Playback { get; }
		bool PlaybackInProgress { set; get; }
		frmPlayback PlaybackWindow { get; }
		bool PlayPresent { get; }
		bool PopAllCalls { get; }
        bool PopAnswer { get; }
        bool PopExternalCalls { get; }
        bool PopRinging { get; }
        bool PresenceAllowed { get; }
        IPresenceClient PresenceClient { get; set; }
        bool PresenceReady { get; }
        bool PresenceFirstReady { set; get; }
        DirectoryListener PrivateListener { get; }
        bool ProfileImageChanged { set; get; }
        bool QMsgMessageAutoRemove { set; get; }
        int QMsgMessageRemoveTime { set; get; }
        bool QMsgResponseAutoRemove { set; get; }
        int QMsgResponseRemoveTime { set; get; }
        IQMsgService QMsgSvc { get; }
        IQMsgClient QuickMessageClient { get; }
        QDataMsg QuickMessageData { get; }
        bool QuickMessageEnabled{get;}
        QMsgProcCls QuickMessageProcessing { get; }
        IQMsgService QuickMessageServer { get; }
        bool RecordEverything { get; }
        Compression RecordingCompression { get; }
		bool Ringing { get; }
        bool RtpEncrypted { get; }
        bool SaveIndividualRecordings { get; }
        TimeSpan ServerTimeBias { get; }
        ContactList SharedContacts { get; }
        bool SharingActive { get; }
        StringCollection SpeedDialList { get; }
        StringCollection BlfList { get; }
        NameDisplayModes SpeedSort { set; get; }
        bool Standalone { set; get; }
        string StrEdge { get; }
        TelephonyFeatures SupportedFeatures { get; }
        string SwitchIP { set; get; }
        bool ToolPrefsChanged { set; get; }
        clsTrialPeriod TrialPeriod { get; }
        bool UseHeadset { set; get; }
        VideoSettings VideoSettings { get; }
        IVideoWindow VidWindow { get; }
        GuiMode WindowMode { get; set; }
        AppLink XLMeetingLink { get; }
        string WorkingFolder { get; set; }
        VoicemailHandler VmHandler { get; }
        System.Windows.Forms.Form DirectoryForm { get; }
        System.Windows.Forms.Form CallLogForm { get; }
        /// <summary>
        /// Hashtable is non-generic, so keys and values come back typed as object and need casting;
        /// an int AbandonedCallsCount is exposed separately, and nothing here ties it to the
        /// table's Count.
        /// </summary>
        System.Collections.Hashtable AbandonedCalls{get;}
        Form AbandonedCallsForm { get; }
        System.Drawing.Point MainformScreenOrigin { get; }
        #endregion
        #region Methods
		bool AcceptFiles(FileSession session);
        LicenseMode AcquireLicenses(bool ctiMode, LicenseMode requested);
		void AddCallEntry (CallTableEntry entry);
		void AddToSpeedDial (ContactItem item);
        void AddToBlf(string _name);
        bool CanChatInvite(string extension);
		void ChatSend (RtcSession session, string msg);
		/// <summary>
		/// ChatStart returns an RtcSession, the type that ChatSend, ShowChatWindow, SharingAddApp,
		/// SharingAddWhiteboard and RtcSessionStop accept; SharingStart returns one as well.
		/// </summary>
		RtcSession ChatStart (string remote);
		bool ChatInvite (string extension);
		int CompleteStartup ();
        void CreatePresenceClient();
        void EditNote(CallTableEntry entry);
		void EnableCommands ();
		void EnableDestination (DestinationStates state);
		/// <summary>
		/// The second overload also takes a destination string; the first takes only the state.
		/// </summary>
		void EnableDestination (DestinationStates state, string dest);
		void EndSharing();
		ContactItem FindContactById (string id);
		ContactDirectory FindDirectory (string id);
		CallDescriptor FindOfferingCall ();
		DeviceDescriptor FindTrunkDevice (int trunk);
		string[] GetAudioDevices ();
		string[] GetAudioDevices (bool recording);
        ContactList GetBlfContactsList();
		DeviceDescriptorList GetDevices();
        string GetLicenseString();
        DeviceDescriptorList GetLocalDevices();
		string GetNameForAddress (int addr);
		PhoneMsgList GetPhoneMsgTemplates ();
		PresenceStates GetPresenceState (ContactItem item);
        string GetSelectableTextMessage(int msgNo);
        void GroupPickup(bool other);
        void HandleAnswer();
		void HandleAutoCallback ();
		void HandleAutoRedial ();
		void HandleBackgroundMusic ();
		void HandleCallbackRequest ();
		void HandleDrop ();
		/// <summary>
		/// The parameterless HandleDrop names no call, while this overload is given the exact
		/// CallDescriptor to act on.
		/// </summary>
		void HandleDrop (CallDescriptor cd);
		void HandleHold ();
        GuiMode HandleProfiles();
        void HandleRedirect(CallTableEntry entry);
        /// <summary>
        /// Adds the StraightToVoicemail flag to the one-argument form; both take the
        /// CallTableEntry.
        /// </summary>
        void HandleRedirect(CallTableEntry entry, bool StraightToVoicemail);
        void HandleVoiceAnnounce();
		void HandleVoiceOver ();
        void HighlightedDialToast(bool enabled);
        /// <summary>
        /// HotkeyAvailable and RegisterHotKey both return bool, so a caller can test a key before
        /// registering it and read the outcome of registration from the result.
        /// </summary>
        bool HotkeyAvailable(Keys key);
		bool Initialize (CygSettings settings, int localPort, string telProvider);
        void InitializeForms();
		bool IsIPAddress (string addr);
		void KeyPress (ButtonIds button);
		void LaunchLink (AppLink app);
		void LeaveDataConference();
		bool LoadOMCodes ();
		void LoadPreferences (string userName, string extension);
        bool loginQuickMessage(bool loginQM);
		void LogToForm(string s);
        /// <summary>
        /// Takes no arguments and returns void, the same shape as MainFormReadyEvent and
        /// VoidEventHandler, so it can be attached to events of either type.
        /// </summary>
        void MainFormReady_Handler();
        void MonitorAllDevices();
        void NewCall();
        System.Drawing.Point NormalizeLocation(Point _preferred, Point _default);
        System.Drawing.Point NormalizeOrigin(Point _point);
		int OpenDevice (DeviceDescriptor dev, string user);
		bool PlaybackRecording(string recording);
		bool PlaybackShow(string wave, string title);
		void PlaybackStop();
        void PopulateLinks(ToolStripMenuItem mnuLinks, string appName);
        /// <summary>
        /// The signature matches Microsoft.Win32.PowerModeChangedEventHandler, so the method can be
        /// subscribed directly to SystemEvents.PowerModeChanged.
        /// </summary>
        void PowerModeChanged(object sender,Microsoft.Win32.PowerModeChangedEventArgs e);
		/// <summary>
		/// ProcessAnswer, ProcessHold, ProcessPark and ProcessUnpark each take a single object
		/// state, the shape of System.Threading.WaitCallback and TimerCallback, so they can be
		/// handed to ThreadPool.QueueUserWorkItem or a Timer. Run that way, they execute on a pool
		/// thread, and any form work inside them needs Control.Invoke.
		/// </summary>
		void ProcessAnswer(object state);
        void ProcessEntryClick(CallTableEntry entry);
		void ProcessHold (object state);
        void ProcessPark(object state);
        void ProcessPhoneMessage(frmPhoneMsg f);
		void ProcessUnpark(object state);
        void PromptPresenceChange(bool leaving);
		void RefreshDevices ();
        bool RegisterHotKey(Keys hotkey);
        bool RegisterToCustomWindow(CustomFunction cf);
        void ReloadSpeedDialList();
        void RemoveAlert(global::Constants.NotifyType _type);
        void RemoveFromSpeedDial(string id);
        void RemoveFromBlf(string _name);
        void RtcSessionStop(RtcSession session);
		void ScreenPop ();
        /// <summary>
        /// The parameterless ScreenPop takes no row, while this overload is given the
        /// CallTableEntry to use.
        /// </summary>
        void ScreenPop(CallTableEntry row);
		void SeizeTrunk (DeviceDescriptor dev);
		void SendPhoneMessage(string ext);
        void SetBlfAllowed(DeviceDescriptor dev, bool allowBlf);
        void SetInUcMode(bool active);
		void SharingAddApp(RtcSession session);
        void SharingAddWhiteboard(RtcSession session);
		RtcSession SharingStart (string remote, RtcSessionType type);
        void ShowAbandonedCallsList();
        void ShowAlert(global::Constants.NotifyType _type);
        void ShowBusyLamps();
		void ShowCallLog();
		void ShowChatWindow();
        void ShowChatWindow(RtcSession session, string dest);
		void ShowConfig ();
		void ShowDataConference (string remote);
		void ShowDirectory ();
		void ShowFtpWindow(string remote);
		void ShowHelpFile(string filename);
        bool ShowPreferences();
        /// <summary>
        /// This overload adds the name of the preference page to select; both overloads return
        /// bool.
        /// </summary>
        bool ShowPreferences(string SelectedPref);
		void ShowSharingWindow (string dest, RtcSessionType type);
		void ShowVideoWindow (string dest, bool voiceCheck);
        void ShowVolume(Point p);
		bool Shutdown ();
		bool SwitchLoginMode ();
		Form SwitchView();
		bool SynchronizeDevices ();
        void ToggleCustomWindow();
		void ToggleDterm ();
		void ToggleRecording (bool auto);
		void UnholdCall (CallDescriptor call);
        void VideoChangeSelfSettings(VideoDescriptor desc);
        void VideoChangeSettings(VideoDescriptor desc);
        void VideoEnd(VideoPartnerInfo info);
		void VideoEndSelf (string handle);
		void VideoMirrorSelf (bool mirror);
		void VideoPauseSelf (bool pause);
		void VideoResume (string handle);
		/// <summary>
		/// VideoShowSelf takes a window handle and size and returns a string, while VideoStart
		/// takes the remote party plus the same window arguments and returns a VideoPartnerInfo,
		/// the type VideoEnd accepts.
		/// </summary>
		string VideoShowSelf (IntPtr hwnd, int width, int height);
		VideoPartnerInfo VideoStart (string remote, IntPtr hwnd, int width, int height);
		void VideoStop (string handle);
        /// <summary>
        /// The four pin handlers, for call log, directory, voicemail and abandoned calls, each take
        /// a single bool Pin argument.
        /// </summary>
        void HandleCallLogPin(bool Pin);
        void HandleDirectoryPin(bool Pin);
        void HandleVmPin(bool Pin);
        void HandleAbandonCallsPin(bool Pin);
        void UpdateRingMembers();
        #endregion
    }
}
