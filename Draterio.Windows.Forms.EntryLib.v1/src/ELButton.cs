/*
 * A custom-painted button control that can act as a form's accept or cancel button and can carry
 * an attached drop-down menu. Mouse, keyboard, focus and enabled-change handlers update one visual
 * state field and then repaint. OnPaintBackground reads that state and hands it to the drawing
 * routine for the chosen visual style. The Standard and Office2003 styles rebuild a GraphicsPath
 * on every paint, and CheckPointInPath uses that path for hit testing, so hit tests follow the
 * most recently painted shape. The two drop-down button styles reserve a strip 17 pixels wide that
 * raises DropDownClick and shows the attached ContextMenuStrip, and the strip's Closed event hands
 * control back to the normal state logic.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// The class attributes register the designer, the toolbox image and the license provider.
    /// DefaultBindingProperty makes Text the property that simple data binding targets unless
    /// another one is named.
    /// </summary>
    [ToolboxItem(true)]
    [Designer(typeof(ELButtonDesigner))]
    [ToolboxBitmap(typeof(ELButton), "ELButton.ico")]
    [LicenseProvider(typeof(EntryLibLicenseProvider))]
    [DefaultBindingProperty("Text")]
    public class ELButton : ELButtonBase, IButtonControl
    {
        #region Constructor

        /// <summary>
        /// The constructor runs the license check and sets content alignment defaults, then
        /// switches off the base control's own click handling.
        /// </summary>
        public ELButton()
            : base()
        {
            // The license check runs only when the assembly calling the constructor is a different
            // one from the assembly that defines ELButton. Instances created from inside this
            // library skip the check.
            if (System.Reflection.Assembly.GetCallingAssembly() != typeof(Draterio.Windows.Forms.EntryLib.v1.ELButton).Assembly)
                EntryLibLicenseProvider.CheckLicense(typeof(Draterio.Windows.Forms.EntryLib.v1.ELButton), this);

            // Text is centred, and the foreground image sits at the left. Both values can later be
            // overridden through the style objects.
            this.PTextStyle.TextAlign = ContentAlignment.MiddleCenter;
            this.PForegroundImageStyle.ImageAlign = ContentAlignment.MiddleLeft;
            // With StandardClick and StandardDoubleClick switched off, the base Control no longer
            // raises Click on mouse-up by itself. OnMouseUp calls OnClick explicitly instead, so
            // that the hit test and drop-down logic in OnClick decide whether a release counts as
            // a click.
            this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// This is the width in pixels of the drop-down strip. OnClick and OnPaintBackground use it
        /// to decide which half of a split button the pointer is on, and it is also the width of
        /// every rectangle passed to DrawDropDownArrow.
        /// </summary>
        private const int MyDropDownWidth = 17;

        /// <summary>
        /// Holds the button outline produced by the last DrawStandardButton call. CheckPointInPath
        /// tests points against it in the Standard and Office2003 styles. Until the first paint the
        /// path is empty, and Dispose sets it to null; CheckPointInPath returns false when it is
        /// null.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath MyGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        /// <summary>
        /// MyHoverBitmap and MyPressedBitmap are off-screen images used only when a pressed
        /// DropDownButton is painted in the Standard or Office2003 style. They start at 1x1, so the
        /// size check in OnPaintBackground always has a bitmap to compare and reallocates both
        /// images on the first such paint.
        /// </summary>
        private Bitmap MyHoverBitmap = new Bitmap(1, 1);
        private Bitmap MyPressedBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Holds the last pointer position in client coordinates, as recorded by OnMouseMove.
        /// OnClick and OnMouseDown read this field rather than the event arguments. The value (-1,
        /// -1) marks the pointer as away from the control, and it lies outside the client
        /// rectangle.
        /// </summary>
        private Point MyCursorPosition = new Point(-1, -1);
        /// <summary>
        /// The cursor to show while the pointer is over the control but outside the hit area. It is
        /// captured in OnMouseEnter and restored by OnMouseMove.
        /// </summary>
        private Cursor MyOldCursor = Cursors.Default;

        /// <summary>
        /// The single visual state that every paint routine reads. The input handlers are the only
        /// code that changes it.
        /// </summary>
        private ControlStates MyControlState = ControlStates.Default;
        /// <summary>
        /// True while the button has focus or has been told that it is the form's default. It
        /// decides whether the state falls back to Focus or to Default when hover ends, and whether
        /// a focus rectangle is drawn.
        /// </summary>
        private bool MySelected = false;
        /// <summary>
        /// True while the attached menu is showing. OnMouseMove and OnMouseLeave leave the state
        /// alone while it is set, and PDropDownContextMenuStrip_Closed clears it.
        /// </summary>
        private bool MyDropDownActive = false;

        #endregion

        #region Protected Members

        /// <summary>
        /// Decides whether a drop-down strip is reserved and how clicks on it are treated:
        /// Standard, DropDown (the whole button opens the menu) or DropDownButton (split into a
        /// main part and a strip).
        /// </summary>
        protected ButtonStyles PButtonStyle = ButtonStyles.Standard;
        /// <summary>
        /// Selects the paint routine and the hit-test mode. Standard and Office2003 use the path;
        /// the other styles use the plain client rectangle.
        /// </summary>
        protected ButtonVisualStyles PVisualStyle = ButtonVisualStyles.Office2003;
        /// <summary>
        /// Assign this through DropDownContextMenuStrip so that the Closed handler is attached and
        /// detached along with it.
        /// </summary>
        protected ContextMenuStrip PDropDownContextMenuStrip;
        
        protected DialogResult PDialogResult = DialogResult.None;
        
        protected Color PDropDownArrowColor = SystemColors.ControlText;
        protected bool PDrawFocusRectangle = false;
        protected bool PEnableThemes = true;

        /// <summary>
        /// The cursor shown over the hit area. OnMouseMove swaps base.Cursor between this value and
        /// MyOldCursor.
        /// </summary>
        protected Cursor PCursor = Cursors.Default;
      
        #endregion 

        #region Public Properties and Events and Methods

        /// <summary>
        /// The getter always reports Transparent. The setter stores the colour as the background
        /// paint style's SolidColor and keeps the base control transparent, so the colour reaches
        /// the screen only through the custom painting.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new System.Drawing.Color BackColor
        {
            get
            {
                return Color.Transparent;
            }
            set
            {
                this.PBackgroundStyle.SolidColor = value;
                base.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Forwards to the background image style, which DrawStandardButton paints inside the
        /// content rectangle. The property is hidden from the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Image BackgroundImage
        {
            get
            {
                return this.PBackgroundImageStyle.Image;
            }
            set
            {
                this.PBackgroundImageStyle.Image = value;
            }
        }

        /// <summary>
        /// Forwards to the text style, so the font used for painting is the one TextStyle holds,
        /// not the base control's font.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Font Font
        {
            get
            {
                return this.PTextStyle.Font;
            }
            set
            {
                this.PTextStyle.Font = value;
            }
        }

        /// <summary>
        /// Forwards to the text style. The state styles may still replace the colour when a
        /// non-default state is painted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Color ForeColor
        {
            get
            {
                return this.PTextStyle.ForeColor;
            }
            set
            {
                this.PTextStyle.ForeColor = value;
            }
        }

        /// <summary>
        /// The IButtonControl entry point. Enter, Space on release and mnemonics also call it. It
        /// calls base.OnClick directly, so it skips this class's hit test and drop-down logic:
        /// Click fires wherever the pointer is, and no menu opens. When a DialogResult is set, it
        /// is copied to the containing form first, and on a modal form that closes the form.
        /// </summary>
        public void PerformClick()
        {
            if (this.Enabled)
            {
                Form MyForm = this.FindForm();
                if (MyForm != null && PDialogResult != DialogResult.None)
                {
                    MyForm.DialogResult = this.PDialogResult;
                }
                base.OnClick(new EventArgs());
            };
        }

        /// <summary>
        /// The form calls this with true when the button becomes its default button and with false
        /// when it stops being the default. With true, the button is marked selected and only
        /// Default is raised to Focus. With false, every state except Hover is reset to Default, so
        /// a button under the pointer keeps its hover look.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            if(value)
            {
                this.MySelected = true;
                if(this.MyControlState == ControlStates.Default)
                {
                    this.MyControlState = ControlStates.Focus;
                    this.DoRefresh();
                }
            }
            else
            {
                this.MySelected = false;
                if(this.MyControlState != ControlStates.Hover)
                {
                    this.MyControlState = ControlStates.Default;
                    this.DoRefresh();
                }
            }
        }

        /// <summary>
        /// Copied to the containing form by PerformClick and by OnClick when the value is not None.
        /// </summary>
        [Description("The dialog result produced in a modal form by clicking the button")]
        [Category("Behavior")]
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult
        {
            get
            {
                return this.PDialogResult;
            }
            set
            {
                this.PDialogResult = value;
            }
        }

        /// <summary>
        /// The value is kept in PCursor as well as in the base control. OnMouseMove later sets
        /// base.Cursor to MyOldCursor while the pointer is outside the hit area, so the getter
        /// returns PCursor rather than the base value that may be swapped out at that moment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new Cursor Cursor
        {
            get
            {
                return this.PCursor;
            }
            set
            {
                this.PCursor = value;
                base.Cursor = value;
            }
        }

        /// <summary>
        /// The focus rectangle is drawn whenever MySelected is true, but the setter repaints only
        /// in the Focus state. In other states the change shows at the next repaint.
        /// </summary>
        [Description("Indicates whether a FocusRectangle should be drawn when the control has focus.")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool DrawFocusRectangle
        {
            get
            {
                return this.PDrawFocusRectangle;
            }
            set
            {
                this.PDrawFocusRectangle = value;
                if (this.MyControlState == ControlStates.Focus)
                    this.DoRefresh();
            }
        }

        /// <summary>
        /// Changing the visual style repaints the button and also switches CheckPointInPath between
        /// path-based and rectangle-based hit testing.
        /// </summary>
        [DefaultValue(ButtonVisualStyles.Office2003)]
        [Description("Indicates the Visual Style of the control.")]
        [Category("Appearance")]
        public ButtonVisualStyles VisualStyle
        {
            get
            {
                return this.PVisualStyle;
            }
            set
            {
                this.PVisualStyle = value;
                this.DoRefresh();
            }
        }

        /// <summary>
        /// Changing the style moves the content area. Non-Standard styles take 18 pixels from the
        /// content width for the arrow.
        /// </summary>
        [Description("Indicates the Style of the control.")]
        [DefaultValue(ButtonStyles.Standard)]
        [Category("Appearance")]
        public ButtonStyles ButtonStyle
        {
            get
            {
                return this.PButtonStyle;
            }
            set
            {
                this.PButtonStyle = value;
                this.DoRefresh();
            }
        }

        /// <summary>
        /// Detaching from the old menu before attaching to the new one means only the current
        /// menu's Closed event clears MyDropDownActive. Assigning the same strip again detaches its
        /// handler and then reattaches it, leaving a single subscription. With null, drop-down
        /// clicks still raise DropDownClick but nothing is shown.
        /// </summary>
        [DefaultValue(null)]
        [Description("Indicates the DropDown menu for the DropDown and DropDownButton styles of the control.")]
        [Category("Behavior")]
        public ContextMenuStrip DropDownContextMenuStrip
        {
            get
            {
                return this.PDropDownContextMenuStrip;
            }
            set
            {
                if (PDropDownContextMenuStrip != null)
                    PDropDownContextMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(PDropDownContextMenuStrip_Closed);
                this.PDropDownContextMenuStrip = value;
                if (PDropDownContextMenuStrip != null)
                    PDropDownContextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(PDropDownContextMenuStrip_Closed);
            }
        }

        /// <summary>
        /// The colour of the three-line arrow drawn by DrawDropDownArrow in every visual style.
        /// </summary>
        [Description("Indicates the Color of the DropDownArrow to be drawn.")]
        [Category("Appearance")]
        public Color DropDownArrowColor
        {
            get
            {
                return this.PDropDownArrowColor;
            }
            set
            {
                this.PDropDownArrowColor = value;
                this.DoRefresh();
            }
        }

        /// <summary>
        /// The designer writes the property out only when its value differs from
        /// SystemColors.ControlText. This method and ResetDropDownArrowColor together act as the
        /// default, because the property carries no DefaultValue attribute.
        /// </summary>
        public bool ShouldSerializeDropDownArrowColor()
        {
            return !this.PDropDownArrowColor.Equals(SystemColors.ControlText);
        }

        /// <summary>
        /// Goes through the property setter, so a reset also triggers a repaint.
        /// </summary>
        public void ResetDropDownArrowColor()
        {
            this.DropDownArrowColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Read only by the System and ToolBar paint routines, and themed drawing happens only when
        /// XPThemes.IsAppThemed also returns true. DrawStandardButton ignores this flag.
        /// </summary>
        [DefaultValue(true)]
        [Description("Causes the button to be drawn themed on supported environments.")]
        [Category("Appearance")]
        public bool EnableThemes
        {
            get
            {
                return this.PEnableThemes;
            }
            set
            {
                this.PEnableThemes = value;
                this.DoRefresh();
            }
        }

        #region Events

        /// <summary>
        /// Raised from OnClick, before any menu is shown, and only for the DropDownButton style
        /// when the click falls inside the drop-down strip. The DropDown style never raises it.
        /// </summary>
        [Description("Occurs whenever the DropDown part of the button is clicked.")]
        [Category("Action")]
        public event EventHandler DropDownClick;

        #endregion

        #endregion

        #region Helper Methods

        /// <summary>
        /// In the Standard and Office2003 styles a point counts when it lies inside the outline
        /// from the last paint, and a null path, which occurs after Dispose, counts as a miss.
        /// Other styles test against the client rectangle at the origin. For example, on a 75x23
        /// button (74, 22) is inside and (75, 0) is outside.
        /// </summary>
        private bool CheckPointInPath(int MyX, int MyY)
        {
            if (this.PVisualStyle == ButtonVisualStyles.Standard || this.PVisualStyle == ButtonVisualStyles.Office2003)
            {
                if (this.MyGraphicsPath == null)
                    return false;
                else if (this.MyGraphicsPath.IsVisible(MyX, MyY))
                    return true;
                else
                    return false;
            }
            else
            {
                Rectangle MyClientRectangle = new Rectangle(Point.Empty, this.Size);
                if (MyClientRectangle.Contains(MyX, MyY))
                    return true;
                else
                    return false;
            }
        }

        #endregion

        #region Events

        #region PDropDownContextMenuStrip_Closed

        /// <summary>
        /// Fires for whichever menu is currently attached. The handler acts only if this button
        /// opened the menu. It returns to Focus because the button kept focus while the menu was
        /// open, and Refresh repaints at once so that the pressed look does not linger.
        /// </summary>
        private void PDropDownContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (MyDropDownActive == true)
            {
                MyDropDownActive = false;
                MyControlState = ControlStates.Focus;
                Refresh();
            }
        }

        #endregion

        #region OnMouseEnter

        /// <summary>
        /// Remembers the cursor of the parent, or the control's own cursor when there is no parent.
        /// OnMouseMove restores this cursor while the pointer is inside the control's bounds but
        /// outside the hit area.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            if (this.Parent != null)
                MyOldCursor = this.Parent.Cursor;
            else
                MyOldCursor = base.Cursor;
        }

        #endregion

        #region OnMouseMove

        /// <summary>
        /// Every move updates the cursor, stores the position that OnClick and OnMouseDown rely on,
        /// and moves the state between Hover, Pressed, Focus and Default unless a menu is open.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Over rounded or shaped outlines, this shows PCursor only inside the painted shape.
            if (CheckPointInPath(e.X, e.Y))
                base.Cursor = PCursor;
            else
                base.Cursor = MyOldCursor;

            // Must be stored before the state logic below, because OnMouseDown runs later and
            // tests this stored position rather than its own event coordinates.
            MyCursorPosition = new Point(e.X, e.Y);
            
            // Inside the hit area with no menu open: a plain move sets Hover once, and the Hover
            // check stops repeated repaints. Moving with the left button held sets Pressed and
            // repaints on every move. A pressed DropDownButton is painted according to where the
            // pointer is, so the pressed half follows the pointer.
            if(CheckPointInPath(e.X, e.Y) == true && (MyDropDownActive == false))
            {
                if(MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
                {
                    MyControlState = ControlStates.Hover;
                    Refresh();
                }
                else if(e.Button == MouseButtons.Left)
                {
                    MyControlState = ControlStates.Pressed;
                    Refresh();
                }
            }
            else if(MyDropDownActive == false)
            {
                if(MyControlState != ControlStates.Hover && e.Button == MouseButtons.Left)
                {
                    MyControlState = ControlStates.Hover;
                    Refresh();
                }
                else if(MySelected && MyControlState != ControlStates.Focus && e.Button == System.Windows.Forms.MouseButtons.None)
                {
                    MyControlState = ControlStates.Focus;
                    Refresh();
                }
                else if(MySelected == false && MyControlState != ControlStates.Default && e.Button == System.Windows.Forms.MouseButtons.None)
                {
                    MyControlState = ControlStates.Default;
                    Refresh();
                }        
            }
        }

        #endregion

        #region OnMouseLeave

        /// <summary>
        /// Resetting the position to (-1, -1) means a later OnClick that is not triggered by the
        /// mouse sees the pointer as outside. Disabled is preserved. While a menu is open the state
        /// is not changed, but the control is still repainted.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MyCursorPosition = new Point(-1, -1);
            if (MySelected == true && MyDropDownActive == false && MyControlState != ControlStates.Disabled)
                MyControlState = ControlStates.Focus;
            else if (MyDropDownActive == false && MyControlState != ControlStates.Disabled)
                MyControlState = ControlStates.Default;
            Refresh();
        }

        #endregion

        #region OnGotFocus

        /// <summary>
        /// Only Default becomes Focus. Hover and Pressed are kept, so clicking into the button does
        /// not replace its pressed look with the focus look.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            MySelected = true;
            if(MyControlState == ControlStates.Default)
                MyControlState = ControlStates.Focus;
            Refresh();
        }

        #endregion

        #region OnLostFocus

        /// <summary>
        /// The state goes to Default when the button is not hovered and the last known pointer is
        /// outside. Otherwise it goes to Default when the containing form is no longer the active
        /// form. A hovered button on the active form keeps Hover.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Form MyForm = this.FindForm();

            if (MyControlState != ControlStates.Hover && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
            {
                MyControlState = ControlStates.Default;
                MySelected = false;
            }
            else if (MyForm != null && MyForm != Form.ActiveForm)
            {
                //Button gets fired when the whole form loses focus
                //but we need to make sure that inner controls are aware
                //of this so that they remove focus from themselves
                MyControlState = ControlStates.Default;
            }

            // MySelected is cleared on every path, so later mouse moves and leaves fall back to
            // Default rather than Focus.
            MySelected = false;
            Refresh();
        }

        #endregion

        #region OnMouseDown

        /// <summary>
        /// The hit test uses the position stored by the last OnMouseMove. Select moves focus here,
        /// and because the state is already Pressed, OnGotFocus leaves it unchanged.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left && CheckPointInPath(MyCursorPosition.X,  MyCursorPosition.Y))
            {
                MyControlState = ControlStates.Pressed;
                Refresh();
                this.Select();
            }
            base.OnMouseDown(e);
        }

        #endregion

        #region OnMouseUp

        /// <summary>
        /// Every left release calls OnClick, which applies its own hit test and drop-down checks
        /// and returns early when the pointer was outside. A release outside the hit area then
        /// leaves the button in Focus. A release inside leaves the state as it is until the next
        /// mouse move sets Hover.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.OnClick(EventArgs.Empty);
            
            if (e.Button == MouseButtons.Left && CheckPointInPath(e.X,  e.Y) == false)
            {
                if (this.MyControlState != ControlStates.Disabled)
                {
                    MyControlState = ControlStates.Focus;
                    Refresh();
                }
            }
            base.OnMouseUp(e);
        }

        #endregion



        #region Key Events

        /// <summary>
        /// Space shows the pressed look on key down; the click itself happens on key up.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Space)
            {
                MyControlState = ControlStates.Pressed;
                Refresh();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Enter clicks through PerformClick, so the pointer position plays no part.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                PerformClick();
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// After clicking, the position is re-read from the screen cursor. If the form is active
        /// and the pointer is inside the hit area, the button shows Hover; otherwise the stored
        /// position is reset and the state becomes Focus. Disabled is never overwritten.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                PerformClick();
                MyCursorPosition = this.PointToClient(Cursor.Position);
                Form MyForm = this.FindForm();
                bool MyFormIsActiveForm = false;
                if (Form.ActiveForm == MyForm)
                    MyFormIsActiveForm = true;

                if(MyFormIsActiveForm == true && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y))
                {
                    if (this.MyControlState != ControlStates.Disabled)
                        MyControlState = ControlStates.Hover;
                }
                else
                {
                    MyCursorPosition = new Point(-1, -1);
                    if (this.MyControlState != ControlStates.Disabled)
                        MyControlState = ControlStates.Focus;
                }

                DoRefresh();
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// The path is set to null after disposal so that CheckPointInPath treats later hit tests
        /// as misses. The bitmaps are disposed but the fields keep their references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(this.MyGraphicsPath != null)
                {
                    this.MyGraphicsPath.Dispose();
                    this.MyGraphicsPath = null;
                }
                if (this.MyHoverBitmap != null)
                    this.MyHoverBitmap.Dispose();
                if (this.MyPressedBitmap != null)
                    this.MyPressedBitmap.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region OnClick

        /// <summary>
        /// Decides between a drop-down click, a menu-opening click and a normal click, using the
        /// stored pointer position. A keyboard-driven OnClick therefore relies on wherever the
        /// pointer was last recorded.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            Rectangle MyClientRectangle = new Rectangle(0, 0, Width, Height);

            // In the Standard and Office2003 styles the strip is measured from the inner edge of
            // the border. For example, if the inner rectangle's Right is 98, a left-to-right click
            // with X >= 81 that is also inside the path counts as a drop-down click.
            if ((PVisualStyle == ButtonVisualStyles.Office2003 || PVisualStyle == ButtonVisualStyles.Standard))
                MyClientRectangle = PBorderStyle.GetInnerRectangle(MyClientRectangle);
            
            if (PButtonStyle == ButtonStyles.DropDownButton)
            {
                bool MyClickInDropDownArea = false;
                switch (PVisualStyle)
                {
                    // The Standard and Office2003 styles place the strip at the inner left edge
                    // for right-to-left layout and at the inner right edge otherwise, and both
                    // also require the point to be inside the painted path.
                    case ButtonVisualStyles.Standard :
                    case ButtonVisualStyles.Office2003:
                        if (this.RightToLeft == RightToLeft.Yes)
                        {
                            if (MyCursorPosition.X < (MyClientRectangle.Left + MyDropDownWidth) && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y))
                                MyClickInDropDownArea = true;
                        }
                        else
                        {
                            if (MyCursorPosition.X >= (MyClientRectangle.Right - MyDropDownWidth) && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y))
                                MyClickInDropDownArea = true;
                        }
                        break;
                    // The System style uses a fixed 19-pixel band at the left for right-to-left
                    // layout and the last 17 pixels of the full width otherwise, with no path
                    // test. For example, on a 100-pixel button X >= 83 counts.
                    case ButtonVisualStyles.System:
                        if (this.RightToLeft == RightToLeft.Yes)
                        {
                            if (MyCursorPosition.X < (19))
                                MyClickInDropDownArea = true;
                        }
                        else
                        {
                            if (MyCursorPosition.X >= (this.Width - MyDropDownWidth))
                                MyClickInDropDownArea = true;
                        }
                        break;
                    // The ToolBar style always places the strip at the right edge, whatever the
                    // RightToLeft setting.
                    case ButtonVisualStyles.ToolBar:
                        if (MyCursorPosition.X >= (this.Width - MyDropDownWidth))
                            MyClickInDropDownArea = true;
                        break;
                }

                // The menu opens below the button: anchored at its left corner for left-to-right
                // layout and at its right corner for right-to-left. The return skips the
                // DialogResult assignment and the Click event, so a drop-down click never counts
                // as a normal click.
                if (MyClickInDropDownArea == true)
                {
                    this.OnDropDownClick(e);
                    if (this.PDropDownContextMenuStrip != null)
                    {
                        MyDropDownActive = true;
                        if (this.RightToLeft == RightToLeft.Yes)
                            this.PDropDownContextMenuStrip.Show(this, new Point(this.Width, this.Height));
                        else
                            this.PDropDownContextMenuStrip.Show(this, new Point(0, this.Height));
                    } 
                    return;
                }
            }

            //OnClick should open a context menu only if it is being fired from a spacebar 
            //press.So,in all other cases ensure that the cursor is within the button area.  
            //This also keeps the DropDown button in sync with the standard button

            if (CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
                return;

            // DialogResult is copied to the form before Click is raised, so Click handlers already
            // see the result on the form.
            Form MyParentForm = this.FindForm();
            //Setting the DialogResult
            if (MyParentForm != null && PDialogResult != DialogResult.None)
            {
                MyParentForm.DialogResult = this.PDialogResult;
            }

            // In the DropDown style the whole button opens the menu. Unlike the split case, the
            // method does not return, so DialogResult has already been set and Click is still
            // raised.
            if (PDropDownContextMenuStrip != null && PButtonStyle == ButtonStyles.DropDown)
            {
                MyDropDownActive = true;
                if (this.RightToLeft == RightToLeft.Yes)
                    this.PDropDownContextMenuStrip.Show(this, new Point(this.Width, this.Height));
                else
                    this.PDropDownContextMenuStrip.Show(this, new Point(0, this.Height));
                }

            // Click is raised only after all the checks above have passed.
            base.OnClick(e);
        }

        #endregion

        #region OnPaintBackground

        /// <summary>
        /// All of the button's visuals are painted here, after the base background. OnPaint is not
        /// overridden in this class, and each visual style dispatches to its own drawing routine
        /// using the current state.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            switch (this.PVisualStyle)
            {
                case ButtonVisualStyles.Standard:
                case ButtonVisualStyles.Office2003:
                    // A pressed split button in these styles is built from two full renders. One
                    // image is drawn in the Hover state and one in the Pressed state; the side
                    // under the pointer comes from the pressed image and the rest from the hover
                    // image.
                    if ((MyControlState == ControlStates.Pressed) && (PButtonStyle == ButtonStyles.DropDownButton))
                    {
                        bool SkipRegion = false;
                        // Each bitmap is reallocated whenever its size differs from Width+1 by
                        // Height+1, which happens on the first such paint and after every resize.
                        // A freshly created bitmap is not cleared; a reused one is cleared to
                        // transparent so the previous frame does not show through.
                        if ((MyHoverBitmap.Size.Width != Width + 1) || (MyHoverBitmap.Size.Height != Height + 1))
                        {
                            MyHoverBitmap.Dispose();
                            MyHoverBitmap = new Bitmap(Width + 1, Height + 1);
                            SkipRegion = true;
                        }
                        // Each call to DrawStandardButton also replaces MyGraphicsPath. After
                        // these two calls, hit testing uses the outline built for the Pressed
                        // render.
                        Graphics TempGraphicHover = Graphics.FromImage(MyHoverBitmap);
                        if (SkipRegion == false)
                        {
                            TempGraphicHover.Clear(Color.Transparent);
                        }
                        DrawStandardButton(TempGraphicHover, ControlStates.Hover);

                        SkipRegion = false;
                        if ((MyPressedBitmap.Size.Width != Width + 1) || (MyPressedBitmap.Size.Height != Height + 1))
                        {
                            MyPressedBitmap.Dispose();
                            MyPressedBitmap = new Bitmap(Width + 1, Height + 1);
                            SkipRegion = true;
                        }
                        Graphics TempGraphicPressed = Graphics.FromImage(MyPressedBitmap);
                        if (SkipRegion == false)
                        {
                            TempGraphicPressed.Clear(Color.Transparent);
                        }
                        DrawStandardButton(TempGraphicPressed, ControlStates.Pressed);

                        // The live screen cursor is used here instead of MyCursorPosition, so the
                        // pressed half follows the pointer during a drag.
                        Rectangle MyClientRectangle = PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, this.Width, this.Height));
                        Point MyClientCursorPosition = this.PointToClient(Cursor.Position);

                        // Right-to-left layout: the strip is the first 17 pixels inside the left
                        // border. The overlay rectangle starts 17 pixels right of the inner left
                        // edge and is copied pixel for pixel from the second image over the first.
                        if (this.RightToLeft == RightToLeft.Yes)
                        {
                            if (MyClientCursorPosition.X < (MyClientRectangle.Left + MyDropDownWidth))
                            {
                                pevent.Graphics.DrawImageUnscaled(MyPressedBitmap, 0, 0);
                                Rectangle PostDropDownRectangle = new Rectangle(MyClientRectangle.Left + MyDropDownWidth, 0, this.Right  - MyDropDownWidth, this.Height);
                                pevent.Graphics.DrawImage(MyHoverBitmap, PostDropDownRectangle, PostDropDownRectangle, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                pevent.Graphics.DrawImageUnscaled(MyHoverBitmap, 0, 0);
                                Rectangle PostDropDownRectangle = new Rectangle(MyClientRectangle.Left + MyDropDownWidth, 0, this.Right  - MyDropDownWidth, this.Height);
                                pevent.Graphics.DrawImage(MyPressedBitmap, PostDropDownRectangle, PostDropDownRectangle, GraphicsUnit.Pixel);
                            }
                        }
                        else
                        {
                            // Left-to-right layout, assuming an inner Right of 98: with the
                            // pointer at X >= 81, the whole pressed image is drawn, and the hover
                            // image is then copied over x 0 to 80, leaving only the strip pressed.
                            // Otherwise the roles swap, and only x 0 to 80 shows pressed.
                            if (MyClientCursorPosition.X >= (MyClientRectangle.Right - MyDropDownWidth))
                            {
                                pevent.Graphics.DrawImageUnscaled(MyPressedBitmap, 0, 0);
                                Rectangle PostDropDownRectangle = new Rectangle(0, 0, MyClientRectangle.Right - MyDropDownWidth, this.Height);
                                pevent.Graphics.DrawImage(MyHoverBitmap, PostDropDownRectangle, PostDropDownRectangle, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                pevent.Graphics.DrawImageUnscaled(MyHoverBitmap, 0, 0);
                                Rectangle PostDropDownRectangle = new Rectangle(0, 0, MyClientRectangle.Right - MyDropDownWidth, this.Height);
                                pevent.Graphics.DrawImage(MyPressedBitmap, PostDropDownRectangle, PostDropDownRectangle, GraphicsUnit.Pixel);
                            }
                        }

                        // Only the Graphics objects are disposed here. The bitmaps are kept for
                        // reuse on the next pressed paint.
                        TempGraphicHover.Dispose();
                        TempGraphicPressed.Dispose();
                    }
                    else
                    {
                        // Every other state and style combination paints straight onto the control
                        // surface.
                        DrawStandardButton(pevent.Graphics, MyControlState);
                    }
                    break;
                // The System style splits a DropDownButton into two system-drawn parts. On a
                // 100-pixel left-to-right button the main part covers x 0 to 82 (width 83) and the
                // drop-down part starts at 81 with width 19, so the two overlap by 2 pixels.
                // Right-to-left, the main part starts at 17 and the drop-down part covers 0 to 18.
                case ButtonVisualStyles.System:
                    if (PButtonStyle == ButtonStyles.DropDownButton)
                    {
                        Rectangle MyClientSplitButtonRectangle = Rectangle.Empty;
                        if (this.RightToLeft == RightToLeft.Yes)
                            MyClientSplitButtonRectangle = new Rectangle(MyDropDownWidth, 0, this.Width - MyDropDownWidth, this.Height);
                        else
                            MyClientSplitButtonRectangle = new Rectangle(0, 0, this.Width - MyDropDownWidth, this.Height);

                        Rectangle MyClientSplitDropDownRectangle = Rectangle.Empty;
                        if (this.RightToLeft == RightToLeft.Yes)
                            MyClientSplitDropDownRectangle = new Rectangle(0, 0, 19, this.Height);
                        else
                            MyClientSplitDropDownRectangle = new Rectangle(this.Width - MyDropDownWidth - 2, 0, 19, this.Height);
                        
                        // While pressed, the side under the live cursor is drawn Pressed and the
                        // other side Hover. The drop-down part is drawn second with
                        // DrawOnlyBackground set, so it covers the overlap and carries the arrow
                        // but no text.
                        if (MyControlState == ControlStates.Pressed)
                        {
                            Point MyClientCursorPosition = this.PointToClient(Cursor.Position);
                            if (this.RightToLeft == RightToLeft.Yes)
                            {
                                if (MyClientCursorPosition.X < (19))
                                {
                                    DrawSystemButton(pevent.Graphics, ControlStates.Hover, MyClientSplitButtonRectangle);
                                    DrawSystemButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitDropDownRectangle, true);
                                }
                                else
                                {
                                    DrawSystemButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitButtonRectangle);
                                    DrawSystemButton(pevent.Graphics, ControlStates.Hover, MyClientSplitDropDownRectangle, true);
                                }
                            }
                            else
                            {
                                if (MyClientCursorPosition.X >= (this.Width - MyDropDownWidth))
                                {
                                    DrawSystemButton(pevent.Graphics, ControlStates.Hover, MyClientSplitButtonRectangle);
                                    DrawSystemButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitDropDownRectangle, true);
                                }
                                else
                                {
                                    DrawSystemButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitButtonRectangle);
                                    DrawSystemButton(pevent.Graphics, ControlStates.Hover, MyClientSplitDropDownRectangle, true);
                                }
                            }
                        }
                        else
                        {
                            DrawSystemButton(pevent.Graphics, MyControlState, MyClientSplitButtonRectangle);
                            DrawSystemButton(pevent.Graphics, MyControlState, MyClientSplitDropDownRectangle, true);
                        }
                    }
                    else
                    {
                        // Non-split styles draw a single system button across the whole control.
                        DrawSystemButton(pevent.Graphics, MyControlState, new Rectangle(0, 0, this.Width, this.Height));
                    }
                    break;
                // The ToolBar split always places the strip on the right. On a 100-pixel button
                // the main part covers x 0 to 82 and the drop-down part covers 83 to 99, with no
                // overlap.
                case ButtonVisualStyles.ToolBar:
                    if (PButtonStyle == ButtonStyles.DropDownButton)
                    {
                        Rectangle MyClientSplitButtonRectangle = new Rectangle(0, 0, this.Width - MyDropDownWidth, this.Height);
                        Rectangle MyClientSplitDropDownRectangle = new Rectangle(this.Width - MyDropDownWidth, 0, MyDropDownWidth, this.Height);

                        if (MyControlState == ControlStates.Pressed)
                        {
                            Point MyClientCursorPosition = this.PointToClient(Cursor.Position);
                            if (MyClientCursorPosition.X >= (this.Width - MyDropDownWidth))
                            {
                                DrawToolBarSplitButton(pevent.Graphics, ControlStates.Hover, MyClientSplitButtonRectangle);
                                DrawToolBarSplitDropDownButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitDropDownRectangle);
                            }
                            else
                            {
                                DrawToolBarSplitButton(pevent.Graphics, ControlStates.Pressed, MyClientSplitButtonRectangle);
                                DrawToolBarSplitDropDownButton(pevent.Graphics, ControlStates.Hover, MyClientSplitDropDownRectangle);
                            }
                        }
                        else
                        {
                            DrawToolBarSplitButton(pevent.Graphics, MyControlState, MyClientSplitButtonRectangle);
                            DrawToolBarSplitDropDownButton(pevent.Graphics, MyControlState, MyClientSplitDropDownRectangle);
                        }
                    }
                    else
                    {
                        DrawToolBarButton(pevent.Graphics, MyControlState, new Rectangle(0, 0, this.Width, this.Height));
                    }
                    break;
                // Any other visual style value leaves only the base background.
                default:
                    break;
            }
        }

        #endregion

        #region OnSystemColorsChanged

        /// <summary>
        /// The background image style refreshes its bitmap before base handling raises the event,
        /// so a repaint triggered by the colour change can use the new bitmap.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            this.PBackgroundImageStyle.RefreshBitmap();
            base.OnSystemColorsChanged(e);
        }

        #endregion

        #region OnEnabledChanged

        /// <summary>
        /// Disabling forces the Disabled state. Re-enabling leaves Disabled only if that is the
        /// current state, and it works out the new state the same way OnKeyUp does. A button that
        /// is not selected returns to Default even when the pointer is over it, and it shows Hover
        /// after the next mouse move.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (this.Enabled == false && MyControlState != ControlStates.Disabled)
            {
                MyControlState = ControlStates.Disabled;
                DoRefresh();
            }
            else if (this.Enabled == true && MyControlState == ControlStates.Disabled)
            {
                if (MySelected == true)
                {
                    MyCursorPosition = this.PointToClient(Cursor.Position);
                    Form MyForm = this.FindForm();
                    bool MyFormIsActiveForm = false;
                    if (Form.ActiveForm == MyForm)
                        MyFormIsActiveForm = true;

                    if (MyFormIsActiveForm == true && CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y))
                        MyControlState = ControlStates.Hover;
                    else
                    {
                        MyCursorPosition = new Point(-1, -1);
                        MyControlState = ControlStates.Focus;
                    }
                }
                else
                {
                    MyControlState = ControlStates.Default;
                }
                DoRefresh();
            }
        }

        #endregion

        #region ProcessMnemonic

        /// <summary>
        /// Mnemonics work only when the text style shows hotkey prefixes. For example, with Text
        /// "&amp;Save", pressing S together with the mnemonic modifier calls PerformClick.
        /// Otherwise the character is passed to the base handling.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            if (PTextStyle.ShowHotkeyPrefix == true && Control.IsMnemonic(charCode, Text))
            {
                PerformClick();
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }

        #endregion

        #region OnDropDownClick

        /// <summary>
        /// The null check covers the case with no subscribers. Derived classes can override this
        /// method to act before or instead of raising DropDownClick.
        /// </summary>
        protected virtual void OnDropDownClick(EventArgs e)
        {
            if (DropDownClick != null)
                DropDownClick(this, e);
        }
        #endregion

        #endregion

        #region Drawing Methods

        #region DrawStandardButton

        /// <summary>
        /// Paints the Standard and Office2003 looks. It clones all five style objects so that the
        /// overrides for the given state change only the clones, and the control's own styles stay
        /// untouched between states. Every clone is disposed at the end.
        /// </summary>
        private void DrawStandardButton(Graphics MyRefGraphics, ControlStates MyRefControlState)
        {
            PaintStyle MyPaintStyle = (PaintStyle)this.PBackgroundStyle.Clone();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle MyBorderStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle)this.PBorderStyle.Clone();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle MyTextStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle)this.PTextStyle.Clone();
            BackgroundImageStyle MyBackgroundImageStyle = (BackgroundImageStyle)this.PBackgroundImageStyle.Clone();
            ForegroundImageStyle MyForegroundImageStyle = (ForegroundImageStyle)this.PForegroundImageStyle.Clone();
            
            #region Update Styles

            // Default has no case, so the base styles are used as they are. Disabled passes true
            // as the extra argument when it updates the foreground image and text styles.
            switch (MyRefControlState)
            {
                case ControlStates.Disabled:
                    this.PStateStyles.DisabledStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    this.PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorderStyle);
                    this.PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
                    this.PStateStyles.DisabledStyle.UpdatePaintStyle(MyPaintStyle);
                    this.PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
                    break;
                case ControlStates.Focus:
                    this.PStateStyles.FocusStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    this.PStateStyles.FocusStyle.UpdateBorderStyle(MyBorderStyle);
                    this.PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.FocusStyle.UpdatePaintStyle(MyPaintStyle);
                    this.PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Hover:
                    this.PStateStyles.HoverStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    this.PStateStyles.HoverStyle.UpdateBorderStyle(MyBorderStyle);
                    this.PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.HoverStyle.UpdatePaintStyle(MyPaintStyle);
                    this.PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Pressed:
                    this.PStateStyles.PressedStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    this.PStateStyles.PressedStyle.UpdateBorderStyle(MyBorderStyle);
                    this.PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.PressedStyle.UpdatePaintStyle(MyPaintStyle);
                    this.PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
                    break;
            }

            #endregion
            
            this.MyGraphicsPath.Reset();
            
            //Create Button Backdrop
            Bitmap MyBackDropBitmap = new Bitmap(this.Width + 1, this.Height + 1);
            // The backdrop bitmap and the other off-screen bitmaps are one pixel wider and taller
            // than the control.
            Graphics MyBackDropGraphics = Graphics.FromImage(MyBackDropBitmap);
            Rectangle MyRectangle = new Rectangle(0, 0, this.Width, this.Height);
            Rectangle MyInnerRectangle = MyBorderStyle.GetInnerRectangle(MyRectangle);
            Rectangle MyBackgroundImageStyleRectangle = Rectangle.Empty;
            // Non-Standard styles take 18 pixels from the content width, on the left for
            // right-to-left layout and on the right otherwise. For example, with an inner
            // rectangle at X 1 and width 98, left-to-right content covers 1 to 80 (width 80). The
            // arrow rectangle then starts at Right+1 = 82 with width 17.
            if(PButtonStyle != ButtonStyles.Standard)
            {
                if(this.RightToLeft == RightToLeft.Yes)
                    MyBackgroundImageStyleRectangle = new Rectangle(MyInnerRectangle.Left + 18, MyInnerRectangle.Top, MyInnerRectangle.Width - 18, MyInnerRectangle.Height);
                else
                    MyBackgroundImageStyleRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - 18, MyInnerRectangle.Height);
            }
            else
                MyBackgroundImageStyleRectangle = MyInnerRectangle;

            if (this.MyGraphicsPath != null)
                this.MyGraphicsPath.Dispose();
            // The outline covers the whole control rectangle. It is used below as the fill area
            // and afterwards for hit testing.
            this.MyGraphicsPath = MyBorderStyle.GetGraphicsPath(MyRectangle);

            // The Office2003 style uses scheme painting that takes the state into account, unless
            // the control's own background is set to Transparent. All other cases use the plain
            // paint of the state-adjusted style.
            if (this.PVisualStyle == ButtonVisualStyles.Office2003 &&
                this.PBackgroundStyle.PaintType != PaintTypes.Transparent)
            {
                MyPaintStyle.PaintOffice2003(MyBackDropGraphics, MyRectangle, base.POffice2003Scheme, MyRefControlState);
            }
            else
                MyPaintStyle.Paint(MyBackDropGraphics, MyRectangle);

            // Background image and content are confined to the content rectangle, so they never
            // run under the drop-down strip.
            MyBackgroundImageStyle.Paint(MyBackDropGraphics, MyBackgroundImageStyleRectangle, this.RightToLeft, MyBackgroundImageStyleRectangle);

            //Draw DropDownArrow and SplitBar if any
            if (PButtonStyle == ButtonStyles.DropDown)
            {
                // In the DropDown style the arrow sits just outside the content rectangle, in the
                // reserved strip.
                if (this.RightToLeft == RightToLeft.Yes)
                    DrawDropDownArrow(MyBackDropGraphics, new Rectangle(MyBackgroundImageStyleRectangle.Left - 1 - MyDropDownWidth, MyBackgroundImageStyleRectangle.Top, MyDropDownWidth, MyBackgroundImageStyleRectangle.Height));
                else
                    DrawDropDownArrow(MyBackDropGraphics, new Rectangle(MyBackgroundImageStyleRectangle.Right + 1, MyBackgroundImageStyleRectangle.Top, MyDropDownWidth, MyBackgroundImageStyleRectangle.Height));
            }
            else if (PButtonStyle == ButtonStyles.DropDownButton)
            {
                // The DropDownButton style draws the same arrow and adds a split bar.
                if (this.RightToLeft == RightToLeft.Yes)
                    DrawDropDownArrow(MyBackDropGraphics, new Rectangle(MyBackgroundImageStyleRectangle.Left - 1 - MyDropDownWidth, MyBackgroundImageStyleRectangle.Top, MyDropDownWidth, MyBackgroundImageStyleRectangle.Height));
                else
                    DrawDropDownArrow(MyBackDropGraphics, new Rectangle(MyBackgroundImageStyleRectangle.Right + 1, MyBackgroundImageStyleRectangle.Top, MyDropDownWidth, MyBackgroundImageStyleRectangle.Height));

                // The split bar takes the border colour, the Office2003 style replaces it with its
                // menu border colour, and Dash and Dot borders give it a matching dash style.
                Pen MySplitBarPen = new Pen(MyBorderStyle.BorderColor, 1);
                if (this.PVisualStyle == ButtonVisualStyles.Office2003)
                    MySplitBarPen.Color = Office2003Colors.MenuBorder;

                switch (MyBorderStyle.BorderType)
                {
                    case BorderTypes.Dash:
                        MySplitBarPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        break;
                    case BorderTypes.Dot:
                        MySplitBarPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        break;
                }
                // The bar runs the full control height, one pixel outside the content edge. In the
                // example above it sits at x = 82.
                if (this.RightToLeft == RightToLeft.Yes)
                    MyBackDropGraphics.DrawLine(MySplitBarPen, MyBackgroundImageStyleRectangle.Left - 1, 0, MyBackgroundImageStyleRectangle.Left - 1, MyRectangle.Height);
                else
                    MyBackDropGraphics.DrawLine(MySplitBarPen, MyBackgroundImageStyleRectangle.Right + 1, 0, MyBackgroundImageStyleRectangle.Right + 1, MyRectangle.Height);
                MySplitBarPen.Dispose();   
            }
            // The foreground image goes onto the backdrop, so it is clipped by the outline
            // together with everything else.
            MyForegroundImageStyle.Paint(MyBackDropGraphics, MyBackgroundImageStyleRectangle, this.RightToLeft);
            
            //Create Texture Brush
            TextureBrush MyBackdropTextureBrush = new TextureBrush(MyBackDropBitmap);
            // Filling the outline with a texture of the backdrop clips the whole composed image to
            // the button shape. Text, border and focus rectangle are drawn afterwards, directly on
            // the target.
            MyRefGraphics.FillPath(MyBackdropTextureBrush, MyGraphicsPath);

            // The border receives the same texture brush, along with a flag saying whether the
            // Office2003 style is active.
            MyBorderStyle.Paint(MyRefGraphics, MyRectangle, MyBackdropTextureBrush, PVisualStyle == ButtonVisualStyles.Office2003, Office2003BorderColors.MenuBorder);
            // Text is painted last, within the content rectangle, so it is never clipped by the
            // outline.
            MyTextStyle.Paint(MyRefGraphics, MyBackgroundImageStyleRectangle, this.RightToLeft);

            if (PDrawFocusRectangle == true && MySelected == true)
            {
                ControlPaint.DrawFocusRectangle(MyRefGraphics, MyBackgroundImageStyleRectangle);
            }
            
            //Cleanup
            MyBackDropGraphics.Dispose();
            // The backdrop and brush exist only for this one paint and are released here together
            // with the style clones.
            MyBackDropBitmap.Dispose();
            MyBackdropTextureBrush.Dispose();
            MyPaintStyle.Dispose();
            MyBorderStyle.Dispose();
            MyTextStyle.Dispose();
            MyBackgroundImageStyle.Dispose();
            MyForegroundImageStyle.Dispose();
        }   
        #endregion

        #region DrawSystemButton

        /// <summary>
        /// A full system-button paint, including text, image and focus rectangle.
        /// </summary>
        private void DrawSystemButton(Graphics MyRefGraphics, ControlStates MyRefControlState, Rectangle MyRefButtonRectangle)
        {
            DrawSystemButton(MyRefGraphics, MyRefControlState, MyRefButtonRectangle, false);
        }

        /// <summary>
        /// Only the text and foreground image styles are cloned and adjusted for the state.
        /// Background and border styles play no part in the System look.
        /// </summary>
        private void DrawSystemButton(Graphics MyRefGraphics, ControlStates MyRefControlState, Rectangle MyRefButtonRectangle, bool DrawOnlyBackground)
        {
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle MyTextStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle)this.PTextStyle.Clone();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle MyForegroundImageStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle)this.PForegroundImageStyle.Clone();

            switch (MyRefControlState)
            {
                case ControlStates.Disabled:
                    this.PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
                    this.PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
                    break;
                case ControlStates.Focus:
                    this.PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Hover:
                    this.PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Pressed:
                    this.PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
                    break;
            }

            // The themed path maps Focus to Defaulted, Hover to Hot, Pressed to Pressed and
            // Disabled to Disabled. Default keeps Normal.
            if (PEnableThemes == true && XPThemes.IsAppThemed() == true)
            {
                XPButtonAppearance MyXPButtonAppearance = new XPButtonAppearance(MyRefButtonRectangle);
                XPButtonStates MyXPButtonState = XPButtonStates.Normal;
                switch (MyRefControlState)
                {
                    case ControlStates.Disabled:
                        MyXPButtonState = XPButtonStates.Disabled;
                        break;
                    case ControlStates.Focus:
                        MyXPButtonState = XPButtonStates.Defaulted;
                        break;
                    case ControlStates.Hover:
                        MyXPButtonState = XPButtonStates.Hot;
                        break;
                    case ControlStates.Pressed:
                        MyXPButtonState = XPButtonStates.Pressed;
                        break;
                }
                MyXPButtonAppearance.State = MyXPButtonState;
                MyXPButtonAppearance.DrawBackground(MyRefGraphics);
            }
            else
            {
                // The unthemed path shifts 2 pixels in from the left before filling with the
                // system control colour and drawing the classic 3D frame. For example, (81, 0, 19,
                // 23) becomes (83, 0, 17, 23). Hover, Focus and Default all draw the same raised
                // frame.
                Rectangle MyButtonRectangle = new Rectangle(MyRefButtonRectangle.Left + 2, MyRefButtonRectangle.Top, MyRefButtonRectangle.Width - 2, MyRefButtonRectangle.Height);   
                MyRefGraphics.FillRectangle(SystemBrushes.Control, MyButtonRectangle);
                switch (MyRefControlState)
                {
                    case ControlStates.Hover:
                    case ControlStates.Default:
                    case ControlStates.Focus:
                        ControlPaint.DrawButton(MyRefGraphics, MyButtonRectangle, ButtonState.Normal);
                        break;
                    case ControlStates.Pressed:
                        ControlPaint.DrawButton(MyRefGraphics, MyButtonRectangle, ButtonState.Pushed);
                        break;
                    case ControlStates.Disabled:
                        ControlPaint.DrawButton(MyRefGraphics, MyButtonRectangle, ButtonState.Inactive);
                        break;
                }
            }

            // Content sits 3 pixels inside the button on each side, so (0, 0, 100, 23) becomes (3,
            // 3, 94, 17).
            Rectangle MyActualButtonRectangle = new Rectangle(MyRefButtonRectangle.Left + 3, MyRefButtonRectangle.Top + 3, MyRefButtonRectangle.Width - 6, MyRefButtonRectangle.Height - 6);
            
            Rectangle MyTextRectangle = Rectangle.Empty;
            // Text, image and focus rectangle are skipped for the drop-down part of a split
            // button.
            if (DrawOnlyBackground == false)
            {
                // The DropDownButton style uses the whole content area, because its arrow lives in
                // a separate part. The DropDown style reserves 18 pixels for the arrow.
                if (PButtonStyle == ButtonStyles.Standard || PButtonStyle == ButtonStyles.DropDownButton)
                    MyTextRectangle = MyActualButtonRectangle;
                else
                {
                    if (this.RightToLeft == RightToLeft.Yes)
                        MyTextRectangle = new Rectangle(MyActualButtonRectangle.Left + 18, MyActualButtonRectangle.Top, MyActualButtonRectangle.Width - 18, MyActualButtonRectangle.Height);
                    else
                        MyTextRectangle = new Rectangle(MyActualButtonRectangle.Left, MyActualButtonRectangle.Top, MyActualButtonRectangle.Width - 18, MyActualButtonRectangle.Height);
                }

                MyForegroundImageStyle.Paint(MyRefGraphics, MyTextRectangle, this.RightToLeft);
                MyTextStyle.Paint(MyRefGraphics, MyTextRectangle, this.RightToLeft);
                if (PDrawFocusRectangle == true && MySelected == true)
                {
                    ControlPaint.DrawFocusRectangle(MyRefGraphics, MyTextRectangle);
                }   
            }

            // The drop-down part of a split button draws its arrow across the full control height:
            // at x 0 for right-to-left layout and one pixel inside the part otherwise. The
            // DropDown style places the arrow just outside the text rectangle.
            if (DrawOnlyBackground == true && PButtonStyle == ButtonStyles.DropDownButton)
            {
                if (this.RightToLeft == RightToLeft.Yes)
                    DrawDropDownArrow(MyRefGraphics, new Rectangle(0, 0, MyDropDownWidth, Height));
                else
                    DrawDropDownArrow(MyRefGraphics, new Rectangle(MyRefButtonRectangle.Left + 1, 0, MyDropDownWidth, Height));
            }
            else if (PButtonStyle == ButtonStyles.DropDown)
            {
                if (this.RightToLeft == RightToLeft.Yes)
                    DrawDropDownArrow(MyRefGraphics, new Rectangle(MyTextRectangle.Left - 1 - MyDropDownWidth, MyTextRectangle.Top, MyDropDownWidth, MyTextRectangle.Height));
                else
                    DrawDropDownArrow(MyRefGraphics, new Rectangle(MyTextRectangle.Right + 1, MyTextRectangle.Top, MyDropDownWidth, MyTextRectangle.Height));
            }

            MyTextStyle.Dispose();
            MyForegroundImageStyle.Dispose();   
        }

        #endregion

        #region DrawToolBarButton

        /// <summary>
        /// The unthemed toolbar look is flat and shows a frame only on Hover (raised) or Pressed
        /// (sunken). The themed look maps Focus to Checked.
        /// </summary>
        private void DrawToolBarButton(Graphics MyRefGraphics, ControlStates MyRefControlState, Rectangle MyRefButtonRectangle)
        {
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle MyTextStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle)this.PTextStyle.Clone();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle MyForegroundImageStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle)this.PForegroundImageStyle.Clone();

            switch (MyRefControlState)
            {
                case ControlStates.Disabled:
                    this.PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
                    this.PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
                    break;
                case ControlStates.Focus:
                    this.PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Hover:
                    this.PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Pressed:
                    this.PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
                    break;
            }

            if (PEnableThemes == true && XPThemes.IsAppThemed() == true)
            {
                XPToolBarButtonAppearance MyXPToolBarButtonAppearance = new XPToolBarButtonAppearance(MyRefButtonRectangle);
                XPToolBarButtonStates MyXPToolBarButtonState = XPToolBarButtonStates.Normal;
                switch (MyRefControlState)
                {
                    case ControlStates.Disabled:
                        MyXPToolBarButtonState = XPToolBarButtonStates.Disabled;
                        break;
                    case ControlStates.Focus:
                        MyXPToolBarButtonState = XPToolBarButtonStates.Checked;
                        break;
                    case ControlStates.Hover:
                        MyXPToolBarButtonState = XPToolBarButtonStates.Hot;
                        break;
                    case ControlStates.Pressed:
                        MyXPToolBarButtonState = XPToolBarButtonStates.Pressed;
                        break;
                }
                MyXPToolBarButtonAppearance.State = MyXPToolBarButtonState;
                MyXPToolBarButtonAppearance.DrawBackground(MyRefGraphics);
            }
            else
            {
                Rectangle MyButtonRectangle = MyRefButtonRectangle;   
                MyRefGraphics.FillRectangle(SystemBrushes.Control, MyButtonRectangle);
                switch (MyRefControlState)
                {
                    case ControlStates.Default:
                    case ControlStates.Focus:
                    case ControlStates.Disabled:
                        break;
                    case ControlStates.Hover:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.RaisedInner);
                        break;
                    case ControlStates.Pressed:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.SunkenOuter);
                        break;
                }
            }

            // Content is inset by 3 pixels. Non-Standard styles take 18 pixels from the right,
            // with no right-to-left mirroring in this routine.
            Rectangle MyActualButtonRectangle = MyRefButtonRectangle;
            MyActualButtonRectangle.Inflate(-3, -3);
            Rectangle MyTextRectangle = Rectangle.Empty;
            if (PButtonStyle == ButtonStyles.Standard)
                MyTextRectangle = MyActualButtonRectangle;
            else
                MyTextRectangle = new Rectangle(MyActualButtonRectangle.Left, MyActualButtonRectangle.Top, MyActualButtonRectangle.Width - 18, MyActualButtonRectangle.Height);
            
            MyForegroundImageStyle.Paint(MyRefGraphics, MyTextRectangle, this.RightToLeft);
            MyTextStyle.Paint(MyRefGraphics, MyTextRectangle, this.RightToLeft);
            if (PDrawFocusRectangle == true && MySelected == true)
            {
                ControlPaint.DrawFocusRectangle(MyRefGraphics, MyTextRectangle);
            }   
            // The arrow goes one pixel right of the text rectangle, inside the 18 reserved pixels.
            if (PButtonStyle == ButtonStyles.DropDown)
            {
                DrawDropDownArrow(MyRefGraphics, new Rectangle(MyTextRectangle.Right + 1, MyTextRectangle.Top, MyDropDownWidth, MyTextRectangle.Height));
            }

            MyTextStyle.Dispose();
            MyForegroundImageStyle.Dispose();   
        }

        #endregion

        #region DrawToolBarSplitButton

        /// <summary>
        /// Draws the main part of a toolbar split button. It uses the same state handling as
        /// DrawToolBarButton, but no space is reserved and no arrow is drawn here.
        /// </summary>
        private void DrawToolBarSplitButton(Graphics MyRefGraphics, ControlStates MyRefControlState, Rectangle MyRefButtonRectangle)
        {
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle MyTextStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle)this.PTextStyle.Clone();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle MyForegroundImageStyle = (Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle)this.PForegroundImageStyle.Clone();

            switch (MyRefControlState)
            {
                case ControlStates.Disabled:
                    this.PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
                    this.PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
                    break;
                case ControlStates.Focus:
                    this.PStateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Hover:
                    this.PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Pressed:
                    this.PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    this.PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
                    break;
            }

            if (PEnableThemes == true && XPThemes.IsAppThemed() == true)
            {
                XPToolBarSplitButtonAppearance MyXPToolBarSplitButtonAppearance = new XPToolBarSplitButtonAppearance(MyRefButtonRectangle);
                XPToolBarSplitButtonStates MyXPToolBarSplitButtonState = XPToolBarSplitButtonStates.Normal;
                switch (MyRefControlState)
                {
                    case ControlStates.Disabled:
                        MyXPToolBarSplitButtonState = XPToolBarSplitButtonStates.Disabled;
                        break;
                    case ControlStates.Focus:
                        MyXPToolBarSplitButtonState = XPToolBarSplitButtonStates.Checked;
                        break;
                    case ControlStates.Hover:
                        MyXPToolBarSplitButtonState = XPToolBarSplitButtonStates.Hot;
                        break;
                    case ControlStates.Pressed:
                        MyXPToolBarSplitButtonState = XPToolBarSplitButtonStates.Pressed;
                        break;
                }
                MyXPToolBarSplitButtonAppearance.State = MyXPToolBarSplitButtonState;
                MyXPToolBarSplitButtonAppearance.DrawBackground(MyRefGraphics);
            }
            else
            {
                Rectangle MyButtonRectangle = MyRefButtonRectangle;   
                MyRefGraphics.FillRectangle(SystemBrushes.Control, MyButtonRectangle);
                switch (MyRefControlState)
                {
                    case ControlStates.Default:
                    case ControlStates.Focus:
                    case ControlStates.Disabled:
                        break;
                    case ControlStates.Hover:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.RaisedInner);
                        break;
                    case ControlStates.Pressed:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.SunkenOuter);
                        break;
                }
            }

            Rectangle MyActualButtonRectangle = MyRefButtonRectangle;
            MyActualButtonRectangle.Inflate(-3, -3);
            MyForegroundImageStyle.Paint(MyRefGraphics, MyActualButtonRectangle, this.RightToLeft);
            MyTextStyle.Paint(MyRefGraphics, MyActualButtonRectangle, this.RightToLeft);
            if (PDrawFocusRectangle == true && MySelected == true)
            {
                ControlPaint.DrawFocusRectangle(MyRefGraphics, MyActualButtonRectangle);
            }   

            MyTextStyle.Dispose();
            MyForegroundImageStyle.Dispose();   
        }

        #endregion
        
        #region DrawToolBarSplitDropDownButton

        /// <summary>
        /// Draws only the drop-down part of a toolbar split button, with no text or images. An
        /// arrow is drawn only in the unthemed branch, after the frame.
        /// </summary>
        private void DrawToolBarSplitDropDownButton(Graphics MyRefGraphics, ControlStates MyRefControlState, Rectangle MyRefButtonRectangle)
        {
            if (PEnableThemes == true && XPThemes.IsAppThemed() == true)
            {
                XPToolBarSplitButtonDropDownAppearance MyXPToolBarSplitButtonDropDownAppearance = new XPToolBarSplitButtonDropDownAppearance(MyRefButtonRectangle);
                XPToolBarSplitButtonDropDownStates MyXPToolBarSplitButtonDropDownState = XPToolBarSplitButtonDropDownStates.Normal;
                switch (MyRefControlState)
                {
                    case ControlStates.Disabled:
                        MyXPToolBarSplitButtonDropDownState = XPToolBarSplitButtonDropDownStates.Disabled;
                        break;
                    case ControlStates.Focus:
                        MyXPToolBarSplitButtonDropDownState = XPToolBarSplitButtonDropDownStates.Checked;
                        break;
                    case ControlStates.Hover:
                        MyXPToolBarSplitButtonDropDownState = XPToolBarSplitButtonDropDownStates.Hot;
                        break;
                    case ControlStates.Pressed:
                        MyXPToolBarSplitButtonDropDownState = XPToolBarSplitButtonDropDownStates.Pressed;
                        break;
                }
                MyXPToolBarSplitButtonDropDownAppearance.State = MyXPToolBarSplitButtonDropDownState;
                MyXPToolBarSplitButtonDropDownAppearance.DrawBackground(MyRefGraphics);
            }
            else
            {
                Rectangle MyButtonRectangle = MyRefButtonRectangle;   
                MyRefGraphics.FillRectangle(SystemBrushes.Control, MyButtonRectangle);
                switch (MyRefControlState)
                {
                    case ControlStates.Hover:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.RaisedInner);
                        break;
                    case ControlStates.Pressed:
                        ControlPaint.DrawBorder3D(MyRefGraphics, MyButtonRectangle, Border3DStyle.SunkenOuter);
                        break;
                    case ControlStates.Default:
                    case ControlStates.Focus:                    
                    case ControlStates.Disabled:
                        break;
                }
                DrawDropDownArrow(MyRefGraphics, MyButtonRectangle);
            }
        }
        #endregion

        #region DrawDropDownArrow

        /// <summary>
        /// Draws a downward arrow 5 pixels wide and 3 tall from three lines: 5 pixels at Y, 3
        /// pixels at Y+1 and one more pixel at Y+2. Standard and Office2003 left-to-right: for the
        /// rectangle (82, 1, 17, 21), X = 8 + 82 = 90 and Y = 10 + 1 - 1 = 10, so the arrow spans x
        /// 90 to 94.
        /// </summary>
        private void DrawDropDownArrow(Graphics MyGraphics, Rectangle MyRectangle)
        {
            int MyArrowX = 0;
            int MyArrowY = 0;
            if (PVisualStyle == ButtonVisualStyles.Office2003 || PVisualStyle == ButtonVisualStyles.Standard)
            {
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    MyArrowX = (MyRectangle.Width - 7) / 2 + MyRectangle.Left;
                    MyArrowY = ((MyRectangle.Height / 2) + MyRectangle.Top) - 1;
                }
                else
                {
                    MyArrowX = (MyRectangle.Width / 2) + MyRectangle.Left;
                    MyArrowY = ((MyRectangle.Height / 2) + MyRectangle.Top) - 1;
                }

            }
            else
            {
                // Other styles centre the arrow using (Width - 5) / 2, or (Width - 3) / 2 for
                // right-to-left, and (Height - 3) / 2 for Y. For example, a strip 17 wide and 23
                // tall at origin 0 places the left-to-right arrow at (6, 10).
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    MyArrowX = (MyRectangle.Width - 3) / 2 + MyRectangle.Left;
                    MyArrowY = ((MyRectangle.Height - 3) / 2) + MyRectangle.Top;
                }
                else
                {
                    MyArrowX = (MyRectangle.Width - 5) / 2 + MyRectangle.Left;
                    MyArrowY = ((MyRectangle.Height - 3) / 2) + MyRectangle.Top;
                }
            }
            // A new one-pixel pen in the arrow colour is created for each call and disposed once
            // the three lines are drawn.
            Pen MyPen = new Pen(PDropDownArrowColor, 1);
            MyGraphics.DrawLine(MyPen, MyArrowX, MyArrowY, MyArrowX + 4, MyArrowY);
            MyGraphics.DrawLine(MyPen, MyArrowX + 1, MyArrowY + 1, MyArrowX + 3, MyArrowY + 1);
            MyGraphics.DrawLine(MyPen, MyArrowX + 2, MyArrowY + 1, MyArrowX + 2, MyArrowY + 2);
			MyPen.Dispose();
        }   
        #endregion

        #endregion
    }
}
