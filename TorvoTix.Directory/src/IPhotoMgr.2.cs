/*
 * Reads, saves, checks and removes photo bytes keyed by an identifier string.
 */
namespace TorvoTix.Directory
{
	public interface IPhotoMgr
	{
		bool HasPhoto( string identifier);
		byte[] GetPhotoData( string identifier);
		bool RemovePhoto( string identifier);
		bool SavePhotoData(string identifier, byte[] imageData);
	}
}
