using System;
using System.Collections.Generic;
using BELNETIA.Network.Repartee.RPC;
using BELNETIA.Network.Repartee.VMInterface.RCI;

namespace BELNETIA.Network.Repartee.VMInterface
{
	/// <summary>
	/// Reading and writing the common argument and reply fields (the 001 form of 024's
	/// ReparteeStreamUtils, with the date and list fields that 001's RMI code uses).
	/// </summary>
	internal class StreamUtils
	{
		/// <summary>Builds one item from the reply stream.</summary>
		internal delegate R Func<A, R>(A arg);

		/// <summary>A 16-bit value of 4, then the session id.</summary>
		internal static RpcBytestream CreateSessionArgsStream(RciSession session)
		{
			if (session == null) throw new ArgumentNullException();
			RpcBytestream retVal = new RpcBytestream();
			retVal.Write((Int16)4);
			retVal.Write(session.ReparteeSessionID);
			return retVal;
		}

		/// <summary>
		/// Rewinds and reads the first 16-bit value; the stream is left just after it. A failed
		/// read gives -1.
		/// </summary>
		internal static short GetReturnValueFrom(RpcBytestream returnStream)
		{
			if (returnStream == null) throw new ArgumentNullException();
			short retVal;
			returnStream.ResetPosition();
			if (!returnStream.Read(out retVal)) retVal = -1;
			return retVal;
		}

		/// <summary>Six bytes: year - 2000, month, day, hour, minute, second.</summary>
		internal static void ReadDateTime(RpcBytestream stream, out DateTime dateTime)
		{
			byte year, month, day, hour, minute, second;
			stream.Read(out year);
			stream.Read(out month);
			stream.Read(out day);
			stream.Read(out hour);
			stream.Read(out minute);
			stream.Read(out second);
			dateTime = (month == 0 || day == 0) ? DateTime.MinValue
				: new DateTime(year + 2000, month, day, hour, minute, second);
		}

		internal static void WriteDateTime(RpcBytestream stream, DateTime dateTime)
		{
			bool unset = dateTime.Year < 2000;
			stream.Write((byte)(unset ? 0 : dateTime.Year - 2000));
			stream.Write((byte)(unset ? 0 : dateTime.Month));
			stream.Write((byte)(unset ? 0 : dateTime.Day));
			stream.Write((byte)(unset ? 0 : dateTime.Hour));
			stream.Write((byte)(unset ? 0 : dateTime.Minute));
			stream.Write((byte)(unset ? 0 : dateTime.Second));
		}

		/// <summary>A 16-bit count, then each item's bytes.</summary>
		internal static void WriteList<T>(RpcBytestream stream, List<T> items) where T : IStreamable
		{
			stream.Write((UInt16)items.Count);
			foreach (T item in items) stream.Write(item.Bytes);
		}

		internal static List<T> ReadList<T>(RpcBytestream stream, Func<RpcBytestream, T> itemConstructor)
		{
			List<T> items = new List<T>();
			ReadList(stream, itemConstructor, items);
			return items;
		}

		/// <summary>Reads a 16-bit count and that many items onto the list; returns the count.</summary>
		internal static UInt16 ReadList<T>(RpcBytestream stream, Func<RpcBytestream, T> itemConstructor, List<T> items)
		{
			UInt16 count;
			if (!stream.Read(out count)) return 0;
			for (int i = 0; i < count; i++) items.Add(itemConstructor(stream));
			return count;
		}
	}
}
