/*
 * Reads a binary, tree-shaped document one element at a time: each Read advances to the next
 * element, and the typed properties read the current element's value on first access and cache it.
 * Bytes come from either an in-memory array or a stream, both behind MyBinaryReaderBase, with
 * integers stored most significant byte first. The reader keeps one ReaderState per nesting level
 * in _states. Entering a document or element list pushes a level, an end-of-list marker pops one,
 * and each sibling overwrites the current level's state. Field names are either inline UTF-8 or an
 * index into a most-recently-used table of names already seen.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Base;

namespace PELRAVIA
{
	/// <summary>
	/// State of one nesting level: the current element's header, plus the scalar value once a
	/// BinaryReader property has read it.
	/// </summary>
	internal class ReaderState
	{
		public string Name;
		public uint DocumentVersion;
		public DataType DataType;
		/// <summary>
		/// If we've already read the scalar data.
		/// </summary>
		public bool       AlreadyReadScalarData;
		public uint    ElementLengthInBytes;
	    public int	      v_int32;
		public long       v_int64;
	    public double     v_double;
	    public Guid       v_guid;
	    public System.Sooid      v_sooid;
	    public string     v_string;
		public byte[]     v_bytes;
	}

	/// <summary>
	/// Byte source used by BinaryReader; multi-byte integers are read most significant byte first.
	/// </summary>
	abstract class MyBinaryReaderBase : IDisposable
	{
		public abstract void Close();
		public abstract void Dispose();

		public abstract void SkipBytes(int numBytes);
		public abstract void FillBuffer(byte[] buffer, int numBytes);
		public abstract byte ReadByte();
		public abstract void Read(byte[] buffer, int offset, int count);
		public abstract byte[] ReadBytes(int count);
		public abstract double ReadDouble();
		public abstract Guid ReadGuid();
		public abstract UInt32 ReadUInt32();
		public abstract Int32 ReadInt32();
		public abstract Int64 ReadInt64();
	}

	/// <summary>
	/// Reads from a byte array by advancing _pos; reading past the end surfaces as an exception
	/// from the array access or Array.Copy.
	/// </summary>
	class MyBinaryArrayReader : MyBinaryReaderBase
	{
		private byte[] _arr;
		private int _pos;
		public MyBinaryArrayReader(byte[] arr)
		{
			_pos = 0;
			_arr = arr;
		}
		public override void Close()
		{
		}
		public override void Dispose()
		{
		}

		public override void SkipBytes(int numBytes)
		{
			// Skipping does no bounds check; an overrun shows up on the next read.
			_pos += numBytes;
		}
		public override void FillBuffer(byte[] buffer, int numBytes)
		{
			Read(buffer, 0 , numBytes);
		}
		public override byte ReadByte()
		{
			return _arr[_pos++];
		}
		public override void Read(byte[] buffer, int offset, int count)
		{
			Array.Copy(_arr, _pos, buffer, offset, count);
			_pos += count;
		}
		public override byte[] ReadBytes(int count)
		{
			byte[] b = new byte[count];
			FillBuffer(b, count);
			return b;
		}
		public override double ReadDouble()
		{
			// Both readers decode doubles with BitConverter, in the machine's byte order.
			double d = BitConverter.ToDouble(_arr, _pos);
			_pos += 8;
			return d;
		}
		public override Guid ReadGuid()
		{
			byte[] b = new byte[16];
			FillBuffer(b, 16);
			return new Guid(b);
		}
		public override UInt32 ReadUInt32()
		{
            _Unpack(out uint ret, _arr, _pos);
            _pos += 4;
            return ret;
        }
		public override Int32 ReadInt32()
		{
			_Unpack(out int ret, _arr, _pos);
			_pos += 4;
			return ret;
		}
		public override Int64 ReadInt64()
		{
			_Unpack(out long ret, _arr, _pos);
			_pos += 8;
			return ret;
		}
		/// <summary>
		/// Big-endian decode: bytes 00 00 01 02 give 258.
		/// </summary>
		private static void _Unpack(out uint val, byte[] buf, int off) {
			val =
                (uint) (
				(uint)((uint) (buf[off+0]) << 24) |
				(uint)((uint) (buf[off+1]) << 16) |
				(uint)((uint) (buf[off+2]) << 8) |
                (uint) (buf[off+3])
			);
		}
		private static void _Unpack(out int val, byte[] buf, int off) {
			val =
				(int)(
					(int) (buf[off+0]) << 24 |
					(int) (buf[off+1]) << 16 |
					(int) (buf[off+2]) << 8 |
					(int) (buf[off+3])
				);
		}
		/// <summary>
		/// Eight bytes, most significant first; each byte is widened to long before shifting, so
		/// the high shifts keep their bits.
		/// </summary>
		private static void _Unpack(out long val, byte[] buf, int off) {
			val =
				(long) (buf[off+0]) << 56 |
				(long) (buf[off+1]) << 48 |
				(long) (buf[off+2]) << 40 |
				(long) (buf[off+3]) << 32 |
				(long) (buf[off+4]) << 24 |
				(long) (buf[off+5]) << 16 |
				(long) (buf[off+6]) << 8 |
				(long) (buf[off+7]);
		}
	}
	/// <summary>
	/// Reads from a stream through the 16-byte scratch m_buffer, so no single fixed-size read or
	/// skip through it may exceed 16 bytes.
	/// </summary>
	class MyBinaryStreamReader : MyBinaryReaderBase
	{
		private byte[] m_buffer;
		private Stream m_stream;
        const int MaxCharBytesSize = 128;
		public MyBinaryStreamReader (Stream input)
		{
			m_stream = input;
			m_buffer = new byte[16];
		}

		public override void Close()
		{
			Dispose();
		}
		public override void Dispose()
		{
			// Nulling the stream before closing makes later FillBuffer calls throw
			// ObjectDisposedException.
			Stream s = m_stream;
			m_stream = null;
			if (s != null)
				s.Close();
			m_stream = null;
			m_buffer = null;    // This should make any subsequent operations throw.
		}

		private void FillBuffer(int numBytes)
		{
            FillBuffer(m_buffer, numBytes);
		}
		public override void SkipBytes(int numBytes)
		{
            FillBuffer(m_buffer, numBytes);
		}
		public override void FillBuffer(byte[] buffer, int numBytes)
		{
			int pos = 0;
			int num = 0;
			if (m_stream == null)
			{
				throw new ObjectDisposedException("stream closed");
			}
			// A one-byte request uses ReadByte, where end of stream is -1 rather than 0.
			if (numBytes == 1)
			{
				num = m_stream.ReadByte();
				if (num == -1)
				{
					throw new EndOfStreamException("read beyond eof");
				}
				buffer[0] = (byte) num;
				return;
			}
			// Stream.Read may return fewer bytes than asked, so this loops until numBytes are in.
			// A 0 return means end of stream and throws rather than leaving a partly filled
			// buffer.
			do
			{
				num = m_stream.Read(buffer, pos, numBytes - pos);
				if (num == 0)
				{
					throw new EndOfStreamException("read beyond eof");
				}
				pos += num;
			} while (pos < numBytes);
		}
		public override byte ReadByte()
		{
			int b = m_stream.ReadByte();
			if (b == -1)
				throw new EndOfStreamException("read beyond eof");
			return (byte) b;
		}

		/// <summary>
		/// Keeps reading until count bytes land in buffer at offset; running out before that throws
		/// EndOfStreamException.
		/// </summary>
		public override void Read(byte[] buffer, int offset, int count)
		{
			int readcnt;
			do
			{
				readcnt = m_stream.Read(buffer, offset, count);
				if (readcnt == 0)
				{
					if (count > 0)
						throw new EndOfStreamException("read beyond eof");
					break; // eof reached
				}
				offset += readcnt;
				count -= readcnt;
			}
			while (count > 0);
			if(offset != buffer.Length)
			{
				// Our buffer is larger than what was available to read
				byte [] newbuffer = new byte [offset];
				Buffer.BlockCopy(buffer, 0, newbuffer, 0, offset);
				buffer = newbuffer;
			}
		}
		public override byte [] ReadBytes(int count)
		{
			byte [] retval = new byte [count];
			Read(retval, 0, count);
			return retval;
		}

		public override double ReadDouble()
		{
			FillBuffer(8);
			return BitConverter.ToDouble(m_buffer, 0);
		}

		public override Guid ReadGuid()
		{
			FillBuffer(16);
			return new Guid(m_buffer);
		}

		public override UInt32 ReadUInt32()
		{
			FillBuffer(4);
			return
				((UInt32) (m_buffer [3]))		|
				((UInt32) (m_buffer [2]) << 8)	|
				((UInt32) (m_buffer [1]) << 16)	|
				((UInt32) (m_buffer [0]) << 24);
		}
		public override Int32 ReadInt32()
		{
			FillBuffer(4);
			return
				((Int32) (m_buffer [3]))		|
				((Int32) (m_buffer [2]) << 8)	|
				((Int32) (m_buffer [1]) << 16)	|
				((Int32) (m_buffer [0]) << 24);
		}
		public override Int64 ReadInt64()
		{
			FillBuffer(8);
			return
				((Int64) (m_buffer [7]))		  |
				((Int64) (m_buffer [6]) << 8)  |
				((Int64) (m_buffer [5]) << 16) |
				((Int64) (m_buffer [4]) << 24) |
				((Int64) (m_buffer [3]) << 32) |
				((Int64) (m_buffer [2]) << 40) |
				((Int64) (m_buffer [1]) << 48) |
				((Int64) (m_buffer [0]) << 56);
		}
	}
	/// <summary>
	/// Pull reader over the document format. The first Read consumes the 4-byte version, and later
	/// Reads step through elements in order and return false after the top-level end-of-list
	/// marker.
	/// </summary>
	public class BinaryReader : IReader
	{
		private MyBinaryReaderBase _stream;
		private ReaderState _state;
		private List<ReaderState> _states = new List<ReaderState> ();
        /// <summary>
        /// Holds the two to four header bytes of each element.
        /// </summary>
        byte[] _tmpbuffer = new byte [ 16 ];
        /// <summary>
        /// Names read inline are added here, and a later name byte with the high bit set picks one
        /// back by index.
        /// </summary>
        StringMRU _mru = new StringMRU();
        /// <summary>
        /// Depths set by Mark, newest first; _lastmark is the one ReadUntilMarker currently
        /// watches.
        /// </summary>
        private LinkedList<int> _marks = new LinkedList<int>();
        private int _lastmark = -1;

        /// <summary>
        /// Inline names are at most 127 bytes, since the length byte's high bit marks a table
        /// reference, so 128 bytes always fit.
        /// </summary>
        byte[] _fieldnamebuf = new byte[128];

		public BinaryReader (Stream stream)
		{
			Init(stream);
	    }
		internal void Init (Stream stream)
		{
			Init(new MyBinaryStreamReader(stream));
	    }
		public BinaryReader (byte[] stream)
		{
			Init(stream);
		}
		internal void Init (byte[] stream)
		{
			Init(new MyBinaryArrayReader(stream));
		}
		/// <summary>
		/// Resets the level stack, current state and name table so the reader starts at a fresh
		/// Root level.
		/// </summary>
		void Init (MyBinaryReaderBase reader)
		{
			_stream = reader;

			_state = null;
			_states.Clear();
            _mru.Clear();

			ReaderState ns = new ReaderState ();
			ns.Name = "";
			ns.DocumentVersion = 0;
			ns.DataType = DataType.Root;
			ns.AlreadyReadScalarData = false;
			IncrementLevel (ns);
		}
        /// <summary>
        /// The marked depth is one below the current level, where the following children are read.
        /// At depth 3 the mark is 4, and ReadUntilMarker returns false when the end marker at depth
        /// 4 arrives.
        /// </summary>
        public void Mark() { _lastmark = _states.Count + 1; _marks.AddFirst(_lastmark); }
        public bool ReadUntilMarker() {
            if(this.Read() == false)
                return false;
            if (_state.DataType == DataType.EndOfElementList) {
                // Only the end marker at the watched depth ends the loop; end markers of deeper
                // lists come back as true. On a match the mark is popped and the next older one
                // becomes active.
                if(_states.Count == _lastmark) {
                    _marks.RemoveFirst();
                    if (_marks.Count != 0)
                        _lastmark = _marks.First.Value;

                    return false;
                }
            }
            return true;
        }
		public bool Read ()
		{
			// A new reader starts at Root: the first Read only consumes the document version and
			// turns the level into Document, without reading an element.
			if (_state.DataType == DataType.Root)
			{
				/// When we read ROOT, we need to read
				/// the document version..

				_state.DataType = DataType.Document;
				_state.DocumentVersion = _stream.ReadUInt32 ();
				if (_state.DocumentVersion != 1)
				{
				    throw new InvalidDocumentVersionException (_state.DocumentVersion);
				}
				return true;

			}
			if (_state.DataType == DataType.Document)
			{
				// Entering a document or list pushes a level for its first child, and the header
				// read fills that new level.
				ReaderState ns = new ReaderState ();

				IncrementLevel (ns);
				read_element_up_to_data ();
				return true;
			}
			if (_state.DataType == DataType.ElementList)
			{
				ReaderState ns = new ReaderState ();
				IncrementLevel (ns);
				read_element_up_to_data ();
				return true;
			}
			if (_state.DataType == DataType.EndOfElementList)
			{
				// The end marker sits on the child level, so popping returns to the list's own
				// level, which is then reused for the list's next sibling. Reaching the Root level
				// (count 1) means the top-level document has ended.
				DecrementLevel ();
				if (_states.Count == 1)
				{
					// this is the end.
					// we are done.
					return false;
				}
				read_element_up_to_data ();
				return true;
			}
			if ((_state.DataType & DataType.ScalarFlag) != 0)
			{
				// If the caller never read the value, its bytes are skipped here so the stream
				// lands on the next header; a value already read through a property has been
				// consumed.
				if (_state.AlreadyReadScalarData == false)
				{
					switch (_state.DataType)
					{
						case DataType.ByteStream:
							{
								// Length-prefixed values are skipped in chunks of at most 16
								// bytes, because the stream reader's SkipBytes reads into its
								// 16-byte scratch buffer. For example, n = 40 skips 16, 16 and
								// then 8.
								int n = _stream.ReadInt32();
								while (n > 15)
								{
									_stream.SkipBytes(16);
									n -= 16;
								}
								if (n != 0)
									_stream.SkipBytes(n);
							}
							break;
						case DataType.Sooid:
							{
								int n = _stream.ReadInt32();
								while (n > 15)
								{
									_stream.SkipBytes(16);
									n -= 16;
								}
								if (n != 0)
									_stream.SkipBytes(n);
							}
							break;
						case DataType.String:
							{
								int n = _stream.ReadInt32();
								while (n > 15)
								{
									_stream.SkipBytes(16);
									n -= 16;
								}
								if (n != 0)
									_stream.SkipBytes(n);
							}
							break;
						case DataType.Int32:
							{ // 4 bytes in file.
								_stream.SkipBytes(4);
							}
							break;
						case DataType.Double:
							{ // 8 bytes in file
								_stream.SkipBytes(8);
							}
							break;
						case DataType.Int64:
							{ // 8 bytes in file
								_stream.SkipBytes(8);
							}
							break;
						case DataType.Guid:
							{ // 16 bytes in file
								_stream.SkipBytes(16);
							}
							break;
					}
				}
				// Scalar types not listed in the switch skip no bytes before the next header is
				// read.
				read_element_up_to_data ();
				return true;
			}
			throw new InvalidOperationException ();
		}
		/// <summary>
		/// EndOfElementList is very very special.
		/// If we are at the beginning of an ElementList,
		/// skip to the end.
		/// Else just return true immediately
		/// </summary>
		/// <returns></returns>
		public bool Skip ()
		{
			if (_state.DataType == DataType.Root)
			{
				throw new Exception ("Attempting to Skip() at the root");
			}

			// From the start of a list or document, reads through its children until its own end
			// marker, one level deeper than now. That marker is left current, so the next Read
			// pops back out; nested lists close at deeper levels and are passed over.
			if (_state.DataType == DataType.ElementList ||
				_state.DataType == DataType.Document)
			{
				int lvl = _states.Count + 1;
				do
				{
					if (Read() == false)
					{
						return false;
					}
				}
				while (!(_state.DataType == DataType.EndOfElementList &&
					_states.Count == lvl));
				return true;
			}
			// End markers and scalars need no work here, since Read itself skips an unread scalar
			// value.
			if (_state.DataType == DataType.EndOfElementList)
			{

				return true;
			}
			if ((_state.DataType & DataType.ScalarFlag) != 0)
			{
				return true;
			}
			throw new InvalidOperationException ();
		}

		/// <summary>
		/// 4 bytes signed.
		/// 
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType Int32.
		/// </summary>
		public int Int32
		{
			get
			{
				if (_state.DataType == DataType.Int32)
				{
					// The value is read on first access and cached in the level state, so repeated
					// gets return it without consuming more bytes; Read later skips the bytes only
					// if this never ran.
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
						_state.v_int32 = _stream.ReadInt32 ();
					}
					return _state.v_int32;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// 8 bytes signed
		/// 
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType Int64.
		/// </summary>
		public System.Int64 Int64
		{
			get
			{
				if (_state.DataType == DataType.Int64)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
						_state.v_int64 = _stream.ReadInt64 ();
					}
					return _state.v_int64;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// Returns a UTF-8 encoded string
		/// 
		/// StringContainer larger than 4096 bytes can result in performance issue;
		/// in that case, use a ByteStream
		/// 
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType String.
		/// </summary>
		public string String
		{
			get
			{
				if (_state.DataType == DataType.String)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
                        // Four-byte length, then that many UTF-8 bytes; a zero length yields an
                        // empty string without a read.
                        int n = _stream.ReadInt32();
                        if (n == 0)
                            _state.v_string = "";
                        else
                        {
                            byte[] buf = _stream.ReadBytes(n);
                            _state.v_string = UTF8Encoding.UTF8.GetString(buf, 0, buf.Length);
                        }
					}
					return _state.v_string;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType Guid.
		/// </summary>
		public Guid Guid
		{
			get
			{
				if (_state.DataType == DataType.Guid)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
						_state.v_guid = _stream.ReadGuid ();
					}
					return _state.v_guid;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType ByteStream.
		/// </summary>
		public Byte [] Bytes
		{
			get
			{
				if (_state.DataType == DataType.ByteStream)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
						int n = _stream.ReadInt32 ();
						if (n != 0)
						{
							_state.v_bytes = _stream.ReadBytes (n);
						}
						else
						{
							_state.v_bytes = new byte [0];
						}
					}
					return _state.v_bytes;
				}
				throw new InvalidOperationException ();
			}
		}
		public Sooid Sooid
		{
			get
			{
				if (_state.DataType == DataType.Sooid)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
                        byte[] buf;
                        int n = _stream.ReadInt32();
						if (n != 0)
						{
							buf = _stream.ReadBytes(n);
						}
						else
						{
							buf = new byte[0];
						}
                        // A zero length still builds a Sooid, from an empty array.
                        _state.v_sooid = new Sooid(buf);
					}
					return _state.v_sooid;
				}
				throw new InvalidOperationException ();
			}
		}
		public bool Boolean
		{
			get
			{
				// Booleans carry their value in the data type itself, so no bytes are read.
				if (_state.DataType == DataType.BooleanTrue)
				{
					return true;
				}
				if (_state.DataType == DataType.BooleanFalse)
				{
					return false;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// BinaryReader will throw an InvalidOperationException
		/// if the CurrentElement is not of DataType Double.
		/// </summary>
		public double Double
		{
			get
			{
				if (_state.DataType == DataType.Double)
				{
					if (_state.AlreadyReadScalarData == false)
					{
						_state.AlreadyReadScalarData = true;
						_state.v_double = _stream.ReadDouble ();
					}
					return _state.v_double;
				}
				throw new InvalidOperationException ();
			}
		}
		/// <summary>
		/// Always returns the name of the current element,
		/// the element that was read in by Read().
		/// 
		/// If the current element has no name, Name is "".
		/// </summary>
		public string Name
		{
			get
			{
				return _state.Name;
			}
		}
		public uint DocumentVersion
		{
			get
			{
				return _state.DocumentVersion;
			}
		}
		public DataType DataType
		{
			get
			{
				// Both boolean codes are reported as Boolean; the Boolean property gives the
				// value.
				if(_state.DataType == DataType.BooleanTrue || _state.DataType == DataType.BooleanFalse)
					return DataType.Boolean;
				return _state.DataType;
			}
		}
		private void IncrementLevel (ReaderState state)
		{
			// The first push is the Root level; later levels take the version of the level above,
			// so nested elements report their document's version.
			if (_state != null) // this is not the first time we have incremented level
			{
				state.DocumentVersion = _state.DocumentVersion;
			}
			_state = state;
			_states.Add (state);
		}

		private void DecrementLevel()
		{
			// Needs at least two levels, since the new top is read after the pop.
			_states.RemoveAt (_states.Count - 1);
			_state = _states [_states.Count - 1];
		}

		/// <summary>
		/// Reads the header and the name of the next element
		/// </summary>
		private void read_element_up_to_data ()
		{
            // Two bytes are enough to learn the length width from the first byte; longer forms
            // read their remaining bytes below.
            _stream.FillBuffer(_tmpbuffer, 2);
			/// Variable length encoding "ElementLengthInBytes"
			/// 
			/// Layout
			/// 
			/// XXXX XXXX		if leftmost bit is 0, it is the low-order eight bits
			/// 
			/// 10XX XXXX XXXX XXXX
			/// 
			/// 110X XXXX XXXX XXXX XXXX XXXX
			/// 
			/// 1110 XXXX XXXX XXXX XXXX XXXX XXXX XXXX
			///
			if ((_tmpbuffer[0] & 0x80) == 0)
			{
				// first byte is an 8-bit number
				_state.ElementLengthInBytes = _tmpbuffer[0];
				_state.DataType = (DataType) _tmpbuffer[1]; // and we have the data type...
			}
			else if ((_tmpbuffer[0] & 0xC0) == 0x80)
			{
				// 16bit number
				_state.ElementLengthInBytes = (UInt32) (_tmpbuffer[0] & 0x3F) << 8 | (UInt32) _tmpbuffer[1];
                _stream.FillBuffer(_tmpbuffer, 1);

                _state.DataType = (DataType)_tmpbuffer[0]; // and we have the data type...
			}			
			else if ((_tmpbuffer[0] & 0xE0) == 0xC0)
			{
				// 24-bit number
				_state.ElementLengthInBytes = 
					(uint) (_tmpbuffer[0] & 0x1F) << 16 |
					(uint) _tmpbuffer[1] << 8;
				_stream.FillBuffer(_tmpbuffer, 2);
                _state.ElementLengthInBytes |=
					(uint) _tmpbuffer[0];
				_state.DataType = (DataType) _tmpbuffer[1];
			}
			else
			{
				// 32 bit-number
				_state.ElementLengthInBytes =
					(uint)((uint)(_tmpbuffer[0] & 0x0F) << 24 |
					(uint)((uint)_tmpbuffer[1]) << 16
                    );
                _stream.FillBuffer(_tmpbuffer, 3);
				_state.ElementLengthInBytes |=
					(uint) _tmpbuffer[0] << 8 |
					(uint) _tmpbuffer[1];
				_state.DataType = (DataType) _tmpbuffer[2];
			}
			// A fresh header means the new element's value has not been read yet.
			_state.AlreadyReadScalarData = false;

			// End markers carry no name, so the header is the whole element.
			if (_state.DataType == DataType.EndOfElementList)
			{
				_state.Name = "";
				return;
			}
			// FIELDNAMELEN...
			byte fieldnamelen = _stream.ReadByte ();
			if (fieldnamelen != 0)
			{
                // With the high bit set, the low seven bits index the name table: 0x83 picks entry
                // 3.
                if ((fieldnamelen & 0x80) != 0)
                {
                    int lit = fieldnamelen & 0x7F;
                    _state.Name = _mru[lit];
                }
                else
                {

                    // Otherwise the byte is the name length in bytes, and the decoded name is
                    // added to the table so later elements can refer to it by index.
                    _stream.Read(_fieldnamebuf, 0, fieldnamelen);
                    _state.Name = Encoding.UTF8.GetString(_fieldnamebuf, 0, fieldnamelen);
                    int ign;
                    _mru.Add(_state.Name, out ign);
                }
			}
			else
			{
				_state.Name = "";
			}

			// A nested document has its own 4-byte version after its name, and it must be 1 like
			// the top-level one.
			if (_state.DataType == DataType.Document)
			{
				// if there is a Document element, it 
				// will have unquoted char's and numbers
				// following it
				/// Read Document data
				_state.DocumentVersion = _stream.ReadUInt32 ();
				if (_state.DocumentVersion != 1)
					throw new InvalidDocumentVersionException (_state.DocumentVersion);
			}
		}
	}
}
