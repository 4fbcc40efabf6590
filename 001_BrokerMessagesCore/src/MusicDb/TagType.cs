/*
 * Whether a tag is explicit or smart, plus Messaging_Unknown at 2.
 */
namespace MusicDb
{
    public enum TagType
    {
        Explicit = 0,
        Smart = 1,
        Messaging_Unknown = 2,
    }
}
