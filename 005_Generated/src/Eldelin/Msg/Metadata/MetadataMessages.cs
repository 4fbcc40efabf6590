// Catalogue messages that the other messages name and no file held, in their plainest form:
// no file reads a field of them, so each is a message with no fields of its own; what it is sent
// keeps its fields through the dynamic message, as in every generated message.
namespace Eldelin.Msg.Metadata
{
    using Eldelin.Msg.Common;

    /// <summary>
    /// Schema 2 ids used in this file: 4, 26, 7, 25, 3, 33, 35, 32 and 8. Part and Performance use
    /// 16 and 17. None of these repeats.
    /// </summary>
    public class Credit : PlainBinaryMessage<Credit>
    {
        public override int SchemaId { get { return 2; } }
        /// <summary>
        /// Performance.Deserialize reads Credits with schema 2 and type 4. These two numbers must
        /// stay in step with that call.
        /// </summary>
        public override int TypeId { get { return 4; } }
    }

    public class Image : PlainBinaryMessage<Image>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 26; } }
    }

    public class AlbumRelationship : PlainBinaryMessage<AlbumRelationship>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 7; } }
    }

    public class Review : PlainBinaryMessage<Review>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 25; } }
    }

    public class ReviewedAlbumLite : PlainBinaryMessage<ReviewedAlbumLite>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 3; } }
    }

    public class TidalTrackData : PlainBinaryMessage<TidalTrackData>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 33; } }
    }

    public class TrackFormat : PlainBinaryMessage<TrackFormat>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 35; } }
    }

    public class RelatedUrl : PlainBinaryMessage<RelatedUrl>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 32; } }
    }

    public class PerformerRelationship : PlainBinaryMessage<PerformerRelationship>
    {
        public override int SchemaId { get { return 2; } }
        public override int TypeId { get { return 8; } }
    }

    /// <summary>
    /// Unlike the classes above, the four below declare no SchemaId or TypeId of their own.
    /// </summary>
    public class Lyrics : PlainMessage<Lyrics>
    {
    }

    public class TidalTrackCopyright : PlainMessage<TidalTrackCopyright>
    {
    }

    public class MetadataContentHash : PlainMessage<MetadataContentHash>
    {
    }

    public class LiteMetadata : PlainMessage<LiteMetadata>
    {
    }
}
