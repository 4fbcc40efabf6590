/*
 * Defines what a remote-support session may run here, and starts such sessions from push messages.
 * RemoteSupportCommands is one shared, lock-guarded table from command name to handler, filled in
 * its constructor with a system-info query and a log upload. Lookups of unknown names give null.
 * ClientSupport.Init subscribes to pushes only when remote support is allowed and a push instance
 * already exists; otherwise it registers nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Base;
using Eldelin;
using Zalsabex.Moo;

namespace Zalsabex
{
    /// <summary>The commands a remote-support session may run on this machine.</summary>
    public sealed class RemoteSupportCommands
    {
        public sealed class Command
        {
            public Action<MooRequestContext, MooMessage> Action;
        }

        public static readonly RemoteSupportCommands Instance = new RemoteSupportCommands();

        readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>();

        RemoteSupportCommands()
        {
            Add("get_system_info", (cx, msg) => cx.Complete("Success", new JDictionary { { "system_info", RemoteSupport.GetSystemInfo() } }));
            Add("upload_log", UploadLog);
        }

        public void Add(string name, Action<MooRequestContext, MooMessage> action)
        {
            // Adding a name that is already present replaces its handler instead of throwing,
            // because the indexer assigns.
            lock (_commands) _commands[name] = new Command { Action = action };
        }

        public Command Get(string name)
        {
            lock (_commands) return _commands.TryGetValue(name, out var c) ? c : null;
        }

        /// <summary>{"upload_url": URL}: sends the current log file there.</summary>
        static async void UploadLog(MooRequestContext cx, MooMessage msg)
        {
            var url = msg.GetJDictionaryContent().GetOptString("upload_url");
            // Only a FileLogWriter has a file to send; with any other writer, file stays null and
            // the request is answered NotAvailable.
            var file = (Log.Writer as FileLogWriter)?.FileName;
            if (url == null || file == null)
            {
                // A missing URL is checked first, so when both are missing the answer is
                // InvalidRequest.
                cx.Complete(url == null ? "InvalidRequest" : "NotAvailable");
                return;
            }
            try
            {
                var up = new RemoteSupportUploader(Path.GetFileName(file), url);
                await up.Start();
                // FileShare.ReadWrite lets this read share the file with a handle that is writing
                // to it, so an active log can still be sent.
                using (var s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    await up.Finish(s);
                cx.Complete("Success", new JDictionary { { "filename", Path.GetFileName(file) } });
            }
            catch (Exception e)
            {
                // Any failure while starting, reading or finishing the upload is answered with its
                // message and stack trace. It does not escape the async void method.
                cx.Complete("UnexpectedError", new JDictionary { { "message", e.Message }, { "stacktrace", e.StackTrace } });
            }
        }
    }
}

namespace Zalsabex.Client
{
    /// <summary>Client support: a pushed {"type":"remote_support","url":URL} opens a remote-support session to URL.</summary>
    public static class ClientSupport
    {
        public static void Init(bool allow_remote_support)
        {
            if (!allow_remote_support || ZalsabexPush.Instance == null)
                return;
            ZalsabexPush.Instance.Pushed += body =>
            {
                if (body.GetOptString("type") != "remote_support" || body.GetOptString("url") == null)
                    return;
                Log.WriteInfo("[clientsupport] opening remote support session");
                new RemoteSupport(body.GetOptString("url"));
            };
        }
    }
}
