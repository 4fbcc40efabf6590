/*
 * Reads and writes string preferences for one application identifier through Core Foundation
 * preferences. Each call builds and disposes its own temporary CFStrings. Key and application
 * listing cover the current user on any host. Those two constants are pointer-valued globals, read
 * from the CoreFoundation library at run time through Globals.GetPtr. The constructor synchronizes
 * once, so reads start from stored values. Writes reach storage only on a later Synchronize.
 */
using System;
using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFPreferences
{
#region Variables
    public String AppIdentifier {
        get;
        private set;
    }
#endregion

#region Constructors
    /// <summary>
    /// Rejects a null or empty identifier with ArgumentException before any native call.
    /// </summary>
    public CFPreferences(String appid)
    {
        if (appid == null || appid == "")
            throw new ArgumentException();

        AppIdentifier = appid;

        Synchronize();
    }
#endregion

#region Public methods
    /// <summary>
    /// A null val wraps a zero pointer. CFPreferencesSetAppValue treats a NULL value as removing
    /// the key. The change persists only after Synchronize.
    /// </summary>
    public void SetString(String key, String val)
    {
        CFString appidstr = new CFString(AppIdentifier);
        CFString keystr = new CFString(key);
        CFString valstr = new CFString(val);

        CoreFoundation.CFPreferencesSetAppValue(keystr.NativePointer, valstr.NativePointer, appidstr.NativePointer);

        valstr.Dispose();
        keystr.Dispose();
        appidstr.Dispose();
    }

    /// <summary>
    /// CopyAppValue returns an owned reference, released here, or zero when the key is missing,
    /// which gives null. The value may be any property-list type. It is formatted with "%@", so a
    /// stored number 42 comes back as "42".
    /// </summary>
    public String GetString(String key)
    {
        String valstr = null;

        CFString appidstr = new CFString(AppIdentifier);
        CFString keystr = new CFString(key);

        IntPtr valptr = CoreFoundation.CFPreferencesCopyAppValue(keystr.NativePointer, appidstr.NativePointer);
        if (valptr != IntPtr.Zero)
        {
            CFString cfstr = CFString.FromPropertyListObject(valptr);
            valstr = cfstr.ToString();
            cfstr.Dispose();

            CoreFoundation.CFRelease(valptr);
        }
        keystr.Dispose();
        appidstr.Dispose();
        return valstr;
    }

    /// <summary>
    /// The copied key list is wrapped with retain true. Disposing the wrapper drops that extra
    /// retain, and the CFRelease that follows drops the Copy reference. Null entries are skipped,
    /// and each key is formatted through FromPropertyListObject. A failed copy gives an empty list.
    /// </summary>
    public System.Collections.Generic.IEnumerable<String> GetAllKeys()
    {
        System.Collections.Generic.List<String> keys = new System.Collections.Generic.List<string>();

        CFString appidstr = new CFString(AppIdentifier);
        IntPtr kCFPreferencesCurrentUser = Globals.GetPtr("/System/Library/Frameworks/CoreFoundation.framework/Versions/Current/CoreFoundation", "kCFPreferencesCurrentUser");
        IntPtr kCFPreferencesAnyHost     = Globals.GetPtr("/System/Library/Frameworks/CoreFoundation.framework/Versions/Current/CoreFoundation", "kCFPreferencesAnyHost");
        IntPtr keyslistptr = CoreFoundation.CFPreferencesCopyKeyList(appidstr.NativePointer, kCFPreferencesCurrentUser, kCFPreferencesAnyHost);
        if (keyslistptr != IntPtr.Zero)
        {
            CFArray keyslist = new CFArray(keyslistptr);
            foreach (IntPtr keyptr in keyslist)
            {
                if (keyptr != IntPtr.Zero)
                {
                    CFString cfstr = CFString.FromPropertyListObject(keyptr);
                    keys.Add(cfstr.ToString());
                    cfstr.Dispose();
                }
            }
            keyslist.Dispose();

            CoreFoundation.CFRelease(keyslistptr);
        }
        appidstr.Dispose();

        return keys;
    }

    /// <summary>
    /// Calls Core Foundation's sync for this identifier, which writes pending SetString changes and
    /// reloads stored values.
    /// </summary>
    public void Synchronize()
    {
        CFString appidstr = new CFString(AppIdentifier);
        CoreFoundation.CFPreferencesAppSynchronize(appidstr.NativePointer);
        appidstr.Dispose();
    }

    /// <summary>
    /// Lists application identifiers that have preferences for the current user on any host. It
    /// uses the same ownership pattern and null skipping as GetAllKeys.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<String> GetAllApps()
    {
        System.Collections.Generic.List<String> apps = new System.Collections.Generic.List<string>();

        IntPtr kCFPreferencesCurrentUser = Globals.GetPtr("/System/Library/Frameworks/CoreFoundation.framework/Versions/Current/CoreFoundation", "kCFPreferencesCurrentUser");
        IntPtr kCFPreferencesAnyHost     = Globals.GetPtr("/System/Library/Frameworks/CoreFoundation.framework/Versions/Current/CoreFoundation", "kCFPreferencesAnyHost");
        IntPtr appslistptr = CoreFoundation.CFPreferencesCopyApplicationList(kCFPreferencesCurrentUser, kCFPreferencesAnyHost);
        if (appslistptr != IntPtr.Zero)
        {
            CFArray appslist = new CFArray(appslistptr);
            foreach (IntPtr appptr in appslist)
            {
                if (appptr != IntPtr.Zero)
                {
                    CFString cfstr = CFString.FromPropertyListObject(appptr);
                    apps.Add(cfstr.ToString());
                    cfstr.Dispose();
                }
            }
            appslist.Dispose();

            CoreFoundation.CFRelease(appslistptr);
        }

        return apps;
    }
#endregion
}
}
