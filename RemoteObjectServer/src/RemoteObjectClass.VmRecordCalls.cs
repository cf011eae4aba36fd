/*
 * Exposes voicemail, TellaViaExpAcd, recording, LCS collaboration and video operations to remote
 * callers through one MarshalByRefObject, so each call from the remoting channel runs against this
 * single server-side instance. The results travel back in out parameters, and every wrapper
 * returns void. Each wrapper that calls a component follows the same path. It asks
 * StartMethodExclusion for the slot that its group's exclusion array holds at the operation's enum
 * index. If refused, it returns S_REMOTING_EXCLUSION with neutral out values. Otherwise it
 * forwards its arguments unchanged to the group's interface field and releases that same slot in a
 * finally block.
 */
using System;
using System.Runtime.Remoting;
using BraraRix;

namespace RemoteObject
{
	// entry class object for remote target from channel
	public partial class RemoteObjectClass : System.MarshalByRefObject
	{
		/// <summary>
		/// Passes boxNo and password to SetVmBox exactly as received, with no null or empty check
		/// at this layer. requestId is whatever the component writes, and rvResult is the
		/// component's return code.
		/// </summary>
		public void CoreTellaViaExpSystemVmSetVmBox(String boxNo, String password, out int requestId, out int rvResult)
		{
			// StartMethodExclusion receives the array element, not the index. The enum value cast
			// to int must therefore be a valid slot of methodsIsStateTellaViaExpSystemVm; an enum
			// member without a slot would throw before any exclusion is taken.
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetVmBox]) == false) {
				// C# requires every out parameter to be assigned before returning, so the refused
				// path fills both. The caller gets rvResult equal to S_REMOTING_EXCLUSION and
				// requestId 0, and the component is never reached.
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			// The exclusion is released only after the component call has returned or thrown, so
			// a conflicting call is refused for the whole time the component is working.
			try { rvResult = m_tellaViaExpSystemVm_interface.SetVmBox(boxNo, password, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetVmBox]); }
			return;
		}

		/// <summary>
		/// Takes no inputs. The refused path and the forwarded path differ only in who fills
		/// requestId: this method writes 0, otherwise the component writes it.
		/// </summary>
		public void CoreTellaViaExpSystemVmCloseVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.CloseVm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			// If CloseVm throws, the finally block still releases the CloseVm slot, and the
			// exception then propagates to the remote caller instead of any rvResult.
			try { rvResult = m_tellaViaExpSystemVm_interface.CloseVm(out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.CloseVm]); }
			return;
		}

		/// <summary>
		/// Only requestId and rvResult come back from this wrapper; it carries no other output
		/// parameter of its own.
		/// </summary>
		public void CoreTellaViaExpSystemVmGetVmMessageCounts(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmMessageCounts]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.GetVmMessageCounts(out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmMessageCounts]); }
			return;
		}

		/// <summary>
		/// messageNo is forwarded without a range check, so a value such as -1 or one past the last
		/// message reaches GetVmMessageLists unchanged.
		/// </summary>
		public void CoreTellaViaExpSystemVmGetVmMessageLists(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmMessageLists]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.GetVmMessageLists(messageNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.GetVmMessageLists]); }
			return;
		}

		/// <summary>
		/// type and boxNo are forwarded in declaration order. This call holds the
		/// StartMessageRecordingVm slot, while StopMessageRecordingVm below uses its own index. How
		/// the two slots interact is decided inside StartMethodExclusion, not here.
		/// </summary>
		public void CoreTellaViaExpSystemVmStartMessageRecordingVm(int type, String boxNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StartMessageRecordingVm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.StartMessageRecordingVm(type, boxNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StartMessageRecordingVm]); }
			return;
		}

		/// <summary>
		/// Takes the StopMessageRecordingVm slot; no recording argument is passed, so the component
		/// alone knows which recording is stopped.
		/// </summary>
		public void CoreTellaViaExpSystemVmStopMessageRecordingVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StopMessageRecordingVm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.StopMessageRecordingVm(out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.StopMessageRecordingVm]); }
			return;
		}

		/// <summary>
		/// messageNo is forwarded as given; the wrapper neither validates it nor remembers it for
		/// the fast-forward and rewind calls that follow.
		/// </summary>
		public void CoreTellaViaExpSystemVmPlayVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessage(messageNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessage]); }
			return;
		}

		/// <summary>
		/// step is passed through with its sign untouched; for example, a step of -3 reaches
		/// PlayVmMessageFastForward as -3 and is not turned into a rewind here.
		/// </summary>
		public void CoreTellaViaExpSystemVmPlayVmMessageFastForward(int step, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessageFastForward]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessageFastForward(step, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessageFastForward]); }
			return;
		}

		/// <summary>
		/// Mirrors the fast-forward wrapper but holds the PlayVmMessageRewind slot, so the two use
		/// different entries of the voicemail exclusion array.
		/// </summary>
		public void CoreTellaViaExpSystemVmPlayVmMessageRewind(int step, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessageRewind]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.PlayVmMessageRewind(step, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.PlayVmMessageRewind]); }
			return;
		}

		/// <summary>
		/// messageNo goes straight to DeleteVmMessage. A refused call returns before the component
		/// runs, so nothing is deleted when rvResult is S_REMOTING_EXCLUSION.
		/// </summary>
		public void CoreTellaViaExpSystemVmDeleteVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.DeleteVmMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.DeleteVmMessage(messageNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.DeleteVmMessage]); }
			return;
		}

		/// <summary>
		/// Both messageNo and boxNo are forwarded together in one call. Neither is checked here, so
		/// an empty or null boxNo is the component's to handle.
		/// </summary>
		public void CoreTellaViaExpSystemVmTransferVmMessage(int messageNo, String boxNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.TransferVmMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.TransferVmMessage(messageNo, boxNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.TransferVmMessage]); }
			return;
		}

		/// <summary>
		/// Has no input arguments; only the exclusion slot for AddCommentToCallRecordingVm and the
		/// component's requestId and return code are involved.
		/// </summary>
		public void CoreTellaViaExpSystemVmAddCommentToCallRecordingVm(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.AddCommentToCallRecordingVm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.AddCommentToCallRecordingVm(out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.AddCommentToCallRecordingVm]); }
			return;
		}

		/// <summary>
		/// Forwards messageNo to SetSaveVmMessage. SetNewVmMessage below takes the same argument
		/// but holds a separate slot.
		/// </summary>
		public void CoreTellaViaExpSystemVmSetSaveVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetSaveVmMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.SetSaveVmMessage(messageNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetSaveVmMessage]); }
			return;
		}

		/// <summary>
		/// Same shape as the save wrapper; the only difference is the component method and the enum
		/// index selecting its exclusion slot.
		/// </summary>
		public void CoreTellaViaExpSystemVmSetNewVmMessage(int messageNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetNewVmMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.SetNewVmMessage(messageNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetNewVmMessage]); }
			return;
		}

		/// <summary>
		/// greetingNo is passed unchanged; the valid range of greeting numbers is not checked at
		/// this layer.
		/// </summary>
		public void CoreTellaViaExpSystemVmSetActiveGreetingVm(int greetingNo, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetActiveGreetingVm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpSystemVm_interface.SetActiveGreetingVm(greetingNo, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpSystemVm[(int)methodNumbersTellaViaExpSystemVm.SetActiveGreetingVm]); }
			return;
		}

		/// <summary>
		/// The queue group uses its own exclusion array, methodsIsStateTellaViaExpAcd, numbered from
		/// 0. Its indexes do not line up with the voicemail array, which starts this file at 12.
		/// </summary>
		public void CoreTellaViaExpAcdLoginAcd(String loginId, String aicCode, out int requestId, out int rvResult)
		{
			// Indexing uses methodsIsStateTellaViaExpAcd together with
			// methodNumbersTellaViaExpAcd. The array and the enum have to come from the same
			// group, or the wrong slot is taken and released.
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.LoginAcd]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			// loginId and aicCode go to LoginAcd in that order; swapping them at the call site
			// would not be caught here because both are strings.
			try { rvResult = m_tellaViaExpAcd_interface.LoginAcd(loginId, aicCode, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.LoginAcd]); }
			return;
		}

		/// <summary>
		/// Holds only the LogoutAcd slot, which is a different entry from the LoginAcd slot.
		/// </summary>
		public void CoreTellaViaExpAcdLogoutAcd(out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.LogoutAcd]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.LogoutAcd(out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.LogoutAcd]); }
			return;
		}

		/// <summary>
		/// state is forwarded as a raw int; its allowed values are defined by the component, not
		/// checked by this wrapper.
		/// </summary>
		public void CoreTellaViaExpAcdSetAcdStatus(int state, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.SetAcdStatus]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.SetAcdStatus(state, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.SetAcdStatus]); }
			return;
		}

		/// <summary>
		/// controlMode and information are forwarded together; information may be null or empty,
		/// and the wrapper passes it on as is.
		/// </summary>
		public void CoreTellaViaExpAcdAcdEmergencyCall(int controlMode, String information, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.AcdEmergencyCall]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.AcdEmergencyCall(controlMode, information, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.AcdEmergencyCall]); }
			return;
		}

		/// <summary>
		/// number is forwarded as a string without trimming or format checks.
		/// </summary>
		public void CoreTellaViaExpAcdAcdMonitor(String number, out int requestId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.AcdMonitor]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				requestId = 0;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.AcdMonitor(number, out requestId); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.AcdMonitor]); }
			return;
		}

		/// <summary>
		/// The component's return value itself is the status, so there is no separate status out
		/// parameter. A refused call therefore puts S_REMOTING_EXCLUSION into the same rvResult
		/// that normally carries the status.
		/// </summary>
		public void CoreTellaViaExpAcdGetAcdStatus(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.GetAcdStatus]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.GetAcdStatus(); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.GetAcdStatus]); }
			return;
		}

		/// <summary>
		/// Takes no arguments and returns no requestId; rvResult is the InitializeAcd return value
		/// or the refusal code.
		/// </summary>
		public void CoreTellaViaExpAcdInitializeAcd(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.InitializeAcd]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_tellaViaExpAcd_interface.InitializeAcd(); }
			finally { EndMethodExclusion(methodsIsStateTellaViaExpAcd[(int)methodNumbersTellaViaExpAcd.InitializeAcd]); }
			return;
		}

		/// <summary>
		/// CygRecord wrappers return no requestId. rvResult carries the component's return code,
		/// and any extra result comes through its own out parameter.
		/// </summary>
		public void CoreCygRecordSetLiveRecConfirmToneSwitch(int confirmSwitch, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetLiveRecConfirmToneSwitch]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetLiveRecConfirmToneSwitch(confirmSwitch); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetLiveRecConfirmToneSwitch]); }
			return;
		}

		/// <summary>
		/// On refusal confirmSwitch is set to 0. That 0 carries no meaning on its own, so callers
		/// must read rvResult before trusting it.
		/// </summary>
		public void CoreCygRecordGetLiveRecConfirmToneSwitch(out int confirmSwitch, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetLiveRecConfirmToneSwitch]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				confirmSwitch = 0;
				return;
			}
			try { rvResult = m_cygRecord_interface.GetLiveRecConfirmToneSwitch(out confirmSwitch); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetLiveRecConfirmToneSwitch]); }
			return;
		}

		/// <summary>
		/// recordingTrack is the value that StopRec, SuspendRec, ResumeRec and MakeRecordFile take
		/// as input. When the call is refused it is 0, so callers must check rvResult before
		/// passing it on.
		/// </summary>
		public void CoreCygRecordStartRec(out int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StartRec]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				recordingTrack = 0;
				return;
			}
			try { rvResult = m_cygRecord_interface.StartRec(out recordingTrack); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StartRec]); }
			return;
		}

		/// <summary>
		/// recordingTrack is forwarded as given; the wrapper does not check that it came from an
		/// earlier StartRec.
		/// </summary>
		public void CoreCygRecordStopRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopRec]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.StopRec(recordingTrack); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopRec]); }
			return;
		}

		/// <summary>
		/// Holds the SuspendRec slot only; suspending and resuming the same track go through
		/// different exclusion entries.
		/// </summary>
		public void CoreCygRecordSuspendRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SuspendRec]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SuspendRec(recordingTrack); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SuspendRec]); }
			return;
		}

		/// <summary>
		/// path and fileName stay separate arguments; the wrapper does not join them into one path.
		/// </summary>
		public void CoreCygRecordPlayRecordFile(String path, String fileName, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.PlayRecordFile]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.PlayRecordFile(path, fileName); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.PlayRecordFile]); }
			return;
		}

		/// <summary>
		/// Takes no arguments; rvResult is the StopRecordFile return code or the refusal code.
		/// </summary>
		public void CoreCygRecordStopRecordFile(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopRecordFile]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.StopRecordFile(); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopRecordFile]); }
			return;
		}

		/// <summary>
		/// Forwards recordingTrack, path and name in that order; none of the three is checked here.
		/// </summary>
		public void CoreCygRecordMakeRecordFile(int recordingTrack, String path, String name, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.MakeRecordFile]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.MakeRecordFile(recordingTrack, path, name); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.MakeRecordFile]); }
			return;
		}

		public void CoreCygRecordGetRecordFile(out String file, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetRecordFile]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				file = "";
				return;
			}
			file = "";
			int m_cygRecord_interface_out_args_0 = 0;
			rvResult = m_cygRecord_interface_out_args_0;
			EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetRecordFile]);
			return;
		}

		/// <summary>
		/// formatType is forwarded as a raw int; its meaning is defined by the component.
		/// </summary>
		public void CoreCygRecordSetRecordType(int formatType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecordType]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetRecordType(formatType); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecordType]); }
			return;
		}

		/// <summary>
		/// On refusal formatType is set to 0, so a 0 is only meaningful when rvResult is not
		/// S_REMOTING_EXCLUSION.
		/// </summary>
		public void CoreCygRecordGetRecordType(out int formatType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetRecordType]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				formatType = 0;
				return;
			}
			try { rvResult = m_cygRecord_interface.GetRecordType(out formatType); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetRecordType]); }
			return;
		}

		/// <summary>
		/// file, confirmCyclePlayType and confirmCycleInterval are forwarded together; for example,
		/// an interval of 0 or a negative interval is passed on unchanged.
		/// </summary>
		public void CoreCygRecordSetLiveRecConfirmToneConfig(String file, int confirmCyclePlayType, int confirmCycleInterval, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetLiveRecConfirmToneConfig]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetLiveRecConfirmToneConfig(file, confirmCyclePlayType, confirmCycleInterval); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetLiveRecConfirmToneConfig]); }
			return;
		}

		/// <summary>
		/// A refused call has to assign all three outputs as well as rvResult: file becomes an
		/// empty string and both integers become 0.
		/// </summary>
		public void CoreCygRecordGetLiveRecConfirmToneConfig(out String file, out int confirmCyclePlayType, out int confirmCycleInterval, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetLiveRecConfirmToneConfig]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				file = "";
				confirmCyclePlayType = 0;
				confirmCycleInterval = 0;
				return;
			}
			try { rvResult = m_cygRecord_interface.GetLiveRecConfirmToneConfig(out file, out confirmCyclePlayType, out confirmCycleInterval); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.GetLiveRecConfirmToneConfig]); }
			return;
		}

		/// <summary>
		/// path, fileName and playPatarnType are forwarded unchanged; this uses its own slot,
		/// separate from the record-file playback wrappers.
		/// </summary>
		public void CoreCygRecordPlayAnswerMessage(String path, String fileName, int playPatarnType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.PlayAnswerMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.PlayAnswerMessage(path, fileName, playPatarnType); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.PlayAnswerMessage]); }
			return;
		}

		/// <summary>
		/// Takes no arguments; it holds the StopAnswerMessage slot, which is distinct from
		/// PlayAnswerMessage.
		/// </summary>
		public void CoreCygRecordStopAnswerMessage(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopAnswerMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.StopAnswerMessage(); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.StopAnswerMessage]); }
			return;
		}

		/// <summary>
		/// type is forwarded as a raw int; the set of valid sources belongs to the component.
		/// </summary>
		public void CoreCygRecordSetRecordSource(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecordSource]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetRecordSource(type); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecordSource]); }
			return;
		}

		/// <summary>
		/// deviceId is forwarded unchanged; the input and output device setters each hold their own
		/// exclusion slot.
		/// </summary>
		public void CoreCygRecordSetSoundCardInputForAda(int deviceId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetSoundCardInputForAda]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetSoundCardInputForAda(deviceId); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetSoundCardInputForAda]); }
			return;
		}

		/// <summary>
		/// type goes to SetRecFilePlayOutput unchanged, following the same refuse-or-forward
		/// pattern as the other setters.
		/// </summary>
		public void CoreCygRecordSetRecFilePlayOutput(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecFilePlayOutput]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetRecFilePlayOutput(type); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetRecFilePlayOutput]); }
			return;
		}

		/// <summary>
		/// Counterpart of the input device setter, but for output; it uses the
		/// SetSoundCardOutputForAda index.
		/// </summary>
		public void CoreCygRecordSetSoundCardOutputForAda(int deviceId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetSoundCardOutputForAda]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetSoundCardOutputForAda(deviceId); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetSoundCardOutputForAda]); }
			return;
		}

		/// <summary>
		/// type is forwarded to SetAnsMessageOutput as is; only the exclusion check stands between
		/// the caller and the component.
		/// </summary>
		public void CoreCygRecordSetAnsMessageOutput(int type, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetAnsMessageOutput]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.SetAnsMessageOutput(type); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.SetAnsMessageOutput]); }
			return;
		}

		/// <summary>
		/// licenseDeActivateMode is passed straight to Initialize. Initialize and Shutdown hold
		/// different slots, so a refusal of one does not follow from the other's slot at this
		/// layer.
		/// </summary>
		public void CoreCygRecordInitialize(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.Initialize]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.Initialize(licenseDeActivateMode); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.Initialize]); }
			return;
		}

		/// <summary>
		/// licenseRelease is forwarded to Shutdown unchanged; the finally block releases the slot
		/// even if Shutdown throws.
		/// </summary>
		public void CoreCygRecordShutdown(int licenseRelease, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.Shutdown]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.Shutdown(licenseRelease); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.Shutdown]); }
			return;
		}

		/// <summary>
		/// Holds the ResumeRec slot; recordingTrack is forwarded as given, like the stop and
		/// suspend wrappers.
		/// </summary>
		public void CoreCygRecordResumeRec(int recordingTrack, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.ResumeRec]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygRecord_interface.ResumeRec(recordingTrack); }
			finally { EndMethodExclusion(methodsIsStateCygRecord[(int)methodNumbersCygRecord.ResumeRec]); }
			return;
		}

		/// <summary>
		/// The CygLcsCollabo group calls m_cygLcsCollabo directly, but it follows the same
		/// refuse-or-forward pattern and its own exclusion array.
		/// </summary>
		public void CoreCygLcsCollaboSetOfficeSmartTagNotifyConfig(int enableSmartTag, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetOfficeSmartTagNotifyConfig]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.SetOfficeSmartTagNotifyConfig(enableSmartTag); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetOfficeSmartTagNotifyConfig]); }
			return;
		}

		/// <summary>
		/// licenseDeActivateMode is forwarded to LcInitialize unchanged.
		/// </summary>
		public void CoreCygLcsCollaboLcInitialize(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcInitialize]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.LcInitialize(licenseDeActivateMode); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcInitialize]); }
			return;
		}

		/// <summary>
		/// licenseDeActivate is forwarded to LcClose; the slot is released in the finally block
		/// whether LcClose returns or throws.
		/// </summary>
		public void CoreCygLcsCollaboLcClose(int licenseDeActivate, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcClose]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.LcClose(licenseDeActivate); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcClose]); }
			return;
		}

		/// <summary>
		/// The five strings go to SetLcsAccount in declaration order, including the password; the
		/// wrapper neither stores nor validates any of them.
		/// </summary>
		public void CoreCygLcsCollaboSetLcsAccount(String account, String password, String sipUri, String lcsIpAddress, String protocol, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetLcsAccount]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.SetLcsAccount(account, password, sipUri, lcsIpAddress, protocol); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetLcsAccount]); }
			return;
		}

		/// <summary>
		/// Takes no arguments. This wrapper does not require SetLcsAccount to have run first; any
		/// such ordering is left to the component.
		/// </summary>
		public void CoreCygLcsCollaboLcsSignin(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcsSignin]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.LcsSignin(); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcsSignin]); }
			return;
		}

		/// <summary>
		/// Holds the LcsSignout slot, which is separate from LcsSignin.
		/// </summary>
		public void CoreCygLcsCollaboLcsSignout(out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcsSignout]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.LcsSignout(); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.LcsSignout]); }
			return;
		}

		/// <summary>
		/// sessionId is an out parameter placed before the input portNumber, and the call passes
		/// them in that same order. On refusal sessionId is 0, and the session wrappers below take
		/// a sessionId as input.
		/// </summary>
		public void CoreCygLcsCollaboStartSession(int sessionType, String destination, out int sessionId, int portNumber, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.StartSession]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				sessionId = 0;
				return;
			}
			try { rvResult = m_cygLcsCollabo.StartSession(sessionType, destination, out sessionId, portNumber); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.StartSession]); }
			return;
		}

		/// <summary>
		/// sessionId and sessionType are forwarded unchanged; the wrapper does not check that the
		/// session was opened through StartSession.
		/// </summary>
		public void CoreCygLcsCollaboAddOrRestoreShareItemToSession(int sessionId, int sessionType, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddOrRestoreShareItemToSession]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.AddOrRestoreShareItemToSession(sessionId, sessionType); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddOrRestoreShareItemToSession]); }
			return;
		}

		/// <summary>
		/// answer is forwarded as a raw int for the given sessionId.
		/// </summary>
		public void CoreCygLcsCollaboAnswerForNewShareItem(int sessionId, int answer, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AnswerForNewShareItem]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.AnswerForNewShareItem(sessionId, answer); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AnswerForNewShareItem]); }
			return;
		}

		/// <summary>
		/// sessionId goes to CloseSession unchanged; the slot is released even if the component
		/// throws.
		/// </summary>
		public void CoreCygLcsCollaboCloseSession(int sessionId, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.CloseSession]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.CloseSession(sessionId); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.CloseSession]); }
			return;
		}

		/// <summary>
		/// status is forwarded as a raw int to ModifyLcsPresence.
		/// </summary>
		public void CoreCygLcsCollaboModifyLcsPresence(int status, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.ModifyLcsPresence]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.ModifyLcsPresence(status); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.ModifyLcsPresence]); }
			return;
		}

		/// <summary>
		/// addSipUri is passed on without format checks; adding the same URI twice is left to the
		/// component.
		/// </summary>
		public void CoreCygLcsCollaboAddLcsPresenceBuddy(String addSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddLcsPresenceBuddy]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.AddLcsPresenceBuddy(addSipUri); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddLcsPresenceBuddy]); }
			return;
		}

		/// <summary>
		/// deleteSipUri is forwarded unchanged; the add and delete wrappers hold separate slots.
		/// </summary>
		public void CoreCygLcsCollaboDeleteLcsPresenceBuddy(String deleteSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.DeleteLcsPresenceBuddy]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.DeleteLcsPresenceBuddy(deleteSipUri); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.DeleteLcsPresenceBuddy]); }
			return;
		}

		/// <summary>
		/// watcherSipUri and permission are forwarded together in that order.
		/// </summary>
		public void CoreCygLcsCollaboSetLcsPresenceWatcherStatus(String watcherSipUri, int permission, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetLcsPresenceWatcherStatus]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.SetLcsPresenceWatcherStatus(watcherSipUri, permission); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SetLcsPresenceWatcherStatus]); }
			return;
		}

		/// <summary>
		/// deleteSipUri goes to DeleteLcsPresenceWatcher as is.
		/// </summary>
		public void CoreCygLcsCollaboDeleteLcsPresenceWatcher(String deleteSipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.DeleteLcsPresenceWatcher]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.DeleteLcsPresenceWatcher(deleteSipUri); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.DeleteLcsPresenceWatcher]); }
			return;
		}

		/// <summary>
		/// message is forwarded for the given sessionId; an empty or null message is not filtered
		/// here.
		/// </summary>
		public void CoreCygLcsCollaboSendImMessage(int sessionId, String message, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SendImMessage]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.SendImMessage(sessionId, message); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.SendImMessage]); }
			return;
		}

		/// <summary>
		/// sipUri is added to the session named by sessionId, and both are forwarded unchanged.
		/// </summary>
		public void CoreCygLcsCollaboAddMemberForIm(int sessionId, String sipUri, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddMemberForIm]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygLcsCollabo.AddMemberForIm(sessionId, sipUri); }
			finally { EndMethodExclusion(methodsIsStateCygLcsCollabo[(int)methodNumbersCygLcsCollabo.AddMemberForIm]); }
			return;
		}

		/// <summary>
		/// The CygVideo group uses m_cygVideo_interface and its own exclusion array.
		/// licenseDeActivateMode is forwarded unchanged.
		/// </summary>
		public void CoreCygVideoInitializeVideo(int licenseDeActivateMode, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.InitializeVideo]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygVideo_interface.InitializeVideo(licenseDeActivateMode); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.InitializeVideo]); }
			return;
		}

		/// <summary>
		/// licenseRelease is forwarded to ShutdownVideo, with the usual release of the slot in the
		/// finally block.
		/// </summary>
		public void CoreCygVideoShutdownVideo(int licenseRelease, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.ShutdownVideo]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygVideo_interface.ShutdownVideo(licenseRelease); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.ShutdownVideo]); }
			return;
		}

		/// <summary>
		/// The window handle, width and height are forwarded as ints. myVideoHandle, which
		/// EndMyVideo later takes, becomes an empty string when the call is refused.
		/// </summary>
		public void CoreCygVideoStartMyVideo(int showWindowHandle, int showWindowWidth, int showWindowHeight, out String myVideoHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.StartMyVideo]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				myVideoHandle = "";
				return;
			}
			try { rvResult = m_cygVideo_interface.StartMyVideo(showWindowHandle, showWindowWidth, showWindowHeight, out myVideoHandle); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.StartMyVideo]); }
			return;
		}

		/// <summary>
		/// myVideoHandle is forwarded unchanged; the wrapper does not check that it came from
		/// StartMyVideo.
		/// </summary>
		public void CoreCygVideoEndMyVideo(String myVideoHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.EndMyVideo]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygVideo_interface.EndMyVideo(myVideoHandle); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.EndMyVideo]); }
			return;
		}

		/// <summary>
		/// The list comes back as a plain Object and is null when refused, so callers must check
		/// rvResult or test for null before casting it.
		/// </summary>
		public void CoreCygVideoGetMyVideoList(out Object myVideoHandleList, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoList]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				myVideoHandleList = null;
				return;
			}
			try { rvResult = m_cygVideo_interface.GetMyVideoList(out myVideoHandleList); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoList]); }
			return;
		}

		/// <summary>
		/// conferenceHandle is forwarded to EndVideoSession unchanged.
		/// </summary>
		public void CoreCygVideoEndVideoSession(String conferenceHandle, out int rvResult)
		{
			if (StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.EndVideoSession]) == false) {
				rvResult = S_REMOTING_EXCLUSION;
				return;
			}
			try { rvResult = m_cygVideo_interface.EndVideoSession(conferenceHandle); }
			finally { EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.EndVideoSession]); }
			return;
		}
	}
}
