using System;
using System.IO;

namespace Eldelin
{
    /// <summary>This machine's identity: the OS's machine id where it has one, else one made once and kept in settings.</summary>
    public static class MachineId
    {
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
    /// <summary>System power notifications. DidWake fires when the machine resumes from sleep (seen as a jump of the wall clock).</summary>
    public sealed class SystemNotification
    {
        public static readonly SystemNotification Instance = new SystemNotification();

        public event Action DidWake;

        readonly System.Threading.Timer _timer;
        DateTime _last = DateTime.UtcNow;

        SystemNotification()
        {
            _timer = new System.Threading.Timer(_ =>
            {
                var now = DateTime.UtcNow;
                var slept = now - _last > TimeSpan.FromSeconds(30);
                _last = now;
                if (slept) DidWake?.Invoke();
            }, null, 5000, 5000);
        }
    }
}
