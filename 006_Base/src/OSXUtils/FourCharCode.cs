/*
 * Packs a four-character string into a big-endian 32-bit code, first character in the top byte.
 */
using System;

using Base.Interop;
using Base.Interop.OSX;

namespace OSXUtils
{
public static class FourCharCode {

    /// <summary>
    /// Requires exactly four characters. "abcd" gives 0x61626364. Only characters below 256 stay
    /// within their own byte.
    /// </summary>
    public static uint Get(String fourchars) {
        if (fourchars == null)
            throw new ArgumentNullException("fourchars");
        if (fourchars.Length != 4)
            throw new ArgumentException("fourchars");

        char c0 = fourchars[0];
        uint c1 = fourchars[1];
        uint c2 = fourchars[2];
        uint c3 = fourchars[3];

        return (((uint)c0) << 24) | (c1 << 16) | (c2 << 8) | c3;
    }
}
}
