using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Base
{
	/// <summary>
	/// <see cref="IPEndPoint"/> whose <see cref="Create"/> returns a placeholder endpoint instead of throwing
	/// when a socket address cannot be converted, and logs the refusal.
	/// </summary>
	public sealed class LenientIPEndPoint : IPEndPoint
	{
		// Gate the warnings so a reset storm cannot flood the log. Counts and the window are processwide.
		static long _conversions;
		static long _refusals;
		static long _unlogged;
		const int LogWindowMs = 60000;

		/// <summary>Total <see cref="Create"/> calls since process start.</summary>
		public static long Conversions { get { return Interlocked.Read(ref _conversions); } }

		/// <summary>Total peer addresses that would have thrown and were substituted since process start.</summary>
		public static long Refusals { get { return Interlocked.Read(ref _refusals); } }

		public LenientIPEndPoint(System.Net.IPAddress address, int port)
			: base(address, port)
		{
		}

		/// <summary>
		/// Never throws. A null or unconvertible address yields Placeholder, so the caller gets
		/// IPAddress.None or IPv6None with port 0 instead of an exception.
		/// </summary>
		public override EndPoint Create(SocketAddress socketAddress)
		{
			Interlocked.Increment(ref _conversions);

			// Null counts as a conversion, but not as a refusal, and is never logged.
			if(socketAddress == null)
				return Placeholder(AddressFamily.Unspecified);

			try
			{
				return base.Create(socketAddress);
			}
			catch(ArgumentException ex)
			{
				_Report(socketAddress, ex);
				return Placeholder(socketAddress.Family);
			}
			catch(Exception ex)
			{
				Log.WriteError(
					"[lenientendpoint] Create threw an unexpected {0}. The peer address is lost and the connection will be dropped: {1}",
					ex.GetType().Name,
					ex);

				return Placeholder(socketAddress.Family);
			}
		}

		/// <summary>The endpoint <see cref="Create"/> returns when the peer address cannot be modelled.</summary>
		public static IPEndPoint Placeholder(AddressFamily family)
		{
			return new IPEndPoint(
				family == AddressFamily.InterNetworkV6 ? IPAddress.IPv6None : IPAddress.None,
				0);
		}

		static void _Report(SocketAddress socketAddress, Exception ex)
		{
			// Both counters rise before the lock is taken, so suppressed refusals are still
			// counted.
			long totalrefusals = Interlocked.Increment(ref _refusals);
			long sinceLastLog = Interlocked.Increment(ref _unlogged);

			lock(_loglock)
			{
				long now = Environment.TickCount64;
				// _lastlogtick starts at -1, so the first refusal always logs. Later ones log at
				// most once per LogWindowMs.
				if(_lastlogtick >= 0 && now - _lastlogtick < LogWindowMs)
					return;

				_lastlogtick = now;
				Interlocked.Exchange(ref _unlogged, 0);

				Log.WriteWarning(
					"[lenientendpoint] refused a peer address of {0} bytes, family {1}. The peer reset before accept. {2} refused so far, {3} since the last line: {4}",
					socketAddress.Size,
					socketAddress.Family,
					totalrefusals,
					sinceLastLog,
					ex.Message);
			}
		}

		static long _lastlogtick = -1;
		static readonly object _loglock = new object();
	}
}
