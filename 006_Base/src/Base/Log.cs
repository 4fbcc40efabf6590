/*
 * Routes log lines from the static Log facade to one shared ILogWriter. That writer is a
 * do-nothing NullLogWriter until Init installs another. The colour console writer picks a colour
 * by searching each finished line for level markers such as " Error: ". The params overloads
 * format with string.Format before passing the text on.
 */
namespace Base;

/// <summary>A destination for log lines.</summary>
public interface ILogWriter
{
    void WriteTrace(string s);
    void WriteDebug(string s);
    void WriteInfo(string s);
    void WriteWarning(string s);
    void WriteError(string s);
    void WriteCritical(string s);
    void Flush();
}

public class NullLogWriter : ILogWriter
{
    public void WriteTrace(string s) { }
    public void WriteDebug(string s) { }
    public void WriteInfo(string s) { }
    public void WriteWarning(string s) { }
    public void WriteError(string s) { }
    public void WriteCritical(string s) { }
    public void Flush() { }
}

public class ConsoleLogWriter : StreamLogWriter
{
    public ConsoleLogWriter() : base(Console.Out) { }
}

/// <summary>Console writer that colours each line by its level.</summary>
public class ColorConsoleLogWriter : StreamLogWriter
{
    readonly TextWriter _tw;
    /// <summary>
    /// A null writer means the console. _tw holds the same object the base writes to, so the lock
    /// below guards it.
    /// </summary>
    public ColorConsoleLogWriter(TextWriter tw) : base(tw ?? Console.Out) { _tw = tw ?? Console.Out; }

    protected override void WriteLine(string s)
    {
        // Lines that match no marker, such as Info lines, stay Gray; Critical and Error share red.
        var color = s.Contains(" Critical: ") || s.Contains(" Error: ") ? ConsoleColor.Red
                  : s.Contains(" Warn: ") ? ConsoleColor.Yellow
                  : s.Contains(" Trace: ") || s.Contains(" Debug: ") ? ConsoleColor.DarkGray
                  : ConsoleColor.Gray;
        // Console colour is process-wide, so setting it, writing and resetting happen under one
        // lock. Without it, another thread writing through this writer could print in the wrong
        // colour.
        lock (_tw)
        {
            Console.ForegroundColor = color;
            base.WriteLine(s);
            Console.ResetColor();
        }
    }
}

/// <summary>The process-wide log, written through the writer given to Init.</summary>
public static class Log
{
    /// <summary>
    /// Starts silent, so logging before Init is dropped instead of failing.
    /// </summary>
    static ILogWriter _writer = new NullLogWriter();

    public static ILogWriter Writer => _writer;
    /// <summary>
    /// Only these two writer types count; any other writer aimed at Console.Out does not.
    /// </summary>
    public static bool IsLoggingToConsole => _writer is ConsoleLogWriter || _writer is ColorConsoleLogWriter;

    /// <summary>
    /// Null restores the silent writer instead of leaving _writer null.
    /// </summary>
    public static void Init(ILogWriter writer) => _writer = writer ?? new NullLogWriter();

    public static void WriteTrace(string s) => _writer.WriteTrace(s);
    public static void WriteDebug(string s) => _writer.WriteDebug(s);
    public static void WriteInfo(string s) => _writer.WriteInfo(s);
    public static void WriteWarning(string s) => _writer.WriteWarning(s);
    public static void WriteError(string s) => _writer.WriteError(s);
    public static void WriteCritical(string s) => _writer.WriteCritical(s);

    /// <summary>
    /// string.Format throws FormatException when s has a placeholder beyond the args given; literal
    /// braces in s must be doubled.
    /// </summary>
    public static void WriteTrace(string s, params object[] args) => WriteTrace(string.Format(s, args));
    public static void WriteDebug(string s, params object[] args) => WriteDebug(string.Format(s, args));
    public static void WriteInfo(string s, params object[] args) => WriteInfo(string.Format(s, args));
    public static void WriteWarning(string s, params object[] args) => WriteWarning(string.Format(s, args));
    public static void WriteError(string s, params object[] args) => WriteError(string.Format(s, args));

    /// <summary>
    /// Appends the exception's ToString, with its type, message and stack trace, and logs at Error
    /// level.
    /// </summary>
    public static void WriteException(string s, Exception e) => WriteError(s + ": " + e);
    public static void Flush() => _writer.Flush();
}
