/*
 * Public combo box button types, with DropDown as 1 and Spin as 2.
 */
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum ELComboBoxButtonTypes
	{
		DropDown = 1,
		Spin = 2,
	}
}
