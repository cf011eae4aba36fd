/*
 * Stores the client's settings as public fields and persists them as XML, either to a file or to a
 * registry value named "Settings". Every path builds its own XmlSerializer over this type, so XML
 * written by the file, string or registry methods can be read back by either loader. Loaders start
 * from a default instance and return it unchanged when the source is missing or reading fails, so
 * callers always get a usable object. Errors are logged and swallowed, never thrown.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using Microsoft.Win32;
using TorvoTix.UdpEvent;
using ElriNia;


namespace ElriNia
{
	/// <summary>
	/// XmlSerializer reads and writes the public fields, and deserialization starts from these
	/// initializers. An element missing from the XML keeps its default value here.
	/// </summary>
	[Serializable]
	public class CygSettings
	{
		/// <summary>
		/// Connection endpoints for the server side; the port defaults apply whenever saved
		/// settings lack them.
		/// </summary>
		public bool		SipOnly = false;
		public string	ServerIP = string.Empty;
		public string	ServiceIP = string.Empty;
		public int		SipPort = 5080;
		public int		CtiPort = 8282;
		public int		LicensePort = 6080;
		public int		ServicePort = 8888;
		public int		OMPort = 8010;
		public string	OMUser = string.Empty;
		public string	OMPassword = string.Empty;

		public string	LocalIP = string.Empty;
		public string	LocalMAC = string.Empty;
		public string	LocalNIC = string.Empty;
		public string	UserName = string.Empty;
		public string	Password = string.Empty;
		public string	Extension = string.Empty;
		public string	CtiExtension = string.Empty;
		public bool		CtiMode = false;
		public bool		EnableSvc = false;
		public int		SystemMode = 0;
		public GuiMode 	WindowMode = GuiMode.Toolbar;
		public bool		UseNat = false;
		public bool		SipEncrypt = true;
		public string	PhoneType = "AJ-24";
		public bool		OptionModule = false;
		public bool		DssModule = false;
		public int		FontCode = 0;
		public string	AudioDeviceName = string.Empty;
		public string	SpecialAudioName = string.Empty;
		/// <summary>
		/// Starts as an empty array rather than null, so code reading a fresh instance can
		/// enumerate it without a null check.
		/// </summary>
		public string[]	SpecialSettings = new string[]{};

		public LicenseMode	License = LicenseMode.Value;

		public bool		ShowE911 = true;
		public bool		TrialMode = false;
		public int		RingVolume = 5;
		public bool		UseOffhookVolume = false; //Vox only
		public bool		CtiOnly = false;
		public bool		VerboseLogging = false;
		public bool		UseRemoteCallControl = false;

		/// <summary>
		/// Each Min/Max pair bounds a local port range; nothing in this class checks that Min does
		/// not exceed Max.
		/// </summary>
		public int		LocalSipPortMin = 5070;
		public int		LocalSipPortMax = 5197;
		public int		LocalRtpPortMin = 60000;
		public int		LocalRtpPortMax = 60254;
		public string	UncPath = string.Empty;
		public bool		UseCoreAudio = true;
		public bool		EnableCrm = false;
		public int      XmlPort = 80;
        public int      SecurePort = 443;

		/// <summary>
		/// Replaces the file with this object's XML. A failed delete is logged and the write is
		/// still attempted, because File.CreateText overwrites an existing file.
		/// </summary>
		public void Save(string fileName)
		{
			try
			{
				if (File.Exists(fileName))
				{
					FileInfo info = new FileInfo(fileName);
					// File.Delete throws on a read-only file, so the attribute is reset to Normal
					// first.
					if ((info.Attributes & FileAttributes.ReadOnly) != 0)
					{
						info.Attributes = FileAttributes.Normal;
					}
					File.Delete(fileName);
				}
			}
			catch(Exception exc)
			{
				LogUtil.Log(
                    "CygSettings.Save Error deleting file {0}: {1}",
                    fileName,
                    exc.Message
                    );
			}

			try
			{
				XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
				StreamWriter fileStream = File.CreateText(fileName);
				xmlSer.Serialize(fileStream, this);
				fileStream.Flush();
				fileStream.Close();
                fileStream.Dispose();
                fileStream = null;
			}
			catch(Exception exc)
			{
				LogUtil.Log("CygSettings.Save Error: " + exc.Message);
			}
		}

		/// <summary>
		/// A missing file or any read or parse error yields a default-valued instance instead of
		/// null.
		/// </summary>
		public static CygSettings Load(string fileName)
		{
			CygSettings ret = new CygSettings();
			try
			{
				if (File.Exists(fileName))
				{
					XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
					StreamReader fileStream = File.OpenText(fileName);
					ret = (CygSettings)xmlSer.Deserialize(fileStream);
					fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
				}
			}
			catch(Exception exc)
			{
                LogUtil.Log("CygSettings.Load Error: " + exc.Message);
			}
			return ret;
		}

        /// <summary>
        /// Deep copy by round-tripping through XML, so arrays such as SpecialSettings are not
        /// shared with the original. If serialization fails, the result is a fresh default
        /// instance, not a copy.
        /// </summary>
        public CygSettings Clone()
        {
            CygSettings ret = new CygSettings();
            try
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
                StringWriter wr = new StringWriter();
                xmlSer.Serialize(wr, this);
                StringReader rd = new StringReader(wr.ToString());
                ret = (CygSettings)xmlSer.Deserialize(rd);
            }
            catch (Exception exc)
            {
                LogUtil.Log("CygSettings.Clone Error: " + exc.Message);
            }
            return ret;
        }

		/// <summary>
		/// Returns the full XML text, or an empty string if serialization fails.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			try
			{
				XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
				StringWriter wr = new StringWriter();
				xmlSer.Serialize(wr, this);
				wr.Flush();
				wr.Close();
				ret = wr.ToString();
			}
			catch(Exception exc)
			{
				LogUtil.Log("CygSettings.Save Error: " + exc.Message);
			}
			return ret;
		}

		/// <summary>
		/// Writes the same XML that the file Save produces, as one string value under the given
		/// key.
		/// </summary>
		public void Save(RegistryKey root)
		{
			try
			{
				XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
				StringWriter wr = new StringWriter();
				xmlSer.Serialize(wr, this);
				string data = wr.ToString();
				root.SetValue("Settings", data);
			}
			catch(Exception exc)
			{
                LogUtil.Log("CygSettings.Save Error: " + exc.Message);
			}
		}

		public static CygSettings Load(RegistryKey root)
		{
			CygSettings ret = new CygSettings();
			try
			{
				XmlSerializer xmlSer = new XmlSerializer(typeof(CygSettings));
				// A missing value falls back to an empty string, which skips deserialization and
				// returns defaults. A non-string value makes the cast throw, which is caught and
				// logged.
				string data = (string)root.GetValue("Settings", string.Empty);
				if (data.Length > 0)
				{
					StringReader rd = new StringReader(data);
					ret = (CygSettings)xmlSer.Deserialize(rd);
				}
			}
			catch(Exception exc)
			{
				LogUtil.Log("CygSettings.Load Error: " + exc.Message);
			}
			return ret;
		}
	}
}
