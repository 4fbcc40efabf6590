/*
 * Tag subtypes numbered 0–2, followed by Messaging_Unknown at 3.
 */
namespace MusicDb
{
    public enum TagSubtype
    {
        User = 0,
        iTunes = 1,
        TidalCollection = 2,
        Messaging_Unknown = 3,
    }
}
