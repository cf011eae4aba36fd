using System;
using ElriNia;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.QuickMessage;

namespace CtiClientCommon
{
	/// <summary>
	/// Failures come back as return values: SaveProfile and DeleteProfile return an error message,
	/// or null on success, and RetrieveProfile returns null when loading fails. Callers must check
	/// each result.
	/// </summary>
	public interface IProfilesManager
	{
		// Just needs to get and set the pref template
		/// <summary>
		/// Property for retrieving and storing the default template file.  This file represents
		/// defaults for all prefs in settings.cs class.
		/// </summary>
		UserSettings PrefsTemplate
		{
			get; set;
		}

		/// <summary>
		/// Returns the available profile names.
		/// </summary>
		String [] ProfileNames
		{
			// Each name here identifies a profile for RetrieveProfile and DeleteProfile.
			get;
		}

		/// <summary>
		/// This saves also the current system profile to the registry.
		/// </summary>
		/// <param name="settings">A SharedProfile class which holds all of the settings and
		/// owning user</param>
		/// <param name="name">The name the file will have (and the entry in the combo box)</param>
		/// <returns>Error message from any error or null, profile is saved if no error string
		/// is returned</returns>
		String SaveProfile(SharedProfile settings, string name);

		/// <summary>
		/// Delete the profile with a given name.
		/// </summary>
		/// <param name="name">The name of the profile to delete.</param>
		/// <returns>Error message from any error or null, profile is deleted if no error 
		/// string is returned.</returns>
		String DeleteProfile(string name);

		/// <summary>
		/// Load and return a specified profile.  If the profile failed to load, then null
		/// will be returned.
		/// </summary>
		/// <param name="name">The name of the profile</param>
		/// <returns>The SharedProfile represented by the key.</returns>
		SharedProfile RetrieveProfile(string name);
	}
}
