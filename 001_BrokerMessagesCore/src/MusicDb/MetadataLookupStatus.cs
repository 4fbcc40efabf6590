/*
 * Lookup outcomes; UserOverride is 2 here but 3 in the Dump namesake.
 */
namespace MusicDb
{
    public enum MetadataLookupStatus
    {
        Success = 0,
        Failure = 1,
        UserOverride = 2,
        NotApplicable = 3,
        Messaging_Unknown = 4,
    }
}
