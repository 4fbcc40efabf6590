using System;
using System.IO;

namespace Eldelin
{
    /// <summary>This machine's identity: the OS's machine id where it has one, else one made once and kept in settings.</summary>
    public static class MachineId
    {
        /// <summary>
        /// Files that are missing, unreadable or not 32 hex digits are skipped and the next source
        /// is tried.
        /// </summary>
        public static Guid GetMachineId()
        {
            foreach (var f in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                try
                {
                    if (Guid.TryParseExact(File.ReadAllText(f).Trim(), "N", out var g))
                        return g;
                }
                catch { }
            }
            var s = new EldelinSettings("machine_id");
            // A missing or unparsable stored id is replaced by a new Guid and saved, so later
            // calls return the same value.
            if (!s.Exists || !Guid.TryParse(s.String, out var id))
            {
                id = Guid.NewGuid();
                s.String = id.ToString();
            }
            return id;
        }
    }
}

namespace Zalsabex
{
    /// <summary>
    /// System notifications, seen from a 5 s tick: DidWake when the wall clock moved more than 30 s
    /// between two ticks (the machine slept), TimeChanged when the wall clock moved 5 s more or less
    /// than the process's own clock.
    /// </summary>
    public sealed class SystemNotification
    {
        public static readonly SystemNotification Instance = new SystemNotification();

        public event Action DidWake;
        public event Action TimeChanged;

        readonly System.Threading.Timer _timer;
        DateTime _last = DateTime.UtcNow;
        readonly System.Diagnostics.Stopwatch _since = System.Diagnostics.Stopwatch.StartNew();

        SystemNotification()
        {
            // The first tick comes after 5 s and then one every 5 s, on a thread-pool thread.
            _timer = new System.Threading.Timer(_ =>
            {
                var now = DateTime.UtcNow;
                var wall = now - _last;
                var own = _since.Elapsed;
                _last = now;
                _since.Restart();
                // A gap of more than 30 s between 5 s ticks means the timer did not run, so the
                // machine is taken to have slept.
                if (wall > TimeSpan.FromSeconds(30)) DidWake?.Invoke();
                // For example, if the wall clock moved 12 s while the stopwatch moved 5 s, the
                // difference is 7 s, which is over 5 s. One tick can raise both events.
                if ((wall - own).Duration() > TimeSpan.FromSeconds(5)) TimeChanged?.Invoke();
            }, null, 5000, 5000);
        }
    }
}
