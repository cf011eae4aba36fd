using System;
using System.Drawing;
using System.Drawing.Design;
using Draterio.Windows.Forms.EntryLib.v1;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// <para>
    /// Class used to define the style attributes of the ElTabButton
    /// </para>
    /// <para>
    /// ELTabButtonStateStyle holds the Style attribute of an Indiviual ELTabButtonState.
    /// </para>
    /// </summary>
    [TypeConverter(typeof(ELTabButtonStateStyleConverter))]
    [Serializable()]
    public class ELTabButtonStateStyle : Common.IRefreshable, IDisposable
    {
        /// <summary>
        /// Every field starts in its "not set" state, so a new instance changes nothing when it is
        /// applied through UpdatePaintStyle or UpdateBorderStyle.
        /// </summary>
        private Color PBackgroundGradientStartColor = Color.Empty;
        private Color PBackgroundGradientEndColor = Color.Empty;
        private Color PBackgroundSolidColor = Color.Empty;
        private Common.PaintTypes PBackgroundPaintType = Common.PaintTypes.Empty;
        private Common.GradientBlendCollection PBackgroundGradientBlend = new Common.GradientBlendCollection();
        /// <summary>
        /// -1 is the "not set" value for the angle. It is checked in UpdatePaintStyle and must stay
        /// the same as the DefaultValue on BackgroundGradientAngle.
        /// </summary>
        private float PBackgroundGradientAngle = -1;
        private Color PForeColor = Color.Empty;
        private Common.BorderTypes PBorderBorderType = Common.BorderTypes.Empty;
        private Color PBorderBorderColor = Color.Empty;
        // our parent
        internal Common.IRefreshable Parent=null;

        /// <summary>
        /// <para>
        /// Constructor : Instantiates an Instance of this class.
        /// </para>
        /// </summary>
        public ELTabButtonStateStyle()
        {
            // Nothing here
        }

        /// <summary>
        /// <para>Implements IRefreshable.DoRefresh</para>
        /// </summary>
        public void DoRefresh()
        {
            // pass the buck
            if (this.Parent != null)
            {
                // Without a parent a change is stored but nothing is redrawn. Nothing here checks
                // for a loop, so a parent chain that leads back to this object would recurse
                // without end.
                this.Parent.DoRefresh();
            }
        }

        /// <summary>
        /// <para>Implements IRefreshable.DoRefresh</para>
        /// </summary>
        public void DoRefresh(Rectangle RefreshRactangle)
        {
            // pass the buck
            if (this.Parent != null)
            {
                // The rectangle is passed up unchanged, so the owner redraws only that area.
                this.Parent.DoRefresh(RefreshRactangle);
            }

        }
        #region " IDisposable Implementation "
        /// <summary>
        /// <para>Implements IDisposable.Dispose</para>
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property BackgroundGradientStartColor
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeBackgroundGradientStartColor()
        {
            // Color.Empty is the "not set" value, so the designer persists only colours that were
            // actually set. A colour read back as Color.Empty is treated as unset.
            return (!PBackgroundGradientStartColor.Equals(Color.Empty));
        }

        /// <summary>
        /// <para>
        /// Resets the Property BackgroundGradientStartColor to its default value.
        /// </para>
        /// </summary>
        public void ResetBackgroundGradientStartColor()
        {
            // The reset goes through the property so that the owner is refreshed too.
            this.BackgroundGradientStartColor = Color.Empty;
        }

        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property BackgroundGradientEndColor
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeBackgroundGradientEndColor()
        {
            return (!PBackgroundGradientEndColor.Equals(Color.Empty));
        }

        /// <summary>
        /// <para>
        /// Resets the Property BackgroundGradientEndColor to its default value.
        /// </para>
        /// </summary>
        public void ResetBackgroundGradientEndColor()
        {
            this.BackgroundGradientEndColor = Color.Empty;
        }

        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property BackgroundSolidColor
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeBackgroundSolidColor()
        {
            return (!PBackgroundSolidColor.Equals(Color.Empty));
        }


        /// <summary>
        /// <para>
        /// Resets the Property BackgroundSolidColor to its default value.
        /// </para>
        /// </summary>
        public void ResetBackgroundSolidColor()
        {
            this.BackgroundSolidColor = Color.Empty;
        }

        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property BackgroundGradientBlend
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeBackgroundGradientBlend()
        {
            // The blend uses Content serialization, so the designer writes out the collection's
            // items and only does so when there is at least one.
            return (!(PBackgroundGradientBlend.Count == 0));
        }


        /// <summary>
        /// <para>
        /// Resets the Property BackgroundGradientBlend to its default value.
        /// </para>
        /// </summary>
        public void ResetBackgroundGradientBlend()
        {
            // A new collection is assigned instead of clearing the current one, so the DoRefresh
            // in the setter runs. Any earlier reference to the old collection stays unchanged.
            this.BackgroundGradientBlend = new Common.GradientBlendCollection();
        }

        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property ForeColor
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return (!PForeColor.Equals(Color.Empty));
        }

        /// <summary>
        /// <para>
        /// Resets the Property ForeColor to its default value.
        /// </para>
        /// </summary>
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }
        
        /// <summary>
        /// <para>
        /// Method to ChecBackgroundkapes whether the Property BorderBorderColor
        /// needs persisting or not.
        /// </para>
        /// </summary>
        public bool ShouldSerializeBorderBorderColor()
        {
            return (!PBorderBorderColor.Equals(Color.Empty));
        }

        /// <summary>
        /// <para>
        /// Resets the Property BorderBorderColor to its default value.
        /// </para>
        /// </summary>
        public void ResetBorderBorderColor()
        {
            this.BorderBorderColor = Color.Empty;
        }

        /// <summary>
        /// <para>
        /// Indicates the Start color of Gradient drawing.</para>
        /// </summary>
        [Description("Indicates the Start color of Gradient drawing.")]
        public Color BackgroundGradientStartColor
        {
            get { return PBackgroundGradientStartColor; }
            // Every setter calls DoRefresh, even when the new value equals the old one, so each
            // assignment makes the owner redraw.
            set { PBackgroundGradientStartColor = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the End color of Gradient drawing.</para>
        /// </summary>
        [Description("Indicates the End color of Gradient drawing.")]
        public Color BackgroundGradientEndColor
        {
            get { return PBackgroundGradientEndColor; }
            set { PBackgroundGradientEndColor = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the Solid color of drawing.</para>
        /// </summary>
        [Description("Indicates the Solid color of drawing.")]
        public Color BackgroundSolidColor
        {
            get { return PBackgroundSolidColor; }
            set { PBackgroundSolidColor = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the Blend Factor and Positions for Gradient drawing.</para>
        /// </summary>
        [Description("Indicates the Blend Factor and Positions for Gradient drawing.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Common.GradientBlendCollection BackgroundGradientBlend
        {
            get { return PBackgroundGradientBlend; }
            // Assigning null is not blocked. UpdatePaintStyle and
            // ShouldSerializeBackgroundGradientBlend read Count and would then throw.
            set { PBackgroundGradientBlend = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the Angle for the Gradient drawing.</para>
        /// </summary>
        [Description("Indicates the Angle for the Gradient drawing.")]
        [DefaultValue(-1f)]
        [Editor(typeof(Common.GradientAngleUITypeEditor), typeof(UITypeEditor))]
        public float BackgroundGradientAngle
        {
            get { return PBackgroundGradientAngle; }
            set { PBackgroundGradientAngle = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>Indicates the type of painting whether it should be LinearGradient or Solid.</para>
        /// </summary>
        [Description("Indicates the type of painting whether it should be LinearGradient or Solid.")]
        [DefaultValue(Common.PaintTypes.Empty)]
        public Common.PaintTypes BackgroundPaintType
        {
            get { return PBackgroundPaintType; }
            set { PBackgroundPaintType = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the Color of the Border to be drawn.</para>
        /// </summary>
        [Description("Indicates the Color of the Border to be drawn.")]
        public Color BorderBorderColor
        {
            get { return PBorderBorderColor; }
            set { PBorderBorderColor = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the BorderType of the Border to be drawn.</para>
        /// </summary>
        [Description("Indicates the BorderType of the Border to be drawn.")]
        [DefaultValue(Common.BorderTypes.Empty)]
        public Common.BorderTypes BorderBorderType
        {
            get { return PBorderBorderType; }
            set { PBorderBorderType = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Indicates the ForeColor of drawing.</para>
        /// </summary>
        [Description("Indicates the ForeColor of drawing.")]
        public Color ForeColor
        {
            get { return PForeColor; }
            set { PForeColor = value; this.DoRefresh(); }
        }

        /// <summary>
        /// <para>
        /// Updates the PaintStyle with nonempty values.
        /// </para>
        /// </summary>
        internal void UpdatePaintStyle(Common.PaintStyle MyPaintStyle)
        {
            // Only values that are set are copied, so this state overrides just what it defines
            // and the target keeps its own values for the rest. Color.Empty, PaintTypes.Empty,
            // BorderTypes.Empty, an empty blend list and an angle of -1 all mean "not set".
            if (PBackgroundGradientStartColor!=Color.Empty)
            {
                MyPaintStyle.GradientStartColor=PBackgroundGradientStartColor;
            }
            if (PBackgroundGradientEndColor!=Color.Empty)
            {
                MyPaintStyle.GradientEndColor=PBackgroundGradientEndColor;
            }
            if (PBackgroundSolidColor!=Color.Empty)
            {
                MyPaintStyle.SolidColor=PBackgroundSolidColor;
            }
            if (PBackgroundGradientBlend.Count>0)
            {
                // A non-empty blend list replaces the target's list completely; the two are never
                // merged. An empty list leaves the target's blend untouched.
                MyPaintStyle.GradientBlend.Clear();
                // Each blend is copied into a new GradientBlend, so later edits to this style's
                // collection do not change the target paint style, and the reverse holds too.
                foreach(Common.GradientBlend Foo in this.PBackgroundGradientBlend)
                {
                    Common.GradientBlend GB=new Common.GradientBlend();
                    GB.Factor=Foo.Factor;
                    GB.Position=Foo.Position;
                    MyPaintStyle.GradientBlend.Add(GB);
                }
            }
            // -1 is the "unset" marker for the angle, matching the DefaultValue(-1f) on the
            // property. As a result an actual angle of -1 can never be applied to the paint style.
            if (PBackgroundGradientAngle!=-1)
            {
                MyPaintStyle.GradientAngle=PBackgroundGradientAngle;
            }
            if (PBackgroundPaintType!=Common.PaintTypes.Empty)
            {
                MyPaintStyle.PaintType=PBackgroundPaintType;
            }
        }

        /// <summary>
        /// <para>
        /// Updates the BorderStyle with nonempty values.
        /// </para>
        /// </summary>
        internal void UpdateBorderStyle(Common.BorderStyle MyBorderStyle)
        {
            // As in UpdatePaintStyle, an empty colour or the Empty border type leaves the matching
            // value on the target border style as it was.
            if (PBorderBorderColor!=Color.Empty)
            {
                MyBorderStyle.BorderColor=PBorderBorderColor;
            }
            if (PBorderBorderType!=Common.BorderTypes.Empty)
            {
                MyBorderStyle.BorderType=PBorderBorderType;
            }
        }
    }
}
