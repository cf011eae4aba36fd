/*
 * Holds four abandon-alert settings with fixed defaults and renders them as XML text. The
 * constructor fills every field, ToString gives a tab-separated debug line, and ToXml writes each
 * value into its own element keyed by an ordinal attribute. The two flags are written as 1 or 0,
 * and the two time strings are copied as given.
 */
using System;
using System.Xml;
using System.IO;

namespace ElriNia
{
	[Serializable]
	public class UcAbandonSettings
	{
        #region Attributes
        private bool enablealerts;
        private string minwaittime;
        private string cleartime;
        private bool cleardups;
        #endregion

        #region Properties
        public bool EnableAlerts
        {
            get { return enablealerts; }
            set { enablealerts = value; }
        }
        public string MinWaitTime
        {
            get { return minwaittime; }
            set { minwaittime = value; }
        }
        public string ClearTime
        {
            get { return cleartime; }
            set { cleartime = value; }
        }
        public bool ClearDuplicates
        {
            get { return cleardups; }
            set { cleardups = value; }
        }
        #endregion

        #region Constructors & Destructor
        public UcAbandonSettings()
        {
            EnableAlerts = false;
            // Times are kept as plain strings. Nothing here parses or checks them, so any string
            // set later is stored and written out unchanged.
            MinWaitTime = "00:00";
            ClearTime   = "00:00";
            ClearDuplicates = false;
        }
        #endregion

        #region Debug
        public override string ToString()
        {
            return string.Format("EnableAlerts: {0}\tMinWaitTime: {1}\tClearTime: {2}\tClearDuplicates: {3}", EnableAlerts, MinWaitTime, ClearTime, ClearDuplicates);
        }
        #endregion

        #region XmlSetting
        /// <summary>
        /// Returns four sibling k elements with no enclosing element, so a caller must wrap the
        /// fragment inside its own element. The order is fixed: ordinal 0 EnableAlerts, 1
        /// MinWaitTime, 2 ClearTime, 3 ClearDuplicates. With defaults the four element texts are 0,
        /// 00:00, 00:00 and 0.
        /// </summary>
        public string ToXml()
        {
            string retval = string.Empty;

            StringWriter strWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(strWriter);

            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "0");
            if (EnableAlerts)
                writer.WriteString("1");
            else
                writer.WriteString("0");
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "1");
            writer.WriteString(MinWaitTime);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "2");
            writer.WriteString(ClearTime);
            writer.WriteEndElement();
            writer.WriteStartElement("k");
            writer.WriteAttributeString("k", "3");
            if (ClearDuplicates)
                writer.WriteString("1");
            else
                writer.WriteString("0");
            writer.WriteEndElement();

            // Flush pushes the writer's buffered output into the StringWriter. Reading strWriter
            // before this could return incomplete text.
            writer.Flush();
            retval = strWriter.ToString();
            return retval;
        }
        #endregion
    }
}
