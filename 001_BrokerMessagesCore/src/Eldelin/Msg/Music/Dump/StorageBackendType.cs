/*
 * Storage backend kinds, numbered 0–19. StorageBackend serializes the member name and skips
 * Messaging_Unknown. AppFolder, at zero, is what a new or cleared StorageBackend holds.
 */
namespace Eldelin.Msg.Music.Dump
{
    public enum StorageBackendType
    {
        AppFolder = 0,
        PermanentDrive = 1,
        RemovableDrive = 2,
        OpticalDisk = 3,
        Folder = 4,
        ITunes = 5,
        Rhapsody = 6,
        Spotify = 7,
        Rara = 8,
        OrganizedDirectory = 9,
        MobileSync = 10,
        DefaultMusicFolder = 11,
        DeviceSync = 12,
        Universal = 13,
        Deezer = 14,
        Tidal = 15,
        Qobuz = 16,
        CIFSShare = 17,
        OrganizedCIFSShare = 18,
        Messaging_Unknown = 19,
    }
}
