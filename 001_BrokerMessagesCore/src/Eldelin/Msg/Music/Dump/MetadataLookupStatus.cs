/*
 * Metadata lookup outcomes. Track.Serialize omits the Messaging_Unknown value.
 */
namespace Eldelin.Msg.Music.Dump
{
    public enum MetadataLookupStatus
    {
        Success = 0,
        Failure = 1,
        Disabled = 2,
        UserOverride = 3,
        Messaging_Unknown = 4,
    }
}
