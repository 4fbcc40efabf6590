/*
 * Resolves a hostname to one IP address by racing the operating system resolver against public DNS
 * servers. It adds per-hostname deduplication, an in-memory cache and a persisted last-known-good
 * map on top. Query joins or starts one shared QueryCached task per hostname and gives each caller
 * its own cancellable task. QueryCached serves unexpired cache entries; otherwise it calls
 * QueryUncached and falls back to the last known good address when resolution fails. QueryUncached
 * starts the system lookup at once and lets public DNS follow after a short head start, which is
 * dropped once the system resolver has lost often enough recently. The shared dictionaries and the
 * failure queue are all guarded by one lock.
 */
using System.Net;

namespace Zalsabex;


public class ZalsabexDnsProvider : Base.EasyHttp.IDnsProvider
{
    private static readonly Eldelin.Logger Log = new ("roondns", "roondnsdebug", "zalsabex.debug.roondns");

    // -------------------- framework dns ---------------------

    // we think system dns's in linux do not cache because searching for "Cache=" in systemd-resolved.c
    // at version 255 gives zero results.

    private async Task<Base.EasyHttp.DnsResult> QueryDotNet(string hostname)
    {
        // The system call takes no timeout, so a 5-second delay is raced against it; on timeout
        // the lookup keeps running but its result is ignored and Failure is returned.
        Task delay = Task.Delay(DnsQueryTimeout);

        Task<IPHostEntry> task = Dns.GetHostEntryAsync(hostname);

        await Task.WhenAny(delay, task);

        if (task.IsCompleted)
        {
            var result = task.Result;
            if (result.AddressList.Length > 0)
            {
                // With the preference on, the first IPv4 address is taken, falling back to the
                // first address of any family when only IPv6 addresses are listed.
                if (_bit_dns_enable_ipv4_preference_dotnet.GetBool(true))
                {
                    var preferred =
                        result.AddressList.FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ??
                        result.AddressList.FirstOrDefault();

                    // IPHostEntry carries no TTL, so results from this path expire after the fixed
                    // MinTTL of five minutes.
                    return new Base.EasyHttp.DnsResult
                    {
                        IsSuccess = true,
                        Address = preferred,
                        Info = "dotnet",
                        Expiration = DateTime.UtcNow + MinTTL,
                    };
                }

                return new Base.EasyHttp.DnsResult
                {
                    IsSuccess = true,
                    Address = result.AddressList[0],
                    Info = "dotnet",
                    Expiration = DateTime.UtcNow + MinTTL,
                };
            }
        }

        return Base.EasyHttp.DnsResult.Failure;
    }

    // --------------- public dns (DnsClient.NET) ---------------

    private static DnsClient.NameServer[] PublicNameServers()
    {
        // Two Google Public DNS and two Cloudflare resolvers; the one that answered is reported in
        // the result's Info through res.NameServer.
        return new List<DnsClient.NameServer>
        {
            DnsClient.NameServer.GooglePublicDns,
            DnsClient.NameServer.GooglePublicDns2,
            DnsClient.NameServer.Cloudflare,
            DnsClient.NameServer.Cloudflare2
        }.ToArray();
    }

    private readonly DnsClient.LookupClient _publicLookup;

    private async Task<Base.EasyHttp.DnsResult> QueryPublic(string hostname)
    {
        // Only A records are requested; an exception here surfaces as a faulted task that
        // QueryUncached handles.
        var res = await _publicLookup.QueryAsync(hostname, DnsClient.QueryType.A);
        var record1 = _bit_dns_enable_ipv4_preference.GetBool(true) ?
            res.Answers.ARecords().FirstOrDefault(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ??
            res.Answers.ARecords().FirstOrDefault():
            res.Answers.ARecords().FirstOrDefault();

        var addr = record1?.Address;
        if (addr != null)
        {
            // Expiration follows the record's TTL, e.g. a TTL of 300 gives five minutes from now,
            // while a TTL of 0 makes the cache entry stale at once.
            return new Base.EasyHttp.DnsResult
            {
                IsSuccess = true,
                Address = addr,
                Info = $"dnsclient::{res.NameServer}",
                Expiration = DateTime.UtcNow + TimeSpan.FromSeconds(record1.TimeToLive),
            };
        }
        else
        {
            return Base.EasyHttp.DnsResult.Failure;
        }
    }

    // ---------- last known good ip caching layer ---------

    private readonly object _lock;

    /// <summary>
    /// Controls whether repeated system resolver losses remove the 500 ms head start it gets before
    /// public DNS is queried.
    /// </summary>
    private readonly Eldelin.Bit _bit_skip_public_dns_delay_if_local_is_bad;

    /// <summary>
    /// Registry value holding the last-known-good map as JSON, mapping hostname to address string.
    /// </summary>
    private readonly Eldelin.EldelinRegistry _reg_last_known_good;

    /// <summary>
    /// One shared task per hostname while a lookup is running, so concurrent callers for the same
    /// name trigger a single resolution.
    /// </summary>
    private readonly Dictionary<string, Task<Base.EasyHttp.DnsResult>> _in_progress_queries;

    /// <summary>
    /// Last successful address per hostname, loaded at construction and rewritten to the registry
    /// whenever an entry is added or changes; it is used only when a fresh lookup fails.
    /// </summary>
    private readonly Dictionary<string, IPAddress> _last_known_good;

    /// <summary>
    /// Successful results keyed by hostname, each with the expiration set by whichever resolver
    /// answered.
    /// </summary>
    private readonly Dictionary<string, CacheEntry> _cache;

    /// <summary>
    /// Times at which public DNS succeeded while the system resolver did not; kept to at most 20
    /// entries.
    /// </summary>
    private readonly Queue<DateTime> _localfailures;

    public ZalsabexDnsProvider()
    {
        _lock = new object();
        _bit_skip_public_dns_delay_if_local_is_bad = Eldelin.Bits.Get("zalsabex.base.dns_skip_public_delay_if_local_is_bad");

        _in_progress_queries = new();

        _last_known_good = new();
        _cache = new();
        _localfailures = new();
        _reg_last_known_good = new("Core", "dns_last_known_good_v1");
        // DnsClient gets the same 5-second timeout and also caches answers for at least five
        // minutes, separately from _cache.
        var lookupClientOptions = new DnsClient.LookupClientOptions(PublicNameServers())
        {
            Timeout = DnsQueryTimeout,
            MinimumCacheTimeout = TimeSpan.FromMinutes(5),
        };
        _publicLookup = new DnsClient.LookupClient(lookupClientOptions);
        _bit_dns_enable_ipv4_preference = Eldelin.Bits.Get("zalsabex.base.dns_enable_ipv4_preference");
        _bit_dns_enable_ipv4_preference_dotnet = Eldelin.Bits.Get("zalsabex.base.dns_enable_ipv4_preference_dotnet");
        
        // Malformed stored JSON, such as a non-dictionary root or a non-string value, lands in the
        // catch, which deletes the registry value; address strings that fail to parse are simply
        // skipped.
        try
        {
            if (_reg_last_known_good.Exists)
            {
                foreach (var l in (Base.JSON.JsonDecode(_reg_last_known_good.String) as Base.JDictionary)!)
                {
                    if (IPAddress.TryParse((string)l.Value!, out IPAddress? ipaddr))
                    {
                        _last_known_good[(string)l.Key] = ipaddr;
                    }
                }
                Log.WriteTrace($"loaded {_last_known_good.Count} last-known-good entries");
            }
        }
        catch (Exception ex)
        {
            Log.WriteWarning($"failed to load last-known-good cache: {ex.Message}");
            _reg_last_known_good.Delete();
        }
    }

    /// <summary>
    /// Copies the map under _lock, then encodes and writes it. Monitor locks are re-entrant, so
    /// QueryCached can call this while it already holds _lock, and in that case the write also
    /// happens inside that lock.
    /// </summary>
    private void FlushLastKnownGood()
    {
        Base.JDictionary d = [];
        lock (_lock)
        {
            foreach (var l in _last_known_good)
            {
                d[l.Key] = l.Value.ToString();
            }
            Log.WriteTrace($"flushed {d.Count} last-known-good entries");
        }
        _reg_last_known_good.String = Base.JSON.JsonEncode(d);
    }
    
    private class CacheEntry
    {
        public IPAddress Address { get; set;}

        public DateTime Expiration {get;set;}
    }

    public Task<Base.EasyHttp.DnsResult> Query(string hostname, CancellationToken canceltoken = default)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();

        Task<Base.EasyHttp.DnsResult>? task;

        // make sure the query get's cancelled if token is cancelled.
        // preferable whilst keeping responsibility to clean up the query with the lib that started it
        // auto-cancel on cancellation presumably doesn't do that.

        TaskCompletionSource<Base.EasyHttp.DnsResult> tcs = new();
        // Each caller gets its own TaskCompletionSource, so cancelling one token ends only that
        // caller's wait while the shared lookup keeps running for the others.
        canceltoken.Register(() => tcs.TrySetCanceled());
        lock (_lock)
        {
            if (!_in_progress_queries.TryGetValue(hostname, out task))
            {
                // The first caller for a hostname starts QueryCached; later callers reuse the same
                // task until its continuation removes it.
                task = _in_progress_queries[hostname] = QueryCached(hostname);
                task.ContinueWith(_ =>
                {
                    lock (_lock)
                    {
                        // if in the meantime, someone started another query for this same hostname, 
                        // then this query is no longer in progress, and its okay to remove it,
                        // not the entry for this hostname though.

                        if (_in_progress_queries.TryGetValue(hostname, out Task<Base.EasyHttp.DnsResult>? current))
                        {
                            if (ReferenceEquals(current, task))
                            {
                                _in_progress_queries.Remove(hostname);
                            }
                        }
                    }
                });
            }
        }
        // Runs for every caller, including those that joined an existing task, and forwards the
        // outcome; the stopwatch therefore measures each caller's own wait.
        task.ContinueWith(_ =>
        {
            if (task.Status == TaskStatus.RanToCompletion)
            {
                // this rans on terminal state, so we expect these to be valid.
                // .Result in case of faulted or canceled is going to throw exceptions again, so we normalize to a dnsresult
                var result = task.Result;
                if (result.IsSuccess)
                {
                    Log.WriteDebug($"{hostname} => {result.Address} using {result.Info} in {sw.ElapsedMilliseconds}ms");
                }
                else
                {
                    Log.WriteDebug($"{hostname} => failure in {sw.ElapsedMilliseconds}ms");
                }
                tcs.TrySetResult(result);
            }
            else if (task.IsCanceled)
            {
                tcs.TrySetCanceled();
            }
            else if (task.IsFaulted)
            {
                tcs.TrySetException(task.Exception);
            }
        });
        return tcs.Task;
    }

    public async Task<Base.EasyHttp.DnsResult> QueryCached(string hostname)
    {
        lock (_lock)
        {
            // A hit requires the expiry to lie in the future; expired entries stay in place until
            // the next success overwrites them.
            if (_cache.TryGetValue(hostname, out var entry) && DateTime.UtcNow < entry.Expiration)
            {
                return new Base.EasyHttp.DnsResult()
                {
                    IsSuccess = true,
                    Address = entry.Address,
                    Info = "memcache",
                    Expiration = DateTime.UtcNow, // now, so it's not worthwile for caller to cache again
                };
            }
        }

        // not in app-cache:
        // unsure if we should lock over entire section here, or allow concurrent calls.
        // allowing concurrent calls of same query might lead to more network traffik at times when
        // it should be much needed (e.g; system startup)
        var results = await QueryUncached(hostname);

        lock (_lock)
        {
            if (results.IsSuccess)
            {
                _cache[hostname] = new CacheEntry()
                {
                    Address = results.Address,
                    Expiration = results.Expiration,
                };

                // The registry is written only when the address is new or different, so repeated
                // identical answers cause no writes.
                if(_last_known_good.TryGetValue(hostname, out var ipaddr))
                {
                    if (!ipaddr.Equals(results.Address))
                    {
                        _last_known_good[hostname] = results.Address;
                        FlushLastKnownGood();
                    }
                }
                else
                {
                    _last_known_good[hostname] = results.Address;
                    FlushLastKnownGood();
                }
                return results;
            }
            else if (_last_known_good.TryGetValue(hostname, out var ipaddr))
            {
                // A failed lookup with a known previous address still reports success, so callers
                // keep using the old address while resolution is down.
                return new Base.EasyHttp.DnsResult()
                {
                    IsSuccess = true,
                    Address = ipaddr,
                    Info = "last_known_good",
                    Expiration = DateTime.UtcNow, // now, so it's not worthwhile for caller to cache again
                };
            }
            return results;
        }
    }

    private async Task<Base.EasyHttp.DnsResult> QueryUncached(string hostname)
    {
        // The system lookup starts immediately; the public lookup below starts right after it and
        // decides for itself whether to wait.
        var dotnettask = QueryDotNet(hostname);

        async Task<Base.EasyHttp.DnsResult> querypublicgated()
        {
            bool use_public_delay = true;
            if (_bit_skip_public_dns_delay_if_local_is_bad.GetBool(true))
            {
                lock (_lock)
                {
                    var thresh = DateTime.UtcNow - TimeSpan.FromMinutes(10);
                    // Local DNS counts as bad once 10 or more recorded failures are newer than 10
                    // minutes; e.g. 12 entries with 9 in the window keep the delay, while 10 in
                    // the window drop it.
                    use_public_delay = _localfailures.Count(x => x > thresh) < 10;
                    if (!use_public_delay)
                    {
                        Log.WriteDebug($"skipping public dns delay for {hostname} because local is bad");
                    }
                }
            }

            if (use_public_delay)
            {
                // wait for local to return, but at most 500ms, before querying public. 
                await Task.WhenAny(Task.Delay(500), dotnettask);
            }
            // If the system resolver already succeeded during the head start, public DNS is never
            // queried. This branch then yields Failure, which the final selection ignores and
            // which is not counted as a local failure.
            if (dotnettask.Status == TaskStatus.RanToCompletion && dotnettask.Result.IsSuccess)
            {
                // no need to query public dns, since other query already won.
                return Base.EasyHttp.DnsResult.Failure;
            }
            return await QueryPublic(hostname);
        }

        var publictask = querypublicgated();

        // Proceeds as soon as either lookup finishes, whatever its result.
        await Task.WhenAny(dotnettask, publictask);

        // This bookkeeping runs in the background after both lookups finish, so it never delays
        // the answer; a local failure is recorded only when public DNS succeeded and the system
        // resolver did not.
        Task.WhenAll(dotnettask, publictask).ContinueWith(task =>
            {
                // record faults from localdns. if local-dns fails, don't bother with a delay for the public dns fallback.
                bool localwon = dotnettask.Status == TaskStatus.RanToCompletion && dotnettask.Result.IsSuccess;
                if (publictask.Status == TaskStatus.RanToCompletion && publictask.Result.IsSuccess && !localwon)
                {
                    lock (_lock)
                    {
                        Log.WriteDebug($"local dns failure for {hostname}");
                        _localfailures.Enqueue(DateTime.UtcNow);
                        if (_localfailures.Count > 20)
                        {
                            _localfailures.Dequeue(); // circular buffer
                        }
                    }
                }
            }).Forget();

        try
        {
            // The system result wins when both lookups are already done and successful.
            if (dotnettask.Status == TaskStatus.RanToCompletion && dotnettask.Result.IsSuccess)
            {
                return await dotnettask;
            }
            else if (publictask.Status == TaskStatus.RanToCompletion && publictask.Result.IsSuccess)
            {
                return await publictask;
            }
            else
            {
                // the first lookup to finish did not succeed; wait for the other one.
                var other = dotnettask.IsCompleted ? publictask : dotnettask;
                // Awaiting the remaining task can throw if it faulted, e.g. from a DnsClient
                // error; the catch turns that into Failure.
                return await other;
            }
        }
        catch (Exception ex)
        {
            Log.WriteWarning($"error: {ex}");
            return Base.EasyHttp.DnsResult.Failure;
        }
    }


    /// <summary>
    /// Both bits are read on every query, so a change affects the next lookup; the _dotnet one
    /// applies to the system resolver and the other to the public path.
    /// </summary>
    private Eldelin.Bit _bit_dns_enable_ipv4_preference;
    private Eldelin.Bit _bit_dns_enable_ipv4_preference_dotnet;

    /// <summary>
    /// Lifetime given to system-resolver results, which carry no TTL of their own.
    /// </summary>
    private static readonly TimeSpan MinTTL = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Shared timeout for the system lookup race and for each DnsClient query.
    /// </summary>
    private static readonly TimeSpan DnsQueryTimeout = TimeSpan.FromSeconds(5);
}
