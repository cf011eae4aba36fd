/*
 * A rich label table with 2 units of padding on every side.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	using System.Windows.Forms;

	internal class TableElement : BaseElement
	{
		public TableElement() : base()
		{
			Padding.Left = 2;
			Padding.Bottom = 2;
			Padding.Right = 2;
			Padding.Top = 2;
		}
	}
}
