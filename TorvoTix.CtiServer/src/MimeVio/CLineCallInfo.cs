/*
 * Wraps a call-information block returned by TAPI. The handle-taking constructor reads the
 * fixed-size header into m_info, copies the whole variable-length block (dwTotalSize bytes) into
 * the managed array m_data, and then frees the native memory at once. Numeric properties read and
 * write fields of m_info directly. Each string property uses a Size field and its matching Offset
 * field in m_info to slice text out of m_data, decoded with m_encoding. Setters change only m_info
 * and m_data is never rewritten, so the string properties keep showing the bytes captured at
 * construction. A static counter tracks instances for leak checking.
 */
namespace MimeVio
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Inheritable class containing information or params about a TAPI Call
    /// </summary>
    public class CLineCallInfo: ILineCallInfo 
    {
        #region Protected Members
        /// <summary>
        /// underlying handle. For internal use only
        /// </summary>
        protected internal IntPtr m_Handle = IntPtr.Zero;

        /// <summary>
        /// Underlying structure being wrapped
        /// </summary>
        protected internal CallInfo m_info;

        /// <summary>
        /// underlying byte array
        /// </summary>
        protected internal byte[] m_data;

        /// <summary>
        /// Encoding used when converting TAPI string to managed strings
        /// </summary>
        protected internal Encoding m_encoding;
        #endregion

        #region IDescributeStructure Implementation
        /// <summary>
        /// total size in bytes of allocated memory for this strcuture
        /// This value is set by you when you pass the object to tapi
        /// </summary>
        public virtual int TotalSize
        {
            // These size values are read-only because they describe the captured buffer; nothing
            // in this class updates them after construction.
            get { return m_info.dwTotalSize; }
        }

        /// <summary>
        /// size in bytes for the complete functionality of this strcuture
        /// This value is set by tapi to tell you how much size you need
        /// </summary>
        public virtual int NeededSize
        {
            get { return m_info.dwNeededSize; }
        }

        /// <summary>
        /// this value is set by tapi to tell you how much was used
        /// </summary>
        public virtual int UsedSize
        {
            get { return m_info.dwUsedSize; }
        }
        #endregion

        #region ILineCallInfo Implementation
        public virtual int Line
        {
            get
            {
                return 0;
            }
            set { }
        }

        public virtual int LineDeviceID
        {
            get { return m_info.dwLineDeviceID; }
            // Like every setter in this class, this writes only to m_info; the change is not
            // copied into m_data or back to any native memory.
            set { m_info.dwLineDeviceID = value; }
        }

        public virtual int AddressID
        {
            get { return m_info.dwAddressID; }
            set { m_info.dwAddressID = value; }
        }

        public virtual int BearerMode
        {
            get { return m_info.dwBearerMode; }
            set { m_info.dwBearerMode = value; }
        }

        public virtual int Rate
        {
            get { return m_info.dwRate; }
            set { m_info.dwRate = value; }
        }

        public virtual int MediaMode
        {
            get { return m_info.dwMediaMode; }
            set { m_info.dwMediaMode = value; }
        }

        public virtual int AppSpecific
        {
            get { return m_info.dwAppSpecific; }
            set { m_info.dwAppSpecific = value; }
        }

        public virtual int CallID
        {
            get { return m_info.dwCallID; }
            set { m_info.dwCallID = value; }
        }

        public virtual int RelatedCallID
        {
            get { return m_info.dwRelatedCallID; }
            set { m_info.dwRelatedCallID = value; }
        }

        //dwCallParamFlags
        public virtual int CallParamFlags
        {
            get { return m_info.dwCallParamFlags; }
            set { m_info.dwCallParamFlags = value; }
        }


        public virtual int CallStates
        {
            get { return m_info.dwCallStates; }
            set { m_info.dwCallStates = value; }
        }

        public virtual int MonitorDigitModes
        {
            get { return m_info.dwMonitorDigitModes; }
            set { m_info.dwMonitorDigitModes = value; }
        }

        public virtual int MonitorMediaModes
        {
            get { return m_info.dwMonitorMediaModes; }
            set { m_info.dwMonitorMediaModes = value; }
        }

        public virtual ILineDialParams DialParams
        {
            // Constructs a new CLineDialParams around m_info.DialParameters on every read, so each
            // access yields a separate wrapper object.
            get { return new CLineDialParams(m_info.DialParameters); }
            set 
            {
                // Copies the four dial fields one at a time instead of replacing DialParameters; a
                // null value throws NullReferenceException on this first read, before any field
                // has changed.
                m_info.DialParameters.dwDialPause = value.DialPause;
                m_info.DialParameters.dwDialSpeed = value.DialSpeed;
                m_info.DialParameters.dwDigitDuration = value.DigitDuration;
                m_info.DialParameters.dwWaitForDialtone = value.WaitForDialtone;
            }

        }

        public virtual int Origin
        {
            get { return m_info.dwOrigin; }
            set { m_info.dwOrigin = value; }
        }

        public virtual int Reason
        {
            get { return m_info.dwReason; }
            set { m_info.dwReason = value; }
        }

        public virtual int CompletionID
        {
            get { return m_info.dwCompletionID; }
            set { m_info.dwCompletionID = value; }
        }

        public virtual int NumOwners
        {
            get { return m_info.dwNumOwners; }
            set { m_info.dwNumOwners = value; }
        }

        public virtual int NumMonitors
        {
            get { return m_info.dwNumMonitors; }
            set { m_info.dwNumMonitors = value; }
        }

        public virtual int CountryCode
        {
            get { return m_info.dwCountryCode; }
            set { m_info.dwCountryCode = value; }
        }

        public virtual int Trunk
        {
            get { return m_info.dwTrunk; }
            set { m_info.dwTrunk = value; }
        }

        public virtual int CallerIDFlags
        {
            get { return m_info.dwCallerIDFlags; }
            set { m_info.dwCallerIDFlags = value; }
        }

        /// <summary>
        /// Byte length of the caller ID text inside m_data; read-only because the text itself
        /// cannot be replaced through this class.
        /// </summary>
        public virtual int CallerIDSize
        {
            get { return m_info.dwCallerIDSize; }
        }

        public virtual string CallerID
        {
            get 
            {
                // A size of zero or less means no caller ID was supplied, so null is returned
                // without touching m_data.
                if (this.CallerIDSize > 0)
                {
                    // For example, with dwCallerIDOffset 200 and dwCallerIDSize 12, bytes 200
                    // through 211 of the captured block are handed to GetString together with
                    // m_encoding.
                    return TapiProvider.GetString(this.m_data, this.m_info.dwCallerIDOffset, this.m_info.dwCallerIDSize, this.m_encoding);
                }
                return null; 
            }
        }

        public virtual int CallerIDNameSize
        {
            get { return m_info.dwCallerIDNameSize; }
        }

        public virtual string CallerIDName
        {
            get 
            {
                if (this.CallerIDNameSize > 0)
                {
                    // Same size-then-slice pattern as CallerID, using the name's own offset and
                    // size pair; each ID and name property below repeats it and returns null when
                    // its size is zero.
                    return TapiProvider.GetString(this.m_data, this.m_info.dwCallerIDNameOffset, this.m_info.dwCallerIDNameSize, this.m_encoding);
                }
                return null; 
            }
        }

        public virtual int CalledIDFlags
        {
            get { return m_info.dwCalledIDFlags; }
            set { m_info.dwCalledIDFlags = value; }
        }

        public virtual int CalledIDSize
        {
            get { return m_info.dwCalledIDSize; }
        }

        public virtual string CalledID
        {
            get 
            {
                if (this.CalledIDSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwCalledIDOffset, this.m_info.dwCalledIDSize, this.m_encoding);
                }
                return null; 
            }
        }

        public virtual int CalledIDNameSize
        {
            get { return m_info.dwCalledIDNameSize; }
        }

        public virtual string CalledIDName
        {
            get 
            {
                if (this.CalledIDNameSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwCalledIDNameOffset, this.m_info.dwCalledIDNameSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int ConnectedIDFlags
        {
            get { return m_info.dwConnectedIDFlags; }
            set { m_info.dwConnectedIDFlags = value; }
        }

        public virtual int ConnectedIDSize
        {
            get { return m_info.dwConnectedIDSize; }
        }

        public virtual string ConnectedID
        {
            get 
            {
                if (this.ConnectedIDSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwConnectedIDOffset, this.m_info.dwConnectedIDSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int ConnectedIDNameSize
        {
            get { return m_info.dwConnectedIDNameSize; }
        }

        public virtual string ConnectedIDName
        {
            get 
            {
                if (this.ConnectedIDNameSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwConnectedIDNameOffset, this.m_info.dwConnectedIDNameSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int RedirectionIDFlags
        {
            get { return m_info.dwRedirectionIDFlags; }
            set { m_info.dwRedirectionIDFlags = value; }
        }

        public virtual int RedirectionIDSize
        {
            get { return m_info.dwRedirectionIDSize; }
        }

        public virtual string RedirectionID
        {
            get 
            {
                if (this.RedirectionIDSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwRedirectionIDOffset, this.m_info.dwRedirectionIDSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int RedirectionIDNameSize
        {
            get { return m_info.dwRedirectionIDNameSize; }
        }

        public virtual string RedirectionIDName
        {
            get 
            {
                if (this.RedirectionIDNameSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwRedirectionIDNameOffset, this.m_info.dwRedirectionIDNameSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int RedirectingIDFlags
        {
            get { return m_info.dwRedirectingIDFlags; }
            set { m_info.dwRedirectingIDFlags = value; }
        }

        public virtual int RedirectingIDSize
        {
            get { return m_info.dwRedirectingIDSize; }
        }

        public virtual string RedirectingID
        {
            get 
            {
                if (this.RedirectingIDSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwRedirectingIDOffset, this.m_info.dwRedirectingIDSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int RedirectingIDNameSize
        {
            get { return m_info.dwRedirectingIDNameSize; }
        }

        public virtual string RedirectingIDName
        {
            get 
            {
                if (this.RedirectingIDNameSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwRedirectingIDNameOffset, this.m_info.dwRedirectingIDNameSize, this.m_encoding);
                }
                return null;
            }
        }

        public virtual int AppNameSize
        {
            get { return m_info.dwAppNameSize; }

        }

        public virtual string AppName
        {
            get 
            {
                if (this.AppNameSize > 0)
                {
                    return TapiProvider.GetString(this.m_data, this.m_info.dwAppNameOffset, this.m_info.dwAppNameSize, this.m_encoding);
                }
                return null; 
            }
        }

        public virtual int DisplayableAddressSize
        {
            get { return m_info.dwDisplayableAddressSize; }
        }

        public virtual string DisplayableAddress
        {
            get 
            {
                // Written with a result variable but behaves like the earlier getters: null unless
                // the size is positive, otherwise the decoded slice of m_data.
                string result = null;
                if (this.DisplayableAddressSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwDisplayableAddressOffset, this.m_info.dwDisplayableAddressSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int CalledPartySize
        {
            get { return m_info.dwCalledPartySize; }
        }

        public virtual string CalledParty
        {
            get 
            {
                string result = null;
                if (this.CalledPartySize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwCalledPartyOffset, this.m_info.dwCalledPartySize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int CommentSize
        {
            get { return m_info.dwCommentSize; }
        }

        public virtual string Comment
        {
            get 
            {
                string result = null;
                if (this.CommentSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwCommentOffset, this.m_info.dwCommentSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int DisplaySize
        {
            get { return m_info.dwDisplaySize; }
        }

        public virtual string Display
        {
            get 
            {
                string result = null;
                if (this.DisplaySize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwDisplayOffset, this.m_info.dwDisplaySize, this.m_encoding);
                }
                return result; 
            }
        }

        public virtual int UserUserInfoSize
        {
            get { return m_info.dwUserUserInfoSize; }
        }

        public virtual string UserUserInfo
        {
            get 
            {
                string result = null;
                if (this.UserUserInfoSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwUserUserInfoOffset, this.m_info.dwUserUserInfoSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int HighLevelCompSize
        {
            get { return m_info.dwHighLevelCompSize; }
        }

        public virtual string HighLevelComp
        {
            get 
            {
                string result = null;
                if (this.HighLevelCompSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwHighLevelCompOffset, this.m_info.dwHighLevelCompSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int LowLevelCompSize
        {
            get { return m_info.dwLowLevelCompSize; }
        }

        public virtual string LowLevelComp
        {
            get 
            {
                string result = null;
                if (this.LowLevelCompSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwLowLevelCompOffset, this.m_info.dwLowLevelCompSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int ChargingInfoSize
        {
            get { return m_info.dwChargingInfoSize; }
        }

        public virtual string ChargingInfo
        {
            get 
            {
                string result = null;
                if (this.ChargingInfoSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwChargingInfoOffset, this.m_info.dwChargingInfoSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int TerminalModesSize
        {
            get { return m_info.dwTerminalModesSize; }
        }

        public virtual string TerminalModes
        {
            get 
            {
                string result = null;
                if (this.TerminalModesSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwTerminalModesOffset, this.m_info.dwTerminalModesSize, this.m_encoding);
                }
                return result;
            }
        }

        public virtual int DevSpecificSize
        {
            get { return m_info.dwDevSpecificSize; }
        }

        public virtual string DevSpecific
        {
            get 
            {
                string result = null;
                if (this.DevSpecificSize > 0)
                {
                    // Device-specific data is returned as decoded text here; the phone
                    // capabilities wrapper exposes its device-specific field as a raw byte array
                    // instead.
                    result = TapiProvider.GetString(this.m_data, this.m_info.dwDevSpecificOffset, this.m_info.dwDevSpecificSize, this.m_encoding);
                }
                return result;
            }
        }
        #endregion


        /// <summary>
        /// Allow internal access to underlying structure
        /// </summary>
        internal CallInfo CallInfo
        {
            // Gives code in the assembly the header itself. Assigning a different header changes
            // what every property reports, because the string getters take offsets and sizes from
            // it while m_data stays as captured.
            get { return m_info; }
            set { m_info = value; }
        }

        #region Construction and Desctruction
        /// <summary>
        /// Creatiotn of empty instance of LineCallInfo 
        /// </summary>
        internal CLineCallInfo()
        {
            // No native block is involved: the handle stays zero and m_data is left null, so a
            // string getter would hand a null buffer to GetString if its size field were ever set
            // positive.
            this.m_Handle = IntPtr.Zero;
            this.m_info = new CallInfo();
            this.m_encoding = TapiProvider.DefaultEncoding;
        }

        /// <summary>
        /// Creation from a Line Handle (not for public use)
        /// This constructor is only to be used internally and never to be provided in a public interface
        /// </summary>
        /// <param name="handle">The handle of memory where data is</param>
        internal CLineCallInfo(int handle) : this(new IntPtr(handle))
        { }

        internal CLineCallInfo(IntPtr handle)
        {
            this.m_Handle = handle;
            // The instance counter is raised in this constructor and lowered in the finalizer.
            blockCount++;
            this.m_info = new CallInfo();
            // Order matters here: the header must be read first to learn dwTotalSize, and the copy
            // must finish before FreeHGlobal releases the block.
            Marshal.PtrToStructure(this.m_Handle, this.m_info);
            // dwTotalSize from the header decides how many bytes are copied; a block reporting
            // 1024 yields a 1024-byte m_data that all Offset fields index into.
            this.m_data = new byte[this.m_info.dwTotalSize];
            Marshal.Copy(this.m_Handle, this.m_data, 0, this.m_data.Length);

            // The native block is released immediately and the handle cleared, so the finalizer
            // does not free it a second time and the object depends only on managed memory from
            // here on.
            TapiProvider.FreeHGlobal(handle);
            this.m_Handle = IntPtr.Zero;
            this.m_encoding = TapiProvider.DefaultEncoding;
        }

        /// <summary>
        /// Frees a native block only if one is still held, which is not the case once the handle
        /// constructor has completed, and then lowers the instance counter.
        /// </summary>
        ~CLineCallInfo()
        {
            if (this.m_Handle != IntPtr.Zero)
            {
                TapiProvider.FreeHGlobal(this.m_Handle);
                this.m_Handle = IntPtr.Zero;
            }
            blockCount--;
        }

        #endregion

        /// <summary>
        /// Lets assembly code choose how later string reads decode bytes; text already returned is
        /// unaffected.
        /// </summary>
        internal Encoding StringEncoding
        {
            get { return this.m_encoding; }
            set { this.m_encoding = value; }
        }

        /// <summary>
        /// Helper static member to aid in debugginf for memory leak tracking
        /// </summary>
        public static int InstanceCount
        {
            // Current value of the counter that the handle constructor raises and the finalizer
            // lowers.
            get { return blockCount; }
        }
        static int blockCount = 0;
    }
}
