/*
 * Static helpers that build and read RpcBytestream payloads for the Repartee VM interface: a
 * session-argument stream, a 16-bit return code, and fixed-width ASCII fields. RmiEntityInfo.Bytes
 * relies on the padded-string helper to rebuild its fixed layout, so that layout depends on the
 * padding arithmetic here.
 */
using System;
using System.Reflection;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	internal class ReparteeStreamUtils
	{
		#region Logging Variable
		private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion

		internal static RpcBytestream CreateSessionArgsStream( ReparteeRciSession session )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (session == null)
			{
				throw new ArgumentNullException();
			}
			RpcBytestream retVal = new RpcBytestream();
			// A 16-bit 4 always comes before the session id, so a reader of this stream must
			// expect both values in this order.
			retVal.Write( (Int16)4 );
			retVal.Write( session.ReparteeSessionId );
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return retVal;
		}

		internal static short GetReturnValueFrom( RpcBytestream returnStream )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (returnStream == null)
			{
				throw new ArgumentNullException();
			}
			short retVal;
			try
			{
				// The code always takes the return code from the first short, whatever position
				// the caller left the stream at.
				returnStream.ResetPosition();
				returnStream.Read( out retVal );
			}
			catch (Exception ex)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Error reading from returned stream : " + ex.Message + " : " + MethodBase.GetCurrentMethod().Name);
				}
				// Read failures are logged and become -1 instead of propagating to the caller.
				retVal = -1;
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
			return retVal;
		}

		internal static void WritePaddedAsciiString( RpcBytestream stream, string str, int totalSize )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (stream == null)
			{
				throw new ArgumentNullException();
			}
			if (str == null)
			{
				throw new ArgumentNullException();
			}
			stream.Write( str, true );
			// The pad count treats the string write as str.Length + 1 bytes, so the field fills
			// exactly totalSize; for example, "Bob" in an 11-byte field gets 11 - 4 = 7 pad bytes.
			// A string longer than totalSize - 1 gives a negative count.
			stream.WritePadBytes( totalSize - (str.Length + 1) );
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
