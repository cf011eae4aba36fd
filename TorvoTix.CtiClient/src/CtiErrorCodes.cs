namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Results of CompleteStartup, OpenDevice and the data conference calls; 0 is success.
	/// </summary>
	public static class CtiErrorCodes
	{
		public const int NoError = 0;
	}
}
