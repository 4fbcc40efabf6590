/*
 * Converts IMessage objects to and from PELRAVIA binary and text form. Each encoder builds a
 * PELRAVIA writer over a stream, wraps it in a PELRAVIAMessageEncoder, usually validates the
 * message, encodes it, then writes one more end-of-list marker before taking the bytes. Byte-array
 * and ByteBuffer decoding goes through a per-thread PELRAVIAMessageDecodeSession that reuses one
 * reader and decoder. Stream and text decoding build a fresh reader and decoder on each call.
 */
using System;
using System.IO;
using System.Text;
using PELRAVIA;
using Base;

namespace Messaging
{
	/// <summary>
	/// Creates its reader and decoder on the first decode. Later calls only re-point the reader at
	/// new data with Init; the decoder keeps its reference to that same reader. There is no
	/// locking, so one instance must not be used by two threads at once.
	/// </summary>
	public class PELRAVIAMessageDecodeSession
	{
		private PELRAVIA.BinaryReader _reader;
		private PELRAVIAMessageDecoder _dec;

		/// <summary>
		/// Reads s.Data, the whole backing array of the buffer.
		/// </summary>
		public IMessage DecodeBinaryMessage(ByteBuffer s)
		{
			if(_reader == null) {
				_reader = new PELRAVIA.BinaryReader(s.Data);
				_dec = new PELRAVIAMessageDecoder(_reader);
			} else {
				_reader.Init(s.Data);
			}

			return _dec.DecodeMessage();
		}

		public IMessage DecodeBinaryMessage(byte[] s)
		{
			if(_reader == null) {
				_reader = new PELRAVIA.BinaryReader(s);
				_dec = new PELRAVIAMessageDecoder(_reader);
			} else {
				_reader.Init(s);
			}


			return _dec.DecodeMessage();
		}

		/// <summary>
		/// requestId comes from a top-level "__requestId" Int32 field and stays 0 when that field
		/// is absent.
		/// </summary>
		public IMessage DecodeBinaryRequest(out int requestId, byte[] s)
		{
			if(_reader == null) {
				_reader = new PELRAVIA.BinaryReader(s);
				_dec = new PELRAVIAMessageDecoder(_reader);
			} else {
				_reader.Init(s);
			}

			return _dec.DecodeRequest(out requestId);
		}

		/// <summary>
		/// isFinal starts true and turns false only when a "__nonFinal" Boolean field is read.
		/// </summary>
		public IMessage DecodeBinaryResponse(out int requestId, out bool isFinal, byte[] s)
		{
			if(_reader == null) {
				_reader = new PELRAVIA.BinaryReader(s);
				_dec = new PELRAVIAMessageDecoder(_reader);
			} else {
				_reader.Init(s);
			}

			return _dec.DecodeResponse(out requestId, out isFinal);
		}
	}

	public static class PELRAVIAMessageHelper
	{
		/// <summary>
		/// A ThreadStatic field is null on every new thread, so each method below creates that
		/// thread's session on first use. Threads never share a reader this way.
		/// </summary>
		[ThreadStatic]
		private static PELRAVIAMessageDecodeSession _session;

		/// <summary>
		/// The direct cast throws InvalidCastException on a type mismatch. The out-parameter
		/// overloads further down use "as" instead and yield null.
		/// </summary>
		public static T DecodeBinaryMessage<T>(ByteBuffer s)
		{
			return (T) DecodeBinaryMessage(s);
		}
		public static IMessage DecodeBinaryMessage(ByteBuffer s)
		{
			if(_session == null)
				_session = new PELRAVIAMessageDecodeSession();
			return _session.DecodeBinaryMessage(s);
		}
		public static T DecodeBinaryMessage<T>(byte[] s)
		{
			return (T) DecodeBinaryMessage(s);
		}
		public static IMessage DecodeBinaryMessage(byte[] s)
		{
			if(_session == null)
				_session = new PELRAVIAMessageDecodeSession();
			return _session.DecodeBinaryMessage(s);
		}
		public static IMessage DecodeBinaryRequest(out int requestId, byte[] s)
		{
			if(_session == null)
				_session = new PELRAVIAMessageDecodeSession();
			return _session.DecodeBinaryRequest(out requestId, s);
		}
		public static IMessage DecodeBinaryResponse(out int requestId, out bool isFinal, byte[] s)
		{
			if(_session == null)
				_session = new PELRAVIAMessageDecodeSession();
			return _session.DecodeBinaryResponse(out requestId, out isFinal, s);
		}

		/// <summary>
		/// Same as ToByteBuffer but skips m.Validate. Retain is called inside the using block,
		/// before the stream is disposed.
		/// </summary>
		public static ByteBuffer ToByteBufferNoValidate(this IMessage m)
		{
			using (var b = new ByteBufferStream())
			{
				var fdw = new PELRAVIA.BinaryWriter(b);
				var enc = new PELRAVIAMessageEncoder(fdw);
				enc.EncodeMessage(m);
				// EndMessage has already closed the message's own element list. This extra marker
				// closes the enclosing top level, which is also what PELRAVIAMessageWriter.Close
				// writes.
				fdw.WriteEndElementList();
				return b.Buffer.Retain();
			}
		}
		public static byte[] EncodeBinaryMessageNoValidate(IMessage m)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			enc.EncodeMessage(m);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}
		/// <summary>
		/// A requestId of 0 is not written at all, because BeginMessage omits it. The decoder
		/// reports 0 either way.
		/// </summary>
		public static byte[] EncodeBinaryRequestNoValidate(IMessage m, int requestId)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			enc.EncodeRequest(m, requestId);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}
		/// <summary>
		/// When isFinal is true, no "__nonFinal" field is written. For example, isFinal false with
		/// requestId 7 writes "__nonFinal" true and "__requestId" 7.
		/// </summary>
		public static byte[] EncodeBinaryResponseNoValidate(IMessage m, bool isFinal, int requestId)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			enc.EncodeResponse(m, isFinal, requestId);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}
		public static ByteBuffer ToByteBuffer(this IMessage m)
		{
			using (var b = new ByteBufferStream())
			{
				var fdw = new PELRAVIA.BinaryWriter(b);
				var enc = new PELRAVIAMessageEncoder(fdw);
				// Validate runs before the encoder writes any of the message's fields.
				m.Validate();
				enc.EncodeMessage(m);
				fdw.WriteEndElementList();
				return b.Buffer.Retain();
			}
		}

		public static byte[] EncodeBinaryMessage(IMessage m)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			m.Validate();
			enc.EncodeMessage(m);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}
		public static byte[] EncodeBinaryRequest(IMessage m, int requestId)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			m.Validate();
			enc.EncodeRequest(m, requestId);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}
		public static byte[] EncodeBinaryResponse(IMessage m, bool isFinal, int requestId)
		{
			MemoryStream m_OutStream = new MemoryStream();
			PELRAVIA.BinaryWriter fdw = new PELRAVIA.BinaryWriter(m_OutStream);
			PELRAVIAMessageEncoder enc = new PELRAVIAMessageEncoder(fdw);
			m.Validate();
			enc.EncodeResponse(m, isFinal, requestId);
			fdw.WriteEndElementList();
			return m_OutStream.ToArray();
		}

		/// <summary>
		/// The writer is neither closed nor disposed here, so the caller keeps control of the
		/// stream. EndMessage flushes the writer after the message.
		/// </summary>
		public static void EncodeBinaryMessageToStream(IMessage m, Stream s)
		{
			var fdw = new PELRAVIA.BinaryWriter(s);
			var enc = new PELRAVIAMessageEncoder(fdw);
			m.Validate();
			enc.EncodeMessage(m);
			fdw.WriteEndElementList();
		}

		/// <summary>
		/// Builds a new reader and decoder for each call, unlike the byte-array overloads, which
		/// use the thread's session.
		/// </summary>
		public static IMessage DecodeBinaryMessage(Stream s)
		{
			var br = new PELRAVIA.BinaryReader(s);
			var dec = new PELRAVIAMessageDecoder(br);
			return dec.DecodeMessage();
		}
		public static IMessage DecodeBinaryRequest(out int requestId, Stream s)
		{
			var br = new PELRAVIA.BinaryReader(s);
			var dec = new PELRAVIAMessageDecoder(br);
			return dec.DecodeRequest(out requestId);
		}
		public static IMessage DecodeBinaryResponse(out int requestId, out bool isFinal, Stream s)
		{
			var br = new PELRAVIA.BinaryReader(s);
			var dec = new PELRAVIAMessageDecoder(br);
			return dec.DecodeResponse(out requestId, out isFinal);
		}

		/// <summary>
		/// p is null if decoding returned null or if the message is of another type.
		/// </summary>
		public static void DecodeBinaryMessage<T>(out T p, Stream stream) where T : class, IMessage
		{
			var m = DecodeBinaryMessage(stream);
			p = m as T;
		}
		public static void DecodeBinaryRequest<T>(out T p, out int requestId, Stream stream) where T : class, IMessage
		{
			var m = DecodeBinaryRequest(out requestId, stream);
			p = m as T;
		}
		public static void DecodeBinaryResponse<T>(out T p, out int requestId, out bool isFinal, Stream stream) where T : class, IMessage
		{
			var m = DecodeBinaryResponse(out requestId, out isFinal, stream);
			p = m as T;
		}
		/// <summary>
		/// Compares the two messages by their validated binary encodings. Any difference in
		/// serialized field order or value therefore counts as a difference. A length mismatch
		/// returns false before any byte is compared; equal lengths are then checked byte by byte.
		/// </summary>
		public static bool MessagesAreIdentical(IMessage oldmessage, IMessage newmessage)
		{
			byte[] olddata = EncodeBinaryMessage(oldmessage);
			byte[] newdata = EncodeBinaryMessage(newmessage);
			if(olddata.Length != newdata.Length)
				return false;

			for(int i=0; i < olddata.Length; i++) {
				if(olddata[i] != newdata[i])
					return false;
			}
			return true;
		}

		public static IMessage DecodeTextMessage(string s)
		{
			// The string is turned into UTF-8 bytes so the stream-based text reader can parse it.
			var DataStream = new MemoryStream(Encoding.UTF8.GetBytes(s));
			var br = new PELRAVIA.TextReader(DataStream);
			var dec = new PELRAVIAMessageDecoder(br);
			return dec.DecodeMessage();
		}
		public static string EncodeCompactTextMessage(IMessage m)
		{
			var OutDataStream = new System.IO.MemoryStream();
			// Uses TextWriterOptions.Compact, where EncodeTextMessage below uses the writer's
			// default options.
			var tw = new PELRAVIA.TextWriter(OutDataStream, TextWriterOptions.Compact);
			var encoder = new PELRAVIAMessageEncoder(tw);
			m.Validate();
			encoder.EncodeMessage(m);
			tw.WriteEndElementList();
			byte[] bb = OutDataStream.ToArray();
			// The written bytes are decoded back from UTF-8 into the returned string.
			return Encoding.UTF8.GetString(bb, 0, bb.Length);
		}
		public static string EncodeTextMessage(IMessage m)
		{
			var OutDataStream = new System.IO.MemoryStream();
			var tw = new PELRAVIA.TextWriter(OutDataStream);
			var encoder = new PELRAVIAMessageEncoder(tw);
			m.Validate();
			encoder.EncodeMessage(m);
			tw.WriteEndElementList();
			byte[] bb = OutDataStream.ToArray();
			return Encoding.UTF8.GetString(bb, 0, bb.Length);
		}
		public static IMessage DecodeTextMessage(Stream s)
		{
			var br = new PELRAVIA.TextReader(s);
			var dec = new PELRAVIAMessageDecoder(br);
			return dec.DecodeMessage();
		}
		public static void EncodeTextMessageToStream(IMessage m, Stream s)
		{
			// The whole text encoding is built in memory and then written to the stream in one
			// call.
			byte[] b = Encoding.UTF8.GetBytes(EncodeTextMessage(m));
			s.Write(b, 0, b.Length);
		}
		public static void DecodeTextMessage<T>(out T p, string str) where T : class, IMessage
		{
			var m = DecodeTextMessage(new MemoryStream(Encoding.UTF8.GetBytes(str)));
			p = m as T;
		}
		public static void DecodeTextMessage<T>(out T p, Stream stream) where T : class, IMessage
		{
			var m = DecodeTextMessage(stream);
			p = m as T;
		}

		/// <summary>
		/// Hashes through HashMessageWriter, so the result depends on m.Serialize and not on the
		/// PELRAVIA encoding. Validate is not called here.
		/// </summary>
		public static long HashMessage(IMessage m)
		{
			var w = new HashMessageWriter();
			m.Serialize(w);
			return (long)w.Hash;
		}
	}
}
