/*
 * Declares managed wrappers for three COM classes: one issuing box, message, greeting and
 * recording requests; one for volume, encryption, FTP file retrieval and phone display, lamp, ring
 * and hook-switch control; and one selecting and configuring audio devices. Constructing a class
 * with new activates the COM object by the CLSID in its Guid attribute, so the server must be
 * registered on the machine. No method has a managed body: the runtime forwards each call to the
 * COM object, marshalling strings as BSTR and object parameters as VARIANT. Each class names its
 * event source interface in ComSourceInterfaces, a null-separated list ended by a double null, and
 * implements the matching event interface so handlers can be attached.
 */
namespace BraraRix
{
    using Microsoft.Win32;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("A44189A8-B98F-4498-ABA1-F20A634002C8"), ClassInterface((short) 0), ComSourceInterfaces("BraraRix._ITellaViaExpSystemVmEvents\0\0"), TypeLibType((short) 2)]
    public partial class TellaViaExpSystemVmClass : ITellaViaExpSystemVm, TellaViaExpSystemVm, _ITellaViaExpSystemVmEvents_Event
    {
        /// <summary>
        /// Each method here is an extern InternalCall with MethodCodeType.Runtime, so the CLR
        /// dispatches it to the COM object. The DispId is the number a late-bound IDispatch caller
        /// uses, so it must match the server's type library. Every method in this class hands back
        /// a request number through requestId besides its int result.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int InitializeVm(out int requestId);
        /// <summary>
        /// The box number goes as a string marshalled to a BSTR rather than an int, so the
        /// characters are passed unchanged and any parsing is left to the server.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetEventVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetVmBoxCounts(out int requestId);
        /// <summary>
        /// The type argument is forwarded as a plain int; nothing in this wrapper checks its range
        /// before the call.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetVmBoxLists([In] int type, out int requestId);
        /// <summary>
        /// ShutdownVm and the other argument-less calls that follow differ only in their DispId,
        /// which is what selects the operation for a late-bound caller.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ShutdownVm(out int requestId);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int StartCallRecordingVm(out int requestId);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetCallRecordingVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int StopCallRecordingVm(out int requestId);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PauseVm(out int requestId);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int RestartVm(out int requestId);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int CancelVm(out int requestId);
        /// <summary>
        /// OpenVm and SetVmBox have the same (boxNo, password, requestId) shape, so only the method
        /// chosen, DispId 12 or 13, decides which operation the server runs.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int OpenVm([In, MarshalAs(UnmanagedType.BStr)] string boxNo, [In, MarshalAs(UnmanagedType.BStr)] string password, out int requestId);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetVmBox([In, MarshalAs(UnmanagedType.BStr)] string boxNo, [In, MarshalAs(UnmanagedType.BStr)] string password, out int requestId);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int CloseVm(out int requestId);
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetVmMessageCounts(out int requestId);
        /// <summary>
        /// From here most DispIds are written in hex; 0x10 is 16 and follows 15 above, so the
        /// sequence is unbroken despite the change of notation.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetVmMessageLists([In] int messageNo, out int requestId);
        /// <summary>
        /// StartMessageRecordingVm mixes an int selector with a BSTR box number; the two are
        /// marshalled independently and not checked against each other here.
        /// </summary>
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int StartMessageRecordingVm([In] int type, [In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int StopMessageRecordingVm(out int requestId);
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PlayVmMessage([In] int messageNo, out int requestId);
        /// <summary>
        /// The id 20 is written in decimal but equals 0x14, so 0x13, 20 and 0x15 stay consecutive.
        /// </summary>
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PlayVmMessageFastForward([In] int step, out int requestId);
        /// <summary>
        /// The step values for fast-forward and rewind are plain ints passed as given; sign and
        /// range are not checked in this wrapper.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PlayVmMessageRewind([In] int step, out int requestId);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int DeleteVmMessage([In] int messageNo, out int requestId);
        /// <summary>
        /// TransferVmMessage carries 0x17 and the next method carries 0x19; no method declared in
        /// this class uses 0x18 (24).
        /// </summary>
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int TransferVmMessage([In] int messageNo, [In, MarshalAs(UnmanagedType.BStr)] string boxNo, out int requestId);
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int AddCommentToCallRecordingVm(out int requestId);
        /// <summary>
        /// SetSaveVmMessage and SetNewVmMessage take the same messageNo int and differ only in
        /// DispId, 0x1a versus 0x1b.
        /// </summary>
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetSaveVmMessage([In] int messageNo, out int requestId);
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetNewVmMessage([In] int messageNo, out int requestId);
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetActiveGreetingVm([In] int greetingNo, out int requestId);
    }

    [ComImport, ComSourceInterfaces("BraraRix._ITellaViaExpandEvents\0\0"), TypeLibType((short) 2), Guid("5FC66336-F21E-4AFB-9D0A-6CAF04EC595A"), ClassInterface((short) 0)]
    public partial class TellaViaExpandClass : ITellaViaExpand, TellaViaExpand, _ITellaViaExpandEvents_Event
    {
        /// <summary>
        /// Unlike the first class, many methods here return no requestId: SetVolume and GetVolume
        /// exchange the volume directly through their parameters, with item choosing what it
        /// applies to.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetVolume([In] int item, [In] int volume);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetVolume([In] int item, out int volume);
        /// <summary>
        /// GetEncryption and SetEncryption carry the setting as an int, not a bool, so the values
        /// the server accepts are whatever it defines.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetEncryption(out int enableEncryption);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetEncryption([In] int enableEncryption);
        /// <summary>
        /// GetCallingPartyList has neither arguments nor out parameters, so its int return value is
        /// the only thing the call itself yields.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetCallingPartyList();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetTermInfoListByNickName([In, MarshalAs(UnmanagedType.BStr)] string nickname);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetTermInfoByExtensionNumber([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
        /// <summary>
        /// Both directories travel as BSTRs; GetFtpFilesInfo and GetFtpFilesAuto share this exact
        /// signature and are told apart only by DispId 8 and 9.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetFtpFilesInfo([In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetFtpFilesAuto([In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory);
        /// <summary>
        /// getFileList is optional: when a caller omits it, the C# compiler inserts the declared
        /// default at the call site. The server address, login id and password are passed on every
        /// call; this wrapper keeps none of them between calls.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetFtpFilesManual([In, MarshalAs(UnmanagedType.BStr)] string ftpServerAddress, [In, MarshalAs(UnmanagedType.BStr)] string loginId, [In, MarshalAs(UnmanagedType.BStr)] string loginPassword, [In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getFileList="");
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ResetTerminal(out int requestId);
        /// <summary>
        /// The display text comes back as a BSTR converted to a managed string in the out
        /// parameter.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetDisplay([MarshalAs(UnmanagedType.BStr)] out string displayChar);
        /// <summary>
        /// Each out object is a VARIANT returned as a boxed managed object, so the caller must cast
        /// it to whatever type the server stored; a SAFEARRAY inside arrives as a managed array.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetButtonInfo([MarshalAs(UnmanagedType.Struct)] out object keyNumber, [MarshalAs(UnmanagedType.Struct)] out object functionNumber, [MarshalAs(UnmanagedType.Struct)] out object exData);
        /// <summary>
        /// Getters like this one report state at once through out ints, while the PhoneSet calls
        /// below return a requestId instead of state.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetHookSwitch(out int hookSwitchDev, out int hookSwitchMode);
        /// <summary>
        /// keyNumber selects the key whose lamp is read; lightPattern and color come back as
        /// separate ints.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetLamp([In] int keyNumber, out int lightPattern, out int color);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetRing(out int ringMode, out int ringVolume);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetVolume([In] int hookSwitchDev, out int volume);
        /// <summary>
        /// PhoneButtonControl is the first phone call returning a requestId; buttonState is
        /// forwarded as an int.
        /// </summary>
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneButtonControl([In] int keyNumber, [In] int buttonState, out int requestId);
        /// <summary>
        /// row and column are plain ints and data a BSTR; no bounds check happens before the call
        /// reaches the server.
        /// </summary>
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetDisplay([In] int row, [In] int column, [In, MarshalAs(UnmanagedType.BStr)] string data, out int requestId);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetButtonInfo([In] int keyNumber, [In, MarshalAs(UnmanagedType.BStr)] string functionNumber, [In, MarshalAs(UnmanagedType.BStr)] string exData, out int requestId);
        /// <summary>
        /// PhoneSetHookSwitch takes the same hookSwitchDev and hookSwitchMode pair that
        /// PhoneGetHookSwitch returns, with a requestId added.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetHookSwitch([In] int hookSwitchDev, [In] int hookSwitchMode, out int requestId);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetLamp([In] int keyNumber, [In] int lightPattern, [In] int color, out int requestId);
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetRing([In] int ringMode, [In] int ringVolume, [In] int ringType, out int requestId);
        /// <summary>
        /// This method uses 0x18 and the next uses 0x1a; no method declared in this class carries
        /// 0x19 (25).
        /// </summary>
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetVolume([In] int hookSwitchDev, [In] int volume, out int requestId);
        /// <summary>
        /// The member names GetMassageWaiting and the RtpRecive pair below must be spelled exactly
        /// as in the implemented interface, since these implicit implementations bind to interface
        /// members by name.
        /// </summary>
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetMassageWaiting(out int messageWaitLamp);
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetRtpReciveAlarmConfig([In, MarshalAs(UnmanagedType.BStr)] string file);
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetRtpReciveAlarmConfig([MarshalAs(UnmanagedType.BStr)] out string file);
        /// <summary>
        /// PhoneSetStatusMessages and PhoneGetStatusMessages move the same three ints, phoneStates,
        /// buttonModes and buttonStates, in opposite directions.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneSetStatusMessages([In] int phoneStates, [In] int buttonModes, [In] int buttonStates, out int requestId);
        /// <summary>
        /// The id 30 is written in decimal but equals 0x1e, keeping it between 0x1d and 0x1f.
        /// </summary>
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneGetStatusMessages(out int phoneStates, out int buttonModes, out int buttonStates);
        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneDisplayControl([In] int mode, [In] int row, out int requestId);
        /// <summary>
        /// numEntries is a separate int from the keyNumber VARIANT; this wrapper does not check
        /// that the count matches what the VARIANT holds.
        /// </summary>
        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int PhoneLampControl([In] int mode, [In] int numEntries, [In, MarshalAs(UnmanagedType.Struct)] object keyNumber, out int requestId);
        [DispId(0x21), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetRtpEncryptionStatus(out int status);
        /// <summary>
        /// The console and option key pairs mirror each other: each install takes a keyType int,
        /// while each uninstall takes no arguments.
        /// </summary>
        [DispId(0x22), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int InstallConsolePKey([In] int keyType);
        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int UninstallConsolePKey();
        [DispId(0x24), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int InstallOptionPKey([In] int keyType);
        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int UninstallOptionPKey();
        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetTalkMode([In] int talkMode);
        /// <summary>
        /// GetSystemDateTime has no out parameter, so only the int result comes back from the call
        /// itself.
        /// </summary>
        [DispId(0x27), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetSystemDateTime();
    }

    [ComImport, TypeLibType((short)2), Guid("2248419B-0C05-48B8-9921-48B36774F469"), ClassInterface((short)0), ComSourceInterfaces("BraraRix._ICygUsbDevCtrlEvents\0\0")]
    public partial class CygUsbDevCtrlClass : ICygUsbDevCtrl, CygUsbDevCtrl, _ICygUsbDevCtrlEvents_Event
    {
        /// <summary>
        /// The device id is a plain int passed as given; which ids are valid is decided by the
        /// server.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SelectAudioDevice([In] int deviceId);
        /// <summary>
        /// Ids and names come back as two separate VARIANT outputs, each a boxed object the caller
        /// must cast.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetAudioDeviceList([MarshalAs(UnmanagedType.Struct)] out object deviceId, [MarshalAs(UnmanagedType.Struct)] out object deviceName);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SelectSpecialAudioDevice([In] int deviceId);
        /// <summary>
        /// The special device list mirrors GetAudioDeviceList, returning the same pair of VARIANT
        /// outputs under a different DispId.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetSpecialAudioDeviceList([MarshalAs(UnmanagedType.Struct)] out object deviceId, [MarshalAs(UnmanagedType.Struct)] out object deviceName);
        /// <summary>
        /// configList is marshalled as an input VARIANT; GetSpecialAudioDeviceConfig returns a
        /// configuration through the same VARIANT form.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int SetSpecialAudioDeviceConfig([In, MarshalAs(UnmanagedType.Struct)] object configList);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetSpecialAudioDeviceConfig([MarshalAs(UnmanagedType.Struct)] out object configList);
    }
}
