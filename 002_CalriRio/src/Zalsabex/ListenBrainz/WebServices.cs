/*
 * Submits listens to ListenBrainz and checks user tokens over HTTP with JSON bodies. The submit
 * methods build a track_metadata dictionary with BuildTrackMetadata, or take a list the caller has
 * built, and wrap it in a listen_type/payload envelope. SubmitListens encodes that envelope, posts
 * it through QueryAsync, and turns the status code and rate-limit headers into a SubmitResult.
 * ValidateToken and GetUserInformation both query validate-token and report a UserInfo or
 * Status.UnexpectedError through a callback. The only shared state is UserToken, which QueryAsync
 * reads on every call to build the Authorization header, so it must be set before a request
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Base;
using Eldelin;
using Zalsabex.LastFm;

namespace Zalsabex.ListenBrainz
{
    /// <summary>
    /// ListenBrainz API client for submitting listens.
    /// </summary>
    public class WebServices
    {
        /// <summary>
        /// Base address that QueryAsync joins with an endpoint name by plain concatenation, so the
        /// trailing slash is needed.
        /// </summary>
        private const string APIURL = "https://api.listenbrainz.org/1/";

        /// <summary>
        /// User token for authenticated API calls.
        /// </summary>
        public string UserToken { get; set; }

        /// <summary>
        /// A null or empty token is allowed; QueryAsync then sends requests without an
        /// Authorization header.
        /// </summary>
        public WebServices(string userToken = null)
        {
            // Held in the public property, so callers and ValidateToken can replace it later and
            // later requests pick up the new value.
            this.UserToken = userToken;
        }

        /// <summary>
        /// Validates a ListenBrainz user token via the validate-token endpoint.
        /// </summary>
        public void ValidateToken(string token, ResultCallback<UserInfo> cb)
        {
            Log.WriteDebug("ListenBrainz ValidateToken called");
            // Captured on the caller's thread before the work is queued, so both the success and
            // the failure callbacks are posted back to this context instead of running on a pool
            // thread.
            var cx = CallingThread.Current;

            System.Threading.ThreadPool.QueueUserWorkItem(async (object d) =>
            {
                Log.WriteDebug("ListenBrainz ValidateToken: starting async work");
                // Saved so the previous token can be put back if the candidate token is rejected
                // or the request throws.
                var origToken = this.UserToken;
                try
                {
                    // Temporarily set token for this auth request
                    this.UserToken = token;

                    Log.WriteDebug("ListenBrainz ValidateToken: about to query API");

                    // QueryAsync reads UserToken at this moment, so the assignment above is what
                    // makes this request carry the candidate token.
                    using (var result = await QueryAsync(System.Net.Http.HttpMethod.Get, "validate-token"))
                    {
                        Log.WriteDebug($"ListenBrainz ValidateToken: got response with status {result.StatusCode}");

                        if (result.StatusCode == 200)
                        {
                            var body = await result.GetStringAsync();
                            Log.WriteDebug("ListenBrainz ValidateToken: response body = " + body);
                            try
                            {
                                var obj = JSON.JsonDecode(body) as JDictionary;
                                // All of these checks must pass: the body decodes to a dictionary,
                                // "valid" is a bool whose value is true, and "user_name" is
                                // present; anything else falls through to the error callback.
                                if (obj != null && obj.ContainsKey("valid") && obj["valid"] is bool && (bool)obj["valid"] && obj.ContainsKey("user_name"))
                                {
                                    // The response supplies only a user name, so Username and Name
                                    // both get it, and a user_name that is not a string ends up as
                                    // null in both fields.
                                    var info = new UserInfo
                                    {
                                        Username = obj["user_name"] as string,
                                        Name = obj["user_name"] as string
                                    };
                                    // On success the candidate token stays as the instance token,
                                    // so later submit calls authenticate with it.
                                    this.UserToken = token;
                                    Log.WriteDebug("ListenBrainz ValidateToken: validation successful, posting success callback");
                                    cx.Post(() => cb(info));
                                    // Returning here skips the token restore and error callback
                                    // below, which only run on a path that did not succeed.
                                    return;
                                }
                                else
                                {
                                    Log.WriteWarning("ListenBrainz ValidateToken: JSON response did not contain valid=true or user_name");
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteError("error parsing validate-token response from ListenBrainz: {0}", ex.ToString());
                            }
                        }
                        else
                        {
                            // The body is read only so it can be logged with the status code; the
                            // outcome is the same error callback as a bad 200 body.
                            var body = await result.GetStringAsync();
                            Log.WriteError($"ListenBrainz validate-token failed (HTTP {result.StatusCode}): {body}");
                        }
                    }

                    // Reached for a non-200 status, a body that fails the checks, or a parse
                    // exception, and each case puts the earlier token back.
                    this.UserToken = origToken;
                    Log.WriteDebug("ListenBrainz ValidateToken: posting error callback");
                    cx.Post(() => cb(Status.UnexpectedError));
                }
                catch (Exception ex)
                {
                    Log.WriteException("Exception validating ListenBrainz token", ex);
                    this.UserToken = origToken;
                    // Covers failures of the request itself, such as a timeout or a network error;
                    // the token is restored here as well.
                    cx.Post(() => cb(Status.UnexpectedError));
                }
            });
        }

        /// <summary>
        /// Gets user information from the validate-token endpoint.
        /// </summary>
        public async void GetUserInformation(ResultCallback<UserInfo> cb)
        {
            // Uses whatever UserToken is already set and logs only its length, with 0 meaning no
            // token and therefore no Authorization header.
            Log.WriteDebug("ListenBrainz GetUserInformation called with token length: {0}", UserToken?.Length ?? 0);

            try
            {
                // Queries the same endpoint as ValidateToken, but without changing the token and
                // without a captured context.
                using (var result = await QueryAsync(System.Net.Http.HttpMethod.Get, "validate-token"))
                {
                    Log.WriteDebug($"ListenBrainz GetUserInformation: got response with status {result.StatusCode}");

                    if (result.StatusCode == 200)
                    {
                        var body = await result.GetStringAsync();
                        Log.WriteDebug("ListenBrainz GetUserInformation: response body = " + body);
                        try
                        {
                            var obj = JSON.JsonDecode(body) as JDictionary;
                            if (obj != null && obj.ContainsKey("valid") && obj["valid"] is bool && (bool)obj["valid"] && obj.ContainsKey("user_name"))
                            {
                                var info = new UserInfo
                                {
                                    Username = obj["user_name"] as string,
                                    Name = obj["user_name"] as string
                                };
                                Log.WriteDebug("ListenBrainz GetUserInformation: success, calling callback");
                                // The callback runs directly on whatever thread resumes after the
                                // awaits, unlike ValidateToken, which posts it to the caller's
                                // context.
                                cb(info);
                                return;
                            }
                            else
                            {
                                Log.WriteWarning("ListenBrainz GetUserInformation: JSON response did not contain valid=true or user_name");
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WriteError("error parsing user info from ListenBrainz: {0}", ex.ToString());
                        }
                    }
                    else
                    {
                        Log.WriteError($"ListenBrainz GetUserInformation failed (HTTP {result.StatusCode})");
                    }
                }

                Log.WriteDebug("ListenBrainz GetUserInformation: calling error callback");
                // Reached for a non-200 status or a body without valid=true and user_name.
                cb(Status.UnexpectedError);
            }
            catch (Exception ex)
            {
                Log.WriteException("Exception getting ListenBrainz user info", ex);
                cb(Status.UnexpectedError);
            }
        }

        /// <summary>
        /// Builds the inner track_metadata dictionary shared by all listen types.
        /// </summary>
        static JDictionary BuildTrackMetadata(string callerLabel, string artistName, string trackName, string releaseName, int? durationSeconds, string recordingMbid, List<string> artistMbids, string releaseMbid)
        {
            // artist_name and track_name are always written, even when null; every other field is
            // added only when it has a value.
            var trackMetadata = new JDictionary();
            trackMetadata["artist_name"] = artistName;
            trackMetadata["track_name"] = trackName;

            if (!string.IsNullOrEmpty(releaseName))
                trackMetadata["release_name"] = releaseName;

            var additionalInfo = new JDictionary();

            if (!string.IsNullOrEmpty(recordingMbid))
                additionalInfo["recording_mbid"] = recordingMbid;

            // A null or empty list leaves artist_mbids out entirely rather than sending an empty
            // array.
            if (artistMbids != null && artistMbids.Count > 0)
            {
                var arr = new JList();
                foreach (var mbid in artistMbids)
                    arr.Add(mbid);
                additionalInfo["artist_mbids"] = arr;
            }

            if (!string.IsNullOrEmpty(releaseMbid))
                additionalInfo["release_mbid"] = releaseMbid;

            if (durationSeconds.HasValue)
                additionalInfo["duration_ms"] = durationSeconds.Value * 1000;

            // This is set on every call, so additional_info always has at least one key and is
            // always attached below.
            additionalInfo["submission_client"] = "Zalsabex";
            if (Debug.Version != null)
                additionalInfo["submission_client_version"] = Debug.Version.DisplayValue;

            // Missing values are logged as the text "null" so each entry has the same shape
            // whether or not MusicBrainz IDs were supplied.
            Log.WriteInfo("[listenbrainz] {0}, submission_client=Zalsabex, submission_client_version={1}, recording_mbid={2}, artist_mbids={3}, release_mbid={4}",
                callerLabel,
                Debug.Version?.DisplayValue ?? "(null)",
                string.IsNullOrEmpty(recordingMbid) ? "null" : recordingMbid,
                artistMbids != null && artistMbids.Count > 0 ? string.Join(",", artistMbids) : "null",
                string.IsNullOrEmpty(releaseMbid) ? "null" : releaseMbid);

            if (additionalInfo.Count > 0)
                trackMetadata["additional_info"] = additionalInfo;

            return trackMetadata;
        }

        /// <summary>
        /// Wraps a track_metadata dictionary in the single-listen envelope and submits it.
        /// </summary>
        async Task<SubmitResult> SubmitSingleListen(string listenType, long? listenedAt, JDictionary trackMetadata)
        {
            var listenDict = new JDictionary();
            // A null timestamp leaves listened_at out, which is how the playing_now listen is
            // sent.
            if (listenedAt.HasValue)
            {
                listenDict["listened_at"] = listenedAt.Value;
            }
            listenDict["track_metadata"] = trackMetadata;

            // The listen goes into a list of one element, because the envelope's payload is always
            // a list, even for a single listen.
            var listens = new JList();
            listens.Add(listenDict);

            var payload = new JDictionary();
            payload["listen_type"] = listenType;
            payload["payload"] = listens;

            return await SubmitListens(payload);
        }

        /// <summary>
        /// Submits a "playing now" listen (no listened_at timestamp).
        /// Used to update ListenBrainz's current-listen display without polluting listening history.
        /// </summary>
        public System.Threading.Tasks.Task<SubmitResult> SubmitPlayingNow(string artistName, string trackName, string releaseName = null,
            string recordingMbid = null, List<string> artistMbids = null, string releaseMbid = null)
        {
            // Duration is passed as null, so a playing-now listen never carries duration_ms.
            var trackMetadata = BuildTrackMetadata("SubmitPlayingNow", artistName, trackName, releaseName, null, recordingMbid, artistMbids, releaseMbid);
            return SubmitSingleListen("playing_now", null, trackMetadata);
        }

        /// <summary>
        /// Submits a single listen.
        /// </summary>
        /// <param name="listenedAt">Unix timestamp when track was listened</param>
        /// <param name="artistName">Artist name</param>
        /// <param name="trackName">Track title</param>
        /// <param name="releaseName">Album/release name (optional)</param>
        /// <param name="durationSeconds">Track duration in seconds (optional, will be converted to ms)</param>
        /// <param name="recordingMbid">MusicBrainz recording ID (optional)</param>
        /// <param name="artistMbids">MusicBrainz artist IDs (optional)</param>
        /// <param name="releaseMbid">MusicBrainz release ID (optional)</param>
        /// <returns>SubmitResult indicating success and rate limit information</returns>
        public System.Threading.Tasks.Task<SubmitResult> SubmitSingle(long listenedAt, string artistName, string trackName,
            string releaseName = null, int? durationSeconds = null, string recordingMbid = null,
            List<string> artistMbids = null, string releaseMbid = null)
        {
            // The listen type is "single" and the timestamp is always present, because listenedAt
            // is not nullable here.
            var trackMetadata = BuildTrackMetadata("SubmitSingle", artistName, trackName, releaseName, durationSeconds, recordingMbid, artistMbids, releaseMbid);
            return SubmitSingleListen("single", listenedAt, trackMetadata);
        }

        /// <summary>
        /// Submits multiple tracks in a batch.
        /// </summary>
        /// <param name="listens">List of track metadata dictionaries with listened_at</param>
        /// <returns>SubmitResult indicating success and rate limit information</returns>
        public async Task<SubmitResult> SubmitBatch(JList listens)
        {
            // Nothing is sent for a null or empty list; the caller gets a failure with RateLimit
            // null, the same shape as an exception in SubmitListens.
            if (listens == null || listens.Count == 0)
            {
                return new SubmitResult { Success = false, RateLimit = null };
            }

            // Truncate batch to 50 items if needed (ListenBrainz limit)
            if (listens.Count > 50)
            {
                // Listens after the 50th are dropped, not queued: for 73 listens, items 0 to 49
                // are sent and the other 23 appear only in this log line.
                Log.WriteWarning("ListenBrainz batch submission truncated from {0} to 50 listens", listens.Count);
                // A new list is built, so the caller's list keeps all of its items.
                var truncated = new JList();
                for (int i = 0; i < 50; i++)
                {
                    truncated.Add(listens[i]);
                }
                listens = truncated;
            }

            var payload = new JDictionary();
            // The elements are sent unchanged, so each must already hold its own listened_at and
            // track_metadata.
            payload["listen_type"] = "single";
            payload["payload"] = listens;

            return await SubmitListens(payload);
        }

        /// <summary>
        /// Internal method to submit listens to the API.
        /// </summary>
        private async Task<SubmitResult> SubmitListens(JDictionary payload)
        {
            try
            {
                string json = JSON.JsonEncode(payload, false);

                using (var result = await QueryAsync(System.Net.Http.HttpMethod.Post, "submit-listens", json))
                {
                    // Parse rate limit headers
                    var rateLimit = new RateLimitInfo();

                    // Each header is parsed whatever the status code; a missing or non-integer
                    // value leaves that field unset instead of failing the submission.
                    if (result.Headers["X-RateLimit-Remaining"] != null && int.TryParse(result.Headers["X-RateLimit-Remaining"], out int remaining))
                        rateLimit.Remaining = remaining;

                    if (result.Headers["X-RateLimit-Limit"] != null && int.TryParse(result.Headers["X-RateLimit-Limit"], out int limit))
                        rateLimit.Limit = limit;

                    if (result.Headers["X-RateLimit-Reset-In"] != null && int.TryParse(result.Headers["X-RateLimit-Reset-In"], out int resetIn))
                        rateLimit.ResetInSeconds = resetIn;

                    // ListenBrainz returns HTTP 200 on success
                    if (result.StatusCode == 200)
                    {
                        // Warn if rate limit is low
                        if (rateLimit.Remaining.HasValue && rateLimit.Remaining.Value < 10)
                        {
                            // The threshold is strict, so 9 remaining logs a warning and 10 does
                            // not.
                            Log.WriteWarning("ListenBrainz rate limit low: {0} requests remaining", rateLimit.Remaining.Value);
                        }

                        // Only an exact 200 counts as success; any other status, including other
                        // 2xx codes, goes to the failure branch.
                        return new SubmitResult { Success = true, RateLimit = rateLimit };
                    }
                    else
                    {
                        // Error response
                        var content = await result.GetStringAsync();
                        Log.WriteError($"ListenBrainz submit-listens failed (HTTP {result.StatusCode}): {content}");
                        // A failed response still returns the parsed rate-limit values, so the
                        // caller can see ResetInSeconds after a refusal.
                        return new SubmitResult { Success = false, RateLimit = rateLimit };
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteException("Exception submitting to ListenBrainz", ex);
                // RateLimit is null here because no response headers were read.
                return new SubmitResult { Success = false, RateLimit = null };
            }
        }

        /// <summary>
        /// Makes an HTTP request to the ListenBrainz API.
        /// </summary>
        /// <param name="method">HTTP method</param>
        /// <param name="endpoint">API endpoint (e.g., "submit-listens", "validate-token")</param>
        /// <param name="jsonContent">JSON payload for POST requests (optional)</param>
        /// <returns>HTTP result</returns>
        private System.Threading.Tasks.Task<IHttpResult> QueryAsync(System.Net.Http.HttpMethod method, string endpoint, string jsonContent = null)
        {
            // The endpoint is appended as given, so it must not start with a slash.
            string url = APIURL + endpoint;

            // Build custom headers with Authorization
            Dictionary<string, string> customHeaders = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(UserToken))
            {
                // The "Token " prefix comes before the raw token, and the header is skipped
                // entirely when no token is set.
                customHeaders["Authorization"] = "Token " + UserToken;
            }

            // GET calls pass no jsonContent and so send no body; POST calls send it as
            // application/json, and every request has a 30-second timeout.
            return Base.EasyHttp.QueryAsync(method, new Base.EasyHttp.Params
            {
                Url = url,
                UserAgent = Eldelin.UserAgentStrings.ZalsabexExternal,
                TimeOut = TimeSpan.FromSeconds(30),
                Content = jsonContent != null ? Base.EasyHttp.ContentFromString(jsonContent, "application/json") : null,
                Headers = customHeaders
            });
        }
    }
}
