/*
 * Distribution types; Idle is zero and is therefore the default value.
 */
namespace AcdCommon
{
	public enum DistributionTypes
	{
		Idle,
		Preferred
	}
}
