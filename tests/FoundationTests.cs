using Eldelin;

namespace Tests;

public class CommandLineTests
{
    [Fact]
    public void ParsesDashDoubleDashAndValues()
    {
        Base.CommandLine.Args = ["-k", "--flag", "-name=v=1", "plain"];
        typeof(EldelinCommandLine).GetField("__commandline", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        Assert.Equal("1", EldelinCommandLine.Get("k"));
        Assert.Equal("1", EldelinCommandLine.Get("flag"));
        Assert.Equal("v=1", EldelinCommandLine.Get("name"));
        Assert.Null(EldelinCommandLine.Get("plain"));
        Assert.True(EldelinCommandLine.GetBool("k"));
    }
}
