/*
 * Bulk add and remove extensions for sets, lists and queues, min/max removal for SortedSet, and
 * conditional capacity trimming. Also defines HashedQueue, a FIFO queue paired with a hash set for
 * constant-time membership tests, and a plain language descriptor.
 */
using System.Collections;

namespace System.Collections.Generic;

public static class Extensions
{
    const double LOADFACTOR = 0.9;

    public static string CommaSeparate(this IEnumerable<string> s) { return string.Join(", ", s); }

    public static void AddAll<T>(this HashSet<T> self, IEnumerable<T> items) { foreach (var i in items) self.Add(i); }
    public static void RemoveAll<T>(this HashSet<T> self, IEnumerable<T> items) { foreach (var i in items) self.Remove(i); }

    public static void AddAll<T>(this IList<T> l, IEnumerable<T> e) { foreach (var i in e) l.Add(i); }
    public static void AddAll<T>(this Queue<T> q, IEnumerable<T> e) { foreach (var i in e) q.Enqueue(i); }

    public static void AddAll<T>(this SortedSet<T> self, IEnumerable<T> items) { foreach (var i in items) self.Add(i); }
    public static void RemoveAll<T>(this SortedSet<T> self, IEnumerable<T> items) { foreach (var i in items) self.Remove(i); }
    /// <summary>
    /// On an empty set, Min is default(T), and that value is returned.
    /// </summary>
    public static T DeleteMin<T>(this SortedSet<T> self) { var ret = self.Min; self.Remove(ret); return ret; }
    public static T DeleteMax<T>(this SortedSet<T> self) { var ret = self.Max; self.Remove(ret); return ret; }

    public static void TrimExcessIfNeeded<T,U>(this Dictionary<T,U> self) { 
        // Trims only when the fill ratio is below 0.9: for example, 50 of 100 slots trims but 95
        // does not. An empty, zero-capacity collection gives 0/0, which is NaN and compares false,
        // so nothing happens.
        if (((double)self.Count/(double)self.Capacity) < LOADFACTOR)
            self.TrimExcess(); 
    }
    public static void TrimExcessIfNeeded<T>(this HashSet<T> self) { 
        if (((double)self.Count/(double)self.Capacity) < LOADFACTOR)
            self.TrimExcess(); 
    }
}


public class HashedQueue<T> : IEnumerable<T>
{
    HashSet<T> _hash;
    Queue<T> _queue = new();

    public HashedQueue() { _hash = new(); }
    public HashedQueue(IEqualityComparer<T> comparer) { _hash = new(comparer); }

    public int    Count => _queue.Count;

    /// <summary>
    /// Without allow_duplicates, an item already present, as judged by the set's comparer, is
    /// refused and false is returned, leaving the queue unchanged.
    /// </summary>
    public bool Enqueue(T item, bool allow_duplicates=false) { if(!allow_duplicates && Contains(item)) return false; _hash.Add(item); _queue.Enqueue(item); return true; }
    public T    Dequeue() { var item = _queue.Dequeue(); _hash.Remove(item); return item; }
    public T    Peek() { return _queue.Peek(); }
    public void Clear() { _hash.Clear(); _queue.Clear(); }

    public bool Contains(T item) { return _hash.Contains(item); }
    IEnumerator<T> IEnumerable<T>.GetEnumerator() { return _queue.GetEnumerator(); }
    /// <summary>
    /// Enumeration walks the queue in FIFO order without dequeuing anything.
    /// </summary>
    public IEnumerator             GetEnumerator() { return _queue.GetEnumerator(); }
}

public class Language
{
    public string KeyName  { get; set; }
    public string DisplayName        { get; set; }
    public string DisplayNativeName  { get; set; }
    public string Tag                { get; set; }
    public bool Beta                { get; set; }
}
