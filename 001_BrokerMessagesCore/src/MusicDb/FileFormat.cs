/*
 * Audio file formats at 0–9, further named sources at 10–14, and Messaging_Unknown closing the
 * list at 15.
 */
namespace MusicDb
{
    public enum FileFormat
    {
        Flac = 0,
        Aac = 1,
        Alac = 2,
        Mp3 = 3,
        Wav = 4,
        Ogg = 5,
        Aiff = 6,
        Wma = 7,
        Dsf = 8,
        Dff = 9,
        Rhapsody = 10,
        Deezer = 11,
        Tidal = 12,
        Qobuz = 13,
        KKBox = 14,
        Messaging_Unknown = 15,
    }
}
