/*
 * Runs HTTP GET and POST requests in the background and turns each outcome into a Result delivered
 * back on the caller's context. Every public request method goes the same way: a
 * CallingThread.Current.DoThreadPoolWork job builds an HttpWebRequest through _CreateRequest,
 * starts the async Begin/End calls, and CopyAsync buffers the whole response body. Failures at any
 * stage go through HandleException, which maps the exception to a Status. Success and failure are
 * both posted to the captured CallingThread, so callbacks never run on the I/O thread. Typed
 * overloads wrap the callback with _MakeConversionCallback, and GET can consult an IHttpCache to
 * send an ETag or skip the network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Base;

namespace Eldelin
{
    /// <summary>
    /// Cache that never holds anything: every lookup misses and every store is dropped, so GET with
    /// it always goes to the network and never sends If-None-Match.
    /// </summary>
    public class DummyHttpCache : IHttpCache
    {
        public bool TryGetCachedRequest(
            string url,
            out string etag,
            out ByteBuffer content
            )
        {
            etag = null;
            content = null;
            return false;
        }

        public void PutCachedRequest(
            string url,
            string etag,
            TimeSpan? max_age,
            ByteBuffer content
            )
        {
        }
    }

    public static class HttpClient
    {
        /// <summary>
        /// Builds a request with shared defaults: the UserAgentStrings.ZalsabexExternal user agent
        /// when none is given, gzip decompression, and the current ConnectionLimit and a 30-second
        /// idle time on the endpoint's service point.
        /// </summary>
        private static HttpWebRequest _CreateRequest(
            string url,
            string method,
            string content_type = null,
            int? timeout = null,
            string useragent = null,
            string etag = null
            )
        {
            var req = (HttpWebRequest) WebRequest.Create(url);
            req.ContentType = content_type;
            req.Method = method;
            req.UserAgent = useragent ?? UserAgentStrings.ZalsabexExternal;
            req.ServicePoint.ConnectionLimit = ConnectionLimit;
            req.ServicePoint.MaxIdleTime = 30 * 1000; // It is in ms!
            // With this off, a POST body is sent right away instead of waiting for a 100 Continue
            // reply from the server.
            req.ServicePoint.Expect100Continue = false;
            req.AutomaticDecompression = DecompressionMethods.GZip;
            if (etag != null) {
                req.Headers["If-None-Match"] = etag;
            }

            // The timeout is an Abort scheduled as a one-shot timer on the current CallingThread.
            // The abort then surfaces as an exception in the pending End call, and the catch here
            // swallows anything Abort itself throws.
            if (timeout != null) {
                var req2 = req;
                CallingThread.Current.AddOneShotTimer(timeout.Value, () => {
                    try {
                        if (req2 != null) {
                            req2.Abort();
                        }
                    } catch { }
                });
            }

            return req;
        }

        /// <summary>
        /// Read each time a request is created, so changing it only affects service points
        /// configured after the change.
        /// </summary>
        public static int ConnectionLimit = 10;

        public static void HandleException<T>(
            Exception ex,
            string url,
            ResultCallback<T> cb_result
            )
        {
            HandleException(null, ex, url, cb_result);
        }

        /// <summary>
        /// Always reports the failure to HttpFailure first, then passes exactly one Result to
        /// cb_result. When cx is given, that call is posted to cx rather than made on the current
        /// thread.
        /// </summary>
        public static void HandleException<T>(
            CallingThread cx,
            Exception ex,
            string url,
            ResultCallback<T> cb_result
            )
        {
            HttpFailure.Notify(url, ex);

            if (cx != null) {
                var orig = cb_result;
                cb_result = (result) => cx.Post(() => orig(result));
            }

            // The checks run in order, so a FormatException becomes InvalidRemoteData and any
            // IOException becomes NetworkError. Anything that is neither of those nor a
            // WebException becomes UnexpectedError and is logged with its full stack.
            if (ex is FormatException) {
                Log.WriteWarning("Error in web request {0}: InvalidRemoteData", url);
                cb_result(new Result<T>(Status.InvalidRemoteData, ex.Message));
            } else if (ex is IOException) {
                Log.WriteWarning("Error in web request {0}: NetworkError ({1})", url, ex.Message);
                cb_result(new Result<T>(Status.NetworkError, ex.Message));
            } else if (ex is WebException) {
                var we = (WebException)ex;
                // A WebException that carries a response is classed by its status code: 304 gives
                // NotModified, 404 NotFound and 401 Unauthorized, with no warning logged for these
                // three. Any other code, or no response at all, counts as NetworkError.
                if (we.Response != null && ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.NotModified) {
                    cb_result(new Result<T>(Status.NotModified));
                } else if (we.Response != null && ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.NotFound) {
                    cb_result(new Result<T>(Status.NotFound));
                } else if (we.Response != null && ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.Unauthorized) {
                    cb_result(new Result<T>(Status.Unauthorized));
                } else {
                    Log.WriteWarning("Error in web request {0}: NetworkError ({1})", url, ex.Message);
                    cb_result(new Result<T>(Status.NetworkError, ex.Message));
                }
                // The error response holds a connection from the limited pool, so it is closed
                // once it has been classified.
                we.Response?.Close();
            } else {
                Log.WriteWarning("Error in web request {0}: UnexpectedError ({1})", url, ex.ToString());
                cb_result(new Result<T>(Status.UnexpectedError, ex.Message));
            }
        }

        /// <summary>
        /// Adapts a typed callback to a raw-result callback. Successful raw values go through conv,
        /// and an exception thrown by conv turns into InvalidRemoteData with the exception's
        /// message.
        /// </summary>
        public static ResultCallback<F> _MakeConversionCallback<F,T>(
            Func<F, Result<T>> conv,
            ResultCallback<T> cb_result
            )
        {
            return (result) => {
                if (result.IsSuccess) {
                    Result<T> converted;
                    try {
                        converted = conv(result.Value);
                    } catch (Exception ex) {
                        Log.WriteWarning("While processing HTTP response: " + ex);
                        cb_result(new Result<T>(Status.InvalidRemoteData, ex.Message));
                        return;
                    }
                    // cb_result is called outside the try, so an exception thrown by the caller's
                    // own callback is not mistaken for a conversion error.
                    cb_result(converted);
                } else {
                    // A failed raw result is re-wrapped as Result<T>, keeping its failure without
                    // calling conv.
                    cb_result(new Result<T>(result));
                }
            };
        }

        public static void GET<T>(
            string url,
            Func<ByteBuffer, Result<T>> conv,
            ResultCallback<T> cb_result,
            int? timeout = null,
            string useragent = null,
            IHttpCache cache = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            GET(url, _MakeConversionCallback<ByteBuffer,T>(conv, cb_result), timeout, useragent, cache, authorization, date);
        }

        public static void GETMULTIPART<T>(
            string url,
            Func<IList<ByteBuffer>, Result<T>> conv,
            ResultCallback<T> cb_result,
            int? timeout = null,
            string useragent = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            GETMULTIPART(url, _MakeConversionCallback<IList<ByteBuffer>,T>(conv, cb_result), timeout, useragent, authorization, date);
        }

        /// <summary>
        /// Moves index past a part's header lines, treating only lines that start with the
        /// case-sensitive bytes "Content-" as headers, and then past any CR/LF bytes that follow.
        /// For "Content-Type: x\r\n\r\nbody" at index 0, it matches "Content-" and scans to just
        /// after the "\n", so index becomes 17. The next line fails to match at its first byte, and
        /// the final loop skips "\r\n", leaving index at 19, the "b".
        /// </summary>
        private static void _AdvancePastHeaders(ByteBuffer bytes, ref int index)
        {
            byte[] phrase = Encoding.UTF8.GetBytes("Content-"); //a phrase which determines if the current buffer position is still a header.
            int header_length = phrase.Length;
            int pos = index;
            bool header = true;

            while (header)
            {
                for (int i = 0; i < header_length && header; i++)
                {
                    if (i + pos >= bytes.Length || bytes.Data[i + pos] != phrase[i])
                    {
                        header = false;
                    }
                }

                if (header)
                { 
                    index += header_length;
                    bool endofline = false;
                    bool haslinefeed = false;

                    // A header line ends only once both a '\n' and a '\r' have been seen, in
                    // either order, or the data runs out.
                    while ((!endofline || !haslinefeed) && index < bytes.Length)
                    {
                        if (bytes.Data[index] == (byte) '\n')
                            endofline = true;
                        else if (bytes.Data[index] == (byte) '\r')
                            haslinefeed = true;

                        index++;
                    }
                } 
                pos = index;
            }

            // Skips the blank line between the headers and the body. With no matching headers,
            // this only skips the line break itself.
            while (index < bytes.Length && (bytes.Data[index] == '\n' || bytes.Data[index] == '\r'))
                index++;
        }

        /// <summary>
        /// Fetches url and delivers the whole body as one ByteBuffer. When a cache is given, a
        /// stored ETag is sent as If-None-Match, and a 304 reply delivers the cached content
        /// instead of an error.
        /// </summary>
        public static void GET(
            string url,
            ResultCallback<ByteBuffer> cb_result,
            int? timeout = null,
            string useragent = null,
            IHttpCache cache = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            CallingThread.Current.DoThreadPoolWork((cx) => {
                string cached_etag = null;
                ByteBuffer cached_content = null;
                if (cache != null) {
                    // A cached entry with no ETag is returned straight away without any request.
                    // An entry with an ETag is revalidated through the request below.
                    if (cache.TryGetCachedRequest(url, out cached_etag, out cached_content)) {
                        if (cached_etag == null) {
                            cx.Post(() => cb_result(cached_content));
                            return;
                        }
                    }
                }

                var req = _CreateRequest(url, "GET", useragent: useragent, timeout: timeout, etag: cached_etag);
                if (authorization != null) {
                    req.Headers.Add("Authorization", authorization);
                }
                if (date != null) {
                    req.Date = date.Value;
                }
                try {
                    req.BeginGetResponse((resp_ar) => {
                        try {
                            var response = req.EndGetResponse(resp_ar);
                            var stream = response.GetResponseStream();
                            // Takes the ETag and max-age from the fresh response. These decide
                            // below whether the body is worth storing.
                            Base.HttpUtils.GetETag(response, ref cached_etag);
                            TimeSpan? max_age;
                            Base.HttpUtils.GetCacheControlExpiration(response, out max_age);
                            CopyAsync(stream, (ex, to) => {
                                try {
                                    if (ex != null) {
                                        HandleException(cx, ex, url, cb_result);
                                    } else {
                                        // Only responses with an ETag or a Cache-Control expiry
                                        // are stored, because otherwise there would be nothing to
                                        // revalidate or expire by.
                                        if (cache != null && (cached_etag != null || max_age != null)) {
                                            cache.PutCachedRequest(url, cached_etag, max_age, to);
                                        }
                                        cx.Post(() => cb_result(to));
                                    }
                                } finally {
                                    // The response and stream are closed whether or not the copy
                                    // succeeded. The callback has only been posted by then, so it
                                    // must not depend on the stream.
                                    response.Close();
                                    stream.Close();
                                }
                            });
                        } catch (WebException web_ex) {
                            // A 304 reply arrives here as a WebException. With a cache it means
                            // the cached body is still current; without a cache it goes through
                            // HandleException and becomes NotModified.
                            if (cache != null && web_ex.Response != null &&
                                ((HttpWebResponse)web_ex.Response).StatusCode == HttpStatusCode.NotModified) {
                                cx.Post(() => cb_result(cached_content));
                                web_ex.Response.Close();
                            } else {
                                HandleException(cx, web_ex, url, cb_result);
                            }
                        } catch (Exception ex) {
                            HandleException(cx, ex, url, cb_result);
                        }
                    }, null);
                } catch (Exception ex) {
                    HandleException(cx, ex, url, cb_result);
                }
            });
        }

        public static void POST<T>(
            string url,
            ByteBuffer request_data,
            Func<ByteBuffer, Result<T>> conv,
            ResultCallback<T> cb_result,
            int? timeout = null,
            string content_type = null,
            string useragent = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            POST(url, request_data, _MakeConversionCallback<ByteBuffer,T>(conv, cb_result), timeout, content_type,
                 useragent, authorization, date);
        }

        /// <summary>
        /// Sends request_data as the body of a POST, then reads the whole response into a
        /// ByteBuffer. There is no caching, and every stage from opening the request stream to
        /// copying the reply reports failures through HandleException.
        /// </summary>
        public static void POST(
            string url,
            ByteBuffer request_data,
            ResultCallback<ByteBuffer> cb_result,
            int? timeout = null,
            string content_type = null,
            string useragent = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            // The buffer is used later on a thread-pool thread, so it is retained here and
            // released once it has been written to the request stream.
            request_data.Retain();
            CallingThread.Current.DoThreadPoolWork((cx) => {
                var req = _CreateRequest(url, "POST", content_type, timeout, useragent);
                if (authorization != null) {
                    req.Headers.Add("Authorization", authorization);
                }
                if (date != null) {
                    req.Date = date.Value;
                }
                try {
                    req.BeginGetRequestStream((req_ar) => {
                        try {
                            using (var stream = req.EndGetRequestStream(req_ar)) {
                                stream.Write(request_data.Data, 0, request_data.Length);
                                request_data.Release();
                            }
                            // The response is only requested after the request stream has been
                            // disposed, which completes the body.
                            req.BeginGetResponse((resp_ar) => {
                                try {
                                    var response = req.EndGetResponse(resp_ar);
                                    var stream = response.GetResponseStream();
                                    CopyAsync(stream, (ex, to) => {
                                        try {
                                            if (ex != null) {
                                                HandleException(cx, ex, url, cb_result);
                                            } else {
                                                Log.WriteTrace("Successful POST response from {0}", url);
                                                cx.Post(() => cb_result(to));
                                            }
                                        } finally {
                                            response.Close();
                                            stream.Close();
                                        }
                                    });
                                } catch (Exception e) {
                                    HandleException(cx, e, url, cb_result);
                                }
                            }, null);
                        } catch (Exception ex) {
                            HandleException(cx, ex, url, cb_result);
                        }
                    }, null);
                } catch (Exception ex) {
                    HandleException(cx, ex, url, cb_result);
                }
            });
        }

        /// <summary>
        /// Splits a multipart body on "--" + boundary into one ByteBuffer per part, with the header
        /// lines that start with "Content-" removed. For boundary "B" and data
        /// "--B\r\nContent-Type: x\r\n\r\nhi\r\n--B--", the first match starts a part at the "h".
        /// The next match copies "hi\r\n" as the only part, and the "--" after it ends the scan.
        /// </summary>
        public static void HandleMultipartResponses(CallingThread cx, ByteBuffer data, string boundary,
            ResultCallback<IList<ByteBuffer>> cb_result)
        {
            List<ByteBuffer> parts = new List<ByteBuffer>();

            byte[] boundarystart = Encoding.UTF8.GetBytes("--" + boundary);

            int s2 = boundarystart.Length;

            int i = 0, j = 0, k = 0;
            int j2 = data.Length;

            while (i < j2)
            {
                int tmp = i;

                //first conditional, check if phrase at position i marks the beginning of a new data block.
                for (k = 0; k < s2 && i < j2 && data.Data[i] == boundarystart[k]; k++, i++) {};
                if (k == s2)
                {
                    //if there is data in the buffer before the start of this last data block.
                    if (j != tmp)
                    {
                        int length = tmp - j;
                        ByteBuffer to = ByteBuffer.Get(length);
                        Buffer.BlockCopy(data.Data, j, to.Data, 0, length);
                        parts.Add(to);
                    }

                    // Stops if fewer than two bytes follow the boundary or if "--" follows it,
                    // which marks the closing delimiter. Bytes after that are ignored.
                    if (i + 1 >= j2)
                    {
                        break;
                    }

                    if (data.Data[i] == (byte)'-' && data.Data[i + 1] == (byte)'-')
                    {
                        break;
                    }
                    // Steps over the two line-break bytes after the boundary before skipping the
                    // part's headers.
                    i += 2;
                    _AdvancePastHeaders(data, ref i);

                    j = i;
                }
                else
                {
                    // Without a match, the scan resumes one byte after where this attempt began,
                    // so a partial match cannot hide a boundary that starts inside it.
                    i = tmp + 1;
                }

                k = 0;
            }

            // The list is posted even when it is empty, for example when no boundary was found.
            cx.Post(() => cb_result(parts));
        }

        /// <summary>
        /// GET without caching that splits a multipart reply into parts. Any other content type is
        /// delivered as a single-element list.
        /// </summary>
        public static void GETMULTIPART(
            string url,
            ResultCallback<IList<ByteBuffer>> cb_result,
            int? timeout = null,
            string useragent = null,
            string authorization = null,
            DateTime? date = null
            )
        {
            CallingThread.Current.DoThreadPoolWork((cx) => {

                var req = _CreateRequest(url, "GET", useragent: useragent, timeout: timeout);
                if (authorization != null) {
                    req.Headers.Add("Authorization", authorization);
                }
                if (date != null) {
                    req.Date = date.Value;
                }

                try
                {
                    req.BeginGetResponse((resp_ar) =>
                    {
                        try
                        {
                            var response = req.EndGetResponse(resp_ar);
                            var stream = response.GetResponseStream();

                            CopyAsync(stream, (ex, to) =>
                            {
                                try
                                {
                                    if (ex != null)
                                    {
                                        HandleException(cx, ex, url, cb_result);
                                    }
                                    else
                                    {
                                        // The check is case-sensitive and looks anywhere in the
                                        // Content-Type header. A multipart type without
                                        // "boundary=" is reported as InvalidRemoteData through a
                                        // FormatException.
                                        if (response.ContentType.Contains("multipart"))
                                        {
                                            int pos = response.ContentType.IndexOf("boundary=",StringComparison.Ordinal);
                                            if (pos == -1)
                                            {
                                                HandleException(cx,new FormatException(), url, cb_result);
                                                return;
                                            }

                                            // The boundary is taken as everything after the 9
                                            // characters of "boundary=", up to the end of the
                                            // header.
                                            string boundary = response.ContentType.Substring(pos + 9); //ingore boundary= characters
                                            HandleMultipartResponses(cx, to, boundary, cb_result);
                                        }
                                        else
                                        {
                                            cx.Post(() => cb_result(new List<ByteBuffer> { to }));
                                        }
                                    }
                                }
                                finally
                                {
                                    response.Close();
                                    stream.Close();
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            HandleException(cx, ex, url, cb_result);
                        }
                    }, null);
                }
                catch (Exception ex)
                {
                    HandleException(cx, ex, url, cb_result);
                }
            });
        }

        /// <summary>
        /// Reads from until end of stream, growing one buffer, then calls cb_done once with either
        /// the exception or the filled buffer. The buffer's Length is set to the bytes actually
        /// read.
        /// </summary>
        public static void CopyAsync(
            Stream from,
            Action<Exception, ByteBuffer> cb_done
            )
        {
            var to = ByteBuffer.Get(4096);
            int pos = 0;
            AsyncCallback cb = null;
            // The callback refers to itself to chain the next BeginRead, so it is declared before
            // it is assigned.
            cb = (AsyncCallback)((IAsyncResult ar) => {
                int n = -1;
                try {
                    n = from.EndRead(ar);
                    if (n > 0) {
                        pos += n;
                        // Keeps at least 4096 free bytes after pos, because every read asks for
                        // 4096. If to.Length is 4096 and the first read returns 1000 bytes, only
                        // 3096 bytes are free, so the buffer doubles to 8192 before the next read.
                        if ((to.Length - pos) < 4096) {
                            var l = ByteBuffer.Get(to.Length * 2);
                            to.Data.CopyTo(l.Data, 0);
                            to.Release();
                            to = l;
                        }

                        from.BeginRead(to.Data, pos, 4096, cb, null);
                    }
                } catch (Exception ex) {
                    cb_done(ex, null);
                    return;
                }

                // A read of zero means end of stream. A positive read has already started the next
                // read instead.
                if (n == 0) {
                    to.Length = pos;
                    cb_done(null, to);
                }
            });

            try {
                from.BeginRead(to.Data, pos, 4096, cb, null);
            } catch (Exception ex) {
                cb_done(ex, null);
            }
        }

        /// <summary>
        /// Splits a query on '&amp;' and the first '=' in each pair, without URL-decoding anything.
        /// A leading '?' is dropped, a key without '=' maps to "", and empty segments are skipped.
        /// For duplicate keys the last value wins, so "?a=1&amp;b&amp;&amp;a=2=3" gives a="2=3" and
        /// b="".
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(string query) 
        {
            var result = new Dictionary<string, string>();
            if (query.StartsWith("?", StringComparison.Ordinal)) {
                query = query.Substring(1);
            }

            foreach (var kvp in query.Split('&')) {
                int eq_pos = kvp.IndexOf("=",StringComparison.Ordinal);
                if (eq_pos < 0) {
                    if (kvp.Length != 0) {
                        result[kvp] = "";
                    }
                    continue;
                }
                result[kvp.Substring(0, eq_pos)] = kvp.Substring(eq_pos + 1);
            }

            return result;
        }
    }
}
