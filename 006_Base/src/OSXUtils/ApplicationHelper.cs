/*
 * Provides two app-level services. The first is a hand-off of actions to the UI thread: callers
 * post actions before a poster exists, and the first installed poster receives that backlog. The
 * second is launch-at-login support. It finds which process launched this one, and it reads or
 * edits the session login-item list by comparing each entry's resolved URL with the main bundle
 * URL. The poster queue and the poster field share one lock.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Base;
using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public static class ApplicationHelper
{
#region Variables
    /// <summary>
    /// Guards _postqueue and _uiposter so that a post can't slip between draining the backlog and
    /// installing the poster.
    /// </summary>
    private static object _lock = new object();
    /// <summary>
    /// Holds actions posted before any poster is installed, in FIFO order.
    /// </summary>
    private static Queue<Action> _postqueue = new Queue<Action>();
    private static Action<Action> _uiposter;
#endregion

#region MainThread
    /// <summary>
    /// A second installation throws InvalidOperationException. Under the lock, the backlog is
    /// handed to uipost_cb oldest first, and only then is the poster stored. This keeps queued
    /// actions ahead of new ones: if A and B were queued, the poster sees A, then B, then any later
    /// post.
    /// </summary>
    public static void InstallMainThreadPoster(Action<Action> uipost_cb)
    {
        if (uipost_cb == null)
            throw new ArgumentNullException();

        if (_uiposter != null)
            throw new InvalidOperationException();

        lock (_lock)
        {
            while (_postqueue.Any())
                uipost_cb(_postqueue.Dequeue());

            _uiposter = uipost_cb;
        }
    }

    /// <summary>
    /// Forwards the action straight to the installed poster, or queues it until
    /// InstallMainThreadPoster runs. It never runs cb on the calling thread.
    /// </summary>
    public static void PostToMainThread(Action cb)
    {
        lock (_lock)
        {
            if (_uiposter != null)
                _uiposter(cb);
            else
                _postqueue.Enqueue(cb);
        }
    }
#endregion

    /// <summary>
    /// Returns the bundle identifier of the process that launched this one, or null if any step
    /// fails. It gets the current process serial number, reads that process's info record to obtain
    /// processLauncher, copies the launcher's info dictionary and reads the bundle identifier key
    /// from it.
    /// </summary>
    private static string _GetParentProcessIdentifier()
    {
        ApplicationServices.ProcessInfoRec pinfo;
        ApplicationServices.ProcessSerialNumber psn;

        if (ApplicationServices.GetCurrentProcess(out psn) != 0)
            return null;

        pinfo = new ApplicationServices.ProcessInfoRec();
        // The record's length field has to be filled in before GetProcessInformation, so the call
        // knows how much of the struct it may write.
        pinfo.processInfoLength = (uint)Marshal.SizeOf(typeof(ApplicationServices.ProcessInfoRec));

        if (ApplicationServices.GetProcessInformation(ref psn, ref pinfo) != 0)
            return null;

        // From here on, psn refers to the launching process rather than to this one.
        psn = pinfo.processLauncher;

        IntPtr ownerinfo = IntPtr.Zero;
        try
        {
            ownerinfo = ApplicationServices.ProcessInformationCopyDictionary(ref psn, uint.MaxValue);
            if (ownerinfo == IntPtr.Zero)
                return null;

            IntPtr ownerbundleid_native = CoreFoundation.CFDictionaryGetValue(ownerinfo, CoreFoundation.kCFBundleIdentifierKey);
            if (ownerbundleid_native == IntPtr.Zero)
                return null;

            using (CFString cfstr = new CFString(ownerbundleid_native))
                return cfstr.ToString();
        }
        finally
        {
            // The dictionary came from a Copy call and is owned here, so every return path
            // releases it.
            if (ownerinfo != IntPtr.Zero)
                CoreFoundation.CFRelease(ownerinfo);
        }
    }

#region LaunchAtLogin
    public static bool WasLaunchedAtLogin
    {
        get
        {
            // True only when the launcher's bundle identifier is exactly the login window's. A
            // null identifier gives false.
            return _GetParentProcessIdentifier() == "com.apple.loginwindow";
        }
    }

    public static bool LaunchAtLogin
    {
        get
        {
            // Takes a snapshot of the current session login items, resolves each entry to a URL
            // and reports true on the first entry equal to the main bundle URL. Entries that fail
            // to resolve are skipped.
            IntPtr list = IntPtr.Zero;
            IntPtr bundleurl = IntPtr.Zero;
            IntPtr tmpitm = IntPtr.Zero;

            try
            {
                bundleurl = CoreFoundation.CFBundleCopyBundleURL(CoreFoundation.CFBundleGetMainBundle());
                list = ApplicationServices.LSSharedFileListCreate(IntPtr.Zero, ApplicationServices.kLSSharedFileListSessionLoginItems, IntPtr.Zero);
                uint seed;
                // The snapshot is a Copy result, so it is wrapped with retain false; disposing the
                // wrapper releases that single reference.
                using (
                    CFArray array = new CFArray(
                        ApplicationServices.LSSharedFileListCopySnapshot(list, out seed), false))
                {
                    foreach (IntPtr ptr in array)
                    {
                        IntPtr itemurl;
                        if (ApplicationServices.LSSharedFileListItemResolve(ptr, ApplicationServices.LSSharedFileListResolveFlags.Find, out itemurl, IntPtr.Zero) == 0)
                            if (CoreFoundation.CFEqual(bundleurl, itemurl))
                                return true;
                    }
                }
            }
            finally
            {
                CoreFoundation.CFRelease(bundleurl);
                CoreFoundation.CFRelease(list);
                if (tmpitm != IntPtr.Zero)
                    CoreFoundation.CFRelease(tmpitm);
            }
            return false;
        }
        set
        {
            IntPtr list = IntPtr.Zero;
            IntPtr bundleurl = IntPtr.Zero;
            IntPtr tmpitm = IntPtr.Zero;

            try
            {
                bundleurl = CoreFoundation.CFBundleCopyBundleURL(CoreFoundation.CFBundleGetMainBundle());

                list = ApplicationServices.LSSharedFileListCreate(IntPtr.Zero, ApplicationServices.kLSSharedFileListSessionLoginItems, IntPtr.Zero);
                // True appends the bundle URL at the end of the list. False walks a snapshot and
                // removes every entry that resolves to the bundle URL, so duplicate entries are
                // all dropped.
                if (value == true)
                {

                    tmpitm = ApplicationServices.LSSharedFileListInsertItemURL(list, ApplicationServices.kLSSharedFileListItemLast, IntPtr.Zero, IntPtr.Zero, bundleurl, IntPtr.Zero, IntPtr.Zero);
                }
                else
                {
                    uint seedval;
                    using (
                        CFArray array = new CFArray(
                            ApplicationServices.LSSharedFileListCopySnapshot(list, out seedval), false))
                    {
                        foreach (IntPtr ptr in array)
                        {
                            IntPtr itemurl;
                            if (ApplicationServices.LSSharedFileListItemResolve(ptr, ApplicationServices.LSSharedFileListResolveFlags.Find, out itemurl, IntPtr.Zero) == 0)
                                if (CoreFoundation.CFEqual(bundleurl, itemurl))
                                    ApplicationServices.LSSharedFileListItemRemove(list, ptr);
                        }
                    }
                }
            }
            finally
            {
                CoreFoundation.CFRelease(bundleurl);
                CoreFoundation.CFRelease(list);
                if (tmpitm != IntPtr.Zero)
                    CoreFoundation.CFRelease(tmpitm);
            }
        }
    }
#endregion
}
}
