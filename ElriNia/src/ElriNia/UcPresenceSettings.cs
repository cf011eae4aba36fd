/*
 * Models the UC presence buttons as an array of description/enabled pairs plus a flag that allows
 * custom presence, and serializes them as a flat run of "k" elements with no root. The constructor
 * fills fourteen entries, setting each one's enabled default by casting its position to
 * UcPresenceStates. ToXml reads the entries back by fixed positions rather than by state. The
 * array's length and order are therefore part of the output format.
 */
using System;
using System.IO;

namespace ElriNia
{
    /// <summary>
    /// UC presence button information
    /// </summary>
    [Serializable]
    public class UcPresenceSetting
    {
        private string DescriptionValue;
        private bool IsEnabledValue;

        public string Description
        {
            get { return DescriptionValue; }
            set { DescriptionValue = value; }
        }

        public bool IsEnabled
        {
            get { return IsEnabledValue; }
            set { IsEnabledValue = value; }
        }

        public UcPresenceSetting()
        {
            Description = string.Empty;
            IsEnabled = false;
        }
    }

    /// <summary>
    /// UC Presence Settings
    /// </summary>
    [Serializable]
    public class UcPresenceSettings : object
    {
        /// <summary>
        /// This array is public and replaceable, so a caller can swap in one of any length,
        /// including null, and ToXml will still index it as if it held fourteen entries.
        /// </summary>
        private UcPresenceSetting[] DetailsValue;
        private bool AllowCustomPresenceValue;
        public UcPresenceSetting[] Details
        {
            get { return DetailsValue; }
            set { DetailsValue = value; }
        }

        public bool AllowCustomPresence
        {
            get { return AllowCustomPresenceValue; }
            set { AllowCustomPresenceValue = value; }
        }

        public UcPresenceSettings()
        {
            AllowCustomPresence = false;
            // The count of 14 matches the highest index ToXml reads (13); a Details array assigned
            // later with fewer entries makes ToXml throw IndexOutOfRangeException.
            int numItems = 14;
            Details = new UcPresenceSetting[numItems];
            for (int idx = 0; idx < numItems; idx++)
            {
                UcPresenceStates state = (UcPresenceStates)idx;
                Details[idx] = new UcPresenceSetting();
                // The first nine states and the unknown state are enabled by default
                Details[idx].IsEnabled = idx < 9 || state == UcPresenceStates.Unknown;
            }

        }
        private string BoolToString(bool test)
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

            // Entries 0 to 8 map one-to-one to k0 to k8, and only their enabled flags are written.
            for (int i = 0; i <= 8; i++)
            {
                nwriter.WriteStartElement("k");
                nwriter.WriteAttributeString("k", i.ToString());
                nwriter.WriteString(BoolToString(Details[i].IsEnabled));
                nwriter.WriteEndElement();
            }
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "9");
            // Entry 13 is written out of order as k9, ahead of entries 9 to 12.
            nwriter.WriteString(BoolToString(Details[13].IsEnabled));
            nwriter.WriteEndElement();
            nwriter.WriteStartElement("k");
            nwriter.WriteAttributeString("k", "10");
            nwriter.WriteString(BoolToString(AllowCustomPresence));
            nwriter.WriteEndElement();
            //CIS::BusyButAvailableMsg:: Value
            int CISItemNumber = 11;
            // Entries 9 to 12 each produce two elements, description then flag, so numbering
            // continues from 11 in steps of two: entry 9 gives k11 and k12, and entry 12 gives k17
            // and k18.
            for (int i = 9; i <= 12; i++)
            {
                nwriter.WriteStartElement("k");
                nwriter.WriteAttributeString("k", CISItemNumber.ToString());
                nwriter.WriteString(Details[i].Description);
                nwriter.WriteEndElement();

                CISItemNumber++;
                nwriter.WriteStartElement("k");
                nwriter.WriteAttributeString("k", CISItemNumber.ToString());
                nwriter.WriteString(BoolToString(Details[i].IsEnabled));
                nwriter.WriteEndElement();
                CISItemNumber++;
            }
            nwriter.Flush();
            xmlString = writer.ToString();
            return xmlString;
        }
    }
}
