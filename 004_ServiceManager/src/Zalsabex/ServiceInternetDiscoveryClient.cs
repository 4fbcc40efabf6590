using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zalsabex;
using Zalsabex.ServiceProxies.DiscoveryService;
using Base;
using Eldelin;

namespace Zalsabex
{
    /// <summary>
    /// This class is the client in front of the <see cref="Proxy"/> class.
    /// It retains knowledge of the state of queries that each caller has
    /// made, so that it may efficiently interact with the service.
    /// </summary>
    public class ServiceInternetDiscoveryQuery : IDisposable
    {
        readonly ServiceInternetDiscoveryClient _client;
        readonly IList<string> _service_ids;
        readonly IList<string> _domains;
        bool _isdisposed;

        /// <summary>
        /// Each query has its own throttle, so queries are rate-limited independently of each
        /// other. 30 seconds is the fallback when the setting gives no value.
        /// </summary>
        Throttle _throttle = new Throttle(TimeSpan.FromSeconds(Bits.Get("zalsabex.app.internet_discovery_query_throttle_seconds").GetInt(30)));
        bool Debug = EldelinCommandLine.Get("inetdiscoverydebug") != null;

        internal ServiceInternetDiscoveryQuery(ServiceInternetDiscoveryClient client, IList<string> service_ids, IList<string> domains)
        {
            _client = client;
            _service_ids = service_ids;
            _domains = domains;

            // When the service manager is disabled, the query is still returned and registered by
            // the client. No request is ever sent, and Query() does nothing either.
            if (!ServiceManager.IsEnabled) {
                return;
            }

            // On a fresh throttle the first call runs at once. The request therefore starts before
            // the constructor returns, while the client still holds its own lock.
            _throttle.Do(delegate {
                lock (_lock) {
                    LOCKED_Query();
                }
            });
        }

        internal void Query()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            lock (_lock) {
                _throttle.Do(delegate {
                    lock(_lock) {
                        LOCKED_Query();
                    }
                });
            }
        }

        /// <summary>
        /// This is async void, so the caller's lock covers only the part before the await. The
        /// continuation can run later on another thread, so it takes _lock again and checks
        /// disposal before it touches the cache or fires events.
        /// </summary>
        async void LOCKED_Query()
        {
            var qr = await _client._proxy.Query(new QueryRequest { serviceIds = _service_ids, domains = _domains });
            var service_ids_str = string.Join("|", _service_ids);
            var domains_str = string.Join("|", _domains);

            lock (_lock) {
                if (_isdisposed) {
                    return;
                }

                // A successful response overwrites the cached one. On failure, the last stored
                // response for the same ids and domains is replayed; if none can be read, no event
                // fires.
                if (qr.IsSuccess) {
                    CacheResult(qr.Value);
                    FinishQuery(qr.Value);
                } else {
                    Log.WriteWarning($"[servicemanager] failed to query for services '{service_ids_str}' in domains '{domains_str}': {qr}");
                    if (TryLoadCacheResult(out var qr2)) {
                        Log.WriteTrace($"[servicemanager] using cache for services '{service_ids_str}' in domains '{domains_str}'");
                        FinishQuery(qr2);
                    }
                }
            }
        }

        void FinishQuery(QueryResponse qr)
        {
            var devices = qr.devices;

            CacheResult(qr);

            if (Debug) {
                var service_ids_str = string.Join("|", _service_ids);
                var domains_str = string.Join("|", _domains);
                Log.WriteTrace($"[servicemanager] querying for services '{service_ids_str}' in domains '{domains_str}' => {devices.Count} devices");
            }

            foreach (var device_ in devices)
            {
                var device = new ServiceInternetDiscoveryDevice(device_);

                if (Debug) {
                    Log.WriteTrace($"[servicemanager]     got device {device}");
                    foreach (var service in device.Services) {
                        Log.WriteTrace($"[servicemanager]                with service: {service}");
                    }
                }

                // This fires once per device in the response, including devices reported by
                // earlier runs. Nothing here removes duplicates.
                DeviceFoundEvent.Invoke(x => x(this, device));
            }
        }

        string CacheId
        {
            get {
                // Both lists are sorted so that the key ignores their order. For example, ids
                // ["b","a"] with domains ["x"] hash the string "a,b|x", the same as ids ["a","b"].
                return Utils.StringSHA1(string.Join(",", _service_ids.OrderBy(x => x)) + "|" + string.Join(",", _domains.OrderBy(x => x)));
            }
        }

        void CacheResult(QueryResponse qr)
        {
            // There is one registry entry per id and domain combination, shared by every query
            // with the same lists.
            var r = new EldelinRegistry("Core", "inetqr_" + CacheId);
            r.String = qr.ToJson().ToOneLine();
        }

        bool TryLoadCacheResult(out QueryResponse qr)
        {
            try {
                var r = new EldelinRegistry("Core", "inetqr_" + CacheId);
                if(r.Exists)
                {
                    qr = QueryResponse.FromJson(JSON.JsonDecode(r.String)); 
                    return true;
                }
            } catch {}

            qr = null;
            return false;
        }

        readonly object _lock = new object();

        /// <summary>
        /// This event fires when a new device is found in Internet
        /// Discovery that matches the specified service ids and domains.  It may
        /// fire one or more times in the background typically within 30
        /// seconds of the query's initial creation.
        /// </summary>
        public event Action<ServiceInternetDiscoveryQuery, ServiceInternetDiscoveryDevice> DeviceFound
        {
            add { DeviceFoundEvent.Add(value); }
            remove { DeviceFoundEvent.Remove(value); }
        }

        /// <summary>
        /// Dispose this object.  It will no longer fire events.
        /// </summary>
        public void Dispose()
        {
            lock(_lock) {
                if (_isdisposed) {
                    return;
                }

                // The flag is set under the query lock, but RemoveQuery runs after that lock is
                // released. The client's Query holds the client lock while this constructor takes
                // the query lock, so taking them in the reverse order here could deadlock.
                _isdisposed = true;
            }

            _client.RemoveQuery(this);
        }

        CallingThreadEvent<Action<ServiceInternetDiscoveryQuery, ServiceInternetDiscoveryDevice>> DeviceFoundEvent;
    }

    /// <summary>
    /// This class is a DTO that represents a device that is currently
    /// registered with Internet Discovery.
    /// </summary>
    public class ServiceInternetDiscoveryDevice
    {
        Device _device;
        IList<ServiceInternetDiscoveryService> _services = new List<ServiceInternetDiscoveryService>();

        internal ServiceInternetDiscoveryDevice(Device device)
        {
            _device = device;
            // Services are wrapped once, here; every other property reads straight through to the
            // underlying Device.
            _services = device.services.Select(x => new ServiceInternetDiscoveryService(x)).ToList();
        }

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        public string DeviceId {
            get {
                return _device.deviceId;
            }
        }

        /// <summary>
        /// Gets the expiration time of this device's registration with
        /// Internet Discovery.
        /// </summary>
        public DateTime Expiration {
            get {
                return _device.expiration;
            }
        }

        /// <summary>
        /// Gets the device's set of domains.
        /// </summary>
        public IList<string> Domains {
            get {
                return _device.domains;
            }
        }

        /// <summary>
        /// Gets the device's set of <see cref="JDictionary"/>.
        /// </summary>
        public JDictionary Properties {
            get {
                return _device.properties;
            }
        }

        /// <summary>
        /// Gets the device's set of services.
        /// </summary>
        public IList<ServiceInternetDiscoveryService> Services {
            get {
                return _services;
            }
        }

        /// <summary>
        /// Displays this object in a diagnostic string.
        /// </summary>
        public override string ToString()
        {
            var domains_str = string.Join("|", Domains);

            return $"deviceid={DeviceId} expiration={Expiration} domains={domains_str} props={Properties.ToOneLine()}";
        }
    }

    /// <summary>
    /// This class is a DTO that represents a service that is currently
    /// registered with Internet Discovery.
    /// </summary>
    public class ServiceInternetDiscoveryService
    {
        Service _service;

        internal ServiceInternetDiscoveryService(Service service)
        {
            _service = service;
        }

        /// <summary>
        /// Gets the service identifier.
        /// </summary>
        public string ServiceId {
            get {
                return _service.serviceId;
            }
        }

        /// <summary>
        /// Gets the local endpoints.  These should be queried first.
        /// </summary>
        public IList<string> LocalEndpoints {
            get {
                return _service.localEndpoints;
            }
        }

        /// <summary>
        /// Gets the public endpoints.  These should be queried only
        /// if none of the local endpoints are reachable.
        /// </summary>
        public IList<string> PublicEndpoints {
            get {
                return _service.publicEndpoints;
            }
        }

        /// <summary>
        /// Gets the service's set of <see cref="JDictionary"/>.
        /// </summary>
        public JDictionary Properties {
            get {
                return _service.properties;
            }
        }

        /// <summary>
        /// Displays this object in a diagnostic string.
        /// </summary>
        public override string ToString()
        {
            var localeps_str = string.Join("|", LocalEndpoints);
            var publiceps_str = string.Join("|", PublicEndpoints);

            return $"serviceid={ServiceId} localeps={localeps_str} publiceps={publiceps_str} props={Properties.ToOneLine()}";
        }
    }

    /// <summary>
    /// This is the main object that querying services should interact with.
    /// </summary>
    public class ServiceInternetDiscoveryClient
    {
        internal readonly Proxy _proxy = new Proxy();
        readonly List<ServiceInternetDiscoveryQuery> _queries = new List<ServiceInternetDiscoveryQuery>();
        readonly object _lock = new object();

        /// <summary>
        /// Create a new query.
        /// </summary>
        /// <param name="serviceids">The list of service identifiers that
        /// should be searched for.</param>
        /// <param name="domains">The list of domains.</param>
        /// <returns>A query object that may be used to get new events when
        /// devices are found or to dispose the object.</returns>
        public ServiceInternetDiscoveryQuery Query(IList<string> serviceids, IList<string> domains)
        {
            lock (_lock) {
                var ret = new ServiceInternetDiscoveryQuery(this, serviceids, domains);
                _queries.Add(ret);
                return ret;
            }
        }

        internal void RemoveQuery(ServiceInternetDiscoveryQuery query)
        {
            lock (_lock) {
                _queries.Remove(query);
            }
        }

        /// <summary>
        /// Force a refresh of all queries made by this object to Internet
        /// Discovery.  This method returns immediately, but the queries
        /// will happen in the background.
        /// </summary>
        public void Refresh()
        {
            List<ServiceInternetDiscoveryQuery> queries;

            lock(_lock) {
                // The list is copied under the lock and each query is called outside it, so
                // queries may be created or disposed meanwhile. A query disposed after the copy
                // can still send a request, but its result is discarded.
                queries = _queries.ToList();
            }

            foreach (var query in queries) {
                query.Query();
            }
        }
    }
}
