/*
 * Public enumeration of two calculator button visual styles, System and Office2003.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum CalculatorButtonVisualStyles
	{
		System = 0,
		Office2003 = 1,
	}
}
