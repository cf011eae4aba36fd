/*
 * Placeholder class holding only an empty parameterless constructor.
 */
using Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class HtmlConverter
	{
		public HtmlConverter()
		{
		}
	}
}
