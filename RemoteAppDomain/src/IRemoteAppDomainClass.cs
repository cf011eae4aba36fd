/*
 * Declares one contract made of two blocks. The first is a flat list of operations that return
 * void and report their outcome through a trailing out int rvResult. The second is a list of
 * Set...Event methods, each taking one delegate to be called back when a notification arrives.
 * Both blocks share group prefixes (CygCmn, TellaViaBasic, CygRecord, TellaViaExpand,
 * TellaViaExpSystemVm, TellaViaExpAcd, CygUsbDevCtrl, CygLcsCollabo, CygVideo, CygLicense,
 * CygPresence, CygDataConference), so each group's calls line up with its own notifications. Many
 * operations also hand back a requestId, and the event block declares result events with matching
 * stems, such as MakeCall beside OnMakeCallResultEvent. Being an interface, it enforces no call
 * order such as initialize before use and shutdown last; any such rule lives in the implementing
 * class.
 */
using RemoteObject;
using System.Windows.Forms;

namespace RemoteAppDomain
{
    /// <summary>
    /// Members return nothing directly, so every value reaches the caller through out parameters. A
    /// caller must supply a variable for each out parameter even when only one value is wanted. C#
    /// requires an implementation to assign each out parameter before returning normally, so a
    /// failed call still hands back some value for its other outs, and those values should be
    /// ignored unless rvResult reports success.
    /// </summary>
    public interface IRemoteAppDomainClass
    {
        /// <summary>
        /// Unlike the operations that follow, which end with out int rvResult, this takes no
        /// arguments and returns no status. A caller therefore learns nothing of success from it; a
        /// failure could only show up as an exception thrown by the implementation.
        /// </summary>
        void RemoteAppDomainClass();
        /// <summary>
        /// Opens the CygCmn group, and Shutdown below closes it. The int mode selects an
        /// initialization variant whose accepted values are fixed by the implementation, not by
        /// this signature. Nothing here prevents other CygCmn calls before this one or after
        /// Shutdown.
        /// </summary>
        void AppDomainCygCmnInitialize(int mode,out int rvResult);
        /// <summary>
        /// Counterpart to AppDomainCygCmnInitialize. It takes no input, so it cannot be aimed at
        /// one part of the setup; whatever it tears down is decided entirely by the implementation.
        /// </summary>
        void AppDomainCygCmnShutdown(out int rvResult);
        /// <summary>
        /// This group declares no matching getter for the string given here.
        /// AppDomainTellaViaBasicGetDeviceInfo later returns a phoneUiSpec, but as an int, so a
        /// round trip cannot be assumed to give back this same string.
        /// </summary>
        void AppDomainCygCmnSetPhoneUiSpec(string phoneUiType,out int rvResult);
        /// <summary>
        /// Flags across this interface are passed as int rather than bool, as here and in
        /// useLicenseFree, enableEncryption and setRealtimeUpdate. The signatures do not limit them
        /// to 0 and 1, so the meaning of any other value rests with the implementation.
        /// </summary>
        void AppDomainCygCmnSetNatUse(int useNatIs,out int rvResult);
        void AppDomainCygCmnSetSystemMode(int systemMode, out int rvResult);
        /// <summary>
        /// Reads back the value written by AppDomainCygCmnSetSystemMode. Because C# forces
        /// systemMode to be assigned even on failure, a caller should treat it as meaningful only
        /// when rvResult reports success.
        /// </summary>
        void AppDomainCygCmnGetSystemMode(out int systemMode,out int rvResult);
        /// <summary>
        /// The matching reader, AppDomainCygCmnGetLocalIpAddress, is declared further down rather
        /// than next to this setter. Declaration order in an interface carries no meaning for
        /// callers.
        /// </summary>
        void AppDomainCygCmnSetLocalIpAddress(string localIpAddress,out int rvResult);
        /// <summary>
        /// Takes the server address together with two separate port numbers in one call, so both
        /// ports are replaced at once. A caller that wants to change only one port must first read
        /// the other through AppDomainCygCmnGetServerInfo and pass it back unchanged.
        /// </summary>
        void AppDomainCygCmnSetServerInfo(string ipAddress, int sipPortNumber, int ctiPortNumber,out int rvResult);
        /// <summary>
        /// Returns the same three values, in the same order, as AppDomainCygCmnSetServerInfo takes
        /// them. A round trip therefore reads Set(ip, sip, cti) followed by Get(out ip, out sip,
        /// out cti).
        /// </summary>
        void AppDomainCygCmnGetServerInfo(out string ipAddress, out int sipPortNumber, out int ctiPortNumber,out int rvResult);
        /// <summary>
        /// Sets two strings together, and AppDomainCygCmnGetE911DialogWording returns them as a
        /// pair in the same order. The only other E911-related input in the interface is the
        /// showWarningE911 argument of AppDomainTellaViaBasicInitialize.
        /// </summary>
        void AppDomainCygCmnSetE911DialogWording(string mainDialogString,string moreInfoDialogString, out int rvResult);
        void AppDomainCygCmnGetE911DialogWording(out string mainDialogString, out string moreInfoDialogString, out int rvResult);
        void AppDomainCygCmnGetLocalIpAddress(out string localIpAddress, out int rvResult);
        /// <summary>
        /// The wave and ini paths each have a setter and a getter in this group. The string is
        /// passed through as given; the signature says nothing about whether it must already exist
        /// or end with a separator.
        /// </summary>
        void AppDomainCygCmnSetWaveFilePath(string path, out int rvResult);
        void AppDomainCygCmnSetIniFilePath(string path, out int rvResult);
        void AppDomainCygCmnGetWaveFilePath(out string path, out int rvResult);
        void AppDomainCygCmnGetIniFilePath(out string path, out int rvResult);
        /// <summary>
        /// Passes a flag and a password string together in one call, so the two cannot be set
        /// separately. No getter for either value is declared in this group.
        /// </summary>
        void AppDomainCygCmnSetLicenseFree(int useLicenseFree,string password, out int rvResult);
        /// <summary>
        /// A variant of AppDomainCygCmnSetServerInfo that drops the SIP port and adds
        /// termLicensePortNumber. Its getter, AppDomainCygCmnGetServerInfoOnlyTapi, mirrors this
        /// order. Whether the two setters share storage is up to the implementation.
        /// </summary>
        void AppDomainCygCmnSetServerInfoOnlyTapi(string ipAddress, int ctiPortNumber, int termLicensePortNumber,out int rvResult);
        void AppDomainCygCmnGetServerInfoOnlyTapi(out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber, out int rvResult);
        /// <summary>
        /// Takes a range as two separate ints; for example, minport 10000 and maxport 10010
        /// describe eleven ports. Nothing in the signature stops minport from exceeding maxport, so
        /// any such check belongs to the implementation. The RTP setter below follows the same
        /// shape.
        /// </summary>
        void AppDomainCygCmnSetLocalSipRecvPort(int minport, int maxport, out int rvResult);
        void AppDomainCygCmnGetLocalSipRecvPort(out int minport, out int maxport, out int rvResult);
        /// <summary>
        /// Same two-int range shape as AppDomainCygCmnSetLocalSipRecvPort, but for a separate
        /// setting with its own getter. Two ranges that overlap are not rejected by anything
        /// declared here.
        /// </summary>
        void AppDomainCygCmnSetLocalRtpRecvPort(int minport, int maxport, out int rvResult);
        void AppDomainCygCmnGetLocalRtpRecvPort(out int minport, out int maxport, out int rvResult);
        void AppDomainCygCmnSetAudioOption(int audioOption, out int rvResult);
        void AppDomainCygCmnGetAudioOption(out int audioOption, out int rvResult);
        /// <summary>
        /// Opens the TellaViaBasic group. Apart from rvResult, the only input is the
        /// showWarningE911 flag.
        /// </summary>
        void AppDomainTellaViaBasicInitialize(int showWarningE911,out int rvResult);
        /// <summary>
        /// One of the two login paths, the other being AppDomainTellaViaBasicLoginByCti. rvResult
        /// reports only on this call itself. The interface also declares separate login-complete
        /// and login-error events for the soft-phone path. A caller who wants those notifications
        /// is safest registering them before making this call.
        /// </summary>
        void AppDomainTellaViaBasicLoginBySoftPhone(string id,string password, string extensionNumber,string macAddress,out int rvResult);
        /// <summary>
        /// The CTI login takes a deviceName where the soft-phone login takes an extensionNumber,
        /// and the two declare separate complete and error events. A caller must register the
        /// events for the path it actually uses.
        /// </summary>
        void AppDomainTellaViaBasicLoginByCti(string deviceName, string id, string password, string macAddress,out int rvResult);
        /// <summary>
        /// Pairs by name with AppDomainTellaViaBasicOnLoginOverrideEvent, which is registered
        /// further down. The int overrideType selects the behavior.
        /// </summary>
        void AppDomainTellaViaBasicLoginOverride(int overrideType, out int rvResult);
        void AppDomainTellaViaBasicLogout(out int rvResult);
        /// <summary>
        /// Names both the number and the key. keyNumber is the same addressing used by the
        /// call-state and call-info queries below. The requestId returned here is distinct from
        /// rvResult, and AppDomainTellaViaBasicOnMakeCallResultEvent is the result event declared
        /// with the same stem.
        /// </summary>
        void AppDomainTellaViaBasicMakeCall(string dialNumber, int keyNumber,out int requestId,out int rvResult);
        /// <summary>
        /// Differs from AppDomainTellaViaBasicMakeCall only in having no keyNumber, so which call
        /// the digits go to is decided by the implementation rather than by the caller.
        /// </summary>
        void AppDomainTellaViaBasicDial(string dialNumber, out int requestId, out int rvResult);
        void AppDomainTellaViaBasicDrop(int keyNumber,out int requestId, out int rvResult);
        /// <summary>
        /// Hold takes no keyNumber while Unhold below does. The call put on hold is therefore
        /// chosen by the implementation, but the caller must name the one to resume.
        /// </summary>
        void AppDomainTellaViaBasicHold(out int requestId,out int rvResult);
        void AppDomainTellaViaBasicUnhold(int keyNumber,out int requestId, out int rvResult);
        void AppDomainTellaViaBasicAnswer(int keyNumber,out int requestId,out int rvResult);
        /// <summary>
        /// Takes the key of the call to transfer. Its partner,
        /// AppDomainTellaViaBasicCompleteTransfer, carries no key, so the link between the two
        /// steps rests on state the implementation keeps between calls.
        /// </summary>
        void AppDomainTellaViaBasicSetupTransfer(int keyNumber,out int requestId, out int rvResult);
        /// <summary>
        /// Carries only a transferMode and no key or number. It can act only on a transfer already
        /// started through AppDomainTellaViaBasicSetupTransfer, whose state the implementation must
        /// still hold.
        /// </summary>
        void AppDomainTellaViaBasicCompleteTransfer(int transferMode,out int requestId, out int rvResult);
        /// <summary>
        /// Takes a destination number together with the same transferMode argument used by
        /// AppDomainTellaViaBasicCompleteTransfer, and reports through its own result event.
        /// </summary>
        void AppDomainTellaViaBasicRedirect(string number, int transferMode,out int requestId, out int rvResult);
        void AppDomainTellaViaBasicSwapHold(out int requestId, out int rvResult);
        /// <summary>
        /// The first of a two-step pair with AppDomainTellaViaBasicAddToConference, which takes no
        /// key. The key chosen here is the only call selection in that sequence.
        /// </summary>
        void AppDomainTellaViaBasicPrepareAddToConference(int keyNumber,out int requestId, out int rvResult);
        void AppDomainTellaViaBasicAddToConference(out int requestId, out int rvResult);
        void AppDomainTellaViaBasicSetupConference(int keyNumber, out int requestId, out int rvResult);
        /// <summary>
        /// A single-step alternative to the SetupTransfer and CompleteTransfer pair. It takes the
        /// destination number directly and no keyNumber.
        /// </summary>
        void AppDomainTellaViaBasicBlindTransfer(string number, out int requestId, out int rvResult);
        /// <summary>
        /// numEntries travels beside three object-typed values, so the compiler cannot check their
        /// element types or that they agree with numEntries. Any mismatch surfaces only inside the
        /// implementation, at run time. numRingsNoAnswer is also the last value returned by
        /// AppDomainTellaViaBasicGetForwardInfo.
        /// </summary>
        void AppDomainTellaViaBasicForward(int numEntries, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer, out int requestId, out int rvResult);
        /// <summary>
        /// Park and Unpark take the same int parkNumber. The value passed to Unpark is the one used
        /// when parking, and each call has its own result event.
        /// </summary>
        void AppDomainTellaViaBasicPark(int parkNumber, out int requestId, out int rvResult);
        void AppDomainTellaViaBasicUnpark(int parkNumber, out int requestId, out int rvResult);
        /// <summary>
        /// Takes both a number and a groupNumber as strings. Either may be the one that matters for
        /// a given pickup; the signature does not say which may be left empty.
        /// </summary>
        void AppDomainTellaViaBasicPickup(string number, string groupNumber, out int requestId, out int rvResult);
        void AppDomainTellaViaBasicSecureCall(out int requestId, out int rvResult);
        /// <summary>
        /// completionId comes back as an out value and is exactly what
        /// AppDomainTellaViaBasicUncompleteCall takes as input. A caller who may need to undo the
        /// completion must keep it.
        /// </summary>
        void AppDomainTellaViaBasicCompleteCall(int completionMode, out int completionId, out int requestId, out int rvResult);
        void AppDomainTellaViaBasicUncompleteCall(int completionId, out int requestId, out int rvResult);
        /// <summary>
        /// Returns seven values plus rvResult in one call. totalPkey, totalLineKey and totalDssKey
        /// come back as plain counts, with no mapping to keyNumber values stated here.
        /// </summary>
        void AppDomainTellaViaBasicGetDeviceInfo(out string deviceName, out string deviceExtName, out int phoneModel, out int phoneUiSpec,out int totalPkey, out int totalLineKey, out int totalDssKey, out int rvResult);
        /// <summary>
        /// The call-state query and the GetCallInfoState queries below are all addressed by the
        /// same (keyNumber, callKind) pair. A caller therefore needs both values to reach a single
        /// call.
        /// </summary>
        void AppDomainTellaViaBasicGetCallState(int keyNumber, int callKind, out int callState, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateBearerMode(int keyNumber, int callKind, out int bearerMode, out int rvResult);
        /// <summary>
        /// The identity queries (CalledId, CallerId, RedirectingId, ConnectedId, RedirectionId)
        /// share one shape: an id string, an int flags value and a display name. Each also has a
        /// matching OnCallInfoState event setter further down.
        /// </summary>
        void AppDomainTellaViaBasicGetCallInfoStateCalledId(int keyNumber, int callKind, out string calledId, out int calledIdFlags, out string calledName, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateCallerId(int keyNumber, int callKind, out string callerId, out int callerIdFlags, out string callerName, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateRedirectingId(int keyNumber, int callKind, out string redirectingId, out int redirectingIdFlags, out string redirectingName, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateOrigin(int keyNumber, int callKind, out int origin, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateReason(int keyNumber, int callKind, out int reason, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateConnectedId(int keyNumber, int callKind, out string connectedId, out int connectedIdFlags, out string connectedName, out int rvResult);
        void AppDomainTellaViaBasicGetCallInfoStateTrunk(int keyNumber, int callKind, out int trunkNo, out int rvResult);
        /// <summary>
        /// Takes a number, a type and a keyNumber. It is declared between the call-info queries but
        /// reports through its own result event, AppDomainTellaViaBasicOnBreakInResultEvent.
        /// </summary>
        void AppDomainTellaViaBasicBreakIn(string number, int type, int keyNumber, out int requestId, out int rvResult);
        /// <summary>
        /// Distinct from AppDomainTellaViaBasicGetCallInfoStateRedirectingId despite the similar
        /// name. Both exist and each has its own event setter, so a change to one leaves the other
        /// untouched.
        /// </summary>
        void AppDomainTellaViaBasicGetCallInfoStateRedirectionId(int keyNumber, int callKind, out string redirectionId, out int redirectionIdFlags, out string redirectionName, out int rvResult);
        void AppDomainTellaViaBasicSetLoginOption(int loginOptionCode, out int rvResult);
        /// <summary>
        /// Returns a pageNumber. The name is used as it stands, and it matches the event setter
        /// AppDomainTellaViaBasicDoOnDisplayPageDesilessEvent.
        /// </summary>
        void AppDomainTellaViaBasicGetDisplayPageDesiless(out int pageNumber, out int rvResult);
        /// <summary>
        /// Returns the forwarding setup flattened into outs: dndSet, then an internal and external
        /// address for each of unconditional, busy, no-answer and dual-ring, then numRingsNoAnswer.
        /// That makes ten values before rvResult, and callers must pass them in exactly this order.
        /// </summary>
        void AppDomainTellaViaBasicGetForwardInfo(out int dndSet, out string addressOfUncondInternal, out string addressOfUncondExternal, out string addressOfBusyInternal, out string addressOfBusyExternal, out string addressOfNoAnswInternal, out string addressOfNoAnswExternal, out string addressOfDualRingInternal, out string addressOfDualRingExternal, out int numRingsNoAnswer, out int rvResult);
        /// <summary>
        /// Takes a hookState to apply. The query below,
        /// AppDomainTellaViaBasicGetPhoneOperateHookAvailability, returns hookAvailability, which a
        /// caller can read before choosing a state to send.
        /// </summary>
        void AppDomainTellaViaBasicPhoneOperateHook(int hookState, out int rvResult);
        void AppDomainTellaViaBasicGetPhoneOperateHookAvailability(out int hookAvailability, out int rvResult);
        /// <summary>
        /// Describes a key press through three ints: keyKind, keyNumber and buttonStatus. Unlike
        /// the call-control methods it returns no requestId.
        /// </summary>
        void AppDomainTellaViaBasicPhoneOperateKey(int keyKind, int keyNumber, int buttonStatus, out int rvResult);
        /// <summary>
        /// Returns origin, trunkNo and callerId in one call. The event side has
        /// AppDomainTellaViaBasicOnIncomingCallEvent.
        /// </summary>
        void AppDomainTellaViaBasicGetStateIncomingCall(out int origin, out int trunkNo, out string callerId, out int rvResult);
        void AppDomainTellaViaBasicGetSipRegistExtensionNumber(out string extensionNumber, out int rvResult);
        /// <summary>
        /// Opens the CygRecord group. AppDomainCygRecordInitialize and AppDomainCygRecordShutdown
        /// for this group are declared near its end rather than first.
        /// </summary>
        void AppDomainCygRecordSetLiveRecConfirmToneSwitch(int confirmSwitch, out int rvResult);
        void AppDomainCygRecordGetLiveRecConfirmToneSwitch(out int confirmSwitch, out int rvResult);
        /// <summary>
        /// Hands out a recordingTrack. That same value is taken back by StopRec, SuspendRec,
        /// ResumeRec and MakeRecordFile, so a caller must keep it for the whole life of the
        /// recording.
        /// </summary>
        void AppDomainCygRecordStartRec(out int recordingTrack, out int rvResult);
        void AppDomainCygRecordStopRec(int recordingTrack, out int rvResult);
        void AppDomainCygRecordSuspendRec(int recordingTrack, out int rvResult);
        /// <summary>
        /// Takes a path and a fileName as separate strings. AppDomainCygRecordStopRecordFile takes
        /// no argument, so it cannot tell two playbacks apart.
        /// </summary>
        void AppDomainCygRecordPlayRecordFile(string path, string fileName, out int rvResult);
        void AppDomainCygRecordStopRecordFile(out int rvResult);
        /// <summary>
        /// Combines a recordingTrack from AppDomainCygRecordStartRec with a target path and name.
        /// The resulting file name is read back through AppDomainCygRecordGetRecordFile, and a
        /// separate setter registers the OnFileMakedEvent.
        /// </summary>
        void AppDomainCygRecordMakeRecordFile(int recordingTrack, string path, string name, out int rvResult);
        void AppDomainCygRecordGetRecordFile(out string file, out int rvResult);
        void AppDomainCygRecordSetRecordType(int formatType, out int rvResult);
        void AppDomainCygRecordGetRecordType(out int formatType, out int rvResult);
        /// <summary>
        /// Sets a file together with two ints for play type and interval, and the matching getter
        /// returns the same three values in the same order. The interval's unit is not given by the
        /// signature.
        /// </summary>
        void AppDomainCygRecordSetLiveRecConfirmToneConfig(string file, int confirmCyclePlayType, int confirmCycleInterval, out int rvResult);
        void AppDomainCygRecordGetLiveRecConfirmToneConfig(out string file, out int confirmCyclePlayType, out int confirmCycleInterval, out int rvResult);
        /// <summary>
        /// Takes the name playPatarnType as it stands. AppDomainCygRecordStopAnswerMessage, like
        /// AppDomainCygRecordStopRecordFile, takes no argument.
        /// </summary>
        void AppDomainCygRecordPlayAnswerMessage(string path, string fileName,int playPatarnType, out int rvResult);
        void AppDomainCygRecordStopAnswerMessage(out int rvResult);
        /// <summary>
        /// The source and output setters in this stretch come in pairs. A type selector goes to
        /// SetRecordSource, SetRecFilePlayOutput and SetAnsMessageOutput, while a sound-card
        /// deviceId goes to the two ForAda setters.
        /// </summary>
        void AppDomainCygRecordSetRecordSource(int type,out int rvResult);
        void AppDomainCygRecordSetSoundCardInputForAda(int deviceId, out int rvResult);
        void AppDomainCygRecordSetRecFilePlayOutput(int type,out int rvResult);
        void AppDomainCygRecordSetSoundCardOutputForAda(int deviceId, out int rvResult);
        void AppDomainCygRecordSetAnsMessageOutput(int type, out int rvResult);
        /// <summary>
        /// licenseDeActivateMode also appears on the initializers of CygLcsCollabo, CygVideo and
        /// CygDataConference. Each of those groups is likewise closed by a call taking a
        /// licenseRelease or licenseDeActivate int.
        /// </summary>
        void AppDomainCygRecordInitialize(int licenseDeActivateMode,out int rvResult);
        void AppDomainCygRecordShutdown(int licenseRelease, out int rvResult);
        /// <summary>
        /// Takes the same recordingTrack value as AppDomainCygRecordSuspendRec, and is declared
        /// apart from it at the end of the group.
        /// </summary>
        void AppDomainCygRecordResumeRec(int recordingTrack, out int rvResult);
        /// <summary>
        /// Opens the TellaViaExpand group. It returns a requestId, and
        /// AppDomainTellaViaExpandOnResetTerminalResultEvent is the result event with the same
        /// stem.
        /// </summary>
        void AppDomainTellaViaExpandResetTerminal(out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneGetDisplay(out string displayChar, out int rvResult);
        /// <summary>
        /// Returns three object-typed values, while AppDomainTellaViaExpandPhoneSetButtonInfo takes
        /// an int and two strings. Callers must therefore cast what comes back and cannot assume it
        /// has the setter's shape.
        /// </summary>
        void AppDomainTellaViaExpandPhoneGetButtonInfo(out object keyNumber, out object functionNumber, out object exData, out int rvResult);
        void AppDomainTellaViaExpandPhoneGetHookSwitch(out int hookSwitchDev, out int hookSwitchMode, out int rvResult);
        void AppDomainTellaViaExpandPhoneGetLamp(int keyNumber, out int lightPattern, out int color, out int rvResult);
        void AppDomainTellaViaExpandPhoneGetRing(out int ringMode, out int ringVolume, out int rvResult);
        /// <summary>
        /// The volume reader is addressed by hookSwitchDev, the same selector taken by
        /// AppDomainTellaViaExpandPhoneSetVolume.
        /// </summary>
        void AppDomainTellaViaExpandPhoneGetVolume(int hookSwitchDev, out int volume, out int rvResult);
        /// <summary>
        /// The Phone setters from here through AppDomainTellaViaExpandPhoneSetVolume each return a
        /// requestId. Each also has a ...ResultEvent setter of the same stem declared in the event
        /// block.
        /// </summary>
        void AppDomainTellaViaExpandPhoneButtonControl(int keyNumber, int buttonState, out int requestId, out int rvResult);
        /// <summary>
        /// row and column are passed as two ints beside the text. The signature does not bound
        /// either value.
        /// </summary>
        void AppDomainTellaViaExpandPhoneSetDisplay(int row, int column, string data, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneSetButtonInfo(int keyNumber, string functionNumber, string exData, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneSetHookSwitch(int hookSwitchDev, int hookSwitch, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneSetLamp(int keyNumber, int lightPattern, int color, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneSetRing(int ringMode, int ringVolume, int ringType, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneSetVolume(int hookSwitchDev, int volume, out int requestId, out int rvResult);
        /// <summary>
        /// Differs from AppDomainTellaViaExpandPhoneSetVolume: it is addressed by an item rather
        /// than a hookSwitchDev, and it returns no requestId, so it has no declared result event.
        /// </summary>
        void AppDomainTellaViaExpandSetVolume(int item, int volume, out int rvResult);
        void AppDomainTellaViaExpandGetVolume(int item, out int volume, out int rvResult);
        /// <summary>
        /// enableEncryption is the configured flag. AppDomainTellaViaExpandGetRtpEncryptionStatus
        /// returns a separate status and has its own event, so the two should not be read as the
        /// same value.
        /// </summary>
        void AppDomainTellaViaExpandSetEncryption(int enableEncryption, out int rvResult);
        void AppDomainTellaViaExpandGetEncryption(out int enableEncryption, out int rvResult);
        void AppDomainTellaViaExpandSetRtpReciveAlarmConfig(string file, out int rvResult);
        void AppDomainTellaViaExpandGetRtpReciveAlarmConfig(out string file, out int rvResult);
        /// <summary>
        /// The Info and Auto forms take only save and get directories. The Manual form below also
        /// takes the server address, login id, password and file list explicitly. All three share
        /// AppDomainTellaViaExpandOnFtpEventEvent on the event side.
        /// </summary>
        void AppDomainTellaViaExpandGetFtpFilesInfo(string saveDirectory, string getDirectory, out int rvResult);
        void AppDomainTellaViaExpandGetFtpFilesAuto(string saveDirectory, string getDirectory, out int rvResult);
        void AppDomainTellaViaExpandGetFtpFilesManual(string ftpServerAddress, string loginId, string loginPassword,string saveDirectory, string getDirectory, string getFileList, out int rvResult);
        /// <summary>
        /// Returns only rvResult and no list. The only declared route for the data is
        /// AppDomainTellaViaExpandOnCallingPartyListEvent, and the two term-info queries below
        /// likewise rely on OnTermInfoListEvent and OnTermInfoEvent.
        /// </summary>
        void AppDomainTellaViaExpandGetCallingPartyList(out int rvResult);
        void AppDomainTellaViaExpandGetTermInfoListByNickName(string nickName, out int rvResult);
        void AppDomainTellaViaExpandGetTermInfoByExtensionNumber(string extensionNumber, out int rvResult);
        /// <summary>
        /// The name GetMassageWaiting is used as it stands. It returns messageWaitLamp directly,
        /// and the event side declares OnMessageWaitingEvent.
        /// </summary>
        void AppDomainTellaViaExpandGetMassageWaiting(out int messageWaitLamp, out int rvResult);
        /// <summary>
        /// Takes three ints, and AppDomainTellaViaExpandPhoneGetStatusMessages returns the same
        /// three in the same order. Only the setter returns a requestId.
        /// </summary>
        void AppDomainTellaViaExpandPhoneSetStatusMessages(int phoneStates, int buttonModes, int buttonStates, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandPhoneGetStatusMessages(out int phoneStates, out int buttonModes, out int buttonStates, out int rvResult);
        void AppDomainTellaViaExpandPhoneDisplayControl(int mode, int row, out int requestId, out int rvResult);
        /// <summary>
        /// keyNumber arrives as object next to a numEntries count. As with
        /// AppDomainTellaViaBasicForward, agreement between the two is not checked by the compiler.
        /// </summary>
        void AppDomainTellaViaExpandPhoneLampControl(int mode, int numEntries, object keyNumber, out int requestId, out int rvResult);
        void AppDomainTellaViaExpandGetRtpEncryptionStatus(out int status, out int rvResult);
        /// <summary>
        /// Install and Uninstall come as pairs for console and option PKeys. The uninstall calls
        /// take no keyType, so they cannot target one kind of key.
        /// </summary>
        void AppDomainTellaViaExpandInstallConsolePKey(int keyType, out int rvResult);
        void AppDomainTellaViaExpandUninstallConsolePKey(out int rvResult);
        void AppDomainTellaViaExpandInstallOptionPKey(int keyType, out int rvResult);
        void AppDomainTellaViaExpandUninstallOptionPKey(out int rvResult);
        void AppDomainTellaViaExpandSetTalkMode(int talkMode, out int rvResult);
        /// <summary>
        /// Returns no date or time itself, only rvResult. The value is delivered through
        /// AppDomainTellaViaExpandOnSystemDateTimeEvent.
        /// </summary>
        void AppDomainTellaViaExpandGetSystemDateTime(out int rvResult);
        /// <summary>
        /// Opens the TellaViaExpSystemVm group, with AppDomainTellaViaExpSystemVmShutdownVm as its
        /// counterpart. Every method in this group returns a requestId. Unlike TellaViaBasic, which
        /// has a result event per operation, the group declares a single OnResultEvent, so
        /// requestId is the only value here that can tell one request's result from another's.
        /// </summary>
        void AppDomainTellaViaExpSystemVmInitializeVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetEventVmBox(string boxNo, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmGetVmBoxCounts(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmGetVmBoxLists(int type, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmShutdownVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmStartCallRecordingVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetCallRecordingVmBox(string boxNo, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmStopCallRecordingVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmPauseVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmRestartVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmCancelVm(out int requestId, out int rvResult);
        /// <summary>
        /// Open and SetVmBox both take a boxNo and password pair.
        /// AppDomainTellaViaExpSystemVmCloseVm takes neither, so it acts on whatever box the
        /// implementation currently holds open.
        /// </summary>
        void AppDomainTellaViaExpSystemVmOpenVm(string boxNo, string password, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetVmBox(string boxNo, string password, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmCloseVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmGetVmMessageCounts(out int requestId,out int rvResult);
        /// <summary>
        /// The message operations from here on are addressed by an int messageNo. The counts and
        /// lists arrive through the VmMessageCounts and VmMessageInfo events rather than through
        /// outs.
        /// </summary>
        void AppDomainTellaViaExpSystemVmGetVmMessageLists(int messageNo,out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmStartMessageRecordingVm(int type, string boxNo, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmStopMessageRecordingVm(out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmPlayVmMessage(int messageNo,out int requestId, out int rvResult);
        /// <summary>
        /// Fast-forward and rewind each take a step count and no messageNo. They act on the message
        /// started by AppDomainTellaViaExpSystemVmPlayVmMessage.
        /// </summary>
        void AppDomainTellaViaExpSystemVmPlayVmMessageFastForward(int step,out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmPlayVmMessageRewind(int step, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmDeleteVmMessage(int messageNo, out int requestId, out int rvResult);
        /// <summary>
        /// Moves a message, identified by messageNo, to another box named by the boxNo string.
        /// </summary>
        void AppDomainTellaViaExpSystemVmTransferVmMessage(int messageNo, string boxNo, out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmAddCommentToCallRecordingVm( out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetSaveVmMessage(int messageNo,out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetNewVmMessage(int messageNo,out int requestId, out int rvResult);
        void AppDomainTellaViaExpSystemVmSetActiveGreetingVm(int greetingNo,out int requestId, out int rvResult);
        /// <summary>
        /// Opens the TellaViaExpAcd group. It takes loginId and aicCode strings and returns a
        /// requestId. Agent state changes are reported through six separate AgentState event
        /// setters rather than through a return value.
        /// </summary>
        void AppDomainTellaViaExpAcdLoginAcd(string loginId, string aicCode, out int requestId, out int rvResult);
        void AppDomainTellaViaExpAcdLogoutAcd(out int requestId, out int rvResult);
        void AppDomainTellaViaExpAcdSetAcdStatus(int state, out int requestId, out int rvResult);
        void AppDomainTellaViaExpAcdAcdEmergencyCall(int controlMode, string information, out int requestId, out int rvResult);
        void AppDomainTellaViaExpAcdAcdMonitor(string number, out int requestId, out int rvResult);
        /// <summary>
        /// Returns only rvResult. The status itself would reach the caller through the AgentState
        /// events, the only ACD status route declared.
        /// </summary>
        void AppDomainTellaViaExpAcdGetAcdStatus(out int rvResult);
        void AppDomainTellaViaExpAcdInitializeAcd(out int rvResult);
        /// <summary>
        /// Selection takes a single int deviceId. The list below returns ids and names as two
        /// separate object values, with no declared type tying each id to its name, so any
        /// alignment by index is up to the implementation.
        /// </summary>
        void AppDomainCygUsbDevCtrlSelectAudioDevice(int deviceId, out int rvResult);
        void AppDomainCygUsbDevCtrlGetAudioDeviceList(out object deviceId, out object deviceName, out int rvResult);
        void AppDomainCygUsbDevCtrlSelectSpecialAudioDevice(int deviceId, out int rvResult);
        void AppDomainCygUsbDevCtrlGetSpecialAudioDeviceList(out object deviceId, out object deviceName, out int rvResult);
        /// <summary>
        /// Sets the configuration as one object and reads it back the same way. Its structure is
        /// not constrained at compile time.
        /// </summary>
        void AppDomainCygUsbDevCtrlSetSpecialAudioDeviceConfig(object configList, out int rvResult);
        void AppDomainCygUsbDevCtrlGetSpecialAudioDeviceConfig(out object configList, out int rvResult);
        void AppDomainCygLcsCollaboSetOfficeSmartTagNotifyConfig(int enableSmartTag, out int rvResult);
        /// <summary>
        /// Opens the CygLcsCollabo group, which LcClose ends. AppDomainCygLcsCollaboSetLcsAccount
        /// supplies the account details that Signin, taking no arguments, then acts on.
        /// </summary>
        void AppDomainCygLcsCollaboLcInitialize(int licenseDeActivateMode,out int rvResult);
        void AppDomainCygLcsCollaboLcClose(int licenseDeActivate, out int rvResult);
        void AppDomainCygLcsCollaboSetLcsAccount(string account, string password, string sipUri, string lcsIpAddress, string protocol, out int rvResult);
        void AppDomainCygLcsCollaboLcsSignin(out int rvResult);
        void AppDomainCygLcsCollaboLcsSignout(out int rvResult);
        /// <summary>
        /// The out sessionId comes before the input portNumber, so positional callers must follow
        /// this exact order. The sessionId returned is what AddOrRestoreShareItemToSession,
        /// AnswerForNewShareItem, CloseSession, SendImMessage and AddMemberForIm take.
        /// </summary>
        void AppDomainCygLcsCollaboStartSession(int sessionType, string destination, out int sessionId, int portNumber, out int rvResult);
        void AppDomainCygLcsCollaboAddOrRestoreShareItemToSession(int sessionId, int sessionType, out int rvResult);
        void AppDomainCygLcsCollaboAnswerForNewShareItem(int sessionId, int answer, out int rvResult);
        void AppDomainCygLcsCollaboCloseSession(int sessionId, out int rvResult);
        /// <summary>
        /// Presence in this group is addressed by SIP URI strings: buddies are added and deleted,
        /// and watchers are given a permission or deleted. Changes come back through the
        /// LcsPresence events.
        /// </summary>
        void AppDomainCygLcsCollaboModifyLcsPresence(int status, out int rvResult);
        void AppDomainCygLcsCollaboAddLcsPresenceBuddy(string addSipUri, out int rvResult);
        void AppDomainCygLcsCollaboDeleteLcsPresenceBuddy(string deleteSipUri, out int rvResult);
        void AppDomainCygLcsCollaboSetLcsPresenceWatcherStatus(string watcherSipUri, int permission, out int rvResult);
        void AppDomainCygLcsCollaboDeleteLcsPresenceWatcher(string deleteSipUri, out int rvResult);
        void AppDomainCygLcsCollaboSendImMessage(int sessionId, string message, out int rvResult);
        void AppDomainCygLcsCollaboAddMemberForIm(int sessionId, string sipUri, out int rvResult);
        /// <summary>
        /// Opens the CygVideo group, closed by AppDomainCygVideoShutdownVideo. Window placement is
        /// passed as a handle, width and height, all as int.
        /// </summary>
        void AppDomainCygVideoInitializeVideo(int licenseDeActivateMode, out int rvResult);
        void AppDomainCygVideoShutdownVideo(int licenseRelease, out int rvResult);
        /// <summary>
        /// Returns a string myVideoHandle. EndMyVideo, GetMyVideoShowSetting and
        /// SetMyVideoShowSetting take that same string back, so the caller must keep it.
        /// </summary>
        void AppDomainCygVideoStartMyVideo(int showWindowHandle, int showWindowWidth, int showWindowHeight,out string myVideoHandle, out int rvResult);
        void AppDomainCygVideoEndMyVideo(string myVideoHandle, out int rvResult);
        void AppDomainCygVideoGetMyVideoList(out object myVideoHandleList, out int rvResult);
        void AppDomainCygVideoEndVideoSession(string conferenceHandle, out int rvResult);
        /// <summary>
        /// Returns a conferenceHandle string that the session calls below take as their key. For
        /// the answering side, AppDomainCygVideoAnswerStartVideoSessionRequest takes a
        /// conferenceHandle together with its own window placement.
        /// </summary>
        void AppDomainCygVideoStartVideoSessionRequest(string myIpAddress, int mySignalingPortNumber, string requestIpAddress, int requestSignalingPortNumber, int showWindowHandle, int showWindowWidth, int showWindowHeight, out string conferenceHandle, out int rvResult);
        void AppDomainCygVideoAnswerStartVideoSessionRequest(string conferenceHandle, int answerParticipant, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult);
        void AppDomainCygVideoSendVideoOn(string conferenceHandle, out int rvResult);
        void AppDomainCygVideoSendVideoOff(string conferenceHandle, out int rvResult);
        void AppDomainCygVideoGetVideoSendingState(string conferenceHandle, out int videoSendingState, out int rvResult);
        /// <summary>
        /// Returns handles and states as two separate object values. Pairing a handle with its
        /// state depends on the shape the implementation gives them.
        /// </summary>
        void AppDomainCygVideoGetVideoSessionList(out object videoConferenceHandleList, out object videoConferenceStateList, out int rvResult);
        void AppDomainCygVideoGetVideoSessionState(string conferenceHandle, out int videoConferenceState, out int rvResult);
        void AppDomainCygVideoGetVideoSessionPartnerInformation(string conferenceHandle, out string partnerNickname, out int partnerTerminal, out string partnerExtension, out string partnerIpAddress, out int rvResult);
        void AppDomainCygVideoGetMyVideoMirrorSetting(out int mirrorShowSetting, out int rvResult);
        void AppDomainCygVideoSetMyVideoMirrorSetting(int mirrorShowSetting, out int rvResult);
        void AppDomainCygVideoGetMyVideoPauseStatus(out int pauseStatus, out int rvResult);
        /// <summary>
        /// pauseStatus is both this method's input and the value
        /// AppDomainCygVideoGetMyVideoPauseStatus returns, so the two form a set and read pair.
        /// </summary>
        void AppDomainCygVideoPauseMyVideo(int pauseStatus, out int rvResult);
        void AppDomainCygVideoGetVideoSessionShowSetting(string conferenceHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight, out int rvResult);
        void AppDomainCygVideoSetVideoSessionShowSetting(string conferenceHandle, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult);
        void AppDomainCygVideoGetMyVideoShowSetting(string myVideoHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight, out int rvResult);
        void AppDomainCygVideoSetMyVideoShowSetting(string myVideoHandle, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult);
        void AppDomainCygVideoGetSendVideoRateSetting(out int frameRate, out int bitRate,out int rvResult);
        void AppDomainCygVideoSetSendVideoRateSetting(int frameRate, int bitRate, out int rvResult);
        void AppDomainCygVideoGetUseVideoCaptureDevice(out string videoCaptureDeviceName, out int rvResult);
        void AppDomainCygVideoSetUseVideoCaptureDevice(string videoCaptureDeviceName, out int rvResult);
        void AppDomainCygVideoGetVideoCaptureDeviceList(out object videoCaptureDeviceName, out int rvResult);
        void AppDomainCygVideoGetMemberInfoRelayInitialSetting(out int relayMode, out int rvResult);
        void AppDomainCygVideoSetMemberInfoRelayInitialSetting(int relayMode, out int rvResult);
        /// <summary>
        /// The conference handle parameter is named conferenceHandleint in both this method and the
        /// Change form below, though it is a string.
        /// </summary>
        void AppDomainCygVideoGetMemberInfoRelay(string conferenceHandleint, out int relayMode, out int rvResult);
        void AppDomainCygVideoChangeMemberInfoRelay(string conferenceHandleint, int relayMode, out int rvResult);
        /// <summary>
        /// Returns six parallel object values (handles, nicknames, terminals, extensions, addresses
        /// and ports). Their agreement is unchecked by the compiler, and updates are announced by
        /// AppDomainCygVideoOnUpdateIndirectVideoMemberListEvent.
        /// </summary>
        void AppDomainCygVideoGetIndirectVideoMemberList(out object videoClientHandleList, out object nicknameList, out object terminalList, out object extensionList, out object ipAddressList, out object signalingPortNumberList,out int rvResult);
        void AppDomainCygLicenseLicenseInfoCheck(out int rvResult);
        /// <summary>
        /// Activate and DeActivate take a featureCode with a count. Outcomes are also reported
        /// through the CygLicense activate, deactivate and forced-deactivate events.
        /// </summary>
        void AppDomainCygLicenseActivate(int featureCode, int activateNumber, out int rvResult);
        void AppDomainCygLicenseDeActivate(int featureCode, int deActivateNumber, out int rvResult);
        void AppDomainCygLicenseGetLicenseDeleteCodeOnlyTapi(out string licenseDeleteCode, out int rvResult);
        /// <summary>
        /// Opens the CygPresence group. The buddy calls take both a nickName and an
        /// extensionNumber, and responses come back through the PresenceUpDateResponce and
        /// PresenceResponce events.
        /// </summary>
        void AppDomainCygPresenceSetPresenceRealtimeUpdate(int setRealtimeUpdate, out int rvResult);
        void AppDomainCygPresenceGetPresenceUpdate(string nickName, string extensionNumber, out int rvResult);
        void AppDomainCygPresenceAddToBuddyList(string nickName, string extensionNumber, out int rvResult);
        void AppDomainCygPresenceDeleteBuddyList(string nickName, string extensionNumber, out int rvResult);
        void AppDomainCygPresenceChangeSubStatus(string subStatus, out int rvResult);
        void AppDomainCygPresenceChangeComment(string comment, out int rvResult);
        /// <summary>
        /// Opens the CygDataConference group, which takes a selectedLanguage as well as the
        /// licenseDeActivateMode shared with the other initializers.
        /// </summary>
        void AppDomainCygDataConferenceInitialize(int selectedLanguage, int licenseDeActivateMode, out int rvResult);
        void AppDomainCygDataConferenceShutdown(int licenseRelease, out int rvResult);
        /// <summary>
        /// Takes six object-typed values describing the parties, plus xPos and yPos.
        /// AppDomainCygDataConferenceAddMember takes the same six objects without a position.
        /// </summary>
        void AppDomainCygDataConferenceOpen(object myIpAddress, object mySignalingPort, object requestExtension, object requestIpAddress, object requestSignalingPort, object requestStatus, int xPos, int yPos, out int rvResult);
        void AppDomainCygDataConferenceClose(out int rvResult);
        /// <summary>
        /// Takes the string gId as it stands, together with an int answer. The event side declares
        /// OnInviteEvent and OnReplyToInviteEvent.
        /// </summary>
        void AppDomainCygDataConferenceReplyToInvite(string gId, int answer, out int rvResult);
        void AppDomainCygDataConferenceAddMember(object myIpAddress, object mySignalingPort, object requestExtension, object requestIpAddress, object requestSignalingPort, object requestStatus, out int rvResult);
        void AppDomainCygDataConferenceLeave(out int rvResult);
        /// <summary>
        /// Returns only rvResult. The member list is delivered through
        /// AppDomainCygDataConferenceOnMemberListEvent.
        /// </summary>
        void AppDomainCygDataConferenceGetMemberList(out int rvResult);
        void AppDomainCygDataConferenceSetMyUserName(string myUserName, out int rvResult);
        void AppDomainCygDataConferenceGetMyUserName(out string myUserName, out int rvResult);
        void AppDomainCygDataConferenceGetMyStatus(out int myStatus, out int rvResult);
        void AppDomainCygDataConferenceSetLanguagePath(string languagePath, out int rvResult);
        void AppDomainCygDataConferenceSetHelpPath(string helpPath, out int rvResult);


        //Eveng
        void SetAppDomainTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent(AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler callTellaViaBasicDoOnLoginCompleteBySoftPhoneEvent);
        /// <summary>
        /// Each setter from here to the end takes exactly one delegate and returns nothing, so a
        /// failure to register cannot be reported through rvResult. The signatures do not say
        /// whether a second call replaces an earlier handler or adds to it, and no setter for
        /// removing a handler is declared.
        /// </summary>
        void SetAppDomainTellaViaBasicDoOnLoginCompleteByCtiEvent(AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler callTellaViaBasicDoOnLoginCompleteByCtiEvent);
        void SetAppDomainTellaViaBasicDoOnLoginErrorBySoftphoneEvent(AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler callTellaViaBasicDoOnLoginErrorBySoftphoneEvent);
        void SetAppDomainTellaViaBasicDoOnLoginErrorByCtiEvent(AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler callTellaViaBasicDoOnLoginErrorByCtiEvent);
        void SetAppDomainTellaViaBasicDoOnLoginOverrideEvent(AppDomainTellaViaBasicOnLoginOverrideEventHandler callTellaViaBasicDoOnLoginOverrideEvent);
        /// <summary>
        /// The call-state setters cover one event per state name (Idle, DialTone, Dialing,
        /// RingBack, Busy, Connected and so on). A caller tracking state must register each one it
        /// cares about, since nothing here provides a single combined state event.
        /// </summary>
        void SetAppDomainTellaViaBasicDoOnCallStateIdleEvent(AppDomainTellaViaBasicOnCallStateIdleEventHandler callTellaViaBasicDoOnCallStateIdleEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateDialToneEvent(AppDomainTellaViaBasicOnCallStateDialToneEventHandler callTellaViaBasicDoOnCallStateDialToneEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateDialingEvent(AppDomainTellaViaBasicOnCallStateDialingEventHandler callTellaViaBasicDoOnCallStateDialingEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateRingBackEvent(AppDomainTellaViaBasicOnCallStateRingBackEventHandler callTellaViaBasicDoOnCallStateRingBackEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateBusyEvent(AppDomainTellaViaBasicOnCallStateBusyEventHandler callTellaViaBasicDoOnCallStateBusyEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateConnectedEvent(AppDomainTellaViaBasicOnCallStateConnectedEventHandler callTellaViaBasicDoOnCallStateConnectedEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateProceedingEvent(AppDomainTellaViaBasicOnCallStateProceedingEventHandler callTellaViaBasicDoOnCallStateProceedingEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateOnHoldEvent(AppDomainTellaViaBasicOnCallStateOnHoldEventHandler callTellaViaBasicDoOnCallStateOnHoldEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler callTellaViaBasicDoOnCallStateOnHoldPendingTransferEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateUnknownEvent(AppDomainTellaViaBasicOnCallStateUnknownEventHandler callTellaViaBasicDoOnCallStateUnknownEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateOfferingEvent(AppDomainTellaViaBasicOnCallStateOfferingEventHandler callTellaViaBasicDoOnCallStateOfferingEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateConferencedEvent(AppDomainTellaViaBasicOnCallStateConferencedEventHandler callTellaViaBasicDoOnCallStateConferencedEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateOnHoldPendConfEvent(AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler callTellaViaBasicDoOnCallStateOnHoldPendConfEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateDisconnectedEvent(AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler callTellaViaBasicDoOnCallStateDisconnectedEvent);
        void SetAppDomainTellaViaBasicDoOnCallStateSpecialInfoEvent(AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler callTellaViaBasicDoOnCallStateSpecialInfoEvent);
        /// <summary>
        /// The call-info setters mirror the GetCallInfoState queries one for one. Code that reads a
        /// value through a query can instead receive it here when it changes.
        /// </summary>
        void SetAppDomainTellaViaBasicDoOnCallInfoStateBearerModeEvent(AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler callTellaViaBasicDoOnCallInfoStateBearerModeEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateCallerIdEvent(AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler callTellaViaBasicDoOnCallInfoStateCallerIdEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateCalledIdEvent(AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler callTellaViaBasicDoOnCallInfoStateCalledIdEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectingIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectingIdEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateConnectedIdEvent(AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler callTellaViaBasicDoOnCallInfoStateConnectedIdEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateOriginEvent(AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler callTellaViaBasicDoOnCallInfoStateOriginEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateReasonEvent(AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler callTellaViaBasicDoOnCallInfoStateReasonEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateTrunkEvent(AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler callTellaViaBasicDoOnCallInfoStateTrunkEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneShowDisplayEvent(AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler callTellaViaBasicDoOnPhoneShowDisplayEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneClearDisplayEvent(AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler callTellaViaBasicDoOnPhoneClearDisplayEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneStatusKeyLampEvent(AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler callTellaViaBasicDoOnPhoneStatusKeyLampEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneStatusLampEvent(AppDomainTellaViaBasicOnPhoneStatusLampEventHandler callTellaViaBasicDoOnPhoneStatusLampEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneShowTalkTimeEvent(AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler callTellaViaBasicDoOnPhoneShowTalkTimeEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneDateTimeEvent(AppDomainTellaViaBasicOnPhoneDateTimeEventHandler callTellaViaBasicDoOnPhoneDateTimeEvent);
        void SetAppDomainTellaViaBasicDoOnTimeFormatEvent(AppDomainTellaViaBasicOnTimeFormatEventHandler callTellaViaBasicDoOnTimeFormatEvent);
        void SetAppDomainTellaViaBasicDoOnLogoutEvent(AppDomainTellaViaBasicOnLogoutEventHandler callTellaViaBasicDoOnLogoutEvent);
        /// <summary>
        /// The result setters from here match operations above that return a requestId, such as
        /// MakeCall with OnMakeCallResultEvent and Hold with OnHoldResultEvent.
        /// </summary>
        void SetAppDomainTellaViaBasicDoOnMakeCallResultEvent(AppDomainTellaViaBasicOnMakeCallResultEventHandler callTellaViaBasicDoOnMakeCallResultEvent);
        void SetAppDomainTellaViaBasicDoOnDialResultEvent(AppDomainTellaViaBasicOnDialResultEventHandler callTellaViaBasicDoOnDialResultEvent);
        void SetAppDomainTellaViaBasicDoOnHoldResultEvent(AppDomainTellaViaBasicOnHoldResultEventHandler callTellaViaBasicDoOnHoldResultEvent);
        void SetAppDomainTellaViaBasicDoOnAnswerResultEvent(AppDomainTellaViaBasicOnAnswerResultEventHandler callTellaViaBasicDoOnAnswerResultEvent);
        void SetAppDomainTellaViaBasicDoOnPrepareAddToConferenceResultEvent(AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler callTellaViaBasicDoOnPrepareAddToConferenceResultEvent);
        void SetAppDomainTellaViaBasicDoOnSetupConferenceResultEvent(AppDomainTellaViaBasicOnSetupConferenceResultEventHandler callTellaViaBasicDoOnSetupConferenceResultEvent);
        void SetAppDomainTellaViaBasicDoOnForwardResultEvent(AppDomainTellaViaBasicOnForwardResultEventHandler callTellaViaBasicDoOnForwardResultEvent);
        void SetAppDomainTellaViaBasicDoOnParkResultEvent(AppDomainTellaViaBasicOnParkResultEventHandler callTellaViaBasicDoOnParkResultEvent);
        void SetAppDomainTellaViaBasicDoOnUnparkResultEvent(AppDomainTellaViaBasicOnUnparkResultEventHandler callTellaViaBasicDoOnUnparkResultEvent);
        void SetAppDomainTellaViaBasicDoOnPickupResultEvent(AppDomainTellaViaBasicOnPickupResultEventHandler callTellaViaBasicDoOnPickupResultEvent);
        void SetAppDomainTellaViaBasicDoOnDropResultEvent(AppDomainTellaViaBasicOnDropResultEventHandler callTellaViaBasicDoOnDropResultEvent);
        void SetAppDomainTellaViaBasicDoOnUnholdResultEvent(AppDomainTellaViaBasicOnUnholdResultEventHandler callTellaViaBasicDoOnUnholdResultEvent);
        void SetAppDomainTellaViaBasicDoOnSetupTransferResultEvent(AppDomainTellaViaBasicOnSetupTransferResultEventHandler callTellaViaBasicDoOnSetupTransferResultEvent);
        void SetAppDomainTellaViaBasicDoOnCompleteTransferResultEvent(AppDomainTellaViaBasicOnCompleteTransferResultEventHandler callTellaViaBasicDoOnCompleteTransferResultEvent);
        void SetAppDomainTellaViaBasicDoOnBlindTransferResultEvent(AppDomainTellaViaBasicOnBlindTransferResultEventHandler callTellaViaBasicDoOnBlindTransferResultEvent);
        void SetAppDomainTellaViaBasicDoOnRedirectResultEvent(AppDomainTellaViaBasicOnRedirectResultEventHandler callTellaViaBasicDoOnRedirectResultEvent);
        void SetAppDomainTellaViaBasicDoOnSwapHoldResultEvent(AppDomainTellaViaBasicOnSwapHoldResultEventHandler callTellaViaBasicDoOnSwapHoldResultEvent);
        void SetAppDomainTellaViaBasicDoOnAddToConferenceResultEvent(AppDomainTellaViaBasicOnAddToConferenceResultEventHandler callTellaViaBasicDoOnAddToConferenceResultEvent);
        void SetAppDomainTellaViaBasicDoOnSecureCallResultEvent(AppDomainTellaViaBasicOnSecureCallResultEventHandler callTellaViaBasicDoOnSecureCallResultEvent);
        void SetAppDomainTellaViaBasicDoOnCompleteCallResultEvent(AppDomainTellaViaBasicOnCompleteCallResultEventHandler callTellaViaBasicDoOnCompleteCallResultEvent);
        void SetAppDomainTellaViaBasicDoOnUncompleteCallResultEvent(AppDomainTellaViaBasicOnUncompleteCallResultEventHandler callTellaViaBasicDoOnUncompleteCallResultEvent);
        void SetAppDomainTellaViaBasicDoOnBreakInResultEvent(AppDomainTellaViaBasicOnBreakInResultEventHandler callTellaViaBasicDoOnBreakInResultEvent);
        void SetAppDomainTellaViaBasicDoOnCallInfoStateRedirectionIdEvent(AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler callTellaViaBasicDoOnCallInfoStateRedirectionIdEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneStatusKeyIconEvent(AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler callTellaViaBasicDoOnPhoneStatusKeyIconEvent);
        void SetAppDomainTellaViaBasicDoOnPhoneStatusKeyDisplayEvent(AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler callTellaViaBasicDoOnPhoneStatusKeyDisplayEvent);
        void SetAppDomainTellaViaBasicDoOnDisplayPageDesilessEvent(AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler callTellaViaBasicDoOnDisplayPageDesilessEvent);
        void SetAppDomainTellaViaBasicDoOnForwardInfoEvent(AppDomainTellaViaBasicOnForwardInfoEventHandler callTellaViaBasicDoOnForwardInfoEvent);
        void SetAppDomainTellaViaBasicDoOnIncomingCallEvent(AppDomainTellaViaBasicOnIncomingCallEventHandler callTellaViaBasicDoOnIncomingCallEvent);
        /// <summary>
        /// The TellaViaExpand phone-state setters split handset, headset and speaker into separate
        /// hook-switch and volume events, matching the hookSwitchDev selector used by the Phone get
        /// and set methods.
        /// </summary>
        void SetAppDomainTellaViaExpandDoOnPhoneStateDisplayEvent(AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler callTellaViaExpandDoOnPhoneStateDisplayEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateConnectedEvent(AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler callTellaViaExpandDoOnPhoneStateConnectedEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateDisConnectedEvent(AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler callTellaViaExpandDoOnPhoneStateDisConnectedEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneButtonInfoEvent(AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler callTellaViaExpandDoOnPhoneButtonInfoEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneButtonStateEvent(AppDomainTellaViaExpandOnPhoneButtonStateEventHandler callTellaViaExpandDoOnPhoneButtonStateEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHandsetHookSwitchEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateHandsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHandsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHandsetVolumeEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateHeadsetHookSwitchEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent(AppDomainTellaViaExpandOnPhoneStateHeadsetVolumeEventHandler callTellaViaExpandDoOnPhoneStateHeadsetVolumeEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler callTellaViaExpandDoOnPhoneStateSpeakerHookSwitchEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent(AppDomainTellaViaExpandOnPhoneStateSpeakerVolumeEventHandler callTellaViaExpandDoOnPhoneStateSpeakerVolumeEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateLampEvent(AppDomainTellaViaExpandOnPhoneStateLampEventHandler callTellaViaExpandDoOnPhoneStateLampEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateRingEvent(AppDomainTellaViaExpandOnPhoneStateRingEventHandler callTellaViaExpandDoOnPhoneStateRingEvent);
        void SetAppDomainTellaViaExpandDoOnFtpEventEvent(AppDomainTellaViaExpandOnFtpEventEventHandler callTellaViaExpandDoOnFtpEventEvent);
        void SetAppDomainTellaViaExpandDoOnCallingPartyListEvent(AppDomainTellaViaExpandOnCallingPartyListEventHandler callTellaViaExpandDoOnCallingPartyListEvent);
        void SetAppDomainTellaViaExpandDoOnTermInfoListEvent(AppDomainTellaViaExpandOnTermInfoListEventHandler callTellaViaExpandDoOnTermInfoListEvent);
        void SetAppDomainTellaViaExpandDoOnTermInfoEvent(AppDomainTellaViaExpandOnTermInfoEventHandler callTellaViaExpandDoOnTermInfoEvent);
        void SetAppDomainTellaViaExpandDoOnMessageWaitingEvent(AppDomainTellaViaExpandOnMessageWaitingEventHandler callTellaViaExpandDoOnMessageWaitingEvent);
        /// <summary>
        /// The Expand result setters pair with the Phone setter methods that return a requestId,
        /// from PhoneButtonControl through PhoneLampControl.
        /// </summary>
        void SetAppDomainTellaViaExpandDoOnPhoneButtonControlResultEvent(AppDomainTellaViaExpandOnPhoneButtonControlResultEventHandler callTellaViaExpandDoOnPhoneButtonControlResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetDisplayResultEvent(AppDomainTellaViaExpandOnPhoneSetDisplayResultEventHandler callTellaViaExpandDoOnPhoneSetDisplayResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetButtonInfoResultEvent(AppDomainTellaViaExpandOnPhoneSetButtonInfoResultEventHandler callTellaViaExpandDoOnPhoneSetButtonInfoResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetHookSwitchResultEvent(AppDomainTellaViaExpandOnPhoneSetHookSwitchResultEventHandler callTellaViaExpandDoOnPhoneSetHookSwitchResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetLampResultEvent(AppDomainTellaViaExpandOnPhoneSetLampResultEventHandler callTellaViaExpandDoOnPhoneSetLampResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetRingResultEvent(AppDomainTellaViaExpandOnPhoneSetRingResultEventHandler callTellaViaExpandDoOnPhoneSetRingResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetVolumeResultEvent(AppDomainTellaViaExpandOnPhoneSetVolumeResultEventHandler callTellaViaExpandDoOnPhoneSetVolumeResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent(AppDomainTellaViaExpandOnPhoneSetStatusMessagesResultEventHandler callTellaViaExpandDoOnPhoneSetStatusMessagesResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneDisplayControlResultEvent(AppDomainTellaViaExpandOnPhoneDisplayControlResultEventHandler callTellaViaExpandDoOnPhoneDisplayControlResultEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneLampControlResultEvent(AppDomainTellaViaExpandOnPhoneLampControlResultEventHandler callTellaViaExpandDoOnPhoneLampControlResultEvent);
        void SetAppDomainTellaViaExpandDoOnRtpEncryptionStatusEvent(AppDomainTellaViaExpandOnRtpEncryptionStatusEventHandler callTellaViaExpandDoOnRtpEncryptionStatusEvent);
        void SetAppDomainTellaViaExpandDoOnResetTerminalResultEvent(AppDomainTellaViaExpandOnResetTerminalResultEventHandler callTellaViaExpandDoOnResetTerminalResultEvent);
        void SetAppDomainTellaViaExpandDoOnSystemDateTimeEvent(AppDomainTellaViaExpandOnSystemDateTimeEventHandler callTellaViaExpandDoOnSystemDateTimeEvent);
        void SetAppDomainTellaViaExpandDoOnShortcutIconUpdateEvent(AppDomainTellaViaExpandOnShortcutIconUpdateEventHandler callTellaViaExpandDoOnShortcutIconUpdateEvent);
        void SetAppDomainTellaViaExpandDoOnPhoneStateOffhookRequestEvent(AppDomainTellaViaExpandOnPhoneStateOffhookRequestEventHandler callTellaViaExpandDoOnPhoneStateOffhookRequestEvent);
        /// <summary>
        /// The TellaViaExpSystemVm events include one OnResultEvent shared by the whole group.
        /// Other events in the group deliver data, such as counts, message info, box info and
        /// status changes.
        /// </summary>
        void SetAppDomainTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent(AppDomainTellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler callTellaViaExpSystemVmDoOnFinishPlayingVmMessageEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnFinishRecordingVmEvent(AppDomainTellaViaExpSystemVmOnFinishRecordingVmEventHandler callTellaViaExpSystemVmDoOnFinishRecordingVmEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmMessageInfoEvent(AppDomainTellaViaExpSystemVmOnVmMessageInfoEventHandler callTellaViaExpSystemVmDoOnVmMessageInfoEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmBoxInfoEvent(AppDomainTellaViaExpSystemVmOnVmBoxInfoEventHandler callTellaViaExpSystemVmDoOnVmBoxInfoEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnResultEvent(AppDomainTellaViaExpSystemVmOnResultEventHandler callTellaViaExpSystemVmDoOnResultEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmHazardEvent(AppDomainTellaViaExpSystemVmOnVmHazardEventHandler callTellaViaExpSystemVmDoOnVmHazardEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmBoxCountsEvent(AppDomainTellaViaExpSystemVmOnVmBoxCountsEventHandler callTellaViaExpSystemVmDoOnVmBoxCountsEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmMessageCountsEvent(AppDomainTellaViaExpSystemVmOnVmMessageCountsEventHandler callTellaViaExpSystemVmDoOnVmMessageCountsEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnDeleteVmMessageAllEventHandler callTellaViaExpSystemVmDoOnDeleteVmMessageAllEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnSaveVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnSaveVmMessageAllEventHandler callTellaViaExpSystemVmDoOnSaveVmMessageAllEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageEventHandler callTellaViaExpSystemVmDoOnNewVmMessageEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnNewVmMessageAllEvent(AppDomainTellaViaExpSystemVmOnNewVmMessageAllEventHandler callTellaViaExpSystemVmDoOnNewVmMessageAllEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent(AppDomainTellaViaExpSystemVmOnVmBoxStatusChangeEventHandler callTellaViaExpSystemVmDoOnVmBoxStatusChangeEvent);
        void SetAppDomainTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent(AppDomainTellaViaExpSystemVmOnSetActiveGreetingVmEventHandler callTellaViaExpSystemVmDoOnSetActiveGreetingVmEvent);
        /// <summary>
        /// The six agent-state setters map one event to each state name.
        /// AppDomainTellaViaExpAcdOnResultEvent covers the ACD requests that return a requestId.
        /// </summary>
        void SetAppDomainTellaViaExpAcdDoOnAgentStateLoggedOffEvent(AppDomainTellaViaExpAcdOnAgentStateLoggedOffEventHandler callTellaViaExpAcdDoOnAgentStateLoggedOffEvent);
        void SetAppDomainTellaViaExpAcdDoOnAgentStateBusyAcdEvent(AppDomainTellaViaExpAcdOnAgentStateBusyAcdEventHandler callTellaViaExpAcdDoOnAgentStateBusyAcdEvent);
        void SetAppDomainTellaViaExpAcdDoOnAgentStateReadyEvent(AppDomainTellaViaExpAcdOnAgentStateReadyEventHandler callTellaViaExpAcdDoOnAgentStateReadyEvent);
        void SetAppDomainTellaViaExpAcdDoOnAgentStateNotReadyEvent(AppDomainTellaViaExpAcdOnAgentStateNotReadyEventHandler callTellaViaExpAcdDoOnAgentStateNotReadyEvent);
        void SetAppDomainTellaViaExpAcdDoOnAgentStateUnknownEvent(AppDomainTellaViaExpAcdOnAgentStateUnknownEventHandler callTellaViaExpAcdDoOnAgentStateUnknownEvent);
        void SetAppDomainTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent(AppDomainTellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler callTellaViaExpAcdDoOnAgentStateWorkingAfterCallEvent);
        void SetAppDomainTellaViaExpAcdDoOnResultEvent(AppDomainTellaViaExpAcdOnResultEventHandler callTellaViaExpAcdDoOnResultEvent);
        void SetAppDomainTellaViaExpAcdDoOnAcdEmergencyOfferingEvent(AppDomainTellaViaExpAcdOnAcdEmergencyOfferingEventHandler callTellaViaExpAcdDoOnAcdEmergencyOfferingEvent);
        /// <summary>
        /// The CygVideo setters include session end, request, answer, error and license events. A
        /// caller answering sessions would register
        /// AppDomainCygVideoOnStartVideoSessionRequestEvent before others can reach it.
        /// </summary>
        void SetAppDomainCygVideoDoOnEndVideoSessionEvent(AppDomainCygVideoOnEndVideoSessionEventHandler callCygVideoDoOnEndVideoSessionEvent);
        void SetAppDomainCygVideoDoOnStartVideoSessionRequestEvent(AppDomainCygVideoOnStartVideoSessionRequestEventHandler callCygVideoDoOnStartVideoSessionRequestEvent);
        void SetAppDomainCygVideoDoOnStartVideoSessionAnswerEvent(AppDomainCygVideoOnStartVideoSessionAnswerEventHandler callCygVideoDoOnStartVideoSessionAnswerEvent);
        void SetAppDomainCygVideoDoOnErrorVideoEvent(AppDomainCygVideoOnErrorVideoEventHandler callCygVideoDoOnErrorVideoEvent);
        void SetAppDomainCygVideoDoOnLicenseActivateEventEvent(AppDomainCygVideoOnLicenseActivateEventEventHandler callCygVideoDoOnLicenseActivateEventEvent);
        void SetAppDomainCygVideoDoOnLicenseDeActivateEventEvent(AppDomainCygVideoOnLicenseDeActivateEventEventHandler callCygVideoDoOnLicenseDeActivateEventEvent);
        void SetAppDomainCygVideoDoOnUpdateIndirectVideoMemberListEvent(AppDomainCygVideoOnUpdateIndirectVideoMemberListEventHandler callCygVideoDoOnUpdateIndirectVideoMemberListEvent);
        /// <summary>
        /// The CygLicense setters separate an ordinary deactivation from a forced one, so handling
        /// one does not cover the other.
        /// </summary>
        void SetAppDomainCygLicenseDoOnLicenseInfoEventEvent(AppDomainCygLicenseOnLicenseInfoEventEventHandler callCygLicenseDoOnLicenseInfoEventEvent);
        void SetAppDomainCygLicenseDoOnLicenseActivateEventEvent(AppDomainCygLicenseOnLicenseActivateEventEventHandler callCygLicenseDoOnLicenseActivateEventEvent);
        void SetAppDomainCygLicenseDoOnLicenseDeActivateEventEvent(AppDomainCygLicenseOnLicenseDeActivateEventEventHandler callCygLicenseDoOnLicenseDeActivateEventEvent);
        void SetAppDomainCygLicenseDoOnLicenseForcedDeActivateEventEvent(AppDomainCygLicenseOnLicenseForcedDeActivateEventEventHandler callCygLicenseDoOnLicenseForcedDeActivateEventEvent);
        void SetAppDomainCygUsbDevCtrlDoOnDeviceEventEvent(AppDomainCygUsbDevCtrlOnDeviceEventEventHandler callCygUsbDevCtrlDoOnDeviceEventEvent);
        /// <summary>
        /// The record group's file event is named OnFileMakedEvent as it stands. It is the
        /// notification declared alongside AppDomainCygRecordMakeRecordFile.
        /// </summary>
        void SetAppDomainCygRecordDoOnFileMakedEventEvent(AppDomainCygRecordOnFileMakedEventEventHandler callCygRecordDoOnFileMakedEventEvent);
        void SetAppDomainCygRecordDoOnMessageEventEvent(AppDomainCygRecordOnMessageEventEventHandler callCygRecordDoOnMessageEventEvent);
        void SetAppDomainCygRecordDoOnLicenseActivateEventEvent(AppDomainCygRecordOnLicenseActivateEventEventHandler callCygRecordDoOnLicenseActivateEventEvent);
        void SetAppDomainCygRecordDoOnLicenseDeActivateEventEvent(AppDomainCygRecordOnLicenseDeActivateEventEventHandler callCygRecordDoOnLicenseDeActivateEventEvent);
        /// <summary>
        /// The CygLcsCollabo setters cover sign-in status, presence and watcher changes, session
        /// status, invites, errors, messages, members and license events for that group.
        /// </summary>
        void SetAppDomainCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent(AppDomainCygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler callCygLcsCollaboDoOnSelectOfficeSmartTagInfoEvent);
        void SetAppDomainCygLcsCollaboDoOnLcsSigninStatusChangeEvent(AppDomainCygLcsCollaboOnLcsSigninStatusChangeEventHandler callCygLcsCollaboDoOnLcsSigninStatusChangeEvent);
        void SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceEvent);
        void SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceBuddyEvent);
        void SetAppDomainCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent(AppDomainCygLcsCollaboOnLcsPresenceWatcherOfferEventHandler callCygLcsCollaboDoOnLcsPresenceWatcherOfferEvent);
        void SetAppDomainCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnUpdateLcsPresenceWatcherEvent);
        void SetAppDomainCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent(AppDomainCygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler callCygLcsCollaboDoOnDeleteLcsPresenceWatcherEvent);
        void SetAppDomainCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent(AppDomainCygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler callCygLcsCollaboDoOnUpdateSessionConnectStatusChangeEvent);
        void SetAppDomainCygLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent(AppDomainCygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler callCygLcsCollaboDoOnInviteForAppShareOrWhiteBoardEvent);
        void SetAppDomainCygLcsCollaboDoOnErrorInfoEvent(AppDomainCygLcsCollaboOnErrorInfoEventHandler callCygLcsCollaboDoOnErrorInfoEvent);
        void SetAppDomainCygLcsCollaboDoOnReceiveMessageEvent(AppDomainCygLcsCollaboOnReceiveMessageEventHandler callCygLcsCollaboDoOnReceiveMessageEvent);
        void SetAppDomainCygLcsCollaboDoOnUpdateMemberEvent(AppDomainCygLcsCollaboOnUpdateMemberEventHandler callCygLcsCollaboDoOnUpdateMemberEvent);
        void SetAppDomainCygLcsCollaboDoOnLicenseActivateEventEvent(AppDomainCygLcsCollaboOnLicenseActivateEventEventHandler callCygLcsCollaboDoOnLicenseActivateEventEvent);
        void SetAppDomainCygLcsCollaboDoOnLicenseDeActivateEventEvent(AppDomainCygLcsCollaboOnLicenseDeActivateEventEventHandler callCygLcsCollaboDoOnLicenseDeActivateEventEvent);
        /// <summary>
        /// The CygPresence setters include separate events for presence information, substatus
        /// information and two kinds of response.
        /// </summary>
        void SetAppDomainCygPresenceDoOnPresenceInformationEventEvent(AppDomainCygPresenceOnPresenceInformationEventEventHandler callCygPresenceDoOnPresenceInformationEventEvent);
        void SetAppDomainCygPresenceDoOnSubstatusInformationEventEvent(AppDomainCygPresenceOnSubstatusInformationEventEventHandler callCygPresenceDoOnSubstatusInformationEventEvent);
        void SetAppDomainCygPresenceDoOnPresenceUpDateResponceEventEvent(AppDomainCygPresenceOnPresenceUpDateResponceEventEventHandler callCygPresenceDoOnPresenceUpDateResponceEventEvent);
        void SetAppDomainCygPresenceDoOnPresenceResponceEventEvent(AppDomainCygPresenceOnPresenceResponceEventEventHandler callCygPresenceDoOnPresenceResponceEventEvent);
        /// <summary>
        /// The CygDataConference setters distinguish invite, invite cancel, reply and
        /// reply-to-invite, as well as end, leave and end request, so each needs its own handler.
        /// </summary>
        void SetAppDomainCygDataConferenceDoOnLicenseActivateEvent(AppDomainCygDataConferenceOnLicenseActivateEventHandler callCygDataConferenceDoOnLicenseActivateEvent);
        void SetAppDomainCygDataConferenceDoOnLicenseDeActivateEvent(AppDomainCygDataConferenceOnLicenseDeActivateEventHandler callCygDataConferenceDoOnLicenseDeActivateEvent);
        void SetAppDomainCygDataConferenceDoOnStartEvent(AppDomainCygDataConferenceOnStartEventHandler callCygDataConferenceDoOnStartEvent);
        void SetAppDomainCygDataConferenceDoOnInviteEvent(AppDomainCygDataConferenceOnInviteEventHandler callCygDataConferenceDoOnInviteEvent);
        void SetAppDomainCygDataConferenceDoOnInviteCancelEvent(AppDomainCygDataConferenceOnInviteCancelEventHandler callCygDataConferenceDoOnInviteCancelEvent);
        void SetAppDomainCygDataConferenceDoOnReplyEvent(AppDomainCygDataConferenceOnReplyEventHandler callCygDataConferenceDoOnReplyEvent);
        void SetAppDomainCygDataConferenceDoOnReplyToInviteEvent(AppDomainCygDataConferenceOnReplyToInviteEventHandler callCygDataConferenceDoOnReplyToInviteEvent);
        void SetAppDomainCygDataConferenceDoOnAddMemberEvent(AppDomainCygDataConferenceOnAddMemberEventHandler callCygDataConferenceDoOnAddMemberEvent);
        void SetAppDomainCygDataConferenceDoOnEndEvent(AppDomainCygDataConferenceOnEndEventHandler callCygDataConferenceDoOnEndEvent);
        void SetAppDomainCygDataConferenceDoOnLeaveEvent(AppDomainCygDataConferenceOnLeaveEventHandler callCygDataConferenceDoOnLeaveEvent);
        void SetAppDomainCygDataConferenceDoOnMemberListEvent(AppDomainCygDataConferenceOnMemberListEventHandler callCygDataConferenceDoOnMemberListEvent);
        void SetAppDomainCygDataConferenceDoOnEndRequestEvent(AppDomainCygDataConferenceOnEndRequestEventHandler callCygDataConferenceDoOnEndRequestEvent);
        /// <summary>
        /// The last setter, for CygDataConference errors. It is the only error route declared for
        /// that group, since its operations report failure otherwise only through rvResult.
        /// </summary>
        void SetAppDomainCygDataConferenceDoOnErrorInfoEvent(AppDomainCygDataConferenceOnErrorInfoEventHandler callCygDataConferenceDoOnErrorInfoEvent);
    }

}
