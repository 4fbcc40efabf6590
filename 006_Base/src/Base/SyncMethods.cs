/*
 * True only when CompareExchange found comparand in location and stored newValue.
 */
using System.Threading;

namespace Base;

internal static class SyncMethods
{
    public static bool CAS<T>(ref T location, T comparand, T newValue) where T : class =>
        comparand == Interlocked.CompareExchange(ref location, newValue, comparand);
}
