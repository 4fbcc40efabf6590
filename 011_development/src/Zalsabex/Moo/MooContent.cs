/*
 * Holds a message body as a byte range over an array, either a private copy or a shared view of
 * the caller's array. Readers copy the range out as a byte array or a ByteBuffer, or decode it as
 * text.
 */
using System;
using Base;
using System.Text;

namespace Zalsabex.Moo
{
	public sealed class MooContent
	{
		byte[] _data;
		int _offset;
		int _count;

		public byte[] Data { get { return _data; } }
		public int Offset { get { return _offset; } }
		public int Count { get { return _count; } }

		public void Set(byte[] data, bool copy_data = true)
		{
			Set(data, 0, data.Length, copy_data);
		}

		public void Set(byte[] data, int offset, int count, bool copy_data = true)
		{
			if (copy_data) {
				_data = new byte[count];
				_offset = 0;
				_count = count;
				Buffer.BlockCopy(data, offset, this._data, 0, count);
			} else {
				// Without copying, later changes to the caller's array show through this content.
				this._data = data;
				this._offset = offset;
				this._count = count;
			}
		}

		public void Set(string data, Encoding encoding = null)
		{
			// Text is encoded as UTF-8 by default, and the bytes are always copied.
			Set((encoding ?? Encoding.UTF8).GetBytes(data), true);
		}

		public byte[] AsByteArray()
		{
			var ret = new byte[Count];
			Buffer.BlockCopy(Data, Offset, ret, 0, Count);
			return ret;
		}

		public ByteBuffer AsByteBuffer()
		{
			var ret = ByteBuffer.Get(Count, false);
			Buffer.BlockCopy(Data, Offset, ret.Data, 0, Count);
			return ret;
		}

		public string AsString(Encoding encoding = null)
		{
			return (encoding ?? Encoding.UTF8).GetString(_data, _offset, _count);
		}

		public MooContent Clone()
		{
			var ret = new MooContent();
			// Clone always copies, so the result shares no bytes with this instance even if this
			// one was set without copying.
			ret.Set(_data, _offset, _count, true);
			return ret;
		}
	}
}
