/*
 * Buffers writes and deletes in memory on top of a LevelDb database, under an optional one-byte
 * key prefix, and applies them together as one WriteBatch on Commit. Reads check pending deletes,
 * then pending writes, then preloaded entries, and only then the database, so callers see their
 * own uncommitted changes. Callers pass unprefixed keys, and the prefix is added only at database
 * calls. ByteBuffer values are reference counted: the transaction retains what it stores and
 * releases it when it is replaced, handed out or disposed.
 */
using Base;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LevelDb;

public unsafe class Transaction : IDisposable
{
    readonly Database _db;
    /// <summary>
    /// The comparer makes byte[] keys match by content, not by reference.
    /// </summary>
    readonly HashSet<byte[]> _pending_deletes = new(ByteArrayEqualityComparer.Instance);
    readonly Dictionary<byte[], ByteBuffer> _pending_writes = new(ByteArrayEqualityComparer.Instance);
    /// <summary>
    /// Read-once cache filled by Preload; an entry is removed when a read hands it out.
    /// </summary>
    readonly Dictionary<byte[], ByteBuffer> _preloaded = new(ByteArrayEqualityComparer.Instance);
    /// <summary>
    /// Accumulates time spent in database reads, prefix scans and Commit across all calls.
    /// </summary>
    readonly Stopwatch _sw = new();
    /// <summary>
    /// Rough byte size of buffered state, exposed as Size; each op adds key length plus value
    /// length plus one.
    /// </summary>
    int _total = 0;
    byte? _prefix;
    public Database UnsafeDatabase { get => _db; }
    internal Transaction(Database db, byte? prefix = null) {
        _db = db;
        _prefix = prefix;
    }

    public void Dispose() {
        _pending_deletes.Clear();
        foreach (var kvp in _pending_writes) kvp.Value.Release();
        _pending_writes.Clear();
        foreach (var kvp in _preloaded) kvp.Value.Release();
        _preloaded.Clear();
    }

    /// <summary>
    /// Example: a 4-byte key with a 10-byte value adds 15 to _total, and replacing it first
    /// subtracts the old 15. Dropping any preloaded copy keeps a stale value from being read later.
    /// </summary>
    public void Put(byte[] key, ByteBuffer val) {
        _pending_deletes.Remove(key);
        
        _ReleaseIfPresent(_pending_writes, key);
        _ReleaseIfPresent(_preloaded, key);
        _pending_writes[key] = val.Retain();
        
        _total += key.Length + val.Length + 1;
    }

    public void Delete(byte[] key) {
        _ReleaseIfPresent(_pending_writes, key);
        _ReleaseIfPresent(_preloaded, key);
        _pending_deletes.Add(key);
        _total += key.Length + 1;
    }
    
    /// <summary>
    /// Subtracts the same key+value+1 amount that Put added, then releases the buffer this
    /// dictionary held.
    /// </summary>
    void _ReleaseIfPresent(Dictionary<byte[], ByteBuffer> dict, byte[] key) {
        if (dict.TryGetValue(key, out var old)) {
            _total -= key.Length + old.Length + 1;
            old.Release();
            dict.Remove(key);
        }
    }

    /// <summary>
    /// Preload all keys matching the given subprefixes into RAM.
    /// Prefix is prepended automatically. Pass sub-prefix bytes to narrow down.
    /// Example: Preload(0xFF) for APP1|0xFF, Preload(0x01, 0x02) for APP1|0x01 and APP1|0x02.
    /// </summary>
    public void Preload(params byte[] subprefixes) {
        // With no arguments, everything under the transaction prefix is loaded, or the whole
        // database if there is no prefix.
        if (subprefixes == null || subprefixes.Length == 0) {
            _PreloadPrefix(_prefix != null ? new byte[] { _prefix.Value } : new byte[0]);
            return;
        }
        foreach (var sub in subprefixes) {
            // Example: prefix 0xA1 with sub 0x02 scans keys starting {0xA1, 0x02}.
            var key = _prefix != null ? new byte[] { _prefix.Value, sub } : new byte[] { sub };
            _PreloadPrefix(key);
        }
    }

    void _PreloadPrefix(byte[] prefix) {
        var sw = Stopwatch.StartNew();
        int count = 0;
        foreach (var kvp in _db.LoadPrefixedBy(prefix, 1)) {
            // Keys already covered by pending ops or an earlier preload are skipped, so preloaded
            // data never overrides transaction state.
            if (_pending_deletes.Contains(kvp.Key) || _pending_writes.ContainsKey(kvp.Key) || _preloaded.ContainsKey(kvp.Key)) {
                kvp.Value.Release(); // not used (pending or already loaded), release
            } else {
                _preloaded[kvp.Key] = kvp.Value;
                _total += kvp.Key.Length + kvp.Value.Length;
                count++;
            }
        }
        
        Log.WriteInfo("[leveldb/transaction] preloaded prefix {0}: {1} entries in {2}ms", BitConverter.ToString(prefix), count, sw.ElapsedMilliseconds);
    }

    public int Size { get => _total;  }

    public int OpCount { get => _pending_deletes.Count + _pending_writes.Count;  }

    /// <summary>
    /// returns a copy
    /// </summary>
    public bool TryGetValue(byte[] key, out byte[] val) {
        val = null;
        // A pending delete wins over any other source.
        if (_pending_deletes.Count > 0 && _pending_deletes.Contains(key))
            return false;
        if (_pending_writes.Count > 0 && _pending_writes.TryGetValue(key, out var actual)) {
            val = actual.ToArray(); 
            return true;
        }
        // The preloaded entry is consumed: copied, released and removed, so a second read of the
        // same key goes to the database.
        if (_preloaded.Count > 0 && _preloaded.TryGetValue(key, out actual)) {
            val = actual.ToArray();
            actual.Release();
            _preloaded.Remove(key);
            return true;
        }
        
        // do this last because its IO
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        _sw.Start();
        var result = _db.TryGetValue(key, out val);
        _sw.Stop();
        return result;
    }

    /// <summary>
    /// returns a pointer to bytebuffer with refcount = 1
    /// <para>use Release() when you're done</para>
    /// </summary>
    public bool TryGetValue(byte[] key, out ByteBuffer val) {
        val = null;
        if (_pending_deletes.Count > 0 && _pending_deletes.Contains(key))
            return false;
        // Retained so the caller gets its own reference while the pending map keeps its own.
        if (_pending_writes.Count > 0 && _pending_writes.TryGetValue(key, out val)) {
            val.Retain();
            return true;
        }
        // The preloaded reference passes to the caller as is, with no extra retain.
        if (_preloaded.Count > 0 && _preloaded.TryGetValue(key, out val)) {
            _preloaded.Remove(key);
            return true;
        }
        
        // do this last because its IO
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        _sw.Start();
        var result = _db.TryGetValue(key, out val);
        _sw.Stop();
        return result;
    }

    // unordered list, avoids merge sort etc
    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadPrefixedByUnordered(byte[] prefix) {
        _sw.Start();
        // Database entries shadowed by pending deletes or writes are skipped, and matching pending
        // writes follow afterwards, so the output is not sorted.
        foreach (var kvp in _db.LoadPrefixedBy(KeySpaceUtils.PrefixKey(_prefix, prefix), 1)) {
            // careful with premature optimisation, it ain't free
            if (_pending_deletes.Count > 0 && _pending_deletes.Contains(kvp.Key))
                continue;
            if (_pending_writes.Count > 0 && _pending_writes.ContainsKey(kvp.Key))
                continue; // we'll have one in pending later

            yield return kvp;
        }

        // now add all writes which match, so the result is always correct as if this tx is commited
        foreach (var kvp in _pending_writes) {
            if (_PrefixMatch(kvp.Key, prefix)) {
                // Retained so each yielded pending value carries its own reference, as database
                // entries do.
                kvp.Value.Retain();
                yield return kvp;
            }
        }

        // Reached only if the caller enumerates to the end.
        _sw.Stop();
    }

    /// <summary>
    /// Example: key {1,2,3} matches prefix {1,2} but not {1,3} or {1,2,3,4}.
    /// </summary>
    bool _PrefixMatch(byte[] key, byte[] prefix) {
        if (key.Length < prefix.Length) return false;
        for (int i = 0; i < prefix.Length; i++) {
            if (key[i] != prefix[i]) return false;
        }
        return true;
    }

    public IEnumerable<byte[]> PendingDeleteKeys {
        get{
            foreach (var kvp in _pending_deletes)
                yield return kvp;
        }
    }

    public IEnumerable<byte[]> PendingWriteKeys {
        get{
            foreach (var kvp in _pending_writes)
                yield return kvp.Key;
        }
    }

    /// <summary>
    /// Deletes are added to the batch before writes, and the prefix is added to each key here.
    /// </summary>
    public void Commit(bool trace = false) {
        _sw.Start();
        try {
            if ((_pending_deletes.Count + _pending_writes.Count) == 0)
                return;

            if (trace || _preloaded.Count > 0)
                Log.WriteTrace("[transactionaldb] committing {0} writes, {1} deletes. {2} preloaded keys not used", _pending_writes.Count, _pending_deletes.Count, _preloaded.Count);

            // The batch is disposed at the end of the try, before the finally runs.
            using var batch = new WriteBatch();

            foreach (var key in _pending_deletes)
                batch.Delete(KeySpaceUtils.PrefixKey(_prefix, key));
                
            foreach (var kvp in _pending_writes) {
                batch.Put(KeySpaceUtils.PrefixKey(_prefix, kvp.Key), kvp.Value);
            }
                
            _db.Write(batch);
        } finally {
            // Runs even on the early return or if Write throws, so all held buffers are released
            // and pending state is cleared either way.
            Dispose();
        }
        _sw.Stop();
    }

    public double ElapsedMilliseconds { get => _sw.ElapsedMilliseconds;  }
}
