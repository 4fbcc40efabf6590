/*
 * Album release categories numbered 0–3, followed by Messaging_Unknown at 4.
 */
namespace Eldelin.Msg.Rhapsody
{
    public enum AlbumType
    {
        MainRelease = 0,
        SingleAndExtendedPlay = 1,
        Compilation = 2,
        Other = 3,
        Messaging_Unknown = 4,
    }
}
