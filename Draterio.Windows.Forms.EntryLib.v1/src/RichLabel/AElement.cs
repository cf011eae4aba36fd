/*
 * Renders a link-like element of the rich label and reads its href and tooltiphint attributes from
 * the XML node. A hit on any nested child counts as a hit on the element itself. On hover it shows
 * a hand cursor, an underlined copy of its font and, if its style defines one, a hover colour.
 * OnMouseEnter saves the font and colour that OnMouseLeave puts back, so the two must run in
 * pairs.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class AElement : DecoratorElement
	{
		private Cursor PHandCursor;
		private Font    PLastFont;
		private Color	PLastColor;

		private string  PHRef;
		private string  PToolTipHint;
		
		public AElement()
		{
			// Wraps the handle returned for IDC_HAND once per element; the host shows this cursor
			// while the mouse is over the link.
			IntPtr cur = NativeWin32.LoadCursor(IntPtr.Zero, NativeWin32.IDC_HAND);
			PHandCursor = new Cursor(cur);
		}
		
		public override void Initialize(XmlNode node)
		{
			base.Initialize (node);

			// Attribute names are matched in any letter case, unknown attributes are ignored, and
			// a repeated attribute keeps its last value.
			foreach(XmlAttribute attribute in node.Attributes)
			{
				switch(attribute.Name.ToLower())
				{
					case "href":
					{
						this.PHRef = attribute.Value;
					}
					break;

					case "tooltiphint":
					{
						this.PToolTipHint = attribute.Value;
					}
					break;
				}
			}
		}

		public string HRef
		{
			get
			{
				return this.PHRef;
			}
			set
			{
				this.PHRef = value;
			}
		}

		public string ToolTipHint
		{
			get
			{
				return this.PToolTipHint;
			}
			set
			{
				this.PToolTipHint = value;
			}
		}

		public override Color ForeColor
		{
			get
			{
				// Colour precedence is an explicitly set colour, then the style's ForeColor, then
				// SystemColors.Highlight as the link default.
				Color ForeColor = Color.Empty;

				if(this.PForeColor == Color.Empty)
				{
					ELRichLabelElementStyle aStyle = GetStyle();

					if(aStyle != null && aStyle.ForeColor != Color.Empty)
					{
						ForeColor = aStyle.ForeColor;
					}
					else
					{
						ForeColor = SystemColors.Highlight;
					}
				}
				else
				{
					ForeColor = this.PForeColor;
				}
				return ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		
		public override WindowlessControl ControlFromPoint(Point pt)
		{
			BaseElement child;
			BaseElement hitTest = null;

			//Check all the child elements
			for(int i = this.Container.Components.Count - 1; i >= 0; i--)
			{
				child = ((BaseElement)(this.Container.Components[i]));
				hitTest = (BaseElement)(child.ControlFromPoint(pt));
				if(hitTest != null)
				{
					break;
				}
			}

			// The element answers for itself, not for the child that was hit, so the whole link
			// reacts as one target.
			if(hitTest != null)
			{
				return this;
			}
			return null;
		}
		
		protected internal override void OnMouseEnter()
		{
			this.HostControl.Cursor = this.PHandCursor;

			this.PLastFont = this.Font;
			//Apply Underlined Font
			this.Font = new Font(this.PLastFont, Utilities.GetFontStyle(this.PLastFont) | FontStyle.Underline);

			ELRichLabelElementStyle aStyle = GetStyle();

			// PLastColor is captured only when a hover colour applies, and OnMouseLeave restores
			// the colour only when PLastColor is not Color.Empty.
			if(aStyle != null && aStyle.HoverForeColor != Color.Empty)
			{
				this.PLastColor = this.ForeColor;
				this.ForeColor = aStyle.HoverForeColor;
			}

			this.Invalidate();
		}

		
		protected internal override void OnMouseLeave()
		{
			this.HostControl.Cursor = Cursors.Default;

			//Restore the font
			this.Font = this.PLastFont;
			
			if(this.PLastColor != Color.Empty)
			{
				this.ForeColor = this.PLastColor;
			}
			
			this.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this.PLastFont != null)
				{
					this.PLastFont.Dispose();
				}
			}
			
			base.Dispose (disposing);
		}
		
	}
}
