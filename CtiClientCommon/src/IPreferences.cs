using System.Windows.Forms;

namespace CtiClientCommon
{
	/// <summary>
	/// Interface for preference pages
	/// </summary>
	public interface IPreferences
	{
		/// <summary>
		/// Name of preference page instance
		/// </summary>
		string PreferenceName {get;}
        bool Hidden { get; set; }

		/// <summary>
		/// Sets up the preference page to add into tree
		/// Performs any required initialization
		/// </summary>
		void	Initialize ();

		/// <summary>
		/// Updates any changed preferences to user settings preferences
		/// </summary>
		bool	UpdatePreferences	();
        /// <summary>
        /// Counterpart to UpdatePreferences; it takes and returns nothing, so it cannot report
        /// failure.
        /// </summary>
        void CancelChanges();
	}
}
