/*
 * Static helpers that read and write length-prefixed network data: a SyncTransform.MySyncList, int
 * arrays and float arrays. Each format is an unsigned 16-bit count followed by the items in order,
 * so every reader must be paired with a writer using the same element encoding. Ints go out as
 * packed unsigned values and floats as raw singles. The numbered writer variants produce the same
 * bytes as their unnumbered forms.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

namespace Unity
{
	[StructLayout(LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
	public class GeneratedNetworkCode
	{
		/// <summary>
		/// Replaces the list's contents: it reads the count, clears the list, then adds each item
		/// decoded by the list's own DeserializeItem through AddInternal.
		/// </summary>
		public static void _ReadStructMySyncList_SyncTransform(NetworkReader reader, SyncTransform.MySyncList instance)
		{
			ushort num = reader.ReadUInt16();
			instance.Clear();
			for (ushort num2 = 0; num2 < num; num2 += 1)
			{
				instance.AddInternal(instance.DeserializeItem(reader));
			}
		}

		/// <summary>
		/// Mirror of the reader: writes the count, then each item through SerializeItem in index
		/// order.
		/// </summary>
		public static void _WriteStructMySyncList_SyncTransform(NetworkWriter writer, SyncTransform.MySyncList value)
		{
			ushort count = value.Count;
			writer.Write(count);
			for (ushort num = 0; num < count; num += 1)
			{
				value.SerializeItem(writer, value.GetItem((int)num));
			}
		}
		public static int[] _ReadArrayInt32_None(NetworkReader reader)
		{
			// A count of zero yields an empty array, so a null passed to the writer comes back as
			// empty, not null.
			int num = (int)reader.ReadUInt16();
			int[] array;
			if (num == 0)
			{
				array = new int[0];
			}
			else
			{
				array = new int[num];
				for (int i = 0; i < num; i++)
				{
					// Values were cast to uint on write, and casting back restores negatives: -1
					// goes out as 4294967295 and returns as -1.
					array[i] = (int)reader.ReadPackedUInt32();
				}
			}
			return array;
		}

		public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
		{
			// Null is written as a count of zero, the same bytes as an empty array.
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.WritePackedUInt32((uint)value[(int)num2]);
			}
		}
		/// <summary>
		/// Writes the same bytes as _WriteArrayInt32_None and pairs with _ReadArraySingle_None's
		/// int counterpart, _ReadArrayInt32_None.
		/// </summary>
		public static void _WriteArrayInt32_None_1(NetworkWriter writer, int[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.WritePackedUInt32((uint)value[(int)num2]);
			}
		}
		/// <summary>
		/// Same output as _WriteArrayInt32_None.
		/// </summary>
		public static void _WriteArrayInt32_None_2(NetworkWriter writer, int[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.WritePackedUInt32((uint)value[(int)num2]);
			}
		}
		/// <summary>
		/// Same output as _WriteArrayInt32_None.
		/// </summary>
		public static void _WriteArrayInt32_None_3(NetworkWriter writer, int[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.WritePackedUInt32((uint)value[(int)num2]);
			}
		}

		public static float[] _ReadArraySingle_None(NetworkReader reader)
		{
			// Reads the count first, then that many 4-byte singles in order.
			int num = (int)reader.ReadUInt16();
			float[] array;
			if (num == 0)
			{
				array = new float[0];
			}
			else
			{
				array = new float[num];
				for (int i = 0; i < num; i++)
				{
					array[i] = reader.ReadSingle();
				}
			}
			return array;
		}

		/// <summary>
		/// Writes the count, then each float unpacked; null becomes a count of zero.
		/// </summary>
		public static void _WriteArraySingle_None(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}

		/// <summary>
		/// Identical output to _WriteArraySingle_None; read it back with _ReadArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_1(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		public static void _WriteArraySingle_None_2(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		/// <summary>
		/// Identical output to _WriteArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_3(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		public static void _WriteArraySingle_None_4(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		/// <summary>
		/// Identical output to _WriteArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_5(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		public static void _WriteArraySingle_None_6(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		/// <summary>
		/// Identical output to _WriteArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_7(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		public static void _WriteArraySingle_None_8(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		/// <summary>
		/// Identical output to _WriteArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_9(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}
		/// <summary>
		/// Identical output to _WriteArraySingle_None; read it back with _ReadArraySingle_None.
		/// </summary>
		public static void _WriteArraySingle_None_10(NetworkWriter writer, float[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 += 1)
			{
				writer.Write(value[(int)num2]);
			}
		}

	}
}
