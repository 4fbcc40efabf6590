/*
 * Playlist sync queue operations: insert, remove, move and update, then Messaging_Unknown.
 */
namespace MusicDb
{
    public enum PlaylistSyncQueueOp
    {
        Insert = 0,
        Remove = 1,
        Move = 2,
        Update = 3,
        Messaging_Unknown = 4,
    }
}
