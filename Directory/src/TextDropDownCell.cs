using System;
using System.Windows.Forms;

namespace Directory
{
    /// <summary>
    /// The template to allow editing of a cell.
    /// </summary>
    public class TextDropDownCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TextDropDownCell() : base() { }

        /// <summary>
        /// A combo box is used to allow editing of the cell.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // The grid creates this editing control only while a cell is being edited; when
                // idle, the cell displays and stores its value as plain text.
                return typeof(DataGridViewComboBoxEditingControl);
            }
        }
    }
}
