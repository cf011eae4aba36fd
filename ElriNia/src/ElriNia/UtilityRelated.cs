using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.Net.Sockets;
using TorvoTix.UdpEvent;
using System.Windows.Forms;
using System.Management;

namespace ElriNia
{
    // Business Related Classes
    #region Common Business Classes

    /// <summary>
    ///  System Time Setup
    /// </summary>
    [Serializable]
    public class SystemTime
    {
        #region Private Variables

        /// <summary>
        /// Fields map to keys K0-K6 in order. Year holds only the part after 2000, and DayOfWeek
        /// uses 1=Sun..7=Sat, so neither matches DateTime directly. The constructor, ToDateTime and
        /// ToString do the translation.
        /// </summary>
        private int year;
        private int month;
        private int day;
        private int dayOfWeek;
        private int hour;
        private int minute;
        private int second;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        ///   Year
        /// </summary>
        /// <remarks>
        ///   Represent K0. 2-digit year.
        /// </remarks>
        public int Year
        {
            get
            {
                return year;
            }
            set
            {
                year = value;
            }
        }

        /// <summary>
        ///   Month
        /// </summary>
        /// <remarks>
        ///   Represent K1. Range from 1-12
        /// </remarks>
        public int Month
        {
            get
            {
                return month;
            }
            set
            {
                month = value;
            }
        }

        /// <summary>
        ///   Day
        /// </summary>
        /// <remarks>
        ///   Represent K2. Range from 1-31
        /// </remarks>
        public int Day
        {
            get
            {
                return day;
            }
            set
            {
                day = value;
            }
        }

        /// <summary>
        ///   Day of week
        /// </summary>
        /// <remarks>
        ///   Represent K3. Day of Week. 1=Sun, 2=Mon, ..., 7=Sat
        /// </remarks>
        public int DayOfWeek
        {
            get
            {
                return dayOfWeek;
            }
            set
            {
                dayOfWeek = value;
            }
        }

        /// <summary>
        ///   Hour
        /// </summary>
        /// <remarks>
        ///   Represent K4. 24H time, 0-23
        /// </remarks>
        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                hour = value;
            }
        }

        /// <summary>
        ///   Minute
        /// </summary>
        /// <remarks>
        ///   Represent K5. 0-59
        /// </remarks>
        public int Minute
        {
            get
            {
                return minute;
            }
            set
            {
                minute = value;
            }
        }

        /// <summary>
        ///   Second
        /// </summary>
        /// <remarks>
        ///   Represent K6. 0-59
        /// </remarks>
        public int Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
        #endregion // Public Properties

        #region Constructor
        /// <summary>
        ///   Default constructor
        /// </summary>
        public SystemTime()
        {
        }

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="date">The datetime object used to set the variable</param>
        public SystemTime(DateTime date)
        {
            // Stored as an offset from 2000, so 2024 becomes 24. A date before 2000 gives a
            // negative value: 1999 is stored and sent as -1.
            Year = date.Year - 2000;
            Month = date.Month;
            Day = date.Day;
            // System.DayOfWeek counts Sunday as 0, and adding 1 gives 1=Sun..7=Sat. For example,
            // Wednesday is 3 and is stored as 4.
            DayOfWeek = Convert.ToInt32(date.DayOfWeek) + 1;
            Hour = date.Hour;
            Minute = date.Minute;
            Second = date.Second;
        }
        #endregion // Constructor

        #region Public Methods
        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            // Same layout as the other classes: one i element with numbered k children and no XML
            // declaration.
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            // The index is always 0, so only a single record is written, unlike the indexed
            // account, DID and mailbox classes.
            xm.WriteAttributeString("i", "0");
            // K0: Year
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            // Numbers are written without padding. Year 2005 goes out as "5", not "05", and the
            // other fields behave the same way.
            xm.WriteString(Year.ToString());
            xm.WriteEndElement();
            // K1: Month
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            xm.WriteString(Month.ToString());
            xm.WriteEndElement();
            // K2: Day
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            xm.WriteString(Day.ToString());
            xm.WriteEndElement();
            // K3: DayOfWeek
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "3");
            xm.WriteString(DayOfWeek.ToString());
            xm.WriteEndElement();
            // K4: Hour
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "4");
            xm.WriteString(Hour.ToString());
            xm.WriteEndElement();
            // K5: Minute
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "5");
            xm.WriteString(Minute.ToString());
            xm.WriteEndElement();
            // K6: Second
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "6");
            xm.WriteString(Second.ToString());
            xm.WriteEndElement();
            xm.WriteEndElement();

            return sw.ToString();
        }

        /// <summary>
        ///   Convert into DateTime type
        /// </summary>
        /// <returns>A DateTime object</returns>
        public DateTime ToDateTime()
        {
            // Adds back the 2000 offset. DateTime throws ArgumentOutOfRangeException when any
            // field is out of range. That includes an instance made by the default constructor,
            // where Month and Day are 0. DayOfWeek is not used here.
            DateTime MyTime = new DateTime(Year + 2000, Month, Day, Hour, Minute, Second);
            return MyTime;
        }

        /// <summary>
        ///   Convert variables into printable text
        /// </summary>
        /// <returns>a string with all variables</returns>
        public override string ToString()
        {
            // Reverses the +1 from the constructor, so a stored 1 prints as Sunday. The weekday
            // shown comes from the stored field, not from the date, so the two can disagree if
            // they are set separately.
            System.DayOfWeek dw = (System.DayOfWeek)(DayOfWeek - 1);
            // Throws on out-of-range fields just as ToDateTime does. Example output: "Wednesday
            // 2024-05-15T13:45:00".
            DateTime dt = new DateTime(Year + 2000, Month, Day, Hour, Minute, Second);
            return string.Format("{0} {1}", dw, dt.ToString("yyyy-MM-ddTHH:mm:ss"));
        }
        #endregion // Public Methods
    }

    /// <summary>
    ///  Daylight Saving Time
    /// </summary>
    [Serializable]
    public class DSTSettings
    {
        #region Private Variables

        /// <summary>
        /// Each DST switch is given as a month, a week of the month and a weekday rather than a
        /// fixed date. For example, month 3, week 0, day 1 means the last Sunday of March. Fields
        /// map to K0-K7.
        /// </summary>
        private bool enabled;
        private string switchingTime;
        private int startingMonth;
        private int startingWeek;
        private int startingDay;
        private int endingMonth;
        private int endingWeek;
        private int endingDay;

        #endregion // Private Variables

        #region Public Properties
        /// <summary>
        ///   Enabled
        /// </summary>
        /// <remarks>Represent K0</remarks>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        ///   Time when DST is activated (24H format "05:45" and so on)
        /// </summary>
        /// <remarks>Represent K1</remarks>
        public string SwitchingTime
        {
            get
            {
                return switchingTime;
            }
            set
            {
                switchingTime = value;
            }
        }

        /// <summary>
        ///   Starting month
        /// </summary>
        /// <remarks>Represent K2. Jan=1, ..., Dec=12</remarks>
        public int StartingMonth
        {
            get
            {
                return startingMonth;
            }
            set
            {
                startingMonth = value;
            }
        }

        /// <summary>
        ///   Starting week
        /// </summary>
        /// <remarks>Represent K3. 1st week=1, 2nd week=2, ..., Last week=0</remarks>
        public int StartingWeek
        {
            get
            {
                return startingWeek;
            }
            set
            {
                startingWeek = value;
            }
        }

        /// <summary>
        ///   Starting day
        /// </summary>
        /// <remarks>Represent K4. Sun=1, Mon=2, ..., Sat=7</remarks>
        public int StartingDay
        {
            get
            {
                return startingDay;
            }
            set
            {
                startingDay = value;
            }
        }

        /// <summary>
        ///   Ending month
        /// </summary>
        /// <remarks>Represent K5. Jan=1, ..., Dec=12</remarks>
        public int EndingMonth
        {
            get
            {
                return endingMonth;
            }
            set
            {
                endingMonth = value;
            }
        }

        /// <summary>
        ///   Ending week
        /// </summary>
        /// <remarks>Represent K6. 1st week=1, 2nd week=2, ..., Last week=0</remarks>
        public int EndingWeek
        {
            get
            {
                return endingWeek;
            }
            set
            {
                endingWeek = value;
            }
        }

        /// <summary>
        ///   Ending day
        /// </summary>
        /// <remarks>Represent K7. Sun=1, Mon=2, ..., Sat=7</remarks>
        public int EndingDay
        {
            get
            {
                return endingDay;
            }
            set
            {
                endingDay = value;
            }
        }

        #endregion // Public Properties

        #region Constructor
        /// <summary>
        ///   Constructor
        /// </summary>
        public DSTSettings()
        {
            // Only SwitchingTime is set here. The ints start at 0 and Enabled at false, so
            // ToString throws until both months hold 1-12.
            SwitchingTime = string.Empty;
        }
        #endregion // Constructor

        #region Private Methods
        /// <summary>
        /// Turns the week code into text for ToString.
        /// </summary>
        private string WeekOfMonth(int value)
        {
            // Any value outside 0-5 gives an empty string, so an unexpected week prints as blank
            // instead of failing.
            string text = string.Empty;

            switch (value)
            {
                // 0 means the last week of the month, not the first, matching the encoding on the
                // week properties.
                case 0:
                    text = "Last week of month";
                    break;
                case 1:
                    text = "1st week of month";
                    break;
                case 2:
                    text = "2nd week of month";
                    break;
                case 3:
                    text = "3rd week of month";
                    break;
                case 4:
                    text = "4th week of month";
                    break;
                case 5:
                    text = "5th week of month";
                    break;
            }

            return text;
        }
        #endregion // Private Methods

        #region Public Methods
        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            xm.WriteAttributeString("i", "0");
            // K0: Enabled
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            // Encoded as "1" or "0" rather than the bool's own text.
            if (Enabled)
                xm.WriteString("1");
            else
                xm.WriteString("0");
            xm.WriteEndElement();
            // K1: SwitchingTime
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            // Sent as given. The "05:45" form mentioned on the property is not checked here.
            xm.WriteString(SwitchingTime);
            xm.WriteEndElement();
            // K2: StartingMonth
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            xm.WriteString(StartingMonth.ToString());
            xm.WriteEndElement();
            // K3: StartingWeek
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "3");
            xm.WriteString(StartingWeek.ToString());
            xm.WriteEndElement();
            // K4: StartingDay
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "4");
            xm.WriteString(StartingDay.ToString());
            xm.WriteEndElement();
            // K5: EndingMonth
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "5");
            xm.WriteString(EndingMonth.ToString());
            xm.WriteEndElement();
            // K6: Ending Week
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "6");
            xm.WriteString(EndingWeek.ToString());
            xm.WriteEndElement();
            // K7: Ending Day
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "7");
            xm.WriteString(EndingDay.ToString());
            xm.WriteEndElement();
            xm.WriteEndElement();

            return sw.ToString();
        }

        /// <summary>
        ///   Convert variables into printable text
        /// </summary>
        /// <returns>a string with all variables</returns>
        public override string ToString()
        {
            // The current year only serves to build a date for the month name. StartingMonth must
            // be 1-12 or DateTime throws. "MMMM" follows the current culture, so the month name is
            // localized.
            DateTime dt = new DateTime(DateTime.Now.Year, StartingMonth, 1);
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Enabled:{0}; ", Enabled);
            sb.AppendFormat("SwitchingTime:{0}; ", SwitchingTime);
            sb.AppendFormat("StartingMonth:{0}; ", dt.ToString("MMMM"));
            sb.AppendFormat("StartingWeek:{0}; ", WeekOfMonth(StartingWeek));
            // Undoes the 1=Sun mapping. A value outside 1-7, such as the initial 0, has no enum
            // name and prints as a bare number like -1.
            DayOfWeek dw = (DayOfWeek)(StartingDay - 1);
            sb.AppendFormat("StartingDay:{0}; ", dw);
            // EndingMonth has the same 1-12 requirement as StartingMonth.
            dt = new DateTime(DateTime.Now.Year, EndingMonth, 1);
            sb.AppendFormat("EndingingMonth:{0}; ", dt.ToString("MMMM"));
            sb.AppendFormat("EndingWeek:{0}; ", WeekOfMonth(EndingWeek));
            dw = (DayOfWeek)(EndingDay - 1);
            sb.AppendFormat("EndingDay:{0}; ", dw);
            return sb.ToString();
        }
        #endregion // Public Methods
    }

    /// <summary>
    ///  NTP Setting
    /// </summary>
    [Serializable]
    public class NTPSetup
    {
        #region Private Variables

        /// <summary>
        /// Fields map to K0 (enabled) and K1 (server address).
        /// </summary>
        private bool enabled;

        private string server;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        ///   Enable NTP Setup
        /// </summary>
        /// <remarks>
        ///   Represent K0
        /// </remarks>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        ///   NTP Server IP Address
        /// </summary>
        /// <remarks>
        ///   Represent K1
        /// </remarks>
        public string Server
        {
            get
            {
                return server;
            }
            set
            {
                server = value;
            }
        }

        #endregion // Public Properties

        #region Constructor
        /// <summary>
        ///   Constructor
        /// </summary>
        public NTPSetup()
        {
            // Server starts empty, so ToXml leaves out K1 until an address is set.
            Enabled = false;
            Server = string.Empty;
        }
        #endregion // Constructor

        #region Public Methods
        /// <summary>
        ///   Convert variables into printable text for debug
        /// </summary>
        /// <returns>A string with all variables</returns>
        public override string ToString()
        {
            return string.Format("NTPSetup: Enabled={0}; Server={1}", Enabled, Server);
        }

        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            // The index is always 0, so a single record is written.
            xm.WriteAttributeString("i", "0");
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            // Written as "1" or "0", as in DSTSettings.
            if (this.Enabled)
                xm.WriteString("1");
            else
                xm.WriteString("0");
            xm.WriteEndElement();
            // Unlike the other classes, a null or empty value leaves out the key entirely instead
            // of writing an empty element. The output then holds only K0.
            if( !string.IsNullOrEmpty(Server))
            {
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "1");
                xm.WriteString(Server);
                xm.WriteEndElement();
            }
            xm.WriteEndElement();

            return sw.ToString();
        }
        #endregion // Public Methods
    }
    #endregion // Common Business Classes

    // DID Related Classes
    #region DID Related Classes

    /// <summary>
    ///  New DID Translation
    /// </summary>
    [Serializable]
    public class DidTranslation
    {

        /// <summary>
        /// One incoming-number route. ToXml(false) sends only the number, target and name (K0-K2).
        /// ToXml(true) adds the transfer, call and music options. Key 11 is never written.
        /// </summary>
        private int index;
        private string number;
        private string target;
        private string didName;
        private DidTransferModes transferMode;
        private string transfer1;
        private string transfer2;
        private bool callWaiting;
        private int maxCalls;
        private MoHSource musicSrc;
        private int aciPort;
        private bool fallOverIrg;
        private bool idForMobile;
        #region Public Properties

        /// <summary>
        ///   The index of DID Number
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        /// <summary>
        /// Incoming caller ID
        /// </summary>
        /// <remarks>Represents K0</remarks>
        public string Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        /// <summary>
        /// Where the incoming call will get in
        /// </summary>
        /// <remarks>Represents K1</remarks>
        public string Target
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
            }
        }

        /// <summary>
        /// Name         
        /// </summary>
        /// <remarks>Represents K2</remarks>
        public string DidName
        {
            get
            {
                return didName;
            }
            set
            {
                didName = value;
            }
        }

        /// <summary>
        /// Transfer Mode
        /// </summary>
        /// <remarks>Represents K3</remarks>
        public DidTransferModes TransferMode
        {
            get
            {
                return transferMode;
            }
            set
            {
                transferMode = value;
            }
        }

        /// <summary>
        /// Account number associated with INT1 in case of "Account restricted"
        /// </summary>
        /// <remarks>Represents K4</remarks>
        public string Transfer1
        {
            get
            {
                return transfer1;
            }
            set
            {
                transfer1 = value;
            }
        }

        /// <summary>
        /// Account number associated with INT2 in case of "Account restricted"
        /// </summary>
        /// <remarks>Represents K5</remarks>
        public string Transfer2
        {
            get
            {
                return transfer2;
            }
            set
            {
                transfer2 = value;
            }
        }

        /// <summary>
        /// Call Waiting feature available 
        /// </summary>
        /// <remarks>Represents K6</remarks>
        public bool CallWaiting
        {
            get
            {
                return callWaiting;
            }
            set
            {
                callWaiting = value;
            }
        }

        /// <summary>
        /// Maximum number of simultaneous outside calls allowed
        /// </summary>
        /// <remarks>Represents K7</remarks>
        public int MaxCalls
        {
            get
            {
                return maxCalls;
            }
            set
            {
                maxCalls = value;
            }
        }

        /// <summary>
        /// Music played to caller
        /// </summary>
        /// <remarks>Represents K8</remarks>
        public MoHSource MusicSrc
        {
            get
            {
                return musicSrc;
            }
            set
            {
                musicSrc = value;
            }
        }

        /// <summary>
        /// Port used in Service mode
        /// </summary>
        /// <remarks>Represents K9</remarks>
        public int AciPort
        {
            get
            {
                return aciPort;
            }
            set
            {
                aciPort = value;
            }
        }

        /// <summary>
        /// Fall Over on IRG
        /// </summary>
        /// <remarks>Represents K10</remarks>
        public bool FallOverIRG
        {
            get
            {
                return fallOverIrg;
            }
            set
            {
                fallOverIrg = value;
            }
        }

        /// <summary>
        /// Identification for mobile number
        /// </summary>
        /// <remarks>Represents K12</remarks>
        public bool IDForMobile
        {
            get
            {
                return idForMobile;
            }
            set
            {
                idForMobile = value;
            }
        }

        #endregion // Public Properties

        #region Constructors
        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="idx">DID Number index</param>
        public DidTranslation(int idx)
        {
            // Every string starts empty rather than null, so each string key is written as an
            // empty element until it is set.
            Index = idx;
            Number = string.Empty;
            Target = string.Empty;
            DidName = string.Empty;
            TransferMode = DidTransferModes.None;
            Transfer1 = string.Empty;
            Transfer2 = string.Empty;
            CallWaiting = false;
            MaxCalls = 0;
            MusicSrc = MoHSource.System;
            AciPort = 0;
            // The only flag here that starts as true.
            FallOverIRG = true;
            IDForMobile = false;
        }
        #endregion // Constructors

        #region Public Methods
        /// <summary>
        ///   Convert variables into printable text for debug
        /// </summary>
        /// <returns>A string with all variables</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Index:{0}; ", Index);
            sb.AppendFormat("Number:{0}; ", Number);
            sb.AppendFormat("Target:{0}; ", Target);
            // The name is printed only when set. The transfer and call options never appear in
            // this text.
            if (!string.IsNullOrEmpty(DidName))
                sb.AppendFormat("DIDName:{0}; ", DidName);

            return sb.ToString();
        }

        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <param name="all">Will additional element be written</param>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml(bool all)
        {
            // Builds a fragment like <i i="5"><k k="0">number</k>...</i> with no XML declaration.
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            xm.WriteAttributeString("i", Index.ToString());
            // K0: Number
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            xm.WriteString(Number);
            xm.WriteEndElement();
            // K1: Target
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            xm.WriteString(Target);
            xm.WriteEndElement();
            // K2: DidName
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            xm.WriteString(DidName);
            xm.WriteEndElement();
            // When all is false, the record carries only K0-K2. K3 and above are left out rather
            // than written empty.
            if (all)
            {
                // K3: TransferMode
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "3");
                // Enums are sent as their underlying integers, so renumbering DidTransferModes or
                // MoHSource changes what is sent.
                xm.WriteString(Convert.ToInt32(TransferMode).ToString());
                xm.WriteEndElement();
                // K4: Transfer1
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "4");
                xm.WriteString(Transfer1);
                xm.WriteEndElement();
                // K5: Transfer2
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "5");
                xm.WriteString(Transfer2);
                xm.WriteEndElement();
                // K6: CallWaiting
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "6");
                // Bools here are encoded by UcGeneralSettings.BoolToString, not by the inline
                // "1"/"0" used in DSTSettings and NTPSetup.
                xm.WriteString(UcGeneralSettings.BoolToString(CallWaiting));
                xm.WriteEndElement();
                // K7: MaxCalls
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "7");
                xm.WriteString(MaxCalls.ToString());
                xm.WriteEndElement();
                // K8: MusicSrc
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "8");
                xm.WriteString(Convert.ToInt32(MusicSrc).ToString());
                xm.WriteEndElement();
                // K9: AciPort
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "9");
                xm.WriteString(AciPort.ToString());
                xm.WriteEndElement();
                // K10: FallOverIRG
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "10");
                xm.WriteString(UcGeneralSettings.BoolToString(FallOverIRG));
                xm.WriteEndElement();
                // K12: IDForMobile
                xm.WriteStartElement("k");
                xm.WriteAttributeString("k", "12");
                xm.WriteString(UcGeneralSettings.BoolToString(IDForMobile));
                xm.WriteEndElement();
            }
            xm.WriteEndElement();

            return sw.ToString();
        }
        #endregion // Public Methods
    }

    /// <summary>
    ///  DID Area
    /// </summary>
    [Serializable]
    public class DidAreaSetup
    {
        #region Private Variables

        /// <summary>
        /// Two numeric ranges, each with a start and an end, mapped to K0-K3. Index becomes the i
        /// attribute.
        /// </summary>
        private int index;
        private int firstStart;
        private int firstEnd;
        private int secondStart;
        private int secondEnd;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        ///   The index of DID_AREA
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        /// <summary>
        /// First start
        /// </summary>
        /// <remarks>Represents K0</remarks>
        public int FirstStart
        {
            get
            {
                return firstStart;
            }
            set
            {
                firstStart = value;
            }
        }

        /// <summary>
        /// First end         
        /// </summary>
        /// <remarks>Represents K1</remarks>
        public int FirstEnd
        {
            get
            {
                return firstEnd;
            }
            set
            {
                firstEnd = value;
            }
        }

        /// <summary>
        /// Second start
        /// </summary>
        /// <remarks>Represents K2</remarks>
        public int SecondStart
        {
            get
            {
                return secondStart;
            }
            set
            {
                secondStart = value;
            }
        }

        /// <summary>
        /// Second end
        /// </summary>
        /// <remarks>Represents K3</remarks>
        public int SecondEnd
        {
            get
            {
                return secondEnd;
            }
            set
            {
                secondEnd = value;
            }
        }

        #endregion // Public Properties

        #region Constructors
        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="idx">DID Area index</param>
        public DidAreaSetup(int idx)
        {
            // All bounds start at 0 and are sent exactly as set.
            Index = idx;
            FirstStart = 0;
            FirstEnd = 0;
            SecondStart = 0;
            SecondEnd = 0;
        }
        #endregion // Constructors

        #region Public Methods

        /// <summary>
        ///   Convert variables into printable text for debug
        /// </summary>
        /// <returns>A string with all variables</returns>
        public override string ToString()
        {
            string sTemp = "Index:{0}; First [start: {1}; end: {2}] Second [start: {3}; end: {4}]";
            object[] param = new object[] { Index, FirstStart, FirstEnd, SecondStart, SecondEnd };

            return string.Format(sTemp, param);
        }

        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            xm.WriteAttributeString("i", Index.ToString());
            // K0: FirstStart
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            xm.WriteString(FirstStart.ToString());
            xm.WriteEndElement();
            // K1: FirstEnd
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            xm.WriteString(FirstEnd.ToString());
            xm.WriteEndElement();
            // K2: SecondStart
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            xm.WriteString(SecondStart.ToString());
            xm.WriteEndElement();
            // K3: SecondEnd
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "3");
            xm.WriteString(SecondEnd.ToString());
            xm.WriteEndElement();
            xm.WriteEndElement();

            return sw.ToString();
        }
        #endregion // Public Methods
    }
    #endregion // DID Related Classes

    // Voice Mail Related Classes
    #region VM Related Classes

    /// <summary>
    ///  Voice Mail Box Settings
    /// </summary>
    [Serializable]
    public class VmBoxSettings
    {
        #region Private Variables

        /// <summary>
        /// Mailbox options. Key numbers are sparse: K0-K4, then K19-K21 for email, then K26. This
        /// class never writes the keys in between.
        /// </summary>
        private int index;
        private MailboxType boxType;
        private string extension;
        private int msgCount;
        private MsgPlaybackOrder playbackOrder;
        private AutoSaveMode saveMode;
        private bool emailNotify;
        private string emailAddress;
        private bool emailAttachment;
        private EmailMsgOption emailMsgSaveDelete;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        ///   Index
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        /// <summary>
        ///   Mailbox type
        /// </summary>
        /// <remarks>
        ///   Represent K0.
        /// </remarks>
        public MailboxType BoxType
        {
            get
            {
                return boxType;
            }
            set
            {
                boxType = value;
            }
        }

        /// <summary>
        ///  Associated DN last Digit
        /// </summary>
        /// <remarks>
        ///   Represent K1.
        /// </remarks>
        public string Extension
        {
            get
            {
                return extension;
            }
            set
            {
                extension = value;
            }
        }

        /// <summary>
        ///  Maximum number of incoming messages
        /// </summary>
        /// <remarks>
        ///   Represent K2.
        /// </remarks>
        public int MsgCount
        {
            get
            {
                return msgCount;
            }
            set
            {
                msgCount = value;
            }
        }

        /// <summary>
        ///  Playback order of messages 
        /// </summary>
        /// <remarks>
        ///   Represent K3. 
        /// </remarks>
        public MsgPlaybackOrder PlaybackOrder
        {
            get
            {
                return playbackOrder;
            }
            set
            {
                playbackOrder = value;
            }
        }

        /// <summary>
        ///  Auto save play message when terminated
        /// </summary>
        /// <remarks>
        ///   Represent K4. 
        /// </remarks>
        public AutoSaveMode SaveMode
        {
            get
            {
                return saveMode;
            }
            set
            {
                saveMode = value;
            }
        }

        /// <summary>
        ///  Sends an email to the inbox owner when new msg has arrived
        /// </summary>
        /// <remarks>
        ///   Represent K19. 
        /// </remarks>
        public bool EmailNotify
        {
            get
            {
                return emailNotify;
            }
            set
            {
                emailNotify = value;
            }
        }

        /// <summary>
        ///  The user's email address
        /// </summary>
        /// <remarks>
        ///   Represent K20. 
        /// </remarks>
        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }
            set
            {
                emailAddress = value;
            }
        }

        /// <summary>
        /// Attach the message to the notification email
        /// </summary>
        /// <remarks>
        ///   Represent K21. 
        /// </remarks>
        public bool EmailAttachment
        {
            get
            {
                return emailAttachment;
            }
            set
            {
                emailAttachment = value;
            }
        }

        /// <summary>
        ///  Option for setting email message when it is saved or deleted. 
        /// </summary>
        /// <remarks>
        ///   Represent K26. 
        /// </remarks>
        public EmailMsgOption EmailMsgSaveDelete
        {
            get
            {
                return emailMsgSaveDelete;
            }
            set
            {
                emailMsgSaveDelete = value;
            }
        }

        #endregion // Public Properties

        #region Constructor
        /// <summary>
        ///   Custom constructor
        /// </summary>
        /// <param name="idx">Mailbox index</param>
        public VmBoxSettings(int idx)
        {
            // MsgCount stays 0, and EmailNotify and EmailAttachment stay false. PlaybackOrder and
            // EmailMsgSaveDelete keep their zero enum value. Extension and EmailAddress start
            // empty rather than null.
            Index = idx;
            SaveMode = AutoSaveMode.Save;
            Extension = string.Empty;
            EmailAddress = string.Empty;
            BoxType = MailboxType.Personal;
        }
        #endregion // Constructor

        #region Public Methods
        /// <summary>
        ///   Convert variables into printable text for debug
        /// </summary>
        /// <returns>A string with all variables</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}: Type:{1}; Ext:{2}; ", Index, BoxType, Extension);
            sb.AppendFormat("MsgCnt:{0}; PlaybackOrder:{1}; SaveMode:{2}; ", MsgCount, PlaybackOrder, SaveMode);
            // Email details are printed only when notification is on. ToXml writes K20, K21 and
            // K26 regardless.
            if (EmailNotify)
            {
                sb.AppendFormat("Email: [Address:{0}; Attachment:{1}; SaveDelete:{2}]", EmailAddress, EmailAttachment, EmailMsgSaveDelete);
            }
            else
            {
                sb.Append("EmailNotify: false");
            }

            return sb.ToString();
        }

        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            xm.WriteAttributeString("i", Index.ToString());
            // K0: BoxType
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            // Enum values are sent as their underlying integers, so renumbering MailboxType,
            // MsgPlaybackOrder, AutoSaveMode or EmailMsgOption changes what is sent.
            xm.WriteString(Convert.ToInt32(BoxType).ToString());
            xm.WriteEndElement();
            // K1: Extension
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            xm.WriteString(Extension);
            xm.WriteEndElement();
            // K2: MsgCount
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            xm.WriteString(MsgCount.ToString());
            xm.WriteEndElement();
            // K3: PlaybackOrder
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "3");
            xm.WriteString(Convert.ToInt32(PlaybackOrder).ToString());
            xm.WriteEndElement();
            // K4: SaveMode
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "4");
            xm.WriteString(Convert.ToInt32(SaveMode).ToString());
            xm.WriteEndElement();
            // K19: EmailNotify
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "19");
            // Encoded by UcGeneralSettings.BoolToString, as in DidTranslation.
            xm.WriteString(UcGeneralSettings.BoolToString(EmailNotify));
            xm.WriteEndElement();
            // K20: EmailAddress
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "20");
            xm.WriteString(EmailAddress);
            xm.WriteEndElement();
            // K21: EmailAttachment
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "21");
            xm.WriteString(UcGeneralSettings.BoolToString(EmailAttachment));
            xm.WriteEndElement();
            // K26: SaveDelete Message
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "26");
            xm.WriteString(Convert.ToInt32(EmailMsgSaveDelete).ToString());
            xm.WriteEndElement();
            xm.WriteEndElement();

            return sw.ToString();
        }
        #endregion // Public Methods
    }
    #endregion // VM Related Classes
}
