/*
 * Paints an element's backdrop in a fixed order: the fill, then each border edge, then an optional
 * image read from disk, so later layers draw over earlier ones. The style decides the fill and the
 * borders, and the element supplies the rectangle and the image path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class Painter
	{
		public Painter()
		{
		}

		public static void PaintBackground(BaseElement element, Graphics g)
		{
			InnerRichLabel control = (InnerRichLabel)element.HostControl;
			ELRichLabelElementStyle style = element.GetStyle();
			Brush brushBack = null;
			Rectangle rect = element.ClientRectangle;
			// No fill is drawn when the element has no style or its background is transparent. The
			// Office 2003 look paints with the style's scheme in the default state.
			if (style != null && style.BackgroundStyle.PaintType != PaintTypes.Transparent)
			{
				if (style.VisualStyle == ControlVisualStyles.Office2003)
				{
					style.BackgroundStyle.PaintOffice2003(g, rect, style.Office2003Scheme, ControlStates.Default);
				}
				else
				{
					style.BackgroundStyle.Paint(g, rect);
				}
			}

			//draw border
			if (style != null)
			{
				int width = style.LeftBorder.BorderWidth;
				if (width > 0)
				{
					DrawBorderLine(g, style.LeftBorder, rect.Left, rect.Top, rect.Left, rect.Bottom);
				}
				width = style.TopBorder.BorderWidth;
				if (width > 0)
				{
					DrawBorderLine(g, style.TopBorder, rect.Left, rect.Top, rect.Right, rect.Top);
				}
				width = style.RightBorder.BorderWidth;
				if (width > 0)
				{
					DrawBorderLine(g, style.RightBorder, rect.Right, rect.Top, rect.Right, rect.Bottom);
				}
				width = style.BottomBorder.BorderWidth;
				if (width > 0)
				{
					DrawBorderLine(g, style.BottomBorder, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
				}
			}

			//draw backimage
			if (element.Background != null && element.Background.Length > 0)
			{
				try
				{
					// The right-to-left offset shifts only the image, because the fill and borders
					// above have already used the unshifted rectangle.
					if(element is BodyElement)
					{
						rect.Offset(((BodyElement)element).PRightToLeftOffset, 0);
					}
					// The file is read again on every paint and drawn at its own size from the
					// top-left corner, not scaled to rect. A missing or unreadable file raises an
					// exception, which is caught below, so the image is simply left out.
					Image image = Image.FromFile(element.Background);
					g.DrawImage(image, rect.Left, rect.Top, image.Width, image.Height);
					image.Dispose();
				}
				catch (Exception)
				{
				}
			}
			if (brushBack != null)
			{
				brushBack.Dispose();
			}
		}

		private static void DrawBorderLine(Graphics g, ElementBorderStyle border, int x1,int y1, int x2, int y2)
		{
			using (Pen pen = new Pen(border.BorderColor, border.BorderWidth))
			{
				// Only Dot and Dash change the pen, so any other border type draws a solid line.
				switch(border.BorderType)
				{
					case ElementBorderTypes.Dot:
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
						break;
					case ElementBorderTypes.Dash:
						pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
						break;
				}
				g.DrawLine(pen, x1, y1, x2, y2);
			}
		}
	}
}
