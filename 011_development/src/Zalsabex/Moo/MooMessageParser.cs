using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Zalsabex.Moo {
	// Parse a byte stream into a sequence of Moo messages.
	//
	// After each successful parse, the Parser will be reset and ready to parse the
	// next message. The Reset() method can be used to abandon an in-progress parse.
	//
	// By default, MooMessageParser will generate an exception if the serialized size
	// of the message (including headers and body) exceeds MaxMessageSize. This prevents
	// an out-of-memory abort due to a maliciously-crafted message.
	//
	public class MooMessageParser {
		public MooMessageParser()
		{
			Reset();
		}

		// Configuration

		int _max_message_size = 16777216;
		// 16 MiB
		public int MaxMessageSize { get { return _max_message_size; } set { _max_message_size = value; } }

		// API

		public bool TryParse(byte[] data, int offset, int count, out MooMessage message)
		{
			int bytes_consumed;
			var ret = Feed(data, offset, count, out bytes_consumed, out message);
			// Resetting discards any partial state. Bytes after the first complete message are
			// ignored.
			Reset();
			return ret;
		}

		// parse a message consisting exactly of the contents of data
		// returns false if parsing is incomplete
		public bool TryParse(byte[] data, out MooMessage message)
		{
			return TryParse(data, 0, data.Length, out message);
		}

		public void Reset()
		{
			_message_size = 0;
			_lastbyte = 0;
			_headerms = new MemoryStream();
			_contentms = new MemoryStream();
			// -1 means headers are still being read. A value of 0 or more is the number of content
			// bytes still expected.
			_content_left = -1;
			_message = null;
		}

		// attempt to parse bytes, returns true if message complete
		//
		// on complete, the parser is reset and ready for the next message
		// BytesConsumed is the number of bytes used from the input stream
		// output values are valid only when this function returns true
		public bool Feed(byte[] data, int offset, int count, out int bytes_consumed, out MooMessage message)
		{
			bytes_consumed = 0;
			message = null;

			while (count > 0) {
				var b = data[offset];

				bytes_consumed++;

				if (_content_left == -1) {
					// Two consecutive LFs end the header block. Only the first LF is stored, so
					// the header text ends in '\n' and yields a trailing empty line.
					if (b == LF && _lastbyte == LF) {
						ParseHeaders();
						// will be 0 if there is no content
					} else {
						_headerms.WriteByte(data[offset]);
					}
				} else {
					_contentms.WriteByte(b);
					_content_left--;
				}

				// This is also checked right after ParseHeaders, so a message without content
				// completes on its blank line.
				if (_content_left == 0) {
					// we have a complete msg
					_message.Content.Set(_contentms.ToArray(), false);
					_message.ValidateIncoming();
					message = _message;
					Reset();
					return true;
				}

				_lastbyte = b;

				// check for too-large message
				if (++_message_size > _max_message_size) {
					throw new MooMessageTooLargeException();
				}

				offset++;
				count--;
			}

			// message isn't done yet
			return false;
		}

		// implementation starts here
		private const byte LF = 0x0A;
		private byte _lastbyte;
		private MemoryStream _headerms, _contentms;
		private int _content_left;
		private MooMessage _message;
		private int _message_size;

		private void ParseHeaders()
		{
			_message = new MooMessage();

			// Splitting only on '\n' leaves any '\r' in the line, where the control-character
			// check rejects it.
			var lines = Encoding.UTF8.GetString(_headerms.ToArray()).Split('\n');

			if (lines.Length == 0) {
				throw new MooProtocolViolationException("empty headers");
			}

			int linen = 0;
			foreach (var line in lines) {

				// reject control characters
				if (line.Any(x => char.IsControl(x))) {
					throw new MooProtocolViolationException("headers may not contain control characters '");
				}

				// first line?
				if (linen == 0) {
					// forbid whitespace besides a simple space
					var intro = line.Split(new[] { ' ' });

					if (intro.Length != 3) {
						throw new MooProtocolViolationException(String.Format("invalid first line: '{0}'", line));
					}

					var mooversion = intro [0];
					var verb = intro [1];
					var name = intro [2];

					// parse out version, which must be moo/1
					var version = mooversion.Split('/');

					if (version.Length != 2 || version [0] != "MOO" || version [1] != "1") {
						throw new MooProtocolViolationException(String.Format("invalid protocol specification: '{0}'", mooversion));
					}

					_message.Verb = verb;
					_message.Name = name;
				} else if (line != "") {
					// all other lines; blank lines are skipped

					// look for ": "
					var split = line.IndexOf(": ", StringComparison.Ordinal);
					if (split == -1) {
						throw new MooProtocolViolationException(String.Format("invalid header line: '{0}'", line));
					}

					// ensure no whitespace in header name (including trailing).. who knows what will happen with nonbreaking space
					for (int i = 0; i < split; i++) {
						if (Char.IsWhiteSpace(line [i])) {
							throw new MooProtocolViolationException("header names may not contain whitespace");
						}

						// split out header name & value
						var hdr = line.Substring(0, split);
						var val = line.Substring(split + 2);

						_message.SetHeader(hdr, val);
					}
				}

				linen++;
			}

			// content-length is valid
			_content_left = _message.ContentLength ?? 0;
		}
	}
}
