using System;
using System.Collections;
using System.Linq;
using System.Text;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    /// Describes a telephone call
    /// </summary>
    [Serializable]
    public class CallDescriptor : ICloneable
    {
        protected string m_displayID = string.Empty;
        protected string m_callerID = string.Empty;
        protected string m_callerName = string.Empty;
        protected string m_calledID = string.Empty;
        protected string m_calledName = string.Empty;
        protected string m_redirectID = string.Empty;
        protected string m_redirectName = string.Empty;
        protected string m_parkLoc = string.Empty;
        protected int m_handle;
        protected int m_trunk;
        protected int m_address;
        protected int m_kind;
        protected CallStates m_state;
        protected CallStates m_prevState;
        protected DateTime m_createTime;
        protected DateTime m_lastChangeTime;
        protected DateTime m_connectTime;
        protected bool m_outbound;
        protected CallOrigins m_origin;
        protected bool m_isChild;
        protected bool m_hidden;
        protected bool m_valid;
        protected bool m_isConf;
        protected bool m_isConsult;
        protected bool m_connected;
        protected bool m_recalling; // Is this call the recall to subscribed number?
        protected ArrayList m_kids;
        protected bool m_redirect;
        protected int m_completionId;
        protected CallReasons m_reason;
        /// <summary>
        /// Handles come from one static counter shared by all descriptors. The counter wraps
        /// between FIRST_HANDLE and MAX_HANDLE, so a handle repeats after about 2048 constructions.
        /// </summary>
        private const int FIRST_HANDLE = 0x10000;
        private const int MAX_HANDLE = 0x11000;
        private static int NextHandle = FIRST_HANDLE;
        private static readonly object s_handleLock = new object();

        /// <summary>
        /// Default constructor
        /// </summary>
        public CallDescriptor()
        {
            this.m_displayID = string.Empty;
            this.m_callerID = string.Empty;
            this.m_callerName = string.Empty;
            this.m_calledID = string.Empty;
            this.m_calledName = string.Empty;
            this.m_redirectID = string.Empty;
            this.m_redirectName = string.Empty;
            this.m_parkLoc = string.Empty;
            // The counter advances here and again at the assignment below, so handles step by two:
            // the first descriptor gets 0x10001 and the next gets 0x10003. Once the counter passes
            // MAX_HANDLE it restarts at FIRST_HANDLE, and handles run 0x10000, 0x10002 and so on.
            lock (s_handleLock)
            {
                CallDescriptor.NextHandle++;
                if (CallDescriptor.NextHandle > MAX_HANDLE)
                    CallDescriptor.NextHandle = FIRST_HANDLE;
                this.m_handle = CallDescriptor.NextHandle++;
            }
            // -1 means no line and no extension until one is set. ToString shows the trunk only
            // when it is above zero.
            this.m_trunk = -1;
            this.m_address = -1;
            this.m_state = CallStates.Unknown;
            this.m_createTime = DateTime.Now;
            this.m_lastChangeTime = DateTime.Now;
            // MinValue means never connected. The State setter fills this in only while it still
            // holds MinValue.
            this.m_connectTime = DateTime.MinValue;
            this.m_outbound = false;
            this.m_origin = CallOrigins.Unknown;
            this.m_isChild = false;
            this.m_hidden = false;
            this.m_valid = false;
            this.m_connected = false;
            this.m_isConf = false;
            this.m_isConsult = false;
            this.m_kind = 1;
            // Children are stored as boxed int handles, not as descriptors.
            this.m_kids = ArrayList.Synchronized(new ArrayList());
            this.m_redirect = false;
            this.m_recalling = false;
            this.m_completionId = 0;
            this.m_reason = CallReasons.Direct;
        }

        /// <summary>
        /// Factory method to create a call descriptor from a string in the INI format
        /// </summary>
        /// <param name="text">The string to convert from</param>
        /// <returns></returns>
        public static CallDescriptor fromIniString(string text)
        {
            // Building the result uses up a handle from the shared counter, even when the text
            // supplies its own Handle line.
            CallDescriptor cd = new CallDescriptor();

            // Any failure, such as null text or a non-numeric value, is logged and the partly
            // filled descriptor is returned. Fields read before the bad line keep their values and
            // later lines are skipped.
            try
            {
                // Only CRLF separates lines, and blank lines are dropped.
                string[] sarray = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in sarray)
                {
                    int pos;

                    pos = s.IndexOf('=');
                    // A line with no '=' or one starting with '=' has no tag and is ignored.
                    if (pos <= 0)
                        continue;

                    string tag, value;

                    tag = s.Substring(0, pos);
                    // The value runs to the end of the line, so it may itself contain '='.
                    value = s.Substring(pos + 1);

                    // Tags match without regard to case, and unknown tags are ignored. State is
                    // set through the property, so it also records the previous state and change
                    // time, and for Connected also sets the connect time and IsValid.
                    if (string.Compare(tag, "Handle", true) == 0)
                        cd.Handle = int.Parse(value);
                    else if (string.Compare(tag, "Address", true) == 0)
                        cd.Address = int.Parse(value);
                    else if (string.Compare(tag, "State", true) == 0)
                        cd.State = (CallStates)int.Parse(value);
                    else if (string.Compare(tag, "Reason", true) == 0)
                        cd.Reason = (CallReasons)int.Parse(value);
                    else if (string.Compare(tag, "Origin", true) == 0)
                        cd.Origin = (CallOrigins)int.Parse(value);
                    else if (string.Compare(tag, "Trunk", true) == 0)
                        cd.Trunk = int.Parse(value);
                    else if (string.Compare(tag, "CallerID", true) == 0)
                        cd.CallerID = value;
                    else if (string.Compare(tag, "CallerName", true) == 0 || string.Compare(tag, "CallerIDName", true) == 0)
                        cd.CallerName = value;
                    else if (string.Compare(tag, "CalledID", true) == 0)
                        cd.CalledID = value;
                    else if (string.Compare(tag, "CalledName", true) == 0 || string.Compare(tag, "CalledIDName", true) == 0)
                        cd.CalledName = value;
                    else if (string.Compare(tag, "RedirectingID", true) == 0)
                        cd.RedirectingID = value;
                    else if (string.Compare(tag, "RedirectingName", true) == 0 || string.Compare(tag, "RedirectingIDName", true) == 0)
                        cd.RedirectingName = value;
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CallDescriptor.fromIniString Error: {0}", e.Message);
            }

            return cd;
        }

        /// <summary>
        /// Returns a human-readable string describing this object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string result = String.Empty;

            // Each part appears only when its ID is non-empty, and a name follows its ID after a
            // slash. For example, caller 100 named Desk, called 200, address 5, trunk -1, handle
            // 0x10001, kind 1, Connected gives "Caller: 100/Desk; Called: 200; Key 5; Handle
            // 10001; Kind 1; State Connected".
            if (m_callerID != null && m_callerID.Length > 0)
            {
                result = String.Format("Caller: {0}", m_callerID);
                if (m_callerName != null && m_callerName.Length > 0)
                {
                    result += "/" + m_callerName;
                }

                result += "; ";
            }

            if (m_calledID != null && m_calledID.Length > 0)
            {
                result += String.Format("Called: {0}", m_calledID);
                if (m_calledName != null && m_calledName.Length > 0)
                {
                    result += "/" + m_calledName;
                }
            }
            if (result.Length > 0) result += "; ";
            // The trunk is included only when positive, so both the default -1 and 0 are left out.
            // The handle is printed in hex.
            if (m_trunk > 0)
                result += string.Format("Key {0}; Trunk {1}; Handle {2}; Kind {3}; State {4}",
                                            m_address,
                                            m_trunk,
                                            Convert.ToString(m_handle, 16),
                                            m_kind,
                                            m_state);
            else
                result += string.Format("Key {0}; Handle {1}; Kind {2}; State {3}",
                                            m_address,
                                            Convert.ToString(m_handle, 16),
                                            m_kind,
                                            m_state);

            return result;
        }

        /// <summary>
        /// Returns a string in the INI format describing this object, including names
        /// </summary>
        public string ToIniString()
        {
            return ToIniString(true);
        }

        /// <summary>
        /// Returns a string in the INI format describing this object
        /// </summary>
        /// <param name="includeNames">Whether to include the caller/called names</param>
        public string ToIniString(bool includeNames)
        {
            StringBuilder sb = new StringBuilder();

            // Numeric fields are always written, as integers. String fields are written only when
            // non-empty. Every line ends with CRLF, the separator fromIniString splits on.
            sb.Append("Handle=");
            sb.Append(m_handle.ToString());
            sb.Append("\r\n");

            sb.Append("State=");
            sb.Append(((int)m_state).ToString());
            sb.Append("\r\n");

            sb.Append("Address=");
            sb.Append(Convert.ToString(m_address));
            sb.Append("\r\n");

            sb.Append("Reason=");
            // Writing has a side effect: a Reason of None is stored back as Direct, so Reason
            // reads Direct afterwards.
            if (m_reason == CallReasons.None)
                m_reason = CallReasons.Direct;
            sb.Append((int)m_reason);
            sb.Append("\r\n");

            sb.Append("Origin=");
            sb.Append(((int)m_origin).ToString());
            sb.Append("\r\n");

            if (!string.IsNullOrEmpty(m_calledID))
            {
                sb.Append("CalledID=");
                sb.Append(m_calledID);
                sb.Append("\r\n");
            }

            // Names are written only when includeNames is true.
            if (includeNames && !string.IsNullOrEmpty(m_calledName))
            {
                sb.Append("CalledIDName=");
                sb.Append(m_calledName);
                sb.Append("\r\n");
            }

            if (!string.IsNullOrEmpty(m_callerID))
            {
                sb.Append("CallerID=");
                sb.Append(m_callerID);
                sb.Append("\r\n");
            }

            if (includeNames && !string.IsNullOrEmpty(m_callerName))
            {
                sb.Append("CallerIDName=");
                sb.Append(m_callerName);
                sb.Append("\r\n");
            }

            if (!string.IsNullOrEmpty(m_redirectID))
            {
                sb.Append("RedirectingID=");
                sb.Append(m_redirectID);
                sb.Append("\r\n");
            }

            if (includeNames && !string.IsNullOrEmpty(m_redirectName))
            {
                sb.Append("RedirectingIDName=");
                sb.Append(m_redirectName);
                sb.Append("\r\n");
            }

            return sb.ToString();
        }

        public object Clone()
        {
            // This throwaway instance still advances the shared handle counter. If the copy below
            // fails, it is what gets returned, with its own new handle.
            CallDescriptor result = new CallDescriptor();
            try
            {
                // The copy is shallow. It keeps the same handle, so it Equals the original. It
                // also shares the same child list, so AddChild or RemoveChild on either one shows
                // in both.
                result = this.MemberwiseClone() as CallDescriptor;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// The string shown when the call is made, e.g. the phone number or an alias
        /// </summary>
        public string DisplayID
        {
            get
            {
                return m_displayID;
            }
            set
            {
                m_displayID = value;
            }
        }

        /// <summary>
        /// The phone number or other identification of the caller
        /// </summary>
        public string CallerID
        {
            get
            {
                return m_callerID;
            }
            set
            {
                m_callerID = value;
            }
        }

        /// <summary>
        /// The name of the caller as derived from the telephone system
        /// </summary>
        public string CallerName
        {
            get
            {
                return m_callerName;
            }
            set
            {
                m_callerName = value;
            }
        }

        /// <summary>
        /// The number of the called party
        /// </summary>
        public string CalledID
        {
            get
            {
                return m_calledID;
            }
            set
            {
                m_calledID = value;
            }
        }

        /// <summary>
        /// The name of the called party as derived from the telephone system
        /// </summary>
        public string CalledName
        {
            get
            {
                return m_calledName;
            }
            set
            {
                m_calledName = value;
            }
        }

        /// <summary>
        /// The number from which the call was redirected
        /// </summary>
        public string RedirectingID
        {
            get
            {
                return m_redirectID;
            }
            set
            {
                m_redirectID = value;
            }
        }

        /// <summary>
        /// The name of the party from which the call was redirected
        /// </summary>
        public string RedirectingName
        {
            get
            {
                return m_redirectName;
            }
            set
            {
                m_redirectName = value;
            }
        }

        /// <summary>
        /// The unique handle assigned to this call
        /// </summary>
        public int Handle
        {
            get
            {
                return m_handle;
            }
            set
            {
                m_handle = value;
            }
        }

        /// <summary>
        /// For calls that involve a line, this is the line number on which the call occurs
        /// Set to -1 if the call is not on a line
        /// </summary>
        public int Trunk
        {
            get
            {
                return m_trunk;
            }
            set
            {
                m_trunk = value;
            }
        }

        /// <summary>
        /// The telephone extension on which this call occurs
        /// </summary>
        public int Address
        {
            get
            {
                return m_address;
            }
            set
            {
                m_address = value;
            }
        }

        /// <summary>
        /// Call Kind: 1 - Voice, 2 - Text
        /// </summary>
        public int Kind
        {
            get
            {
                return m_kind;
            }
            set
            {
                m_kind = value;
            }
        }

        /// <summary>
        /// The current call state
        /// </summary>
        public CallStates State
        {
            get
            {
                return m_state;
            }
            set
            {
                // The previous state and change time move only on a real change. Setting the same
                // state again leaves them as they are.
                if (value != m_state)
                {
                    m_prevState = m_state;
                    m_lastChangeTime = DateTime.Now;
                }
                m_state = value;
                // HasBeenConnected becomes true once the call has moved on from Connected, not
                // when it enters Connected. Nothing here clears it.
                if (m_prevState == CallStates.Connected)
                    m_connected = true;
                // Entering Connected marks the call valid. The connect time is taken only on the
                // first connection, so a later reconnect keeps the original time.
                if (m_state == CallStates.Connected)
                {
                    m_valid = true;
                    if (m_connectTime.Equals(DateTime.MinValue))
                    {
                        m_connectTime = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// The prior call state, if any
        /// </summary>
        public CallStates PreviousState
        {
            get
            {
                return m_prevState;
            }
            set
            {
                m_prevState = value;
            }
        }

        /// <summary>
        /// Whether this is an outgoing call 
        /// </summary>
        public bool Outbound
        {
            get
            {
                return m_outbound;
            }
            set
            {
                // Setting Outbound also overwrites Origin. Setting Origin directly changes neither
                // Outbound nor Inbound.
                m_outbound = value;
                if (m_outbound)
                {
                    Origin = CallOrigins.Outbound;
                }
                else
                {
                    Origin = CallOrigins.Inbound;
                }
            }
        }

        /// <summary>
        /// Whether this is an incoming call
        /// </summary>
        public bool Inbound
        {
            // Follows only the Outbound flag, not Origin, so a call whose origin is Unknown still
            // reads as inbound.
            get { return !m_outbound; }
        }

        /// <summary>
        /// The call origin
        /// </summary>
        public CallOrigins Origin
        {
            get
            {
                return m_origin;
            }
            set
            {
                m_origin = value;
            }
        }

        /// <summary>
        /// For calls that are parked, this is the location in which they are parked
        /// </summary>
        public string ParkLocation
        {
            get
            {
                return m_parkLoc;
            }
            set
            {
                m_parkLoc = value;
            }
        }

        /// <summary>
        /// Whether this is a member of a larger call set
        /// </summary>
        public bool IsChildCall
        {
            get
            {
                return m_isChild;
            }
            set
            {
                m_isChild = value;
            }
        }

        /// <summary>
        /// Whether the call has been hidden from the user interface
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return m_hidden;
            }
            set
            {
                m_hidden = value;
            }
        }

        /// <summary>
        /// Whether the call is connected to a party or conferenced
        /// </summary>
        public bool IsValid
        {
            get
            {
                return m_valid;
            }
            set
            {
                m_valid = value;
            }
        }

        /// <summary>
        /// Whether the call is a conference call
        /// </summary>
        public bool IsConferenceCall
        {
            get
            {
                return m_isConf;
            }
            set
            {
                m_isConf = value;
            }
        }

        /// <summary>
        /// Whether the call is a consultation call
        /// </summary>
        public bool IsConsultCall
        {
            get
            {
                return m_isConsult;
            }
            set
            {
                m_isConsult = value;
            }
        }

        /// <summary>
        /// Whether this call descriptor represents the recall to a subscribed number
        /// </summary>
        public bool IsRecalling
        {
            get
            {
                return m_recalling;
            }
            set
            {
                m_recalling = value;
            }
        }

        /// <summary>
        /// The time at which the call was first created
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return m_createTime;
            }
            set
            {
                m_createTime = value;
            }
        }

        /// <summary>
        /// The time at which the call first was answered
        /// </summary>
        public DateTime ConnectTime
        {
            get
            {
                return m_connectTime;
            }
            set
            {
                m_connectTime = value;
            }
        }

        /// <summary>
        /// The time of the last state change for this call
        /// </summary>
        public DateTime LastStateChangeTime
        {
            get
            {
                return m_lastChangeTime;
            }
            set
            {
                m_lastChangeTime = value;
            }
        }

        /// <summary>
        /// Whether the call has ever gone to the Connected state
        /// </summary>
        public bool HasBeenConnected
        {
            get
            {
                return m_connected;
            }
            set
            {
                m_connected = value;
            }
        }

        /// <summary>
        /// Whether the call can be redirected to:
        /// - Has a state of Offering
        /// - Has the redirection capability
        /// </summary>
        public bool CanRedirect
        {
            get
            {
                // The setter stores only the capability, while the getter also requires Offering.
                // Setting true and reading back in any other state therefore yields false.
                return m_redirect && (m_state == CallStates.Offering);
            }
            set
            {
                m_redirect = value;
            }
        }

        /// <summary>
        /// Identifier that can be used with CompleteCall to allow for redial of calls
        /// </summary>
        public int CompletionId
        {
            get
            {
                return m_completionId;
            }
            set
            {
                m_completionId = value;
            }
        }

        /// <summary>
        /// An identifier that is returned with a call failure, stating the possible reason for the failure
        /// </summary>
        public CallReasons Reason
        {
            get { 
                return m_reason; 
            }
            set { 
                m_reason = value; 
            }
        }

        /// <summary>
        /// Indicates the number of children associated with this call
        /// </summary>
        public int ChildCallCount
        {
            get
            {
                if (m_kids == null)
                    return 0;
                return m_kids.Count;
            }
        }

        /// <summary>
        /// Retrieves the handle for a child at the specified index
        /// </summary>
        /// <param name="idx">The child index</param>
        /// <returns>The child call handle, or -1 on error</returns>
        public int GetChildHandleAt(int idx)
        {
            if (m_kids == null)
                return -1;
            // A negative or out-of-range index returns -1 instead of throwing.
            if (idx < 0 || idx >= m_kids.Count)
                return -1;
            return (int)m_kids[idx];
        }

        /// <summary>
        /// Determines if a call handle represents a child
        /// </summary>
        /// <param name="handle">The handle of the call to check</param>
        /// <returns>True if the call is a child call</returns>
        public bool HasChild(int handle)
        {
            int h;
            // Linear scan over the boxed handles, comparing by value.
            for (int i = 0; i < m_kids.Count; i++)
            {
                h = (int)m_kids[i];
                if (h == handle)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a call descriptor to the list of children of this call
        /// </summary>
        /// <param name="handle">The handle of the child call</param>
        public void AddChild(int handle)
        {
            // A duplicate handle is ignored, so a handle added through this method appears only
            // once.
            if (!HasChild(handle))
            {
                // Add as child
                m_kids.Add(handle);
            }
        }

        /// <summary>
        /// Removes a call from the list of children of this call
        /// </summary>
        /// <param name="handle">The handle of the child call</param>
        public void RemoveChild(int handle)
        {
            try
            {
                // Removing a handle that is not present does nothing.
                m_kids.Remove(handle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Erases all of the child calls associated with this call
        /// </summary>
        public void RemoveAllChildren()
        {
            if (m_kids != null)
            {
                m_kids.Clear();
            }
        }

        /// <summary>
        /// Call descriptors are equivalent if their handles are
        /// </summary>
        /// <param name="obj">The call</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality rests on the handle alone. Two descriptors with different details but the
            // same handle are therefore equal, for example after the counter wraps or after
            // fromIniString reads a Handle line.
            if (obj is CallDescriptor)
            {
                return (((CallDescriptor)obj).Handle == m_handle);
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Hashes the handle so that equal descriptors hash alike, as hashed collections require.
        /// </summary>
        public override int GetHashCode()
        {
            return m_handle.GetHashCode();
        }
    }

    /// <summary>
    /// Helper class for CallDescriptor, internally represents the descriptor using an subclassable collection
    /// </summary>
    [Serializable]
    public class CallDescriptorList : ICollection
    {
        protected ArrayList m_list;

        /// <summary>
        /// Constructs an empty instance of the class
        /// </summary>
        public CallDescriptorList()
        {
            m_list = ArrayList.Synchronized(new ArrayList());
        }

        /// <summary>
        /// The internal collection storing the CallDescriptor objhects
        /// </summary>
        public ArrayList List
        {
            get
            {
                return m_list;
            }
            set
            {
                // Replacing the list drops the synchronized wrapper unless the caller supplies
                // one.
                m_list = value;
            }
        }

        /// <summary>
        /// Removes all of the call descriptors present in the collection
        /// </summary>
        public void Clear()
        {
            m_list.Clear();
        }

        /// <summary>
        /// Adds a call descriptor to the end of the collection
        /// </summary>
        /// <param name="desc">The call descriptor</param>
        public void Add(CallDescriptor desc)
        {
            int idx;
            // A descriptor whose handle is already present replaces the old entry and keeps its
            // position, so Add leaves at most one entry per handle.
            idx = this.IndexOf(desc.Handle);
            if (idx < 0)
            {
                m_list.Add(desc);
            }
            else
            {
                m_list[idx] = desc;
            }
        }

        /// <summary>
        /// Removes the call descriptor at the specified index
        /// </summary>
        /// <param name="index">The call descriptor index</param>
        public void RemoveAt(int index)
        {
            // Throws IndexOutOfRangeException rather than the ArgumentOutOfRangeException that
            // ArrayList itself throws.
            if (index >= Count || index < 0)
                throw new IndexOutOfRangeException("The supplied index is out of range");


            m_list.RemoveAt(index);
        }

        /// <summary>
        /// Removes the call descriptor from the collection
        /// </summary>
        /// <param name="desc">The call descriptor</param>
        public void Remove(CallDescriptor desc)
        {
            try
            {
                // ArrayList.Remove matches with Equals, so this removes the first entry with the
                // same handle, not necessarily this instance. Nothing happens when no entry
                // matches.
                m_list.Remove(desc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Retrieves the call descriptor at the specified index
        /// </summary>
        public CallDescriptor this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                    throw new IndexOutOfRangeException("The supplied index is out of range");

                return (CallDescriptor)m_list[index];
            }
            set
            {
                if (index >= Count || index < 0)
                    throw new IndexOutOfRangeException("The supplied index is out of range");

                m_list[index] = value;
            }
        }

        /// <summary>
        /// Locates a call descrupot by its handle
        /// </summary>
        /// <param name="handle">The call descriptor handle</param>
        public CallDescriptor Find(int handle)
        {
            CallDescriptor desc;

            for (int i = 0; i < m_list.Count; i++)
            {
                desc = (CallDescriptor)m_list[i];

                if (desc.Handle == handle)
                    return desc;
            }

            // Null when no entry has the handle.
            return null;
        }

        /// <summary>
        /// Inserts the call descriptor at the specified index.
        /// </summary>
        /// <param name="index">The call descriptor index</param>
        /// <param name="desc">The call descriptor</param>
        public void Insert(int index, CallDescriptor desc)
        {
            // Unlike Add, this does not check handles, so it can place a second entry with a
            // handle that is already present.
            m_list.Insert(index, desc);
        }

        /// <summary>
        /// Copies the contents of the list into an external array
        /// </summary>
        /// <param name="array">The external array</param>
        /// <param name="index">The external array index at which to start copying</param>
        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the zero-based index of the specified call descriptor, or -1 if it is not in the list.
        /// </summary>
        /// <param name="desc">The call descriptor</param>
        public int IndexOf(CallDescriptor desc)
        {
            // Matches with Equals, and so by handle.
            return m_list.IndexOf(desc);
        }

        /// <summary>
        /// Locates the call descriptor by its handle
        /// </summary>
        /// <param name="handle">The handle</param>
        public int IndexOf(int handle)
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                if (handle == ((CallDescriptor)m_list[i]).Handle)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns a value indicating if the call descriptor is contained in the collection
        /// </summary>
        /// <param name="desc">The call descriptor</param>
        public bool Contains(CallDescriptor desc)
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                // Compares handles only, the same way IndexOf does.
                if (desc.Handle == ((CallDescriptor)m_list[i]).Handle)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The number of call descriptor elements in the collection
        /// </summary>
        public int Count
        {
            get { return m_list.Count; }
        }
        public object SyncRoot
        {
            get { return this; }
        }
        public bool IsSynchronized
        {
            get { return false; }
        }
        public IEnumerator GetEnumerator()
        {
            // Enumerates the inner list directly. Adding or removing entries during enumeration
            // makes the enumerator throw on its next step.
            return m_list.GetEnumerator();
        }

        /// <summary>
        /// Returns a human-readable string describing all of the call descriptors in the collection
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            CallDescriptor desc;

            for (int i = 0; i < m_list.Count; i++)
            {
                desc = this[i];
                sb.Append(desc.ToString());
                // One descriptor per line, separated by a bare LF.
                sb.Append("\n");
            }
            return sb.ToString();
        }
    }
}
