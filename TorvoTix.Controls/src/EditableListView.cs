/*
 * Adds in-place editing of a ListView's second column. BeginEdit lays a light-yellow TextBox over
 * the selected row's second cell, filled with that cell's text and fully selected. Enter writes
 * the box text into the cell, Escape restores the text saved when editing began, and losing focus
 * writes the box text and raises ListViewEdited. The edited cell is held in li and
 * subItemSelected, which BeginEdit sets before showing the box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TorvoTix.Controls
{
    public class EditableListView : System.Windows.Forms.ListView
    {
        private int X = 0;
        private int Y = 0;
        private int subItemSelected = 0;
        private string subItemText;
        private ListViewItem li;

        /// <summary>
        /// Child of the list view, hidden until BeginEdit; its default MaxLength of 32 is exposed
        /// through MaxLength.
        /// </summary>
        private TextBox editBox = new TextBox();

        /// <summary>
        /// Cell text at the start of the edit, restored by Escape.
        /// </summary>
        private string backup = string.Empty;

        public EditableListView()
        {
            this.Columns.Clear();
            
            editBox.Size = new System.Drawing.Size(0, 0);
            editBox.Location = new System.Drawing.Point(0, 0);
            this.Controls.AddRange(
                new System.Windows.Forms.Control[] { this.editBox }
                );
            editBox.KeyPress += new KeyPressEventHandler(EditOver);
            editBox.LostFocus += new EventHandler(FocusOver);
            editBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            editBox.BackColor = System.Drawing.Color.LightYellow;
            editBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            editBox.Hide();
            editBox.Text = "";
            editBox.MaxLength = 32;
        }

        /// <summary>
        /// Escape also sets the box text to backup, so if hiding the box moves focus and FocusOver
        /// runs, it writes the restored text rather than the edit.
        /// </summary>
        private void EditOver(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                li.SubItems[subItemSelected].Text = editBox.Text;
                editBox.Hide();
            }
            else
                if (e.KeyChar == (char)Keys.Escape)
            {
                li.SubItems[subItemSelected].Text = backup;
                editBox.Text = backup;
                editBox.Hide();
            }
        }

        private ListViewEditedEvent listViewEdited;

        public delegate void ListViewEditedEvent();

        public event ListViewEditedEvent ListViewEdited
        {
            add
            {
                ListViewEditedEvent seen = listViewEdited;
                ListViewEditedEvent expected;

                do
                {
                    expected = seen;
                    ListViewEditedEvent updated =
                        (ListViewEditedEvent)System.Delegate.Combine(expected, value);
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref listViewEdited, updated, expected);
                } while (seen != expected);
            }

            remove
            {
                ListViewEditedEvent seen = listViewEdited;
                ListViewEditedEvent expected;

                do
                {
                    expected = seen;
                    ListViewEditedEvent updated =
                        (ListViewEditedEvent)System.Delegate.Remove(expected, value);
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref listViewEdited, updated, expected);
                } while (seen != expected);
            }
        }

        /// <summary>
        /// Commits whatever the box holds when it loses focus, and is the only path that raises
        /// ListViewEdited.
        /// </summary>
        private void FocusOver(object sender, EventArgs e)
        {
            li.SubItems[subItemSelected].Text = editBox.Text;
            editBox.Hide();
            if (listViewEdited != null)
            {
                listViewEdited();
            }
        }

        /// <summary>
        /// Needs at least one selected item with two or more subitems and at least two columns, or
        /// the indexing throws. The box is placed at x = first column width and y = row top, sized
        /// to the second column's width by the row height. For example, columns 120 and 80 wide and
        /// a row at y 40, 17 high, give an 80x17 box at (120, 40).
        /// </summary>
        public void BeginEdit()
        {
            li = SelectedItems[0];
            this.X = li.SubItems[1].Bounds.Left;
            this.Y = li.SubItems[1].Bounds.Top;

            int w1 = Columns[0].Width;
            int w2 = Columns[1].Width;
            this.subItemSelected = 1;

            subItemText = li.SubItems[this.subItemSelected].Text;
            backup = subItemText;

            editBox.Size = new System.Drawing.Size(w2, li.Bounds.Bottom - li.Bounds.Top);
            editBox.Location = new System.Drawing.Point(w1, li.Bounds.Y);

            editBox.Show();
            editBox.Text = subItemText;
            editBox.SelectAll();
            editBox.Focus();
        }

        public int MaxLength
        {
            get { return editBox.MaxLength; }
            set
            {
                editBox.MaxLength = value;
            }
        }
    }
}
