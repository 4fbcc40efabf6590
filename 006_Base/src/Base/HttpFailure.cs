namespace Base;

/// <summary>Reports failed HTTP requests to whoever listens.</summary>
public static class HttpFailure
{
    public static event Action<string, Exception> Failed;

    /// <summary>
    /// Nothing happens when there are no subscribers. Handlers run on the caller's thread.
    /// </summary>
    public static void Notify(string url, Exception ex) => Failed?.Invoke(url, ex);
}
