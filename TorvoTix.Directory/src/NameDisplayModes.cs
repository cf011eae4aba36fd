namespace TorvoTix.Directory
{
	// Defines preferences for the display of 
	// individuals' names.
	public enum NameDisplayModes 
	{
		/// <summary>
		/// Explicit values keep stored preferences stable if members are reordered.
		/// </summary>
		FirstLast = 0,
		LastFirst = 1,
		LastSpFirst = 2,
		Manual = 3,
		ManualFirstLast = 4,
		ManualLastFirst = 5,
		ManualLastSpFirst = 6
	}
}
