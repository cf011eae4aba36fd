/*
 * Wraps the TAPI phone API. initialize opens a TAPI session and starts a background thread that
 * polls phoneGetMessage. That thread routes each message through phoneCallback to the listener of
 * the CPhone whose handle it carries, or to the create and remove events. CTapiPhone keeps the
 * list of open phones and a table of pending asynchronous request IDs. CPhone methods that start
 * an asynchronous call register the returned ID there, along with any buffer TAPI must keep, and
 * the matching PHONE_REPLY frees the buffer and notifies the listener. CPhoneStatus and
 * CButtonInfo read TAPI's variable-length structures by offset and size. initialize must run
 * before any phone is opened, and shutdown stops the poller.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using ElriNia;
using TorvoTix.UdpEvent;

namespace MimeVio
{
    /// <summary>
    /// The phone half of the TAPI wrapper, built like CTapiLine: phoneInitializeEx with the event
    /// option, and a background thread that drains phoneGetMessage and hands each PHONE_* message
    /// to the listener of the phone it names.
    /// </summary>
    public class CTapiPhone : ITapiPhone
    {
        public event PhoneCreateEvent OnPhoneCreate;
        public event PhoneCreateEvent OnPhoneRemoved;

        /// <summary>
        /// The TAPI application handle filled in by phoneInitializeEx. It is passed to every
        /// session-wide call and to phoneGetMessage.
        /// </summary>
        protected internal uint m_Handle;
        protected internal int m_devCount;
        /// <summary>
        /// Passed by reference to phoneInitializeEx as the requested API version, so after
        /// initialize it holds whatever the call wrote back.
        /// </summary>
        protected internal int m_ver = 0x20001;
        protected internal IPhoneListener m_Listener;
        /// <summary>
        /// Synchronized because phoneOpen and phoneClose change the list on the caller's thread
        /// while the poller thread searches it.
        /// </summary>
        protected internal ArrayList m_Phones = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// Set only when initialization succeeds and cleared by shutdown. The poller's outer loop
        /// runs only while it is true.
        /// </summary>
        protected internal bool m_OnLine;
        protected internal System.Threading.Thread mt;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays referenced for as long as
        /// this object does.
        /// </summary>
        protected internal LineCallBack m_callback;
        protected internal int m_lastOpenResult;
        /// <summary>Pending asynchronous requests: request ID to phone.</summary>
        protected internal Hashtable m_Requests = Hashtable.Synchronized(new Hashtable());

        internal CTapiPhone()
        {
            m_callback = new LineCallBack(phoneCallback);
        }

        public virtual int NumDevices { get { return m_devCount; } }
        public virtual int LastOpenResult { get { return m_lastOpenResult; } }

        public virtual int initialize(string appName, IPhoneListener listener)
        {
            m_Listener = listener;
            PhoneInitializeExParams p = new PhoneInitializeExParams();
            p.dwTotalSize = Marshal.SizeOf(p);
            p.dwNeededSize = p.dwTotalSize;
            p.dwUsedSize = p.dwTotalSize;
            p.dwOptions = (int)LineInitializeOptionsMask.LINEINITIALIZEEXOPTION_USEEVENT;
            // The event option means messages are collected by MessagePoller through
            // phoneGetMessage.
            PhoneErrReturn err = TapiProvider.phoneInitializeEx(out m_Handle, IntPtr.Zero, m_callback, appName,
                out m_devCount, ref m_ver, ref p);
            m_OnLine = err == PhoneErrReturn.OK;
            // The thread starts even when initialization failed. m_OnLine is false then, so the
            // thread skips its loop, frees its buffer and ends.
            mt = new System.Threading.Thread(MessagePoller);
            mt.Name = "Phone Event Thread";
            mt.IsBackground = true;
            mt.Start();
            return (int)err;
        }

        /// <summary>
        /// Clearing m_OnLine lets the poller leave its loop after the current drain and sleep. Open
        /// phones are dropped from the list here without phoneClose being called on them.
        /// </summary>
        public virtual int shutdown()
        {
            PhoneErrReturn err = PhoneErrReturn.OK;
            m_Phones.Clear();
            if (m_OnLine)
                err = TapiProvider.phoneShutdown(m_Handle);
            m_OnLine = false;
            m_Listener = null;
            return (int)err;
        }

        public virtual int negotiatePhoneAPIVersion(int deviceId, int lowVersion, int highVersion)
        {
            int ver = 0;
            PhoneExtensionId id;
            // The error code is discarded, so on failure the caller gets whatever value was left
            // in ver.
            TapiProvider.phoneNegotiateAPIVersion(m_Handle, deviceId, lowVersion, highVersion, out ver, out id);
            return ver;
        }

        public virtual int negotiateExtVersion(int deviceId, int APIVersion, int extLowVersion, int extHighVersion)
        {
            int ver = 0;
            TapiProvider.phoneNegotiateExtVersion(m_Handle, deviceId, APIVersion, extLowVersion, extHighVersion, out ver);
            return ver;
        }

        public virtual IPhone phoneOpen(int deviceId, string ext, int APIVersion, int ExtVersion, int privilege)
        {
            uint hPhone;
            // As with lineOpen, the device ID is the callback instance of every message.
            PhoneErrReturn err = TapiProvider.phoneOpen(m_Handle, deviceId, out hPhone, APIVersion, ExtVersion, deviceId, (PhonePrivilege)privilege);
            // Recorded on success and failure alike, because the method itself only returns null
            // on failure and LastOpenResult is how a caller learns why.
            m_lastOpenResult = (int)err;
            if (err != PhoneErrReturn.OK)
                return null;
            CPhone phone = new CPhone(hPhone, deviceId, ext, this);
            // Each new phone gets the session-wide listener, which can later be replaced per phone
            // through Listener.
            phone.Listener = m_Listener;
            m_Phones.Add(phone);
            return phone;
        }

        public virtual int phoneClose(IPhone thePhone)
        {
            // Removing the phone first means any message that still arrives for this handle finds
            // no phone and reaches no listener. PHONE_REPLY is the exception, because it is looked
            // up by request ID.
            m_Phones.Remove(thePhone);
            return (int)TapiProvider.phoneClose((uint)thePhone.Handle);
        }

        public virtual IPhoneCapabilities getDeviceCapabilities(int deviceId, int APIVersion, int ExtVersion)
        {
            int size = 1024;
            while (true)
            {
                IntPtr ptr = TapiProvider.AllocHGlobal(size);
                // The first DWORD of the buffer is read as its total size, and after the call the
                // second DWORD as the size TAPI needed. If more was needed, or StructureTooSmall
                // came back, the buffer is freed and the size doubled (for example 1024 then 2048)
                // until the data fits.
                size = Marshal.ReadInt32(ptr);
                PhoneErrReturn err = TapiProvider.phoneGetDevCaps(m_Handle, deviceId, APIVersion, ExtVersion, ptr);
                int needed = Marshal.ReadInt32(ptr, 4);
                if ((err == PhoneErrReturn.OK && needed > size) || err == PhoneErrReturn.StructureTooSmall)
                {
                    TapiProvider.FreeHGlobal(ptr);
                    size *= 2;
                    continue;
                }
                if (err != PhoneErrReturn.OK)
                {
                    TapiProvider.FreeHGlobal(ptr);
                    return null;
                }
                // On success the buffer is not freed here but handed to CPhoneCapabilities.
                return new CPhoneCapabilities(ptr);
            }
        }

        public virtual void AddRequest(int request, IPhone phone)
        {
            // TAPI asynchronous functions return a positive request ID or a negative error, so
            // only positive values are recorded. The entry is removed when its PHONE_REPLY
            // arrives.
            if (request > 0)
                m_Requests[request] = phone;
        }

        public virtual void AddRequest(int request, IPhone phone, IntPtr buffer)
        {
            AddRequest(request, phone);
            // The buffer is stored on the phone under the same request ID, so CPhone.ProcessReply
            // can free it once the reply shows TAPI is finished with it.
            if (request > 0 && phone is CPhone)
                ((CPhone)phone).m_buffers[request] = buffer;
        }

        internal CPhone findPhone(int hPhone)
        {
            // Scans a snapshot, so adds and removes on other threads cannot disturb the
            // enumeration. Returns null when no open phone has this handle.
            foreach (CPhone p in m_Phones.ToArray())
            {
                if (p.Handle == hPhone)
                    return p;
            }
            return null;
        }

        public virtual void phoneCallback(int hDevice, int msg, int cbData, int dwParam1, int dwParam2, int dwParam3)
        {
            // This runs on the poller thread, so listener methods and the create and remove events
            // are invoked there. For a handle with no open phone the listener is null, and button,
            // close, device-specific and state messages are dropped.
            CPhone phone = findPhone(hDevice);
            IPhoneListener listener = phone != null ? phone.Listener : null;
            switch (msg)
            {
                case (int)HandleMessage.PHONE_BUTTON:
                    if (listener != null) listener.phoneButton(phone, dwParam1, dwParam2, dwParam3);
                    break;
                case (int)HandleMessage.PHONE_CLOSE:
                    if (listener != null) listener.phoneClose(phone);
                    break;
                case (int)HandleMessage.PHONE_DEVSPECIFIC:
                    if (listener != null) listener.phoneDevSpecific(phone, dwParam1, dwParam2, dwParam3);
                    break;
                case (int)HandleMessage.PHONE_STATE:
                    if (listener != null) listener.phoneState(phone, dwParam1, dwParam2);
                    break;
                case (int)HandleMessage.PHONE_REPLY:
                    // Replies are matched by the request ID in dwParam1, not by device handle. The
                    // entry is removed whether or not it was found, and the buffer is freed before
                    // the listener receives the result in dwParam2.
                    phone = m_Requests[dwParam1] as CPhone;
                    m_Requests.Remove(dwParam1);
                    if (phone != null)
                    {
                        phone.ProcessReply(dwParam1);
                        if (phone.Listener != null)
                            phone.Listener.phoneReply(phone, dwParam1, dwParam2);
                    }
                    break;
                case (int)HandleMessage.PHONE_CREATE:
                    // For PHONE_CREATE and PHONE_REMOVE, dwParam1 is a device ID rather than a
                    // phone handle, so these go to the session events instead of a phone's
                    // listener.
                    if (OnPhoneCreate != null) OnPhoneCreate(dwParam1);
                    break;
                case (int)HandleMessage.PHONE_REMOVE:
                    if (OnPhoneRemoved != null) OnPhoneRemoved(dwParam1);
                    break;
            }
        }

        public void MessagePoller()
        {
            TapiMessage message = new TapiMessage();
            // One native block holds each message in turn and is freed only after the outer loop
            // ends.
            IntPtr ptr = TapiProvider.allocBlock(Marshal.SizeOf(message));
            while (m_OnLine)
            {
                try
                {
                    // A timeout of 0 makes phoneGetMessage return at once. The inner loop
                    // therefore drains every queued message, and the 10 ms sleep happens only once
                    // the queue is empty.
                    while (TapiProvider.phoneGetMessage(m_Handle, ptr, 0) == PhoneErrReturn.OK)
                    {
                        Marshal.PtrToStructure(ptr, message);
                        // The message parameters are pointer-sized, and the unchecked casts keep
                        // their low 32 bits to fit the int callback signature.
                        phoneCallback(message.hDevice, message.dwMessageID, message.dwCallbackInstance.ToInt32(),
                            unchecked((int)message.dwParam1.ToInt64()), unchecked((int)message.dwParam2.ToInt64()),
                            unchecked((int)message.dwParam3.ToInt64()));
                    }
                    System.Threading.Thread.Sleep(10);
                }
                catch (Exception e)
                {
                    // Exceptions, including any thrown by listeners, are logged and polling
                    // continues.
                    LogUtil.Log("TAPI Phone Exception: " + e.Message);
                }
            }
            TapiProvider.freeBlock(ptr);
        }
    }

    /// <summary>PHONESTATUS copied out of its TAPI buffer.</summary>
    public class CPhoneStatus : CTapiStructure<PhoneStatus>, IPhoneStatus
    {
        internal CPhoneStatus(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public int StatusFlags { get { return m_s.dwStatusFlags; } }
        public int NumOwners { get { return m_s.dwNumOwners; } }
        public int NumMonitors { get { return m_s.dwNumMonitors; } }
        public int RingMode { get { return m_s.dwRingMode; } }
        public int RingVolume { get { return m_s.dwRingVolume; } }
        public int HandsetHookswitchMode { get { return m_s.dwHandsetHookSwitchMode; } }
        public int HandsetVolume { get { return m_s.dwHandsetVolume; } }
        public int HandsetGain { get { return m_s.dwHandsetGain; } }
        public int HeadsetHookswitchMode { get { return m_s.dwHeadsetHookSwitchMode; } }
        public int HeadsetVolume { get { return m_s.dwHeadsetVolume; } }
        public int HeadsetGain { get { return m_s.dwHeadsetGain; } }
        public int SpeakerHookswitchMode { get { return m_s.dwSpeakerHookSwitchMode; } }
        public int SpeakerVolume { get { return m_s.dwSpeakerVolume; } }
        public int SpeakerGain { get { return m_s.dwSpeakerGain; } }
        public int DisplaySize { get { return m_s.dwDisplaySize; } }
        public string Display { get { return GetString(m_s.dwDisplayOffset, m_s.dwDisplaySize); } }
        public int LampSize { get { return m_s.dwLampModesSize; } }
        public int[] LampModes
        {
            get
            {
                // One DWORD per lamp. For example, a dwLampModesSize of 12 gives three modes read
                // at offsets +0, +4 and +8.
                int[] modes = new int[m_s.dwLampModesSize / 4];
                for (int i = 0; i < modes.Length; i++)
                    modes[i] = GetInt(m_s.dwLampModesOffset + i * 4);
                return modes;
            }
        }
        public int OwnerSize { get { return m_s.dwOwnerNameSize; } }
        public string Owner { get { return GetString(m_s.dwOwnerNameOffset, m_s.dwOwnerNameSize); } }
        public int DevSpecificSize { get { return m_s.dwDevSpecificSize; } }
        public string DevSpecific { get { return GetString(m_s.dwDevSpecificOffset, m_s.dwDevSpecificSize); } }
        public byte[] DevSpecificBytes { get { return GetBytes(m_s.dwDevSpecificOffset, m_s.dwDevSpecificSize); } }
        public int Features { get { return m_s.dwPhoneFeatures; } }
        /// <summary>Lamp modes are one DWORD per lamp; LAMPMODE_UNKNOWN (0x80) when out of range.</summary>
        public int getLampMode(int lampNumber)
        {
            int[] modes = LampModes;
            return lampNumber >= 0 && lampNumber < modes.Length ? modes[lampNumber] : 0x80;
        }
    }

    /// <summary>PHONEBUTTONINFO copied out of its TAPI buffer, or built to be set.</summary>
    public class CButtonInfo : IButtonInfo
    {
        public int ButtonMode { get; set; }
        public int ButtonFunction { get; set; }
        public int ButtonState { get; internal set; }
        public string Text { get; set; }
        /// <summary>
        /// Counts the characters of Text, not encoded bytes.
        /// </summary>
        public int TextSize { get { return Text == null ? 0 : Text.Length; } }
        public string DevSpecific { get; internal set; }
        public int DevSpecificSize { get { return DevSpecific == null ? 0 : DevSpecific.Length; } }

        public CButtonInfo() { Text = string.Empty; DevSpecific = string.Empty; }

        internal CButtonInfo(IntPtr handle) : this()
        {
            PhoneButtonInfo bi = new PhoneButtonInfo();
            Marshal.PtrToStructure(handle, bi);
            // Copies the larger of the reported total size and the fixed structure, so offsets
            // past the fixed part can be read from managed memory.
            byte[] data = new byte[Math.Max(bi.dwTotalSize, Marshal.SizeOf(bi))];
            Marshal.Copy(handle, data, 0, data.Length);
            ButtonMode = bi.dwButtonMode;
            ButtonFunction = bi.dwButtonFunction;
            ButtonState = bi.dwButtonState;
            // A string is read only when its offset plus size lies inside the copied bytes. For
            // example, with 80 bytes copied, offset 60 and size 30 reach 90, so Text stays empty.
            if (bi.dwButtonTextSize > 0 && bi.dwButtonTextOffset + bi.dwButtonTextSize <= data.Length)
                Text = TapiProvider.GetString(data, bi.dwButtonTextOffset, bi.dwButtonTextSize);
            if (bi.dwDevSpecificSize > 0 && bi.dwDevSpecificOffset + bi.dwDevSpecificSize <= data.Length)
                DevSpecific = TapiProvider.GetString(data, bi.dwDevSpecificOffset, bi.dwDevSpecificSize);
        }
    }

    /// <summary>
    /// One open TAPI phone device. The standard functions go to the matching phone* call; the
    /// terminal emulation (display and lamp control, ring generation, key presses, XML) goes to
    /// the TSP as a device-specific text command, as CLine.SendDevSpecific(string) does for lines.
    /// </summary>
    public class CPhone : IPhone
    {
        protected internal uint m_Handle;
        protected internal int m_DevID;
        protected internal string m_ext;
        protected internal CTapiPhone m_owner;
        /// <summary>
        /// Buffers of pending requests, keyed by request ID, that must live until their
        /// PHONE_REPLY. CTapiPhone.AddRequest fills it and ProcessReply empties it.
        /// </summary>
        internal Hashtable m_buffers = Hashtable.Synchronized(new Hashtable());

        internal CPhone(uint handle, int devID, string ext, CTapiPhone owner)
        {
            m_Handle = handle;
            m_DevID = devID;
            m_ext = ext;
            m_owner = owner;
        }

        public int Handle { get { return (int)m_Handle; } }
        public int DeviceID { get { return m_DevID; } }
        public int Icon { get { return 0; } }
        /// <summary>
        /// Each of these getters makes its own phoneGetRing call and ignores its result code.
        /// </summary>
        public int RingMode { get { int mode, vol; TapiProvider.phoneGetRing(m_Handle, out mode, out vol); return mode; } }
        public int RingVolume { get { int mode, vol; TapiProvider.phoneGetRing(m_Handle, out mode, out vol); return vol; } }
        public IPhoneStatus Status { get { return getStatus(); } }
        public IPhoneListener Listener { get; set; }

        internal void ProcessReply(int request)
        {
            // Called from CTapiPhone.phoneCallback on PHONE_REPLY. A request with no stored buffer
            // only has its missing key removed.
            object buf = m_buffers[request];
            m_buffers.Remove(request);
            if (buf != null)
                TapiProvider.freeBlock((IntPtr)buf);
        }

        /// <summary>
        /// Registers an asynchronous request ID with no buffer and returns it unchanged, so callers
        /// still see either the ID or the negative error.
        /// </summary>
        int Track(int request)
        {
            m_owner.AddRequest(request, this);
            return request;
        }

        public string getID(string devClass)
        {
            IntPtr ptr = TapiProvider.AllocVarString(256);
            string id = string.Empty;
            // Returns the empty string when phoneGetID fails. The 256-byte VARSTRING is freed
            // either way.
            if (TapiProvider.phoneGetID(m_Handle, ptr, devClass) == PhoneErrReturn.OK)
                id = TapiProvider.GetVarString(ptr);
            TapiProvider.freeBlock(ptr);
            return id;
        }

        public int configDialog(string devClass)
        {
            return (int)TapiProvider.phoneConfigDialog(m_DevID, IntPtr.Zero, devClass);
        }

        public int getHookswitch() { int devs; TapiProvider.phoneGetHookSwitch(m_Handle, out devs); return devs; }
        public int setHookswitch(int hookswitchDevs, int devMode) { return Track(TapiProvider.phoneSetHookSwitch(m_Handle, hookswitchDevs, devMode)); }
        public int getVolume(int device) { int v; TapiProvider.phoneGetVolume(m_Handle, device, out v); return v; }
        public int setVolume(int device, int volume) { return Track(TapiProvider.phoneSetVolume(m_Handle, device, volume)); }
        public int getGain(int device) { int g; TapiProvider.phoneGetGain(m_Handle, device, out g); return g; }
        public int setGain(int device, int gain) { return Track(TapiProvider.phoneSetGain(m_Handle, device, gain)); }

        public string getDisplay()
        {
            IntPtr ptr = TapiProvider.AllocVarString(512);
            string text = string.Empty;
            if (TapiProvider.phoneGetDisplay(m_Handle, ptr) == PhoneErrReturn.OK)
                text = TapiProvider.GetVarString(ptr);
            TapiProvider.freeBlock(ptr);
            return text;
        }

        public int setDisplay(int row, int column, string data)
        {
            int len;
            IntPtr ptr = TapiProvider.StringToIntPtr(data ?? string.Empty, out len);
            int req = TapiProvider.phoneSetDisplay(m_Handle, row, column, ptr, len);
            // The native copy of the text must survive until the asynchronous call completes. It
            // is handed to AddRequest when the request ID is positive and freed at once otherwise.
            if (req > 0)
                m_owner.AddRequest(req, this, ptr);
            else
                TapiProvider.FreeStringPtr(ptr);
            return req;
        }

        public int setRing(int mode, int volume) { return Track(TapiProvider.phoneSetRing(m_Handle, mode, volume)); }

        public IButtonInfo getButtonInfo(int buttonID)
        {
            IntPtr ptr = TapiProvider.AllocHGlobal(1024);
            IButtonInfo info = null;
            if (TapiProvider.phoneGetButtonInfo(m_Handle, buttonID, ptr) == PhoneErrReturn.OK)
                info = new CButtonInfo(ptr);
            TapiProvider.FreeHGlobal(ptr);
            return info;
        }

        public int setButtonInfo(int buttonID, IButtonInfo info)
        {
            PhoneButtonInfo bi = new PhoneButtonInfo();
            // The block is laid out as the fixed PHONEBUTTONINFO followed directly by the text
            // bytes, with the offset equal to the fixed size. For example, a 4-byte label gives
            // dwTotalSize equal to the fixed size plus 4.
            byte[] text = TapiProvider.DefaultEncoding.GetBytes(info.Text ?? string.Empty);
            int fixedSize = Marshal.SizeOf(bi);
            bi.dwTotalSize = fixedSize + text.Length;
            bi.dwButtonMode = info.ButtonMode;
            bi.dwButtonFunction = info.ButtonFunction;
            bi.dwButtonTextSize = text.Length;
            bi.dwButtonTextOffset = fixedSize;
            IntPtr ptr = TapiProvider.allocBlock(bi.dwTotalSize);
            Marshal.StructureToPtr(bi, ptr, false);
            Marshal.Copy(text, 0, ptr + fixedSize, text.Length);
            int req = TapiProvider.phoneSetButtonInfo(m_Handle, buttonID, ptr);
            if (req > 0)
                m_owner.AddRequest(req, this, ptr);
            else
                TapiProvider.freeBlock(ptr);
            return req;
        }

        /// <summary>
        /// getLamp ignores the result code. getPhoneLamp returns the error code in place of the
        /// mode when the call fails, so its callers must tell the two apart.
        /// </summary>
        public uint getLamp(int lampID) { int mode; TapiProvider.phoneGetLamp(m_Handle, lampID, out mode); return (uint)mode; }
        public int getPhoneLamp(int lampID) { int mode; PhoneErrReturn err = TapiProvider.phoneGetLamp(m_Handle, lampID, out mode); return err == PhoneErrReturn.OK ? mode : (int)err; }
        public int setLamp(int lampID, uint lampMode) { return Track(TapiProvider.phoneSetLamp(m_Handle, lampID, (int)lampMode)); }

        /// <summary>The TAPI lamp mode (LampStates bits) as the pattern it shows.</summary>
        public LampPattern getLampPattern(int lampId)
        {
            // Only the low seven bits are compared, and any value matching none of the five cases
            // maps to Off.
            switch ((LampStates)(getLamp(lampId) & 0x7F))
            {
                case LampStates.Steady: return LampPattern.Steady;
                case LampStates.Wink: return LampPattern.Wink;
                case LampStates.Flash: return LampPattern.Flash;
                case LampStates.Flutter: return LampPattern.Flutter;
                case LampStates.BrokenFlutter: return LampPattern.BrokenFlutter;
                default: return LampPattern.Off;
            }
        }

        /// <summary>Asks the TSP to send the lamp's state again as a PHONE_STATE/LAMP message.</summary>
        public int RefreshLamp(int lampID)
        {
            return SendDevSpecific("LAMP " + lampID);
        }

        public string getData(int dataID)
        {
            IntPtr ptr = TapiProvider.allocBlock(1024);
            string data = string.Empty;
            if (TapiProvider.phoneGetData(m_Handle, dataID, ptr, 1024) == PhoneErrReturn.OK)
                data = Marshal.PtrToStringAnsi(ptr);
            TapiProvider.freeBlock(ptr);
            return data;
        }

        public int setData(int dataID, string data)
        {
            int len;
            IntPtr ptr = TapiProvider.StringToIntPtr(data ?? string.Empty, true, out len);
            int req = TapiProvider.phoneSetData(m_Handle, dataID, ptr, len);
            if (req > 0)
                m_owner.AddRequest(req, this, ptr);
            else
                TapiProvider.FreeStringPtr(ptr);
            return req;
        }

        /// <summary>
        /// Cache of the three status-message masks, refreshed by getPhoneStates. Each setter
        /// re-reads the masks first, so only the named mask changes and the other two keep their
        /// current values.
        /// </summary>
        int phoneStates, buttonModes, buttonStates;
        public int getPhoneStates() { TapiProvider.phoneGetStatusMessages(m_Handle, out phoneStates, out buttonModes, out buttonStates); return phoneStates; }
        public int setPhoneStates(int states) { getPhoneStates(); return setStatusMessages(states, buttonModes, buttonStates); }
        public int getButtonModes() { getPhoneStates(); return buttonModes; }
        public int setButtonModes(int modes) { getPhoneStates(); return setStatusMessages(phoneStates, modes, buttonStates); }
        public int getButtonStates() { getPhoneStates(); return buttonStates; }
        public int setButtonStates(int states) { getPhoneStates(); return setStatusMessages(phoneStates, buttonModes, states); }

        public int setStatusMessages(int phoneStates, int buttonModes, int buttonStates)
        {
            // The result goes straight back to the caller and is not registered as a pending
            // request.
            return TapiProvider.phoneSetStatusMessages(m_Handle, phoneStates, buttonModes, buttonStates);
        }

        public int setDevSpecificStatusMessages(int flags) { return SendDevSpecific("STATUSMESSAGES " + flags); }

        public IPhoneStatus getStatus()
        {
            int size = 1024;
            while (true)
            {
                IntPtr ptr = TapiProvider.AllocHGlobal(size);
                // Same grow-and-retry loop as getDeviceCapabilities. On success the buffer is not
                // freed here but passed to CPhoneStatus.
                size = Marshal.ReadInt32(ptr);
                PhoneErrReturn err = TapiProvider.phoneGetStatus(m_Handle, ptr);
                if ((err == PhoneErrReturn.OK && Marshal.ReadInt32(ptr, 4) > size) || err == PhoneErrReturn.StructureTooSmall)
                {
                    TapiProvider.FreeHGlobal(ptr);
                    size *= 2;
                    continue;
                }
                if (err != PhoneErrReturn.OK)
                {
                    TapiProvider.FreeHGlobal(ptr);
                    return null;
                }
                return new CPhoneStatus(ptr);
            }
        }

        public int keyPress(int keyNumber) { return SendDevSpecific("KEY " + keyNumber); }
        public int DisplayControlStart(DisplayRows rows) { return SendDevSpecific("DISPLAY START " + (int)rows); }
        public int DisplayControlEnd() { return SendDevSpecific("DISPLAY END"); }
        public int LampControlStart(int lamp) { return SendDevSpecific("LAMPCONTROL START " + lamp); }
        /// <summary>
        /// For example, {1, 2, 3} sends "LAMPCONTROL START 1,2,3".
        /// </summary>
        public int LampControlStart(int[] lamps) { return SendDevSpecific("LAMPCONTROL START " + string.Join(",", Array.ConvertAll(lamps, l => l.ToString()))); }
        public int LampControlEnd() { return SendDevSpecific("LAMPCONTROL END"); }
        public int GenerateRing(RingTypes type, int duration) { return SendDevSpecific("RING " + (int)type + " " + duration); }
        public int SendXml(string xml) { return SendDevSpecific("XML " + xml); }

        /// <summary>Sends a text command through phoneDevSpecific; the buffer lives until the reply.</summary>
        public int SendDevSpecific(string data)
        {
            int len;
            IntPtr ptr = TapiProvider.StringToIntPtr(data, true, out len);
            // Passes len + 1, one byte beyond the length StringToIntPtr reports. The buffer is
            // kept until the reply when a request ID is returned, and freed immediately on a
            // negative error.
            int req = TapiProvider.phoneDevSpecific(m_Handle, ptr, len + 1);
            if (req > 0)
                m_owner.AddRequest(req, this, ptr);
            else
                TapiProvider.FreeStringPtr(ptr);
            return req;
        }
    }
}
