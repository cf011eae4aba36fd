/*
 * Decodes one greeting record from a Repartee reply into a name, a file name and a flag word. The
 * constructor either takes the stream as it is or, when the data is compressed, first expands it
 * into a 260-byte buffer through ReadRLECompressed. Parse then reads a 128-byte string, another
 * 128-byte string and a uint, in that order. Any failure in either step is rethrown as a
 * ReparteeVmException with the original as its inner exception. FlagValues holds bit constants
 * that the Flags word can be masked against.
 */
using System;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	/// <summary>
	/// Summary description for ReparteeGreetingInfo.
	/// </summary>
	public class ReparteeGreetingInfo
	{
		#region Private variables
		/// <summary>
		/// The size of the expanded record that Uncompress allocates. The two 128-byte strings
		/// Parse reads leave 4 of these bytes for the flags.
		/// </summary>
		const int					_SizeOfReparteeGreetingInfoStruct = 260;
		private string				_greetingName;
		private string				_greetingFileName;	
		private uint				_flags;
		private static Logger		_log = LogManager.GetCurrentClassLogger();
		#endregion

		#region Constructors
		/// <summary>
		/// A null stream throws ArgumentNullException directly, because the check runs before the
		/// try block that wraps other errors.
		/// </summary>
		internal ReparteeGreetingInfo(RpcBytestream greetingStream, bool compressed)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if(greetingStream == null) 
			{
				throw new System.ArgumentNullException();
			}

			try
			{
				RpcBytestream value;
				if (compressed)
				{
					value = this.Uncompress(greetingStream);
				}
				else
				{
					value = greetingStream;
				}
			
				this.Parse(value);
			}
			catch (Exception error)
			{
				throw new ReparteeVmException("Error reading greeting info", error);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Private Methods
		private RpcBytestream Uncompress(RpcBytestream compressedStream)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if(compressedStream == null) 
			{
				throw new System.ArgumentNullException();
			}

			// The output buffer has a fixed size, so a compressed greeting always expands into
			// exactly _SizeOfReparteeGreetingInfoStruct bytes.
			byte[] decompressedBytes = new byte[_SizeOfReparteeGreetingInfoStruct];
			compressedStream.ReadRLECompressed(decompressedBytes);
			RpcBytestream uncompressedStream = new RpcBytestream(decompressedBytes);
			// The position of the new stream is reset before it is returned, so that Parse reads
			// the decompressed bytes from their start.
			uncompressedStream.ResetPosition();

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return uncompressedStream;
		}

		private void Parse(RpcBytestream stream)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if(stream == null) 
			{
				throw new System.ArgumentNullException();
			}

			// The three reads must stay in this order and at these widths, because the fields sit
			// back to back in the record.
			stream.Read(out _greetingName,128, true);
			stream.Read(out _greetingFileName,128, true);
			stream.Read(out _flags);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion
		
		#region Public Properties
		public string  GreetingName
		{
			get
			{
				return _greetingName;
			}
		}

		public string  GreetingFileName
		{
			get
			{
				return _greetingFileName;
			}
		}

		public uint  Flags
		{
			get
			{
				return _flags;
			}
		}
		#endregion

		#region Defined Constants
		// Flags passed to Repartee indicating which class of greetings to return.
		public class FlagValues
		{
			// Day greeting
			public	const uint	DAY_GREETING        = 0x00000001;

			// After Hours greeting
			public  const uint	NIGHT_GREETING      = 0x00000002;

			// Alternate greeting
			public	const uint	ALT_GREETING        = 0x00000004;

			// Greeting played when recording a message
			public	const uint	VIEWCALL_GREETING   = 0x00000008;

			// Default greeting
			public	const uint	DEFAULT_GREETING    = 0x00000010;

			// Greeting played when the mailbox owner is not there
			public	const uint	NOT_AVAILABLE_GREETING = 0x00000020;

			// Greeting played when the mailbox owner is online, speaking
			// with another caller
			public	const uint	BUSY_GREETING       = 0x00000040;

			// System greeting
			public	const uint	SYSTEM_GREETING     = 0x00010000;

			// Personal greeting
			public	const uint	PERSONAL_GREETING   = 0x00020000;

			// Vbox greeting
			public	const uint	BOX_GREETING        = 0x00040000;
		}
		#endregion
		
	}
}
