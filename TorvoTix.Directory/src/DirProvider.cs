namespace TorvoTix.Directory
{
	/// <summary>
	/// Defines the interface for loading and saving directory
	/// information.
	/// </summary>
	public abstract class DirProvider
	{
		/// <summary>
		/// Creates a new directory instance
		/// </summary>
		/// 
		/// <returns></returns>
		public abstract ContactDirectory newDirectory();

		/// <summary>
		/// Loads the directory from the specified URL
		/// </summary>
		/// 
		/// <param name="url"></param>
		/// 
		/// <returns></returns>
		public abstract ContactDirectory load(string url);

		/// <summary>
		/// Saves the speecified directory to the specified
		/// file reference - may be an URL, relative path,
		/// absolute path, etc.
		/// </summary>
		/// 
		/// <param name="dir"></param>
		/// <param name="url"></param>
		public abstract void save(ContactDirectory dir, string url);

		/// <summary>
		/// Only derived providers can be created. Each one supplies newDirectory, load and save,
		/// and decides how the url string passed to load and save is read.
		/// </summary>
		protected DirProvider()
		{
		}
	}
}
