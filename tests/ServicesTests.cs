/*
 * Runs the service clients against a loopback HttpListener whose URL is added to
 * EasyHttp.UrlRewriters, so requests aimed at the services' fixed https URLs arrive locally. Each
 * test builds a Listener and sets its Answer delegate. The listener thread records every request's
 * path, Authorization header and body in Requests, then replies with what Answer returns for that
 * path. Tests then assert on both the client results and the recorded requests. The class sits in
 * the "process state" collection because it changes static state such as the rewriter list,
 * EventsProxy.OverrideBaseUrl and EventManager.Instance.
 */
using System.Net;
using System.Text;
using Zalsabex;
using Zalsabex.ListenBrainz;

namespace Tests;

/// <summary>Sends the services' fixed https URLs to a loopback listener, as -cloudurl does.</summary>
[Collection("process state")]
public class ServicesTests
{
    /// <summary>
    /// Points the registry root at a new, uniquely named temp directory, so registry state written
    /// by these tests starts empty for each test run.
    /// </summary>
    static ServicesTests() => Eldelin.EldelinRegistry.DefaultRoot = Path.Combine(Path.GetTempPath(), "zallero-registry-" + Guid.NewGuid().ToString("N"));

    sealed class Listener : IDisposable
    {
        readonly HttpListener _l = new();
        readonly EasyHttp.IUrlRewriter _rewriter;
        /// <summary>
        /// The background thread appends entries under lock(Requests).
        /// </summary>
        public readonly List<(string path, string auth, string body)> Requests = new();
        /// <summary>
        /// Called on the listener thread once per request, with the request's absolute path. It
        /// must be set before the first request arrives. A null headers dictionary is allowed,
        /// because the loop substitutes an empty one.
        /// </summary>
        public Func<string, (int, string, Dictionary<string, string>)> Answer;

        public Listener()
        {
            var url = $"http://127.0.0.1:{ProgramRunner.FreePort()}/";
            _l.Prefixes.Add(url);
            _l.Start();
            // While this rewriter is in the shared list, every EasyHttp request in the process can
            // be redirected here; Dispose removes it again.
            _rewriter = new CloudUrlRewriter(url);
            EasyHttp.UrlRewriters.Add(_rewriter);
            new Thread(() =>
            {
                while (_l.IsListening)
                {
                    HttpListenerContext c;
                    // GetContext throws once Dispose stops the listener, which ends the thread.
                    try { c = _l.GetContext(); } catch { return; }
                    var body = new StreamReader(c.Request.InputStream).ReadToEnd();
                    // The recorded path keeps the original host as its first segment, for example
                    // "/api.listenbrainz.org/1/submit-listens".
                    lock (Requests) Requests.Add((c.Request.Url.AbsolutePath, c.Request.Headers["Authorization"], body));
                    var (status, text, headers) = Answer(c.Request.Url.AbsolutePath);
                    c.Response.StatusCode = status;
                    foreach (var h in headers ?? new()) c.Response.Headers[h.Key] = h.Value;
                    var b = Encoding.UTF8.GetBytes(text);
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The rewriter is removed before the listener stops, so later requests are not sent to a
        /// closed port.
        /// </summary>
        public void Dispose() { EasyHttp.UrlRewriters.Remove(_rewriter); _l.Stop(); }
    }

    [Fact]
    public void ListenBrainzValidatesTokensAndSubmitsListens()
    {
        using var l = new Listener();
        // Token validation returns a valid user named "ann". Every other path answers ok with
        // rate-limit headers, and the submit result reads 42 from the Remaining header.
        l.Answer = path => path.EndsWith("validate-token")
            ? (200, "{\"valid\":true,\"user_name\":\"ann\",\"code\":200}", null)
            : (200, "{\"status\":\"ok\"}", new() { { "X-RateLimit-Remaining", "42" }, { "X-RateLimit-Limit", "50" } });
        var ws = new WebServices();

        // ValidateToken reports through a callback; the TaskCompletionSource turns that callback
        // into a task the test can wait on for up to 10 s.
        var validated = new TaskCompletionSource<Result<Zalsabex.LastFm.UserInfo>>();
        ws.ValidateToken("tok", r => validated.TrySetResult(r));
        Assert.True(validated.Task.Wait(10000));
        Assert.True(validated.Task.Result.IsSuccess);
        Assert.Equal("ann", validated.Task.Result.Value.Username);

        ws.UserToken = "tok";
        var r = ws.SubmitSingle(1700000000, "Artist", "Track").Result;
        Assert.True(r.Success);
        Assert.Equal(42, r.RateLimit.Remaining);
        var submit = l.Requests.Single(x => x.path.EndsWith("submit-listens"));
        Assert.Equal("/api.listenbrainz.org/1/submit-listens", submit.path);
        Assert.Equal("Token tok", submit.auth);
        // The JSON decoder returns numbers as doubles, which is why the timestamp is compared with
        // 1700000000.0.
        var payload = (JDictionary)JSON.JsonDecode(submit.body);
        Assert.Equal("single", payload.GetString("listen_type"));
        var listen = (JDictionary)((JList)payload["payload"])[0];
        Assert.Equal(1700000000.0, listen["listened_at"]);
        Assert.Equal("Track", ((JDictionary)listen["track_metadata"]).GetString("track_name"));

        // With a 401 on every path, both a listen submission and a token validation must report
        // failure.
        l.Answer = _ => (401, "{\"code\":401,\"error\":\"Invalid token\"}", null);
        Assert.False(ws.SubmitSingle(1700000001, "Artist", "Track").Result.Success);
        var invalid = new TaskCompletionSource<Result<Zalsabex.LastFm.UserInfo>>();
        ws.ValidateToken("bad", x => invalid.TrySetResult(x));
        Assert.True(invalid.Task.Wait(10000));
        Assert.False(invalid.Task.Result.IsSuccess);

        // a validation that can't reach the service keeps the working token
        var unreachable = new CloudUrlRewriter("http://127.0.0.1:1/");
        // Inserted at index 0, ahead of the listener's rewriter, so validation requests go to port
        // 1 on loopback, where the request is expected to fail.
        EasyHttp.UrlRewriters.Insert(0, unreachable);
        var failed = new TaskCompletionSource<Result<Zalsabex.LastFm.UserInfo>>();
        ws.ValidateToken("new", x => failed.TrySetResult(x));
        Assert.True(failed.Task.Wait(10000));
        EasyHttp.UrlRewriters.Remove(unreachable);
        Assert.False(failed.Task.Result.IsSuccess);
        // The failed validation of "new" must leave UserToken at the previously working "tok".
        Assert.Equal("tok", ws.UserToken);
    }

    [Fact]
    public void BitsLeftOutAndFetchedAgainReachTheBitTheirCallerHolds()
    {
        using var l = new Listener();
        var answer = "{\"test.refetched\":1}";
        // The lambda captures the local variable answer, so each reassignment below changes what
        // the next Update fetches.
        l.Answer = _ => (200, answer, null);
        // The handle is taken before any update; each Update must refresh the value seen through
        // this same object. When the key disappears from the response, GetInt falls back to the
        // default 0.
        var bit = Eldelin.Bits.Get("test.refetched");
        Eldelin.Bits.Update().Wait();
        Assert.Equal(1, bit.GetInt(0));
        answer = "{}";
        Eldelin.Bits.Update().Wait();
        Assert.Equal(0, bit.GetInt(0));
        answer = "{\"test.refetched\":2}";
        Eldelin.Bits.Update().Wait();
        Assert.Equal(2, bit.GetInt(0));
    }

    [Fact]
    public void PushBacksOffWhileItsConnectorRefuses()
    {
        using var l = new Listener();
        // Config paths turn on the immediate-reconnect bit. Every other path hands out a connector
        // address on port 1 with a 1000 ms reconnect delay.
        l.Answer = path => (200, path.Contains("config.") ? "{\"zalsabex.broker.push.immediate_reconnect\":true}" : "{\"address\":\"ws://127.0.0.1:1/\",\"reconnectDelayMs\":1000}", null);
        Eldelin.Bits.Update().Wait();
        ZalsabexPush.InitInstanceInternal("test", "backoff", "{}");
        ZalsabexPush.Instance.Start();
        // In this 3 s window the expected request count is 5 to 10.
        Thread.Sleep(3000);
        ((ZalsabexPushVer2)ZalsabexPush.Instance).Stop();
        // five quick tries, then a second or more between them
        Assert.InRange(l.Requests.Count(x => x.path.StartsWith("/push-manager")), 5, 10);
    }

    [Fact]
    public void DnsProviderAnswersFromTheSystemResolverForLocalNames()
    {
        var dns = new ZalsabexDnsProvider();
        // "localhost" is expected to resolve to a loopback address through the system resolver.
        var r = dns.Query("localhost").Result;
        Assert.True(r.IsSuccess);
        Assert.True(IPAddress.IsLoopback(r.Address));
    }

    [Fact]
    public void AnalyticsEventsAreKeptAcrossARestartAndPushedToTheEventsService()
    {
        using var cloud = new Cloud();
        // Points the events proxy at the fake cloud; it is reset to null at the end of the test.
        Zalsabex.ServiceProxies.EventsProxy.OverrideBaseUrl = cloud.Url + "events.eventservice.example/";
        var dir = Path.Combine(Path.GetTempPath(), "zallero-events-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);

        var first = new Zalsabex.Analytics.EventManager(dir);
        Zalsabex.Analytics.EventManager.Instance = first;
        first.AddUserId("zalsabex:u1");
        first.SetSuperProperty("build", 7);
        first.Report(new Zalsabex.Analytics.Event { Type = "test.played", Properties = { { "track", "t1" } } });
        // A type without a dot, which the later assertion shows is never delivered.
        first.Report(new Zalsabex.Analytics.Event { Type = "nodot" });
        // The first manager is disposed without a Flush. The second manager, opened on the same
        // directory, must find the stored events and send them.
        first.Dispose();

        var second = new Zalsabex.Analytics.EventManager(dir);
        Zalsabex.Analytics.EventManager.Instance = second;
        second.Flush();
        JList events = null;
        Assert.True(ProgramRunner.Eventually(() => (events = (JList)cloud.State()["events"]).Count > 0, 10000));
        // Only "test.played" reaches the service. Property keys gain a type suffix
        // ("track:STRING", "build:INTEGER"), and the super property build 7 is attached to the
        // event.
        Assert.Equal(["test.played"], events.Cast<JDictionary>().Select(x => x.GetString("type")));
        Assert.Equal(["zalsabex:u1"], (JList)((JDictionary)events[0])["user_ids"]);
        Assert.Equal("t1", ((JDictionary)((JDictionary)events[0])["properties"]).GetString("track:STRING"));
        Assert.Equal(7.0, ((JDictionary)((JDictionary)events[0])["properties"])["build:INTEGER"]);
        Zalsabex.ServiceProxies.EventsProxy.OverrideBaseUrl = null;
    }

    [Fact]
    public void AnalyticsEventsAnsweredServiceUnavailableAreSentAgain()
    {
        using var l = new Listener();
        var status = 503;
        // Status is captured by the lambda, so the first push gets 503 and later pushes get 200
        // once it is changed.
        l.Answer = _ => (status, "{\"status\":\"Success\"}", null);
        var dir = Path.Combine(Path.GetTempPath(), "zallero-events-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        using var m = new Zalsabex.Analytics.EventManager(dir);
        Zalsabex.Analytics.EventManager.Instance = m;
        m.AddUserId("zalsabex:u1");
        m.Report(new Zalsabex.Analytics.Event { Type = "test.retried" });
        m.Flush();
        Assert.True(ProgramRunner.Eventually(() => l.Requests.Count == 1, 10000));
        status = 200;
        // Flush is called again on each poll until a second request arrives carrying the retried
        // event.
        Assert.True(ProgramRunner.Eventually(() => { m.Flush(); return l.Requests.Count > 1; }, 10000));
        Assert.Contains("test.retried", l.Requests[1].body);

        // shutting down while a push is on its way
        var answer = new ManualResetEventSlim();
        // The reply is held back for up to 10 s until answer is set, so Dispose below runs while a
        // push is still in flight.
        l.Answer = _ => { answer.Wait(10000); return (200, "{\"status\":\"Success\"}", null); };
        var sent = l.Requests.Count;
        m.Report(new Zalsabex.Analytics.Event { Type = "test.last" });
        m.Flush();
        Assert.True(ProgramRunner.Eventually(() => l.Requests.Count > sent, 10000));
        m.Dispose();
        answer.Set();
        // Gives the released request time to finish before the test ends.
        Thread.Sleep(1000);
    }
}
