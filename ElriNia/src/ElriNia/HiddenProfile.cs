/*
 * Serializable profile record holding access and password flags, a password, an extension, and
 * address, ID and port values, each exposed through a plain property with an empty or false
 * default.
 */
using System;

namespace ElriNia
{
	[Serializable]
	public class HiddenProfile
	{
		private bool _EnableAccess = false;
		private bool _PasswordRequired = false;
		private string _Password = string.Empty;
		
		private string _BelnetiaAddress =  string.Empty;
		private string _BelnetiaID =  string.Empty;
		/// <summary>
		/// Unlike BelnetiaVmSettings, the port here starts empty rather than "1024".
		/// </summary>
		private string _BelnetiaPort =  string.Empty;

		private string _Extension = string.Empty;
		

		public bool EnableAccess
		{
			get { return _EnableAccess; }
			set { _EnableAccess = value; }
		}
		

		/// <summary>
		/// Stored separately from EnableAccess; nothing in this class ties the two flags together.
		/// </summary>
		public bool PasswordRequired
		{
			get { return _PasswordRequired; }
			set { _PasswordRequired = value; }
		}
		

		/// <summary>
		/// Because the class is Serializable and this field is not excluded, the password is
		/// serialized along with the other fields.
		/// </summary>
		public string Password
		{
			get { return _Password; }
			set { _Password = value; }
		}
		

		public string BelnetiaAddress
		{
			get { return _BelnetiaAddress; }
			set { _BelnetiaAddress = value; }
		}
		

		public string BelnetiaID
		{
			get { return _BelnetiaID; }
			set { _BelnetiaID = value; }
		}


		public string BelnetiaPort
		{
			get { return _BelnetiaPort; }
			set { _BelnetiaPort = value; }
		}


		public string Extension
		{
			get { return _Extension; }
			set { _Extension = value; }
		}
		
	}
}
