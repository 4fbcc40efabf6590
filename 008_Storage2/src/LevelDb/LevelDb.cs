/*
 * Wraps the LevelDB C library through P/Invoke. Database owns the native handle and its option
 * objects, and every operation goes through Run. Run holds one lock, refuses work after Dispose,
 * and reports exceptions through the Error event before rethrowing them. Native errors come back
 * as a string pointer, which Check frees and then turns into a LevelDb.Exception. WriteBatch
 * collects puts and deletes for a single atomic Write, optionally prefixing keys with a key-space
 * byte. Range reads copy every matching entry into a list under the lock, so callers iterate a
 * copy, not a live cursor.
 */
using Base;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LevelDb;

/// <summary>
/// Shadows System.Exception inside this namespace, so code here writes System.Exception for the
/// base type.
/// </summary>
public class Exception : System.Exception
{
    public Exception(string message) : base(message) { }
}

public sealed class ByteArrayEqualityComparer : IEqualityComparer<byte[]>
{
    public static readonly ByteArrayEqualityComparer Instance = new();

    /// <summary>
    /// Null equals only null; otherwise arrays compare byte by byte.
    /// </summary>
    public bool Equals(byte[] x, byte[] y) => ReferenceEquals(x, y) || (x != null && y != null && x.AsSpan().SequenceEqual(y));

    /// <summary>
    /// 17, then h*31+b per byte, as Sooid hashes; a null array throws here.
    /// </summary>
    public int GetHashCode(byte[] obj)
    {
        int h = 17;
        foreach (var b in obj) h = h * 31 + b;
        return h;
    }
}

public static class KeySpaceUtils
{
    /// <summary>
    /// Returns a new array one byte longer: prefix 0x05 with key {1,2} gives {5,1,2}.
    /// </summary>
    public static byte[] PrefixKey(byte prefix, byte[] key)
    {
        var r = new byte[key.Length + 1];
        r[0] = prefix;
        Buffer.BlockCopy(key, 0, r, 1, key.Length);
        return r;
    }

    /// <summary>
    /// A null prefix returns the same array, not a copy.
    /// </summary>
    public static byte[] PrefixKey(byte? prefix, byte[] key) => prefix == null ? key : PrefixKey(prefix.Value, key);

    /// <summary>
    /// The first key byte is dropped whatever it is, since prefix is not compared; an empty key
    /// throws.
    /// </summary>
    public static KeyValuePair<byte[], ByteBuffer> StripPrefix(byte prefix, KeyValuePair<byte[], ByteBuffer> kvp) =>
        new(kvp.Key.AsSpan(1).ToArray(), kvp.Value);
}

/// <summary>Writes applied together by Database.Write. One made for a key space prefixes the keys it is given.</summary>
public sealed class WriteBatch : IDisposable
{
    /// <summary>
    /// Created with the object and freed by Dispose; Database.Write passes this handle to the
    /// native write.
    /// </summary>
    internal IntPtr _batch = Native.leveldb_writebatch_create();
    internal readonly byte? _prefix;

    public WriteBatch() { }
    public WriteBatch(byte prefix) { _prefix = prefix; }

    public void Put(byte[] key, byte[] val)
    {
        // With a prefix a new array is made, so the caller's key is not changed.
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        Native.leveldb_writebatch_put(_batch, key, (UIntPtr)key.Length, val, (UIntPtr)val.Length);
    }

    public void Put(byte[] key, ByteBuffer val) => Put(key, val.ToArray());

    public void Delete(byte[] key)
    {
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        Native.leveldb_writebatch_delete(_batch, key, (UIntPtr)key.Length);
    }

    public void Dispose()
    {
        // A second Dispose sees Zero and does nothing.
        if (_batch != IntPtr.Zero) Native.leveldb_writebatch_destroy(_batch);
        _batch = IntPtr.Zero;
    }
}

/// <summary>A LevelDB database folder (Debian's libleveldb through its C API). The int argument of the
/// Load/Keys calls is how many leading bytes are cut from each key they return.</summary>
public sealed class Database : IDisposable, IEnumerable<KeyValuePair<byte[], ByteBuffer>>
{
    /// <summary>
    /// All four handles are created together and released together in Dispose; a Zero _db marks the
    /// database as closed.
    /// </summary>
    IntPtr _db, _options, _read, _write;
    readonly object _lock = new();

    public event Action<Database, System.Exception> Error;

    public Database(string path)
    {
        _options = Native.leveldb_options_create();
        // With this flag, opening a folder that holds no database creates an empty one instead of
        // failing.
        Native.leveldb_options_set_create_if_missing(_options, 1);
        _db = Native.leveldb_open(_options, path, out var err);
        // A failed open throws here, before the read and write options are created.
        Check(err);
        _read = Native.leveldb_readoptions_create();
        _write = Native.leveldb_writeoptions_create();
    }

    /// <summary>
    /// err is either Zero or a native string that must be released with leveldb_free, which happens
    /// before the throw.
    /// </summary>
    static void Check(IntPtr err)
    {
        if (err == IntPtr.Zero) return;
        var msg = Marshal.PtrToStringAnsi(err);
        Native.leveldb_free(err);
        throw new Exception(msg);
    }

    /// <summary>Runs op on the open database; a failure of the database itself is reported through Error.</summary>
    void Run(Action<IntPtr> op)
    {
        lock (_lock)
        {
            // Checked under the lock, so a concurrent Dispose cannot close the handle during an
            // operation.
            if (_db == IntPtr.Zero) throw new ObjectDisposedException(nameof(Database));
            try
            {
                op(_db);
            }
            catch (System.Exception e)
            {
                // Handlers run while the lock is still held, before the exception reaches the
                // caller.
                Error?.Invoke(this, e);
                throw;
            }
        }
    }

    public void Put(byte[] key, byte[] val) => Run(db =>
    {
        Native.leveldb_put(db, _write, key, (UIntPtr)key.Length, val, (UIntPtr)val.Length, out var err);
        Check(err);
    });

    public void Put(byte[] key, ByteBuffer val) => Put(key, val.ToArray());

    public void Delete(byte[] key) => Run(db =>
    {
        Native.leveldb_delete(db, _write, key, (UIntPtr)key.Length, out var err);
        Check(err);
    });

    public void Write(WriteBatch batch) => Run(db =>
    {
        Native.leveldb_write(db, _write, batch._batch, out var err);
        Check(err);
    });

    public bool TryGetValue(byte[] key, out byte[] val)
    {
        byte[] r = null;
        Run(db =>
        {
            // A missing key is not an error: err stays Zero and the returned pointer is null,
            // which leaves r null.
            var p = Native.leveldb_get(db, _read, key, (UIntPtr)key.Length, out var len, out var err);
            Check(err);
            if (p == IntPtr.Zero) return;
            r = new byte[(int)len];
            Marshal.Copy(p, r, 0, r.Length);
            // The value buffer belongs to LevelDB and is freed once it has been copied.
            Native.leveldb_free(p);
        });
        val = r;
        return r != null;
    }

    public bool TryGetValue(byte[] key, out ByteBuffer val)
    {
        // Wrapped in ByteBuffer.Get only when found; val is null when the key is absent.
        val = TryGetValue(key, out byte[] b) ? ByteBuffer.Get(b) : null;
        return val != null;
    }

    public bool Contains(byte[] key) => TryGetValue(key, out byte[] _);

    /// <summary>Entries from start (inclusive) while keep(key) holds, in key order.</summary>
    IEnumerable<KeyValuePair<byte[], ByteBuffer>> Scan(byte[] start, Func<byte[], bool> keep, int strip)
    {
        // Results are gathered eagerly inside Run, so the native iterator never outlives the lock;
        // a large range is held in memory all at once.
        var result = new List<KeyValuePair<byte[], ByteBuffer>>();
        Run(db =>
        {
            var it = Native.leveldb_create_iterator(db, _read);
            try
            {
                // Seek lands on the first key at or after start; for an empty start, that is the
                // first key in the database.
                Native.leveldb_iter_seek(it, start, (UIntPtr)start.Length);
                for (; Native.leveldb_iter_valid(it) != 0; Native.leveldb_iter_next(it))
                {
                    var key = Copy(Native.leveldb_iter_key(it, out var klen), klen);
                    // Keys arrive sorted, so the first key that fails keep ends the scan and
                    // nothing after it is visited.
                    if (!keep(key)) break;
                    var val = Copy(Native.leveldb_iter_value(it, out var vlen), vlen);
                    // strip is clamped to the key length: strip 2 on a one-byte key yields an
                    // empty key instead of throwing.
                    result.Add(new(key.AsSpan(Math.Min(strip, key.Length)).ToArray(), ByteBuffer.Get(val)));
                }
            }
            finally { Native.leveldb_iter_destroy(it); }
        });
        return result;
    }

    static byte[] Copy(IntPtr p, UIntPtr len)
    {
        // Copying is needed because the iterator's key and value pointers stay valid only until it
        // moves.
        var r = new byte[(int)len];
        Marshal.Copy(p, r, 0, r.Length);
        return r;
    }

    static bool HasPrefix(byte[] key, byte[] prefix) => key.Length >= prefix.Length && key.AsSpan(0, prefix.Length).SequenceEqual(prefix);
    /// <summary>
    /// Byte-wise lexicographic, with end exclusive: {1,2} is before {1,3}, but {1,3} is not.
    /// </summary>
    static bool Before(byte[] key, byte[] end) => key.AsSpan().SequenceCompareTo(end) < 0;

    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadPrefixedBy(byte[] prefix, int strip) => Scan(prefix, k => HasPrefix(k, prefix), strip);
    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadFrom(byte[] from, int strip)
    {
        // The first strip bytes of from act as the prefix. LoadFrom({7,0,5}, 1) begins at {7,0,5},
        // keeps going while keys start with 7, and returns them without the 7. A strip longer than
        // from throws.
        var prefix = from.AsSpan(0, strip).ToArray();
        return Scan(from, k => HasPrefix(k, prefix), strip);
    }
    /// <summary>
    /// start is inclusive and end exclusive; the keys come back with strip bytes removed.
    /// </summary>
    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadInRange(byte[] start, byte[] end, int strip) => Scan(start, k => Before(k, end), strip);
    public IEnumerable<byte[]> KeysPrefixedWith(byte[] prefix, int strip) => LoadPrefixedBy(prefix, strip).Select(x => x.Key);
    public IEnumerable<byte[]> KeysInRange(byte[] start, byte[] end, int strip) => LoadInRange(start, end, strip).Select(x => x.Key);

    /// <summary>
    /// An empty from with strip 0 gives an empty prefix, so every key matches and the whole
    /// database is loaded into memory.
    /// </summary>
    public IEnumerator<KeyValuePair<byte[], ByteBuffer>> GetEnumerator() => LoadFrom([], 0).GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
        // Closes and frees under the lock, after any running operation has finished.
        lock (_lock)
        {
            if (_db == IntPtr.Zero) return;
            Native.leveldb_close(_db);
            Native.leveldb_options_destroy(_options);
            Native.leveldb_readoptions_destroy(_read);
            Native.leveldb_writeoptions_destroy(_write);
            _db = IntPtr.Zero;
        }
    }
}

static class Native
{
    /// <summary>
    /// Found through the runtime's native library probing, such as libleveldb.so on Linux.
    /// </summary>
    const string Lib = "leveldb";
    [DllImport(Lib)] public static extern IntPtr leveldb_options_create();
    [DllImport(Lib)] public static extern void leveldb_options_destroy(IntPtr o);
    /// <summary>
    /// C flag byte: 0 is false and any other value is true.
    /// </summary>
    [DllImport(Lib)] public static extern void leveldb_options_set_create_if_missing(IntPtr o, byte v);
    [DllImport(Lib)] public static extern IntPtr leveldb_readoptions_create();
    [DllImport(Lib)] public static extern void leveldb_readoptions_destroy(IntPtr o);
    [DllImport(Lib)] public static extern IntPtr leveldb_writeoptions_create();
    [DllImport(Lib)] public static extern void leveldb_writeoptions_destroy(IntPtr o);
    [DllImport(Lib)] public static extern IntPtr leveldb_open(IntPtr options, string name, out IntPtr err);
    [DllImport(Lib)] public static extern void leveldb_close(IntPtr db);
    [DllImport(Lib)] public static extern void leveldb_put(IntPtr db, IntPtr wo, byte[] key, UIntPtr klen, byte[] val, UIntPtr vlen, out IntPtr err);
    [DllImport(Lib)] public static extern void leveldb_delete(IntPtr db, IntPtr wo, byte[] key, UIntPtr klen, out IntPtr err);
    [DllImport(Lib)] public static extern void leveldb_write(IntPtr db, IntPtr wo, IntPtr batch, out IntPtr err);
    [DllImport(Lib)] public static extern IntPtr leveldb_get(IntPtr db, IntPtr ro, byte[] key, UIntPtr klen, out UIntPtr vlen, out IntPtr err);
    [DllImport(Lib)] public static extern void leveldb_free(IntPtr p);
    [DllImport(Lib)] public static extern IntPtr leveldb_writebatch_create();
    [DllImport(Lib)] public static extern void leveldb_writebatch_destroy(IntPtr b);
    [DllImport(Lib)] public static extern void leveldb_writebatch_put(IntPtr b, byte[] key, UIntPtr klen, byte[] val, UIntPtr vlen);
    [DllImport(Lib)] public static extern void leveldb_writebatch_delete(IntPtr b, byte[] key, UIntPtr klen);
    [DllImport(Lib)] public static extern IntPtr leveldb_create_iterator(IntPtr db, IntPtr ro);
    [DllImport(Lib)] public static extern void leveldb_iter_destroy(IntPtr it);
    [DllImport(Lib)] public static extern byte leveldb_iter_valid(IntPtr it);
    [DllImport(Lib)] public static extern void leveldb_iter_seek(IntPtr it, byte[] key, UIntPtr klen);
    [DllImport(Lib)] public static extern void leveldb_iter_next(IntPtr it);
    [DllImport(Lib)] public static extern IntPtr leveldb_iter_key(IntPtr it, out UIntPtr klen);
    [DllImport(Lib)] public static extern IntPtr leveldb_iter_value(IntPtr it, out UIntPtr vlen);
}
