using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Base
{
	/// <summary>
	/// Coarse-grained observability surface shared by the Zalsabex applications. Host apps register
	/// handlers during their own bootstrap; the helpers below do nothing for a handler that is not
	/// registered.
	///
	/// Standard vocabulary:
	/// 	zalsabex.frames.swapped              counter, {frame}, cumulative frames successfully presented
	/// 	zalsabex.frame.swap_interval_ms      histogram, ms, per-frame present cadence
	/// 	zalsabex.render.stalls               counter, {stall}, render-stall watchdog trips
	/// 	zalsabex.frames.fps                  observable gauge, {frame}/s
	/// 	zalsabex.lifecycle.events            counter, {event}
	/// 	zalsabex.surface.events              counter, {event}, surface / EGL events
	/// 	zalsabex.visibility.events           counter, {event} plus visible
	/// 	zalsabex.connection.events           counter, {event}
	/// 	zalsabex.choreographer.paced_frames  counter, {frame}, frames gated on a real Choreographer vsync
	/// 	zalsabex.startup.time_to_first_frame_ms histogram, ms, MarkAppStart to first swap
	/// 	zalsabex.startup.time_to_app_init_ms   histogram, ms, MarkAppStart to app-init complete
	/// </summary>
	public static class Telemetry
	{
		// Process-wide meter that backs the standard vocabulary.
		static readonly Meter _meter = new Meter("Zalsabex.Mobile", "1.0.0");

		// Incremented once per successful frame swap.
		static readonly Counter<long> _framesSwapped = _meter.CreateCounter<long>(
			"zalsabex.frames.swapped",
			unit: "{frame}",
			description: "Successful eglSwapBuffers / CAEAGLLayer presents since process start.");

		// Wall-clock ms between consecutive successful swaps.
		static readonly Histogram<double> _swapInterval = _meter.CreateHistogram<double>(
			"zalsabex.frame.swap_interval_ms",
			unit: "ms",
			description: "Wall-clock ms between consecutive successful frame swaps.");

		// Render-stall watchdog trips (see CheckRenderStall).
		static readonly Counter<long> _stalls = _meter.CreateCounter<long>(
			"zalsabex.render.stalls",
			unit: "{stall}",
			description: "Times the render-stall watchdog fired (visible >2.5s with no frame swap).");

		/// <summary>
		/// Every instrument initializer reads _meter, so these fields must stay below it, since
		/// static initializers run in textual order.
		/// </summary>
		static readonly Counter<long> _lifecycleEvents = _meter.CreateCounter<long>(
			"zalsabex.lifecycle.events",
			unit: "{event}",
			description: "Activity / AppDelegate lifecycle events. Tag: event.");

		static readonly Counter<long> _surfaceEvents = _meter.CreateCounter<long>(
			"zalsabex.surface.events",
			unit: "{event}",
			description: "Native surface / EGL events. Tag: event.");

		static readonly Counter<long> _visibilityEvents = _meter.CreateCounter<long>(
			"zalsabex.visibility.events",
			unit: "{event}",
			description: "Engine-level visibility transitions. Tags: event, visible.");

		static readonly Counter<long> _connectionEvents = _meter.CreateCounter<long>(
			"zalsabex.connection.events",
			unit: "{event}",
			description: "Broo / broker connection-state transitions. Tag: event.");

		// Both startup histograms are recorded at most once per process.
		static readonly Histogram<double> _timeToFirstFrame = _meter.CreateHistogram<double>(
			"zalsabex.startup.time_to_first_frame_ms",
			unit: "ms",
			description: "Wall-clock ms from MarkAppStart to the first NoteFrameSwapped.");

		static readonly Histogram<double> _timeToAppInit = _meter.CreateHistogram<double>(
			"zalsabex.startup.time_to_app_init_ms",
			unit: "ms",
			description: "Wall-clock ms from MarkAppStart to MarkAppInitComplete.");

		static readonly Counter<long> _choreographerPacedFrames = _meter.CreateCounter<long>(
			"zalsabex.choreographer.paced_frames",
			unit: "{frame}",
			description:
				"Frames gated by a real Choreographer vsync signal on Android (the modern pacing path).");

		// fps = frames counted since the last observation / wall time since the last observation.
		static long _fpsWindowStartTicks;
		static long _fpsWindowFrames;

		// Never returns NaN: a zero interval reports 0.
		static double ComputeFps()
		{
			long now = Stopwatch.GetTimestamp();
			// Each call restarts the window and zeroes the frame count, so a reading covers only
			// the span since the previous call. The first call discards the frames counted before
			// it. Example: 120 frames over 2 s gives 60.
			long start = Interlocked.Exchange(ref _fpsWindowStartTicks, now);
			long frames = Interlocked.Exchange(ref _fpsWindowFrames, 0);

			// No previous observation: nothing to divide by yet.
			if(start == 0)
				return 0.0;

			double seconds = (double)(now - start) / Stopwatch.Frequency;

			return seconds > 0.0 ? frames / seconds : 0.0;
		}

		/// <summary>
		/// The callback resets the window, so every collection, by any listener, shortens the span
		/// the next reading covers.
		/// </summary>
		static readonly ObservableGauge<double> _fps = _meter.CreateObservableGauge<double>(
			"zalsabex.frames.fps",
			ComputeFps,
			unit: "{frame}/s",
			description: "Frames per second over the interval since the last observation.");

		/// <summary>
		/// Add a breadcrumb to the platform's breadcrumb trail.
		/// </summary>
		public static volatile Action<TelemetryLevel, string, string, IDictionary<string, string>> BreadcrumbHandler;

		/// <summary>
		/// Capture an error/warning as an "issue".
		/// </summary>
		public static volatile Action<TelemetryLevel, string, IDictionary<string, string>, IDictionary<string, object>> CaptureHandler;

		/// <summary>
		/// Capture an exception.
		/// </summary>
		public static volatile Action<Exception, IDictionary<string, string>> CaptureExceptionHandler;

		/// <summary>
		/// Set a scope/tag on the platform event provider.
		/// </summary>
		public static volatile Action<string, string> SetTagHandler;

		// Written on the render thread by the markers and read by the watchdog on another thread.
		static long _lastSwapTicks;
		static long _visibleSinceTicks;
		static int _visible;
		static int _stallReported;
		/// <summary>
		/// Matches the 2.5 s stated in the stall counter description.
		/// </summary>
		const long StallThresholdMs = 2500;

		/// <summary>
		/// Zero means MarkAppStart has not run.
		/// </summary>
		static long _appStartTicks;
		/// <summary>
		/// These 0/1 flags are flipped once by CompareExchange and never reset.
		/// </summary>
		static int _firstFrameRecorded;
		static int _appInitRecorded;

		static readonly char[] _pathSeparators = new[] { '/', '\\' };

		/// <summary>
		/// Does nothing without a handler. Otherwise it writes method, file and line into the
		/// caller's data dictionary, overwriting those keys.
		/// </summary>
		public static void Breadcrumb(
			string category,
			string message,
			TelemetryLevel level = TelemetryLevel.Info,
			IDictionary<string, string> data = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string filePath = "",
			[CallerLineNumber] int lineNumber = 0)
		{
			try
			{
				// The handler is read once into a local, so a concurrent reset to null cannot land
				// between the check and the call.
				var handler = BreadcrumbHandler;
				if(handler == null) return;

				if(data == null) data = new Dictionary<string, string>();

				if(!string.IsNullOrEmpty(memberName))
					data["method"] = memberName;
				if(!string.IsNullOrEmpty(filePath)) {
					// Splits on both '/' and '\\' so either path style is trimmed. Example:
					// "src/App/Main.cs" gives "Main.cs".
					int sep = filePath.LastIndexOfAny(_pathSeparators);
					data["file"] = sep >= 0 ? filePath.Substring(sep + 1) : filePath;
				}
				if(lineNumber > 0)
					data["line"] = lineNumber.ToString();

				handler(level, category, message, data);
			}
			catch(Exception)
			{
				// Telemetry must never throw into the app.
			}
		}

		/// <summary>
		/// Record an app-level lifecycle transition.
		/// </summary>
		public static void Lifecycle(string @event, string detail = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string filePath = "",
			[CallerLineNumber] int lineNumber = 0)
		{
			var data = !string.IsNullOrEmpty(detail)
				? new Dictionary<string, string> { ["detail"] = detail }
				: null;
			// Caller info is forwarded so the breadcrumb names Lifecycle's caller, not Lifecycle.
			Breadcrumb("mobile.lifecycle", @event, TelemetryLevel.Info, data,
				memberName, filePath, lineNumber);
			// A null event becomes an empty tag value. The counter is bumped even when no
			// breadcrumb handler is set.
			try { _lifecycleEvents.Add(1, new System.Collections.Generic.KeyValuePair<string, object>("event", @event ?? "")); }
			catch(Exception) { }
		}

		/// <summary>
		/// Record a native surface lifecycle event. Distinct from <see cref="Lifecycle"/> so app-level
		/// pauses can be told apart from surface events.
		/// </summary>
		public static void Surface(string @event, string detail = null,
			TelemetryLevel level = TelemetryLevel.Info,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string filePath = "",
			[CallerLineNumber] int lineNumber = 0)
		{
			var data = !string.IsNullOrEmpty(detail)
				? new Dictionary<string, string> { ["detail"] = detail }
				: null;
			Breadcrumb("mobile.surface", @event, level, data, memberName, filePath, lineNumber);
			try { _surfaceEvents.Add(1, new System.Collections.Generic.KeyValuePair<string, object>("event", @event ?? "")); }
			catch(Exception) { }
		}

		/// <summary>
		/// Record an engine-level visibility transition.
		/// Updates the render-stall watchdog: becoming visible arms it, becoming hidden disarms it.
		/// </summary>
		public static void Visibility(string @event, bool visible, string reason = null,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string filePath = "",
			[CallerLineNumber] int lineNumber = 0)
		{
			// Unlike the other helpers, data is always built because visible is always reported.
			var data = new Dictionary<string, string> { ["visible"] = visible ? "true" : "false" };
			if(!string.IsNullOrEmpty(reason)) data["reason"] = reason;
			Breadcrumb("mobile.visibility", @event, TelemetryLevel.Info, data, memberName, filePath, lineNumber);
			try { _visibilityEvents.Add(1,
				new System.Collections.Generic.KeyValuePair<string, object>("event", @event ?? ""),
				new System.Collections.Generic.KeyValuePair<string, object>("visible", visible ? "true" : "false")); }
			catch(Exception) { }

			// The start time is written before _visible, so a watchdog that sees visible also sees
			// the new start. Every visible call restarts the timer and re-arms reporting, even if
			// already visible.
			if(visible)
			{
				Volatile.Write(ref _visibleSinceTicks, Stopwatch.GetTimestamp());
				Volatile.Write(ref _visible, 1);
				Volatile.Write(ref _stallReported, 0);
			}
			else
			{
				// Hiding only disarms. The stale start time and flag are replaced on the next
				// visible call.
				Volatile.Write(ref _visible, 0);
			}
		}

		/// <summary>
		/// Record a broker / Broo connection state transition.
		/// </summary>
		public static void Connection(string @event, string detail = null,
			TelemetryLevel level = TelemetryLevel.Info,
			[CallerMemberName] string memberName = "",
			[CallerFilePath] string filePath = "",
			[CallerLineNumber] int lineNumber = 0)
		{
			var data = !string.IsNullOrEmpty(detail)
				? new Dictionary<string, string> { ["detail"] = detail }
				: null;
			Breadcrumb("mobile.connection", @event, level, data, memberName, filePath, lineNumber);
			try { _connectionEvents.Add(1, new System.Collections.Generic.KeyValuePair<string, object>("event", @event ?? "")); }
			catch(Exception) { }
		}

		/// <summary>
		/// Signal that a frame was presented. Re-arms the render-stall watchdog.
		/// </summary>
		public static void NoteFrameSwapped()
		{
			long now = Stopwatch.GetTimestamp();
			// Exchange hands back the previous swap atomically, so concurrent callers each measure
			// a distinct interval. The first swap ever has no previous value and records no
			// interval.
			long previous = Interlocked.Exchange(ref _lastSwapTicks, now);
			Volatile.Write(ref _stallReported, 0);

			try
			{
				_framesSwapped.Add(1);
				Interlocked.Increment(ref _fpsWindowFrames);

				if(previous != 0)
				{
					// Example: a 10 MHz Stopwatch and 166,667 ticks give about 16.67 ms.
					double deltaMs = (now - previous) * 1000.0 / Stopwatch.Frequency;
					_swapInterval.Record(deltaMs);
				}

				// The flag is taken on the first swap even if MarkAppStart has not run, and in
				// that case time-to-first-frame is never recorded.
				if(Interlocked.CompareExchange(ref _firstFrameRecorded, 1, 0) == 0)
				{
					long appStart = Volatile.Read(ref _appStartTicks);
					if(appStart != 0)
					{
						double coldStartMs = (now - appStart) * 1000.0 / Stopwatch.Frequency;
						_timeToFirstFrame.Record(coldStartMs);
					}
				}
			}
			catch(Exception) { }
		}

		/// <summary>
		/// Record that a frame was gated by a real Choreographer vsync signal on Android.
		/// </summary>
		public static void ChoreographerFramePaced()
		{
			// Skip the measurement when nothing is listening.
			if(!_choreographerPacedFrames.Enabled) return;
			try { _choreographerPacedFrames.Add(1); } catch(Exception) { }
		}

		/// <summary>
		/// Capture the process-start anchor the startup histograms compare against. Only the first call counts.
		/// </summary>
		public static void MarkAppStart()
		{
			// Only the first call sets the anchor. Later calls leave it unchanged.
			Interlocked.CompareExchange(ref _appStartTicks, Stopwatch.GetTimestamp(), 0);
		}

		/// <summary>
		/// Records the time since <see cref="MarkAppStart"/> as the time-to-app-init histogram.
		/// Safe to call multiple times: only the first records.
		/// </summary>
		public static void MarkAppInitComplete()
		{
			// The flag is set before the anchor is checked, so a call before MarkAppStart uses up
			// the only recording.
			if(Interlocked.CompareExchange(ref _appInitRecorded, 1, 0) != 0) return;

			long appStart = Volatile.Read(ref _appStartTicks);
			if(appStart == 0) return;

			try
			{
				double startupMs = (Stopwatch.GetTimestamp() - appStart) * 1000.0 / Stopwatch.Frequency;
				_timeToAppInit.Record(startupMs);
			}
			catch(Exception) { }
		}

		/// <summary>
		/// Render-stall watchdog poll. Reports a stall when the engine has been visible for
		/// longer than StallThresholdMs without a frame swap. The report fires at most once until the
		/// next visibility transition or frame swap re-arms it.
		/// </summary>
		/// <returns>True if a stall was reported by this call.</returns>
		public static bool CheckRenderStall(string trigger = null)
		{
			if(Volatile.Read(ref _visible) == 0) return false;
			if(Volatile.Read(ref _stallReported) == 1) return false;

			long visibleSince = Volatile.Read(ref _visibleSinceTicks);
			long lastSwap = Volatile.Read(ref _lastSwapTicks);
			long now = Stopwatch.GetTimestamp();
			// This is the later of becoming visible and the last swap. Example: visible at 0 s,
			// swap at 1 s, poll at 3.6 s gives 2600 ms, which reports.
			long epoch = Math.Max(visibleSince, lastSwap);
			// Multiplying before dividing keeps whole-millisecond precision in integer math.
			long elapsedMs = (now - epoch) * 1000 / Stopwatch.Frequency;
			if(elapsedMs < StallThresholdMs) return false;

			// Exactly one caller reports per episode.
			if(Interlocked.CompareExchange(ref _stallReported, 1, 0) != 0) return false;

			// had_swap is false only when no frame has been swapped since process start, because
			// _lastSwapTicks is never cleared.
			var fields = new Dictionary<string, string>
			{
				["elapsed_ms"] = elapsedMs.ToString(),
				["had_swap"] = (lastSwap != 0).ToString(),
			};
			if(!string.IsNullOrEmpty(trigger)) fields["trigger"] = trigger;

			// The breadcrumb's method field will read CheckRenderStall, not the poller.
			Breadcrumb("mobile.render", "render_stall_detected", TelemetryLevel.Warning, fields);

			try { _stalls.Add(1); }
			catch(Exception) { }

			try
			{
				// CaptureHandler takes object values, so the string fields are copied across.
				var extra = new Dictionary<string, object>();
				foreach(var field in fields)
					extra[field.Key] = field.Value;
				CaptureHandler?.Invoke(TelemetryLevel.Warning, "Render stalled while visible",
					new Dictionary<string, string> { ["category"] = "mobile.render" }, extra);
			}
			catch(Exception) { }

			return true;
		}

		/// <summary>
		/// Capture an observability "issue" / event. Use for non-exception error or warning surfaces.
		/// </summary>
		public static void CaptureIssue(string title, string detail = null,
			TelemetryLevel level = TelemetryLevel.Warning,
			IDictionary<string, string> tags = null)
		{
			try
			{
				// extra is null, not empty, when there is no detail. tags pass through as given,
				// possibly null.
				IDictionary<string, object> extra = !string.IsNullOrEmpty(detail)
					? new Dictionary<string, object> { ["detail"] = detail }
					: null;
				CaptureHandler?.Invoke(level, title, tags, extra);
			}
			catch(Exception) { }
		}

		/// <summary>
		/// Capture an unhandled or expected exception.
		/// </summary>
		public static void CaptureException(Exception ex, IDictionary<string, string> tags = null)
		{
			// A null ex is passed to the handler unchanged.
			try { CaptureExceptionHandler?.Invoke(ex, tags); }
			catch(Exception) { }
		}

		/// <summary>Set a tracing tag / scope variable on the platform provider.</summary>
		public static void SetTag(string key, string value)
		{
			try { SetTagHandler?.Invoke(key, value); }
			catch(Exception) { }
		}
	}
}
