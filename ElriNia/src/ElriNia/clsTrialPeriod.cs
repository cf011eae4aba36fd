using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;

using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// The trial period of one application. The first use is recorded, encrypted, under the
	/// application's CLSID key in HKLM and HKCU (the same key and value that the installer's
	/// TrialCheck writes for the desktop), with the last day of use and the number of starts. The
	/// trial is expired once the days have passed since the first use, when the clock is found set
	/// back before the last use, or when the application has been started more than the allowed
	/// number of times.
	/// </summary>
	public class clsTrialPeriod
	{
		/// <summary>
		/// The applications that have a trial period, each with its own key.
		/// </summary>
		public enum TrialApps
		{
			Cygnus,
			Cygnus_Sip,
			CygnusDesktop,
			OutlookAddin,
			OutlookV7,
			GenDragon,
			AddInForCygnus
		}

		// Registry value names, as the installer's TrialCheck uses them
		private const string INSTALL_DATE = "kdi.eoff";
		private const string LAST_DATE = "kdi.foff";
		private const string NUM_START_UPS = "kdi.yetr";

		// Password used for encrypting the registry values (shared with TrialCheck)
		private const string PASSWORD = "TRIAL_PASSWORD_PLACEHOLDER";

		private static readonly string[] appGuids = new string[] {
			@"Software\Classes\CLSID\{F9CA3594-9173-42C3-80E1-5D9B52E2059C}",
			@"Software\Classes\CLSID\{2C3AFDE3-AA13-41F5-B50A-32BAC067A1B5}",
			@"Software\Classes\CLSID\{541F8A55-0B87-409c-8AD5-835EFF47B44A}",
			@"Software\Classes\CLSID\{4049CDBD-7E6B-4A96-8AFF-AECA6A9FDDDC}",
			@"Software\Classes\CLSID\{CC051A17-596A-4955-8864-0894A1FC9F76}",
			@"Software\Classes\CLSID\{0215E28A-1A8C-4D6B-BB33-5CE990A9A9C8}",
			@"Software\Classes\CLSID\{66676B67-D68A-45F2-A115-190BC8FF1E0C}"
		};

		private TrialApps m_app;
		private int m_days;
		private int m_maxStartUps;
		private DateTime m_installDate;
		private int m_startUps;
		private bool m_clockBack;

		/// <summary>
		/// Records this start of the application and reads its trial state.
		/// </summary>
		/// <param name="app">The application</param>
		/// <param name="days">Length of the trial in days</param>
		/// <param name="maxStartUps">Number of starts allowed during the trial</param>
		public clsTrialPeriod(TrialApps app, int days, int maxStartUps)
		{
			m_app = app;
			m_days = days;
			m_maxStartUps = maxStartUps;
			DateTime now = DateTime.Now;

			RegistryKey hkcu = Registry.CurrentUser.CreateSubKey(appGuids[(int)app]);
			RegistryKey hklm = null;
			try
			{
				hklm = Registry.LocalMachine.CreateSubKey(appGuids[(int)app]);
			}
			catch (Exception ex)
			{
				LogUtil.Log("clsTrialPeriod: machine key not available: {0}", ex.Message);
			}

			try
			{
				// The first use: the earliest date stored in either key, or now.
				m_installDate = now;
				bool found = false;
				foreach (RegistryKey key in new RegistryKey[] { hklm, hkcu })
				{
					DateTime date;
					if (key != null && ReadDate(key, INSTALL_DATE, out date))
					{
						if (!found || date < m_installDate)
						{
							m_installDate = date;
						}
						found = true;
					}
				}
				if (m_installDate > now)
				{
					// a first use in the future means the clock was moved back
					m_clockBack = true;
				}

				DateTime last;
				if (ReadDate(hkcu, LAST_DATE, out last) && last > now)
				{
					m_clockBack = true;
				}

				string val = hkcu.GetValue(NUM_START_UPS, null) as string;
				int count;
				m_startUps = (val != null && int.TryParse(Decrypt(val), out count)) ? count : 0;
				m_startUps++;

				string install = Encrypt(m_installDate.Ticks.ToString());
				hkcu.SetValue(INSTALL_DATE, install);
				if (hklm != null)
				{
					try
					{
						hklm.SetValue(INSTALL_DATE, install);
					}
					catch (Exception ex)
					{
						LogUtil.Log("clsTrialPeriod: machine key not written: {0}", ex.Message);
					}
				}
				if (!m_clockBack)
				{
					hkcu.SetValue(LAST_DATE, Encrypt(now.Ticks.ToString()));
				}
				hkcu.SetValue(NUM_START_UPS, Encrypt(m_startUps.ToString()));
			}
			finally
			{
				hkcu.Close();
				if (hklm != null)
				{
					hklm.Close();
				}
			}
			LogUtil.Log("clsTrialPeriod({0}): first use {1}, start {2}, days left {3}", app, m_installDate, m_startUps, DaysLeft);
		}

		/// <summary>
		/// Whole days of the trial that remain, counting today; 0 once it has expired.
		/// </summary>
		public int DaysLeft
		{
			get
			{
				if (m_clockBack || m_startUps > m_maxStartUps)
				{
					return 0;
				}
				int used = (DateTime.Now.Date - m_installDate.Date).Days;
				return Math.Max(0, m_days - used);
			}
		}

		public bool TrialPeriodExpired
		{
			get { return DaysLeft <= 0; }
		}

		private static bool ReadDate(RegistryKey key, string name, out DateTime date)
		{
			date = DateTime.MinValue;
			string val = key.GetValue(name, null) as string;
			long ticks;
			try
			{
				if (val != null && long.TryParse(Decrypt(val), out ticks))
				{
					date = new DateTime(ticks);
					return true;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("clsTrialPeriod: unreadable {0}: {1}", name, ex.Message);
			}
			return false;
		}

		private static string Encrypt(string clearText)
		{
			byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
			return Convert.ToBase64String(Transform(clearBytes, true));
		}

		private static string Decrypt(string cipherText)
		{
			byte[] cipherBytes = Convert.FromBase64String(cipherText);
			return Encoding.Unicode.GetString(Transform(cipherBytes, false));
		}

		private static byte[] Transform(byte[] data, bool encrypt)
		{
			PasswordDeriveBytes byPass = new PasswordDeriveBytes(PASSWORD, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c });
			Rijndael alg = Rijndael.Create();
			alg.Key = byPass.GetBytes(32);
			alg.IV = byPass.GetBytes(16);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, encrypt ? alg.CreateEncryptor() : alg.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(data, 0, data.Length);
			cs.Close();
			return ms.ToArray();
		}
	}
}
