using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// Summary description for Logger.
	/// </summary>
	public class Logger : LogUtil
	{
		/// <summary>
		/// Adds no members of its own; all behaviour comes from LogUtil.
		/// </summary>
		public Logger()
		{
		}
	}
}
