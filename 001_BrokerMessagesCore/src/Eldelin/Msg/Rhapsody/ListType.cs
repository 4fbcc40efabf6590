/*
 * Kinds of list, with values grouped: album lists at 0–4, artist lists at 5–10, then playlists,
 * tracks, sampler and exclusive albums at 11–14, and Messaging_Unknown at 15.
 */
namespace Eldelin.Msg.Rhapsody
{
    public enum ListType
    {
        StaffPicks = 0,
        TopAlbums = 1,
        KeyAlbums = 2,
        SimilarAlbums = 3,
        NewReleases = 4,
        TopArtists = 5,
        KeyArtists = 6,
        FollowingArtists = 7,
        InfluencingArtists = 8,
        RelatedArtists = 9,
        ContemporaryArtists = 10,
        TopPlaylists = 11,
        TopTracks = 12,
        Sampler = 13,
        ExclusiveAlbums = 14,
        Messaging_Unknown = 15,
    }
}
