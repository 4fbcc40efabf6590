/*
 * Keeps a websocket push subscription open for this device. It asks a push-manager HTTP endpoint
 * for a websocket address, connects, and sends a subscribe message carrying the device id. It then
 * reads JSON messages in a loop, raising PushedEvent with each body and acknowledging each by
 * messageId. Start and Stop move an odd/even enable counter under _lock, and Go proceeds only
 * while it is odd; failures and closed sockets go through ReGo, which schedules Go after a
 * randomized delay that grows with _retries. Command-line nopush=1 or a failure to create the
 * websocket disables all of this.
 */
using Base;
using Eldelin;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace Zalsabex
{
	public class ZalsabexPushVer2 : ZalsabexPush
	{
		private CancellationTokenSource _ctok_source;
		private ClientWebSocket _websocket;

		public ZalsabexPushVer2 (string deviceid, string info) {
			_device_id = deviceid;
			_cache_myinfo = info;
			_pushconnurl = EldelinCommandLine.Get("push2url") ?? "https://push-manager.example/1/connect";
			_nopush = EldelinCommandLine.Get ("nopush") == "1";
			_pushtimeout = Convert.ToInt32(EldelinCommandLine.Get("pushtimeoutms") ?? "100000");
			Bits.SetMyInfo ("pushid", _device_id);

			_ctok_source = new CancellationTokenSource();
			try {
				_websocket = new ClientWebSocket();
			} catch (PlatformNotSupportedException) {
				Log.WriteWarning ("Platform does not support websockets for push connection. Disabling push.");
				_nopush = true;
			} catch (Exception e) {
				Log.WriteWarning ("Exception creating websocket for push connection. Disabling push: " + e.Message);
				_nopush = true;
			}

			// Resetting _retries makes the next default delay _r.Next(0), which is 0, so a network
			// change reconnects at once.
			NetworkReachability.Instance.ReachabilityChanged += status => {
				if (_nopush)
					return;

				lock (_lock){
					_retries = 0;
				}
				ReGo();
			};
		}

		public override void Start (int delay_in_ms = 0) {
			if (_nopush) {
				return;
			}
			lock (_lock) {
				// An even counter means stopped. Capturing e lets a Stop that runs before the
				// timer fires cancel this start: with the counter at 0, Stop makes it 2 and the
				// timer's check fails.
				if (_enabled % 2 == 0) {
					long e = _enabled;
					CallingThread.Current.DoThreadPoolWork (cx =>
						CallingThread.Current.AddOneShotTimer (delay_in_ms, () => {
							lock (_lock) {
								if (e == _enabled) {
									_enabled++;
									Go();
								}
							}
						}, null) );
				}
			}
		}

		public void Stop() {
			if (_nopush) {
				return;
			}
			lock (_lock){
				_ctok_source.Cancel();
				_inprogress = false;
				// Stop always leaves the counter even (1→2, 2→4), which also invalidates any
				// pending Start that captured the old even value.
				if (_enabled % 2 == 1) {
					_enabled++;
				}
				else {
					_enabled += 2;
				}
			}
		}

		private void ReGo() {
			if (_inprogress) {
				return;
			}
			if (_nopush) {
				return;
			}
			lock (_lock) {
				// By default the delay is uniform below _pushtimeout*_retries; for example, 100000
				// ms and 3 retries give up to 300000 ms.
				int delay = _r.Next (_pushtimeout * _retries);
				if (Bits.Get ("zalsabex.broker.push.immediate_reconnect").GetBool (false)) {
					int base_delay = 50;
					// With _pushtimeout 100000, log2(2000) floors to 10. Retries 0–4 wait under 50
					// ms, retries 5–10 wait 50·2^r plus up to as much again (r=5: 1600–3199 ms),
					// and later retries wait between one and two timeouts.
					int max_retries = (int)Math.Floor(Math.Log(_pushtimeout/base_delay, 2));
					if (_retries <= 4) {
						delay = _r.Next(base_delay);
					} else if (_retries <= max_retries) {
						int capped = (int)(base_delay*Math.Pow(2,_retries));
						delay = capped + _r.Next(capped);
						}
					else {
						delay = _pushtimeout + _r.Next(_pushtimeout);
					}
				}
				_retries++;
				if (PushVersion == 2) {
					Log.WriteTrace ("[push2] retrying connection in {0}ms", delay);
				}
				// The flag blocks further ReGo calls until ConnectToPush starts or the endpoint
				// request fails.
				_inprogress = true;
				CallingThread.Current.AddOneShotTimer (delay, () => Go ());
			}
		}

		private void Go(){
			lock (_lock) {
				if (PushVersion == 1) {
					return;
				}
				if (_enabled % 2 == 0) {
					return;
				}
				// Cancelling the current token stops any earlier receive loop before a new socket
				// replaces it.
				if (!_ctok_source.IsCancellationRequested){
					_ctok_source.Cancel ();
				}
			}

			GetEndPoint (ws_url => {
				if (ws_url == null) {
					ReGo ();
					return;
				}
				// Each attempt gets a new token source and socket, because a used ClientWebSocket
				// cannot connect again.
				_ctok_source = new CancellationTokenSource ();
				_websocket = new ClientWebSocket ();
				ConnectToPush (ws_url);
			});
		}

		private async void GetEndPoint (Action<Uri> cb) {
			string url;
			lock (_lock){ url = _pushconnurl; }

			EasyHttp.Params p = new EasyHttp.Params {
				Url = url,
				TimeOut = TimeSpan.FromSeconds(10),
				UserAgent = UserAgentStrings.ZalsabexInternal,
			};
			using(IHttpResult hres = await EasyHttp.GetAsync(p)) {
				Uri ws_uri = null;
				try {
					if (hres.StatusCode == 200) {
						JDictionary j = await hres.GetJDictionaryAsync();
						ws_uri = new Uri (j.GetString ("address"));
						// The manager's reconnectDelayMs replaces _pushtimeout for later backoff
						// calculations.
						_pushtimeout = j.GetInt ("reconnectDelayMs");
						Log.WriteDebug ($"[push2] push connector url received from push manager: {ws_uri}");
					} else {
						_inprogress = false;
						Log.WriteWarning ($"[push2] request to push manager failed ({url}) with status code: {hres.StatusCode}");
					}
				}
				catch (Exception ex) {
					_inprogress = false;
					Log.WriteWarning ("[push2] request to push manager failed (" + url + "): " + ex.Message);
				}
				// A null address, from a non-200 status or an exception, makes Go call ReGo.
				cb (ws_uri);
			}
		}

		private async void ConnectToPush (Uri ws_url) {
			try {
				string subscribe = (new Base.JDictionary {
						{ "type", "subscribe" },
						{ "data", new Base.JDictionary {
								{ "deviceId", _device_id }
							}
						}
					}).ToOneLine();

				using (ClientWebSocket ws = _websocket) {
					_inprogress = false;

					Log.WriteTrace ("[push2] connecting to push2 connector at {0}", ws_url);

					await ws.ConnectAsync (ws_url, _ctok_source.Token);
					// A successful connect resets _retries to 1, so the next backoff starts small.
					_retries = 1;

					if (ws.State == WebSocketState.Open) {
						await ws.SendAsync (new ArraySegment<byte> (Encoding.UTF8.GetBytes (subscribe)),
							WebSocketMessageType.Binary, true, _ctok_source.Token);

						Log.WriteTrace ("[push2] connected to push2 connector at {0}", ws_url);

						while (ws.State == WebSocketState.Open) {
							JDictionary dict = null;
							using (MemoryStream ms = new MemoryStream ()) {
								ArraySegment<byte> buffer = new ArraySegment<byte> (new byte[1024]);
								WebSocketReceiveResult wsrec;
								// Fragments of up to 1024 bytes are appended until EndOfMessage,
								// so larger messages are reassembled.
								do {
									wsrec = await ws.ReceiveAsync (buffer, _ctok_source.Token);
									ms.Write (buffer.Array, buffer.Offset, wsrec.Count);
								} while (!wsrec.EndOfMessage);

								// GetBuffer may be longer than the written data, so only Length
								// bytes are decoded.
								dict = (JDictionary)JSON.JsonDecode (Encoding.UTF8.GetString (ms.GetBuffer (), 0, (int)ms.Length));
							}

							if (dict.GetString ("type") == "message") {
								JDictionary body;
								// The data field holds a JSON string, so it is decoded once for
								// messageId and again for body.
								string messageid = JSON.JsonDecode (dict.GetString ("data")).GetString ("messageId");
								// Body or handler errors are only logged, so the message is still
								// acknowledged.
								try {
									body = (JDictionary)JSON.JsonDecode (JSON.JsonDecode (dict.GetString ("data")).GetString ("body"));
									PushedEvent.Invoke (handler => handler (body));
								} catch (Exception e) {
									Log.WriteWarning ("Error processing push message: " + e.Message);
								}

								// ack the push
								if (messageid != null) {
									string ack = (new Base.JDictionary {
											{ "type", "ackMessage" },
											{ "data", new Base.JDictionary {
													{ "messageId", messageid }
												}
											}
										}).ToOneLine();
									await ws.SendAsync (new ArraySegment<byte> (Encoding.UTF8.GetBytes (ack)),
										WebSocketMessageType.Binary, true, _ctok_source.Token);
								}
							}
						} // websocket is open
					} // websocket is open on first try
				} // using websocket
				// Reached when the socket leaves the Open state, including when the first connect
				// did not open it.
				Log.WriteTrace ("[push2] websocket state no longer open. restarting connection...");
				ReGo();
			} catch (Exception e) {
				Log.WriteTrace ("[push2] exception thrown. restarting connection ({0})", e.Message);
				ReGo();
			}
		}
	}
}
