using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace ElriNia
{
    /// <summary>
    /// Type for managing agents in user callcenter groups.
    /// </summary>
    [System.Serializable]
    public class UcAgentGroupAssignment
    {
        /// <summary>
        /// The callcenter login index.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The agent login number.
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// Name of the agent.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Distinguishs the agent as local or AIC
        /// </summary>
        public bool IsAic { get; set; }

        /// <summary>
        /// Index by report mode to group assignemnt.
        /// </summary>
        public int[] GroupForMode;

        /// <summary>
        /// Creates a new instance of the agent group assignment object.
        /// </summary>
        public UcAgentGroupAssignment() : this(0, string.Empty) { }
        /// <summary>
        /// Creates a new instance of the agent group assignment object.
        /// </summary>
        /// <param name="idx">The index for the agent</param>
        /// <param name="ext">The agent login ID</param>
        public UcAgentGroupAssignment(int idx, string ext)
        {
            Index = idx;
            Number = ext;
            Name = string.Empty;
            IsAic = false;
            // One slot per report mode, eight in all; every slot starts at 0, which HasAssignment
            // and AssignedGroups treat as unassigned.
            GroupForMode = new int[8];
            Array.Clear(GroupForMode, 0, GroupForMode.Length);
        }

        /// <summary>
        /// Helper method for debugging
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.AppendFormat("Index:{0}; Ext:{1}; Name:{2}; AIC:{3}; ", this.Index, this.Number, this.Name, this.IsAic);
            // Read once into a local because each access to AssignedGroups rebuilds the list.
            List<int> groups = AssignedGroups;
            if (groups.Count > 0)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    // Each group appears once even when several modes point to it, for example
                    // "[3] [5] ".
                    s.AppendFormat("[{0}] ", groups[i]);
                }
            }
            else
            {
                // Shown when no slot holds a positive group number.
                s.Append("Unassigned");
            }
            return s.ToString();
        }

        /// <summary>
        /// Checks for assigned groups.
        /// </summary>
        /// <returns>True when group memberships exist.</returns>
        public bool HasAssignment()
        {
            bool result = false;
            for (int i = 0; i < GroupForMode.Length; i++)
            {
                // Only values above zero count as an assignment, so 0 and negative entries both
                // mean no group for that mode; the first positive slot is enough to return true.
                if (GroupForMode[i] > 0)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks memberships
        /// </summary>
        /// <returns>List of group numbers as List(Of Integer)</returns>
        public List<int> AssignedGroups
        {
            get
            {
                // A fresh list is built on every read, so changing the returned list never changes
                // GroupForMode.
                List<int> result = new List<int>();
                for (int i = 0; i < GroupForMode.Length; i++)
                {
                    if (GroupForMode[i] > 0)
                    {
                        // A group reached from several report modes is listed once, in order of
                        // first appearance; for GroupForMode {3, 0, 3, 5, 0, 0, 0, 0} the result
                        // is [3, 5].
                        if (!result.Contains(GroupForMode[i]))
                        {
                            result.Add(GroupForMode[i]);
                        }
                    }
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Container class for a standard set of ACD options
    /// </summary>
    [System.Serializable]
    public class UcAcdOptions
    {
        /// <summary>
        /// The number used to reach the supervisor
        /// </summary>
        public string SupervisorExt { get; set; }
        /// <summary>
        /// Sets, the length of the digit string an agent must enter to log into their ID
        /// </summary>
        public int LoginCodeLength { get; set; }
        /// <summary>
        /// Sets port number PCMC should watch for log in out actions
        /// </summary>
        public int MisConnectionPort { get; set; }
        /// <summary>
        /// Tells PCMC to display the busy indicator
        /// </summary>
        public bool MisNotifyBusy { get; set; }
        /// <summary>
        /// Setting for the output format.
        /// </summary>
        public int OutputFormat { get; set; }
        /// <summary>
        /// When true, the codec is in restricted mode
        /// </summary>
        public bool IdRestriction { get; set; }

        /// <summary>
        /// Creates a new instance of the standard ACD options class
        /// </summary>
        public UcAcdOptions()
        {
            SupervisorExt = string.Empty;
            LoginCodeLength = 0;
            MisConnectionPort = 0;
            MisNotifyBusy = false;
            OutputFormat = 0;
            IdRestriction = false;
        }

        /// <summary>
        /// Overridden to return basic description.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Supervisor: {0} Code: {1} Port: {2} Busy: {3} Format: {4}; IdRestrict: {5}",
                this.SupervisorExt, this.LoginCodeLength, this.MisConnectionPort, this.MisNotifyBusy,
                this.OutputFormat, this.IdRestriction);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Contains data for a call center hunt group.
    /// </summary>
    [System.Serializable]
    public class AcdPilot
    {
        /// <summary>
        /// The callcenter queue index.
        /// </summary>
        public int Queue { get; set; }
        /// <summary>
        /// The pilot nunber for the queue.
        /// </summary>
        public string Pilot { get; set; }

        /// <summary>
        /// Creates a new instance of an AcdPilot
        /// </summary>
        /// <param name="idx">The index for the queue</param>
        public AcdPilot(int idx)
        {
            // Pilot is not set here and stays null until assigned; string.Format prints a null
            // value as empty.
            this.Queue = idx;
        }

        /// <summary>
        /// Helper override.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The queue is padded to two digits, so 5 prints as "05"; 123 still prints in full.
            return string.Format("Queue: {0} Pilot: {1}", this.Queue.ToString("00"), this.Pilot);
        }
    }
    
    /// <summary>
    /// Holds data related to a call center login
    /// </summary>
    [System.Serializable]
    public class AgentLogin
    {
        /// <summary>
        /// Index for the callcenter login.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The ID of the agent or group to login.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Indicates a group is logged in.
        /// </summary>
        public bool SkillsBased { get; set; }

        /// <summary>
        /// Initializes a new instance of the Login class.
        /// </summary>
        /// <param name="idx">The index of the login</param>
        public AgentLogin(int idx)
        {
            this.Index = idx;
            // A new login has no ID and is not skills based until assigned.
            this.ID = null;
            this.SkillsBased = false;
        }

        /// <summary>
        /// Method to provide the XML statement for this object
        /// </summary>
        /// <returns>The XML used in Configurator</returns>
        public string ToXml()
        {
            string xmlString = string.Empty;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter xml = new XmlTextWriter(sw))
                {
                    // Produces a fragment such as <i i="3"><j j="0"><k k="0">200</k><k
                    // k="1">1</k></j></i> for Index 3, ID "200" and SkillsBased true; no XML
                    // declaration is written because WriteStartDocument is never called.
                    xml.WriteStartElement("i");
                    xml.WriteAttributeString("i", this.Index.ToString());

                    xml.WriteStartElement("j");
                    xml.WriteAttributeString("j", "0");

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "0");
                    // k=0 holds the login ID.
                    xml.WriteString(this.ID);
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "1");
                    // k=1 holds the skills flag, written as 1 or 0 rather than True or False.
                    if (this.SkillsBased) xml.WriteString("1"); else xml.WriteString("0");
                    xml.WriteEndElement();

                    // The first end call closes j and the second closes i; both are needed to
                    // close the two elements opened above.
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    // Flush so everything written reaches the StringWriter before its text is
                    // read.
                    xml.Flush();
                    // Read inside the using blocks, before the writers are disposed.
                    xmlString = sw.ToString();
                }
            }
            return xmlString;
        }

        /// <summary>
        /// Helper override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Index:{0} ID={1}; SkillsBased={2}", this.Index, this.ID, this.SkillsBased);
        }
    }

    /// <summary>
    /// Object for managing conference parameters.
    /// </summary>
    public class UcConferenceGroup
    {
        /// <summary>
        /// The index of the conference group
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The name of the conference group
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Password to access the group. Not always used.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// The maximum number of participants allowed in a conference
        /// </summary>
        public int MaxParticipants { get; set; }
        /// <summary>
        /// The duration in seconds that a conference can last.
        /// </summary>
        public int MaxDuration { get; set; }
        /// <summary>
        /// Intervals to play alert tone.
        /// </summary>
        public int AlertToneTime { get; set; }
        /// <summary>
        /// If true, allows calls into the group without a password.
        /// </summary>
        public bool SkipPassword { get; set; }
        /// <summary>
        /// When true, uses MCU mode allowing multichannel voice
        /// </summary>
        public bool MCUMode { get; set; }
        /// <summary>
        /// When true, all calls are automatically recorded.
        /// </summary>
        public bool AutoRecord { get; set; }
        /// <summary>
        /// The destination mailbox for recorded calls.
        /// </summary>
        public string RecordMailbox { get; set; }
        /// <summary>
        /// The number to dial into the group. Available in newer codecs.
        /// </summary>
        public string PilotNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the configurator conference group
        /// </summary>
        public UcConferenceGroup() : this(0) { }
        /// <summary>
        /// Initializes a new instance of the configurator conference group
        /// </summary>
        public UcConferenceGroup(int idx)
        {
            this.Index = idx;
            this.Name = string.Empty;
            this.Password = string.Empty;
            this.MaxParticipants = 0;
            // 7200 seconds is two hours.
            this.MaxDuration = 7200;
            // The alert tone interval starts at 300; recording, MCU mode and password skipping
            // start off.
            this.AlertToneTime = 300;
            this.SkipPassword = false;
            this.MCUMode = false;
            this.AutoRecord = false;
            this.RecordMailbox = string.Empty;
            this.PilotNumber = string.Empty;
        }

        /// <summary>
        /// Overridden to provide a user-friendly descrtiption.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Index: {0}; Pilot: {1}; Name: {2}; ",this.Index, this.PilotNumber, this.Name);
            sb.AppendFormat("Password: {0}; MaxParties: {1}; MaxTime: {2}; ",this.Password ,this.MaxParticipants, this.MaxDuration);
            sb.AppendFormat("ToneTime: {0}; SkipPW: {1}; MCUMode: {2}; ",this.AlertToneTime, this.SkipPassword, this.MCUMode);
            sb.AppendFormat("AutoRec: {0}; RecBox: {1}",this.AutoRecord, this.RecordMailbox);

            return sb.ToString();
        }

        /// <summary>
        /// Provides an XML representation of the object.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            string xmlString = string.Empty;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter xml = new XmlTextWriter(sw))
                {
                    // Unlike the login and multiring fragments, the fields sit directly under i
                    // with no j element: k=0 name, 1 password, 2 maximum participants, 3 maximum
                    // duration, 4 alert tone time, 5 to 7 the flags, 8 record mailbox.
                    xml.WriteStartElement("i");
                    xml.WriteAttributeString("i", this.Index.ToString());

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "0");
                    xml.WriteString(this.Name);
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "1");
                    xml.WriteString(this.Password);
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "2");
                    xml.WriteString(this.MaxParticipants.ToString());
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "3");
                    xml.WriteString(this.MaxDuration.ToString());
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "4");
                    xml.WriteString(this.AlertToneTime.ToString());
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "5");
                    // Flags are written as 1 or 0 rather than True or False.
                    if (this.SkipPassword) xml.WriteString("1"); else xml.WriteString("0");
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "6");
                    if (this.MCUMode) xml.WriteString("1"); else xml.WriteString("0");
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "7");
                    if (this.AutoRecord) xml.WriteString("1"); else xml.WriteString("0");
                    xml.WriteEndElement();

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "8");
                    xml.WriteString(this.RecordMailbox);
                    xml.WriteEndElement();

                    xml.WriteEndElement();
                    xml.Flush();
                    xmlString = sw.ToString();
                }
            }
            return xmlString;
        }

        /// <summary>
        /// Provides the XML for the pilot number.
        /// </summary>
        /// <returns></returns>
        public string ToXmlPilot()
        {
            // The pilot number is left out of ToXml and written on its own here, for example <i
            // i="2">5000</i> for Index 2 and pilot "5000".
            string xmlString = string.Empty;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter xml = new XmlTextWriter(sw))
                {
                    xml.WriteStartElement("i");
                    xml.WriteAttributeString("i", this.Index.ToString());
                    xml.WriteString(this.PilotNumber);
                    xml.WriteEndElement();
                    xml.Flush();

                    xmlString = sw.ToString();
                }
            }
            return xmlString;
        }
    }

    /// <summary>
    /// Contains object data for the multiring service.
    /// </summary>
    [System.Serializable]
    public class UcMultiRing
    {
        /// <summary>
        /// The index of the multiring service.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The DN that serves as the pilot number to begin multiring.
        /// </summary>
        public string Pilot { get; set; }
        /// <summary>
        /// Array of DNs participating in the multiring service.
        /// </summary>
        public UcRingMember[] Members { get; set; }

        /// <summary>
        /// Initializes an instance of the multiring class.
        /// </summary>
        public UcMultiRing() : this(0) { }
        /// <summary>
        /// Initializes an instance of the multiring class with index.
        /// </summary>
        /// <param name="idx">The index of the multiring service.</param>
        public UcMultiRing(int idx)
        {
            this.Index = idx;
            this.Pilot = string.Empty;
            // Seven member slots, each filled with an empty ring member so no slot is null after
            // construction.
            this.Members = new UcRingMember[7];
            for (int i = 0; i < this.Members.Length; i++)
            {
                this.Members[i] = new UcRingMember();
            }
        }

        /// <summary>
        /// Overridden to provide a readable description of contents.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            bool firstAssigned = true;
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0} Pilot={1} Members=", this.Index, this.Pilot);
            for (int i = 0; i < this.Members.Length; i++)
            {
                // Members with a null or empty DN are left out of the description.
                if (!string.IsNullOrEmpty(this.Members[i].DN))
                {
                    if (!firstAssigned)
                    {
                        sb.Append(", ");
                    }
                    // Cleared after the first printed member so each later one is preceded by a
                    // comma; with DNs only in slots 1 and 4 the result reads "4 Pilot=100
                    // Members=201, 205".
                    firstAssigned = false;
                    sb.Append(this.Members[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Provides an XML representation of the object.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            string xmlString = string.Empty;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlTextWriter xml = new XmlTextWriter(sw))
                {
                    // Produces for example <i i="4"><j j="0"><k k="0">100</k><k k="1">201</k> ...
                    // <k k="7"></k></j></i>, with the pilot first and one k per member slot.
                    xml.WriteStartElement("i");
                    xml.WriteAttributeString("i", this.Index.ToString());

                    xml.WriteStartElement("j");
                    xml.WriteAttributeString("j", "0");

                    xml.WriteStartElement("k");
                    xml.WriteAttributeString("k", "0");
                    xml.WriteString(this.Pilot);
                    xml.WriteEndElement();

                    // Every slot is written, empty ones included, so the fragment always carries
                    // one member field per array entry, seven for an array built by the
                    // constructor.
                    for (int i = 0; i < this.Members.Length; i++)
                    {
                        xml.WriteStartElement("k");
                        // Member numbering starts at 1 because k=0 holds the pilot; Members[0]
                        // becomes k=1 and Members[6] becomes k=7.
                        xml.WriteAttributeString("k", (i+1).ToString());
                        // Members can be replaced through its setter, so a slot may be null; such
                        // a slot is written as an empty field instead of being skipped.
                        if (this.Members[i] == null) 
                            xml.WriteString(string.Empty); 
                        else 
                            xml.WriteString(this.Members[i].DN);
                        xml.WriteEndElement();
                    }

                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.Flush();
                    xmlString = sw.ToString();
                }
            }
            return xmlString;
        }
    }

    /// <summary>
    /// Represents a multiring column
    /// </summary>
    [System.Serializable]
    public class UcRingMember
    {
        /// <summary>
        /// The DN to ring for this entry.
        /// </summary>
        public string DN { get; set; }
        /// <summary>
        /// Flag to indicate this DN may or may not answer from the desktop.
        /// </summary>
        public bool IsMobile { get; set; }
        /// <summary>
        /// Speed dial entry to use for mobile lookup
        /// </summary>
        public UcSpeedDial SpeedDial { get; set; }

        /// <summary>
        /// Initializes a new instance of the ring member class.
        /// </summary>
        public UcRingMember() : this(string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the ring member class.
        /// </summary>
        /// <param name="ext">The extension to ring.</param>
        public UcRingMember(string ext)
        {
            this.DN = ext;
            this.IsMobile = false;
            this.SpeedDial = null;
        }

        /// <summary>
        /// Returns a readable representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string tmp = DN;
            // The speed dial is shown only for a mobile member that has one assigned.
            if (IsMobile && this.SpeedDial != null)
            {
                tmp += string.Format(" SpeedDial:{0} Destination:{1}", this.SpeedDial.Index, this.SpeedDial.Destination);
            }
            return tmp;
        }
    }

    /// <summary>
    /// Class to support the multiring service.
    /// </summary>
    [System.Serializable]
    public class UcSpeedDial
    {
        /// <summary>
        /// The index of the speed dial.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The destination that is being speed dialed.
        /// </summary>
        public string Destination { get; set; }

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        public UcSpeedDial() : this(0, string.Empty) { }

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        /// <param name="idx">The index of the speed dial.</param>
        public UcSpeedDial(int idx) : this(idx, string.Empty) { }

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        /// <param name="idx">The index of the speed dial.</param>
        /// <param name="dest">The destination of the speed dial.</param>
        public UcSpeedDial(int idx, string dest)
        {
            this.Index = idx;
            this.Destination = dest;
        }

        /// <summary>
        /// Overridden to provide a readable representation of data.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0} Destination={1}", this.Index, this.Destination);
        }
    }

    /// <summary>
    /// Class to manage SMTP settings.
    /// </summary>
    [System.Serializable]
    public class UcSmtpSettings
    {
        /// <summary>
        /// When true, SMTP is used by the codec.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// SMTP server host name, IP or URL.
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// SMTP server port, typically 25 or 587.
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// When true, uses SSL.
        /// </summary>
        public bool IsSecure { get; set; }
        /// <summary>
        /// When true, uses SMTP authentication
        /// </summary>
        public bool Authenticate { get; set; }
        /// <summary>
        /// User name to authenicate with the SMTP server
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// Password to authenicate with the SMTP server
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Message source, always appears in the from field.
        /// </summary>
        public string SendFrom { get; set; }
        /// <summary>
        /// Message returns to this field in the mail header.
        /// </summary>
        public string ReplyTo { get; set; }

        /// <summary>
        /// Constructs a new isntance of the SMTP settings class.
        /// </summary>
        public UcSmtpSettings()
        {
            this.IsEnabled = false;
            this.Server = string.Empty;
            // Port starts at 25 with SMTP, encryption and authentication all off.
            this.Port = 25;
            this.IsSecure = false;
            this.Authenticate = false;
            this.Username = string.Empty;
            this.Password = string.Empty;
            this.SendFrom = string.Empty;
            this.ReplyTo = string.Empty;
        }

        /// <summary>
        /// Overridden to provide a user-friendly description of options.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Enabled: {0}; Server: {1}; Port: {2}; ", this.IsEnabled, this.Server, this.Port);
            sb.AppendFormat("Encrypt: {0}; Authenticate: {1}; User: {2}; PW: {3}; ", this.IsSecure, this.Authenticate, this.Username, this.Password);
            sb.AppendFormat("SendFrom: {0}; ReplyTo: {1}", this.SendFrom, this.ReplyTo);
            return sb.ToString();
        }
    }

    /// <summary>
    /// This class contains custom trunk group data.
    /// </summary>
    [System.Serializable]
    public class UcTrunkGroup
    {
        /// <summary>
        /// The index of the trunk group.
        /// </summary>
        public int GroupNum { get; set; }
        /// <summary>
        /// List of integers specifying the trunks included in the trunk group.
        /// </summary>
        public List<int> Trunks { get; set; }

        /// <summary>
        /// Initializes a new instance of the trunk group class.
        /// </summary>
        public UcTrunkGroup()
        {
            this.GroupNum = 0;
            this.Trunks = new List<int>();
        }

        /// <summary>
        /// Overridden to provide readable representation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Group: {0} Trunks: ", this.GroupNum);
            // Trunks are printed in list order, separated by ", ", duplicates included, for
            // example "Group: 2 Trunks: 1, 4, 7".
            for (int i = 0; i < this.Trunks.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(this.Trunks[i]);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class of Service entry holding the feature permissions for one index.
    /// </summary>
    [System.Serializable]
    public class UcCos
    {
        /// <summary>
        /// Index of the Class of Service entry
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// When true, call treatment feature is enabled
        /// </summary>
        public bool CanNight { get; set; }
        /// <summary>
        /// When true, the DN can pickup ringing calls in the pickup group.
        /// </summary>
        public bool CanPickup { get; set; }
        /// <summary>
        /// When true, the DN can barge in to a call by dpressing the barge button.
        /// </summary>
        public bool CanBarge { get; set; }

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        public UcCos() : this(0) { }

        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="idx">The index fo the Class of Service entry</param>
        public UcCos(int idx)
        {
            Index = idx;
            CanNight = false;
            // Pickup is allowed by default, while night treatment and barge start off.
            CanPickup = true;
            CanBarge = false;
        }

        /// <summary>
        /// Overridden to provide meaningful string
        /// </summary>
        /// <returns>A meaningful string</returns>
        public override string ToString()
        {
            return string.Format("CoS {0}: Night: {1}, Pickup: {2}, Barge: {3}",this.Index, this.CanNight, this.CanPickup, this.CanBarge);
        }
    }

    /// <summary>
    /// Custom paging zone data
    /// </summary>
    [Serializable]
    public class UcPageZone
    {
        /// <summary>
        /// Zone number for page
        /// </summary>
        public int Zone { get; set; }
        /// <summary>
        /// User-friendly name and number combination.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// New instance of paging zone.
        /// </summary>
        /// <param name="zone"></param>
        public UcPageZone(int zone)
        {
            this.Zone = zone;
            this.Name = string.Empty;
        }

        /// <summary>
        /// Override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("PageZone {0}: {1}", this.Zone, this.Name);
        }
    }

    /// <summary>
    /// Configuration setting class for STUN and TURN.
    /// </summary>
    [Serializable]
    public class UcStunTurn
    {
        /// <summary>
        /// The record index.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The STUN/TURN server type.
        /// </summary>
        public SvrTypes Type { get; set; }
        /// <summary>
        /// IP address or name of the STUN/TURN server.
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// The well known port of the STUN/TURN server.
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// The user name to authenticate on the STUN/TURN server.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The password to authenticate on the STUN/TURN server.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        /// <param name="idx">The record index.</param>
        public UcStunTurn(int idx)
        {
            this.Index = idx;
            // A new record starts disabled with no server or credentials.
            this.Type = SvrTypes.Disable;
            this.Server = string.Empty;
            this.Port = "0";
            this.Name = string.Empty;
            this.Password = string.Empty;
        }

        /// <summary>
        /// Overriden to provide a readable string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string tmp = "Stun/Turn ";
            tmp += this.Type.ToString();
            // Server and port appear only when a server is set, and credentials only when a user
            // name is set.
            if (!string.IsNullOrEmpty(this.Server))
            {
                tmp += string.Format("Server: {0}; Port {1}; ", this.Server, this.Port);
            }
            if (!string.IsNullOrEmpty(this.Name))
            {
                tmp += string.Format("Authentication Name: {0}; Password: {1}", this.Name, this.Password);
            }
            return tmp;
        }

        /// <summary>
        /// Provides the XML data as a string
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xml = new XmlTextWriter(sw);
            xml.WriteStartElement("i");
            xml.WriteAttributeString("i", this.Index.ToString());

            xml.WriteStartElement("k");
            xml.WriteAttributeString("k", "0");
            // The server type is written as its integer value, while ToString shows its name.
            xml.WriteString(Convert.ToInt32 (this.Type).ToString());
            xml.WriteEndElement();

            xml.WriteStartElement("k");
            xml.WriteAttributeString("k", "1");
            xml.WriteString(this.Server);
            xml.WriteEndElement();

            xml.WriteStartElement("k");
            xml.WriteAttributeString("k", "2");
            // Port is already held as a string and starts as "0".
            xml.WriteString(this.Port.ToString());
            xml.WriteEndElement();

            xml.WriteStartElement("k");
            xml.WriteAttributeString("k", "3");
            xml.WriteString(this.Name);
            xml.WriteEndElement();

            xml.WriteStartElement("k");
            xml.WriteAttributeString("k", "4");
            xml.WriteString(this.Password);
            xml.WriteEndElement();

            xml.WriteEndElement();
            return sw.ToString();

        }
    }
}
