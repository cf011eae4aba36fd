/*
 * No-argument signal type for the UpdateCustomWindow event on ICtiClient.
 */
namespace CtiClientCommon
{
	public delegate void UpdateCustomWindowEvent();
}
