/*
 * A rich label column cell with 2 units of left and right padding.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class ColElement : BaseElement
	{
		public ColElement() : base()
		{
			Padding.Left = 2;
			Padding.Right = 2;
		}

		public RowElement GetParentRow()
		{
			WindowlessControl control = null;
			control = Parent;
			// Walks up the Parent chain past any non-row containers, returning null when no
			// ancestor is a RowElement.
			while(control != null)
			{
				if(control is RowElement)
				{
					return (RowElement)control;
				}
				else
				{
					control = control.Parent;
				}
			}
			return null;
		}
	}
}
