/*
 * Runs a JSON-over-TCP server that lets clients read and control software updates, and advertises
 * it over SOOD broadcast and the Zalsabex service registry. Start posts Init to a private
 * SynchronizationContextThread, where Init binds the first free port, builds the discovery
 * dictionary and hooks network, wake, SOOD and update events. Discovery replies and Announce both
 * read the shared _discoverydata, which stays null until Init sets it. OnRequest answers client
 * requests; subscribers are kept in _updates_subs and sent a non-final Changed message when update
 * state or mode changes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Base;
using Zalsabex;
using Eldelin.JSONExtensions;

namespace Eldelin
{
    public class ZalleRoHelperServer
    {
        /// <summary>
        /// Set in Init after the port is bound. Readers copy the reference into a local, so the
        /// null check and the use see the same value.
        /// </summary>
        private Dictionary<string, string> _discoverydata;
        private RnetJsonServer _server;
        private NetworkReachability _netreachability;
        /// <summary>
        /// Init runs on this thread because it is posted here, and update-change callbacks are
        /// posted back to the context Init captures.
        /// </summary>
        readonly SynchronizationContextThread _thread = new SynchronizationContextThread("ZalleRoHelperServer");

        public static readonly Guid ZalleRoServiceId = new Guid("5a955bb8-9673-4f8d-9437-4c6b7b18fba8");

        public ZalleRoHelperServer()
        {
        }

        /// <summary>
        /// Init is posted before the thread starts, so it is the first work queued there; the
        /// update-mode setup below runs on the caller's thread meanwhile.
        /// </summary>
        public void Start()
        {
            _updates.DeviceId = UniqueId.ToString();
            _updates.StartWatching();
            _thread.Post(delegate { Init(); });
            _thread.Start();

            // On first run AutoCompatible is stored. A stored value that fails to parse is
            // replaced by Disabled, in both Updates and the setting, so the next start reads
            // Disabled.
            if (!_prop_update_mode.Exists)
                _prop_update_mode.String = Updates.UpdateMode.AutoCompatible.ToString();

            try
            {
                _updates.Mode = Utils.Parse<Updates.UpdateMode>(_prop_update_mode.String);
            }
            catch
            {
                _updates.Mode = Updates.UpdateMode.Disabled;
                _prop_update_mode.String = _updates.Mode.ToString();
            }
        }

        void ev_reachability_changed(NetworkReachability r)
        {
            try
            {
                Log.WriteTrace("[zallerohelperserver] network reachability changed, refreshing discovery");
                Announce();
            }
            catch (Exception x)
            {
                Log.WriteException("ZalleRoHelperServer::ev_reachability_changed", x);
            }
        }

        void ev_didwake()
        {
            try
            {
                Log.WriteTrace("[zallerohelperserver] woke from sleep, refreshing discovery");
                Announce();
            }
            catch (Exception x)
            {
                Log.WriteException("ZalleRoHelperServer::ev_didwake", x);
            }
        }

        /// <summary>
        /// Answers a SOOD message only when its service_id parses as a Guid equal to
        /// ZalleRoServiceId and discovery data exists. Other messages, including any without
        /// service_id, get no reply; exceptions are logged and not rethrown.
        /// </summary>
        void ev_sood_message(IPAddress addr, Dictionary<string, string> data, Action<Dictionary<string, string>> cb_respond)
        {
            try
            {
                string spid;
                Guid pid;
                if (!data.TryGetValue("service_id", out spid) || !Guid.TryParse(spid, out pid))
                    return;

                var discovery_data = _discoverydata;
                // The reply is a new copy, so changes the callback makes to it never reach
                // _discoverydata.
                if (pid == ZalleRoServiceId && discovery_data != null)
                    cb_respond(new Dictionary<string, string>(discovery_data));
            }
            catch (Exception x)
            {
                Log.WriteError("[zallerohelperserver] error processing SOOD query: " + x);
            }
        }

        /// <summary>
        /// Sends a SOOD broadcast only once discovery data exists. It then registers the device and
        /// the service, both under the same "zallero/" + UniqueId string on every call.
        /// </summary>
        void Announce()
        {
            Log.WriteTrace("[zallerohelperserver] SOOD announce");
            var discovery_data = _discoverydata;
            if (discovery_data != null)
                SOOD.Connection.Instance.SendMessage(discovery_data, null, null);

            var zalsabex_service_registration = Zalsabex.ServiceManager.Registration;

            zalsabex_service_registration.AddOrUpdateDevice("zallero/" + UniqueId,
                                                        new[] {"addr:__ADDR__"},
                                                        properties: new JDictionary
                                                                        {
                                                                            {"machineId", MachineId.GetMachineId().ToString()},
                                                                            {"machineName", Utils.MachineName + Utils.AppNameModifier},
                                                                            {"osVersion", Utils.OSVersion},
                                                                            {"displayVersion", Debug.Version.DisplayValue},
                                                                            {"isDev", Utils.IsDevEnvironment},
                                                                        });

            // Advertises the port the server actually bound in Init, which can be any port in
            // ZalsabexPorts.ZalleRoPortRange.
            zalsabex_service_registration.AddOrUpdateService("zallero/" + UniqueId,
                                                         "com.roonlabs.zallero.tcp",
                                                         local_endpoints: new[] {"tcp://__LOCALADDR__:" + _server.BoundPort},
                                                         properties: new JDictionary
                                                                         {
                                                                             {"protocolVersion", "1"}
                                                                         });
        }

        /// <summary>
        /// Holds the update mode as its enum name, for example "AutoCompatible", which Start and
        /// set_update_mode parse back.
        /// </summary>
        EldelinSettings _prop_update_mode = new EldelinSettings("update_mode");
        Guid _unique_id = Guid.Empty;

        public Guid UniqueId
        {
            get
            {
                // Guid.Empty marks the id as not loaded yet. The setting is read on first access,
                // and the result is cached for later calls.
                if (_unique_id == Guid.Empty)
                {
                    var prop = new EldelinSettings("unique_id");
                    if (prop.Exists)
                    {
                        try
                        {
                            // An unparseable stored value gives a fresh Guid for this run, but the
                            // stored text is left as is because prop.Exists is still true.
                            _unique_id = Guid.Parse(prop.String);
                        }
                        catch
                        {
                            _unique_id = Guid.NewGuid();
                        }
                    }
                    else
                    {
                        _unique_id = Guid.NewGuid();
                    }

                    // Only a missing setting is written. If the write throws, the new id lives
                    // only in memory for this process.
                    if (!prop.Exists)
                    {
                        try
                        {
                            prop.String = _unique_id.ToString();
                        }
                        catch
                        {
                        }
                    }
                }

                return _unique_id;
            }
        }

        readonly Updates _updates = Updates.Instance;
        /// <summary>
        /// Runs on _thread. It tries each port in the range in order and keeps the first one where
        /// Start succeeds.
        /// </summary>
        void Init()
        {
            foreach (var i in ZalsabexPorts.ZalleRoPortRange)
            {
                try
                {
                    // start up TCP server on first available port
                    _server = new RnetJsonServer();
                    _server.Start(i);
                    // The handler is attached only after Start succeeds, so a failed attempt
                    // leaves nothing subscribed on the disposed server.
                    _server.HandleRequest += OnRequest;
                    break;
                }
                catch
                {
                    _server.Dispose();
                    _server = null;
                }
            }

            var machine_id = MachineId.GetMachineId();
            var machine_name = Utils.MachineName + Utils.AppNameModifier;
            var os_version = Utils.OSVersion;

            // Built after the server is bound, because tcp_port comes from _server.BoundPort.
            // Every value is a string, with is_dev as "1" or "0".
            _discoverydata = new Dictionary<string, string>
            {
                {"service_id", ZalleRoServiceId.ToString()},
                {"unique_id", UniqueId.ToString()},
                {"machine_id", machine_id.ToString()},
                {"machine_name", machine_name},
                {"tcp_port", _server.BoundPort.ToString()},
                {"os_version", os_version},
                {"display_version", Debug.Version.DisplayValue},
                {"protocol_version", "1"},
                {"is_dev", Utils.IsDevEnvironment ? "1" : "0"}
            };

            // listen for broadcasts
            SOOD.Connection.Instance.MessageReceived += ev_sood_message;

            // Reachability and wake events both lead to Announce, re-advertising after network
            // changes or sleep.
            _netreachability = NetworkReachability.Instance;
            _netreachability.ReachabilityChanged += ev_reachability_changed;

            SystemNotification.Instance.DidWake += ev_didwake;

            // Captures the context of the thread running Init, so ev_changed runs there no matter
            // which thread raises Updates.Changed.
            var cx = CallingThread.Current;
            _updates.Changed += delegate { cx.Post(delegate { ev_changed(); }); };

            Announce();
        }

        /// <summary>
        /// When updates are unsupported, only is_supported = false is returned. Otherwise status
        /// and mode are enum names, and both versions go through ToJson, so a null version becomes
        /// a null value.
        /// </summary>
        JDictionary GetStatus()
        {
            var r = new JDictionary();
            if (_updates.IsSupported)
            {
                r["is_supported"] = true;
                r["status"] = _updates.Status.ToString();
                r["progress"] = _updates.Progress;
                r["current_version"] = Debug.Version.ToJson();
                r["available_version"] = _updates.AvailableVersion.ToJson();
                r["update_mode"] = _updates.Mode.ToString();
            }
            else
            {
                r["is_supported"] = false;
            }

            return r;
        }

        /// <summary>
        /// Sends each subscriber a non-final message {status: "Changed", updates: ...}, building a
        /// fresh status dictionary per subscriber; with no subscribers it does nothing.
        /// </summary>
        void ev_changed()
        {
            foreach (var s in _updates_subs)
            {
                var cx = s.Item2;

                var r = new JDictionary();
                r["status"] = "Changed";
                r["updates"] = GetStatus();

                cx.RespondNonFinal(r);
            }
        }

        /// <summary>
        /// Pairs of subscription id and request context. Entries match on both the id and ClientId,
        /// so equal ids from different clients stay separate, and a repeated subscribe adds a
        /// second entry.
        /// </summary>
        List<Tuple<string, RnetJsonRequestContext>> _updates_subs = new List<Tuple<string, RnetJsonRequestContext>>();

        /// <summary>
        /// Dispatches on the "request" string, and a missing name falls to default. Each branch
        /// ends the request with Respond except updates_subscribe, which uses RespondNonFinal to
        /// keep the context open for later Changed messages.
        /// </summary>
        void OnRequest(RnetJsonRequestContext cx, object request)
        {
            var req = request.GetOptString("request");
            var r = new JDictionary();

            switch (req)
            {
                case "updates_get":
                    r["status"] = "Success";
                    r["updates"] = GetStatus();
                    cx.Respond(r);
                    break;

                case "updates_subscribe":
                    var sub_id = request.GetOptString("subscription_id");
                    r["status"] = "Success";
                    r["updates"] = GetStatus();
                    // The entry is added before RespondNonFinal, and the Gone handler removes it
                    // by id and client when the client goes away.
                    _updates_subs.Add(Tuple.Create(sub_id, cx));
                    cx.Gone += delegate
                                   {
                                       _updates_subs.RemoveAll(x => x.Item1 == sub_id && x.Item2.ClientId == cx.ClientId);
                                   };
                    cx.RespondNonFinal(r);
                    break;

                // A missing subscription_id gives InvalidRequest, and no matching entry for this
                // client gives NotFound. RemoveAll drops every match, including duplicates.
                case "updates_unsubscribe":
                    var sub_id2 = request.GetOptString("subscription_id");
                    if (sub_id2 == null)
                    {
                        r["status"] = "InvalidRequest";
                        cx.Respond(r);
                    }
                    else if (_updates_subs.RemoveAll(x => x.Item1 == sub_id2 && x.Item2.ClientId == cx.ClientId) == 0)
                    {
                        r["status"] = "NotFound";
                        cx.Respond(r);
                    }
                    else
                    {
                        r["status"] = "Success";
                        cx.Respond(r);
                    }
                    break;

                // The mode changes only when Parse succeeds; a value it rejects leaves the mode as
                // is and answers InvalidRequest. On success the mode is stored, subscribers are
                // told, and then the caller gets Success.
                case "set_update_mode":
                    var mode = request.GetOptString("mode");
                    try
                    {
                        _updates.Mode = Utils.Parse<Updates.UpdateMode>(mode);
                        _prop_update_mode.String = _updates.Mode.ToString();
                        r["status"] = "Success";
                        ev_changed();
                        cx.Respond(r);
                    }
                    catch (Exception x)
                    {
                        Debug.WriteWarning("invalid set_update_mode request: " + x);
                        r["status"] = "InvalidRequest";
                        cx.Respond(r);
                    }
                    break;

                // This and the next three cases share one shape: NotSupported when updates are
                // unsupported, otherwise the Updates call is made and Success is sent once it
                // returns.
                case "updates_check_for_updates":
                    if (!_updates.IsSupported)
                    {
                        r["status"] = "NotSupported";
                        cx.Respond(r);
                    }
                    else
                    {
                        _updates.CheckForUpdates();
                        r["status"] = "Success";
                        cx.Respond(r);
                    }
                    break;

                case "updates_download_and_install":
                    if (!_updates.IsSupported)
                    {
                        r["status"] = "NotSupported";
                        cx.Respond(r);
                    }
                    else
                    {
                        _updates.DownloadAndInstall();
                        r["status"] = "Success";
                        cx.Respond(r);
                    }
                    break;

                case "updates_download_and_install_and_relaunch":
                    if (!_updates.IsSupported)
                    {
                        r["status"] = "NotSupported";
                        cx.Respond(r);
                    }
                    else
                    {
                        _updates.DownloadAndInstallAndRelaunch();
                        r["status"] = "Success";
                        cx.Respond(r);
                    }
                    break;

                case "updates_relaunch":
                    if (!_updates.IsSupported)
                    {
                        r["status"] = "NotSupported";
                        cx.Respond(r);
                    }
                    else
                    {
                        _updates.Relaunch();
                        r["status"] = "Success";
                        cx.Respond(r);
                    }
                    break;

                // Unknown names are logged and answered with InvalidRequest, so such requests
                // still get a final reply.
                default:
                    Log.WriteWarning("[zallerohelperserver] unrecognized request name '{0}'",
                        new object[] {req});
                    r["status"] = "InvalidRequest";
                    cx.Respond(r);
                    break;
            }
        }
    }
}
