/*
 * Whether query criteria combine with And or Or; Messaging_Unknown is at 2.
 */
namespace MusicQuery
{
    public enum CriteriaMode
    {
        And = 0,
        Or = 1,
        Messaging_Unknown = 2,
    }
}
