/*
 * Supervisor states; Idle is zero, so it is the default.
 */
namespace AcdCommon
{
	public enum SupervisorStates
	{
		Idle,
		SelectNightMode,
	}
}
