/*
 * Reads caching headers from a WebResponse. The ETag is overwritten only when non-empty, and
 * max-age is taken from Cache-Control.
 */
using System.Net;

namespace Base;

public static class HttpUtils
{
    public static void GetETag(WebResponse response, ref string etag)
    {
        var e = response.Headers["ETag"];
        if (!string.IsNullOrEmpty(e))
            etag = e;
    }

    public static void GetCacheControlExpiration(WebResponse response, out TimeSpan? max_age)
    {
        max_age = null;
        var cc = response.Headers["Cache-Control"];
        if (cc == null) return;
        foreach (var part in cc.Split(','))
        {
            var p = part.Trim();
            // Substring(8) skips "max-age=". The last valid max-age wins, so "no-cache,
            // max-age=60" gives 60 seconds.
            if (p.StartsWith("max-age=", StringComparison.OrdinalIgnoreCase) && int.TryParse(p.Substring(8), out var secs))
                max_age = TimeSpan.FromSeconds(secs);
        }
    }
}
