using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using NLog;
using System.Reflection;
namespace PelraVio.Network.Common
{
	/// <summary>
	/// Simple class to allow sending, receiving of ascii and binary data via a memory stream.
	/// </summary>
	public class AvBytestream
	{
		/// <summary>
		/// One stream serves both reading and writing with a single position, so data just written
		/// must be rewound with ResetPosition before it can be read.
		/// </summary>
		private MemoryStream _stream;
		private static Logger _log = LogManager.GetCurrentClassLogger();

		public AvBytestream()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// AddBytes creates the stream on first use, so every constructor has to call it before
			// any other member.
			this.AddBytes( 0 );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		public AvBytestream( int initialSize )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// Only capacity is reserved; Size stays 0. A negative size is rejected by
			// MemoryStream.
			this.AddBytes( initialSize );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		public AvBytestream( byte[] bytes )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			this.AddBytes( 0 );
			// After this write the position sits at the end. For example, wrapping two bytes gives
			// Size 2 and AtEnd true until ResetPosition.
			this.Write( bytes );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

        #region Write
		/// <summary>
		/// Write a sized array. It will expand automatically if needed.
		/// </summary>
		/// <param name="buffer"></param>
		public void Write( byte[] buffer )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if( buffer == null ) 
			{throw new ArgumentNullException();}
			// Writing starts at the current position and overwrites any bytes already there,
			// growing the stream when it passes the end.
			this._stream.Write( buffer, 0, buffer.Length );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write an ascii string into the array.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="convertToAscii"></param>
		public void Write( string s, bool convertToAscii )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if( s == null )
			{throw new ArgumentNullException();}
			// No length prefix is written, so the reader must already know how many bytes to read
			// back.
			if ( convertToAscii )
				this.Write( AvCommsConvert.StringToAsciiByteArray( s ) );
			else 
				this.Write( AvCommsConvert.StringToByteArray( s ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write an integer (4 bytes) into the array.
		/// </summary>
		/// <param name="i"></param>
		public void Write( int i )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// BitConverter uses the machine byte order; on little-endian hosts 1 becomes 01 00 00
			// 00, and the peer must use the same order.
			this.Write( System.BitConverter.GetBytes( i ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write a usigned int (4 bytes) into the array.
		/// </summary>
		/// <param name="ui"></param>
		public void Write( uint ui )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			this.Write( System.BitConverter.GetBytes( ui ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		
		/// <summary>
		/// Write a short (2 bytes) into the array.
		/// </summary>
		/// <param name="s"></param>
		public void Write( short s )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			this.Write( System.BitConverter.GetBytes( s ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write a ushort (2 bytes) into the array.
		/// </summary>
		/// <param name="us"></param>
		public void Write( ushort us )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			this.Write( System.BitConverter.GetBytes( us ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write a char (2 bytes) into the array.
		/// </summary>
		/// <param name="c"></param>
		public void Write( char c )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// A char is written as its two UTF-16 bytes.
			this.Write( System.BitConverter.GetBytes( c ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write a bool (1 byte) into the array.
		/// </summary>
		/// <param name="b"></param>
		public void Write( bool b )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			this.Write( System.BitConverter.GetBytes( b ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// Write zeroed padding bytes into the stream.
		/// </summary>
		/// <param name="numBytes"></param>
		public void WritePadBytes( int numBytes )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// Zero writes nothing; a negative count fails when the array is allocated.
			this.Write( new byte[numBytes] );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion

		#region Read
		/// <summary>
		/// Read a sized array off the stream.
		/// </summary>
		/// <param name="buffer"></param>
		public int Read( ref byte[] buffer )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if( buffer == null ) 
			{throw new ArgumentNullException();}
			// This may return fewer than buffer.Length near the end; the unfilled tail of the
			// buffer keeps its earlier contents.
			int result = this._stream.Read( buffer, 0, buffer.Length );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read an ascii string.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="bytesToRead"></param>
		/// <param name="convertFromAscii"></param>
		/// <returns></returns>
		public int Read( out string s, int bytesToRead, bool convertFromAscii )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// The return value is always bytesToRead, even when fewer bytes remained; missing
			// bytes stay zero in tmp and are converted along with the rest.
			byte[] tmp = new byte[bytesToRead];
			this.Read( ref tmp );
			if ( convertFromAscii )
				s = AvCommsConvert.AsciiByteArrayToString( tmp );
			else 
				s = AvCommsConvert.ByteArrayToString( tmp );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return bytesToRead;
		}

		/// <summary>
		/// Read a byte.
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public bool Read( out byte b )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// The out value is preset so that it holds the default when the read comes up short.
			b = byte.MinValue;
			bool result = this.Read( ref b, new converterDelegate<byte>( ToByte ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read an int.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public bool Read( out int i )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			i = 0;
			bool result = this.Read<int>( ref i, new converterDelegate<int>( BitConverter.ToInt32 ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read a uint.
		/// </summary>
		/// <param name="ui"></param>
		/// <returns></returns>
		public bool Read( out uint ui )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			ui = uint.MinValue;
			bool result = this.Read<uint>( ref ui, new converterDelegate<uint>( BitConverter.ToUInt32 ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read a short.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public bool Read( out short s )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			s = 0;
			bool result = this.Read<short>( ref s, new converterDelegate<short>( BitConverter.ToInt16 ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read a ushort.
		/// </summary>
		/// <param name="us"></param>
		/// <returns></returns>
		public bool Read( out ushort us )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			us = ushort.MinValue;
			bool result = this.Read<ushort>( ref us, new converterDelegate<ushort>( BitConverter.ToUInt16 ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read a char.
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public bool Read( out char c )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			c = char.MinValue;
			bool result = this.Read<char>( ref c, new converterDelegate<char>( BitConverter.ToChar ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		/// <summary>
		/// Read a bool.
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public bool Read( out bool b )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			b = false;
			bool result = this.Read<bool>( ref b, new converterDelegate<bool>( BitConverter.ToBoolean ) );
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		private bool Read<T>( ref T t, converterDelegate<T> convert )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			bool result = false;
			// Char is special-cased because Marshal.SizeOf gives 1 for char, while
			// BitConverter.ToChar needs 2. An int reads 4 bytes and a ushort reads 2.
			byte[] tmp = new byte[t is char ? sizeof( char ) : t is bool ? sizeof( bool ) : Marshal.SizeOf( t )];
			int bytesRead = this.Read( ref tmp );
			// On a short read the position still moves past the partial bytes, t keeps its preset
			// value, and false is returned.
			if ( bytesRead == tmp.Length )
			{
				t = convert( tmp, 0 );
				result = true;
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}
	
		/// <summary>
		/// Read and skip a number of bytes.
		/// </summary>
		/// <param name="numBytesToIgnore"></param>
		/// <returns></returns>
		public bool ReadAndIgnoreBytes( int numBytesToIgnore )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			bool result = false;
			// The skip happens only if enough bytes remain; otherwise the position is unchanged.
			// With Length 10 and Position 8, skipping 2 succeeds and skipping 3 fails.
			if ( this._stream.Length - this._stream.Position >= numBytesToIgnore )
			{
				this._stream.Position += numBytesToIgnore;
				result = true;
			}
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}
		
		/// <summary>
		/// Resets the stream pointer back to zero.
		/// </summary>
		public void ResetPosition()
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			// Only the position moves; content and length are kept, so later writes overwrite from
			// the start.
			this._stream.Position = 0;
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}
		#endregion

		/// <summary>
		/// Expand the stream
		/// </summary>
		/// <param name="numBytes"></param>
		public void AddBytes( int numBytes )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if ( this._stream == null )
			{
				this._stream = new MemoryStream();
			}
			// This raises capacity only; Length is unchanged. A fresh stream after AddBytes(16)
			// has Capacity 16 and Size 0.
			this._stream.Capacity += numBytes;
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
		}

		/// <summary>
		/// The signature matches BitConverter.ToXxx(byte[], int), so those methods can be passed in
		/// directly.
		/// </summary>
		private delegate T converterDelegate<T>( byte[] buffer, int offset );

		/// <summary>
		/// This exists because BitConverter has no single-byte reader.
		/// </summary>
		private byte ToByte( byte[] value, int startIndex )
		{
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
			if ( value == null )
			{
				throw new ArgumentNullException();
			}
			byte result = value[ startIndex ];
			if(_log.IsDebugEnabled) 
            { 
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
			return result;
		}

		#region Public Properties
		/// <summary>
		/// The capacity of the underlying stream.
		/// </summary>
		public int Capacity
		{
			get{ return this._stream.Capacity; }
		}

		/// <summary>
		/// The size of the underlying stream.
		/// </summary>
		public int Size
		{
			get{ return (int)this._stream.Length; }
		}

		/// <summary>
		/// A byte version of the underlying stream
		/// </summary>
		public byte[] Bytes
		{
			// ToArray copies the whole content from offset 0, whatever the current position is.
			get{ return this._stream.ToArray(); }
		}

		/// <summary>
		/// Rturns true at the end of the stream, false if there is still data available.
		/// </summary>
		public bool AtEnd
		{
			// This compares against Length, not Capacity, so reserved but unwritten space never
			// counts as data.
			get{ return this._stream.Position >= this._stream.Length; }
		}
		#endregion
	}
}
