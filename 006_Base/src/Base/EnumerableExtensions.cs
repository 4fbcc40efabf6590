/*
 * Converts sequences into sets and splits them lazily into chunks.
 */
namespace Base;

public static class EnumerableExtensions
{
    public static HashSet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);

    /// <summary>The items in consecutive lists of at most size items.</summary>
    public static IEnumerable<List<T>> Partition<T>(this IEnumerable<T> items, int size)
    {
        // Each full chunk is yielded and then replaced rather than cleared, so callers can keep
        // it. For example, 5 items with size 2 give chunks of 2, 2 and 1.
        var part = new List<T>(size);
        foreach (var i in items)
        {
            part.Add(i);
            if (part.Count == size) { yield return part; part = new List<T>(size); }
        }
        if (part.Count > 0) yield return part;
    }
}
