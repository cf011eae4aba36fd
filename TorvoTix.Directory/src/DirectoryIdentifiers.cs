/*
 * Directory names that Load treats specially, matched without regard to case.
 */
namespace TorvoTix.Directory
{
	public struct DirectoryIdentifiers
	{
		public const string Internal = "Internal";
		public const string External = "External";
	}
}
