using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Eldelin
{
	/// <summary>
	/// Change events pass through a token bucket. Up to ThrottleBurst events go out at
	/// ThrottleMinInterval, and after that about one per ThrottleRateInterval.
	/// </summary>
	public abstract class _NetworkReachability
	{
		// Always defined

		/// <summary>
		/// Network status. True - connected (over LAN), False - not connected. Null - unknown.
		/// </summary>
		public bool? IsLAN { get; protected set; }

		private Timer _debouncer;

		protected _NetworkReachability()
		{
			 var min_ms = Bits.Get("zalsabex.broker.core.network_reachability.throttle_min_interval").GetDouble(3);
			var rate_ms = Bits.Get("zalsabex.broker.core.network_reachability.throttle_rate_interval").GetDouble(60);

			// Both settings are taken as seconds by TimeSpan.FromSeconds, so the defaults give 3 s
			// and 60 s.
			ThrottleMinInterval = TimeSpan.FromSeconds(min_ms);
			ThrottleRateInterval = TimeSpan.FromSeconds(rate_ms);

			_simulateNetworkReachability = Bits.Get("zalsabex.broker.core.network_reachability.simulate_network_reachability").GetBool(false);
			// Fires once per debounced run of changes. It adds one token for each
			// ThrottleRateInterval elapsed, spends one, then caps at ThrottleBurst. On the first
			// run _throttle_base is null, so nothing is added and the reservoir drops from 10 to
			// 9.
			_debouncer = new Timer(_ => 
			{
				var now = DateTime.UtcNow;
				var passed = now - _throttle_base.GetValueOrDefault(now);

				_throttle_reservoir += passed.TotalMilliseconds/ThrottleRateInterval.TotalMilliseconds;
				_throttle_base = now;
				_throttle_reservoir -= 1;

				if( _throttle_reservoir > ThrottleBurst )
				{
					_throttle_reservoir = ThrottleBurst;
				}

				if( ReachabilityChanged != null )
					ReachabilityChanged( this as NetworkReachability );
			}, null, Timeout.Infinite, Timeout.Infinite );

			// Simulate reachability changes in order to perform testing
			if( _simulateNetworkReachability )
			{
				// Fires every 3 s, starting 3 s after construction, and goes through the same
				// throttle as real changes.
				_simtimer = new Timer(_ => 
				{
					Base.Log.WriteDebug( "NetworkReachability: Simulating network change" );
					OnReachabilityChanged();
				}, null, 3000, 3000);
			}
		}

		/// <summary>
		/// Each call restarts the debouncer, so a run of changes yields one event, fired min_cost
		/// ms after the last call.
		/// </summary>
		protected void OnReachabilityChanged()
		{
			double tokens = -1;

			var min_cost = ThrottleMinInterval.TotalMilliseconds;

			// Before the first event there is no base time, so the delay is just
			// ThrottleMinInterval.
			if( _throttle_base != null )
			{
				var now = DateTime.UtcNow;
				var passed = now - _throttle_base.GetValueOrDefault(now);
				tokens = _throttle_reservoir + passed.TotalMilliseconds / ThrottleRateInterval.TotalMilliseconds;

				// With less than one token, wait until one has refilled, but at least 3000 ms.
				// Example: 0.25 tokens at a 60 s rate gives (1 - 0.25) * 60000 = 45000 ms.
				if (tokens < 1)
					min_cost = Math.Ceiling( Math.Max( 3000, (1 - tokens)*ThrottleRateInterval.TotalMilliseconds ) );
			}

			_debouncer.Change( Timeout.Infinite, Timeout.Infinite );
			_debouncer.Change( (int)min_cost, Timeout.Infinite );
		}

		/// <summary>
		/// Whether network is reachable, and if so, via what type of connection
		/// </summary>
		public NetworkStatus Status { get; protected set; }

		/// <summary>
		/// Description
		/// </summary>
		public enum NetworkStatus
		{
			/// <summary>
			/// Network is not reachable
			/// </summary>
			NotReachable,
			/// <summary>
			/// Network is reachable
			/// </summary>
			Reachable
		}
		#region Netink-specific code

		/// <summary>
		/// Starts full, so the first ten events are held back only by the minimum interval.
		/// </summary>
		private double _throttle_reservoir = ThrottleBurst;
		private static TimeSpan ThrottleMinInterval;
		private TimeSpan ThrottleRateInterval;
		/** Burst control. How many change events we allow to occur in one go before throttling
		 * their rate to one event per ThrottleRate seconds */
		private const int ThrottleBurst = 10;
		private readonly bool _simulateNetworkReachability;
		private DateTime? _throttle_base;
		private Timer _simtimer;

		public event Action<NetworkReachability> ReachabilityChanged;
		#endregion
	}

	/// <summary>
	/// Network reachability class
	/// </summary>
	public sealed class NetworkReachability : _NetworkReachability
	{
		/// <summary>
		/// NetworkReachability singleton instance
		/// </summary>
		public static readonly NetworkReachability Instance = new NetworkReachability();

		/// <summary>
		/// Address changes only restart the throttle and leave Status and IsLAN unchanged.
		/// </summary>
		private void ev_AddressChanged( object sender, EventArgs ea )
		{
			OnReachabilityChanged();
		}

		private void ev_AvailabilityChanged( object sender, NetworkAvailabilityEventArgs ea )
		{
			// Status follows the last availability event. IsLAN becomes true on any such event,
			// available or not.
			if( ea.IsAvailable )
				Status = NetworkStatus.Reachable;
			else
				Status = NetworkStatus.NotReachable;

			// On Windows this is really wobbly anyway and never gets set to null again
			IsLAN = true;

			OnReachabilityChanged();
		}

		private NetworkReachability()
		{
			ThreadUtil.QueueUserWorkItem( _ =>
				{
					// Track ongoing changes to network availability
					NetworkChange.NetworkAddressChanged += ev_AddressChanged;
					NetworkChange.NetworkAvailabilityChanged += ev_AvailabilityChanged;
				});
		}
	}
}
