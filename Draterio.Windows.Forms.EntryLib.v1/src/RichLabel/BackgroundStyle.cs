/*
 * Element style identical to ELRichLabelElementStyle, except that the designer edits it through
 * BackgroundStyleConverter.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	[TypeConverter(typeof(BackgroundStyleConverter))]
	internal class BackgroundStyle : ELRichLabelElementStyle
	{
		public BackgroundStyle()
		{
			
		}
		

	}
}
