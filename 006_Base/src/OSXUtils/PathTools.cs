/*
 * Turns a POSIX path into Core Foundation URLs and file references, either to follow Finder
 * aliases to their targets or to find the URL of the volume holding a file. Every URL and string
 * obtained from a Create or Copy call is released in a finally block.
 */
using System;
using System.Security.Cryptography;
using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public static class PathTools
{
#region Canoncialize paths with aliases
    /// <summary>
    /// Falls back to the input path unless every step succeeds: URL creation, file reference, alias
    /// resolution with chains followed, and conversion back to a path. The resolved path is used
    /// only when FSResolveAliasFile returns 0 and sets targetistfolder true. The resolution
    /// rewrites aliasfsref in place, and the URL is rebuilt from that rewritten reference.
    /// </summary>
    public static String ResolveAlias(String path)
    {
        IntPtr aliasurl = IntPtr.Zero;
        IntPtr cleanedurl = IntPtr.Zero;
        IntPtr cleanedpath = IntPtr.Zero;

        String resolved_path = path;

        using (CFString pathstr = new CFString(path))
            aliasurl = CoreFoundation.CFURLCreateWithFileSystemPath(IntPtr.Zero, pathstr.NativePointer, CoreFoundation.CFURLPathStyle.kCFURLPOSIXPathStyle, false);
        try
        {
            if (aliasurl != IntPtr.Zero)
            {
                CoreServices.FSRef aliasfsref = new CoreServices.FSRef();
                if (CoreFoundation.CFURLGetFSRef(aliasurl, ref aliasfsref))
                {
                    bool targetissfolder, targetistfolder;
                    if ((CoreServices.FSResolveAliasFile(ref aliasfsref, true, out targetissfolder, out targetistfolder) == 0) && targetistfolder)
                    {
                        cleanedurl = CoreFoundation.CFURLCreateFromFSRef(IntPtr.Zero, ref aliasfsref);
                        if (cleanedurl != IntPtr.Zero)
                        {
                            cleanedpath = CoreFoundation.CFURLCopyFileSystemPath(cleanedurl, CoreFoundation.CFURLPathStyle.kCFURLPOSIXPathStyle);
                            if (cleanedpath != IntPtr.Zero)
                            {
                                using (CFString cleanedcfpath = new CFString(cleanedpath))
                                    resolved_path = cleanedcfpath.ToString();
                            }
                        }

                    }
                }
            }
        }
        finally
        {
            if (aliasurl != IntPtr.Zero)
                CoreFoundation.CFRelease(aliasurl);
            if (cleanedurl != IntPtr.Zero)
                CoreFoundation.CFRelease(cleanedurl);
            if (cleanedpath != IntPtr.Zero)
                CoreFoundation.CFRelease(cleanedpath);
        }

        return resolved_path;
    }
#endregion

#region Return the URL of the mounted volume
    /// <summary>
    /// Returns the volume's URL string, not a POSIX path, or null on any failure. The volume comes
    /// from the file's catalog info, and FSCopyURLForVolume gives an owned URL that the finally
    /// block releases.
    /// </summary>
    public static String GetUrlForVolume(String path)
    {
        IntPtr fileurl = IntPtr.Zero;
        IntPtr volumeurl = IntPtr.Zero;

        using (CFString pathstr = new CFString(path))
            fileurl = CoreFoundation.CFURLCreateWithFileSystemPath(IntPtr.Zero, pathstr.NativePointer, CoreFoundation.CFURLPathStyle.kCFURLPOSIXPathStyle, false);
        try
        {
            if (fileurl != IntPtr.Zero)
            {
                CoreServices.FSRef fileref = new CoreServices.FSRef();
                if (CoreFoundation.CFURLGetFSRef(fileurl, ref fileref))
                {
                    CoreServices.FSCatalogInfo catinfo = new CoreServices.FSCatalogInfo();
                    if (CoreServices.FSGetCatalogInfo(ref fileref, CoreServices.kFSCatInfoVolume, out catinfo, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
                        return null;

                    if (CoreServices.FSCopyURLForVolume(catinfo.volume, out volumeurl) != 0)
                        return null;

                    // CFURLGetString returns a borrowed string, so the wrapper retains it and
                    // releases that retain on dispose.
                    using (CFString volumepath = new CFString(CoreFoundation.CFURLGetString(volumeurl)))
                        return volumepath.ToString();
                }
            }
        }
        finally
        {
            if (fileurl != IntPtr.Zero)
                CoreFoundation.CFRelease(fileurl);
            if (volumeurl != IntPtr.Zero)
                CoreFoundation.CFRelease(volumeurl);
        }
        return null;
    }
#endregion
}
}
