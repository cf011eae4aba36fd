/*
 * Two sealed classes receive callbacks through the _ICygCmnEvents and _ICygDataConferenceEvents
 * interfaces. In the second class, each callback's arguments pass unchanged to a matching public
 * delegate field. Code in the same assembly creates instances through the internal constructors,
 * assigns the delegate fields it wants, and can keep an int in the public m_dwCookie field. Each
 * callback method checks only its own field and invokes it when set, so a callback with no
 * assigned handler does nothing. The two classes share no state.
 */
namespace BraraRix
{
    /// <summary>
    /// ClassInterfaceType.None means COM sees the object only through the interfaces it implements,
    /// with no extra class interface generated; FHidden marks the type as hidden in type-library
    /// browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygCmnEvents_SinkHelper : _ICygCmnEvents
    {
        /// <summary>
        /// Zero after construction; nothing in this class reads or changes it afterwards, so its
        /// value means whatever the code that assigns it decides.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly can create a helper, even though the class
        /// itself is public.
        /// </summary>
        internal _ICygCmnEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygDataConferenceEvents_SinkHelper : _ICygDataConferenceEvents
    {
        /// <summary>
        /// Each delegate field serves the callback method of the same name, and null means no
        /// handler. Assigning a field replaces whatever was there, so keeping an earlier handler
        /// requires combining delegates, for example with +=.
        /// </summary>
        public _ICygDataConferenceEvents_OnLicenseActivateEventHandler
            m_OnLicenseActivateDelegate;

        public _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler
            m_OnLicenseDeActivateDelegate;

        public _ICygDataConferenceEvents_OnStartEventHandler
            m_OnStartDelegate;

        public _ICygDataConferenceEvents_OnInviteEventHandler
            m_OnInviteDelegate;

        public _ICygDataConferenceEvents_OnInviteCancelEventHandler
            m_OnInviteCancelDelegate;

        public _ICygDataConferenceEvents_OnReplyEventHandler
            m_OnReplyDelegate;

        public _ICygDataConferenceEvents_OnReplyToInviteEventHandler
            m_OnReplyToInviteDelegate;

        public _ICygDataConferenceEvents_OnAddMemberEventHandler
            m_OnAddMemberDelegate;

        public _ICygDataConferenceEvents_OnEndEventHandler
            m_OnEndDelegate;

        public _ICygDataConferenceEvents_OnLeaveEventHandler
            m_OnLeaveDelegate;

        public _ICygDataConferenceEvents_OnMemberListEventHandler
            m_OnMemberListDelegate;

        public _ICygDataConferenceEvents_OnEndRequestEventHandler
            m_OnEndRequestDelegate;

        public _ICygDataConferenceEvents_OnErrorInfoEventHandler
            m_OnErrorInfoDelegate;

        /// <summary>
        /// Same role as the cookie in the other helper: a public int that starts at zero and is not
        /// touched again inside this class.
        /// </summary>
        public int m_dwCookie;

        public void OnLicenseActivate (int
            code)
        {
            // Invoking a null delegate would throw NullReferenceException, so this check lets the
            // callback arrive with no handler and return quietly; a multicast delegate here calls
            // each of its handlers in order.
            if (m_OnLicenseActivateDelegate != null)
            {
                m_OnLicenseActivateDelegate (
                    code
                    );
            }
            else
            {
                // Ends the call exactly as falling off the end would; the callback has no result
                // to report.
                return;
            }
        }

        public void OnLicenseDeActivate (int
            code)
        {
            if (m_OnLicenseDeActivateDelegate != null)
            {
                m_OnLicenseDeActivateDelegate (
                    code
                    );
            }
            else
            {
                return;
            }
        }

        public void OnStart (int
            code)
        {
            if (m_OnStartDelegate != null)
            {
                m_OnStartDelegate (
                    code
                    );
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// The three strings are forwarded in the order received, with no null or empty checks, so
        /// the handler sees exactly what the caller passed.
        /// </summary>
        public void OnInvite (string
            first, string
            second, string
            third)
        {
            if (m_OnInviteDelegate != null)
            {
                m_OnInviteDelegate (
                    first,
                    second,
                    third
                    );
            }
            else
            {
                return;
            }
        }

        public void OnInviteCancel (string
            first, string
            second, string
            third)
        {
            if (m_OnInviteCancelDelegate != null)
            {
                m_OnInviteCancelDelegate (
                    first,
                    second,
                    third
                    );
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// The int comes first, followed by the two strings, matching the order of the delegate's
        /// parameters.
        /// </summary>
        public void OnReply (int
            code, string
            first, string
            second)
        {
            if (m_OnReplyDelegate != null)
            {
                m_OnReplyDelegate (
                    code,
                    first,
                    second
                    );
            }
            else
            {
                return;
            }
        }

        public void OnReplyToInvite (int
            code)
        {
            if (m_OnReplyToInviteDelegate != null)
            {
                m_OnReplyToInviteDelegate (
                    code
                    );
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Takes no arguments, so the handler learns only that the callback fired.
        /// </summary>
        public void OnAddMember ()
        {
            if (m_OnAddMemberDelegate != null)
            {
                m_OnAddMemberDelegate ();
            }
            else
            {
                return;
            }
        }

        public void OnEnd ()
        {
            if (m_OnEndDelegate != null)
            {
                m_OnEndDelegate ();
            }
            else
            {
                return;
            }
        }

        public void OnLeave (string
            first, string
            second)
        {
            if (m_OnLeaveDelegate != null)
            {
                m_OnLeaveDelegate (
                    first,
                    second
                    );
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// All five values arrive as object and are passed on without casts, so the handler must
        /// know their actual types.
        /// </summary>
        public void OnMemberList (object
            first, object
            second, object
            third, object
            fourth, object
            fifth)
        {
            if (m_OnMemberListDelegate != null)
            {
                m_OnMemberListDelegate (
                    first,
                    second,
                    third,
                    fourth,
                    fifth
                    );
            }
            else
            {
                return;
            }
        }

        public void OnEndRequest ()
        {
            if (m_OnEndRequestDelegate != null)
            {
                m_OnEndRequestDelegate ();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Has the same int-then-two-strings shape as OnReply but uses its own delegate field, so
        /// handlers for the two callbacks never mix.
        /// </summary>
        public void OnErrorInfo (int
            code, string
            first, string
            second)
        {
            if (m_OnErrorInfoDelegate != null)
            {
                m_OnErrorInfoDelegate (
                    code,
                    first,
                    second
                    );
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Every field gets its default explicitly, so a new helper forwards nothing until the code
        /// that created it assigns the delegates it needs.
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
}
