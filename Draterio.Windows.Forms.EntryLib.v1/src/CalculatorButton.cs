/*
 * Draws a flat calculator button entirely by hand. It fills the background, draws a two-tone 3D
 * border and centers the text in white inside that border. The border looks sunken while the left
 * mouse button is held down over the button, and raised otherwise. Mouse down, move and up only
 * invalidate, so each repaint checks the current mouse state again. Mouse down also selects the
 * parent, so focus stays off the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1 {
	/// <summary>
	/// A flat, non-selectable button of the calculator drop down.
	/// </summary>
	internal class CalculatorButton : Control {

		public CalculatorButton() {
			// Turning off Selectable keeps focus from landing on the button when it is clicked.
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.DoubleBuffer, true);					
			SetStyle(ControlStyles.CacheText, true);
			// With Opaque set, the background is not erased first, so OnPaint must fill the whole
			// client rectangle itself.
			SetStyle(ControlStyles.Opaque, true);
		}

		/// <summary>
		/// The pressed state is read live from Control.MouseButtons and Control.MousePosition. No
		/// field tracks it, which is why the mouse handlers below only invalidate.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

			Rectangle r = new Rectangle(Point.Empty, Size);

			//fill background
			SolidBrush bg = new SolidBrush(BackColor);
			e.Graphics.FillRectangle(bg, r);

			//create pens
			bg.Color = ControlPaint.Light(BackColor);
			// The pen takes the brush color after it has been changed to a lighter BackColor, so
			// the same brush feeds both the fill and the light edge.
			Pen upleft = new Pen(bg);

			//3d borders
			if(Control.MouseButtons == MouseButtons.Left && 
				r.Contains(PointToClient(Control.MousePosition))) {

				//pressed
				e.Graphics.DrawLine(Pens.Black, 
					Point.Empty, 
					new Point(0, Height));

				e.Graphics.DrawLine(Pens.Black, 
					Point.Empty, 
					new Point(Width - 1, 0));

				// When pressed, dark lines go on the top and left and light lines on the bottom
				// and right; the else branch swaps these.
				e.Graphics.DrawLine(upleft, 
					new Point(0, Height - 1), 
					new Point(Width - 1, Height - 1));

				e.Graphics.DrawLine(upleft, 
					new Point(Width - 1, 0), 
					new Point(Width - 1, Height - 1));
			} else {
				//non pressed
				e.Graphics.DrawLine(upleft, 
					Point.Empty, 
					new Point(0, Height));

				e.Graphics.DrawLine(upleft, 
					Point.Empty, 
					new Point(Width - 1, 0));

				e.Graphics.DrawLine(Pens.Black, 
					new Point(0, Height - 1), 
					new Point(Width - 1, Height - 1));

				e.Graphics.DrawLine(Pens.Black, 
					new Point(Width - 1, 0), 
					new Point(Width - 1, Height - 1));
			}

			//deflate by 3d border
			r.Inflate(-2, -2);

			//string format
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			
			//text
			e.Graphics.DrawString(this.Text,
				this.Font, Brushes.White,
				new RectangleF(r.Left, r.Top,
				r.Width, r.Height), sf);

			//dispose
			sf.Dispose();
			bg.Dispose();
			upleft.Dispose();
		}

		protected override void OnMouseUp(MouseEventArgs mevent) {
			this.Invalidate();
			base.OnMouseUp (mevent);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			
			// Focus parent control when not focused
			if (!this.Parent.Focused)
				this.Parent.Select();

			// Invalidate
			Invalidate();
	
			// call base
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			// Repainting on every move lets the border flip as the held cursor leaves or enters
			// the button.
			this.Invalidate();
			base.OnMouseMove (e);
		}

	}
}
