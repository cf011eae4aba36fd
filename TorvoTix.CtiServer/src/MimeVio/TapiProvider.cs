/*
 * Exposes the Windows TAPI line and phone functions of Tapi32.dll to managed code as static
 * P/Invoke declarations, together with shared memory, string and event helpers. The properties
 * TapiLine and TapiPhone each create one CTapiLine or CTapiPhone on first use and hook its
 * device-added and device-removed notifications, which are then re-raised through static events or
 * logged when nobody listens. Unmanaged memory comes either from a reusable pool whose buffers
 * carry their capacity in their first Int32, or from plain blocks tracked by BlockCount. String
 * helpers turn managed text into unmanaged strings and read VARSTRING results back, choosing
 * between ANSI and UTF-16 from the default encoding or from the data itself.
 */
using TorvoTix.UdpEvent;
using ElriNia;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MimeVio
{
    /// <summary>
    /// Every member is static, so the two device objects, the buffer pool, the counters and the
    /// default encoding are process-wide state shared by every caller.
    /// </summary>
    public class TapiProvider
    {
        // 
        // Summary:
        //     Accepts the offered call. Implemented as an asynchronous function.
        //
        // Parameters:
        //   hCall:
        //     Call handle of the call to be accepted.
        //
        //   UserUserInfo:
        //     Pointer to a buffer containing User-to-User information to be sent to the calling
        //     party.
        //
        //   dwSize:
        //     Size, in bytes, of the User-to-User information contained in buffer pointed to
        //     by UserUserInfo.
        [DllImport("Tapi32.dll", EntryPoint = "lineAccept", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineAccept(uint hCall, byte[] UserUserInfo, uint dwSize);

        /// <summary>
        /// Returns a raw int rather than LineErrReturn; TAPI runs this asynchronously, so a
        /// positive value is a request ID whose outcome arrives later as a LINE_REPLY message, and
        /// a negative value is an immediate error.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineAddToConference", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineAddToConference(uint hConfCall, uint hConsultCall);

        /// <summary>
        /// Also asynchronous in TAPI; UserUserInfo may be null with dwSize 0 when no user-to-user
        /// data is to be sent.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineAnswer", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineAnswer(uint hCall, byte[] UserUserInfo, int dwSize);

        /// <summary>
        /// The entry point names the wide-character export directly, and CharSet.Auto marshals
        /// DestAddress as UTF-16 on Windows NT-based systems, matching it.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineBlindTransferW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineBlindTransfer(uint hCall, string DestAddress, int dwCountry);

        [DllImport("Tapi32.dll", EntryPoint = "lineClose", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineClose(uint hLine);

        /// <summary>
        /// TAPI writes the completion ID through completionID when the request completes, so that
        /// memory has to stay allocated until the LINE_REPLY for this request arrives.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineCompleteCall", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineCompleteCall(uint hCall, IntPtr completionID, int dwCompletionMode,
          int dwMessageID = 0);

        /// <summary>
        /// lphConfCall is only filled when dwTransferMode asks for a conference; for a plain
        /// transfer IntPtr.Zero can be passed.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineCompleteTransfer", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineCompleteTransfer(uint hCall, uint hConsultCall, IntPtr lphConfCall,
          ElriNia.LineTransferMode dwTransferMode);

        /// <summary>
        /// Shows a modal configuration dialog owned by hwndOwner; there is no SetLastError here, so
        /// failures are read only from the returned code.
        /// </summary>
        [DllImport("tapi32.dll", EntryPoint = "lineConfigDialogW", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineConfigDialog(int dwDeviceID, IntPtr hwndOwner,
           string lpszDeviceClass);

        /// <summary>
        /// Releases this application's handle to the call; after success the hCall value must not
        /// be passed to any other function here.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDeallocateCall", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineDeallocateCall(uint hCall);

        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecific(uint hLine, int dwAddressID, uint hCall, IntPtr lpParams, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "lineDevSpecificFeature", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDevSpecificFeature(uint hLine, int dwFeature, IntPtr lpParams, int dwSize);

        /// <summary>
        /// Asynchronous like lineMakeCall: a positive result is a request ID, not a success flag.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineDialW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDial(uint hCall, string DestAddress, int dwCountry);

        [DllImport("Tapi32.dll", EntryPoint = "lineDrop", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineDrop(uint hCall, string UserInfo, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "lineForwardW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineForward(uint hLine, uint bAllAddresses, uint dwAddressID,
          IntPtr lpForwardList, uint dwRingNoAnswer, IntPtr lphConsultCall, IntPtr lpCallParams);

        /// <summary>
        /// The caller's buffer is a TAPI variable-size structure whose first Int32 is dwTotalSize;
        /// if it is too small TAPI reports the required size in dwNeededSize and the call has to be
        /// repeated with a larger buffer.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineGetAddressCapsW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetAddressCaps(uint hLineApp, int dwDeviceID, int dwAddressID,
           int dwAPIVersion, int dwExtVersion, IntPtr lpAddressCaps);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetAddressIDW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetAddressID(uint hLine, out int id, int dwAddressMode,
           string lpsAddress, int dwLen);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetAddressStatus", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetAddressStatus(uint hLine, int dwAddress,
           IntPtr lpAddressStatus);

        /// <summary>
        /// Same variable-size rule as lineGetAddressCaps: lpCallInfo must start with dwTotalSize
        /// set to the real buffer size.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineGetCallInfoW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetCallInfo(uint hCall, IntPtr lpCallInfo);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetCallStatus", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetCallStatus(uint hCall, IntPtr lpCallStatus);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetCountryW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetCountry(int dwCountryID, int dwAPIVersion, IntPtr lpLineCountryList);

        /// <summary>
        /// dwAPIVersion should be the version agreed by lineNegotiateAPIVersion for this device,
        /// and dwExtVersion is 0 when no extension version was negotiated.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineGetDevCapsW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetDevCaps(uint hLineApp, int dwDeviceID, int dwAPIVersion,
           int dwExtVersion, IntPtr lpLineDevCaps);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetDevConfig", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetDevConfig(uint dwDeviceID, ref VarString DeviceConfig,
           string DeviceClass);

        /// <summary>
        /// DeviceID receives a VARSTRING, so a buffer from AllocVarString fits here and its text
        /// can be read back with GetVarString; dwSelect picks whether hLine, dwAddressID or hCall
        /// identifies the object.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineGetID", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetID(uint hLine, uint dwAddressID, uint hCall, int dwSelect,
           IntPtr DeviceID, string DeviceClass);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetLineDevStatus", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetLineDevStatus(uint hLine, IntPtr lpDevStatus);

        /// <summary>
        /// Only meaningful when lineInitializeEx selected event or completion-port notification;
        /// dwTimeout is in milliseconds.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineGetMessage", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetMessage(uint hLine, IntPtr lpMsg, int dwTimeout);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetNumRings", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetNumRings(uint hLine, int dwAddressID, out int lpdwNumRings);

        [DllImport("Tapi32.dll", EntryPoint = "lineGetStatusMessages", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineGetStatusMessages(uint hLine, out LineStates dwLineStates,
            out LineAddressState dwAddressStates);

        [DllImport("Tapi32.dll", EntryPoint = "lineHandoffW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineHandoff(uint hCall, IntPtr fileName, int dwMediaMode);

        [DllImport("Tapi32.dll", EntryPoint = "lineHold", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineHold(uint hCall);

        /// <summary>
        /// Older ANSI entry point; it hands back the application handle as an IntPtr while the
        /// other functions here take it as uint, so a caller mixing them has to convert.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineInitialize", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern LineErrReturn lineInitialize(out IntPtr hLineApp, IntPtr hAppHandle,
           LineCallBack lCalllBack, string FriendlyAppName, out uint NumDevices);

        /// <summary>
        /// APIVersion goes in as the highest version the application supports and comes back as the
        /// highest TAPI supports. The marshalled callback does not keep the LineCallBack delegate
        /// alive, so the caller must hold a reference to it for as long as TAPI may call it.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineInitializeExW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineInitializeEx(out uint hLineApp, IntPtr hAppHandle,
           LineCallBack lCalllBack, string FriendlyAppName, out Int32 NumDevices, ref Int32 APIVersion,
           ref LineInitializeExParams lineExInitParams);

        /// <summary>
        /// hCall must point to memory that stays valid until the LINE_REPLY for this request; the
        /// call handle written there is only usable once that reply reports success.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineMakeCallW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineMakeCall(uint hLine, IntPtr hCall, string DestAddress, int CountryCode,
           IntPtr lpCallParams);

        /// <summary>
        /// The version agreed here is the one to pass on to lineOpen, lineGetDevCaps and
        /// lineNegotiateExtVersion for the same device.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineNegotiateAPIVersion", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineNegotiateAPIVersion(uint hLineApp, int dwDeviceID, int dwAPILowVersion,
           int dwAPIHighVersion, out int lpdwAPIVersion, out LineExtensionId lpExtensionID);

        [DllImport("Tapi32.dll", EntryPoint = "lineNegotiateExtVersion", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineNegotiateExtVersion(uint hLineApp, int dwDeviceID,
           int dwAPIVersion, int dwExtLowVersion, int dwExtHighVersion, out int dwExtVersion);

        /// <summary>
        /// dwCallbackInstance is handed back unchanged in every callback for this line, which is
        /// how one callback can tell several open lines apart.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineOpenW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineOpen(uint hLineApp, int dwDeviceID, out uint hLine,
           int dwAPIVersion, int dwExtVersion, int dwCallbackInstance, LineCallPrivilege dwPrivileges,
           LineMediaMode dwMediaModes, LineCallParams lpCallParams);

        [DllImport("Tapi32.dll", EntryPoint = "lineParkW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int linePark(uint hCall, int dwParkMode, string lpszDirDest, IntPtr lpszNoDirAddress);

        [DllImport("Tapi32.dll", EntryPoint = "linePickupW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int linePickup(uint hLine, uint dwAddressID, IntPtr lpHCall, string lpszDestAddress,
           string lpszGroupID);

        [DllImport("Tapi32.dll", EntryPoint = "linePrepareAddToConference", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int linePrepareAddToConference(uint hConfCall, IntPtr hConsultCall,
          IntPtr lpCallParams);

        [DllImport("Tapi32.dll", EntryPoint = "lineRedirectW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineRedirect(uint hCall, string lpszDirDest, int dwCountryCode);

        [DllImport("Tapi32.dll", EntryPoint = "lineRegisterRequestRecipient", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineRegisterRequestRecipient(uint hLineApp, int dwRegInstance, int dwRequestMode,
           int bEnable);

        [DllImport("Tapi32.dll", EntryPoint = "lineRemoveFromConference", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineRemoveFromConference(uint hCall);

        [DllImport("Tapi32.dll", EntryPoint = "lineSecureCall", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineSecureCall(uint hCall);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetAppSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineSetAppSpecific(uint hCall, int details);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetCallParams", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineSetCallParams(uint hCall, int dwBearerMode,
          int dwMinRate, int dwMaxRate, IntPtr dialParams);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetCallPrivilege", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineSetCallPrivilege(uint hCall, int dwPrivilege);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetNumRings", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineSetNumRings(uint hLine, int dwAddressID, int dwNumRings);

        /// <summary>
        /// The two flag sets choose which line and address state changes TAPI reports for this
        /// line; passing zero for both turns those messages off.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineSetStatusMessages", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineSetStatusMessages(uint hLine,
            LineStates dwLineStates, LineAddressState dwAddressStates);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetupConferenceW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineSetupConference(uint hCall, uint hLine, IntPtr lphConfCall,
            IntPtr lphConsultCall, int dwNumParties, IntPtr lpCallParams);

        [DllImport("Tapi32.dll", EntryPoint = "lineSetupTransferW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineSetupTransfer(uint hCall, IntPtr lphConsultCall, IntPtr lpCallParams);

        /// <summary>
        /// Shutting down the application handle also closes every line opened through it, so
        /// handles from lineOpen are invalid afterwards.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineShutdown", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineShutdown(uint hTapi);

        [DllImport("Tapi32.dll", EntryPoint = "lineSwapHold", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineSwapHold(uint hActiveCall, uint hHeldCall);

        /// <summary>
        /// lpTranslateOutput follows the same variable-size rule, with dwTotalSize in its first
        /// Int32.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "lineTranslateAddressW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern LineErrReturn lineTranslateAddress(uint hLineApp, int dwDeviceID, int dwAPIVersion,
            string AddressIn, uint dwCard, uint dwTranslateOptions, IntPtr lpTranslateOutput);

        [DllImport("Tapi32.dll", EntryPoint = "lineUncompleteCall", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineUncompleteCall(uint hLine, int dwCompletionID);

        [DllImport("Tapi32.dll", EntryPoint = "lineUnhold", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineUnhold(uint hHeldCall);

        [DllImport("Tapi32.dll", EntryPoint = "lineUnpark", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int lineUnpark(uint hLine, uint dwAddressID, IntPtr lphCall, string lpszDestAddress);

        [DllImport("tapi32.dll", EntryPoint = "lineTranslateDialogW", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineTranslateDialog(uint hLineApp, int dwDeviceID, int dwAPIVersion,
            IntPtr hwndOwner, string lpszAddressIn);

        /// <summary>
        /// The provider ID comes back as an IntPtr but lineRemoveProvider takes a uint, so the
        /// value has to be converted before removing the provider.
        /// </summary>
        [DllImport("tapi32.dll", EntryPoint = "lineAddProviderW", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineAddProvider(
            string lpszProviderFilename,
            IntPtr hwndOwner,
            out IntPtr lpdwPermanentProviderID
            );

        [DllImport("tapi32.dll", EntryPoint = "lineRemoveProvider", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineRemoveProvider(
            uint dwPermanentProviderID,
            IntPtr hwndOwner
            );

        /// <summary>
        /// lpProviderList is another variable-size TAPI structure whose first Int32 must hold its
        /// total size.
        /// </summary>
        [DllImport("tapi32.dll", EntryPoint = "lineGetProviderList", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineGetProviderList(
            uint dwApiVersion,
            IntPtr lpProviderList
            );

        [DllImport("tapi32.dll", EntryPoint = "lineGetTranslateCaps", CharSet = CharSet.Auto)]
        internal static extern LineErrReturn lineGetTranslateCaps(
            uint hLineApp,
            int dwApiVersion,
            IntPtr lpCaps
            );


        /// <summary>
        /// The phone declarations mirror the line ones for phone devices: handles are uint, and
        /// failures come back as PhoneErrReturn where the return is typed that way, or as a raw int
        /// otherwise.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "phoneClose", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneClose(uint hPhone);

        [DllImport("Tapi32.dll", EntryPoint = "phoneConfigDialogW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneConfigDialog(int dwDeviceId, IntPtr hwndOwner,
            string lpcDevClass);

        [DllImport("Tapi32.dll", EntryPoint = "phoneDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneDevSpecific(uint hPhone, IntPtr lpParams, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetButtonInfoW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetButtonInfo(uint hPhone, int dwButtonID, IntPtr lpButtonInfo);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetData", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetData(uint hPhone, int dwDataID, IntPtr lpData, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetDevCapsW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetDevCaps(uint hPhoneApp, int dwDeviceID, int dwAPIVersion,
            int dwExtVersion, IntPtr lpPhoneCaps);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetDisplay", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetDisplay(uint hPhone, IntPtr lpDisplay);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetGain", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetGain(uint hPhone, int dwHookswitchDev, out int dwGain);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetHookSwitch", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetHookSwitch(uint hPhone, out int dwHookswitchDev);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetIDW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetID(uint hPhone, IntPtr lpDeviceID, string lpszDeviceClass);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetLamp", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetLamp(uint hPhone, int dwLampID, out int dwLampMode);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetMessage", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetMessage(uint hPhone, IntPtr lpMessage, int dwTimeout);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetRing", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetRing(uint hPhone, out int dwRingMode, out int dwVolume);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetStatusW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetStatus(uint hPhone, IntPtr lpPhoneStatus);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetStatusMessages", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetStatusMessages(uint hPhone,
            out int dwPhoneStates, out int dwButtonModes, out int dwButtonStates);

        [DllImport("Tapi32.dll", EntryPoint = "phoneGetVolume", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneGetVolume(uint hPhone, int dwHookswitchDev, out int dwVolume);

        /// <summary>
        /// Reuses the LineCallBack delegate type for phone callbacks, so the same keep-alive rule
        /// as for lineInitializeEx applies to pCallBack.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "phoneInitializeExW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneInitializeEx(out uint hPhoneApp, IntPtr hAppHandle,
            LineCallBack pCallBack, string FriendlyAppName, out Int32 NumDevices, ref Int32 APIVersion,
            ref PhoneInitializeExParams phoneExInitParams);

        [DllImport("Tapi32.dll", EntryPoint = "phoneNegotiateAPIVersion", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneNegotiateAPIVersion(uint hPhoneApp, int dwDeviceID,
            int dwAPILowVersion, int dwAPIHighVersion, out int lpdwAPIVersion, out PhoneExtensionId lpExtensionID);

        [DllImport("Tapi32.dll", EntryPoint = "phoneNegotiateExtVersion", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneNegotiateExtVersion(uint hPhoneApp, int dwDeviceID, int dwAPIVersion,
           int dwExtLowVersion, int dwExtHighVersion, out int dwExtVersion);

        /// <summary>
        /// dwAPIVersion should come from phoneNegotiateAPIVersion for this device;
        /// dwCallbackInstance comes back in each callback for the opened phone.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "phoneOpen", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneOpen(uint hPhoneApp, int dwDeviceID, out uint hPhone,
            int dwAPIVersion, int dwExtVersion, int dwCallbackInstance, PhonePrivilege dwPrivileges);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetButtonInfoW", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetButtonInfo(uint hPhone, int dwButtonID, IntPtr lpButtonInfo);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetData", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetData(uint hPhone, int dwDataID, IntPtr lpData, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetDisplay", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetDisplay(uint hPhone, int dwRow, int dwCol, IntPtr lpsDisplay, int dwSize);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetGain", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetGain(uint hPhone, int dwHookSwitchDev, int dwGain);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetHookSwitch", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetHookSwitch(uint hPhone, int dwHookSwitchDevs, int dwHookSwitchMode);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetLamp", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetLamp(uint hPhone, int dwLampID, int dwLampMode);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetRing", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetRing(uint hPhone, int dwRingMode, int dwVolume);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetStatusMessages", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetStatusMessages(uint hPhoneApp,
            int dwPhoneStates, int dwButtonModes, int dwButtonStates);

        [DllImport("Tapi32.dll", EntryPoint = "phoneSetVolume", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int phoneSetVolume(uint hPhone, int dwHookSwitchDev, int dwVolume);

        /// <summary>
        /// Ends this application's use of the phone API for hPhoneApp; phone handles opened through
        /// it are no longer valid afterwards.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "phoneShutdown", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern PhoneErrReturn phoneShutdown(uint hPhoneApp);

        #region events
        /// <summary>
        /// Shared signature of the four static events below; the argument is the device number
        /// passed on from the line or phone object.
        /// </summary>
        public delegate void DeviceChanged(int dwId);
        /// <summary>
        /// Raised from OnLineAdded once TapiLine has created its CTapiLine; when nothing is
        /// subscribed the id is only written to the log.
        /// </summary>
        public static event DeviceChanged LineCreated;
        public static event DeviceChanged LineRemoved;
        public static event DeviceChanged PhoneCreated;
        public static event DeviceChanged PhoneRemoved;
        #endregion

        /// <summary>
        /// Backing field for TapiLine; assigning it directly instead of going through the getter
        /// skips the LineAdded and LineRemoved hookup.
        /// </summary>
        internal static CTapiLine tapiLine = null;
        public static ITapiLine TapiLine
        {
            get
            {
                // Only the first read creates the object and subscribes, so every later read
                // returns the same instance with exactly one pair of handlers attached.
                if (tapiLine == null)
                {
                    tapiLine = new CTapiLine();
                    tapiLine.LineAdded += new DeviceChanged(OnLineAdded);
                    tapiLine.LineRemoved += new DeviceChanged(OnLineRemoved);
                }
                return tapiLine;
            }
        }

        /// <summary>
        /// Backing field for TapiPhone; like tapiLine, setting it directly skips the event hookup
        /// in the getter.
        /// </summary>
        internal static CTapiPhone tapiPhone = null;
        public static ITapiPhone TapiPhone
        {
            get
            {
                // Created on first read only; OnPhoneCreate and OnPhoneRemoved are attached once
                // to that instance and relayed through PhoneCreated and PhoneRemoved.
                if (tapiPhone == null)
                {
                    tapiPhone = new CTapiPhone();
                    tapiPhone.OnPhoneCreate += new PhoneCreateEvent(OnPhoneCreated);
                    tapiPhone.OnPhoneRemoved += new PhoneCreateEvent(OnPhoneRemoved);
                }
                return tapiPhone;
            }
        }


        #region heap stuff
        /// <summary>
        /// Idle buffers returned through FreeHGlobal; each starts with the Int32 capacity written
        /// when AllocHGlobal first allocated it. The list itself is the lock object for every
        /// access.
        /// </summary>
        private static List<IntPtr> Buffers = new List<IntPtr>();
        /// <summary>
        /// BlockCount rises in allocBlock and StringToIntPtr and falls in freeBlock and
        /// FreeStringPtr; BufferCount rises on each AllocHGlobal and falls on each FreeHGlobal of a
        /// non-zero pointer, so either one above zero means memory is still handed out.
        /// </summary>
        public static int BlockCount = 0;
        public static int BufferCount = 0;
        /// <summary>
        /// Number of idle buffers waiting in the pool, not the number in use.
        /// </summary>
        public static int HeapCount
        {
            get
            {
                return Buffers.Count;
            }
        }
        /// <summary>
        /// First fit over the pool: the first buffer whose stored capacity is at least size is
        /// taken out and returned as it is, without clearing. With a pool holding 64 and 512 byte
        /// buffers, a request for 100 gets the 512 byte one and a request for 40 gets the 64 byte
        /// one.
        /// </summary>
        public static IntPtr AllocHGlobal(int size)
        {
            IntPtr ptr = IntPtr.Zero;
            int bufSize = 0;
            lock (Buffers)
            {
                for (int i = 0; i < Buffers.Count; ++i)
                {
                    // Reuse depends on the first Int32 of a pooled buffer still holding a capacity
                    // no larger than its real allocation when it comes back through FreeHGlobal.
                    bufSize = Marshal.ReadInt32(Buffers[i]);
                    if (bufSize >= size)
                    {
                        ptr = Buffers[i];
                        Buffers.RemoveAt(i);
                        break;
                    }
                }
                // No pooled buffer was big enough, so a new one is allocated and its size stored
                // at offset 0, the same place TAPI variable-size structures keep dwTotalSize.
                if (ptr == IntPtr.Zero)
                {
                    ptr = Marshal.AllocHGlobal(size);
                    Marshal.WriteInt32(ptr, size);
                }
            }
            // Counts every buffer handed out, whether it was reused or freshly allocated.
            BufferCount++;
            return ptr;
        }
        /// <summary>
        /// Only pointers from AllocHGlobal belong here, because the next AllocHGlobal reads their
        /// first Int32 as capacity; IntPtr.Zero is ignored and does not change BufferCount, and any
        /// exception is swallowed.
        /// </summary>
        public static void FreeHGlobal(IntPtr ptr)
        {
            try
            {
                if (ptr != IntPtr.Zero)
                {
                    lock (Buffers)
                    {
                        // The pool holds at most 1000 idle buffers; once full, returned buffers
                        // are released to the system instead.
                        if (Buffers.Count < 1000)
                            Buffers.Add(ptr);
                        else
                            Marshal.FreeHGlobal(ptr);
                        BufferCount--;
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Unpooled allocation with uninitialized contents, counted in BlockCount; it has to be
        /// released with freeBlock or FreeStringPtr, never FreeHGlobal, which would put it into the
        /// pool without a size header.
        /// </summary>
        public static IntPtr allocBlock(int size)
        {
            IntPtr ret = Marshal.AllocHGlobal(size);
            BlockCount++;
            return ret;
        }
        /// <summary>
        /// IntPtr.Zero is ignored and leaves BlockCount unchanged; exceptions from the release are
        /// swallowed.
        /// </summary>
        public static void freeBlock(IntPtr ptr)
        {
            try
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                    BlockCount--;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region varstring
        /// <summary>
        /// UTF-16 is the default, so unless DefaultEncoding is changed, strings go out through
        /// StringToHGlobalUni and VARSTRINGs are requested in Unicode format.
        /// </summary>
        private static Encoding defEncoding = Encoding.Unicode;
        private static int defStringFormat = (int)StringFormat.UNICODE;
        public static Encoding DefaultEncoding
        {
            get { return defEncoding; }
            // A multi-byte encoding forces the format to UNICODE, but a single-byte one leaves it
            // unchanged, so switching from Unicode to Encoding.ASCII still leaves
            // DefaultStringFormat at UNICODE.
            set
            {
                defEncoding = value;
                if (!defEncoding.IsSingleByte)
                    defStringFormat = (int)StringFormat.UNICODE;
            }
        }
        /// <summary>
        /// Set independently of DefaultEncoding; nothing in this class reads it apart from this
        /// getter, since AllocVarString and StringToIntPtr decide by DefaultEncoding.
        /// </summary>
        public static Int32 DefaultStringFormat
        {
            get { return defStringFormat; }
            set { defStringFormat = value; }
        }
        /// <summary>
        /// Decodes the whole array with the default encoding; a null array throws at text.Length
        /// before any decoding happens.
        /// </summary>
        public static string GetString(byte[] text)
        {
            return GetString(text, 0, text.Length, defEncoding);
        }

        public static string GetString(byte[] text, int start, int len)
        {
            return GetString(text, start, len, defEncoding);
        }
        /// <summary>
        /// A new decoder is taken for each call, so no partial-character state carries over from
        /// one call to the next.
        /// </summary>
        public static string GetString(byte[] text, int start, int len, Encoding enc)
        {
            return StringFromByteArray(text, start, len, enc.GetDecoder());
        }

        /// <summary>
        /// ByteArrayToString
        /// handle conversion of multi-byte encoded array
        /// to a string.
        /// </summary>
        internal static string StringFromByteArray(byte[] arr, int offset,
          int len, Decoder dec)
        {
            // Because of short-circuiting, a null arr with len 0 returns empty, while a null arr
            // with a positive len throws here, outside the try block.
            if (len == 0 || arr.Length == 0)
                return string.Empty;
            if (dec == null)
                return string.Empty;
            // The capacity is the byte count, which is at least the character count for the
            // encodings used here.
            StringBuilder s = new StringBuilder(len);
            try
            {
                // cannot use Encoding.GetString() or Encoding.GetChars
                // due to issue with DBCS.  MSDN indicates that any
                // invalid bytes will be replaced by '?'.  there was
                // never any ? in the array and the first 2 bytes
                // of the array were added to those of the next byte
                // resulting in one invalid double-byte char

                int count = dec.GetCharCount(arr, offset, len);
                char[] chars = new char[count];
                dec.GetChars(arr, offset, len, chars, 0);
                // Output stops at the first control character, not just at a NUL: UTF-16 bytes for
                // "AB", NUL, "C" give "AB", and a tab or line break also ends the string.
                foreach (Char c in chars)
                {
                    if (char.GetUnicodeCategory(c) != System.Globalization.
                      UnicodeCategory.Control)
                        s.Append(c.ToString());
                    else
                        return s.ToString();
                }
            }
            catch
            {
            }
            // Reached when the characters run out or after a decoding exception, such as offset
            // and len running past the array, which leaves the builder empty.
            return s.ToString();
        }

        /// <summary>
        /// Counterpart of StringToIntPtr; it decrements the same BlockCount as freeBlock, so it can
        /// also release allocBlock memory, and IntPtr.Zero is ignored.
        /// </summary>
        public static void FreeStringPtr(IntPtr ptr)
        {
            try
            {
                if (ptr != IntPtr.Zero)
                {
                    BlockCount--;
                    Marshal.FreeHGlobal(ptr);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Picks ANSI or UTF-16 by whether DefaultEncoding is single-byte; DefaultStringFormat
        /// plays no part.
        /// </summary>
        public static IntPtr StringToIntPtr(string text, out int len)
        {
            return StringToIntPtr(text, defEncoding.IsSingleByte, out len);
        }
        /// <summary>
        /// len is the byte length without the terminating NUL the marshaller appends: "COM1" gives
        /// 4 in single-byte mode and 8 in UTF-16 mode. The result must be released with
        /// FreeStringPtr.
        /// </summary>
        public static IntPtr StringToIntPtr(string text, bool singleByte, out int len)
        {
            IntPtr ret = IntPtr.Zero;
            len = 0;
            if (singleByte)
            {
                // StringToHGlobalAnsi converts with the system ANSI code page, not with
                // DefaultEncoding, even when that encoding is a different single-byte one.
                ret = Marshal.StringToHGlobalAnsi(text);
                len = text.Length;
            }
            else
            {
                ret = Marshal.StringToHGlobalUni(text);
                len = text.Length * 2;
            }
            BlockCount++;
            return ret;
        }
        /// <summary>
        /// The block is the VarString header plus bufSize bytes of string space, and dwTotalSize
        /// records that sum so TAPI knows how much it may fill. It comes from allocBlock, so it
        /// must be freed with freeBlock.
        /// </summary>
        public static IntPtr AllocVarString(int bufSize)
        {
            VarString vs = new VarString();
            vs.dwTotalSize = Marshal.SizeOf(vs) + bufSize;
            if (defEncoding.IsSingleByte)
                vs.dwStringFormat = (int)StringFormat.ASCII;
            else
                vs.dwStringFormat = (int)StringFormat.UNICODE;
            IntPtr ptr = allocBlock(vs.dwTotalSize);
            // Only the header is written; the string space after it keeps whatever the fresh
            // allocation contained until TAPI fills it.
            Marshal.StructureToPtr(vs, ptr, true);
            return ptr;
        }
        /// <summary>
        /// Reads a VARSTRING filled by TAPI; an empty string comes back when dwStringSize or
        /// dwStringOffset is zero.
        /// </summary>
        public static string GetVarString(IntPtr ptr)
        {
            string strRet = string.Empty;
            VarString vs = new VarString();
            Marshal.PtrToStructure(ptr, vs);
            if (vs.dwStringSize > 0 && vs.dwStringOffset > 0)
            {
                // Copies dwTotalSize bytes, the size the buffer was created with, so the string
                // offset and size are indexed inside that copy.
                byte[] byteArray = new byte[vs.dwTotalSize];
                Marshal.Copy(ptr, byteArray, 0, byteArray.Length);
                Encoding enc = Encoding.ASCII;
                if (vs.dwStringFormat == (int)StringFormat.UNICODE)
                    enc = Encoding.Unicode;
                else
                {
                    // Even when the format field does not say UNICODE, a zero second byte is taken
                    // as UTF-16, since Latin text in UTF-16LE has a zero high byte: "A" arrives as
                    // 0x41 0x00. A string of a single byte stays ASCII.
                    if ((vs.dwStringSize > 1) && (byteArray[vs.dwStringOffset + 1] == 0))
                        enc = Encoding.Unicode;
                }
                strRet = enc.GetString(byteArray, vs.dwStringOffset, vs.dwStringSize);
                // Trailing NUL characters are trimmed from the decoded text: "COM3" followed by
                // two NULs gives "COM3", and a string of only NULs gives an empty string.
                int i = strRet.Length;
                for (; i > 0; --i)
                {
                    if (strRet[i - 1] != '\0')
                        break;
                }
                if (i < strRet.Length)
                {
                    if (i == 0)
                        strRet = string.Empty;
                    else
                        strRet = strRet.Substring(0, i);
                }
            }
            return strRet;
        }
        #endregion

        #region event dispatch
        /// <summary>
        /// With at least one LineCreated subscriber the id is forwarded and not logged; with none
        /// it is only logged.
        /// </summary>
        private static void OnLineAdded(int dwId)
        {
            if (LineCreated != null)
            {
                LineCreated(dwId);
                return;
            }
            LogUtil.Log("TapiProvider.OnLineAdded: {0}", dwId);
        }
        /// <summary>
        /// Same forward-or-log rule for lines removed by CTapiLine.
        /// </summary>
        private static void OnLineRemoved(int dwId)
        {
            if (LineRemoved != null)
            {
                LineRemoved(dwId);
                return;
            }
            LogUtil.Log("TapiProvider.OnLineRemoved: {0}", dwId);
        }
        /// <summary>
        /// Relays CTapiPhone's OnPhoneRemoved notification to PhoneRemoved subscribers, or logs the
        /// device id when there are none.
        /// </summary>
        private static void OnPhoneRemoved(int deviceId)
        {
            if (PhoneRemoved != null)
            {
                PhoneRemoved(deviceId);
                return;
            }
            LogUtil.Log("TapiProvider.OnPhoneRemoved: {0}", deviceId);
        }

        /// <summary>
        /// Relays CTapiPhone's OnPhoneCreate notification to PhoneCreated subscribers, or logs the
        /// device id when there are none.
        /// </summary>
        private static void OnPhoneCreated(int deviceId)
        {
            if (PhoneCreated != null)
            {
                PhoneCreated(deviceId);
                return;
            }
            LogUtil.Log("TapiProvider.OnPhoneCreated: {0}", deviceId);
        }
        #endregion
    }
}
