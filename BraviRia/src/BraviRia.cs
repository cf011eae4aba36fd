/*
 * Bridges a COM connection-point event source to .NET delegates. The provider wraps an
 * IConnectionPointContainer and, on the first subscription to any of its events, looks up one
 * connection point by a fixed interface id. Each subscription creates its own sink helper, advises
 * it, keeps the returned cookie and fills only the delegate slot for that event, so that sink
 * forwards just that one event. Unsubscribing finds the helper by delegate equality and unadvises
 * its cookie. When no helpers remain, the connection point is released and the next subscription
 * starts over. All subscribe and unsubscribe work locks the provider instance.
 */
using System;
using System.Runtime.InteropServices;

namespace BraviRia
{
	/// <summary>
	/// ClassInterfaceType.None stops COM from generating a class interface, so COM callers reach
	/// this object only through the event interface it implements. FHidden keeps the type out of
	/// type-library browsing.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _ICygDataConferenceEvents_SinkHelper : _ICygDataConferenceEvents
	{
		/// <summary>
		/// There are thirteen delegate slots, one per event in the interface. Each add accessor of
		/// the provider fills one of them on a fresh helper, so on a helper made that way every
		/// other slot stays null.
		/// </summary>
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
    /// This holds the connection cookie returned by IConnectionPoint.Advise for this helper. The
    /// provider hands it back to Unadvise when the matching handler is removed, and it stays 0
    /// until the add accessor stores it.
    /// </summary>
    public int m_dwCookie;

		/// <summary>
		/// The constructor is internal, so helpers are created inside this assembly, as the
		/// provider's add accessors do. Every slot starts null and the cookie starts at 0, which
		/// are also the field defaults, so a new helper forwards nothing until one slot is
		/// assigned.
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

    #region _ICygDataConferenceEvents メンバ

    /// <summary>
    /// The COM source calls this on every sink advised on the connection point. The null check
    /// makes the shared connection work: helpers created for other events have this slot empty and
    /// return without doing anything.
    /// </summary>
    public void OnLicenseActivate(int arg1)
    {
      if (m_OnLicenseActivateDelegate != null)
      {
        m_OnLicenseActivateDelegate(arg1);
      }
    }

    /// <summary>
    /// The argument is passed through unchanged. A helper subscribed to a different event ignores
    /// the call.
    /// </summary>
    public void OnLicenseDeActivate(int arg1)
    {
      if (m_OnLicenseDeActivateDelegate != null)
      {
        m_OnLicenseDeActivateDelegate(arg1);
      }
    }

    public void OnStart(int arg1)
    {
      if (m_OnStartDelegate != null)
      {
        m_OnStartDelegate(arg1);
      }
    }

    /// <summary>
    /// The three strings arrive already marshaled from the COM call and go to the handler in the
    /// same order, with no checks on their values.
    /// </summary>
    public void OnInvite(string arg1, string arg2, string arg3)
    {
      if (m_OnInviteDelegate != null)
      {
        m_OnInviteDelegate(arg1, arg2, arg3);
      }
    }

    public void OnInviteCancel(string arg1, string arg2, string arg3)
    {
      if (m_OnInviteCancelDelegate != null)
      {
        m_OnInviteCancelDelegate(arg1, arg2, arg3);
      }
    }

    /// <summary>
    /// The integer and both strings are handed on exactly as received. Nothing here interprets the
    /// integer.
    /// </summary>
    public void OnReply(int arg1, string arg2, string arg3)
    {
      if (m_OnReplyDelegate != null)
      {
        m_OnReplyDelegate(arg1, arg2, arg3);
      }
    }

    public void OnReplyToInvite(int arg1)
    {
      if (m_OnReplyToInviteDelegate != null)
      {
        m_OnReplyToInviteDelegate(arg1);
      }
    }

    /// <summary>
    /// Events without arguments still go through the null check, so on a helper for another event
    /// this call does nothing.
    /// </summary>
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

    /// <summary>
    /// This follows the same pattern: both strings are forwarded in order, and only a helper whose
    /// leave slot is filled acts on them.
    /// </summary>
    public void OnLeave(string arg1, string arg2)
    {
      if (m_OnLeaveDelegate != null)
      {
        m_OnLeaveDelegate(arg1, arg2);
      }
    }

    /// <summary>
    /// The five object arguments are handed on as they come from the COM call, without inspection
    /// or conversion. Making sense of their contents is left to the handler.
    /// </summary>
    public void OnMemberList(object arg1, object arg2, object arg3, object arg4, object arg5)
    {
      if (m_OnMemberListDelegate != null)
      {
        m_OnMemberListDelegate(arg1, arg2, arg3, arg4, arg5);
      }
    }

    public void OnEndRequest()
    {
      if (m_OnEndRequestDelegate != null)
      {
        m_OnEndRequestDelegate();
      }
    }

    /// <summary>
    /// A handler exception is not caught here. It propagates out of this sink method back into the
    /// COM call that raised the event.
    /// </summary>
    public void OnErrorInfo(int arg1, string arg2, string arg3)
    {
      if (m_OnErrorInfoDelegate != null)
      {
        m_OnErrorInfoDelegate(arg1, arg2, arg3);
      }
    }

    #endregion
  }

	sealed partial class _ICygDataConferenceEvents_EventProvider : _ICygDataConferenceEvents_Event, IDisposable
	{
		/// <summary>
		/// This is the source object given to the constructor, which Init asks for the connection
		/// point. Unlike the connection point, it is kept for the provider's whole lifetime.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// These are the sink helpers currently advised, in subscription order, shared by all
		/// events. The list is null before the first add and again after the last remove, which is
		/// why the remove accessors check it before looping.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// This is the connection point that every sink is advised on, and null means not
		/// connected. Each add accessor calls Init when it sees null, and the remove that drops the
		/// last helper releases it and sets it back to null.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Init looks up the connection point for the event interface and starts an empty helper
		/// list. It runs only from add accessors, inside the lock, and only while m_ConnectionPoint
		/// is null. At that point the list is also null, so no list holding helpers is ever
		/// replaced.
		/// </summary>
		void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			// This is the interface id of the outgoing event interface, given as sixteen bytes in
			// Guid byte-array order. It has to identify the interface the sink helpers implement.
			System.Guid g = new Guid((new byte[]
		     {
		      0xfa, 0x18, 0x9e, 0x30, 0x4e, 0x52, 0x9d, 0x4d, 0x89, 0x80, 0x77, 0x9e, 0x54, 0xc0, 0x39, 0x3
		     }));

			// The connection point is stored only after the lookup returns, and the list is
			// created after that. If the lookup throws, both fields stay null, the exception
			// leaves the add accessor, and the next add tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
			m_ConnectionPoint = pCP;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

    /// <summary>
    /// Every event declared in this class uses the same add/remove scheme and differs only in which
    /// helper slot it fills and compares. This first one is described in full.
    /// </summary>
    public event _ICygDataConferenceEvents_OnLicenseActivateEventHandler OnLicenseActivate
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        // This is a lazy connect: the first subscription, or the first one after all handlers were
        // removed, performs the lookup.
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        // A fresh helper is made for every subscription, even for a handler already added. Adding
        // the same delegate twice advises two sinks, so the handler runs twice per event and must
        // be removed twice.
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        // Advise comes first so the cookie exists before the helper is recorded. If Advise throws,
        // the helper never reaches the list, and the finally block still releases the lock. Until
        // the slot is assigned two lines later, this sink's slot is null, so a call reaching it in
        // between does nothing.
        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnLicenseActivateDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        // Exit sits in finally to pair with Enter, so an exception from Init, Advise or the list
        // still leaves the provider unlocked.
        System.Threading.Monitor.Exit(this);
      }
    }


    // The remove accessor detaches one subscription whose slot holds a delegate equal to value.
    // Delegate equality compares target and method, so a new delegate built from the same method
    // and object still matches.
    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        // A null list means nothing is subscribed, so removing does nothing. A value that matches
        // no helper is also ignored without error.
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            // Only this event's slot is compared, so helpers advised for other events are skipped
            // even when they hold the same method.
            if (sinkHelper.m_OnLicenseActivateDelegate != null && sinkHelper.m_OnLicenseActivateDelegate.Equals(value) == true)
            {
              // The loop stops at the first match, so each call removes one of several identical
              // subscriptions. Breaking right after RemoveAt also means the shifted indices and
              // the now stale count are never used.
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // count was read before RemoveAt, so 1 here means the list is now empty. Example:
              // removing A from [A] sees count 1, so the connection point is released and both
              // fields reset. Removing B from [A, B] sees count 2, and A stays advised.
              if (count == 1)
              {
                // ReleaseComObject drops the runtime wrapper's reference to the connection point
                // now rather than waiting for garbage collection.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// This uses the same scheme as OnLicenseActivate with the m_OnLicenseDeActivateDelegate slot.
    /// Subscriptions to different events share one connection point and one helper list.
    /// </summary>
    public event _ICygDataConferenceEvents_OnLicenseDeActivateEventHandler OnLicenseDeActivate
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        // Each Advise yields a cookie kept on its own helper. That is what lets one handler be
        // detached without touching the others.
        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnLicenseDeActivateDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnLicenseDeActivateDelegate != null && sinkHelper.m_OnLicenseDeActivateDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              // Unadvise runs after the helper has left the list, using the cookie stored when it
              // was added.
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnStart subscriptions follow the same scheme and fill m_OnStartDelegate.
    /// </summary>
    public event _ICygDataConferenceEvents_OnStartEventHandler OnStart
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          // Init can run here even after handlers for other events were used, because it runs
          // whenever the last helper of any kind has been removed.
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnStartDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnStartDelegate != null && sinkHelper.m_OnStartDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // The count covers helpers for every event. A single remaining helper for some other
              // event keeps the connection open, and release happens only when the total drops to
              // zero.
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnInvite follows the same scheme with m_OnInviteDelegate. Its handler receives the three
    /// strings the sink forwards.
    /// </summary>
    public event _ICygDataConferenceEvents_OnInviteEventHandler OnInvite
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnInviteDelegate = value;
        // The list keeps a reference to the helper so the remove accessor can find it again by its
        // slot.
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            // Matching uses Equals on the stored delegate, not reference identity, so an equal
            // delegate instance passed to remove finds the helper.
            if (sinkHelper.m_OnInviteDelegate != null && sinkHelper.m_OnInviteDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnInviteCancel follows the same scheme with m_OnInviteCancelDelegate.
    /// </summary>
    public event _ICygDataConferenceEvents_OnInviteCancelEventHandler OnInviteCancel
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnInviteCancelDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            // Removing a null handler matches no helper, since the slot must be non-null and also
            // equal to value.
            if (sinkHelper.m_OnInviteCancelDelegate != null && sinkHelper.m_OnInviteCancelDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnReply follows the same scheme with m_OnReplyDelegate, forwarding one integer and two
    /// strings.
    /// </summary>
    public event _ICygDataConferenceEvents_OnReplyEventHandler OnReply
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        // The out parameter receives the cookie. The local 0 is only an initial value and is
        // replaced by Advise.
        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnReplyDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnReplyDelegate != null && sinkHelper.m_OnReplyDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // With three helpers, for example, removing any one sees count 3, so the other two
              // stay advised on the same connection point.
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnReplyToInvite follows the same scheme with m_OnReplyToInviteDelegate.
    /// </summary>
    public event _ICygDataConferenceEvents_OnReplyToInviteEventHandler OnReplyToInvite
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnReplyToInviteDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnReplyToInviteDelegate != null && sinkHelper.m_OnReplyToInviteDelegate.Equals(value) == true)
            {
              // The helper comes out of the list before Unadvise. If Unadvise throws, the helper
              // is already gone from the list and the lock is still released by finally.
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnAddMember follows the same scheme with m_OnAddMemberDelegate. The handler takes no
    /// arguments.
    /// </summary>
    public event _ICygDataConferenceEvents_OnAddMemberEventHandler OnAddMember
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnAddMemberDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnAddMemberDelegate != null && sinkHelper.m_OnAddMemberDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // If this was the only helper, the provider returns to its constructed state apart
              // from the container, ready for a later add to reconnect.
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnEnd follows the same scheme with m_OnEndDelegate. The handler takes no arguments.
    /// </summary>
    public event _ICygDataConferenceEvents_OnEndEventHandler OnEnd
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnEndDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnEndDelegate != null && sinkHelper.m_OnEndDelegate.Equals(value) == true)
            {
              // The position of the removed helper does not matter. Removing from the middle of
              // the list keeps the order of the rest.
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnLeave follows the same scheme with m_OnLeaveDelegate, forwarding two strings.
    /// </summary>
    public event _ICygDataConferenceEvents_OnLeaveEventHandler OnLeave
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        // All adds share the lock on this provider, so a connect from Init and the first Advise
        // never interleave with another thread's remove.
        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnLeaveDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnLeaveDelegate != null && sinkHelper.m_OnLeaveDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnMemberList follows the same scheme with m_OnMemberListDelegate. Its handler receives five
    /// untyped objects straight from the sink.
    /// </summary>
    public event _ICygDataConferenceEvents_OnMemberListEventHandler OnMemberList
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnMemberListDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnMemberListDelegate != null && sinkHelper.m_OnMemberListDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnEndRequest follows the same scheme with m_OnEndRequestDelegate. The handler takes no
    /// arguments.
    /// </summary>
    public event _ICygDataConferenceEvents_OnEndRequestEventHandler OnEndRequest
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnEndRequestDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnEndRequestDelegate != null && sinkHelper.m_OnEndRequestDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // Releasing the connection point here also nulls the list, which makes any later
              // remove on this provider a no-op until something is added again.
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// OnErrorInfo follows the same scheme with m_OnErrorInfoDelegate, forwarding an integer and
    /// two strings.
    /// </summary>
    public event _ICygDataConferenceEvents_OnErrorInfoEventHandler OnErrorInfo
    {
    add
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_ConnectionPoint == null)
        {
          Init();
        }
        _ICygDataConferenceEvents_SinkHelper sinkHelper = new _ICygDataConferenceEvents_SinkHelper();
        int cookie = 0;

        m_ConnectionPoint.Advise(sinkHelper, out cookie);
        sinkHelper.m_dwCookie = cookie;
        sinkHelper.m_OnErrorInfoDelegate = value;
        m_aEventSinkHelpers.Add(sinkHelper);
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }


    remove
    {
      // Monitor can lock based upon an object instance only.

      System.Threading.Monitor.Enter(this);

      try
      {
        if (m_aEventSinkHelpers != null)
        {
          int count = m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            _ICygDataConferenceEvents_SinkHelper sinkHelper = (_ICygDataConferenceEvents_SinkHelper)m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnErrorInfoDelegate != null && sinkHelper.m_OnErrorInfoDelegate.Equals(value) == true)
            {
              m_aEventSinkHelpers.RemoveAt(i);
              m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // This is the last event's copy of the teardown rule: the connection point is
              // released only when this removal empties the shared list.
              if (count == 1)
              {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
      }
      finally
      {
        System.Threading.Monitor.Exit(this);
      }
    }
    }

    /// <summary>
    /// The constructor only stores the container. The cast throws InvalidCastException if container
    /// does not implement IConnectionPointContainer, and no connection is made until a handler is
    /// added.
    /// </summary>
    public _ICygDataConferenceEvents_EventProvider(Object container)
    {
      m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose()
    {
      // This looks up a non-public instance method named Finalize on the runtime type through
      // reflection and invokes it now. The next line then tells the garbage collector not to run
      // the finalizer again later.
      GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
      GC.SuppressFinalize(this);
    }
  }
}
