/*
 * Checks that a typed shared folder path allows a file to be written and then deleted, copies a
 * chosen source folder into it through a copy dialog, and opens a client configuration dialog
 * seeded from stored settings. The path text box sets whether the test and load buttons are
 * enabled, and both buttons run the same probe: write a file with a GUID name, then delete it. The
 * client list is filled on Load and sorted by whichever column header is clicked, using
 * ListViewItemComparer. A right click on a row selects it and opens the context menu. The isJapan
 * and systemMode values are read when the add button is clicked, so values set before then decide
 * the dialog's mode.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Constants;
using ElriNia;
using TorvoTix.UdpEvent;

namespace ServiceConfig
{
    /// <summary>
    /// Panel to check a shared install folder, copy client setup files there and open per-user
    /// client setup.
    /// </summary>
    public class clientInstalls : System.Windows.Forms.UserControl
    {
        #region Member Variables
        /// <summary>
        /// When true, CtiOnly no longer selects the CTI variants in btnAdd_Click, and the non-CTI
        /// choice is made instead.
        /// </summary>
        private bool _isJapan;
        /// <summary>
        /// Copied into both the settings object and the client dialog in btnAdd_Click.
        /// </summary>
        private int  _systemMode;
        #endregion

        #region Embedded classes
        /// <summary>
        /// Orders list rows by the text of one column; lvClients_ColumnClick creates a new one for
        /// each header click.
        /// </summary>
        public class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Zero-based index into SubItems, where index 0 is the item's own text.
            /// </summary>
            private int _column;
            public int Column
            {
                get { return _column;}
                set { _column = value;}
            }

            public ListViewItemComparer(int column)
            {
                _column = column;
            }

            /// <summary>
            /// Compares the text of one column. The index must exist in both items' SubItems, or an
            /// ArgumentOutOfRangeException reaches the caller's log.
            /// </summary>
            public int Compare(object o1, object o2)
            {
                
                ListViewItem lvi1 = (ListViewItem)o1;
                ListViewItem lvi2 = (ListViewItem)o2;
                // Example: for rows holding "installed" and "pending" in column 1, the result is
                // negative, so the "installed" row comes first.
                string sCol1 = lvi1.SubItems[_column].Text;
                string sCol2 = lvi2.SubItems[_column].Text;
                // Culture-aware text compare, so "10" sorts before "9". Order is always ascending;
                // clicking the same column twice does not reverse it.
                return String.Compare(sCol1, sCol2);
            }
        }
        #endregion

        #region Properties
        public bool isJapan
        {
            get { return _isJapan; }
            set { _isJapan = value; }
        }
        public int systemMode
        {
            get { return _systemMode; }
            set { _systemMode = value; }
        }
		#endregion
		
		/// <summary>
		/// Reads and writes the text box directly, so assigning a different value raises
		/// TextChanged and updates which buttons are enabled.
		/// </summary>
		public String UncPath{
			get{ return txtUncPath.Text; }
			set{txtUncPath.Text = value;}
		}

        #region Windows Form Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCleanup;
        private System.Windows.Forms.Button btnTestUnc;
        private System.Windows.Forms.Button btnLoadCD;
        private System.Windows.Forms.TextBox txtUncPath;
        private System.Windows.Forms.Label lblUncPath;
        private System.Windows.Forms.ListView lvClients;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;

        /// <summary>
        /// Builds the child controls only; the list is filled later, on Load.
        /// </summary>
        public clientInstalls()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Rebuilds the list from two fixed rows. BeginUpdate and EndUpdate stop the control
        /// redrawing for each row.
        /// </summary>
        private void  UpdateListView()
        {
            try
            {
                lvClients.BeginUpdate();
                // Clearing first means repeated calls replace the rows instead of adding to them.
                lvClients.Items.Clear();

                ListViewItem lvi = new ListViewItem();
                // Sub-items take the row's font and colours.
                lvi.UseItemStyleForSubItems = true;
                lvi.Text = "foo@here.example";
                lvi.SubItems.Add("installed");
                lvClients.Items.Add(lvi);

                lvi = new ListViewItem();
                lvi.UseItemStyleForSubItems = true;
                lvi.Text = "bar@here.example";
                lvi.SubItems.Add("pending");
                lvClients.Items.Add(lvi);

                lvClients.EndUpdate();

                // Selects and focuses the first row so the keyboard starts there.
                if(lvClients.Items.Count > 0)
                {
                    lvClients.Items[0].Selected = true;
                    lvClients.Select();
                }
            }
            catch(Exception ex){LogUtil.Log("clientInstalls.UpdateListView: {0}", ex.Message);}
        }
        #endregion

        /// <summary>
        /// Fills a client configuration dialog from a new settings object, choosing one client
        /// variant from the license flags, and copies edited values back on OK.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A new settings object is made on each click, and it gets this panel's SystemMode
                // before its other properties are read.
                ElriNia.CygSettings settings  = new ElriNia.CygSettings();
                settings.SystemMode         = _systemMode;
                ServiceConfig.frmClientConfig frmClientSetUp  = new ServiceConfig.frmClientConfig();
                // The phone flag is checked before the outside flag. CtiOnly picks the CTI variant
                // unless _isJapan is set, and Phone is used when neither flag is present.
                if((settings.License & ElriNia.LicenseMode.Superior) == ElriNia.LicenseMode.Superior)
                {
                    // Superior is tested first, so a license with both the Superior and Basic bits
                    // set gets a Superior variant. Example: Superior with CtiOnly and isJapan
                    // false sets AttendCti; the same with isJapan true sets Window.
                    if(settings.CtiOnly && !_isJapan)
                        frmClientSetUp.AttendCti = true;
                    else frmClientSetUp.Window       = true;
                }
                else if((settings.License & ElriNia.LicenseMode.Basic) == ElriNia.LicenseMode.Basic)
                {
                    // Reads the property rather than the field; both return _isJapan. Basic with
                    // CtiOnly and isJapan false sets AssistCti, otherwise Toolbar.
                    if(settings.CtiOnly && !isJapan)
                        frmClientSetUp.AssistCti = true;
                    else frmClientSetUp.Toolbar  = true;
                }
                else
                frmClientSetUp.Phone               = true;
                // The extension, trial and mode values are passed whichever variant was chosen.
                frmClientSetUp.Ext                 = settings.CtiExtension;
                frmClientSetUp.Trial               = settings.TrialMode;
                frmClientSetUp.CTI                 = settings.CtiMode;
                // SIP is always the opposite of CTI.
                frmClientSetUp.SIP                 = !settings.CtiMode;
                frmClientSetUp.SipExt              = settings.Extension;
                frmClientSetUp.SystemMode          = _systemMode;
                frmClientSetUp.User                = settings.UserName;
                // The dialog receives the stored user name and password for editing.
                frmClientSetUp.Pass                = settings.Password;
                // Values go back into settings only on OK. Cancel leaves them as loaded.
                if(frmClientSetUp.ShowDialog() == DialogResult.OK)
                {
                    // Only these five values are read back; the variant flags, Trial and SIP are
                    // not.
                    settings.CtiMode      = frmClientSetUp.CTI;
                    settings.CtiExtension = frmClientSetUp.Ext;
                    settings.Extension    = frmClientSetUp.SipExt;
                    settings.UserName     = frmClientSetUp.User;
                    settings.Password     = frmClientSetUp.Pass;
                }
                // A form shown with ShowDialog is not disposed when it closes.
                frmClientSetUp.Dispose();
            }
            catch(Exception ex)
            {LogUtil.Log("clientInstalls.btnAdd_Click: {0}", ex.Message);}
        }

        /// <summary>
        /// Copies nothing unless the typed folder passes the write-and-delete probe, then asks for
        /// a source folder and passes source and destination to the copy dialog.
        /// </summary>
        private void btnLoadCD_Click(object sender, System.EventArgs e)
        {
            String filename;
            TextWriter writer;
            try
            {
                  // A fresh GUID name keeps the probe from overwriting an existing file. Writing
                  // and then deleting it shows the folder allows both. A trailing backslash in the
                  // path produces a doubled separator.
                  filename          = Guid.NewGuid().ToString();
                  writer            = new StreamWriter(txtUncPath.Text + "\\" + filename + ".txt");
                  // Writes the current time, so the file has content before it is closed.
                  writer.WriteLine(DateTime.Now);
                  writer.Close();
                  File.Delete(txtUncPath.Text + "\\" + filename + ".txt");
            }
            catch(Exception ex)
            {
                // Returns before the folder dialog, so nothing is copied to a folder that failed
                // the probe.
                MessageBox.Show(ex.Message, this.btnLoadCD.Text);
                txtUncPath.Focus();
                return;
            }

            try
            {
                  FolderBrowserDialog folderBrowserDialog1  = new FolderBrowserDialog();
                  // The source must be an existing folder, so creating one is not offered.
                  folderBrowserDialog1.ShowNewFolderButton  = false;
                  if(folderBrowserDialog1.ShowDialog()      == DialogResult.OK)
                  {
                       frmFileCopy frmCopy                  = new frmFileCopy();
                       // The destination is the same typed path that just passed the probe.
                       frmCopy.Dest                         = txtUncPath.Text;
                       frmCopy.Source                       = folderBrowserDialog1.SelectedPath;
                       // The copy dialog is modal, so this handler waits until it closes and then
                       // disposes it.
                       frmCopy.ShowDialog();
                       frmCopy.Dispose();
                  }
            }
            catch(Exception ex)
            {LogUtil.Log("clientInstalls.LoadCD: {0}", ex.Message);}
        }

        /// <summary>
        /// Checks the typed path on demand and reports either success or the exception message,
        /// without copying anything.
        /// </summary>
        private void btnTestUnc_Click(object sender, System.EventArgs e)
        {
            try
            {
                //  See if we can write to the location first
                String filename     = Guid.NewGuid().ToString();
                TextWriter writer   = new StreamWriter(txtUncPath.Text + "\\" + filename + ".txt");
                writer.WriteLine(DateTime.Now);
                writer.Close();
                File.Delete(txtUncPath.Text + "\\" + filename + ".txt");
                // Uses the same write-and-delete probe as the load button, then shows the
                // localized "OK" text.
                MessageBox.Show(Strings.GetString("OK"), this.btnTestUnc.Text);
            }
            catch(Exception ex)
            {
                // The exception text goes to the user instead of the log, and focus returns to the
                // path box so it can be edited.
                MessageBox.Show(ex.Message, this.btnTestUnc.Text);
                txtUncPath.Focus();
            }
        }

		/// <summary>
		/// Fills the list when the panel is first loaded.
		/// </summary>
		private void clientInstalls_Load(object sender, System.EventArgs e)
		{
            try{UpdateListView();}
            catch(Exception ex){LogUtil.Log("clientInstalls_Load: {0}", ex.Message);}
		}

        private void lvClients_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            try
            {
                ListViewItemComparer ItemComparer  = new ListViewItemComparer(e.Column);
                // A new comparer replaces the previous one on each click, and rows are then
                // ordered by the clicked column's text.
                lvClients.ListViewItemSorter       = ItemComparer;
                lvClients.Sort();
            }
            catch(Exception ex){LogUtil.Log("clientInstalls.lvClients_ColumnClick: {0}", ex.Message);}
        }

        private void lvClients_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Selects the row under the cursor before showing the menu, so the menu acts on
                // that row. Right-clicking empty space shows no menu.
                if(e.Button == MouseButtons.Right)
                    if(lvClients.GetItemAt(e.X, e.Y) != null)
                    {
                        lvClients.GetItemAt(e.X, e.Y).Selected = true;
                        // The menu opens at the cursor, with coordinates relative to the list.
                        contextMenuStrip1.Show(lvClients, e.X, e.Y);
                    }
            }
            catch(Exception ex){LogUtil.Log("clientInstalls.lvClients_MouseUp: {0}", ex.Message);}
        }

        private void mnuDelete_Click(object sender, System.EventArgs e)
        {
       	}

        /// <summary>
        /// Also runs when UncPath is assigned from code, so the buttons track the path however it
        /// is set.
        /// </summary>
        private void txtUncPath_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Both buttons need a non-empty path. Whitespace alone counts as non-empty.
                btnLoadCD.Enabled      = txtUncPath.Text.Length > 0;
                // Test copies Load's state, so the two buttons are always enabled or disabled
                // together.
                btnTestUnc.Enabled     = btnLoadCD.Enabled;
            }
            catch(Exception ex){LogUtil.Log("clientInstalls.txtUncPath_TextChanged: {0}", ex.Message);}
        }

        #region Dispose
        /// <summary>
        /// Disposing the designer container also disposes the context menu, which was created
        /// inside it.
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
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Texts, sizes and positions come from the resource file through ApplyResources, so
        /// localized resources change them. The list has TabStop false, so keyboard focus reaches
        /// it through the Select call in UpdateListView.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(clientInstalls));
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnCleanup = new System.Windows.Forms.Button();
            this.btnTestUnc = new System.Windows.Forms.Button();
            this.btnLoadCD = new System.Windows.Forms.Button();
            this.txtUncPath = new System.Windows.Forms.TextBox();
            this.lblUncPath = new System.Windows.Forms.Label();
            this.lvClients = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCleanup
            // 
            resources.ApplyResources(this.btnCleanup, "btnCleanup");
            this.btnCleanup.Name = "btnCleanup";
            this.btnCleanup.UseVisualStyleBackColor = true;
            // 
            // btnTestUnc
            // 
            resources.ApplyResources(this.btnTestUnc, "btnTestUnc");
            this.btnTestUnc.Name = "btnTestUnc";
            this.btnTestUnc.UseVisualStyleBackColor = true;
            this.btnTestUnc.Click += new System.EventHandler(this.btnTestUnc_Click);
            // 
            // btnLoadCD
            // 
            resources.ApplyResources(this.btnLoadCD, "btnLoadCD");
            this.btnLoadCD.Name = "btnLoadCD";
            this.btnLoadCD.UseVisualStyleBackColor = true;
            this.btnLoadCD.Click += new System.EventHandler(this.btnLoadCD_Click);
            // 
            // txtUncPath
            // 
            resources.ApplyResources(this.txtUncPath, "txtUncPath");
            this.txtUncPath.Name = "txtUncPath";
            this.txtUncPath.TextChanged += new System.EventHandler(this.txtUncPath_TextChanged);
            // 
            // lblUncPath
            // 
            resources.ApplyResources(this.lblUncPath, "lblUncPath");
            this.lblUncPath.Name = "lblUncPath";
            // 
            // lvClients
            // 
            this.lvClients.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvClients.FullRowSelect = true;
            this.lvClients.GridLines = true;
            resources.ApplyResources(this.lvClients, "lvClients");
            this.lvClients.Name = "lvClients";
            this.lvClients.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvClients.TabStop = false;
            this.lvClients.UseCompatibleStateImageBehavior = false;
            this.lvClients.View = System.Windows.Forms.View.Details;
            this.lvClients.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvClients_MouseUp);
            this.lvClients.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvClients_ColumnClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            resources.ApplyResources(this.mnuDelete, "mnuDelete");
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // clientInstalls
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvClients);
            this.Controls.Add(this.btnCleanup);
            this.Controls.Add(this.txtUncPath);
            this.Controls.Add(this.lblUncPath);
            this.Controls.Add(this.btnLoadCD);
            this.Controls.Add(this.btnTestUnc);
            this.Controls.Add(this.btnAdd);
            this.Name = "clientInstalls";
            this.Load += new System.EventHandler(this.clientInstalls_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
       	}
        #endregion
    }
}
