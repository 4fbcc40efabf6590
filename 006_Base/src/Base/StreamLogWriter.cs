/*
 * Writes level-tagged, timestamped lines to a TextWriter, or to a Stream wrapped in a
 * StreamWriter, flushing after every line while holding one lock. UpdateRemoteLocalTime stores a
 * remote UTC offset, and _GetTime uses it to add the remote wall-clock time to each line. Call
 * Init, or use a constructor that takes a writer or stream, before writing. Without a writer,
 * WriteLine's exception is caught and reported on the console.
 */
using System.Globalization;

namespace Base;

public class StreamLogWriter : ILogWriter, IDisposable
{
    TextWriter? sw;
    Stream? _stream;
    public Stream? Stream => _stream;
    /// <summary>
    /// Guards the writer and stream fields and every write and flush, so Close cannot clear the
    /// writer halfway through a line.
    /// </summary>
    object _lock = new object();

    // Remote data for log prints for debug / tracing purposes only
    bool _remote_local_is_error = false;
    DateTime _remote_local_time; // this is the remote time
    /// <summary>
    /// _GetTime uses this only when it is nonzero and the process is in UTC.
    /// </summary>
    double _remote_local_time_utc_offset_minutes; // this is the remote calculated utc offset. This does not change over time (correct for Time Zones with DST)
    bool _is_process_utc_timezone = false; // this is process local so some timezones may be UTC, eg UT,GMT
    public StreamLogWriter()
    {
    }
    public StreamLogWriter(Stream outstream)
    {
        Init(outstream);
    }
    public void Dispose()
    {
        sw?.Dispose();
        _stream?.Dispose();
    }
    public StreamLogWriter(TextWriter otw)
    {
        Init(otw);
    }
    public void Init(TextWriter otw)
    {
        lock (_lock)
        {
            this.sw = otw;
        }
    }
    public void Init(Stream outstream)
    {
        lock (_lock)
        {
            _stream = outstream;
            this.sw = new StreamWriter(outstream);
        }
    }
    public void Close()
    {
        lock (_lock)
        {
            if (sw != null)
            {
                sw.Close();
            }
            this.sw = null;
            this._stream = null;
        }
    }
    // Update remote local time
    // e.g. args from user liveClock - this is called prior to log writes to fine tune local offset between server and client
    //ISO 8601
    public void UpdateRemoteLocalTime(string iso, double offset_utc_minutes)
    {
        try
        {
            // RoundtripKind keeps the string's Z or offset marker in the parsed value's Kind, so
            // it is not reinterpreted as local time.
            _remote_local_time = DateTime.Parse(iso, null, DateTimeStyles.RoundtripKind);
            _remote_local_time_utc_offset_minutes = offset_utc_minutes;
            // I don't know how to detect content-provider time-zone type so I'm checking whether the server is a UTC timezone
            var offset_server = DateTime.Now - DateTime.UtcNow;
            // Local and UTC clocks within five seconds of each other count as a UTC process. A
            // process at UTC+1 differs by 3600 seconds and fails this test.
            _is_process_utc_timezone = Math.Abs(offset_server.TotalSeconds) < 5;
            WriteDebug($"[UpdateRemoteLocalTime] iso = {iso}\n" +
                       $"   offset_utc_minutes = {offset_utc_minutes}\n" +
                       $"   _remote_local_time = {_remote_local_time}\n" +
                       $"   _process_local_time = {DateTime.Now}\n" +
                       $"   _is_process_utc_timezone = {_is_process_utc_timezone} (off by {offset_server.TotalSeconds})");
            _remote_local_is_error = false;
        }
        catch (Exception e)
        {
            WriteDebug($"[UpdateRemoteLocalTime] Error setting remote time for iso = {iso}, offset_minutes = {offset_utc_minutes}: {e}");
            // Makes _GetTime tag every line with <ERROR>, unless the offset branch there replaces
            // the tag with a remote time.
            _remote_local_is_error = true;
        }
    }
    public void WriteDebug(string s)
    {
        WriteLine($"{_GetTime()} Debug: {s}");
    }
    public void WriteTrace(string s)
    {
        WriteLine($"{_GetTime()} Trace: {s}");
    }
    public void WriteInfo(string s)
    {
        WriteLine($"{_GetTime()} Info: {s}");
    }
    public void WriteWarning(string s)
    {
        WriteLine($"{_GetTime()} Warn: {s}");
    }
    public void WriteError(string s)
    {
        WriteLine($"{_GetTime()} Error: {s}");
    }
    public void WriteCritical(string s)
    {
        WriteLine($"{_GetTime()} Critical: {s}");
    }
    /// <summary>
    /// Flushing after each line means output is not lost when a crash follows the line. Callers
    /// serialize on _lock here, not in the level methods.
    /// </summary>
    protected virtual void WriteLine(string s)
    {
        try
        {
            lock (_lock)
            {
                sw.WriteLine(s);
                sw.Flush();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("writing to log: " + e.ToString());
        }
    }
    public virtual void Flush()
    {
        try
        {
            lock (_lock)
            {
                if (sw != null)
                {
                    sw.Flush();
                }
                if (_stream is FileStream fstm)
                {
                    // Passing true also flushes operating system buffers to disk, which a plain
                    // Flush on a FileStream does not.
                    fstm.Flush(true);
                }
                else if (_stream != null)
                {
                    _stream.Flush();
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("flushing log: " + e.ToString());
        }
    }
    //***********************************************************
    string _GetTime()
    {
        var now = DateTime.Now;
        // Month/day and time from the process clock, with no year.
        string s = $"{now.Month:00}/{now.Day:00} {now.Hour:00}:{now.Minute:00}:{now.Second:00}";
        string l = _remote_local_is_error ? "<ERROR>" : "";
        // With an offset of -300 in a UTC process and UtcNow at 14:00:00, l is 09:00:00. The line
        // then reads "MM/dd 14:00:00 [Local MM/dd 09:00:00]".
        if (_remote_local_time_utc_offset_minutes != 0 && _is_process_utc_timezone)
        {
            var reft = DateTime.UtcNow.AddMinutes(_remote_local_time_utc_offset_minutes);
            l =$"{reft.Month:00}/{reft.Day:00} {reft.Hour:00}:{reft.Minute:00}:{reft.Second:00}";
        }
        
        if (l != "")
        {
            return $"{s} [Local {l}]";
        }
        else
        {
            return s;
        }
    }
}
