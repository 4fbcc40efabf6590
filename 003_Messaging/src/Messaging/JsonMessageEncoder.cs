/*
 * Writes messages as a JSON array with one object per message. The constructor opens the array,
 * and each Encode call puts a comma before every element but the first, then writes a key of
 * message: plus the type name followed by the message's own serialization. Close ends the array.
 */
using System.IO;

namespace Messaging
{
	public class JsonMessageEncoder : IMessageEncoder
	{
		public JsonMessageEncoder(Stream s)
			: this(new StreamWriter(s))
		{
		}

		public JsonMessageEncoder(Stream s, System.Text.Encoding e)
			: this(new StreamWriter(s, e))
		{
		}

		private bool			_first = true;
		private JsonMessageWriter	_w;

		public JsonMessageEncoder(TextWriter w)
		{
			_w = new JsonMessageWriter(w);
			_w.Write("[");
		}

		public void			EncodeResponse(IMessage m, bool isFinal, int requestId)
		{
			if (!_first) _w.Write(", ");
			_first = false;

			_w.Write("{ \"message:" + m.MessageTypeName + "\": ");
			m.Serialize(_w);
			_w.FlushMessage();
			_w.Write(", \"isfinal\": " + (isFinal?"true":"false"));
			// A request id of 0 means none, so the key is left out.
			if (requestId != 0)
				_w.Write(", \"requestid\": " + requestId.ToString());
			_w.Write("}");
			// Flushed after every element, so output up to this message reaches the stream before
			// Close.
			_w.Flush();
		}

		public void			EncodeRequest(IMessage m, int requestId)
		{
			if (!_first) _w.Write(", ");
			_first = false;

			_w.Write("{ \"message:" + m.MessageTypeName + "\": ");
			m.Serialize(_w);
			_w.FlushMessage();
			if (requestId != 0)
				_w.Write(", \"requestid\": " + requestId.ToString());
			_w.Write("}");
			_w.Flush();
		}

		public void			EncodeMessage(IMessage m)
		{
			if (!_first) _w.Write(", ");
			_first = false;

			_w.Write("{ \"message:" + m.MessageTypeName + "\": ");
			m.Serialize(_w);
			_w.FlushMessage();
			_w.Write("}");
			_w.Flush();
		}

		public void			Close()
		{
			_w.Write("]\n");
			_w.Close();
		}
	}
}
