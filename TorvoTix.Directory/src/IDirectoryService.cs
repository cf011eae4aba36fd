namespace TorvoTix.Directory
{
	/// <summary>
	/// The IDirectoryService interface defines the minimum means of accessing external directory
	/// services.
	/// </summary>
	public interface IDirectoryService
	{
		/// <summary>
		/// The identifier selects a directory, such as the values in DirectoryIdentifiers.
		/// </summary>
		ContactDirectory FetchDirectory (string identifier);
		IPhotoMgr GetPhotoManager();
	}
}
