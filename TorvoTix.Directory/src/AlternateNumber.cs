/*
 * Holds one typed phone number and keeps the internal Digits field derived from it through
 * ContactItem.GetDigits whenever the number is set.
 */
using System;

namespace TorvoTix.Directory
{
	[Serializable ()]
	public class AlternateNumber
	{
		string m_type ;
		string m_number ;

		internal string Digits ;
		public AlternateNumber()
		{
			m_type = null;
			m_number = null;
			Digits = string.Empty;
		}

		/// <summary>
		/// When number is null, Digits stays null here, unlike the parameterless constructor, which
		/// sets it empty.
		/// </summary>
		public AlternateNumber( string type, string number )
		{
			m_type = type ;
			m_number = number;
			if( m_number != null )
				Digits = ContactItem.GetDigits( m_number);
		}

		public string Type
		{
			get
			{
				return m_type ;
			}
			set
			{
				m_type = value ;
			}
		}

		public string Number
		{
			get
			{
				return m_number;
			}
			set
			{
				m_number = value;
				Digits = ContactItem.GetDigits( m_number);
			}
		}
	}

}
