/*
 * Byte storage with a reference count. Every Get overload allocates a fresh array of exactly the
 * requested length and copies into it. FromStream reads a stream to its end. Retain and Release
 * change the count atomically. Release never frees anything; it only logs a warning, and only when
 * tracing is on, once the count drops below zero, that is after more releases than one plus the
 * Retain calls. ToArray and the implicit conversion copy the first Length bytes.
 */
namespace Base;

/// <summary>A reference-counted byte buffer: Data holds at least Length valid bytes.</summary>
public sealed class ByteBuffer
{
    public static bool EnableDiagnosticTrace { get; set; }

    int _refs = 1;
    public byte[] Data { get; private set; }
    public int Length { get; set; }

    ByteBuffer(byte[] data, int length) { Data = data; Length = length; }

    public static ByteBuffer Get(int length, bool clear = true) => new ByteBuffer(new byte[length], length);

    public static ByteBuffer Get(byte[] data) => Get(data, 0, data.Length);

    public static ByteBuffer Get(byte[] data, int offset, int count)
    {
        var b = Get(count);
        Buffer.BlockCopy(data, offset, b.Data, 0, count);
        return b;
    }

    public static ByteBuffer FromStream(Stream s)
    {
        using var ms = new MemoryStream();
        s.CopyTo(ms);
        return new ByteBuffer(ms.ToArray(), (int)ms.Length);
    }

    public ByteBuffer Retain()
    {
        Interlocked.Increment(ref _refs);
        return this;
    }

    public void Release()
    {
        if (Interlocked.Decrement(ref _refs) < 0 && EnableDiagnosticTrace)
            Log.WriteWarning("ByteBuffer released more often than retained");
    }

    public byte[] ToArray()
    {
        var r = new byte[Length];
        Buffer.BlockCopy(Data, 0, r, 0, Length);
        return r;
    }

    public static implicit operator byte[](ByteBuffer b) => b.ToArray();
}

/// <summary>A growable stream whose contents can be taken as a ByteBuffer.</summary>
public sealed class ByteBufferStream : MemoryStream
{
    /// <summary>
    /// Buffer copies only the first Length bytes of the internal array, which can be larger than
    /// what was written.
    /// </summary>
    public ByteBufferStream() { }

    /// <summary>What was written, as a ByteBuffer.</summary>
    public ByteBuffer Buffer => ByteBuffer.Get(GetBuffer(), 0, (int)Length);
}
