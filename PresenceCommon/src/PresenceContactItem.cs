/*
 * Holds one contact's presence. It keeps identity fields for the person, assistant and supervisor,
 * the presence state in force (status, forward mode and destination, location, note, title,
 * greeting), short most-recent-first histories kept per presence status, and a queue of scheduled
 * presence changes ordered by start time. SetPresence applies a PresenceScheduleItem to all of
 * these at once, passing each value through its Set* method keyed by the new status.
 * SetEndPresence later applies that item's End* values. Queued items wait until FutureEvent finds
 * the head due and applies it through SetPresence. The histories and queue exist only after
 * ResetPresence or UpdateLegacy has built them.
 */
using TorvoTix.Directory;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PresenceCommon
{
    /// <summary>
    /// Shaped for XmlSerializer: each untyped ArrayList property carries XmlArray and XmlArrayItem
    /// attributes that name its element and declare the item type, so the items can be written and
    /// read back.
    /// </summary>
    [Serializable]
    public class PresenceContactItem : ICloneable
    {

        //***********  START Object Manipulation

        public const int MAX_CONTACT_METHOD_HISTORY = 5;
        /// <summary>
        /// The Set* methods drop the last entry only when a list is exactly at its cap. A list that
        /// already holds more than the cap is not trimmed, and each insert makes it longer.
        /// </summary>
        public const int MAX_LOCATION_HISTORY = 5;
        /// <summary>
        /// With a cap of 1, setting a note for a status normally replaces the single stored note
        /// rather than adding to a history.
        /// </summary>
        public const int MAX_NOTE_HISTORY = 1;
        public const int MAX_RETURN_TIME_HISTORY = 1;
        public const int MAX_GREETING_HISTORY = 1;

        /// <summary>
        /// Leaves the history lists, forward settings and event queue null. ResetPresence or
        /// UpdateLegacy creates them before the per-status methods can work.
        /// </summary>
        public PresenceContactItem()
        {
        }

        /// <summary>
        /// The flag's value is never read. Any call builds fresh empty histories and an empty queue
        /// through ResetPresence.
        /// </summary>
        public PresenceContactItem(bool init) : this()
        {
            ResetPresence();
        }

        /// <summary>
        /// Starts from a reset state, then copies identity fields from the directory item.
        /// UpdateLegacy's one-time sizing pass then finds every list already at 13 slots and leaves
        /// it as built.
        /// </summary>
        public PresenceContactItem(ContactItem item) : this(true)
        {
            UpdateLegacy(item);
        }




        //***********  END Object Manipulation




        //***************  START Property Getter/Setters
        private AlternateList _AlternateNumbers = null;

        /// <summary>
        /// Stays null unless UpdateLegacy receives a non-null list or a caller assigns one.
        /// </summary>
        public AlternateList AlternateNumbers
        {
            get
            {
                return _AlternateNumbers;
            }
            set
            {
                _AlternateNumbers = value;
            }
        }

        /// <summary>
        /// AssistantName and AssistantNumber read and write through this object, so assigning a new
        /// Assistant changes what both return.
        /// </summary>
        private NameAndNumber _Assistant = new NameAndNumber();

        public NameAndNumber Assistant
        {
            get
            {
                return _Assistant;
            }
            set
            {
                _Assistant = value;
            }
        }

        /// <summary>
        /// True until the first SetPresence call records whether that presence was applied ad hoc.
        /// Events applied by FutureEvent set it to false. With no setter, XmlSerializer does not
        /// write it.
        /// </summary>
        private bool _AdHoc = true;
        public bool AdHoc
        {
            get
            {
                return _AdHoc;
            }
        }

        /// <summary>
        /// ResetPresence replaces this with an empty name and number. SetPresenceContactMethod sets
        /// it even when the value is kept out of the history.
        /// </summary>
        private NameAndNumber _CurrentContactMethod = null;
        private int _CurrentVmGreeting = 0;

        /// <summary>
        /// SetPresence sets this from the contact method's number. SetEndPresence keeps a number
        /// here only when the end mode is ForwardImmediate.
        /// </summary>
        private string _CurrentFwdDest = string.Empty;

        private PresenceForwardMode _CurrentFwdMode = PresenceForwardMode.DoNotForward;

        private string _CurrentLocation = string.Empty;

        private string _CurrentNote = string.Empty;

        private string _CurrentTitle = string.Empty;

        /// <summary>
        /// Name and Number are views over this object, so replacing Self swaps both at once.
        /// </summary>
        private NameAndNumber _Self = new NameAndNumber();

        public NameAndNumber Self
        {
            get
            {
                return _Self;
            }
            set
            {
                _Self = value;
            }
        }

        private NameAndNumber _Supervisor = new NameAndNumber();

        public NameAndNumber Supervisor
        {
            get
            {
                return _Supervisor;
            }
            set
            {
                _Supervisor = value;
            }
        }

        /// <summary>
        /// Writes straight to the name with no default fallback. An empty name gets the default
        /// label only when SupervisorNumber is later set.
        /// </summary>
        public string SupervisorName
        {
            get
            {
                return _Supervisor.Name;
            }
            set
            {
                _Supervisor.Name = value;
            }
        }

        public string SupervisorNumber
        {
            get
            {
                return _Supervisor.Number;
            }
            set
            {
                _Supervisor.Number = value;
                // Falls back to the localized supervisor label only when no name exists yet, so a
                // later number change keeps a name that was set explicitly.
                if (_Supervisor.Name.Length == 0)
                {
                    _Supervisor.Name = DefaultSupervisorName;
                }
            }
        }

        /// <summary>
        /// Copied from the directory item by UpdateLegacy and shown by ToString.
        /// </summary>
        private string _UniqueID = string.Empty;

        public string UniqueID
        {
            get
            {
                return _UniqueID;
            }
            set
            {
                _UniqueID = value;
            }
        }

        //********************  END Property Gettors/Setters
        //********************  START Private Properties

        private static string DefaultAssistantName = Constants.Strings.GetString("PresenceAssistant");

        /// <summary>
        /// These localized labels are read once, when the type is first used. A supervisor or
        /// assistant gets one when it is given a number but has no name.
        /// </summary>
        private static string DefaultSupervisorName = Constants.Strings.GetString("PresenceSupervisor");

        /// <summary>
        /// Sorted by StartTime with the earliest at index 0. Adding, removing, applying and peeking
        /// take _FutureSync.
        /// </summary>
        private ArrayList _FutureEvents;



        /// <summary>
        /// Guards the multi-step queue work, such as the ordered insert and the due check in
        /// FutureEvent. The synchronized wrapper only makes single list calls atomic, so it cannot
        /// keep several calls together. Clone copies the reference, so a clone and its original
        /// lock the same monitor.
        /// </summary>
        private object _FutureSync = new object();

        /// <summary>
        /// Holds one PresenceForwardSetting per presence status, indexed by the status's integer
        /// value. SetPresence overwrites the slot of the status it applies.
        /// </summary>
        private ArrayList _LastForwardSettings = null;

        /// <summary>
        /// A single flat list shared by all statuses, most recent first, capped at
        /// MAX_CONTACT_METHOD_HISTORY.
        /// </summary>
        private ArrayList _PresenceContactMethodHistory = null;

        /// <summary>
        /// The outer list has one slot per status (13 after a reset). Each slot is an inner
        /// ArrayList of location strings, most recent first. The note, return time and greeting
        /// histories use the same layout.
        /// </summary>
        private ArrayList _PresenceLocationHistory = null;

        private ArrayList _PresenceNoteHistory = null;

        private ArrayList _PresenceReturnTimeHistory = null;

        private PresenceStates _PresenceStatus = PresenceStates.Unknown;

        /// <summary>
        /// Holds the mode that was current before the latest assignment to CurrentForwardMode.
        /// </summary>
        private PresenceForwardMode _PreviousFwdMode = PresenceForwardMode.DoNotForward;

        /// <summary>
        /// ResetPresence and SetEndPresence set this to PresenceConstants.MAX_DATE when no return
        /// is pending. SetPresence copies the item's return time.
        /// </summary>
        private DateTime _ReturnTime;

        /// <summary>
        /// Set once UpdateLegacy has checked and sized the lists. ResetPresence does not clear it.
        /// </summary>
        private bool _SanityChecked = false;

        private bool _SLT = false;

        private ArrayList _Profiles = null;

        /// <summary>
        /// The schedule item whose presence is in force. SetEndPresence reads its End* values and
        /// then clears it. UpdateScheduledEvent compares incoming items against it.
        /// </summary>
        private PresenceScheduleItem _CurrentDetails = null;
        private ArrayList _VmGreetingHistory = null;

        /// <summary>
        /// Set when the instance is built and refreshed only by SetPresence. ResetPresence and
        /// SetEndPresence leave it unchanged.
        /// </summary>
        private DateTime _PresenceChangeTime = DateTime.Now;
        /// <summary>
        /// Writes straight to the name with no fallback. An empty name gets the default label only
        /// when AssistantNumber is later set.
        /// </summary>
        public string AssistantName
        {
            get
            {
                return _Assistant.Name;
            }
            set
            {
                _Assistant.Name = value;
            }
        }

        public string AssistantNumber
        {
            get
            {
                return _Assistant.Number;
            }
            set
            {
                _Assistant.Number = value;
                // Same fallback rule as the supervisor: the localized assistant label is used only
                // while the name is empty.
                if (_Assistant.Name.Length == 0)
                {
                    _Assistant.Name = DefaultAssistantName;
                }
            }
        }

        public NameAndNumber CurrentContactMethod
        {
            get
            {
                return _CurrentContactMethod;
            }
            set
            {
                _CurrentContactMethod = value;
            }
        }

        public PresenceScheduleItem CurrentDetails
        {
            get
            {
                return _CurrentDetails;
            }
            set
            {
                _CurrentDetails = value;
            }
        }

        public string CurrentForwardDestination
        {
            get
            {
                return _CurrentFwdDest;
            }
            set
            {
                _CurrentFwdDest = value;
            }
        }

        public PresenceForwardMode CurrentForwardMode
        {
            get
            {
                return _CurrentFwdMode;
            }

            // Every assignment first copies the old mode into _PreviousFwdMode, even when the
            // value does not change. Example: current A, set B, then set B again; the current mode
            // is B and the previous mode is also B, not A.
            set
            {
                _PreviousFwdMode = _CurrentFwdMode;
                _CurrentFwdMode = value;
            }
        }

        public string CurrentLocation
        {
            get
            {
                return _CurrentLocation;
            }
            set
            {
                _CurrentLocation = value;
            }
        }

        public string CurrentNote
        {
            get
            {
                return _CurrentNote;
            }
            set
            {
                _CurrentNote = value;
            }
        }

        public string CurrentTitle
        {
            get
            {
                return _CurrentTitle;
            }
            set
            {
                _CurrentTitle = value;
            }
        }

        public int CurrentVmGreeting
        {
            get
            {
                return _CurrentVmGreeting;
            }
            set
            {
                _CurrentVmGreeting = value;
            }
        }

        // FUTURE EVENTS dealing with going and coming back

        [XmlArray("FutureEvents")]
        [XmlArrayItem("State", typeof(PresenceScheduleItem), IsNullable = true)]
        public ArrayList FutureEvents
        {
            // Returns the live queue without taking _FutureSync. In XML, each queued
            // PresenceScheduleItem is written as a State element.
            get
            {
                return _FutureEvents;
            }
            set
            {
                _FutureEvents = value;
            }
        }

        /// <summary>
        /// Because the queue is kept sorted, index 0 holds the earliest start. The property returns
        /// that start time, or PresenceConstants.MAX_DATE when the queue is empty.
        /// </summary>
        public DateTime FutureStartTime
        {
            get
            {
                DateTime retValue = PresenceConstants.MAX_DATE;
                lock (_FutureSync)
                {
                    if (_FutureEvents.Count > 0)
                    {
                        retValue = ((PresenceScheduleItem)_FutureEvents[0]).StartTime;
                    }
                }

                return retValue;
            }
        }

        public bool IsSLT
        {
            get
            {
                return _SLT;
            }
            set
            {
                _SLT = value;
            }
        }

        [XmlArray("LastForwardSettings")]
        [XmlArrayItem("ForwardSetting", typeof(PresenceForwardSetting), IsNullable = true)]
        public ArrayList LastForwardSettings
        {
            get
            {
                return _LastForwardSettings;
            }
            set
            {
                _LastForwardSettings = value;
            }
        }

        public string Name
        {
            get
            {
                return _Self.Name;
            }
            set
            {
                _Self.Name = value;
            }
        }

        /// <summary>
        /// When no name is set yet, the number also becomes the name. Example: empty name, set
        /// number X, and the name becomes X; a later number Y leaves the name as X.
        /// </summary>
        public string Number
        {
            get
            {
                return _Self.Number;
            }
            set
            {
                _Self.Number = value;
                if (_Self.Name.Length == 0)
                {
                    _Self.Name = value;
                }
            }
        }

        /// <summary>
        /// Unlike the per-status histories, this list is flat, and its items are written as
        /// NameAndNumber elements.
        /// </summary>
        [XmlArray("ContactMethodHistory")]
        [XmlArrayItem("ContactMethod", typeof(NameAndNumber), IsNullable = true)]
        public ArrayList PresenceContactMethodHistory
        {
            get
            {
                return _PresenceContactMethodHistory;
            }
            set
            {
                _PresenceContactMethodHistory = value;
            }
        }

        /// <summary>
        /// Each XML item here is itself an inner ArrayList, one per status slot.
        /// </summary>
        [XmlArray("LocationHistory")]
        [XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceLocationHistory
        {
            get
            {
                return _PresenceLocationHistory;
            }
            set
            {
                _PresenceLocationHistory = value;
            }
        }

        public DateTime PresenceChangeTime
        {
            get
            {
                return _PresenceChangeTime;
            }
        }

        [XmlArray("SpecialInstructionsHistory")]
        [XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceNoteHistory
        {
            get
            {
                return _PresenceNoteHistory;
            }
            set
            {
                _PresenceNoteHistory = value;
            }
        }

        [XmlArray("ReturnTimeHistory")]
        [XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList PresenceReturnTimeHistory
        {
            get
            {
                return _PresenceReturnTimeHistory;
            }
            set
            {
                _PresenceReturnTimeHistory = value;
            }
        }

        public PresenceStates PresenceStatus
        {
            get
            {
                return _PresenceStatus;
            }
            set
            {
                _PresenceStatus = value;
            }
        }

        /// <summary>
        /// Neither ResetPresence nor UpdateLegacy creates this list. It stays null unless it is
        /// assigned or loaded.
        /// </summary>
        [XmlArray("Profiles")]
        [XmlArrayItem("Profile", typeof(PresenceProfile), IsNullable = true)]
        public ArrayList Profiles
        {
            get
            {
                return _Profiles;
            }
            set
            {
                _Profiles = value;
            }
        }

        public DateTime ReturnTime
        {
            get
            {
                return _ReturnTime;
            }
            set
            {
                _ReturnTime = value;
            }
        }

        [XmlArray("GreetingHistory")]
        [XmlArrayItem("State", typeof(ArrayList), IsNullable = true)]
        public ArrayList VmGreetingHistory
        {
            get
            {
                return _VmGreetingHistory;
            }
            set
            {
                _VmGreetingHistory = value;
            }
        }

        // END Property Getters / Setters

        // START Public Methods

        public void AddScheduledEvent(PresenceScheduleItem item)
        {
            // Insertion sort into the queue. The new item goes before the first entry whose
            // StartTime is strictly later, or at the end if there is none, so equal start times
            // keep their arrival order. Example: with starts 9:00, 10:00, 10:00, a new 10:00 item
            // is appended as the fourth entry, and a new 9:30 item goes in at index 1.
            int index = -1;
            int i;
            try
            {
                lock (_FutureSync)
                {
                    for (i = 0; i <= _FutureEvents.Count - 1; i++)
                    {
                        if (DateTime.Compare(item.StartTime, ((PresenceScheduleItem)_FutureEvents[i]).StartTime) < 0)
                        {
                            index = i;
                            break;
                        }
                    }

                    if (index < 0)
                    {
                        _FutureEvents.Add(item);
                    }
                    else
                    {
                        _FutureEvents.Insert(index, item);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares every ArrayList, the
        /// NameAndNumber objects, CurrentDetails and the _FutureSync lock with the original, so a
        /// history or queue change made through either one is seen by both. Only value fields and
        /// string references are held separately.
        /// </summary>
        public object Clone()
        {
            PresenceContactItem retValue = null;

            try
            {
                retValue = (PresenceContactItem)MemberwiseClone();
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }

        /// <summary>
        /// Applies at most one due event per call. If the earliest queued item starts at or before
        /// now, it is dequeued and applied as a non-ad-hoc presence, and later due items wait for
        /// further calls. SetPresence runs while _FutureSync is held, so other queue operations
        /// block until it returns.
        /// </summary>
        public void FutureEvent()
        {
            PresenceScheduleItem ps;
            try
            {
                lock (_FutureSync)
                {
                    if (_FutureEvents.Count > 0)
                    {
                        ps = (PresenceScheduleItem)_FutureEvents[0];
                        if (DateTime.Compare(ps.StartTime, DateTime.Now) <= 0)
                        {
                            _FutureEvents.RemoveAt(0);
                            SetPresence(ps);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Looks up the slot by the status's integer value, with no exclusion for Unknown. For a
        /// value past the stored slots, it returns a new default setting that is not stored, so
        /// changes made to it are not kept.
        /// </summary>
        public PresenceForwardSetting GetLastForwardSetting(PresenceStates state)
        {
            int index = (int)state;
            PresenceForwardSetting retValue;
            if (index < _LastForwardSettings.Count)
            {
                retValue = (PresenceForwardSetting)_LastForwardSettings[index];
            }
            else
            {
                retValue = new PresenceForwardSetting();
            }

            return retValue;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller alter the stored
        /// history.
        /// </summary>
        public ArrayList GetPresenceContactMethodHistory()
        {
            return _PresenceContactMethodHistory;
        }

        /// <summary>
        /// Moves the value to the front of the shared history, removing an equal earlier entry as
        /// ArrayList.Contains judges equality, and dropping the last entry when the list is at
        /// five. Example: [A,B,C,D,E] plus F gives [F,A,B,C,D]; plus C gives [C,A,B,D,E]. An empty
        /// or "-1" number stays out of the history but still becomes current. A null value leaves
        /// the current method unchanged, because reading its Number fails inside the try.
        /// </summary>
        public void SetPresenceContactMethod(NameAndNumber value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value.Number))
                {
                    if (Operators.CompareString(value.Number, "-1", false) != 0)
                    {
                        if (_PresenceContactMethodHistory.Contains(value))
                            _PresenceContactMethodHistory.Remove(value);
                        if (_PresenceContactMethodHistory.Count == MAX_CONTACT_METHOD_HISTORY)
                            _PresenceContactMethodHistory.RemoveAt(MAX_CONTACT_METHOD_HISTORY - 1);
                        _PresenceContactMethodHistory.Insert(0, value);
                    }
                }
                _CurrentContactMethod = value;

            }
            catch (Exception ex)
            {
            }
        }

        public object GetPresenceForwardMode()
        {
            PresenceForwardMode retValue = PresenceForwardMode.DoNotForward;
            try
            {
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }

        /// <summary>
        /// Returns the newest stored location for the status, even if it is empty. Returns an empty
        /// string for Unknown, for a status with no entries, or for a status past the 13 slots,
        /// where the index failure is caught.
        /// </summary>
        public string GetPresenceLocation(PresenceStates GivenState)
        {
            var retValue = string.Empty;
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    foreach (object entry in (ArrayList)_PresenceLocationHistory[(int)GivenState])
                    {
                        retValue = Conversions.ToString(entry);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }

        /// <summary>
        /// Returns the live inner list for the status, or null for Unknown or for an index outside
        /// the slots.
        /// </summary>
        public ArrayList GetPresenceLocationHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                    return (ArrayList)_PresenceLocationHistory[(int)GivenState];
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Applies the same front-insert rule as the contact history, capped at
        /// MAX_LOCATION_HISTORY, but kept per status. Unknown records nothing and clears the
        /// current location. An empty or null value is stored like any other entry.
        /// </summary>
        public void SetPresenceLocation(PresenceStates GivenState, string value)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    if (((ArrayList)_PresenceLocationHistory[(int)GivenState]).Contains(value))
                        ((ArrayList)_PresenceLocationHistory[(int)GivenState]).Remove(value);
                    if (((ArrayList)_PresenceLocationHistory[(int)GivenState]).Count == MAX_LOCATION_HISTORY)
                        ((ArrayList)_PresenceLocationHistory[(int)GivenState]).RemoveAt(MAX_LOCATION_HISTORY - 1);
                    ((ArrayList)_PresenceLocationHistory[(int)GivenState]).Insert(0, value);
                    _CurrentLocation = value;
                }
                else
                {
                    _CurrentLocation = string.Empty;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Skips empty entries and returns the first non-empty note. Unlike GetPresenceLocation, an
        /// empty newest entry does not hide an older note that is still stored.
        /// </summary>
        public string GetPresenceNote(PresenceStates GivenState)
        {
            var retValue = string.Empty;
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    foreach (object item in (ArrayList)_PresenceNoteHistory[(int)GivenState])
                    {
                        string entry = Conversions.ToString(item);
                        if (Operators.CompareString(entry, string.Empty, false) != 0)
                        {
                            retValue = entry;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }


        /// <summary>
        /// Returns the live inner list for the status, or null for Unknown or for an index outside
        /// the slots.
        /// </summary>
        public ArrayList GetPresenceNoteHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                    return (ArrayList)_PresenceNoteHistory[(int)GivenState];
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Example at the cap of 1: [old] plus new finds one entry, removes index 0 and inserts,
        /// leaving [new]. An empty note is stored as well, after which GetPresenceNote reports an
        /// empty note for that status.
        /// </summary>
        public void SetPresenceNote(PresenceStates GivenState, string value)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    if (((ArrayList)_PresenceNoteHistory[(int)GivenState]).Contains(value))
                        ((ArrayList)_PresenceNoteHistory[(int)GivenState]).Remove(value);
                    if (((ArrayList)_PresenceNoteHistory[(int)GivenState]).Count == MAX_NOTE_HISTORY)
                        ((ArrayList)_PresenceNoteHistory[(int)GivenState]).RemoveAt(MAX_NOTE_HISTORY - 1);
                    ((ArrayList)_PresenceNoteHistory[(int)GivenState]).Insert(0, value);
                    _CurrentNote = value;
                }
                else
                {
                    _CurrentNote = string.Empty;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the newest stored return time for the status. With no entries, or for Unknown,
        /// it returns the current clock time rather than MAX_DATE.
        /// </summary>
        public DateTime GetPresenceReturnTime(PresenceStates GivenState)
        {
            var retValue = DateTime.Now;
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    if (((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Count > 0)
                    {
                        foreach (object entry in (ArrayList)_PresenceReturnTimeHistory[(int)GivenState])
                        {
                            retValue = Conversions.ToDate(entry);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }

        public ArrayList GetPresenceReturnTimeHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                    return (ArrayList)_PresenceReturnTimeHistory[(int)GivenState];
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Boxed DateTime entries match by value, so setting the same time again leaves a single
        /// entry. Unlike the other setters, this does not update a current-value field; SetPresence
        /// assigns _ReturnTime itself. Unknown is ignored.
        /// </summary>
        public void SetPresenceReturnTime(PresenceStates GivenState, DateTime value)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    if (((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Contains(value))
                        ((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Remove(value);
                    if (((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Count == MAX_RETURN_TIME_HISTORY)
                        ((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).RemoveAt(MAX_RETURN_TIME_HISTORY - 1);
                    ((ArrayList)_PresenceReturnTimeHistory[(int)GivenState]).Insert(0, value);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reports the mode that was current before the latest CurrentForwardMode assignment.
        /// </summary>
        public PresenceForwardMode GetPreviousForwardMode()
        {
            return _PreviousFwdMode;
        }

        /// <summary>
        /// Returns the first stored greeting that reads as zero or more, converting each entry
        /// through its string form. Returns -1 when no entry qualifies, for Unknown, or when an
        /// entry cannot be read as a number. In that last case the conversion throws and ends the
        /// scan before retValue is set.
        /// </summary>
        public int GetVmGreeting(PresenceStates GivenState)
        {
            var retValue = -1;
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    foreach (object item in (ArrayList)_VmGreetingHistory[(int)GivenState])
                    {
                        string entry = Conversions.ToString(item);
                        if (Conversions.ToDouble(entry) >= 0)
                        {
                            retValue = Conversions.ToInteger(entry);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }


        public ArrayList GetVmGreetingHistory(PresenceStates GivenState)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                    return (ArrayList)_VmGreetingHistory[(int)GivenState];
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Greetings are stored as boxed ints, and Contains matches equal values. Unknown records
        /// nothing and resets the current greeting to 0.
        /// </summary>
        public void SetVmGreeting(PresenceStates GivenState, int value)
        {
            try
            {
                if (GivenState != (PresenceStates.Unknown))
                {
                    if (((ArrayList)_VmGreetingHistory[(int)GivenState]).Contains(value))
                        ((ArrayList)_VmGreetingHistory[(int)GivenState]).Remove(value);
                    if (((ArrayList)_VmGreetingHistory[(int)GivenState]).Count == MAX_GREETING_HISTORY)
                        ((ArrayList)_VmGreetingHistory[(int)GivenState]).RemoveAt(MAX_GREETING_HISTORY - 1);
                    ((ArrayList)_VmGreetingHistory[(int)GivenState]).Insert(0, value);
                    _CurrentVmGreeting = value;
                }
                else
                {
                    _CurrentVmGreeting = 0;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes only the first queued entry that matches by UniqueID, compared
        /// case-insensitively, or, when the given item has a non-empty ForeignID, by ForeignID.
        /// Both tests run on each entry before the loop moves on, so the earliest entry that
        /// matches either one is removed. Returns false when nothing matches. There is no try here,
        /// so a call before the queue exists throws.
        /// </summary>
        public bool RemoveScheduledEvent(PresenceScheduleItem item)
        {
            bool retValue = false;
            int i;
            PresenceScheduleItem ps;
            lock (_FutureSync)
            {
                for (i = 0; i <= _FutureEvents.Count - 1; i++)
                {
                    ps = (PresenceScheduleItem)_FutureEvents[i];
                    if (string.Compare(ps.UniqueID, item.UniqueID, true) == 0)
                    {
                        _FutureEvents.RemoveAt(i);
                        retValue = true;
                        break;
                    }
                    if (!string.IsNullOrEmpty(item.ForeignID))
                    {
                        if (string.Compare(ps.ForeignID, item.ForeignID, true) == 0)
                        {
                            _FutureEvents.RemoveAt(i);
                            retValue = true;
                            break;
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Replaces every history list and the queue with new empty lists, which drops all queued
        /// events, and returns the current-presence fields to their defaults. Identity fields,
        /// Profiles, AlternateNumbers, _AdHoc, _PresenceChangeTime and _SanityChecked are left
        /// unchanged.
        /// </summary>
        public void ResetPresence()
        {
            int i;
            try
            {
                _FutureEvents = ArrayList.Synchronized(new ArrayList());
                _LastForwardSettings = new ArrayList();
                _PresenceContactMethodHistory = new ArrayList();
                _PresenceLocationHistory = new ArrayList();
                _PresenceNoteHistory = new ArrayList();
                _PresenceReturnTimeHistory = new ArrayList();
                _VmGreetingHistory = new ArrayList();
                // Runs i from 0 to 12, which gives 13 slots per status list. The status-indexed
                // methods rely on these slots; a status whose integer value is 13 or more falls
                // outside them.
                for (i = 0; i <= 12; i++)
                {
                    _PresenceLocationHistory.Add(new ArrayList());
                    _PresenceNoteHistory.Add(new ArrayList());
                    _PresenceReturnTimeHistory.Add(new ArrayList());
                    _LastForwardSettings.Add(new PresenceForwardSetting());
                    _VmGreetingHistory.Add(new ArrayList());
                }

                _PresenceStatus = PresenceStates.Unknown;
                _ReturnTime = PresenceConstants.MAX_DATE;
                _PreviousFwdMode = PresenceForwardMode.DoNotForward;
                _CurrentDetails = null;
                _CurrentNote = string.Empty;
                _CurrentLocation = string.Empty;
                _CurrentFwdMode = PresenceForwardMode.DoNotForward;
                _CurrentFwdDest = string.Empty;
                // Unlike the field initializer's null, this gives an empty name and number, so
                // CurrentContactMethod.Number can be read after a reset.
                _CurrentContactMethod = new NameAndNumber(string.Empty, string.Empty);
                _CurrentTitle = string.Empty;
                _CurrentVmGreeting = 0;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Ends the presence applied by the last SetPresence by applying that item's End* values:
        /// status, contact method (also added to the history), greeting for the end status, and
        /// forward mode. The forward destination is kept only for ForwardImmediate, where it
        /// becomes the end contact method's number. The current note, location and title are
        /// cleared, but their histories keep their entries.
        /// </summary>
        public void SetEndPresence()
        {
            try
            {
                // The return time is reset even when no details are in force; in that case nothing
                // else changes.
                _ReturnTime = PresenceConstants.MAX_DATE;
                if (_CurrentDetails != null)
                {
                    _PresenceStatus = _CurrentDetails.EndStatus;
                    SetPresenceContactMethod(_CurrentDetails.EndContactMethod);
                    SetVmGreeting(_PresenceStatus, _CurrentDetails.EndGreeting);
                    CurrentForwardMode = _CurrentDetails.EndForwardMode;
                    if (CurrentForwardMode != PresenceForwardMode.ForwardImmediate)
                        CurrentForwardDestination = string.Empty;
                    else
                    {
                        CurrentForwardDestination = _CurrentDetails.EndContactMethod.Number;
                    }

                    _CurrentNote = string.Empty;
                    _CurrentLocation = string.Empty;
                    _CurrentTitle = string.Empty;
                    _CurrentDetails = null;
                }
            }
            catch (Exception ex)
            {
                _ReturnTime = PresenceConstants.MAX_DATE;
            }
        }

        /// <summary>
        /// Applies the item as a scheduled, non-ad-hoc presence, the form FutureEvent uses.
        /// </summary>
        public void SetPresence(PresenceScheduleItem details)
        {
            SetPresence(details, false);
        }

        /// <summary>
        /// The status is set first because every later Set* call keys its history by
        /// _PresenceStatus. The contact method goes into the shared history, and its number becomes
        /// the forward destination whatever the forward mode. details and its ContactMethod must
        /// not be null, because their members are also read outside any try.
        /// </summary>
        public void SetPresence(PresenceScheduleItem details, bool adhoc)
        {
            _PresenceStatus = details.Status;
            SetPresenceContactMethod(details.ContactMethod);
            SetPresenceLocation(_PresenceStatus, details.Location);
            SetPresenceNote(_PresenceStatus, details.Note);
            SetPresenceReturnTime(_PresenceStatus, details.ReturnTime);
            SetVmGreeting(_PresenceStatus, details.Greeting);
            // Assigned through the property so that the old mode is kept as the previous mode.
            CurrentForwardMode = details.ForwardMode;
            CurrentForwardDestination = details.ContactMethod.Number;
            _CurrentTitle = details.Title;
            _ReturnTime = details.ReturnTime;
            _PresenceChangeTime = DateTime.Now;
            try
            {
                // Records the mode and contact method as this status's last forward setting. For a
                // status outside the slots, the catch skips the update.
                _LastForwardSettings[(int)_PresenceStatus] = new PresenceForwardSetting(CurrentForwardMode, details.ContactMethod);
            }
            catch (Exception ex)
            {
            }

            // A start time still in the future is pulled back to now. This changes the caller's
            // object, which is also kept as CurrentDetails.
            if (DateTime.Compare(details.StartTime, DateTime.Now) > 0)
                details.StartTime = DateTime.Now;
            if (adhoc)
                _CurrentDetails = details;
            else
                _CurrentDetails = details;

            _AdHoc = adhoc;
        }

        public override string ToString()
        {
            string retValue = "No Data";

            try
            {
                // Produces output such as "Name: <name>, ID: <unique id>".
                retValue = "Name: " + _Self.Name + ", ID: " + _UniqueID;
            }
            catch (Exception ex)
            {
            }

            return retValue;
        }

        /// <summary>
        /// Copies identity fields from a directory ContactItem, skipping null fields so existing
        /// values stay. The exceptions are the assistant and supervisor names, which fall back to
        /// the localized labels when the item has none. The name is copied before the Number setter
        /// runs, so that setter's fallback only applies when the item has no name and none was set
        /// earlier. Any failure is written to debug output.
        /// </summary>
        public void UpdateLegacy(ContactItem item)
        {
            int i;
            try
            {
                if (item.AlternateNumbers != null)
                    _AlternateNumbers = item.AlternateNumbers;
                if (item.AssistantName != null)
                    _Assistant.Name = item.AssistantName;
                else
                {
                    _Assistant.Name = DefaultAssistantName;
                }

                // The assistant name is already the item's name or the default here, so the
                // setter's fallback changes it only when the item gave an empty name.
                if (item.AssistantNumber != null)
                    AssistantNumber = item.AssistantNumber;
                if (item.Name != null)
                    _Self.Name = item.Name.ToString();
                if (item.Number != null)
                    Number = item.Number; // also sets name if not set.
                if (item.SupervisorName != null)
                    _Supervisor.Name = item.SupervisorName;
                else
                {
                    _Supervisor.Name = DefaultSupervisorName;
                }

                if (item.SupervisorNumber != null)
                    SupervisorNumber = item.SupervisorNumber;
                if (item.UniqueID != null)
                    _UniqueID = item.UniqueID;
                // This pass runs once per instance, and Clone copies the flag. A per-status list
                // with fewer than 13 slots is rebuilt empty, so its old contents are lost. A
                // missing event queue is created empty; a loaded one is kept.
                if (!_SanityChecked)
                {
                    if (_FutureEvents == null)
                        _FutureEvents = ArrayList.Synchronized(new ArrayList());
                    if (_LastForwardSettings == null)
                        _LastForwardSettings = new ArrayList();
                    // Cleared in place, so a clone that shares this list sees the reset too. The
                    // history lists below are replaced with new objects instead.
                    if (_LastForwardSettings.Count < 13)
                    {
                        _LastForwardSettings.Clear();
                        for (i = 0; i <= 12; i++)
                            _LastForwardSettings.Add(new PresenceForwardSetting());
                    }

                    // The contact history is not kept per status, so it is only created when
                    // missing and never resized.
                    if (_PresenceContactMethodHistory == null)
                        _PresenceContactMethodHistory = new ArrayList();
                    if (_PresenceLocationHistory == null)
                        _PresenceLocationHistory = new ArrayList();
                    if (_PresenceLocationHistory.Count < 13)
                    {
                        _PresenceLocationHistory = new ArrayList();
                        for (i = 0; i <= 12; i++)
                            _PresenceLocationHistory.Add(new ArrayList());
                    }

                    if (_PresenceNoteHistory == null)
                        _PresenceNoteHistory = new ArrayList();
                    if (_PresenceNoteHistory.Count < 13)
                    {
                        _PresenceNoteHistory = new ArrayList();
                        for (i = 0; i <= 12; i++)
                            _PresenceNoteHistory.Add(new ArrayList());
                    }

                    if (_PresenceReturnTimeHistory == null)
                        _PresenceReturnTimeHistory = new ArrayList();
                    if (_PresenceReturnTimeHistory.Count < 13)
                    {
                        _PresenceReturnTimeHistory = new ArrayList();
                        for (i = 0; i <= 12; i++)
                            _PresenceReturnTimeHistory.Add(new ArrayList());
                    }

                    if (_VmGreetingHistory == null)
                        _VmGreetingHistory = new ArrayList();
                    if (_VmGreetingHistory.Count < 13)
                    {
                        _VmGreetingHistory = new ArrayList();
                        for (i = 0; i <= 12; i++)
                            _VmGreetingHistory.Add(new ArrayList());
                    }

                    _SanityChecked = true;
                }
            }

            catch (Exception ex)
            {
                Debug.WriteLine("UpdateLegacy: " + ex.Message);
            }
        }

        /// <summary>
        /// If the item equals CurrentDetails, nothing changes and true is returned. Otherwise any
        /// queued entry with the same UniqueID, or the same non-empty ForeignID, is removed, and
        /// the item is added again through AddScheduledEvent, so a changed StartTime moves it to
        /// its sorted place. The item is added even when nothing matched, and false is then
        /// returned. Removal and re-insertion take the lock separately, so another thread can
        /// briefly see the queue without the item.
        /// </summary>
        public bool UpdateScheduledEvent(PresenceScheduleItem item)
        {
            bool retValue = false;
            PresenceScheduleItem ps;
            int i;
            int lastIndex;

            // me
            if (item.Equals(CurrentDetails))
            {
                retValue = true;
            }
            // not me, look in the queue!
            else
            {
                lock (_FutureSync)
                {
                    lastIndex = _FutureEvents.Count - 1;

                    for (i = 0; i <= lastIndex; i++)
                    {
                        ps = (PresenceScheduleItem)_FutureEvents[i];

                        if (string.Compare(ps.UniqueID, item.UniqueID, true) == 0)
                        {
                            _FutureEvents.RemoveAt(i);
                            retValue = true;
                            break;
                        }

                        if (!string.IsNullOrEmpty(item.ForeignID))
                        {
                            if (string.Compare(ps.ForeignID, item.ForeignID, true) == 0)
                            {
                                _FutureEvents.RemoveAt(i);
                                retValue = true;
                                break;
                            }
                        }
                    }
                }
                AddScheduledEvent(item);
            }

            return retValue;
        }

    }
}
