/*
 * Lays out grid rows across printed pages and keeps a cursor into a row snapshot between calls.
 * The constructor fixes the columns in display order and the rows to print. Each DrawDataGridView
 * call works out the page geometry, scales the columns to fit, draws the page number, title and
 * header, then as many rows as fit, and returns whether rows remain. DrawRow draws one line of
 * cells for both the header and the data rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CtiClientCommon
{
	/// <summary>
	/// Prints the visible columns of a DataGridView (all rows or the selected ones) page by page:
	/// an optional title, the column headers on every page and an optional page number. Called from
	/// a PrintDocument's PrintPage handler until DrawDataGridView returns false.
	/// </summary>
	public class DataGridViewPrinter
	{
		private readonly DataGridView m_grid;
		private readonly PrintDocument m_doc;
		private readonly bool m_center;
		private readonly bool m_withTitle;
		private readonly string m_title;
		private readonly Font m_titleFont;
		private readonly Color m_titleColor;
		private readonly bool m_withPaging;
		/// <summary>
		/// Rows and columns are captured once at construction, so later changes to the grid are not
		/// printed.
		/// </summary>
		private readonly List<DataGridViewRow> m_rows = new List<DataGridViewRow>();
		private readonly List<DataGridViewColumn> m_columns = new List<DataGridViewColumn>();
		private int m_nextRow;
		private int m_pageNumber;

		public DataGridViewPrinter(DataGridView grid, PrintDocument doc, bool centerOnPage, bool withTitle, string title,
			Font titleFont, Color titleColor, bool withPaging, bool selectedOnly)
		{
			m_grid = grid;
			m_doc = doc;
			m_center = centerOnPage;
			m_withTitle = withTitle;
			m_title = title;
			m_titleFont = titleFont;
			m_titleColor = titleColor;
			m_withPaging = withPaging;
			foreach (DataGridViewColumn col in grid.Columns)
				if (col.Visible)
					m_columns.Add(col);
			// Sorting by DisplayIndex makes the printout follow the on-screen column order, which
			// can differ from the column order in the collection.
			m_columns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
			foreach (DataGridViewRow row in grid.Rows)
				if (!row.IsNewRow && (!selectedOnly || row.Selected))
					m_rows.Add(row);
			if (selectedOnly)
				m_rows.Sort((a, b) => a.Index.CompareTo(b.Index));
		}

		/// <summary>Draws the next page; returns true while more pages remain.</summary>
		public bool DrawDataGridView(Graphics g)
		{
			// Geometry comes from the document's default page settings, not from the page being
			// printed.
			Rectangle bounds = m_doc.DefaultPageSettings.Bounds;
			Margins margins = m_doc.DefaultPageSettings.Margins;
			float left = margins.Left, top = margins.Top;
			float bottom = bounds.Height - margins.Bottom;
			float pageWidth = bounds.Width - margins.Left - margins.Right;
			Font font = m_grid.Font;
			float rowHeight = font.GetHeight(g) + 6;

			float[] widths = new float[m_columns.Count];
			float tableWidth = 0;
			for (int i = 0; i < m_columns.Count; i++)
			{
				widths[i] = m_columns[i].Width;
				tableWidth += widths[i];
			}
			// A table that is too wide is scaled evenly: 800 units of columns on a 650-unit page
			// multiplies every width by 0.8125.
			if (tableWidth > pageWidth && tableWidth > 0)
			{
				for (int i = 0; i < widths.Length; i++)
					widths[i] *= pageWidth / tableWidth;
				tableWidth = pageWidth;
			}
			if (m_center)
				left += (pageWidth - tableWidth) / 2;

			m_pageNumber++;
			float y = top;
			if (m_withPaging)
			{
				string page = m_pageNumber.ToString();
				SizeF size = g.MeasureString(page, font);
				g.DrawString(page, font, Brushes.Black, margins.Left + (pageWidth - size.Width) / 2, bottom - size.Height);
				// The space the page number takes is removed from the bottom limit for rows.
				bottom -= size.Height + 4;
			}
			if (m_withTitle && m_pageNumber == 1 && !string.IsNullOrEmpty(m_title))
			{
				SizeF size = g.MeasureString(m_title, m_titleFont);
				using (Brush brush = new SolidBrush(m_titleColor))
					g.DrawString(m_title, m_titleFont, brush, margins.Left + (pageWidth - size.Width) / 2, y);
				y += size.Height + 6;
			}

			// The header row is repeated at the top of every page, and a row is drawn only if it
			// fits fully above bottom.
			y = DrawRow(g, null, widths, left, y, rowHeight, font);
			while (m_nextRow < m_rows.Count && y + rowHeight <= bottom)
				y = DrawRow(g, m_rows[m_nextRow++], widths, left, y, rowHeight, font);

			if (m_nextRow < m_rows.Count)
				return true;
			// Resetting the cursor and the page counter lets the same instance print again. An
			// empty row list yields one page that holds only the header.
			m_nextRow = 0;
			m_pageNumber = 0;
			return false;
		}

		// Draws the header row when row is null, else the row's formatted cell values.
		private float DrawRow(Graphics g, DataGridViewRow row, float[] widths, float left, float y, float height, Font font)
		{
			// The header uses a bold copy of the grid font, which is disposed after the row is
			// drawn.
			Font rowFont = row == null ? new Font(font, FontStyle.Bold) : font;
			float x = left;
			for (int i = 0; i < m_columns.Count; i++)
			{
				RectangleF cell = new RectangleF(x, y, widths[i], height);
				if (row == null)
					g.FillRectangle(Brushes.LightGray, cell);
				g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
				// Cells are looked up by the column's Index because m_columns is in display order.
				object value = row == null ? m_columns[i].HeaderText : row.Cells[m_columns[i].Index].FormattedValue;
				// Image cells get only their border.
				if (value != null && !(value is Image))
				{
					// Text stays on one line, is trimmed with an ellipsis, is centred vertically
					// and is inset 2 units from each side.
					using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center })
						g.DrawString(value.ToString(), rowFont, Brushes.Black, new RectangleF(cell.X + 2, cell.Y, cell.Width - 4, cell.Height), format);
				}
				x += widths[i];
			}
			if (row == null)
				rowFont.Dispose();
			return y + height;
		}
	}
}
