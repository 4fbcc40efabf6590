/*
 * Wraps a Core Foundation data reference and copies its full contents into a managed byte array.
 * The wrapper owns one reference, taken by retain or by adoption, and releases it in Dispose.
 */
using System;
using System.Runtime.InteropServices;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFData : IDisposable
{
    #region Variables
    IntPtr _nativeptr;
    #endregion

    #region Constructors
    public CFData(IntPtr nativeptr)
        : this(nativeptr, true) { }

    public CFData(IntPtr nativeptr, bool retain)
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

    /// <summary>
    /// Reads the length and copies that many bytes from the data's byte pointer. A zero-length
    /// object gives an empty array.
    /// </summary>
    public byte[] GetAllBytes()
    {
        int ndatabytes = (int)CoreFoundation.CFDataGetLength(_nativeptr);
        byte[] databytes = new byte[ndatabytes];
        Marshal.Copy(CoreFoundation.CFDataGetBytePtr(_nativeptr), databytes, 0, ndatabytes);
        return databytes;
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
