/*
 * Base class for HTTP JSON service clients. It builds the versioned base URL once and posts JSON
 * bodies to endpoints under it, turning every outcome, including exceptions, into a Result.
 * Subclasses can override DefaultParams to change the timeout or query string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Base;

namespace Zalsabex.ServiceProxies
{
    /// <summary>
    /// A client of one of the vendor's JSON services: requests go to BASE/VERSION/ENDPOINT, and an
    /// answer is a JSON object whose "status" is "Success" or names the failure.
    /// </summary>
    public class BaseProxy
    {
        readonly string _baseurl;
        readonly string _servicename;
        readonly Func<string> _environment;

        public BaseProxy(string default_baseurl, int version, string servicename, Func<string> override_baseurl, Func<string> environment, string baseurl)
        {
            _baseurl = (baseurl ?? override_baseurl?.Invoke() ?? default_baseurl).TrimEnd('/') + "/" + version + "/";
            _servicename = servicename;
            _environment = environment;
        }

        protected virtual EasyHttp.Params DefaultParams()
        {
            var p = new EasyHttp.Params { TimeOut = TimeSpan.FromSeconds(30) };
            // The environment is read on each request, so a change applies without building a new
            // proxy; null or empty adds no query.
            var env = _environment?.Invoke();
            if (!string.IsNullOrEmpty(env))
                p.UrlQueryString = new Dictionary<string, string> { { "environment", env } };
            return p;
        }

        protected async Task<Result<JDictionary>> PostJSON(string endpoint, JDictionary body, CancellationToken ctok = default)
        {
            var p = DefaultParams();
            p.Url = _baseurl + endpoint;
            p.Content = EasyHttp.ContentFromJSON(body);
            try
            {
                using var res = await EasyHttp.PostAsync(p, ctok);
                // Known HTTP failure codes map to Status values before the body is read; any other
                // non-200 code gives UnexpectedError.
                if (res.StatusCode == 401 || res.StatusCode == 403) return Status.Unauthorized;
                if (res.StatusCode == 404) return Status.NotFound;
                if (res.StatusCode == 503) return Status.ServiceUnavailable;
                if (res.StatusCode != 200)
                    return new Result<JDictionary>(Status.UnexpectedError, $"[{_servicename}] HTTP {res.StatusCode}");
                var j = await res.GetJDictionaryAsync();
                var status = j.GetOptString("status");
                // A 200 body with no status, or with Success, is returned whole; any other status
                // becomes a failure carrying the body's message.
                return status == null || status == Status.Success ? j : new Result<JDictionary>(new Status(status), j.GetOptString("message"));
            }
            catch (FormatException e)
            {
                // FormatException becomes InvalidRemoteData; every other exception, cancellation
                // included, is logged and returned as NetworkError.
                return new Result<JDictionary>(Status.InvalidRemoteData, e.Message);
            }
            catch (Exception e)
            {
                Log.WriteDebug("[{0}] {1} failed: {2}", _servicename, endpoint, e.Message);
                return new Result<JDictionary>(Status.NetworkError, e.Message);
            }
        }
    }
}
