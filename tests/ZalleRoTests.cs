/*
 * Process-level tests: one checks that a RAATServer is started only once and later callers connect
 * to it, and one runs the whole app on a virtual X display to check that it swaps in a new helper.
 * The first test sets the command line, a refcount port and XDG_DATA_HOME for the whole test
 * process, so it runs in the "process state" collection. The second works on a temporary copy of
 * the programs, finds processes by scanning /proc, and kills whatever it started.
 */
using System.Diagnostics;
using System.Net.Sockets;
using Eldelin;

namespace Tests;

[Collection("process state")]
public class ConnectOrStartTests
{
    /// <summary>
    /// Lets each thread hand back the process it started, so the test thread can read or kill it.
    /// </summary>
    sealed class Slot { public ChildProcess P; }

    [Fact]
    public void StartsRAATServerOnceThenConnectsToTheRunningOne()
    {
        var port = ProgramRunner.FreePort();
        Base.CommandLine.Args = ["-app=cs" + port];
        EldelinCommandLine.Inject("refcountport", port.ToString());
        // A fresh data directory keeps state left by other runs out of this one.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "zallero-test-" + Guid.NewGuid().ToString("N")));
        var path = Path.Combine(ProgramRunner.ProgramsDir, "RAATServer.exe");

        var first = new List<RAATStartStatus>();
        var second = new List<RAATStartStatus>();
        Slot a = new(), b = new();
        var ta = new Thread(() => RAATServer.ConnectOrStartAndWaitForExit(path, "-nointernetdiscovery -cloudurl=http://127.0.0.1:1/", s => { lock (first) first.Add(s); }, out a.P));
        ta.Start();
        Assert.True(ProgramRunner.Eventually(() => { lock (first) return first.Contains(RAATStartStatus.Started); }, 10000));
        // Waits until something accepts TCP connections on the refcount port before the second
        // caller starts.
        Assert.True(ProgramRunner.Eventually(() => { using var c = new TcpClient("127.0.0.1", port); return true; }, 10000));

        var tb = new Thread(() => RAATServer.ConnectOrStartAndWaitForExit(path, "", s => { lock (second) second.Add(s); }, out b.P));
        tb.Start();
        Assert.True(ProgramRunner.Eventually(() => { lock (second) return second.Contains(RAATStartStatus.Connected); }, 10000));
        // Connected with a null process means the second caller started nothing of its own.
        Assert.Null(b.P);

        // Killing the only server must let both callers return, the connected one included.
        a.P.Kill();
        Assert.True(ta.Join(15000));
        Assert.True(tb.Join(5000));
        Assert.Equal([RAATStartStatus.Started], first);
    }
}

/// <summary>ZalleRo itself, on an X server of its own (Xvfb), from a copy of the programs.</summary>
public class ZalleRoTests
{
    [Fact]
    public void SwapsInAnUpdatedHelperAndRelaunchesItself()
    {
        // The swap renames files next to the executables, so a private copy keeps the shared
        // programs directory untouched.
        var dir = Path.Combine(Path.GetTempPath(), "zallero-programs-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (var f in Directory.GetFiles(ProgramRunner.ProgramsDir))
            File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        // Next(50, 99) picks a display from :50 to :98; the one-second sleep gives the X server
        // time to start.
        var display = ":" + new Random().Next(50, 99);
        using var x = Process.Start(new ProcessStartInfo("Xvfb", display + " -screen 0 640x480x24") { UseShellExecute = false, RedirectStandardError = true });
        Environment.SetEnvironmentVariable("DISPLAY", display);
        Thread.Sleep(1000);
        using var zr = new ProgramRunner(Path.Combine(dir, "ZalleRo.exe"), "-nointernetdiscovery -nopush=1 -cloudurl=http://127.0.0.1:1/ -disablesoodmulticast -disablesoodbroadcast -disablesoodscan");
        try
        {
            int Count(string exe) => Pids(Path.Combine(dir, exe)).Count();
            // Exactly one helper and one RAATServer from the copied directory must be running
            // before the swap.
            Assert.True(ProgramRunner.Eventually(() => Count("ZalleRoHelper.exe") == 1 && Count("RAATServer.exe") == 1, 20000), zr.Output);

            // The staged "_new" file is a plain copy, and killing the helper is what sets off the
            // swap.
            File.Copy(Path.Combine(dir, "ZalleRoHelper.exe"), Path.Combine(dir, "ZalleRoHelper.exe_new"));
            foreach (var pid in Pids(Path.Combine(dir, "ZalleRoHelper.exe")))
                Process.GetProcessById(pid).Kill();

            // ZalleRo itself exits and leaves the replaced helper as "_old", and a fresh ZalleRo
            // with one helper is then expected to come back.
            Assert.True(zr.WaitForExit(15000), zr.Output);
            Assert.True(File.Exists(Path.Combine(dir, "ZalleRoHelper.exe_old")));
            Assert.False(File.Exists(Path.Combine(dir, "ZalleRoHelper.exe_new")));
            Assert.True(ProgramRunner.Eventually(() => Count("ZalleRo.exe") == 1 && Count("ZalleRoHelper.exe") == 1, 20000));
        }
        finally
        {
            // Matching on the directory kills every process started from the copy, relaunched ones
            // included.
            foreach (var pid in Pids(dir))
                try { Process.GetProcessById(pid).Kill(); } catch { }
            x.Kill();
        }
    }

    /// <summary>The processes whose command line names the path.</summary>
    static IEnumerable<int> Pids(string path) => Directory.GetDirectories("/proc")
        .Where(d => { try { return File.ReadAllText(d + "/cmdline").Contains(path); } catch { return false; } })
        .Select(d => int.TryParse(Path.GetFileName(d), out var pid) ? pid : -1).Where(x => x > 0).ToList();
}
