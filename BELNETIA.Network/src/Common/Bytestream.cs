////////////////////////////////////////////////////////////////////////////////
//
// Classes to represent a stream of bytes for packet streams.
//
////////////////////////////////////////////////////////////////////////////////


using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using NLog;


namespace BELNETIA.Network.Common
{
    /// <summary>
    /// Bytestream wraps one MemoryStream whose single Position is shared by reads and writes: each
    /// Write puts bytes at Position and advances it, and each Read takes bytes from Position and
    /// advances it. After writing, call ResetPosition before reading the same bytes back.
    /// Multi-byte values go through BitConverter in host byte order with no length prefix or type
    /// tag, so the reader must ask for the same types in the same order.
    /// </summary>
    public class Bytestream
    {
        private static Logger _log = LogManager.GetCurrentClassLogger(); 
        // Buffer to store bytes in var size containers    
        private MemoryStream _stream;
    
        #region Construction
    
        /// <summary>
        /// AddBytes(0) creates the empty backing stream; every constructor reaches AddBytes before
        /// any other use of _stream, since that is the only place the stream is created.
        /// </summary>
        public Bytestream()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Bytestream");
            AddBytes(0);
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Bytestream");
        }
    
        /// <summary>
        /// The stream starts with initialSize bytes of capacity but a Size of 0, so no readable
        /// bytes are added; a negative initialSize makes the Capacity setter throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Bytestream(int initialSize)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Bytestream");
            AddBytes(initialSize);
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Bytestream");
        }
    
        public Bytestream(byte[] bytes)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Bytestream");
            if (bytes == null) throw new ArgumentNullException();

            AddBytes(0);
            // After copying, Position sits at the end, so new Bytestream(new byte[4]) has AtEnd
            // true and Read(out int) returns false until ResetPosition is called.
            Write(bytes);
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Bytestream");
        }
    
        /// <summary>
        /// The source's Bytes yields all its written bytes regardless of its Position, and the
        /// copy's own Position ends up at the end; a null stream throws NullReferenceException in
        /// the chained call before this body runs.
        /// </summary>
        public Bytestream(Bytestream stream) : this(stream.Bytes)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Bytestream");
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Bytestream");
        }
        #endregion
    
        #region Writing
        /// <summary>
        /// Bytes go in at the current Position: at the end they extend Size, but after
        /// ResetPosition they overwrite existing bytes and Size grows only where the write passes
        /// the old end.
        /// </summary>
        public void Write(byte[] buffer)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write"); 

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            _stream.Write(buffer, 0, buffer.Length);
            
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(byte[] buffer, int numBytesToWrite)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");


            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // The count is clamped to the array length, so asking for 10 bytes from a 4-byte array
            // writes 4; a negative count reaches MemoryStream.Write unchanged, which throws
            // ArgumentOutOfRangeException.
            _stream.Write(buffer, 0, Math.Min(numBytesToWrite, buffer.Length));
       
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");            
        }
    
        public void Write(string s, bool convertToAscii)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            if (s == null)
            {
                throw new ArgumentNullException();
            }

            // Only the converted bytes are written, with no length or terminator added by this
            // method, so the reader must know the field size; the fixed-size overload below
            // supplies one.
            if (convertToAscii)
            {
                Write(CommsConvert.StringToAsciiByteArray(s));
            }
            else
            {
                Write(CommsConvert.StringToByteArray(s));
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(string s, int totalSize, bool convertToAscii)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");
            
            int nullTerminator = convertToAscii ? 1 : 0; // Remember about the trailing 0!
        
            if (s == null)
            {
                throw new ArgumentNullException();
            }
    
            // The check counts characters of s, plus the one reserved byte in ASCII mode, against
            // totalSize; equality is allowed and leaves no padding, so "abc" in ASCII mode throws
            // for totalSize 3 and pads nothing for 4.
            if (s.Length + nullTerminator > totalSize)
            {
                // The request string can't fit within the requested storage size. 
                throw new ArgumentOutOfRangeException("s must be smaller than totalSize");
            }
    
            Write(s, convertToAscii);
            // Example: "abc" with totalSize 8 gives 8 - (3 + 1) = 4 zero bytes after the converted
            // string in ASCII mode, and 8 - 3 = 5 otherwise.
            int numPadBytes = totalSize - (s.Length + nullTerminator);
            WritePadBytes(numPadBytes);
            
            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");

        }
    
        public void Write(int i)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");
            
            // Writes 4 bytes, which Read(out int) consumes as one value.
            Write(BitConverter.GetBytes(i));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
        public void Write(long i)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            // Writes 8 bytes in host byte order.
            Write(BitConverter.GetBytes(i));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(uint ui)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");
            
            Write(BitConverter.GetBytes(ui));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(byte b)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            _stream.WriteByte(b);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(sbyte sb)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            // The cast keeps the bit pattern, so -1 is stored as 0xFF.
            _stream.WriteByte((byte)sb);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(short s)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            Write(BitConverter.GetBytes(s));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(ushort us)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            Write(BitConverter.GetBytes(us));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(char c)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            // A char is written as its 2-byte UTF-16 code unit, not as one ASCII byte.
            Write(BitConverter.GetBytes(c));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void Write(bool b)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            // A bool takes 1 byte: 1 for true, 0 for false.
            Write(BitConverter.GetBytes(b));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
    
        public void WritePadBytes(int numBytes)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Write");

            // Zero or negative counts write nothing; the new array is zero-filled, so padding is
            // always zero bytes.
            if (numBytes > 0)
            {
                Write(new byte[numBytes]);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Write");
        }
        #endregion
    
        #region Reading
        public int Read(ref byte[] buffer)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            if (buffer == null) 
            {
                throw new ArgumentNullException();
            }


            // Fills the buffer from index 0 with as many bytes as remain, up to its length; the
            // result is below buffer.Length near the end and 0 once AtEnd, and Position moves by
            // exactly that count.
            int numBytesRead = _stream.Read(buffer, 0, buffer.Length);

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return numBytesRead;
        }
    
        public int Read(ref byte[] buffer, int numBytesToRead)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            if (buffer == null) 
            {
                throw new ArgumentNullException();
            }
        
            int numBytesRead = _stream.Read(buffer, 0, Math.Min(numBytesToRead, buffer.Length));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return numBytesRead;
        }
    
        public int Read(out string s, int bytesToRead, bool convertFromAscii)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");
    
            byte[] buffer = new byte[bytesToRead];
    
            // The count actually read is ignored: if only 5 of 30 bytes remain, the last 25 buffer
            // bytes stay zero and still go to the converter, and the method still returns
            // bytesToRead.
            Read(ref buffer);
        
            if (convertFromAscii)
            {
                s = CommsConvert.AsciiByteArrayToString(buffer);
            }
            else
            {
                s = CommsConvert.ByteArrayToString(buffer);
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");

            return bytesToRead;
        }
    
        public bool Read(out byte b)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            // An out parameter must be assigned before it can be passed by ref; this 0 is also
            // what the caller gets when the read fails.
            b = 0;

            bool bHasWriteBeenSuccessful = Read<byte>(ref b, new converterDelegate<byte>(this.ToByte));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out int i)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            i = 0;

            bool bHasWriteBeenSuccessful = Read<int>(ref i, new converterDelegate<int>(BitConverter.ToInt32));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out uint ui)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            ui = 0;

            bool bHasWriteBeenSuccessful = Read<uint>(ref ui, new converterDelegate<uint>(BitConverter.ToUInt32));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out short s)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            s = 0;

            bool bHasWriteBeenSuccessful = Read<short>(ref s, new converterDelegate<short>(BitConverter.ToInt16));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out ushort us)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            us = 0;

            bool bHasWriteBeenSuccessful = Read<ushort>(ref us, new converterDelegate<ushort>(BitConverter.ToUInt16));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out char c)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            c = '\0';

            bool bHasWriteBeenSuccessful = Read<char>(ref c, new converterDelegate<char>(BitConverter.ToChar));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        public bool Read(out bool b)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");

            b = false;

            bool bHasWriteBeenSuccessful = Read<bool>(ref b, new converterDelegate<bool> (BitConverter.ToBoolean));

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");
            return bHasWriteBeenSuccessful;
        }
    
        /// <summary>
        /// Matches the (byte[], int) signature of the BitConverter.ToXxx methods so each typed Read
        /// can pass one straight in; ToByte exists to fit it for single bytes.
        /// </summary>
        private delegate T converterDelegate<T>(byte[] buffer, int offset);
    
        /// <summary>
        /// Sizes the field, reads that many bytes and converts only if all arrived. A short read
        /// returns false and leaves t as passed in, yet the partial bytes are still consumed: with
        /// 3 bytes left, Read(out int) returns false, i stays 0 and AtEnd becomes true.
        /// </summary>
        private bool Read<T>(ref T t, converterDelegate<T> convert)
        {
            
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.Read");
            
            if (convert == null) throw new ArgumentNullException();

            bool bReadSuccessful = false;
            // The field width comes from the marshalled size of T: 4 for int and uint, 2 for short
            // and ushort. bool and char instead use the 1 and 2 bytes that BitConverter wrote, as
            // their marshalled sizes differ from those widths.
            byte[] bytes = new byte[(t is bool) ? sizeof(bool) : (t is char) ? sizeof(char) : Marshal.SizeOf((object)t)];
    
            int bytesRead = Read(ref bytes);
            if (bytesRead == bytes.Length)
            {
                t = convert(bytes, 0);
                bReadSuccessful = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.Read");

            return bReadSuccessful;
        }
    
        public bool ReadAndIgnoreBytes(int numBytesToIgnore)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.ReadAndIgnoreBytes");

            bool bReadSuccess = false;
    
            // Skips only when at least numBytesToIgnore bytes remain after Position, otherwise
            // Position is untouched and false is returned; with Size 10 and Position 8, skipping 2
            // reaches the end while skipping 3 fails.
            if (_stream.Length - _stream.Position >= numBytesToIgnore)
            {
                _stream.Position += numBytesToIgnore;
                bReadSuccess = true;
            }

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.ReadAndIgnoreBytes");
            return bReadSuccess;
        }
    
        #endregion
    
        public void ResetPosition()
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.ResetPosition");

            // Only Position moves; contents and Size stay, so writes after this overwrite from the
            // first byte rather than clearing the stream.
            _stream.Position = 0;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.ResetPosition");
        }
    
        // Adds the given number of bytes to the capacity of the container
        public void AddBytes(int numBytes)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.AddBytes");

            if (_stream == null)
            {
                _stream = new MemoryStream();
            }
    
            // Capacity is raised by numBytes, e.g. 16 becomes 20 after AddBytes(4), and Size is
            // unchanged; a result below the current Size makes the setter throw
            // ArgumentOutOfRangeException.
            _stream.Capacity = _stream.Capacity + numBytes;

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.AddBytes");
        }
    
        private byte ToByte(byte[] value, int startIndex)
        {
            if (_log.IsDebugEnabled) _log.Debug("Entry method : ByteStream.ToByte");

            if (value == null)
            {
                throw new ArgumentNullException();
            }
    
            // Takes the one byte at startIndex; an index outside the array throws
            // IndexOutOfRangeException.
            byte b = value[startIndex];

            if (_log.IsDebugEnabled) _log.Debug("Exit method : ByteStream.ToByte");

            return b;
        }
        #region Properties
        // The total capacity of our memory stream. e.g. the number 
        // of bytes that have been preallocated for writing to.
        public int Capacity
        {
            get { return _stream.Capacity; }
        }
    
        // The number of bytes that we are currently using.
        public int Size
        {
            // Length counts every written byte regardless of Position, so after writing an int and
            // reading it back Size is still 4.
            get { return (int)_stream.Length; }
        }
    
        public byte[] Bytes
        {
            // ToArray returns a new array of all Size bytes from index 0, independent of Position;
            // changing that array does not change the stream.
            get { return _stream.ToArray(); }
        }
        
        public bool AtEnd
        {
            get
            {
                // True straight after writing, since Position sits at the end; after Write(1) it
                // stays true until ResetPosition, then false until the 4 bytes are read.
                return (_stream.Position >= _stream.Length);
            }
        }
    
        #endregion
    }
}
