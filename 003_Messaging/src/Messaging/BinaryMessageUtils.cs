/*
 * Encodes and decodes message fields in a compact binary form: writers append to a Stream, and
 * readers take a byte array plus a position passed by ref, which each call advances past the bytes
 * it consumed so that calls chain field by field. Ints and longs use a variable-length form of
 * seven-bit groups, most significant first, with the high bit set on every byte but the last;
 * counts and string, byte-array and Sooid lengths reuse it as prefixes. Optional values carry
 * either a presence byte or a length of -1, and nested messages are written with or without their
 * schema and type ids. A reader must take fields in exactly the order the writer produced them,
 * since nothing in the encoding marks field boundaries.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Messaging
{
	public static class BinaryMessageUtils
	{
		public static readonly byte[] EmptyBytes = Array.Empty<byte>();

		private static readonly Encoding __utf8 = Encoding.UTF8;

		#region int

		#region encoding

		/// <summary>
		/// Writes one to five bytes depending on the unsigned value, and ReadFlexInt reverses it.
		/// Example: 300 (0x12C) exceeds 0x7F but not 0x3FFF, so it becomes 0x82 (the high bit plus
		/// 300 &gt;&gt; 7 = 2) followed by 0x2C (300 &amp; 0x7F = 44).
		/// </summary>
		public static void		WriteFlexInt(int i, Stream s)
		{
			// Casting to uint turns negative ints into the largest values, so every negative
			// number takes the full five bytes; -1 becomes 8F FF FF FF 7F.
			var u = (uint)i;
			// Each threshold is the largest value that fits in 7, 14, 21 or 28 bits, at one
			// seven-bit group per byte.
			if (u <= 0x7F)
			{
				s.WriteByte((byte)u);
				return;
			}
			if (u <= 0x3FFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0x1FFFFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 14)));
				// The byte cast keeps only the low eight bits of the shifted value and OR-ing 0x80
				// overwrites the eighth, so each byte carries exactly the next seven-bit group.
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0xFFFFFFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}

			// Remaining bits (usually 4) in last byte.
			s.WriteByte((byte)(0x80 | (u >> 28)));
			s.WriteByte((byte)(0x80 | (u >> 21)));
			s.WriteByte((byte)(0x80 | (u >> 14)));
			s.WriteByte((byte)(0x80 | (u >> 7)));
			s.WriteByte((byte)(u & 0x7F));
		}

		/// <summary>
		/// Same encoding as the Stream overload, but written into buf at pos, with pos advanced by
		/// the bytes written; buf needs up to five free bytes from pos or the index throws.
		/// </summary>
		public static void		WriteFlexInt(int i, byte [] buf, ref int pos)
		{
			var u = (uint)i;
			if (u <= 0x7F)
			{
				buf[pos++] = (byte)u;
				return;
			}
			if (u <= 0x3FFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0x1FFFFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0xFFFFFFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			// Remaining bits (usually 4) in last byte.
			buf[pos++] = (byte)(0x80 | (u >> 28));
			buf[pos++] = (byte)(0x80 | (u >> 21));
			buf[pos++] = (byte)(0x80 | (u >> 14));
			buf[pos++] = (byte)(0x80 | (u >> 7));
			buf[pos++] = (byte)(u & 0x7F);
		}

		/// <summary>
		/// Reverses WriteFlexInt: each byte's low seven bits are OR-ed in, and the running value
		/// shifts left by seven while the high bit says more bytes follow. For 0x82 0x2C, i = 2,
		/// shifts to 256, then OR 44 gives 300. Nothing bounds the read, so a truncated value runs
		/// off the array and throws IndexOutOfRangeException.
		/// </summary>
		public static int		ReadFlexInt(byte[] buf, ref int pos)
		{
			uint i = 0;

			while (true)
			{
				var b = (uint)buf[pos++];

				i |= b & 0x7F;
				// Stop condition is 0-bit in the high position.
				if ((b & 0x80) == 0) break;
				// Shift up to make room for next set of bits.
				i <<= 7;
			}

			// A five-byte value from a negative int fills all 32 bits, so the cast back restores
			// the sign.
			return (int)i;
		}

		#endregion

		#endregion

		#region long

		#region encoding

		/// <summary>
		/// Uses the same seven-bit-group form as WriteFlexInt, with up to ten bytes; ReadFlexLong
		/// reverses it.
		/// </summary>
		public static void		WriteFlexLong(long i, Stream s)
		{
			// Negative longs become values above Int64.MaxValue and take the final ten-byte form.
			var u = (ulong)i;
			if (u <= 0x7F)
			{
				s.WriteByte((byte)u);
				return;
			}
			if (u <= 0x3FFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0x1FFFFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0xFFFFFFF)
			{
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}

			if (u <= 0x7UL)
			{
				// Remaining bits (usually 3) in last byte.
				s.WriteByte((byte)(0x80 | (u >> 28)));
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0x3FFUL)
			{
				s.WriteByte((byte)(0x80 | (u >> 35)));
				s.WriteByte((byte)(0x80 | (u >> 28)));
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0x1FFFFUL)
			{
				s.WriteByte((byte)(0x80 | (u >> 42)));
				s.WriteByte((byte)(0x80 | (u >> 35)));
				s.WriteByte((byte)(0x80 | (u >> 28)));
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			if (u <= 0xFFFFFFUL)
			{
				s.WriteByte((byte)(0x80 | (u >> 49)));
				s.WriteByte((byte)(0x80 | (u >> 42)));
				s.WriteByte((byte)(0x80 | (u >> 35)));
				s.WriteByte((byte)(0x80 | (u >> 28)));
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}
			// Nine seven-bit groups hold 63 bits, which covers every non-negative long.
			if (u <= (ulong)Int64.MaxValue)	// 7FFFFFFFFFFFFFFF (8 * 0x7F bits)
			{
				s.WriteByte((byte)(0x80 | (u >> 56)));
				s.WriteByte((byte)(0x80 | (u >> 49)));
				s.WriteByte((byte)(0x80 | (u >> 42)));
				s.WriteByte((byte)(0x80 | (u >> 35)));
				s.WriteByte((byte)(0x80 | (u >> 28)));
				s.WriteByte((byte)(0x80 | (u >> 21)));
				s.WriteByte((byte)(0x80 | (u >> 14)));
				s.WriteByte((byte)(0x80 | (u >> 7)));
				s.WriteByte((byte)(u & 0x7F));
				return;
			}

			// Remaining bits (usually 1) in last byte.
			s.WriteByte((byte)(0x80 | (u >> 63)));
			s.WriteByte((byte)(0x80 | (u >> 56)));
			s.WriteByte((byte)(0x80 | (u >> 49)));
			s.WriteByte((byte)(0x80 | (u >> 42)));
			s.WriteByte((byte)(0x80 | (u >> 35)));
			s.WriteByte((byte)(0x80 | (u >> 28)));
			s.WriteByte((byte)(0x80 | (u >> 21)));
			s.WriteByte((byte)(0x80 | (u >> 14)));
			s.WriteByte((byte)(0x80 | (u >> 7)));
			s.WriteByte((byte)(u & 0x7F));
		}

		/// <summary>
		/// Buffer variant of WriteFlexLong; pos advances by one to ten bytes, and buf must have
		/// room for them.
		/// </summary>
		public static void		WriteFlexLong(long i, byte[] buf, ref int pos)
		{
			var u = (ulong)i;
			if (u <= 0x7F)
			{
				buf[pos++] = (byte)u;
				return;
			}
			if (u <= 0x3FFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0x1FFFFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0xFFFFFFF)
			{
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}

			if (u <= 0x7UL)
			{
				// Remaining bits (usually 3) in last byte.
				buf[pos++] = (byte)(0x80 | (u >> 28));
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0x3FFUL)
			{
				buf[pos++] = (byte)(0x80 | (u >> 35));
				buf[pos++] = (byte)(0x80 | (u >> 28));
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0x1FFFFUL)
			{
				buf[pos++] = (byte)(0x80 | (u >> 42));
				buf[pos++] = (byte)(0x80 | (u >> 35));
				buf[pos++] = (byte)(0x80 | (u >> 28));
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= 0xFFFFFFUL)
			{
				buf[pos++] = (byte)(0x80 | (u >> 49));
				buf[pos++] = (byte)(0x80 | (u >> 42));
				buf[pos++] = (byte)(0x80 | (u >> 35));
				buf[pos++] = (byte)(0x80 | (u >> 28));
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}
			if (u <= (ulong)Int64.MaxValue)	// 7FFFFFFFFFFFFFFF (8 * 0x7F bits)
			{
				buf[pos++] = (byte)(0x80 | (u >> 56));
				buf[pos++] = (byte)(0x80 | (u >> 49));
				buf[pos++] = (byte)(0x80 | (u >> 42));
				buf[pos++] = (byte)(0x80 | (u >> 35));
				buf[pos++] = (byte)(0x80 | (u >> 28));
				buf[pos++] = (byte)(0x80 | (u >> 21));
				buf[pos++] = (byte)(0x80 | (u >> 14));
				buf[pos++] = (byte)(0x80 | (u >> 7));
				buf[pos++] = (byte)(u & 0x7F);
				return;
			}

			// Remaining bits (usually 1) in last byte.
			buf[pos++] = (byte)(0x80 | (u >> 63));
			buf[pos++] = (byte)(0x80 | (u >> 56));
			buf[pos++] = (byte)(0x80 | (u >> 49));
			buf[pos++] = (byte)(0x80 | (u >> 42));
			buf[pos++] = (byte)(0x80 | (u >> 35));
			buf[pos++] = (byte)(0x80 | (u >> 28));
			buf[pos++] = (byte)(0x80 | (u >> 21));
			buf[pos++] = (byte)(0x80 | (u >> 14));
			buf[pos++] = (byte)(0x80 | (u >> 7));
			buf[pos++] = (byte)(u & 0x7F);
		}

		/// <summary>
		/// Mirrors ReadFlexInt with a 64-bit accumulator. The first byte of a ten-byte value
		/// contributes only bit 63 once the nine later shifts are applied, so negative longs
		/// round-trip.
		/// </summary>
		public static long		ReadFlexLong(byte[] buf, ref int pos)
		{
			ulong i = 0;

			while (true)
			{
				var b = (ulong)buf[pos++];

				i |= b & 0x7F;
				// Stop condition is 0-bit in the high position.
				if ((b & 0x80) == 0) break;
				// Shift up to make room for next set of bits.
				i <<= 7;
			}

			return (long)i;
		}

		#endregion

		/// <summary>
		/// Bounded form of ReadFlexInt for data that may be incomplete. It reads only up to index
		/// len and returns false with ret = 0 if no byte with a clear high bit comes first. On
		/// false, pos has still moved to len, so a caller that retries the same value later must
		/// restore its own saved position.
		/// </summary>
		public static bool		TryReadFlexInt(byte[] buf, ref int pos, int len, out int ret)
		{
			uint i = 0;

			while (pos < len)
			{
				var b = (uint)buf[pos++];

				i |= b & 0x7F;
				// Stop condition is 0-bit in the high position.
				if ((b & 0x80) == 0)
				{
					ret = (int)i;
					return true;
				}
				// Shift up to make room for next set of bits.
				i <<= 7;
			}

			ret = 0;
			return false;
		}

		#endregion

		#region Core

		/// <summary>
		/// Reads a flex-int length and then that many bytes, matching WriteSooid; a -1 length is
		/// not treated as null here, which is what ReadOptionalSooid does.
		/// </summary>
		public static Sooid		ReadSooid(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			var s = new Sooid(arr, pos, l);
			pos += l;
			return s;
		}

		/// <summary>
		/// Reverses WriteString. Any negative length gives null, zero gives an empty string without
		/// moving pos further, and otherwise that many bytes are decoded as UTF-8.
		/// </summary>
		public static string	ReadString(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l < 0) return null;
			if (l == 0) return "";
			var s = __utf8.GetString(arr, pos, l);
			pos += l;
			return s;
		}

		/// <summary>
		/// Any nonzero byte counts as true, so the byte 2 that WriteOptionalBoolean writes for null
		/// would read as true here.
		/// </summary>
		public static bool		ReadBoolean(byte[] arr, ref int pos)
		{
			return arr[pos++] != 0;
		}

		public static int		ReadInteger(byte[] arr, ref int pos)
		{
			return ReadFlexInt(arr, ref pos);
		}

		/// <summary>
		/// Reinterprets the bits, matching the cast in WriteULong, so values above Int64.MaxValue
		/// survive the round trip.
		/// </summary>
		public static ulong		ReadULong(byte[] arr, ref int pos)
		{
			return (ulong)ReadFlexLong(arr, ref pos);
		}

		public static long		ReadLong(byte[] arr, ref int pos)
		{
			return ReadFlexLong(arr, ref pos);
		}

		/// <summary>
		/// Takes a fixed eight bytes in BitConverter's byte order, matching WriteDouble; the array
		/// must hold eight bytes from pos.
		/// </summary>
		public static double	ReadDouble(byte[] arr, ref int pos)
		{
			var r = BitConverter.ToDouble(arr, pos);
			pos += 8;
			return r;
		}

		public static void		WriteSooid(Sooid sooid, Stream ms)
		{
			// The Sooid's bytes are length-prefixed so that ReadSooid and ReadOptionalSooid know
			// how many to take.
			var b = sooid.ToByteArray();
			WriteInteger(b.Length, ms);
			ms.Write(b, 0, b.Length);
		}

		public static void		WriteString(string p, Stream ms)
		{
			if (p == null)
			{
				// -1 is the null marker that ReadString turns back into null; an empty string
				// writes length 0 instead.
				WriteInteger(-1, ms);
				return;
			}
			var b = __utf8.GetBytes(p);
			WriteInteger(b.Length, ms);
			ms.Write(b, 0, b.Length);
		}

		/// <summary>
		/// Reads a presence byte and then a full message with its schema and type ids; pairs with
		/// WriteOptionalMessage.
		/// </summary>
		public static IBinaryMessage	ReadOptionalMessage(byte[] r, ref int pos)
		{
			if (ReadBoolean(r, ref pos))
				return ReadMessage(r, ref pos);
			else
				return null;
		}

		/// <summary>
		/// Like ReadOptionalMessage, but the body carries no ids, so the caller supplies the schema
		/// id, type id and type name.
		/// </summary>
		public static IBinaryMessage	ReadOptionalObject(int schemaid, int typeid, string typename, byte[] r, ref int pos)
		{
			if (ReadBoolean(r, ref pos))
				return ReadObject(schemaid, typeid, typename, r, ref pos);
			else
				return null;
		}

		public static void		WriteOptionalMessage(IMessage m, Stream s)
		{
			if (m != null)
			{
				WriteBoolean(true, s);
				WriteMessage(m, s);
			}
			else
			{
				WriteBoolean(false, s);
			}
		}

		public static void		WriteOptionalObject(IBinaryMessage m, Stream s)
		{
			if (m != null)
			{
				WriteBoolean(true, s);
				WriteObject(m, s);
			}
			else
			{
				WriteBoolean(false, s);
			}
		}

		/// <summary>
		/// Writes only the body, with no ids; the reader must already know the type and pass it to
		/// ReadObject.
		/// </summary>
		public static void		WriteObject(IBinaryMessage m, Stream s)
		{
			m.Serialize(s);
		}

		/// <summary>
		/// Prefixes the body with the schema and type ids so ReadMessage can create the right type;
		/// throws InvalidCastException if mm is not an IBinaryMessage.
		/// </summary>
		public static void		WriteMessage(IMessage mm, Stream s)
		{
			var m = (IBinaryMessage)mm;
			WriteInteger(m.SchemaId, s);
			WriteInteger(m.TypeId, s);
			m.Serialize(s);
		}

		/// <summary>
		/// Ids are read in the order WriteMessage wrote them; the stream holds no type name, so
		/// null is passed on.
		/// </summary>
		public static IBinaryMessage	ReadMessage(byte[] r, ref int pos)
		{
			var schemaid = ReadInteger(r, ref pos);
			var id = ReadInteger(r, ref pos);
			return ReadObject(schemaid, id, null, r, ref pos);
		}

		/// <summary>
		/// The message returned by BinaryMessageEnvironment.Create deserializes itself from r and
		/// advances pos past its own fields.
		/// </summary>
		public static IBinaryMessage	ReadObject(int schemaid, int typeid, string typename, byte[] r, ref int pos)
		{
			var message = BinaryMessageEnvironment.Create(schemaid, typeid, typename);
			message.Deserialize(r, ref pos);
			return message;
		}

		/// <summary>
		/// Reads a count and then that many bare bodies of a single type, as written by
		/// WriteObjectArray; a negative count makes the List constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static List<T>	ReadObjectArray<T>(int schemaid, int typeid, string typename, byte[] arr, ref int pos)
			where T : IBinaryMessage
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<T>();

			var m = new List<T>(l);
			for (int i = 0; i < l; i++)
				m.Add((T)ReadObject(schemaid, typeid, typename, arr, ref pos));
			return m;
		}

		public static void		WriteBoolean(bool p, Stream ms)
		{
			ms.WriteByte(p ? (byte)1 : (byte)0);
		}

		public static void		WriteInteger(int p, Stream ms)
		{
			WriteFlexInt(p, ms);
		}

		public static void		WriteULong(ulong p, Stream ms)
		{
			WriteFlexLong((long)p, ms);
		}

		public static void		WriteLong(long p, Stream ms)
		{
			WriteFlexLong(p, ms);
		}

		/// <summary>
		/// Writes the raw eight bytes from BitConverter with no length prefix; ReadDouble takes
		/// exactly eight.
		/// </summary>
		public static void		WriteDouble(double p, Stream ms)
		{
			var b = BitConverter.GetBytes(p);
			ms.Write(b, 0, b.Length);
		}

		public static void		WriteGuid(Guid guid, Stream ms)
		{
			var b = guid.ToByteArray();
			ms.Write(b, 0, 16);
		}

		/// <summary>
		/// Copies exactly 16 bytes with no length prefix, the counterpart of WriteGuid.
		/// </summary>
		public static Guid		ReadGuid(byte[] r, ref int pos)
		{
			var b = new byte[16];
			Array.Copy(r, pos, b, 0, 16);
			pos += 16;
			return new Guid(b);
		}

		/// <summary>
		/// Produces the same bytes as WriteString, including -1 for null, so ReadOptionalString and
		/// ReadString decode it the same way.
		/// </summary>
		public static void		WriteOptionalString(string p, Stream ms)
		{
			if (p == null)
				WriteInteger(-1, ms);
			else
				WriteString(p, ms);
		}

		/// <summary>
		/// Marks null with the -1 length rather than a presence byte, matching ReadOptionalSooid.
		/// </summary>
		public static void		WriteOptionalSooid(Sooid? nullable, Stream ms)
		{
			if (nullable.HasValue)
			{
				WriteSooid(nullable.Value, ms);
			}
			else
				WriteInteger(-1, ms);
		}

		/// <summary>
		/// Packs presence and value into one byte: 0 for false, 1 for true, 2 for null.
		/// </summary>
		public static void		WriteOptionalBoolean(bool? p, Stream ms)
		{
			if (p.HasValue)
				ms.WriteByte(p.GetValueOrDefault() ? (byte)1 : (byte)0);
			else
				ms.WriteByte(2);
		}

		/// <summary>
		/// A presence byte comes before the value; the optional int, double, long and Guid writers
		/// all use this layout, and their readers check that byte first.
		/// </summary>
		public static void		WriteOptionalInteger(int? nullable, Stream ms)
		{
			if (nullable.HasValue)
			{
				WriteBoolean(true, ms);
				WriteInteger(nullable.Value, ms);
			}
			else
				WriteBoolean(false, ms);
		}

		public static void		WriteOptionalDouble(double? nullable, Stream ms)
		{
			if (nullable.HasValue)
			{
				WriteBoolean(true, ms);
				WriteDouble(nullable.Value, ms);
			}
			else
				WriteBoolean(false, ms);
		}

		public static void		WriteOptionalLong(long? nullable, Stream ms)
		{
			if (nullable.HasValue)
			{
				WriteBoolean(true, ms);
				WriteLong(nullable.Value, ms);
			}
			else
				WriteBoolean(false, ms);
		}

		public static void		WriteOptionalGuid(Guid? guid, Stream ms)
		{
			if (guid.HasValue)
			{
				WriteBoolean(true, ms);
				WriteGuid(guid.Value, ms);
			}
			else
				WriteBoolean(false, ms);
		}

		public static Guid?		ReadOptionalGuid(byte[] r, ref int pos)
		{
			if (!ReadBoolean(r, ref pos))
				return null;
			else
				return ReadGuid(r, ref pos);
		}

		/// <summary>
		/// Any negative length means null, the counterpart of the -1 written by WriteOptionalSooid.
		/// </summary>
		public static Sooid?	ReadOptionalSooid(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l < 0) return null;
			var s = new Sooid(arr, pos, l);
			pos += l;
			return s;
		}

		public static long?		ReadOptionalLong(byte[] arr, ref int pos)
		{
			if (ReadBoolean(arr, ref pos))
				return ReadLong(arr, ref pos);
			else
				return null;
		}

		public static int?		ReadOptionalInteger(byte[] arr, ref int pos)
		{
			if (ReadBoolean(arr, ref pos))
				return ReadInteger(arr, ref pos);
			else
				return null;
		}

		public static bool?		ReadOptionalBoolean(byte[] arr, ref int pos)
		{
			// Every byte other than 0 or 1 yields null, not only the 2 that WriteOptionalBoolean
			// writes.
			switch (arr[pos++])
			{
			case 0:
				return false;
			case 1:
				return true;
			default:
				return null;
			}
		}

		public static string	ReadOptionalString(byte[] arr, ref int pos)
		{
			return ReadString(arr, ref pos);
		}

		public static double?	ReadOptionalDouble(byte[] arr, ref int pos)
		{
			if (ReadBoolean(arr, ref pos))
				return ReadDouble(arr, ref pos);
			else
				return null;
		}

		/// <summary>
		/// Null uses the same -1 length marker as WriteByteArray, so both readers decode it the
		/// same way.
		/// </summary>
		public static void		WriteOptionalByteArray(byte[] p, Stream ms)
		{
			WriteByteArray(p, ms);
		}

		public static void		WriteByteArray(byte[] p, Stream ms)
		{
			if (p == null)
			{
				WriteInteger(-1, ms);
				return;
			}
			WriteInteger(p.Length, ms);
			ms.Write(p, 0, p.Length);
		}

		/// <summary>
		/// Each element is written with its ids, so ReadMessageArray can rebuild elements of
		/// different types.
		/// </summary>
		public static void		WriteMessageArray<T>(IList<T> p, Stream ms)
			where T :IMessage
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteMessage(p[i], ms);
		}

		/// <summary>
		/// Elements are bare bodies, so the reader must supply one schema and type for all of them.
		/// </summary>
		public static void		WriteObjectArray<T>(IList<T> p, Stream ms)
			where T : IBinaryMessage
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteObject(p[i], ms);
		}

		/// <summary>
		/// Null elements are kept: each is written as length -1 and read back as null by
		/// ReadStringArray.
		/// </summary>
		public static void		WriteStringArray(IList<string> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteString(p[i], ms);
		}

		public static void		WriteByteArrayArray(IList<byte[]> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteByteArray(p[i], ms);
		}


		public static void		WriteDoubleArray(IList<double> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteDouble(p[i], ms);
		}

		public static void		WriteBooleanArray(IList<bool> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteBoolean(p[i], ms);
		}

		public static void		WriteIntegerArray(IList<int> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteInteger(p[i], ms);
		}

		public static void		WriteGuidArray(IList<Guid> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteGuid(p[i], ms);
		}

		public static void		WriteSooidArray(IList<Sooid> p, Stream ms)
		{
			var n = p.Count;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteSooid(p[i], ms);
		}

		/// <summary>
		/// Takes a plain array, but the wire form is the same count-prefixed layout that
		/// ReadLongArray expects.
		/// </summary>
		public static void		WriteLongArray(long[] p, Stream ms)
		{
			var n = p.Length;
			WriteInteger(n, ms);
			for (int i = 0; i < n; i++)
				WriteLong(p[i], ms);
		}

		/// <summary>
		/// Arrays read back as List&lt;T&gt; whatever collection was written; a count of zero
		/// returns a fresh empty list.
		/// </summary>
		public static List<bool> ReadBooleanArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<bool>();

			var m = new List<bool>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadBoolean(arr, ref pos));
			return m;
		}

		public static List<T>	ReadMessageArray<T>(byte[] arr, ref int pos)
			where T : IBinaryMessage
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<T>();

			var m = new List<T>(l);
			for (int i = 0; i < l; i++)
				m.Add((T)ReadMessage(arr, ref pos));
			return m;
		}

		public static List<Sooid> ReadSooidArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<Sooid>();

			var m = new List<Sooid>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadSooid(arr, ref pos));
			return m;
		}

		public static List<Guid> ReadGuidArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<Guid>();

			var m = new List<Guid>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadGuid(arr, ref pos));
			return m;
		}

		public static List<string> ReadStringArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<string>();

			var m = new List<string>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadString(arr, ref pos));
			return m;
		}

		/// <summary>
		/// Values are stored as flex ints. T must be int or an enum whose underlying type is int,
		/// because unboxing the boxed int into any other type throws InvalidCastException.
		/// </summary>
		public static List<T>	ReadEnumArray<T>(byte[] arr, ref int pos)
			where T: struct
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<T>();

			var m = new List<T>(l);
			for (int i = 0; i < l; i++)
				m.Add((T)(object)ReadInteger(arr, ref pos));
			return m;
		}

		public static List<int> ReadIntegerArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<int>();

			var m = new List<int>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadInteger(arr, ref pos));
			return m;
		}

		public static List<long> ReadLongArray(byte[] arr, ref int pos)
		{
			var l = ReadInteger(arr, ref pos);
			if (l == 0)
				return new List<long>();

			var m = new List<long>(l);
			for (int i = 0; i < l; i++)
				m.Add(ReadLong(arr, ref pos));
			return m;
		}

		public static byte[]	ReadOptionalByteArray(byte[] r, ref int pos)
		{
			return ReadByteArray(r, ref pos);
		}

		/// <summary>
		/// Any negative length returns null and zero returns an empty array; otherwise the bytes
		/// are copied out, so the result does not share r.
		/// </summary>
		public static byte[]	ReadByteArray(byte[] r, ref int pos)
		{
			var l = ReadInteger(r, ref pos);
			if (l < 0) return null;
			var s = new byte[l];
			Array.Copy(r, pos, s, 0, l);
			pos += l;
			return s;
		}

		public static byte		ReadByte(byte[] arr, ref int pos)
		{
			return arr[pos++];
		}

		public static void		WriteByte(byte b, Stream s)
		{
			s.WriteByte(b);
		}

		#endregion
	}
}
