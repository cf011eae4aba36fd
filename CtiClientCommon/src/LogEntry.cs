/*
 * Holds one call log record and turns it into a line of comma-separated text. CSVSchema and
 * toCSVString follow the same nine-column order (direction, date, user, number, name, duration,
 * line, audio file, note), so a CSVSchema header lines up with toCSVString rows. User, number and
 * name pass through QuoteCSVField, which quotes a field only when it needs it.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Globalization;

namespace CtiClientCommon
{
	/// <summary>
	/// Container class for a Call Log entry.  This class has a static
	/// serialization schema that is described in the README file.
	/// </summary>
	[Serializable()]
	public class LogEntry
	{
		/// <summary>
		/// Any text field here may be null, but the User, Name, Number and Line getters return
		/// String.Empty in place of null, while Notes and AudioFile return the stored value as is.
		/// </summary>
		internal bool m_outbound;
		internal DateTime m_date;
		internal String m_user;
		internal String m_name;
		internal String m_number;
		internal int m_duration;
		internal String m_line;
		internal String m_notes;
		internal String m_audioFile;

		public virtual bool Outbound
		{
			get { return m_outbound; }
			set { m_outbound = value; }
		}
		
		public virtual DateTime Date
		{
			get { return m_date; }
			set { m_date = value; }
		}
		
		public virtual String User
		{
			get
			{
				if (m_user != null)
					return m_user;
				else
					return String.Empty;
			}
			set { m_user = value; }
		}

		public virtual String Name
		{
			get
			{
				if (m_name != null)
					return m_name;
				else
					return String.Empty;
			}
			set { m_name = value; }
		}

		public virtual String Number
		{
			get
			{
				if (m_number != null)
					return m_number;
				else
					return String.Empty;
			}
			set { m_number = value; }
		}

		public virtual int Duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}
		
		public virtual String Line
		{
			get
			{
				if (m_line != null)
					return m_line;
				else
					return String.Empty;
			}
			set { m_line = value; }
		}
		
		public virtual String Notes
		{
			// Unlike most text properties, this can return null, as the constructor leaves m_notes
			// null.
			get { return m_notes; }
			set { m_notes = value; }
		}
		
		public virtual String AudioFile
		{
			get { return m_audioFile; }
			set { m_audioFile = value; }
		}

		/*
		 * The schema of the CSV strings.  Needed for CSV generation, this returns a
		 * string of the comma separated titles.
		 */
		public static string CSVSchema
		{
			get
			{
				// The titles come from the localized string table, so the header follows the
				// current language; any change to the column order here must be matched in
				// toCSVString.
				StringBuilder builder = new StringBuilder();
				
				builder.Append(global::Constants.Strings.GetString("Direction"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Date"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("User"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Number"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Name"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Duration"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Line"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("AudioFile"));
				builder.Append(',');
				builder.Append(global::Constants.Strings.GetString("Note"));
				
				return builder.ToString();
			}
		}

		/*
		 * Default Constructor.  Allocates default values.
		 */
		public LogEntry()
		{
			m_outbound = false;
			m_user = String.Empty;
			// A new entry is stamped with the local time of its creation until Date is set.
			m_date = DateTime.Now;
			m_name = null;
			m_number = null;
			m_duration = 0;
			m_line = null;
			m_notes = null;
			m_audioFile = null;
		}
		
		/// <summary>
		/// The result uses the current culture's date format and holds no trailing line break.
		/// </summary>
		public virtual string toCSVString(bool includeAudio)
		{
			StringBuilder builder = new StringBuilder(256);

			DateTimeFormatInfo dtFormat = DateTimeFormatInfo.CurrentInfo;

			// Append Direction
			if (m_outbound)
				builder.Append(global::Constants.Strings.GetString("Outbound"));
			else
				builder.Append(global::Constants.Strings.GetString("Inbound"));
			// Each separator is appended even when its field is null or skipped, so every row has
			// eight commas and keeps its columns aligned with CSVSchema.
			builder.Append(',');

			// Append Date
			builder.Append(m_date.ToString(dtFormat));
			builder.Append(',');

			// Append User
			if (m_user != null)
				builder.Append(QuoteCSVField(m_user));
			builder.Append(',');

			// Append Number
			if (m_number != null)
				builder.Append(QuoteCSVField(m_number));
			builder.Append(',');
			
			// Append Name
			if (m_name != null)
				builder.Append(QuoteCSVField(m_name));
			builder.Append(',');
			
			// Append Duration
			builder.Append(TextUtil.convertSecondsToString(m_duration));
			builder.Append(',');
			
			// Append Line
			if (m_line != null)
				builder.Append(m_line);
			builder.Append(',');
			
			// Append Audio File
			if (m_audioFile != null)
			{
				// With includeAudio false, the audio column stays empty although a file is
				// recorded.
				if (includeAudio)
				{
					// Only the file name is written, without its folder, so a stored path such as
					// C:\rec\a.wav becomes a.wav.
					FileInfo audioInfo = new FileInfo(m_audioFile);
					builder.Append(audioInfo.Name);
				}
			}
			builder.Append(',');
			
			// Append User Note
			if (m_notes != null)
			{
				builder.Append('"');
				builder.Append(m_notes);
				builder.Append('"');
			}

			return builder.ToString();
		}

		private static string QuoteCSVField(string field)
		{
			// Fields without a comma, quote or line break are returned unchanged; otherwise inner
			// quotes are doubled and the whole is wrapped, so Smith, J becomes "Smith, J" and say
			// "hi" becomes "say ""hi""".
			if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
				return field;
			return "\"" + field.Replace("\"", "\"\"") + "\"";
		}
	}
}
