using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;


namespace TorvoTix.Controls
{	
	#region WizardPageStyle enumeration.............................................

	/// <summary>
	/// Defines the screen type.
	/// </summary>
	public enum WizardPageStyle
	{
		/// <summary>
		/// Standard screen
		/// </summary>
		Standard,

		/// <summary>
		/// Welcome Screen
		/// </summary>
		Welcome,
		
		/// <summary>
		/// Finish screen
		/// </summary>
		Finish,

		/// <summary>
		/// Custom screen
		/// </summary>
		Custom
	}

	#endregion
}
