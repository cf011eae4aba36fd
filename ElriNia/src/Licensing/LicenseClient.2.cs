/*
 * Manages one machine's product license. The constructor reads the registration-server settings,
 * loads any saved key, and asks the license service for the server hardware ID. RegisterLicense
 * then routes each serial to one of two paths: a standalone license checked locally through
 * LicenseMgr, or a server group license recorded on the remote ILicenseService. Whichever path
 * succeeds stores the resulting ClientKey in m_key and persists it to the current user's registry.
 * ValidateLicense re-checks that key later. Every remote call makes a fresh proxy into m_svc and
 * clears it afterwards, so no connection is held between calls.
 */
using System;
using System.Net;
using System.IO;
using System.Globalization;
using System.Collections.Specialized;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace Licensing
{
	public class LicenseClient
	{
		private const string	KEY_NAME	= @"Software\TorvoTix\Licensing\Client";
		private const string	KEY_DATA	= "Data";
		private const string	KEY_CHECK	= "TickCount";
		public const string		SERVICE_NAME = "LicenseService";
		internal const string	TEST_CODE	= "7463649";

		/// <summary>
		/// Currently loaded or registered key; null means no license, which HasKey reports and
		/// which makes the validation methods return InvalidKey.
		/// </summary>
		internal ClientKey			m_key;
		internal string				url = string.Empty;
		/// <summary>
		/// Only non-null during a remote call; each method builds the proxy from url and resets
		/// this field to null when done.
		/// </summary>
		internal ILicenseService	m_svc;
		/// <summary>
		/// Hardware ID reported by the license service at construction; stays empty if that call
		/// failed, and server licenses are then registered against an empty ID.
		/// </summary>
		internal string				m_svrId;
		internal string				m_pcName = string.Empty;
		internal string				m_appName;
		internal LicenseMgr			m_mgr;
		/// <summary>
		/// Holds the raw registration reply only when it contained "error"; otherwise keeps its
		/// previous value.
		/// </summary>
		internal string				m_webResp = string.Empty;

		/// <summary>
		/// urlBase gets "/LicenseService" appended to form the remoting endpoint. appName picks a
		/// per-application registry subkey for Load and Save.
		/// </summary>
		public LicenseClient(string urlBase, string appName)
		{
			m_svrId = string.Empty;
			url = urlBase + "/" + SERVICE_NAME;
			m_pcName = Dns.GetHostName();
			m_appName = appName;

			m_mgr = new LicenseMgr();

			string svr = "activate.registration.example";
			string contact = "/activate.php";
			string svrUrl = null;
			try {
				FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
				string dir = fi.DirectoryName;
				string baseFile = dir + "\\" + "svrcred";
				// A culture-specific file such as svrcred.en-US.dat takes precedence over the
				// plain svrcred.dat beside the assembly.
				string ci = CultureInfo.CurrentCulture.ToString();
				string localeFile = baseFile + "." + ci + ".dat";
				if (File.Exists(localeFile) == false) {
					localeFile = baseFile + ".dat";
				}
				if (File.Exists(localeFile)) {
					LogUtil.Log("Reading Registration Server Settings from " + localeFile);
					TextReader tr = new StreamReader(localeFile);
					// The file is read as three lines: server, contact path and manual URL. A
					// missing line yields null, and any read failure keeps the built-in defaults.
					svr = tr.ReadLine();
					contact = tr.ReadLine();
					svrUrl = tr.ReadLine();
					tr.Close();
				}
			}
			catch {
			}

			m_mgr.ContactServer = svr;
			m_mgr.ContactURL = contact;
			// ManualURL is set only when the file supplied a third line, so without one the
			// manager's own value stays.
			if (svrUrl != null) {
				m_mgr.ManualURL = svrUrl;
			}
			
			m_mgr.Port = 0;
			m_mgr.UsePost = false;
			m_mgr.UseSSL = false;
			// Load runs before the remote call, so a saved key is available even when the service
			// is unreachable.
			Load();
			// GetObject only builds a proxy; the network contact happens at GetHardwareId, whose
			// failure is written to the console and leaves m_svrId empty.
			m_svc = (ILicenseService)Activator.GetObject(typeof(ILicenseService), url);
			
			try {
				m_svrId = m_svc.GetHardwareId();
				LogUtil.Log("Server Hardware ID = " + m_svrId);
			}
			catch(Exception err) {
				Console.WriteLine("Get Server ID Error: " + err.Message);
			}
			
			m_svc = null;
		}

		public bool HasKey
		{
			get { return (m_key == null) ? false : true; }
		}
		
		public string ServerId
		{
			get { return m_svrId; }
		}

		public string ClientId
		{
			get { return m_mgr.HardwareID; }
		}

		public string SerialNumber
		{
			get {
				string serNo = string.Empty;
				if (m_key != null) {
					serNo = m_key.SerialNumber;
				}
				return serNo;
			}
		}

		public string PartNumber
		{
			get {
				string pnNo = string.Empty;
				if (m_key != null) {
					pnNo = m_key.PartNumber;
				}
				return pnNo;
			}
		}

		/// <summary>
		/// Formats the 32-bit code as "hhhh-llll" in lowercase hex. For example, 0x0012ABCD gives
		/// high 0x12 and low "abcd", which builds "12-abcd" and is then left-padded to nine
		/// characters as "0012-abcd".
		/// </summary>
		public string ActivationCode
		{
			get {
				string actCode = string.Empty;
				if (m_key != null) {
					uint high = (m_key.ActivationCode >> 16);
					uint low = (m_key.ActivationCode & 0xffff);
					actCode = Convert.ToString(low, 16);
					while (actCode.Length < 4) {
						actCode = "0" + actCode;
					}
					actCode = Convert.ToString(high, 16) + "-" + actCode;
					while (actCode.Length < 9) {
						actCode = "0" + actCode;
					}
				}
				return actCode;
			}
		}

		public ClientKey ClientLicense
		{
			get { return m_key; }
		}

		public LicenseMgr LicenseManager
		{
			get	{ return m_mgr; }
		}

		public string WebResponse
		{
			get { return m_webResp; }
		}

		/// <summary>
		/// True only for 20-character serials with "SV" at positions 14–15 whose last three
		/// characters parse as an integer above 1. A count of 1 or a non-numeric tail means a
		/// client license; a null serial throws.
		/// </summary>
		public bool IsServerLicense(string serial)
		{
			bool isServer = false;

			if (serial.Length == 20) {
				string appNum = serial.Substring(14, 2);
				if (appNum.Equals("SV")) {
					appNum = serial.Substring(17);
					try {
						int num = int.Parse(appNum);
						if (num > 1) {
							isServer = true;
						}
					}
					catch {}
				}
			}

			return isServer;
		}

		/// <summary>
		/// Online registration. Server serials already on the service reuse its stored activation
		/// code and hardware ID; otherwise the code comes from the web registration through
		/// m_mgr.Register. The result is InvalidKey unless a nonzero code passes Validate and the
		/// matching store step succeeds.
		/// </summary>
		public RegisterResponses RegisterLicense(string serial, string part, string prodCode, string dealer, 
			string tech, NameValueCollection extra)
		{
			RegisterResponses res = RegisterResponses.InvalidKey;
			string hwId = m_mgr.HardwareID;
			bool isServer = false;
			uint actCode = 0;

			if (IsServerLicense(serial)) {
				hwId = m_svrId;
				isServer = true;
				
				try {
					m_svc = (ILicenseService)Activator.GetObject(typeof(ILicenseService), url);
					LicenseKey[] list = m_svc.GetLicenses();
					foreach (LicenseKey keyItem in list) {
						// A serial and part match makes the activation code nonzero, which skips
						// the web registration below.
						if (keyItem.SerialNumber.Equals(serial) && keyItem.PartNumber.Equals(part)) {
							actCode = keyItem.ActivationCode;
							hwId = keyItem.HardwareId;
							LogUtil.Log($"RegisterLicense: Serial Number '{serial}' already registered to Server");
							break;
						}
					}
				}
				catch(Exception err) {
				    LogUtil.Log("RegisterLicense: Server License Key Error: " + err.Message);
				}
				m_svc = null;
				LogUtil.Log("Registering Server Group License for Server ID: " + hwId);
			}
			
			if (actCode == 0) {
				string act = m_mgr.Register(serial, extra, part, dealer, tech, hwId);
				if (act != null && act.Length > 0) {
					LogUtil.Log("Web Register Response = " + act);
					string chk = act.ToLower();
					// Any reply containing "error" in any letter case is treated as a failure
					// message, not as a code.
					if (chk.IndexOf("error") >= 0) {
						res = RegisterResponses.WebError;
						m_webResp = act;
					}
					else {
						// Dashes are stripped before hex parsing, so "0012-abcd" becomes 0x12ABCD.
						// A parse failure leaves actCode at 0, which yields InvalidKey.
						string actHex = act.Replace("-", "");
						try {
							actCode = Convert.ToUInt32(actHex, 16);
						}
						catch {}
					}
				}
			}

			if (actCode != 0 && m_mgr.Validate(hwId, actCode, serial, part, prodCode, TEST_CODE)) {
				if (isServer == true) {
					res = RegisterServerLicense(hwId, serial, part, prodCode, actCode);
				}
				else {
					res = RegisterClientLicense(hwId, serial, part, prodCode, actCode);
				}
			}
			
			return res;
		}

		/// <summary>
		/// Register Client or Server Licenses
		/// </summary>
		/// <param name="serial">Serial Number</param>
		/// <param name="part">Part Number</param>
		/// <param name="prodCode">Product Code</param>
		/// <param name="actCode">Activation Code</param>
		/// <returns>Registration response</returns>
		public RegisterResponses RegisterLicense(string serial, string part, string prodCode, uint actCode)
		{
			RegisterResponses res = RegisterResponses.InvalidKey;
			string hwId = m_mgr.HardwareID;
			bool isServer = false /* Is Server License Check */;

			if (IsServerLicense(serial)) {  // serial number has SV in it...
				hwId = m_svrId;
				isServer = true;

				LogUtil.Log("Registering Server Group License for Server ID: " + hwId);
			}

			if (m_mgr.Validate(hwId, actCode, serial, part, prodCode, TEST_CODE)) {
				LogUtil.Log("LicenseClient.RegisterLicense Activation code is valid for " + serial);
				if (isServer == true) {
					res = RegisterServerLicense(hwId, serial, part, prodCode, actCode);
				}
				else {
					res = RegisterClientLicense(hwId, serial, part, prodCode, actCode);
				}
			}
			else {
				LogUtil.Log("LicenseClient.RegisterLicense Unable to validate code " + Convert.ToString(actCode, 16) + " for " + serial);
			}

			return res;
		}

		public RegisterResponses RegisterClientLicense(string hwId, string serial, string part, string prodCode, uint actCode)
		{
			RegisterResponses res = RegisterResponses.InvalidKey;
			LogUtil.Log("Registering Client/Standalone License");

			// Validated again here because this method is public and can be called directly.
			if (m_mgr.Validate(hwId, actCode, serial, part, prodCode, TEST_CODE)) {
				res = RegisterResponses.Success;
				m_key = new ClientKey();
				m_key.ClientId = hwId;
				m_key.ClientName = m_pcName;
				m_key.SerialNumber = serial;
				m_key.PartNumber = part;
				m_key.ProductCode = prodCode;
				m_key.ActivationCode = actCode;
				Save();
			}
			else {
				LogUtil.Log("LicenseClient.RegisterClientLicense Unable to validate activation code");
			}

			return res;
		}

		/// <summary>
		/// Runs two remote steps in order: RegisterKey records the license on the service, then
		/// ValidateKey checks a ClientKey whose ClientId is this machine and whose ServerId is
		/// hwId. The key is saved only if both return Success. After an exception the last response
		/// is returned, even if m_key was already replaced.
		/// </summary>
		public RegisterResponses RegisterServerLicense(string hwId, string serial, string part, string prodCode, uint actCode)
		{
			RegisterResponses res = RegisterResponses.InvalidKey;

			try {
				m_svc = (ILicenseService)Activator.GetObject(typeof(ILicenseService), url);
				string svrId = m_svc.GetHardwareId();

				res = m_svc.RegisterKey(hwId, serial, part, prodCode, actCode);
				if (res == RegisterResponses.Success) {
					m_key = new ClientKey();
					m_key.ActivationCode = actCode;
					m_key.ClientName = m_pcName;
					m_key.ClientId = m_mgr.HardwareID; // client id
					m_key.ServerId = hwId;		// server id
					m_key.SerialNumber = serial;
					m_key.PartNumber = part;
					m_key.ProductCode = prodCode;
					res = m_svc.ValidateKey(m_key);
					if (res == RegisterResponses.Success) {
						LogUtil.Log("LicenseClient.RegisterServerLicense Client Key added");
						Save();
					}
					else {
						LogUtil.Log("LicenseClient.RegisterServerLicense Unable to add client key");
					}
				}
				else {
					LogUtil.Log("LicenseClient.RegisterServerLicense Unable to register server key");
				}
			}
			catch(Exception err) {
				Console.WriteLine("RegisterLicense Error: " + err.Message);
			}
			m_svc = null;

			return res;
		}

		/// <summary>
		/// Validate the currently loaded license key.  If a product code has not
		/// been assigned in the key, you must call ValidateLicense(string) to provide
		/// this value.
		/// </summary>
		/// <returns>Registration response</returns>
		public RegisterResponses ValidateLicense(string productCode)
		{
			RegisterResponses res = RegisterResponses.InvalidKey;

			// update the product code of the loaded license key
			if (m_key != null) {
				m_key.ProductCode = productCode;
				res = ValidateLicense();
			}

			return res;
		}

		/// <summary>
		/// Validate the currently loaded license key.
		/// </summary>
		/// <returns>Registration response</returns>
		public RegisterResponses ValidateLicense()
		{
			RegisterResponses res = RegisterResponses.InvalidKey;

			try {
				if (m_key != null) {
					// Keys without a ServerId are standalone and checked locally; keys with one
					// are checked by the license service.
					if (m_key.ServerId == null || m_key.ServerId.Length == 0) {
						if (m_mgr.Validate(m_key.ClientId, m_key.ActivationCode, m_key.SerialNumber, m_key.PartNumber, m_key.ProductCode, TEST_CODE)) {
							res = RegisterResponses.Success;
						}
					}
					else {
						m_svc = (ILicenseService)Activator.GetObject(typeof(ILicenseService), url);
						string svrId = m_svc.GetHardwareId();
						res = m_svc.ValidateKey(m_key);
					}
				}

				// automatically save the validated license
				if (res == RegisterResponses.Success) {
					Save();
				}
			}
			catch(Exception err) {
				Console.WriteLine("ValidateLicense Error: " + err.Message);
			}
			m_svc = null;

			return res;
		}

		/// <summary>
		/// Deserializes the key only when the stored checksum equals LicenseMgr.CRC of the data; a
		/// mismatch or error leaves m_key unchanged. license.dat is read only when the registry
		/// subkey does not exist at all.
		/// </summary>
		internal void Load()
		{
			string name = KEY_NAME;
			if (m_appName != null && m_appName.Length > 0) {
				name = name + @"\" + m_appName;
			}
			RegistryKey key = Registry.CurrentUser.OpenSubKey(name, false);
			if (key != null) {
				try {
					byte[] data = (byte[])key.GetValue(KEY_DATA, null);
					uint tick = Convert.ToUInt32(key.GetValue(KEY_CHECK, 0));
	
					if (data != null && data.Length > 0 && tick == LicenseMgr.CRC(data)) {
						MemoryStream ms = new MemoryStream(data, false);
						BinaryFormatter fmt = new BinaryFormatter();
						m_key = (ClientKey)fmt.Deserialize(ms);
						ms.Close();
					}
				}
				catch{
				}
				key.Close();
			}
			else {
				string license = Application.StartupPath + @"\license.dat";
				if (File.Exists(license)) {
					try {
						m_key = new ClientKey();
	
						StreamReader reader = File.OpenText(license);
						// File lines in order: serial, activation code, part number, client ID.
						// Reading stops early at end of file, leaving later fields unset.
						for (int i = 0; i < 4; i++) {
							string line = reader.ReadLine();
							if (line == null) break;
							switch (i) {
								case 0:
									m_key.SerialNumber = line;
									break;
								case 1:
									ulong actCode = 0;
									try {
										string[] codePart = line.Split('-');
										// "12-abcd" gives (0x12 << 16) + 0xabcd = 0x12ABCD, and an
										// undashed line is parsed as one hex number. Bad input
										// leaves 0, and a value above 32 bits makes the conversion
										// below throw into the outer catch, keeping the partly
										// filled key.
										if (codePart.Length == 2) {
											uint numPart = Convert.ToUInt32(codePart[0], 16);
											actCode = (numPart << 16);
											numPart = Convert.ToUInt32(codePart[1], 16);
											actCode += numPart;
										}
										else if (codePart.Length == 1) {
											actCode = Convert.ToUInt64(line, 16);
										}
									}
									catch {}

									m_key.ActivationCode = Convert.ToUInt32(actCode);
									break;
								case 2:
									m_key.PartNumber = line;
									break;
								case 3:
									m_key.ClientId = line;
									break;
							}
						}
					}
					catch {}
				}
			}
		}

		/// <summary>
		/// Writes the serialized key and its checksum side by side so Load can reject data that no
		/// longer matches. Nothing is written when m_key is null.
		/// </summary>
		internal void Save()
		{
			string name = KEY_NAME;
			if (m_appName != null && m_appName.Length > 0) {
				name = name + @"\" + m_appName;
			}

			RegistryKey key = Registry.CurrentUser.CreateSubKey(name);
			if (key != null && m_key != null) {
				try {
					MemoryStream ms = new MemoryStream();
					BinaryFormatter fmt = new BinaryFormatter();
					fmt.Serialize(ms, m_key);
					byte[] data = ms.GetBuffer();
					// The checksum covers exactly the byte array stored next, which is the same
					// array Load recomputes on read.
					uint tick = LicenseMgr.CRC(data);
					key.SetValue(KEY_DATA, data);
					key.SetValue(KEY_CHECK, tick);
					key.Close();
				}
				catch {
				}
				key.Close();
			}
		}
	}
}
