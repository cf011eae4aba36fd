using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common {
    /// <summary>
    /// Represents the Style used to paint a Caption
    /// </summary>
    /// 
    [System.SerializableAttribute()]
    [System.ComponentModel.TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyleConverter))]
    public class CaptionStyle : IRefreshable, System.IDisposable 
    {
        #region Protected Members

        /// <summary>
        /// The Caption Alignement
        /// </summary>
        protected SideAlignment PCaptionAlignment;

        /// <summary>
        /// The Style used to paint the Caption Background
        /// </summary>
        protected PaintStyle PBackgroundStyle = new PaintStyle();

        /// <summary>
        /// The Style used to paint the Text of the Caption
        /// </summary>
        protected TextStyle PTextStyle = new TextStyle();

        /// <summary>
        /// The Style used to paint the Border of the Caption
        /// </summary>
        protected BorderStyle PBorderStyle = new BorderStyle();

        /// <summary>
        /// The Style used to paint the Background Image of the Caption
        /// </summary>
        protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();

        /// <summary>
        /// The Style used to paint the Foreground Image of the Caption
        /// </summary>
        protected ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();

        /// <summary>
        /// The Style used to paint the Caption in different States
        /// </summary>
        protected CaptionStateStyles PStateStyles = new CaptionStateStyles();
        
        /// <summary>
        /// Visibility of this Caption
        /// </summary>
        protected bool PVisible=true;
        
        /// <summary>
        /// The Style used to paint the Caption Sign Image
        /// </summary>
        protected SignImageStyle PSignImageStyle = new SignImageStyle();

        /// <summary>
        /// Captions default to the standard arrow cursor, while the edit box defaults to the
        /// I-beam.
        /// </summary>
        protected Cursor PCursor = Cursors.Default;

        /// <summary>
        /// The Caption Size
        /// </summary>
        protected int PCaptionSize=80;

        /// <summary>
        /// The Color Scheme used if VisualStyle is Office2003
        /// </summary>
        protected Office2003Schemes POffice2003Scheme = Office2003Schemes.TitleBar;

        /// <summary>
        /// The Style used when Flashing
        /// </summary>
        protected PaintStyle PFlashStyle = new PaintStyle();

        #endregion

        #region Internal Members

        internal IRefreshable Parent;

        #endregion

        #region Constructor

        /// <summary>
        /// Every sub-style gets this style as its Parent, so a change in any of them bubbles up
        /// through DoRefresh here. A style replaced through a setter is re-linked by that setter.
        /// </summary>
        public CaptionStyle() 
        {
            PBackgroundStyle.Parent = this;
            PTextStyle.Parent = this;
            PBorderStyle.Parent = this;
            PBackgroundImageStyle.Parent = this;
            PForegroundImageStyle.Parent = this;
            PStateStyles.Parent = this;
            PSignImageStyle.Parent = this;
            PFlashStyle.Parent = this;
            // Caption text starts centred vertically and aligned left.
            PTextStyle.TextAlign = ContentAlignment.MiddleLeft;
        }

        #endregion
        #region IRefreshable Member

        /// <summary>
        /// Triggers a Refresh event in this CaptionStyle
        /// </summary>
        public void DoRefresh() 
        {
            // A caption style that is not attached to a parent ignores refresh requests.
            if(Parent!=null) 
                Parent.DoRefresh();
        }

        /// <summary>
        /// Triggers a Refresh event in this CaptionStyle
        /// </summary>
        public void DoRefresh(Rectangle RefreshRactangle) 
        {
            // Passes the rectangle up unchanged so that the parent can limit the repaint.
            if(Parent!=null) 
                Parent.DoRefresh(RefreshRactangle);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs aplication defined tasks for release, relased or resetting resources
        /// </summary>
        public void Dispose() 
        {
            // Disposes the sub-styles held at this moment. A sub-style that was replaced earlier
            // through a setter is not disposed here. The cursor is not disposed.
            PBackgroundStyle.Dispose();
            PTextStyle.Dispose();
            PBorderStyle.Dispose();
            PBackgroundImageStyle.Dispose();
            PForegroundImageStyle.Dispose();
            PStateStyles.Dispose();
            PSignImageStyle.Dispose();
            PFlashStyle.Dispose();

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Visibility of this Caption
        /// </summary>
        [Description("Indicates the Visibility.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool Visible 
        {
            get 
            {
                return PVisible;
            }
            set 
            {
                // A hidden caption still stores all its other settings.
                PVisible = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the Caption Align. 
        /// </summary>
        [Description("Indicates the Visibility.")]
        [System.ComponentModel.DefaultValue(SideAlignment.Left)]
        public SideAlignment CaptionAlignment 
        {
            get 
            {
                return PCaptionAlignment;
            }
            set 
            {
                PCaptionAlignment = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the Cursor that appears when mouse passes over the Caption. 
        /// </summary>
        [Description("The cursor that appears when mouse passes over the caption.")]
        public Cursor Cursor 
        {
            get 
            {
                return (PCursor);
            }
            set 
            {
                // Only the style is refreshed. Applying the cursor is left to whoever paints the
                // caption.
                PCursor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if Cursor is not the Default Cursor</returns>
        public bool ShouldSerializeCursor() 
        {
            // Compares against the same Cursors.Default used by the field initializer.
            return !(PCursor.Equals(Cursors.Default));
        }
		
        /// <summary>
        /// Resets the Cursor to its default value 
        /// </summary>
        public void ResetCursor() 
        {
            Cursor = Cursors.Default;
        }
		
        /// <summary>
        /// Gets or sets the Caption Size
        /// </summary>
        [System.ComponentModel.DefaultValue(80)]
        [Description("Indicates the size of the Caption to be drawn.")]
        public int CaptionSize 
        {
            get 
            {
                return PCaptionSize;
            }
            // The size is not validated, so zero or negative values are stored as given. The
            // default of 80 appears both in the field initializer and in DefaultValue, and the two
            // must change together.
            set 
            {
                PCaptionSize = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the BorderStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the BorderStyle of the control.")]
        public BorderStyle BorderStyle 
        {
            get {
                return PBorderStyle;
            }
            set {
                // The value must not be null, because the next line sets its Parent. The previous
                // border keeps its Parent link.
                PBorderStyle = value;
                PBorderStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the BackgroundStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the BackgroundStyle of the control.")]
        public PaintStyle BackgroundStyle 
        {
            get {
                return PBackgroundStyle;
            }
            set {
                // Re-parents the new style so that its changes reach this caption. A null value
                // throws on the next line.
                PBackgroundStyle = value;
                PBackgroundStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the TextStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the TextStyle of the control.")]
        public TextStyle TextStyle 
        {
            get {
                return PTextStyle;
            }
            set {
                // Re-parents the new text style. The TextAlign default set in the constructor is
                // not reapplied to it.
                PTextStyle = value;
                PTextStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the BackgroundImageStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the BackgroundImageStyle of the control.")]
        public BackgroundImageStyle BackgroundImageStyle 
        {
            get {
                return PBackgroundImageStyle;
            }
            set {
                PBackgroundImageStyle = value;
                PBackgroundImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the ForegroundImageStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the ForegroundImageStyle of the control.")]
        public ForegroundImageStyle ForegroundImageStyle 
        {
            get {
                return PForegroundImageStyle;
            }
            set {
                PForegroundImageStyle = value;
                PForegroundImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the StateStyles of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the StateStyles of the control.")]
        public CaptionStateStyles StateStyles 
        {
            get {
                return PStateStyles;
            }
            set {
                // Re-parents the new state collection so that state changes reach this caption.
                PStateStyles = value;
                PStateStyles.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the SignImageStyle of the Control
        /// </summary>
        [Category("Appearance"), Description("Indicates the SignImageStyle of the Control.")]
        public SignImageStyle SignImageStyle 
        {
            get {
                return PSignImageStyle;
            }
            set {
                PSignImageStyle = value;
                PSignImageStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the FlashStyle of the Caption
        /// </summary>
        [Category("Appearance"), Description("Indicates the FlashStyle of the Caption.")]
        public Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle FlashStyle 
        {
            get {
            return PFlashStyle;
            }
            set {
            // Re-parents the new flash style. A null value throws on the next line.
            PFlashStyle = value;
            PFlashStyle.Parent = this;
            DoRefresh();
            }
        }
        
        /// <summary>
        /// Gets or sets the Color Scheme used if VisualStyle is Office2003
        /// </summary>
        [System.ComponentModel.DefaultValue(Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.TitleBar), Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
        [Category("Appearance")]
        public Office2003Schemes Office2003Scheme 
        {
            get 
            {
                return (POffice2003Scheme);
            }
            set 
            {
                POffice2003Scheme = value;
                DoRefresh();
            }
        }

        #endregion
    }
}
