/*
 * Enumerates two setup kinds, Config and Dial; Config, being first, is the default.
 */
namespace CtiClientCommon
{
	public enum SetupTypes
	{
		Config,
		Dial
	}

}
