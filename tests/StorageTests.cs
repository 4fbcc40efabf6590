/*
 * Exercises the LevelDb-backed storage layer and related helpers. KeySpaces share one Database but
 * keep separate keys. Transactions buffer writes until Commit. HttpCache revalidates with ETags
 * and evicts by size. Storage keys resolve only under a root directory. Credentials survive an
 * encrypt/decrypt round trip. iTunes library paths are read from the newest library XML. B and S
 * convert between strings and UTF-8 bytes.
 */
using System.Net;
using System.Text;
using LevelDb;
using Zalsabex;

namespace Tests;

public class StorageTests
{
    /// <summary>
    /// Each call yields a distinct directory name, so every Database opened by these tests starts
    /// empty.
    /// </summary>
    static string TempDir() => Path.Combine(Path.GetTempPath(), "zallero-db-" + Guid.NewGuid().ToString("N"));
    static byte[] B(string s) => Encoding.UTF8.GetBytes(s);
    static string S(byte[] b) => Encoding.UTF8.GetString(b);

    [Fact]
    public void KeySpacesKeepTheirOwnKeysAndLoadByPrefixAndRange()
    {
        using var db = new Database(TempDir());
        // Key spaces 1 and 2 share the database, yet the same key "apple" holds separate values in
        // each.
        var a = new KeySpace(db, 1);
        var other = new KeySpace(db, 2);
        a.Put("apple", "1");
        a.Put("apricot", "2");
        a.Put("banana", "3");
        other.Put("apple", "x");

        Assert.True(a.TryGetValue("apple", out string v));
        Assert.Equal("1", v);
        Assert.Equal(3, a.Count());
        Assert.Equal(["apple", "apricot"], a.KeysPrefixedWith(B("ap")).Select(S));
        Assert.Equal(["apple", "apricot"], a.LoadPrefixedBy(B("ap")).Select(x => S(x.Key)));
        // "banana" sorts after "b", so only the two "ap" keys fall inside the range.
        Assert.Equal(["apple", "apricot"], a.KeysInRange(B("a"), B("b")).Select(S));
        Assert.Equal(["1", "2"], a.LoadInRange(B("a"), B("b")).Select(x => S(x.Value.ToArray())));
        Assert.Equal(["apple", "apricot", "banana"], a.Keys.Select(S));
        // LoadFrom starts at the first key not below "apr", which skips "apple" and returns
        // "apricot" and "banana".
        Assert.Equal(["apricot", "banana"], a.LoadFrom(B("apr")).Select(x => S(x.Key)));

        a.Delete("apple");
        Assert.False(a.Contains(B("apple")));
        Assert.True(other.Contains(B("apple")));

        var batch = a.CreateWriteBatch();
        batch.Put(B("cherry"), B("4"));
        batch.Delete(B("banana"));
        a.Write(batch);
        Assert.Equal(["apricot", "cherry"], a.Keys.Select(S));
        // A batch created by another key space is rejected when written through this one.
        Assert.Throws<InvalidOperationException>(() => a.Write(other.CreateWriteBatch()));
    }

    [Fact]
    public void TransactionSeesItsOwnWritesAndCommitsThem()
    {
        var dir = TempDir();
        using (var db = new Database(dir))
        {
            var ks = new KeySpace(db, 5);
            ks.Put("kept", "old");
            ks.Put("gone", "old");
            // Writes go to the transaction only; the key space does not see them until Commit, as
            // the Contains checks below show.
            var tx = ks.BeginTransaction();
            tx.Put(B("new"), ByteBuffer.Get(B("v")));
            tx.Delete(B("gone"));

            Assert.True(tx.TryGetValue(B("new"), out byte[] nv));
            Assert.Equal("v", S(nv));
            Assert.False(tx.TryGetValue(B("gone"), out byte[] _));
            Assert.True(ks.Contains(B("gone")));
            Assert.False(ks.Contains(B("new")));
            // An empty prefix lists every key the transaction sees: "kept", plus its own "new",
            // minus the deleted "gone". The result is sorted because the method gives no order.
            Assert.Equal(["kept", "new"], tx.LoadPrefixedByUnordered([]).Select(x => S(x.Key)).OrderBy(x => x));

            // a preloaded value is handed over holding the one reference its release frees
            tx.Preload();
            Assert.True(tx.TryGetValue(B("kept"), out ByteBuffer kept));
            // Reads the private _refs counter by reflection and expects exactly one reference on
            // the handed-out buffer.
            Assert.Equal(1, typeof(ByteBuffer).GetField("_refs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(kept));

            tx.Commit();
        }
        // Reopening the same directory shows the committed transaction was persisted.
        using (var db = new Database(dir))
            Assert.Equal(["kept", "new"], new KeySpace(db, 5).Keys.Select(S));
    }

    [Fact]
    public void HttpCacheServesNotModifiedFromItsStoreAndEvictsPastItsSize()
    {
        var port = ProgramRunner.FreePort();
        var url = $"http://127.0.0.1:{port}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        int served = 0, notmodified = 0;
        // Each served body is 700 KiB. With the cache built with a size of 1 below, storing a
        // second body pushes the first one out.
        var body = new byte[700 * 1024];
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                var etag = "\"" + c.Request.Url.AbsolutePath + "\"";
                // The ETag is the quoted request path; a matching If-None-Match gets an empty 304.
                if (c.Request.Headers["If-None-Match"] == etag) { notmodified++; c.Response.StatusCode = 304; c.Response.Close(); continue; }
                served++;
                c.Response.Headers["ETag"] = etag;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();

        var cache = new HttpCache(TempDir(), 1);
        ByteBuffer Get(string path)
        {
            var done = new TaskCompletionSource<Result<ByteBuffer>>();
            Eldelin.HttpClient.GET(url + path, r => done.TrySetResult(r), cache: cache);
            Assert.True(done.Task.Wait(10000));
            Assert.True(done.Task.Result.IsSuccess, done.Task.Result.ToString());
            return done.Task.Result.Value;
        }

        Assert.Equal(body.Length, Get("a").Length);
        Assert.True(cache.TryGetCachedRequest(url + "a", out var etag, out _));
        Assert.Equal("\"/a\"", etag);
        // This second fetch sends the stored ETag, receives a 304, and must still return the full
        // cached body, giving one full serve and one 304.
        Assert.Equal(body.Length, Get("a").Length);
        Assert.Equal((1, 1), (served, notmodified));

        Get("b");
        // Eviction may run after the GET completes, so the test polls for up to 5 s.
        Assert.True(ProgramRunner.Eventually(() => !cache.TryGetCachedRequest(url + "a", out _, out _), 5000));
        Assert.True(cache.TryGetCachedRequest(url + "b", out _, out _));
        listener.Stop();
    }

    [Fact]
    public void StorageKeysResolveOnlyInsideTheStoreRoot()
    {
        var root = TempDir();
        Assert.True(Base.IO.StorageKeyPath.TryResolve(root, "a/b.dat", out var path));
        Assert.Equal(Path.Combine(root, "a", "b.dat"), path);
        // Both a ".." escape and an absolute path outside the root fail to resolve.
        Assert.False(Base.IO.StorageKeyPath.TryResolve(root, "../b.dat", out _));
        Assert.False(Base.IO.StorageKeyPath.TryResolve(root, Path.Combine(Path.GetTempPath(), "b.dat"), out _));
    }

    [Fact]
    public void EncryptedCredentialsRoundTrip()
    {
        // The input mixes a newline and a non-ASCII character; the ciphertext must not contain the
        // plain password.
        var secret = EncryptedAccountHelper.EncryptString("user\npässword");
        Assert.DoesNotContain("pässword", secret);
        Assert.Equal("user\npässword", EncryptedAccountHelper.DecryptString(secret));
        Assert.Equal("x", EncryptedAccountHelper.DecryptString16(EncryptedAccountHelper.EncryptString16("x")));
    }

    [Fact]
    public void ITunesLibraryPathsComeFromTheNewestLibraryXml()
    {
        var dir = TempDir();
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "iTunes Library.xml"), "<string>file://localhost/old.mp3</string>");
        // The older file is dated a day back, so "iTunes Music Library.xml" is the newest and gets
        // picked.
        File.SetLastWriteTimeUtc(Path.Combine(dir, "iTunes Library.xml"), DateTime.UtcNow.AddDays(-1));
        File.WriteAllText(Path.Combine(dir, "iTunes Music Library.xml"),
            "<key>Location</key><string>file://localhost/Music/A%20B/01%20Song.mp3</string>\n<string>not a file</string>\n<string>file://localhost/x.m4a</string>");

        var xml = ITunes.GetITunesXmlPath(dir);
        Assert.Equal("iTunes Music Library.xml", Path.GetFileName(xml));
        Assert.Equal(["localhost/Music/A B/01 Song.mp3", "localhost/x.m4a"], ITunes.GetPathsFromITunesXml(xml));
        // A directory that does not exist yields null rather than an exception.
        Assert.Null(ITunes.GetITunesXmlPath(Path.Combine(dir, "missing")));
    }
}
