/*
 * Holds one country's dialing data: a name, its country code, and the international (IDD) and
 * national (NDD) prefixes used to test and strip the start of a dialed number. Each prefix is kept
 * as a string and, when its setter sees an inner space, also as a list of alternatives. The match
 * and strip methods use the list when present and the single string otherwise. The two
 * four-argument constructors fill the fields directly and build no list from a string.
 */
using System;
using System.Collections.Specialized;

namespace ElriNia
{
	/// <summary>
	/// Defines a country code for international calls. Also defines IDD prefix if country 
	/// has more than one mapping.
	/// </summary>
	[Serializable]
	public class CountryDialCode
	{
		#region Constructors

		public CountryDialCode()
		{
		}

		public CountryDialCode(string name, string code, string idd, string ndd)
		{
			m_name = name;
			m_code = code;
			m_idd = idd;
			m_ndd = ndd;
		}

		public CountryDialCode(string name, string code, StringCollection iddList, StringCollection nddList)
		{
			m_name = name;
			m_code = code;
			m_iddList = iddList;
			m_nddList = nddList;
		}


		#endregion

		#region Properties

		public string Name
		{
			set{m_name = value;}
			get{return m_name;}
		}

		public string CountryCode
		{
			set{m_code = value;}
			get{return m_code;}
		}

		public string IddPrefix
		{
			set
			{
				// Null becomes empty, and an empty prefix matches every number, so IsInternational
				// then returns true for any digits and RemoveIDD strips nothing.
				if (value == null)
				{
					m_idd = string.Empty;
				}
				else
				{
					m_idd = value;
				}

				// Create collection from space delimited collection

				m_iddList = null;
				// A space after the first character splits the string: "00 011" gives the list
				// "00", "011". Setting a prefix with no space clears any earlier list.
				if (m_idd.IndexOf(' ') > 0)
				{
					m_iddList = new StringCollection();
					string[] tokens = m_idd.Split(' ');
					foreach (string token in tokens)
					{
						m_iddList.Add(token);
					}
				}
			}
			get{return m_idd;}
		}

		public string NddPrefix
		{
			set
			{
				if (value == null)
				{
					m_ndd = string.Empty;
				}
				else
				{
					m_ndd = value;
				}
	
				// Create collection from space delimited collection

				m_nddList = null;
				if (m_ndd.IndexOf(' ') > 0)
				{
					m_nddList = new StringCollection();
					string[] tokens = m_ndd.Split(' ');
					foreach (string token in tokens)
					{
						m_nddList.Add(token);
					}
				}
			}
			get{return m_ndd;}
		}

		#endregion

		#region Methods

		public bool IsInternational(string digits)
		{
			bool success = false;

			// Null digits makes StartsWith throw; the catch turns that into false.
			try
			{
				if (m_iddList == null)
				{
					if (m_idd != null)
					{
						success = digits.StartsWith(m_idd);
					}
				}
				else
				{
					// List entries are tried in order, and the first prefix found decides the
					// result.
					for (int i=0; i<m_iddList.Count; i++)
					{
						if (digits.StartsWith(m_iddList[i]))
						{
							success = true;
							break;
						}
					}
				}
			}
			catch
			{
				// Ignore any bad parameter errors
			}

			return success;
		}

		public bool IsLongDistance(string digits)
		{
			bool success = false;

			try
			{
				if (m_nddList == null)
				{
					if (m_ndd != null)
					{
						success = digits.StartsWith(m_ndd);
					}
				}
				else
				{
					for (int i=0; i<m_nddList.Count; i++)
					{
						if (digits.StartsWith(m_nddList[i]))
						{
							success = true;
							break;
						}
					}
				}
			}
			catch
			{
				// Ignore any bad parameter errors
			}

			return success;
		}

		public string RemoveIDD(string digits)
		{
			var dialString = digits;

			try
			{
				if (m_iddList == null)
				{
					if ((m_idd != null) &&
						digits.StartsWith(m_idd))
					{
						dialString = digits.Substring(m_idd.Length);
					}
				}
				else
				{
					// With the list "00", "011" and digits "01144", "00" fails and "011" matches,
					// giving "44". An entry that is a prefix of a later one, such as "0" before
					// "00", matches first and strips less.
					for (int i=0; i<m_iddList.Count; i++)
					{
						if (digits.StartsWith(m_iddList[i]))
						{
							dialString = digits.Substring(m_iddList[i].Length);
							break;
						}
					}
				}
			}
			catch
			{
				// Ignore any bad parameter errors
			}

			return dialString;
		}

		/// <summary>
		/// Works like RemoveIDD against the national prefix; on null digits or no match the input
		/// is returned unchanged.
		/// </summary>
		public string RemoveNDD(string digits)
		{
			var dialString = digits;

			try
			{
				if (m_nddList == null)
				{
					if ((m_ndd != null) &&
						digits.StartsWith(m_ndd))
					{
						dialString = digits.Substring(m_ndd.Length);
					}
				}
				else
				{
					for (int i=0; i<m_nddList.Count; i++)
					{
						if (digits.StartsWith(m_nddList[i]))
						{
							dialString = digits.Substring(m_nddList[i].Length);
							break;
						}
					}
				}
			}
			catch
			{
				// Ignore any bad parameter errors
			}

			return dialString;
		}
		#endregion

		#region Fields

		private string m_name;
		private string m_code;
		private string m_idd;
		private string m_ndd;
		/// <summary>
		/// Stays null unless a setter found a space or the list constructor supplied one.
		/// </summary>
		private StringCollection m_iddList;
		private StringCollection m_nddList;

		#endregion
	}

}
