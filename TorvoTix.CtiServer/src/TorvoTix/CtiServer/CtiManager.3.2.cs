/*
 * Turns dialed or displayed phone numbers into dialable digit strings and masked display forms,
 * and loads the telephony configuration and user list that drive that work. TranslateNumber
 * normalizes a number through normalizeNumber and formatPhoneNumber, applies feature-code checks,
 * dial rules and the TAPI line translator, then keeps only dial-pad characters. formatPhoneNumber
 * strips access and country prefixes and picks phone masks, which LoadMaskList builds per country
 * and caches in CountryMaskList, with the local country's list also kept in maskList. loadConfig
 * must run before these methods because they read the static settings it creates, such as
 * DialPlanLength, DialRuleList and CountryCodes. Settings saves are coalesced through saveNeeded
 * and SaveLock, and users persist as XML with a .bak copy.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Text;
using Vision.Data;
using ElriNia;
using TorvoTix.UdpEvent;
using MimeVio;
using Microsoft.Win32;
using Localization;

namespace TorvoTix.CtiServer
{
	/// <summary>
	/// Summary description for CtiManager.
	/// </summary>
	public partial class CtiManager : System.MarshalByRefObject, ElriNiaManager, ICtiManager, IPhoneMsgServer, IProfilesManager
	{
		#region Translate Methods

		/// <summary>
		/// Numbers no longer than DialPlanLength, counting only digits, '#' and '*', are treated as
		/// internal and go only through the emergency check and dial rules. Longer numbers end up
		/// as one of three things: a feature code dialed as raw digits, a dial-rule match prefixed
		/// with localAccess, or an external number passed to the TAPI translator for devId. Every
		/// path ends in the DIALPAD filter, so the result holds only characters that DIALPAD
		/// contains.
		/// </summary>
		public static string TranslateNumber(string orig, int devId)
		{
            string digits = orig;
            // stringNum stays true while the number is still handled as an external string to
            // translate; a feature code or a dial-rule match clears it.
            bool stringNum = true;

            // first normalize the number by adding all the extra digits
            // and parens for area code
            string normalizedNum = normalizeNumber(orig, true, true);

            // then run it through the tapi translator with the appropriate device
            char[] ach = orig.ToCharArray();
            // origdigits is orig reduced to digits, '#' and '*'; spaces, dashes and parentheses
            // are dropped, so '(555) 123-4567' becomes '5551234567'.
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < ach.Length; i++)
            {
                if (char.IsDigit(ach[i]) ||
                        ach[i] == '#' ||
                        ach[i] == '*')
                    sb.Append(ach[i]);
            }

            string origdigits = sb.ToString();

            // From here digits starts as the normalized form, which can carry a country code and
            // separators; only the branches below that assign digits change what is dialed.
            digits = normalizedNum;
            // The length test uses origdigits, so separators in orig never push an extension over
            // DialPlanLength.
            if (origdigits.Length > settings.DialPlanLength)
            {
                // Only a number containing '*' or '#' is checked against the feature codes; a
                // match skips dial rules and translation, and the raw origdigits are dialed.
                if (orig.IndexOf('*') >= 0 || orig.IndexOf('#') >= 0)
                {
                    stringNum = !IsFeatureCode(orig);
                }

                if (stringNum)
                {
                    // Rules are tried in list order and the first match wins; a match dials
                    // localAccess followed by the raw digits and bypasses TAPI translation.
                    for (int i = 0; i < settings.DialRuleList.Count; i++ )
                    {
                        DialRule rule = settings.DialRuleList[i];

                        if (rule.isMatch(origdigits))
                        {
                            digits = localAccess + origdigits;
                            stringNum = false;

                            log(string.Format("TranslateNumber:  Found matching dial rule {0} for {1}", rule.Rule, orig));
                            break;
                        }
                    }

                    if (stringNum)
                    {
                        // Numbers over seven digits without parentheses get one space-separated
                        // group wrapped before translation: the group after the first space when
                        // digits starts with '+', otherwise the first group.
                        if (origdigits.Length > 7 && digits.IndexOf('(') < 0)
                        {
                            if (digits.IndexOf('(') < 0)
                            {
                                log("TranslateNumber:  Add parens around area code...");

                                int idx = 0;
                                int idx2 = 0;
                                // For '+1 555 123 4567', idx is 3 and idx2 is 6, giving '+1 (555)
                                // 123 4567'; for '555 123 4567', idx is 0 and idx2 is 3, giving
                                // '(555) 123 4567'. With no second space idx2 is -1 and nothing is
                                // wrapped.
                                if (digits[0] == '+') { idx = digits.IndexOf(' ') + 1; }
                                idx2 = digits.IndexOf(' ', idx + 1);

                                if (idx2 > idx)
                                {
                                    if (idx > 0)
                                    {
                                        digits = digits.Substring(0, idx) + "(" +
                                            digits.Substring(idx, idx2 - idx) + ")" +
                                            digits.Substring(idx2);
                                    }
                                    else
                                        digits = "(" +
                                            digits.Substring(idx, idx2 - idx) + ")" +
                                            digits.Substring(idx2);
                                }
                            }
                        }

                        log("Translating number: " + normalizedNum + " from original: " + orig + " as " + digits);
                        // Any exception from the TAPI call is swallowed, leaving digits as the
                        // bracketed normalized form built above.
                        try
                        {
                            if (tapiLine != null)
                            {
                                // Translation uses devId, so that device's dialing location
                                // applies; DialableString replaces digits, while DisplayableString
                                // is only logged.
                                ILineTranslateOutput translated =
                                    ((CTapiLine)tapiLine).GetTranslateAddress(devId, digits);
                                if (translated != null)
                                {
                                    digits = translated.DialableString;

                                    /* Some helpful constants to use while debugging:
                                     * LINETRANSLATERESULT_NOTUSINGDIALINGRULE  = 0x00000001
                                     * LINETRANSLATERESULT_INTERNATIONAL = 0x00000002	# international call
                                     * LINETRANSLATERESULT_LONGDISTANCE  = 0x00000004;	# long distance call
                                     * LINETRANSLATERESULT_LOCAL = 0x00000008;	# local call
                                     * LINETRANSLATERESULT_INSIDE  = 0x00000010;	# all internal
                                     * LINETRANSLATERESULT_OUTSIDELOCAL  = 0x00000020;	# local outside
                                     * LINETRANSLATERESULT_OUTSIDELONG = 0x00000040	# long distance outside
                                     * LINETRANSLATERESULT_OUTSIDE = 0x00000080	# all outside
                                    */


                                    if ((translated.TranslateResults & 0x08) != 0)
                                    {
                                        // Only the local bit of TranslateResults is tested; every
                                        // other result, internal ones included, is logged as long
                                        // distance.
                                        LogUtil.Log("Translate of {0} is local: {1} Displayable = {2}",
                                            orig, digits, translated.DisplayableString);
                                    }
                                    else
                                    {
                                        LogUtil.Log("Translate of {0} is long distance: {1} Displayable = {2}",
                                            orig, digits, translated.DisplayableString);
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("Translate of {0} failed", orig);
                                }
                            }
                            else
                            {
                                LogUtil.Log("TranslateNumber:  TapiLine is NULL");
                            }
                        }
                        catch
                        {
                        }
                    }

                    // digits is null here only when the translator returned a null DialableString;
                    // the normalized form is then used instead.
                    if (digits == null)
                    {
                        // error translating just use original dialed digits
                        digits = normalizedNum;
                        LogUtil.Log("TranslateNumber:  Unable to translate.  Defaulting to {0} from {1}", digits, orig);
                    }
                }
                else
                {
                    // Feature codes are dialed as their raw digits, '*' and '#' included, with no
                    // access prefix.
                    digits = origdigits;
                }
            }
            else
            {
                // maybe an emergency number
                if (origdigits.Equals(settings.EmergencyNumber))
                {
                    // When the configured emergency number is '911' it is dialed bare; any other
                    // configured emergency number gets localAccess in front.
                    if (origdigits.Equals("911"))
                    {
                        digits = origdigits;
                    }
                    else
                    {
                        digits = localAccess + origdigits;
                    }
                }
                else
                {
                    // Short numbers matching a dial rule get localAccess prefixed; otherwise
                    // digits keeps the normalized form, which for an internal number holds only
                    // its digits plus any validChars that normalizeNumber kept.
                    for (int i = 0; i < settings.DialRuleList.Count; i++)
                    {
                        DialRule rule = settings.DialRuleList[i];
                        if (rule.isMatch(origdigits))
                        {
                            digits = localAccess + origdigits;
                            break;
                        }
                    }
                }
                LogUtil.Log("TranslateNumber {0} against dial rules result = {1}", orig, digits);
            }

			//  Just delete all non-numeric characters for local dialing
			StringBuilder sb2 = new StringBuilder(digits.Length);
			// The final filter keeps only characters found in DIALPAD, so parentheses, spaces and
			// the '+' added during normalization are removed unless DIALPAD lists them.
			for (int i=0; i<digits.Length; i++)
			{
                if (DIALPAD.IndexOf(digits[i]) >= 0)
					sb2.Append(digits[i]);
			}
			digits = sb2.ToString();

			return digits;
		}
        /// <summary>
        /// Asks the TAPI line translator about address using device 0 and returns its output
        /// unchanged, or null when tapiLine is null.
        /// </summary>
        public static ILineTranslateOutput TranslateAddress(string address)
        {
            ILineTranslateOutput x = null;
            if (tapiLine != null)
            {
                x = ((CTapiLine)tapiLine).GetTranslateAddress(0, address);
            }
            return x;
        }
		/// <summary>
		/// Delegates with the line's DeviceID, so translation follows that line's device.
		/// </summary>
		public static string TranslateNumber(string orig, ILine lineToUse)
		{
			return TranslateNumber(orig, lineToUse.DeviceID);
		}

        /// <summary>
        /// Keeps digits, '#' and '*', plus, when commaOK is set, any character listed in
        /// validChars; only digits, '#' and '*' count toward validDigitCount. Numbers with more
        /// counted characters than DialPlanLength are masked by formatPhoneNumber unless already
        /// bracketed, then given a '+countryCode ' prefix when addCountryCode is set and no '+' is
        /// present. Shorter numbers come back only filtered.
        /// </summary>
        public static string normalizeNumber(string original, bool commaOK, bool addCountryCode) 
        {
            StringBuilder sb = new StringBuilder();
            char[] call = original.ToCharArray();

            int validDigitCount = 0;
            bool formatNumber = true;

            for (int i = 0; i < call.Length; i++)
            {
                if (char.IsDigit(call[i]))
                {
                    sb.Append(call[i]);
                    ++validDigitCount;
                }
                else if (call[i] == '#' || call[i] == '*')
                {
                    ++validDigitCount;
                    sb.Append(call[i]);
                }
                else if (commaOK && validChars.IndexOf(call[i]) >= 0)
                    sb.Append(call[i]);
            }

            string normalised = sb.ToString();
            if (validDigitCount > settings.DialPlanLength)
            {
                if (formatNumber)
                {
                    // If there is an open paren, then this number has already been
                    // masked by an attendant...  so leave it alone!
                    if (normalised.IndexOf('(') < 0)
                        normalised = formatPhoneNumber(normalised, false);
                    // A '+' anywhere, including one placed by formatPhoneNumber after a
                    // country-code match, blocks the local country prefix.
                    int ip = normalised.IndexOf('+');
                    if (ip < 0)
                    {
                        // no '+' means we haven't been formatted with a country code yet!
                        if (addCountryCode)
                        {
                            // If countryCode is 1, the masked text gains the prefix '+1 ': a plus,
                            // the code and one space.
                            sb = new StringBuilder();
                            sb.Append('+');
                            sb.Append(countryCode);
                            sb.Append(' ');
                            sb.Append(normalised);
                            normalised = sb.ToString();
                        }
                    }
                }
            }
            return normalised;
        }

        /// <summary>
        /// Scans devList for trunk devices and returns the first whose name yields the requested
        /// trunk number, or null when none does.
        /// </summary>
        internal static CALTETIXDevice FindDeviceForTrunk(int trunk)
        {
            for (int i = 0; i < devList.Count; i++)
            {
                SelteLioDevice dev = devList[i];
                if (dev.Descriptor.DeviceType == DeviceTypes.Trunk)
                {
                    string[] parts = dev.DeviceName.Split(' ');
                    for (int j = 0; j < parts.Length; j++)
                    {
                        if (parts.Length > 1)
                        {
                            string part = parts[j];
                            // Only names with at least two words are considered; in each word that
                            // starts with a digit the characters after the first are parsed, so a
                            // word '05' matches trunk 5. Words that do not parse are skipped by
                            // the empty catch.
                            if (char.IsDigit(part[0]))
                            {
                                try
                                {
                                    int num = int.Parse(part.Substring(1));
                                    if (num == trunk)
                                        return (CALTETIXDevice)dev;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Formats without prefix digits or logging; see the four-argument overload.
        /// </summary>
        public static string formatPhoneNumber(string original, bool prefixExtra)
        {
            return formatPhoneNumber(original, prefixExtra, false, String.Empty);
        }

        /// <summary>
        /// Returns a masked display form of a number. A leading letter, when more than one
        /// character is present, and a leading '+' are removed, the '+' being recorded in sawPlus.
        /// Numbers still within DialPlanLength are returned as they stand after that stripping;
        /// longer ones are reduced to digits, '#' and '*' and matched against local masks, or, when
        /// international or long and unmatched, against the masks of the first country code in
        /// settings.CountryCodes that prefixes them.
        /// </summary>
        public static string formatPhoneNumber(string original, bool prefixExtra, bool verbose, string dev)
        {
            string result = original;
            bool sawPlus = false;
            // original must be non-empty, since its first character is read before any length
            // check.
            if (Char.IsLetter(result[0]) && result.Length > 1)
                result = result.Substring(1);

            if (result[0] == '+')
            {
                sawPlus = true;
                result = result.Substring(1);
            }

            if (result.Length > settings.DialPlanLength)
            {
                StringBuilder sb = new StringBuilder();
                char[] call = null;
                call = result.ToCharArray();

                for (int i = 0; i < call.Length; i++)
                {
                    if (Char.IsDigit(call[i]) ||
                            call[i] == '#' ||
                            call[i] == '*')
                        sb.Append(call[i]);
                }

                // The local mask list is loaded on first use, so formatting works even when
                // nothing loaded it earlier.
                if (maskList == null || maskList.Count == 0)
                {
                    // load the default mask list
                    loadMaskList();
                }

                string normalised = sb.ToString();

                PhoneMask pm = null;


                // After separators are dropped the number may fit the dial plan; it is then
                // returned as bare digits without masking.
                if (normalised.Length <= settings.DialPlanLength)
                {
                    return normalised;
                }

                #region Formatting for NANP systems

                // Numbers that arrived with '+' skip the local masks and go straight to the
                // country-code search.
                if (!sawPlus)
                {
                    pm = findBestMask(normalised);
                    int iLoops = 0;

                    // Each pass strips one known prefix and retries the local masks; the loop ends
                    // on a mask match, a length within the dial plan, an international or
                    // long-distance detection, or a pass where no prefix applies.
                    while (pm == null && normalised.Length > settings.DialPlanLength)
                    {
                        if (curCountry != null)
                        {
                            // An international number loses the prefix RemoveIDD strips and is
                            // marked as if it had a '+', so the country-code search below handles
                            // it.
                            if (curCountry.IsInternational(normalised))
                            {
                                // remove the International Direct Dial code
                                normalised = curCountry.RemoveIDD(normalised);

                                sawPlus = true;
                                break;
                            }
                            else if (curCountry.IsLongDistance(normalised))
                            {
                                // A long-distance number loses the prefix RemoveNDD strips and
                                // gets one more local mask lookup, whose result ends the loop
                                // either way.
                                normalised = curCountry.RemoveNDD(normalised);
                                pm = findBestMask(normalised);
                                break;
                            }

                        }
                        else
                        {
                            LogUtil.Log("Current Country is NULL!");
                            // With no current country the international and long-distance checks
                            // are skipped for this pass and GetTranslateCaps is called; the
                            // access-prefix stripping below still runs.
                            GetTranslateCaps();
                        }

                        if (normalised.Length <= settings.DialPlanLength)
                        {
                            break;
                        }

                        // prefixExtra lets one leading digit be dropped per pass even when no
                        // access code matches; a matching localAccess or longDistAccess drops that
                        // code's length instead, and longDistAccess wins when both match because
                        // it is tested last.
                        bool extraDigitMatch = prefixExtra;
                        iLoops = 1;

                        if (localAccess.Length > 0 &&
                            normalised.StartsWith(localAccess))
                        {
                            extraDigitMatch = true;
                            iLoops = localAccess.Length;
                        }

                        if (longDistAccess.Length > 0 &&
                            normalised.StartsWith(longDistAccess))
                        {
                            extraDigitMatch = true;
                            iLoops = longDistAccess.Length;
                        }

                        if (!extraDigitMatch)
                        {
                            break;
                        }

                        // With localAccess '9', '95551234567' loses the '9' and is retried as
                        // '5551234567'.
                        normalised = normalised.Substring(iLoops);
                        pm = findBestMask(normalised);
                    }
                }
                #endregion

                #region International Formats

                if (pm == null)
                {
                    // The country-code search runs only for numbers over ten digits or ones marked
                    // international; codes are tried in CountryCodes order, and the first prefix
                    // match returns '+code ' plus the rest, masked when that country has a
                    // matching mask and left as bare digits otherwise.
                    if (normalised.Length > 10 || sawPlus == true)
                    {
                        // first strip off international code and get the country code
                        CountryCodeList ccl = settings.CountryCodes;
                        foreach(CountryDialCode cdc in ccl)
                        {
                            if (normalised.StartsWith(cdc.CountryCode))
                            {
                                result = "+" + cdc.CountryCode + " ";

                                normalised = normalised.Substring(cdc.CountryCode.Length);
                                if (!CountryMaskList.ContainsKey(cdc.CountryCode))
                                {
                                    // Masks for another country are built on demand and cached in
                                    // CountryMaskList for later calls.
                                    LoadMaskList(cdc.CountryCode);
                                }

                                pm = FindBestMask(cdc.CountryCode, normalised);
                                if (pm != null)
                                {
                                    normalised = pm.formatNumber(normalised);
                                }

                                result += normalised;

                                return result;
                            }
                        }
                    }
                }

                #endregion

                // Reached with a local mask, or with no mask and no country match; in the second
                // case result is the input after the leading letter and '+' were removed, not the
                // digit-only form.
                if (pm != null)
                {
                    StringBuilder sb2 = new StringBuilder(pm.length());
                    // try to extract some digits out of here...

                    if (normalised.Length > pm.digitCount())
                    {
                        // With prefixExtra, digits beyond the mask's count are kept unformatted in
                        // front of the masked part. The split uses normalised.Length, the length
                        // after any prefixes were stripped.
                        if (prefixExtra)
                        {
                            // extract the number of additional prefix digits from the normalised string
                            try
                            {
                                // If the mask takes ten digits and normalised has eleven, the
                                // first digit is written unformatted and the last ten are masked.
                                // Without prefixExtra the whole string goes to the mask.
                                sb2.Append(normalised.Substring(0, normalised.Length - pm.digitCount()));
                                normalised = normalised.Substring(normalised.Length - pm.digitCount());
                            }
                            catch (Exception ex)
                            {
                                LogUtil.Log("Format Phone Number Exception: {0}", ex.Message);
                            }
                        }
                    }

                    sb2.Append(pm.formatNumber(normalised));
                    result = sb2.ToString();

                    // The verbose log is written only when formatting changed the text.
                    if (verbose && !result.Equals(original))
                        LogUtil.Log("{0} formatPhoneNumber {1} with mask {2} result = {3}",
                            dev, original, pm.ToString(), result);

                }

            }
            return result;
        }

        // This function should convert the name to upper and lower case rather than all caps
        public static string formatName(string name)
        {
            // titleCase marks that the next letter or digit is kept as written; it starts true and
            // is set again after whitespace or a comma, while every other character is lowercased.
            // 'SMITH, JOHN' becomes 'Smith, John'. Characters before the first letter or digit,
            // such as a leading space, are copied unchanged and leave titleCase on.
            bool titleCase = true;
            char[] nameArray = name.ToCharArray();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < nameArray.Length; i++)
            {
                if (titleCase)
                {
                    sb.Append(nameArray[i]);
                    if (Char.IsLetterOrDigit(nameArray[i]))
                        titleCase = false;
                }
                else
                {
                    sb.Append(Char.ToLower(nameArray[i]));
                }
                if (Char.IsWhiteSpace(nameArray[i]) || nameArray[i] == ',')
                    titleCase = true;
            }
            return sb.ToString();
        }

#endregion // Translate Methods

#region Phone Mask Related

		/// <summary>
		/// Returns the first mask in maskList that matches rather than a ranked best, so the order
		/// of masks in the configured string sets priority; maskList must already be loaded.
		/// </summary>
		protected internal static PhoneMask findBestMask(string digits)
		{
			PhoneMask pm;
			PhoneMask best = null;

			for (int i = 0; i < maskList.Count; i++)
			{
				pm = (PhoneMask)maskList[i];
				if (pm.isMatch(digits))
				{
					best = pm;
					break;
				}
			}

			return best;
		}

		/// <summary>
		/// Same first-match lookup against one country's cached masks; returns null when that
		/// country was never loaded.
		/// </summary>
		protected internal static PhoneMask FindBestMask(string country, string digits)
		{
			PhoneMask pm;
			PhoneMask best = null;

			if (CountryMaskList.ContainsKey(country))
			{
				List<PhoneMask> masks = (List<PhoneMask>)CountryMaskList[country];
				for (int i = 0; i < masks.Count; i++)
				{
					pm = (PhoneMask)masks[i];
					if (pm.isMatch(digits))
					{
						best = pm;
						break;
					}
				}
			}

			return best;
		}

		/// <summary>
		/// Builds the mask list for the local countryCode and points maskList at the cached entry.
		/// The ContainsKey step covers the case where LoadMaskList found the country already cached
		/// and so did not assign maskList itself.
		/// </summary>
		protected internal static void loadMaskList()
		{
			if (maskList == null || maskList.Count == 0)
			{
				// load the default mask list for the local country
				LoadMaskList(countryCode.ToString());

				if (CountryMaskList.ContainsKey(countryCode.ToString()))
				{
					maskList = (List<PhoneMask>)CountryMaskList[countryCode.ToString()];
				}
			}
		}

		/// <summary>
		/// Runs once per country key; later calls return at once because the result is cached in
		/// CountryMaskList. Configured masks from GetAllMasks, or the 'Default' set when there are
		/// none, are joined into one ';'-separated string, and only when both are empty does the
		/// numeric code pick a built-in string.
		/// </summary>
		protected internal static void LoadMaskList(string country)
		{
			if (!CountryMaskList.ContainsKey(country))
			{
				int cnt = 0;
				// A non-numeric key such as 'Default' leaves cnt at 0, so it falls to the last
				// built-in mask set and never equals countryCode.
				int.TryParse(country, out cnt);

				StringCollection masks = GetAllMasks(country);
				if (masks == null || masks.Count == 0)
				{
					masks = GetAllMasks("Default");
				}
				int i;

				if (masks != null && masks.Count > 0)
				{
					phoneMask = (String)masks[0];
					for (i = 1; i < masks.Count; i++)
					{
						// A ';' is added between entries only when the text so far lacks one at
						// its end, so entries already ending in ';' are not doubled.
						if (!phoneMask.EndsWith(";")) phoneMask += ';';
						phoneMask += (String)masks[i];
					}
				}
				else
				{
					//bad, hard default code...
					if (cnt == 1) // USA&Can
					{
						phoneMask = "(nnn) nnn-nnnn;nnn-nnnn;n-nnnn";
					}
					else if (cnt == 61) // AU
					{
						phoneMask = "04nn nnn nnn;nnnn nnnn;nn nnnn nnnn;n nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
					}
					else if (cnt == 64) // NZ
					{
						phoneMask = "02n n?;08nn ?;05nn ?;00nn ?;03 n?;04 n?;06 n?; 07 n?;09 n?";
					}
					else if (cnt == 81) // JP
					{
						phoneMask = "050-nnnn-nnnn;070-nnnn-nnnn;080-nnnn-nnnn;090-nnnn-nnnn;nn-nnnn-nnnn;nn-nnnn-?";
					}
					else if (cnt == 44)	// UK
					{
						phoneMask = "(0nnnn) n?;(nnnn) n?";
					}
					else //default - just to finish off perhaps
					{
						phoneMask = "(nn) nnnn nnnn;(n) nnnn nnnn;nnnn nnnn;nnn nnnn;nn nnnn;nn nnn";
					}
				}
				// settings.PhoneNumberMasks is overwritten with the string of whichever country
				// was loaded most recently, including other countries loaded during formatting.
				settings.PhoneNumberMasks = phoneMask;

				LogUtil.Log("Phone Mask for country {0} = {1}", country, phoneMask);

				// convert the masks into their own objects
				string[] ams = phoneMask.Split(';');
				// Each ';'-separated piece becomes one PhoneMask, kept in string order, which is
				// the order findBestMask and FindBestMask try them.
				List<PhoneMask> ofms = new List<PhoneMask>(ams.Length);
				for (i = 0; i < ams.Length; i++)
				{
					PhoneMask pmask = new PhoneMask(ams[i]);
					ofms.Add(pmask);
				}
				CountryMaskList.Add(country.ToString(), ofms);

				// Only the local country's list becomes maskList, so loading another country
				// leaves local formatting unchanged.
				if (cnt == countryCode)
					maskList = ofms;
			}
		}

#endregion // Phone Mask Related

//////////////////////////////////////////////////////////////////////////////////////////////////
// Initialization (Config) Methods
//////////////////////////////////////////////////////////////////////////////////////////////////
#region Config Methods

		private static void dumpLineCaps(ILineCapabilities caps)
		{

			// Logs the TAPI line capabilities; flag and mode fields are written in hexadecimal,
			// counts and timeouts in decimal, and the two indexed getters are read with argument
			// 0.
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

			// device capabilities
			log("DeviceFlags = " + Convert.ToString(caps.DevCapFlags, 16));
			log("MaxActive = " + caps.getMaxNumActCalls(0));
			log("AnswerMode = " + Convert.ToString(caps.AnswerMode, 16));
			log("RingModes = " + Convert.ToString(caps.getRingModes(0), 16));
			log("LineStates = " + Convert.ToString(caps.LineStates, 16));

			ILineDialParams ldp = caps.MinDialParams;

			log("MinDialParams");
			log("  DialPause = " + ldp.DialPause);
			log("  DialSpeed = " + ldp.DialSpeed);
			log("  DigitDuration = " + ldp.DigitDuration);
			log("  WaitForDialTone = " + ldp.WaitForDialtone);

			ldp = caps.MaxDialParams;
			log("MaxDialParams");
			log("  DialPause = " + ldp.DialPause);
			log("  DialSpeed = " + ldp.DialSpeed);
			log("  DigitDuration = " + ldp.DigitDuration);
			log("  WaitForDialTone = " + ldp.WaitForDialtone);

			ldp = caps.DefaultDialParams;
			log("DefaultDialParams");
			log("  DialPause = " + ldp.DialPause);
			log("  DialSpeed = " + ldp.DialSpeed);
			log("  DigitDuration = " + ldp.DigitDuration);
			log("  WaitForDialTone = " + ldp.WaitForDialtone);

			log("NumTerminals = " + caps.NumTerminals);
			log("LineFeatures = " + Convert.ToString(caps.LineFeatures, 16));
			log("SettableStatus = " + Convert.ToString(caps.SettableDevStatus, 16));
		}

        /// <summary>
        /// Load Config reads the BELNETIA generated TSP filename.cfg file and populates 
        /// settings we might need here.
        /// </summary>
        public static bool loadConfig(FileInfo cfg)
        {
            // Returns true only when cfg exists and was loaded; settings is replaced on every
            // call, holding pbxtype defaults when the file is missing.
            bool loaded = false;
            bool cygn = false;
			bool aspire = false;
			bool haveProviderInfo = false;

			// cygnusSettings is created here when absent because its PhoneType is read just below.
			// Cygnus sets haveProviderInfo, and cygn too for a PhoneType starting with 'AJ'; these
			// flags later override the ini's PBX type and set the PressKeyForAnswer default.
			if (cygnusSettings == null)
			{
				cygnusSettings = new CygSettings();
			}

            if (String.Compare(currentProvider, "Cygnus", true) == 0)
            {
                if (cygnusSettings.PhoneType.StartsWith("AJ"))
                {
                    cygn = true;
                }
				haveProviderInfo = true;
            }
			else if (String.Compare(currentProvider, "Aspire", true) == 0)
			{
				aspire = true;
			}

			// SV8100 is used when no ini exists or its PbxType value matches none of the listed
			// types.
			PbxType pbxtype = PbxType.SV8100;

            string iniPath;
            try
            {
                // Read from config.ini - 
                Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asm.Location);
                // The ini is looked up beside the executing assembly, Config.ini first and
                // SvcConfig.ini as fallback.
                iniPath = Path.Combine(fi.Directory.FullName, "Config.ini");
                if (!File.Exists(iniPath))
                {
                    iniPath = Path.Combine(fi.Directory.FullName, "SvcConfig.ini");
                }

                // Read Config from SvcConfig.INI
                if (File.Exists(iniPath))
                {
                    IniFile cfgIni = new IniFile(iniPath);
                    string pbx = cfgIni.ReadString("Connection", "PbxType", "SV8100");
                    if (string.Compare(pbx, PbxType.SVAJ50.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SVAJ50;
                    }
                    else if (string.Compare(pbx, PbxType.SVP5.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SVP5;
                    }
                    else if (string.Compare(pbx, PbxType.SVP35.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SVP35;
                    }
                    else if (string.Compare(pbx, PbxType.SVP50.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SVP50;
                    }
                    else if (string.Compare(pbx, PbxType.SL100.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SL100;
                    }
                    else if (string.Compare(pbx, PbxType.SL50.ToString(), true) == 0)
                    {
                        pbxtype = PbxType.SL50;
                    }
                    // currentPbx records the ini's type before the SL50 market switch, so it stays
                    // SL50 even when settings get the European or other variant.
                    currentPbx = pbxtype;

                    if (pbxtype == PbxType.SL50)
                    {
                        string homeMarket = cfgIni.ReadString("Connection", "Market", "US");
                        if (string.Compare(homeMarket, "Europe", true) == 0)
                        {
                            log("CtiManager.LoadConfig:  Switch PbxType to SL_Europe");
                            pbxtype = PbxType.SL_Europe;
                        }
                        else if (string.Compare(homeMarket, "Other", true) == 0)
                        {
                            log("CtiManager.LoadConfig:  Switch PbxType to SL_Other");
                            pbxtype = PbxType.SL_Other;
                        }
                    }

                    completeTransferWaitTime = cfgIni.ReadInteger("TelephonyOptions", "CompleteWaitTime", 0);
					// Values 1 to 9 are taken as seconds, so 3 becomes 3000; 0 and values of 10 or
					// more are kept as milliseconds.
					if (completeTransferWaitTime > 0 && completeTransferWaitTime < 10)
					{ // assume a wait time < 10 is very small, and really meant to be in seconds not milliseconds
						completeTransferWaitTime *= 1000; //so multiply by 1000
					}
                    log(string.Format("Complete Transfer Wait Time = {0}", completeTransferWaitTime));

					monitorPhoneOther = cfgIni.ReadBoolean("TelephonyOptions", "PhoneOtherEvents", false);
					log(string.Format("Monitor Phone Other Events = {0}", monitorPhoneOther));

					monitorPhones = cfgIni.ReadBoolean("TelephonyOptions", "PhoneMonitor", true);

					monitorPark = cfgIni.ReadBoolean("TelephonyOptions", "ParkMonitor", false);
					
					keyTransfer = cfgIni.ReadBoolean("TelephonyOptions", "UseTransferKey", false);

					// enable auto-answer key press for providers that need it
					keyAnswer = cfgIni.ReadBoolean("TelephonyOptions", "PressKeyForAnswer", haveProviderInfo);
                }
            }
            catch (Exception exi)
            {
                // An ini read failure is only logged; pbxtype keeps whatever value was reached,
                // and the provider overrides below still apply.
                LogUtil.Log("CtiManager.LoadConfig:  Error reading config.ini {0}", exi.Message);
            }

			// Provider type wins over the ini: Aspire forces SVP50 and a Cygnus AJ phone forces
			// SVAJ50; currentPbx is not updated by this.
			if (aspire)
			{
				pbxtype = PbxType.SVP50;
			}
			else if (cygn)
			{
				pbxtype = PbxType.SVAJ50;
			}

			settings = new ConfigSettings(pbxtype);

            LogUtil.Log("CtiManager.loadConfig {0}", cfg.FullName);

            if (cfg.Exists)
            {
                // The loaded file replaces the pbxtype defaults; MergeFeatures compares it with
                // the default feature codes for pbxtype, and the file is rewritten only when that
                // returns true, with save errors just logged.
                settings = ConfigSettings.Load(cfg.FullName);
                ConfigSettings regSettings = new ConfigSettings(pbxtype);
                if(MergeFeatures(settings, regSettings.AllFeatureCodes))
                {
                    try
                    {
                        settings.SaveSettings(cfg.FullName);
                    }
                    catch (Exception cex)
                    {
                        LogUtil.Log("CtiManager.loadConfig:  Error Saving config settings: {0}", cex.Message);
                    }
                }
                loaded = true;
            }
            else
            {
                LogUtil.Log("Config file does not exist");
            }

            // DialPlanLength is raised to at least dialPlanLen, never lowered, on either path.
            if (settings.DialPlanLength < dialPlanLen)
                settings.DialPlanLength = dialPlanLen;

            FeatureCode fc = settings.GetCode(FeatureCodes.ForwardImmed);
            if (fc == null)
            {
                LogUtil.Log("*** No feature code for Forward Immediate");
            }
            else
            {
                LogUtil.Log("*** Forward Immediate code = {0}", fc.AccessCode);
            }

            return loaded;
        }

        /// <summary>
        /// Writes settings to cfg only when a save is pending, under SaveLock so concurrent callers
        /// do not write together; the flag is cleared even when settings is null, ending the
        /// pending request.
        /// </summary>
        public static void saveConfig(FileInfo cfg)
        {
            lock (SaveLock)
            {
                if (saveNeeded)
                {
                    if (settings != null)
                    {
                        LogUtil.Log("Save Telephony Settings");
                        settings.SaveSettings(cfg.FullName);
                    }
                    saveNeeded = false;
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread; the five-second sleep lets further saveSettings calls in that
        /// window fold into this one write.
        /// </summary>
        static internal void SaveWorker(object state)
        {
            if (saveNeeded)
            {
                Thread.Sleep(5000);
                saveConfig(cfg);
            }
        }

        /// <summary>
        /// Requests a deferred save: only a request made while saveNeeded is false queues a worker,
        /// and later ones are absorbed until saveConfig clears the flag. Nothing happens while cfg
        /// is null.
        /// </summary>
        public static void saveSettings()
        {
            if (cfg != null)
            {
                lock (SaveLock)
                {
                    if (!saveNeeded)
                    {
                        saveNeeded = true;

                        // queue a save config in 5 seconds 
                        ThreadPool.QueueUserWorkItem(SaveWorker, cfg);
                    }
                }
            }
        }

		// This family of functions Load and Save presentity states and call handling states
		//  Presently stored in xml files compatible with the serialization format used to pass these types
		#region Users Methods

		static internal void SaveUsers()
		{
			// Writes userList as XML to Users\__Users.xml under appPath, creating the folder when
			// needed. An existing file is first copied over the .bak copy and then deleted, with
			// failures in either step ignored. Nothing is written when userList is null, and other
			// errors are only logged.
			string usersPath = appPath + "\\Users";
            try
            {
                if (userList != null)
                {
                    if (!Directory.Exists(usersPath))
                    {
                        Directory.CreateDirectory(usersPath);
                    }

                    usersPath += "\\__Users.xml";

                    if (File.Exists(usersPath))
                    {
                        // make a copy for an emergency backup
                        try
                        {
                            File.Copy(usersPath, usersPath + ".bak", true);
                        }
                        catch
                        {
                        }

                        try
                        {
                            File.Delete(usersPath);
                        }
                        catch
                        {
                        }
                    }

                    LogUtil.Log("CtiManager.SaveUsers:  Count = {0}", userList.Count);

                    StringWriter sw = new StringWriter();
                    //write object to memory stream
                    System.Xml.Serialization.XmlSerializer xx = new System.Xml.Serialization.XmlSerializer(userList.GetType());
                    xx.Serialize(sw, userList);

                    File.WriteAllText(usersPath, sw.ToString());
                }
            }
            catch(Exception ex)
            {
                LogUtil.Log("SaveUsers Error: " + ex.Message);
            }
		}

		/// <summary>
		/// fromBackup reads the .bak copy and then resaves, so the main file is rebuilt from it;
		/// otherwise a missing main file is restored from .bak first. Returns false only when
		/// reading or deserializing throws, and a missing file still returns true.
		/// </summary>
		static internal bool LoadUsers(bool fromBackup)
		{
            bool answer = true;
			string usersPath = appPath + "\\Users\\__Users.xml";

            try
            {
                if (fromBackup)
                {
                    usersPath += ".bak";
                }
                else if(!File.Exists(usersPath) && File.Exists(usersPath + ".bak"))
                {
                    try
                    {
                        File.Copy(usersPath + ".bak", usersPath, true);
                    }
                    catch (Exception fex)
                    {
                        LogUtil.Log("LoadUsers: Unable to copy backup to {0}: {1}", USERS_FILE_NAME, fex.Message);
                    }
                }

                if (File.Exists(usersPath))
                {
                    LogUtil.Log("CtiManager.LoadUsers from {0}", usersPath);

                    string savedUsers = File.ReadAllText(usersPath);

                    StringReader sr = new StringReader(savedUsers);
                    // userList must already hold an instance, because its runtime type picks the
                    // serializer; a null list throws here and the load returns false. Content of
                    // any other type leaves userList unchanged.
                    System.Xml.Serialization.XmlSerializer xx = new System.Xml.Serialization.XmlSerializer(userList.GetType());
                    object oo = xx.Deserialize(sr);
                    if(oo != null && oo is CtiUserList)
                    {
                        userList = (CtiUserList)oo;
                        // Removing duplicates or loading from backup triggers SaveUsers, so the
                        // file on disk matches the list now in memory.
                        if(RemoveDuplicateUsers() || fromBackup)
                        {
                            SaveUsers();
                        }
                        LogUtil.Log("Loaded {0} users", userList.Count);
                    }
                }
            }
            catch (Exception xex)
            {
                LogUtil.Log("LoadUsers Error: " + xex.Message);
                answer = false;
            }

            // Edit privileges come from the settings ini when it exists. Otherwise they are read
            // from the registry, local machine first and current user when that key or its
            // AttendantEdit value is missing, then written to a new ini so later loads read the
            // file instead.
            string settingsFile = Path.Combine(appPath, SETTINGS_FILE_NAME);
            IniFile cfg = new IniFile(settingsFile);
            if (File.Exists(settingsFile))
            {
                LogUtil.Log("LoadUsers:  Get Privleges from {0}", settingsFile);
                attdEdit = cfg.ReadBoolean("Settings", "AttendantEdit", false);
                attdEditPresence = cfg.ReadBoolean("Settings", "AttendantEditPresence", false);
                allEdit = cfg.ReadBoolean("Settings", "AllUserEdit", false);
            }
            else
            {
                RegistryKey disKey = Registry.LocalMachine.OpenSubKey(SERVICE_KEY);
                if (disKey == null)
                {
                    LogUtil.Log("CtiManager.LoadUsers:  Fallback to current user regkey");
                    disKey = Registry.CurrentUser.OpenSubKey(SERVICE_KEY);
                }
                else if (disKey.GetValue("AttendantEdit", null) == null)
                {
                    disKey.Close();
                    LogUtil.Log("CtiManager.LoadUsers:  Fallback to current user regkey");
                    disKey = Registry.CurrentUser.OpenSubKey(SERVICE_KEY);
                }
                if (disKey != null)
                {
                    // A value counts as true only when it equals Boolean.TrueString; flags that
                    // are already true are never reset here.
                    object rval = disKey.GetValue("AttendantEdit", Boolean.FalseString);
                    LogUtil.Log("AttendantEdit = {0}", rval);
                    if (rval.Equals(Boolean.TrueString))
                        attdEdit = true;

                    rval = disKey.GetValue("AttendantEditPresence", Boolean.FalseString);
                    LogUtil.Log("AttendantEditPresence = {0}", rval);
                    if (rval.Equals(Boolean.TrueString))
                        attdEditPresence = true;

                    rval = disKey.GetValue("AllUserEdit", Boolean.FalseString);
                    LogUtil.Log("AllUserEdit = {0}", rval);
                    if (rval.Equals(Boolean.TrueString))
                        allEdit = true;

                    disKey.Close();
                }

                LogUtil.Log("LoadUsers:  Creating Settings File {0}", settingsFile);
                cfg.WriteString("Settings", "AttendantEdit", attdEdit.ToString());
                cfg.WriteString("Settings", "AttendantEditPresence", attdEditPresence.ToString());
                cfg.WriteString("Settings", "AllUserEdit", allEdit.ToString());
            }
            return answer;
		}

        /// <summary>
        /// Calls each registered user-added handler with state cast to CtiUser, null if it is
        /// another type, newest first. Walking backwards lets a handler that throws be removed
        /// without skipping the rest, and ce holds the delegate just fetched, so a failure removes
        /// that handler.
        /// </summary>
        static internal void UserAddedCallback(object state)
        {
            ElriNia.CtiUserEvent ce = null;
            for (int x = _CtiUserAdded.Count - 1; x >= 0; x--)
            {
                try
                {
                    ce = _CtiUserAdded[x];
                    ce(state as CtiUser);
                }
                catch (Exception ex)
                {
                    // assume we have garbage calls from previously added dead listeners
                    LogUtil.Log("UserAddedCallback Error: {0}", ex.Message);
                    if (ce != null)
                        _CtiUserAdded.Remove(ce);
                }
            }
        }

#endregion // Users Methods

#endregion // Config Methods
    }
}
