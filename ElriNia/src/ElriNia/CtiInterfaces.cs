/*
 * Declares the contracts for the CTI manager, devices, audio, voice mail, call log, conferencing,
 * video, phone messaging, files and profiles. Services that raise callbacks pair with a listener
 * interface, either set through a property or passed per call: ICollaboration with ICollabEvent,
 * IDataConference with IDataConfEvent, IVideoDevice with IVideoEvent, and IPhoneMsgServer with
 * IPhoneMsgClient. ICtiManager extends ElriNiaManager and hands out the voice mail, call log and
 * ACD services. IRmtMgr returns that manager through GetManager.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace ElriNia
{
	/// <summary>
	/// AddSurrogate, RemoveSurrogate and SendNotify all take a Guid. AddSurrogate has the same
	/// signature as ICtiManager.CreateMonitorSurrogate.
	/// </summary>
	public interface IAcdFacilitor
	{
		TorvoTix.UdpEvent.UdpEventSource AddSurrogate( Guid id, IPEndPoint ep );
		void RemoveSurrogate( Guid id );
		bool SendNotify( Guid id, IPEndPoint receiver );
		bool IsAcdAvailable { get; }
		bool IsAcdInstalled { get; }
		string AcdVersion { get; }
		MarshalByRefObject GetAbandonMgr();
		IDNamePair[] ListAgents();
		IDNamePair[] ListGroups();
	}

	/// <summary>
	/// RecordStart returns a RecordingSession, which is the type that RecordPause, RecordResume and
	/// RecordStop take. The three events are the same ones IAudioListener declares, although this
	/// interface does not extend it.
	/// </summary>
	public interface IAudioDevice
	{
		event PlaybackCompleteEvent OnPlaybackComplete;
		event RecordingSaved OnRecordSaved;
		event EventHandler InvalidAudioFormat;
		bool IsAudioAvailable { get; }
		bool IsRtp { get; }
		bool IsValidFormat { get; set; }
		LiveRecordConfig LiveRecordConfirmation { get; set; }
		WaveLib.Compression CurrentCompression { get; set; }
		WaveLib.RecordingSession CurrentSession { get; }
		int RecordingDevice { get; set; }
		int PlaybackDevice { get; set; }
		bool PlayGreetingStart( string fileName );
		void PlayGreetingStop();
		bool PlaybackAudio( string fileName );
		void PlaybackStop();
		WaveLib.RecordingSession RecordStart( string fileName );
		void RecordPause( WaveLib.RecordingSession session );
		void RecordStop( WaveLib.RecordingSession session );
		void RecordResume( WaveLib.RecordingSession session );
	}

	public interface IAudioListener
	{
		event PlaybackCompleteEvent OnPlaybackComplete;
		event RecordingSaved OnRecordSaved;
		event EventHandler InvalidAudioFormat;
	}

	/// <summary>
	/// Entries are read as an array from FetchEntries and edited one LogEntry at a time, and
	/// CallLogChanged carries change notifications.
	/// </summary>
	public interface ICallLog
	{
		event CallLogEvent CallLogChanged;
		string User { get; set; }
		bool IsConnected { get; }
		LogEntry[] FetchEntries();
		void AddEntry( LogEntry entry );
		void RemoveEntry( LogEntry entry );
		void UpdateEntry( LogEntry entry );
		void Release();
	}

	/// <summary>
	/// OnInvite and OnSessionStatusChange receive an RtcSession, the same type that
	/// ICollaboration.StartSession returns and CloseSession takes.
	/// </summary>
	public interface ICollabEvent
	{
		void OnInvite( RtcSession session );
		void OnReceiveMessage( RtcMessageData e );
		void OnErrorInfo( RtcErrorData e );
		void OnSessionStatusChange( RtcSession session );
		void OnMemberUpdate( RtcMember member );
	}

	/// <summary>
	/// RtcEventHandler is a single settable property, so it holds one listener at a time.
	/// ResolveExtension and ResolveNickname have the same signatures on IVideoDevice.
	/// </summary>
	public interface ICollaboration
	{
		ICollabEvent RtcEventHandler { get; set; }
		bool IsRtcAvailable { get; }
		List<RtcSession> GetSessions();
		RtcSession StartSession( RtcSessionType type, string dest );
		void CloseSession( RtcSession session );
		void SendInstantMessage( RtcSession session, string text );
		void AddShareItem( RtcSession session, RtcSessionType type );
		void AnswerNewShare( RtcSession session, bool answer );
		List<CallingPartyInfo> GetCallingParties();
		TerminalInfo ResolveExtension( string ext );
		TerminalInfo ResolveNickname( string name );
	}

	/// <summary>
	/// Implementers supply these members plus all of ElriNiaManager's. MonitorDevice here takes a
	/// Guid, a device ID and a blfOnly flag, and is an overload alongside
	/// ElriNiaManager.MonitorDevice(int, RPBLFListener).
	/// </summary>
	public interface ICtiManager : ElriNiaManager
	{
		event CtiUserEvent OnCtiUserAdded;
		event CtiUserEvent OnCtiUserUpdated;
		event CtiUserEvent OnCtiUserDeleted;
		event MobilityChangedEvent OnMobilityChanged;
		event PhoneStateChangedEvent OnPhoneState;
		TorvoTix.UdpEvent.UdpEventSource CreateMonitorSurrogate( Guid id, IPEndPoint remote );
		int GetLastErrorCode();
		int Initialize();
		int Reset();
		PhoneDescriptorList ListPhones();
		bool SendNotify( Guid id, IPEndPoint receiver );
		void ReleaseSurrogate( Guid monId );
		bool MonitorAllDevices( Guid monId );
		bool MonitorDevice( Guid monId, int deviceId, bool blfOnly );
		void PhoneMonitorStart();
		void PhoneMonitorStop();
		/// <summary>
		/// Takes the same Guid, device ID and blfOnly triple as MonitorDevice(Guid, int, bool).
		/// ReleaseAllDevices likewise takes the Guid form used by MonitorAllDevices.
		/// </summary>
		void ReleaseMonitor( Guid monitorId, int deviceId, bool blfOnly );
		void ReleaseAllDevices( Guid monitorId );
		string GetVersion();
		CallDescriptor GetActiveTrunkCall( int trunk );
		bool SetTrunkAsParked( int trunk, string orbit );
		bool TraceLogging { get; set; }
		int CountryCode { get; }
		ConfigSettings CurrentSettings { get; }
		string[] GetAudioDeviceNames();
		CygSettings CygnusSettings { get; set; }
		string GetE911Wording();
		string GetE911MoreInfo();
		bool LoadOMCodes();
		bool SetForward( string ext, string dest, ForwardModes mode );
		void Close();
		MobilePresenceState GetMobilePresenceState();
		string GetPbxKey();
		bool IsReady { get; }
		bool SetVmGreeting( VmGreetingArgs vmInfo );
		/// <summary>
		/// GetIVM and GetCallLog each take an extension string, whereas GetAcdManager takes no
		/// argument.
		/// </summary>
		IVoiceMail GetIVM( string extension );
		ICallLog GetCallLog( string extension );
		bool HasAcdAlert { get; }
		IAcdFacilitor GetAcdManager();
		void SetPhoneMonitoring( bool value );
		bool GetPhoneMonitoring();
		PeriodicEvent RestartSchedule { get; set; }
	}

	public interface IDataConfEvent
	{
		void OnConfStart();
		void OnConfInvite( string confId, string ext, string ip );
		void OnConfInviteCancel( string confId, string ext, string ip );
		void OnConfReply( bool accepted, string ext, string ip );
		void OnConfReplyToInvite( bool accepted );
		void OnConfAddMember();
		void OnConfEnd();
		void OnConfLeave( string ext, string ip );
		void OnConfMemberList( ConfParticipant[] members );
		void OnConfEndRequest();
		void OnConfErrorInfo( int errNo, string confId, string ipAddress );
	}

	/// <summary>
	/// OpenConference and AddConferenceMember each take two string arrays, one of extensions and
	/// one of addresses. Every operation returns an int, and callbacks go to the IDataConfEvent
	/// held in DataConferenceListener.
	/// </summary>
	public interface IDataConference
	{
		IDataConfEvent DataConferenceListener { get; set; }
		bool IsConfAvailable { get; }
		int OpenConference( string[] requestExt, string[] requestIp );
		/// <summary>
		/// Takes a confId string of the same kind that IDataConfEvent.OnConfInvite and
		/// OnConfErrorInfo supply.
		/// </summary>
		int ReplyToInvite( string confId, bool accept );
		int AddConferenceMember( string[] requestExt, string[] requestIp );
		int CloseConference();
		int LeaveConference();
		int GetMemberList();
		string MyConferenceUserName { get; set; }
	}

	public interface IFileServer
	{
		DateTime GetServerTime();
		void CancelRequest();
		void SetComplete();
		/// <summary>
		/// There are two overloads: one takes a FileSession and returns nothing, and the other
		/// takes session data as a string and returns a bool.
		/// </summary>
		void PutFilesRequest( FileSession session );
		bool PutFilesRequest( string sessionInfo );
		void PutFile( string fileName, byte[] data );
		FileSession GetPendingSession( int id );
		string GetCurrentSession();
		void OnSendFileResponse( bool accept, FileSession session );
	}

	public interface IPhoneMsgClient
	{
		void PhoneKeyPress( PhoneKeyEventArgs args );
		void PhoneResponse( PhoneMsgResponse response );
		void RequestError( PhoneMsgError error );
	}

	/// <summary>
	/// SendPhoneMessage has two forms: one takes an IPhoneMsgClient, whose PhoneKeyPress,
	/// PhoneResponse and RequestError are the callbacks, and the other takes a monitor Guid
	/// instead. Both return an int.
	/// </summary>
	public interface IPhoneMsgServer
	{
		int SendPhoneMessage( IPhoneMsgClient handler, PhoneMsg request );
		int SendPhoneMessage( Guid monitor, PhoneMsg request );
		int EndPhoneMessage( string ext );
		PhoneMsgList PhoneMessageTemplates { get; set; }
	}

	/// <summary>
	/// RetrieveProfile and RetrieveHiddenProfile take the Type to produce and return object, so
	/// callers must cast the result. SaveHiddenProfile needs a HiddenProfile, while SaveProfile
	/// accepts any object.
	/// </summary>
	public interface IProfilesManager
	{
		object PrefsTemplate { get; set; }
		string[] ProfileNames { get; }
		string DeleteProfile( string name );
		object RetrieveProfile( string name, Type profileClass );
		string SaveProfile( object settings, string name );
		string DeleteHiddenProfile( string name );
		bool HiddenProfileExists( string name );
		object RetrieveHiddenProfile( string name, Type profileClass );
		string SaveHiddenProfile( HiddenProfile settings, string name );
	}

	/// <summary>
	/// Register, KeepAlive and Release all take a string id. GetManager returns the ICtiManager,
	/// and GetDevice returns a SelteLioDevice.
	/// </summary>
	public interface IRmtMgr
	{
		MarshalByRefObject GetClient();
		LicenseMode GetCurrentLicense();
		SelteLioDevice GetDevice();
		ICtiManager GetManager();
		int Register( string id );
		int KeepAlive( string id );
		void ShowWindow();
		void Release( string id );
		bool IsTrialMode { get; }
		bool HasWindow { get; }
	}

	/// <summary>
	/// StartVideo and StartMyVideo return string handles. SendVideo, StopVideo, VideoActive,
	/// GetPartnerInfo and the settings getters take a handle, while EndVideo, EndMyVideo,
	/// AnswerVideo and GetVideoState take a conf string. Windows are passed as an IntPtr together
	/// with a width and height.
	/// </summary>
	public interface IVideoDevice
	{
		IVideoEvent EventHandler { get; set; }
		bool IsVideoAvailable { get; }
		TerminalInfo ResolveNickname( string name );
		TerminalInfo ResolveExtension( string ext );
		string StartVideo( string rmtIP, IntPtr hwnd, int width, int height );
		void AnswerVideo( string conf, bool accept, IntPtr hwnd, int width, int height );
		void SendVideo( string handle );
		void StopVideo( string handle );
		bool VideoActive( string handle );
		void EndVideo( string conf );
		VideoDescriptor[] GetVideoSessions();
		int GetVideoState( string conf );
		VideoPartnerInfo GetPartnerInfo( string handle );
		string StartMyVideo( IntPtr hwnd, int width, int height );
		void EndMyVideo( string conf );
		string[] GetMyVideoList();
		bool MirrorSelf { get; set; }
		bool PauseSelf { get; set; }
		VideoDescriptor GetVideoSessionSettings( string handle );
		void SetVideoSessionSettings( VideoDescriptor settings );
		VideoDescriptor GetMyVideoSettings( string handle );
		void SetMyVideoSettings( VideoDescriptor settings );
		VideoFrameSettings TransmitSettings { get; set; }
		string[] GetVideoCaptureDevices();
		string VideoCaptureDevice { get; set; }
		int LastVideoError { get; set; }
	}

	public interface IVideoEvent
	{
		void OnStartVideoRequest( VideoPartnerInfo partner );
		void OnStartVideoAnswer( VideoEventArgs e );
		void OnEndVideo( VideoEventArgs e );
		void OnVideoError( VideoEventArgs e );
		void OnLicenseActivate( bool active, int feature );
		void OnIndirectMemberListChange( VideoPartnerInfo partner );
	}

	public interface IVmPlayer
	{
		bool PlaybackInProgress { get; set; }
		BelnetiaVmSettings BelnetiaSettings { get; }
		bool PlaybackShow( string wave, string title );
		void LogToForm( string s );
	}

	/// <summary>
	/// Commands return bool, and notifications come through the twelve events. VmGetMessageCounts
	/// and VmGetAllMessageInfo each have an overload that adds a waitForResponse flag. VmOpen and
	/// VmSetBox both take a box and a password.
	/// </summary>
	public interface IVoiceMail
	{
		event VmVoidEvent OnVmPlayFinished;
		event VmRecordingEvent OnVmRecordingFinished;
		event VmMessageEvent OnVmMessageInfo;
		event VmBoxInfoEvent OnVmBoxInfo;
		event VmBoxCountEvent OnVmBoxCount;
		event VmMessageCountEvent OnVmMessageCount;
		event VmResultEvent OnVmResult;
		event VmVoidEvent OnVmConnectionEnded;
		event VmStringEvent OnVmMessageBegin;
		event VmVoidEvent OnVmMessageEnd;
		event VmStringEvent OnVmWaiting;
		event VmStringEvent OnVmDoneWaiting;
		bool VmIsAvailable { get; }
		List<string> VmGreetingNames { get; }
		bool VmIsSignedIn { get; }
		bool VmOpen( string box, string password );
		bool VmClose();
		bool VmGetBoxCounts();
		bool VmGetBoxLists( bool ownBox );
		bool VmGetMessageCounts();
		bool VmGetMessageCounts( bool waitForResponse );
		bool VmGetMessageInfo( int msgNo );
		bool VmGetAllMessageInfo();
		bool VmGetAllMessageInfo( bool waitForResponse );
		bool VmSetBox( string box, string password );
		bool VmSetCallRecordingBox( string box );
		bool VmStartCallRecording();
		bool VmStopCallRecording();
		bool VmStartMessageRecording( bool guidanceMsg, string box );
		bool VmStopMessageRecording();
		bool VmCancel();
		bool VmPause();
		bool VmRestart();
		bool VmDeleteMessage( int msgNo );
		bool VmPlayMessage( int msgNo );
		bool VmFastForward( SkipStep step );
		bool VmRewind( SkipStep step );
		bool VmTransferMessage( int msgNo, string box );
		bool VmSetMessageRead( int msgNo );
		bool VmSetMessageUnread( int msgNo );
		bool VmSetAllMessagesRead();
		bool VmSetAllMessagesUnread();
		bool VmSetActiveGreeting( int greeting );
		int VmGetActiveGreeting();
	}

	/// <summary>
	/// Every member except CreateDB, newCallLog and load works on a CallLog passed in. BulkInsert
	/// takes a list of entries and returns an int.
	/// </summary>
	public interface LogProvider
	{
		int BulkInsert( CallLog log, List<LogEntry> entries );
		bool CreateDB( string path );
		CallLog newCallLog( string moniker );
		CallLog load( string url );
		void save( CallLog log, string url );
		void addEntry( CallLog log, LogEntry entry );
		void removeEntry( CallLog log, LogEntry entry );
		void updateEntry( CallLog log, LogEntry entry );
	}

	/// <summary>
	/// OpenDevice and CloseDevice are both keyed by device ID and app name. SaveUserSettings and
	/// LoadUserSettings each have a second overload that adds a UserMode.
	/// </summary>
	public interface ElriNiaManager
	{
		DeviceDescriptorList ListDevices();
		SelteLioDevice OpenDevice( int deviceID, string appName );
		void SynchronizeDevices();
		bool CloseDevice( int deviceID, string appName );
		bool MonitorDevice( int deviceID, RPBLFListener listener );
		DateTime ServerTime { get; }
		bool VoiceMailEnabled { get; set; }
		string VoiceMailPilot { get; set; }
		string BelnetiaAddress { get; set; }
		string BelnetiaPort { get; set; }
		bool BelnetiaVM { get; }
		string MailBoxDialTerminator { get; set; }
		string[] DialingRules { get; set; }
		string EmergencyNumber { get; set; }
		int DialPlanLength { get; set; }
		bool AllowDialCommas { get; set; }
		int InternalPagingZones { get; set; }
		int ExternalPagingZones { get; set; }
		int CombinedPagingZones { get; set; }
		bool UseBlindTransfer { get; set; }
		ForwardingMode[] ForwardModeList { get; set; }
		FeatureCode[] AllFeatureCodes { get; set; }
		NightServiceModes CurrentNightMode { get; }
		PhoneMask[] PhoneMasks { get; set; }
		BlfGroupList BlfGroups { get; set; }
		void UpdateBlfGroup( BlfGroup group );
		void RemoveBlfGroup( string groupID );
		void AddBlfGroup( BlfGroup group );
		void UpdateBlfInfo( DeviceDescriptorList blfList );
		void SetBlfLabel( string deviceName, string label );
		void SetBlfAllowed( string deviceName, bool enabled );
		CtiUserList Users { get; set; }
		void UpdateUser( CtiUser user );
		void RemoveUser( string userID );
		void AddUser( CtiUser user );
		CtiUser GetUser( string userID, LicenseMode mode );
		bool AttendantCanEdit { get; set; }
		bool AttendantCanEditPresence { get; set; }
		bool AllCanEdit { get; set; }
		void setupDialOptions( string number );
		void SaveSettings();
		void SaveUserSettings( string userName, string xmlData );
		string LoadUserSettings( string userName );
		void SaveUserSettings( string userName, UserMode mode, string xmlData );
		string LoadUserSettings( string userName, UserMode mode );
		void SendEventAck( EventSink sink );
	}
}
