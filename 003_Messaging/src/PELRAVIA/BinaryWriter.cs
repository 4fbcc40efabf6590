/*
 * Encodes named, typed values into a compact binary stream over System.IO.BinaryWriter. Each
 * element begins with a header from WriteElementHeader: a variable-length size from WriteLength,
 * then a type byte, then one of two forms. The first form is the name's length and UTF-8 bytes;
 * the second is a one-byte back-reference to a StringMRU slot, used when the name was written
 * recently. The WriteInt overloads write integers and length prefixes big-endian. Lists and
 * documents are either opened with no size and closed by WriteEndElementList, or written from a
 * flat object sequence by WriteElement, which sizes nested parts ahead of time with CountSize.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

namespace PELRAVIA
{
	// This is our own writer that we use for high performance cached data.
	public class BinaryWriter : IWriter
	{
		private System.IO.BinaryWriter _stream;

		/// <summary>
		/// Defaults to writing the header int, so the stream starts with the bytes 00 00 00 01.
		/// </summary>
		public BinaryWriter(Stream stream) : this(stream, true) {}
		public void Close()
		{
			_stream.Dispose();
		}

		public void Flush()
		{
			_stream.Flush();
		}

		/// <summary>
		/// Shared by every header this instance writes, so whether a name goes out in full or as a
		/// back-reference depends on all names written earlier, in order.
		/// </summary>
		StringMRU _mru = new StringMRU();

		public BinaryWriter(Stream stream, bool writeheader)
		{
			_stream = new System.IO.BinaryWriter(stream);

			if (writeheader)
				WriteInt(1);
		}

		public void WriteBeginElementList(string name)
		{
			// A datalen of -1 makes WriteElementHeader store 0 in the header's size field.
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.ELEMENT_LIST, -1);
			// We dont specify the count - because we rely on 'end'
			// marker to terminate the list.
		}

		public void WriteBeginDocument(string name, uint version)
		{
			WriteDocHeader(name, version, -1);
		}

		public void WriteEndElementList()
		{
			// Write an end-of-element marker.
			WriteLength(5);
			_stream.Write((byte)PELRAVIA_TYPE.END_OF_ELEMENT_LIST);
		}

		public void WriteInt32(string name, int v)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.INT, 4);
			WriteInt(v);
		}

		public void WriteUInt64(string name, UInt64 v)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.INT64, 8);
			// UInt64 shares the INT64 type code and the same eight-byte big-endian layout as
			// Int64.
			WriteInt(v);
		}

		public void WriteInt64(string name, Int64 v)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.INT64, 8);
			WriteInt(v);
		}

		public void WriteSooid(string name, Sooid v)
		{
			byte[] array = v.ToArray();
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.SOOID, array.Length+4);
			// The four-byte length prefix is why the header's data length is array.Length + 4.
			WriteInt(array.Length);
			_stream.Write(array);
		}

		public void WriteGuid(string name, Guid v)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.GUID, 16);
			byte[] array = v.ToByteArray();
			_stream.Write(array);
		}

		public void WriteDouble(string name, double v)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.DOUBLE, 8);
			// BinaryWriter.Write(double) emits the eight IEEE 754 bytes little-endian, unlike the
			// big-endian WriteInt helpers.
			_stream.Write(v);
		}

		public void WriteBoolean(string name, bool v)
		{
			// The value is carried by the type code alone; no payload bytes follow the header.
			if (v)
				WriteElementHeader(name, (byte)PELRAVIA_TYPE.BOOLEAN_TRUE, 4);
			else
				WriteElementHeader(name, (byte)PELRAVIA_TYPE.BOOLEAN_FALSE, 4);

		}

		public void WriteString(string name, string v)
		{
			byte[] array = Encoding.UTF8.GetBytes(v);
			// The prefix counts UTF-8 bytes, so a character such as 'é' adds 2, not 1.
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.STRING, array.Length+4);
			WriteInt(array.Length);
			_stream.Write(array);
		}

		public void WriteByteStream(string name, byte[] v, int offset, int length)
		{
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.BYTE_STREAM, length+4);
			WriteInt(length);
			_stream.Write(v, offset, length);
		}

		public void WriteByteStream(string name, byte[] v)
		{
			WriteByteStream(name, v, 0, v.Length);
		}

		/// <summary>
		/// Expects a flat sequence of DataType, name and value objects; with is_element_list false,
		/// exactly one element is written, together with any items nested inside it.
		/// </summary>
		public void WriteElement(params object[] l)
		{
			WriteElement(l.GetEnumerator(), false);
		}

		/// <summary>
		/// Walks the same sequence as WriteElement without writing, adding 8 per element plus the
		/// name length + 1 and the payload size. A list holding one Int32 named 'a' counts 8 + 2 +
		/// 4 for the item, then 8 for the end marker, giving 22.
		/// </summary>
		int CountSize(IEnumerator l, bool is_element_list)
		{
			int length = 0;

			do
			{
				length += 8;
				l.MoveNext();
				DataType type = (DataType)l.Current;
				if (type == DataType.EndOfElementList)
					return length;
				l.MoveNext();
				string val = (string)l.Current;
				length += val.Length + 1;
				switch (type)
				{
					// NEW_TYPE_HERE: Are you adding a new type?
					// Update this.
					case DataType.Int32:
						l.MoveNext();
						length += 4;
						break;
					case DataType.Int64:
						l.MoveNext();
						length += 8;
						break;
					case DataType.Boolean:
						l.MoveNext();
						break;
					case DataType.Double:
						l.MoveNext();
						length += 8;
						break;
					case DataType.Guid:
						l.MoveNext();
						length += 16;
						break;
					case DataType.Sooid:
						l.MoveNext();
						length += ((Sooid)l.Current).ArrayLength;
						break;
					case DataType.String:
						l.MoveNext();
						length += 4 + ((string)l.Current).Length;
						break;
					case DataType.ByteStream:
						l.MoveNext();
						length += 4 + ((byte[])l.Current).Length;
						break;
	
					case DataType.ElementList:
						length += CountSize(l, true);
						break;
	
					case DataType.Document:
						l.MoveNext();
						length += 4;
						length += CountSize(l, true);
						break;
				}
			}
			while (is_element_list);

			return length;
		}

		void WriteElement(IEnumerator l, bool is_element_list)
		{
			do
			{
				l.MoveNext();
				DataType type = (DataType)l.Current;
				if (type == DataType.EndOfElementList)
				{
					WriteEndElementList();
					return;
				}
				l.MoveNext();
				string val = (string)l.Current;
				switch (type)
				{
					// NEW_TYPE_HERE: Are your adding a new type?
					// Update this.
					case DataType.Int32:
						l.MoveNext();
						WriteInt32(val, (int)l.Current);
						break;
					case DataType.Int64:
						l.MoveNext();
						// A boxed UInt64 cannot be unboxed as Int64, so the runtime type picks the
						// overload.
						if (l.Current is UInt64)
							WriteUInt64(val, (UInt64)l.Current);
						else
							WriteInt64(val, (Int64)l.Current);
						break;
					case DataType.Boolean:
						l.MoveNext();
						WriteBoolean(val, (bool)l.Current);
						break;
					case DataType.Double:
						l.MoveNext();
						WriteDouble(val, (double)l.Current);
						break;
					case DataType.Guid:
						l.MoveNext();
						WriteGuid(val, (Guid)l.Current);
						break;
					case DataType.Sooid:
						l.MoveNext();
						WriteSooid(val, (Sooid)l.Current);
						break;
					case DataType.String:
						l.MoveNext();
						WriteString(val, (string)l.Current);
						break;
					case DataType.ByteStream:
						l.MoveNext();
						WriteByteStream(val, (byte[])l.Current);
						break;
					case DataType.ElementList:
						// CountSize reads ahead on a clone so that l stays at the name; l must
						// therefore implement ICloneable.
						WriteElementHeader(val, (byte)PELRAVIA_TYPE.ELEMENT_LIST, CountSize((IEnumerator)((ICloneable)l).Clone(), true));
						WriteElement(l, true);
						break;
					case DataType.Document:
						l.MoveNext();
						int size = CountSize((IEnumerator)((ICloneable)l).Clone(), true);
						// A boxed int cannot be unboxed directly to uint, so it is unboxed as int
						// and then converted.
						if(l.Current is int)
							WriteDocHeader(val, (uint)(int)l.Current, size);
						else
							WriteDocHeader(val, (uint)l.Current, size);
						WriteElement(l, true);
						break;
				}
			}
			while (is_element_list);
		}

		void WriteElementHeader(string name, byte datatype, int datalen)
		{
			uint total;
			int mru_index;
			bool new_entry = _mru.Add(name, out mru_index);
			if (!new_entry)
			{
				// Slots run from 0 to 127, so setting bit 0x80 gives 0x80 to 0xFF and marks the
				// byte as a back-reference rather than a name length.
				mru_index = mru_index | 0x80;
				if (datalen >= 0)
					total = (uint)(1 + datalen + 1 + 4);
				else
					total = 0;
				WriteLength(total);
				_stream.Write(datatype);
				_stream.Write((byte)(mru_index & 0xff));
			}
			else
			{
				// For a new name 'id' with a 4-byte payload, total is 2 + 1 + 4 + 1 + 4 = 12,
				// which WriteLength stores in one byte.
				if (datalen >= 0)
					total = (uint)(name.Length + 1 + datalen + 1 + 4);
				else
					total = 0;
				WriteLength(total);
				_stream.Write(datatype);
				_stream.Write((byte)name.Length);
				_stream.Write(Encoding.UTF8.GetBytes(name));
			}
		}

		void WriteDocHeader(string name, uint version, int datalen)
		{
			if (datalen != -1)
				datalen += 4; // account for the version int.
			WriteElementHeader(name, (byte)PELRAVIA_TYPE.DOCUMENT, datalen);
			WriteInt((int)version);
		}

		/// <summary>
		/// Writes v in 1 to 4 big-endian bytes whose first byte's top bits give the size: 0 for one
		/// byte, 10 for two, 110 for three, 111 for four. For example, 300 (0x12C) becomes 0x81
		/// 0x2C.
		/// </summary>
		void WriteLength(uint v)
		{
			if (v <= 0x7f)
			{
				_stream.Write((byte)v);
			}
			else if (v <= 0x3fff)
			{
				_stream.Write((byte)((uint)0x80 | (uint)(v >> 8)));
				_stream.Write((byte)(v & 0xff));
			}
			else if (v <= 0x1fffff)
			{
				_stream.Write((byte)((uint)0xc0 | (uint)(v >> 16)));
				_stream.Write((byte)((uint)(v & 0xff00) >> 8));
				_stream.Write((byte)(v & 0xff));
			}
			else
			{
				_stream.Write((byte)((uint)0xe0 | (uint)(v >> 24)));
				_stream.Write((byte)((uint)(v & 0xff0000) >> 16));
				_stream.Write((byte)((uint)(v & 0xff00) >> 8));
				_stream.Write((byte)(v & 0xff));
			}
		}

		void WriteInt(int v)
		{
			_stream.Write((byte)((v >> 24) & 0xff));
			_stream.Write((byte)((v >> 16) & 0xff));
			_stream.Write((byte)((v >> 8) & 0xff));
			_stream.Write((byte)(v & 0xff));
		}

		void WriteInt(Int64 v)
		{
			_stream.Write((byte)((v >> 56) & 0xff));
			_stream.Write((byte)((v >> 48) & 0xff));
			_stream.Write((byte)((v >> 40) & 0xff));
			_stream.Write((byte)((v >> 32) & 0xff));
			_stream.Write((byte)((v >> 24) & 0xff));
			_stream.Write((byte)((v >> 16) & 0xff));
			_stream.Write((byte)((v >> 8) & 0xff));
			_stream.Write((byte)(v & 0xff));
		}

		void WriteInt(UInt64 v)
		{
			_stream.Write((byte)((v >> 56) & 0xff));
			_stream.Write((byte)((v >> 48) & 0xff));
			_stream.Write((byte)((v >> 40) & 0xff));
			_stream.Write((byte)((v >> 32) & 0xff));
			_stream.Write((byte)((v >> 24) & 0xff));
			_stream.Write((byte)((v >> 16) & 0xff));
			_stream.Write((byte)((v >> 8) & 0xff));
			_stream.Write((byte)(v & 0xff));
		}
	}
}
