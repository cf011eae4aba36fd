/*
 * Four outline shapes a border can take; Rectangle is the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum BorderShapes
	{
		Rectangle,
		Circle, 
		Round,  
		Chamfer,
	} 
}
