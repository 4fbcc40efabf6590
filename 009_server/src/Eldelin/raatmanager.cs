/*
 * Declares the interop surface of the native raatmanager library: logging constants and the
 * log-entry layout, a UTF-8 string reader, the manager lifecycle and discovery entry points, and
 * the status enum they return. Every import uses the Cdecl convention. The structs, constants and
 * enum values here must match the native definitions exactly, because they are passed or compared
 * by value.
 */
using System;
using System.Runtime.InteropServices;

namespace Eldelin
{

/************************************************************
 * raatmanager P/Invoke
 ***********************************************************/

internal static class RC
{
    /// <summary>
    /// Levels run from most severe (0) to most verbose (5); RAATServerApp.LogEntryCallback maps
    /// each one to a Debug writer.
    /// </summary>
    public const int RC__LOG_LEVEL_CRITICAL   = 0;
    public const int RC__LOG_LEVEL_ERROR      = 1;
    public const int RC__LOG_LEVEL_WARNING    = 2;
    public const int RC__LOG_LEVEL_INFO       = 3;
    public const int RC__LOG_LEVEL_TRACE      = 4;
    public const int RC__LOG_LEVEL_DEBUG      = 5;

    /// <summary>
    /// Field order and types mirror the native entry read by Marshal.PtrToStructure; message_ptr
    /// points to a NUL-terminated UTF-8 string.
    /// </summary>
    public struct RC__LogEntry
    {
        public int seq;
        public int level;
        public long time;
        public IntPtr message_ptr;
        /// <summary>
        /// Decodes the string again on every access rather than caching it.
        /// </summary>
        public string message => GetUTF8CString(message_ptr);
    }

    /* Error message helper for logging */
    [DllImport("raatmanager", EntryPoint="RC__status_to_string", CallingConvention=CallingConvention.Cdecl)]
    private static extern IntPtr RC__status_to_string_(RC__Status status);

    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void RC__suppress_crash_dialogs();

    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern int RC__set_crash_flush_path([MarshalAs(UnmanagedType.LPUTF8Str)] string path);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RC__LogEntryCallback(IntPtr entry, IntPtr userdata);

    /// <summary>
    /// Scans to the terminating zero byte, copies that many bytes and decodes them as UTF-8. For
    /// the bytes 'o','k',0 the loop stops after two steps, len is 2 and the result is "ok". A
    /// leading zero byte gives "", and a null pointer gives null.
    /// </summary>
    internal static unsafe string GetUTF8CString(IntPtr ptr)
    {
        if (ptr == IntPtr.Zero)
            return null;

        var real_ptr = (byte*) ptr;

        var end = (byte*) ptr;
        while (*end != 0) end++;
        int len = (int)(end - real_ptr);

        var tmp_buf = new byte[len];
        Marshal.Copy(ptr, tmp_buf, 0, len);
        return System.Text.Encoding.UTF8.GetString(tmp_buf);
    }
    // trampoline - take status code, get as friendly string
    public static string RC__status_to_string(RC__Status status) => GetUTF8CString(RC__status_to_string_(status));
}

/// <summary>
/// Every manager call after creation takes as self the opaque handle returned through
/// RAAT__manager_new's out parameter. In manager_new, appdata_dir is marshaled as UTF-16 (LPWStr)
/// while the other strings use LPStr, and is_dev is passed as a single byte (U1).
/// </summary>
internal static class RAAT
{
    // manager delegates
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RAAT__DiscoveryDataCallback(string key, string value);

    // manager dllimports
    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RC__Status RAAT__manager_new(
        IntPtr alloc,
        [MarshalAs(UnmanagedType.LPWStr)] string appdata_dir,
        [MarshalAs(UnmanagedType.LPStr)] string unique_id,
        [MarshalAs(UnmanagedType.LPStr)] string machine_id,
        [MarshalAs(UnmanagedType.LPStr)] string machine_name,
        [MarshalAs(UnmanagedType.LPStr)] string os_version,
        [MarshalAs(UnmanagedType.LPStr)] string vendor,
        [MarshalAs(UnmanagedType.LPStr)] string model,
        [MarshalAs(UnmanagedType.LPStr)] string service_id,
        [MarshalAs(UnmanagedType.U1)] bool is_dev,
        RC.RC__LogEntryCallback cb_log,
        IntPtr cb_log_userdata,
        out IntPtr self);

    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RC__Status RAAT__manager_run(
        IntPtr self);

    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern RC__Status RAAT__manager_stop(
        IntPtr self);

    /// <summary>
    /// RAATServerApp passes true from its debounced reachability/wake refresh and false from its
    /// timed refresh after registration.
    /// </summary>
    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void RAAT__manager_refresh_discovery(
        IntPtr self,
        [MarshalAs(UnmanagedType.U1)] bool network_change);

    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void RAAT__manager_get_discovery_data(
        IntPtr self,
        RAAT__DiscoveryDataCallback cb);
    
    [DllImport("raatmanager", CallingConvention=CallingConvention.Cdecl)]
    public static extern void RAAT__manager_refresh_devices(
        IntPtr self);

    [DllImport("raatmanager", CallingConvention = CallingConvention.Cdecl)]
    public static extern void RAAT__manager_delete(
        IntPtr self);

    /// <summary>
    /// Takes the Bits configuration as a single-line JSON string marshaled as LPStr; RAATServerApp
    /// calls it once, before RAAT__manager_run.
    /// </summary>
    [DllImport("raatmanager", CallingConvention = CallingConvention.Cdecl)]
    public static extern void RAAT__manager_set_bits(
        IntPtr self,
        [MarshalAs(UnmanagedType.LPStr)] string json_str);
}

/// <summary>
/// Values are implicit and sequential from 0, so inserting a member would shift every later code
/// relative to the native numbering.
/// </summary>
public enum RC__Status
{
    RC__STATUS_SUCCESS = 0,
    RC__STATUS_UNEXPECTED_ERROR,
    RC__STATUS_OUT_OF_MEMORY,
    RC__STATUS_NOT_IMPLEMENTED,
    RC__STATUS_NOT_SUPPORTED,
    RC__STATUS_INVALID_ARGUMENT,
    RC__STATUS_CANCELED,
}
}
