/*
 * Keeps HTTP response bodies with their ETag and expiry in a LevelDB store, capped at a fixed byte
 * budget and evicting the least recently used entries first. Each entry is written twice: once
 * under a URL key holding the serialized CachedRequest, and once under a last-used key that orders
 * entries by access time and records their size. Every put and hit rewrites both records in a
 * single write batch, so the two key ranges stay paired. The in-memory byte total is rebuilt from
 * the last-used records whenever the store is opened. Any database error wipes the directory and
 * starts an empty store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Base;
using LevelDb;
using Eldelin;

namespace Zalsabex
{
    public class HttpCache : IHttpCache
    {
        /// <summary>
        /// The megabyte count is widened to long before multiplying, so 64 gives 67,108,864 bytes
        /// without int overflow. If opening or scanning the store throws a LevelDb exception, Reset
        /// wipes the directory and rebuilds the store.
        /// </summary>
        public HttpCache (string dbpath, int size_mb)
        {
            _cachesize = (long)size_mb * 1024 * 1024;
            _dbpath = dbpath;

            try {
                Initialize();
                _db.Error += ev_db_error;
            }
            catch (LevelDb.Exception e) {
                Log.WriteException("broo/imagecache", e);
                Reset();
            }
        }

        /// <summary>
        /// Under the lock, disposes the open database and deletes its whole directory, ignoring any
        /// failure there, such as a missing folder. It then reopens an empty store and hooks the
        /// error handler again.
        /// </summary>
        private void Reset ()
        {
            lock (_lock) {
                Log.WriteWarning("[httpcache] clearing cache due to corruption");
                if (_db != null) {
                    Database db = _db;
                    _db = null;
                    db.Dispose();
                }
                try {
                    Directory.Delete(_dbpath, true);
                }
                catch {
                }
                Initialize();
                _db.Error += ev_db_error;
            }
        }

        /// <summary>
        /// The byte total is never persisted. Summing the length field of every last-used record is
        /// what makes _consumedsize correct after a restart.
        /// </summary>
        private void Initialize ()
        {
            lock (_lock) {
                if (_db != null) {
                    Database db = _db;
                    _db = null;
                    db.Dispose();
                }
                _db = new Database (_dbpath);
                int count = 0;
                _consumedsize = 0;
                foreach (KeyValuePair<byte[], ByteBuffer> kvp in _db.LoadPrefixedBy(new[] { LASTUSED_KEY }, 0)) {
                    int offset = 0;
                    byte[] data = kvp.Value.Data;
                    // The first long in a last-used value is the content length written by
                    // MakeLastUsedValue, so nothing after it needs to be read here.
                    long len = BinaryHelper.ReadLong(data, ref offset);
                    _consumedsize += len;
                    ++count;
                }
                Log.WriteTrace("[httpcache] loaded {0} cache entries from {1}, current: {2}mb / {3}mb", 
                    count, _dbpath, _consumedsize / (1024*1024), _cachesize / (1024*1024));
            }
        }

        /// <summary>
        /// The key is one prefix byte, eight big-endian tick bytes, then the UTF-8 URL, so a 3-byte
        /// URL gives a 12-byte key. Big-endian order makes LevelDB's bytewise key order match time
        /// order, so a prefix scan visits the oldest access first.
        /// </summary>
        private byte[] MakeLastUsedKey (long lastused, string url)
        {
            byte[] key = new byte[Encoding.UTF8.GetByteCount(url) + 1 + 8];
            key[0] = LASTUSED_KEY;
            key[1] = (byte)((lastused >> 56) & 0xFF);
            key[2] = (byte)((lastused >> 48) & 0xFF);
            key[3] = (byte)((lastused >> 40) & 0xFF);
            key[4] = (byte)((lastused >> 32) & 0xFF);
            key[5] = (byte)((lastused >> 24) & 0xFF);
            key[6] = (byte)((lastused >> 16) & 0xFF);
            key[7] = (byte)((lastused >> 8) & 0xFF);
            key[8] = (byte)((lastused >> 0) & 0xFF);
            Encoding.UTF8.GetBytes(url, 0, url.Length, key, 1 + 8);
            return key;
        }

        /// <summary>
        /// A separate prefix byte keeps these URL records out of the scans over last-used keys.
        /// </summary>
        private byte[] MakeUrlKey (string url)
        {
            byte[] key = new byte[Encoding.UTF8.GetByteCount(url) + 1];
            key[0] = URL_KEY;
            Encoding.UTF8.GetBytes(url, 0, url.Length, key, 1);
            return key;
        }

        /// <summary>
        /// A hit also refreshes the entry's last-used time, so reads count toward the eviction
        /// order.
        /// </summary>
        public bool TryGetCachedRequest (string url, out string etag, out ByteBuffer content)
        {
            lock (_lock) {
                ByteBuffer value;
                if (_db.TryGetValue(MakeUrlKey(url), out value)) {
                    UpdateLastUsedTime(url);
                    CachedRequest req = new CachedRequest(value);
                    etag = req.ETag;
                    // With an etag and an expiry still ahead, the etag is cleared and the content
                    // counts as fresh. With an etag and a passed expiry, the etag comes back with
                    // the content. With no etag and a passed expiry, the call reports a miss,
                    // though the entry stays stored. Without an expiry, the stored etag passes
                    // through unchanged.
                    if (req.Expiration.HasValue) {
                        if (etag != null) {
                            if (DateTime.UtcNow < req.Expiration.Value) {
                                etag = null;
                            }
                        }
                        else {
                            if (DateTime.UtcNow >= req.Expiration.Value) {
                                etag = null;
                                content = null;
                                return false;
                            }
                        }
                    }
                    content = req.Data;
                    if (_trace) {
                        Debug.WriteDebug("[broker/httpcache] CACHE HIT URL={0} ETAG={1} CONTENTLENGTH={2}",
                            url, etag, content.Length);
                    }
                    return true;
                }
                if (_trace) {
                    Debug.WriteDebug("[broker/httpcache] CACHE MISS URL={0}", url);
                }
                etag = null;
                content = null;
                return false;
            }
        }

        /// <summary>
        /// The length comes first so Initialize can total sizes without loading any content.
        /// </summary>
        private ByteBuffer MakeLastUsedValue (string url, CachedRequest req)
        {
            using (ByteBufferStream ms = new ByteBufferStream()) {
                BinaryHelper.WriteLong(req.Data.Length, ms);
                BinaryHelper.WriteString(url, ms);
                return ms.Buffer.Retain();
            }
        }

        /// <summary>
        /// Stores or replaces an entry while keeping _consumedsize equal to the sum of stored
        /// content lengths.
        /// </summary>
        public void PutCachedRequest (string url, string etag, TimeSpan? max_age, ByteBuffer content)
        {
            lock (_lock) {
                CachedRequest req = new CachedRequest () {
                    Data = content,
                    ETag = etag,
                    Expiration = max_age.HasValue ? (DateTime.UtcNow + max_age.Value) : (DateTime?)null,
                    LastUsed = DateTime.UtcNow.Ticks,
                };
                if (_trace) {
                    Debug.WriteDebug("[broker/httpcache] PUT CACHED URL={0} ETAG={1} MAX_AGE={2} CONTENTLENGTH={3}",
                        url, etag, max_age, content.Length);
                }
                ByteBuffer value;
                if (_db.TryGetValue(MakeUrlKey(url), out value)) {
                    CachedRequest original = new CachedRequest (value);

                    // The old size is subtracted before EnsureCapacity runs. Otherwise the bytes
                    // being replaced would count against the new content and could force needless
                    // evictions.
                    _consumedsize -= original.Data.Length;
                    EnsureCapacity(content.Length);
                    _consumedsize += req.Data.Length;
                    if (_trace) {
                        Debug.WriteDebug("[broker/httpcache] consumedsize => {0}", _consumedsize);
                    }

                    WriteBatch batch = new WriteBatch ();
                    // The old last-used key embeds the old timestamp, so it must be deleted
                    // explicitly. Left in place, the stale record would be counted again by
                    // Initialize.
                    batch.Delete(MakeLastUsedKey(original.LastUsed, url));
                    batch.Put(MakeLastUsedKey(req.LastUsed, url), MakeLastUsedValue(url, req));
                    batch.Put(MakeUrlKey(url), req.ToByteBuffer());
                    _db.Write(batch);
                }
                else {
                    EnsureCapacity(content.Length);
                    _consumedsize += req.Data.Length;
                    if (_trace) {
                        Debug.WriteDebug("[broker/httpcache] consumedsize => {0}", _consumedsize);
                    }

                    WriteBatch batch = new WriteBatch();
                    batch.Put(MakeLastUsedKey(req.LastUsed, url), MakeLastUsedValue(url, req));
                    batch.Put(MakeUrlKey(url), req.ToByteBuffer());
                    _db.Write(batch);
                }
            }
        }

        /// <summary>
        /// Deletes the key built from the stored timestamp, writes a new one at the current tick,
        /// and saves the updated request, all in one batch. TryGetCachedRequest calls it while
        /// holding its lock.
        /// </summary>
        public void UpdateLastUsedTime (string url)
        {
            ByteBuffer value;
            if (_db.TryGetValue(MakeUrlKey(url), out value)) {
                if (_trace) {
                    Debug.WriteDebug("[broker/httpcache] UPDATING LAST USED URL={0}", url);
                }
                CachedRequest req = new CachedRequest (value);
                WriteBatch batch = new WriteBatch ();
                batch.Delete(MakeLastUsedKey(req.LastUsed, url));
                req.LastUsed = DateTime.UtcNow.Ticks;
                batch.Put(MakeLastUsedKey(req.LastUsed, url), MakeLastUsedValue(url, req));
                batch.Put(MakeUrlKey(url), req.ToByteBuffer());
                _db.Write(batch);
            }
        }

        /// <summary>
        /// Evicts entries, oldest first, until the total plus len is strictly below the limit.
        /// Example: with a 100 MB limit, 95 MB used and 10 MB incoming, entries are deleted until
        /// usage drops under 90 MB. If the scan runs out of entries, the method returns with the
        /// total still over the limit.
        /// </summary>
        private void EnsureCapacity (long len)
        {
            lock (_lock) {
                if (_consumedsize + len < _cachesize) {
                    return;
                }

                foreach (KeyValuePair<byte[], ByteBuffer> kvp in _db.LoadPrefixedBy(new[] { LASTUSED_KEY }, 0)) {
                    if (_consumedsize + len < _cachesize) {
                        return;
                    }
                    // Skipping the prefix byte and the eight timestamp bytes leaves the URL.
                    string url = Encoding.UTF8.GetString(kvp.Key, 9, kvp.Key.Length - 9);
                    ByteBuffer value;
                    // A last-used key whose URL record is gone is left in place, and its size is
                    // not subtracted.
                    if (_db.TryGetValue(MakeUrlKey(url), out value)) {
                        CachedRequest req = new CachedRequest (value);
                        _consumedsize -= req.Data.Length;
                        if (_trace) {
                            Debug.WriteDebug("[broker/httpcache] consumedsize => {0}", _consumedsize);
                        }
                        WriteBatch batch = new WriteBatch ();
                        if (_trace) {
                            Debug.WriteDebug("[broker/httpcache] AT CAPACITY, DELETING URL={0}", url);
                        }
                        batch.Delete(MakeUrlKey(url));
                        batch.Delete(kvp.Key);
                        _db.Write(batch);
                    }
                }
            }
        }

        public void Dispose ()
        {
            _db.Dispose();
        }

        /// <summary>
        /// Raised by the database's Error event. All cached entries are lost when the store is
        /// rebuilt.
        /// </summary>
        private void ev_db_error (Database db, System.Exception e)
        {
            Log.WriteWarning("[httpcache] Clearing cache due to error: " + e.Message);
            _db.Dispose();
            Reset();
        }

        /// <summary>
        /// The serialized form of one entry, stored under its URL key: data, optional etag,
        /// optional expiry, then last-used ticks.
        /// </summary>
        public sealed class CachedRequest
        {
            public ByteBuffer Data { get; set; }
            public string ETag { get; set; }
            public DateTime? Expiration { get; set; }
            public long LastUsed { get; set; }

            public ByteBuffer ToByteBuffer ()
            {
                using (ByteBufferStream ms = new ByteBufferStream()) {
                    BinaryHelper.WriteByteBuffer(Data, ms);
                    BinaryHelper.WriteOptionalString(ETag, ms);
                    BinaryHelper.WriteOptionalDateTime(Expiration, ms);
                    BinaryHelper.WriteLong(LastUsed, ms);

                    return ms.Buffer.Retain();
                }
            }

            public CachedRequest ()
            {
            }

            /// <summary>
            /// Reads the fields in the exact order ToByteBuffer writes them, so changing either
            /// side alone would misread stored entries.
            /// </summary>
            public CachedRequest (ByteBuffer bb)
            {
                int offset = 0;
                byte[] data = bb.Data;
                Data = BinaryHelper.ReadByteBuffer(data, ref offset);
                ETag = BinaryHelper.ReadOptionalString(data, ref offset);
                Expiration = BinaryHelper.ReadOptionalDateTime(data, ref offset);
                LastUsed = BinaryHelper.ReadLong(data, ref offset);
            }
        }

        /// <summary>
        /// Tracing is decided once per process and is on when the httpcachetrace command-line
        /// option is present.
        /// </summary>
        private static bool _trace = EldelinCommandLine.Get(@"httpcachetrace") != null;

        private readonly string _dbpath;
        private readonly long _cachesize;
        private readonly object _lock = new object ();
        private Database _db;
        /// <summary>
        /// The running total of cached content bytes. It is rebuilt in Initialize and adjusted on
        /// each put and eviction.
        /// </summary>
        private long _consumedsize;

        /// <summary>
        /// These prefix bytes split the store into two ranges: entries by URL and the last-used
        /// index.
        /// </summary>
        private byte URL_KEY = 1;
        private byte LASTUSED_KEY = 2;
    }
}
