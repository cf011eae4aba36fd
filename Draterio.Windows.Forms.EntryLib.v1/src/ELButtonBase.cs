/*
 * A base button control that keeps its appearance in separate style objects: background, border,
 * text, background image, foreground image and state styles, plus an Office 2003 scheme value. The
 * standard Control properties Text, Font, ForeColor, BackgroundImage and BackColor read and write
 * these style objects rather than the base control's own storage. The constructor links each style
 * object to this control through its Parent property. The background, border, text and image style
 * setters link the new object again and repaint.
 */
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    public class ELButtonBase : ELControlBase 
    {
        /// <summary>
        /// Style objects created per instance; the overridden Control properties below forward to
        /// them, so replacing one changes what those properties return.
        /// </summary>
        protected PaintStyle PBackgroundStyle = new PaintStyle();
        protected BorderStyle PBorderStyle = new BorderStyle();

        protected TextStyle PTextStyle = new TextStyle();

        protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();
        protected ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();

        protected StateStyles PStateStyles = new StateStyles();

        protected Office2003Schemes POffice2003Scheme = Office2003Schemes.ButtonBar;

        public ELButtonBase()
        {
            // Marks the control as selectable so it can take focus.
            SetStyle(ControlStyles.Selectable, true);

            // Parent is assigned here rather than in the field initializers because C# field
            // initializers cannot reference this.
            PBackgroundStyle.Parent=this;
            PBorderStyle.Parent=this;
            PTextStyle.Parent=this;
            PBackgroundImageStyle.Parent=this;
            PForegroundImageStyle.Parent=this;
            PStateStyles.Parent = this;

        }

        /// <summary>
        /// Hidden from the property grid and from serialization; the chosen layout is also turned
        /// into settings on the background image style.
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

                // For example, Center gives SizeMode.Normal with ImageAlign MiddleCenter, while
                // None gives SizeMode.Normal and keeps the current ImageAlign; Stretch and Zoom
                // both map to SizeMode.Stretch.
                switch (value)
                {
                    case ImageLayout.Center:
                        PBackgroundImageStyle.SizeMode = SizeMode.Normal;
                        PBackgroundImageStyle.ImageAlign = ContentAlignment.MiddleCenter;
                        break;
                    case ImageLayout.None:
                        PBackgroundImageStyle.SizeMode = SizeMode.Normal;
                        break;
            
                    case ImageLayout.Stretch:
                    case ImageLayout.Zoom:
                        PBackgroundImageStyle.SizeMode = SizeMode.Stretch;
                        break;
                    case ImageLayout.Tile:
                        PBackgroundImageStyle.SizeMode = SizeMode.Tile;
                        break;
                }
            }

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // Always reads as Transparent whatever was assigned; the assigned color lives in
                // BackgroundStyle.SolidColor.
                return Color.Transparent;
            }

            set
            {
                // For example, setting Color.Red makes BackgroundStyle.SolidColor Red, while
                // BackColor still reads Transparent.
                PBackgroundStyle.SolidColor = value;
                // The base color is forced to Transparent so the base control keeps a transparent
                // background.
                base.BackColor = Color.Transparent;
            }

        }

        /// <summary>
        /// Shown in the property grid but not serialized as Text; the value is held by the text
        /// style object.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return PTextStyle.Text;
            }

            set
            {
                PTextStyle.Text = value;
            }

        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                // The image is held by the background image style, not by the base control.
                return PBackgroundImageStyle.Image;
            }

            set
            {
                PBackgroundImageStyle.Image = value;
            }

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Font Font
        {
            get
            {
                // Font and ForeColor read from the current text style, so assigning a new
                // TextStyle changes both at once.
                return PTextStyle.Font;
            }

            set
            {
                PTextStyle.Font = value;
            }

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return PTextStyle.ForeColor;
            }

            set
            {
                PTextStyle.ForeColor = value;
            }

        }

        [Category("Appearance")]
        [Description("Indicates the Statetyles of the control.")]
        public StateStyles StateStyles
        {
            get
            {
                return PStateStyles;
            }

            // Stores the reference without setting Parent or repainting, unlike the style setters
            // below.
            set
            {
                PStateStyles = value;
            }
        }
 

        [Description("Indicates the BackgroundStyle of the control.")]
        [Category("Appearance")]
        public PaintStyle BackgroundStyle
        {
            get
            {
                return PBackgroundStyle;
            }

            set
            {
                // The new object replaces the old one, so Parent is set again to point it back at
                // this control before Refresh repaints with it.
                PBackgroundStyle = value;
                PBackgroundStyle.Parent=this;
                Refresh();
            }
        }

        [Description("Indicates the BorderStyle of the control.")]
        [Category("Appearance")]
        public BorderStyle BorderStyle
        {
            get
            {
                return PBorderStyle;
            }

            set
            {
                // Same sequence as BackgroundStyle: store, link back to this control, repaint.
                PBorderStyle = value;
                PBorderStyle.Parent=this;
                Refresh();
             }
        }

        [Category("Appearance")]
        [Description("Indicates the TextStyle of the control.")]
        public TextStyle TextStyle
        {
            get
            {
                return PTextStyle;
            }

            set
            {
                // Changing TextStyle also changes what Text, Font and ForeColor return, since
                // those properties read from this object.
                PTextStyle = value;
                PTextStyle.Parent=this;
                Refresh();
            }
        }

        [Category("Appearance")]
        [Description("Indicates the BackgroundImageStyle of the control.")]
        public BackgroundImageStyle BackgroundImageStyle
        {       
            get
            {
                return PBackgroundImageStyle;
            }

            set
            {
                // BackgroundImage reads and writes this object, so after replacement it returns
                // the new style's Image.
                PBackgroundImageStyle = value;
                PBackgroundImageStyle.Parent=this;
                Refresh();
            }
        }

        [Category("Appearance")]
        [Description("Indicates the ForegroundImageStyle of the control.")]
        public ForegroundImageStyle ForegroundImageStyle
        {       
            get
            {
                return PForegroundImageStyle;
            }

            set
            {
                // Store, link Parent back to this control, then repaint.
                PForegroundImageStyle = value;
                PForegroundImageStyle.Parent=this;
                Refresh();
            }
        }

        [Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
        [DefaultValue (Office2003Schemes.ButtonBar)]
        [Category("Appearance")]
        public Office2003Schemes Office2003Scheme
        {       
            get
            {
                // Defaults to ButtonBar, matching the field initializer and the DefaultValue
                // attribute.
                return POffice2003Scheme;
            }

            set
            {
                POffice2003Scheme = value;
                // Repaints through DoRefresh rather than the Refresh call used by the style
                // setters.
                DoRefresh();
            }
        }


    }
}
