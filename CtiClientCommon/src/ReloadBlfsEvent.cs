/*
 * No-argument signal type for the ReloadBlfs event on ICtiClient.
 */
namespace CtiClientCommon
{
	public delegate void ReloadBlfsEvent();
}
