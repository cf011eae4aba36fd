// Stand-in for the Simple MAPI wrapper Win32Mapi.Mapi (Windows' MAPI32 mail interface), which
// is not available here. A logged-on session collects recipients and attachments; Send writes
// the message as an RFC 822 file (.eml) into the mail drop folder: the MAPI_OUTBOX environment
// variable, else "Outbox" under the temporary folder. A mail program can pick it up from there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Win32Mapi
{
	public class Mapi
	{
		private readonly List<string> m_recips = new List<string>();
		private readonly List<string> m_attachments = new List<string>();
		private bool m_active;
		private string m_error = string.Empty;

		public static string OutboxFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("MAPI_OUTBOX");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "Outbox") : dir;
			}
		}

		public bool Active { get { return m_active; } }

		/// <summary>True when the mail drop folder exists or can be made.</summary>
		public bool MapiExists()
		{
			try
			{
				Directory.CreateDirectory(OutboxFolder);
				return true;
			}
			catch (Exception ex)
			{
				m_error = ex.Message;
				return false;
			}
		}

		public bool Logon(IntPtr hwnd, string profile)
		{
			m_active = MapiExists();
			return m_active;
		}

		public void Logoff()
		{
			m_active = false;
		}

		public void AddRecip(string name, string addr, bool cc)
		{
			m_recips.Add(string.IsNullOrEmpty(addr) ? name : string.Format("{0} <{1}>", name, addr));
		}

		public void Attach(string filepath)
		{
			m_attachments.Add(filepath);
		}

		/// <summary>Writes the message with its attachments (base64 MIME parts) and clears the recipients.</summary>
		public bool Send(string subject, string noteText, bool showDialog)
		{
			if (!m_active || m_recips.Count == 0)
			{
				m_error = m_active ? "No recipients" : "Not logged on";
				return false;
			}
			try
			{
				string boundary = "----=_" + Guid.NewGuid().ToString("N");
				StringBuilder sb = new StringBuilder();
				sb.Append("To: ").Append(string.Join(", ", m_recips.ToArray())).Append("\r\n");
				sb.Append("Subject: ").Append(subject).Append("\r\n");
				sb.Append("Date: ").Append(DateTime.Now.ToString("r")).Append("\r\n");
				sb.Append("MIME-Version: 1.0\r\n");
				sb.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
				sb.Append("--").Append(boundary).Append("\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
				sb.Append(noteText).Append("\r\n");
				foreach (string file in m_attachments)
				{
					sb.Append("--").Append(boundary).Append("\r\n");
					sb.Append("Content-Type: application/octet-stream; name=\"").Append(Path.GetFileName(file)).Append("\"\r\n");
					sb.Append("Content-Transfer-Encoding: base64\r\n");
					sb.Append("Content-Disposition: attachment; filename=\"").Append(Path.GetFileName(file)).Append("\"\r\n\r\n");
					sb.Append(Convert.ToBase64String(File.ReadAllBytes(file), Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
				}
				sb.Append("--").Append(boundary).Append("--\r\n");
				File.WriteAllText(Path.Combine(OutboxFolder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".eml"), sb.ToString());
				m_recips.Clear();
				m_attachments.Clear();
				return true;
			}
			catch (Exception ex)
			{
				m_error = ex.Message;
				return false;
			}
		}

		public string Error()
		{
			return m_error;
		}
	}
}
