using System.Threading;

namespace Eldelin
{
    /// <summary>Numbers requests so that only the latest one acts.</summary>
    public sealed class SeqDebouncer
    {
        int _seq;

        /// <summary>
        /// Each call returns a new number and makes every number handed out earlier stale.
        /// </summary>
        public int Next() => Interlocked.Increment(ref _seq);

        public bool IsCurrent(int seq) => Volatile.Read(ref _seq) == seq;
    }
}
