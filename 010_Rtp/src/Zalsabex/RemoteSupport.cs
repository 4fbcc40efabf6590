using System;
using System.Net.WebSockets;
using Eldelin;
using Zalsabex.Moo;
using System.Net.Sockets;
using System.Text;
using Base;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Net.Http;
using System.Net;
using System.Runtime;

namespace Zalsabex
{
    /// <summary>
    /// One remote-support session. It connects in the background and serves commands until "exit",
    /// a disconnect or an error.
    /// </summary>
    public class RemoteSupport
    {
        string _url;

        MooConnection _moo;

        public RemoteSupport(string url)
        {
            _url = url;

            // Parsed on the caller's thread, so a malformed url throws from the constructor rather
            // than inside the task.
            var u = new Uri(url);

            Task.Run(async () =>
            {
                try
                {
                    if (u.Scheme == "ws" || u.Scheme == "wss")
                    {
                        // must do this _before_ creating a ClientWebSocket, which will start the
                        // connection limit at 2.
                        ServicePointManager.FindServicePoint(u).ConnectionLimit = 20;

                        var tcpc = new ClientWebSocket();

                        // The connection is cancelled if it takes longer than 5 s, and the catch
                        // then disposes the session.
                        await tcpc.ConnectAsync(new Uri(url), new CancellationTokenSource(5000).Token);

                        _moo = new MooConnection(new MooClientWebSocketTransport(tcpc));
                    }
                    else if (u.Scheme == "mootcp")
                    {
                        var tcpc = new TcpClient(u.Host, u.Port);
                        // The path has the form /connection-id/token. A missing second segment
                        // throws, and the catch turns that into Dispose.
                        var parts = u.AbsolutePath.Substring(1).Split('/');

                        // first write the connection ID to the stream
                        var id = Encoding.UTF8.GetBytes(parts[0]);
                        await tcpc.GetStream().WriteAsync(id, 0, id.Length);

                        if (!UID.TryDecodeGUID(parts[1], out var uid))
                        {
                            Dispose();
                            return;
                        }

                        // now send the chunn token so that we know who we are
                        await tcpc.GetStream().WriteAsync(uid.ToByteArray(), 0, 16);

                        _moo = new MooConnection(new MooSocketTransport(tcpc.Client, null));
                    }

                    // For any other scheme _moo is still null here, and the resulting exception
                    // ends in Dispose.
                    _moo.RequestReceived += ev_command;
                    _moo.Disconnected += reason => Dispose();
                    _moo.Start();
                }
                catch (Exception)
                {
                    Dispose();
                }
            });
        }

        void Dispose()
        {
            // Errors are swallowed and _moo is cleared, so this can run more than once, including
            // from the Disconnected handler.
            try { _moo?.Dispose(); } catch { }
            _moo = null;
        }

        void ev_command(MooRequestContext cx, MooMessage msg)
        {
            try
            {
                var name = msg.Name;

                // "exit" is handled before the lookup, so a registered command with that name
                // never runs.
                if (name == "exit")
                {
                    Dispose();
                    return;
                }

                var cmd = RemoteSupportCommands.Instance.Get(name);
                if (cmd == null)
                {
                    cx.Complete("InvalidRequest");
                    return;
                }

                // Only exceptions thrown synchronously reach the catch below. UploadLog completes
                // the request itself.
                cmd.Action(cx, msg);
            }
            catch (Exception e)
            {
                cx.Complete("UnexpectedError", new JDictionary
                {
                    { "message", e.Message },
                    { "stacktrace", e.StackTrace }
                });
            }
        }

        /// <summary>
        /// Returns the command, its arguments, its exit code and any non-blank output. If the
        /// process cannot run, the result holds an "error" entry instead of throwing.
        /// </summary>
        static JDictionary run(string cmd, string args)
        {
            var r = new JDictionary();

            r["command"] = cmd;
            r["args"] = args;

            try
            {
                r["exitcode"] = Base.Utils.RunProcess(cmd, args, out string stdout, out string stderr);

                if (!string.IsNullOrWhiteSpace(stdout))
                    r["stdout"] = stdout;

                if (!string.IsNullOrWhiteSpace(stderr))
                    r["stderr"] = stderr;
            }
            catch (Exception e)
            {
                r["error"] = e.Message;
            }

            return r;
        }

        public static JList GetSystemInfo()
        {
            JList r = new JList();

            try
            {
                r.Add(run(@"c:\Windows\System32\Wbem\WMIC.exe",
                        $@"/node:""{Environment.MachineName}"" LogicalDisk Get DeviceID,Size,FreeSpace,DriveType,FileSystem,VolumeName"));

                return r;
            }
            catch (Exception e)
            {
                Log.WriteError(("[clientsupport] " + e.ToString()));
                return r;
            }
        }
    }
}
