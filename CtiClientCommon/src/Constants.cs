/*
 * Shared constants: the main settings file name and a function limit.
 */
namespace CtiClientCommon
{
	public class Constants
	{
		public const string MAIN_SETTINGS = "Settings.xml";

		public const int MAX_FUNCTIONS = 15;
		
		public Constants()
		{
		}
	}
}
