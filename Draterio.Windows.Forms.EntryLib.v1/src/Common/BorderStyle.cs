/*
 * Holds a control's border settings (corner shapes, color, edge radius, border type and smoothing)
 * and turns them into drawing. GetGraphicsPath builds one closed outline from the four corner
 * shapes. GetDistance and GetInnerDistance size each corner, and GetInnerRectangle uses those
 * sizes to find the area that stays clear of the border. The Paint overloads and
 * PaintWithGraphicsPath draw with a one-pixel pen that is built for each call and disposed before
 * returning. Every property setter that stores a value calls DoRefresh, which hands the change on
 * to the IRefreshable Parent if one is set. The BorderType and BorderShape setters silently drop
 * values that would pair a 3D type with a non-rectangular corner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	[Serializable()]
	[TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyleConverter))]
	public class BorderStyle: System.ICloneable, System.IDisposable, IRefreshable
	{
		private SmoothingModes PSmoothingMode;
		private BorderTypes PBorderType = BorderTypes.Solid;
		private BorderShape PBorderShape = new BorderShape();
		private Color PBorderColor = System.Drawing.SystemColors.ActiveCaption;
		/// <summary>
		/// Round corners use this as the arc's square size, and Chamfer corners use it halved, but
		/// only when it fits the rectangle; see GetDistance.
		/// </summary>
		private int PEdgeRadius = 14;
		/// <summary>
		/// Receives every refresh request. It is null until set, and Clone does not copy it, so a
		/// style without a parent refreshes nothing.
		/// </summary>
		internal IRefreshable Parent;

		public BorderStyle()
		{
			// Links the default shape back to this instance, the same link the BorderShape setter
			// makes for a replacement shape.
			PBorderShape.Parent = this;
		}

		/// <summary>
		/// Passes a refresh up to Parent; with no Parent the call does nothing.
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
		
		#region ICloneable Members

		/// <summary>
		/// Copies the settings into a new instance through its setters, with a fresh BorderShape,
		/// so the two styles share no corner object. The shape is set while the copy's type is
		/// still Solid, so the 3D check in the BorderShape setter cannot reject it. BorderType is
		/// set afterwards under the same rule that already held for the source.
		/// </summary>
		public object Clone()
		{
			BorderStyle OurBorderStyle;

			OurBorderStyle = new BorderStyle();
			OurBorderStyle.BorderColor = this.PBorderColor;
			OurBorderStyle.BorderShape = new BorderShape();
			OurBorderStyle.BorderShape.BottomLeft = this.PBorderShape.BottomLeft;
			OurBorderStyle.BorderShape.BottomRight = this.PBorderShape.BottomRight;
			OurBorderStyle.BorderShape.TopLeft = this.PBorderShape.TopLeft;
			OurBorderStyle.BorderShape.TopRight = this.PBorderShape.TopRight;
			OurBorderStyle.BorderType = this.PBorderType;
			OurBorderStyle.EdgeRadius = this.PEdgeRadius;
			OurBorderStyle.SmoothingMode = this.PSmoothingMode;
			return OurBorderStyle;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Nothing to release: each paint call creates and disposes its own pens.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion
		
		[Description("Indicates the type of the Border to be drawn around the control.")]
		[DefaultValue(BorderTypes.Solid)]
		public BorderTypes BorderType
		{
			get { return PBorderType; }
			// A rejected value leaves the type unchanged, with no exception and no refresh. A 3D
			// type is accepted only while all four corners are Rectangle, since the 3D cases in
			// Paint draw straight edges and ignore the corner shapes. None is never accepted here.
			set
			{
				if (value == BorderTypes.Inner3D || value == BorderTypes.Outer3D || value == BorderTypes.DoubleInner3D || value == BorderTypes.DoubleOuter3D)
				{
					if (PBorderShape.BottomLeft != BorderShapes.Rectangle || PBorderShape.BottomRight != BorderShapes.Rectangle || PBorderShape.TopLeft != BorderShapes.Rectangle || PBorderShape.TopRight != BorderShapes.Rectangle)
					{
						return;
					}
				}
				if (value == BorderTypes.None)
				{
					return;
				}
				PBorderType = value;
				this.DoRefresh();
			}
		}

		[Description("Indicates the shape of the Border to be drawn for the edges of the control.")]
		[System.ComponentModel.Editor(typeof(BorderShapeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public BorderShape BorderShape
		{
			get { return PBorderShape; }
			// The value must not be null, because its corners are read before it is stored. A
			// shape with any non-rectangular corner is dropped while the type is 3D, which keeps
			// the pairing the BorderType setter enforces. DoRefresh runs once before that check,
			// so even a dropped value causes a refresh.
			set
			{
				BorderShape NewValue;

				NewValue = value;
				
				this.DoRefresh();
				if (NewValue.BottomLeft != BorderShapes.Rectangle || NewValue.BottomRight != BorderShapes.Rectangle || NewValue.TopLeft != BorderShapes.Rectangle || NewValue.TopRight != BorderShapes.Rectangle)
				{
					if (PBorderType == BorderTypes.Inner3D || PBorderType == BorderTypes.Outer3D || PBorderType == BorderTypes.DoubleInner3D || PBorderType == BorderTypes.DoubleOuter3D)
					{
						return;
					}
				}

				PBorderShape = NewValue;
				PBorderShape.Parent = this;
				this.DoRefresh();
			}
		}

		[Description("Indicates the Color of the Border to be drawn.")]
		public Color BorderColor
		{
			get { return PBorderColor; }
			set
			{
				PBorderColor = value;
				this.DoRefresh();
			}
		}

		/// <summary>
		/// Follows the designer's ShouldSerialize and Reset naming pattern for BorderColor. The
		/// color is written to designer code only when it differs from ActiveCaption, which is the
		/// value ResetBorderColor restores.
		/// </summary>
		public bool ShouldSerializeBorderColor()
		{
			return !PBorderColor.Equals(System.Drawing.SystemColors.ActiveCaption);
		}

		public void ResetBorderColor()
		{
			BorderColor = System.Drawing.SystemColors.ActiveCaption;
		}

		[DefaultValue(14)]
		[Description("Indicates the Radious value for Round and Chamfer type of Border shapes.")]
		public int EdgeRadius
		{
			get { return PEdgeRadius; }
			// Any value is stored. For Round and Chamfer corners, GetDistance ignores it when it
			// is zero or less, or when it is not below both sides of the rectangle minus one.
			set
			{
				PEdgeRadius = value;
				this.DoRefresh();
			}
		}

		[Description("Indicates the SmoothingMode to be used while the border is being drawn.")]
		[DefaultValue(SmoothingModes.Default)]
		public SmoothingModes SmoothingMode
		{
			get { return PSmoothingMode; }
			set
			{
				PSmoothingMode = value;
				this.DoRefresh();
			}
		}

		/// <summary>
		/// Uses the drawn rectangle also as the rectangle that sizes the corners.
		/// </summary>
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, Brush MyBrush, bool Office2003Style, Office2003BorderColors MyOffice2003BorderColor)
		{
			this.Paint(MyGraphics, MyRectangle, MyRectangle, MyBrush, Office2003Style, MyOffice2003BorderColor);
		}
		/// <summary>
		/// The brush matters only for the None type, where the outline is drawn with a pen made
		/// from the brush instead of the border color. Every other type goes to the overload
		/// without a brush.
		/// </summary>
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, Rectangle MyDistanceRectangle, Brush MyBrush, bool Office2003Style, Office2003BorderColors MyOffice2003BorderColor)
		{
			if (this.PBorderType == BorderTypes.None)
			{
				GraphicsPath Path = new GraphicsPath();
				Pen DrawPen = new Pen(MyBrush);

				Path = this.GetGraphicsPath(MyRectangle, MyDistanceRectangle);
				MyGraphics.DrawPath(DrawPen, Path);
				DrawPen.Dispose();
				Path.Dispose();

				return;
			}
			this.Paint(MyGraphics, MyRectangle, MyDistanceRectangle, Office2003Style, MyOffice2003BorderColor);
		}

		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, bool Office2003Style, Office2003BorderColors MyOffice2003BorderColor)
		{
			this.Paint(MyGraphics, MyRectangle, MyRectangle, Office2003Style, MyOffice2003BorderColor);
		}

		/// <summary>
		/// Draws the border of PBorderType on MyRectangle, with corner sizes taken from
		/// MyDistanceRectangle, so a rectangle can be drawn with the corner curvature of another
		/// size.
		/// </summary>
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, Rectangle MyDistanceRectangle, bool Office2003Style, Office2003BorderColors MyOffice2003BorderColor)
		{
			GraphicsPath Path = new GraphicsPath();
			Pen DrawPen = new Pen(this.PBorderColor, 1);

			// Antialiasing stays off for DoubleSolid even when it is requested.
			if (this.PSmoothingMode == SmoothingModes.AntiAlias && this.PBorderType != BorderTypes.DoubleSolid)
			{
				MyGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			// The Office 2003 style replaces the border color with Office2003Colors.MenuBorder for
			// MenuBorder, and with ToolStripEnd for any other value.
			if (Office2003Style)
			{
				if (MyOffice2003BorderColor == Office2003BorderColors.MenuBorder)
				{
					DrawPen.Color = Office2003Colors.MenuBorder;
				}
				else
				{
					DrawPen.Color = Office2003Colors.ToolStripEnd;
				}
			}

			switch (this.PBorderType)
			{
				case BorderTypes.Solid:
					Path = GetGraphicsPath(MyRectangle, MyDistanceRectangle);
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					MyGraphics.DrawPath(DrawPen, Path);
					break;
				case BorderTypes.DoubleSolid:
					int TopLeftSize;
					int BottomLeftSize;
					int TopRightSize;

					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					DrawPen.Width = 2;
					Path = GetGraphicsPath(MyRectangle, MyDistanceRectangle);
					MyGraphics.DrawPath(DrawPen, Path);
					// After the two-pixel path, a second line is drawn one pixel in along the left
					// and top edges, stopping half a corner size from each end. Example on 100 by
					// 20 with a Round top-left and EdgeRadius 14: the size is 14 / 2 = 7. A
					// Rectangle bottom-left gives 2 / 2 = 1. Since 7 + 1 < 20, the left line runs
					// from Top + 7 to Top + 19. A side whose two sizes reach its length gets no
					// extra line.
					TopLeftSize = GetDistance(MyDistanceRectangle, PBorderShape.TopLeft) / 2;
					BottomLeftSize = GetDistance(MyDistanceRectangle, PBorderShape.BottomLeft) / 2;
					TopRightSize = GetDistance(MyDistanceRectangle, PBorderShape.TopRight) / 2;
					if (TopLeftSize + BottomLeftSize < MyRectangle.Height)
					{
						MyGraphics.DrawLine(DrawPen, MyRectangle.Left + 1, MyRectangle.Top + TopLeftSize, MyRectangle.Left + 1, MyRectangle.Top + MyRectangle.Height - BottomLeftSize);
					}
					if (TopLeftSize + TopRightSize < MyRectangle.Width)
					{
						MyGraphics.DrawLine(DrawPen, MyRectangle.Left + TopLeftSize, MyRectangle.Top + 1, MyRectangle.Left + MyRectangle.Width - TopRightSize, MyRectangle.Top + 1);
					}
					break;
				case BorderTypes.Dot:
					Path = GetGraphicsPath(MyRectangle, MyDistanceRectangle);
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					MyGraphics.DrawPath(DrawPen, Path);
					break;
				case BorderTypes.Dash:
					Path = GetGraphicsPath(MyRectangle, MyDistanceRectangle);
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					MyGraphics.DrawPath(DrawPen, Path);
					break;
				case BorderTypes.Inner3D:
				case BorderTypes.Outer3D:
				case BorderTypes.DoubleInner3D:
				case BorderTypes.DoubleOuter3D:
					// The double variants first draw an inner ControlDark line one pixel in: along
					// the right and bottom for DoubleOuter3D, along the left and top for
					// DoubleInner3D.
					if (this.PBorderType == BorderTypes.DoubleOuter3D)
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlDark;
						MyGraphics.DrawLines(DrawPen, new Point[]
						{
							new Point(MyRectangle.Right - 2, MyRectangle.Top + 1),
							new Point(MyRectangle.Right - 2, MyRectangle.Bottom - 2),
							new Point(MyRectangle.Left + 1, MyRectangle.Bottom - 2),
						});
					}
					else if (this.PBorderType == BorderTypes.DoubleInner3D)
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlDark;
						MyGraphics.DrawLines(DrawPen, new Point[]
						{
							new Point(MyRectangle.Left + 1, MyRectangle.Bottom - 2),
							new Point(MyRectangle.Left + 1, MyRectangle.Top + 1),
							new Point(MyRectangle.Right - 2, MyRectangle.Top + 1),
						});
					}
					// Outer types draw the top-left edge in ControlLightLight and the bottom-right
					// edge in ControlDarkDark; Inner types swap the two colors.
					if (this.PBorderType == BorderTypes.Outer3D || this.PBorderType == BorderTypes.DoubleOuter3D)
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlLightLight;
					}
					else
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlDarkDark;
					}
					MyGraphics.DrawLines(DrawPen, new Point[]
					{
						new Point(MyRectangle.Left, MyRectangle.Bottom),
						new Point(MyRectangle.Left, MyRectangle.Top),
						new Point(MyRectangle.Right - 2, MyRectangle.Top),
					});
					if (this.PBorderType == BorderTypes.Outer3D || this.PBorderType == BorderTypes.DoubleOuter3D)
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlDarkDark;
					}
					else
					{
						DrawPen.Color = System.Drawing.SystemColors.ControlLightLight;
					}
					MyGraphics.DrawLines(DrawPen, new Point[]
					{
						new Point(MyRectangle.Right - 1, MyRectangle.Top),
						new Point(MyRectangle.Right - 1, MyRectangle.Bottom - 1),
						new Point(MyRectangle.Left + 1, MyRectangle.Bottom - 1),
					});
					break;
			}
			// Only a Default setting is written back. With any other setting, the Graphics keeps
			// whatever mode it has at this point after the call returns.
			if (this.PSmoothingMode == SmoothingModes.Default)
			{
				MyGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			}
			Path.Dispose();
			DrawPen.Dispose();
		}

		internal GraphicsPath GetGraphicsPath(Rectangle MyRectangle)
		{
			return GetGraphicsPath(MyRectangle, MyRectangle);
		}
		/// <summary>
		/// Builds one closed figure clockwise, from the top-left corner through top-right,
		/// bottom-right and bottom-left. Each corner adds its own arc or line pieces, and
		/// GraphicsPath joins each piece to the previous one with a straight line, which forms the
		/// straight edges. CloseFigure joins the last corner back to the first. The caller owns and
		/// disposes the returned path.
		/// </summary>
		internal GraphicsPath GetGraphicsPath(Rectangle MyRectangle, Rectangle MyDistanceRectangle)
		{
			GraphicsPath Path = new GraphicsPath();
			int DistanceSize;

			Path.StartFigure();
			switch(PBorderShape.TopLeft)
			{
				// A square top-left corner runs from the middle of the left edge to the corner and
				// on to the middle of the top edge. The other square corners add only their corner
				// point and the middle of the next edge.
				case BorderShapes.Rectangle:
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height / 2),
						new Point(MyRectangle.Left, MyRectangle.Top),
						new Point(MyRectangle.Left + MyRectangle.Width / 2, MyRectangle.Top)
					});
					break;
				// Arcs use a square whose side is DistanceSize, so the corner radius is half of
				// it; EdgeRadius 14 gives a 7-pixel radius. A start of 180 with a 90-degree sweep
				// draws the top-left quarter.
				case BorderShapes.Circle:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Circle);
					Path.AddArc(MyRectangle.Left, MyRectangle.Top, DistanceSize, DistanceSize, 180, 90);
					break;
				case BorderShapes.Round:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Round);
					Path.AddArc(MyRectangle.Left, MyRectangle.Top, DistanceSize, DistanceSize, 180, 90);
					break;
				// A chamfer cuts at half of GetDistance. With EdgeRadius 14 that is 14 / 2 = 7,
				// then 7 / 2 = 3 pixels along each edge.
				case BorderShapes.Chamfer:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Chamfer);
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left, MyRectangle.Top + DistanceSize / 2),
						new Point(MyRectangle.Left + DistanceSize / 2, MyRectangle.Top)
					});
					break;
			}
			switch (PBorderShape.TopRight)
			{
				// Right and bottom coordinates use Width - 1 and Height - 1, so the outline lies
				// on the rectangle's last pixel column and row.
				case BorderShapes.Rectangle:
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left + MyRectangle.Width - 1, MyRectangle.Top),
						new Point(MyRectangle.Left + MyRectangle.Width - 1, MyRectangle.Top + MyRectangle.Height / 2)
					});
					break;
				case BorderShapes.Circle:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Circle);
					// The right and bottom corners are placed from Left plus Width and Top plus
					// Height, so they follow the rectangle wherever it starts.
					Path.AddArc(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize, MyRectangle.Top, DistanceSize, DistanceSize, 270, 90);
					break;
				case BorderShapes.Round:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Round);
					Path.AddArc(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize, MyRectangle.Top, DistanceSize, DistanceSize, 270, 90);
					break;
				case BorderShapes.Chamfer:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Chamfer);
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize / 2, MyRectangle.Top),
						new Point(MyRectangle.Left + MyRectangle.Width - 1, MyRectangle.Top + DistanceSize / 2)
					});
					break;
			}
			switch (PBorderShape.BottomRight)
			{
				case BorderShapes.Rectangle:
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left + MyRectangle.Width - 1, MyRectangle.Top + MyRectangle.Height - 1),
						new Point(MyRectangle.Left + MyRectangle.Width / 2, MyRectangle.Top + MyRectangle.Height - 1)
					});
					break;
				case BorderShapes.Circle:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Circle);
					Path.AddArc(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize, DistanceSize, DistanceSize, 0, 90);
					break;
				case BorderShapes.Round:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Round);
					Path.AddArc(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize, DistanceSize, DistanceSize, 0, 90);
					break;
				case BorderShapes.Chamfer:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Chamfer);
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left + MyRectangle.Width - 1, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize / 2),
						new Point(MyRectangle.Left + MyRectangle.Width - 1 - DistanceSize / 2, MyRectangle.Top + MyRectangle.Height - 1)
					});
					break;
			}
			switch (PBorderShape.BottomLeft)
			{
				case BorderShapes.Rectangle:
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height - 1),
						new Point(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height / 2)
					});
					break;
				case BorderShapes.Circle:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Circle);
					Path.AddArc(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize, DistanceSize, DistanceSize, 90, 90);
					break;
				case BorderShapes.Round:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Round);
					Path.AddArc(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize, DistanceSize, DistanceSize, 90, 90);
					break;
				case BorderShapes.Chamfer:
					DistanceSize = GetDistance(MyDistanceRectangle, BorderShapes.Chamfer);
					Path.AddLines(new Point[]
					{
						new Point(MyRectangle.Left + DistanceSize / 2, MyRectangle.Top + MyRectangle.Height - 1),
						new Point(MyRectangle.Left, MyRectangle.Top + MyRectangle.Height - 1 - DistanceSize / 2)
					});
					break;
			}
			Path.CloseFigure();
			return Path;
		}

		/// <summary>
		/// Returns the corner size for a shape within MyRectangle. That is the arc square for
		/// Circle and Round, the cut base for Chamfer, and 2 for Rectangle or any other value.
		/// Circle takes the shorter side minus one, so on 100 by 20 it is 19 and the ends become
		/// half circles.
		/// </summary>
		private int GetDistance(Rectangle MyRectangle, BorderShapes MyBorderShape)
		{
			switch (MyBorderShape)
			{
				case BorderShapes.Circle:
					if (MyRectangle.Width > MyRectangle.Height)
					{
						return MyRectangle.Height - 1;
					}
					return MyRectangle.Width - 1;
				// Round uses EdgeRadius only if it is positive and below both sides minus one. On
				// 100 by 20, 14 is kept, but 25 or 0 falls back to 19, the Circle size.
				case BorderShapes.Round:
					if (PEdgeRadius > 0 && PEdgeRadius < MyRectangle.Height - 1 && PEdgeRadius < MyRectangle.Width - 1)
					{
						return PEdgeRadius;
					}
					else
					{
						if (MyRectangle.Width > MyRectangle.Height)
						{
							return MyRectangle.Height - 1;
						}
						return MyRectangle.Width - 1;
					}
				// Chamfer halves the same choice: 14 gives 7, and the fallback on 100 by 20 is 19
				// / 2 = 9.
				case BorderShapes.Chamfer:
					if (PEdgeRadius > 0 && PEdgeRadius < MyRectangle.Height - 1 && PEdgeRadius < MyRectangle.Width - 1)
					{
						return PEdgeRadius / 2;
					}
					else
					{
						if (MyRectangle.Width > MyRectangle.Height)
						{
							return (MyRectangle.Height - 1) / 2;
						}
						return (MyRectangle.Width - 1) / 2;
					}
				default:
					return 2;
			}
		}

		/// <summary>
		/// Gives how far content must stay in from a corner to avoid crossing the border. Rectangle
		/// keeps GetDistance's 2.
		/// </summary>
		private int GetInnerDistance(Rectangle MyRectangle, BorderShapes MyBorderShape)
		{
			int Distance;

			Distance = GetDistance(MyRectangle, MyBorderShape);
			switch (MyBorderShape)
			{
				case BorderShapes.Rectangle:
					return Distance;
				case BorderShapes.Chamfer:
					// The expression reduces to Distance - Distance / 2 before the cast truncates
					// it; Distance 7 gives 3.5, returned as 3.
					return (int)(Distance - (System.Math.Sqrt(System.Math.Pow(Distance, 2) * 2) / 2) * System.Math.Cos(System.Math.PI / 4));
				default:
					// For Circle and Round this is the gap between the edge of the arc's square
					// and the arc's 45-degree point: the radius minus the rounded radius times cos
					// 45. Distance 14 gives 7 - 5 = 2. Distance 19 gives 9.5 - 7 = 2.5, returned
					// as 2.
					return (int)((Distance / 2f) - System.Math.Round((Distance / 2f) * System.Math.Cos(System.Math.PI / 4)));
			}
		}

		internal Rectangle GetInnerRectangle(Rectangle MyRectangle)
		{
			return GetInnerRectangle(MyRectangle, MyRectangle);
		}
		/// <summary>
		/// Each side is inset by the larger inner distance of its two corners: left from top-left
		/// and bottom-left, top from top-left and top-right, right from bottom-right and top-right,
		/// and bottom from bottom-right and bottom-left.
		/// </summary>
		internal Rectangle GetInnerRectangle(Rectangle MyRectangle, Rectangle MyDistanceRectangle)
		{
			int LeftDistance;
			int TopDistance;
			int RightDistance;
			int BottomDistance;
			int DistanceSize;

			DistanceSize = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.TopLeft);
			if (DistanceSize > GetInnerDistance(MyDistanceRectangle, this.PBorderShape.BottomLeft))
			{
				LeftDistance = DistanceSize;
			}
			else
			{
				LeftDistance = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.BottomLeft);
			}
			if (DistanceSize > GetInnerDistance(MyDistanceRectangle, this.PBorderShape.TopRight))
			{
				TopDistance = DistanceSize;
			}
			else
			{
				TopDistance = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.TopRight);
			}
			DistanceSize = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.BottomRight);
			if (DistanceSize > GetInnerDistance(MyDistanceRectangle, this.PBorderShape.TopRight))
			{
				RightDistance = DistanceSize;
			}
			else
			{
				RightDistance = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.TopRight);
			}
			if (DistanceSize > GetInnerDistance(MyDistanceRectangle, this.PBorderShape.BottomLeft))
			{
				BottomDistance = DistanceSize;
			}
			else
			{
				BottomDistance = GetInnerDistance(MyDistanceRectangle, this.PBorderShape.BottomLeft);
			}
			// Adds a further 2 pixels on the left and right and 1 on the top and bottom. For 100
			// by 20 with all corners Rectangle, every distance is 2, so the result is at Left + 4,
			// Top + 3, 92 wide and 14 high. Nothing is clamped, so a small rectangle can give a
			// zero or negative size.
			return new Rectangle(LeftDistance + MyRectangle.Left + 2, TopDistance + MyRectangle.Top + 1, MyRectangle.Width - ((RightDistance + LeftDistance)) - 4, MyRectangle.Height - ((BottomDistance + TopDistance)) - 2);
		}

		/// <summary>
		/// Paints a path built by the caller with the same color, smoothing and dash rules as
		/// Paint, and does not dispose the path. The 3D types match no case and draw nothing,
		/// DoubleSolid gets no extra inner lines, and None draws with a pen made from MyBrush.
		/// </summary>
		internal void PaintWithGraphicsPath(Graphics MyGraphics, GraphicsPath MyGraphicsPath, Brush MyBrush, bool Office2003Style, Office2003BorderColors MyOffice2003BorderColor)
		{
			Pen DrawPen = new Pen(this.PBorderColor, 1);

			if (this.PSmoothingMode == SmoothingModes.AntiAlias && this.PBorderType != BorderTypes.DoubleSolid)
			{
				MyGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			if (Office2003Style)
			{
				if (MyOffice2003BorderColor == Office2003BorderColors.MenuBorder)
				{
					DrawPen.Color = Office2003Colors.MenuBorder;
				}
				else
				{
					DrawPen.Color = Office2003Colors.ToolStripEnd;
				}
			}
			switch (this.PBorderType)
			{
				case BorderTypes.Solid:
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					MyGraphics.DrawPath(DrawPen, MyGraphicsPath);
					break;
				case BorderTypes.DoubleSolid:
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
					DrawPen.Width = 2;
					MyGraphics.DrawPath(DrawPen, MyGraphicsPath);
					break;
				case BorderTypes.Dot:
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					MyGraphics.DrawPath(DrawPen, MyGraphicsPath);
					break;
				case BorderTypes.Dash:
					DrawPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					MyGraphics.DrawPath(DrawPen, MyGraphicsPath);
					break;
				case BorderTypes.None:
					Pen NoPen = new Pen(MyBrush);
					MyGraphics.DrawPath(NoPen, MyGraphicsPath);
					NoPen.Dispose();
					break;
			}
			if (this.PSmoothingMode == SmoothingModes.Default)
			{
				MyGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
			}
			DrawPen.Dispose();
		}
	}
}
