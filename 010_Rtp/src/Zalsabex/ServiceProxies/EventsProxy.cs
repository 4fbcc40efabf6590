/*
 * Sends batches of JSON events to the events service through BaseProxy, which gets the default
 * address, a service name, and the static override URL and environment as lambdas that read the
 * current field values whenever they are invoked. Push posts the events together with a branch
 * name and returns the result whether or not it succeeded, only logging a warning on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Base;

namespace Zalsabex.ServiceProxies
{
    public class EventsProxy : BaseProxy
    {
        public static string OverrideBaseUrl;
        public static string Environment;

        public EventsProxy(string baseurl = null)
            : base
            (
                "https://events.eventservice.example/",
                1,
                "eventservice",
                () => OverrideBaseUrl, 
                () => Environment,
                baseurl
            )
        {
        }

        protected override EasyHttp.Params DefaultParams()
        {
            var pp = base.DefaultParams();
            // Tracing is switched off for every request this proxy sends.
            pp.Trace = false;
            return pp;
        }

        public async Task<Result<JDictionary>> Push(IEnumerable<JDictionary> events, string branch = "stable", CancellationToken ctok = default)
        {
            var r = await PostJSON("events/push", new()
            {
                {"events", new JList(events.Select(x => (object)x)) },
                {"branch", branch },
            }, ctok);

            if (!r.IsSuccess)
               Log.WriteWarning($"[events] push to api.eventservice.example/events/push failed: status={r.Status}");
            return r;
        }
    }
}
