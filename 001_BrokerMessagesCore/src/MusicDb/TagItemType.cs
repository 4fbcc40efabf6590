/*
 * Taggable item kinds numbered 0–7, including playlists and tags, then Messaging_Unknown at 8.
 */
namespace MusicDb
{
    public enum TagItemType
    {
        Album = 0,
        Track = 1,
        Performer = 2,
        Composer = 3,
        Work = 4,
        Genre = 5,
        Playlist = 6,
        Tag = 7,
        Messaging_Unknown = 8,
    }
}
