/*
 * Models one row of the call table, built from a quick message, a phone message or a call
 * descriptor. Only the call constructor sets IsCall and creates the calls list, so the call-list
 * methods act only on call entries. Calls are kept one per handle: addCall and replaceCall
 * overwrite a descriptor with the same handle and append otherwise, and removeCall reports how
 * many remain. When an inbound caller ID changes on a displayed entry, replaceCall clears the
 * displayed and lookup-done flags. ToString renders call entries as text, bracketing conference
 * members and appending contact names to short numbers; message entries render as an empty string.
 */
using System;

using System.Text;

using TorvoTix.QuickMessage;
using TorvoTix.Directory;
using ElriNia;
using WaveLib;


namespace CtiClientCommon
{
    [Serializable]
    public class CallTableEntry
    {
        /// <summary>
        /// ToString casts this owner to ITelephonyApplication to look up contact names.
        /// </summary>
        internal ICtiClient m_owner;
        /// <summary>
        /// No constructor sets this field, so Parent returns null unless the field is assigned
        /// through its internal access.
        /// </summary>
        internal CallTableEntry m_parent;
        internal QMsgMessage m_msg;
        internal PhoneMsg m_phMsg;
        internal bool m_entryDisplayed;
        internal bool m_isCall;
        internal string m_contactNumber = string.Empty;
        internal string m_contactName = string.Empty;
        internal string m_note = string.Empty;
        internal bool m_gotResponse;
        /// <summary>
        /// Set to now by the call constructor and by ReplyReceived = true, and set to
        /// DateTime.MinValue by ReplyReceived = false.
        /// </summary>
        internal DateTime responseTime;
        internal DateTime sendTime;
        /// <summary>
        /// Null for message entries, so there FirstCall returns null, CallCount, removeCall and
        /// getCallAt return zero or null, and addCall does nothing.
        /// </summary>
        internal CallDescriptorList calls;
        internal RecordingSession m_session;
        internal RecordMode recordState;
        internal string display;
        internal string m_responseText = string.Empty;
        internal string m_recip = string.Empty;
        internal bool m_lookupDone;

        public virtual CallTableEntry Parent
        {
            get { return m_parent; }
        }

        public virtual CallDescriptor FirstCall
        {
            get
            {
                CallDescriptor call = null;
                if (calls != null && calls.Count > 0)
                {
                    call = calls[0];
                }
                return call;
            }
        }

        public virtual int CallCount
        {
            get
            {
                int count = 0;
                if (calls != null)
                {
                    count = calls.Count;
                }
                return count;
            }
        }

        public virtual QMsgMessage QMessage
        {
            get { return m_msg; }
            set { m_msg = value; }
        }

        public virtual PhoneMsg PhoneMessage
        {
            get { return m_phMsg; }
            set { m_phMsg = value; }
        }

        public virtual bool entryDisplayed
        {
            get { return m_entryDisplayed; }
            set { m_entryDisplayed = value; }
        }

        public virtual bool IsCall
        {
            get { return m_isCall; }
        }

        public virtual bool ReplyReceived
        {
            get { return m_gotResponse; }
            set 
            { 
                m_gotResponse = value;
                if (value)
                {
                    responseTime = DateTime.Now;
                }
                else
                {
                    responseTime = DateTime.MinValue;
                }
            }
        }

        public virtual DateTime ResponseTime
        {
            get { return responseTime; }
            set { responseTime = value; }
        }

        public virtual DateTime SendTime
        {
            get { return sendTime; }
            set { sendTime = value; }
        }

        public virtual string DisplayName
        {
            get { 
               if (display != null)
               {
                   return display;
               }
               return "";
            }
            set { display = value; }
        }

        public virtual RecordingSession Session
        {
            get { return m_session; }
            set { m_session = value; }
        }

        public virtual RecordMode RecordingMode
        {
            get { return this.recordState; }
            set { this.recordState = value; }
        }

        public virtual string ContactNumber
        {
            get { return m_contactNumber; }
            set { m_contactNumber = value; }
        }

        public virtual string ContactName
        {
            get { return m_contactName; }
            set { m_contactName = value; }
        }

        public virtual string MessageText
        {
            // Quick message text wins when both messages are set; call entries have neither and
            // yield an empty string.
            get
            {
                string text = string.Empty;
                if (m_msg != null)
                {
                    text = m_msg.Text;
                }
                else if (m_phMsg != null)
                {
                    text = m_phMsg.Message;
                }
                return text;
            }
        }

        public virtual string ResponseText
        {
            get { return m_responseText; }
            set { m_responseText = value; }
        }

        public virtual string Recipient
        {
            get { return m_recip; }
            set { m_recip = value; }
        }

        public virtual bool LookupComplete
        {
            get { return m_lookupDone; }
            set { m_lookupDone = value; }
        }

        public virtual string Note
        {
            get { return m_note; }
            set { m_note = value; }
        }

        public virtual bool IsQuickMsg
        {
            get { return (m_msg != null); }
        }

        public CallTableEntry(ICtiClient owner, QMsgMessage msg)
        {
            m_parent = null;
            m_owner = owner;
            m_msg = msg;
            m_phMsg = null;
            m_isCall = false;
            m_gotResponse = false;
            calls = null;
            m_session = null;
            // m_recip keeps its empty default when the message lists no recipients; otherwise the
            // first recipient's name is used.
            if (msg.Recipients.Count > 0)
            {
                m_recip = msg.Recipients[0].Name;
            }
            recordState = RecordMode.NO_RECORD;
            sendTime = DateTime.Now;
        }

        public CallTableEntry(ICtiClient owner, PhoneMsg msg)
        {
            m_parent = null;
            m_owner = owner;
            m_phMsg = msg;
            m_msg = null;
            m_isCall = false;
            m_gotResponse = false;
            calls = null;
            m_session = null;
            this.m_recip = msg.Extension;
            recordState = RecordMode.NO_RECORD;
            sendTime = DateTime.Now;
        }

        public CallTableEntry(ICtiClient owner, CallDescriptor call)
        {
            m_owner = owner;
            m_parent = null;
            m_msg = null;
            m_phMsg = null;
            m_entryDisplayed = false;
            m_isCall = true;
            m_gotResponse = false;
            // The list must exist before addCall runs, because addCall ignores calls while the
            // list is null.
            calls = new CallDescriptorList();
            addCall(call);
            m_session = null;
            recordState = RecordMode.NO_RECORD;
            // Send time comes from the call's own creation time, while response time is the moment
            // the entry is built.
            sendTime = call.CreateTime;
            responseTime = DateTime.Now;
        }

        /// <summary>
        /// Keeps at most one descriptor per handle. A descriptor whose handle is already listed
        /// replaces the old one in place, a new handle is appended, and a null call or a message
        /// entry is ignored.
        /// </summary>
        public virtual void addCall(CallDescriptor call)
        {
            if (calls != null && call != null)
            {
                int idx = calls.IndexOf(call.Handle);
                if (idx < 0)
                {
                    calls.Add(call);
                }
                else
                {
                  calls[idx] = call;
                }
            }
        }

        /// <summary>
        /// Returns how many calls remain after removing the one with the same handle, or 0 for a
        /// message entry. A handle that isn't listed is only logged to the console, and the count
        /// is unchanged.
        /// </summary>
        public virtual int removeCall(CallDescriptor call)
        {
            int cnt = 0;
            if (calls != null)
            {
                int idx = calls.IndexOf(call.Handle);
                if (idx >= 0)
                {
                    calls.RemoveAt(idx);
                }
                else
                {
                    System.Console.WriteLine("Cannot find call to remove");
                }
                cnt = calls.Count;
            }
            return cnt;
        }

        /// <summary>
        /// Works like addCall but matches handles directly and reads calls without a null check, so
        /// it expects an entry built from a call.
        /// </summary>
        public virtual void replaceCall(CallDescriptor call)
        {
            int n = 0;
            bool found = false;
            for (n = 0; n < calls.Count; n++)
            {
                if (calls[n].Handle == call.Handle)
                {
                    // Only an inbound call with a non-empty caller ID can touch the display flags,
                    // and only while the entry is displayed.
                    if(call.Inbound && call.CallerID != null && call.CallerID.Length > 0)
                    {
                        CallDescriptor origCall = calls[n];
                        if (entryDisplayed)
                        {
                            // The entry reads as not displayed and not looked up, unless the old
                            // ID is non-empty and matches case-insensitively. Old 100 and new 100
                            // restores displayed, with lookup left false; old 100 and new 200
                            // leaves displayed cleared.
                            entryDisplayed = false;
                            this.m_lookupDone = false;
                            if (origCall.CallerID != null && origCall.CallerID.Length > 0 && String.Compare(call.CallerID, origCall.CallerID, true) == 0)
                            {
                                entryDisplayed = true;
                            }
                        }
                    }
                    calls[n] = call;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                calls.Add(call);
            }
        }

        /// <summary>
        /// Returns null when calls is null or idx is at or past Count.
        /// </summary>
        public virtual CallDescriptor getCallAt(int idx)
        {
            CallDescriptor call = null;
            if (calls != null && idx < calls.Count)
            {
                call = (CallDescriptor)calls[idx];
            }
            return call;
        }

        /// <summary>
        /// Only call entries produce text; a quick message or phone message entry returns an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            bool addBrackets = false;
            int cnt = 1;
            CallDescriptor cd;
            if (m_isCall)
            {
                cd = FirstCall;

                // Check for conference calls
                if (CallCount > 1)
                {
                    // Because cnt is 1 here, the scan covers index 0 only. If the first call is a
                    // conference or child call, every call is rendered in brackets; otherwise only
                    // the first call is rendered.
                    for (int i = 0; i < cnt; i++)
                    {
                        cd = getCallAt(i);
                        if (cd.IsConferenceCall || cd.IsChildCall)
                        {
                            addBrackets = true;
                            cnt = CallCount;
                            break;
                        }
                    }
                }

                // Conference descriptors are skipped, so calls [conference, child 201, child 202]
                // with those texts render as [201][202].
                for (int i = 0; i < cnt; i++)
                {
                    cd = getCallAt(i);
                    if (cd != null && !cd.IsConferenceCall)
                    {
                        string number = cd.ToString();
                        // A text under five characters on address 0 gets the matching contact's
                        // name appended, so 204 becomes 204/Name. A failed cast or lookup leaves
                        // the bare number.
                        if (number.Length < 5 && cd.Address == 0)
                        {
                            try
                            {
                                 ContactItem contact = ((ITelephonyApplication)m_owner).FindContactByPhone(number);
                                 if (contact != null)
                                 {
                                     number = number + "/" + contact.Name.ToString();
                                 }
                            }
                            catch  {}
                        }

                        if (addBrackets) 
                            sb.Append('[');
                        sb.Append(number);
                        if (addBrackets) 
                            sb.Append(']');
                    }
                }
            }
            return sb.ToString();
        }
    }
}
