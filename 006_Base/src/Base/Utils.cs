/*
 * Process-wide helpers: command-line access and a quote-aware splitter, application identity built
 * from a name plus the -app= modifier, host and platform queries, a hard process exit, child
 * process runs, file and stream helpers, invariant parsing, hex and SHA-1 formatting, and building
 * a SOOD byte packet. The modifier is reread from CommandLine.Args on every access, while AppTitle
 * captures it once in SetApplicationName. SetApplicationName must run before AppNameWithModifier
 * or the local data directory can use the application name.
 */
using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Base;

/// <summary>The process's own command-line arguments (without the program name).</summary>
public static class CommandLine
{
    /// <summary>
    /// Drops element 0, the program path. Because the property is settable, later writes change
    /// what every AppNameModifier read sees.
    /// </summary>
    public static string[] Args { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToArray();
}

/// <summary>Splits a command-line string into arguments: blanks separate, double quotes group.</summary>
public static class CommandLineParser
{
    public static string[] Split(string commandline)
    {
        var args = new List<string>();
        var cur = new StringBuilder();
        bool inquote = false, any = false;
        // Example: a "b c" "" yields a, b c and an empty string, because a quote sets any even
        // with nothing between the quotes. Quotes are never kept, and backslashes are ordinary
        // characters.
        foreach (var c in commandline)
        {
            if (c == '"') { inquote = !inquote; any = true; }
            else if (char.IsWhiteSpace(c) && !inquote)
            {
                if (any) args.Add(cur.ToString());
                cur.Clear();
                any = false;
            }
            else { cur.Append(c); any = true; }
        }
        if (any) args.Add(cur.ToString());
        return args.ToArray();
    }
}

/// <summary>Utilities shared by all programs: application identity, paths, processes, parsing.</summary>
public static class Utils
{
    public static string AppName { get; private set; }
    public static string AppTitle { get; private set; }

    /// <summary>"-NAME" when the program was started with -app=NAME, else "".</summary>
    public static string AppNameModifier
    {
        get
        {
            var a = CommandLine.Args.FirstOrDefault(x => x.StartsWith("-app=", StringComparison.Ordinal) || x.StartsWith("--app=", StringComparison.Ordinal));
            // Uses the first matching argument and the text after its first '=', so --app=dev
            // gives -dev, the value IsDevEnvironment tests.
            return a == null ? "" : "-" + a.Substring(a.IndexOf('=') + 1);
        }
    }

    public static string AppNameWithModifier => AppName == null ? null : AppName + AppNameModifier;

    public static void SetApplicationName(string name, string title)
    {
        AppName = name;
        AppTitle = title + AppNameModifier;
    }

    public static bool IsDevEnvironment => AppNameModifier == "-dev";

    public static readonly Random Random = new();

    public static string MachineName => Environment.MachineName;

    /// <summary>
    /// Gives, for example, "Linux x64". Any OS that is neither Windows nor macOS is reported as
    /// Linux.
    /// </summary>
    public static string Platform => (OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "MacOS" : "Linux")
                                     + " " + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();

    public static string OSVersion => OperatingSystem.IsWindows() ? WinVersion.OSVersion : "Linux " + Environment.OSVersion.Version;

    public static string Vendor => _ReadDmi("sys_vendor");
    public static string Model => _ReadDmi("product_name");

    /// <summary>
    /// Reads the Linux sysfs DMI file. Any failure, including the file's absence on other systems,
    /// gives "Unknown".
    /// </summary>
    static string _ReadDmi(string name)
    {
        try { return File.ReadAllText("/sys/class/dmi/id/" + name).Trim(); }
        catch { return "Unknown"; }
    }

    /// <summary>Ends the process now. Under Mono, Environment.Exit can wait forever on a thread that sits in native code, so the process ends through _exit once its output is flushed.</summary>
    public static void Exit(int code)
    {
        // Flushes first because libc _exit ends the process without flushing managed buffers.
        // Failures are swallowed so the exit still happens.
        try { Log.Flush(); Console.Out.Flush(); Console.Error.Flush(); } catch { }
        if (!OperatingSystem.IsWindows())
            _exit(code);
        // Reached only on Windows, since _exit does not return.
        Environment.Exit(code);
    }

    [System.Runtime.InteropServices.DllImport("libc")]
    static extern void _exit(int code);

    /// <summary>
    /// Falls back to this library's assembly when there is no entry assembly.
    /// </summary>
    public static string ApplicationStartupExePath => Path.GetFullPath((System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Utils).Assembly).Location);
    public static string ApplicationStartupPath => Path.GetDirectoryName(ApplicationStartupExePath);

    /// <summary>The file of that name beside the running programs; null when it isn't there (unless null_if_missing is false).</summary>
    public static string PathForResource(string name, bool null_if_missing = true)
    {
        var p = Path.Combine(ApplicationStartupPath, name);
        return !null_if_missing || File.Exists(p) ? p : null;
    }

    public static string GetLocalApplicationDataDirectory()
    {
        // Falls back to a fixed folder name before SetApplicationName has run. CreateDirectory
        // does nothing if the folder already exists.
        var d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), AppNameWithModifier ?? "Zalsabex");
        Directory.CreateDirectory(d);
        return d;
    }

    public static int RunProcess(string cmd, string args, out string output) => RunProcess(cmd, args, out output, out _);

    public static int RunProcess(string cmd, string args, out string stdout, out string stderr)
    {
        var psi = new ProcessStartInfo(cmd, args) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true };
        using var p = Process.Start(psi);
        // Stderr drains asynchronously while stdout is read, so a child that fills one pipe cannot
        // stall while the other is being read.
        var err = p.StandardError.ReadToEndAsync();
        stdout = p.StandardOutput.ReadToEnd();
        stderr = err.Result;
        p.WaitForExit();
        return p.ExitCode;
    }

    /// <summary>Reads the stream line by line on a background thread until it ends.</summary>
    public static void DumpProcessStreamLongRunning(Stream stream, Action<string> line)
    {
        new Thread(() =>
        {
            try
            {
                // Disposing the reader also closes the stream. The background thread does not keep
                // the process alive, and a read error ends the loop with a debug log entry.
                using var r = new StreamReader(stream);
                string s;
                while ((s = r.ReadLine()) != null)
                    line(s);
            }
            catch (Exception e) { Log.WriteDebug("process stream ended: " + e.Message); }
        }) { IsBackground = true }.Start();
    }

    public static void AtomicFileMove(string from, string to)
    {
        // File.Replace requires an existing destination, so a missing one takes the File.Move path
        // instead.
        if (File.Exists(to))
            File.Replace(from, to, null);
        else
            File.Move(from, to);
    }

    public static void CopyStream(Stream from, Stream to) => from.CopyTo(to);

    public static string UrlEncode(string s) => Uri.EscapeDataString(s);

    public static bool TryParseInt(string s, out int v) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
    public static T Parse<T>(string s) where T : struct, Enum
    {
        // Enum.Parse also accepts numbers such as "7", so IsDefined rejects values that name no
        // member.
        var v = (T)Enum.Parse(typeof(T), s, true);
        return Enum.IsDefined(typeof(T), v) ? v : throw new ArgumentException($"{s} is no {typeof(T).Name}");
    }

    public static string ToXxd(byte[] buf, int offset, int count)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < count; i += 16)
        {
            // Each row starts on a new line with an 8-digit hex offset counted from offset. Bytes
            // 01 02 03 render as 00000000: 0102 03, with a space after each odd index.
            sb.AppendFormat("\n{0:x8}: ", i);
            for (int j = i; j < i + 16 && j < count; j++)
                sb.AppendFormat("{0:x2}", buf[offset + j]).Append(j % 2 == 1 ? " " : "");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Writes lowercase two-digit hex for each byte. ConvertFromBase16 accepts either case.
    /// </summary>
    public static string ConvertToBase16(byte[] data) => string.Concat(data.Select(b => b.ToString("x2")));
    public static byte[] ConvertFromBase16(string s) => Convert.FromHexString(s);

    public static string StringSHA1(string s)
    {
        using var sha = SHA1.Create();
        return ConvertToBase16(sha.ComputeHash(Encoding.UTF8.GetBytes(s)));
    }

    /// <summary>A SOOD packet: "SOOD", version 2, the type, then each key (1-byte length) and value (2-byte length, 0xffff for null).</summary>
    public static byte[] Build(byte type, Dictionary<string, string> map)
    {
        var ms = new MemoryStream();
        ms.Write(Encoding.ASCII.GetBytes("SOOD"), 0, 4);
        ms.WriteByte(2);
        ms.WriteByte(type);
        foreach (var kv in map)
        {
            var k = Encoding.UTF8.GetBytes(kv.Key);
            ms.WriteByte((byte)k.Length);
            ms.Write(k, 0, k.Length);
            if (kv.Value == null)
            {
                ms.WriteByte(0xff); ms.WriteByte(0xff);
                continue;
            }
            var v = Encoding.UTF8.GetBytes(kv.Value);
            // Writes the value length big-endian in two bytes, then the UTF-8 bytes; for example,
            // "abc" writes 00 03. Keys are written in dictionary enumeration order.
            ms.WriteByte((byte)(v.Length >> 8)); ms.WriteByte((byte)v.Length);
            ms.Write(v, 0, v.Length);
        }
        return ms.ToArray();
    }
}
