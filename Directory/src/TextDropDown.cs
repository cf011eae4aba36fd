using System.Windows.Forms;

namespace Directory
{
    /// <summary>
    /// A class that combines a text box with a drop-down combo box
    /// in a single cell in a table.
    /// </summary>
    public class TextDropDown : DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TextDropDown() : base()
        {
            // Every cell this column creates is cloned from this template, so all its cells edit
            // through a combo box while still displaying as text.
            CellTemplate = new TextDropDownCell();
        }
    }
}
