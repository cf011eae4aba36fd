/*
 * Holds optional overrides for one tab caption state and lays them over a base paint style and
 * text style. Each value has an unset marker: Color.Empty for colors, -1 for the angle,
 * PaintTypes.Empty for the paint type, null for the font and an empty collection for the blend.
 * UpdatePaintStyle and UpdateTextStyle copy only the values that differ from their marker, so the
 * target keeps its own value for everything left unset. Every property setter calls DoRefresh,
 * which forwards to Parent when one is set, so the owner repaints after each edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Class used for specifying the Style of a tab caption state.
	/// </summary>
	[TypeConverterAttribute(typeof(ELTabCaptionStateStyleConverter))]
	[System.Serializable()]
	public class ELTabCaptionStateStyle : Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable, System.IDisposable
	{
		/// <summary>
		/// Set by the owner and left null by the constructor, so refresh requests go nowhere until
		/// an owner assigns it.
		/// </summary>
		internal Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable Parent;

		#region >>>> Class Constructor <<<<

		public ELTabCaptionStateStyle()
		{
		}
		
		#endregion >>>> Class Constructor <<<<

		#region >>>> Implements IRefreshable <<<<
		
		#region DoRefresh
		
		/// <summary>
		/// Refresh the Control.
		/// </summary>
		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		
		#endregion DoRefresh

		#region DoRefresh

		/// <summary>
		/// Refresh the Control with the given Rectangle.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		
		#endregion DoRefresh

		#region >>>> Implements IDisposable <<<<

		/// <summary>
		/// Implements IDisposable; this object holds no resources to release.
		/// </summary>
		public void Dispose()
		{
		}
		
		#endregion >>>> Implements IDisposable <<<<

		#endregion >>>> Implements IRefreshable <<<<
		
		/// <summary>
		/// UpdatePaintStyle treats PaintTypes.Empty here as unset and leaves the target's paint
		/// type alone.
		/// </summary>
		private PaintTypes PBackgroundPaintType;

		#region Gradient painting

		private Color PBackgroundGradientStartColor = Color.Empty;
		[System.ComponentModel.Description("Indicates the Start color of Gradient drawing.")]
		public Color BackgroundGradientStartColor
		{
			get {return PBackgroundGradientStartColor;}
			set
			{
				PBackgroundGradientStartColor = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// The designer writes this color to code only when it is set;
		/// ResetBackgroundGradientStartColor goes through the property, so clearing the color also
		/// triggers a refresh.
		/// </summary>
		public bool ShouldSerializeBackgroundGradientStartColor()
		{
			return (!PBackgroundGradientStartColor.Equals(Color.Empty));
		}
		public void ResetBackgroundGradientStartColor()
		{
			BackgroundGradientStartColor = Color.Empty;
		}

		private Color PBackgroundGradientEndColor = Color.Empty;
		[System.ComponentModel.Description("Indicates the End color of Gradient drawing.")]
		public Color BackgroundGradientEndColor
		{
			get {return PBackgroundGradientEndColor;}
			set
			{
				PBackgroundGradientEndColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundGradientEndColor()
		{
			return (!PBackgroundGradientEndColor.Equals(Color.Empty));
		}
		public void ResetBackgroundGradientEndColor()
		{
			BackgroundGradientEndColor = Color.Empty;
		}
		
		private Color PBackgroundSolidColor = Color.Empty;
		[System.ComponentModel.Description("Indicates the Solid color of drawing.")]
		public Color BackgroundSolidColor
		{
			get {return PBackgroundSolidColor;}
			set
			{
				PBackgroundSolidColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundSolidColor()
		{
			return (!PBackgroundSolidColor.Equals(Color.Empty));
		}
		public void ResetBackgroundSolidColor()
		{
			BackgroundSolidColor = Color.Empty;
		}

		private GradientBlendCollection PBackgroundGradientBlend = new GradientBlendCollection();
		[System.ComponentModel.Description("Indicates the Blend Factor and Positions for Gradient drawing.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GradientBlendCollection BackgroundGradientBlend
		{
			get {return PBackgroundGradientBlend;}
			set
			{
				PBackgroundGradientBlend = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeBackgroundGradientBlend()
		{
			// A blend list is written out only when it has entries, which matches
			// UpdatePaintStyle, where an empty list is ignored.
			return (!(PBackgroundGradientBlend.Count == 0));
		}
		public void ResetBackgroundGradientBlend()
		{
			BackgroundGradientBlend = new GradientBlendCollection();
		}

		/// <summary>
		/// -1 marks the angle as unset; any other value, 0 included, is applied, so 0 overrides the
		/// target's angle while -1 keeps it.
		/// </summary>
		private float PBackgroundGradientAngle = -1;
		[System.ComponentModel.Description("Indicates the Angle for the Gradient drawing.")]
		[System.ComponentModel.Editor(typeof(GradientAngleUITypeEditor),typeof(UITypeEditor))]
		[DefaultValue(-1f)]
		public float BackgroundGradientAngle
		{
			get {return PBackgroundGradientAngle;}
			set
			{
				PBackgroundGradientAngle = value;
				DoRefresh();
			}
		}

		#endregion Gradient painting

		[System.ComponentModel.DefaultValue(PaintTypes.Empty)]
		[System.ComponentModel.Description("Indicates the type of painting whether it should be LinearGradient or Solid.")]
		public PaintTypes BackgroundPaintType
		{
			get {return PBackgroundPaintType;}
			set
			{
				PBackgroundPaintType = value;
				DoRefresh();
			}
		}

		private Font PTextFont;
		[System.ComponentModel.Description("Indicates the Font of the text to be drawn.")]
		[System.ComponentModel.DefaultValue(null)]
		public Font TextFont
		{
			get {return PTextFont;}
			set
			{
				PTextFont = value;
				DoRefresh();
			}
		}

		private Color PTextForeColor = Color.Empty;
		[System.ComponentModel.Description("Indicates the Color of the text to be drawn.")]
		public Color TextForeColor
		{
			get {return PTextForeColor;}
			set
			{
				PTextForeColor = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Same serialization rule as the background colors: only a color other than Color.Empty is
		/// written.
		/// </summary>
		public bool ShouldSerializeTextForeColor()
		{
			return (!PTextForeColor.Equals(Color.Empty));
		}
		public void ResetTextForeColor()
		{
			TextForeColor = Color.Empty;
		}

		private Color PTextBackColor = Color.Empty;
		[System.ComponentModel.Description("Indicates the Color which is used for Drop and Block shadow part of the text to be drawn.")]
		public Color TextBackColor
		{
			get {return PTextBackColor;}
			set
			{
				PTextBackColor = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeTextBackColor()
		{
			return (!PTextBackColor.Equals(Color.Empty));
		}
		public void ResetTextBackColor()
		{
			TextBackColor = Color.Empty;
		}

		#region UpdatePaintStyle
		
		/// <summary>
		/// Lays the set values over MyPaintStyle and changes it in place. For example, if only the
		/// start color is set to Red and the angle to 90, the target gets that start color and
		/// angle but keeps its own end color, solid color, blend and paint type.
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
			if (PBackgroundGradientBlend.Count > 0)
			{
				// A non-empty blend replaces the target's entries completely rather than merging
				// with them; each entry is copied into a new GradientBlend, so the two collections
				// share no items.
				MyPaintStyle.GradientBlend.Clear();
				GradientBlend MyGradientBlend;
				foreach(GradientBlend MyStyleBlend in PBackgroundGradientBlend)
				{
					MyGradientBlend = new GradientBlend();
					MyGradientBlend.Factor = MyStyleBlend.Factor;
					MyGradientBlend.Position = MyStyleBlend.Position;
					MyPaintStyle.GradientBlend.Add(MyGradientBlend);
				}
			}
			if (PBackgroundGradientAngle != -1)
			{
				MyPaintStyle.GradientAngle = PBackgroundGradientAngle;
			}
			if (PBackgroundPaintType != PaintTypes.Empty)
			{
				MyPaintStyle.PaintType = PBackgroundPaintType;
			}
		}
		
		#endregion UpdatePaintStyle

		#region UpdateTextStyle
		
		internal void UpdateTextStyle(TextStyle MyTextStyle) 
		{
			// Passes false, so unset text colors are never replaced by the disabled fallbacks.
			UpdateTextStyle(MyTextStyle, false);
		}
		
		internal void UpdateTextStyle(TextStyle MyTextStyle, Boolean Disabled) 
		{
			if (PTextFont != null)
			{
				// The clone gives the target its own Font instance, separate from the one held
				// here.
				MyTextStyle.Font = (Font)PTextFont.Clone();
			}
			if (PTextForeColor != Color.Empty)
			{
				MyTextStyle.ForeColor = PTextForeColor;
			}
			else
			{
				// An unset fore color leaves the target's own color in place unless the state is
				// disabled, in which case the system dark control color is used.
				if (Disabled)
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
				// The back color follows the same rule, falling back to the lightest system
				// control color when disabled.
				if (Disabled)
				{
					MyTextStyle.BackColor = SystemColors.ControlLightLight;
				}
			}
		}
		
		#endregion UpdateTextStyle

	}
}
