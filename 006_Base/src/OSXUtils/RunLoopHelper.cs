/*
 * Supplies a Core Foundation run loop for native callbacks. The main run loop is used when the app
 * spins it. Otherwise a dedicated background thread is started once, runs its own loop forever,
 * and its run loop is shared by every caller.
 */
using System;
using System.Threading;

using Base;
using Base.Interop;
using Base.Interop.OSX;


namespace OSXUtils
{
public static class RunLoopHelper
{
#region Variables
    /// <summary>
    /// Read on every GetRunLoop call. When true, no background thread is created.
    /// </summary>
    public static bool ApplicationWillSpinMainRunLoop = false;
    private static object _lock = new object();
    private static IntPtr _runloop = IntPtr.Zero;
#endregion


#region Public methods
    public static IntPtr GetRunLoop()
    {
        if (ApplicationWillSpinMainRunLoop)
            return CoreFoundation.CFRunLoopGetMain();

        // Double-checked under _lock so that concurrent first calls start only one thread.
        if (_runloop == IntPtr.Zero)
        {
            lock (_lock)
            {
                if (_runloop == IntPtr.Zero)
                {
                    ManualResetEvent mre = new ManualResetEvent(false);
                    new Thread(
                        new ThreadStart(delegate
                        {
                            _runloop = CoreFoundation.CFRunLoopGetCurrent();
                            // Signal that _runloop is set
                            mre.Set();
                            while (true)
                            {
                                // CFRunLoopRun returns at once when the loop has no sources, so
                                // the sleep keeps the thread from spinning until sources are
                                // added.
                                CoreFoundation.CFRunLoopRun();
                                Thread.Sleep(500);
                            }
                        })) { IsBackground = true }.Start();
                                // Blocks until the new thread has stored its run loop, so callers
                                // never receive zero. The thread is a background thread and does
                                // not keep the process alive.
                                mre.WaitOne();
                }
            }
        }
        return _runloop;
    }
#endregion
}
}
