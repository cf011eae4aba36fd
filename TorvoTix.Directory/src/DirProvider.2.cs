/*
 * Abstract storage contract that creates, loads and saves a ContactDirectory by URL;
 * ContactDirectoryImpl saves through it.
 */
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	public abstract class DirProvider
	{
		public abstract ContactDirectory newDirectory();
		public abstract ContactDirectory load(string url);
		public abstract void save(ContactDirectory dir, string url);
	}
}
