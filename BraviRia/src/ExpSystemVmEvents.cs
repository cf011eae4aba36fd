/*
 * Bridges events from a COM source object to .NET delegates. The provider is given an object that
 * implements IConnectionPointContainer. Adding a handler to any of its fifteen events finds the
 * event interface's connection point if none is held, creates a new sink, advises it and stores
 * the returned cookie. The source then calls methods on each advised sink, and a sink forwards
 * only the one event whose delegate slot was filled when it was created. Removing a handler
 * unadvises the first sink holding an equal delegate, and removing the last sink releases the
 * connection point so the next add runs Init again. The iCYGZOOM enumeration and an empty
 * common-events interface, with its own cookie-only sink, sit alongside this machinery.
 */
#pragma warning disable 1591

namespace BraviRia {
    
    
    /// <summary>
    /// iCYGZOOM gives its five members the ints 0 through 4 in declaration order. Inserting or
    /// reordering members changes the numbers exchanged with any COM code that uses this type.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(16384)))]
    public enum iCYGZOOM : int
    {
        
        /// <summary>
        /// Because ZOOM75 is 0, it is also the value of any iCYGZOOM field or array element that
        /// was never assigned.
        /// </summary>
        ZOOM75 = 0,
        
        ZOOM87 = 1,
        
        ZOOM100 = 2,
        
        ZOOM112 = 3,
        
        ZOOM125 = 4,
    }
    
    /// <summary>
    /// This is the incoming event interface: the COM source calls these methods on sink objects
    /// that implement it. It is dual, so the source may call through the vtable or through
    /// IDispatch using each member's DispId. The Guid identifies the interface to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(4240)))]
    [System.Runtime.InteropServices.GuidAttribute("07AD959D-4877-44CE-849B-E37B0DBD1864")]
    public interface _ITellaViaExpSystemVmEvents {
        /// <summary>
        /// The dispatch ids are 1, 4, 6, 7, 8, 9 and 11 to 19. A source calling through IDispatch
        /// picks the method by these numbers, so each id must stay paired with its method even
        /// though the sequence has gaps.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnFinishPlayingVmMessage(int AResult, int Units, int PlayTime);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnFinishRecordingVm(int AResult, int MessageUnits);
        
        /// <summary>
        /// Both strings arrive as COM BSTRs marshaled inward only. The sink receives .NET strings,
        /// and changes made to them are not sent back to the source.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void OnVmMessageInfo(int AMessageIndex, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AMessageTitle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ADateStamp, bool AReadStatus);
        
        /// <summary>
        /// The two strings are followed by three counts that pass through unchecked. Nothing at
        /// this layer makes the unread and read figures agree with the total.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void OnVmBoxInfo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AVmBoxDirectory, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AVmBoxPath, int AUnreadCount, int AReadCount, int ATotalMessages);
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void OnResult(int AResult);
        
        /// <summary>
        /// The hazard code and action are opaque ints here; only the message is marshaled from a
        /// BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void OnVmHazard(int AHazardCode, int AHazardAction, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AErrorMessage);
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void OnVmBoxCounts(int ANewMessages, int AUnreadSavedMessages, int AReadSavedMessages, int ATotalMessages);
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void OnVmMessageCounts(int ATotalMessages);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void OnDeleteVmMessage(int aMessageIndex, int aErrorCode);
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void OnDeleteVmMessageAll(int aErrorCode);
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void OnSaveVmMessage(int aErrorCode);
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void OnSaveVmMessageAll(int aErrorCode);
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        void OnNewVmMessage(int aErrorCode);
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        void OnNewVmMessageAll(int aErrorCode);
        
        /// <summary>
        /// Any member added to this interface also needs a delegate type, a slot and forwarding
        /// method in the sink helper, an event in the _Event interface, and add/remove accessors in
        /// the provider before its calls can reach handlers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        void OnVmBoxStatusChange(int VBStatusCode);
    }
    
    /// <summary>
    /// The provider hands this sink object to the COM source through Advise. FHidden keeps it out
    /// of type-library browsing, and ClassInterfaceType.None means COM sees only the implemented
    /// event interface. The provider creates one instance per added handler and fills exactly one
    /// delegate slot on it. Each instance therefore forwards a single event and drops calls for all
    /// the others.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ITellaViaExpSystemVmEvents_SinkHelper : _ITellaViaExpSystemVmEvents {
        
        /// <summary>
        /// There is one delegate slot per event. The provider's add accessor fills exactly one of
        /// them on a new instance, and the rest stay null. The fields are public so the provider
        /// can write them directly.
        /// </summary>
        public _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler m_OnFinishPlayingVmMessageDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler m_OnFinishRecordingVmDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler m_OnVmMessageInfoDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler m_OnVmBoxInfoDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnResultEventHandler m_OnResultDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler m_OnVmHazardDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler m_OnVmBoxCountsDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler m_OnVmMessageCountsDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler m_OnDeleteVmMessageDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler m_OnDeleteVmMessageAllDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler m_OnSaveVmMessageDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler m_OnSaveVmMessageAllDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler m_OnNewVmMessageDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler m_OnNewVmMessageAllDelegate;
        
        public _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler m_OnVmBoxStatusChangeDelegate;
        
        /// <summary>
        /// This holds the connection cookie that IConnectionPoint.Advise returned for this
        /// instance. The provider passes it back to Unadvise when the matching handler is removed.
        /// It stays 0 until Advise has returned.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The constructor is internal, so only this assembly can create sinks. An instance starts
        /// with cookie 0 and every slot null, so a call that arrives before a delegate is stored
        /// does nothing.
        /// </summary>
        internal _ITellaViaExpSystemVmEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
        
        /// <summary>
        /// Each forwarding method checks its slot for null before invoking it. A sink carries only
        /// one delegate, yet the source calls every advised sink for every event. For example, with
        /// three sinks advised and only one holding this delegate, two of the three calls fall
        /// through.
        /// </summary>
        public void OnFinishPlayingVmMessage(int AResult, int Units, int PlayTime) {
            if ((this.m_OnFinishPlayingVmMessageDelegate != null)) {
                this.m_OnFinishPlayingVmMessageDelegate(AResult, Units, PlayTime);
            }
        }
        
        /// <summary>
        /// The delegate runs synchronously inside the source's call. Any exception it throws is not
        /// caught here, so it propagates back into that call.
        /// </summary>
        public void OnFinishRecordingVm(int AResult, int MessageUnits) {
            if ((this.m_OnFinishRecordingVmDelegate != null)) {
                this.m_OnFinishRecordingVmDelegate(AResult, MessageUnits);
            }
        }
        
        /// <summary>
        /// The strings are forwarded as received. A null BSTR from the source arrives as a null
        /// string, so handlers should allow for null title or date values.
        /// </summary>
        public void OnVmMessageInfo(int AMessageIndex, string AMessageTitle, string ADateStamp, bool AReadStatus) {
            if ((this.m_OnVmMessageInfoDelegate != null)) {
                this.m_OnVmMessageInfoDelegate(AMessageIndex, AMessageTitle, ADateStamp, AReadStatus);
            }
        }
        
        public void OnVmBoxInfo(string AVmBoxDirectory, string AVmBoxPath, int AUnreadCount, int AReadCount, int ATotalMessages) {
            if ((this.m_OnVmBoxInfoDelegate != null)) {
                this.m_OnVmBoxInfoDelegate(AVmBoxDirectory, AVmBoxPath, AUnreadCount, AReadCount, ATotalMessages);
            }
        }
        
        /// <summary>
        /// The single result code is forwarded without any interpretation.
        /// </summary>
        public void OnResult(int AResult) {
            if ((this.m_OnResultDelegate != null)) {
                this.m_OnResultDelegate(AResult);
            }
        }
        
        public void OnVmHazard(int AHazardCode, int AHazardAction, string AErrorMessage) {
            if ((this.m_OnVmHazardDelegate != null)) {
                this.m_OnVmHazardDelegate(AHazardCode, AHazardAction, AErrorMessage);
            }
        }
        
        public void OnVmBoxCounts(int ANewMessages, int AUnreadSavedMessages, int AReadSavedMessages, int ATotalMessages) {
            if ((this.m_OnVmBoxCountsDelegate != null)) {
                this.m_OnVmBoxCountsDelegate(ANewMessages, AUnreadSavedMessages, AReadSavedMessages, ATotalMessages);
            }
        }
        
        public void OnVmMessageCounts(int ATotalMessages) {
            if ((this.m_OnVmMessageCountsDelegate != null)) {
                this.m_OnVmMessageCountsDelegate(ATotalMessages);
            }
        }
        
        /// <summary>
        /// The index and error code are passed through unchanged. Nothing here checks that the
        /// index refers to an existing message.
        /// </summary>
        public void OnDeleteVmMessage(int aMessageIndex, int aErrorCode) {
            if ((this.m_OnDeleteVmMessageDelegate != null)) {
                this.m_OnDeleteVmMessageDelegate(aMessageIndex, aErrorCode);
            }
        }
        
        public void OnDeleteVmMessageAll(int aErrorCode) {
            if ((this.m_OnDeleteVmMessageAllDelegate != null)) {
                this.m_OnDeleteVmMessageAllDelegate(aErrorCode);
            }
        }
        
        public void OnSaveVmMessage(int aErrorCode) {
            if ((this.m_OnSaveVmMessageDelegate != null)) {
                this.m_OnSaveVmMessageDelegate(aErrorCode);
            }
        }
        
        public void OnSaveVmMessageAll(int aErrorCode) {
            if ((this.m_OnSaveVmMessageAllDelegate != null)) {
                this.m_OnSaveVmMessageAllDelegate(aErrorCode);
            }
        }
        
        public void OnNewVmMessage(int aErrorCode) {
            if ((this.m_OnNewVmMessageDelegate != null)) {
                this.m_OnNewVmMessageDelegate(aErrorCode);
            }
        }
        
        public void OnNewVmMessageAll(int aErrorCode) {
            if ((this.m_OnNewVmMessageAllDelegate != null)) {
                this.m_OnNewVmMessageAllDelegate(aErrorCode);
            }
        }
        
        /// <summary>
        /// With no handler attached for this event, the status code is simply discarded.
        /// </summary>
        public void OnVmBoxStatusChange(int VBStatusCode) {
            if ((this.m_OnVmBoxStatusChangeDelegate != null)) {
                this.m_OnVmBoxStatusChangeDelegate(VBStatusCode);
            }
        }
    }
    
    /// <summary>
    /// This is the managed event view of the source interface, implemented by the provider. Each
    /// event keeps the DispId of the method it mirrors, so the two interfaces line up member for
    /// member.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(4240)))]
    [System.Runtime.InteropServices.GuidAttribute("53A814FE-212C-4796-8313-C19046AAE2EA")]
    public interface _ITellaViaExpSystemVmEvents_Event {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        event _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler OnFinishPlayingVmMessage;
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        event _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler OnFinishRecordingVm;
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        event _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler OnVmMessageInfo;
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        event _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler OnVmBoxInfo;
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        event _ITellaViaExpSystemVmEvents_OnResultEventHandler OnResult;
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        event _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler OnVmHazard;
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        event _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler OnVmBoxCounts;
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        event _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler OnVmMessageCounts;
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler OnDeleteVmMessage;
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler OnDeleteVmMessageAll;
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        event _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler OnSaveVmMessage;
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        event _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler OnSaveVmMessageAll;
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        event _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler OnNewVmMessage;
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        event _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler OnNewVmMessageAll;
        
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        event _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler OnVmBoxStatusChange;
    }
    
    /// <summary>
    /// These are the delegate types behind the events. Each signature must match its source method
    /// exactly, because the sink forwards its arguments in the same order and types.
    /// </summary>
    public delegate void _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler(int AResult, int Units, int PlayTime);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler(int AResult, int MessageUnits);
    
    /// <summary>
    /// The In and BStr attributes repeat the source method's marshaling. On a delegate they take
    /// effect only if the delegate itself is marshaled to native code.
    /// </summary>
    public delegate void _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler(int AMessageIndex, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AMessageTitle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ADateStamp, bool AReadStatus);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AVmBoxDirectory, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AVmBoxPath, int AUnreadCount, int AReadCount, int ATotalMessages);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnResultEventHandler(int AResult);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler(int AHazardCode, int AHazardAction, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AErrorMessage);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler(int ANewMessages, int AUnreadSavedMessages, int AReadSavedMessages, int ATotalMessages);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler(int ATotalMessages);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler(int aMessageIndex, int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler(int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler(int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler(int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler(int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler(int aErrorCode);
    
    public delegate void _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler(int VBStatusCode);
    
    internal sealed partial class _ITellaViaExpSystemVmEvents_EventProvider : _ITellaViaExpSystemVmEvents_Event, System.IDisposable {
        
        /// <summary>
        /// The container is cast once in the constructor and kept for the provider's lifetime.
        /// Keeping it lets Init look up the connection point again after the last handler has been
        /// removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// This list holds every currently advised sink, in order of addition. It is null before
        /// the first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// A null connection point means nothing is advised, and the next add must call Init. This
        /// field and the sink list are set together in Init and cleared together when the last sink
        /// is removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Init looks up the connection point for the event interface identified by the GUID built
        /// below, then starts an empty sink list. Add accessors call it only while holding the lock
        /// and only when m_ConnectionPoint is null, so it never replaces a list of sinks that are
        /// still advised.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // The GUID is built from a fixed 16-byte array in the byte order the Guid(byte[])
            // constructor defines. It must keep naming the source's event interface, or the lookup
            // below will target a different connection point.
            System.Guid tempKey = new System.Guid(new byte[] {
                        157,
                        149,
                        173,
                        7,
                        119,
                        72,
                        206,
                        68,
                        132,
                        155,
                        227,
                        123,
                        13,
                        189,
                        24,
                        100});
            // The id is passed by ref because the COM signature requires it. The temporary
            // receives the connection point, which is then copied into the field.
            m_ConnectionPointContainer.FindConnectionPoint(ref tempKey, out tempConnectionPoint);
            m_ConnectionPoint = tempConnectionPoint;
            // Each connection gets a new list. Any earlier list was already set to null by the
            // remove that released the previous connection point.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each add registers a separate sink with the source. Adding the same delegate twice
        /// creates two sinks with two cookies, and the handler then runs twice per event until both
        /// are removed.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler OnFinishPlayingVmMessage {
            add {
                // The lock is on the provider instance, so adds and removes for all fifteen events
                // are serialized against each other and against Init.
                lock (this) {
                    // This branch connects lazily, on the first handler or on the first one added
                    // after the last was removed.
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    // Each handler gets its own sink, never a shared one. That lets remove
                    // unadvise one handler without disturbing the others.
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    // Advise hands the sink to the source and returns the cookie. The delegate is
                    // stored only after Advise returns, so an event raised in between finds a null
                    // slot and is dropped. If Advise throws, nothing is recorded and the list is
                    // unchanged.
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    // Only this event's slot is filled, so the sink ignores every other event.
                    tempSinkHelper.m_OnFinishPlayingVmMessageDelegate = value;
                    // The sink is added to the list last, so the list holds only sinks whose
                    // Advise succeeded.
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            // Remove takes out at most one sink: the first whose slot for this event equals value.
            remove {
                lock (this) {
                    // A null list means nothing was added or everything has been removed, and
                    // removing then does nothing. Removing a delegate that was never added also
                    // leaves everything as it is.
                    if ((m_aEventSinkHelpers != null)) {
                        // tempCount is read before any removal, so it equals 1 exactly when the
                        // sink about to be removed is the only one left.
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            // Delegate.Equals compares target and method, so a new delegate built
                            // from the same method on the same object still matches. Sinks created
                            // for other events have a null slot here and are skipped.
                            if ((((tempSinkHelper.m_OnFinishPlayingVmMessageDelegate != null) 
                                        && tempSinkHelper.m_OnFinishPlayingVmMessageDelegate.Equals(value)) 
                                        == true)) {
                                // The entry is removed before Unadvise, and the loop breaks right
                                // after. The loop therefore never reads the indices that RemoveAt
                                // has shifted.
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise, using the cookie stored at add time, detaches only
                                // this sink from the source.
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // Example: adding handlers A and B creates two sinks with cookies
                                // c1 and c2. Removing A sees tempCount 2 and a match at i = 0,
                                // calls Unadvise(c1) and keeps the connection. Removing B sees
                                // tempCount 1 and a match at i = 0, calls Unadvise(c2), then
                                // releases the connection point and nulls both fields. The next
                                // add therefore calls Init again.
                                if ((tempCount == 1)) {
                                    // ReleaseComObject drops the runtime-callable wrapper's
                                    // reference to the connection point now, rather than leaving
                                    // it until garbage collection.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Recording-completion handlers use the same add and remove scheme, keyed on the
        /// m_OnFinishRecordingVmDelegate slot of their sink.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler OnFinishRecordingVm {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    // The cookie returned here is the only way to detach this sink later, so it is
                    // stored on the sink before the sink is listed.
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnFinishRecordingVmDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    // The remove accessors are guarded by the same lock as the add accessors, so a
                    // remove cannot observe a half-built sink.
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnFinishRecordingVmDelegate != null) 
                                        && tempSinkHelper.m_OnFinishRecordingVmDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // tempCount counts sinks for all events, not just this one. The
                                // connection point is therefore kept while a handler for any other
                                // event is still attached.
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// These handlers receive the marshaled title and date strings with each message entry.
        /// Their sink carries only the m_OnVmMessageInfoDelegate slot.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler OnVmMessageInfo {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmMessageInfoDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    // If every handler for every event has been removed, the list is null and this
                    // accessor returns without touching the connection point.
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmMessageInfoDelegate != null) 
                                        && tempSinkHelper.m_OnVmMessageInfoDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Box-information handlers share the single connection point and sink list with every
        /// other event on this provider.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler OnVmBoxInfo {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmBoxInfoDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    // Removing an OnVmBoxInfo handler when only sinks for other events exist finds
                    // no match and leaves them all advised.
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmBoxInfoDelegate != null) 
                                        && tempSinkHelper.m_OnVmBoxInfoDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The OnResult accessor pair follows the same order: lazy Init, Advise, store the cookie,
        /// fill the slot, then list the sink.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnResultEventHandler OnResult {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnResultDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    // The search runs in insertion order, so with duplicates the earliest-added
                    // sink for this delegate is removed first.
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnResultDelegate != null) 
                                        && tempSinkHelper.m_OnResultDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Hazard handlers get the two ints and the message exactly as the sink received them.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler OnVmHazard {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmHazardDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    // A null check on the list, rather than on the connection point, decides
                    // whether there is anything to remove.
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmHazardDelegate != null) 
                                        && tempSinkHelper.m_OnVmHazardDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Count handlers receive four ints per call; the add path attaches one sink per handler,
        /// like every other event.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler OnVmBoxCounts {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmBoxCountsDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmBoxCountsDelegate != null) 
                                        && tempSinkHelper.m_OnVmBoxCountsDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // After the last sink goes, m_ConnectionPointContainer is still
                                // held, which is what lets a later add reconnect.
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The sink created here forwards only the total message count; every other event reaching
        /// it is ignored.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler OnVmMessageCounts {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmMessageCountsDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmMessageCountsDelegate != null) 
                                        && tempSinkHelper.m_OnVmMessageCountsDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The per-message delete handler receives the index and error code the source reports for
        /// each deletion.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler OnDeleteVmMessage {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnDeleteVmMessageDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnDeleteVmMessageDelegate != null) 
                                        && tempSinkHelper.m_OnDeleteVmMessageDelegate.Equals(value)) 
                                        == true)) {
                                // The list entry and the COM subscription are both dropped in this
                                // branch, so the two stay in step.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Handlers for deleting all messages receive only an error code.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler OnDeleteVmMessageAll {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnDeleteVmMessageAllDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnDeleteVmMessageAllDelegate != null) 
                                        && tempSinkHelper.m_OnDeleteVmMessageAllDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Single-message save handlers likewise receive only an error code; the sink stores them
        /// in m_OnSaveVmMessageDelegate.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler OnSaveVmMessage {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnSaveVmMessageDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnSaveVmMessageDelegate != null) 
                                        && tempSinkHelper.m_OnSaveVmMessageDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Save-all handlers follow the same pattern, in the m_OnSaveVmMessageAllDelegate slot.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler OnSaveVmMessageAll {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnSaveVmMessageAllDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnSaveVmMessageAllDelegate != null) 
                                        && tempSinkHelper.m_OnSaveVmMessageAllDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sinks created here fill m_OnNewVmMessageDelegate; the source must still call the
        /// interface method with DispId 17 for them to run.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler OnNewVmMessage {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnNewVmMessageDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnNewVmMessageDelegate != null) 
                                        && tempSinkHelper.m_OnNewVmMessageDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The new-all event is wired through the m_OnNewVmMessageAllDelegate slot, matching DispId
        /// 18 on the source interface.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler OnNewVmMessageAll {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnNewVmMessageAllDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnNewVmMessageAllDelegate != null) 
                                        && tempSinkHelper.m_OnNewVmMessageAllDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The last event, status change, completes the fifteen. Its sinks forward one int per
        /// call.
        /// </summary>
        public event _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler OnVmBoxStatusChange {
            add {
                lock (this) {
                    if ((m_ConnectionPoint == null)) {
                        Init();
                    }
                    _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = new _ITellaViaExpSystemVmEvents_SinkHelper();
                    int tempCookie = 0;
                    m_ConnectionPoint.Advise(tempSinkHelper, out tempCookie);
                    tempSinkHelper.m_dwCookie = tempCookie;
                    tempSinkHelper.m_OnVmBoxStatusChangeDelegate = value;
                    m_aEventSinkHelpers.Add(tempSinkHelper);
                }
            }
            remove {
                lock (this) {
                    if ((m_aEventSinkHelpers != null)) {
                        int tempCount = m_aEventSinkHelpers.Count;
                        int i = 0;
                        for (
                        ; (i < tempCount); 
                        i = (i + 1)) {
                            _ITellaViaExpSystemVmEvents_SinkHelper tempSinkHelper = ((_ITellaViaExpSystemVmEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                            if ((((tempSinkHelper.m_OnVmBoxStatusChangeDelegate != null) 
                                        && tempSinkHelper.m_OnVmBoxStatusChangeDelegate.Equals(value)) 
                                        == true)) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tempSinkHelper.m_dwCookie);
                                // Reaching this branch means the list held a single sink, so after
                                // release both fields are null and the provider is back in its
                                // initial state.
                                if ((tempCount == 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The constructor casts the supplied object to IConnectionPointContainer; an object that
        /// does not implement it makes the cast throw InvalidCastException. No connection is made
        /// until the first handler is added.
        /// </summary>
        public _ITellaViaExpSystemVmEvents_EventProvider(object connectionPointContainerObject) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainerObject));
        }
        
        /// <summary>
        /// Dispose neither unadvises sinks nor releases the connection point. Both of those happen
        /// only in the remove accessors.
        /// </summary>
        public void Dispose() {
            // This line uses reflection to invoke the non-public instance Finalize declared on
            // System.Object against this instance. The next line then suppresses finalization of
            // this instance.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// This interface declares no methods, so a sink implementing it has nothing to forward.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Runtime.InteropServices.TypeLibTypeFlags)(4240)))]
    [System.Runtime.InteropServices.GuidAttribute("80D9DFB9-4ABC-46C0-B081-E3839C1090B8")]
    public interface _ICygCmnEvents {
    }
    
    /// <summary>
    /// This sink for the empty interface has no delegate slots and no forwarding methods; it holds
    /// only a cookie.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ICygCmnEvents_SinkHelper : _ICygCmnEvents {
        
        /// <summary>
        /// The cookie field mirrors the one in the event sink helper and stays 0 until it is
        /// assigned.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The constructor is internal, so instances come only from this assembly; it sets the
        /// cookie to 0.
        /// </summary>
        internal _ICygCmnEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }
}
#pragma warning restore 1591
