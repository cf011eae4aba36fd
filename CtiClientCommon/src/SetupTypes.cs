/*
 * Two setup kinds, Config and Dial, numbered 0 and 1 by default.
 */
namespace CtiClientCommon
{
	public enum SetupTypes
	{
		Config,
		Dial
	}
}
