/*
 * Implements a radio button that draws itself and keeps one visual state in MyControlState
 * (Default, Hover, Pressed, Focus or Disabled); the mouse, focus, enable and key handlers update
 * that state and request repaints. Painting starts in OnPaintBackground. The Button style draws a
 * push-button face. Other styles go through DrawControlDefault, which renders the background into
 * an off-screen bitmap and fills the border outline with it. That outline is kept in
 * MyGraphicsPath and reused by CheckPointInPath to hit-test the cursor, mouse clicks and Click.
 * Setting Checked to true unchecks AutoCheck siblings under the same parent and moves the tab stop
 * to this button, and Value maps Checked to CheckedValue or UncheckedValue for data binding.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;
namespace Draterio.Windows.Forms.EntryLib.v1 {
  /// <summary>
  /// Represents a styled radio button control.
  /// </summary>
  [
  Designer(typeof(ELRadioButtonDesigner)),
  ToolboxItem(true),
  ToolboxBitmap(typeof(ELRadioButton), "ELRadioButton.ico"),
  LicenseProvider(typeof(EntryLibLicenseProvider)),
  DefaultBindingProperty("Value")
  ]
  public class ELRadioButton : ELButtonBase {

    #region ' Events '
    /// <summary>
    /// Declared with new, so it hides the base class member of the same name. Only OnCheckedChanged
    /// in this class raises it, and it does so after the Checked setter has updated the flag and
    /// the sibling buttons.
    /// </summary>
    [
    Description("Occurs whenever the Checked property is changed.")
    ]
    public new event EventHandler CheckedChanged;
    #endregion

    #region ' Member Fields '

    #region ' Protected '

    /// <summary>
    /// The cursor shown only while the pointer is inside the hit region; outside it OnMouseMove
    /// puts MyOldCursor back.
    /// </summary>
    protected Cursor PCursor = Cursors.Default;
    /// <summary>
    /// Value returns one of these two objects depending on Checked. The Value setter compares only
    /// against PCheckedValue, using Equals.
    /// </summary>
    protected object PCheckedValue = true;
    protected object PUncheckedValue = false;

    protected bool PAutoCheck = true;
    protected ContentAlignment PCheckAlign = ContentAlignment.MiddleLeft;
    protected Size PCheckSize = Size.Empty;
    protected Point PCheckIndent = Point.Empty;
    protected bool PChecked = false;
    protected bool PDrawFocusRectangle = false;
    protected bool PEnableThemes = true;
    /// <summary>
    /// Selects both the drawing and the hit test. Button draws a push-button face and hit-tests the
    /// whole client rectangle; Standard and Office2003 hit-test the border path.
    /// </summary>
    protected CheckBoxVisualStyles PVisualStyle = CheckBoxVisualStyles.Office2003;

    #endregion

    #region ' Private '

    /// <summary>
    /// Border outline built during the last DrawControlDefault call and used as the hit region for
    /// Standard and Office2003. Before the first paint it is empty, so every hit test against it
    /// fails. Each paint replaces it and disposes the old path.
    /// </summary>
    private GraphicsPath MyGraphicsPath = new GraphicsPath();
    /// <summary>
    /// Off-screen buffer, one pixel larger than the control in each direction. The background is
    /// painted into it and it then serves as the texture that fills the border path.
    /// </summary>
    private Bitmap MyBitmap = new Bitmap(1, 1);
    /// <summary>
    /// Last pointer position in client coordinates, where (-1,-1) means the pointer is not over the
    /// control. OnMouseDown, OnMouseUp and OnClick hit-test this stored value rather than the
    /// coordinates in their event arguments.
    /// </summary>
    private Point MyCursorPosition = new Point(-1, -1);
    private ControlStates MyControlState = ControlStates.Default;
    /// <summary>
    /// Glyph size used when CheckSize is empty or has a zero width or height.
    /// </summary>
    private Size MyCheckSize = new Size(13, 13);
    /// <summary>
    /// Captured on mouse enter and restored whenever the pointer moves outside the hit region.
    /// </summary>
    private Cursor MyOldCursor = Cursors.Default;
    /// <summary>
    /// Internal so that sibling buttons can clear it. While it is true, a change of Checked calls
    /// AdjustTabStops(false), which clears this flag on every sibling ELRadioButton but not on this
    /// one.
    /// </summary>
    internal bool MyFirstFocus = true;
    /// <summary>
    /// True from OnGotFocus until OnLostFocus. It decides whether leaving the hit region falls back
    /// to Focus or to Default, and whether a focus rectangle is drawn.
    /// </summary>
    private bool MySelected = false;

    #endregion

    #endregion

    #region ' Constructors '
    /// <summary>
    /// StandardClick and StandardDoubleClick are switched off, so the base class does not raise
    /// Click on its own. OnMouseUp raises it instead, and OnClick drops any click made outside the
    /// hit region.
    /// </summary>
    public ELRadioButton() : base() {

      /************************************************************************/
      /* [EntryLib LicenseProvider BLOCK] Don't remove or change this Block ! */
      /************************************************************************/
      if (!Assembly.GetCallingAssembly().Equals(typeof(ELRadioButton).Assembly)) {
        EntryLibLicenseProvider.CheckLicense(typeof(ELRadioButton), this);
      }
      /************************************************************************/
      /* [EntryLib LicenseProvider BLOCK] Don't remove or change this Block ! */
      /************************************************************************/

      SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);

    }
    #endregion

    #region ' Properties '

    /// <summary>
    /// The getter returns the configured cursor, which is not necessarily the one shown now,
    /// because OnMouseMove swaps base.Cursor between PCursor and MyOldCursor.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
    ]
    new public Cursor Cursor {
      get {
        return PCursor;
      }
      set {
        PCursor = value;
        base.Cursor = value;
      }
    }



    /// <summary>
    /// Changing this neither changes Checked nor repaints; it only changes what Value reports and
    /// what Value accepts as checked.
    /// </summary>
    [
    Description("Indicates the value for Checked State."),
    Category("Behavior"),
    DefaultValue(true),
    Editor(typeof(ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))
    ]
    public object CheckedValue {
      get {
        return PCheckedValue;
      }
      set {
        PCheckedValue = value;
      }
    }


    [
    Description("Indicates the value for Unchecked State."),
    Category("Behavior"),
    DefaultValue(false),
    Editor(typeof(ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))
    ]
    public object UncheckedValue {
      get {
        return PUncheckedValue;
      }
      set {
        PUncheckedValue = value;
      }
    }

    /// <summary>
    /// When false, mouse release, arrow keys and PerformClick do not set Checked. Checking another
    /// button also leaves this one checked, and AdjustTabStops leaves its TabStop untouched.
    /// </summary>
    [
    Description("Causes the check box to automatically change state when clicked."),
    Category("Behavior"),
    DefaultValue(true)
    ]
    public bool AutoCheck {
      get {
        return PAutoCheck;
      }
      set {
        PAutoCheck = value;
        DoRefresh();
      }
    }


    /// <summary>
    /// DrawControlDefault passes this through RtlTranslateContent, so a Left alignment is laid out
    /// on the right when RightToLeft mirroring applies.
    /// </summary>
    [
    Description("Determines the location of the check box inside the control."),
    Category("Appearance"),
    DefaultValue(ContentAlignment.MiddleLeft)
    ]
    public ContentAlignment CheckAlign {
      get {
        return PCheckAlign;
      }
      set {
        PCheckAlign = value;
        DoRefresh();
      }
    }

    [
    Description("Determines the size of the check box inside the control to be drawn."),
    Category("Appearance")
    ]
    public Size CheckSize {
      get {
        return PCheckSize;
      }
      set {
        PCheckSize = value;
        DoRefresh();
      }
    }
    /// <summary>
    /// Designer serialization pair: Size.Empty counts as the default. Resetting to it brings back
    /// the built-in 13x13 glyph size.
    /// </summary>
    public bool ShouldSerializeCheckSize() {
      return !PCheckSize.Equals(Size.Empty);
    }
    public void ResetCheckSize() {
      this.CheckSize = Size.Empty;
    }


    [
    Description("Indicates whether the check box is checked or unchecked."),
    Category("Appearance"),
    DefaultValue(false),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public bool Checked {
      get {
        return PChecked;
      }
      set {
        // Assigning the current value returns at once, with no event, no sibling changes and no
        // repaint.
        if (value == PChecked) return;
        bool MyOldChecked = PChecked;
        PChecked = value;
        // AdjustTabStops(false) removes TabStop from AutoCheck siblings and clears their
        // MyFirstFocus, so later checks made on those siblings skip this call.
        if (MyFirstFocus) {
          AdjustTabStops(false);
        }
        // Siblings are cleared only when this button becomes checked, and only when they are
        // ELRadioButtons with AutoCheck set under the same Parent. Each sibling is set through the
        // component model's property descriptor, so the sibling's own setter runs and raises its
        // CheckedChanged. That setter does not recurse, because it sets false.
        if (PChecked) {
          Control MyControl = this.Parent;
          if (MyControl != null) {
            foreach (Control MyChildControl in MyControl.Controls) {
              if (MyChildControl is ELRadioButton && MyChildControl != this) {
                ELRadioButton MyRadioButton = (ELRadioButton)MyChildControl;
                if (MyRadioButton.AutoCheck && MyRadioButton.Checked) {
                  System.ComponentModel.PropertyDescriptor checkedButton = TypeDescriptor.GetProperties(this)["Checked"];
                  checkedButton.SetValue(MyRadioButton, false);
                }
              }
            }
          }
          // The checked button becomes the group's tab stop, so Tab navigation lands on the
          // selected choice.
          this.TabStop = true;
        }

        // CheckedChanged is raised only after the siblings have been unchecked, so handlers see
        // the group's final state.
        if (MyOldChecked != PChecked) {
          this.OnCheckedChanged(new System.EventArgs());
          DoRefresh();
        }


      }
    }


    /// <summary>
    /// Repaints at once only in the Focus state; in any other state the new setting appears at the
    /// next repaint.
    /// </summary>
    [
    Description("Indicates whether a FocusRectangle should be drawn when the control has focus."),
    Category("Appearance"),
    DefaultValue(false)
    ]
    public bool DrawFocusRectangle {
      get {
        return PDrawFocusRectangle;
      }
      set {
        PDrawFocusRectangle = value;
        if (MyControlState == ControlStates.Focus) {
          DoRefresh();
        }
      }
    }



    /// <summary>
    /// X moves the glyph away from its horizontal edge and Y away from its vertical edge. For
    /// centered axes the indent is subtracted twice before halving, as traced in
    /// DrawControlDefault.
    /// </summary>
    [
    Description("Indicates the indent values for the check box to be drawn."),
    Category("Appearance")
    ]
    public Point CheckIndent {
      get {
        return PCheckIndent;
      }
      set {
        PCheckIndent = value;
        DoRefresh();
      }
    }
    public bool ShouldSerializeCheckIndent() {
      return !PCheckIndent.Equals(Point.Empty);
    }
    public void ResetCheckIndent() {
      this.CheckIndent = Point.Empty;
    }


    /// <summary>
    /// When this is true and XPThemes.IsAppThemed() reports theming, the glyph and button face are
    /// drawn with the XP appearance classes; otherwise ControlPaint draws them.
    /// </summary>
    [
    Description("Causes the check box to be drawn themed on supported environments."),
    Category("Appearance"),
    DefaultValue(true)
    ]
    public bool EnableThemes {
      get {
        return PEnableThemes;
      }
      set {
        PEnableThemes = value;
        DoRefresh();
      }
    }


    /// <summary>
    /// Office2003 also paints the background with PaintOffice2003, unless the background paint type
    /// is Transparent, and has the border painted with the Office 2003 menu border color.
    /// </summary>
    [
    Description("Indicates the VisualStyle of the Control."),
    Category("Appearance"),
    DefaultValue(CheckBoxVisualStyles.Office2003)
    ]
    public CheckBoxVisualStyles VisualStyle {
      get {
        return PVisualStyle;
      }
      set {
        PVisualStyle = value;
        DoRefresh();
      }
    }

    /// <summary>
    /// Bindable view of Checked. For example, with CheckedValue "Y" and UncheckedValue "N", setting
    /// "Y" checks the button, while setting "N" or any other non-null value unchecks it.
    /// </summary>
    [
    Browsable(false),
    Description("Represents the value of the control."),
    DefaultValue(null),
    Bindable(true)
    ]
    public object Value {
      get {
        if (this.PChecked) {
          return PCheckedValue;
        } else {
          return PUncheckedValue;
        }
      }
      set {
        if (value == null) {
          this.PChecked = false;
          return;
        }
        if (value.Equals(PCheckedValue)) {
          this.Checked = true;
        } else {
          this.Checked = false;
        }
      }
    }
    #endregion

    #region ' Member Methods '

    #region ' Protected '
    #region ' Events '
    /// <summary>
    /// Called only from the Checked setter, after the flag and siblings are updated.
    /// </summary>
    protected virtual void OnCheckedChanged(System.EventArgs e) {
      if (CheckedChanged != null) {
        CheckedChanged(this, e);
      }
    }
    #endregion

    #region ' Dispose '
    /// <summary>
    /// The path is disposed and set to null, and CheckPointInPath tests for null, so hit tests in
    /// the Standard and Office2003 styles return false after disposal.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (MyGraphicsPath != null) {
          MyGraphicsPath.Dispose();
          MyGraphicsPath = null;
        }
        if (MyBitmap != null) {
          MyBitmap.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region ' Helper '
    #region ' Control Layout '

    /// <summary>
    /// Standard and Office2003 test against the border path from the last paint; every other style
    /// tests the full client rectangle. The stored (-1,-1) position never falls inside that
    /// rectangle, because Contains rejects negative coordinates.
    /// </summary>
    private bool CheckPointInPath(int MyX, int MyY) {
      if (PVisualStyle == CheckBoxVisualStyles.Standard || // Standard and
        PVisualStyle == CheckBoxVisualStyles.Office2003) { // Office2003
        if (MyGraphicsPath == null) {
          return false;
        }
        if (MyGraphicsPath.IsVisible(MyX, MyY)) {
          return true;
        } else {
          return false;
        }
      } else { // For Button Style or in the future other styles.
        Rectangle MyRectangle = new Rectangle(Point.Empty, this.Size);
        if (MyRectangle.Contains(MyX, MyY)) {
          return true;
        } else {
          return false;
        }
      }
    }


    #endregion
    #region ' Mouse Events '

    /// <summary>
    /// Remembers the cursor to restore later: the parent's cursor when the control has a parent,
    /// otherwise its own base cursor.
    /// </summary>
    protected override void OnMouseEnter(System.EventArgs e) {
      base.OnMouseEnter(e);
      if (Parent != null) {
        MyOldCursor = Parent.Cursor;
      } else {
        MyOldCursor = base.Cursor;
      }
    }


    /// <summary>
    /// The cursor is swapped first, then the position is stored for the click handlers, then the
    /// state is updated. Refresh runs only when the state actually changes, so ordinary pointer
    /// moves do not repaint.
    /// </summary>
    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
      base.OnMouseMove(e);

      if (CheckPointInPath(e.X, e.Y)) {
        base.Cursor = PCursor;
      } else {
        base.Cursor = MyOldCursor;
      }

      MyCursorPosition = new Point(e.X, e.Y);

      if (CheckPointInPath(e.X, e.Y)) {
        // Inside the region with no button held the state becomes Hover; with the left button held
        // it becomes Pressed.
        if (MyControlState != ControlStates.Hover && e.Button == MouseButtons.None) {
          MyControlState = ControlStates.Hover;
          Refresh();
        } else if (MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left) {
          MyControlState = ControlStates.Pressed;
          Refresh();
        }
      } else {
        // Dragging out with the left button still held shows Hover rather than Pressed. With no
        // button held, the state falls back to Focus when selected and to Default otherwise.
        // Trace: press inside gives Pressed, dragging out gives Hover, and releasing outside
        // leaves the button unchecked.
        if (MyControlState != ControlStates.Hover && e.Button == MouseButtons.Left) {
          MyControlState = ControlStates.Hover;
          Refresh();
        } else if (MySelected && MyControlState != ControlStates.Focus && e.Button == MouseButtons.None) {
          MyControlState = ControlStates.Focus;
          Refresh();
        } else if (!MySelected && MyControlState != ControlStates.Default && e.Button == MouseButtons.None) {
          MyControlState = ControlStates.Default;
          Refresh();
        }
      }
    }


    /// <summary>
    /// Clearing the stored position makes every later click hit test fail until the pointer moves
    /// again. Disabled is never overwritten here.
    /// </summary>
    protected override void OnMouseLeave(System.EventArgs e) {
      base.OnMouseLeave(e);

      MyCursorPosition = new Point(-1, -1);

      if (MySelected && MyControlState != ControlStates.Disabled) {
        MyControlState = ControlStates.Focus;
      } else if (MyControlState != ControlStates.Disabled) {
        MyControlState = ControlStates.Default;
      }
      Refresh();

    }


    #endregion
    #region ' Focus and Activation '

    /// <summary>
    /// Only Default turns into Focus; Hover and Pressed are kept so that a click-driven focus
    /// change does not lose the pressed look. AdjustTabStops(true) takes TabStop away from
    /// AutoCheck siblings but leaves their MyFirstFocus alone.
    /// </summary>
    protected override void OnGotFocus(System.EventArgs e) {
      base.OnGotFocus(e);

      MySelected = true;
      if (MyControlState == ControlStates.Default) {
        MyControlState = ControlStates.Focus;
      }

      Refresh();
      AdjustTabStops(true);
    }
    /// <summary>
    /// Drops to Default when the state is not Hover and the stored pointer is outside the region,
    /// or when the owning form is no longer the active form. Otherwise the current look, such as
    /// Hover, stays.
    /// </summary>
    protected override void OnLostFocus(System.EventArgs e) {
      base.OnLostFocus(e);

      Form MyForm = this.FindForm();

      if (MyControlState != ControlStates.Hover &&
        !CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)) {
        MyControlState = ControlStates.Default;
      } else if (MyForm != null && MyForm != Form.ActiveForm) {
        MyControlState = ControlStates.Default;
      }

      MySelected = false;
      Refresh();

    }


    #endregion
    #region " Click Event "
    /// <summary>
    /// Hit-tests the position stored by OnMouseMove. Pressed is set before Select, and OnGotFocus
    /// changes only Default, so the pressed look survives taking focus.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
      if (e.Button == MouseButtons.Left && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)) {
        MyControlState = ControlStates.Pressed;
        Refresh();
        this.Select();
      }
      base.OnMouseDown(e);
    }




    /// <summary>
    /// Every left release calls OnClick, which filters by position. Click handlers therefore run
    /// before Checked is set and see the old value. After a release inside the region the state
    /// stays Pressed until the next OnMouseMove with no button switches it to Hover.
    /// </summary>
    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) {
      if (e.Button == MouseButtons.Left)
        this.OnClick(System.EventArgs.Empty);
      if (e.Button == MouseButtons.Left && !CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) && MyControlState != ControlStates.Disabled) {
        MyControlState = ControlStates.Hover;
        Refresh();
      } else if (e.Button == MouseButtons.Left && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) && PAutoCheck) {
        if (PChecked == false) {
          this.Checked = true;
        }
      }
      base.OnMouseUp(e);
    }


    /// <summary>
    /// Filters only clicks routed through this override. PerformClick calls base.OnClick directly,
    /// so keyboard and mnemonic clicks are not hit-tested.
    /// </summary>
    protected override void OnClick(System.EventArgs e) {
      if (!CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)) return;
      base.OnClick(e);
    }
    #endregion
    #region ' Painting '

    /// <summary>
    /// In the Button style a checked button is drawn Pressed whatever its hover or focus state, so
    /// the selected choice stays sunk. All other styles draw through DrawControlDefault with the
    /// current state.
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent) {
      base.OnPaintBackground(pevent);
      if (this.PVisualStyle == CheckBoxVisualStyles.Button) {
        if (this.PChecked == true) {
          DrawSystemStandardButton(pevent.Graphics, ControlStates.Pressed, new Rectangle(0, 0, this.Width, this.Height));
        } else {
          DrawSystemStandardButton(pevent.Graphics, this.MyControlState, new Rectangle(0, 0, this.Width, this.Height));
        }
      } else {
        DrawControlDefault(pevent.Graphics, this.MyControlState);
      }
    }
    #endregion
    #region " Other Events and Overides"
    /// <summary>
    /// The background image's cached bitmap is rebuilt before the base handler runs, which
    /// invalidates the control, so the repaint uses the new system colors.
    /// </summary>
    protected override void OnSystemColorsChanged(System.EventArgs e) {
      base.PBackgroundImageStyle.RefreshBitmap();
      base.OnSystemColorsChanged(e);
    }
    /// <summary>
    /// On re-enable a selected button reads the real pointer position: Hover if its form is active
    /// and the pointer is inside the region, otherwise Focus with the stored position cleared. A
    /// button that is not selected returns to Default even when the pointer is over it, until the
    /// next mouse move.
    /// </summary>
    protected override void OnEnabledChanged(System.EventArgs e) {
      base.OnEnabledChanged(e);

      if (!this.Enabled && this.MyControlState != ControlStates.Disabled) {
        this.MyControlState = ControlStates.Disabled;
        DoRefresh();
      } else if (this.Enabled && this.MyControlState == ControlStates.Disabled) {
        if (this.MySelected) {
          this.MyCursorPosition = this.PointToClient(Cursor.Position);
          this.FindForm();
          bool MyControlInFocus = Form.ActiveForm == this.FindForm();
          if (MyControlInFocus && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)) {
            MyControlState = ControlStates.Hover;
          } else {
            this.MyCursorPosition = new Point(-1, -1);
            MyControlState = ControlStates.Focus;
          }
        } else {
          MyControlState = ControlStates.Default;
        }
        DoRefresh();
      }
    }
    #endregion

    /// <summary>
    /// Walks every ELRadioButton under the same parent except this one, and removes TabStop from
    /// the AutoCheck ones so the group acts as a single tab stop. With Tabbed false it also clears
    /// their MyFirstFocus. This control's own TabStop is not changed here.
    /// </summary>
    private void AdjustTabStops(bool Tabbed) {
      Control MyControl = this.Parent;
      if (MyControl != null) {
        foreach (Control MyChildControl in MyControl.Controls) {
          if (MyChildControl is ELRadioButton && MyChildControl != this) {
            if (!Tabbed) {
              ((ELRadioButton)MyChildControl).MyFirstFocus = false;
            }
            if (((ELRadioButton)MyChildControl).AutoCheck) {
              ((ELRadioButton)MyChildControl).TabStop = false;
            }
          }
        }
      }
    }
    #region " Keys "
    /// <summary>
    /// Space shows the pressed look while it is held down; OnKeyUp performs the actual click.
    /// </summary>
    protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e) {
      if (e.KeyCode == Keys.Space) {
        this.MyControlState = ControlStates.Pressed;
        Refresh();
        e.Handled = true;
      }
      base.OnKeyDown(e);
    }

    /// <summary>
    /// A carriage return (Enter) clicks the button and, with AutoCheck, checks it.
    /// </summary>
    protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e) {
      if (e.KeyChar.Equals('\r')) {
        this.PerformClick();
        e.Handled = true;
      }
      base.OnKeyPress(e);
    }

    protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e) {
      // Space always acts on release; arrow keys act only with AutoCheck. Afterwards the state is
      // recomputed from the real pointer position: Hover when the form is active and the pointer
      // is inside the region, otherwise Focus with the stored position cleared. Disabled is kept
      // in both cases.
      if (e.KeyCode == Keys.Space || ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) && PAutoCheck)) {
        this.PerformClick();
        if (PAutoCheck) {
          TabStop = true;
        }
        this.MyCursorPosition = this.PointToClient(Cursor.Position);
        this.FindForm();
        bool MyControlInFocus = Form.ActiveForm == this.FindForm();

        if (MyControlInFocus && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)) {
          if (MyControlState != ControlStates.Disabled) {
            MyControlState = ControlStates.Hover;
          }
        } else {
          this.MyCursorPosition = new Point(-1, -1);
          if (MyControlState != ControlStates.Disabled) {
            MyControlState = ControlStates.Focus;
          }
        }
        DoRefresh();
        e.Handled = true;

      }
      base.OnKeyUp(e);
    }


    /// <summary>
    /// Does nothing while disabled. Unlike a mouse release, it sets Checked before raising Click,
    /// so handlers see the new value.
    /// </summary>
    public void PerformClick() {
      if (this.Enabled) {
        if (PAutoCheck) {
          Checked = true;
        }
        base.OnClick(new System.EventArgs());
      }
    }

    #endregion
    #region " Mnemonic '"
    /// <summary>
    /// Fires only when the text style shows hotkey prefixes and charCode matches the mnemonic in
    /// Text; returning true consumes the key.
    /// </summary>
    protected override bool ProcessMnemonic(char charCode) {
      if (PTextStyle.ShowHotkeyPrefix && IsMnemonic(charCode, this.Text)) {
        this.PerformClick();
        return true;
      }
      return base.ProcessMnemonic(charCode);
    }
    #endregion

    #endregion

    #region " Drawing Methods "


    /// <summary>
    /// The base styles are cloned so that state overrides never alter the stored styles; the
    /// Default state applies no overrides. The background is rendered into MyBitmap and then used
    /// to fill the border path. The glyph, border, foreground image, text and focus rectangle are
    /// drawn straight onto the target Graphics.
    /// </summary>
    private void DrawControlDefault(Graphics MyRefGraphics, ControlStates MyRefControlState) {
      PaintStyle MyPaintStyle = (PaintStyle)PBackgroundStyle.Clone();
      Common.BorderStyle MyBorderStyle = (Common.BorderStyle)PBorderStyle.Clone();
      TextStyle MyTextStyle = (TextStyle)PTextStyle.Clone();
      BackgroundImageStyle MyBackgroundImageStyle = (BackgroundImageStyle)PBackgroundImageStyle.Clone();
      ForegroundImageStyle MyForegroundImageStyle = (ForegroundImageStyle)PForegroundImageStyle.Clone();

      switch (MyRefControlState) {
        case ControlStates.Disabled:
          PStateStyles.DisabledStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
          PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorderStyle);
          PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
          PStateStyles.DisabledStyle.UpdatePaintStyle(MyPaintStyle);
          PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
          break;
        case ControlStates.Focus:
          PStateStyles.FocusStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
          PStateStyles.FocusStyle.UpdateBorderStyle(MyBorderStyle);
          PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
          PStateStyles.FocusStyle.UpdatePaintStyle(MyPaintStyle);
          PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Hover:
          PStateStyles.HoverStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
          PStateStyles.HoverStyle.UpdateBorderStyle(MyBorderStyle);
          PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
          PStateStyles.HoverStyle.UpdatePaintStyle(MyPaintStyle);
          PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Pressed:
          PStateStyles.PressedStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
          PStateStyles.PressedStyle.UpdateBorderStyle(MyBorderStyle);
          PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
          PStateStyles.PressedStyle.UpdatePaintStyle(MyPaintStyle);
          PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Default:
          break;
      }
      MyGraphicsPath.Reset();
      bool MyRefresh = false;
      // The bitmap is recreated only when the control size changes. A reused bitmap is cleared to
      // Transparent so the previous frame does not show through; a freshly created one skips the
      // clear.
      if (MyBitmap.Size.Width != this.Width + 1 || MyBitmap.Size.Height != this.Height + 1) {
        MyBitmap.Dispose();
        MyBitmap = new Bitmap(this.Width + 1, this.Height + 1);
        MyRefresh = true;
      }
      Graphics MyGraphics = Graphics.FromImage(MyBitmap);
      if (!MyRefresh) {
        MyGraphics.Clear(Color.Transparent);
      }
      Rectangle MyViewRectangle = new Rectangle(0, 0, this.Width, this.Height);
      Rectangle MyInnerRectangle = MyBorderStyle.GetInnerRectangle(MyViewRectangle);
      Rectangle MyContentRectangle = Rectangle.Empty;
      Size MyTempSize = Size.Empty;
      Rectangle MyCheckRectangle = Rectangle.Empty;
      if (PCheckSize == Size.Empty || PCheckSize.Height == 0 || PCheckSize.Width == 0) {
        MyTempSize = MyCheckSize;
      } else {
        MyTempSize = PCheckSize;
      }
      // Example for MiddleLeft with inner rectangle (2,2,96,20), a 13x13 glyph and no indent: the
      // glyph goes at x=2, y=(20-13)/2+2=5 with integer division, and the content starts at x=15
      // with width 83. MiddleLeft does not use CheckIndent.Y.
      switch (RtlTranslateContent(PCheckAlign)) {
        case ContentAlignment.BottomLeft:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, MyInnerRectangle.Bottom - MyTempSize.Height - PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left + MyTempSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
          break;
        case ContentAlignment.MiddleLeft:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, (MyInnerRectangle.Height - MyTempSize.Height) / 2 + MyInnerRectangle.Top, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left + MyTempSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
          break;
        case ContentAlignment.TopLeft:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Left + PCheckIndent.X, MyInnerRectangle.Top + PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left + MyTempSize.Width + PCheckIndent.X, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width, MyInnerRectangle.Height);
          break;
        case ContentAlignment.BottomRight:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Bottom - MyTempSize.Height - PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
          break;
        case ContentAlignment.MiddleRight:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyTempSize.Width - PCheckIndent.X, (MyInnerRectangle.Height - MyTempSize.Height - (PCheckIndent.Y * 2)) / 2 + MyInnerRectangle.Top, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
          break;
        case ContentAlignment.TopRight:
          MyCheckRectangle = new Rectangle(MyInnerRectangle.Right - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Top + PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyTempSize.Width - PCheckIndent.X, MyInnerRectangle.Height);
          break;
        case ContentAlignment.BottomCenter:
          // Centered example: with inner width 100 at left 0, a 13-pixel glyph and indent X 4,
          // x=(100-13-8)/2=39. For every center alignment the content rectangle is the whole inner
          // rectangle, so text can overlap the glyph.
          MyCheckRectangle = new Rectangle((MyInnerRectangle.Width - MyTempSize.Width - (PCheckIndent.X * 2)) / 2 + MyInnerRectangle.Left, MyInnerRectangle.Bottom - MyTempSize.Height - PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = MyInnerRectangle;
          break;
        case ContentAlignment.MiddleCenter:
          MyCheckRectangle = new Rectangle((MyInnerRectangle.Width - MyTempSize.Width - (PCheckIndent.X * 2)) / 2 + MyInnerRectangle.Left, (MyInnerRectangle.Height - MyTempSize.Height - (PCheckIndent.Y * 2)) / 2 + MyInnerRectangle.Top, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = MyInnerRectangle;
          break;
        case ContentAlignment.TopCenter:
          MyCheckRectangle = new Rectangle((MyInnerRectangle.Width - MyTempSize.Width - (PCheckIndent.X * 2)) / 2 + MyInnerRectangle.Left, MyInnerRectangle.Top + PCheckIndent.Y, MyTempSize.Width, MyTempSize.Height);
          MyContentRectangle = MyInnerRectangle;
          break;
      }
      // The new outline is created before the old one is disposed, so MyGraphicsPath always refers
      // to a live path for hit testing.
      GraphicsPath MyOldGraphicsPath = MyGraphicsPath;
      MyGraphicsPath = MyBorderStyle.GetGraphicsPath(MyViewRectangle);
      if (MyOldGraphicsPath != null) {
        MyOldGraphicsPath.Dispose();
      }
      if (PVisualStyle == CheckBoxVisualStyles.Office2003 && PBackgroundStyle.PaintType != PaintTypes.Transparent) {
        MyPaintStyle.PaintOffice2003(MyGraphics, MyViewRectangle, POffice2003Scheme, this.MyControlState);
      } else {
        MyPaintStyle.Paint(MyGraphics, MyViewRectangle);
      }
      MyBackgroundImageStyle.Paint(MyGraphics, MyContentRectangle, base.RightToLeft, MyContentRectangle);



      // The texture brush maps the bitmap onto the target, so filling the border path clips the
      // background to the border shape. The same brush is handed to the border painter.
      TextureBrush MyBrush = new TextureBrush(MyBitmap);
      MyRefGraphics.FillPath(MyBrush, MyGraphicsPath);

      DrawStandardRadioButton(MyRefGraphics, MyCheckRectangle);

      MyBorderStyle.Paint(MyRefGraphics, MyViewRectangle, MyBrush, this.PVisualStyle == CheckBoxVisualStyles.Office2003, Office2003BorderColors.MenuBorder);


      MyForegroundImageStyle.Paint(MyRefGraphics, MyContentRectangle, base.RightToLeft);
      MyTextStyle.Paint(MyRefGraphics, MyContentRectangle, base.RightToLeft);

      if (this.PDrawFocusRectangle && this.MySelected) {
        ControlPaint.DrawFocusRectangle(MyRefGraphics, MyContentRectangle);
      }

      // The Graphics and brush are created and disposed on every paint, while the bitmap is kept
      // for the next one.
      MyGraphics.Dispose();
      MyBrush.Dispose();

    }

    /// <summary>
    /// Maps the visual state and Checked to a themed radio state, where Default and Focus share the
    /// Normal look. Without themes, ControlPaint receives Checked, Pushed when the state is
    /// Pressed, and Inactive when it is Disabled.
    /// </summary>
    private void DrawStandardRadioButton(Graphics MyGraphics, Rectangle MyRectangle) {
      XPRadioButtonStates MyState;

      if (PEnableThemes && XPThemes.IsAppThemed()) {
        MyState = XPRadioButtonStates.UncheckedNormal;
        switch (MyControlState) {
          case ControlStates.Default:
          case ControlStates.Focus:
            if (PChecked) {
              MyState = XPRadioButtonStates.CheckedNormal;
            } else {
              MyState = XPRadioButtonStates.UncheckedNormal;
            }
            break;
          case ControlStates.Disabled:
            if (PChecked) {
              MyState = XPRadioButtonStates.CheckedDisabled;
            } else {
              MyState = XPRadioButtonStates.UncheckedDisabled;
            }
            break;
          case ControlStates.Hover:
            if (PChecked) {
              MyState = XPRadioButtonStates.CheckedHot;
            } else {
              MyState = XPRadioButtonStates.UncheckedHot;
            }
            break;
          case ControlStates.Pressed:
            if (PChecked) {
              MyState = XPRadioButtonStates.CheckedPressed;
            } else {
              MyState = XPRadioButtonStates.UncheckedPressed;
            }
            break;
        }
        XPRadioButtonAppearance MyXPRadioButtonAppearance = new XPRadioButtonAppearance(MyRectangle);
        MyXPRadioButtonAppearance.State = MyState;
        MyXPRadioButtonAppearance.DrawBackground(MyGraphics);
      } else {
        ButtonState MyButtonState = ButtonState.Normal;
        if (PChecked) {
          MyButtonState = ButtonState.Checked;
        }
        if (MyControlState == ControlStates.Pressed) {
          MyButtonState |= ButtonState.Pushed;
        }
        if (MyControlState == ControlStates.Disabled) {
          ControlPaint.DrawRadioButton(MyGraphics, MyRectangle, MyButtonState | ButtonState.Inactive);
        } else {
          ControlPaint.DrawRadioButton(MyGraphics, MyRectangle, MyButtonState);
        }
      }

    }


    /// <summary>
    /// The face uses the state passed in, where a themed Focus is drawn as Defaulted. The text and
    /// foreground image follow the MyControlState field, so a checked button whose face is drawn
    /// Pressed still shows the text style of its actual state.
    /// </summary>
    private void DrawSystemStandardButton(Graphics MyGraphics, ControlStates MyRefControlState, Rectangle MyRectangle) {
      XPButtonAppearance MyXPButtonAppearance;
      XPButtonStates MyState;
      if (PEnableThemes && XPThemes.IsAppThemed()) {
        MyXPButtonAppearance = new XPButtonAppearance(MyRectangle);
        MyState = XPButtonStates.Normal;
        switch (MyRefControlState) {
          case ControlStates.Disabled:
            MyState = XPButtonStates.Disabled;
            break;
          case ControlStates.Focus:
            MyState = XPButtonStates.Defaulted;
            break;
          case ControlStates.Hover:
            MyState = XPButtonStates.Hot;
            break;
          case ControlStates.Pressed:
            MyState = XPButtonStates.Pressed;
            break;
        }
        MyXPButtonAppearance.State = MyState;
        MyXPButtonAppearance.DrawBackground(MyGraphics);

      } else {
        // Without themes the face is drawn 2 pixels in from the left; for example, (0,0,80,24)
        // becomes (2,0,78,24). A disabled face is drawn with ButtonState.Checked.
        Rectangle MyDesignRectangle = new Rectangle(MyRectangle.Left + 2, MyRectangle.Top, MyRectangle.Width - 2, MyRectangle.Height);
        MyGraphics.FillRectangle(SystemBrushes.Control, MyDesignRectangle);
        switch (MyRefControlState) {
          case ControlStates.Disabled:
            ControlPaint.DrawButton(MyGraphics, MyDesignRectangle, ButtonState.Checked);
            break;
          case ControlStates.Default:
          case ControlStates.Hover:
          case ControlStates.Focus:
            ControlPaint.DrawButton(MyGraphics, MyDesignRectangle, ButtonState.Normal);
            break;
          case ControlStates.Pressed:
            ControlPaint.DrawButton(MyGraphics, MyDesignRectangle, ButtonState.Pushed);
            break;
        }
      }


      Rectangle MyContentRectangle = MyRectangle;
      // Content is inset 3 pixels on every side, so (0,0,80,24) becomes (3,3,74,18); text, image
      // and focus rectangle all use this area.
      MyContentRectangle.Inflate(-3, -3);

      // ForeImageStyle and Content     
      TextStyle MyTextStyle = (TextStyle)PTextStyle.Clone();
      ForegroundImageStyle MyForeGroundImageStyle = (ForegroundImageStyle)PForegroundImageStyle.Clone();
      switch (MyControlState) {
        case ControlStates.Disabled:
          PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForeGroundImageStyle);
          PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Focus:
          PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForeGroundImageStyle);
          PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Hover:
          PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForeGroundImageStyle);
          PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Pressed:
          PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForeGroundImageStyle);
          PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
          break;
        case ControlStates.Default:
          break;
      }
      MyForeGroundImageStyle.Paint(MyGraphics, MyContentRectangle, base.RightToLeft);
      MyTextStyle.Paint(MyGraphics, MyContentRectangle, base.RightToLeft);

      if (PDrawFocusRectangle && MySelected) {
        ControlPaint.DrawFocusRectangle(MyGraphics, MyContentRectangle);
      }
    }


    #endregion

    #endregion

    #endregion

  }
}
