namespace Zalsabex.ListenBrainz
{
    /// <summary>The rate-limit headers of a ListenBrainz answer, where it sent them.</summary>
    public class RateLimitInfo
    {
        public int? Remaining;
        public int? Limit;
        public int? ResetInSeconds;
    }

    /// <summary>
    /// RateLimit is null when no response arrived or the batch was empty.
    /// </summary>
    public class SubmitResult
    {
        public bool Success;
        public RateLimitInfo RateLimit;
    }
}
