using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Represents TextStyle that can set Font,Color,Text and so forth.
	/// </summary>
	[TypeConverterAttribute(typeof(TextStyleConverter))]
	[Serializable()]
	public class TextStyle : IRefreshable,ICloneable,IDisposable
	{
		#region Private Members
		private Font PFont=new Font("Microsoft Sans Serif", 8.25f);
		private Color PForeColor=SystemColors.ControlText;
		private Color PBackColor=SystemColors.Window;
		private string PText="";
		private TextTypes PTextType;
		private Point PShadowOffset=new Point(0,1);
		private ContentAlignment PTextAlign=ContentAlignment.TopLeft;
		private TextIndent PTextIndent=new TextIndent();
		private StringTrimming PStringTrimming=StringTrimming.EllipsisCharacter;
		private bool PShowHotkeyPrefix=true;
		#endregion		

		#region Internal Members
		/// <summary>
		/// Set by the owner; while it is null, property changes are stored but nothing is
		/// repainted.
		/// </summary>
		internal IRefreshable Parent;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initialize new instance of the TextStyle.
		/// </summary>
		public TextStyle()
		{
			// The indent must point back at this style so that changing any of its sides repaints
			// the owning control through DoRefresh.
			PTextIndent.Parent=this;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Will call Parent.DoRefresh method
		/// </summary>
		public void DoRefresh()
		{
			if(Parent!=null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Will call Parent.DoRefresh(Rectangle RefreshRactangle)
		/// </summary>
		/// <param name="RefreshRactangle">
		/// Refresh Area.
		/// </param>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent!=null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion
		
		#region ICloneable Methods Implementation
		/// <summary>
		/// Generates another TextStyle with the same properties of this one.
		/// </summary>
		/// <returns>
		/// An other identical TextStyle.
		/// </returns>
		public object Clone()
		{
			// Built through the public setters, so each assignment calls DoRefresh on the new
			// style, which has no Parent yet and so repaints nothing.
			TextStyle NewStyle=new TextStyle();
			NewStyle.BackColor=PBackColor;
			// The Font object is shared with this style, not copied; disposing it through one
			// style affects the other.
			NewStyle.Font=PFont;
			NewStyle.ForeColor=PForeColor;
			NewStyle.ShadowOffset=PShadowOffset;
			NewStyle.Text=PText;
			NewStyle.TextAlign=PTextAlign;
			// A fresh TextIndent is used so that the two styles never share indents; the
			// TextIndent setter also points its Parent at the new style.
			NewStyle.TextIndent=new TextIndent();
			NewStyle.TextIndent.Bottom=PTextIndent.Bottom;
			NewStyle.TextIndent.Left=PTextIndent.Left;
			NewStyle.TextIndent.Right=PTextIndent.Right;
			NewStyle.TextIndent.Top=PTextIndent.Top;
			NewStyle.TextType=PTextType;
			NewStyle.StringTrimming=PStringTrimming;
			NewStyle.ShowHotkeyPrefix=PShowHotkeyPrefix;
			return NewStyle;
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Indicates the Font of the text to be drawn.
		/// </summary>
		[Description("Indicates the Font of the text to be drawn.")]
		public Font Font
		{
			get
			{
				return PFont;
			}
			set
			{
				PFont=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Determines if Font Should be serialized in the Design time.
		/// </summary>
		/// <returns>
		/// If its value is not equal to the default vslue, returns true.
		/// </returns>
		public bool ShouldSerializeFont()
		{
			// Font equality compares family, size, style and unit, so a font built with the same
			// arguments counts as the default and is not written out.
			return !PFont.Equals(new Font("Microsoft Sans Serif",8.25f));
		}
		/// <summary>
		/// Causes the property to revert to its default value.
		/// </summary>
		public void ResetFont()
		{
			Font=new Font("Microsoft Sans Serif",8.25f);
		}

		/// <summary>
		/// Indicates the Color of the text to be drawn.
		/// </summary>
		[Description("Indicates the Color of the text to be drawn.")]
		public Color ForeColor
		{
			get
			{
				return PForeColor;
			}
			set
			{
				PForeColor=value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Determines if ForeColor Should be serialized in the Design time.
		/// </summary>
		/// <returns>
		/// If its value is not equal to the default vslue, returns true.
		/// </returns>
		public bool ShouldSerializeForeColor()
		{
			return !PForeColor.Equals(SystemColors.ControlText);
		}
		/// <summary>
		/// Causes the ForeColor property to revert to its default value.
		/// </summary>
		public void ResetForeColor()
		{
			ForeColor=SystemColors.ControlText;
		}
		
		/// <summary>
		/// Indicates the Color which is used for Drop and Block shadow part of the text to be drawn.
		/// </summary>
		[Description("Indicates the Color which is used for Drop and Block shadow part of the text to be drawn.")]
		public Color BackColor
		{
			get
			{
				return PBackColor;
			}
			set
			{
				PBackColor=value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Determines if BackColor Should be serialized in the Design time.
		/// </summary>
		/// <returns>
		/// If its value is not equal to the default vslue, returns true.
		/// </returns>
		public bool ShouldSerializeBackColor()
		{
			return !PBackColor.Equals(SystemColors.Window);
		}
		/// <summary>
		/// Causes the BackColor property to revert to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			BackColor=SystemColors.Window;
		}
		
		/// <summary>
		/// Indicates the Text to be drawn.
		/// </summary>
		[Description("Indicates the Text to be drawn.")]
		[DefaultValue("")]
		[System.ComponentModel.Localizable(true)]
		public string Text
		{
			get
			{
				return PText;
			}
			set
			{
				PText=value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the effect for the text to be drawn.
		/// </summary>
		[Description("Indicates the effect for the text to be drawn.")]
		[DefaultValue(TextTypes.Default)]
		public TextTypes TextType
		{
			get
			{
				return PTextType;
			}
			set
			{
				PTextType=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the offset value for the Block and Drop shadoo effect drawing.
		/// </summary>
		[Description("Indicates the offset value for the Block and Drop shadoo effect drawing.")]
		public Point ShadowOffset
		{
			get
			{
				return PShadowOffset;
			}
			set
			{
				PShadowOffset=value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Determines if ShadowOffset Should be serialized in the Design time.
		/// </summary>
		/// <returns>
		/// If its value is not equal to the default vslue, returns true.
		/// </returns>
		public bool ShouldSerializeShadowOffset()
		{
			return !PShadowOffset.Equals(new Point(0,1));
		}
		/// <summary>
		/// Causes the ShadowOffset property to revert to its default value.
		/// </summary>
		public void ResetShadowOffset()
		{
			ShadowOffset=new Point(0,1);
		}

		/// <summary>
		/// Indicates the text Alignment in the drawing surface.
		/// </summary>
		[Description("Indicates the text Alignment in the drawing surface.")]
		[DefaultValue(ContentAlignment.TopLeft)]
		public ContentAlignment TextAlign
		{
			get
			{
				return PTextAlign;
			}
			set
			{
				PTextAlign=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the indent values for the Text to be drawn.
		/// </summary>
		[Description("Indicates the indent values for the Text to be drawn.")]
		public TextIndent TextIndent
		{
			get
			{
				return PTextIndent;
			}
			set
			{
				PTextIndent=value;
				// Every assigned indent is re-parented here; without this, edits to its sides
				// would not reach the control.
				PTextIndent.Parent=this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Determines if TextIndent Should be serialized in the Design time.
		/// </summary>
		/// <returns>
		/// If its value is not equal to the default vslue, returns true.
		/// </returns>
		public bool ShouldSerializeTextIndent()
		{
			// TextIndent does not override Equals, so this compares references and is true for any
			// instance other than the new one built here.
			return !PTextIndent.Equals(new TextIndent());
		}
		/// <summary>
		/// Causes the TextIndent property to revert to its default value.
		/// </summary>
		public void ResetTextIndent()
		{
			// Goes through the setter so the new indent gets its Parent and the control repaints.
			this.TextIndent=new TextIndent();
		}

		/// <summary>
		/// Indicates the StringTrimming method of the drawn text.
		/// </summary>
		[Description("Indicates the StringTrimming method of the drawn text.")]
		[DefaultValue(StringTrimming.EllipsisCharacter)]
		public StringTrimming StringTrimming
		{
			get
			{
				return PStringTrimming;
			}
			set
			{
				PStringTrimming=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// If true, the first character preceded by an ampersand (&amp;) will be drawn with an underscore.
		/// </summary>
		[Description("If true, the first character preceded by an ampersand (&) will be drawn with an underscore.")]
		[DefaultValue(true)]
		public bool ShowHotkeyPrefix
		{
			get
			{
				return PShowHotkeyPrefix;
			}
			set
			{
				PShowHotkeyPrefix=value;
				DoRefresh();
			}
		}
		#endregion

		#region Internal Methods
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, RightToLeft MyRightToLeft)
		{
			// The format, both brushes and the format object are disposed at the end; an exception
			// from DrawString would skip that.
			StringFormat MyStringFormat = new StringFormat();
			Brush ForeBrush=new SolidBrush(PForeColor);
			Brush BackBrush=new SolidBrush(PBackColor);
			MyStringFormat.Trimming=PStringTrimming;
			
			// When false, the format keeps its default prefix handling rather than hiding prefixes
			// explicitly.
			if(PShowHotkeyPrefix)
				MyStringFormat.HotkeyPrefix=HotkeyPrefix.Show;
			
			// Under right-to-left only the horizontal side is mirrored, e.g. TopLeft is drawn as
			// TopRight; centred values keep their place.
			ContentAlignment MyTextAlign=PTextAlign;
			if(MyRightToLeft==RightToLeft.Yes)
				MyTextAlign=RtlContentAlignment(PTextAlign);

			// Horizontal placement goes to Alignment and vertical placement to LineAlignment; a
			// value outside the nine cases leaves both at Near.
			switch(MyTextAlign)
			{
				case ContentAlignment.BottomCenter:
					MyStringFormat.Alignment=StringAlignment.Center;
					MyStringFormat.LineAlignment=StringAlignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					MyStringFormat.Alignment=StringAlignment.Near;
					MyStringFormat.LineAlignment=StringAlignment.Far;
					break;
				case ContentAlignment.BottomRight:
					MyStringFormat.Alignment=StringAlignment.Far;
					MyStringFormat.LineAlignment=StringAlignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					MyStringFormat.Alignment=StringAlignment.Center;
					MyStringFormat.LineAlignment=StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					MyStringFormat.Alignment=StringAlignment.Near;
					MyStringFormat.LineAlignment=StringAlignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					MyStringFormat.Alignment=StringAlignment.Far;
					MyStringFormat.LineAlignment=StringAlignment.Center;
					break;
				case ContentAlignment.TopCenter:
					MyStringFormat.Alignment=StringAlignment.Center;
					MyStringFormat.LineAlignment=StringAlignment.Near;
					break;
				case ContentAlignment.TopLeft:
					MyStringFormat.Alignment=StringAlignment.Near;
					MyStringFormat.LineAlignment=StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					MyStringFormat.Alignment=StringAlignment.Far;
					MyStringFormat.LineAlignment=StringAlignment.Near;
					break;
			}

			// Under right-to-left the Right indent is applied at the left edge, so indents follow
			// reading direction; width and height shrink by the same totals either way. With Left
			// 4, Right 2 and width 100, the text box starts at +2 and is 94 wide.
			if(MyRightToLeft==RightToLeft.Yes)
				MyRectangle=new Rectangle(MyRectangle.Left+PTextIndent.Right,
										  MyRectangle.Top+PTextIndent.Top,
										  MyRectangle.Width-(PTextIndent.Left+PTextIndent.Right),
										  MyRectangle.Height-(PTextIndent.Top+PTextIndent.Bottom));
			else
				MyRectangle=new Rectangle(MyRectangle.Left+PTextIndent.Left,
										  MyRectangle.Top+PTextIndent.Top,
										  MyRectangle.Width-(PTextIndent.Left+PTextIndent.Right),
										  MyRectangle.Height-(PTextIndent.Top+PTextIndent.Bottom));
			
			// A TextType outside these three cases draws nothing.
			switch(PTextType)
			{
				case TextTypes.Default:
					MyGraphics.DrawString(PText,PFont,ForeBrush,MyRectangle,MyStringFormat);
					break;
				case TextTypes.DropShadow:
					// The shadow is drawn first, in BackColor, so the foreground copy covers it;
					// only the offset strip stays visible.
					MyGraphics.DrawString(PText,PFont,BackBrush,new Rectangle(MyRectangle.Left+PShadowOffset.X,MyRectangle.Top+PShadowOffset.Y,MyRectangle.Width,MyRectangle.Height),MyStringFormat);
					MyGraphics.DrawString(PText,PFont,ForeBrush,MyRectangle,MyStringFormat);
					break;
				case TextTypes.BlockShadow:
					int ShadowOffset,i,j;
				
					// Only the larger of the two offsets is used, and it is applied equally along
					// both axes; offset (3,1) gives a diagonal run from 0 to 3.
					if(Math.Abs(PShadowOffset.X)>Math.Abs(PShadowOffset.Y))
						ShadowOffset=PShadowOffset.X;
					else
						ShadowOffset=PShadowOffset.Y;

					if(ShadowOffset<0)
					{
						// Negative offsets step from the offset up to 0, e.g. -2 draws at -2, -1
						// and 0; an offset of 0 draws no shadow copies.
						for(i=ShadowOffset;i<=0;i++)
						{
							MyGraphics.DrawString(PText,PFont,BackBrush,new Rectangle(MyRectangle.Left+i,MyRectangle.Top+i,MyRectangle.Width,MyRectangle.Height),MyStringFormat);
						}
					}
					else if(ShadowOffset>0)
					{
						for(j=0;j<=ShadowOffset;j++)
						{
							MyGraphics.DrawString(PText,PFont,BackBrush,new Rectangle(MyRectangle.Left+j,MyRectangle.Top+j,MyRectangle.Width,MyRectangle.Height),MyStringFormat);
						}
					}
					// The foreground is drawn last, on top of every shadow copy.
					MyGraphics.DrawString(PText,PFont,ForeBrush,MyRectangle,MyStringFormat);
					break;
			}

			ForeBrush.Dispose();
			BackBrush.Dispose();
			MyStringFormat.Dispose();
		}

		/// <summary>
		/// Swaps left and right only; Top, Middle and Bottom centre values are returned unchanged.
		/// </summary>
		private ContentAlignment RtlContentAlignment(ContentAlignment MyContentAlignment)
		{
			switch(MyContentAlignment)
			{
				case ContentAlignment.BottomLeft:
					return ContentAlignment.BottomRight;
				case ContentAlignment.BottomRight:
					return ContentAlignment.BottomLeft;
				case ContentAlignment.MiddleLeft:
					return ContentAlignment.MiddleRight;
				case ContentAlignment.MiddleRight:
					return ContentAlignment.MiddleLeft;
				case ContentAlignment.TopLeft:
					return ContentAlignment.TopRight;
				case ContentAlignment.TopRight:
					return ContentAlignment.TopLeft;
			}
			return MyContentAlignment;
		}
		/// <summary>
		/// Measures unbounded from the origin, so the result is the natural size of the text
		/// without wrapping or indents.
		/// </summary>
		internal SizeF MeasureString(Graphics MyGraphics, RightToLeft MyRightToLeft)
		{
			StringFormat MyStringFormat = new StringFormat();
			if(MyRightToLeft==RightToLeft.Yes)
				MyStringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			MyStringFormat.Trimming=PStringTrimming;
			SizeF MyStringSize=MyGraphics.MeasureString(PText,PFont,new PointF(0,0),MyStringFormat);
			MyStringFormat.Dispose();
			// Both shadow types add the larger-magnitude offset to width and height alike, signed;
			// offset (0,-3) shrinks the size by 3 in each direction.
			if(PTextType!=TextTypes.Default)
			{
				if(Math.Abs(PShadowOffset.X)>Math.Abs(PShadowOffset.Y))
					MyStringSize=new SizeF(MyStringSize.Width+PShadowOffset.X,
										   MyStringSize.Height+PShadowOffset.X);
				else
					MyStringSize=new SizeF(MyStringSize.Width+PShadowOffset.Y,
										   MyStringSize.Height+PShadowOffset.Y);
			}
			return MyStringSize;
		}
		#endregion
	}

	/// <summary>
	/// Represents the TextIndent that consist of Left,Top,Right,Bottom indents.
	/// </summary>
	[TypeConverterAttribute(typeof(TextIndentConverter))]
	[Serializable()]
	public class TextIndent:IRefreshable
	{
		#region Private Members
		private int PLeft;
		private int PTop;
		private int PRight;
		private int PBottom;
		#endregion

		#region Internal Members
		internal IRefreshable Parent;
		#endregion

		#region Constructor
		/// <summary>
		/// Initialize new instance of the TextIndent.
		/// </summary>
		public TextIndent()
		{
		}
		#endregion

		#region Public Methdos
		/// <summary>
		/// Will call Parent.DoRefresh method
		/// </summary>
		public void DoRefresh()
		{
			if(Parent!=null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Will call Parent.DoRefresh(Rectangle RefreshRactangle)
		/// </summary>
		/// <param name="RefreshRactangle">
		/// Refresh Area.
		/// </param>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent!=null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// Indicates the Left value of the TextIndent.
		/// </summary>
		[Description("Indicates the Left value of the TextIndent.")]
		[DefaultValue(0)]
		public int Left
		{
			get
			{
				return PLeft;
			}
			set
			{
				PLeft=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the Top value of the TextIndent.
		/// </summary>
		[Description("Indicates the Top value of the TextIndent.")]
		[DefaultValue(0)]
		public int Top
		{
			get
			{
				return PTop;
			}
			set
			{
				PTop=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the Right value of the TextIndent.
		/// </summary>
		[Description("Indicates the Right value of the TextIndent.")]
		[DefaultValue(0)]
		public int Right
		{
			get
			{
				return PRight;
			}
			set
			{
				PRight=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the Bottom value of the TextIndent.
		/// </summary>
		[Description("Indicates the Bottom value of the TextIndent.")]
		[DefaultValue(0)]
		public int Bottom
		{
			get
			{
				return PBottom;
			}
			set
			{
				PBottom=value;
				DoRefresh();
			}
		}
	
		#endregion
	}

	/// <summary>
	/// Represents the StyleStates that consists of Hover,Pressed,Disabled,Focus style states.
	/// </summary>
	[TypeConverterAttribute(typeof(StateStylesConverter))]
	[Serializable()]
	public class StateStyles:IRefreshable
	{
		#region Internal Members
		internal IRefreshable Parent;
		#endregion
		#region Constructor
		/// <summary>
		/// Initialize new instance of the StyleState.
		/// </summary>
		public StateStyles():base()
		{
			// Each state style needs this back-reference so its changes repaint through this
			// object and on to its own Parent.
			PHoverStyle.Parent=this;
			PPressedStyle.Parent=this;
			PDisabledStyle.Parent=this;
			PFocusStyle.Parent=this;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Will call Parent.DoRefresh method
		/// </summary>
		public void DoRefresh()
		{
			if(Parent!=null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Will call Parent.DoRefresh(Rectangle RefreshRactangle)
		/// </summary>
		/// <param name="RefreshRactangle">
		/// Refresh Area.
		/// </param>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent!=null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion

		#region Members
		private StateStyle PHoverStyle=new StateStyle();
		/// <summary>
		/// Indicates the Style that will be applied when Hover.
		/// </summary>
		[Description("Indicates the Style that will be applied when Hover.")]
		public StateStyle HoverStyle
		{
			get
			{
				return PHoverStyle;
			}
			set
			{
				PHoverStyle=value;
				// Assigned styles are re-parented so edits on them keep repainting the control.
				PHoverStyle.Parent=this;
				DoRefresh();
			}
		}

		private StateStyle PPressedStyle=new StateStyle();
		/// <summary>
		/// Indicates the Style that will be applied when Pressed.
		/// </summary>
		[Description("Indicates the Style that will be applied when Pressed.")]
		public StateStyle PressedStyle
		{
			get
			{
				return PPressedStyle;
			}
			set
			{
				PPressedStyle=value;
				PPressedStyle.Parent=this;
				DoRefresh();
			}
		}

		private StateStyle PDisabledStyle=new StateStyle();
		/// <summary>
		/// Indicates the Style that will be applied when Disabled.
		/// </summary>
		[Description("Indicates the Style that will be applied when Disabled.")]
		public StateStyle DisabledStyle
		{
			get
			{
				return PDisabledStyle;
			}
			set
			{
				PDisabledStyle=value;
				PDisabledStyle.Parent=this;
				DoRefresh();	
			}
		}

		private StateStyle PFocusStyle=new StateStyle();
		/// <summary>
		/// Indicates the Style that will be applied when Focus.
		/// </summary>
		[Description("Indicates the Style that will be applied when Focus.")]
		public StateStyle FocusStyle
		{
			get
			{
				return PFocusStyle;
			}
			set
			{
				PFocusStyle=value;
				PFocusStyle.Parent=this;
				DoRefresh();
			}
		}
		#endregion
	}

	internal class EditBoxStateStylesConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type destType)
		{
			// Allowing InstanceDescriptor lets the designer emit a constructor call for this value
			// in generated code.
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// The descriptor names the parameterless constructor; the false flag marks it as
				// incomplete, so the designer also writes the individual properties.
				System.Reflection.ConstructorInfo ci = typeof(EditBoxStateStyles).GetConstructor(System.Type.EmptyTypes);
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
			}
			if (destType == typeof(string))
			{
				// The property grid shows an empty string for this value instead of the type name.
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
