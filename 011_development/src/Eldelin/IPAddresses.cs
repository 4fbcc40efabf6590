/*
 * Lists this machine's IPv4 interface addresses and masks, reads the Windows IP-to-physical
 * address table, and picks the local interface address that shares a subnet with a given client
 * IP. NetworkInterfaceIsValid is the shared filter: an interface counts only if it supports IPv4,
 * is up, and has a unicast IPv4 address. GetSubNets and GetAll build on that filter, and
 * TryGetLocalInterfaceAddress uses GetSubNets. The static constructor logs each interface once as
 * found or skipped. GetArpIPs calls GetIpNetTable twice, first to learn the buffer size and then
 * to fill an unmanaged buffer that it frees in finally.
 */
using Base;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;


namespace Eldelin
{
    public class IPAddresses
    {
        private const int MAXLEN_PHYSADDR = 8;
        /// <summary>
        /// A sizing call with a null buffer is expected to return this code and set pdwSize to the
        /// number of bytes required.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        /// <summary>
        /// Fills the buffer with a 4-byte row count followed by that many MIB_IPNETROW rows; bOrder
        /// false leaves the rows unsorted.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("IpHlpApi.dll")]
        [return: System.Runtime.InteropServices.MarshalAs(UnmanagedType.U4)]
        static extern int GetIpNetTable(IntPtr pIpNetTable,
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] ref int pdwSize,
        bool bOrder);

        /// <summary>
        /// Sequential layout with the eight single-byte mac fields in place of a fixed 8-byte
        /// array, so the size (24 bytes) and field offsets match the native row; only the first
        /// dwPhysAddrLen mac bytes carry data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct MIB_IPNETROW
        {
            [MarshalAs(UnmanagedType.U4)]
            public int dwIndex;
            [MarshalAs(UnmanagedType.U4)]
            public int dwPhysAddrLen;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac0;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac1;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac2;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac3;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac4;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac5;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac6;
            [MarshalAs(UnmanagedType.U1)]
            public byte mac7;
            /// <summary>
            /// Raw IPv4 address bytes; GetArpIPs turns them back into octets with
            /// BitConverter.GetBytes, which relies on a little-endian machine to keep the octets in
            /// their original order.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwAddr;
            /// <summary>
            /// GetArpIPs keeps only rows whose type is 3.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwType;
        }
        private static bool NetworkInterfaceIsValid(NetworkInterface iface, out UnicastIPAddressInformation addr, out string whynotvalid)
        {
            whynotvalid = "";
            addr = null;

            IPInterfaceProperties properties = iface.GetIPProperties();

            if (!iface.Supports(NetworkInterfaceComponent.IPv4))
            {
                whynotvalid = "no ipv4";
                return false;
            }

            if (iface.OperationalStatus != OperationalStatus.Up)
            {
                whynotvalid = "not up";
                return false;
            }

            foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
            {
                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    addr = ip;
                    whynotvalid = "";
                }
            }

            // Reached only after both status checks pass, so this reason is set only when the
            // interface has no IPv4 unicast address.
            if (addr == null && String.IsNullOrEmpty(whynotvalid))
                whynotvalid = "no unicast addr found";

            return addr != null;
        }

        /// <summary>
        /// Runs once before the class is first used; the empty catch keeps a failure in enumeration
        /// or logging from breaking type initialization.
        /// </summary>
        static IPAddresses()
        {
            try
            {
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                Log.WriteTrace("[ipaddresses] enumerating addresses");
                foreach (NetworkInterface iface in interfaces)
                {
                    if (NetworkInterfaceIsValid(iface, out UnicastIPAddressInformation ipinfo, out string whynot))
                        Log.WriteTrace($"[ipaddresses]    FOUND   {iface.Name} {ipinfo.Address}");
                    else
                        Log.WriteTrace("[ipaddresses]    SKIPPED " + iface.Name + ": " + whynot);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns one (address, mask) pair per valid interface, in enumeration order, or an empty
        /// array if there are none.
        /// </summary>
        public static Tuple<IPAddress, IPAddress>[] GetSubNets()
        {
            var result = new List<Tuple<IPAddress, IPAddress>>();

            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            if (interfaces == null || interfaces.Length < 1)
                return result.ToArray();

            foreach (var iface in interfaces)
            {
                if (NetworkInterfaceIsValid(iface, out UnicastIPAddressInformation addr, out string whynot))
                {
                    result.Add(Tuple.Create(addr.Address, addr.IPv4Mask));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Uses the same filter and order as GetSubNets but returns only the addresses.
        /// </summary>
        public static IPAddress[] GetAll()
        {
            var result = new List<IPAddress>();

            var interfaces = NetworkInterface.GetAllNetworkInterfaces();

            if (interfaces == null || interfaces.Length < 1)
                return result.ToArray();

            foreach (NetworkInterface iface in interfaces)
            {
                if (NetworkInterfaceIsValid(iface, out UnicastIPAddressInformation addr, out string whynot))
                {
                    result.Add(addr.Address);
                }
            }

            return result.ToArray();
        }

        public static IPAddress[] GetArpIPs()
        {
            // A set, so an address that appears in several rows, such as on different interfaces,
            // is returned once.
            var result = new HashSet<IPAddress>();

            int bytesNeeded = 0;
            // Sizing call: any return code other than ERROR_INSUFFICIENT_BUFFER, including 0,
            // raises a Win32Exception before any memory is allocated.
            int result2 = GetIpNetTable(IntPtr.Zero, ref bytesNeeded, false);

            if (result2 != ERROR_INSUFFICIENT_BUFFER)
            {
                // Throw an exception.
                throw new Win32Exception(result2);
            }

            IntPtr buffer = IntPtr.Zero;

            try
            {
                // Allocate the memory, do it in a try/finally block, to ensure
                // that it is released.
                buffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(bytesNeeded);

                // Make the call again. If it did not succeed, then
                // raise an error.
                result2 = GetIpNetTable(buffer, ref bytesNeeded, false);

                // Second call: any nonzero code is thrown here, and finally still frees the
                // buffer.
                if (result2 != 0)
                {
                    // Throw an exception.
                    throw new Win32Exception(result2);
                }

                // Now we have the buffer, we have to marshal it. We can read
                // the first 4 bytes to get the length of the buffer.
                int entries = System.Runtime.InteropServices.Marshal.ReadInt32(buffer);

                // Increment the memory pointer by the size of the int.
                IntPtr currentBuffer = new IntPtr(buffer.ToInt64() +
                    System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)));

                // Allocate an array of entries.
                MIB_IPNETROW[] table = new MIB_IPNETROW[entries];

                // Rows start right after the 4-byte count, so row i sits at offset 4 + i * 24; row
                // 2 begins at byte 52.
                for (int index = 0; index < entries; index++)
                {
                    table[index] = (MIB_IPNETROW)System.Runtime.InteropServices.Marshal.PtrToStructure(
                        new IntPtr(currentBuffer.ToInt64() + (index *
                        System.Runtime.InteropServices.Marshal.SizeOf(
                        typeof(MIB_IPNETROW)))), typeof(MIB_IPNETROW));
                }

                for (int i = 0; i < entries; i++)
                {
                    var row = table[i];
                    if (row.dwType == 3)
                        result.Add(new IPAddress(BitConverter.GetBytes(row.dwAddr)));
                }
            }
            finally
            {
                // Release the memory.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(buffer);
            }

            // The order of the returned addresses follows HashSet enumeration and is not defined.
            return result.ToList().ToArray();
        }

        /// <summary>
        /// Tries three cases in turn: a loopback client, an exact interface match, then the first
        /// interface whose masked network equals the client's masked address. On false, local_iface
        /// stays IPAddress.Loopback.
        /// </summary>
        public static bool TryGetLocalInterfaceAddress(IPAddress clientip, out IPAddress local_iface)
        {
            local_iface = IPAddress.Loopback;

            // special case because this never works below
            if (IPAddress.IsLoopback(clientip))
            {
                local_iface = clientip;
                return true;
            }

            // check that client ip is in the correct sub net
            var subnets = GetSubNets();

            foreach (var subnet in subnets)
            {
                // client iface matches exactly
                // so use it
                if (subnet.Item1 == clientip)
                {
                    local_iface = clientip;
                    return true;
                }
            }

            foreach (var subnet in subnets)
            {
                IPAddress ip = subnet.Item1;
                byte[] mask = subnet.Item2.GetAddressBytes();
                byte[] net = ip.GetAddressBytes();

                // Apply the mask to the interface address
                for (int i=0; i<net.Length; i++)
                {
                    net[i] = (byte)(mask[i] & net[i]);
                }
                // A new byte array is fetched for each subnet because the masking loop below
                // overwrites ipbytes in place.
                byte[] ipbytes = clientip.GetAddressBytes();

                // bail if not ipv4
                if (ipbytes.Length != net.Length)
                        continue;

                // Apply the mask to the client address
                for (int i = 0; i < ipbytes.Length; i++)
                {
                    ipbytes[i] = (byte)(mask[i] & ipbytes[i]);
                }

                IPAddress sipnet = new IPAddress(ipbytes);
                IPAddress subnetip = new IPAddress(net);

                // if the segments match 
                // we found an interface for our client IP
                // so use it
                if (sipnet.Equals(subnetip))
                {
                    local_iface = ip;
                    return true;
                }
            }

            // No valid interface shares a subnet with the client.
            return false;
        }
    }
}
