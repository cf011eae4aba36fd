/*
 * A preferences page for a custom function window. The user picks paged or all mode, chooses one
 * of four groups, renames it, and reorders, renames, deletes or inspects that group's functions.
 * Initialize reads the owner's CustomWindowSettings into _settings and makes a deep clone,
 * _newSettings; every edit goes to the clone, and the Settings getter returns it. A group name
 * typed in txtName is written back only when the group selection changes; lastGroupIndex remembers
 * the previous group, and UpdatePreferences forces that write-back. Load computes the layout, and
 * a one-shot timer refreshes the list the first time the page becomes visible.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Constants;
using CtiClientCommon;
using TorvoTix.Controls;
namespace TorvoTix.CtiClient
{
	public class FunctionWindowPrefs : UserControl, IPreferences
	{
		#region Internal variables
		/// <summary>
		/// Supplies the current settings through CurSettings and receives every logged error; each
		/// catch block dereferences it.
		/// </summary>
		internal ICtiClient m_owner;
		/// <summary>
		/// Cleared by the first VisibleChanged while Visible is true, so timer1 is started only
		/// once.
		/// </summary>
		internal bool firstShowing = true;
		/// <summary>
		/// Group whose name txtName currently shows; -1 means none yet, so the next selection
		/// change writes no name back.
		/// </summary>
		internal int lastGroupIndex = -1;
		internal string m_prefName = "CUSTOM_WINDOW";
		/// <summary>
		/// Working copy changed by all handlers; the Settings getter returns this object.
		/// </summary>
		internal CustomWindowSettings _newSettings = new CustomWindowSettings();
		/// <summary>
		/// Snapshot taken by Initialize or the Settings setter; UpdatePreferences replaces it with
		/// a clone of _newSettings.
		/// </summary>
		internal CustomWindowSettings _settings = new CustomWindowSettings();
		#endregion
		#region Controls
		private System.ComponentModel.IContainer components;
		private GroupBox gbMode;
		private RadioButton rbAll;
		private RadioButton rbPaged;
		private GroupBox gbRegister;
		private GroupBox gbEdit;
		private GroupBox gbSort;
		private GroupBox gbGroup;
		private ComboBox cboGroup;
		private TextBox txtName;
		/// <summary>
		/// Created here rather than in InitializeComponent; Load sets its columns and adds it to
		/// gbRegister.
		/// </summary>
		private TorvoTix.Controls.EditableListView lvKeys = new TorvoTix.Controls.EditableListView();
		private Label lblSort;
		private Button btnDown;
		private Button btnUp;
		private Label lblProperties;
		private Label lblDelete;
		private Label lblEdit;
		private Button btnProperties;
		private Button btnDelete;
		private Button btnEdit;
		private ImageList ilDummy;
		private Timer timer1;
		private ImageList imageList1;
		#endregion
        #region inner classes

		/// <summary>
		/// Combo entry holding a 1-based group number and the display text drawn by
		/// cboGroup_DrawItem.
		/// </summary>
		private class cboGroupItem
		{
			#region Members

			private int _index;
			private string _text;
			#endregion

			#region Properties
			
			public int Index
			{
				get { return _index;}
				set { _index = value;}
			}

			public string Text
			{
				get { return _text;}
				set { _text = value;}
			}
			#endregion

			#region C'tor

			public cboGroupItem(int index)
			{
				_index = index;
				_text = String.Empty;
			}
			#endregion

			#region methods

			/// <summary>
			/// Returns the number, not Text; the combo shows Text only because it is owner-drawn.
			/// </summary>
			public override string ToString()
			{
				try
				{
					return _index.ToString();
				}
				catch(Exception ex)
				{
					System.Console.WriteLine("cboGroupItem: " + ex.Message);
				}
				return String.Empty;
			}
			#endregion
		}
		#endregion
        #region Structs and enums

		/// <summary>
		/// Column positions in lvKeys; the code itself indexes columns with the literals 0 and 1.
		/// </summary>
		private enum LVCOLUMNS
		{
			KEY_TYPE	= 0,
			KEY_NAME	= 1
		}
		#endregion

		#region Properties
		
		#region IPreferences implementation

		/// <summary>
		/// Reads and writes Visible directly, so true means shown; setting true also reloads
		/// everything from the owner through Initialize.
		/// </summary>
		public bool Hidden { get{ return Visible;} set{ Visible = value; if (value){Initialize();}} }

		public ICtiClient Owner { get{ return m_owner;} set{ m_owner = value;} }
    	
		public string PreferenceName { get{ return m_prefName;} set { m_prefName = value;} }
		#endregion

		/// <summary>
		/// The setter stores the value, clones it into the working copy and refreshes only the
		/// paged radio buttons; the group combo and list are not rebuilt.
		/// </summary>
		public CustomWindowSettings Settings
		{
			get{ return _newSettings;}
			set
			{
				_settings = value;
				_newSettings = CloneSettings(value);
				LoadValues();
			}
		}
		#endregion

		public FunctionWindowPrefs()
		{
			InitializeComponent();
			rbAll.Checked = true;
		}

		#region IPreferences implementation
		
		/// <summary>
		/// Discards unsaved edits by reloading the working copy from the owner.
		/// </summary>
		public void CancelChanges()
		{
			try
			{
				Initialize();
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.CancelChanges: " + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds the four combo items from _settings.GroupNames, which needs at least four
		/// entries, labelled like "2 - Sales" for index 1 named Sales. Resetting lastGroupIndex
		/// first stops a stale name being written into the fresh clone. Selecting index 0 after
		/// Clear changes the selection, so SelectedIndexChanged also runs and sets lastGroupIndex
		/// to 0.
		/// </summary>
		public void Initialize()
		{	
			try
			{
				_settings = Owner.CurSettings.CustomWindowSettings;
				_newSettings = CloneSettings( _settings);
				lastGroupIndex = -1;
				cboGroup.Items.Clear();
				cboGroupItem item = null;
				for( int i = 1; i <= 4; i++)
				{
					item = new cboGroupItem( i);
					item.Text = i.ToString() + " - " + _settings.GroupNames[i-1];
					cboGroup.Items.Add( item);
				}
				cboGroup.SelectedIndex = 0;
				txtName.Text = (string)_newSettings.GroupNames[0];
				UpdateListView();			
				// Changing rbPaged raises rbAll_CheckedChanged, which copies the mode into
				// _newSettings.
				rbPaged.Checked =_settings.Paged;
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.Initialize: " + ex.Message);
			}
		}

		/// <summary>
		/// Calling the selection handler with an unchanged selection writes txtName into the
		/// current group's name, then reloads that same group. Only after that flush is the working
		/// copy committed. Returns true even when an error was logged.
		/// </summary>
		public bool UpdatePreferences()
		{
			try
			{
				cboGroup_SelectedIndexChanged( cboGroup, new EventArgs()); //force change of group name
				_settings = CloneSettings(_newSettings);
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.UpdatePreferences: " + ex.Message);
			}
			return true;
		}
		#endregion
		
		/// <summary>
		/// Removes the selected function from the working copy and the list, then selects the row
		/// that moved into its slot or, if the last row was deleted, the new last row. Example:
		/// with three rows, deleting index 2 leaves Count 2, which is not greater than 2, so index
		/// 1 is selected.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if( lvKeys.SelectedItems.Count == 1)
				{
					int index = lvKeys.SelectedIndices[0];
					_newSettings.RemoveFunction( (CustomFunction)(lvKeys.SelectedItems[0].Tag));
					lvKeys.Items.Remove(lvKeys.SelectedItems[0]);
					if( lvKeys.Items.Count > index)
					{
						lvKeys.Items[index].Selected = true;
					}
					else
					{
						if( lvKeys.Items.Count > 0)
						{
							lvKeys.Items[lvKeys.Items.Count-1].Selected = true;
						}
					}
					lvKeys.Select();
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.btnDelete_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Applies the same remove-then-insert to the settings and to the list so both keep one
		/// order. Example: with four rows, index 1 moves to 2 and stays selected; the last row does
		/// not move.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			try
			{
				if( lvKeys.SelectedItems.Count == 1)
				{
					int index = lvKeys.SelectedIndices[0];
					if( index < lvKeys.Items.Count-1)
					{
						ListViewItem item = lvKeys.SelectedItems[0];
						_newSettings.RemoveFunction( (CustomFunction)item.Tag);
						_newSettings.InsertFunction( index+1, (CustomFunction)item.Tag);
						lvKeys.Items.Remove(lvKeys.SelectedItems[0]);
						lvKeys.Items.Insert( index+1, item);
						lvKeys.SelectedItems.Clear();
						lvKeys.Items[index+1].Selected = true;
					}

					lvKeys.Select();
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.btnDown_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Starts in-place editing of the selected row; the edited text reaches the CustomFunction
		/// later through ListViewEditedEvent.
		/// </summary>
		private void btnEdit_Click(object sender, EventArgs e)
		{
			try
			{
				if( lvKeys.SelectedItems.Count == 1)
				{
					CustomFunction function = (CustomFunction)lvKeys.SelectedItems[0].Tag;
                    lvKeys.BeginEdit();
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.btnEdit_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Shows a modal box with the function's key name, type and function text; if the icon
		/// fails to load, that error is logged and the box still opens.
		/// </summary>
		private void btnProperties_Click(object sender, EventArgs e)
		{
			try
			{
				if( lvKeys.SelectedItems.Count == 1)
				{
					RpMsgBox msgBox = new RpMsgBox();
					msgBox.Text = btnProperties.Text;
					try
					{
						msgBox.Image = (Bitmap)imageList1.Images[0];
					}
					catch(Exception ex)
					{
						m_owner.Log("FunctionWindowPrefs.btnProperties_Click: " + ex.Message);
					}

					CustomFunction function = (CustomFunction)lvKeys.SelectedItems[0].Tag;
					StringBuilder sb = new StringBuilder();
					sb.Append( Strings.GetString("KEY_INFORMATION") + "\n");
					sb.Append( Strings.GetString("KEY_NAME" ) + " " + function.KeyText + "\n");
					sb.Append( Strings.GetString("KEY_TYPE" ) + " " + function.TypeName + "\n");
					sb.Append( Strings.GetString("FUNCTION") + " " + function.FunctionText);
					msgBox.Message = sb.ToString();
					msgBox.TopMost = true;
					msgBox.ShowDialog(this);
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.btnProperties_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Mirror of btnDown_Click: swaps the selection with the row above; a row at index 0 stays
		/// where it is.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			try
			{
				if( lvKeys.SelectedItems.Count == 1)
				{
					if( lvKeys.SelectedItems.Count == 1)
					{
						int index = lvKeys.SelectedIndices[0];
						if( index > 0)
						{
							ListViewItem item = lvKeys.SelectedItems[0];
							_newSettings.RemoveFunction( (CustomFunction)item.Tag);
							_newSettings.InsertFunction( index-1, (CustomFunction)item.Tag);
							lvKeys.Items.Remove(lvKeys.SelectedItems[0]);
							lvKeys.Items.Insert( index-1, item);
							lvKeys.SelectedItems.Clear();
							lvKeys.Items[index-1].Selected = true;
						}
					}
					lvKeys.Select();
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.btnUp_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Owner-draw handler; a negative index (no item) gets only background and focus rectangle.
		/// </summary>
		private void cboGroup_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			try
			{
				if (e.Index < 0)
				{
					e.DrawBackground();
					e.DrawFocusRectangle();
					return;
				}
				Brush br = Brushes.Black;
				cboGroupItem item = (cboGroupItem)cboGroup.Items[e.Index];
				StringFormat strFmt = StringFormat.GenericDefault;
				int itemHeight = cboGroup.ItemHeight;			
                e.DrawBackground();
                e.DrawFocusRectangle();
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					// White text on the highlight background drawn by DrawBackground for selected
					// items.
					br = Brushes.White;
				}
				// The x position is 2 pixels from the combo's left, not from e.Bounds.Left.
				e.Graphics.DrawString(item.Text, this.cboGroup.Font, br, 2, e.Bounds.Top+2, strFmt);
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.cboGroup_DrawItem: " + ex.Message);
			}
		}

		/// <summary>
		/// Widens the drop-down to the widest Text plus 2 pixels, adding the scroll bar width when
		/// there are more items than MaxDropDownItems; the width never shrinks.
		/// </summary>
		private void cboGroup_DropDown(object sender, System.EventArgs e)
		{
			try
			{
				ComboBox combo = (ComboBox)sender;
				int width = combo.DropDownWidth;
				Graphics g = combo.CreateGraphics();
				Font font = combo.Font;
				int vertScrollBarWidth =(combo.Items.Count > combo.MaxDropDownItems) 
					? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0;        
			
				int newWidth; 
				foreach (cboGroupItem item in combo.Items)
				{
					newWidth = (int) g.MeasureString(item.Text, font).Width + vertScrollBarWidth + 2;
					if (width < newWidth)
					{
						width = newWidth;
					}
				}
				combo.DropDownWidth = width;
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.cboGroup_DropDown: " + ex.Message);
			}
		}

		/// <summary>
		/// Saves txtName into the previously shown group first, then loads the newly selected one.
		/// Example: rename group 1 to VIP and pick group 3; item 0 becomes "1 - VIP", GroupNames[0]
		/// becomes VIP, and txtName shows GroupNames[2].
		/// </summary>
		private void cboGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if( lastGroupIndex >= 0)
				{
					((cboGroupItem)cboGroup.Items[lastGroupIndex]).Text = (lastGroupIndex+1).ToString() + " - " + txtName.Text;
					_newSettings.GroupNames[lastGroupIndex] = txtName.Text;
				}
				if( cboGroup.SelectedIndex >= 0)
				{
					lastGroupIndex = cboGroup.SelectedIndex;
					txtName.Text = (string)_newSettings.GroupNames[lastGroupIndex];
					UpdateListView();			
				}				
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.cboGroup_SelectedIndexChanged: " + ex.Message);
			}
		}

		/// <summary>
		/// Creates the two list columns and lays out every control from offset, the height of
		/// rbPaged. Rows start at 1.5 × offset, with gaps of offset or 2 × offset. Example: a
		/// height of 20 gives tops of 30 and gaps of 20 or 40.
		/// </summary>
		private void FunctionWindowPrefs_Load(object sender, EventArgs e)
		{
			try
			{
                //columnheader keytype
				ColumnHeader hdr = new ColumnHeader();
				hdr.Name = "columnHeader1";
				hdr.Text = Strings.GetString("KEY_TYPE");
				lvKeys.MaxLength = 12;
				lvKeys.Columns.Clear();
				lvKeys.Columns.Add( hdr);

                //columnheader keyname
				hdr = new ColumnHeader();
				hdr.Name = "columnHeader2";
				hdr.Text = Strings.GetString("KEY_NAME");
                               
				lvKeys.Columns.Add( hdr);
				lvKeys.ForeColor = Color.Blue;
				lvKeys.FullRowSelect = true;
				lvKeys.GridLines = true;
				lvKeys.MultiSelect = false;
				lvKeys.SmallImageList = ilDummy;
				lvKeys.Sorting = SortOrder.None;
				lvKeys.View = System.Windows.Forms.View.Details;
                lvKeys.Scrollable = true;
				gbRegister.Controls.Add( this.lvKeys);
				int offset = rbPaged.Height;
				double tempOffset = offset;
				tempOffset *= 1.5;
				rbPaged.Top = (int)tempOffset;
				rbPaged.Left = offset;
				rbAll.Top = rbPaged.Top;
				rbAll.Left = rbPaged.Right + (offset*2);
				gbMode.Height = rbPaged.Bottom + offset;
				gbGroup.Top = offset;

				cboGroup.Top = (int)tempOffset;
				cboGroup.Left = offset;
				// The combo is only two scroll bar widths wide, because it shows just a group
				// number and txtName sits beside it.
				cboGroup.Width = SystemInformation.VerticalScrollBarWidth * 2;
				txtName.Top = cboGroup.Top;
				txtName.Left = cboGroup.Right + (offset*2);
				txtName.Height = cboGroup.Height;
				gbGroup.Height = txtName.Bottom + offset;
				
				gbSort.Top = gbGroup.Bottom + offset;
                
                btnUp.Top = (int)tempOffset;
				btnUp.Left = offset;
				lblSort.Top = btnUp.Top;
				lblSort.Left = btnUp.Right + (offset*2);
				btnDown.Top = btnUp.Bottom + offset;
				btnDown.Left = btnUp.Left;
				gbSort.Height = btnDown.Bottom + offset;

				lblSort.Height = btnDown.Bottom - lblSort.Top;
				
				gbEdit.Top = gbSort.Bottom + offset;
				btnEdit.Top = (int)tempOffset;
				btnEdit.Left = offset;
				lblEdit.Top = btnEdit.Top;
				lblEdit.Left = btnEdit.Right + (offset*2);
				btnDelete.Top = btnEdit.Bottom + offset;
				btnDelete.Left = btnEdit.Left;
				lblDelete.Top = btnDelete.Top;
				lblDelete.Left = lblEdit.Left;
				btnProperties.Top = btnDelete.Bottom + offset;
				btnProperties.Left = btnDelete.Left;
				lblProperties.Top = btnProperties.Top;
				lblProperties.Left = lblDelete.Left;
				gbEdit.Height = btnProperties.Bottom + offset;
				
				// The three right-hand group boxes share the widest right edge plus offset, then
				// are right-aligned inside the control.
				int maxWidth = txtName.Right;
				if( lblEdit.Right > maxWidth) maxWidth = lblEdit.Right;
				if( lblDelete.Right > maxWidth) maxWidth = lblDelete.Right;
				if( lblProperties.Right > maxWidth) maxWidth = lblProperties.Right;
				
				maxWidth += offset;
                
				gbGroup.Width = maxWidth;
				gbSort.Width = maxWidth;
				lblSort.Width = gbSort.Width - ( lblSort.Left + offset);
				gbEdit.Width = maxWidth;
				// maxWidth is reused here as the shared left coordinate, not a width.
				maxWidth = Width - (gbGroup.Width + offset);
				gbGroup.Left = maxWidth;
				gbSort.Left = maxWidth;
				gbEdit.Left = maxWidth;
				lvKeys.Top = offset;
				lvKeys.Left = offset;
				lvKeys.Height = gbRegister.Height - (offset*2);
				lvKeys.Width = gbGroup.Left - (offset*2);
				
				// Key type gets 40% of the list width, and key name gets the rest less a 5%
				// margin. Example: width 500 gives 200 and 500 − (200 + 25) = 275.
				tempOffset = lvKeys.Width;

				offset = (int)(tempOffset*.05);

				tempOffset *=.4;
				lvKeys.Columns[0].Width = (int)tempOffset; // key type
				lvKeys.Columns[1].Width = (lvKeys.Width - (lvKeys.Columns[0].Width + offset)); // key name
				// resize dummy imagelist
				int height = lvKeys.Height / 17;
				ilDummy.ImageSize = new Size(1, height);
				// Edits in lvKeys are copied back to the functions through this handler.
				this.lvKeys.ListViewEdited += new EditableListView.ListViewEditedEvent(this.ListViewEditedEvent);
				
				// add images for helpMessage functionality
				imageList1.Images.Clear();
				// The embedded bitmap becomes image 0, which btnProperties_Click uses as the
				// message box icon.
				imageList1.Images.Add( new Bitmap( Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.CustomWindowBSSD48px.bmp")));
				
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs_Load: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Defers the first list refresh to timer1 instead of running it inside the visibility
		/// change.
		/// </summary>
		private void FunctionWindowPrefs_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				if( Visible)
				{
					if( firstShowing)
					{
						firstShowing = false;
						timer1.Start();
					}
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs_VisibleChanged: " + ex.Message);
			}
		}

        #region EditableListView delegate implementation
		
		/// <summary>
		/// Copies the trimmed column-1 text of every row, not only the edited one, into the KeyText
		/// of the function stored in its Tag.
		/// </summary>
		private void ListViewEditedEvent()
		{
			try
			{
				foreach( ListViewItem item in lvKeys.Items)
				{
					((CustomFunction)(item.Tag)).KeyText = item.SubItems[1].Text.Trim();
				}
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.ListViewEditedEvent: " + ex.Message);
			}
		}
		#endregion

		/// <summary>
		/// Subscribed only to rbPaged.CheckedChanged; unchecking rbPaged when rbAll is picked
		/// raises it too, so both choices are recorded.
		/// </summary>
		private void rbAll_CheckedChanged(object sender, EventArgs e) // radiobutton Pages/All
		{
			try
			{
                _newSettings.Paged = this.rbPaged.Checked;
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.rbAll_CheckedChanged: " + ex.Message);
			}
		}

		/// <summary>
		/// Stops first so the refresh runs once per start.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			try
			{
				timer1.Stop();
				UpdateListView();
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.timer1_Tick: " + ex.Message);
			}
		}

		/// <summary>
		/// Makes a deep copy by serializing to memory and deserializing, so the type must be
		/// serializable. Returns null after logging if that fails.
		/// </summary>
		private CustomWindowSettings CloneSettings( CustomWindowSettings original)
		{
			CustomWindowSettings clone = null;
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				MemoryStream ms = new MemoryStream();
				bf.Serialize( ms, original);
				ms.Position = 0;
				clone = (CustomWindowSettings)bf.Deserialize( ms);
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.CloneSettings: " + ex.Message);
			}
			return clone;
		}

		/// <summary>
		/// Only the mode radio buttons reflect the settings here; list and names are refreshed
		/// elsewhere.
		/// </summary>
		private void LoadValues()
		{
			try
			{
                rbPaged.Checked = _newSettings.Paged;
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.LoadValues: " + ex.Message);
			}
		}

		/// <summary>
		/// Lists the functions of group SelectedIndex + 1, because groups are 1-based while combo
		/// indices start at 0. Each row's Tag holds the CustomFunction itself, so the move, delete
		/// and edit handlers change that object directly. The first row is then selected when any
		/// exist.
		/// </summary>
		private void UpdateListView()
		{
			try
			{
				lvKeys.BeginUpdate();
				lvKeys.Items.Clear();
				ListViewItem user;
				foreach( CustomFunction function in _newSettings.GetFunctions(cboGroup.SelectedIndex + 1))
				{
					user = new ListViewItem();
					user.UseItemStyleForSubItems = true;
					user.Text = function.TypeName;
					user.SubItems.Add( new ListViewItem.ListViewSubItem(user, function.KeyText));
					user.Tag = function;
					lvKeys.Items.Add( user);
				}
				lvKeys.EndUpdate();
				if( lvKeys.Items.Count > 0)
				{
					lvKeys.Items[0].Selected = true;
					lvKeys.Select();
				}				
			}
			catch(Exception ex)
			{
				m_owner.Log("FunctionWindowPrefs.UpdateListView: " + ex.Message);
			}
		}

		#region designer generated
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionWindowPrefs));
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.rbPaged = new System.Windows.Forms.RadioButton();
            this.gbRegister = new System.Windows.Forms.GroupBox();
            this.gbEdit = new System.Windows.Forms.GroupBox();
            this.lblProperties = new System.Windows.Forms.Label();
            this.lblDelete = new System.Windows.Forms.Label();
            this.lblEdit = new System.Windows.Forms.Label();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.gbSort = new System.Windows.Forms.GroupBox();
            this.lblSort = new System.Windows.Forms.Label();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.gbGroup = new System.Windows.Forms.GroupBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cboGroup = new System.Windows.Forms.ComboBox();
            this.ilDummy = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.gbMode.SuspendLayout();
            this.gbRegister.SuspendLayout();
            this.gbEdit.SuspendLayout();
            this.gbSort.SuspendLayout();
            this.gbGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMode
            // 
            this.gbMode.Controls.Add(this.rbAll);
            this.gbMode.Controls.Add(this.rbPaged);
            resources.ApplyResources(this.gbMode, "gbMode");
            this.gbMode.Name = "gbMode";
            this.gbMode.TabStop = false;
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Checked = true;
            this.rbAll.Name = "rbAll";
            this.rbAll.TabStop = true;
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // rbPaged
            // 
            resources.ApplyResources(this.rbPaged, "rbPaged");
            this.rbPaged.Name = "rbPaged";
            this.rbPaged.TabStop = true;
            this.rbPaged.UseVisualStyleBackColor = true;
            this.rbPaged.CheckedChanged += new System.EventHandler(this.rbAll_CheckedChanged);
            // 
            // gbRegister
            // 
            this.gbRegister.Controls.Add(this.gbEdit);
            this.gbRegister.Controls.Add(this.gbSort);
            this.gbRegister.Controls.Add(this.gbGroup);
            resources.ApplyResources(this.gbRegister, "gbRegister");
            this.gbRegister.Name = "gbRegister";
            this.gbRegister.TabStop = false;
            // 
            // gbEdit
            // 
            this.gbEdit.Controls.Add(this.lblProperties);
            this.gbEdit.Controls.Add(this.lblDelete);
            this.gbEdit.Controls.Add(this.lblEdit);
            this.gbEdit.Controls.Add(this.btnProperties);
            this.gbEdit.Controls.Add(this.btnDelete);
            this.gbEdit.Controls.Add(this.btnEdit);
            resources.ApplyResources(this.gbEdit, "gbEdit");
            this.gbEdit.Name = "gbEdit";
            this.gbEdit.TabStop = false;
            // 
            // lblProperties
            // 
            resources.ApplyResources(this.lblProperties, "lblProperties");
            this.lblProperties.Name = "lblProperties";
            // 
            // lblDelete
            // 
            resources.ApplyResources(this.lblDelete, "lblDelete");
            this.lblDelete.Name = "lblDelete";
            // 
            // lblEdit
            // 
            resources.ApplyResources(this.lblEdit, "lblEdit");
            this.lblEdit.Name = "lblEdit";
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // gbSort
            // 
            this.gbSort.Controls.Add(this.lblSort);
            this.gbSort.Controls.Add(this.btnDown);
            this.gbSort.Controls.Add(this.btnUp);
            resources.ApplyResources(this.gbSort, "gbSort");
            this.gbSort.Name = "gbSort";
            this.gbSort.TabStop = false;
            // 
            // lblSort
            // 
            resources.ApplyResources(this.lblSort, "lblSort");
            this.lblSort.Name = "lblSort";
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // gbGroup
            // 
            this.gbGroup.Controls.Add(this.txtName);
            this.gbGroup.Controls.Add(this.cboGroup);
            resources.ApplyResources(this.gbGroup, "gbGroup");
            this.gbGroup.Name = "gbGroup";
            this.gbGroup.TabStop = false;
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // cboGroup
            // 
            this.cboGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroup.FormattingEnabled = true;
            resources.ApplyResources(this.cboGroup, "cboGroup");
            this.cboGroup.Name = "cboGroup";
            this.cboGroup.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboGroup_DrawItem);
            this.cboGroup.SelectedIndexChanged += new System.EventHandler(this.cboGroup_SelectedIndexChanged);
            this.cboGroup.DropDown += new System.EventHandler(this.cboGroup_DropDown);
            // 
            // ilDummy
            // 
            this.ilDummy.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilDummy, "ilDummy");
            this.ilDummy.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // FunctionWindowPrefs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbRegister);
            this.Controls.Add(this.gbMode);
            this.DoubleBuffered = true;
            this.Name = "FunctionWindowPrefs";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.FunctionWindowPrefs_Load);
            this.VisibleChanged += new System.EventHandler(this.FunctionWindowPrefs_VisibleChanged);
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.gbRegister.ResumeLayout(false);
            this.gbEdit.ResumeLayout(false);
            this.gbEdit.PerformLayout();
            this.gbSort.ResumeLayout(false);
            this.gbGroup.ResumeLayout(false);
            this.gbGroup.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
				
 	}
}
