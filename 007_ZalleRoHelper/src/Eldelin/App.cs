/*
 * Runs the helper as a single instance. It takes a named global event as a lock, sets up logging
 * and the update relaunch action, and starts the helper server. It then registers device and push
 * services under the server's id and blocks forever.
 */
using System;
using System.Threading;
using Base;

namespace Eldelin
{
    public class App
    {
        [STAThread]
        public static void Main(string[] argv)
        {
            new App(argv);
        }

        private static EventWaitHandle s_event;

        public App(string[] argv)
        {
            GetAppLock();

            Debug.Init("ZalleRo");
            Debug.Product = "ZalleRo";

            Zalsabex.Updates.Instance.IsSupported = true;
            // When an update asks for a relaunch, the process exits with code 0.
            Action r = delegate { Utils.Exit(0); };

            Zalsabex.Updates.Instance.SetRelaunch(r);

            var server = new ZalleRoHelperServer();
            server.Start();

            Zalsabex.DeviceMap.InitInstance("zallero", server.UniqueId.ToString(), new Base.JDictionary { { "type", Base.Utils.AppName } });
            Zalsabex.ZalsabexPushCommonHelpers.InitInstance(Zalsabex.ZalsabexPush.Instance);
            Zalsabex.Client.ClientSupport.Init(true);

            Zalsabex.ZalsabexPush.Instance.Start(10000);

            // This event is never signalled, so the constructor never returns and the main thread
            // stays blocked.
            new ManualResetEvent(false).WaitOne();
        }

        private static void GetAppLock()
        {
            // try for 5 seconds to acquire a lock
            int tries = 50;
            // The pre-decrement makes the body run 49 times, 100 ms apart. created is true only if
            // this process made the named event, and s_event stays open to hold it.
            while (--tries != 0)
            {
                bool created;
                s_event = new EventWaitHandle(false, EventResetMode.ManualReset,
                    @"Global\ZalleRoHelper#Startup" + Utils.AppNameModifier, out created);
                if (created)
                    return;
                s_event.Dispose();
                Thread.Sleep(100);
            }

            Utils.Exit(10);
            Log.WriteError("Failed to acquire exclusive lock");
            Utils.Exit(10);
        }
    }
}
