/*
 * Exposes video, presence, license and data-conference operations to .NET Remoting clients and
 * relays telephony events to subscribers, as part of a partial class derived from
 * MarshalByRefObject. Each Core method follows the same three steps. It asks StartMethodExclusion
 * about the gate entry for that one operation. If refused, it fills every out parameter with a
 * default and reports S_REMOTING_EXCLUSION; otherwise it forwards its arguments unchanged to one
 * of four component interface fields and calls EndMethodExclusion on the same entry. Results
 * return only through out parameters, with rvResult holding the status. Each event is paired with
 * a OneWay method that invokes its backing delegate field.
 */
using System;
using System.Runtime.CompilerServices;

using BraraRix;

namespace RemoteObject
{
	// .NET Remoting의 원격객체 클래스
	public partial class RemoteObjectClass : MarshalByRefObject
	{
		#region 코어컴포넌트 부분

		// VIDEO
		public void CoreCygVideoStartVideoSessionRequest(String		myIpAddress
														,int			mySignalingPortNumber
														,String		requestIpAddress
														,int			requestSignalingPortNumber
														,int			showWindowHandle
														,int			showWindowWidth
														,int			showWindowHeight
														,out	String		conferenceHandle //out
														,out	int			rvResult)  { //out

			// The gate entry for this operation is found by casting the methodNumbersCygVideo
			// member to int and indexing methodsIsStateCygVideo. When StartMethodExclusion returns
			// false, m_cygVideo_interface is never called.
			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.StartVideoSessionRequest]))
			{
				// S_REMOTING_EXCLUSION is the only status these wrappers produce on their own, so
				// a caller can tell a refused call apart from any code that the video interface
				// returns.
				rvResult = S_REMOTING_EXCLUSION;
				// C# requires every out parameter to be assigned before the method returns, so the
				// handle is set to an empty string. Callers must check rvResult before treating it
				// as a conference handle.
				conferenceHandle=	"";
				// Returning here skips EndMethodExclusion, so End is only called after a Start
				// that succeeded.
				return;
			}

																			
			// All seven inputs pass through unchanged, and both the new conferenceHandle and the
			// status come from the one inner call.
			rvResult = m_cygVideo_interface.StartVideoSessionRequest(myIpAddress,mySignalingPortNumber,requestIpAddress,requestSignalingPortNumber,showWindowHandle,showWindowWidth,showWindowHeight,out conferenceHandle);
			// This must name the same enum member as the StartMethodExclusion call above;
			// otherwise the entry that was opened would never be matched by an End.
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.StartVideoSessionRequest]);
		}


		/// <summary>
		/// Takes a conference handle plus the window handle and size as plain ints, and has no
		/// output except rvResult, so its refusal branch has only one value to set.
		/// </summary>
		public void CoreCygVideoAnswerStartVideoSessionRequest(String		conferenceHandle
															  ,int			answerParticipant
															  ,int			showWindowHandle
															  ,int			showWindowWidth
															  ,int			showWindowHeight
															  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.AnswerStartVideoSessionRequest]))
			{
				// rvResult is the only out parameter here, so this single assignment satisfies
				// definite assignment.
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}


			// Window handle, width and height are not range-checked here, so zero or negative
			// sizes reach the video interface as given.
			rvResult		= m_cygVideo_interface.AnswerStartVideoSessionRequest(conferenceHandle,answerParticipant,showWindowHandle,showWindowWidth,showWindowHeight);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.AnswerStartVideoSessionRequest]);
		}

		/// <summary>
		/// SendVideoOn and SendVideoOff are a pair: each takes only the conference handle and
		/// reports back through rvResult alone.
		/// </summary>
		public void CoreCygVideoSendVideoOn(String		conferenceHandle
										   ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SendVideoOn]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				return;
			}

			// The handle string is forwarded untouched, including null or empty values, since
			// nothing in this wrapper inspects it.
			rvResult		= m_cygVideo_interface.SendVideoOn(conferenceHandle);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SendVideoOn]);
		}

		public void CoreCygVideoSendVideoOff(String		conferenceHandle
											,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SendVideoOff]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				return;
			}

			// Same forwarding as SendVideoOn, but with the SendVideoOff gate entry and inner
			// method.
			rvResult		= m_cygVideo_interface.SendVideoOff(conferenceHandle);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SendVideoOff]);
		}

		/// <summary>
		/// Reads the sending state of one conference as an int through videoSendingState.
		/// </summary>
		public void CoreCygVideoGetVideoSendingState(String		conferenceHandle
													,out	int			videoSendingState //out
													,out	int			rvResult)  { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSendingState]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				// A refused call yields a state of 0, so a 0 here cannot by itself tell a refusal
				// from a real state value of 0; rvResult has to be checked first.
				videoSendingState = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoSendingState(conferenceHandle,out videoSendingState);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSendingState]);
		}


		/// <summary>
		/// Both lists are typed Object, so the caller has to cast them to whatever concrete type
		/// the video interface fills in.
		/// </summary>
		public void CoreCygVideoGetVideoSessionList(out	Object		videoConferenceHandleList //out
												   ,out	Object		videoConferenceStateList //out
												   ,out	int			rvResult)  { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionList]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				// Refused calls give null for both lists rather than empty collections, so callers
				// must test for null before enumerating.
				videoConferenceHandleList = null;
				videoConferenceStateList = null;
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoSessionList(out videoConferenceHandleList,out videoConferenceStateList);
			// The gate is closed only after the single inner call has filled both lists.
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionList]);
		}

		/// <summary>
		/// Per-conference counterpart of the session list: it returns one state value for the given
		/// handle instead of all sessions.
		/// </summary>
		public void CoreCygVideoGetVideoSessionState(String		conferenceHandle
													,out	int			videoConferenceState //out
													,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionState]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				// As in the other getters, 0 is the refusal default for the state.
				videoConferenceState = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoSessionState(conferenceHandle,out videoConferenceState);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionState]);
		}


		/// <summary>
		/// Four separate partner details come back from one inner call, each through its own out
		/// parameter.
		/// </summary>
		public void CoreCygVideoGetVideoSessionPartnerInformation(String		conferenceHandle
																 ,out	String		partnerNickname //out
																 ,out	int			partnerTerminal //out
																 ,out	String		partnerExtension //out
																 ,out	String		partnerIpAddress //out
																 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionPartnerInformation]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				// On refusal the strings default to empty and the terminal number to 0, following
				// the rule used across these wrappers: "" for strings, 0 for ints, null for Object
				// outputs.
				partnerNickname = "";
				partnerTerminal = 0;
				partnerExtension = "";
				partnerIpAddress = "";
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoSessionPartnerInformation(conferenceHandle,out partnerNickname,out partnerTerminal,out partnerExtension,out partnerIpAddress);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionPartnerInformation]);
		}

		/// <summary>
		/// Reads a mirror setting that takes no conference handle, unlike the per-session getters
		/// above.
		/// </summary>
		public void CoreCygVideoGetMyVideoMirrorSetting(out	int		mirrorShowSetting //out
													   ,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoMirrorSetting]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				// The refusal default of 0 can equal a real setting, so rvResult decides whether
				// mirrorShowSetting is meaningful.
				mirrorShowSetting = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetMyVideoMirrorSetting(out mirrorShowSetting);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoMirrorSetting]);
		}

		/// <summary>
		/// Write counterpart of CoreCygVideoGetMyVideoMirrorSetting; the int is forwarded without
		/// any validation.
		/// </summary>
		public void CoreCygVideoSetMyVideoMirrorSetting(int		mirrorShowSetting
													   ,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMyVideoMirrorSetting]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetMyVideoMirrorSetting(mirrorShowSetting);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMyVideoMirrorSetting]);
		}

		/// <summary>
		/// Reads the pause status of the local video as an int, defaulting to 0 when the gate
		/// refuses.
		/// </summary>
		public void CoreCygVideoGetMyVideoPauseStatus(out	int		pauseStatus //out
													 ,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoPauseStatus]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				pauseStatus = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetMyVideoPauseStatus(out pauseStatus);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoPauseStatus]);
		}

		/// <summary>
		/// Write counterpart of CoreCygVideoGetMyVideoPauseStatus, forwarding pauseStatus as is.
		/// </summary>
		public void CoreCygVideoPauseMyVideo(int		pauseStatus
											,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.PauseMyVideo]))
			{
				rvResult	= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.PauseMyVideo(pauseStatus);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.PauseMyVideo]);
		}

		/// <summary>
		/// Returns the window handle, width and height that one conference uses for display, all as
		/// 32-bit ints.
		/// </summary>
		public void CoreCygVideoGetVideoSessionShowSetting(String		conferenceHandle 
														  ,out	int			showWindowHandle //out
														  ,out	int			showWindowWidth //out
														  ,out	int			showWindowHeight //out
														  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionShowSetting]))
			{
				rvResult	= S_REMOTING_EXCLUSION;				
				// All three outputs default to 0 on refusal.
				showWindowHandle = 0;
				showWindowWidth = 0;
				showWindowHeight = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoSessionShowSetting(conferenceHandle,out showWindowHandle,out showWindowWidth,out showWindowHeight);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoSessionShowSetting]);
		}

		/// <summary>
		/// Takes the same three values that CoreCygVideoGetVideoSessionShowSetting returns, so
		/// settings that were read can be written back unchanged.
		/// </summary>
		public void CoreCygVideoSetVideoSessionShowSetting(String		conferenceHandle 
														  ,int			showWindowHandle 
														  ,int			showWindowWidth
														  ,int			showWindowHeight
														  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetVideoSessionShowSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetVideoSessionShowSetting(conferenceHandle,showWindowHandle,showWindowWidth,showWindowHeight);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetVideoSessionShowSetting]);
		}

		/// <summary>
		/// Unlike the session variant, this one is keyed by the string myVideoHandle instead of a
		/// conference handle.
		/// </summary>
		public void CoreCygVideoGetMyVideoShowSetting(String		myVideoHandle 
													 ,out	int			showWindowHandle //out
													 ,out	int			showWindowWidth //out
													 ,out	int			showWindowHeight //out
													 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoShowSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;			
				showWindowHandle = 0;
				showWindowWidth = 0;
				showWindowHeight = 0;
				return;
			}

			// All three outputs are filled by the inner call; this wrapper only adds the gate and
			// the status.
			rvResult		= m_cygVideo_interface.GetMyVideoShowSetting(myVideoHandle,out showWindowHandle,out showWindowWidth,out showWindowHeight);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMyVideoShowSetting]);
		}

		/// <summary>
		/// Write counterpart keyed by myVideoHandle, forwarding the three display values unchanged.
		/// </summary>
		public void CoreCygVideoSetMyVideoShowSetting(String		myVideoHandle 
													 ,int			showWindowHandle 
													 ,int			showWindowWidth
													 ,int			showWindowHeight
													 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMyVideoShowSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetMyVideoShowSetting(myVideoHandle,showWindowHandle,showWindowWidth,showWindowHeight);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMyVideoShowSetting]);
		}

		/// <summary>
		/// Frame rate and bit rate are read together in one inner call, and both default to 0 on
		/// refusal.
		/// </summary>
		public void CoreCygVideoGetSendVideoRateSetting(out	int		frameRate //out
													   ,out	int		bitRate //out
													   ,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetSendVideoRateSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				frameRate = 0;
				bitRate = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetSendVideoRateSetting(out frameRate,out bitRate);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetSendVideoRateSetting]);
		}

		/// <summary>
		/// Both rates go to the video interface in a single call.
		/// </summary>
		public void CoreCygVideoSetSendVideoRateSetting(int		frameRate 
													   ,int		bitRate
													   ,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetSendVideoRateSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetSendVideoRateSetting(frameRate,bitRate);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetSendVideoRateSetting]);
		}

		/// <summary>
		/// Returns the selected capture device as a name string. The empty string used on refusal
		/// looks like an empty name, so rvResult tells the two apart.
		/// </summary>
		public void CoreCygVideoGetUseVideoCaptureDevice(out	String		videoCaptureDeviceName //out
														,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetUseVideoCaptureDevice]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				videoCaptureDeviceName = "";
				return;
			}

			rvResult		= m_cygVideo_interface.GetUseVideoCaptureDevice(out videoCaptureDeviceName);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetUseVideoCaptureDevice]);
		}

		/// <summary>
		/// Selects the device by name. Nothing here checks the name against
		/// CoreCygVideoGetVideoCaptureDeviceList.
		/// </summary>
		public void CoreCygVideoSetUseVideoCaptureDevice(String		videoCaptureDeviceName 
														,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetUseVideoCaptureDevice]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetUseVideoCaptureDevice(videoCaptureDeviceName);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetUseVideoCaptureDevice]);
		}

		/// <summary>
		/// Here videoCaptureDeviceName is an Object holding whatever the inner list call produced,
		/// not a single string, and it is null on refusal.
		/// </summary>
		public void CoreCygVideoGetVideoCaptureDeviceList(out	Object		videoCaptureDeviceName //out
														 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoCaptureDeviceList]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				videoCaptureDeviceName = null;
				return;
			}

			rvResult		= m_cygVideo_interface.GetVideoCaptureDeviceList(out videoCaptureDeviceName);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetVideoCaptureDeviceList]);
		}

		/// <summary>
		/// Reads the initial relay setting, which takes no conference handle;
		/// CoreCygVideoGetMemberInfoRelay below reads a value for one conference.
		/// </summary>
		public void CoreCygVideoGetMemberInfoRelayInitialSetting(out	int		relayMode //out
																,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMemberInfoRelayInitialSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				relayMode = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetMemberInfoRelayInitialSetting(out relayMode);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMemberInfoRelayInitialSetting]);
		}

		/// <summary>
		/// Sets that initial relay value; relayMode is forwarded as an unchecked int.
		/// </summary>
		public void CoreCygVideoSetMemberInfoRelayInitialSetting(int		relayMode
																,out	int		rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMemberInfoRelayInitialSetting]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.SetMemberInfoRelayInitialSetting(relayMode);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.SetMemberInfoRelayInitialSetting]);
		}

		/// <summary>
		/// conferenceHandleint is a String and is passed through unchanged as the first argument of
		/// GetMemberInfoRelay.
		/// </summary>
		public void CoreCygVideoGetMemberInfoRelay(String		conferenceHandleint  
												  ,out	int			relayMode //out
												  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMemberInfoRelay]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				relayMode = 0;
				return;
			}

			rvResult		= m_cygVideo_interface.GetMemberInfoRelay(conferenceHandleint,out relayMode);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetMemberInfoRelay]);
		}

		/// <summary>
		/// Change counterpart of CoreCygVideoGetMemberInfoRelay, taking the same string handle plus
		/// the new relayMode.
		/// </summary>
		public void CoreCygVideoChangeMemberInfoRelay(String		conferenceHandleint  
													 ,int			relayMode
													 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.ChangeMemberInfoRelay]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygVideo_interface.ChangeMemberInfoRelay(conferenceHandleint,relayMode);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.ChangeMemberInfoRelay]);
		}

		/// <summary>
		/// Six lists, all typed Object, come back from one inner call.
		/// </summary>
		public void CoreCygVideoGetIndirectVideoMemberList(out	Object		videoClientHandleList //out
														  ,out	Object		nicknameList //out
														  ,out	Object		terminalList //out
														  ,out	Object		extensionList //out
														  ,out	Object		ipAddressList //out
														  ,out	Object		signalingPortNumberList //out
														  ,out	int			rvResult)  { //out

			if(!StartMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetIndirectVideoMemberList]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				// Every list is set to null, not just the first, because each out parameter must
				// be assigned before returning; callers should test each one for null.
				videoClientHandleList = null;
				nicknameList = null;
				terminalList = null;
				extensionList = null;
				ipAddressList = null;
				signalingPortNumberList = null;
				return;
			}

			// The six out arguments are passed in the same order as this method declares them.
			rvResult		= m_cygVideo_interface.GetIndirectVideoMemberList(out videoClientHandleList,out nicknameList,out terminalList,out extensionList,out ipAddressList,out signalingPortNumberList);
			EndMethodExclusion(methodsIsStateCygVideo[(int)methodNumbersCygVideo.GetIndirectVideoMemberList]);
		}



		// PRESENCE
		public void CoreCCygPresenceSetPresenceRealtimeUpdate(int		setRealtimeUpdate
															 ,out	int		rvResult) { //out

			// Presence calls use methodsIsStateCygPresence indexed by methodNumbersCygPresence,
			// the presence counterparts of the video gate array and enum.
			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.SetPresenceRealtimeUpdate]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// setRealtimeUpdate stays an int and is not mapped to a bool here.
			rvResult		= m_cygPresence_interface.SetPresenceRealtimeUpdate(setRealtimeUpdate);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.SetPresenceRealtimeUpdate]);
		}

		/// <summary>
		/// The presence methods take inputs by value and return only rvResult, so their refusal
		/// branches set nothing else.
		/// </summary>
		public void CoreCygPresenceGetPresenceUpdate(String		nickName
													,String		extensionNumber
													,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.GetPresenceUpdate]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygPresence_interface.GetPresenceUpdate(nickName,extensionNumber);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.GetPresenceUpdate]);
		}

		/// <summary>
		/// AddToBuddyList and DeleteBuddyList below take the same nickname and extension pair,
		/// passed in that order.
		/// </summary>
		public void CoreCygPresenceAddToBuddyList(String		nickName
												 ,String		extensionNumber
												 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.AddToBuddyList]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// Duplicate or unknown entries are not filtered here; the pair goes straight to
			// m_cygPresence_interface.
			rvResult		= m_cygPresence_interface.AddToBuddyList(nickName,extensionNumber);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.AddToBuddyList]);
		}

		public void CoreCygPresenceDeleteBuddyList(String		nickName
												  ,String		extensionNumber
												  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.DeleteBuddyList]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// Deletion forwards the same pair of strings that CoreCygPresenceAddToBuddyList takes.
			rvResult		= m_cygPresence_interface.DeleteBuddyList(nickName,extensionNumber);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.DeleteBuddyList]);
		}


		/// <summary>
		/// subStatus is a free string forwarded as is to ChangeSubStatus.
		/// </summary>
		public void CoreCygPresenceChangeSubStatus(String		subStatus
												  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.ChangeSubStatus]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygPresence_interface.ChangeSubStatus(subStatus);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.ChangeSubStatus]);
		}


		/// <summary>
		/// The comment text is forwarded unchanged, including null or empty strings.
		/// </summary>
		public void CoreCygPresenceChangeComment(String		comment
												,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.ChangeComment]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult		= m_cygPresence_interface.ChangeComment(comment);
			EndMethodExclusion(methodsIsStateCygPresence[(int)methodNumbersCygPresence.ChangeComment]);
		}



		// LICENSE
		public void CoreCygLicenseLicenseInfoCheck(out	int			rvResult) { //out

			// License calls take their gate entries from methodsIsStateCygLicense, indexed with
			// methodNumbersCygLicense.
			if(!StartMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.LicenseInfoCheck]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// LicenseInfoCheck takes no input; its result is the status code itself.
			rvResult			= m_cygLicense_interface.LicenseInfoCheck();
			EndMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.LicenseInfoCheck]);
		}

		/// <summary>
		/// featureCode and activateNumber are forwarded unchanged. CoreCygLicenseDeActivate below
		/// takes the same kind of int pair.
		/// </summary>
		public void CoreCygLicenseActivate(int			featureCode
										  ,int			activateNumber
										  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.Activate]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygLicense_interface.Activate(featureCode,activateNumber);
			EndMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.Activate]);
		}

		public void CoreCygLicenseDeActivate(int			featureCode
											,int			deActivateNumber
											,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.DeActivate]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// Forwards the pair to DeActivate with no check that the feature was activated.
			rvResult			= m_cygLicense_interface.DeActivate(featureCode,deActivateNumber);
			EndMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.DeActivate]);
		}

		/// <summary>
		/// This is the only license method with an output besides rvResult; the code is an empty
		/// string when the gate refuses.
		/// </summary>
		public void CoreCygLicenseGetLicenseDeleteCodeOnlyTapi(out	String		licenseDeleteCode //out
															  ,out	int			rvResult)  { //out

			if(!StartMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.GetLicenseDeleteCodeOnlyTapi]))
			{
				// The out string is assigned before rvResult here, but order has no effect because
				// both are set before the return.
				licenseDeleteCode	= "";
				rvResult			= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygLicense_interface.GetLicenseDeleteCodeOnlyTapi(out licenseDeleteCode);
			EndMethodExclusion(methodsIsStateCygLicense[(int)methodNumbersCygLicense.GetLicenseDeleteCodeOnlyTapi]);
		}

		
		// DATA_CONFERENCE
		public void CoreCygDataConferenceInitialize(int			selectedLanguage
												   ,int			licenseDeActivateMode
												   ,out	int			rvResult) { //out

			// Data-conference calls use methodsIsStateCygDataConference indexed by
			// methodNumbersCygDataConference.
			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Initialize]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// Both ints are forwarded unchanged; no language or mode mapping happens in this
			// wrapper.
			rvResult			= m_cygDataConference_interface.Initialize(selectedLanguage,licenseDeActivateMode);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Initialize]);
		}

		public void CoreCygDataConferenceShutdown(int			licenseRelease
												 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Shutdown]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			// licenseRelease is an int forwarded to Shutdown as is.
			rvResult			= m_cygDataConference_interface.Shutdown(licenseRelease);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Shutdown]);
		}

		/// <summary>
		/// Six inputs are typed Object and handed to Open untouched, so their concrete types are
		/// set by the caller and the data-conference interface; only xPos and yPos are ints.
		/// </summary>
		public void CoreCygDataConferenceOpen(Object		myIpAddress
											 ,Object		mySignalingPort
											 ,Object		requestExtension
											 ,Object		requestIpAddress
											 ,Object		requestSignalingPort
											 ,Object		requestStatus
											 ,int			xPos
											 ,int			yPos
											 ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Open]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.Open(myIpAddress,mySignalingPort,requestExtension,requestIpAddress,requestSignalingPort,requestStatus,xPos,yPos);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Open]);
		}

		/// <summary>
		/// Close takes no input and returns only a status.
		/// </summary>
		public void CoreCygDataConferenceClose(out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Close]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.Close();
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Close]);
		}

		/// <summary>
		/// gId is a string and answer an int, both forwarded to ReplyToInvite unchanged.
		/// </summary>
		public void CoreCygDataConferenceReplyToInvite(String		gId
													  ,int			answer
													  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.ReplyToInvite]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.ReplyToInvite(gId,answer);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.ReplyToInvite]);
		}

		/// <summary>
		/// Takes the same six Object inputs as CoreCygDataConferenceOpen, without the two position
		/// values, and forwards them to AddMember.
		/// </summary>
		public void CoreCygDataConferenceAddMember(Object		myIpAddress
												  ,Object		mySignalingPort
												  ,Object		requestExtension
												  ,Object		requestIpAddress
												  ,Object		requestSignalingPort
												  ,Object		requestStatus
												  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.AddMember]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.AddMember(myIpAddress,mySignalingPort,requestExtension,requestIpAddress,requestSignalingPort,requestStatus);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.AddMember]);
		}

		/// <summary>
		/// Leave, like Close, has no input and only a status output.
		/// </summary>
		public void CoreCygDataConferenceLeave(out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Leave]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.Leave();
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.Leave]);
		}

		/// <summary>
		/// Only rvResult comes back, so no member data is returned through this method itself.
		/// </summary>
		public void CoreCygDataConferenceGetMemberList(out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMemberList]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.GetMemberList();
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMemberList]);
		}

		/// <summary>
		/// Write counterpart of CoreCygDataConferenceGetMyUserName, forwarding the name string
		/// unchanged.
		/// </summary>
		public void CoreCygDataConferenceSetMyUserName(String		myUserName
													  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetMyUserName]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.SetMyUserName(myUserName);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetMyUserName]);
		}

		public void CoreCygDataConferenceGetMyUserName(out	String		myUserName //out
													  ,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMyUserName]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				// The refusal default is an empty string, which rvResult separates from a
				// genuinely empty user name.
				myUserName		= "";
				return;
			}

			rvResult			= m_cygDataConference_interface.GetMyUserName(out myUserName);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMyUserName]);
		}

		public void CoreCygDataConferenceGetMyStatus(out	int			myStatus //out
													,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMyStatus]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				// A refused call reports status 0, so myStatus is meaningful only when rvResult is
				// not S_REMOTING_EXCLUSION.
				myStatus		= 0;
				return;
			}

			rvResult			= m_cygDataConference_interface.GetMyStatus(out myStatus);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.GetMyStatus]);
		}

		/// <summary>
		/// The path string goes to SetLanguagePath unchanged; it is not checked for existence here.
		/// </summary>
		public void CoreCygDataConferenceSetLanguagePath(String		languagePath
														,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetLanguagePath]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.SetLanguagePath(languagePath);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetLanguagePath]);
		}

		/// <summary>
		/// Same forwarding as CoreCygDataConferenceSetLanguagePath, for the help path.
		/// </summary>
		public void CoreCygDataConferenceSetHelpPath(String		helpPath
													,out	int			rvResult) { //out

			if(!StartMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetHelpPath]))
			{
				rvResult		= S_REMOTING_EXCLUSION;
				return;
			}

			rvResult			= m_cygDataConference_interface.SetHelpPath(helpPath);
			EndMethodExclusion(methodsIsStateCygDataConference[(int)methodNumbersCygDataConference.SetHelpPath]);
		}
		#endregion

		#region OnNotifyLongValue 이벤트
		// OnNotifyLongValue 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event OnNotifyLongValueEventDelegate OnNotifyLongValueReceived
		{
			// Synchronized locks this instance for the length of the accessor, so concurrent add
			// and remove calls cannot interleave and drop a handler from the combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onNotifyLongValueEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onNotifyLongValueEvent -= value; }
		}

		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OnNotifyLongValue(int value)
		{ 

			// The backing field is invoked directly, so at least one handler must be subscribed
			// first; with none the field is null and the call throws. Because of OneWay, a remote
			// caller neither waits nor receives that exception.
			onNotifyLongValueEvent(value);
		}
		#endregion

		#region OnTestA 이벤트
		// OnTestA 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event OnTestAEventDelegate OnTestAReceived
		{
			// Same locking as the OnNotifyLongValueReceived accessors, applied to onTestAEvent.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onTestAEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onTestAEvent -= value; }
		}

		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OnTestA(int value) { 
			// Like OnNotifyLongValue, this needs a subscriber before it is raised.
			onTestAEvent(value);
		}
		#endregion

		#region TellaViaBasicOnLoginCompleteBySoftPhone 이벤트 - string
		// TellaViaBasicOnLoginCompleteBySoftPhone 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnLoginCompleteBySoftPhone TellaViaBasicOnLoginCompleteBySoftPhoneReceived
		{
			// Handlers for TellaViaBasicOnLoginCompleteBySoftPhoneReceived are stored in
			// delegateTelBasicOnLoginCompleteBySoftPhone, the field the raise method below
			// invokes.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnLoginCompleteBySoftPhone += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnLoginCompleteBySoftPhone -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnLoginCompleteBySoftPhone(String extensionNumber) { 
			// A multicast delegate calls every subscribed handler in subscription order, each
			// receiving the same extensionNumber.
			delegateTelBasicOnLoginCompleteBySoftPhone(extensionNumber);
		}
		#endregion

		#region TellaViaBasicOnLoginCompleteByCti 이벤트 - string
		// TellaViaBasicOnLoginCompleteByCti 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnLoginCompleteByCti TellaViaBasicOnLoginCompleteByCtiReceived
		{
			// The CTI login-complete event has its own delegate field, so subscribing to the
			// soft-phone variant does not deliver CTI logins.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnLoginCompleteByCti += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnLoginCompleteByCti -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnLoginCompleteByCti(String extensionNumber) { 
			// The extension string reaches handlers exactly as passed in.
			delegateTelBasicOnLoginCompleteByCti(extensionNumber);
		}
		#endregion

		#region TellaViaBasicOnLoginErrorBySoftPhone 이벤트 - int
		// TellaViaBasicOnLoginErrorBySoftPhone 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnLoginErrorBySoftphone TellaViaBasicOnLoginErrorBySoftPhoneReceived
		{
			// The login-error events carry an int errorCode rather than the extension string
			// carried by the login-complete events.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnLoginErrorBySoftphone += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnLoginErrorBySoftphone -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnLoginErrorBySoftPhone(int errorCode) { 
			// The error code is relayed to handlers without translation.
			delegateTelBasicOnLoginErrorBySoftphone(errorCode);
		}
		#endregion

		#region TellaViaBasicOnLoginErrorByCti 이벤트 - int
		// TellaViaBasicOnLoginErrorByCti 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnLoginErrorByCti TellaViaBasicOnLoginErrorByCtiReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnLoginErrorByCti += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnLoginErrorByCti -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnLoginErrorByCti(int errorCode) { 
			// Raises the CTI error event through its own field, separate from the soft-phone error
			// handlers.
			delegateTelBasicOnLoginErrorByCti(errorCode);
		}
		#endregion

		#region TellaViaBasicOnLoginOverride 이벤트
		// TellaViaBasicOnLoginOverride 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnLoginOverride TellaViaBasicOnLoginOverrideReceived
		{
			// This event's delegate takes no arguments, so handlers learn only that an override
			// occurred.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnLoginOverride += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnLoginOverride -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnLoginOverride() { 
			// Invoked with no arguments; it needs a subscriber just like the other raise methods.
			delegateTelBasicOnLoginOverride();
		}
		#endregion

		#region TellaViaBasicOnCallStateIdle 이벤트 - int,int
		// TellaViaBasicOnCallStateIdle 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateIdle TellaViaBasicOnCallStateIdleReceived
		{
			// This call-state event and the six after it share the keyNumber and callKind
			// signature, but each keeps its own delegate field.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateIdle += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateIdle -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateIdle(int keyNumber, int callKind) { 
			// Arguments are passed in declared order, keyNumber then callKind.
			delegateTelBasicOnCallStateIdle(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateDialTone 이벤트 - int,int
		// TellaViaBasicOnCallStateDialTone 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateDialTone TellaViaBasicOnCallStateDialToneReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateDialTone += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateDialTone -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateDialTone(int keyNumber, int callKind) { 
			// Same two ints as the idle state, delivered to the dial-tone handlers only.
			delegateTelBasicOnCallStateDialTone(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateDialing 이벤트 - int,int
		// TellaViaBasicOnCallStateDialing 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateDialing TellaViaBasicOnCallStateDialingReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateDialing += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateDialing -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateDialing(int keyNumber, int callKind) { 
			// Relays the dialing state to handlers subscribed through
			// TellaViaBasicOnCallStateDialingReceived.
			delegateTelBasicOnCallStateDialing(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateRingBack 이벤트 - int,int
		// TellaViaBasicOnCallStateRingBack 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateRingBack TellaViaBasicOnCallStateRingBackReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateRingBack += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateRingBack -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateRingBack(int keyNumber, int callKind) { 
			// Relays the ring-back state with the same two-int payload.
			delegateTelBasicOnCallStateRingBack(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateBusy 이벤트 - int,int
		// TellaViaBasicOnCallStateBusy 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateBusy TellaViaBasicOnCallStateBusyReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateBusy += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateBusy -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateBusy(int keyNumber, int callKind) { 
			// Relays the busy state; handlers of other call states are not called.
			delegateTelBasicOnCallStateBusy(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateConnected 이벤트 - int,int
		// TellaViaBasicOnCallStateConnected 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateConnected TellaViaBasicOnCallStateConnectedReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateConnected += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateConnected -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateConnected(int keyNumber, int callKind) { 
			// Relays the connected state through delegateTelBasicOnCallStateConnected.
			delegateTelBasicOnCallStateConnected(keyNumber, callKind);
		}
		#endregion

		#region TellaViaBasicOnCallStateProceeding 이벤트 - int,int
		// TellaViaBasicOnCallStateProceeding 이벤트 관련된 코드값. 수 만큼 코드 중복해서 사용할 수도 있다.
		public  event DelegateTellaViaBasicOnCallStateProceeding TellaViaBasicOnCallStateProceedingReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { delegateTelBasicOnCallStateProceeding += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { delegateTelBasicOnCallStateProceeding -= value; }
		}
		
		// OneWay 이벤트 를 발생시킴(동기방식 이벤트 처리를 하지않음)
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void TellaViaBasicOnCallStateProceeding(int keyNumber, int callKind) { 
			// Relays the proceeding state, the last of the call-state events declared in this
			// class.
			delegateTelBasicOnCallStateProceeding(keyNumber, callKind);
		}
		#endregion



	}

}
