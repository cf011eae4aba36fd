/*
 * Records and reads a first-run timestamp for one of three applications, kept encrypted in the
 * registry under both the current-user and local-machine hives. The constructor picks the
 * application and fills the list of registry paths, which the enum value indexes. SetInstallDate
 * prefers the machine-wide value and falls back to the per-user one. If neither exists, it creates
 * a value from the current time, then copies whichever value it used into the hive that lacks it.
 * Values are tick counts as text, Rijndael-encrypted under a key and IV derived from a fixed
 * password and salt, then Base64-encoded; Decrypt reverses each step.
 */
using System;
using System.Collections.Specialized;
using System.IO ;
using System.Text ;
using System.Windows.Forms;
using System.Configuration.Install ;
using Microsoft.Win32;
using System.Security.Cryptography;
using Constants;
using Localization;

namespace CustomInstaller
{
    /// <summary>
    /// Constructs and manages the trial timer for our Desktop
    /// </summary>
    public class TrialCheck {
        /// <summary>
        /// Enumerated list of apps
        /// </summary>
        public enum TrialApps {
            /// <summary>
            /// The integer value of each member indexes appGuids, so this order must match the
            /// order of the Add calls in loadGUIDS; PCAttendantIPKII is 0 and uses the first path.
            /// </summary>
            PCAttendantIPKII,
            PCAssistantIPKII,
            CygnusDesktop
        };

        #region Constants

        // These strings are for the registry keys
        private const string INSTALL_DATE = "kdi.eoff";
        private const string LAST_DATE = "kdi.foff";
        private const string NUM_START_UPS = "kdi.yetr";
        private const string DAYS_LEFT = "kdi.woo";

        // Password used for encrypting the registry values
        private const string PASSWORD = "TRIAL_PASSWORD_PLACEHOLDER";

        #endregion

        #region Private Members

        // Specify which app we are monitoring
        internal TrialApps m_currentApp = TrialApps.CygnusDesktop;

        // Is the reminder to be shown
        internal bool m_showReminder = false;
        #endregion

        // Collection of app GUIDS for the different registry entries
        internal StringCollection appGuids;
        /// <summary>
        /// Set by SetInstallDate to the current-user subkey and closed before that method returns,
        /// so it is not usable afterwards.
        /// </summary>
        internal RegistryKey key;

        #region Constructor

        /// <summary>
        /// Constructor should decide which app we're acting on
        /// </summary>
        /// <param name="app">The current application</param>
        public TrialCheck(TrialApps app) {
            m_currentApp = app;
            // Must run before SetInstallDate, which indexes appGuids.
            loadGUIDS();
        }
        #endregion

        /// <summary>
        /// Ensure that we have an install date
        /// </summary>
        /// <returns></returns>
        internal DateTime SetInstallDate()
        {
            // Returned unchanged when the stored value does not decrypt to a parsable tick count.
            DateTime iDate = DateTime.Now;

            long ticks = 0;
            // CreateSubKey opens the subkey or creates it when absent; writing under LocalMachine
            // can throw when the process lacks write access there.
            key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(appGuids[(int)m_currentApp]);
            RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(appGuids[(int)m_currentApp]);
            // The "as string" cast yields null both for a missing value and for a non-string
            // value, so both count as absent.
            string val = hklm.GetValue(INSTALL_DATE, null) as string;
            if (val == null)
            {
                val = key.GetValue(INSTALL_DATE, null) as string;
                if (val == null)
                {
                    val = Encrypt(DateTime.Now.Ticks.ToString());
                    key.SetValue(INSTALL_DATE, val);
                }
                else
                {
                    // Decrypt throws on text that is not valid Base64 or fails to decrypt, and
                    // nothing here catches it. A per-user date later than now is swapped for the
                    // current time before it is copied to the machine hive.
                    if (Int64.TryParse(Decrypt(val), out ticks))
                    {
                        if (ticks > DateTime.Now.Ticks)
                        {
                            val = Encrypt(DateTime.Now.Ticks.ToString());
                        }
                    }
                }
                hklm.SetValue(INSTALL_DATE, val);
            }
            else
            {
                // The machine value takes precedence; the per-user copy is written only when it is
                // missing, never overwritten.
                if (key.GetValue(INSTALL_DATE, null) == null)
                {
                    key.SetValue(INSTALL_DATE, val);
                }
            }
            key.Close();
            hklm.Close();
            // Example: if val decrypts to "638000000000000000", the result is the DateTime with
            // that many ticks.
            if (Int64.TryParse(Decrypt(val), out ticks))
            {
                iDate = new DateTime(ticks);
            }
            return iDate;
        }


        #region Private Methods

        /// <summary>
        /// Load the Desktop GIUIDs
        /// </summary>
        private void loadGUIDS() {

            appGuids = new StringCollection(  );

            appGuids.Add(@"Software\Classes\CLSID\{DE48455D-B1BB-466D-A929-5B09E2064809}");

            appGuids.Add(@"Software\Classes\CLSID\{1B9346B5-A5A4-473F-901C-9C97272113B0}");
            appGuids.Add(@"Software\Classes\CLSID\{541F8A55-0B87-409c-8AD5-835EFF47B44A}");
        }


        /// <summary>
        /// Encrypt the string
        /// </summary>
        /// <param name="clearText"></param>
        /// <returns></returns>
        private string Encrypt(string clearText) {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText) ;
            // Encrypt and Decrypt derive the same key and IV because they use the same password
            // and salt and take 32 bytes and then 16 bytes in the same order. Each GetBytes call
            // continues the derived stream, so swapping the calls changes both values.
            PasswordDeriveBytes byPass = new PasswordDeriveBytes(PASSWORD, new byte[] {0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c} ) ;
            byte[] encData = Encrypt(clearBytes, byPass.GetBytes(32), byPass.GetBytes(16));
            return Convert.ToBase64String(encData);
        }

        /// <summary>
        /// Encrypts data with the provided key and Iv
        /// </summary>
        /// <param name="clearData"></param>
        /// <param name="Key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
        private byte[]  Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            // A 32-byte key selects 256-bit Rijndael; the 16-byte IV matches the default 128-bit
            // block.
            Rijndael alg = Rijndael.Create();
            alg.Key = Key ;
            alg.IV = IV ;
            CryptoStream cs = new CryptoStream( ms, alg.CreateEncryptor(), CryptoStreamMode.Write) ;
            cs.Write(clearData, 0, clearData.Length);
            // Closing flushes the final padded block, so ToArray must come after Close.
            cs.Close();
            byte[] enData = ms.ToArray();
            return enData;
        }

        /// <summary>
        /// Decrypt the string
        /// </summary>
        /// <param name="cipherText"></param>
        /// <returns></returns>
        private string Decrypt(string cipherText) {
            byte[] cipherBytes = Convert.FromBase64String(cipherText) ;
            PasswordDeriveBytes byPass = new PasswordDeriveBytes(PASSWORD, new byte[] {0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c} ) ;
            byte[] decData = Decrypt(cipherBytes, byPass.GetBytes(32), byPass.GetBytes(16));
            // Encrypt used Encoding.Unicode, two bytes per character, so the same encoding is
            // needed here to recover the text.
            return Encoding.Unicode.GetString(decData);
        }

        /// <summary>
        /// Decrypts data using the provided Key and IV
        /// </summary>
        /// <param name="cipherData"></param>
        /// <param name="Key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
        private byte[]  Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key ;
            alg.IV = IV ;
            // Decryption also uses Write mode: ciphertext goes in and plaintext collects in ms.
            // Close checks the padding and throws if the data or key is wrong.
            CryptoStream cs = new CryptoStream( ms, alg.CreateDecryptor(), CryptoStreamMode.Write) ;
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            byte[] decData = ms.ToArray();
            return decData;
        }
        #endregion

    }
}
