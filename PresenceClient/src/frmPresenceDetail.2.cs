/*
 * Shows a fixed dialog with one tab per presence state, each tab holding a DetailsControls panel
 * for contact method, location, note and return time. The owner fills the history lists, the
 * contact methods and PresenceStatus before the form loads. Load then builds thirteen tabs and
 * calls Init, which fills the first nine panels and selects the current state's tab. The owner
 * reads each state's entries back through the PresenceContactMethod indexer and the get_ methods,
 * which index _detailsControls by the state's integer value. The initialized flag stops the tabs
 * being rebuilt and gates the refocus done when the form is shown again.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PresenceCommon;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PresenceClient
{
    [DesignerGenerated()]
    public class frmPresenceDetail : Form
    {
        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally block lets the base form release its resources even if disposing the
            // designer components throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPresenceDetail));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.TabControl1 = new System.Windows.Forms.TabControl();
            this.MenuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuDebugUserDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebugHide = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TabControl1
            // 
            resources.ApplyResources(this.TabControl1, "TabControl1");
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.TabStop = false;
            // 
            // MenuStrip1
            // 
            this.MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDebugUserDirectory,
            this.mnuDebugHide});
            resources.ApplyResources(this.MenuStrip1, "MenuStrip1");
            this.MenuStrip1.Name = "MenuStrip1";
            // 
            // mnuDebugUserDirectory
            // 
            this.mnuDebugUserDirectory.Name = "mnuDebugUserDirectory";
            resources.ApplyResources(this.mnuDebugUserDirectory, "mnuDebugUserDirectory");
            // 
            // mnuDebugHide
            // 
            this.mnuDebugHide.Name = "mnuDebugHide";
            resources.ApplyResources(this.mnuDebugHide, "mnuDebugHide");
            // 
            // frmPresenceDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.MenuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.MenuStrip1;
            this.MaximizeBox = false;
            this.Name = "frmPresenceDetail";
            this.MenuStrip1.ResumeLayout(false);
            this.MenuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private Button _btnOK;

        internal virtual Button btnOK
        {
            get
            {
                return _btnOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _btnOK = value;
            }
        }

        private Button _btnCancel;

        internal virtual Button btnCancel
        {
            get
            {
                return _btnCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Assigning a new button detaches btnCancel_MouseUp from the previous instance and
                // attaches it to the new one, so the handler follows whatever InitializeComponent
                // installs. Synchronized serializes concurrent setters on this form.
                MouseEventHandler handlr = btnCancel_MouseUp;
                if (_btnCancel != null)
                {
                    _btnCancel.MouseUp -= handlr;
                }

                _btnCancel = value;
                if (_btnCancel != null)
                {
                    _btnCancel.MouseUp += handlr;
                }
            }
        }

        private TabControl _TabControl1;

        internal virtual TabControl TabControl1
        {
            get
            {
                return _TabControl1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same swap as btnCancel: the tab-change handler moves with the assigned
                // TabControl.
                EventHandler handlr = TabControl1_SelectedIndexChanged;
                if (_TabControl1 != null)
                {
                    _TabControl1.SelectedIndexChanged -= handlr;
                }

                _TabControl1 = value;
                if (_TabControl1 != null)
                {
                    _TabControl1.SelectedIndexChanged += handlr;
                }
            }
        }

        private MenuStrip _MenuStrip1;

        internal virtual MenuStrip MenuStrip1
        {
            get
            {
                return _MenuStrip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MenuStrip1 = value;
            }
        }

        private ToolStripMenuItem _mnuDebugUserDirectory;

        internal virtual ToolStripMenuItem mnuDebugUserDirectory
        {
            get
            {
                return _mnuDebugUserDirectory;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The debug menu items wire their Click handlers the same way.
                EventHandler handlr = mnuDebugUserDirectory_Click;
                if (_mnuDebugUserDirectory != null)
                {
                    _mnuDebugUserDirectory.Click -= handlr;
                }

                _mnuDebugUserDirectory = value;
                if (_mnuDebugUserDirectory != null)
                {
                    _mnuDebugUserDirectory.Click += handlr;
                }
            }
        }

        private ToolStripMenuItem _mnuDebugHide;

        internal virtual ToolStripMenuItem mnuDebugHide
        {
            get
            {
                return _mnuDebugHide;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handlr = mnuDebugHide_Click;
                if (_mnuDebugHide != null)
                {
                    _mnuDebugHide.Click -= handlr;
                }

                _mnuDebugHide = value;
                if (_mnuDebugHide != null)
                {
                    _mnuDebugHide.Click += handlr;
                }
            }
        }

        public frmPresenceDetail()
        {
            // Load and VisibleChanged are subscribed before InitializeComponent runs. The
            // designer's assignments to btnCancel, TabControl1 and the menu items go through the
            // property setters, and that is what wires their handlers.
            base.Load += new System.EventHandler(frmPresenceDetail_Load);
            base.VisibleChanged += new System.EventHandler(frmPresenceDetail_VisibleChanged);
            _detailsControls = null;
            initialized = false;
            _owner = null;
            _presenceContactMethodHistory = null;
            _presenceContactMethods = null;
            _presenceLocationHistory = null;
            _presenceNoteHistory = null;
            _presenceReturnTimeHistory = null;
            // Stays Invalid until the owner sets PresenceStatus, in which case Init falls back to
            // tab 8.
            _presenceStatus = PresenceStates.Invalid;
            AsyncInvoker = null;
            AsyncResult = null;

            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        public frmPresenceDetail(PresenceClient owner)
                        : this()
        {
            // The owner supplies the tab titles through PresenceStateString and receives Log
            // messages. When it is null, Log discards messages.
            _owner  = owner;
        }

        /// <summary>
        /// Holds one DetailsControls per tab, created in Load. The list index, the tab index and
        /// the integer value of a PresenceStates all coincide.
        /// </summary>
        private ArrayList _detailsControls;
        private bool initialized;
        private PresenceClient _owner;
        /// <summary>
        /// Indexed by state, and Init enumerates each element as that state's earlier entries. Each
        /// history list therefore needs at least nine elements, indexes 0 to 8, before Init runs.
        /// </summary>
        private ArrayList _presenceContactMethodHistory;
        /// <summary>
        /// A flat list of contact methods, offered on every filled tab after that state's own
        /// history.
        /// </summary>
        private ArrayList _presenceContactMethods;
        private ArrayList _presenceLocationHistory;
        private ArrayList _presenceNoteHistory;
        private ArrayList _presenceReturnTimeHistory;
        private PresenceCommon.PresenceStates _presenceStatus;

        [IndexerName("PresenceContactMethod")]
        internal PresenceCommon.NameAndNumber this[PresenceCommon.PresenceStates GivenState]
        {
            get
            {
                if (GivenState != PresenceStates.Invalid)
                {
                    // SelectedIndex -1 means no list item is selected, for example after free
                    // typing. The combo's text is then passed as both constructor arguments.
                    if (((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.SelectedIndex == -1)
                    {
                        return new PresenceCommon.NameAndNumber(((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.Text, ((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.Text);
                    }
                    else
                    {
                        return (PresenceCommon.NameAndNumber)((DetailsControls)_detailsControls[(int)GivenState]).cboContactMethods.SelectedItem;
                    }
                }
                else
                {
                    // Invalid has no tab, so an empty NameAndNumber is returned.
                    return new PresenceCommon.NameAndNumber();
                }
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

        internal string get_PresenceLocation(PresenceCommon.PresenceStates GivenState)
        {
            if (GivenState != PresenceStates.Invalid)
            {
                // Returns the combo's text, so a typed location counts as well as one picked from
                // the list.
                return ((DetailsControls)_detailsControls[(int)GivenState]).cboLocation.Text;
            }
            else
            {
                return string.Empty;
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
            }
        }

        internal string get_PresenceNote(PresenceCommon.PresenceStates GivenState)
        {
            if (GivenState != PresenceStates.Invalid)
            {
                return ((DetailsControls)_detailsControls[(int)GivenState]).txtSpecial.Text;
            }
            else
            {
                return string.Empty;
            }
        }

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
            if (GivenState != PresenceStates.Invalid)
            {
                DateTime PresenceReturnTime = default(DateTime);
                // Takes year, month and day from dtpDate and hour and minute from dtpTime, with
                // seconds forced to zero. A time picker reading 14:37:52 contributes 14:37:00.
                PresenceReturnTime = new DateTime(((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Year, ((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Month, ((DetailsControls)_detailsControls[(int)GivenState]).dtpDate.Value.Day, ((DetailsControls)_detailsControls[(int)GivenState]).dtpTime.Value.Hour, ((DetailsControls)_detailsControls[(int)GivenState]).dtpTime.Value.Minute, 0);
                // Only a moment strictly after now is returned. A past or present time, like an
                // Invalid state, falls through to MAX_DATE.
                if (DateTime.Compare(PresenceReturnTime, DateTime.Now) > 0)
                {
                    return PresenceReturnTime;
                }
            }

            return PresenceCommon.PresenceConstants.MAX_DATE;
        }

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
                // initialized is set only at the end of a successful Init, so a later Load does
                // nothing.
                if (!initialized)
                {
                    // Removes the tab pages created by the designer resources before building the
                    // per-state tabs.
                    TabControl1.TabPages.Clear();

                    //=========== Allocate 1 DetailsControl for each possible presence state, add them to list

                    _detailsControls = new ArrayList();
                    DetailsControls dc = null;
                    // Runs for i = 0 to 12, making thirteen tabs. Tab i gets its title from the
                    // owner and holds the panel stored at list index i.
                    for (int i = 0; i <= 12; i++)
                    {
                        TabControl1.TabPages.Add(_owner.PresenceStateString((PresenceCommon.PresenceStates)i));
                        dc = new DetailsControls();
                        TabControl1.TabPages[i].Controls.Add(dc);
                        _detailsControls.Add(dc);
                    }


                    //=========== adjust the OK and Cancel buttons to their proper positions relative to this form

                    int temp = ((DetailsControls)_detailsControls[0]).cboLocation.Height;
                    // The combo height serves as a spacing unit. OK sits one unit below the tab
                    // control, Cancel shares its top, and the form ends three units below the
                    // buttons.
                    btnOK.Top = TabControl1.Bottom + temp;
                    btnCancel.Top = btnOK.Top;
                    Height = btnOK.Bottom + (temp * 3);
                    // Splits the spare width into three equal gaps. With a Width of 400 and two
                    // 75-pixel buttons, the gap is round(250 / 3) = 83, so OK starts at 83 and
                    // Cancel at 83 + 75 + 83 = 241.
                    temp = (int)Math.Round((this.Width - (btnCancel.Width + btnOK.Width)) / 3.0);
                    btnOK.Left = temp;
                    btnCancel.Left = btnOK.Right + temp;
                    // Init runs only after the panels exist, because it indexes _detailsControls.
                    Init();
                }
            }
            catch (Exception ex)
            {
                // ProjectData records and then clears the Visual Basic Err state. The exception is
                // only logged, so the handler does not rethrow.
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("frmPresenceDetail_Load: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }


        internal void Init()
        {
            try
            {
                // Does nothing until Load has built the panels.
                if (_detailsControls != null)
                {
                    ArrayList temp = null;
                    // Only states 0 to 8 are filled; panels 9 to 12 keep their DetailsControls
                    // defaults.
                    for (int i = 0; i <= 8; i++)
                    {
                        DetailsControls dc = (DetailsControls)_detailsControls[i];
                        temp = new ArrayList();

                        //=========== setup the ContactMethodHistory for PresenceState = (i)
                        foreach (PresenceCommon.NameAndNumber NaN in (IEnumerable)_presenceContactMethodHistory[i])
                        {
                            // The state's own history goes in first, so its entries lead the
                            // combo. Nulls are skipped, as are entries already present according
                            // to Contains.
                            if (NaN != null && !temp.Contains(NaN))
                            {
                                temp.Add(NaN);
                            }
                        }

                        //=========== setup the ContactMethods for PresenceState = (i)
                        foreach (PresenceCommon.NameAndNumber NaN in _presenceContactMethods)
                        {
                            // Shared methods are appended after the history, skipping any already
                            // added, so a method used before appears once, in its history
                            // position.
                            if (NaN != null && !temp.Contains(NaN))
                            {
                                temp.Add(NaN);
                            }
                        }

                        //=========== put the combined contents of both of these arrays into the ContactMethod combobox
                        dc.cboContactMethods.Items.Clear();
                        foreach (object o in temp)
                        {
                            dc.cboContactMethods.Items.Add(RuntimeHelpers.GetObjectValue(o));
                        }

                        // Preselects the first entry. SelectionLength 0 stops its text from
                        // appearing highlighted.
                        if (dc.cboContactMethods.Items.Count > 0)
                        {
                            dc.cboContactMethods.SelectedIndex = 0;
                            dc.cboContactMethods.SelectionLength = 0;
                        }

                        //=========== grab the value of the last used Location for the PresenceState = (i)
                        dc.cboLocation.Items.Clear();
                        // Clears the text as well as the items, so a state with no location
                        // history shows an empty box.
                        dc.cboLocation.Text = string.Empty;
                        foreach (object NaN in (IEnumerable)_presenceLocationHistory[i])
                        {
                            string location = Conversions.ToString(NaN);
                            if (location != null)
                            {
                                dc.cboLocation.Items.Add(location);
                            }
                        }

                        if (dc.cboLocation.Items.Count > 0)
                        {
                            // Selecting index 0 puts the first history entry into the box's text.
                            dc.cboLocation.SelectedIndex = 0;
                        }

                        //=========== grab the value of the last used Note for the PresenceState = (i)
                        foreach (object NaN in (IEnumerable)_presenceNoteHistory[i])
                        {
                            string note = Conversions.ToString(NaN);
                            // Only the first non-null note is used. If there is none, txtSpecial
                            // keeps the text it already had.
                            if (note != null)
                            {
                                dc.txtSpecial.Text = note;
                                break;
                            }
                        }

                        //=========== grab the value of the last used ReturnTime for the PresenceState = (i)

                        //=========== Get the current date and time
                        dc.dtpDate.Value = DateTime.Now;
                        dc.dtpTime.Value = DateTime.Now;
                        // State 0 takes no return time, so its pickers are disabled and left at
                        // now.
                        if (i == 0)
                        {
                            dc.dtpDate.Enabled = false;
                            dc.dtpTime.Enabled = false;
                        }
                        else if (((ArrayList)_presenceReturnTimeHistory[i]).Count > 0)
                        {
                            foreach (object O in (IEnumerable)_presenceReturnTimeHistory[i])
                            {
                                DateTime d = Conversions.ToDate(O);
                                // Takes the first stored time that is earlier than MAX_DATE and
                                // strictly earlier than the date picker's MaxDate. This avoids
                                // assigning a value the picker would reject; otherwise both
                                // pickers stay at now.
                                if (DateTime.Compare(d, PresenceConstants.MAX_DATE) < 0)

                                {
                                    if (DateTime.Compare(d, dc.dtpDate.MaxDate) < 0)
                                    {
                                        dc.dtpDate.Value = d;
                                        dc.dtpTime.Value = d;
                                        break;
                                    }
                                }
                            }
                        }

                        // Routes typed characters in this panel's contact combo through
                        // cboContactMethods_KeyPress.
                        dc.cboContactMethods.KeyPress += this.cboContactMethods_KeyPress;
                    }

                    //=========== show the current PresenceState, if any
                    if (_presenceStatus != PresenceStates.Invalid)
                    {
                        TabControl1.SelectedIndex = (int)_presenceStatus; // tab represents presencestate via index.
                    }
                    else
                    {
                        // With no current state, tab 8 is shown.
                        TabControl1.SelectedIndex = 8;
                    }

                    // Set only after every panel is filled. A caught exception leaves it false, so
                    // VisibleChanged will not refocus.
                    initialized = true;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("Init: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void Log(string s)
        {
            try
            {
                // Without an owner the message is dropped. Any failure inside the owner's Log is
                // swallowed, so logging never raises.
                if (_owner != null)
                {
                    _owner.Log(s);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                ProjectData.ClearProjectError();
            }
        }
        private void cboContactMethods_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Digits and control characters such as Backspace always pass; other characters
                // reach the switch.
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
                                // These punctuation characters pass through as typed.
                                break;
                            }

                        default:
                            {
                                // allow only the characters 0-9, '*', '#', ' ', '(', ')', ',', '-'
                                e.Handled = true;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;

                // Unlike the other handlers, a failure here is shown in a message box rather than
                // logged.
                Interaction.MsgBox("cboContactMethods_KeyPress: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void btnCancel_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Requires the right button with both Alt and Control held before the menu strip
                // with the debug items is made visible.
                if ((e.Button == MouseButtons.Right) & ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) & ((Control.ModifierKeys & Keys.Control) == Keys.Control))
                {
                    MenuStrip1.Visible = true;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("frmPresenceDetail_MouseUp: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void mnuDebugUserDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the PresenceClient folder under the user's local application data
                // directory.
                Interaction.MsgBox(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PresenceClient");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("mnuDebugUserDirectory_Click: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void mnuDebugHide_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the debug menu strip again.
                MenuStrip1.Hide();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("mnuDebugHide_Click: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every tab switch and, through VisibleChanged, when the form reappears. It
            // clears the contact text highlight and focuses the location box of the selected
            // panel. Before Load builds the list, the lookup fails and the error is logged.
            try
            {
                ((DetailsControls)_detailsControls[TabControl1.SelectedIndex]).cboContactMethods.SelectionLength = 0;
                ((DetailsControls)_detailsControls[TabControl1.SelectedIndex]).cboLocation.Focus(); // focus on the Location field
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("TabControl1_SelectedIndexChanged: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void frmPresenceDetail_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Acts only after Init has succeeded, and only when the form becomes visible, not
                // when it hides.
                if (initialized & this.Visible)
                {
                    // BeginInvoke posts the tab handler to the message queue, so it runs after the
                    // current visibility change has been processed, when Focus can take effect.
                    EventDelegate invoker = new EventDelegate(TabControl1_SelectedIndexChanged);
                    this.BeginInvoke(invoker, new object[] {
                        TabControl1,
                        new EventArgs()
                    });
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception excep = ex;
                Log("frmPresenceDetail_VisibleChanged: " + excep.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Matches the EventHandler signature, so TabControl1_SelectedIndexChanged can be posted
        /// through BeginInvoke.
        /// </summary>
        private delegate void EventDelegate(object sender, EventArgs e);
        private EventDelegate AsyncInvoker;
        private IAsyncResult AsyncResult;
    }
}
