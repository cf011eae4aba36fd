/*
 * Shows a dialog where a presence state, note, call-forward mode and destination, and optionally a
 * voicemail greeting, are chosen for a contact. The caller sets PresenceClient, Contact and IVM,
 * calls LoadStates to fill the state list, shows the form, then reads GetState, Note, ForwardMode,
 * ForwardDestination and VmGreeting. The Load handler checks whether the contact is the current
 * user. Only then can greetings appear; otherwise it sets OtherUser and removes one forwarding
 * choice, and ForwardMode accounts for that removal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Constants;

namespace TorvoTix.CtiClient
{
    public partial class frmInUcPresence : Form
    {
        #region Member Data

        internal PresenceCommon.IPresenceClient PresenceClient { get; set; }
        internal PresenceCommon.PresenceContactItem Contact { get; set; }
        /// <summary>
        /// Holds only enabled descriptors, in the same order as cbState rows and ilPresence images,
        /// so one index addresses all three.
        /// </summary>
        internal List<PresenceCommon.PresenceStateDescriptor> validStates;

        internal bool Initialized = false;
        internal bool OtherUser = false;
        internal ElriNia.IVoiceMail IVM { get; set; }

        #endregion Member Data

        public frmInUcPresence()
        {
            InitializeComponent();
            this.validStates = new List<PresenceCommon.PresenceStateDescriptor>();
        }

        private void frmInUcPresence_Load(object sender, EventArgs e)
        {
            this.lblGreetings.Visible = false;
            this.cboGreetings.Visible = false;

            if (this.PresenceClient != null)
            {
                // Contact must be set whenever PresenceClient is, since its UniqueID is read here.
                if (this.PresenceClient.CurrentUserID.Equals((Contact as PresenceCommon.PresenceContactItem).UniqueID))
                {
                    // Greetings need all three: the feature enabled, a voicemail interface, and at
                    // least one name. Selecting index 0 keeps VmGreeting from being -1 while the
                    // list is visible.
                    if (this.PresenceClient.EnableGreetings && null != this.IVM && 0 < this.PresenceClient.GreetingNames.Count)
                    {
                        this.lblGreetings.Visible = true;
                        this.cboGreetings.Items.Clear();
                        this.cboGreetings.Visible = true;
                        foreach (String st in this.PresenceClient.GreetingNames)
                        {
                            this.cboGreetings.Items.Add(st);
                        }
                        this.cboGreetings.SelectedIndex = 0;
                    }
                }
                else
                {
                    this.OtherUser = true;
                    // Removing entry 2 shifts every later entry down by one, which ForwardMode
                    // undoes.
                    this.cbFwdSetting.Items.RemoveAt(2);
                }

                this.Text = string.Format(Strings.GetString("PresenceSetPresenceFor"), (Contact as PresenceCommon.PresenceContactItem).Name);
            }
            this.Initialized = true;
        }

        /// <summary>
        /// States and icons are matched by position, so icons.Images[ix] must exist for each
        /// enabled ix. Disabled states are skipped, so rows can differ from ix: with states 0, 1
        /// and 2 and state 1 disabled, rows 0 and 1 hold states 0 and 2 and icons 0 and 2.
        /// </summary>
        internal void LoadStates(PresenceCommon.PresenceStateDescriptor[] states, ImageList icons, PresenceCommon.PresenceStates initState)
        {
            int row = 0;

            this.validStates.Clear();
            this.cbState.Items.Clear();
            this.ilPresence.Images.Clear();

            for (int ix = 0; ix < states.Length; ix++)
            {
                if (states[ix].IsEnabled)
                {
                    row = cbState.Items.Add(this.PresenceClient.PresenceStateString(states[ix].State));
                    this.validStates.Add(states[ix]);
                    // The image is added before the row can be selected below, so
                    // cbState_SelectedIndexChanged finds it in range.
                    this.ilPresence.Images.Add(icons.Images[ix]);
                    if (states[ix].State == initState)
                    {
                        cbState.SelectedIndex = row;
                    }
                }
            }

            // Falls back to the first row when initState is not among the enabled states.
            if (cbState.SelectedIndex < 0 && 0 < cbState.Items.Count)
            {
                cbState.SelectedIndex = 0;
            }

            if (0 < cbFwdSetting.Items.Count)
            {
                cbFwdSetting.SelectedIndex = 0;
            }
        }

        internal PresenceCommon.PresenceStates GetState()
        {
            PresenceCommon.PresenceStates state = PresenceCommon.PresenceStates.Unknown;

            if (this.cbState.SelectedIndex >= 0)
            {
                state = this.validStates[this.cbState.SelectedIndex].State;
            }

            return state;
        }

        internal String Note
        {
            get { return this.txtNote.Text; }
        }

        internal PresenceCommon.NameAndNumber ForwardDestination
        {

            get
            {
                PresenceCommon.NameAndNumber dest = null;
                // An index of -1 means typed text rather than a list item; that text serves as
                // both name and number.
                if (this.cboContactMethods.SelectedIndex < 0)
                {            // User entered a temp alternate number
                    dest = new PresenceCommon.NameAndNumber(this.cboContactMethods.Text, this.cboContactMethods.Text);
                }
                else
                {                                   // User selected a pre-set alternate number
                    dest = this.cboContactMethods.SelectedItem as PresenceCommon.NameAndNumber;
                }
                return dest;
            }
        }

        internal PresenceCommon.PresenceForwardMode ForwardMode
        {
            get
            {
                // By default, return none
                PresenceCommon.PresenceForwardMode fm = PresenceCommon.PresenceForwardMode.DoNotForward;

                // Adjust for non-user specific state
                if (OtherUser && cbFwdSetting.SelectedIndex > 1)
                {
                    // For another user the list lacks original entry 2, so shown index 2 maps to
                    // mode 3 and index 3 to mode 4, while indexes 0 and 1 map unchanged.
                    fm = (PresenceCommon.PresenceForwardMode)(cbFwdSetting.SelectedIndex + 1);
                }
                else if (cbFwdSetting.SelectedIndex >= 0)
                {
                    fm = (PresenceCommon.PresenceForwardMode)cbFwdSetting.SelectedIndex;
                }
                return fm;
            }
        }

        internal int VmGreeting
        {
            get
            {
                // Returns -1 when nothing is selected.
                return this.cboGreetings.SelectedIndex;
            }
        }

        private void cbState_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbState.SelectedIndex >= 0 &&
                this.cbState.SelectedIndex < this.ilPresence.Images.Count)
            {
                this.picState.Image = this.ilPresence.Images[this.cbState.SelectedIndex];
            }
        }
    }
}
