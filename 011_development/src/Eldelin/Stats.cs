/*
 * Counts how often each (category, description) pair is reported while Enable is true; one lock
 * guards the shared dictionary for both counting and taking a Snapshot.
 */
using System.Collections.Generic;

namespace Eldelin
{
    public static class Stats
	{
		internal class _HitCount
		{
			public long HitCount;
		}

		public static bool Enable { get; set; }
		public static void ReportEvent(string category, string eventdescription)
		{
			if (!Enable)
				return;
			lock (__lock)
			{
				StatsStringPair cp = new StatsStringPair(category, eventdescription);
				_HitCount count;
				// A pair seen for the first time gets a new counter starting at zero, which the
				// increment below raises to 1.
				if (!__hits.TryGetValue(cp, out count))
					__hits[cp] = count = new _HitCount();
				++count.HitCount;
			}
		}

		static Dictionary<StatsStringPair, _HitCount> __hits = new Dictionary<StatsStringPair, _HitCount>();
		static object __lock = new object();
		public static StatsSnapshot Snapshot
		{
			get
			{
				lock (__lock)
					return new StatsSnapshot(__hits);
			}
		}
	}
}
