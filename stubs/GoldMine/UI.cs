// Stand-in for GoldMine.UI, the automation object of the GoldMine CRM program (a whole host
// program that is not here). It is plain: it keeps a contact table in memory (Contacts, empty
// until someone adds records) and answers the GMAPI XML calls that 054's GoldmineMapper sends
// through ExecuteCommand: CallerID (look up a phone number), Open/Move/Read/Close (walk CONTACT1)
// and RecordObj Seek. Replies carry <status code="1"> on success, "0" otherwise. The dialer-window
// events are declared for the mapper to subscribe to; nothing raises them here.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace GoldMine
{
	public delegate void WindowUpDownEventHandler(string sName, bool bUp, int hWnd);
	public delegate void NotifyControlCommandEventHandler(string sWindowName, int ControlID, int CmdID, int hWnd);

	/// <summary>A CONTACT1 record: its record id and the three phone fields.</summary>
	public class Contact
	{
		public string RecId;
		public string Phone1;
		public string Phone2;
		public string Phone3;
	}

	public class UI
	{
		/// <summary>The contact table; shared by every UI object, as one GoldMine database is.</summary>
		public static readonly List<Contact> Contacts = new List<Contact>();

		private int m_cursor = -1;

		public event WindowUpDownEventHandler WindowUpDown;
		public event NotifyControlCommandEventHandler NotifyControlCommand;

		public string ExecuteCommand(string command)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(command);
			string call = doc.DocumentElement.GetAttribute("call");
			Dictionary<string, string> data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("data"))
				data[e.GetAttribute("name")] = e.InnerText;
			lock (Contacts)
			{
				switch (call)
				{
					case "CallerID":
						return Status(FindByPhone(Get(data, "Phone")) >= 0 ? "1" : "0", null);
					case "Open":
						m_cursor = -1;
						return Status("1", "CONTACT1".Equals(Get(data, "Filename"), StringComparison.OrdinalIgnoreCase) ? "1" : string.Empty);
					case "Move":
						if (Get(data, "Command") == "TOP")
							m_cursor = 0;
						else if (Get(data, "Command") == "SKIP")
							m_cursor++;
						return Status("1", m_cursor < Contacts.Count ? "1" : "0");
					case "Read":
						return Status("1", Field(Get(data, "Field")));
					case "Close":
						m_cursor = -1;
						return Status("1", "1");
					case "RecordObj":
						if (Get(data, "Command") == "Seek")
							return Status(Contacts.FindIndex(c => c.RecId == Get(data, "Argument")) >= 0 ? "1" : "0", null);
						return Status("1", null);
				}
			}
			return Status("0", null);
		}

		private static string Get(Dictionary<string, string> data, string name)
		{
			string v;
			return data.TryGetValue(name, out v) ? v : string.Empty;
		}

		private static string Digits(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in s ?? string.Empty)
				if (char.IsDigit(c))
					sb.Append(c);
			return sb.ToString();
		}

		private static int FindByPhone(string phone)
		{
			string d = Digits(phone);
			if (d.Length == 0)
				return -1;
			return Contacts.FindIndex(c => Digits(c.Phone1) == d || Digits(c.Phone2) == d || Digits(c.Phone3) == d);
		}

		private string Field(string name)
		{
			if (m_cursor < 0 || m_cursor >= Contacts.Count)
				return string.Empty;
			Contact c = Contacts[m_cursor];
			switch ((name ?? string.Empty).ToUpperInvariant())
			{
				case "RECID": return c.RecId ?? string.Empty;
				case "PHONE1": return c.Phone1 ?? string.Empty;
				case "PHONE2": return c.Phone2 ?? string.Empty;
				case "PHONE3": return c.Phone3 ?? string.Empty;
			}
			return string.Empty;
		}

		// <GMAPI><status code="..">value</status></GMAPI>
		private static string Status(string code, string value)
		{
			return "<GMAPI><status code=\"" + code + "\">" + System.Security.SecurityElement.Escape(value ?? string.Empty) + "</status></GMAPI>";
		}
	}
}
