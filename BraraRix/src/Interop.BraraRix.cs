/*
 * Connects events raised by COM objects to .NET delegates through the connection-point protocol.
 * Three sink-helper classes each implement an event interface and pass every call they receive to
 * a delegate stored in one of their fields; a call whose delegate is null is dropped. Two
 * event-provider classes wrap a connection-point container. On the first handler add, a provider
 * looks up one connection point. Every add then creates a fresh sink, Advises it and keeps it in a
 * list together with its cookie. Remove finds the sink holding an equal delegate, Unadvises it,
 * and releases the connection point once the last sink is gone, so a later add starts over.
 */
namespace BraraRix {
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None stops COM from seeing a generated class interface, so the source
    /// reaches the sink only through the event interface it implements; FHidden marks the type as
    /// hidden in type library browsers.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _ICygRecordEvents_SinkHelper : _ICygRecordEvents {
        
        /// <summary>
        /// A sink serves one subscription. The provider sets exactly one of these four delegate
        /// fields per sink, so the other three stay null and their methods do nothing on that sink.
        /// </summary>
        public _ICygRecordEvents_OnFileMakedEventEventHandler m_OnFileMakedEventDelegate;

        public _ICygRecordEvents_OnMessageEventEventHandler m_OnMessageEventDelegate;

        public _ICygRecordEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;

        public _ICygRecordEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source with channel, result and file name, which go to the stored
        /// handler unchanged. With no handler the call just returns, which is how a sink made for
        /// another event ignores this one.
        /// </summary>
        public void OnFileMakedEvent(int channel, int result, string fileName) {

            if ((this.m_OnFileMakedEventDelegate != null)) {
                this.m_OnFileMakedEventDelegate(channel, result, fileName);
                return;
            }
        }

        /// <summary>
        /// Same forward-or-ignore pattern for a single integer message code.
        /// </summary>
        public void OnMessageEvent(int message) {

            if ((this.m_OnMessageEventDelegate != null)) {
                this.m_OnMessageEventDelegate(message);
                return;
            }
        }

        /// <summary>
        /// Forwards the activation result code. A sink subscribed to any other event leaves this
        /// delegate null and drops the call.
        /// </summary>
        public void OnLicenseActivateEvent(int result) {

            if ((this.m_OnLicenseActivateEventDelegate != null)) {
                this.m_OnLicenseActivateEventDelegate(result);
                return;
            }
        }

        /// <summary>
        /// Forwards the deactivation result code under the same null check.
        /// </summary>
        public void OnLicenseDeActivateEvent(int result) {

            if ((this.m_OnLicenseDeActivateEventDelegate != null)) {
                this.m_OnLicenseDeActivateEventDelegate(result);
                return;
            }
        }

        /// <summary>
        /// Internal, so only this assembly builds sinks. The cookie starts at 0 and every delegate
        /// starts null; the provider fills in the cookie and one delegate right after Advise.
        /// </summary>
        internal _ICygRecordEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnFileMakedEventDelegate = null;
            this.m_OnMessageEventDelegate = null;
            this.m_OnLicenseActivateEventDelegate = null;
            this.m_OnLicenseDeActivateEventDelegate = null;
        }
    }

    internal sealed partial class _ICygRecordEvents_EventProvider : _ICygRecordEvents_Event, System.IDisposable {

        /// <summary>
        /// The container passed to the constructor. It is kept so that Init can look up the
        /// connection point again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink per add call, across all four events of this provider. It is null before
        /// the first add and after the last sink is removed; the remove accessors treat null as
        /// nothing subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means not connected. Each add accessor checks this field to decide whether Init
        /// must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface whose identifier is built from the
        /// 16 bytes below, then starts an empty sink list. It runs on the first add and again after
        /// a remove has released everything, so the list is recreated each time.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            System.Guid tempGUID = new System.Guid(new byte[] {
                        134,
                        99,
                        27,
                        171,
                        195,
                        246,
                        248,
                        72,
                        131,
                        109,
                        59,
                        110,
                        122,
                        252,
                        169,
                        184});
            // The container resolves the identifier to its connection point. A failure reported by
            // the container surfaces as an exception, which ends the add before any sink is
            // created.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tempGUID, out tempConnectionPoint);
            this.m_ConnectionPoint = tempConnectionPoint;
            // A new list is needed here because a full release sets the list to null along with
            // the connection point.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each add makes its own COM subscription. For example, adding two handlers here and one
        /// to OnMessageEvent gives three sinks and three cookies. A file event then reaches all
        /// three sinks: two forward it and the message-only sink ignores it.
        /// </summary>
        public event _ICygRecordEvents_OnFileMakedEventEventHandler OnFileMakedEvent
        {
        add
        {

            // Locking the provider serializes every add and remove accessor of all four events,
            // since they share one list and one connection point.
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _ICygRecordEvents_SinkHelper eventSinkHelper = new _ICygRecordEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the sink is added to the list, so if it throws, the list is
                // unchanged.
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                // The cookie is stored on the sink so that remove can later Unadvise this exact
                // subscription.
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnFileMakedEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }


        // Removes only the first sink whose delegate equals value, meaning the same target and
        // method. An unknown handler, or a provider whose list is null, leaves everything
        // unchanged.
        remove
        {

            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int index = 0;
                    // The count is read once. The loop exits right after its single RemoveAt, so
                    // the stale count is never used to index the shorter list.
                    int count = this.m_aEventSinkHelpers.Count;
                    if ((index < count)) {
                        do {
                            _ICygRecordEvents_SinkHelper eventSinkHelper = ((_ICygRecordEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // The null check skips sinks in the shared list that were made for the
                            // other three events.
                            if ((eventSinkHelper.m_OnFileMakedEventDelegate != null)
                                        && eventSinkHelper.m_OnFileMakedEventDelegate.Equals(value)) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                                // count is the size before removal, so count <= 1 means the list
                                // is now empty. With one sink left (count 1), the connection point
                                // is released and both fields become null, so the next add reruns
                                // Init. With count 3, the connection point stays for the remaining
                                // two sinks.
                                if ((count <= 1)) {
                                    // ReleaseComObject decrements the runtime callable wrapper's
                                    // reference count on the connection point before this provider
                                    // drops its reference.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }
        }

        /// <summary>
        /// Same add and remove scheme as OnFileMakedEvent, keyed on the message delegate field of
        /// each sink.
        /// </summary>
        public event _ICygRecordEvents_OnMessageEventEventHandler OnMessageEvent
        {
        add
        {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _ICygRecordEvents_SinkHelper eventSinkHelper = new BraraRix._ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnMessageEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }


        remove
        {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int index = 0;
                    int count = this.m_aEventSinkHelpers.Count;
                    if ((index < count)) {
                        do {
                            _ICygRecordEvents_SinkHelper eventSinkHelper = ((_ICygRecordEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Only sinks created by the OnMessageEvent add carry this delegate, so
                            // sinks for other events are passed over.
                            if ((eventSinkHelper.m_OnMessageEventDelegate != null)
                                        && eventSinkHelper.m_OnMessageEventDelegate.Equals(value)) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                                // Releases the connection point only when the removed sink was the
                                // last one of any event kind.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }
        }

        /// <summary>
        /// Same scheme for activation results; each added handler gets its own sink and cookie.
        /// </summary>
        public event _ICygRecordEvents_OnLicenseActivateEventEventHandler OnLicenseActivateEvent
        {
        add
        {

            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _ICygRecordEvents_SinkHelper eventSinkHelper = new BraraRix._ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnLicenseActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }


        remove
        {

            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int index = 0;
                    int count = this.m_aEventSinkHelpers.Count;
                    if ((index < count)) {
                        do {
                            _ICygRecordEvents_SinkHelper eventSinkHelper = ((_ICygRecordEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if ((eventSinkHelper.m_OnLicenseActivateEventDelegate != null)
                                        && eventSinkHelper.m_OnLicenseActivateEventDelegate.Equals(value)) {

                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                                // As with the other events, count is the size before RemoveAt, so
                                // 1 means nothing is left.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }
        }

        /// <summary>
        /// Same scheme for deactivation results.
        /// </summary>
        public event _ICygRecordEvents_OnLicenseDeActivateEventEventHandler OnLicenseDeActivateEvent
        {
        add
        {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _ICygRecordEvents_SinkHelper eventSinkHelper = new BraraRix._ICygRecordEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnLicenseDeActivateEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }


        remove
        {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int index = 0;
                    int count = this.m_aEventSinkHelpers.Count;
                    if ((index < count)) {
                        do {
                            _ICygRecordEvents_SinkHelper eventSinkHelper = ((_ICygRecordEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Matches on the deactivation delegate only; the first equal one found
                            // is removed.
                            if ((eventSinkHelper.m_OnLicenseDeActivateEventDelegate != null)
                                        && eventSinkHelper.m_OnLicenseDeActivateEventDelegate.Equals(value)) {

                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }
        }

        /// <summary>
        /// Casts the given object to IConnectionPointContainer, so an object without that interface
        /// fails here with InvalidCastException. No connection is made until the first add.
        /// </summary>
        public _ICygRecordEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Invokes the non-public instance Finalize method that reflection finds on the runtime
        /// type, then calls SuppressFinalize so the garbage collector does not run it a second
        /// time.
        /// </summary>
        public void Dispose() {
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for device events, with the same COM visibility settings as the record sink. It carries
    /// a single delegate.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _ICygUsbDevCtrlEvents_SinkHelper : _ICygUsbDevCtrlEvents {

        public _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler m_OnDeviceEventDelegate;

        /// <summary>
        /// Cookie from Advise, needed by the device provider's remove to Unadvise this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards the integer device event code, or drops it when no handler is stored.
        /// </summary>
        public void OnDeviceEvent(int deviceEvent) {

            if ((this.m_OnDeviceEventDelegate != null)) {
                this.m_OnDeviceEventDelegate(deviceEvent);
                return;
            }
        }

        /// <summary>
        /// Internal constructor that starts with cookie 0 and no handler; the provider fills both
        /// in during add.
        /// </summary>
        internal _ICygUsbDevCtrlEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnDeviceEventDelegate = null;
        }
    }

    internal sealed partial class _ICygUsbDevCtrlEvents_EventProvider : _ICygUsbDevCtrlEvents_Event, System.IDisposable {

        /// <summary>
        /// The device provider keeps the same three fields as the record provider. Because it has
        /// one event, every sink in its list carries the device delegate.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy lookup as the record provider, but with a different 16-byte interface
        /// identifier, and the same fresh list.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            System.Guid tempGUID = new System.Guid(new byte[] {
                        175,
                        86,
                        90,
                        124,
                        91,
                        55,
                        90,
                        77,
                        173,
                        173,
                        38,
                        192,
                        105,
                        150,
                        158,
                        50});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tempGUID, out tempConnectionPoint);
            this.m_ConnectionPoint = tempConnectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every add creates, Advises and records a new sink. Adding the same handler twice gives
        /// two sinks, so each device event calls it twice until one of them is removed.
        /// </summary>
        public event _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler OnDeviceEvent
        {
        add
        {
            // Serializes list and connection-point changes for this provider.
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _ICygUsbDevCtrlEvents_SinkHelper eventSinkHelper = new BraraRix._ICygUsbDevCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnDeviceEventDelegate = value;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }


        remove
        {
            lock (this) {
                // A null list means no subscription is active, so remove does nothing.
                if ((this.m_aEventSinkHelpers != null)) {
                    int index = 0;
                    // The count is read once; the break after RemoveAt keeps the loop from
                    // indexing past the shortened list.
                    int count = this.m_aEventSinkHelpers.Count;
                    if ((index < count)) {
                        do {
                            _ICygUsbDevCtrlEvents_SinkHelper eventSinkHelper = ((_ICygUsbDevCtrlEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if ((eventSinkHelper.m_OnDeviceEventDelegate != null)
                                        && eventSinkHelper.m_OnDeviceEventDelegate.Equals(value)) {

                                // The sink leaves the list before Unadvise. If Unadvise throws,
                                // the sink is already out of the list.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                                // With count 1 the list is now empty, so the connection point is
                                // released and the next add looks it up again through Init.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
        }
        }

        /// <summary>
        /// Stores the container; a cast failure surfaces here rather than on the first add.
        /// </summary>
        public _ICygUsbDevCtrlEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Same reflective Finalize call followed by SuppressFinalize as the record provider.
        /// </summary>
        public void Dispose() {
            GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the voicemail event interface. It has sixteen delegate fields, one per event
    /// method, each forwarded only when set.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _ITellaViaExpSystemVmEvents_SinkHelper : _ITellaViaExpSystemVmEvents {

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

        public _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler m_OnSetActiveGreetingVmDelegate;

        /// <summary>
        /// Cookie from Advise that identifies this sink's subscription for Unadvise.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// An event with no arguments; the handler receives only the signal.
        /// </summary>
        public void OnFinishPlayingVmMessage() {

            if ((this.m_OnFinishPlayingVmMessageDelegate != null)) {
                this.m_OnFinishPlayingVmMessageDelegate();
                return;
            }
        }

        /// <summary>
        /// Passes result, box id, message index, file name and info through in the same order.
        /// </summary>
        public void OnFinishRecordingVm(int result, string boxId, int messageIndex, string fileName, string info) {

            if ((this.m_OnFinishRecordingVmDelegate != null)) {
                this.m_OnFinishRecordingVmDelegate(result, boxId, messageIndex, fileName, info);
                return;
            }
        }

        /// <summary>
        /// The ten info values arrive typed as object and go to the handler as is, so any type
        /// checks fall to the handler.
        /// </summary>
        public void OnVmMessageInfo(int messageIndex,
                    object info1,
                    object info2,
                    object info3,
                    object info4,
                    object info5,
                    object info6,
                    object info7,
                    object info8,
                    object info9,
                    object info10) {

            if ((this.m_OnVmMessageInfoDelegate != null)) {
                this.m_OnVmMessageInfoDelegate(messageIndex, info1, info2, info3, info4, info5, info6, info7, info8, info9, info10);
                return;
            }
        }

        /// <summary>
        /// Forwards the box index and its two untyped info values.
        /// </summary>
        public void OnVmBoxInfo(int boxIndex, object info1, object info2) {

            if ((this.m_OnVmBoxInfoDelegate != null)) {
                this.m_OnVmBoxInfoDelegate(boxIndex, info1, info2);
                return;
            }
        }

        /// <summary>
        /// Forwards the command code together with its result code.
        /// </summary>
        public void OnResult(int command, int result) {

            if ((this.m_OnResultDelegate != null)) {
                this.m_OnResultDelegate(command, result);
                return;
            }
        }

        /// <summary>
        /// Another signal-only event, forwarded when a handler is set.
        /// </summary>
        public void OnVmHazard() {

            if ((this.m_OnVmHazardDelegate != null)) {
                this.m_OnVmHazardDelegate();
                return;
            }
        }

        /// <summary>
        /// Forwards a single box count.
        /// </summary>
        public void OnVmBoxCounts(int count) {

            if ((this.m_OnVmBoxCountsDelegate != null)) {
                this.m_OnVmBoxCountsDelegate(count);
                return;
            }
        }

        /// <summary>
        /// Forwards the five counts in their original order; their meaning is left to the handler.
        /// </summary>
        public void OnVmMessageCounts(int count1, int count2, int count3, int count4, int count5) {

            if ((this.m_OnVmMessageCountsDelegate != null)) {
                this.m_OnVmMessageCountsDelegate(count1, count2, count3, count4, count5);
                return;
            }
        }

        /// <summary>
        /// Forwards box id, message index and info for a single deleted message.
        /// </summary>
        public void OnDeleteVmMessage(string boxId, int messageIndex, string info) {

            if ((this.m_OnDeleteVmMessageDelegate != null)) {
                this.m_OnDeleteVmMessageDelegate(boxId, messageIndex, info);
                return;
            }
        }

        /// <summary>
        /// Box-wide counterpart that carries only the box id.
        /// </summary>
        public void OnDeleteVmMessageAll(string boxId) {

            if ((this.m_OnDeleteVmMessageAllDelegate != null)) {
                this.m_OnDeleteVmMessageAllDelegate(boxId);
                return;
            }
        }

        /// <summary>
        /// Forwards box id and message index for a single saved message.
        /// </summary>
        public void OnSaveVmMessage(string boxId, int messageIndex) {

            if ((this.m_OnSaveVmMessageDelegate != null)) {
                this.m_OnSaveVmMessageDelegate(boxId, messageIndex);
                return;
            }
        }

        /// <summary>
        /// Box-wide save event, carrying only the box id.
        /// </summary>
        public void OnSaveVmMessageAll(string boxId) {

            if ((this.m_OnSaveVmMessageAllDelegate != null)) {
                this.m_OnSaveVmMessageAllDelegate(boxId);
                return;
            }
        }

        /// <summary>
        /// Forwards box id and index of a single new message.
        /// </summary>
        public void OnNewVmMessage(string boxId, int messageIndex) {

            if ((this.m_OnNewVmMessageDelegate != null)) {
                this.m_OnNewVmMessageDelegate(boxId, messageIndex);
                return;
            }
        }

        /// <summary>
        /// Box-wide new-message event, carrying the box id.
        /// </summary>
        public void OnNewVmMessageAll(string boxId) {

            if ((this.m_OnNewVmMessageAllDelegate != null)) {
                this.m_OnNewVmMessageAllDelegate(boxId);
                return;
            }
        }

        /// <summary>
        /// Forwards the box id whose status changed.
        /// </summary>
        public void OnVmBoxStatusChange(string boxId) {

            if ((this.m_OnVmBoxStatusChangeDelegate != null)) {
                this.m_OnVmBoxStatusChangeDelegate(boxId);
                return;
            }
        }

        /// <summary>
        /// Forwards the box id and greeting number.
        /// </summary>
        public void OnSetActiveGreetingVm(string boxId, int greetingNo) {

            if ((this.m_OnSetActiveGreetingVmDelegate != null)) {
                this.m_OnSetActiveGreetingVmDelegate(boxId, greetingNo);
                return;
            }
        }

        /// <summary>
        /// Internal constructor that starts with cookie 0. Any delegate that stays null makes its
        /// event a no-op on this sink.
        /// </summary>
        internal _ITellaViaExpSystemVmEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnFinishPlayingVmMessageDelegate = null;
            this.m_OnFinishRecordingVmDelegate = null;
            this.m_OnVmMessageInfoDelegate = null;
            this.m_OnVmBoxInfoDelegate = null;
            this.m_OnResultDelegate = null;
            this.m_OnVmHazardDelegate = null;
            this.m_OnVmBoxCountsDelegate = null;
            this.m_OnVmMessageCountsDelegate = null;
            this.m_OnDeleteVmMessageDelegate = null;
            this.m_OnDeleteVmMessageAllDelegate = null;
            this.m_OnSaveVmMessageDelegate = null;
            this.m_OnSaveVmMessageAllDelegate = null;
            this.m_OnNewVmMessageDelegate = null;
            this.m_OnNewVmMessageAllDelegate = null;
            this.m_OnVmBoxStatusChangeDelegate = null;
        }
    }
}
