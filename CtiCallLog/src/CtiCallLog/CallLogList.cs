/*
 * Shows a telephone call log in a virtual-mode DataGridView and provides actions on its entries:
 * dial, play a recording, e-mail, edit a note, delete, print and archive to CSV with an optional
 * zip of recordings. LoadList filters the CallLog's entries by the current view into m_rows, and
 * SortGrid rebuilds m_rows in display order, so grid row i always shows m_rows[i] through
 * CellValueNeeded and also carries the same entry in its Tag. Entries the log adds or removes
 * arrive through events, which are marshalled onto the UI thread before the grid changes. Column
 * widths and order live in two nine-slot arrays, one slot per text column, and are saved to and
 * loaded from XML or the registry. The host is expected to set CurrentLog and CtiProvider, load
 * any settings, and then call initialize(), which applies those settings and fills the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using TorvoTix.UdpEvent;
using ElriNia;
using CtiClientCommon;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing.Printing;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections.Generic;
using LogEntry = ElriNia.LogEntry;
using CallLog = ElriNia.CallLog;

namespace CtiCallLog
{
	/// <summary>
	/// A console UI element to display a log of telephone calls, including usernames
	/// and (hopefully) nice names.
	/// </summary>
	public class CallLogList : System.Windows.Forms.UserControl, IConsoleAddIn
	{
		#region Variables

		/// <summary>
		/// Serves as the tool name, the add-in name, the control name, the XML element name and the
		/// registry subkey name.
		/// </summary>
		public const string NAME = "CallLogList";
		private System.Windows.Forms.DataGridView	dgvCalls;
		private System.Windows.Forms.ImageList		ilTypes;
		private System.ComponentModel.IContainer	components;

		// objects from Client
		private ElriNia.CallLog				m_log;
		/// <summary>
		/// Holds the entries in grid order, so index i backs grid row i. It is rebuilt by LoadList
		/// and SortGrid and extended by EntryAdded.
		/// </summary>
		private List<LogEntry> m_rows;
		/// <summary>
		/// EntryRemoved consults this list while the log is archiving; entries found here are
		/// removed from it, and the grid is left alone.
		/// </summary>
		private ArrayList						archCalls;
		private CallPrefs					m_prefs;
		private ICtiClient					m_owner;

		/// <summary>
		/// Each of these arrays has one slot per text column, so slot k belongs to grid column k+1
		/// because grid column 0 is the image column. A preferredSizes value of 0 means the column
		/// is hidden.
		/// </summary>
		private int[]						preferredSizes;
		private int[]						defaultWidths;
		private int[]						columnOrder;


		/// <summary>
		/// These hold the localised direction labels shown in the type column. They stay empty
		/// until initialize() fills them.
		/// </summary>
		private string						sIn=string.Empty;
		private string						sOut=string.Empty;
		private bool						ascending=false;
		/// <summary>
		/// This is a grid column index that includes the image column at 0, so the key column used
		/// by SortGrid is sortCol - 1 in ListCols terms.
		/// </summary>
		private int							sortCol=1;
		/// <summary>
		/// Stays false until initialize() has applied the saved column order. Until then,
		/// display-index changes made during setup are not recorded into columnOrder.
		/// </summary>
		private bool						loaded=false;
		/// <summary>
		/// Holds the number that mnuDial_Click dials. The mouse and popup handlers set it just
		/// before the dial action can be taken.
		/// </summary>
		private string						popupDest=null;
		private bool                        dialOnDblClick = true;

		private DataGridViewPrinter			printer;
		private PrintDocument				printDocument1;
		private PageSetupDialog				pageSetupDialog1;
		private PrintPreviewDialog			printPreviewDialog1;
		private PrintDialog					printDialog1;
		/// <summary>
		/// Records whether any printer was found at construction, and the menu handlers use it to
		/// enable print items. Page setup stays enabled in either case.
		/// </summary>
		private bool						printerValid = false;
		private CallLogView					m_curView;
		private System.Windows.Forms.ContextMenuStrip cmLogPop;
		private System.Windows.Forms.ToolStripMenuItem mnuEMail;
		private System.Windows.Forms.ToolStripMenuItem mnuPlay;
		private System.Windows.Forms.ToolStripMenuItem mnuDial;
		private System.Windows.Forms.ToolStripMenuItem mnuDel;
		private System.Windows.Forms.ToolStripMenuItem mnuPrint;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintSetup;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintPreview;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintAll;
		private System.Windows.Forms.ToolStripMenuItem mnuPrintSel;
		private System.Windows.Forms.ToolStripMenuItem cmNote;
		private System.Windows.Forms.DataGridViewImageColumn colType;
		private System.Windows.Forms.DataGridViewTextBoxColumn chType;
		private System.Windows.Forms.DataGridViewTextBoxColumn chDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn chTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn chUser;
		private System.Windows.Forms.DataGridViewTextBoxColumn chNumber;
		private System.Windows.Forms.DataGridViewTextBoxColumn chName;
		private System.Windows.Forms.DataGridViewTextBoxColumn chDuration;
		private System.Windows.Forms.DataGridViewTextBoxColumn chLine;
		private System.Windows.Forms.DataGridViewTextBoxColumn chNote;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripLog;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuLogPrint;
		private System.Windows.Forms.ToolStripMenuItem printAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printSelectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuArchive;

		/// <summary>
		/// Is raised at the end of Archive. CurrentLog subscribes OnArchiveComplete to it, so a
		/// finished archive reloads the list.
		/// </summary>
		public event ArchiveCompleteEvent ArchiveComplete;

		#endregion Variables

		#region Functions

		/// <summary>
		/// Constructor
		/// </summary>
		public CallLogList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must exist before any grid event fires, because CellValueNeeded and CellMouseUp
			// index into it.
			m_rows = new List<LogEntry>();

			printDocument1 = new PrintDocument();
			pageSetupDialog1 = new PageSetupDialog();
			pageSetupDialog1.Document = printDocument1;

			printPreviewDialog1 = new PrintPreviewDialog();
			printDialog1 = new PrintDialog();

			printDocument1.PrintPage += new PrintPageEventHandler(printDocument1_PrintPage);
			dgvCalls.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvCalls_CellFormatting);
			dgvCalls.CellValueNeeded += new DataGridViewCellValueEventHandler(dgvCalls_CellValueNeeded);
			dgvCalls.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dgvCalls_ColumnHeaderMouseClick);
			dgvCalls.CellMouseUp += new DataGridViewCellMouseEventHandler(dgvCalls_CellMouseUp);
			dgvCalls.CellMouseDown += new DataGridViewCellMouseEventHandler(dgvCalls_CellMouseDown);
			dgvCalls.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(dgvCalls_ColumnDisplayIndexChanged);
			
			// Initialize column order/size
			archCalls		= new ArrayList();
			this.columnOrder	= new int[9];
			
			// defaultWidths is filled with a copy of the initial preferredSizes. SetDefaultWidths
			// and UpdateVisibility later use it to restore a column's starting width.
			this.preferredSizes = new int[9];
			this.defaultWidths	= new int[9];

			for(int i=0; i<9; i++)
			{
				this.columnOrder[i] = i+1;
			}
			// Starting widths are 100 for date and time, 120 for name and note, and 80 for every
			// other column.
			for(int i=0; i<preferredSizes.Length; i++)
			{
				switch(i)
				{
					case (int)ListCols.INDATE:
					case (int)ListCols.INTIME:
						preferredSizes[i] = 100;
						break;
					case (int)ListCols.USER:
					case (int)ListCols.NUMBER:
						preferredSizes[i] = 80;
						break;
					case (int)ListCols.NAME:
					case (int)ListCols.NOTE:
						preferredSizes[i] = 120;                        
						break;
					default:
						preferredSizes[i] = 80;
						break;
				}
				this.defaultWidths[i] = this.preferredSizes[i];
			}

			// Grid column i+1 takes preferredSizes[i], so the image column at index 0 keeps its
			// designer width.
			for(int i=0; i<9; i++)
			{
				dgvCalls.Columns[i+1].Width = preferredSizes[i];
			}			
			
			dgvCalls.MouseUp += new MouseEventHandler(dgvCalls_MouseUp);
			dgvCalls.KeyUp += new KeyEventHandler(dgvCalls_KeyUp);
			try
			{
				mnuLogPrint.Visible	= true;
				mnuPrintAll.Visible	= true;
				mnuPrintSel.Visible	= true;
				m_prefs = new CallPrefs();
				m_prefs.Owner = this;
				
				// If no printers are installed, disable the printing menu items.
				PrinterSettings.StringCollection s = PrinterSettings.InstalledPrinters;
				// With no installed printers, print, print-selected and preview are disabled, but
				// page setup is left enabled.
				if(s == null || s.Count == 0)
				{
					mnuPrintAll.Enabled = false;
					mnuPrintPreview.Enabled = false;
					mnuPrintSel.Enabled = false;
					mnuPrintSetup.Enabled = true;
					this.printerValid = false;
				}
				else
				{
					mnuPrintAll.Enabled = true;
					mnuPrintPreview.Enabled = true;
					mnuPrintSel.Enabled = true;
					mnuPrintSetup.Enabled = true;			
					this.printerValid = true;
				}

				cmLogPop.Opening += new System.ComponentModel.CancelEventHandler(this.cmLogPop_Popup);
				dgvCalls.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvCalls_ColumnWidthChanged);				
			}
			catch(Exception ex)
			{
				LogUtil.Log(ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Once loaded is set, every drag of a column header refreshes columnOrder from the grid's
		/// display indexes, so the next save stores the new order.
		/// </summary>
		private void dgvCalls_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if(loaded==true)
				GetColumnOrder();
		}

		/// <summary>
		/// Draws one page per call. DataGridViewPrinter tracks how far it has printed and reports
		/// whether more pages remain, which sets HasMorePages.
		/// </summary>
		private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			DateTime t;
			t = DateTime.Now;
			
			bool morePages = printer.DrawDataGridView(e.Graphics);
			if(morePages == true)
				e.HasMorePages = true;
			
			TimeSpan elapsed = DateTime.Now.Subtract(t);
			LogUtil.Log("Page Print time = {0}", elapsed.TotalMilliseconds );
		}
		
		/// <summary>
		/// A right click on a row outside the current selection clears the selection and selects
		/// only that row. A right click inside a multi-row selection leaves the selection as it is,
		/// so menu actions apply to all selected rows.
		/// </summary>
		private void dgvCalls_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{            
			if(e.Button == MouseButtons.Right)
            { 
                if(e.Clicks == 1)
                {
                    // This flag stays true only when the clicked row is not already among the
                    // selected rows.
                    bool isSelected = true;
                    
                    for(int i=0; i<dgvCalls.SelectedRows.Count; i++)
                    {
                        if(dgvCalls.SelectedRows[i].Index == e.RowIndex)
                        {
                            isSelected = false;
                            break;
                        }
                    }
                    
                    if(isSelected == true)
                    {
                        while(dgvCalls.SelectedRows.Count > 0)
                        {
                            dgvCalls.SelectedRows[0].Selected = false;
                        }
                        
                        // A row is selected only when its index is in range and it has a Tag
                        // entry, so clicks on a header (index -1) or an empty row select nothing.
                        if(e.RowIndex < dgvCalls.Rows.Count && e.RowIndex >= 0 && dgvCalls.Rows[e.RowIndex].Tag != null)
                        {
                            dgvCalls.Rows[e.RowIndex].Selected = true;
                        }
                    }
                }
            }
		}
		
		/// <summary>
		/// Sets up the row's context menu on a right single click. A left double click dials or
		/// routes the number, and a left single click routes the number to an active destination.
		/// Rows outside m_rows are ignored.
		/// </summary>
		private void dgvCalls_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			if(e.RowIndex >= 0 && e.RowIndex < m_rows.Count)
			{
				LogEntry entry = m_rows[e.RowIndex];

				string phone_number = string.Empty;
				String s;    

				if(e.Button == MouseButtons.Right)
				{
					if(e.Clicks == 1)
					{
					    // Menu items are enabled here before the menu opens. cmLogPop_Popup
					    // applies its own checks again when the menu actually opens.
					    dgvCalls.Rows[e.RowIndex].ContextMenuStrip = this.cmLogPop;

						if (dgvCalls.SelectedRows.Count == 1)
						{
							if(entry.Number != null && entry.Number.Length > 0 && isDialable(entry.Number.Trim()))
							{
								if ((m_owner.Provider != null) && (m_owner.ActiveCall == null))
								{
									popupDest = entry.Number.Trim();
									mnuDial.Enabled = true;
								}
								else
								{
									mnuDial.Enabled = false;
								}
							}
							else
							{
								mnuDial.Enabled = false;
							}
		
							// Playback applies only to the lower PbxType values. A recording also
							// counts only if its file exists and is at least 4096 bytes, so a file
							// of 4095 bytes or fewer leaves Play disabled.
							if (m_owner.CurrentPbx
								< PbxType.Cisco)
							{
								mnuPlay.Enabled = false;
								s = entry.AudioFile;
								if (s != null && s.Length > 0)
								{
									if (File.Exists(s))
									{
										FileInfo file = new FileInfo(entry.AudioFile);
										if (file.Length > 4095)
										{
											mnuPlay.Enabled = true;
										}
									}
								}
							}

							// E-mail follows the owner's setting regardless of how many rows are
							// selected, and it can carry several entries.
							mnuEMail.Enabled = m_owner.EMailEnabled;
						} // if (dgvCalls.SelectedRows.Count == 1)
						else
						{
							mnuDial.Enabled = false;
							mnuPlay.Enabled = false;
							mnuEMail.Enabled = m_owner.EMailEnabled;
						} // else from if (dgvCalls.SelectedRows.Count == 1)

						if (printerValid == true)
						{
							mnuPrintAll.Enabled = true;
							mnuPrintSel.Enabled = true;
						}
						else
						{
							mnuPrintAll.Enabled = false;
							mnuPrintSel.Enabled = false;
						}

						mnuDel.Enabled = true;
					} // single click
				}
				// left button
				else if (e.Button == MouseButtons.Left)
				{

					// A double click dials only when dial-on-double-click is on, a provider exists
					// and no call is active. If a destination is active, the number goes to
					// ProcessDestination instead of being dialled.
					if (e.Clicks == 2)
					{
						if(this.dialOnDblClick)
						{
							if ((m_owner.Provider != null) && (m_owner.ActiveCall == null) && entry != null)
							{
								phone_number = entry.Number;
								if (phone_number != null && phone_number.Length > 0)
								{
									popupDest = phone_number;
									if (m_owner.DestinationActive == true)
									{
										m_owner.ProcessDestination(phone_number);
									}
									else
									{
										mnuDial_Click(sender, null);
									}
								}
							}
						}
					} // double click

					else if (e.Clicks == 1)  // Process destination buttons
					{
						// A single left click only routes the number while the owner has an active
						// destination; otherwise it just selects the row.
						if (m_owner.DestinationActive == true)
						{
							phone_number = entry.Number;
							if (phone_number != null && phone_number.Length > 0)
							{
								m_owner.ProcessDestination(phone_number);
							} // if (phone_number != null && phone_number.Length > 0)
						} // if (m_owner.DestinationActive == true)
					} // else if (e.Clicks == 1)
				} // left button
			} // if list index is valid
		} // method
		
		/// <summary>
		/// Clicking the current sort column flips the direction, and clicking another sortable
		/// column sorts it ascending. For example, two clicks on Name give ascending and then
		/// descending. The old column's glyph is cleared before SortGrid draws the new one.
		/// </summary>
		private void dgvCalls_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if(dgvCalls.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
			{
				if(this.sortCol == e.ColumnIndex)
					ascending = !ascending;
				else
					ascending = true;

				if(sortCol >0 && sortCol < dgvCalls.Columns.Count)
					dgvCalls.Columns[sortCol].HeaderCell.SortGlyphDirection = SortOrder.None;
				
				sortCol = e.ColumnIndex;
				
				SortGrid();
			}
		}
		
		/// <summary>
		/// Supplies cell values on demand in virtual mode. Row indexes map straight to m_rows, and
		/// indexes at or past its count leave the cell unset. Any exception is logged and swallowed
		/// so painting goes on.
		/// </summary>
		private void dgvCalls_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			try 
			{
				if(e.RowIndex < m_rows.Count)
				{
					LogEntry entry = m_rows[e.RowIndex];
					Object cellValue = string.Empty;
				
					// Image index 0 marks inbound and 1 marks outbound. A recording of 4096 bytes
					// or more that exists on disk overrides both with 2. If the image list has
					// fewer images than that index, the cell gets null.
					if(e.ColumnIndex == 0)	// call type and audio file present
					{
						int img = 0;
						if(entry.Outbound)
						{
							img = 1;
						}
						else 
						{
							img = 0;
						}
                    
						string s = entry.AudioFile;
						if(s != null && s.Length > 0)
						{
							if(File.Exists(s))
							{
								FileInfo file = new FileInfo(entry.AudioFile);
								if(file.Length > 4095)
								{
									img = 2;
								}
							}
						}
                    
						if(img<ilTypes.Images.Count)
						{
							cellValue = ilTypes.Images[img];
						}
						else
						{
							cellValue = null;
						}
					}
					else	// What is the column?
					{
						// Text columns are shifted by one to line up with ListCols values, because
						// grid column 0 holds the image.
						int col	= e.ColumnIndex - 1;
                    
						switch(col)
						{
							case (int)ListCols.TYPE:
								// In/Outbound
								if(entry.Outbound)
									cellValue = this.sOut;
								else
									cellValue = this.sIn;
								break;
							case (int)ListCols.INDATE:
								cellValue = entry.Date.ToShortDateString();
								break;
							case (int)ListCols.INTIME:
								cellValue = entry.Date.ToShortTimeString();
								break;
							case (int)ListCols.NUMBER:
								cellValue = entry.Number;
								break;
							case (int)ListCols.NAME:
								cellValue = entry.Name;
								break;
							case (int)ListCols.USER:
								cellValue = entry.User;
								break;
							case (int)ListCols.LINE:
								cellValue = entry.Line;
								break;
							case (int)ListCols.DURATION:
								cellValue = TextUtil.convertSecondsToString(entry.Duration);
								break;
							case (int)ListCols.NOTE:
								cellValue = entry.Notes;
								break;
							default:
								break;
						}
					}

					e.Value = cellValue;

				} // if list is valid
			}
			catch(Exception ex)
			{
				LogUtil.Log("CallLogList.CellValueNeeded Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Colours the whole row red when the call was inbound with zero duration, the same rule
		/// the Missed view filters on, and black otherwise. Rows without a Tag entry keep their
		/// default style.
		/// </summary>
		private void dgvCalls_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			LogEntry entry = dgvCalls.Rows[e.RowIndex].Tag as LogEntry;
			bool unanswered = true;

			if (entry != null)
			{
				if(entry.Outbound || entry.Duration > 0)
					unanswered = false;

				if(unanswered)
				{
					e.CellStyle.ForeColor = System.Drawing.Color.Red;
				}
				else
				{
					e.CellStyle.ForeColor = System.Drawing.Color.Black;
				}
			}
		}
		
		/// <summary>
		/// Width changes are recorded only while the control is visible, into slot Index - 1. The
		/// image column cannot be resized, and if an index is ever out of range the exception is
		/// logged.
		/// </summary>
		private void dgvCalls_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			try
			{
				if(this.Visible == true)
				{
					preferredSizes[e.Column.Index - 1] = e.Column.Width;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CallLog ColumnWidthChanged Error: {0}", ex.Message);
			}
		}

        private void dgvCalls_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            try
            {
                if (this.Visible == true )
                {
                    columnOrder[e.Header.Index] = e.NewDisplayIndex;
                    LogUtil.Log("CallLog.ColumnReordered {0} to {1}", e.Header.Text, e.NewDisplayIndex);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CallLog ColumnReordered Error: {0}", ex.Message);
            }
        }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallLogList));
            this.cmLogPop = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDial = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlay = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEMail = new System.Windows.Forms.ToolStripMenuItem();
            this.cmNote = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintSel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvCalls = new System.Windows.Forms.DataGridView();
            this.colType = new System.Windows.Forms.DataGridViewImageColumn();
            this.chType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chNote = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ilTypes = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLogPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.printAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLogPop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalls)).BeginInit();
            this.contextMenuStripLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmLogPop
            // 
            this.cmLogPop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDial,
            this.mnuPlay,
            this.mnuEMail,
            this.cmNote,
            this.mnuDel,
            this.mnuPrint});
            this.cmLogPop.Name = "cmLogPop";
            resources.ApplyResources(this.cmLogPop, "cmLogPop");
            // 
            // mnuDial
            // 
            this.mnuDial.Name = "mnuDial";
            resources.ApplyResources(this.mnuDial, "mnuDial");
            this.mnuDial.Click += new System.EventHandler(this.mnuDial_Click);
            // 
            // mnuPlay
            // 
            this.mnuPlay.Name = "mnuPlay";
            resources.ApplyResources(this.mnuPlay, "mnuPlay");
            this.mnuPlay.Click += new System.EventHandler(this.mnuPlay_Click);
            // 
            // mnuEMail
            // 
            resources.ApplyResources(this.mnuEMail, "mnuEMail");
            this.mnuEMail.Name = "mnuEMail";
            this.mnuEMail.Click += new System.EventHandler(this.mnuEMail_Click);
            // 
            // cmNote
            // 
            this.cmNote.Name = "cmNote";
            resources.ApplyResources(this.cmNote, "cmNote");
            this.cmNote.Click += new System.EventHandler(this.cmNote_Click);
            // 
            // mnuDel
            // 
            this.mnuDel.Name = "mnuDel";
            resources.ApplyResources(this.mnuDel, "mnuDel");
            this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
            // 
            // mnuPrint
            // 
            this.mnuPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPrintAll,
            this.mnuPrintSel,
            this.mnuPrintSetup,
            this.mnuPrintPreview});
            this.mnuPrint.Name = "mnuPrint";
            resources.ApplyResources(this.mnuPrint, "mnuPrint");
            // 
            // mnuPrintAll
            // 
            this.mnuPrintAll.Name = "mnuPrintAll";
            resources.ApplyResources(this.mnuPrintAll, "mnuPrintAll");
            this.mnuPrintAll.Click += new System.EventHandler(this.mnuPrintAll_Click);
            // 
            // mnuPrintSel
            // 
            this.mnuPrintSel.Name = "mnuPrintSel";
            resources.ApplyResources(this.mnuPrintSel, "mnuPrintSel");
            this.mnuPrintSel.Click += new System.EventHandler(this.mnuPrintSel_Click);
            // 
            // mnuPrintSetup
            // 
            this.mnuPrintSetup.Name = "mnuPrintSetup";
            resources.ApplyResources(this.mnuPrintSetup, "mnuPrintSetup");
            this.mnuPrintSetup.Click += new System.EventHandler(this.mnuPrintSetup_Click);
            // 
            // mnuPrintPreview
            // 
            this.mnuPrintPreview.Name = "mnuPrintPreview";
            resources.ApplyResources(this.mnuPrintPreview, "mnuPrintPreview");
            this.mnuPrintPreview.Click += new System.EventHandler(this.mnuPrintPreview_Click);
            // 
            // dgvCalls
            // 
            this.dgvCalls.AllowUserToAddRows = false;
            this.dgvCalls.AllowUserToOrderColumns = true;
            this.dgvCalls.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalls.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colType,
            this.chType,
            this.chDate,
            this.chTime,
            this.chUser,
            this.chNumber,
            this.chName,
            this.chDuration,
            this.chLine,
            this.chNote});
            resources.ApplyResources(this.dgvCalls, "dgvCalls");
            this.dgvCalls.Name = "dgvCalls";
            this.dgvCalls.RowHeadersVisible = false;
            this.dgvCalls.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCalls.ShowEditingIcon = false;
            this.dgvCalls.VirtualMode = true;
            // 
            // colType
            // 
            this.colType.Frozen = true;
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // chType
            // 
            this.chType.Frozen = true;
            resources.ApplyResources(this.chType, "chType");
            this.chType.Name = "chType";
            this.chType.ReadOnly = true;
            this.chType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // chDate
            // 
            resources.ApplyResources(this.chDate, "chDate");
            this.chDate.Name = "chDate";
            this.chDate.ReadOnly = true;
            // 
            // chTime
            // 
            resources.ApplyResources(this.chTime, "chTime");
            this.chTime.Name = "chTime";
            this.chTime.ReadOnly = true;
            // 
            // chUser
            // 
            resources.ApplyResources(this.chUser, "chUser");
            this.chUser.Name = "chUser";
            this.chUser.ReadOnly = true;
            // 
            // chNumber
            // 
            resources.ApplyResources(this.chNumber, "chNumber");
            this.chNumber.Name = "chNumber";
            this.chNumber.ReadOnly = true;
            // 
            // chName
            // 
            resources.ApplyResources(this.chName, "chName");
            this.chName.Name = "chName";
            this.chName.ReadOnly = true;
            // 
            // chDuration
            // 
            resources.ApplyResources(this.chDuration, "chDuration");
            this.chDuration.Name = "chDuration";
            this.chDuration.ReadOnly = true;
            // 
            // chLine
            // 
            resources.ApplyResources(this.chLine, "chLine");
            this.chLine.Name = "chLine";
            this.chLine.ReadOnly = true;
            // 
            // chNote
            // 
            resources.ApplyResources(this.chNote, "chNote");
            this.chNote.Name = "chNote";
            this.chNote.ReadOnly = true;
            // 
            // ilTypes
            // 
            this.ilTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilTypes, "ilTypes");
            this.ilTypes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStripLog
            // 
            this.contextMenuStripLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.mnuLogPrint,
            this.mnuArchive});
            this.contextMenuStripLog.Name = "contextMenuStripLog";
            resources.ApplyResources(this.contextMenuStripLog, "contextMenuStripLog");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.mnuLogDel_Click);
            // 
            // mnuLogPrint
            // 
            this.mnuLogPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printAllToolStripMenuItem,
            this.printSelectedToolStripMenuItem,
            this.pageSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem});
            this.mnuLogPrint.Name = "mnuLogPrint";
            resources.ApplyResources(this.mnuLogPrint, "mnuLogPrint");
            // 
            // printAllToolStripMenuItem
            // 
            this.printAllToolStripMenuItem.Name = "printAllToolStripMenuItem";
            resources.ApplyResources(this.printAllToolStripMenuItem, "printAllToolStripMenuItem");
            this.printAllToolStripMenuItem.Click += new System.EventHandler(this.mnuLogPrintAll_Click);
            // 
            // printSelectedToolStripMenuItem
            // 
            this.printSelectedToolStripMenuItem.Name = "printSelectedToolStripMenuItem";
            resources.ApplyResources(this.printSelectedToolStripMenuItem, "printSelectedToolStripMenuItem");
            this.printSelectedToolStripMenuItem.Click += new System.EventHandler(this.mnuLogPrintSel_Click);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            resources.ApplyResources(this.pageSetupToolStripMenuItem, "pageSetupToolStripMenuItem");
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.mnuLogPageSetup_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            resources.ApplyResources(this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem");
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.mnuLogPreview_Click);
            // 
            // mnuArchive
            // 
            this.mnuArchive.Name = "mnuArchive";
            resources.ApplyResources(this.mnuArchive, "mnuArchive");
            this.mnuArchive.Click += new System.EventHandler(this.mnuArchive_Click);
            // 
            // CallLogList
            // 
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.ContextMenuStrip = this.cmLogPop;
            this.Controls.Add(this.dgvCalls);
            this.Name = CallLogList.NAME;
            resources.ApplyResources(this, "$this");
            this.cmLogPop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalls)).EndInit();
            this.contextMenuStripLog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


		#region Properties

		/// <summary>
		/// Get/SET the list of images to display
		/// </summary>
		public ImageList Images
		{
			// Replacing this list changes the images that CellValueNeeded and UpdateRow pick by
			// index 0, 1 and 2.
			get { return ilTypes; }
			set { ilTypes = value; }
		}

		/// <summary>
		/// Setting a different view reloads the list at once, and setting the same view does
		/// nothing. LoadList reads m_log.LogEntries, so CurrentLog must already be set.
		/// </summary>
		public CallLogView CurrentView
		{
			set {
				if(this.m_curView != value)
				{
					this.m_curView = value;
					LoadList();
				}
			}
			get { return this.m_curView; }
		}

		/// <summary>
		/// Returns the header texts of the text columns, starting at grid column 1. The array is
		/// one slot longer than the texts, so its last element stays null.
		/// </summary>
		public string[] Headers
		{
			get
			{
				string[] h = new string[dgvCalls.Columns.Count];
				for(int i=1; i<dgvCalls.Columns.Count; i++)
					h[i-1] = dgvCalls.Columns[i].HeaderCell.Value.ToString();                
     			return h;
			}
		}

		/// <summary>
		/// Get/SET the CallLog to display
		/// </summary>
		public CallLog CurrentLog
		{
			// Moves the EntryAdded and EntryRemoved handlers from the old log to the new one. It
			// also attaches OnArchiveComplete to this control's own ArchiveComplete event only
			// while a log is set, which avoids a double subscription when logs are swapped.
			set	{
				if( null != m_log )	{
					m_log.EntryAdded -= new CallLog.EntryAddedEvent(this.EntryAdded);
					m_log.EntryRemoved -= new CallLog.EntryRemovedEvent(this.EntryRemoved);
					ArchiveComplete -= new ArchiveCompleteEvent(this.OnArchiveComplete);
				}
				m_log = value;
				if( null != m_log )	{
					m_log.EntryAdded += new CallLog.EntryAddedEvent(this.EntryAdded);
					m_log.EntryRemoved += new CallLog.EntryRemovedEvent(this.EntryRemoved);
					ArchiveComplete += new ArchiveCompleteEvent(this.OnArchiveComplete);
				}
			}
			get { return m_log; }
		}

		#endregion Properties
		#region Methods

		/// <summary>
		/// Restores every text column to its width from construction. Any failure is ignored, and
		/// preferredSizes is left unchanged until the width-changed handler records the new widths.
		/// </summary>
		public void SetDefaultWidths()
		{            
			try
			{
				for(int i=0; i<9; i++)
				{
					dgvCalls.Columns[i+1].Width = this.defaultWidths[i];
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens a checklist with one box per text column, ticked when the column's preferred size
		/// is non-zero. On OK, the ticks go to UpdateVisibility in column order.
		/// </summary>
		public void SelectVisibleColumns()
		{
			frmChkList frmChk = new frmChkList();
			frmChk.Text = GetString("SelectDirCols");
			CheckedListBox df = frmChk.CheckedList;
			df.Items.Clear();
			for(int i=1; i<dgvCalls.Columns.Count; i++)
			{
				String item = dgvCalls.Columns[i].HeaderCell.Value.ToString();
				bool chk = preferredSizes[i-1]>0;
				df.Items.Add(item, chk);
			}

			DialogResult res = frmChk.ShowDialog(this.ParentForm);
			
			if(res == DialogResult.OK)
			{
				bool[] vis = new bool[df.Items.Count];
				for(int i=0; i<df.Items.Count; i++)
				{
					vis[i] = df.GetItemChecked(i);
				}
				UpdateVisibility(vis);
			}
		}

        /// <summary>
        /// Returns the live array rather than a copy, so callers see later width changes and can
        /// also alter it.
        /// </summary>
        public virtual int[] CurrentSizes
        {
            get
            {
                return preferredSizes;
            }
        }

	    public virtual bool DialOnDblClick
		{
			get
			{
				return dialOnDblClick;
			}
			set
			{
				dialOnDblClick = value;
			}
		}
		#region Strings
		
        /// <summary>
        /// Get a string from the resource manager to facilitate
        /// localization. Subclasses can override this to get
        /// strings from a different resource file.
        /// </summary>
		public virtual string GetString(string key)
		{
			// Every user-visible string in the dialogs and menus goes through this key lookup.
			return Constants.Strings.GetString(key);
		}		
		#endregion

		/// <summary>
		/// Shows or hides text columns by index, where visible[i] controls grid column i+1. A
		/// request to hide all columns is refused and leaves everything unchanged. Columns that
		/// stay visible are reset to their default width, so custom widths are lost.
		/// </summary>
		public virtual void UpdateVisibility(bool[] visible)
		{
			bool all_hidden = true;
			for( int i = 0; i < visible.Length; i++ )
			{
				if (visible[i]) {
					all_hidden = false;
					break;
				}
			}
			if (all_hidden) {
				Console.WriteLine("Hiding all columns in call log!");
				return;
			}

			for(int i=0; i<visible.Length; i++)
			{
				if(visible[i])
				{
					dgvCalls.Columns[i+1].Visible = true;
					dgvCalls.Columns[i+1].Width = this.defaultWidths[i];
					preferredSizes[i] = this.defaultWidths[i];
					all_hidden = false;
				}
				else
				{
					dgvCalls.Columns[i+1].Visible = false;
					preferredSizes[i] = 0;
				}
			}
		}

		/// <summary>
		/// Rebuilds the rows from the log for the current view and then sorts them. The grid must
		/// be cleared first, because SortGrid re-adds exactly one row per entry in m_rows.
		/// </summary>
		public void LoadList()
		{
			this.dgvCalls.SuspendLayout();
			this.dgvCalls.Rows.Clear();
			this.m_rows.Clear();
			
			// Grid columns 0 (image) and 1 (type, not sortable) cannot be the sort column, so the
			// list falls back to the date column.
			if(this.sortCol < 2)
			{
				this.sortCol = (int)ListCols.INDATE + 1;
			}

			List<LogEntry> calllog = m_log.LogEntries;
			DateTime start = DateTime.Now;

			if(calllog != null)
			{      
				for(int i=0; i<calllog.Count; i++)
				{
					LogEntry listitem = calllog[i];
					bool add = true;
					// Missed means inbound with zero duration. Inbound therefore includes missed
					// calls, and Outbound excludes them.
					switch (m_curView)
					{
						case CallLogView.All:
							add = true;
							break;
						case CallLogView.Inbound:
							add = !listitem.Outbound;
							break;
						case CallLogView.Outbound:
							add =  listitem.Outbound;
							break;
						case CallLogView.Missed:
							add =	!listitem.Outbound
								&&	listitem.Duration == 0;
							break;
					}

					if (add == true )
					{
						dgvCalls.RowCount +=1;
						this.m_rows.Add(listitem);
					}
				}
                
				// Clears the glyph on the first column that shows one, unless it is the current
				// sort column. SortGrid then sets the glyph on sortCol.
				for(int i=0; i<dgvCalls.Columns.Count; i++)
				{
					if(dgvCalls.Columns[i].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
					{
						if(this.sortCol != i)
						{
							dgvCalls.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
						}
						break;
					}
					else if(dgvCalls.Columns[i].HeaderCell.SortGlyphDirection == SortOrder.Descending)
					{
						if(this.sortCol != i)
						{
							dgvCalls.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
						}
						break;
					}
				}
				
				SortGrid();
                TimeSpan elapsed = DateTime.Now.Subtract(start);
                Console.WriteLine("Call Log Sort Delay: " + elapsed.ToString());
			}
			// Archiving needs at least one visible row.
			this.mnuArchive.Enabled = (this.dgvCalls.Rows.Count>0);
			this.dgvCalls.ResumeLayout(true);
		}

		/// <summary>
		/// SaveColSettings runs first so the written order and sizes match the grid as it is now,
		/// with hidden columns written as size 0.
		/// </summary>
		public void SaveSettings(XmlTextWriter writer)
		{
            writer.WriteStartElement(NAME);
            writer.WriteAttributeString("SortColumn", Convert.ToString(this.sortCol));
            writer.WriteAttributeString("Ascending", ascending.ToString());
            writer.WriteAttributeString("DialOnDblClick", Convert.ToString(dialOnDblClick));
            SaveColSettings();
			for (int i=0; i<9; i++)
			{
                if(i < columnOrder.Length)
                {
                    writer.WriteStartElement("Column");                    
                    writer.WriteAttributeString("Number", Convert.ToString(i));
                    writer.WriteAttributeString("Position", Convert.ToString(columnOrder[i]));
                    writer.WriteAttributeString("Size", Convert.ToString(this.preferredSizes[i]));
                    writer.WriteEndElement();
                }
			}        
            writer.WriteEndElement();
		}

		/// <summary>
		/// Reads a CallLogSettings object serialised as XML from the string value Settings under
		/// the subkey. If the saved arrays are shorter than nine, the copy stops with an exception
		/// that is logged, and the scalar values already read stay applied.
		/// </summary>
		public void LoadSettings(Microsoft.Win32.RegistryKey root)
		{
            try
            {
                Microsoft.Win32.RegistryKey key = root.OpenSubKey(NAME);
                if (key != null)
                {
                    Object o = key.GetValue("Settings", null);
                    if (o != null)
                    {
                        string xml = Convert.ToString(o);
                        XmlSerializer xs = new XmlSerializer(typeof(CallLogSettings));
                        CallLogSettings settings = (CallLogSettings)xs.Deserialize(new System.IO.StringReader(xml));
                        
                        sortCol = settings.SortColumn;
                        ascending = settings.SortAscending;
                        dialOnDblClick = settings.DialOnDoubleClick;

                        for (int i = 0; i < columnOrder.Length; i++)
                        {
                            columnOrder[i] = settings.ColumnOrder[i];
                            preferredSizes[i] = settings.ColumnSize[i];
                        }
                    } // if( o != null )
                    
                    key.Close();
                }
            }
            catch (Exception ex )
            {
                LogUtil.Log("CallLogList.LoadSettings Error: " + ex.Message);
            }
		}

		/// <summary>
		/// Stores the current arrays as they stand, without reading the grid again as the XML
		/// overload does. The width and display-index handlers keep them current once the control
		/// is loaded.
		/// </summary>
		public void SaveSettings(Microsoft.Win32.RegistryKey root)
		{
			try
			{
				CallLogSettings settings = new CallLogSettings();
            
				settings.SortAscending = this.ascending;
                settings.SortColumn = this.sortCol;				
                settings.DialOnDoubleClick = this.dialOnDblClick;

				settings.ColumnSize=this.preferredSizes;
				settings.ColumnOrder = this.columnOrder;

				Microsoft.Win32.RegistryKey subKey = root.CreateSubKey(CallLogList.NAME);            
                StringWriter writer = new StringWriter();
                XmlSerializer xs = new XmlSerializer(typeof(CallLogSettings));
                xs.Serialize(writer, settings);

                subKey.SetValue("Settings", writer.ToString());
            }
			catch (Exception ex )
			{
				LogUtil.Log("CallLogList.SaveSettings Error: " + ex.Message);
			}
		}

		// Read from the local XML file
		public void LoadSettings(XmlTextReader reader)
		{
			// The do-while examines the reader's current node before advancing, so a reader
			// already positioned on the CallLogList element is not skipped. Reading goes on to the
			// end of the stream.
			do
			{
				if( reader.NodeType == XmlNodeType.Element )
				{
					if( reader.Name.Equals(CallLogList.NAME) )
					{
						try
						{	
							String tmp;

							tmp = reader.GetAttribute("SortColumn");
							if(tmp != null)
								this.sortCol = Int32.Parse(tmp);

							tmp = reader.GetAttribute("Ascending");
							if(tmp != null)
								this.ascending = Boolean.Parse(tmp);

							tmp = reader.GetAttribute("DialOnDblClick");
							if(tmp != null)
								this.dialOnDblClick = Boolean.Parse(tmp);
						}
						catch
						{
						}
					} // name.equals
					else if( reader.Name.Equals("Column"))
					{
						// update value as required
						try
						{
							// Each Column element is applied on its own. A missing attribute, bad
							// number or out-of-range Number skips only that element.
							int nNo = Int32.Parse(reader.GetAttribute("Number"));
							int nPos = Int32.Parse(reader.GetAttribute("Position"));
							int nSize = Int32.Parse(reader.GetAttribute("Size"));
							
							preferredSizes[nNo] = nSize;
							columnOrder[nNo] = nPos;
						}
						catch
						{ 
						}
					}
				}
			}while( reader.Read() );
		}

		public ICtiClient CtiProvider
		{
			set { m_owner = value; }
			get	{ return m_owner; }
		}

		public string ToolName { get { return CallLogList.NAME; } }
		public string DisplayName { get { return Constants.Strings.GetString("CallLog"); } }

		#endregion

		#region Private Methods

		/// <summary>
		/// Stores each text column's display position minus one, because the image column occupies
		/// display index 0. A value of 0 therefore means first among the text columns.
		/// </summary>
		protected void GetColumnOrder()
		{
			try
			{
				for(int i=1; i<dgvCalls.Columns.Count; i++)
				{
					columnOrder[i-1] = dgvCalls.Columns[i].DisplayIndex-1;
				}
			}
			catch
			{
			}
		}
        
		/// <summary>
		/// The inverse of GetColumnOrder: a stored value of 2 puts the column at display index 3.
		/// </summary>
		protected void SetColumnOrder()
		{
			try
			{
				// The grid is hidden while indexes change and shown again even after a failure.
				dgvCalls.Hide();
				for(int i=0; i<columnOrder.Length; i++)
				{
					dgvCalls.Columns[i+1].DisplayIndex = columnOrder[i]+1;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("SetColumnOrder Error: {0}", ex.Message);
			}
			dgvCalls.Show();
		}

		/// <summary>
		/// Applies saved sizes. A size of 0 hides the column, and other columns only have their
		/// width changed, so a column hidden earlier in this session stays hidden.
		/// </summary>
		protected void SetColumnWidths()
		{
			for(int i=0; i<9; i++)
			{
				if(this.preferredSizes[i] == 0)
				{
					dgvCalls.Columns[i+1].Visible = false;
				}
				else
				{
					// A width of 0 is below the column's minimum and is not applied.
					dgvCalls.Columns[i+1].Width = this.preferredSizes[i];
				}
			}
		}
        /// <summary>
        /// Sorts by building a case-insensitive SortedList of string keys and then refilling the
        /// grid and m_rows in key order, or in reverse for descending. The grid is cleared and
        /// refilled with one row per entry, and each row's Tag is set to its entry.
        /// </summary>
        internal void SortGrid()
        {
            List<LogEntry> oldrows = this.m_rows;
            this.m_rows = new List<LogEntry>(oldrows.Count);

            SortedList sl = CollectionsUtil.CreateCaseInsensitiveSortedList();
            LogEntry entry, entry2;
            string key;
            DateTime start;
            start = DateTime.Now;

            if (ascending)
            {
                dgvCalls.Columns[this.sortCol].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
            else
            {
                dgvCalls.Columns[this.sortCol].HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.Descending;
            }

            for (int i = 0; i < oldrows.Count; i++)
            {
                entry = oldrows[i];
                key = string.Empty;
                // Each key is built from the sort column's value as a string. Null fields give an
                // empty prefix, because concatenating null adds nothing.
                switch (sortCol - 1)
                {
                    case (int)ListCols.TYPE:		// Type
                        if (entry.Outbound)
                            key = "1";
                        else
                            key = "0";
                        break;
                    case (int)ListCols.INDATE:		// Date
                        // This timestamp format sorts as text in time order, for example
                        // 20240105093000.0000 before 20240105101500.0000.
                        key = entry.Date.ToString("yyyyMMddHHmmss.ffff");
                        break;
                    case (int)ListCols.INTIME:		// Time
                        // Time of day comes first, so the time column orders calls by clock time
                        // across all days, and the date is used only to break ties.
                        key = entry.Date.ToString("HHmmss.ffffyyyyMMdd");
                        break;
                    case (int)ListCols.NUMBER:		// Number
                        key = entry.Number;
                        break;
                    case (int)ListCols.NAME:		// Name
                        key = entry.Name;
                        break;
                    case (int)ListCols.USER: 		// User
                        key = entry.User;
                        break;
                    case (int)ListCols.LINE:		// Line
                        key = entry.Line;
                        break;
                    case (int)ListCols.DURATION:		// Duration
                        // Zero-padding makes text order match numeric order: 42 seconds becomes
                        // 00042 and sorts before 00300.
                        key = entry.Duration.ToString("00000");
                        break;
                    case (int)ListCols.NOTE:         // Note
                        key = entry.Notes;
                        break;
                }
                try
                {
                    // The original position suffix makes every key unique and keeps equal values
                    // in their previous relative order. For example, number 555 at positions 3 and
                    // 7 gives 555:00003 and 555:00007.
                    key += ":" + i.ToString("00000");
                    if (!sl.ContainsKey(key))
                    {
                        sl.Add(key, entry);
                    }
                    else
                    {
                        LogUtil.Log("Duplicate Entry for " + key);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("Error Adding sort key " + key + ": " + e.Message);
                }
            }

            dgvCalls.SuspendLayout();
            dgvCalls.Rows.Clear();

            // In descending order, index i reads entry Count-1-i, so the greatest key fills row 0.
            if (sl.Count > 0)
            {
                dgvCalls.Rows.Add(sl.Count);
                for (int i = 0; i < sl.Count; i++)
                {
                    if (this.ascending == true)
                    {
                        entry2 = (LogEntry)sl.GetByIndex(i);
                    }
                    else
                    {
                        entry2 = (LogEntry)sl.GetByIndex(sl.Count - 1 - i);
                    }
                    dgvCalls.Rows[i].Tag = entry2;
                    m_rows.Add(entry2);
                }
            }
            TimeSpan span = DateTime.Now.Subtract(start);
            LogUtil.Log("Sort Time = {0}", span.TotalMilliseconds);
            LogUtil.Log("RowCount = {0}", dgvCalls.RowCount);
            dgvCalls.ResumeLayout();
            dgvCalls.Refresh();
        }

		/// <summary>
		/// This function stores the width of each column in a smaller array so it
		/// can be saved in the registry.
		/// </summary>
		internal void SaveColSettings()
		{
			// Order is captured first. Widths are then copied from the grid, with hidden columns
			// stored as 0, the same marker that SetColumnWidths and SelectVisibleColumns read.
			try
			{
				GetColumnOrder();
				for(int i=1; i<dgvCalls.Columns.Count; i++)
				{
					preferredSizes[i-1] = dgvCalls.Columns[i].Width;
					if(dgvCalls.Columns[i].Visible == false)
					{
						preferredSizes[i-1] = 0;
					}
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CallLogList.SaveColSettings Error: {0}", ex.Message);
			}
			return;
		}

        /// <summary>
        /// Writes an entry's values straight into a row's cells by position, with the image chosen
        /// by direction only. Rows without a Tag entry are left alone.
        /// </summary>
        protected void UpdateRow(DataGridViewRow row)
        {
            LogEntry listItem = (LogEntry)row.Tag;
            if (listItem != null)
            {
                String sIn = Constants.Strings.GetString("In");

                int img = 0;
                if (listItem.Outbound == true)
                {
                    String sOut = Constants.Strings.GetString("Out");
                    img = 1;
                }
                row.Cells[0].Value = ilTypes.Images[img];
                row.Cells[1].Value = listItem.Date.ToShortDateString();
                row.Cells[2].Value = listItem.Date.ToShortTimeString();
                row.Cells[3].Value = listItem.User;
                row.Cells[4].Value = listItem.Number;
                row.Cells[5].Value = listItem.Name;
                row.Cells[6].Value = TextUtil.convertSecondsToString(listItem.Duration);
                row.Cells[7].Value = listItem.Line;
                row.Cells[8].Value = listItem.Notes;
            }
        }
        private void dgvCalls_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
		#endregion

		#region IConsoleAddIn Members

		/// <summary>
		/// The user interface Control for this add-in.
		/// </summary>
		public Control UserInterface
		{
			get { return this; }
		}

		/// <summary>
		/// The menu of items specific to this add-in. This mneu will only
		/// be displayed if this add-in is active.
		/// </summary>
		public ContextMenuStrip AddinMenu
		{
			get { return this.contextMenuStripLog; }
		}

		/// <summary>
		/// Preferences configurator for the components of this add-in.
		/// </summary>
		public IPreferences Preferences
		{
			get { return this.m_prefs; }
		}

		/// <summary>
		/// The name of this add-in.
		/// </summary>
		public string AddInName
		{
			get { return NAME; }
		}

		/// <summary>
		/// If true, the console should not display this add-in.
		/// </summary>
		public bool Hidden
		{
			get { return false; }
			set {}
		}

		/// <summary>
		/// Signal to the add-in that it has been added to the main console.
		/// </summary>
		public void EndSetting(XmlTextReader reader)
		{
		}

		/// <summary>
		/// Must run after settings are loaded. It applies the saved column order and widths, fills
		/// the list, and only then sets loaded, so the index changes made by SetColumnOrder are not
		/// read back as user reordering.
		/// </summary>
		public void initialize()
		{
			this.sIn	= Constants.Strings.GetString("In");
			this.sOut	= Constants.Strings.GetString("Out");
            SetColumnOrder();
            SetColumnWidths();		    
            LoadList();
				
            loaded = true;
		}
		#endregion

		/// <summary>
		/// Called by the call log when a new entry has been added.
		/// </summary>
		public virtual void EntryAdded(LogEntry entry)
		{
			// Log events can arrive on any thread, so the call is sent back through BeginInvoke
			// and runs on the UI thread before the grid is touched.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new CallLog.EntryAddedEvent(this.EntryAdded), new object[] { entry });
				return;
			}

			bool add = true;
			switch (m_curView)
			{
				case CallLogView.All:
					add = true;
					break;
				case CallLogView.Inbound:
					add = !entry.Outbound;
					break;
				case CallLogView.Outbound:
					add = entry.Outbound;
					break;
				case CallLogView.Missed:
					add = !entry.Outbound && entry.Duration == 0;
					break;
			}

			if(add == true)
			{
				this.m_rows.Add(entry);
				dgvCalls.RowCount += 1;
				// The new entry is appended and the whole list is sorted again, so it lands in its
				// proper place under the current sort column.
				SortGrid();
			}
			this.mnuArchive.Enabled = (this.dgvCalls.Rows.Count>0);
		}

		/// <summary>
		/// Called by the call log when an entry has been removed.
		/// </summary>
		public virtual void EntryRemoved(LogEntry entry)
		{
			// During archiving, removals leave the grid untouched and run on the caller's thread,
			// before any marshalling. The reload after ArchiveComplete rebuilds the grid once.
			if(m_log.Archiving)
			{
				if(archCalls.Contains(entry))
				{
					archCalls.Remove(entry);
					return;
				}
				Console.Error.WriteLine("archCalls is missing " + entry.Date.ToString("r"));
				return;
			}

			if(this.InvokeRequired)
			{
				this.BeginInvoke(new CallLog.EntryRemovedEvent(this.EntryRemoved), new object[] { entry });
				return;
			}

			// The row is found by matching its Tag, and the entry is removed from both m_rows and
			// the grid, so row indexes stay aligned with m_rows.
			for(int i=0; i<dgvCalls.Rows.Count; i++)
			{
				if(entry.Equals(dgvCalls.Rows[i].Tag))
				{
					m_rows.Remove(entry);
					dgvCalls.Rows.RemoveAt(i);
					break;
				}
			}
			this.mnuArchive.Enabled = (this.dgvCalls.Rows.Count>0);
		}

		/// <summary>
		/// Called by the call log when an entry has been changed.
		/// </summary>
		public virtual void EntryUpdated(LogEntry entry)
		{
			// Refreshes the first row whose Tag equals the entry, on the UI thread.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new CallLog.EntryUpdatedEvent(this.EntryUpdated), new object[] { entry });
				return;
			}

			for(int i=0; i<dgvCalls.Rows.Count; i++)
			{
				DataGridViewRow row = dgvCalls.Rows[i];
				if(row.Tag.Equals(entry))
				{
					UpdateRow(row);
					return;
				}
			}
		}
        
		/// <summary>
		/// Returns the index of the sub-item of a ListView item under the given point. It returns 0
		/// when the point lies left of the first probed sub-item and -1 when no item or sub-item
		/// matches. If nothing is under the point, the first selected item is used instead.
		/// </summary>
		public int GetListViewSubItem(ListView listView1, Point pt)
		{
			RECT rect;
  
			ListViewItem curItem = listView1.GetItemAt(pt.X, pt.Y);

			// If the mouse isn't over an item, use the selected item instead.
			if(curItem == null && listView1.SelectedItems.Count > 0)
				curItem = listView1.SelectedItems[0];
    
			int result = -1;
			ListViewItem.ListViewSubItem clickedSubItem = null;
            		
			if(curItem != null)
			{
				// Check each sub item until we find where the user clicked
				for(int i=1; i<=curItem.SubItems.Count-1;i++)
				{
					clickedSubItem = curItem.SubItems[i];

					// rect.top carries sub-item index i into the SendMessage call, and rect.left
					// and rect.right are then compared with pt.X. For example, bounds of 100 to
					// 200 and pt.X = 150 give 1 for the first sub-item.
					rect = new RECT();
					rect.top = i;
					rect.left = 0;
    
					SendMessage(listView1.Handle, 4152, curItem.Index, ref rect);
    
					if(pt.X < rect.left)
					{
						// left of this subitem return first column
						clickedSubItem = curItem.SubItems[0];
						result = 0;
						break;
					}
					else if(pt.X >= rect.left & pt.X <= rect.right)
					{
						result = i;
						break;
					}     
					else
					{
						// not us... if this is the last item it could be
						// this item is clicked to the right of the last column
						clickedSubItem = null;
					}         
				}
			}
    
			if(clickedSubItem == null || curItem == null)
				result = -1;

			return result;
		}

		/// <summary>
		/// Archives the log between the given start and end dates to the file
		/// specified.
		/// </summary>
		/// <param name="file">The output file.</param>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		/// <param name="zipRecordings">If true, include the .wav files in a .zip.</param>
		/// <param name="progress">An object that can receive progress updates.</param>
		/// <returns>The number of log entries written.</returns>
        internal int Archive(FileInfo file, DateTime start, DateTime end, bool zipRecordings, IProgress progress)
		{
            // Writes every log entry whose calendar date lies between start and end, both
            // inclusive, to a CSV file and removes each one from the log. It returns the number of
            // entries selected. With no matches, no file is written, but ArchiveComplete is still
            // raised.
            List<LogEntry> archive = new List<LogEntry>();
			LogEntry 	entry;
			int count = 0;
			
			Console.Error.WriteLine("Archiving Calls from " + start.ToString("r") + " to " + end.ToString("r"));

            // The flag makes EntryRemoved ignore the removals below, and it is cleared again on
            // both the success and failure paths.
            m_log.Archiving = true;

			for(int i=0; i<m_log.LogEntries.Count; i++)
			{
				entry = m_log.LogEntries[i];
				// Only dates are compared, so times are ignored: an end date of 5 March includes a
				// call at 23:59 that day.
				if(start.Date <= entry.Date.Date && end.Date >= entry.Date.Date)
				{
					archive.Add(entry);
				}
			}
			
			count = archive.Count;
			if(archive.Count > 0)
			{
				if(progress != null)
				{
					progress.setRange(0, archive.Count);
					progress.Visible = true;
				}

				try
				{					
					StreamWriter csv = new StreamWriter(file.FullName, false, System.Text.Encoding.Default);
					StreamWriter sw = new StreamWriter(csv.BaseStream, csv.Encoding);
					
					string newLine = System.Environment.NewLine;
					ZipOutputStream zip = null;
					string zipFileName = null;

					if(newLine == null)
						newLine = "\n";

					// The header row holds localised field names separated by a comma and a space.
					// Each data row comes from toCSVString.
					string[] fields = ElriNia.LogEntry.Fields;
					for(int i=0; i<fields.Length; i++)
					{
						if(i > 0)
							sw.Write(", ");
						sw.Write(Constants.Strings.GetString(fields[i]));
					}
					Console.Error.WriteLine("Archiving records...");
					sw.Write(newLine);

					string csvLine = null;
					
					for(int i=0; i<archive.Count; i++)
					{
						entry = archive[i];
						csvLine = toCSVString(entry, zipRecordings);

						sw.Write(csvLine);
						sw.Write(newLine);
						if(entry.AudioFile != null)
						{
							if(zipRecordings == true)
							{
								FileInfo audio = new FileInfo(entry.AudioFile);
								if(File.Exists(audio.FullName) == true)
								{
									// The zip is created only when the first existing recording is
									// met. It sits beside the CSV with its extension replaced:
									// calls.csv gives calls.zip, and a name without a dot gets
									// .zip appended. Any existing zip of that name is deleted
									// first.
									if(zip == null)
									{
										zipFileName = file.FullName;
										int p = zipFileName.LastIndexOf('.');
										if(p > 0)
											zipFileName = zipFileName.Substring(0, p) + ".zip";
										else
											zipFileName += ".zip";
											
										FileInfo archiveFile = new FileInfo(zipFileName);
										if(File.Exists(archiveFile.FullName))
											File.Delete(archiveFile.FullName);
											
										zip = new ZipOutputStream(new FileStream(zipFileName, FileMode.Create));
										zip.SetLevel(6);
									}

									addFileToZip(zip, audio);									
								}
							}
						}

						// Each entry is removed from the log right after its line is written. If a
						// later failure occurs, entries already processed are gone from the log
						// even though the archive is incomplete.
						m_log.removeEntry(entry);
						
						if(progress != null)
							progress.bumpProgress(1);
					}

					// flush and close the files
					sw.Flush();
					sw.Close();
					
					if(zip != null)
					{
						zip.Finish();
						zip.Close();
					}

					archive.Clear();
				}
				catch(Exception ex)
				{
					// Any failure is rethrown as an IOException with the original message, after
					// Archiving is reset.
					m_log.Archiving = false;
					throw new System.IO.IOException("Archive Call Log: " + ex.Message);				
				}
				if(progress != null)
					progress.Visible = false;

                // The trimmed log is saved only after the CSV and zip have been closed without
                // error.
                m_log.Save();
			}

            m_log.Archiving = false;

            // Raising this event reloads the list through OnArchiveComplete when a log is
            // attached.
            if (ArchiveComplete != null)
                ArchiveComplete();
            
            return count;
		}
		
		internal virtual void addFileToZip(ZipOutputStream zip, FileInfo file)
		{
			if(File.Exists(file.FullName))
			{
				try
				{
					// Update the CRC on the entry
					Crc32 crc32 = new Crc32();

					// The whole recording is read into memory so its CRC and size can be set on
					// the ZipEntry before PutNextEntry is called.
					FileStream fs = File.OpenRead(file.FullName);

					byte[] data = new byte [fs.Length];
					fs.Read(data, 0, data.Length);

					// Only the file name is stored, so recordings from different folders go into
					// the zip root.
					ZipEntry entry = new ZipEntry(file.Name);
					entry.DateTime = DateTime.Now;
					entry.Size = fs.Length;

					fs.Close();

					crc32.Reset();
					crc32.Update(data);
					entry.Crc = crc32.Value;

					zip.PutNextEntry(entry);
					zip.Write(data, 0, data.Length); 
				}
				catch(Exception ex)
				{
					throw new System.IO.IOException("addFileToZip: " + ex.Message);
				}
			}
			
		}
		
		private void OnArchiveComplete()
		{
			// Reloads the list on the UI thread, whichever thread the archive ran on.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new ArchiveCompleteEvent(this.OnArchiveComplete));
			}
			else
			{
				this.LoadList();
			}
		}

		private void mnuLogDel_Click(object sender, System.EventArgs e)
		{
			// Asks once for all selected rows, showing their count, and then removes each entry
			// from the log, saves the log through the owner and reloads the list.
			int nRow = dgvCalls.SelectedRows.Count;
if (nRow > 0)
{
				DialogResult result;
string message = null;
				String sFmt = GetString("CallLog_MsgBox1");
				message = String.Format(sFmt, nRow);
				result = MessageBox.Show(this, message, GetString("DelCallLog"), MessageBoxButtons.YesNo);

				if (result == DialogResult.Yes)
				{
					// Entries are removed from the last selected row to the first.
					for (int i = dgvCalls.SelectedRows.Count - 1; i >= 0; i--)
					{
						LogEntry entry = (LogEntry)dgvCalls.SelectedRows[i].Tag;
m_log.removeEntry(entry);
					}
					m_owner.SaveCallLog();
					LoadList();
				}
}
		}

		private void mnuDial_Click(object sender, System.EventArgs e)
		{
			// Dials only when a destination was set earlier and a provider is present. Both the
			// context menu and a double click come through here.
			if (popupDest != null && popupDest.Length > 0 && m_owner != null && m_owner.Provider != null)
			{
				m_owner.InitiateDial(popupDest);
			}
		}

		private void mnuEMail_Click(object sender, System.EventArgs e)
		{
			StringBuilder body = new StringBuilder(256);
			StringCollection files = new StringCollection();
			string newLine = System.Environment.NewLine;

			if(newLine == null)
				newLine = "\n";
				
			if(dgvCalls.SelectedRows.Count == 0)
			{
				return;
			}

			// The body gets Date and Time lines for each selected entry, Name and Number lines
			// when present, a blank line, and the notes. Recordings that exist on disk are
			// collected as attachments.
			for(int i=0; i<dgvCalls.SelectedRows.Count; i++)
			{
				LogEntry entry = (LogEntry) dgvCalls.SelectedRows[i].Tag;
				body.Append(GetString("Date"));
				body.Append(" ");
				body.Append(entry.Date.ToShortDateString());
				body.Append(newLine);
				body.Append(GetString("Time"));
				body.Append(" ");
				body.Append(entry.Date.ToShortTimeString());
				body.Append(newLine);

				if(entry.Name != null && entry.Name.Length > 0)
				{
					body.Append(GetString("Name"));
					body.Append(" ");
					body.Append(entry.Name);
					body.Append(newLine);
				}

				if(entry.Number != null && entry.Number.Length > 0)
				{
					body.Append(GetString("Number"));
					body.Append(" ");
					body.Append(entry.Number);
					body.Append(newLine);
				}

				body.Append(newLine);

				if(entry.Notes != null && entry.Notes.Length > 0)
				{
					body.Append(entry.Notes);
					body.Append(newLine);
				}

				string fileName = entry.AudioFile;
				if(fileName != null && fileName.Length > 0)
				{
					FileInfo fi = new FileInfo(fileName);
					if(File.Exists(fi.FullName))
						files.Add(fileName);
				}
			}

			int ret = m_owner.CreateEMail(null, null, body.ToString(), files);
			// A non-zero result is logged in hexadecimal, so 26 is written as 1a.
			if(ret != 0)
				LogUtil.Log("E-Mail return: " + Convert.ToString(ret, 16));
		}

		private void mnuDel_Click(object sender, System.EventArgs e)
		{
			mnuLogDel_Click(sender, e);
		}

		private bool SetupThePrinting(bool selected, bool preview)
		{
			// The print dialog allows only all rows or, when selected is true, the selection.
			// Preview skips the dialog and uses the current printer settings.
			printDialog1.AllowCurrentPage = false;
			printDialog1.AllowPrintToFile = false;
			printDialog1.AllowSelection = selected;
			printDialog1.AllowSomePages = false;
			printDialog1.PrintToFile = false;
			printDialog1.ShowHelp = false;
			printDialog1.ShowNetwork = false;
			
			if(selected)
				printDialog1.PrinterSettings.PrintRange = PrintRange.Selection;
				
			if(preview || printDialog1.ShowDialog(this)==DialogResult.OK)
			{
				printDocument1.DocumentName = this.DisplayName;
				printDocument1.PrinterSettings = printDialog1.PrinterSettings;
				printDocument1.DefaultPageSettings = printDialog1.PrinterSettings.DefaultPageSettings;
				// Margins are 40 hundredths of an inch on each side. A new DataGridViewPrinter is
				// created on each setup, so every job starts from the first page.
				printDocument1.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
				
				// <title, title font, title color, page number, gridview font, gridview color, header/footer separating lines>
				this.printer = new DataGridViewPrinter(this.dgvCalls, printDocument1, true, true, this.DisplayName, new Font("Tahoma", 18, FontStyle.Bold, GraphicsUnit.Point), Color.Black, true, selected);
				return true;
			}
			return false;
		}

		private void HandlePrint(bool selected)
		{
			try
			{
				// Failures while printing are swallowed, so the user gets no error message.
				if(false != SetupThePrinting(selected, false))
				{
					printDocument1.Print();
				}
			}
			catch
			{
			}
		}

		private void HandlePageSetup()
		{
			try
			{
				DialogResult i = pageSetupDialog1.ShowDialog(this);
				if(i == DialogResult.OK)
				{
					printDocument1.DefaultPageSettings = pageSetupDialog1.PageSettings;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CallLogList.HandlePageSetup: " + ex.Message);
			}
		}

		private void HandlePreview()
		{
			if(SetupThePrinting(false, true))
			{
				// If the user confirms the preview dialog, the document is printed again through
				// the printer.
				printPreviewDialog1.Icon = this.ParentForm.Icon;
				printPreviewDialog1.Document = printDocument1;
				printPreviewDialog1.Size= new Size(800,600);
				if(printPreviewDialog1.ShowDialog(this) == DialogResult.OK)
				{
					printDocument1.Print();
				}
			}
		}

		private void mnuPrintAll_Click(object sender, System.EventArgs e)
		{
			HandlePrint(false);
		}

		private void mnuPrintSel_Click(object sender, System.EventArgs e)
		{
			HandlePrint(true);
		}

		private void mnuLogPrintAll_Click(object sender, System.EventArgs e)
		{
			HandlePrint(false);
		}

		private void mnuLogPrintSel_Click(object sender, System.EventArgs e)
		{
			HandlePrint(true);
		}

		private void mnuPrintSetup_Click(object sender, System.EventArgs e)
		{
			HandlePageSetup();
		}

		private void mnuPrintPreview_Click(object sender, System.EventArgs e)
		{
			HandlePreview();
		}

		private void mnuLogPageSetup_Click(object sender, System.EventArgs e)
		{
			HandlePageSetup();
		}

		private void mnuLogPreview_Click(object sender, System.EventArgs e)
		{
			HandlePreview();
		}

		private void dgvCalls_MouseUp(object sender, MouseEventArgs e)
		{
			// Works from the grid's current row rather than the cell under the mouse. A left
			// single click acts only when the hit is not on a cell, which leaves single clicks on
			// cells to CellMouseUp.
			DataGridViewRow curItem = dgvCalls.CurrentRow;

			if(curItem != null)
			{
				LogEntry listitem;
				string phone_number;
				if (e.Button == MouseButtons.Right) 
				{
					if(e.Clicks == 1)
					{
						if (dgvCalls.SelectedRows.Count == 1)
						{
							listitem = (LogEntry)dgvCalls.SelectedRows[0].Tag;
							if(listitem.Number != null && listitem.Number.Length > 0 && isDialable(listitem.Number.Trim()))
							{
								if ((m_owner.Provider != null) && (m_owner.ActiveCall == null))
								{
									popupDest = listitem.Number.Trim();
									mnuDial.Enabled = true;
								}
								else
								{
									mnuDial.Enabled = false;
								}
							}
							else
							{
								mnuDial.Enabled = false;
							}
				
							if (m_owner.CurrentPbx
								< PbxType.Cisco)
							{
								mnuPlay.Enabled = false;
								string s = listitem.AudioFile;
								if (s != null && s.Length > 0)
								{
									if (File.Exists(s))
									{
										FileInfo file = new FileInfo(listitem.AudioFile);
										if (file.Length > 4095)
										{
											mnuPlay.Enabled = true;
										}
									}
								}
							}

							mnuEMail.Enabled = m_owner.EMailEnabled;
						}
						else
						{
							mnuDial.Enabled = false;
							mnuPlay.Enabled = false;
							mnuEMail.Enabled = m_owner.EMailEnabled;
						}

						if (printerValid == true)
						{
							mnuPrintAll.Enabled = true;
							mnuPrintSel.Enabled = true;
						}
						else
						{
							mnuPrintAll.Enabled = false;
							mnuPrintSel.Enabled = false;
						}

						mnuDel.Enabled = true;
					} // single click
				} // right button
				else if (e.Button == MouseButtons.Left) 
				{
					if(e.Clicks == 2)
					{
						if(this.dialOnDblClick)
						{
							if ((m_owner.Provider != null) && (m_owner.ActiveCall == null))
							{
								listitem = (LogEntry)curItem.Tag;
								if (listitem != null)
								{	
									phone_number = listitem.Number;
									if (phone_number != null && phone_number.Length > 0)
									{
										popupDest = phone_number;
										if (m_owner.DestinationActive == true)
										{
											m_owner.ProcessDestination(phone_number);
										}
										else
										{
											mnuDial_Click(sender, null);
										}
									}
								}
							}
						}
					} // double click

					else if(e.Clicks == 1 && dgvCalls.HitTest(e.X, e.Y).Type != DataGridViewHitTestType.Cell)  // Process destination buttons
					{
						// Off-cell single clicks route the current row's number to an active
						// destination.
						if (m_owner.DestinationActive == true)
						{
							listitem = (LogEntry)curItem.Tag;		
							phone_number = listitem.Number;
							if (phone_number != null && phone_number.Length > 0)
							{
								m_owner.ProcessDestination(phone_number);
							}
						}
					}			
				}		
			}
		}

        //WIN32 API stuff

		private struct RECT 
		{
			/// <summary>
			/// Sequential layout lets SendMessage fill these four ints through the ref parameter.
			/// </summary>
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[DllImport("user32.dll")]
		static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, ref RECT lParam);
        //end API

        /// <summary>
        /// Instance member to determine whether or not a number holds only dialable characters
        /// </summary>
        /// <param name="number">The number to test</param>
        /// <returns>True if every character is valid. Otherwise false</returns>
        internal virtual bool isDialable(string number)
        {
            // Accepts only digits or characters from validChars. An empty string passes, and the
            // first bad character is logged with the rest of the number: 555x12 fails at index 3
            // and logs x12.
            for (int i = 0; i < number.Length; i++)
            {
                char ch = number[i];
                if (Char.IsDigit(ch) == false && CallLogList.validChars.IndexOf(number[i]) < 0)
                {
                    LogUtil.Log("Invalid char at " + i + "=" + number.Substring(i));
                    return false;
                }
            }
            return true;
        }

		// valid list of non-alphanumeric characters for a phone number
		protected internal static string validChars = "()-+T ";

		/// <summary>
		/// Routes the single selected row's number to ProcessDestination when no call is active,
		/// using the same dialable check as the menus.
		/// </summary>
		private void dgvCalls_DoubleClick(object sender, EventArgs e)
		{
            if (dgvCalls.SelectedRows.Count == 1)
            {
                LogEntry listitem = (LogEntry)dgvCalls.SelectedRows[0].Tag;
                if (listitem.Number != null && isDialable(listitem.Number.Trim()))
                {
                    if (m_owner != null && m_owner.ActiveCall == null)
                    {
                        popupDest = listitem.Number.Trim();
                        m_owner.ProcessDestination(popupDest);
                    }
                }
            }
		}

		private void dgvCalls_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// The check requires Ctrl to be held and the key code to be the A key.
				if (e.Control && e.KeyCode == Keys.A)
				{
					// Marking the key as handled stops the grid from handling it again. Every row
					// is then selected, including rows not currently scrolled into view.
					e.Handled = true;
					// select all rows on Ctrl+A
					foreach (DataGridViewRow row in dgvCalls.Rows)
					{
						row.Selected = true;
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("CallLogList SelectAll Error: " + ex.Message);
			}
		}

		private void mnuArchive_Click(object sender, System.EventArgs e)
		{
			// The dialog range is taken from the whole log, not just the current view. The oldest
			// and newest dates found are put in order, so the start is never later than the end.
			if(dgvCalls.Rows.Count == 0)
				return;
				
			frmArchiveLog dlg = new frmArchiveLog();
			LogEntry entry;
			List<LogEntry> rows = m_log.LogEntries;
			DateTime oldestDate = DateTime.Now;
			DateTime newestDate = DateTime.MinValue;

			for(int i=0; i<rows.Count; i++)
			{
				entry = rows[i];
				
				if(entry.Date < oldestDate)
					oldestDate = entry.Date;
				if(entry.Date > newestDate)
					newestDate = entry.Date;
			}
			
			dlg.StartDate = newestDate;
			dlg.EndDate = oldestDate;
			
			if(dlg.StartDate > dlg.EndDate)
			{
				DateTime tmp = dlg.StartDate;
				dlg.StartDate = dlg.EndDate;
				dlg.EndDate = tmp;
			}

			// For the threshold PbxType and above, the recordings option is turned off.
			if(m_owner.CurrentPbx >= PbxType.Cisco)
			{
				dlg.HasRecordings = false;
			}

			DialogResult dr = dlg.ShowDialog(this.ParentForm);

			if(dr == DialogResult.OK)
			{
				FileInfo file		= new FileInfo(dlg.FileName);
				DateTime start		= dlg.StartDate;
				DateTime end		= dlg.EndDate;
				bool zipRecordings	= dlg.ZipRecordings;

				int count = 0;
				try
				{
					// A progress object is not passed here. An IOException from Archive is shown
					// to the user, and the list is reloaded, because entries archived before the
					// failure are already gone.
					count = Archive(file, start, end, zipRecordings, null);
				}
				catch(IOException ex)
				{
					LogUtil.Log("CallLogList.Archive Error: " + ex.Message);
					MessageBox.Show(this.ParentForm, ex.Message, this.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					LoadList();
					return;
				}
				MessageBox.Show(
						this.ParentForm, 
						Constants.Strings.Format(Constants.Strings.GetString("ArchiveFmt"), count), 
						Constants.Strings.GetString("ArchiveComplete"),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Information);

				// recreate the log
				LoadList();
			}
		}

		private void mnuPlay_Click(object sender, System.EventArgs e)
		{
			if (dgvCalls.SelectedRows.Count > 0)
			{
				LogEntry listitem = (LogEntry)dgvCalls.SelectedRows[0].Tag;	
                // Plays the first selected entry's recording if it exists. The playback title uses
                // the caller's name, or the number when there is no name, followed by the call's
                // date and time.
                if (listitem.AudioFile != null && listitem.AudioFile.Length > 0 && System.IO.File.Exists(listitem.AudioFile))
				{
					string s = String.Empty;
					if (listitem.Name != null && listitem.Name.Length != 0)
					{
						s = listitem.Name;
					}
					else
					{
						s = listitem.Number;
					}

					string sFmt = Constants.Strings.GetString("PlaybackCall");
					string title = Constants.Strings.Format(sFmt, s, listitem.Date.ToShortDateString(), listitem.Date.ToShortTimeString());

					m_owner.PlaybackShow(listitem.AudioFile, title);
				}
			}
		}

		private void cmLogPop_Popup(object sender, CancelEventArgs e)
		{
            // Runs when the menu opens. Dial, Play and Note are enabled only for a single selected
            // row, while Delete is always enabled and E-mail follows the owner's setting.
            if (dgvCalls.SelectedRows.Count == 1)
            {
                LogEntry listitem = (LogEntry)dgvCalls.SelectedRows[0].Tag;
                if (listitem.Number != null && isDialable(listitem.Number.Trim()))
                {
                    if (m_owner.ActiveCall == null)
                    {
                        mnuDial.Enabled = true;
                        popupDest = listitem.Number.Trim();
                    }
                    else
                    {
                        mnuDial.Enabled = false;
                    }
                }
                else
                {
                    mnuDial.Enabled = false;
                }

                // Unlike the mouse handlers, this check does not look at file size, so any
                // existing recording enables Play.
                if (m_owner.CurrentPbx < PbxType.Cisco)
                {
                    mnuPlay.Enabled = false;
                    string s = listitem.AudioFile;
                    if (s != null && s.Length > 0)
                    {
                        if (File.Exists(s))
                        {
                            mnuPlay.Enabled = true;
                        }
                    }
                }

                mnuEMail.Enabled = m_owner.EMailEnabled;
                cmNote.Enabled = true;
            }
            else
            {
                mnuDial.Enabled = false;
                mnuPlay.Enabled = false;
                cmNote.Enabled = false;
                mnuEMail.Enabled = m_owner.EMailEnabled;
            }
								
			if (printerValid == true)
			{
				mnuPrintAll.Enabled = true;
				mnuPrintSel.Enabled = true;
				mnuPrintPreview.Enabled = true;
				mnuPrintSetup.Enabled = true;
			}
			else
			{
				mnuPrintAll.Enabled = false;
				mnuPrintSel.Enabled = false;
				mnuPrintPreview.Enabled = false;
				mnuPrintSetup.Enabled = true;
			}
							
			mnuDel.Enabled = true;
			// Play is hidden entirely for the threshold PbxType and above, not just disabled.
			if (m_owner.CurrentPbx >= PbxType.Cisco)
			{
				mnuPlay.Visible = false;
			}
			else
			{
				mnuPlay.Visible = true;
			}
		}
        
		private void cmNote_Click(object sender, EventArgs e)
		{
            
            // Edits the note of the single selected entry. On OK it stores the new text, saves the
            // log through the owner, and repaints the grid so the note cell shows the change.
            if (dgvCalls.SelectedRows.Count == 1)
            {
                LogEntry listitem = (LogEntry)dgvCalls.SelectedRows[0].Tag;
                if (listitem != null)
                {
                    CtiClientCommon.frmNote frmN = new CtiClientCommon.frmNote();
                    if (m_owner.IsTypeB == true)
                    {
                        frmN.SetTypeB();
                    }
                    frmN.Note = listitem.Notes;
                    DialogResult res = frmN.ShowDialog(this.ParentForm);
                    if (res == DialogResult.OK)
                    {
                        listitem.Notes = frmN.Note;
                        m_owner.SaveCallLog();
                        dgvCalls.SelectedRows[0].Cells[8].Value = listitem.Notes;
                        dgvCalls.Refresh();
                    }
                    frmN.Dispose();
                    frmN = null;
                }
            }
		}
        
		/// <summary>
		/// Builds one CSV line with nine fields in a fixed order: direction, date, user, number,
		/// name, duration, line, recording file name, notes. Missing values still get their commas,
		/// so every line has eight separators.
		/// </summary>
		public virtual string toCSVString(LogEntry entry, bool includeAudio)
		{
			StringBuilder builder = new StringBuilder(256);
			DateTimeFormatInfo formatter = DateTimeFormatInfo.CurrentInfo;
			
			if(entry.Outbound)
			{
				builder.Append(Constants.Strings.GetString("Outbound"));
			}
			else
			{
				builder.Append(Constants.Strings.GetString("Inbound"));
			}
			builder.Append(',');
			builder.Append(entry.Date.ToString(formatter));
			builder.Append(',');
			
			if(entry.User != null)
				builder.Append(QuoteCsv(entry.User));
			builder.Append(',');
			
			if(entry.Number != null)
				builder.Append(QuoteCsv(entry.Number));
			builder.Append(',');
			
			if(entry.Name != null)
				builder.Append(QuoteCsv(entry.Name));
			builder.Append(',');
			
			// The duration drops its fraction and a leading 00: hour: 75 seconds gives 00:01:15
			// and then 01:15, while 3725 seconds stays 01:02:05.
			string duration = System.TimeSpan.FromSeconds(entry.Duration).ToString();
			int fi = duration.IndexOf('.');
			if(fi > 0)
				duration = duration.Substring(0, fi);
			if(duration.StartsWith("00:") && duration.Length > 5)
				duration = duration.Substring(3);
			builder.Append(duration);
			
			builder.Append(',');
			
			if(entry.Line != null)
				builder.Append(QuoteCsv(entry. Line));
			builder.Append(',');
			
			// Only the file name is written, matching how addFileToZip names zip entries. Without
			// includeAudio the field stays empty.
			if(entry.AudioFile != null)
			{
				if(includeAudio)
				{
					FileInfo audioFile = new FileInfo(entry. AudioFile);
					builder.Append(QuoteCsv(audioFile.Name));
				}
			}
			builder.Append(',');

			// Notes are always quoted, with inner quotes doubled, because they can hold commas and
			// line breaks.
			if(entry.Notes != null)
			{
				builder.Append('\"');
				builder.Append(entry.Notes.Replace("\"", "\"\""));
				builder.Append('\"');
			}
			
			return builder.ToString();
		}

		/// <summary>
		/// Quotes only values that contain a comma, a quote or a line break. For example, a,b
		/// becomes "a,b", and the text say "hi" becomes "say ""hi""" with its inner quotes doubled.
		/// </summary>
		private static string QuoteCsv(string value)
		{
			if(value.IndexOfAny(new char[] { ',', '\"', '\r', '\n' }) < 0)
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}
    }
}
		#endregion
