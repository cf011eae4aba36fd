using System;
using System.Text.RegularExpressions;
using System.Text;

namespace CtiClientCommon
{
	/// <summary>
	/// Defines <see cref="TextUtil"/> for misc text utilities.
	/// </summary>
	public class TextUtil
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="TextUtil"/> class.
        /// </summary>
        public TextUtil()
        {
        }

        /// <summary>
        /// Is this char a valid dialable character
        /// </summary>
        /// <param name="digit">char to check</param>
        /// <returns>bool</returns>
        public static bool isDialable(char digit)
        {
            bool rslt = false;
            // Char.IsDigit accepts any Unicode decimal digit, not only ASCII 0-9.
            if (Char.IsDigit(digit))
            {
                rslt = true;
            }
            else
            {
                // Punctuation and space count as dialable so a number can be typed as written,
                // e.g. "+1 (555) 123-4567".
                switch (digit)
                {
                    case '#':
                    case '*':
                    case ' ':
                    case ')':
                    case '(':
                    case '-':
                    case '+':
                    case ',':
                    case '.':
                        rslt = true;
                        break;
                    default:
                        rslt = false;
                        break;
                }
            }
            return rslt;
        }

		/// <summary>
		/// Converts an input value in seconds to a formatted string
		/// </summary>
		/// <param name="secs">long</param>
		/// <returns>string formatted as h:mm:ss</returns>
		public static string convertSecondsToString(long secs)
		{
			StringBuilder sb = new StringBuilder();

			// Hours appear only from 3600 seconds up and are not zero-padded: 3725 gives
			// "1:02:05", while 65 gives "01:05".
			if (secs >= 3600)
			{
				sb.Append(secs/3600);
				sb.Append(':');
				secs = secs % 3600;
			}
			long tmp = secs / 60;
			if (tmp < 10)
			{
				sb.Append('0');
			}
			sb.Append(tmp);
			secs = secs % 60;
			sb.Append(':');
			if (secs < 10)
			{
				sb.Append('0');
			}
			sb.Append(secs);

			return sb.ToString();
		}

        /// <summary>
        /// Return the digits only for a given string. If the string is null or empty then return empty string
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        public static string GetDigits(string did)
        {
            string rslt = String.Empty;
            // Null or empty input returns String.Empty, never null.
            if (!String.IsNullOrEmpty(did))
			{
                try
                {
                    // \D removes every non-digit; .NET's \d is Unicode-aware here, so digits from
                    // other scripts are kept.
                    rslt = System.Text.RegularExpressions.Regex.Replace(did, @"\D", String.Empty);
                }
                catch (Exception exc)
                {
                    TorvoTix.UdpEvent.LogUtil.Log("GetDigits Error: {0}", exc.Message);
                    // The fallback keeps the same characters as the regex by testing each one with
                    // Char.IsDigit.
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < did.Length; i++)
                    {
                        if (Char.IsDigit(did[i]))
                        {
                            sb.Append(did[i]);
                        }
                    }
                    rslt = sb.ToString();
                }
            }
            return rslt;
        }
    }
}
