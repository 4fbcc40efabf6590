/*
 * Declares P/Invoke bindings to the macOS SystemConfiguration framework's network reachability
 * API, loaded from the framework binary at LibraryPath. A caller builds a sockaddr_in, creates a
 * reachability target from it, reads the current flags, registers a callback and schedules the
 * target on a run loop. Changes then arrive as SCNetworkReachabilityFlags through the callback
 * delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace Eldelin
{
	public static class SystemConfiguration
	{
		public const string LibraryPath = "/System/Library/Frameworks/SystemConfiguration.framework/Versions/Current/SystemConfiguration";

		/// <summary>
		/// Native code calls this with the target and its new flags, so the caller must keep the
		/// delegate referenced for as long as it stays registered.
		/// </summary>
		public delegate void SCNetworkReachabilityCallBack (/* SCNetworkReachabilityRef */ IntPtr target, SCNetworkReachabilityFlags flags, /* void* */ IntPtr info);

		/// <summary>
		/// Sequential layout keeps the C field order, so the struct marshals to 1+1+2+4+8 = 16
		/// bytes.
		/// </summary>
		[StructLayout (LayoutKind.Sequential)]
		public struct sockaddr_in {
			public byte sin_len;           /* length of thing           */
			public byte sin_family;        /* address family (AF_INET)  */
			public ushort sin_port;         /* port number               */
			public uint sin_addr;         /* IP address                */
			/// <summary>
			/// ByValArray with SizeConst 8 marshals as eight bytes inline in the struct, not as a
			/// pointer.
			/// </summary>
			[MarshalAs (UnmanagedType.ByValArray, SizeConst = 8)]
			byte[] sin_zero;        /* padding                   */
		}

		/// <summary>
		/// The address is passed by reference, so native code receives a pointer to a marshaled
		/// copy; the returned handle may be null.
		/// </summary>
		[DllImport (LibraryPath, EntryPoint = "SCNetworkReachabilityCreateWithAddress")]
		public extern static /* SCNetworkReachabilityRef _Nullable */ IntPtr SCNetworkReachabilityCreateWithAddress ( /* CFAllocatorRef _Nullable */ IntPtr alloc, ref sockaddr_in addr);

		[DllImport (LibraryPath, EntryPoint = "SCNetworkReachabilitySetCallback")]
		/* Boolean */ public extern static bool SCNetworkReachabilitySetCallback ( /* SCNetworkReachabilityRef */ IntPtr target, SCNetworkReachabilityCallBack cb, /* struct SCNetworkReachabilityContext* */ IntPtr context);

		[DllImport (LibraryPath, EntryPoint = "SCNetworkReachabilityScheduleWithRunLoop")]
		/* Boolean */ public extern static bool SCNetworkReachabilityScheduleWithRunLoop ( /* SCNetworkReachabilityRef */ IntPtr target, /* CFRunLoopRef */ IntPtr runloop, /* CFStringRef */ IntPtr runloopmode);

		/// <summary>
		/// Native code writes the current flags through the ref parameter; the Boolean result
		/// reports whether they could be read.
		/// </summary>
		[DllImport (LibraryPath, EntryPoint = "SCNetworkReachabilityGetFlags")]
		/* Boolean */ public extern static bool SCNetworkReachabilityGetFlags ( /* SCNetworkReachabilityRef */ IntPtr target, ref SCNetworkReachabilityFlags flags);

		/// <summary>
		/// The uint base matches the native 32-bit flag word.
		/// </summary>
		[Flags] public enum SCNetworkReachabilityFlags : uint {
			kSCNetworkReachabilityFlagsTransientConnection = 1u << 0,
			kSCNetworkReachabilityFlagsReachable = 1u << 1,
			kSCNetworkReachabilityFlagsConnectionRequired = 1u << 2,
			kSCNetworkReachabilityFlagsConnectionOnTraffic = 1u << 3,
			kSCNetworkReachabilityFlagsInterventionRequired = 1u << 4,
			kSCNetworkReachabilityFlagsConnectionOnDemand = 1u << 5,
			kSCNetworkReachabilityFlagsIsLocalAddress = 1u << 16,
			kSCNetworkReachabilityFlagsIsDirect = 1u << 17,
			/// <summary>
			/// An alias sharing bit 3 with ConnectionOnTraffic, so testing either name tests the
			/// same bit.
			/// </summary>
			kSCNetworkReachabilityFlagsConnectionAutomatic = kSCNetworkReachabilityFlagsConnectionOnTraffic,
		}
	}
}
