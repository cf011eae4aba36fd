using System;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Carries the clicked header button to click handlers; the button is fixed when the arguments
	/// are built.
	/// </summary>
	public class ELHeaderButtonClickEventArgs : EventArgs
	{
		protected ELHeaderButton PELHeaderButton;

		public ELHeaderButtonClickEventArgs(ELHeaderButton ELHeaderButton) {
			PELHeaderButton = ELHeaderButton;
		} // End Function ELHeaderButtonClickEventArgs

		public ELHeaderButton ELHeaderButton {
			get {
				return PELHeaderButton;
			}
		} // End Function ELHeaderButton
	} // End Class ELHeaderButtonClickEventArgs
} // End Namespace Draterio.Windows.Forms.EntryLib
