using System.Net;
using System.Runtime.CompilerServices;

namespace Base;

/// <summary>A Result that carries a value when it is a success.</summary>
public class Result<T> : Result
{
    public T Value { get; }

    public Result(T value) : base(Status.Success) { Value = value; }
    public Result(Status status) : base(status) { }
    public Result(Status status, string errortext) : base(status, errortext) { }
    public Result(Result result) : base(result) { }

    public static implicit operator Result<T>(T value) => new Result<T>(value);
    public static implicit operator Result<T>(Status s) => new Result<T>(s);
}

public enum TelemetryLevel { Debug, Info, Warning, Error, Critical }

/// <summary>How RAATServer.ConnectOrStartAndWaitForExit got a RAATServer: it started one or connected to a running one.</summary>
public enum RAATStartStatus { Started, Connected }

public class SingleLinkNode<T>
{
    public SingleLinkNode<T> Next;
    public T Item;
}

public static class EmptyArray<T>
{
    public static readonly T[] Instance = new T[0];
}

public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
{
    public bool Equals(T x, T y) => ReferenceEquals(x, y);
    public int GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
}

public static class TaskExtensions
{
    /// <summary>Lets a task run on without awaiting it; a failure is logged.</summary>
    public static void Forget(this Task t)
    {
        t.ContinueWith(x => Log.WriteException("forgotten task failed", x.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
}

/// <summary>Reports failed HTTP requests to whoever listens.</summary>
public static class HttpFailure
{
    public static event Action<string, Exception> Failed;

    public static void Notify(string url, Exception ex) => Failed?.Invoke(url, ex);
}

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
            if (p.StartsWith("max-age=", StringComparison.OrdinalIgnoreCase) && int.TryParse(p.Substring(8), out var secs))
                max_age = TimeSpan.FromSeconds(secs);
        }
    }
}

/// <summary>Performance timing: nested named scopes per thread, logged when they end.</summary>
public static class PT
{
    [ThreadStatic] static Stack<KeyValuePair<string, DateTime>> _scopes;

    public static bool Enabled { get; set; }

    public static void Start(string name) => (_scopes ??= new()).Push(new(name, DateTime.UtcNow));

    public static void End()
    {
        if (_scopes == null || _scopes.Count == 0) return;
        var s = _scopes.Pop();
        if (Enabled)
            Log.WriteTrace("[PT] {0}: {1} ms", s.Key, (DateTime.UtcNow - s.Value).TotalMilliseconds);
    }
}

/// <summary>Address rules for SOOD packets.</summary>
public static class SoodUtils
{
    public static bool IsUnspecifiedSource(IPAddress a) =>
        a == null || a.Equals(IPAddress.Any) || a.Equals(IPAddress.IPv6Any) || a.Equals(IPAddress.IPv6None);

    /// <summary>A reply may not go to an unspecified, broadcast or multicast address, nor to loopback unless the query came from this machine.</summary>
    public static bool IsBadReplyDestination(IPAddress a, bool originated_from_localhost)
    {
        if (IsUnspecifiedSource(a) || a.Equals(IPAddress.Broadcast)) return true;
        if (a.IsIPv6Multicast) return true;
        if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && (a.GetAddressBytes()[0] & 0xf0) == 0xe0) return true;
        return IPAddress.IsLoopback(a) && !originated_from_localhost;
    }
}

/// <summary>Starts this program again once the current process has exited.</summary>
public static class Restart
{
    public static void RestartAppAfterShutdown()
    {
        var exe = Utils.ApplicationStartupExePath;
        var pid = System.Diagnostics.Process.GetCurrentProcess().Id;
        var args = string.Join(" ", CommandLine.Args.Select(a => "'" + a.Replace("'", "'\\''") + "'"));
        var run = OperatingSystem.IsWindows() ? "\"" + exe + "\" " + string.Join(" ", CommandLine.Args)
                : (Type.GetType("Mono.Runtime") != null ? "mono " : "") + "'" + exe + "' " + args;
        var script = OperatingSystem.IsWindows()
            ? $"/c \"(for /l %i in (0) do (tasklist /fi \"PID eq {pid}\" | find \"{pid}\" >nul || exit)) & start \"\" {run}\""
            : $"-c \"while kill -0 {pid} 2>/dev/null; do sleep 0.2; done; exec {run.Replace("\"", "\\\"")}\"";
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(OperatingSystem.IsWindows() ? "cmd.exe" : "/bin/sh", script)
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            WorkingDirectory = Utils.ApplicationStartupPath
        });
    }
}

public static class EnumerableExtensions
{
    public static HashSet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);

    /// <summary>The items in consecutive lists of at most size items.</summary>
    public static IEnumerable<List<T>> Partition<T>(this IEnumerable<T> items, int size)
    {
        var part = new List<T>(size);
        foreach (var i in items)
        {
            part.Add(i);
            if (part.Count == size) { yield return part; part = new List<T>(size); }
        }
        if (part.Count > 0) yield return part;
    }
}

/// <summary>Stored data was written by a newer version of its format than this code reads.</summary>
public class InvalidVersionException : Exception
{
    public InvalidVersionException(string message) : base(message) { }
}
