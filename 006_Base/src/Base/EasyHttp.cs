/*
 * Runs HTTP requests through one shared, swappable client instance and builds the request bodies
 * they send. The static QueryAsync, GetAsync and PostAsync calls go to the shared instance, which
 * starts QueryAsyncInternal on the thread pool; subclasses chosen by Create override that method
 * and Dispose. Content subclasses write a body to a destination stream and keep their own headers,
 * including Content-Length. Static helpers build the final URL from rewriters and query pairs,
 * mask secret query values for display, and format byte counts. Global settings such as
 * UrlRewriters, DefaultBackingApi and DnsProvider are static and shared by every request.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Base
{
    /// <summary>
    /// The base class only routes calls and holds shared settings. Requests succeed only on a
    /// subclass that overrides QueryAsyncInternal.
    /// </summary>
    public class EasyHttp : IDisposable
    {
        /// <summary>
        /// Selects which class Create builds. A value other than these two makes Create throw.
        /// </summary>
        public enum BackingApi
        {
            HttpClient = 0,
            HttpWebRequest = 1,
        }

        // base class for http params
        public class Params
        {
            public string                  Url         { get; set; }
            /// <summary>
            /// BuildRequestUrl drops pairs whose key or value is null. It joins the rest with
            /// '&amp;' after '?', or after '&amp;' when the Url already has a query.
            /// </summary>
            public Dictionary<string,string> UrlQueryString { get; set; } // appended to Url
            public Dictionary<string,string> Headers   { get; set; }
            public Content                 Content     { get; set; }
            public string                  AcceptType  { get; set; } // convenience: instead of an accept header
            public string                  Authorization { get; set; } // convenience: properly formatted
            public DateTime?               Date        { get; set; } // convenience: turned into header. don't specify Date header to use.
            public string                  UserAgent   { get; set; }
            public CookieContainer         CookieJar   { get; set; } // cookie jar 
            public TimeSpan?               TimeOut     { get; set; } // ALL IN timeout
            public bool                    Trace       { get; set; }
            public bool                    DisableProxy { get; set; }
            public bool                    AllowGzipCompression { get; set; } = true;
            public bool                    KeepAlive   { get; set; } = true;
            public long                    StartOffset { get; set; } = -1; // -1 is unused
            public System.Net.Cache.RequestCachePolicy CachePolicy { get; set; }
            public int?                    MinConnectionLimit { get; set; }
            /// <summary>
            /// When false, BuildRequestUrl skips the static UrlRewriters and uses Url as given.
            /// </summary>
            public bool                    RewriteUrl  { get; set; } = true;
            public string                  OverrideHost { get; set; }
            public Params()
            {
                Trace = true;
            }
            /// <summary>
            /// MemberwiseClone copies references only, so the copy shares its Headers,
            /// UrlQueryString, Content and CookieJar objects with the original. Editing one of
            /// these through the copy also changes the original.
            /// </summary>
            public Params ShallowCopy()
            {
                return (Params)MemberwiseClone();
            }
        }

        public interface IAuthProvider
        {
            /// <summary>
            /// Receives a callback taking a header name and value, through which the provider adds
            /// its headers.
            /// </summary>
            bool Authorize(string method, string url, string contenthash, string contenttype, Action<string,string> set_header);
            string GetContentHash(System.IO.Stream s);
        }

        public interface IUrlRewriter
        {
            bool Rewrite(string url, out string rewritten_url);  // true if rewritten, OUT for newly rewritten url
        }
        /// <summary>
        /// ApplyUrlRewriters loops over this list with foreach, so it must not be set to null while
        /// RewriteUrl is in use.
        /// </summary>
        public static IList<IUrlRewriter> UrlRewriters { get; set; } = CloudUrlRewriter.FromCommandLine();

        public static IDnsProvider DnsProvider { get; set; }
        public interface IDnsProvider
        {
            Task<DnsResult> Query(string hostname, CancellationToken canceltoken = default(CancellationToken));
        }
        public sealed class DnsResult {
            /// <summary>
            /// IsSuccess is never set on this shared instance, so it keeps its default of false.
            /// </summary>
            public static readonly DnsResult Failure = new DnsResult();
            public bool IsSuccess { get; set; }
            public IPAddress Address { get; set; }
            public DateTime Expiration { get; set; }
            public string Info { get; set; }
        };

        public static bool DebugLoggingEnabled { get; set; }
        public static bool DisableAutoRedirect { get; set; }

        // http content objects, these take the data for content of an http request
        // and send it somehow
        // HttpRequests may correspond to http content from different sources,
        // like a string, form, another http response, a file, etc.
        public abstract class Content
        {
            /// <summary>
            /// Headers is never null after construction. Content-Type is added only when a type is
            /// passed.
            /// </summary>
            protected              Content(string contenttype = null)
            {
                Headers = new Dictionary<string,string>();
                if (contenttype != null) {
                    Headers["Content-Type"] = contenttype;
                }
            }

            long?    _contentlength;
            /// <summary>
            /// The setter keeps the Content-Length header in step with the value: 42 writes "42",
            /// and null removes the header.
            /// </summary>
            public long? ContentLength {
                get { return _contentlength; } 
                protected set
                {
                    _contentlength = value;
                    if (_contentlength.HasValue) {
                        Headers["Content-Length"] = _contentlength.Value.ToString();
                    } else {
                        Headers.Remove("Content-Length");
                    }
                }
            }

            /// <summary>
            /// Assigning a new dictionary drops the Content-Type and Content-Length entries set
            /// earlier. Later ContentLength sets write into the new dictionary.
            /// </summary>
            public Dictionary<string,string> Headers { get; set; }
            public abstract Task CopyToStreamAsync(Stream dest);
        }

        /// <summary>
        /// A length is known only for seekable streams and is measured from the current position.
        /// For a stream of length 100 at position 30, ContentLength is 70. A non-seekable stream
        /// has no Content-Length header.
        /// </summary>
        private class StreamContent : Content
        {
            protected StreamContent() {}
            public StreamContent(Stream stream, string contenttype = null) : base(contenttype)
            {
                _stream   = stream;
                if (stream.CanSeek) {
                    _start = stream.Position;
                    ContentLength = stream.Length - stream.Position;
                } 
            }
            /// <summary>
            /// After copying, a seekable stream is moved back to where it started, so the same body
            /// can be written again. A non-seekable stream is marked drained, and any second call
            /// throws.
            /// </summary>
            public override async Task CopyToStreamAsync(Stream dest) {
                if (_drained)
                    throw new InvalidOperationException("Cannot resend a non-seekable stream body, the first send drained it. Buffer the content if it must survive a redirect.");
                await _stream.CopyToAsync(dest);
                if (_stream.CanSeek) {
                    _stream.Position = _start;
                } else {
                    _drained = true;
                }
            }
            Stream _stream;
            long   _start;
            bool   _drained;
        }

        /// <summary>
        /// Writes the range data[offset..offset+length). Nothing changes between calls, so the body
        /// can be written any number of times.
        /// </summary>
        private class BytesContent : Content
        {
            protected BytesContent() {} 
            public BytesContent(byte[] data, int offset, int length, string contenttype = null) : base(contenttype)
            {
                _data   = data;
                _offset = offset;
                _length = length;
                ContentLength = _length;
            }
            public override async Task CopyToStreamAsync(Stream dest) {
                await dest.WriteAsync(_data, _offset, _length);
            }
            byte[] _data;
            int    _offset;
            int    _length;
        }

        /// <summary>
        /// The boundary is a new GUID in "N" form (32 hex digits), unique per instance. No
        /// ContentLength is set, so this content carries no Content-Length header.
        /// </summary>
        public class MultiPartContent : Content, IEnumerable<Content>
        {
            string        _boundary;
            List<Content> _contents = new List<Content>();

            /// <summary>
            /// base(null) is passed because Content-Type must include the boundary, and it is
            /// written directly on the next lines.
            /// </summary>
            public                 MultiPartContent(string contenttype = null) : base(null)
            {
                _boundary                = Guid.NewGuid().ToString("N");
                // With contenttype null this gives: multipart/mixed; boundary="<32 hex digits>".
                Headers["Content-Type"]  = String.Format("{0}; boundary=\"{1}\"", contenttype ?? "multipart/mixed", _boundary);
            }
            public void            Add(Content content)
            {
                _contents.Add(content);
            }
            public void            Remove(Content content)
            {
                _contents.Remove(content);
            }
            public void            RemoveAt(int idx)
            {
                _contents.RemoveAt(idx);
            }
            public Content         this[int idx] {
                get {
                    return _contents[idx];
                }
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            public IEnumerator<Content> GetEnumerator()
            {
                return ((IEnumerable<Content>)_contents).GetEnumerator();
            }
            /// <summary>
            /// Each part is written as CRLF, "--boundary", CRLF, one "Name: value" line per part
            /// header, a blank line, then the part body. A final CRLF "--boundary--" CRLF closes
            /// the body, and with no parts only that closing line is written. Parts are written in
            /// insertion order and each part's own CopyToStreamAsync rules apply. A non-seekable
            /// stream part therefore makes a second send throw.
            /// </summary>
            public override async Task CopyToStreamAsync(Stream dest)
            {
                var sb = new StringBuilder();
                byte[] b;
                foreach (var content in _contents) {
                    sb.AppendFormat("\r\n--{0}\r\n", _boundary);
                    foreach (var header in content.Headers) {
                        sb.AppendFormat("{0}: {1}\r\n", header.Key, header.Value);
                    }
                    sb.AppendFormat("\r\n");
                    var s = sb.ToString();
                    b = Encoding.UTF8.GetBytes(s);
                    await dest.WriteAsync(b, 0, b.Length);
                    await content.CopyToStreamAsync(dest);
                    sb.Clear();
                }
                sb.AppendFormat("\r\n--{0}--\r\n", _boundary);
                var e = sb.ToString();
                b = Encoding.UTF8.GetBytes(e);
                await dest.WriteAsync(b, 0, b.Length);
                sb.Clear();
            }
        }

        // post form data, just a wrapper around multiparthttprequest
        public class MultiPartFormContent : MultiPartContent
        {
            public              MultiPartFormContent(string contenttype="multipart/form-data") : base(contenttype)
            {
            }
            /// <summary>
            /// Overwrites any Content-Disposition already on the part. The name is written unquoted
            /// and the filename quoted: ("f", "a.txt") gives form-data; name=f; filename="a.txt".
            /// </summary>
            public void             Add(Content content, string name, string filename=null)
            {
                if (filename == null) {
                    content.Headers["Content-Disposition"] = String.Format("form-data; name={0}", name);
                } else {
                    content.Headers["Content-Disposition"] = String.Format("form-data; name={0}; filename=\"{1}\"", name, filename);
                }
                Add(content);
            }
        }

        /// <summary>
        /// QueryInstanceAsync starts every request at nested count 0. Overrides receive the count
        /// so they can stop follow-up requests.
        /// </summary>
        protected const int _NestedRequestLimit = 5;
        protected static readonly int[] _RedirectStatusCodes = new [] { 307, 308, 301, 302 };
        public static string        DefaultUserAgent = "Zalsabex";
        /// <summary>
        /// SanitizeUrl searches for these case-insensitively and includes the '=', so "Token="
        /// matches. Plain substring search also matches longer names ending in these, such as
        /// "access_token=".
        /// </summary>
        public static readonly string[] UrlRedactParams = new [] { "token=", "password=" };
        public static BackingApi    DefaultBackingApi = BackingApi.HttpClient;
        protected static long       _request_id = 0;

        static object _lock = new object();
        static EasyHttp __instance = Create();
        /// <summary>
        /// The swap runs under _lock, and setting the current value does nothing. The new instance
        /// is published before the old one is disposed, so later QueryAsync calls use the new
        /// backend.
        /// </summary>
        public static void SetDefaultBackingApi(BackingApi new_type)
        {
            lock(_lock) {
                if (DefaultBackingApi == new_type) {
                    return;
                }
                Log.WriteDebug("[easyhttp] default backing API {0} -> {1}. This may cancel all in progress http requests", DefaultBackingApi, new_type);
                DefaultBackingApi = new_type;
                var oldinstance   = __instance;
                __instance = Create();
                oldinstance.Dispose(); // this cancels all in progress requests.
            }
        }
        /// <summary>
        /// Reads DefaultBackingApi at call time. That field is public, so assigning it directly
        /// changes only later Create calls; the shared instance is replaced only through
        /// SetDefaultBackingApi.
        /// </summary>
        public static EasyHttp Create()
        {
            if (DefaultBackingApi == BackingApi.HttpClient)
                return new HttpClientEasyHttp();
            if (DefaultBackingApi == BackingApi.HttpWebRequest)
                return new HttpWebRequestEasyHttp();
            throw new NotImplementedException(String.Format("{0} is not supported", DefaultBackingApi));
        }
        public static async Task<IHttpResult> QueryAsync(HttpMethod method, Params p, CancellationToken canceltoken = default(CancellationToken), IAuthProvider auth = null)
        {
            return await __instance.QueryInstanceAsync(method, p, canceltoken, auth);
        }
        public Task<IHttpResult> QueryInstanceAsync(HttpMethod method, Params p, CancellationToken canceltoken = default(CancellationToken), IAuthProvider auth = null)
        {
            // Task.Run unwraps the returned Task<IHttpResult>, so any synchronous work in the
            // override runs on the thread pool and not on the caller's thread.
            return Task.Run(()=>{
                return QueryAsyncInternal(method, p, canceltoken, auth, 0);
            });
        }
        /// <summary>
        /// The base version always throws NotSupportedException, so an EasyHttp that does not
        /// override this cannot send requests.
        /// </summary>
        protected virtual Task<IHttpResult> QueryAsyncInternal(HttpMethod method, Params p, CancellationToken canceltoken, IAuthProvider auth, int nestedrequestcount)
        {
            throw new NotSupportedException();
        }
        protected static string             BuildRequestUrl(Params p)
        {
            var url = p.Url;
            if (p.RewriteUrl) {
                url = ApplyUrlRewriters(url);
            }

            if (p.UrlQueryString != null) {
                var args = p.UrlQueryString.Where(x => x.Key != null && x.Value != null).ToList();
                if (args.Count != 0) {
                    if (url.Contains('?')) {
                        url += "&";
                    } else {
                        url += "?";
                    }
                    url += String.Join("&", args.Select(x => String.Format("{0}={1}", Utils.UrlEncode(x.Key), Utils.UrlEncode(x.Value))));
                }
            }
            return url;
        }
        /// <summary>
        /// Rewriters run in list order, and each sees the output of the ones before it. A rewriter
        /// returning false leaves the URL as it was.
        /// </summary>
        protected static string             ApplyUrlRewriters(string url)
        {
            foreach (var r in UrlRewriters) {
                string rewrite;
                if (r.Rewrite(url, out rewrite)) {
                    url = rewrite;
                }
            }
            return url;
        }
        /// <summary>
        /// Uses integer division by 1024, so fractions are cut off: 1536 gives "1 KB" and 1048576
        /// gives "1 MB". Null or values ≤ 0 give "0 B". Sizes of 1024 TB or more run past the unit
        /// table and return the "invalid byte size" text.
        /// </summary>
        protected static string GetReadableByteSize(long? byteSize)
        {
            if (byteSize == null || byteSize <= 0)
                return "0 B";
            var extensions = new string[] { "B", "KB", "MB", "GB", "TB" };
            var ctrl = byteSize;
            int index = 0;
            while (ctrl >= 1024) {
                ctrl /= 1024;
                ++index;
            }
            if (index >= extensions.Length)
                return $"invalid byte size {byteSize}";
            return $"{ctrl} {extensions[index]}";
        }
        public static string SanitizeUrl(string url)
        {
            StringBuilder sb = null;
            foreach (var pname in UrlRedactParams) {
                var search_start  = 0;
                var next_location = url.IndexOf(pname, StringComparison.OrdinalIgnoreCase);
                if (next_location < 0) {
                    continue;
                } 
                if (sb == null) {
                    sb = new StringBuilder(url.Length);
                }
                while (next_location >= 0) {
                    var end = next_location + pname.Length;
                    var tokenend = url.IndexOf('&', end);
                    if (tokenend < 0)
                        tokenend = url.Length;
                    sb.Append(url, search_start, end - search_start);
                    sb.Append("xxxxxx");
                    search_start = tokenend;
                    next_location = url.IndexOf(pname, tokenend, StringComparison.OrdinalIgnoreCase);
                }
                sb.Append(url, search_start, url.Length - search_start);
                url = sb.ToString();
                sb.Clear();
            }
            return url;
        }

        // convenience wrappers
        public static async Task<IHttpResult> GetAsync(Params p, CancellationToken token = default(CancellationToken), IAuthProvider auth = null)
        {
            return await QueryAsync(HttpMethod.Get, p, token, auth);
        }
        public static async Task<IHttpResult> PostAsync(Params p, CancellationToken token = default(CancellationToken), IAuthProvider auth = null)
        {
            return await QueryAsync(HttpMethod.Post, p, token, auth);
        }

        // helper functions for creating the objects
        public static EasyHttp.Content ContentFromBytes(byte[] buf, int offset = 0, int count = -1, string contenttype = null)
        {
            // A count of -1 means the rest of the buffer from offset: a 10-byte buffer with offset
            // 4 gives 6 bytes.
            if (count == -1)
                count = buf.Length - offset;
            return new EasyHttp.BytesContent(buf, offset, count, contenttype);
        }
        public static EasyHttp.Content ContentFromString(string str, string contenttype = null)
        {
            // The string is encoded as UTF-8, so ContentLength counts bytes, not characters.
            return ContentFromBytes(Encoding.UTF8.GetBytes(str), 0, -1, contenttype);
        }
        public static EasyHttp.Content ContentFromStream(Stream s, string contenttype = null)
        {
            return new EasyHttp.StreamContent(s, contenttype);
        }
        /// <summary>
        /// Pairs are joined in input order, with both key and value escaped by
        /// Uri.EscapeDataString. An empty sequence gives an empty body with Content-Length 0.
        /// </summary>
        public static EasyHttp.Content ContentFromPostForm(IEnumerable<KeyValuePair<string, string>> vals)
        {
            var sb = new StringBuilder();
            foreach (var p in vals) {
                if (sb.Length > 0) {
                    sb.Append('&');
                }
                sb.AppendFormat("{0}={1}", Uri.EscapeDataString(p.Key), Uri.EscapeDataString(p.Value));
            }
            return ContentFromString(sb.ToString(), "application/x-www-form-urlencoded");
        }
        /// <summary>
        /// Arguments are read as key, value pairs. A pair with a null key or value is dropped:
        /// ("a","1","b",null) gives "a=1". An odd count throws before anything is built.
        /// </summary>
        public static EasyHttp.Content ContentFromPostForm(params string[] p)
        {
            if ((p.Length%2) != 0) {
                throw new Exception("passed odd number of args");
            }
            var args = new List<KeyValuePair<string,string>>();
            for (int i = 0; i < p.Length; i+=2) {
                if (p[i] != null && p[i+1] != null) {
                    args.Add(new KeyValuePair<string,string>(p[i], p[i+1]));
                }
            }
            return ContentFromPostForm(args);
        }
        public static EasyHttp.Content ContentFromJSON(JDictionary j)
        {
            return ContentFromString(j.ToOneLine(), "application/json");
        }

        /// <summary>
        /// Does nothing here. The cancellation of in-progress requests that SetDefaultBackingApi
        /// expects comes only from subclass overrides.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
