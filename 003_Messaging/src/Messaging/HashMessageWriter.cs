/*
 * Computes a 64-bit FNV-1a hash of a message by acting as its IMessageWriter: each field value the
 * message serializes is folded byte by byte into _hash. Field names and array boundaries are
 * ignored, so the result depends only on the sequence of values, and nested messages are hashed
 * inline.
 */
using System;

namespace Messaging
{
	public class HashMessageWriter : IMessageWriter
	{
		/// <summary>
		/// FNV-1a offset basis; each byte is XOR-ed in and then multiplied by the FNV prime.
		/// </summary>
		private ulong		_hash = 14695981039346656037;

		public ulong		Hash => _hash;

		/// <summary>
		/// Hashes the four bytes of value, lowest first.
		/// </summary>
		private void		_HashData(int value)
		{
			_hash ^= (byte)value;
			_hash *= 1099511628211;
			_hash ^= (byte)(value >> 8);
			_hash *= 1099511628211;
			_hash ^= (byte)(value >> 16);
			_hash *= 1099511628211;
			_hash ^= (byte)(value >> 24);
			_hash *= 1099511628211;
		}

		private void		_HashData(byte[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				_hash ^= value[i];
				_hash *= 1099511628211;
			}
		}

		private void		_HashData(byte value)
		{
			_hash ^= value;
			_hash *= 1099511628211;
		}

		public void WriteField(string name, int value)
		{
			_HashData(value);
		}

		public void WriteField(string name, string value)
		{
			// Null is hashed as the UTF-8 text <null>, so it hashes the same as that literal
			// string.
			_HashData(System.Text.Encoding.UTF8.GetBytes(value??"<null>"));
		}

		public void WriteField(string name, double value)
		{
			// Only the double's 32-bit GetHashCode value, not its full bits, affects the hash.
			_HashData(value.GetHashCode());
		}

		public void WriteField(string name, byte[] value)
		{
			foreach (var v in value)
			{
				_HashData(v);
			}
		}

		public void WriteField(string name, bool value)
		{
			_HashData(value ? (byte)1 : (byte)0);
		}

		public void WriteField(string name, Guid value)
		{
			_HashData(value.ToByteArray());
		}

		public void WriteField(string name, Sooid value)
		{
			_HashData(value.ToByteArray());
		}

		public void WriteField(string name, long value)
		{
			// Low half first, then high half, giving eight bytes in all.
			_HashData((int)value);
			_HashData((int)(value >> 32));
		}

		public void WriteObject(string name, IMessage value)
		{
			if (value != null)
				value.Serialize(this);
		}

		public void BeginArray(string name)
		{
		}

		public void EndArray(string name)
		{
		}

		public void WriteMessage(string name, IMessage value)
		{
			if (value != null)
				value.Serialize(this);
		}

		public void Close()
		{
		}
	}
}
