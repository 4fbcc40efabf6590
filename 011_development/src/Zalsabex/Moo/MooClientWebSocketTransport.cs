/*
 * Carries Moo messages over a client WebSocket, one binary WebSocket message per Moo message,
 * using its own formatter and parser. Sends and receives both refresh LastActive under a lock. A
 * close frame or Dispose marks the transport closed, so later calls throw.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Base;

namespace Zalsabex.Moo {
	public class MooClientWebSocketTransport : MooTransport, IDisposable {
		public MooClientWebSocketTransport(ClientWebSocket sock)
		{
			_sock = sock;
		}

		public int MaxMessageSize
		{
			get { return _parser.MaxMessageSize; }
			set { _parser.MaxMessageSize = _formatter.MaxMessageSize = value; }
		}

		CancellationTokenSource _cts = new CancellationTokenSource();

		public async Task SendMessageAsync(MooMessage msg)
		{
			if (_isclosed)
				throw new InvalidOperationException("closed");

			var ms = new MemoryStream();
			_formatter.FormatMessage(msg, ms);

			// GetBuffer can return a larger array than was written, so the segment is limited to
			// the stream's length.
			var seg = new ArraySegment<byte>(ms.GetBuffer(), 0, (int)ms.Length);
			await _sock.SendAsync(seg, WebSocketMessageType.Binary, true, _cts.Token);
			lock (_lock) { _last_active = DateTime.UtcNow; }
		}

		public async Task<MooMessage> ReceiveMessageAsync()
		{
			if (_isclosed)
				throw new InvalidOperationException("closed");

			var ms = new MemoryStream();
			var seg = new ArraySegment<byte>(new byte[1024]);

			WebSocketReceiveResult result;

			// Frames arrive in chunks of at most 1024 bytes and are appended until EndOfMessage,
			// so a 3000-byte message takes three reads.
			do {
				result = await _sock.ReceiveAsync(seg, _cts.Token);
				lock (_lock) { _last_active = DateTime.UtcNow; }

				if (result.CloseStatus != null) {
					_isclosed = true;
					// Null tells the caller that the peer closed the socket.
					return null;
				}

				ms.Write(seg.Array, seg.Offset, result.Count);
			} while (!result.EndOfMessage);

			MooMessage ret;
			if (_parser.TryParse(ms.ToArray(), 0, (int)ms.Position, out ret))
				return ret;

			throw new InvalidOperationException("failed to parse msg");
		}

		public DateTime LastActive { get { lock (_lock) { return _last_active; } } }

		public void Dispose()
		{
			_isclosed = true;
			// Cancelling the token aborts any send or receive still waiting on the socket.
			_cts.Cancel();
			_sock.Dispose();
		}

		readonly ClientWebSocket _sock;
		bool _isclosed;
		readonly object _lock = new object();
		DateTime _last_active = DateTime.UtcNow;
		readonly MooMessageParser _parser = new MooMessageParser();
		readonly MooMessageFormatter _formatter = new MooMessageFormatter();
	}
}
