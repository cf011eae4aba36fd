/*
 * Describes how a rich label element looks and is laid out: colours, font, alignment, background
 * paint, padding and four borders. Every change goes through OnStyleChanged, which raises
 * StyleChanged. ElementBorderStyle and ElementPadding keep a reference to their owning style and
 * call OnStyleChanged themselves, so edits to nested values notify the same listeners. The border
 * and padding objects are created on first read and are exposed read-only with content
 * serialization, so the designer writes their members instead of replacing the objects.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	[TypeConverter(typeof(ELRichLabelElementStyleTypeConverter))]
	public class ELRichLabelElementStyle : IRefreshable
	{		
		[Browsable(false)]
		public event EventHandler StyleChanged;

		private string PName = string.Empty;

		private PaintStyle PBackgroundStyle = new PaintStyle();
		
		private Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes POffice2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.TitleBar;
		private Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles PVisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003;

		private Color PForeColor = Color.Empty;
		private Color PHoverForeColor = Color.Empty;

		private ElementBorderStyle PLeftBorder = null;
		private ElementBorderStyle PTopBorder = null;
		private ElementBorderStyle PRightBorder  = null;
		private ElementBorderStyle PBottomBorder = null;
		private ElementPadding PPadding = null;
		
		private ElementAlignment PHorizontalAlignment = ElementAlignment.None;
		private ElementAlignment PVerticalAlignment = ElementAlignment.None;
		private Font PFont = null;
		
		public ELRichLabelElementStyle()
		{
			//set default paint style
			this.PBackgroundStyle.PaintType = PaintTypes.Transparent;
		}

		/// <summary>
		/// Both overloads only raise StyleChanged; the rectangle is ignored, so a partial refresh
		/// is treated like a full one.
		/// </summary>
		public virtual void DoRefresh()
		{
			this.OnStyleChanged();	
		}
		
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			this.OnStyleChanged();
		}

		public string Name
		{
			get
			{
				return this.PName;
			}
			set
			{
				this.PName = value;
			}
		}

		#region Appearance Properties
	
		[Category("Appearance"),
		Description("Indicates the BackgroundStyle of the element.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return this.PBackgroundStyle;
			}
			set
			{
				// The value must not be null, because it is linked back to this style as its
				// Parent before the refresh is raised.
				this.PBackgroundStyle = value;
				this.PBackgroundStyle.Parent = this;
				this.DoRefresh();
			}
		}

		[Category("Appearance"),
		Description("Indicates the Office2003 Color Scheme to be used by the element if VisualStyle is Office2003."),
		DefaultValue(Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.TitleBar)]
		public Office2003Schemes  Office2003Scheme
		{
			get
			{
				return this.POffice2003Scheme;
			}
			set
			{
				// Unlike the colour and alignment setters, this setter and VisualStyle raise
				// StyleChanged even when the value is unchanged.
				this.POffice2003Scheme = value;
				this.DoRefresh();
			}
		}

		[Category("Appearance"),
		Description("Indicates the VisualStyle of the Element."),
		DefaultValue(Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Office2003)]		
		public ControlVisualStyles VisualStyle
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

		[Category("Appearance")]
		public Color ForeColor
		{
			get
			{
				return this.PForeColor;							
			}
			set
			{
				// Because of the equality check, assigning the current colour raises no event.
				if(this.PForeColor != value)
				{
					this.PForeColor = value;
					this.OnStyleChanged();
				}
			}
		}		
		
		[Category("Appearance")]
		public Color HoverForeColor
		{
			get
			{
				return this.PHoverForeColor;
			}
			set
			{
				if(this.PHoverForeColor != value)
				{
					this.PHoverForeColor = value;
					this.OnStyleChanged();
				}
			}
		}
		
		#endregion

		#region Layout Properties

		[Category("Layout"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ElementPadding Padding
		{
			get
			{
				// Created on first read with this style as owner, so later edits of Left, Top,
				// Right or Bottom raise StyleChanged; reading the property itself raises nothing.
				if(this.PPadding == null)
				{
					this.PPadding = new ElementPadding(this);
				}

				return this.PPadding;
			}
		}
		
		[Category("Layout"),
		DefaultValue(ElementAlignment.None)]
		public ElementAlignment HorizontalAlignment
		{
			get
			{
				return PHorizontalAlignment;
			}
			set
			{
				if(this.PHorizontalAlignment != value)
				{
					this.PHorizontalAlignment = value;
					this.OnStyleChanged();
				}
			}
		}
		
		[Category("Layout"),
		DefaultValue(ElementAlignment.None)]
		public ElementAlignment VerticalAlignment
		{
			get
			{
				return this.PVerticalAlignment;
			}
			set
			{
				if(this.PVerticalAlignment != value)
				{
					this.PVerticalAlignment = value;
					this.OnStyleChanged();
				}
			}
		}
				
		#endregion

		#region Font Properties
		
		[Category("Appearance"),
		DefaultValue(null)]
		public Font Font
		{
			get
			{
				return this.PFont;
			}
			set
			{
				// Font does not overload the inequality operator, so this compares references and
				// an equal but distinct Font still raises StyleChanged.
				if(this.PFont != value)
				{
					this.PFont = value;
					this.OnStyleChanged();
				}
			}
		}	
		
		#endregion

		#region Border Calsses
		
		[Category("Border"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ElementBorderStyle LeftBorder
		{
			get
			{
				if(this.PLeftBorder == null)
				{
					this.PLeftBorder = new ElementBorderStyle(this);
				}

				return this.PLeftBorder;
			}
		}

		[Category("Border"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ElementBorderStyle TopBorder
		{
			get
			{
				if(this.PTopBorder == null)
				{
					this.PTopBorder = new ElementBorderStyle(this);
				}

				return this.PTopBorder;
			}
		}
		
		[Category("Border"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ElementBorderStyle RightBorder
		{
			get
			{
				if(this.PRightBorder == null)
				{
					this.PRightBorder = new ElementBorderStyle(this);
				}

				return this.PRightBorder;
			}
		}

		[Category("Border"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ElementBorderStyle BottomBorder
		{
			get
			{
				if(this.PBottomBorder == null)
				{
					this.PBottomBorder = new ElementBorderStyle(this);
				}

				return this.PBottomBorder;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Sends null instead of EventArgs.Empty, so handlers must not rely on the event-args
		/// argument.
		/// </summary>
		internal  void OnStyleChanged()
		{
			if(StyleChanged != null)
			{
				StyleChanged(this, null);
			}
		}
				
		/// <summary>
		/// Follows the designer's ShouldSerialize convention: a style named body in any letter case
		/// has its Name left out of generated code, while a null name is still serialized.
		/// </summary>
		private bool ShouldSerializeName()
		{
			if(this.PName != null && this.PName.ToLower() == "body")
			{
				return false;
			}
			
			return true;
		}
		
		private bool ShouldSerializeForeColor()
		{
			// Color.Empty is the unset value, so only an explicitly chosen colour is written.
			if(this.PForeColor == Color.Empty)
			{
				return false;
			}

			return true;
		}
		
		private bool ShouldSerializeHoverForeColor()
		{
			if(this.PHoverForeColor == Color.Empty)
			{
				return false;
			}

			return true;
		}		

	}
	
	/// <summary>
	/// One side of an element's border. Each change notifies the owning style, and with a null
	/// owner the changes are stored without notification.
	/// </summary>
	[TypeConverter(typeof(ElementBorderStyleTypeConverter))]
	public class ElementBorderStyle
	{
		private ELRichLabelElementStyle POwner;

		private int PBorderWidth = 0;
		private ElementBorderTypes PBorderType = ElementBorderTypes.None;
		private Color PBorderColor = Color.Black;
		
		public ElementBorderStyle(ELRichLabelElementStyle owner)
		{
			this.POwner = owner;
		}
				
		[DefaultValue(0)]
		public int BorderWidth
		{
			get
			{
				return PBorderWidth;
			}
			set
			{
				if(this.PBorderWidth != value)
				{
					this.PBorderWidth = value;

					// A width below 1 forces the type to None, so changing the width from 2 to 0
					// resets whatever type was chosen; setting BorderType afterwards is not
					// checked against the width.
					if(PBorderWidth < 1)
					{
						this.PBorderType = ElementBorderTypes.None;
					}

					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
				
		[DefaultValue(ElementBorderTypes.None)]
		public ElementBorderTypes BorderType
		{
			get
			{
				return PBorderType;
			}
			set
			{
				if(this.PBorderType != value)
				{
					this.PBorderType = value;

					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
				
		public Color BorderColor
		{
			get
			{
				return PBorderColor;
			}
			set
			{
				if(this.PBorderColor != value)
				{
					this.PBorderColor = value;

					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}

		private bool ShouldSerializeBorderColor()
		{
			// Black is the field's initial value, so only other colours are serialized.
			if(this.PBorderColor == Color.Black)
			{
				return false;
			}
			
			return true;
		}		
	}
	
	/// <summary>
	/// Padding on each side of an element. Only the constructor that takes an owner enables change
	/// notification; the other two leave POwner null.
	/// </summary>
	[TypeConverter(typeof(PaddingTypeConverter))]
	public class ElementPadding
	{
		private ELRichLabelElementStyle POwner;

		private int PLeft = 0;
		private int PRight = 0;
		private int PTop = 0;
		private int PBottom = 0;
		
		public ElementPadding()
		{
			
		}

		public ElementPadding(ELRichLabelElementStyle owner)
		{
			this.POwner = owner;
		}
		
		public ElementPadding(int left, int top, int right, int bottom)
		{
			// Argument order is left, top, right, bottom; the property setters are used, but
			// without an owner they raise no event.
			this.Left = left;
			this.Right = right;
			this.Top = top;
			this.Bottom = bottom;
		}
		
		[DefaultValue(0)]
		public int Left
		{
			get
			{
				return this.PLeft;
			}
			set
			{
				if(this.PLeft != value)
				{
					this.PLeft = value;
					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
		
		[DefaultValue(0)]
		public int Right
		{
			get
			{
				return this.PRight;
			}
			set
			{
				if(this.PRight != value)
				{
					this.PRight = value;
					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
		
		[DefaultValue(0)]
		public int Top
		{
			get
			{
				return this.PTop;
			}
			set
			{
				if(this.PTop != value)
				{
					this.PTop = value;
					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
		
		[DefaultValue(0)]
		public int Bottom
		{
			get
			{
				return this.PBottom;
			}
			set
			{
				if(this.PBottom != value)
				{
					this.PBottom = value;
					if(this.POwner != null)
					{
						this.POwner.OnStyleChanged();
					}
				}
			}
		}
		
	}
}
