/*
 * Compares objects by identity, hashing with the runtime identity hash even when GetHashCode is
 * overridden.
 */
using System.Runtime.CompilerServices;

namespace Base;

public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
{
    public bool Equals(T x, T y) => ReferenceEquals(x, y);
    public int GetHashCode(T obj) => RuntimeHelpers.GetHashCode(obj);
}
