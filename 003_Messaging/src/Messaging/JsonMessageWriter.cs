using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Messaging
{
	/// <summary>
	/// Writes a message as a JSON object for JsonMessageEncoder: fields as members, arrays as
	/// JSON arrays of their values, nested messages as objects, byte fields as base64.
	/// FlushMessage closes the object of the message being written.
	/// </summary>
	public class JsonMessageWriter : IMessageWriter
	{
		readonly TextWriter _w;
		// one entry a nesting level: true while it is an array; the count of what it holds so far
		readonly Stack<(bool array, int count)> _levels = new Stack<(bool, int)>();

		public JsonMessageWriter(TextWriter w)
		{
			_w = w;
		}

		public void Write(string s) => _w.Write(s);
		public void Flush() => _w.Flush();

		/// <summary>Ends the message object (an empty one when it had no fields).</summary>
		public void FlushMessage()
		{
			// No field was written, so _Name never opened the root object.
			if (_levels.Count == 0)
				_w.Write("{}");
			// Closes every level still open, the root object included.
			while (_levels.Count > 0)
				_w.Write(_levels.Pop().array ? "]" : "}");
		}

		void _Name(string name)
		{
			// The first field opens the root object lazily.
			if (_levels.Count == 0)
			{
				_w.Write("{");
				_levels.Push((false, 0));
			}
			// count is the number of items already written: the third field sees 2 and writes ", "
			// first.
			var (array, count) = _levels.Pop();
			_levels.Push((array, count + 1));
			if (count > 0) _w.Write(", ");
			// Array elements are written without a name.
			if (!array)
			{
				_w.Write(Quote(name));
				_w.Write(": ");
			}
		}

		static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (var c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20) sb.AppendFormat("\\u{0:x4}", (int)c);
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}

		public void WriteField(string name, int value) { _Name(name); _w.Write(value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public void WriteField(string name, long value) { _Name(name); _w.Write(value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		/// <summary>
		/// "R" keeps enough digits that the text parses back to the same double.
		/// </summary>
		public void WriteField(string name, double value) { _Name(name); _w.Write(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public void WriteField(string name, bool value) { _Name(name); _w.Write(value ? "true" : "false"); }
		public void WriteField(string name, string value) { _Name(name); _w.Write(value == null ? "null" : Quote(value)); }
		public void WriteField(string name, byte[] value) { _Name(name); _w.Write(value == null ? "null" : Quote(Convert.ToBase64String(value))); }
		public void WriteField(string name, Guid value) { _Name(name); _w.Write(Quote(value.ToString())); }
		public void WriteField(string name, Sooid value) { _Name(name); _w.Write(Quote(value.ToString())); }

		public void WriteObject(string name, IMessage value)
		{
			_Name(name);
			_w.Write("{");
			_levels.Push((false, 0));
			value.Serialize(this);
			// Drops the nested level, so the next field counts against the parent level.
			_levels.Pop();
			_w.Write("}");
		}

		public void WriteMessage(string name, IMessage value)
		{
			_Name(name);
			// The value is a one-member object whose key carries the type name; "}}" closes both
			// objects.
			_w.Write("{" + Quote("message:" + value.MessageTypeName) + ": {");
			_levels.Push((false, 0));
			value.Serialize(this);
			_levels.Pop();
			_w.Write("}}");
		}

		public void BeginArray(string name)
		{
			_Name(name);
			_w.Write("[");
			_levels.Push((true, 0));
		}

		public void EndArray(string name)
		{
			// name is not checked; each call must pair with BeginArray.
			_levels.Pop();
			_w.Write("]");
		}

		public void Close() => _w.Flush();
	}
}
