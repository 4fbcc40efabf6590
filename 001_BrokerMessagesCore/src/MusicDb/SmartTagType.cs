/*
 * Matches TagItemType's first five members and values; Messaging_Unknown follows at 5.
 */
namespace MusicDb
{
    public enum SmartTagType
    {
        Album = 0,
        Track = 1,
        Performer = 2,
        Composer = 3,
        Work = 4,
        Messaging_Unknown = 5,
    }
}
