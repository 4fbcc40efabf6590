/*
 * Supplies .NET Core members on .NET Framework through C# extension members, so shared code calls
 * them as if they were built in. Most mirror the real APIs directly. Capacity reads a private
 * bucket array through reflection instead.
 */
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace System;

/// <summary>The few .NET Core APIs the files call that neither .NET Framework nor Polyfill has.</summary>
public static class NetFrameworkMends
{
    extension(Environment)
    {
        // Milliseconds from Stopwatch ticks, timestamp × 1000 / frequency: with a 10 MHz
        // frequency, 25,000,000 ticks give 2,500 ms.
        public static long TickCount64 => System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;
    }

    extension(float)
    {
        public static bool IsFinite(float f) => !float.IsNaN(f) && !float.IsInfinity(f);
    }

    extension(Marshal)
    {
        public static string PtrToStringUTF8(IntPtr p)
        {
            if (p == IntPtr.Zero) return null;
            // Counts bytes up to the terminating zero, so the memory must be NUL-terminated.
            int n = 0;
            while (Marshal.ReadByte(p, n) != 0) n++;
            var b = new byte[n];
            Marshal.Copy(p, b, 0, n);
            return System.Text.Encoding.UTF8.GetString(b);
        }
    }

    extension<T, U>(Dictionary<T, U> self)
    {
        public int Capacity => _BucketCount(self);
    }

    extension<T>(HashSet<T> self)
    {
        public int Capacity => _BucketCount(self);
    }

    /// <summary>
    /// Tries the private field names different framework versions use, in turn. When none exists or
    /// the array is not yet allocated, Capacity reports 0.
    /// </summary>
    static int _BucketCount(object o)
    {
        var f = o.GetType().GetField("buckets", BindingFlags.Instance | BindingFlags.NonPublic)
             ?? o.GetType().GetField("_buckets", BindingFlags.Instance | BindingFlags.NonPublic)
             ?? o.GetType().GetField("m_buckets", BindingFlags.Instance | BindingFlags.NonPublic);
        return (f?.GetValue(o) as Array)?.Length ?? 0;
    }

    /// <summary>
    /// Span overload built by copying both spans into strings.
    /// </summary>
    public static int Compare(this CompareInfo ci, ReadOnlySpan<char> x, ReadOnlySpan<char> y, CompareOptions options) =>
        ci.Compare(x.ToString(), y.ToString(), options);

    /// <summary>
    /// Lets items.Join(", ") stand in for string.Join(", ", items).
    /// </summary>
    public static string Join<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);
}
