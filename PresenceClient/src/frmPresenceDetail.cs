/*
 * Builds a dialog with one tab per presence state and lets the user enter a contact method,
 * location, note and return time for each state. On first Load it creates a tab and a
 * DetailsControls for each state value from 0 up to one below Unknown, then calls Init. Init fills
 * those controls from the history lists and the contact-method list, which the caller must assign
 * before the form loads. Callers read the entries back through the indexer and the get_ methods,
 * all of which look up controls by the state's integer value. Errors are caught in each handler
 * and logged through the owner.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PresenceCommon;
using static PresenceCommon.PresenceConstants;

namespace PresenceClient
{
    public partial class frmPresenceDetail
    {
        /// <summary>
        /// One DetailsControls per tab, in tab order, so list index, tab index and state value all
        /// match. It stays null until Load builds it, so the per-state accessors cannot be used
        /// before the form has loaded.
        /// </summary>
        private ArrayList _detailsControls;

        /// <summary>
        /// Becomes true only when Init finishes. It keeps Load from rebuilding the tabs and keeps
        /// VisibleChanged from posting the focus handler before the controls are filled.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Supplies the tab captions and receives log messages. It is null with the parameterless
        /// constructor; Load then throws on the caption call, and Log silently drops the message.
        /// </summary>
        private PresenceClient _owner;

        public frmPresenceDetail()
        {
            Load += frmPresenceDetail_Load;
            VisibleChanged += frmPresenceDetail_VisibleChanged;
            _detailsControls = null;
            initialized = false;
            _owner = null;
            _presenceContactMethodHistory = null;
            _presenceContactMethods = null;
            _presenceLocationHistory = null;
            _presenceNoteHistory = null;
            _presenceReturnTimeHistory = null;
            // Unknown means no state chosen yet.
            _presenceStatus = PresenceStates.Unknown;
            AsyncInvoker = null;
            AsyncResult = null;
            // This call is required by the designer.
            InitializeComponent();
            // Add any initialization after the InitializeComponent() call
            Localization.Localizer.LocalizeForm(this);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so designer setup and localization run
        /// before the owner is stored.
        /// </summary>
        public frmPresenceDetail(PresenceClient owner) : this()
        {
            _owner = owner;
        }

        [IndexerName("PresenceContactMethod")]
        internal PresenceCommon.NameAndNumber this[PresenceCommon.PresenceStates GivenState]
        {
            // A combo with no selected item means the user typed free text. That text is wrapped
            // as both name and number; otherwise the selected item is returned, which Init filled
            // only with NameAndNumber values.
            get
            {
                // The tab index equals the state's enum value, and there is no tab for
                // Unknown, so it gets an empty entry.
                if (GivenState != PresenceCommon.PresenceStates.Unknown)
                {
                    if (((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.SelectedIndex == -1)
                    {
                        return new PresenceCommon.NameAndNumber(((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.Text, ((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.Text);
                    }

                    return (PresenceCommon.NameAndNumber)((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.SelectedItem;
                }

                // Unknown has no tab, so it gets a default NameAndNumber rather than an index past
                // the end of the list.
                return new PresenceCommon.NameAndNumber();
            }
        }

        private ArrayList _presenceContactMethodHistory;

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

        private ArrayList _presenceContactMethods;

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

        internal string get_PresenceLocation(PresenceCommon.PresenceStates GivenState)
        {
            if (GivenState != PresenceCommon.PresenceStates.Unknown)
            {
                // Returns the combo's current text, whether typed or selected from the location
                // history.
                return ((DetailsControls)_detailsControls[(int)GivenState]).cboLocation.Text;
            }

            return string.Empty;
        }

        private ArrayList _presenceLocationHistory;

        internal ArrayList PresenceLocationHistory
        {
            get
            {
                return _presenceLocationHistory;
            }

            set
            {
                _presenceLocationHistory = value;
            }
        }

        internal string get_PresenceNote(PresenceCommon.PresenceStates GivenState)
        {
            if (GivenState != PresenceCommon.PresenceStates.Unknown)
            {
                // The note is free text from the tab's text box, with no history combo behind it.
                return ((DetailsControls)_detailsControls[(int)GivenState]).txtSpecial.Text;
            }

            return string.Empty;
        }

        private ArrayList _presenceNoteHistory;

        internal ArrayList PresenceNoteHistory
        {
            get
            {
                return _presenceNoteHistory;
            }

            set
            {
                _presenceNoteHistory = value;
            }
        }

        internal DateTime get_PresenceReturnTime(PresenceCommon.PresenceStates GivenState)
        {
            DateTime tempReturnTime;
            if (GivenState != PresenceCommon.PresenceStates.Unknown)
            {
                // Takes the date from dtpDate and the hour and minute from dtpTime, with seconds
                // forced to zero. For example, a date of the 5th and a time of 14:37:52 give the
                // 5th at 14:37:00.
                tempReturnTime = new DateTime(((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Year, ((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Month, ((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Day, ((DetailsControls)_detailsControls[(int)GivenState]).dtpTime.Value.Hour, ((DetailsControls)_detailsControls[(int)GivenState]).dtpTime.Value.Minute, 0);
                // Only a time still in the future counts. A past or current time falls through to
                // MAX_DATE, the same value returned for Unknown.
                if (DateTime.Compare(tempReturnTime, DateTime.Now) > 0)
                {
                    return tempReturnTime;
                }

                return MAX_DATE;
            }

            return MAX_DATE;
        }

        private ArrayList _presenceReturnTimeHistory;

        internal ArrayList PresenceReturnTimeHistory
        {
            get
            {
                return _presenceReturnTimeHistory;
            }

            set
            {
                _presenceReturnTimeHistory = value;
            }
        }

        private PresenceCommon.PresenceStates _presenceStatus;

        internal PresenceCommon.PresenceStates PresenceStatus
        {
            get
            {
                return _presenceStatus;
            }

            set
            {
                _presenceStatus = value;
            }
        }

        private void frmPresenceDetail_Load(object sender, EventArgs e)
        {
            try
            {
                if (!initialized)
                {
                    // Removes any pages created by the designer so that the page at index c is the
                    // one for state c.
                    TabControl1.TabPages.Clear();

                    // Loop through the TabControl1.TabPages collection and
                    // add new controls to the page.
                    _detailsControls = new ArrayList();
                    DetailsControls tempControl = null;

                    // Add tabs for states.
                    for (int c = 0, loopTo = (int)PresenceStates.Unknown - 1; c <= loopTo; c++)
                    {
                        TabControl1.TabPages.Add(_owner.PresenceStateString((PresenceStates)c));
                        tempControl = new DetailsControls();
                        TabControl1.TabPages[c].Controls.Add(tempControl);
                        _detailsControls.Add(tempControl);
                    }

                    // Size the form to the relative size of user controls.
                    int hdelta = ((DetailsControls)_detailsControls[0]).cboLocation.Height;
                    btnOK.Top = TabControl1.Bottom + hdelta;
                    btnCancel.Top = btnOK.Top;
                    Height = btnOK.Bottom + hdelta * 3;
                    int wdelta = (int)Math.Round(((Width - (btnCancel.Width + btnOK.Width)) / 3d));
                    btnOK.Left = wdelta;
                    btnCancel.Left = btnOK.Right + wdelta;
                    // If Init throws, the exception is logged and initialized stays false. The
                    // tabs still exist but may be only partly filled.
                    Init();
                }
            }
            catch (Exception ex)
            {
                Log("frmPresenceDetail_Load: " + ex.Message);
            }
        }

        internal void Init()
        {
            try
            {
                // Does nothing before Load has created the controls. After that it can be called
                // again to refill every tab from the current lists.
                if (_detailsControls != null)
                {
                    ArrayList tempArray = null;
                    // Only states up to OutOfOffice are filled. Each history list needs an
                    // entry at index i; otherwise the exception is logged and initialized stays
                    // false.
                    for (int i = 0, loopTo = (int)PresenceStates.OutOfOffice; i <= loopTo; i++)
                    {
                        var tempControl = (DetailsControls)_detailsControls[i];

                        // Contact methods.
                        // Don't add duplicates.
                        tempArray = new ArrayList();
                        // Entries from this state's history come first, then the shared contact
                        // methods. Null entries are skipped, and any item that Contains reports as
                        // already present is dropped.
                        foreach (PresenceCommon.NameAndNumber pcm in (ArrayList)_presenceContactMethodHistory[i])
                        {
                            if (pcm is object)
                            {
                                if (!tempArray.Contains(pcm))
                                {
                                    tempArray.Add(pcm);
                                }
                            }
                        }

                        foreach (PresenceCommon.NameAndNumber pcm in _presenceContactMethods)
                        {
                            if (pcm is object)
                            {
                                if (!tempArray.Contains(pcm))
                                {
                                    tempArray.Add(pcm);
                                }
                            }
                        }

                        // The list is rebuilt on every Init, so repeated calls do not pile up
                        // duplicate items.
                        tempControl.cboContactMethods.Items.Clear();
                        foreach (var s in tempArray)
                            tempControl.cboContactMethods.Items.Add(s);
                        if (tempControl.cboContactMethods.Items.Count > 0)
                        {
                            // Selects the first entry, history before shared methods. Setting
                            // SelectionLength to 0 stops its text from being shown highlighted.
                            tempControl.cboContactMethods.SelectedIndex = 0;
                            // 0 Is the default for all tabs
                            tempControl.cboContactMethods.SelectionLength = 0;
                        }

                        // Locations.
                        // Almost same as contact methods, but 0 is not default.
                        tempControl.cboLocation.Items.Clear();
                        // Clears any earlier text so that, with an empty history, the combo shows
                        // nothing.
                        tempControl.cboLocation.Text = string.Empty;
                        foreach (string s in (ArrayList)_presenceLocationHistory[i])
                        {
                            if (s is object)
                                tempControl.cboLocation.Items.Add(s);
                        }

                        if (tempControl.cboLocation.Items.Count > 0)
                            tempControl.cboLocation.SelectedIndex = 0;

                        // Notes.
                        // Same as locations, but user just types it in.
                        foreach (string s in (ArrayList)_presenceNoteHistory[i])
                        {
                            if (s is object)
                            {
                                // Only the first non-null note is used. The text box is not
                                // cleared when the history holds no note.
                                tempControl.txtSpecial.Text = s;
                                break;
                            }
                        }

                        // Return time.
                        // Not available on available.
                        // Default to current system date/time.
                        tempControl.dtpDate.Value = DateTime.Now;
                        // Both pickers start at the current time, so a tab with no usable history
                        // shows now.
                        tempControl.dtpTime.Value = DateTime.Now;
                        // Tab 0 has no return time, so both pickers stay disabled there whatever
                        // the history holds.
                        if (i == 0)
                        {
                            tempControl.dtpDate.Enabled = false;
                            tempControl.dtpTime.Enabled = false;
                        }
                        else if (((ArrayList)_presenceReturnTimeHistory[i]).Count > 0)
                        {
                            foreach (DateTime dt in (ArrayList)_presenceReturnTimeHistory[i])
                            {
                                // Takes the first history time that is below both MAX_DATE and the
                                // picker's MaxDate. Assigning a Value above MaxDate would throw,
                                // and MAX_DATE here stands for "no return time".
                                if ((DateTime.Compare(dt, MAX_DATE) < 0) & ((DateTime.Compare(dt, tempControl.dtpDate.MaxDate) < 0)))
                                {
                                    tempControl.dtpDate.Value = dt;
                                    tempControl.dtpTime.Value = dt;
                                    break;
                                }
                            }
                        }

                        // Each tab's contact combo gets the key filter that limits typing to
                        // dialling characters.
                        tempControl.cboContactMethods.KeyPress += cboContactMethods_KeyPress;
                    }

                    // Open to a specific tab if this presence state has been set.
                    if (_presenceStatus != PresenceStates.Unknown)
                    {
                        // Opens on the tab of the current status, since the tab index equals the
                        // state value.
                        TabControl1.SelectedIndex = (int)_presenceStatus;
                    }
                    else
                    {
                        // Leave it alone.
                        TabControl1.SelectedIndex = (int)PresenceStates.OutOfOffice;
                    }

                    // Set only after every tab is filled, so VisibleChanged will not focus
                    // controls that are not ready.
                    initialized = true;
                }
            }
            catch (Exception ex)
            {
                Log("Init: " + ex.Message);
            }
        }

        private void Log(string s)
        {
            try
            {
                // With no owner, messages are dropped. A failure inside the owner's Log is shown
                // in a message box instead, so logging errors never escape.
                if (_owner is object)
                {
                    _owner.Log(s);
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("frmPresenceDetail.Log: " + ex.Message, MsgBoxStyle.OkOnly);
            }
        }

        private void cboContactMethods_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only digits and dialling characters.
                if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar)))
                {
                    switch (e.KeyChar)
                    {
                        case ' ':
                        case '#':
                        case '(':
                        case ')':
                        case '*':
                        case ',':
                        case '-':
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

        private void btnCancel_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // A right click on Cancel with Alt and Ctrl both held makes the menu strip
                // visible. The bitwise ands evaluate all three tests.
                if (e.Button == MouseButtons.Right & (Control.ModifierKeys & Keys.Alt) == Keys.Alt & (Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    MenuStrip1.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log("frmPresenceDetail_MouseUp: " + ex.Message);
            }
        }

        private void mnuDebugUserDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the per-user local application data folder with PresenceClient appended.
                Interaction.MsgBox(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\PresenceClient", MsgBoxStyle.OkOnly);
            }
            catch (Exception ex)
            {
                Log("mnuDebugUserDirectory_Click: " + ex.Message);
            }
        }

        private void mnuDebugHide_Click(object sender, EventArgs e)
        {
            try
            {
                MenuStrip1.Hide();
            }
            catch (Exception ex)
            {
                Log("mnuDebugHide_Click: " + ex.Message);
            }
        }

        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ((DetailsControls)_detailsControls[TabControl1.SelectedIndex]).cboContactMethods.SelectionLength = 0;
                ((DetailsControls)_detailsControls[TabControl1.SelectedIndex]).cboLocation.Focus();
            }
            catch (Exception ex)
            {
                Log("TabControl1_SelectedIndexChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Matches the EventHandler signature, so the tab handler can be passed to BeginInvoke with
        /// an argument array.
        /// </summary>
        private delegate void EventDelegate(object sender, EventArgs e);

        private EventDelegate AsyncInvoker;

        private IAsyncResult AsyncResult;

        private void frmPresenceDetail_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // The check waits until Init has run and the form is being shown. BeginInvoke
                // queues the focus handler to run after the visibility change has been processed,
                // when the controls can take focus.
                if (initialized & this.Visible == true)
                {
                    var eventHandler = new EventDelegate(this.TabControl1_SelectedIndexChanged);
                    object[] eventArgs = { TabControl1, new EventArgs() };
                    BeginInvoke(eventHandler, eventArgs);
                }
            }
            catch (Exception ex)
            {
                Log("frmPresenceDetail_VisibleChanged: " + ex.Message);
            }
        }
    }
}
