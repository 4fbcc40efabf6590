/*
 * Keeps a clock correction (_skew, in milliseconds) between the system clock and NTP time and
 * stores it in EldelinRegistry so a restart starts from the last known offset. Initialize loads
 * that value, refetches on system time changes and on regaining reachability, starts a background
 * fetch and arms a one-shot timer that each successful fetch re-arms. UtcNow, Now, UnixNow and
 * GetUtcNowSafe apply the skew unless the use_system_time setting exists. RelaunchArgs builds the
 * argument strings for relaunching after an update, quoting Windows arguments by
 * CommandLineToArgvW rules.
 */
using System;
using System.Text;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Timers;
using System.Threading;
using Base;
using Eldelin;

namespace Zalsabex {
	public static class RealTime {
		/// <summary>
		/// Each call adds another pair of event handlers and creates a new timer in _updateTimer.
		/// </summary>
		public static void Initialize() {
			// The stored skew corrects UtcNow before the first network fetch finishes.
			if(EldelinRegistry.Get("Client", "clockskew").Exists) {
				_skew = EldelinRegistry.Get("Client", "clockskew").Double;
			}

			SystemNotification.Instance.TimeChanged += _TimeChanged;
			NetworkReachability.Instance.ReachabilityChanged += ((reachability) => {
				if(reachability.Status == NetworkReachability.NetworkStatus.Reachable) {
					_UpdateIfOutdated();
				}
			});

			// No callback is passed, so this fetch only updates the skew.
			_FetchTimeFromServerInBackground(null);
			// Refetch the time every six hours
			_updateTimer = new System.Threading.Timer(_ => {
				_UpdateIfOutdated();
			}, null, 1000 + _updateFrequencySeconds * 1000, Timeout.Infinite);
		}
		public static DateTime UtcNow {
			get {
				if(_useSystemTime) {
					return DateTime.UtcNow;
				}
				// A positive skew means NTP is ahead: a skew of 1500 adds 1.5 s.
				return DateTime.UtcNow.AddMilliseconds(_skew);
			}
		}
		public static DateTime Now {
			get {
				if(_useSystemTime) {
					return DateTime.Now;
				}
				return DateTime.Now.AddMilliseconds(_skew);
			}
		}
		public static long UnixNow {
			get {
				// integer number of seconds, rather than floating point
				return (long)(RealTime.UtcNow - RealTime.__epoch).TotalSeconds;
			}
		}

		/// <summary>
		/// timeout_ms of -1 disables the timeout. The gate lock with finished and aborted lets
		/// either the timer or the fetch callback win, so the other stays silent.
		/// </summary>
		public static void GetUtcNowSafe(int timeout_ms, Base.ResultCallback<DateTime> cbResult) {
			bool finished=false;
			bool aborted=false;
			object gate=new object();

			// Answers synchronously on the caller's thread, with no timer or thread-pool work.
			if(_useSystemTime) {
				//just always send system time from here if we want that in phone
				cbResult(DateTime.UtcNow);
				return;
			}
			if(timeout_ms!=-1) {
				// If the fetch has not finished first, marks the request aborted and reports
				// NetworkTimeout.
				CallingThread.Current.AddOneShotTimer(timeout_ms,()=>{
					lock(gate) {
						if(finished) return;
						aborted=true;
					}
					cbResult(Base.Status.NetworkTimeout);
					},null);
			}

			// The check and any fetch run on the thread pool; results go back through cx.Post so
			// cbResult runs in the calling context.
			CallingThread.Current.DoThreadPoolWork(cx => {
				// A check less than six hours old needs no network round trip.
				if(_TimeIsValid()) {
					cx.Post(()=>{
						cbResult(DateTime.UtcNow.AddMilliseconds(_skew));
					},null,null);
					return;
				}

				bool fetching=false;
				lock(_skewUpdateLock) {
					fetching=_fetchingTime;
				}
				if (!fetching)
					_FetchTimeFromServer(result => {
						lock(gate) {
							if(aborted) return;
							finished=true;
						}
						if(result.IsSuccess) {
							cx.Post(()=>{
								cbResult(DateTime.UtcNow.AddMilliseconds(_skew));
							},null,null);
						} else {
							cx.Post(()=>{
								cbResult(result.Status);
							},null,null);
						}
					});
				else {
					// Another fetch is running: poll every 50 ms until it succeeds, the timeout
					// aborts, or it ends without success (_fetchingTime cleared while
					// _gotNetworkTime stays false).
					bool gotNetworkTime=false;
					while (!gotNetworkTime && !aborted) {
						Thread.Sleep( 50 );
						lock(_skewUpdateLock) {
							gotNetworkTime=_gotNetworkTime;
							if(!gotNetworkTime && !_fetchingTime) break;
						}
					}
					finished=true;
					if (gotNetworkTime && !aborted) {
						cx.Post(()=>{
							cbResult(DateTime.UtcNow.AddMilliseconds(_skew));
						},null,null);
					} else if(!aborted) {
						cx.Post(()=>{
							cbResult(Base.Status.NetworkError);
						},null,null);
					}
				}
			});
		}
		/// <summary>
		/// False until the first successful fetch, since _lastNetworkTimeCheck starts null; age is
		/// measured on the corrected clock.
		/// </summary>
		private static bool _TimeIsValid() {
			lock(_skewUpdateLock) {
				return _lastNetworkTimeCheck != null && RealTime.UtcNow - _lastNetworkTimeCheck < new TimeSpan(0, 0, _updateFrequencySeconds);
			}
		}
		/// <summary>
		/// After a system clock change the old offset no longer fits, so the skew is reset to 0
		/// before refetching.
		/// </summary>
		private static void _TimeChanged() {
			lock(_skewUpdateLock) {
				if(!_fetchingTime) {
					_UpdateSkew(0.0);
					_FetchTimeFromServerInBackground(null);
				}
			}
		}
		private static void _UpdateIfOutdated() {
			CallingThread.Current.DoThreadPoolWork(cx => {
				if(!_TimeIsValid()) {
					_FetchTimeFromServer(null);
				}
			});
		}
		/// <summary>
		/// Wraps cb so its result is posted back to the calling context; a null cb stays null.
		/// </summary>
		private static void _FetchTimeFromServerInBackground(ResultCallback<double> cb) {
			CallingThread.Current.DoThreadPoolWork(cx => {
				_FetchTimeFromServer(cb==null ? null : (Base.ResultCallback<double>) (result => 
					cx.Post(() => {
						cb(result);
					},null,null)
				));
			});
		}
		/// <summary>
		/// _fetchingTime makes fetches single-flight: a second caller returns at once and its cb is
		/// never called. Clearing _gotNetworkTime makes pollers in GetUtcNowSafe wait for this
		/// fetch.
		/// </summary>
		private static void _FetchTimeFromServer(ResultCallback<double> cb) {
			lock(_skewUpdateLock) {
				if(_fetchingTime) {
					return;
				}
				_fetchingTime = true;
				_gotNetworkTime = false;
			}
			try {
				Debug.WriteTrace("[realtime] fetching time from NTP server");
				// Only the first returned address is used.
				IPAddress[] ips = Dns.GetHostEntry("pool.ntp.org").AddressList;
				if(ips == null || ips.Length == 0) {
					Debug.WriteWarning("[realtime] failed to look up address");
					if(cb!=null) {
						_gotNetworkTime = false;
						_fetchingTime = false;
						cb(Base.Status.NetworkError);
					}
					return;
				}
				IPEndPoint ep = new IPEndPoint(ips[0], 123);

				// A send or receive that exceeds 5000 ms throws SocketException and is reported as
				// NetworkError.
				using(Socket socket = new Socket(ep.AddressFamily, SocketType.Dgram, ProtocolType.Udp)) {
					socket.ReceiveTimeout = 5000;
					socket.SendTimeout = 5000;
					socket.Connect(ep);
					byte[] data = new byte[48]; // We'll be exchanging 48 bytes
					data[0] = 27; // version 3, NTP client indicator

					for(int i = 1; i < 48; i++) {
						data[i] = 0;
					}

					// Send NTP request
					socket.Send(data);

					// Receive the server response
					socket.Receive(data);

					byte offset = 40; // will contain the transmit timestamp (seconds)
					ulong intpart = 0UL;
					ulong fractpart = 0UL;

					// Bytes are combined most significant first, so 00 00 01 00 gives 256 seconds.
					for(int i = 0; i <= 3; i++) {
						intpart = unchecked((256UL * intpart) + (ulong)data[offset + i]);
					}

					for(int i = 4; i <= 7; i++) {
						fractpart = unchecked((256UL * fractpart) + (ulong)data[offset + i]);
					}

					// Coordinated Universal Time (UTC)
					ulong milliseconds = unchecked((intpart * 1000UL) + (fractpart * 1000UL / 0x100000000UL));
					// The fraction is in units of 1/2^32 s, so fractpart 0x80000000 adds
					// 0x80000000 × 1000 / 0x100000000 = 500 ms.
					TimeSpan span = TimeSpan.FromTicks((long)milliseconds * TimeSpan.TicksPerMillisecond);
					DateTime time = new DateTime(1900, 1, 1);
					time += span;

					// Replies whose millisecond count is below this fixed bound are rejected, and
					// the catch below reports them as UnexpectedError.
					if(milliseconds < 3619878507543) {
						Debug.WriteTrace("[realtime] Got invalid time from NTP: {0} ({1}ms)", time, milliseconds);
						throw new Exception("Got nonsense time from NTP");
					} 

					Debug.WriteTrace("[realtime] Got time from NTP: {0} UTC ({1}ms)", time, milliseconds);

					TimeSpan skewTimeSpan;
					lock(_skewUpdateLock) {
						// If NTP reads 12:00:02 and the system clock reads 12:00:00, the skew
						// becomes 2000 ms.
						skewTimeSpan = time - DateTime.UtcNow;
						_UpdateSkew(skewTimeSpan.TotalMilliseconds);

						Debug.WriteTrace("[realtime] Updated clock skew to {0} ({1}ms)", skewTimeSpan, skewTimeSpan.TotalMilliseconds);
						_gotNetworkTime = true;
						_fetchingTime = false;
						_lastNetworkTimeCheck = RealTime.UtcNow;
						// Restarts the one-shot timer so the next automatic check comes six hours
						// and one second after this success.
						_updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
						_updateTimer.Change(1000 + _updateFrequencySeconds * 1000, Timeout.Infinite);
					}
					if(cb!=null) {
						cb(skewTimeSpan.TotalMilliseconds);
					}
				}
			} catch(SocketException e) {
				// This is network error, so we don't care
				Debug.WriteWarning("[realtime] failed to get time: " + e.Message);
				if(cb!=null) {
					cb(Base.Status.NetworkError);
				}
			} catch(Exception e) {
				Debug.WriteWarning("[realtime] Unexpected error: " + e.ToString());
				if(cb!=null) {
					cb(Base.Status.UnexpectedError);
				}
			} finally {
				// Runs on every path, including the early return after an empty address list, so
				// later fetches are not blocked.
				lock(_skewUpdateLock) {
					_fetchingTime = false;
				}
			}
		}
		/// <summary>
		/// Persisting the value lets the next Initialize reload it.
		/// </summary>
		private static void _UpdateSkew(double newSkew) {
			_skew = newSkew;
			EldelinRegistry.Get("Client", "clockskew").Double = newSkew;
		}
		private static double _skew = 0.0;
		private static bool _gotNetworkTime = false;
		private static bool _fetchingTime = false;
		private static object _skewUpdateLock = new object();
		private static DateTime? _lastNetworkTimeCheck = null;
		private static System.Threading.Timer _updateTimer = null;
		private static int _updateFrequencySeconds = 6 * 60 * 60; // 6 hours
		private static readonly DateTime __epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		/// <summary>
		/// Read once when the type is initialized. When set, reads ignore the skew, but fetches
		/// still run and update it.
		/// </summary>
		private static bool _useSystemTime
			= (new Eldelin.EldelinSettings("use_system_time")).Exists;

	}
}

namespace Zalsabex
{
	// Builds argv strings used to relaunch Zalsabex after auto-update.
	public static class RelaunchArgs
	{
		// Shape: [--kill-after-timeout] <pid> "<exe>" [<args>...]
		public static string BuildWindows ( bool forceKillOnTimeout, int pid, string exePath, params string[] args )
		{
			// BuildWindows(true, 1234, @"C:\App Dir\run.exe", "-v") gives --kill-after-timeout
			// 1234 "C:\App Dir\run.exe" -v with a trailing space, because every piece is followed
			// by a space.
			var sb = new StringBuilder();

			if ( forceKillOnTimeout )
				sb.Append ( "--kill-after-timeout " );

			sb.AppendFormat ( "{0} ", pid );
			sb.AppendFormat ( "{0} ", QuoteArgWindows ( exePath ) );
			foreach ( string arg in args )
				sb.AppendFormat ( "{0} ", QuoteArgWindows ( arg ) );

			return sb.ToString();
		}

		// Follows CommandLineToArgvW's escape rules: quote args containing whitespace or `"`,
		// double backslashes preceding an escaped quote, and wrap the whole arg in quotes.
		// Reference: https://learn.microsoft.com/en-us/windows/win32/api/shellapi/nf-shellapi-commandlinetoargvw
		static readonly char[] NeedsQuotingChars = new[] { ' ', '\t', '\n', '\v', '\"' };
		static string QuoteArgWindows ( string arg )
		{
			// An empty argument is still quoted as "" so it is not dropped from the command line.
			if ( arg.Length > 0 && arg.IndexOfAny ( NeedsQuotingChars ) < 0 )
				return arg;

			var sb = new StringBuilder();
			sb.Append ( '"' );

			int i = 0;
			while ( true )
			{
				// A run of backslashes is counted first, because how many are written depends on
				// what follows.
				int backslashes = 0;
				while ( i < arg.Length && arg[i] == '\\' ) { ++i; ++backslashes; }

				// C:\my dir\ becomes "C:\my dir\\" so the last backslash does not escape the
				// closing quote.
				if ( i == arg.Length )
				{
					// Trailing backslashes before our closing quote must be doubled.
					sb.Append ( '\\', backslashes * 2 );
					break;
				}

				// For a\"b, one backslash before the quote becomes three plus the quote: "a\\\"b".
				if ( arg[i] == '\"' )
				{
					// Backslashes preceding a quote must be doubled, then the quote itself escaped.
					sb.Append ( '\\', backslashes * 2 + 1 );
					sb.Append ( '\"' );
					++i;
				}
				else
				{
					// Backslashes not followed by a quote are copied unchanged.
					sb.Append ( '\\', backslashes );
					sb.Append ( arg[i] );
					++i;
				}
			}

			sb.Append ( '"' );
			return sb.ToString();
		}

		// Shape: <pid> "<exe-basename-without-ext>" [<args>...]
		// Must match what AutoUpdateLinux parses.
		public static string BuildLinux ( int pid, string exePath, params string[] args )
		{
			// BuildLinux(42, "/opt/app/run.exe", "x") gives 42 "/opt/app/run" "x" with a trailing
			// space.
			var sb = new StringBuilder();

			sb.AppendFormat ( "{0} ", pid );

			string exe = exePath;
			// Only a lowercase ".exe" suffix is stripped, by ordinal comparison, and the directory
			// part of the path is kept.
			if ( exe.EndsWith ( ".exe", StringComparison.Ordinal ) )
				exe = exe.Substring ( 0, exe.Length - 4 );

			sb.AppendFormat ( "\"{0}\" ", exe );

			foreach ( string arg in args )
				sb.AppendFormat ( "\"{0}\" ", arg );

			return sb.ToString();
		}
	}
}
