/*
 * Internal keys for two border colors; MenuBorder has the zero value.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	enum Office2003BorderColors
	{
		MenuBorder,
		ToolStripEnd
	}
}
