/*
 * Receives calls on the _ICygDataConferenceEvents interface and forwards each one, with its
 * arguments unchanged, to the matching public delegate field. A call whose delegate is null does
 * nothing, so callbacks can arrive before any handler is set. The delegates and m_dwCookie are
 * public fields, so other code assigns them directly. The internal constructor starts all of them
 * at null and zero.
 */
using System.Runtime.InteropServices;

namespace BraraRix;

/// <summary>
/// ClassInterfaceType.None exposes only the implemented event interface to COM, and FHidden hides
/// the type in the type library.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _ICygDataConferenceEvents_SinkHelper : _ICygDataConferenceEvents
{
	public _ICygDataConferenceEvents_OnLicenseActivateEventHandler m_OnLicenseActivateDelegate;

	public _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler m_OnLicenseDeActivateDelegate;

	public _ICygDataConferenceEvents_OnStartEventHandler m_OnStartDelegate;

	public _ICygDataConferenceEvents_OnInviteEventHandler m_OnInviteDelegate;

	public _ICygDataConferenceEvents_OnInviteCancelEventHandler m_OnInviteCancelDelegate;

	public _ICygDataConferenceEvents_OnReplyEventHandler m_OnReplyDelegate;

	public _ICygDataConferenceEvents_OnReplyToInviteEventHandler m_OnReplyToInviteDelegate;

	public _ICygDataConferenceEvents_OnAddMemberEventHandler m_OnAddMemberDelegate;

	public _ICygDataConferenceEvents_OnEndEventHandler m_OnEndDelegate;

	public _ICygDataConferenceEvents_OnLeaveEventHandler m_OnLeaveDelegate;

	public _ICygDataConferenceEvents_OnMemberListEventHandler m_OnMemberListDelegate;

	public _ICygDataConferenceEvents_OnEndRequestEventHandler m_OnEndRequestDelegate;

	public _ICygDataConferenceEvents_OnErrorInfoEventHandler m_OnErrorInfoDelegate;

	/// <summary>
	/// Public integer that the constructor sets to zero; nothing in this class reads it.
	/// </summary>
	public int m_dwCookie;

	public void OnLicenseActivate(int lSessionID)
	{
		// Checking for null first keeps an event with no handler from throwing
		// NullReferenceException; the same test guards every method below.
		if (m_OnLicenseActivateDelegate != null)
		{
			m_OnLicenseActivateDelegate(lSessionID);
		}
	}

	public void OnLicenseDeActivate(int lSessionID)
	{
		if (m_OnLicenseDeActivateDelegate != null)
		{
			m_OnLicenseDeActivateDelegate(lSessionID);
		}
	}

	public void OnStart(int dwHandle)
	{
		if (m_OnStartDelegate != null)
		{
			m_OnStartDelegate(dwHandle);
		}
	}

	/// <summary>
	/// The strings pass through as received; none is checked for null or empty before the delegate
	/// sees it.
	/// </summary>
	public void OnInvite(string bstrFromName, string bstrFromAddress, string bstrCID)
	{
		if (m_OnInviteDelegate != null)
		{
			m_OnInviteDelegate(bstrFromName, bstrFromAddress, bstrCID);
		}
	}

	public void OnInviteCancel(string bstrFromName, string bstrFromAddress, string bstrCID)
	{
		if (m_OnInviteCancelDelegate != null)
		{
			m_OnInviteCancelDelegate(bstrFromName, bstrFromAddress, bstrCID);
		}
	}

	public void OnReply(int lCode, string bstrFromName, string bstrFromAddress)
	{
		if (m_OnReplyDelegate != null)
		{
			m_OnReplyDelegate(lCode, bstrFromName, bstrFromAddress);
		}
	}

	public void OnReplyToInvite(int lCode)
	{
		if (m_OnReplyToInviteDelegate != null)
		{
			m_OnReplyToInviteDelegate(lCode);
		}
	}

	public void OnAddMember()
	{
		if (m_OnAddMemberDelegate != null)
		{
			m_OnAddMemberDelegate();
		}
	}

	public void OnEnd()
	{
		if (m_OnEndDelegate != null)
		{
			m_OnEndDelegate();
		}
	}

	public void OnLeave(string bstrFromName, string bstrFromAddress)
	{
		if (m_OnLeaveDelegate != null)
		{
			m_OnLeaveDelegate(bstrFromName, bstrFromAddress);
		}
	}

	/// <summary>
	/// The five values arrive as plain objects and are forwarded without conversion, so any casting
	/// falls to the handler.
	/// </summary>
	public void OnMemberList(object pvarName, object pvarAddress, object pvarUri, object pvarUid, object pvarStatus)
	{
		if (m_OnMemberListDelegate != null)
		{
			m_OnMemberListDelegate(pvarName, pvarAddress, pvarUri, pvarUid, pvarStatus);
		}
	}

	public void OnEndRequest()
	{
		if (m_OnEndRequestDelegate != null)
		{
			m_OnEndRequestDelegate();
		}
	}

	public void OnErrorInfo(int lStatus, string bstrFuncName, string bstrLastError)
	{
		if (m_OnErrorInfoDelegate != null)
		{
			m_OnErrorInfoDelegate(lStatus, bstrFuncName, bstrLastError);
		}
	}

	/// <summary>
	/// Internal, so only code in this assembly can create a helper; every delegate starts null, so
	/// events are ignored until a handler is assigned.
	/// </summary>
	internal _ICygDataConferenceEvents_SinkHelper()
	{
		m_dwCookie = 0;
		m_OnLicenseActivateDelegate = null;
		m_OnLicenseDeActivateDelegate = null;
		m_OnStartDelegate = null;
		m_OnInviteDelegate = null;
		m_OnInviteCancelDelegate = null;
		m_OnReplyDelegate = null;
		m_OnReplyToInviteDelegate = null;
		m_OnAddMemberDelegate = null;
		m_OnEndDelegate = null;
		m_OnLeaveDelegate = null;
		m_OnMemberListDelegate = null;
		m_OnEndRequestDelegate = null;
		m_OnErrorInfoDelegate = null;
	}
}
