/*
 * Bridges events raised by a COM object to .NET delegates through the standard connection-point
 * protocol. The event provider holds the source's connection point container. On the first
 * subscription it looks up one connection point and starts a list of sink objects. Each added
 * handler gets its own new sink, registered with Advise, whose cookie is kept for Unadvise when
 * the handler is removed. The COM source calls the sink's interface methods, and each sink
 * forwards only to the delegate stored in its matching field. Removing the last sink releases the
 * connection point and clears the list, so a later add starts again from the lookup.
 */
namespace BraraRix
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ClassInterfaceType.None stops an automatic class interface from being generated, so COM sees
    /// the sink only through the event interface it implements; FHidden marks the type as hidden in
    /// type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICygVideoEvents_SinkHelper : _ICygVideoEvents
    {
        /// <summary>
        /// There is one delegate field per event method. The provider sets exactly one of them on
        /// each sink it creates, so on any given sink the other fields stay null and their methods
        /// do nothing.
        /// </summary>
        public _ICygVideoEvents_OnEndVideoSessionEventHandler m_OnEndVideoSessionDelegate;
        public _ICygVideoEvents_OnStartVideoSessionRequestEventHandler m_OnStartVideoSessionRequestDelegate;
        public _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler m_OnStartVideoSessionAnswerDelegate;
        public _ICygVideoEvents_OnErrorVideoEventHandler m_OnErrorVideoDelegate;
        public _ICygVideoEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;
        public _ICygVideoEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;
        public _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler m_OnUpdateIndirectVideoMemberListDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise to disconnect exactly this sink, so it must not change after registration.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Being internal, only code in this assembly can create sinks. Every field starts cleared,
        /// and the provider fills in the cookie and one delegate only after Advise has returned.
        /// </summary>
        internal _ICygVideoEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnEndVideoSessionDelegate = null;
            m_OnStartVideoSessionRequestDelegate = null;
            m_OnStartVideoSessionAnswerDelegate = null;
            m_OnErrorVideoDelegate = null;
            m_OnLicenseActivateEventDelegate = null;
            m_OnLicenseDeActivateEventDelegate = null;
            m_OnUpdateIndirectVideoMemberListDelegate = null;
        }

        /// <summary>
        /// The source may call any method of the interface on any advised sink. This null test
        /// skips sinks created for another event, and it also drops calls that arrive between
        /// Advise and the moment the provider stores the delegate.
        /// </summary>
        public void OnEndVideoSession(string sessionName)
        {
            if (m_OnEndVideoSessionDelegate != null)
            {
                m_OnEndVideoSessionDelegate(sessionName);
            }
        }

        /// <summary>
        /// Forwards all five arguments unchanged and in the same order; the port and address are
        /// not validated here.
        /// </summary>
        public void OnStartVideoSessionRequest(string sessionName, string ID, int port, string ipaddress, string userName)
        {
            if (m_OnStartVideoSessionRequestDelegate != null)
            {
                m_OnStartVideoSessionRequestDelegate(sessionName, ID, port, ipaddress, userName);
            }
        }

        /// <summary>
        /// The state and port reach the delegate as raw integers, so their meaning is left to the
        /// handler.
        /// </summary>
        public void OnStartVideoSessionAnswer(string sessionName, int state, int port)
        {
            if (m_OnStartVideoSessionAnswerDelegate != null)
            {
                m_OnStartVideoSessionAnswerDelegate(sessionName, state, port);
            }
        }

        /// <summary>
        /// Passes errorCode, errorMsg and port through untouched. An exception thrown by the
        /// delegate leaves this method and reaches the COM caller, where interop turns it into a
        /// failing HRESULT.
        /// </summary>
        public void OnErrorVideo(int errorCode, string errorMsg, int port)
        {
            if (m_OnErrorVideoDelegate != null)
            {
                m_OnErrorVideoDelegate(errorCode, errorMsg, port);
            }
        }

        /// <summary>
        /// This method belongs to the video event interface, even though the collaboration sink
        /// below has one with the same name. Only video sinks created through
        /// OnLicenseActivateEvent have this delegate set.
        /// </summary>
        public void OnLicenseActivateEvent(int result)
        {
            if (m_OnLicenseActivateEventDelegate != null)
            {
                m_OnLicenseActivateEventDelegate(result);
            }
        }

        /// <summary>
        /// Forwards the deactivation result as an integer with no interpretation.
        /// </summary>
        public void OnLicenseDeActivateEvent(int result)
        {
            if (m_OnLicenseDeActivateEventDelegate != null)
            {
                m_OnLicenseDeActivateEventDelegate(result);
            }
        }

        /// <summary>
        /// Seven arguments are forwarded by position. memberCount is passed alongside memberList
        /// without any check that the two agree.
        /// </summary>
        public void OnUpdateIndirectVideoMemberList(int sessionValue, string mainSessionName, string myPreSessionName, int memberCount, string memberList, string availableP2PVideoPortlist, int repairCount)
        {
            if (m_OnUpdateIndirectVideoMemberListDelegate != null)
            {
                m_OnUpdateIndirectVideoMemberListDelegate(sessionValue, mainSessionName, myPreSessionName, memberCount, memberList, availableP2PVideoPortlist, repairCount);
            }
        }
    }

    internal sealed partial class _ICygVideoEvents_EventProvider : _ICygVideoEvents_Event, System.IDisposable
    {
        /// <summary>
        /// The source object seen as a connection point container. It is set once in the
        /// constructor and used only by Init to look up the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sinks currently advised, in subscription order. It is null before the first add and
        /// again after the removal that empties it, which is how remove tells that nothing is
        /// subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point for the event interface. Null means it has not been looked up yet or
        /// has already been released, and every add accessor treats that as the signal to call
        /// Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast runs here, so an object that does not implement IConnectionPointContainer fails
        /// at construction with InvalidCastException. Nothing is connected until the first handler
        /// is added.
        /// </summary>
        public _ICygVideoEvents_EventProvider(object connectionPoint)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)connectionPoint;
        }

        /// <summary>
        /// Runs this object's finalization logic directly, then stops the garbage collector from
        /// calling the finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            // Finalize is protected on object, which is why the reflection lookup uses NonPublic.
            // MethodInfo.Invoke dispatches virtually, so an override on this type is the one that
            // runs.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Lazy setup, called from the add accessors inside the lock whenever m_ConnectionPoint is
        /// null. It replaces the sink list with a new empty one, so it must run only when no sinks
        /// are advised.
        /// </summary>
        private void Init()
        {
            IConnectionPoint cp = null;
            // Interface identifier passed to FindConnectionPoint to choose which of the
            // container's connection points to use.
            System.Guid guid = new System.Guid(new byte[] { 0xad, 0xec, 0x5c, 0xc5, 0x2c, 0x7d, 0xf4, 0x4e, 0x8e, 0x0a, 0xcf, 0x63, 0x07, 0x00, 0x31, 0x8a });
            // The ComTypes signature returns void, so a failing HRESULT surfaces as an exception.
            // The fields below are then left unchanged, m_ConnectionPoint stays null, and the next
            // add tries the lookup again.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cp);
            m_ConnectionPoint = cp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each subscription gets its own sink and its own Advise registration; delegates are never
        /// combined. Adding the same handler twice creates two sinks, and each remove call undoes
        /// only one of them.
        /// </summary>
        public event _ICygVideoEvents_OnEndVideoSessionEventHandler OnEndVideoSession
        {
        add
        {
            // Every accessor of every event locks this same provider instance, so concurrent adds
            // and removes see a consistent connection point and list.
            lock (this)
            {
                // Reached on the first subscription, or on the first one after the last sink was
                // removed. Init fetches the connection point and a fresh list.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // A new sink for this handler alone; all its fields are null except the one set
                // below.
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                // Advise hands the sink to the COM source and returns the cookie. If it throws,
                // the sink is never added to the list, so the provider's state stays as it was.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only this one delegate field is set, so this sink forwards OnEndVideoSession
                // calls and ignores all others.
                sinkHelper.m_OnEndVideoSessionDelegate = value;
                // Recording the sink lets remove find it by its delegate and recover its cookie.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // Removes the first sink whose OnEndVideoSession delegate equals value. Delegate Equals
        // compares target and method, so a newly created delegate for the same method on the same
        // object matches. An unknown handler, or a call when nothing is subscribed, does nothing.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is read before any removal. RemoveAt inside the loop causes no
                    // index trouble because the loop breaks right after it.
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnEndVideoSessionDelegate != null) && (helper.m_OnEndVideoSessionDelegate.Equals(value)))
                        {
                            // The sink leaves the list before Unadvise is called, so the list no
                            // longer holds it once Unadvise runs.
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            // Unadvise with the stored cookie tells the source to stop calling
                            // this sink.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // helperCount is the count from before the removal, so 1 means the
                            // list is now empty. For example, after two adds the first remove sees
                            // 2 and keeps the connection; the second remove sees 1 and tears it
                            // down.
                            if (helperCount == 1)
                            {
                                // Releases the runtime callable wrapper's reference to the
                                // connection point. Both fields are then cleared so the next add
                                // runs Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only one sink is removed per call, even when several sinks hold the
                            // same delegate.
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Follows the same pattern as OnEndVideoSession, sharing the connection point and the sink
        /// list with every other event of this provider.
        /// </summary>
        public event _ICygVideoEvents_OnStartVideoSessionRequestEventHandler OnStartVideoSessionRequest
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Sinks added here forward only OnStartVideoSessionRequest calls.
                sinkHelper.m_OnStartVideoSessionRequestDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // Only sinks whose request delegate is set can match; sinks for other events have it null
        // and fail the null test.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnStartVideoSessionRequestDelegate != null) && (helper.m_OnStartVideoSessionRequestDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The sink list is shared by all events, so this count covers
                            // subscriptions of every kind. The connection point is released only
                            // when the last subscription of any event goes away.
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Registers sinks whose only non-null field is the session-answer delegate.
        /// </summary>
        public event _ICygVideoEvents_OnStartVideoSessionAnswerEventHandler OnStartVideoSessionAnswer
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Storing the delegate after Advise means an answer that arrives in between
                // reaches a sink with a null field and is dropped.
                sinkHelper.m_OnStartVideoSessionAnswerDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // Removing an answer handler can also release the shared connection point, if its sink was
        // the last one in the list.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnStartVideoSessionAnswerDelegate != null) && (helper.m_OnStartVideoSessionAnswerDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// With one sink per handler, a handler added k times runs k times for each error the
        /// source reports.
        /// </summary>
        public event _ICygVideoEvents_OnErrorVideoEventHandler OnErrorVideo
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only the error delegate is set on this sink.
                sinkHelper.m_OnErrorVideoDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // A linear search: with n sinks advised, a removal performs up to n delegate comparisons.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnErrorVideoDelegate != null) && (helper.m_OnErrorVideoDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// License activation subscription on the video interface. It is kept apart from the
        /// collaboration sink's event of the same name.
        /// </summary>
        public event _ICygVideoEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only the activation delegate is set here; the deactivation field of this sink
                // stays null.
                sinkHelper.m_OnLicenseActivateEventDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // The match is on the activation delegate only, so a handler added under the deactivation
        // event is not found here.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnLicenseActivateEventDelegate != null) && (helper.m_OnLicenseActivateEventDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// License deactivation subscription, using the same sink-per-handler scheme.
        /// </summary>
        public event _ICygVideoEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnLicenseDeActivateEventDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        // Removal mirrors the activation event, with its own delegate field.
        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnLicenseDeActivateEventDelegate != null) && (helper.m_OnLicenseDeActivateEventDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Member-list subscription; add and remove behave as described for OnEndVideoSession.
        /// </summary>
        public event _ICygVideoEvents_OnUpdateIndirectVideoMemberListEventHandler OnUpdateIndirectVideoMemberList
        {
        add
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ICygVideoEvents_SinkHelper sinkHelper = new _ICygVideoEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // The sink forwards all seven member-list arguments to this delegate when the
                // source calls it.
                sinkHelper.m_OnUpdateIndirectVideoMemberListDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }


        remove
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int helperCount = this.m_aEventSinkHelpers.Count;
                    for (int helperIndex = 0; helperIndex < helperCount; helperIndex++)
                    {
                        _ICygVideoEvents_SinkHelper helper = (_ICygVideoEvents_SinkHelper)this.m_aEventSinkHelpers[helperIndex];
                        if ((helper.m_OnUpdateIndirectVideoMemberListDelegate != null) && (helper.m_OnUpdateIndirectVideoMemberListDelegate.Equals(value)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As in every remove accessor, the teardown depends on the whole
                            // shared list, not only on sinks for this event.
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }
    }

    /// <summary>
    /// Sink for the collaboration event interface. It has the same COM attributes and forwarding
    /// rule as the video sink: each method calls its delegate only when that delegate is set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICygLcsCollaboEvents_SinkHelper : _ICygLcsCollaboEvents
    {
        /// <summary>
        /// Fourteen delegate fields, one per interface method; the code that creates a sink decides
        /// which of them to fill.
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
        /// Holds the Advise cookie for this sink, as on the video sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Starts with cookie 0 and every delegate null, so a sink advised before any field is set
        /// ignores every call.
        /// </summary>
        internal _ICygLcsCollaboEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnSelectOfficeSmartTagInfoDelegate = null;
            m_OnLcsSigninStatusChangeDelegate = null;
            m_OnUpdateLcsPresenceDelegate = null;
            m_OnDeleteLcsPresenceBuddyDelegate = null;
            m_OnLcsPresenceWatcherOfferDelegate = null;
            m_OnUpdateLcsPresenceWatcherDelegate = null;
            m_OnDeleteLcsPresenceWatcherDelegate = null;
            m_OnUpdateSessionConnectStatusChangeDelegate = null;
            m_OnInviteForAppShareOrWhiteBoardDelegate = null;
            m_OnErrorInfoDelegate = null;
            m_OnReceiveMessageDelegate = null;
            m_OnUpdateMemberDelegate = null;
            m_OnLicenseActivateEventDelegate = null;
            m_OnLicenseDeActivateEventDelegate = null;
        }

        /// <summary>
        /// Forwards deviceid unchanged.
        /// </summary>
        public void OnSelectOfficeSmartTagInfo(string deviceid)
        {
            if (m_OnSelectOfficeSmartTagInfoDelegate != null)
            {
                m_OnSelectOfficeSmartTagInfoDelegate(deviceid);
            }
        }

        /// <summary>
        /// iSignedIn is passed on as an int; it is not turned into a boolean here.
        /// </summary>
        public void OnLcsSigninStatusChange(int iSignedIn)
        {
            if (m_OnLcsSigninStatusChangeDelegate != null)
            {
                m_OnLcsSigninStatusChangeDelegate(iSignedIn);
            }
        }

        /// <summary>
        /// userName, statusContinuity and statusType reach the delegate in the same order they
        /// arrive.
        /// </summary>
        public void OnUpdateLcsPresence(string userName, string statusContinuity, int statusType)
        {
            if (m_OnUpdateLcsPresenceDelegate != null)
            {
                m_OnUpdateLcsPresenceDelegate(userName, statusContinuity, statusType);
            }
        }

        /// <summary>
        /// Forwards only the user name of the removed buddy.
        /// </summary>
        public void OnDeleteLcsPresenceBuddy(string userName)
        {
            if (m_OnDeleteLcsPresenceBuddyDelegate != null)
            {
                m_OnDeleteLcsPresenceBuddyDelegate(userName);
            }
        }

        /// <summary>
        /// Passes both the user name and the display name through unchanged.
        /// </summary>
        public void OnLcsPresenceWatcherOffer(string userName, string displayName)
        {
            if (m_OnLcsPresenceWatcherOfferDelegate != null)
            {
                m_OnLcsPresenceWatcherOfferDelegate(userName, displayName);
            }
        }

        /// <summary>
        /// watcherAccess stays a raw integer; the handler interprets it.
        /// </summary>
        public void OnUpdateLcsPresenceWatcher(string userName, int watcherAccess)
        {
            if (m_OnUpdateLcsPresenceWatcherDelegate != null)
            {
                m_OnUpdateLcsPresenceWatcherDelegate(userName, watcherAccess);
            }
        }

        /// <summary>
        /// Same null-guarded forwarding with a single argument.
        /// </summary>
        public void OnDeleteLcsPresenceWatcher(string userName)
        {
            if (m_OnDeleteLcsPresenceWatcherDelegate != null)
            {
                m_OnDeleteLcsPresenceWatcherDelegate(userName);
            }
        }

        /// <summary>
        /// deviceId, type and iFlag are passed through in order, and their values are interpreted
        /// by the delegate.
        /// </summary>
        public void OnUpdateSessionConnectStatusChange(int deviceId, int type, int iFlag)
        {
            if (m_OnUpdateSessionConnectStatusChangeDelegate != null)
            {
                m_OnUpdateSessionConnectStatusChangeDelegate(deviceId, type, iFlag);
            }
        }

        /// <summary>
        /// Forwards all five invitation arguments, including the two strings, without inspecting
        /// them.
        /// </summary>
        public void OnInviteForAppShareOrWhiteBoard(int deviceId, int applicationType, int mediaFlag, string contextMessage, string applicationName)
        {
            if (m_OnInviteForAppShareOrWhiteBoardDelegate != null)
            {
                m_OnInviteForAppShareOrWhiteBoardDelegate(deviceId, applicationType, mediaFlag, contextMessage, applicationName);
            }
        }

        /// <summary>
        /// Both integers are handed on as received.
        /// </summary>
        public void OnErrorInfo(int deviceId, int iErrorCode)
        {
            if (m_OnErrorInfoDelegate != null)
            {
                m_OnErrorInfoDelegate(deviceId, iErrorCode);
            }
        }

        /// <summary>
        /// date arrives as a string and is passed on without parsing.
        /// </summary>
        public void OnReceiveMessage(int deviceId, string date, string from, string msg)
        {
            if (m_OnReceiveMessageDelegate != null)
            {
                m_OnReceiveMessageDelegate(deviceId, date, from, msg);
            }
        }

        /// <summary>
        /// state is forwarded as a raw integer alongside the member's ID and name.
        /// </summary>
        public void OnUpdateMember(int deviceId, string memberId, string memberName, int state)
        {
            if (m_OnUpdateMemberDelegate != null)
            {
                m_OnUpdateMemberDelegate(deviceId, memberId, memberName, state);
            }
        }

        /// <summary>
        /// Collaboration-interface version of the license activation callback, with the same null
        /// guard.
        /// </summary>
        public void OnLicenseActivateEvent(int result)
        {
            if (m_OnLicenseActivateEventDelegate != null)
            {
                m_OnLicenseActivateEventDelegate(result);
            }
        }

        /// <summary>
        /// The last forwarding method; like every other one, it does nothing when its delegate is
        /// unset.
        /// </summary>
        public void OnLicenseDeActivateEvent(int result)
        {
            if (m_OnLicenseDeActivateEventDelegate != null)
            {
                m_OnLicenseDeActivateEventDelegate(result);
            }
        }
    }
}
