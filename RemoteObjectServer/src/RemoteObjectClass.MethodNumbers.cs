/*
 * Holds the numbering tables for the remotely callable operations of each feature group, the
 * one-way callbacks that the far side of the remoting channel invokes, and the event accessors
 * through which local code subscribes to those callbacks. Each callback forwards its arguments
 * straight to a multicast delegate field, and the matching event's add and remove change that same
 * field under the instance's monitor. The object's lease is set never to expire, so callbacks keep
 * reaching the same instance. StartMethodExclusion and EndMethodExclusion are called as a pair
 * around an operation, sharing one lock and a caller-owned two-element state array.
 */
using System;
namespace RemoteObject
{
	public partial class RemoteObjectClass : MarshalByRefObject
	{
		/// <summary>
		/// Each group enum follows the same pattern: Min and Max alias the first and last operation
		/// values, and Count is Max + 1 (here 24 + 1 = 25). Appending an operation means raising
		/// Max and Count by hand, because nothing ties them to the members. Because Min shares the
		/// value 0 with the first member, Enum.GetName or ToString for 0 may return either name.
		/// </summary>
		private enum CygCmnCallSeq{
			Min							= 0,

			Initialize					= 0,
			Shutdown					= 1,
			SetServerInfo				= 2,
			GetServerInfo				= 3,
			SetSystemMode				= 4,
			GetSystemMode				= 5,
			SetNatUse					= 6,
			SetE911DialogWording		= 7,
			GetE911DialogWording		= 8,
			SetPhoneUiSpec				= 9,
			SetLocalIpAddress			= 10,
			GetLocalIpAddress			= 11,
			SetWaveFilePath				= 12,
			SetIniFilePath				= 13,
			GetWaveFilePath				= 14,
			GetIniFilePath				= 15,
			SetLicenseFree				= 16,
			SetServerInfoOnlyTapi		= 17,
			GetServerInfoOnlyTapi		= 18,
			SetLocalSipRecvPort			= 19,
			GetLocalSipRecvPort			= 20,
			SetLocalRtpRecvPort			= 21,
			GetLocalRtpRecvPort			= 22,
			SetAudioOption				= 23,
			GetAudioOption				= 24,

			Max							= 24,
			Count						= 25
		};
		/// <summary>
		/// SetLanguagePath and SetHelpPath take 11 and 12, so Max is 12 and Count is 13.
		/// </summary>
		private enum methodNumbersCygDataConference{
			Min							= 0,

			Initialize					= 0,
			Shutdown					= 1,
			Open						= 2,
			Close						= 3,
			ReplyToInvite				= 4,
			AddMember					= 5,
			Leave						= 6,
			GetMemberList				= 7,
			SetMyUserName				= 8,
			GetMyUserName				= 9,
			GetMyStatus					= 10,
            SetLanguagePath             = 11,
			SetHelpPath                 = 12,

			Max							= 12,
			Count						= 13
		};
		/// <summary>
		/// Numbering starts with SetOfficeSmartTagNotifyConfig rather than an initialize operation:
		/// LcInitialize is 1, and Count is 16 + 1 = 17.
		/// </summary>
		private enum methodNumbersCygLcsCollabo{
			Min						= 0,

			SetOfficeSmartTagNotifyConfig = 0,
			LcInitialize				= 1,
			LcClose						= 2,
			SetLcsAccount				= 3,
			LcsSignin					= 4,
			LcsSignout					= 5,
			StartSession				= 6,
			AddOrRestoreShareItemToSession = 7,
			AnswerForNewShareItem		= 8,
			CloseSession				= 9,
			ModifyLcsPresence			= 10,
			AddLcsPresenceBuddy			= 11,
			DeleteLcsPresenceBuddy		= 12,
			SetLcsPresenceWatcherStatus	= 13,
			DeleteLcsPresenceWatcher	= 14,
			SendImMessage				= 15,
			AddMemberForIm				= 16,

			Max						= 16,
			Count					= 17
		};
		/// <summary>
		/// Four operations, 0 through 3, so Max is 3 and Count is 4.
		/// </summary>
		private enum methodNumbersCygLicense{
			Min					= 0,

			LicenseInfoCheck	= 0,
			Activate			= 1,
			DeActivate			= 2,
			GetLicenseDeleteCodeOnlyTapi = 3,

			Max					= 3,
			Count				= 4
		};
		/// <summary>
		/// Six presence operations, 0 through 5, so Max is 5 and Count is 6.
		/// </summary>
		private enum methodNumbersCygPresence{
			Min								= 0,

			SetPresenceRealtimeUpdate			= 0,
			GetPresenceUpdate				= 1,
			AddToBuddyList					= 2,
			DeleteBuddyList					= 3,
			ChangeSubStatus					= 4,
			ChangeComment					= 5,

			Max								= 5,
			Count							= 6
		};
		/// <summary>
		/// The values are not in call order: Initialize is 19, Shutdown is 20 and ResumeRec is 21.
		/// Code must therefore look members up by name, not assume lifecycle operations come first;
		/// Count is 22 + 1 = 23.
		/// </summary>
		private enum methodNumbersCygRecord{
			Min								= 0,

			SetLiveRecConfirmToneSwitch 	= 0,
			GetLiveRecConfirmToneSwitch 	= 1,
			StartRec						= 2,
			StopRec							= 3,
			SuspendRec						= 4,
			PlayRecordFile					= 5,
			StopRecordFile					= 6,
			MakeRecordFile					= 7,
			SetRecordType					= 8,
			GetRecordType					= 9,
			SetLiveRecConfirmToneConfig 	= 10,
			GetLiveRecConfirmToneConfig 	= 11,
			PlayAnswerMessage				= 12,
			StopAnswerMessage				= 13,
			SetRecordSource					= 14,
			SetSoundCardInputForAda			= 15,
			SetRecFilePlayOutput			= 16,
			SetSoundCardOutputForAda		= 17,
			SetAnsMessageOutput				= 18,
			Initialize						= 19,
			Shutdown						= 20,
			ResumeRec						= 21,
			GetRecordFile					= 22,

			Max								= 22,
			Count							= 23
		};
		/// <summary>
		/// The largest table here, with 46 entries from 0 to 45. The GetCallInfoState queries are
		/// not contiguous, because BreakIn at 36 sits between GetCallInfoStateTrunk at 35 and
		/// GetCallInfoStateRedirectionId at 37.
		/// </summary>
		private enum TellaViaBasicCallSeq{
			Min						= 0,

			Initialize				= 0,
			LoginBySoftPhone		= 1,
			LoginByCti				= 2,
			MakeCall				= 3,
			LoginOverride			= 4,
			Logout					= 5,
			Dial					= 6,
			Drop					= 7,
			Hold					= 8,
			Unhold					= 9,
			Answer					= 10,
			SetupTransfer			= 11,
			CompleteTransfer		= 12,
			Redirect				= 13,
			SwapHold				= 14,
			PrepareAddToConference	= 15,
			AddToConference			= 16,
			SetupConference			= 17,
			BlindTransfer			= 18,
			Forward					= 19,
			Park					= 20,
			Unpark					= 21,
			Pickup					= 22,
			SecureCall				= 23,
			CompleteCall			= 24,
			UncompleteCall			= 25,
			GetDeviceInfo			= 26,
			GetCallState			= 27,
			GetCallInfoStateBearerMode = 28,
			GetCallInfoStateCalledId		= 29,
			GetCallInfoStateCallerId	= 30,
			GetCallInfoStateRedirectingId = 31,
			GetCallInfoStateOrigin		= 32,
			GetCallInfoStateReason		= 33,
			GetCallInfoStateConnectedId	= 34,
			GetCallInfoStateTrunk		= 35,
			BreakIn						= 36,
			GetCallInfoStateRedirectionId = 37,
			SetLoginOption			= 38,
			PhoneOperateHook		= 39,
			GetPhoneOperateHookAvailability = 40,
			PhoneOperateKey			= 41,
			GetDisplayPageDesiless	= 42,
			GetForwardInfo			= 43,
			GetStateIncomingCall	= 44,
			GetSipRegistExtensionNumber = 45,

			Max						= 45,
			Count					= 46
		};
		/// <summary>
		/// InitializeAcd is 6, the last value, so Max is 6 and Count is 7.
		/// </summary>
		private enum methodNumbersTellaViaExpAcd{
			Min				= 0,

			LoginAcd		= 0,
			LogoutAcd		= 1,
			SetAcdStatus	= 2,
			AcdEmergencyCall = 3,
			AcdMonitor		= 4,
			GetAcdStatus	= 5,
			InitializeAcd   = 6,

			Max				= 6,
			Count			= 7
		};
		/// <summary>
		/// InitializeVm is 0 and ShutdownVm is 4, while operations from 5 to 26 follow after; Count
		/// is 26 + 1 = 27.
		/// </summary>
		private enum methodNumbersTellaViaExpSystemVm{
			Min							= 0,

			InitializeVm				= 0,
			SetEventVmBox				= 1,
			GetVmBoxCounts				= 2,
			GetVmBoxLists				= 3,
			ShutdownVm					= 4,
			StartCallRecordingVm		= 5,
			SetCallRecordingVmBox		= 6,
			StopCallRecordingVm			= 7,
			PauseVm						= 8,
			RestartVm					= 9,
			CancelVm					= 10,
			OpenVm						= 11,
			SetVmBox					= 12,
			CloseVm						= 13,
			GetVmMessageCounts			= 14,
			GetVmMessageLists			= 15,
			StartMessageRecordingVm		= 16,
			StopMessageRecordingVm		= 17,
			PlayVmMessage				= 18,
			PlayVmMessageFastForward	= 19,
			PlayVmMessageRewind			= 20,
			DeleteVmMessage				= 21,
			TransferVmMessage			= 22,
			AddCommentToCallRecordingVm = 23,
			SetSaveVmMessage            = 24,
            SetNewVmMessage             = 25,
            SetActiveGreetingVm         = 26,

			Max							= 26,
			Count						= 27
		};
		/// <summary>
		/// The values are written with a leading space for alignment; this table holds 38
		/// operations, from 0 to 37.
		/// </summary>
		private enum methodNumbersTellaViaExpand{
			Min							=  0,

			SetVolume					=  0,
			GetVolume					=  1,
			GetEncryption				=  2,
			SetEncryption				=  3,
			GetCallingPartyList			=  4,
			GetTermInfoListByNickName	=  5,
			GetTermInfoByExtensionNumber =  6,
			GetFtpFilesInfo				=  7,
			GetFtpFilesAuto				=  8,
			GetFtpFilesManual			=  9,
			ResetTerminal				= 10,
			PhoneGetDisplay				= 11,
			PhoneGetButtonInfo			= 12,
			PhoneGetHookSwitch			= 13,
			PhoneGetLamp				= 14,
			PhoneGetRing				= 15,
			PhoneGetVolume				= 16,
			PhoneButtonControl			= 17,
			PhoneSetDisplay				= 18,
			PhoneSetButtonInfo			= 19,
			PhoneSetHookSwitch			= 20,
			PhoneSetLamp				= 21,
			PhoneSetRing				= 22,
			PhoneSetVolume				= 23,
			GetMassageWaiting			= 24,
			SetRtpReciveAlarmConfig		= 25,
			GetRtpReciveAlarmConfig		= 26,
			PhoneSetStatusMessages		= 27,
			PhoneGetStatusMessages		= 28,
			PhoneDisplayControl			= 29,
			PhoneLampControl			= 30,
			GetRtpEncryptionStatus		= 31,
			InstallConsolePKey			= 32,
			UninstallConsolePKey		= 33,
			InstallOptionPKey			= 34,
			UninstallOptionPKey			= 35,
			SetTalkMode					= 36,
			GetSystemDateTime			= 37,

			Max							= 37,
			Count						= 38
		};
		/// <summary>
		/// Six audio device operations, 0 through 5, so Max is 5 and Count is 6.
		/// </summary>
		private enum methodNumbersCygUsbDevCtrl{
			Min							= 0,

			SelectAudioDevice			= 0,
			GetAudioDeviceList			= 1,
			SelectSpecialAudioDevice	= 2,
			GetSpecialAudioDeviceList	= 3,
			SetSpecialAudioDeviceConfig	= 4,
			GetSpecialAudioDeviceConfig	= 5,

			Max							= 5,
			Count						= 6
		};
		/// <summary>
		/// Thirty-two video operations, 0 through 31; Max and Count are indented differently from
		/// the members but follow the same Max + 1 rule.
		/// </summary>
		private enum methodNumbersCygVideo{
			Min						= 0,

			InitializeVideo								= 0,
			ShutdownVideo								= 1,
			StartMyVideo								= 2,
			EndMyVideo									= 3,
			GetMyVideoList								= 4,
			EndVideoSession								= 5,
			StartVideoSessionRequest					= 6,
			AnswerStartVideoSessionRequest				= 7,
			SendVideoOn									= 8,
			SendVideoOff								= 9,
			GetVideoSendingState						= 10,
			GetVideoSessionList							= 11,
			GetVideoSessionState						= 12,
			GetVideoSessionPartnerInformation			= 13,
			GetMyVideoMirrorSetting						= 14,
			SetMyVideoMirrorSetting						= 15,
			GetMyVideoPauseStatus 						= 16,
			PauseMyVideo 								= 17,
			GetVideoSessionShowSetting					= 18,
			SetVideoSessionShowSetting					= 19,
			GetMyVideoShowSetting 						= 20,
			SetMyVideoShowSetting 						= 21,
			GetSendVideoRateSetting						= 22,
			SetSendVideoRateSetting						= 23,
			GetUseVideoCaptureDevice					= 24,
			SetUseVideoCaptureDevice					= 25,
			GetVideoCaptureDeviceList					= 26,
			GetMemberInfoRelayInitialSetting			= 27,
			SetMemberInfoRelayInitialSetting			= 28,
			GetMemberInfoRelay							= 29,
			ChangeMemberInfoRelay						= 30,
			GetIndirectVideoMemberList					= 31,

			Max										= 31,
			Count									= 32
		};
		/// <summary>
		/// OneWay means the remote caller does not wait for the call to finish and receives no
		/// return value or exception. Unlike the callbacks below, this one invokes the event member
		/// itself rather than a delegate field, with the same four ints passed through in order.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number)
		{ CygLicenseOnLicenseDeActivateEventReceived(result, reason, error, number); }
		/// <summary>
		/// Invokes the delegate field directly, so every handler added through the event below runs
		/// synchronously on the remoting thread that delivered the call. A handler must be
		/// subscribed before the far side fires this, since the call reads the field without
		/// checking it.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygLicenseOnLicenseForcedDeActivateEvent()
		{ delegateLicenseOnLicenseForcedDeActivateEvent(); }
		/// <summary>
		/// Custom accessors are used so that add and remove run with
		/// MethodImplOptions.Synchronized, which for an instance member locks on this object. Two
		/// threads subscribing at once therefore cannot lose a handler when the delegate is
		/// recombined.
		/// </summary>
		public event DelegateCygLicenseOnLicenseForcedDeActivateEvent CygLicenseOnLicenseForcedDeActivateEventReceived
		{
			// Delegate combination builds a new delegate and stores it in the field, so a callback
			// already running keeps the invocation list it read.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateLicenseOnLicenseForcedDeActivateEvent += value; }
			// Removing a handler that was never added leaves the field unchanged; removing the
			// last handler sets the field to null.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateLicenseOnLicenseForcedDeActivateEvent -= value; }
		}
		/// <summary>
		/// Passes the result code through unchanged; the meaning of result values is decided by the
		/// handler, not here.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnLicenseActivate(int result)
		{ delegateDataConferenceOnLicenseActivate(result); }
		public event DelegateCygDataConferenceOnLicenseActivate CygDataConferenceOnLicenseActivateReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnLicenseActivate += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnLicenseActivate -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnLicenseDeActivate(int result)
		{ delegateDataConferenceOnLicenseDeActivate(result); }
		public event DelegateCygDataConferenceOnLicenseDeActivate CygDataConferenceOnLicenseDeActivateReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnLicenseDeActivate += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnLicenseDeActivate -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnStart(int startCode)
		{ delegateDataConferenceOnStart(startCode); }
		public event DelegateCygDataConferenceOnStart CygDataConferenceOnStartReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnStart += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnStart -= value; }
		}
		/// <summary>
		/// The three strings are forwarded in the order received, and no check is made for null or
		/// empty values before the handlers see them.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
		{ delegateDataConferenceOnInvite(gId, masterExtension, masterIpAddress); }
		public event DelegateCygDataConferenceOnInvite CygDataConferenceOnInviteReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnInvite += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnInvite -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
		{ delegateDataConferenceOnInviteCancel(gId, masterExtension, masterIpAddress); }
		public event DelegateCygDataConferenceOnInviteCancel CygDataConferenceOnInviteCancelReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnInviteCancel += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnInviteCancel -= value; }
		}
		/// <summary>
		/// Same forwarding pattern as the invite callbacks, but the answer code comes first, ahead
		/// of the extension and address.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
		{ delegateDataConferenceOnReply(answerCode, answerExtension, answerIpAddress); }
		public event DelegateCygDataConferenceOnReply CygDataConferenceOnReplyReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnReply += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnReply -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnReplyToInvite(int replyCode)
		{ delegateDataConferenceOnReplyToInvite(replyCode); }
		public event DelegateCygDataConferenceOnReplyToInvite CygDataConferenceOnReplyToInviteReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnReplyToInvite += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnReplyToInvite -= value; }
		}
		/// <summary>
		/// Takes no arguments, so handlers learn only that a member was added and must query the
		/// member list separately for details.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnAddMember()
		{ delegateDataConferenceOnAddMember(); }
		public event DelegateCygDataConferenceOnAddMember CygDataConferenceOnAddMemberReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnAddMember += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnAddMember -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnEnd()
		{ delegateDataConferenceOnEnd(); }
		public event DelegateCygDataConferenceOnEnd CygDataConferenceOnEndReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnEnd += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnEnd -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
		{ delegateDataConferenceOnLeave(leaveExtension, leaveIpAddress); }
		public event DelegateCygDataConferenceOnLeave CygDataConferenceOnLeaveReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnLeave += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnLeave -= value; }
		}
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnEndRequest()
		{ delegateDataConferenceOnEndRequest(); }
		public event DelegateCygDataConferenceOnEndRequest CygDataConferenceOnEndRequestReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnEndRequest += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnEndRequest -= value; }
		}
		/// <summary>
		/// The five member arguments are typed object and forwarded untouched. Any cast to a
		/// concrete array or collection type is left to the handler.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, object memberExtension, object memberParticipate, object memberIsMaster)
		{ delegateDataConferenceOnMemberList(memberUserName, memberIpAddress, memberExtension, memberParticipate, memberIsMaster); }
		public event DelegateCygDataConferenceOnMemberList CygDataConferenceOnMemberListReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnMemberList += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnMemberList -= value; }
		}
		/// <summary>
		/// The error code, group id and address are delivered together, so a handler can tell which
		/// conference and peer the error concerns.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
		{ delegateDataConferenceOnErrorInfo(errorCode, gId, ipAddress); }
		public event DelegateCygDataConferenceOnErrorInfo CygDataConferenceOnErrorInfoReceived
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { delegateDataConferenceOnErrorInfo += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { delegateDataConferenceOnErrorInfo -= value; }
		}
		/// <summary>
		/// Overrides the remoting lease so this server object is not collected while clients still
		/// hold proxies or expect callbacks.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			// The base implementation supplies the default lease, which is then adjusted in place.
			System.Runtime.Remoting.Lifetime.ILease lease =
				(System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

			// Lease properties can only be changed while the lease is still in its Initial state;
			// after activation, setting them throws. The check lets a later call return the
			// existing lease unchanged.
			if(lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				// An InitialLeaseTime of zero means the lease never expires, so the object lives
				// until its application domain ends.
				lease.InitialLeaseTime = TimeSpan.Zero;
			}
			return lease;
		}
		/// <summary>
		/// Acts as a try-enter gate for one operation, using a two-element array the caller keeps
		/// per operation. Element 0 turns the gate on or off: nonzero means no exclusion, so the
		/// result is always true and element 1 is never touched. When element 0 is 0, element 1 is
		/// the busy flag. For example, {0,0} becomes {0,1} and returns true, and a second call on
		/// {0,1} returns false until EndMethodExclusion runs.
		/// </summary>
		public bool StartMethodExclusion(int[] methodsIsState)
		{
			// False is returned only when exclusion is on and another caller already holds the
			// operation.
			bool result = false;
			// A single lock object serves every state array, so the test-and-set of element 1 is
			// atomic across threads. It also means unrelated operations briefly wait on each
			// other.
			lock(thisLock)
			{
				// With exclusion on, the array must have at least two elements; with it off, only
				// element 0 is read.
				if(methodsIsState[0] == 0)
				{
					if(methodsIsState[1] == 0)
					{
						// Marks the operation busy; the caller must pair each true result with
						// exactly one EndMethodExclusion call.
						methodsIsState[1] = 1;
						result = true;
					}
				}
				else
				{
					// With exclusion off, concurrent callers all proceed and no busy state is
					// recorded, so EndMethodExclusion later has nothing to clear.
					result = true;
				}

			}
			return result;
		}
		/// <summary>
		/// Releases the busy flag taken by StartMethodExclusion, under the same lock so a release
		/// cannot interleave with another caller's test-and-set.
		/// </summary>
		public void EndMethodExclusion(int[] methodsIsState)
		{
			lock(thisLock)
			{
				// Clears the flag only when exclusion is on and the operation is marked busy. For
				// example, {0,1} becomes {0,0}, while {0,0} or {1,1} is left as it is, so a
				// repeated or unmatched call does no harm.
				if(methodsIsState[0] == 0 && methodsIsState[1] == 1)
				{
					// After this, the next StartMethodExclusion on the same array can succeed
					// again.
					methodsIsState[1] = 0;
				}
			}
		}
	}
}
