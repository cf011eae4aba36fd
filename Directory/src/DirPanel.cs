/*
 * Shows the contacts of a ContactDirectory in a virtual-mode DataGridView, with type-ahead name
 * search, column-header sorting, add/edit/delete dialogs and saved column layout. The constructor
 * picks one of four column sets from the internal, InUc and Japan flags and builds one grid column
 * per entry. Initialize must run after settings are loaded and CurrentDirectory is set, because it
 * applies the stored order, widths and visibility before calling LoadList. LoadList and
 * PerformSearch fill m_curList, SortGrid turns it into ordered rows tagged with each contact's
 * UniqueID, and grdDir_CellValueNeeded reads that tag to supply each cell's text or image when it
 * is drawn. DirectoryListener events update m_contacts and reload the view, and most of them are
 * marshalled to the UI thread first.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Win32;
using TorvoTix.Directory;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Management;

using CtiClientCommon;
using PresenceCommon;
using TorvoTix.UdpEvent;
using ElriNia;
namespace Directory
{
    /// <summary>
    /// Panel that lists, searches and maintains directory contacts.
    /// </summary>
    public class DirPanel : UserControl
    {
        #region Private Data
        /// <summary>
        /// Element name that the XML SaveSettings writes and the XML LoadSettings matches to find
        /// this panel's settings; ToolName also returns it.
        /// </summary>
        public const string NAME = "DirectoryList";

        /// <summary>
        /// Upper bound on how many widths SetColumnWidths applies. The largest column set here has
        /// 15 entries, so preferredSizes.Length is the limit that takes effect.
        /// </summary>
        private const int NUM_COLUMNS = 21;
        /// <summary>
        /// Only written to the log by SetDefaultWidths; the field firstCol is the offset the other
        /// methods use.
        /// </summary>
        private const int FIRST_COL = 0;

        /// <summary>
        /// Indexes into imgBlf in the order LoadImages fills it. Index 5, the static ring image,
        /// has no constant. StateToImage returns these values and BLF cells cache them in their
        /// cell Tag.
        /// </summary>
        public const int IMG_IDLE = 0;
        public const int IMG_BUSY = 1;
        public const int IMG_RING = 2;
        internal const int IMG_DND = 3;
        internal const int IMG_FWD = 4;
        public const int IMG_INBOUND = 6;
        public const int IMG_OUTBOUND = 7;

        /// <summary>
        /// Column identities read from XML Column elements, in file order. Initialize compares its
        /// count with columnOrder.Length to decide whether the stored order is complete, then
        /// clears it.
        /// </summary>
        private List<DirColumns> m_colOrder = new List<DirColumns>();

        /// <summary>
        /// Widths indexed by grid column index, which equals the position in currentColumns because
        /// the constructor adds the columns in that order. They are not indexed by display
        /// position.
        /// </summary>
        int[] preferredSizes;
        /// <summary>
        /// Indexed by display slot: columnOrder[d] is the column shown at position d.
        /// SetColumnOrder applies it to the grid and the registry SaveSettings rebuilds it from
        /// each column's DisplayIndex.
        /// </summary>
        DirColumns[] columnOrder;
        /// <summary>
        /// The column set chosen in the constructor. Grid column i carries currentColumns[i] as its
        /// Tag, and UpdateVisibility and the XML LoadSettings search this array to map a column
        /// identity back to its index.
        /// </summary>
        DirColumns[] currentColumns;
        /// <summary>
        /// Indexed like preferredSizes, by grid column index.
        /// </summary>
        bool[] colVisibility;    // TRUE = VISIBLE
        /// <summary>
        /// Widths set in the constructor and kept unchanged, so SetColumnDefaults and
        /// SetDefaultWidths can restore them.
        /// </summary>
        int[] defaultWidths;
        /// <summary>
        /// Grid column index, not display position, that SortGrid orders by. The constructor starts
        /// it at the Name column.
        /// </summary>
        int sortCol;
        bool ascending = true;
        /// <summary>
        /// Persisted by both settings formats; the double-click handler shown here does not read
        /// it.
        /// </summary>
        bool dialOnDblClick = true;
        string m_name = "Directory";
        string altHead = string.Empty;
        /// <summary>
        /// Localized header texts indexed by the integer value of DirColumns, so this collection's
        /// order must follow the enum's numbering.
        /// </summary>
        StringCollection colNames;

        ContactDirectory m_dir;
        /// <summary>
        /// Full contact set from the directory, hidden entries included. Searches, deletes and
        /// listener updates work on this list.
        /// </summary>
        ContactList m_contacts;
        /// <summary>
        /// Non-null while a search is active. An empty search after a search clears it and restores
        /// the full list.
        /// </summary>
        ContactList m_searchResults;
        /// <summary>
        /// The entries currently shown. CellValueNeeded ignores rows at or beyond its count and
        /// finds entries here by UniqueID.
        /// </summary>
        ContactList m_curList;
        OrgList m_orgs;
        DirectoryListener m_listener;

        internal ICtiClient m_client;

        public EntryChangedEvent addHandler;
        public EntryChangedEvent removeHandler;
        public EntryChangedEvent changeHandler;
        public OrganizationChangedEvent orgAddHandler;
        public OrganizationChangedEvent orgRemoveHandler;
        public OrganizationChangedEvent orgChangeHandler;
        public EntriesMergedEvent mergeHandler;

        /// <summary>
        /// Chooses the Personal or Contacts registry key and display name when m_internal is false.
        /// </summary>
        bool m_personal = false;
        /// <summary>
        /// True for the company directory: it picks the Company or InUc column set, adds BLF and
        /// presence behaviour, and maps organization events to Department rather than Company.
        /// </summary>
        bool m_internal = true;
        bool m_InUc = false;
        /// <summary>
        /// When false, LoadList leaves hidden entries out of m_curList and SortGrid makes rows of
        /// hidden entries invisible.
        /// </summary>
        bool m_showHidden = false;

        /// <summary>
        /// Action names that both settings formats store and restore; the panel itself only holds
        /// them.
        /// </summary>
        StringCollection m_visActions = new StringCollection();

        /// <summary>
        /// Presence lookup result written by CellValueNeeded and by CellMouseEnter.
        /// </summary>
        PresenceCommon.PresenceContactItem pci;
        /// <summary>
        /// Presence items keyed by contact UniqueID, supplied through PresenceContactItems.
        /// </summary>
        Hashtable m_PresenceContactItems;
        /// <summary>
        /// Small presence state images, refreshed from the presence client whenever a presence cell
        /// is drawn and a client is present.
        /// </summary>
        ImageList m_presenceImages;

        /// <summary>
        /// Cell of the last click on an alternate-numbers cell, kept so menu_Click knows which row
        /// and cell to update after the popup closes.
        /// </summary>
        int cbRow;
        int cbCol;

        /// <summary>
        /// Chooses the Japanese contact column order and the Japanese dialog layout in NewEntry.
        /// </summary>
        internal bool m_IsJapan = false;

        /// <summary>
        /// Arrow images drawn in the call tooltip for inbound and outbound calls, loaded by
        /// LoadImages.
        /// </summary>
        internal System.Drawing.Bitmap m_inIcon = null;
        internal System.Drawing.Bitmap m_outIcon = null;

        /// <summary>
        /// Internal column set. PresenceState and Blf come first, so they become grid columns 0 and
        /// 1, which HideBlf and the tooltip mouse handlers address by index.
        /// </summary>
        public static DirColumns[] CompanyColumns = new DirColumns[] { DirColumns.PresenceState, DirColumns.Blf, DirColumns.Name, DirColumns.ExtensionName, DirColumns.PrimaryNumber, DirColumns.EMail, DirColumns.Location, DirColumns.Title, DirColumns.SupervisorName, DirColumns.SupervisorNumber, DirColumns.AssistantName, DirColumns.AssistantNumber, DirColumns.AlternateNumbers, DirColumns.Department, DirColumns.Notes };
        /// <summary>
        /// InUc internal set, which also starts with PresenceState and Blf. It shows address fields
        /// instead of location and supervisor or assistant fields.
        /// </summary>
        public static DirColumns[] InUcColumns = new DirColumns[] { DirColumns.PresenceState, DirColumns.Blf, DirColumns.Name, DirColumns.ExtensionName, DirColumns.PrimaryNumber, DirColumns.EMail, DirColumns.Department, DirColumns.City, DirColumns.State, DirColumns.PostalCode, DirColumns.Country, DirColumns.AlternateNumbers, DirColumns.Notes };
        /// <summary>
        /// External contact columns, 12 entries, the same count as the Japanese set.
        /// </summary>
        public static DirColumns[] ContactColumns = new DirColumns[] { DirColumns.Name, DirColumns.PrimaryNumber, DirColumns.EMail, DirColumns.CompanyName, DirColumns.Title, DirColumns.Address, DirColumns.City, DirColumns.State, DirColumns.PostalCode, DirColumns.Country, DirColumns.AlternateNumbers, DirColumns.Notes };
        /// <summary>
        /// The same 12 columns with the address in Japanese order: postal code, state, city, then
        /// street.
        /// </summary>
        public static DirColumns[] ContactColumnsJP = new DirColumns[] { DirColumns.Name, DirColumns.PrimaryNumber, DirColumns.EMail, DirColumns.CompanyName, DirColumns.Title, DirColumns.PostalCode, DirColumns.State, DirColumns.City, DirColumns.Address, DirColumns.Country, DirColumns.AlternateNumbers, DirColumns.Notes };

        #region Display Directory List
        private Panel pnlSearch;
        private Label lblSearch;
        private TextBox txtSearch;
        private Label lblDir;
        private DataGridView grdDir;
        private ImageList imgBlf;

        /// <summary>
        /// Row from the last mouse-down or selection change; -1 means none. CurrentEntry prefers it
        /// over SelectedRows.
        /// </summary>
        private int curRow = -1;
        /// <summary>
        /// BLF image index found by the last CurrentEntry read, which CurrentImage returns.
        /// </summary>
        private int curImg = 0;
        /// <summary>
        /// Offset between settings indexes and grid column indexes. Nothing in this class assigns
        /// it, so it stays 0.
        /// </summary>
        private int firstCol = 0;
        /// <summary>
        /// Popup listing an entry's alternate numbers, filled by grdDir_CellClick.
        /// </summary>
        ContextMenuStrip cmAlt;

        #endregion // Display

        #endregion // Private Data

        private IContainer components;
        private ToolTip toolTipPresence;
        /// <summary>
        /// 1x1 placeholder shown in presence cells that have no known state.
        /// </summary>
        private Bitmap NullImage = new Bitmap(1, 1);

        /// <summary>
        /// Parameterless form: an external, non-personal contact list with the standard column
        /// order and no InUc columns.
        /// </summary>
        public DirPanel()
            : this(false, false, false, false)
        {
        }
        #region Public Constructor

        /// <summary>
        /// Builds the grid columns for the chosen column set and wires the grid and search box
        /// events. Settings, images and data are applied later by Initialize.
        /// </summary>
        public DirPanel(bool isInternal, bool isPersonal, bool isJapan, bool isInUc)
        {
            InitializeComponent();

            // Replaces the designer's DarkGray header color.
            lblDir.BackColor = System.Drawing.Color.LightSeaGreen;

            m_visActions = new StringCollection();
            // Both external column sets have the same length, so this count holds for either of
            // them. The internal branch below replaces it.
            int colCnt = ContactColumns.Length;
            m_IsJapan = isJapan;
            m_InUc = isInUc;
            // Picks the external column order first. An internal panel replaces it below, so the
            // Japanese order only applies to contact lists.
            if (isJapan)
            {
                currentColumns = ContactColumnsJP;
            }
            else
            {
                currentColumns = ContactColumns;
            }
            if (isPersonal)
            {
                m_name = Constants.Strings.GetString("Personal");
            }
            else
            {
                m_name = Constants.Strings.GetString("Contacts");
            }
            m_internal = isInternal;
            m_personal = isPersonal;

            // An internal panel uses the Directory name whatever isPersonal says, and its column
            // set depends only on isInUc.
            if (isInternal)
            {
                if (isInUc)
                {
                    colCnt = InUcColumns.Length;
                    currentColumns = InUcColumns;
                }
                else
                {
                    colCnt = CompanyColumns.Length;
                    currentColumns = CompanyColumns;
                }
                m_name = Constants.Strings.GetString("Directory");
            }


            // Filled in enum order because headers are looked up as colNames[(int)column]. The
            // trailing numbers are those enum values.
            colNames = new StringCollection();
            colNames.Add(GetString("Name"));                        // 0
            colNames.Add(GetString("Number"));                      // 1
            colNames.Add(GetString("EMail"));                       // 2
            colNames.Add(GetString("Title"));                       // 3
            colNames.Add(GetString("ContactLoc"));                  // 4
            // The Alternates header text is also stored on its own in altHead.
            altHead = GetString("Alternates");
            colNames.Add(altHead);                                  // 5
            colNames.Add(GetString("Department"));                 // 6
            colNames.Add(GetString("SupervisorName"));              // 7
            colNames.Add(GetString("SupervisorNumber"));            // 8
            colNames.Add(GetString("AsstName"));                    // 9
            colNames.Add(GetString("AsstNumber"));                  // 10
            colNames.Add(GetString("Company"));                     // 11
            colNames.Add(GetString("Street"));                      // 12
            colNames.Add(GetString("City"));                        // 13
            colNames.Add(GetString("State"));                       // 14
            colNames.Add(GetString("PostalCode"));                  // 15
            colNames.Add(GetString("Country"));                     // 16
            colNames.Add(GetString("Notes"));                       // 17
            colNames.Add(GetString("BLF"));                         // 18
            colNames.Add(GetString("PresenceState"));               // 19
            colNames.Add(GetString("ExtensionName"));               // 20

            m_dir = null;
            // All four per-column arrays get the column set's length, so settings read later can
            // only fill this many slots.
            columnOrder = new DirColumns[colCnt];
            preferredSizes = new int[colCnt];
            LogUtil.Log("DirPanel: colCnt = {0}", colCnt);
            defaultWidths = new int[colCnt];
            colVisibility = new bool[colCnt];
            for (int i = 0; i < colCnt; i++)
            {
                colVisibility[i] = true;
            }
            // The default display order is the column set's own order.
            for (int i = 0; i < colCnt; i++)
            {
                columnOrder[i] = currentColumns[i];
            }


            // Each column gets a fixed default width by type. For example, in the Company set,
            // PresenceState gets 36, Blf 32, Name and EMail 160, the supervisor, assistant and
            // extension-name columns 120, and the rest 80.
            for (int i = 0; i < preferredSizes.Length; i++)
            {
                short width;

                // Get the directory entry field
                DirColumns de = currentColumns[i];

                switch (de)
                {
                    case DirColumns.PresenceState:
                        width = 36;
                        break;
                    case DirColumns.Blf:
                        width = 32;
                        break;
                    case DirColumns.Name:
                    case DirColumns.EMail:
                        width = 160;
                        break;
                    case DirColumns.SupervisorName:
                    case DirColumns.SupervisorNumber:
                    case DirColumns.AssistantName:
                    case DirColumns.AssistantNumber:
                    case DirColumns.ExtensionName:
                        width = 120;
                        break;
                    default:
                        width = 80;
                        break;
                }
                preferredSizes[i] = width;
                defaultWidths[i] = width;
                // Column Setup
                DataGridViewColumn col;

                // Presence and BLF columns show images and have no header text. A WinForms image
                // column defaults to NotSortable, so header clicks on them do not sort.
                if ((de == DirColumns.Blf) || (de == DirColumns.PresenceState))
                {
                    col = new DataGridViewImageColumn();
                    col.HeaderText = string.Empty;
                }
                else
                {
                    col = new DataGridViewTextBoxColumn();
                    // Header from the enum value. For example, DirColumns.Title reads colNames[3],
                    // the Title string.
                    col.HeaderText = colNames[(int)de];
                }
                // The DirColumns value in Tag is how every other method identifies a column,
                // whatever its display position.
                col.Tag = de;
                // Sorting
                if (de == DirColumns.Name)
                {
                    // Starts sorting on the Name column's grid index. Every column set here
                    // contains Name.
                    sortCol = i;
                }
                // Cells are read-only; edits go through the maintenance dialogs.
                col.ReadOnly = true;
                grdDir.Columns.Add(col);
            }

            // KeyPress swallows Tab and '('; KeyUp moves focus or runs a search after each key
            // release.
            txtSearch.KeyPress += new KeyPressEventHandler(txtSearch_KeyPress);
            txtSearch.KeyUp += new KeyEventHandler(txtSearch_KeyUp);

            txtSearch.Text = string.Empty;

            grdDir.CellMouseDown += new DataGridViewCellMouseEventHandler(grdDir_CellMouseDown);
            grdDir.DataError += new DataGridViewDataErrorEventHandler(grdDir_DataError);

            grdDir.CellClick += new DataGridViewCellEventHandler(grdDir_CellClick);
            grdDir.CellDoubleClick += new DataGridViewCellEventHandler(grdDir_CellDoubleClick);
            // In virtual mode the grid stores no cell values, so this handler supplies every
            // cell's content from m_curList.
            grdDir.CellValueNeeded += new DataGridViewCellValueEventHandler(grdDir_CellValueNeeded);
            grdDir.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(grdDir_ColumnHeaderMouseClick);
            grdDir.SelectionChanged += new System.EventHandler(grdDir_SelectionChanged);
            grdDir.Scroll += new ScrollEventHandler(grdDir_Scroll);
            grdDir.KeyDown += new KeyEventHandler(grdDir_KeyDown);

        }

        /// <summary>
        /// Restores the constructor's order, widths and visibility. Initialize calls it when only
        /// part of a stored column order was read. Any exception is logged and the loop stops where
        /// it failed.
        /// </summary>
        private void SetColumnDefaults()
        {
            try
            {
                int colCnt = currentColumns.Length;
                for (int i = 0; i < colCnt; i++)
                {
                    colVisibility[i] = true;
                    columnOrder[i] = currentColumns[i];
                    preferredSizes[i] = defaultWidths[i];
                    LogUtil.Log("SetColumnDefaults: preferredSizes[{0}] = {1}", i, defaultWidths[i]);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirPanel.SetColumnDefaults Error: {0}",  ex.Message);
            }
        }
        /// <summary>
        /// The Delete key runs the same confirmed delete as the menu action. Setting Handled stops
        /// the grid from processing the key itself.
        /// </summary>
        void grdDir_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                DeleteEntries();
            }
        }

        /// <summary>
        /// If a horizontal scroll happens while the grid's ScrollBars setting lacks the horizontal
        /// bar, the bar is turned back on: Vertical becomes Both and any other value becomes
        /// Horizontal.
        /// </summary>
        void grdDir_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                if (grdDir.ScrollBars != ScrollBars.Both && grdDir.ScrollBars != ScrollBars.Horizontal)
                {
                    LogUtil.Log("DirPanel Scroll problem");
                    if (grdDir.ScrollBars == ScrollBars.Vertical)
                        grdDir.ScrollBars = ScrollBars.Both;
                    else
                        grdDir.ScrollBars = ScrollBars.Horizontal;
                }
            }
        }

        /// <summary>
        /// Tracks the row at position 0 of SelectedRows, so CurrentEntry follows keyboard selection
        /// as well as mouse-down.
        /// </summary>
        private void grdDir_SelectionChanged(object sender, EventArgs e)
        {
            if (grdDir.SelectedRows.Count > 0)
            {
                curRow = grdDir.SelectedRows[0].Index;
            }
        }

        /// <summary>
        /// Sorts on the clicked column. Clicking the current sort column again flips the direction;
        /// a new column starts ascending. SortGrid then rebuilds the rows and sets the glyph.
        /// </summary>
        void grdDir_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (grdDir.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
            {
                // For an internal panel whose sort column is grid column 0, the direction just
                // resets to ascending and the old glyph is left for SortGrid and LoadList to
                // handle.
                if ((sortCol > 0) || (!m_internal))
                {
                    if (sortCol == e.ColumnIndex)
                    {
                        ascending = !ascending;
                    }
                    else
                    {
                        ascending = true;
                    }
                    // Clears the old column's glyph first, because SortGrid only sets the glyph on
                    // the new sortCol.
                    grdDir.Columns[sortCol].HeaderCell.SortGlyphDirection = SortOrder.None;
                }
                else
                {
                    ascending = true;
                }
                // sortCol is a grid column index, so a sort made after the user reorders columns
                // still refers to the same column.
                sortCol = e.ColumnIndex;
                SortGrid();
            }
        }

        /// <summary>
        /// Passes the cell arguments to the control's OnDoubleClick, so handlers attached to the
        /// panel's DoubleClick event receive a DataGridViewCellEventArgs they can cast.
        /// </summary>
        void grdDir_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // The bound is the full contact count, and header double-clicks, where RowIndex is
                // -1, are ignored.
                if (e.RowIndex < m_contacts.Count)
                {
                    // Call the OnDoubleClick delegate to initiate a call.
                    OnDoubleClick(e);
                }
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirPanel));
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.lblDir = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.grdDir = new System.Windows.Forms.DataGridView();
            this.imgBlf = new System.Windows.Forms.ImageList(this.components);
            this.cmAlt = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTipPresence = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDir)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.lblDir);
            this.pnlSearch.Controls.Add(this.txtSearch);
            this.pnlSearch.Controls.Add(this.lblSearch);
            resources.ApplyResources(this.pnlSearch, "pnlSearch");
            this.pnlSearch.Name = "pnlSearch";
            // 
            // lblDir
            // 
            this.lblDir.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.lblDir, "lblDir");
            this.lblDir.ForeColor = System.Drawing.Color.White;
            this.lblDir.Name = "lblDir";
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            // 
            // lblSearch
            // 
            resources.ApplyResources(this.lblSearch, "lblSearch");
            this.lblSearch.Name = "lblSearch";
            // 
            // grdDir
            // 
            this.grdDir.AllowUserToAddRows = false;
            this.grdDir.AllowUserToOrderColumns = true;
            this.grdDir.AllowUserToResizeRows = false;
            this.grdDir.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.grdDir, "grdDir");
            this.grdDir.Name = "grdDir";
            this.grdDir.RowHeadersVisible = false;
            this.grdDir.RowTemplate.Height = 24;
            this.grdDir.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdDir.VirtualMode = true;
            this.grdDir.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdDir_CellMouseLeave);
            this.grdDir.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdDir_CellMouseEnter);
            // 
            // imgBlf
            // 
            this.imgBlf.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imgBlf, "imgBlf");
            this.imgBlf.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmAlt
            // 
            this.cmAlt.Name = "cmAlt";
            this.cmAlt.ShowImageMargin = false;
            resources.ApplyResources(this.cmAlt, "cmAlt");
            // 
            // toolTipPresence
            // 
            this.toolTipPresence.OwnerDraw = true;
            this.toolTipPresence.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTipPresence_Popup);
            this.toolTipPresence.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTipPresence_Draw);
            // 
            // DirPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.grdDir);
            this.Controls.Add(this.pnlSearch);
            this.Name = "DirPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DirPanel_Load);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDir)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void DirPanel_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tab and '(' are swallowed so they never appear in the search text.
        /// </summary>
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == '\t') || (e.KeyChar == '('))
            {
                // Tabs and open parens move to the grid
                grdDir.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Runs the search on every key release other than Tab and Down, so the list narrows while
        /// the user types. Escape clears the text first, which ends an active search.
        /// </summary>
        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {

            if ((e.KeyValue == (int)Keys.Tab) || (e.KeyValue == (int)Keys.Down))
            {
                // Tabs and Down Arrow move to List
                grdDir.Focus();
            }
            else
            {
                // Lookup as you type
                if (e.KeyCode == Keys.Escape)
                {
                    txtSearch.Text = "";
                }
                // PerformSearch returns at once when the text is empty and no search is active, so
                // non-character keys are cheap.
                PerformSearch();
            }
        }

        #region Public Methods and Properties

        public bool IsInternal
        {
            get { return (m_internal); }
        }

        /// <summary>
        /// Assigned to the grid itself, so the menu opens over the rows. grdDir_CellMouseDown
        /// selects the row under a right-click before the menu opens.
        /// </summary>
        public ContextMenuStrip PopupMenu
        {
            get { return this.grdDir.ContextMenuStrip; }
            set { this.grdDir.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Changing the value reloads from the cached m_contacts without fetching again, so the
        /// hidden filter is applied at once.
        /// </summary>
        public bool ShowHidden
        {
            get { return (m_showHidden); }
            set
            {
                if (m_showHidden != value)
                {
                    m_showHidden = value;
                    LoadList(false);
                }
            }
        }

        /// <summary>
        /// Finds the contact for curRow, or for the single selected row when curRow is out of
        /// range, in the full m_contacts list. As a side effect it sets the value CurrentImage
        /// returns, so read this property first.
        /// </summary>
        public ContactItem CurrentEntry
        {
            get
            {
                ContactItem ret = null;
                string id = null;
                // Keeps the row used for the BLF cell lookup below in step with the row the id
                // came from.
                int row = curRow;
                // Reset on every read, so CurrentImage is 0 (idle) when no row is found or the BLF
                // cell has no cached index.
                curImg = 0;

                if ((curRow >= 0) && (curRow < grdDir.Rows.Count))
                {
                    id = (string)grdDir.Rows[curRow].Tag;
                }
                else if (grdDir.SelectedRows != null)
                {
                    if (grdDir.SelectedRows.Count == 1)
                    {
                        row = grdDir.SelectedRows[0].Index;
                        id = (string)grdDir.SelectedRows[0].Tag;
                    }
                }

                if (id != null)
                {
                    ret = m_contacts.FindById(id);
                    if (m_internal)
                    {
                        for (int i = 0; i < grdDir.Columns.Count; i++)
                        {
                            // The BLF column is found by its Tag rather than by index. Its cell
                            // Tag holds the image index cached by CellValueNeeded or UpdateImage.
                            if (DirColumns.Blf.Equals(grdDir.Columns[i].Tag))
                            {
                                // BLF image index is kept in the cell tag
                                object tag = grdDir.Rows[row].Cells[i].Tag;
                                if (tag != null)
                                {
                                    try
                                    {
                                        curImg = Convert.ToInt32(tag);
                                    }
                                    catch { } // Ignore exceptions converting
                                }
                            }
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// The BLF image index found by the last CurrentEntry read.
        /// </summary>
        public int CurrentImage
        {
            get
            {
                return (curImg);
            }
        }

        /// <summary>
        /// Despite the name, the getter returns whether grid column 1, the BLF column of both
        /// internal sets, is visible, and the setter shows the column when given true. A contact
        /// list always reads true and ignores sets.
        /// </summary>
        public bool HideBlf
        {
            get
            {
                bool ret = true;
                if (m_internal)
                {
                    ret = grdDir.Columns[1].Visible;
                }
                return (ret);
            }
            set
            {
                if (m_internal)
                {
                    grdDir.Columns[1].Visible = value;
                }
            }
        }

        /// <summary>
        /// The live collection is returned and replaced by reference, and both settings formats
        /// persist it.
        /// </summary>
        public StringCollection VisibleActions
        {
            get { return (m_visActions); }
            set { m_visActions = value; }
        }

        /// <summary>
        /// Invalidating the grid makes every visible presence cell request its image again from the
        /// new table.
        /// </summary>
        public Hashtable PresenceContactItems
        {
            set
            {
                m_PresenceContactItems = value;
                this.grdDir.Invalidate();
            }
        }

        public void BeginSearch()
        {
            txtSearch.Focus();
        }

        /// <summary>
        /// Guarded because the grid has nothing to select when it has no rows.
        /// </summary>
        public void SelectAll()
        {
            if (grdDir.Rows.Count > 0)
            {
                grdDir.SelectAll();
            }
        }

        /// <summary>
        /// Opens the add dialog that fits the panel type with no existing entry. The directory
        /// commits only when the dialog reports a new or changed entry, and the grid is not
        /// reloaded here.
        /// </summary>
        public void NewEntry()
        {
            DialogResult result = DialogResult.Cancel;
            bool hasChanged = false;
            if (m_internal)
            {
                // Takes the full contact list, and passes true and false for the two flags that
                // EditEntry fills from allowSave and hasBlf.
                frmDirMaint dialog = new frmDirMaint(m_dir, m_contacts, null, true, false, m_InUc);
                if (m_IsJapan)
                {
                    dialog.LayoutJapan();
                }
                dialog.Client = m_client;
                result = dialog.ShowDialog(this.ParentForm);
                if (result == DialogResult.OK)
                {
                    // Reloads the presence panel only when the profile image changed and the main
                    // form implements IConsoleForm.
                    hasChanged = dialog.EntryAdded || dialog.HasChanged;

                    // Reload the presence image if the ProfileImageChanged, only if it's the main form that works
                    if (dialog.ProfileImageChanged && m_client.MainForm is IConsoleForm)
                    {
                        (m_client.MainForm as IConsoleForm).InitPresencePanel();
                    }
                }
            }
            else
            {
                frmContactMaint dialog = new frmContactMaint(m_dir, null, true);
                if (m_IsJapan)
                {
                    dialog.LayoutJapan();
                }
                result = dialog.ShowDialog(this.ParentForm);
                if (result == DialogResult.OK)
                {
                    hasChanged = dialog.EntryAdded || dialog.HasChanged;
                }
            }
            if (hasChanged)
            {
                // One commit after the dialog closes; a cancelled or unchanged dialog writes
                // nothing.
                m_dir.CommitChanges();
            }
        }


        /// <summary>
        /// Edits the current entry in the dialog that fits the panel and commits only when
        /// allowSave is set and the dialog reports a change. The return value carries BLF state for
        /// internal panels and is always false for contact lists or when nothing is selected.
        /// </summary>
        public bool EditEntry(bool allowSave, bool hasBlf)
        {
            DialogResult result = DialogResult.Cancel;
            ContactItem selected;
            bool hasChanged = false;
            bool changedBlf = false;

            selected = CurrentEntry;

            if (selected == null)
            {
                return changedBlf;
            }
            if (m_internal)
            {

                // For InUc panels this value is returned unchanged: it is true when the entry has
                // no BLF.
                changedBlf = !selected.HasBlf;
                if (m_InUc)
                {
                    // The InUc dialog has no Japanese layout and no client set.
                    frmInUcMaint dialog = new frmInUcMaint(m_dir, m_contacts, selected, allowSave);
                    result = dialog.ShowDialog(this.ParentForm);
                    if (result == DialogResult.OK)
                    {
                        hasChanged = dialog.HasChanged;
                    }                
                }
                else
                {
                    frmDirMaint dialog = new frmDirMaint(m_dir, m_contacts, selected, allowSave, hasBlf, m_InUc);
                    // This method takes the Japanese layout flag from the client, while NewEntry
                    // uses the panel's own flag.
                    if (m_client.IsJapan)
                    {
                        dialog.LayoutJapan();
                    }
                    dialog.Client = m_client;
                    result = dialog.ShowDialog(this.ParentForm);
                    if (result == DialogResult.OK)
                    {
                        hasChanged = (dialog.EntryAdded || dialog.HasChanged);
                        // After OK the dialog's HideBlf value replaces the initial value.
                        changedBlf = dialog.HideBlf;

                    }
                }
            }
            else
            {
                frmContactMaint dialog = new frmContactMaint(m_dir, selected, allowSave);
                if (m_client.IsJapan)
                {
                    dialog.LayoutJapan();
                }
                result = dialog.ShowDialog(this.ParentForm);
                if (result == DialogResult.OK)
                {
                    hasChanged = dialog.EntryAdded || dialog.HasChanged;
                }
            }
            if (hasChanged)
            {
                // Refresh makes the virtual grid request the cell values again so edited fields
                // show.
                if (allowSave)
                {
                    m_dir.CommitChanges();
                    grdDir.Refresh();
                }
            }
            return (changedBlf);

        }

        /// <summary>
        /// Deletes the selected rows after a Yes/No confirmation. A single selection is removed
        /// from the directory and from m_contacts, and only its row is dropped. For a multiple
        /// selection, internal entries whose number is a known device are hidden rather than
        /// removed, the rest are removed in one batch, and the list is reloaded. Exceptions are
        /// logged, not thrown.
        /// </summary>
        public void DeleteEntries()
        {
            ContactItem entry;
            string id;
            DialogResult result;
            DataGridViewRow theRow;
            string msg;
            DeviceDescriptor desc;
            bool hideEntry = false;
            try
            {
                if (grdDir.SelectedRows != null && grdDir.SelectedRows.Count > 0)
                {
                    if (grdDir.SelectedRows.Count == 1)
                    {
                        theRow = grdDir.SelectedRows[0];
                        id = (string)theRow.Tag;
                        entry = m_contacts.FindById(id);
                        if (entry != null)
                        {
                            string name = entry.Name.ToString();
                            if (string.IsNullOrEmpty(name))
                            {
                                // Falls back to the number so the prompt still names an entry that
                                // has no formatted name.
                                name = entry.Number;
                            }
                            msg = string.Format(GetString("Dir_MsgBox1"), name);
                            result = MessageBox.Show(this.ParentForm, msg, GetString("DelDirEntry"), MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                // In the single-row path the entry is never hidden, so it is
                                // always removed and its row always dropped.
                                hideEntry = false;
                                if (!hideEntry)
                                {
                                    m_dir.RemoveEntry(entry);
                                    m_contacts.Remove(entry);
                                }
                                if ((hideEntry == false) || (m_showHidden == false))
                                {
                                    grdDir.Rows.Remove(theRow);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The prompt shows the count, for example 3 when three rows are selected.
                        int cnt = grdDir.SelectedRows.Count;
                        msg = Constants.Strings.Format(GetString("Dir_MsgBox2"), cnt.ToString());
                        result = MessageBox.Show(this.ParentForm, msg, GetString("DelDirEntry"), MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            List<ContactItem> removeList = new List<ContactItem>();
                            for (int i = 0; i < grdDir.SelectedRows.Count; i++)
                            {
                                id = (string)grdDir.SelectedRows[i].Tag;
                                entry = m_contacts.FindById(id);
                                if (entry != null)
                                {
                                    hideEntry = false;
                                    // Only internal panels check devices: an entry whose number
                                    // matches a device is marked IsHidden and updated in place
                                    // instead of being deleted.
                                    if (m_internal)
                                    {
                                        desc = m_client.GetDevices().FindByNumber(entry.Number);
                                        if (desc != null) // Just hide it
                                        {
                                            hideEntry = true;
                                            entry.IsHidden = true;
                                            m_dir.UpdateEntry(entry);
                                            continue;
                                        }
                                    }
                                    if (!hideEntry)
                                    {
                                        removeList.Add(entry);
                                        m_contacts.Remove(entry);
                                    }

                                }
                            }
                            // Removed entries are collected so the directory gets one
                            // RemoveEntries call instead of one call per entry.
                            if (removeList.Count > 0)
                            {
                                m_dir.RemoveEntries(removeList.ToArray());
                            }
                            // Rebuilds rows from the cached list, which drops removed entries and
                            // applies the hidden filter to entries that were just hidden.
                            LoadList(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Delete Dir Entries Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Lets the user choose which columns are visible, listing them in grid index order with
        /// their current visibility as the check state.
        /// </summary>
        public void SelectVisibleColumns()
        {
            frmChkList dlg = new frmChkList();
            dlg.Text = GetString("SelectDirCols");
            CheckedListBox chk;
            chk = dlg.CheckedList;
            chk.Items.Clear();

            string s;
            DirColumns qac;
            // Maps each checkbox position to a grid column index, because columns whose name
            // string is empty are left out of the list and the two indexes can then differ.
            List<int> idxMap = new List<int>();
            int cnt = grdDir.Columns.Count;
            for (int i = firstCol; i < cnt; i++)
            {
                // Column Setup
                qac = (DirColumns)grdDir.Columns[i].Tag;
                s = colNames[(int)qac];
                if (s.Length > 0)
                {
                    chk.Items.Add(s, grdDir.Columns[i].Visible);
                    idxMap.Add(i);
                }
            }
            DialogResult result = dlg.ShowDialog(this.ParentForm);
            if (result == DialogResult.OK)
            {
                for (int i = 0; i < chk.Items.Count; ++i)
                {
                    // Applied only on OK; Cancel leaves every column as it was.
                    grdDir.Columns[idxMap[i]].Visible = chk.GetItemChecked(i);
                }
            }
        }

        /// <summary>
        /// Restores the constructor widths by grid column index. Order and visibility are left
        /// unchanged.
        /// </summary>
        public void SetDefaultWidths()
        {
            int max = currentColumns.Length;
            LogUtil.Log("SetDefaultWidths: FIRST_COL = {0}", FIRST_COL);
            for (int i = 0; i < max; ++i)
            {
                grdDir.Columns[i].Width = (int)defaultWidths[i];
            }
        }

        /// <summary>
        /// Only drops the panel's reference to the listener.
        /// </summary>
        public void Shutdown()
        {
            if (m_listener != null)
            {
                m_listener = null;
            }
        }

        /// <summary>
        /// True hides the search panel and leaves only the grid.
        /// </summary>
        public virtual bool JustTheGrid
        {
            get { return !pnlSearch.Visible; }
            set { pnlSearch.Visible = !value; }
        }

        public virtual ICtiClient Client
        {
            get { return this.m_client; }
            set { this.m_client = value; }
        }

        /// <summary>
        /// Setting this does not load anything; Initialize or LoadList(true) fetches from it.
        /// </summary>
        public virtual ContactDirectory CurrentDirectory
        {
            get { return this.m_dir; }
            set { m_dir = value; }
        }

        public virtual ContactList CurrentList
        {
            get { return m_contacts; }
        }

        public virtual OrgList Organizations
        {
            get { return m_orgs; }
        }

        /// <summary>
        /// Every assignment subscribes a new set of handlers to the given listener, so the value
        /// must not be null. Entry events and organization removals and renames are marshalled to
        /// the UI thread. Organization additions run on whatever thread raises them.
        /// </summary>
        public virtual DirectoryListener CurrentListener
        {
            get { return m_listener; }
            set
            {
                m_listener = value;
                addHandler = new EntryChangedEvent(this.EntryAdd);
                m_listener.EntryAdded += addHandler;

                removeHandler = new EntryChangedEvent(this.EntryDelete);
                m_listener.EntryRemoved += removeHandler;

                changeHandler = new EntryChangedEvent(this.EntryUpdate);
                m_listener.EntryChanged += changeHandler;

                orgAddHandler = new OrganizationChangedEvent(this.OrgAdd);
                m_listener.OrganizationAdded += orgAddHandler;

                orgRemoveHandler = new OrganizationChangedEvent(this.OrgDelete);
                m_listener.OrganizationRemoved += orgRemoveHandler;

                orgChangeHandler = new OrganizationChangedEvent(this.OrgUpdate);
                m_listener.OrganizationChanged += orgChangeHandler;

                mergeHandler = new EntriesMergedEvent(this.MergeEntries);
                m_listener.EntriesMerged += mergeHandler;
            }
        }

        /// <summary>
        /// Returns the live array, which SaveSettings and LoadSettings update in place.
        /// </summary>
        public virtual int[] CurrentSizes
        {
            get { return preferredSizes; }
        }

        public virtual bool DialOnDblClick
        {
            get { return dialOnDblClick; }
            set { dialOnDblClick = value; }
        }

        /// <summary>
        /// Virtual so a subclass can supply strings from another source; every header and prompt in
        /// this class goes through it.
        /// </summary>
        public virtual string GetString(string token)
        {
            return Constants.Strings.GetString(token);
        }

        /// <summary>
        /// Stores a new BLF image index in the cached cell Tag of the row whose Tag equals id, then
        /// invalidates that cell so CellValueNeeded draws the new image. It stops at the first
        /// matching row, and does nothing more if the grid has no BLF column.
        /// </summary>
        public virtual void UpdateImage(string id, int idx)
        {
            // Find the right row
            for (int i = 0; i < grdDir.Rows.Count; ++i)
            {
                if (grdDir.Rows[i].Tag != null && id.Equals((string)grdDir.Rows[i].Tag))
                {
                    // Find the right column
                    for (int j = 0; j < grdDir.Columns.Count; ++j)
                    {
                        if (grdDir.Columns[j].Tag != null && grdDir.Columns[j].Tag.Equals(DirColumns.Blf))
                        {
                            // CellValueNeeded reads this Tag before looking at device state, so
                            // the stored index wins until the rows are rebuilt.
                            grdDir.Rows[i].Cells[j].Tag = idx;
                            grdDir.InvalidateCell(j, i);
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Copies a visibility array into colVisibility, then applies it to each grid column by
        /// finding the column's Tag in currentColumns.
        /// </summary>
        public virtual void UpdateVisibility(bool[] visible)
        {
            int i;
            // A shorter array skips slot 1: element 0 goes to slot 0 and element i goes to slot
            // i+1. For example, a 14-entry array on the 15-column Company set leaves slot 1 (Blf)
            // unchanged and fills slots 0 and 2 to 14.
            if (visible.Length < colVisibility.Length)
            {
                for (i = 0; i < visible.Length; i++)
                {
                    if (i > 0)
                    {
                        colVisibility[i + 1] = visible[i];
                    }
                    else
                    {
                        colVisibility[i] = visible[i];
                    }
                }
            }
            else
            {
                // Same length or longer: entries copy one to one. An array longer than
                // colVisibility throws here.
                for (i = 0; i < visible.Length; i++)
                {
                    colVisibility[i] = visible[i];
                }
            }
            for (int m = firstCol; m < grdDir.Columns.Count; ++m)
            {
                if (grdDir.Columns[m].Tag != null)
                {
                    DirColumns qac = (DirColumns)grdDir.Columns[m].Tag;
                    for (i = 0; i < currentColumns.Length; ++i)
                    {
                        if (currentColumns[i] == qac)
                        {
                            // In internal panels the presence column also needs the client's
                            // PresenceAllowed flag, so it stays hidden when presence is off,
                            // whatever the stored setting.
                            if (m_internal && qac == DirColumns.PresenceState)
                            {
                                grdDir.Columns[m].Visible = (m_client.PresenceAllowed && colVisibility[i]);
                            }
                            else
                            {
                                grdDir.Columns[m].Visible = colVisibility[i];
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary> Reloads the list of contacts to reflect any changes the user may 
        /// have made to the Directory
        /// </summary>
        public void LoadList(bool fetch)
        {
            // Clears all rows, which also drops the BLF indexes cached in cell Tags;
            // CellValueNeeded computes them again from device state.
            grdDir.SuspendLayout();
            grdDir.Rows.Clear();

            ContactList items = m_contacts;
            // Fetches from the directory on request or when nothing is cached; otherwise it
            // rebuilds from the cached m_contacts.
            if (items == null || fetch)
            {
                items = m_dir.GetEntries();
                m_orgs = m_dir.GetOrganizations(); // Will not fetch if already there
            }

            // Always replaced, never null afterwards, so the SortGrid call below cannot loop back
            // into LoadList.
            m_curList = new ContactList();

            try
            {
                if (items != null)
                {
                    m_contacts = items;
                    // Build the current list and apply the hidden entry filter
                    foreach (ContactItem entry in items)
                    {
                        // The hidden filter: hidden entries are shown only while ShowHidden is
                        // true.
                        if ((entry.IsHidden == false) || (m_showHidden == true))
                        {
                            m_curList.Add(entry);
                        }
                    }

                    if (m_curList.Count > 0)
                    {
                        // Creates empty rows for the virtual grid; SortGrid clears them and
                        // creates the final rows with their Tags.
                        grdDir.Rows.Add(m_curList.Count);
                    }

                    // Check sort glyph
                    for (int m = firstCol; m < grdDir.Columns.Count; ++m)
                    {
                        // Looks at the first column that has a glyph. If it is not sortCol the
                        // glyph is cleared there, because SortGrid only sets the glyph on sortCol.
                        if (grdDir.Columns[m].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                        {
                            if (sortCol == m)
                            {
                                break;
                            }
                            grdDir.Columns[m].HeaderCell.SortGlyphDirection = SortOrder.None;
                            break;
                        }
                        if (grdDir.Columns[m].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                        {
                            if (sortCol == m)
                            {
                                break;
                            }
                            grdDir.Columns[m].HeaderCell.SortGlyphDirection = SortOrder.None;
                            break;
                        }
                    }
                    // An active search result is not kept here: m_curList now holds the full
                    // filtered list.
                    SortGrid();
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("Error Loading Directory List: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            grdDir.ResumeLayout();
            grdDir.Refresh();
        }


        /// <summary>
        /// Maps a device's state to a BLF image index. Busy becomes inbound or outbound when the
        /// user may see BLF details and a current call exists, and falls back to busy if imgBlf has
        /// too few images. Offline and Unknown share the idle image.
        /// </summary>
        public int StateToImage(DeviceDescriptor desc)
        {
            int ret = IMG_IDLE;
            switch (desc.CurrentState)
            {
                case DeviceStates.Idle:
                    ret = IMG_IDLE;
                    break;
                case DeviceStates.Busy:
                    ret = IMG_BUSY;
                    // Example: a busy device on an outbound call gives IMG_OUTBOUND (7). With the
                    // eight images LoadImages adds, that index exists, so 7 is returned.
                    if (m_client.CurrentUser.CanSeeBlfDetails && desc.CurrentCall != null)
                    {
                        if (desc.CurrentCall.Inbound)
                        {
                            ret = IMG_INBOUND;
                        }
                        else
                        {
                            ret = IMG_OUTBOUND;
                        }
                        if (ret >= imgBlf.Images.Count)
                            ret = IMG_BUSY;
                    }
                    break;
                case DeviceStates.Ringing:
                    ret = IMG_RING;
                    // Ringing shows the inbound image for users who may see BLF details, provided
                    // imgBlf has more than 7 images' worth of index room, that is, a count above
                    // 6.
                    if (m_client.CurrentUser.CanSeeBlfDetails && imgBlf.Images.Count > IMG_INBOUND)
                        ret = IMG_INBOUND;
                    break;
                case DeviceStates.Dnd:
                    ret = IMG_DND;
                    break;
                case DeviceStates.Forward:
                    ret = IMG_FWD;
                    break;
                case DeviceStates.Offline:
                    ret = IMG_IDLE;
                    break;
                case DeviceStates.Unknown:
                    ret = IMG_IDLE;
                    break;
            }
            return (ret);
        }

        /// <summary>
        /// Reads the XML-serialized DirSettings from the Settings value under the same subkey the
        /// registry SaveSettings writes. It copies the sort state, double-click flag, column order,
        /// sizes, visibility and visible actions. A missing key or value leaves everything
        /// unchanged, and errors are logged.
        /// </summary>
        public void LoadSettings(RegistryKey root)
        {
            try
            {
                // This subkey choice must match the one in SaveSettings: Directory for internal
                // panels, otherwise Personal or Contacts.
                string key = "Directory";
                if (!m_internal)
                {
                    if (m_personal)
                    {
                        key = "Personal";
                    }
                    else
                    {
                        key = "Contacts";
                    }
                }
                RegistryKey headerKey = root.OpenSubKey(key);
                if (headerKey != null)
                {
                    object  setting = headerKey.GetValue("Settings", null);
                    if (setting != null)
                    {
                        string settingsXml = Convert.ToString(setting);
                        XmlSerializer ser = new XmlSerializer(typeof(DirSettings));
                        DirSettings dirSet = (DirSettings)ser.Deserialize(new StringReader(settingsXml));

                        sortCol = dirSet.SortColumn;
                        ascending = dirSet.SortAscending;
                        dialOnDblClick = dirSet.DialOnDoubleClick;
                        for (int i = 0; i < columnOrder.Length; i++)
                        {
                            // Copies up to the shorter of the stored order and the local arrays.
                            // ColumnSize and ColumnVisibility are read at the same index, so
                            // shorter arrays throw into the catch after a partial copy.
                            if (dirSet.ColumnOrder.Length <= i)
                                break;
                            columnOrder[i]= dirSet.ColumnOrder[i];
                            preferredSizes[i] = dirSet.ColumnSize[i];
                            colVisibility[i] = dirSet.ColumnVisibility[i];
                        }
                        // Replaces the collection reference with the deserialized one.
                        m_visActions = dirSet.VisibleActions;
                    }
                    headerKey.Close();
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("DirPanel.LoadSettings Error: " +  e.Message);
            }
        }



        /// <summary>
        /// Reads the current layout back from the grid and writes it to the registry as
        /// XML-serialized DirSettings. The sort column is the first column showing a glyph; with
        /// none, DirSettings keeps its defaults.
        /// </summary>
        public void SaveSettings(RegistryKey root)
        {
            try
            {
                DataGridViewColumn col;
                DirColumns ct;

                DirSettings dirSet = new DirSettings();
                for (int j = firstCol; j < grdDir.Columns.Count; j++)
                {
                    if (grdDir.Columns[j].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                    {
                        dirSet.SortColumn = j;
                        dirSet.SortAscending = true;
                        break;
                    }
                    if (grdDir.Columns[j].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                    {
                        dirSet.SortColumn = j;
                        dirSet.SortAscending = false;
                        break;
                    }

                }
                dirSet.DialOnDoubleClick = dialOnDblClick;

                // Updates the shared arrays in place as well as the settings object, so
                // CurrentSizes reflects the saved widths afterwards.
                for (int j = firstCol; j < grdDir.Columns.Count; j++)
                {
                    // Avoid possible timing exception
                    if (grdDir.Columns[j].Tag != null)
                    {
                        col = grdDir.Columns[j];
                        ct = (DirColumns)col.Tag;

                        // Rebuilds the display order. For example, a Name column dragged to
                        // DisplayIndex 0 makes columnOrder[0] Name.
                        columnOrder[col.DisplayIndex] = ct;
                        // Sizes and visibility stay indexed by grid column, while the order is
                        // indexed by display slot.
                        preferredSizes[j] = col.Width;
                        colVisibility[j] = col.Visible;
                        LogUtil.Log("SaveSettings: preferredSizes[{0}] = {1}", j, col.Width);
                        LogUtil.Log("SaveSettings: colVisibility[{0}] = {1}", j, col.Visible);
                    }
                }

                dirSet.ColumnOrder = columnOrder;
                dirSet.ColumnSize = preferredSizes;
                dirSet.ColumnVisibility = colVisibility;
                dirSet.VisibleActions = m_visActions;

                string key = "Directory";
                if (!m_internal)
                {
                    if (m_personal)
                    {
                        key = "Personal";
                    }
                    else
                    {
                        key = "Contacts";
                    }
                }
                // CreateSubKey opens the key or creates it, so the first save needs no existing
                // key.
                RegistryKey headerKey = root.CreateSubKey(key);
                StringWriter writer = new StringWriter();
                XmlSerializer ser = new XmlSerializer(typeof(DirSettings));
                ser.Serialize(writer, dirSet);

                headerKey.SetValue("Settings", writer.ToString());
            }
            catch (Exception e)
            {
                LogUtil.Log("DirPanel.SaveSettings Error: " + e.Message);
            }
        }


        /// <summary>
        /// Writes the layout as one NAME element with sort and double-click attributes, a Column
        /// child per grid column and a VisibleActions child. The caller owns the surrounding
        /// document. The XML LoadSettings reads these back one element at a time.
        /// </summary>
        public void SaveSettings(XmlTextWriter writer)
        {
            writer.WriteStartElement(NAME);     // start element directory param
            writer.WriteAttributeString("Name", m_name);

            DataGridViewColumn col;
            int k;

            for (int j = firstCol; j < grdDir.Columns.Count; j++)
            {
                if (grdDir.Columns[j].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                {
                    // Stored relative to firstCol; the reader adds firstCol back. With no glyph
                    // set, no SortColumn or Ascending attribute is written.
                    writer.WriteAttributeString("SortColumn", (j - firstCol).ToString());
                    writer.WriteAttributeString("Ascending", Boolean.TrueString);
                    break;
                }
                if (grdDir.Columns[j].HeaderCell.SortGlyphDirection == SortOrder.Descending)
                {
                    writer.WriteAttributeString("SortColumn", (j - firstCol).ToString());
                    writer.WriteAttributeString("Ascending", Boolean.FalseString);
                    break;
                }

            }
            writer.WriteAttributeString("DialOnDblClick", Convert.ToString(dialOnDblClick));

            for (int j = firstCol; j < grdDir.Columns.Count; j++)
            {
                // The Tag holds a DirColumns value, so k is its enum number and doubles as the
                // index into colNames.
                k = (int)grdDir.Columns[j].Tag;

                if (k >= 0)
                {
                    writer.WriteStartElement("Column");  // start column
                    col = grdDir.Columns[j];
                    writer.WriteAttributeString("Position", Convert.ToString(col.DisplayIndex));
                    // Columns are identified by their localized header text, not by enum number,
                    // so the reader matches names against colNames.
                    writer.WriteAttributeString("Name", colNames[k]);
                    writer.WriteAttributeString("Size", Convert.ToString(col.Width));
                    writer.WriteAttributeString("Visible", col.Visible.ToString());
                    writer.WriteEndElement();  // end Column
                }
            }

            // Actions are joined with commas; for example, two actions become "A,B".
            writer.WriteStartElement("VisibleActions");  // start actions
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_visActions.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(m_visActions[i]);
            }
            writer.WriteAttributeString("Value", sb.ToString());
            writer.WriteEndElement();  // end actions

            writer.WriteEndElement();  // end element directory param
        }

        /// <summary>
        /// Handles one element per call, dispatching on the reader's current element name: sort
        /// attributes from NAME, one column from each Column element, and the action list. Bad
        /// numeric or boolean values are skipped and the rest is kept. Initialize must run
        /// afterwards to apply the result.
        /// </summary>
        public void LoadSettings(XmlTextReader reader)
        {
            if (reader.Name.Equals(DirPanel.NAME))
            {
                try
                {
                    string s = reader.GetAttribute("SortColumn");
                    if (s != null)
                    {
                        // Converts the relative index back to a grid column index.
                        sortCol = int.Parse(s);
                        sortCol += firstCol;
                    }
                    s = reader.GetAttribute("Ascending");
                    if (s != null)
                    {
                        ascending = Boolean.Parse(s);
                    }
                    s = reader.GetAttribute("DialOnDblClick");
                    if (s != null)
                    {
                        dialOnDblClick = Boolean.Parse(s);
                    }
                }
                catch { /* Ignore invalid numeric/boolean values */}
            }
            else if (reader.Name.Equals("Column"))
            {
                try
                {
                    string s = reader.GetAttribute("Name");
                    // StringCollection.IndexOf compares strings exactly, so a name that does not
                    // match as stored is tried again in upper case.
                    int idx = colNames.IndexOf(s);
                    if (idx < 0)
                    {
                        s = s.ToUpper();
                        idx = colNames.IndexOf(s);
                    }
                    int pos = int.Parse(reader.GetAttribute("Position"));
                    short size = short.Parse(reader.GetAttribute("Size"));
                    bool visible = Boolean.Parse(reader.GetAttribute("Visible"));

                    // Size and visibility are applied only when the name maps to a column in this
                    // panel's column set.
                    for (int i = 0; i < currentColumns.Length; i++)
                    {
                        if ((int)currentColumns[i] == idx)
                        {
                            preferredSizes[i] = size;
                            colVisibility[i] = visible;
                            break;
                        }
                    }
                    // Column elements are appended in file order. Initialize keeps the stored
                    // order only when this list's count equals the column count.
                    m_colOrder.Add((DirColumns)idx);    // back up column numbers
                    columnOrder[pos] = (DirColumns)idx; // set column display order
                }
                catch { /* Ignore invalid settings */}
            }
            else if (reader.Name.Equals("VisibleActions"))
            {
                string s = reader.GetAttribute("Value");
                if (s != null)
                {
                    // Replaces the list. An empty Value still yields one empty action, because
                    // splitting an empty string returns one empty element.
                    m_visActions.Clear();
                    string[] values = s.Split(new char[] { ',' });
                    for (int i = 0; i < values.Length; i++)
                    {
                        m_visActions.Add(values[i].Trim());
                    }
                }
            }
        }

        public string ToolName
        {
            get { return (NAME); }
        }

        /// <summary>
        /// Setting the name also updates the header label; Initialize copies it there too.
        /// </summary>
        public string DisplayName
        {
            get { return (m_name); }
            set { 
                m_name = value; 
                this.lblDir.Text = m_name;
            }
        }

        public DataGridView GridView
        {
            get { return (this.grdDir); }
        }

        /// <summary>
        /// Applies the loaded layout to the grid and then loads data. A complete stored column
        /// order is kept, a partial one resets all columns to their defaults, and with no stored
        /// XML columns the current columnOrder stays as it is, either from the constructor or from
        /// the registry.
        /// </summary>
        public void Initialize()
        {
            lblDir.Text = m_name;

            // Attempt to recover previous column order
            if (m_colOrder.Count == columnOrder.Length)
            {
                // columnOrder already holds the display order read from the stored positions.
            }
            else if (m_colOrder.Count > 0)
            {
                // avoid swapping columns
                LogUtil.Log("DirPanel.Initialize:  Resetting columns to default. m_colOrder.Count = {0}, columnOrder.Length = {1}", m_colOrder.Count, columnOrder.Length);
                // A partial order could leave two display slots holding the same column, so order,
                // widths and visibility are all reset.
                SetColumnDefaults();
            }
            // Cleared so a later settings load and Initialize start the count from zero.
            m_colOrder.Clear();

            // Order is set before widths and visibility, and images are loaded before any BLF cell
            // can be drawn.
            SetColumnOrder();
            LoadImages();
            SetColumnWidths();
            // Passes colVisibility itself. The lengths are equal, so the copy is a no-op and only
            // the grid update matters.
            UpdateVisibility(colVisibility);
            if (m_dir != null)
            {
                // Loading waits until a directory is set; without one the grid stays empty.
                LoadList(true);
            }
        }

        /// <summary>
        /// Applies preferredSizes to grid columns by index, up to NUM_COLUMNS or the array length,
        /// whichever is smaller.
        /// </summary>
        protected void SetColumnWidths()
        {
            int m = NUM_COLUMNS;
            if (preferredSizes.Length < m)
            {
                m = preferredSizes.Length;
            }
            LogUtil.Log("SetColumnWidths: firstCol = {0}", firstCol);
            for (int i = 0; i < m; i++)
            {
                grdDir.Columns[i + firstCol].Width = preferredSizes[i];
            }
        }

        /// <summary>
        /// Sets each column's DisplayIndex from columnOrder. Slots are assigned in ascending order,
        /// so when a move shifts other columns, each slot assigned earlier keeps its column.
        /// </summary>
        protected void SetColumnOrder()
        {
            int max = columnOrder.Length;
            for (int i = 0; i < max; i++)
            {
                DirColumns qac;
                for (int j = 0; j < grdDir.Columns.Count; j++)
                {
                    qac = (DirColumns)grdDir.Columns[j].Tag;
                    // A column missing from columnOrder keeps whatever position remains after the
                    // others are placed.
                    if (qac == columnOrder[i])
                    {
                        grdDir.Columns[j].DisplayIndex = i;
                        break;
                    }
                }
            }
            this.grdDir.ResumeLayout();
        }

        /// <summary>
        /// The reverse of SetColumnOrder: rebuilds columnOrder from the grid's current DisplayIndex
        /// values and points sortCol at the Name column's grid index.
        /// </summary>
        protected void ReadColumnOrder()
        {
            DataGridViewColumn col;
            DirColumns qac;
            int max = columnOrder.Length;
            for (int i = 0; i < max; i++)
            {
                col = grdDir.Columns[i + firstCol];
                qac = (DirColumns)col.Tag;
                columnOrder[col.DisplayIndex] = qac;
                if (qac == DirColumns.Name)
                {
                    sortCol = i;
                }
            }
        }

        /// <summary>
        /// Performs Directory lookup based on the search text
        /// </summary>
        protected void PerformSearch()
        {
            // Searches using the current search box text.
            PerformSearch(txtSearch.Text);
        }

        /// <summary>
        /// Performs Directory lookup based on the input 
        /// </summary>
        public void PerformSearch(string input)
        {
            // A leading space means the input is a last name only
            bool first_last = false;
            // The leading space is checked before trimming, because Trim removes it.
            if (input.StartsWith(" "))
            {
                first_last = true;
            }
            // Lower-casing here and on each candidate name makes the prefix matches
            // case-insensitive.
            string name = input.Trim().ToLower();  // for case insensitive search
            // Returns early only when there is nothing to search and no earlier result to clear.
            if (name.Length == 0 && m_searchResults == null)
            {
                // Empty search string - we don't need to do anything 
                return;
            }

            string val = string.Empty;
            string first_name = string.Empty;
            string last_name = string.Empty;
            int pos;
            // The display mode decides how the typed text is split into first and last name, the
            // same way IsMatch splits each contact's name.
            bool FirstFirst = (FullName.DisplayMode == NameDisplayModes.FirstLast);
            bool LastFirst = (FullName.DisplayMode == NameDisplayModes.LastFirst);

            for (pos = 0; pos < grdDir.Columns.Count; pos++)
            {
                if (DirColumns.Name.Equals(grdDir.Columns[pos].Tag))
                {
                    break;
                }
            }
            this.Cursor = Cursors.WaitCursor;

            if (name.Length > 0)
            {
                // Each search builds a new result list from the full m_contacts, so results never
                // narrow a previous result.
                m_searchResults = new ContactList();

                // Determine input format
                if (first_last)
                {
                    // With a leading space the whole text is one name part: the last name in
                    // FirstLast and LastFirst modes, otherwise the first name.
                    if (FirstFirst || LastFirst)
                        last_name = name;
                    else
                        first_name = name;
                }
                else
                {
                    // Text that is already trimmed cannot start with a space, so pos is either -1
                    // or a real separator.
                    pos = name.IndexOf(" ");
                    if (pos > 0)
                    {
                        // first and/or last names separated by a space
                        first_name = name.Substring(0, pos);
                        if (pos < name.Length - 1)
                        {
                            last_name = name.Substring(pos + 1).Trim();
                        }
                        // Without FirstLast mode the typed words are read as last then first.
                        // Example in LastFirst mode: "smith jo" becomes last "smith", first "jo"
                        // and matches "Smith, John".
                        if (!FirstFirst)
                        {
                            // Switch order if not using standard order
                            val = last_name;
                            last_name = first_name;
                            first_name = val;
                        }
                    }
                    else
                    {
                        // Comma form "last,first": for example "smith,jo" gives last "smith" and
                        // first "jo". A leading comma such as ",jo" searches the first name only.
                        pos = name.IndexOf(",");
                        if (pos > 0)
                        {
                            last_name = name.Substring(0, pos);
                            if (pos < name.Length - 1)
                            {
                                first_name = name.Substring(pos + 1).Trim();
                            }
                        }
                        else if (pos == 0 && pos < name.Length - 1)
                        {
                            first_name = name.Substring(1);
                        }
                        else if (FirstFirst)
                        {
                            // A single word is a first-name prefix in FirstLast mode and a
                            // last-name prefix otherwise.
                            first_name = name;
                        }
                        else
                        {
                            last_name = name;
                        }
                    }
                }
                try
                {
                    // Hidden entries are searched too; SortGrid hides their rows unless ShowHidden
                    // is set.
                    foreach (ContactItem entry in m_contacts)
                    {
                        // Use the Formatted Name
                        val = entry.Name.ToString();
                        // Entries with no formatted name are matched by company.
                        if (val.Length == 0)
                            val = entry.Company;    // Backup search target

                        if (!String.IsNullOrEmpty(val) && IsMatch(val.ToLower(), first_name, last_name))
                        {
                            m_searchResults.Add(entry);
                        }
                    }
                    // The results become the displayed list, so CellValueNeeded and SortGrid now
                    // work on the match set.
                    m_curList = m_searchResults;
                    SortGrid();
                }
                catch (Exception e)
                {
                    LogUtil.Log("Directory Search Error: " + e.Message);
                }
                this.grdDir.Refresh();
            }
            else
            {
                // Reset the current result list
                m_searchResults = null;
                // Clearing the search restores the full list from the cache without fetching
                // again.
                LoadList(false);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Orders m_curList by the sort column and rebuilds every grid row, tagging each with its
        /// entry's UniqueID. Descending order reads the ascending list backwards, and a null
        /// m_curList triggers a full LoadList instead.
        /// </summary>
        internal void SortGrid()
        {
            if (m_curList == null)
            {
                LoadList(true);
                return;
            }

            // Case-insensitive keys, so "adams" and "Adams" sort together.
            SortedList tempList = CollectionsUtil.CreateCaseInsensitiveSortedList();
            ContactItem entry;
            string val = string.Empty;
            DirColumns sortType = DirColumns.Name;
            int i;

            // A column without a Tag or one that cannot sort, such as an image column, falls back
            // to the Name column; sortType then keeps its Name default.
            if (grdDir.Columns[sortCol].Tag != null && 
                grdDir.Columns[sortCol].SortMode != DataGridViewColumnSortMode.NotSortable)
            {
                sortType = (DirColumns)grdDir.Columns[sortCol].Tag;
            }
            else // else see if there is a name column to sort on
            {
                for (i = 0; i < grdDir.Columns.Count; i++) 
                {
                    if (grdDir.Columns[i].Tag != null && grdDir.Columns[i].Tag.Equals(DirColumns.Name))
                    {
                        sortCol = i;
                        break;
                    }
                }
                
            }

            // Set the "sort glyph" on the correct column
            if (ascending)
                grdDir.Columns[sortCol].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            else
                grdDir.Columns[sortCol].HeaderCell.SortGlyphDirection = SortOrder.Descending;

            // Build the sort lookup table
            for (i = 0; i < m_curList.Count; i++)
            {
                entry = m_curList[i];
                val = string.Empty;
                // Columns with no case here, such as Blf and PresenceState, get an empty value, so
                // their keys order by UniqueID alone.
                switch (sortType)
                {
                    case DirColumns.Name:
                        val = entry.Name.ToString();
                        // Name falls back to company and then number, so entries without names
                        // still sort by something visible.
                        if (val.Length == 0)
                            val = entry.Company;
                        if (string.IsNullOrEmpty(val))
                            val = entry.Number;
                        break;
                    case DirColumns.PrimaryNumber:
                        val = entry.Number;
                        break;
                    case DirColumns.EMail:
                        val = entry.EMail;
                        break;
                    case DirColumns.Title:
                        val = entry.Title;
                        break;
                    case DirColumns.Department:
                        val = entry.Department;
                        break;
                    case DirColumns.Location:
                        val = entry.Location;
                        break;
                    case DirColumns.AlternateNumbers:
                        // Alternate numbers sort by the first alternate only.
                        if (entry.AlternateNumbers.Count > 0)
                        {
                            val = entry.AlternateNumbers[0].Number;
                        }
                        break;
                    case DirColumns.AssistantName:
                        val = entry.AssistantName;
                        break;
                    case DirColumns.AssistantNumber:
                        val = entry.AssistantNumber;
                        break;
                    case DirColumns.SupervisorName:
                        val = entry.SupervisorName;
                        break;
                    case DirColumns.SupervisorNumber:
                        val = entry.SupervisorNumber;
                        break;
                    case DirColumns.Notes:
                        val = entry.Notes;
                        break;
                    case DirColumns.Address:
                        val = entry.StreetAddress;
                        break;
                    case DirColumns.City:
                        val = entry.City;
                        break;
                    case DirColumns.State:
                        val = entry.StateProvince;
                        break;
                    case DirColumns.PostalCode:
                        val = entry.PostalCode;
                        break;
                    case DirColumns.Country:
                        val = entry.Country;
                        break;
                    case DirColumns.CompanyName:
                        val = entry.Company;
                        break;
                    case DirColumns.ExtensionName:
                        val = entry.ExtensionName;
                        break;
                }
                // Null fields sort like empty ones.
                if (val == null)
                {
                    val = string.Empty;
                }
                // For sorted in-Uc lists put on entries without names numerically
                if (val.Length == 0 && ascending && m_InUc)
                {
                    if (!string.IsNullOrEmpty(entry.Number))
                    {
                        // Example: an unnamed entry with number 1234 gets the key "z1234", which
                        // sorts after names that begin with a letter before z, numbered entries
                        // ordering among themselves by number. An entry with no number goes nearer
                        // the end under ten z characters.
                        val = "z" + entry.Number;
                    }
                    else
                        val = "zzzzzzzzzz";
                }
                // Appending " " and the UniqueID keeps keys unique when values are equal. For
                // example, two "Smith" entries become "Smith id1" and "Smith id2" and both stay in
                // the list.
                val += " ";
                val += entry.UniqueID;
                try
                {
                    // A repeated key, meaning the same value and the same UniqueID, is logged and
                    // left out, so that entry appears only once.
                    if (!tempList.ContainsKey(val))
                    {
                        tempList.Add(val, entry);
                    }
                    else
                    {
                        LogUtil.Log("Duplicate Entry for " + val);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("Error Adding sort key " + val + ": " + ex.Message);
                }
            }

            // Reload the list
            grdDir.SuspendLayout();


            // Rows are recreated, which drops the BLF indexes cached in cell Tags, as in LoadList.
            grdDir.Rows.Clear();
            if (tempList.Count > 0)
            {
                grdDir.Rows.Add(tempList.Count);
                for (int j = 0; j < tempList.Count; j++)
                {
                    if (ascending)
                    {
                        entry = (ContactItem)tempList.GetByIndex(j);
                    }
                    else
                    {
                        // Descending order: row 0 gets the last key, row 1 the one before it, and
                        // so on.
                        entry = (ContactItem)tempList.GetByIndex(tempList.Count - (1 + j));
                    }

                    // Add a row for each directory entry
                    grdDir.Rows[j].Tag = entry.UniqueID; // Save for identification

                    // Apply filter on hidden status
                    if ((entry.IsHidden == true) && (m_showHidden == false))
                    {
                        // Rows stay in place but are hidden, so row indexes still match the sorted
                        // order.
                        grdDir.Rows[j].Visible = false;
                    }
                    else
                    {
                        grdDir.Rows[j].Visible = true;
                    }
                }
            }
            grdDir.ResumeLayout();
            grdDir.Refresh();

        }

        /// <summary>
        /// Finds the row tagged with the entry's UniqueID and updates only that row's visibility
        /// and drawing, without sorting again.
        /// </summary>
        public void UpdateRow(ContactItem entry)
        {
            // Find the right row
            for (int i = 0; i < grdDir.Rows.Count; ++i)
            {
                if (entry.UniqueID.Equals(grdDir.Rows[i].Tag))
                {
                    UpdateRow(entry, i);
                    break;
                }
            }
        }

        /// <summary>
        /// Invalidating the row makes the virtual grid request every cell value again from the
        /// entry.
        /// </summary>
        internal void UpdateRow(ContactItem entry, int row)
        {
            grdDir.Rows[row].Visible = (m_showHidden || (entry.IsHidden == false));
            grdDir.InvalidateRow(row);
        }

        /// <summary>
        /// Splits a lower-case candidate name by display mode and checks the typed parts as
        /// prefixes. With both parts given, both must match; with only a last name, just the last;
        /// otherwise just the first. An empty first part matches every candidate, because every
        /// string starts with "".
        /// </summary>
        internal bool IsMatch(String test, String first, String last)
        {
            bool ret = false;
            string first_name = string.Empty;
            string last_name = string.Empty;
            int pos;

            // Check format of entry
            if (FullName.DisplayMode == NameDisplayModes.FirstLast)
            {
                // Check for first Space
                pos = test.IndexOf(' ');
                // Example in FirstLast mode: "john smith" splits into first "john" and last
                // "smith", so a search for first "jo" and last "sm" matches.
                if (pos < 0)
                {
                    first_name = test;
                }
                else if (pos == 0)
                {
                    // Leading space - grab rest of string for last name only
                    last_name = test.Substring(1);
                }
                else
                {
                    first_name = test.Substring(0, pos);
                    last_name = test.Substring(pos + 1).Trim();
                }

            }
            else if (FullName.DisplayMode == NameDisplayModes.LastFirst)
            {
                // Example in LastFirst mode: "smith, john" splits into last "smith" and first
                // "john"; the first part is trimmed of the space after the comma.
                pos = test.IndexOf(',');
                if (pos < 0)
                {
                    last_name = test;
                }
                else if (pos == 0)
                {
                    // Leading comma - grab rest of string for first name only
                    first_name = test.Substring(1);
                }
                else
                {
                    last_name = test.Substring(0, pos);
                    first_name = test.Substring(pos + 1).Trim();
                }
            }
            else // Other
            {
                // The other modes split on the first space with the last name first, so "smith
                // john" gives last "smith" and first "john".
                pos = test.IndexOf(' ');
                if (pos < 0)
                {
                    last_name = test;
                }
                else if (pos == 0)
                {
                    // Leading space - grab rest of string for first name only
                    first_name = test.Substring(1);
                }
                else
                {
                    last_name = test.Substring(0, pos);
                    first_name = test.Substring(pos + 1).Trim();
                }
            }

            // Check for matches
            if (last.Length > 0)
            {
                // The first name is only tested once the last name matches.
                if (first.Length > 0)
                {
                    if (last_name.StartsWith(last))
                    {
                        ret = first_name.StartsWith(first);
                    }
                }
                else
                {
                    ret = last_name.StartsWith(last);
                }
            }
            else
            {
                ret = first_name.StartsWith(first);
            }
            return (ret);
        }

        /// <summary>
        /// Fills imgBlf with the eight BLF images in IMG_ order, keyed by their index as a string,
        /// and loads the tooltip arrow icons. Errors are logged and can leave the list partly
        /// filled.
        /// </summary>
        private void LoadImages()
        {
            try
            {
                int idx = 0;
                // Cleared first so another Initialize call does not add a second set and shift the
                // indexes.
                imgBlf.Images.Clear();
                Bitmap base_img = new Bitmap(CtiClientCommon.Properties.Resources.idle20);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.busy20);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.ringing20);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.dnd20);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.forward20);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                // Index 5, which has no IMG_ constant.
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.static_ring);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                // The 24-pixel call direction images are scaled to 20x20 to match the others, and
                // magenta becomes transparent.
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.Inbound_Designator_24, new Size(20, 20));
                base_img.MakeTransparent(Color.Magenta);
                imgBlf.Images.Add(idx.ToString(), base_img);
                idx++;
                base_img = new Bitmap(CtiClientCommon.Properties.Resources.Outbound_Designator_24, new Size(20, 20));
                base_img.MakeTransparent(Color.Magenta);
                imgBlf.Images.Add(idx.ToString(), base_img);

                // These arrows are used only in the call tooltip, not in the grid.
                m_inIcon = CtiClientCommon.Properties.Resources.ArrowLeft.ToBitmap();
                m_inIcon.MakeTransparent(Color.Magenta);
                m_outIcon = CtiClientCommon.Properties.Resources.ArrowRight.ToBitmap();
                m_outIcon.MakeTransparent(Color.Magenta);
            }
            catch (Exception e)
            {
                LogUtil.Log("frmDirectory.LoadImages error: " + e.Message);
            }
        }

        /// <summary>
        /// A listener add is handled exactly like an update: it is marshalled to the UI thread and
        /// then merged into m_contacts by EntryUpdate.
        /// </summary>
        public void EntryAdd(ContactItem entry)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EntryChangedEvent(EntryAdd), new object[] { entry });
                return;
            }
            EntryUpdate(entry);
        }

        /// <summary>
        /// Removes the row tagged with the entry's UniqueID after marshalling to the UI thread.
        /// m_contacts and m_curList are not changed here.
        /// </summary>
        public void EntryDelete(ContactItem entry)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EntryChangedEvent(EntryDelete), new object[] { entry });
                return;
            }
            int idx = -1;
            for (int i = 0; i < grdDir.Rows.Count; i++)
            {
                if (entry.UniqueID.Equals(grdDir.Rows[i].Tag))
                {
                    idx = i;
                    break;
                }
            }
            if (idx >= 0)
            {
                // Only the first matching row is removed.
                grdDir.Rows.RemoveAt(idx);
            }
        }

        /// <summary>
        /// Replaces the cached entry with the same UniqueID, or appends it when it is new, then
        /// reloads the view from the cache. The reload shows the full list filtered by the hidden
        /// flag.
        /// </summary>
        public void EntryUpdate(ContactItem entry)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EntryChangedEvent(EntryUpdate), new object[] { entry });
                return;
            }
            int idx;
            // Matches by UniqueID, so an incoming object replaces the cached instance rather than
            // merging field by field.
            idx = m_contacts.IndexOf(entry.UniqueID);
            if (idx >= 0)
            {
                m_contacts[idx] = entry;
                LoadList(false);
            }
            else
            {
                m_contacts.Add(entry);
                LoadList(false);
            }
            grdDir.Refresh();
        }

        /// <summary>
        /// Adds an organization unless one with the same name or the same ID is already cached;
        /// duplicates are only logged. Unlike the other handlers it does not marshal to the UI
        /// thread.
        /// </summary>
        public void OrgAdd(Organization org)
        {
            if (m_orgs.Find(org.Name) == null && m_orgs.FindByID(org.UniqueID) == null)
            {
                m_orgs.Add(org);
            }
            else
            {
                LogUtil.Log("DirPanel.OrgAdd Ignore Add of duplicate org {0}", org.Name);
            }
        }

        /// <summary>
        /// Drops an organization from the cache if present, then clears its name from every
        /// contact: Department in internal panels, Company otherwise. An organization that was not
        /// cached is still cleared from contacts by its incoming name.
        /// </summary>
        public void OrgDelete(Organization org)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OrganizationChangedEvent(OrgDelete), new object[] { org });
                return;
            }
            Organization cur = m_orgs.FindByID(org.UniqueID);
            if (cur == null)
            {
                cur = org;
            }
            else
            {
                m_orgs.Remove(cur);
            }
            if (m_internal)
            {
                m_contacts.DepartmentRemove(cur.Name);
            }
            else
            {
                m_contacts.CompanyRemove(cur.Name);
            }
            grdDir.Refresh();
        }

        /// <summary>
        /// Renames an organization: matching contact fields are renamed first, then the cached
        /// organization takes the new name and member keys. Nothing happens when the ID is unknown
        /// or the names differ only in case, so member-key changes alone are not copied.
        /// </summary>
        public void OrgUpdate(Organization org)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OrganizationChangedEvent(OrgUpdate), new object[] { org });
                return;
            }
            Organization cur = m_orgs.FindByID(org.UniqueID);
            // Compared case-insensitively; for example "Sales" to "SALES" is not treated as a
            // rename.
            if (cur != null && String.Compare(cur.Name, org.Name, true) != 0)
            {
                if (m_internal)
                {
                    m_contacts.DepartmentRename(cur.Name, org.Name);
                }
                else
                {
                    m_contacts.CompanyRename(cur.Name, org.Name);
                }
                grdDir.Refresh();
                // The cached name changes only after the contact fields have been renamed from the
                // old name.
                cur.Name = org.Name;
                cur.MemberKeys.Clear();
                foreach (string key in org.MemberKeys)
                {
                    cur.MemberKeys.Add(key);
                }
            }
        }

        /// <summary>
        /// Ignores the merged list and fetches everything from the directory again, on the UI
        /// thread.
        /// </summary>
        public void MergeEntries(ContactList changedEntries)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EntriesMergedEvent(MergeEntries), new object[] { changedEntries });
                return;
            }
            LoadList(true);
        }

        /// <summary>
        /// A click on an alternate-numbers cell opens a popup under the cell listing the entry's
        /// alternates. Choosing one sets it as the entry's current alternate through menu_Click.
        /// Clicks on other columns only record the column.
        /// </summary>
        private void grdDir_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            cbCol = e.ColumnIndex;
            if (DirColumns.AlternateNumbers.Equals(grdDir.Columns[cbCol].Tag))
            {
                // Saved in fields because the popup's item handler runs later and gets no cell
                // arguments.
                cbRow = e.RowIndex;
                cmAlt.Items.Clear();
                ContactItem entry = null;
                // Header clicks give RowIndex -1 and are ignored here.
                if (cbRow >= 0 && cbRow < grdDir.RowCount)
                {
                    string id = (string)grdDir.Rows[cbRow].Tag;
                    System.Windows.Forms.ToolStripMenuItem menu_item;
                    if (id != null)
                    {
                        entry = m_contacts.FindById(id);
                    }
                    if (entry == null)
                    {
                        return;
                    }
                    if (entry.AlternateNumbers.Count > 0)
                    {
                        foreach (AlternateNumber alt in entry.AlternateNumbers)
                        {
                            menu_item = new System.Windows.Forms.ToolStripMenuItem(alt.Number);
                            cmAlt.Items.Add(menu_item);
                            menu_item.Click += new EventHandler(menu_Click);
                        }

                        // The display rectangle places the popup at the cell's bottom-left corner
                        // in grid coordinates.
                        Rectangle cellrect = this.grdDir.GetCellDisplayRectangle(cbCol, cbRow, true);

                        Console.WriteLine("Popup at {0}, {1}", cellrect.Left, cellrect.Bottom);
                        cmAlt.Show(this.grdDir, cellrect.Left, cellrect.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the chosen alternate number the entry's current alternate and redraws the cell,
        /// which CellValueNeeded then fills with that number instead of the first alternate.
        /// </summary>
        private void menu_Click(object sender, EventArgs e)
        {
            string id = (string)grdDir.Rows[cbRow].Tag;
            if (id != null)
            {
                // The entry is looked up in the displayed list by the row Tag saved when the popup
                // opened.
                ContactItem entry = m_curList.FindById(id);
                if (entry == null)
                {
                    return;
                }
                System.Windows.Forms.ToolStripMenuItem mi = (System.Windows.Forms.ToolStripMenuItem)sender;
                entry.CurrentAlternate = mi.Text;
                grdDir.InvalidateCell(cbCol, cbRow);
                Console.WriteLine("Row " + cbRow.ToString() + " Update alternate for " + entry.Name);
            }
        }


        /// <summary>
        /// Logs grid data errors instead of letting the grid show its default error dialog.
        /// </summary>
        private void grdDir_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            LogUtil.Log(string.Format("DirPanel: Data Error {0}, {1}", e.RowIndex, e.ColumnIndex));
        }

        /// <summary>
        /// A right-click replaces the selection with the row under the pointer, so the context menu
        /// and CurrentEntry act on that row. curRow is recorded for every mouse button, including
        /// -1 on the header.
        /// </summary>
        private void grdDir_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            curRow = e.RowIndex;
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Deselects through the live collection until it is empty, because each
                    // deselection removes that row from SelectedRows.
                    while (grdDir.SelectedRows.Count > 0)
                    {
                        grdDir.SelectedRows[0].Selected = false;
                    }
                    if (curRow >= 0 && curRow < grdDir.Rows.Count)
                    {
                        if (grdDir.Rows[curRow].Tag != null)
                            grdDir.Rows[curRow].Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirPanel Set Row Selection Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Supplies cell content for the virtual grid. The entry is found by the row's UniqueID Tag
        /// in m_curList, text columns get the field or an empty string, and image columns get a BLF
        /// or presence image. Errors are logged and leave the cell empty.
        /// </summary>
        private void grdDir_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // Ignore rows beyond the current list
                if (e.RowIndex >= m_curList.Count)
                {
                    return;
                }
                // Rows that SortGrid has not tagged yet, such as the empty rows LoadList adds
                // first, have no Tag and stay empty.
                string id = (string)grdDir.Rows[e.RowIndex].Tag;
                if (id == null)
                {
                    return;
                }
                ContactItem entry = m_curList.FindById(id);
                if (entry == null)
                {
                    return;
                }
                string val = string.Empty;
                // The Tag is a DirColumns value; a column without one throws and is logged by the
                // outer catch.
                DirColumns qac = (DirColumns)grdDir.Columns[e.ColumnIndex].Tag;
                int i;
                object tag;
                DeviceDescriptor desc;

                switch (qac)
                {
                    case DirColumns.Name:
                        // Unlike sorting, the displayed Name does not fall back to company or
                        // number.
                        val = entry.Name.ToString();
                        break;
                    case DirColumns.ExtensionName:
                        val = entry.ExtensionName;
                        break;
                    case DirColumns.PrimaryNumber:
                        val = entry.Number;
                        break;
                    case DirColumns.EMail:
                        val = entry.EMail;
                        break;
                    case DirColumns.Title:
                        val = entry.Title;
                        break;
                    case DirColumns.Department:
                        val = entry.Department;
                        break;
                    case DirColumns.Location:
                        val = entry.Location;
                        break;
                    case DirColumns.AlternateNumbers:
                        Console.WriteLine("Row " + e.RowIndex.ToString() + " alternate for " + entry.Name.ToString());
                        // The alternate picked from the popup wins; otherwise the first alternate
                        // is shown.
                        if (entry.CurrentAlternate != null && entry.CurrentAlternate.Length > 0)
                        {
                            val = entry.CurrentAlternate;
                        }
                        else if (entry.AlternateNumbers.Count > 0)
                        {
                            val = entry.AlternateNumbers[0].Number;
                        }
                        break;
                    case DirColumns.AssistantName:
                        val = entry.AssistantName;
                        break;
                    case DirColumns.AssistantNumber:
                        val = entry.AssistantNumber;
                        break;
                    case DirColumns.SupervisorName:
                        val = entry.SupervisorName;
                        break;
                    case DirColumns.SupervisorNumber:
                        val = entry.SupervisorNumber;
                        break;
                    case DirColumns.Notes:
                        val = entry.Notes;
                        break;
                    case DirColumns.Address:
                        val = entry.StreetAddress;
                        break;
                    case DirColumns.City:
                        val = entry.City;
                        break;
                    case DirColumns.State:
                        val = entry.StateProvince;
                        break;
                    case DirColumns.PostalCode:
                        val = entry.PostalCode;
                        break;
                    case DirColumns.Country:
                        val = entry.Country;
                        break;
                    case DirColumns.CompanyName:
                        val = entry.Company;
                        break;
                    case DirColumns.Blf:
                        // Idle is the default for entries with no device and when the lookup below
                        // throws.
                        e.Value = imgBlf.Images[IMG_IDLE];
                        try
                        {
                            i = 0;
                            // A cached index from UpdateImage or an earlier draw is used without
                            // querying devices.
                            tag = grdDir.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;
                            if (tag != null)
                            {
                                i = Convert.ToInt32(tag);
                                e.Value = imgBlf.Images[i];
                            }
                            else
                            {
                                desc = m_client.GetDevices().FindByNumber(entry.Number);
                                if (desc != null)
                                {
                                    i = StateToImage(desc);
                                    // The computed index is cached in the cell Tag, so later draws
                                    // skip the device lookup until the rows are rebuilt.
                                    grdDir.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = i;
                                    e.Value = imgBlf.Images[i];
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Set image Error: " + ex.Message);
                        }
                        // Returns here so the text assignment after the switch does not overwrite
                        // the image.
                        return;     // Skip the setvalue below
                    case DirColumns.PresenceState:
                        try
                        {
                            // The placeholder shows when there is no table, no item for this
                            // contact, or an Unknown status.
                            e.Value = NullImage;

                            if(m_PresenceContactItems != null)
                            {
                                pci = (PresenceContactItem)m_PresenceContactItems[entry.UniqueID];
                                if (pci != null)
                                {
                                    if (pci.PresenceStatus != PresenceCommon.PresenceStates.Unknown)
                                    {
                                        if(m_client.PresenceClient != null)
                                            m_presenceImages = m_client.PresenceClient.StateImagesSmall;
                                        if (m_presenceImages != null)
                                        {
                                            // The presence status value is the index into the
                                            // state image list.
                                            e.Value = m_presenceImages.Images[(int)pci.PresenceStatus];
                                        }
                                    }
                                }
                            }
                        }catch(Exception ex)
                        {
                            LogUtil.Log("DirPanel.grdDir_CellValueNeeded: " + ex.Message);
                        }
                        return;     // Skip the setvalue below
                }
                // Missing fields display as empty text.
                if (val == null)
                {
                    val = string.Empty;
                }
                e.Value = val;
            }
            catch (Exception ex)
            {
                LogUtil.Log("DirPanel grdDir_CellValueNeeded Error: " + ex.Message);
            }
        }

        /// <summary>
        /// True only when the printer dialog closes with OK.
        /// </summary>
        internal bool ConfirmPrinter()
        {
            // Check for valid printer
            bool ret = false;
            frmPrinter frm = new frmPrinter();
            DialogResult result = frm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                ret = true;
            }
            return (ret);
        }
        /// <summary>
        /// Formats a duration as [h:]mm:ss with whole seconds rounded from TotalSeconds and
        /// negative spans clamped to zero. Examples: 65 seconds gives "01:05" and 3725 seconds
        /// gives "1:02:05"; hours are not padded.
        /// </summary>
        protected string convertSecondsToString(TimeSpan ts)
        {
            StringBuilder sb = new StringBuilder();
            long l;
            int spanSecs = Convert.ToInt32(ts.TotalSeconds);
            if (spanSecs < 0)
                spanSecs = 0;
            // The hours part appears only for an hour or more, and the minutes that follow always
            // have two digits.
            if (spanSecs >= 3600)
            {
                sb.Append(spanSecs / 3600);
                sb.Append(':');
                spanSecs = spanSecs % 3600;
            }

            l = spanSecs / 60;
            // Minutes and seconds get a leading zero below 10.
            if (l < 10)
                sb.Append('0');
            sb.Append(l);

            spanSecs = spanSecs % 60;
            sb.Append(':');
            if (spanSecs < 10)
                sb.Append('0');
            sb.Append(spanSecs);
            return (sb.ToString());
        }
        #endregion // MEMBERS

        /// <summary>
        /// Enlarges the owner-drawn tooltip to make room for the icon drawn at its left: 51 extra
        /// pixels of width and a height of at least 34.
        /// </summary>
        private void toolTipPresence_Popup(object sender, PopupEventArgs e)
        {
            try
            {
                int pad = 51;
                int width = e.ToolTipSize.Width + pad;
                int height = e.ToolTipSize.Height;
                if (height < 34)
                    height = 34;
                e.ToolTipSize = new Size(width, height);
            }catch(Exception ex)
            {
                (m_client as ITelephonyApplication).Log("DirPanel.toolTipPresence_Popup: " + ex.Message);
            }
        }

        /// <summary>
        /// Draws the tooltip text, then the image held in the tooltip's Tag. CellMouseEnter must
        /// set that Tag to an Image before the tooltip shows.
        /// </summary>
        private void toolTipPresence_Draw(object sender, DrawToolTipEventArgs e)
        {
            try
            {
                e.DrawBackground();
                e.DrawBorder();
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                // Far line alignment puts the text at the bottom of its area.
                sf.LineAlignment = StringAlignment.Far;
                // Text starts 35 pixels in, past the icon drawn at (2, 2).
                Rectangle newRect = new Rectangle(35, 0, e.Bounds.Width - 35, e.Bounds.Height);
                e.Graphics.DrawString(e.ToolTipText, e.Font, System.Drawing.Brushes.Black, newRect, sf);
                e.Graphics.DrawImage((Image)toolTipPresence.Tag, 2, 2);
            }
            catch (Exception ex)
            {
                (m_client as ITelephonyApplication).Log("DirPanel.toolTipPresence_Draw: " + ex.Message);
            }
        }

        /// <summary>
        /// For internal panels, shows a custom tooltip over presence column 0 and, when
        /// current-call display is on, over BLF column 1, turning the grid's own cell tooltips off
        /// meanwhile. ColumnIndex is the collection index, so these columns are found even after
        /// the user reorders them.
        /// </summary>
        private void grdDir_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (this.IsInternal)
                {
                    // Column 0 shows presence, column 1 shows the BLF state
                    if (e.ColumnIndex == 0 || (e.ColumnIndex == 1 && m_client.CurSettings.BlfSettings.ShowCurrentCall) )
                    {
                        // Turned off first so the grid's built-in cell tooltip does not appear
                        // beside the custom one.
                        this.grdDir.ShowCellToolTips = false;

                        // Ignore rows beyond the current list
                        if (e.RowIndex >= m_curList.Count)
                        {
                            return;
                        }
                        string id = (string)grdDir.Rows[e.RowIndex].Tag;
                        if (id == null)
                        {
                            return;
                        }
                        ContactItem entry = m_curList.FindById(id);
                        if (entry == null)
                        {
                            return;
                        }

                        if (e.ColumnIndex == 0)
                        {
                            if (m_PresenceContactItems != null)
                            {
                                pci = (PresenceContactItem)m_PresenceContactItems[entry.UniqueID];
                                if (pci != null)
                                {
                                    if (pci.PresenceStatus != PresenceCommon.PresenceStates.Unknown)
                                    {
                                        // The large presence image becomes the tooltip icon; a 1x1
                                        // blank bitmap is used when there is no state to show.
                                        this.toolTipPresence.Tag = m_client.PresenceClient.StateImagesLarge.Images[(int)pci.PresenceStatus];
                                    }
                                    else
                                    {
                                        this.toolTipPresence.Tag = new Bitmap(1, 1);
                                    }
                                }
                                else
                                {
                                    this.toolTipPresence.Tag = new Bitmap(1, 1);
                                }
                            }else
                            {
                                this.toolTipPresence.Tag = new Bitmap(1, 1);
                            }
                            // The text comes from the presence client for the presence item looked
                            // up above.
                            this.toolTipPresence.SetToolTip(this.grdDir, m_client.PresenceClient.GetToolTipText(pci));
                        }
                        else if (e.ColumnIndex == 1)
                        {
                            DeviceDescriptor desc = m_client.GetDevices().FindByNumber(entry.Number);
                            // No tooltip is set for a device without a current call.
                            if (desc == null || desc.CurrentCall == null)
                            {
                                return;
                            }
                            string msg = string.Empty;
                            DateTime dt = desc.CurrentCall.LastStateChangeTime;
                            // For a call in voicemail the duration counts from when the call
                            // connected, otherwise from the call's last state change.
                            if (desc.CurrentCall.State == ElriNia.CallStates.VoiceMail)
                            {
                                dt = desc.CurrentCall.ConnectTime;
                            }

                            // The elapsed time up to now, for example 00:42 for a call that
                            // changed state 42 seconds ago.
                            TimeSpan ts = DateTime.Now.Subtract(dt);
                            string durationString = this.convertSecondsToString(ts);
                            if (desc.CurrentCall.Inbound)
                            {
                                if (m_inIcon != null)
                                {
                                    this.toolTipPresence.Tag = m_inIcon;
                                }
                                msg = Constants.Strings.GetString("Inbound");
                                // Inbound tooltip layout: label, four spaces and duration on the
                                // first line, caller ID next, caller name on a third line when
                                // present.
                                msg += "    ";
                                msg += durationString;
                                msg += "\r\n";
                                msg += desc.CurrentCall.CallerID;
                                if (!string.IsNullOrEmpty(desc.CurrentCall.CallerName))
                                {
                                    msg += "\r\n";
                                    msg += desc.CurrentCall.CallerName;
                                }
                            }
                            else
                            {
                                if (m_outIcon != null)
                                {
                                    this.toolTipPresence.Tag = m_outIcon;
                                }
                                msg = Constants.Strings.GetString("Outbound");
                                // Outbound tooltip layout: label, a tab and duration, then the
                                // called number and, if present, the called name.
                                msg += "\t";
                                msg += durationString;
                                msg += "\r\n";
                                msg += desc.CurrentCall.CalledID;
                                if (!string.IsNullOrEmpty(desc.CurrentCall.CalledName))
                                {
                                    msg += "\r\n";
                                    msg += desc.CurrentCall.CalledName;
                                }
                            }
                            this.toolTipPresence.SetToolTip(this.grdDir, msg);

                        }
                        // Returns without turning cell tooltips back on while the pointer stays on
                        // these columns; CellMouseLeave and other cells restore them.
                        return;
                    }
                }
                // Any other cell, or any cell of a contact list, uses the grid's normal cell
                // tooltips.
                this.grdDir.ShowCellToolTips = true;
            }
            catch (Exception ex)
            {
                (m_client as ITelephonyApplication).Log("DirPanel.grdDir_CellMouseEnter: " + ex.Message);
            }
        }

        /// <summary>
        /// Leaving column 0 or 1 of an internal panel clears the custom tooltip text; leaving any
        /// cell turns the grid's cell tooltips back on.
        /// </summary>
        private void grdDir_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (this.IsInternal)
                {
                    if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                    {
                        this.toolTipPresence.SetToolTip(this.grdDir, string.Empty);
                    }
                }                
                this.grdDir.ShowCellToolTips = true;
            }
            catch (Exception ex)
            {
                (m_client as ITelephonyApplication).Log("DirPanel.grdDir_CellMouseLeave: " + ex.Message);
            }
        }
    } // End Panel
}
