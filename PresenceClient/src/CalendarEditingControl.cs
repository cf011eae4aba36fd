/*
 * Lets a DataGridView edit a date-and-time cell with a DateTimePicker. The grid gives the control
 * its grid and row through the editing-control properties. It pushes the cell text in through
 * EditingControlFormattedValue, which parses it into Value, and reads back Value's string form.
 * Each change in the picker sets the changed flag and marks the grid's current cell dirty, which
 * lets the grid commit the edit.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace PresenceClient
{
    internal class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private DataGridView dataGridViewControl;
        /// <summary>
        /// Set by OnValueChanged; the grid reads and resets it through EditingControlValueChanged.
        /// </summary>
        private bool valueIsChanged;
        private int rowIndexNum;
        public CalendarEditingControl()
        {
            this.valueIsChanged = false;
            // HH is the 24-hour clock, so the picker shows 01:00 for 1 AM and 13:00 for 1 PM.
            this.CustomFormat = "MM/dd/yyyy HH:mm:ss";
            this.Format = DateTimePickerFormat.Custom;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            // Uses DateTime.ToString() in the current culture's default format, not the picker's
            // CustomFormat.
            return this.Value.ToString();
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Masking with 0xFFFF drops the Shift, Control and Alt bits, so a modified navigation
            // key still matches.
            switch ((((int)key) & 0xFFFF))
            {
                // Keys values 33 to 40 are PageUp, PageDown, End, Home and the four arrows. The
                // picker keeps these keys instead of the grid using them to move between cells.
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The picker has no text selection to prepare, so selectAll is ignored.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
            this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            this.valueIsChanged = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return this.dataGridViewControl; }
            set { this.dataGridViewControl = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return this.Value.ToString(); }
            set
            {
                // Non-string values leave Value unchanged. Strings are parsed with the current
                // culture, and unparsable text throws.
                if (value is string)
                {
                    this.Value = DateTime.Parse(Conversions.ToString(value));
                }
            }
        }

        public int EditingControlRowIndex
        {
            get { return this.rowIndexNum; }
            set { this.rowIndexNum = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return this.valueIsChanged; }
            set { this.valueIsChanged = value; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            // The grid does not re-lay out the cell when the date changes.
            get { return false; }
        }
    }
}
