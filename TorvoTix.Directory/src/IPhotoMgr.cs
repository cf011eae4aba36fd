/*
 * Declares photo storage keyed by a string identifier: checking for, reading, removing and saving
 * raw image bytes.
 */
namespace TorvoTix.Directory
{
	public interface IPhotoMgr
	{
		bool HasPhoto (string identifier);
		byte[] GetPhotoData (string identifier);
		bool RemovePhoto (string identifier);
		bool SavePhotoData (string identifier, byte[] imageData);
	}
}
