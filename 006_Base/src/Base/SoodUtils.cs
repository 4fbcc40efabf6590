using System.Net;

namespace Base;

/// <summary>Address rules for SOOD packets.</summary>
public static class SoodUtils
{
    /// <summary>
    /// Null counts as unspecified, so later checks can call a.Equals without a null check.
    /// </summary>
    public static bool IsUnspecifiedSource(IPAddress a) =>
        a == null || a.Equals(IPAddress.Any) || a.Equals(IPAddress.IPv6Any) || a.Equals(IPAddress.IPv6None);

    /// <summary>A reply may not go to an unspecified, broadcast or multicast address, nor to loopback unless the query came from this machine.</summary>
    public static bool IsBadReplyDestination(IPAddress a, bool originated_from_localhost)
    {
        // This must run first: it absorbs null before the Equals and IsIPv6Multicast calls below.
        if (IsUnspecifiedSource(a) || a.Equals(IPAddress.Broadcast)) return true;
        if (a.IsIPv6Multicast) return true;
        if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && (a.GetAddressBytes()[0] & 0xf0) == 0xe0) return true;
        // Loopback is refused only when the query came from another machine.
        return IPAddress.IsLoopback(a) && !originated_from_localhost;
    }
}
