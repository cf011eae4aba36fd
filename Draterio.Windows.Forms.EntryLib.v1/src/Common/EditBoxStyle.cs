using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Timers;


namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Represents the Style used to paint a EditBox and its Text
    /// </summary>
    /// 
    [System.SerializableAttribute()]
    [System.ComponentModel.TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyleConverter))]
    public class EditBoxStyle : IRefreshable, System.IDisposable 
    {

        #region Protected Members

        /// <summary>
        /// The BorderStyle used to paint the TextBox border
        /// </summary>
        protected Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle PBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();

        /// <summary>
        /// The EditBoxStateStyles used to paint the TextBox in different States
        /// </summary>
        protected Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles PStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();

        /// <summary>
        /// The Font of the TextBox
        /// </summary>
        protected Font PFont = new Font("Microsoft Sans Serif", 8.25f);

        /// <summary>
        /// The ForeColor of the TextBox
        /// </summary>
        protected Color PForeColor = SystemColors.WindowText;

        /// <summary>
        /// The BackColor of the TextBox
        /// </summary>
        protected Color PBackColor = SystemColors.Window;

         /// <summary>
        /// The Alignment of the Text inside the TextBox
        /// </summary>
        protected HorizontalAlignment PTextAlign;


        /// <summary>
        /// The Scroll Bars of the TextBox
        /// </summary>
        protected ScrollBars PScrollBars;
 
        /// <summary>
        /// The Cursor of the TextBox
        /// </summary>
        protected Cursor PCursor = Cursors.IBeam;

        /// <summary>
        /// The Color Scheme used if VisualStyle is Office2003
        /// </summary>
        protected Office2003Schemes POffice2003Scheme = Office2003Schemes.ButtonBar;

        /// <summary>
        /// The BackColor of the TextBox when flashing
        /// </summary>
        protected Color PFlashBackColor = Color.FromArgb(253,240,191);

        #endregion

        #region Internal Members

        /// <summary>
        /// Receives the refresh requests raised by this style and by its BorderStyle. While it is
        /// null, changes are stored but nothing is repainted.
        /// </summary>
        internal IRefreshable Parent;

        internal Draterio.Windows.Forms.EntryLib.v1.ELCaptionControlBase MyParent = null;

        /// <summary>
        /// The Font, ScrollBars, TextAlign and Cursor setters copy their values here immediately.
        /// Each style starts with its own new TextBox.
        /// </summary>
        internal TextBox RefTextBox=new TextBox();
        #endregion

        #region Constructor

        public EditBoxStyle() 
        {
            // Only the border is linked in the constructor. The state styles get this style as
            // Parent only when they are assigned through StateStyles.
            PBorderStyle.Parent = this;
        }

        #endregion

        #region IRefreshable Member

        /// <summary>
        /// Triggers a Refresh event in this EditBoxStyle
        /// </summary>
        public void DoRefresh() 
        {
            // Forwards the request up the chain. A style that is not attached to anything ignores
            // it.
            if(Parent!=null) 
                Parent.DoRefresh();
        }

        /// <summary>
        /// Triggers a Refresh event in this EditBoxStyle
        /// </summary>
        public void DoRefresh(Rectangle RefreshRactangle) 
        {
            // Forwards the rectangle unchanged so that the parent can repaint just that area.
            if(Parent!=null) 
                Parent.DoRefresh(RefreshRactangle);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs aplication defined tasks for release, relased or rstting resources
        /// </summary>
        public void Dispose() 
        {
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the BorderStyle of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the BorderStyle of the control.")]
        public Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle BorderStyle 
		{
            get {
                return PBorderStyle;
            }
            set {
                // The value must not be null, because the next line sets its Parent.
                PBorderStyle = value;
                // Re-parents the new border so that its changes reach this style. The previous
                // border keeps its own Parent link.
                PBorderStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the Font of the EditBox.
        /// </summary>
        [Description("Indicates the Font of the EditBox.")]
        public Font Font 
        {
            get 
            {
                return (PFont);
            }
            set 
            {
                PFont = value;
                // Keeps the TextBox in step at once instead of waiting for UpdateTextBox, which
                // does not copy the font.
                if (RefTextBox != null)
                    RefTextBox.Font= PFont;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if Font is not the Default Font</returns>
        public bool ShouldSerializeFont() 
        {
            // Font equality compares family, size, style and unit by value, so a reset font
            // compares equal to this new instance and is not serialized.
            return !(PFont.Equals(new Font("Microsoft Sans Serif", 8.25f)));
        }
		
        /// <summary>
        /// Resets the Font to its default value 
        /// </summary>
        public void ResetFont() 
        {
            // Goes through the property setter so that the TextBox and the parent are updated as
            // well.
            Font = new Font("Microsoft Sans Serif", 8.25f);
        }
		
        /// <summary>
        /// Gets or sets the ForeColor of the EditBox.
        /// </summary>
        [Description("Indicates the ForeColor of the EditBox.")]
        public Color ForeColor 
        {
            get 
            {
                return (PForeColor);
            }
            set 
            {
                PForeColor = value;
                DoRefresh();
            }
        }
		
        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if ForeColor is not the Default ForeColor</returns>
        public bool ShouldSerializeForeColor() 
        {
            return !(PForeColor.Equals(SystemColors.ControlText));
        }
		
        /// <summary>
        /// Resets the ForeColor to its default value 
        /// </summary>
        public void ResetForeColor() 
        {
            ForeColor = SystemColors.ControlText;
        }
		
        /// <summary>
        /// Gets or sets the BackColor of the EditBox.
        /// </summary>
        [Description("Indicates the BackColor of the EditBox.")]
        public Color BackColor 
        {
            get 
            {
                return (PBackColor);
            }
            set 
            {
                PBackColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if BackColor is not the Default BackColor</returns>
        public bool ShouldSerializeBackColor() 
        {
            // Matches the field initializer, so an unchanged BackColor is left out of the
            // serialized code.
            return !(PBackColor.Equals(SystemColors.Window));
        }
		
        /// <summary>
        /// Resets the BackColor to its default value 
        /// </summary>
        public void ResetBackColor() 
        {
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Gets or sets the StateStyles of the control
        /// </summary>
        [Category("Appearance"), Description("Indicates the StateStyles of the control.")]
        public Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles StateStyles
		{
            get {
                return PStateStyles;
            }
            set {
                // The value must not be null, because its Parent is set next.
                PStateStyles = value;
                PStateStyles.Parent = this;
                DoRefresh();
            }
        }
		
        /// <summary>
        /// Gets or sets Scroll Bars for the TextBox
        /// </summary>
        [Category("Appearance"), DefaultValue(System.Windows.Forms.ScrollBars.None), Description("Indicates whether ScrollBars should be shown in MultiLine mode.")]
        public ScrollBars ScrollBars 
        {
            get 
            {
                return (PScrollBars);
            }
            set 
            {
                // The TextBox shows scroll bars only when it is multiline.
                PScrollBars = value;
                if (RefTextBox != null)
                   RefTextBox.ScrollBars =value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the Align of the Text in the TextBox
        /// </summary>
        [Category("Appearance"), DefaultValue(System.Windows.Forms.HorizontalAlignment.Left), Description("Indicates how the text should be aligned.")]
        public HorizontalAlignment TextAlign {
            get {
            return (PTextAlign);
            }
            set {
            PTextAlign = value;
                if (RefTextBox != null)
                    RefTextBox.TextAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the Cursor that appears when mouse passes over the EditBox. 
        /// </summary>
        [Description("The cursor that appears when mouse passes over the EditBox.")]
        public Cursor Cursor 
        {
            get 
            {
                return (PCursor);
            }
            set 
            {
                PCursor = value;
                if (RefTextBox != null)
                    RefTextBox.Cursor = PCursor;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if Cursor is not the Default Cursor</returns>
        public bool ShouldSerializeCursor() 
        {
            // Compares against the same Cursors.IBeam used by the field initializer.
            return !(PCursor.Equals(Cursors.IBeam));
        }
		
        /// <summary>
        /// Resets the Cursor to its default value 
        /// </summary>
        public void ResetCursor() 
        {
            // Goes through the setter so that RefTextBox receives the cursor too.
            Cursor = Cursors.IBeam;
        }


        /// <summary>
        /// Gets or sets the Color Scheme used if VisualStyle is Office2003
        /// </summary>
        [Category("Appearance"), DefaultValue(Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.ButtonBar), Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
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

        /// <summary>
        /// Gets or sets the BackColor of the EditBox.
        /// </summary>
        [Description("Indicates the BackColor of the EditBox.")]
        public Color FlashBackColor 
        {
            get 
            {
                return (PFlashBackColor);
            }
            // Stored separately from BackColor so that the flash colour survives changes to the
            // normal background.
            set 
            {
                PFlashBackColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if BackColor is not the Default BackColor</returns>
        public bool ShouldSerializeFlashBackColor() 
        {
            // Uses the same ARGB value as the field initializer and ResetFlashBackColor. All three
            // must stay identical, or an unchanged value will be serialized.
            return !(PFlashBackColor.Equals(Color.FromArgb(253,240,191)));
        }
		
        /// <summary>
        /// Resets the BackColor to its default value 
        /// </summary>
        public void ResetFlashBackColor() 
        {
            FlashBackColor = Color.FromArgb(253,240,191);
        }

        #endregion

         #region Public Methods

        /// <summary>
        /// Copies the stored ScrollBars, TextAlign and Cursor into RefTextBox, writing each one
        /// only when it differs. Font is not copied here. Unlike the setters, this method does not
        /// check RefTextBox for null.
        /// </summary>
        internal void UpdateTextBox()
        {
             if (PScrollBars != RefTextBox.ScrollBars)
                 RefTextBox.ScrollBars = PScrollBars;

             if (PTextAlign !=RefTextBox.TextAlign)
                RefTextBox.TextAlign = PTextAlign;

             if (PCursor != RefTextBox.Cursor)
                 RefTextBox.Cursor = PCursor;
         
             // Raises a refresh even when nothing was changed.
             DoRefresh();    
        }
        #endregion
    }
}
