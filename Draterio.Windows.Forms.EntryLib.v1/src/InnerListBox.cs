/*
 * Turns a ListBox into a list of ELListBoxItems kept in innerList, and RefreshInnerList rebuilds
 * the ListBox rows from it after each change. Selection lives both in the ListBox and in each
 * item's PSelected. OnSelectedIndexChanged copies user selection into the items, RefreshItem
 * pushes an item's flag into the ListBox, and MySyncing stops each direction from triggering the
 * other. Painting is always owner-drawn; in DrawMode Normal this class draws the check box, image
 * and text itself. Setting DataSource rebuilds all items from its rows and locks the full Items
 * collection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// The list inside ELListBox: a ListBox whose entries are ELListBoxItems (value, key, image,
	/// check state), with check boxes, hot tracking and binding to a data source through
	/// ValueMember, KeyMember and ImageIndexMember. Item changes collect in the *Changed flags
	/// and FirePendingChanges raises the matching events once.
	/// </summary>
	[ToolboxItem(false)]
	public class InnerListBox : ListBox
	{
		/// <summary>
		/// The item order that counts; after RefreshInnerList base.Items holds the same objects in
		/// the same order, so a row index is also an innerList index.
		/// </summary>
		internal InnerCollection innerList = new InnerCollection();
		private ELListBoxItemCollection PItems;
		private ELListBoxItemCollection PSelectedItems;
		private ELListBoxItemCollection PCheckedItems;
		private ELListBoxItemCollection PIndeterminateCheckedItems;

		internal bool checkedChanged, indeterminateChanged, uncheckedChanged, selectedChanged, unSelectedChanged;

		private bool PHotTrackItem = true;
		private ImageList PImageList = null;
		private Size PMinItemSize = new Size(40, 16);
		private bool PEnableThemes = true;
		private bool PAllowIndeterminateCheck = false;
		private bool PCheckOnClick = false;
		private DrawMode PDrawMode = DrawMode.Normal;
		private ListBoxTypes PListBoxType = ListBoxTypes.Standard;
		private bool PSorted = false;
		private Color PHotTrackBackColor = SystemColors.InactiveBorder;
		private Color PHotTrackForeColor = SystemColors.HighlightText;
		private object PDataSource = null;
		private string PValueMember = "";
		private string PKeyMember = "";
		private string PImageIndexMember = "";
		private int MyHotIndex = -1;
		/// <summary>
		/// True while this class writes selection into the ListBox or into the items, so the
		/// resulting events do not write it back.
		/// </summary>
		private bool MySyncing = false;

		public event EventHandler CheckedItemsChanged;
		public event EventHandler KeyMemberChanged;
		public event EventHandler ImageIndexMemberChanged;
		public new event EventHandler DataSourceChanged;
		public new event EventHandler ValueMemberChanged;
		public new event DrawItemEventHandler DrawItem;
		public new event MeasureItemEventHandler MeasureItem;

		public InnerListBox()
		{
			PItems = new ELListBoxItemCollection(this);
			PSelectedItems = new ELListBoxItemCollection(this, true);
			PCheckedItems = new ELListBoxItemCollection(this, CheckState.Checked);
			PIndeterminateCheckedItems = new ELListBoxItemCollection(this, CheckState.Indeterminate);
			// The base list is always owner-drawn so OnDrawItem runs for every row; the public
			// DrawMode only decides who paints. IntegralHeight off lets the control take any
			// height, not a whole number of rows.
			base.DrawMode = DrawMode.OwnerDrawFixed;
			base.ItemHeight = PMinItemSize.Height;
			this.IntegralHeight = false;
		}

		public new ELListBoxItemCollection Items { get { return PItems; } }
		public new ELListBoxItemCollection SelectedItems { get { return PSelectedItems; } }
		public ELListBoxItemCollection CheckedItems { get { return PCheckedItems; } }
		public ELListBoxItemCollection IndeterminateCheckedItems { get { return PIndeterminateCheckedItems; } }

		public bool HotTrackItem { get { return PHotTrackItem; } set { PHotTrackItem = value; Invalidate(); } }
		public ImageList ImageList { get { return PImageList; } set { PImageList = value; UpdateItemHeight(); Invalidate(); } }
		public Size MinItemSize { get { return PMinItemSize; } set { PMinItemSize = value; UpdateItemHeight(); Invalidate(); } }
		public bool EnableThemes { get { return PEnableThemes; } set { PEnableThemes = value; Invalidate(); } }
		public bool AllowIndeterminateCheck { get { return PAllowIndeterminateCheck; } set { PAllowIndeterminateCheck = value; } }
		public bool CheckOnClick { get { return PCheckOnClick; } set { PCheckOnClick = value; } }
		public ListBoxTypes ListBoxType { get { return PListBoxType; } set { PListBoxType = value; Invalidate(); } }
		public Color HotTrackBackColor { get { return PHotTrackBackColor; } set { PHotTrackBackColor = value; Invalidate(); } }
		public Color HotTrackForeColor { get { return PHotTrackForeColor; } set { PHotTrackForeColor = value; Invalidate(); } }

		/// <summary>Normal draws the items here; the owner-draw modes hand DrawItem and MeasureItem to the user.</summary>
		public new DrawMode DrawMode
		{
			get { return PDrawMode; }
			set
			{
				PDrawMode = value;
				// Normal and OwnerDrawFixed both map to fixed-height base drawing; only
				// OwnerDrawVariable makes the ListBox call OnMeasureItem per row.
				base.DrawMode = value == DrawMode.OwnerDrawVariable ? DrawMode.OwnerDrawVariable : DrawMode.OwnerDrawFixed;
				Invalidate();
			}
		}

		public new bool Sorted
		{
			get { return PSorted; }
			set
			{
				// Turning sorting on reorders innerList once and rebuilds the rows; turning it off
				// keeps the current order.
				PSorted = value;
				if (PSorted)
				{
					innerList.Sort();
					RefreshInnerList();
				}
			}
		}

		public new ELListBoxItem SelectedItem
		{
			get { return base.SelectedIndex < 0 ? null : innerList[base.SelectedIndex]; }
			set { SelectedIndex = value == null ? -1 : innerList.IndexOf(value); }
		}

		public new object SelectedValue
		{
			get { return SelectedItem == null ? null : SelectedItem.Value; }
			// Selects the first item whose Value matches by object.Equals, or clears the selection
			// with -1; a null value matches an item whose Value is null.
			set { SelectedIndex = FindItem(value, false); }
		}

		public object SelectedKey
		{
			get { return SelectedItem == null ? null : SelectedItem.Key; }
			set { SelectedIndex = FindItem(value, true); }
		}

		private int FindItem(object value, bool key)
		{
			for (int i = 0; i < innerList.Count; i++)
			{
				object MyValue = key ? innerList[i].Key : innerList[i].Value;
				if (object.Equals(MyValue, value))
					return i;
			}
			return -1;
		}

		public new object DataSource
		{
			get { return PDataSource; }
			set
			{
				// Assigning null lifts the CheckNoDataSource lock but keeps the items built from
				// the old source, as FillFromDataSource returns early.
				PDataSource = value;
				FillFromDataSource();
				if (DataSourceChanged != null) DataSourceChanged(this, EventArgs.Empty);
			}
		}

		public new string ValueMember
		{
			get { return PValueMember; }
			// Null is stored as an empty string, which GetMember reads as the row itself for the
			// value and as no key or image index.
			set { PValueMember = value ?? ""; FillFromDataSource(); if (ValueMemberChanged != null) ValueMemberChanged(this, EventArgs.Empty); }
		}

		public string KeyMember
		{
			get { return PKeyMember; }
			set { PKeyMember = value ?? ""; FillFromDataSource(); if (KeyMemberChanged != null) KeyMemberChanged(this, EventArgs.Empty); }
		}

		public string ImageIndexMember
		{
			get { return PImageIndexMember; }
			set { PImageIndexMember = value ?? ""; FillFromDataSource(); if (ImageIndexMemberChanged != null) ImageIndexMemberChanged(this, EventArgs.Empty); }
		}

		/// <summary>Rebuilds the items from the rows of DataSource.</summary>
		private void FillFromDataSource()
		{
			if (PDataSource == null)
				return;
			// ListBindingHelper resolves list sources such as a DataTable to their list; a result
			// that is not an IList leaves the list empty. Old items are detached before the clear.
			IList MyList = ListBindingHelper.GetList(PDataSource) as IList;
			foreach (ELListBoxItem item in innerList)
				item.POwner = null;
			innerList.Clear();
			if (MyList != null)
			{
				PropertyDescriptorCollection MyProperties = ListBindingHelper.GetListItemProperties(MyList);
				foreach (object row in MyList)
				{
					ELListBoxItem item = new ELListBoxItem(GetMember(MyProperties, row, PValueMember, true), GetMember(MyProperties, row, PKeyMember, false));
					object MyImageIndex = GetMember(MyProperties, row, PImageIndexMember, false);
					// Any value Convert.ToInt32 accepts works, for example the string "3" gives
					// index 3; a value it cannot convert throws and stops the rebuild.
					if (MyImageIndex != null) item.PImageIndex = Convert.ToInt32(MyImageIndex);
					item.POwner = this;
					innerList.Add(item);
				}
			}
			RefreshInnerList();
		}

		private static object GetMember(PropertyDescriptorCollection properties, object row, string member, bool rowIfEmpty)
		{
			if (member == "")
				return rowIfEmpty ? row : null;
			// Names match ignoring case; a name with no matching property yields null.
			PropertyDescriptor MyProperty = properties.Find(member, true);
			return MyProperty == null ? null : MyProperty.GetValue(row);
		}

		internal void CheckNoDataSource()
		{
			if (PDataSource != null)
				throw new ArgumentException("Items collection cannot be modified when the DataSource property is set.");
		}

		/// <summary>The state after current when a check box is clicked (Indeterminate only when allowed).</summary>
		internal CheckState GetNextCheckedState(CheckState current)
		{
			// Clicks cycle Unchecked, Checked, then Indeterminate when allowed, and back to
			// Unchecked; an Indeterminate item always goes to Unchecked.
			switch (current)
			{
				case CheckState.Unchecked: return CheckState.Checked;
				case CheckState.Checked: return PAllowIndeterminateCheck ? CheckState.Indeterminate : CheckState.Unchecked;
				default: return CheckState.Unchecked;
			}
		}

		/// <summary>Copies the inner list into the ListBox rows and their selection.</summary>
		internal void RefreshInnerList()
		{
			// Makes OnSelectedIndexChanged ignore the changes caused by clearing and refilling, so
			// the items' PSelected flags survive and are then copied to the rows.
			MySyncing = true;
			try
			{
				BeginUpdate();
				base.Items.Clear();
				foreach (ELListBoxItem item in innerList)
					base.Items.Add(item);
				if (SelectionMode != SelectionMode.None)
				{
					for (int i = 0; i < innerList.Count; i++)
						if (innerList[i].PSelected)
						{
							// In single-selection mode each selected item replaces the previous
							// one, so the last item with PSelected set ends up selected.
							if (SelectionMode == SelectionMode.One) base.SelectedIndex = i;
							else SetSelected(i, true);
						}
				}
				EndUpdate();
			}
			finally
			{
				MySyncing = false;
			}
		}

		internal void RefreshView(ELListBoxItem item, bool added)
		{
			Invalidate();
		}

		internal void ReallyRefreshView()
		{
			int MyIndex = 0;
			foreach (ELListBoxItem item in innerList)
				item.PBounds = MyIndex < base.Items.Count ? GetItemRectangle(MyIndex++) : Rectangle.Empty;
		}

		internal void RefreshItem(ELListBoxItem item)
		{
			int MyIndex = innerList.IndexOf(item);
			if (MyIndex < 0 || MyIndex >= base.Items.Count)
				return;
			if (!MySyncing && SelectionMode != SelectionMode.None)
			{
				// The item's PSelected is pushed into the ListBox only when the two differ and not
				// while syncing, which is when the change came from the ListBox.
				bool MyOn = SelectionMode == SelectionMode.One ? base.SelectedIndex == MyIndex : GetSelected(MyIndex);
				if (MyOn != item.PSelected)
				{
					MySyncing = true;
					try
					{
						if (SelectionMode == SelectionMode.One)
						{
							if (item.PSelected)
							{
								// Selecting one item in single-selection mode clears PSelected on
								// all others so the flags match the one ListBox selection.
								foreach (ELListBoxItem other in innerList)
									if (other != item) other.PSelected = false;
								base.SelectedIndex = MyIndex;
							}
							else
								base.SelectedIndex = -1;
						}
						else
							SetSelected(MyIndex, item.PSelected);
					}
					finally
					{
						MySyncing = false;
					}
				}
			}
			Invalidate(GetItemRectangle(MyIndex));
		}

		/// <summary>Raises the events of the changes collected since the last call.</summary>
		internal void FirePendingChanges()
		{
			if (checkedChanged || indeterminateChanged || uncheckedChanged)
			{
				// The three check flags raise CheckedItemsChanged once; flags are cleared first so
				// changes made by a handler collect anew.
				checkedChanged = indeterminateChanged = uncheckedChanged = false;
				if (CheckedItemsChanged != null) CheckedItemsChanged(this, EventArgs.Empty);
			}
			if (selectedChanged || unSelectedChanged)
			{
				selectedChanged = unSelectedChanged = false;
				// Calls the base handler directly, skipping the override, so item flags are not
				// read back from the ListBox.
				if (!MySyncing) base.OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (MySyncing)
				return;
			MySyncing = true;
			try
			{
				// Stops at the shorter of the two lists. Pending selection flags are cleared below
				// because the event is raised right after.
				for (int i = 0; i < innerList.Count && i < base.Items.Count; i++)
					innerList[i].PSelected = SelectionMode == SelectionMode.One ? base.SelectedIndex == i : GetSelected(i);
			}
			finally
			{
				MySyncing = false;
			}
			selectedChanged = unSelectedChanged = false;
			base.OnSelectedIndexChanged(e);
		}

		public new int FindString(string s) { return FindString(s, -1); }
		public new int FindStringExact(string s) { return FindStringExact(s, -1); }

		public new int FindString(string s, int startIndex)
		{
			return Find(s, startIndex, false);
		}

		public new int FindStringExact(string s, int startIndex)
		{
			return Find(s, startIndex, true);
		}

		private int Find(string s, int startIndex, bool exact)
		{
			if (s == null || innerList.Count == 0)
				return -1;
			// Visits every item once, starting after startIndex and wrapping: with 5 items and
			// startIndex 3 the order is 4, 0, 1, 2, 3, and startIndex -1 starts at 0. Exact
			// compares whole text ignoring case; otherwise the text must start with s.
			for (int n = 1; n <= innerList.Count; n++)
			{
				int i = (startIndex + n) % innerList.Count;
				string MyText = innerList[i].GetText();
				if (exact ? string.Compare(MyText, s, true) == 0 : MyText.StartsWith(s, StringComparison.CurrentCultureIgnoreCase))
					return i;
			}
			return -1;
		}

		public void EnsureVisible(int index)
		{
			if (index < 0 || index >= base.Items.Count)
				return;
			if (index < TopIndex)
				TopIndex = index;
			else
			{
				// Rows that fit, at least 1: a height of 80 with ItemHeight 16 shows 5, so from
				// TopIndex 0 index 7 sets TopIndex 3 and becomes the last visible row.
				int MyVisible = Math.Max(1, ClientSize.Height / Math.Max(1, ItemHeight));
				if (index >= TopIndex + MyVisible)
					TopIndex = index - MyVisible + 1;
			}
		}

		private void UpdateItemHeight()
		{
			// Covers the minimum, font plus 2 and images plus 2, capped at 255, the largest
			// ListBox ItemHeight: Font.Height 15, minimum 16 and 16-pixel images give 18.
			int MyHeight = Math.Max(PMinItemSize.Height, Font.Height + 2);
			if (PImageList != null)
				MyHeight = Math.Max(MyHeight, PImageList.ImageSize.Height + 2);
			base.ItemHeight = Math.Min(255, MyHeight);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdateItemHeight();
		}

		private Rectangle CheckBoxRectangle(Rectangle bounds)
		{
			// At most 13 pixels square, 2 in from the left and centred: an 18-pixel row gives a
			// 13-pixel box 2 pixels below its top.
			int MySize = Math.Min(13, bounds.Height - 2);
			return new Rectangle(bounds.Left + 2, bounds.Top + (bounds.Height - MySize) / 2, MySize, MySize);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// The minimum is applied before the user's handler, which may still change it.
			e.ItemHeight = Math.Max(e.ItemHeight, PMinItemSize.Height);
			if (MeasureItem != null) MeasureItem(this, e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= innerList.Count)
				return;
			if (PDrawMode != DrawMode.Normal)
			{
				if (DrawItem != null) DrawItem(this, e);
				return;
			}
			ELListBoxItem item = innerList[e.Index];
			Rectangle MyBounds = e.Bounds;
			bool MySelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			// Hot-track colors apply only to an unselected row under the mouse.
			bool MyHot = PHotTrackItem && e.Index == MyHotIndex && !MySelected;
			Color MyBack = MySelected ? SystemColors.Highlight : (MyHot ? PHotTrackBackColor : BackColor);
			Color MyFore = MySelected ? SystemColors.HighlightText : (MyHot ? PHotTrackForeColor : ForeColor);
			using (SolidBrush MyBrush = new SolidBrush(MyBack))
				e.Graphics.FillRectangle(MyBrush, MyBounds);
			int MyLeft = MyBounds.Left + 2;
			if (PListBoxType == ListBoxTypes.Checked)
			{
				Rectangle MyCheck = CheckBoxRectangle(MyBounds);
				ButtonState MyState = item.CheckState == CheckState.Unchecked ? ButtonState.Normal : ButtonState.Checked;
				// Indeterminate is drawn as a checked box in the inactive style.
				if (item.CheckState == CheckState.Indeterminate) MyState |= ButtonState.Inactive;
				ControlPaint.DrawCheckBox(e.Graphics, MyCheck, MyState | ButtonState.Flat);
				MyLeft = MyCheck.Right + 3;
			}
			if (PImageList != null && item.ImageIndex > -1 && item.ImageIndex < PImageList.Images.Count)
			{
				PImageList.Draw(e.Graphics, MyLeft, MyBounds.Top + (MyBounds.Height - PImageList.ImageSize.Height) / 2, item.ImageIndex);
				MyLeft += PImageList.ImageSize.Width + 3;
			}
			// The text takes the width left after the check box and image, ends in an ellipsis
			// when too long and shows & literally.
			TextRenderer.DrawText(e.Graphics, item.GetText(), Font, new Rectangle(MyLeft, MyBounds.Top, MyBounds.Right - MyLeft, MyBounds.Height), MyFore,
				TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				e.DrawFocusRectangle();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int MyIndex = IndexFromPoint(e.Location);
			if (MyIndex != MyHotIndex)
			{
				MyHotIndex = MyIndex;
				// The list is repainted only when the hot row changes; IndexFromPoint gives -1
				// outside the rows.
				if (PHotTrackItem) Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			MyHotIndex = -1;
			if (PHotTrackItem) Invalidate();
		}

		/// <summary>A click on the check box (or anywhere with CheckOnClick) moves the item to its next check state.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The base handler runs first, so the click has already moved the selection when the
			// check state changes.
			base.OnMouseDown(e);
			if (PListBoxType != ListBoxTypes.Checked || e.Button != MouseButtons.Left)
				return;
			int MyIndex = IndexFromPoint(e.Location);
			if (MyIndex < 0 || MyIndex >= innerList.Count)
				return;
			// With CheckOnClick any click on the row counts; otherwise only a click inside the
			// check box.
			if (PCheckOnClick || CheckBoxRectangle(GetItemRectangle(MyIndex)).Contains(e.Location))
				innerList[MyIndex].CheckState = GetNextCheckedState(innerList[MyIndex].CheckState);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (PListBoxType == ListBoxTypes.Checked && e.KeyChar == ' ' && SelectedItem != null)
			{
				SelectedItem.CheckState = GetNextCheckedState(SelectedItem.CheckState);
				e.Handled = true;
			}
		}
	}
}
