/*
 * Edits one scheduled presence event: start and end times, start and end states, forwarding modes,
 * contact numbers, location, note and voicemail greetings. The caller sets the owner, user,
 * status, history lists and optional schedule item, then calls Init, which fills the lists and
 * sets the initialized flag. Load then builds the state combos from the owner's enabled state
 * descriptors, picks the current selections and lays out the greeting rows. Selection handlers
 * reload locations, contact numbers and greetings for the chosen state. On an OK close,
 * FormClosing checks the times against now, the current event and the other future events, and
 * keeps the dialog open with proposed times when they conflict.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ComboBoxEx;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PresenceCommon;
using ElriNia;

namespace PresenceClient
{
    public partial class frmSetFuturePresence : Form
    {
        /// <summary>
        /// Set true only at the end of a successful Init; until then cboState_SelectedIndexChanged
        /// ignores selection changes.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// When true, Load disables the start date and time pickers so the start of an event
        /// already in progress cannot be moved.
        /// </summary>
        private bool _currentAppt;
        /// <summary>
        /// Supplies state descriptors, state images, greeting names, settings and logging; Log does
        /// nothing while this is null.
        /// </summary>
        private PresenceClient _owner;
        private PresenceContactItem _user;
        /// <summary>
        /// The event being edited; when set, its values take precedence over the user's last
        /// settings in Load, Init and LoadContactMethods, and the state handlers stop re-defaulting
        /// greetings.
        /// </summary>
        private PresenceScheduleItem _sched;
        /// <summary>
        /// FormClosing skips the future event with this ID, so an edited event is not reported as
        /// conflicting with itself.
        /// </summary>
        private string _apptID;
        private bool _autoSave;
        private ArrayList _presenceContactMethodHistory;
        private ArrayList _presenceContactMethods;
        /// <summary>
        /// Indexed by the integer value of a PresenceStates; each element is enumerated as that
        /// state's list of location strings in LoadLocations.
        /// </summary>
        private ArrayList _presenceLocationHistory;
        /// <summary>
        /// The start state; updated from cboState once initialized and used to choose the location
        /// list, contact setting and default greetings.
        /// </summary>
        private PresenceStates _presenceStatus;
        private ImageList _images;
        /// <summary>
        /// Read by Load to preselect the end state; the PresenceEndStatus getter overwrites it from
        /// cbEndState whenever an item is selected.
        /// </summary>
        private PresenceStates _endStatus;
        private short _endFwdMode;
        private string _endFwdDest;
        /// <summary>
        /// The enabled descriptors in the order they were added; every state combo item stores its
        /// index here in ImageIndex, which is how a selection is mapped back to a state.
        /// </summary>
        private System.Collections.Generic.List<PresenceStateDescriptor> _validStates;
        /// <summary>
        /// Source of greeting names when the edited user is not the owner's current user.
        /// </summary>
        private IVoiceMail _ivm;
        /// <summary>
        /// When true, Load disables the title, location, note and all date and time pickers.
        /// </summary>
        private bool _isForeign;

        /// <summary>
        /// Load and FormClosing are attached here; the control handlers are attached by the
        /// designer's property setters when InitializeComponent assigns each control.
        /// </summary>
        public frmSetFuturePresence()
        {
            this.Load += this.frmSetFuturePresence_Load;
            this.FormClosing += this.frmSetFuturePresence_FormClosing;
            initialized = false;
            _currentAppt = false;
            _owner = null;
            _user = null;
            _sched = null;
            _apptID = string.Empty;
            _autoSave = false;
            _presenceContactMethodHistory = null;
            _presenceContactMethods = null;
            _presenceLocationHistory = null;
            _presenceStatus = PresenceStates.Invalid;
            _endStatus = PresenceStates.Invalid;
            _ivm = null;
            _isForeign = false;
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so every field default is in place and the
        /// controls exist before owner and user are stored.
        /// </summary>
        public frmSetFuturePresence(PresenceClient owner, PresenceContactItem user) : this()
        {
            _owner = owner;
            _user = user;
        }

        internal bool AutoSave
        {
            get
            {
                return _autoSave;
            }
            set
            {
                _autoSave = value;
            }
        }

        internal bool IsCurrent
        {
            get
            {
                return _currentAppt;
            }
            set
            {
                _currentAppt = value;
            }
        }

        internal bool IsForeign
        {
            get
            {
                return _isForeign;
            }
            set
            {
                _isForeign = value;
            }
        }

        internal PresenceScheduleItem CurrentScheduleItem
        {
            get
            {
                return _sched;
            }
            set
            {
                _sched = value;
            }
        }

        /// <summary>
        /// With no list item selected, the typed text is wrapped as both name and number; the
        /// setter writes only the number into the combo text.
        /// </summary>
        internal NameAndNumber PresenceContactMethod
        {
            get
            {
                if (cboContactMethods.SelectedIndex == -1)
                {
                    return new NameAndNumber(cboContactMethods.Text, cboContactMethods.Text);
                }

                return (NameAndNumber)cboContactMethods.SelectedItem;
            }
            set
            {
                cboContactMethods.Text = value.Number;
            }
        }

        internal ArrayList PresenceContactMethodHistory
        {
            get
            {
                return _presenceContactMethodHistory;
            }
            set
            {
                _presenceContactMethodHistory = value;
            }
        }

        internal ArrayList PresenceContactMethods
        {
            get
            {
                return _presenceContactMethods;
            }
            set
            {
                _presenceContactMethods = value;
            }
        }

        internal bool PresenceEndApplyStatus
        {
            get
            {
                return chkApplyAtEnd.Checked;
            }
            set
            {
                chkApplyAtEnd.Checked = value;
            }
        }

        /// <summary>
        /// Same rules as PresenceContactMethod, applied to the end-of-event contact combo.
        /// </summary>
        internal NameAndNumber PresenceEndContactMethod
        {
            get
            {
                if (cbEndContactMethod.SelectedIndex == -1)
                {
                    return new NameAndNumber(cbEndContactMethod.Text, cbEndContactMethod.Text);
                }

                return (NameAndNumber)cbEndContactMethod.SelectedItem;
            }
            set
            {
                cbEndContactMethod.Text = value.Number;
            }
        }

        /// <summary>
        /// The combo index is cast straight to the enum, so the item order must follow the enum's
        /// values; with no selection the enum's default is returned. Setting a value at or past the
        /// item count throws from ComboBox, which matters after Load trims the list to three
        /// entries.
        /// </summary>
        internal PresenceForwardMode PresenceEndForwardMode
        {
            get
            {
                var mode = default(PresenceForwardMode);
                if (cbEndFwd.SelectedIndex >= 0)
                {
                    mode = (PresenceForwardMode)cbEndFwd.SelectedIndex;
                }

                return mode;
            }
            set
            {
                cbEndFwd.SelectedIndex = (int)value;
            }
        }

        internal PresenceStates PresenceEndStatus
        {
            get
            {
                if (cbEndState.SelectedIndex >= 0)
                {
                    // The selected item's ImageIndex is its position in _validStates, so this
                    // yields the descriptor's state; with no selection the last value stored is
                    // returned.
                    _endStatus = _validStates[((ComboBoxExItem)cbEndState.SelectedItem).ImageIndex].State;
                }

                return _endStatus;
            }
            set
            {
                _endStatus = value;
            }
        }

        /// <summary>
        /// Same mapping as PresenceEndForwardMode, for the start-of-event forward combo.
        /// </summary>
        internal PresenceForwardMode PresenceForwardMode
        {
            get
            {
                var mode = default(PresenceForwardMode);
                if (cbFwdSetting.SelectedIndex >= 0)
                {
                    mode = (PresenceForwardMode)cbFwdSetting.SelectedIndex;
                }

                return mode;
            }
            set
            {
                cbFwdSetting.SelectedIndex = (int)value;
            }
        }

        internal string PresenceLocation
        {
            get
            {
                return cboLocation.Text;
            }
            set
            {
                // Clearing the selection first makes the assigned text the value even when it
                // differs from every listed location.
                cboLocation.SelectedIndex = -1;
                cboLocation.Text = value;
            }
        }

        internal ArrayList PresenceLocationHistory
        {
            get
            {
                return _presenceLocationHistory;
            }
            set
            {
                _presenceLocationHistory = value;
                // Rebuilds the location list at once, indexing the new history by _presenceStatus,
                // so the status should be set before this property.
                LoadLocations();
            }
        }

        internal string PresenceNote
        {
            get
            {
                return txtSpecial.Text;
            }
            set
            {
                txtSpecial.Text = value;
            }
        }

        internal DateTime PresenceReturnTime
        {
            get
            {
                // Date comes from dtpDate and hour and minute from dtpTime, with seconds dropped;
                // a time picker at 14:37:52 gives the chosen day at 14:37:00.
                return new DateTime(dtpDate.Value.Year, dtpDate.Value.Month, dtpDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, 0);
            }
            set
            {
                // Values at or after MAX_DATE are ignored and the pickers keep their current
                // values.
                if (DateTime.Compare(value, PresenceConstants.MAX_DATE) < 0)
                {
                    dtpDate.Value = value;
                    dtpTime.Value = value;
                }
            }
        }

        internal DateTime PresenceStartTime
        {
            get
            {
                return new DateTime(dtpStartDate.Value.Year, dtpStartDate.Value.Month, dtpStartDate.Value.Day, dtpStartTime.Value.Hour, dtpStartTime.Value.Minute, 0);
            }
            set
            {
                // Each picker assignment raises ValueChanged, which runs ValidateEndTime and may
                // push the return time up to the new start.
                if (DateTime.Compare(value, PresenceConstants.MAX_DATE) < 0)
                {
                    dtpStartDate.Value = value;
                    dtpStartTime.Value = value;
                }
            }
        }

        internal PresenceStates PresenceStatus
        {
            get
            {
                return _presenceStatus;
            }
            set
            {
                // Only stores the value; Load selects the matching cboState item and LoadLocations
                // and LoadContactMethods read it.
                _presenceStatus = value;
            }
        }

        internal string PresenceTitle
        {
            get
            {
                return txtTitle.Text;
            }
            set
            {
                txtTitle.Text = value;
            }
        }

        internal string PresenceUniqueID
        {
            get
            {
                return _apptID;
            }
            set
            {
                _apptID = value;
            }
        }

        internal PresenceContactItem PresenceUser
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public int VmEndGreeting
        {
            get
            {
                // Returns -1 when no greeting is selected, which is how Init leaves both greeting
                // combos when there are no greeting names.
                return cboEndGreetings.SelectedIndex;
            }
        }

        public int VmForwardGreeting
        {
            get
            {
                return cboFwdGreetings.SelectedIndex;
            }
        }

        public IVoiceMail IVM
        {
            get
            {
                return _ivm;
            }
            set
            {
                _ivm = value;
            }
        }

        /// <summary>
        /// Runs on every close, but checks run only when DialogResult is OK. Setting e.Cancel keeps
        /// the dialog open, and the proposed start and end, which begin as the entered values, are
        /// written back so the user can review them.
        /// </summary>
        private void frmSetFuturePresence_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                PresenceScheduleItem item = null;
                var Proposed = PresenceStartTime;
                var PropEnd = PresenceReturnTime;
                if (DialogResult == DialogResult.OK)
                {
                    // make sure end time is not before now
                    if (DateTime.Compare(PresenceReturnTime, DateTime.Now) < 0)
                    {
                        // End already in the past: keep the dialog open and propose an end one
                        // hour from now, e.g. 10:15 now gives 11:15.
                        e.Cancel = true;
                        PropEnd = DateTime.Now.Add(new TimeSpan(1, 0, 0));
                    }

                    // make sure end time is not before start time
                    if (DateTime.Compare(PresenceReturnTime, PresenceStartTime) < 0)
                    {
                        // End before start gets the same one-hour-from-now proposal.
                        e.Cancel = true;
                        PropEnd = DateTime.Now.Add(new TimeSpan(1, 0, 0));
                    }

                    // see if start time conflicts with current event
                    if (_user.CurrentDetails is not null && _user.CurrentDetails.Status == _user.PresenceStatus && DateTime.Compare(_user.CurrentDetails.ReturnTime, PresenceStartTime) > 0 && DateTime.Compare(PresenceStartTime, DateTime.Now) > 0)
                    {
                        // The user's current details count only while their status matches the
                        // user's presence status; a future start that falls before that event
                        // returns is moved to the return time.
                        _owner.Log("Scheduling conflict with current event");
                        item = _user.CurrentDetails;
                        e.Cancel = true;
                        Proposed = _user.CurrentDetails.ReturnTime;
                    }

                    // loop through all the schedule items and make sure
                    // this one doesn't conflict with any of them
                    if (!e.Cancel)
                    {
                        // Runs only when no earlier check cancelled. The ID comparison is a
                        // binary, case-sensitive match; there is no break, so when several events
                        // conflict the last match decides the reported item and proposals.
                        foreach (PresenceScheduleItem i in _user.FutureEvents)
                        {
                            if (Operators.CompareString(i.UniqueID, _apptID, false) != 0)
                            {
                                // if the start time is between the start and end of this event
                                if (DateTime.Compare(PresenceStartTime, i.StartTime) >= 0 & DateTime.Compare(PresenceStartTime, i.ReturnTime) < 0)
                                {
                                    // Start inside an event's half-open span [start, return): for
                                    // an event 9:00-10:00, a start of 9:30 is proposed as 10:00.
                                    Proposed = i.ReturnTime;
                                    item = i;
                                    e.Cancel = true;
                                }

                                // if the return date is between the start and end of this event
                                if (DateTime.Compare(PresenceReturnTime, i.StartTime) > 0 & DateTime.Compare(PresenceReturnTime, i.ReturnTime) <= 0)
                                {
                                    // Return inside (start, return]: for an event 9:00-10:00, a
                                    // return of 9:30 is proposed as 9:00.
                                    PropEnd = i.StartTime;
                                    item = i;
                                    e.Cancel = true;
                                }

                                // event is enclosed by this event
                                if (DateTime.Compare(PresenceStartTime, i.StartTime) < 0 & DateTime.Compare(PresenceReturnTime, i.ReturnTime) > 0)
                                {
                                    // The new event starts before and returns after this event,
                                    // enclosing it, so the end is proposed at this event's start.
                                    PropEnd = i.StartTime;
                                    item = i;
                                    e.Cancel = true;
                                }
                            }
                        }

                        // The proposed end should never be before the proposed start.
                        if (DateTime.Compare(PropEnd, Proposed) < 0)
                        {
                            // Example: a proposed start of 10:00 with a proposed end of 9:00 makes
                            // the end 10:00.
                            PropEnd = Proposed;
                        }
                    }

                    if (e.Cancel)
                    {
                        // Stays true unless the user chooses to open the conflicting event, in
                        // which case the entered times are left untouched.
                        var bWarn = true;
                        if (item is null)
                        {
                            // No conflicting event was found, so the cancel came from the end-time
                            // checks alone and a generic message is shown.
                            MessageBox.Show(Constants.Strings.GetString("PresenceTimeConflict"), Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        else
                        {
                            var title = item.Title;
                            if (string.IsNullOrEmpty(title))
                            {
                                // Events without a title are named by their start time in the
                                // message.
                                title = item.StartTime.ToString();
                            }

                            var s = Constants.Strings.Format(Constants.Strings.GetString("PresenceEventConflict"), title);
                            // Only events with an empty ForeignID can be opened for editing
                            // through the owner; others get an OK-only message with a different
                            // text key.
                            if (string.IsNullOrEmpty(item.ForeignID))
                            {
                                var r = MessageBox.Show(s, Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                                if (r == DialogResult.Yes)
                                {
                                    _owner.EditFutureItem(_user.UniqueID, item);
                                    bWarn = false;
                                }
                            }
                            else
                            {
                                s = Constants.Strings.Format(Constants.Strings.GetString("PresenceOutlookConflict"), title);
                                MessageBox.Show(s, Constants.Strings.GetString("PresenceConflictCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }

                        if (bWarn)
                        {
                            // The end is written before the start so that ValidateEndTime, fired
                            // by the start pickers, sees the new end and only raises it if it is
                            // before the new start.
                            PresenceReturnTime = PropEnd;
                            PresenceStartTime = Proposed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the close goes ahead unless e.Cancel was
                // already set.
                Log("frmSetFuturePresence.FormClosing Error: " + ex.Message);
            }
        }

        private void frmSetFuturePresence_Load(object sender, EventArgs e)
        {
            int i, topAdjust;
            var j = 0;
            // j, l, o and q each hold a greeting index returned by GetVmGreeting.
            var l = default(int);
            var o = 0;
            var q = default(int);
            try
            {
                // The list and both image lists are rebuilt on each load so ImageIndex values stay
                // aligned with _validStates.
                _validStates = new System.Collections.Generic.List<PresenceStateDescriptor>();
                cboState.ImageList = new ImageList();
                cbEndState.ImageList = new ImageList();
                cboState.DropDownStyle = ComboBoxStyle.DropDownList;
                cbEndState.DropDownStyle = ComboBoxStyle.DropDownList;
                var pd = _owner.GetStateDescriptors();
                for (i = 0; i <= pd.Length - 1; i++)
                {
                    // SendingToVoicemail and disabled descriptors never appear in either state
                    // combo.
                    if (!(pd[i].State == PresenceStates.SendingToVoicemail) & pd[i].IsEnabled)
                    {
                        // An image is copied only when the state's integer value is a valid index
                        // into the owner's small state images.
                        if ((int)pd[i].State < _owner.StateImagesSmall.Images.Count)
                        {
                            cboState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)pd[i].State]);
                            cbEndState.ImageList.Images.Add(_owner.StateImagesSmall.Images[(int)pd[i].State]);
                        }

                        _validStates.Add(pd[i]);
                        // Both combos get an item whose ImageIndex is the descriptor's new
                        // position, e.g. the third accepted state gets 2.
                        cboState.Items.Add(new ComboBoxExItem(_owner.PresenceStateString(pd[i].State), _validStates.Count - 1));
                        cbEndState.Items.Add(new ComboBoxExItem(_owner.PresenceStateString(pd[i].State), _validStates.Count - 1));

                        // select the current states
                        if (_sched is null)
                        {
                            // Without a schedule item the stored start and end statuses are
                            // preselected; with one, its Status and EndStatus are used instead.
                            if (_presenceStatus == pd[i].State)
                            {
                                cboState.SelectedIndex = cboState.Items.Count - 1;
                            }

                            if (_endStatus == pd[i].State)
                            {
                                cbEndState.SelectedIndex = cbEndState.Items.Count - 1;
                            }
                        }
                        else
                        {
                            if (_sched.Status == pd[i].State)
                            {
                                cboState.SelectedIndex = cboState.Items.Count - 1;
                            }

                            if (_sched.EndStatus == pd[i].State)
                            {
                                cbEndState.SelectedIndex = cbEndState.Items.Count - 1;
                            }
                        }
                    }
                }

                if (_owner is not null)
                {
                    // Without mobile extensions both forward combos keep only their first three
                    // entries, so forward modes with value 3 or more cannot be chosen.
                    if (!_owner.AllowMobileExtension)
                    {
                        while (cbFwdSetting.Items.Count > 3)
                        {
                            cbFwdSetting.Items.RemoveAt(3);
                        }

                        while (cbEndFwd.Items.Count > 3)
                        {
                            cbEndFwd.Items.RemoveAt(3);
                        }
                    }
                }

                // Greetings are shown for the owner's current user (binary string match), or for
                // another user only through the branch below.
                if (Operators.CompareString(_user.UniqueID, _owner.CurrentUser.UniqueID, false) == 0)
                {
                    // load the vm greetings
                    if (_owner.EnableGreetings)
                    {
                        if (_owner.GreetingNames is not null)
                        {
                            if (_owner.GreetingNames.Count > 0)
                            {
                                lblEndGreetings.Visible = true;
                                cboEndGreetings.Visible = true;
                                lblFwdGreetings.Visible = true;
                                cboFwdGreetings.Visible = true;
                                // The greeting combos are filled only while empty, so Load and
                                // Init never add the names twice.
                                if (cboFwdGreetings.Items.Count == 0)
                                {
                                    foreach (var g in _owner.GreetingNames)
                                    {
                                        cboEndGreetings.Items.Add(g);
                                    }

                                    // default to the current greeting
                                    if (_endStatus != PresenceStates.SendingToVoicemail)
                                    {
                                        // The end greeting defaults to the user's greeting for the
                                        // start status; a negative result falls back to the first
                                        // greeting.
                                        j = _user.GetVmGreeting(_presenceStatus);
                                        if (j >= 0)
                                        {
                                            cboEndGreetings.SelectedIndex = j;
                                        }
                                        else
                                        {
                                            cboEndGreetings.SelectedIndex = 0;
                                        }
                                    }
                                    else
                                    {
                                        cboEndGreetings.SelectedIndex = 0;
                                    }

                                    foreach (var f in _owner.GreetingNames)
                                    {
                                        cboFwdGreetings.Items.Add(f);
                                    }

                                    if (_presenceStatus != PresenceStates.SendingToVoicemail)
                                    {
                                        // The forward greeting follows the user's greeting for the
                                        // start status, or the first greeting when none is set.
                                        l = _user.GetVmGreeting(_presenceStatus);
                                        if (l >= 0)
                                        {
                                            cboFwdGreetings.SelectedIndex = l;
                                        }
                                        else
                                        {
                                            cboFwdGreetings.SelectedIndex = 0;
                                        }
                                    }
                                    else
                                    {
                                        cboFwdGreetings.SelectedIndex = 0;
                                    }
                                }

                                // topAdjust is the gap between the note and direct labels; the
                                // note moves down one gap, the forward greeting row takes the
                                // freed slot and the group grows. With lblDirect.Top 60 and
                                // lblSpecial.Top 90, the greeting label goes to 90 and the note
                                // label to 120.
                                topAdjust = lblSpecial.Top - lblDirect.Top;
                                txtSpecial.Top += topAdjust;
                                lblSpecial.Top += topAdjust;
                                lblFwdGreetings.Top = lblDirect.Top + topAdjust;
                                cboFwdGreetings.Top = lblFwdGreetings.Top;
                                gbGeneral.Height = (int)Math.Round(txtSpecial.Bottom + topAdjust / 2d);
                            }
                        }
                    }
                }
                else if (_ivm is not null && _owner.ProManager.HiddenProfileExists(_user.UniqueID) && _owner.EnableGreetings)
                {
                    // For another user, greetings come from the voicemail interface, and only when
                    // it is set, a hidden profile exists for the user and greetings are enabled.
                    if (_ivm.VmGreetingNames is not null && _ivm.VmGreetingNames.Count > 0)
                    {
                        lblEndGreetings.Visible = true;
                        cboEndGreetings.Visible = true;
                        lblFwdGreetings.Visible = true;
                        cboFwdGreetings.Visible = true;
                        if (cboFwdGreetings.Items.Count == 0)
                        {
                            foreach (var h in _ivm.VmGreetingNames)
                            {
                                cboEndGreetings.Items.Add(h);
                            }

                            // default to the current greeting
                            if (_endStatus != PresenceStates.SendingToVoicemail)
                            {
                                o = _user.GetVmGreeting(_presenceStatus);
                                if (o >= 0)
                                {
                                    cboEndGreetings.SelectedIndex = o;
                                }
                                else
                                {
                                    cboEndGreetings.SelectedIndex = 0;
                                }
                            }
                            else
                            {
                                cboEndGreetings.SelectedIndex = 0;
                            }

                            foreach (var gg in _ivm.VmGreetingNames)
                            {
                                cboFwdGreetings.Items.Add(gg);
                            }

                            if (_presenceStatus != PresenceStates.SendingToVoicemail)
                            {
                                q = _user.GetVmGreeting(_presenceStatus);
                                if (q >= 0)
                                {
                                    cboFwdGreetings.SelectedIndex = q;
                                }
                                else
                                {
                                    cboFwdGreetings.SelectedIndex = 0;
                                }
                            }
                            else
                            {
                                cboFwdGreetings.SelectedIndex = 0;
                            }
                        }

                        // Same layout shift as for the current user's greetings.
                        topAdjust = lblSpecial.Top - lblDirect.Top;
                        txtSpecial.Top += topAdjust;
                        lblSpecial.Top += topAdjust;
                        lblFwdGreetings.Top = lblDirect.Top + topAdjust;
                        cboFwdGreetings.Top = lblFwdGreetings.Top;
                        gbGeneral.Height = (int)Math.Round(txtSpecial.Bottom + topAdjust / 2d);
                    }
                }

                // A forward combo left without a selection falls back to its first entry.
                if (cbEndFwd.Items.Count > 0 & cbEndFwd.SelectedIndex < 0)
                {
                    cbEndFwd.SelectedIndex = 0;
                }

                if (cbFwdSetting.Items.Count > 0 & cbFwdSetting.SelectedIndex < 0)
                {
                    cbFwdSetting.SelectedIndex = 0;
                }

                if (_currentAppt)
                {
                    dtpStartDate.Enabled = false;
                    dtpStartTime.Enabled = false;
                }

                txtTitle.Focus();

                // prevent editing some things for Outlook synced events.
                if (_isForeign)
                {
                    // Forward, state and contact controls stay enabled for these events.
                    txtTitle.Enabled = false;
                    cboLocation.Enabled = false;
                    txtSpecial.Enabled = false;
                    dtpStartDate.Enabled = false;
                    dtpStartTime.Enabled = false;
                    dtpDate.Enabled = false;
                    dtpTime.Enabled = false;
                }

                // When no descriptor matched the stored status, the first listed state is
                // selected.
                if (cboState.SelectedIndex == -1 && cboState.Items.Count > 0)
                {
                    cboState.SelectedIndex = 0;
                }

                if (cbEndState.SelectedIndex == -1 && cbEndState.Items.Count > 0)
                {
                    cbEndState.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Log("frmSetFuturePresence_Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Must run after the owner, user, status, schedule item and both contact lists are set:
        /// LoadContactMethods enumerates both lists, and a null list throws, is logged here, and
        /// leaves initialized false.
        /// </summary>
        internal void Init()
        {
            try
            {
                LoadLocations();
                LoadContactMethods();
                if (Operators.CompareString(_user.UniqueID, _owner.CurrentUser.UniqueID, false) == 0)
                {
                    if (_owner.GreetingNames is not null)
                    {
                        if (_owner.GreetingNames.Count > 0)
                        {
                            if (cboFwdGreetings.Items.Count == 0)
                            {
                                foreach (var s in _owner.GreetingNames)
                                {
                                    cboEndGreetings.Items.Add(s);
                                }

                                // default to the current greeting
                                if (_endStatus != PresenceStates.SendingToVoicemail)
                                {
                                    var g = _user.GetVmGreeting(_presenceStatus);
                                    // End greeting precedence: the schedule item's EndGreeting,
                                    // then the user's greeting for the start status, then the
                                    // first greeting.
                                    if (_sched is not null && _sched.EndGreeting >= 0)
                                    {
                                        cboEndGreetings.SelectedIndex = _sched.EndGreeting;
                                    }
                                    else if (g >= 0)
                                    {
                                        cboEndGreetings.SelectedIndex = g;
                                    }
                                    else
                                    {
                                        cboEndGreetings.SelectedIndex = 0;
                                    }
                                }
                                else
                                {
                                    cboEndGreetings.SelectedIndex = 0;
                                }

                                foreach (var s in _owner.GreetingNames)
                                {
                                    cboFwdGreetings.Items.Add(s);
                                }
                            }

                            // Applied whether or not the lists were just filled: the schedule's
                            // greetings win, then the user's current greeting for both combos,
                            // then the first entry.
                            if (_sched is not null && _sched.Greeting >= 0)
                            {
                                cboFwdGreetings.SelectedIndex = _sched.Greeting;
                                cboEndGreetings.SelectedIndex = _sched.EndGreeting;
                            }
                            else if (_user.CurrentVmGreeting >= 0)
                            {
                                cboFwdGreetings.SelectedIndex = _user.CurrentVmGreeting;
                                cboEndGreetings.SelectedIndex = _user.CurrentVmGreeting;
                            }
                            else if (_owner.GreetingNames.Count > 0)
                            {
                                cboFwdGreetings.SelectedIndex = 0;
                                cboEndGreetings.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // No greeting names leaves both combos unselected, so
                            // VmForwardGreeting and VmEndGreeting return -1.
                            cboFwdGreetings.SelectedIndex = -1;
                            cboEndGreetings.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        cboFwdGreetings.SelectedIndex = -1;
                        cboEndGreetings.SelectedIndex = -1;
                    }
                }

                initialized = true;
            }
            catch (Exception ex)
            {
                Log("Init: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void LoadContactMethods()
        {
            // Rebuilds the start-of-event contact list for the current start status.
            LoadContactMethods(_presenceStatus, cboContactMethods, cbFwdSetting, false);
        }

        /// <summary>
        /// Rebuilds a contact combo for one state: the forward setting's own number first, then
        /// history entries, then known methods, with ArrayList.Contains dropping duplicates; the
        /// combo's text survives the rebuild.
        /// </summary>
        private void LoadContactMethods(PresenceStates state, ComboBox cboContacts, ComboBox cbFwd, bool isEnd)
        {
            try
            {
                var s2 = cboContacts.Text;
                if (cboContacts.SelectedIndex >= 0)
                {
                    cboContacts.Text = string.Empty;
                }

                cboContacts.Items.Clear();
                var ncm = new ArrayList();
                // Default is the user's last forward setting for the state; when editing a
                // schedule item its start or end values replace it, depending on isEnd.
                var setting = _user.GetLastForwardSetting(state);
                if (_sched is not null)
                {
                    // load the schedule-specific values
                    if (isEnd)
                    {
                        setting = new PresenceForwardSetting(_sched.EndForwardMode, _sched.EndContactMethod);
                    }
                    else
                    {
                        setting = new PresenceForwardSetting(_sched.ForwardMode, _sched.ContactMethod);
                    }
                }

                if (setting is not null)
                {
                    // Numbers that are empty or equal to "-1" are never listed.
                    if (!string.IsNullOrEmpty(setting.ContactMethod.Number) & !(Operators.CompareString(setting.ContactMethod.Number, "-1", false) == 0))
                    {
                        ncm.Add(setting.ContactMethod);
                    }

                    // The forward mode is applied only when the combo has that many entries; after
                    // trimming to three items, mode 4 selects entry 0. Setting the index raises
                    // the combo's handler, which enables or disables the contact combo.
                    if (cbFwd.Items.Count > (int)setting.ForwardMode)
                    {
                        cbFwd.SelectedIndex = (int)setting.ForwardMode;
                    }
                    else
                    {
                        cbFwd.SelectedIndex = 0;
                    }
                }

                foreach (NameAndNumber n in _presenceContactMethodHistory)
                {
                    // Null entries and entries with empty or "-1" numbers are skipped, as are
                    // entries already added.
                    if (n is not null && Strings.Len(n.Number) > 0 & !(Operators.CompareString(n.Number, "-1", false) == 0) && !ncm.Contains(n))
                    {
                        ncm.Add(n);
                    }
                }

                foreach (NameAndNumber o in _presenceContactMethods)
                {
                    if (o is not null && Strings.Len(o.Number) > 0 & !(Operators.CompareString(o.Number, "-1", false) == 0) && !ncm.Contains(o))
                    {
                        ncm.Add(o);
                    }
                }

                foreach (var c in ncm)
                {
                    cboContacts.Items.Add(RuntimeHelpers.GetObjectValue(c));
                }

                // The saved text is restored; if it is empty, forward indices 1 and 3 preselect
                // the first number and any other index leaves the box blank.
                cboContacts.Text = s2;
                if (Strings.Len(cboContacts.Text) == 0 && cboContacts.Items.Count > 0)
                {
                    if (cbFwd.SelectedIndex == 1 | cbFwd.SelectedIndex == 3)
                    {
                        cboContacts.SelectedIndex = 0;
                    }
                    else
                    {
                        cboContacts.SelectedIndex = -1;
                        cboContacts.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("LoadContactMethods Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps text typed by the user across the rebuild; text of a selected item is not kept, so
        /// after a state change the first entry of the new list is selected instead.
        /// </summary>
        private void LoadLocations()
        {
            try
            {
                string loc = string.Empty;
                if (cboLocation.SelectedIndex < 0)
                {
                    loc = cboLocation.Text;
                }

                cboLocation.Items.Clear();
                // SendingToVoicemail has no location list; for other states the history is indexed
                // by the state's integer value and empty strings are skipped.
                if (_presenceStatus != PresenceStates.SendingToVoicemail)
                {
                    foreach (var s in (IEnumerable)_presenceLocationHistory[(int)_presenceStatus])
                    {
                        var s2 = Conversions.ToString(s);
                        if (!string.IsNullOrEmpty(s2))
                        {
                            cboLocation.Items.Add(s2);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(loc))
                {
                    cboLocation.Text = loc;
                }
                else if (cboLocation.Items.Count > 0)
                {
                    cboLocation.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // A null history or a missing index lands here, leaving the location list empty.
                Log("LoadLocations Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void Log(string s)
        {
            try
            {
                // Exceptions from the owner's logger are swallowed, so logging never throws out of
                // a handler.
                if (_owner is not null)
                {
                    _owner.Log(s);
                }
            }
            catch (Exception)
            {
            }
        }

        private void cboContactMethods_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Digits and control characters always pass; of other keys only space and # ( ) *
                // + , - . are kept, and anything else, such as a letter, is marked handled so it
                // is not entered.
                if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar)))
                {
                    switch (e.KeyChar)
                    {
                        case ' ':
                        case '#':
                        case '(':
                        case ')':
                        case '*':
                        case '+':
                        case ',':
                        case '-':
                        case '.':
                            {
                                break;
                            }

                        default:
                            {
                                e.Handled = true;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("cboContactMethods_KeyPress: " + ex.Message, MsgBoxStyle.OkOnly);
            }
        }

        private void cboState_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored until Init has finished, so selections made while the combos are being
                // filled do not reload the lists.
                if (initialized)
                {
                    if (cboState.SelectedIndex >= 0)
                    {
                        _presenceStatus = _validStates[((ComboBoxExItem)cboState.SelectedItem).ImageIndex].State;
                        // Without a schedule item the forward greeting follows the user's greeting
                        // for the new state, falling back to the first greeting.
                        if (_sched is null && cboFwdGreetings.Items.Count > 0)
                        {
                            var i = _user.GetVmGreeting(_presenceStatus);
                            if (i >= 0)
                            {
                                cboFwdGreetings.SelectedIndex = i;
                            }
                            else
                            {
                                cboFwdGreetings.SelectedIndex = 0;
                            }
                        }
                    }

                    // Locations and contact numbers are reloaded even when the selection is
                    // cleared, using the last stored status.
                    LoadLocations();
                    LoadContactMethods();
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("cboState_SelectedIndexChanged: " + ex.Message, MsgBoxStyle.OkOnly);
            }
        }

        private void cbEndFwd_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The end contact combo is editable only for the Mobile or Custom end forward modes.
            cbEndContactMethod.Enabled = PresenceEndForwardMode == PresenceForwardMode.Mobile | PresenceEndForwardMode == PresenceForwardMode.Custom;
        }

        private void cbFwdSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule for the start-of-event contact combo.
            cboContactMethods.Enabled = PresenceForwardMode == PresenceForwardMode.Mobile | PresenceForwardMode == PresenceForwardMode.Custom;
        }

        private void dtpStartDate_ValueChanged(object sender, EventArgs e)
        {
            ValidateEndTime();
        }

        private void dtpStartTime_ValueChanged(object sender, EventArgs e)
        {
            ValidateEndTime();
        }

        /// <summary>
        /// Only the start pickers call this, so while editing the start the return time is never
        /// left earlier; a start of 15:00 moves a 14:00 return to 15:00.
        /// </summary>
        private void ValidateEndTime()
        {
            // see if we must adjust the end time to match the start time.
            if (DateTime.Compare(PresenceReturnTime, PresenceStartTime) < 0)
            {
                PresenceReturnTime = PresenceStartTime;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // FormClosing may still cancel the close and keep the dialog open with proposed times.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void cbEndState_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection the end contact list is rebuilt for SendingToVoicemail.
            PresenceStates s = PresenceStates.SendingToVoicemail;
            if (cbEndState.SelectedIndex >= 0)
            {
                // Unlike cboState's handler, this runs before Init too, and the end greeting
                // defaults only when greetings are loaded and no schedule item is being edited.
                s = _validStates[((ComboBoxExItem)cbEndState.SelectedItem).ImageIndex].State;
                // On end state, always default the desired greeting
                if (cboEndGreetings.Items.Count > 0 && _sched is null)
                {
                    var d = _user.GetVmGreeting(s);
                    if (d >= 0)
                    {
                        cboEndGreetings.SelectedIndex = d;
                    }
                    else
                    {
                        cboEndGreetings.SelectedIndex = 0;
                    }
                }
            }

            // isEnd makes LoadContactMethods use the schedule item's end forward mode and end
            // contact method.
            LoadContactMethods(s, cbEndContactMethod, cbEndFwd, true);
        }
    }
}
