/*
 * Holds one call-log record (direction flags, time, user, remote number and name, duration in
 * seconds, line, notes, audio file and a unique id) and renders it as one comma-separated line.
 * Fields returns the column names as a static array that is built fresh on each read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	[Serializable]
	public class LogEntry
	{
		#region Data memebrs
		internal DirectionFlags m_dir;
		internal DateTime m_date;
		internal string m_user;
		internal string m_name;
		internal string m_number;
		internal int m_duration;
		internal string m_line;
		internal string m_notes;
		internal string m_audioFile;
		internal object m_id;

		#endregion

		#region Properties
		/// <summary>
		/// Tests and sets only the Outbound bit of m_dir; clearing it keeps just the Video bit and
		/// drops every other flag that was set before.
		/// </summary>
		virtual public bool Outbound
		{
			get
			{
				return ((m_dir & DirectionFlags.Outbound) != 0) ;
			}
			set
			{
				if (value)
				{
					m_dir |= DirectionFlags.Outbound;
				}
				else
				{
					m_dir &= DirectionFlags.Video;
				}
			}
		}
		virtual public DateTime Date
		{
			get { return m_date; }
			set { m_date = value; }
		}
		/// <summary>
		/// User, Name, Number and Line read null back as an empty string, while Notes and AudioFile
		/// return null as stored.
		/// </summary>
		virtual public string User
		{
			get
			{
				return ((m_user!=null)?m_user:string.Empty) ; 
			}
			set { m_user = value; }
		}
		virtual public string Name
		{
			get 
			{
                return ((m_name != null) ? m_name : string.Empty);
			}
			set { m_name = value; }
		}
		virtual public string Number
		{
			get 
			{
                return ((m_number != null) ? m_number : string.Empty);
			}
			set { m_number = value; }
		}
		virtual public int Duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}
		virtual public string Line
		{
			get 
			{
                return ((m_line != null) ? m_line : string.Empty);
			}
			set { m_line = value; }
		}
		virtual public string Notes
		{
			get { return m_notes; }
			set { m_notes = value; }
		}
		virtual public string AudioFile
		{
			get { return m_audioFile; }
			set { m_audioFile = value; }
		}
		virtual public object UniqueID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		#endregion

		public DirectionFlags Direction
		{
			get
			{
				return (m_dir);
			}
			set
			{
				m_dir = value;
			}
		}

		#region Class properties
		public static string[] Fields
		{
			get
			{
				List<string> fields = new List<string>();
				fields.Add("Direction");
				fields.Add("Date");
				fields.Add("User");
				fields.Add("Number");
				fields.Add("Name");
				fields.Add("Duration");
				fields.Add("Line");
				fields.Add("AudioFile");
				fields.Add("Note");
				fields.Add("Video");
				return (fields.ToArray());
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// A new entry is inbound and stamped with the local time of construction. Its user is
		/// empty, while name, number, line, notes and audio file start as null.
		/// </summary>
		public LogEntry()
		{
			m_dir = DirectionFlags.Inbound;
			m_user = string.Empty;
			m_date = DateTime.Now;
			m_name = null;
			m_number = null;
			m_duration = 0;
			m_line = null;
			m_notes = null;
			m_audioFile = null;
			// Create a unique GUID so that even two entries
			// made at exactly the same second can be told apart.
			m_id = System.Guid.NewGuid().ToString();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Fields are always separated by ", " even when a field is empty, so every entry has the
		/// same number of separators.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(m_date.ToString());
			sb.Append(", ");
			sb.Append(m_dir.ToString());
			sb.Append(", ");
			sb.Append(m_user);
			sb.Append(", ");
			if (!string.IsNullOrEmpty(m_number))
			{
				sb.Append(m_number);
			}
			sb.Append(", ");
			if (!string.IsNullOrEmpty(m_name))
			{
				sb.Append(m_name);
			}
			sb.Append(", ");
			// The duration shows as h:m:s with a leading zero hour dropped: 75 s gives "00:01:15",
			// which is trimmed to "01:15", while 3725 s stays "01:02:05".
			TimeSpan ts = TimeSpan.FromSeconds(m_duration);
			string dur = ts.ToString();
			if ((dur.Length > 5) && dur.StartsWith("00:"))
			{
				dur = dur.Substring(3);
			}
			sb.Append(dur);
			sb.Append(", ");
			if (!string.IsNullOrEmpty(m_audioFile))
			{
				sb.Append(m_audioFile);
			}
			sb.Append(", ");
			if (!string.IsNullOrEmpty(m_notes))
			{
				sb.Append(m_notes);
			}
			return (sb.ToString());
		}
		#endregion
	}
}
