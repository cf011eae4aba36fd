/*
 * Delegate for a log alert that carries only a message string.
 */
namespace AcdCommon
{
	public delegate void LogAlert(string msg);
}
