/*
 * Wraps a Core Foundation dictionary whose keys are strings, and lets .NET code look up values by
 * .NET string. Each lookup builds a temporary CFString key and disposes it afterwards. Values come
 * back as borrowed pointers, or as .NET strings read through CFString.
 */
using System;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public sealed class CFDictionary : IDisposable
{
    #region Variables
    IntPtr _nativeptr;
    #endregion

    #region Constructors
    public CFDictionary(IntPtr nativeptr)
        : this(nativeptr, true) { }

    public CFDictionary(IntPtr nativeptr, bool retain)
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
    /// Returns the stored pointer without retaining it, or zero when the key is missing. The
    /// pointer is valid only while the dictionary lives.
    /// </summary>
    public IntPtr ValueForKey(String key)
    {
        using (CFString cfstr = new CFString(key))
            return CoreFoundation.CFDictionaryGetValue(_nativeptr, cfstr.NativePointer);
    }

    /// <summary>
    /// Treats the value as a CFString. A missing key gives zero, so the result is null.
    /// </summary>
    public String StringForKey(String key)
    {
        using (CFString cfstr = new CFString(this.ValueForKey(key)))
            return cfstr.ToString();
    }

    /// <summary>
    /// Checks for the key first and reads only when it exists, so the return value alone tells
    /// whether the key was present. If it wasn't, val stays zero.
    /// </summary>
    public bool TryGetValue(String key, out IntPtr val)
    {
        val = IntPtr.Zero;

        bool val_exists = false;
        using (CFString strptr = new CFString(key))
        {
            val_exists =
                CoreFoundation.CFDictionaryContainsKey(_nativeptr, strptr.NativePointer);

            if (val_exists)
                val = CoreFoundation.CFDictionaryGetValue(_nativeptr, strptr.NativePointer);
        }

        return val_exists;
    }

    /// <summary>
    /// Returns true whenever the key exists, and converts the value as a CFString.
    /// </summary>
    public bool TryGetString(String key, out String str)
    {
        str = null;

        IntPtr cfstrPtr;

        bool str_exists = TryGetValue(key, out cfstrPtr);
        if (str_exists)
        {
            using (CFString cfstr = new CFString(cfstrPtr))
                str = cfstr.ToString();
        }

        return str_exists;
    }

    public bool ContainsKey(String key)
    {
        using (CFString cfstr = new CFString(key))
            return CoreFoundation.CFDictionaryContainsKey(_nativeptr,
                cfstr.NativePointer);
    }
    #endregion

    /// <summary>
    /// Sets the pointer to zero after releasing it, so repeated Dispose calls are harmless.
    /// </summary>
    public void Dispose()
    {
        if (_nativeptr != IntPtr.Zero)
            CoreFoundation.CFRelease(_nativeptr);
        _nativeptr = IntPtr.Zero;
    }
}
}
