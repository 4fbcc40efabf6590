/*
 * Wraps a Core Foundation string reference and converts between it and .NET strings through UTF-8.
 * The wrapper owns one reference: created from a .NET string, adopted, or retained. Dispose
 * releases that reference. A zero pointer is allowed throughout and maps to a null .NET string.
 */
using System;
using System.Text;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFString : IDisposable
{
#region Variables
    IntPtr _nativeptr;
#endregion

#region Constructors
    /// <summary>
    /// A null s stores a zero pointer, which ToString turns back into null.
    /// </summary>
    public CFString(String s)
    {
        if (s != null)
            _nativeptr = CoreFoundation.CFStringCreateWithCString(IntPtr.Zero, s, CoreFoundation.CFStringEncoding.kCFStringEncodingUTF8);
        else
            _nativeptr = IntPtr.Zero;
    }

    public CFString(IntPtr nativeptr)
        : this(nativeptr, true) { }

    public CFString(IntPtr nativeptr, bool retain)
    {
        _nativeptr = nativeptr;
        if (retain && _nativeptr != IntPtr.Zero)
            CoreFoundation.CFRetain(_nativeptr);
    }
#endregion

#region Public methods
    public IntPtr NativePointer {
        get {
            return _nativeptr;
        }
    }

    public override string ToString()
    {
        if (_nativeptr == IntPtr.Zero)
            return null;
        else
        {
            // A UTF-16 unit takes at most three bytes in UTF-8, plus one byte for the terminator.
            // A length of 4 gives a 13-byte buffer.
            long bufsize = CoreFoundation.CFStringGetLength(_nativeptr) * 3 + 1;
            StringBuilder strbuf = new StringBuilder((int)bufsize);
            CoreFoundation.CFStringGetCString(_nativeptr, strbuf, (uint)bufsize, CoreFoundation.CFStringEncoding.kCFStringEncodingUTF8);
            return strbuf.ToString();
        }
    }

    public void Dispose()
    {
        if (_nativeptr != IntPtr.Zero)
            CoreFoundation.CFRelease(_nativeptr);
        _nativeptr = IntPtr.Zero;
    }

    /// <summary>
    /// Turns any property-list object into its textual description through the "%@" format, so
    /// non-strings such as numbers also give text. A zero input gives a wrapper around zero.
    /// </summary>
    public static CFString FromPropertyListObject(IntPtr cfpropertylistref)
    {
        if (cfpropertylistref == IntPtr.Zero)
            return new CFString(IntPtr.Zero);

        using (CFString tmpstr = new CFString("%@"))
            return new CFString(CoreFoundation.CFStringCreateWithFormat(IntPtr.Zero, IntPtr.Zero, tmpstr.NativePointer, cfpropertylistref));
    }
#endregion
}
}
