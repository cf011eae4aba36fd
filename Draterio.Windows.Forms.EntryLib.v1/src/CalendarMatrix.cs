/*
 * Holds and draws a grid of day cells, and provides a borderless drop-down list of strings.
 * MatrixViewer keeps a rectangular array of MatrixCell, indexed row first, and skips its null
 * entries everywhere. Mouse presses and drags change each cell's State according to
 * SelectionStyle, then RaiseSelectionChanged repaints and notifies listeners. Cells are matched to
 * values by calendar date only, so Values, OutlineCell and range selection all expect DateTime
 * values. Selector is a top-most form that captures the mouse while shown, raises UpEvent or
 * DownEvent from a timer while the pointer is above or below it, and on release hides and reports
 * the item index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Selection state of one cell; OnPaint fills Selected cells with the highlight brush and draws
	/// their text in the highlight text colour.
	/// </summary>
	internal enum DayState
	{
		Normal,
		Selected
	}

	/// <summary>One day cell of the calendar grid.</summary>
	internal class MatrixCell
	{
		/// <summary>
		/// CellFromPoint finds a cell by its array index, while OnPaint places it by these two
		/// fields, so the two agree only when the fields match the cell's slot in Matrix.
		/// </summary>
		public int Column;
		public int Row;
		public string Text;
		public Font Font;
		/// <summary>
		/// Compared as a DateTime by date only; a cell whose Value is not a DateTime is never found
		/// by Find.
		/// </summary>
		public object Value;
		public bool Bold = false;
		/// <summary>
		/// Colour of the text while the cell is not selected.
		/// </summary>
		public Brush Brush = SystemBrushes.GrayText;
		public DayState State = DayState.Normal;
		/// <summary>
		/// OutlineCell clears all other outlines before setting one, so through it at most one cell
		/// is outlined.
		/// </summary>
		public bool Outlined = false;

		public MatrixCell(int column, int row, string text, Font font, object value)
		{
			Column = column;
			Row = row;
			Text = text;
			Font = font;
			Value = value;
		}
	}

	/// <summary>
	/// The day grid of CalendarControl: draws the cells, outlines today and selects cells with
	/// the mouse according to SelectionStyle (one cell, a dragged range, or cells toggled freely).
	/// </summary>
	[ToolboxItem(false)]
	internal class MatrixViewer : Control, ISupportInitialize
	{
		public delegate void CellSelectedNotifier(MatrixCell cell);

		public event CellSelectedNotifier CellSelected;
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Starts as an empty array, so the scans yield nothing and CellFromPoint returns null
		/// before a grid is assigned.
		/// </summary>
		private MatrixCell[,] PMatrix = new MatrixCell[0, 0];
		/// <summary>
		/// Cell size in pixels; the setters keep both at least 1, so the division in CellFromPoint
		/// cannot be by zero.
		/// </summary>
		private int PColumnWidth = 21;
		private int PRowHeight = 15;
		private int PActiveStart, PActiveEnd;
		/// <summary>
		/// Longest span, in days, that a range selection may cover.
		/// </summary>
		private int PMaximumSelectionCount = 7;
		private SelectionStyles PSelectionStyle = SelectionStyles.Single;
		/// <summary>
		/// Cell where the current left-button range drag began; null when no drag is in progress,
		/// which stops OnMouseMove from extending anything.
		/// </summary>
		private MatrixCell MyRangeAnchor;
		/// <summary>
		/// Optional paint overrides; when null, OnPaint falls back to the system highlight brushes
		/// and a dark red pen.
		/// </summary>
		internal Brush MyBackBrush;
		internal Brush MyForeBrush;
		internal Pen MyTodayPen;

		public MatrixViewer()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Setting the array does not repaint by itself.
		/// </summary>
		public MatrixCell[,] Matrix { get { return PMatrix; } set { PMatrix = value; } }

		public MatrixCell this[int row, int column]
		{
			get { return PMatrix[row, column]; }
			set { PMatrix[row, column] = value; }
		}

		public int ColumnWidth { get { return PColumnWidth; } set { PColumnWidth = Math.Max(1, value); Invalidate(); } }
		public int RowHeight { get { return PRowHeight; } set { PRowHeight = Math.Max(1, value); Invalidate(); } }
		public int ActiveStart { get { return PActiveStart; } set { PActiveStart = value; } }
		public int ActiveEnd { get { return PActiveEnd; } set { PActiveEnd = value; } }
		public int MaximumSelectionCount { get { return PMaximumSelectionCount; } set { PMaximumSelectionCount = value; } }
		public SelectionStyles SelectionStyle { get { return PSelectionStyle; } set { PSelectionStyle = value; } }

		/// <summary>
		/// Yields the non-null cells row by row, since foreach over a two-dimensional array varies
		/// the column fastest; every scan below goes through it, so empty slots are skipped.
		/// </summary>
		private IEnumerable Cells()
		{
			foreach (MatrixCell cell in PMatrix)
				if (cell != null)
					yield return cell;
		}

		/// <summary>Values of the selected cells in grid order; null when none is selected.</summary>
		public object[] Values
		{
			get
			{
				// Collected in grid order, so values come back ordered by cell position, not by
				// the order they were selected.
				ArrayList MyValues = new ArrayList();
				foreach (MatrixCell cell in Cells())
					if (cell.State == DayState.Selected)
						MyValues.Add(cell.Value);
				return MyValues.Count == 0 ? null : MyValues.ToArray();
			}
			// Clears every selection first, so assigning null or an empty array leaves nothing
			// selected; values with no matching date in the grid are dropped without error.
			set
			{
				ClearCells_noDraw();
				if (value != null)
					foreach (object MyValue in value)
						SelectCell_noDraw(MyValue, SelectionStyles.Free);
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the first cell in grid order whose date equals value's date; the time of day is
		/// ignored, and a value that is not a DateTime finds nothing.
		/// </summary>
		private MatrixCell Find(object value)
		{
			foreach (MatrixCell cell in Cells())
				if (cell.Value is DateTime && value is DateTime && ((DateTime)cell.Value).Date == ((DateTime)value).Date)
					return cell;
			return null;
		}

		/// <summary>
		/// Resets State only; outlines stay and nothing is repainted until the caller invalidates.
		/// </summary>
		public void ClearCells_noDraw()
		{
			foreach (MatrixCell cell in Cells())
				cell.State = DayState.Normal;
		}

		/// <summary>
		/// Adds to the selection without clearing other cells or repainting; a value with no cell
		/// is ignored.
		/// </summary>
		public void SelectCell_noDraw(object value, SelectionStyles style)
		{
			MatrixCell cell = Find(value);
			if (cell != null)
				cell.State = DayState.Selected;
		}

		public void SelectCells_NoDraw(DateTime[] values)
		{
			foreach (DateTime MyValue in values)
				SelectCell_noDraw(MyValue, SelectionStyles.Free);
		}

		/// <summary>
		/// Both bounds and every cell's Value are cast to DateTime, so the grid must hold only
		/// DateTime values for this to run.
		/// </summary>
		public void SelectCells_Range_NoDraw(object first, object last)
		{
			DateTime MyFirst = (DateTime)first, MyLast = (DateTime)last;
			// Swapping lets a drag run backwards; the limit then counts from the earlier day, not
			// from the anchor.
			if (MyFirst > MyLast) { DateTime t = MyFirst; MyFirst = MyLast; MyLast = t; }
			foreach (MatrixCell cell in Cells())
			{
				DateTime MyDate = ((DateTime)cell.Value).Date;
				// With MaximumSelectionCount 7, a span of ten days selects the first seven,
				// offsets 0 to 6 from the earlier date; every other cell is set back to Normal, so
				// each call replaces the whole selection.
				cell.State = MyDate >= MyFirst.Date && MyDate <= MyLast.Date && (MyDate - MyFirst.Date).Days < PMaximumSelectionCount
					? DayState.Selected : DayState.Normal;
			}
		}

		/// <summary>
		/// A date not in the grid leaves no cell outlined.
		/// </summary>
		public void OutlineCell(DateTime value)
		{
			ClearOutlinedCells();
			MatrixCell cell = Find(value);
			if (cell != null)
				cell.Outlined = true;
			Invalidate();
		}

		public void ClearOutlinedCells()
		{
			foreach (MatrixCell cell in Cells())
				cell.Outlined = false;
			Invalidate();
		}

		/// <summary>
		/// Schedules a repaint, then notifies; this is the only place in the class where
		/// SelectionChanged is raised.
		/// </summary>
		public void RaiseSelectionChanged()
		{
			Invalidate();
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// With the default 21 by 15 pixel cells, point (50, 32) gives column 2 and row 2.
		/// </summary>
		private MatrixCell CellFromPoint(Point pt)
		{
			int MyColumn = pt.X / PColumnWidth, MyRow = pt.Y / PRowHeight;
			// The sign check is needed because integer division truncates toward zero, so x = -5
			// would otherwise map to column 0. The result can still be null when that slot of the
			// array is empty.
			if (pt.X < 0 || pt.Y < 0 || MyRow >= PMatrix.GetLength(0) || MyColumn >= PMatrix.GetLength(1))
				return null;
			return PMatrix[MyRow, MyColumn];
		}

		/// <summary>
		/// Only the left button selects; presses outside the grid or on empty slots change nothing
		/// and raise no events.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			MatrixCell cell = CellFromPoint(e.Location);
			if (cell == null)
				return;
			switch (PSelectionStyle)
			{
				case SelectionStyles.Free:
					// In Free mode CellSelected fires before the toggle, so a handler sees the
					// cell's old State; the other modes fire it after updating.
					if (CellSelected != null) CellSelected(cell);
					cell.State = cell.State == DayState.Selected ? DayState.Normal : DayState.Selected;
					break;
				case SelectionStyles.Range:
					// The anchor is kept until the button is released so OnMouseMove can stretch
					// the range from it.
					MyRangeAnchor = cell;
					SelectCells_Range_NoDraw(cell.Value, cell.Value);
					if (CellSelected != null) CellSelected(cell);
					break;
				// Single and any other style: the pressed cell becomes the only selected one.
				default:
					ClearCells_noDraw();
					cell.State = DayState.Selected;
					if (CellSelected != null) CellSelected(cell);
					break;
			}
			// Raised once per press whatever the style, even when no state actually changed.
			RaiseSelectionChanged();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Only a Range selection that began with a left press on a cell is extended by
			// dragging.
			if (PSelectionStyle != SelectionStyles.Range || MyRangeAnchor == null || e.Button != MouseButtons.Left)
				return;
			MatrixCell cell = CellFromPoint(e.Location);
			if (cell == null)
				return;
			// Each move recomputes the whole span from anchor to current cell, so moving back
			// shrinks it; moving off the grid keeps the last span.
			SelectCells_Range_NoDraw(MyRangeAnchor.Value, cell.Value);
			if (CellSelected != null) CellSelected(cell);
			RaiseSelectionChanged();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Any button release ends the drag.
			MyRangeAnchor = null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (StringFormat MyFormat = new StringFormat())
			{
				MyFormat.Alignment = StringAlignment.Center;
				MyFormat.LineAlignment = StringAlignment.Center;
				foreach (MatrixCell cell in Cells())
				{
					Rectangle MyRectangle = new Rectangle(cell.Column * PColumnWidth, cell.Row * PRowHeight, PColumnWidth, PRowHeight);
					Brush MyTextBrush = cell.Brush;
					if (cell.State == DayState.Selected)
					{
						e.Graphics.FillRectangle(MyBackBrush ?? SystemBrushes.Highlight, MyRectangle);
						MyTextBrush = MyForeBrush ?? SystemBrushes.HighlightText;
					}
					// Cells without their own font use the control's Font.
					Font MyFont = cell.Font ?? Font;
					// A bold copy is made per cell and disposed right after drawing, leaving the
					// cell's own font untouched.
					if (cell.Bold)
						MyFont = new Font(MyFont, MyFont.Style | FontStyle.Bold);
					e.Graphics.DrawString(cell.Text, MyFont, MyTextBrush, MyRectangle, MyFormat);
					if (cell.Bold)
						MyFont.Dispose();
					// Width and height are reduced by one because DrawRectangle with a one-pixel
					// pen covers one pixel more than the given size, which keeps the frame inside
					// the cell.
					if (cell.Outlined)
						e.Graphics.DrawRectangle(MyTodayPen ?? Pens.DarkRed, MyRectangle.X, MyRectangle.Y, MyRectangle.Width - 1, MyRectangle.Height - 1);
				}
			}
		}

		public void BeginInit() { }
		/// <summary>
		/// Repaints once after batch initialisation; BeginInit does nothing.
		/// </summary>
		public void EndInit() { Invalidate(); }
	}

	/// <summary>
	/// The month list that drops over the calendar caption: shows the given items, scrolls with
	/// UpEvent/DownEvent when the mouse goes past its ends, and reports the item released on.
	/// </summary>
	internal class Selector : Form
	{
		/// <summary>
		/// SelectedIndex gets the index of the released item; UpEvent and DownEvent get the first
		/// or last item shown when scrolling past the top or bottom.
		/// </summary>
		public delegate void SelectedIndexEvent(int Index);
		public delegate void EmptyEventHandler(string current);

		public event SelectedIndexEvent SelectedIndex;
		public event EmptyEventHandler UpEvent;
		public event EmptyEventHandler DownEvent;

		private string[] PItems = new string[0];
		private int PItemHeight = 16;
		/// <summary>
		/// Index of the highlighted item, or -1 when the pointer is beside the list or scrolling.
		/// </summary>
		private int MyHotIndex = -1;
		private readonly Timer MyScrollTimer = new Timer();
		/// <summary>
		/// -1 scrolls up, 1 scrolls down, 0 stops; set by OnMouseMove and read on every timer tick.
		/// </summary>
		private int MyScrollDirection = 0;

		public Selector()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			// While the pointer stays past an end, a scroll event fires every 200 ms.
			MyScrollTimer.Interval = 200;
			MyScrollTimer.Tick += new EventHandler(MyScrollTimer_Tick);
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		public int ItemHeight
		{
			get { return PItemHeight; }
			// The form fits every item plus a one-pixel border above and below; 12 items of 16
			// pixels give a height of 194.
			set { PItemHeight = Math.Max(1, value); Height = PItemHeight * PItems.Length + 2; }
		}

		public string Item(int index) { return PItems[index]; }

		public void SetValues(string[] items)
		{
			PItems = items;
			Height = PItemHeight * PItems.Length + 2;
			Invalidate();
		}

		/// <summary>
		/// Replaces the items without resizing, so the height still fits the item count last given
		/// to SetValues.
		/// </summary>
		public void UpDateValues(string[] items)
		{
			PItems = items;
			Invalidate();
		}

		/// <summary>Shows the list without taking the focus from the calendar's form.</summary>
		public void ShowNA()
		{
			Show();
			// Capturing the mouse lets OnMouseMove see positions above and below the form, which
			// drive scrolling, and brings the release here even outside the form.
			Capture = true;
		}

		private int IndexFromY(int y)
		{
			// Skips the one-pixel top border: with the default height, y from 1 to 16 is item 0
			// and y = 17 is item 1. The bottom border row can give an index equal to the item
			// count; OnMouseUp bound-checks it and OnPaint highlights nothing for it.
			return y < 1 ? -1 : (y - 1) / PItemHeight;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Only the vertical position starts scrolling; the horizontal position does not matter
			// for this.
			MyScrollDirection = e.Y < 0 ? -1 : (e.Y >= Height ? 1 : 0);
			MyScrollTimer.Enabled = MyScrollDirection != 0;
			// No item is hot while scrolling or when the pointer is left or right of the form.
			int MyIndex = MyScrollDirection == 0 && e.X >= 0 && e.X < Width ? IndexFromY(e.Y) : -1;
			// Repaints only when the highlight moves, not on every mouse move.
			if (MyIndex != MyHotIndex)
			{
				MyHotIndex = MyIndex;
				Invalidate();
			}
		}

		private void MyScrollTimer_Tick(object sender, EventArgs e)
		{
			// An empty list has no first or last item to report.
			if (PItems.Length == 0)
				return;
			if (MyScrollDirection < 0 && UpEvent != null)
				UpEvent(PItems[0]);
			else if (MyScrollDirection > 0 && DownEvent != null)
				DownEvent(PItems[PItems.Length - 1]);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			MyScrollTimer.Enabled = false;
			// Scrolling stops and capture is released before the index is read and the form hides.
			Capture = false;
			int MyIndex = e.X >= 0 && e.X < Width ? IndexFromY(e.Y) : -1;
			// Hidden before SelectedIndex is raised, so the handler runs with the list already
			// closed; a release outside the items only hides it.
			Hide();
			if (MyIndex >= 0 && MyIndex < PItems.Length && SelectedIndex != null)
				SelectedIndex(MyIndex);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Window);
			e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
			using (StringFormat MyFormat = new StringFormat())
			{
				MyFormat.Alignment = StringAlignment.Center;
				MyFormat.LineAlignment = StringAlignment.Center;
				for (int i = 0; i < PItems.Length; i++)
				{
					// Items start one pixel in and are two pixels narrower than the form, keeping
					// clear of the frame.
					Rectangle MyRectangle = new Rectangle(1, 1 + i * PItemHeight, Width - 2, PItemHeight);
					bool MyHot = i == MyHotIndex;
					if (MyHot)
						e.Graphics.FillRectangle(SystemBrushes.Highlight, MyRectangle);
					e.Graphics.DrawString(PItems[i], Font, MyHot ? SystemBrushes.HighlightText : SystemBrushes.WindowText, MyRectangle, MyFormat);
				}
			}
		}

		/// <summary>
		/// Releases the scroll timer along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				MyScrollTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
