/*
 * Serializes and deserializes primitive values, strings, GUIDs, dates, byte blocks and arrays in a
 * compact binary layout, with most reads offered both over a byte array with a position passed by
 * reference and over a Stream. Array readers advance pos by exactly the bytes they consume, so
 * callers must read fields in the same order the matching writers produced them. Variable-length
 * items carry a 4-byte length prefix, and lists carry a 4-byte element count before their items.
 * Nulls are encoded by sentinels that differ by method family: a length of -1, a presence byte, a
 * third boolean byte value, NaN or -1. Readers and writers must therefore be paired by family. A
 * private CheckCount compares counts against the remaining input before arrays are allocated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Base;

namespace Eldelin
{
    /// <summary>
    /// All members are static and keep no mutable state; the only fields are the two cached
    /// encodings.
    /// </summary>
    public static class BinaryHelper
    {
        /// <summary>
        /// Consumes the 4-byte length prefix and then that many bytes, leaving pos at the next
        /// field; a prefix of 5 read at pos 0 moves pos to 9.
        /// </summary>
        public static void SkipSooid(Byte[] arr, ref int pos)
        {
            int l = ReadInteger(arr, ref pos);
            pos += l;
        }

        /// <summary>
        /// Reads a length prefix, checks that at least that many bytes remain after it, builds the
        /// value from that slice and moves pos past it. With 20 bytes in arr, pos 0 and a prefix of
        /// 12, the check compares 12 against the 16 bytes left after the prefix and passes, and pos
        /// ends at 16.
        /// </summary>
        public static Sooid ReadSooid(byte[] arr, ref int pos)
        {
            int l = ReadInteger(arr, ref pos);
            CheckCount(l, 1, arr, pos);
            var sooid = new Sooid(arr, pos, l);
            pos += l;
            return sooid;
        }

        /// <summary>
        /// The length check applies only to seekable streams; FillBuffer then throws
        /// EndOfStreamException if the stream ends before l bytes arrive.
        /// </summary>
        public static Sooid ReadSooid(Stream s)
        {
            int l = ReadInteger(s);
            CheckCount(l, 1, s);
            byte[] arr = new byte[l];
            FillBuffer(s, arr, l);
            return new Sooid(arr);
        }

        /// <summary>
        /// A prefix of zero, which is an empty string, or a negative prefix, which
        /// WriteOptionalString writes for null, consumes only the four prefix bytes.
        /// </summary>
        public static void SkipString(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n > 0)
                pos += n;
        }

        /// <summary>
        /// Moves with Seek, so the stream must support seeking; Stream.Seek throws
        /// NotSupportedException otherwise.
        /// </summary>
        public static void SkipString(Stream s)
        {
            int len = ReadInteger(s);
            if (len > 0)
                s.Seek(len, SeekOrigin.Current);
        }

        /// <summary>
        /// Cached encoding instances shared by every string reader and writer: UTF-8 for the
        /// general string methods and ASCII for the ASCII-only pair.
        /// </summary>
        static readonly Encoding __utf8 = Encoding.UTF8;
        static readonly Encoding __ascii = Encoding.ASCII;

        /// <summary>
        /// Throws when count items of at least itemSize bytes each cannot fit in the bytes after
        /// pos. Dividing the remaining length instead of multiplying count keeps the test free of
        /// int overflow: with 10 bytes left, itemSize 4 and count 3, 3 &gt; 10 / 4 = 2, so it
        /// throws. Zero and negative counts pass unchecked.
        /// </summary>
        private static void CheckCount(int count, int itemSize, byte[] arr, int pos)
        {
            if (count > 0 && count > (arr.Length - pos) / itemSize)
                throw new EndOfStreamException();
        }

        /// <summary>
        /// Does the same test for streams in long arithmetic, so count times itemSize cannot
        /// overflow. A stream that cannot seek has no known length, so it is not checked here.
        /// </summary>
        private static void CheckCount(int count, int itemSize, Stream s)
        {
            if (count > 0 && s.CanSeek && (long)count * itemSize > s.Length - s.Position)
                throw new EndOfStreamException();
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than requested. A return of 0 means the
        /// stream ended, and that is turned into EndOfStreamException rather than leaving the
        /// buffer partly filled.
        /// </summary>
        private static void FillBuffer(Stream s, byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int r = s.Read(buf, off, count - off);
                if (r <= 0)
                    throw new EndOfStreamException();
                off += r;
            }
        }

        /// <summary>
        /// Uses the same length-prefixed layout as ReadString but decodes as ASCII, where bytes
        /// above 0x7F come back as '?'. A negative prefix yields null and zero yields an empty
        /// string, and each of those consumes only the prefix.
        /// </summary>
        public static string ReadASCIIString(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n < 0)
                return null;
            if (n == 0)
                return "";

            string s = __ascii.GetString(arr, pos, n);
            pos += n;
            return s;
        }

        /// <summary>
        /// n counts UTF-8 bytes, not characters: a one-letter string holding é has n = 2, so pos
        /// moves by 6 in total, prefix included.
        /// </summary>
        public static string ReadString(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n < 0)
                return null;
            if (n == 0)
                return "";

            string s = __utf8.GetString(arr, pos, n);
            pos += n;
            return s;
        }

        /// <summary>
        /// Runs CheckCount before allocating len bytes and then fills them with FillBuffer, so a
        /// truncated stream fails with EndOfStreamException instead of returning a short string.
        /// </summary>
        public static string ReadString(Stream s)
        {
            int len = ReadInteger(s);
            if (len < 0)
                return null;
            if (len == 0)
                return "";

            CheckCount(len, 1, s);
            byte[] arr = new byte[len];
            FillBuffer(s, arr, len);
            return __utf8.GetString(arr);
        }

        /// <summary>
        /// Optional strings share the plain string layout with -1 as the null length, so the
        /// optional skip and read methods simply delegate to the plain forms.
        /// </summary>
        public static void SkipOptionalString(byte[] arr, ref int pos)
        {
            SkipString(arr, ref pos);
        }

        public static void SkipOptionalString(Stream s)
        {
            SkipString(s);
        }

        public static string ReadOptionalString(byte[] arr, ref int pos)
        {
            return ReadString(arr, ref pos);
        }

        public static string ReadOptionalString(Stream s)
        {
            return ReadString(s);
        }

        /// <summary>
        /// Booleans take exactly one byte, both as written by WriteBoolean and by
        /// WriteOptionalBoolean.
        /// </summary>
        public static void SkipBoolean(byte[] arr, ref int pos)
        {
            pos += 1;
        }

        public static void SkipBoolean(Stream s)
        {
            s.Seek(1, SeekOrigin.Current);
        }

        /// <summary>
        /// Any nonzero byte reads as true, so this accepts more than the 0 and 1 that WriteBoolean
        /// produces.
        /// </summary>
        public static bool ReadBoolean(byte[] arr, ref int pos)
        {
            return arr[pos++] != 0;
        }

        /// <summary>
        /// Stream.ReadByte returns -1 at the end of the stream; that is nonzero and therefore reads
        /// as true.
        /// </summary>
        public static bool ReadBoolean(Stream s)
        {
            return s.ReadByte() != 0;
        }

        /// <summary>
        /// Three-state byte: 0 is false, 1 is true and anything else is null. This matches
        /// WriteOptionalBoolean, which writes 2 for null.
        /// </summary>
        public static bool? ReadOptionalBoolean(Byte[] arr, ref int pos)
        {
            Byte b = arr[pos++];
            switch (b)
            {
                case 0:  return false;
                case 1:  return true;
                default: return null;
            }
        }

        /// <summary>
        /// The -1 that ReadByte returns at the end of the stream casts to 0xFF and so reads as
        /// null.
        /// </summary>
        public static bool? ReadOptionalBoolean(Stream s)
        {
            switch ((Byte)s.ReadByte())
            {
                case 0: return false;
                case 1: return true;
                default: return null;
            }
        }

        public static void SkipOptionalBoolean(Byte[] arr, ref int pos)
        {
            pos += 1;
        }

        /// <summary>
        /// Assembles four bytes little-endian: bytes 0x01 0x02 0x00 0x80 give 0x80000201. The int
        /// result is cast to uint so the top bit counts as value rather than sign, here 2147484161.
        /// </summary>
        public static uint ReadUInteger(Byte[] arr, ref int pos)
        {
            int i = (Int32)(arr[pos] | (arr[pos + 1] << 8) | (arr[pos + 2] << 16) | (arr[pos + 3]) << 24);
            pos += 4;
            return (uint)i;
        }

        /// <summary>
        /// BitConverter follows the machine's byte order. This and the other stream readers, and
        /// all the writers, therefore match the explicit little-endian array readers on
        /// little-endian machines.
        /// </summary>
        public static uint ReadUInteger(Stream s)
        {
            var a = new byte[4];
            s.Read(a, 0, 4);
            return BitConverter.ToUInt32(a, 0);
        }

        /// <summary>
        /// Uses the same little-endian assembly as ReadUInteger but stays signed, so four 0xFF
        /// bytes give -1. This is the length and count prefix used by the string, list and
        /// byte-block readers.
        /// </summary>
        public static int ReadInteger(Byte[] arr, ref int pos)
        {
            int i = (Int32)(arr[pos] | (arr[pos + 1] << 8) | (arr[pos + 2] << 16) | (arr[pos + 3]) << 24);
            pos += 4;
            return i;
        }

        public static int ReadInteger(Stream s)
        {
            var a = new byte[4];
            s.Read(a, 0, 4);
            return BitConverter.ToInt32(a, 0);
        }

        /// <summary>
        /// Reads two bytes, low byte first: 0x34 0x12 gives 0x1234.
        /// </summary>
        public static ushort ReadUShort(Byte[] arr, ref int pos)
        {
            ushort i = (UInt16)(arr[pos] | (UInt16)(arr[pos + 1] << 8));
            pos += 2;
            return i;
        }

        public static ushort ReadUShort(Stream s)
        {
            var a = new byte[2];
            s.Read(a, 0, 2);
            return BitConverter.ToUInt16(a, 0);
        }

        /// <summary>
        /// The low four bytes are widened to uint and the high four to ulong before shifting. A
        /// shift on int or uint uses only the low five bits of its count, so a shift by 32 or more
        /// would wrap instead of reaching the upper half.
        /// </summary>
        public static ulong ReadULong(Byte[] arr, ref int pos)
        {
            ulong val = (ulong)((uint)arr[pos] | (((uint)arr[pos + 1]) << 8) | (((uint)arr[pos + 2]) << 16) | (((uint)arr[pos + 3]) << 24) | (((ulong)arr[pos + 4]) << 32) | (((ulong)arr[pos + 5]) << 40) | (((ulong)arr[pos + 6]) << 48) | (((ulong)arr[pos + 7]) << 56));
            pos += 8;
            return val;
        }

        public static ulong ReadULong(Stream s)
        {
            var arr = new byte[8];
            s.Read(arr, 0, 8);
            return BitConverter.ToUInt64(arr, 0);
        }

        /// <summary>
        /// Fixed-size skips only move pos by the field width and do not look at the array.
        /// </summary>
        public static void SkipLong(Byte[] arr, ref int pos)
        {
            pos += 8;
        }

        /// <summary>
        /// Builds the same unsigned 64-bit pattern as ReadULong and reinterprets it as signed, so
        /// eight 0xFF bytes give -1.
        /// </summary>
        public static long ReadLong(Byte[] arr, ref int pos)
        {
            long val = (long)((uint)arr[pos] | (((uint)arr[pos + 1]) << 8) | (((uint)arr[pos + 2]) << 16) | (((uint)arr[pos + 3]) << 24) | (((ulong)arr[pos + 4]) << 32) | (((ulong)arr[pos + 5]) << 40) | (((ulong)arr[pos + 6]) << 48) | (((ulong)arr[pos + 7]) << 56));
            pos += 8;
            return val;
        }

        public static long ReadLong(Stream s)
        {
            var arr = new byte[8];
            s.Read(arr, 0, 8);
            return BitConverter.ToInt64(arr, 0);
        }

        public static void SkipInteger(Byte[] arr, ref int pos)
        {
            pos += 4;
        }

        public static void SkipInteger(Stream s)
        {
            s.Seek(4, SeekOrigin.Current);
        }

        public static void SkipDouble(Byte[] arr, ref int pos)
        {
            pos += 8;
        }

        public static void SkipDouble(Stream s)
        {
            s.Seek(8, SeekOrigin.Current);
        }

        /// <summary>
        /// BitConverter reads the eight bytes at pos in machine byte order and throws if fewer than
        /// eight remain.
        /// </summary>
        public static double ReadDouble(Byte[] arr, ref int pos)
        {
            double val = BitConverter.ToDouble(arr, pos);
            pos += 8;
            return val;
        }

        public static double ReadDouble(Stream s)
        {
            byte[] arr = new byte[8];
            s.Read(arr, 0, 8);
            return BitConverter.ToDouble(arr, 0);
        }

        /// <summary>
        /// NaN is the null sentinel written by WriteOptionalValidDouble, so any NaN in the data
        /// reads as null. The field is always eight bytes, null or not.
        /// </summary>
        public static double? ReadOptionalValidDouble(Byte[] arr, ref int pos)
        {
            double val = ReadDouble(arr, ref pos);
            return double.IsNaN(val) ? null : (double?)val;
        }

        public static double? ReadOptionalValidDouble(Stream s)
        {
            double val = ReadDouble(s);
            return double.IsNaN(val) ? null : (double?)val;
        }

        /// <summary>
        /// Presence-byte form: one boolean byte, then the eight-byte value only when that byte is
        /// nonzero. A null costs one byte and a value costs nine.
        /// </summary>
        public static double? ReadOptionalDouble(Byte[] arr, ref int pos)
        {
            return ReadBoolean(arr, ref pos) ? ReadDouble(arr, ref pos) : (double?)null;
        }

        public static double? ReadOptionalDouble(Stream s)
        {
            return ReadBoolean(s) ? ReadDouble(s) : (double?)null;
        }

        public static float ReadFloat(Byte[] arr, ref int pos)
        {
            float val = BitConverter.ToSingle(arr, pos);
            pos += 4;
            return val;
        }

        public static float ReadFloat(Stream s)
        {
            byte[] arr = new byte[4];
            s.Read(arr, 0, 4);
            return BitConverter.ToSingle(arr, 0);
        }

        /// <summary>
        /// Four-byte version of the NaN-sentinel scheme, paired with WriteOptionalValidFloat.
        /// </summary>
        public static float? ReadOptionalValidFloat(Byte[] arr, ref int pos)
        {
            float val = ReadFloat(arr, ref pos);
            return float.IsNaN(val) ? null : (float?) val;
        }

        public static float? ReadOptionalValidFloat(Stream s)
        {
            float val = ReadFloat(s);
            return float.IsNaN(val) ? null : (float?)val;
        }

        public static float? ReadOptionalFloat(Byte[] arr, ref int pos)
        {
            return ReadBoolean(arr, ref pos) ? ReadFloat(arr, ref pos) : (float?)null;
        }

        public static float? ReadOptionalFloat(Stream s)
        {
            return ReadBoolean(s) ? ReadFloat(s) : (float?)null;
        }

        /// <summary>
        /// Any negative value reads as null, matching the -1 written by WriteOptionalPositiveLong;
        /// zero is kept as a real value.
        /// </summary>
        public static long? ReadOptionalPositiveLong(Byte[] arr, ref int pos)
        {
            long val = ReadLong(arr, ref pos);
            return val < 0 ? null : (long?)val;
        }

        public static long? ReadOptionalPositiveLong(Stream s)
        {
            long val = ReadLong(s);
            return val < 0 ? null : (long?)val;
        }

        /// <summary>
        /// Uses the same negative-means-null rule for four-byte integers, paired with
        /// WriteOptionalPositiveInteger.
        /// </summary>
        public static int? ReadOptionalPositiveInteger(Byte[] arr, ref int pos)
        {
            int val = ReadInteger(arr, ref pos);
            return val < 0 ? null : (int?)val;
        }

        public static int? ReadOptionalPositiveInteger(Stream s)
        {
            int val = ReadInteger(s);
            return val < 0 ? null : (int?)val;
        }

        /// <summary>
        /// Reads the presence byte and skips the four value bytes only when it is nonzero, keeping
        /// pos in step with what ReadOptionalInteger would consume.
        /// </summary>
        public static void SkipOptionalInteger(Byte[] arr, ref int pos)
        {
            if (ReadBoolean(arr, ref pos))
                pos += 4;
        }

        public static void SkipOptionalInteger(Stream s)
        {
            if (ReadBoolean(s))
                s.Seek(4, SeekOrigin.Current);
        }

        public static int? ReadOptionalInteger(Byte[] arr, ref int pos)
        {
            return ReadBoolean(arr, ref pos) ? ReadInteger(arr, ref pos) : (int?)null;
        }

        public static uint? ReadOptionalUInteger(Byte[] arr, ref int pos)
        {
            return ReadBoolean(arr, ref pos) ? ReadUInteger(arr, ref pos) : (uint?)null;
        }

        public static int? ReadOptionalInteger(Stream s)
        {
            return ReadBoolean(s) ? ReadInteger(s) : (int?)null;
        }

        /// <summary>
        /// Uses the length prefix as the null marker: a negative prefix returns null after
        /// consuming only the four prefix bytes, which is what WriteOptionalSooid writes for null.
        /// </summary>
        public static Sooid? ReadOptionalSooid(byte[] arr, ref int pos)
        {
            int l = ReadInteger(arr, ref pos);
            if (l < 0)
                return null;
            CheckCount(l, 1, arr, pos);
            var retn = new Sooid(arr, pos, l);
            pos += l;
            return retn;
        }

        public static Sooid? ReadOptionalSooid(Stream s)
        {
            int l = ReadInteger(s);
            if (l < 0)
                return null;
            CheckCount(l, 1, s);
            var data = new byte[l];
            FillBuffer(s, data, l);
            return new Sooid(data);
        }

        /// <summary>
        /// Reads the element count, then skips each length-prefixed element in turn. A zero or
        /// negative count skips nothing beyond the count itself.
        /// </summary>
        public static void SkipSooidList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            for (int i = 0; i < n; i++)
                SkipSooid(arr, ref pos);
        }

        /// <summary>
        /// CheckCount uses 4 as the item size because every element carries at least its 4-byte
        /// length prefix, so impossible counts are rejected before the array is allocated. With 11
        /// bytes after the count, n = 2 passes (2 &lt;= 11 / 4) and each element's own check then
        /// runs.
        /// </summary>
        public static Sooid[] ReadSooidList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<Sooid>.Instance;
            CheckCount(n, 4, arr, pos);
            var r = new Sooid[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadSooid(arr, ref pos);
            return r;
        }

        /// <summary>
        /// Applies the same item-size-4 bound as the array form, which takes effect only on
        /// seekable streams.
        /// </summary>
        public static Sooid[] ReadSooidList(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<Sooid>.Instance;
            CheckCount(n, 4, s);
            var r = new Sooid[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadSooid(s);
            return r;
        }

        public static void SkipStringList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            for (int i = 0; i < n; i++)
                SkipString(arr, ref pos);
        }

        public static void SkipStringList(Stream s)
        {
            int n = ReadInteger(s);
            for (int i = 0; i < n; i++)
                SkipString(s);
        }

        /// <summary>
        /// Elements are read with ReadString, so an element with a -1 prefix becomes a null entry
        /// in the returned array.
        /// </summary>
        public static string[] ReadStringList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<string>.Instance;
            CheckCount(n, 4, arr, pos);
            var r = new string[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadString(arr, ref pos);
            return r;
        }

        public static string[] ReadStringList(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<string>.Instance;
            CheckCount(n, 4, s);
            var r = new string[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadString(s);
            return r;
        }
        /// <summary>
        /// Item size 8 matches each double's fixed width, so here the check is exact rather than a
        /// lower bound.
        /// </summary>
        public static double[] ReadDoubleList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<double>.Instance;
            CheckCount(n, 8, arr, pos);
            var r = new double[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadDouble(arr, ref pos);
            return r;
        }

        public static double[] ReadDoubleList(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<double>.Instance;
            CheckCount(n, 8, s);
            var r = new double[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadDouble(s);
            return r;
        }

        public static int[] ReadIntegerList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<int>.Instance;
            CheckCount(n, 4, arr, pos);
            var r = new int[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadInteger(arr, ref pos);
            return r;
        }

        public static int[] ReadIntegerList(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<int>.Instance;
            CheckCount(n, 4, s);
            var r = new int[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadInteger(s);
            return r;
        }

        /// <summary>
        /// Each entry is the eight-byte ToBinary form decoded by ReadDateTime, hence item size 8.
        /// </summary>
        public static DateTime[] ReadDateTimeList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<DateTime>.Instance;
            CheckCount(n, 8, arr, pos);
            var r = new DateTime[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadDateTime(arr, ref pos);
            return r;
        }

        /// <summary>
        /// Both names produce and read one layout: the count, then eight bytes per element.
        /// </summary>
        public static long[] ReadLongList(byte[] arr, ref int pos)
        {
            return ReadLongArray(arr, ref pos);
        }

        public static long[] ReadLongArray(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<long>.Instance;
            CheckCount(n, 8, arr, pos);
            var r = new long[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadLong(arr, ref pos);
            return r;
        }

        public static long[] ReadLongArray(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<long>.Instance;
            CheckCount(n, 8, s);
            var r = new long[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadLong(s);
            return r;
        }

        public static long? ReadOptionalLong(Byte[] arr, ref int pos)
        {
            return ReadBoolean(arr, ref pos) ? ReadLong(arr, ref pos) : (Int64?)null;
        }

        public static long? ReadOptionalLong(Stream s)
        {
            return ReadBoolean(s) ? ReadLong(s) : (Int64?)null;
        }

        public static void SkipOptionalLong(Byte[] arr, ref int pos)
        {
            if (ReadBoolean(arr, ref pos))
                pos += 8;
        }

        /// <summary>
        /// Characters outside ASCII are encoded as '?', so they do not survive a round trip. The
        /// prefix is the byte count, which for ASCII equals the character count.
        /// </summary>
        public static void WriteASCIIString(string p, Stream ms)
        {
            byte[] data = __ascii.GetBytes(p);
            WriteInteger(data.Length, ms);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Writes the length of ToArray's result and then those bytes, the layout that ReadSooid
        /// and SkipSooid expect.
        /// </summary>
        public static void WriteSooid(Sooid sooid, Stream ms)
        {
            var data = sooid.ToArray();
            WriteInteger(data.Length, ms);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// The prefix is the UTF-8 byte count, not string.Length. Encoding.GetBytes throws
        /// ArgumentNullException for a null p, so nullable strings go through WriteOptionalString.
        /// </summary>
        public static void WriteString(string p, Stream ms)
        {
            byte[] data = __utf8.GetBytes(p);
            WriteInteger(data.Length, ms);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Null becomes a bare -1 prefix with no payload, which ReadString turns back into null.
        /// </summary>
        public static void WriteOptionalString(string p, Stream ms)
        {
            if (p == null)
                WriteInteger(-1, ms);
            else
                WriteString(p, ms);
        }

        public static void WriteOptionalSooid(Sooid? nullable, Stream ms)
        {
            if (nullable == null)
                WriteInteger(-1, ms);
            else
                WriteSooid(nullable.Value, ms);
        }

        /// <summary>
        /// Null is written as the byte 2; ReadOptionalBoolean treats every byte other than 0 and 1
        /// as null.
        /// </summary>
        public static void WriteOptionalBoolean(bool? p, Stream ms)
        {
            if (p == null)
                ms.WriteByte(2);
            else
                ms.WriteByte(p == false ? (Byte)0 : (Byte)1);
        }

        /// <summary>
        /// Writes one byte per element after the count, which is why ReadBooleanList checks with
        /// item size 1.
        /// </summary>
        public static void WriteBooleanList(bool[] p, Stream ms)
        {
            var l = p.Length;
            WriteInteger(l, ms);
            for (int i = 0; i < l; i++)
                WriteBoolean(p[i], ms);
        }

        public static bool[] ReadBooleanList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<bool>.Instance;
            CheckCount(n, 1, arr, pos);
            var r = new bool[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadBoolean(arr, ref pos);
            return r;
        }

        public static void WriteBoolean(bool p, Stream ms)
        {
            ms.WriteByte(p == false ? (Byte)0 : (Byte)1);
        }

        /// <summary>
        /// The IList and array overloads write identical bytes: the count, then each element in
        /// WriteSooid's layout.
        /// </summary>
        public static void WriteSooidList(IList<Sooid> list, Stream ms)
        {
            int n = list.Count;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteSooid(list[i], ms);
        }

        public static void WriteSooidList(Sooid[] list, Stream ms)
        {
            int n = list.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteSooid(list[i], ms);
        }

        /// <summary>
        /// Presence-byte layout: a false byte alone for null, or a true byte followed by eight
        /// bytes. It is read back by ReadOptionalLong and, through it, by ReadOptionalDateTime.
        /// </summary>
        public static void WriteOptionalLong(long? nullable, Stream ms)
        {
            if (nullable == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                WriteLong(nullable.Value, ms);
            }
        }

        /// <summary>
        /// Stores null as -1 in the plain eight-byte field, so a negative non-null value reads back
        /// as null.
        /// </summary>
        public static void WriteOptionalPositiveLong(long? nullable, Stream ms)
        {
            WriteLong(nullable ?? -1, ms);
        }

        public static void WriteOptionalPositiveInteger(int? nullable, Stream ms)
        {
            WriteInteger(nullable ?? -1, ms);
        }

        public static void WriteOptionalInteger(int? nullable, Stream ms)
        {
            if (nullable == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                WriteInteger(nullable.Value, ms);
            }
        }

        public static void WriteOptionalUInteger(uint? nullable, Stream ms)
        {
            if (nullable == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                WriteUInteger(nullable.Value, ms);
            }
        }

        /// <summary>
        /// Each element goes through WriteString, so a null element makes GetBytes throw. Because
        /// the count is written first, a throw leaves a partial record in the stream.
        /// </summary>
        public static void WriteStringList(IList<string> list, Stream ms)
        {
            int n = list.Count;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteString(list[i], ms);
        }

        public static void WriteStringList(string[] list, Stream ms)
        {
            int n = list.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteString(list[i], ms);
        }

        public static void WriteDoubleList(double[] list, Stream ms)
        {
            int n = list.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteDouble(list[i], ms);
        }

        public static void WriteDateTimeList(DateTime[] list, Stream ms)
        {
            int n = list.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteDateTime(list[i], ms);
        }

        public static void WriteIntegerList(int[] list, Stream ms)
        {
            int n = list.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteInteger(list[i], ms);
        }

        public static void WriteLongList(long[] list, Stream ms)
        {
            WriteLongArray(list, ms);
        }

        public static void WriteLongArray(long[] p, Stream ms)
        {
            int n = p.Length;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteLong(p[i], ms);
        }

        /// <summary>
        /// BitConverter.GetBytes yields four bytes in machine order, the layout the array-based
        /// ReadInteger decodes on little-endian machines.
        /// </summary>
        public static void WriteInteger(int p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        public static void WriteUInteger(uint p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        public static void WriteUShort(ushort p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        public static void WriteULong(ulong p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        public static void WriteLong(long p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Null is a -1 length with no payload and an empty array is a 0 length, so the two stay
        /// distinct when read back by ReadOptionalByteArray or ReadByteArray.
        /// </summary>
        public static void WriteOptionalByteArray(Byte[] p, Stream ms)
        {
            if (p == null)
            {
                WriteInteger(-1, ms);
                return;
            }
            var n = p.Length;
            WriteInteger(n, ms);
            ms.Write(p, 0, n);
        }

        /// <summary>
        /// Writes only the first Length bytes of Data and then calls Release, so the caller must
        /// not use p afterwards. If the write throws, Release is not reached.
        /// </summary>
        public static void WriteByteBufferAndRelease(ByteBuffer p, Stream ms)
        {
            if (p == null)
            {
                WriteInteger(-1, ms);
                return;
            }
            WriteInteger(p.Length, ms);
            ms.Write(p.Data, 0, p.Length);
            p.Release();
        }

        /// <summary>
        /// Produces the same output as WriteByteBufferAndRelease but leaves p in the caller's
        /// hands.
        /// </summary>
        public static void WriteByteBuffer(ByteBuffer p, Stream ms)
        {
            if (p == null)
            {
                WriteInteger(-1, ms);
                return;
            }
            WriteInteger(p.Length, ms);
            ms.Write(p.Data, 0, p.Length);
        }

        public static void WriteByteArray(Byte[] p, Stream ms)
        {
            if (p == null)
            {
                WriteInteger(-1, ms);
                return;
            }
            int n = p.Length;
            WriteInteger(n, ms);
            ms.Write(p, 0, n);
        }

        /// <summary>
        /// Null becomes NaN in a fixed four-byte field, which ReadOptionalValidFloat reads back as
        /// null.
        /// </summary>
        public static void WriteOptionalValidFloat(float? nullable, Stream ms)
        {
            WriteFloat(nullable ?? float.NaN, ms);
        }

        public static void WriteOptionalFloat(float? nullable, Stream ms)
        {
            if (nullable == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                WriteFloat(nullable.Value, ms);
            }
        }

        public static void WriteFloat(float p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Null becomes NaN in a fixed eight-byte field, which ReadOptionalValidDouble reads back
        /// as null.
        /// </summary>
        public static void WriteOptionalValidDouble(double? nullable, Stream ms)
        {
            WriteDouble(nullable ?? double.NaN, ms);
        }

        public static void WriteOptionalDouble(double? nullable, Stream ms)
        {
            if (nullable == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                WriteDouble(nullable.Value, ms);
            }
        }

        public static void WriteDouble(double p, Stream ms)
        {
            var data = BitConverter.GetBytes(p);
            ms.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Copies the n bytes into a new array after CheckCount confirms they lie within r. A
        /// negative length returns null having consumed just the prefix, and zero gives an empty
        /// array.
        /// </summary>
        public static Byte[] ReadOptionalByteArray(Byte[] r, ref int pos)
        {
            int n = ReadInteger(r, ref pos);
            if (n < 0)
                return null;
            CheckCount(n, 1, r, pos);
            var retn = new Byte[n];
            Array.Copy(r, pos, retn, 0, n);
            pos += n;
            return retn;
        }

        /// <summary>
        /// Gets the destination from ByteBuffer.Get(n) and copies the n payload bytes into its Data
        /// starting at index 0, then advances pos past them.
        /// </summary>
        public static ByteBuffer ReadByteBuffer(byte[] r, ref int pos)
        {
            var n = ReadInteger(r, ref pos);
            if (n < 0)
                return null;
            CheckCount(n, 1, r, pos);
            var retn = ByteBuffer.Get(n);
            Array.Copy(r, pos, retn.Data, 0, n);
            pos += n;
            return retn;
        }

        public static Byte[] ReadByteArray(Byte[] r, ref int pos)
        {
            var n = ReadInteger(r, ref pos);
            if (n < 0)
                return null;
            CheckCount(n, 1, r, pos);
            var retn = new Byte[n];
            Array.Copy(r, pos, retn, 0, n);
            pos += n;
            return retn;
        }

        /// <summary>
        /// Fills the buffer's Data through FillBuffer, so a short stream throws
        /// EndOfStreamException.
        /// </summary>
        public static ByteBuffer ReadByteBuffer(Stream s)
        {
            var n = ReadInteger(s);
            if (n < 0)
                return null;
            CheckCount(n, 1, s);
            var retn = ByteBuffer.Get(n);
            FillBuffer(s, retn.Data, n);
            return retn;
        }

        public static Byte[] ReadByteArray(Stream s)
        {
            var n = ReadInteger(s);
            if (n < 0)
                return null;
            CheckCount(n, 1, s);
            var retn = new Byte[n];
            FillBuffer(s, retn, n);
            return retn;
        }

        /// <summary>
        /// Byte buffers and byte arrays are written with the same layout, so skipping one delegates
        /// to the other.
        /// </summary>
        public static void SkipByteBuffer(byte[] r, ref int pos)
        {
            SkipByteArray(r, ref pos);
        }

        /// <summary>
        /// A negative length means null and consumes only the prefix; otherwise pos moves past the
        /// n payload bytes as well.
        /// </summary>
        public static void SkipByteArray(byte[] r, ref int pos)
        {
            var n = ReadInteger(r, ref pos);
            if (n < 0)
                return;
            pos += n;
        }

        /// <summary>
        /// Writes a presence byte and then the sixteen bytes from Guid.ToByteArray, the layout that
        /// ReadGuid rebuilds with new Guid(byte[]).
        /// </summary>
        public static void WriteOptionalGuid(Guid? guid, Stream ms)
        {
            if (guid == null)
            {
                WriteBoolean(false, ms);
            }
            else
            {
                WriteBoolean(true, ms);
                ms.Write((guid.Value).ToByteArray(), 0, 16);
            }
        }

        public static Guid? ReadOptionalGuid(byte[] r, ref int pos)
        {
            if (!ReadBoolean(r, ref pos))
                return null;
            return ReadGuid(r, ref pos);
        }

        public static Guid? ReadOptionalGuid(Stream s)
        {
            if (!ReadBoolean(s))
                return null;
            return ReadGuid(s);
        }

        public static void WriteGuid(Guid guid, Stream ms)
        {
            ms.Write((guid).ToByteArray(), 0, 16);
        }

        /// <summary>
        /// Copies exactly sixteen bytes; Array.Copy throws if fewer than sixteen remain after pos.
        /// </summary>
        public static Guid ReadGuid(byte[] r, ref int pos)
        {
            var buf = new byte[16];
            Array.Copy(r, pos, buf, 0, 16);
            pos += 16;
            return new Guid(buf);
        }

        /// <summary>
        /// Uses FillBuffer, so a short stream throws EndOfStreamException instead of producing a
        /// partial GUID.
        /// </summary>
        public static Guid ReadGuid(Stream s)
        {
            var buf = new byte[16];
            FillBuffer(s, buf, 16);
            return new Guid(buf);
        }

        public static void WriteGuidList(IList<Guid> list, Stream ms)
        {
            int n = list.Count;
            WriteInteger(n, ms);
            for (int i = 0; i < n; i++)
                WriteGuid(list[i], ms);
        }

        /// <summary>
        /// Item size 16 is exact for GUIDs, so this check proves that the whole list fits before
        /// any element is read.
        /// </summary>
        public static Guid[] ReadGuidList(byte[] arr, ref int pos)
        {
            int n = ReadInteger(arr, ref pos);
            if (n == 0)
                return EmptyArray<Guid>.Instance;
            CheckCount(n, 16, arr, pos);
            var r = new Guid[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadGuid(arr, ref pos);
            return r;
        }

        public static Guid[] ReadGuidList(Stream s)
        {
            int n = ReadInteger(s);
            if (n == 0)
                return EmptyArray<Guid>.Instance;
            CheckCount(n, 16, s);
            var r = new Guid[n];
            for (int i = 0; i < n; i++)
                r[i] = ReadGuid(s);
            return r;
        }

        /// <summary>
        /// FromBinary undoes ToBinary, which keeps the DateTime's Kind as well as its ticks. Local
        /// times are stored in a form that FromBinary converts to the reading machine's local time.
        /// </summary>
        public static DateTime ReadDateTime(byte[] arr, ref int pos)
        {
            return DateTime.FromBinary(ReadLong(arr, ref pos));
        }

        public static DateTime ReadDateTime(Stream s)
        {
            return DateTime.FromBinary(ReadLong(s));
        }

        public static void WriteDateTime(DateTime dt, Stream s)
        {
            WriteLong(dt.ToBinary(), s);
        }

        /// <summary>
        /// Reuses the presence-byte long layout, so WriteOptionalDateTime and SkipOptionalDateTime
        /// stay in step with it.
        /// </summary>
        public static DateTime? ReadOptionalDateTime(Byte[] arr, ref int pos)
        {
            var v = ReadOptionalLong(arr, ref pos);
            return v == null ? null : (DateTime?)DateTime.FromBinary(v.Value);
        }

        public static void SkipOptionalDateTime(Byte[] arr, ref int pos)
        {
            SkipOptionalLong(arr, ref pos);
        }

        public static void WriteOptionalDateTime(DateTime? dt, Stream s)
        {
            WriteOptionalLong(dt == null ? null : (long?)dt.Value.ToBinary(), s);
        }

        /// <summary>
        /// Reads four bytes as unsigned Unix seconds and returns a UTC DateTime, so a stored 3600
        /// is one hour after the Unix epoch.
        /// </summary>
        public static DateTime ReadUIntDateTime(byte[] arr, ref int pos)
        {
            long t = ReadUInteger(arr, ref pos);
            return DateTimeOffset.FromUnixTimeSeconds(t).UtcDateTime;
        }

        /// <summary>
        /// new DateTimeOffset(dt) uses a zero offset for Utc kinds and the local zone offset
        /// otherwise before converting to Unix seconds. Clamping to 0..uint.MaxValue writes times
        /// before the epoch as 0 and times past the range as the largest value, and fractional
        /// seconds are dropped.
        /// </summary>
        public static void WriteUIntDateTime(DateTime dt, Stream s)
        {
            var dto = new DateTimeOffset(dt);
            var et = dto.ToUnixTimeSeconds();
            var clamped = Math.Clamp(et, 0, uint.MaxValue);
            uint ui = (uint)clamped;
            WriteUInteger(ui, s);
        }

        public static Byte ReadByte(byte[] arr, ref int pos)
        {
            return arr[pos++];
        }

        public static void WriteByte(byte b, Stream s)
        {
            s.WriteByte(b);
        }

        /// <summary>
        /// Variable-length form: the value, taken as unsigned 32 bits, is split into 7-bit groups
        /// written most significant first, with 0x80 set on every byte except the last. 300 (0x12C)
        /// becomes 0x82 0x2C. Values up to 127 take one byte, and negative values take the
        /// five-byte branch because the uint cast makes them large.
        /// </summary>
        public static void WriteFlexInt(int i, Stream s)
        {
            var ui = (uint)i;
            if (ui <= 0x7F)
                s.WriteByte((byte)ui);
            else if (ui <= 0x3FFF)
            {
                s.WriteByte((Byte)(0x80 | ui >> 7));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFFF)
            {
                // Casting to byte keeps only the low eight bits, so 0x80 | (ui >> 14) yields the
                // continuation flag plus the next 7-bit group, and the higher bits fall away.
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else
            {
                // -1 becomes 0x8F 0xFF 0xFF 0xFF 0x7F: the first byte carries only the top four
                // bits, and the three middle bytes are 7-bit groups with the flag set.
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
        }

        /// <summary>
        /// Writes the same encoding into buf at pos and advances pos by its length. buf needs room
        /// for up to five bytes from pos, since nothing here checks its length.
        /// </summary>
        public static void WriteFlexInt(int i, Byte[] buf, ref int pos)
        {
            var ui = (uint)i;
            if (ui <= 0x7F)
                buf[pos++] = (byte)ui;
            else if (ui <= 0x3FFF)
            {
                buf[pos++] = ((Byte)(0x80 | ui >> 7));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
        }

        /// <summary>
        /// ORs each byte's low seven bits into the result and shifts left by 7 only while the
        /// continuation bit is set, so 0x82 0x2C gives 2, then 256, then 300. In a five-byte value,
        /// the first byte's four bits plus four 7-bit groups fill exactly 32 bits, which is how -1
        /// comes back.
        /// </summary>
        public static int ReadFlexInt(Byte[] buf, ref int pos)
        {
            uint ui = 0;
            uint b;
            do
            {
                b = buf[pos++];
                ui |= (b & 0x7F);
                if ((b & 0x80) == 0)
                    break;
                ui <<= 7;
            } while (true);
            return (int)ui;
        }

        /// <summary>
        /// 64-bit counterpart of WriteFlexInt, using the same 7-bit groups written most significant
        /// first with the continuation bit on all but the last byte. Values up to 0xFFFFFFF take
        /// one to four bytes exactly as in WriteFlexInt, and negative values fall to the final
        /// branch, which writes ten bytes.
        /// </summary>
        public static void WriteFlexLong(long i, Stream s)
        {
            var ui = (ulong)i;
            if (ui <= 0x7F)
                s.WriteByte((byte)ui);
            else if (ui <= 0x3FFF)
            {
                s.WriteByte((Byte)(0x80 | ui >> 7));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x7L)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x3FF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 35)));
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 42)));
                s.WriteByte((Byte)(0x80 | (ui >> 35)));
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 49)));
                s.WriteByte((Byte)(0x80 | (ui >> 42)));
                s.WriteByte((Byte)(0x80 | (ui >> 35)));
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x7FFFFFFFFFFFFFFF)
            {
                s.WriteByte((Byte)(0x80 | (ui >> 56)));
                s.WriteByte((Byte)(0x80 | (ui >> 49)));
                s.WriteByte((Byte)(0x80 | (ui >> 42)));
                s.WriteByte((Byte)(0x80 | (ui >> 35)));
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
            else
            {
                // The first byte holds only bit 63, so every negative value starts with 0x81.
                s.WriteByte((Byte)(0x80 | (ui >> 63)));
                s.WriteByte((Byte)(0x80 | (ui >> 56)));
                s.WriteByte((Byte)(0x80 | (ui >> 49)));
                s.WriteByte((Byte)(0x80 | (ui >> 42)));
                s.WriteByte((Byte)(0x80 | (ui >> 35)));
                s.WriteByte((Byte)(0x80 | (ui >> 28)));
                s.WriteByte((Byte)(0x80 | (ui >> 21)));
                s.WriteByte((Byte)(0x80 | (ui >> 14)));
                s.WriteByte((Byte)(0x80 | (ui >> 7)));
                s.WriteByte((Byte)(ui & 0x7F));
            }
        }

        /// <summary>
        /// Writes the same encoding into buf at pos and advances pos by its length. buf needs room
        /// for up to ten bytes from pos.
        /// </summary>
        public static void WriteFlexLong(long i, Byte[] buf, ref int pos)
        {
            var ui = (ulong)i;
            if (ui <= 0x7F)
                buf[pos++] = (byte)ui;
            else if (ui <= 0x3FFF)
            {
                buf[pos++] = ((Byte)(0x80 | ui >> 7));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x7L)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x3FF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 35)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x1FFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 42)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 35)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0xFFFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 49)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 42)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 35)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else if (ui <= 0x7FFFFFFFFFFFFFFF)
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 56)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 49)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 42)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 35)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
            else
            {
                buf[pos++] = ((Byte)(0x80 | (ui >> 63)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 56)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 49)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 42)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 35)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 28)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 21)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 14)));
                buf[pos++] = ((Byte)(0x80 | (ui >> 7)));
                buf[pos++] = ((Byte)(ui & 0x7F));
            }
        }

        /// <summary>
        /// Runs the same decoding loop as ReadFlexInt on 64 bits. In a ten-byte value, the first
        /// byte's single bit plus nine 7-bit groups fill exactly 64 bits before the cast back to
        /// long.
        /// </summary>
        public static long ReadFlexLong(Byte[] buf, ref int pos)
        {
            ulong ui = 0;
            ulong b;
            do
            {
                b = buf[pos++];
                ui |= (b & 0x7F);
                if ((b & 0x80) == 0)
                    break;
                ui <<= 7;
            } while (true);
            return (long)ui;
        }
    }
}
