namespace PelraVio.Network.RFW.ReparteeVMInterface
{
   using System;

   using NLog;
	
   using PelraVio.Network.RFW.ReparteeRPC;

   /// <summary>
   /// Provides access to Repartee voicemail message caller ID information
   /// </summary>
   public class ReparteeCallerInfo
   {
      // Constants
      // Size of ReparteeCallerInfoStruct structure is = 4 + 128 + 64 + 64 + 128 + 128 + 10 + 80 + 6 + 6 + 6 + 2 = 626
      private const int _SizeOfReparteeCallerInfoStruct = 626;

      // Private variables
      private static Logger _log = LogManager.GetCurrentClassLogger();  // Logger

      // Private variables
      uint _flags;                  // Caller ID information field indicators
      String _name;                 // The caller's name
      String _phone;                // The caller's phone number
      String _account;              // The caller's account number
      String _nameFile;             // The file name of the caller's name greeting file
      String _messageFile;          // The filename of the caller's message
      String _languageShortName;    // The caller language short name
      String _languageLongName;     // The caller language long name
      DateTime _startOfCallTime;    // Start of call time
      DateTime _enteredBoxTime;     // Entered voicemail time
      DateTime _notifiedTime;       // Notification time
      /// <summary>
      /// The fields are listed in the order Parse reads them from the 626-byte layout.
      /// </summary>
      ushort _switchExtension;      // The switch trunk extension

      /// <summary>
      /// Private constructor, message info cannot be created by the client, only via
      /// the RMI class
      /// </summary>
      /// <param name="stream">Raw data sent by the server</param>
      /// <param name="compressed">Whether stream is compressed or not</param>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      /// <exception cref="ReparteeVmException">If the data is invalid or corrupt</exception>
      internal ReparteeCallerInfo(RpcBytestream stream, bool compressed)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (stream == null)
         {
            throw new ArgumentNullException();
         }

         // Initialise
         try
         {
            RpcBytestream uncompressedStream;

            // An uncompressed stream is parsed in place from its current position. A compressed
            // one is first expanded into a new stream.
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
         catch (Exception ex)
         {
            // Any parse failure leaves this constructor as a ReparteeVmException with the cause
            // inside, including a date field that DateTime rejects. A null stream is checked
            // before the try, so it stays an ArgumentNullException.
            throw new ReparteeVmException("Error reading caller info", ex);
         }

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Uncompresses a compressed stream
      /// </summary>
      /// <param name="compressedStream">The compressed stream</param>
      /// <returns>An uncompressed stream</returns>
      private RpcBytestream Uncompress(RpcBytestream compressedStream)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (compressedStream == null)
         {
            throw new ArgumentNullException();
         }

         // The buffer size sets how much data is expanded. That is exactly 626 bytes, the sum of
         // the field widths Parse reads.
         byte[] uncompressedBuffer = new byte[_SizeOfReparteeCallerInfoStruct];
         compressedStream.ReadRLECompressed(uncompressedBuffer);

         RpcBytestream uncompressedStream = new RpcBytestream(uncompressedBuffer);
         // Parse reads from the current position, so the new stream is rewound to start at the
         // flags field.
         uncompressedStream.ResetPosition();

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         return uncompressedStream;
      }


      /// <summary>
      /// Parses an uncompressed stream
      /// </summary>
      /// <param name="stream">The uncompressed stream</param>
      private void Parse(RpcBytestream stream)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (stream == null)
         {
            throw new ArgumentNullException();
         }

         // Parse 
         stream.Read(out _flags);
         // The widths and order must match the 626-byte layout: 4 bytes of flags, then strings of
         // 128, 64, 64, 128, 128, 10 and 80 bytes. Changing one width shifts every field after it.
         stream.Read(out _name, 128, true);
         stream.Read(out _phone, 64, true);
         stream.Read(out _account, 64, true);
         stream.Read(out _nameFile, 128, true);
         stream.Read(out _messageFile, 128, true);
         stream.Read(out _languageShortName, 10, true);
         stream.Read(out _languageLongName, 80, true);
         // Each of the three times takes 6 bytes, one per component, and the extension takes the
         // last 2.
         ParseDateTime(stream, out _startOfCallTime);
         ParseDateTime(stream, out _enteredBoxTime);
         ParseDateTime(stream, out _notifiedTime);
         stream.Read(out _switchExtension);

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Parses a date/time structure
      /// </summary>
      /// <param name="stream">The raw data stream to parse from</param>
      /// <param name="dateTime">The parsed DateTime object</param>
      private void ParseDateTime(RpcBytestream stream, out DateTime dateTime)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (stream == null)
         {
            throw new ArgumentNullException();
         }

         byte year;
         byte month;
         byte day;
         byte hour;
         byte minute;
         byte second;

         stream.Read(out year);
         stream.Read(out month);
         stream.Read(out day);
         stream.Read(out hour);
         stream.Read(out minute);
         stream.Read(out second);

         // The year byte is an offset from 2000, so the range is 2000 to 2255. A byte of 0 gives
         // 2000 and 255 gives 2255.
         int intYear = year + 2000;

         // DateTime throws for out-of-range parts, such as a month or day of 0 or an hour above
         // 23, and that fails the whole caller info. The result has DateTimeKind.Unspecified.
         dateTime = new DateTime(intYear, (int)month, (int)day, (int)hour, (int)minute, (int)second);

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Whether the caller has spelled name flag set
      /// </summary>
      public bool CallerHasSpelledName
      {
         get
         {
            // The flag properties use bits 0x1 to 0x8000, the low 16 bits of the 32-bit field.
            // Higher bits are read but not exposed.
            if ((_flags & Defs.Consts.CALLER_SPNAME) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// Whether the caller has spelled name from cid flag set
      /// </summary>
      public bool CallerHasSpelledNameFromCid
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_SPNAME_CID) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// Whether the caller has spelled name from db flag set
      /// </summary>
      public bool CallerHasSpelledNameFromDb
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_SPNAME_DB) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has spelled name from tts flag set
      /// </summary>
      public bool CallerHasSpelledNameFromTts
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_SPNAME_TTS) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has phone number flag set
      /// </summary>
      public bool CallerHasPhoneNumber
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_PHONE) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has phone number from cid flag set
      /// </summary>
      public bool CallerHasPhoneNumberFromCid
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_PHONE_CID) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has phone number from db flag set
      /// </summary>
      public bool CallerHasPhoneNumberFromDb
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_PHONE_DB) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// Whether the caller has phone number from tts flag set
      /// </summary>
      public bool CallerHasPhoneNumberFromTts
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_PHONE_TTS) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has account number flag set
      /// </summary>
      public bool CallerHasAccountNumber
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ACCT) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has account number from cid flag set
      /// </summary>
      public bool CallerHasAccountNumberFromCid
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ACCT_CID) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has account number from db flag set
      /// </summary>
      public bool CallerHasAccountNumberFromDb
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ACCT_DB) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller has account number from tts flag set
      /// </summary>
      public bool CallerHasAccountNumberFromTts
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ACCT_TTS) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller did ask for phone number via tts flag set
      /// </summary>
      public bool CallerAskedForPhoneNumberTts
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ASKED_PHONE) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller did ask for account number via tts flag set
      /// </summary>
      public bool CallerAskedForAccountNumberTts
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ASKED_ACCT) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller did have voice name flag set
      /// </summary>
      public bool CallerHasVoiceName
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_VOICENAME) != 0)
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Whether the caller did ask for voice name via tts flag set
      /// </summary>
      public bool CallerAskedForVoiceName
      {
         get
         {
            if ((_flags & Defs.Consts.CALLER_ASKED_VOICENAME) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// The caller's name
      /// </summary>
      public string Name
      {
         get
         {
            return _name;
         }
      }


      /// <summary>
      /// The caller's phone number
      /// </summary>
      public string Phone
      {
         get
         {
            return _phone;
         }
      }


      /// <summary>
      /// The caller's account number
      /// </summary>
      public string Account
      {
         get
         {
            return _account;
         }
      }


      /// <summary>
      /// The filename of the caller's name greeting file
      /// </summary>
      public string NameFile
      {
         get
         {
            return _nameFile;
         }
      }


      /// <summary>
      /// The filename of the caller's message
      /// </summary>
      public string MessageFile
      {
         get
         {
            return _messageFile;
         }
      }


      /// <summary>
      /// The caller's language short name
      /// </summary>
      public string LanguageShortName
      {
         get
         {
            return _languageShortName;
         }
      }


      /// <summary>
      /// The caller's language long name
      /// </summary>
      public string LangageLongName
      {
         get
         {
            return _languageLongName;
         }
      }


      /// <summary>
      /// The start of call time
      /// </summary>
      public DateTime StartOfCallTime
      {
         get
         {
            return _startOfCallTime;
         }
      }

      /// <summary>
      /// The voicemail entered time
      /// </summary>
      public DateTime EnteredBoxTime
      {
         get
         {
            return _enteredBoxTime;
         }
      }

      /// <summary>
      /// The notification time
      /// </summary>
      public DateTime NotifiedTime
      {
         get
         {
            return _notifiedTime;
         }
      }


      /// <summary>
      /// The switch trunk extension
      /// </summary>
      public UInt16 SwitchExtension
      {
         get
         {
            return _switchExtension;
         }
      }
   }
}
