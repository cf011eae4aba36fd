/*
 * Holds a UC server's general settings (connection details, tracing and size flags, and an
 * automatic-restart schedule) and renders them as display text or as XML. ToXml nests thirteen "k"
 * elements inside a "j" element inside an "i" element, and gives each wrapper the attribute value
 * 0. It numbers the k elements 0 to 12 in the order the properties are written. Booleans go out as
 * "1"/"0" through BoolToString, enums as their underlying integers, and the restart time as a
 * culture-formatted short time. The restart fields are stored independently, and nothing here
 * checks that they agree with RestartFrequency.
 */
using System;
using System.IO;

namespace ElriNia
{
    /// <summary>
    /// Information about the UC Gk Server general settings
    /// </summary>
    [Serializable]
    public class UcGeneralSettings
    {

        private bool IsAvailableValue;
        private string ServerIPValue;
        private string ServerNameValue;
        private int ServerPortValue;
        private bool EnableTraceValue;
        private bool UseServerNameValue;
        private bool LargeSystemValue;
        private bool AutoRestartValue;
        private Frequency RestartFrequencyValue;
        private DayOfWeek RestartDayOfWeekValue;
        private int RestartWeekValue;
        /// <summary>
        /// MonthlyDay is a DayOfWeek rather than a day number, so in XML it becomes 0 for Sunday
        /// through 6 for Saturday.
        /// </summary>
        private DayOfWeek MonthlyDayValue;
        /// <summary>
        /// Only the time of day of this value reaches ToString and ToXml; its date part is never
        /// output.
        /// </summary>
        private DateTime RestartTimeValue;

        public bool IsAvailable
        {
            get { return IsAvailableValue; }
            set { IsAvailableValue = value; }
        }

        public string ServerIP
        {
            get { return ServerIPValue; }
            set { ServerIPValue = value; }
        }

        public string ServerName
        {
            get { return ServerNameValue; }
            set { ServerNameValue = value; }
        }

        public int ServerPort
        {
            get { return ServerPortValue; }
            set { ServerPortValue = value; }
        }

        public bool EnableTrace
        {
            get { return EnableTraceValue; }
            set { EnableTraceValue = value; }
        }

        public bool UseServerName
        {
            get { return UseServerNameValue; }
            set { UseServerNameValue = value; }
        }

        public bool LargeSystem
        {
            get { return LargeSystemValue; }
            set { LargeSystemValue = value; }
        }

        public bool AutoRestart
        {
            get { return AutoRestartValue; }
            set { AutoRestartValue = value; }
        }

        public Frequency RestartFrequency
        {
            get { return RestartFrequencyValue; }
            set { RestartFrequencyValue = value; }
        }

        public DayOfWeek RestartDayOfWeek
        {
            get { return RestartDayOfWeekValue; }
            set { RestartDayOfWeekValue = value; }
        }

        public int RestartWeek
        {
            get { return RestartWeekValue; }
            set { RestartWeekValue = value; }
        }

        public DayOfWeek MonthlyDay
        {
            get { return MonthlyDayValue; }
            set { MonthlyDayValue = value; }
        }

        public DateTime RestartTime
        {
            get { return RestartTimeValue; }
            set { RestartTimeValue = value; }
        }


        /// <summary>
        /// The defaults leave the server unavailable and auto-restart off, with a weekly schedule
        /// on Sunday and week 0.
        /// </summary>
        public UcGeneralSettings()
        {
            IsAvailable = false;
            ServerIP = String.Empty;
            ServerName = String.Empty;
            ServerPort = 0;
            EnableTrace = false;
            UseServerName = false;
            LargeSystem = false;
            AutoRestart = false;
            RestartFrequency = Frequency.Weekly;
            RestartDayOfWeek = DayOfWeek.Sunday;
            RestartWeek = 0;
            MonthlyDay = DayOfWeek.Sunday;
            // DateTime.Now.Date is today at midnight, so until a time is assigned both outputs
            // report midnight, for example "12:00 AM" under an en-US culture.
            RestartTime = DateTime.Now.Date;
        }

        public override string ToString()
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            output.AppendLine("UC Server Settings");

            output.AppendFormat("IsAvailable = {0}\r\n", IsAvailable);

            output.AppendFormat("ServerIP = {0}\r\n", ServerIP);
            output.AppendFormat("ServerName = {0}\r\n", ServerName);
            output.AppendFormat("ServerPort = {0}\r\n", ServerPort);
            output.AppendFormat("EnableTrace = {0}\r\n", EnableTrace);
            output.AppendFormat("UseServerName = {0}\r\n", UseServerName);
            output.AppendFormat("LargeSystem = {0}\r\n", LargeSystem);
            output.AppendFormat("AutoRestart = {0}\r\n", AutoRestart);
            output.AppendFormat("RestartFrequency = {0}\r\n", RestartFrequency);
            output.AppendFormat("RestartDayOfWeek = {0}\r\n", RestartDayOfWeek);
            output.AppendFormat("RestartWeek = {0}\r\n", RestartWeek);
            output.AppendFormat("MonthlyDay = {0}\r\n", MonthlyDay);
            // ToShortTimeString follows the current culture, so 14:30 prints as "2:30 PM" under
            // en-US but "14:30" under de-DE.
            output.AppendFormat("RestartTime = {0}\r\n", RestartTime.ToShortTimeString());
            return output.ToString();
        }

        /// <summary>
        /// Maps true to "1" and false to "0". Because it is internal static, other classes in the
        /// assembly can write flags in the same form.
        /// </summary>
        internal static string BoolToString(bool test)
        {
            string returnValue = "0";
            if (test) returnValue = "1";
            return returnValue;
        }

        public string ToXml()
        {
            string xmlString = string.Empty;
            StringWriter writer = new StringWriter();
            System.Xml.XmlTextWriter nwriter = new System.Xml.XmlTextWriter(writer);

            // These two wrappers are opened before any k value, and the two WriteEndElement calls
            // at the end close them in reverse order.
            nwriter.WriteStartElement("i");
            nwriter.WriteAttributeString("i", "0");
            nwriter.WriteStartElement("j");
            nwriter.WriteAttributeString("j", "0");

            //IsAvailable
            nwriter.WriteStartElement("k");
            // Each k attribute is a fixed position number, so inserting a new property means
            // renumbering every later element, and that changes the output.
            nwriter.WriteAttributeString("k", "0");
            nwriter.WriteString(BoolToString(IsAvailable));
            nwriter.WriteEndElement();

            //ServerIP
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "1");
            nwriter.WriteString(ServerIP);
            nwriter.WriteEndElement();

            //ServerName
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "2");
            nwriter.WriteString(ServerName);
            nwriter.WriteEndElement();

            //ServerPort
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "3");
            nwriter.WriteString(ServerPort.ToString());
            nwriter.WriteEndElement();

            //EnableTrace
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "4");
            nwriter.WriteString(BoolToString(EnableTrace));
            nwriter.WriteEndElement();

            //UseServerName
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "5");
            nwriter.WriteString(BoolToString(UseServerName));
            nwriter.WriteEndElement();

            //LargeSystem
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "6");
            nwriter.WriteString(BoolToString(LargeSystem));
            nwriter.WriteEndElement();

            //AutoRestart
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "7");
            nwriter.WriteString(BoolToString(AutoRestart));
            nwriter.WriteEndElement();

            //RestartFrequency
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "8");
            // Casting writes the enum's numeric value, not its name, so renumbering Frequency's
            // members changes the XML even if the names stay the same.
            nwriter.WriteString(((int)RestartFrequency).ToString());
            nwriter.WriteEndElement();

            //RestartDayOfWeek
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "9");
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the default Sunday is written as
            // "0".
            nwriter.WriteString(((int)RestartDayOfWeek).ToString());
            nwriter.WriteEndElement();

            //RestartWeek
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "10");
            // RestartWeek is written as given with no range check, so any int, including a
            // negative one, passes through unchanged.
            nwriter.WriteString(RestartWeek.ToString());
            nwriter.WriteEndElement();

            //MonthlyDay
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "11");
            nwriter.WriteString(((int)MonthlyDay).ToString());
            nwriter.WriteEndElement();

            //RestartTime
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "12");
            // As in ToString, the short time string depends on the current culture, so the same
            // RestartTime can serialize to different text on machines with different culture
            // settings.
            nwriter.WriteString(RestartTime.ToShortTimeString());
            nwriter.WriteEndElement();

            //Closing
            nwriter.WriteEndElement();
            nwriter.WriteEndElement();

            // Flush moves any buffered output into the StringWriter; reading it before this could
            // yield truncated XML.
            nwriter.Flush();
            xmlString = writer.ToString();
            return xmlString;
        }

    }


}
