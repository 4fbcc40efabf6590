using System.Net.Sockets;

namespace Tests;

public class RAATServerTests
{
    static string Args(int refport) => $"-logtoconsole -app=t{refport} -refcountport={refport} -nointernetdiscovery -cloudurl=http://127.0.0.1:1/";

    [Fact]
    public void ExitsWithNoClientAfterTenSeconds()
    {
        var port = ProgramRunner.FreePort();
        using var p = ProgramRunner.Program("RAATServer.exe", Args(port));
        Assert.False(p.WaitForExit(7000), p.Output);
        Assert.True(p.WaitForExit(10000), p.Output);
        Assert.Equal(0, p.ExitCode);
    }

    [Fact]
    public void StaysWhileAClientHoldsItAndExitsWhenTheLastLeaves()
    {
        var port = ProgramRunner.FreePort();
        using var p = ProgramRunner.Program("RAATServer.exe", Args(port));
        TcpClient a = null, b = null;
        Assert.True(ProgramRunner.Eventually(() => (a = new TcpClient("127.0.0.1", port)) != null, 8000), p.Output);
        b = new TcpClient("127.0.0.1", port);
        Assert.False(p.WaitForExit(12000), p.Output);
        a.Close();
        Assert.False(p.WaitForExit(1500), p.Output);
        b.Close();
        Assert.True(p.WaitForExit(5000), p.Output);
    }

    [Fact]
    public void RunsTheManagerRegistersItsServiceAndHandsItItsBits()
    {
        using var cloud = new Cloud();
        cloud.Post("_/bits", "{\"zalsabex.raatserver.raatmanager_json_bits\":{\"volume\":7},\"unrelated.bit\":1}");
        var port = ProgramRunner.FreePort();
        using var p = ProgramRunner.Program("RAATServer.exe", $"-logtoconsole -app=t{port} -refcountport={port} -noexit -cloudurl={cloud.Url}");

        Assert.True(p.WaitFor("Info: [raatmanager stand-in] created for unique_id"), p.Output);
        Assert.Contains("Warn: [raatmanager stand-in] no audio devices", p.Output);
        Assert.Contains("Debug: [raatmanager stand-in] machine", p.Output);
        var unique_id = p.Output.Split('\n').First(x => x.Contains("unique_id    = ")).Split('=')[1].Trim();

        JDictionary device = null;
        Assert.True(ProgramRunner.Eventually(() => (device = (JDictionary)((JDictionary)cloud.State()["devices"])["raatserver/" + unique_id]) != null), p.Output);
        var service = (JDictionary)((JList)device["services"])[0];
        Assert.Equal("com.roonlabs.raatserver.tcp", service["serviceId"]);
        var endpoint = new Uri((string)((JList)service["localEndpoints"])[0]);

        using var manager = new TcpClient("127.0.0.1", endpoint.Port);
        var state = new StreamReader(manager.GetStream()).ReadToEnd();
        Assert.Contains("unique_id=" + unique_id, state);
        Assert.Contains("bits={\"volume\":7}", state);

        var info = (JDictionary)((JList)cloud.State()["bitRequests"])[0];
        Assert.Equal("Linux " + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant(), info.GetString("platform"));
        Assert.Equal((1.0, "dev"), (info["machineversion"], info.GetString("branch")));
    }
}
