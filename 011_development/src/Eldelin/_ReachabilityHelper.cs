/*
 * Keeps one process-wide network reachability Status for the IPv4 zero address. The first read of
 * Instance initializes the nested Singleton class, whose constructor creates the native target. It
 * then stores the current flags as Status, registers the static __Callback and schedules the
 * target on a run loop. Later flag changes go through __Callback, which updates Status on the
 * shared instance and then raises StatusChanged.
 */
using System;
using System.Runtime.InteropServices;

using CoreFoundation = Eldelin.OSXUtils.CoreFoundation;
using RunLoopHelper = Eldelin.OSXUtils.RunLoopHelper;

namespace Eldelin
{
	internal class _ReachabilityHelper
	{
		public static _ReachabilityHelper Instance
		{
			get { return Singleton.i; }
		}

		/// <summary>
		/// Raised by __Callback only after Status already holds the new value.
		/// </summary>
		public event System.Action StatusChanged;
		public _NetworkReachability.NetworkStatus Status
		{
			get; private set;
		}

		/// <summary>
		/// Private, so Singleton.i is the only instance.
		/// </summary>
		_ReachabilityHelper()
		{
			SystemConfiguration.sockaddr_in zero_addr = new SystemConfiguration.sockaddr_in();
			// sin_len must hold the struct size, here 16.
			zero_addr.sin_len = (byte)Marshal.SizeOf(typeof(SystemConfiguration.sockaddr_in));
			zero_addr.sin_family = 2; // AF_INET
			zero_addr.sin_port = 0;
			zero_addr.sin_addr = 0;
			_ref = SystemConfiguration.SCNetworkReachabilityCreateWithAddress(IntPtr.Zero, ref zero_addr);

			// Reading the flags once here sets Status before any change callback arrives.
			SystemConfiguration.SCNetworkReachabilityFlags flags = 0;
			SystemConfiguration.SCNetworkReachabilityGetFlags(_ref, ref flags);
			Status = _Convert(flags);
			SystemConfiguration.SCNetworkReachabilityCallBack cb = __Callback;
			SystemConfiguration.SCNetworkReachabilitySetCallback(_ref, cb, IntPtr.Zero);
			// Holding the delegate in a field stops the garbage collector from freeing it while
			// native code can still call it.
			__cb = cb;

			SystemConfiguration.SCNetworkReachabilityScheduleWithRunLoop(_ref, RunLoopHelper.GetRunLoop(), CoreFoundation.kCFRunLoopDefaultMode);
		}

		private readonly SystemConfiguration.SCNetworkReachabilityCallBack __cb;
		private IntPtr _ref;

		/// <summary>
		/// Static because native code passes no object, so the state is reached through Instance.
		/// </summary>
		static void __Callback(IntPtr target, SystemConfiguration.SCNetworkReachabilityFlags flags, IntPtr info)
		{
			_NetworkReachability.NetworkStatus status = _Convert(flags);
			Instance.Status = status;
			Instance.StatusChanged();
		}

		/// <summary>
		/// A trace of the checks: flags 0xE (Reachable, ConnectionRequired, ConnectionOnTraffic)
		/// pass the first two checks and give Reachable. Adding InterventionRequired (0x1E) falls
		/// through to NotReachable.
		/// </summary>
		static _NetworkReachability.NetworkStatus _Convert(SystemConfiguration.SCNetworkReachabilityFlags flags)
		{
			if((flags & SystemConfiguration.SCNetworkReachabilityFlags.kSCNetworkReachabilityFlagsReachable) == 0)
			{
				return _NetworkReachability.NetworkStatus.NotReachable;
			}
			if((flags & SystemConfiguration.SCNetworkReachabilityFlags.kSCNetworkReachabilityFlagsConnectionRequired) == 0)
			{
				return _NetworkReachability.NetworkStatus.Reachable;
			}
			if(((flags & SystemConfiguration.SCNetworkReachabilityFlags.kSCNetworkReachabilityFlagsConnectionOnDemand) != 0) ||
				((flags & SystemConfiguration.SCNetworkReachabilityFlags.kSCNetworkReachabilityFlagsConnectionOnTraffic) != 0))
			{
				if((flags & SystemConfiguration.SCNetworkReachabilityFlags.kSCNetworkReachabilityFlagsInterventionRequired) == 0)
				{
					return _NetworkReachability.NetworkStatus.Reachable;
				}
			}

			return _NetworkReachability.NetworkStatus.NotReachable;
		}

		/// <summary>
		/// Static field initialization runs on first access to Singleton, which makes creation lazy
		/// and lets the runtime run it once.
		/// </summary>
		private class Singleton
		{
			internal static readonly _ReachabilityHelper i = new _ReachabilityHelper();
		}
	}
}
