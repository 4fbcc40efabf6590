/*
 * Playlist origins numbered 0–12, including read-only, file-based and smart kinds, with
 * Messaging_Unknown at 13.
 */
namespace MusicDb
{
    public enum PlaylistType
    {
        Eldelin = 0,
        ITunes = 1,
        Spotify = 2,
        Rhapsody = 3,
        Rara = 4,
        EldelinReadOnly = 5,
        IPod = 6,
        Deezer = 7,
        Tidal = 8,
        Qobuz = 9,
        File = 10,
        KKBox = 11,
        Smart = 12,
        Messaging_Unknown = 13,
    }
}
