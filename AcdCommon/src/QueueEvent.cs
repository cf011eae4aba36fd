/*
 * Delegate for queue events; IAbandonMgr.QueueStateChanged is of this type.
 */
namespace AcdCommon
{
	public delegate void QueueEvent(QueueEventArgs e);
}
