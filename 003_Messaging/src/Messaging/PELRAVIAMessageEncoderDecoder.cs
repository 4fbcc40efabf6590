using System;
using System.Linq;
using PELRAVIA;

using Base;
namespace Messaging
{
	/// <summary>
	/// Encodes Messages into PELRAVIA streams.
	/// </summary>
	public class PELRAVIAMessageEncoder : IMessageEncoder
	{
		private PELRAVIAMessageWriter _w;

		public PELRAVIAMessageEncoder(IWriter w) {
			_w = new PELRAVIAMessageWriter(w);
		}

		public void EncodeResponse(IMessage m, bool isFinal, int requestId)
		{
			// BeginMessage writes __nonFinal and __requestId, and DecodeOneMessage reads them back
			// as control fields instead of message fields.
			_w.BeginMessage(m.MessageTypeName, isFinal, requestId);
			m.Serialize(_w);
			_w.EndMessage();
		}
		public void EncodeRequest(IMessage m, int requestId)
		{
			// A request is always written with isFinal false, so it decodes with __nonFinal set.
			_w.BeginMessage(m.MessageTypeName, false, requestId);
			m.Serialize(_w);
			_w.EndMessage();
		}
		public void EncodeMessage(IMessage m)
		{
			// Final with request id 0 writes neither header field.
			_w.BeginMessage(m.MessageTypeName, true, 0);
			m.Serialize(_w);
			_w.EndMessage();
		}

		public void Close() {
			_w.Close();
		}
	}




	/// <summary>
	/// Decodes Messages from PELRAVIA Streams.
	/// </summary>
	public class PELRAVIAMessageDecoder : IMessageDecoder
	{
		private IReader _r;

		public PELRAVIAMessageDecoder(IReader reader) {
			_r = reader;
		}

		/// <summary>
		/// Reads fields until the marker set by the caller. Nested element lists recurse with their
		/// own marker.
		/// </summary>
		private void DecodeOneMessage(IMessage m, out int requestId, out bool isFinal)
		{
			requestId = 0;
			isFinal = true;
			// update the element list, keep going until we've read 
			// all the arrays etc.
			while(_r.ReadUntilMarker())
			{
				switch(_r.DataType) {
					case DataType.ElementList:
					{
						// need to get an copy of the message to fill in
						// handle sub-messages
						int colon = _r.Name.IndexOf(':');
						
						IMessage child=null;
						if(colon == -1) {
							try {
								child = m.MakeObjectField(_r.Name);
							} catch(UnknownFieldException) {
								// frivoulous? either way we want to parse through this
								// message if we are skipping it
								_r.Mark();
								while(_r.ReadUntilMarker());
								break;	// out of the case statement
							}
							_r.Mark();
							// The request id and final flag of nested lists are discarded.
							DecodeOneMessage(child, out int rid, out bool ifinal2);
						} else {
							string objectName = _r.Name.Substring(0, colon);
							child = MessageTypeManager.GetInstance(_r.Name.Substring(colon+1));
							
							if(child != null)
							{
								_r.Mark();
								DecodeOneMessage(child, out int rid, out bool ifinal2);
								m.SetField(objectName, child);
							} else {
								// this would suck: unknown message type, and now we need
								// to parse through this message chunk manually.

								Log.WriteError("Couldn't create message of type: " + _r.Name);
								_r.Mark();
								while(_r.ReadUntilMarker());
							}
						}
						break;
					}
					case DataType.Boolean:
						// Only a Boolean named __nonFinal counts, and any value marks the message
						// non-final. __requestId must likewise be Int32.
						if(_r.Name == "__nonFinal")
							isFinal = false;
						else {
							try {
								m.SetField(_r.Name, _r.Boolean);
							} catch(UnknownFieldException) {
							}
						}
						break;
					case DataType.Double:
						try {
							m.SetField(_r.Name, _r.Double);
						} catch(UnknownFieldException) {
						}
						break;
					case DataType.Guid:
						try {
							m.SetField(_r.Name, _r.Guid);
						} catch(UnknownFieldException) {
						}
						break;
					case DataType.Int32:
						if(_r.Name == "__requestId")
							requestId = _r.Int32;
						else {
							try {
								m.SetField(_r.Name, _r.Int32);
							} catch(UnknownFieldException) {
							}
						}
						break;
					case DataType.Int64:
						try {
							m.SetField(_r.Name, _r.Int64);
						} catch(UnknownFieldException) {
						}
						break;
					case DataType.String:
						try {
							m.SetField(_r.Name, _r.String);
						} catch(UnknownFieldException) {
						}
						break;
					case DataType.ByteStream:
						try {
							m.SetField(_r.Name, _r.Bytes);
						} catch(UnknownFieldException) {
						}
						break;
					case DataType.Sooid:
						try {
							m.SetField(_r.Name, _r.Sooid);
						} catch(UnknownFieldException) {
						}
						break;
					default:
						// Ignore Document (Won't ever happen), EndArray (We skip them)
						// and all the (0x88, etc Array tags)
						break;
				}
			}
		}

		private IMessage DecodeCommon(out int requestId, out bool isFinal)
		{
			requestId = 0;
			isFinal = true;
			// read from the top level to get the name of the message
			while(_r.Read())
			{
				switch(_r.DataType) {
					case DataType.ElementList:
					{
						// mark the stream
						_r.Mark();
						IMessage m = MessageTypeManager.GetInstance(_r.Name);
						if(m == null) {
							Log.WriteWarning("Invalid Type while decoding message: " + _r.Name);
						
							// uhoh .. have no idea what type of thing that was. Skip over it.
							while(_r.ReadUntilMarker());
						} else {
							DecodeOneMessage(m, out requestId, out isFinal);
							return m;
						}
						break;
					}
					case DataType.Document:
						break;
				}
			}

			// this message is probably corrupt
			return null;
		}

		/// <summary>
		/// Decode a message that is a response from a earlier request.
		/// </summary>
		public IMessage DecodeResponse(out int requestId, out bool isFinal) {
			return DecodeCommon(out requestId, out isFinal);
		}

		/// <summary>
		/// Decode a message that is a request (note that some messages 
		/// are both ... and just not response messages.
		/// </summary>
		public IMessage DecodeRequest(out int requestId) {
			bool isFinal;
			return DecodeCommon(out requestId, out isFinal);
		}

		/// <summary>
		/// Decode a standalone message.
		/// </summary>
		public IMessage DecodeMessage() {
			bool isFinal;
			int requestId;
			return DecodeCommon(out requestId, out isFinal);
		}
	}







	/// <summary>
	/// Writes Messages to PELRAVIA Streams.
	/// </summary>
	public class PELRAVIAMessageWriter : IMessageWriter
	{
		private IWriter _w;

		internal void BeginMessage(string typename, bool isFinal, int requestId) {
			_w.WriteBeginElementList(typename);
			// Only the non-final case is written; if the field is absent, the decoder treats the
			// message as final.
			if(!isFinal)
				_w.WriteBoolean("__nonFinal", true);
			// Request id 0 means none, so a request sent with id 0 decodes the same as one without
			// an id.
			if(requestId != 0)
				_w.WriteInt32("__requestId", requestId);
		}
		/// <summary>
		/// Arrays write no markers; element values go out as plain fields.
		/// </summary>
		public void BeginArray(string name) { }
		public void EndArray(string name) { }

		/// <summary>
		/// Close writes one more end marker before flushing and closing the underlying writer.
		/// </summary>
		public void Close() {
			_w.WriteEndElementList();
			_w.Flush();
			_w.Close();
		}
		internal void EndMessage() {
			_w.WriteEndElementList();
			_w.Flush();
		}

		public PELRAVIAMessageWriter(IWriter w) {
			_w = w;
		}

		public void WriteField(string name, int value)
		{
			_w.WriteInt32(name, value);
		}
		public void WriteField(string name, string value)
		{
			_w.WriteString(name, value);
		}
		public void WriteField(string name, double value)
		{
			_w.WriteDouble(name, value);
		}
		public void WriteField(string name, byte[] value)
		{
			_w.WriteByteStream(name, value);
		}
		public void WriteField(string name, bool value)
		{
			_w.WriteBoolean(name, value);
		}
		public void WriteField(string name, Sooid value)
		{
			_w.WriteSooid(name, value);
		}
		public void WriteField(string name, Guid value)
		{
			_w.WriteGuid(name, value);
		}
		public void WriteField(string name, long value)
		{
			_w.WriteInt64(name, value);
		}
		public void WriteObject(string name, IMessage value)
		{
			_w.WriteBeginElementList(name);
			value.Serialize(this);
			_w.WriteEndElementList();
		}
		public void WriteMessage(string name, IMessage value)
		{
			// The ":" + type suffix lets the decoder construct the child by type name. A field
			// name containing ':' would be split at its first colon.
			_w.WriteBeginElementList(name + ":" + value.MessageTypeName);
			value.Serialize(this);
			_w.WriteEndElementList();
		}
	}
}
