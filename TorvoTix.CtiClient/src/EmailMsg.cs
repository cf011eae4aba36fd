/*
 * Holds one e-mail message's recipient, subject, body and attachment list, set together by the
 * constructor and then read or replaced through matching properties, with no checks on any value.
 */
using System.Collections.Specialized;

namespace TorvoTix.CtiClient {
	/// <summary>
	/// Summary description for EmailMsg.
	/// </summary>
	public class EMailMsg {
		#region Fields
		internal string m_recip;
		internal string m_subj;
		internal string m_body;
		internal StringCollection m_attach;
		#endregion

		#region Construction
		public EMailMsg(string recip, string subj, string body, StringCollection attach) {
			m_recip = recip;
			m_subj = subj;
			m_body = body;
			// The caller's StringCollection reference is stored, so later changes the caller makes
			// to that collection show up through Attachments.
			m_attach = attach;
		}
		#endregion

		#region Properties
		public string Recipient {
			get {
				return m_recip;
			}
			set {
				m_recip = value;
			}
		}

		public string Subject {
			get {
				return m_subj;
			}
			set {
				m_subj = value;
			}
		}

		public string Body {
			get {
				return m_body;
			}
			set {
				m_body = value;
			}
		}

		public StringCollection Attachments {
			get {
				return m_attach;
			}
			set {
				m_attach = value;
			}
		}
		#endregion
	}
}
