namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// This class stores style information and rendering behavior of Product GroupBox's caption
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(GroupBoxCaptionStyleConverter))]
	public class GroupBoxCaptionStyle : IRefreshable, IDisposable
	{
		#region Internal Attributes
		/// <summary>
		/// Refrence to IRefreshable Parent of GroupBoxCaption
		/// </summary>
		internal IRefreshable Parent = null;
		#endregion Internal Attributes

		#region GroupBoxCaption Attributes
		/// <summary>
		/// Protected Field storing Background painting attributes.
		/// </summary>
		protected PaintStyle PBackgroundStyle = new PaintStyle();
		/// <summary>
		/// Protected Field storing Text Style attributes.
		/// </summary>
		protected TextStyle PTextStyle = new TextStyle();
		/// <summary>
		/// Protected Field storing Background Image attributes.
		/// </summary>
		protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();
		/// <summary>
		/// Protected Field storing Foreground Image attributes.
		/// </summary>
		protected ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();
		/// <summary>
		/// Protected Field storing Border attributes.
		/// </summary>
		protected BorderStyle PBorderStyle = new BorderStyle();
		/// <summary>
		/// Protected Field storing Size.
		/// </summary>
		protected System.Drawing.Size PSize = new Size(96, 24);
		/// <summary>
		/// Protected Field storing Visible.
		/// </summary>
		protected bool PVisible = true;
		/// <summary>
		/// Protected Field storing The caption alignment.
		/// </summary>
		protected ContentAlignment PAlign = ContentAlignment.MiddleLeft;
		/// <summary>
		/// Protected Field storing The caption indent from the border left;
		/// </summary>
		protected Point PPositionIndent = new Point(12,0);
		/// <summary>
		/// Protected Field storing The office 2003 color scheme;
		/// </summary>
		protected Office2003Schemes POffice2003Scheme= Office2003Schemes.SolidDark;

		/// <summary>
		/// A Field of type ControlVisualStyles indicating the visual style of the Control.
		/// </summary>
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;

		/// <summary>
		/// A Field of type Cursor indicating the Cursor of the element.
		/// </summary>
		protected Cursor PCursor = Cursors.Default;
		#endregion GroupBoxCaption Attributes
		#region Constructor
		/// <summary>
		/// Constructor of the class.
		/// </summary>
		public GroupBoxCaptionStyle()
		{
			// Each child style gets this caption as Parent, so a change inside a child travels up
			// through DoRefresh to the owning control.
			PBackgroundStyle.Parent = this;
			PTextStyle.Parent = this;
			PBackgroundImageStyle.Parent = this;
			PForegroundImageStyle.Parent = this;
			PBorderStyle.Parent = this;
		}
		#endregion Constructor

		#region GroupBoxCaption Methods
		/// <summary>
		/// Refreshes the GroupBoxCaption.
		/// </summary>
		public void DoRefresh()
		{
			// self refresh
			if(Parent != null)
			{
				// Without a Parent, as on a caption not yet attached to a control, a change is
				// only stored and nothing repaints.
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Refreshes the GroupBoxCaption.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			// self refresh
			if(Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
	
		/// <summary>
		/// Releases the resources used by the GroupBoxCaption.
		/// </summary>
		public void Dispose()
		{
			// Disposes every child style it holds, including any instance handed in through a
			// setter, so such instances belong to this caption afterwards.
			PBackgroundStyle.Dispose();
			PTextStyle.Dispose();
			PBackgroundImageStyle.Dispose();
			PForegroundImageStyle.Dispose();
			PBorderStyle.Dispose();
		}
		/// <summary>
		/// Gets and sets the Size of the GroupBoxCaption.
		/// </summary>
		[Description("Indicates the Size of the Caption.")]
		public System.Drawing.Size Size
		{
			get{ return PSize; }
			set
			{
				// The default 96x24 appears in the field initializer, ShouldSerializeSize and
				// ResetSize; change all three together, or the designer writes or drops sizes
				// wrongly.
				PSize = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether to serialize the size or not.
		/// </summary>
		/// <returns>True if serialization is required.</returns>
		public bool ShouldSerializeSize()
		{
			// Written to designer code only when it differs from the 96x24 default.
			return !PSize.Equals(new Size(96, 24));
		}
		/// <summary>
		/// Resets the Size to the default value.
		/// </summary>
		public void ResetSize()
		{
			this.Size = new Size(96, 24);
		}
		/// <summary>
		/// Gets and sets the Caption Cursor.
		/// </summary>
		[Description("The cursor that appears when mouse passes over the Caption.")]
		public Cursor Cursor
		{
			get{ return PCursor;}
			set
			{ 
				PCursor = value; 
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether to serialize the Cursor or not.
		/// </summary>
		/// <returns>true if serialization is required</returns>
		public bool ShouldSerializeCursor()
		{
			// Written to designer code only when a cursor other than Cursors.Default is set.
			return !PCursor.Equals(Cursors.Default);
		}
		/// <summary>
		/// Resets the Cursor to the default value;
		/// </summary>
		public void ResetCursor()
		{
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Gets and sets the Visible.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates the Visibility.")]
		public bool Visible
		{
			// DefaultValue(true) must match the field initializer so an unchanged value is left
			// out of designer code.
			get{ return PVisible; }
			set
			{
				PVisible = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the Border of the GroupBoxCaption.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the BorderStyle of the Caption.")]
		public BorderStyle BorderStyle
		{
			get{ return PBorderStyle;}
			set 
			{ 
				PBorderStyle = value;
				// The replacement is re-parented so its own changes keep reaching this caption;
				// the same applies to every style setter below.
				PBorderStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the Background of the GroupBoxCaption.
		/// </summary>
		[Description("Indicates the BackgroundStyle of the control.")]
		[Category("Appearance")]
		public PaintStyle BackgroundStyle
		{
			get{ return PBackgroundStyle; }
			set
			{
				PBackgroundStyle = value;
				PBackgroundStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets TextStyle of the GroupBoxCaption.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the TextStyle of the control.")]
		public TextStyle TextStyle
		{
			get{ return PTextStyle;}
			set
			{
				PTextStyle = value;
				PTextStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the Background Image of the GroupBoxCaption.
		/// </summary>
		[Description("Indicates the BackgroundImageStyle of the control.")]
		[Category("Appearance")]
		public BackgroundImageStyle BackgroundImageStyle
		{
			get{ return PBackgroundImageStyle; }
			set
			{
				PBackgroundImageStyle = value;
				PBackgroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the Foreground Image of the GroupBoxCaption.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the ForegroundImageStyle of the control.")]
		public ForegroundImageStyle ForegroundImageStyle
		{
			get{ return PForegroundImageStyle; }
			set
			{
				PForegroundImageStyle = value;
				PForegroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the Caption Alignment.
		/// </summary>
		[Description("Indicates the Alignment of the Caption.")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment Align
		{
			get{ return PAlign; }
			set
			{
				PAlign = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the position indet from the border.
		/// </summary>
		[Description("Indicates the indent values for the Caption to be positioned.")]
		public Point PositionIndent
		{
			get{ return PPositionIndent; }
			set
			{
				PPositionIndent = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether to serialize the position indent or not.
		/// </summary>
		/// <returns>True if serialization is required.</returns>
		public bool ShouldSerializePositionIndent()
		{
			// The default (12,0) is shared with the field initializer and ResetPositionIndent;
			// keep them equal.
			return !PPositionIndent.Equals(new Point(12,0));
		}
		/// <summary>
		/// Resets the position indent to the default value.
		/// </summary>
		public void ResetPositionIndent()
		{
			this.PositionIndent = new Point(12,0);
		}
		/// <summary>
		/// Gets and sets the Office2003 Color Scheme
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
		[DefaultValue(Office2003Schemes.SolidDark)]
		public Office2003Schemes Office2003Scheme
		{
			// DefaultValue(SolidDark) must match the field initializer for designer serialization
			// to skip unchanged values.
			get{ return POffice2003Scheme; }
			set
			{ 
				POffice2003Scheme = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and sets the value indicating the Visual style of the Control.
		/// </summary>
		[Description("Indicates the VisualStyle of the Control.")]
		[Category("Appearance")]
		[DefaultValue(ControlVisualStyles.Office2003)]
		public ControlVisualStyles VisualStyle
		{
			get{ return PVisualStyle;}
			set 
			{ 
				PVisualStyle = value;
				DoRefresh();
			}
		}
		#endregion GroupBoxCaption Methods
	}
}
