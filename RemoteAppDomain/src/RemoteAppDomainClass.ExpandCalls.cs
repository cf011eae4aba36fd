/*
 * Exposes a long list of explicit IRemoteAppDomainClass methods on a MarshalByRefObject, so a
 * caller in another application domain reaches them through a remoting proxy. Each method passes
 * its arguments unchanged and in the same order to the Core-prefixed method with the same suffix
 * on m_remoteObjMethod, then hands back the out values that call produced. A general catch turns
 * any exception from that call into rvResult = 1. It also gives every other out parameter a fixed
 * value: 0 for integers, "" for strings and null for objects. The methods share only
 * m_remoteObjMethod and impose no call order of their own.
 */
using System;
using System.Net.Sockets;
using System.Windows;

using System.Runtime.Remoting;
using RemoteObject;

namespace RemoteAppDomain
{
	public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
	{
		/*=========== Method ===========*/
		void IRemoteAppDomainClass.AppDomainCygRecordSetAnsMessageOutput(Int32 type, out Int32 rvResult)
		{
			// The same try/catch shape repeats in every method below. The core call fills
			// rvResult; if it throws, the bare catch (which also catches non-CLS exceptions) sets
			// rvResult to 1, so the exception does not travel back to the remote caller.
			try {
				m_remoteObjMethod.CoreCygRecordSetAnsMessageOutput(
					type,
					out rvResult);
				return;
			}

			catch {
				// C# requires every out parameter to be definitely assigned before the method
				// returns. This assignment is what lets the failure path compile; here rvResult is
				// the only output, so nothing else needs a value.
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// This is an explicit interface implementation. It can be called only through an
		/// IRemoteAppDomainClass reference, such as the proxy a caller holds, and not through a
		/// variable typed as RemoteAppDomainClass.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygRecordInitialize(
			Int32 licenseDeActivateMode, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygRecordInitialize(
					licenseDeActivateMode,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// licenseRelease is passed through untouched. This class does not interpret it, so any
		/// meaning or valid range for the value is decided by the core method.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygRecordShutdown(
			Int32 licenseRelease, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygRecordShutdown(
					licenseRelease,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygRecordResumeRec(
			Int32 recordingTrack, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygRecordResumeRec(
					recordingTrack,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Methods with a requestId output follow one rule on failure: requestId becomes 0 together
		/// with rvResult = 1, so both outputs are assigned on every path.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandResetTerminal(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandResetTerminal(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				// If the core call wrote requestId before throwing, this line overwrites it, so a
				// call that throws always reports 0 here.
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// A failed call returns an empty string for displayChar, not null. Callers can use the
		/// string without a null check, but they must read rvResult to tell an empty display from a
		/// failure.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetDisplay(
			out String displayChar, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetDisplay(
					out displayChar,
					out rvResult);
				return;
			}

			catch {
				displayChar = "";
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The three object outputs carry whatever the core method returns, and their runtime type
		/// is not fixed here. On failure all three are null, so callers should check rvResult, or
		/// check for null, before casting them.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetButtonInfo(
			out object keyNumber,
			out object functionNumber,
			out object exData,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetButtonInfo(
					out keyNumber,
					out functionNumber,
					out exData,
					out rvResult);
				return;
			}

			catch {
				keyNumber = null;
				functionNumber = null;
				exData = null;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// hookSwitchDev and hookSwitchMode are both 0 when the core call throws. Check rvResult
		/// before treating those zeros as a real reading.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetHookSwitch(
			out Int32 hookSwitchDev,
			out Int32 hookSwitchMode,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetHookSwitch(
					out hookSwitchDev,
					out hookSwitchMode,
					out rvResult);
				return;
			}

			catch {
				hookSwitchDev = 0;
				hookSwitchMode = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// keyNumber is the only input and is forwarded as given. On failure lightPattern and color
		/// are both set to 0 alongside rvResult = 1.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetLamp(
			Int32 keyNumber,
			out Int32 lightPattern,
			out Int32 color,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetLamp(
					keyNumber,
					out lightPattern,
					out color,
					out rvResult);
				return;
			}

			catch {
				lightPattern = 0;
				color = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// ringMode and ringVolume are reset to 0 together if the core call throws, so a caller
		/// never receives one value from the core call and the other from the fallback.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetRing(
			out Int32 ringMode,
			out Int32 ringVolume,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetRing(
					out ringMode,
					out ringVolume,
					out rvResult);
				return;
			}

			catch {
				ringMode = 0;
				ringVolume = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// hookSwitchDev is an input here but an output of the GetHookSwitch method above, so a
		/// caller can pass that result straight into this call.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetVolume(
			Int32 hookSwitchDev,
			out Int32 volume,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetVolume(
					hookSwitchDev,
					out volume,
					out rvResult);
				return;
			}

			catch {
				volume = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// From here on, the setter-style Phone methods return a requestId from the core method in
		/// addition to rvResult. This wrapper neither tracks nor matches those ids.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneButtonControl(
			Int32 keyNumber,
			Int32 buttonState,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneButtonControl(
					keyNumber,
					buttonState,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// row, column and data go to the core method unchanged. This wrapper makes no range or
		/// null check, so a null data string reaches the core call as null.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetDisplay(
			Int32 row,
			Int32 column,
			String data,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetDisplay(
					row,
					column,
					data,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// functionNumber and exData are strings on this setter but object outputs on GetButtonInfo
		/// above, so values read back may need converting before they are passed in again.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetButtonInfo(
			Int32 keyNumber,
			String functionNumber,
			String exData,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetButtonInfo(
					keyNumber,
					functionNumber,
					exData,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Takes the same hookSwitchDev input as GetVolume and SetVolume. Its failure defaults
		/// match the other requestId setters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetHookSwitch(
			Int32 hookSwitchDev,
			Int32 hookSwitch,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetHookSwitch(
					hookSwitchDev,
					hookSwitch,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetLamp(
			Int32 keyNumber,
			Int32 lightPattern,
			Int32 color,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetLamp(
					keyNumber,
					lightPattern,
					color,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Takes three ring values, but GetRing above reports only ringMode and ringVolume, so
		/// ringType cannot be read back through this class.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetRing(
			Int32 ringMode,
			Int32 ringVolume,
			Int32 ringType,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetRing(
					ringMode,
					ringVolume,
					ringType,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// hookSwitchDev selects which volume is written. The matching read is
		/// AppDomainTellaViaExpandPhoneGetVolume, which takes the same Int32 selector.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetVolume(
			Int32 hookSwitchDev,
			Int32 volume,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetVolume(
					hookSwitchDev,
					volume,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Unlike the Phone setters, this method and the next carry no requestId. SetVolume returns
		/// only rvResult, and GetVolume returns the volume for the same item selector.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandSetVolume(
			Int32 item,
			Int32 volume,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandSetVolume(
					item,
					volume,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetVolume(
			Int32 item,
			out Int32 volume,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetVolume(
					item,
					out volume,
					out rvResult);
				return;
			}

			catch {
				// volume falls back to 0 only when the core call throws. Otherwise it holds
				// whatever the core method wrote.
				volume = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// enableEncryption is an Int32 in both directions. A GetEncryption call that fails reports
		/// 0 for it.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandSetEncryption(
			Int32 enableEncryption, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandSetEncryption(
					enableEncryption,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetEncryption(
			out Int32 enableEncryption, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetEncryption(
					out enableEncryption,
					out rvResult);
				return;
			}

			catch {
				enableEncryption = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// file is forwarded as given, including null. The getter below returns "" rather than null
		/// when its core call throws.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandSetRtpReciveAlarmConfig(
			String file, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandSetRtpReciveAlarmConfig(
					file,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetRtpReciveAlarmConfig(
			out String file, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetRtpReciveAlarmConfig(
					out file,
					out rvResult);
				return;
			}

			catch {
				file = "";
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The Info and Auto variants take the same two directory strings and differ only in which
		/// core method they call. Neither makes a directory check here.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetFtpFilesInfo(
			String saveDirectory, String getDirectory, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetFtpFilesInfo(
					saveDirectory,
					getDirectory,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetFtpFilesAuto(
			String saveDirectory, String getDirectory, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetFtpFilesAuto(
					saveDirectory,
					getDirectory,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// All six strings, the password included, go to the core method in the order shown. This
		/// wrapper neither stores nor inspects them; an exception only yields rvResult = 1.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetFtpFilesManual(
			String ftpServerAddress,
			String loginId,
			String loginPassword,
			String saveDirectory,
			String getDirectory,
			String getFileList,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetFtpFilesManual(
					ftpServerAddress,
					loginId,
					loginPassword,
					saveDirectory,
					getDirectory,
					getFileList,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The only output here is rvResult. Whatever list the core method gathers is not returned
		/// through this call's parameters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetCallingPartyList(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetCallingPartyList(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// nickName is forwarded unchanged, and only rvResult comes back. The same holds for the
		/// extension-number lookup below.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetTermInfoListByNickName(
			String nickName, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetTermInfoListByNickName(
					nickName,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetTermInfoByExtensionNumber(
			String extensionNumber, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetTermInfoByExtensionNumber(
					extensionNumber,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// messageWaitLamp is 0 on failure, the same default the other integer outputs in this
		/// class use.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetMassageWaiting(
			out Int32 messageWaitLamp, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetMassageWaiting(
					out messageWaitLamp,
					out rvResult);
				return;
			}

			catch {
				messageWaitLamp = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Pairs with the getter below, which returns the same three Int32 values. A get that fails
		/// reports all three as 0.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneSetStatusMessages(
			Int32 phoneStates,
			Int32 buttonModes,
			Int32 buttonStates,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneSetStatusMessages(
					phoneStates,
					buttonModes,
					buttonStates,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneGetStatusMessages(
			out Int32 phoneStates,
			out Int32 buttonModes,
			out Int32 buttonStates,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneGetStatusMessages(
					out phoneStates,
					out buttonModes,
					out buttonStates,
					out rvResult);
				return;
			}

			catch {
				phoneStates = 0;
				buttonModes = 0;
				buttonStates = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// mode and row are forwarded as given, and the requestId failure default applies as in the
		/// other Phone setters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneDisplayControl(
			Int32 mode,
			Int32 row,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneDisplayControl(
					mode,
					row,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// keyNumber is typed object, so whatever array or value the core method expects passes
		/// through unmodified. numEntries is forwarded separately, and this wrapper does not
		/// compare the two.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandPhoneLampControl(
			Int32 mode,
			Int32 numEntries,
			object keyNumber,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandPhoneLampControl(
					mode,
					numEntries,
					keyNumber,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// status is reset to 0 on failure, so it is assigned on every path as C# out parameters
		/// require.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetRtpEncryptionStatus(
			out Int32 status, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetRtpEncryptionStatus(
					out status,
					out rvResult);
				return;
			}

			catch {
				status = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The install methods for console and option keys take keyType; the uninstall methods take
		/// nothing. All four return only rvResult.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandInstallConsolePKey(
			Int32 keyType, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandInstallConsolePKey(
					keyType,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandUninstallConsolePKey(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandUninstallConsolePKey(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandInstallOptionPKey(
			Int32 keyType, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandInstallOptionPKey(
					keyType,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandUninstallOptionPKey(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandUninstallOptionPKey(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpandSetTalkMode(
			Int32 talkMode, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandSetTalkMode(
					talkMode,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Only rvResult comes back here; no date or time value is returned through this call's
		/// parameters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpandGetSystemDateTime(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpandGetSystemDateTime(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// Every ExpSystemVm method from here on returns a requestId, which is set to 0 together
		/// with rvResult = 1 when the core call throws.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmInitializeVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmInitializeVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// boxNo is a string and is passed on without parsing, so any format rules for box numbers
		/// live in the core method.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetEventVmBox(
			String boxNo, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetEventVmBox(
					boxNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmGetVmBoxCounts(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmGetVmBoxCounts(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// type is forwarded unchanged; the list itself is not returned through this call's
		/// parameters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmGetVmBoxLists(
			Int32 type, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmGetVmBoxLists(
					type,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmShutdownVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmShutdownVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmStartCallRecordingVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmStartCallRecordingVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetCallRecordingVmBox(
			String boxNo, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetCallRecordingVmBox(
					boxNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmStopCallRecordingVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmStopCallRecordingVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmPauseVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmPauseVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmRestartVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmRestartVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmCancelVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmCancelVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// boxNo and password are forwarded as given. OpenVm and SetVmBox take the same pair in the
		/// same order.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmOpenVm(
			String boxNo, String password, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmOpenVm(
					boxNo,
					password,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetVmBox(
			String boxNo, String password, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetVmBox(
					boxNo,
					password,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmCloseVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmCloseVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmGetVmMessageCounts(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmGetVmMessageCounts(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// messageNo is forwarded unchanged. The same Int32 message number is the input for Play,
		/// Delete, Transfer, SetSave and SetNew below.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmGetVmMessageLists(
			Int32 messageNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmGetVmMessageLists(
					messageNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// type comes before boxNo both here and in the core call, so the two signatures must stay
		/// aligned if either one changes.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmStartMessageRecordingVm(
			Int32 type,
			String boxNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmStartMessageRecordingVm(
					type,
					boxNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmStopMessageRecordingVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmStopMessageRecordingVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmPlayVmMessage(
			Int32 messageNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmPlayVmMessage(
					messageNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// step is forwarded unchanged to both FastForward and Rewind; no sign or range check is
		/// made here.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmPlayVmMessageFastForward(
			Int32 step, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmPlayVmMessageFastForward(
					step,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmPlayVmMessageRewind(
			Int32 step, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmPlayVmMessageRewind(
					step,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmDeleteVmMessage(
			Int32 messageNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmDeleteVmMessage(
					messageNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// messageNo and boxNo are passed in that order; the requestId failure default applies as
		/// in the other Vm calls.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmTransferVmMessage(
			Int32 messageNo,
			String boxNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmTransferVmMessage(
					messageNo,
					boxNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmAddCommentToCallRecordingVm(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmAddCommentToCallRecordingVm(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetSaveVmMessage(
			Int32 messageNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetSaveVmMessage(
					messageNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetNewVmMessage(
			Int32 messageNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetNewVmMessage(
					messageNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpSystemVmSetActiveGreetingVm(
			Int32 greetingNo,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpSystemVmSetActiveGreetingVm(
					greetingNo,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// loginId and aicCode are forwarded as given. LogoutAcd below takes no arguments and
		/// returns only a requestId and rvResult.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdLoginAcd(
			String loginId, String aicCode, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdLoginAcd(
					loginId,
					aicCode,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdLogoutAcd(
			out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdLogoutAcd(
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdSetAcdStatus(
			Int32 state, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdSetAcdStatus(
					state,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// controlMode and information are forwarded in that order; on failure requestId is 0.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdAcdEmergencyCall(
			Int32 controlMode,
			String information,
			out Int32 requestId,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdAcdEmergencyCall(
					controlMode,
					information,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdAcdMonitor(
			String number, out Int32 requestId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdAcdMonitor(
					number,
					out requestId,
					out rvResult);
				return;
			}

			catch {
				requestId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The only output is rvResult; no status value is returned through this call's parameters.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdGetAcdStatus(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdGetAcdStatus(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainTellaViaExpAcdInitializeAcd(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreTellaViaExpAcdInitializeAcd(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// deviceId is an Int32 here, while the list methods below return deviceId as an object.
		/// Converting between the two is left to the caller.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlSelectAudioDevice(
			Int32 deviceId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlSelectAudioDevice(
					deviceId,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// deviceId and deviceName come back as objects, and both are null when the core call
		/// throws.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlGetAudioDeviceList(
			out object deviceId, out object deviceName, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlGetAudioDeviceList(
					out deviceId,
					out deviceName,
					out rvResult);
				return;
			}

			catch {
				deviceId = null;
				deviceName = null;
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlSelectSpecialAudioDevice(
			Int32 deviceId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlSelectSpecialAudioDevice(
					deviceId,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlGetSpecialAudioDeviceList(
			out object deviceId, out object deviceName, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlGetSpecialAudioDeviceList(
					out deviceId,
					out deviceName,
					out rvResult);
				return;
			}

			catch {
				deviceId = null;
				deviceName = null;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// configList is an object in both this setter and the getter below. A get that fails
		/// returns null for it.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlSetSpecialAudioDeviceConfig(
			object configList, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlSetSpecialAudioDeviceConfig(
					configList,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygUsbDevCtrlGetSpecialAudioDeviceConfig(
			out object configList, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygUsbDevCtrlGetSpecialAudioDeviceConfig(
					out configList,
					out rvResult);
				return;
			}

			catch {
				configList = null;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// enableSmartTag is an Int32 flag and is forwarded unchanged; only rvResult comes back.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboSetOfficeSmartTagNotifyConfig(
			Int32 enableSmartTag, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboSetOfficeSmartTagNotifyConfig(
					enableSmartTag,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboLcInitialize(
			Int32 licenseDeActivateMode, out Int32 rvResult)
		{
			// Gives the same result as the other wrappers. The success path leaves the try block
			// and reaches the return after it, instead of returning inside the try.
			try {
				m_remoteObjMethod.CoreCygLcsCollaboLcInitialize(
				licenseDeActivateMode,
				out rvResult);
			}

			catch {
				rvResult = 1;
				return;
			}

			return;
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboLcClose(
			Int32 licenseDeActivate, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboLcClose(
					licenseDeActivate,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// All five strings, the password included, reach the core method in this order. The long
		/// single-line signature does not change how the arguments are forwarded.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboSetLcsAccount(String account, String password, String sipUri, String lcsIpAddress, String protocol,
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboSetLcsAccount(
					account,
					password,
					sipUri,
					lcsIpAddress,
					protocol,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboLcsSignin(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboLcsSignin(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboLcsSignout(
			out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboLcsSignout(
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// sessionId is an output placed between inputs, and the core call keeps the same position,
		/// so argument order must stay aligned if either signature changes. On failure sessionId is
		/// 0.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboStartSession(Int32 sessionType, String destination, out Int32 sessionId, Int32 portNumber,
		out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboStartSession(
					sessionType,
					destination,
					out sessionId,
					portNumber,
					out rvResult);
				return;
			}

			catch {
				sessionId = 0;
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// The sessionId that StartSession produces is the input here, and also for
		/// AnswerForNewShareItem and CloseSession below.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboAddOrRestoreShareItemToSession(
			Int32 sessionId, Int32 sessionType, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboAddOrRestoreShareItemToSession(
					sessionId,
					sessionType,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboAnswerForNewShareItem(
			Int32 sessionId, Int32 answer, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboAnswerForNewShareItem(
					sessionId,
					answer,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		void IRemoteAppDomainClass.AppDomainCygLcsCollaboCloseSession(
			Int32 sessionId, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboCloseSession(
					sessionId,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}


		/// <summary>
		/// status is forwarded as given, and only rvResult comes back, set to 1 if the core call
		/// throws.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboModifyLcsPresence(
			Int32 status, out Int32 rvResult)
		{
			try {
				m_remoteObjMethod.CoreCygLcsCollaboModifyLcsPresence(
					status,
					out rvResult);
				return;
			}

			catch {
				rvResult = 1;
				return;
			}
		}
	}
}
