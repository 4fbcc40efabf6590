/*
 * Runs as a tray application on Windows that keeps two helper executables running, shows their
 * combined state in the tray menu, and swaps in updated binaries. Main checks the OS version,
 * takes a machine-wide single-instance lock, builds the tray UI and then starts a background
 * thread before entering the message loop. That thread applies any pending file update first, then
 * gives each child process its own pool thread, which restarts it in an endless loop. Both loops
 * share the _p array and an allgood array under one lock, and every status change is posted to the
 * UI thread through the hidden form.
 */
using Zalsabex;
using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using Base;

namespace Eldelin
{
    public class App
    {
        const int RESTART_DELAY_SECONDS = 2;

        [STAThread]
        public static void Main(String[] argv)
        {
            // Takes the OS version text from index 8 onward, parses it as an integer and exits
            // with code 11 when it is below 10; if that text is not numeric, int.Parse throws
            // before any UI exists.
            if (OperatingSystem.IsWindows() && int.Parse(Utils.OSVersion.Substring(8)) < 10)
            {
                MessageBox.Show("This device is not compatible with Zalsabex 2.0. For more information, visit https://help.example/Zalsabex/Help_Zalsabex2", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Utils.Exit(11);
            }

            Utils.SetApplicationName("ZalleRo", "ZalleRo");
            // The lock is taken before the reaper, debug setup and tray UI, so a second instance
            // exits with code 10 without ever showing a tray icon.
            GetAppLock();
            ChildProcess.ProcessReaper = new StandaloneProcessReaper();
            DebugBits.Init();
            GuiSystemInit();
            // Constructing App builds the tray UI first; GuiSystemRun then starts the worker
            // thread and blocks in the message loop until Utils.Exit ends the process.
            GuiSystemRun(new App(argv), argv);
        }

        /// <summary>
        /// Sizes both _p and the allgood array in goer, so index 0 is always the server process and
        /// index 1 the helper process.
        /// </summary>
        const int _PROCESSES = 2;

        public static App Instance;
        private string[] _argv;
        /// <summary>
        /// Written by the worker threads and read by ActionQuit and ActionQuitForRelaunch on other
        /// threads; a null entry means no child is currently held for that slot.
        /// </summary>
        ChildProcess[] _p = new ChildProcess[_PROCESSES];
        /// <summary>
        /// Calling CreateHandle in the constructor gives the form a window handle without ever
        /// showing it, which BeginInvoke and Invoke need to marshal work to the UI thread.
        /// </summary>
        public class MyForm : Form
        {
            public MyForm()
            {
                this.CreateHandle();
            }
        }

        public App(string[] argv)
        {
            _argv = argv;
            // Set before GuiInit so the tray menu handlers and the done callback can reach this
            // instance through App.Instance.
            App.Instance = this;
            GuiInit();
        }

        private void Init()
        {
            var worker = new Thread(goer);
            // A background thread does not keep the process alive, so exit is decided only by
            // Utils.Exit and the message loop.
            worker.IsBackground = true;
            worker.Start();
        }
        private void goer()
        {
            // Pending updates are applied before any child starts; when a swap succeeds the app
            // relaunches and none of the workers below are created.
            if (UpdateExists())
            {
                ActionQuitForRelaunch();
                return;
            }

            var lockobj = new object();
            // One flag per child, true while that child is started or connected; only read and
            // written while lockobj is held.
            var allgood = new bool[_PROCESSES];
            InvokeOnMainThread(() =>
                {
                    SetStatus("Initializing");
                }
            );
            // Builds one character per child, 'o' when good and '.' when not. For example allgood
            // = {true, false} gives "Not Running (o.)", while both true gives "Running". The j !=
            // 0 check keeps an empty array from counting as running.
            Action status = () =>
                {
                    var s = "";
                    int j;
                    bool isgood = true;
                    for (j = 0; j < allgood.Length; j++)
                    {
                        if (!allgood[j])
                        {
                            isgood = false;
                            s += ".";
                        }
                        else
                        {
                            s += "o";
                        }
                    }
                    if (isgood && j != 0)
                    {
                        InvokeOnMainThread(() =>
                        {
                            SetStatus("Running");
                        });
                    }
                    else
                    {
                        InvokeOnMainThread(() =>
                        {
                            SetStatus(string.Format("Not Running ({0})", s));
                        });
                    }
                };

            // Both paths are resolved once, so the restart loops below reuse the same files for
            // their whole lifetime.
            var paths = new string[] { FindRAATServer(), FindZalleRoHelper() };
            if (paths[0] == null)
            {
                InvokeOnMainThread(() =>
                {
                    SetStatus("Corrupt Build (1)");
                });
                return;
            }
            if (paths[1] == null)
            {
                InvokeOnMainThread(() =>
                {
                    SetStatus("Corrupt Build (2)");
                });
                return;
            }
            // Runs after each child exits or fails to start. It clears the flag, refreshes the
            // status, then kills, disposes and nulls the slot, with each step's exceptions
            // swallowed. An exited child is therefore a good moment to check for updates. The
            // two-second sleep is outside the lock, so it only paces that one loop's restart and
            // does not block the other worker.
            Action<int> done = (w) =>
            {
                lock (lockobj)
                {
                    allgood[w] = false;
                    status();
                    if (_p[w] != null)
                    {
                        try
                        {
                            _p[w].Kill();
                        }
                        catch
                        {
                        }
                        try
                        {
                            _p[w].Dispose();
                        }
                        catch
                        {
                        }
                        _p[w] = null;
                    }
                    // A file swap found here quits and relaunches the whole app, taking the other
                    // child down with it.
                    if (App.Instance.UpdateExists())
                    {
                        App.Instance.ActionQuitForRelaunch();
                    }
                }
                Thread.Sleep(RESTART_DELAY_SECONDS * 1000);
            };
            Action<int> good = (w) =>
            {
                lock (lockobj)
                {
                    allgood[w] = true;
                    status();
                }
            };
            // Ugly multiplexing stuff here should be cleaned up if this
            // application ever gets extended to do more than two pipes.
            ThreadPool.QueueUserWorkItem((a) =>
            {
                while (true)
                {
                    // w is fixed per loop, so the callbacks and done always address this slot; the
                    // server loop restarts its child forever.
                    int w = 0;
                    try
                    {
                        // Blocks until the server process exits. The callback marks the slot good
                        // whether a new process was started or an existing one was connected to,
                        // and the process handle is written back into _p[w].
                        RAATServer.ConnectOrStartAndWaitForExit(paths[w], string.Join(" ", _argv).Trim(), s =>
                        {
                            switch (s)
                            {
                                case RAATStartStatus.Started:
                                    good(w);
                                    break;
                                case RAATStartStatus.Connected:
                                    good(w);
                                    break;
                            }
                        }, out _p[w]);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs on success, exception or normal exit alike, so every pass through
                        // the loop resets the slot and waits before retrying.
                        done(w);
                    }
                }
            });
            ThreadPool.QueueUserWorkItem((a) =>
            {
                while (true)
                {
                    int w = 1;
                    try
                    {
                        // The new process object is stored in _p before Start, so a quit that runs
                        // during startup can already see it and try to kill it.
                        var box = _p[w] = new ChildProcess();
                        box.StartInfo.FileName = paths[w];
                        var argslist = string.Join(" ", _argv).Trim();
                        if (!string.IsNullOrEmpty(Utils.AppNameModifier))
                        {
                            // Substring(1) drops the modifier's first character, so a modifier
                            // "Ab" appends " -app=b".
                            argslist = argslist + " -app=" + Utils.AppNameModifier.Substring(1);
                        }
                        if (Debug.IsLogToConsole || Debug.IsColorConsole)
                        {
                            if (Debug.IsLogToConsole)
                            {
                                argslist += " -logtoconsole";
                            }
                            if (Debug.IsColorConsole)
                            {
                                argslist += " -colorconsole";
                            }
                        }
                        box.StartInfo.Arguments = argslist;
                        box.StartInfo.UseShellExecute = false;
                        box.StartInfo.CreateNoWindow = true;
                        // Each exception in this block is swallowed and still reaches done, so a
                        // missing or failing executable just retries every two seconds.
                        box.StartInfo.EnableProcessReaper = true;
                        Debug.WriteInfo("Starting " + paths[w]);
                        box.Start();
                        // The helper counts as good as soon as Start returns, before it has done
                        // any work; WaitForExit then blocks this pool thread for the child's
                        // lifetime.
                        good(w);
                        box.WaitForExit();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        done(w);
                    }
                }
            });
        }

        public void ActionQuit()
        {
            // Kill failures are ignored, since a slot may hold a process that has already exited
            // or been disposed by done.
            for (int j = 0; j < _p.Length; j++)
            {
                if (_p[j] != null)
                {
                    try
                    {
                        _p[j].Kill();
                    }
                    catch
                    {
                    }
                }
            }
            GuiQuit();
            Utils.Exit(0);
        }

        /// <summary>
        /// Same teardown as ActionQuit, but a restart is scheduled before exit so the freshly
        /// swapped binaries are loaded.
        /// </summary>
        private void ActionQuitForRelaunch()
        {
            for (int j = 0; j < _p.Length; j++)
            {
                if (_p[j] != null)
                {
                    try
                    {
                        _p[j].Kill();
                    }
                    catch
                    {
                    }
                }
            }
            GuiQuit();
            Restart.RestartAppAfterShutdown();
            Utils.Exit(0);
        }

        private static EventWaitHandle s_event;
        /// <summary>
        /// Uses a named Global event as a machine-wide mutex. It makes 49 attempts, because the
        /// pre-decrement from 50 stops at 0, sleeping 100 ms between them, so roughly 4.9 seconds.
        /// It exits with code 10 if it never creates the event first. s_event is kept in a static
        /// field so the handle, and with it the lock, lives for the whole process.
        /// </summary>
        static void GetAppLock ()
        {
            int retries = 50;
            while (--retries != 0)
            {
                bool createdNew;
                // AppNameModifier is part of the name, so instances with different modifiers do
                // not block each other.
                s_event = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\ZalleRo#Startup" + Utils.AppNameModifier, out createdNew);
                if (createdNew)
                {
                    return;
                }
                s_event.Dispose();
                Thread.Sleep(100);
            }
            Log.WriteError("Failed to acquire exclusive lock");
            Utils.Exit(10);
        }

        public void SetStatus(string msg)
        {
            // Touches a WinForms control, so callers on other threads must go through
            // InvokeOnMainThread, as goer does.
            _statusitem.Text = "ZalleRo Status: " + msg;
        }

        /// <summary>
        /// Prefers the packaged resource copy and falls back to a path three levels up from the
        /// startup directory; null means neither file exists, which goer reports as "Corrupt Build
        /// (1)".
        /// </summary>
        private string FindRAATServer()
        {
            var p = Utils.PathForResource("RAATServer.exe");
            if (!File.Exists(p))
            {
                p = Path.Combine(Utils.ApplicationStartupPath, "../../../RAATServer/bin/debug/RAATServer.exe");
            }
            if (!File.Exists(p))
            {
                p = null;
            }
            return p;
        }

        /// <summary>
        /// Same lookup as FindRAATServer for the helper executable; a null result shows "Corrupt
        /// Build (2)".
        /// </summary>
        private string FindZalleRoHelper()
        {
            var p = Utils.PathForResource("ZalleRoHelper.exe");
            if (!File.Exists(p))
            {
                p = Path.Combine(Utils.ApplicationStartupPath, "../../../ZalleRoHelper/bin/debug/ZalleRoHelper.exe");
            }
            if (!File.Exists(p))
            {
                p = null;
            }
            return p;
        }

        private string GetExtraArgs()
        {
            var x = "";
            return x;
        }


        /// Checks for new files. If new ones are present, atomically swaps out the old ones and returns true
        private bool UpdateExists()
        {
            // Each of the three files is handled in turn: the previous _old copy is deleted, the
            // current file is renamed to _old, and the _new file is renamed into place. Any
            // failing step returns false at once, leaving later files untouched until the next
            // check.
            bool update_occurred = false;
            var raatserver_path = Path.Combine(Utils.ApplicationStartupPath, "RAATServer.exe");
            var zallerohelper_path = Path.Combine(Utils.ApplicationStartupPath, "ZalleRoHelper.exe");
            var zallero_path = Path.Combine(Utils.ApplicationStartupPath, "ZalleRo.exe");

            // The running executable itself is swapped here; the new code takes effect only
            // through the relaunch that callers perform when this returns true.
            if (File.Exists(zallero_path + "_new"))
            {
                // Backup the old file. In this case, if we're unable to backup, abort the update (since we might not be able to atomically replace the new one)
                try
                {
                    File.Delete(zallero_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }

                try
                {
                    File.Move(zallero_path, zallero_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }
                // Atomically switch in the new file
                try
                {
                    File.Move(zallero_path + "_new", zallero_path);
                }
                catch
                {
                    // This is really and for real the end of the road. We keep running on our current code hoping it's maybe a fluke?
                    return false;
                }
                update_occurred = true;
            }

            if (File.Exists(zallerohelper_path + "_new"))
            {
                // Backup the old file. In this case, if we're unable to backup, abort the update (since we might not be able to atomically replace the new one)
                try
                {
                    File.Delete(zallerohelper_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }

                try
                {
                    File.Move(zallerohelper_path, zallerohelper_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }
                // Atomically switch in the new file
                try
                {
                    File.Move(zallerohelper_path + "_new", zallerohelper_path);
                }
                catch
                {
                    // This is really and for real the end of the road. We keep running on our current code hoping it's maybe a fluke?
                    return false;
                }
                update_occurred = true;
            }

            if (File.Exists(raatserver_path + "_new"))
            {
                // Kill any child RAATServer processes 
                var raatserver_processes = System.Diagnostics.Process.GetProcessesByName("RAATServer");

                foreach (var p in raatserver_processes)
                {
                    try
                    {
                        p.Kill();
                    }
                    catch
                    {
                    }
                }

                // Backup the old file. In this case, if we're unable to backup, abort the update (since we might not be able to atomically replace the new one)
                try
                {
                    File.Delete(raatserver_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }

                try
                {
                    File.Move(raatserver_path, raatserver_path + "_old");
                }
                catch
                {
                    // Try again next time
                    return false;
                }
                // Atomically switch in the new file
                try
                {
                    File.Move(raatserver_path + "_new", raatserver_path);
                }
                catch
                {
                    // This is really and for real the end of the road. We keep running on our current code hoping it's maybe a fluke?
                    return false;
                }
                update_occurred = true;
            }

            return update_occurred;
        }

        public bool LaunchAtLogin
        {
            get
            {
                // The getter returns true only if the Run value exactly equals this executable's
                // path. A missing key makes OpenSubKey return null, and the resulting exception
                // falls through to false.
                String myStartupPath = Utils.ApplicationStartupExePath;
                try
                {
                    return (string)Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("ZalleRo") == myStartupPath;
                }
                catch
                {
                }
                return false;
            }
            set
            {
                String myStartupPath = Utils.ApplicationStartupExePath;
                if (value)
                {
                    try
                    {
                        Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true).SetValue("ZalleRo", myStartupPath);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }
                else
                {
                    try
                    {
                        // Passing false makes DeleteValue succeed even when the value is absent,
                        // so turning the option off twice is harmless.
                        Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true).DeleteValue("ZalleRo", false);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }
            }
        }

        public void GuiInit()
        {
            // The hidden form is created here on the thread that later runs Application.Run, which
            // makes it the target for every InvokeOnMainThread and GuiQuit call.
            _win = new MyForm();
            _systraymenu = new ContextMenuStrip();
            {
                var item = new ToolStripMenuItem()
                {
                    Text = "ZalleRo"
                };
                // The first item is disabled and serves only as the status line that SetStatus
                // rewrites.
                _statusitem = item;
                item.Enabled = false;
                _systraymenu.Items.Add(item);
            }
            _systraymenu.Items.Add(new ToolStripSeparator());
            {
                var item = new ToolStripMenuItem();
                item.Text = "Launch at startup?";
                _launchitem = item;
                // The check mark starts from the registry, and each click flips it, writes the new
                // value and then shows it; a failed registry write is only logged, so the mark can
                // disagree with the registry.
                item.Checked = LaunchAtLogin;
                item.Click += new EventHandler((s, ea) =>
                {
                    var curselect = !_launchitem.Checked;
                    LaunchAtLogin = curselect;
                    _launchitem.Checked = curselect;
                });
                _systraymenu.Items.Add(item);
            }
            _systraymenu.Items.Add(new ToolStripSeparator());
            {
                var item = new ToolStripMenuItem()
                {
                    Text = "Quit"
                };
                item.Click += new EventHandler((s, ea) =>
                {
                    App.Instance.ActionQuit();
                });
                _systraymenu.Items.Add(item);
            }

            _systrayicon = new NotifyIcon();
            _systrayicon.ContextMenuStrip = _systraymenu;
            _systrayicon.Text = Utils.AppTitle;
            _systrayicon.Visible = true;
            var path = Utils.PathForResource("icon.ico");
            // If no icon resource is found the tray icon is left without an icon, but it is still
            // made visible.
            if (path != null)
            {
                var icon = new Icon(path);
                _systrayicon.Icon = icon;
            }
        }
        public void GuiQuit()
        {
            // the tray icon belongs to the UI thread (Mono's WinForms waits forever for it elsewhere)
            if (_win.InvokeRequired) { _win.Invoke((Action)GuiQuit); return; }
            _systrayicon.Dispose();
            _systraymenu.Dispose();
        }
        static void GuiSystemInit()
        {
            Application.EnableVisualStyles();
        }
        static void GuiSystemRun(App app, string[] argv)
        {
            // Init starts the worker thread before the message loop runs; its first status update
            // waits in the form's queue until Application.Run starts pumping.
            app.Init();
            Application.Run();
        }

        public void InvokeOnMainThread(Action a)
        {
            // BeginInvoke returns at once without waiting, so status updates from the workers may
            // run on the UI thread after later code on the calling thread.
            _win.BeginInvoke(a);
        }
        private MyForm _win;
        NotifyIcon _systrayicon;
        ContextMenuStrip _systraymenu;
        ToolStripMenuItem _statusitem;
        ToolStripMenuItem _launchitem;
    }
}
