/*
 * Describes how to fill a rectangle: nothing, a solid colour, or a linear gradient between two
 * colours with an optional blend, plus fixed Office 2003 palettes chosen by scheme and control
 * state. Owners call Paint or PaintOffice2003 with a Graphics and a rectangle; both build a brush
 * per call and dispose it afterwards. Each property setter stores the value and calls DoRefresh,
 * which passes the request up the Parent chain to something that can repaint. Clone gives drawing
 * code a detached copy it can adjust for a state without touching the stored style or notifying
 * its owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Used by all other Style Classes 
    /// </summary>
    [TypeConverter(typeof(PaintStyleConverter))]
    [Serializable]
    public class PaintStyle : IRefreshable, ICloneable, IDisposable
    {
        #region Internal Varibale
        /// <summary>
        /// The owner that gets repainted whenever a property changes. If it is null, changes are
        /// stored but nothing is refreshed.
        /// </summary>
        internal IRefreshable Parent;
        /// <summary>
        /// The start and end colours drive LinearGradient painting and form the base brush for
        /// Office 2003 painting, whose palettes then replace them; SolidColor is used only by Solid
        /// painting.
        /// </summary>
        private Color PGradientStartColor = SystemColors.InactiveCaption;
        private Color PGradientEndColor = SystemColors.ActiveCaption;
        private Color PSolidColor = SystemColors.Control;
        /// <summary>
        /// Each entry pairs a Position along the gradient, from 0 to 1, with a Factor giving the
        /// share of the end colour at that point.
        /// </summary>
        private GradientBlendCollection PGradientBlend = new GradientBlendCollection();
        /// <summary>
        /// Degrees measured clockwise from the x-axis, as LinearGradientBrush takes them; 90 runs
        /// from the start colour at the top to the end colour at the bottom.
        /// </summary>
        private float PGradientAngle = 90;
        private PaintTypes PPaintType = PaintTypes.LinearGradient;
        /// <summary>
        /// This Blend object is reused by every gradient Paint call rather than built anew each
        /// time.
        /// </summary>
        private System.Drawing.Drawing2D.Blend MyBlend = new System.Drawing.Drawing2D.Blend();

        #endregion
        /// <summary>
        /// All state comes from the field initializers; Parent stays null until an owner assigns
        /// it.
        /// </summary>
        public PaintStyle()
        {
        }
        #region IRefreshable Members
        /// <summary>
        /// Forwards the refresh to the owner, so a chain of styles reaches the control that paints
        /// them.
        /// </summary>
        public void DoRefresh()
        {
            if (Parent != null)
            {
                Parent.DoRefresh();
            }
        }
        /// <summary>
        /// Passes the area to repaint up the chain unchanged.
        /// </summary>
        public void DoRefresh(Rectangle RefreshRactangle)
        {
            if (Parent != null)
            {
                Parent.DoRefresh(RefreshRactangle);
            }
        }
        #endregion;
        #region ICloneable Members

        /// <summary>
        /// A deep copy: the blend entries are copied one by one so the clone does not share
        /// GradientBlend items with the source. Parent is not copied, so the clone refreshes no
        /// owner until one is assigned.
        /// </summary>
        public object Clone()
        {
            // The copy is filled through the public setters; its Parent is still null, so they
            // trigger no refresh.
            PaintStyle p = new PaintStyle();
            p.GradientAngle = this.PGradientAngle;
            if (this.PGradientBlend.Count != 0)
            {
                foreach (GradientBlend D in this.PGradientBlend)
                {
                    GradientBlend B = new GradientBlend();
                    B.Factor = D.Factor;
                    B.Position = D.Position;
                    p.GradientBlend.Add(B);
                }
            }
            p.GradientEndColor = this.PGradientEndColor;
            p.GradientStartColor = this.PGradientStartColor;
            p.PaintType = this.PPaintType;
            p.SolidColor = this.PSolidColor;
            return p;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Nothing to release: every brush is created and disposed inside a Paint call, and the
        /// shared Blend is not disposable.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Properties and Associated Serialization

        /// <summary>
        /// Every setter here stores the value and then asks the owner to repaint, even when the
        /// value has not changed.
        /// </summary>
        [Description("Indicates the Start color of Gradient drawing.")]
        public Color GradientStartColor
        {
            get
            {
                return this.PGradientStartColor;
            }
            set
            {
                this.PGradientStartColor = value;
                DoRefresh();
            }
        }
        /// <summary>
        /// A value is written by the serializer only when it differs from the field initializer
        /// default, and each Reset restores that same default. Keep the field initializers,
        /// ShouldSerialize and Reset in agreement.
        /// </summary>
        public bool ShouldSerializeGradientStartColor()
        {
            return (!this.PGradientStartColor.Equals(SystemColors.InactiveCaption));
        }
        public void ResetGradientStartColor()
        {
            this.GradientStartColor = SystemColors.InactiveCaption;
        }

        [Description("Indicates the End color of Gradient drawing.")]
        public Color GradientEndColor
        {
            get
            {
                return this.PGradientEndColor;
            }
            set
            {
                this.PGradientEndColor = value;
                DoRefresh();
            }
        }
        public bool ShouldSerializeGradientEndColor()
        {
            return (!this.PGradientEndColor.Equals(SystemColors.ActiveCaption));
        }
        public void ResetGradientEndColor()
        {
            this.GradientEndColor = SystemColors.ActiveCaption;
        }

        [Description("Indicates the Solid color of drawing.")]
        public Color SolidColor
        {
            get
            {
                return this.PSolidColor;
            }
            set
            {
                this.PSolidColor = value;
                DoRefresh();
            }
        }
        public bool ShouldSerializeSolidColor()
        {
            return (!this.PSolidColor.Equals(SystemColors.Control));
        }
        public void ResetSolidColor()
        {
            this.SolidColor = SystemColors.Control;
        }

        /// <summary>
        /// Content visibility makes the designer write the collection's entries instead of
        /// assigning a new collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Indicates the Blend Factor and Positions for Gradient drawing.")]
        public GradientBlendCollection GradientBlend
        {
            get
            {
                return this.PGradientBlend;
            }
            set
            {
                this.PGradientBlend = value;
                DoRefresh();
            }
        }
        public bool ShouldSerializeGradientBlend()
        {
            // An empty blend collection means an even gradient, so it is not serialized.
            return (this.PGradientBlend.Count != 0);
        }
        /// <summary>
        /// Assigns a fresh empty collection through the property, which also refreshes the owner.
        /// </summary>
        public void ResetGradientBlend()
        {
            this.GradientBlend = new GradientBlendCollection();
        }

        /// <summary>
        /// The designer opens GradientAngleUITypeEditor for this value; no range is enforced, so
        /// any float goes to the brush.
        /// </summary>
        [DefaultValue((float)90)]
        [Editor(typeof(GradientAngleUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Indicates the Angle for the Gradient drawing.")]
        public float GradientAngle
        {
            get
            {
                return this.PGradientAngle;
            }
            set
            {
                this.PGradientAngle = value;
                DoRefresh();
            }
        }

        [DefaultValue(PaintTypes.LinearGradient)]
        [Description("Indicates the type of painting whether it should be LinearGradient or Solid.")]
        public PaintTypes PaintType
        {
            get
            {
                return this.PPaintType;
            }
            set
            {
                // Undefined is silently ignored, so PaintType can never hold it.
                if (value == PaintTypes.Undefined)
                    return;
                this.PPaintType = value;
                DoRefresh();
            }
        }
        #endregion Properties and Associated Serialization

        #region Internal Methods
        /// <summary>
        /// Fills MyRectangle according to PaintType; Transparent and any unhandled value leave the
        /// surface as it was.
        /// </summary>
        internal void Paint(Graphics MyGraphics, Rectangle MyRectangle)
        {
            switch (this.PPaintType)
            {
                case PaintTypes.Transparent:
                    //Do not do anything
                    break;
                case PaintTypes.Solid:
                    {
                        // A new brush for each call, disposed right after the fill.
                        SolidBrush MyBrush = new SolidBrush(this.PSolidColor);
                        MyGraphics.FillRectangle(MyBrush, MyRectangle);
                        MyBrush.Dispose();
                        break;
                    }
                case PaintTypes.LinearGradient:
                    {
                        // The brush spans MyRectangle, so the gradient runs across exactly the
                        // filled area; GDI+ rejects a rectangle with zero width or height here.
                        System.Drawing.Drawing2D.LinearGradientBrush MyBrush =
                            new System.Drawing.Drawing2D.LinearGradientBrush(
                            MyRectangle,
                            this.PGradientStartColor,
                            this.PGradientEndColor,
                            this.PGradientAngle);

                        // Factors and Positions must be the same length, and GDI+ expects
                        // positions running from 0 to 1. When the user's entries are invalid,
                        // assigning Blend throws and the default even blend is used instead.
                        if (this.PGradientBlend.Count > 0)
                        {
                            // Example: entries with Factor and Position (0, 0), (1, 0.5) and (1,
                            // 1) reach the end colour halfway across and hold it to the far edge.
                            float[] Factors = new float[this.PGradientBlend.Count];
                            float[] Positions = new float[this.PGradientBlend.Count];
                            for (int Index = 0; Index < this.PGradientBlend.Count; Index++)
                            {
                                Factors[Index] = this.PGradientBlend[Index].Factor;
                                Positions[Index] = this.PGradientBlend[Index].Position;
                            }
                            // The reused MyBlend gets fresh arrays on every call, so nothing
                            // carries over from an earlier paint.
                            this.MyBlend.Factors = Factors;
                            this.MyBlend.Positions = Positions;
                            try
                            {
                                MyBrush.Blend = this.MyBlend;
                            }
                            catch
                            {
                                MyBrush.Blend = new System.Drawing.Drawing2D.Blend();
                            }
                        }
                        else
                        {
                            // With no entries the brush keeps its own even blend (a one-point Blend is refused by GDI+).
                        }
                        MyGraphics.FillRectangle(MyBrush, MyRectangle);
                        MyBrush.Dispose();
                        break;
                    }
                default:
                    //nothing to do
                    break;
            }
        }
        /// <summary>
        /// Paints with a fixed Office 2003 palette chosen by the scheme and control state. The
        /// InterpolationColors set below replace the start and end colours, but the angle still
        /// comes from GradientAngle.
        /// </summary>
        internal void PaintOffice2003(Graphics MyGraphics, Rectangle MyRectangle, Office2003Schemes MyOffice2003Scheme, ControlStates MyControlState)
        {
            // The brush is built fresh for this fill and disposed straight after it.
            System.Drawing.Drawing2D.LinearGradientBrush MyBrush = this.GetOffice2003GradientBrush(MyOffice2003Scheme, MyControlState, MyRectangle);
            MyGraphics.FillRectangle(MyBrush, MyRectangle);
            MyBrush.Dispose();
        }

        #endregion
        #region Private functions
        /// <summary>
        /// Returns a new brush that the caller must dispose. Setting InterpolationColors replaces
        /// the two-colour gradient, so only the angle and rectangle of the base brush survive for
        /// the handled cases. A scheme not listed keeps the plain start-to-end gradient.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush GetOffice2003GradientBrush(Office2003Schemes MyOffice2003Scheme, ControlStates MyControlState, Rectangle MyRectangle)
        {
            // This brush keeps the plain start to end gradient for any scheme or state that no
            // case below handles.
            System.Drawing.Drawing2D.LinearGradientBrush gradientBrush1 = new System.Drawing.Drawing2D.LinearGradientBrush(MyRectangle, this.PGradientStartColor, this.PGradientEndColor, this.PGradientAngle);
            // Disabled and Default get the same colours in every scheme here; in most schemes
            // Hover, Focus and Pressed fall back to the button bar palettes.
            switch (MyOffice2003Scheme)
            {
                case Office2003Schemes.ButtonBar:
                    this.SetButtonBarBlend(gradientBrush1, MyControlState);
                    break;
                case Office2003Schemes.ClientArea:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            // All the two-stop blends run from position 0 to position 1, and the
                            // length of Positions must match the length of Colors.
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.MenuStripBegin, Office2003Colors.MenuStripEnd };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;
                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;
                case Office2003Schemes.Divider:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.TitleBarBegin, Office2003Colors.ToolStripEndLine };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;

                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;
                case Office2003Schemes.TitleBar:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.TitleBarBegin, Office2003Colors.TitleBarEnd };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;

                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;
                case Office2003Schemes.ToolBar:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            // The Default and Disabled toolbar blend has three colour stops, with
                            // the middle colour at the halfway point.
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(3);
                            colorBlend1.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.MenuBandBegin, Office2003Colors.MenuBandMiddle, Office2003Colors.MenuBandEnd };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;
                        // Hover and Focus share the toolbar hover palette, Pressed has its own, so
                        // ToolBar never falls back to the button bar colours.
                        case ControlStates.Hover:
                        case ControlStates.Focus:
                            System.Drawing.Drawing2D.ColorBlend colorBlend2 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend2.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend2.Colors = new Color[] { Office2003Colors.ToolDropDownButtonHoverBegin, Office2003Colors.ToolDropDownButtonHoverEnd };
                            gradientBrush1.InterpolationColors = colorBlend2;
                            break;
                        case ControlStates.Pressed:
                            System.Drawing.Drawing2D.ColorBlend colorBlend3 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend3.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend3.Colors = new Color[] { Office2003Colors.ToolDropDownButtonPressedBegin, Office2003Colors.ToolDropDownButtonPressedEnd };
                            gradientBrush1.InterpolationColors = colorBlend3;
                            break;
                    }
                    break;
                case Office2003Schemes.SolidDark:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            // The Solid schemes use the same colour at both stops, which draws a
                            // flat fill through the gradient brush.
                            colorBlend1.Colors = new Color[] { Office2003Colors.MenuBorder, Office2003Colors.MenuBorder };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;
                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;
                case Office2003Schemes.SolidLight:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.ToolStripMiddle, Office2003Colors.ToolStripMiddle };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;
                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;
                case Office2003Schemes.SolidMiddle:
                    switch (MyControlState)
                    {
                        case ControlStates.Disabled:
                        case ControlStates.Default:
                            System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                            colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                            colorBlend1.Colors = new Color[] { Office2003Colors.ToolStripEnd, Office2003Colors.ToolStripEnd };
                            gradientBrush1.InterpolationColors = colorBlend1;
                            break;
                        default:
                            this.SetButtonBarBlend(gradientBrush1, MyControlState);
                            break;
                    }
                    break;

            }
            return gradientBrush1;
        }

        /// <summary>
        /// The button bar colours are used for every scheme state that has no palette of its own.
        /// An unlisted state leaves the brush unchanged.
        /// </summary>
        private void SetButtonBarBlend(System.Drawing.Drawing2D.LinearGradientBrush gradientBrush1, ControlStates MyControlState)
        {
            // Focus takes the Selected pair, Hover and Pressed their own pairs, and Disabled looks
            // the same as Default.
            switch (MyControlState)
            {
                case ControlStates.Disabled:
                case ControlStates.Default:
                    System.Drawing.Drawing2D.ColorBlend colorBlend1 = new System.Drawing.Drawing2D.ColorBlend(2);
                    colorBlend1.Positions = new float[] { 0.0f, 1.0f };
                    colorBlend1.Colors = new Color[] { Office2003Colors.ButtonBarBegin, Office2003Colors.ButtonBarEnd };
                    gradientBrush1.InterpolationColors = colorBlend1;
                    break;
                case ControlStates.Focus:
                    System.Drawing.Drawing2D.ColorBlend colorBlend2 = new System.Drawing.Drawing2D.ColorBlend(2);
                    colorBlend2.Positions = new float[] { 0.0f, 1.0f };
                    colorBlend2.Colors = new Color[] { Office2003Colors.ButtonBarSelectedBegin, Office2003Colors.ButtonBarSelectedEnd };
                    gradientBrush1.InterpolationColors = colorBlend2;
                    break;
                case ControlStates.Hover:
                    System.Drawing.Drawing2D.ColorBlend colorBlend3 = new System.Drawing.Drawing2D.ColorBlend(2);
                    colorBlend3.Positions = new float[] { 0.0f, 1.0f };
                    colorBlend3.Colors = new Color[] { Office2003Colors.ButtonBarHoverBegin, Office2003Colors.ButtonBarHoverEnd };
                    gradientBrush1.InterpolationColors = colorBlend3;
                    break;
                case ControlStates.Pressed:
                    System.Drawing.Drawing2D.ColorBlend colorBlend4 = new System.Drawing.Drawing2D.ColorBlend(2);
                    colorBlend4.Positions = new float[] { 0.0f, 1.0f };
                    colorBlend4.Colors = new Color[] { Office2003Colors.ButtonBarPressedBegin, Office2003Colors.ButtonBarPressedEnd };
                    gradientBrush1.InterpolationColors = colorBlend4;
                    break;
            }
        }


        #endregion Private functions
    }
}
