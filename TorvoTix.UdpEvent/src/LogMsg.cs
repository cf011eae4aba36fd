/*
 * Holds one queued log line for LogUtil's worker thread, which writes it to file and raises
 * LogEvent only when FileOnly is false.
 */
namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Summary description for LogMsg.
	/// </summary>
	public class LogMsg
	{
		private string m_msg = null;
		private bool m_fileOnly = false;

		public LogMsg(string msg, bool fileOnly)
		{
			m_msg = msg;
			m_fileOnly = fileOnly;
		}

		public string Message
		{
			get { return m_msg; }
		}

		public bool FileOnly
		{
			get { return m_fileOnly; }
		}
	}
}
