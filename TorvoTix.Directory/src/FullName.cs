using System;
using System.Text;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Summary description for FullName.
	/// </summary>
	[Serializable]
	public class FullName : IComparable
	{	
		/// <summary>
		/// A static shared by every FullName. Changing it changes ToString, CompareTo, Equals and
		/// GetHashCode for all names at once, including names already used as hash keys or sort
		/// keys.
		/// </summary>
		internal		static	NameDisplayModes	dispMode = NameDisplayModes.FirstLast;

		/// <summary>
		/// Gets or sets the display mode to use when rendering a string
		/// representation
		/// </summary>
		static public NameDisplayModes DisplayMode
		{
			get
			{
				return dispMode;
			}
			set
			{
				dispMode = value;
			}
		}

		public FullName() : this(String.Empty, String.Empty, String.Empty)
		{}

		public FullName(string first, string last) : this(first, last, String.Empty)
		{}

		public FullName(string first, string last, string middle)
		{
			m_first = first;
			m_last = last;
			m_middle = middle;
		}
		
		/// <summary>
		/// Gets or sets the first name of the entry
		/// </summary>
		virtual public string First
		{
			get 
			{
				return m_first;
			}
			set
			{
				m_first = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the middle name or middle initial of the entry
		/// </summary>
		virtual public string Middle
		{
			get 
			{
				return m_middle;
			}
			set
			{
				m_middle = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the last name of the entry
		/// </summary>
		virtual public string Last
		{
			get 
			{
				return m_last;
			}
			set
			{
				m_last = value;
			}
		}
	
		override public string ToString()
		{
			return ToString(dispMode);
		}

		/// <summary>
		/// Renders the name in the specified display mode
		/// </summary>
		/// 
		/// <param name="mode">The mode to use when renderings the string</param>
		/// 
		/// <returns></returns>
		public string ToString(NameDisplayModes mode)
		{
			StringBuilder	buf = new StringBuilder();
			switch (mode)
			{
				case NameDisplayModes.FirstLast:
				{
					// First "John", Middle "Q", Last "Smith" gives "John Q Smith". With no first
					// name the leading space is removed by the Trim at the end.
					if (m_first != null && m_first.Length > 0)
					{
						buf.Append(m_first);
					}
					if (m_middle != null && m_middle.Length > 0)
					{
						buf.Append(" ");
						buf.Append(m_middle);
					}
					if (m_last != null && m_last.Length > 0)
					{
						buf.Append(" ");
						buf.Append(m_last);
					}
					break;
				}
				default:
				{
					// Any mode other than FirstLast lands here. LastFirst gives "Smith, John Q",
					// while other modes give "Smith John Q".
					if (m_last != null && m_last.Length > 0)
					{
						buf.Append(m_last);
						if (mode == NameDisplayModes.LastFirst)
							buf.Append(", ");
						else
							buf.Append(" ");
					}
					if (m_first != null && m_first.Length > 0)
					{
						buf.Append(m_first);
					}
					if (m_middle != null && m_middle.Length > 0)
					{
						buf.Append(" ");
						buf.Append(m_middle);
					}

					break;
				}
			}
			// Trim strips only whitespace. With only a last name, LastFirst gives "Smith," with
			// the comma kept.
			return buf.ToString().Trim();
		}

		#region IComparable Members

		/// <summary>
		/// Implementation of <c>IComparable</c>.  Compares the names
		/// as rendered in the current display mode, ignoring case.
		/// </summary>
		/// 
		/// <param name="o">The object to compare</param>
		/// 
		/// <returns></returns>
		virtual public int CompareTo(object o)
		{
			if (o is FullName)
			{
				FullName n = (FullName)o;
				// Compares the rendered strings ignoring case, so different parts that render
				// alike are equal. First "Mary Ann" with Last "Lee" equals First "Mary", Middle
				// "Ann", Last "Lee" in FirstLast mode.
				return String.Compare(this.ToString(), n.ToString(), true);
			}
			else if (o is string)
			{
				return String.Compare(this.ToString(), (string)o, true);
			}
			else
			{
				// Any other type, null included, makes this name sort after it, so Equals returns
				// false for it.
				return 1;
			}
		}

		#endregion

		public override bool Equals(object obj)
		{
			return this.CompareTo(obj) == 0;
		}
	
		public override int GetHashCode()
		{
			// Hashes the same rendering, ignoring case, so names that compare equal get equal hash
			// codes.
			return System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.ToString());
		}

		protected internal	string		m_first;
		protected internal	string		m_last;
		protected internal	string		m_middle;

	}
}
