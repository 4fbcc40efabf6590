/*
 * Describes the devices and services known to the discovery service and turns them to and from the
 * JDictionary and JList form that the proxy sends and receives. Proxy.Query builds its JSON body
 * from a QueryRequest and posts it through the base proxy's PostJSON. A successful answer is
 * parsed by QueryResponse.FromJson, which hands each device to Device.FromJson, and that hands
 * each service to Service.FromJson. Register goes the other way, through Device.ToJson and
 * Service.ToJson. When reading, a missing or wrongly typed list or dictionary becomes an empty
 * one, so the parsed objects never hold null collections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Base;

namespace Zalsabex.ServiceProxies.DiscoveryService
{
    public class Service
    {
        public string serviceId;
        public IList<string> localEndpoints = new List<string>();
        public IList<string> publicEndpoints = new List<string>();
        public JDictionary properties = new JDictionary();

        /// <summary>
        /// The endpoint lists are wrapped in new JList objects, and properties is added as it is.
        /// </summary>
        public JDictionary ToJson() => new JDictionary
        {
            { "serviceId", serviceId },
            { "localEndpoints", new JList(localEndpoints) },
            { "publicEndpoints", new JList(publicEndpoints) },
            { "properties", properties },
        };

        /// <summary>
        /// The cast to JDictionary throws InvalidCastException when o is not a dictionary. Endpoint
        /// lists go through Strings, and properties that are absent or not a JDictionary become a
        /// new empty dictionary.
        /// </summary>
        public static Service FromJson(object o)
        {
            var j = (JDictionary)o;
            return new Service
            {
                serviceId = j.GetString("serviceId"),
                localEndpoints = Strings(j, "localEndpoints"),
                publicEndpoints = Strings(j, "publicEndpoints"),
                properties = j.TryGetValue("properties", out var p) && p is JDictionary pd ? pd : new JDictionary(),
            };
        }

        /// <summary>
        /// Also used by Device for its domains. Each element is cast to string, so a list holding a
        /// non-string throws InvalidCastException once ToList runs.
        /// </summary>
        internal static List<string> Strings(JDictionary j, string key) =>
            j.TryGetValue(key, out var v) && v is JList l ? l.Cast<string>().ToList() : new List<string>();
    }

    public class Device
    {
        public string deviceId;
        public IList<string> domains = new List<string>();
        public JDictionary properties = new JDictionary();
        public IList<Service> services = new List<Service>();
        /// <summary>
        /// Written in UTC with the round-trip "o" format, so 12:00 UTC becomes
        /// "…T12:00:00.0000000Z". It is read back as UTC, and a missing value gives
        /// default(DateTime).
        /// </summary>
        public DateTime expiration;

        /// <summary>
        /// ToUniversalTime treats a value of Unspecified kind as local time before converting it.
        /// </summary>
        public JDictionary ToJson() => new JDictionary
        {
            { "deviceId", deviceId },
            { "domains", new JList(domains) },
            { "properties", properties },
            { "services", new JList(services.Select(x => (object)x.ToJson())) },
            { "expiration", expiration.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture) },
        };

        /// <summary>
        /// Parses the structure written by ToJson. Services go one by one through Service.FromJson,
        /// and the expiration string is parsed with AssumeUniversal and AdjustToUniversal, so a
        /// string with no offset counts as UTC.
        /// </summary>
        public static Device FromJson(object o)
        {
            var j = (JDictionary)o;
            return new Device
            {
                deviceId = j.GetString("deviceId"),
                domains = Service.Strings(j, "domains"),
                properties = j.TryGetValue("properties", out var p) && p is JDictionary pd ? pd : new JDictionary(),
                services = j.TryGetValue("services", out var s) && s is JList sl ? sl.Select(Service.FromJson).ToList() : new List<Service>(),
                expiration = j.GetOptString("expiration") is string e ? DateTime.Parse(e, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) : default,
            };
        }
    }

    public class QueryRequest
    {
        /// <summary>
        /// Both lists are put into the query body as they are.
        /// </summary>
        public IList<string> serviceIds;
        public IList<string> domains;
    }

    public class QueryResponse
    {
        public IList<Device> devices = new List<Device>();

        public JDictionary ToJson() => new JDictionary { { "devices", new JList(devices.Select(x => (object)x.ToJson())) } };

        /// <summary>
        /// A devices value that is not a JList gives an empty device list.
        /// </summary>
        public static QueryResponse FromJson(object o) =>
            new QueryResponse { devices = ((JDictionary)o)["devices"] is JList l ? l.Select(Device.FromJson).ToList() : new List<Device>() };
    }

    public class RegisterRequest
    {
        public IList<Device> devices;
    }

    public class UnregisterRequest
    {
        public IList<string> deviceIds;
    }

    /// <summary>The internet discovery service: devices register their services, and others query for them.</summary>
    public class Proxy : BaseProxy
    {
        public Proxy()
            : base("https://discovery.vendor.example/", 1, "discovery", null, null, null)
        {
        }

        public async Task<Result<QueryResponse>> Query(QueryRequest req)
        {
            // On success the answer's Value is parsed as a QueryResponse; otherwise the failed
            // result r is wrapped in a Result<QueryResponse>.
            var r = await PostJSON("query", new JDictionary { { "serviceIds", new JList(req.serviceIds) }, { "domains", new JList(req.domains) } });
            return r.IsSuccess ? QueryResponse.FromJson(r.Value) : new Result<QueryResponse>(r);
        }

        /// <summary>
        /// Each device is sent through Device.ToJson, so its services and expiration go along with
        /// it.
        /// </summary>
        public async Task<Result> Register(RegisterRequest req) =>
            await PostJSON("register", new JDictionary { { "devices", new JList(req.devices.Select(x => (object)x.ToJson())) } });

        public async Task<Result> Unregister(UnregisterRequest req) =>
            await PostJSON("unregister", new JDictionary { { "deviceIds", new JList(req.deviceIds) } });
    }
}
