// Generated from the sink helpers, event providers and source interfaces of this interop
// (and of its twin, the same COM server under the other namespace): each event source interface,
// its _Event interface, handler delegates and coclass interface that no file declares.
// An event interface that no file declares gets its IID from its event provider; its dispatch ids
// are not in the sources and are left to the runtime.
namespace BraviRia
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport, Guid("74F6D255-59DE-4663-BC94-A589FE043D06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ITellaViaExpAcdEvents
	{
		/// <summary>
		/// PreserveSig keeps the void signature as declared instead of mapping it to an
		/// HRESULT-returning call. InternalCall leaves the body to the runtime, as for every method
		/// of a ComImport interface in this file.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateLoggedOff(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateBusyAcd(int code);
		/// <summary>
		/// This is the one agent-state event whose int argument is named phoneDirNo rather than
		/// code. Keep that order of parameters so it matches its handler delegate below.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateReady(int phoneDirNo);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateNotReady(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateUnknown(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAgentStateWorkingAfterCall(int code);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnResult(int reason, int result);
		/// <summary>
		/// This is the only ACD event that carries a string: callingDevice comes last, after three
		/// ints, and the default marshaling for a string on a COM interface turns it into a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAcdEmergencyOffering(int eventClass, int cookie, int state, string callingDevice);
	}

	/// <summary>
	/// ComEventInterface ties this event-only view to its source interface and to the provider type
	/// that implements add and remove. Subscribing with += on a COM object cast to this interface
	/// therefore goes through that provider. ComVisible(false) keeps the interface out of COM's
	/// view, and FHidden hides it in type browsers.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ITellaViaExpAcdEvents), typeof(_ITellaViaExpAcdEvents_EventProvider))]
	public interface _ITellaViaExpAcdEvents_Event
	{
		/// <summary>
		/// Each event uses the delegate with the same parameter list as the source method of the
		/// same name, so a handler receives the server's arguments in the order the server sends
		/// them.
		/// </summary>
		event _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler OnAgentStateLoggedOff;
		event _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler OnAgentStateBusyAcd;
		event _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler OnAgentStateReady;
		event _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler OnAgentStateNotReady;
		event _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler OnAgentStateUnknown;
		event _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler OnAgentStateWorkingAfterCall;
		event _ITellaViaExpAcdEvents_OnResultEventHandler OnResult;
		event _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler OnAcdEmergencyOffering;
	}

	/// <summary>
	/// These delegate types are hidden from COM and are used only by managed subscribers. Each one
	/// copies its source method's parameters one to one; changing a parameter here without changing
	/// the source method breaks the match between them.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateLoggedOffEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateBusyAcdEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateReadyEventHandler(int phoneDirNo);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateNotReadyEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateUnknownEventHandler(int code);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAgentStateWorkingAfterCallEventHandler(int code);
	/// <summary>
	/// Takes two ints, reason then result, in the same order as OnResult on the source interface.
	/// </summary>
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnResultEventHandler(int reason, int result);
	[ComVisible(false)] public delegate void _ITellaViaExpAcdEvents_OnAcdEmergencyOfferingEventHandler(int eventClass, int cookie, int state, string callingDevice);

	/// <summary>
	/// Event view for the record events, bound through the source interface and provider named in
	/// its attribute, in the same way as the ACD view above.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygRecordEvents), typeof(_ICygRecordEvents_EventProvider))]
	public interface _ICygRecordEvents_Event
	{
		event _ICygRecordEvents_OnFileMakedEventEventHandler OnFileMakedEvent;
		event _ICygRecordEvents_OnMessageEventEventHandler OnMessageEvent;
		event _ICygRecordEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygRecordEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
	}

	/// <summary>
	/// The In attributes mark every argument as flowing into the handler only. The fileName
	/// argument is marshaled as a BSTR explicitly rather than by default.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygRecordEvents_OnFileMakedEventEventHandler([In] int result, [In] int recordingTrack, [MarshalAs(UnmanagedType.BStr), In] string fileName);

	/// <summary>
	/// _ICygPresenceEvents_SinkHelper implements this interface. Adding or changing a method here
	/// means changing the matching method there, or that class no longer compiles.
	/// </summary>
	[ComImport, Guid("BE5535BA-7C93-4E45-BD1C-F13D173130FB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygPresenceEvents
	{
		/// <summary>
		/// Takes six strings in a fixed order. The sink passes them through untouched, so their
		/// meaning comes only from the server.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f);
		/// <summary>
		/// An object parameter on a COM interface is marshaled as a VARIANT by default, so the
		/// handler receives whatever managed value that VARIANT converts to.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnSubstatusInformationEvent(object a);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceUpDateResponceEvent(int a, int b, string c, string d);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnPresenceResponceEvent(int a, int b, int c);
	}

	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygPresenceEvents), typeof(_ICygPresenceEvents_EventProvider))]
	public interface _ICygPresenceEvents_Event
	{
		event _ICygPresenceEvents_OnPresenceInformationEventEventHandler OnPresenceInformationEvent;
		event _ICygPresenceEvents_OnSubstatusInformationEventEventHandler OnSubstatusInformationEvent;
		event _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler OnPresenceUpDateResponceEvent;
		event _ICygPresenceEvents_OnPresenceResponceEventEventHandler OnPresenceResponceEvent;
	}

	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceInformationEventEventHandler(string a, string b, string c, string d, string e, string f);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnSubstatusInformationEventEventHandler(object a);
	[ComVisible(false)] public delegate void _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler(int a, int b, string c, string d);
	/// <summary>
	/// Receives presence calls from the COM server and forwards each one to a single stored
	/// delegate. ClassInterfaceType.None means no class interface is generated, so COM reaches this
	/// object only through _ICygPresenceEvents.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygPresenceEvents_SinkHelper : _ICygPresenceEvents
    {

        /// <summary>
        /// There is one public delegate field per source method. Whoever subscribes sets or
        /// combines a delegate here; while a field is null, calls for that event are dropped.
        /// </summary>
        public _ICygPresenceEvents_OnPresenceInformationEventEventHandler m_OnPresenceInformationEventDelegate;

        public _ICygPresenceEvents_OnSubstatusInformationEventEventHandler m_OnSubstatusInformationEventDelegate;

        public _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler m_OnPresenceUpDateResponceEventDelegate;

        public _ICygPresenceEvents_OnPresenceResponceEventEventHandler m_OnPresenceResponceEventDelegate;

        /// <summary>
        /// An int cookie that the constructor sets to zero; none of the sink's forwarding methods
        /// reads or changes it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards all six strings, in order, to the stored delegate, and returns without doing
        /// anything when no delegate is stored.
        /// </summary>
        public void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f)
        {
            // The null check is what lets the sink receive calls before any handler exists. For
            // example, with no subscriber, OnPresenceInformationEvent("x", ...) returns at once
            // instead of throwing NullReferenceException.
            if ((this.m_OnPresenceInformationEventDelegate != null))
            {
                // If the delegate is multicast, each combined handler runs in the order it was
                // combined, on the same thread the COM call arrived on.
                this.m_OnPresenceInformationEventDelegate(a, b, c, d, e, f);
                return;
            }
        }

        /// <summary>
        /// Passes the converted VARIANT value to the handler as it is, with no type check.
        /// </summary>
        public void OnSubstatusInformationEvent(object a)
        {
            if ((this.m_OnSubstatusInformationEventDelegate != null))
            {
                this.m_OnSubstatusInformationEventDelegate(a);
                return;
            }
        }

        /// <summary>
        /// Forwards two ints and two strings unchanged. As with the other methods, a null delegate
        /// makes the call a no-op.
        /// </summary>
        public void OnPresenceUpDateResponceEvent(int a, int b, string c, string d)
        {
            if ((this.m_OnPresenceUpDateResponceEventDelegate != null))
            {
                this.m_OnPresenceUpDateResponceEventDelegate(a, b, c, d);
                return;
            }
        }

        /// <summary>
        /// Worked case: with a handler h stored, OnPresenceResponceEvent(1, 2, 3) calls h(1, 2, 3);
        /// with the field null, it returns immediately.
        /// </summary>
        public void OnPresenceResponceEvent(int a, int b, int c)
        {
            if ((this.m_OnPresenceResponceEventDelegate != null))
            {
                this.m_OnPresenceResponceEventDelegate(a, b, c);
                return;
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. A new sink
        /// starts with no handlers and a cookie of zero, so every event it receives is ignored
        /// until a delegate field is set.
        /// </summary>
        internal _ICygPresenceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnPresenceInformationEventDelegate = null;
            this.m_OnSubstatusInformationEventDelegate = null;
            this.m_OnPresenceUpDateResponceEventDelegate = null;
            this.m_OnPresenceResponceEventDelegate = null;
        }
    }

	/// <summary>
	/// License source interface: four void dispatch methods, declared in the same way as the ACD
	/// and presence interfaces.
	/// </summary>
	[ComImport, Guid("3B7A8AD2-E2D4-4D53-A61C-FD81768B77AE"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygLicenseEvents
	{
		/// <summary>
		/// pWebAction is an object, so it arrives as a VARIANT; the two ints before it are passed
		/// as plain values.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseInfoEvent(int unknownRet, int unknownAct, object pWebAction);
		/// <summary>
		/// Takes four ints in the order unknownRet, LibNums, GoldNums, bpRet; the handler delegate
		/// keeps exactly this order.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivateEvent(int unknownRet, int LibNums, int GoldNums, int bpRet);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivateEvent(int unk1, int unk2, int unk3, int unk4);
		/// <summary>
		/// This is the only license event with no arguments, and its delegate below takes none
		/// either.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseForcedDeActivateEvent();
	}

	/// <summary>
	/// Event view for the license events, wired to its provider in the same way as the other _Event
	/// interfaces.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygLicenseEvents), typeof(_ICygLicenseEvents_EventProvider))]
	public interface _ICygLicenseEvents_Event
	{
		event _ICygLicenseEvents_OnLicenseInfoEventEventHandler OnLicenseInfoEvent;
		event _ICygLicenseEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent;
		event _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent;
		event _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler OnLicenseForcedDeActivateEvent;
	}

	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseInfoEventEventHandler(int unknownRet, int unknownAct, object pWebAction);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseActivateEventEventHandler(int unknownRet, int LibNums, int GoldNums, int bpRet);
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler(int unk1, int unk2, int unk3, int unk4);
	/// <summary>
	/// Takes no parameters, to match OnLicenseForcedDeActivateEvent on the source interface.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler();

	/// <summary>
	/// Data-conference source interface with thirteen void dispatch methods. The argN names give no
	/// meaning, so what each argument carries comes only from the server.
	/// </summary>
	[ComImport, Guid("309E18FA-524E-4D9D-8980-779E54C03903"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _ICygDataConferenceEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseActivate(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLicenseDeActivate(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnStart(int arg1);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInvite(string arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnInviteCancel(string arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReply(int arg1, string arg2, string arg3);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnReplyToInvite(int arg1);
		/// <summary>
		/// OnAddMember, OnEnd and OnEndRequest take no arguments and only signal that the event
		/// happened.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnAddMember();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEnd();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnLeave(string arg1, string arg2);
		/// <summary>
		/// Takes five object parameters, each marshaled as a VARIANT; a handler must check their
		/// runtime types before using them.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnMemberList(object arg1, object arg2, object arg3, object arg4, object arg5);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnEndRequest();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] void OnErrorInfo(int arg1, string arg2, string arg3);
	}

	/// <summary>
	/// Event view for the data-conference events, with one event for each of the thirteen source
	/// methods.
	/// </summary>
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_ICygDataConferenceEvents), typeof(_ICygDataConferenceEvents_EventProvider))]
	public interface _ICygDataConferenceEvents_Event
	{
		event _ICygDataConferenceEvents_OnLicenseActivateEventHandler OnLicenseActivate;
		event _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler OnLicenseDeActivate;
		event _ICygDataConferenceEvents_OnStartEventHandler OnStart;
		event _ICygDataConferenceEvents_OnInviteEventHandler OnInvite;
		event _ICygDataConferenceEvents_OnInviteCancelEventHandler OnInviteCancel;
		event _ICygDataConferenceEvents_OnReplyEventHandler OnReply;
		event _ICygDataConferenceEvents_OnReplyToInviteEventHandler OnReplyToInvite;
		event _ICygDataConferenceEvents_OnAddMemberEventHandler OnAddMember;
		event _ICygDataConferenceEvents_OnEndEventHandler OnEnd;
		event _ICygDataConferenceEvents_OnLeaveEventHandler OnLeave;
		event _ICygDataConferenceEvents_OnMemberListEventHandler OnMemberList;
		event _ICygDataConferenceEvents_OnEndRequestEventHandler OnEndRequest;
		event _ICygDataConferenceEvents_OnErrorInfoEventHandler OnErrorInfo;
	}

	/// <summary>
	/// Delegates for the data-conference events, each copying its source method's parameters in the
	/// same order.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseActivateEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnStartEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteEventHandler(string arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnInviteCancelEventHandler(string arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyEventHandler(int arg1, string arg2, string arg3);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnReplyToInviteEventHandler(int arg1);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnAddMemberEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndEventHandler();
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnLeaveEventHandler(string arg1, string arg2);
	/// <summary>
	/// Takes the same five objects as OnMemberList, passed unchanged.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnMemberListEventHandler(object arg1, object arg2, object arg3, object arg4, object arg5);
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnEndRequestEventHandler();
	/// <summary>
	/// Takes an int followed by two strings, matching OnErrorInfo on the source interface.
	/// </summary>
	[ComVisible(false)] public delegate void _ICygDataConferenceEvents_OnErrorInfoEventHandler(int arg1, string arg2, string arg3);
}
