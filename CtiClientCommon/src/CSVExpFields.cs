namespace CtiClientCommon
{
    using TorvoTix.Directory;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// The CSV exp fields.
    /// </summary>
    public class CSVExpFields : UserControl
    {
        /// <summary>
        /// The is japan.
        /// </summary>
        internal bool IsJapan;

        /// <summary>
        /// The column list.
        /// </summary>
        internal CsvColumns[] ColumnList;

        /// <summary>
        /// The lv fields.
        /// </summary>
        private ListView lvFields;

        /// <summary>
        /// The label 1.
        /// </summary>
        private Label label1;

        /// <summary>
        /// The ch fields.
        /// </summary>
        private ColumnHeader chFields;

        /// <summary>
        /// The chk semi.
        /// </summary>
        private CheckBox chkSemi;

        /// <summary>
        /// The components.
        /// </summary>
        private Container components;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSVExpFields"/> class.
        /// </summary>
        public CSVExpFields()
        {
            InitializeComponent();
            Load += new EventHandler(CSVExpFields_Load);
        }

        /// <summary>
        /// The c s v exp fields_ load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CSVExpFields_Load(object sender, EventArgs e)
        {
            // The list is filled on Load rather than in the constructor, so IsJapanese can be set
            // after construction and still decide which layout is shown.
            LoadList();
        }

        /// <summary>
        /// The load list.
        /// </summary>
        internal void LoadList()
        {
            // Clearing first lets LoadList be called again without doubling the rows or losing the
            // all-ticked default.
            this.lvFields.Items.Clear();
            var names = CsvExchange.GetHeaderNames(IsJapan);
            // Index 0 of the header names is skipped, so list row i holds name i+1. GetColumns
            // relies on this offset lining up with ColumnList.
            for (var i = 1; i < names.Length; i++)
            {
                var it = lvFields.Items.Add(names[i]);
                it.Checked = true;
            }

            // The column order is picked by the same IsJapan flag as the header names, so both
            // must be read under one setting. Changing IsJapan later has no effect until LoadList
            // runs again.
            this.ColumnList = IsJapan ? CsvExchange.JapanOrder : CsvExchange.ColumnOrder;
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The initialize component.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CSVExpFields));
            this.lvFields = new ListView();
            this.chFields = new ColumnHeader();
            this.label1 = new Label();
            this.chkSemi = new CheckBox();
            SuspendLayout();
            this.lvFields.CheckBoxes = true;
            lvFields.Columns.AddRange(
                new[]
                    {
                        this.chFields
                    });
            resources.ApplyResources(this.lvFields, "lvFields");
            this.lvFields.Name = "lvFields";
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = View.List;
            resources.ApplyResources(this.chFields, "chFields");
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.chkSemi, "chkSemi");
            this.chkSemi.Name = "chkSemi";
            this.chkSemi.UseVisualStyleBackColor = true;
            this.BackColor = Color.GhostWhite;
            Controls.Add(this.chkSemi);
            Controls.Add(this.lvFields);
            Controls.Add(this.label1);
            this.Name = "CSVExpFields";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Gets or sets a value indicating whether is japanese.
        /// </summary>
        public bool IsJapanese
        {
            get
            {
                return this.IsJapan;
            }

            set
            {
                // Only the flag is stored; the shown rows change only when LoadList runs.
                this.IsJapan = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether use semi colon.
        /// </summary>
        public bool UseSemiColon
        {
            get
            {
                return this.chkSemi.Checked;
            }

            set
            {
                this.chkSemi.Checked = value;
            }
        }

        /// <summary>
        /// The get columns.
        /// </summary>
        /// <returns>
        /// The <see cref="CsvColumns[]"/>.
        /// </returns>
        public CsvColumns[] GetColumns()
        {
            var indexes = new System.Collections.Generic.List<int>();
            for (var i = 0; i < lvFields.Items.Count; i++)
            {
                if (!this.lvFields.Items[i].Checked)
                {
                    continue;
                }

                indexes.Add(i);
            }

            // With no rows ticked, this returns an empty array, not null.
            var ret = new CsvColumns[indexes.Count];
            for (var i = 0; i < indexes.Count; i++)
            {
                // Row positions map straight into ColumnList: with rows 0 and 2 ticked, the result
                // is ColumnList[0] and ColumnList[2]. If ColumnList is shorter than the row count,
                // this throws.
                ret[i] = ColumnList[indexes[i]];
            }

            return ret;
        }
    }
}
