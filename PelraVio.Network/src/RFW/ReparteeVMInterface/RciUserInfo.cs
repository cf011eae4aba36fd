/*
 * Decodes a user record from an RpcBytestream. It reads a name, a phone number and a delimited
 * list string, in that order and with fixed sizes of 128, 64 and 64, so the reads have to match
 * the sender's layout. ParsePmbString then splits the list string into the Pmbs list. Any
 * exception during reading or parsing is wrapped in a ReparteeVmException that keeps the original
 * as its inner exception.
 */
using System;
using System.Collections.Generic;

using NLog;

using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
    public class RciUserInfo
    {
        /// <summary>
        /// Space, comma and semicolon all separate entries in the list string.
        /// </summary>
        private const string _BOXLINK_DEF_SEPS = " ,;";

        private string _name;
        private string _phone;
        private string _pmbListAsString;
        /// <summary>
        /// Filled only by ParsePmbString; Pmbs returns this same list.
        /// </summary>
        private List<string>_pmbs = new List<string>();

        private static Logger _log = LogManager.GetCurrentClassLogger();

        public RciUserInfo(RpcBytestream userInfoStream)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (userInfoStream == null)
                throw new ArgumentNullException();

            //
            // Trap any exceptions in the reading of the stream data so they
            // can be rethrown as a reparteeVmException
            try
            {
                // The field order in the stream is fixed: name, then phone, then the list, each
                // read with its own size.
                userInfoStream.Read(out _name, 128, true);
                userInfoStream.Read(out _phone, 64, true);
                userInfoStream.Read(out _pmbListAsString, 64, true);

                // Parsing runs inside the try, so an unexpected list string also becomes a
                // ReparteeVmException.
                ParsePmbString();
            }
            catch (Exception ex)
            {
                throw new ReparteeVmException("Error reading user info data", ex);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        private void ParsePmbString()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (_pmbListAsString == null)
                throw new ArgumentNullException();

            char[] delimiters = _BOXLINK_DEF_SEPS.ToCharArray();

            int index = 0;
            // Walks the string from delimiter to delimiter and keeps each nonempty piece between
            // them. For example, ",a;;b c" yields "a" and "b" inside the loop, and "c" from the
            // tail check. The leading comma and the doubled semicolon give zero-length pieces that
            // are skipped.
            int indexOfNextDelimiter = _pmbListAsString.IndexOfAny(delimiters);
            while (indexOfNextDelimiter != -1)
            {
                int length = indexOfNextDelimiter - index;

                //
                // Check for the boxlink being the first char in the string which would cause a zero length.
                if(length > 0)
                {
                    string onePmb = _pmbListAsString.Substring(index, length);
                    _pmbs.Add(onePmb);
                }

                // Moves past the delimiter so the next search starts on the following character.
                index = indexOfNextDelimiter + 1;
                indexOfNextDelimiter = _pmbListAsString.IndexOfAny(delimiters, index);
            }//while

            // Picks up the text after the last delimiter. If the string ends with a delimiter,
            // index equals the length and nothing is added, and an empty string leaves the list
            // empty.
            if (index < _pmbListAsString.Length)
            {
                string lastOrOnlyPmb = _pmbListAsString.Substring(index, _pmbListAsString.Length - index);
                _pmbs.Add(lastOrOnlyPmb);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }//ParsePmbString

        public string Name
        {
            get { return _name; }
        }

        public string Phone
        {
            get { return _phone; }
        }

        public List<string> Pmbs
        {
            get { return _pmbs; }
        }

        internal string PmbListAsString
        {
            get { return _pmbListAsString; }
        }
    }
}
