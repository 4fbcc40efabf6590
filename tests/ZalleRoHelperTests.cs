using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests;

/// <summary>The helper binds SOOD's port, so its tests run one helper at a time.</summary>
[CollectionDefinition("helper", DisableParallelization = true)]
public class HelperCollection { }

/// <summary>A started helper, registered with the cloud stand-in.</summary>
public sealed class Helper : IDisposable
{
    public readonly Cloud Cloud = new();
    public readonly ProgramRunner Program;
    public readonly string DeviceId;
    public readonly int Port;

    public Helper() : this(null) { }

    internal Helper(string datahome)
    {
        // Multicast, broadcast and scanning are switched off, so the program is reached only
        // through its unicast SOOD port, TCP port and cloud URL.
        Program = ProgramRunner.Program("ZalleRoHelper.exe", $"-cloudurl={Cloud.Url} -disablesoodmulticast -disablesoodbroadcast -disablesoodscan -pushtimeoutms=1000", datahome);
        JDictionary device = null;
        Assert.True(ProgramRunner.Eventually(() => (device = ((JDictionary)Cloud.State()["devices"]).Values.Cast<JDictionary>().FirstOrDefault()) != null), Program.Output);
        DeviceId = device.GetString("deviceId");
        var service = (JDictionary)((JList)device["services"])[0];
        Assert.Equal("com.roonlabs.zallero.tcp", service["serviceId"]);
        Port = new Uri((string)((JList)service["localEndpoints"])[0]).Port;
    }

    /// <summary>Sends the request lines; returns the reply lines that came within the time.</summary>
    public List<JDictionary> Ask(int replies, params string[] requests)
    {
        // All requests are written before any reply is read, so replies to different requests may
        // interleave in any order.
        using var c = new TcpClient("127.0.0.1", Port);
        var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\n" };
        foreach (var r in requests) w.WriteLine(r);
        // A read that waits 5000 ms throws IOException, which ends the loop. Asking for more
        // replies than arrive therefore costs one timeout and returns the shorter list.
        c.ReceiveTimeout = 5000;
        var reader = new StreamReader(c.GetStream());
        var got = new List<JDictionary>();
        try
        {
            while (got.Count < replies)
                got.Add((JDictionary)JSON.JsonDecode(reader.ReadLine()));
        }
        catch (IOException) { }
        return got;
    }

    public bool Subscribed => ProgramRunner.Eventually(() => ((JList)Cloud.State()["subscribers"]).Contains(DeviceId), 30000);

    public void Dispose() { Program.Dispose(); Cloud.Dispose(); }
}

[Collection("helper")]
public class ZalleRoHelperTests : IClassFixture<Helper>
{
    readonly Helper _h;
    public ZalleRoHelperTests(Helper h) { _h = h; }

    [Fact]
    public void AnswersUpdateControlRequests()
    {
        // Nine requests but ten replies: request 2 also receives a Changed notification when
        // request 5 changes the mode while subscription s is open.
        var r = _h.Ask(10,
            "{\"request\":\"updates_get\",\"request_id\":1}",
            "{\"request\":\"updates_subscribe\",\"subscription_id\":\"s\",\"request_id\":2}",
            "{\"request\":\"set_update_mode\",\"mode\":\"Sometimes\",\"request_id\":3}",
            "{\"request\":\"set_update_mode\",\"mode\":\"7\",\"request_id\":4}",
            "{\"request\":\"set_update_mode\",\"mode\":\"Disabled\",\"request_id\":5}",
            "{\"request\":\"updates_unsubscribe\",\"subscription_id\":\"other\",\"request_id\":6}",
            "{\"request\":\"updates_unsubscribe\",\"request_id\":7}",
            "{\"request\":\"no_such_request\",\"request_id\":8}",
            "{\"request\":\"updates_unsubscribe\",\"subscription_id\":\"s\",\"request_id\":9}");
        // Single requires exactly one reply per id, so it is not used for id 2, which gets both a
        // Success and a Changed reply. JSON numbers decode as double, hence the casts.
        string Status(int id) => r.Where(x => (double)x["request_id"] == id).Select(x => x.GetString("status")).Single();

        var get = r.First(x => (double)x["request_id"] == 1);
        Assert.Equal("Success", get.GetString("status"));
        Assert.Equal(true, ((JDictionary)get["updates"])["is_supported"]);
        Assert.Equal(false, r.First(x => (double)x["request_id"] == 2 && x.GetString("status") == "Success")["is_final"]);
        // Both an unknown mode name and a numeric string are rejected, and neither produces a
        // Changed notification.
        Assert.Equal("InvalidRequest", Status(3));
        Assert.Equal("InvalidRequest", Status(4));
        Assert.Equal("Success", Status(5));
        // Single also proves that exactly one notification was sent; request 9 closes s, so
        // nothing more arrives on it.
        var changed = r.Single(x => x.GetString("status") == "Changed");
        Assert.Equal(2.0, changed["request_id"]);
        Assert.Equal("Disabled", ((JDictionary)changed["updates"]).GetString("update_mode"));
        // Unsubscribing an id that was never subscribed gives NotFound, while omitting
        // subscription_id gives InvalidRequest at request 7.
        Assert.Equal("NotFound", Status(6));
        Assert.Equal("InvalidRequest", Status(7));
        Assert.Equal("InvalidRequest", Status(8));
        Assert.Equal("Success", Status(9));
    }

    [Fact]
    public void AnswersASoodQueryForItsServiceOnly()
    {
        // Sends one query from an ephemeral loopback port to port 9003 and returns the parsed
        // reply fields, or null if nothing arrives within 3000 ms.
        Dictionary<string, string> Ask(string service_id)
        {
            using var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var q = new Dictionary<string, string> { { "query", "service_lookup" }, { "service_id", service_id }, { "_tid", Guid.NewGuid().ToString() } };
            var pkt = Utils.Build(0x51, q);
            u.Send(pkt, pkt.Length, new IPEndPoint(IPAddress.Loopback, 9003));
            var t = u.ReceiveAsync();
            if (!t.Wait(3000)) return null;
            var b = t.Result.Buffer;
            Assert.Equal("SOOD", Encoding.ASCII.GetString(b, 0, 4));
            Assert.Equal(0x52, b[5]);
            var r = new Dictionary<string, string>();
            // Fields start at offset 6: a one-byte key length, the key, a two-byte big-endian
            // value length, then the value. For example, length bytes 0x00 0x05 give a five-byte
            // value.
            for (int i = 6; i < b.Length;)
            {
                var k = Encoding.UTF8.GetString(b, i + 1, b[i]); i += 1 + b[i];
                var n = b[i] << 8 | b[i + 1]; i += 2;
                r[k] = Encoding.UTF8.GetString(b, i, n); i += n;
            }
            return r;
        }

        Dictionary<string, string> answer = null;
        // Retried for up to 10000 ms, because a null answer may only mean the helper has not yet
        // bound its port.
        Assert.True(ProgramRunner.Eventually(() => (answer = Ask("5a955bb8-9673-4f8d-9437-4c6b7b18fba8")) != null, 10000));
        Assert.Equal(_h.Port.ToString(), answer["tcp_port"]);
        // The SOOD unique_id is the device id without its "zallero/" prefix.
        Assert.Equal(_h.DeviceId, "zallero/" + answer["unique_id"]);
        // A query for any other service id gets no reply at all, not an error reply.
        Assert.Null(Ask(Guid.NewGuid().ToString()));
    }

    [Fact]
    public void HandlesAndAcksPushedMessagesAndOpensRemoteSupport()
    {
        Assert.True(_h.Subscribed, _h.Program.Output);
        // Counting bit requests beforehand lets the test see that this push caused a new one.
        var before = ((JList)_h.Cloud.State()["bitRequests"]).Count;
        var id = ((JDictionary)JSON.JsonDecode(_h.Cloud.Post("_/push?deviceId=" + _h.DeviceId, "{\"type\":\"bits_update\"}"))).GetString("messageId");
        Assert.True(ProgramRunner.Eventually(() => ((JList)_h.Cloud.State()["acks"]).Contains(id)), _h.Program.Output);
        Assert.True(ProgramRunner.Eventually(() => ((JList)_h.Cloud.State()["bitRequests"]).Count > before), _h.Program.Output);

        _h.Cloud.Post("_/push?deviceId=" + _h.DeviceId, $"{{\"type\":\"remote_support\",\"url\":\"ws://127.0.0.1:{_h.Cloud.Port}/remotesupport.example/session\"}}");
        Assert.True(ProgramRunner.Eventually(() => (bool)_h.Cloud.State()["remoteSupportOpen"]), _h.Program.Output);
        var info = _h.Cloud.Post("_/remotesupport?name=get_system_info", "{}");
        Assert.StartsWith("Success\n", info);
        Assert.Contains("system_info", info);
        Assert.StartsWith("InvalidRequest", _h.Cloud.Post("_/remotesupport?name=format_disk", ""));
        Assert.StartsWith("Success\n", _h.Cloud.Post("_/remotesupport?name=upload_log", "{\"upload_url\":\"https://remotesupport.example/upload\"}"));
        var uploads = ((JList)_h.Cloud.State()["uploads"]).Cast<JDictionary>().ToList();
        // A successful upload_log records three upload steps in order, and the third carries log
        // text that includes the startup line.
        Assert.Equal(["init", "starting", "upload"], uploads.Select(x => x.GetString("action")));
        Assert.Contains("Starting ZalleRo", uploads[2].GetString("content"));
        // An unreachable upload URL (port 1) is reported as UnexpectedError, and the next line
        // checks that the helper keeps running.
        Assert.StartsWith("UnexpectedError\n", _h.Cloud.Post("_/remotesupport?name=upload_log", "{\"upload_url\":\"http://127.0.0.1:1/upload\"}"));
        Assert.False(_h.Program.HasExited);
    }
}

[Collection("helper")]
public class UpdatesTests
{
    [Fact]
    public void ChecksDownloadsNewFilesAndRelaunchesThroughItsAction()
    {
        using var h = new Helper();
        var name = "UpdateTest" + Guid.NewGuid().ToString("N") + ".txt";
        // The download lands beside the programs as the released file name plus "_new", and the
        // finally block removes it.
        var target = Path.Combine(ProgramRunner.ProgramsDir, name + "_new");
        try
        {
            // A release with machine_value 9 and one file whose content is the base64 of "new
            // build".
            h.Cloud.Post("_/release", $"{{\"machine_value\":9,\"display_value\":\"9.0\",\"branch\":\"dev\",\"files\":{{\"{name}\":\"{Convert.ToBase64String(Encoding.UTF8.GetBytes("new build"))}\"}}}}");
            Assert.Equal("Success", h.Ask(1, "{\"request\":\"updates_check_for_updates\"}")[0].GetString("status"));
            JDictionary updates = null;
            // The check runs in the background, so updates_get is polled until it reports
            // UpdateAvailable.
            Assert.True(ProgramRunner.Eventually(() => (updates = (JDictionary)h.Ask(1, "{\"request\":\"updates_get\"}")[0]["updates"]).GetString("status") == "UpdateAvailable"));
            Assert.Equal("9.0", ((JDictionary)updates["available_version"]).GetString("display_value"));

            h.Ask(1, "{\"request\":\"updates_download_and_install\"}");
            Assert.True(ProgramRunner.Eventually(() => File.Exists(target)), h.Program.Output);
            Assert.True(ProgramRunner.Eventually(() => ((JDictionary)h.Ask(1, "{\"request\":\"updates_get\"}")[0]["updates"]).GetString("status") == "ReadyToRelaunch"));
            Assert.Equal("new build", File.ReadAllText(target));

            // Zero replies are awaited, because relaunching makes the helper exit, which must
            // happen within 5000 ms with exit code 0.
            h.Ask(0, "{\"request\":\"updates_relaunch\"}");
            Assert.True(h.Program.WaitForExit(5000));
            Assert.Equal(0, h.Program.ExitCode);
        }
        finally { File.Delete(target); }
    }

    [Fact]
    public void KeepsItsUpdateModeAndUniqueIdAcrossRuns()
    {
        string datahome, device;
        using (var first = new Helper())
        {
            // Disposing first stops its process, so second reuses the same data directory without
            // both programs running at once.
            Assert.Equal("Success", first.Ask(1, "{\"request\":\"set_update_mode\",\"mode\":\"Disabled\"}")[0].GetString("status"));
            (datahome, device) = (first.Program.DataHome, first.DeviceId);
        }
        using var second = new Helper(datahome);
        Assert.Equal(device, second.DeviceId);
        Assert.Equal("Disabled", ((JDictionary)second.Ask(1, "{\"request\":\"updates_get\"}")[0]["updates"]).GetString("update_mode"));
    }
}
