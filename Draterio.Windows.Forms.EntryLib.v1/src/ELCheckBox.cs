/*
 * Implements a check box control that paints itself, tracks hover, press, focus and disabled
 * looks, and stores a tri-state check value that can be bound as data. Mouse and keyboard handlers
 * update a private interaction state (MyControlState) and the last known pointer position, then
 * repaint. Painting reads that state together with the check state. In the default path, the
 * painting code also rebuilds the graphics path that the hit test uses, so the clickable area
 * follows the border shape drawn on the last paint. The Checked and CheckState setters call each
 * other to stay in sync. The Value property maps the check state to and from the configurable
 * CheckedValue, UncheckedValue and IndeterminateCheckedValue objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// This class represents a Windows check box control which can be themed.
	/// </summary>
	[DefaultBindingProperty("Value")]
	[ToolboxBitmap(typeof(ELCheckBox), "ELCheckBox.ico")]
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	[Designer(typeof(ELCheckBoxDesigner))]
	[ToolboxItem(true)]
	public class ELCheckBox : ELButtonBase
	{
		//
		// protected variables
		//

		protected bool PThreeState;
		/// <summary>
		/// Kept in step with PCheckState by the Checked and CheckState setters: true only for
		/// Checked, false for Unchecked, and unchanged when the state becomes Indeterminate.
		/// </summary>
		protected bool PChecked;
		protected CheckState PCheckState;
		protected bool PDrawFocusRectangle;
		/// <summary>
		/// Returned by Value while the state is Indeterminate. It defaults to null, so a null read
		/// back from Value sets Indeterminate again.
		/// </summary>
		protected object PIndeterminateCheckedValue;

		//
		// private variables
		//

		private ControlStates MyControlState = ControlStates.Default;
		/// <summary>
		/// Hit area for the Standard and Office2003 styles, replaced by the border's path on every
		/// default paint. Before the first paint it is empty, so CheckPointInPath returns false for
		/// every point.
		/// </summary>
		private GraphicsPath MyGraphicsPath = new GraphicsPath();
		/// <summary>
		/// Off-screen buffer that the default paint draws into. It is kept between paints and
		/// replaced only when the control size changes.
		/// </summary>
		private Bitmap MyBitmap = new Bitmap(1, 1);
		/// <summary>
		/// Last pointer position in client coordinates. (-1,-1) marks the pointer as outside, and
		/// no hit test accepts that point.
		/// </summary>
		private Point MyCursorPosition = new Point(-1, -1);
		protected bool PAutoCheck = true;
		protected ContentAlignment PCheckAlign = ContentAlignment.MiddleLeft;
		/// <summary>
		/// True while the control has focus. It decides whether leaving the hit area falls back to
		/// the Focus look or the Default look, and whether a focus rectangle is drawn.
		/// </summary>
		private bool MySelected = false;
		/// <summary>
		/// Size.Empty, or a size with a zero width or height, means the 13x13 default in
		/// MyCheckSize is used instead.
		/// </summary>
		protected Size PCheckSize = Size.Empty;
		private Size MyCheckSize = new Size(13, 13);
		protected Point PCheckIndent = Point.Empty;
		/// <summary>
		/// Cursor to restore when the pointer is outside the hit area. It is captured from the
		/// parent on mouse enter.
		/// </summary>
		private Cursor MyOldCursor = Cursors.Default;
		protected bool PEnableThemes = true;
		protected CheckBoxVisualStyles PVisualStyle = CheckBoxVisualStyles.Office2003;
		protected Cursor PCursor = Cursors.Default;
		protected object PCheckedValue = true;
		protected object PUncheckedValue = false;

		//
		// Public events
		//

		/// <summary>
		/// Occurs whenever the Checked property is changed.
		/// </summary>
		[System.ComponentModel.Description("Occurs whenever the Checked property is changed.")]
		public event System.EventHandler CheckedChanged;

		/// <summary>
		/// Occurs whenever the CheckState property is changed.
		/// </summary>
		[System.ComponentModel.Description("Occurs whenever the CheckState property is changed.")]
		public event System.EventHandler CheckStateChanged;

		//
		// Constructors
		//

		/// <summary>
		/// Constructor
		/// </summary>
		public ELCheckBox() : base()
		{
			// The license check runs only when the constructing code lives in another assembly, so
			// instances created inside this library skip it.
			Assembly MyAssemly = Assembly.GetCallingAssembly();
			if (MyAssemly != typeof(ELCheckBox).Assembly)
				EntryLibLicenseProvider.CheckLicense(typeof(ELCheckBox), this);

			// Turning off standard click handling stops the framework from raising Click on its
			// own. Clicks are raised explicitly from OnMouseUp and PerformClick so that they can
			// be filtered by the hit test.
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
		}

		//
		// Properties
		//

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Cursor Cursor
		{
			// Returns the stored cursor rather than base.Cursor, because OnMouseMove swaps
			// base.Cursor between this value and the parent's cursor as the pointer crosses the
			// hit area.
			get { return PCursor; }
			set { PCursor = value; base.Cursor = value; }
		}

		/// <summary>
		/// Indicates the value for Checked State.
		/// </summary>
		[Editor(typeof(ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Indicates the value for Checked State.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public object CheckedValue
		{
			get { return PCheckedValue; }
			set { PCheckedValue = value; }
		}

		/// <summary>
		/// Indicates the value for Unchecked State.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates the value for Unchecked State.")]
		[Editor(typeof(ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Behavior")]
		public object UncheckedValue
		{
			get { return PUncheckedValue; }
			set { PUncheckedValue = value; }
		}

		/// <summary>
		/// Indicates the value for Indeterminate Checked State.
		/// </summary>
		[DefaultValue(null)]
		[Description("Indicates the value for Indeterminate Checked State.")]
		[Editor(typeof(ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Behavior")]
		public object IndeterminateCheckedValue
		{
			get { return PIndeterminateCheckedValue; }
			set { PIndeterminateCheckedValue = value; }
		}

		/// <summary>
		/// Causes the check box to automatically change state when clicked.
		/// </summary>
		[Category("Behavior")]
		[Description("Causes the check box to automatically change state when clicked.")]
		[DefaultValue(true)]
		public bool AutoCheck
		{
			get { return PAutoCheck; }
			// Only read when a click, the space or Enter key, or a mnemonic toggles the state.
			// Setting CheckState or Value directly works whatever its setting.
			set { PAutoCheck = value; DoRefresh(); }
		}

		/// <summary>
		/// Controls whether or not the user can select the indeterminate state of the CheckBox.
		/// </summary>
		[Category("Behavior")]
		[Description("Controls whether or not the user can select the indeterminate state of the CheckBox.")]
		[DefaultValue(false)]
		public bool ThreeState
		{
			get { return PThreeState; }
			// Only affects the click cycle and how Value maps an unmatched object. CheckState can
			// still be set to Indeterminate in code while this is false.
			set { PThreeState = value; }
		}

		/// <summary>
		/// Determines the location of the check box inside the control.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines the location of the check box inside the control.")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment CheckAlign
		{
			get { return PCheckAlign; }
			set { PCheckAlign = value; DoRefresh(); }
		}

		/// <summary>
		/// Determines the size of the check box inside the control to be drawn.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines the size of the check box inside the control to be drawn.")]
		public Size CheckSize
		{
			get { return PCheckSize; }
			set { PCheckSize = value; DoRefresh(); }
		}

		/// <summary>
		/// Used by the designer with ResetCheckSize, since a Size has no attribute default;
		/// Size.Empty means "use the built-in size".
		/// </summary>
		public bool ShouldSerializeCheckSize()
		{
			return !PCheckSize.Equals(Size.Empty);
		}

		public void ResetCheckSize()
		{
			 CheckSize = Size.Empty;
		}

		/// <summary>
		/// Indicates whether the check box is checked or unchecked.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates whether the check box is checked or unchecked.")]
		[DefaultValue(false)]
		[System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		public bool Checked
		{
			// Reads the stored flag, which the CheckState setter keeps consistent with
			// PCheckState.
			get { return (bool.Parse(PChecked.ToString())); }
			set
			{
				// The old value is captured so that CheckedChanged fires only on a real change.
				// Routing through the CheckState setter makes its event fire here before
				// CheckedChanged. For example, going from Unchecked to Checked raises
				// CheckStateChanged first, then CheckedChanged. Setting true while Indeterminate
				// moves the state to Checked.
				bool tmpval = PChecked;
				PChecked = value;
				if ((PChecked && PCheckState != CheckState.Checked))
				{
					CheckState = CheckState.Checked;
					DoRefresh();
				}
				if ((!PChecked && PCheckState != CheckState.Unchecked))
				{
					CheckState = CheckState.Unchecked;
					DoRefresh();
				}
				if (PChecked != tmpval)
					OnCheckedChanged(new System.EventArgs());
			}
		}

		/// <summary>
		/// Indicates the check state of the check box.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the check state of the check box.")]
		[DefaultValue(CheckState.Unchecked)]
		[System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		public CheckState CheckState
		{
			get { return PCheckState; }
			set
			{
				// Setting Checked or Unchecked also sets Checked through its setter, which raises
				// CheckedChanged before CheckStateChanged fires here. Setting Indeterminate leaves
				// PChecked as it was. The recursion ends because each setter only calls the other
				// when the two fields disagree.
				CheckState tmpval = PCheckState;
				PCheckState = value;
				if (PChecked == false && PCheckState == CheckState.Checked)
					Checked = true;
				if (PChecked == true && PCheckState == CheckState.Unchecked)
					Checked = false;
				DoRefresh();
				if (PCheckState != tmpval)
					OnCheckStateChanged(new System.EventArgs());
			}
		}

		/// <summary>
		/// Indicates whether a FocusRectangle should be drawn when the control has focus.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether a FocusRectangle should be drawn when the control has focus.")]
		[Category("Appearance")]
		public bool DrawFocusRectangle
		{
			get { return PDrawFocusRectangle; }
			// A repaint is only needed while the Focus look is current, because the focus
			// rectangle is only drawn while the control is selected.
			set { PDrawFocusRectangle = value; if (MyControlState == ControlStates.Focus) { DoRefresh(); } }
		}

		/// <summary>
		/// Indicates the indent values for the check box to be drawn.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the indent values for the check box to be drawn.")]
		public Point CheckIndent
		{
			get { return PCheckIndent; }
			set { PCheckIndent = value; DoRefresh(); }
		}

		public bool ShouldSerializeCheckIndent()
		{
			return !PCheckIndent.Equals(Point.Empty);
		}

		public void ResetCheckIndent()
		{
			 CheckIndent = Point.Empty;
		}

		/// <summary>
		/// Causes the check box to be drawn themed on supported environments.
		/// </summary>
		[Category("Appearance")]
		[Description("Causes the check box to be drawn themed on supported environments.")]
		[DefaultValue(true)]
		public bool EnableThemes
		{
			get { return PEnableThemes; }
			set { PEnableThemes = value; DoRefresh(); }
		}

		/// <summary>
		/// Indicates the VisualStyle of the Control.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the VisualStyle of the Control.")]
		[DefaultValue(CheckBoxVisualStyles.Office2003)]
		public CheckBoxVisualStyles VisualStyle
		{
			get { return PVisualStyle; }
			set { PVisualStyle = value; DoRefresh(); }
		}

		/// <summary>
		/// Represents the value of the control.
		/// </summary>
		[Description("Represents the value of the control.")]
		[DefaultValue(null)]
		[Bindable(true)]
		[Browsable(false)]
		public object Value
		{
			get
			{
				// Each state maps to its configured object. With the defaults, Checked gives true,
				// Unchecked gives false and Indeterminate gives null.
				if (PCheckState == CheckState.Checked)
					return PCheckedValue;
				else if (PCheckState == CheckState.Indeterminate)
					return PIndeterminateCheckedValue;
				else
					return PUncheckedValue;
			}
			set
			{
				// The tests run in order, so null always gives Indeterminate, even when ThreeState
				// is false. If CheckedValue and UncheckedValue are equal, the match gives Checked.
				// Example with "Y"/"N" values: "X" gives Indeterminate when ThreeState is true and
				// Unchecked otherwise. Each branch only assigns when the state differs, so
				// repeated binding writes raise no events.
				if (value == null)
				{
					CheckState = CheckState.Indeterminate;
					return;
				}
				else if (value.Equals(PCheckedValue))
				{
					if (PCheckState != CheckState.Checked)
						CheckState = CheckState.Checked;
					return;
				}
				else if (value.Equals(PUncheckedValue))
				{
					if (PCheckState != CheckState.Unchecked)
						CheckState = CheckState.Unchecked;
					return;
				}
				else if (PThreeState == true)
				{
					if (PCheckState != CheckState.Indeterminate)
						CheckState = CheckState.Indeterminate;
					return;
				}
				else
				{
					if (PCheckState != CheckState.Unchecked)
						CheckState = CheckState.Unchecked;
					return;
				}
			}
		}

		//
		// Public event methods
		//

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			// Copy-free null check on the delegate; with no subscribers nothing is raised.
			if (CheckedChanged != null)
				CheckedChanged(this, e);
		}

		protected virtual void OnCheckStateChanged(EventArgs e)
		{
			if (CheckStateChanged != null)
				CheckStateChanged(this, e);
		}
		//
		// Protected methods
		//

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The path and bitmap are owned by this control and replaced during painting, so
				// only the current instances need releasing here.
				if (MyGraphicsPath != null)
				{
					MyGraphicsPath.Dispose();
					MyGraphicsPath = null;
				}
				if (MyBitmap != null)
					MyBitmap.Dispose();
			}
			base.Dispose (disposing);
		}

		//
		// private methods
		//

		private bool CheckPointInPath(int MyX, int MyY)
		{
			// Standard and Office2003 test against the border path from the last default paint.
			// Every other style, such as Button, accepts any point inside the client rectangle.
			// For example, (5,5) is a hit in Button style on any control larger than 5x5.
			if (PVisualStyle == CheckBoxVisualStyles.Standard || PVisualStyle == CheckBoxVisualStyles.Office2003)
			{
				if (MyGraphicsPath != null)
				{
					if (MyGraphicsPath.IsVisible(MyX, MyY))
						return true;
					else
						return false;
				}
				else
					return false;
			}
			else
			{
				Rectangle MyRectangle = new Rectangle(Point.Empty, Size);
				if (MyRectangle.Contains(MyX, MyY))
					return true;
				else
					return false;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			// The parent's cursor is stored as the one to show outside the hit area, so the
			// control looks like its surroundings there.
			if (Parent != null)
				MyOldCursor = Parent.Cursor;
			else
				MyOldCursor = base.Cursor;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// Cursor swapping happens on every move, so the hit area, not the whole control
			// bounds, decides where the custom cursor shows.
			if (CheckPointInPath(e.X, e.Y) == true)
				base.Cursor = PCursor;
			else
				base.Cursor = MyOldCursor;

			// The stored position is what OnMouseDown, OnMouseUp, OnClick and OnLostFocus test
			// against, because they check the last move rather than their own event arguments.
			MyCursorPosition = new Point(e.X, e.Y);
			if (CheckPointInPath(e.X, e.Y))
			{
				if (MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
				{
					MyControlState = ControlStates.Hover;
					base.Refresh();
				}
				else if (MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
				{
					MyControlState = ControlStates.Pressed;
					base.Refresh();
				}
			}
			else
			{
				// Dragging out of the hit area with the left button held drops the pressed look to
				// Hover. With no button down, the look falls back to Focus or Default depending on
				// MySelected. Each branch repaints only when the state actually changes.
				if (MyControlState != ControlStates.Hover && e.Button == MouseButtons.Left)
				{
					MyControlState = ControlStates.Hover;
					base.Refresh();
				}
				else if (MySelected == true && MyControlState != ControlStates.Focus && e.Button == MouseButtons.None)
				{
					MyControlState = ControlStates.Focus;
					base.Refresh();
				}
				else if (MySelected == false && MyControlState != ControlStates.Default && e.Button == MouseButtons.None)
				{
					MyControlState = ControlStates.Default;
					base.Refresh();
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			MyCursorPosition = new Point(-1, -1);
			// The pointer is marked as gone before the state is chosen. A Disabled state is kept
			// so that leaving cannot make a disabled control look active.
			if (MySelected == true && MyControlState != ControlStates.Disabled)
				MyControlState = ControlStates.Focus;
			else if (MyControlState != ControlStates.Disabled)
				MyControlState = ControlStates.Default;
			Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			MySelected = true;
			if (MyControlState == ControlStates.Default)
				MyControlState = ControlStates.Focus;
			Refresh();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			Form CurrentForm = FindForm();
			// Hover is kept when the pointer is still over the control and the form stays active.
			// Otherwise the look resets to Default. MySelected is cleared on every path so that no
			// focus rectangle is drawn afterwards.
			if (MyControlState != ControlStates.Hover && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
			{
				MyControlState = ControlStates.Default;
				MySelected = false;
			}
			else if (CurrentForm != null && CurrentForm != Form.ActiveForm)
				MyControlState = ControlStates.Default;

			MySelected = false;
			Refresh();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Uses the position stored by the last mouse move. Select is called so that a
				// press inside the hit area also moves keyboard focus here.
				if (CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y))
				{
					MyControlState = ControlStates.Pressed;
					Refresh();
					Select();
				}
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// OnClick is raised on a left mouse-up. It passes to the base only when the stored
			// pointer position is inside the hit area.
			if (e.Button == MouseButtons.Left)
				OnClick(EventArgs.Empty);

			// A release outside the hit area shows Hover. A release inside with AutoCheck cycles
			// Unchecked to Checked, then Checked to Indeterminate when ThreeState is set, and any
			// other state back to Unchecked.
			if (e.Button == MouseButtons.Left && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false && MyControlState != ControlStates.Disabled)
			{
				MyControlState = ControlStates.Hover;
				Refresh();
			}
			else
			{
				if (e.Button == MouseButtons.Left && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) && PAutoCheck)
				{
					if (PCheckState == CheckState.Unchecked)
						CheckState = CheckState.Checked;
					else if (PCheckState == CheckState.Checked && PThreeState)
						CheckState = CheckState.Indeterminate;
					else
						CheckState = CheckState.Unchecked;
				}
			}

			base.OnMouseUp (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Clicks whose last recorded pointer position lies outside the hit area are dropped,
			// so Click only reaches handlers for hits on the drawn shape.
			if (CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
				return;

			base.OnClick (e);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
			// In Button style the whole control is drawn as a push button. Checked looks pressed,
			// Indeterminate uses the disabled look, and Unchecked follows the interaction state.
			// Every other style goes through the layered default drawing.
			if (PVisualStyle == CheckBoxVisualStyles.Button)
			{
				switch (PCheckState)
				{
					case CheckState.Checked:
						DrawSystemStandardButton(pevent.Graphics, ControlStates.Pressed, new Rectangle(0, 0, Width, Height));
						break;
					case CheckState.Indeterminate:
						DrawSystemStandardButton(pevent.Graphics, ControlStates.Disabled, new Rectangle(0, 0, Width, Height));
						break;
					case CheckState.Unchecked:
						DrawSystemStandardButton(pevent.Graphics, MyControlState, new Rectangle(0, 0, Width, Height));
						break;
				}
			}
			else
				DrawControlDefault(pevent.Graphics, MyControlState);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// The background image bitmap is regenerated before the base handler runs, so a
			// repaint raised by the color change uses the new colors.
			PBackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged (e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			// On re-enable, a focused control recomputes its look from the real pointer position.
			// It shows Hover only if its form is the active one and the pointer is in the hit
			// area; otherwise it clears the stored position and shows Focus.
			if (Enabled == false && MyControlState != ControlStates.Disabled)
			{
				MyControlState = ControlStates.Disabled;
				DoRefresh();
			}
			else if (Enabled == true && MyControlState == ControlStates.Disabled)
			{
				if (MySelected)
				{
					// The screen pointer position is converted to client coordinates, because no
					// mouse event has updated the stored position while the control was disabled.
					MyCursorPosition = PointToClient(Cursor.Position);
					Form CurrentForm = FindForm();
					bool IsActiveForm = Form.ActiveForm == FindForm();
					if (IsActiveForm == true && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == true)
						MyControlState = ControlStates.Hover;
					else
					{
						MyCursorPosition = new Point(-1, -1);
						MyControlState = ControlStates.Focus;
					}
				}
				else
					MyControlState = ControlStates.Default;
				DoRefresh();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				// Space only shows the pressed look here. The toggle and the click happen on key
				// up, which mirrors press and release with the mouse.
				MyControlState = ControlStates.Pressed;
				Refresh();
				e.Handled = true;
			}
			base.OnKeyDown (e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Enter toggles and clicks at once through PerformClick; marking it handled keeps it
			// from reaching the form's default handling through this event.
			if (e.KeyChar == '\r')
			{
				PerformClick();
				e.Handled = true;
			}
			base.OnKeyPress (e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				// After the toggle, the look is restored from the real pointer position, because
				// the keyboard press replaced the look with Pressed. A Disabled state is never
				// overwritten.
				PerformClick();
				MyCursorPosition = PointToClient(Cursor.Position);
				Form CurrentForm = FindForm();
				bool IsActiveForm = (Form.ActiveForm == FindForm());
				if (IsActiveForm == true && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == true)
				{
					if (MyControlState != ControlStates.Disabled)
						MyControlState = ControlStates.Hover;
				}
				else
				{
					MyCursorPosition = new Point(-1, -1);
					if (MyControlState != ControlStates.Disabled)
						MyControlState = ControlStates.Focus;
				}
				DoRefresh();
				e.Handled = true;
			}
			base.OnKeyUp (e);
		}

		public void PerformClick()
		{
			// Nothing happens while disabled. This path is shared by the space key, the Enter key
			// and mnemonics, and it uses the same cycle as a mouse release.
			if (Enabled)
			{
				if (PAutoCheck)
				{
					if (PCheckState == CheckState.Unchecked)
						CheckState = CheckState.Checked;
					else if (PCheckState == CheckState.Checked && PThreeState)
						CheckState = CheckState.Indeterminate;
					else
						CheckState = CheckState.Unchecked;
				}
				// base.OnClick is called instead of this class's OnClick, so keyboard and mnemonic
				// clicks skip the pointer-position hit test that OnClick applies.
				base.OnClick(new EventArgs());
			}
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// Mnemonics are only honoured when the text style shows the hotkey prefix. Otherwise
			// the key goes to the base handling.
			if (PTextStyle.ShowHotkeyPrefix && IsMnemonic(charCode, Text))
			{
				PerformClick();
				return true;
			}
			return base.ProcessMnemonic (charCode);
		}

		private void DrawControlDefault(Graphics MyRefGraphics, ControlStates MyRefControlState)
		{
			// The styles are cloned so that per-state overrides change only these copies and never
			// the stored styles. The clones are disposed at the end of the method.
			PaintStyle MyBackgroundStyle = (PaintStyle)PBackgroundStyle.Clone();
			BorderStyle MyBorderStyle = (BorderStyle)PBorderStyle.Clone();
			TextStyle MyTextStyle = (TextStyle)PTextStyle.Clone();
			BackgroundImageStyle MyBackgroundImageStyle = (BackgroundImageStyle)PBackgroundImageStyle.Clone();
			ForegroundImageStyle MyForegroundImageStyle = (ForegroundImageStyle)PForegroundImageStyle.Clone();

			switch (MyRefControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
					PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
					PStateStyles.DisabledStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
					break;
				case ControlStates.Focus:
					PStateStyles.FocusStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
					PStateStyles.FocusStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.FocusStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
					PStateStyles.HoverStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
					PStateStyles.PressedStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
					break;
			}

			MyGraphicsPath.Reset();

			bool RecreateBitmap = false;

			// The buffer is one pixel larger than the control in each direction. It is recreated
			// only when that size changes, and a reused buffer is cleared to transparent so that
			// the previous frame does not show through.
			if (MyBitmap.Size.Width != Width+1 || MyBitmap.Size.Height != Height+1)
			{
				MyBitmap.Dispose();
				MyBitmap = new Bitmap(Width+1, Height+1);
				RecreateBitmap = true;
			}
			Graphics MyGraphics = System.Drawing.Graphics.FromImage(MyBitmap);

			if (RecreateBitmap == false)
				MyGraphics.Clear(Color.Transparent);

			Rectangle MyRectangle = new Rectangle(0, 0, Width, Height);
			Rectangle MyInnerRectangle = MyBorderStyle.GetInnerRectangle(MyRectangle);

			Rectangle MyTextRectangle = Rectangle.Empty;
			Size MyCalcCheckSize = Size.Empty;
			Rectangle MyCheckRectangle = Rectangle.Empty;

			// A zero in either dimension falls back to the 13x13 default. For example, a CheckSize
			// of 20x0 draws at 13x13.
			if (PCheckSize == Size.Empty || PCheckSize.Height == 0 || PCheckSize.Width == 0)
				MyCalcCheckSize = new Size(MyCheckSize.Width, MyCheckSize.Height);
			else
				MyCalcCheckSize = new Size(PCheckSize.Width, PCheckSize.Height);

			// RtlTranslateContent mirrors the alignment for right-to-left layout, so MiddleLeft is
			// laid out as MiddleRight there. Left and right alignments reserve a strip for the
			// check and give the rest to the text. Center alignments let the text use the full
			// inner rectangle.
			switch (RtlTranslateContent(PCheckAlign))
			{
				case ContentAlignment.BottomLeft:
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, MyInnerRectangle.Bottom - MyCalcCheckSize.Height - PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left + MyCalcCheckSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
					break;
				case ContentAlignment.MiddleLeft:
					// Example: an inner rectangle of (2,2,96,20) with a 13x13 check and a zero
					// indent gives a check at (2,5), since (20-13)/2+2=5, and text at x=15 with
					// width 83.
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, ((MyInnerRectangle.Height - MyCalcCheckSize.Height) / 2) + MyInnerRectangle.Top, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left + MyCalcCheckSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
					break;
				case ContentAlignment.TopLeft:
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, MyInnerRectangle.Top + PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left + MyCalcCheckSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width, MyInnerRectangle.Height);
					break;
				case ContentAlignment.BottomRight:
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Bottom - MyCalcCheckSize.Height - PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
					break;
				case ContentAlignment.MiddleRight:
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyCalcCheckSize.Width - PCheckIndent.X, ((MyInnerRectangle.Height - MyCalcCheckSize.Height - (2*PCheckIndent.Y)) / 2) + MyInnerRectangle.Top, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
					break;
				case ContentAlignment.TopRight:
					MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Top + PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyCalcCheckSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
					break;
				case ContentAlignment.BottomCenter:
					// Centered horizontally within the inner width after subtracting the check
					// width and twice the X indent. For example, a width of 96, a 13 check and an
					// indent of 0 give x=41+left.
					MyCheckRectangle = new Rectangle(((MyInnerRectangle.Width-MyCalcCheckSize.Width-(2*PCheckIndent.X)) / 2) + MyInnerRectangle.Left, MyInnerRectangle.Bottom - MyCalcCheckSize.Height - PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = MyInnerRectangle;
					break;
				case ContentAlignment.MiddleCenter:
					MyCheckRectangle = new Rectangle(((MyInnerRectangle.Width-MyCalcCheckSize.Width-(2*PCheckIndent.X)) / 2) + MyInnerRectangle.Left, ((MyInnerRectangle.Height - MyCalcCheckSize.Height - (2*PCheckIndent.Y)) / 2) + MyInnerRectangle.Top, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = MyInnerRectangle;
					break;
				case ContentAlignment.TopCenter:
					MyCheckRectangle = new Rectangle(((MyInnerRectangle.Width-MyCalcCheckSize.Width-(2*PCheckIndent.X)) / 2) + MyInnerRectangle.Left, MyInnerRectangle.Top + PCheckIndent.Y, MyCalcCheckSize.Width, MyCalcCheckSize.Height);
					MyTextRectangle = MyInnerRectangle;
					break;
			}

			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			// The new path comes from the border style over the full control rectangle.
			// CheckPointInPath tests against it, so the clickable area always matches the last
			// painted border shape.
			MyGraphicsPath = MyBorderStyle.GetGraphicsPath(MyRectangle);

			// The Office 2003 gradient needs a non-transparent paint type and receives the live
			// interaction state. Otherwise the cloned background style paints itself.
			if (PVisualStyle == CheckBoxVisualStyles.Office2003 && PBackgroundStyle.PaintType != PaintTypes.Transparent)
				MyBackgroundStyle.PaintOffice2003(MyGraphics, MyRectangle, POffice2003Scheme, MyControlState);
			else
				MyBackgroundStyle.Paint(MyGraphics, MyRectangle);

			// The background layers and the check glyph go into the off-screen bitmap. Filling the
			// path with a texture made from that bitmap then clips them to the border shape on the
			// real surface.
			MyBackgroundImageStyle.Paint(MyGraphics, MyTextRectangle, RightToLeft, MyTextRectangle);
			DrawStandardCheckBox(MyGraphics, MyCheckRectangle);
			TextureBrush MyTextureBrush = new TextureBrush(MyBitmap);
			MyRefGraphics.FillPath(MyTextureBrush, MyGraphicsPath);
			// The border, foreground image and text are drawn straight onto the target graphics,
			// on top of the clipped background and check.
			MyBorderStyle.Paint(MyRefGraphics, MyRectangle, MyTextureBrush, PVisualStyle == CheckBoxVisualStyles.Office2003, Office2003BorderColors.MenuBorder);
			MyForegroundImageStyle.Paint(MyRefGraphics, MyTextRectangle, RightToLeft);
			MyTextStyle.Paint(MyRefGraphics, MyTextRectangle, RightToLeft);

			// The focus rectangle needs both the DrawFocusRectangle setting and actual focus, and
			// it follows the text area rather than the whole control.
			if (PDrawFocusRectangle && MySelected)
				ControlPaint.DrawFocusRectangle(MyRefGraphics, MyTextRectangle);

			// Each object created during this paint is disposed here, including the cloned styles.
			// The bitmap and the path stay alive for the next paint and for hit testing.
			MyGraphics.Dispose();
			MyTextureBrush.Dispose();

			MyBackgroundStyle.Dispose();
			MyBorderStyle.Dispose();
			MyTextStyle.Dispose();
			MyBackgroundImageStyle.Dispose();
			MyForegroundImageStyle.Dispose();
		}

		private void DrawStandardCheckBox(Graphics MyGraphics, Rectangle MyRectangle)
		{
			// The themed glyph is used only when themes are enabled on the control and the
			// application is themed. Focus maps to the same normal glyph as Default, so focus
			// shows only through the focus rectangle.
			if (PEnableThemes && XPThemes.IsAppThemed())
			{
				XPCheckBoxStates MyState = XPCheckBoxStates.UncheckedNormal;
				switch (PCheckState)
				{
					case CheckState.Checked:
						switch(MyControlState)
						{
							case ControlStates.Default:
							case ControlStates.Focus:
								MyState = XPCheckBoxStates.CheckedNormal;
								break;
							case ControlStates.Disabled:
								MyState = XPCheckBoxStates.CheckedDisabled;
								break;
							case ControlStates.Hover:
								MyState = XPCheckBoxStates.CheckedHot;
								break;
							case ControlStates.Pressed:
								MyState = XPCheckBoxStates.CheckedPressed;
								break;
						}
						break;
					case CheckState.Indeterminate:
						switch(MyControlState)
						{
							case ControlStates.Default:
							case ControlStates.Focus:
								MyState = XPCheckBoxStates.MixedNormal;
								break;
							case ControlStates.Disabled:
								MyState = XPCheckBoxStates.MixedDisabled;
								break;
							case ControlStates.Hover:
								MyState = XPCheckBoxStates.MixedHot;
								break;
							case ControlStates.Pressed:
								MyState = XPCheckBoxStates.MixedPressed;
								break;
						}
						break;
					case CheckState.Unchecked:
						switch(MyControlState)
						{
							case ControlStates.Default:
							case ControlStates.Focus:
								MyState = XPCheckBoxStates.UncheckedNormal;
								break;
							case ControlStates.Disabled:
								MyState = XPCheckBoxStates.UncheckedDisabled;
								break;
							case ControlStates.Hover:
								MyState = XPCheckBoxStates.UncheckedHot;
								break;
							case ControlStates.Pressed:
								MyState = XPCheckBoxStates.UncheckedPressed;
								break;
						}
						break;
				}

				XPCheckBoxAppearance MyButton = new XPCheckBoxAppearance(MyRectangle);
				MyButton.State = MyState;
				MyButton.DrawBackground(MyGraphics);
			}
			else
			{
				// Unthemed drawing builds ControlPaint ButtonState flags. Checked gives Checked,
				// adding Pushed while pressed. Pressing while Unchecked gives Inactive.
				// Indeterminate uses Checked, with Inactive added while pressed.
				ButtonState MyState = ButtonState.Normal;
				switch (PCheckState)
				{
					case CheckState.Unchecked:
						if (MyControlState == ControlStates.Pressed)
							MyState = MyState | ButtonState.Inactive;
						break;
					case CheckState.Checked:
						MyState = ButtonState.Checked;
						if (MyControlState == ControlStates.Pressed)
							MyState = MyState | ButtonState.Pushed;
						break;
					case CheckState.Indeterminate:
						if (MyControlState == ControlStates.Pressed)
							MyState = MyState | ButtonState.Inactive | ButtonState.Checked;
						else
							MyState = ButtonState.Checked;
						break;
				}

				// The indeterminate state uses the mixed glyph. A disabled control adds Inactive
				// so that the glyph draws grayed in either case.
				if (PCheckState == CheckState.Indeterminate)
				{
					if (MyControlState == ControlStates.Disabled)
						ControlPaint.DrawMixedCheckBox(MyGraphics, MyRectangle, MyState | ButtonState.Inactive);
					else
						ControlPaint.DrawMixedCheckBox(MyGraphics, MyRectangle, MyState);
				}
				else
				{
					if (MyControlState == ControlStates.Disabled)
						ControlPaint.DrawCheckBox(MyGraphics, MyRectangle, MyState | ButtonState.Inactive);
					else
						ControlPaint.DrawCheckBox(MyGraphics, MyRectangle, MyState);
				}
			}
		}

		private void DrawSystemStandardButton(Graphics MyGraphics, ControlStates MyRefControlState, Rectangle MyRectangle)
		{
			if (PEnableThemes == false || XPThemes.IsAppThemed() == false)
			{
				// The unthemed face is filled with the system control color and drawn as a classic
				// button, starting two pixels in from the left edge.
				Rectangle MyButtonRectangle = new Rectangle(MyRectangle.Left+2, MyRectangle.Top, MyRectangle.Width-2, MyRectangle.Height);

				MyGraphics.FillRectangle(SystemBrushes.Control, MyButtonRectangle);

				switch (MyRefControlState)
				{
					case ControlStates.Disabled:
						ControlPaint.DrawButton(MyGraphics, MyButtonRectangle, ButtonState.Checked);
						break;
					case ControlStates.Default:
					case ControlStates.Hover:
					case ControlStates.Focus:
						ControlPaint.DrawButton(MyGraphics, MyButtonRectangle, ButtonState.Normal);
						break;
					case ControlStates.Pressed:
						ControlPaint.DrawButton(MyGraphics, MyButtonRectangle, ButtonState.Pushed);
						break;
				}
			}
			else
			{
				XPButtonAppearance MyButton = new XPButtonAppearance(MyRectangle);
				XPButtonStates MyButtonState = XPButtonStates.Normal;

				switch (MyRefControlState)
				{
					case ControlStates.Disabled:
						MyButtonState = XPButtonStates.Disabled;
						break;
					case ControlStates.Focus:
						// Focus maps to the themed defaulted-button state, and Default keeps
						// Normal.
						MyButtonState = XPButtonStates.Defaulted;
						break;
					case ControlStates.Hover:
						MyButtonState = XPButtonStates.Hot;
						break;
					case ControlStates.Pressed:
						MyButtonState = XPButtonStates.Pressed;
						break;
				}

				MyButton.State = MyButtonState;
				MyButton.DrawBackground(MyGraphics);
			}

			// The text area is inset by 3 pixels on each side from the button rectangle, so the
			// text and the focus rectangle stay inside the button's bevel.
			Rectangle MyTextRectangle = MyRectangle;
			MyTextRectangle.Inflate(-3, -3);

			TextStyle MyTextStyle = (TextStyle)PTextStyle.Clone();
			ForegroundImageStyle MyForegroundImageStyle = (ForegroundImageStyle)PForegroundImageStyle.Clone();

			// Text and image styling follows the control's own interaction state, not the state
			// passed in for the button face. A Checked button in Hover therefore shows a pressed
			// face with hover-styled text.
			switch (MyControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Focus:
					PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
					break;
			}

			MyForegroundImageStyle.Paint(MyGraphics, MyTextRectangle, RightToLeft);
			MyTextStyle.Paint(MyGraphics, MyTextRectangle, RightToLeft);
			if (PDrawFocusRectangle && MySelected)
				ControlPaint.DrawFocusRectangle(MyGraphics, MyTextRectangle);

			MyTextStyle.Dispose();
			MyForegroundImageStyle.Dispose();
		}
	}
}
