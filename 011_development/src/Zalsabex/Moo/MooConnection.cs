/*
 * Runs a request/response protocol over a MooTransport. Start launches a read loop, which
 * dispatches incoming REQUEST, CONTINUE and COMPLETE messages, and a write loop, which drains a
 * queue filled by Send; both share one lock. Replies are matched to requests by numeric ids.
 * Callbacks and events are posted to the SynchronizationContext captured at construction. A
 * transport failure or Dispose runs OnDisconnected once, and that call fails every outstanding
 * callback with null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zalsabex.Moo {
	/// <summary>
	/// IsCleanShutdown is set when the transport returned no message or the connection was
	/// disposed; Exception is set when a loop failed.
	/// </summary>
	public sealed class MooDisconnectReason {
		public bool IsCleanShutdown { get; set; }

		public Exception Exception { get; set; }

		public override string ToString()
		{
			if (Exception != null)
				return Exception.ToString();
			else if (IsCleanShutdown)
				return "[Clean Shutdown]";
			else
				return "[Unknown Reason]";
		}
	}

	public sealed class MooConnection : IDisposable
	{
		public MooConnection(MooTransport transport)
		{
			// Callbacks run on the constructing thread's context; with no context, Post runs them
			// inline on whichever thread raised them.
			_cx = SynchronizationContext.Current;
			this._transport = transport;
		}

		public DateTime LastActive { get { return _transport.LastActive; } }

		void Post(Action a)
		{
			if (_cx == null)
				a();
			else
				_cx.Post(delegate { a(); }, null);
		}

		public void Start()
		{
			if (_isinitialized)
				throw new InvalidOperationException();

			_isinitialized = true;

			// Both loops are async void: each runs until its first await and then returns, so
			// Start does not block.
			_Reader();
			_Writer();
		}

		readonly object _lock = new object();

		readonly MooTransport _transport;
		readonly SynchronizationContext _cx;

		bool _isinitialized, _isdisconnected;
		bool _isdisposed;

		long _ridgen;
		TaskCompletionSource<bool> _write_tcs;
		readonly Dictionary<string, MooMessageDelegate> _outstanding = new Dictionary<string, MooMessageDelegate>();
		readonly HashSet<RequestContext> _cxs = new HashSet<RequestContext>();
		readonly Queue<MooMessage> _write_q = new Queue<MooMessage>();

		// Reader
		async void _Reader()
		{
			try {
				while (true) {
					var m = await _transport.ReceiveMessageAsync();

					if (m == null) {
						OnDisconnected(new MooDisconnectReason { IsCleanShutdown = true });
						break;
					}

					switch (m.Verb) {
					case "REQUEST":
						var cx = new RequestContext(this, m.RequestId);
						lock (_lock) {
							_cxs.Add(cx);
						}
						OnRequestReceived(cx, m);
						break;
					case "CONTINUE":
						HandleResponse(m, false);
						break;
					case "COMPLETE":
						HandleResponse(m, true);
						break;
					default:
						// Throwing here leaves the loop and reports a disconnect carrying the
						// exception.
						throw new MooProtocolViolationException("invalid verb: '" + m.Verb + "'");
					}
				}
			} catch (Exception ex) {
				OnDisconnected(new MooDisconnectReason { Exception = ex });
			}
		}

		void HandleResponse(MooMessage m, bool rem)
		{
			MooMessageDelegate cb;
			lock (_lock) {
				// CONTINUE keeps the callback for further replies, and only COMPLETE removes it. A
				// reply for an unknown id throws, which ends the read loop and disconnects.
				if (_outstanding.TryGetValue(m.RequestId, out cb)) {
					if (rem)
						_outstanding.Remove(m.RequestId);
				} else {
					throw new MooProtocolViolationException(string.Format("received response for non-outstanding request id '{0}'", m.RequestId));
				}
			}

			Post(delegate { cb(m); });
		}

		// Writer
		void Send(MooMessage msg)
		{
			lock (_lock) {
				if (!_isinitialized)
					throw new InvalidOperationException("attempted to send when not initialized");

				if (_isdisposed)
					throw new ObjectDisposedException("MooConnection");

				// After a disconnect, messages are dropped without raising an error.
				if (_isdisconnected)
					return;

				_write_q.Enqueue(msg);

				// Wakes the writer if it is parked waiting for work.
				var tcs = _write_tcs;
				if (tcs != null) {
					_write_tcs = null;
					tcs.SetResult(true);
				}
			}
		}

		async void _Writer()
		{
			try {
				while (true) {
					MooMessage msg = null;
					TaskCompletionSource<bool> tcs = null;

					lock (_lock) {
						if (_isdisposed)
							return;

						if (_isdisconnected)
							return;

						if (_write_q.Count == 0) {
							// An empty queue parks the writer on a fresh completion source, which
							// the next Send completes.
							tcs = _write_tcs = new TaskCompletionSource<bool>();
						} else {
							msg = _write_q.Dequeue();
						}
					}

					if (msg != null)
						await _transport.SendMessageAsync(msg);
					else
						await tcs.Task;
				}
			} catch (Exception ex) {
				OnDisconnected(new MooDisconnectReason { Exception = ex });
			}
		}

		public void Request(MooMessage request, MooMessageDelegate cb_response)
		{
			string reqid;
			lock (_lock) {
				// Ids start at "1" and go up by one per request. The callback is registered before
				// sending, so a fast reply finds it.
				reqid = (++_ridgen).ToString();
				request.Verb = "REQUEST";
				request.RequestId = reqid;

				_outstanding[reqid] = cb_response;
			}

			Send(request);
		}

		public event MooRequestDelegate RequestReceived;
		public event MooDisconnectedDelegate Disconnected;

		void OnRequestReceived(MooRequestContext cx, MooMessage req)
		{
			Post(delegate {
				if (RequestReceived != null)
					RequestReceived(cx, req);
			});
		}

		void OnDisconnected(MooDisconnectReason reason)
		{
			lock (_lock) {
				if (_isdisconnected)
					return;

				_isdisconnected = true;

				// This runs only once. Each pending callback gets null, so callers must read null
				// as a lost connection.
				foreach (var cx in _cxs)
					cx.OnDisconnected(reason);

				foreach (var cb in _outstanding.Values)
					Post(delegate { cb(null); });

				_outstanding.Clear();

				Post(delegate {
					if (Disconnected != null)
						Disconnected(reason);
				});
			}
		}

		class RequestContext : MooRequestContext
		{
			public event MooDisconnectedDelegate Disconnected;

			readonly MooConnection _conn;
			readonly string _requestid;

			public RequestContext(MooConnection conn, string requestid)
			{
				this._conn = conn;
				this._requestid = requestid;
			}

			public void Continue(MooMessage msg)
			{
				msg.Verb = "CONTINUE";
				msg.RequestId = _requestid;
				_conn.Send(msg);
			}

			public void Complete(MooMessage msg)
			{
				msg.Verb = "COMPLETE";
				msg.RequestId = _requestid;
				_conn.Send(msg);
				lock (_conn._lock) {
					// A completed request no longer receives disconnect notifications.
					_conn._cxs.Remove(this);
				}
			}

			internal void OnDisconnected(MooDisconnectReason reason)
			{
				_conn.Post(delegate {
					if (Disconnected != null)
						Disconnected(reason);
				});
			}
		}

		public void Dispose()
		{
			lock (_lock) {
				if (_isdisposed)
					return;

				_isdisposed = true;
				// The lock is reentrant, so OnDisconnected can take it again here; disposal
				// reports a clean shutdown before it closes the transport.
				OnDisconnected(new MooDisconnectReason { IsCleanShutdown = true });
				_transport.Dispose();
			}
		}
	}
}
