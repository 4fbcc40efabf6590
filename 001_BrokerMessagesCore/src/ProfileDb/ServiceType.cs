/*
 * External service kinds numbered 0–5, with Messaging_Unknown at 6.
 */
namespace ProfileDb
{
    public enum ServiceType
    {
        Facebook = 0,
        Twitter = 1,
        Lastfm = 2,
        Google = 3,
        SevenDigital = 4,
        Microsoft = 5,
        Messaging_Unknown = 6,
    }
}
