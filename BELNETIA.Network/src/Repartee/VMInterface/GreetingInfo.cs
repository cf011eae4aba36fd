/*
 * Decodes a greeting record received from the server into a name, a file name and a 32-bit flag
 * word, and exposes the flag bits as boolean properties. The internal constructor can first expand
 * a run-length-compressed stream into a fixed 260-byte buffer, and then Parse reads the three
 * fields in order. All fields are set once during construction and are only read afterwards. Any
 * failure during decompression or parsing surfaces as a VmException wrapping the original error.
 */
using System;

using NLog;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface
{
  public class GreetingInfo
  {
    //
    // -------------------------------------------------------------
    // Constructors
    // -------------------------------------------------------------
    //

    internal GreetingInfo(RpcBytestream greetingStream, bool compressed)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : GreetingInfo.GreetingInfo");

      // A null stream is rejected here, outside the try block, so it surfaces as a plain
      // ArgumentNullException rather than being wrapped in VmException.
      if (greetingStream == null) throw new ArgumentNullException();

      try
      {
        RpcBytestream uncompressedGreetingInfo;
        // When compressed is false the caller's own stream is parsed directly and its read
        // position advances. When true, the caller's stream is consumed only by the RLE read, and
        // Parse works on a fresh stream.
        if (compressed)
        {
          uncompressedGreetingInfo = Uncompress(greetingStream);
        }
        else
        {
          uncompressedGreetingInfo = greetingStream;
        }

        Parse(uncompressedGreetingInfo);
      }
      catch (Exception except)
      {
        throw new VmException("Error reading greeting info", except);
      }

      if (_log.IsDebugEnabled) _log.Debug("Exit method : GreetingInfo.GreetingInfo");
    }

    //
    // -------------------------------------------------------------
    // Protected and Private Methods
    // -------------------------------------------------------------
    //


    //
    // Uncompress
    //

    private RpcBytestream Uncompress(RpcBytestream compressedStream)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : GreetingInfo.Uncompress");

      if (compressedStream == null) throw new ArgumentNullException();

      // The buffer size fixes how much decompressed data is produced; 260 equals 128 + 128 + 4 if
      // each string field takes 128 bytes and the flags take 4, which matches what Parse reads.
      byte[] rleBuffer = new byte[_SizeOfReparteeGreetingInfoStruct];

      compressedStream.ReadRLECompressed(rleBuffer);

      RpcBytestream outputStream = new RpcBytestream(rleBuffer);

      // The new stream is rewound so Parse starts reading at the first byte of the decompressed
      // buffer.
      outputStream.ResetPosition();

      if (_log.IsDebugEnabled) _log.Debug("Exit method : GreetingInfo.Uncompress");

      return outputStream;
    }
    //
    // Parse
    //

    private void Parse(RpcBytestream stream)
    {
      if (_log.IsDebugEnabled) _log.Debug("Entry method : GreetingInfo.Parse");

      if (stream == null) throw new ArgumentNullException();

      // Fields must be read in this order, name then file name then flags, because the stream is
      // read sequentially with no offsets.
      stream.Read(out _greetingName, 128, true);
      stream.Read(out _greetingFileName, 128, true);

      // Flags is a 32-bit bitfield.
      stream.Read(out _flags);

      if (_log.IsDebugEnabled) _log.Debug("Exit method : GreetingInfo.Parse");
    }

    //
    // -------------------------------------------------------------
    // Properties
    // -------------------------------------------------------------
    //
    public string GreetingName
    {
      get
      {
        return _greetingName;
      }
    }

    public string GreetingFileName
    {
      get
      {
        return _greetingFileName;
      }
    }

    //
    // Flags
    //

    public uint Flags
    {
      get
      {
        return _flags;
      }
    }

    //
    // IsADayGreeting
    //

    public bool IsADayGreeting
    {
      get
      {
        // Each Is... property tests its own mask from Defs.Consts against _flags and returns true
        // when any bit of that mask is set; each property reads _flags independently, with no
        // precedence between them.
        return (_flags & Defs.Consts.DAY_GREETING) != 0;
      }
    }

        //
    // IsANightGreeting
    //

    public bool IsANightGreeting
    {
      get
      {
        return (_flags & Defs.Consts.NIGHT_GREETING) != 0;
      }
    }


    //
    // IsAnAlternateGreeting
    //

    public bool IsAnAlternateGreeting
    {
      get
      {
        return (_flags & Defs.Consts.ALT_GREETING) != 0;
      }
    }


    //
    // IsAViewCallGreeting
    //

    public bool IsAViewCallGreeting
    {
      get
      {
        return (_flags & Defs.Consts.VIEWCALL_GREETING) != 0;
      }
    }

    //
    // IsADefaultGreeting
    //

    public bool IsADefaultGreeting
    {
      get
      {
        return (_flags & Defs.Consts.DEFAULT_GREETING) != 0;
      }
    }


    //
    // IsANotAvailableGreeting
    //

    public bool IsANotAvailableGreeting
    {
      get
      {
        return (_flags & Defs.Consts.NOT_AVAILABLE_GREETING) != 0;
      }
    }


    //
    // IsABusyGreeting
    //

    public bool IsABusyGreeting
    {
      get
      {
        return (_flags & Defs.Consts.BUSY_GREETING) != 0;
      }
    }

    //
    // IsASystemGreeting
    //

    public bool IsASystemGreeting
    {
      get
      {
        return (_flags & Defs.Consts.SYSTEM_GREETING) != 0;
      }
    }


    //
    // IsAPersonalGreeting
    //

    public bool IsAPersonalGreeting
    {
      get
      {
        return (_flags & Defs.Consts.PERSONAL_GREETING) != 0;
      }
    }


    //
    // IsABoxGreeting
    //

    public bool IsABoxGreeting
    {
      get
      {
        return (_flags & Defs.Consts.BOX_GREETING) != 0;
      }
    }

    //
    // -------------------------------------------------------------
    // Private Data Members
    // -------------------------------------------------------------
    //

    private const int _SizeOfReparteeGreetingInfoStruct = 260;

    //
    // Member used in Parse
    //
    private string _greetingName;
    private string _greetingFileName;
    /// <summary>
    /// Raw flag word, also returned unmodified through Flags.
    /// </summary>
    private UInt32 _flags;

    private static Logger _log = LogManager.GetCurrentClassLogger();
  }
}
