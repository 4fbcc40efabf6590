using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using Zalsabex;
using Zalsabex.ServiceProxies.DiscoveryService;
using Base;
using Eldelin;

namespace Zalsabex
{
    public static class ServiceManager
    {
        /// <summary>
        /// Signifies to this process that it should use the specified IP address when registering local endpoints.
        /// This is a convenience to avoid forcing every caller to track the set of interfaces and IP addresses.
        /// </summary>
        public const string LocalAddrPlaceholder = "__LOCALADDR__";

        /// <summary>
        /// Signifies to DiscoveryService that this process wants to register the publicly-visible address.
        /// This should only by used by Zalsabex servers as the proxy knows what the public address is, and the
        /// server obviously doesn't.
        /// </summary>
        public const string PublicAddrPlaceholder = "__ADDR__";

        /// <summary>
        /// Runs its body only once per process. The setting and the command-line flag are read only
        /// then, so later changes to either have no effect. Monitor locks are re-entrant, so
        /// callers that already hold __lock can call this.
        /// </summary>
        static void LOCKED_EnsureInit()
        {
            lock (__lock) {
                if (__didinit) {
                    return;
                }
                __didinit = true;

                // If this is set, use that. It will probably be set to false
                //  for any processes that ZALSABEX itself runs on this computer,
                //  since we run mDNS separately.
                __isenabled = Bits.Get("zalsabex.internet_discovery.enabled").GetBool(true);

                // The command-line flag overrides the setting and can only turn discovery off.
                if (EldelinCommandLine.Get("nointernetdiscovery") != null) {
                    __isenabled = false;
                }

                if (__isenabled) {
                    // The handler runs outside __lock. Through the Registration and Client getters
                    // it creates those objects if they do not exist yet.
                    NetworkReachability.Instance.ReachabilityChanged += (nr) => {
                        Registration.Refresh();
                        Client.Refresh();
                    };
                }
            }
        }

        /// <summary>
        /// Object representing the this process's registration state.
        /// </summary>
        public static ServiceRegistration Registration {
            get {
                lock(__lock) {
                    LOCKED_EnsureInit();
                    if (__registration == null) {
                        __registration = new ServiceRegistration();
                    }

                    return __registration;
                }
            }
        }

        /// <summary>
        /// Object representing a number of query objects against registrations
        /// in Internet Discovery.
        /// </summary>
        public static ServiceInternetDiscoveryClient Client {
            get {
                lock (__lock) {
                    LOCKED_EnsureInit();
                    if (__client == null) {
                        __client = new ServiceInternetDiscoveryClient();
                    }

                    return __client;
                }
            }
        }

        internal static bool IsEnabled {
            get {
                lock(__lock) {
                    LOCKED_EnsureInit();
                    return __isenabled;
                }
            }
        }

        static bool __didinit;
        static readonly object __lock = new object();
        static ServiceRegistration __registration;
        static ServiceInternetDiscoveryClient __client;
        static bool __isenabled;
    }

    /// <summary>
    /// This object represents this process's registration state.  Most calls
    /// that make modifications to the registration state (such as
    /// <see cref="AddOrUpdateDevice"/>) will eventually update the state
    /// in the background, even though they return immediately.  This means
    /// that registration state may not be reflected immediately.  If this
    /// is important, <see cref="ForceUpdate"/> may be used to force the
    /// registration state to immediately be updated.
    /// </summary>
    public class ServiceRegistration : IDisposable
    {
        /// <summary>
        /// Dispose the object.  This stops the periodic refresh.
        /// </summary>
        public void Dispose()
        {
            lock(_lock) {
                if (_isdisposed) {
                    return;
                }

                _isdisposed = true;
            }
        }

        TimeSpan RefreshInterval {
            get {
                return TimeSpan.FromMinutes( bit_internet_discovery_refresh_interval_minutes.GetInt(120) );
            }
        }

        /// <summary>
        /// Default 480 minutes. PeriodicRefresh marks the state dirty every two RefreshIntervals,
        /// 240 minutes by default, so each registration outlives one missed refresh.
        /// </summary>
        TimeSpan ExpirationTime {
            get {
                return TimeSpan.FromMinutes( bit_internet_discovery_expiration_time_minutes.GetInt(480) );
            }
        }

        static readonly TimeSpan DebounceInterval = TimeSpan.FromSeconds(5);

        readonly object _lock = new object();
        readonly Proxy _proxy = new Proxy();
        readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>();
        readonly HashSet<string> _lastdeviceids = new HashSet<string>();
        bool _isdisposed;
        int _debounce_seq;
        Bit bit_internet_discovery_refresh_interval_minutes = Bits.Get("zalsabex.internet_discovery.refresh_interval_minutes");
        Bit bit_internet_discovery_expiration_time_minutes = Bits.Get("zalsabex.internet_discovery.expiration_time_minutes");

        public ServiceRegistration()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            PeriodicRefresh();
        }

        /// <summary>
        /// This is automatically called in the case that the network state changes.
        /// </summary>
        public void Refresh()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            Dirty();
        }

        void PeriodicRefresh()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            if (_isdisposed) {
                return;
            }

            // Cycle: wait RefreshInterval, mark dirty, wait RefreshInterval, then restart, which
            // waits again. Both intervals are re-read from the settings each time they are
            // scheduled.
            CallingThread.Current.AddOneShotTimer(RefreshInterval, delegate {
                Dirty();

                CallingThread.Current.AddOneShotTimer(RefreshInterval, delegate {
                    PeriodicRefresh();
                });
            });
        }

        /// <summary>
        /// Debounce: each call bumps the sequence, and only the timer whose sequence still matches
        /// runs Update. A burst of calls within 5 seconds therefore produces a single Update 5
        /// seconds after the last call. Callers may already hold _lock.
        /// </summary>
        internal void Dirty()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            int debounce_seq;
            lock(_lock) {
                debounce_seq = ++_debounce_seq;
                CallingThread.Current.AddOneShotTimer(DebounceInterval, delegate {
                    if (debounce_seq != _debounce_seq) {
                        return;
                    }

                    Update().Forget();
                });
            }
        }

        async Task Update()
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            var devices = new List<Device>();

            var now_utc = DateTime.UtcNow;

            var ips = IPAddresses.GetAll().Where(x => !IPAddress.IsLoopback(x)).Select(x => x.ToString());

            lock (_lock) {
            foreach (var cached_device in _devices.Values) {
                // Round-tripping through JSON makes a separate copy. Placeholder expansion does
                // not touch the cached devices, and the network calls below run on the copy
                // outside the lock.
                var device = Device.FromJson(cached_device.ToJson());
                foreach (var service in device.services) {
                    var local_endpoints = new List<string>();
                    foreach (var e in service.localEndpoints) {
                        if (e.Contains(ServiceManager.LocalAddrPlaceholder)) {
                            foreach (var ip in ips) {
                                local_endpoints.Add(e.Replace(ServiceManager.LocalAddrPlaceholder, ip));
                            }
                        } else {
                            local_endpoints.Add(e);
                        }
                    }
                    service.localEndpoints = local_endpoints;
                }

                // Only register devices that have nonzero services
                if(device.services.Count > 0) {
                    device.expiration = now_utc + ExpirationTime;
                    devices.Add(device);
                }
            }
            }

            if (devices.Count > 0) {
                var res = await _proxy.Register(new RegisterRequest { devices = devices });
                if (!res.IsSuccess) {
                    Log.WriteWarning($"[servicemanager] failed to register: {res}");
                } else {
                    Log.WriteTrace($"[servicemanager] registered {devices.Count} devices, {devices.SelectMany(x => x.services).Count()} services");
                }
            }

            var deviceids = devices.Select(x => x.deviceId).ToSet();
            List<string> removed_deviceids;
            lock (_lock) {
                // Ids sent in the previous Update but not in this one.
                removed_deviceids = _lastdeviceids.Where(x => !deviceids.Contains(x)).ToList();
            }

            if (removed_deviceids.Count > 0) {
                var res = await _proxy.Unregister(new UnregisterRequest { deviceIds = removed_deviceids.ToList() });
                if(!res.IsSuccess) {
                    Log.WriteWarning($"[servicemanager] failed to unregister: {res}");
                } else {
                    Log.WriteTrace($"[servicemanager] unregistered {removed_deviceids.Count} devices");
                }
            }

            lock (_lock) {
                _lastdeviceids.Clear();
                _lastdeviceids.AddAll(deviceids);
            }
        }

        /// <summary>
        /// Given the registration object, return all the services.
        /// </summary>
        public IList<Service> CloneDeviceServices(string device_id)
        {
            var services = new List<Service>();

            lock (_lock) {
                var ips = IPAddresses.GetAll().Where(x => !IPAddress.IsLoopback(x)).Select(x => x.ToString());

                if (_devices.TryGetValue(device_id, out var device)) {
                    foreach (var service in device.services) {
                        var local_endpoints = new List<string>();
                        foreach (var e in service.localEndpoints) {
                            if (e.Contains(ServiceManager.LocalAddrPlaceholder)) {
                                foreach (var ip in ips) {
                                    local_endpoints.Add(e.Replace(ServiceManager.LocalAddrPlaceholder, ip));
                                }
                            } else {
                                local_endpoints.Add(e);
                            }
                        }
                        Log.WriteTrace($"[servicemanager] cloning service " + service.serviceId + " with localEndpoints=" + String.Join(",", local_endpoints));

                        var clone = new Service
                        {
                            serviceId = service.serviceId,
                            localEndpoints = local_endpoints,
                            publicEndpoints = service.publicEndpoints,
                            properties = service.properties
                        };

                        services.Add(clone);
                    }
                }
            }

            return services;
        }

        /// <summary>
        /// Add or update a device to the registration state.  If a device
        /// with the specified deviceId was previously registered, then
        /// the values from the method call are saved to the registration
        /// state.  Otherwise, a new device is registered.
        /// </summary>
        /// <param name="device_id">The identifier for this device.  This
        /// must be unique serverwide.  This may for instance be a UUID.</param>
        /// <param name="domains">The set of domains for this device.</param>
        /// <param name="properties">Arbitrary properties for this device.
        /// This may be used arbitrarily by the process.  For instance, it
        /// may be used to denote whether the device is part of a zone
        /// backup.
        /// </param>
        public void AddOrUpdateDevice(string device_id, IList<string> domains, JDictionary properties = null)
        {
            // Throws ArgumentNullException from string.Join if domains is null.
            var domain_str = string.Join("|", domains);
            Log.WriteTrace($"[servicemanager] added device {device_id} in {domain_str}");

            lock (_lock) {
                properties = properties ?? new JDictionary();

                if (_devices.TryGetValue(device_id, out var device)) {
                    // update
                    if((device.properties.ToOneLine() != properties.ToOneLine()) || !device.domains.ToSet().SetEquals(domains.ToSet())) {
                        device.properties = properties;
                        device.domains = domains;
                        Dirty();
                    }
                } else {
                    // insert new
                    _devices[device_id] = new Device
                    {
                        deviceId = device_id,
                        domains = domains,
                        properties = properties
                    };
                    Dirty();
                }
            }
        }

        /// <summary>
        /// Add or update a service to the registration state.  If a service
        /// with the specified serviceId was previously registered in the
        /// device, then the values from the method call are saved to the
        /// registration state.  Otherwise, a new service is registered.
        /// </summary>
        /// <param name="device_id">The parent device's identifier.</param>
        /// <param name="service_id">The service identifier.  This must be
        /// unique within the device (note the distinction between this and
        /// the device id).  This could be something like "common_services"
        /// or "roonpack_mime_guesser".</param>
        /// <param name="local_endpoints">A set of local endpoints.  This can
        /// include <see cref="ServiceManager.LocalAddrPlaceholder"/> to denote
        /// that the server should fill in details automatically.  These
        /// are HTTP endpoints.</param>
        /// <param name="public_endpoints">A set of public endpoints.  This can
        /// include <see cref="ServiceManager.PublicAddrPlaceholder"/> to denote
        /// that the ZALSABEX service gateway should fill in details automatically.
        /// These are HTTP endpoints.</param>
        /// <param name="properties">Arbitrary properties for this service.
        /// </param>
        public void AddOrUpdateService(string device_id, string service_id, IList<string> local_endpoints = null, IList<string> public_endpoints = null, JDictionary properties = null)
        {
            Log.WriteTrace($"[servicemanager] added service {service_id} for device {device_id}");
            lock(_lock) {
                // The device must be added with AddOrUpdateDevice first.
                if(!_devices.TryGetValue(device_id, out var device)) {
                    throw new KeyNotFoundException($"device_id={device_id} not found in devices list");
                }

                local_endpoints = local_endpoints ?? new List<string>();
                public_endpoints = public_endpoints ?? new List<string>();
                properties = properties ?? new JDictionary();

                var service = device.services.FirstOrDefault(x => x.serviceId == service_id);
                if(service != null) {
                    // update
                    if(service.properties.ToOneLine() != properties.ToOneLine() || !service.localEndpoints.ToSet().SetEquals(local_endpoints.ToSet()) || 
                            !service.publicEndpoints.ToSet().SetEquals(public_endpoints.ToSet())) {
                        service.properties = properties;
                        service.localEndpoints = local_endpoints;
                        service.publicEndpoints = public_endpoints;
                        Dirty();
                    }
                } else {
                    // insert new
                    device.services.Add(new Service
                    {
                        serviceId = service_id,
                        localEndpoints = local_endpoints,
                        publicEndpoints = public_endpoints,
                        properties = properties
                    });
                    Dirty();
                }
            }
        }

        /// <summary>
        /// Force an update to Internet Discovery.
        /// </summary>
        /// <param name="wait">If true, wait until the update is completed.
        /// </param>
        public void ForceUpdate(bool wait = true)
        {
            if(wait) {
                // Task.Run starts Update on the thread pool, so its awaits do not need the thread
                // that is blocked in Wait.
                Task.Run(() => Update()).Wait();
                return;
            }

            Update().Forget();
        }

        /// <summary>
        /// Synonymous method for removing a device.
        /// </summary>
        /// <param name="device_id">The parent device's identifier.</param>
        public void RemoveDevice(string device_id)
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            lock(_lock) {
                // Removing an unknown id is a no-op, but Dirty still runs. The next Update
                // unregisters the device if it had been registered.
                _devices.Remove(device_id);
                Dirty();
            }
        }

        /// <summary>
        /// Remove a service from the registration state.
        /// </summary>
        /// <param name="device_id">The parent device's identifier.</param>
        /// <param name="service_id">The parent service's identifier.</param>
        public void RemoveService(string device_id, string service_id)
        {
            if (!ServiceManager.IsEnabled) {
                return;
            }

            lock(_lock) {
                if(!_devices.TryGetValue(device_id, out var device)) {
                    throw new KeyNotFoundException($"device_id={device_id} not found in devices list");
                }

                var oldcount = device.services.Count;

                // Builds a new list and marks dirty only when something was actually removed.
                device.services = device.services.Where(x => x.serviceId != service_id).ToList();

                if(device.services.Count != oldcount) {
                    Dirty();
                }
            }
        }
    }
}
