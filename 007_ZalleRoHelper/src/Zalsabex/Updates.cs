/*
 * Checks a remote update server for a newer build and downloads its files beside the running
 * programs. Every public operation goes through _Queue, which chains work onto _busy so checks and
 * installs run one at a time, and any exception sets Status to Error. _Check stores
 * AvailableVersion and the file list that _Install then downloads. An install therefore relies on
 * an earlier check, and _InstallNewest runs one when no version is known. Each status change
 * raises Changed on whichever thread is running the queued work.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Base;
using Eldelin;
using Version = Eldelin.Version;

namespace Zalsabex
{
    /// <summary>
    /// Keeps the programs up to date from the update server (updates.vendor.example): a check learns
    /// the newest version for this branch; installing downloads its files as NAME_new beside the
    /// programs, where ZalleRo swaps them in once the helper has ended; relaunching ends the helper
    /// through the action given to SetRelaunch.
    /// </summary>
    public sealed class Updates
    {
        public enum UpdateMode { Disabled, AutoCompatible }
        public enum UpdateStatus { Idle, Checking, UpToDate, UpdateAvailable, Downloading, ReadyToRelaunch, Error }

        public static readonly Updates Instance = new Updates();

        const string Server = "https://updates.vendor.example/1/";
        static readonly TimeSpan WatchInterval = TimeSpan.FromHours(6);

        readonly object _lock = new object();
        Action _relaunch;
        /// <summary>
        /// Filled by the last check that found a newer version; _Install downloads exactly these
        /// names.
        /// </summary>
        string[] _files = new string[0];
        /// <summary>
        /// Tail of the work chain; it starts completed, so the first queued item runs at once.
        /// </summary>
        Task _busy = Task.CompletedTask;

        public bool IsSupported { get; set; }
        public string DeviceId { get; set; }
        public UpdateMode Mode { get; set; } = UpdateMode.AutoCompatible;
        public UpdateStatus Status { get; private set; } = UpdateStatus.Idle;
        public int? Progress { get; private set; }
        public Version AvailableVersion { get; private set; }

        public event Action Changed;

        public void SetRelaunch(Action relaunch) => _relaunch = relaunch;

        /// <summary>Checks now and then; in AutoCompatible mode a newer version found that way is installed.</summary>
        public void StartWatching()
        {
            // Re-arms itself on every tick, so checks repeat every six hours. The first check
            // comes only after one full interval, not at once.
            CallingThread.Current.AddOneShotTimer(WatchInterval, () =>
            {
                // When unsupported or Disabled the tick does nothing but still re-arms, so a later
                // change of Mode takes effect at the next tick.
                if (IsSupported && Mode == UpdateMode.AutoCompatible)
                    _Queue(async () => { if (await _Check()) await _Install(); });
                StartWatching();
            });
        }

        public void CheckForUpdates() => _Queue(async () => await _Check());

        public void DownloadAndInstall() => _Queue(_InstallNewest);

        /// <summary>
        /// Relaunches only when an install happened. With no newer version it returns false and
        /// stops; an exception is logged by _Queue instead.
        /// </summary>
        public void DownloadAndInstallAndRelaunch() => _Queue(async () => { if (await _InstallNewest()) Relaunch(); });

        public void Relaunch()
        {
            Log.WriteInfo("[updates] relaunching");
            // Without SetRelaunch this only logs.
            _relaunch?.Invoke();
        }

        void _Queue(Func<Task> work)
        {
            lock (_lock)
                _busy = _busy.ContinueWith(_ => work()).Unwrap().ContinueWith(t =>
                {
                    // The exception is logged and shown as Error status but goes no further, so
                    // later queued work still runs.
                    if (t.IsFaulted) { Log.WriteException("[updates] failed", t.Exception); _Set(UpdateStatus.Error, null); }
                });
        }

        void _Set(UpdateStatus status, int? progress)
        {
            Status = status;
            Progress = progress;
            Changed?.Invoke();
        }

        async Task<bool> _InstallNewest()
        {
            // Reuses the version from an earlier check. A check is made only when none is known,
            // and an up-to-date answer stops here.
            if (AvailableVersion == null && !await _Check())
                return false;
            return await _Install();
        }

        /// <summary>True when the server has a newer version than this one.</summary>
        async Task<bool> _Check()
        {
            _Set(UpdateStatus.Checking, null);
            var current = Debug.Version;
            var p = new EasyHttp.Params
            {
                Url = Server + "check",
                Content = EasyHttp.ContentFromJSON(new JDictionary
                {
                    { "deviceId", DeviceId }, { "product", Debug.Product }, { "platform", Utils.Platform },
                    { "machine_value", current.MachineValue }, { "branch", current.Branch },
                }),
            };
            using var res = await EasyHttp.PostAsync(p);
            if (res.StatusCode != 200)
                throw new IOException($"update check failed with HTTP {res.StatusCode}");
            var j = await res.GetJDictionaryAsync();
            var v = j.TryGetValue("version", out var vj) && vj is JDictionary vd ? Version.FromJSON(vd) : null;
            // Versions compare by MachineValue alone. A reply with no version object, or one equal
            // to or below the running build, counts as up to date and clears AvailableVersion.
            if (v == null || v.MachineValue <= current.MachineValue)
            {
                AvailableVersion = null;
                _Set(UpdateStatus.UpToDate, null);
                return false;
            }
            AvailableVersion = v;
            // Throws if files is missing or holds a non-string; _Queue turns that exception into
            // Error status.
            _files = ((JList)j["files"]).Cast<string>().ToArray();
            _Set(UpdateStatus.UpdateAvailable, null);
            return true;
        }

        async Task<bool> _Install()
        {
            var dir = Utils.ApplicationStartupPath;
            for (int i = 0; i < _files.Length; i++)
            {
                // Progress is the share of files done before this one: with 4 files it reports 0,
                // 25, 50 and 75, then 100 when finished.
                _Set(UpdateStatus.Downloading, 100 * i / _files.Length);
                // GetFileName drops any directory part in the name, so sub/x.dll is saved as x.dll
                // beside the programs.
                var name = Path.GetFileName(_files[i]);
                using var res = await EasyHttp.GetAsync(new EasyHttp.Params { Url = Server + "files/" + Uri.EscapeDataString(name) });
                if (res.StatusCode != 200)
                    throw new IOException($"download of {name} failed with HTTP {res.StatusCode}");
                // Each file downloads to NAME_download first and is moved to NAME_new only once
                // fully written, so an interrupted download never leaves a partial NAME_new.
                var tmp = Path.Combine(dir, name + "_download");
                using (var f = File.Create(tmp))
                    await res.GetStream().CopyToAsync(f);
                Utils.AtomicFileMove(tmp, Path.Combine(dir, name + "_new"));
            }
            Log.WriteInfo("[updates] installed {0}; ready to relaunch", AvailableVersion);
            _Set(UpdateStatus.ReadyToRelaunch, 100);
            return true;
        }
    }
}
