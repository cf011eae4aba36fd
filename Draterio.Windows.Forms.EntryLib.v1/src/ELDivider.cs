/*
 * Draws a separator line, horizontal or vertical, centred in the control, either solid or as a
 * gradient from the line color to a fade color. Each appearance setter stores its value in a
 * protected field and calls DoRefresh. OnPaintBackground reads those fields, picks a brush and
 * fills one rectangle of LineSize thickness. For horizontal lines, RTLFadeStyles swaps the forward
 * and backward fades when RightToLeft is Yes. Several inherited properties are hidden from the
 * designer, and BackColor is pinned to Transparent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Media;
using System.Drawing.Text;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Cryptography;
using System.Security;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// ELDivider is an ergonomic divider, depicting a line or a graph line
    /// </summary>
    [ToolboxBitmap(typeof(ELDivider), "ELDivider.ico")]
    [Designer(typeof(ELDividerDesigner))]
    [LicenseProvider(typeof(EntryLibLicenseProvider))]
    [ToolboxItem(true)]
    public class ELDivider : ELControlBase
    {

        /// <summary>
        /// Decides which paint branch runs and, when changed through Orientation, how the control
        /// is resized.
        /// </summary>
        protected DividerOrientations POrientation = DividerOrientations.Horizontal;
        /// <summary>
        /// Start color of solid and gradient fills when the visual style is not Office2003.
        /// </summary>
        protected Color PLineColor = SystemColors.Highlight;
        /// <summary>
        /// Gradient end color. It is transparent by default, so fades run from the line color to
        /// nothing.
        /// </summary>
        protected Color PFadeColor = Color.Transparent;
        /// <summary>
        /// Line thickness in pixels. It sets both the filled rectangle and the thin side of the
        /// control when Orientation changes.
        /// </summary>
        protected int PLineSize = 2;
        /// <summary>
        /// Only AntiAlias changes the Graphics. Any other value leaves its smoothing mode as it
        /// was.
        /// </summary>
        protected SmoothingModes PSmoothingMode = SmoothingModes.AntiAlias;
        /// <summary>
        /// Sets the gradient direction. None is solid, ForwardSide puts the line color at the left
        /// or top, BackwardSide puts it at the right or bottom, and Center puts it in the middle
        /// and fades toward both ends.
        /// </summary>
        protected DividerFadeStyles PFadeStyle = DividerFadeStyles.ForwardSide;
        /// <summary>
        /// With Office2003, painting uses Office2003Colors.MenuBorder and Transparent and ignores
        /// LineColor and FadeColor.
        /// </summary>
        protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public ELDivider()
            : base()
        {
            // The license check is skipped when the constructor is called from this library's own
            // assembly, and it runs when any other assembly constructs the control.
            if (Assembly.GetCallingAssembly() != typeof(ELDivider).Assembly)
            {
                EntryLibLicenseProvider.CheckLicense(typeof(ELDivider), this);
            }
            // The divider is not a tab stop, and the TabStop property below keeps it false.
            base.TabStop = false;
        }

        #region <๒๒๒๒๒๒๒๒๒ NEUTRALIZED PROPERTIES ๒๒๒๒๒๒๒๒๒>

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// The right to left layout of the control, redraws on change
        /// </summary>
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                base.RightToLeft = value;
                // Redraws because the horizontal fade direction depends on RightToLeft.
                DoRefresh();
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                // Any assigned value is ignored, so TabStop stays false.
                base.TabStop = false;
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // Always reports Transparent, whatever is stored.
                return Color.Transparent;
            }
            set
            {
                // Whatever color is assigned, Transparent is stored.
                base.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Property disabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }


        #endregion

        #region <๒๒๒๒๒๒๒๒๒ EXTENDED PROPERTIES ๒๒๒๒๒๒๒๒๒>

        /// <summary>
        /// The Visual Style of the control
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(ControlVisualStyles.Office2003)]
        [Description("Indicates the Visual Style of the control.")]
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
        /// The Color of the Divider Line
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates the Color of the DropDownArrow to be drawn.")]
        public Color LineColor
        {
            get
            {
                return PLineColor;
            }
            set
            {
                PLineColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Checks whether the property value has to be serialized or not
        /// </summary>
        /// <returns>True is serializable, else False.</returns>
        public bool ShouldSerializeLineColor()
        {
            // The default is a system color, which a DefaultValue attribute cannot express as a
            // constant. These two methods therefore tell the designer when to write the value and
            // how to restore it.
            return !PLineColor.Equals(SystemColors.Highlight);
        }

        /// <summary>
        /// Resets the property value to the default
        /// </summary>
        public void ResetLineColor()
        {
            // Goes through the property so the control is refreshed.
            LineColor = SystemColors.Highlight;
        }

        /// <summary>
        /// The FadeColor of the Divider Line
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates the Color of the DropDownArrow to be drawn.")]
        public Color FadeColor
        {
            get
            {
                return PFadeColor;
            }
            set
            {
                PFadeColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Checks whether the property value has to be serialized or not
        /// </summary>
        /// <returns>True is serializable, else False.</returns>
        public bool ShouldSerializeFadeColor()
        {
            // The value is written to designer code only when it differs from Transparent.
            return !PFadeColor.Equals(Color.Transparent);
        }

        /// <summary>
        /// Resets the property value to the default
        /// </summary>
        public void ResetFadeColor()
        {
            // Goes through the property so the control is refreshed.
            FadeColor = Color.Transparent;
        }

        /// <summary>
        /// The Line Size of the Line
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(2)]
        [Description("Indicates the Size of the Divider Line.")]
        public int LineSize
        {
            get
            {
                return PLineSize;
            }
            set
            {
                // The value is used directly as the rectangle thickness and in the Orientation
                // resize.
                PLineSize = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// The SmoothingMode of the Line
        /// </summary>
        [Description("Indicates the SmoothingMode to be used while the Line is being drawn.")]
        [Category("Appearance")]
        [DefaultValue(Common.SmoothingModes.AntiAlias)]
        public SmoothingModes SmoothingMode
        {
            get
            {
                return PSmoothingMode;
            }
            set
            {
                PSmoothingMode = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// The FadeStyle of the Line
        /// </summary>
        [Description("Indicates the FadeStyle to be used while the Line is being drawn.")]
        [Category("Appearance")]
        [DefaultValue(DividerFadeStyles.ForwardSide)]
        public DividerFadeStyles FadeStyle
        {
            get
            {
                return PFadeStyle;
            }
            set
            {
                PFadeStyle = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// The Orientation of the Divider Line
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(DividerOrientations.Horizontal)]
        [Description("Indicates the Orientation of the Line which is being drawn.")]
        public DividerOrientations Orientation
        {
            get
            {
                return POrientation;
            }
            set
            {
                // The old value is kept so the control is resized only on a real change. Setting
                // the same orientation leaves the size alone.
                DividerOrientations oldOrientation = POrientation;
                POrientation = value;

                if (POrientation != oldOrientation)
                {
                    if (POrientation == DividerOrientations.Horizontal)
                    {
                        // The long side becomes the width and the thin side becomes LineSize. A
                        // vertical 2 by 100 control becomes 100 by 2.
                        this.Size = new Size(this.Height, PLineSize);
                    }
                    else
                    {
                        // The same swap in the other direction: a horizontal 100 by 2 control
                        // becomes 2 by 100.
                        this.Size = new Size(PLineSize, this.Width);
                    }
                }

            }
        }


        #endregion


        /// <summary>
        /// Draws the control
        /// </summary>
        /// <param name="e">Object for Paint</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base background is painted first, and the line is drawn over it.
            base.OnPaintBackground(e);

            // Must be set before FillRectangle for the edges of the line to be smoothed.
            if (PSmoothingMode == SmoothingModes.AntiAlias)
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }

            // Horizontal lines span the full width. The else branch draws vertical lines that span
            // the full height.
            if (POrientation == DividerOrientations.Horizontal)
            {
                // Gives the top of the line so it is centred vertically. A height of 10 and a
                // LineSize of 2 give 4. Convert.ToInt32 rounds halves to even, so a height of 9
                // gives 3.5, which becomes 4, and a height of 7 gives 2.5, which becomes 2.
                int pos_X2 = Convert.ToInt32((this.Height - PLineSize) / 2.0);
                Brush pLinePen = null;

                // The fade style goes through RTLFadeStyles, so in right-to-left layout the
                // forward and backward fades trade ends.
                switch (RTLFadeStyles( PFadeStyle ))
                {
                    case DividerFadeStyles.None:
                        // None uses a solid brush, so the line is one flat color.
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            pLinePen = new SolidBrush(Office2003Colors.MenuBorder);
                        }
                        else
                        {
                            pLinePen = new SolidBrush(PLineColor);
                        }
                        break;

                    case DividerFadeStyles.ForwardSide:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            // An angle of 0 runs the gradient left to right, so the first color is
                            // at the left end of the line.
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), Office2003Colors.MenuBorder, Color.Transparent, 0.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), PLineColor, PFadeColor, 0.0f);
                        }
                        break;

                    // BackwardSide lists the colors in reverse order, which puts the line color at
                    // the right end.
                    case DividerFadeStyles.BackwardSide:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), Color.Transparent, Office2003Colors.MenuBorder, 0.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), PFadeColor, PLineColor, 0.0f);
                        }
                        break;

                    // Center starts from the same brush as ForwardSide, and the blend below
                    // reshapes it.
                    case DividerFadeStyles.Center:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), Office2003Colors.MenuBorder, Color.Transparent, 0.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(0, pos_X2, this.Width, pos_X2 + PLineSize), PLineColor, PFadeColor, 0.0f);
                        }

                        // Blend factors give the share of the second color: 1 at both ends and 0
                        // at the midpoint. The line color therefore sits in the middle and fades
                        // to the fade color toward each end.
                        Blend MyBlend = new Blend();
                        MyBlend.Factors = new float[] { 1.0f, 0.0f, 1.0f };
                        MyBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                        ((LinearGradientBrush)pLinePen).Blend = MyBlend;
                        break;
                }

                // One rectangle of LineSize thickness across the full width draws the line.
                e.Graphics.FillRectangle(pLinePen, 0, pos_X2, this.Width, PLineSize);

                // Each paint creates its own brush, so it is disposed here.
                pLinePen.Dispose();
            }
            else
            {
                // Left edge of the vertical line, centred the same way as in the horizontal case.
                // A width of 10 and a LineSize of 2 give 4.
                int pos_X2 = Convert.ToInt32((this.Width - PLineSize) / 2.0);
                Brush pLinePen = null;

                // This branch uses the fade style as set, without passing it through
                // RTLFadeStyles.
                switch (PFadeStyle)
                {
                    case DividerFadeStyles.None:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            pLinePen = new SolidBrush(Office2003Colors.MenuBorder);
                        }
                        else
                        {
                            pLinePen = new SolidBrush(PLineColor);
                        }
                        break;

                    case DividerFadeStyles.ForwardSide:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            // An angle of 90 runs the gradient top to bottom, so forward fades put
                            // the line color at the top.
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), Office2003Colors.MenuBorder, Color.Transparent, 90.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), PLineColor, PFadeColor, 90.0f);
                        }
                        break;

                    case DividerFadeStyles.BackwardSide:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            // BackwardSide reverses the colors, which puts the line color at the
                            // bottom.
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), Color.Transparent, Office2003Colors.MenuBorder, 90.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), PFadeColor, PLineColor, 90.0f);
                        }
                        break;

                    // Center uses the same 1-0-1 blend as the horizontal case, now along the
                    // height.
                    case DividerFadeStyles.Center:
                        if (PVisualStyle == ControlVisualStyles.Office2003)
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), Office2003Colors.MenuBorder, Color.Transparent, 90.0f);
                        }
                        else
                        {
                            pLinePen = new LinearGradientBrush(new Rectangle(pos_X2, 0, pos_X2 + PLineSize, this.Height), PLineColor, PFadeColor, 90.0f);
                        }

                        Blend MyBlend = new Blend();
                        MyBlend.Factors = new float[] { 1.0f, 0.0f, 1.0f };
                        MyBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                        ((LinearGradientBrush)pLinePen).Blend = MyBlend;
                        break;
                }

                // Fills a column LineSize wide across the full height.
                e.Graphics.FillRectangle(pLinePen, pos_X2, 0, PLineSize, this.Height);

                pLinePen.Dispose();
            }

        }

        /// <summary>
        /// Checks the RTL
        /// </summary>
        /// <param name="MyFadeStyle"></param>
        /// <returns></returns>
        private DividerFadeStyles RTLFadeStyles(DividerFadeStyles MyFadeStyle)
        {
            // Forward and backward are swapped only when RightToLeft is Yes. None and Center are
            // symmetric and pass through unchanged.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                switch (MyFadeStyle)
                {
                    case DividerFadeStyles.ForwardSide:
                        return DividerFadeStyles.BackwardSide;

                    case DividerFadeStyles.BackwardSide:
                        return DividerFadeStyles.ForwardSide;
                }
            }
            return MyFadeStyle;
        }

    }
}
