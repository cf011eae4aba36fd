using System;

namespace ElriNia
{
	/// <summary>
	/// One tab of the client window in UIPreferences.TabSettings.
	/// </summary>
	[Serializable]
	public class TabSetting
	{
		public string ID;
		public string Label;
		public bool Visible;
	}

	/// <summary>
	/// The saved layout of one directory or call log grid in UIPreferences; it holds no values yet.
	/// </summary>
	[Serializable]
	public class GridSettings
	{
	}

	/// <summary>
	/// The saved chat window settings in UIPreferences; it holds no values yet.
	/// </summary>
	[Serializable]
	public class ChatSettings
	{
	}
}
