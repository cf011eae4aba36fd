/*
 * Declares SpanElement, a DecoratorElement subclass that adds only a constructor calling the base.
 */
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    internal class SpanElement : DecoratorElement
    {

        public SpanElement()
            : base()
        {
        }
    }


}
