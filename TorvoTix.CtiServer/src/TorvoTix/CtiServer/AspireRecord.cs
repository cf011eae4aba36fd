using System;
using System.Reflection;
using System.Xml;
using ElriNia;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// Filled from the attributes of the element named xml. Each attribute name is matched to a
    /// public field of exactly the same name, case-sensitive, so an attribute repSeq="0x1F" sets
    /// repSeq to 31. Attributes with no matching field are skipped.
    /// </summary>
    public class AspireCallRecord
    {
        // Fields decoded from _root level attributes
        public string EventId;
        public uint RecordTimeStamp;
        public uint repSeq;

        public AspireCallRecord()
        {
            // repSeq stays 0 when the attribute is missing or fails to parse.
            repSeq = 0;
        }

        /// <summary>
        /// The reader must already sit on the element named xml. The loop only steps through
        /// attributes and never moves to another node. On return the reader is back on that
        /// element, so the caller can keep reading from there.
        /// </summary>
        public static AspireCallRecord ParseXml(XmlReader xmlReader)
        {
            AspireCallRecord ret = new AspireCallRecord();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                // Only public fields match, so renaming a field stops it from receiving its
                // attribute. uint and string fields are filled, and fields of any other type are
                // left alone.
                FieldInfo f = typeof(AspireCallRecord).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        // Decimal text is tried first. A value such as 0x40001a15 fails here and
                        // falls to the hex branch.
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            // HexNumber does not accept the 0x prefix, so the prefix is cut off
                            // first: 0x40001a15 becomes 1073748501. The prefix check is
                            // case-sensitive, so 0X is not handled. A value above 0xFFFFFFFF fails
                            // and leaves the field unchanged.
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();

            return ret;
        }
    }

    /// <summary>
    /// Uses the same attribute-to-field matching as AspireCallRecord and adds bool fields. The
    /// parser does not use the two enums.
    /// </summary>
    public class AspireCsrRecord
    {
        public enum RemoteQueryTypes
        {
            accounts,
            scripses
        }
        public enum ResultTypes
        {
            accounts,
            csrInfoScriptWithNoBuilder
        }

        // Fields decoded from _root level attributes
        public string EventId;
        public uint RecordTimeStamp;
        public uint repSeq;

        public string _serverType;
        public bool _isComplete;
        public string _resultType;
        public string _time;
        public string _enterprise;

        public string _subscriber;
        public string _account;
        public string _site;
        public string _user;
        public string _device;
        public string _call;
        public string _call_device;
        public string _call_account;
        public string _call_user;
        public string _call_site;
        public uint timestamp;

        public AspireCsrRecord()
        {
            repSeq = 0;
        }

        public static AspireCsrRecord ParseXml(XmlReader xmlReader)
        {
            AspireCsrRecord ret = new AspireCsrRecord();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                FieldInfo f = typeof(AspireCsrRecord).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(bool))
                    {
                        bool result;
                        // bool.TryParse accepts only true or false, in any letter case. Text such
                        // as 1 or yes leaves the field false.
                        if (bool.TryParse(value, out result))
                            f.SetValue(ret, result);
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();

            return ret;
        }
    }

    /// <summary>
    /// Uses the same parsing rules as AspireCallRecord: decimal, then a 0x hex fallback, then
    /// strings as they are.
    /// </summary>
    public class AspireResourceRecord
    {
        // Fields decoded from _root level attributes
        public string EventId;
        public uint RecordTimeStamp;
        public uint repSeq;

        public string _info;
        public string _domain;
        public string _slot;
        public AspireResourceRecord()
        {
            repSeq = 0;
        }

        public static AspireResourceRecord ParseXml(XmlReader xmlReader)
        {
            AspireResourceRecord ret = new AspireResourceRecord();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                FieldInfo f = typeof(AspireResourceRecord).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();

            return ret;
        }
    }

    /// <summary>
    /// The parsers below run the same attribute walk as AspireCallRecord.ParseXml.
    /// </summary>
    public class AspireResourceContext : RecordContext
    {
        /// <summary>
        /// /root/info element for res event
        /// </summary>
        public string _info;

        /// <summary>
        /// /root/domain element for res event
        /// </summary>
        public string _domain;

        /// <summary>
        /// /root/slot element for res event
        /// </summary>
        public string _slot;

        public static AspireResourceContext ParseXml(XmlReader xmlReader)
        {
            AspireResourceContext ret = new AspireResourceContext();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                // Names are looked up on this class's public fields, including those inherited
                // from RecordContext. The values are set on this instance.
                FieldInfo f = typeof(AspireResourceContext).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();

            return ret;

        }

        /// <summary>
        /// Parses the xml document and gets the call event as well as call_action info from _root level attributes
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public static AspireResourceContext ParseFromXmlDocument(XmlDocument xmlReader)
        {
            AspireResourceContext ret = new AspireResourceContext();
            // Wraps the in-memory document so the attribute walk can run over it as over a stream.
            XmlReader reader = new XmlNodeReader(xmlReader);
            while (!(reader.NodeType == XmlNodeType.Element && reader.Name == "xml"))
                if (!reader.Read()) break;
            while (reader.MoveToNextAttribute())
            {
                // As in ParseXml, the lookup uses this class's fields, including inherited ones.
                FieldInfo f = typeof(AspireResourceContext).GetField(reader.Name);
                if (null != f)
                {
                    string value = reader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            reader.MoveToElement();

            return ret;

        }
    }

    public class AspireCallContext
    {
        /// <summary>
        /// /root/activity element in aspire call context xml blob
        /// </summary>
        public string _activity;

        /// <summary>
        /// /root/call element in aspire call context xml blob
        /// </summary>
        public string _call;

        /// <summary>
        /// /root/call_address element in aspire call context xml blob
        /// </summary>
        public string _call_address;

        /// <summary>
        /// /root/call_device element in aspire call context xml blob
        /// </summary>
        public string _call_device;

        /// <summary>
        /// /root/call_domain element in aspire call context xml blob
        /// </summary>
        public string _call_domain;

        /// <summary>
        /// /root/call_slot element in aspire call context xml blob
        /// </summary>
        public string _call_slot;

        /// <summary>
        /// /root/call_activity element in aspire call context xml blob
        /// </summary>
        public string _call_activity;

        /// <summary>
        /// /root/name element in aspire call context xml blob
        /// </summary>
        public string _name;

        /// <summary>
        /// /root/address element in aspire call context xml blob
        /// </summary>
        public string _address;

        /// <summary>
        /// /root/state element in aspire call context xml blob
        /// </summary>
        public string _state;

        /// <summary>
        /// /root/device element in aspire call context xml blob
        /// </summary>
        public string _device;

        /// <summary>
        /// /root/domain element in aspire call context xml blob
        /// </summary>
        public string _domain;

        /// <summary>
        /// /root/slot element in aspire call context xml blob
        /// </summary>
        public string _slot;

        /// <summary>
        /// /root/timestamp element in aspire call context xml blob
        /// </summary>
        public uint timestamp;

        public AspireCallContext()
        {
        }

        #region Public Methods

        /// <summary>
        /// Parses an xml string and populates all the read-only values
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public static AspireCallContext ParseXml(XmlReader xmlReader)
        {
            AspireCallContext ret = new AspireCallContext();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                FieldInfo f = typeof(AspireCallContext).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        // Unlike the other records, only decimal text is accepted here. A hex
                        // value such as 0x1F leaves timestamp at 0.
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();
            
            return ret;

        }

        #endregion
    }

    public class AspireCallRecordContext : RecordContext
    {
        // Fields decoded from _root level attributes
        public uint repSeq;

        // Fields decoded from /root/call_status_records/new_status/rule/call_address element attributes
        public string call_address; /* Value: 812 */

        // Fields decoded from /root/call_status_records/new_status/rule/call_device element attributes
        public string call_device; /* Value: 18154 */

        // Fields decoded from /root/call_status_records/new_status/rule/call_domain element attributes
        public string call_domain; /* Value: d502 */

        // Fields decoded from /root/call_status_records/new_status/rule/call_slot element attributes
        public string call_slot; /* Value: 1 */

        // Fields decoded from /root/call_status_records/new_status/rule/connection element attributes
        public string connection; /* value: 0x40001a15 */

        // Fields decoded from /root/call_status_records/new_status/rule/connection_address element attributes
        public string connection_address; /* Value: 805 */

        // Fields decoded from /root/call_status_records/new_status/rule/connection_device element attributes
        public string connection_device; /* Value: 18157 */

        // Fields decoded from /root/call_status_records/new_status/rule/connection_domain element attributes
        public string connection_domain; /* Value: d502 */

        // Fields decoded from /root/call_status_records/new_status/rule/connection_slot element attributes
        public string connection_slot; /* Value: 1 */

        // Fields decoded from /root/call_status_records/new_status/rule/feature element attributes
        public string feature; /* Value: forward_unconditional */

        // Fields decoded from /root/call_status_records/new_status/rule/from_state element attributes
        public string from_state; /* Value: idle */

        // Fields decoded from /root/call_status_records/new_status/rule/id element attributes
        public string id; /* Values: 0 26 */

        // Fields decoded from /root/call_status_records/new_status/rule/to_state element attributes
        public string to_state; /* Value: active_control */



        public AspireCallRecordContext()
        {

        }

        /// <summary>
        /// Parses the xml document and gets the call event as well as call_action info from _root level attributes
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public static AspireCallRecordContext ParseFromXmlDocument(XmlDocument xmlReader)
        {
            AspireCallRecordContext ret = new AspireCallRecordContext();
            XmlReader reader = new XmlNodeReader(xmlReader);
            while (!(reader.NodeType == XmlNodeType.Element && reader.Name == "xml"))
                if (!reader.Read()) break;
            while (reader.MoveToNextAttribute())
            {
                // The lookup uses this class's public fields, including those inherited from
                // RecordContext.
                FieldInfo f = typeof(AspireCallRecordContext).GetField(reader.Name);
                if (null != f)
                {
                    string value = reader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            reader.MoveToElement();

            return ret;

        }
    }

    public class AspireLogRecord
    {
        /// <summary>
        /// Timestamp of the record.
        /// </summary>
        public uint RecordTimeStamp;

        // Fields decoded from _root level attributes
        /// <summary>
        /// Sequence number of the record from the middleware.
        /// </summary>
        public uint repSeq;

        /// <summary>
        /// /root/domain_id element in log.evt blob
        /// </summary>
        public string _domain_id;

        /// <summary>
        /// /root/state element in log.evt blob
        /// </summary>
        public string level;

        /// <summary>
        /// /root/timestamp
        /// </summary>
        public uint timestamp;

        /// <summary>
        /// /root/trace element in log.evt blob.
        /// </summary>
        public string _trace;

        public AspireLogRecord()
        {
            repSeq = 0;
            // level keeps "50" when the record carries no level attribute. When the attribute is
            // present, its text replaces the default unchanged.
            level = "50";
        }

        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public static AspireLogRecord ParseXml(XmlReader xmlReader)
        {
            // Same rules as AspireCallRecord.ParseXml: decimal first, then hex after a 0x prefix.
            // A value that fails both keeps the constructor default.
            AspireLogRecord ret = new AspireLogRecord();
            while (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "xml"))
                xmlReader.MoveToNextAttribute();
            while (xmlReader.MoveToNextAttribute())
            {
                FieldInfo f = typeof(AspireLogRecord).GetField(xmlReader.Name);
                if (null != f)
                {
                    string value = xmlReader.Value;
                    if (f.FieldType == typeof(uint))
                    {
                        uint result;
                        if (UInt32.TryParse(value, out result))
                            f.SetValue(ret, result);
                        else if (value.StartsWith("0x"))
                        {
                            if (UInt32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.InvariantInfo, out result))
                                f.SetValue(ret, result);
                        }
                    }
                    else if (f.FieldType == typeof(string))
                    {
                        f.SetValue(ret, value);
                    }
                }
            }
            xmlReader.MoveToElement();

            return ret;

        }
    }
}
