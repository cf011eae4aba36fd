/*
 * Carries one telephony message to .NET and COM event handlers. AssistantPlugin creates one
 * instance per received message and calls Parse, which walks the XML and copies the text of
 * recognised child elements into fields. The read-only properties expose those fields, Xml returns
 * the raw message, and ToString gives a labelled summary. A field keeps its constructor default
 * when its tag is absent, empty or NULL.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
namespace CrmPlugin
{
    /// <summary>
    /// COM reaches this class only through _CallEventArgs; the three constants below repeat the
    /// GUIDs in these attributes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3D32839-D806-488B-839A-920AE23B8E9F")]
    [ComClass( "C3D32839-D806-488B-839A-920AE23B8E9F",  "45368C49-3DF6-4A84-BF73-5492D75E6E36",  "4C18C44C-9F25-4E89-A519-913E03824A0C")]
    public class CallEventArgs : CallEventArgs._CallEventArgs
    {
        public const string ClassId = "C3D32839-D806-488B-839A-920AE23B8E9F";
        public const string InterfaceId = "45368C49-3DF6-4A84-BF73-5492D75E6E36";
        public const string EventsId = "4C18C44C-9F25-4E89-A519-913E03824A0C";
        [Guid("45368C49-3DF6-4A84-BF73-5492D75E6E36")]
        [ComVisible(true)]
        public interface _CallEventArgs
        {
            [DispId(1)]
            string CalledID { get; }
            [DispId(2)]
            string TrunkNumber { get; }
            [DispId(3)]
            string CallerID { get; }
            [DispId(4)]
            string CallerName { get; }
            [DispId(5)]
            string Status { get; }
            [DispId(6)]
            CallStates State { get; }
            [DispId(7)]
            string ChangeTime { get; }
            [DispId(8)]
            string CallHandle { get; }
            [DispId(9)]
            bool IsOutbound { get; }
            [DispId(10)]
            string Xml { get; }
            /// <summary>
            /// Putting ToString in the dispatch interface gives late-bound COM clients the summary
            /// text.
            /// </summary>
            [DispId(11)]
            string ToString();
        }
        internal string m_calledID;
        internal string m_trunk;
        internal string m_clid;
        internal string m_name;
        internal string m_status;
        internal CallStates m_state;
        internal string m_time;
        internal string m_handle;
        internal bool m_outbound;
        internal string m_raw;
        /// <summary>
        /// Strings start empty rather than null, so COM callers read "". m_time starts as the
        /// construction time in current-culture text and changes only if a ChangeTime element has
        /// text.
        /// </summary>
        public CallEventArgs() : base()
        {
            m_state = CallStates.Unknown;
            m_calledID = "";
            m_trunk = "";
            m_clid = "";
            m_name = "";
            m_status = "";
            m_time = (DateTime.Now).ToString();
            m_handle = "";
            m_outbound = false;
            m_raw = "";
        }
        /// <summary>
        /// Stores the message in m_raw first, so Xml returns it even when parsing fails. The last
        /// element name is kept in tag and applied to the next text or CDATA node. Any other node
        /// kind, such as an end tag or whitespace between elements, clears tag, so text is matched
        /// only to its direct parent element. A parsing error stops the walk, keeps the fields
        /// already set and is written to the console.
        /// </summary>
        internal void Parse(string msg)
        {
            string text;
            bool more;
            var xml = new XmlTextReader(new StringReader(msg));
            // With no resolver, the reader fetches no external resources that the message refers
            // to.
            xml.XmlResolver = null;
            String tag = "";
            more = true;
            m_raw = msg;
            try
            {
                // This first read consumes the first node, normally the root element, so the
                // root's name is never used as a tag.
                more = xml.Read();
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        tag = xml.Name;
                    }
                    else if (xml.NodeType == XmlNodeType.Text | xml.NodeType == XmlNodeType.CDATA)
                    {
                        text = "";
                        try
                        {
                            // Depth above 0 means the text lies inside an element. ReadString
                            // returns that text and leaves the reader on the closing tag, which
                            // the loop's next Read steps past; text at the top level is skipped
                            // instead.
                            if (xml.Depth > 0)
                            {
                                text = xml.ReadString();
                            }
                            else
                            {
                                more = xml.Read();
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            text = "";
                            ProjectData.ClearProjectError();
                        }
                        // Empty text, and NULL in any letter case, leave the field unchanged; for
                        // <CallerName>null</CallerName>, m_name stays "".
                        if (Strings.Len(text) > 0)
                        {
                            if (string.Compare(text, "NULL", true) != 0)
                            {
                                string switchExpr;
                                switchExpr = tag;
                                // The case labels are literals equal to the tag constants in
                                // AssistantPlugin, and any tag not listed is ignored.
                                switch (switchExpr)
                                {
                                    case "extension_number":
                                        {
                                            m_calledID = text;
                                            break;
                                        }

                                    case "TrunkNumber":
                                        {
                                            m_trunk = text;
                                            break;
                                        }

                                    // CallerID marks the call inbound and DIALOUT marks it
                                    // outbound, and both write m_clid, so when both appear the
                                    // later one decides CallerID and IsOutbound.
                                    case "CallerID":
                                        {
                                            m_clid = text;
                                            m_outbound = false;
                                            break;
                                        }

                                    case "CallerName":
                                        {
                                            m_name = text;
                                            break;
                                        }

                                    // CallStatus and Status fill the same field, so the later one
                                    // in the message wins.
                                    case "CallStatus":
                                    case "Status":
                                        {
                                            m_status = text;
                                            break;
                                        }

                                    case "ChangeTime":
                                        {
                                            m_time = text;
                                            break;
                                        }

                                    // Misc text is what CallHandle returns.
                                    case "Misc":
                                        {
                                            m_handle = text;
                                            break;
                                        }

                                    case "DIALOUT":
                                        {
                                            m_clid = text;
                                            m_outbound = true;
                                            break;
                                        }
                                }
                            }
                        }
                    }
                    else
                    {
                        tag = "";
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Console.WriteLine("Parse Event Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            if (xml is object)
            {
                xml.Close();
            }
        }
        public string CalledID
        {
            get
            {
                return m_calledID;
            }
        }
        public string TrunkNumber
        {
            get
            {
                return m_trunk;
            }
        }
        public string CallerID
        {
            get
            {
                return m_clid;
            }
        }
        public string CallerName
        {
            get
            {
                return m_name;
            }
        }
        public string Status
        {
            get
            {
                return m_status;
            }
        }
        public CallStates State
        {
            get
            {
                return m_state;
            }
        }
        public string ChangeTime
        {
            get
            {
                return m_time;
            }
        }
        public string CallHandle
        {
            get
            {
                return m_handle;
            }
        }
        public bool IsOutbound
        {
            get
            {
                return m_outbound;
            }
        }
        public string Xml
        {
            get
            {
                return m_raw;
            }
        }
        /// <summary>
        /// Emits one "Label: value\r\n" line for each non-empty field, in the order handle, called
        /// ID, trunk, caller ID, name, status; time and direction are left out. With only m_clid
        /// "100" and m_status "ANSWERED" set, the result is "Caller ID: 100\r\nStatus:
        /// ANSWERED\r\n", and with nothing set it is "".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sbText;
            sbText = new System.Text.StringBuilder();
            if (Strings.Len(m_handle) > 0)
            {
                sbText.Append("Handle: ");
                sbText.Append(m_handle);
                sbText.Append("\r\n");
            }
            if (Strings.Len(m_calledID) > 0)
            {
                sbText.Append("CalledID: ");
                sbText.Append(m_calledID);
                sbText.Append("\r\n");
            }
            if (Strings.Len(m_trunk) > 0)
            {
                sbText.Append("Trunk: ");
                sbText.Append(m_trunk);
                sbText.Append("\r\n");
            }
            if (Strings.Len(m_clid) > 0)
            {
                sbText.Append("Caller ID: ");
                sbText.Append(m_clid);
                sbText.Append("\r\n");
            }
            if (Strings.Len(m_name) > 0)
            {
                sbText.Append("Caller Name: ");
                sbText.Append(m_name);
                sbText.Append("\r\n");
            }
            if (Strings.Len(m_status) > 0)
            {
                sbText.Append("Status: ");
                sbText.Append(m_status);
                sbText.Append("\r\n");
            }
            return sbText.ToString();
        }
    }
}
