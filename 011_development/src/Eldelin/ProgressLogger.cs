/*
 * Writes trace lines for named long-running jobs, showing elapsed time, throughput and an optional
 * time-remaining estimate. Begin starts a stopwatch keyed by process and record names, and Update
 * reports against it. End logs a final line, forgets the key, and can save the final count to
 * EldelinRegistry so the next Begin loads it as the expected total. State lives in static
 * dictionaries shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Eldelin
{
    public static class ProgressLogger
    {
        private static Dictionary<string,Stopwatch> _timers = new Dictionary<string,Stopwatch>();
        private static Dictionary<string,int> _totalcount = new Dictionary<string,int>();

        public static void Begin(string process_name, string records_name, bool estimate_eta = true, int? total_count = null)
        {
            var key = _MakeKey(process_name, records_name);

            // A key can be active only once; End must run before the same pair can Begin again.
            if (_timers.ContainsKey(key)) 
                throw new InvalidOperationException("process has already begun");

            _timers[key] = Stopwatch.StartNew();

            if (estimate_eta)
            {
                var reg = EldelinRegistry.Get("", key);
                if (reg.Exists)
                {
                    _totalcount[key] = reg.Int;
                }                
            }

            // Assigned after the registry lookup, so an explicit total overrides a remembered one.
            if (total_count != null)
            {
                _totalcount[key] = (int)total_count;
            }
        }

        public static void Update(string process_name, string records_name, int progress_count, bool final = false)
        {
            var key = _MakeKey(process_name, records_name);

            // The dictionary indexer throws KeyNotFoundException if Begin was not called for this
            // pair. Rate is whole records per second, with the fraction truncated.
            var elapsed = _timers[key].ElapsedMilliseconds/1000.0;
            int rate = (int) (progress_count / elapsed);

            if (final)
            {
                Debug.WriteTrace("[{0}] Finished processing {1:n0} {2} in {3} ({4:n0}/s).",
                    process_name, progress_count, records_name, _FormatDuration((int)elapsed), rate);
            }
            else
            {
                int totalcount;
                if (_totalcount.TryGetValue(key, out totalcount))
                {
                    // Remaining records divided by rate gives seconds. Total 10000, progress 4000
                    // and 20 s elapsed give rate 200 and 6000/200 = 30 s. Progress past the total
                    // clamps the remainder to 0.
                    double eta = (double)Math.Max(totalcount - progress_count, 0)/rate;
                    Debug.WriteTrace("[{0}] {1:n0} {2} processed in {3} ({4:n0}/s). About {5} to go.",
                        process_name, progress_count, records_name, _FormatDuration((int) elapsed), rate, _FormatDuration((int) eta));
                }
                else
                {
                    Debug.WriteTrace("[{0}] {1:n0} {2} processed in {3} ({4:n0}/s).",
                        process_name, progress_count, records_name, _FormatDuration((int) elapsed), rate);
                }
            }
        }

        public static void End(string process_name, string records_name, int final_count, bool persist_count_for_eta = true)
        {
            var key = _MakeKey(process_name, records_name);

            Update(process_name, records_name, final_count, true);
            _timers.Remove(key);
            _totalcount.Remove(key);

            // save off the total count so we can estimate the next run
            if (persist_count_for_eta)
            {
                var reg = EldelinRegistry.Get("", key);
                reg.Int = final_count;
            }
        }

        public static string _MakeKey(string process_name, string records_name)
        {
            return string.Format("progress_{0}|{1}", process_name, records_name);
        }

        /// <summary>
        /// Callers pass whole seconds after their int casts, so 90 formats as 00:01:30.
        /// </summary>
        public static string _FormatDuration(int seconds)
        {
            return TimeSpan.FromSeconds(seconds).ToString();
        }
    }
}
