/*
 * Normalises phone numbers against per-country display masks, loads the telephony configuration
 * and INI options at startup, writes settings back to disk, and loads and saves the user list. A
 * number is first reduced to its dialable characters. The code then tries the home-country masks
 * in `maskList`, stripping dialing prefixes as needed, and falls back to matching an international
 * country code. Mask lists are built on first use and cached in `CountryMaskList` by country code.
 * `settings` is replaced by `loadConfig` and must exist before numbers are formatted. Saves are
 * batched: `saveSettings` sets `saveNeeded` under `SaveLock` and queues one delayed worker, so
 * several calls close together produce a single write.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ElriNia.ICtiManager, ElriNia.ElriNiaManager, ElriNia.IPhoneMsgServer, ElriNia.IProfilesManager
    {
        #region Phone Number Formatting

        /// <summary>
        /// Returns the number either unchanged, reduced to bare digits, formatted by a home-country
        /// mask, or as "+cc " followed by a country-formatted remainder. Numbers no longer than
        /// `settings.DialPlanLength` count as internal and skip mask matching. `prefixExtra` lets
        /// the search drop unknown leading digits and keeps surplus digits in front of the masked
        /// part. `dev` is only used in the verbose log line.
        /// </summary>
        public static string formatPhoneNumber(string original, bool prefixExtra, bool verbose, string dev)
        {
            string formatted = original;
            // sometimes Outlook sends over names with phone numbers
            // skip the first character
            bool intl = false;
            if (char.IsLetter(formatted[0]) && formatted.Length > 1)
            {
                formatted = formatted.Substring(1);
            }
            // A leading '+' is removed and remembered as international. The '+' is dropped even
            // when the number turns out to be short and is returned without formatting.
            if (formatted[0] == '+')
            {
                intl = true;
                formatted = formatted.Substring(1);
            }

            // Extension-length input, after the stripping above, is returned as is.
            if (formatted.Length > CtiManager.settings.DialPlanLength)
            {
                StringBuilder digits = new StringBuilder();
                char[] chars = null;

                // separate the digits from the passed in number
                chars = formatted.ToCharArray();
                // Only digits, '#' and '*' survive, so "(555) 123-4567" becomes "5551234567".
                for (int i = 0; i < chars.Length; i++)
                {
                    if (char.IsDigit(chars[i]) || chars[i] == '#' || chars[i] == '*')
                    {
                        digits.Append(chars[i]);
                    }
                }

                // The home-country masks are loaded on the first call, or whenever `maskList` is
                // still empty.
                if (maskList == null || maskList.Count == 0)
                {
                    loadMaskList();
                }
                
                string temp = digits.ToString();
                ElriNia.PhoneMask mask = null;
                // If stripping the punctuation brings the length down to the dial plan, the else
                // branch returns the bare digits. With a dial plan of 4, "12-34" becomes "1234".
                if (temp.Length > CtiManager.settings.DialPlanLength)
                {
                    if (!intl)
                    {

                        // `findBestMask` takes the first home mask that matches, so mask order in
                        // the list decides ties.
                        mask = findBestMask(temp);
                        // Each pass tries, in order: the country's international (IDD) prefix,
                        // then its long-distance (NDD) prefix, then a site access code or a single
                        // leading digit. The loop ends as soon as a mask matches or the number is
                        // no longer than the dial plan.
                        while (mask == null && temp.Length > CtiManager.settings.DialPlanLength)
                        {
                            if (curCountry != null)
                            {
                                if (curCountry.IsInternational(temp))
                                {
                                    // After the IDD prefix is removed, the loop exits with `mask`
                                    // still null and `intl` set, which sends the number to the
                                    // country-code search below.
                                    temp = curCountry.RemoveIDD(temp);
                                    intl = true;
                                    break;
                                }
                                else if (curCountry.IsLongDistance(temp))
                                {
                                    // After the NDD prefix is removed, only one more home-mask
                                    // attempt is made. The access-code stripping is not tried
                                    // after this.
                                    temp = curCountry.RemoveNDD(temp);
                                    mask = findBestMask(temp);
                                    break;
                                }
                            }
                            else
                            {
                                LogUtil.Log("Current Country is NULL!");
                                // The loop goes on to the access-code step in this pass even
                                // though the country lookup was unavailable.
                                GetTranslateCaps();
                            }

                            if (temp.Length <= CtiManager.settings.DialPlanLength)
                            {
                                break;
                            }

                            // remove site specific localAccess codes 
                            bool prefix = prefixExtra;
                            // If no access code matches, one leading digit is removed, but only
                            // when `prefixExtra` is set. Otherwise the loop stops.
                            int len = 1;
                            if (localAccess.Length > 0 && temp.StartsWith(localAccess))
                            {
                                prefix = true;
                                len = localAccess.Length;
                            }
                            // This check runs after the local one, so if both codes match, the
                            // long-distance code's length is the one stripped.
                            if (longDistAccess.Length > 0 && temp.StartsWith(longDistAccess))
                            {
                                prefix = true;
                                len = longDistAccess.Length;
                            }

                            if (!prefix)
                            {
                                break;
                            }

                            // With `localAccess` "9" and temp "95551234567", the next attempt is
                            // made on "5551234567".
                            temp = temp.Substring(len);
                            mask = findBestMask(temp);
                        }
                    }

                    if (mask == null)
                    {
                        // Country-code matching applies only to numbers longer than 10 digits or
                        // already marked international. The first entry in `CountryCodes` that
                        // prefixes the digits wins, so with overlapping codes the list order
                        // matters.
                        if (temp.Length > 10 || intl)
                        {
                            ElriNia.CountryCodeList ccList = settings.CountryCodes;
                            foreach (ElriNia.CountryDialCode cd in ccList)
                            {
                                if (temp.StartsWith(cd.CountryCode))
                                {
                                    formatted = "+" + cd.CountryCode + " ";
                                    temp = temp.Substring(cd.CountryCode.Length);

                                    // The mask list for a foreign country is loaded into
                                    // `CountryMaskList` on demand. It is not assigned to
                                    // `maskList` unless that country equals `countryCode`.
                                    if (!CtiManager.CountryMaskList.ContainsKey(cd.CountryCode))
                                    {
                                        LoadMaskList(cd.CountryCode);
                                    }
                                    mask = FindBestMask(cd.CountryCode, temp);
                                    if (mask != null)
                                    {
                                        // If no mask matches the remainder, the digits after "+cc
                                        // " are left unformatted.
                                        temp = mask.formatNumber(temp);
                                    }
                                    formatted += temp;
                                    // This return skips the verbose logging further down.
                                    return formatted;
                                }
                            }
                        }
                    }

                    if (mask != null)
                    {
                        StringBuilder formattedNumber = new StringBuilder(mask.length());
                        // look for extra digits that were added by the PBX, if
                        // this option is enabled
                        if (temp.Length > mask.digitCount())
                        {
                            if (prefixExtra)
                            {
                                try
                                {
                                    // The split length comes from temp, the digits left after
                                    // stripping. With 12 digits left and a 10-digit mask, the
                                    // first 2 go in front unformatted: "91" followed by the
                                    // formatted "5551234567". Both Substring calls use the same
                                    // length, so if one throws, nothing is prefixed and temp is
                                    // left whole.
                                    formattedNumber.Append(temp.Substring(0, temp.Length - mask.digitCount()));
                                    temp = temp.Substring(temp.Length - mask.digitCount());
                                }
                                catch( System.Exception err)
                                {
                                    LogUtil.Log("Format Phone Number Exception: {0}", err.Message);  
                                }
                            }
                        }
                        // Surplus digits are only split off when `prefixExtra` is set. Otherwise
                        // the whole of temp is handed to `formatNumber`.
                        formattedNumber.Append(mask.formatNumber(temp));
                        formatted = formattedNumber.ToString();
                        if (verbose)
                        {
                            // Only results that differ from the caller's input are logged.
                            if (!formatted.Equals(original))
                            {
                                LogUtil.Log("{0} formatPhoneNumber {1} with mask {2} result = {3}", dev, original, mask, formatted);
                            }
                        }
                    }
                }
                else
                {
                    return temp;
                }
            }

            // This is reached for short input, and also when no mask or country code matched, in
            // which case the letter- and '+'-stripped text is returned with its punctuation
            // intact.
            return formatted;
        }

        /// <summary>
        /// The first letter or digit of each part keeps its case and everything after it is
        /// lowercased. Whitespace or a comma starts a new part. For example "SMITH, JOHN" becomes
        /// "Smith, John" and "O'BRIEN" becomes "O'brien". Leading punctuation such as "(" does not
        /// end the capital position.
        /// </summary>
        public static string formatName(string name)
        {
            // capitalize the first letter of each name part
            // then force the rest of the letter to lower case
            bool capToLower = true;
            char[] chars = name.ToCharArray();
            StringBuilder builder = new StringBuilder();
            for (int idx = 0; idx < chars.Length; idx++)
            {
                if (capToLower)
                {
                    builder.Append(chars[idx]);  // leave the current case for the first character
                    if (char.IsLetterOrDigit(chars[idx]))
                    {
                        capToLower = false;
                    }
                }
                else
                {
                    builder.Append(char.ToLower(chars[idx]));
                }
                // whitespace and commas start a new name part
                if (char.IsWhiteSpace(chars[idx]) || chars[idx] == ',')
                {
                    capToLower = true;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Performs a linear first-match search of the home-country `maskList`, returning null when
        /// nothing matches.
        /// </summary>
        protected internal static ElriNia.PhoneMask findBestMask(string digits)
        {
            int count = 0;
            ElriNia.PhoneMask temp = null;
            ElriNia.PhoneMask selected = null;
            for (count = 0; count < maskList.Count; count++)
            {
                temp = maskList[count];
                if (temp.isMatch(digits))
                {
                    selected = temp;
                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// Works like `findBestMask` but on a cached country list. It returns null if that country
        /// has not been loaded with `LoadMaskList`.
        /// </summary>
        protected internal static ElriNia.PhoneMask FindBestMask(string country, string digits)
        {
            ElriNia.PhoneMask temp = null;
            ElriNia.PhoneMask selected = null;
            if (CtiManager.CountryMaskList.ContainsKey(country))
            {
                List<ElriNia.PhoneMask> list = CtiManager.CountryMaskList[country];
                for (int idx = 0; idx < list.Count; idx++)
                {
                    temp = list[idx];
                    if (temp.isMatch(digits))
                    {
                        selected = temp;
                        break;
                    }
                }
            }

            return selected;
        }

        protected internal static void loadMaskList()
        {
            if (maskList == null || maskList.Count == 0)
            {
                // `countryCode` is converted to text to key the cache, and the cached list then
                // becomes the home `maskList`.
                LoadMaskList(countryCode.ToString());
                if (CtiManager.CountryMaskList.ContainsKey(countryCode.ToString()))
                {
                    maskList = CtiManager.CountryMaskList[countryCode.ToString()];
                }
            }
        }

        /// <summary>
        /// Builds and caches the mask list for one country code once. Later calls for the same key
        /// do nothing.
        /// </summary>
        protected internal static void LoadMaskList(string country)
        {
            if (!CtiManager.CountryMaskList.ContainsKey(country))
            {
                int ccode = 0;
                // A non-numeric key such as "Default" leaves `ccode` at 0, which selects the
                // generic built-in masks below.
                int.TryParse(country, out ccode);

                StringCollection masks = GetAllMasks(country);
                if (masks == null || masks.Count == 0)
                {
                    // Configured "Default" masks are used when the country has none of its own,
                    // but they are still cached under the requested country's key.
                    masks = GetAllMasks("Default");
                }

                if (masks != null && masks.Count > 0)
                {
                    phoneMask = masks[0];
                    // The configured masks are joined into one ';'-separated string without
                    // doubling a ';' that an entry already ends with.
                    for (int idx = 1; idx < masks.Count; idx++)
                    {
                        if (!phoneMask.EndsWith(";"))
                        {
                            phoneMask += ';';
                        }
                        phoneMask += masks[idx];
                    }
                }
                else
                {
                    // default to a US format
                    if (ccode == 1)
                    {
                        phoneMask = "(nnn) nnn-nnnn;nnn-nnnn;n-nnnn";
                    }
                    else if (ccode == 61)
                    {
                        // Australia
                        phoneMask = "04nn nnn nnn;nnnn nnnn;nn nnnn nnnn;n nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
                    }
                    else if (ccode == 64)
                    {
                        // NZ
                        phoneMask = "02n n?;08nn ?;05nn ?;00nn ?;03 n?;04 n?;06 n?; 07 n?;09 n?";
                    }
                    else if (ccode == 81)
                    {
                        // Japan
                        phoneMask = "050-nnnn-nnnn;070-nnnn-nnnn;080-nnnn-nnnn;090-nnnn-nnnn;nn-nnnn-nnnn;nn-nnnn-?";
                    }
                    else if (ccode == 44)
                    {
                        // UK
                        phoneMask = "(0nnnn) n?;(nnnn) n?";
                    }
                    else
                    {
                        phoneMask = "(nn) nnnn nnnn;(n) nnnn nnnn;nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
                    }
                }

                // `settings.PhoneNumberMasks` is overwritten each time a country is loaded, so it
                // holds whichever country was loaded last.
                settings.PhoneNumberMasks = phoneMask;
                LogUtil.Log("Phone Mask for country {0} = {1}", country, phoneMask);
                // Each ';'-separated part becomes one `PhoneMask`, and the list keeps the string's
                // order, which is the order the first-match lookups try them in.
                string[] holder = phoneMask.Split(new char[] { ';' });
                ElriNia.PhoneMask tempMask = null;
                List<ElriNia.PhoneMask> storageList = new List<ElriNia.PhoneMask>(holder.Length);
                for (int count = 0; count < holder.Length; count++)
                {
                    tempMask = new ElriNia.PhoneMask(holder[count]);
                    storageList.Add(tempMask);
                }
                CtiManager.CountryMaskList.Add(country.ToString(), storageList);

                // Loading the home country here also sets `maskList`, so a later `loadMaskList`
                // finds it non-empty.
                if (ccode == countryCode)
                {
                    maskList = storageList;
                }
            }
        }
        #endregion

        #region Logging Functions
        /// <summary>
        /// Writes a line device's capabilities to the log, one field per line. Bit-flag fields are
        /// printed in hexadecimal.
        /// </summary>
        static void dumpLineCaps(MimeVio.ILineCapabilities caps)
        {
           
            log("Line Capabilities");
            log("Permanent ID = " + caps.PermanentLineID);
            log("Name = " + caps.LineName);
            log("Address Modes = " + Convert.ToString(caps.AddressModes, 16));
            log("Num Addresses = " + caps.NumAddresses);
            log("Bearer Modes = " + Convert.ToString(caps.BearerMode, 16));
            log("Max Rate = " + caps.MaxRate);
            log("Media Modes = " + Convert.ToString(caps.MediaModes, 16));
            log("GenToneModes = " + Convert.ToString(caps.GenToneModes, 16));
            log("GenMaxFreq = " + caps.GenToneMaxNumFreq);
            log("GenDigitModes = " + Convert.ToString(caps.GenDigitModes, 16));
            log("MonToneMaxFreq = " + caps.MonToneMaxNumFreq);
            log("MonToneMaxEntries = " + caps.MonToneMaxNumEntries);
            log("MonDigitModes = " + Convert.ToString(caps.MonDigitModes, 16));
            log("GatherMinTO = " + caps.GatherDigitsMinTimeout);
            log("GatherMaxTO = " + caps.GatherDigitsMaxTimeout);
            log("MedCtlDigitMaxSize = " + caps.MedCtlDigitMaxListSize);
            log("MedCtlToneMaxSize = " + caps.MedCtlTonesMaxListSize);
            log("MedCtlMediaMaxSize = " + caps.MedCtlMediaMaxListSize);
            log("MedCtlCallStateMaxSize = " + caps.MedCtlCallStateMaxListSize);

            log("DeviceFlags = " + Convert.ToString(caps.DevCapFlags, 16));
            log("MaxActive = " + caps.getMaxNumActCalls(0));

            log("AnswerMode = " + Convert.ToString(caps.AnswerMode, 16));
            log("RingModes = " + Convert.ToString(caps.getRingModes(0), 16));
            log("LineStates = " + Convert.ToString(caps.LineStates, 16));
            // The minimum, maximum and default dial parameter sets are printed with the same four
            // fields.
            MimeVio.ILineDialParams dial = caps.MinDialParams;
            log("MinDialParams");
            log("  DialPause = " + dial.DialPause);
            log("  DialSpeed = " + dial.DialSpeed);
            log("  DigitDuration = " + dial.DigitDuration);
            log("  WaitForDialTone = " + dial.WaitForDialtone);

            dial = caps.MaxDialParams;
            log("MaxDialParams");
            log("  DialPause = " + dial.DialPause);
            log("  DialSpeed = " + dial.DialSpeed);
            log("  DigitDuration = " + dial.DigitDuration);
            log("  WaitForDialTone = " + dial.WaitForDialtone);

            dial = caps.DefaultDialParams;
            log("DefaultDialParams");
            log("  DialPause = " + dial.DialPause);
            log("  DialSpeed = " + dial.DialSpeed);
            log("  DigitDuration = " + dial.DigitDuration);
            log("  WaitForDialTone = " + dial.WaitForDialtone);

            log("NumTerminals = " + caps.NumTerminals);
            log("LineFeatures = " + Convert.ToString(caps.LineFeatures, 16));
            log("SettableStatus = " + Convert.ToString(caps.SettableDevStatus, 16));
        }
        #endregion
        #region Load Config
               
        // called from Service class to load the config file and then register
        // devices
        public static bool loadConfig(FileInfo cfg)
        {
            // Selects the PBX type from the provider and the INI file, reads the telephony
            // options, then replaces `settings` with the saved configuration or defaults. It
            // returns true only if `cfg` exists. Even when it doesn't, `settings` is still set to
            // the defaults for the chosen PBX.
            bool result = false;
            // These flags are set from `currentProvider` before the INI file is read, and they
            // override the PBX type read from it.
            bool p10 = false;
            bool csta = false;                        
            bool misc = false;
            
            // read the interal settings that are stored in config.ini
            string ifile;
                                 
            // `cygnusSettings` is created on first use with the current `xmlPort`.
            if (cygnusSettings == null)
            {
                cygnusSettings = new ElriNia.CygSettings();
                cygnusSettings.XmlPort = xmlPort;
            }
            
            if (string.Compare(currentProvider, "Cygnus", true) == 0)
            {
                if (cygnusSettings.PhoneType.StartsWith("AJ"))
                {
                    p10 = true;
                }
                misc = true;
            }
            else if (string.Compare(currentProvider, "Aspire", true) == 0)
            {
                csta = true;
            }
            else if (currentPbx != ElriNia.PbxType.ACSLinux)
            {
                GetPbxIp();                
            }
            
            // ACSLinux remains the PBX type when there is no INI file or its PbxType value doesn't
            // parse.
            ElriNia.PbxType pbx = ElriNia.PbxType.ACSLinux;
            try
            {
                Assembly exe = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(exe.Location);
                // Config.ini beside the executing assembly is preferred, with SvcConfig.ini as the
                // fallback.
                ifile = Path.Combine(fi.Directory.FullName, "Config.ini");
                if (!File.Exists(ifile))
                {
                    ifile = Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                }
                if (File.Exists(ifile))
                {
                    WinUtils.IniFile ini = new WinUtils.IniFile(ifile);
                    string pbxStr = ini.ReadString("Connection", "PbxType", "SV9100");
                    if (!string.IsNullOrEmpty(pbxStr))
                    {
                        try
                        {
                            // `Enum.Parse` here is case-sensitive. An unknown name throws, the
                            // exception is swallowed, and `pbx` keeps its earlier value.
                            pbx = (ElriNia.PbxType)Enum.Parse(pbx.GetType(), pbxStr);
                        }
                        catch { }
                    }

                    // `currentPbx` takes the parsed value before the market adjustment, so with
                    // Slinux in a Europe market `currentPbx` stays Slinux while `pbx` becomes
                    // SL_Europe.
                    currentPbx = pbx;
                    xmlPort = ini.ReadInteger("Connection", "XmlPort", 80);
                    log(string.Format("CtiManager.LoadConfig: PbxType={0} with XML Port={1}", currentPbx, xmlPort));
                    // The INI port replaces the settings port except under the Cygnus provider,
                    // where `misc` is true.
                    if ( !misc && cygnusSettings != null && cygnusSettings.XmlPort != xmlPort)
                    {
                        LogUtil.Log("LoadConfig: Change Settings.xml XmlPort from {0} to {1}", cygnusSettings.XmlPort, xmlPort);
                        cygnusSettings.XmlPort = xmlPort;
                    }

                    string market = ini.ReadString("Connection", "Market", "US");
                    currentMarket = market;
                    if (pbx == ElriNia.PbxType.Slinux)
                    {
                        if (string.Compare(market, "Europe", true) == 0)
                        {
                            log("CtiManager.LoadConfig:  Switch PbxType to SL_Europe");
                            pbx = ElriNia.PbxType.SL_Europe;
                        }
                        else if (string.Compare(market, "Other", true) == 0)
                        {
                            log("CtiManager.LoadConfig:  Switch PbxType to SL_Other");
                            pbx = ElriNia.PbxType.SL_Other;
                        }
                    }
                   
                    completeTransferWaitTime = ini.ReadInteger("TelephonyOptions", "CompleteWaitTime", 0);
                    // Values from 1 to 9 are taken as seconds and converted, so 3 becomes 3000.
                    // Zero and values of 10 or more are kept as read.
                    if (completeTransferWaitTime > 0 && completeTransferWaitTime < 10)
                    {
                        completeTransferWaitTime = completeTransferWaitTime * 1000;
                    }
                    log(string.Format("Complete Transfer Wait Time = {0}", completeTransferWaitTime));

                    monitorPhoneOther = ini.ReadBoolean("TelephonyOptions", "PhoneOtherEvents", false);
                    log(string.Format("Monitor Phone Other Events = {0}", monitorPhoneOther));

                    monitorPhones = ini.ReadBoolean("TelephonyOptions", "PhoneMonitor", true);
                    monitorPark = ini.ReadBoolean("TelephonyOptions", "ParkMonitor", false);

                    keyTransfer = ini.ReadBoolean("TelephonyOptions", "UseTransferKey", false);
                    // Pressing a key to answer defaults to on only for the Cygnus provider.
                    keyAnswer = ini.ReadBoolean("TelephonyOptions", "PressKeyForAnswer", misc);
                    
                }
            }
            catch (System.Exception err)
            {
                // An exception here leaves any options already read in place and the rest at their
                // previous values.
                LogUtil.Log("CtiManager.LoadConfig:  Error reading config.ini {0}", err.Message);
            }
         
            if (csta)
            {
                pbx = ElriNia.PbxType.TMW;
            }
            else if (p10)
            {
                pbx = ElriNia.PbxType.CALTETIX_P10;
            }

            // The defaults are built for the final `pbx` and remain in use if the file is missing.
            settings = new ElriNia.ConfigSettings(pbx);
            LogUtil.Log("CtiManager.loadConfig {0}", cfg.FullName);
            if (cfg.Exists)
            {
                settings = ElriNia.ConfigSettings.Load(cfg.FullName);

                // A fresh default object supplies the full feature-code set. When `MergeFeatures`
                // reports a change, the merged file is saved back so it picks up the new codes.
                ElriNia.ConfigSettings current = new ElriNia.ConfigSettings(pbx);
                if (MergeFeatures(settings, current.AllFeatureCodes))
                {
                    try
                    {
                        settings.SaveSettings(cfg.FullName);
                    }
                    catch (System.Exception se)
                    {
                        LogUtil.Log("CtiManager.loadConfig:  Error Saving config settings: {0}", se.Message);
                    }                                     
                }

                // Groups named or with ID "BLF" are removed from the in-memory settings only.
                // Nothing is saved here unless the merge above already saved.
                if (!cygnus)
                {
                    // remove the old style BLF group
                    // BLF is a reserved group name found on the SV8100, OXE, CS1K
                    ElriNia.BlfGroup group = settings.BlfGroups.Find("BLF");
                    if (group != null)
                    {
                        log("CtiManager.loadConfig: Force removal of BLF group with ID 'BLF' from shared services");
                        settings.BlfGroups.Remove(group);
                    }

                    group = settings.BlfGroups.FindByName("BLF");
                    if (group != null)
                    {
                        log("CtiManager.loadConfig: Force removal of BLF group with Name 'BLF' from shared services");
                        settings.BlfGroups.Remove(group);
                    }
                }

                result = true;
            }
            else
            {
                LogUtil.Log("Config file does not exist");
            }

            // `dialPlanLen` acts as a floor: a smaller saved dial plan length is raised to it, and
            // a larger one is kept.
            if (settings.DialPlanLength < dialPlanLen)
            {
                settings.DialPlanLength = dialPlanLen;
            }

            ElriNia.FeatureCode forwardImmediate = settings.GetCode(ElriNia.FeatureCodes.ForwardImmediate);
            if (forwardImmediate == null)
            {
                LogUtil.Log("*** No feature code for Forward Immediate");
            }
            else
            {
                LogUtil.Log("*** Forward Immediate code = {0}", forwardImmediate.AccessCode);
            }
            LogUtil.Log("LoadConfig: {0} devices in the config definition", settings.DefinedDevices.Count);
            return result;
        }

        /// <summary>
        /// Writes `settings` only if a save is pending, then clears the flag. Taking `SaveLock`
        /// with `lockTaken` means `Exit` is called only after a successful `Enter`.
        /// </summary>
        public static void saveConfig(FileInfo cfg)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SaveLock, ref lockTaken);
                if (saveNeeded)
                {
                    if (settings != null)
                    {
                        LogUtil.Log("Save Telephony Settings to {0}", cfg.FullName);
                        settings.SaveSettings(cfg.FullName);
                    }
                    saveNeeded = false;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(SaveLock);
                }
            }
        }

        /// <summary>
        /// The 5-second sleep lets further `saveSettings` calls join this write. The static `cfg`
        /// is saved, not the `state` argument.
        /// </summary>
        internal static void SaveWorker(object state)
        {
            if (saveNeeded)
            {
                Thread.Sleep(5000);
                saveConfig(cfg);
            }
        }
        
        /// <summary>
        /// Requests a delayed save. Nothing happens before the server is ready or when `cfg` is
        /// null.
        /// </summary>
        public static void saveSettings()
        {
            if (ready)
            {
                if (cfg != null)
                {
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(SaveLock, ref lockTaken);
                        // At most one worker is queued at a time. Later requests arriving while
                        // `saveNeeded` is true are covered by the pending write.
                        if (!saveNeeded)
                        {
                            saveNeeded = true;
                            ThreadPool.QueueUserWorkItem(new WaitCallback(SaveWorker), cfg);
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(SaveLock);
                        }
                    }
                }
            }
            else
            {
                LogUtil.Log("CtiManager.saveSettings: Skip with server not ready");
            }
        }
        #endregion

        #region User Management
        /// <summary>
        /// Writes the user list as XML under the Users directory, keeping the previous file as a
        /// ".bak" copy. Errors are logged, not thrown.
        /// </summary>
        internal static void SaveUsers()
        {
            // save users to file
            string fullPath = Path.Combine(appPath, USERS_DIR);
            try
            {
                // The whole save requires `userList` to be non-null, even when `ucUsers` is what
                // gets written.
                if (userList != null)
                {
                    if (!Directory.Exists(fullPath))
                    {
                        Directory.CreateDirectory(fullPath);
                    }
                    fullPath = Path.Combine(fullPath, USERS_FILE_NAME);

                    if (File.Exists(fullPath))
                    {
                        
                        try
                        {
                            // The backup is overwritten each time, and a failed copy or delete
                            // does not stop the new file being written.
                            File.Copy(fullPath, fullPath + ".bak", true);
                        }
                        catch { }
                        try
                        {
                            File.Delete(fullPath);
                        }
                        catch { }
                    }
                    
                    StreamWriter tw = File.CreateText(fullPath);
                    System.Xml.Serialization.XmlSerializer serializer = null;
                    // When `ucUsers` has been loaded, it takes precedence over `userList`.
                    if (ucUsers != null)
                    {
                        serializer = new System.Xml.Serialization.XmlSerializer(ucUsers.GetType());
                        serializer.Serialize(tw, ucUsers);
                        LogUtil.Log("CtiManager.SaveUsers(UcUserSetting):  Count = {0}", ucUsers.Count);
                    }
                    else
                    {
                        serializer = new System.Xml.Serialization.XmlSerializer(userList.GetType());
                        serializer.Serialize(tw, userList);
                        LogUtil.Log("CtiManager.SaveUsers(CtiUser):  Count = {0}", userList.Count);
                    }
                    tw.Flush();
                    tw.Close();
                }
            }
            catch (System.Exception bug)
            {
                LogUtil.Log("SaveUsers Error: " + bug.Message);
            }
        }

        /// <summary>
        /// Loads users from Users\\USERS_FILE_NAME under `appPath`. SV9100 uses the `UcUserSetting`
        /// list format. Other PBX types use the `CtiUserList` format and also load the edit
        /// privileges.
        /// </summary>
        internal static void LoadUsers()
        {
            // return users from file
            string fullPath = appPath + "\\Users\\" + USERS_FILE_NAME;

            if (currentPbx != ElriNia.PbxType.SV9100)
            {
                try
                {
                    if (!File.Exists(fullPath))
                    {
                        // If the main file is missing, it is restored from its ".bak" backup
                        // before loading.
                        if (File.Exists(fullPath + ".bak"))
                        {
                            try
                            {
                                File.Copy(fullPath + ".bak", fullPath, true);
                            }
                            catch { }
                        }
                    }

                    if (File.Exists(fullPath))
                    {
                        LogUtil.Log("CtiManager.LoadUsers from {0}", fullPath);
                        Stream ins = File.OpenRead(fullPath);
                        // The serializer type comes from the current `userList`, so `userList`
                        // must already be non-null. Otherwise the resulting exception is only
                        // logged.
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(userList.GetType());
                        object users = serializer.Deserialize(ins);
                        ins.Close();
                        if (users != null && users is ElriNia.CtiUserList)
                        {
                            userList = users as ElriNia.CtiUserList;
                            // When duplicates are removed, the cleaned list is written back at
                            // once.
                            if (RemoveDuplicateUsers())
                            {
                                SaveUsers();
                            }
                        }
                    }
                }
                catch (System.Exception bug)
                {
                    LogUtil.Log("LoadUsers Error: " + bug.Message);
                }

                // The privileges come from the settings INI file if it exists. Otherwise they are
                // read from the registry and written into a new INI file, so later loads use the
                // file.
                string settingsFile = Path.Combine(appPath, SETTINGS_FILE_NAME);
                WinUtils.IniFile ini = new WinUtils.IniFile(settingsFile);
                if (File.Exists(settingsFile))
                {
                    LogUtil.Log("LoadUsers:  Get Privileges from {0}", settingsFile);
                    attdEdit = ini.ReadBoolean("Settings", "AttendantEdit", false);
                    attdEditPresence = ini.ReadBoolean("Settings", "AttendantEditPresence", false);
                    allEdit = ini.ReadBoolean("Settings", "AllUserEdit", false); 
                }
                else
                {
                    // The registry is read from LocalMachine first, falling back to CurrentUser
                    // when the key is missing or lacks an AttendantEdit value.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(CtiManager.SERVICE_KEY);
                    if (key == null)
                    {
                        LogUtil.Log("CtiManager.LoadUsers:  Fallback to current user regkey");
                        key = Registry.CurrentUser.OpenSubKey(CtiManager.SERVICE_KEY);
                    }
                    else if (key.GetValue("AttendantEdit", null) == null)
                    {
                        // old upgrade install inproperly conflicted regkeys
                        key.Close();
                        LogUtil.Log("CtiManager.LoadUsers:  Fallback to current user regkey");
                        key = Registry.CurrentUser.OpenSubKey(CtiManager.SERVICE_KEY);
                    }
                    if (key != null)
                    {
                        object value = key.GetValue("AttendantEdit", bool.FalseString);
                        LogUtil.Log("AttendantEdit = {0}", value);
                        // Only the exact string "True" grants the privilege. Any other value
                        // leaves the flag as it was, because these values never reset a flag to
                        // false.
                        if (value.Equals(bool.TrueString))
                        {
                            attdEdit = true;
                        }

                        value = key.GetValue("AttendantEditPresence", bool.FalseString);
                        LogUtil.Log("AttendantEditPresence = {0}", value);
                        if (value.Equals(bool.TrueString))
                        {
                            attdEditPresence = true;
                        }
                                            
                        value = key.GetValue("AllUserEdit", bool.FalseString);
                        LogUtil.Log("AllUserEdit = {0}", value);
                        if (value.Equals(bool.TrueString))
                        {
                            allEdit = true;
                        }
                        key.Close();
                    }
                    LogUtil.Log("LoadUsers:  Creating Settings File {0}", settingsFile);
                    ini.WriteString("Settings", "AttendantEdit", attdEdit.ToString());
                    ini.WriteString("Settings", "AttendantEditPresence", attdEditPresence.ToString());
                    ini.WriteString("Settings", "AllUserEdit", allEdit.ToString()); 
                }
            }
            else
            {
                // This SV9100 branch does not try the ".bak" file and does not load privileges.
                if (File.Exists(fullPath))
                {
                    LogUtil.Log("CtiManager.LoadUsers(UcUserSetting) from {0}", fullPath);
                    Stream ins = File.OpenRead(fullPath);
                    // If deserialization fails, `list` stays null, `ucUsers` keeps its previous
                    // contents, and the failure is logged below.
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<ElriNia.UcUserSetting>));
                    List<ElriNia.UcUserSetting> list = null;
                    try
                    {
                        list = serializer.Deserialize(ins) as List<ElriNia.UcUserSetting>;
                    }
                    catch (System.Exception uex)
                    {
                        LogUtil.Log("CtiManager.LoadUSers Error: {0}", uex.Message);
                    }
                    ins.Close();

                    if (list != null)
                    {
                        bool dirty = false;
                        Dictionary<string, ElriNia.UcUserSetting> dict = new Dictionary<string, ElriNia.UcUserSetting>();
                        Dictionary<int, ElriNia.UcUserSetting> indexes = new Dictionary<int, ElriNia.UcUserSetting>();

                        ucUsers = new List<ElriNia.UcUserSetting>();
                        foreach (ElriNia.UcUserSetting setting in list)
                        {
                            // Entries need a non-negative Index and a non-empty UserID. Duplicates
                            // are then checked by lowercased ID first, then by Index, and the
                            // first occurrence wins. For example, from {0,"Bob"}, {1,"bob"} and
                            // {0,"Ann"} only Bob is kept.
                            if (setting.Index >= 0 && !string.IsNullOrEmpty(setting.UserID))
                            {
                                string lower = setting.UserID.ToLower();
                                if (dict.ContainsKey(lower))
                                {
                                    LogUtil.Log("LoadUsers: Duplicate ID found original = {0}/{1}; Duplicate = {2}/{3}",
                                        dict[lower].Index, dict[lower].UserID, setting.Index, setting.UserID);
                                    dirty = true;
                                    // don't add dupes
                                }
                                else if (indexes.ContainsKey(setting.Index))
                                {
                                    LogUtil.Log("LoadUsers: Duplicate index found original = {0}/{1}; Duplicate = {2}/{3}",
                                        setting.Index, indexes[setting.Index].UserID, setting.Index, setting.UserID);
                                    dirty = true;
                                    // don't add dupes
                                }
                                else
                                {
                                    dict.Add(lower, setting);
                                    indexes.Add(setting.Index, setting);
                                    LogUtil.Log("LoadUsers: Add user {0}/{1}", setting.Index, setting.UserID);
                                    ucUsers.Add(setting);
                                }
                            }
                            else
                            {
                                LogUtil.Log("LoadUsers: Ignore invalid user {0}/{1}", setting.Index, setting.UserID);
                                dirty = true;
                            }
                        }

                        // The supervisor IDs are joined with ", " only for the log message.
                        StringBuilder supes = new StringBuilder();
                        foreach (ElriNia.UcUserSetting item in ucUsers)
                        {
                            if (item.IsSupervisor)
                            {
                                if (supes.Length > 0)
                                {
                                    supes.AppendFormat(", {0}", item.UserID);
                                }
                                else
                                {
                                    supes.Append(item.UserID);
                                }
                            }
                        }
                        if (supes.Length == 0)
                        {
                            LogUtil.Log("LoadUsers: No Contact Center Supervisors defined");
                        }
                        else
                        {
                            LogUtil.Log("LoadUsers: Contact Center Supervisors: {0}", supes.ToString());
                        }

                        // The wrapper, if present, receives the filtered list, with invalid and
                        // duplicate entries already removed.
                        if (xpWrapper != null)
                        {
                            xpWrapper.UserSettings = ucUsers;
                            LogUtil.Log("LoadUsers: Assign {0} users to XmlProWrapper", ucUsers.Count);
                        }

                        // Any dropped entry marks the file dirty, so it is rewritten without them.
                        // This goes through `SaveUsers`, which writes only when `userList` is
                        // non-null.
                        if (dirty)
                        {
                            SaveUsers();
                        }
                    }
                    else
                    {
                        LogUtil.Log("LoadUsers: Unable to load users from {0}", USERS_FILE_NAME);
                    }
                }
                else
                {
                    LogUtil.Log("LoadUsers: No existing {0} found", USERS_FILE_NAME);
                }
            }
        }
        #endregion
    }
}
