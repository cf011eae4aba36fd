/*
 * Relays requests from a caller in another application domain to the core object held in
 * m_remoteObjMethod, and passes core notifications on to this class's handler members. Each
 * request enters through an explicit IRemoteAppDomainClass method. That method hands its arguments
 * unchanged to the matching Core-prefixed method on m_remoteObjMethod and returns the core's out
 * values and result code, folding a failed call into an error code and filler outs. Each private
 * TellaVia method wraps the matching AppDomain…EventHandler member in one of the delegate types
 * declared at the top and calls it straight away. The only state these methods share is
 * m_remoteObjMethod, which every request method reads.
 */
using System;
using System.Windows.Forms;

namespace RemoteAppDomain
{
	using RemoteObject;

	/// <summary>
	/// Login outcomes use four delegates and one bare notice. Two success forms carry the extension
	/// string and two error forms carry an int code, one of each for the soft phone and one for
	/// CTI. LoginOverride carries nothing.
	/// </summary>
	public delegate void clsTellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber);
	public delegate void clsTellaViaBasicOnLoginCompleteByCti(string extensionNumber);
	public delegate void clsTellaViaBasicOnLoginErrorBySoftphone(int errorCode);
	public delegate void clsTellaViaBasicOnLoginErrorByCti(int errorCode);
	public delegate void clsTellaViaBasicOnLoginOverride();
	/// <summary>
	/// Every call-state delegate except Offering takes (keyNumber, callKind), so one handler method
	/// can be used to build any of them. They remain distinct types, though: an instance of one
	/// cannot be assigned to a variable of another without wrapping it with new.
	/// </summary>
	public delegate void clsTellaViaBasicOnCallStateIdle(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateDialTone(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateDialing(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateRingBack(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateBusy(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateConnected(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateProceeding(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateOnHold(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateUnknown(int keyNumber, int callKind);
	/// <summary>
	/// Offering is the only call-state shape with a third int, callFeature, so a handler written
	/// for the two-int form cannot be bound to it.
	/// </summary>
	public delegate void clsTellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature);
	public delegate void clsTellaViaBasicOnCallStateConferenced(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind);
	/// <summary>
	/// Call-info delegates carry only the key number and call kind, not the id, origin or trunk
	/// value itself. Nothing beyond those two ints reaches the handler through this call.
	/// </summary>
	public delegate void clsTellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind);
	public delegate void clsTellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind);
	/// <summary>
	/// The display update passes two strings and four ints straight from the core. The
	/// clear-display delegate that follows has no arguments at all.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneShowDisplay(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure);
	public delegate void clsTellaViaBasicOnPhoneClearDisplay();
	/// <summary>
	/// Key lamp values arrive as object, not int, so receivers must cast them to whatever type the
	/// sender boxed.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneStatusKeyLamp(object keyKind, object keyNumber, object keyLampStatus, object keyLampColor);
	/// <summary>
	/// Unlike the key lamp delegate above, the overall lamp status and colour arrive as plain ints,
	/// so the handler needs no cast.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneStatusLamp(int lampStatus, int lampColor);
	/// <summary>
	/// Talk time delivers hour, min and sec as strings, while the mode, time, count and row/column
	/// position are ints. A handler that does arithmetic on the clock must parse the three strings
	/// first.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column);
	/// <summary>
	/// Date and time arrive as separate ints, with timeKind first and week last. Building a
	/// DateTime from them is left to the handler.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day, int hour, int min, int sec, int week);
	public delegate void clsTellaViaBasicOnTimeFormat(int dispLine);
	/// <summary>
	/// Logout reports a single int reason and no extension or key number.
	/// </summary>
	public delegate void clsTellaViaBasicOnLogout(int reason);
	/// <summary>
	/// Every result delegate from here to BreakIn puts requestId first and result second, so a
	/// handler can pair a reply with the request that caused it. Any trailing values differ from
	/// one delegate to the next.
	/// </summary>
	public delegate void clsTellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber);
	public delegate void clsTellaViaBasicOnDialResult(int requestId, int result, int keyNumber);
	/// <summary>
	/// Here the third value is holdType, not a key number as in the neighbouring result delegates,
	/// so a shared three-int handler would misread it.
	/// </summary>
	public delegate void clsTellaViaBasicOnHoldResult(int requestId, int result, int holdType);
	public delegate void clsTellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber);
	public delegate void clsTellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber);
	public delegate void clsTellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber);
	/// <summary>
	/// The forward mode, set mode and destination are untyped objects. Receivers must cast them to
	/// the types the core sends.
	/// </summary>
	public delegate void clsTellaViaBasicOnForwardResult(int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer);
	/// <summary>
	/// Park reports the park number it used, while Unpark and Pickup just below report a keyNumber
	/// instead.
	/// </summary>
	public delegate void clsTellaViaBasicOnParkResult(int requestId, int result, int parkNumber);
	public delegate void clsTellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber);
	public delegate void clsTellaViaBasicOnPickupResult(int requestId, int result, int keyNumber);
	/// <summary>
	/// The remaining result delegates carry only the request id and result code, so the handler
	/// cannot learn from the arguments which key was affected.
	/// </summary>
	public delegate void clsTellaViaBasicOnDropResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnUnholdResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnSetupTransferResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnCompleteTransferResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnBlindTransferResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnRedirectResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnSwapHoldResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnAddToConferenceResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnSecureCallResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnCompleteCallResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnUncompleteCallResult(int requestId, int result);
	public delegate void clsTellaViaBasicOnBreakInResult(int requestId, int result);
	/// <summary>
	/// RedirectionId is its own type, separate from RedirectingId above, though both have the
	/// (keyNumber, callKind) shape. Each is wired to its own handler member further down.
	/// </summary>
	public delegate void clsTellaViaBasicOnCallInfoStateRedirectionId(int keyNumber, int callKind);
	/// <summary>
	/// Key icon and key display use typed ints and strings, unlike the boxed values of the key lamp
	/// delegate, so their handlers need no casts.
	/// </summary>
	public delegate void clsTellaViaBasicOnPhoneStatusKeyIcon(int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor);
	public delegate void clsTellaViaBasicOnPhoneStatusKeyDisplay(int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus);
	/// <summary>
	/// Carries a single page number int.
	/// </summary>
	public delegate void clsTellaViaBasicOnDisplayPageDesiless(int pageNumber);
	public delegate void clsTellaViaBasicOnForwardInfo();
	/// <summary>
	/// One incoming-call notification bundles the state, origin and trunk number as ints with the
	/// caller id string.
	/// </summary>
	public delegate void clsTellaViaBasicOnIncomingCall(int state, int origin, int trunkNo, string callerId);
	/// <summary>
	/// The Expand delegates form a second group beside the Basic ones: a raw display string, two
	/// argument-free connection notices, and button info made of a key number and two strings.
	/// </summary>
	public delegate void clsTellaViaExpandOnPhoneStateDisplay(string data);
	public delegate void clsTellaViaExpandOnPhoneStateConnected();
	public delegate void clsTellaViaExpandOnPhoneStateDisConnected();
	public delegate void clsTellaViaExpandOnPhoneButtonInfo(int keyNumber, string functionNumber, string exData);


	public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
	{
		/// <summary>
		/// Explicit implementation, so these methods are reachable only through an
		/// IRemoteAppDomainClass reference, which is how a proxy from the other domain sees this
		/// class. Every wrapper below follows the same rule. Any exception from the core call,
		/// including a remoting failure, is swallowed and reported as CYG_ERR_OTHER in rvResult, so
		/// callers always get a code and never an exception. The catch cannot tell which failure
		/// happened.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboAddLcsPresenceBuddy(string addSipUri, out int rvResult)
		{
			try
			{
				// addSipUri reaches the core exactly as given, because this layer checks neither
				// its format nor whether it is null.
				m_remoteObjMethod.CoreCygLcsCollaboAddLcsPresenceBuddy(addSipUri, out rvResult);
			}
			catch
			{
				// A C# out parameter must be assigned on every path. When the core call throws,
				// rvResult was never set, so the catch must assign it or the method would not
				// compile.
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Removal mirrors the add above. The URI passes through untouched, and whether it names a
		/// known buddy is decided by the core and shows up only in rvResult.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboDeleteLcsPresenceBuddy(string deleteSipUri, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLcsCollaboDeleteLcsPresenceBuddy(deleteSipUri, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// permission is an int forwarded as given. Its meaning and allowed range are defined by
		/// the core, not checked here.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboSetLcsPresenceWatcherStatus(string watcherSipUri, int permission, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLcsCollaboSetLcsPresenceWatcherStatus(watcherSipUri, permission, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Watchers are removed by URI through a different core method from the buddy removal
		/// above, so deleting one does not touch the other list on this side.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboDeleteLcsPresenceWatcher(string deleteSipUri, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLcsCollaboDeleteLcsPresenceWatcher(deleteSipUri, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// sessionId selects an IM session inside the core. This class keeps no session table, so
		/// an unknown id is reported only through rvResult.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboSendImMessage(int sessionId, string message, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLcsCollaboSendImMessage(sessionId, message, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Adds a SIP URI to the session given by sessionId. Both values go through unchanged, and
		/// membership is tracked only in the core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLcsCollaboAddMemberForIm(int sessionId, string sipUri, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLcsCollaboAddMemberForIm(sessionId, sipUri, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Video start-up takes licenseDeActivateMode, while ShutdownVideo below takes a separate
		/// licenseRelease int. The two ends of the video lifecycle are therefore configured by
		/// independent values.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoInitializeVideo(int licenseDeActivateMode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoInitializeVideo(licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

        /// <summary>
        /// licenseRelease is forwarded as given. This layer keeps no flag of whether video was
        /// initialized, so calling this out of order is judged only by the core.
        /// </summary>
        void IRemoteAppDomainClass.AppDomainCygVideoShutdownVideo(int licenseRelease, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygVideoShutdownVideo(licenseRelease, out rvResult);
            }
            catch
            {
                rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
            }
        }

		/// <summary>
		/// The display window is described by an int handle plus width and height, so a caller
		/// holding a Control's IntPtr Handle must convert it to int first. The handle string
		/// produced here is the key that EndMyVideo and the my-video show-setting calls take.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoStartMyVideo(int showWindowHandle, int showWindowWidth, int showWindowHeight, out string myVideoHandle, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoStartMyVideo(showWindowHandle, showWindowWidth, showWindowHeight, out myVideoHandle, out rvResult);
			}
			catch
			{
                // The out handle is reset in the catch because a throw leaves it unassigned.
                // Callers get an empty string, not null, together with CYG_ERR_OTHER, and should
                // check rvResult before using the handle.
                myVideoHandle = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Takes a handle string of the kind StartMyVideo returns. An empty string left by a failed
		/// start is still forwarded, since nothing here filters it.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoEndMyVideo(string myVideoHandle, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoEndMyVideo(myVideoHandle, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

        /// <summary>
        /// The list is typed object, so on success its runtime shape is whatever the core built.
        /// This layer never inspects or converts it.
        /// </summary>
        void IRemoteAppDomainClass.AppDomainCygVideoGetMyVideoList(out object myVideoHandleList, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygVideoGetMyVideoList(out myVideoHandleList, out rvResult);
            }
            catch
            {
                // On failure this list comes back as an empty string rather than null, unlike the
                // other list getters in this class. A caller that casts it to a collection must
                // allow for a string here.
                myVideoHandleList = "";
                rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
            }
        }

		/// <summary>
		/// Ends the session named by a conference handle of the kind StartVideoSessionRequest gives
		/// out. This class keeps no record of open sessions.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoEndVideoSession(string conferenceHandle, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoEndVideoSession(conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Each end is given as an IP address string and a signaling port int, followed by the
		/// display window. The conference handle returned on success keys the later session calls
		/// such as SendVideoOn, the state getters and EndVideoSession.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoStartVideoSessionRequest(string myIpAddress, int mySignalingPortNumber, string requestIpAddress, int requestSignalingPortNumber, int showWindowHandle, int showWindowWidth, int showWindowHeight, out string conferenceHandle, out int rvResult)
		{
			try
			{
                m_remoteObjMethod.CoreCygVideoStartVideoSessionRequest(myIpAddress, mySignalingPortNumber, requestIpAddress, requestSignalingPortNumber, showWindowHandle, showWindowWidth, showWindowHeight, out conferenceHandle, out rvResult);
			}
			catch
			{
				// No conference handle exists after a failed request. The empty string only
				// satisfies the out rule, so judge success by rvResult.
				conferenceHandle = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Answers a session request identified by conferenceHandle, passing answerParticipant and
		/// the window handle and size through unchanged.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoAnswerStartVideoSessionRequest(string conferenceHandle, int answerParticipant, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoAnswerStartVideoSessionRequest(conferenceHandle, answerParticipant, showWindowHandle, showWindowWidth, showWindowHeight, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// SendVideoOn and SendVideoOff are separate calls on the same handle, and
		/// GetVideoSendingState below reads back which one is in effect according to the core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSendVideoOn(string conferenceHandle, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSendVideoOn(conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		void IRemoteAppDomainClass.AppDomainCygVideoSendVideoOff(string conferenceHandle, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSendVideoOff(conferenceHandle, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Reads the sending state for one conference handle. This is the read side of the on/off
		/// pair above.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetVideoSendingState(string conferenceHandle, out int videoSendingState, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetVideoSendingState(conferenceHandle, out videoSendingState, out rvResult);
			}
			catch
			{
				// A zero here is only a filler for the failure path and is not a state reported by
				// the core. Read it only when rvResult shows success.
				videoSendingState = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

        /// <summary>
        /// Both lists come back from one core call as object values, with no conversion on this
        /// side.
        /// </summary>
        void IRemoteAppDomainClass.AppDomainCygVideoGetVideoSessionList(out object videoConferenceHandleList, out object videoConferenceStateList, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygVideoGetVideoSessionList(out videoConferenceHandleList, out videoConferenceStateList, out rvResult);
            }
            catch
            {
                // Both lists become null together on failure, so a caller must null-check each
                // before indexing.
                videoConferenceHandleList = null;
                videoConferenceStateList = null;
                rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
            }
        }

		/// <summary>
		/// Reads the state of one session by its handle, whereas GetVideoSessionList above returns
		/// state lists rather than a single value.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetVideoSessionState(string conferenceHandle, out int videoConferenceState, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetVideoSessionState(conferenceHandle, out videoConferenceState, out rvResult);
			}
			catch
			{
				videoConferenceState = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Four partner values come back from a single core call: the nickname, an int terminal,
		/// the extension and the IP address.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetVideoSessionPartnerInformation(string conferenceHandle, out string partnerNickname, out int partnerTerminal, out string partnerExtension, out string partnerIpAddress, out int rvResult)
		{
			try
			{
                m_remoteObjMethod.CoreCygVideoGetVideoSessionPartnerInformation(conferenceHandle, out partnerNickname, out partnerTerminal, out partnerExtension, out partnerIpAddress, out rvResult);
			}
			catch
			{
				// Every out value is reset on failure: strings to empty and the terminal to 0. The
				// whole set is meaningless unless rvResult reports success.
				partnerNickname = "";
				partnerTerminal = 0;
				partnerExtension = "";
				partnerIpAddress = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Get and Set for the mirror setting use the same int, so a caller can read the value here
		/// and hand it back unchanged to the setter below.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetMyVideoMirrorSetting(out int mirrorShowSetting, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetMyVideoMirrorSetting(out mirrorShowSetting, out rvResult);
			}
			catch
			{
				mirrorShowSetting = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// mirrorShowSetting is passed as given, and its allowed values are checked only by the
		/// core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetMyVideoMirrorSetting(int mirrorShowSetting, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetMyVideoMirrorSetting(mirrorShowSetting, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

        /// <summary>
        /// PauseMyVideo below takes the same int pauseStatus that this getter returns, so toggling
        /// means reading here and writing there.
        /// </summary>
        void IRemoteAppDomainClass.AppDomainCygVideoGetMyVideoPauseStatus(out int pauseStatus, out int rvResult)
        {
            try
            {
                m_remoteObjMethod.CoreCygVideoGetMyVideoPauseStatus(out pauseStatus, out rvResult);
            }
            catch
            {
                pauseStatus = 0;
                rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
            }
        }

		/// <summary>
		/// pauseStatus is forwarded unchanged. No local copy is kept, so the getter above always
		/// asks the core again.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoPauseMyVideo(int pauseStatus, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoPauseMyVideo(pauseStatus, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Reads back a session's window settings. The handle comes back as an int, in the same
		/// form the start calls accept.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetVideoSessionShowSetting(string conferenceHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetVideoSessionShowSetting(conferenceHandle, out showWindowHandle, out showWindowWidth, out showWindowHeight, out rvResult);
			}
			catch
			{
				// The zero handle and size returned on failure are placeholders and must not be
				// applied to a window.
				showWindowHandle = 0;
				showWindowWidth = 0;
				showWindowHeight = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Replaces the window handle and size for an existing session. The values reach the core
		/// unchecked, so zero or negative sizes are judged there.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetVideoSessionShowSetting(string conferenceHandle, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetVideoSessionShowSetting(conferenceHandle, showWindowHandle, showWindowWidth, showWindowHeight, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Same shape as the session getter above, but keyed by a my-video handle instead of a
		/// conference handle.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetMyVideoShowSetting(string myVideoHandle, out int showWindowHandle, out int showWindowWidth, out int showWindowHeight, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetMyVideoShowSetting(myVideoHandle, out showWindowHandle, out showWindowWidth, out showWindowHeight, out rvResult);
			}
			catch
			{
				showWindowHandle = 0;
				showWindowWidth = 0;
				showWindowHeight = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Writes the window settings for a my-video handle. The counterpart getter is just above.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetMyVideoShowSetting(string myVideoHandle, int showWindowHandle, int showWindowWidth, int showWindowHeight, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetMyVideoShowSetting(myVideoHandle, showWindowHandle, showWindowWidth, showWindowHeight, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}
	
		/// <summary>
		/// Frame rate and bit rate are read together in one call, so they come from the same
		/// request to the core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetSendVideoRateSetting(out int frameRate, out int bitRate, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetSendVideoRateSetting(out frameRate, out bitRate, out rvResult);
			}
			catch
			{
				// Zero rates on failure are placeholders, not a setting read from the core.
				frameRate = 0;
				bitRate = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Both rates are sent in one call, so changing one means passing the current value of the
		/// other as well.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetSendVideoRateSetting(int frameRate, int bitRate, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetSendVideoRateSetting(frameRate, bitRate, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Returns the name of the capture device in use as a single string.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetUseVideoCaptureDevice(out string videoCaptureDeviceName, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetUseVideoCaptureDevice(out videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				videoCaptureDeviceName = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The setter takes one device name string, while the list getter below returns an object,
		/// so any conversion from a list entry to a string is up to the caller.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetUseVideoCaptureDevice(string videoCaptureDeviceName, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetUseVideoCaptureDevice(videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The device list is an object whose runtime type is set by the core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetVideoCaptureDeviceList(out object videoCaptureDeviceName, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetVideoCaptureDeviceList(out videoCaptureDeviceName, out rvResult);
			}
			catch
			{
				// On failure the device list is null, while the single-device getter above returns
				// an empty string.
				videoCaptureDeviceName = null;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Reads the initial relay mode, which is separate from the per-session relay calls below
		/// that take a conference handle.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetMemberInfoRelayInitialSetting(out int relayMode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetMemberInfoRelayInitialSetting(out relayMode, out rvResult);
			}
			catch
			{
				relayMode = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// relayMode is forwarded as given. This call does not touch sessions that already exist;
		/// that is handled by the per-session call below.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoSetMemberInfoRelayInitialSetting(int relayMode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoSetMemberInfoRelayInitialSetting(relayMode, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Per-session counterpart of the initial relay setting, keyed by the conferenceHandleint
		/// string and reporting relayMode as an int.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoGetMemberInfoRelay(string conferenceHandleint, out int relayMode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoGetMemberInfoRelay(conferenceHandleint, out relayMode, out rvResult);
			}
			catch
			{
				relayMode = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Changes the relay mode of one session named by conferenceHandleint. The new value passes
		/// through unchecked.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygVideoChangeMemberInfoRelay(string conferenceHandleint, int relayMode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygVideoChangeMemberInfoRelay(conferenceHandleint, relayMode, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		void IRemoteAppDomainClass.AppDomainCygVideoGetIndirectVideoMemberList(out object videoClientHandleList, out object nicknameList, 
                                                                                    out object terminalList, out object extensionList, out object ipAddressList, out object signalingPortNumberList, out int rvResult)
		{
			try
			{
				// The six lists are handed out exactly as the core returns them, with no length
				// check on this side.
				m_remoteObjMethod.CoreCygVideoGetIndirectVideoMemberList(out videoClientHandleList, out nicknameList, out terminalList, out extensionList, out ipAddressList, out signalingPortNumberList, out rvResult);
			}
			catch
			{
                // All six parallel lists are nulled together on failure. On success the lists are
                // index-aligned member by member, so a caller must not mix results from separate
                // calls.
                videoClientHandleList = null;
                nicknameList = null;
                terminalList = null;
                extensionList = null;
                ipAddressList = null;
                signalingPortNumberList = null;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The check returns nothing but rvResult, so the license state must be read from the code
		/// itself.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLicenseLicenseInfoCheck(out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLicenseLicenseInfoCheck(out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// featureCode and activateNumber pass straight to the core. Activation here and DeActivate
		/// below share the same shape but reach different core methods.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLicenseActivate(int featureCode, int activateNumber, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLicenseActivate(featureCode, activateNumber, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Mirrors Activate with deActivateNumber in place of activateNumber. Neither call keeps
		/// local license state.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygLicenseDeActivate(int featureCode, int deActivateNumber, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLicenseDeActivate(featureCode, deActivateNumber, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		void IRemoteAppDomainClass.AppDomainCygLicenseGetLicenseDeleteCodeOnlyTapi(out string licenseDeleteCode, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygLicenseGetLicenseDeleteCodeOnlyTapi(out licenseDeleteCode, out rvResult);
			}
			catch
			{
                // The delete code is empty on failure, so check rvResult before showing or using
                // it.
                licenseDeleteCode = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}


		/// <summary>
		/// setRealtimeUpdate is an int passed unchanged to
		/// CoreCCygPresenceSetPresenceRealtimeUpdate.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceSetPresenceRealtimeUpdate(int setRealtimeUpdate, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCCygPresenceSetPresenceRealtimeUpdate(setRealtimeUpdate, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Presence calls name a person by nickname plus extension number, both strings passed as
		/// given. Both must match what the core expects for the lookup to succeed.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceGetPresenceUpdate(string nickName, string extensionNumber, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygPresenceGetPresenceUpdate(nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Adds a buddy identified by the same nickname and extension pair used by the other
		/// presence calls.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceAddToBuddyList(string nickName, string extensionNumber, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygPresenceAddToBuddyList(nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Deletes by the same nickname and extension pair as the add above. A pair the core does
		/// not know is reported only through rvResult.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceDeleteBuddyList(string nickName, string extensionNumber, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygPresenceDeleteBuddyList(nickName, extensionNumber, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// subStatus is a free string forwarded unchanged, with no list of allowed values on this
		/// side.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceChangeSubStatus(string subStatus, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygPresenceChangeSubStatus(subStatus, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The comment text goes to the core as given, including empty or null.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygPresenceChangeComment(string comment, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygPresenceChangeComment(comment, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Data conference start-up takes a language selection and the license mode. Shutdown below
		/// takes licenseRelease, in the same way as the video pair.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceInitialize(int selectedLanguage , int licenseDeActivateMode , out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceInitialize(selectedLanguage, licenseDeActivateMode, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// licenseRelease is forwarded unchanged. This class tracks no initialized state, so the
		/// order of initialize and shutdown is enforced only by the core.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceShutdown(int licenseRelease, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceShutdown(licenseRelease, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Opens a conference with six object values describing this end and the requested end,
		/// plus an int xPos and yPos.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceOpen(object myIpAddress, object mySignalingPort, object requestExtension
			, object requestIpAddress, object requestSignalingPort, object requestStatus, int xPos , int yPos , out int rvResult)
		{
			try
			{
				// Position and request data are passed through unchanged as object values. The
				// boxed types must be what the core expects, because this layer does no
				// conversion.
				m_remoteObjMethod.CoreCygDataConferenceOpen(myIpAddress, mySignalingPort, requestExtension, requestIpAddress, requestSignalingPort, requestStatus, xPos, yPos, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Close takes no arguments, so it acts on whatever conference the core holds open.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceClose(out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceClose(out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// gId names the invitation and answer is an int reply. Both pass through unchanged.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceReplyToInvite(string gId , int answer , out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceReplyToInvite(gId , answer, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Takes the same six object values as Open, without the position, and needs the same boxed
		/// types.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceAddMember(object myIpAddress, object mySignalingPort, object requestExtension
			, object requestIpAddress, object requestSignalingPort, object requestStatus, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceAddMember(myIpAddress, mySignalingPort, requestExtension, requestIpAddress, requestSignalingPort, requestStatus, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Leave, like Close, takes no conference argument, and only the code returned
		/// distinguishes its outcome.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceLeave(out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceLeave(out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Only a result code comes back. No member list is returned through this call, so the
		/// members must reach the caller some other way.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceGetMemberList(out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceGetMemberList(out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The user name string is forwarded unchanged. The getter below reads it back from the
		/// core, not from any copy kept here.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceSetMyUserName(string myUserName, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceSetMyUserName(myUserName, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		void IRemoteAppDomainClass.AppDomainCygDataConferenceGetMyUserName(out string myUserName, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceGetMyUserName(out myUserName, out rvResult);
			}
			catch
			{
				// The name is empty on failure. An empty name can therefore also mean the call
				// failed, so check rvResult.
				myUserName = "";
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The status is read from the core each time and is not cached in this class.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceGetMyStatus(out int myStatus, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceGetMyStatus(out myStatus, out rvResult);
			}
			catch
			{
				// A zero status on failure is a filler value and not a reported status.
				myStatus = 0;
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// The path string is passed as given, with no check here that it exists.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceSetLanguagePath(string languagePath, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceSetLanguagePath(languagePath, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/// <summary>
		/// Same pass-through as the language path above, for the help path.
		/// </summary>
		void IRemoteAppDomainClass.AppDomainCygDataConferenceSetHelpPath(string helpPath, out int rvResult)
		{
			try
			{
				m_remoteObjMethod.CoreCygDataConferenceSetHelpPath(helpPath, out rvResult);
			}
			catch
			{
				rvResult = (int)CygErrorConst.CYG_ERR_OTHER;
			}
		}

		/**********************************************************************/
		/* イベント処理*/
		/**********************************************************************/
		/*
		 * イベント処理
		 */
		private void TellaViaBasicOnLoginCompleteBySoftPhone( string extensionNumber ) 
		{
			// Each event wrapper builds a fresh delegate over the matching On* member and invokes
			// it at once on the raising thread. Nothing here marshals to the Windows Forms UI
			// thread, so handlers that touch controls must do that themselves. Unlike the request
			// wrappers above, an exception thrown by a handler is not caught here and goes back to
			// whoever raised the event.
			clsTellaViaBasicOnLoginCompleteBySoftPhone tempDelegate =  new clsTellaViaBasicOnLoginCompleteBySoftPhone( AppDomainTellaViaBasicOnLoginCompleteBySoftPhoneEventHandler ) ;
			// Calling tempDelegate has the same effect as calling the member directly. Because the
			// delegate type fixes the signature, a mismatch between the member and the type fails
			// at compile time.
			tempDelegate(extensionNumber);
		}
		/// <summary>
		/// The CTI login uses its own delegate type and handler member, so soft-phone and CTI
		/// logins reach separate handlers.
		/// </summary>
		private void TellaViaBasicOnLoginCompleteByCti( string extensionNumber ) 
		{
			clsTellaViaBasicOnLoginCompleteByCti tempDelegate =  new clsTellaViaBasicOnLoginCompleteByCti( AppDomainTellaViaBasicOnLoginCompleteByCtiEventHandler ) ;
			tempDelegate(extensionNumber);
		}
		/// <summary>
		/// The error code is passed on as the int the core sent. Its meaning is left to the
		/// handler.
		/// </summary>
		private void TellaViaBasicOnLoginErrorBySoftphone( int errorCode ) 
		{
			clsTellaViaBasicOnLoginErrorBySoftphone tempDelegate =  new clsTellaViaBasicOnLoginErrorBySoftphone( AppDomainTellaViaBasicOnLoginErrorBySoftphoneEventHandler ) ;
			tempDelegate(errorCode);
		}
		/// <summary>
		/// The CTI error goes to its own handler, separate from the soft-phone error above.
		/// </summary>
		private void TellaViaBasicOnLoginErrorByCti( int errorCode ) 
		{
			clsTellaViaBasicOnLoginErrorByCti tempDelegate =  new clsTellaViaBasicOnLoginErrorByCti( AppDomainTellaViaBasicOnLoginErrorByCtiEventHandler ) ;
			tempDelegate(errorCode);
		}
		/// <summary>
		/// Override carries no data, so its handler learns only that the event happened.
		/// </summary>
		private void TellaViaBasicOnLoginOverride() 
		{
			clsTellaViaBasicOnLoginOverride tempDelegate =  new clsTellaViaBasicOnLoginOverride( AppDomainTellaViaBasicOnLoginOverrideEventHandler ) ;
			tempDelegate();
		}
		/// <summary>
		/// Each call-state wrapper from here to SpecialInfo forwards keyNumber and callKind in the
		/// same order to a handler of its own. The state is known only from which wrapper runs, not
		/// from any argument.
		/// </summary>
		private void TellaViaBasicOnCallStateIdle( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateIdle tempDelegate =  new clsTellaViaBasicOnCallStateIdle( AppDomainTellaViaBasicOnCallStateIdleEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateDialTone( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateDialTone tempDelegate =  new clsTellaViaBasicOnCallStateDialTone( AppDomainTellaViaBasicOnCallStateDialToneEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateDialing( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateDialing tempDelegate =  new clsTellaViaBasicOnCallStateDialing( AppDomainTellaViaBasicOnCallStateDialingEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateRingBack( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateRingBack tempDelegate =  new clsTellaViaBasicOnCallStateRingBack( AppDomainTellaViaBasicOnCallStateRingBackEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateBusy( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateBusy tempDelegate =  new clsTellaViaBasicOnCallStateBusy( AppDomainTellaViaBasicOnCallStateBusyEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateConnected( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateConnected tempDelegate =  new clsTellaViaBasicOnCallStateConnected( AppDomainTellaViaBasicOnCallStateConnectedEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateProceeding( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateProceeding tempDelegate =  new clsTellaViaBasicOnCallStateProceeding( AppDomainTellaViaBasicOnCallStateProceedingEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateOnHold( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateOnHold tempDelegate =  new clsTellaViaBasicOnCallStateOnHold( AppDomainTellaViaBasicOnCallStateOnHoldEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateOnHoldPendingTransfer( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateOnHoldPendingTransfer tempDelegate =  new clsTellaViaBasicOnCallStateOnHoldPendingTransfer( AppDomainTellaViaBasicOnCallStateOnHoldPendingTransferEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateUnknown( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateUnknown tempDelegate =  new clsTellaViaBasicOnCallStateUnknown( AppDomainTellaViaBasicOnCallStateUnknownEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		/// <summary>
		/// Offering is the only call-state wrapper that forwards a third value, callFeature, after
		/// the key and call kind.
		/// </summary>
		private void TellaViaBasicOnCallStateOffering( int keyNumber, int callKind, int callFeature ) 
		{
			clsTellaViaBasicOnCallStateOffering tempDelegate =  new clsTellaViaBasicOnCallStateOffering( AppDomainTellaViaBasicOnCallStateOfferingEventHandler ) ;
			tempDelegate(keyNumber, callKind, callFeature);
		}
		private void TellaViaBasicOnCallStateConferenced( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateConferenced tempDelegate =  new clsTellaViaBasicOnCallStateConferenced( AppDomainTellaViaBasicOnCallStateConferencedEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateOnHoldPendConf( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateOnHoldPendConf tempDelegate =  new clsTellaViaBasicOnCallStateOnHoldPendConf( AppDomainTellaViaBasicOnCallStateOnHoldPendConfEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}

		/// <summary>
		/// Disconnected, like the other states, reaches its handler with only the key number and
		/// call kind.
		/// </summary>
		private void TellaViaBasicOnCallStateDisconnected( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateDisconnected tempDelegate =  new clsTellaViaBasicOnCallStateDisconnected( AppDomainTellaViaBasicOnCallStateDisconnectedEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallStateSpecialInfo( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallStateSpecialInfo tempDelegate =  new clsTellaViaBasicOnCallStateSpecialInfo( AppDomainTellaViaBasicOnCallStateSpecialInfoEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}

		/// <summary>
		/// The call-info wrappers that follow forward the same two ints. Which piece of info
		/// changed is implied by the wrapper, not passed as data.
		/// </summary>
		private void TellaViaBasicOnCallInfoStateBearerMode( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateBearerMode tempDelegate =  new clsTellaViaBasicOnCallInfoStateBearerMode( AppDomainTellaViaBasicOnCallInfoStateBearerModeEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateCallerId( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateCallerId tempDelegate =  new clsTellaViaBasicOnCallInfoStateCallerId( AppDomainTellaViaBasicOnCallInfoStateCallerIdEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateCalledId( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateCalledId tempDelegate =  new clsTellaViaBasicOnCallInfoStateCalledId( AppDomainTellaViaBasicOnCallInfoStateCalledIdEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateRedirectingId( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateRedirectingId tempDelegate =  new clsTellaViaBasicOnCallInfoStateRedirectingId( AppDomainTellaViaBasicOnCallInfoStateRedirectingIdEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateConnectedId( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateConnectedId tempDelegate =  new clsTellaViaBasicOnCallInfoStateConnectedId( AppDomainTellaViaBasicOnCallInfoStateConnectedIdEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateOrigin( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateOrigin tempDelegate =  new clsTellaViaBasicOnCallInfoStateOrigin( AppDomainTellaViaBasicOnCallInfoStateOriginEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateReason( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateReason tempDelegate =  new clsTellaViaBasicOnCallInfoStateReason( AppDomainTellaViaBasicOnCallInfoStateReasonEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		private void TellaViaBasicOnCallInfoStateTrunk( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateTrunk tempDelegate =  new clsTellaViaBasicOnCallInfoStateTrunk( AppDomainTellaViaBasicOnCallInfoStateTrunkEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}

		/// <summary>
		/// All six display values are forwarded in the order they arrive, without any trimming or
		/// formatting.
		/// </summary>
		private void TellaViaBasicOnPhoneShowDisplay( string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure ) 
		{
			clsTellaViaBasicOnPhoneShowDisplay tempDelegate =  new clsTellaViaBasicOnPhoneShowDisplay( AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler ) ;
			tempDelegate(dispChar, detailStatus, timeDisp, doubleTargetArea, cursorFlashLine, cursorFlashFigure);
		}
		/// <summary>
		/// Clear display has no arguments, so the handler must decide itself what to reset.
		/// </summary>
		private void TellaViaBasicOnPhoneClearDisplay() 
		{
			clsTellaViaBasicOnPhoneClearDisplay tempDelegate =  new clsTellaViaBasicOnPhoneClearDisplay( AppDomainTellaViaBasicOnPhoneClearDisplayEventHandler ) ;
			tempDelegate();
		}
		/// <summary>
		/// The four arguments are passed on still boxed. No cast or validation happens at this
		/// layer.
		/// </summary>
		private void TellaViaBasicOnPhoneStatusKeyLamp( object keyKind, object keyNumber, object keyLampStatus, object keyLampColor ) 
		{
			clsTellaViaBasicOnPhoneStatusKeyLamp tempDelegate =  new clsTellaViaBasicOnPhoneStatusKeyLamp( AppDomainTellaViaBasicOnPhoneStatusKeyLampEventHandler ) ;
			tempDelegate(keyKind, keyNumber, keyLampStatus, keyLampColor);
		}
		/// <summary>
		/// Lamp status and colour go on as ints, unlike the boxed key lamp values just above.
		/// </summary>
		private void TellaViaBasicOnPhoneStatusLamp( int lampStatus, int lampColor ) 
		{
			clsTellaViaBasicOnPhoneStatusLamp tempDelegate =  new clsTellaViaBasicOnPhoneStatusLamp( AppDomainTellaViaBasicOnPhoneStatusLampEventHandler ) ;
			tempDelegate(lampStatus, lampColor);
		}
		/// <summary>
		/// The eight talk-time values pass through in order, and the three string parts stay
		/// strings.
		/// </summary>
		private void TellaViaBasicOnPhoneShowTalkTime( int dispMode, int dispTime, string hour, string min, string sec, int countSet, int row, int column ) 
		{
			clsTellaViaBasicOnPhoneShowTalkTime tempDelegate =  new clsTellaViaBasicOnPhoneShowTalkTime( AppDomainTellaViaBasicOnPhoneShowTalkTimeEventHandler ) ;
			tempDelegate(dispMode, dispTime, hour, min, sec, countSet, row, column);
		}
		/// <summary>
		/// The date parts are forwarded as separate ints, and no date is assembled or validated
		/// here.
		/// </summary>
		private void TellaViaBasicOnPhoneDateTime( int timeKind, int year, int month, int day, int hour, int min, int sec, int week ) 
		{
			clsTellaViaBasicOnPhoneDateTime tempDelegate =  new clsTellaViaBasicOnPhoneDateTime( AppDomainTellaViaBasicOnPhoneDateTimeEventHandler ) ;
			tempDelegate(timeKind, year, month, day, hour, min, sec, week);
		}
		private void TellaViaBasicOnTimeFormat( int dispLine ) 
		{
			clsTellaViaBasicOnTimeFormat tempDelegate =  new clsTellaViaBasicOnTimeFormat( AppDomainTellaViaBasicOnTimeFormatEventHandler ) ;
			tempDelegate(dispLine);
		}
		/// <summary>
		/// The logout reason goes to the handler unchanged.
		/// </summary>
		private void TellaViaBasicOnLogout( int reason ) 
		{
			clsTellaViaBasicOnLogout tempDelegate =  new clsTellaViaBasicOnLogout( AppDomainTellaViaBasicOnLogoutEventHandler ) ;
			tempDelegate(reason);
		}
		/// <summary>
		/// requestId and result are forwarded untouched. Matching them to an outstanding request is
		/// the handler's job, since this class keeps no request table.
		/// </summary>
		private void TellaViaBasicOnMakeCallResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnMakeCallResult tempDelegate =  new clsTellaViaBasicOnMakeCallResult( AppDomainTellaViaBasicOnMakeCallResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		private void TellaViaBasicOnDialResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnDialResult tempDelegate =  new clsTellaViaBasicOnDialResult( AppDomainTellaViaBasicOnDialResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		/// <summary>
		/// The third value forwarded here is holdType, in the slot where most result wrappers pass
		/// a key number.
		/// </summary>
		private void TellaViaBasicOnHoldResult( int requestId, int result, int holdType ) 
		{
			clsTellaViaBasicOnHoldResult tempDelegate =  new clsTellaViaBasicOnHoldResult( AppDomainTellaViaBasicOnHoldResultEventHandler ) ;
			tempDelegate(requestId, result, holdType);
		}
		private void TellaViaBasicOnAnswerResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnAnswerResult tempDelegate =  new clsTellaViaBasicOnAnswerResult( AppDomainTellaViaBasicOnAnswerResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		private void TellaViaBasicOnPrepareAddToConferenceResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnPrepareAddToConferenceResult tempDelegate =  new clsTellaViaBasicOnPrepareAddToConferenceResult( AppDomainTellaViaBasicOnPrepareAddToConferenceResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		private void TellaViaBasicOnSetupConferenceResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnSetupConferenceResult tempDelegate =  new clsTellaViaBasicOnSetupConferenceResult( AppDomainTellaViaBasicOnSetupConferenceResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		/// <summary>
		/// The object arguments are forwarded untouched, so their runtime types come straight from
		/// the core.
		/// </summary>
		private void TellaViaBasicOnForwardResult( int requestId, int result, object forwardMode, object setMode, object destNumber, int numRingsNoAnswer ) 
		{
			clsTellaViaBasicOnForwardResult tempDelegate =  new clsTellaViaBasicOnForwardResult( AppDomainTellaViaBasicOnForwardResultEventHandler ) ;
			tempDelegate(requestId, result, forwardMode, setMode, destNumber, numRingsNoAnswer);
		}
		/// <summary>
		/// Park hands on the park number, not a key number, as its third value.
		/// </summary>
		private void TellaViaBasicOnParkResult( int requestId, int result, int parkNumber ) 
		{
			clsTellaViaBasicOnParkResult tempDelegate =  new clsTellaViaBasicOnParkResult( AppDomainTellaViaBasicOnParkResultEventHandler ) ;
			tempDelegate(requestId, result, parkNumber);
		}
		private void TellaViaBasicOnUnparkResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnUnparkResult tempDelegate =  new clsTellaViaBasicOnUnparkResult( AppDomainTellaViaBasicOnUnparkResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		private void TellaViaBasicOnPickupResult( int requestId, int result, int keyNumber ) 
		{
			clsTellaViaBasicOnPickupResult tempDelegate =  new clsTellaViaBasicOnPickupResult( AppDomainTellaViaBasicOnPickupResultEventHandler ) ;
			tempDelegate(requestId, result, keyNumber);
		}
		/// <summary>
		/// Drop and the wrappers after it forward only the request id and result.
		/// </summary>
		private void TellaViaBasicOnDropResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnDropResult tempDelegate =  new clsTellaViaBasicOnDropResult( AppDomainTellaViaBasicOnDropResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnUnholdResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnUnholdResult tempDelegate =  new clsTellaViaBasicOnUnholdResult( AppDomainTellaViaBasicOnUnholdResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnSetupTransferResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnSetupTransferResult tempDelegate =  new clsTellaViaBasicOnSetupTransferResult( AppDomainTellaViaBasicOnSetupTransferResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnCompleteTransferResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnCompleteTransferResult tempDelegate =  new clsTellaViaBasicOnCompleteTransferResult( AppDomainTellaViaBasicOnCompleteTransferResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnBlindTransferResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnBlindTransferResult tempDelegate =  new clsTellaViaBasicOnBlindTransferResult( AppDomainTellaViaBasicOnBlindTransferResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnRedirectResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnRedirectResult tempDelegate =  new clsTellaViaBasicOnRedirectResult( AppDomainTellaViaBasicOnRedirectResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnSwapHoldResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnSwapHoldResult tempDelegate =  new clsTellaViaBasicOnSwapHoldResult( AppDomainTellaViaBasicOnSwapHoldResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnAddToConferenceResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnAddToConferenceResult tempDelegate =  new clsTellaViaBasicOnAddToConferenceResult( AppDomainTellaViaBasicOnAddToConferenceResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnSecureCallResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnSecureCallResult tempDelegate =  new clsTellaViaBasicOnSecureCallResult( AppDomainTellaViaBasicOnSecureCallResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnCompleteCallResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnCompleteCallResult tempDelegate =  new clsTellaViaBasicOnCompleteCallResult( AppDomainTellaViaBasicOnCompleteCallResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnUncompleteCallResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnUncompleteCallResult tempDelegate =  new clsTellaViaBasicOnUncompleteCallResult( AppDomainTellaViaBasicOnUncompleteCallResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		private void TellaViaBasicOnBreakInResult( int requestId, int result ) 
		{
			clsTellaViaBasicOnBreakInResult tempDelegate =  new clsTellaViaBasicOnBreakInResult( AppDomainTellaViaBasicOnBreakInResultEventHandler ) ;
			tempDelegate(requestId, result);
		}
		/// <summary>
		/// This wrapper sits apart from the other call-info wrappers but forwards the same two ints
		/// to its own handler.
		/// </summary>
		private void TellaViaBasicOnCallInfoStateRedirectionId( int keyNumber, int callKind ) 
		{
			clsTellaViaBasicOnCallInfoStateRedirectionId tempDelegate =  new clsTellaViaBasicOnCallInfoStateRedirectionId( AppDomainTellaViaBasicOnCallInfoStateRedirectionIdEventHandler ) ;
			tempDelegate(keyNumber, callKind);
		}
		/// <summary>
		/// The six key icon values are forwarded as ints in the order received.
		/// </summary>
		private void TellaViaBasicOnPhoneStatusKeyIcon( int keyKind, int keyNumber, int iconNumber, int dispFigure, int keyIconStatus, int keyIconColor ) 
		{
			clsTellaViaBasicOnPhoneStatusKeyIcon tempDelegate =  new clsTellaViaBasicOnPhoneStatusKeyIcon( AppDomainTellaViaBasicOnPhoneStatusKeyIconEventHandler ) ;
			tempDelegate(keyKind, keyNumber, iconNumber, dispFigure, keyIconStatus, keyIconColor);
		}
		/// <summary>
		/// The key display strings are passed as received, with no trimming or null check here.
		/// </summary>
		private void TellaViaBasicOnPhoneStatusKeyDisplay( int keyKind, int keyNumber, string keyDispChar, string keyDetailStatus ) 
		{
			clsTellaViaBasicOnPhoneStatusKeyDisplay tempDelegate =  new clsTellaViaBasicOnPhoneStatusKeyDisplay( AppDomainTellaViaBasicOnPhoneStatusKeyDisplayEventHandler ) ;
			tempDelegate(keyKind, keyNumber, keyDispChar, keyDetailStatus);
		}
		/// <summary>
		/// Forwards the page number int unchanged.
		/// </summary>
		private void TellaViaBasicOnDisplayPageDesiless( int pageNumber ) 
		{
			clsTellaViaBasicOnDisplayPageDesiless tempDelegate =  new clsTellaViaBasicOnDisplayPageDesiless( AppDomainTellaViaBasicOnDisplayPageDesilessEventHandler ) ;
			tempDelegate(pageNumber);
		}
		/// <summary>
		/// Forward info carries no arguments, so the handler must obtain any forward settings by
		/// other means.
		/// </summary>
		private void TellaViaBasicOnForwardInfo() 
		{
			clsTellaViaBasicOnForwardInfo tempDelegate =  new clsTellaViaBasicOnForwardInfo( AppDomainTellaViaBasicOnForwardInfoEventHandler ) ;
			tempDelegate();
		}
		/// <summary>
		/// This is the single entry point for the incoming-call notification. The caller id may be
		/// whatever string the core sends, including empty.
		/// </summary>
		private void TellaViaBasicOnIncomingCall( int state, int origin, int trunkNo, string callerId ) 
		{
			clsTellaViaBasicOnIncomingCall tempDelegate =  new clsTellaViaBasicOnIncomingCall( AppDomainTellaViaBasicOnIncomingCallEventHandler ) ;
			// The four values reach the handler in the order state, origin, trunkNo, callerId,
			// with no filtering by state.
			tempDelegate(state, origin, trunkNo, callerId);
		}

		/// <summary>
		/// This forwards the raw data string unparsed, and any parsing is left to the handler.
		/// </summary>
		private void TellaViaExpandOnPhoneStateDisplay( string data ) 
		{
			clsTellaViaExpandOnPhoneStateDisplay tempDelegate =  new clsTellaViaExpandOnPhoneStateDisplay( AppDomainTellaViaExpandOnPhoneStateDisplayEventHandler ) ;
			tempDelegate(data);
		}
		/// <summary>
		/// Connected and Disconnected in the Expand group take no arguments, so the handler must
		/// track the current phone state itself.
		/// </summary>
		private void TellaViaExpandOnPhoneStateConnected() 
		{
			clsTellaViaExpandOnPhoneStateConnected tempDelegate =  new clsTellaViaExpandOnPhoneStateConnected( AppDomainTellaViaExpandOnPhoneStateConnectedEventHandler ) ;
			tempDelegate();
		}
		private void TellaViaExpandOnPhoneStateDisConnected() 
		{
			clsTellaViaExpandOnPhoneStateDisConnected tempDelegate =  new clsTellaViaExpandOnPhoneStateDisConnected( AppDomainTellaViaExpandOnPhoneStateDisConnectedEventHandler ) ;
			tempDelegate();
		}
		/// <summary>
		/// The key number and the two strings are forwarded as received. Interpreting
		/// functionNumber and exData is up to the handler.
		/// </summary>
		private void TellaViaExpandOnPhoneButtonInfo( int keyNumber, string functionNumber, string exData ) 
		{
			clsTellaViaExpandOnPhoneButtonInfo tempDelegate =  new clsTellaViaExpandOnPhoneButtonInfo( AppDomainTellaViaExpandOnPhoneButtonInfoEventHandler ) ;
			tempDelegate(keyNumber, functionNumber, exData);
		}
	}
}
