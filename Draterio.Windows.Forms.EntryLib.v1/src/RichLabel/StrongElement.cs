/*
 * Gives the strong tag the same behavior as BElement, adding nothing.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class StrongElement : BElement
	{
		public StrongElement() : base()
		{
		}
	}
}
