namespace BraviRia
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM callers reach this sink
    /// only through the _ICygLicenseEvents interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygLicenseEvents_SinkHelper : object, _ICygLicenseEvents
    {
        public _ICygLicenseEvents_OnLicenseInfoEventEventHandler m_OnLicenseInfoEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler m_OnLicenseForcedDeActivateEventDelegate;
        
        /// <summary>
        /// Cookie returned by Advise; Unadvise needs this exact value to disconnect this sink and
        /// no other.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the COM source. The null check lets sinks that belong to the other three
        /// events receive this call without effect.
        /// </summary>
        public void OnLicenseInfoEvent(int unknownRet, int unknownAct, object pWebAction)
        {
            if ((this.m_OnLicenseInfoEventDelegate != null))
            {
                this.m_OnLicenseInfoEventDelegate(unknownRet, unknownAct, pWebAction);
            }
        }
        
        public void OnLicenseActivateEvent(int unknownRet, int LibNums, int GoldNums, int bpRet)
        {
            if ((this.m_OnLicenseActivateEventDelegate != null))
            {
                this.m_OnLicenseActivateEventDelegate(unknownRet, LibNums, GoldNums, bpRet);
            }
        }
        
        public void OnLicenseDeActivateEvent(int unk1, int unk2, int unk3, int unk4)
        {
            if ((this.m_OnLicenseDeActivateEventDelegate != null))
            {
                this.m_OnLicenseDeActivateEventDelegate(unk1, unk2, unk3, unk4);
            }
        }
        
        /// <summary>
        /// This event carries no arguments, so the forwarded handler learns only that the event
        /// fired.
        /// </summary>
        public void OnLicenseForcedDeActivateEvent()
        {
            if ((this.m_OnLicenseForcedDeActivateEventDelegate != null))
            {
                this.m_OnLicenseForcedDeActivateEventDelegate();
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Every slot starts null, and the
        /// provider fills exactly one of them after Advise returns.
        /// </summary>
        internal _ICygLicenseEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnLicenseInfoEventDelegate = null;
            this.m_OnLicenseActivateEventDelegate = null;
            this.m_OnLicenseDeActivateEventDelegate = null;
            this.m_OnLicenseForcedDeActivateEventDelegate = null;
        }
    }
    
    internal sealed partial class _ICygLicenseEvents_EventProvider : object, _ICygLicenseEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Source object cast in the constructor; Init asks it for the connection point of the
        /// event interface identified below.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sinks for all four events share this one list and the single connection point below. The
        /// list is null until the first add and is set back to null when the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Doubles as the connected flag: every add calls Init while it is null, and the last
        /// remove releases it and clears it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Identifies the outgoing event interface; FindConnectionPoint looks the connection
            // point up by this value.
            System.Guid eventsGuid = new System.Guid(new byte[] {210, 138, 122, 59, 212, 226, 83, 77, 166, 28, 253, 129, 118, 139, 119, 174});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out pCP);
            this.m_ConnectionPoint = pCP;
            // A fresh list is started here because Init runs only while m_ConnectionPoint is null,
            // which is also when the list was cleared or never created.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public event _ICygLicenseEvents_OnLicenseInfoEventEventHandler OnLicenseInfoEvent
        {
        add
        {
            // Locking this instance serializes adds and removes across all four events, since they
            // share the list and the connection point.
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICygLicenseEvents_SinkHelper eventSinkHelper = new _ICygLicenseEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the sink is listed, so if Advise throws, the sink is dropped
                // and the list stays unchanged.
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // A null value still gets an advised sink; that sink simply forwards nothing.
                eventSinkHelper.m_OnLicenseInfoEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        
        remove
        {
            lock (this)
            {
                // A remove before any add, or after the last sink was removed, finds null and does
                // nothing.
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                // count is the size before removal, so count == 1 below means the list is about to
                // become empty. Example: with handlers A and B added, removing A sees count 2 and
                // keeps the connection; removing B then sees count 1 and releases it.
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ICygLicenseEvents_SinkHelper eventSinkHelper = ((_ICygLicenseEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    // Delegate Equals matches the same target and method, so if one handler was
                    // added twice, one remove detaches only the first matching sink.
                    if (((eventSinkHelper.m_OnLicenseInfoEventDelegate != null) 
                                && eventSinkHelper.m_OnLicenseInfoEventDelegate.Equals(value)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        // Unadvise with the stored cookie stops the source from calling this sink.
                        this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count == 1))
                        {
                            // Drops the runtime wrapper's reference to the connection point; the
                            // next add looks it up again through Init.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        // Breaking right after RemoveAt keeps the loop from reading entries whose
                        // indexes shifted after the removal.
                        break;
                    }
                }
            }
        }
        }
        
        /// <summary>
        /// Same add and remove pattern as OnLicenseInfoEvent; only the delegate slot that is set
        /// and compared differs.
        /// </summary>
        public event _ICygLicenseEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
        {
        add
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICygLicenseEvents_SinkHelper eventSinkHelper = new _ICygLicenseEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // The activate slot is the only one this sink fills, so it ignores info,
                // deactivate and forced-deactivate calls.
                eventSinkHelper.m_OnLicenseActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        
        remove
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ICygLicenseEvents_SinkHelper eventSinkHelper = ((_ICygLicenseEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    // Only sinks created by this event's add have this slot set, so handlers of
                    // the other events are never matched here.
                    if (((eventSinkHelper.m_OnLicenseActivateEventDelegate != null) 
                                && eventSinkHelper.m_OnLicenseActivateEventDelegate.Equals(value)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        // If this was the last sink of any event, the shared connection is torn
                        // down, even though it was reached through this event.
                        if ((count == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        }
        
        /// <summary>
        /// Same pattern again, keyed on the deactivate slot.
        /// </summary>
        public event _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
        {
        add
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICygLicenseEvents_SinkHelper eventSinkHelper = new _ICygLicenseEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnLicenseDeActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        
        remove
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ICygLicenseEvents_SinkHelper eventSinkHelper = ((_ICygLicenseEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    // Matching by slot means a handler added to another event with the same
                    // delegate is left attached.
                    if (((eventSinkHelper.m_OnLicenseDeActivateEventDelegate != null) 
                                && eventSinkHelper.m_OnLicenseDeActivateEventDelegate.Equals(value)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        }
        
        /// <summary>
        /// Same pattern for the parameterless event.
        /// </summary>
        public event _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler OnLicenseForcedDeActivateEvent
        {
        add
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICygLicenseEvents_SinkHelper eventSinkHelper = new _ICygLicenseEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnLicenseForcedDeActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        
        remove
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ICygLicenseEvents_SinkHelper eventSinkHelper = ((_ICygLicenseEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((eventSinkHelper.m_OnLicenseForcedDeActivateEventDelegate != null) 
                                && eventSinkHelper.m_OnLicenseForcedDeActivateEventDelegate.Equals(value)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        // The count test covers sinks of all four events, so the connection stays
                        // open while any other handler is still attached.
                        if ((count == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        }
        
        /// <summary>
        /// The explicit cast throws InvalidCastException if container does not expose
        /// IConnectionPointContainer. Nothing else is contacted until the first add.
        /// </summary>
        public _ICygLicenseEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose()
        {
            // Invoking Finalize through reflection dispatches to this instance's override, if one
            // exists. SuppressFinalize then stops the runtime from running the finalizer a second
            // time.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
