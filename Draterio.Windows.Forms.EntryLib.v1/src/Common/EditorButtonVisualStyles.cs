/*
 * Drawing styles an editor button can use; Standard is the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum EditorButtonVisualStyles
	{
		Standard, 
		System, 
		Office2003,
		Custom
	}
}
