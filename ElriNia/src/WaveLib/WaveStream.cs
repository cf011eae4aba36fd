/*
 * Wraps an underlying stream and shifts every access by m_DataPos, the byte where the samples of
 * the data chunk begin, so callers see only sample bytes. For reading, the header is parsed once
 * in the constructor and every read is clamped to m_Length. For writing, a provisional header goes
 * out at creation and m_Length grows with each Write. Close then rewrites the header with the
 * final sizes before closing the underlying stream.
 */
using System;
using System.IO;

namespace WaveLib
{
	/// <summary>
	/// A RIFF/WAVE file as a stream of its sample data. Opened on a file or stream it reads the
	/// "fmt " and "data" chunks, and Position, Length and Read cover the data only. Created with a
	/// file name and a format it writes a new file, and Close fills in the chunk sizes.
	/// </summary>
	public class WaveStream : Stream
	{
		private Stream m_Stream;
		private string m_FileName;
		private WaveFormat m_Format;
		/// <summary>
		/// Absolute offset of the first sample byte in m_Stream; Position and Seek subtract or add
		/// it.
		/// </summary>
		private long m_DataPos;
		/// <summary>
		/// Number of sample bytes: taken from the data chunk when reading, and grown by Write when
		/// writing.
		/// </summary>
		private long m_Length;
		private bool m_Writing;

		/// <summary>
		/// The stream constructor runs first and parses the header, so m_FileName is set only after
		/// a successful parse.
		/// </summary>
		public WaveStream( string fileName ) : this( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) )
		{
			m_FileName = fileName;
		}

		public WaveStream( Stream stream )
		{
			m_Stream = stream;
			ReadHeader( );
		}

		public WaveStream( string fileName, WaveFormat format )
		{
			m_FileName = fileName;
			m_Format = format;
			// WriteHeader reads extension.Length for non-PCM formats, so a format without an
			// extension gets a blank 32-byte array.
			if( m_Format.extension == null )
			{
				m_Format.extension = new byte[ 32 ];
			}
			m_Stream = new FileStream( fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read );
			m_Writing = true;
			WriteHeader( );
		}

		public WaveFormat Format
		{
			get { return m_Format; }
		}

		public string FileName
		{
			get { return m_FileName; }
		}

		/// <summary>
		/// Length of the sample data in seconds.
		/// </summary>
		public double Duration
		{
			get
			{
				// Bytes divided by average bytes per second: 16000 bytes at 8000 per second gives
				// 2.0 seconds. A zero rate returns 0 instead of dividing.
				return ( m_Format.nAvgBytesPerSec > 0 ) ? ( double )Length / m_Format.nAvgBytesPerSec : 0;
			}
		}

		/// <summary>
		/// After Close, m_Stream is null, so all three capabilities report false.
		/// </summary>
		public override bool CanRead { get { return m_Stream != null && !m_Writing; } }
		public override bool CanSeek { get { return m_Stream != null; } }
		public override bool CanWrite { get { return m_Stream != null && m_Writing; } }
		public override long Length { get { return m_Length; } }

		public override long Position
		{
			get { return m_Stream.Position - m_DataPos; }
			// The value is clamped to 0..m_Length, so a seek never lands in the header or past the
			// last sample byte. Setting 150 on 100 bytes of data moves to 100.
			set { m_Stream.Position = m_DataPos + Math.Max( 0, Math.Min( value, m_Length ) ); }
		}

		public override long Seek( long offset, SeekOrigin origin )
		{
			switch( origin )
			{
				// Turns a relative offset into one measured from the data start. With Length 100,
				// End and -10 give 90, which the Position setter then clamps.
				case SeekOrigin.Current: offset += Position; break;
				case SeekOrigin.End: offset += m_Length; break;
			}
			Position = offset;
			return Position;
		}

		public override int Read( byte [] buffer, int offset, int count )
		{
			// Trims count to what is left of the data chunk, so chunks after it are never
			// returned. The loop keeps reading because the inner stream may return fewer bytes
			// than asked.
			long left = m_Length - Position;
			if( count > left )
			{
				count = ( int )Math.Max( 0, left );
			}
			int read = 0;
			while( read < count )
			{
				int n = m_Stream.Read( buffer, offset + read, count - read );
				if( n <= 0 )
					break;
				read += n;
			}
			return read;
		}

		public override void Write( byte [] buffer, int offset, int count )
		{
			m_Stream.Write( buffer, offset, count );
			// Length only grows. Writing 50 bytes at position 100 of 100 makes it 150; rewriting
			// earlier bytes leaves it unchanged.
			m_Length = Math.Max( m_Length, Position );
		}

		public override void SetLength( long value )
		{
			throw new NotSupportedException( );
		}

		public override void Flush( )
		{
			if( m_Stream != null )
				m_Stream.Flush( );
		}

		public override void Close( )
		{
			if( m_Stream != null )
			{
				if( m_Writing )
				{
					// The header is rewritten at offset 0 with the final m_Length, and the write
					// position is restored before closing.
					long pos = m_Stream.Position;
					WriteHeader( );
					m_Stream.Position = pos;
				}
				m_Stream.Close( );
				m_Stream = null;
			}
			base.Close( );
		}

		private void ReadHeader( )
		{
			BinaryReader reader = new BinaryReader( m_Stream );
			if( new string( reader.ReadChars( 4 ) ) != "RIFF" )
				throw new InvalidDataException( "Not a RIFF file" );
			reader.ReadInt32( );
			if( new string( reader.ReadChars( 4 ) ) != "WAVE" )
				throw new InvalidDataException( "Not a WAVE file" );

			bool haveFormat = false;
			// Walks the chunks while a full 8-byte chunk header remains. Each chunk body is padded
			// to an even size, so a 17-byte chunk is followed by one pad byte and the next header
			// starts 18 bytes on.
			while( m_Stream.Position + 8 <= m_Stream.Length )
			{
				string id = new string( reader.ReadChars( 4 ) );
				int size = reader.ReadInt32( );
				long next = m_Stream.Position + size + ( size & 1 );
				if( id == "fmt " )
				{
					m_Format.wFormatTag = reader.ReadInt16( );
					m_Format.nChannels = reader.ReadInt16( );
					m_Format.nSamplesPerSec = reader.ReadInt32( );
					m_Format.nAvgBytesPerSec = reader.ReadInt32( );
					m_Format.nBlockAlign = reader.ReadInt16( );
					// A chunk under 16 bytes has no bits-per-sample field, and one under 18 bytes
					// has no cbSize; both then read as 0.
					m_Format.wBitsPerSample = ( size >= 16 ) ? reader.ReadInt16( ) : ( short )0;
					m_Format.cbSize = ( size >= 18 ) ? reader.ReadInt16( ) : ( short )0;
					m_Format.extension = new byte[ 32 ];
					// Copies no more than cbSize extra bytes, no more than the chunk holds beyond
					// 18, and no more than 32. The seek to next skips whatever remains of the
					// chunk.
					int extra = Math.Min( Math.Min( m_Format.cbSize, size - 18 ), 32 );
					if( extra > 0 )
					{
						reader.Read( m_Format.extension, 0, extra );
					}
					haveFormat = true;
				}
				else if( id == "data" )
				{
					if( !haveFormat )
						throw new InvalidDataException( "No format before the data" );
					m_DataPos = m_Stream.Position;
					// The size is cast to uint, so a size field that reads as negative counts as a
					// huge positive number. It is then limited to the bytes really in the stream:
					// a size of -1 over 1000 remaining bytes gives 1000.
					m_Length = Math.Min( ( uint )size, m_Stream.Length - m_DataPos );
					return;
				}
				m_Stream.Position = next;
			}
			throw new InvalidDataException( "No data in the WAVE file" );
		}

		private void WriteHeader( )
		{
			// PCM uses the 16-byte fmt chunk; other tags add cbSize and the extra bytes. PCM with
			// 1000 data bytes gives a RIFF size of 4+8+16+8+1000 = 1036, with the data starting at
			// byte 44.
			int fmtSize = ( m_Format.wFormatTag == WaveNative.WAVE_FORMAT_PCM ) ? 16 : 18 + m_Format.cbSize;
			m_Stream.Position = 0;
			BinaryWriter writer = new BinaryWriter( m_Stream );
			writer.Write( "RIFF".ToCharArray( ) );
			writer.Write( ( int )( 4 + 8 + fmtSize + 8 + m_Length ) );
			writer.Write( "WAVE".ToCharArray( ) );
			writer.Write( "fmt ".ToCharArray( ) );
			writer.Write( fmtSize );
			writer.Write( m_Format.wFormatTag );
			writer.Write( m_Format.nChannels );
			writer.Write( m_Format.nSamplesPerSec );
			writer.Write( m_Format.nAvgBytesPerSec );
			writer.Write( m_Format.nBlockAlign );
			writer.Write( m_Format.wBitsPerSample );
			if( fmtSize > 16 )
			{
				writer.Write( m_Format.cbSize );
				writer.Write( m_Format.extension, 0, Math.Min( m_Format.cbSize, m_Format.extension.Length ) );
			}
			writer.Write( "data".ToCharArray( ) );
			writer.Write( ( int )m_Length );
			writer.Flush( );
			// Records where the samples begin, so writing continues straight after the header.
			m_DataPos = m_Stream.Position;
		}
	}
}
