namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel {
	using System;
	using System.Drawing;
	using System.Xml;
	using System.Windows.Forms;

	internal class TextElement: BaseElement {

		public TextElement () {
			// The text is laid out at its measured size rather than stretched.
			SizingMode = SizingMode.Fixed;
		}

		public override void Initialize (XmlNode node) {
			Text = node.InnerText;
		}

		protected internal override void CalculateLayout (Graphics g) {
			if (Text != null && Text.Length > 0) {
				// We'll surely need Width and Height
				int tWidth = 0;
				int tHeigh = 0;

				// GenericTypographic returns a shared instance, so the flags set below change that
				// shared format for every other user.
				StringFormat sf = StringFormat.GenericTypographic;

				// Keep the default trimming
				sf.Trimming = sf.Trimming;

				// Disable word wrapping
				sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;
				
				// We'll want to measure trainling spaces
				// this is needed to reserve space for underlines.
				sf.FormatFlags = sf.FormatFlags | 
					StringFormatFlags.MeasureTrailingSpaces;

				// If not trimming, use everything
				string s = Text;

				// Measure string
				SizeF size = g.MeasureString(s, Font, new Point(0, 0), sf);
				// The cast truncates, so a width of 42.8 becomes 42.
				tWidth = (int)size.Width;				
				// The extra pixel leaves room for the underline that is drawn by hand on the
				// bottom row.
				tHeigh = (int)(size.Height) + 1;				

				// Set bounds
				Bounds = Rectangle.FromLTRB(0, 0, tWidth, tHeigh);
			}
		}


		protected internal override void OnPaintBackground (Graphics g) {
			//dont paint background for text elements.
			//ever.
		}

		protected override void OnInternalPaint (Graphics g) {			
			// Default:
			StringFormat sf = StringFormat.GenericTypographic;
			// - inheritable format properties;
			sf.Trimming = sf.Trimming;

			// Disable word wrapping
			sf.FormatFlags = sf.FormatFlags | 
				StringFormatFlags.NoWrap;
			
			// Measure trailing spaces
			sf.FormatFlags = sf.FormatFlags | 
				StringFormatFlags.MeasureTrailingSpaces;
			
			// The caption should be centered vertically
			sf.LineAlignment = StringAlignment.Center;

			//Textcolor
			using (Brush brush = new SolidBrush(ForeColor)) {

				// An empty or null Text still reaches DrawString here, because only the layout
				// step checks it.
				string s = Text;
				Font f = Font;
				Rectangle r = ClientRectangle;
				bool disposeFont = false;

				// In underlined decorators, underline it!!
				// - format can't handle that, draw the underline
				// manually.
				if (Parent is DecoratorElement && f.Underline) {
					// We'll have to dispose this font because
					// it's been created here
					f = new Font(f, Utilities.GetFontStyle(f) & 
						~FontStyle.Underline);
					// The underline is removed from the font and drawn as a line on the bottom
					// row, so it lines up with the measured bounds.
					disposeFont = true;

					using (Pen pen = new Pen(ForeColor, 1.0F)) {
						g.DrawLine(pen, r.X, r.Bottom - 1, r.Right, 
							r.Bottom - 1);
					}
				}

				// Darw from right to left?
				if (HostControl.RightToLeft == RightToLeft.Yes ||
					HAlign == ElementAlignment.Far) {

					sf.Alignment = StringAlignment.Far;

					// Trim the string, to ignore spaces at end
					if (RightMost) s = s.Trim();
				}

				// Draw!
				g.DrawString(s, f, brush, r, sf);
	
				// Dispose used fonts
				if (disposeFont) f.Dispose();
			}
		}
	}
}
