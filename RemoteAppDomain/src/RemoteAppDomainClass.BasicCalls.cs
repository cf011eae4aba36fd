/*
 * Forwards each IRemoteAppDomainClass call to the matching Core-prefixed method on
 * m_remoteObjMethod, passing every argument through in the same order and handing back the
 * callee's out values unchanged. Every method wraps that single call in a try with a bare catch,
 * so no exception leaves this class. Instead, rvResult is set to 1 and every other out parameter
 * is reset, strings to an empty string and numbers to 0. The methods share no state beyond
 * m_remoteObjMethod and make no checks of their own, so argument ranges and the order of calls are
 * left to the caller and the callee. As explicit interface implementations on a
 * MarshalByRefObject, they are reachable only through an IRemoteAppDomainClass reference, which
 * may be a remoting proxy.
 */
using System;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace RemoteAppDomain
{
    public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
    {
        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnInitialize(int mode, out int rvResult)
        {
            // The forwarded call is the whole body. mode is passed as given, with no range check
            // in this layer, so any int the caller sends reaches CoreCygCmnInitialize.
            try
            {
                m_remoteObjMethod.CoreCygCmnInitialize(mode, out rvResult);
            }
            catch
            {
                // A bare catch also traps exceptions not derived from Exception. Assigning
                // rvResult here is required by the language, because an out parameter must be set
                // on every path that returns normally; removing this line would not compile.
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnShutdown(out int rvResult)
        {
            try
            {
                // Nothing here marks this object as shut down. A later call through this class
                // still goes to m_remoteObjMethod, and what happens then is decided by the callee
                // alone.
                m_remoteObjMethod.CoreCygCmnShutdown(out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetPhoneUiSpec(string phoneUiType, out int rvResult)
        {
            try
            {
                // phoneUiType is forwarded even when null or empty. Any check belongs to the
                // callee, and an exception it throws for such input ends as rvResult 1 in the
                // catch below.
                m_remoteObjMethod.CoreCygCmnSetPhoneUiSpec(phoneUiType, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetNatUse(int useNatIs, out int rvResult)
        {
            try
            {
                // useNatIs is an int rather than a bool, and no filtering happens here. A value
                // such as 2 reaches CoreCygCmnSetNatUse exactly as sent.
                m_remoteObjMethod.CoreCygCmnSetNatUse(useNatIs, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetSystemMode(int systemMode, out int rvResult)
        {
            try
            {
                // systemMode goes through without validation. Reading it back is done by the
                // getter below, which asks the callee again instead of using any copy kept in this
                // class.
                m_remoteObjMethod.CoreCygCmnSetSystemMode(systemMode, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetSystemMode(out int systemMode, out int rvResult)
        {
            try
            {
                // If the callee throws after it has already written systemMode, the catch below
                // overwrites that partial value. So on failure the caller always sees the reset
                // value, never a half-finished one.
                m_remoteObjMethod.CoreCygCmnGetSystemMode(out systemMode, out rvResult);
            }
            catch
            {
                // Worked case: a throw gives systemMode 0 and rvResult 1. Because 0 is also a
                // plain int the callee could return, callers should test rvResult before trusting
                // systemMode.
                systemMode = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetLocalIpAddress(string localIpAddress, out int rvResult)
        {
            try
            {
                // The address text is not parsed or validated here. An empty string or malformed
                // text goes straight to the callee, and only the callee's rvResult or an exception
                // reports a problem.
                m_remoteObjMethod.CoreCygCmnSetLocalIpAddress(localIpAddress, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetServerInfo(string ipAddress, int sipPortNumber, int ctiPortNumber, out int rvResult)
        {
            try
            {
                // Both ports pass through as ints with no 0 to 65535 check. For example, 70000
                // reaches CoreCygCmnSetServerInfo unchanged, and any rejection must come from the
                // callee as an rvResult code or a caught exception.
                m_remoteObjMethod.CoreCygCmnSetServerInfo(ipAddress, sipPortNumber, ctiPortNumber, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetServerInfo(out string ipAddress, out int sipPortNumber, out int ctiPortNumber, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetServerInfo(out ipAddress, out sipPortNumber, out ctiPortNumber, out rvResult);
            }
            catch
            {
                // Strings are reset to an empty string rather than left null, so on this failure
                // path a caller can read ipAddress.Length without a null check. Both ports come
                // back as 0.
                ipAddress = "";
                sipPortNumber = 0;
                ctiPortNumber = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetE911DialogWording(string mainDialogString, string moreInfoDialogString, out int rvResult)
        {
            try
            {
                // Both dialog strings travel in one call, so a failure yields a single rvResult
                // for the pair. Nothing here tells the caller which of the two strings caused it.
                m_remoteObjMethod.CoreCygCmnSetE911DialogWording(mainDialogString, moreInfoDialogString, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetE911DialogWording(out string mainDialogString, out string moreInfoDialogString, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetE911DialogWording(out mainDialogString, out moreInfoDialogString, out rvResult);
            }
            catch
            {
                // Both strings are reset on failure, even if the callee had already filled
                // mainDialogString before it threw.
                mainDialogString = "";
                moreInfoDialogString = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetLocalIpAddress(out string localIpAddress, out int rvResult)
        {
            try
            {
                // Mirrors the setter above but asks the callee for its current value. This class
                // keeps no cached address to fall back on when the callee fails.
                m_remoteObjMethod.CoreCygCmnGetLocalIpAddress(out localIpAddress, out rvResult);
            }
            catch
            {
                localIpAddress = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetWaveFilePath(string path, out int rvResult)
        {
            try
            {
                // The path is forwarded as text. No file-system check, such as whether the folder
                // exists, is made in this layer.
                m_remoteObjMethod.CoreCygCmnSetWaveFilePath(path, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetIniFilePath(string path, out int rvResult)
        {
            try
            {
                // Same contract as the wave file path setter, but routed to
                // CoreCygCmnSetIniFilePath. The two paths are set by separate calls and are not
                // compared or combined here.
                m_remoteObjMethod.CoreCygCmnSetIniFilePath(path, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetWaveFilePath(out string path, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetWaveFilePath(out path, out rvResult);
            }
            catch
            {
                // On failure path becomes an empty string. Passing it back into
                // AppDomainCygCmnSetWaveFilePath would forward that empty string unchanged.
                path = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetLicenseFree(int useLicenseFree, string password, out int rvResult)
        {
            try
            {
                // useLicenseFree and password are passed on as they arrive. This layer does not
                // inspect, store or log either value; its only output is rvResult.
                m_remoteObjMethod.CoreCygCmnSetLicenseFree(useLicenseFree, password, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetServerInfoOnlyTapi(string ipAddress, int ctiPortNumber, int termLicensePortNumber, out int rvResult)
        {
            try
            {
                // Unlike AppDomainCygCmnSetServerInfo, the two ints here are the CTI port and
                // termLicensePortNumber, with no SIP port. Swapping the two ints would still
                // compile, so keep their order matched to the callee's signature.
                m_remoteObjMethod.CoreCygCmnSetServerInfoOnlyTapi(ipAddress, ctiPortNumber, termLicensePortNumber, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetServerInfoOnlyTapi(out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetServerInfoOnlyTapi(out ipAddress, out ctiPortNumber, out termLicensePortNumber, out rvResult);
            }
            catch
            {
                // All three values are reset on failure, giving an empty address and ports of 0.
                // This is the same shape as the reset in AppDomainCygCmnGetServerInfo, with
                // termLicensePortNumber in place of the SIP port.
                ipAddress = "";
                ctiPortNumber = 0;
                termLicensePortNumber = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetIniFilePath(out string path, out int rvResult)
        {
            try
            {
                // Forwards straight to CoreCygCmnGetIniFilePath. The value is whatever the callee
                // holds now, not necessarily the last path sent through this class if the callee
                // changed it.
                m_remoteObjMethod.CoreCygCmnGetIniFilePath(out path, out rvResult);
            }
            catch
            {
                path = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetLocalSipRecvPort(int minport, int maxport, out int rvResult)
        {
            try
            {
                // minport and maxport are not compared here. A reversed pair such as 6000 and 5000
                // reaches the callee in that order, and a single-port range such as 5060 and 5060
                // is forwarded as is.
                m_remoteObjMethod.CoreCygCmnSetLocalSipRecvPort(minport, maxport, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetLocalSipRecvPort(out int minport, out int maxport, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetLocalSipRecvPort(out minport, out maxport, out rvResult);
            }
            catch
            {
                // Both bounds are reset to 0 on failure, giving the range 0 to 0. A caller must
                // not read that as a real range when rvResult is 1.
                minport = 0;
                maxport = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetLocalRtpRecvPort(int minport, int maxport, out int rvResult)
        {
            try
            {
                // Same contract as the SIP port setter, routed to CoreCygCmnSetLocalRtpRecvPort.
                // The SIP and RTP ranges are set by separate calls, and nothing here checks
                // whether they overlap.
                m_remoteObjMethod.CoreCygCmnSetLocalRtpRecvPort(minport, maxport, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetLocalRtpRecvPort(out int minport, out int maxport, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetLocalRtpRecvPort(out minport, out maxport, out rvResult);
            }
            catch
            {
                // Worked case: a failed read yields minport 0, maxport 0 and rvResult 1. Feeding
                // those zeros back into the RTP setter would forward them unchanged.
                minport = 0;
                maxport = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnSetAudioOption(int audioOption, out int rvResult)
        {
            try
            {
                // audioOption is an int forwarded unchanged. Any meaning of its values, or bit
                // combinations, is decided by the callee.
                m_remoteObjMethod.CoreCygCmnSetAudioOption(audioOption, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygCmnGetAudioOption(out int audioOption, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygCmnGetAudioOption(out audioOption, out rvResult);
            }
            catch
            {
                // audioOption is reset to 0 on failure. The getter and setter share no cached
                // value here, so a failed read does not undo an earlier set.
                audioOption = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicInitialize(int showWarningE911, out int rvResult)
        {
            try
            {
                // showWarningE911 is an int forwarded as is. This layer shows no warning itself;
                // it only passes the value on to CoreTellaViaBasicInitialize.
                m_remoteObjMethod.CoreTellaViaBasicInitialize(showWarningE911, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicLoginBySoftPhone(string id, string password, string extensionNumber, string macAddress, out int rvResult)
        {
            try
            {
                // Four strings go through in the order id, password, extensionNumber, macAddress.
                // Since all four are strings, a reordering mistake would compile silently, so
                // match the callee's order exactly when editing.
                m_remoteObjMethod.CoreTellaViaBasicLoginBySoftPhone(id, password, extensionNumber, macAddress, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicLoginByCti(string deviceName, string id, string password, string macAddress, out int rvResult)
        {
            try
            {
                // The argument order differs from AppDomainTellaViaBasicLoginBySoftPhone: deviceName
                // comes first here. Keep the order in line with the engine signature when editing.
                m_remoteObjMethod.CoreTellaViaBasicLoginByCti(deviceName, id, password, macAddress, out rvResult);
            }
            catch
            {
                // Any exception during the CTI login, including one thrown for null arguments,
                // ends here as rvResult 1. No detail of the exception is kept or passed back.
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicLoginOverride(int overrideType, out int rvResult)
        {
            try
            {
                // overrideType is forwarded unchanged. Whether an override is allowed at this
                // point is decided by the callee, not by any state in this class.
                m_remoteObjMethod.CoreTellaViaBasicLoginOverride(overrideType, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicLogout(out int rvResult)
        {
            try
            {
                // Logout takes no arguments and returns only rvResult. This class holds no login
                // flag, so calling it twice simply forwards twice.
                m_remoteObjMethod.CoreTellaViaBasicLogout(out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicMakeCall(string dialNumber, int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // requestId is produced by the callee. This layer keeps no record of it, so
                // matching a later result to this request is left to whoever holds requestId.
                m_remoteObjMethod.CoreTellaViaBasicMakeCall(dialNumber, keyNumber, out requestId, out rvResult);
            }
            catch
            {
                // On failure requestId is 0 and rvResult 1. Test rvResult before trusting
                // requestId, since 0 is also an ordinary int value.
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicDial(string dialNumber, out int requestId, out int rvResult)
        {
            try
            {
                // Dial has no key number, unlike AppDomainTellaViaBasicMakeCall. The engine chooses
                // the target from its own current state.
                m_remoteObjMethod.CoreTellaViaBasicDial(dialNumber, out requestId, out rvResult);
            }
            catch
            {
                // Same reset as AppDomainTellaViaBasicMakeCall, so callers can handle a failed
                // dial and a failed make-call with one check on rvResult.
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicDrop(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // keyNumber picks which key's call to drop and is passed unchanged. No bounds
                // check against the device's key count, as reported by
                // AppDomainTellaViaBasicGetDeviceInfo, happens here.
                m_remoteObjMethod.CoreTellaViaBasicDrop(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicHold(out int requestId, out int rvResult)
        {
            try
            {
                // Hold takes no keyNumber, while AppDomainTellaViaBasicUnhold does. The key to
                // resume must therefore be supplied by the caller at unhold time.
                m_remoteObjMethod.CoreTellaViaBasicHold(out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicUnhold(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // keyNumber goes through unchanged. A caller typically gets this value from its
                // own tracking, because the hold call above returns no key.
                m_remoteObjMethod.CoreTellaViaBasicUnhold(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicAnswer(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // Answer forwards keyNumber and hands back the callee's requestId. No
                // ringing-state check is made in this layer before forwarding.
                m_remoteObjMethod.CoreTellaViaBasicAnswer(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicSetupTransfer(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // Returns its own requestId for the setup step. The later CompleteTransfer call
                // returns a separate one, so a caller tracking the transfer must keep both ids.
                m_remoteObjMethod.CoreTellaViaBasicSetupTransfer(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicCompleteTransfer(int transferMode, out int requestId, out int rvResult)
        {
            try
            {
                // transferMode passes through unchanged. This is expected to follow
                // AppDomainTellaViaBasicSetupTransfer, but the order is the caller's job, not
                // checked here.
                m_remoteObjMethod.CoreTellaViaBasicCompleteTransfer(transferMode, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicRedirect(string number, int transferMode, out int requestId, out int rvResult)
        {
            try
            {
                // Redirect takes a number and a transferMode, whereas
                // AppDomainTellaViaBasicBlindTransfer takes only the number. Both are forwarded
                // without being read here.
                m_remoteObjMethod.CoreTellaViaBasicRedirect(number, transferMode, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicSwapHold(out int requestId, out int rvResult)
        {
            try
            {
                // SwapHold has no inputs at all. Which calls are swapped is decided by the callee,
                // and only requestId and rvResult come back.
                m_remoteObjMethod.CoreTellaViaBasicSwapHold(out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicPrepareAddToConference(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // This call and AppDomainTellaViaBasicAddToConference are separate requests, each
                // with its own requestId.
                m_remoteObjMethod.CoreTellaViaBasicPrepareAddToConference(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicAddToConference(out int requestId, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreTellaViaBasicAddToConference(out requestId, out rvResult);
            }
            catch
            {
                // Resetting requestId here keeps this failure from looking like a request paired
                // with the earlier PrepareAddToConference id.
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicSetupConference(int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // keyNumber is forwarded unchanged, and a fresh requestId comes back. No
                // conference state is held in this class between this call and the
                // add-to-conference calls.
                m_remoteObjMethod.CoreTellaViaBasicSetupConference(keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicBlindTransfer(string number, out int requestId, out int rvResult)
        {
            try
            {
                // number is forwarded as a string without trimming or format checks. An empty
                // string reaches CoreTellaViaBasicBlindTransfer unchanged.
                m_remoteObjMethod.CoreTellaViaBasicBlindTransfer(number, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicForward(int numEntries, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer, out int requestId, out int rvResult)
        {
            try
            {
                // forwardMode, setMode and destNumber are typed object and forwarded without
                // casting, so their runtime types are fixed by agreement with the callee. When
                // reached through a remoting proxy, those objects must be serializable or
                // MarshalByRefObject; a marshaling failure happens in the proxy before this try
                // begins, so the catch below never sees it.
                m_remoteObjMethod.CoreTellaViaBasicForward(numEntries, forwardMode, setMode, destNumber, numRingsNoAnswer, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicPark(int parkNumber, out int requestId, out int rvResult)
        {
            try
            {
                // Park and Unpark each take only an int parkNumber. Neither keeps the number here,
                // so the caller holds it between the two calls.
                m_remoteObjMethod.CoreTellaViaBasicPark(parkNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicUnpark(int parkNumber, out int requestId, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreTellaViaBasicUnpark(parkNumber, out requestId, out rvResult);
            }
            catch
            {
                // Same reset as Park, so a failed unpark reports requestId 0 and rvResult 1
                // whatever parkNumber was sent.
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicPickup(string number, string groupNumber, out int requestId, out int rvResult)
        {
            try
            {
                // number and groupNumber are both strings passed in that order. Mixing them up
                // would compile silently, so keep the order matched to the callee.
                m_remoteObjMethod.CoreTellaViaBasicPickup(number, groupNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicSecureCall(out int requestId, out int rvResult)
        {
            try
            {
                // Takes no inputs and returns the callee's requestId. Any condition for securing
                // the current call is checked by the callee, not here.
                m_remoteObjMethod.CoreTellaViaBasicSecureCall(out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicCompleteCall(int completionMode, out int completionId, out int requestId, out int rvResult)
        {
            try
            {
                // completionId is the handle that AppDomainTellaViaBasicUncompleteCall needs later.
                // Keep it only when rvResult reports success.
                m_remoteObjMethod.CoreTellaViaBasicCompleteCall(completionMode, out completionId, out requestId, out rvResult);
            }
            catch
            {
                // Every out value is reset. A 0 completionId from a failed call must not be passed
                // to AppDomainTellaViaBasicUncompleteCall as if it were real.
                completionId = 0;
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicUncompleteCall(int completionId, out int requestId, out int rvResult)
        {
            try
            {
                // completionId is forwarded untouched. No lookup here confirms that it came from a
                // successful CompleteCall.
                m_remoteObjMethod.CoreTellaViaBasicUncompleteCall(completionId, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetDeviceInfo(out string deviceName, out string deviceExtName, out int phoneModel, out int phoneUiSpec, out int totalPkey, out int totalLineKey, out int totalDssKey, out int rvResult)
        {
            try
            {
                // All seven outputs come from one callee call, so they describe the device at the
                // same moment rather than across several round trips.
                m_remoteObjMethod.CoreTellaViaBasicGetDeviceInfo(out deviceName, out deviceExtName, out phoneModel, out phoneUiSpec, out totalPkey, out totalLineKey, out totalDssKey, out rvResult);
            }
            catch
            {
                // Worked case: after a failure totalLineKey is 0, so a loop such as k from 1 while
                // k is at most totalLineKey runs zero times. The two names are empty strings
                // rather than null.
                deviceName = "";
                deviceExtName = "";
                phoneModel = 0;
                phoneUiSpec = 0;
                totalPkey = 0;
                totalLineKey = 0;
                totalDssKey = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallState(int keyNumber, int callKind, out int callState, out int rvResult)
        {
            try
            {
                // keyNumber and callKind together select the call. This method and the
                // GetCallInfoState methods below share that pair of inputs and pass it through in
                // the same order.
                m_remoteObjMethod.CoreTellaViaBasicGetCallState(keyNumber, callKind, out callState, out rvResult);
            }
            catch
            {
                callState = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateBearerMode(int keyNumber, int callKind, out int bearerMode, out int rvResult)
        {
            try
            {
                // Returns one int, bearerMode, for the selected key and call kind. On failure it
                // is reset to 0 like the other single-value getters.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateBearerMode(keyNumber, callKind, out bearerMode, out rvResult);
            }
            catch
            {
                bearerMode = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateCalledId(int keyNumber, int callKind, out string calledId, out int calledIdFlags, out string calledName, out int rvResult)
        {
            try
            {
                // Each party-id getter returns a triple of id text, a flags int and a display
                // name. On failure the triple becomes an empty string, 0 and an empty string, as
                // below.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateCalledId(keyNumber, callKind, out calledId, out calledIdFlags, out calledName, out rvResult);
            }
            catch
            {
                calledId = "";
                calledIdFlags = 0;
                calledName = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateCallerId(int keyNumber, int callKind, out string callerId, out int callerIdFlags, out string callerName, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateCallerId(keyNumber, callKind, out callerId, out callerIdFlags, out callerName, out rvResult);
            }
            catch
            {
                // The caller triple is reset together, so a failed read never mixes a stale
                // callerName with a fresh callerId.
                callerId = "";
                callerIdFlags = 0;
                callerName = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateRedirectingId(int keyNumber, int callKind, out string redirectingId, out int redirectingIdFlags, out string redirectingName, out int rvResult)
        {
            try
            {
                // Redirecting and Redirection are separate getters routed to different callee
                // methods. The names differ by a few letters, so check which one is meant when
                // editing.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateRedirectingId(keyNumber, callKind, out redirectingId, out redirectingIdFlags, out redirectingName, out rvResult);
            }
            catch
            {
                redirectingId = "";
                redirectingIdFlags = 0;
                redirectingName = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateOrigin(int keyNumber, int callKind, out int origin, out int rvResult)
        {
            try
            {
                // origin is a plain int read for the selected key and call kind. It is reset to 0
                // on failure, the same value AppDomainTellaViaBasicGetStateIncomingCall uses for
                // its own origin.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateOrigin(keyNumber, callKind, out origin, out rvResult);
            }
            catch
            {
                origin = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateReason(int keyNumber, int callKind, out int reason, out int rvResult)
        {
            try
            {
                // reason is forwarded back unchanged from the callee. No translation of codes into
                // text happens in this layer.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateReason(keyNumber, callKind, out reason, out rvResult);
            }
            catch
            {
                reason = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateConnectedId(int keyNumber, int callKind, out string connectedId, out int connectedIdFlags, out string connectedName, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateConnectedId(keyNumber, callKind, out connectedId, out connectedIdFlags, out connectedName, out rvResult);
            }
            catch
            {
                // Same triple reset as the other party-id getters. Callers can treat all five
                // getters with one failure check on rvResult.
                connectedId = "";
                connectedIdFlags = 0;
                connectedName = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateTrunk(int keyNumber, int callKind, out int trunkNo, out int rvResult)
        {
            try
            {
                // trunkNo comes back as the callee reports it. On failure it is 0, so test
                // rvResult before treating it as a trunk.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateTrunk(keyNumber, callKind, out trunkNo, out rvResult);
            }
            catch
            {
                trunkNo = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicBreakIn(string number, int type, int keyNumber, out int requestId, out int rvResult)
        {
            try
            {
                // number, type and keyNumber go through in that order. type is a plain int with no
                // enum in this signature, so its allowed values are set by the callee.
                m_remoteObjMethod.CoreTellaViaBasicBreakIn(number, type, keyNumber, out requestId, out rvResult);
            }
            catch
            {
                requestId = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetCallInfoStateRedirectionId(int keyNumber, int callKind, out string redirectionId, out int redirectionIdFlags, out string redirectionName, out int rvResult)
        {
            try
            {
                // Routed to CoreTellaViaBasicGetCallInfoStateRedirectionId, not the Redirecting
                // variant above, even though both return the same id, flags and name shape.
                m_remoteObjMethod.CoreTellaViaBasicGetCallInfoStateRedirectionId(keyNumber, callKind, out redirectionId, out redirectionIdFlags, out redirectionName, out rvResult);
            }
            catch
            {
                redirectionId = "";
                redirectionIdFlags = 0;
                redirectionName = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicSetLoginOption(int loginOptionCode, out int rvResult)
        {
            try
            {
                // loginOptionCode is forwarded unchanged. Whether it must be set before a login
                // call is not enforced here.
                m_remoteObjMethod.CoreTellaViaBasicSetLoginOption(loginOptionCode, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetDisplayPageDesiless(out int pageNumber, out int rvResult)
        {
            try
            {
                // pageNumber comes straight from the callee. It is reset to 0 on failure, so test
                // rvResult before using it to pick a page.
                m_remoteObjMethod.CoreTellaViaBasicGetDisplayPageDesiless(out pageNumber, out rvResult);
            }
            catch
            {
                pageNumber = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetForwardInfo(out int dndSet, out string addressOfUncondInternal, out string addressOfUncondExternal, out string addressOfBusyInternal, out string addressOfBusyExternal, out string addressOfNoAnswInternal, out string addressOfNoAnswExternal, out string addressOfDualRingInternal, out string addressOfDualRingExternal, out int numRingsNoAnswer, out int rvResult)
        {
            try
            {
                // Eight address strings come in internal and external pairs for unconditional,
                // busy, no-answer and dual-ring forwarding, plus dndSet and numRingsNoAnswer. All
                // are positional outs, many of one type, so their order must match the callee
                // exactly.
                m_remoteObjMethod.CoreTellaViaBasicGetForwardInfo(out dndSet, out addressOfUncondInternal, out addressOfUncondExternal, out addressOfBusyInternal, out addressOfBusyExternal, out addressOfNoAnswInternal, out addressOfNoAnswExternal, out addressOfDualRingInternal, out addressOfDualRingExternal, out numRingsNoAnswer, out rvResult);
            }
            catch
            {
                // All ten outputs are reset, eight strings to an empty string and two ints to 0.
                // The language requires every out to be assigned, so adding an out parameter means
                // adding a reset line here too.
                dndSet = 0;
                addressOfUncondInternal = "";
                addressOfUncondExternal = "";
                addressOfBusyInternal = "";
                addressOfBusyExternal = "";
                addressOfNoAnswInternal = "";
                addressOfNoAnswExternal = "";
                addressOfDualRingInternal = "";
                addressOfDualRingExternal = "";
                numRingsNoAnswer = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicPhoneOperateHook(int hookState, out int rvResult)
        {
            try
            {
                // hookState is forwarded unchanged. Nothing here checks hook availability first;
                // that value is read by a separate call below.
                m_remoteObjMethod.CoreTellaViaBasicPhoneOperateHook(hookState, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetPhoneOperateHookAvailability(out int hookAvailability, out int rvResult)
        {
            try
            {
                // Reads whether hook control is available. Its result is not cached, so each call
                // asks the callee again.
                m_remoteObjMethod.CoreTellaViaBasicGetPhoneOperateHookAvailability(out hookAvailability, out rvResult);
            }
            catch
            {
                hookAvailability = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicPhoneOperateKey(int keyKind, int keyNumber, int buttonStatus, out int rvResult)
        {
            try
            {
                // keyKind, keyNumber and buttonStatus are three ints in a row. Swapping two of
                // them would compile without warning, so keep the callee's order when editing.
                m_remoteObjMethod.CoreTellaViaBasicPhoneOperateKey(keyKind, keyNumber, buttonStatus, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetStateIncomingCall(out int origin, out int trunkNo, out string callerId, out int rvResult)
        {
            try
            {
                // Returns origin, trunkNo and callerId for the incoming call in one round trip. On
                // failure they become 0, 0 and an empty string.
                m_remoteObjMethod.CoreTellaViaBasicGetStateIncomingCall(out origin, out trunkNo, out callerId, out rvResult);
            }
            catch
            {
                origin = 0;
                trunkNo = 0;
                callerId = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainTellaViaBasicGetSipRegistExtensionNumber(out string extensionNumber, out int rvResult)
        {
            try
            {
                // extensionNumber is whatever the callee reports as registered. It can differ from
                // the extension sent at login, since nothing here ties the two together.
                m_remoteObjMethod.CoreTellaViaBasicGetSipRegistExtensionNumber(out extensionNumber, out rvResult);
            }
            catch
            {
                extensionNumber = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetLiveRecConfirmToneSwitch(int confirmSwitch, out int rvResult)
        {
            try
            {
                // confirmSwitch is an int flag forwarded unchanged. The matching getter below
                // reads it back from the callee rather than from this class.
                m_remoteObjMethod.CoreCygRecordSetLiveRecConfirmToneSwitch(confirmSwitch, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordGetLiveRecConfirmToneSwitch(out int confirmSwitch, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygRecordGetLiveRecConfirmToneSwitch(out confirmSwitch, out rvResult);
            }
            catch
            {
                confirmSwitch = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordStartRec(out int recordingTrack, out int rvResult)
        {
            try
            {
                // The recordingTrack returned here is the value that AppDomainCygRecordStopRec,
                // AppDomainCygRecordSuspendRec and AppDomainCygRecordMakeRecordFile take as input.
                // This class does not store it, so the caller must keep it.
                m_remoteObjMethod.CoreCygRecordStartRec(out recordingTrack, out rvResult);
            }
            catch
            {
                // On failure recordingTrack is 0. Passing that 0 on to StopRec would send it to
                // the callee unchanged, so test rvResult first.
                recordingTrack = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordStopRec(int recordingTrack, out int rvResult)
        {
            try
            {
                // recordingTrack is forwarded as given. No check here confirms that it came from a
                // successful StartRec.
                m_remoteObjMethod.CoreCygRecordStopRec(recordingTrack, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSuspendRec(int recordingTrack, out int rvResult)
        {
            try
            {
                // Suspend takes the same recordingTrack as Stop. Nothing in this class tracks
                // whether the track is running, suspended or stopped.
                m_remoteObjMethod.CoreCygRecordSuspendRec(recordingTrack, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordPlayRecordFile(string path, string fileName, out int rvResult)
        {
            try
            {
                // path and fileName are passed separately and are not joined here. Any combining
                // of the two is done by the callee.
                m_remoteObjMethod.CoreCygRecordPlayRecordFile(path, fileName, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordStopRecordFile(out int rvResult)
        {
            try
            {
                // Stop takes no file name, so it acts on whatever playback the callee has current,
                // not on a file chosen here.
                m_remoteObjMethod.CoreCygRecordStopRecordFile(out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordMakeRecordFile(int recordingTrack, string path, string name, out int rvResult)
        {
            try
            {
                // Combines a recordingTrack from StartRec with a target path and name. All three
                // are forwarded unchanged, and only rvResult comes back.
                m_remoteObjMethod.CoreCygRecordMakeRecordFile(recordingTrack, path, name, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordGetRecordFile(out string file, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygRecordGetRecordFile(out file, out rvResult);
            }
            catch
            {
                // file is reset to an empty string on failure. A caller that treats the empty
                // string as no file will handle this path the same way.
                file = "";
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetRecordType(int formatType, out int rvResult)
        {
            try
            {
                // formatType is forwarded as an int. The set and get calls each go to the callee,
                // so no value is remembered in this class.
                m_remoteObjMethod.CoreCygRecordSetRecordType(formatType, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordGetRecordType(out int formatType, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygRecordGetRecordType(out formatType, out rvResult);
            }
            catch
            {
                formatType = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetLiveRecConfirmToneConfig(string file, int confirmCyclePlayType, int confirmCycleInterval, out int rvResult)
        {
            try
            {
                // file, confirmCyclePlayType and confirmCycleInterval go through in that order.
                // The interval is a plain int with no unit or range check here.
                m_remoteObjMethod.CoreCygRecordSetLiveRecConfirmToneConfig(file, confirmCyclePlayType, confirmCycleInterval, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordGetLiveRecConfirmToneConfig(out string file, out int confirmCyclePlayType, out int confirmCycleInterval, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygRecordGetLiveRecConfirmToneConfig(out file, out confirmCyclePlayType, out confirmCycleInterval, out rvResult);
            }
            catch
            {
                // All three settings are reset on failure, giving an empty file, a play type of 0
                // and an interval of 0.
                file = "";
                confirmCyclePlayType = 0;
                confirmCycleInterval = 0;
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordPlayAnswerMessage(string path, string fileName, int playPatarnType, out int rvResult)
        {
            try
            {
                // playPatarnType is forwarded as an int next to the path and file name. Stopping
                // this playback is a separate call with no arguments.
                m_remoteObjMethod.CoreCygRecordPlayAnswerMessage(path, fileName, playPatarnType, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordStopAnswerMessage(out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygRecordStopAnswerMessage(out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetRecordSource(int type, out int rvResult)
        {
            try
            {
                // type is forwarded unchanged. The sound card setters below are separate calls,
                // and none of them is checked against this source setting here.
                m_remoteObjMethod.CoreCygRecordSetRecordSource(type, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetSoundCardInputForAda(int deviceId, out int rvResult)
        {
            try
            {
                // deviceId picks a sound card input and is passed on as is. No check against
                // installed devices is made in this layer.
                m_remoteObjMethod.CoreCygRecordSetSoundCardInputForAda(deviceId, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetRecFilePlayOutput(int type, out int rvResult)
        {
            try
            {
                // type selects where recorded-file playback goes. It is forwarded without
                // validation, and only rvResult reports the outcome.
                m_remoteObjMethod.CoreCygRecordSetRecFilePlayOutput(type, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

        //=====================================================================================
        void IRemoteAppDomainClass.AppDomainCygRecordSetSoundCardOutputForAda(int deviceId, out int rvResult)
        {
            try
            {
                // Counterpart of the input setter for output devices. deviceId is forwarded
                // unchanged, and any exception becomes rvResult 1 like every other method here.
                m_remoteObjMethod.CoreCygRecordSetSoundCardOutputForAda(deviceId, out rvResult);
            }
            catch
            {
                rvResult = 1;
            }
        }

    }
}
