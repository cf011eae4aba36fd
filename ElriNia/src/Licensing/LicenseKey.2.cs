/*
 * Holds one license's identifying strings, its activation code and a seat limit, together with the
 * clients that currently hold seats. Setting SerialNumber derives the limit from the serial's last
 * three characters. AddClient admits a new client only while the list is below that limit, and
 * ReleaseClient frees a seat again. Two keys are equal only when all identifying fields match and
 * the activation code is nonzero.
 */
using System;
using System.Collections;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// Contains the information associated with a license key.  
    /// </summary>
    [Serializable]
    public class LicenseKey
    {
        /// <summary>
        /// Only a serial of exactly this length carries a seat count.
        /// </summary>
        private const int SN_SIZE = 20;

        internal string m_hwId;
        internal string m_serialNo;
        internal string m_partNo;
        internal string m_prodCode;
        internal uint m_actCode;
        internal int m_limit;

        /// <summary>
        /// ClientKey items; the synchronized wrapper locks each single ArrayList call.
        /// </summary>
        internal ArrayList m_clients;

        public LicenseKey()
        {
            m_hwId = string.Empty;
            m_serialNo = string.Empty;
            m_partNo = string.Empty;
            m_prodCode = string.Empty;
            m_actCode = 0;
            m_limit = 0;

            m_clients = ArrayList.Synchronized(new ArrayList());
        }

        public string HardwareId
        {
            get { return m_hwId; }
            set { m_hwId = value; }
        }

        public string SerialNumber
        {
            get { return m_serialNo; }
            set
            {
                m_serialNo = value;

                // Reset first so that a new serial without a valid count never keeps the previous
                // limit.
                m_limit = 0;  //reset limit

                if (m_serialNo.Length == SN_SIZE)
                {
                    // For a 20-character serial this takes the last three characters, e.g. a
                    // serial ending in "042" gives a limit of 42; if they do not parse, the limit
                    // stays 0.
                    string limitStr = m_serialNo.Substring(17);

                    try
                    {
                        m_limit = int.Parse(limitStr);
                    }
                    catch
                    {
                    }
                }
            }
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

        public UInt32 ActivationCode
        {
            get { return m_actCode; }
            set { m_actCode = value; }
        }

        public int Limit
        {
            get { return m_limit; }
            // Setting the limit directly is overwritten by any later SerialNumber assignment.
            set { m_limit = value; }
        }

        /// <summary>
        /// Get a list of registered clients.
        /// </summary>
        public ArrayList RegisteredClients
        {
            get
            {
                // Returns the live list itself, so additions made through it skip AddClient's
                // limit check.
                return m_clients;
            }
        }

        public bool HasClient(string clientId)
        {
            bool has = false;

            // Linear scan using string Equals, so the id match is ordinal and case-sensitive.
            foreach (ClientKey ck in m_clients)
            {
                if (ck.ClientId.Equals(clientId))
                {
                    has = true;
                    break;
                }
            }

            return has;
        }

        public bool HasClient(ClientKey client)
        {
            return this.HasClient(client.ClientId);
        }

        public bool AddClient(ClientKey client)
        {
            bool added = false;

            // A client already present counts as added without a second entry, so the same client
            // never takes two seats.
            if (this.HasClient(client))
            {
                added = true;
            }
            else if (m_clients.Count < m_limit)
            {
                // Reached only below the limit: with a limit of 3 and 3 clients a new client is
                // refused, and a limit of 0 admits no one.
                m_clients.Add(client);
                added = true;
            }

            return added;
        }

        public void ReleaseClient(ClientKey client)
        {
            foreach (ClientKey ck in m_clients)
            {
                // Requires both id and activation code to match, whereas HasClient compares ids
                // alone.
                if (ck.ClientId.Equals(client.ClientId) &&
                    ck.ActivationCode == client.ActivationCode)
                {
                    m_clients.Remove(ck);
                    // Leaves the loop right after Remove, since continuing to enumerate a modified
                    // ArrayList throws InvalidOperationException.
                    break;
                }
            }
        }

        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.Append("Hardware ID=");
            b.Append(m_hwId);
            b.Append("    Part Number=");
            b.Append(m_partNo);
            b.Append("    Serial Number=");
            b.Append(m_serialNo);
            b.Append("    Activation Code=");

            // Hex without prefix or padding, e.g. 255 is shown as "ff".
            b.Append(Convert.ToString(m_actCode, 16));

            b.Append("    ");
            b.Append(m_clients.Count.ToString());
            b.Append(" of ");
            b.Append(m_limit.ToString());
            b.Append(" seats used");

            // Each client appears on its own indented line after the seat count.
            foreach (ClientKey ck in m_clients)
            {
                b.Append("\r\n    ");
                b.Append(ck.ToString());
            }

            return b.ToString();
        }

        public override bool Equals(object obj)
        {
            bool eq = false;

            if (obj is LicenseKey)
            {
                LicenseKey lic = (LicenseKey)obj;

                // A zero activation code makes this key unequal to every LicenseKey, itself
                // included.
                if ((m_actCode != 0) &&
                    (lic.ActivationCode == m_actCode) &&
                    lic.HardwareId.Equals(this.m_hwId) &&
                    lic.SerialNumber.Equals(this.m_serialNo) &&
                    lic.ProductCode.Equals(this.m_prodCode) &&
                    lic.PartNumber.Equals(this.m_partNo))
                {
                    eq = true;
                }
            }
            else
            {
                // For any other object this is reference equality, which is false because obj
                // cannot be this key.
                eq = base.Equals(obj);
            }

            return eq;
        }

        public override int GetHashCode()
        {
            // Returns the identity-based hash from object, not one built from the fields that
            // Equals compares.
            return base.GetHashCode();
        }
    }
}
