/*
 * Lets the user edit copies of presence state descriptors in a grid: the enabled flag, names of
 * user-defined states, and each state's icon. The constructor clones the incoming descriptors, the
 * Load handler adds one row per copy, and cell-change handlers write edits back to those copies
 * once loading has finished. Clicking an icon cell opens a file picker, and the Reset menu item
 * restores the default icon for the row last pressed with the mouse. GetDescriptors and GetImage
 * expose the edited copies and the icons shown in the grid.
 */
using Microsoft.VisualBasic.CompilerServices;
using PresenceCommon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PresenceClient
{
    [DesignerGenerated()]
    public partial class frmEditStates : Form
    {
        private PresenceStateDescriptor[] _details = new PresenceStateDescriptor[1];

        private PresenceClient _owner;
        /// <summary>
        /// Stays false while Load fills the grid, so CellValueChanged does not write those initial
        /// values back into the descriptors.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Row of the most recent mouse-down in the grid, or -1 before any; Reset reads it to know
        /// which row to restore.
        /// </summary>
        private int _cellRow;
        internal frmEditStates(PresenceClient presClient, PresenceStateDescriptor[] details)
        {
            Load += frmEditStates_Load;
            _details = new PresenceStateDescriptor[1];
            _loaded = false;
            _cellRow = -1;
            InitializeComponent();
            _owner = presClient;
            // The size works out to details.Length; each element is cloned so edits land on the
            // copies rather than on the caller's objects.
            _details = new PresenceStateDescriptor[details.Length - 1 + 1];
            var stopIndex = details.Length - 1;
            for (int i = 0; i <= stopIndex; i++)
                _details[i] = (PresenceStateDescriptor)details[i].Clone();
        }

        private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 2 is the icon column, the third column added to the grid.
            if (e.ColumnIndex == 2)
            {
                var dlgOpen = new OpenFileDialog();
                dlgOpen.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|Icon Files(*.ICO)|*.ICO|All files (*.*)|*.*";
                dlgOpen.FilterIndex = 1;
                DialogResult result = dlgOpen.ShowDialog(this);
                // The owner is notified after the picker returns, whatever the user chose.
                _owner.DialogClosed();
                if (result == DialogResult.OK)
                {
                    Icon newImage = null;
                    string filename = dlgOpen.FileName.ToLower();
                    try
                    {
                        // The name was lower-cased, so the .ico test ignores case; other files are
                        // loaded as a bitmap and converted to an icon through its handle.
                        if (filename.EndsWith(".ico"))
                            newImage = new Icon(dlgOpen.FileName);
                        else
                        {

                            var bitmap = new Bitmap(dlgOpen.FileName);
                            newImage = Icon.FromHandle(bitmap.GetHicon());
                        }

                        dgvDetails.Rows[e.RowIndex].Cells[2].Value = newImage;
                        // The chosen path is kept on the cell next to the image.
                        dgvDetails.Rows[e.RowIndex].Cells[2].Tag = dlgOpen.FileName;
                    }
                    catch (Exception ex)
                    {
                        // If the file cannot be loaded, a message naming it is shown and the cell
                        // keeps its previous image.
                        string message = Constants.Strings.Format(Constants.Strings.GetString("PresenceImageError"), dlgOpen.FileName);
                        MessageBox.Show(message, Constants.Strings.GetString("PresenceImgErrCaption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    dgvDetails.Refresh();
                }
            }
        }

        private void frmEditStates_Load(object sender, EventArgs e)
        {
            var stopIndex = _details.Length - 1;
            for (int i = 0; i <= stopIndex; i++)
            {
                // Rows are added in descriptor order, so row index equals descriptor index, which
                // the change and Reset handlers rely on.
                int row = dgvDetails.Rows.Add();

                DataGridViewRow r = dgvDetails.Rows[row];
                r.Cells[0].Value = _details[i].IsEnabled;
                r.Cells[1].Value = _owner.PresenceStateString(_details[i].State);
                // Only the user-defined states can be renamed.
                r.Cells[1].ReadOnly = _details[i].State < PresenceStates.UserDefined1 
                                    | _details[i].State > PresenceStates.UserDefined4;
                // Unavailable cannot be disabled.
                if (_details[i].State == PresenceStates.Unavailable)
                    r.Cells[0].ReadOnly = true;
                // The image list is indexed by the state's integer value.
                var image = _owner.StateImagesMedium.Images[(int)_details[i].State];
                r.Cells[2].Value = image;
                r.Cells[2].ContextMenuStrip = cmsIcons;
                r.Tag = _details[i];
            }
            _loaded = true;
        }

        public PresenceStateDescriptor[] GetDescriptors()
        {
            return _details;
        }

        public Icon GetImage(PresenceStates state)
        {
            Icon image = null;

            // Rows are looked up by the state's integer value, so this is correct only when row i
            // holds the state whose value is i.
            var row = dgvDetails.Rows[(int)state];
            if (row.Cells[2].Value is Icon)
                image = (Icon)row.Cells[2].Value;
            else
            {
                try
                {
                    // Cells still holding an image-list Image are copied to a bitmap and
                    // converted; on failure the error is logged and null is returned.
                    var bitmap = new Bitmap((Image)row.Cells[2].Value);
                    image = Icon.FromHandle(bitmap.GetHicon());
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Get icon from bitmap error: {0}", ex.Message);
                }
            }

            return image;
        }

        private void dgvDetails_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            _cellRow = e.RowIndex;
        }

        private void dgvDetails_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loaded)
            {
                // For example, unticking Enabled on row 3 sets _details[3].IsEnabled to false; any
                // change in column 2 marks the image as custom.
                if (e.ColumnIndex == 0)
                    _details[e.RowIndex].IsEnabled = Conversions.ToBoolean(dgvDetails.Rows[e.RowIndex].Cells[0].Value);
                else if (e.ColumnIndex == 1)
                    _details[e.RowIndex].Text = dgvDetails.Rows[e.RowIndex].Cells[1].Value.ToString();
                else if (e.ColumnIndex == 2)
                    _details[e.RowIndex].HasCustomImage = true;
            }
        }

        private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Right-clicking a cell to open the menu raises CellMouseDown first, which sets this
            // row.
            var row = _cellRow;
            if (row >= 0)
            {
                try
                {
                    Icon icon = _owner.GetDefaultIcon(_details[row].State);
                    if (icon != null)
                        dgvDetails.Rows[row].Cells[2].Value = icon;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Get default icon error: {0}", ex.Message);
                 }
                // Cleared after the icon is assigned, because that assignment triggers
                // CellValueChanged, which sets the flag to true; it is cleared even if the default
                // icon lookup failed.
                _details[row].HasCustomImage = false;
                dgvDetails.Refresh();
            }
        }
    }
}
