#nullable enable
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace System.Collections.Generic;

/// <summary>
/// A dictionary that holds weak references to its values,
/// allowing garbage collection of objects that are no longer strongly referenced.
/// </summary>
public class WeakValueDictionary<K, V> where V : class
{
    /// <summary>
    /// Keys stay after their value is collected. Only Compact, Remove or Clear drop them.
    /// </summary>
    private Dictionary<K, WeakReference> _dict = new();

    /// <summary>
    /// Adds a key-value pair to the dictionary, storing the value as a weak reference.
    /// </summary>
    /// <param name="key">The key to add.</param>
    /// <param name="value">The value to store as a weak reference.</param>
    public void Add(K key, V value)
    {
        // Throws on an existing key even if its value was collected; the indexer setter overwrites
        // instead.
        _dict.Add(key, new WeakReference(value));
    }

    /// <summary>
    /// Gets an enumerable collection of all alive (non-collected) values in the dictionary.
    /// </summary>
    public IEnumerable<V> Values
    {
        get
        {
            // Collected values are skipped; order follows the underlying dictionary.
            foreach (var kvp in _dict) {
                var target = kvp.Value.Target;
                if (target != null) {
                    yield return (V)target;
                }
            }
        }
    }

    /// <summary>
    /// Removes a key-value pair from the dictionary.
    /// </summary>
    /// <param name="key">The key to remove.</param>
    public void Remove(K key)
    {
        _dict.Remove(key);
    }

    /// <summary>
    /// Attempts to get the value associated with the specified key.
    /// Returns false if the key doesn't exist or the value has been garbage collected.
    /// </summary>
    /// <param name="key">The key to look up.</param>
    /// <param name="value">
    /// When this method returns, contains the value associated with the specified key,
    /// if the key exists and the value is still alive (not garbage collected).
    /// Otherwise, contains the default value of the value's type.
    /// </param>
    /// <returns>true if the dictionary contains an element with the specified key
    /// and the value has not been garbage collected; otherwise, false.
    /// </returns>
    public bool TryGetValue(K key, [NotNullWhen(true)] out V? value)
    {
        value = default;

        if (_dict.TryGetValue(key, out var weakRef)) {
            // Target is read once, so the value checked is the one returned.
            value = weakRef.Target as V;
        }

        // A key whose value was collected reports false, the same as a missing key.
        return value != null;
    }

    /// <summary>
    /// Removes all entries whose values have been garbage collected.
    /// </summary>
    public void Compact()
    {
        // Rebuilds into a new dictionary rather than removing in place, which also leaves the old
        // table's capacity behind.
        var dict = _dict;
        _dict = new();
        foreach (var kvp in dict) {
            if (kvp.Value.IsAlive) {
                _dict[kvp.Key] = kvp.Value;
            }
        }
    }

    /// <summary>
    /// Gets or sets the value associated with the specified key.
    /// </summary>
    /// <param name="key">The key of the value to get or set.</param>
    /// <returns>The value of the key/value pair at the specified key.</returns>
    public V? this[K key]
    {
        get
        {
            if (TryGetValue(key, out var value))
            {
                return value;
            }
            return null;
        }
        set
        {
            // Setting null stores a reference that is never alive: reads give null and Compact
            // drops the entry.
            _dict[key] = new WeakReference(value);
        }
    }

    /// <summary>
    /// Removes all keys and values from the WeakValueDictionary.
    /// </summary>
    public void Clear()
    {
        _dict.Clear();
    }
}
