/*
 * Defines message types that each carry named, typed fields and share one contract. A caller fills
 * a message by name through SetField for values and MakeObjectField for nested messages. Any name
 * a class does not recognize goes to a DynamicMessage that is created only when first needed.
 * Validate then checks required fields recursively and throws FormatException with a path, and
 * Serialize writes known fields in a fixed order followed by those extras. Sooid fields are never
 * tested for null; instead their setters record assignment in a bit of _setFlag0, which Validate
 * reads and Clear zeroes.
 */
using System;

using System.Collections.Generic;


namespace Eldelin.Msg.Rhapsody
{
    /// <summary>
    /// Bundles a Track with a Sooid genre id, album and artist metadata and a list of strings.
    /// Basic, GenreId, AlbumMetadata and ArtistMetadata are required by Validate, while Blurbs may
    /// be empty. Bit 0 of _setFlag0 records that GenreId was assigned, and _dynamicmessage stays
    /// null until an unknown field name arrives.
    /// </summary>
    public class TrackFull : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private uint _setFlag0;
        private Track _Basic;
        private Sooid _GenreId;
        private Album _AlbumMetadata;
        /// <summary>
        /// Created with the instance. Clear empties it without replacing it, and the Blurbs setter
        /// replaces it with a copy, so a list passed in is never shared.
        /// </summary>
        private List<String> _Blurbs = new List<String>();
        private Artist _ArtistMetadata;

        // constructor
        public TrackFull()
        {
        }

        // Accessor for the singleton Empty object
        public static TrackFull Empty
        {
            get
            {
                // Returns one shared instance held by the nested Singleton class; it is an
                // ordinary mutable TrackFull, so anything set on it is seen by every later caller
                // of Empty.
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                // Uses the runtime type, so for this class it yields
                // Eldelin.Msg.Rhapsody.TrackFull and for a subclass the subclass's full name.
                return this.GetType().FullName;
            }
        }
        public Track Basic
        {
            get
            {
                return _Basic;
            }
            set
            {
                // No presence bit is kept for Basic; Validate treats a null reference as missing
                // instead.
                _Basic = value;
            }
        }
        public Sooid GenreId
        {
            get
            {
                return _GenreId;
            }
            set
            {
                _GenreId = value;
                // Sets bit 0 so Validate can tell an assigned GenreId from one never set, even
                // when the value assigned equals default(Sooid).
                _setFlag0 |= (uint)(1 << 0);
            }
        }
        public Album AlbumMetadata
        {
            get
            {
                return _AlbumMetadata;
            }
            set
            {
                _AlbumMetadata = value;
            }
        }
        public IList<String> Blurbs
        {
            get
            {
                // Returns the live list, so callers may add or remove blurbs directly and
                // Serialize, Clone and Validate see the change.
                return _Blurbs;
            }
            set
            {
                // Copies the given sequence into a new list, so later changes to the caller's
                // collection do not reach this message; a null value makes the List constructor
                // throw ArgumentNullException.
                _Blurbs = new List<String>(value);
            }
        }
        public Artist ArtistMetadata
        {
            get
            {
                return _ArtistMetadata;
            }
            set
            {
                _ArtistMetadata = value;
            }
        }

        public override String ToString()
        {
            // Formatting is delegated to StringMessageWriter, which receives the whole message.
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            // Dispatching on the first character narrows the string comparisons to the names
            // sharing that letter; an empty name throws IndexOutOfRangeException here and a null
            // name throws NullReferenceException.
            switch (name[0]) {
            case 'B':
                if (name == "Basic") {
                    // The cast throws InvalidCastException when value is not a Track; null passes
                    // the cast and leaves Basic null for Validate to reject.
                    Track newval = (Track)value;
                    Basic = newval;
                    return;
                }
                if (name == "Blurbs") {
                    // Each call appends one element rather than replacing the list, so a repeated
                    // field arriving as separate calls builds a list in arrival order; three calls
                    // with "a", "b", "a" give [a, b, a], duplicates kept.
                    String fieldValue = (String)value;
                    _Blurbs.Add(fieldValue);
                    return;
                }
                break;
            case 'G':
                if (name == "GenreId") {
                    // Going through the property setter is what sets the presence bit; assigning
                    // _GenreId directly would leave Validate reporting GenreId as missing.
                    Sooid newval = (Sooid)value;
                    GenreId = newval;
                    return;
                }
                break;
            case 'A':
                if (name == "AlbumMetadata") {
                    Album newval = (Album)value;
                    AlbumMetadata = newval;
                    return;
                }
                if (name == "ArtistMetadata") {
                    Artist newval = (Artist)value;
                    ArtistMetadata = newval;
                    return;
                }
                // Names starting with A that match neither field fall through to the dynamic
                // message like any other unknown name.
                break;
            }
            // Unknown names, including one with a known first letter but a different spelling such
            // as "Blurb", end up here; a message that never receives one keeps _dynamicmessage
            // null.
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            TrackFull newobj = new TrackFull();
            // Nested messages are copied through their own Clone calls, with null kept as null.
            newobj.Basic = Basic == null ? null : (Track)Basic.Clone();
            // GenreId is copied by plain assignment, not cloned.
            newobj.GenreId = GenreId;
            newobj.AlbumMetadata = AlbumMetadata == null ? null : (Album)AlbumMetadata.Clone();
            // Blurbs are added one by one into the new object's own list; the string instances are
            // shared, and .NET strings cannot be changed.
            foreach (String x in _Blurbs) {
                newobj.Blurbs.Add(x);
            }
            newobj.ArtistMetadata = ArtistMetadata == null ? null : (Artist)ArtistMetadata.Clone();
            // Extras are copied only when present, so a source without unknown fields yields a
            // clone whose _dynamicmessage is also null.
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        /// <summary>
        /// Writes the fields in declaration order, passing null message fields to WriteObject as
        /// they are, then appends any extras, so a writer always sees known fields before unknown
        /// ones.
        /// </summary>
        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Basic (Message)
            writer.WriteObject("Basic", _Basic);
            // field GenreId (Primitive)
            writer.WriteField("GenreId", _GenreId);
            // field AlbumMetadata (Message)
            writer.WriteObject("AlbumMetadata", _AlbumMetadata);
            // field Blurbs (Primitive)
            writer.BeginArray("Blurbs");
            // Every element is written under the same name "Blurbs" between BeginArray and
            // EndArray; an empty list still gets both the BeginArray and EndArray calls.
            foreach (String x in _Blurbs) {
                writer.WriteField("Blurbs", x);
            }
            writer.EndArray("Blurbs");
            // field ArtistMetadata (Message)
            writer.WriteObject("ArtistMetadata", _ArtistMetadata);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Gives the caller a fresh nested message to fill: a known message field is replaced by a
        /// new empty instance, discarding any earlier value, and that instance is returned; other
        /// names are passed to the dynamic message.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Basic (Message)
            if (name == "Basic") {
                // The new Track is stored before it is returned, so whatever the caller fills into
                // it is already part of this message.
                _Basic = new Track();
                return _Basic;
            }
            // field AlbumMetadata (Message)
            if (name == "AlbumMetadata") {
                _AlbumMetadata = new Album();
                return _AlbumMetadata;
            }
            // field ArtistMetadata (Message)
            if (name == "ArtistMetadata") {
                _ArtistMetadata = new Artist();
                return _ArtistMetadata;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Checks required fields in declaration order and throws FormatException for the first
        /// missing one, naming it by path; with prefix "/Result", a null AlbumMetadata yields
        /// "Non-nullable field /Result/AlbumMetadata is missing". Blurbs has no check, so an empty
        /// list passes.
        /// </summary>
        public void Validate(String prefix)
        {
            // field Basic
            if (_Basic == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Basic is missing", prefix));
            }
            // The nested check runs before GenreId is examined, so an error raised inside Basic is
            // reported ahead of a missing GenreId.
            _Basic.Validate(prefix + "/Basic");
            // field GenreId
            if ((_setFlag0 & (1 << 0)) == 0) {
                throw new FormatException(String.Format("Non-nullable field {0}/GenreId is missing", prefix));
            }
            // field AlbumMetadata
            if (_AlbumMetadata == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/AlbumMetadata is missing", prefix));
            }
            _AlbumMetadata.Validate(prefix + "/AlbumMetadata");
            // field Blurbs
            // field ArtistMetadata
            if (_ArtistMetadata == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/ArtistMetadata is missing", prefix));
            }
            _ArtistMetadata.Validate(prefix + "/ArtistMetadata");
        }
        /// <summary>
        /// Returns the message to the state of a new instance: references are nulled, the flag word
        /// is zeroed so GenreId counts as unset again, and extras are dropped.
        /// </summary>
        public void Clear()
        {
            _Basic = null;
            _GenreId = default(Sooid);
            _AlbumMetadata = null;
            // The existing list is emptied in place rather than replaced, so a list reference
            // obtained earlier from Blurbs is emptied too.
            _Blurbs.Clear();
            _ArtistMetadata = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            /// <summary>
            /// Created by the static field initializer; the private constructor keeps the Singleton
            /// holder itself from being instantiated.
            /// </summary>
            public static TrackFull Instance = new TrackFull();
        }
    }
    /// <summary>
    /// Groups album, track and artist lists, all three required by Validate; it has no Sooid field
    /// and so keeps no presence flags.
    /// </summary>
    public class SearchResults : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private AlbumList _Albums;
        private TrackList _Tracks;
        private ArtistList _Artists;

        // constructor
        public SearchResults()
        {
        }

        // Accessor for the singleton Empty object
        public static SearchResults Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public AlbumList Albums
        {
            get
            {
                return _Albums;
            }
            set
            {
                // Stores the reference as given, so the caller and this message share the same
                // AlbumList object.
                _Albums = value;
            }
        }
        public TrackList Tracks
        {
            get
            {
                return _Tracks;
            }
            set
            {
                _Tracks = value;
            }
        }
        public ArtistList Artists
        {
            get
            {
                return _Artists;
            }
            set
            {
                _Artists = value;
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            // Only 'A' and 'T' can match; any other first letter goes straight to the dynamic
            // message.
            switch (name[0]) {
            case 'A':
                if (name == "Albums") {
                    AlbumList newval = (AlbumList)value;
                    Albums = newval;
                    return;
                }
                if (name == "Artists") {
                    ArtistList newval = (ArtistList)value;
                    Artists = newval;
                    return;
                }
                break;
            case 'T':
                if (name == "Tracks") {
                    TrackList newval = (TrackList)value;
                    Tracks = newval;
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            SearchResults newobj = new SearchResults();
            // Each list is copied through its own Clone, with null kept as null.
            newobj.Albums = Albums == null ? null : (AlbumList)Albums.Clone();
            newobj.Tracks = Tracks == null ? null : (TrackList)Tracks.Clone();
            newobj.Artists = Artists == null ? null : (ArtistList)Artists.Clone();
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        /// <summary>
        /// Writes Albums, Tracks and Artists in that order, passing null references to WriteObject
        /// when they are unset.
        /// </summary>
        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Albums (Message)
            writer.WriteObject("Albums", _Albums);
            // field Tracks (Message)
            writer.WriteObject("Tracks", _Tracks);
            // field Artists (Message)
            writer.WriteObject("Artists", _Artists);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Each known name replaces the current list with a new empty one, so asking twice for
        /// "Tracks" discards whatever the first returned list had gathered.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Albums (Message)
            if (name == "Albums") {
                _Albums = new AlbumList();
                return _Albums;
            }
            // field Tracks (Message)
            if (name == "Tracks") {
                _Tracks = new TrackList();
                return _Tracks;
            }
            // field Artists (Message)
            if (name == "Artists") {
                _Artists = new ArtistList();
                return _Artists;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Stops at the first missing or invalid list, in the order Albums, Tracks, Artists; with
        /// prefix "/Search", a null Tracks gives "Non-nullable field /Search/Tracks is missing".
        /// </summary>
        public void Validate(String prefix)
        {
            // field Albums
            if (_Albums == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Albums is missing", prefix));
            }
            _Albums.Validate(prefix + "/Albums");
            // field Tracks
            if (_Tracks == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Tracks is missing", prefix));
            }
            _Tracks.Validate(prefix + "/Tracks");
            // field Artists
            if (_Artists == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Artists is missing", prefix));
            }
            _Artists.Validate(prefix + "/Artists");
        }
        /// <summary>
        /// No list is emptied here; the references are only dropped, so lists handed out earlier
        /// keep their contents.
        /// </summary>
        public void Clear()
        {
            _Albums = null;
            _Tracks = null;
            _Artists = null;
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static SearchResults Instance = new SearchResults();
        }
    }
    /// <summary>
    /// Holds three strings, all required; there are no nested message fields, so MakeObjectField
    /// passes every name to the dynamic message.
    /// </summary>
    public class Image : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private String _Copyright;
        private String _Title;
        private String _Url;

        // constructor
        public Image()
        {
        }

        // Accessor for the singleton Empty object
        public static Image Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public String Copyright
        {
            get
            {
                return _Copyright;
            }
            set
            {
                _Copyright = value;
            }
        }
        public String Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }
        public String Url
        {
            get
            {
                return _Url;
            }
            set
            {
                _Url = value;
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'C':
                if (name == "Copyright") {
                    // A non-string value throws InvalidCastException; null is accepted here and
                    // rejected later by Validate.
                    String newval = (String)value;
                    Copyright = newval;
                    return;
                }
                break;
            case 'T':
                if (name == "Title") {
                    String newval = (String)value;
                    Title = newval;
                    return;
                }
                break;
            case 'U':
                if (name == "Url") {
                    String newval = (String)value;
                    Url = newval;
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            Image newobj = new Image();
            // Strings are shared between source and copy; since they cannot be changed, this has
            // the same effect as copying them.
            newobj.Copyright = Copyright;
            newobj.Title = Title;
            newobj.Url = Url;
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        /// <summary>
        /// Null strings are still passed to WriteField; how they appear in the output is up to the
        /// writer.
        /// </summary>
        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Copyright (Primitive)
            writer.WriteField("Copyright", _Copyright);
            // field Title (Primitive)
            writer.WriteField("Title", _Title);
            // field Url (Primitive)
            writer.WriteField("Url", _Url);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// With no nested fields declared, any name, even "Title", yields a message from the
        /// dynamic store.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Only null fails; any non-null string, whatever its content, passes.
        /// </summary>
        public void Validate(String prefix)
        {
            // field Copyright
            if (_Copyright == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Copyright is missing", prefix));
            }
            // field Title
            if (_Title == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Title is missing", prefix));
            }
            // field Url
            if (_Url == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Url is missing", prefix));
            }
        }
        public void Clear()
        {
            _Copyright = null;
            _Title = null;
            _Url = null;
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static Image Instance = new Image();
        }
    }
    /// <summary>
    /// Wraps a list of Image messages that may be empty; each element is validated, but no minimum
    /// count is enforced.
    /// </summary>
    public class ImageList : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private List<Image> _Images = new List<Image>();

        // constructor
        public ImageList()
        {
        }

        // Accessor for the singleton Empty object
        public static ImageList Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public IList<Image> Images
        {
            get
            {
                return _Images;
            }
            set
            {
                // Copies the element references into a new list; the Image objects themselves stay
                // shared with the caller's collection.
                _Images = new List<Image>(value);
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'I':
                if (name == "Images") {
                    // Appends one Image per call, so repeated Images fields accumulate in arrival
                    // order.
                    Image fieldValue = (Image)value;
                    _Images.Add(fieldValue);
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            ImageList newobj = new ImageList();
            foreach (Image x in _Images) {
                // Each element is cloned, giving the copy its own Image objects.
                newobj.Images.Add((Image)x.Clone());
            }
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Images (Message)
            writer.BeginArray("Images");
            foreach (Image x in _Images) {
                // Each Image is written under the repeated name "Images" inside one array.
                writer.WriteObject("Images", x);
            }
            writer.EndArray("Images");

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Unlike single-valued message fields, Images appends a new Image and returns it, so each
        /// call starts the next list element; three calls give three elements.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Images (Message)
            if (name == "Images") {
                Image newobj = new Image();
                _Images.Add(newobj);
                return newobj;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Element paths put the index before the field name: when AlbumImages passes
        /// "/Album/Images", a missing Title in the second element reports
        /// "/Album/Images[1]/Images/Title". An empty list passes.
        /// </summary>
        public void Validate(String prefix)
        {
            int fieldCounter3 = 0;
            // field Images
            foreach (Image x in _Images) {
                x.Validate(prefix + "[" + fieldCounter3 + "]/Images");
                fieldCounter3++;
            }
        }
        /// <summary>
        /// Empties the list in place, so a reference obtained from the Images getter sees it empty
        /// as well.
        /// </summary>
        public void Clear()
        {
            _Images.Clear();
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static ImageList Instance = new ImageList();
        }
    }
    /// <summary>
    /// Pairs a Sooid album id with an ImageList, both required; the id's presence is tracked by bit
    /// 0 of _setFlag0 rather than judged by its value.
    /// </summary>
    public class AlbumImages : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private uint _setFlag0;
        private Sooid _AlbumId;
        private ImageList _Images;

        // constructor
        public AlbumImages()
        {
        }

        // Accessor for the singleton Empty object
        public static AlbumImages Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public Sooid AlbumId
        {
            get
            {
                return _AlbumId;
            }
            set
            {
                _AlbumId = value;
                // Marks AlbumId as assigned for Validate; Clear zeroes the mark again.
                _setFlag0 |= (uint)(1 << 0);
            }
        }
        public ImageList Images
        {
            get
            {
                return _Images;
            }
            set
            {
                _Images = value;
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'A':
                if (name == "AlbumId") {
                    // Going through AlbumId rather than _AlbumId is what sets the presence bit.
                    Sooid newval = (Sooid)value;
                    AlbumId = newval;
                    return;
                }
                break;
            case 'I':
                if (name == "Images") {
                    ImageList newval = (ImageList)value;
                    Images = newval;
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            AlbumImages newobj = new AlbumImages();
            newobj.AlbumId = AlbumId;
            // Images is cloned, so the copy owns a separate ImageList holding separately cloned
            // Image objects.
            newobj.Images = Images == null ? null : (ImageList)Images.Clone();
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field AlbumId (Primitive)
            writer.WriteField("AlbumId", _AlbumId);
            // field Images (Message)
            writer.WriteObject("Images", _Images);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Only Images is a nested message; AlbumId arrives through SetField, so asking for it here
        /// lands in the dynamic message.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Images (Message)
            if (name == "Images") {
                _Images = new ImageList();
                return _Images;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// The ImageList is validated only after both fields are found present.
        /// </summary>
        public void Validate(String prefix)
        {
            // field AlbumId
            if ((_setFlag0 & (1 << 0)) == 0) {
                throw new FormatException(String.Format("Non-nullable field {0}/AlbumId is missing", prefix));
            }
            // field Images
            if (_Images == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Images is missing", prefix));
            }
            _Images.Validate(prefix + "/Images");
        }
        /// <summary>
        /// Zeroing _setFlag0 together with the field makes AlbumId count as missing again.
        /// </summary>
        public void Clear()
        {
            _AlbumId = default(Sooid);
            _Images = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static AlbumImages Instance = new AlbumImages();
        }
    }
    /// <summary>
    /// Same layout and rules as AlbumImages, keyed by ArtistId instead of AlbumId.
    /// </summary>
    public class ArtistImages : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private uint _setFlag0;
        private Sooid _ArtistId;
        private ImageList _Images;

        // constructor
        public ArtistImages()
        {
        }

        // Accessor for the singleton Empty object
        public static ArtistImages Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public Sooid ArtistId
        {
            get
            {
                return _ArtistId;
            }
            set
            {
                _ArtistId = value;
                // Bit 0 tracks ArtistId; it is the only bit this class uses.
                _setFlag0 |= (uint)(1 << 0);
            }
        }
        public ImageList Images
        {
            get
            {
                return _Images;
            }
            set
            {
                _Images = value;
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'A':
                if (name == "ArtistId") {
                    Sooid newval = (Sooid)value;
                    ArtistId = newval;
                    return;
                }
                break;
            case 'I':
                if (name == "Images") {
                    ImageList newval = (ImageList)value;
                    Images = newval;
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            ArtistImages newobj = new ArtistImages();
            newobj.ArtistId = ArtistId;
            // Cloning Images gives the copy its own ImageList.
            newobj.Images = Images == null ? null : (ImageList)Images.Clone();
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field ArtistId (Primitive)
            writer.WriteField("ArtistId", _ArtistId);
            // field Images (Message)
            writer.WriteObject("Images", _Images);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// A second request for "Images" replaces the list built by the first.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Images (Message)
            if (name == "Images") {
                _Images = new ImageList();
                return _Images;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// When ArtistImagesList.Validate("/List") reaches its first element, a never-assigned
        /// ArtistId reports "Non-nullable field /List[0]/Artists/ArtistId is missing".
        /// </summary>
        public void Validate(String prefix)
        {
            // field ArtistId
            if ((_setFlag0 & (1 << 0)) == 0) {
                throw new FormatException(String.Format("Non-nullable field {0}/ArtistId is missing", prefix));
            }
            // field Images
            if (_Images == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Images is missing", prefix));
            }
            _Images.Validate(prefix + "/Images");
        }
        public void Clear()
        {
            _ArtistId = default(Sooid);
            _Images = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static ArtistImages Instance = new ArtistImages();
        }
    }
    /// <summary>
    /// Holds a possibly empty list of AlbumImages, built one element at a time through SetField or
    /// MakeObjectField.
    /// </summary>
    public class AlbumImagesList : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private List<AlbumImages> _Albums = new List<AlbumImages>();

        // constructor
        public AlbumImagesList()
        {
        }

        // Accessor for the singleton Empty object
        public static AlbumImagesList Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public IList<AlbumImages> Albums
        {
            get
            {
                return _Albums;
            }
            set
            {
                _Albums = new List<AlbumImages>(value);
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'A':
                if (name == "Albums") {
                    AlbumImages fieldValue = (AlbumImages)value;
                    // Appends without replacing anything, so existing elements are never
                    // overwritten on this path.
                    _Albums.Add(fieldValue);
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            AlbumImagesList newobj = new AlbumImagesList();
            foreach (AlbumImages x in _Albums) {
                newobj.Albums.Add((AlbumImages)x.Clone());
            }
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Albums (Message)
            writer.BeginArray("Albums");
            foreach (AlbumImages x in _Albums) {
                writer.WriteObject("Albums", x);
            }
            writer.EndArray("Albums");

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Each "Albums" request adds a new empty AlbumImages at the end and returns it for
        /// filling.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Albums (Message)
            if (name == "Albums") {
                AlbumImages newobj = new AlbumImages();
                _Albums.Add(newobj);
                return newobj;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// The list itself has no requirement, but each element must pass; with prefix "/List", a
        /// third element lacking AlbumId reports "/List[2]/Albums/AlbumId".
        /// </summary>
        public void Validate(String prefix)
        {
            int fieldCounter4 = 0;
            // field Albums
            foreach (AlbumImages x in _Albums) {
                x.Validate(prefix + "[" + fieldCounter4 + "]/Albums");
                fieldCounter4++;
            }
        }
        public void Clear()
        {
            // Emptied in place; the list object itself survives.
            _Albums.Clear();
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static AlbumImagesList Instance = new AlbumImagesList();
        }
    }
    /// <summary>
    /// Mirrors AlbumImagesList, holding ArtistImages elements under the name "Artists".
    /// </summary>
    public class ArtistImagesList : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private List<ArtistImages> _Artists = new List<ArtistImages>();

        // constructor
        public ArtistImagesList()
        {
        }

        // Accessor for the singleton Empty object
        public static ArtistImagesList Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public IList<ArtistImages> Artists
        {
            get
            {
                return _Artists;
            }
            set
            {
                _Artists = new List<ArtistImages>(value);
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            switch (name[0]) {
            case 'A':
                if (name == "Artists") {
                    ArtistImages fieldValue = (ArtistImages)value;
                    _Artists.Add(fieldValue);
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            ArtistImagesList newobj = new ArtistImagesList();
            foreach (ArtistImages x in _Artists) {
                // Elements are cloned one by one, so the copy keeps the same order.
                newobj.Artists.Add((ArtistImages)x.Clone());
            }
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Artists (Message)
            writer.BeginArray("Artists");
            // Array order matches list order, which is the order the elements were appended.
            foreach (ArtistImages x in _Artists) {
                writer.WriteObject("Artists", x);
            }
            writer.EndArray("Artists");

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        public Messaging.IMessage MakeObjectField(String name)
        {
            // field Artists (Message)
            if (name == "Artists") {
                ArtistImages newobj = new ArtistImages();
                _Artists.Add(newobj);
                return newobj;
            }
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Stops at the first element that fails; later elements are not examined.
        /// </summary>
        public void Validate(String prefix)
        {
            int fieldCounter4 = 0;
            // field Artists
            foreach (ArtistImages x in _Artists) {
                x.Validate(prefix + "[" + fieldCounter4 + "]/Artists");
                fieldCounter4++;
            }
        }
        public void Clear()
        {
            _Artists.Clear();
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static ArtistImagesList Instance = new ArtistImagesList();
        }
    }
    /// <summary>
    /// Holds a name, a Sooid channel id and a type string, all required; bit 0 of _setFlag0 tracks
    /// ChannelId.
    /// </summary>
    public class Channel : Messaging.IMessage, ICloneable
    {
        // attribute DynamicMessage Attrs
        private Messaging.DynamicMessage _dynamicmessage;
        // instance data members
        private uint _setFlag0;
        private String _Name;
        private Sooid _ChannelId;
        private String _Type;

        // constructor
        public Channel()
        {
        }

        // Accessor for the singleton Empty object
        public static Channel Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        // Message members
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public Sooid ChannelId
        {
            get
            {
                return _ChannelId;
            }
            set
            {
                _ChannelId = value;
                // Sets the presence bit that Validate checks for ChannelId.
                _setFlag0 |= (uint)(1 << 0);
            }
        }
        public String Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        public override String ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(String name, Object value)
        {
            // Name, ChannelId and Type each start with a different letter, so at most one full
            // comparison runs per call.
            switch (name[0]) {
            case 'N':
                if (name == "Name") {
                    String newval = (String)value;
                    Name = newval;
                    return;
                }
                break;
            case 'C':
                if (name == "ChannelId") {
                    Sooid newval = (Sooid)value;
                    ChannelId = newval;
                    return;
                }
                break;
            case 'T':
                if (name == "Type") {
                    String newval = (String)value;
                    Type = newval;
                    return;
                }
                break;
            }
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        public Object Clone()
        {
            Channel newobj = new Channel();
            newobj.Name = Name;
            // ChannelId is copied by plain assignment, not cloned.
            newobj.ChannelId = ChannelId;
            newobj.Type = Type;
            if (_dynamicmessage != null) {
                newobj._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            }
            return newobj;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // field Name (Primitive)
            writer.WriteField("Name", _Name);
            // field ChannelId (Primitive)
            writer.WriteField("ChannelId", _ChannelId);
            // field Type (Primitive)
            writer.WriteField("Type", _Type);

            // attribute DynamicMessage Attrs
            if (_dynamicmessage != null) {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// Channel declares no nested message fields, so every name is served by the dynamic
        /// message.
        /// </summary>
        public Messaging.IMessage MakeObjectField(String name)
        {
            // attribute DynamicMessage Attrs
            if (_dynamicmessage == null) {
                _dynamicmessage = new Messaging.DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }
        /// <summary>
        /// Checks run in the order Name, ChannelId, Type; when Name and Type are both null, only
        /// the Name error is raised.
        /// </summary>
        public void Validate(String prefix)
        {
            // field Name
            if (_Name == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Name is missing", prefix));
            }
            // field ChannelId
            if ((_setFlag0 & (1 << 0)) == 0) {
                throw new FormatException(String.Format("Non-nullable field {0}/ChannelId is missing", prefix));
            }
            // field Type
            if (_Type == null) {
                throw new FormatException(String.Format("Non-nullable field {0}/Type is missing", prefix));
            }
        }
        public void Clear()
        {
            _Name = null;
            _ChannelId = default(Sooid);
            _Type = null;
            _setFlag0 = 0;
            // Extras are dropped along with the rest, so a cleared Channel serializes only its
            // three known fields.
            _dynamicmessage = null;
        }

        // Singleton support
        internal class Singleton
        {
            private Singleton() {}
            public static Channel Instance = new Channel();
        }
    }
}
