/*
 * A page hosted by ELTab: a scrollable container that paints its own background and image styles.
 * It also carries the caption style, measured size and header rectangle the tab control uses to
 * draw its tab strip. Every style object gets this page as Parent so its changes route to
 * DoRefresh, and those refreshes are suppressed between BeginInit and EndInit. Visibility and
 * selection are tracked here but stored through the owning tab's SelectedTabPageIndex. Text, font
 * and visibility changes clear the cached sizes and invalidate the tab so it lays the strip out
 * again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// TabPage class, collection item for ELTab class.
    /// </summary>
    [Designer(typeof(ELTabPageDesigner)), ToolboxItem(false)]
    public class ELTabPage : ScrollableControl, IRefreshable, ISupportInitialize, IStyleManager
    {
        /// <summary>
        /// Initialization flag.
        /// </summary>
        protected bool Initializing = false;
        /// <summary>
        /// This TabPage is partially visible.
        /// </summary>
        internal bool PartiallyVisible = false;
        /// <summary>
        /// Current State of TabPage.
        /// </summary>
        internal ControlStates MyTabPageState = ControlStates.Default;
        /// <summary>
        /// GraphicsPath.
        /// </summary>
        internal GraphicsPath MyGraphicsPath = null;
        /// <summary>
        /// Private member variable for StyleManager property.
        /// </summary>
        private ELStyleManager PStyleManager = null;
        /// <summary>
        /// Protected member variable for Visible property.
        /// </summary>
        protected bool PVisible = true;
        /// <summary>
        /// Protected member variable for BackgroundStyle property.
        /// </summary>
        protected PaintStyle PBackgroundStyle = new PaintStyle();
        /// <summary>
        /// Protected member variable for BackgroundImageStyle property.
        /// </summary>
        protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();
        /// <summary>
        /// Protected member variable for ForegroundImageStyle property.
        /// </summary>
        protected ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();
        /// <summary>
        /// Protected member variable for CaptionTextStyle property.
        /// </summary>
        protected TextStyle PCaptionTextStyle = new TextStyle();
        /// <summary>
        /// Protected member variable for CaptionImageStyle property.
        /// </summary>
        protected ForegroundImageStyle PCaptionImageStyle = new ForegroundImageStyle();
        /// <summary>
        /// Protected member varibable for MeasuredSize property.
        /// </summary>
        protected Size PMeasuredSize = Size.Empty;
        /// <summary>
        /// Protected member variable for RectangleHeader property.
        /// </summary>
        protected Rectangle PRectangleHeader = Rectangle.Empty;
        /// <summary>
        /// Protected member variable for CaptionDrawRectangle property.
        /// </summary>
        protected Rectangle PCaptionDrawRectangle = Rectangle.Empty;
        /// <summary>
        /// Index of visible TabPage.
        /// </summary>
        internal int VisibleIndex = -1;
        /// <summary>
        /// Windows Messages
        /// </summary>
        private const int WM_HSCROLL = 0x114;
        /// <summary>
        /// After these scroll and wheel messages, WndProc repaints the page and its children. The
        /// background is drawn against the client rectangle, so content moved by scrolling would
        /// otherwise leave a mismatched background.
        /// </summary>
        private const int WM_VSCROLL = 0x115;
        private const int WM_MOUSEWHEEL = 0x20A;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ELTabPage()
        {
            // User painting with all painting in WM_PAINT and double buffering gives flicker-free
            // custom drawing. ResizeRedraw repaints the whole page whenever it is resized.
            SetStyle(ControlStyles.ResizeRedraw,true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Making this page each style's Parent lets edits to the styles call DoRefresh.
            PBackgroundImageStyle.Parent = this;
            PForegroundImageStyle.Parent = this;
            PBackgroundStyle.Parent = this;
            PCaptionTextStyle.Parent = this;
            PCaptionImageStyle.Parent = this;

            // The caption defaults to bold, left-aligned, block-shadow text in window and
            // control-text colours.
            PCaptionTextStyle.ForeColor = SystemColors.Window;
            PCaptionTextStyle.BackColor = SystemColors.ControlText;
            PCaptionTextStyle.TextType = TextTypes.BlockShadow;
            // The new Font is built from the caption's current font with the Bold style applied.
            PCaptionTextStyle.Font = new Font(PCaptionTextStyle.Font, FontStyle.Bold);
            PCaptionTextStyle.TextAlign = ContentAlignment.MiddleLeft;

            PBackgroundStyle.GradientAngle = 45;
        }

        /// <summary>
        /// Additional refresh method when setting custom values on single object.
        /// </summary>
        public virtual void DoRefresh()
        {
            // Between BeginInit and EndInit, refreshes are skipped; EndInit then performs a single
            // refresh.
            if (!Initializing)
            {
                // Passing true also invalidates child controls, so content drawn over the
                // background repaints too.
                Invalidate(true);
            }
        }

        /// <summary>
        /// Additional refresh method when setting custom values on single object.
        /// </summary>
        /// <param name="RefreshRactangle"></param>
        public void DoRefresh(Rectangle RefreshRactangle)
        {
            if (!Initializing)
            {
                // Only the given rectangle, and the children under it, are invalidated.
                Invalidate(RefreshRactangle, true);
            }
        }

        /// <summary>
        /// Initializes control.
        /// </summary>
        public void BeginInit()
        {
            Initializing = true;
        }

        /// <summary>
        /// Initializes control.
        /// </summary>
        public void EndInit()
        {
            Initializing = false;
            DoRefresh();
        }

        /// <summary>
        /// Gets or sets style manager.
        /// </summary>
        [Category("Style Manager")]
        [Description("Indicates the ELStyleManager who manages the style of this control/component.")]
        [DefaultValue((string)null)]
        public ELStyleManager StyleManager
        {
            get
            {
                return PStyleManager;
            }
            set
            {
                // The page leaves its old manager before joining the new one, so it is registered
                // with at most one. Assigning the same manager again excludes and then re-includes
                // it.
                if (PStyleManager != null)
                {
                    PStyleManager.ExcludeClass(this);
                }
                PStyleManager = value;
                if (PStyleManager != null)
                {
                    PStyleManager.IncludeClass(this);
                }
            }
        }

        /// <summary>
        /// Hidden from the grid and from designer serialization. Setting it still maps the layout
        /// onto the background image style: None gives Normal, Tile gives Tile, Center gives Normal
        /// with MiddleCenter alignment, and Stretch and Zoom both give Stretch.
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
                switch (value)
                {
                    case ImageLayout.None:
                        PBackgroundImageStyle.SizeMode = SizeMode.Normal;
                        break;
                    case ImageLayout.Tile:
                        PBackgroundImageStyle.SizeMode = SizeMode.Tile;
                        break;
                    case ImageLayout.Center:
                        PBackgroundImageStyle.SizeMode = SizeMode.Normal;
                        PBackgroundImageStyle.ImageAlign = ContentAlignment.MiddleCenter;
                        break;
                    case ImageLayout.Stretch:
                    case ImageLayout.Zoom:
                        PBackgroundImageStyle.SizeMode = SizeMode.Stretch;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets Text of TabPage.
        /// </summary>
        [Description("Indicates the Text of TabPage Caption."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Text
        {
            get
            {
                // The caption text lives in the caption style; Control.Text is untouched, so
                // OnTextChanged is not raised by this setter.
                return PCaptionTextStyle.Text;
            }
            set
            {
                PCaptionTextStyle.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets BackgroundStyle of the TabPage.
        /// </summary>
        [Category("Appearance"), Description("Indicates the BackgroundStyle of the TabPage.")]
        public PaintStyle BackgroundStyle
        {
            get
            {
                return PBackgroundStyle;
            }
            set
            {
                PBackgroundStyle = value;
                PBackgroundStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets CaptionTextStyle of the TabPage Caption.
        /// </summary>
        [Category("Appearance"), Description("Indicates the TextStyle of the TabPage Caption.")]
        public TextStyle CaptionTextStyle
        {
            get
            {
                return PCaptionTextStyle;
            }
            set
            {
                PCaptionTextStyle = value;
                PCaptionTextStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets CaptionImageStyle of the control.
        /// </summary>
        [Category("Appearance"), Description("Indicates the CaptionImageStyle of the control.")]
        public ForegroundImageStyle CaptionImageStyle
        {
            get
            {
                return PCaptionImageStyle;
            }
            set
            {
                PCaptionImageStyle = value;
                PCaptionImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets BackgroundImageStyle of the control.
        /// </summary>
        [Category("Appearance"), Description("Indicates the BackgroundImageStyle of the control.")]
        public BackgroundImageStyle BackgroundImageStyle
        {
            get
            {
                return PBackgroundImageStyle;
            }
            set
            {
                PBackgroundImageStyle = value;
                PBackgroundImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets ForegroundImageStyle of the control.
        /// </summary>
        [Category("Appearance"), Description("Indicates the ForegroundImageStyle of the control.")]
        public ForegroundImageStyle ForegroundImageStyle
        {
            get
            {
                return PForegroundImageStyle;
            }
            set
            {
                PForegroundImageStyle = value;
                PForegroundImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets Visibility of the TabPage.
        /// </summary>
        [Description("Indicates the Visibility of the TabPage.")]
        public new bool Visible
        {
            get
            {
                return PVisible;
            }
            set
            {
                // Nothing happens when the value is unchanged.
                if (value != PVisible)
                {
                    PVisible = value;
                    // PVisible is already false here, so the loop skips this page and selects the
                    // first page in Controls order that is still visible. If none is visible, the
                    // selection stays at -1.
                    if (!value && Selected)
                    {
                        TabControl.SelectedTabPageIndex = -1;
                        foreach (ELTabPage MyTabPage in TabControl.Controls)
                        {
                            if (MyTabPage.Visible)
                            {
                                MyTabPage.Selected = true;
                                break;
                            }
                        }
                    }
                    else if (TabControl != null && TabControl.GetVisibleTabPagesCount() == 1)
                    {
                        if (value)
                        {
                            Selected = true;
                        }
                    }
                    // The tab strip layout depends on which pages are visible, so cached sizes are
                    // cleared before the base visibility changes.
                    ResetSizeCache();
                    base.Visible = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets Whether this TabPage is Selected.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool Selected
        {
            get
            {
                // Reading this also updates MyTabPageState to Focus or Default, which keeps the
                // state in step with the tab's current selection.
                if (TabControl != null && TabControl.SelectedTabPage == this)
                {
                    MyTabPageState = ControlStates.Focus;
                    return true;
                }
                else
                {
                    MyTabPageState = ControlStates.Default;
                    return false;
                }
            }
            set
            {
                if (TabControl != null)
                {
                    if (value == true)
                    {
                        MyTabPageState = ControlStates.Focus;
                        // Selection is stored on the tab as this page's index in TabPages.
                        TabControl.SelectedTabPageIndex = TabControl.TabPages.IndexOf(this);
                    }
                    else
                    {
                        MyTabPageState = ControlStates.Default;
                        // Deselecting clears the tab's selection entirely, whichever page was
                        // selected. Without an owning tab, neither branch runs.
                        TabControl.SelectedTabPageIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="msg"></param>
        protected override void WndProc(ref Message msg)
        {
            // The message is handled normally first, so the scroll position has already changed
            // before the repaint is requested.
            base.WndProc (ref msg);
            switch (msg.Msg)
            {
                case WM_VSCROLL:
                case WM_HSCROLL:
                case WM_MOUSEWHEEL:
                    Invalidate(true);
                    break;
            }
        }
         
        /// <summary>
        /// OnTextChanged.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // A new caption can change the measured tab size, so the cached layout is cleared.
            ResetSizeCache();
        }

        /// <summary>
        /// OnFontChanged.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ResetSizeCache();
        }

        /// <summary>
        /// OnPaintBackground.
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The paint rectangle is the client area from 0,0 and ignores the scroll position.
            Rectangle MyRectangle = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            // For a transparent background style, the standard background painting runs first,
            // under the style layers.
            if (PBackgroundStyle.PaintType == PaintTypes.Transparent)
            {
                base.OnPaintBackground(pevent);
            }
            ELTab MyELTab = Parent as ELTab;
            if (MyELTab != null)
            {
                // The Office2003 look uses the tab's scheme in the Default state; otherwise the
                // style paints itself. Outside an ELTab, the background style is not painted at
                // all.
                if (MyELTab.VisualStyle == TabVisualStyles.Office2003)
                {
                    PBackgroundStyle.PaintOffice2003(pevent.Graphics, MyRectangle, MyELTab.Office2003Scheme, ControlStates.Default);
                }
                else
                {
                    PBackgroundStyle.Paint(pevent.Graphics, MyRectangle);
                }
            }
            // The image layers are painted after the background, so the foreground image ends up
            // on top.
            PBackgroundImageStyle.Paint(pevent.Graphics, MyRectangle, RightToLeft, pevent.ClipRectangle);
            PForegroundImageStyle.Paint(pevent.Graphics, MyRectangle, RightToLeft);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PBackgroundImageStyle.Dispose();
                PForegroundImageStyle.Dispose();
                if (MyGraphicsPath != null)
                    MyGraphicsPath.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets TabControl.
        /// </summary>
        protected ELTab TabControl
        {
            get
            {
                // Null whenever the page is not directly inside an ELTab.
                return Parent as ELTab;
            }
        }

        /// <summary>
        /// Gets or sets the header rectangle of this TabPage.
        /// </summary>
        protected internal Rectangle RectangleHeader
        {
            get
            {
                return PRectangleHeader;
            }
            set
            {
                PRectangleHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets caption draw rectangle.
        /// </summary>
        protected internal Rectangle CaptionDrawRectangle
        {
            get
            {
                return PCaptionDrawRectangle;
            }
            set
            {
                PCaptionDrawRectangle = value;
            }
        }

        /// <summary>
        /// Gets the size needed to display the Caption and Image.
        /// </summary>
        protected internal Size MeasuredSize
        {
            get
            {
                // ResetSizeCache sets this back to Size.Empty, and the owning tab reassigns it.
                return PMeasuredSize;
            }
            set
            {
                PMeasuredSize = value;
            }
        }

        /// <summary>
        /// Update size of TabPage.
        /// </summary>
        internal void UpdateSize()
        {
            ELTab MyELTab = TabControl;
            if (MyELTab != null)
            {
                Rectangle MyRectangle = MyELTab.DisplayRectangle;
                // Assigning Bounds goes through SetBoundsCore, which forces the tab's
                // DisplayRectangle in any case.
                Bounds = MyRectangle;
            }
        }

        /// <summary>
        /// Set bounds of control.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="specified"></param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Inside an ELTab the requested position and size are ignored and the page always
            // fills the tab's DisplayRectangle. If that is (4,30,200,100), the page lands at 4,30
            // with size 200x100 whatever the designer asks for.
            ELTab MyELTab = Parent as ELTab;
            if (MyELTab != null)
            {
                Rectangle MyRectangle = MyELTab.DisplayRectangle;
                base.SetBoundsCore(MyRectangle.X, MyRectangle.Y, MyRectangle.Width, MyRectangle.Height, BoundsSpecified.All);
                return;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Resets sizing information.
        /// </summary>
        protected void ResetSizeCache()
        {
            // All cached layout is cleared: measured size, header rectangle and visible index
            // (-1).
            PMeasuredSize = Size.Empty;
            RectangleHeader = Rectangle.Empty;
            VisibleIndex = -1;
            if (TabControl != null)
            {
                // Only the tab itself is invalidated (false), so it redraws its strip without
                // repainting every page.
                TabControl.Invalidate(false);
            }
        }
    }
}
