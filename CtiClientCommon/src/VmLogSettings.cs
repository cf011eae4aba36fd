/*
 * Holds the layout of a tabular log window: where it sits, how big it is, which column it sorts on
 * and in which direction, and the widths of six columns. Each value is a plain get/set property
 * with no range checks. The constructor fills in defaults, so a new instance already describes a
 * complete layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace CtiClientCommon
{
	/// <summary>
	/// Marked serializable so the object can be saved and restored through .NET serialization.
	/// Point, Size and the enum are all serializable value types.
	/// </summary>
	[Serializable]
	public class VmLogSettings
	{
		// Implementation(s)...
		#region Implementation(s)...
		
		#region Location Property...
		private Point _Location;		
		public Point Location
		{
			get { return _Location; }
			set { _Location = value; }
		}
		#endregion Location Property...
		
		#region Size Property...
		private Size _Size;		
		public Size Size
		{
			get { return _Size; }
			set { _Size = value; }
		}
		#endregion Size Property...

		#region SortColumn Property...
		private int _SortColumn;		
		public int SortColumn
		{
			get { return _SortColumn; }
			set { _SortColumn = value; }
		}
		#endregion SortColumn Property...

		#region SortOrder Property...
		private ListSortDirection _SortOrder;		
		public ListSortDirection SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}
		#endregion SortOrder Property...

		#region DateWidth Property...
		private int _DateWidth;		
		public int DateWidth
		{
			get { return _DateWidth; }
			set { _DateWidth = value; }
		}
		#endregion DateWidth Property...

		#region TimeWidth Property...
		private int _TimeWidth;		
		public int TimeWidth
		{
			get { return _TimeWidth; }
			set { _TimeWidth = value; }
		}
		#endregion TimeWidth Property...

		#region NumberWidth Property...
		private int _NumberWidth;		
		public int NumberWidth
		{
			get { return _NumberWidth; }
			set { _NumberWidth = value; }
		}
		#endregion NumberWidth Property...

		#region NameWidth Property...
		private int _NameWidth;		
		public int NameWidth
		{
			get { return _NameWidth; }
			set { _NameWidth = value; }
		}
		#endregion NameWidth Property...

		#region DurationWidth Property...
		private int _DurationWidth;		
		public int DurationWidth
		{
			get { return _DurationWidth; }
			set { _DurationWidth = value; }
		}
		#endregion DurationWidth Property...

		#region ForwardWidth Property...
		private int _ForwardWidth;		
		public int ForwardWidth
		{
			get { return _ForwardWidth; }
			set { _ForwardWidth = value; }
		}
		#endregion ForwardWidth Property...

		#endregion Implementation(s)...
		
		// Constructor(s)...
		#region Constructor(s)...

		public VmLogSettings()
		{
			// The default window has its top-left corner at 100,100 and measures 620 by 300.
			this._Location = new Point(
				100, 100);
			this._Size = new Size(
				620, 300);
			// Column 0 is the first column. Nothing here keeps SortColumn within the number of
			// columns that exist.
			this._SortColumn = 0;
			// Descending by default, so the sort column shows its largest values first.
			this._SortOrder = ListSortDirection.Descending;
			// All six column widths start at 100, which totals 600 and fits inside the default
			// width of 620.
			this._DateWidth = 100;
			this._TimeWidth = 100;
			this._NumberWidth = 100;
			this._NameWidth = 100;
			this._DurationWidth = 100;
			this._ForwardWidth = 100;
		}

		#endregion Constructor(s)...
	}
}
