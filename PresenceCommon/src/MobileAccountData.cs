/*
 * Holds the settings of one mobile account: company address and phone, contact name, e-mail and
 * phones, a remote URL, a password, a heartbeat rate, a key code, a presence status and an
 * activation flag. The constructor sets every string to empty, the status to REACHABLE and
 * Activated to false, so a new instance returns no null strings until a caller assigns one. Each
 * property is a plain get/set pair with no checks, so values are stored exactly as given.
 */
using System;


namespace PresenceCommon
{
	/// <summary>
	/// Because the type is marked serializable, field-based serializers write the private fields,
	/// so renaming or retyping a field changes what they produce.
	/// </summary>
	[Serializable()]
	public class MobileAccountData
	{
		private string _companyID;
		private string _companyName;
		private string _companyPhone;
		private string _companyStreet;
		private string _companyCity;
		private string _companyState;
		private string _companyZip;
		private string _contactName;
		private string _contactEMail;
		private string _contactWorkPhone;
		private string _contactMobilePhone;
		private string _remoteUrl;
		private string _password;
		/// <summary>
		/// The heartbeat rate is kept as text and never parsed here, so any number format is up to
		/// the code that reads it.
		/// </summary>
		private string _heartbeat;
		private string _keyCode;
		private ElriNia.MobilePresenceState _status;
		private bool _activated;

		public MobileAccountData()
        {
            _companyID = string.Empty;
            _companyName = string.Empty;
            _companyPhone = string.Empty;
            _companyStreet = string.Empty;
            _companyCity = string.Empty;
            _companyState = string.Empty;
            _companyZip = string.Empty;
            _contactName = string.Empty;
            _contactEMail = string.Empty;
            _contactWorkPhone = string.Empty;
            _contactMobilePhone = string.Empty;
            _remoteUrl = string.Empty;
            _password = string.Empty;
            _heartbeat = string.Empty;
            _keyCode = string.Empty;
			// A new account starts as REACHABLE rather than the enum's first member.
			_status = ElriNia.MobilePresenceState.REACHABLE;
			_activated = false;
		}

		public string CompanyID
		{
			get { return _companyID; }
			set { _companyID = value; }
		}

		public string CompanyName
		{
			get { return _companyName; }
			set { _companyName = value; }
		}

		public string CompanyPhone
		{
			get { return _companyPhone; }
			set { _companyPhone = value; }
		}

		public string CompanyStreet
		{
			get { return _companyStreet; }
			set { _companyStreet = value; }
		}

		public string CompanyCity
		{
			get { return _companyCity; }
			set { _companyCity = value; }
		}

		public string CompanyState
		{
			get { return _companyState; }
			set { _companyState = value; }
		}

		/// <summary>
		/// The public name says ZipCode while the backing field is _companyZip.
		/// </summary>
		public string CompanyZipCode
		{
			get { return _companyZip; }
			set { _companyZip = value; }
		}

		public string ContactName
		{
			get { return _contactName; }
			set { _contactName = value; }
		}

		public string ContactEMail
		{
			get { return _contactEMail; }
			set { _contactEMail = value; }
		}

		public string ContactWorkPhone
		{
			get { return _contactWorkPhone; }
			set { _contactWorkPhone = value; }
		}

		public string ContactMobilePhone
		{
			get { return _contactMobilePhone; }
			set { _contactMobilePhone = value; }
		}

		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		public string RemoteUrl
		{
			get { return _remoteUrl; }
			set { _remoteUrl = value; }
		}

		public string HeartbeatRate
		{
			get { return _heartbeat; }
			set { _heartbeat = value; }
		}

		public string KeyCode
		{
			get { return _keyCode; }
			set { _keyCode = value; }
		}

		public ElriNia.MobilePresenceState Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public bool Activated
		{
			get { return _activated; }
			set { _activated = value; }
		}
	}
}
