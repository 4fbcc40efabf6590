/*
 * Turns a flat table of hit counts keyed by (category, event) name pairs into a two-level summary.
 * Each category carries its events and their summed hit count, and both levels are sorted by
 * descending hit count. Example: (net, a) = 3, (net, b) = 5, (disk, c) = 4 give net with 8,
 * listing b before a, then disk with 4.
 */
using System;
using System.Collections.Generic;
using Eldelin;

namespace Eldelin
{
    /// <summary>
    /// Used as a dictionary key; equality comes from the default value-type comparison of First and
    /// Second.
    /// </summary>
    struct StatsStringPair
    {
        public StatsStringPair(string first, string second)
        {
            First = first;
            Second = second;
        }

        public readonly string First;
        public readonly string Second;
        
    }

    public class EventStats {
        public EventStats(string name, long hitcount) {
            Name     = name;
            HitCount = hitcount;
        }
        public string Name { get; private set; }
        public long HitCount { get; private set; }
    }

    public class CategoryStats {
        public IEnumerable<EventStats> Events { get; private set; }
        public string Name { get; private set; }
        public long HitCount { get; private set; }

        // pre-condition: hc contains only items where Name == NAME param
        internal CategoryStats(string name, List<EventStats> hc) {
            Name = name;
            foreach (var eventinfo in hc) {
                HitCount += eventinfo.HitCount;
            }
            // Sorts the caller's list in place and keeps it as Events without copying. List.Sort
            // is not stable, so events with equal counts have no fixed order.
            hc.Sort((x,y) => y.HitCount.CompareTo(x.HitCount));
            Events = hc;
        }
    }

    public class StatsSnapshot {
        public IEnumerable<CategoryStats> Categories { get; private set; }
        internal StatsSnapshot(Dictionary<StatsStringPair, Stats._HitCount> hits) {
            var catmap = new Dictionary<string, List<EventStats>>();
            foreach (var kvp in hits) {
                List<EventStats> cat_ups;
                if (!catmap.TryGetValue(kvp.Key.First, out cat_ups)) {
                    cat_ups = catmap[kvp.Key.First] = new List<EventStats>();
                }
                cat_ups.Add(new EventStats(kvp.Key.Second /*event name*/,
                                           kvp.Value.HitCount));
            }
            var cat_stats = new List<CategoryStats>();
            foreach (var kvp in catmap) {
                cat_stats.Add(new CategoryStats(kvp.Key, kvp.Value));
            }
            // Categories are ordered by the totals computed in each CategoryStats constructor.
            cat_stats.Sort((x,y) => y.HitCount.CompareTo(x.HitCount));
            Categories = cat_stats;
        }
    }
}
