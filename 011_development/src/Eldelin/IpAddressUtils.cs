using System.Net;
using System.Net.Sockets;

namespace Eldelin
{
    // utilities for working with ip addresses, notably IPv6 addresses.  these
    // utilities generally try to convert addresses into IPv4 format whenever
    // possible --- this is because the underlying network services (like
    // socket) seem to be meticulous about keeping track of whether all their
    // operands are IPv4 or IPv6 enabled (depending on the logic in there,
    // 192.168.0.1 and 0000:0000:0000:0000:0000:ffff:c0a8:0001 can be
    // considered different).  this also makes the resulting output more
    // recognizable and is just nicer in general.
    public static class IpAddressUtils {
        static public IPAddress Normalize(IPAddress addr) {
            // NOTE: couldn't get pattern matching to work, so sticking
            // with this
            return addr.IsIPv4MappedToIPv6
                        ? addr.MapToIPv4()
                        : addr;
        }

        /// <summary>
        /// Null yields false.
        /// </summary>
        static public bool IsLoopback(IPAddress addr) {
            return addr != null && IPAddress.IsLoopback(Normalize(addr));
        }

        static public bool IsIPv4LinkLocal(IPAddress? addr) { 
            if (addr == null) {
                return false;
            }
            var mapped = Normalize(addr);
            if (mapped.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            } else {
                var bytes = mapped.GetAddressBytes();
                return bytes[0] == 169 && bytes[1] == 254;
            }
        }
    }
}
