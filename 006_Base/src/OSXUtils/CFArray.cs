/*
 * Wraps a Core Foundation array reference so that .NET code can count, index and foreach over its
 * raw element pointers. The element pointers are returned as stored and are not retained. The
 * wrapper owns one reference to the array and gives it up in Dispose. The retain flag decides
 * whether that reference is a new retain or an adopted one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFArray
 : IEnumerable<IntPtr>, IEnumerable, IDisposable
{
    #region Variables
    IntPtr _nativeptr;
    #endregion

    #region Enumors
    /// <summary>
    /// Walks the array by index. Count is re-read on every MoveNext, and cur starts at -1, so the
    /// first MoveNext lands on index 0. An empty array gives no items.
    /// </summary>
    class CFArrayEnumerator : IEnumerator<IntPtr>
    {
        CFArray _array;
        int cur = -1;

        public CFArrayEnumerator(CFArray array)
        {
            _array = array;
        }

        #region IEnumerator members
        public bool MoveNext()
        {
            cur++;
            return cur < _array.Count;
        }

        public void Reset()
        {
            cur = -1;
        }

        IntPtr IEnumerator<IntPtr>.Current
        {
            get
            {
                return _array[cur];
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return _array[cur];
            }
        }

        public void Dispose()
        {
        }
        #endregion
    }
    #endregion

    #region Constructors
    public CFArray(IntPtr nativeptr)
        : this(nativeptr, true) { }

    /// <summary>
    /// Pass retain false to adopt a reference the caller already owns, such as the result of a Copy
    /// or Create call. Pass retain true for a borrowed reference. Either way, Dispose releases
    /// exactly one reference. A zero pointer is stored without a retain.
    /// </summary>
    public CFArray(IntPtr nativeptr, bool retain)
    {
        _nativeptr = nativeptr;
        if (retain && _nativeptr != IntPtr.Zero)
            CoreFoundation.CFRetain(_nativeptr);
    }
    #endregion

    #region Public methods
    public IntPtr NativePointer
    {
        get
        {
            return _nativeptr;
        }
    }

    public int Count
    {
        get
        {
            return (int)CoreFoundation.CFArrayGetCount(_nativeptr);
        }
    }

    /// <summary>
    /// Returns the element pointer as stored, with no retain. It stays valid only while the array
    /// is alive.
    /// </summary>
    public IntPtr this[int idx]
    {
        get
        {
            return CoreFoundation.CFArrayGetValueAtIndex(_nativeptr, idx);
        }
    }

    IEnumerator<IntPtr> IEnumerable<IntPtr>.GetEnumerator()
    {
        return new CFArrayEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new CFArrayEnumerator(this);
    }
    #endregion

    /// <summary>
    /// Sets the pointer to zero after releasing it, so a second Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
        if (_nativeptr != IntPtr.Zero)
            CoreFoundation.CFRelease(_nativeptr);
        _nativeptr = IntPtr.Zero;
    }
}
}
