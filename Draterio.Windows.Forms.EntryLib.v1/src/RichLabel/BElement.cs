/*
 * A bold rich-label element: reading Font makes the inherited font bold and keeps its other style
 * flags.
 */
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    class BElement : DecoratorElement
    {
        public BElement()
        {
        }
        public override Font Font
        {
            get
            {
                Font MyFont = base.Font;
                if ((MyFont.Bold == false))
                {
                    // The bold font is stored back into base, so later reads find Bold set and
                    // reuse it instead of building a new Font.
                    base.Font = new Font(MyFont, Utilities.GetFontStyle(MyFont) | FontStyle.Bold);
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
