/*
 * Holds one track's metadata record and moves it between memory and two encodings: a positional
 * binary form, and a named-field form that goes out through a message writer and comes back in
 * through SetField and MakeObjectField calls. TrackId, AlbumId and Title are the required fields;
 * every other field is nullable or a list and may be absent. The TrackId and AlbumId setters
 * record in a bit mask that they were assigned, which Validate reads and Clear resets. Names that
 * match no declared field go to a lazily created DynamicMessage, which Clone copies and the
 * writer-based Serialize emits after the declared fields. The binary Serialize and Deserialize
 * must visit the fields in the same order.
 */
namespace Eldelin.Msg.Metadata {
   using System;
   using System.Collections.Generic;
   using System.IO;
   using Eldelin.Msg;
   using Messaging;

   public class TrackLite : IBinaryMessage, IMessage, ICloneable {
      /// <summary>
      /// TypeId and SchemaId are virtual, so a subclass can report its own values; this class
      /// returns fixed constants.
      /// </summary>
      public virtual int TypeId => 6;
      public virtual int SchemaId => 2;
      /// <summary>
      /// Returns the same shared instance on every call, so any change made through Empty is seen
      /// by every other user of Empty.
      /// </summary>
      public static TrackLite Empty => Singleton.Instance;

      public string MessageTypeName {
         // Uses the runtime type, so a subclass instance reports the subclass's full name rather
         // than this class's.
         get => GetType().FullName;
      }
      /// <summary>
      /// Stays null until SetField or MakeObjectField receives an unknown name; Clone, the
      /// writer-based Serialize and Clear all check for null before using it.
      /// </summary>
      private DynamicMessage _dynamicmessage;
      /// <summary>
      /// Bit 0x1 is set when TrackId is assigned and bit 0x2 when AlbumId is assigned. These two
      /// fields are non-nullable value types, so the mask is the only way Validate can tell a
      /// default that was never assigned from a real value.
      /// </summary>
      private uint _setFlag0;

      public Sooid TrackId {
         get {
            return _TrackId;
         }
         set {
            _TrackId = (Sooid) value;
            // Marks TrackId as assigned even when the value equals the default.
            _setFlag0 |= 0x1;
         }
      }
      private Sooid _TrackId;
      public Sooid? ZalsabexTrackId {
         get {
            return _ZalsabexTrackId;
         }
         set {
            _ZalsabexTrackId = (Sooid?) value;
         }
      }
      private Sooid? _ZalsabexTrackId;
      public IList<Sooid> SourceTrackIds {
         get {
            return _SourceTrackIds;
         }
         set {
            // Copies the given sequence into a fresh list, so later changes to the caller's
            // collection don't reach this message; a null argument makes the List constructor
            // throw ArgumentNullException. The getter instead hands out the live list, so adding
            // to it changes the message directly.
            _SourceTrackIds = new List<Sooid>( value );
         }
      }
      /// <summary>
      /// Starts empty rather than null, so Serialize, Clone, Validate and SetField can use it
      /// without null checks.
      /// </summary>
      private List<Sooid> _SourceTrackIds = new List<Sooid>();
      public Sooid? ZalsabexRecordingId {
         get {
            return _ZalsabexRecordingId;
         }
         set {
            _ZalsabexRecordingId = (Sooid?) value;
         }
      }
      private Sooid? _ZalsabexRecordingId;
      public Sooid AlbumId {
         get {
            return _AlbumId;
         }
         set {
            _AlbumId = (Sooid) value;
            // Sets bit 0x2, which Validate checks for AlbumId.
            _setFlag0 |= 0x2;
         }
      }
      private Sooid _AlbumId;
      public int? TrackNumber {
         get {
            return _TrackNumber;
         }
         set {
            _TrackNumber = (int?) value;
         }
      }
      private int? _TrackNumber;
      public int? MediaNumber {
         get {
            return _MediaNumber;
         }
         set {
            _MediaNumber = (int?) value;
         }
      }
      private int? _MediaNumber;
      public int? MediaCount {
         get {
            return _MediaCount;
         }
         set {
            _MediaCount = (int?) value;
         }
      }
      private int? _MediaCount;
      public string Title {
         get {
            return _Title;
         }
         set {
            _Title = (string) value;
         }
      }
      private string _Title;
      public string Version {
         get {
            return _Version;
         }
         set {
            _Version = (string) value;
         }
      }
      private string _Version;
      public int? LengthSeconds {
         get {
            return _LengthSeconds;
         }
         set {
            _LengthSeconds = (int?) value;
         }
      }
      private int? _LengthSeconds;
      public string PartName {
         get {
            return _PartName;
         }
         set {
            _PartName = (string) value;
         }
      }
      private string _PartName;
      public string SectionName {
         get {
            return _SectionName;
         }
         set {
            _SectionName = (string) value;
         }
      }
      private string _SectionName;
      /// <summary>
      ///  Track's Credits, copied from Album or parent SoundSuite.
      /// </summary>
      public IList<Credit> Credits {
         get {
            return _Credits;
         }
         set {
            // Same copy-on-set rule as SourceTrackIds: only the list is new, while the Credit
            // objects in it are the caller's own.
            _Credits = new List<Credit>( value );
         }
      }
      /// <summary>
      /// Starts empty, like SourceTrackIds, so iteration and appends need no null check.
      /// </summary>
      private List<Credit> _Credits = new List<Credit>();
      public Sooid? LyricsId {
         get {
            return _LyricsId;
         }
         set {
            _LyricsId = (Sooid?) value;
         }
      }
      private Sooid? _LyricsId;
      public bool? HasLyrics {
         get {
            return _HasLyrics;
         }
         set {
            _HasLyrics = (bool?) value;
         }
      }
      private bool? _HasLyrics;
      /// <summary>
      ///  Has timestamped lyrics
      /// </summary>
      public bool? HasLRC {
         get {
            return _HasLRC;
         }
         set {
            _HasLRC = (bool?) value;
         }
      }
      private bool? _HasLRC;
      public bool? IsPick {
         get {
            return _IsPick;
         }
         set {
            _IsPick = (bool?) value;
         }
      }
      private bool? _IsPick;
      public bool? IsPerformerPick {
         get {
            return _IsPerformerPick;
         }
         set {
            _IsPerformerPick = (bool?) value;
         }
      }
      private bool? _IsPerformerPick;
      public bool? IsLive {
         get {
            return _IsLive;
         }
         set {
            _IsLive = (bool?) value;
         }
      }
      private bool? _IsLive;
      public bool? ContainsExplicitContent {
         get {
            return _ContainsExplicitContent;
         }
         set {
            _ContainsExplicitContent = (bool?) value;
         }
      }
      private bool? _ContainsExplicitContent;
      /// <summary>
      ///  The Performance that this is describing.
      /// </summary>
      public Sooid? PerformanceId {
         get {
            return _PerformanceId;
         }
         set {
            _PerformanceId = (Sooid?) value;
         }
      }
      private Sooid? _PerformanceId;
      public string PerformanceLocation {
         get {
            return _PerformanceLocation;
         }
         set {
            _PerformanceLocation = (string) value;
         }
      }
      private string _PerformanceLocation;
      public PerformanceDates PerformanceDates {
         get {
            return _PerformanceDates;
         }
         set {
            _PerformanceDates = (PerformanceDates) value;
         }
      }
      private PerformanceDates _PerformanceDates;
      public bool? IsStreamable {
         get {
            return _IsStreamable;
         }
         set {
            _IsStreamable = (bool?) value;
         }
      }
      private bool? _IsStreamable;
      public TidalTrackData TidalData {
         get {
            return _TidalData;
         }
         set {
            _TidalData = (TidalTrackData) value;
         }
      }
      private TidalTrackData _TidalData;
      public TrackFormat TrackFormat {
         get {
            return _TrackFormat;
         }
         set {
            _TrackFormat = (TrackFormat) value;
         }
      }
      private TrackFormat _TrackFormat;
      /// <summary>
      ///  Track gain
      /// </summary>
      public double? TrackGain {
         get {
            return _TrackGain;
         }
         set {
            _TrackGain = (double?) value;
         }
      }
      private double? _TrackGain;
      /// <summary>
      ///  Track peak. This should be in -1 to 1 range.
      ///  The level of peaking after applying track gain.
      /// </summary>
      public double? TrackPeak {
         get {
            return _TrackPeak;
         }
         set {
            _TrackPeak = (double?) value;
         }
      }
      private double? _TrackPeak;
      public double? Popularity {
         get {
            return _Popularity;
         }
         set {
            _Popularity = (double?) value;
         }
      }
      private double? _Popularity;
      public double? Weight {
         get {
            return _Weight;
         }
         set {
            _Weight = (double?) value;
         }
      }
      private double? _Weight;
      public string Isrc {
         get {
            return _Isrc;
         }
         set {
            _Isrc = (string) value;
         }
      }
      private string _Isrc;

      /// <summary>Write contents of object to a byte-level stream for efficient storage or transmission.</summary>
      ///
      public virtual void Serialize(Stream s) {
         // The order of these writes is the binary layout. The stream carries no field names, so
         // Deserialize must read the same kinds in the same order; adding, removing or reordering
         // a line here without the matching change there shifts every later field. Title goes
         // through the plain string writer rather than the optional one, in line with its role as
         // a required field.
         BinaryMessageUtils.WriteSooid(TrackId, s);
         BinaryMessageUtils.WriteOptionalSooid(ZalsabexTrackId, s);
         BinaryMessageUtils.WriteSooidArray(SourceTrackIds, s);
         BinaryMessageUtils.WriteOptionalSooid(ZalsabexRecordingId, s);
         BinaryMessageUtils.WriteSooid(AlbumId, s);
         BinaryMessageUtils.WriteOptionalInteger(TrackNumber, s);
         BinaryMessageUtils.WriteOptionalInteger(MediaNumber, s);
         BinaryMessageUtils.WriteOptionalInteger(MediaCount, s);
         BinaryMessageUtils.WriteString(Title, s);
         BinaryMessageUtils.WriteOptionalString(Version, s);
         BinaryMessageUtils.WriteOptionalInteger(LengthSeconds, s);
         BinaryMessageUtils.WriteOptionalString(PartName, s);
         BinaryMessageUtils.WriteOptionalString(SectionName, s);
         BinaryMessageUtils.WriteObjectArray<Credit>(Credits, s);
         BinaryMessageUtils.WriteOptionalSooid(LyricsId, s);
         BinaryMessageUtils.WriteOptionalBoolean(HasLyrics, s);
         BinaryMessageUtils.WriteOptionalBoolean(HasLRC, s);
         BinaryMessageUtils.WriteOptionalBoolean(IsPick, s);
         BinaryMessageUtils.WriteOptionalBoolean(IsPerformerPick, s);
         BinaryMessageUtils.WriteOptionalBoolean(IsLive, s);
         BinaryMessageUtils.WriteOptionalBoolean(ContainsExplicitContent, s);
         BinaryMessageUtils.WriteOptionalSooid(PerformanceId, s);
         BinaryMessageUtils.WriteOptionalString(PerformanceLocation, s);
         // The property has the same name as its type, so this. makes it explicit that the
         // property is meant.
         BinaryMessageUtils.WriteOptionalObject(this.PerformanceDates, s);
         BinaryMessageUtils.WriteOptionalBoolean(IsStreamable, s);
         BinaryMessageUtils.WriteOptionalObject(TidalData, s);
         BinaryMessageUtils.WriteOptionalObject(this.TrackFormat, s);
         BinaryMessageUtils.WriteOptionalDouble(TrackGain, s);
         BinaryMessageUtils.WriteOptionalDouble(TrackPeak, s);
         BinaryMessageUtils.WriteOptionalDouble(Popularity, s);
         BinaryMessageUtils.WriteOptionalDouble(Weight, s);
         BinaryMessageUtils.WriteOptionalString(Isrc, s);
      }

      /// <summary>Read contents of object from a byte-level stream.</summary>
      public virtual void Deserialize(byte[] r, ref int pos) {
         // Each read advances pos past what it consumed, so the reads must run in exactly the
         // order Serialize wrote them. Assigning through the properties means TrackId and AlbumId
         // set their flag bits here, and the list setters copy the arrays returned by the reader.
         TrackId = BinaryMessageUtils.ReadSooid(r, ref pos);
         ZalsabexTrackId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
         SourceTrackIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
         ZalsabexRecordingId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
         AlbumId = BinaryMessageUtils.ReadSooid(r, ref pos);
         TrackNumber = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
         MediaNumber = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
         MediaCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
         Title = BinaryMessageUtils.ReadString(r, ref pos);
         Version = BinaryMessageUtils.ReadOptionalString(r, ref pos);
         LengthSeconds = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
         PartName = BinaryMessageUtils.ReadOptionalString(r, ref pos);
         SectionName = BinaryMessageUtils.ReadOptionalString(r, ref pos);
         Credits = BinaryMessageUtils.ReadObjectArray<Credit>(2, 4, "Eldelin.Msg.Metadata.Credit", r, ref pos);
         LyricsId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
         HasLyrics = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         HasLRC = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         IsPick = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         IsPerformerPick = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         IsLive = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         ContainsExplicitContent = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         PerformanceId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
         PerformanceLocation = BinaryMessageUtils.ReadOptionalString(r, ref pos);
         // ReadOptionalObject returns object, so the result is cast to the field's type; a null
         // result casts without error and leaves the field null.
         this.PerformanceDates = (PerformanceDates) BinaryMessageUtils.ReadOptionalObject(2, 19, "Eldelin.Msg.Metadata.PerformanceDates", r, ref pos);
         IsStreamable = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
         TidalData = (TidalTrackData) BinaryMessageUtils.ReadOptionalObject(2, 33, "Eldelin.Msg.Metadata.TidalTrackData", r, ref pos);
         this.TrackFormat = (TrackFormat) BinaryMessageUtils.ReadOptionalObject(2, 35, "Eldelin.Msg.Metadata.TrackFormat", r, ref pos);
         TrackGain = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
         TrackPeak = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
         Popularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
         Weight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
         Isrc = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      }
      public override string ToString() {
         // Delegates formatting to StringMessageWriter.
         return StringMessageWriter.MessageToStringForLog(this);
      }

      /// <summary>
      /// Sets one field by name for the named-field input path. The value is unboxed with a direct
      /// cast, so its runtime type must match exactly: a boxed long for TrackNumber throws
      /// InvalidCastException, and null for any value-type field throws, rather than converting.
      /// </summary>
      public void SetField(string name, object value) {
         switch ( name ) {
            case "TrackId":
               TrackId = (Sooid)value;
               return;

            case "ZalsabexTrackId":
               // Optional fields are assigned from a plain Sooid here, so this path can give them
               // a value but cannot clear them back to null.
               ZalsabexTrackId = (Sooid)value;
               return;

            case "SourceTrackIds":
               // List fields grow by one element per call instead of being replaced, which mirrors
               // the writer-based Serialize emitting one entry per element; repeating a call
               // stores a duplicate.
               _SourceTrackIds.Add( (Sooid)value );
               return;

            case "ZalsabexRecordingId":
               ZalsabexRecordingId = (Sooid)value;
               return;

            case "AlbumId":
               AlbumId = (Sooid)value;
               return;

            case "TrackNumber":
               TrackNumber = (int)value;
               return;

            case "MediaNumber":
               MediaNumber = (int)value;
               return;

            case "MediaCount":
               MediaCount = (int)value;
               return;

            case "Title":
               Title = (string)value;
               return;

            case "Version":
               Version = (string)value;
               return;

            case "LengthSeconds":
               LengthSeconds = (int)value;
               return;

            case "PartName":
               PartName = (string)value;
               return;

            case "SectionName":
               SectionName = (string)value;
               return;

            case "Credits":
               // Same append rule; the Credit is stored as given, not cloned.
               _Credits.Add( (Credit)value );
               return;

            case "LyricsId":
               LyricsId = (Sooid)value;
               return;

            case "HasLyrics":
               HasLyrics = (bool)value;
               return;

            case "HasLRC":
               HasLRC = (bool)value;
               return;

            case "IsPick":
               IsPick = (bool)value;
               return;

            case "IsPerformerPick":
               IsPerformerPick = (bool)value;
               return;

            case "IsLive":
               IsLive = (bool)value;
               return;

            case "ContainsExplicitContent":
               ContainsExplicitContent = (bool)value;
               return;

            case "PerformanceId":
               PerformanceId = (Sooid)value;
               return;

            case "PerformanceLocation":
               PerformanceLocation = (string)value;
               return;

            case "PerformanceDates":
               this.PerformanceDates = (PerformanceDates)value;
               return;

            case "IsStreamable":
               IsStreamable = (bool)value;
               return;

            case "TidalData":
               TidalData = (TidalTrackData)value;
               return;

            case "TrackFormat":
               this.TrackFormat = (TrackFormat)value;
               return;

            case "TrackGain":
               TrackGain = (double)value;
               return;

            case "TrackPeak":
               TrackPeak = (double)value;
               return;

            case "Popularity":
               Popularity = (double)value;
               return;

            case "Weight":
               Weight = (double)value;
               return;

            case "Isrc":
               Isrc = (string)value;
               return;

            // Unknown names are not an error: they are kept in the dynamic message, created here
            // on first need, so they survive Clone and are written out by the writer-based
            // Serialize. The binary Serialize does not include them.
            default:
               if (_dynamicmessage == null) {
                  _dynamicmessage = new DynamicMessage();
               }
               _dynamicmessage.SetField(name, value);
               return;
         }
      }

      public object Clone()
      {
         // Builds a copy that shares nothing mutable. Value fields and strings are copied by
         // assignment, which is enough because strings are immutable; lists are refilled element
         // by element; and each Credit and nested object is cloned through its own Clone.
         TrackLite obj = new TrackLite();
         obj.TrackId = TrackId;
         obj.ZalsabexTrackId = ZalsabexTrackId;
         foreach ( Sooid value in _SourceTrackIds ) {
             // Adds into the new object's own list through its getter, which returns the live
             // list, so no intermediate copy is made.
             obj.SourceTrackIds.Add( value );
         }
         obj.ZalsabexRecordingId = ZalsabexRecordingId;
         obj.AlbumId = AlbumId;
         obj.TrackNumber = TrackNumber;
         obj.MediaNumber = MediaNumber;
         obj.MediaCount = MediaCount;
         obj.Title = Title;
         obj.Version = Version;
         obj.LengthSeconds = LengthSeconds;
         obj.PartName = PartName;
         obj.SectionName = SectionName;
         foreach ( Credit value in _Credits ) {
             // Each Credit is cloned, so editing a credit in the copy leaves the original
             // untouched.
             obj.Credits.Add( (Credit) value.Clone() );
         }
         obj.LyricsId = LyricsId;
         obj.HasLyrics = HasLyrics;
         obj.HasLRC = HasLRC;
         obj.IsPick = IsPick;
         obj.IsPerformerPick = IsPerformerPick;
         obj.IsLive = IsLive;
         obj.ContainsExplicitContent = ContainsExplicitContent;
         obj.PerformanceId = PerformanceId;
         obj.PerformanceLocation = PerformanceLocation;
         // Nested objects are cloned only when present; otherwise the copy keeps its null default.
         if (_PerformanceDates != null) {
            obj.PerformanceDates = (PerformanceDates)this.PerformanceDates.Clone();
         }
         obj.IsStreamable = IsStreamable;
         if (_TidalData != null) {
            obj.TidalData = (TidalTrackData)TidalData.Clone();
         }
         if (_TrackFormat != null) {
            obj.TrackFormat = (TrackFormat)this.TrackFormat.Clone();
         }
         obj.TrackGain = TrackGain;
         obj.TrackPeak = TrackPeak;
         obj.Popularity = Popularity;
         obj.Weight = Weight;
         obj.Isrc = Isrc;

         // The ability to add arbitrary fields.
         if (_dynamicmessage != null) {
            // Unknown fields set by name are cloned too, so the copy writes them out the same way
            // the original would.
            obj._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone();
         }

         return obj;
      }

      public void Serialize(IMessageWriter writer) {
         // Emits fields by name in declaration order. TrackId, AlbumId and Title are written
         // unconditionally, while nullable fields holding no value are skipped entirely, so an
         // absent optional field produces no output rather than a null entry. Each list is
         // bracketed by BeginArray and EndArray even when empty, and every element is written
         // under the list's own name.
         writer.WriteField("TrackId", _TrackId);
         if (_ZalsabexTrackId.HasValue) {
            writer.WriteField("ZalsabexTrackId", _ZalsabexTrackId.Value);
         }
         writer.BeginArray("SourceTrackIds");
         foreach ( var value in _SourceTrackIds ) {
            writer.WriteField("SourceTrackIds", value);
         }
         writer.EndArray("SourceTrackIds");
         if (_ZalsabexRecordingId.HasValue) {
            writer.WriteField("ZalsabexRecordingId", _ZalsabexRecordingId.Value);
         }
         writer.WriteField("AlbumId", _AlbumId);
         if (_TrackNumber.HasValue) {
            writer.WriteField("TrackNumber", _TrackNumber.Value);
         }
         if (_MediaNumber.HasValue) {
            writer.WriteField("MediaNumber", _MediaNumber.Value);
         }
         if (_MediaCount.HasValue) {
            writer.WriteField("MediaCount", _MediaCount.Value);
         }
         // Title is written even when null; rejecting a missing Title is left to Validate.
         writer.WriteField("Title", _Title);
         if (_Version != null) {
            writer.WriteField("Version", _Version);
         }
         if (_LengthSeconds.HasValue) {
            writer.WriteField("LengthSeconds", _LengthSeconds.Value);
         }
         if (_PartName != null) {
            writer.WriteField("PartName", _PartName);
         }
         if (_SectionName != null) {
            writer.WriteField("SectionName", _SectionName);
         }
         writer.BeginArray("Credits");
         foreach ( var value in _Credits ) {
            // Credits use WriteObject rather than WriteField because each element is a nested
            // message with its own fields.
            writer.WriteObject("Credits", value);
         }
         writer.EndArray("Credits");
         if (_LyricsId.HasValue) {
            writer.WriteField("LyricsId", _LyricsId.Value);
         }
         if (_HasLyrics.HasValue) {
            writer.WriteField("HasLyrics", _HasLyrics.Value);
         }
         if (_HasLRC.HasValue) {
            writer.WriteField("HasLRC", _HasLRC.Value);
         }
         if (_IsPick.HasValue) {
            writer.WriteField("IsPick", _IsPick.Value);
         }
         if (_IsPerformerPick.HasValue) {
            writer.WriteField("IsPerformerPick", _IsPerformerPick.Value);
         }
         if (_IsLive.HasValue) {
            writer.WriteField("IsLive", _IsLive.Value);
         }
         if (_ContainsExplicitContent.HasValue) {
            writer.WriteField("ContainsExplicitContent", _ContainsExplicitContent.Value);
         }
         if (_PerformanceId.HasValue) {
            writer.WriteField("PerformanceId", _PerformanceId.Value);
         }
         if (_PerformanceLocation != null) {
            writer.WriteField("PerformanceLocation", _PerformanceLocation);
         }
         if (_PerformanceDates != null) {
            writer.WriteObject("PerformanceDates", _PerformanceDates);
         }
         if (_IsStreamable.HasValue) {
            writer.WriteField("IsStreamable", _IsStreamable.Value);
         }
         if (_TidalData != null) {
            writer.WriteObject("TidalData", _TidalData);
         }
         if (_TrackFormat != null) {
            writer.WriteObject("TrackFormat", _TrackFormat);
         }
         if (_TrackGain.HasValue) {
            writer.WriteField("TrackGain", _TrackGain.Value);
         }
         if (_TrackPeak.HasValue) {
            writer.WriteField("TrackPeak", _TrackPeak.Value);
         }
         if (_Popularity.HasValue) {
            writer.WriteField("Popularity", _Popularity.Value);
         }
         if (_Weight.HasValue) {
            writer.WriteField("Weight", _Weight.Value);
         }
         if (_Isrc != null) {
            writer.WriteField("Isrc", _Isrc);
         }

         // Dynamic fields come after all declared fields.
         if (_dynamicmessage != null) {
            _dynamicmessage.Serialize(writer);
         }
      }

      public IMessage MakeObjectField(string name) {
         // Counterpart of SetField for nested messages: it creates the empty child, attaches it
         // and returns it so the caller can fill it in place. For Credits a new element is
         // appended on each call; for the single-object fields any existing child is replaced by
         // the fresh one and its contents are dropped.
         switch ( name ) {
            case "Credits":
               Credit obj1 = new Credit();
               _Credits.Add(obj1);
               return obj1;
            case "PerformanceDates":
               _PerformanceDates = new PerformanceDates();
               return _PerformanceDates;
            case "TidalData":
               _TidalData = new TidalTrackData();
               return _TidalData;
            case "TrackFormat":
               _TrackFormat = new TrackFormat();
               return _TrackFormat;
            default:
               // Unknown names create the dynamic message lazily, as SetField does, and hand
               // creation of the child to it.
               if (_dynamicmessage == null) {
                  _dynamicmessage = new DynamicMessage();
               }
               return _dynamicmessage.MakeObjectField(name);
         }
      }

      public void Validate(string prefix) {
         // Checks the required fields in a fixed order and throws FormatException at the first one
         // missing, then recurses into each Credit and each nested object that is present. The
         // prefix is a path used only in error messages.
         if ((_setFlag0 & 0x1) == 0) {
            throw new FormatException(System.String.Format("Non-nullable field {0}/TrackId is missing", prefix));
         }
         if ((_setFlag0 & 0x2) == 0) {
            throw new FormatException(System.String.Format("Non-nullable field {0}/AlbumId is missing", prefix));
         }
         // Title has no flag bit because a string can be null, so null marks it missing; an empty
         // string passes.
         if (_Title == null) {
            throw new FormatException(System.String.Format("Non-nullable field {0}/Title is missing", prefix));
         }
         // Validate each item of a sequence.
         int _Credits_index = 0;
         foreach ( var value in _Credits ) {
            // With prefix "/Track", the second credit (index 1) is validated under
            // "/Track[1]/Credits", with the index placed before the field name; the nested objects
            // below get "/Track/PerformanceDates" and similar, with no index.
            value.Validate(prefix + "["+ _Credits_index + "]/Credits");
            _Credits_index++;
         }
         if (_PerformanceDates != null) {
            _PerformanceDates.Validate(prefix + "/PerformanceDates");
         }
         if (_TidalData != null) {
            _TidalData.Validate(prefix + "/TidalData");
         }
         if (_TrackFormat != null) {
            _TrackFormat.Validate(prefix + "/TrackFormat");
         }
      }
      /// <summary>
      /// Reset all fields of the message to the initial values.
      /// </summary>
      public void Clear() {
         // Lists are cleared in place rather than replaced, so a reference obtained earlier
         // through a getter is still the same object and now sees it empty. Resetting the mask to
         // 0 makes Validate treat TrackId and AlbumId as missing again until they are reassigned,
         // and dropping the dynamic message discards any unknown fields.
         _TrackId = default(Sooid);
         _ZalsabexTrackId = null;
         _SourceTrackIds.Clear();
         _ZalsabexRecordingId = null;
         _AlbumId = default(Sooid);
         _TrackNumber = null;
         _MediaNumber = null;
         _MediaCount = null;
         _Title = null;
         _Version = null;
         _LengthSeconds = null;
         _PartName = null;
         _SectionName = null;
         _Credits.Clear();
         _LyricsId = null;
         _HasLyrics = null;
         _HasLRC = null;
         _IsPick = null;
         _IsPerformerPick = null;
         _IsLive = null;
         _ContainsExplicitContent = null;
         _PerformanceId = null;
         _PerformanceLocation = null;
         _PerformanceDates = null;
         _IsStreamable = null;
         _TidalData = null;
         _TrackFormat = null;
         _TrackGain = null;
         _TrackPeak = null;
         _Popularity = null;
         _Weight = null;
         _Isrc = null;
         _setFlag0 = 0;
         _dynamicmessage = null;
      }

      /// <summary> Singleton pattern from http://msdn.microsoft.com/en-us/library/ff650316.aspx
      /// This version is thread safe.
      /// </summary>
      internal class Singleton 
      { 
         /// <summary>
         /// The private constructor keeps Singleton from being instantiated; the class only holds
         /// the static Instance.
         /// </summary>
         Singleton() { }

         /// <summary>
         /// Created once, when the nested class is first initialised. The field is not readonly, so
         /// Empty returns whatever Instance currently refers to.
         /// </summary>
         public static TrackLite Instance = new TrackLite();
      } 



   }
}
