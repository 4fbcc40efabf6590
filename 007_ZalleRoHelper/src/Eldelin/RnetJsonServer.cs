/*
 * Runs a line-based JSON request server over TCP. An accept thread starts one reader thread per
 * connection. Each reader decodes lines and posts them to the CallingThread captured with the
 * server, where HandleRequest runs; when the connection ends, it posts Gone there too. Replies go
 * through RnetJsonRequestContext, which tags each with is_final and the request id. It then writes
 * through the client's locked StreamWriter.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Base;

namespace Eldelin
{
    /// <summary>
    /// One request on an RnetJsonServer connection. Replies carry the request's "request_id" (when
    /// it had one) and "is_final": false for RespondNonFinal, true for Respond, after which no more follow.
    /// </summary>
    public sealed class RnetJsonRequestContext
    {
        readonly RnetJsonServer.Client _client;
        /// <summary>
        /// Whatever JSON value request_id held, echoed back unchanged. It is null when the request
        /// had none or was not a JDictionary.
        /// </summary>
        readonly object _request_id;
        /// <summary>
        /// Set only by a final reply; any send after that throws.
        /// </summary>
        bool _done;

        internal RnetJsonRequestContext(RnetJsonServer.Client client, object request_id)
        {
            _client = client;
            _request_id = request_id;
        }

        public long ClientId => _client.Id;

        /// <summary>Raised once the client has disconnected.</summary>
        public event Action Gone
        {
            // Subscribes directly on the client, so a handler added after the client has gone is
            // never called.
            add => _client.Gone += value;
            remove => _client.Gone -= value;
        }

        public void RespondNonFinal(JDictionary response) => _Send(response, false);

        public void Respond(JDictionary response) => _Send(response, true);

        void _Send(JDictionary response, bool final)
        {
            if (_done) throw new InvalidOperationException("request already answered");
            _done = final;
            // Copies the response, so the caller's dictionary is unchanged. is_final and
            // request_id overwrite any keys of the same name the caller put in.
            var r = new JDictionary(response) { ["is_final"] = final };
            if (_request_id != null) r["request_id"] = _request_id;
            _client.Send(r.ToOneLine());
        }
    }

    /// <summary>
    /// A TCP server on the given port of this machine. Each line a client sends is one JSON object, a
    /// request; HandleRequest gets it on the thread that made the server, and answers through the
    /// request's context, one JSON object a line.
    /// </summary>
    public sealed class RnetJsonServer : IDisposable
    {
        TcpListener _listener;
        /// <summary>
        /// A field initializer, so this is taken when the server is constructed, not when Start
        /// runs.
        /// </summary>
        readonly CallingThread _cx = CallingThread.Current;
        /// <summary>
        /// Incremented atomically for each accepted connection, so the first client gets id 1.
        /// </summary>
        long _next_client_id;
        bool _disposed;

        public event Action<RnetJsonRequestContext, object> HandleRequest;

        /// <summary>
        /// Reads back the actual port, which matters when Start was given 0 and the system chose
        /// one. It is only valid after Start.
        /// </summary>
        public int BoundPort => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Start(int port)
        {
            // IPAddress.Any listens on every IPv4 interface, not only loopback.
            _listener = new TcpListener(IPAddress.Any, port);
            _listener.Start();
            new Thread(_Accept) { IsBackground = true, Name = "rnetjson-accept" }.Start();
        }

        void _Accept()
        {
            while (!_disposed)
            {
                TcpClient c;
                // Stopping the listener in Dispose makes the accept throw, which ends this thread;
                // any other accept failure ends it too.
                try { c = _listener.AcceptTcpClient(); }
                catch { return; }
                var client = new Client(this, c, Interlocked.Increment(ref _next_client_id));
                new Thread(client.Read) { IsBackground = true, Name = "rnetjson-client" }.Start();
            }
        }

        public void Dispose()
        {
            // The flag alone does not wake a blocked accept, but stopping the listener does.
            // Connections already open are left running.
            _disposed = true;
            try { _listener?.Stop(); } catch { }
        }

        internal sealed class Client
        {
            readonly RnetJsonServer _server;
            readonly TcpClient _tcp;
            readonly StreamWriter _writer;
            public readonly long Id;
            public event Action Gone;

            public Client(RnetJsonServer server, TcpClient tcp, long id)
            {
                _server = server;
                _tcp = tcp;
                Id = id;
                // No BOM and "\n" line ends keep each reply to exactly one JSON object per line.
                // AutoFlush sends every line at once.
                _writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            }

            public void Send(string line)
            {
                // The lock stops replies from different threads from interleaving. A failed write,
                // such as after the peer closed, is only logged.
                try { lock (_writer) _writer.WriteLine(line); }
                catch (Exception e) { Log.WriteDebug("[rnetjson] client {0} send failed: {1}", Id, e.Message); }
            }

            public void Read()
            {
                try
                {
                    var reader = new StreamReader(_tcp.GetStream(), Encoding.UTF8);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Blank and whitespace-only lines are skipped instead of rejected.
                        if (line.Trim() == "") continue;
                        object request;
                        try { request = JSON.JsonDecode(line); }
                        catch (Exception e)
                        {
                            // An undecodable line gets an immediate final InvalidRequest reply
                            // with no request_id, since none could be read. It never reaches
                            // HandleRequest.
                            Send(new JDictionary { { "status", "InvalidRequest" }, { "is_final", true }, { "message", e.Message } }.ToOneLine());
                            continue;
                        }
                        // Valid JSON that is not an object still reaches HandleRequest, just
                        // without a request_id.
                        var cx = new RnetJsonRequestContext(this, (request as JDictionary)?.GetValueOrDefault("request_id"));
                        // The handler runs later on the captured thread, so this reader goes on
                        // reading without waiting for it.
                        _server._cx.Post(() => _server.HandleRequest?.Invoke(cx, request));
                    }
                }
                catch (Exception e) { Log.WriteDebug("[rnetjson] client {0} read ended: {1}", Id, e.Message); }
                // Reached on end of stream or after a read error; Gone is raised on the captured
                // thread, not here.
                try { _tcp.Close(); } catch { }
                _server._cx.Post(() => Gone?.Invoke());
            }
        }
    }
}
