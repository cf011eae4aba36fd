// The component interfaces that 078 RemoteObjectClass and 053 call and no interop file declares,
// written from those calls. Their IIDs are not in the sources, so they are plain interfaces; the
// coclass interfaces in BraraRix.Events.cs join them to their event interfaces.
namespace BraraRix
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Every ICygCmn method returns an int and hands values back only through out parameters.
	/// Strings cross as BSTRs in both directions, and most settings come as a Set and Get pair over
	/// the same values.
	/// </summary>
	public interface ICygCmn
	{
		int Initialize([In] int mode);
		int Shutdown();
		int SetNatUse([In] int useNatIs);
		int SetPhoneUiSpec([In] [MarshalAs(UnmanagedType.BStr)] string phoneUiType);
		int SetSystemMode([In] int systemMode);
		int GetSystemMode(out int systemMode);
		int SetLocalIpAddress([In] [MarshalAs(UnmanagedType.BStr)] string localIpAddress);
		/// <summary>
		/// Takes one address and two ports; the OnlyTapi variant names its second port differently,
		/// so the two pairs do not line up argument for argument.
		/// </summary>
		int SetServerInfo([In] [MarshalAs(UnmanagedType.BStr)] string ipAddress, [In] int sipPortNumber, [In] int ctiPortNumber);
		int GetServerInfo([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int sipPortNumber, out int ctiPortNumber);
		int SetServerInfoOnlyTapi([In] [MarshalAs(UnmanagedType.BStr)] string ipAddress, [In] int ctiPortNumber, [In] int termLicensePortNumber);
		int GetServerInfoOnlyTapi([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber);
		int SetE911DialogWording([In] [MarshalAs(UnmanagedType.BStr)] string mainDialogString, [In] [MarshalAs(UnmanagedType.BStr)] string moreInfoDialogString);
		int GetE911DialogWording([MarshalAs(UnmanagedType.BStr)] out string mainDialogString, [MarshalAs(UnmanagedType.BStr)] out string moreInfoDialogString);
		int GetLocalIpAddress([MarshalAs(UnmanagedType.BStr)] out string localIpAddress);
		/// <summary>
		/// Wave and ini paths are separate settings, each with its own Set and Get.
		/// </summary>
		int SetWaveFilePath([In] [MarshalAs(UnmanagedType.BStr)] string path);
		int SetIniFilePath([In] [MarshalAs(UnmanagedType.BStr)] string path);
		int GetWaveFilePath([MarshalAs(UnmanagedType.BStr)] out string path);
		int GetIniFilePath([MarshalAs(UnmanagedType.BStr)] out string path);
		int SetLicenseFree([In] int useLicenseFree, [In] [MarshalAs(UnmanagedType.BStr)] string password);
		/// <summary>
		/// Ports go in as a minport and maxport pair, and the matching Get returns the pair through
		/// two out parameters.
		/// </summary>
		int SetLocalSipRecvPort([In] int minport, [In] int maxport);
		int GetLocalSipRecvPort(out int minport, out int maxport);
		int SetLocalRtpRecvPort([In] int minport, [In] int maxport);
		int GetLocalRtpRecvPort(out int minport, out int maxport);
		int SetAudioOption([In] int audioOption);
		int GetAudioOption(out int audioOption);
	}

	/// <summary>
	/// StartRec hands out a recordingTrack through its out parameter, and StopRec, SuspendRec,
	/// ResumeRec and MakeRecordFile take that same int back to name the recording they act on.
	/// </summary>
	public interface ICygRecord
	{
		int SetLiveRecConfirmToneSwitch([In] int confirmSwitch);
		int GetLiveRecConfirmToneSwitch(out int confirmSwitch);
		int StartRec(out int recordingTrack);
		int StopRec([In] int recordingTrack);
		int SuspendRec([In] int recordingTrack);
		int PlayRecordFile([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.BStr)] string fileName);
		int StopRecordFile();
		int MakeRecordFile([In] int recordingTrack, [In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.BStr)] string name);
		int SetRecordType([In] int formatType);
		int GetRecordType(out int formatType);
		/// <summary>
		/// Set and Get carry the same three values in the same order: a file name and two ints.
		/// </summary>
		int SetLiveRecConfirmToneConfig([In] [MarshalAs(UnmanagedType.BStr)] string file, [In] int confirmCyclePlayType, [In] int confirmCycleInterval);
		int GetLiveRecConfirmToneConfig([MarshalAs(UnmanagedType.BStr)] out string file, out int confirmCyclePlayType, out int confirmCycleInterval);
		int PlayAnswerMessage([In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.BStr)] string fileName, [In] int playPatarnType);
		int StopAnswerMessage();
		int SetRecordSource([In] int type);
		int SetSoundCardInputForAda([In] int deviceId);
		int SetRecFilePlayOutput([In] int type);
		int SetSoundCardOutputForAda([In] int deviceId);
		int SetAnsMessageOutput([In] int type);
		/// <summary>
		/// Unlike ICygCmn, this interface's Initialize and Shutdown each take an int argument about
		/// the license, so calls written against one do not fit the other.
		/// </summary>
		int Initialize([In] int licenseDeActivateMode);
		int Shutdown([In] int licenseRelease);
		int ResumeRec([In] int recordingTrack);
	}

	/// <summary>
	/// StartSession returns a sessionId through an out parameter placed before its last
	/// in-parameter, portNumber. CloseSession, SendImMessage, AddMemberForIm and the share-item
	/// calls take that id back.
	/// </summary>
	public interface ICygLcsCollabo
	{
		int SetOfficeSmartTagNotifyConfig([In] int enableSmartTag);
		int LcInitialize([In] int licenseDeActivateMode);
		int LcClose([In] int licenseDeActivate);
		/// <summary>
		/// All five account values, the password included, go over as BSTR strings in one call.
		/// </summary>
		int SetLcsAccount([In] [MarshalAs(UnmanagedType.BStr)] string account, [In] [MarshalAs(UnmanagedType.BStr)] string password, [In] [MarshalAs(UnmanagedType.BStr)] string sipUri, [In] [MarshalAs(UnmanagedType.BStr)] string lcsIpAddress, [In] [MarshalAs(UnmanagedType.BStr)] string protocol);
		int LcsSignin();
		int LcsSignout();
		int StartSession([In] int sessionType, [In] [MarshalAs(UnmanagedType.BStr)] string destination, out int sessionId, [In] int portNumber);
		int AddOrRestoreShareItemToSession([In] int sessionId, [In] int sessionType);
		int AnswerForNewShareItem([In] int sessionId, [In] int answer);
		int CloseSession([In] int sessionId);
		int ModifyLcsPresence([In] int status);
		int AddLcsPresenceBuddy([In] [MarshalAs(UnmanagedType.BStr)] string addSipUri);
		int DeleteLcsPresenceBuddy([In] [MarshalAs(UnmanagedType.BStr)] string deleteSipUri);
		int SetLcsPresenceWatcherStatus([In] [MarshalAs(UnmanagedType.BStr)] string watcherSipUri, [In] int permission);
		int DeleteLcsPresenceWatcher([In] [MarshalAs(UnmanagedType.BStr)] string deleteSipUri);
		int SendImMessage([In] int sessionId, [In] [MarshalAs(UnmanagedType.BStr)] string message);
		int AddMemberForIm([In] int sessionId, [In] [MarshalAs(UnmanagedType.BStr)] string sipUri);
	}

	/// <summary>
	/// Buddy calls name an entry by a nickName and extensionNumber pair, so both strings are needed
	/// to add, delete or refresh one.
	/// </summary>
	public interface ICygPresence
	{
		int SetPresenceRealtimeUpdate([In] int setRealtimeUpdate);
		int GetPresenceUpdate([In] [MarshalAs(UnmanagedType.BStr)] string nickName, [In] [MarshalAs(UnmanagedType.BStr)] string extensionNumber);
		int AddToBuddyList([In] [MarshalAs(UnmanagedType.BStr)] string nickName, [In] [MarshalAs(UnmanagedType.BStr)] string extensionNumber);
		int DeleteBuddyList([In] [MarshalAs(UnmanagedType.BStr)] string nickName, [In] [MarshalAs(UnmanagedType.BStr)] string extensionNumber);
		int ChangeSubStatus([In] [MarshalAs(UnmanagedType.BStr)] string subStatus);
		int ChangeComment([In] [MarshalAs(UnmanagedType.BStr)] string comment);
	}

	/// <summary>
	/// Activate and DeActivate share one shape, a feature code and a second int, while the delete
	/// code comes back as a string out parameter.
	/// </summary>
	public interface ICygLicense
	{
		int LicenseInfoCheck();
		int Activate([In] int featureCode, [In] int activateNumber);
		int DeActivate([In] int featureCode, [In] int deActivateNumber);
		int GetLicenseDeleteCodeOnlyTapi([MarshalAs(UnmanagedType.BStr)] out string licenseDeleteCode);
	}

	public interface ICygDataConference
	{
		int Initialize([In] int selectedLanguage, [In] int licenseDeActivateMode);
		int Shutdown([In] int licenseRelease);
		/// <summary>
		/// The six address, port, extension and status values are objects marshalled as VARIANTs,
		/// so each can carry whatever COM type the server accepts. AddMember takes the same six,
		/// without xPos and yPos.
		/// </summary>
		int Open([In] [MarshalAs(UnmanagedType.Struct)] object myIpAddress, [In] [MarshalAs(UnmanagedType.Struct)] object mySignalingPort, [In] [MarshalAs(UnmanagedType.Struct)] object requestExtension, [In] [MarshalAs(UnmanagedType.Struct)] object requestIpAddress, [In] [MarshalAs(UnmanagedType.Struct)] object requestSignalingPort, [In] [MarshalAs(UnmanagedType.Struct)] object requestStatus, [In] int xPos, [In] int yPos);
		int Close();
		int ReplyToInvite([In] [MarshalAs(UnmanagedType.BStr)] string gId, [In] int answer);
		int AddMember([In] [MarshalAs(UnmanagedType.Struct)] object myIpAddress, [In] [MarshalAs(UnmanagedType.Struct)] object mySignalingPort, [In] [MarshalAs(UnmanagedType.Struct)] object requestExtension, [In] [MarshalAs(UnmanagedType.Struct)] object requestIpAddress, [In] [MarshalAs(UnmanagedType.Struct)] object requestSignalingPort, [In] [MarshalAs(UnmanagedType.Struct)] object requestStatus);
		int Leave();
		int GetMemberList();
		/// <summary>
		/// The user name is set and read as a BSTR pair; GetMyStatus returns its status as an int
		/// out parameter.
		/// </summary>
		int SetMyUserName([In] [MarshalAs(UnmanagedType.BStr)] string myUserName);
		int GetMyUserName([MarshalAs(UnmanagedType.BStr)] out string myUserName);
		int GetMyStatus(out int myStatus);
		int SetLanguagePath([In] [MarshalAs(UnmanagedType.BStr)] string languagePath);
		int SetHelpPath([In] [MarshalAs(UnmanagedType.BStr)] string helpPath);
	}
}
