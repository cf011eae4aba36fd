// AvCommsConvert.cs

using System;
using System.Runtime.InteropServices;
using System.Text;
using NLog;

namespace PelraVio.Network.Common
{
	/// <summary>
	/// Static helpers that convert strings to and from byte buffers, and marshalable objects to and
	/// from their raw bytes. Each public method throws ArgumentNullException on a null input and
	/// writes entry and exit traces when debug logging is on.
	/// </summary>
	public class AvCommsConvert
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Encodes with UnicodeEncoding, which is UTF-16 little-endian, and writes no byte order
		/// mark from GetBytes. Each char therefore takes two bytes, so "AB" gives 41 00 42 00.
		/// </summary>
		public static byte[] StringToByteArray(string stringToConvert)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (stringToConvert == null)
			{
				throw new System.ArgumentNullException();
			}

			byte[] buffer = AvCommsConvert.StringToByteArrayUsingEncoding(stringToConvert, new UnicodeEncoding());
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return buffer;
		}

		/// <summary>
		/// Encodes as ASCII and appends one zero byte, giving a null-terminated buffer, so "AB"
		/// becomes 41 42 00. ASCIIEncoding replaces chars above 0x7F with '?'.
		/// AsciiByteArrayToString reverses this by stopping at the zero.
		/// </summary>
		public static byte[] StringToAsciiByteArray(string stringToConvert)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (stringToConvert == null)
			{
				throw new System.ArgumentNullException();
			}

			byte[] bytes = AvCommsConvert.StringToByteArrayUsingEncoding(stringToConvert, new ASCIIEncoding());
			// Array.Resize allocates a new array one byte longer and copies the encoded bytes into
			// it, which leaves room for the terminator in the last slot.
			System.Array.Resize(ref bytes, bytes.Length+1);
			bytes[bytes.Length-1] = 0x00;			// Null terminator.
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return bytes;
		}

		/// <summary>
		/// The caller picks the encoding, so the number of bytes per char depends on which encoding
		/// is passed in.
		/// </summary>
		static private byte[] StringToByteArrayUsingEncoding(string stringToConvert, Encoding textEncoding)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (stringToConvert == null)
			{
				throw new System.ArgumentNullException();
			}

			byte[] bytes = textEncoding.GetBytes(stringToConvert);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return bytes;
		}

		/// <summary>
		/// Reverses StringToByteArray by reading the bytes as UTF-16 little-endian. With an odd
		/// byte count, the lone trailing byte decodes to the replacement character instead of
		/// throwing.
		/// </summary>
		public static string ByteArrayToString(byte[] bytesToConvert)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (bytesToConvert == null)
			{
				throw new System.ArgumentNullException();
			}

			string result = new UnicodeEncoding().GetString(bytesToConvert);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return result;
		}

		/// <summary>
		/// Reverses StringToAsciiByteArray by decoding only the bytes before the first zero byte,
		/// or the whole array when there is none. For example, { 41 42 00 43 } gives "AB", and an
		/// array that starts with zero gives an empty string.
		/// </summary>
		public static string AsciiByteArrayToString(byte[] bytesToConvert)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (bytesToConvert == null)
			{
				throw new System.ArgumentNullException();
			}

			int index = System.Array.IndexOf(bytesToConvert,(byte)0);
			if (index < 0)
			{
				index = bytesToConvert.Length;
			}
			string result = new ASCIIEncoding().GetString(bytesToConvert,0,index);
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return result;
		}

		/// <summary>
		/// Gets the provided object as a byte array with exact size requirements.  
		/// </summary>
		/// <param name="anything">an object with the target structure type</param>
		/// <returns>returns the object as a byte datastream containing the exact amount of bytes to represent the Anything object</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static byte[] RawSerializeEx( object anything )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (anything == null)
			{
				throw new System.ArgumentNullException();
			}

			// Marshal.SizeOf gives the unmanaged, marshaled size of the object's type, so the
			// array matches the marshaled layout rather than the managed size.
			int rawsize = Marshal.SizeOf(anything); 
			byte[] rawdatas = new byte[rawsize]; 
			// Pinning stops the GC from moving the array while StructureToPtr writes through its
			// raw address, and the handle is freed once the copy is done. Passing false means
			// nothing at that address is freed before writing.
			GCHandle handle = GCHandle.Alloc(rawdatas,GCHandleType.Pinned) ; 
			System.IntPtr buffer = handle.AddrOfPinnedObject(); ; 
			Marshal.StructureToPtr(anything, buffer,false); 
			handle.Free() ; 

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return rawdatas ;
		}

		/// <summary>
		/// Re-cast the provided byte data stream into the specified Type.
		/// </summary>
		/// <param name="rawdata">a byte stream containing the data to be re-cast</param>
		/// <param name="anytype">the type of the object to be created from the data stream.</param>
		/// <returns>a new instance created from the provided data.</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static object RawDeserializeEx(byte[] rawdata, System.Type anytype)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			if (rawdata == null)
			{
				throw new System.ArgumentNullException();
			}

			// A buffer shorter than the type's marshaled size returns null rather than throwing. A
			// longer buffer is accepted and only its leading bytes are read, so for a 12-byte
			// struct a 10-byte array gives null and a 16-byte array reads bytes 0 to 11.
			int rawsize = Marshal.SizeOf(anytype); 
			if( rawsize > rawdata.Length ) 
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return null; 
			}
			// The array is pinned so that PtrToStructure can build a new object of anytype from
			// the bytes at its fixed address.
			GCHandle handle = GCHandle.Alloc(rawdata,GCHandleType.Pinned) ;  
			System.IntPtr buffer = handle.AddrOfPinnedObject(); 
			object result = Marshal.PtrToStructure(buffer, anytype); 
			handle.Free() ; 

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}

			return result ; 
		} 
	}
}
