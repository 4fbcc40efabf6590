/*
 * Provides two EasyHttp backends that do the same job, one over HttpClient and one over
 * HttpWebRequest. Each builds the URL, reads any request body once into bytes with
 * EasyHttpBody.Read, and copies the Params settings onto its request. It then has the auth
 * provider sign the request through EasyHttpBody.Authorize before sending. The response is wrapped
 * in a HttpResultBase subclass, which the caller disposes. CloudUrlRewriter sends https requests
 * to another base URL when the program is started with -cloudurl=.
 */
using System.Net;
using System.Net.Http;

namespace Base;

/// <summary>The request body of EasyHttp.Params, read once into memory so that it can be resent.</summary>
static class EasyHttpBody
{
    /// <summary>
    /// A null content gives a null body. Otherwise the whole content is buffered, so the same bytes
    /// can be hashed for signing and then sent.
    /// </summary>
    public static async Task<byte[]> Read(EasyHttp.Content content)
    {
        if (content == null) return null;
        var ms = new MemoryStream();
        await content.CopyToStreamAsync(ms);
        return ms.ToArray();
    }

    /// <summary>
    /// Does nothing when there is no provider. The content hash is computed over a fresh stream of
    /// the body, or is null when there is no body. The content type comes from the content headers
    /// when they hold one. A provider that refuses makes this throw UnauthorizedAccessException
    /// with the sanitized URL. set_header lets each backend add the auth headers in its own way.
    /// </summary>
    public static void Authorize(EasyHttp.IAuthProvider auth, HttpMethod method, string url, EasyHttp.Content content, byte[] body, Action<string, string> set_header)
    {
        if (auth == null) return;
        string hash = body == null ? null : auth.GetContentHash(new MemoryStream(body));
        string ctype = null;
        content?.Headers.TryGetValue("Content-Type", out ctype);
        if (!auth.Authorize(method.Method, url, hash, ctype, set_header))
            throw new UnauthorizedAccessException("request could not be authorized: " + EasyHttp.SanitizeUrl(url));
    }
}

/// <summary>EasyHttp over System.Net.Http.HttpClient.</summary>
public class HttpClientEasyHttp : EasyHttp
{
    /// <summary>
    /// Automatic cookies are off because cookies are carried by hand from p.CookieJar. The timeout
    /// is infinite because each request's timeout comes from its own CancelAfter.
    /// </summary>
    readonly HttpClient _client = new(new HttpClientHandler
    {
        AllowAutoRedirect = !DisableAutoRedirect,
        AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
        UseCookies = false,
    }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

    protected override async Task<IHttpResult> QueryAsyncInternal(HttpMethod method, Params p, CancellationToken canceltoken, IAuthProvider auth, int nestedrequestcount)
    {
        var url = BuildRequestUrl(p);
        // The id is incremented atomically, so the two trace lines of one request can be matched
        // even when requests run at the same time.
        var id = Interlocked.Increment(ref _request_id);
        if (p.Trace)
            Log.WriteTrace("[easyhttp] #{0} {1} {2}", id, method, SanitizeUrl(url));

        var req = new HttpRequestMessage(method, url);
        var body = await EasyHttpBody.Read(p.Content);
        if (body != null)
        {
            // The body is sent from its buffered bytes. A header that the content rejects is added
            // to the request instead, and Content-Length is skipped because ByteArrayContent sets
            // it from the bytes.
            req.Content = new ByteArrayContent(body);
            foreach (var h in p.Content.Headers)
                if (h.Key != "Content-Length" && !req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    req.Headers.TryAddWithoutValidation(h.Key, h.Value);
        }
        if (p.Headers != null)
            foreach (var h in p.Headers)
                req.Headers.TryAddWithoutValidation(h.Key, h.Value);
        req.Headers.TryAddWithoutValidation("User-Agent", p.UserAgent ?? DefaultUserAgent);
        if (p.AcceptType != null) req.Headers.TryAddWithoutValidation("Accept", p.AcceptType);
        if (p.Authorization != null) req.Headers.TryAddWithoutValidation("Authorization", p.Authorization);
        if (p.Date != null) req.Headers.Date = p.Date.Value;
        // An open-ended range: a StartOffset of 100 gives "bytes=100-".
        if (p.StartOffset >= 0) req.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(p.StartOffset, null);
        if (p.OverrideHost != null) req.Headers.Host = p.OverrideHost;
        if (p.CookieJar != null)
        {
            // An empty string means the jar holds no cookie for this URL, so no header is added.
            var cookies = p.CookieJar.GetCookieHeader(new Uri(url));
            if (cookies != "") req.Headers.TryAddWithoutValidation("Cookie", cookies);
        }
        // Runs after the body is read, because the signature needs the body's hash.
        EasyHttpBody.Authorize(auth, method, url, p.Content, body, (k, v) => req.Headers.TryAddWithoutValidation(k, v));

        // The linked source cancels when either the caller's token fires or the timeout runs out.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(canceltoken);
        if (p.TimeOut != null) cts.CancelAfter(p.TimeOut.Value);
        // ResponseHeadersRead returns once the headers arrive; the body is then read through the
        // stream returned by GetStream.
        var resp = await _client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cts.Token);
        // Cookies are stored against the final request URI, which can differ from url after
        // redirects.
        if (p.CookieJar != null && resp.Headers.TryGetValues("Set-Cookie", out var setcookies))
            foreach (var c in setcookies) p.CookieJar.SetCookies(resp.RequestMessage.RequestUri, c);
        var stream = await resp.Content.ReadAsStreamAsync();
        if (p.Trace)
            Log.WriteTrace("[easyhttp] #{0} -> {1}", id, (int)resp.StatusCode);
        return new Result(resp, stream);
    }

    sealed class Result : HttpResultBase
    {
        readonly HttpResponseMessage _resp;
        readonly Stream _stream;
        readonly WebHeaderCollection _headers = new();

        public Result(HttpResponseMessage resp, Stream stream)
        {
            _resp = resp;
            _stream = stream;
            // Response and content headers are merged into one collection, and several values are
            // joined with ", ", so Vary values "Accept" and "Origin" become "Accept, Origin".
            foreach (var h in resp.Headers.Concat(resp.Content.Headers))
                _headers[h.Key] = string.Join(", ", h.Value);
        }

        public override int StatusCode => (int)_resp.StatusCode;
        public override Uri ResponseUri => _resp.RequestMessage.RequestUri;
        public override WebHeaderCollection Headers => _headers;
        /// <summary>
        /// -1 when the response has no Content-Length.
        /// </summary>
        public override long ContentLength => _resp.Content.Headers.ContentLength ?? -1;
        public override string ContentType => _resp.Content.Headers.ContentType?.ToString();
        public override Stream GetStream() => _stream;
        public override void Dispose() { _stream.Dispose(); _resp.Dispose(); }
    }

    public override void Dispose() => _client.Dispose();
}

/// <summary>EasyHttp over System.Net.HttpWebRequest.</summary>
public class HttpWebRequestEasyHttp : EasyHttp
{
    /// <summary>
    /// Sets the Params options directly on the request. The proxy is dropped when DisableProxy is
    /// set, and the service point's connection limit is only ever raised, never lowered.
    /// </summary>
    protected override async Task<IHttpResult> QueryAsyncInternal(HttpMethod method, Params p, CancellationToken canceltoken, IAuthProvider auth, int nestedrequestcount)
    {
        var url = BuildRequestUrl(p);
        var req = (HttpWebRequest)WebRequest.Create(url);
        req.Method = method.Method;
        req.UserAgent = p.UserAgent ?? DefaultUserAgent;
        req.KeepAlive = p.KeepAlive;
        req.AllowAutoRedirect = !DisableAutoRedirect;
        if (p.AllowGzipCompression) req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        if (p.DisableProxy) req.Proxy = null;
        if (p.CookieJar != null) req.CookieContainer = p.CookieJar;
        if (p.CachePolicy != null) req.CachePolicy = p.CachePolicy;
        if (p.MinConnectionLimit != null && req.ServicePoint.ConnectionLimit < p.MinConnectionLimit.Value)
            req.ServicePoint.ConnectionLimit = p.MinConnectionLimit.Value;
        if (p.AcceptType != null) req.Accept = p.AcceptType;
        if (p.Authorization != null) req.Headers["Authorization"] = p.Authorization;
        if (p.Date != null) req.Date = p.Date.Value;
        // AddRange(100) asks for "bytes=100-", from that offset to the end.
        if (p.StartOffset >= 0) req.AddRange(p.StartOffset);
        if (p.OverrideHost != null) req.Host = p.OverrideHost;
        if (p.Headers != null)
            foreach (var h in p.Headers) req.Headers[h.Key] = h.Value;

        // The body is read before signing but written only after the cancellation and timeout
        // hooks are in place, so both can abort the upload too.
        var body = await EasyHttpBody.Read(p.Content);
        EasyHttpBody.Authorize(auth, method, url, p.Content, body, (k, v) => req.Headers[k] = v);
        // Cancellation and the timeout both abort the request. The timer fires once after TimeOut,
        // and both are disposed when the method returns.
        using var reg = canceltoken.Register(req.Abort);
        using var timer = p.TimeOut == null ? null : new Timer(_ => req.Abort(), null, p.TimeOut.Value, System.Threading.Timeout.InfiniteTimeSpan);
        if (body != null)
        {
            if (p.Content.Headers.TryGetValue("Content-Type", out var ct)) req.ContentType = ct;
            req.ContentLength = body.Length;
            using var rs = await req.GetRequestStreamAsync();
            await rs.WriteAsync(body, 0, body.Length);
        }

        HttpWebResponse resp;
        // A WebException that carries an HTTP response, such as a 404, becomes an ordinary result,
        // so callers can see its status code. Failures with no response propagate.
        try { resp = (HttpWebResponse)await req.GetResponseAsync(); }
        catch (WebException we) when (we.Response is HttpWebResponse r) { resp = r; }
        return new Result(resp);
    }

    sealed class Result : HttpResultBase
    {
        readonly HttpWebResponse _resp;
        public Result(HttpWebResponse resp) { _resp = resp; }

        public override int StatusCode => (int)_resp.StatusCode;
        public override Uri ResponseUri => _resp.ResponseUri;
        public override WebHeaderCollection Headers => _resp.Headers;
        public override long ContentLength => _resp.ContentLength;
        public override string ContentType => _resp.ContentType;
        public override Stream GetStream() => _resp.GetResponseStream();
        public override void Dispose() => _resp.Dispose();
    }
}

/// <summary>
/// The -cloudurl=BASE setting: every https://HOST/PATH request goes to BASE + HOST/PATH instead,
/// so that the vendor's services can be served from one local stand-in.
/// </summary>
public class CloudUrlRewriter : EasyHttp.IUrlRewriter
{
    readonly string _base;

    /// <summary>
    /// A trailing slash is added when missing, so BASE and HOST are always joined by one slash.
    /// </summary>
    public CloudUrlRewriter(string baseurl) { _base = baseurl.EndsWith("/") ? baseurl : baseurl + "/"; }

    public bool Rewrite(string url, out string rewritten_url)
    {
        rewritten_url = url.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? _base + url.Substring(8) : url;
        return rewritten_url != url;
    }

    /// <summary>The rewriters to start with: this one when the program was started with -cloudurl=BASE.</summary>
    public static IList<EasyHttp.IUrlRewriter> FromCommandLine()
    {
        // Only the first -cloudurl= argument counts. With none, the list is empty.
        var a = CommandLine.Args.FirstOrDefault(x => x.StartsWith("-cloudurl=", StringComparison.Ordinal));
        var l = new List<EasyHttp.IUrlRewriter>();
        if (a != null)
            l.Add(new CloudUrlRewriter(a.Substring("-cloudurl=".Length)));
        return l;
    }
}
