/*
 * Ways a surface can be filled; Empty is zero and Undefined comes last.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum PaintTypes
	{
		Empty, 
		Solid, 
		LinearGradient,
		Transparent,
		Undefined
	} 
}
