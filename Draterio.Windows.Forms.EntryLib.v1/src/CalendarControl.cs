/*
 * A Windows Forms month calendar that paints its own navigator bar (centred month caption between
 * two arrow glyphs), the day-of-week header row and an optional week-number column, and hosts a
 * 6x7 day matrix viewer plus Today and None buttons. Selected dates are kept in a Hashtable keyed
 * by short date string. The Values setter trims input to the selection style and pushes it to the
 * matrix, then sets CurrentDate, whose setter rebuilds the grid through FillMatrix and reapplies
 * the selection and the today outline. Arrow and caption clicks pass through the ButtonPressed and
 * InfoTextPressed events to private handlers that scroll months or open a Selector popup of nearby
 * months. Child bounds are fixed fractions of the control size, and font changes rescale the
 * control against the font it was designed with.
 */
using System;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{

	#region CalendarControl

	/// <summary>
	/// Represents a calendar with navigator buttons and a day matrix.No time selecting style is be implemented.
	/// </summary>
    internal class CalendarControl : ELControlBase
    {
		#region Public dummy constructor

		/// <summary>
		/// Creates a new instance of CalendarControl.
		/// </summary>
		public CalendarControl()
		{
			// The control paints everything outside its children itself, double-buffered and
			// repainted on resize; Selectable is turned off so the control does not take focus on
			// its own.
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.FixedHeight, true);
			SetStyle(ControlStyles.FixedWidth, true);
			SetStyle(ControlStyles.Selectable, false);
			
			// Must run first: it creates dayMatrixViewer and the buttons used below.
			// width0/height0 then capture the designer size (152x152), replacing the field
			// defaults, and ScaleCore scales from these.
			InitializeComponent();
			width0			 = Width;
			height0			 = Height;

			todayDate					= DateTime.Today;
			currentDate					= DateTime.Today;
			// CurrentDate ignores any date outside these two bounds.
			minimumDate					= new DateTime(1753,1,1);
			maximumDate					= new DateTime(9998,12,31);
			scrollChange				= 1;
			selectionStyle				= SelectionStyles.Single;
			dayHeaders					= new string[7];
			dayMatrixViewer.Matrix		= new MatrixCell[6,7];
			annuallyBoldedDates			= new Hashtable();
			boldedDates					= new Hashtable();
			monthlyBoldedDates			= new Hashtable();
			selectedDates				= new Hashtable();
			this.strWeekNumbers			= new string[6];
			// The setter runs RotateHeaders, FillMatrix, DoShowToday and the full CurrentDate
			// setter. So the matrix array, the Hashtables, dayHeaders and the 6-entry
			// strWeekNumbers must all exist before this line.
			FirstDayOfWeek				= Day.Default;
			// Shared format for the day headers and week numbers in OnPaint, centred both ways.
			stringFormat				= new StringFormat(StringFormatFlags.LineLimit);
			stringFormat.Alignment		= StringAlignment.Center;
			stringFormat.LineAlignment	= StringAlignment.Center;
			CaptionText					= currentDate.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.YearMonthPattern);

			// The control handles its own events. These subscriptions are added first, so month
			// navigation and the popup run before any handler added later.
			ButtonPressed += new ButtonPressedNotifier(buttonPressed);
			InfoTextPressed += new InfoTextPressedNotifier(infoTextPressed);

			yearMonthPattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.YearMonthPattern;

			this.maximumSelectionCount				= 7;
			this.dayMatrixViewer.MaximumSelectionCount	= maximumSelectionCount;
			dayMatrixViewer.CellSelected += new MatrixViewer.CellSelectedNotifier(daysMatrixViewer_CellSelected);
			// Sets the today outline on the matrix; todayDate is already assigned above, so the
			// outline lands on today.
			ShowToday								= true;
			
			
			// The month popup reports back through these events: a chosen index moves CurrentDate,
			// Up/Down rebuild the item list, and hiding clears SelectorActive.
			this._selector							= new Selector();
			this._selector.SelectedIndex += new Selector.SelectedIndexEvent(_selector_SelectedIndex);
			this._selector.UpEvent += new Selector.EmptyEventHandler(_selectorUpHandler);
			this._selector.DownEvent += new Selector.EmptyEventHandler(_selectorDownHandler);
			this._selector.VisibleChanged += new EventHandler(_selector_VisibleChanged);

			// Copy of the starting font, the baseline for the size ratio in OnFontChanged.
			font0 = new Font(Font, Font.Style);

			// Lays out children from the current size, then builds the matrix's selection brushes
			// and today pen for the current visual style.
			CalculateBounds();
			AdjustMatrixPenBrush();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarControl));
			this.dayMatrixViewer = new MatrixViewer();
			this.buttonToday = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.buttonNone = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			((System.ComponentModel.ISupportInitialize)(this.dayMatrixViewer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonToday)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonNone)).BeginInit();
			this.SuspendLayout();
			// 
			// dayMatrixViewer
			// 
			this.dayMatrixViewer.ActiveEnd = 0;
			this.dayMatrixViewer.ActiveStart = 0;
			this.dayMatrixViewer.BackColor = System.Drawing.Color.White;
			this.dayMatrixViewer.ColumnWidth = 21;
			this.dayMatrixViewer.Location = new System.Drawing.Point(0, 32);
			this.dayMatrixViewer.MaximumSelectionCount = 7;
			this.dayMatrixViewer.Name = "dayMatrixViewer";
			this.dayMatrixViewer.RowHeight = 15;
			this.dayMatrixViewer.SelectionStyle = SelectionStyles.Single;
			this.dayMatrixViewer.Size = new System.Drawing.Size(152, 96);
			this.dayMatrixViewer.TabIndex = 3;
			this.dayMatrixViewer.Values = null;
			// 
			// buttonToday
			// 
			this.buttonToday.BackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.buttonToday.BackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			this.buttonToday.BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			this.buttonToday.BorderStyle.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			this.buttonToday.ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			this.buttonToday.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonToday.Location = new System.Drawing.Point(0, 128);
			this.buttonToday.Name = "buttonToday";
			this.buttonToday.Size = new System.Drawing.Size(48, 24);
			this.buttonToday.StateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			this.buttonToday.StateStyles.DisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonToday.StateStyles.FocusStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonToday.StateStyles.HoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonToday.StateStyles.PressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonToday.TabIndex = 6;
			this.buttonToday.TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			this.buttonToday.TextStyle.Text = "Today";
			this.buttonToday.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.buttonToday.TextStyle.TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.buttonToday.Click += new System.EventHandler(this.buttonToday_Click);
			// 
			// buttonNone
			// 
			this.buttonNone.BackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.buttonNone.BackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			this.buttonNone.BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			this.buttonNone.BorderStyle.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			this.buttonNone.ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			this.buttonNone.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonNone.Location = new System.Drawing.Point(104, 128);
			this.buttonNone.Name = "buttonNone";
			this.buttonNone.Size = new System.Drawing.Size(48, 24);
			this.buttonNone.StateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			this.buttonNone.StateStyles.DisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonNone.StateStyles.FocusStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonNone.StateStyles.HoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonNone.StateStyles.PressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			this.buttonNone.TabIndex = 7;
			this.buttonNone.TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			this.buttonNone.TextStyle.Text = "None";
			this.buttonNone.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.buttonNone.TextStyle.TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.buttonNone.Click += new System.EventHandler(this.buttonNone_Click);
			// 
			// CalendarControl
			// 
			this.Controls.Add(this.buttonNone);
			this.Controls.Add(this.buttonToday);
			this.Controls.Add(this.dayMatrixViewer);
			this.Name = "CalendarControl";
			this.Size = new System.Drawing.Size(152, 152);
			((System.ComponentModel.ISupportInitialize)(this.dayMatrixViewer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonToday)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonNone)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Events

		#region ButtonPressed

		/// <summary>
		/// Raises when one of the navigator buttons are pressed.
		/// </summary>
		public event ButtonPressedNotifier ButtonPressed;

		/// <summary>
		/// Represents the method that handles a pressed navigator button.
		/// </summary>
		/// <param name="b">Pressed button.</param>
		public delegate void ButtonPressedNotifier(NavigatorButton b);

		/// <summary>
		/// Raises when one of the navigator buttons are pressed.
		/// </summary>
		/// <param name="b">Pressed button.</param>
		private void OnButtonPressed(NavigatorButton b)
		{
			if (ButtonPressed != null)
				ButtonPressed(b);
		}
		#endregion

		#region InfoTextPressed

		/// <summary>
		/// Raises when information's text is pressed.
		/// </summary>
		public event InfoTextPressedNotifier InfoTextPressed;

		/// <summary>
		/// Represents the method that handles a press on the information's text.
		/// </summary>
		/// <param name="e">Mouse data of the press.</param>
		public delegate void InfoTextPressedNotifier(MouseEventArgs e);

		/// <summary>
		/// Raises when information's text is pressed.
		/// </summary>
		/// <param name="e">Mouse data of the press.</param>
		private void OnInfoTextPressed(MouseEventArgs e)
		{
			if (InfoTextPressed != null)
				InfoTextPressed(e);
		}

		#endregion

		#region ValueChanged

		/// <summary>
		/// Raises when selected value is changed.
		/// </summary>
		public event EventHandler ValueChanged;
		/// <summary>
		/// When true, the Values setter does not raise ValueChanged. The Today and None handlers
		/// set it before assigning Value, then announce the change through the matrix's
		/// RaiseSelectionChanged.
		/// </summary>
		internal bool ValueChangingByMatrix;
		#endregion

		#endregion

		#region Private/Internal Methods

		#region Drawing methods
		/// <summary>
		/// Overriden to draw the control.
		/// </summary>
		/// <param name="e">Parameters for drawing.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Each arrow area is 10% of the width minus 1. For Width 152 this gives (int)15.2=15:
			// the left arrow is x=1, width 14; the right arrow x=136, width 14; the caption x=15,
			// width 123. These rectangles are recomputed on every paint, and OnMouseDown and
			// infoTextPressed read them, so before the first paint they are empty.
			MyLeftArrowRectangle	= new Rectangle(1, 1,(int)(Width * 0.1) - 1, navigatorBarHeight);
			MyRightArrowRectangle	= new Rectangle(Width - (int)(Width * 0.1) - 1, 1, (int)(Width * 0.1) - 1, navigatorBarHeight);
			MyCaptionInnerRectangle	= new Rectangle(MyLeftArrowRectangle.Right, 1, Width - MyLeftArrowRectangle.Width - MyRightArrowRectangle.Width - 1, navigatorBarHeight - 2);

			// Office2003 fills the bar with a fixed colour; any other style paints with
			// CaptionBackgroundStyle.
			if (PVisualStyle == ControlVisualStyles.Office2003)
			{
				SolidBrush MyBrush = new SolidBrush(Office2003Colors.MenuStripBegin);

				e.Graphics.FillRectangle(MyBrush, 0, 1, Width, navigatorBarHeight - 1);
				MyBrush.Dispose();
			}
			else
			{
				PCaptionBackgroundStyle.Paint(e.Graphics, new Rectangle(0, 1, Width, navigatorBarHeight - 1));
			}

			// adjust a string format
			StringFormat MyStringFormat			= new StringFormat();
			MyStringFormat.Alignment			= StringAlignment.Center;
			MyStringFormat.LineAlignment		= StringAlignment.Center;

			// draw caption text
			e.Graphics.DrawString(CaptionText, Font, SystemBrushes.ControlText, new RectangleF(MyCaptionInnerRectangle.Left, MyCaptionInnerRectangle.Top, MyCaptionInnerRectangle.Width, MyCaptionInnerRectangle.Height), MyStringFormat);

			// draw arrows
			DrawCaptionArrow(e.Graphics, MyLeftArrowRectangle, LeftRightAlignment.Left);
			DrawCaptionArrow(e.Graphics, MyRightArrowRectangle, LeftRightAlignment.Right);

			// plusX shifts the header row one column right when week numbers are shown, matching
			// the matrix's Left offset.
			int plusX = 0;
			Rectangle r;
			if (weekNumbers)					
			{
				plusX = dayMatrixViewer.ColumnWidth;
				// One week number per matrix row, drawn in the left column at the row's y
				// position. A vertical separator line follows.
				for (int c = 0; c < strWeekNumbers.Length; c++)
				{
					r = new Rectangle(0,dayMatrixViewer.Top + c * dayMatrixViewer.RowHeight, dayMatrixViewer.ColumnWidth, dayMatrixViewer.RowHeight);
					e.Graphics.DrawString(strWeekNumbers[c], Font, SystemBrushes.ControlText, r, stringFormat);
				}
				e.Graphics.DrawLine(SystemPens.ControlText, dayMatrixViewer.ColumnWidth - 1, dayMatrixViewer.Top + 3, dayMatrixViewer.ColumnWidth - 1, dayMatrixViewer.Top + dayMatrixViewer.Height - 5);
			}

			// Seven headers sit between the navigator bar and the matrix top, each 2px wider than
			// a column; a rule is drawn 2px below them.
			for (int i = 0; i < 7; i++)		
			{
				r = new Rectangle(plusX + i * dayMatrixViewer.ColumnWidth, navigatorBarHeight, dayMatrixViewer.ColumnWidth + 2, dayMatrixViewer.RowHeight);
				e.Graphics.DrawString(dayHeaders[i], Font, SystemBrushes.ControlText, r, stringFormat);
			}
			e.Graphics.DrawLine(SystemPens.ControlText, plusX + 3, navigatorBarHeight + dayMatrixViewer.RowHeight + 2, Width - 5, navigatorBarHeight + dayMatrixViewer.RowHeight + 2);

		}

		#endregion
		
		#region Scaling, Sizing and Bounds
		/// <summary>
		/// Overriden to be used in scaling control.
		/// </summary>
		/// <param name="dx">Ratio by which the horizontal size of the control was scaled.</param>
		/// <param name="dy">Ratio by which the vertical size of the control was scaled.</param>
		protected override void ScaleCore(Single dx ,Single dy)
		{
			// Scaling happens only after OnFontChanged sets needResizing; other scale requests are
			// ignored. It scales from the designed size, not the current one, so repeated calls do
			// not compound: width0 152 with dx 1.5 gives 228.
			if (!needResizing) return;
			needResizing = false;
			this.Size = new Size((int)(this.width0 * dx),(int)(this.height0 * dy));
			CalculateBounds();
		}

		public override Font Font
		{
			get { return base.Font; }
			set
			{
				// A null font is ignored and the previous font stays.
				if (value == null) return;
				base.Font = value;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// Ratio of the new font size to the design font: 8.25pt to 12.375pt gives 1.5.
			Single heightSize	= this.Font.SizeInPoints / this.font0.SizeInPoints;
			this.dayMatrixViewer.Font = this.Font;
			this._selector.Font = this.Font;
			this.needResizing	= true;

			if (this.dayOfWeekAbbreviations == DayOfWeekAbbreviations.UseAbbreviatedName)
			{
				// Abbreviated day names need wider columns, so width grows by an extra 6/4: 1.5
				// becomes 2.25 horizontally, 1.5 vertically.
				Single widthSize = heightSize * (Single)6/(Single)4;
				Scale(widthSize, heightSize);
			}
			else Scale(heightSize);

			// Runs after Scale, because button positions depend on the rescaled width.
			AdjustButtons();

			// Requires a parent; with none, this dereference throws.
			Parent.Invalidate(true);

		}

		#endregion
		
		#region Mouse and Keyboard Events

		/// <summary>
		/// Raises when component is being destroyed.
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
		/// Raises when the mouse down.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Hit tests use the rectangles from the last paint, checked in order left arrow, right
			// arrow, caption. base.OnMouseDown runs in every case.
			if (MyLeftArrowRectangle.Contains(new Point(e.X, e.Y)))
				OnButtonPressed(NavigatorButton.Left);
			else if (MyRightArrowRectangle.Contains(new Point(e.X, e.Y)))
				OnButtonPressed(NavigatorButton.Right);
			else if (MyCaptionInnerRectangle.Contains(new Point(e.X, e.Y)))
				OnInfoTextPressed(e);
			
			base.OnMouseDown(e);
		}

		#endregion
		
		#region Theme, Style and Behavior of the Controls

		/// <summary>
		/// Specify if it should draw interface according to the Windows's current display theme.
		/// </summary>
		public bool EnableThemes
		{
			get { return PEnableThemes; }
			set
			{
				PEnableThemes = value;
				AdjustMatrixPenBrush();
			}
		}

		/// <summary>
		/// Specify visual style.
		/// </summary>
		public ControlVisualStyles VisualStyle
		{
			get { return this.PVisualStyle; }
			set
			{
				// Rebuilds the matrix brushes and pen for the new style and invalidates.
				this.PVisualStyle = value;
				AdjustMatrixPenBrush();
			}
		}

		/// <summary>
		/// Specify background style of the caption
		/// </summary>
		public PaintStyle CaptionBackgroundStyle
		{
			get { return this.PCaptionBackgroundStyle; }
			set
			{
				// Only used when VisualStyle is not Office2003. No invalidate here, so the change
				// appears on the next paint.
				this.PCaptionBackgroundStyle = value;
			}
		}

		/// <summary>
		/// Gets today representer outline's pen color.	
		/// </summary>
		public Color TodayBorderColor
		{
			get { return this.PTodayBorderColor; }
			set
			{
				// Only takes effect under the Standard style; Office2003 always uses a DarkRed
				// today pen.
				this.PTodayBorderColor = value;
				AdjustMatrixPenBrush();
			}
		}

		/// <summary>
		/// Gets selected date(s) background brush colr.	
		/// </summary>
		public Color SelectionBackColor
		{
			get { return this.PSelectionBackColor; }
			set
			{
				// As with TodayBorderColor, only the Standard style reads this colour.
				this.PSelectionBackColor = value;
				AdjustMatrixPenBrush();
			}
		}

		/// <summary>
		/// Gets selected date(s) foreground brush colr.	
		/// </summary>
		public Color SelectionForeColor
		{
			get { return this.PSelectionForeColor; }
			set
			{
				this.PSelectionForeColor = value;
				AdjustMatrixPenBrush();
			}
		}

		/// <summary>
		/// Overriden.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Specifies the days's style of week header.
		/// </summary>
		public DayOfWeekAbbreviations DayOfWeekAbbreviation
		{
			get { return dayOfWeekAbbreviations; }
			set
			{
				// Assigning FirstDayOfWeek to itself re-runs its setter, rebuilding the headers in
				// the new style and refilling the matrix. OnFontChanged then rescales, because
				// abbreviated names change the width factor.
				dayOfWeekAbbreviations = value;
				FirstDayOfWeek = FirstDayOfWeek;
				OnFontChanged(new EventArgs());
			}
		}

		/// <summary>
		/// Specifies whether it is shown in number for week or not.
		/// </summary>
		public bool WeekNumbers
		{
			get { return weekNumbers; }
			set
			{
				// The early return keeps the width from being widened or narrowed twice. Turning
				// on uses width0_withWeekNumbers (width plus one column, from CalculateBounds);
				// turning off subtracts one column. The matrix moves right by one column to leave
				// room for the numbers drawn in OnPaint.
				if (weekNumbers == value) return;
				if (value)
				{
					Width = width0_withWeekNumbers;
					dayMatrixViewer.Left = dayMatrixViewer.ColumnWidth;
				}
				else
				{
					Width -= dayMatrixViewer.ColumnWidth;
					dayMatrixViewer.Left = 0;
				}
				weekNumbers = value;
				AdjustButtons();
				Invalidate(true);
			}			
		}

		/// <summary>
		/// Specifies whether the today button is visible or not.
		/// </summary>
		public bool ShowTodayButton
		{
			get { return this.showTodayButton; }
			set
			{
				// AdjustButtons re-centres the remaining button or shrinks the height; a parent is
				// required for the invalidate.
				this.showTodayButton = value;
				this.buttonToday.Visible = value;
				AdjustButtons();
				Parent.Invalidate(true);
			}
		}

		/// <summary>
		/// Specifies whether the none button is visible or not.
		/// </summary>
		public bool ShowNoneButton
		{
			get { return this.showNoneButton; }
			set
			{
				this.showNoneButton = value;
				this.buttonNone.Visible = value;
				AdjustButtons();
				Parent.Invalidate(true);
			}
		}

		/// <summary>
		/// Specifies whether outline cursor is visible or not.
		/// </summary>
		public bool ShowToday
		{
			get { return this.showToday; }
			set
			{
				// Outlines or clears today's cell immediately and refreshes only the matrix.
				this.showToday = value;
				DoShowToday(value);
				this.dayMatrixViewer.Refresh();
			}
		}

		#endregion
		
		#region Value, values, calendar's main field and helping field

		/// <summary>
		/// Gets or sets a value that represents selected date.
		/// </summary>
		public object Value
		{
			get
			{
				// Returns the earliest selected date by sorting a copy of the values, or null when
				// nothing is selected.
				if (selectedDates.Count > 0)
				{
					object[] values = new object[selectedDates.Count];
					selectedDates.Values.CopyTo(values,0);
					Array.Sort(values);
					return values[0];
				}
				else return null;
			}
			set
			{
				// Null or a non-DateTime clears the selection through Values (which may raise
				// ValueChanged) and refreshes.
				if (value == null) { Values = new DateTime[] {}; Refresh(); return; }
				if (!(value is DateTime)) { Values = new DateTime[] {}; Refresh(); return; }
				this.Values = new DateTime[] {(DateTime)value};
			}
		}

		/// <summary>
		/// Gets or sets a value that represents selected date(s).
		/// </summary>
		public DateTime[] Values
		{
			get
			{
				// Always a sorted copy; empty, never null, when nothing is selected.
				DateTime[] values = new DateTime[selectedDates.Values.Count];
				selectedDates.Values.CopyTo(values,0);
				Array.Sort(values);
				return values;
			}
			set
			{
				// The old selection is dropped first, so null and empty input both end with
				// nothing selected and still raise ValueChanged unless suppressed.
				dayMatrixViewer.ClearCells_noDraw();
				selectedDates.Clear();

				if (value == null)
				{
					if (ValueChanged != null && !ValueChangingByMatrix)
					{
						ValueChangingByMatrix = false;
						ValueChanged(this, new EventArgs());
					}
					return;
				}
				if (value.Length == 0)
				{
					if (ValueChanged != null && !ValueChangingByMatrix)
					{
						ValueChangingByMatrix = false;
						ValueChanged(this, new EventArgs());
					}
					return;
				}
				// Sorts the caller's array in place, so value[0] is the earliest date.
				Array.Sort(value);
				int size = value.Length;
				TimeSpan range;
				// Count rules: capped by MaximumSelectionCount; Single keeps only the earliest
				// date; Range ignores the cap on input length and counts days from earliest to
				// latest. For Range with Jan 3 and Jan 10 and a maximum of 7: 7 days + 1 = 8 > 7,
				// so Jan 3 to Jan 9 is selected.
				if (value.Length > MaximumSelectionCount)
					size = MaximumSelectionCount;
				if (selectionStyle == SelectionStyles.Single)
					size = 1;
				if (selectionStyle == SelectionStyles.Range)
				{
					range = value[value.Length - 1].Subtract(value[0]);
					if (range.Days + 1 > MaximumSelectionCount)
						size = MaximumSelectionCount;
					else
						size = range.Days + 1;
					for (int i = 0; i < size; i++)
					{
						string s = value[0].AddDays(i).ToShortDateString();
						DateTime dt = value[0].AddDays(i);
						// Keys are short date strings, so two input values on the same day (even
						// with different times) collide, and Hashtable.Add throws on the
						// duplicate.
						selectedDates.Add(s, dt);
					}
				}
				else
					for (int i = 0; i < size; i++)
					{
						string s = value[i].ToShortDateString();
						selectedDates.Add(s, value[i]);
					}

				DateTime[] newSelectedDates = new DateTime[selectedDates.Count];
				selectedDates.Values.CopyTo(newSelectedDates,0);
				dayMatrixViewer.SelectCells_NoDraw(newSelectedDates);
				// Moves the shown month to a selected date. A date outside Minimum/MaximumDate is
				// ignored by the CurrentDate setter, which otherwise reapplies the selection to
				// the rebuilt grid.
				CurrentDate = newSelectedDates[0];
				if (ValueChanged != null && !ValueChangingByMatrix)
				{
					ValueChangingByMatrix = false;
					ValueChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Gets or sets the date that is shown as today.
		/// </summary>
		public DateTime TodayDate
		{
			get
			{
				return todayDate;
			}
			set
			{
				// Round-trips through the short date string to drop the time part, then outlines
				// that day and shows its month.
				todayDate = DateTime.Parse(value.ToShortDateString());
				DoShowToday(true);
				CurrentDate = value;
			}
		}

		/// <summary>
		/// Gets or sets current date when the control is shown in popup mode and when the
		/// value of auto selection property is true.
		/// </summary>
		public DateTime CurrentDate
		{
			get
			{
				return currentDate;
			}
			set
			{
				long v = value.Ticks;
				// Out-of-range dates are silently ignored, leaving the grid and caption unchanged.
				if ((v < minimumDate.Ticks) || (v > maximumDate.Ticks))
					return;
				currentDate = value;
				// FillMatrix creates fresh cells, so the selection and outline must be reapplied
				// below.
				FillMatrix(currentDate);
				CaptionText = currentDate.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.YearMonthPattern);
				if (showToday) DoShowToday(true);
				else dayMatrixViewer.ClearOutlinedCells();

				// The first and last cells give the 42-day visible span. Selected dates in that
				// span, including adjacent-month days, are re-marked one by one.
				DateTime first = (DateTime)dayMatrixViewer[0,0].Value;
				long firstTicks = first.Ticks;
				DateTime last = (DateTime)dayMatrixViewer[5,6].Value;
				long lastTicks = last.Ticks;

				foreach(object dateTimeValue in selectedDates.Values)
				{
					long ticks = ((DateTime)dateTimeValue).Ticks;
					if(ticks >= firstTicks && ticks <= lastTicks)
						dayMatrixViewer.SelectCell_noDraw(dateTimeValue, SelectionStyles.Single);
				}

				// In Range style, the individually re-marked cells are joined again into one
				// contiguous run, from the first to the last selected visible cell.
				if (selectionStyle == SelectionStyles.Range)
				{
					object[] s = dayMatrixViewer.Values;
					if (s != null && s.Length > 1)
						dayMatrixViewer.SelectCells_Range_NoDraw(s[0], s[s.Length - 1]);
				}
				Refresh(); 
			}
		}

		/// <summary>
		/// Specifie the minimum date that can be entered.
		/// </summary>
		public DateTime MinimumDate
		{
			get { return minimumDate; }
			set
			{
				this.minimumDate = value;
				// Pulls the current date up to the new minimum if needed. Because the CurrentDate
				// setter checks both bounds, a minimum above MaximumDate leaves the shown month
				// unchanged.
				Int64 c = Math.Max(currentDate.Ticks, minimumDate.Ticks);
				CurrentDate = new DateTime(c);
			}
		}

		/// <summary>
		/// Specifie the maximum date that can be entered.
		/// </summary>
		public DateTime MaximumDate
		{
			get { return maximumDate; }
			set
			{
				this.maximumDate = value;
				// Mirror of MinimumDate: clamps the current date down to the new maximum.
				Int64 c = Math.Min(currentDate.Ticks, maximumDate.Ticks);
				CurrentDate = new DateTime(c);
			}
		}

		/// <summary>
		/// Gets or sets the number of months scrolled by the navigator buttons.
		/// </summary>
		public int ScrollChange
		{
			get { return this.scrollChange; }
			// Months moved per arrow click in buttonPressed; a negative value reverses the arrows.
			set { this.scrollChange = value; }
		}

		/// <summary>
		/// Gets or sets what will be the first day of week.
		/// </summary>
		public Day FirstDayOfWeek
		{
			get { return firstDayOfWeek; }
			set
			{
				firstDayOfWeek = value;
				RotateHeaders();
				FillMatrix(currentDate);
				if (ShowToday) DoShowToday(true);
				// Re-running the CurrentDate setter refreshes the caption, selection and outline
				// for the rotated layout.
				CurrentDate = currentDate;
			}
		}

		/// <summary>
		/// Gets or sets bolded dates specified. Bold distinction is annually.
		/// </summary>
		public DateTime[] AnnuallyBoldedDates
		{
			get
			{
				DateTime[] x = new DateTime[annuallyBoldedDates.Count];
				annuallyBoldedDates.Values.CopyTo(x,0);
				return x;
			}
			set
			{
				annuallyBoldedDates.Clear();
				if (value == null) return;
				for (int i = 0; i < value.Length; i++)
					annuallyBoldedDates.Add(value[i].Month + "/" + value[i].Day, value[i]);
				ReflectChanges();
				FillMatrix(currentDate);
				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets bolded dates specified.
		/// </summary>
		public DateTime[] BoldedDates
		{
			get
			{
				DateTime[] x = new DateTime[boldedDates.Count];
				boldedDates.Values.CopyTo(x,0);
				return x;
			}
			set
			{
				boldedDates.Clear();
				if (value == null) return;
				for (int i = 0; i < value.Length; i++)
					boldedDates.Add(value[i].ToShortDateString(), value[i]);
				ReflectChanges();
				FillMatrix(currentDate);
				Refresh();
			}
		}

		/// <summary>
		/// Specifie the bolded dates in a monthly basis.
		/// </summary>
		public DateTime[] MonthlyBoldedDates
		{
			get
			{
				DateTime[] x = new DateTime[monthlyBoldedDates.Count];
				monthlyBoldedDates.Values.CopyTo(x,0);
				return x;
			}
			set
			{
				monthlyBoldedDates.Clear();
				if (value == null) return;
				for (int i = 0; i < value.Length; i++)
					monthlyBoldedDates.Add(value[i].Day, value[i]);
				ReflectChanges();
				FillMatrix(currentDate);
				Refresh();
			}
		}

		/// <summary>
		/// Specifies the style of selection.
		/// </summary>
		public SelectionStyles SelectionStyle
		{
			get { return selectionStyle; }
			set
			{
				selectionStyle = value;
				// Forwarded to the matrix; dates already selected are not trimmed to the new
				// style.
				dayMatrixViewer.SelectionStyle = value;
			}
		}

		/// <summary>
		/// Sets the maximum length if the selection style is range or free.
		/// </summary>
		public int MaximumSelectionCount
		{
			get { return maximumSelectionCount; }
			set
			{
				// Values below 1 fall back to 7, the same default as the constructor.
				if (value < 1) value = 7;
				maximumSelectionCount = value;
				dayMatrixViewer.MaximumSelectionCount = value;
			}
		}

		#endregion
		
		#region Driving cells with their properties
		private void CalculateBounds()
		{
			// All child geometry is a fixed fraction of the control size. For 152x152: matrix
			// 152x86 at top 36, columns (int)21.28=21, rows (int)13.76=13, buttons 48x22 at top
			// 129, navigator bar 18. width0_withWeekNumbers becomes 173.
			dayMatrixViewer.Size = new Size(Width, (int)(Height * 0.57));
			dayMatrixViewer.Top = (int)(Height * 0.24);
			dayMatrixViewer.ColumnWidth = (int)(dayMatrixViewer.Width * 0.14);
			dayMatrixViewer.RowHeight = (int)(dayMatrixViewer.Height * 0.16);
			width0_withWeekNumbers = Width + dayMatrixViewer.ColumnWidth;
			buttonToday.Width = (int)(Width * 0.32);
			buttonToday.Height = (int)(Height * 0.15);
			buttonToday.Top = (int)(Height * 0.85);
			buttonNone.Left = Width - buttonNone.Width;
			buttonNone.Size = buttonToday.Size;
			buttonNone.Top = buttonToday.Top;
			navigatorBarHeight = (int)(Height * 0.12);
			if (weekNumbers)
			{
				Width = width0_withWeekNumbers;
				dayMatrixViewer.Left = dayMatrixViewer.ColumnWidth;
			}
			else dayMatrixViewer.Left = 0;
		}

		/// <summary>
		/// Recomputes bold only from the annual and exact-date tables for all 42 cells; monthly
		/// bolding comes from FillMatrix.
		/// </summary>
		private void ReflectChanges()
		{
			for (int r = 0; r < 6; r++)
				for (int c = 0; c < 7; c++)
				{
					DateTime currentDate = (DateTime)dayMatrixViewer[r,c].Value;
					if (annuallyBoldedDates.ContainsKey(currentDate.Month + "/" + currentDate.Day) ||
						boldedDates.ContainsKey(currentDate.ToShortDateString()))
						dayMatrixViewer[r,c].Bold = true;
					else
						dayMatrixViewer[r,c].Bold = false;
				}
		}
		#endregion
		#endregion

		#region Private/Internal Fields

		#region Fields for implementation of the matrix

		/// <summary>
		/// True while the month popup is shown; cleared when the popup becomes hidden.
		/// </summary>
		internal bool SelectorActive;
		Draterio.Windows.Forms.EntryLib.v1.Common.DropDownContainer MyDropDownContainer;
		/// <summary>
		/// Only the first popup display wraps the form handle in a NoDeactivateWindow.
		/// </summary>
		bool firstTimeShowingPopup = true;

		/// <summary>Main field for calendar.</summary>
		protected DateTime	currentDate;
		/// <summary>Holds value of today.</summary>
		protected DateTime	todayDate;
		/// <summary>Holds minimum date.</summary>
		protected DateTime	minimumDate;
		/// <summary>Holds maximum date</summary>
		protected DateTime	maximumDate;
		/// <summary>Holds scrolling value while user pressing left/right button.</summary>
		protected int		scrollChange;
		/// <summary>Holds style of selection.</summary>
		protected SelectionStyles selectionStyle;
		/// <summary>Holds selected value.</summary>
		protected object	pValue;
		/// <summary>Holds selected values.</summary>
		protected object[]	pValues;
		/// <summary>Holds first day of the week.</summary>
		protected Day		firstDayOfWeek;
		/// <summary>Holds annually bolded dates.</summary>
		protected Hashtable	annuallyBoldedDates;
		/// <summary>Holds bolded dates.</summary>
		protected Hashtable	boldedDates;
		/// <summary>Holds monthly bolded dates.</summary>
		protected Hashtable	monthlyBoldedDates;
		/// <summary>Holds selected date(s).</summary>
		protected Hashtable selectedDates;
		/// <summary>Determines to draw week number or not.</summary>
		protected bool		weekNumbers;
		/// <summary>Determines if control need re-sizing or not</summary>
		protected bool		needResizing;
		/// <summary>Holds days's style of week header.</summary>
		protected DayOfWeekAbbreviations dayOfWeekAbbreviations;
		/// <summary>Holds day's those will be appeared in week header.</summary>
		protected string[]	dayHeaders;
		/// <summary>Holds the maximum length of a selection.</summary>
		protected int		maximumSelectionCount = 7;
		private StringFormat stringFormat;
		/// <summary>Holds the week numbers of the shown rows.</summary>
		protected string[]	strWeekNumbers = new string[0];
		/// <summary>
		/// Indices 0 to 41 into the grid: the cell of the 1st of the month, and one past its last
		/// day. They are passed to the matrix as ActiveStart/ActiveEnd.
		/// </summary>
		private int			firstMonthDayPos, lastMonthDayPos;
		private Selector	_selector;
		/// <summary>
		/// Captured once at construction and used for the popup items; the caption reads the
		/// culture's pattern each time.
		/// </summary>
		private string		yearMonthPattern;

		/// <summary>Required days matrix.</summary>
		internal MatrixViewer		dayMatrixViewer;
		private System.ComponentModel.Container components;
		#endregion

		#region Fields used directly dealing with look and appearence.
		///<summary>Sets the size and font of control.</summary>
		protected int		width0 = 178, height0 = 168, width0_withWeekNumbers = 202;
		/// <summary>Holds the font the control was designed with.</summary>
		protected Font		font0  = new Font("Microsoft Sans Serif",8.25f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
		/// <summary>
		/// Month caption drawn centred in the navigator bar; updated by the CurrentDate setter.
		/// </summary>
		private string		CaptionText = "";
		internal ELButton	buttonToday, buttonNone;
		private Rectangle	MyLeftArrowRectangle = Rectangle.Empty, MyRightArrowRectangle = Rectangle.Empty, MyCaptionInnerRectangle = Rectangle.Empty;
		/// <summary>
		/// Set by CalculateBounds as 12% of height; OnPaint uses it for the bar and the header
		/// row's y.
		/// </summary>
		private int			navigatorBarHeight;
		/// <summary>Specifies whether drawing with current theme.</summary>
		protected bool				PEnableThemes = true;
		/// <summary>Specifies visual style.</summary>
		protected ControlVisualStyles	PVisualStyle = ControlVisualStyles.Office2003;
		/// <summary>Specifies background style of the caption.</summary>
		protected Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle PCaptionBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
		/// <summary>Specifies outline color of today.</summary>
		protected Color				PTodayBorderColor = Color.DarkRed;
		/// <summary>Specifies background color of selected date(s).</summary>
		protected Color				PSelectionBackColor = SystemColors.Highlight;
		/// <summary>Specifies foreground color of selected date(s).</summary>
		protected Color				PSelectionForeColor = SystemColors.HighlightText;
		/// <summary>Specifies whether buttonToday visible or not.</summary>
		protected bool				showTodayButton = true;
		/// <summary>Specifies whether buttonNone visible or not.</summary>
		protected bool				showNoneButton = true;
		/// <summary>Specifies whether outline visible or not.</summary>
		protected bool				showToday = true;

		#endregion

		#region Calendar
		/// <summary>
		/// Navigator buttons of the caption.
		/// </summary>
		internal enum NavigatorButton
		{
			/// <summary>
			/// Represent Left arrow button on the Navigator Button.
			/// </summary>
			Left,
			/// <summary>
			/// Represent Right arrow button on the Navigator Button.
			/// </summary>
			Right
		}
		#endregion

		#endregion

		#region Private/Internal Methods

		#region Properties of dayMatrixViewer

		private void AdjustMatrixPenBrush()
		{
			// The previous GDI objects are disposed before being replaced, so their handles are
			// released on every style or colour change.
			if (dayMatrixViewer.MyTodayPen != null)
				dayMatrixViewer.MyTodayPen.Dispose();
			if (dayMatrixViewer.MyBackBrush != null)
				dayMatrixViewer.MyBackBrush.Dispose();
			if (dayMatrixViewer.MyForeBrush != null)
				dayMatrixViewer.MyForeBrush.Dispose();

			switch (PVisualStyle)
			{
				case ControlVisualStyles.Office2003:
					dayMatrixViewer.MyBackBrush = new SolidBrush(Office2003Colors.ButtonBarSelectedBegin);
					dayMatrixViewer.MyForeBrush = new SolidBrush(SystemColors.ControlText);
					dayMatrixViewer.MyTodayPen = new Pen(Color.DarkRed);
					break;

				case ControlVisualStyles.Standard:
					dayMatrixViewer.MyBackBrush = new SolidBrush(PSelectionBackColor);
					dayMatrixViewer.MyForeBrush = new SolidBrush(PSelectionForeColor);
					dayMatrixViewer.MyTodayPen = new Pen(PTodayBorderColor);
					break;
			}

			// Invalidates children too, so the matrix repaints with the new objects.
			this.Invalidate(true);
		}

		#endregion

		#region Rearranging buttons
		private void AdjustButtons()
		{
			Size size = Size.Empty;
			// Both buttons shown: Today goes left, None right. One shown: that one is centred.
			// None shown: the control shrinks to the matrix bottom. Height uses buttonToday.Bottom
			// even when only None is shown, because both share Top and Size.
			if (buttonToday.Visible && buttonNone.Visible)
			{
				size = new Size(Width, buttonToday.Bottom + 1);

				buttonToday.Location = new Point(0, buttonToday.Top);
				buttonNone.Location = new Point(Width - buttonNone.Width, buttonNone.Top);
			}
			else if (buttonToday.Visible || buttonNone.Visible)
			{
				size = new Size(Width, buttonToday.Bottom + 1);

				if (buttonToday.Visible)
					buttonToday.Location = new Point((Width - buttonToday.Width) / 2, buttonToday.Top);
				else
					buttonNone.Location = new Point((Width - buttonNone.Width) / 2, buttonNone.Top);
			}
			else size = new Size(Width, dayMatrixViewer.Bounds.Bottom);

			// Size is assigned only when it differs, avoiding a needless resize.
			if (!size.Equals(Size)) Size = size;

			buttonToday.TextStyle.Font = Font;
			buttonNone.TextStyle.Font = Font;
		}
		#endregion
		
		#region Control methods

		private void buttonPressed(NavigatorButton b)
		{
			// Moves by scrollChange months; AddMonths clamps the day to the target month's length,
			// and the CurrentDate setter ignores out-of-range results.
			if (b== NavigatorButton.Left)
			CurrentDate = currentDate.AddMonths(-scrollChange);
			else if (b == NavigatorButton.Right)
			CurrentDate = currentDate.AddMonths(scrollChange);
		}

		private void buttonToday_Click(object sender, EventArgs e)
		{
			// Suppresses ValueChanged from the Values setter; the change is announced through the
			// matrix's RaiseSelectionChanged instead.
			ValueChangingByMatrix = true;
			Value = todayDate;
			this.dayMatrixViewer.RaiseSelectionChanged();
		}

		private void buttonNone_Click(object sender, EventArgs e)
		{
			// Parent must be an ELCalendar, or the cast throws. Under NullTypes.NoNulls (no empty value) the None
			// button acts as the Today button.
			if (((ELCalendar)Parent).NullType == NullTypes.NoNulls)
			{
				this.buttonToday_Click(sender, e);
				return;
			}
			// Clearing works like Today: ValueChanged is suppressed and the matrix raises its
			// selection change.
			ValueChangingByMatrix = true;
			Value = null;
			this.dayMatrixViewer.RaiseSelectionChanged();
		}

		private void infoTextPressed(MouseEventArgs e)
		{
			// Year 1 is replaced by today's date, since AddMonths(-3) below that year would throw
			// ArgumentOutOfRangeException.
			if (currentDate.Year == 1) currentDate = todayDate;
			// Seven months with the current one at index 3, three on each side.
			string[] items = new string[]
				{
					currentDate.AddMonths(-3).ToString(yearMonthPattern),
					currentDate.AddMonths(-2).ToString(yearMonthPattern),
					currentDate.AddMonths(-1).ToString(yearMonthPattern),
					currentDate.ToString(yearMonthPattern),
					currentDate.AddMonths(+1).ToString(yearMonthPattern),
					currentDate.AddMonths(+2).ToString(yearMonthPattern),
					currentDate.AddMonths(+3).ToString(yearMonthPattern)
				};
			_selector.SetValues(items);
			_selector.ItemHeight = MyCaptionInnerRectangle.Height;
			_selector.Width		 = MyCaptionInnerRectangle.Width;

			System.Drawing.Point screenP;
			screenP = PointToScreen(MyCaptionInnerRectangle.Location);
			// Shifting up by three item heights plus 1 puts the fourth item, the current month,
			// over the caption: with ItemHeight 18 the popup starts 55px higher.
			screenP.Y -= _selector.ItemHeight * 3 + 1;
			_selector.Location = screenP;

			SelectorActive = true;

			Draterio.Windows.Forms.EntryLib.v1.NoDeactivateWindow win = null;
			// The first display wraps the form handle in a NoDeactivateWindow around ShowNA, then
			// releases the handle and clears the first-time flag.
			if (firstTimeShowingPopup) win = new Draterio.Windows.Forms.EntryLib.v1.NoDeactivateWindow(this.FindForm().Handle);

			_selector.ShowNA();

			if (firstTimeShowingPopup)
			{
				win.ReleaseHandle();
				win = null;
				firstTimeShowingPopup = false;
			}
		}

		private void _selector_VisibleChanged(object sender, EventArgs e)
		{
			// When the popup hides, its flag is cleared and focus returns to this control.
			if (!_selector.Visible)
			{
				SelectorActive = false;
				Select();
			}
		}

		private void _selector_SelectedIndex(int Index)
		{
			// The item text is parsed back with the current culture, so it must round-trip through
			// yearMonthPattern. The CurrentDate setter ignores months outside the date bounds.
			string selected = _selector.Item(Index);
			CurrentDate = DateTime.Parse(selected);
		}

		private void _selectorUpHandler(string current)
		{
			// Scrolling up rebuilds the list so the given month sits at index 1, with one month
			// before and five after.
			DateTime dt = DateTime.Parse(current);
			string[] items = new string[]
				{
					dt.AddMonths(-1).ToString(yearMonthPattern),
					dt.ToString(yearMonthPattern),
					dt.AddMonths(+1).ToString(yearMonthPattern),
					dt.AddMonths(+2).ToString(yearMonthPattern),
					dt.AddMonths(+3).ToString(yearMonthPattern),
					dt.AddMonths(+4).ToString(yearMonthPattern),
					dt.AddMonths(+5).ToString(yearMonthPattern)
				};
			_selector.UpDateValues(items);
		}

		private void _selectorDownHandler(string current)
		{
			// Scrolling down places the given month at index 5, with five months before and one
			// after.
			DateTime dt = DateTime.Parse(current);
			string[] items = new string[]
				{
					dt.AddMonths(-5).ToString(yearMonthPattern),
					dt.AddMonths(-4).ToString(yearMonthPattern),
					dt.AddMonths(-3).ToString(yearMonthPattern),
					dt.AddMonths(-2).ToString(yearMonthPattern),
					dt.AddMonths(-1).ToString(yearMonthPattern),
					dt.ToString(yearMonthPattern),
					dt.AddMonths(+1).ToString(yearMonthPattern)
				};
			_selector.UpDateValues(items);
		}

		private void daysMatrixViewer_CellSelected(MatrixCell cell)
		{
			// today holds the clicked cell's date. This handler updates selectedDates only and
			// raises no ValueChanged itself.
			DateTime today = (DateTime)cell.Value;
			switch (selectionStyle)
			{
				case SelectionStyles.Range:
					// Range: the stored dates are rebuilt from whatever the matrix now reports as
					// selected.
					selectedDates.Clear();
					object[] values = this.dayMatrixViewer.Values;
					if (values == null) break;
					for (int i = 0; i < values.Length; i++)
					{
						DateTime v = (DateTime)values[i];
						selectedDates.Add(v.ToShortDateString(), v);
					}
					break;

				case SelectionStyles.Single:
					selectedDates.Clear();
					selectedDates.Add(today.ToShortDateString(), today);
					// Clicking a greyed day of an adjacent month in Single style switches to that
					// month.
					if (today.Month != currentDate.Month)
						CurrentDate = today;
					break;

				case SelectionStyles.Free:
					// Free style toggles by the cell's state: an unselected cell is added (skipped
					// if already present), a selected one is removed.
					if (cell.State != DayState.Selected)
					{
						DateTime dtc = (DateTime)cell.Value;
						string k = dtc.ToShortDateString();
						if (!selectedDates.ContainsKey(k))
							selectedDates.Add(k, cell.Value);
					}
					else
					{
						string k = ((DateTime)cell.Value).ToShortDateString();
						selectedDates.Remove(k);
					}
					break;
			}

		}
		#endregion

		#region Global drawing

		private void DrawCaptionArrow(Graphics MyGraphics, Rectangle MyRectangle, LeftRightAlignment MyArrowAlignment)
		{
			// Centres a 5x9 glyph in the rectangle. For 14x18 the glyph starts 4px in and 4px
			// down.
			int MyTop = (MyRectangle.Height - 9) / 2 + MyRectangle.Top;
			int MyLeft = (MyRectangle.Width - 5) / 2 + MyRectangle.Left;

			if (MyArrowAlignment == LeftRightAlignment.Left)
			{
				// A shaft on the middle row plus vertical strokes 3, 5, 7 and 9px tall growing
				// rightward, forming a left-pointing triangle.
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft, MyTop + 4, MyLeft + 4, MyTop + 4);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 1, MyTop + 3, MyLeft + 1, MyTop + 5);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 2, MyTop + 2, MyLeft + 2, MyTop + 6);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 3, MyTop + 1, MyLeft + 3, MyTop + 7);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 4, MyTop, MyLeft + 4, MyTop + 8);
			}
			else
			{
				// Same shaft with the tallest stroke first, so the triangle points right.
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft, MyTop + 4, MyLeft + 4, MyTop + 4);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft, MyTop, MyLeft, MyTop + 8);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 1, MyTop + 1, MyLeft + 1, MyTop + 7);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 2, MyTop + 2, MyLeft + 2, MyTop + 6);
				MyGraphics.DrawLine(SystemPens.ControlText, MyLeft + 3, MyTop + 3, MyLeft + 3, MyTop + 5);
			}
		}
		#endregion

		#region Driving matrix

		private void FillMatrix(DateTime d)
		{
			// Starts from the 1st of the month and steps back to the start of its week in the
			// current header order.
			DateTime currentDate = new DateTime(d.Year, d.Month, 1);
			int dayOfWeekPos = GetDayOfWeekPos(currentDate.DayOfWeek);
			currentDate	= currentDate.AddDays(-dayOfWeekPos);
			firstMonthDayPos = dayOfWeekPos;
			// When the 1st falls in the first column, a full extra week is prepended, so the first
			// row always shows days of the previous month; firstMonthDayPos therefore ranges 1 to
			// 7.
			if (dayOfWeekPos == 0) // If the first day would be the local first day of week
			{
				currentDate	= currentDate.AddDays(-7);
				firstMonthDayPos += 7;
			}
			// Exclusive end index. A 31-day month starting in column 3 gives 3 to 34; a 28-day
			// month starting in column 0 gives 7 to 35.
			lastMonthDayPos = DateTime.DaysInMonth(d.Year, d.Month) + firstMonthDayPos;

			int counter = 0;
			for (int r = 0; r < 6; r++)
			{
				// Week number of each row's first date, using the culture's week rule but always
				// Monday as first day, whatever FirstDayOfWeek is.
				int weekNumber = Thread.CurrentThread.CurrentCulture.Calendar.GetWeekOfYear(currentDate, Thread.CurrentThread.CurrentCulture.DateTimeFormat.CalendarWeekRule, DayOfWeek.Monday);
				strWeekNumbers[r] = weekNumber.ToString();
				for (int c = 0; c < 7; c++)
				{
					dayMatrixViewer[r,c] = new MatrixCell(c, r, currentDate.Day.ToString(), Font, currentDate);
					// Only in-month days within the date bounds get the ControlText brush; other
					// cells keep the MatrixCell default.
					if (counter >= firstMonthDayPos && counter < lastMonthDayPos &&
						currentDate <= this.MaximumDate && currentDate >= this.MinimumDate)
					{
						dayMatrixViewer[r,c].Brush = SystemBrushes.ControlText;
					}
					if (annuallyBoldedDates.ContainsKey(currentDate.Month + "/" + currentDate.Day))
					{
						dayMatrixViewer[r,c].Bold = true;
					}
					if (boldedDates.ContainsKey(currentDate.ToShortDateString()))
					{
						dayMatrixViewer[r,c].Bold = true;
					}
					if (monthlyBoldedDates.ContainsKey(currentDate.Day))
					{
						dayMatrixViewer[r,c].Bold = true;
					}
					currentDate	= currentDate.AddDays(1);
					counter++;
				}
			}
			dayMatrixViewer.ActiveStart = firstMonthDayPos;
			dayMatrixViewer.ActiveEnd	= lastMonthDayPos;
		}

		private void FillHeaders()
		{
			// AbbreviatedDayNames starts with Sunday; RotateHeaders reorders the result
			// afterwards.
			string[] abbrs = Thread.CurrentThread.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
			string abbr;
			switch (dayOfWeekAbbreviations)
			{
				case DayOfWeekAbbreviations.UseFirstLetter:
					for (int i = 0; i < 7; i++)
					{
						abbr = abbrs[i];
						// Only the first character is kept, uppercased.
						dayHeaders[i] = abbr[0].ToString().ToUpper();
					}
					break;

				case DayOfWeekAbbreviations.UseAbbreviatedName:
					for (int i = 0; i < 7; i++)
					{
						dayHeaders[i] = abbrs[i];
					}
					break;
				// Any other style leaves dayHeaders as they were.
				default: break;
			}

		}

		private int GetDayOfWeekPos(DayOfWeek day)
		{
			// Returns the column of the given day, counted from the first day of week shown in the
			// headers. Both are taken Sunday-based; a set Day value is Monday-based and shifted by
			// one, while Day.Default uses the culture's first day of week.
			int dayOfWeekNum = (int)day;
			int localDayCorrection;
			if (firstDayOfWeek == Day.Default)
				localDayCorrection = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			else
				localDayCorrection = ((int)firstDayOfWeek + 1) % 7;
			// Example: Day.Default in a Monday-first culture gives a correction of 1, so Sunday
			// (0) maps to (0 - 1 + 7) % 7 = 6, the last column.
			return (dayOfWeekNum - localDayCorrection + 7) % 7;
		}

		private void RotateHeaders()
		{
			// loc is the Sunday-based index of the day shown in the first column. Without a
			// modulo, loc can be 7; both loops then copy in place, the same as loc 0.
			int loc = 0;
			if (firstDayOfWeek == Day.Default)
				loc = (int)Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			else
				loc = (int)firstDayOfWeek + 1;
			
			
			FillHeaders();
			// Rotates left by loc: with loc 1 the order becomes Monday to Saturday, then Sunday.
			string []dayHeadersOld = (string []) dayHeaders.Clone();

			for (int i = loc; i < 7; i++)
				dayHeaders[i - loc] = dayHeadersOld[i];
			
			for (int i = 0; i < loc; i++)
				dayHeaders[7 - loc + i] = dayHeadersOld[i];
		}

		private void DoShowToday(bool visible)
		{
			// The outline follows todayDate, and the matrix clears any previous outline when
			// hidden.
			if (visible) dayMatrixViewer.OutlineCell(todayDate);
			else dayMatrixViewer.ClearOutlinedCells();
		}

		#endregion

		#endregion
	}

	#endregion

}
