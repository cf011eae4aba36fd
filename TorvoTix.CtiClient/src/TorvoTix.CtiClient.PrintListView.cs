/*
 * Renders a ListView as a printed table, one page per call to DrawListView, using the paper size
 * and margins from the PrintDocument's default page settings. DrawListView draws a bold header
 * band at the top margin. DrawRows then continues from the row index kept in RowCount, which
 * persists between calls so each page resumes where the last one stopped. DrawHeader must run
 * before the rows, because HeaderBounds.Right is the right-hand limit for every cell and grid
 * line. Horizontal grid lines come from the row bottoms collected in Lines, and vertical ones
 * follow the column widths in ColumnOrder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections;

namespace TorvoTix.CtiClient
{
    public class PrintListView
    {
        private PrintDocument ThePrintDocument;
        private ListView TheList;

        /// <summary>
        /// Maps each printed column position to an index into Columns and into each item's
        /// SubItems. The loops run to Columns.Count, so the array needs at least that many entries.
        /// </summary>
        private int[] colOrder;
        private bool selectedOnly;
        /// <summary>
        /// Extra height added to the font size to get one row's height; for example, an 8-point
        /// font gives rows 18 units tall.
        /// </summary>
        private const int kVerticalCellLeeway = 10;

        /// <summary>
        /// Index of the next item to print, counted across all pages. DrawRows advances it and,
        /// when it returns true, leaves it at the first row of the next page.
        /// </summary>
        public int RowCount;
        /// <summary>
        /// Multiplies the usable page height in the page-break test, so the break point is measured
        /// from the first row of the whole printout, not of the current page.
        /// </summary>
        public int PageNumber = 1; 
        /// <summary>
        /// Bottom edges of the rows drawn on the current page, stored as boxed floats and cleared
        /// at the start of each DrawRows call.
        /// </summary>
        public ArrayList Lines = new ArrayList();
        private int m_PageWidth;
        private int m_PageHeight;
        private int TopMargin;
        private int BottomMargin;
        private int LeftMargin;
        private int RightMargin;
        
        /// <summary>
        /// Set by DrawHeader. While it is still all zero, Right is 0 and no cell passes the fit
        /// test in DrawRows.
        /// </summary>
        private RectangleF HeaderBounds = new RectangleF(0,0,0,0);
        
        /// <summary>
        /// Copies the default page's size and margins without the landscape swap that SetDimensions
        /// applies, and starts with the columns in their natural order.
        /// </summary>
        public PrintListView(ListView list, PrintDocument doc)
        {
            TheList = list;
            ThePrintDocument = doc;
            selectedOnly = false;
            PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Width;
            PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Height;
            TopMargin = ThePrintDocument.DefaultPageSettings.Margins.Top;
            BottomMargin = ThePrintDocument.DefaultPageSettings.Margins.Bottom;
            LeftMargin = ThePrintDocument.DefaultPageSettings.Margins.Left;
            RightMargin = ThePrintDocument.DefaultPageSettings.Margins.Right;
            
            colOrder = new int[TheList.Columns.Count];
            for (int i = 0 ; i < colOrder.Length ; i++)
                colOrder[i] = i;
        }
        
        public int[] ColumnOrder
        {
            get { return colOrder; }
            set { colOrder = value; }
        }
        
        public int PageHeight
        {
            get { return m_PageHeight; }
            set { m_PageHeight = value; }
        }
        
        public int PageWidth
        {
            get { return m_PageWidth; }
            set { m_PageWidth = value; }
        }
        
        public bool PrintSelected
        {
            get { return selectedOnly; }
            set { selectedOnly = value; }
        }
        
        /// <summary>
        /// Call this after changing the page settings. In landscape, width and height are swapped
        /// so rows span the longer edge.
        /// </summary>
        public void SetDimensions() 
        {
            PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Width;
            PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Height;
            TopMargin = ThePrintDocument.DefaultPageSettings.Margins.Top;
            BottomMargin = ThePrintDocument.DefaultPageSettings.Margins.Bottom;
            LeftMargin = ThePrintDocument.DefaultPageSettings.Margins.Left;
            RightMargin = ThePrintDocument.DefaultPageSettings.Margins.Right;
            if (ThePrintDocument.DefaultPageSettings.Landscape) {
                int tempI = PageWidth;
                PageWidth = PageHeight;
                PageHeight = tempI;
            }
        }
        
        public void DrawHeader(Graphics g)
        {
            SolidBrush TheForeBrush = new SolidBrush(TheList.ForeColor);
            SolidBrush TheBackBrush = new SolidBrush(TheList.BackColor);
            Pen TheLinePen = new Pen(Brushes.Black, 1);
            StringFormat TheStringFormat = new StringFormat();
            TheStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            TheStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
            int ColumnWidth = PageWidth / TheList.Columns.Count;
            Font TheFont = new Font(TheList.Font, FontStyle.Bold);
            // Because i equals RowCount, the (RowCount - i) term below is zero, so the header band
            // always starts at TopMargin.
            int i = RowCount;

            float Xpos = LeftMargin; // This is were we will start
            RectangleF tempRect = new RectangleF(0,0,0,0);
            float CellHeight = TheList.Font.SizeInPoints;
            
            HeaderBounds = new RectangleF(0,0,0,0);
            
            HeaderBounds.X = LeftMargin;
            HeaderBounds.Y = TopMargin + ((RowCount - i) * (CellHeight + kVerticalCellLeeway));
            HeaderBounds.Height = TheFont.SizeInPoints + kVerticalCellLeeway;
            HeaderBounds.Width = PageWidth - (LeftMargin + RightMargin);
            
            g.FillRectangle(TheBackBrush, HeaderBounds);
            if (TheList.GridLines)
                g.DrawLine(TheLinePen, LeftMargin, HeaderBounds.Y, HeaderBounds.Right, HeaderBounds.Y);

            for (int x = 0 ; x < TheList.Columns.Count ; x++)
            {
                string TempText = TheList.Columns[colOrder[x]].Text;
                
                ColumnWidth = TheList.Columns[colOrder[x]].Width;
                if (ColumnWidth > 0)
                {
                    // Cell text is offset by the list's Location.Y in addition to TopMargin,
                    // unlike the filled band above.
                    RectangleF rect = new RectangleF(Xpos, TheList.Location.Y + TopMargin + (RowCount - i) * (CellHeight + kVerticalCellLeeway),
                                                     ColumnWidth, CellHeight + kVerticalCellLeeway);
                    tempRect = rect;
                    
                    // A column is drawn only if it ends within the right margin. Xpos still
                    // advances, so every later column past the edge is skipped as well, and
                    // zero-width columns take no space.
                    if (Xpos + ColumnWidth <= HeaderBounds.Right)
                        g.DrawString(TempText, TheFont, TheForeBrush, rect, TheStringFormat);
                    
                    Xpos += ColumnWidth;
                }
            }
            if (TheList.GridLines)
                g.DrawLine(TheLinePen, LeftMargin, tempRect.Bottom, HeaderBounds.Right, tempRect.Bottom);
        }

        /// <summary>
        /// Draws rows starting at RowCount until the page is full or the items run out. Returns
        /// true when rows remain for another page, and false when done or after an exception has
        /// been shown in a message box.
        /// </summary>
        public bool DrawRows(Graphics g)
        {
            int vertPos = TopMargin;
            try {
                SolidBrush TheForeBrush = new SolidBrush(TheList.ForeColor);
                SolidBrush TheBackBrush = new SolidBrush(TheList.BackColor);
                SolidBrush TheBackBrush1 = new SolidBrush(TheList.BackColor);
                Pen TheLinePen = new Pen(Brushes.Black,1);
                StringFormat TheStringFormat = new StringFormat();
                TheStringFormat.Trimming = StringTrimming.EllipsisCharacter;
                TheStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
                int ColumnWidth = PageWidth / TheList.Columns.Count;
                // i keeps the first row index of this page. Since RowCount grows inside the loop,
                // RowCount - i + 1 is the row's slot on the page, starting at 1 so the first row
                // sits one row height below the header.
                int i = RowCount;
                float CellHeight = TheList.Font.SizeInPoints;
                Lines.Clear();
                RectangleF tempRect = new RectangleF(0,0,0,0);
                
                int TotalRows = TheList.Items.Count;
                // In selected-only mode, RowCount indexes into SelectedItems instead of Items.
                if (PrintSelected) TotalRows = TheList.SelectedItems.Count;
                for (int Row = i ; Row < TotalRows; Row++) {						
                    ListViewItem TheItem = null;
                    if (PrintSelected == false) {
                        TheItem = TheList.Items[Row];
                    }
                    else {
                        TheItem = TheList.SelectedItems[Row];
                    }
                    int Xpos = LeftMargin;
                    
                    tempRect.X = LeftMargin;
                    // Example: with TopMargin 100 and an 8-point font, the first row on a page
                    // gets Y = 100 + 1 × 18 = 118.
                    tempRect.Y = TopMargin + ((RowCount - i + 1) * (CellHeight + kVerticalCellLeeway));
                    
                    tempRect.Height = CellHeight + kVerticalCellLeeway;
                    
                    tempRect.Width = PageWidth - (LeftMargin + RightMargin);
                    
                    Lines.Add(tempRect.Bottom);
                    // Both brushes use the list's BackColor, so even and odd rows get the same
                    // fill.
                    if (Row % 2 == 0)
                        g.FillRectangle(TheBackBrush, tempRect);
                    else
                        g.FillRectangle(TheBackBrush1, tempRect);
                    
                    for (int col = 0 ; col < TheList.Columns.Count ; col++)
                    {
                        ColumnWidth = TheList.Columns[colOrder[col]].Width;
                        if (ColumnWidth > 0)
                        {
                            RectangleF rect = new RectangleF(Xpos, TheList.Location.Y + TopMargin + ((RowCount - i + 1) * (CellHeight + kVerticalCellLeeway)),
                                                             ColumnWidth, CellHeight + kVerticalCellLeeway);
                            
                            if (Xpos + ColumnWidth <= HeaderBounds.Right)
                            {                               
                                // An item with fewer than colOrder[col] + 1 subitems throws here,
                                // and the catch below reports it in a message box.
                                g.DrawString(TheItem.SubItems[colOrder[col]].Text, TheList.Font, TheForeBrush, rect, TheStringFormat);
                                // vertPos ends at the bottom of the last cell drawn and sets how
                                // far down the vertical grid lines reach.
                                vertPos = (int)rect.Bottom;
                            }
                            
                            Xpos += ColumnWidth;
                        }
                    }
                    RowCount ++;
                    // Example: with PageHeight 1100, margins of 100 each and a row height of 18,
                    // the usable height is 900. On page 1 the test first passes when RowCount
                    // reaches 51 (51 × 18 = 918 > 900), after 51 rows. The grid lines are then
                    // drawn, and true tells the caller another page is needed.
                    if (RowCount * (CellHeight + kVerticalCellLeeway) > ((PageHeight - (BottomMargin + TopMargin)) * (PageNumber))) {
                        DrawHorizontalLines(g,Lines);
                        DrawVerticalGridLines(g,TheLinePen, vertPos);
                        return true;
                    }
                }
                DrawHorizontalLines(g,Lines);
                DrawVerticalGridLines(g,TheLinePen, vertPos);
                return false;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message.ToString());
                return false;
            }
        }
        
        /// <summary>
        /// Draws one line per recorded row bottom across the header width, only when the list shows
        /// grid lines. The (float) cast unboxes entries that DrawRows added as floats.
        /// </summary>
        void DrawHorizontalLines(Graphics g,ArrayList lines)
        {
            if (TheList.GridLines) {
                Pen TheLinePen = new Pen(Brushes.Black,1);
                for (int i = 0 ; i < lines.Count ; i++)
                    g.DrawLine(TheLinePen,HeaderBounds.Left,(float)lines[i],HeaderBounds.Right,(float)lines[i]);
            }
        }
        
        /// <summary>
        /// Draws a line at the left edge of each visible column, from TopMargin down to bottom. It
        /// then adds a closing line after the last column unless that falls within 10 units of the
        /// right edge, and finally draws one at HeaderBounds.Right. Zero-width columns are only
        /// logged and do not move Xpos.
        /// </summary>
        void DrawVerticalGridLines(Graphics g,Pen TheLinePen, int bottom)
        {
            if (TheList.GridLines) {
                int Xpos = LeftMargin;
                int ColumnWidth;
                for (int x = 0; x < TheList.Columns.Count; x++) {
                    ColumnWidth = TheList.Columns[colOrder[x]].Width;
                    
                    if (ColumnWidth > 0 ) {
                        g.DrawLine(TheLinePen,Xpos,TopMargin,Xpos,bottom);	
                        Xpos += ColumnWidth;
                    } else {
                        Console.WriteLine("0 width column");
                    }
                }
                if (Xpos < HeaderBounds.Right - 10) {
                    g.DrawLine(TheLinePen,Xpos,TopMargin,Xpos,bottom);	
                }
                g.DrawLine(TheLinePen,HeaderBounds.Right,TopMargin,HeaderBounds.Right,bottom);
            }
        }
        
        /// <summary>
        /// Draws one page, header first, then rows. Returns DrawRows' result, which is true when
        /// rows remain; exceptions are shown in a message box and reported as no more pages.
        /// </summary>
        public bool DrawListView(Graphics g)
        {
            try {
                DrawHeader(g);
                bool more = DrawRows(g);
                return more;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message.ToString());
                return false;
            }
        }
    }
}
