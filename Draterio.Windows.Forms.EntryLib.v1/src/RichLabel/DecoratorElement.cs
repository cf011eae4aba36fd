/*
 * Element with no drawing or size of its own that groups child elements; invalidating it
 * invalidates each child instead.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    /// <summary>
    /// Summary description for DecoratorElement.
    /// </summary>
    internal class DecoratorElement : BaseElement
    {
        public DecoratorElement()
        {
        }

        public override void Invalidate()
        {
            foreach (BaseElement e in Container.Components)
            {
                e.Invalidate();
            }
        }
    }
}
