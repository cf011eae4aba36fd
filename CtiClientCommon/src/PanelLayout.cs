/*
 * Describes saved panel layouts. Each PanelLayout gives one group a name and lists the unique IDs
 * of the items in it, and PanelLayoutCollection keeps a list of these layouts. Both start with
 * empty rather than null values.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace CtiClientCommon
{
    [Serializable]
    public class PanelLayout
    {
        private string _groupName = string.Empty;
        private ArrayList _uniqueIDs = new ArrayList();

        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        /// <summary>
        /// Tells XmlSerializer that the untyped list holds strings, which may be null.
        /// </summary>
        [XmlArrayItem(Type = typeof(string), IsNullable = true), XmlArray]
        public ArrayList UniqueIDs
        {
            get { return _uniqueIDs; }
            set { _uniqueIDs = value; }
        }


    }

    [Serializable]
    public class PanelLayoutCollection
    {
        private ArrayList _layouts = new ArrayList();

        [XmlArrayItem(Type = typeof(PanelLayout), IsNullable = true), XmlArray]
        public ArrayList Layouts
        {
            get { return _layouts; }
            set { _layouts = value; }
        }


    }
}
