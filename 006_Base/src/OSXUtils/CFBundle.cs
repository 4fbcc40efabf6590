/*
 * Finds paths of the running app's main bundle. It asks Core Foundation for the resources
 * directory, turns it into an absolute POSIX path and climbs parent directories from there. The
 * static properties each create a short-lived wrapper that retains the main bundle and release it
 * on dispose.
 */
using System;
using System.IO;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFBundle : IDisposable
{
    #region Variables
    IntPtr _nativeptr;
    #endregion

    #region Constructors
    /// <summary>
    /// Starts from BundlePath. If that path ends in "/Contents" it moves up one level, so
    /// "/x/App.app/Contents" becomes "/x/App.app".
    /// </summary>
    public static String MainBundlePath {
        get {
            using (CFBundle b = new CFBundle())
            {
                string bp = b.BundlePath;
                // Typically wouldn't happen - even the 'mono' program would work - but let's be safe.
                if (bp.EndsWith("/Contents", StringComparison.Ordinal))
                    bp = Path.GetDirectoryName (bp);
                return bp;
            }
        }
    }

    public static String MainBundleApplicationPath {
        get {
            using (CFBundle b = new CFBundle())
                return b.ApplicationPath;
        }
    }

    public static String MainBundleResourcePath {
        get {
            using (CFBundle b = new CFBundle())
                return b.ResourcePath;
        }
    }

    /// <summary>
    /// CFBundleGetMainBundle returns a reference that isn't owned. The retain here balances the
    /// release in Dispose.
    /// </summary>
    CFBundle()
    {
        _nativeptr = CoreFoundation.CFBundleGetMainBundle();
        CoreFoundation.CFRetain(_nativeptr);
    }
    #endregion

    #region Public methods
    public String BundlePath
    {
        get
        {
            // Two levels above the resources directory: "/x/App.app/Contents/Resources" gives
            // "/x/App.app". If ResourcePath is null, Path.Combine throws ArgumentNullException
            // rather than returning null.
            return Path.GetFullPath(Path.Combine(Path.Combine(ResourcePath, ".."), ".."));
        }
    }

    public String ApplicationPath
    {
        get
        {
            // One level above the resources directory: "/x/App.app/Contents/Resources" gives
            // "/x/App.app/Contents".
            return Path.GetFullPath(Path.Combine(ResourcePath, ".."));
        }
    }

    public String ResourcePath
    {
        get
        {
            // The getter goes resources URL, then absolute URL, then POSIX path string. Each step
            // is a Copy result, so it is owned, and each one obtained so far is released on every
            // exit. The getter returns null on the first failure.
            IntPtr resdirurl_native = CoreFoundation.CFBundleCopyResourcesDirectoryURL(_nativeptr);
            if (resdirurl_native == IntPtr.Zero)
                return null;

            IntPtr absurl_native = CoreFoundation.CFURLCopyAbsoluteURL(resdirurl_native);
            if (absurl_native == IntPtr.Zero) {
                CoreFoundation.CFRelease(resdirurl_native);
                return null;
            }

            IntPtr abspath_native = CoreFoundation.CFURLCopyFileSystemPath(absurl_native, CoreFoundation.CFURLPathStyle.kCFURLPOSIXPathStyle);
            if (abspath_native == IntPtr.Zero) {
                CoreFoundation.CFRelease(absurl_native);
                CoreFoundation.CFRelease(resdirurl_native);
                return null;
            }

            String result = null;
            using (CFString abspath = new CFString(abspath_native))
                result = abspath.ToString();

            CoreFoundation.CFRelease(abspath_native);
            CoreFoundation.CFRelease(absurl_native);
            CoreFoundation.CFRelease(resdirurl_native);
            return result;
        }
    }
    #endregion

    public void Dispose()
    {
        if (_nativeptr != IntPtr.Zero)
            CoreFoundation.CFRelease(_nativeptr);
        _nativeptr = IntPtr.Zero;
    }
}
}
