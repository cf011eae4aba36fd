/*
 * Formats dialled phone numbers for display by removing dialling prefixes and applying digit masks
 * chosen by country. CountryDialCode holds one country's calling code and its international (IDD)
 * and national (NDD) prefixes, and tests for or removes those prefixes from a digit string.
 * CountryCodeList is a searchable list of these entries. NumberFormatter.FormatNumber cleans the
 * input and loads its own country's masks on first use. It then removes trunk-access, IDD or NDD
 * prefixes until a mask fits, or else looks for a leading country code and formats the rest with
 * that country's masks. Masks come from CountryCodes.ini beside the assembly or from an embedded
 * copy, fall back to built-in strings, and are cached per country in CountryMaskList.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using WinUtils;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    /// A prefix may hold several alternatives separated by spaces. Each test or removal uses the
    /// split list when it is present and the single prefix string otherwise.
    /// </summary>
    [Serializable]
    public class CountryDialCode
    {
        string m_name = null;
        string m_code = null;
        /// <summary>
        /// m_idd and m_ndd hold the raw prefix text. The matching lists below are non-null only
        /// when that text was split into alternatives.
        /// </summary>
        string m_idd = null;
        string m_ndd = null;
        StringCollection m_iddList = null;
        StringCollection m_nddList = null;

        public CountryDialCode() { }
        /// <summary>
        /// Stores both prefixes as single strings without splitting them. A space-separated value
        /// passed here is therefore matched as one literal prefix; only the IddPrefix and NddPrefix
        /// setters build the lists.
        /// </summary>
        public CountryDialCode(string name, string code, string idd, string ndd)
        {
            m_name = name;
            m_code = code;
            m_idd = idd;
            m_ndd = ndd;
        }
        /// <summary>
        /// Leaves m_idd and m_ndd null, so the prefix getters return null. All matching goes
        /// through the supplied lists.
        /// </summary>
        public CountryDialCode(string name, string code, StringCollection iddList, StringCollection nddList)
        {
            m_name = name;
            m_code = code;
            m_iddList = iddList;
            m_nddList = nddList;
        }

        public string Name { get { return m_name; } set { m_name = value; } }
        public string CountryCode { get { return m_code; } set { m_code = value; } }
        public string  IddPrefix { get { return m_idd; } 
            set 
            { 
                // A null value becomes empty, so the IndexOf call below cannot throw.
                if (value == null)
                    m_idd = string.Empty;
                else
                    m_idd = value;
                // Cleared first so that a list split from an earlier value does not outlive a new
                // single-prefix value.
                m_iddList = null;
                // Splits only when a space appears after the first character. For example, "00
                // 011" gives the list {"00","011"}, while " 00" stays a single string.
                if (m_idd.IndexOf(' ') > 0)
                {
                    m_iddList = new StringCollection();
                    foreach (string s in m_idd.Split(' '))
                    {
                        m_iddList.Add(s);
                    }
                }
            } 
        }
        public string NddPrefix { get { return m_ndd; }
            set
            {
                // Same handling as IddPrefix: null becomes empty, and the value is split on spaces
                // only past the first character.
                if (value == null)
                    m_ndd = string.Empty;
                else
                    m_ndd = value;
                m_nddList = null;
                if (m_ndd.IndexOf(' ') > 0)
                {
                    m_nddList = new StringCollection();
                    foreach (string s in m_ndd.Split(' '))
                    {
                        m_nddList.Add(s);
                    }
                }
            }
        }
        /// <summary>
        /// True when digits begins with the IDD prefix or with any of its alternatives. Any
        /// exception, such as one from null digits, is swallowed and gives false.
        /// </summary>
        public bool IsInternational(string digits)
        {
            bool b = false;
            try
            {
                if (m_iddList == null)
                {
                    if (m_idd != null)
                        b = digits.StartsWith(m_idd);
                }
                else
                {
                    for (int i = 0; i < m_iddList.Count; i++)
                    {
                        if (digits.StartsWith(m_iddList[i]))
                        {
                            b = true;
                            break;
                        }
                    }
                }
            }
            catch { }
            return b;
        }
        /// <summary>
        /// Same test as IsInternational, but against the NDD prefix or its alternatives.
        /// </summary>
        public bool IsLongDistance(string digits)
        {
            bool b = false;
            try
            {
                if (m_nddList == null)
                {
                    if (m_ndd != null)
                        b = digits.StartsWith(m_ndd);
                }
                else
                {
                    for (int i = 0; i < m_nddList.Count; i++)
                    {
                        if (digits.StartsWith(m_nddList[i]))
                        {
                            b = true;
                            break;
                        }
                    }
                }
            }
            catch { }
            return b;
        }
        /// <summary>
        /// Removes the first alternative that matches, in list order, so order decides what is
        /// removed. With {"00","0011"}, the input "0011612" loses only "00" and becomes "11612".
        /// The input is returned unchanged when nothing matches or an error is swallowed.
        /// </summary>
        public String RemoveIDD(string digits)
        {
            string s = digits;
            try
            {
                if (m_iddList == null)
                {
                    if (m_idd != null)
                    {
                        if (digits.StartsWith(m_idd))
                        {
                            s = digits.Substring(m_idd.Length);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_iddList.Count; i++)
                    {
                        if (digits.StartsWith(m_iddList[i]))
                        {
                            s = digits.Substring(m_iddList[i].Length);
                            break;
                        }
                    }
                }
            }
            catch {}
            return s;
        }
        /// <summary>
        /// Removes the NDD prefix in the same way as RemoveIDD: first match in list order, input
        /// unchanged on no match or error.
        /// </summary>
        public String RemoveNDD(string digits)
        {
            string s = digits;
            try
            {
                if (m_nddList == null)
                {
                    if (m_ndd != null)
                    {
                        if (digits.StartsWith(m_ndd))
                        {
                            s = digits.Substring(m_ndd.Length);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_nddList.Count; i++)
                    {
                        if (digits.StartsWith(m_nddList[i]))
                        {
                            s = digits.Substring(m_nddList[i].Length);
                            break;
                        }
                    }
                }
            }
            catch { }
            return s;
        }
    }
    /// <summary>
    /// Lookups by string compare the argument with each entry's CountryCode, ignoring case, and
    /// return the first match in list order.
    /// </summary>
    [Serializable]
    public class CountryCodeList : System.Collections.ICollection
    {
        protected ArrayList m_list;

        public CountryCodeList()
        {
            // The synchronized wrapper makes each single call on m_list take a lock.
            m_list = ArrayList.Synchronized(new ArrayList());
        }
        /// <summary>
        /// The setter replaces the backing list as given. Every read casts entries to
        /// CountryDialCode, so an assigned list must hold only those.
        /// </summary>
        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }
        public void Clear()
        {
            m_list.Clear();
        }
        /// <summary>
        /// Returns a new list ordered by Name, ignoring case, and leaves this instance unchanged.
        /// Two names equal apart from case, or a null Name, make SortedList.Add throw.
        /// </summary>
        public CountryCodeList Sort()
        {
            SortedList sortedList = System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveSortedList();
            foreach (object code in m_list)
            {
                CountryDialCode dialCode = (CountryDialCode)code;
                sortedList.Add(dialCode.Name, dialCode);
            }
            CountryCodeList tmp = new CountryCodeList();
            for (int i = 0; i < sortedList.Count; i++)
            {
                CountryDialCode dialCode = (CountryDialCode)sortedList.GetByIndex(i);
                tmp.Add(dialCode);
            }
            return tmp;
        }
        public void Add(CountryDialCode code)
        {
            m_list.Add(code);
        }
        public void RemoveAt(int index)
        {
            if (index >= Count || index < 0)
                throw new IndexOutOfRangeException("The supplied index is out of range");
            m_list.RemoveAt(index);
        }
        /// <summary>
        /// ArrayList.Remove already ignores an item that is not present; any exception it raises is
        /// swallowed here.
        /// </summary>
        public void Remove(CountryDialCode code)
        {
            try
            {
                m_list.Remove(code);
            }
            catch { }
        }
        /// <summary>
        /// Matches by country code, not by name, and removes only the first match.
        /// </summary>
        public void Remove(String id)
        {
            int index = IndexOf(id);
            if (index >= 0)
            {
                m_list.RemoveAt(index);
            }
        }
        public CountryDialCode this[int index]
        {
            get
            {
                if (index >= Count || index < 0)
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                return (CountryDialCode)m_list[index];
            }
            set
            {
                if (index >= Count || index < 0)
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                m_list[index] = value;
            }
        }
        /// <summary>
        /// No range check here: ArrayList throws ArgumentOutOfRangeException outside 0..Count, and
        /// an index equal to Count appends.
        /// </summary>
        public void Insert(int index, CountryDialCode code)
        {
            m_list.Insert(index, code);
        }
        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo(array, index);
        }
        public int IndexOf(CountryDialCode code)
        {
            return m_list.IndexOf(code);
        }
        /// <summary>
        /// Linear search with a case-insensitive compare on CountryCode. Returns -1 when nothing
        /// matches.
        /// </summary>
        public int IndexOf(String id)
        {
            CountryDialCode code = null;
            for (int i = 0; i < m_list.Count; i++)
            {
                code = (CountryDialCode)m_list[i];
                if (String.Compare(id, code.CountryCode, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        public int Count
        {
            get { return m_list.Count; }
        }
        /// <summary>
        /// Find and FindById run the same search and return the first entry whose CountryCode
        /// matches, or null.
        /// </summary>
        public CountryDialCode Find(String code)
        {
            CountryDialCode codeEntry = null;
            for (int i = 0; i < m_list.Count; i++)
            {
                codeEntry = (CountryDialCode)m_list[i];
                if (String.Compare(code, codeEntry.CountryCode, true) == 0)
                {
                    return codeEntry;
                }
            }
            return null;
        }
        public CountryDialCode FindById(String id)
        {
            CountryDialCode code = null;
            for (int i = 0; i < m_list.Count; i++)
            {
                code = (CountryDialCode)m_list[i];
                if (String.Compare(id, code.CountryCode, true) == 0)
                {
                    return code;
                }
            }
            return null;
        }
        public object SyncRoot
        {
            get { return this; }
        }
        public bool IsSynchronized
        {
            get { return false; }
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }
    /// <summary>
    /// DialPlanLength, LocalTrunkAccess and CountryCodes come from ConfigSettings. Numbers no
    /// longer than DialPlanLength are returned with at most their leading letter or '+' removed.
    /// </summary>
    public class NumberFormatter : ConfigSettings
    {
        private const string COUNTRY_INI = "CountryCodes.ini";

        /// <summary>
        /// Converted to a string to key CountryMaskList and to search CountryCodes.
        /// </summary>
        public int CountryCode { get; set; }

        // Configuration parameters
        string longDistAccess = "9";
        /// <summary>
        /// Both access strings are overwritten with trunkAccess by the constructor.
        /// </summary>
        string localAccess = "9";
        /// <summary>
        /// Once loaded, maskList is the same List object cached in CountryMaskList under
        /// CountryCode.
        /// </summary>
        internal List<PhoneMask> maskList = null;
        internal CountryDialCode curCountry = null;
        /// <summary>
        /// Keyed by country code string. Entries are never removed, so each country's masks are
        /// built at most once per instance.
        /// </summary>
        internal Dictionary<string, List<PhoneMask>> CountryMaskList = new Dictionary<string, List<PhoneMask>>();

        /// <summary>
        /// curCountry is null when CountryCode has no entry in CountryCodes. FormatNumber then logs
        /// this and only removes trunk-access digits.
        /// </summary>
        public NumberFormatter(int countryCode, int dpLen, string trunkAccess)
        {
            CountryCode = countryCode;
            DialPlanLength = dpLen;
            LocalTrunkAccess = trunkAccess;
            localAccess = trunkAccess;
            longDistAccess = trunkAccess;
            curCountry = CountryCodes.Find(CountryCode.ToString());
        }

        public String FormatNumber(String original) { return FormatNumber(original, false); }
        public String FormatNumber(String original, bool prefixExtra)
        {
            string number = original;
            bool foundInternational = false;

            // Strip Sync check letter from beginning if present
            if (number.Length > 1 && Char.IsLetter(number[0]))
            {
                number = number.Substring(1);
            }

            // A leading '+' marks the number as international and is removed. If what remains is
            // not longer than DialPlanLength, it is returned without the '+'.
            if (number.Length > 0 && number[0] == '+')
            {
                foundInternational = true;
                number = number.Substring(1);
            }

            if (number.Length > DialPlanLength)
            {
                StringBuilder digitsOnly = new StringBuilder();
                char[] chars = null;

                chars = number.ToCharArray();
                for (int i = 0; i < chars.Length; i++)
                {
                    // Keeps digits, '#' and '*' and drops all other characters, so "(555)
                    // 123-4567" becomes "5551234567".
                    if (Char.IsDigit(chars[i]) || chars[i] == '#' || chars[i] == '*')
                        digitsOnly.Append(chars[i]);
                }
                // Masks are loaded only on the first call that reaches this point.
                if (maskList == null || maskList.Count == 0)
                {
                    loadMaskList();
                }
                string digits = digitsOnly.ToString();
                PhoneMask mask = null;

                if (digits.Length > DialPlanLength)
                {
                    if (!foundInternational)
                    {
                        // The number is first tried exactly as dialled. Prefixes are removed only
                        // when no mask matches.
                        mask = FindBestMask(digits);
                        int dropCount = 0;
                        // Each pass either exits or removes at least one character, so the loop
                        // ends once a mask is found or the length falls to DialPlanLength.
                        while (mask == null && digits.Length > DialPlanLength)
                        {
                            if (curCountry != null)
                            {
                                // After the IDD is removed, the loop exits with no mask, so the
                                // country-code search below takes over.
                                if (curCountry.IsInternational(digits))
                                {
                                    digits = curCountry.RemoveIDD(digits);
                                    foundInternational = true;
                                    break;
                                }
                                else if (curCountry.IsLongDistance(digits))
                                {
                                    // After the NDD is removed, one mask lookup is tried and the
                                    // loop stops, even if that lookup returns null.
                                    digits = curCountry.RemoveNDD(digits);
                                    mask = FindBestMask(digits);
                                    break;
                                }
                            }
                            else
                            {
                                Log("Current Country is NULL!");
                            }

                            // Removes the trunk-access digits, or one character when they are
                            // absent. With DialPlanLength 4, trunk "9" and no IDD or NDD match,
                            // "95551234" becomes "5551234" and is tried again.
                            if (digits.Length > DialPlanLength)
                            {
                                dropCount = 1;
                                if (localAccess.Length > 0 && digits.StartsWith(localAccess))
                                    dropCount = localAccess.Length;
                                // Both access strings hold the same value, so when both match the
                                // drop count is the same.
                                if (longDistAccess.Length > 0 && digits.StartsWith(longDistAccess))
                                    dropCount = longDistAccess.Length;
                                digits = digits.Substring(dropCount);
                                mask = FindBestMask(digits);
                            }
                            else
                                break;
                        }
                    }

                    // Scans CountryCodes in list order and takes the first code that is a prefix,
                    // not the longest one. For example, "442071234567" matching "44" gives "+44 "
                    // followed by "2071234567" formatted with that country's masks. This path
                    // returns at once and skips the fixed-mask handling below.
                    if (mask == null && (digits.Length > 10 || foundInternational))
                    {
                        CountryCodeList tmp = CountryCodes;
                        foreach (CountryDialCode code in tmp)
                        {
                            if (digits.StartsWith(code.CountryCode))
                            {
                                number = "+" + code.CountryCode + " ";
                                digits = digits.Substring(code.CountryCode.Length);
                                if (!CountryMaskList.ContainsKey(code.CountryCode))
                                {
                                    LoadMaskList(code.CountryCode);
                                }
                                mask = FindBestMask(code.CountryCode, digits);
                                if (mask != null)
                                    digits = mask.formatNumber(digits);
                                number += digits;
                                return number;
                            }
                        }
                    }

                    if (mask != null)
                    {
                        // The mask length is only a starting capacity; the builder grows as
                        // needed.
                        StringBuilder sb = new StringBuilder(mask.length());
                        // Digits beyond a fixed mask's count stay in front, unformatted. Example:
                        // 10 digits with a 7-digit mask give the first 3 digits as they are, then
                        // the last 7 formatted. A variable mask ('?') takes them at its end.
                        if (digits.Length > mask.digitCount() && !mask.VariableLength)
                        {
                            try
                            {
                                // If this throws, the error is logged and digits keeps its full
                                // value for formatNumber.
                                sb.Append(digits.Substring(0, digits.Length - mask.digitCount()));
                                digits = digits.Substring(digits.Length - mask.digitCount());
                            }
                            catch (Exception ex)
                            {
                                Log( string.Format( "Format Phone Number Exception: {0}", ex.Message ));
                            }
                        }
                        sb.Append(mask.formatNumber(digits));
                        number = sb.ToString();
                    }
                }
                else
                    number = digits;
            }
            // When no mask applies, the number is the input minus any leading letter and '+', with
            // its punctuation kept.
            return number;
        }

        void Log(string msg)
        {
            LogUtil.Log(msg);
        }
        // Returns a mask from the maskList where the passed number conforms to the mask's formatting codes
        protected internal PhoneMask FindBestMask(string digits)
        {
            // The first mask in maskList order that matches wins, so the order of masks in the INI
            // file or defaults sets priority. maskList must be loaded before this is called.
            int i;
            PhoneMask mask, theMask = null;
            for (i = 0; i < maskList.Count; i++)
            {
                mask = maskList[i];
                if (mask.isMatch(digits))
                {
                    theMask = mask;
                    break;
                }
            }
            return theMask;
        }
        /// <summary>
        /// Returns null when the country has no cached masks. Otherwise, the first matching mask in
        /// that country's list order wins.
        /// </summary>
        protected internal PhoneMask FindBestMask(string country, string digits)
        {
            int i;
            PhoneMask mask, theMask = null;
            if (CountryMaskList.ContainsKey(country))
            {
                List<PhoneMask> masks = CountryMaskList[country];
                for (i = 0; i < masks.Count; i++)
                {
                    mask = masks[i];
                    if (mask.isMatch(digits))
                    {
                        theMask = mask;
                        break;
                    }
                }
            }
            return theMask;
        }

        // Process the INI file to get the format masks
        internal StringCollection GetAllMasks(string section)
        {
            // Always returns a collection; it is empty when no INI source is found or any step
            // fails.
            StringCollection strColl = new StringCollection();
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                // A CountryCodes.ini in the assembly's folder takes precedence over the embedded
                // copy.
                string iniPath = Path.Combine(fi.Directory.FullName, COUNTRY_INI);
                string tempValue = string.Empty;
                WinUtils.IniFile iniFile = null;
                if (File.Exists(iniPath))
                {
                    iniFile = new WinUtils.IniFile(iniPath);
                }
                else
                {
                    try
                    {
                        Log(string.Format("GetAllMasks({0}) from embedded resources", section));
                        Stream ins = asm.GetManifestResourceStream( "ElriNia.CountryCodes.ini");
                        if (ins != null)
                        {
                            StreamReader sr = new StreamReader(ins);
                            iniFile = new IniFile(sr);
                            sr.Close();
                        }
                    }
                    catch (Exception exi)
                    {
                        Log("GetAllMasks: Read manifest resource stream error: " + exi.Message);
                        iniFile = null;
                    }
                }
                if (iniFile != null)
                {
                    string[] names = iniFile.GetValueNames(section);
                    for (int i = 0; i < names.Length; i++)
                    {
                        // Keys match by the prefix "phonemask", ignoring case, such as PhoneMask1.
                        // Values are added in the order GetValueNames returns them, and empty
                        // values are skipped.
                        if (names[i].ToLower().StartsWith("phonemask"))
                        {
                            tempValue = iniFile.ReadString(section, names[i], string.Empty);
                            if (!string.IsNullOrEmpty(tempValue))
                            {
                                strColl.Add(tempValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetAllMasks Error: " + ex.Message);
            }
            return strColl;
        }


        /// <summary>
        ///  loadMaskList
        ///  Read the phone mask list from section with name matching
        ///  the current country code if it exists, and then get the masks
        ///  for that country code.
        /// </summary>
        protected internal void loadMaskList()
        {
            // Loads masks only while maskList is null or empty, then points maskList at the cached
            // entry for CountryCode.
            if (maskList == null || maskList.Count == 0)
            {
                LoadMaskList(CountryCode.ToString());
                if (CountryMaskList.ContainsKey(CountryCode.ToString()))
                {
                    maskList = CountryMaskList[CountryCode.ToString()];
                }
            }
        }

        void LoadMaskList(string country)
        {
            // A country already in the cache is not reloaded.
            if (!CountryMaskList.ContainsKey(country.ToString()))
            {
                string mask;
                int c = 0;
                // A non-numeric country string leaves c at 0, which picks the last built-in mask
                // set below.
                Int32.TryParse(country, out c);

                StringCollection masks = GetAllMasks(country);
                // An empty country section falls back to the Default section before the built-in
                // strings are used.
                if (masks == null || masks.Count == 0)
                {
                    masks = GetAllMasks("Default");
                }
                if (masks != null && masks.Count > 0)
                {
                    // Joins all values with ';', adding a separator only where one is missing. For
                    // example, "(nnn) nnn-nnnn" and "nnn-nnnn" become "(nnn) nnn-nnnn;nnn-nnnn".
                    mask = masks[0];
                    for (int i = 1; i < masks.Count; i++)
                    {
                        if (!mask.EndsWith( ";"))
                            mask += ';';
                        mask += masks[i];
                    }
                }
                else
                {
                    // Number masks based on country code
                    if (c == 1) // USA
                        mask = "(nnn) nnn-nnnn;nnn-nnnn;n-nnnn";
                    else if (c == 61) // Australia/Pacific
                        mask = "04nn nnn nnn;nnnn nnnn;nn nnnn nnnn;n nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
                    else if (c == 64)  // New Zealand
                        mask = "02n n?;08nn ?;05nn ?;00nn ?;03 n?;04 n?;06 n?; 07 n?;09 n?";
                    else if (c == 81)  // Japan
                        mask = "050-nnnn-nnnn;070-nnnn-nnnn;080-nnnn-nnnn;090-nnnn-nnnn;nn-nnnn-nnnn;nn-nnnn-?";
                    else if (c == 44)  // GB
                        mask = "(0nnnn) n?;(nnnn) n?";
                    else // Default / Europe etc
                        mask = "(nn) nnnn nnnn;(n) nnnn nnnn;nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
                }
                Log(string.Format("Phone Mask for country {0} = {1}", country, mask));
                // Each ';'-separated element becomes one PhoneMask, kept in order because order
                // sets match priority.
                string[] elements = mask.Split(';');

                List<PhoneMask> ml = new List<PhoneMask>(elements.Length);
                for (int i = 0; i < elements.Length; i++)
                {
                    PhoneMask m = new PhoneMask(elements[i]);
                    ml.Add(m);
                }
                CountryMaskList.Add(country.ToString(), ml);
                // When the loaded country is this formatter's own, maskList is pointed at the same
                // list.
                if (c == CountryCode)
                {
                    maskList = ml;
                }
            }
        }
    }
}
