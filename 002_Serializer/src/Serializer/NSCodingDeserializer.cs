using System;
using System.Collections;
using System.Text;

namespace Serializer
{
	/// <summary>
	/// Reads an Apple binary property list ("bplist00"), as NSKeyedArchiver writes it, into plain
	/// objects: dictionaries become Hashtable, arrays and sets ArrayList, integers long, reals double,
	/// dates DateTime, data byte[], strings string, and the archive's object references (UIDs) ulong.
	/// </summary>
	public class NSCodingDeserializer
	{
		private const string Magic = "bplist00";
		private static readonly DateTime ReferenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private byte[] _bytes;
		private long[] _offsets;
		private int _objectRefSize;

		public object Deserialize(byte[] bytes)
		{
			if (bytes == null || bytes.Length < Magic.Length + 32 || Encoding.ASCII.GetString(bytes, 0, Magic.Length) != Magic)
				throw new FormatException("Not a binary property list");

			_bytes = bytes;

			// The trailer: 6 unused bytes, the offset size, the object reference size, the object
			// count, the top object and where the offset table starts.
			int trailer = bytes.Length - 32;
			int offsetIntSize = bytes[trailer + 6];
			_objectRefSize = bytes[trailer + 7];
			long objectCount = (long)ReadUInt(trailer + 8, 8);
			long topObject = (long)ReadUInt(trailer + 16, 8);
			long offsetTableOffset = (long)ReadUInt(trailer + 24, 8);

			_offsets = new long[objectCount];
			for (long i = 0; i < objectCount; i++)
				_offsets[i] = (long)ReadUInt((int)(offsetTableOffset + i * offsetIntSize), offsetIntSize);

			return ReadObject(topObject);
		}

		private ulong ReadUInt(int position, int size)
		{
			ulong value = 0;
			for (int i = 0; i < size; i++)
				value = (value << 8) | _bytes[position + i];
			return value;
		}

		/// <summary>
		/// The low nibble of a marker is the count, or 0xF when an integer object holding the count
		/// follows the marker.
		/// </summary>
		private long ReadCount(int position, out int start)
		{
			int count = _bytes[position] & 0x0F;
			if (count != 0x0F)
			{
				start = position + 1;
				return count;
			}
			int size = 1 << (_bytes[position + 1] & 0x0F);
			start = position + 2 + size;
			return (long)ReadUInt(position + 2, size);
		}

		private object ReadObject(long index)
		{
			int position = (int)_offsets[index];
			byte marker = _bytes[position];
			int start;

			switch (marker >> 4)
			{
				case 0x0:
					if (marker == 0x08)
						return false;
					if (marker == 0x09)
						return true;
					return null;

				case 0x1:
				{
					int size = 1 << (marker & 0x0F);
					// 16-byte integers carry their value in the low 8 bytes.
					return size > 8 ? (long)ReadUInt(position + 1 + size - 8, 8) : ReadInteger(position + 1, size);
				}

				case 0x2:
				{
					int size = 1 << (marker & 0x0F);
					return ReadReal(position + 1, size);
				}

				case 0x3:
					return ReferenceDate.AddSeconds(ReadReal(position + 1, 8));

				case 0x4:
				{
					long length = ReadCount(position, out start);
					byte[] data = new byte[length];
					Array.Copy(_bytes, start, data, 0, length);
					return data;
				}

				case 0x5:
				{
					long length = ReadCount(position, out start);
					return Encoding.ASCII.GetString(_bytes, start, (int)length);
				}

				case 0x6:
				{
					long length = ReadCount(position, out start);
					return Encoding.BigEndianUnicode.GetString(_bytes, start, (int)length * 2);
				}

				case 0x8:
					return ReadUInt(position + 1, (marker & 0x0F) + 1);

				case 0xA:
				case 0xC:
				{
					long count = ReadCount(position, out start);
					ArrayList list = new ArrayList();
					for (long i = 0; i < count; i++)
						list.Add(ReadObject(ReadRef(start, i)));
					return list;
				}

				case 0xD:
				{
					long count = ReadCount(position, out start);
					Hashtable table = new Hashtable();
					for (long i = 0; i < count; i++)
						table[ReadObject(ReadRef(start, i))] = ReadObject(ReadRef(start, count + i));
					return table;
				}
			}

			throw new FormatException("Unknown property list object 0x" + marker.ToString("X2") + " at " + position);
		}

		private long ReadRef(int start, long i)
		{
			return (long)ReadUInt((int)(start + i * _objectRefSize), _objectRefSize);
		}

		/// <summary>
		/// Integers of 1, 2 and 4 bytes are unsigned; 8-byte integers are signed.
		/// </summary>
		private long ReadInteger(int position, int size)
		{
			return (long)ReadUInt(position, size);
		}

		private double ReadReal(int position, int size)
		{
			byte[] raw = new byte[size];
			Array.Copy(_bytes, position, raw, 0, size);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(raw);
			return size == 4 ? BitConverter.ToSingle(raw, 0) : BitConverter.ToDouble(raw, 0);
		}
	}
}
