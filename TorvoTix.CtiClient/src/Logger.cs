namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Adds no behaviour; exposes ElriNia.Logger under this namespace.
	/// </summary>
	public class Logger : ElriNia.Logger
	{
		public Logger()
		{
		}
	}
}
