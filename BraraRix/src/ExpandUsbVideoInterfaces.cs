using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BraraRix
{
    #region Interfaces

    /// <summary>
    /// Binds to a COM interface that already exists, identified by the Guid below, and the runtime
    /// forwards each call to the native object behind the reference. With ComImport and no
    /// InterfaceType attribute the runtime treats the interface as dual, so early-bound calls go
    /// through the vtable in declaration order. Moving, inserting or removing a member shifts every
    /// later slot and calls the wrong native method. The DispId values only matter for late-bound
    /// IDispatch calls. TypeLibType carries its flags as a raw number, kept as given.
    /// </summary>
    [ComImport]
    [Guid("4708E605-CFF6-4F61-ABDE-EA0A4209D1C1")]
    [TypeLibType(4288)]
    public interface ITellaViaExpand
    {
        /// <summary>
        /// The int result is not the HRESULT. Without PreserveSig the runtime maps that int to the
        /// native method's last [out, retval] parameter and turns a failing HRESULT into a
        /// COMException, so callers catch exceptions rather than test the result for an error code.
        /// The same holds for every method in these interfaces.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetVolume([In] int item, [In] int volume);
        /// <summary>
        /// Takes the same item argument as SetVolume. The current volume comes back through the out
        /// int, which is separate from the int result described above.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVolume([In] int item, out int volume);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetEncryption(out int enableEncryption);
        /// <summary>
        /// enableEncryption travels as a plain int rather than a bool, so no bool marshalling is
        /// involved and the component receives whatever integer is passed; GetEncryption reports it
        /// the same way.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetEncryption([In] int enableEncryption);
        /// <summary>
        /// Takes no parameters, so the only value this call hands back directly is its int result.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetCallingPartyList();
        /// <summary>
        /// The nickname is marshalled as a BSTR that the marshaller allocates for the call and
        /// frees afterwards; a null string crosses as a null BSTR.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetTermInfoListByNickName([In, MarshalAs(UnmanagedType.BStr)] string nickname);
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetTermInfoByExtensionNumber([In, MarshalAs(UnmanagedType.BStr)] string extensionNumber);
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetFtpFilesInfo([In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory);
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetFtpFilesAuto([In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory);
        /// <summary>
        /// The last parameter is marked Optional with an empty-string default, so a C# caller may
        /// stop after getDirectory and the compiler supplies that default. The five strings before
        /// it must all be given, and each is sent as a BSTR.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetFtpFilesManual([In, MarshalAs(UnmanagedType.BStr)] string ftpServerAddress, [In, MarshalAs(UnmanagedType.BStr)] string loginId, [In, MarshalAs(UnmanagedType.BStr)] string loginPassword, [In, MarshalAs(UnmanagedType.BStr)] string saveDirectory, [In, MarshalAs(UnmanagedType.BStr)] string getDirectory, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string getFileList);
        /// <summary>
        /// Like the Phone setters and control calls below, this hands back a request id through an
        /// out int, kept separate from the int result.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ResetTerminal(out int requestId);
        /// <summary>
        /// The display text arrives as a BSTR that the marshaller converts to a managed string and
        /// then frees; a null BSTR arrives as null.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetDisplay([MarshalAs(UnmanagedType.BStr)] out string displayChar);
        /// <summary>
        /// UnmanagedType.Struct marshals each object as a VARIANT. Each out value is converted to a
        /// managed object (a SAFEARRAY becomes a managed array), so callers cast to whatever the
        /// component stored and expect null when the VARIANT is empty.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetButtonInfo([MarshalAs(UnmanagedType.Struct)] out object keyNumber, [MarshalAs(UnmanagedType.Struct)] out object functionNumber, [MarshalAs(UnmanagedType.Struct)] out object exData);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetHookSwitch(out int hookSwitchDev, out int hookSwitchMode);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetLamp([In] int keyNumber, out int lightPattern, out int color);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetRing(out int ringMode, out int ringVolume);
        /// <summary>
        /// hookSwitchDev is the same parameter that PhoneGetHookSwitch reports and that
        /// PhoneSetHookSwitch and PhoneSetVolume accept.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetVolume([In] int hookSwitchDev, out int volume);
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneButtonControl([In] int keyNumber, [In] int buttonState, out int requestId);
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetDisplay([In] int row, [In] int column, [In, MarshalAs(UnmanagedType.BStr)] string data, out int requestId);
        /// <summary>
        /// Unlike PhoneGetButtonInfo, which returns functionNumber and exData as VARIANTs, this
        /// setter takes both as BSTR strings and the key as a plain int. Values read with the
        /// getter must be converted before being passed back here.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetButtonInfo([In] int keyNumber, [In, MarshalAs(UnmanagedType.BStr)] string functionNumber, [In, MarshalAs(UnmanagedType.BStr)] string exData, out int requestId);
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetHookSwitch([In] int hookSwitchDev, [In] int hookSwitchMode, out int requestId);
        /// <summary>
        /// keyNumber, lightPattern and color are the same three values PhoneGetLamp deals in, here
        /// all passed in as ints, with a request id coming out.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetLamp([In] int keyNumber, [In] int lightPattern, [In] int color, out int requestId);
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetRing([In] int ringMode, [In] int ringVolume, [In] int ringType, out int requestId);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetVolume([In] int hookSwitchDev, [In] int volume, out int requestId);
        /// <summary>
        /// Dispatch id 25 is not used in this interface, so the ids are not contiguous. Late-bound
        /// callers must use the listed id, while early-bound calls depend only on declaration
        /// order.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMassageWaiting(out int messageWaitLamp);
        /// <summary>
        /// The @ prefix only lets file serve as an identifier; the parameter is named file, and the
        /// value crosses as a BSTR.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetRtpReciveAlarmConfig([In, MarshalAs(UnmanagedType.BStr)] string @file);
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetRtpReciveAlarmConfig([MarshalAs(UnmanagedType.BStr)] out string @file);
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneSetStatusMessages([In] int phoneStates, [In] int buttonModes, [In] int buttonStates, out int requestId);
        /// <summary>
        /// Reports the same three ints, in the same order, that PhoneSetStatusMessages takes, so a
        /// reading can be passed back to the setter unchanged.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneGetStatusMessages(out int phoneStates, out int buttonModes, out int buttonStates);
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneDisplayControl([In] int mode, [In] int row, out int requestId);
        /// <summary>
        /// keyNumber crosses as a VARIANT, so a managed array passed here is wrapped as a
        /// SAFEARRAY. numEntries is sent alongside it as a separate int, and nothing in this
        /// declaration checks it against the array length.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PhoneLampControl([In] int mode, [In] int numEntries, [In, MarshalAs(UnmanagedType.Struct)] object keyNumber, out int requestId);
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetRtpEncryptionStatus(out int status);
        /// <summary>
        /// InstallConsolePKey takes a keyType int, while its counterpart UninstallConsolePKey takes
        /// no arguments; the Option pair below follows the same shape.
        /// </summary>
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int InstallConsolePKey([In] int keyType);
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int UninstallConsolePKey();
        [DispId(36)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int InstallOptionPKey([In] int keyType);
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int UninstallOptionPKey();
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetTalkMode([In] int talkMode);
        /// <summary>
        /// Takes no parameters, so the int result is the only value returned directly.
        /// </summary>
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetSystemDateTime();
    }

    /// <summary>
    /// Uses the same import pattern as the interface above, with its own Guid: declaration order
    /// fixes the vtable slots and the DispIds serve late binding. Device ids go into the Select
    /// calls as plain ints. The list and config calls pass their data as VARIANT objects that
    /// callers must cast.
    /// </summary>
    [ComImport]
    [Guid("E23A0ACB-DD6D-4308-B5CB-0A9BC3AEC041")]
    [TypeLibType(4288)]
    public interface ICygUsbDevCtrl
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SelectAudioDevice([In] int deviceId);
        /// <summary>
        /// Ids and names come back in two separate VARIANT out parameters rather than as pairs.
        /// Each VARIANT is converted to a managed object, and an empty one arrives as null.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetAudioDeviceList([MarshalAs(UnmanagedType.Struct)] out object deviceId, [MarshalAs(UnmanagedType.Struct)] out object deviceName);
        /// <summary>
        /// SelectSpecialAudioDevice is a second selection path beside SelectAudioDevice, with its
        /// own list getter and its own config calls below.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SelectSpecialAudioDevice([In] int deviceId);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetSpecialAudioDeviceList([MarshalAs(UnmanagedType.Struct)] out object deviceId, [MarshalAs(UnmanagedType.Struct)] out object deviceName);
        /// <summary>
        /// configList crosses as a VARIANT. Whatever managed object is passed is wrapped by the
        /// marshaller, and GetSpecialAudioDeviceConfig hands it back the same way as an object to
        /// cast.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetSpecialAudioDeviceConfig([In, MarshalAs(UnmanagedType.Struct)] object configList);
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetSpecialAudioDeviceConfig([MarshalAs(UnmanagedType.Struct)] out object configList);
    }

    /// <summary>
    /// Same import pattern as the interfaces above. Sessions and local previews are identified by
    /// BSTR string handles: StartMyVideo produces myVideoHandle and StartVideoSessionRequest
    /// produces conferenceHandle. The calls that name a preview or conference take those strings
    /// back. Window handles, widths and heights travel as 32-bit ints throughout.
    /// </summary>
    [ComImport]
    [Guid("D4011963-48EE-48D2-98F4-B742DF993C69")]
    [TypeLibType(4288)]
    public interface ICygVideo
    {
        /// <summary>
        /// InitializeVideo and ShutdownVideo each take a single int and no handle parameters.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int InitializeVideo([In] int licenseDeActivateMode);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ShutdownVideo([In] int licenseRelease);
        /// <summary>
        /// The window handle goes across as a 32-bit int together with width and height. The
        /// myVideoHandle string that comes out is what EndMyVideo, GetMyVideoShowSetting and
        /// SetMyVideoShowSetting take.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int StartMyVideo([In] int showWindowHandle, [In] int showWindowWidth, [In] int showWindowHeight, [MarshalAs(UnmanagedType.BStr)] out string myVideoHandle);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int EndMyVideo([In, MarshalAs(UnmanagedType.BStr)] string myVideoHandle);
        /// <summary>
        /// The preview handles arrive together in one VARIANT, converted to a managed object for
        /// the caller to cast.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMyVideoList([MarshalAs(UnmanagedType.Struct)] out object myVideoHandleList);
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int EndVideoSession([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle);
        /// <summary>
        /// Both local and remote endpoints are given as a BSTR address plus an int signalling port,
        /// followed by the window triple. The conferenceHandle that comes out is the string that
        /// SendVideoOn, SendVideoOff, GetVideoSessionState, EndVideoSession and the other
        /// conference calls take.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int StartVideoSessionRequest([In, MarshalAs(UnmanagedType.BStr)] string myIpAddress, [In] int mySignalingPortNumber, [In, MarshalAs(UnmanagedType.BStr)] string requestIpAddress, [In] int requestSignalingPortNumber, [In] int showWindowHandle, [In] int showWindowWidth, [In] int showWindowHeight, [MarshalAs(UnmanagedType.BStr)] out string conferenceHandle);
        /// <summary>
        /// Takes an existing conferenceHandle instead of producing one, plus the answerParticipant
        /// int and the same window handle, width and height triple as StartVideoSessionRequest.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int AnswerStartVideoSessionRequest([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, [In] int answerParticipant, [In] int showWindowHandle, [In] int showWindowWidth, [In] int showWindowHeight);
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SendVideoOn([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle);
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SendVideoOff([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle);
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoSendingState([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, out int videoSendingState);
        /// <summary>
        /// Handles and states come back as two separate VARIANTs, each converted to a managed
        /// object.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoSessionList([MarshalAs(UnmanagedType.Struct)] out object videoConferenceHandleList, [MarshalAs(UnmanagedType.Struct)] out object videoConferenceStateList);
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoSessionState([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, out int videoConferenceState);
        /// <summary>
        /// Four out values of mixed types are filled in one call. Each out string is converted from
        /// a BSTR and may be null, and partnerTerminal is a plain int.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoSessionPartnerInformation([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, [MarshalAs(UnmanagedType.BStr)] out string partnerNickname, out int partnerTerminal, [MarshalAs(UnmanagedType.BStr)] out string partnerExtension, [MarshalAs(UnmanagedType.BStr)] out string partnerIpAddress);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMyVideoMirrorSetting(out int mirrorShowSetting);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetMyVideoMirrorSetting([In] int mirrorShowSetting);
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMyVideoPauseStatus(out int pauseStatus);
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PauseMyVideo([In] int pauseStatus);
        /// <summary>
        /// Reads the same handle, width and height triple that SetVideoSessionShowSetting takes for
        /// a conference, so a reading can be passed straight back.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoSessionShowSetting([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight);
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetVideoSessionShowSetting([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, [In] int showWindowHandle, [In] int showWindowWidth, [In] int showWindowHeight);
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMyVideoShowSetting([In, MarshalAs(UnmanagedType.BStr)] string myVideoHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight);
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetMyVideoShowSetting([In, MarshalAs(UnmanagedType.BStr)] string myVideoHandle, [In] int showWindowHandle, [In] int showWindowWidth, [In] int showWindowHeight);
        /// <summary>
        /// frameRate and bitRate come out in the same order that SetSendVideoRateSetting takes
        /// them.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetSendVideoRateSetting(out int frameRate, out int bitRate);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetSendVideoRateSetting([In] int frameRate, [In] int bitRate);
        /// <summary>
        /// The capture device is named by a BSTR string. GetVideoCaptureDeviceList returns the
        /// available names as a VARIANT, and SetUseVideoCaptureDevice takes one name back as a
        /// string.
        /// </summary>
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetUseVideoCaptureDevice([MarshalAs(UnmanagedType.BStr)] out string videoCaptureDeviceName);
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetUseVideoCaptureDevice([In, MarshalAs(UnmanagedType.BStr)] string videoCaptureDeviceName);
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetVideoCaptureDeviceList([MarshalAs(UnmanagedType.Struct)] out object videoCaptureDeviceName);
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMemberInfoRelayInitialSetting(out int relayMode);
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetMemberInfoRelayInitialSetting([In] int relayMode);
        /// <summary>
        /// relayMode is an int here and in ChangeMemberInfoRelay, which applies per conference,
        /// while the InitialSetting pair above takes no conference handle.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMemberInfoRelay([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, out int relayMode);
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ChangeMemberInfoRelay([In, MarshalAs(UnmanagedType.BStr)] string conferenceHandle, [In] int relayMode);
        /// <summary>
        /// Six VARIANT out parameters are filled by one call, one for each attribute. The caller
        /// casts each to its managed form, and an empty VARIANT arrives as null.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetIndirectVideoMemberList([MarshalAs(UnmanagedType.Struct)] out object videoClientHandleList, [MarshalAs(UnmanagedType.Struct)] out object nicknameList, [MarshalAs(UnmanagedType.Struct)] out object terminalList, [MarshalAs(UnmanagedType.Struct)] out object extensionList, [MarshalAs(UnmanagedType.Struct)] out object ipAddressList, [MarshalAs(UnmanagedType.Struct)] out object signalingPortNumberList);
    }

    #endregion
}
