/*
 * Represents one license: hardware id, serial, part and product codes, activation code, and a seat
 * limit read from the serial number. Clients take seats through AddClient until the limit is
 * reached and give them back through ReleaseClient, which also requires the activation code to
 * match. HasClient matches by client id only.
 */
using System;
using System.Collections;
using System.Text;

namespace Licensing
{
	[Serializable]
	public class LicenseKey
	{
		const int	SN_SIZE	=	20;
		internal string m_hwId;
		internal string m_serialNo;
		internal string m_partNo;
		internal string m_prodCode;
		internal uint m_actCode;
		internal int m_limit;
		internal ArrayList m_clients;

		public LicenseKey()
		{
			m_hwId = string.Empty;
			m_serialNo = string.Empty;
			m_partNo = string.Empty;
			m_prodCode = string.Empty;
			m_actCode = 0;
			m_limit = 0;
			// A synchronized wrapper, so each single call on the list takes a lock.
			m_clients = ArrayList.Synchronized(new ArrayList());
		}

		#region Class properties
		public string HardwareId
		{
			get { return(m_hwId); }
			set { m_hwId = value; }
		}

		public string SerialNumber
		{
			get { return(m_serialNo); }
			set
			{
				m_serialNo = value;
				
				#region Parse the serial number and get the client limit
				// The limit comes from the last three characters of a 20-character serial, so a
				// serial ending in "025" gives 25. Any other length, or a tail that int.Parse
				// rejects, leaves the limit at 0, and then AddClient refuses every new client.
				m_limit = 0;
				if (m_serialNo.Length == SN_SIZE)
				{
					string limStr = m_serialNo.Substring(SN_SIZE-3);
					try
					{
						m_limit = int.Parse(limStr);
					}
					catch (Exception)
					{
						m_limit = 0;
					}
				}
				#endregion
			}
		} // SerialNumber
		
		public string PartNumber
		{
			get { return (m_partNo); }
			set { m_partNo = value; }
		}
		
		public string ProductCode
		{
			get { return (m_prodCode); }
			set { m_prodCode = value ;}
		}
		
		public uint ActivationCode
		{
			get { return (m_actCode); }
			set { m_actCode = value; }
		}
		
		public int Limit
		{
			get
			{
				return (m_limit);
			}
			set
			{
				m_limit = value;
			}
		}

		public ArrayList RegisteredClients
		{
			get
			{
				return (m_clients);
			}
		}
		#endregion

		#region class methods
		public bool HasClient(string clientId)
		{
			bool found = false;
			
			foreach (ClientKey k in m_clients)
			{
				if (k.ClientId.Equals(clientId))
				{
					found = true;
					break;
				}
			}
			
			return (found);
		}

		public bool HasClient(ClientKey client)
		{
			return (HasClient(client.ClientId));
		}

		/// <summary>
		/// A client that is already registered succeeds without taking a second seat. A new client
		/// is added only while fewer than Limit are registered; e.g. with Limit 2 and two clients,
		/// a third gets false.
		/// </summary>
		public bool AddClient(ClientKey client)
		{
			bool	success = false;
			
			if (HasClient(client))
			{
				// This is okay. Just leave.
				success = true;
			}
			else
			{
				if (m_clients.Count < m_limit)
				{
					m_clients.Add(client);
					success = true;
				}
			}
			return (success);
		}

		public void ReleaseClient(ClientKey client)
		{
			// Verify that this client has this activation code.
			// If not, someone's tampering with the system.
			foreach (ClientKey c in m_clients)
			{
				if (c.ClientId.Equals(client.ClientId))
				{
					// Found the client. Verify the activation code
					if (c.ActivationCode == client.ActivationCode)
					{
						// The loop breaks straight after the removal, because continuing a foreach
						// over an ArrayList that has changed throws.
						m_clients.Remove(c);
						break;
					}
				}
			}
		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			StringBuilder	sb = new StringBuilder();
			sb.Append("Hardware ID=");
			sb.Append(this.m_hwId);
			sb.Append("    Part Number=");
			sb.Append(this.m_partNo);
			sb.Append("    Serial Number=");
			sb.Append(this.m_serialNo);
			sb.Append("    Activation Code=");
			// The activation code is shown in lowercase hex, so 255 shows as "ff".
			sb.Append(Convert.ToString(this.m_actCode, 16));
			sb.Append("    ");
			sb.Append(m_clients.Count.ToString());
			sb.Append(" of ");
			sb.Append(m_limit.ToString());
			sb.Append(" seats used");
			foreach (ClientKey cl in m_clients)
			{
				sb.Append("\r\n    ");
				sb.Append(cl.ToString());
			}

			return (sb.ToString());
		}
		
		/// <summary>
		/// Only a key with a nonzero activation code can equal another key, and then all five
		/// fields must match. With activation code 0 the result is false, even for the same
		/// instance. An argument that is not a LicenseKey falls back to object equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool	equal = false;
			if (obj is LicenseKey)
			{
				LicenseKey		key = (LicenseKey) obj;
				
				if (this.m_actCode != 0)
				{
					// We are searching on a real activation code.
					if (key.ActivationCode == this.m_actCode)
					{
						if (key.HardwareId.Equals(this.m_hwId))
						{
							if (key.SerialNumber.Equals(this.m_serialNo))
							{
								if (key.ProductCode.Equals(this.m_prodCode))
								{
									if (key.PartNumber.Equals(this.m_partNo))
									{
										equal = true;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				equal = base.Equals(obj);
			}

			return (equal);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
