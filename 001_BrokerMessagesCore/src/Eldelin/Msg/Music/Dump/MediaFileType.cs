/*
 * Media file kinds with explicit values: audio formats at 0–8, image formats at 9–13, further
 * audio kinds at 14–21, and Messaging_Unknown last at 22.
 */
namespace Eldelin.Msg.Music.Dump
{
    public enum MediaFileType
    {
        Audio_MP3 = 0,
        Audio_Dsf = 1,
        Audio_Dff = 2,
        Audio_MP4 = 3,
        Audio_Flac = 4,
        Audio_Wav = 5,
        Audio_Ogg = 6,
        Audio_Aiff = 7,
        Audio_Wma = 8,
        Image_Jpeg = 9,
        Image_Png = 10,
        Image_Tiff = 11,
        Image_Bmp = 12,
        Image_Gif = 13,
        Audio_Rhapsody = 14,
        Audio_Universal = 15,
        Audio_Spotify = 16,
        Audio_Rara = 17,
        Audio_Deezer = 18,
        Audio_Tidal = 19,
        Audio_Qobuz = 20,
        Audio_KKBox = 21,
        Messaging_Unknown = 22,
    }
}
