/*
 * Presents one single-byte slice of a shared Database as its own key-value store: every key passed
 * in gets the slice's prefix byte through KeySpaceUtils.PrefixKey before it reaches the database.
 * String and byte-array overloads of Put and TryGetValue convert to UTF-8 bytes or ByteBuffers and
 * then call the ByteBuffer forms, which are the only ones that touch the database. The enumerators
 * pass prefixed bounds down and hand back what the database yields. Transactions and write batches
 * are created bound to the same prefix byte.
 */
using Base;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace LevelDb;

public unsafe class KeySpace : IEnumerable<KeyValuePair<byte[], ByteBuffer>>
{
    /// <summary>
    /// The underlying store; separation from other data in it rests entirely on the prefix byte.
    /// </summary>
    Database _db;
    byte _prefix;
    /// <summary>
    /// One-byte array holding just _prefix, used as the scan prefix when counting or enumerating
    /// the whole space.
    /// </summary>
    readonly byte[] _prefixKey;
    
    public KeySpace(Database db, byte prefix) {
        _prefix = prefix;
        _db = db;
        _prefixKey = new byte[]{prefix};
    }

    public Transaction BeginTransaction()
    {
        return new Transaction(_db, _prefix);
    }

    public void Put(string key, ByteBuffer val) {
        Put(Encoding.UTF8.GetBytes(key), val);
    }
    
    public void Put(string key, byte[] val) {
        Put(Encoding.UTF8.GetBytes(key), ByteBuffer.Get(val));
    }
    
    public void Put(byte[] key, string val) {
        Put(key, Encoding.UTF8.GetBytes(val));
    }
    
    public void Put(string key, string val) {
        Put(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(val));
    }

    public void Put(byte[] key, byte[] val) {
        Put(key, ByteBuffer.Get(val));
    }
    
    /// <summary>
    /// Every Put overload ends here, so this is the single point where the prefix is applied before
    /// the database sees the key.
    /// </summary>
    public void Put(byte[] key, ByteBuffer val) {
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        _db.Put(key, val);
    }

    public void Delete(string key)  {
        Delete(Encoding.UTF8.GetBytes(key));
    }

    public void Delete(byte[] key)  {
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        _db.Delete(key);
    }

    /// <summary>
    /// Decodes the value as UTF-8 and releases the buffer from the ByteBuffer overload, so the
    /// caller gets a plain string and holds no buffer; on a miss val is null.
    /// </summary>
    public bool TryGetValue(byte[] key, out string val) {
        if (TryGetValue(key, out ByteBuffer buff)) {
            val = Encoding.UTF8.GetString(buff);
            buff.Release();
            return true;
        }
        val = null;
        return false;
    }

    public bool TryGetValue(string key, out string val) {
        if (TryGetValue(Encoding.UTF8.GetBytes(key), out ByteBuffer buff)) {
            val = Encoding.UTF8.GetString(buff);
            buff.Release();
            return true;
        }
        val = null;
        return false;
    }

    /// <summary>
    /// Copies the buffer into a fresh array before releasing it, so the result stays valid
    /// afterwards.
    /// </summary>
    public bool TryGetValue(string key, out byte[] val) {
        if (TryGetValue(Encoding.UTF8.GetBytes(key), out ByteBuffer buff)) {
            val = buff.ToArray();
            buff.Release();
            return true;
        }
        val = null;
        return false;
    }

    public bool TryGetValue(byte[] key, out byte[] val) {
        if (TryGetValue(key, out ByteBuffer buff)) {
            val = buff.ToArray();
            buff.Release();
            return true;
        }
        val = null;
        return false;
    }

    /// <summary>
    /// So this iterator takes the REAL prefix.
    /// </summary>
     public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadPrefixedBy(byte[] prefix) {
        // The caller's prefix gets the space byte added here, and StripPrefix on each result takes
        // it off again.
        prefix = KeySpaceUtils.PrefixKey(_prefix, prefix);
        
        foreach(var kvp in _db.LoadPrefixedBy(prefix, 0))
            yield return KeySpaceUtils.StripPrefix(_prefix, kvp);
    }

    public bool Contains(byte[] key) {
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        return _db.Contains(key);
    }

    /// <summary>
    /// Every other TryGetValue overload builds on this lookup; the buffer comes straight from the
    /// database call and the caller must release it, as the other overloads do.
    /// </summary>
    public bool TryGetValue(byte[] key, out ByteBuffer val) {
        key = KeySpaceUtils.PrefixKey(_prefix, key);
        return _db.TryGetValue(key, out val);
    }

    /// <summary>
    /// Counts by walking every key under the prefix byte, so the cost grows with the number of
    /// entries.
    /// </summary>
    public int Count() {
        return _db.KeysPrefixedWith(_prefixKey, 0).Count();
    }

    public IEnumerable<byte[]> Keys {
        get { 
            // Passes the prefix length (1) as the last argument, the same value KeysPrefixedWith
            // and KeysInRange pass.
            foreach(var k in _db.KeysPrefixedWith(_prefixKey, _prefixKey.Length))
                yield return k;
        }
    }

    public IEnumerable<byte[]> KeysPrefixedWith(byte[] prefix) {
        // get the db prefix, use it.
        prefix = KeySpaceUtils.PrefixKey(_prefix, prefix);
        
        // strip the db prefix
        foreach(var k in _db.KeysPrefixedWith(prefix, 1))
            yield return k;
    }

    public IEnumerable<byte[]> KeysInRange(byte[] start, byte[] end) {
        // get the db prefix, use it.
        start = KeySpaceUtils.PrefixKey(_prefix, start);
        // Both bounds get the prefix, so the scan is placed within this space's range of the
        // shared database.
        end = KeySpaceUtils.PrefixKey(_prefix, end);
        
        // strip the db prefix
        foreach(var k in _db.KeysInRange(start, end, 1))
            yield return k;
    }

    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadFrom(byte[] from_key) {
        // Only the start key gets the prefix; no end bound is passed to the database.
        from_key = KeySpaceUtils.PrefixKey(_prefix, from_key);
        
        foreach(var kvp in _db.LoadFrom(from_key, 1)) {
            yield return kvp;
        }
    }

    public IEnumerable<KeyValuePair<byte[], ByteBuffer>> LoadInRange(byte[] start, byte[] end) {
        start = KeySpaceUtils.PrefixKey(_prefix, start);
        end = KeySpaceUtils.PrefixKey(_prefix, end);
        
        foreach(var kvp in _db.LoadInRange(start, end, 1)) {
            yield return kvp;
        }
    }

    /// <summary>
    /// Enumerates every entry under the prefix byte, passing the prefix length as the last
    /// argument, like Keys.
    /// </summary>
    public IEnumerator<KeyValuePair<byte[], ByteBuffer>> GetEnumerator() => 
        _db.LoadPrefixedBy(_prefixKey, _prefixKey.Length).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => 
        _db.LoadPrefixedBy(_prefixKey, _prefixKey.Length).GetEnumerator();

    public void Write(WriteBatch batch) {
        // A batch made for a different prefix is refused with InvalidOperationException before
        // anything is written.
        if (batch._prefix != _prefix)
            throw new InvalidOperationException();
        _db.Write(batch);
    }

    public WriteBatch CreateWriteBatch() {
        // The batch carries this space's prefix, which is what Write checks.
        return new WriteBatch(_prefix);
    }
}
