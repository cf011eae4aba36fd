using System;
using System.Runtime.Remoting;
using BraraRix;

namespace RemoteObject
{
	// entry class object for remote target from channel
	public partial class RemoteObjectClass : System.MarshalByRefObject
	{
		/// <summary>
		/// Passes a voicemail box change to the telephony component and returns its result code.
		/// The component also issues a request id through requestId so the caller can match it with
		/// the later result. While a conflicting call is running, the box is not touched, rvResult
		/// is S_REMOTING_EXCLUSION and requestId is 0.
		/// </summary>
		public void CoreTellaViaExpSystemVmSetVmBox(String boxNo, String password, out int requestId, out int rvResult)
		{
			// Each method owns one slot in its group's exclusion array. The slot passed to
			// StartMethodExclusion must be the same one passed to EndMethodExclusion below;
			// otherwise one slot stays held and another is released.
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[12]) == false) {
				// C# requires every out parameter to be set before returning. On the busy path
				// this also gives the remote caller a known value, because .NET Remoting sends out
				// parameters back to it.
				rvResult = S_REMOTING_EXCLUSION;
				// A requestId of 0 on the busy path comes with S_REMOTING_EXCLUSION, so the caller
				// should check rvResult before using the id.
				requestId = 0;
				return;
			}
			// The exclusion is released only after the component call has returned, so a
			// conflicting call is refused for the whole time the component is working.
			rvResult = m_tellaViaExpSystemVm_interface.SetVmBox(boxNo, password, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[12]);
			return;
		}

		/// <summary>
		/// Closes the voicemail session through the component. It uses slot 13, and the busy path
		/// follows the same rule as SetVmBox.
		/// </summary>
		public void CoreTellaViaExpSystemVmCloseVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[13]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.CloseVm(out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[13]);
			return;
		}

		/// <summary>
		/// Asks the component for message counts. Only a request id comes back here, so the counts
		/// themselves do not arrive through this method's return values.
		/// </summary>
		public void CoreTellaViaExpSystemVmGetVmMessageCounts(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[14]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.GetVmMessageCounts(out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[14]);
			return;
		}

		/// <summary>
		/// messageNo is passed to the component unchanged and is not range-checked here.
		/// </summary>
		public void CoreTellaViaExpSystemVmGetVmMessageLists(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[15]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.GetVmMessageLists(messageNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[15]);
			return;
		}

		/// <summary>
		/// Starts message recording for boxNo. type is passed through as given.
		/// </summary>
		public void CoreTellaViaExpSystemVmStartMessageRecordingVm(int type, String boxNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[16]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.StartMessageRecordingVm(type, boxNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[16]);
			return;
		}

		public void CoreTellaViaExpSystemVmStopMessageRecordingVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[17]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.StopMessageRecordingVm(out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[17]);
			return;
		}

		public void CoreTellaViaExpSystemVmPlayVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[18]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessage(messageNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[18]);
			return;
		}

		/// <summary>
		/// step is forwarded without validation. Its unit and allowed range are set by the
		/// component.
		/// </summary>
		public void CoreTellaViaExpSystemVmPlayVmMessageFastForward(int step, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[19]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessageFastForward(step, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[19]);
			return;
		}

		/// <summary>
		/// Rewinds by step, and uses a different slot from fast forward.
		/// </summary>
		public void CoreTellaViaExpSystemVmPlayVmMessageRewind(int step, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[20]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessageRewind(step, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[20]);
			return;
		}

		/// <summary>
		/// Deleting a message holds its own slot, slot 21, while the component works.
		/// </summary>
		public void CoreTellaViaExpSystemVmDeleteVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[21]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.DeleteVmMessage(messageNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[21]);
			return;
		}

		/// <summary>
		/// Forwards the message number and the target box together in one component call.
		/// </summary>
		public void CoreTellaViaExpSystemVmTransferVmMessage(int messageNo, String boxNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[22]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.TransferVmMessage(messageNo, boxNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[22]);
			return;
		}

		public void CoreTellaViaExpSystemVmAddCommentToCallRecordingVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[23]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.AddCommentToCallRecordingVm(out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[23]);
			return;
		}

		public void CoreTellaViaExpSystemVmSetSaveVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[24]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.SetSaveVmMessage(messageNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[24]);
			return;
		}

		public void CoreTellaViaExpSystemVmSetNewVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[25]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.SetNewVmMessage(messageNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[25]);
			return;
		}

		public void CoreTellaViaExpSystemVmSetActiveGreetingVm(int greetingNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[26]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpSystemVm_interface.SetActiveGreetingVm(greetingNo, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[26]);
			return;
		}

		/// <summary>
		/// The queue group uses its own exclusion array, methodsIsStateTellaViaExpAcd, numbered from
		/// 0. Its indexes do not line up with the voicemail array, which starts this file at 12.
		/// </summary>
		public void CoreTellaViaExpAcdLoginAcd(String loginId, String aicCode, out int requestId, out int rvResult)
		{
			// A busy refusal returns before LoginAcd is called, so nothing is sent to the
			// component.
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[0]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.LoginAcd(loginId, aicCode, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[0]);
			return;
		}

		public void CoreTellaViaExpAcdLogoutAcd(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[1]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.LogoutAcd(out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[1]);
			return;
		}

		public void CoreTellaViaExpAcdSetAcdStatus(int state, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[2]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.SetAcdStatus(state, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[2]);
			return;
		}

		/// <summary>
		/// controlMode and information are handed to the component as given.
		/// </summary>
		public void CoreTellaViaExpAcdAcdEmergencyCall(int controlMode, String information, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[3]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.AcdEmergencyCall(controlMode, information, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[3]);
			return;
		}

		public void CoreTellaViaExpAcdAcdMonitor(String number, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[4]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.AcdMonitor(number, out requestId);
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[4]);
			return;
		}

		/// <summary>
		/// This call gives no request id. The component's return value is the only output, so on
		/// the busy path the caller cannot tell S_REMOTING_EXCLUSION apart from a status value
		/// unless the two never overlap.
		/// </summary>
		public void CoreTellaViaExpAcdGetAcdStatus(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[5]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.GetAcdStatus();
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[5]);
			return;
		}

		/// <summary>
		/// Initializes the queue part of the component. Only the result code is returned.
		/// </summary>
		public void CoreTellaViaExpAcdInitializeAcd(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[6]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_tellaViaExpAcd_interface.InitializeAcd();
			EndMethodExclusion(methodsIsStateTellaViaExpAcd[6]);
			return;
		}

		/// <summary>
		/// Recording calls use methodsIsStateCygRecord. Slots 0 to 21 follow the order of the
		/// methods in this file, and GetRecordFile uses slot 22.
		/// </summary>
		public void CoreCygRecordSetLiveRecConfirmToneSwitch(int confirmSwitch, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[0]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetLiveRecConfirmToneSwitch(confirmSwitch);
			EndMethodExclusion(methodsIsStateCygRecord[0]);
			return;
		}

		/// <summary>
		/// confirmSwitch is set to 0 when the call is refused, because C# requires out parameters
		/// to be assigned.
		/// </summary>
		public void CoreCygRecordGetLiveRecConfirmToneSwitch(out int confirmSwitch, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[1]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				confirmSwitch = 0;
				return;
			}
			rvResult = m_cygRecord_interface.GetLiveRecConfirmToneSwitch(out confirmSwitch);
			EndMethodExclusion(methodsIsStateCygRecord[1]);
			return;
		}

		/// <summary>
		/// On success the component assigns the track number. That number is what StopRec,
		/// SuspendRec, ResumeRec and MakeRecordFile take.
		/// </summary>
		public void CoreCygRecordStartRec(out int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[2]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				// Track 0 is only a placeholder for the refused case. Read rvResult first.
				recordingTrack = 0;
				return;
			}
			rvResult = m_cygRecord_interface.StartRec(out recordingTrack);
			EndMethodExclusion(methodsIsStateCygRecord[2]);
			return;
		}

		/// <summary>
		/// recordingTrack should be a value returned by StartRec. It is not checked here.
		/// </summary>
		public void CoreCygRecordStopRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[3]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.StopRec(recordingTrack);
			EndMethodExclusion(methodsIsStateCygRecord[3]);
			return;
		}

		public void CoreCygRecordSuspendRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[4]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SuspendRec(recordingTrack);
			EndMethodExclusion(methodsIsStateCygRecord[4]);
			return;
		}

		public void CoreCygRecordPlayRecordFile(String path, String fileName, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[5]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.PlayRecordFile(path, fileName);
			EndMethodExclusion(methodsIsStateCygRecord[5]);
			return;
		}

		public void CoreCygRecordStopRecordFile(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[6]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.StopRecordFile();
			EndMethodExclusion(methodsIsStateCygRecord[6]);
			return;
		}

		/// <summary>
		/// Turns the given track into a file at path and name. Both strings go to the component
		/// without checks.
		/// </summary>
		public void CoreCygRecordMakeRecordFile(int recordingTrack, String path, String name, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[7]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.MakeRecordFile(recordingTrack, path, name);
			EndMethodExclusion(methodsIsStateCygRecord[7]);
			return;
		}

		/// <summary>
		/// The component is never called here. file is always "" and rvResult is always 0, except
		/// when the call is refused.
		/// </summary>
		public void CoreCygRecordGetRecordFile(out String file, out int rvResult)
		{
			// This method holds slot 22, which lies outside the 0 to 21 run used by the methods
			// around it.
			if (StartMethodExclusion(methodsIsStateCygRecord[22]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				file = "";
				return;
			}
			// file must be assigned on this path as well, because it is an out parameter.
			file = "";
			int m_cygRecord_interface_out_args_0 = 0;
			rvResult = m_cygRecord_interface_out_args_0;
			EndMethodExclusion(methodsIsStateCygRecord[22]);
			return;
		}

		public void CoreCygRecordSetRecordType(int formatType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[8]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetRecordType(formatType);
			EndMethodExclusion(methodsIsStateCygRecord[8]);
			return;
		}

		public void CoreCygRecordGetRecordType(out int formatType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[9]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				formatType = 0;
				return;
			}
			rvResult = m_cygRecord_interface.GetRecordType(out formatType);
			EndMethodExclusion(methodsIsStateCygRecord[9]);
			return;
		}

		public void CoreCygRecordSetLiveRecConfirmToneConfig(String file, int confirmCyclePlayType, int confirmCycleInterval, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[10]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetLiveRecConfirmToneConfig(file, confirmCyclePlayType, confirmCycleInterval);
			EndMethodExclusion(methodsIsStateCygRecord[10]);
			return;
		}

		/// <summary>
		/// All three outputs get defaults on the busy path so the remote caller always receives
		/// each of them.
		/// </summary>
		public void CoreCygRecordGetLiveRecConfirmToneConfig(out String file, out int confirmCyclePlayType, out int confirmCycleInterval, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[11]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				file = "";
				confirmCyclePlayType = 0;
				confirmCycleInterval = 0;
				return;
			}
			rvResult = m_cygRecord_interface.GetLiveRecConfirmToneConfig(out file, out confirmCyclePlayType, out confirmCycleInterval);
			EndMethodExclusion(methodsIsStateCygRecord[11]);
			return;
		}

		public void CoreCygRecordPlayAnswerMessage(String path, String fileName, int playPatarnType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[12]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.PlayAnswerMessage(path, fileName, playPatarnType);
			EndMethodExclusion(methodsIsStateCygRecord[12]);
			return;
		}

		public void CoreCygRecordStopAnswerMessage(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[13]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.StopAnswerMessage();
			EndMethodExclusion(methodsIsStateCygRecord[13]);
			return;
		}

		public void CoreCygRecordSetRecordSource(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[14]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetRecordSource(type);
			EndMethodExclusion(methodsIsStateCygRecord[14]);
			return;
		}

		public void CoreCygRecordSetSoundCardInputForAda(int deviceId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[15]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetSoundCardInputForAda(deviceId);
			EndMethodExclusion(methodsIsStateCygRecord[15]);
			return;
		}

		public void CoreCygRecordSetRecFilePlayOutput(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[16]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetRecFilePlayOutput(type);
			EndMethodExclusion(methodsIsStateCygRecord[16]);
			return;
		}

		public void CoreCygRecordSetSoundCardOutputForAda(int deviceId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[17]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetSoundCardOutputForAda(deviceId);
			EndMethodExclusion(methodsIsStateCygRecord[17]);
			return;
		}

		public void CoreCygRecordSetAnsMessageOutput(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[18]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.SetAnsMessageOutput(type);
			EndMethodExclusion(methodsIsStateCygRecord[18]);
			return;
		}

		/// <summary>
		/// licenseDeActivateMode is forwarded unchanged. Initialize and Shutdown each hold their
		/// own slot, so the two do not block each other here.
		/// </summary>
		public void CoreCygRecordInitialize(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[19]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.Initialize(licenseDeActivateMode);
			EndMethodExclusion(methodsIsStateCygRecord[19]);
			return;
		}

		public void CoreCygRecordShutdown(int licenseRelease, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[20]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.Shutdown(licenseRelease);
			EndMethodExclusion(methodsIsStateCygRecord[20]);
			return;
		}

		/// <summary>
		/// ResumeRec is at slot 21 even though it sits next to StopRec and SuspendRec. Its slot
		/// index must stay 21 to match its place in the array.
		/// </summary>
		public void CoreCygRecordResumeRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[21]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygRecord_interface.ResumeRec(recordingTrack);
			EndMethodExclusion(methodsIsStateCygRecord[21]);
			return;
		}

		/// <summary>
		/// Presence and messaging calls use methodsIsStateCygLcsCollabo, slots 0 to 16. This group
		/// calls m_cygLcsCollabo, not a field ending in _interface.
		/// </summary>
		public void CoreCygLcsCollaboSetOfficeSmartTagNotifyConfig(int enableSmartTag, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[0]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.SetOfficeSmartTagNotifyConfig(enableSmartTag);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[0]);
			return;
		}

		public void CoreCygLcsCollaboLcInitialize(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[1]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.LcInitialize(licenseDeActivateMode);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[1]);
			return;
		}

		public void CoreCygLcsCollaboLcClose(int licenseDeActivate, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[2]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.LcClose(licenseDeActivate);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[2]);
			return;
		}

		/// <summary>
		/// The account fields, including password, are passed straight to the component. This layer
		/// does not store them.
		/// </summary>
		public void CoreCygLcsCollaboSetLcsAccount(String account, String password, String sipUri, String lcsIpAddress, String protocol, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[3]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.SetLcsAccount(account, password, sipUri, lcsIpAddress, protocol);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[3]);
			return;
		}

		public void CoreCygLcsCollaboLcsSignin(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[4]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.LcsSignin();
			EndMethodExclusion(methodsIsStateCygLcsCollabo[4]);
			return;
		}

		public void CoreCygLcsCollaboLcsSignout(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[5]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.LcsSignout();
			EndMethodExclusion(methodsIsStateCygLcsCollabo[5]);
			return;
		}

		/// <summary>
		/// sessionId is an out parameter in the middle of the parameter list, and portNumber
		/// follows it. Callers must keep this order.
		/// </summary>
		public void CoreCygLcsCollaboStartSession(int sessionType, String destination, out int sessionId, int portNumber, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[6]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				// A sessionId of 0 comes only with the busy code on this path.
				sessionId = 0;
				return;
			}
			rvResult = m_cygLcsCollabo.StartSession(sessionType, destination, out sessionId, portNumber);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[6]);
			return;
		}

		/// <summary>
		/// sessionId should come from StartSession.
		/// </summary>
		public void CoreCygLcsCollaboAddOrRestoreShareItemToSession(int sessionId, int sessionType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[7]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.AddOrRestoreShareItemToSession(sessionId, sessionType);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[7]);
			return;
		}

		public void CoreCygLcsCollaboAnswerForNewShareItem(int sessionId, int answer, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[8]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.AnswerForNewShareItem(sessionId, answer);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[8]);
			return;
		}

		public void CoreCygLcsCollaboCloseSession(int sessionId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[9]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.CloseSession(sessionId);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[9]);
			return;
		}

		public void CoreCygLcsCollaboModifyLcsPresence(int status, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[10]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.ModifyLcsPresence(status);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[10]);
			return;
		}

		public void CoreCygLcsCollaboAddLcsPresenceBuddy(String addSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[11]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.AddLcsPresenceBuddy(addSipUri);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[11]);
			return;
		}

		public void CoreCygLcsCollaboDeleteLcsPresenceBuddy(String deleteSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[12]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.DeleteLcsPresenceBuddy(deleteSipUri);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[12]);
			return;
		}

		public void CoreCygLcsCollaboSetLcsPresenceWatcherStatus(String watcherSipUri, int permission, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[13]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.SetLcsPresenceWatcherStatus(watcherSipUri, permission);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[13]);
			return;
		}

		public void CoreCygLcsCollaboDeleteLcsPresenceWatcher(String deleteSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[14]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.DeleteLcsPresenceWatcher(deleteSipUri);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[14]);
			return;
		}

		/// <summary>
		/// message is sent as given, with no length or null check here.
		/// </summary>
		public void CoreCygLcsCollaboSendImMessage(int sessionId, String message, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[15]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.SendImMessage(sessionId, message);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[15]);
			return;
		}

		public void CoreCygLcsCollaboAddMemberForIm(int sessionId, String sipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[16]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygLcsCollabo.AddMemberForIm(sessionId, sipUri);
			EndMethodExclusion(methodsIsStateCygLcsCollabo[16]);
			return;
		}

		/// <summary>
		/// Video calls use methodsIsStateCygVideo, slots 0 to 5.
		/// </summary>
		public void CoreCygVideoInitializeVideo(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[0]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygVideo_interface.InitializeVideo(licenseDeActivateMode);
			EndMethodExclusion(methodsIsStateCygVideo[0]);
			return;
		}

		public void CoreCygVideoShutdownVideo(int licenseRelease, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[1]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygVideo_interface.ShutdownVideo(licenseRelease);
			EndMethodExclusion(methodsIsStateCygVideo[1]);
			return;
		}

		/// <summary>
		/// The window handle is passed as an int. The handle returned for the video is a string,
		/// and EndMyVideo expects that same string.
		/// </summary>
		public void CoreCygVideoStartMyVideo(int showWindowHandle, int showWindowWidth, int showWindowHeight, out String myVideoHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[2]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				// An empty handle is returned on refusal, so the caller should check rvResult
				// before using the handle.
				myVideoHandle = "";
				return;
			}
			rvResult = m_cygVideo_interface.StartMyVideo(showWindowHandle, showWindowWidth, showWindowHeight, out myVideoHandle);
			EndMethodExclusion(methodsIsStateCygVideo[2]);
			return;
		}

		public void CoreCygVideoEndMyVideo(String myVideoHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[3]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygVideo_interface.EndMyVideo(myVideoHandle);
			EndMethodExclusion(methodsIsStateCygVideo[3]);
			return;
		}

		/// <summary>
		/// The list is passed back as an Object and is null when the call is refused. Callers must
		/// handle null before casting.
		/// </summary>
		public void CoreCygVideoGetMyVideoList(out Object myVideoHandleList, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[4]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				myVideoHandleList = null;
				return;
			}
			rvResult = m_cygVideo_interface.GetMyVideoList(out myVideoHandleList);
			EndMethodExclusion(methodsIsStateCygVideo[4]);
			return;
		}

		public void CoreCygVideoEndVideoSession(String conferenceHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[5]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			rvResult = m_cygVideo_interface.EndVideoSession(conferenceHandle);
			EndMethodExclusion(methodsIsStateCygVideo[5]);
			return;
		}
	}
}
