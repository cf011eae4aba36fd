/*
 * Holds one row of call information: a quick message (QMsgMessage), a phone message (PhoneMsg), or
 * a telephone call with its CallDescriptor legs, depending on which constructor builds it. Only
 * the call constructors create the calls list and set m_isCall, so message entries keep calls
 * null, and FirstCall, CallCount, getCallAt, addCall and removeCall treat them as having no calls.
 * addCall, removeCall and replaceCall find legs through each descriptor's Handle. replaceCall also
 * clears entryDisplayed and m_lookupDone when a displayed entry gets a new inbound caller ID.
 * ToString builds the row text from the legs and asks the owning ICtiClient to add contact names
 * to short numbers.
 */
using System;
using System.Text;
using WaveLib;
using ElriNia;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;

namespace CtiClientCommon
{
	/// <summary>
	/// Defines class <see cref="CallTableEntry"/> for storing the info about a call.
	/// </summary>
	[Serializable]
	public class CallTableEntry
    {
        /// <summary>
        /// Every constructor here sets this to null; Parent only reads it.
        /// </summary>
        internal CallTableEntry m_parent;
        internal ICtiClient m_owner;
        internal QMsgMessage m_msg;
        internal PhoneMsg m_phMsg;
        internal string m_contactNumber = string.Empty;
        internal string m_contactName = string.Empty;
        internal string m_note = string.Empty;
        internal string m_responseText = string.Empty;
        internal string m_recip = string.Empty;
        internal bool m_entryDisplayed;
        internal bool m_isCall;
        internal bool m_gotResponse;
        /// <summary>
        /// Written by the ReplyReceived setter; the call constructor also sets it to the
        /// construction time.
        /// </summary>
        internal DateTime responseTime;
        internal DateTime sendTime;
        /// <summary>
        /// Null for message entries; created only by the call constructor, and most helpers check
        /// for null before using it.
        /// </summary>
        internal CallDescriptorList calls;
        internal RecordingSession m_session;
        internal RecordMode recordState;
        internal string display;
        /// <summary>
        /// replaceCall resets this to false when a displayed entry receives an inbound leg with a
        /// caller ID.
        /// </summary>
        internal bool m_lookupDone = false;
        public virtual CallTableEntry Parent
        {
            get { return m_parent; }
        }

        public virtual CallDescriptor FirstCall
        {
            get
            {
                CallDescriptor call = null;
                // Gives null both for message entries and for a call entry whose legs were all
                // removed.
                if (calls != null && calls.Count > 0)
                {
                    call = (CallDescriptor)calls[0];
                }
                return call;
            }
        }
        public virtual int CallCount
        {
            get
            {
                int c = 0;
                if (calls != null)
                {
                    c = calls.Count;
                }
                return c;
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
                // Setting true stamps the current time, so ResponseTime records when the reply was
                // marked rather than a time passed in.
                if (value)
                {
                    responseTime = DateTime.Now;
                }
                else
                {
                    responseTime = DateTime.MinValue; // MinValue and not 0 since DateTime is a struct in .Net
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
            get
            {
                // Never returns null: an unset display name reads as an empty string.
                if (display != null)
                    return display;
                else
                    return "";
            }
            set
            {
                display = value;
            }
        }

        /// <summary>
        /// Recording Session object
        /// </summary>
        public virtual RecordingSession Session
        {
            get { return m_session; }
            set { m_session = value; }
        }

        /// <summary>
        /// Recording Control display values
        /// </summary>
        public virtual RecordMode RecordingMode
        {
            get { return recordState; }
            set { recordState = value; }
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
            get
            {
                // Quick message text wins over phone message text; a call entry has neither and
                // yields an empty string.
                string msg = String.Empty;
                if (m_msg != null)
                {
                    msg = m_msg.Text;
                }
                else if (m_phMsg != null)
                {
                    msg = m_phMsg.Message;
                }
                return msg;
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
            // True only while a QMsgMessage is attached, from the constructor or the QMessage
            // setter.
            get { return m_msg != null; }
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
            // Only the first recipient's name is kept; with no recipients m_recip stays at its
            // empty-string initializer.
            if (msg.Recipients.Count > 0)
            {
                m_recip = msg.Recipients[0].Name;
            }
            recordState = RecordMode.Off;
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
            // For a phone message the recipient shown is the extension.
            m_recip = msg.Extension;
            recordState = RecordMode.Off;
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
            // The list must exist before addCall, because addCall does nothing while calls is
            // null.
            calls = new CallDescriptorList();
            addCall(call);
            m_session = null;
            recordState = RecordMode.Off;
            // sendTime comes from the call's own creation time, while responseTime is set to now;
            // message entries instead leave responseTime unset until ReplyReceived is assigned.
            sendTime = call.CreateTime;
            responseTime = DateTime.Now;
        }


        /// <summary>
        /// With no owner, ToString skips the contact lookup for short numbers.
        /// </summary>
        public CallTableEntry(CallDescriptor call)
            : this(null, call)
        {
        }

        /// <summary>
        /// Adds a call to the CallDescriptorList (if it is not already in it)
        /// </summary>
        /// <param name="call">a Call</param>
        public virtual void addCall(CallDescriptor call)
        {
            // calls.IndexOf is given the call's Handle: a found index overwrites the stored
            // descriptor at the same position, otherwise the call is appended. A null call is
            // ignored.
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
        /// Removes a call from the CallDescriptorList
        /// </summary>
        /// <param name="call">a call to remove</param>
        /// <returns>the new CallDescriptorList size</returns>
        public virtual int removeCall(CallDescriptor call)
        {
            // Returns the number of legs left, or 0 when calls is null; an unknown handle only
            // writes to the console and leaves the list unchanged.
            int rslt = 0;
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
                rslt = calls.Count;
            }
            return rslt;
        }

        /// <summary>
        /// Replaces a call in the CallDescriptorList
        /// </summary>
        /// <param name="call">a new call</param>
        public virtual void replaceCall(CallDescriptor call)
        {
            int i = 0;
            bool found = false;

            // Linear search comparing handles with ==; the first match is replaced and the loop
            // stops.
            for (i = 0; i < calls.Count; i++)
            {
                if (calls[i].Handle == call.Handle)
                {
                    // Display state can change only for an inbound leg with a non-empty caller ID,
                    // and only if the entry was already displayed. entryDisplayed is put back to
                    // true only when the old caller ID is non-empty and equal ignoring case, e.g.
                    // old "Desk A", new "desk a"; if the old ID was empty, the entry stays
                    // undisplayed. m_lookupDone stays false in both cases.
                    if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0)
                    {
                        CallDescriptor oldCall = calls[i];
                        if (entryDisplayed)
                        {
                            entryDisplayed = false;
                            m_lookupDone = false;
                            if (oldCall.CallerID != null && oldCall.CallerID.Length > 0
                                && String.Compare(call.CallerID, oldCall.CallerID, true) == 0)
                            {
                                entryDisplayed = true;
                            }
                        }
                    }
                    calls[i] = call;
                    found = true;
                    break;
                }
            }
            // With no matching handle, the call is appended, as addCall does.
            if (!found)
            {
                calls.Add(call);
            }
        }

        /// <summary>
        /// Returns the call at the given index.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns>a call</returns>
        public virtual CallDescriptor getCallAt(int idx)
        {
            CallDescriptor call = null;
            // Returns null for an index at or past Count and for message entries.
            if (calls != null && idx < calls.Count)
            {
                call = calls[idx];
            }
            return call;
        }

        /// <summary>
        /// Creates a string representation of a call
        /// </summary>
        /// <returns>the string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            bool hasChild = false;
            int i;
            // By default only the first leg is printed.
            int lim = 1;
            if (m_isCall)
            {
                CallDescriptor call = this.FirstCall;
                // With several legs, only the first is tested; if it is a conference or child
                // call, hasChild is set and lim widens to CallCount, so every leg is walked.
                // Example: three legs with the first a conference leg gives lim 3, and the two
                // other legs are printed, each in brackets.
                if (CallCount > 1)
                {
                    for (i = 0; i < lim; i++)
                    {
                        call = (CallDescriptor)this.getCallAt(i);
                        if (call.IsConferenceCall || call.IsChildCall)
                        {
                            hasChild = true;
                            lim = CallCount;
                            break;
                        }
                    }
                }
                for (i = 0; i < lim; i++)
                {
                    call = (CallDescriptor)getCallAt(i);
                    // Conference legs are never printed themselves; they only switch on the
                    // bracketed listing.
                    if (call != null && !call.IsConferenceCall)
                    {
                        string number = call.ToString();

                        // Example: a four-character number "1234" on address 0 becomes "1234/"
                        // plus the contact's name when the owner finds a contact; any exception in
                        // the lookup is swallowed and the number is printed unchanged.
                        if (number.Length < 5 && call.Address == 0) // short number on no line: add the contact name
                        {
                            try
                            {
                                ContactItem c = null;
                                if (m_owner != null)
                                {
                                    c = m_owner.FindContactByPhone(number);
                                    if (c != null)
                                    {
                                        number = number + "/" + c.Name;
                                    }
                                }
                            }
                            catch
                            { }
                        }

                        // Brackets mark each leg only when the entry holds child or conference
                        // legs; a plain call prints its number bare.
                        if (hasChild)
                        {
                            sb.Append('[');
                        }
                        sb.Append(number);
                        if (hasChild)
                        {
                            sb.Append(']');
                        }
                    }
                }
            }
            return sb.ToString();
        }
    }
}
