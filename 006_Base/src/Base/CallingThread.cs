namespace Base;

/// <summary>
/// The execution context of the calling code: work posted to it runs on the thread's
/// SynchronizationContext when it has one, else on the thread pool. Timers fire through Post,
/// so they fire even while the thread that set them is blocked.
/// </summary>
public sealed class CallingThread
{
    readonly SynchronizationContext _cx;

    CallingThread(SynchronizationContext cx) { _cx = cx; }

    /// <summary>
    /// This captures the context of the calling thread at this moment. If that thread has none,
    /// everything posted later runs on the thread pool.
    /// </summary>
    public static CallingThread Current => new CallingThread(SynchronizationContext.Current);

    /// <param name="description">names the work in the log when it fails</param>
    public void Post(Action a, string description = null, object unused = null)
    {
        if (_cx != null)
            _cx.Post(_ => _Run(a, description), null);
        else
            ThreadPool.QueueUserWorkItem(_ => _Run(a, description));
    }

    static void _Run(Action a, string description = null)
    {
        // Failures are logged and swallowed, so a throwing action never escapes onto the pool
        // thread or the context's loop.
        try { a(); }
        catch (Exception e) { Log.WriteException("[callingthread] unhandled exception in " + (description ?? "posted work"), e); }
    }

    public void DoThreadPoolWork(Action<CallingThread> work)
    {
        // The work itself runs on the pool. It receives this object so it can post results back to
        // the captured context.
        ThreadPool.QueueUserWorkItem(_ => _Run(() => work(this)));
    }

    public IDisposable AddOneShotTimer(TimeSpan delay, Action a) => AddOneShotTimer((int)Math.Max(0, delay.TotalMilliseconds), a);

    public IDisposable AddOneShotTimer(int delay_ms, Action a, string description = null)
    {
        Timer t = null;
        // The timer is created stopped and started by Change, so t is assigned before the callback
        // can run and dispose it. Disposing first makes the timer fire once.
        t = new Timer(_ => { t.Dispose(); Post(a, description); }, null, Timeout.Infinite, Timeout.Infinite);
        t.Change(Math.Max(0, delay_ms), Timeout.Infinite);
        return t;
    }

    /// <summary>Calls f every interval until it returns true.</summary>
    public IDisposable AddPeriodicTimer(int interval_ms, Func<bool> f)
    {
        Timer t = null;
        // interval_ms is both the first delay and the period. f runs through Post, on the captured
        // context, so slow calls can leave ticks queued behind each other.
        t = new Timer(_ => Post(() => { if (f()) t.Dispose(); }), null, interval_ms, interval_ms);
        return t;
    }
}

/// <summary>An event whose handlers are each called on the CallingThread that added them.</summary>
public struct CallingThreadEvent<T> where T : Delegate
{
    /// <summary>
    /// Because this is a struct, a copy holds its own list reference. Handlers added through a copy
    /// are not seen by the original.
    /// </summary>
    List<KeyValuePair<T, CallingThread>> _handlers;

    public void Add(T handler)
    {
        // Copy-on-write: a new list replaces the old one, so Invoke can walk a snapshot without
        // taking the lock.
        lock (_Lock)
            _handlers = new List<KeyValuePair<T, CallingThread>>(_handlers ?? []) { new(handler, CallingThread.Current) };
    }

    public void Remove(T handler)
    {
        lock (_Lock)
        {
            if (_handlers == null) return;
            var l = new List<KeyValuePair<T, CallingThread>>(_handlers);
            // Only the first match is removed; a handler added twice needs two Remove calls.
            var i = l.FindIndex(x => x.Key == handler);
            if (i >= 0) l.RemoveAt(i);
            _handlers = l;
        }
    }

    public void Invoke(Action<T> call)
    {
        // The reference is read once, so handlers added or removed during this call do not affect
        // it.
        var hs = _handlers;
        if (hs == null) return;
        foreach (var h in hs)
        {
            var handler = h.Key;
            h.Value.Post(() => call(handler));
        }
    }

    /// <summary>
    /// Static in a generic type, so there is one lock per T, shared by all events of that T.
    /// </summary>
    static readonly object _Lock = new();
}

public static class ThreadUtil
{
    public static bool DebugMode { get; set; }

    public static void QueueUserWorkItem(WaitCallback cb) => ThreadPool.QueueUserWorkItem(cb);
}
