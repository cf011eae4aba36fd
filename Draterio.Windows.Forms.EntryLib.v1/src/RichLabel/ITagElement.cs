/*
 * Decorator whose font is the inherited font made italic, keeping bold and underline. The italic
 * font is written back to base.Font, so later reads find it already italic and return it
 * unchanged.
 */
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    /// <summary>
    /// Summary description for ITagElement.
    /// </summary>
    internal class ITagElement : DecoratorElement
    {
        public ITagElement()
        {
        }

        public override Font Font
        {
            get
            {
                Font f = base.Font;
                if (!f.Italic)
                {
                    FontStyle fS = FontStyle.Italic;
                    if (f.Bold)
                        fS |= FontStyle.Bold;
                    if (f.Underline)
                        fS |= FontStyle.Underline;
                    base.Font = new Font(f, fS);
                }
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }
    }
}
