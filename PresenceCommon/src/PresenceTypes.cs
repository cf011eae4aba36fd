using System;
using System.Xml.Serialization;

namespace PresenceCommon
{
    /// <summary>
    /// Values shared by the presence server and its clients.
    /// </summary>
    public static class PresenceConstants
    {
        /// <summary>
        /// The return time of a presence that has no end.
        /// </summary>
        public static readonly DateTime MAX_DATE = new DateTime(9999, 12, 31);
    }

    /// <summary>
    /// Voicemail greeting numbers; 0 means no presence greeting is in use.
    /// </summary>
    public static class PresenceGreetingTypes
    {
        public const int GT_NONE = 0;
    }

    /// <summary>
    /// A contact method: a display name and the number it forwards to.
    /// </summary>
    [Serializable]
    public class NameAndNumber
    {
        public string Name = string.Empty;
        public string Number = string.Empty;

        public NameAndNumber()
        {
        }

        public NameAndNumber(string name, string number)
        {
            Name = name;
            Number = number;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Number : Name;
        }

        public override bool Equals(object obj)
        {
            NameAndNumber other = obj as NameAndNumber;
            return other != null && string.Equals(Name, other.Name) && string.Equals(Number, other.Number);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (Number ?? string.Empty).GetHashCode();
        }
    }

    /// <summary>
    /// The forwarding that was last used for a presence state.
    /// </summary>
    [Serializable]
    public class PresenceForwardSetting
    {
        public PresenceForwardMode ForwardMode = PresenceForwardMode.DoNotForward;
        public NameAndNumber ContactMethod = new NameAndNumber();

        public PresenceForwardSetting()
        {
        }

        public PresenceForwardSetting(PresenceForwardMode mode, NameAndNumber contactMethod)
        {
            ForwardMode = mode;
            ContactMethod = contactMethod;
        }
    }

    /// <summary>
    /// How a presence state is offered to the users: whether it may be chosen and its text.
    /// </summary>
    [Serializable]
    public class PresenceStateDescriptor : ICloneable
    {
        public PresenceStates State;
        public bool IsEnabled = true;
        public string Text = string.Empty;
        public bool HasCustomImage;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// A presence change: applied now, or queued to apply at StartTime, and optionally ended at
    /// ReturnTime with the End* values.
    /// </summary>
    [Serializable]
    public class PresenceScheduleItem : ICloneable
    {
        public string UniqueID = Guid.NewGuid().ToString();
        public string ForeignID = string.Empty;
        public string Title = string.Empty;
        public PresenceStates Status;
        public DateTime StartTime = DateTime.Now;
        public DateTime ReturnTime = PresenceConstants.MAX_DATE;
        public string Location = string.Empty;
        public string Note = string.Empty;
        public NameAndNumber ContactMethod = new NameAndNumber();
        public PresenceForwardMode ForwardMode = PresenceForwardMode.DoNotChangeForward;
        public int Greeting = PresenceGreetingTypes.GT_NONE;
        public bool EndApplyStatus;
        public PresenceStates EndStatus;
        public NameAndNumber EndContactMethod = new NameAndNumber();
        public PresenceForwardMode EndForwardMode = PresenceForwardMode.DoNotChangeForward;
        public int EndGreeting = PresenceGreetingTypes.GT_NONE;

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Two items are the same event when their UniqueIDs match, ignoring case, as the event
        /// queue compares them; copies that came over remoting are the same event too.
        /// </summary>
        public override bool Equals(object obj)
        {
            PresenceScheduleItem other = obj as PresenceScheduleItem;
            return other != null && string.Compare(UniqueID, other.UniqueID, true) == 0;
        }

        public override int GetHashCode()
        {
            return (UniqueID ?? string.Empty).ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Status, Location, Note).Trim();
        }
    }

    /// <summary>
    /// A named set of presence values that a user can apply in one step.
    /// </summary>
    [Serializable]
    public class PresenceProfile
    {
        public string UniqueID = Guid.NewGuid().ToString();
        public string Name = string.Empty;
        public PresenceStates State;
        public string Location = string.Empty;
        public string Subject = string.Empty;
        public string Remarks = string.Empty;
        public PresenceForwardSetting Forwarding = new PresenceForwardSetting();
    }
}
