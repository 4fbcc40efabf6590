/*
 * Defines fifteen Int32-backed enumerations that classify music metadata: relationships between
 * albums and between performers, album, credit, date, file, image, object, performer, release
 * media, link and work kinds, plus image providers. Each one numbers its named members
 * contiguously from 0 and ends with Messaging_Unknown, one above the highest named value. Every
 * value is written out explicitly, so moving a line does not change any member's number, and
 * adding a member means choosing a number.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Metadata {
  public enum AlbumRelationshipType
   : Int32 {
   /// <summary>
   /// SeeAlso is the default value of AlbumRelationshipType because it is 0. The same holds for the
   /// first member of every enum here, so an unassigned field of any of these types reads as that
   /// first member.
   /// </summary>
   SeeAlso = 0,
   SimilarAlbum = 1,
   WasInfluencedby = 2,
   SoundsSimilar = 3,
   WasInspiredBy = 4,
   IsSequelTo = 5,
   IsParodyOf = 6,
   Messaging_Unknown = 7
  };

  public enum AlbumType
   : Int32 {
   Main = 0,
   Single = 1,
   ExtendedPlay = 2,
   Soundtrack = 3,
   Other = 4,
   Show = 5,
   Messaging_Unknown = 6
  };

  public enum CreditType
   : Int32 {
   /// <summary>
   /// Unknown (0) and Messaging_Unknown (7) are different values. A CreditType that was never
   /// assigned is 0, so it reads as Unknown, not as Messaging_Unknown.
   /// </summary>
   Unknown = 0,
   Composer = 1,
   Conductor = 2,
   MainPerformer = 3,
   Performer = 4,
   Ensemble = 5,
   Production = 6,
   Messaging_Unknown = 7
  };

  public enum DateType
   : Int32 {
   Range = 0,
   Explicit = 1,
   Messaging_Unknown = 2
  };

  public enum FileFormat
   : Int32 {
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
   Messaging_Unknown = 10
  };

  public enum ImageFormat
   : Int32 {
   Jpeg = 0,
   Png = 1,
   Gif = 2,
   Bmp = 3,
   Tiff = 4,
   Messaging_Unknown = 5
  };

  public enum ImageSource
   : Int32 {
   /// <summary>
   /// ImageSource and UrlType share some member names but not their numbers. Converting one to the
   /// other by casting through Int32 therefore matches members by number, not by name.
   /// </summary>
   Rovi = 0,
   MusicBrainz = 1,
   Tidal = 2,
   Qobuz = 3,
   Fanart = 4,
   Hiro = 5,
   KKBox = 6,
   Messaging_Unknown = 7
  };

  public enum ImageType
   : Int32 {
   FrontCover = 0,
   BackCover = 1,
   PerformerImage = 2,
   PerformerThumb = 3,
   PerformerLogo = 4,
   PerformerBackground = 5,
   Messaging_Unknown = 6
  };

  public enum MetadataObjectType
   : Int32 {
   Track = 0,
   Album = 1,
   Performer = 2,
   Work = 3,
   Performance = 4,
   Part = 5,
   Lyrics = 6,
   Recording = 7,
   Messaging_Unknown = 8
  };

  public enum PerformerGender
   : Int32 {
   Male = 0,
   Female = 1,
   Both = 2,
   Other = 3,
   Messaging_Unknown = 4
  };

  public enum PerformerRelationshipType
   : Int32 {
   ArtistSimilarTo = 0,
   ComposerSimiliarTo = 1,
   SoundsSimilar = 2,
   MemberOf = 3,
   Founder = 4,
   Influenced = 5,
   Followed = 6,
   CollaboratorWith = 7,
   IsAssociatedWith = 8,
   Conducted = 9,
   StudiedWith = 10,
   ArtistPerformedWorksBy = 11,
   ArtistHasPerformedSongsBy = 12,
   ArtistWorksPerformedBy = 13,
   AlsoPerformedAs = 14,
   RelativeOf = 15,
   SiblingOf = 16,
   ChildOf = 17,
   ParentOf = 18,
   GrandchildOf = 19,
   GrandparentOf = 20,
   MarriedTo = 21,
   Messaging_Unknown = 22
  };

  public enum PerformerType
   : Int32 {
   Individual = 0,
   Group = 1,
   Messaging_Unknown = 2
  };

  public enum ReleaseMediaFormat
   : Int32 {
   CD = 0,
   DigitalDownload = 1,
   DVD = 2,
   SACD = 3,
   BluRay = 4,
   Cassette = 5,
   Vinyl = 6,
   Other = 7,
   Messaging_Unknown = 8
  };

  public enum UrlType
   : Int32 {
   AllMusic = 0,
   Bandcamp = 1,
   BBCMusic = 2,
   Deezer = 3,
   Discogs = 4,
   Facebook = 5,
   Flickr = 6,
   Google = 7,
   Grooveshark = 8,
   IMDb = 9,
   Instagram = 10,
   LastFm = 11,
   Myspace = 12,
   OfficialWebsite = 13,
   Orkut = 14,
   Qobuz = 15,
   Songkick = 16,
   SoundCloud = 17,
   Tidal = 18,
   Twitter = 19,
   Vimeo = 20,
   Wikipedia = 21,
   YouTube = 22,
   Messaging_Unknown = 23
  };

  public enum WorkMusicType
   : Int32 {
   Pop = 0,
   Classical = 1,
   PopAndClassical = 2,
   Messaging_Unknown = 3
  };
}
