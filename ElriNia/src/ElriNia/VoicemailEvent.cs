using System;
using System.Text;

namespace ElriNia
{
    [Serializable]
    public class VmRecordingArgs
    {
        public VmRecordingStatus Status;
        public string Mailbox;
        public int MessageNumber;
        public DateTime RecordingDate;
        public string Information;
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Any exception from an append is swallowed, and the text built up to that point is
            // returned instead.
            try
            {
                sb.Append("MB="); sb.Append(Mailbox);
                sb.Append(";MsgNo="); sb.Append(MessageNumber);
                sb.Append(";Statue="); sb.Append(Status);
                sb.Append(";Date"); sb.Append(RecordingDate.ToString());
                // Information is appended only when it is neither null nor empty.
                if (!string.IsNullOrEmpty(Information))
                {
                    sb.Append("Info="); sb.Append(Information);
                }
            }
            catch
            {
                
            }
            return sb.ToString();
        }
    }

    [Serializable]
    public class VmMessageInfo
    {
        public int MessageNo;
        public DateTime MessageTime;
        public bool IsUnread;
        public bool IsOpen;
        public bool IsArchived;
        public bool IsUrgent;
        public string CallerName;
        public string CallerID;
        public int Length;
        public DateTime OriginTime;
        public string OriginCallerName;
        public string OriginCallerID;
        public int OriginLength;
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            bool hasOrigin = false;
            // Formatting errors are swallowed here too, returning whatever text was already built.
            try
            {
                // Unread messages start with "* " and read ones with two spaces, so summary lines
                // stay aligned.
                if (IsUnread)
                    sb.Append("* ");
                else
                    sb.Append("  ");
                sb.Append("MsgNo="); sb.Append(MessageNo);
                sb.Append(";Date"); sb.Append(MessageTime.ToString());
                sb.Append(";Length="); sb.Append(Length);
                if (!string.IsNullOrEmpty(CallerID))
                {
                    sb.Append(";CLID="); sb.Append(CallerID);
                }
                if (!string.IsNullOrEmpty(CallerName))
                {
                    sb.Append(";CallerName="); sb.Append(CallerName);
                }
                // Zero or negative lengths count as no original length.
                if (OriginLength > 0)
                {
                    sb.Append(";OriginalLength="); sb.Append(OriginLength);
                    hasOrigin = true;
                }
                if (!string.IsNullOrEmpty(OriginCallerID))
                {
                    sb.Append(";OriginalID="); sb.Append(OriginCallerID);
                    hasOrigin = true;
                }
                if (!string.IsNullOrEmpty(OriginCallerName))
                {
                    sb.Append(";OriginalName="); sb.Append(OriginCallerName);
                }
                // The original time is written only when an original length or original caller ID
                // was written. An original caller name alone does not add it. For example,
                // OriginLength=0 with only OriginCallerName set gives ";OriginalName=..." and no
                // time.
                if (hasOrigin)
                {
                    sb.Append(";OriginalTime="); sb.Append(OriginTime.ToString());
                }
            }
            catch
            {
            }
            return sb.ToString();
        }
    }

    [Serializable]
    public class VmMessageArgs
    {
        public int MsgCount;
        public VmMessageInfo[] Messages;
    }

    [Serializable]
    public class VmBoxInfo
    {
        public string MailBox;
        public int Information;
    }

    [Serializable]
    public class VmBoxArgs
    {
        public int Count;
        public VmBoxInfo[] BoxInfo;
    }

    [Serializable]
    public class VmMessageCountArgs
    {
        public int Count;
        public int ArchiveCount;
        public int UrgentCount;
        public int OpenCount;
        public VmRecordingMask Recordings;
        public bool InUse;
        public int ActiveGreeting;

        #region Overrides
        /// <summary>
        /// All seven fields take part in equality, including OpenCount and InUse, which ToString
        /// leaves out. Two instances can print the same text and still compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            // A null or a different type gives false, and an instance of a derived type passes
            // this check.
            if (obj is VmMessageCountArgs)
            {
                VmMessageCountArgs c = obj as VmMessageCountArgs;
                if (c != null)
                {
                    if (c.Count == Count && c.ArchiveCount == ArchiveCount && c.UrgentCount == UrgentCount &&
                        c.OpenCount == OpenCount && c.Recordings == Recordings && c.InUse == InUse &&
                        c.ActiveGreeting == ActiveGreeting)
                    {
                        isEqual = true;
                    }
                }
            }

            return isEqual;
        }

        public override string ToString()
        {
            // The summary covers five counters only, not OpenCount or InUse.
            string format = "VmMessageCount: Count={0} Archive={1} Urgent={2} Recordings={3} Greeting={4}";
            return string.Format(format, Count, ArchiveCount, UrgentCount, Recordings, ActiveGreeting);
        }
        #endregion
    }

    /// <summary>
    /// a VM result event 
    /// </summary>
    [Serializable]
    public class VmResultArgs
    {
        /// <summary>
        /// The VM Request ID 
        /// </summary>
        public int RequestId;
        /// <summary>
        /// The Result of the request
        /// </summary>
        public int Result;
    }

    [Serializable]
    public class VmGreetingArgs
    {
        /// <summary>
        /// The internal extension where the greeting is played. If this attribute is specified, the operation is only valid
        /// only that extension. For example, if "121" is specified, "Cyravan/VM=108:PI=png110" is set on extension 121, that greeting number is played to the caller.
        /// However if "Cyravan/VM=123" is set on extension 121, and there is a greeting number called from 121, it will be ignored. 
        /// Typically this will be the same as the MailBox parameter.
        /// </summary>
        public string Extension;
        /// <summary>
        /// The Mailbox where the greeting is changed.
        /// </summary>
        public string Mailbox;

        /// <summary>
        /// The mailbox password.  If this attribute is specified, it must match the mailbox password.
        /// </summary>
        public string Password;
        
        /// <summary>
        /// The Greeting Number identifying the greeting to be changed.
        /// </summary>
        public int GreetingNumber;

        /// <summary>
        /// The Greeting's ID.
        /// </summary>
        public string ID;
    }

    #region CTI-VM Event Args
    /// <summary>
    /// The event kind is fixed at construction and read-only, while Args can hold any payload
    /// object. For this event to serialize, the object in Args must itself be serializable.
    /// </summary>
    [Serializable]
    public class VmEventArgs : CtiEventArgs
    {
        public object Args;
        DevEventType m_type;
        public VmEventArgs(DevEventType type, object args)
        {
            m_type = type;
            Args = args;
        }
        public DevEventType EventType { get { return m_type; } }
    }
    #endregion
}
