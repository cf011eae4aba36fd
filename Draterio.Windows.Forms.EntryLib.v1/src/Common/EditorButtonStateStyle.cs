/*
 * Holds one button state's optional overrides for background, foreground image, border and text,
 * and copies only the values that are set onto the style objects used for painting. Color.Empty,
 * null, PaintTypes.Empty, BorderTypes.Empty, an empty blend collection and an angle of -1 all mean
 * "not set", so the target keeps its own value. Each property setter stores the value and calls
 * DoRefresh, which forwards to Parent when one is assigned, so an owner repaints as soon as a
 * value changes. The converter lets the property grid expand the object and lets
 * designer-generated code rebuild it.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Makes the style expandable in the property grid and tells designer serialization how to
	/// construct it.
	/// </summary>
	internal class EditorButtonStateStyleConverter : System.ComponentModel.ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			// Answering true for InstanceDescriptor lets designer code generation ask ConvertTo
			// for a description of how to create the object.
			if (destType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				// The descriptor names the parameterless constructor with no arguments, and false
				// marks it incomplete, so the serializer still writes the individual properties
				// after creating the instance.
				ConstructorInfo MyConstructorInfo = typeof(EditorButtonStateStyle).GetConstructor(Type.EmptyTypes);

				return new InstanceDescriptor(MyConstructorInfo, null, false);
			}
			else if (destType == typeof(string))
			{
				// An empty string keeps the collapsed property-grid row blank instead of showing
				// the type name.
				return "";
			}

			return base.ConvertTo(context, culture, value, destType);
		}
	}

	[Serializable()]
	[TypeConverter(typeof(EditorButtonStateStyleConverter))]
	public class EditorButtonStateStyle : IRefreshable, IDisposable
	{
		/// <summary>
		/// Each field starts at its "not set" value, and the Update methods below skip any field
		/// that still holds it.
		/// </summary>
		private PaintTypes			PBackgroundPaintType = PaintTypes.Empty;
		private Color				PBackgroundGradientStartColor = Color.Empty;
		private Color				PBackgroundGradientEndColor = Color.Empty;
		private Color				PBackgroundSolidColor = Color.Empty;
		/// <summary>
		/// Starts as an empty collection rather than null, so Count can be read without a null
		/// check.
		/// </summary>
		private GradientBlendCollection	PBackgroundGradientBlend = new GradientBlendCollection();
		/// <summary>
		/// -1 marks the angle as unset, matching the DefaultValue on BackgroundGradientAngle; any
		/// other value, including 0, overrides the target.
		/// </summary>
		private float				PBackgroundGradientAngle = -1.0f;
		private Image				PForegroundImage = null;
		private Color				PBorderBorderColor = Color.Empty;
		private BorderTypes			PBorderBorderType = BorderTypes.Empty;
		private Font				PTextFont = null;
		private Color				PTextForeColor = Color.Empty;
		private Color				PTextBackColor = Color.Empty;

		/// <summary>
		/// Receives the refresh requests from every setter; while it is null, changes are stored
		/// but nothing is asked to repaint.
		/// </summary>
		internal IRefreshable		Parent = null;
		
		public EditorButtonStateStyle()
		{
		}
		
		/// <summary>
		/// Both overloads only forward to Parent, so the request reaches whatever owner Parent
		/// points to.
		/// </summary>
		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		public void Dispose()
		{
		}

		[
		Description("Indicates the Start color of Gradient drawing.")
		]
		public Color BackgroundGradientStartColor
		{
			get
			{
				return PBackgroundGradientStartColor;
			}
			set
			{
				PBackgroundGradientStartColor = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// The designer writes the colour and shows it as changed only when it differs from
		/// Color.Empty; the Reset method goes through the property, so a reset also refreshes, and
		/// the other colour properties follow the same pattern.
		/// </summary>
		public bool ShouldSerializeBackgroundGradientStartColor()
		{
			return !PBackgroundGradientStartColor.Equals(Color.Empty);
		}
		public void ResetBackgroundGradientStartColor()	
		{
			BackgroundGradientStartColor = Color.Empty;
		}
		[
		Description("Indicates the End color of Gradient drawing.")
		]
		public Color BackgroundGradientEndColor
		{
			get
			{
				return PBackgroundGradientEndColor;
			}
			set
			{
				PBackgroundGradientEndColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundGradientEndColor()
		{
			return !PBackgroundGradientEndColor.Equals(Color.Empty);
		}
		public void ResetBackgroundGradientEndColor()	
		{
			BackgroundGradientEndColor = Color.Empty;
		}
		[
		Description("Indicates the Solid color of drawing.")
		]
		public Color BackgroundSolidColor
		{
			get
			{
				return PBackgroundSolidColor;
			}
			set
			{
				PBackgroundSolidColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundSolidColor()
		{
			return !PBackgroundSolidColor.Equals(Color.Empty);
		}
		public void ResetBackgroundSolidColor()	
		{
			BackgroundSolidColor = Color.Empty;
		}
		/// <summary>
		/// Content visibility makes designer code add entries to the existing collection rather
		/// than assign a new one.
		/// </summary>
		[
		Description("Indicates the Blend Factor and Positions for Gradient drawing."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		]
		public GradientBlendCollection BackgroundGradientBlend
		{
			get
			{
				return PBackgroundGradientBlend;
			}
			set
			{
				PBackgroundGradientBlend = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundGradientBlend()
		{
			return !(PBackgroundGradientBlend.Count == 0);
		}
		public void ResetBackgroundGradientBlend()
		{
			// Replacing the collection goes through the setter so the refresh still happens; the
			// old instance is dropped rather than cleared.
			BackgroundGradientBlend = new GradientBlendCollection();
		}
		/// <summary>
		/// The custom editor supplies the angle picker, and DefaultValue(-1) keeps the unset angle
		/// out of generated code.
		/// </summary>
		[
		Description("Indicates the Angle for the Gradient drawing."),
		Editor(typeof(GradientAngleUITypeEditor), typeof(UITypeEditor)),
		DefaultValue(-1.0f),
		]
		public float BackgroundGradientAngle
		{
			get
			{
				return PBackgroundGradientAngle;
			}
			set
			{
				PBackgroundGradientAngle = value;
				DoRefresh();
			}
		}
		[
		Description("Indicates the type of painting whether it should be LinearGradient or Solid."),
		DefaultValue(PaintTypes.Empty),
		]
		public PaintTypes BackgroundPaintType
		{
			get
			{
				return PBackgroundPaintType;
			}
			set
			{
				PBackgroundPaintType = value;
				DoRefresh();
			}
		}

		[
		Description("Indicates the ForegroundImage to be used to draw."),
		DefaultValue(null),
		]
		public Image ForegroundImage
		{
			get
			{
				return PForegroundImage;
			}
			set
			{
				PForegroundImage = value;
				DoRefresh();
			}
		}

		[
		Description("Indicates the Color of the Border to be drawn.")
		]
		public Color BorderBorderColor
		{
			get
			{
				return PBorderBorderColor;
			}
			set
			{
				PBorderBorderColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBorderBorderColor()
		{
			return !PBorderBorderColor.Equals(Color.Empty);
		}
		public void ResetBorderBorderColor()
		{
			BorderBorderColor = Color.Empty;
		}
		[
		Description("Indicates the BorderType of the Border to be drawn."),
		DefaultValue(BorderTypes.Empty),
		]
		public BorderTypes BorderBorderType
		{
			get
			{
				return PBorderBorderType;
			}
			set
			{
				PBorderBorderType = value;
				DoRefresh();
			}
		}

		[
		Description("Indicates the Font of the text to be drawn."),
		DefaultValue(null),
		]
		public Font TextFont
		{
			get
			{
				return PTextFont;
			}
			set
			{
				PTextFont = value;
				DoRefresh();
			}
		}
		[
		Description("Indicates the Color of the text to be drawn.")
		]
		public Color TextForeColor
		{
			get
			{
				return PTextForeColor;
			}
			set
			{
				PTextForeColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeTextForeColor()
		{
			return !PTextForeColor.Equals(Color.Empty);
		}
		public void ResetTextForeColor()
		{
			TextForeColor = Color.Empty;
		}
		[
		Description("Indicates the Color which is used for Drop and Block shadow part of the text to be drawn.")
		]
		public Color TextBackColor
		{
			get
			{
				return PTextBackColor;
			}
			set
			{
				PTextBackColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeTextBackColor()
		{
			return !PTextBackColor.Equals(Color.Empty);
		}
		public void ResetTextBackColor()
		{
			TextBackColor = Color.Empty;
		}

		/// <summary>
		/// Copies each set background value onto MyPaintStyle and leaves the rest untouched, so a
		/// state only has to specify what differs; with only BackgroundSolidColor set to Red, just
		/// MyPaintStyle.SolidColor changes.
		/// </summary>
		internal void UpdatePaintStyle(PaintStyle MyPaintStyle)
		{
			if (PBackgroundGradientStartColor != Color.Empty)
			{
				MyPaintStyle.GradientStartColor = PBackgroundGradientStartColor;
			}
			if (PBackgroundGradientEndColor != Color.Empty)
			{
				MyPaintStyle.GradientEndColor = PBackgroundGradientEndColor;
			}
			if (PBackgroundSolidColor != Color.Empty)
			{
				MyPaintStyle.SolidColor = PBackgroundSolidColor;
			}
			// A non-empty blend replaces the target's blend entirely rather than merging, and each
			// entry is copied into a new GradientBlend, so later edits to this collection don't
			// reach MyPaintStyle.
			if (PBackgroundGradientBlend.Count > 0)
			{
				MyPaintStyle.GradientBlend.Clear();
				GradientBlend MyGradientBlend;

				foreach (GradientBlend NewGradientBlend in PBackgroundGradientBlend)
				{
					MyGradientBlend = new GradientBlend();
					MyGradientBlend.Factor = NewGradientBlend.Factor;
					MyGradientBlend.Position = NewGradientBlend.Position;
					MyPaintStyle.GradientBlend.Add(MyGradientBlend);
				}
			}
			// Because -1 is the marker, a state cannot override the angle to exactly -1.
			if (PBackgroundGradientAngle != -1)
			{
				MyPaintStyle.GradientAngle = PBackgroundGradientAngle;
			}
			if (PBackgroundPaintType != PaintTypes.Empty)
			{
				MyPaintStyle.PaintType = PBackgroundPaintType;
			}
		}
		internal void UpdateForegroundImageStyle(ForegroundImageStyle MyForegroundImageStyle)
		{
			UpdateForegroundImageStyle(MyForegroundImageStyle, false);
		}
		/// <summary>
		/// An own image always wins and is cloned, so MyForegroundImageStyle holds a separate copy.
		/// Without one, a disabled state greys out whatever image the target already has, at the
		/// same width and height; if neither side has an image nothing changes. Assigning Image on
		/// the target also makes it rebuild its cached bitmap.
		/// </summary>
		internal void UpdateForegroundImageStyle(ForegroundImageStyle MyForegroundImageStyle, bool Disabled)
		{
			if (PForegroundImage != null)
			{
				MyForegroundImageStyle.Image = (Image)PForegroundImage.Clone();
			}
			else
			{
				if (Disabled == true)
				{
					if (MyForegroundImageStyle.Image != null)
					{
						Bitmap MyBitmap = new Bitmap(MyForegroundImageStyle.Image.Width, MyForegroundImageStyle.Image.Height);
						Graphics MyGraphics = Graphics.FromImage(MyBitmap);
						// Draws the greyed version at the origin of a new bitmap of the source's
						// size, which then replaces the target's image.
						ControlPaint.DrawImageDisabled(MyGraphics, MyForegroundImageStyle.Image, 0, 0, Color.Transparent);
						MyGraphics.Dispose();
						MyForegroundImageStyle.Image = MyBitmap;
					}
				}
			}
		}
		internal void UpdateTextStyle(TextStyle MyTextStyle)
		{
			UpdateTextStyle(MyTextStyle, false);
		}
		/// <summary>
		/// The font is cloned for the same reason as the image. When a colour is unset and Disabled
		/// is true, system colours stand in: ControlDark for the text and ControlLightLight for its
		/// back colour. When Disabled is false, unset colours keep the target's values.
		/// </summary>
		internal void UpdateTextStyle(TextStyle MyTextStyle, bool Disabled)
		{
			if (PTextFont != null)
			{
				MyTextStyle.Font = (Font)PTextFont.Clone();
			}
			if (PTextForeColor != Color.Empty)
			{
				MyTextStyle.ForeColor = PTextForeColor;
			}
			else
			{
				if (Disabled == true)
				{
					MyTextStyle.ForeColor = SystemColors.ControlDark;
				}
			}
			if (PTextBackColor != Color.Empty)
			{
				MyTextStyle.BackColor = PTextBackColor;
			}
			else
			{
				if (Disabled == true)
				{
					MyTextStyle.BackColor = SystemColors.ControlLightLight;
				}
			}
		}
		/// <summary>
		/// Applies the border colour and the border type independently, so a state may override one
		/// and inherit the other.
		/// </summary>
		internal void UpdateBorderStyle(BorderStyle MyBorderStyle)
		{
			if (PBorderBorderColor != Color.Empty)
			{
				MyBorderStyle.BorderColor = PBorderBorderColor;
			}
			if (PBorderBorderType != BorderTypes.Empty)
			{
				MyBorderStyle.BorderType = PBorderBorderType;
			}
		}
	}
}
