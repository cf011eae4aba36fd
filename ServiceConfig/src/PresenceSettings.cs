/*
 * Shows each presence state descriptor except Unknown as a grid row with an enabled checkbox, a
 * display text and an icon, and lets the user edit them. Initialize stores clones of the caller's
 * descriptors, and the Load handler builds one row per descriptor, putting that same object in the
 * row's Tag so grid edits reach it through CellValueChanged and GetDescriptors. Clicking an icon
 * cell loads a replacement from a file and keeps the file path in the cell's Tag; the Reset menu
 * item restores the owner's default icon for the row last pressed. GetStateIcon and
 * GetStateIconSource read the icon and path back for a given state.
 */
namespace ServiceConfig
{
    using Constants;
    using PresenceCommon;
    using TorvoTix.UdpEvent;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PresenceSettings : UserControl
    {
        /// <summary>
        /// Starts empty, so if Load runs before Initialize the grid gets no rows.
        /// </summary>
        private PresenceStateDescriptor[] _details = new PresenceStateDescriptor[0];
        /// <summary>
        /// Row index of the last mouse press on a cell, which the Reset menu item acts on; -1 until
        /// a cell is pressed.
        /// </summary>
        private int _cellRow = -1;
        private global::PresenceClient.PresenceClient _owner;
        /// <summary>
        /// Becomes true after the first Load; until then CellValueChanged ignores changes, and
        /// Initialize only rebuilds rows once it is true.
        /// </summary>
        private bool _loaded;
        private DataGridViewImageColumn colImage;
        private DataGridViewCheckBoxColumn colEnabled;
        private DataGridViewTextBoxColumn colDesc;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        internal DataGridView dgvDetails;
        private IContainer components;
        internal ContextMenuStrip cmsIcons;
        internal ToolStripMenuItem ResetToolStripMenuItem;

        public PresenceSettings()
        {
            this.InitializeComponent();
            this.dgvDetails.CellContentClick += new DataGridViewCellEventHandler(this.dgvDetails_CellContentClick);
            this.dgvDetails.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvDetails_CellMouseDown);
            this.dgvDetails.CellValueChanged += new DataGridViewCellEventHandler(this.dgvDetails_CellValueChanged);
            this.ImageOnly = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The row's descriptor is its Tag, since rows need not follow _details (Unknown states get
        /// no row, and the grid can be sorted). If loading the file fails, the message is shown and
        /// the cell keeps its previous image.
        /// </summary>
        private void dgvDetails_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 2 is the image column; columns 0 and 1 are the enabled checkbox and the text.
            if (e.ColumnIndex == 2)
            {
                OpenFileDialog dialog = new OpenFileDialog {
                    Filter = "Image Files(Icon Files(*.ICO)|*.ICO|*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*",
                    FilterIndex = 1
                };
                if (dialog.ShowDialog(base.ParentForm) == DialogResult.OK)
                {
                    Icon icon = null;
                    // Lowercased only for the extension test; the file itself is opened with the
                    // original name.
                    string fileName = dialog.FileName.ToLower();
                    try
                    {
                        // .ico files load directly, and any other image is turned into an icon
                        // through the bitmap's HICON.
                        if (fileName.EndsWith(".ico"))
                        {
                            icon = new Icon(dialog.FileName);
                        }
                        else
                        {
                            Bitmap image = new Bitmap(dialog.FileName);
                            icon = Icon.FromHandle(image.GetHicon());
                        }
                        if (icon != null)
                        {
                            this.dgvDetails.Rows[e.RowIndex].Cells[2].Value = icon;
                            // Value is set before Tag, so the CellValueChanged raised by the line
                            // above still sees the old Tag; the descriptor's HasCustomImage is
                            // therefore set explicitly on the next line.
                            this.dgvDetails.Rows[e.RowIndex].Cells[2].Tag = dialog.FileName;
                            ((PresenceStateDescriptor) this.dgvDetails.Rows[e.RowIndex].Tag).HasCustomImage = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogUtil.Log("Load Presence Icon Error: {0}", new object[] { exception.Message });
                        string text = Strings.Format(Strings.GetString("PresenceImageError"), new object[] { dialog.FileName });
                        MessageBox.Show(text, Strings.GetString("PresenceImgErrCaption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    this.dgvDetails.Refresh();
                }
            }
        }

        /// <summary>
        /// Remembers the row under the pointer so the context menu's Reset knows which row to
        /// reset; header presses give -1, which Reset ignores.
        /// </summary>
        private void dgvDetails_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            this._cellRow = e.RowIndex;
        }

        private void dgvDetails_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Load sets Tag only after filling a row's cells, so changes raised while rows are
            // being filled find no descriptor and are skipped.
            PresenceStateDescriptor descriptor = this._loaded ? this.dgvDetails.Rows[e.RowIndex].Tag as PresenceStateDescriptor : null;
            if (descriptor != null)
            {
                if (e.ColumnIndex == 0)
                {
                    descriptor.IsEnabled = Convert.ToBoolean(this.dgvDetails.Rows[e.RowIndex].Cells[0].Value);
                }
                else if (e.ColumnIndex == 1)
                {
                    descriptor.Text = this.dgvDetails.Rows[e.RowIndex].Cells[1].Value.ToString();
                }
                else if (e.ColumnIndex == 2)
                {
                    // A cell Tag holds a file path only after a file was picked, so a null Tag
                    // means the image is not custom.
                    descriptor.HasCustomImage = this.dgvDetails.Rows[e.RowIndex].Cells[2].Tag != null;
                }
            }
        }

        /// <summary>
        /// Writes each row's text back into its Tag descriptor before returning _details; the tags
        /// are the elements of _details, so the returned array carries every grid edit, while
        /// Unknown descriptors, which have no row, come back unchanged. The comparison is
        /// case-sensitive, so a case-only edit is still written back.
        /// </summary>
        internal PresenceStateDescriptor[] GetDescriptors()
        {
            foreach (DataGridViewRow row in this.dgvDetails.Rows)
            {
                if (row.Tag is PresenceStateDescriptor)
                {
                    PresenceStateDescriptor tag = row.Tag as PresenceStateDescriptor;
                    string str = row.Cells[1].Value.ToString();
                    if (string.Compare(str, tag.Text, false) != 0)
                    {
                        tag.Text = str;
                    }
                }
            }
            return this._details;
        }

        /// <summary>
        /// Uses the first row whose descriptor has the given state. An Icon value is returned as
        /// is; any other image is converted through a bitmap, and a failed conversion or a missing
        /// row gives null.
        /// </summary>
        internal Icon GetStateIcon(PresenceStates state)
        {
            Icon thisIcon = null;
            for (int i = 0; i < this.dgvDetails.Rows.Count; i++)
            {
                if ((this.dgvDetails.Rows[i].Tag is PresenceStateDescriptor) && (((PresenceStateDescriptor) this.dgvDetails.Rows[i].Tag).State == state))
                {
                    if (this.dgvDetails.Rows[i].Cells[2].Value is Icon)
                    {
                        thisIcon = this.dgvDetails.Rows[i].Cells[2].Value as Icon;
                        break;
                    }
                    try
                    {
                        Bitmap bitmap = new Bitmap(this.dgvDetails.Rows[i].Cells[2].Value as Image);
                        thisIcon = Icon.FromHandle(bitmap.GetHicon());
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
            }
            return thisIcon;
        }

        /// <summary>
        /// Returns the file path stored by CellContentClick, or null when the row shows its loaded
        /// or reset image or no row has that state.
        /// </summary>
        internal string GetStateIconSource(PresenceStates state)
        {
            string tag = null;
            for (int i = 0; i < this.dgvDetails.Rows.Count; i++)
            {
                if ((this.dgvDetails.Rows[i].Tag is PresenceStateDescriptor) && (((PresenceStateDescriptor) this.dgvDetails.Rows[i].Tag).State == state))
                {
                    DataGridViewRow row = this.dgvDetails.Rows[i];
                    tag = row.Cells[2].Tag as string;
                    break;
                }
            }
            return tag;
        }

        /// <summary>
        /// A null array keeps the current descriptors and only logs. Otherwise each descriptor's
        /// Clone is stored, and if the control has already loaded, the Load handler is run again to
        /// rebuild the rows.
        /// </summary>
        internal void Initialize(global::PresenceClient.PresenceClient owner, PresenceStateDescriptor[] details)
        {
            this._owner = owner;
            if (details != null)
            {
                this._details = new PresenceStateDescriptor[details.Length];
                for (int i = 0; i < details.Length; i++)
                {
                    this._details[i] = details[i].Clone() as PresenceStateDescriptor;
                }
                if (this._loaded)
                {
                    LogUtil.Log("PresenceSettings.Initialize:  call control load event again");
                    this.PresenceStates_Load(this, new EventArgs());
                }
                else
                {
                    LogUtil.Log("PresenceSettings.Initialize:  Control load event not yet called");
                }
            }
            else
            {
                LogUtil.Log("Presence State Descriptors not found");
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(PresenceSettings));
            this.dgvDetails = new DataGridView();
            this.cmsIcons = new ContextMenuStrip(this.components);
            this.ResetToolStripMenuItem = new ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.colEnabled = new DataGridViewCheckBoxColumn();
            this.colDesc = new DataGridViewTextBoxColumn();
            this.colImage = new DataGridViewImageColumn();
            ((ISupportInitialize) this.dgvDetails).BeginInit();
            this.cmsIcons.SuspendLayout();
            base.SuspendLayout();
            this.dgvDetails.AllowUserToAddRows = false;
            this.dgvDetails.AllowUserToDeleteRows = false;
            this.dgvDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDetails.Columns.AddRange(new DataGridViewColumn[] { this.colEnabled, this.colDesc, this.colImage });
            manager.ApplyResources(this.dgvDetails, "dgvDetails");
            this.dgvDetails.Name = "dgvDetails";
            this.dgvDetails.RowHeadersVisible = false;
            this.dgvDetails.RowTemplate.Height = 0x20;
            this.dgvDetails.RowTemplate.Resizable = DataGridViewTriState.False;
            this.cmsIcons.Items.AddRange(new ToolStripItem[] { this.ResetToolStripMenuItem });
            this.cmsIcons.Name = "cmsIcons";
            manager.ApplyResources(this.cmsIcons, "cmsIcons");
            this.ResetToolStripMenuItem.Name = "ResetToolStripMenuItem";
            manager.ApplyResources(this.ResetToolStripMenuItem, "ResetToolStripMenuItem");
            this.ResetToolStripMenuItem.Click += new EventHandler(this.ResetToolStripMenuItem_Click);
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            manager.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.colEnabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            manager.ApplyResources(this.colEnabled, "colEnabled");
            this.colEnabled.Name = "colEnabled";
            this.colDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            manager.ApplyResources(this.colDesc, "colDesc");
            this.colDesc.MaxInputLength = 0x20;
            this.colDesc.Name = "colDesc";
            this.colImage.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            manager.ApplyResources(this.colImage, "colImage");
            this.colImage.Name = "colImage";
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.dgvDetails);
            base.Name = "PresenceSettings";
            base.Load += new EventHandler(this.PresenceStates_Load);
            ((ISupportInitialize) this.dgvDetails).EndInit();
            this.cmsIcons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        internal global::PresenceClient.PresenceClient PresenceClient
        {
            get
            {
                return this._owner;
            }
            set
            {
                this._owner = value;
            }
        }

        internal bool ImageOnly { get; set; }

        /// <summary>
        /// Clears and rebuilds all rows from _details. Any exception is logged and stops the loop,
        /// keeping the rows added so far, and _loaded is set true either way.
        /// </summary>
        private void PresenceStates_Load(object sender, EventArgs e)
        {
            try
            {
                LogUtil.Log("PresenceSettings_Load");
                this.dgvDetails.Rows.Clear();
                for (int i = 0; i < this._details.Length; i++)
                {
                    if (this._details[i].State != PresenceStates.Unknown)
                    {
                        // The enabled checkbox is locked whenever ImageOnly is true, so only the
                        // icon stays editable.
                        int index = this.dgvDetails.Rows.Add();
                        DataGridViewRow row = this.dgvDetails.Rows[index];
                        row.Cells[0].Value = this._details[i].IsEnabled;
                        row.Cells[0].ReadOnly = this.ImageOnly;
                        row.Cells[1].Value = this._owner.PresenceStateString(this._details[i].State);
                        // Text can be edited only for states strictly between Unavailable and
                        // Unknown (the user-defined ones), so this depends on the enum's numeric order.
                        row.Cells[1].ReadOnly = this.ImageOnly || ((this._details[i].State <= PresenceStates.Unavailable) || (this._details[i].State >= PresenceStates.Unknown));
                        if (this._details[i].State == PresenceStates.Unknown)
                        {
                            row.Cells[0].ReadOnly = true;
                        }
                        // The image list is indexed by the state's numeric value, so it needs at
                        // least as many images as the highest shown state value plus one.
                        Image thisImage = this._owner.StateImagesMedium.Images[Convert.ToInt32(this._details[i].State)];
                        row.Cells[2].Value = thisImage;
                        row.Cells[2].ContextMenuStrip = this.cmsIcons;
                        row.Tag = this._details[i];
                    }
                }
            }
            catch (Exception exception)
            {
                LogUtil.Log("PresenceSettings_Load Error: {0}", new object[] { exception.Message });
            }
            this._loaded = true;
        }

        /// <summary>
        /// A missing default icon or an exception leaves the current image in place, but the custom
        /// flag and the stored file path are still cleared, so GetStateIconSource then returns null
        /// for that row.
        /// </summary>
        private void ResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._cellRow >= 0)
            {
                try
                {
                    Icon defaultIcon = this._owner.GetDefaultIcon(((PresenceStateDescriptor) this.dgvDetails.Rows[this._cellRow].Tag).State);
                    if (defaultIcon != null)
                    {
                        this.dgvDetails.Rows[this._cellRow].Cells[2].Value = defaultIcon;
                    }
                }
                catch
                {
                }
                ((PresenceStateDescriptor) this.dgvDetails.Rows[this._cellRow].Tag).HasCustomImage = false;
                this.dgvDetails.Rows[this._cellRow].Cells[2].Tag = null;
                this.dgvDetails.Refresh();
            }
        }
    }
}
