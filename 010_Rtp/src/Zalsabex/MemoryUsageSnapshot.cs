using System;

namespace Zalsabex
{
    public class MemoryUsageSnapshot
    {
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Kept as a long, so fractional megabytes are dropped by whoever fills it.
        /// </summary>
        public long MemoryUsageMB { get; set; }
    }
}
