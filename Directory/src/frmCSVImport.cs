/*
 * Runs a Back/Next wizard dialog that imports contacts from a CSV file into a directory, or
 * exports contacts to one. The caller sets Wizard to ImportLocation or ExportLocation before
 * showing the form. Load then shows the matching file-location page in pnlWizard and advances
 * Wizard. Next copies each page's choices into shared fields (csvFile, m_encoding, useSemicolon,
 * ignoreFirst) and swaps in the following page. On the last step it calls ImportFile or
 * ExportContacts, which hand the work to CsvExchange; GetTokens parses only the header line.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using System.IO;
using System.Text;

namespace Directory
{
/// <summary>
/// The field holds the step that the next click of Next will handle, not the page on screen:
/// MapFields means the import location page is showing.
/// </summary>
public enum WizardPage
{
	ImportLocation,
	MapFields,
	ExportLocation,
	SelectFields,
	FinishImport,
	FinishExport
}

/// <summary>
/// The int values travel to and from the pages' CurrentEncoding through casts, so they must match
/// the numbering those pages use.
/// </summary>
public enum CsvEncodings
{
	Default = -1,
	ShiftJis = 0,
	Utf8Bom = 1,
	Utf8NoBom = 2
}

public class frmCSVImport : System.Windows.Forms.Form
{
        /// <summary>
        /// Windows code page number passed to Encoding.GetEncoding for Shift JIS.
        /// </summary>
        private const int SHIFT_JIS = 932;
    private System.Windows.Forms.Panel pnlControl;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.Button btnNext;
	private System.Windows.Forms.Button btnBack;
	private System.Windows.Forms.Panel pnlGraphic;
	 /// <summary>
	 /// Public so the caller can choose import or export before the form loads.
	 /// </summary>
	 public WizardPage Wizard = WizardPage.ImportLocation;
	private System.Windows.Forms.Panel pnlWizard;
	private System.Windows.Forms.PictureBox pbGraphic;
	public TorvoTix.Directory.ContactDirectory CurrentDirectory = null;
	public TorvoTix.Directory.ContactList CurrentContacts = null;
	internal string csvFile = string.Empty;
	internal bool ignoreFirst = true;
    internal bool useSemicolon = false;

    internal CsvEncodings m_encoding = CsvEncodings.Default;

    internal bool m_isJapan;
	/// <summary>
	/// Set by ExportContacts when an exception occurs; btnNext_Click checks it to keep the wizard
	/// open instead of closing with OK.
	/// </summary>
	private bool m_exportFailed = false;
	private System.ComponentModel.Container components = null;
	public frmCSVImport() : this(false)
	{
	}
	public frmCSVImport(bool useSemi)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();	
			useSemicolon = useSemi;
			btnNext.Text = Constants.Strings.GetString("Next");
			btnBack.Enabled = false;
		}

        public bool UseSemicolon
        {
            get { return useSemicolon; }
            set { useSemicolon = value; }
        }

        /// <summary>
        /// The setter also replaces m_encoding with Shift JIS or UTF-8 with BOM, overriding any
        /// earlier choice, so it must be set before Load hands the encoding to the first page.
        /// </summary>
        public bool IsJapan
        {
            get
            {
                return m_isJapan;
            }
            set
            {
                m_isJapan = value;
                if (m_isJapan)
                {
                    m_encoding = CsvEncodings.ShiftJis;
                }
                else
                {
                    m_encoding = CsvEncodings.Utf8Bom;
                }
            }
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCSVImport));
			this.pnlControl = new System.Windows.Forms.Panel();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlGraphic = new System.Windows.Forms.Panel();
			this.pbGraphic = new System.Windows.Forms.PictureBox();
			this.pnlWizard = new System.Windows.Forms.Panel();
			this.pnlControl.SuspendLayout();
			this.pnlGraphic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbGraphic)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlControl
			// 
			this.pnlControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlControl.Controls.Add(this.btnBack);
            this.pnlControl.Controls.Add(this.btnNext);
            this.pnlControl.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlControl, "pnlControl");
            this.pnlControl.Name = "pnlControl";
			// 
			// btnBack
			// 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pnlGraphic
			// 
			this.pnlGraphic.Controls.Add(this.pbGraphic);
            resources.ApplyResources(this.pnlGraphic, "pnlGraphic");
            this.pnlGraphic.Name = "pnlGraphic";
			// 
			// pbGraphic
			// 
            resources.ApplyResources(this.pbGraphic, "pbGraphic");
            this.pbGraphic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbGraphic.Name = "pbGraphic";
			this.pbGraphic.TabStop = false;
			// 
			// pnlWizard
			// 
            resources.ApplyResources(this.pnlWizard, "pnlWizard");
            this.pnlWizard.Name = "pnlWizard";
			// 
			// frmCSVImport
			// 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.pnlWizard);
            this.Controls.Add(this.pnlGraphic);
            this.Controls.Add(this.pnlControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCSVImport";
			this.Load += new System.EventHandler(this.frmCSVImport_Load);
			this.pnlControl.ResumeLayout(false);
			this.pnlGraphic.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbGraphic)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			
		// Import location page: it needs a file name and a non-empty header line before the
		// mapping page appears. Encoding and separator are copied first because ReadHeaders and
		// GetTokens read them.
		if (Wizard == WizardPage.MapFields)
		{
			// Each page switch clears the panel before adding, so the page is expected to be its
			// only child.
			CtiClientCommon.CSVFileLocImp selImportFields = (CtiClientCommon.CSVFileLocImp) pnlWizard.Controls[0];

			string file = selImportFields.FileName;
			if (file != null && file.Length > 0)
			{
					this.m_encoding = (CsvEncodings)selImportFields.CurrentEncoding;
                    useSemicolon = selImportFields.UseSemicolon;
					// Null when the file is missing or unreadable, and empty when the first line
					// yields no tokens; both cases lead to the format error below.
					string [] headers = ReadHeaders(file);
					if (headers != null && headers.Length > 0)
					{
						this.csvFile = file;
						btnBack.Enabled = true;
						btnNext.Text = Constants.Strings.GetString("Finish");
						Wizard = WizardPage.FinishImport;
						pnlWizard.Controls.Clear();
						CtiClientCommon.CSVSelFields fieldMap = new CtiClientCommon.CSVSelFields();
						fieldMap.IsJapanese = m_isJapan;
						fieldMap.SetFields(headers);
                        // GetTokens may have switched useSemicolon to true while parsing, so the
                        // page receives the value after ReadHeaders rather than the user's pick.
                        fieldMap.UseSemiColon = useSemicolon;
						// Grows the form by the shortfall so the taller page fits; nothing shrinks
						// it back later.
						if (pnlWizard.Height < fieldMap.Height)
							Height += fieldMap.Height - pnlWizard.Height;
						pnlWizard.Controls.Add(fieldMap);
						fieldMap.Show();
					}
					else
					{
						MessageBox.Show(this, Constants.Strings.GetString("Dir_MsgBox4"),
							Constants.Strings.GetString("BadCSVFormat"), MessageBoxButtons.OK, 
							MessageBoxIcon.Error);
					}
			}
			else
			{
				MessageBox.Show(this, Constants.Strings.GetString("Dir_MsgBox5"), 
					Constants.Strings.GetString("FileNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}	// Map Columns to filed
		else if (Wizard == WizardPage.FinishImport)
		{
			CtiClientCommon.CSVSelFields fieldMap = (CtiClientCommon.CSVSelFields) pnlWizard.Controls[0];

			fieldMap.CheckMappings();

			CsvColumns [] mappings = fieldMap.GetMappings();
			ignoreFirst = fieldMap.IgnoreFirstLine;
            useSemicolon = fieldMap.UseSemiColon;
				
			if (!HasMapping(mappings))
			{
				MessageBox.Show(this, Constants.Strings.GetString("NoFieldsChosen"), 
					Constants.Strings.GetString("SelectFields"), MessageBoxButtons.OK, 
					MessageBoxIcon.Warning);
				return;
			}
			// ImportFile catches and logs its own exceptions, so the dialog closes with OK here
			// either way.
			ImportFile(mappings);
			this.DialogResult = DialogResult.OK;
			this.Close();
		} // Finalize Import
		else if (Wizard == WizardPage.SelectFields)
		{
			// Export location page: only a non-empty file name is checked, with no File.Exists
			// test as on the import side.
			CtiClientCommon.CSVFileLocExp selImportFields = (CtiClientCommon.CSVFileLocExp) pnlWizard.Controls[0];

			string file = selImportFields.FileName;
			if (file != null && file.Length > 0)
			{
				this.m_encoding = (CsvEncodings)selImportFields.CurrentEncoding;
				this.csvFile = file;
				btnNext.Text = Constants.Strings.GetString("Finish");
				btnBack.Enabled = true;
				CtiClientCommon.CSVExpFields csvMap = new CtiClientCommon.CSVExpFields();
                // This location page supplies no separator, so the one from the constructor or
                // from an earlier step carries over.
                csvMap.UseSemiColon = useSemicolon;
				csvMap.IsJapanese = m_isJapan;
				
				if (pnlWizard.Height < csvMap.Height)
					Height += csvMap.Height - pnlWizard.Height;
				pnlWizard.Controls.Clear();
				pnlWizard.Controls.Add(csvMap);
				csvMap.Show();
				Wizard = WizardPage.FinishExport;
			}
			else
			{
				MessageBox.Show(this, Constants.Strings.GetString("Dir_MsgBox6"),Constants.Strings.GetString("FileNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		} // Then Finalize export
		else if (Wizard == WizardPage.FinishExport)
		{
			CtiClientCommon.CSVExpFields csvMap = (CtiClientCommon.CSVExpFields) pnlWizard.Controls[0];
			CsvColumns [] mappings = csvMap.GetColumns();
            useSemicolon = csvMap.UseSemiColon;
			if (!HasMapping(mappings))
			{
				MessageBox.Show(this, Constants.Strings.GetString("NoFieldsChosen"), Constants.Strings.GetString("SelectFields"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			ExportContacts(mappings);
			// The error has already been shown; returning leaves the user on the field page to
			// change the file or columns.
			if (m_exportFailed)
				return;
			this.DialogResult = DialogResult.OK;
			this.Close();

		}


		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Back builds a new location page from the shared fields instead of restoring the old
		/// control, so the file name, the encoding and, on import, the separator carry over.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if (Wizard == WizardPage.FinishImport)
			{
				Wizard = WizardPage.MapFields;
				btnNext.Text = Constants.Strings.GetString("Next");
				CtiClientCommon.CSVFileLocImp selImportFields = new CtiClientCommon.CSVFileLocImp();
				pnlWizard.Controls.Clear();
				pnlWizard.Controls.Add(selImportFields);
                selImportFields.UseSemicolon = useSemicolon;
				selImportFields.CurrentEncoding = (int)this.m_encoding;
				if (!string.IsNullOrEmpty(csvFile))
					selImportFields.FileName = csvFile;
				selImportFields.Show();

			}
			else if (Wizard == WizardPage.FinishExport) 
			{
				Wizard = WizardPage.SelectFields;
				btnNext.Text = Constants.Strings.GetString("Next");
				CtiClientCommon.CSVFileLocExp selExportFields = new CtiClientCommon.CSVFileLocExp();
				pnlWizard.Controls.Clear();
				pnlWizard.Controls.Add(selExportFields);
				selExportFields.CurrentEncoding = (int)this.m_encoding;
				if (!string.IsNullOrEmpty(csvFile))
					selExportFields.FileName = csvFile;
				selExportFields.Show();
			}
		}

		/// <summary>
		/// Opens the file with the chosen encoding and tokenizes only its first line. Both UTF-8
		/// options read with UTF8Encoding(true), and Default uses StreamReader's own detection. It
		/// returns null when the file is missing or empty, or when reading throws before tokens are
		/// produced.
		/// </summary>
		internal string [] ReadHeaders(String path)
		{
            string[] headers = null;
            if (File.Exists(path))
            {
                try
                {
                    StreamReader reader = null;
                    Encoding enc = null;
                    switch (this.m_encoding)
                    {
                        case CsvEncodings.ShiftJis: enc = Encoding.GetEncoding(SHIFT_JIS);
                            break;
                        case CsvEncodings.Utf8Bom: 
                        case CsvEncodings.Utf8NoBom: enc = new UTF8Encoding(true);
                            break;
                    }
                    if (enc != null)
                    {
                        reader = new StreamReader(path, enc);
                    }
                    else
                    {
                        reader = new StreamReader(path);
                    }

                    string header = reader.ReadLine();
                    if (header != null)
                    {
                        headers = GetTokens(header);
                    }
                    reader.Close();
                }
                catch { }
            }

			return headers;
        }

		/// <summary>
		/// Splits one line into field values, handles double-quoted fields and guesses the
		/// separator. As a side effect it can set useSemicolon to true, which later steps pick up.
		/// An exception is logged and yields an empty array, because strRetVal is filled only at
		/// the end.
		/// </summary>
		internal virtual string [] GetTokens(string row)
		{
			string [] strRetVal = new string[0];
            row = row.Trim();
            int start, end;
            string val;
			Char separator = ',';
			StringCollection values = new StringCollection();
			try
			{
                if (useSemicolon)
                    separator = ';';
                if (row.Length > 0)
                {
                    row = row.TrimStart(' ');
                    // Guess for an unquoted first field: with no comma the line is treated as
                    // semicolon-separated, and with a comma, a semicolon at index 1 to 43 wins.
                    // Example: a;b,c has its comma at 3 and its semicolon at 1, so ';' is used and
                    // the values are a and b,c.
                    if (row[0] != '\"')
                    {
                        // we have un-quoted fields
                        int pos = row.IndexOf(',');
                        // no comma at all: assume semicolon separated values
                        if (pos < 0)
                            separator = ';';
                        else
                        {
                            int spos = row.IndexOf(';');
                            // a semicolon near the start of the line marks semicolon separated values
                            if (spos > 0 && spos < 44)
                            {
                                separator = ';';
                                useSemicolon = true;
                            }
                        }
                    }
                    LogUtil.Log("GetTokens Use '{0}' as separator for line [{1}]", separator, row);
                    start = 0;
				while (start < row.Length)
				{
					// Leading spaces are skipped, but trailing spaces stay part of an unquoted
					// value.
					while (start < row.Length)
					{
						if (row[start] == ' ')
							start++;
						else
							break;
					}
					if (start == row.Length)
						break;
					end = start;
                    int end2 = end;
					// Quoted field: end is the closing quote and end2 the character after it; the
					// loop below walks on to the separator, jumping over further quoted stretches.
					// Example: in "x,y",z the closing quote is at 4, end2 is 5, the value is x,y,
					// and the next field starts at 6.
					if (row[start] == '\"')
					{
						start++;
						end = row.IndexOf('\"', start);
                        end2 = end + 1;
						if (end < start)
                            end2 = row.Length;

						// We have a short-cut here, but shouldn't 
						// end up parsing the ENTIRE string

						while (end2 < row.Length)
						{
							// While the first field is read, whichever of ',' or ';' follows a
							// closing quote becomes the separator for the rest of the line.
							if (values.Count == 0 && (row[end2] == ',' || row[end2] == ';'))
							{
                                separator = row[end2];
								LogUtil.Log("frmCsvImport.GetTokens:  Set separator to {0}", separator);
								if (separator == ';')
									useSemicolon = true;
							}
							if (row[end2] == separator)
								break;
							end = row.IndexOf('\"', end + 1);
							if (end > 0)
								end2 = end + 1;
							else
							{
								// With no later quote, the value is cut off just before end2.
								end = end2 - 1;
								break;
							}
						}
						
					}
					else
					{
						end = row.IndexOf(separator, start);
                        end2 = end;

					}
                    val = string.Empty;
					if (end < 0)
					{
						end = row.Length;
                        end2 = end;
					}
					// An empty field still adds an empty string, so a,,b gives three values. A
					// trailing separator adds no final value, because the outer loop stops at the
					// line end: a, gives only a.
					if (end - start > 0)
					{
						val = row.Substring(start, end - start);
                        if (val.IndexOf('\"') >= 0)
                        {
                            LogUtil.Log("frmCsvImport.GetTokens:  Embedded Quote: " + val);
                        }

					}
					if (end2 < start)
					{
						LogUtil.Log("frmCsvImport.GetTokens:  Bad state");
					}
					// end2 points at the separator or at the line end, so adding one moves past
					// it.
					start = end2 + 1;
					values.Add(val);
				}
				strRetVal = new string[values.Count];
                for (int i = 0; i < values.Count; i++)
                {
                    strRetVal[i] = values[i];
                }
                }
			}
			catch (Exception e)
			{
				LogUtil.Log(e.Message);
				LogUtil.Log(e.StackTrace);
			}
			return strRetVal;
		}

		/// <summary>
		/// True when at least one entry is not None; an empty array gives false.
		/// </summary>
		internal bool HasMapping(CsvColumns [] mappings)
		{
			bool has = false;
			for (int i=0; i<mappings.Length; i++)
			{
				if (mappings[i] != CsvColumns.None)
				{
					has = true;
					break;
				}
			}
			return has;
		}

		/// <summary>
		/// Only Shift JIS and UTF-8 with BOM pass an explicit encoding; Default and Utf8NoBom pass
		/// null to CsvExchange. Errors are logged but not shown, and the cursor is restored either
		/// way. The message reports the count before MergeEntries runs, and the merge is skipped
		/// when CurrentDirectory is null.
		/// </summary>
		internal void ImportFile(CsvColumns [] mappings)
		{
			this.Cursor = Cursors.WaitCursor;
			CsvExchange exchange = new CsvExchange(this.useSemicolon);
			try {
                LogUtil.Log("Directory CSV Import of {0} with encoding {1}", this.csvFile, this.m_encoding);
                System.Text.Encoding enc = null;
                switch (this.m_encoding)
                {
                    case CsvEncodings.ShiftJis: enc = Encoding.GetEncoding(SHIFT_JIS);
                                                break;
                    case CsvEncodings.Utf8Bom : enc = new System.Text.UTF8Encoding(true);
                                                break;
                }
				ContactList importedEntries = exchange.ImportFile(this.csvFile, ignoreFirst, mappings, enc);

				
				if (importedEntries != null)
				{
					String message = Constants.Strings.Format(Constants.Strings.GetString("Dir_MsgBox7"), importedEntries.Count);
					MessageBox.Show(this, message, Constants.Strings.GetString("ImportComplete"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					if (CurrentDirectory != null)
						CurrentDirectory.MergeEntries(importedEntries, false);

				}
			}
			catch (Exception e) {
                LogUtil.Log("CSV Import Error: " + e.Message);
				}
            LogUtil.Log("Directory CSV Import complete");
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Exports CurrentContacts, loading them from CurrentDirectory when none were given.
		/// Nothing is written, and no error is raised, when there are no contacts or no columns.
		/// Unlike import, all three UTF-8 and Shift JIS choices map to an explicit encoding here.
		/// </summary>
		internal void ExportContacts(CsvColumns [] columns)
		{
			this.Cursor = Cursors.WaitCursor;
			m_exportFailed = false;

			try
			{
				if (CurrentContacts == null && CurrentDirectory != null)
					CurrentContacts = CurrentDirectory.GetEntries();
                if (CurrentContacts != null && columns != null && columns.Length > 0)
                {
                    LogUtil.Log("Directory CSV Export to {0}", this.csvFile);
                    CsvExchange exchange = new CsvExchange(useSemicolon);

                    System.Text.Encoding enc = null;
                    switch (this.m_encoding)
                    {
                        case CsvEncodings.ShiftJis: enc = Encoding.GetEncoding(SHIFT_JIS);
                            break;
                        case CsvEncodings.Utf8Bom : enc = new System.Text.UTF8Encoding(true);
                            break;
                        case CsvEncodings.Utf8NoBom: enc = new System.Text.UTF8Encoding(false);
                            break;
                    }
                    LogUtil.Log("ExportContacts with Encoding {0}", this.m_encoding);
                    int count = exchange.ExportFile(CurrentContacts, this.csvFile, columns, enc);
                    LogUtil.Log("Directory CSV Exported {0} entries", count);
                }
			}
			catch (Exception e) 
			{
				LogUtil.Log("Directory CSV Export Error: {0}", e.Message);
				m_exportFailed = true;
				// The cursor is reset before the message box so the error dialog does not appear
				// under the wait cursor.
				this.Cursor = Cursors.Default;
				MessageBox.Show(this, e.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Shows the first page for the direction the caller chose and passes it the current
		/// encoding; any other Wizard value leaves the panel empty.
		/// </summary>
		private void frmCSVImport_Load(object sender, System.EventArgs e)
		{
			if (Wizard == WizardPage.ImportLocation)
			{
				CtiClientCommon.CSVFileLocImp selImportFields = new CtiClientCommon.CSVFileLocImp();
				pnlWizard.Controls.Clear();
				pnlWizard.Controls.Add(selImportFields);
				selImportFields.CurrentEncoding = (int)this.m_encoding;
				selImportFields.Show();
				Wizard = WizardPage.MapFields;
			}
			else if (Wizard == WizardPage.ExportLocation)
			{
				CtiClientCommon.CSVFileLocExp selExportFields = new CtiClientCommon.CSVFileLocExp();
				pnlWizard.Controls.Clear();
				pnlWizard.Controls.Add(selExportFields);
				selExportFields.CurrentEncoding = (int)this.m_encoding;
				selExportFields.Show();
				Wizard = WizardPage.SelectFields;
			}
		}
	}
    /// <summary>
    /// Grid column whose cells are text box cells but report the combo box editing control as their
    /// EditType, so the grid hosts a combo box editor while a cell is being edited.
    /// </summary>
    public class TextDropDown : DataGridViewTextBoxColumn
    {
        public TextDropDown()
        {
            CellTemplate = new TextDropDownCell();
        }
    }
    public class TextDropDownCell : DataGridViewTextBoxCell
    {
        public TextDropDownCell() :
            base()
        {
        }

        public override Type EditType
        {
            get
            {
                // Return the type of the editing contol that DataGridViewComboBoxColumn uses.
                return typeof(DataGridViewComboBoxEditingControl);
            }
        }
    }
}
