/*
 * Edits the members of a multi-ring group in a dialog with two fixed blocks of seven rows, each
 * row being a check box, a destination box and a red error label. Internal members are edited by
 * DN and mobile members by speed-dial destination. Setup must run before the form is shown: it
 * gives each member the next free row in its block, fills the rows, hides unused ones and shrinks
 * the form. On OK, ProcessUpdates writes the rows back into the same UcMultiRing and sends it
 * through Manager. The dialog closes only when no errors come back; otherwise error labels are
 * shown on the rows the errors map to.
 */
using Constants;
using CtiClientCommon;
using ElriNia;
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
    public partial class frmRingMembers : Form
    {
        #region Internal Class: DestGroup
        /// <summary>
        /// Links one on-screen row to a ring member; Index is the member's position in
        /// UcMultiRing.Members, not the row's position in its block.
        /// </summary>
        internal class DestGroup
        {
            internal int Index;
            internal Label Error;
            internal TextBox Destination;
            internal CheckBox Checked;
            internal DestGroup(int idx, CheckBox chk, TextBox dest, Label err)
            {
                Checked = chk;
                Index = idx;
                Destination = dest;
                Error = err;
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Compared with fault.Error in ProcessUpdates to show the "InUse" message instead of
        /// "InvalidData" on an internal row.
        /// </summary>
        private const int ErrorInUse = 303;

        /// <summary>
        /// The group passed to Setup; GetRingMembers changes its members in place and returns this
        /// same object.
        /// </summary>
        private UcMultiRing myRingers;
        /// <summary>
        /// Rows in use, in member order; entry n sits on control n of the matching Ext or Int lists
        /// below.
        /// </summary>
        List<DestGroup> ExternalNumbers = new List<DestGroup>();
        List<DestGroup> InternalNumbers = new List<DestGroup>();
        /// <summary>
        /// Per-row control lists, seven each, filled in row order 1 to 7 by the constructor; Setup
        /// indexes them by the number of rows already used, so at most seven members of each kind
        /// fit.
        /// </summary>
        List<CheckBox> ExtCheck = new List<CheckBox>();
        List<CheckBox> IntCheck = new List<CheckBox>();
        List<TextBox> ExtDest = new List<TextBox>();
        List<TextBox> IntDest = new List<TextBox>();
        List<Label> ExtErr = new List<Label>();
        List<Label> IntErr = new List<Label>();
        #endregion

        #region Internal Properties
        /// <summary>
        /// Indexed by member position like Members; Setup reads parties[idx] for every member, so
        /// it must be at least as long as phone.Members.
        /// </summary>
        internal string[] CurrentParties
        {
            get;
            set;
        }

        internal ICtiManager Manager
        {
            get;
            set;
        }
        #endregion

        public frmRingMembers()
        {
            // Must come first so the designer controls exist before they are put into the row
            // lists.
            InitializeComponent();

            ExtCheck.Add(chkExt1);
            ExtCheck.Add(chkExt2);
            ExtCheck.Add(chkExt3);
            ExtCheck.Add(chkExt4);
            ExtCheck.Add(chkExt5);
            ExtCheck.Add(chkExt6);
            ExtCheck.Add(chkExt7);

            IntCheck.Add(chkInt1);
            IntCheck.Add(chkInt2);
            IntCheck.Add(chkInt3);
            IntCheck.Add(chkInt4);
            IntCheck.Add(chkInt5);
            IntCheck.Add(chkInt6);
            IntCheck.Add(chkInt7);

            ExtDest.Add(txtExt1);
            ExtDest.Add(txtExt2);
            ExtDest.Add(txtExt3);
            ExtDest.Add(txtExt4);
            ExtDest.Add(txtExt5);
            ExtDest.Add(txtExt6);
            ExtDest.Add(txtExt7);

            IntDest.Add(txtInt1);
            IntDest.Add(txtInt2);
            IntDest.Add(txtInt3);
            IntDest.Add(txtInt4);
            IntDest.Add(txtInt5);
            IntDest.Add(txtInt6);
            IntDest.Add(txtInt7);

            ExtErr.Add(lblExtErr1);
            ExtErr.Add(lblExtErr2);
            ExtErr.Add(lblExtErr3);
            ExtErr.Add(lblExtErr4);
            ExtErr.Add(lblExtErr5);
            ExtErr.Add(lblExtErr6);
            ExtErr.Add(lblExtErr7);

            IntErr.Add(lblIntErr1);
            IntErr.Add(lblIntErr2);
            IntErr.Add(lblIntErr3);
            IntErr.Add(lblIntErr4);
            IntErr.Add(lblIntErr5);
            IntErr.Add(lblIntErr6);
            IntErr.Add(lblIntErr7);

            // Every destination box in both blocks shares the same key filter.
            txtExt1.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt2.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt3.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt4.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt5.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt6.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtExt7.KeyPress += new KeyPressEventHandler(TextKeyPress);

            txtInt1.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt2.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt3.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt4.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt5.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt6.KeyPress += new KeyPressEventHandler(TextKeyPress);
            txtInt7.KeyPress += new KeyPressEventHandler(TextKeyPress);
        }

        #region Internal Methods
        /// <summary>
        /// Can be called again on the same form because both row lists are cleared first; the
        /// control lists stay fixed.
        /// </summary>
        internal void Setup(ICtiManager mgr, UcMultiRing phone, string[] parties)
        {
            Manager = mgr;

            InternalNumbers.Clear();
            ExternalNumbers.Clear();

            myRingers = phone;
            CurrentParties = parties;

            for (int idx = 0; idx < phone.Members.Length; idx++)
            {
                UcRingMember rm = phone.Members[idx];
                // Mobile members take external rows and all others take internal rows, each block
                // filling from its first row.
                if (rm.IsMobile)
                {
                    CheckBox chk = ExtCheck[ExternalNumbers.Count];
                    TextBox dest = ExtDest[ExternalNumbers.Count];
                    Label lbl = ExtErr[ExternalNumbers.Count];
                    DestGroup del = new DestGroup(idx, chk, dest, lbl);

                    lbl.Visible = false;
                    ExternalNumbers.Add(del);

                    dest.Text = string.Empty;

                    dest.Text = rm.SpeedDial.Destination;
                    // A row starts checked when the member already has a destination; an unchecked
                    // row shows parties[idx] as a suggestion. Example: mobile member 2 with an
                    // empty destination and parties[2] = "5551234" gives an unchecked row showing
                    // "5551234".
                    chk.Checked = !string.IsNullOrEmpty(dest.Text);
                    if (!chk.Checked && !String.IsNullOrEmpty(parties[idx]))
                    {
                        dest.Text = parties[idx];
                    }
                }
                else
                {
                    CheckBox chk = IntCheck[InternalNumbers.Count];
                    TextBox dest = IntDest[InternalNumbers.Count];
                    Label lbl = IntErr[InternalNumbers.Count];
                    DestGroup del = new DestGroup(idx, chk, dest, lbl);

                    lbl.Visible = false;
                    InternalNumbers.Add(del);

                    dest.Text = rm.DN;
                    chk.Checked = !string.IsNullOrEmpty(dest.Text);
                    if (!chk.Checked && !String.IsNullOrEmpty(parties[idx]))
                    {
                        dest.Text = parties[idx];
                    }
                }
            }
            // If there are no external rows the external box is hidden, and if every member is
            // external the internal box is hidden; only in the mixed case are unused rows hidden
            // and the boxes shortened.
            if (ExternalNumbers.Count == 0)
            {
                gbExternal.Visible = false;
            }
            else if (ExternalNumbers.Count == phone.Members.Length)
            {
                gbInternal.Visible = false;
            }
            else
            {
                for (int cnt = ExternalNumbers.Count; cnt < ExtDest.Count; cnt++)
                {
                    ExtDest[cnt].Visible = false;
                    ExtCheck[cnt].Visible = false;
                    ExtErr[cnt].Visible = false;
                }
                if (ExternalNumbers.Count < ExtDest.Count)
                {
                    // Cuts the box at the top of the first unused row; with three external members
                    // the height becomes ExtDest[3].Top.
                    gbExternal.Height = ExtDest[ExternalNumbers.Count].Top;
                }
                for (int cnt = InternalNumbers.Count; cnt < IntDest.Count; cnt++)
                {
                    IntDest[cnt].Visible = false;
                    IntCheck[cnt].Visible = false;
                    IntErr[cnt].Visible = false;
                }
                if (InternalNumbers.Count < IntDest.Count)
                {
                    gbInternal.Height = IntDest[InternalNumbers.Count].Top;
                }
            }

            // Sizes the client area to end at the bottom of the button panel.
            this.ClientSize = new Size(this.ClientSize.Width, pnlButtons.Bottom);
        }

        /// <summary>
        /// Returns the SpeedDial objects of mobile members that have one, in member order.
        /// </summary>
        internal List<UcSpeedDial> GetSpeedDials()
        {
            List<UcSpeedDial> sds = new List<UcSpeedDial>();

            foreach (UcRingMember urm in myRingers.Members)
            {
                if (urm.IsMobile && urm.SpeedDial != null)
                {
                    sds.Add(urm.SpeedDial);
                }
            }
            return sds;
        }

        /// <summary>
        /// Checked internal rows set DN to the trimmed text and checked external rows set the
        /// destination to GetDigits of it; unchecked rows clear the value. CurrentParties gets the
        /// trimmed text in both cases, so unchecked entries reappear as suggestions on the next
        /// Setup. Example: checked external " (555) 123-4567 " stores "5551234567".
        /// </summary>
        internal UcMultiRing GetRingMembers()
        {
            foreach (DestGroup dg in InternalNumbers)
            {
                if (dg.Checked.Checked)
                {
                    myRingers.Members[dg.Index].DN = dg.Destination.Text.Trim();
                }
                else
                {
                    myRingers.Members[dg.Index].DN = string.Empty;
                }
                CurrentParties[dg.Index] = dg.Destination.Text.Trim();
            }
            foreach (DestGroup dg in ExternalNumbers)
            {
                if (dg.Checked.Checked)
                {
                    myRingers.Members[dg.Index].SpeedDial.Destination = GetDigits(dg.Destination.Text.Trim());
                }
                else
                {
                    myRingers.Members[dg.Index].SpeedDial.Destination = string.Empty;
                }
                CurrentParties[dg.Index] = dg.Destination.Text.Trim();
            }
            return myRingers;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// btnOK has no DialogResult in the designer, so the form stays open when ProcessUpdates
        /// returns false; Cancel closes through its own DialogResult.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ProcessUpdates() == true)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Swallows keys that are neither dialable per TextUtil.isDialable nor control characters,
        /// except '.'. Backspace is a control character and passes. Enter is always swallowed.
        /// </summary>
        private void TextKeyPress(object sender, KeyPressEventArgs e)
        {
            bool validkey = TextUtil.isDialable(e.KeyChar);

            if (!validkey && !(Char.IsControl(e.KeyChar)))
            {
                if (e.KeyChar != '.' && e.KeyChar != 8 /*Backspace*/)
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps digits, '#' and '*' in order and drops everything else; Char.IsDigit also accepts
        /// other Unicode decimal digits.
        /// </summary>
        private string GetDigits(string digits)
        {
            StringBuilder sb = new StringBuilder();
            for (int cnt = 0; cnt < digits.Length; cnt++)
            {
                if (Char.IsDigit(digits[cnt]))
                {
                    sb.Append(digits[cnt]);
                }
                else if (digits[cnt] == '#' || digits[cnt] == '*')
                {
                    sb.Append(digits[cnt]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// GetRingMembers runs before the call, so myRingers and CurrentParties hold the edits even
        /// when the server returns errors. Returns true only when the error array is null or empty.
        /// </summary>
        private bool ProcessUpdates()
        {
            bool retVal = false;
            int temp;
            bool found = false;
            XmlErrorDetails[] errors = null;
            UcMultiRing mr = GetRingMembers();

            // Clears labels from a previous attempt so only this call's errors are shown.
            foreach (DestGroup dg in ExternalNumbers)
            {
                dg.Error.Visible = false;
            }
            foreach (DestGroup dg in InternalNumbers)
            {
                dg.Error.Visible = false;
            }

            errors = Manager.PutMultipleRingSettings(mr);

            if (errors != null && errors.Length > 0)
            {
                /*
                 * Errors are actually on the member object index, external numbers
                 * return a instance of the destination not the index for where it's 
                 * stored in the panel. So we need to do a bit more digging to 
                 * determine if it is a member or external number that's in error.
                 */

                temp = 0;

                foreach (XmlErrorDetails fault in errors)
                {
                    // fault.K is treated as a 1-based member position and compared with internal
                    // row indexes; K = 3 matches the row whose Index is 2.
                    temp = fault.K - 1;

                    found = false;

                    for (int cnt = 0; cnt < InternalNumbers.Count; cnt++)
                    {
                        if (temp == InternalNumbers[cnt].Index)
                        {
                            found = true;
                            InternalNumbers[cnt].Error.Visible = true;
                            if ((int)fault.Error == ErrorInUse)
                            {
                                InternalNumbers[cnt].Error.Text = Strings.GetString("InUse");
                            }
                            else
                            {
                                InternalNumbers[cnt].Error.Text = Strings.GetString("InvalidData");
                            }
                        }
                    }
                    if (!found)
                    {
                        temp = -1;
                        for (int cnt = 0; cnt < this.myRingers.Members.Length; cnt++)
                        {
                            if (myRingers.Members[cnt].IsMobile && myRingers.Members[cnt].SpeedDial != null && myRingers.Members[cnt].SpeedDial.Index == fault.I)
                            {
                                temp = cnt;
                                break;
                            }
                        }
                        if (temp >= 0)
                        {
                            foreach (DestGroup dg in ExternalNumbers)
                            {
                                if (dg.Index == temp)
                                {
                                    dg.Error.Text = Strings.GetString("InvalidData");
                                    dg.Error.Visible = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }
        #endregion
    }
}
