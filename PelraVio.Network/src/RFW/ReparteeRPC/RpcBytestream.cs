using System;
using System.IO;
using NLog;
using System.Reflection;
using PelraVio.Network.Common;

namespace PelraVio.Network.RFW.ReparteeRPC
{

   /// <summary>
	/// Extends the AvBytestream to allow RLE decompression.
	/// </summary>
	public class RpcBytestream : AvBytestream
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();
        #region Construction
		/// <summary>
		/// Simple constructor, initial size will be whatever AvBytestream uses.
		/// </summary>
		public RpcBytestream() : base()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Simple constructor, allows quick setting of buffer size.
		/// </summary>
		/// <param name="initialSize"></param>
		public RpcBytestream( int initialSize ) : base( initialSize )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Constructor in place to allow wrapping of bytestream.
		/// </summary>
		/// <param name="bytes"></param>
		public RpcBytestream( byte[] bytes ) : base( bytes )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion

		#region ReadRLECompressed
		/// <summary>
		/// Implements RLE decompression on a reparteeRPCMessage.
		/// </summary>
		/// <param name="buffer"></param>
		public void ReadRLECompressed( byte[] buffer )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if( buffer == null ) 
			{throw new ArgumentNullException();}
			try
			{
				ushort totalBufferBytes;
				// The leading ushort counts the compressed input bytes to consume, markers and
				// counts included, not the decoded size.
				this.Read( out totalBufferBytes );

				//lets build the data inside a memory stream
				MemoryStream msUncompressedData = new MemoryStream( buffer );
				// A MemoryStream over a fixed array cannot grow, so buffer must be large enough
				// for the decoded data; otherwise the write fails and is wrapped below.
				msUncompressedData.Position = 0;

				int bufferBytesRead = 0;
				while( bufferBytesRead < totalBufferBytes )
				{
					byte currentByte;
					this.Read( out currentByte );
					bufferBytesRead++;

					//check if this is a compressed piece
					if( currentByte == 0xef )
					{
						//the next byte tells the count
						this.Read( out currentByte );
						bufferBytesRead++;

						// A 0xEF byte marks a run. A count of 4 or more is followed by the value
						// byte, so EF 05 41 gives five 0x41. Below 4, the marker itself is
						// repeated, so EF 02 gives EF EF and EF 00 gives nothing.
						ushort repetitions = System.Convert.ToUInt16( currentByte );
						currentByte = 0xef;

						if( repetitions >= 4 )
						{
							this.Read( out currentByte );
							bufferBytesRead++;
						}

						for( int ctr = 0 ; ctr < repetitions ; ctr++ )
						{
							msUncompressedData.WriteByte( currentByte );
						}
					}
					else
					{
						//just write our character, as it is uncompressed
						msUncompressedData.WriteByte( currentByte );
					}

				}//end while

				// The decoded bytes stay in buffer after the stream is closed.
				msUncompressedData.Close();

			}
			catch(Exception e)
			{
				// Any failure, including a full buffer, reaches the caller as
				// ReparteeRPCException; the exit log line is skipped on this path.
				throw new ReparteeRPCException( "Error decoding RLE data", e );
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion
	}
}
