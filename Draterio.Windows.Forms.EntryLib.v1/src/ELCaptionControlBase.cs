/*
 * A Windows Forms base control that pairs a painted caption area with an embedded borderless text
 * box, the edit box, and lays them out beside, above or below each other by caption alignment and
 * right-to-left setting. Each background paint recomputes the edit box, sign image and visible
 * caption rectangles. It then draws the caption through a cached bitmap and texture brush along a
 * border path, draws the edit box into its own bitmap, and moves the inner text box inside it,
 * with virtual hooks letting subclasses adjust the geometry. Mouse, focus and enabled events move
 * MyControlState between Default, Hover, Focus and Disabled, and that state picks which state
 * style overrides the base styles while painting. Three timers drive the delayed hover exit and
 * the five-cycle flashing of caption or edit box, and AutoSize derives the height from the text
 * box font height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// Represents a custom control with a captionPart and a EditBox.
    /// </summary>
    [ToolboxItem(false)]
    [Designer(typeof(Design.ELCaptionControlBaseDesigner))]
    public class ELCaptionControlBase : ELControlBase
    {
        /// <summary>
        /// Extra vertical pixels added to the text box height to get the edit box height, used both
        /// by CalculateControlSize and OnPaintBackground. For a font 13 px high the edit box part
        /// is 13 + 8 = 21 px.
        /// </summary>
        const int MyTextEditBoxHeight = 8;
        const int MyBorderSizeDifference = 2;

        /// <summary>
        /// The text box that actually takes input. It is created in InitializeComponent, bound to
        /// each EditBoxStyle assigned, resized and moved on every edit box draw, and disposed with
        /// this control.
        /// </summary>
        internal ELInnerTextBox MyTextBox;

        /// <summary>
        /// Occurs whenever the SignImage part of the control is clicked.
        /// </summary>
        [Category("Action"), Description("Occurs whenever the SignImage part of the control is clicked.")]
        public event EventHandler SignImageClick;
        /// <summary>
        /// Occurs whenever the Caption part of the control is clicked.
        /// </summary>
        [Category("Action"), Description("Occurs whenever the Caption part of the control is clicked.")]
        public event EventHandler CaptionClick;

        #region " Windows Form Designer generated code "

        /// <summary>
        /// Creates the inner text box borderless and with AutoSize off, so DrawEditBox alone
        /// decides its size. Its key, focus, mouse and text events are wired to handlers that relay
        /// them as this control's own events or state changes. Layout is suspended during setup and
        /// resumed without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.MyTextBox = new ELInnerTextBox();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            //
            // MyTextBox
            //
            this.MyTextBox.AutoSize = false;
            this.MyTextBox.BorderStyle = BorderStyle.None;
            this.MyTextBox.Location = new System.Drawing.Point(17, 17);
            this.MyTextBox.Name = "MyTextBox";
            this.MyTextBox.Size = new System.Drawing.Size(0, 13);
            this.MyTextBox.TabIndex = 0;
            this.MyTextBox.Text = "";
            this.MyTextBox.KeyDown += new KeyEventHandler(MyTextBox_KeyDown);
            this.MyTextBox.Leave += new EventHandler(MyTextBox_Leave);
            this.MyTextBox.KeyPress += new KeyPressEventHandler(MyTextBox_KeyPress);
            this.MyTextBox.KeyUp += new KeyEventHandler(MyTextBox_KeyUp);
            this.MyTextBox.MouseEnter += new EventHandler(MyTextBox_MouseEnter);
            this.MyTextBox.MouseLeave += new EventHandler(MyTextBox_MouseLeave);
            this.MyTextBox.TextChanged += new EventHandler(MyTextBox_TextChanged);
            this.MyTextBox.Enter += new EventHandler(MyTextBox_Enter);
            this.Controls.Add(this.MyTextBox);
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region "Declarations"

        /// <summary>
        /// Specifies the CaptionStyle of the control.
        /// </summary>
        protected v1.Common.CaptionStyle PCaptionStyle = new Common.CaptionStyle();
        /// <summary>
        /// Specifies the EditBoxStyle of the control.
        /// </summary>
        protected v1.Common.EditBoxStyle PEditBoxStyle = new Common.EditBoxStyle();
        /// <summary>
        /// Specifies the VisualStyle of the control.
        /// </summary>
        protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;
        /// <summary>
        /// Specifies whether the control will be resized internally to fit its content.
        /// </summary>
        protected bool PAutoSize = true;
        /// <summary>
        /// Indicates whether the Control can get in focus.
        /// </summary>
        protected bool PTabStop = true;
        /// <summary>
        /// Specifies the DistanceRectangle of the control.
        /// </summary>
        protected Rectangle MyDistanceRectangle = Rectangle.Empty;
        /// <summary>
        /// Specifies the EditBoxRectangle of the control.
        /// </summary>
        protected Rectangle MyEditBoxRectangle = Rectangle.Empty;
        /// <summary>
        /// Specifies the SignImageRectangle of the control.
        /// </summary>
        protected Rectangle MySignImageRectangle = Rectangle.Empty;
        /// <summary>
        /// Specifies the caption VisibleRectangle of the control.
        /// </summary>
        protected Rectangle MyVisibleCaptionRectangle = Rectangle.Empty;
        /// <summary>
        /// Stores the last EditBox color drawn on the control.
        /// </summary>
        protected Color MyLastEditBoxColor = Color.Empty;
        /// <summary>
        /// Represents the GraphicsPath used to draw the control.
        /// </summary>
        GraphicsPath MyGraphicsPath = new GraphicsPath();
        /// <summary>
        /// Represents the GraphicsPath used to draw the EditBox part of the control.
        /// </summary>
        GraphicsPath MyInnerGraphicsPath = new GraphicsPath();
        /// <summary>
        /// Represents the Bitmap of the control.
        /// </summary>
        Bitmap MyCaptionBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Represents the EditBox part of the control.
        /// </summary>
        Bitmap MyEditBoxBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Represents the SignImagePart of the control.
        /// </summary>
        Bitmap MySignImageBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Specifies the cursor assigned to the host control.
        /// </summary>
        Cursor MyOldCursor = Cursors.Default;
        /// <summary>
        /// Checks whether the cursor is still in the control.
        /// </summary>
        System.Timers.Timer MyHoverTimer = new System.Timers.Timer();
        /// <summary>
        /// Interval until the caption flashes.
        /// </summary>
        System.Timers.Timer MyCaptionTimer = new System.Timers.Timer();
        /// <summary>
        /// Interval until the EditBox flashes.
        /// </summary>
        System.Timers.Timer MyEditBoxTimer = new System.Timers.Timer();
        /// <summary>
        /// Indicates whether the control is selected.
        /// </summary>
        protected bool MySelected = false;
        /// <summary>
        /// Indicates whether a dropdown is visible or not.
        /// </summary>
        protected bool MyDropDownActive = false;
        /// <summary>
        /// Indicates whether the Caption is flashing.
        /// </summary>
        protected bool MyCaptionFlashState = false;
        /// <summary>
        /// Indicates how many times the Caption has been flashed.
        /// </summary>
        protected int MyCaptionFlashCounter = 0;
        /// <summary>
        /// Indicates whether the EditBox is flashing.
        /// </summary>
        protected bool MyEditBoxFlashState = false;
        /// <summary>
        /// Indicates how many times the EditBox has been flashed.
        /// </summary>
        protected int MyEditBoxFlashCounter = 0;
        /// <summary>
        /// Returns/sets hover mode.
        /// </summary>
        protected CaptionableControlHoverModes PHoverMode = CaptionableControlHoverModes.Standard;
        /// <summary>
        /// Indicates the EditBox State.
        /// </summary>
        internal ControlStates MyControlState;
        /// <summary>
        /// Indicates whether the mouse has entered the control.
        /// </summary>
        bool MouseEntered = false;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Initialize a new CaptionableControlBase object.
        /// </summary>
        public ELCaptionControlBase()
            : base()
        {
            // Must run first: MyTextBox has to exist before the edit box style is bound to it on
            // the following lines.
            this.InitializeComponent();
            // Both styles get this control as parent; the edit box style also gets the text box,
            // so later style changes can be pushed into it.
            PCaptionStyle.Parent = this;
            PEditBoxStyle.Parent = this;
            PEditBoxStyle.RefTextBox = MyTextBox;
            PEditBoxStyle.MyParent = this;
            // The outer control stays out of the tab order and the inner text box carries the tab
            // stop (see TabStop). Selectable still lets the outer control take focus, which
            // OnGotFocus hands on to the text box.
            base.TabStop = false;
            this.SetStyle(ControlStyles.Selectable, true);
            // ResizeRedraw is off, so OnSizeChanged invalidates explicitly instead.
            SetStyle(ControlStyles.ResizeRedraw, false);
            // Default caption flash look, a solid fill in a fixed color, used by DrawCaption when
            // the visual style is not the default one.
            PCaptionStyle.FlashStyle.SolidColor = Color.FromArgb(253, 240, 191);
            PCaptionStyle.FlashStyle.PaintType = Common.PaintTypes.Solid;
            // Intervals are in milliseconds: the hover exit check waits 25 ms, and each flash
            // half-cycle lasts 150 ms.
            MyHoverTimer.Interval = 25;
            MyCaptionTimer.Interval = 150;
            MyEditBoxTimer.Interval = 150;
            // System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject
            // is set. These handlers call refresh code that touches the control, so Elapsed is
            // marshalled to the control's UI thread.
            MyHoverTimer.SynchronizingObject = this;
            MyCaptionTimer.SynchronizingObject = this;
            MyEditBoxTimer.SynchronizingObject = this;
            // Each Elapsed handler stops its own timer first, so the timers act as one-shot timers
            // that are restarted only when more work remains.
            MyHoverTimer.Elapsed += new System.Timers.ElapsedEventHandler(MyHoverTimer_Elapsed);
            MyCaptionTimer.Elapsed += new System.Timers.ElapsedEventHandler(MyCaptionTimer_Elapsed);
            MyEditBoxTimer.Elapsed += new System.Timers.ElapsedEventHandler(MyEditBoxTimer_Elapsed);
        }

        #endregion

        #region "Destructor"

        /// <summary>
        /// Releases the unmanaged resources used by the CaptionableControlBase object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The timers, inner text box, cached paths and bitmaps are released only on explicit
            // disposal; the base class is called in both cases.
            if (disposing)
            {
                if (MyHoverTimer != null)
                {
                    if (MyHoverTimer.Enabled)
                    {
                        MyHoverTimer.Stop();
                    }
                    MyHoverTimer.Dispose();
                }
                if (MyCaptionTimer != null)
                {
                    if (MyCaptionTimer.Enabled)
                    {
                        MyCaptionTimer.Stop();
                    }
                    MyCaptionTimer.Dispose();
                }
                if (MyEditBoxTimer != null)
                {
                    if (MyEditBoxTimer.Enabled)
                    {
                        MyEditBoxTimer.Stop();
                    }
                    MyEditBoxTimer.Dispose();
                }
                if (MyTextBox != null)
                {
                    MyTextBox.Dispose();
                }
                if (MyGraphicsPath != null)
                {
                    MyGraphicsPath.Dispose();
                    // Clearing the field makes CheckPointInPath return false afterwards instead of
                    // using a disposed path.
                    MyGraphicsPath = null;
                }
                if (MyInnerGraphicsPath != null)
                {
                    MyInnerGraphicsPath.Dispose();
                }
                if (MySignImageBitmap != null)
                {
                    MySignImageBitmap.Dispose();
                }
                if (MyCaptionBitmap != null)
                {
                    MyCaptionBitmap.Dispose();
                }
                if (MyEditBoxBitmap != null)
                {
                    MyEditBoxBitmap.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Refresh"

        /// <summary>
        /// Recalculates the control size if needed and invalidates the control.
        /// </summary>
        public override void DoRefresh()
        {
            // Skipped while the base reports Initializing, so property assignments made during
            // initialization neither resize nor repaint.
            if (!Initializing)
            {
                if (PAutoSize)
                {
                    // Height is recomputed before invalidating, so the repaint already uses the
                    // new size.
                    this.CalculateControlSize();
                }
                // Invalidate(false) leaves child controls out; the background paint redraws the
                // caption and edit box around the inner text box.
                this.Invalidate(false);
            }
        }

        #endregion

        #region "Hidden ControlBase Members"

        /// <summary>
        /// Returns/sets BackgroundImageLayout;
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
                // Maps the Windows Forms layout onto the caption background image: Stretch and
                // Zoom both become Stretch, Tile becomes Tile, None becomes Normal sizing with
                // alignment untouched, and Center also centers the image. The base value is stored
                // for every layout.
                switch (value)
                {
                    case ImageLayout.Center:
                        this.PCaptionStyle.BackgroundImageStyle.SizeMode = v1.Common.SizeMode.Normal;
                        this.PCaptionStyle.BackgroundImageStyle.ImageAlign = ContentAlignment.MiddleCenter;
                        break;
                    case ImageLayout.None:
                        this.PCaptionStyle.BackgroundImageStyle.SizeMode = v1.Common.SizeMode.Normal;
                        break;
                    case ImageLayout.Stretch: case ImageLayout.Zoom:
                        this.PCaptionStyle.BackgroundImageStyle.SizeMode = v1.Common.SizeMode.Stretch;
                        break;
                    case ImageLayout.Tile:
                        this.PCaptionStyle.BackgroundImageStyle.SizeMode = v1.Common.SizeMode.Tile;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns/sets control cursor.
        /// </summary>
        [Browsable(false)]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                // Hidden from the property grid because OnMouseMove keeps switching the cursor
                // between the caption style cursor and the one saved in OnMouseEnter.
                base.Cursor = value;
            }
        }
        /// <summary>
        /// Returns/sets BackColor.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                // Always reports Transparent. A color assigned here is stored as the edit box back
                // color instead, so it shows only inside the edit box, while the control itself
                // stays transparent.
                return Color.Transparent;
            }
            set
            {
                PEditBoxStyle.BackColor = value;
                base.BackColor = Color.Transparent;
            }
        }
        /// <summary>
        /// Returns/sets BackgroundImage.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                // The background image belongs to the caption part and is painted inside the
                // caption border by DrawCaption.
                return PCaptionStyle.BackgroundImageStyle.Image;
            }
            set
            {
                PCaptionStyle.BackgroundImageStyle.Image = value;
            }
        }
        /// <summary>
        /// Returns/sets Font.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get
            {
                // Font lives on the edit box style, which OnCalculateTextBoxHeight also reads, so
                // with AutoSize on a font change alters the computed height on the next size
                // calculation.
                return PEditBoxStyle.Font;
            }
            set
            {
                PEditBoxStyle.Font = value;
            }
        }

        /// <summary>
        /// Returns/sets ForeColor.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                // ForeColor is stored on the edit box style and applied to the text box by
                // UpdateTextBox as the base text color.
                return PEditBoxStyle.ForeColor;
            }
            set
            {
                PEditBoxStyle.ForeColor = value;
            }
        }
        /// <summary>
        /// Gets/sets size.<br/>
        /// Note: If AutoSize is turned on, the height of the control will be recalculated.
        /// </summary>
        public new Size Size
        {
            get
            {
                // Passes straight to the base. With AutoSize on, the resulting OnSizeChanged
                // recomputes the height, so only the width of an assigned size is kept.
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// Indicates the Text of the Caption part.
        /// </summary>
        [Category("Appearance"), Description("Indicates the Text of the Caption part."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CaptionText
        {
            get
            {
                // The caption text is held by the caption text style and drawn by DrawCaption
                // inside the visible caption rectangle.
                return PCaptionStyle.TextStyle.Text;
            }
            set
            {
                PCaptionStyle.TextStyle.Text = value;
            }
        }

        #endregion

        #region "Additional Properties"

        /// <summary>
        /// Indicates the CaptionStyle of the Control.
        /// </summary>
        [Category("Appearance"), Description("Indicates the CaptionStyle of the Control.")]
        public v1.Common.CaptionStyle CaptionStyle
        {
            get
            {
                return PCaptionStyle;
            }
            set
            {
                // The new style must be re-parented to this control before the refresh. The value
                // must not be null, since the Parent assignment dereferences it.
                PCaptionStyle = value;
                PCaptionStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates the EditBoxStyle of the Control.
        /// </summary>
        [Category("Appearance"), Description("Indicates the EditBoxStyle of the Control.")]
        public v1.Common.EditBoxStyle EditBoxStyle
        {
            get
            {
                return PEditBoxStyle;
            }
            set
            {
                // A new edit box style is wired the same way as in the constructor: parent,
                // back-reference and text box. UpdateTextBox on the style then pushes its settings
                // into the text box before the refresh.
                PEditBoxStyle = value;
                PEditBoxStyle.Parent = this;
                PEditBoxStyle.RefTextBox = MyTextBox;
                PEditBoxStyle.MyParent = this;
                PEditBoxStyle.UpdateTextBox();
                DoRefresh();
            }
        }

        /// <summary>
        /// Enables automatic resizing of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Behavior"), Description("Enables automatic resizing of the control."), DefaultValue(true), Browsable(true)]
        public bool AutoSize
        {
            get
            {
                return PAutoSize;
            }
            set
            {
                // Turning AutoSize on resizes at once; turning it off keeps the current size and
                // adds no refresh.
                PAutoSize = value;
                if (PAutoSize)
                {
                    this.CalculateControlSize();
                }
            }
        }
        /// <summary>
        /// Indicates whether the Control can get in focus.
        /// </summary>
        public bool TabStop
        {
            get
            {
                return PTabStop;
            }
            // The stored value is applied to the inner text box, and base.TabStop is forced back
            // to false each time, so Tab lands on the text box rather than the outer control.
            // ChangeTabStop can set base.TabStop temporarily without touching this stored value.
            set
            {
                PTabStop = value;
                this.MyTextBox.TabStop = PTabStop;
                base.TabStop = false;
            }
        }

        /// <summary>
        /// Indicates the VisualStyle of the Control.
        /// </summary>
        [DefaultValue(ControlVisualStyles.Office2003), Category("Appearance"), Description("Indicates the VisualStyle of the Control.")]
        public ControlVisualStyles VisualStyle
        {
            get
            {
                return PVisualStyle;
            }
            set
            {
                PVisualStyle = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets/sets the starting point of text selected in the EditBox.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or Sets the starting point of text selected in the EditBox.")]
        public int SelectionStart
        {
            // SelectionStart, SelectionLength and SelectionText forward directly to the inner text
            // box with no checking of their own.
            get
            {
                return MyTextBox.SelectionStart;
            }
            set
            {
                MyTextBox.SelectionStart = value;
            }
        }
        /// <summary>
        /// Gets/sets the length of text selected in the EditBox.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or Sets the length of text selected in the EditBox.")]
        public int SelectionLength
        {
            get
            {
                return MyTextBox.SelectionLength;
            }
            set
            {
                MyTextBox.SelectionLength = value;
            }
        }
        /// <summary>
        /// Gets/sets a value indicating the text selected in the EditBox.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or Sets a value indicating the text selected in the EditBox.")]
        public string SelectionText
        {
            get
            {
                return MyTextBox.SelectedText;
            }
            set
            {
                MyTextBox.SelectedText = value;
            }
        }

        /// <summary>
        /// Indicates how the Hover effect will be applied to the control.
        /// </summary>
        [DefaultValue(CaptionableControlHoverModes.Standard), Category("Appearance"), Description("Indicates how the Hover effect will be applied to the control.")]
        public CaptionableControlHoverModes HoverMode
        {
            get
            {
                return PHoverMode;
            }
            set
            {
                // The mode is read by OnMouseMove to decide which area counts for hovering; the
                // refresh repaints with the new setting.
                PHoverMode = value;
                DoRefresh();
            }
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// Started by OnMouseLeave when the pointer is still inside the control bounds in Hover
        /// state, as happens when it moves onto the inner text box. If no MouseEnter on the control
        /// or text box has set MouseEntered within those 25 ms and the control is not focused,
        /// hover ends and the control repaints. MouseEntered is cleared either way so the next
        /// check starts fresh.
        /// </summary>
        private void MyHoverTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MyHoverTimer.Stop();
            if (!MouseEntered && MyControlState != ControlStates.Focus)
            {
                MyControlState = ControlStates.Default;
                this.DoRefresh();
            }
            MouseEntered = false;
        }
        /// <summary>
        /// Checks whether the Point is inside the visible control region or not.
        /// </summary>
        /// <param name="MyX">Specifies X coordinate of the point to check.</param>
        /// <param name="MyY">Specifies Y coordinate of the point to check.</param>
        protected bool CheckPointInPath(int MyX, int MyY)
        {
            // Tests a client point against the caption border path built by the last DrawCaption.
            // Before the first paint the path is empty, so every point tests false.
            if (MyGraphicsPath == null)
            {
                return false;
            }
            if (MyGraphicsPath.IsVisible(MyX, MyY))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Checks whether the given point is inside the graphics path.
        /// </summary>
        /// <param name="MyX">Specifies the X value.</param>
        /// <param name="MyY">Specifies the Y value.</param>
        protected bool CheckPointInEditBoxPath(int MyX, int MyY)
        {
            // The edit box path is built relative to the edit box bitmap's own origin, so the
            // point is shifted by the rectangle's location first. Example: edit box at (62, 2) and
            // point (70, 10) tests (8, 8). An empty rectangle, as before the first paint, gives
            // false.
            if (MyInnerGraphicsPath == null)
            {
                return false;
            }
            if (this.MyEditBoxRectangle != Rectangle.Empty)
            {
                if (MyInnerGraphicsPath.IsVisible(MyX - MyEditBoxRectangle.X, MyY - MyEditBoxRectangle.Y))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Called whenever the EnabledChanged event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Disabling moves to Disabled from any state. Enabling only leaves Disabled, going to
            // Focus if the text box still counts as selected and to Default otherwise. A
            // notification that changes nothing causes no refresh.
            base.OnEnabledChanged(e);
            if (!this.Enabled && MyControlState != ControlStates.Disabled)
            {
                MyControlState = ControlStates.Disabled;
                this.DoRefresh();
            }
            else if (this.Enabled && MyControlState == ControlStates.Disabled)
            {
                if (MySelected)
                {
                    MyControlState = ControlStates.Focus;
                }
                else
                {
                    MyControlState = ControlStates.Default;
                }
                this.DoRefresh();
            }
        }
        /// <summary>
        /// Called whenever the MouseMove event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While a dropdown is active the move is ignored entirely, including the base handler
            // and its MouseMove event.
            if (MyDropDownActive)
            {
                return;
            }
            base.OnMouseMove(e);
            // Inside the caption border path the caption style's cursor is shown; elsewhere the
            // cursor saved on mouse enter is restored.
            if (CheckPointInPath(e.X, e.Y))
            {
                this.Cursor = this.PCaptionStyle.Cursor;
            }
            else
            {
                this.Cursor = MyOldCursor;
            }
            // Standard mode hovers on the whole caption border path, EditBox mode only on the edit
            // box path. Hover is entered only from Default with no button pressed, so dragging or
            // a focused or disabled control keeps its state.
            if ((this.CheckPointInPath(e.X, e.Y) && PHoverMode == CaptionableControlHoverModes.Standard) ||
                (this.CheckPointInEditBoxPath(e.X, e.Y) && PHoverMode == CaptionableControlHoverModes.EditBox))
            {
                if (MyControlState == ControlStates.Default && e.Button == MouseButtons.None)
                {
                    MyControlState = ControlStates.Hover;
                    Refresh();
                }
            }
            else
            {
                // Outside the hover area the state falls back to Focus when selected and to
                // Default otherwise. Each branch compares first, so plain moves cause no repaint.
                // Refresh paints at once, unlike the invalidate in DoRefresh.
                if (MySelected && MyControlState != ControlStates.Focus)
                {
                    MyControlState = ControlStates.Focus;
                    Refresh();
                }
                else
                {
                    if (!MySelected && MyControlState != ControlStates.Default)
                    {
                        MyControlState = ControlStates.Default;
                        Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// Called whenever the MouseEnter event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // MouseEntered cancels a pending hover timeout in MyHoverTimer_Elapsed. The parent's
            // cursor, or this control's base cursor when there is no parent, is saved for
            // OnMouseMove to restore outside the caption.
            if (MyDropDownActive)
            {
                return;
            }
            MouseEntered = true;
            base.OnMouseEnter(e);
            if (this.Parent != null)
            {
                MyOldCursor = this.Parent.Cursor;
            }
            else
            {
                MyOldCursor = base.Cursor;
            }
        }
        /// <summary>
        /// Called whenever the MouseLeave event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Decides from the actual pointer position whether the pointer really left. The test
            // uses strict bounds, so row 0 and column 0 count as outside. Inside, for example over
            // the inner text box, a Hover state gets the delayed timer check. Outside, the state
            // drops at once to Focus when selected and to Default otherwise.
            if (MyDropDownActive)
            {
                return;
            }
            MouseEntered = false;
            base.OnMouseLeave(e);
            Point MyPoint = this.PointToClient(System.Windows.Forms.Cursor.Position);
            if (MyPoint.X > 0 && MyPoint.X < this.Width && MyPoint.Y > 0 && MyPoint.Y < this.Height)
            {
                if (MyControlState == ControlStates.Hover)
                {
                    MyHoverTimer.Start();
                }
            }
            else if (MySelected)
            {
                MyControlState = ControlStates.Focus;
                Refresh();
            }
            else
            {
                MyControlState = ControlStates.Default;
                Refresh();
            }
        }
        /// <summary>
        /// Entering the text box marks the control selected and puts it in Focus, overriding any
        /// hover, and repaints at once.
        /// </summary>
        private void MyTextBox_Enter(object sender, EventArgs e)
        {
            MySelected = true;
            if (MyControlState != ControlStates.Focus)
            {
                MyControlState = ControlStates.Focus;
            }
            Refresh();
        }
        /// <summary>
        /// The pointer over the text box counts as being over the control. MouseEntered keeps a
        /// pending hover check from ending hover, and Hover is set unless the control is already
        /// focused or hovering.
        /// </summary>
        private void MyTextBox_MouseEnter(object sender, EventArgs e)
        {
            MouseEntered = true;
            if (MyControlState != ControlStates.Focus && MyControlState != ControlStates.Hover)
            {
                MyControlState = ControlStates.Hover;
                Refresh();
            }
        }
        /// <summary>
        /// When focus leaves the text box, the state becomes Hover if the pointer is still inside
        /// the bounds. Any state other than Hover becomes Default, so Focus never survives.
        /// MySelected is cleared in every case.
        /// </summary>
        private void MyTextBox_Leave(object sender, EventArgs e)
        {
            Point MyPoint = this.PointToClient(System.Windows.Forms.Cursor.Position);
            if (MyPoint.X > 0 && MyPoint.X < this.Width && MyPoint.Y > 0 && MyPoint.Y < this.Height)
            {
                if (MyControlState != ControlStates.Hover)
                {
                    MyControlState = ControlStates.Hover;
                }
            }
            if (MyControlState != ControlStates.Hover)
            {
                MyControlState = ControlStates.Default;
            }
            MySelected = false;
            Refresh();
        }
        private void MyTextBox_MouseLeave(object sender, EventArgs e)
        {
            // Routes through OnMouseLeave, so the same bounds test decides whether hover ends, and
            // this control's MouseLeave event is raised as well.
            this.OnMouseLeave(e);
        }
        /// <summary>
        /// Called whenever the LostFocus event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Switches to Hover only when the pointer is still inside the bounds. Otherwise the
            // state is left for MyTextBox_Leave and the mouse handlers to settle.
            Point MyPoint = PointToClient(System.Windows.Forms.Cursor.Position);
            if (MyPoint.X > 0 && MyPoint.X < this.Width && MyPoint.Y > 0 && MyPoint.Y < this.Height)
            {
                if (MyControlState != ControlStates.Hover)
                {
                    MyControlState = ControlStates.Hover;
                }
                this.DoRefresh();
            }
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Called whenever the GotFocus event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus given to the outer control is passed on to a visible inner text box, whose
            // Enter event then sets the Focus state.
            if (MyTextBox.Visible)
            {
                MyTextBox.Focus();
            }
            base.OnGotFocus(e);
        }
        private void MyCaptionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped before the step, and StepCaptionFlash restarts it only while
            // steps remain.
            MyCaptionTimer.Stop();
            this.StepCaptionFlash();
        }
        /// <summary>
        /// Each call toggles the caption flash and repaints, and the counter counts only on-phases.
        /// The timer restarts while fewer than five on-phases have run or the flash is on, so the
        /// run always ends in the off state. Started from FlashCaption this gives five on and five
        /// off phases: the first runs at once and nine follow the 150 ms ticks, about 1350 ms in
        /// all.
        /// </summary>
        private void StepCaptionFlash()
        {
            if (!MyCaptionFlashState)
            {
                MyCaptionFlashState = true;
                this.DoRefresh();
                MyCaptionFlashCounter += 1;
            }
            else
            {
                MyCaptionFlashState = false;
                this.DoRefresh();
            }
            if (MyCaptionFlashCounter < 5 || MyCaptionFlashState == true)
            {
                MyCaptionTimer.Start();
            }
        }
        private void MyEditBoxTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Same one-shot pattern as the caption timer.
            MyEditBoxTimer.Stop();
            this.StepEditBoxFlash();
        }
        /// <summary>
        /// Same five-cycle scheme as StepCaptionFlash. Turning the flash on uses the full
        /// DoRefresh, while turning it off passes MyEditBoxRectangle to the DoRefresh overload that
        /// takes a rectangle. OnPaintBackground only redraws the edit box where the clip touches
        /// it.
        /// </summary>
        private void StepEditBoxFlash()
        {
            if (!MyEditBoxFlashState)
            {
                MyEditBoxFlashState = true;
                this.DoRefresh();
                MyEditBoxFlashCounter += 1;
            }
            else
            {
                MyEditBoxFlashState = false;
                this.DoRefresh(MyEditBoxRectangle);
            }
            if (MyEditBoxFlashCounter < 5 || MyEditBoxFlashState == true)
            {
                MyEditBoxTimer.Start();
            }
        }
        /// <summary>
        /// Relayed key events call base.OnKeyDown, OnKeyPress and OnKeyUp directly rather than the
        /// virtual methods, so overrides in classes derived from this one are bypassed while event
        /// subscribers still get the event.
        /// </summary>
        private void MyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
        private void MyTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
        private void MyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }
        private void MyTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
        /// <summary>
        /// Called whenever the SizeChanged event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // With AutoSize on, the height is reset before the base raises SizeChanged. The
            // CalculatingSize guard stops the nested SizeChanged caused by that reset from
            // recursing. An explicit invalidate is needed because ResizeRedraw is off.
            if (PAutoSize)
            {
                this.CalculateControlSize();
            }
            base.OnSizeChanged(e);
            this.Invalidate(false);
        }
        private void MyTextBox_TextChanged(object sender, EventArgs e)
        {
            // Text typed in the inner text box is reported as this control's TextChanged.
            this.OnTextChanged(e);
        }
        /// <summary>
        /// Called whenever the PaintBackground message is received.
        /// </summary>
        /// <param name="pevent">Contains data of the given event.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Layout is rebuilt on every background paint, before anything is drawn.
            // MyClientRectangle is the reference rectangle given to the border styles: text height
            // plus 8, or Height - 4 when AutoSize is off and the control is no taller. Example:
            // font 13 gives 21; with AutoSize off and Height 20, 16 <= 21 so Height - 4 = 16 is
            // used.
            Rectangle MyClientRectangle = Rectangle.Empty;
            if (!PAutoSize && Height - 4 <= OnCalculateTextBoxHeight() + MyTextEditBoxHeight)
            {
                MyClientRectangle = new Rectangle(0, 0, Width, Height - 4);
            }
            else
            {
                MyClientRectangle = new Rectangle(0, 0, Width, OnCalculateTextBoxHeight() + MyTextEditBoxHeight);
            }
            // The edit box starts as the whole control and the sign image as empty; the steps
            // below cut out the caption and sign image. With the caption hidden, the edit box
            // keeps the whole control.
            this.MyEditBoxRectangle = new Rectangle(0, 0, this.Width, this.Height);
            MySignImageRectangle = Rectangle.Empty;
            // A subclass may adjust this rectangle; the result is passed as the inner rectangle to
            // DrawCaption and DrawEditBox.
            this.MyDistanceRectangle = OnUpdateDistanceRectangle(MyClientRectangle);
            // Applies the state's colors and font to the text box before drawing, so it matches
            // MyControlState on every paint.
            this.UpdateTextBox();
            base.OnPaintBackground(pevent);
            if (PCaptionStyle.Visible)
            {
                // When the edit box's left border corners differ from the caption's, the edit box
                // is narrowed to start at the caption's inner left edge. The cases below keep this
                // reduced width.
                Rectangle MyOldRectangle = PCaptionStyle.BorderStyle.GetInnerRectangle(MyEditBoxRectangle, MyClientRectangle);
                if (PEditBoxStyle.BorderStyle.BorderShape.BottomLeft != PCaptionStyle.BorderStyle.BorderShape.BottomLeft ||
                    PEditBoxStyle.BorderStyle.BorderShape.TopLeft != PCaptionStyle.BorderStyle.BorderShape.TopLeft)
                {
                    MyEditBoxRectangle.Width -= (MyOldRectangle.Left - MyEditBoxRectangle.Left);
                    MyEditBoxRectangle.X = MyOldRectangle.X;
                }
                // RtlSideAlignment swaps Left and Right under right-to-left layout, so the cases
                // below work on the mirrored side.
                switch (this.RtlSideAlignment(PCaptionStyle.CaptionAlignment))
                {
                    case Common.SideAlignment.Bottom:
                        // Caption below: the edit box sits at the top with a 2 px margin. If the
                        // control is shorter than CaptionSize + 2 + 8 + font height, the edit box
                        // keeps its minimum height of font + 10 and the caption gets the rest.
                        // Otherwise it fills all but the caption and 4 px. Example: Height 60,
                        // CaptionSize 20, font 13 means 60 >= 43, so the height is 60 - 4 - 20 =
                        // 36.
                        if (Height < PCaptionStyle.CaptionSize + 2 + MyTextEditBoxHeight + MyTextBox.Font.Height)
                        {
                            this.MyEditBoxRectangle = new Rectangle(2, 2, this.MyEditBoxRectangle.Width - 4, MyTextBox.Font.Height + 2 + MyTextEditBoxHeight);
                        }
                        else
                        {
                            this.MyEditBoxRectangle = new Rectangle(2, 2, this.MyEditBoxRectangle.Width - 4, Height - 4 - PCaptionStyle.CaptionSize);
                        }
                        break;
                    case Common.SideAlignment.Left:
                        {
                            // Starts from the current edit box rectangle, lets OnPositionTextBox
                            // adjust the size, and subtracts the sign image's square side from the
                            // width when there is one. The caption width is CaptionSize, unless
                            // the remaining width minus the font height is too small, in which
                            // case it shrinks so at least the font height is left. Example: width
                            // 200, height 25, sign image, font 13: 200 - 25 - 13 = 162 > 60, so
                            // the caption takes 60.
                            Rectangle MyEditBoxRectangle2 = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width, MyEditBoxRectangle.Height);
                            PositionTextBoxEventArgs MyPositionTextBoxEventArgs = new PositionTextBoxEventArgs();
                            MyPositionTextBoxEventArgs.TextBoxRectangle = MyEditBoxRectangle2;
                            MyPositionTextBoxEventArgs.Size = MyEditBoxRectangle2.Size;
                            MyPositionTextBoxEventArgs.Location = MyEditBoxRectangle2.Location;
                            this.OnPositionTextBox(MyPositionTextBoxEventArgs);
                            if (PCaptionStyle.SignImageStyle.Image != null || (PCaptionStyle.SignImageStyle.ImageIndex > -1 && PCaptionStyle.SignImageStyle.ImageList != null))
                            {
                                if (MyEditBoxRectangle.Height > MyEditBoxRectangle.Width)
                                {
                                    MyPositionTextBoxEventArgs.Size = new Size(MyPositionTextBoxEventArgs.Size.Width - MyEditBoxRectangle.Width, MyPositionTextBoxEventArgs.Size.Height);
                                }
                                else
                                {
                                    MyPositionTextBoxEventArgs.Size = new Size(MyPositionTextBoxEventArgs.Size.Width - MyEditBoxRectangle.Height, MyPositionTextBoxEventArgs.Size.Height);
                                }
                            }
                            int MyCaptionX = 0;
                            if (MyPositionTextBoxEventArgs.Size.Width - MyTextBox.Font.Height > PCaptionStyle.CaptionSize)
                            {
                                MyCaptionX = PCaptionStyle.CaptionSize;
                            }
                            else
                            {
                                MyCaptionX = MyPositionTextBoxEventArgs.Size.Width - MyTextBox.Font.Height;
                            }
                            if (this.RtlSideAlignment(PCaptionStyle.CaptionAlignment) == Common.SideAlignment.Left)
                            {
                                // The edit box begins 2 px after the caption. In the example above
                                // it sits at x 62 and is 200 - 60 - 4 = 136 px wide.
                                this.MyEditBoxRectangle = new Rectangle(MyCaptionX + 2, 2, MyEditBoxRectangle.Width - MyCaptionX - 4, Height - 4);
                            }
                            else
                            {
                                this.MyEditBoxRectangle = new Rectangle(2, 2, MyEditBoxRectangle.Width - MyCaptionX - 4, Height - 4);
                            }
                        }
                        break;
                    case Common.SideAlignment.Right:
                        {
                            // Same width calculation as the Left case.
                            Rectangle MyEditBoxRectangle2 = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width, MyEditBoxRectangle.Height);
                            PositionTextBoxEventArgs MyPositionTextBoxEventArgs = new PositionTextBoxEventArgs();
                            MyPositionTextBoxEventArgs.TextBoxRectangle = MyEditBoxRectangle2;
                            MyPositionTextBoxEventArgs.Size = MyEditBoxRectangle2.Size;
                            MyPositionTextBoxEventArgs.Location = MyEditBoxRectangle2.Location;
                            this.OnPositionTextBox(MyPositionTextBoxEventArgs);
                            if (PCaptionStyle.SignImageStyle.Image != null || (PCaptionStyle.SignImageStyle.ImageIndex > -1 && PCaptionStyle.SignImageStyle.ImageList != null))
                            {
                                if (MyEditBoxRectangle.Height > MyEditBoxRectangle.Width)
                                {
                                    MyPositionTextBoxEventArgs.Size = new Size(MyPositionTextBoxEventArgs.Size.Width - MyEditBoxRectangle.Width, MyPositionTextBoxEventArgs.Size.Height);
                                }
                                else
                                {
                                    MyPositionTextBoxEventArgs.Size = new Size(MyPositionTextBoxEventArgs.Size.Width - MyEditBoxRectangle.Height, MyPositionTextBoxEventArgs.Size.Height);
                                }
                            }
                            int MyCaptionX = 0;
                            if (MyPositionTextBoxEventArgs.Size.Width - MyTextBox.Font.Height > PCaptionStyle.CaptionSize)
                            {
                                MyCaptionX = PCaptionStyle.CaptionSize;
                            }
                            else
                            {
                                MyCaptionX = MyPositionTextBoxEventArgs.Size.Width - MyTextBox.Font.Height;
                            }
                            if (this.RtlSideAlignment(PCaptionStyle.CaptionAlignment) == Common.SideAlignment.Left)
                            {
                                this.MyEditBoxRectangle = new Rectangle(MyCaptionX + 2, 2, MyEditBoxRectangle.Width - MyCaptionX - 4, Height - 4);
                            }
                            else
                            {
                                // The edit box starts at x 2, and the caption takes the right-hand
                                // part of the control.
                                this.MyEditBoxRectangle = new Rectangle(2, 2, MyEditBoxRectangle.Width - MyCaptionX - 4, Height - 4);
                            }
                        }
                        break;
                    case Common.SideAlignment.Top:
                        // Caption above: the edit box sits at the bottom. When the control is too
                        // short, it gets height font + 10 at y = Height - font - 12, so its bottom
                        // ends 2 px above the control's bottom. Otherwise it starts at y =
                        // CaptionSize and runs to 2 px from the bottom.
                        if (Height < PCaptionStyle.CaptionSize + 2 + MyTextEditBoxHeight + MyTextBox.Font.Height)
                        {
                            this.MyEditBoxRectangle = new Rectangle(2, Height - MyTextBox.Font.Height - 4 - 8, this.MyEditBoxRectangle.Width - 4, MyTextBox.Font.Height + 2 + MyTextEditBoxHeight);
                        }
                        else
                        {
                            this.MyEditBoxRectangle = new Rectangle(2, PCaptionStyle.CaptionSize, this.MyEditBoxRectangle.Width - 4, Height - PCaptionStyle.CaptionSize - 2);
                        }
                        break;
                }
                // A sign image exists when an Image is set directly or an ImageList is given with
                // a non-negative index. Its square, sized by the edit box's shorter side, is cut
                // from the left or right end of the edit box after right-to-left translation.
                // Example: a 136x21 edit box with the image on the right gives a 21x21 square at
                // Right - 21, leaving the edit box 115 px wide.
                if (PCaptionStyle.SignImageStyle.Image != null || (PCaptionStyle.SignImageStyle.ImageIndex > -1 && PCaptionStyle.SignImageStyle.ImageList != null))
                {
                    if (this.MyEditBoxRectangle.Height > this.MyEditBoxRectangle.Width)
                    {
                        if (this.RtlTranslateLeftRight(PCaptionStyle.SignImageStyle.ImagePosition) == Common.SignImagePositions.Left)
                        {
                            MySignImageRectangle = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width, MyEditBoxRectangle.Width);
                            MyEditBoxRectangle = new Rectangle(MyEditBoxRectangle.Left + MySignImageRectangle.Width, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyEditBoxRectangle.Height);
                        }
                        else
                        {
                            MySignImageRectangle = new Rectangle(MyEditBoxRectangle.Right - MyEditBoxRectangle.Width, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width, MyEditBoxRectangle.Width);
                            MyEditBoxRectangle = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyEditBoxRectangle.Height);
                        }
                    }
                    else
                    {
                        if (this.RtlTranslateLeftRight(PCaptionStyle.SignImageStyle.ImagePosition) == Common.SignImagePositions.Left)
                        {
                            MySignImageRectangle = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Height, MyEditBoxRectangle.Height);
                            MyEditBoxRectangle = new Rectangle(MyEditBoxRectangle.Left + MySignImageRectangle.Width, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyEditBoxRectangle.Height);
                        }
                        else
                        {
                            MySignImageRectangle = new Rectangle(MyEditBoxRectangle.Right - MyEditBoxRectangle.Height, MyEditBoxRectangle.Top, MyEditBoxRectangle.Height, MyEditBoxRectangle.Height);
                            MyEditBoxRectangle = new Rectangle(MyEditBoxRectangle.Left, MyEditBoxRectangle.Top, MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyEditBoxRectangle.Height);
                        }
                    }
                }
            }
            if (PCaptionStyle.Visible)
            {
                // Second pass: the visible caption rectangle, where foreground image and text go,
                // is the caption border's inner rectangle minus the edit box, and for side
                // captions also minus the sign image. Bottom starts below the edit box height, Top
                // is shortened by it, Left keeps its left edge, and Right is shifted past the edit
                // box.
                Rectangle MyInnerRectangle = PCaptionStyle.BorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height), MyClientRectangle);
                MyVisibleCaptionRectangle = MyInnerRectangle;
                switch (this.RtlSideAlignment(PCaptionStyle.CaptionAlignment))
                {
                    case Common.SideAlignment.Bottom:
                        MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top + MyEditBoxRectangle.Height, MyInnerRectangle.Width, MyInnerRectangle.Height - MyEditBoxRectangle.Height);
                        break;
                    case Common.SideAlignment.Left:
                        if (MySignImageRectangle != Rectangle.Empty)
                        {
                            MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyInnerRectangle.Height);
                        }
                        else
                        {
                            MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width - MyEditBoxRectangle.Width, MyInnerRectangle.Height);
                        }
                        break;
                    case Common.SideAlignment.Right:
                        if (MySignImageRectangle != Rectangle.Empty)
                        {
                            MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left + MyEditBoxRectangle.Width + MySignImageRectangle.Width, MyInnerRectangle.Top, MyInnerRectangle.Width - MyEditBoxRectangle.Width - MySignImageRectangle.Width, MyInnerRectangle.Height);
                        }
                        else
                        {
                            MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left + MyEditBoxRectangle.Width, MyInnerRectangle.Top, MyInnerRectangle.Width - MyEditBoxRectangle.Width, MyInnerRectangle.Height);
                        }
                        break;
                    case Common.SideAlignment.Top:
                        MyVisibleCaptionRectangle = new Rectangle(MyInnerRectangle.Left, MyInnerRectangle.Top, MyInnerRectangle.Width, MyInnerRectangle.Height - MyEditBoxRectangle.Height);
                        break;
                }
                // The caption background is painted across the whole control, and the edit box is
                // drawn on top of it afterwards.
                this.DrawCaption(pevent.Graphics, new Rectangle(0, 0, Width, Height), MyDistanceRectangle, MyVisibleCaptionRectangle);
            }
            // The edit box and sign image are redrawn only when the invalidated area touches them,
            // which lets a partial refresh of the edit box skip the rest.
            if (pevent.ClipRectangle.IntersectsWith(MyEditBoxRectangle))
            {
                DrawEditBox(pevent.Graphics, MyEditBoxRectangle, MyDistanceRectangle);
            }
            if (PCaptionStyle.SignImageStyle.Image != null || (PCaptionStyle.SignImageStyle.ImageIndex > -1 && PCaptionStyle.SignImageStyle.ImageList != null))
            {
                if (PCaptionStyle.Visible)
                {
                    if (pevent.ClipRectangle.IntersectsWith(MySignImageRectangle))
                    {
                        bool MyPaintedOnce = false;
                        // The sign image bitmap is reused and recreated only when the rectangle
                        // size changes. A reused bitmap is cleared first so earlier pixels don't
                        // show through transparent parts, and the image is painted at the bitmap
                        // origin and copied unscaled.
                        if (MySignImageBitmap.Size.Width != MySignImageRectangle.Width || MySignImageBitmap.Size.Height != MySignImageRectangle.Height)
                        {
                            MySignImageBitmap.Dispose();
                            MySignImageBitmap = new Bitmap(MySignImageRectangle.Width, MySignImageRectangle.Height);
                            MyPaintedOnce = true;
                        }
                        Graphics g = Graphics.FromImage(MySignImageBitmap);
                        if (!MyPaintedOnce)
                        {
                            g.Clear(Color.Transparent);
                        }
                        this.PCaptionStyle.SignImageStyle.Paint(g, new Rectangle(0, 0, MySignImageRectangle.Width, MySignImageRectangle.Height));
                        pevent.Graphics.DrawImageUnscaled(MySignImageBitmap, MySignImageRectangle.Left, MySignImageRectangle.Top);
                        g.Dispose();
                    }
                }
            }
        }
        private void DrawCaption(Graphics MyRefGraphics, Rectangle MyCaptionRectangle, Rectangle MyInnerRectangle, Rectangle MyVisibleCaptionRectangle)
        {
            // Clones of each caption sub-style take the state style's overrides, so the configured
            // styles stay untouched; all clones are disposed at the end. Default state uses the
            // clones unchanged.
            v1.Common.PaintStyle MyPaintStyle = (v1.Common.PaintStyle)PCaptionStyle.BackgroundStyle.Clone();
            v1.Common.BorderStyle MyBorderStyle = (v1.Common.BorderStyle)PCaptionStyle.BorderStyle.Clone();
            v1.Common.TextStyle MyTextStyle = (v1.Common.TextStyle)PCaptionStyle.TextStyle.Clone();
            v1.Common.BackgroundImageStyle MyBackgroundImageStyle = (v1.Common.BackgroundImageStyle)PCaptionStyle.BackgroundImageStyle.Clone();
            v1.Common.ForegroundImageStyle MyForegroundImageStyle = (v1.Common.ForegroundImageStyle)PCaptionStyle.ForegroundImageStyle.Clone();
            switch (MyControlState)
            {
                case ControlStates.Disabled:
                    PCaptionStyle.StateStyles.DisabledStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    PCaptionStyle.StateStyles.DisabledStyle.UpdateBorderStyle(MyBorderStyle);
                    PCaptionStyle.StateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    PCaptionStyle.StateStyles.DisabledStyle.UpdatePaintStyle(MyPaintStyle);
                    PCaptionStyle.StateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Focus:
                    PCaptionStyle.StateStyles.FocusStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    PCaptionStyle.StateStyles.FocusStyle.UpdateBorderStyle(MyBorderStyle);
                    PCaptionStyle.StateStyles.FocusStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    PCaptionStyle.StateStyles.FocusStyle.UpdatePaintStyle(MyPaintStyle);
                    PCaptionStyle.StateStyles.FocusStyle.UpdateTextStyle(MyTextStyle);
                    break;
                case ControlStates.Hover:
                    PCaptionStyle.StateStyles.HoverStyle.UpdateBackgroundImageStyle(MyBackgroundImageStyle);
                    PCaptionStyle.StateStyles.HoverStyle.UpdateBorderStyle(MyBorderStyle);
                    PCaptionStyle.StateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
                    PCaptionStyle.StateStyles.HoverStyle.UpdatePaintStyle(MyPaintStyle);
                    PCaptionStyle.StateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
                    break;
            }
            // The border path is replaced on every draw. GetGraphicsPath builds it for the whole
            // control, and CheckPointInPath and OnClick hit-test against it until the next paint.
            this.MyGraphicsPath.Reset();
            bool MyPaintedOnce = false;
            // The bitmap is one pixel larger than the rectangle on each axis and is recreated only
            // when that size changes. Otherwise it is cleared to transparent before reuse.
            if (MyCaptionBitmap.Size.Width != MyCaptionRectangle.Width + 1 || MyCaptionBitmap.Size.Height != MyCaptionRectangle.Height + 1)
            {
                MyCaptionBitmap.Dispose();
                MyCaptionBitmap = new Bitmap(MyCaptionRectangle.Width + 1, MyCaptionRectangle.Height + 1);
                MyPaintedOnce = true;
            }
            Graphics g = Graphics.FromImage(MyCaptionBitmap);
            if (!MyPaintedOnce)
            {
                g.Clear(Color.Transparent);
            }
            if (this.MyGraphicsPath != null)
                this.MyGraphicsPath.Dispose();
            this.MyGraphicsPath = MyBorderStyle.GetGraphicsPath(MyCaptionRectangle, MyInnerRectangle);
            // Flashing overrides the state: the flash style is painted, with the Hover scheme
            // under the default visual style. Otherwise a non-transparent background under the
            // default visual style uses scheme painting for the current state, and any other case
            // paints the state-adjusted style plainly.
            if (MyCaptionFlashState)
            {
                if (PVisualStyle == ControlVisualStyles.Office2003)
                {
                    PCaptionStyle.FlashStyle.PaintOffice2003(g, MyCaptionRectangle, PCaptionStyle.Office2003Scheme, ControlStates.Hover);
                }
                else
                {
                    PCaptionStyle.FlashStyle.Paint(g, MyCaptionRectangle);
                }
            }
            else if (PVisualStyle == ControlVisualStyles.Office2003 && PCaptionStyle.BackgroundStyle.PaintType != Common.PaintTypes.Transparent)
            {
                MyPaintStyle.PaintOffice2003(g, MyCaptionRectangle, PCaptionStyle.Office2003Scheme, MyControlState);
            }
            else
            {
                MyPaintStyle.Paint(g, MyCaptionRectangle);
            }
            // The background image is painted into the bitmap inside the border's inner rectangle,
            // honoring right-to-left layout.
            Rectangle MyCaptionInnerRectangle = MyBorderStyle.GetInnerRectangle(MyCaptionRectangle, MyInnerRectangle);
            MyBackgroundImageStyle.Paint(g, MyCaptionInnerRectangle, this.RightToLeft, MyCaptionInnerRectangle);
            // The bitmap becomes a texture brush that fills the border path, so the caption
            // background takes the border's shape. The border paint gets the same brush, and the
            // foreground image and text are then drawn straight onto the target in the visible
            // caption rectangle.
            TextureBrush MyTextureBrush = new TextureBrush(MyCaptionBitmap);
            MyRefGraphics.FillPath(MyTextureBrush, MyGraphicsPath);
            MyBorderStyle.Paint(MyRefGraphics, MyCaptionRectangle, MyInnerRectangle, MyTextureBrush, (PVisualStyle == ControlVisualStyles.Office2003), Common.Office2003BorderColors.MenuBorder);
            MyForegroundImageStyle.Paint(MyRefGraphics, MyVisibleCaptionRectangle, this.RightToLeft);
            MyTextStyle.Paint(MyRefGraphics, MyVisibleCaptionRectangle, this.RightToLeft);
            g.Dispose();
            MyTextureBrush.Dispose();
            MyPaintStyle.Dispose(); MyBorderStyle.Dispose(); MyTextStyle.Dispose(); MyBackgroundImageStyle.Dispose(); MyForegroundImageStyle.Dispose();
        }
        private void DrawEditBox(Graphics MyRefGraphics, Rectangle MyEditBoxRectangle, Rectangle MyInnerRectangle)
        {
            // An edit box with zero or negative size, for example when the caption takes all the
            // width, is not drawn, and the text box is not moved either.
            if (MyEditBoxRectangle.Width <= 0 || MyEditBoxRectangle.Height <= 0)
            {
                return;
            }
            // State overrides apply only when set: border color and back color when not Empty,
            // border type when not None. Default state uses the base edit box style.
            v1.Common.BorderStyle MyBorderStyle = (v1.Common.BorderStyle)PEditBoxStyle.BorderStyle.Clone();
            Color MyBackColor = this.PEditBoxStyle.BackColor;
            switch (MyControlState)
            {
                case ControlStates.Disabled:
                    if (PEditBoxStyle.StateStyles.DisabledStyle.BorderColor != Color.Empty)
                    {
                        MyBorderStyle.BorderColor = PEditBoxStyle.StateStyles.DisabledStyle.BorderColor;
                    }
                    if (PEditBoxStyle.StateStyles.DisabledStyle.BorderType != Common.BorderTypes.None)
                    {
                        MyBorderStyle.BorderType = PEditBoxStyle.StateStyles.DisabledStyle.BorderType;
                    }
                    if (PEditBoxStyle.StateStyles.DisabledStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.DisabledStyle.BackColor;
                    }
                    break;
                case ControlStates.Focus:
                    if (PEditBoxStyle.StateStyles.FocusStyle.BorderColor != Color.Empty)
                    {
                        MyBorderStyle.BorderColor = PEditBoxStyle.StateStyles.FocusStyle.BorderColor;
                    }
                    if (PEditBoxStyle.StateStyles.FocusStyle.BorderType != Common.BorderTypes.None)
                    {
                        MyBorderStyle.BorderType = PEditBoxStyle.StateStyles.FocusStyle.BorderType;
                    }
                    if (PEditBoxStyle.StateStyles.FocusStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.FocusStyle.BackColor;
                    }
                    break;
                case ControlStates.Hover:
                    if (PEditBoxStyle.StateStyles.HoverStyle.BorderColor != Color.Empty)
                    {
                        MyBorderStyle.BorderColor = PEditBoxStyle.StateStyles.HoverStyle.BorderColor;
                    }
                    if (PEditBoxStyle.StateStyles.HoverStyle.BorderType != Common.BorderTypes.None)
                    {
                        MyBorderStyle.BorderType = PEditBoxStyle.StateStyles.HoverStyle.BorderType;
                    }
                    if (PEditBoxStyle.StateStyles.HoverStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.HoverStyle.BackColor;
                    }
                    break;
            }
            // Records the state color chosen, even while flashing.
            MyLastEditBoxColor = MyBackColor;
            MyInnerGraphicsPath.Reset();
            bool MyPaintedOnce = false;
            // The bitmap is one pixel larger than the edit box on each axis and is recreated only
            // on a size change. It is cleared before every draw.
            if (MyEditBoxBitmap.Size.Width != MyEditBoxRectangle.Width + 1 || MyEditBoxBitmap.Size.Height != MyEditBoxRectangle.Height + 1)
            {
                MyEditBoxBitmap.Dispose();
                MyEditBoxBitmap = new Bitmap(MyEditBoxRectangle.Width + 1, MyEditBoxRectangle.Height + 1);
            }
            Graphics g = Graphics.FromImage(MyEditBoxBitmap);
            if (!MyPaintedOnce)
            {
                g.Clear(Color.Transparent);
            }
            if (this.MyInnerGraphicsPath != null)
                this.MyInnerGraphicsPath.Dispose();
            // The edit box path is built at local origin (0, 0), which is why
            // CheckPointInEditBoxPath shifts the point by the edit box location.
            this.MyInnerGraphicsPath = MyBorderStyle.GetGraphicsPath(new Rectangle(0, 0, MyEditBoxRectangle.Width, MyEditBoxRectangle.Height), MyInnerRectangle);
            SolidBrush MyBrush = new SolidBrush(MyBackColor);
            // While flashing, the fill and the text box back color both take the flash color: a
            // fixed color under the default visual style, FlashBackColor otherwise. Without a
            // flash the text box gets the state color back, assigned only when it differs.
            if (MyEditBoxFlashState)
            {
                if (PVisualStyle == ControlVisualStyles.Office2003)
                {
                    MyBrush.Color = Color.FromArgb(253, 240, 191);
                }
                else
                {
                    MyBrush.Color = PEditBoxStyle.FlashBackColor;
                }
                this.MyTextBox.BackColor = MyBrush.Color;
            }
            else
            {
                if (MyTextBox.BackColor != MyBackColor)
                {
                    MyTextBox.BackColor = MyBackColor;
                }
            }
            g.FillPath(MyBrush, MyInnerGraphicsPath);
            MyBorderStyle.Paint(g, new Rectangle(0, 0, MyEditBoxRectangle.Width, MyEditBoxRectangle.Height), MyInnerRectangle, MyBrush, (PVisualStyle == ControlVisualStyles.Office2003), Common.Office2003BorderColors.ToolStripEnd);
            MyRefGraphics.DrawImageUnscaled(MyEditBoxBitmap, MyEditBoxRectangle.Left, MyEditBoxRectangle.Top);
            // The text box area is the inner rectangle of the base edit box border, not of the
            // state-adjusted clone. With AutoSize it is one line high and centered: an inner
            // height of 17 with a 13 px font gives a 2 px offset. Without AutoSize a multiline box
            // fills the area, and a single line is centered if there is room and fills the area
            // otherwise.
            Rectangle MyTextBoxRectangle = PEditBoxStyle.BorderStyle.GetInnerRectangle(MyEditBoxRectangle, MyInnerRectangle);
            PositionTextBoxEventArgs MyPositionTextBoxEventArgs = new PositionTextBoxEventArgs();
            if (PAutoSize)
            {
                MyPositionTextBoxEventArgs.Size = new Size(MyTextBoxRectangle.Width, MyTextBox.Font.Height);
                MyPositionTextBoxEventArgs.Location = new Point(MyTextBoxRectangle.X, ((MyTextBoxRectangle.Height - MyTextBox.Font.Height) / 2) + MyTextBoxRectangle.Y);
            }
            else
            {
                if (MyTextBox.Multiline)
                {
                    MyPositionTextBoxEventArgs.Size = new Size(MyTextBoxRectangle.Width, MyTextBoxRectangle.Height);
                    MyPositionTextBoxEventArgs.Location = new Point(MyTextBoxRectangle.X, MyTextBoxRectangle.Y);
                }
                else
                {
                    if (MyTextBoxRectangle.Height > MyTextBox.Font.Height)
                    {
                        MyPositionTextBoxEventArgs.Size = new Size(MyTextBoxRectangle.Width, MyTextBox.Font.Height);
                        MyPositionTextBoxEventArgs.Location = new Point(MyTextBoxRectangle.X, MyTextBoxRectangle.Y + ((MyTextBoxRectangle.Height - MyTextBox.Font.Height) / 2));
                    }
                    else
                    {
                        MyPositionTextBoxEventArgs.Size = new Size(MyTextBoxRectangle.Width, MyTextBoxRectangle.Height);
                        MyPositionTextBoxEventArgs.Location = MyTextBoxRectangle.Location;
                    }
                }
            }
            MyPositionTextBoxEventArgs.TextBoxRectangle = MyTextBoxRectangle;
            // A subclass may change Size and Location here; whatever the arguments hold afterwards
            // is applied to the text box.
            this.OnPositionTextBox(MyPositionTextBoxEventArgs);
            this.MyTextBox.Size = MyPositionTextBoxEventArgs.Size;
            this.MyTextBox.Location = MyPositionTextBoxEventArgs.Location;
            MyBrush.Dispose();
            g.Dispose();
            MyBorderStyle.Dispose();
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Called whenever the Clicked event is called.
        /// </summary>
        /// <param name="e">Contains data of the given event.</param>
        protected override void OnClick(EventArgs e)
        {
            // Uses the current cursor position rather than event coordinates. Only clicks inside
            // the caption border path count: the sign image area raises SignImageClick, the
            // visible caption raises CaptionClick, and any other point in the path, such as the
            // edit box frame, raises the normal Click. Clicks outside the path raise nothing.
            Point MyMousePosition = PointToClient(System.Windows.Forms.Cursor.Position);
            if (CheckPointInPath(MyMousePosition.X, MyMousePosition.Y))
            {
                if (MySignImageRectangle.Contains(MyMousePosition))
                {
                    if (SignImageClick != null)
                    {
                        SignImageClick(this, e);
                    }
                }
                else if (MyVisibleCaptionRectangle.Contains(MyMousePosition))
                {
                    if (CaptionClick != null)
                    {
                        CaptionClick(this, e);
                    }
                }
                else
                {
                    base.OnClick(e);
                }
            }
        }
        /// <summary>
        /// Set while CalculateControlSize assigns base.Size, because that assignment calls back
        /// into OnSizeChanged and from there into CalculateControlSize.
        /// </summary>
        bool CalculatingSize = false;
        /// <summary>
        /// Calculates control size depending on properties.
        /// </summary>
        protected void CalculateControlSize()
        {
            // Height is the text box height plus 8, plus 4 for a side caption or 4 + CaptionSize
            // for a caption above or below. A hidden caption adds nothing, and the width is kept.
            // Example: font 13, caption on top with size 20 gives 13 + 8 + 4 + 20 = 45.
            if (CalculatingSize)
            {
                return;
            }
            CalculatingSize = true;
            int MyHeight = 0;
            int MyWidth = Width;
            MyHeight += this.OnCalculateTextBoxHeight();
            MyHeight += MyTextEditBoxHeight;
            if (PCaptionStyle.Visible)
            {
                switch (this.RtlSideAlignment(PCaptionStyle.CaptionAlignment))
                {
                    case Common.SideAlignment.Left: case Common.SideAlignment.Right:
                        MyHeight += 4;
                        break;
                    case Common.SideAlignment.Top:      case Common.SideAlignment.Bottom:
                        MyHeight += 4 + PCaptionStyle.CaptionSize;
                        break;
                }
            }
            base.Size = new Size(MyWidth, MyHeight);
            CalculatingSize = false;
        }
        /// <summary>
        /// Updates the textbox part of the control depending on its state.
        /// </summary>
        protected void UpdateTextBox()
        {
            // Starts from a clone of the edit box style's font and its colors; a state style's
            // non-Empty colors and non-null font replace them. A state font is used as the same
            // instance, not cloned.
            Font MyFont = (Font)PEditBoxStyle.Font.Clone();
            Color MyBackColor = PEditBoxStyle.BackColor;
            Color MyForeColor = PEditBoxStyle.ForeColor;
            switch (MyControlState)
            {
                case ControlStates.Disabled:
                    if (PEditBoxStyle.StateStyles.DisabledStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.DisabledStyle.BackColor;
                    }
                    if (PEditBoxStyle.StateStyles.DisabledStyle.ForeColor != Color.Empty)
                    {
                        MyForeColor = PEditBoxStyle.StateStyles.DisabledStyle.ForeColor;
                    }
                    if (PEditBoxStyle.StateStyles.DisabledStyle.Font != null)
                    {
                        MyFont = PEditBoxStyle.StateStyles.DisabledStyle.Font;
                    }
                    break;
                case ControlStates.Focus:
                    if (PEditBoxStyle.StateStyles.FocusStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.FocusStyle.BackColor;
                    }
                    if (PEditBoxStyle.StateStyles.FocusStyle.ForeColor != Color.Empty)
                    {
                        MyForeColor = PEditBoxStyle.StateStyles.FocusStyle.ForeColor;
                    }
                    if (PEditBoxStyle.StateStyles.FocusStyle.Font != null)
                    {
                        MyFont = PEditBoxStyle.StateStyles.FocusStyle.Font;
                    }
                    break;
                case ControlStates.Hover:
                    if (PEditBoxStyle.StateStyles.HoverStyle.BackColor != Color.Empty)
                    {
                        MyBackColor = PEditBoxStyle.StateStyles.HoverStyle.BackColor;
                    }
                    if (PEditBoxStyle.StateStyles.HoverStyle.ForeColor != Color.Empty)
                    {
                        MyForeColor = PEditBoxStyle.StateStyles.HoverStyle.ForeColor;
                    }
                    if (PEditBoxStyle.StateStyles.HoverStyle.Font != null)
                    {
                        MyFont = PEditBoxStyle.StateStyles.HoverStyle.Font;
                    }
                    break;
            }
            this.MyTextBox.ForeColor = MyForeColor;
            this.MyTextBox.BackColor = MyBackColor;
            this.MyTextBox.Font = MyFont;
        }
        /// <summary>
        /// Raises the PositionTextBox event.
        /// </summary>
        /// <param name="e">An PositionTextBoxEventArgs that contains the event data.</param>
        protected virtual void OnPositionTextBox(PositionTextBoxEventArgs e)
        { }
        /// <summary>
        /// Raises the UpdateDistanceRectangle event.
        /// </summary>
        /// <param name="MyDistanceRectangle">Calculated DistanceRectangle.</param>
        /// <returns>UpdatedDistanceRectangle</returns>
        protected virtual Rectangle OnUpdateDistanceRectangle(Rectangle MyDistanceRectangle)
        {
            // By default the rectangle is returned unchanged; overrides can inset or move it for
            // both caption and edit box drawing.
            return MyDistanceRectangle;
        }
        /// <summary>
        /// Raises the CalculateTextBoxHeight event.
        /// </summary>
        /// <returns>Calculated TextBoxHeight</returns>
        protected virtual int OnCalculateTextBoxHeight()
        {
            // By default the text height is the edit box style's font height, which drives both
            // CalculateControlSize and the layout in OnPaintBackground.
            return PEditBoxStyle.Font.Height;
        }
        /// <summary>
        /// Changes the TabStop value without setting the value permanent.
        /// </summary>
        /// <param name="MyTabStop">The TabStop value to apply.</param>
        protected virtual void ChangeTabStop(bool MyTabStop)
        {
            // Sets only the outer control's tab stop. The next assignment to TabStop resets it to
            // false.
            base.TabStop = MyTabStop;
        }
        private Common.SideAlignment RtlSideAlignment(Common.SideAlignment MySideAlignment)
        {
            // Only Left and Right are swapped, and only under RightToLeft.Yes; Top and Bottom pass
            // through.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                switch (MySideAlignment)
                {
                    case Common.SideAlignment.Left:
                        MySideAlignment = Common.SideAlignment.Right;
                        break;
                    case Common.SideAlignment.Right:
                        MySideAlignment = Common.SideAlignment.Left;
                        break;
                }
            }
            return MySideAlignment;
        }
        /// <summary>
        /// Flashes the Caption.
        /// </summary>
        public void FlashCaption()
        {
            // Resetting counter and state restarts the sequence from the off state. The first step
            // runs at once on the calling thread, and later ones run on timer ticks.
            this.MyCaptionFlashCounter = 0;
            this.MyCaptionFlashState = false;
            this.StepCaptionFlash();
        }
        /// <summary>
        /// Flashes the EditBox.
        /// </summary>
        public void FlashEditBox()
        {
            // Same restart as FlashCaption, for the edit box sequence.
            this.MyEditBoxFlashCounter = 0;
            this.MyEditBoxFlashState = false;
            this.StepEditBoxFlash();
        }

        #endregion
    }
}
