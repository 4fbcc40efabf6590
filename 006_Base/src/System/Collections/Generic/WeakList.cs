#nullable enable
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace System.Collections.Generic;

/// <summary>
/// A list implementation that holds weak references to its items,
/// allowing garbage collection of objects that are no longer strongly referenced.
/// </summary>
public class WeakList<T> : IEnumerable<T> where T : class
{
    /// <summary>
    /// Dead references stay until Compact runs, so the entry count can exceed LiveCount.
    /// </summary>
    private List<WeakReference> _list = new();
    private const int MaxOpCount = 50;
    private int _opcount;

    /// <summary>
    /// Clears all items from the list.
    /// </summary>
    public void Clear()
    {
        _list.Clear();
    }

    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="item">The item to add.</param>
    public void Add(T item)
    {
        _list.Add(new WeakReference(item));
        _AutoCompact();
    }

    /// <summary>
    /// Removes an item from the list.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True if the item was removed, false if it was not found.</returns>
    public bool Remove(T item)
    {
        foreach (var wr in _list) {
            // Reference comparison, not Equals; only the first match is removed.
            if (wr.Target == item) {
                // The method returns right after, so the enumerator never moves past the changed
                // list.
                _list.Remove(wr);
                _AutoCompact();
                return true;
            }
        }
        return false;
    }

    private void _AutoCompact()
    {
        // Every 50th Add or successful Remove compacts, bounding dead entries without a scan on
        // each call.
        if (++_opcount == MaxOpCount) {
            Compact();
            _opcount = 0;
        }
    }

    /// <summary>
    /// Removes dead references from the list.
    /// </summary>
    public void Compact()
    {
        _list = _list.Where(x => x.IsAlive).ToList();
    }

    /// <summary>
    /// Gets the number of items in the list that are still alive.
    /// </summary>
    public int LiveCount
    {
        get
        {
            int count = 0;
            foreach (var wr in _list) {
                if (wr.IsAlive)
                    count++;
            }
            return count;
        }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the list.
    /// Dead references are skipped.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        foreach (var wr in _list) {
            // Target is read once: a second read could find it collected.
            var target = wr.Target;
            if (target is not null)
                yield return (T)target;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        using var enumerator = GetEnumerator();
        while (enumerator.MoveNext())
            yield return enumerator.Current;
    }
}
