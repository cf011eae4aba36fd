/*
 * Turns variable-length TAPI line structures into managed objects. The shared base reads a
 * structure's fixed part from an unmanaged buffer and copies the whole block into a byte array,
 * then frees the buffer. Typed properties then read fixed fields directly, and read strings, byte
 * blocks and embedded entry arrays through the Size/Offset pairs, which are offsets into that
 * copy. Forward entries, park data, translate-caps locations and cards are decoded field by field
 * at fixed DWORD offsets. Every range check compares against the copied length, so reads never go
 * back to unmanaged memory after construction.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MimeVio
{
    // Wrappers over the variable-length TAPI structures that CLine, CCall and CTapiLine fill
    // (lineGetDevCaps, lineGetAddressCaps, lineGetAddressStatus, lineGetCallStatus,
    // lineGetLineDevStatus, lineGetTranslateCaps). Like CLineTranslateOutput, each copies the
    // structure and its variable part out of the TAPI buffer, then hands the buffer back to
    // TapiProvider's pool.

    /// <summary>
    /// The fixed part T is read into m_s and the whole block copied into m_data, whose offsets
    /// are those of the structure's Size/Offset pairs.
    /// </summary>
    public abstract class CTapiStructure<T> where T : class, new()
    {
        /// <summary>
        /// Fixed part of the structure; it stays a default new T() when the handle is zero.
        /// </summary>
        protected internal T m_s = new T();
        /// <summary>
        /// Empty when the handle is zero, which makes every GetString and GetBytes call return an
        /// empty result.
        /// </summary>
        protected internal byte[] m_data = new byte[0];

        /// <summary>
        /// Raised in the constructor and lowered only in the finalizer, so it counts wrappers of
        /// this type not yet finalized, not ones still referenced.
        /// </summary>
        static int blockCount = 0;
        /// <summary>Live wrappers of this structure type, to track leaks as CLineCallInfo does.</summary>
        public static int InstanceCount { get { return blockCount; } }

        ~CTapiStructure()
        {
            blockCount--;
        }

        /// <summary>
        /// Takes ownership of the buffer: it is freed here, so the caller must not use or free the
        /// handle after passing it in.
        /// </summary>
        protected CTapiStructure(IntPtr handle)
        {
            blockCount++;
            if (handle != IntPtr.Zero)
            {
                Marshal.PtrToStructure(handle, m_s);
                // The first DWORD is dwTotalSize. The copy length is at least the fixed part, so a
                // total of 0 still copies Marshal.SizeOf(T) bytes.
                int total = Marshal.ReadInt32(handle);
                m_data = new byte[Math.Max(total, Marshal.SizeOf(typeof(T)))];
                Marshal.Copy(handle, m_data, 0, m_data.Length);
                // After this point only m_s and m_data hold the data; the unmanaged buffer goes
                // back to TapiProvider.
                TapiProvider.FreeHGlobal(handle);
            }
        }

        /// <summary>
        /// Returns empty for a zero or negative size, a zero or negative offset, or a range past
        /// the copied block. For example, offset 200 with size 20 in a 210-byte copy gives empty;
        /// decoding of valid ranges is left to TapiProvider.GetString.
        /// </summary>
        protected internal string GetString(int offset, int size)
        {
            if (size <= 0 || offset <= 0 || offset + size > m_data.Length)
                return string.Empty;
            return TapiProvider.GetString(m_data, offset, size);
        }

        /// <summary>
        /// Uses the same range rule as GetString and returns a new array, so callers may change it
        /// without touching m_data.
        /// </summary>
        protected internal byte[] GetBytes(int offset, int size)
        {
            if (size <= 0 || offset <= 0 || offset + size > m_data.Length)
                return new byte[0];
            byte[] ret = new byte[size];
            Array.Copy(m_data, offset, ret, 0, size);
            return ret;
        }

        /// <summary>
        /// Reads four bytes at an offset from the start of the block, in the machine's byte order.
        /// </summary>
        protected internal int GetInt(int offset)
        {
            return BitConverter.ToInt32(m_data, offset);
        }
    }

    /// <summary>
    /// Line device capabilities: fixed fields come from m_s, and names and info strings come from
    /// the copied block.
    /// </summary>
    public class CLineCapabilities : CTapiStructure<LineDevCaps>, ILineCapabilities
    {
        internal CLineCapabilities(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public string ProviderInfo { get { return GetString(m_s.dwProviderInfoOffset, m_s.dwProviderInfoSize); } }
        public string SwitchInfo { get { return GetString(m_s.dwSwitchInfoOffset, m_s.dwSwitchInfoSize); } }
        public int PermanentLineID { get { return m_s.dwPermanentLineID; } }
        public string LineName { get { return GetString(m_s.dwLineNameOffset, m_s.dwLineNameSize); } }
        public int StringFormat { get { return m_s.dwStringFormat; } }
        public int AddressModes { get { return m_s.dwAddressModes; } }
        public int NumAddresses { get { return m_s.dwNumAddresses; } }
        public int BearerMode { get { return m_s.dwBearerModes; } }
        public int MaxRate { get { return m_s.dwMaxRate; } }
        public int MediaModes { get { return m_s.dwMediaModes; } }
        public int GenToneModes { get { return m_s.dwGenerateToneModes; } }
        public int GenToneMaxNumFreq { get { return m_s.dwGenerateToneMaxNumFreq; } }
        public int GenDigitModes { get { return m_s.dwGenerateDigitModes; } }
        public int MonToneMaxNumFreq { get { return m_s.dwMonitorToneMaxNumFreq; } }
        public int MonToneMaxNumEntries { get { return m_s.dwMonitorToneMaxNumEntries; } }
        public int MonDigitModes { get { return m_s.dwMonitorDigitModes; } }
        public int GatherDigitsMinTimeout { get { return m_s.dwGatherDigitsMinTimeout; } }
        public int GatherDigitsMaxTimeout { get { return m_s.dwGatherDigitsMaxTimeout; } }
        public int MedCtlDigitMaxListSize { get { return m_s.dwMedCtlDigitMaxListSize; } }
        public int MedCtlMediaMaxListSize { get { return m_s.dwMedCtlMediaMaxListSize; } }
        public int MedCtlTonesMaxListSize { get { return m_s.dwMedCtlToneMaxListSize; } }
        public int MedCtlCallStateMaxListSize { get { return m_s.dwMedCtlCallStateMaxListSize; } }
        public int DevCapFlags { get { return m_s.dwDevCapFlags; } }
        /// <summary>The structure holds one value for the whole line, whatever the address.</summary>
        public int getMaxNumActCalls(int address) { return m_s.dwMaxNumActiveCalls; }
        public int AnswerMode { get { return m_s.dwAnswerMode; } }
        /// <summary>
        /// Like getMaxNumActCalls, the address argument is not used.
        /// </summary>
        public int getRingModes(int address) { return m_s.dwRingModes; }
        public int LineStates { get { return m_s.dwLineStates; } }
        /// <summary>
        /// Each read builds a new CLineDialParams from the dial parameters embedded in the fixed
        /// part.
        /// </summary>
        public ILineDialParams MinDialParams { get { return new CLineDialParams(m_s.MinDialParams); } }
        public ILineDialParams MaxDialParams { get { return new CLineDialParams(m_s.MaxDialParams); } }
        public ILineDialParams DefaultDialParams { get { return new CLineDialParams(m_s.DefaultDialParams); } }
        public int NumTerminals { get { return m_s.dwNumTerminals; } }
        public int LineFeatures { get { return m_s.dwLineFeatures; } }
        public int SettableDevStatus { get { return m_s.dwSettableDevStatus; } }
        public string DeviceClasses { get { return GetString(m_s.dwDeviceClassesOffset, m_s.dwDeviceClassesSize); } }
    }

    /// <summary>
    /// Address capabilities of one address, read the same way as the line capabilities.
    /// </summary>
    public class CLineAddressCaps : CTapiStructure<AddressCaps>, ILineAddressCaps
    {
        internal CLineAddressCaps(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public int LineDeviceID { get { return m_s.dwLineDeviceID; } }
        public string Address { get { return GetString(m_s.dwAddressOffset, m_s.dwAddressSize); } }
        public int AddressSharing { get { return m_s.dwAddressSharing; } }
        public int AddressStates { get { return m_s.dwAddressStates; } }
        public int CallInfoStates { get { return m_s.dwCallInfoStates; } }
        public int CallerIDFlags { get { return m_s.dwCallerIDFlags; } }
        public int CalledIDFlags { get { return m_s.dwCalledIDFlags; } }
        public int ConnectedIDFlags { get { return m_s.dwConnectedIDFlags; } }
        public int RedirectionIDFlags { get { return m_s.dwRedirectionIDFlags; } }
        public int RedirectingIDFlags { get { return m_s.dwRedirectingIDFlags; } }
        public int CallStates { get { return m_s.dwCallStates; } }
        public int DialToneModes { get { return m_s.dwDialToneModes; } }
        public int BusyModes { get { return m_s.dwBusyModes; } }
        public int SpecialInfo { get { return m_s.dwSpecialInfo; } }
        public int DisconnectModes { get { return m_s.dwDisconnectModes; } }
        public int MaxNumActiveCalls { get { return m_s.dwMaxNumActiveCalls; } }
        public int MaxNumOnHoldCalls { get { return m_s.dwMaxNumOnHoldCalls; } }
        public int MaxNumOnHoldPendingCalls { get { return m_s.dwMaxNumOnHoldPendingCalls; } }
        public int MaxNumConference { get { return m_s.dwMaxNumConference; } }
        public int MaxNumTransConf { get { return m_s.dwMaxNumTransConf; } }
        public int AddrCapFlags { get { return m_s.dwAddrCapFlags; } }
        public int CallFeatures { get { return m_s.dwCallFeatures; } }
        public int RemoveFromConfCaps { get { return m_s.dwRemoveFromConfCaps; } }
        public int RemoveFromConfState { get { return m_s.dwRemoveFromConfState; } }
        public int TransferModes { get { return m_s.dwTransferModes; } }
        public int ParkModes { get { return m_s.dwParkModes; } }
        public int ForwardModes { get { return m_s.dwForwardModes; } }
        public int MaxForwardEntries { get { return m_s.dwMaxForwardEntries; } }
        public int MaxSpecificEntries { get { return m_s.dwMaxSpecificEntries; } }
        public int MinFwdNumRings { get { return m_s.dwMinFwdNumRings; } }
        public int MaxFwdNumRings { get { return m_s.dwMaxFwdNumRings; } }
        public int MaxCallCompletions { get { return m_s.dwMaxCallCompletions; } }
        public int CallCompletionConds { get { return m_s.dwCallCompletionConds; } }
        public int CallCompletionModes { get { return m_s.dwCallCompletionModes; } }
        public int NumCompletionMessages { get { return m_s.dwNumCompletionMessages; } }
        public int CompletionMsgTextEntrySize { get { return m_s.dwCompletionMsgTextEntrySize; } }
        public string CompletionMsgText { get { return GetString(m_s.dwCompletionMsgTextOffset, m_s.dwCompletionMsgTextSize); } }
        public int AddressFeatures { get { return m_s.dwAddressFeatures; } }
        public int CallFeatures2 { get { return m_s.dwCallFeatures2; } }
    }

    /// <summary>One LINEFORWARD entry of an address status.</summary>
    public class CLineForward : ILineForward
    {
        public int ForwardMode { get; set; }
        /// <summary>
        /// Character count of the decoded string, not the byte size stored in the TAPI entry; it
        /// relies on CallerAddress having been set.
        /// </summary>
        public int CallerAddressSize { get { return CallerAddress.Length; } }
        public string CallerAddress { get; internal set; }
        public int DestCountryCode { get; set; }
        public int DestAddressSize { get { return DestAddress.Length; } }
        public string DestAddress { get; internal set; }
    }

    /// <summary>
    /// The park data that the TSP puts in the device-specific part of a park orbit's address
    /// status: DWORDs park group and call-info flag, then Size/Offset pairs (offsets from the
    /// start of the status block) of the parking, parked and unparking numbers and of a
    /// LINECALLINFO of the parked call.
    /// </summary>
    public class ParkInfo
    {
        /// <summary>
        /// Set only by GetParkInfo; the remaining fields stay 0 or empty when no park data is
        /// present.
        /// </summary>
        public int ParkGroup { get; internal set; }
        public int CallInfoFlag { get; internal set; }
        /// <summary>
        /// Start as empty strings so the getters never return null, even when GetParkInfo finds no
        /// data.
        /// </summary>
        internal string parking = string.Empty;
        internal string parked = string.Empty;
        internal string unparking = string.Empty;
        /// <summary>
        /// Kept for GetLineCallInfo, which copies the parked call's LINECALLINFO out of the same
        /// block.
        /// </summary>
        internal int callInfoSize;
        internal int callInfoOffset;

        public string GetParkingNumber() { return parking; }
        public string GetParkedNumber() { return parked; }
        public string GetUnparkingNumber() { return unparking; }

        public override string ToString()
        {
            return String.Format("Group:{0} CallInfo:{1} Parking:{2} Parked:{3} Unparking:{4}",
                ParkGroup, CallInfoFlag, parking, parked, unparking);
        }
    }

    /// <summary>
    /// Address status, including the forwarding list and the device-specific park data.
    /// </summary>
    public class CLineAddressStatus : CTapiStructure<LineAddressStatus>, ILineAddressStatus
    {
        internal CLineAddressStatus(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public int NumInUse { get { return m_s.dwNumInUse; } }
        public int NumActiveCalls { get { return m_s.dwNumActiveCalls; } }
        public int NumOnHoldCalls { get { return m_s.dwNumOnHoldCalls; } }
        public int NumOnHoldPendCalls { get { return m_s.dwNumOnHoldPendCalls; } }
        public int AddressFeatures { get { return m_s.dwAddressFeatures; } }
        public int NumRingsNoAnswer { get { return m_s.dwNumRingsNoAnswer; } }
        public int ForwardNumEntries { get { return m_s.dwForwardNumEntries; } }
        public int DevSpecificSize { get { return m_s.dwDevSpecificSize; } }
        public byte[] DevSpecificBytes { get { return GetBytes(m_s.dwDevSpecificOffset, m_s.dwDevSpecificSize); } }

        /// <summary>Entry index of the LINEFORWARD array at dwForwardOffset; null when out of range.</summary>
        public ILineForward GetForwardEntry(int index)
        {
            if (index < 0 || index >= m_s.dwForwardNumEntries)
                return null;
            int at = m_s.dwForwardOffset + index * Marshal.SizeOf(typeof(LineForward));
            CLineForward fwd = new CLineForward();
            fwd.ForwardMode = GetInt(at);
            // The address offsets inside an entry are counted from the start of the whole status
            // block, which is why they index m_data directly.
            fwd.CallerAddress = GetString(GetInt(at + 8), GetInt(at + 4));
            fwd.DestCountryCode = GetInt(at + 12);
            fwd.DestAddress = GetString(GetInt(at + 20), GetInt(at + 16));
            return fwd;
        }

        /// <summary>
        /// Needs at least 40 bytes, ten DWORDs: group, flag, three Size/Offset pairs and the
        /// call-info Size/Offset. Shorter or absent data returns a ParkInfo with defaults.
        /// </summary>
        public ParkInfo GetParkInfo()
        {
            ParkInfo info = new ParkInfo();
            int at = m_s.dwDevSpecificOffset;
            if (m_s.dwDevSpecificSize >= 40 && at > 0)
            {
                info.ParkGroup = GetInt(at);
                info.CallInfoFlag = GetInt(at + 4);
                // Each pair stores the size first and the offset second, so the offset is read
                // from the later DWORD.
                info.parking = GetString(GetInt(at + 12), GetInt(at + 8));
                info.parked = GetString(GetInt(at + 20), GetInt(at + 16));
                info.unparking = GetString(GetInt(at + 28), GetInt(at + 24));
                // Both values are only stored here; they are checked against m_data when
                // GetLineCallInfo uses them.
                info.callInfoSize = GetInt(at + 32);
                info.callInfoOffset = GetInt(at + 36);
            }
            return info;
        }

        /// <summary>The parked call's LINECALLINFO carried with the park data, or null.</summary>
        public ILineCallInfo GetLineCallInfo(ParkInfo park)
        {
            // Rejects a missing ParkInfo, an empty call-info block, or one that would run past the
            // copied data.
            if (park == null || park.callInfoSize <= 0 || park.callInfoOffset + park.callInfoSize > m_data.Length)
                return null;
            // A fresh buffer from TapiProvider's pool is filled with the embedded block, so
            // CLineCallInfo can read it the same way the other wrappers read a TAPI buffer.
            IntPtr ptr = TapiProvider.AllocHGlobal(park.callInfoSize);
            Marshal.Copy(m_data, park.callInfoOffset, ptr, park.callInfoSize);
            // The copied block's first DWORD is overwritten with the copied length, so dwTotalSize
            // matches exactly what was copied. For example, a 300-byte block reads back as total
            // 300 whatever it held before.
            Marshal.WriteInt32(ptr, park.callInfoSize);
            // Offsets inside the copied LINECALLINFO are relative to its own start.
            return new CLineCallInfo(ptr);
        }
    }

    /// <summary>
    /// Call status of one call, including the time it entered its current state.
    /// </summary>
    public class CLineCallStatus : CTapiStructure<LineCallStatus>, ILineCallStatus
    {
        internal CLineCallStatus(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public int CallState { get { return m_s.dwCallState; } }
        public int CallStateMode { get { return m_s.dwCallStateMode; } }
        public int CallPrivilege { get { return m_s.dwCallPrivilege; } }
        public int CallFeatures { get { return m_s.dwCallFeatures; } }
        public int CallFeatures2 { get { return m_s.dwCallFeatures2; } }
        public int DevSpecificSize { get { return m_s.dwDevSpecificSize; } }
        public byte[] DevSpecificBytes { get { return GetBytes(m_s.dwDevSpecificOffset, m_s.dwDevSpecificSize); } }
        public DateTime StateEntryTime
        {
            get
            {
                // The date and time fields are combined into one DateTime. Out-of-range fields,
                // such as an all-zero month and day, throw ArgumentOutOfRangeException, which is
                // an ArgumentException, so they give DateTime.MinValue.
                try { return new DateTime(m_s.wYear, m_s.wMonth, m_s.wDay, m_s.wHour, m_s.wMinute, m_s.wSecond, m_s.wMilliseconds); }
                catch (ArgumentException) { return DateTime.MinValue; }
            }
        }
    }

    /// <summary>
    /// Line device status; the setters change only the managed copy m_s, never m_data or the line
    /// itself.
    /// </summary>
    public class CLineDevStatus : CTapiStructure<LineDevStatus>, ILineDevStatus
    {
        internal CLineDevStatus(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        public int NumOpens { get { return m_s.dwNumOpens; } set { m_s.dwNumOpens = value; } }
        public int OpenMediaModes { get { return m_s.dwOpenMediaModes; } set { m_s.dwOpenMediaModes = value; } }
        public int NumActiveCalls { get { return m_s.dwNumActiveCalls; } set { m_s.dwNumActiveCalls = value; } }
        public int NumOnHoldCalls { get { return m_s.dwNumOnHoldCalls; } set { m_s.dwNumOnHoldCalls = value; } }
        public int NumOnHoldPendCalls { get { return m_s.dwNumOnHoldPendCalls; } set { m_s.dwNumOnHoldPendCalls = value; } }
        public int LineFeatures { get { return m_s.dwLineFeatures; } set { m_s.dwLineFeatures = value; } }
        public int NumCallCompletions { get { return m_s.dwNumCallCompletions; } set { m_s.dwNumCallCompletions = value; } }
        public int RingMode { get { return m_s.dwRingMode; } set { m_s.dwRingMode = value; } }
        public int SignalLevel { get { return m_s.dwSignalLevel; } set { m_s.dwSignalLevel = value; } }
        public int BatteryLevel { get { return m_s.dwBatteryLevel; } set { m_s.dwBatteryLevel = value; } }
        public int RoamMode { get { return m_s.dwRoamMode; } set { m_s.dwRoamMode = value; } }
        public int DevStatusFlags { get { return m_s.dwDevStatusFlags; } set { m_s.dwDevStatusFlags = value; } }
        public int TerminalModesSize { get { return m_s.dwTerminalModesSize; } }
        public string TerminalModes { get { return GetString(m_s.dwTerminalModesOffset, m_s.dwTerminalModesSize); } }
        public int DevSpecificSize { get { return m_s.dwDevSpecificSize; } }
        /// <summary>
        /// The device-specific block is decoded as a string here, whereas the address and call
        /// status wrappers return it as bytes.
        /// </summary>
        public string DevSpecific { get { return GetString(m_s.dwDevSpecificOffset, m_s.dwDevSpecificSize); } }
    }

    /// <summary>One LINELOCATIONENTRY of the translate caps.</summary>
    public class CLineLocationEntry : ILineLocationEntry
    {
        public int PermanentLocationID { get; set; }
        /// <summary>
        /// Like the forward entry, these sizes are character counts of the decoded strings.
        /// </summary>
        public int LocationNameSize { get { return LocationName.Length; } }
        public string LocationName { get; internal set; }
        public int CountryCode { get; set; }
        public int CityCodeSize { get { return CityCode.Length; } }
        public string CityCode { get; internal set; }
        public int PreferredCardID { get; set; }
        public int LocalAccessCodeSize { get { return LocalAccessCode.Length; } }
        public string LocalAccessCode { get; internal set; }
        public int LongDistanceAccessCodeSize { get { return LongDistanceAccessCode.Length; } }
        public string LongDistanceAccessCode { get; internal set; }
        public int TollPrefixListSize { get { return TollPrefixList.Length; } }
        public string TollPrefixList { get; internal set; }
        public int CountryID { get; internal set; }
        public int Options { get; internal set; }
        public int CancelCallWaitingSize { get { return CancelCallWaiting.Length; } }
        public string CancelCallWaiting { get; internal set; }
    }

    /// <summary>One LINECARDENTRY of the translate caps.</summary>
    public class CLineCardEntry : ILineCardEntry
    {
        public int PermanentCardID { get; set; }
        public string CardName { get; internal set; }
        public string SameAreaDialingRule { get; internal set; }
        public string LongDistanceDialingRule { get; internal set; }
        public string InternationalDialingRule { get; internal set; }
    }

    /// <summary>
    /// Translate capabilities with their location and card lists, which are decoded on each read.
    /// </summary>
    public class CLineTranslateCaps : CTapiStructure<TranslateCaps>, ILineTranslateCaps
    {
        /// <summary>
        /// A location entry is 17 DWORDs, 68 bytes, and every one of them is read below.
        /// </summary>
        const int LocationEntrySize = 17 * 4;
        /// <summary>
        /// A card entry is 11 DWORDs, 44 bytes; the DWORDs at +12 and +40 are not read.
        /// </summary>
        const int CardEntrySize = 11 * 4;

        internal CLineTranslateCaps(IntPtr handle) : base(handle) { }

        public int TotalSize { get { return m_s.dwTotalSize; } }
        public int NeededSize { get { return m_s.dwNeededSize; } }
        public int UsedSize { get { return m_s.dwUsedSize; } }
        /// <summary>
        /// The list getters loop on m_s.dwNumLocations and m_s.dwNumCards, so setting NumLocations
        /// or NumCards changes how many entries they try to read.
        /// </summary>
        public int NumLocations { get { return m_s.dwNumLocations; } set { m_s.dwNumLocations = value; } }
        public int LocationListSize { get { return m_s.dwLocationListSize; } }
        public int CurrentLocationID { get { return m_s.dwCurrentLocationID; } set { m_s.dwCurrentLocationID = value; } }
        public int NumCards { get { return m_s.dwNumCards; } set { m_s.dwNumCards = value; } }
        public int CurrentPreferredCardID { get { return m_s.dwCurrentPreferredCardID; } set { m_s.dwCurrentPreferredCardID = value; } }

        /// <summary>
        /// A new list is built on every read. Reading stops at the first entry that would run past
        /// the copied data: with offset 100, three entries and a 250-byte copy, entries end at 168
        /// and 236, and the third would end at 304, so two entries are returned.
        /// </summary>
        public ArrayList LocationList
        {
            get
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < m_s.dwNumLocations; i++)
                {
                    int at = m_s.dwLocationListOffset + i * LocationEntrySize;
                    if (at + LocationEntrySize > m_data.Length)
                        break;
                    CLineLocationEntry e = new CLineLocationEntry();
                    e.PermanentLocationID = GetInt(at);
                    // Each string pair stores the size before the offset, and offsets are counted
                    // from the start of the whole translate-caps block.
                    e.LocationName = GetString(GetInt(at + 8), GetInt(at + 4));
                    e.CountryCode = GetInt(at + 12);
                    e.CityCode = GetString(GetInt(at + 20), GetInt(at + 16));
                    e.PreferredCardID = GetInt(at + 24);
                    e.LocalAccessCode = GetString(GetInt(at + 32), GetInt(at + 28));
                    e.LongDistanceAccessCode = GetString(GetInt(at + 40), GetInt(at + 36));
                    e.TollPrefixList = GetString(GetInt(at + 48), GetInt(at + 44));
                    e.CountryID = GetInt(at + 52);
                    e.Options = GetInt(at + 56);
                    e.CancelCallWaiting = GetString(GetInt(at + 64), GetInt(at + 60));
                    list.Add(e);
                }
                return list;
            }
        }

        /// <summary>
        /// Cards are read with the same early-stop rule. With offset 100 and a 180-byte copy, the
        /// first card ends at 144 and the second would end at 188, so only one is returned.
        /// </summary>
        public ArrayList CardList
        {
            get
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < m_s.dwNumCards; i++)
                {
                    int at = m_s.dwCardListOffset + i * CardEntrySize;
                    if (at + CardEntrySize > m_data.Length)
                        break;
                    CLineCardEntry e = new CLineCardEntry();
                    e.PermanentCardID = GetInt(at);
                    e.CardName = GetString(GetInt(at + 8), GetInt(at + 4));
                    // The dialing rules start at +16; the DWORD at +12, between the name and the
                    // rules, is skipped.
                    e.SameAreaDialingRule = GetString(GetInt(at + 20), GetInt(at + 16));
                    e.LongDistanceDialingRule = GetString(GetInt(at + 28), GetInt(at + 24));
                    e.InternationalDialingRule = GetString(GetInt(at + 36), GetInt(at + 32));
                    list.Add(e);
                }
                return list;
            }
        }
    }
}
