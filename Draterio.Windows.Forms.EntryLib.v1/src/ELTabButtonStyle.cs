/*
 * Holds the appearance settings for tab-strip buttons (left, right and close) and draws them. Each
 * property setter stores its value and forwards a refresh request through Parent. The nested
 * background and state styles get this object as their Parent, so their edits reach the host the
 * same way. DrawButton clones the base paint and border styles, applies the overrides for the
 * current state, and paints background, border and glyph into an off-screen bitmap. It then copies
 * that bitmap onto the target. Dispose releases the three owned style objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel.Design;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Class which represents the Style for an ELTabControl.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(ELTabButtonStyleConverter))]
	public class ELTabButtonStyle : IRefreshable, IDisposable
	{
		#region Form Designer Code

		/// <summary>
		/// Read only when drawing with the Office2003 visual style over a non-transparent
		/// background.
		/// </summary>
		protected Office2003Schemes POffice2003Scheme;
		protected PaintStyle PBackgroundStyle = new PaintStyle();
		/// <summary>
		/// Receives the refresh requests from both DoRefresh overloads; while it is null those
		/// requests are dropped.
		/// </summary>
		internal IRefreshable Parent = null;
		protected ELTabButtonStateStyles PStateStyles = new ELTabButtonStateStyles();
		protected BorderTypes PBorderType = BorderTypes.Solid;
		/// <summary>
		/// A template border that is never painted directly: DrawStandardButton paints a clone and
		/// copies PBorderColor and PBorderType into it.
		/// </summary>
		internal BorderStyle MyBorderStyle = new BorderStyle();
		protected Color PBorderColor = SystemColors.ActiveCaption;
		protected Cursor PCursor = Cursors.Default;
		protected Color PForeColor = SystemColors.Highlight;

		#endregion
		#region Constructor and Initialization

		public ELTabButtonStyle()
		{
			// Making this the parent lets changes inside the nested styles travel up to the host
			// through DoRefresh.
			PBackgroundStyle.Parent = this;
			PStateStyles.Parent = this;
		}

		#endregion
		#region Interface Implementation

		///<summary>Refreshes the host Control.</summary>
		public void DoRefresh()
		{
			if(Parent != null)
			{
				Parent.DoRefresh();
			}
		}

		/// <summary>
		/// Executes a Partial Refresh with given Invalidation Rectangle
		/// on the host Control.
		/// </summary>
		/// <param name="RefreshRactangle">Rectangle to be invalidated.</param>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}

		#endregion
		#region IDisposable Implementation
		
		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			// Releases only the owned nested styles; Parent is left untouched.
			PBackgroundStyle.Dispose();
			PStateStyles.Dispose();
			MyBorderStyle.Dispose();
		}

		#endregion
		#region Properties
	
		/// <summary>
		/// Indicates the BackgroundStyle of the button.
		/// </summary>
		[Category("Appearance"), Description("Indicates the BackgroundStyle of the button.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return PBackgroundStyle;
			}
			set
			{
				PBackgroundStyle = value;
				// A replacement style has to be re-parented, or its later changes would not reach
				// the host; the value must not be null, because its Parent is set straight away.
				PBackgroundStyle.Parent = this;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the type of the Border to be drawn around the button.
		/// </summary>
		[Category("Appearance"), Description("Indicates the type of the Border to be drawn around the button."), DefaultValue(BorderTypes.Solid)]
		public BorderTypes BorderType
		{
			get
			{
				return PBorderType;
			}
			set
			{
				// Assigning None is ignored and the previous border type stays in place.
				if(value == BorderTypes.None)
				{
					return;
				}
				
				PBorderType = value;
				DoRefresh();
			}
		}
		
		/// <summary>
		/// Indicates the Color of the Border to be drawn.
		/// </summary>
		[Category("Appearance"), Description("Indicates the Color of the Border to be drawn.")]
		public Color BorderColor
		{
			get
			{
				return PBorderColor;
			}
			set
			{
				PBorderColor = value;
				DoRefresh();
			}
		}
		
		public bool ShouldSerializeBorderColor()
		{
			// The designer writes BorderColor only when it differs from the initializer's default;
			// ResetBorderColor restores that default and triggers a refresh.
			return !PBorderColor.Equals(SystemColors.ActiveCaption);
		}

		public void ResetBorderColor()
		{
			this.BorderColor = SystemColors.ActiveCaption;
		}
		
		/// <summary>
		/// Indicates the StateStyles of the button.
		/// </summary>
		[Category("Appearance"), Description("Indicates the StateStyles of the button.")]
		public ELTabButtonStateStyles StateStyles
		{
			get
			{
				return PStateStyles;
			}
			set
			{
				PStateStyles = value;
				PStateStyles.Parent = this;
				DoRefresh();
			}
		}

		/// <summary>
		/// Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.
		/// </summary>
		[Category("Appearance"),
		Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003."),
		DefaultValue(Office2003Schemes.ClientArea)]
		public Office2003Schemes Office2003Scheme
		{
			get
			{
				return POffice2003Scheme;
			}
			set
			{
				POffice2003Scheme = value;
				DoRefresh();
			}
		}

		/// <summary>
		/// The cursor that appears when mouse passes over the Button.
		/// </summary>
		[Category("Appearance"), Description("The cursor that appears when mouse passes over the Button.")]
		public Cursor Cursor
		{
			get
			{
				return PCursor;
			}
			set
			{
				PCursor = value;
				DoRefresh();
			}
		}
		
		public bool ShouldSerializeCursor()
		{
			// Cursor is persisted only when it differs from Cursors.Default.
			return !PCursor.Equals(Cursors.Default);
		}
		
		public void ResetCursor()
		{
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Indicates the ForeColor of drawing.
		/// </summary>
		[Category("Appearance"), Description("Indicates the ForeColor of drawing.")]
		public Color ForeColor
		{
			get
			{
				return PForeColor;
			}
			set
			{
				PForeColor = value;
				DoRefresh();
			}
		}
	
		public bool ShouldSerializeForeColor()
		{
			return !PForeColor.Equals(SystemColors.Highlight);
		}

		public void ResetForeColor()
		{
			this.ForeColor = SystemColors.Highlight;
		}

		#endregion
		#region Methods
	
		internal void DrawButton(Graphics MyGraphics, Rectangle MyRectangle, ControlStates MyControlState,
			TabVisualStyles MyVisualStyle, ELTabButtonTypes MyButtonType, TabAlignment MyTabAlignment)
		{
			// Only Standard and Office2003 are handled; any other visual style draws nothing.
			switch(MyVisualStyle)
			{
				case TabVisualStyles.Standard : case TabVisualStyles.Office2003:
					DrawStandardButton(MyGraphics, MyRectangle, MyControlState, MyButtonType, MyVisualStyle);
					break;
			}
		}
	
		private void DrawStandardButton(Graphics MyGraphics, Rectangle MyRectangle, ControlStates MyControlState,
			ELTabButtonTypes MyButtonType, TabVisualStyles MyVisualStyle)
		{
			// Working on clones stops the per-state overrides from altering the stored styles, so
			// each call starts again from the base settings.
			PaintStyle PS =(PaintStyle)PBackgroundStyle.Clone();
			BorderStyle BS = (BorderStyle)MyBorderStyle.Clone();

			// Border colour and type come from this object's properties, replacing whatever the
			// template held.
			BS.BorderColor = PBorderColor;
			BS.BorderType = PBorderType;
			
			// States other than Disabled, Hover and Pressed use the base styles unchanged.
			switch(MyControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(BS);
					PStateStyles.DisabledStyle.UpdatePaintStyle(PS);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(BS);
					PStateStyles.HoverStyle.UpdatePaintStyle(PS);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(BS);
					PStateStyles.PressedStyle.UpdatePaintStyle(PS);
					break;
			}

			// The bitmap is one pixel larger in each direction, so drawing at x = Width or y =
			// Height of the 0-based rectangle still fits. For a 14x14 button the bitmap is 15x15.
			Bitmap TempBitmap = new Bitmap(MyRectangle.Width + 1, MyRectangle.Height + 1);
			Graphics TempGraphics = Graphics.FromImage(TempBitmap);
			
			// The painter is chosen from PBackgroundStyle's paint type, not from the clone, so a
			// state override of the paint type does not change which painter runs.
			if(MyVisualStyle == TabVisualStyles.Office2003 && PBackgroundStyle.PaintType != PaintTypes.Transparent)
			{
				PS.PaintOffice2003(TempGraphics, new Rectangle(0, 0, MyRectangle.Width, MyRectangle.Height), POffice2003Scheme, MyControlState);
			}
			else
			{
				PS.Paint(TempGraphics, new Rectangle(0, 0, MyRectangle.Width, MyRectangle.Height));
			}
			
			// Passes whether the Office2003 style is active, together with ToolStripEnd for
			// BS.Paint to use in that style.
			BS.Paint(TempGraphics, new Rectangle(0, 0, MyRectangle.Width, MyRectangle.Height), MyVisualStyle == TabVisualStyles.Office2003,
				Office2003BorderColors.ToolStripEnd);
			
			PaintButtonIcon(TempGraphics, new Rectangle(0, 0, MyRectangle.Width, MyRectangle.Height), MyControlState,
				MyButtonType, MyVisualStyle);

			// Drawn unscaled at the button's top-left corner, so the bitmap's extra row and column
			// fall just past the rectangle.
			MyGraphics.DrawImageUnscaled(TempBitmap, MyRectangle.Left, MyRectangle.Top);

			// The Graphics draws into the bitmap, so it is disposed first.
			TempGraphics.Dispose();
			TempBitmap.Dispose();
		}

		private void PaintButtonIcon(Graphics MyGraphics, Rectangle MyRectangle, ControlStates MyControlState,
			ELTabButtonTypes MyButtonType, TabVisualStyles MyVisualStyle)
		{
			// The glyph uses ForeColor except under Office2003, where MenuBorder replaces it. A
			// disabled close button then turns light grey.
			Pen MyPen = new Pen(PForeColor);

			if(MyVisualStyle == TabVisualStyles.Office2003)
			{
				MyPen.Color = Office2003Colors.MenuBorder;
			}
			
			// Anti-aliasing is on only while the glyph is drawn and is set back to Default at the
			// end.
			MyGraphics.SmoothingMode = SmoothingMode.AntiAlias;

			switch(MyButtonType)
			{
				// Arrow glyphs use fixed coordinates from the bitmap origin, whatever
				// MyRectangle's size. Disabled shows an outlined triangle with its edge at x=4 and
				// tip at (8,7). Otherwise vertical strokes 8, 6, 4 and 2 pixels tall fill it
				// toward the tip.
				case ELTabButtonTypes.Right:
					if(MyControlState == ControlStates.Disabled)
					{
						MyGraphics.DrawLine(MyPen, new Point(4, 3), new Point(4, 10));

						MyGraphics.DrawLine(MyPen, new Point(4, 3), new Point(8, 7));
						MyGraphics.DrawLine(MyPen, new Point(4, 11), new Point(8, 7));
					}
					else
					{
						MyGraphics.DrawLine(MyPen, new Point(4, 3), new Point(4, 11));
						
						MyGraphics.DrawLine(MyPen, new Point(5, 4), new Point(5, 10));
						MyGraphics.DrawLine(MyPen, new Point(6, 5), new Point(6, 9));
						MyGraphics.DrawLine(MyPen, new Point(7, 6), new Point(7, 8));

						MyGraphics.DrawLine(MyPen, new Point(4, 7), new Point(8, 7));
					}

					break;
				// Mirror image of the right arrow: the edge is at x=8, the tip is at (4,7), and
				// the filled strokes shrink leftward.
				case ELTabButtonTypes.Left:
					if(MyControlState == ControlStates.Disabled)
					{
						MyGraphics.DrawLine(MyPen, new Point(8, 3), new Point(8, 10));

						MyGraphics.DrawLine(MyPen, new Point(8, 3), new Point(4, 7));
						MyGraphics.DrawLine(MyPen, new Point(8, 11), new Point(4, 7));

					}
					else
					{
						MyGraphics.DrawLine(MyPen, new Point(8, 3), new Point(8, 11));
						
						MyGraphics.DrawLine(MyPen, new Point(7, 4), new Point(7, 10));
						MyGraphics.DrawLine(MyPen, new Point(6, 5), new Point(6, 9));
						MyGraphics.DrawLine(MyPen, new Point(5, 6), new Point(5, 8));

						MyGraphics.DrawLine(MyPen, new Point(4, 7), new Point(8, 7));
					}
					break;
				case ELTabButtonTypes.Close:
					if(MyControlState == ControlStates.Disabled)
					{
						MyPen.Color = Color.LightGray;
					}

					MyPen.Width = 1.6f;

					// The close X scales with the rectangle. For 14x14 the strokes run from (3,3)
					// to (9,10) and from (9,3) to (3,10).
					MyGraphics.DrawLine(MyPen, MyRectangle.Left + 3, MyRectangle.Top + 3, MyRectangle.Right - 5, MyRectangle.Bottom - 4);
					MyGraphics.DrawLine(MyPen, MyRectangle.Right - 5, MyRectangle.Top + 3, MyRectangle.Left + 3, MyRectangle.Bottom - 4);
					break;
			}

			MyGraphics.SmoothingMode = SmoothingMode.Default;
			MyPen.Dispose();
		}

		#endregion
	}
}
