/*
 * Spawns a shell, cmd.exe on Windows and /bin/sh elsewhere. The shell polls until this process's
 * id is gone, then runs the startup executable again with the same command-line arguments, quoted
 * for that shell.
 */
namespace Base;

/// <summary>Starts this program again once the current process has exited.</summary>
public static class Restart
{
    public static void RestartAppAfterShutdown()
    {
        var exe = Utils.ApplicationStartupExePath;
        var pid = System.Diagnostics.Process.GetCurrentProcess().Id;
        // POSIX single-quoting: an embedded ' becomes '\'' so the argument a'b turns into
        // 'a'\''b'.
        var args = string.Join(" ", CommandLine.Args.Select(a => "'" + a.Replace("'", "'\\''") + "'"));
        var run = OperatingSystem.IsWindows() ? "\"" + exe + "\" " + string.Join(" ", CommandLine.Args.Select(QuoteWindowsArg))
                : (Type.GetType("Mono.Runtime") != null ? "mono " : "") + "'" + exe + "' " + args;
        var script = OperatingSystem.IsWindows()
            ? $"/c \"cmd /c \"for /l %i in (0) do (tasklist /fi \"PID eq {pid}\" | find \"{pid}\" >nul || exit)\" & start \"\" {run}\""
            : $"-c \"while kill -0 {pid} 2>/dev/null; do sleep 0.2; done; exec {run.Replace("\"", "\\\"")}\"";
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(OperatingSystem.IsWindows() ? "cmd.exe" : "/bin/sh", script)
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            WorkingDirectory = Utils.ApplicationStartupPath
        });
    }

    private static string QuoteWindowsArg(string a)
    {
        // Backslashes before a quote are doubled and the quote is escaped, so a\"b becomes a\\\"b.
        // Trailing backslashes are doubled so they cannot escape the closing quote.
        var s = System.Text.RegularExpressions.Regex.Replace(a, @"(\\*)""", @"$1$1\""");
        s = System.Text.RegularExpressions.Regex.Replace(s, @"(\\+)$", "$1$1");
        return "\"" + s + "\"";
    }
}
