/*
 * Lets a user map each field of a CSV header row to a known column, checking the fields to import
 * and choosing a target column for each in a mapping dialog. SetFields fills the list with one
 * unchecked, unmapped row per field. Checking an unmapped row, or pressing the mapping button,
 * opens the dialog through ChangeMapping, which writes the chosen header name into the row's
 * second column. GetMappings then turns those header names back into CsvColumns values by their
 * position in the header list. The showChangeMap flag keeps ChangeMapping's own check changes from
 * reopening the dialog.
 */
using System;
using TorvoTix.Directory;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CtiClientCommon
{
    public class CSVSelFields : UserControl
    {
        internal bool IsJapan;
        internal CsvColumns[] ColumnList;
        /// <summary>
        /// Index of the last chosen column; the dialog offers the one after it by default, so -1
        /// starts at the first.
        /// </summary>
        private int lastMapping = -1;
        internal string[] HeaderNames;
        private Label label1;
        private ListView lvFields;
        private ColumnHeader chText;
        private ColumnHeader chAddress;
        private Button btnMapping;
        private CheckBox chkIgnore;
        private CheckBox chkSemi;

        // Required designer variable.
        private Container components = null;
        private bool showChangeMap = true;

        #region Constructor
        public CSVSelFields()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            this.Load += new EventHandler(CSVSelFields_Load);
            chkIgnore.Checked = true;
            lvFields.ItemCheck += new ItemCheckEventHandler(lvFields_ItemCheck);
        }

        /// <summary>
        /// ColumnList is read only here, while the mapping methods re-read header names with the
        /// current IsJapan, so the two line up only if IsJapanese is set before the control loads.
        /// </summary>
        private void CSVSelFields_Load(object sender, EventArgs e)
        {
            HeaderNames = CsvExchange.GetHeaderNames(IsJapan);
            ColumnList = CsvExchange.GetColumnOrder(IsJapan);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVSelFields));
            this.label1 = new System.Windows.Forms.Label();
            this.lvFields = new System.Windows.Forms.ListView();
            this.chText = new System.Windows.Forms.ColumnHeader();
            this.chAddress = new System.Windows.Forms.ColumnHeader();
            this.btnMapping = new System.Windows.Forms.Button();
            this.chkIgnore = new System.Windows.Forms.CheckBox();
            this.chkSemi = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lvFields
            // 
            this.lvFields.CheckBoxes = true;
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chText,
            this.chAddress});
            resources.ApplyResources(this.lvFields, "lvFields");
            this.lvFields.MultiSelect = false;
            this.lvFields.Name = "lvFields";
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = System.Windows.Forms.View.Details;
            // 
            // chText
            // 
            resources.ApplyResources(this.chText, "chText");
            // 
            // chAddress
            // 
            resources.ApplyResources(this.chAddress, "chAddress");
            // 
            // btnMapping
            // 
            resources.ApplyResources(this.btnMapping, "btnMapping");
            this.btnMapping.Name = "btnMapping";
            this.btnMapping.Click += new System.EventHandler(this.btnMapping_Click);
            // 
            // chkIgnore
            // 
            resources.ApplyResources(this.chkIgnore, "chkIgnore");
            this.chkIgnore.Name = "chkIgnore";
            // 
            // chkSemi
            // 
            resources.ApplyResources(this.chkSemi, "chkSemi");
            this.chkSemi.Name = "chkSemi";
            this.chkSemi.UseVisualStyleBackColor = true;
            // 
            // CSVSelFields
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.chkSemi);
            this.Controls.Add(this.chkIgnore);
            this.Controls.Add(this.btnMapping);
            this.Controls.Add(this.lvFields);
            this.Controls.Add(this.label1);
            this.Name = "CSVSelFields";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void btnMapping_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row can be selected.
            if (lvFields.SelectedIndices.Count == 1)
            {
                ListViewItem item = lvFields.Items[lvFields.SelectedIndices[0]];
                ChangeMapping(item);
            }
        }

        public bool IgnoreFirstLine
        {
            get
            {
                return this.chkIgnore.Checked;
            }
            set
            {
                chkIgnore.Checked = value;
            }
        }

        public bool IsJapanese
        {
            get
            {
                return IsJapan;
            }
            set
            {
                IsJapan = value;
            }
        }

        public bool UseSemiColon
        {
            get
            {
                return chkSemi.Checked;
            }
            set
            {
                chkSemi.Checked = value;
            }
        }

        public void SetFields(string[] fields)
        {
            lvFields.Items.Clear();
            for (int loop = 0; loop < fields.Length; loop++)
            {
                // An empty second column is added so SubItems[1] always exists for the mapping
                // lookups.
                ListViewItem item = lvFields.Items.Add(fields[loop]);
                item.Checked = false;
                item.SubItems.Add(string.Empty);
            }
        }

        /// <summary>
        /// Opens the dialog for each checked row whose mapped text matches no header name; the
        /// computed array is not returned.
        /// </summary>
        public void CheckMappings()
        {
            CsvColumns[] fields = new CsvColumns[lvFields.Items.Count];
            ListViewItem item;
            string[] names = CsvExchange.GetHeaderNames(IsJapan);

            for (int loop = 0; loop < lvFields.Items.Count; loop++)
            {
                item = lvFields.Items[loop];
                fields[loop] = CsvColumns.None;
                if (item.Checked)
                {
                    // Header names start at index 1, and names[i] pairs with ColumnList[i - 1].
                    for (int loop2 = 1; loop2 < names.Length; loop2++)
                    {
                        if (string.Compare(names[loop2], item.SubItems[1].Text, true) == 0)
                        {
                            fields[loop] = this.ColumnList[loop2 - 1];
                            break;
                        }
                    }
                    // if we didn't find it, they need to select it
                    if (fields[loop] == CsvColumns.None)
                    {
                        ChangeMapping(item);
                    }
                }
            }
        }

        internal void ChangeMapping(ListViewItem item)
        {
            frmCSVChgMapping frm = new frmCSVChgMapping();
            string[] names = CsvExchange.GetHeaderNames(this.IsJapan);
            frm.SetFieldNames(names);
            // During a check event the item still holds its old state, so showChangeMap makes the
            // dialog default to importing.
            frm.ImportField = item.Checked || showChangeMap;
            string oldCol = item.SubItems[1].Text;
            frm.FieldName = item.SubItems[0].Text;
            // With lastMapping 2 the dialog proposes 3; a header equal to the field name overrides
            // it, and an existing mapping overrides both and ends the loop.
            frm.CurrentMapping = lastMapping + 1;
            // Cleared so that setting item.Checked below does not open the dialog again through
            // lvFields_ItemCheck.
            showChangeMap = false;
            for (int loop = 1; loop < names.Length; loop++)
            {
                if (string.Compare(oldCol, names[loop], true) == 0)
                {
                    frm.CurrentMapping = loop - 1;
                    break;
                }
                if (string.Compare(frm.FieldName, names[loop], true) == 0)
                {
                    frm.CurrentMapping = loop - 1;
                }
            }
            DialogResult res = frm.ShowDialog();
            if (res == DialogResult.OK)
            {
                if (frm.ImportField)
                {
                    item.SubItems[1].Text = names[frm.CurrentMapping + 1];
                    this.lastMapping = frm.CurrentMapping;
                }
                else
                {
                    item.SubItems[1].Text = string.Empty;
                }
                item.Checked = frm.ImportField;
            }
            showChangeMap = true;
        }

        /// <summary>
        /// Returns one value per row, None for unchecked rows or text matching no header; a row
        /// mapped to names[3] yields ColumnList[2].
        /// </summary>
        public CsvColumns[] GetMappings()
        {
            CsvColumns[] fields = new CsvColumns[lvFields.Items.Count];
            ListViewItem item;
            string[] names = CsvExchange.GetHeaderNames(IsJapan);

            for (int loop = 0; loop < lvFields.Items.Count; loop++)
            {
                item = lvFields.Items[loop];
                fields[loop] = CsvColumns.None;
                if (item.Checked)
                {
                    for (int loop2 = 1; loop2 < names.Length; loop2++)
                    {
                        if (string.Compare(names[loop2], item.SubItems[1].Text, true) == 0)
                        {
                            fields[loop] = this.ColumnList[loop2 - 1];
                            break;
                        }
                    }
                }
            }
            return fields;
        }

        private void lvFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Selecting the row lets btnMapping_Click find it through SelectedIndices.
            lvFields.Items[e.Index].Selected = true;
            // Only a newly checked, still unmapped row opens the dialog.
            if (showChangeMap && e.NewValue == CheckState.Checked && e.CurrentValue != CheckState.Checked
                && string.IsNullOrEmpty(lvFields.Items[e.Index].SubItems[1].Text))
            {
                btnMapping_Click(btnMapping, new EventArgs());
            }
        }

    }
}
