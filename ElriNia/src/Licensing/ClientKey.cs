/*
 * A serializable record of licensing identifiers (client name, client and server ids, serial, part
 * and product codes) plus a numeric activation code. It is exposed through plain get/set
 * properties over internal fields, so code in the same assembly can also read and write the fields
 * directly.
 */
using System;
using System.Text;


namespace Licensing
{
    [Serializable]
    public class ClientKey
    {
        /// <summary>
        /// Internal rather than private, so other code in the assembly can bypass the properties;
        /// the properties do no validation either.
        /// </summary>
        internal string m_clientName;
        internal string m_clientId;
        internal string m_serverId;
        internal string m_serialNo;
        internal string m_partNo;
        internal string m_prodCode;
        internal uint m_actCode;

        /// <summary>
        /// Every string starts as string.Empty and the activation code as 0; a field becomes null
        /// only if a caller assigns null.
        /// </summary>
        public ClientKey()
        {
            m_clientName = string.Empty;
            m_clientId = string.Empty;
            m_serverId = string.Empty;
            m_serialNo = string.Empty;
            m_partNo = string.Empty;
            m_prodCode = string.Empty;
            m_actCode = 0;
        }

        public string ClientName
        {
            get { return m_clientName; }
            set { m_clientName = value; }
        }

        public string ClientId
        {
            get { return m_clientId; }
            set { m_clientId = value; }
        }

        public string ServerId
        {
            get { return m_serverId; }
            set { m_serverId = value; }
        }

        public string SerialNumber
        {
            get { return m_serialNo; }
            set { m_serialNo = value; }
        }

        public string PartNumber
        {
            get { return m_partNo; }
            set { m_partNo = value; }
        }

        public string ProductCode
        {
            get { return m_prodCode; }
            set { m_prodCode = value; }
        }

        public uint ActivationCode
        {
            get { return m_actCode; }
            set { m_actCode = value; }
        }

        /// <summary>
        /// Joins five fields in a fixed order, separated by four spaces, e.g. "Server ID=S1
        /// Client ID=C7    Client Name=..."; ProductCode and ActivationCode are not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strbuf = new StringBuilder();
            strbuf.Append("Server ID=" + m_serverId);
            strbuf.Append("    Client ID=" + m_clientId);
            strbuf.Append("    Client Name=" + m_clientName);
            strbuf.Append("    Part Number=" + m_partNo);
            strbuf.Append("    Serial Number=" + m_serialNo);

            return strbuf.ToString();
        }
    }
}
