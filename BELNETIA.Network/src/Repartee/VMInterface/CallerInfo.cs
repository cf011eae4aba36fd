using System;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface
{
    /// <summary>
    /// Caller details decoded from a fixed binary record produced by the server; all values are
    /// read once, in the constructor, and do not change afterward.
    /// </summary>
    public class CallerInfo
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     Used to test that the byte stream passed to the constructor is the right
        ///     size.
        /// </summary>
        private const int _SizeOfReparteeCallerInfoStruct = 626;

        #region Data Members

        private uint _flags;
        private string _name;
        private string _phone;
        private string _account;
        private string _nameFile;
        private string _messageFile;
        private string _languageShortName;
        private string _languageLongName;
        private DateTime _startOfCallTime;
        private DateTime _enteredBoxTime;
        private DateTime _notifiedTime;
        private ushort _switchExtension;

        #endregion

        /// <summary>
        /// Creates a new instance of this class based on info in a byte stream.
        /// </summary>
        ///<param name="stream">
        /// Raw caller info data retrieved from the DVM.
        ///</param>
        ///<param name="compressed">
        /// True if the stream has been run length encoded, false if not.
        ///</param>
        internal CallerInfo(RpcBytestream stream, bool compressed)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : CallerInfo.CallerInfo");
			}

            #region Parameter Validation

			if (stream == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            try
            {
                RpcBytestream uncompressedStream;

                if (compressed)
                {
                    uncompressedStream = Uncompress(stream);
                }
                else
                {
                    uncompressedStream = stream;
                }

                Parse(uncompressedStream);
            }
            catch (Exception e)
            {
                throw new VmException("Error reading caller info", e);
            }

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : CallerInfo.CallerInfo");
			}
		}

        #region Public Accessors

        /// <summary>
        /// Flags associated with this structure.  To get a more detailed use of the
        /// flags use the helper properties that are boolean in nature.
        /// </summary>
        public uint Flags
        {
            get { return _flags; }
        }

        /// <summary>
        /// Does the caller exist by name in the Rapitalk box?
        /// </summary>
        public bool CallerHasSpelledName
        {
            get { return (_flags & RapitalkMailboxInfo.NAMEEXISTSMASK) != 0; }
        }

        /// <summary>
        /// Is the name obtained by name from calling ID?
        /// </summary>
        public bool CallerHasSpelledNameFromCid
        {
            get { return (_flags & RapitalkMailboxInfo.NAMEFROMCALLERIDMASK) != 0; }
        }

        /// <summary>
        /// See if the name came from the database.
        /// </summary>
        public bool CallerHasSpelledNameFromDb
        {
            get { return (_flags & RapitalkMailboxInfo.NAMEFROMDBMASK) != 0; }
        }

        /// <summary>
        /// Was the caller prompted for their name with TTS?
        /// </summary>
        public bool CallerHasSpelledNameFromTts
        {
            get { return (_flags & RapitalkMailboxInfo.NAMEFROMTTSMASK) != 0; }
        }

        /// <summary>
        /// Does the caller exist by phone number in the Rapitalk box?
        /// </summary>
        public bool CallerHasPhoneNumber
        {
            get { return (_flags & RapitalkMailboxInfo.PHONEEXISTSMASK) != 0; }
        }

        /// <summary>
        /// Is the phone number from calling ID?
        /// </summary>
        public bool CallerHasPhoneNumberFromCid
        {
            get { return (_flags & RapitalkMailboxInfo.PHONEFROMCALLERIDMASK) != 0; }
        }

        /// <summary>
        /// Is the phone number from the database?
        /// </summary>
        public bool CallerHasPhoneNumberFromDb
        {
            get { return (_flags & RapitalkMailboxInfo.PHONEFROMDBMASK) != 0; }
        }

        /// <summary>
        /// Is the phone number from TTS?
        /// </summary>
        public bool CallerHasPhoneNumberFromTts
        {
            get { return (_flags & RapitalkMailboxInfo.PHONEFROMTTSMASK) != 0; }
        }

        /// <summary>
        /// Does the caller have an account number in the repartee box?
        /// </summary>
        public bool CallerHasAccountNumber
        {
            get { return (_flags & RapitalkMailboxInfo.ACCOUNTEXISTSMASK) != 0; }
        }

        /// <summary>
        /// Does the caller's account number come from caller ID?
        /// </summary>
        public bool CallerHasAccountNumberFromCid
        {
            get { return (_flags & RapitalkMailboxInfo.ACCOUNTFROMCIDMASK) != 0; }
        }
        
        /// <summary>
        /// Does the caller have an account number by account that came from the DB.
        /// </summary>
        public bool CallerHasAccountNumberFromDb
        {
            get { return (_flags & RapitalkMailboxInfo.ACCOUNTFROMDBMASK) != 0; }
        }

        /// <summary>
        /// Tells if the caller has an account number for this caller and it comes from
        /// TTS.
        /// </summary>
        public bool CallerHasAccountNumberFromTts
        {
            get { return (_flags & RapitalkMailboxInfo.ACCOUNTFROMTTSMASK) != 0; }
        }

        /// <summary>
        /// Was the caller asked to enter their phone number via TTS?
        /// </summary>
        public bool CallerAskedForPhoneNumberTts
        {
            get { return (_flags & RapitalkMailboxInfo.ASKEDFORPHONEMASK) != 0; }
        }

        /// <summary>
        /// Was the caller asked to enter their phone account number via TTS?
        /// </summary>
        public bool CallerAskedForAccountNumberTts
        {
            get { return (_flags & RapitalkMailboxInfo.ASKEDFORACCOUNTMASK) != 0; }
        }

        /// <summary>
        /// Does the caller have voice name saved?
        /// </summary>
        public bool CallerHasVoiceName
        {
            get { return (_flags & RapitalkMailboxInfo.VOICENAMEEXISTSMASK) != 0; }
        }

        /// <summary>
        /// Was the caller asked to record voice name?
        /// </summary>
        public bool CallerAskedForVoiceName
        {
            get { return (_flags & RapitalkMailboxInfo.ASKEDFORVOICENAMEMASK) != 0; }
        }

        /// <summary>
        /// The callers name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The callers phone number as given to us by Rapitalk.  This is NOT to be
        /// used by an ANI info function.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
        }

        /// <summary>
        /// The callers account number as given to us by Rapitalk.  This is NOT to be
        /// used by an ANI info function.
        /// </summary>
        public string Account
        {
            get { return _account; }
        }

        /// <summary>
        /// FileName that has caller's recorded name.
        /// </summary>
        public string NameFile
        {
            get { return _nameFile; }
        }

        /// <summary>
        /// Where to place caller's message in mailbox.
        /// </summary>
        public string MessageFile
        {
            get { return _messageFile; }
        }

        /// <summary>
        /// The short name of language.  Should match the short name in Repartee.
        /// </summary>
        public string LanguageShortName
        {
            get { return _languageShortName; }
        }
        
        /// <summary>
        /// The long name of language for records purposes.
        /// </summary>
        public string LangageLongName
        {
            get { return _languageLongName; }
        }

        /// <summary>
        /// Start of call with mailbox is different from creation time as
        /// multiple calls can be made to the system.
        /// </summary>
        public DateTime StartOfCallTime
        {
            get { return _startOfCallTime; }
        }

        /// <summary>
        /// Time when the user entered the mailbox.  This call could be a notification,
        /// retrieval, etc.
        /// </summary>
        public DateTime EnteredBoxTime
        {
            get { return _enteredBoxTime; }
        }

        /// <summary>
        /// Time when we notified the caller.
        /// </summary>
        public DateTime NotifiedTime
        {
            get { return _notifiedTime; }
        }

        /// <summary>
        /// What switch extension was the call placed from?
        /// </summary>
        public ushort SwitchExtension
        {
            get { return _switchExtension; }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Expands the run-length encoded data into a buffer of exactly
        /// _SizeOfReparteeCallerInfoStruct bytes and returns a new stream positioned at its start.
        /// </summary>
        private RpcBytestream Uncompress(RpcBytestream compressedStream)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : CallerInfo.Uncompress");
			}

            #region Parameter Validation

			if (compressedStream == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

            byte[] newBuffer = new byte[_SizeOfReparteeCallerInfoStruct];

            // Uncompress the stream.
            compressedStream.ReadRLECompressed(newBuffer);

            RpcBytestream newStream = new RpcBytestream(newBuffer);

            newStream.ResetPosition();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : CallerInfo.Uncompress");
			}

			return newStream;
		}

        /// <summary>
        /// The read order and fixed field widths must match the server's record layout exactly,
        /// because every field is located by its offset from the start. Strings are read at fixed
        /// sizes taken from RapitalkMailboxInfo.
        /// </summary>
        private void Parse(RpcBytestream stream)
        {
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : CallerInfo.Parse");
			}

			#region Parameter Validation

			if (stream == null)
			{
				throw new ArgumentNullException();
			}

            #endregion

			stream.Read(out _flags);
            stream.Read(out _name, RapitalkMailboxInfo.CALLERNAMESIZE, true);
            stream.Read(out _phone, RapitalkMailboxInfo.CALLERPHONENUMBERSIZE, true);
            stream.Read(out _account, RapitalkMailboxInfo.CALLERACCOUNTSIZE, true);
            stream.Read(out _nameFile, RapitalkMailboxInfo.FILEPATHLENGTH, true);
            stream.Read(out _messageFile, RapitalkMailboxInfo.FILEPATHLENGTH, true);
            stream.Read(out _languageShortName, RapitalkMailboxInfo.LANGUAGESHORTNAMESIZE, true);
            stream.Read(out _languageLongName, RapitalkMailboxInfo.LANGUAGELONGNAMESIZE, true);

            StreamUtils.ReadDateTime(stream, out _startOfCallTime);
            StreamUtils.ReadDateTime(stream, out _enteredBoxTime);
            StreamUtils.ReadDateTime(stream, out _notifiedTime);

            stream.Read(out _switchExtension);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : CallerInfo.Parse");
			}
        }

        #endregion
    }
}
