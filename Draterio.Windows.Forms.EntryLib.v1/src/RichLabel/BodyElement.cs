/*
 * Root element of the rich label: it resets its own defaults (full width, white background,
 * padding 4 on each side, Near horizontal and Center vertical alignment) before reading its XML
 * node. In right-to-left mode with Near alignment it shifts its reported bounds, so a body
 * narrower than the host sits at the right edge.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    /// <summary>
    /// Summary description for BodyElement.
    /// </summary>

    internal class BodyElement : BaseElement
    {
        // store because we only resize body on controlsize-changed
        protected internal int PRightToLeftOffset = 0;

        public BodyElement()
        {
            ResetDefaults();
        }

        private void ResetDefaults()
        {
            SizingMode = SizingMode.Percent;
            PWidthAttribute = 1F;
            BackColor = Color.White;
            Padding.Top = 4;
            Padding.Left = 4;
            Padding.Bottom = 4;
            Padding.Right = 4;
            HAlign = ElementAlignment.Near;
            VAlign = ElementAlignment.Center;
            Background = string.Empty;
            // StyleName is only applied once a host exists, because its setter casts HostControl
            // to look the style up.
            if (HostControl != null)
                StyleName = "Body";
        }

        public override void Initialize(XmlNode node)
        {
            ResetDefaults();
            base.Initialize(node);

            // The name indexer of the attribute collection is case-sensitive, so these re-reads
            // only match lowercase names; filename becomes the Background.
            XmlAttribute xA = node.Attributes["forecolor"];
            if (xA != null)
                ForeColor = Utilities.GetColorFromString(xA.Value);
            xA = node.Attributes["backcolor"];
            if (xA != null)
                BackColor = Utilities.GetColorFromString(xA.Value);
            xA = node.Attributes["filename"];
            if (xA != null)
                Background = xA.Value;
        }

        public override void OnSizeChanged()
        {
            base.OnSizeChanged();
            PRightToLeftOffset = 0;
            InnerRichLabel host = HostControl as InnerRichLabel;
            if (host.RightToLeft == RightToLeft.Yes)
            {
                if (HAlign == ElementAlignment.Near)
                {
                    // For example, a host client width of 400 and a body MaximumWidth of 300 give
                    // an offset of 100, which the Bounds getter adds to Left.
                    if (MaximumWidth < host.ClientSize.Width)
                    {
                        PRightToLeftOffset = host.ClientSize.Width - MaximumWidth;                        
                    }
                }
            }
        }

        public override Rectangle Bounds
        {
            set
            {
                base.Bounds = value;
            }
            get
            {
                // Only the getter applies the offset; the stored bounds stay unshifted.
                Rectangle r = base.Bounds;
                r.Offset(PRightToLeftOffset, 0);
                return r;
            }
        }

        protected internal override void OnPaintBackground(Graphics g)
        {
            Painter.PaintBackground(this, g);
        }
    }
}
