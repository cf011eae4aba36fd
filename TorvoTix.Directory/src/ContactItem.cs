using System;
using System.Text;
using System.Collections.Specialized;

namespace TorvoTix.Directory
{
	/// <summary>
	/// Summary description for ContactItem.
	/// </summary>
	[Serializable]
	public class ContactItem
	{		
		/// <summary>
		/// Every string field except the number starts as String.Empty, so the getters return null
		/// only after a caller stores null.
		/// </summary>
		private	FullName			m_name;
		private string				m_id;
		private string				m_title;
		private string				m_number;
		/// <summary>
		/// Digits is the number with everything except digits, '#' and '*' removed.
		/// ContactList.SearchAllPhoneNumbers reads it directly, so it must be updated whenever
		/// m_number changes.
		/// </summary>
		internal	 string			Digits;
		private string				m_email;
		private string				m_loc;
		private string				m_superName;
		private string				m_superNumber;
		private string				m_asstName;
		private string				m_asstNumber;
		private string				m_host;
		private AlternateList		m_altNums;
		private string				m_curAlt;	
		private string				m_dept;
		private string				m_company;		

		private string				m_street;
		private string				m_city;
		private string				m_state;	
		private string				m_postalCode;
		private string				m_country;
		private string				m_notes;	
		StringCollection		m_groups;
		private bool				m_hide;		
		private	bool				m_blf;
		private string				m_extName;
		private int					m_photoVersion;

		/// <summary>
		/// A contact built here has a null number, so Digits stays null rather than empty.
		/// </summary>
		public ContactItem() : this(new FullName(), null)
		{}

		public ContactItem(FullName name, string number)
		{
			m_name = name;
			// Each new contact gets a new GUID string as its id. ContactList.Add replaces it only
			// if it collides with one already in the list.
			m_id = System.Guid.NewGuid().ToString();
			m_title = String.Empty;
			m_number = number;
			// Digits is set only for a non-null number. The Number setter, by contrast, turns null
			// into an empty Digits.
			if (m_number != null)
				Digits = GetDigits(m_number);
			m_email = String.Empty;
			m_loc = String.Empty;
			m_superName = String.Empty;
			m_superNumber = String.Empty;
			m_asstName = String.Empty;
			m_asstNumber = String.Empty;
			m_host = String.Empty;
			m_altNums = new AlternateList();
			m_curAlt = String.Empty;
			m_groups = new StringCollection(); 
			m_dept = String.Empty;
			m_company = String.Empty;
			m_street = String.Empty;
			m_city = String.Empty;
			m_state = String.Empty;
			m_postalCode = String.Empty;
			m_country = String.Empty;
			m_notes = String.Empty;
			m_hide = false;
			m_blf = false;
			m_extName = String.Empty;
			m_photoVersion = 0;
		}

		/// <summary>
		/// Removes the formatting characters from the specified phone number
		/// </summary>
		/// 
		/// <param name="phone">The phone to normalize</param>
		/// 
		/// <returns>The normalized phone number</returns>
		static public string GetDigits(string phone)
		{
			// Null gives an empty string, never null.
			if (phone == null)
				return String.Empty;
			string		digits = phone;
			// Keeps digits plus the keypad symbols '#' and '*' and drops everything else, for
			// example "(555) 123-4567 *2" becomes "5551234567*2". Char.IsDigit also accepts
			// decimal digits from other scripts, so those are kept as well.
			StringBuilder	sb = new StringBuilder(phone.Length);
			for (int i=0; i < phone.Length; ++i)
			{
				if (Char.IsDigit(phone[i]))
					sb.Append(phone[i]);
				else if (phone[i] == '#')
					sb.Append(phone[i]);
				else if (phone[i] == '*')
					sb.Append(phone[i]);
			}
			digits = sb.ToString();
			return digits;
		}



		/// <summary>
		/// Gets or sets the entry name
		/// </summary>
		public FullName Name
		{
			get 
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public string UniqueID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		/// <summary>
		/// Gets or sets the title of the entry
		/// </summary>
		virtual public string Title
		{
			get 
			{
				return m_title;
			}
			set
			{
				m_title = value;
			}
		}

		/// <summary>
		/// Gets or sets the entry number
		/// </summary>
		virtual public string Number
		{
			get 
			{
				return m_number;
			}
			set
			{
				m_number = value;
				// Digits is recomputed on every assignment so that number searches see the new
				// value. Assigning null leaves Number null and Digits empty.
				Digits = GetDigits(m_number);
			}
		}

		/// <summary>
		/// Gets or sets the extension that the shared directory
		/// should expose if this user is authorized to do so.
		/// </summary>
		virtual public string ExtensionName
		{
			get 
			{
				return m_extName;
			}
			set
			{
				m_extName = value;
			}
		}

		/// <summary>
		/// Gets or sets the entry email address
		/// </summary>
		virtual public string EMail
		{
			get 
			{
				return m_email;
			}
			set
			{
				m_email = value;
			}
		}

		/// <summary>
		/// Gets the <c>StringCollection</c> of
		/// organization keys that this user belongs to.
		/// </summary>
		virtual public StringCollection OrganizationKeys
		{
			// Returns the live collection, so adding or removing keys through it changes this
			// contact directly.
			get 
			{
				return m_groups;
			}
		}


		/// <summary>
		/// Gets or sets the entry address
		/// </summary>
		virtual public string Location
		{
			get 
			{
				return m_loc;
			}
			set
			{
				m_loc = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the supervisor associated with this entry
		/// </summary>
		virtual public string SupervisorName
		{
			get 
			{
				return m_superName;
			}
			set
			{
				m_superName = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of the supervisor associated with this
		/// </summary>
		virtual public string SupervisorNumber
		{
			get 
			{
				return m_superNumber;
			}
			set
			{
				m_superNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the person who acts as the administrative assistant for this entry
		/// </summary>
		virtual public string AssistantName
		{
			get 
			{
				return m_asstName;
			}
			set
			{
				m_asstName = value;
			}
		}

		/// <summary>
		/// Gets the alternate numbers for this user
		/// </summary>
		virtual public AlternateList AlternateNumbers
		{
			// There is no setter. Alternates are changed through the returned list itself.
			get
			{
				return m_altNums;
			}
		}

		/// <summary>
		/// Gets the current alternate number
		/// </summary>
		virtual public string CurrentAlternate
		{
			get
			{
				// Never returns null, even if null was stored through the setter.
				string	val = string.Empty;
				if (m_curAlt != null)
					val = m_curAlt;
				return val;
			}
			set
			{
				m_curAlt = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of the administrative assistant who is assigned this entry
		/// </summary>
		virtual public string AssistantNumber
		{
			get 
			{
				return m_asstNumber;
			}
			set
			{
				m_asstNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the host associated with this entry
		/// </summary>
		virtual public string Host
		{
			get 
			{
				return m_host;
			}
			set
			{
				m_host = value;
			}
		}

		/// <summary>
		/// Gets or sets the department that this entry belongs to
		/// </summary>
		virtual public string Department
		{
			get 
			{
				return m_dept;
			}
			set
			{
				m_dept = value;
			}
		}

		/// <summary>
		/// Gets or sets the company that this entry belongs to
		/// </summary>
		virtual public string Company
		{
			get 
			{
				return m_company;
			}
			set
			{
				m_company = value;
			}
		}


		/// <summary>
		/// Gets or sets the street address
		/// </summary>
		virtual public string StreetAddress
		{
			get 
			{
				return m_street;
			}
			set
			{
				m_street = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the city
		/// </summary>
		virtual public string City
		{
			get 
			{
				return m_city;
			}
			set
			{
				m_city = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the state or province
		/// </summary>
		virtual public string StateProvince
		{
			get 
			{
				return m_state;
			}
			set
			{
				m_state = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the postal code
		/// </summary>
		virtual public string PostalCode
		{
			get 
			{
				return m_postalCode;
			}
			set
			{
				m_postalCode = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the country
		/// </summary>
		virtual public string Country
		{
			get 
			{
				return m_country;
			}
			set
			{
				m_country = value;
			}
		}
		
		/// <summary>
		/// Gets or sets extra notes about this entry
		/// </summary>
		virtual public string Notes
		{
			get 
			{
				return m_notes;
			}
			set
			{
				m_notes = value;
			}
		}

		/// <summary>
		/// Indicates that the entry is hidden.  A hidden
		/// entry typically is not displayed to a user
		/// when they are looking up a directory.
		/// </summary>
		virtual public bool IsHidden
		{
			get 
			{
				return m_hide;
			}
			set
			{
				m_hide = value;
			}
		}

		/// <summary>
		/// Indicates that the entry has a busy lamp field
		/// </summary>
		virtual public bool HasBlf
		{
			get 
			{
				return m_blf;
			}
			set
			{
				m_blf = value;
			}
		}


		virtual public int PhotoVersion
		{
			get 
			{
				return m_photoVersion;
			}
			set
			{
				m_photoVersion = value;
			}
		}

	}

}
