/*
 * Defines the Moo message model and its wire writer. MooMessage holds a verb, a name,
 * case-insensitive headers and a body, with typed accessors over the Request-Id, Content-Type and
 * Content-Length headers. MooMessageFormatter writes a message as a UTF-8 text head followed by
 * the raw body, and rejects any message larger than its cap. Transports move messages, and the
 * receiver of a request answers through MooRequestContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Zalsabex.Moo
{
	public delegate void MooMessageDelegate(MooMessage msg);
	public delegate void MooRequestDelegate(MooRequestContext cx, MooMessage msg);
	public delegate void MooDisconnectedDelegate(MooDisconnectReason reason);

	public class MooProtocolViolationException : Exception
	{
		public MooProtocolViolationException(string message) : base(message) { }
	}

	public class MooMessageTooLargeException : MooProtocolViolationException
	{
		public MooMessageTooLargeException() : base("message too large") { }
	}

	/// <summary>Carries Moo messages in both directions.</summary>
	public interface MooTransport : IDisposable
	{
		Task SendMessageAsync(MooMessage msg);
		Task<MooMessage> ReceiveMessageAsync();   // null when the peer closed
		DateTime LastActive { get; }
	}

	/// <summary>The receiving side of one request: answer with Continue (more to come) or Complete.</summary>
	public interface MooRequestContext
	{
		event MooDisconnectedDelegate Disconnected;
		void Continue(MooMessage msg);
		void Complete(MooMessage msg);
	}

	/// <summary>"MOO/1 VERB NAME", one "Header: value" line each, a blank line, then Content-Length bytes of body.</summary>
	public sealed class MooMessage
	{
		/// <summary>
		/// Header names compare ignoring case, so Request-Id and request-id are the same entry.
		/// </summary>
		readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string Verb { get; set; }
		public string Name { get; set; }
		public MooContent Content { get; } = new MooContent();
		public IReadOnlyDictionary<string, string> Headers => _headers;

		public string GetHeader(string name) => _headers.TryGetValue(name, out var v) ? v : null;

		public void SetHeader(string name, string value)
		{
			// Setting a header to null removes it; this is how ContentLength = null clears
			// Content-Length.
			if (value == null) _headers.Remove(name);
			else _headers[name] = value;
		}

		public string RequestId { get => GetHeader("Request-Id"); set => SetHeader("Request-Id", value); }
		public string ContentType { get => GetHeader("Content-Type"); set => SetHeader("Content-Type", value); }

		public int? ContentLength
		{
			// A missing or non-numeric Content-Length reads as null.
			get => int.TryParse(GetHeader("Content-Length"), out var n) ? n : (int?)null;
			set => SetHeader("Content-Length", value?.ToString());
		}

		/// <summary>Every received message names its request.</summary>
		public void ValidateIncoming()
		{
			if (RequestId == null)
				throw new MooProtocolViolationException("missing Request-Id");
		}
	}

	public sealed class MooMessageFormatter
	{
		public int MaxMessageSize { get; set; } = 16777216;

		public void FormatMessage(MooMessage msg, Stream to)
		{
			var sb = new StringBuilder();
			sb.Append("MOO/1 ").Append(msg.Verb).Append(' ').Append(msg.Name).Append('\n');
			// Any stored Content-Length is skipped and rewritten from the actual body size, so a
			// stale value is never sent; an empty body sends no Content-Length at all.
			foreach (var h in msg.Headers)
				if (!h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					sb.Append(h.Key).Append(": ").Append(h.Value).Append('\n');
			if (msg.Content.Count > 0)
				sb.Append("Content-Length: ").Append(msg.Content.Count).Append('\n');
			sb.Append('\n');
			var head = Encoding.UTF8.GetBytes(sb.ToString());
			// The cap counts the head plus the body; with the default 16 MiB, a 100-byte head and
			// a 16777200-byte body total 16777300 and throw before anything is written.
			if (head.Length + msg.Content.Count > MaxMessageSize)
				throw new MooMessageTooLargeException();
			to.Write(head, 0, head.Length);
			if (msg.Content.Count > 0)
				to.Write(msg.Content.Data, msg.Content.Offset, msg.Content.Count);
		}
	}
}
