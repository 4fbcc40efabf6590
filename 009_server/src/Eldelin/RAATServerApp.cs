/*
 * Runs a host process for a native RAAT manager whose lifetime follows loopback client
 * connections. Go starts a background thread (ev_go) that creates the native manager, registers it
 * for discovery and blocks in RAAT__manager_run. It also starts an auto-exit watchdog, then
 * accepts TCP connections on the calling thread. Each accepted socket adds one to _conns under
 * _lock and is read until it closes, when unref subtracts one. The count reaching zero, an accept
 * failure or the manager returning each end the process, and network-reachability and wake events
 * funnel into a debounced discovery refresh on the shared _manager handle.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net;

using Zalsabex;

using Base;

namespace Eldelin
{
public class RAATServerApp
{
    /// <summary>
    /// Holds the log delegate handed to native code in a static field, so it stays reachable and is
    /// not garbage-collected while the native manager may still call it.
    /// </summary>
    private static RC.RC__LogEntryCallback callback;

    /// <summary>
    /// Used both as the discovery-refresh debounce delay and as the longest wait, in milliseconds,
    /// for the initial Bits.Update.
    /// </summary>
    private const int RefreshDebounceMs = 1000;
    private static NetworkReachability _netreachability;

    /// <summary>
    /// Called from native code with a pointer to an RC__LogEntry: copies the struct, decodes its
    /// UTF-8 message and routes it to the matching Debug writer. A level outside the six known
    /// constants falls through the switch and is dropped.
    /// </summary>
    private static void LogEntryCallback(IntPtr entryptr, IntPtr userdata)
    {
        var entry = (RC.RC__LogEntry)Marshal.PtrToStructure(entryptr, typeof(RC.RC__LogEntry));
        switch (entry.level)
        {
        case RC.RC__LOG_LEVEL_CRITICAL:    Debug.WriteCritical(entry.message); break;
        case RC.RC__LOG_LEVEL_ERROR:       Debug.WriteError(entry.message); break;
        case RC.RC__LOG_LEVEL_WARNING:     Debug.WriteWarning(entry.message); break;
        case RC.RC__LOG_LEVEL_INFO:        Debug.WriteInfo(entry.message); break;
        case RC.RC__LOG_LEVEL_TRACE:       Debug.WriteTrace(entry.message); break;
        case RC.RC__LOG_LEVEL_DEBUG:       Debug.WriteDebug(entry.message); break;
        }
    }

    /// <summary>
    /// Does not return while accepting: after starting the two background threads it runs the
    /// accept loop synchronously, because Invoke calls the lambda on the current thread. The loop
    /// only ends by an exception, such as a failed bind on RefCountPort, and the finally then exits
    /// with code 0.
    /// </summary>
    public static void Go(string[] argv)
    {
        Debug.Init("RAATServer");

        // kick off RAAT thread
        new Thread(ev_go) { IsBackground = true }.Start();

        // kick off Auto-Exit thread
        new Thread(ev_autoexit) { IsBackground = true }.Start();

        new ThreadStart(() =>
        {
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, RAATServer.RefCountPort);
                listener.Start();

                while (true)
                {
                    var socket = listener.AcceptSocket();
                    // Counted under _lock so the watchdog and unref see a consistent total;
                    // ev_read releases each connection once when it closes or fails.
                    lock (_lock) { _conns++; }
                    // Returns at once after starting an asynchronous receive, so the loop can
                    // accept the next client.
                    ev_read(socket);
                }
            }
            catch
            {
            }
            finally
            {
                Exit(0);
            }
        }).Invoke();
    }

    public static void Exit(int code)
    {
        Utils.Exit(code);
    }

    /// <summary>
    /// One-byte receive buffer shared by every connection; received bytes are never examined, the
    /// reads only detect when a peer closes.
    /// </summary>
    private static byte[] _buf = new byte[1];

    private static object _lock = new object();
    /// <summary>
    /// Number of open loopback connections; the process keeps running while this is above zero.
    /// </summary>
    private static int _conns = 0;
    /// <summary>
    /// Native manager handle, set by RAAT__manager_new and reset to zero after RAAT__manager_run
    /// returns; refresh code checks it before each native call.
    /// </summary>
    private static IntPtr _manager = IntPtr.Zero;

    /// <summary>
    /// Unless the noexit switch is present, waits 10 seconds and exits if _conns is still zero;
    /// once a client has connected, exit is left to unref.
    /// </summary>
    private static void ev_autoexit()
    {
        // standalone RAATServer process does nothing useful, so we should wait a while to see if someone connects
        if (EldelinCommandLine.Get("noexit") == null)
        {
            Thread.Sleep(10000);
            lock (_lock)
            {
                if (_conns == 0) Exit(0);
            }
        }
    }

    private static void unref()
    {
        lock (_lock)
        {
            // Decrements before comparing: with two clients, the first close leaves 1 and the
            // process continues, and the second brings it to 0 and exits.
            if (--_conns == 0)
            {
                Exit(0);
            }
        }
    }

    private static void ev_read(Socket child)
    {
        // Reads one byte at a time and re-arms itself from the completion callback, so each
        // connection has at most one receive pending.
        child.BeginReceive(_buf, 0, 1, SocketFlags.None, (ar) =>
        {
            try
            {
                int num = child.EndReceive(ar);
                // Zero bytes means the peer closed its end, so the connection is released and no
                // further receive is started.
                if (num == 0)
                {
                    try
                    {
                        unref();
                        child.Close();
                        child.Dispose();
                    }
                    catch { }
                    return;
                }

                // Data arrived; its content is ignored and the next receive is queued.
                ev_read(child);
            }
            catch
            {
                // Any receive failure, such as a reset connection, is treated like a close, so the
                // count still drops by one.
                try
                {
                    unref();
                    child.Close();
                    child.Dispose();
                }
                catch { }
            }
        }, null);
    }

    private static readonly SeqDebouncer _refreshDebouncer = new();

    /// <summary>
    /// Coalesces bursts of triggers: each call takes a new sequence number and schedules a timer
    /// RefreshDebounceMs later. Only a timer whose number IsCurrent still accepts does the refresh.
    /// </summary>
    private static void RefreshDiscovery()
    {
        int seq = _refreshDebouncer.Next();
        CallingThread.Current.AddOneShotTimer(RefreshDebounceMs, () =>
        {
            if (!_refreshDebouncer.IsCurrent(seq)) return;

            Debug.WriteTrace("[RAATServer] doing discovery refresh after debounce");
            // Passes true as network_change here, unlike the false used by the 10-second
            // post-registration refresh. The handle is rechecked before each call because it is
            // cleared once RAAT__manager_run returns.
            if (_manager != IntPtr.Zero)
                RAAT.RAAT__manager_refresh_discovery(_manager, true);
            if (_manager != IntPtr.Zero)
                RAAT.RAAT__manager_refresh_devices(_manager);
        });
    }

    private static void ev_reachability_changed(NetworkReachability r)
    {
        Debug.WriteTrace("[RAATServer] network reachability changed, refreshing discovery");
        RefreshDiscovery();
    }

    private static void ev_didwake()
    {
        Debug.WriteTrace("[RAATServer] woke from sleep, refreshing discovery");
        RefreshDiscovery();
    }

    /// <summary>
    /// Main body of the manager thread. It gathers identity and configuration, creates the native
    /// manager, subscribes to system events, schedules discovery registration, applies Bits
    /// settings and then blocks in RAAT__manager_run until the manager stops.
    /// </summary>
    private static void ev_go()
    {
        // suppress system crash reports
        RC.RC__suppress_crash_dialogs();

        Guid unique_id;

        // unique id
        var unique_id_settings = new EldelinSettings("unique_id");
        // A stored id is reused. An unparseable value gets a fresh Guid, but because the setting
        // exists it is not written back, so that id lasts only for this run.
        if (unique_id_settings.Exists)
        {
            try
            {
                unique_id = Guid.Parse(unique_id_settings.String);
            }
            catch
            {
                unique_id = Guid.NewGuid();
            }
        }
        else
        {
            unique_id = Guid.NewGuid();
        }
        if (!unique_id_settings.Exists)
        {
            try { unique_id_settings.String = unique_id.ToString(); }
            catch { }
        }

        Bits.AddRequestPrefix("zalsabex.base.");
        Bits.AddRequestPrefix("zalsabex.internet_discovery.");
        Bits.AddRequestPrefix("zalsabex.raatserver.");

        try
        {
            // Waits at most RefreshDebounceMs (1000 ms) for the update; a timeout or exception is
            // ignored so startup continues with whatever Bits already holds.
            Bits.Update().Wait(RefreshDebounceMs);
        }
        catch { }

        // machine id & name
        var machine_id = MachineId.GetMachineId();
        var machine_name = (Utils.MachineName + Utils.AppNameModifier);
        var os_version  = Utils.OSVersion;
        var vendor      = Utils.Vendor;
        var model       = Utils.Model;

        // A serviceid command-line value overrides the default, and surrounding whitespace is
        // trimmed either way.
        var service_id = (EldelinCommandLine.Get("serviceid") ?? RAATServer.ServiceId.ToString()).Trim();

        Debug.WriteInfo("[RAATServer] creating RAAT__manager");
        Debug.WriteInfo("[RAATServer]     appdata_dir  = {0}", Utils.GetLocalApplicationDataDirectory());
        Debug.WriteInfo("[RAATServer]     unique_id    = {0}", unique_id);
        Debug.WriteInfo("[RAATServer]     machine_id   = {0}", machine_id);
        Debug.WriteInfo("[RAATServer]     machine_name = {0}", machine_name);
        Debug.WriteInfo("[RAATServer]     os_version   = {0}", os_version);
        Debug.WriteInfo("[RAATServer]     vendor       = {0}", vendor);
        Debug.WriteInfo("[RAATServer]     model        = {0}", model);
        Debug.WriteInfo("[RAATServer]     service_id   = {0}", service_id);
        Debug.WriteInfo("[RAATServer]     is_dev       = {0}", Utils.IsDevEnvironment);

        IntPtr alloc = IntPtr.Zero;
        string appdata_dir = Utils.GetLocalApplicationDataDirectory();
        string _unique_id = unique_id.ToString();
        string _machine_id = machine_id.ToString();
        string _machine_name = machine_name;
        string _os_version = os_version;
        string _vendor = vendor;
        string _model = model;
        string _service_id = service_id;
        bool is_dev = Utils.IsDevEnvironment;
        RC.RC__LogEntryCallback cb_log = LogEntryCallback;
        IntPtr cb_log_userdata = IntPtr.Zero;

        // Stored before the native call so the delegate outlives this method's use of the local
        // cb_log.
        callback = cb_log;

        var status = RAAT.RAAT__manager_new(alloc, appdata_dir, _unique_id, _machine_id, _machine_name, _os_version, _vendor, _model, _service_id, is_dev, cb_log, cb_log_userdata, out _manager);
        // A creation failure ends the process with code 1.
        if (status != RC__Status.RC__STATUS_SUCCESS)
        {
            Debug.WriteCritical("[RAATServer] failed to create manager: " + RC.RC__status_to_string(status));
            Exit(1);
        }

        /* network reachability tracking */
        _netreachability = NetworkReachability.Instance;
        _netreachability.ReachabilityChanged += ev_reachability_changed;
        Zalsabex.SystemNotification.Instance.DidWake += ev_didwake;

        // Registration is deferred 500 ms after creation; discovery values come back through the
        // callback one key/value pair at a time.
        CallingThread.Current.AddOneShotTimer(500, () =>
        {
            {
                var protocolprops = new JDictionary();
                int tcp_port = 0;

                RAAT.RAAT__manager_get_discovery_data(
                    _manager,
                    (key, val) =>
                    {
                        // Keys are mapped to camel-case protocol properties. The version fields
                        // are parsed as integers, and int.Parse throws on non-numeric text.
                        // Unrecognised keys are ignored.
                        if (key == "raat_version")
                            protocolprops["raatVersion"] = val;
                        else if (key == "protocol_version")
                            protocolprops["protocolVersion"] = int.Parse(val);
                        else if (key == "config_version")
                            protocolprops["configVersion"] = int.Parse(val);
                        else if (key == "tcp_port")
                            tcp_port = int.Parse(val);
                    }
                );

                // When no tcp_port key arrived or its value was 0, device and service registration
                // are skipped altogether.
                if (tcp_port != 0)
                {
                    var r = Zalsabex.ServiceManager.Registration;

                    {
                        var deviceprops = new JDictionary
                        {
                            { "machineId",   machine_id },
                            { "machineName", machine_name },
                            { "osVersion",   os_version },
                            { "vendor",      vendor },
                            { "model",       model },

                            { "isDev",       Utils.IsDevEnvironment },
                            { "product",     Debug.Product }
                        };
                        // The device and the service share the key raatserver/<unique_id>, so runs
                        // with the same stored id address the same entries.
                        r.AddOrUpdateDevice($"raatserver/{unique_id}",
                            new[] { $"addr:{"__ADDR__"}" },
                            deviceprops);
                    }

                    // add service
                    Zalsabex.ServiceManager.Registration.AddOrUpdateService(
                        "raatserver/" + unique_id.ToString(),
                        "com.roonlabs.raatserver.tcp",
                        new [] { $"tcp://{"__LOCALADDR__"}:{tcp_port}" },
                        null,
                        protocolprops);
                }
            }

            // need to refresh producers/renderers after service registration
            new Thread(() =>
            {
                try
                {
                    // Runs on its own background thread so the 10-second wait does not hold up the
                    // timer's thread; devices are refreshed before discovery here, the reverse of
                    // RefreshDiscovery.
                    Thread.Sleep(10000);
                    Debug.WriteTrace("[RAATServer] refreshing @ 10s");
                    if (_manager != IntPtr.Zero)
                    	RAAT.RAAT__manager_refresh_devices(_manager);
                    if (_manager != IntPtr.Zero)
                    	RAAT.RAAT__manager_refresh_discovery(_manager, false);
                }
                catch { }
            })
            { IsBackground = true }
            .Start();
        });

        {
            JDictionary bits;
            // Falls back to an empty dictionary when the Bits key is missing, is not a dictionary
            // or is null, so the manager is given a serialized dictionary in every case before it
            // runs.
            if (!Bits.Get("zalsabex.raatserver.raatmanager_json_bits").TryGetJDictionary(out bits) || bits == null)
                bits = new JDictionary();
            var json_str = bits.ToOneLine();
            RAAT.RAAT__manager_set_bits(_manager, json_str);
        }

        Debug.WriteInfo("[RAATServer] running RAAT__manager");
        // Blocks for the life of the manager; a non-success status exits with code 1.
        status = RAAT.RAAT__manager_run(_manager);
        if (status != RC__Status.RC__STATUS_SUCCESS)
        {
            Debug.WriteCritical("[RAATServer] failed to run manager: " + RC.RC__status_to_string(status));
            Exit(1);
        }

        // Cleared so pending refresh timers and threads stop calling into the finished manager
        // before the process exits with code 0.
        _manager = IntPtr.Zero;
        Debug.WriteInfo("[RAATServer] RAAT__manager_run returned cleanly. Exiting");
        Exit(0);
    }
}
}
