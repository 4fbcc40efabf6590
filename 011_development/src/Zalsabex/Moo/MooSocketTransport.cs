/*
 * Carries Moo messages over a raw socket. A send formats the message into memory and writes it in
 * a loop until every byte has gone. A receive refills one read buffer and feeds it to the parser
 * until a whole message comes out. _Read and _Write wrap the socket's Begin/End calls in tasks.
 * LastActive is updated only when data is read.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Zalsabex.Moo
{
	public class MooSocketTransport : MooTransport, IDisposable
	{
		public MooSocketTransport(Socket socket, int? max_message_size = null)
		{
			this._socket = socket;
			if (max_message_size.HasValue)
				MaxMessageSize = max_message_size.Value;
		}

		public int ReadBufferSize { get { return _readbuf == null ? DEFAULT_READBUF_SIZE : _readbuf.Length; } set { _readbuf = new byte [value]; } }
		public int MaxMessageSize
		{
			get { return _parser.MaxMessageSize; }
			set { _parser.MaxMessageSize = _formatter.MaxMessageSize = value; }
		}

		public async Task SendMessageAsync(MooMessage msg)
		{
			var tmp = new MemoryStream();
			_formatter.FormatMessage(msg, tmp);

			var arr = tmp.GetBuffer();
			int arrayOffset = 0, arrayCount = (int)tmp.Length;
			// A send can accept fewer bytes than asked: 5000 bytes sent as 3000 and then 2000 move
			// the offset to 3000 before the second write.
			while (arrayCount > 0) {
				int n_sent = await _Write(arr, arrayOffset, arrayCount);
				arrayOffset += n_sent;
				arrayCount -= n_sent;
			}
		}

		public async Task<MooMessage> ReceiveMessageAsync()
		{
			MooMessage msg;
			bool complete;

			do {
				// Unread bytes stay in the buffer between calls because Feed stops at the end of a
				// message. If a read yields 1000 bytes and the message ends at byte 600, the next
				// call parses the remaining 400 bytes first.
				if (_readcount == 0) {
					_readoff = 0;
					_readcount = await _Read(_readbuf, 0, _readbuf.Length);
					_lastactive = DateTime.UtcNow;
				}

				// A zero-byte read means the peer closed the connection, and it is reported as
				// null.
				if (_readcount == 0)
					return null;

				int consumed;

				complete = _parser.Feed(_readbuf, _readoff, _readcount, out consumed, out msg);

				_readoff += consumed;
				_readcount -= consumed;
			} while (!complete);

			return msg;
		}

		public DateTime LastActive { get { return _lastactive; } }

		Task<int> _Write(byte[] arr, int offset, int count)
		{
			var tcs = new TaskCompletionSource<int>();

			try {
				_socket.BeginSend(arr, offset, count, SocketFlags.None, ar => {
					try {
						int bytes = _socket.EndSend(ar);
						tcs.TrySetResult(bytes);
					} catch (Exception ex) {
						tcs.TrySetException(ex);
					}
				}, null);
			} catch (Exception ex) {
				// Errors thrown while starting the operation end up in the returned task, the same
				// as errors from its completion.
				tcs.TrySetException(ex);
			}

			return tcs.Task;
		}

		Task<int> _Read(byte[] arr, int offset, int count)
		{
			var tcs = new TaskCompletionSource<int>();

			try {
				_socket.BeginReceive(arr, offset, count, SocketFlags.None, ar => {
					try {
						tcs.TrySetResult(_socket.EndReceive(ar));
					} catch (Exception ex) {
						tcs.TrySetException(ex);
					}
				}, null);
			} catch (Exception ex) {
				tcs.TrySetException(ex);
			}

			return tcs.Task;
		}

		public void Dispose()
		{
			try {
				// Errors from Close are ignored, so disposal never throws.
				_socket.Close();
			} catch {
			}
		}

		const int DEFAULT_READBUF_SIZE = 32768;

		readonly Socket _socket;
		int _readoff, _readcount;
		byte[] _readbuf = new byte [DEFAULT_READBUF_SIZE];
		readonly MooMessageParser _parser = new MooMessageParser();
		readonly MooMessageFormatter _formatter = new MooMessageFormatter();
		DateTime _lastactive = DateTime.UtcNow;
	}
}
