/*
 * Holds one contact's identity (self, assistant, supervisor, alternate numbers) and their presence
 * state, plus a queue of scheduled presence changes kept in start-time order. Scheduled items
 * enter _FutureEvents through AddScheduledEvent, UpdateScheduledEvent and RemoveScheduledEvent,
 * each working under _FutureSync. FutureEvent takes the head item once it is due and passes it to
 * SetPresence. SetPresence sets the status first and then records contact method, location, note,
 * return time and greeting in history lists indexed by that status's numeric value. The history
 * lists must exist before use: ResetPresence builds them with 13 per-status slots, and
 * UpdateLegacy copies a directory ContactItem and rebuilds any missing or short lists once per
 * instance. Most methods catch and discard exceptions, so a failing step returns quietly and the
 * steps already applied stay in place.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PresenceCommon;
using TorvoTix.Directory;

namespace PresenceCommon
{
    /// <summary>
    /// With binary serialization every private field travels with the object, including
    /// _SanityChecked, so a restored instance keeps its record of whether UpdateLegacy has already
    /// rebuilt the history lists.
    /// </summary>
    [Serializable]
    public class PresenceContactItem : ICloneable
    {

        /// <summary>
        /// The set methods below compare against the literals 5 and 1, which hold the same values
        /// as these caps, so changing a cap here also needs the matching literal changed to take
        /// effect.
        /// </summary>
        public const int MAX_CONTACT_METHOD_HISTORY = 5;
        public const int MAX_LOCATION_HISTORY = 5;
        public const int MAX_NOTE_HISTORY = 1;
        public const int MAX_RETURN_TIME_HISTORY = 1;
        public const int MAX_GREETING_HISTORY = 1;
        /// <summary>
        /// Stays null until the setter or UpdateLegacy supplies a list from the directory item.
        /// </summary>
        private AlternateList _AlternateNumbers;
        private NameAndNumber _Assistant;
        private NameAndNumber _Supervisor;
        private NameAndNumber _Self;
        private string _UniqueID;

        private NameAndNumber _CurrentContactMethod;
        /// <summary>
        /// The scheduled item last applied with adhoc false; SetEndPresence reads its End* values,
        /// and it is null after ResetPresence or an ad-hoc SetPresence.
        /// </summary>
        private PresenceScheduleItem _CurrentDetails;
        private PresenceForwardMode _CurrentFwdMode;
        private string _CurrentFwdDest;
        private string _CurrentLocation;
        private string _CurrentNote;
        private string _CurrentTitle;
        /// <summary>
        /// One PresenceForwardSetting per status slot, addressed by the status's numeric value,
        /// holding the mode and contact method last applied for that status.
        /// </summary>
        private ArrayList _LastForwardSettings;
        /// <summary>
        /// Sorted by StartTime ascending, so index 0 is always the next event to fire;
        /// FutureStartTime and FutureEvent both rely on that order.
        /// </summary>
        private ArrayList _FutureEvents;
        /// <summary>
        /// Guards multi-step work on _FutureEvents; the synchronized ArrayList wrapper only makes
        /// single calls atomic, not a scan followed by an insert or removal.
        /// </summary>
        private object _FutureSync = new object();
        /// <summary>
        /// A single flat list, not per status, most recent first and holding at most five entries.
        /// </summary>
        private ArrayList _PresenceContactMethodHistory;
        /// <summary>
        /// An outer list with one inner ArrayList per status slot; each inner list is most recent
        /// first and holds at most five locations.
        /// </summary>
        private ArrayList _PresenceLocationHistory;
        private ArrayList _PresenceNoteHistory;
        private ArrayList _PresenceReturnTimeHistory;
        private PresenceStates _PresenceStatus;
        /// <summary>
        /// Holds the mode that was current before the last assignment to CurrentForwardMode, for
        /// GetPreviousForwardMode.
        /// </summary>
        private PresenceForwardMode _PreviousFwdMode;
        /// <summary>
        /// PresenceConstants.MAX_DATE here serves as the no-return-time value set by ResetPresence
        /// and SetEndPresence.
        /// </summary>
        private DateTime _ReturnTime;
        /// <summary>
        /// Static, so the lookup through Constants.Strings runs once, when the type is first used,
        /// and is shared by every instance.
        /// </summary>
        private static string DefaultAssistantName = Constants.Strings.GetString("PresenceAssistant");
        private static string DefaultSupervisorName = Constants.Strings.GetString("PresenceSupervisor");
        /// <summary>
        /// Set by UpdateLegacy after its first list rebuild, so later calls only copy directory
        /// fields.
        /// </summary>
        private bool _SanityChecked = false;
        private int _CurrentVmGreeting = 0;
        private ArrayList _VmGreetingHistory;
        /// <summary>
        /// True until a SetPresence call with adhoc false; only SetPresence changes it.
        /// </summary>
        private bool _AdHoc = true;
        /// <summary>
        /// Leaves every history list and the event queue null, so FutureStartTime, the schedule
        /// methods and the per-status getters throw or fall back to their defaults until
        /// ResetPresence or UpdateLegacy has run.
        /// </summary>
        public PresenceContactItem()
        {

            _AlternateNumbers = null;
            _Assistant = new NameAndNumber();
            _Supervisor = new NameAndNumber();
            _Self = new NameAndNumber();
            _UniqueID = string.Empty;
            _CurrentContactMethod = null;
            _CurrentFwdMode = PresenceForwardMode.DoNotForward;
            _CurrentFwdDest = string.Empty;
            _CurrentLocation = string.Empty;
            _CurrentNote = string.Empty;
            _CurrentTitle = string.Empty;
            _PresenceContactMethodHistory = null;
            _PresenceLocationHistory = null;
            _PresenceNoteHistory = null;
            _PresenceReturnTimeHistory = null;
            _PresenceStatus = PresenceStates.Unknown;
            _PreviousFwdMode = PresenceForwardMode.DoNotForward;
            _SanityChecked = false;
            _CurrentVmGreeting = 0;
            _VmGreetingHistory = null;
            _AdHoc = true;

        }

        /// <summary>
        /// The init flag is not read; any call to this overload runs ResetPresence and builds all
        /// lists.
        /// </summary>
        public PresenceContactItem(bool init) : this()
        {
            ResetPresence();
        }
        /// <summary>
        /// ResetPresence has already built 13 slots in every list, so the rebuild step inside
        /// UpdateLegacy finds nothing short and only sets _SanityChecked.
        /// </summary>
        public PresenceContactItem(ContactItem item) : this(true)
        {
            UpdateLegacy(item);
        }

        public AlternateList AlternateNumbers
        {
            get { return _AlternateNumbers; }
            set { _AlternateNumbers = value; }
        }
        public NameAndNumber Assistant
        {
            get { return _Assistant; }
            set { _Assistant = value; }
        }
        public string AssistantName
        {
            get { return _Assistant.Name; }
            set { _Assistant.Name = value; }
        }
        public string AssistantNumber
        {
            get { return _Assistant.Number; }
            // If no assistant name is set yet, the default assistant label is filled in so the
            // number never shows without a name.
            set
            {
                _Assistant.Number = value;
                if (_Assistant.Name.Length == 0)
                    _Assistant.Name = DefaultAssistantName;
            }
        }
        public string Name
        {
            get { return _Self.Name; }
            set { _Self.Name = value; }
        }
        public string Number
        {
            get { return _Self.Number; }
            // With no name yet, the number itself becomes the display name; a later Name
            // assignment replaces it.
            set
            {
                _Self.Number = value;
                if (_Self.Name.Length == 0)
                    _Self.Name = value;
            }
        }
        public NameAndNumber Self
        {
            get { return _Self; }
            set { _Self = value; }
        }
        public NameAndNumber Supervisor
        {
            get { return _Supervisor; }
            set { _Supervisor = value; }
        }
        public string SupervisorName
        {
            get { return _Supervisor.Name; }
            set { _Supervisor.Name = value; }
        }
        public string SupervisorNumber
        {
            get { return _Supervisor.Number; }
            // Same fallback as AssistantNumber, using the default supervisor label.
            set
            {
                _Supervisor.Number = value;
                if (_Supervisor.Name.Length == 0)
                    _Supervisor.Name = DefaultSupervisorName;
            }

        }
        public string UniqueID
        {
            get { return _UniqueID; }
            set { _UniqueID = value; }
        }
        public NameAndNumber CurrentContactMethod
        {
            get { return _CurrentContactMethod; }
            set { _CurrentContactMethod = value; }
        }
        public PresenceScheduleItem CurrentDetails
        {
            get { return _CurrentDetails; }
            set { _CurrentDetails = value; }
        }
        public string CurrentForwardDestination
        {
            get { return _CurrentFwdDest; }
            set { _CurrentFwdDest = value; }
        }
        public PresenceForwardMode CurrentForwardMode
        {
            get { return _CurrentFwdMode; }
            // Every assignment shifts the old value into _PreviousFwdMode, even when it is
            // unchanged; assigning ForwardImmediate twice leaves both current and previous as
            // ForwardImmediate.
            set
            {
                _PreviousFwdMode = _CurrentFwdMode;
                _CurrentFwdMode = value;
            }
        }
        public string CurrentLocation
        {
            get { return _CurrentLocation; }
            set { _CurrentLocation = value; }
        }
        public string CurrentNote
        {
            get { return _CurrentNote; }
            set { _CurrentNote = value; }
        }
        public string CurrentTitle
        {
            get { return _CurrentTitle; }
            set { _CurrentTitle = value; }
        }
        /// <summary>
        /// The XmlArray names fix the element names in the XML form, so renaming a property does
        /// not change the stored element name.
        /// </summary>
        [System.Xml.Serialization.XmlArray("LastForwardSettings"), System.Xml.Serialization.XmlArrayItem("ForwardSetting", typeof(PresenceForwardSetting), IsNullable = true)]
        public ArrayList LastForwardSettings
        {
            get { return _LastForwardSettings; }
            set { _LastForwardSettings = value; }
        }
        [System.Xml.Serialization.XmlArray("FutureEvents"), System.Xml.Serialization.XmlArrayItem("State", typeof(PresenceScheduleItem), IsNullable = true)]
        public ArrayList FutureEvents
        {
            get { return _FutureEvents; }
            set { _FutureEvents = value; }
        }
        /// <summary>
        /// Returns the StartTime of the earliest queued event, or PresenceConstants.MAX_DATE when
        /// the queue is empty, read under _FutureSync so it cannot see a half-finished insert.
        /// </summary>
        public DateTime FutureStartTime
        {
            get
            {
                DateTime rc;
                lock (_FutureSync)
                {
                    rc = PresenceConstants.MAX_DATE;
                    if (_FutureEvents.Count > 0)
                    {
                        rc = ((PresenceScheduleItem)_FutureEvents[0]).StartTime;
                    }
                }
                return rc;
            }
        }

        [System.Xml.Serialization.XmlArray("ContactMethodHistory"), System.Xml.Serialization.XmlArrayItem("ContactMethod", typeof(NameAndNumber), IsNullable = true)]
        public ArrayList PresenceContactMethodHistory
        {
            get { return _PresenceContactMethodHistory; }
            set { _PresenceContactMethodHistory = value; }
        }
        [System.Xml.Serialization.XmlArray("LocationHistory"), System.Xml.Serialization.XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceLocationHistory
        {
            get { return _PresenceLocationHistory; }
            set { _PresenceLocationHistory = value; }
        }
        /// <summary>
        /// Stored under the element name SpecialInstructionsHistory, not a name derived from the
        /// property.
        /// </summary>
        [System.Xml.Serialization.XmlArray("SpecialInstructionsHistory"), System.Xml.Serialization.XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceNoteHistory
        {
            get { return _PresenceNoteHistory; }
            set { _PresenceNoteHistory = value; }
        }
        [System.Xml.Serialization.XmlArray("ReturnTimeHistory"), System.Xml.Serialization.XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceReturnTimeHistory
        {
            get { return _PresenceReturnTimeHistory; }
            set { _PresenceReturnTimeHistory = value; }
        }
        public PresenceStates PresenceStatus
        {
            get { return _PresenceStatus; }
            set { _PresenceStatus = value; }
        }
        public DateTime ReturnTime
        {
            get { return _ReturnTime; }
            set { _ReturnTime = value; }
        }
        public int CurrentVmGreeting
        {
            get { return _CurrentVmGreeting; }
            set { _CurrentVmGreeting = value; }
        }
        [System.Xml.Serialization.XmlArray("GreetingHistory"), System.Xml.Serialization.XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList VmGreetingHistory
        {
            get { return _VmGreetingHistory; }
            set { _VmGreetingHistory = value; }
        }
        /// <summary>
        /// Read-only from outside; SetPresence writes the flag it was given.
        /// </summary>
        public bool AdHoc
        {
            get
            {
                return _AdHoc;
            }
        }


        /// <summary>
        /// Inserts before the first queued event whose StartTime is strictly later, which keeps the
        /// queue sorted and puts equal start times after the ones already queued. Example: with
        /// events at 9:00 and 10:00, an item at 9:30 gets InsertAt 1, and an item at 10:00 finds no
        /// later event and is appended.
        /// </summary>
        public void AddScheduledEvent(PresenceScheduleItem item)
        {
            int i;
            int InsertAt = -1;
            try
            {
                lock (_FutureSync)
                {
                    for (i = 0; i <= _FutureEvents.Count - 1; i++)
                    {
                        if (item.StartTime.CompareTo(((PresenceScheduleItem)_FutureEvents[i]).StartTime) < 0)
                        {
                            InsertAt = i;
                            break;
                        }
                    }
                    // InsertAt stays -1 when the queue is empty or no queued event starts later,
                    // so the item goes at the end.
                    if (InsertAt < 0)
                    {
                        _FutureEvents.Add(item);
                    }
                    else
                    {
                        _FutureEvents.Insert(InsertAt, item);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares every history list, the
        /// event queue, the NameAndNumber objects and the lock object with the original.
        /// </summary>
        public object Clone()
        {
            PresenceContactItem cl = null;
            try
            {
                cl = (PresenceContactItem)MemberwiseClone();
            }
            catch (Exception ex)
            {
            }
            return cl;
        }

        /// <summary>
        /// Fires at most one event per call: if the head of the queue is due, it is removed and
        /// applied through SetPresence as a non-ad-hoc change. Callers polling this method fire one
        /// overdue event per poll.
        /// </summary>
        public void FutureEvent()
        {
            PresenceScheduleItem item;
            try
            {
                lock (_FutureSync)
                {
                    if (_FutureEvents.Count > 0)
                    {
                        item = (PresenceScheduleItem)_FutureEvents[0];
                        // Due means StartTime at or before the current local time; an event not
                        // yet due stays at the head and blocks everything behind it, which is
                        // correct only because the queue is sorted.
                        if (item.StartTime.CompareTo(DateTime.Now) <= 0)
                        {
                            _FutureEvents.RemoveAt(0);
                            // SetPresence runs while _FutureSync is still held.
                            SetPresence(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Looks up the setting stored for the status's numeric value; any index at or past the
        /// list's count yields a fresh default PresenceForwardSetting instead of throwing. Example:
        /// a status of value 3 with 13 slots returns slot 3.
        /// </summary>
        public PresenceForwardSetting GetLastForwardSetting(PresenceStates state)
        {
            object i = (int)state;
            if (Conversions.ToInteger(i) < _LastForwardSettings.Count)
            {
                return (PresenceForwardSetting)_LastForwardSettings[Conversions.ToInteger(i)];
            }
            return new PresenceForwardSetting();
        }

        public ArrayList GetPresenceContactMethodHistory()
        {
            return _PresenceContactMethodHistory;
        }

        /// <summary>
        /// Moves the method to the front of the shared history with a cap of five entries, then
        /// makes it current. Example: with [A,B,C,D,E], setting C gives [C,A,B,D,E]; setting F
        /// drops E and gives [F,A,B,C,D].
        /// </summary>
        public void SetPresenceContactMethod(NameAndNumber value)
        {
            try
            {
                // An empty number or the value "-1" is left out of the history but still becomes
                // the current method below.
                if (!string.IsNullOrEmpty(value.Number) && Operators.CompareString(value.Number, "-1", false) != 0)
                {
                    // Contains and Remove use the list's equality test, so an equal entry anywhere
                    // in the list is removed before reinsertion and no duplicate remains.
                    if (_PresenceContactMethodHistory.Contains(value))
                    {
                        _PresenceContactMethodHistory.Remove(value);
                    }
                    // At exactly five entries the oldest (index 4) goes before the insert, keeping
                    // the count at five.
                    if (_PresenceContactMethodHistory.Count == 5)
                    {
                        _PresenceContactMethodHistory.RemoveAt(4);
                    }
                    _PresenceContactMethodHistory.Insert(0, value);
                }
                // A null value throws at value.Number above, so the exception is caught and the
                // current method keeps its previous value.
                _CurrentContactMethod = value;
            }
            catch (Exception ex)
            {
            }
        }

        public object GetPresenceForwardMode()
        {
            PresenceForwardMode rc = PresenceForwardMode.DoNotForward;
            try
            {
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        /// <summary>
        /// Returns the most recent location recorded for the status, or empty when the status is
        /// Unknown, the slot is empty or the lists are not built.
        /// </summary>
        public string GetPresenceLocation(PresenceStates GivenState)
        {
            string rc = string.Empty;
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    // The loop reads only the first element, which is the newest because the set
                    // method inserts at index 0.
                    foreach (var tempLoopVarLocation in (ArrayList)_PresenceLocationHistory[(int)GivenState])
                    {
                        var location = Conversions.ToString(tempLoopVarLocation);
                        rc = location;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        /// <summary>
        /// Returns the live inner list, not a copy, so changes the caller makes alter the stored
        /// history; Unknown, an out-of-range status or unbuilt lists yield null.
        /// </summary>
        public ArrayList GetPresenceLocationHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    return (ArrayList)_PresenceLocationHistory[(int)GivenState];
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Same move-to-front update as SetPresenceContactMethod, but in the inner list for the
        /// given status, with a cap of five. The calls are late-bound against the ArrayList element
        /// because the outer list hands back plain objects.
        /// </summary>
        public void SetPresenceLocation(PresenceStates GivenState, string value)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    object tmp = value;
                    // String equality is by value, so setting an existing location moves it to the
                    // front rather than adding a duplicate.
                    if (Conversions.ToBoolean(NewLateBinding.LateGet(_PresenceLocationHistory[(int)GivenState], null, "Contains", new object[] { tmp }, null, null, null)))
                    {
                        NewLateBinding.LateCall(_PresenceLocationHistory[(int)GivenState], null, "Remove", new object[] { value }, null, null, null, true);
                    }
                    // Checks for exactly five entries before the insert; index 4 is the oldest.
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(_PresenceLocationHistory[(int)GivenState], null, "Count", new object[0], null, null, null), 5, false))
                    {
                        NewLateBinding.LateCall(_PresenceLocationHistory[(int)GivenState], null, "RemoveAt", new object[] { 4 }, null, null, null, true);
                    }
                    object tmp1 = _PresenceLocationHistory[(int)GivenState];
                    NewLateBinding.LateCall(tmp1, null, "Insert", new object[] { 0, value }, null, null, null, true);
                    _CurrentLocation = value;
                }
                else
                {
                    // An Unknown status clears the current location and leaves every history
                    // untouched.
                    _CurrentLocation = string.Empty;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the first non-empty note in the status's history; with the cap of one this is
        /// the single stored note, and an empty stored note yields an empty result.
        /// </summary>
        public string GetPresenceNote(PresenceStates GivenState)
        {
            string rc = string.Empty;
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    foreach (var tempLoopVarNote in (ArrayList)_PresenceNoteHistory[(int)GivenState])
                    {
                        var note = Conversions.ToString(tempLoopVarNote);
                        if (Operators.CompareString(note, string.Empty, false) != 0)
                        {
                            rc = note;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        public ArrayList GetPresenceNoteHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    return (ArrayList)_PresenceNoteHistory[(int)GivenState];
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Keeps only the latest note for the status: any equal entry is removed, a remaining
        /// single entry is dropped, and the new value goes in at index 0, so the list always ends
        /// with exactly one item.
        /// </summary>
        public void SetPresenceNote(PresenceStates GivenState, string value)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    object tmp = value;
                    if (Conversions.ToBoolean(NewLateBinding.LateGet(_PresenceNoteHistory[(int)GivenState], null, "Contains", new object[] { tmp }, null, null, null)))
                    {
                        NewLateBinding.LateCall(_PresenceNoteHistory[(int)GivenState], null, "Remove", new object[] { value }, null, null, null, true);
                    }
                    // With a cap of one, a count of one means the list is full and index 0 is its
                    // only, and oldest, entry.
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(_PresenceNoteHistory[(int)GivenState], null, "Count", new object[0], null, null, null), 1, false))
                    {
                        NewLateBinding.LateCall(_PresenceNoteHistory[(int)GivenState], null, "RemoveAt", new object[] { 0 }, null, null, null, true);
                    }
                    object tmp1 = _PresenceNoteHistory[(int)GivenState];
                    NewLateBinding.LateCall(tmp1, null, "Insert", new object[] { 0, value }, null, null, null, true);
                    _CurrentNote = value;
                }
                else
                {
                    // Unknown clears the current note without touching any history.
                    _CurrentNote = string.Empty;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the stored return time for the status, or the current time when the status is
        /// Unknown, nothing is stored or the lists are not built.
        /// </summary>
        public DateTime GetPresenceReturnTime(PresenceStates GivenState)
        {
            // DateTime.Now is the fallback, not MAX_DATE, so callers see a return time equal to
            // the present when no history exists.
            DateTime rc = DateTime.Now;
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    if (((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Count > 0)
                    {
                        foreach (var tempLoopVarGPN in (ArrayList)_PresenceReturnTimeHistory[(int)GivenState])
                        {
                            var gPN = Conversions.ToDate(tempLoopVarGPN);
                            rc = gPN;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        public ArrayList GetPresenceReturnTimeHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    return (ArrayList)_PresenceReturnTimeHistory[(int)GivenState];
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Keeps a single return time per status the same way SetPresenceNote keeps a single note;
        /// boxed DateTime values compare by value, so re-setting the same time leaves one entry.
        /// </summary>
        public void SetPresenceReturnTime(PresenceStates GivenState, DateTime value)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    object tmp = value;
                    if (Conversions.ToBoolean(NewLateBinding.LateGet(_PresenceReturnTimeHistory[(int)GivenState], null, "Contains", new object[] { tmp }, null, null, null)))
                    {
                        NewLateBinding.LateCall(_PresenceReturnTimeHistory[(int)GivenState], null, "Remove", new object[] { value }, null, null, null, true);
                    }
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(_PresenceReturnTimeHistory[(int)GivenState], null, "Count", new object[0], null, null, null), 1, false))
                    {
                        NewLateBinding.LateCall(_PresenceReturnTimeHistory[(int)GivenState], null, "RemoveAt", new object[] { 0 }, null, null, null, true);
                    }
                    object tmp1 = _PresenceReturnTimeHistory[(int)GivenState];
                    // Only the history changes here; SetPresence writes _ReturnTime separately,
                    // and an Unknown status does nothing at all.
                    NewLateBinding.LateCall(tmp1, null, "Insert", new object[] { 0, value }, null, null, null, true);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public PresenceForwardMode GetPreviousForwardMode()
        {
            return _PreviousFwdMode;
        }

        /// <summary>
        /// Returns the first stored greeting whose value is zero or more, or -1 when the status is
        /// Unknown, the history is empty or only negative values are stored.
        /// </summary>
        public int GetVmGreeting(PresenceStates GivenState)
        {
            int rc = -1;
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    foreach (var tempLoopVarGPN in (ArrayList)_VmGreetingHistory[(int)GivenState])
                    {
                        var gPN = Conversions.ToString(tempLoopVarGPN);
                        // Each stored int goes to string and then double before the sign test; an
                        // entry that does not convert throws and leaves the result at -1.
                        if (Conversions.ToDouble(gPN) >= 0.0)
                        {
                            rc = Conversions.ToInteger(gPN);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        public ArrayList GetVmGreetingHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    return (ArrayList)_VmGreetingHistory[(int)GivenState];
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Keeps one greeting per status, using the same remove, trim-to-zero and insert steps as
        /// SetPresenceNote, and makes it current.
        /// </summary>
        public void SetVmGreeting(PresenceStates GivenState, int value)
        {
            try
            {
                if (GivenState != PresenceStates.Unknown)
                {
                    object tmp = value;
                    if (Conversions.ToBoolean(NewLateBinding.LateGet(_VmGreetingHistory[(int)GivenState], null, "Contains", new object[] { tmp }, null, null, null)))
                    {
                        NewLateBinding.LateCall(_VmGreetingHistory[(int)GivenState], null, "Remove", new object[] { value }, null, null, null, true);
                    }
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(_VmGreetingHistory[(int)GivenState], null, "Count", new object[0], null, null, null), 1, false))
                    {
                        NewLateBinding.LateCall(_VmGreetingHistory[(int)GivenState], null, "RemoveAt", new object[] { 0 }, null, null, null, true);
                    }
                    object tmp1 = _VmGreetingHistory[(int)GivenState];
                    NewLateBinding.LateCall(tmp1, null, "Insert", new object[] { 0, value }, null, null, null, true);
                    _CurrentVmGreeting = value;
                }
                else
                {
                    // Unknown sets the current greeting to 0 rather than -1, so the current value
                    // differs from what GetVmGreeting returns for an empty history.
                    _CurrentVmGreeting = 0;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Removes the first queued event whose UniqueID matches, ignoring case, or whose ForeignID
        /// matches when the given item has one. An empty ForeignID never matches on ForeignID
        /// alone. Returns false when nothing matched. The scan runs under _FutureSync.
        /// </summary>
        public bool RemoveScheduledEvent(PresenceScheduleItem item)
        {
            PresenceScheduleItem thisItem;
            bool rc = false;
            int ptr;
            lock (_FutureSync)
            {
                // The break after RemoveAt ends the scan at the first match, so the shifted
                // indexes after a removal are never visited.
                for (ptr = 0; ptr <= _FutureEvents.Count - 1; ptr++)
                {
                    thisItem = (PresenceScheduleItem)_FutureEvents[ptr];
                    if (string.Compare(thisItem.UniqueID, item.UniqueID, true) == 0)
                    {
                        _FutureEvents.RemoveAt(ptr);
                        rc = true;
                        break;
                    }
                    else if (!string.IsNullOrEmpty(item.ForeignID) && string.Compare(thisItem.ForeignID, item.ForeignID, true) == 0)
                    {
                        _FutureEvents.RemoveAt(ptr);
                        rc = true;
                        break;
                    }
                }
            }

            return rc;
        }

        /// <summary>
        /// Rebuilds every list and puts all current values back to their defaults, dropping any
        /// queued events and all history.
        /// </summary>
        public void ResetPresence()
        {
            int i;
            try
            {
                // The queue is wrapped with ArrayList.Synchronized, while the other lists are
                // plain ArrayLists.
                _FutureEvents = ArrayList.Synchronized(new ArrayList());
                _LastForwardSettings = new ArrayList();
                _PresenceContactMethodHistory = new ArrayList();
                _PresenceLocationHistory = new ArrayList();
                _PresenceNoteHistory = new ArrayList();
                _PresenceReturnTimeHistory = new ArrayList();
                _VmGreetingHistory = new ArrayList();
                i = 0;
                // Runs for i from 0 through 12, giving 13 slots in each per-status list, so only
                // statuses whose numeric value is 0 to 12 have a slot; a larger value makes the
                // indexed lookups throw and fall to their defaults.
                do
                {
                    _PresenceLocationHistory.Add(new ArrayList());
                    _PresenceNoteHistory.Add(new ArrayList());
                    _PresenceReturnTimeHistory.Add(new ArrayList());
                    _LastForwardSettings.Add(new PresenceForwardSetting());
                    _VmGreetingHistory.Add(new ArrayList());
                    i += 1;
                }
                while (!(i > 12));
                _PresenceStatus = PresenceStates.Unknown;
                _ReturnTime = PresenceConstants.MAX_DATE;
                _PreviousFwdMode = PresenceForwardMode.DoNotForward;
                _CurrentDetails = null;
                _CurrentNote = string.Empty;
                _CurrentLocation = string.Empty;
                _CurrentFwdMode = PresenceForwardMode.DoNotForward;
                _CurrentFwdDest = string.Empty;
                // The current contact method becomes an empty NameAndNumber rather than null,
                // unlike the constructor, so its Number reads as empty afterwards.
                _CurrentContactMethod = new NameAndNumber(string.Empty, string.Empty);
                _CurrentTitle = string.Empty;
                _CurrentVmGreeting = 0;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Ends the current scheduled presence by applying the End* values of _CurrentDetails; with
        /// no current details only the return time is reset.
        /// </summary>
        public void SetEndPresence()
        {
            try
            {
                _ReturnTime = PresenceConstants.MAX_DATE;
                // After an ad-hoc SetPresence, _CurrentDetails is null and this block is skipped,
                // so ad-hoc presence is not ended here.
                if (_CurrentDetails is object)
                {
                    _PresenceStatus = _CurrentDetails.EndStatus;
                    SetPresenceContactMethod(_CurrentDetails.EndContactMethod);
                    // _PresenceStatus was already changed to the end status, so the greeting is
                    // recorded under that status's slot.
                    SetVmGreeting(_PresenceStatus, _CurrentDetails.EndGreeting);
                    CurrentForwardMode = _CurrentDetails.EndForwardMode;
                    // Keeps a forward destination only for ForwardImmediate, taking it from the
                    // end contact method; every other mode clears it.
                    if (CurrentForwardMode != PresenceForwardMode.ForwardImmediate)
                    {
                        CurrentForwardDestination = string.Empty;
                    }
                    else
                    {
                        CurrentForwardDestination = _CurrentDetails.EndContactMethod.Number;
                    }
                    // Current note, location and title are cleared, but their histories keep their
                    // entries.
                    _CurrentNote = string.Empty;
                    _CurrentLocation = string.Empty;
                    _CurrentTitle = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any failure part way still leaves the return time at MAX_DATE; steps completed
                // before the failure remain applied.
                _ReturnTime = PresenceConstants.MAX_DATE;
            }
        }

        public void SetPresence(PresenceScheduleItem details)
        {
            SetPresence(details, false);
        }

        /// <summary>
        /// Applies a schedule item as the current presence and records its values in the history
        /// for its status.
        /// </summary>
        public void SetPresence(PresenceScheduleItem details, bool adhoc)
        {
            // The status must be set first, because the location, note, return-time and greeting
            // steps use it to choose their history slot.
            _PresenceStatus = details.Status;
            SetPresenceContactMethod(details.ContactMethod);
            SetPresenceLocation(_PresenceStatus, details.Location);
            SetPresenceNote(_PresenceStatus, details.Note);
            SetPresenceReturnTime(_PresenceStatus, details.ReturnTime);
            SetVmGreeting(_PresenceStatus, details.Greeting);
            // Goes through the property so the old mode is kept in _PreviousFwdMode; the
            // destination is always the contact method's number, whatever the mode.
            CurrentForwardMode = details.ForwardMode;
            CurrentForwardDestination = details.ContactMethod.Number;
            _CurrentTitle = details.Title;
            _ReturnTime = details.ReturnTime;
            try
            {
                // The slot is chosen by status; Unknown or a value outside the 13 slots throws and
                // is caught, so no setting is stored.
                _LastForwardSettings[(int)_PresenceStatus] = new PresenceForwardSetting(CurrentForwardMode, details.ContactMethod);
            }
            catch (Exception ex)
            {
            }
            // A start time in the future is pulled back to now, which changes the caller's item as
            // well; an item applied early therefore shows the time it actually took effect.
            if (details.StartTime.CompareTo(DateTime.Now) > 0)
            {
                details.StartTime = DateTime.Now;
            }
            // An ad-hoc change clears _CurrentDetails so SetEndPresence has nothing to end; a
            // scheduled change keeps the item for that later call.
            if (adhoc)
            {
                _CurrentDetails = null;
            }
            else
            {
                _CurrentDetails = details;
            }
            _AdHoc = adhoc;
        }

        public override string ToString()
        {
            string rc = "No Data";
            try
            {
                rc = "Name: " + _Self.Name + ", ID: " + _UniqueID;
            }
            catch (Exception ex)
            {
            }
            return rc;
        }

        /// <summary>
        /// Copies each non-null field from the directory item, then once per instance makes sure
        /// every history list and the event queue exists with 13 status slots.
        /// </summary>
        public void UpdateLegacy(ContactItem item)
        {
            try
            {
                if (item.AlternateNumbers is object)
                {
                    _AlternateNumbers = item.AlternateNumbers;
                }
                // A null assistant or supervisor name from the directory is replaced by the
                // default label rather than left unchanged.
                if (item.AssistantName is object)
                {
                    _Assistant.Name = item.AssistantName;
                }
                else
                {
                    _Assistant.Name = DefaultAssistantName;
                }
                if (item.AssistantNumber is object)
                {
                    // Goes through the property, so an empty name set just above is replaced by
                    // the default assistant label.
                    AssistantNumber = item.AssistantNumber;
                }
                if (item.Name is object)
                {
                    _Self.Name = item.Name.ToString();
                }
                // The name is copied before the number, so the number becomes the display name
                // only when the directory name was null and no name was already stored, or empty.
                if (item.Number is object)
                {
                    Number = item.Number;
                }
                if (item.SupervisorName is object)
                {
                    _Supervisor.Name = item.SupervisorName;
                }
                else
                {
                    _Supervisor.Name = DefaultSupervisorName;
                }
                if (item.SupervisorNumber is object)
                {
                    SupervisorNumber = item.SupervisorNumber;
                }
                if (item.UniqueID is object)
                {
                    _UniqueID = item.UniqueID;
                }
                // Runs once per instance; instances restored from a serialized form without these
                // lists get them built here.
                if (!_SanityChecked)
                {
                    int i = 0;
                    if (_FutureEvents is null)
                    {
                        _FutureEvents = ArrayList.Synchronized(new ArrayList());
                    }
                    if (_LastForwardSettings is null)
                    {
                        _LastForwardSettings = new ArrayList();
                    }
                    // A short list is cleared and refilled with defaults, so any settings it held
                    // are lost; a list of 13 or more is kept as it is.
                    if (_LastForwardSettings.Count < 13)
                    {
                        _LastForwardSettings.Clear();
                        i = 0;
                        do
                        {
                            _LastForwardSettings.Add(new PresenceForwardSetting());
                            i += 1;
                        }
                        while (!(i > 12));
                    }
                    if (_PresenceContactMethodHistory is null)
                    {
                        _PresenceContactMethodHistory = new ArrayList();
                    }
                    if (_PresenceLocationHistory is null)
                    {
                        _PresenceLocationHistory = new ArrayList();
                    }
                    // A short location history is replaced by a new outer list of 13 empty slots,
                    // dropping its earlier contents; the note, return-time and greeting lists
                    // below follow the same rule.
                    if (_PresenceLocationHistory.Count < 13)
                    {
                        _PresenceLocationHistory = new ArrayList();
                        i = 0;
                        do
                        {
                            _PresenceLocationHistory.Add(new ArrayList());
                            i += 1;
                        }
                        while (!(i > 12));
                    }
                    if (_PresenceNoteHistory is null)
                    {
                        _PresenceNoteHistory = new ArrayList();
                    }
                    if (_PresenceNoteHistory.Count < 13)
                    {
                        _PresenceNoteHistory = new ArrayList();
                        i = 0;
                        do
                        {
                            _PresenceNoteHistory.Add(new ArrayList());
                            i += 1;
                        }
                        while (!(i > 12));
                    }
                    if (_PresenceReturnTimeHistory is null)
                    {
                        _PresenceReturnTimeHistory = new ArrayList();
                    }
                    if (_PresenceReturnTimeHistory.Count < 13)
                    {
                        _PresenceReturnTimeHistory = new ArrayList();
                        i = 0;
                        do
                        {
                            _PresenceReturnTimeHistory.Add(new ArrayList());
                            i += 1;
                        }
                        while (!(i > 12));
                    }
                    if (_VmGreetingHistory is null)
                    {
                        _VmGreetingHistory = new ArrayList();
                    }
                    if (_VmGreetingHistory.Count < 13)
                    {
                        _VmGreetingHistory = new ArrayList();
                        i = 0;
                        do
                        {
                            _VmGreetingHistory.Add(new ArrayList());
                            i += 1;
                        }
                        while (!(i > 12));
                    }
                    // The flag is set only after every list has been checked; an exception before
                    // this point leaves it false, so the next call repeats the check.
                    _SanityChecked = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true, leaving the queue untouched, when the item equals the running details.
        /// Otherwise it removes the first queued match, found the same way as in
        /// RemoveScheduledEvent, and re-adds the item in start-time order, then returns true. If
        /// nothing matched, the item is added as a new event and false is returned.
        /// </summary>
        public bool UpdateScheduledEvent(PresenceScheduleItem item)
        {
            PresenceScheduleItem thisItem;
            bool rc = false;
            int ptr;
            // A match with the running details counts as updated without touching the queue; the
            // test relies on PresenceScheduleItem's Equals.
            if (item.Equals(CurrentDetails))
            {
                rc = true;
            }
            else
            {
                // Removes the first queued item found by UniqueID, or by a non-empty ForeignID,
                // the same way as RemoveScheduledEvent.
                lock (_FutureSync)
                {
                    for (ptr = 0; ptr <= _FutureEvents.Count - 1; ptr++)
                    {
                        thisItem = (PresenceScheduleItem)_FutureEvents[ptr];
                        if (string.Compare(thisItem.UniqueID, item.UniqueID, true) == 0)
                        {
                            _FutureEvents.RemoveAt(ptr);
                            rc = true;
                            break;
                        }
                        else if (!string.IsNullOrEmpty(item.ForeignID) && string.Compare(thisItem.ForeignID, item.ForeignID, true) == 0)
                        {
                            _FutureEvents.RemoveAt(ptr);
                            rc = true;
                            break;
                        }
                    }
                }
                // AddScheduledEvent takes _FutureSync on its own, so the removal and re-insertion
                // are two separate locked steps, and the item is added whether or not a match was
                // removed.
                AddScheduledEvent(item);
            }
            return rc;
        }
    }
}
