/*
 * Auxiliary file kinds, image or document, then Messaging_Unknown at 2.
 */
namespace MusicDb
{
    public enum AuxFileType
    {
        Image = 0,
        Document = 1,
        Messaging_Unknown = 2,
    }
}
