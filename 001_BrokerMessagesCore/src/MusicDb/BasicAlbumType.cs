/*
 * Album categories; Unknown at 4 is distinct from Messaging_Unknown at 5.
 */
namespace MusicDb
{
    public enum BasicAlbumType
    {
        Main = 0,
        Single = 1,
        Compilation = 2,
        Other = 3,
        Unknown = 4,
        Messaging_Unknown = 5,
    }
}
