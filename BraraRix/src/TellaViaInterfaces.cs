/*
 * Declares three COM interfaces that managed code uses to call into a COM component for phone
 * login and call control (ITellaViaBasic), ACD login and status (ITellaViaExpAcd), and voicemail
 * boxes, recording and message playback (ITellaViaExpSystemVm). None of them has a managed body.
 * Each is marked ComImport with a fixed GUID, so casting a COM object to one of them makes the
 * runtime call QueryInterface with that GUID and then forward every call to the object. No
 * InterfaceType is given, so each interface is dual: early-bound calls go through vtable slots in
 * declaration order, and late-bound calls go by DispId. Both the member order and the ids must
 * therefore match the component's type library.
 */
namespace BraraRix
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The runtime passes this GUID to QueryInterface when an object is cast to ITellaViaBasic. If
    /// the GUID does not match the component, the cast throws InvalidCastException instead of
    /// returning a usable interface.
    /// </summary>
    [ComImport]
    [Guid("42247FB1-8387-4CC4-A1B5-265B370A29F6")]
        [TypeLibType(4288)]
        public interface ITellaViaBasic
    {
        /// <summary>
        /// PreserveSig is absent, so the managed int is the native [out, retval] value and not the
        /// HRESULT. A failing HRESULT is raised as a COMException, not returned as a code. The flag
        /// is passed as a plain int, not as a marshaled bool.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Initialize([In] int showWarningE911);
        /// <summary>
        /// Each of the four strings is marshaled as a BSTR, and a null string is passed as a null
        /// BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int LoginBySoftPhone([In, MarshalAs(UnmanagedType.BStr)] string id, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string extensionNumber, [In, MarshalAs(UnmanagedType.BStr)] string macAddress);
        /// <summary>
        /// The argument order differs from LoginBySoftPhone: deviceName comes first and there is no
        /// extension number. A call can't be switched between the two methods by reusing the same
        /// positional arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        int LoginByCti([In, MarshalAs(UnmanagedType.BStr)] string deviceName, [In, MarshalAs(UnmanagedType.BStr)] string id, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string macAddress);
        /// <summary>
        /// requestId is an out parameter, so callers must supply a variable for it. The component
        /// writes its value, separately from the int result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        int MakeCall([In, MarshalAs(UnmanagedType.BStr)] string dialNumber, [In] int keyNumber, out int requestId);
        /// <summary>
        /// Ids jump from 4 to 10 here. LoginOverride still takes the vtable slot directly after
        /// MakeCall, because slots follow declaration order and not ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        int LoginOverride([In] int overrideType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        int Logout();
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Dial([In, MarshalAs(UnmanagedType.BStr)] string dialNumber, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        int Drop([In] int keyNumber, out int requestId);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Hold(out int requestId);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Unhold([In] int keyNumber, out int requestId);
        /// <summary>
        /// Ids switch to hexadecimal here. 0x10 is 16 and follows Unhold at 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        int Answer([In] int keyNumber, out int requestId);
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetupTransfer([In] int keyNumber, out int requestId);
        [DispId(0x12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CompleteTransfer([In] int transferMode, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x13)]
        int Redirect([In, MarshalAs(UnmanagedType.BStr)] string number, [In] int keyNumber, out int requestId);
        /// <summary>
        /// 20 is 0x14, so SwapHold's id directly follows Redirect at 0x13.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SwapHold(out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x15)]
        int PrepareAddToConference([In] int keyNumber, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x16)]
        int AddToConference(out int requestId);
        [DispId(0x17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetupConference([In] int keyNumber, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x18)]
        int BlindTransfer([In, MarshalAs(UnmanagedType.BStr)] string number, out int requestId);
        /// <summary>
        /// The three object parameters are marshaled as VARIANTs, so each can hold any
        /// VARIANT-compatible value. numEntries and numRingsNoAnswer are passed as plain ints
        /// beside them.
        /// </summary>
        [DispId(0x19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Forward([In] int numEntries, [In, MarshalAs(UnmanagedType.Struct)] object forwardMode, [In, MarshalAs(UnmanagedType.Struct)] object setMode, [In, MarshalAs(UnmanagedType.Struct)] object destNumber, [In] int numRingsNoAnswer, out int requestId);
        [DispId(0x1a)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Park([In] int parkNumber, out int requestId);
        [DispId(0x1b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Unpark([In] int parkNumber, out int requestId);
        [DispId(0x1c)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Pickup([In, MarshalAs(UnmanagedType.BStr)] string number, [In, MarshalAs(UnmanagedType.BStr)] string groupNumber, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1d)]
        int SecureCall(out int requestId);
        /// <summary>
        /// This method writes two out values. completionId has the same name and type as the input
        /// of UncompleteCall, and requestId is written as in the other call-control methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        int CompleteCall([In] int completionMode, out int completionId, out int requestId);
        [DispId(0x1f)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int UncompleteCall([In] int completionId, out int requestId);
        /// <summary>
        /// The two BSTR outputs are converted to managed strings, and the marshaler frees the
        /// native copies. The phone model, UI spec and key totals arrive as plain ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        int GetDeviceInfo([MarshalAs(UnmanagedType.BStr)] out string deviceName, [MarshalAs(UnmanagedType.BStr)] out string deviceExtName, out int phoneModel, out int phoneUiSpec, out int totalPKey, out int totalLineKey, out int totalDssKey);
        /// <summary>
        /// Every GetCallInfoState method, like this one, selects the call with the same keyNumber
        /// and callKind pair and then writes its results to out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        int GetCallState([In] int keyNumber, [In] int callKind, out int callState);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        int GetCallInfoStateBearerMode([In] int keyNumber, [In] int callKind, out int bearerMode);
        /// <summary>
        /// The id-style queries all use one output shape: an id string, an int flags value and a
        /// name string. CallerId, RedirectingId, ConnectedId and RedirectionId share this layout.
        /// </summary>
        [DispId(0x23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateCalledId([In] int keyNumber, [In] int callKind, [MarshalAs(UnmanagedType.BStr)] out string calledId, out int calledIdFlags, [MarshalAs(UnmanagedType.BStr)] out string calledName);
        [DispId(0x24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateCallerId([In] int keyNumber, [In] int callKind, [MarshalAs(UnmanagedType.BStr)] out string callerId, out int callerIdFlags, [MarshalAs(UnmanagedType.BStr)] out string callerName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x25)]
        int GetCallInfoStateRedirectingId([In] int keyNumber, [In] int callKind, [MarshalAs(UnmanagedType.BStr)] out string redirectingId, out int redirectingIdFlags, [MarshalAs(UnmanagedType.BStr)] out string redirectingName);
        [DispId(0x26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateOrigin([In] int keyNumber, [In] int callKind, out int origin);
        [DispId(0x27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateReason([In] int keyNumber, [In] int callKind, out int reason);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(40)]
        int GetCallInfoStateConnectedId([In] int keyNumber, [In] int callKind, [MarshalAs(UnmanagedType.BStr)] out string connectedId, out int connectedIdFlags, [MarshalAs(UnmanagedType.BStr)] out string connectedName);
        [DispId(0x29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateTrunk([In] int keyNumber, [In] int callKind, out int trunkNo);
        /// <summary>
        /// BreakIn is declared between two call-info queries. Moving it would shift the vtable slot
        /// of GetCallInfoStateRedirectionId and every member after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2a)]
        int BreakIn([In, MarshalAs(UnmanagedType.BStr)] string number, [In] int type, [In] int keyNumber, out int requestId);
        [DispId(0x2b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetCallInfoStateRedirectionId([In] int keyNumber, [In] int callKind, [MarshalAs(UnmanagedType.BStr)] out string redirectionId, out int redirectionIdFlags, [MarshalAs(UnmanagedType.BStr)] out string redirectionName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        int SetLoginOption([In] int loginOptionCode);
        [DispId(0x2d)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PhoneOperateHook([In] int hookState);
        [DispId(0x2e)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetPhoneOperateHookAvailability(out int hookAvailability);
        /// <summary>
        /// This method takes three plain ints and has no requestId, so the int return is its only
        /// output.
        /// </summary>
        [DispId(0x2f)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PhoneOperateKey([In] int keyKind, [In] int keyNumber, [In] int buttonStatus);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x30)]
        int GetDisplayPageDesiless(out int pageNumber);
        /// <summary>
        /// Ten out values are returned: dndSet, then eight address BSTRs in internal and external
        /// pairs for the unconditional, busy, no-answer and dual-ring cases, and finally
        /// numRingsNoAnswer. The last one shares its name with an input of Forward.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x31)]
        int GetForwardInfo(out int dndSet, [MarshalAs(UnmanagedType.BStr)] out string addressOfUncondInternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfUncondExternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfBusyInternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfBusyExternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfNoAnswInternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfNoAnswExternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfDualRingInternal, [MarshalAs(UnmanagedType.BStr)] out string addressOfDualRingExternal, out int numRingsNoAnswer);
        /// <summary>
        /// Unlike the GetCallInfoState queries, this method takes no keyNumber or callKind and
        /// returns origin, trunk and caller id in one call.
        /// </summary>
        [DispId(50)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetStateIncomingCall(out int origin, out int trunkNo, [MarshalAs(UnmanagedType.BStr)] out string callerId);
        /// <summary>
        /// This is the last slot of ITellaViaBasic. A new member added after it gets the next
        /// vtable slot but needs an explicit id, because the ids have gaps.
        /// </summary>
        [DispId(0x33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetSipRegistExtensionNumber([MarshalAs(UnmanagedType.BStr)] out string extensionNumber);
    }

    /// <summary>
    /// This interface has its own DispId range starting at 1. Its ids are independent of
    /// ITellaViaBasic even where the numbers coincide.
    /// </summary>
    [ComImport]
    [TypeLibType(4288)]
    [Guid("3DB7DEEB-3144-4482-BE8B-5695416C59C6")]
    public interface ITellaViaExpAcd
    {
        /// <summary>
        /// The login id and code are both sent as BSTRs. A null string reaches the component as a
        /// null BSTR.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int LoginAcd([In, MarshalAs(UnmanagedType.BStr)] string loginId, [In, MarshalAs(UnmanagedType.BStr)] string aicCode, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int LogoutAcd(out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        int SetAcdStatus([In] int state, out int requestId);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AcdEmergencyCall([In] int controlMode, [In, MarshalAs(UnmanagedType.BStr)] string information, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        int AcdMonitor([In, MarshalAs(UnmanagedType.BStr)] string number, out int requestId);
        /// <summary>
        /// This method takes no arguments and has no requestId, so the int return (the native
        /// retval) is its only output.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetAcdStatus();
        /// <summary>
        /// InitializeAcd is declared last, so its vtable slot comes after GetAcdStatus whatever
        /// order callers invoke the two in.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int InitializeAcd();
    }

    /// <summary>
    /// Every method in this interface returns an out requestId, which is not true of the other two
    /// interfaces. Voicemail boxes are identified by boxNo strings, while messages and greetings
    /// are identified by int numbers.
    /// </summary>
    [ComImport]
    [TypeLibType(4288)]
    [Guid("83B9E2C1-3C7E-4016-8CA9-2129C0336282")]
    public interface ITellaViaExpSystemVm
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        int InitializeVm(out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int SetEventVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        /// <summary>
        /// No count comes back through this signature, only the int return and the requestId.
        /// GetVmMessageCounts has the same shape.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetVmBoxCounts(out int requestId);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetVmBoxLists([In] int type, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        int ShutdownVm(out int requestId);
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int StartCallRecordingVm(out int requestId);
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetCallRecordingVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int StopCallRecordingVm(out int requestId);
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PauseVm(out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        int RestartVm(out int requestId);
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CancelVm(out int requestId);
        /// <summary>
        /// The box number and password are each marshaled as a BSTR. SetVmBox takes the same pair
        /// in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        int OpenVm([In, MarshalAs(UnmanagedType.BStr)] string boxNo, [In, MarshalAs(UnmanagedType.BStr)] string password, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        int SetVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, [In, MarshalAs(UnmanagedType.BStr)] string password, out int requestId);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CloseVm(out int requestId);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetVmMessageCounts(out int requestId);
        [DispId(0x10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetVmMessageLists([In] int messageNo, out int requestId);
        /// <summary>
        /// The int type comes before boxNo here, which is the reverse of TransferVmMessage, where
        /// the int messageNo is also first but is followed by the box.
        /// </summary>
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int StartMessageRecordingVm([In] int type, [In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x12)]
        int StopMessageRecordingVm(out int requestId);
        [DispId(0x13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int PlayVmMessage([In] int messageNo, out int requestId);
        /// <summary>
        /// FastForward and Rewind each take one int step. Their ids, 20 and 0x15, directly follow
        /// PlayVmMessage at 0x13.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        int PlayVmMessageFastForward([In] int step, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x15)]
        int PlayVmMessageRewind([In] int step, out int requestId);
        [DispId(0x16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int DeleteVmMessage([In] int messageNo, out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x17)]
        int TransferVmMessage([In] int messageNo, [In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        /// <summary>
        /// Ids jump from 0x17 to 0x19 here. AddCommentToCallRecordingVm still takes the vtable slot
        /// directly after TransferVmMessage.
        /// </summary>
        [DispId(0x19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddCommentToCallRecordingVm(out int requestId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1a)]
        int SetSaveVmMessage([In] int messageNo, out int requestId);
        [DispId(0x1b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetNewVmMessage([In] int messageNo, out int requestId);
        /// <summary>
        /// SetActiveGreetingVm is the last slot of ITellaViaExpSystemVm. It selects a greeting by
        /// int number, not by box string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1c)]
        int SetActiveGreetingVm([In] int greetingNo, out int requestId);
    }
}
