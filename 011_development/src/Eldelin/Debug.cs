/*
 * Sets up process-wide logging and identity for the program. Debug.InitAsync picks one ILogWriter
 * and hands it to Log: an explicit writer, a console writer, a color console writer, or a rotating
 * FileLogWriter under the app-data "Logs" folder. After that, the static Debug.Write* methods
 * forward there. FileLogWriter appends to one active file and, once its running character count
 * passes the limit, shifts older copies down a numbered chain. MultiLogWriter fans calls out to
 * several writers. PassThroughDebugWriter and PassThroughToDebugLog write and read back
 * level-prefixed lines. Debug also lazily resolves the version and the serial and support ids,
 * persisting the ids in EldelinRegistry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Base;

namespace Eldelin
{
    /// <summary>
    /// Appends to "&lt;source&gt;_log.txt" and rolls it into "&lt;source&gt;_log.01.txt"
    /// (optionally gzipped), ".02" and so on up to numlogs. WriteLine, Freeze and rolling all run
    /// under _lock, so a roll never interleaves with a write.
    /// </summary>
    public class FileLogWriter : StreamLogWriter
    {
        /// <summary>
        /// Directory plus "&lt;source&gt;_log", the stem from which both the active name and the
        /// numbered names are built.
        /// </summary>
        String _basepath;
        String _path;
        long _maxlogsize;
        int _numlogs;
        bool _gziplogs;
        /// <summary>
        /// Characters written since the last roll, compared with _maxlogsize after each line.
        /// </summary>
        long _logsize;

        /// <summary>
        /// The active path, which keeps the same name across rolls because rolling renames the old
        /// file away.
        /// </summary>
        public string FileName => _path;

        private const int DefaultLogFilesCount = 20;

        private const int MinLogFilesCount = 2;

        private const int MaxLogFilesCount = 1000;

        /// <summary>
        /// A "logfiles=" command-line value wins. If it is absent or not an integer, the
        /// max_log_files bit is used, defaulting to 20. The result is clamped to 2..1000, so 0
        /// becomes 2 and 5000 becomes 1000. Reading the bit runs the Bits static constructor if it
        /// has not run yet.
        /// </summary>
        private static int LogFilesCount
        {
            get
            {
                var c = EldelinCommandLine.Get("logfiles=");
                
                if (c == null || !Utils.TryParseInt(c, out int v))
                    v = Bits.Get("zalsabex.base.max_log_files").GetInt(DefaultLogFilesCount);

                return Math.Min(Math.Max(MinLogFilesCount, v), MaxLogFilesCount);
            }
        }

        /// <summary>
        /// Defaults: a roll after 8 * 1024 * 1024 = 8,388,608 characters, the clamped file count,
        /// and no gzip.
        /// </summary>
        public FileLogWriter(string source, string directory)
            : this(source, directory, 8 * 1024 * 1024, LogFilesCount, false)
        {}

        /// <summary>
        /// Starts signalled, so writes proceed until Freeze resets it.
        /// </summary>
        private readonly System.Threading.ManualResetEvent mre = new(true);
        private readonly object _lock = new();

        public FileLogWriter(string source, string directory, long maxlogsize, int numlogs, bool gziplogs)
        {
            if (maxlogsize <= 0)
                throw new ArgumentException("maxlogsize");

            // Requires at least two files, the same floor LogFilesCount enforces.
            if (numlogs < 2)
                throw new ArgumentException("numlogs");

            this._basepath = Path.Combine(directory, source + "_log");
            this._path = _basepath + ".txt";
            this._maxlogsize = maxlogsize;
            this._numlogs = numlogs;
            this._gziplogs = gziplogs;

            // Creating the directory here lets the later File.Open in append mode succeed on first
            // use.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // A file left from an earlier run is rolled to .01 right away, so each new writer
            // starts with an empty active file.
            if (File.Exists(_path))
            {
                _logsize = new FileInfo(_path).Length;
                _Roll();
            }
        }

        /// <summary>
        /// The stream is opened lazily in append mode with ReadWrite sharing, so after a Close from
        /// a roll or Freeze the next line reopens the file. Waiting on mre inside the lock means
        /// that while frozen, the first caller blocks on the event and every later caller blocks on
        /// the lock.
        /// </summary>
        protected override void WriteLine(string s)
        {
            lock (_lock)
            {
                mre.WaitOne();
                if (Stream == null)
                    base.Init(File.Open(_path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
                base.WriteLine(s);
                // Counts characters of s, not bytes on disk. With the 8,388,608 limit, the line
                // that pushes the total past it is written first and then rolled away, so it ends
                // up in .01.
                _logsize += s.Length;
                if (_logsize > _maxlogsize)
                {
                    // The handle must be released before _Roll renames the file.
                    Close();
                    _Roll();
                    _logsize = 0;
                }
            }
        }

        /// <summary>
        /// Shifts the numbered copies up by one, oldest first, then moves the active file to .01.
        /// With numlogs 3: delete .03 and move .02 to .03; delete .02 and move .01 to .02; delete
        /// .01 and move the active file to .01. Each step swallows its own exception, so one locked
        /// or missing file does not stop the rest.
        /// </summary>
        void _Roll()
        {
            String ext = ".txt";
            if (_gziplogs)
                ext += ".gz";

            // trim the log files to the last _numlogs
            for (int i = _numlogs; i >= 2; i--)
            {
                // ToString("00") gives two-digit suffixes, so i = 7 yields ".07"; above 99 the
                // suffix grows to three digits.
                String olderName = _basepath + "." + i.ToString("00") + ext;
                String newerName = _basepath + "." + (i - 1).ToString("00") + ext;
                try
                {
                    File.Delete(olderName);
                }
                catch { }
                if (File.Exists(newerName))
                {
                    try
                    {
                        Utils.AtomicFileMove(newerName, olderName);
                    }
                    catch { }
                }
            }

            // in case it already exists, remove it
            try
            {
                // With gzip on, ext is ".txt.gz", so this removes the compressed .01.
                File.Delete(_basepath + ".01" + ext);
            }
            catch { }

            // attempt to really really flush the file if it exists.

            try
            {
                if (File.Exists(_path))
                {
                    // Opening the file and calling Flush(true) asks the OS to write its buffers to
                    // disk before the rename.
                    using (var fs = new FileStream(_path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fs.Flush(true);
                    }
                }
            }
            catch { }

            // rename the active log file (.01)
            try
            {
                // Always targets the uncompressed ".01.txt" name; compression, if enabled, follows
                // as a separate step.
                Utils.AtomicFileMove(_path, _basepath + ".01.txt");
            }
            catch { }

            // gzip (.01)
            if (_gziplogs)
            {
                try
                {
                    _GZipFile(_basepath + ".01.txt");
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes path + ".gz" through a GZipStream, then deletes the source. If compression
        /// throws, the source is kept and the exception reaches the caller, where _Roll ignores it.
        /// </summary>
        private static void _GZipFile(string path)
        {
            using (FileStream inFile = new FileStream(path, FileMode.Open))
            {
                using (FileStream outFile = new FileStream(path + ".gz", FileMode.Create))
                {
                    using (System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(outFile, System.IO.Compression.CompressionMode.Compress, false))
                    {
                        Utils.CopyStream(inFile, gzip);
                    }
                }
            }

            try
            {
                File.Delete(path);
            }
            catch { }
        }

        /// <summary>
        /// Resets the event under the lock and closes the stream, so no handle is held while the
        /// file is moved from outside. Later WriteLine calls wait until Unfreeze.
        /// </summary>
        public void Freeze()
        {
            lock (_lock)
            {
                mre.Reset();

                // getting rid of our handle will let us move the log
                Close();
            }
        }

        /// <summary>
        /// Not taken under _lock: a writer waiting in WaitOne holds that lock, so acquiring it here
        /// would never return.
        /// </summary>
        public void Unfreeze()
        {
            mre.Set();
        }
    }

    /// <summary>
    /// Writes each message as one line with a level prefix. These are the same prefixes that
    /// PassThroughToDebugLog strips, including "Warn: " for warnings.
    /// </summary>
    public class PassThroughDebugWriter : ILogWriter
    {
        private readonly TextWriter _tw;

        public PassThroughDebugWriter(TextWriter tw)
        {
            this._tw = tw;
        }

        public void WriteDebug(string s)
        {
            _tw.WriteLine("Debug: " + s);
        }

        public void WriteTrace(string s)
        {
            _tw.WriteLine("Trace: " + s);
        }

        public void WriteInfo(string s)
        {
            _tw.WriteLine("Info: " + s);
        }

        public void WriteWarning(string s)
        {
            _tw.WriteLine("Warn: " + s);
        }

        public void WriteError(string s)
        {
            _tw.WriteLine("Error: " + s);
        }

        public void WriteCritical(string s)
        {
            _tw.WriteLine("Critical: " + s);
        }

        /// <summary>
        /// Swallowing the exception lets MultiLogWriter.Flush move on to the next writer.
        /// </summary>
        public void Flush()
        {
            try
            {
                _tw.Flush();
            }
            catch { }
        }

        private delegate void _logger(string s);

        private static void _Do(ref _logger lastlogger, _logger logger, string str)
        {
            logger(str);
            lastlogger = logger;
        }
        
        /// <summary>
        /// Reads lines from the stream, trims them and skips empty ones. A recognised level prefix
        /// is removed and the rest is logged at that level after the given prefix. For example,
        /// with prefix "child", the line "Warn: low disk" becomes Debug.WriteWarning("child low
        /// disk").
        /// </summary>
        public static void PassThroughToDebugLog(
                string prefix, Stream stream)
        {
            Utils.DumpProcessStreamLongRunning(stream,
                    (line) =>
                    {
                        // Created anew for every line, so a line without a known prefix is always
                        // logged as trace.
                        _logger lastlogger = Debug.WriteTrace;

                        line = line.Trim();
                        if (line == "")
                            return;
 
                        // Matching is ordinal and includes the trailing space, so "Info:x" is not
                        // matched and falls to the trace branch.
                        if (line.StartsWith("Trace: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteTrace, prefix + " " + line.Substring("Trace: ".Length));
                        }
                        else if (line.StartsWith("Debug: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteDebug, prefix + " " + line.Substring("Debug: ".Length));
                        }
                        else if (line.StartsWith("Info: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteInfo, prefix + " " + line.Substring("Info: ".Length));
                        }
                        else if (line.StartsWith("Warn: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteWarning, prefix + " " + line.Substring("Warn: ".Length));
                        }
                        else if (line.StartsWith("Error: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteError, prefix + " " + line.Substring("Error: ".Length));
                        }
                        else if (line.StartsWith("Critical: ", StringComparison.Ordinal))
                        {
                            _Do(ref lastlogger, Debug.WriteCritical, prefix + " " + line.Substring("Critical: ".Length));
                        }
                        else
                        {
                            lastlogger(prefix + " "  + line);
                        }
                    });
        }
    }

    /// <summary>
    /// Calls the writers in enumeration order. An exception from a Write* method stops the
    /// remaining writers for that message, while Flush catches per writer. The sequence is
    /// re-enumerated on every call.
    /// </summary>
    public class MultiLogWriter : ILogWriter
    {
        private IEnumerable<ILogWriter> _writers;

        public IEnumerable<ILogWriter> Writers => _writers;

        public MultiLogWriter(IEnumerable<ILogWriter> writers)
        {
            _writers = writers;
        }

        public void WriteDebug(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteDebug(s);
        }

        public void WriteTrace(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteTrace(s);
        }

        public void WriteInfo(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteInfo(s);
        }

        public void WriteWarning(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteWarning(s);
        }

        public void WriteError(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteError(s);
        }

        public void WriteCritical(string s)
        {
            foreach (ILogWriter w in _writers)
                w.WriteCritical(s);
        }

        public void Flush()
        {
            foreach (var w in _writers)
            {
                try
                {
                    w.Flush();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Only FileLogWriter entries are frozen; any other writer keeps writing.
        /// </summary>
        public void Freeze()
        {
            foreach (var w in _writers)
            {
                if (w is FileLogWriter)
                    ((FileLogWriter) w).Freeze();
            }
        }
        public void Unfreeze()
        {
            foreach (var w in _writers)
            {
                if (w is FileLogWriter)
                    ((FileLogWriter) w).Unfreeze();
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Set by InitAsync; SerialNumber and SupportId stay empty while it is null.
        /// </summary>
        public static string? Source { get; private set; }

        private static string _serial = "";
        private static string _supportid = "";
        private static Version? _version = null;

        /// <summary>
        /// Resolved once and cached. A "version" command-line value needs three colon-separated
        /// parts with an integer first: "5:a:b" gives new Version(5, "a", "b"). "x:a:b" or "5:a"
        /// logs a warning and falls back to the "VERSION" asset.
        /// </summary>
        public static Version Version
        {
            get
            {
                if (_version == null)
                {
                    if ((EldelinCommandLine.Get("version")) != null)
                    {
                        var versionstring = EldelinCommandLine.Get("version");
                        string[] bits = versionstring.Split(':');
                        if (bits.Length == 3)
                        {
                            int v;
                            if (Int32.TryParse(bits[0], out v) == true)
                                _version = new Version(v, bits[1], bits[2]);
                            else
                                Log.WriteWarning("Invalid machine version specified: {0}", bits[0]);
                        }
                        else
                            Log.WriteWarning("Invalid version override specified: {0}", versionstring);
                    }

                    if (_version == null)
                    {
                        Utils.GetVersionFromAsset("VERSION", out _version);
                    }
                }

                return _version;
            }
        }

        public static DateTime StartTime { get; set; } = DateTime.UtcNow;

        public static long _StartTime_Ticks = 0;
        /// <summary>
        /// Each read increments the counter and returns it, so successive reads give 1, 2, 3.
        /// </summary>
        public static long StartTime_Ticks
        {
            get
            {
                _StartTime_Ticks += 1;
                return _StartTime_Ticks;
            }
        }

        public static string? Token { get; set; }

        public static string? UserId { get; set; }

        public static string? LicenseId { get; set; }

        public static string? Product { get; set; }

        public static Action? Refresh { get; set; }

        /// <summary>
        /// Read from the registry value "id" and upper-cased. If it is empty, a new upper-case GUID
        /// is stored there, so later runs reuse it. The result is cached in _serial.
        /// </summary>
        public static string? SerialNumber
        {
            get
            {
                if (_serial == "" && Source != null)
                {
                    _serial = EldelinRegistry.Get("", "id").String.ToUpper();
                    
                    if (_serial == "")
                    {
                        _serial = Guid.NewGuid().ToString().ToUpper();
                        EldelinRegistry.Get("", "id").String = _serial;
                    }
                }
                return _serial;
            }
        }

        /// <summary>
        /// Works like SerialNumber but uses the "supportid" registry value.
        /// </summary>
        public static string? SupportId
        {
            get
            {
                if (_supportid == "" && Source != null)
                {
                    _supportid = EldelinRegistry.Get("", "supportid").String.ToUpper();

                    if (_supportid == "")
                    {
                        _supportid = Guid.NewGuid().ToString().ToUpper();

                        EldelinRegistry.Get("", "supportid").String = _supportid;
                    }
                }
                return _supportid;
            }
            // Stores and persists the value as given, without upper-casing.
            set
            {
                _supportid = value;
                EldelinRegistry.Get("", "supportid").String = _supportid;
            }
        }

        public static bool IsColorConsole { get; private set; }

        public static bool IsLogToConsole { get; private set; }

        /// <summary>
        /// Blocks until InitAsync's returned task completes.
        /// </summary>
        public static void Init(string source)
        {
            InitAsync(source).Wait();
        }

        public static void Init(string source, ILogWriter logwriter)
        {
            InitAsync(source, logwriter).Wait();
        }

        /// <summary>
        /// Starts the two-argument overload without awaiting it and returns an already-completed
        /// task. A null source gets a NullLogWriter; otherwise the writer is chosen from the
        /// command line.
        /// </summary>
        public static Task InitAsync(string source)
        {
            if (source == null)
                InitAsync(null, new NullLogWriter()).Forget();
            else
                InitAsync(source, (ILogWriter) null).Forget();

            return Task.FromResult(true);
        }

        public static Task InitAsync(string source, ILogWriter logwriter)
        {
            // The certificate callback is registered on a thread-pool task, and that task is what
            // this method returns. The callback accepts a certificate only when SslPolicyErrors is
            // None.
            var ret = Task.Run(
                    () =>
                    {
                       System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                               (sender, cert, chain, errors) => { return errors == System.Net.Security.SslPolicyErrors.None; };
                    });

            Source = source;
            // Uses source as the application name only if none is set yet.
            if (source != null && Base.Utils.AppName == null)
                Base.Utils.SetApplicationName(source, source);

            // Precedence: an explicit writer, then "logtoconsole", then "colorconsole", then the
            // rolling file.
            if ( logwriter != null )
                Log.Init(logwriter);
            else if (EldelinCommandLine.Get("logtoconsole") != null)
            {
                Log.Init(new ConsoleLogWriter());
                IsLogToConsole = true;
            }
            else if (EldelinCommandLine.Get("colorconsole") != null)
            {
                Log.Init(new ColorConsoleLogWriter(null));
                IsColorConsole = true;
            }
            else
            {
                try
                {
                    Log.Init(new FileLogWriter(source, Path.Combine(Base.Utils.GetLocalApplicationDataDirectory(), "Logs")));
                }
                catch (Exception ex)
                {
                    // A file writer that cannot be created ends the process with exit code 1.
                    Console.WriteLine("could not open log (app may be open already):" + ex.ToString());
                    Base.Utils.Exit(1);
                }
            }

            EasyHttp.DefaultUserAgent = UserAgentStrings.ZalsabexExternal;

            // Evaluating Version here triggers its lazy resolution, which may itself warn through
            // the writer just installed.
            WriteInfo("Starting {0} v{1} on {2}", source, Version, Base.Utils.Platform);
            WriteInfo("Local time is {0}, UTC time is {1}", DateTime.Now, DateTime.UtcNow);
           
            return ret;
        }

        public static void WriteDebug(string s)
        {
            Log.WriteDebug(s);
        }

        public static void WriteTrace(string s)
        {
            Log.WriteTrace(s);
        }

        public static void WriteInfo(string s)
        {
            Log.WriteInfo(s);
        }

        public static void WriteWarning(string s)
        {
            Log.WriteWarning(s);
        }

        public static void WriteError(string s)
        {
            Log.WriteError(s);
        }

        public static void WriteCritical(string s)
        {
            Log.WriteCritical(s);
        }

        /// <summary>
        /// String.Format throws FormatException when s has braces that args cannot fill. Calls with
        /// only a string bind to the plain overloads and skip formatting.
        /// </summary>
        public static void WriteDebug(string s, params object[] args)
        {
            WriteDebug(String.Format(s, args));
        }

        public static void WriteTrace(string s, params object[] args)
        {
            WriteTrace(String.Format(s, args));
        }

        public static void WriteInfo(string s, params object[] args)
        {
            WriteInfo(String.Format(s, args));
        }

        public static void WriteWarning(string s, params object[] args)
        {
            WriteWarning(String.Format(s, args));
        }

        public static void WriteError(string s, params object[] args)
        {
            WriteError(String.Format(s, args));
        }

        public static void WriteCritical(string s, params object[] args)
        {
            WriteCritical(String.Format(s, args));
        }
    }

}
