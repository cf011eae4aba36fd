/*
 * Holds the display timing and optional automatic-print settings for a message and writes them as
 * attributes of a single MsgSchedule element. Print settings are written only when PrintInterval
 * is not None. Deserialize reads them only when a PrintInterval attribute is present, so the two
 * methods must keep that gate in step. Deserialize reads attributes from the reader's current
 * element and never moves the reader, leaving that to the caller.
 */
using System;
using System.Xml;

namespace Vision.Data {
	#region Message Scheduling Settings

	/// <summary>
	/// Summary description for MsgSchedule.
	/// </summary>
	[Serializable]
	public class MsgSchedule
	{
		#region Private Members

		/// <summary>
		/// Attribute names shared by Serialize and Deserialize; renaming one stops existing XML
		/// from being read into that field.
		/// </summary>
		private const string HOLD_TIME_TAG				= "HoldTime";
		private const string START_TIME_TAG				= "StartTime";
		private const string NEVER_EXPIRES_TAG			= "NeverExpires";
		private const string DURATION_TAG				= "Duration";
		private const string DISPLAY_INTERVAL_TAG		= "DisplayInterval";
		private const string IMMEDIATE_TAG				= "Immediate";
		private const string PRINT_INTERVAL_TAG			= "PrintInterval";
		private const string DAY_OF_MONTH_TAG			= "DayOfMonth";
		private const string DAY_OF_WEEK_TAG			= "DayOfWeek";
		private const string PRINT_TIME_TAG				= "PrintTime";
		private const string NEXT_PRINT_TIME			= "NextPrint";
		private const string LAST_PRINT_TIME			= "LastPrint";
		private const string PRINT_TO_TAG				= "PrintTo";
		private const string SAVE_AS_TYPE_TAG			= "SaveAsType";
		private const string SEND_TO_TAG				= "SendTo";

		#endregion

		#region Protected Members
		
		protected int					holdTime;
		protected DateTime				startTime;
		protected string				period;
		protected int					duration;
		protected bool					neverExpires;
		protected bool					showNow;
		protected AutoPrintInterval		m_printInterval;
		protected int					m_dayOfMonth;
		protected DayOfWeek				m_dayOfWeek;
		protected DateTime				m_printTime;
		protected DateTime				m_nextPrint;
		protected DateTime				m_lastPrint;
		protected PrintDestination		m_printTo;
		protected FileType				m_saveAsType;
		protected string				m_sendTo;

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults are to show immediately, never expire, and not print automatically; the print
		/// time starts at 11:59 today and the last print at DateTime.MinValue.
		/// </summary>
		public MsgSchedule()
		{
			holdTime = 10;
			startTime = DateTime.Now;
			period = "Minutes";
			duration = 30;
			showNow = true;
			neverExpires = true;
			m_printInterval = AutoPrintInterval.None;
			m_dayOfMonth = 31;
			m_dayOfWeek = DayOfWeek.Friday;
			m_printTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 11, 59, 0);
			m_nextPrint = DateTime.Now;
			m_lastPrint = DateTime.MinValue;
			m_printTo = PrintDestination.Printer;
			m_saveAsType = FileType.html;
			m_sendTo = null;
		}

		#endregion

		#region Public Properties
		public int HoldTime
		{
			get{ return holdTime; }
			set{ holdTime = value; }
		}

		public DateTime StartTime
		{
			get{ return startTime; }
			set{ startTime = value; }
		}

		public bool NeverExpires
		{
			get{ return neverExpires; }
			set{ neverExpires = value; }
		}

		public int Duration
		{
			get{ return duration; }
			set{ duration = value; }
		}

		public string DisplayInterval
		{
			get{ return period; }
			set{ period = value; }
		}

		public bool Immediate
		{
			get{ return showNow; }
			set{ showNow = value; }
		}

		public AutoPrintInterval PrintInterval
		{
			get{ return m_printInterval; }
			set{ m_printInterval = value; }
		}

		public int PrintDayOfMonth
		{
			get{ return m_dayOfMonth; }
			set{ m_dayOfMonth = value; }
		}

		public DayOfWeek PrintDayOfWeek
		{
			get { return m_dayOfWeek; }
			set { m_dayOfWeek = value; }
		}

		public DateTime PrintTime
		{
			get { return m_printTime; }
			set { m_printTime = value; }
		}

		public DateTime NextScheduledPrint
		{
			get { return m_nextPrint; }
			set { m_nextPrint = value; }
		}

		public DateTime LastPrintTime
		{
			get { return m_lastPrint; }
			set { m_lastPrint = value; }
		}

		public PrintDestination PrintTo
		{
			get { return m_printTo; }
			set { m_printTo = value; }
		}

		public FileType SaveAsType
		{
			get { return m_saveAsType; }
			set { m_saveAsType = value; }
		}

		public string SendTo
		{
			get { return m_sendTo; }
			set { m_sendTo = value; }
		}

		#endregion

		#region Public Methods
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString(HOLD_TIME_TAG, Convert.ToString(holdTime));

			// When Immediate is set, the stored StartTime is ignored and the time of serialization
			// is written, so a reloaded schedule starts at the moment it was saved.
			if(showNow)
				writer.WriteAttributeString(START_TIME_TAG, Convert.ToString(DateTime.Now));
			else
				writer.WriteAttributeString(START_TIME_TAG, Convert.ToString(startTime));
			
			writer.WriteAttributeString(NEVER_EXPIRES_TAG, Convert.ToString(neverExpires));
			writer.WriteAttributeString(DURATION_TAG, Convert.ToString(duration));
			writer.WriteAttributeString(DISPLAY_INTERVAL_TAG, period);
			writer.WriteAttributeString(IMMEDIATE_TAG, Convert.ToString(showNow));

			// Day of week, destination and file type are written as integers, e.g. Friday becomes
			// "5", while the interval is written by name to match the string comparisons in
			// Deserialize.
			if(m_printInterval != AutoPrintInterval.None)
			{
				writer.WriteAttributeString(PRINT_INTERVAL_TAG, m_printInterval.ToString());
				writer.WriteAttributeString(DAY_OF_MONTH_TAG, m_dayOfMonth.ToString());
				writer.WriteAttributeString(DAY_OF_WEEK_TAG, Convert.ToInt16(m_dayOfWeek).ToString());
				// Only the short time is kept, so the seconds and date are dropped; DateTime.Parse
				// in Deserialize fills in the current date.
				writer.WriteAttributeString(PRINT_TIME_TAG, m_printTime.ToShortTimeString());
				// These full date-times use the current culture's format and are read back by
				// DateTime.Parse under the current culture.
				writer.WriteAttributeString(NEXT_PRINT_TIME, m_nextPrint.ToString());
				writer.WriteAttributeString(LAST_PRINT_TIME, m_lastPrint.ToString());
				writer.WriteAttributeString(PRINT_TO_TAG, Convert.ToInt16(m_printTo).ToString());
				writer.WriteAttributeString(SAVE_AS_TYPE_TAG, Convert.ToInt16(m_saveAsType).ToString());

				// SendTo is omitted when null or empty, so on reading the field keeps its prior
				// value, null for a new instance.
				if(!string.IsNullOrEmpty(m_sendTo))
					writer.WriteAttributeString(SEND_TO_TAG, m_sendTo);
			}

			writer.WriteEndElement();
		}


		public void Deserialize(XmlReader reader)
		{
			// One try covers every attribute: the first value that fails to convert is logged and
			// ends the method, leaving the fields read before it changed and the rest untouched.
			try
			{
				string val = reader.GetAttribute(HOLD_TIME_TAG);
				if(val != null)
					holdTime = Convert.ToInt32(val);

				val = reader.GetAttribute(START_TIME_TAG);
				if(val != null)
					startTime = Convert.ToDateTime(val);

				val = reader.GetAttribute(NEVER_EXPIRES_TAG);
				if(val != null)
					neverExpires = Convert.ToBoolean(val);

				val = reader.GetAttribute(DURATION_TAG);
				if(val != null)
					duration = Convert.ToInt32(val);

				val = reader.GetAttribute(DISPLAY_INTERVAL_TAG);
				if(val != null)
					period = val;

				val = reader.GetAttribute(IMMEDIATE_TAG);
				if(val != null)
					showNow = Convert.ToBoolean(val);

				val = reader.GetAttribute(PRINT_INTERVAL_TAG);
				if(val != null)
				{
					// A name other than Daily, Weekly or Monthly leaves the interval unchanged,
					// but the remaining print attributes are still read.
					if(val.Equals(AutoPrintInterval.Daily.ToString()))
						m_printInterval = AutoPrintInterval.Daily;
					else if(val.Equals(AutoPrintInterval.Weekly.ToString()))
						m_printInterval = AutoPrintInterval.Weekly;
					else if(val.Equals(AutoPrintInterval.Monthly.ToString()))
						m_printInterval = AutoPrintInterval.Monthly;

					val = reader.GetAttribute(DAY_OF_MONTH_TAG);
					if(val != null)
						m_dayOfMonth = Convert.ToInt32(val);

					val = reader.GetAttribute(DAY_OF_WEEK_TAG);
					// Integer casts to enums accept any number without checking that it names a
					// member.
					if(val != null)
						m_dayOfWeek = (DayOfWeek)Convert.ToInt32(val);

					val = reader.GetAttribute(PRINT_TIME_TAG);
					if(val != null)
						m_printTime = DateTime.Parse(val);

					val = reader.GetAttribute(NEXT_PRINT_TIME);
					if(val != null)
						m_nextPrint = DateTime.Parse(val);

					val = reader.GetAttribute(LAST_PRINT_TIME);
					if(val != null)
						m_lastPrint = DateTime.Parse(val);

					val = reader.GetAttribute(PRINT_TO_TAG);
					if(val != null)
						m_printTo = (PrintDestination)Convert.ToInt32(val);

					val = reader.GetAttribute(SAVE_AS_TYPE_TAG);
					if(val != null)
						m_saveAsType = (FileType)Convert.ToInt32(val);

					val = reader.GetAttribute(SEND_TO_TAG);
					if(val != null)
						m_sendTo = val;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("MsgSchedule.Deserialize Exception: " + ex.Message);
			}
		}
		#endregion
	}

	#endregion
}
