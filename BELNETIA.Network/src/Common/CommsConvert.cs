using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BELNETIA.Network.Common
{
    /// <summary>
    /// Conversion functions between data types
    /// </summary>
    public class CommsConvert
    {
        /// <summary>
        /// Converts a string to a byte array, assuming the string to be UTF-16 encoded
        /// </summary>
        /// <param name="stringToConvert">The string to convert to a byte array</param>
        /// <returns>The converted byte array</returns>
        public static byte[] StringToByteArray(string stringToConvert)
        {
            _log.Debug("Entry method : CommsConvert.StringToByteArray");
            if (stringToConvert == null)
            {
                throw new System.ArgumentNullException();
            }

            // Make sure string is UTF-16 encoded
            byte[] stringArray = StringToByteArrayUsingEncoding(stringToConvert, new UnicodeEncoding());
            _log.Debug("Exit method : CommsConvert.StringToByteArray");
            return stringArray;
        }

        /// <summary>
        /// Converts a string to an ASCII byte array
        /// The string is assumed to be ASCII-encoded
        /// </summary>
        /// <param name="stringToConvert">The string to convert to a byte array</param>
        /// <returns>The converted byte array with a terminating NUL character at the end</returns>
        public static byte[] StringToAsciiByteArray(string stringToConvert)
        {
            _log.Debug("Entry method : CommsConvert.StringToAsciiByteArray");
            if (stringToConvert == null)
            {
                throw new System.ArgumentNullException();
            }

            // Convert the string to an ASCII, NUL terminated byte array
            byte[] asciiStringArray = StringToByteArrayUsingEncoding(stringToConvert, new ASCIIEncoding());
            // Grows the array by one byte; Array.Resize keeps the existing bytes, and the new last
            // byte is where the terminator goes. An empty string gives the single byte array { 0
            // }.
            Array.Resize<byte>(ref asciiStringArray, asciiStringArray.Length + 1);
            asciiStringArray[asciiStringArray.Length - 1] = 0; // Append a NUL character
            _log.Debug("Exit method : CommsConvert.StringToAsciiByteArray");
            return asciiStringArray;
        }

        /// <summary>
        /// Private helper function that does the conversion using the specified encoding instance
        /// </summary>
        /// <param name="stringToConvert">The string to convert to a byte array</param>
        /// <param name="textEncoding">An instance of the text encoding used, for example: ASCIIEncoding or UnicodeEncoding</param>
        private static byte[] StringToByteArrayUsingEncoding(string stringToConvert, Encoding textEncoding)
        {
            _log.Debug("Entry method : CommsConvert.StringToByteArrayUsingEncoding");
            if (stringToConvert == null)
            {
                throw new System.ArgumentNullException();
            }

            byte[] array = textEncoding.GetBytes(stringToConvert);
            _log.Debug("Exit method : CommsConvert.StringToByteArrayUsingEncoding");
            return array;
        }

        /// <summary>
        /// Converts a byte array to a UTF-16 encoded string
        /// </summary>
        /// <param name="bytesToConvert">The byte array to convert</param>
        /// <returns>The converted string</returns>
        public static string ByteArrayToString(byte[] bytesToConvert)
        {
            _log.Debug("Entry method : CommsConvert.ByteArrayToString");
            if (bytesToConvert == null)
            {
                throw new System.ArgumentNullException();
            }

            // Expects the same little-endian UTF-16 layout that StringToByteArray produces. An odd
            // trailing byte cannot form a whole char and is not turned back into a character.
            string output = new UnicodeEncoding().GetString(bytesToConvert);
            _log.Debug("Exit method : CommsConvert.ByteArrayToString");
            return output;
        }

        /// <summary>
        /// Converts a byte array to an ASCII encoded string
        /// </summary>
        /// <param name="bytesToConvert">The byte array to convert</param>
        /// <returns>The converted string, all bytes after the first NUL character are ignored</returns>
        public static string AsciiByteArrayToString(byte[] bytesToConvert)
        {
            _log.Debug("Entry method : CommsConvert.AsciiByteArrayToString");
            if (bytesToConvert == null)
            {
                throw new System.ArgumentNullException();
            }

            // Everything from the first zero byte onward is dropped, which pairs with the
            // terminator added in StringToAsciiByteArray. With no zero byte, the whole array is
            // decoded.
            int nullIndex = Array.IndexOf<byte>(bytesToConvert, 0); // Find first NUL character
            if (nullIndex < 0)
            {
                nullIndex = bytesToConvert.Length;
            }

            string output = new ASCIIEncoding().GetString(bytesToConvert, 0, nullIndex);
            _log.Debug("Exit method : CommsConvert.AsciiByteArrayToString");
            return output;
        }

        /// <summary>
        /// Serializes a C# object into a C-struct-style byte array.
        /// </summary>
        /// <param name="anything">Any object</param>
        /// <returns>Returns the byte array</returns>
        public static byte[] RawSerializeEx(object anything)
        {
            _log.Debug("Entry method : CommsConvert.RawSerializeEx");
            if (anything == null)
            {
                throw new System.ArgumentNullException();
            }

            // The size comes from the marshalled layout of the object's type, not from its managed
            // size, so the type needs a layout that Marshal can work with.
            int rawsize = Marshal.SizeOf(anything);
            byte[] rawdatas = new byte[rawsize];
            // The array is pinned so the GC cannot move it while StructureToPtr writes through its
            // raw address. It must stay pinned until the write ends, and then be freed.
            GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
            IntPtr buffer = handle.AddrOfPinnedObject();
            // Passing false skips freeing any old contents at the target, which is right because
            // the new array holds only zeros.
            Marshal.StructureToPtr(anything, buffer, false);
            handle.Free();
            _log.Debug("Exit method : CommsConvert.RawSerializeEx");
            return rawdatas;
        }

        /// <summary>
        /// Deserializes a C-struct style byte array into a C# object.
        /// </summary>
        /// <param name="rawdata">The byte array encoded as a C-struct</param>
        /// <param name="anytype">The type of object that will be constructed</param>
        /// <returns>Returns the deserialized C# object, or null if the byte array is too short</returns>
        public static object RawDeserializeEx(byte[] rawdata, Type anytype)
        {
            _log.Debug("Entry method : CommsConvert.RawDeserializeEx");
            if (rawdata == null)
            {
                throw new System.ArgumentNullException();
            }

            int idx = Marshal.SizeOf(anytype);

            // A buffer that is too short returns null rather than throwing. A longer buffer is
            // accepted, and any bytes past the struct size are ignored.
            if (idx > rawdata.Length)
            {
                _log.Debug("Exit method : CommsConvert.RawDeserializeEx");
                return null;
            }

            // Pinned for the same reason as in RawSerializeEx; PtrToStructure copies the data out,
            // so the array can be released right after.
            GCHandle handle = GCHandle.Alloc(rawdata, GCHandleType.Pinned);
            IntPtr buffer = handle.AddrOfPinnedObject();
            object temp = Marshal.PtrToStructure(buffer, anytype);
            handle.Free();
            _log.Debug("Exit method : CommsConvert.RawDeserializeEx");
            return temp;
        }
        private static NLog.Logger _log =  NLog.LogManager.GetCurrentClassLogger();
    }
}
