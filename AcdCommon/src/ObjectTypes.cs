/*
 * Object types; CAR is zero and Unknown is one.
 */
namespace AcdCommon
{
	public enum ObjectTypes
	{
		CAR,
		Unknown
	}
}
