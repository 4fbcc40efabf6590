/*
 * A single shared zero-length array for each element type T.
 */
namespace Base;

public static class EmptyArray<T>
{
    public static readonly T[] Instance = new T[0];
}
