/*
 * Wraps an InnerListBox in a panel-style control so the list can sit between the header, footer
 * and border that the base class draws. Nearly every property, search method and event is passed
 * straight through to the inner box, so all item, selection and check state lives there. The
 * constructor adds the inner box with empty bounds and subscribes handlers. These handlers
 * re-raise its events with this control as sender and translate mouse coordinates into this
 * control's client space. Resizing and background painting both call PositionListBox, which fits
 * the inner box into the space left inside header, footer and border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	[LookupBindingProperties("DataSource", "DataSource", "ValueMember", "SelectedValue")]
	[Designer(typeof(ELListBoxDesigner))]
	[ToolboxBitmap(typeof(ELListBox), "ELListBox.ico")]
	[ToolboxItem(true)]
	public class ELListBox: ELPanelControlBase
	{
		/// <summary>
		/// Holds all item, selection and check state; every data and appearance property below
		/// reads or writes it directly. It is internal, so code elsewhere in this assembly can
		/// reach it.
		/// </summary>
		internal InnerListBox MyInnerListBox = new InnerListBox();
		/// <summary>
		/// Index last reported through SelectedIndexChanged; -1 until the first report. It exists
		/// only to filter repeated notifications in single-selection mode.
		/// </summary>
		private int MyLastSelectedIndex = -1;

		#region Constructors
		public ELListBox()
		{
			// Assembly.GetCallingAssembly returns the assembly of the code that called this
			// constructor, so the license check runs only when another assembly creates the
			// control and is skipped when this library creates one itself.
			if (Assembly.GetCallingAssembly() != typeof(ELListBox).Assembly) EntryLibLicenseProvider.CheckLicense(typeof(ELListBox), this);

			this.ShouldDrawContainerImage = false;

			// Not a container, but selectable, so this control itself can take focus as a single
			// input control.
			SetStyle(ControlStyles.ContainerControl, false);
			SetStyle(ControlStyles.Selectable, true);

			// The inner box draws no border of its own. Its bounds stay empty until the first size
			// change or background paint runs PositionListBox.
			MyInnerListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			MyInnerListBox.Bounds = Rectangle.Empty;
			this.Controls.Add(MyInnerListBox);

			// Each notification handler below re-raises the inner event as this control's event,
			// replacing the sender with this control.
			MyInnerListBox.SelectedIndexChanged += new EventHandler(MyInnerListBox_SelectedIndexChanged);
			MyInnerListBox.CheckedItemsChanged += new EventHandler(MyInnerListBox_CheckedItemsChanged);
			MyInnerListBox.DataSourceChanged += new EventHandler(MyInnerListBox_DataSourceChanged);
			MyInnerListBox.ValueMemberChanged += new EventHandler(MyInnerListBox_ValueMemberChanged);
			MyInnerListBox.KeyMemberChanged += new EventHandler(MyInnerListBox_KeyMemberChanged);
			MyInnerListBox.ImageIndexMemberChanged += new EventHandler(MyInnerListBox_ImageIndexMemberChanged);
			MyInnerListBox.MeasureItem += new MeasureItemEventHandler(MyInnerListBox_MeasureItem);
			MyInnerListBox.DrawItem += new DrawItemEventHandler(MyInnerListBox_DrawItem);

			// Input events are fed into this control's own On* methods, so subscribers to its
			// standard Click, Mouse and Key events see activity that actually happens on the inner
			// box.
			MyInnerListBox.Click += new EventHandler(MyInnerListBox_Click);
			MyInnerListBox.MouseDown += new MouseEventHandler(MyInnerListBox_MouseDown);
			MyInnerListBox.MouseMove += new MouseEventHandler(MyInnerListBox_MouseMove);
			MyInnerListBox.MouseUp += new MouseEventHandler(MyInnerListBox_MouseUp);

			MyInnerListBox.KeyDown += new KeyEventHandler(MyInnerListBox_KeyDown);
			MyInnerListBox.KeyPress += new KeyPressEventHandler(MyInnerListBox_KeyPress);
			MyInnerListBox.KeyUp += new KeyEventHandler(MyInnerListBox_KeyUp);

			MyInnerListBox.DoubleClick += new EventHandler(MyInnerListBox_DoubleClick);
			MyInnerListBox.MouseDoubleClick += new MouseEventHandler(MyInnerListBox_MouseDoubleClick);
		}
		#endregion

		#region Font

		/// <summary>
		/// Re-declared only to make Font browsable and serialized; get and set go straight to the
		/// base Font.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		#endregion

		#region Items

		/// <summary>
		/// Returns the inner box's own collection, not a copy, so adding to it changes the list
		/// immediately. The designer serializes its contents only when ShouldSerializeItems finds
		/// at least one item, and ResetItems clears it.
		/// </summary>
		[Category("Data")]
		[Description("Indicates the Items in the ListBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ELListBoxItemCollection Items { get { return MyInnerListBox.Items; } }
		public void ResetItems() { this.Items.Clear(); }
		public bool ShouldSerializeItems() { return (MyInnerListBox.Items.Count > 0); }

		#endregion

		#region SelectedItem

		/// <summary>
		/// Hidden from the property grid and never serialized, so selection exists only at run
		/// time.
		/// </summary>
		[Category("Data")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ELListBoxItem SelectedItem
		{
			get { return MyInnerListBox.SelectedItem; }
			set { MyInnerListBox.SelectedItem = value; }
		}

		#endregion

		#region SelectedItems

		[Category("Data")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ELListBoxItemCollection SelectedItems { get { return MyInnerListBox.SelectedItems; } }

		#endregion

		#region CheckedItems

		[Category("Data")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ELListBoxItemCollection CheckedItems { get { return MyInnerListBox.CheckedItems; } }

		#endregion

		#region IndeterminateCheckedItems

		[Category("Data")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ELListBoxItemCollection IndeterminateCheckedItems { get { return MyInnerListBox.IndeterminateCheckedItems; } }

		#endregion

		#region HotTrackItem

		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether HotTrack rectangle should be drawn when mouse passes over the items.")]
		public bool HotTrackItem { get { return MyInnerListBox.HotTrackItem; } set { MyInnerListBox.HotTrackItem = value; } }
		#endregion

		#region ImageList

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Indicates the ImageList to be used to set item icons.")]
		public ImageList ImageList { get { return MyInnerListBox.ImageList; } set { MyInnerListBox.ImageList = value; } }
		#endregion

		#region ItemSize

		/// <summary>
		/// Maps to the inner box's MinItemSize. ResetItemSize and ShouldSerializeItemSize both
		/// hard-code 40 x 16 as the default, so changing one without the other makes the designer
		/// write or drop the value wrongly.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the desired item size.")]
		public Size ItemSize { get { return MyInnerListBox.MinItemSize; } set { MyInnerListBox.MinItemSize = value; } }
		public void ResetItemSize() { this.ItemSize = new Size(40, 16); }
		public bool ShouldSerializeItemSize() { return !(MyInnerListBox.MinItemSize.Equals(new Size(40, 16))); }

		#endregion
	
		#region EnableThemes

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Causes the listbox to be drawn themed on supported environments.")]
		public bool EnableThemes { get { return MyInnerListBox.EnableThemes; } set { MyInnerListBox.EnableThemes = value; } }
		#endregion
	
		#region AllowIndeterminateCheck

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether items can have IndeterminateCheck value in CheckedListBox type.")]
		public bool AllowIndeterminateCheck { get { return MyInnerListBox.AllowIndeterminateCheck; } set { MyInnerListBox.AllowIndeterminateCheck = value; } }
		#endregion

		#region CheckOnClick

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether clicking an item should cause the item to be checked in CheckedListBox type.")]
		public bool CheckOnClick { get { return MyInnerListBox.CheckOnClick; } set { MyInnerListBox.CheckOnClick = value; } }
		#endregion

		#region DrawMode

		[Category("Behavior")]
		[DefaultValue(DrawMode.Normal)]
		[Description("Indicates whether ListBox items should be drawn by control itseld or user.")]
		public DrawMode DrawMode { get { return MyInnerListBox.DrawMode; } set { MyInnerListBox.DrawMode = value; } }
		#endregion	

		#region ListBoxType

		[Category("Behavior")]
		[DefaultValue(ListBoxTypes.Standard)]
		[Description("Indicates ListBox type, standard or checked.")]
		public ListBoxTypes ListBoxType { get { return MyInnerListBox.ListBoxType; } set { MyInnerListBox.ListBoxType = value; } }
		#endregion	
	
		#region MultiColumn

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates if values should be displayed in columns horizontally.")]
		public bool MultiColumn { get { return MyInnerListBox.MultiColumn; } set { MyInnerListBox.MultiColumn = value; } }
		#endregion	

		#region SelectionMode

		[Category("Behavior")]
		[DefaultValue(SelectionMode.One)]
		[Description("Indicates if the listbox is single-selectable, multi-selectable or non-selectable.")]
		public SelectionMode SelectionMode { get { return MyInnerListBox.SelectionMode; } set { MyInnerListBox.SelectionMode = value; } }
		#endregion	
	
		#region Sorted

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether the ListBox is sorted.")]
		public bool Sorted { get { return MyInnerListBox.Sorted; } set { MyInnerListBox.Sorted = value; } }
		#endregion	

		#region ItemForeColor

		/// <summary>
		/// Maps to the inner box's ForeColor, not this control's ForeColor, so item text color is
		/// independent of the header and footer text. Reset and ShouldSerialize share
		/// SystemColors.ControlText as the default.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the ForeColor of the item.")]
		public Color ItemForeColor { get { return MyInnerListBox.ForeColor; } set { MyInnerListBox.ForeColor = value; } }
		public void ResetItemForeColor() { this.ItemForeColor = SystemColors.ControlText; }
		public bool ShouldSerializeItemForeColor() { return !(MyInnerListBox.ForeColor.Equals(SystemColors.ControlText)); }

		#endregion
	
		#region ItemHotTrackBackColor

		/// <summary>
		/// Same reset and serialize pattern as ItemForeColor, with SystemColors.InactiveBorder as
		/// the shared default.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the BackColor of the hottracked item.")]
		public Color ItemHotTrackBackColor { get { return MyInnerListBox.HotTrackBackColor; } set { MyInnerListBox.HotTrackBackColor = value; } }
		public void ResetItemHotTrackBackColor() { this.ItemHotTrackBackColor = SystemColors.InactiveBorder; }
		public bool ShouldSerializeItemHotTrackBackColor() { return !(MyInnerListBox.HotTrackBackColor.Equals(SystemColors.InactiveBorder)); }

		#endregion

		#region ItemHotTrackForeColor

		/// <summary>
		/// Same pattern again, with SystemColors.HighlightText as the shared default.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the ForeColor of the hottracked item.")]
		public Color ItemHotTrackForeColor { get { return MyInnerListBox.HotTrackForeColor; } set { MyInnerListBox.HotTrackForeColor = value; } }
		public void ResetItemHotTrackForeColor() { this.ItemHotTrackForeColor = SystemColors.HighlightText; }
		public bool ShouldSerializeItemHotTrackForeColor() { return !(MyInnerListBox.HotTrackForeColor.Equals(SystemColors.HighlightText)); }

		#endregion

		#region DataSource

		/// <summary>
		/// The converter and editor types are named as strings, so the System.Design assembly is
		/// loaded only by the designer, not at run time.
		/// </summary>
		[Category("Data")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Indicates the list that this control will get it's items.")]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			get { return MyInnerListBox.DataSource; }
			set { MyInnerListBox.DataSource = value; }
		}

		#endregion

		#region ValueMember

		[Category("Data")]
		[DefaultValue("")]
		[Description("Indicates the property to use as the value in the items in the control.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
		public string ValueMember
		{
			get { return MyInnerListBox.ValueMember; }
			set { MyInnerListBox.ValueMember = value; }
		}

		#endregion

		#region KeyMember 

		[Category("Data")]
		[DefaultValue("")]
		[Description("Indicates the property to use as the key in the items in the control.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
		public string KeyMember
		{
			get { return MyInnerListBox.KeyMember; }
			set { MyInnerListBox.KeyMember = value; }
		}
		#endregion
	
		#region ImageIndexMember 

		[Category("Data")]
		[DefaultValue("")]
		[Description("Indicates the property to use as the imageindex in the items in the control.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
		public string ImageIndexMember
		{
			get { return MyInnerListBox.ImageIndexMember; }
			set { MyInnerListBox.ImageIndexMember = value; }
		}
		#endregion

		#region SelectedIndex

		/// <summary>
		/// Bindable, so data bindings can target it. The designer default of -1 matches
		/// MyLastSelectedIndex's starting value.
		/// </summary>
		[Category("Data")]
		[Bindable(true)]
		[Browsable(false)]
		[DefaultValue(-1)]
		[Description("Indicates the Selected item index.")]
		public int SelectedIndex
		{
			get { return MyInnerListBox.SelectedIndex; }
			set { MyInnerListBox.SelectedIndex = value; }
		}
	
		#endregion

		#region SelectedValue

		[Category("Data")]
		[Bindable(true)]
		[Browsable(false)]
		[DefaultValue(null)]
		[Description("Indicates the Selected item value.")]
		public object SelectedValue
		{
			get { return MyInnerListBox.SelectedValue; }
			set { MyInnerListBox.SelectedValue = value; }
		}
		#endregion
	
		#region SelectedKey

		[Category("Data")]
		[Bindable(true)]
		[Browsable(false)]
		[DefaultValue(null)]
		[Description("Indicates the Selected item key.")]
		public object SelectedKey
		{
			get { return MyInnerListBox.SelectedKey; }
			set { MyInnerListBox.SelectedKey = value; }
		}
		#endregion

		#region event: SelectedIndexChanged

		[Category("Behavior")]
		[Description("Occurs whenever the 'SelectedIndex' property for this control changes.")]
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// With SelectionMode.One the event fires only when the index differs from the last one
		/// reported. For example, if item 2 is selected and the inner box raises the event again
		/// with index 2, it is suppressed. In every other mode it always fires, because the
		/// selection can change while SelectedIndex stays the same.
		/// </summary>
		private void MyInnerListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ((MyLastSelectedIndex != MyInnerListBox.SelectedIndex) || (MyInnerListBox.SelectionMode != SelectionMode.One))
			{
				if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
				// Updated only when an event is raised, so a suppressed notification leaves the
				// last reported index unchanged.
				MyLastSelectedIndex = MyInnerListBox.SelectedIndex;
			}
		}
		#endregion

		#region event: CheckedItemsChanged

		[Category("Behavior")]
		[Description("Occurs whenever the 'CheckedItems' property for this control changes.")]
		public event EventHandler CheckedItemsChanged;

		/// <summary>
		/// Forwarded unfiltered; every check change reported by the inner box reaches subscribers
		/// once.
		/// </summary>
		private void MyInnerListBox_CheckedItemsChanged(object sender, EventArgs e)
		{
			if (CheckedItemsChanged != null) CheckedItemsChanged(this, e);
		}
		#endregion
		
		#region event: DataSourceChanged

		[Category("Property Changed")]
		[Description("Occurs whenever the 'DataSource' property for this control changes.")]
		public event EventHandler DataSourceChanged;

		private void MyInnerListBox_DataSourceChanged(object sender, EventArgs e)
		{
			if (DataSourceChanged != null) DataSourceChanged(this, e);
		}
		#endregion

		#region event: ValueMemberChanged

		[Category("Property Changed")]
		[Description("Occurs whenever the 'ValueMember' property for this control changes.")]
		public event EventHandler ValueMemberChanged;

		private void MyInnerListBox_ValueMemberChanged(object sender, EventArgs e)
		{
			if (ValueMemberChanged != null) ValueMemberChanged(this, e);
		}
		#endregion
	
		#region event: KeyMemberChanged

		[Category("Property Changed")]
		[Description("Occurs whenever the 'KeyMember' property for this control changes.")]
		public event EventHandler KeyMemberChanged;

		private void MyInnerListBox_KeyMemberChanged(object sender, EventArgs e) 
		{
			if (KeyMemberChanged != null) KeyMemberChanged(this, e);
		}

		#endregion

		#region event: ImageIndexMemberChanged

		[Category("Property Changed")]
		[Description("Occurs whenever the 'ImageIndexMember' property for this control changes.")]
		public event EventHandler ImageIndexMemberChanged;

		private void MyInnerListBox_ImageIndexMemberChanged(object sender, EventArgs e)
		{
			if (ImageIndexMemberChanged != null) ImageIndexMemberChanged(this, e);
		}
		#endregion

		#region event: MeasureItem
		[Category("Behavior")]
		[Description("Occurs whenever a particular item's height needs to be measured.")]
		public event MeasureItemEventHandler MeasureItem;

		/// <summary>
		/// The same MeasureItemEventArgs object is passed on, so sizes a subscriber sets on it are
		/// the ones the inner box reads back after this returns.
		/// </summary>
		private void MyInnerListBox_MeasureItem(object sender, MeasureItemEventArgs e) { if (MeasureItem != null) MeasureItem(this, e); }

		#endregion

		#region event: DrawItem
		[Category("Behavior")]
		[Description("Occurs whenever a particular item/area needs to be painted.")]
		public event DrawItemEventHandler DrawItem;

		/// <summary>
		/// The arguments are passed unchanged, so Bounds and Graphics still belong to the inner
		/// box's surface, not to this control.
		/// </summary>
		private void MyInnerListBox_DrawItem(object sender, DrawItemEventArgs e) { if (DrawItem != null) DrawItem(this, e); }

		#endregion

		private void MyInnerListBox_Click(object sender, EventArgs e) { OnClick(e); }

		/// <summary>
		/// Converts inner-box client coordinates to screen coordinates and then to this control's
		/// client coordinates. For example, with the inner box at X=1, Y=20 under a 20-pixel
		/// header, an inner point (5, 5) is reported as (6, 25). Button, click count and wheel
		/// delta are copied as they are.
		/// </summary>
		private void MyInnerListBox_MouseDown(object sender, MouseEventArgs e)
		{
			Point MyPoint = this.PointToClient(MyInnerListBox.PointToScreen(new Point(e.X, e.Y)));
			OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, MyPoint.X, MyPoint.Y, e.Delta));
		}

		private void MyInnerListBox_MouseMove(object sender, MouseEventArgs e)
		{
			Point MyPoint = this.PointToClient(MyInnerListBox.PointToScreen(new Point(e.X, e.Y)));
			OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, MyPoint.X, MyPoint.Y, e.Delta));
		}

		private void MyInnerListBox_MouseUp(object sender, MouseEventArgs e)
		{
			Point MyPoint = this.PointToClient(MyInnerListBox.PointToScreen(new Point(e.X, e.Y)));
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, MyPoint.X, MyPoint.Y, e.Delta));
		}

		/// <summary>
		/// Key arguments are shared, not copied, so Handled or SuppressKeyPress set by this
		/// control's subscribers is visible to the inner box.
		/// </summary>
		private void MyInnerListBox_KeyDown(object sender, KeyEventArgs e) { OnKeyDown(e); }

		private void MyInnerListBox_KeyPress(object sender, KeyPressEventArgs e) { OnKeyPress(e); }

		private void MyInnerListBox_KeyUp(object sender, KeyEventArgs e) { OnKeyUp(e); }

		/// <summary>
		/// Uses the same coordinate translation as the other mouse handlers, then raises this
		/// control's MouseDoubleClick.
		/// </summary>
		private void MyInnerListBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			Point MyPoint = this.PointToClient(MyInnerListBox.PointToScreen(new Point(e.X, e.Y)));
			base.OnMouseDoubleClick(new MouseEventArgs(e.Button, e.Clicks, MyPoint.X, MyPoint.Y, e.Delta));
		}

		private void MyInnerListBox_DoubleClick(object sender, EventArgs e) { base.OnDoubleClick(e); }


		#region OnPaintBackground
		/// <summary>
		/// Repositions on every background paint as well as on resize, so any change that causes a
		/// repaint also re-lays out the inner box. PositionListBox only assigns when the bounds
		/// differ, so repeated paints with the same layout do not move it.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			this.PositionListBox();
		}
		#endregion

		#region OnSizeChanged
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.PositionListBox();
		}
		#endregion
	
		#region PositionListBox
		/// <summary>
		/// Has two paths. With both header and footer visible, it starts from the full client
		/// rectangle, removes the header height from the top and the footer height from the bottom,
		/// then trims the border at the sides only. For example, 200x150 with a 20-pixel header, an
		/// 18-pixel footer and a Solid border gives (0,20,200,112) and then (1,20,198,112).
		/// Otherwise it starts from the base class's inner container rectangle and removes
		/// whichever bar is visible.
		/// </summary>
		private void PositionListBox()
		{
			Rectangle MyRectangle = this.MyContainerInnerRectangle;
			if (this.PHeaderStyle.Visible && this.PFooterStyle.Visible)
			{
				MyRectangle = new Rectangle(0, 0, this.Width, this.Height);
				MyRectangle.Y += this.PHeaderStyle.Height;
				MyRectangle.Height -= this.PHeaderStyle.Height;
				MyRectangle.Height -= this.PFooterStyle.Height;
				this.AdjustBorderType(ref MyRectangle, false);
			}
			else
			{
				// If any corner is round, the base inner rectangle is replaced by the full client
				// rectangle trimmed on all four sides. For example, 200x150 with a Solid border
				// becomes (1,1,198,148), and a visible 20-pixel header then moves it to Y=21 with
				// Height=128.
				if ((this.PContainerStyle.BorderStyle.BorderShape.BottomLeft == BorderShapes.Round)
					|| (this.PContainerStyle.BorderStyle.BorderShape.BottomRight == BorderShapes.Round)
					|| (this.PContainerStyle.BorderStyle.BorderShape.TopLeft == BorderShapes.Round)
					|| (this.PContainerStyle.BorderStyle.BorderShape.TopRight == BorderShapes.Round))
				{
					MyRectangle = new Rectangle(0, 0, this.Width, this.Height);
					this.AdjustBorderType(ref MyRectangle, true);
				}
				if (this.PHeaderStyle.Visible)
				{
					MyRectangle.Y += this.PHeaderStyle.Height;
					MyRectangle.Height -= this.PHeaderStyle.Height;
				}
				if (this.PFooterStyle.Visible) { MyRectangle.Height -= this.PFooterStyle.Height; }
			}
			// Setting Bounds moves and resizes a child control. Because this runs on every
			// background paint, assigning only on a difference avoids resizing the inner box when
			// nothing has changed.
			if (!MyInnerListBox.Bounds.Equals(MyRectangle)) MyInnerListBox.Bounds = MyRectangle;
		}
		#endregion

		#region AdjustBorderType
		/// <summary>
		/// Shrinks the rectangle by the border's thickness: 1 pixel per side for single-line types
		/// and 2 for double types. Height is trimmed only when AdjustHeight is true. Border types
		/// not listed leave the rectangle unchanged.
		/// </summary>
		private void AdjustBorderType(ref Rectangle MyRectangle, bool AdjustHeight)
		{
			switch (this.PContainerStyle.BorderStyle.BorderType)
			{
				case BorderTypes.Solid:
				case BorderTypes.Inner3D:
				case BorderTypes.Outer3D:
				case BorderTypes.Dot:
				case BorderTypes.Dash:
					MyRectangle.Inflate(-1, 0);
					if (AdjustHeight) MyRectangle.Inflate(0, -1);
					break;
				case BorderTypes.DoubleInner3D:
				case BorderTypes.DoubleOuter3D:
					// Inflate(-2, 0) takes 4 from the width, and the +1 gives one back, so the
					// left inset is 2 and the right inset only 1. For example, X=0 and Width=200
					// becomes X=2 and Width=197.
					MyRectangle.Inflate(-2, 0);
					MyRectangle.Width += 1;
					if (AdjustHeight) MyRectangle.Inflate(0, -2);
					break;
				case BorderTypes.DoubleSolid:
					MyRectangle.Inflate(-2, 0);
					if (AdjustHeight) MyRectangle.Inflate(0, -2);
					break;
			}
		}
		#endregion

		#region FindString
		/// <summary>
		/// All search overloads delegate to the inner box and return its result unchanged,
		/// including its value when nothing matches.
		/// </summary>
		public int FindString(string findString)
		{
			return MyInnerListBox.FindString(findString);
		}

		public int FindString(string findString, int startIndex)
		{
			return MyInnerListBox.FindString(findString, startIndex);
		}
	
		public int FindStringExact(string findString)
		{
			return MyInnerListBox.FindStringExact(findString);
		}

		public int FindStringExact(string findString, int startIndex)
		{
			return MyInnerListBox.FindStringExact(findString, startIndex);
		}
		#endregion
	
		#region EnsureVisible
		/// <summary>
		/// Scrolls the inner box as needed so the item at index is shown. The index is passed
		/// through unchecked.
		/// </summary>
		public void EnsureVisible(int index)
		{
			MyInnerListBox.EnsureVisible(index);
		}
		#endregion
	}
}
