/*
 * Holds the client's connection, account, audio and phone options as public fields with built-in
 * defaults, and persists them as XML either to a file or to a registry value named Settings. Every
 * path goes through XmlSerializer, so only public fields are stored, and a field that is absent
 * from the stored XML keeps the default set here. These methods never throw: failures are logged,
 * Load, Clone and the registry loader fall back to a fresh instance with default values, and
 * ToString returns an empty string.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// XmlSerializer relies on the implicit public parameterless constructor and on the public
	/// fields, so a new setting must be a public read-write field or property to be saved.
	/// </summary>
	[Serializable]
    public class CygSettings
    {
        //DEFAULT SETTINGS
        public string ServerIP = string.Empty;
        public string ServiceIP = string.Empty;
        public int SipPort = 5080;
        public int CtiPort = 8282;
        public int LicensePort = 6080;
        public int ServicePort = 8888;
        public int OMPort = 8010;

        public string OMUser = string.Empty;
        public string OMPassword = string.Empty;

        public string LocalIP = string.Empty;
        public string LocalMAC = string.Empty;
        public string LocalNIC = string.Empty;

        public string UserName = string.Empty;
        public string Password = string.Empty;
        public string Extension = string.Empty;
        public string CtiExtension = string.Empty;

        public GuiMode WindowMode = GuiMode.Toolbar;
        public bool SipEncrypt = true;

        public string PhoneType = "AJ-24";
        public string AudioDeviceName = string.Empty;
        public string SpecialAudioName = string.Empty;
        public string[] SpecialSettings = new string[0];

        public bool SipOnly = false;
        public bool CtiMode = true;
        public bool EnableSvc = false;
        public int SystemMode = 0;
        public bool UseNat = false;
        public LicenseMode License = LicenseMode.Value;
        public bool OptionModule = false;
        public bool DssModule = false;
        public bool ShowE911 = true;
    	public int FontCode = 0;
        public bool TrialMode = false;
        public int RingVolume = 5;
        /// <summary>
        /// By default, local SIP ports span 5070 to 5197 and RTP ports span 60000 to 60254.
        /// </summary>
        public int LocalSipPortMin = 5070;
        public int LocalSipPortMax = 5197;
        public int LocalRtpPortMin = 60000;
        public int LocalRtpPortMax = 60254;
    	public bool UseOffhookVolume = false;
    	public bool CtiOnly = false;
    	public bool VerboseLogging = false;
    	public bool UseRemoteCallControl = false;
        public bool UseCoreAudio = false;
        public string UncPath = string.Empty;

        //METHODS
        // Used to save setting to disk
        public void Save(string fileName)
        {
            // A read-only file is first made Normal, since File.Delete fails on read-only files. A
            // failure here is only logged, and the write below still runs.
            try
            {
                if (File.Exists(fileName))
                {
                    FileInfo file = new FileInfo(fileName);
                    if ((file.Attributes & FileAttributes.ReadOnly) != 0)
                    {
                        file.Attributes = FileAttributes.Normal;
                    }

                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Save Error deleting file {0}: {1}", fileName, ex.Message);
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CygSettings));
                // CreateText creates the file or truncates an existing one, so the write replaces
                // any previous content.
                StreamWriter sWriter = File.CreateText(fileName);
                serializer.Serialize(sWriter, this);
                sWriter.Flush();
                sWriter.Close();
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Save Error: " + ex.Message);
            }
        }

        // Static Loader
        // can be used to load settings from a file
        public static CygSettings Load(string fileName)
        {
            // Starts from defaults, so a missing file or a parse error returns a usable object
            // rather than null.
            CygSettings settings = new CygSettings();
            try
            {
                if (File.Exists(fileName))
                {
                    XmlSerializer serializer1 = new XmlSerializer(typeof(CygSettings));
                    StreamReader sReader = File.OpenText(fileName);
                    settings = (CygSettings)serializer1.Deserialize(sReader);
                    sReader.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Load Error: " + ex.Message);
            }
            return (settings);
        }

        //Clone Method used to copy the current object
        public CygSettings Clone()
        {
            // Makes a deep copy by XML round trip: it serializes into a string and then
            // deserializes a new instance, so the clone shares no arrays, such as SpecialSettings,
            // with the original.
            CygSettings settings = new CygSettings();

            try
            {
                XmlSerializer serializer1 = new XmlSerializer(typeof(CygSettings));
                StringWriter sWriter = new StringWriter();
                serializer1.Serialize(sWriter, this);

                StringReader sReader = new StringReader(sWriter.ToString());
                settings = (CygSettings)serializer1.Deserialize(sReader);
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Clone Error: " + ex.Message);
            }
            return (settings);
        }

        //Convert Object to string.
        public override string ToString()
        {
            // Returns the full XML text of the settings, or an empty string when serialization
            // fails.
            string retVal = string.Empty;
            try
            {
                XmlSerializer serializer1 = new XmlSerializer(typeof(CygSettings));
                StringWriter sWriter = new StringWriter();
                serializer1.Serialize(sWriter, this);
                sWriter.Flush();
                sWriter.Close();
                retVal = sWriter.ToString();
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Save Error: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Writes the XML as a single string value named Settings under the given key. The caller
        /// owns the key and must have opened it writable; otherwise SetValue throws, and the error
        /// is only logged.
        /// </summary>
        public void Save(RegistryKey root)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CygSettings));
                var sWriter = new StringWriter();
                serializer.Serialize(sWriter, this);
                string temp = sWriter.ToString();
                root.SetValue("Settings", temp);
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Save Error: " + ex.Message);
            }
        }

        public static CygSettings Load(RegistryKey root)
        {
            CygSettings settings = new CygSettings();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CygSettings));
                // A missing value returns string.Empty, so Length is 0 and the defaults are
                // returned unchanged. A value of another type makes the cast throw, which is
                // logged and also yields defaults.
                string temp = (string)root.GetValue("Settings", string.Empty);
                if (temp.Length > 0)
                {
                    StringReader sReader = new StringReader(temp);
                    settings = (CygSettings)serializer.Deserialize(sReader);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CygSettings.Load Error: " + ex.Message);
            }

            return settings;
        }
    }
}
