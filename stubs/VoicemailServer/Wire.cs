// Part of the voicemail server stand-in: reading request arguments and writing replies in the
// byte layout of the clients' RpcBytestream (little-endian numbers, NUL-terminated ASCII strings,
// fixed-width zero-padded string fields).
using System;
using System.IO;
using System.Text;

namespace VoicemailServer
{
    internal class Request
    {
        private readonly BinaryReader _reader;
        private readonly int _length;

        public Request(byte[] data)
        {
            data = data ?? new byte[0];
            _length = data.Length;
            _reader = new BinaryReader(new MemoryStream(data));
        }

        public int Remaining { get { return _length - (int)_reader.BaseStream.Position; } }
        public short Short() { return _reader.ReadInt16(); }
        public ushort UShort() { return _reader.ReadUInt16(); }
        public int Int() { return _reader.ReadInt32(); }
        public uint UInt() { return _reader.ReadUInt32(); }
        public long Long() { return _reader.ReadInt64(); }
        public byte[] Bytes(int count) { return _reader.ReadBytes(count); }

        public string Str()
        {
            StringBuilder text = new StringBuilder();
            while (Remaining > 0)
            {
                byte b = _reader.ReadByte();
                if (b == 0) break;
                text.Append((char)b);
            }
            return text.ToString();
        }

        public string Fixed(int width)
        {
            byte[] field = _reader.ReadBytes(width);
            int end = Array.IndexOf(field, (byte)0);
            return Encoding.ASCII.GetString(field, 0, end < 0 ? field.Length : end);
        }
    }

    internal class Reply
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;

        public Reply() { _writer = new BinaryWriter(_stream); }

        public Reply Short(short v) { _writer.Write(v); return this; }
        public Reply UShort(ushort v) { _writer.Write(v); return this; }
        public Reply Int(int v) { _writer.Write(v); return this; }
        public Reply UInt(uint v) { _writer.Write(v); return this; }
        public Reply Bytes(byte[] v) { _writer.Write(v); return this; }

        public Reply Fixed(string text, int width)
        {
            byte[] field = new byte[width];
            byte[] ascii = Encoding.ASCII.GetBytes(text ?? string.Empty);
            Array.Copy(ascii, field, Math.Min(ascii.Length, width - 1));
            _writer.Write(field);
            return this;
        }

        /// <summary>Six bytes: year - 2000, month, day, hour, minute, second (all zero when unset).</summary>
        public Reply Time(DateTime t)
        {
            bool unset = t.Year < 2000;
            foreach (int part in new[] { t.Year - 2000, t.Month, t.Day, t.Hour, t.Minute, t.Second })
                _writer.Write((byte)(unset ? 0 : part));
            return this;
        }

        /// <summary>
        /// The run-length form the clients' ReadRLECompressed expands: a ushort count of encoded
        /// bytes, then the bytes, where 0xEF n v stands for n (4 or more) copies of v, and 0xEF n
        /// with n below 4 for n copies of 0xEF itself.
        /// </summary>
        public Reply RleCompressed(byte[] data)
        {
            MemoryStream encoded = new MemoryStream();
            for (int i = 0; i < data.Length; )
            {
                int run = 1;
                while (i + run < data.Length && data[i + run] == data[i] && run < 255) run++;
                if (run >= 4)
                {
                    encoded.WriteByte(0xEF); encoded.WriteByte((byte)run); encoded.WriteByte(data[i]);
                    i += run;
                }
                else if (data[i] == 0xEF)
                {
                    encoded.WriteByte(0xEF); encoded.WriteByte((byte)run);
                    i += run;
                }
                else
                {
                    encoded.WriteByte(data[i]);
                    i++;
                }
            }
            _writer.Write((ushort)encoded.Length);
            _writer.Write(encoded.ToArray());
            return this;
        }

        public byte[] ToArray() { _writer.Flush(); return _stream.ToArray(); }
    }
}
