/*
 * Keeps a connected, disconnected or reset state for each configured phone device and announces
 * every change. Start needs TapiPhone and Phones set first: it opens each device for monitoring,
 * attaches this object as its listener, records handle-to-descriptor under a lock, marks it
 * Connected and raises the event. Later callbacks look the descriptor up by handle and raise
 * OnPhoneStateChanged only when its state really changes. Stop takes a snapshot of the opened
 * phones, clears both maps and then closes each phone outside the lock.
 */
using System;
using ElriNia;
using MimeVio;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// Watches the TAPI phone devices CtiManager found (Phones) through TapiPhone: Start opens
    /// each one for monitoring, and every PHONE_STATE, close or removal sets the descriptor's
    /// state and raises OnPhoneStateChanged. Stop closes them again.
    /// </summary>
    public class PhoneMonitor : IPhoneListener
    {
        /// <summary>
        /// Privilege passed to phoneOpen, so each device is opened for monitoring only.
        /// </summary>
        const int PHONEPRIVILEGE_MONITOR = 1;
        const int PHONESTATE_CONNECTED = 0x00000002;
        const int PHONESTATE_DISCONNECTED = 0x00000004;
        const int PHONESTATE_REINIT = 0x00008000;
        /// <summary>
        /// Mask passed to setStatusMessages so every status bit is reported; phoneState then acts
        /// on only three of them.
        /// </summary>
        const int PHONESTATE_ALL = 0x01FFFFFF;

        public event PhoneStateChangedEvent OnPhoneStateChanged;
        public ITapiPhone TapiPhone { get; set; }
        public PhoneDescriptorList Phones { get; set; }
        /// <summary>
        /// Maps a phone handle to its descriptor, because callbacks get only the IPhone; every
        /// access locks this dictionary.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<int, PhoneDescriptor> open = new System.Collections.Generic.Dictionary<int, PhoneDescriptor>();
        /// <summary>
        /// The opened phones in open order, kept so Stop can close them; guarded by the same lock
        /// as open.
        /// </summary>
        readonly System.Collections.Generic.List<IPhone> handles = new System.Collections.Generic.List<IPhone>();

        public void Start()
        {
            // Without a device source and a list there is nothing to open, so Start does nothing.
            if (TapiPhone == null || Phones == null)
                return;
            foreach (PhoneDescriptor pd in Phones)
            {
                IPhone phone = TapiPhone.phoneOpen(pd.ID, pd.Name, pd.ApiVersion, pd.ExtendedVersion, PHONEPRIVILEGE_MONITOR);
                // A failed open is logged with the last result in hex and skipped; the other
                // phones are still opened.
                if (phone == null)
                {
                    LogUtil.Log("PhoneMonitor: open of phone {0} failed: 0x{1}", pd.ID, Convert.ToString(TapiPhone.LastOpenResult, 16));
                    continue;
                }
                phone.Listener = this;
                phone.setStatusMessages(PHONESTATE_ALL, 0, 0);
                // Registered before the state is set and the event raised, so callbacks from here
                // on find the descriptor through Find.
                lock (open) { open[phone.Handle] = pd; handles.Add(phone); }
                // Set directly rather than through SetState, so the event is raised even if State
                // already read Connected.
                pd.State = PhoneApiStates.Connected;
                Raise(pd);
            }
        }

        public void Stop()
        {
            IPhone[] list;
            // Snapshot and clear under the lock, close outside it: callbacks fired while closing
            // find no descriptor and change nothing.
            lock (open) { list = handles.ToArray(); handles.Clear(); open.Clear(); }
            foreach (IPhone phone in list)
                TapiPhone.phoneClose(phone);
        }

        PhoneDescriptor Find(IPhone phone)
        {
            PhoneDescriptor pd = null;
            // A null phone or an unknown handle gives null, which SetState treats as nothing to
            // do.
            if (phone != null)
                lock (open) open.TryGetValue(phone.Handle, out pd);
            return pd;
        }

        void Raise(PhoneDescriptor pd)
        {
            if (OnPhoneStateChanged != null)
                OnPhoneStateChanged(pd);
        }

        void SetState(IPhone phone, PhoneApiStates state)
        {
            PhoneDescriptor pd = Find(phone);
            // Only a real change raises the event, so repeated notices of the same state stay
            // quiet.
            if (pd != null && pd.State != state)
            {
                pd.State = state;
                Raise(pd);
            }
        }

        public void phoneState(IPhone phone, int phoneState, int details)
        {
            // Bits are tested in order, so connected wins over disconnected and disconnected over
            // reinit; for example, a state with both the connected and disconnected bits gives
            // Connected.
            if ((phoneState & PHONESTATE_CONNECTED) != 0)
                SetState(phone, PhoneApiStates.Connected);
            else if ((phoneState & PHONESTATE_DISCONNECTED) != 0)
                SetState(phone, PhoneApiStates.Disconnected);
            else if ((phoneState & PHONESTATE_REINIT) != 0)
                SetState(phone, PhoneApiStates.Reset);
        }

        /// <summary>
        /// Closing and removal both count as Disconnected.
        /// </summary>
        public void phoneClose(IPhone phone) { SetState(phone, PhoneApiStates.Disconnected); }
        public void phoneRemove(IPhone phone) { SetState(phone, PhoneApiStates.Disconnected); }
        /// <summary>
        /// Button, reply and device-specific events are ignored.
        /// </summary>
        public void phoneButton(IPhone phone, int buttonID, int mode, int state) { }
        public void phoneReply(IPhone phone, int requestID, int status) { }
        public void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3) { }
    }
}
