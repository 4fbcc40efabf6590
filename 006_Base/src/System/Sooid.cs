/*
 * Wraps a private copy of a byte array as a value: construction copies the input, and ToArray
 * hands out copies. Equality, hashing and ordering all run over the bytes. A default Sooid has no
 * array and behaves exactly like an empty one.
 */
namespace System;

/// <summary>An opaque identifier made of bytes; its text form is lower-case hex.</summary>
public readonly struct Sooid : IEquatable<Sooid>, IComparable<Sooid>
{
    readonly byte[] _bytes;

    public Sooid(byte[] bytes) : this(bytes, 0, bytes.Length) { }

    /// <summary>
    /// Because the bytes are copied, later changes to the caller's array do not alter this id.
    /// </summary>
    public Sooid(byte[] bytes, int offset, int count)
    {
        _bytes = new byte[count];
        Buffer.BlockCopy(bytes, offset, _bytes, 0, count);
    }

    public int ArrayLength => _bytes?.Length ?? 0;

    public byte[] ToArray() => (byte[])(_bytes ?? []).Clone();
    public byte[] ToByteArray() => ToArray();

    /// <summary>
    /// Accepts either case and throws FormatException on odd length or non-hex characters, so
    /// "0A1b" parses to 0x0A, 0x1B.
    /// </summary>
    public static Sooid Parse(string s) => new Sooid(Convert.FromHexString(s));

    public override string ToString() => Convert.ToHexString(_bytes ?? []).ToLowerInvariant();
    public string ToStringSafe() => ToString();

    public bool Equals(Sooid other) => (_bytes ?? []).AsSpan().SequenceEqual(other._bytes ?? []);
    public override bool Equals(object obj) => obj is Sooid s && Equals(s);
    public override int GetHashCode()
    {
        int h = 17;
        // For bytes {1,2}: 17*31+1 = 528, then 528*31+2 = 16370; large inputs wrap around in
        // unchecked arithmetic.
        foreach (var b in _bytes ?? []) h = h * 31 + b;
        return h;
    }
    /// <summary>
    /// Lexicographic order in which a shorter prefix sorts first: {1} comes before {1,0}.
    /// </summary>
    public int CompareTo(Sooid other) => (_bytes ?? []).AsSpan().SequenceCompareTo(other._bytes ?? []);

    public static bool operator ==(Sooid a, Sooid b) => a.Equals(b);
    public static bool operator !=(Sooid a, Sooid b) => !a.Equals(b);
}
