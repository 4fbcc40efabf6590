/*
 * Resolves exported global variables in native libraries by name, using dlopen and dlsym, and
 * reads them as pointers, 32-bit ints or doubles. Library handles are cached by name. Failures are
 * logged and returned as zero, or as -1 for the numeric readers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Collections.Generic;

using Base;
using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public static class Globals
{
    [DllImport("libdl", EntryPoint = "dlopen")]
    private static extern IntPtr dlopen(String what, int  mode);

    [DllImport("libdl", EntryPoint = "dlsym")]
    private static extern IntPtr dlsym(IntPtr what, String name);

    #region Variables
    /// <summary>
    /// Created on first use. Only successful dlopen handles are stored, so a failed library is
    /// tried again on the next call.
    /// </summary>
    private static Dictionary<string, IntPtr> _libs;
    #endregion

    private static IntPtr _LoadLib(string libname)
    {
        if (_libs == null)
            _libs = new Dictionary<string, IntPtr>();
        if (_libs.ContainsKey(libname))
            return _libs[libname];

        // "__Internal" maps to a null name, which makes dlopen return a handle for the main
        // program itself.
        IntPtr libp = dlopen(libname == "__Internal" ? null : libname, 5);
        if (libp != IntPtr.Zero)
            _libs[libname] = libp;
        return libp;
    }

    #region Public methods
    /// <summary>
    /// Returns the address of the symbol, not its value. It returns zero when either the library or
    /// the symbol can't be found.
    /// </summary>
    public static IntPtr Get(string libname, string varname)
    {
        IntPtr libp = _LoadLib(libname);
        if (libp == IntPtr.Zero)
        {
            Log.WriteInfo("Globals: dlopen '" + libname + "' failed.");
            return IntPtr.Zero;
        }

        IntPtr varp = dlsym(libp, varname);
        if (varp == IntPtr.Zero)
            Log.WriteInfo("Globals: dlsym '" + varname + "' in library '" + libname + "' failed.");
        return varp;
    }

    public static unsafe IntPtr GetPtr(string libname, string varname) {
        IntPtr varp = Get(libname, varname);
        if (varp == IntPtr.Zero)
            return varp;
        // The symbol holds a pointer, such as a Core Foundation constant reference, so the pointer
        // is read from its address.
        return new IntPtr(*(void **)varp.ToPointer());
    }

    /// <summary>
    /// Returns -1 when the library or symbol can't be found.
    /// </summary>
    public static unsafe int GetInt32(string libname, string varname) {
        IntPtr varp = Get(libname, varname);
        if (varp == IntPtr.Zero)
            return -1;
        return *(int *)varp.ToPointer();
    }

    public static unsafe double GetDouble(String libname, String varname) {
        IntPtr varp = Get(libname, varname);
        if (varp == IntPtr.Zero)
            return -1.0;

        return *(double *)varp.ToPointer();
    }
#endregion
}
}
