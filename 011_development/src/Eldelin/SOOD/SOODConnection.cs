/*
 * Discovers peers and answers them over UDP using key-value datagrams tagged with a transaction
 * id. SendMessage multicasts a query on every local interface, then unicasts it with small delays
 * to ARP-table, user-entered and subnet-broadcast addresses. It routes each response back to the
 * callback registered under that id. Every receive socket feeds ev_read, which parses the packet,
 * turns queries into MessageReceived events with a reply callback, and rebuilds sockets when a
 * receive loop ends. InitSocket creates missing sockets lazily; network reachability changes close
 * all of them and rebuild them. Shared maps and sockets are guarded by _lock, and callbacks are
 * delayed through one-shot timers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Eldelin.SOOD {
   /// <summary>
   /// Normally reached through Instance; sockets are created on first Init or SendMessage, and
   /// Dispose clears the singleton so a later Instance call builds a fresh one.
   /// </summary>
   public class Connection : IDisposable {
      const string SOOD_MULTICAST_IP_ADDRESS = "239.255.90.90";
      const int SOOD_PORT = ZalsabexPorts.SOOD;

      /// <summary>
      /// ip is the reply address after any _replyport/_replyaddr rewriting, p holds the parsed
      /// pairs without _tid, and RespondCallback sends a 0x52 reply with the query's tid from the
      /// socket the query arrived on.
      /// </summary>
      public delegate void MessageReceivedDelegate(IPAddress ip, Dictionary<string, string> p, Action<Dictionary<string, string>> RespondCallback);
      /// <summary>
      /// Raised from a 10 ms timer, not on the receive thread, and at most once per transaction id
      /// while that id stays in _responses (10 s for received queries).
      /// </summary>
      public event MessageReceivedDelegate MessageReceived;
      static Logger Log = new Logger("SOOD", null, "zalsabex.debug.sood_debug", null, new[] { "soodtrace", "sooddebug" }, null);

      /// <summary>
      /// One socket pair per local address: recv_socket listens on SOOD_PORT and joins the
      /// multicast group, send_socket uses an ephemeral port and catches replies sent to it.
      /// _unicast reuses this shape with IPAddress.Any.
      /// </summary>
      class Interface {
         public IPAddress ipaddress;

         public Socket recv_socket;
         public Reader recv_reader;

         public Socket send_socket;
         public Reader send_reader;
      }

      /// <summary>
      /// Entries made by SendMessage carry a callback for responses; entries made for received
      /// queries have a null callback and exist only to suppress duplicates.
      /// </summary>
      class Transaction {
         public DateTime Time;
         public Guid TransactionId;
         public Action<IPAddress, Dictionary<string, string>> ResponseCallback;
      }

      /// <summary>
      /// Added to the unicast target set on every SendMessage; nothing removes entries.
      /// </summary>
      HashSet<IPAddress> _userips = new HashSet<IPAddress>();
      /// <summary>
      /// Keyed by _tid. ev_read checks it both to route responses and to drop queries whose id is
      /// already known, including this process's own queries echoed back.
      /// </summary>
      Dictionary<Guid, Transaction> _responses = new Dictionary<Guid, Transaction>();
      /// <summary>
      /// Maintained by FixInterfaces under _lock; entries may hold null sockets until InitSocket
      /// fills them in.
      /// </summary>
      Dictionary<IPAddress, Interface> _interfaces = new Dictionary<IPAddress, Interface>();
      IPEndPoint _multicast_out_ipep = new IPEndPoint(IPAddress.Parse(SOOD_MULTICAST_IP_ADDRESS), SOOD_PORT);
      /// <summary>
      /// Guards _userips, _responses, _interfaces and socket creation and teardown; Monitor locks
      /// are reentrant, so InitSocket can run inside callers that already hold it.
      /// </summary>
      object _lock = new object();

      /// <summary>
      /// Socket failures are swallowed here because SendMessage calls InitSocket again and then
      /// reports failure through its done callback.
      /// </summary>
      public void Init() {
         // make sure we check for requests starting with the SOOD prefix
         Bits.AddRequestPrefix("zalsabex.sood.");

         lock (_lock) {
            try {
               InitSocket();
            } catch {
            }
         }
      }

      /// <summary>
      /// Specifes a specific user-entered IP domain name to scan for on every broadcast.
      /// </summary>
      /// <param name="ip">User IP Address</param>
      /// <returns>Was the address actually added?</returns>
      public bool AddUserIP(IPAddress ip) {
         lock (_lock) {
            // HashSet.Add returns false for an address already present, so a duplicate is neither
            // logged nor reported as added.
            if (_userips.Add(ip)) {
               Log.WriteTrace("Adding User IP " + ip);
               return true;
            }
            return false;
         }
      }

      void SendLocalhostRebroadcast(IPEndPoint ep, Dictionary<string, string> map) {
         try {
            Log.WriteDebug("UDP SENDING LOCALHOST REBROADCAST ON BEHALF OF "+ep);
            // Copied because ev_read has already queued the same pairs dictionary for
            // MessageReceived, and those handlers must not see the added reply keys.
            map = new Dictionary<string, string>(map);
            map["_replyaddr"] = ep.Address.ToString();
            // A sender-supplied _replyport is kept; ev_read has already applied it to ep.Port, so
            // both give the same value.
            if (!map.ContainsKey("_replyport")) {
               map["_replyport"] = ep.Port.ToString();
            }
            // 0x51 is the type byte ev_read treats as a query.
            var buf = Utils.Build((byte)0x51, map);
            lock (_lock) {
               foreach (var iface in _interfaces.Values) {
                  Log.WriteDebug("[Rebroadcast] Multicast UDP BeginSendTo({0} -> {1})", _unicast.send_socket.LocalEndPoint, _multicast_out_ipep);
                  if (iface.send_socket != null && IPAddress.IsLoopback(iface.ipaddress)) {
                     try {
                        // Fire-and-forget: completion errors are only logged, and nothing waits
                        // for the send.
                        iface.send_socket.BeginSendTo(buf, 0, buf.Length, 0, _multicast_out_ipep, (x) => {
                           try {
                              iface.send_socket.EndSendTo(x);
                           } catch (Exception e) {
                              Log.WriteDebug("[Rebroadcast] Multicast EndSendTo(1)({0}) failed: {1}", _multicast_out_ipep.Address, e);
                           }
                        }, null);
                     } catch (Exception e) {
                        Log.WriteDebug("[Rebroadcast] Multicast BeginSendTo(1)({0}) failed: {1}", _multicast_out_ipep.Address, e);
                     }
                  }
               }
            }
         } catch (Exception e) {
            Log.WriteTrace("failed to do localhost rebroadcast: {0}", e);
         }
      }
      /// <summary>
      /// Runs an endless asynchronous receive loop on one socket, passing each datagram to the
      /// callback. When the loop ends for good, it calls the callback once with a null endpoint and
      /// zero count, which ev_read treats as a request to rebuild that interface.
      /// </summary>
      class Reader {
         public delegate void Read2CB(Socket s, IPEndPoint endpoint, byte[] bytes, int cnt);

         Socket _sock;
         /// <summary>
         /// One buffer is reused for every datagram. This works because the next receive starts
         /// only after the callback returns, and ev_read parses synchronously.
         /// </summary>
         byte[] _buffer = new byte[32 * 1024];
         Read2CB _cb2;

         /// <summary>
         /// Receiving starts right away, so the socket must already be bound; InitSocket binds
         /// before constructing a Reader.
         /// </summary>
         internal Reader(Socket sock, Read2CB cb) {
            _sock = sock;
            _cb2 = cb;

            _start();
         }

         void _start() {
            try {
               // BeginReceiveFrom needs a ref endpoint of the socket's address family; its value
               // is only a placeholder.
               EndPoint rep = _sock.AddressFamily == AddressFamily.InterNetworkV6 ?
                   new IPEndPoint(IPAddress.IPv6Any, 0) :
                   new IPEndPoint(IPAddress.Any, 0);
               _sock.BeginReceiveFrom(_buffer, 0, _buffer.Length, 0, ref rep, new AsyncCallback(_cb), this);
            } catch (Exception e) {
               // A connection reset is treated as transient and receiving is re-armed. Any other
               // error ends the loop after a single end-of-loop notification.
               if (e is SocketException && ((SocketException)e).SocketErrorCode == SocketError.ConnectionReset) {
                  _start();
               } else {
                  Log.WriteDebug("UDP Exception in BeginReceiveFrom: {0}", e.ToString());
                  _cb2?.Invoke(_sock, null, null, 0);
                  // Cleared so a later failure cannot notify a second time.
                  _cb2 = null;
               }
            }
         }

         void _cb(IAsyncResult ar) {
            try {
               int cnt = 0;
               EndPoint rep = _sock.AddressFamily == AddressFamily.InterNetworkV6 ?
                   new IPEndPoint(IPAddress.IPv6Any, 0) :
                   new IPEndPoint(IPAddress.Any, 0);
               cnt = _sock.EndReceiveFrom(ar, ref rep);
               byte[] bytes = _buffer;
               // A zero-byte datagram, or a callback cleared by Dispose, falls through to the
               // end-of-loop notification; with a cleared callback that notification does nothing.
               if (cnt != 0 && _cb2 != null) {
                  _cb2(_sock, ((IPEndPoint)rep), bytes, cnt);
                  // Re-armed only after the callback has finished with the shared buffer.
                  _start();
                  return;
               }
            } catch (Exception e) {
               if (e is SocketException && ((SocketException)e).SocketErrorCode == SocketError.ConnectionReset) {
                  // try again if this is a reset, since we had to handle the error while going async
                  // to make sure the exception happened on this side and not the remote side.
                  _start();
                  return;
               } else {
                  Log.WriteDebug("UDP Exception in EndReceiveFrom: {0}", e.ToString());
               }
            }
            _cb2?.Invoke(_sock, null, null, 0);
            _cb2 = null;
         }

         /// <summary>
         /// Only detaches the callback. The pending receive ends when the socket is closed, and its
         /// error then notifies no one, so _ShutdownInterface cannot start a rebuild through
         /// ev_read.
         /// </summary>
         public void Dispose() {
            _cb2 = null;
         }
      }

      /// <summary>
      /// Sends a Multicast SOOD request to the network.
      /// </summary>
      /// <param name="map">The key-value store of the SOOD message to send.</param>
      /// <param name="response_callback">A callback for every response given.</param>
      /// <param name="done_scanning_callback">A callback for when the scan is complete</param>
      public void SendMessage(Dictionary<string, string> map, Action<IPAddress, Dictionary<string, string>> response_callback = null, Action done_scanning_callback = null) {
         // With SOOD disabled, the done callback runs synchronously and no transaction is created.
         if (EldelinCommandLine.Get("disablesood") != null) {
            if (done_scanning_callback != null) {
               done_scanning_callback();
            }
            return;
         }

         PT.Start("SOOD.SendMessage");
         PT.Start("InitSocket();");
         Log.WriteDebug("Sending message: " + string.Join(", ", map.Select(x => x.Key + "=" + x.Value)));

         try {
            InitSocket();
         } catch (Exception e) {
            Log.WriteTrace("failed to init socket: {0}, thread: {1}", e, Thread.CurrentThread.ManagedThreadId);
            done_scanning_callback?.Invoke();
            return;
         }
         PT.End(); // InitSocket();
         PT.Start("setup transaction map");
         // A no-op callback keeps the entry non-null, which ev_read uses to tell this process's
         // own transactions from recorded incoming queries.
         if (response_callback == null) response_callback = (_, __) => {};
         // Copied so adding _tid leaves the caller's dictionary unchanged.
         map = new Dictionary<string, string>(map);
         var transactionid = Guid.NewGuid();

         lock (_lock) {
            // Registered before anything is sent, so early responses find their callback and an
            // echo of this query is recognized as already seen.
            _responses[transactionid] = new Transaction {
               Time = DateTime.Now,
               TransactionId = transactionid,
               ResponseCallback = response_callback,
            };
         }
         map["_tid"] = transactionid.ToString();
         var buf = Utils.Build((byte)0x51, map);
         PT.End(); // setup transaction map
         int responses = 0;
         // Shared completion counter. SendMulticast, the end of the unicast iteration and the
         // direct call below each increment it. On the third increment it waits 5 s for late
         // responses, then removes the transaction, so later responses are dropped, and signals
         // done.
         Action multicastsent = delegate {
            if (++responses == 3) {
               AddTimer(5000, () => {
                  lock (_lock) {
                     try {
                        _responses.Remove(transactionid);
                     } catch {
                     }
                  }
                  done_scanning_callback?.Invoke();
               });
            }
         };
         PT.Start("actually send");
         SendMulticast(buf, multicastsent);
         // A HashSet, so an address that is both in the ARP table and user-entered gets one
         // packet.
         var targets = new HashSet<IPAddress>(IPAddresses.GetArpIPs());

         lock (_lock) {
            Log.WriteDebug("User IPs: " + string.Join(", ", _userips));
            targets.AddAll(_userips);
         }
         PT.End(); // actually send

         PT.Start("find all addresses");
         foreach (var subnet in IPAddresses.GetSubNets()) {
            var ip = subnet.Item1.GetAddressBytes();
            var mask = subnet.Item2.GetAddressBytes();
            var bcastip = new byte[ip.Length];
            var netip = new byte[ip.Length];
            for (int i = 0; i != ip.Length; ++i) {
               netip[i] = (byte)(ip[i] & mask[i]);
               bcastip[i] = (byte)(netip[i] | ((mask[i] ^ 0xff) & 0xff));
            }

            Log.WriteDebug("Found subnet: IP:{0}/{1} Net:{2} BCast:{3}", new IPAddress(ip), new IPAddress(mask), new IPAddress(netip), new IPAddress(bcastip));
            // The subnet broadcast is added as an ordinary unicast target, so it goes out through
            // _unicast.send_socket like the others.
            if (EldelinCommandLine.Get("disablesoodbroadcast") == null) {
               targets.Add(new IPAddress(bcastip));
            }
         }

         // no need to check myself
         foreach (var x in IPAddresses.GetAll()) {
            targets.Remove(x);
         }
         PT.End(); // find all addresses

         PT.Start("send to specific IPs");
         if (EldelinCommandLine.Get("disablesoodscan") == null) {
            SendToIps(false, buf, targets, multicastsent);
         }

         multicastsent(); // always inc the count
         PT.End(); // send to specific IPs

         PT.End(); // SOOD.SendMessage
      }

      /// <summary>
      /// Spaces packets 30 ms apart when trickling and 5 ms otherwise; SendMessage passes false, so
      /// 200 targets take roughly a second before the completion call.
      /// </summary>
      void SendToIps(bool trickle, byte[] buf, IEnumerable<IPAddress> ips, Action done_scanning_callback) {
         _IterateIP(trickle ? 30 : 5, ips.GetEnumerator(), buf, done_scanning_callback);
      }

      /// <summary>
      /// Sends one datagram per one-shot timer and schedules the next only after sending. The
      /// enumerator is therefore advanced by one timer at a time, and done is called when it runs
      /// out.
      /// </summary>
      void _IterateIP(int timebetweenms, IEnumerator<IPAddress> iter, byte[] buf, Action done_scanning_callback) {
         AddTimer(timebetweenms, () => {
            IPAddress ip = null;
            try {
               if (iter.MoveNext()) {
                  ip = iter.Current;
                  // An IPv6 socket needs endpoints of its own family, so IPv4 targets are
                  // converted to IPv4-mapped IPv6 addresses.
                  if (_unicast.send_socket.AddressFamily == AddressFamily.InterNetworkV6 &&
                      ip.AddressFamily == AddressFamily.InterNetwork) {
                     ip = ip.MapToIPv6();
                  }
                  // Every unicast query leaves from the shared _unicast send socket, so its Reader
                  // receives the direct replies.
                  _SendUnicast(_unicast.send_socket, buf, new IPEndPoint(ip, SOOD_PORT));
                  _IterateIP(timebetweenms, iter, buf, done_scanning_callback);
               } else if (done_scanning_callback != null) {
                  done_scanning_callback();
               }
            } catch (Exception e) {
               Log.WriteDebug("Multicast _IterateIP({0}) failed: {1}", _multicast_out_ipep.Address, e);
            }
         });
      }

      /// <summary>
      /// Builds a 0x52 reply carrying the query's tid and sends it from the socket that received
      /// the query to the possibly rewritten endpoint.
      /// </summary>
      void _Respond(Socket sock, IPEndPoint endpoint, Guid tid, Dictionary<string, string> map) {
         Log.WriteDebug("Sending response: " + string.Join(", ", map.Select(x => x.Key + "=" + x.Value)));
         map = new Dictionary<string, string>(map);
         map["_tid"] = tid.ToString();
         var buf = Utils.Build((byte)0x52, map);
         _SendUnicast(sock, buf, endpoint);
      }

      /// <summary>
      /// Static and fire-and-forget; send failures at start or completion are only logged.
      /// </summary>
      static void _SendUnicast(Socket sock, byte[] buf, IPEndPoint endpoint) {
         try {
            Log.WriteDebug("UDP BeginSendTo({0} -> {1})", sock.LocalEndPoint, endpoint);
            sock.BeginSendTo(buf, 0, buf.Length, 0, endpoint, (x) => {
               try {
                  sock.EndSendTo(x);
               } catch (Exception e) {
                  Log.WriteDebug("UDP EndSendTo({0}) failed: {1}", endpoint, e);
               }
            }, null);
         } catch (Exception e) {
            Log.WriteDebug("UDP BeginSendTo({0}) failed: {1}", endpoint, e);
         }
      }

      /// <summary>
      /// Sends the packet once on each per-interface send socket, which targets its own interface
      /// through MulticastInterface, and once on the unicast send socket. The callback runs right
      /// after the sends are started, not when they finish.
      /// </summary>
      void SendMulticast(byte[] buf, Action done_scanning_callback) {
         if (EldelinCommandLine.Get("disablesoodmulticast") != null) {
            return;
         }

         lock (_lock) {
            try {
               // Re-enters InitSocket under the already held lock so that sockets lost since the
               // last call are recreated before sending.
               InitSocket();
               Log.WriteDebug("Multicast UDP BeginSendTo({0} -> {1})", _unicast.send_socket.LocalEndPoint, _multicast_out_ipep);
               foreach (var iface in _interfaces.Values) {
                  if (iface.send_socket != null) {
                     try {
                        iface.send_socket.BeginSendTo(buf, 0, buf.Length, 0, _multicast_out_ipep, (x) => {
                           try {
                              iface.send_socket.EndSendTo(x);
                           } catch (Exception e) {
                              Log.WriteDebug("Multicast EndSendTo(1)({0}) failed: {1}", _multicast_out_ipep.Address, e);
                           }
                        }, null);
                     } catch (Exception e) {
                        Log.WriteDebug("Multicast BeginSendTo(1)({0}) failed: {1}", _multicast_out_ipep.Address, e);
                     }
                  }
               }
               try {
                  _unicast.send_socket.BeginSendTo(buf, 0, buf.Length, 0, _multicast_out_ipep, (x) => {
                     try {
                        _unicast.send_socket.EndSendTo(x);
                     } catch (Exception e) {
                        Log.WriteDebug("Multicast EndSendTo(2)({0}) failed: {1}", _multicast_out_ipep.Address, e);
                     }
                  }, null);
               } catch (Exception e) {
                  Log.WriteDebug("Multicast BeginSendTo(2)({0}) failed: {1}", _multicast_out_ipep.Address, e);
               }
            } catch (Exception e) {
               Log.WriteDebug("Multicast SendMulticast({0}) failed: {1}", _multicast_out_ipep.Address, e);
            }
         }
         if (done_scanning_callback != null) {
            done_scanning_callback();
         }
      }

      static Connection _instance;
      static object _singletonlock = new object();
      /// <summary>
      /// Lazy singleton with double-checked locking; the unlocked first read avoids taking
      /// _singletonlock once an instance exists.
      /// </summary>
      public static Connection Instance {
         get {
            if (_instance != null) {
               return _instance;
            }

            lock (_singletonlock) {
               if (_instance != null) {
                  return _instance;
               } else {
                  _instance = new Connection();
                  return _instance;
               }
            }
         }
      }

      /// <summary>
      /// Refreshes the interface map, then closes every socket, new and old, and rebuilds.
      /// InitSocket only creates sockets that are null, so without the Shutdown existing sockets
      /// would stay bound to outdated addresses.
      /// </summary>
      void ev_reachability_changed(NetworkReachability r) {
         Log.WriteDebug("Address changed, fixing up connections");
         lock (_lock) {
            FixInterfaces();
            Shutdown();
         }

         try {
            InitSocket();
         } catch {
         }
      }

      /// <summary>
      /// Created on the first InitSocket. Its receive socket is bound to SOOD_PORT, or to an
      /// ephemeral port if that fails; its send socket uses an ephemeral port for all unicast
      /// queries.
      /// </summary>
      Interface _unicast;

      bool _inited_once;
      void InitSocket() {
         if (EldelinCommandLine.Get("disablesood") != null) {
            return;
         }
         PT.Start("SOOD.InitSocket()");
         PT.Start("wait for lock");
         lock (_lock) {
            PT.End(); // wait for lock
            PT.Start("inited_once check");
            // On the first call, _interfaces is still empty, so only the _unicast sockets are set
            // up now. A worker thread then subscribes to reachability changes, fills the interface
            // map and calls InitSocket again to create the per-interface multicast sockets.
            if (!_inited_once) {
               _inited_once = true;
               _unicast = new Interface {
                  ipaddress = IPAddress.Any,
               };

               ThreadUtil.QueueUserWorkItem(_ => {
                  NetworkReachability.Instance.ReachabilityChanged += ev_reachability_changed;

                  lock (_lock) {
                     FixInterfaces();
                     try {
                        InitSocket();
                     } catch {
                     }
                  }
               });
            }
            PT.End(); // inited_once check

            // Built at most once per InitSocket call, and only when some send socket actually
            // needs creating.
            Dictionary<IPAddress, int> interface_indexes = null;
            Action lookup_interface_indexes = () => {
               // look up the index of each multicast-capable interface
               // it will be in host-byte order
               PT.Start("Windows interface_indexes setup");
               interface_indexes = new Dictionary<IPAddress, int>();

               foreach (var i in global::System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
                  var ipprops = i.GetIPProperties();
                  // Only interfaces that are up, support multicast, list multicast addresses and
                  // expose IPv4 properties are used; each of their IPv4 addresses maps to the
                  // interface's IPv4 index.
                  if (i.GetIPProperties().MulticastAddresses.Any() && i.SupportsMulticast && OperationalStatus.Up == i.OperationalStatus) {
                     var ipv4props = i.GetIPProperties().GetIPv4Properties();
                     if (ipv4props != null) {
                        foreach (var unicast in ipprops.UnicastAddresses) {
                           if (unicast.Address.AddressFamily == AddressFamily.InterNetwork) {
                              var net = unicast.Address;
                              interface_indexes[net] = ipv4props.Index;
                           }
                        }
                     }
                  }
               }
               PT.End(); // Windows interface_indexes setup
            };
            foreach (var iface in _interfaces.Values) {
               // Only IPv4 addresses get sockets; IPv6 entries stay in _interfaces without any.
               if (iface.recv_socket == null && iface.ipaddress.AddressFamily == AddressFamily.InterNetwork) {
                  Log.WriteDebug("Setting up multicast connection {0}", iface.ipaddress);
                  try {
                     iface.recv_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                     IPEndPoint recvipep = new IPEndPoint(IPAddress.Any, SOOD_PORT);
                     try {
                        // Each interface's receive socket and the unicast receive socket all bind
                        // SOOD_PORT; without ReuseAddress every bind after the first would fail.
                        iface.recv_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                     } catch (System.Net.Sockets.SocketException ex) {
                        Log.WriteWarning("failed to set multicast socket with address {1} to reuseaddress, message: {0}", ex, iface.ipaddress);
                     }
                     iface.recv_socket.Bind(recvipep);
                     // Joins the group on this interface's address so multicast arriving there is
                     // delivered to this socket.
                     iface.recv_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(SOOD_MULTICAST_IP_ADDRESS), iface.ipaddress));

                     var localendpoint = iface.recv_socket.LocalEndPoint;
                     // false: packets arriving on multicast sockets never trigger a localhost
                     // rebroadcast.
                     iface.recv_reader = new Reader(iface.recv_socket, (sock, endpoint, bytes, bsz) => ev_read(sock, localendpoint, endpoint, bytes, bsz, iface, false));
                  } catch (Exception e) {
                     Log.WriteDebug("Exception setting up multicast connection {0}, message: {1}", iface.ipaddress, e);
                     // Closes both sockets of this interface and leaves them null, so the next
                     // InitSocket tries again.
                     _ShutdownInterface(iface);
                  }
               }
               if (iface.send_socket == null && iface.ipaddress.AddressFamily == AddressFamily.InterNetwork) {
                  Log.WriteDebug("Setting up multicast SEND connection {0}", iface.ipaddress);
                  try {
                     iface.send_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                     iface.send_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                     // A multicast TTL of 2 lets queries cross at most one router.
                     iface.send_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);

                     IPEndPoint sendipep = new IPEndPoint(IPAddress.Any, 0);
                     if (interface_indexes == null) {
                        lookup_interface_indexes();
                     }
                     // Which interface to send on, needed in Windows at least
                     if (interface_indexes.TryGetValue(iface.ipaddress, out var index)) {
                        // The index table holds host-order values, while this option expects the
                        // interface index in network byte order.
                        var nbooindex = IPAddress.HostToNetworkOrder(index);
                        iface.send_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, nbooindex);
                     } else {
                        Log.WriteWarning("interface index for {0} not found", iface.ipaddress);
                     }

                     iface.send_socket.Bind(sendipep);

                     var localendpoint = iface.send_socket.LocalEndPoint;
                     // Catches unicast replies to multicast queries sent from this socket's
                     // ephemeral port.
                     iface.send_reader = new Reader(iface.send_socket, (sock, endpoint, bytes, bsz) => ev_read(sock, localendpoint, endpoint, bytes, bsz, iface, false));
                  } catch (Exception e) {
                     Log.WriteDebug("Exception setting up multicast connection {0}, message: {1}", iface.ipaddress, e);
                     _ShutdownInterface(iface);
                  }
               }
            }
            if (_unicast.recv_socket == null) {
               PT.Start("setup unicast receive");
               try {
                  _unicast.recv_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                  IPEndPoint recvipep;
                  try {
                     _unicast.recv_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                  } catch (System.Net.Sockets.SocketException e) {
                     Log.WriteWarning("failed to set unicast socket with address {1} to reuseaddress, message: {0}", e, _unicast.ipaddress);
                  }
                  recvipep = _unicast.recv_socket.AddressFamily == global::System.Net.Sockets.AddressFamily.InterNetworkV6
                    ? new IPEndPoint(IPAddress.IPv6Any, SOOD_PORT)
                    : new IPEndPoint(IPAddress.Any, SOOD_PORT);

                  // If SOOD_PORT cannot be bound, an ephemeral port is used so setup can continue;
                  // the socket then receives nothing sent to SOOD_PORT.
                  try {
                     _unicast.recv_socket.Bind(recvipep);
                  } catch (Exception e) {
                     Eldelin.Debug.WriteWarning("[sooid] failed to bind to {0}: {1}", recvipep, e.Message);
                     recvipep = _unicast.recv_socket.AddressFamily == global::System.Net.Sockets.AddressFamily.InterNetworkV6
                       ? new IPEndPoint(IPAddress.IPv6Any, 0)
                       : new IPEndPoint(IPAddress.Any, 0);
                     _unicast.recv_socket.Bind(recvipep);
                  }
                  var localendpoint = _unicast.recv_socket.LocalEndPoint;
                  // true: only queries arriving on this socket can be rebroadcast to localhost
                  // listeners.
                  _unicast.recv_reader = new Reader(_unicast.recv_socket, (sock, endpoint, bytes, bsz) => ev_read(sock, localendpoint, endpoint, bytes, bsz, _unicast, true));
               } catch {
                  _ShutdownInterface(_unicast);
               }
               PT.End(); // setup unicast receive
            }
            if (_unicast.send_socket == null) {
               PT.Start("setup unicast send");
               try {
                  _unicast.send_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                  _unicast.send_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

                  try {
                     // A TTL failure is tolerated here, while for per-interface sockets it aborts
                     // that interface's setup.
                     _unicast.send_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);
                  } catch (Exception e) {
                     Eldelin.Debug.WriteWarning("setsockopt failed (ttl) failed: {0}", e.Message);
                  }
                  IPEndPoint sendipep = _unicast.send_socket.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6
                      ? new IPEndPoint(IPAddress.IPv6Any, 0)
                      : new IPEndPoint(IPAddress.Any, 0);
                  _unicast.send_socket.Bind(sendipep);

                  var localendpoint = _unicast.send_socket.LocalEndPoint;
                  _unicast.send_reader = new Reader(_unicast.send_socket, (sock, endpoint, bytes, bsz) => ev_read(sock, localendpoint, endpoint, bytes, bsz, _unicast, false));
               } catch {
                  _ShutdownInterface(_unicast);
               }
               PT.End(); // setup unicast send
            }
         }
         PT.End(); // SOOD.InitSocket
      }

      /// <summary>
      /// Caller must hold _lock. New addresses get entries without sockets, which InitSocket fills
      /// later; vanished addresses have their sockets closed and are removed.
      /// </summary>
      void FixInterfaces() {
         var ifl = new List<IPAddress>(IPAddresses.GetAll());

         // add any new interfaces
         foreach (var ifc in ifl) {
            if (!_interfaces.ContainsKey(ifc)) {
               _interfaces[ifc] = new Interface {
                  ipaddress = ifc,
               };
            }
         }

         // remove any dropped interfaces
         foreach (var ifc in new List<IPAddress>(_interfaces.Keys)) {
            if (!ifl.Contains(ifc)) {
               try {
                  _ShutdownInterface(_interfaces[ifc]);
               } catch {
               }
               _interfaces.Remove(ifc);
            }
         }
      }

      /// <summary>
      /// Holds a reference to each pending timer so it is not garbage-collected before firing; each
      /// timer removes itself when it fires.
      /// </summary>
      static HashSet<Timer> timers = new HashSet<Timer>();
      /// <summary>
      /// One-shot timer (period -1). The callback is posted to the caller's SynchronizationContext
      /// when one exists; otherwise it runs on a thread-pool thread and exceptions are logged.
      /// </summary>
      internal static Timer AddTimer(int ms, Action cb) {
         var mycx = SynchronizationContext.Current;
         Timer t = null;
         t = new Timer(delegate (object _) {
            lock (timers) {
               timers.Remove(t);
            }
            if (mycx == null) {
               try {
                  cb();
               } catch (Exception e) {
                  Log.WriteException("sood timer failed", e);
               }
            } else {
               mycx.Post(delegate (object _) {
                  cb();
               }, null);
            }
         }, null, ms, -1);
         lock (timers) {
            timers.Add(t);
         }
         return t;
      }

      /// <summary>
      /// Called synchronously by a Reader for each datagram. The parsed result is handed to a timer
      /// so application code does not run on the receive path.
      /// </summary>
      void ev_read(Socket sock, EndPoint localendpoint, IPEndPoint endpoint, byte[] bytes, int bsz, Interface iface, bool do_localhost_rebroadcast) {
         Log.WriteDebug("UDP GOT: ({0} -> {1}), {2} bytes", endpoint, localendpoint, bsz);
         // Zero count means the Reader's loop has ended, so this interface's sockets are closed
         // and InitSocket recreates the missing ones.
         if (bsz == 0) {
            lock (_lock) {
               _ShutdownInterface(iface);
               try {
                  InitSocket();
               } catch {
               }
            }
            return;
         }

         if (SoodUtils.IsUnspecifiedSource(endpoint?.Address)) {
            Log.WriteDebug("UDP DROP: unspecified source {0}", endpoint?.Address);
            return;
         }

         try {
            // Header: ASCII "SOOD", byte 4 equal to 2, and byte 5 as the type (0x51 query, 0x52
            // response); pairs start at offset 6.
            if (bytes[0] != 'S' || bytes[1] != 'O' || bytes[2] != 'O' || bytes[3] != 'D') {
               return;
            }
            if (bytes[4] != ((byte)2)) {
               return;
            }
            var msgtype = bytes[5];
            if (msgtype != 0x51 && msgtype != 0x52) {
               return;
            }
            var pairs = new Dictionary<string, string>();

            // Each pair is a one-byte key length (zero aborts), the UTF-8 key, a two-byte
            // big-endian value length, then the value. Example: "_tid" is 04 '_' 't' 'i' 'd' 00 24
            // followed by a 36-character GUID. Any length past bsz drops the whole packet, and a
            // repeated key keeps its last value.
            int bsp = 6;
            while (bsp < bsz) {
               var plen = (int)bytes[bsp++];
               if (plen == 0) return;
               if (bsp + plen > bsz) return;
               var key = Encoding.UTF8.GetString(bytes, bsp, plen);
               bsp += plen;

               plen = bytes[bsp++] << 8;
               plen |= bytes[bsp++];
               string val;
               // 0xFFFF encodes a null value, while length zero encodes an empty string.
               if (plen == 0xffff) {
                  val = null;
               } else if (plen != 0) {
                  if (bsp + plen > bsz) {
                     return;
                  }
                  val = Encoding.UTF8.GetString(bytes, bsp, plen);
                  bsp += plen;
               } else {
                  val = "";
               }
               pairs[key] = val;
            }
            try {
               // A missing or unparsable _tid leaves Guid.Empty, so all such packets share one
               // transaction key.
               var tid = Guid.Empty;
               try {
                  tid = new Guid(pairs["_tid"]);
               } catch {
               }
               pairs.Remove("_tid");

               // Taken from the real source address, before _replyaddr can change the endpoint.
               var originatedFromlocalhost = IpAddressUtils.IsLoopback(endpoint?.Address);

               try {
                  // A valid _replyport replaces the reply port; a missing or non-numeric one
                  // leaves the source port.
                  var _replyport = Convert.ToInt32(pairs["_replyport"]);
                  endpoint = new IPEndPoint(endpoint.Address, _replyport);
               } catch {
               }
               try {
                  // _replyaddr is honored only from loopback sources, so only a local rebroadcast
                  // can redirect replies.
                  if (originatedFromlocalhost && pairs.ContainsKey("_replyaddr")) {
                     endpoint = new IPEndPoint(IPAddress.Parse(pairs["_replyaddr"]), endpoint.Port);
                     Log.WriteDebug("UDP GOT LOCALHOST REBROADCAST");
                  }
               } catch {
               }

               if (SoodUtils.IsBadReplyDestination(endpoint?.Address, originatedFromlocalhost)) {
                  Log.WriteDebug("UDP DROP: bad post-_replyaddr destination {0}", endpoint?.Address);
                  return;
               }
               if (msgtype == 0x52) {
                  Log.WriteDebug("UDP GOT RESPONSE PKT");
                  // Responses whose tid is unknown or already expired are dropped. The callback
                  // runs outside the lock.
                  AddTimer(10, () => {
                     Transaction t;
                     bool ok;

                     lock (_lock) {
                        // Query records have a null callback, so responses carrying their tid are
                        // ignored.
                        ok = _responses.TryGetValue(tid, out t) && t.ResponseCallback != null;
                     }

                     if (ok) {
                        t.ResponseCallback(endpoint.Address, pairs);
                     }
                  });
               } else {
                  Log.WriteDebug("UDP GOT QUERY PKT");
                  AddTimer(10, delegate {
                     lock (_lock) {
                        // A known tid means either this process's own query came back or the same
                        // query was already handled through another socket or a broadcast within
                        // the last 10 s.
                        if (_responses.TryGetValue(tid, out var t)) {
                           return;
                        }
                        _responses[tid] = new Transaction {
                           TransactionId = tid,
                           Time = DateTime.Now,
                        };
                     }
                     // this transaction may disappear after a few seconds
                     AddTimer(10000, () => {
                        lock (_lock) {
                           _responses.Remove(tid);
                        }
                     });

                     if (MessageReceived != null) {
                        // The responder captures the receiving socket and the rewritten endpoint,
                        // so replies reach _replyaddr/_replyport when those were given.
                        MessageReceived(endpoint.Address, pairs, (map) => {
                           _Respond(sock, endpoint, tid, map);
                        });
                     }
                  });
                  // Runs immediately rather than on the timer, and is skipped for packets that are
                  // already rebroadcasts.
                  if (do_localhost_rebroadcast && !pairs.ContainsKey("_replyaddr")) {
                     SendLocalhostRebroadcast(endpoint, pairs);
                  }
               }
            } catch (Exception e) {
               Log.WriteError($"error app-handling pkt: {e}");
            }
         } catch (Exception e) {
            Log.WriteError($"error handling pkt: {e}");
         }
      }

      /// <summary>
      /// Readers are detached before their sockets close, so the resulting receive errors do not
      /// call ev_read and trigger another rebuild. The Interface stays in _interfaces with null
      /// fields for InitSocket to refill.
      /// </summary>
      void _ShutdownInterface(Interface iface) {
         if (iface.recv_reader != null) {
            try {
               iface.recv_reader.Dispose();
            } catch {
            }
            iface.recv_reader = null;
         }
         if (iface.send_reader != null) {
            try {
               iface.send_reader.Dispose();
            } catch {
            }
            iface.send_reader = null;
         }
         if (iface.send_socket != null) {
            try {
               iface.send_socket.Shutdown(SocketShutdown.Both);
            } catch {
            }
            try {
               iface.send_socket.Close();
            } catch {
            }
            iface.send_socket = null;
         }

         if (iface.recv_socket != null) {
            try {
               iface.recv_socket.Shutdown(SocketShutdown.Both);
            } catch {
            }
            try {
               iface.recv_socket.Close();
            } catch {
            }
            iface.recv_socket = null;
         }
      }

      bool _disposed;
      /// <summary>
      /// The finalizer path (disposing false) only clears the singleton; sockets are closed only on
      /// explicit Dispose.
      /// </summary>
      protected virtual void Dispose(bool disposing) {
         lock (_lock) {
            if (!_disposed) {
               lock (_singletonlock) {
                  // we are the singleton, and being disposed.  null out the
                  // singleton so future references cause a new instance to
                  // be created
                  if (_instance == this) {
                     _instance = null;
                  }
               }

               if (disposing) {
                  Shutdown();
               }
               _disposed = true;
            }
         }
      }

      /// <summary>
      /// IDisposable support
      /// </summary>
      public void Dispose() {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      ~Connection() {
         Dispose(false);
      }

      /// <summary>
      /// Caller must hold _lock. This closes every per-interface socket and both _unicast sockets
      /// without removing any map entries.
      /// </summary>
      void Shutdown() {
         foreach (var x in _interfaces.Values) {
            _ShutdownInterface(x);
         }
         _ShutdownInterface(_unicast);
      }
   }
}
