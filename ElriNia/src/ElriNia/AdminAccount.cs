using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Net.Sockets;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    ///  Administrator account container
    /// </summary>
    [Serializable]
    public class AdminAccount
    {
        #region Private Variables

        /// <summary>
        /// Fields map to keys K0-K2 in ToXml. Index is not a key: it becomes the i attribute of the
        /// enclosing element.
        /// </summary>
        private int index;
        private string name;
        private string password;
        private AdminModes mode;

        #endregion // Private Variables

        #region Public Properties

        /// <summary>
        ///   Admin Account Index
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
        ///   Account name
        /// </summary>
        /// <remarks>Represent K0</remarks>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        ///   Account password
        /// </summary>
        /// <remarks>Represent K1</remarks>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        /// <summary>
        ///   Access type
        /// </summary>
        /// <remarks>Represent K2</remarks>
        public AdminModes Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        ///   Constructor
        /// </summary>
        /// <param name="idx">Admin account index</param>
        public AdminAccount(int idx)
        {
            // A new account has no name or password and starts as Prohibited, so an unfilled slot
            // sent as is carries that mode.
            Index = idx;
            Name = null;
            Password = null;
            Mode = AdminModes.Prohibited;
        }

        #endregion // Constructors

        #region Public Methods

        /// <summary>
        ///   Convert variables into printable text for debug
        /// </summary>
        /// <returns>A string with all variables</returns>
        public override string ToString()
        {
            string sTemp = "Account({0}): {1}/{2} Type: {3}";
            object[] param = new object[] { Index, Name, Password, Mode };

            return string.Format(sTemp, param);
        }

        /// <summary>
        ///   Convert variables into XmlTextWriter format
        /// </summary>
        /// <returns>A string with all variables in XmlTextWriter format</returns>
        public string ToXml()
        {
            // Produces an XML fragment with no declaration, such as <i i="2"><k
            // k="0">...</k>...</i>. The key order K0, K1, K2 is fixed.
            StringWriter sw = new StringWriter();
            XmlTextWriter xm = new XmlTextWriter(sw);

            xm.WriteStartElement("i");
            xm.WriteAttributeString("i", Index.ToString());
            // K0: Name
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "0");
            // Name and Password are null until set, and the element then holds no text.
            xm.WriteString(Name);
            xm.WriteEndElement();
            // K1: Password
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "1");
            xm.WriteString(Password);
            xm.WriteEndElement();
            // K2: Mode
            xm.WriteStartElement("k");
            xm.WriteAttributeString("k", "2");
            // Mode is sent as its underlying integer rather than the enum name, so renumbering
            // AdminModes changes what is sent.
            xm.WriteString(Convert.ToInt32(Mode).ToString());
            xm.WriteEndElement();
            xm.WriteEndElement();

            return sw.ToString();
        }
        #endregion // Public Methods
    }
}
