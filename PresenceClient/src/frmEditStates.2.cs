/*
 * Lets the user edit a private copy of presence state descriptors in a grid with enabled,
 * state-text and icon columns. The constructor clones the caller's descriptors, and the Load
 * handler adds one row per descriptor before setting _loaded. Only after that do cell edits get
 * written back to the copy by row index, so row order must match array order. Clicking an icon
 * cell loads an image file, and the Reset menu restores the default icon for the row last pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace PresenceClient
{
	[DesignerGenerated()]
	public partial class frmEditStates : Form
	{
		private PresenceCommon.PresenceStateDescriptor[] _details;
		private PresenceClient _owner;
		private bool _loaded;
		private int _cellRow;
		
		internal frmEditStates(PresenceClient presClient, PresenceCommon.PresenceStateDescriptor[] details)
		{
			Load += frmEditStates_Load;
			
			_details = new PresenceCommon.PresenceStateDescriptor[1];
			_loaded = false;
			_cellRow = -1;
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			
			//Add any initialization after the InitializeComponent() call
			_owner = presClient;
			
			// Edits go to these clones, not to the caller's descriptor objects, until the caller
			// reads GetDescriptors.
			_details = new PresenceCommon.PresenceStateDescriptor[(details.Length - 1) + 1];
			int i = 0;
			int loopTo = details.Length - 1;
			for (i = 0; i <= loopTo; i++)
				_details[i] = (PresenceCommon.PresenceStateDescriptor) details[i].Clone();
		}
		
		private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == 2)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|Icon Files(*.ICO)|*.ICO|All files (*.*)|*.*";
				dlg.FilterIndex = 1;
				DialogResult res = dlg.ShowDialog(this);
				// The owner is told the dialog closed whether or not a file was chosen.
				_owner.DialogClosed();
				if (res == DialogResult.OK)
				{
					string s;
					Icon ic = null;
					s = dlg.FileName.ToLower();
					try
					{
						// Files ending in .ico load directly; any other file is read as a bitmap
						// and turned into an icon through its handle.
						if (s.EndsWith(".ico"))
							ic = new Icon(dlg.FileName);
						else
						{
							var bmp = new Bitmap(dlg.FileName);
							ic = Icon.FromHandle(bmp.GetHicon());
						}
						dgvDetails.Rows[e.RowIndex].Cells[2].Value = ic;
						// The Tag keeps the chosen path alongside the icon.
						dgvDetails.Rows[e.RowIndex].Cells[2].Tag = dlg.FileName;
					}
					catch (Exception ex)
					{
						// If the image fails to load, a message is shown and the cell keeps its
						// old image.
						string msg;
						msg = Constants.Strings.Format(Constants.Strings.GetString("PresenceImageError"), dlg.FileName);
						MessageBox.Show(msg, Constants.Strings.GetString("PresenceImgErrCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					dgvDetails.Refresh();
				}
			}
		}
		
		private void frmEditStates_Load(object sender, EventArgs e)
		{
			int i = 0;
			int row;
			DataGridViewRow r;
			Image pi;
			int loopTo = _details.Length - 1;
			for (i = 0; i <= loopTo; i++)
			{
				row = dgvDetails.Rows.Add();
				r = dgvDetails.Rows[row];
				r.Cells[0].Value = _details[i].IsEnabled;
				r.Cells[1].Value = _owner.PresenceStateString(_details[i].State);
				// State text is editable only for states from SCREEN_SAVER through CUSTOM_AVAIL
				// inclusive.
				r.Cells[1].ReadOnly = ((int) _details[i].State) < (int) PresenceCommon.PresenceStates.SCREEN_SAVER || ((int) _details[i].State) > (int) PresenceCommon.PresenceStates.CUSTOM_AVAIL;
				if (_details[i].State == PresenceCommon.PresenceStates.PRESENCE_OFFLINE)
					r.Cells[0].ReadOnly = true;
				// The image list is indexed by the numeric state value.
				pi = _owner.StateImagesMedium.Images[(int) _details[i].State];
				r.Cells[2].Value = pi;
				r.Cells[2].ContextMenuStrip = cmsIcons;
				r.Tag = _details[i];
			}
			// This is set last, so values written while filling the rows do not reach
			// CellValueChanged's write-back.
			_loaded = true;
		}
		
		public PresenceCommon.PresenceStateDescriptor[] GetDescriptors()
		{
			return _details;
		}
		
		public Icon GetImage(PresenceCommon.PresenceStates state)
		{
			Icon ic = null;
			DataGridViewRow r;
			// This assumes row n holds state n, which holds when descriptors are ordered by state
			// value.
			r = dgvDetails.Rows[(int) state];
			if (r.Cells[2].Value is Icon)
				ic = (Icon) r.Cells[2].Value;
			else
			{
				try
				{
					var bmp = new Bitmap((Image) r.Cells[2].Value);
					ic = Icon.FromHandle(bmp.GetHicon());
				}
				catch (Exception ex)
				{
					// On a conversion failure the error goes to the console and null is returned.
					Console.WriteLine("Get icon from bitmap error: {0}", ex.Message);
				}
			}
			return ic;
		}
		
		private void dgvDetails_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A press on a header gives -1, which makes Reset do nothing.
			_cellRow = e.RowIndex;
		}
		
		private void dgvDetails_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_loaded)
			{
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
			int r;
			Icon ic;
			r = _cellRow;
			if (r >= 0)
			{
				try
				{
					ic = _owner.GetDefaultIcon(_details[r].State);
					if (ic != null)
						dgvDetails.Rows[r].Cells[2].Value = ic;
				}
				catch (Exception ex)
				{
					 Console.WriteLine("Get default icon error: {0}", ex.Message);
				}
				// This must come after the cell is set, because that assignment fires
				// CellValueChanged, which sets the flag to true.
				_details[r].HasCustomImage = false;
				dgvDetails.Refresh();
			}
		}
	}
}
