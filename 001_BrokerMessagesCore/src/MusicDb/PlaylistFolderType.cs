/*
 * Playlist folder origins numbered 0–7, with Messaging_Unknown closing the list at 8.
 */
namespace MusicDb
{
    public enum PlaylistFolderType
    {
        Custom = 0,
        Profile = 1,
        Shared = 2,
        Imported = 3,
        ITunes = 4,
        Tidal = 5,
        Qobuz = 6,
        KKBox = 7,
        Messaging_Unknown = 8,
    }
}
