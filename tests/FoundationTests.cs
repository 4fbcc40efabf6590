using System.Net;
using System.Net.Sockets;
using Eldelin;
using Zalsabex.Moo;

namespace Tests;

/// <summary>Tests that change the process's command line run one at a time.</summary>
[CollectionDefinition("process state", DisableParallelization = true)]
public class ProcessStateCollection { }

[Collection("process state")]
public class CommandLineAndBitsTests
{
    [Fact]
    public void ParsesDashDoubleDashAndValues()
    {
        Base.CommandLine.Args = ["-k", "--flag", "-name=v=1", "plain", "-n=0"];
        typeof(EldelinCommandLine).GetField("__commandline", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        Assert.Equal("1", EldelinCommandLine.Get("k"));
        Assert.Equal("1", EldelinCommandLine.Get("flag"));
        Assert.Equal("v=1", EldelinCommandLine.Get("name"));
        Assert.Null(EldelinCommandLine.Get("plain"));
        Assert.True(EldelinCommandLine.GetBool("k"));
        Assert.False(EldelinCommandLine.GetBool("n"));
        Assert.Equal(0, EldelinCommandLine.GetInt("n"));
        Assert.Null(EldelinCommandLine.GetInt("name"));
    }

    [Fact]
    public void BitsTakeCommandLineInjectionsAndFallBackToDefaults()
    {
        EldelinCommandLine.Inject("bit:test.injected_int", "42");
        EldelinCommandLine.Inject("bit:test.injected_dict", "{\"a\":\"b\"}");
        typeof(Bits).GetMethod("_InjectCommandLineOverrides", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);

        Assert.Equal(42, Bits.Get("test.injected_int").GetInt(7));
        Assert.True(Bits.Get("test.injected_dict").TryGetJDictionary(out var d));
        Assert.Equal("b", d.GetString("a"));
        Assert.Equal(7, Bits.Get("test.not_set").GetInt(7));
        Assert.False(Bits.Get("test.not_set").GetBool());
    }
}

public class SettingsTests
{
    [Fact]
    public void SettingsAndRegistryValuesOutliveTheirInstances()
    {
        var root = Path.Combine(Path.GetTempPath(), "zallero-settings-" + Guid.NewGuid().ToString("N"));
        new EldelinSettings(root, "unique_id").String = "abc";
        new EldelinRegistry(root, "Core", "count").Int = 5;

        Assert.True(new EldelinSettings(root, "unique_id").Exists);
        Assert.Equal("abc", new EldelinSettings(root, "unique_id").String);
        Assert.Equal(5, new EldelinRegistry(root, "Core", "count").Int);
        Assert.False(new EldelinRegistry(root, "Core", "missing").Exists);

        new EldelinRegistry(root, "Core", "count").Delete();
        Assert.False(new EldelinRegistry(root, "Core", "count").Exists);
    }
}

public class FileLogWriterTests
{
    [Fact]
    public void RollsToNumberedFilesAndKeepsOnlyTheNewest()
    {
        var dir = Path.Combine(Path.GetTempPath(), "zallero-log-" + Guid.NewGuid().ToString("N"));
        var w = new FileLogWriter("app", dir, 200, 3, false);
        for (int i = 0; i < 40; i++)
            w.WriteInfo("line " + i.ToString("00") + " " + new string('x', 30));
        w.Close();

        var files = Directory.GetFiles(dir).Select(Path.GetFileName).Where(x => x != "app_log.txt").OrderBy(x => x).ToArray();
        Assert.Equal(["app_log.01.txt", "app_log.02.txt", "app_log.03.txt"], files);
        Assert.Contains("line 39", string.Concat(Directory.GetFiles(dir).Select(File.ReadAllText)));
        Assert.DoesNotContain("line 00 ", string.Concat(Directory.GetFiles(dir).Select(File.ReadAllText)));
    }
}

public class MooTests
{
    [Fact]
    public async Task RequestGetsContinueAndCompleteOverLoopback()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        await client.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        var server = new MooConnection(new MooSocketTransport(listener.AcceptSocket()));
        server.RequestReceived += (cx, req) =>
        {
            cx.Continue("Progress", new JDictionary { { "echo", req.GetJDictionaryContent().GetString("say") } });
            cx.Complete("Success");
        };
        server.Start();

        var conn = new MooConnection(new MooSocketTransport(client));
        conn.Start();
        var replies = new List<MooMessage>();
        var done = new TaskCompletionSource<bool>();
        var req = new MooMessage { Name = "echo", ContentType = "application/json" };
        req.Content.Set("{\"say\":\"hi\"}");
        conn.Request(req, m => { lock (replies) replies.Add(m); if (m?.Verb == "COMPLETE") done.TrySetResult(true); });

        Assert.True(await Task.WhenAny(done.Task, Task.Delay(5000)) == done.Task);
        Assert.Equal(["CONTINUE", "COMPLETE"], replies.Select(x => x.Verb));
        Assert.Equal("hi", replies[0].GetJDictionaryContent().GetString("echo"));
        Assert.Equal("Success", replies[1].Name);
        conn.Dispose();
        server.Dispose();
    }

    [Fact]
    public void ParserRejectsWhatIsNotMoo()
    {
        bool Parse(string s, out MooMessage m) => new MooMessageParser().TryParse(System.Text.Encoding.UTF8.GetBytes(s), out m);
        Assert.Throws<MooProtocolViolationException>(() => Parse("HTTP/1.1 GET x\n\n", out _));
        Assert.Throws<MooProtocolViolationException>(() => Parse("MOO/1 REQUEST x\n\n", out _));
        Assert.Throws<MooProtocolViolationException>(() => Parse("MOO/1 REQUEST x\nRequest-Id 1\n\n", out _));
        Assert.True(Parse("MOO/1 REQUEST x\nRequest-Id: 1\nContent-Length: 2\n\nab", out var m));
        Assert.Equal("ab", m.Content.AsString());
        Assert.False(Parse("MOO/1 REQUEST x\nRequest-Id: 1\nContent-Length: 5\n\nab", out _));
    }
}

public class ChildProcessTests
{
    [Fact]
    public void RunsARealProcessWithQuotedArgumentsAndItsExitCode()
    {
        using var p = new ChildProcess { StartInfo = { FileName = "/bin/sh", Arguments = "-c \"echo $0 $1; exit 3\" \"a b\" c", RedirectStandardOutput = true } };
        p.Start();
        var output = new StreamReader(p.StandardOutput).ReadToEnd();
        p.WaitForExit();
        Assert.Equal("a b c\n", output);
        Assert.Equal(3, p.ExitCode);
        Assert.Throws<InvalidOperationException>(() => p.StartInfo.Arguments = "x");
    }
}
