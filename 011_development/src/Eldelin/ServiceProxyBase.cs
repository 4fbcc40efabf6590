/*
 * Base for clients of an HTTP service that answers with JSON objects carrying a "status" field.
 * GET and POST build a URL or form body from alternating name/value parameters, send it through
 * Base.EasyHttp, and hand the response to HandleEasyHttpResponse. That handler maps HTTP codes to
 * Status values or parses the body into a JDictionary. Typed overloads sit on top: they read
 * "status" and either run a caller-supplied parser or turn the status into a failed result. Every
 * outcome reaches the caller through a callback, and subclasses override OnErrorStatus to react to
 * non-success statuses.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Base;
using Eldelin.JSONExtensions;

namespace Eldelin
{
    public class ServiceProxyBase
    {
        private readonly string _baseurl;
        private readonly string _servicename;
        private readonly string _useragent;

        public ServiceProxyBase(string servicename, string baseurl, string useragent)
        {
            _servicename = servicename;
            // Trimming lets endpoints be joined with a single slash whether or not baseurl ended
            // with one.
            _baseurl = baseurl.TrimEnd('/');
            _useragent = useragent;
        }

        /// <summary>
        /// Maps the HTTP code to one callback result. 200 reads and parses the body, 404 gives
        /// NotFound, and 401 or 403 give Unauthorized. 999 and 998 are logged as network error and
        /// timeout, and any other code is logged with its body as UnexpectedError.
        /// </summary>
        private async Task HandleEasyHttpResponse(string url, Base.IHttpResult hres, Base.ResultCallback<JDictionary> cb_result)
        {
            if (hres.StatusCode == 200)
            {
                Base.ByteBuffer bs;
                try
                {
                    bs = await hres.GetByteBufferAsync();
                }
                catch
                {
                    cb_result(Base.Status.NetworkError);
                    return;
                }
                Base.Result<JDictionary> gots;
                try
                {
                    gots = _ParseJSON(bs);
                }
                catch (Exception e)
                {
                    cb_result(new Base.Result<JDictionary>(Base.Status.InvalidRemoteData, e.Message));
                    return;
                }
                // A JSON status other than "Success" triggers OnErrorStatus, but the parsed
                // dictionary is still delivered as a successful result. A missing status is not
                // treated as an error here.
                if (gots.IsSuccess)
                {
                    string status = gots.Value.GetOptString("status");
                    if (status != null && status != "Success")
                    {
                        OnErrorStatus((Status)status);
                    }
                }
                cb_result(gots);
            }
            else if (hres.StatusCode == 404)
            {
                cb_result(Status.NotFound);
            }
            else if (hres.StatusCode == 401 || hres.StatusCode == 403)
            {
                cb_result(Status.Unauthorized);
            }
            else if (hres.StatusCode == 999)
            {
                Base.Log.WriteWarning($"[{_servicename}] network error on {Base.EasyHttp.SanitizeUrl(url)} (999)");
                cb_result(Status.NetworkError);
            }
            else if (hres.StatusCode == 998)
            {
                Base.Log.WriteWarning($"[{_servicename}] timeout on {Base.EasyHttp.SanitizeUrl(url)} (998)");
                cb_result(Status.NetworkTimeout);
            }
            else
            {
                // Reads the response body only for the log line; the URL goes through SanitizeUrl
                // before it is written.
                Base.Log.WriteWarning(string.Format("[{0}] Error in web request {1} ({2}): {3}",
                      _servicename,
                      Base.EasyHttp.SanitizeUrl(url),
                      hres.StatusCode,
                      await hres.GetStringAsync()));
                cb_result(Status.UnexpectedError);
            }
        }

        /// <summary>
        /// Returns nothing awaitable, so results arrive only through cb_result. For example,
        /// endpoint "items" with Params("id", 5) requests baseurl/items?id=5; empty parameters add
        /// no "?".
        /// </summary>
        protected async void GET(string endpoint, object[] ps, Base.ResultCallback<JDictionary> cb_result)
        {
            string qs = _MakeQueryString(ps);
            string url = _baseurl + "/" + endpoint + (qs == "" ? "" : "?" + qs);

            Base.Log.WriteTrace("[{0}] GET {1}", _servicename, Base.EasyHttp.SanitizeUrl(url));

            var eh_params = new Base.EasyHttp.Params
            {
                Url = url,
                UserAgent = _useragent
            };
            // The response is disposed once handling ends, which is why HandleEasyHttpResponse
            // reads the body before returning.
            using (var hres = await Base.EasyHttp.GetAsync(eh_params))
            {
                await HandleEasyHttpResponse(url, hres, cb_result);
            }
        }

        /// <summary>
        /// Sends parameters in a form-encoded body instead of the URL.
        /// </summary>
        protected async void POST(string endpoint, object[] ps, Base.ResultCallback<JDictionary> cb_result)
        {
            string url = _baseurl + "/" + endpoint;
            string body = _MakeQueryString(ps);

            Base.Log.WriteTrace("[{0}] POST {1}", _servicename, Base.EasyHttp.SanitizeUrl(url));
            // Logged with forlog set, so password and token values are masked; the body actually
            // sent is unmasked.
            Base.Log.WriteTrace("[{0}] BODY {1}", _servicename, _MakeQueryString(ps, true));

            var eh_params = new Base.EasyHttp.Params
            {
                Url = url,
                UserAgent = _useragent,
                Content = Base.EasyHttp.ContentFromString(body, "application/x-www-form-urlencoded"),
            };
            using (var hres = await Base.EasyHttp.PostAsync(eh_params))
            {
                await HandleEasyHttpResponse(url, hres, cb_result);
            }
        }

        /// <summary>
        /// Reads "status" with GetString, unlike the base handler's GetOptString. Any exception
        /// from that read or from result_parser becomes InvalidRemoteData carrying the exception
        /// text.
        /// </summary>
        protected void GET<T>(string endpoint, object[] ps, Func<JDictionary, T> result_parser, ResultCallback<T> cb_result)
        {
            GET(endpoint, ps, (Result<JDictionary> result) =>
            {
                if (result.IsSuccess)
                {
                    Result<T> qresult;
                    try
                    {
                        string status = result.Value.GetString("status");
                        if (status == "Success")
                        {
                            qresult = result_parser(result.Value);
                        }
                        else
                        {
                            OnErrorStatus(new Status(status));
                            // A non-success status passes through as the result's status, so
                            // callers see the service's own code.
                            qresult = new Result<T>(new Status(status));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.WriteWarning("[{0}] INVALID REMOTE DATA: {1}", _servicename, e);
                        qresult = new Result<T>(Status.InvalidRemoteData, e.ToString());
                    }
                    cb_result(qresult);
                }
                else
                {
                    // Transport and HTTP failures carry the original status over into the typed
                    // result.
                    cb_result(new Result<T>(result));
                }
            });
        }

        /// <summary>
        /// Same flow as GET&lt;T&gt;, sent as POST.
        /// </summary>
        protected void POST<T>(string endpoint, object[] ps, Func<JDictionary, T> result_parser, ResultCallback<T> cb_result)
        {
            POST(endpoint, ps, (Result<JDictionary> result) =>
            {
                if (result.IsSuccess)
                {
                    Result<T> qresult;
                    try
                    {
                        string status = result.Value.GetString("status");
                        if (status == "Success")
                        {
                            qresult = result_parser(result.Value);
                        }
                        else
                        {
                            OnErrorStatus(new Status(status));
                            qresult = new Result<T>(new Status(status));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.WriteWarning("[{0}] INVALID REMOTE DATA: {1}", _servicename, e);
                        qresult = new Result<T>(Status.InvalidRemoteData, e.ToString());
                    }
                    cb_result(qresult);
                }
                else // http request didn't succeed -- pass it along
                {
                    cb_result(new Result<T>(result));
                }
            });
        }
        
        /// <summary>
        /// For calls whose only payload is the status: the returned Result carries it directly,
        /// whether it signals success or not.
        /// </summary>
        protected void GET(string endpoint, object[] ps, ResultCallback cb_result)
        {
            GET(endpoint, ps, (Result<JDictionary> result) =>
            {
                if (result.IsSuccess)
                {
                    Result qresult;
                    try
                    {
                        string status = result.Value.GetString("status");
                        qresult = new Result(new Status(status));
                        if (status != Status.Success) { OnErrorStatus((Status)status); }
                    }
                    catch (Exception e)
                    {
                        qresult = new Result(Status.InvalidRemoteData, e.ToString());
                    }

                    cb_result(qresult);
                }
                else // http request didn't succeed -- pass it along
                {
                    cb_result(new Result(result));
                }                
            });
        }

        protected void POST(string endpoint, object[] ps, ResultCallback cb_result)
        {
            POST(endpoint, ps, (Result<JDictionary> result) =>
            {
                if (result.IsSuccess)
                {
                    Result qresult;
                    try
                    {
                        string status = result.Value.GetString("status");
                        qresult = new Result(new Status(status));
                        if (status != Status.Success) { OnErrorStatus((Status)status); }
                    }
                    catch (Exception e)
                    {
                        qresult = new Result(Status.InvalidRemoteData, e.ToString());
                    }

                    cb_result(qresult);
                }
                else // http request didn't succeed -- pass it along
                {
                    cb_result(new Result(result));
                }                
            });
        }

        /// <summary>
        /// Empty by default. Called from HandleEasyHttpResponse and from the typed and status-only
        /// wrappers, on whatever thread delivers the response.
        /// </summary>
        protected virtual void OnErrorStatus(Base.Status status)
        {
        }

        /// <summary>
        /// Decodes the whole buffer as UTF-8. A top-level JSON value that is not an object fails
        /// the JDictionary cast and is returned as InvalidRemoteData instead of throwing.
        /// </summary>
        private Result<JDictionary> _ParseJSON(ByteBuffer bs)
        {
            try
            {
                string json = Encoding.UTF8.GetString(bs.Data, 0, bs.Length);
                Debug.WriteTrace("[{0}] GOT {1}", _servicename, json);
                return new Result<JDictionary>((JDictionary)JSON.JsonDecode(json));
            }
            catch (Exception e)
            {
                Debug.WriteWarning("[{0}] ERROR PARSING JSON: {1}", _servicename, e);
                return new Result<JDictionary>(Status.InvalidRemoteData, e.ToString());
            }
        }

        protected object[] EmptyParams
        {
            get
            {
                return Array.Empty<object>();
            }
        }

        /// <summary>
        /// Lets subclasses write Params("id", 5, "tags", list) to build the alternating name/value
        /// array.
        /// </summary>
        protected object[] Params(params object[] ps)
        {
            return ps;
        }

        /// <summary>
        /// Pairs are read as name then value. Params("ids", new[]{1,2}, "q", "x", "skip", null)
        /// gives ids[]=1&amp;ids[]=2&amp;q=x before Utils.UrlEncode is applied to each name and
        /// value, and the pair with a null value is dropped. An odd length or a non-string name
        /// throws ArgumentException.
        /// </summary>
        protected string _MakeQueryString(object[] ps, bool forlog = false)
        {
            if (ps.Length == 0) return "";
            if (ps.Length % 2 == 1) throw new ArgumentException("parameter list must have even length");

            bool first = true;
            var sb = new StringBuilder();
            Action<string, object> AppendParam = delegate(string name, object value)
            {
                if (first) first = false;
                else sb.Append('&');
                sb.Append(Utils.UrlEncode(name));
                sb.Append('=');
                // Masking applies only when forlog is set, to a name equal to "password" or ending
                // in "token", ignoring case.
                if (name.Equals("password", StringComparison.OrdinalIgnoreCase) && forlog)
                {
                    sb.Append("<<<PASSWORD>>>");
                }
                else if (name.EndsWith("token", StringComparison.OrdinalIgnoreCase) && forlog)
                {
                    sb.Append("<<<TOKEN>>>");
                }
                else
                {
                    sb.Append(Utils.UrlEncode(value.ToString()));
                }
            };
        
            for (int i = 0; i < ps.Length; i += 2)
            {
                var name = ps[i] as string;
                var value = ps[i + 1];
                if (name == null) throw new ArgumentException("parameter name must be a non-null string");
                if (value != null)
                {
                    // string is excluded because it implements IEnumerable and would otherwise be
                    // split into characters.
                    if (!(value is string) && value is IEnumerable enumerable)
                    {
                        var aname = name + "[]";
                        foreach (var v in enumerable)
                        {
                            AppendParam(aname, v);
                        }
                    }
                    else
                    {
                        AppendParam(name, value);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
