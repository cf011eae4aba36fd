/*
 * Two COM event sinks turn callbacks from COM event sources into calls on .NET delegates. Each
 * class implements one event interface, and every method checks its matching public delegate
 * field: when one is set, it passes all arguments on unchanged and in the same order; otherwise it
 * returns without doing anything. The delegate fields start null and are public, so other code
 * assigns them. Each class also carries an integer cookie field that starts at zero and is not
 * read here. The two sinks share no state; the license events appear on both interfaces, but each
 * sink forwards them only to its own field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BraraRix
{
	/// <summary>
	/// FHidden marks the type as hidden in type library browsers. ClassInterfaceType.None means COM
	/// sees no generated class interface, only the event interface the class implements.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICygVideoEvents_SinkHelper : _ICygVideoEvents
	{
		/// <summary>
		/// Each callback follows one pattern: a null check, then a direct call, with no return
		/// value or result code of its own.
		/// </summary>
		public void OnEndVideoSession(string bstrIndirectGroupId)
		{
			// An unassigned field would otherwise throw NullReferenceException inside a callback
			// invoked by the event source, so a missing handler just makes the event a no-op.
			if (this.m_OnEndVideoSessionDelegate != null)
			{
				this.m_OnEndVideoSessionDelegate(bstrIndirectGroupId);
			}
		}

		/// <summary>
		/// All five arguments are forwarded as received, and lCallType is handed over as a raw
		/// integer with no interpretation here.
		/// </summary>
		public void OnStartVideoSessionRequest(string bstrIndirectTargetSip, string bstrCallerSip, int lCallType, string bstrIndirectGroupId, string bstrGroupCreator)
		{
			if (this.m_OnStartVideoSessionRequestDelegate != null)
			{
				this.m_OnStartVideoSessionRequestDelegate(bstrIndirectTargetSip, bstrCallerSip, lCallType, bstrIndirectGroupId, bstrGroupCreator);
			}
		}

		/// <summary>
		/// lAnswerCode is not checked, so every answer, whatever its code, reaches the same
		/// delegate.
		/// </summary>
		public void OnStartVideoSessionAnswer(string bstrIndirectGroupId, int lCallType, int lAnswerCode)
		{
			if (this.m_OnStartVideoSessionAnswerDelegate != null)
			{
				this.m_OnStartVideoSessionAnswerDelegate(bstrIndirectGroupId, lCallType, lAnswerCode);
			}
		}

		/// <summary>
		/// Errors arrive as an ordinary event, so this sink throws nothing and leaves the handler
		/// to act on lErrorCode and bstrMessage.
		/// </summary>
		public void OnErrorVideo(int lErrorCode, string bstrMessage, int lCallType)
		{
			if (this.m_OnErrorVideoDelegate != null)
			{
				this.m_OnErrorVideoDelegate(lErrorCode, bstrMessage, lCallType);
			}
		}

		/// <summary>
		/// The same event also exists on the collaboration sink, but the two fields are separate,
		/// so a handler set here fires only for video-interface callbacks.
		/// </summary>
		public void OnLicenseActivateEvent(int lLicenseType)
		{
			if (this.m_OnLicenseActivateEventDelegate != null)
			{
				this.m_OnLicenseActivateEventDelegate(lLicenseType);
			}
		}

		/// <summary>
		/// Mirrors OnLicenseActivateEvent with its own field, so activate and deactivate handlers
		/// can be set independently.
		/// </summary>
		public void OnLicenseDeActivateEvent(int lLicenseType)
		{
			if (this.m_OnLicenseDeActivateEventDelegate != null)
			{
				this.m_OnLicenseDeActivateEventDelegate(lLicenseType);
			}
		}

		/// <summary>
		/// This has the widest signature, with seven arguments, so the delegate type must list them
		/// in exactly this order.
		/// </summary>
		public void OnUpdateIndirectVideoMemberList(int lActionType, string bstrMember, string bstrParticipantState, int lUsageType, string bstrIndirectGroupId, string bstrLocalVideoIP, int lEncryptFlag)
		{
			if (this.m_OnUpdateIndirectVideoMemberListDelegate != null)
			{
				this.m_OnUpdateIndirectVideoMemberListDelegate(lActionType, bstrMember, bstrParticipantState, lUsageType, bstrIndirectGroupId, bstrLocalVideoIP, lEncryptFlag);
			}
		}

		/// <summary>
		/// Being internal, only code in this assembly can create a sink. It sets every handler to
		/// null and the cookie to zero, so a fresh sink forwards nothing until a delegate is
		/// assigned.
		/// </summary>
		internal _ICygVideoEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnEndVideoSessionDelegate = null;
			this.m_OnStartVideoSessionRequestDelegate = null;
			this.m_OnStartVideoSessionAnswerDelegate = null;
			this.m_OnErrorVideoDelegate = null;
			this.m_OnLicenseActivateEventDelegate = null;
			this.m_OnLicenseDeActivateEventDelegate = null;
			this.m_OnUpdateIndirectVideoMemberListDelegate = null;
		}

		/// <summary>
		/// Each field holds one delegate, which may be a combined multicast delegate. Assigning a
		/// new one replaces the previous value instead of adding to it.
		/// </summary>
		public _ICygVideoEvents_OnEndVideoSessionEventHandler m_OnEndVideoSessionDelegate;

		public _ICygVideoEvents_OnStartVideoSessionRequestEventHandler m_OnStartVideoSessionRequestDelegate;

		public _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler m_OnStartVideoSessionAnswerDelegate;

		public _ICygVideoEvents_OnErrorVideoEventHandler m_OnErrorVideoDelegate;

		public _ICygVideoEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;

		public _ICygVideoEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;

		public _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler m_OnUpdateIndirectVideoMemberListDelegate;

		/// <summary>
		/// An integer slot kept with the sink for other code to use; it starts at zero, and nothing
		/// here reads it.
		/// </summary>
		public int m_dwCookie;
	}

	/// <summary>
	/// Same structure as the video sink, with its own event interface and its own set of fields.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICygLcsCollaboEvents_SinkHelper : _ICygLcsCollaboEvents
	{
		/// <summary>
		/// The string is forwarded exactly as received, with no parsing or validation.
		/// </summary>
		public void OnSelectOfficeSmartTagInfo(string pVal)
		{
			if (this.m_OnSelectOfficeSmartTagInfoDelegate != null)
			{
				this.m_OnSelectOfficeSmartTagInfoDelegate(pVal);
			}
		}

		/// <summary>
		/// The sign-in status arrives as a plain integer and is passed on without any mapping.
		/// </summary>
		public void OnLcsSigninStatusChange(int pVal)
		{
			if (this.m_OnLcsSigninStatusChangeDelegate != null)
			{
				this.m_OnLcsSigninStatusChangeDelegate(pVal);
			}
		}

		public void OnUpdateLcsPresence(string bstrSip, string bstrNumber, int lDeviceType)
		{
			if (this.m_OnUpdateLcsPresenceDelegate != null)
			{
				this.m_OnUpdateLcsPresenceDelegate(bstrSip, bstrNumber, lDeviceType);
			}
		}

		public void OnDeleteLcsPresenceBuddy(string bstrSip)
		{
			if (this.m_OnDeleteLcsPresenceBuddyDelegate != null)
			{
				this.m_OnDeleteLcsPresenceBuddyDelegate(bstrSip);
			}
		}

		public void OnLcsPresenceWatcherOffer(string bstrSip, string bstrDisplay)
		{
			if (this.m_OnLcsPresenceWatcherOfferDelegate != null)
			{
				this.m_OnLcsPresenceWatcherOfferDelegate(bstrSip, bstrDisplay);
			}
		}

		public void OnUpdateLcsPresenceWatcher(string bstrSip, int lWatcherState)
		{
			if (this.m_OnUpdateLcsPresenceWatcherDelegate != null)
			{
				this.m_OnUpdateLcsPresenceWatcherDelegate(bstrSip, lWatcherState);
			}
		}

		public void OnDeleteLcsPresenceWatcher(string bstrSip)
		{
			if (this.m_OnDeleteLcsPresenceWatcherDelegate != null)
			{
				this.m_OnDeleteLcsPresenceWatcherDelegate(bstrSip);
			}
		}

		public void OnUpdateSessionConnectStatusChange(int lMediaType, int lSiteId, int lTotalCount)
		{
			if (this.m_OnUpdateSessionConnectStatusChangeDelegate != null)
			{
				this.m_OnUpdateSessionConnectStatusChangeDelegate(lMediaType, lSiteId, lTotalCount);
			}
		}

		/// <summary>
		/// The media type, action and type codes are passed through unchanged, so the handler alone
		/// decides what each value means.
		/// </summary>
		public void OnInviteForAppShareOrWhiteBoard(int lMediaType, int lAction, int lType, string bstrSponsorMemberId, string bstrMessage)
		{
			if (this.m_OnInviteForAppShareOrWhiteBoardDelegate != null)
			{
				this.m_OnInviteForAppShareOrWhiteBoardDelegate(lMediaType, lAction, lType, bstrSponsorMemberId, bstrMessage);
			}
		}

		public void OnErrorInfo(int lMediaType, int lErrorCode)
		{
			if (this.m_OnErrorInfoDelegate != null)
			{
				this.m_OnErrorInfoDelegate(lMediaType, lErrorCode);
			}
		}

		public void OnReceiveMessage(int lType, string bstrSipUri, string bstrMsgString, string bstrMemberId)
		{
			if (this.m_OnReceiveMessageDelegate != null)
			{
				this.m_OnReceiveMessageDelegate(lType, bstrSipUri, bstrMsgString, bstrMemberId);
			}
		}

		public void OnUpdateMember(int lAction, string bstrSipUri, string bstrDisplayName, int lJoinFlag)
		{
			if (this.m_OnUpdateMemberDelegate != null)
			{
				this.m_OnUpdateMemberDelegate(lAction, bstrSipUri, bstrDisplayName, lJoinFlag);
			}
		}

		/// <summary>
		/// This license event is independent of the video sink's event of the same name, because
		/// each sink invokes only its own field.
		/// </summary>
		public void OnLicenseActivateEvent(int lLicenseType)
		{
			if (this.m_OnLicenseActivateEventDelegate != null)
			{
				this.m_OnLicenseActivateEventDelegate(lLicenseType);
			}
		}

		public void OnLicenseDeActivateEvent(int lLicenseType)
		{
			if (this.m_OnLicenseDeActivateEventDelegate != null)
			{
				this.m_OnLicenseDeActivateEventDelegate(lLicenseType);
			}
		}

		/// <summary>
		/// Like the video sink's constructor, it clears all fourteen handler fields and zeroes the
		/// cookie, so callbacks do nothing until delegates are assigned.
		/// </summary>
		internal _ICygLcsCollaboEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnSelectOfficeSmartTagInfoDelegate = null;
			this.m_OnLcsSigninStatusChangeDelegate = null;
			this.m_OnUpdateLcsPresenceDelegate = null;
			this.m_OnDeleteLcsPresenceBuddyDelegate = null;
			this.m_OnLcsPresenceWatcherOfferDelegate = null;
			this.m_OnUpdateLcsPresenceWatcherDelegate = null;
			this.m_OnDeleteLcsPresenceWatcherDelegate = null;
			this.m_OnUpdateSessionConnectStatusChangeDelegate = null;
			this.m_OnInviteForAppShareOrWhiteBoardDelegate = null;
			this.m_OnErrorInfoDelegate = null;
			this.m_OnReceiveMessageDelegate = null;
			this.m_OnUpdateMemberDelegate = null;
			this.m_OnLicenseActivateEventDelegate = null;
			this.m_OnLicenseDeActivateEventDelegate = null;
		}

		/// <summary>
		/// These fields are public and have no locking, so they can be set or cleared at any time,
		/// including while callbacks are arriving.
		/// </summary>
		public _ICygLcsCollaboEvents_OnSelectOfficeSmartTagInfoEventHandler m_OnSelectOfficeSmartTagInfoDelegate;

		public _ICygLcsCollaboEvents_OnLcsSigninStatusChangeEventHandler m_OnLcsSigninStatusChangeDelegate;

		public _ICygLcsCollaboEvents_OnUpdateLcsPresenceEventHandler m_OnUpdateLcsPresenceDelegate;

		public _ICygLcsCollaboEvents_OnDeleteLcsPresenceBuddyEventHandler m_OnDeleteLcsPresenceBuddyDelegate;

		public _ICygLcsCollaboEvents_OnLcsPresenceWatcherOfferEventHandler m_OnLcsPresenceWatcherOfferDelegate;

		public _ICygLcsCollaboEvents_OnUpdateLcsPresenceWatcherEventHandler m_OnUpdateLcsPresenceWatcherDelegate;

		public _ICygLcsCollaboEvents_OnDeleteLcsPresenceWatcherEventHandler m_OnDeleteLcsPresenceWatcherDelegate;

		public _ICygLcsCollaboEvents_OnUpdateSessionConnectStatusChangeEventHandler m_OnUpdateSessionConnectStatusChangeDelegate;

		public _ICygLcsCollaboEvents_OnInviteForAppShareOrWhiteBoardEventHandler m_OnInviteForAppShareOrWhiteBoardDelegate;

		public _ICygLcsCollaboEvents_OnErrorInfoEventHandler m_OnErrorInfoDelegate;

		public _ICygLcsCollaboEvents_OnReceiveMessageEventHandler m_OnReceiveMessageDelegate;

		public _ICygLcsCollaboEvents_OnUpdateMemberEventHandler m_OnUpdateMemberDelegate;

		public _ICygLcsCollaboEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;

		public _ICygLcsCollaboEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;

		/// <summary>
		/// The cookie is an integer kept for callers, set to zero at construction and never read by
		/// this class.
		/// </summary>
		public int m_dwCookie;
	}
}
