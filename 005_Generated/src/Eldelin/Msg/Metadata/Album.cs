/*
 * Holds album metadata and moves it between two forms: a positional binary form and a named-field
 * form. Serialize(Stream) and Deserialize(byte[], ref int) write and read every declared field in
 * one fixed order with no names or tags, so the two methods must stay in step. On the named path,
 * Serialize(IMessageWriter) emits fields by name. SetField and MakeObjectField rebuild an instance
 * one field or nested object at a time, and any name they do not recognise goes to a lazily
 * created DynamicMessage. Validate enforces the three required fields and recurses into nested
 * objects, Clone makes a deep copy, and Clear resets the declared fields in place.
 */
using Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Eldelin.Msg.Metadata {
	/// <summary>
	/// Each property is backed by a private field. A null reference or an empty nullable value
	/// marks an absent optional field, and the named serializer, Clone and Validate check for it
	/// before touching the field.
	/// </summary>
	public class Album: IBinaryMessage, IMessage, ICloneable {

		/// <summary>
		/// Stores fields whose names this class does not declare. It stays null until SetField or
		/// MakeObjectField creates it, and EnumHelper.SetFieldParse also receives it by reference.
		/// Clone deep-copies it and Serialize(IMessageWriter) replays it last, but the binary
		/// Serialize does not write it.
		/// </summary>
		private DynamicMessage _dynamicmessage;

		/// <summary>
		/// Presence bits for the two required Sooid fields: the AlbumId setter sets 0x1 and the
		/// MainPerformerId setter sets 0x2. Validate reads these bits, not the Sooid values, to
		/// decide whether the fields were set. Writing _AlbumId or _MainPerformerId directly leaves
		/// the bits unchanged.
		/// </summary>
		private uint _setFlag0 = 0;
		private Sooid _AlbumId;
		private Sooid? _ZalsabexReleaseId;
		/// <summary>
		/// List fields start as empty lists rather than null. Getters, Clone, Clear and both
		/// serializers can therefore iterate them without null checks.
		/// </summary>
		private List<Sooid> _SourceAlbumIds = new List<Sooid>();
		private Sooid? _ZalsabexAlbumId;
		private AlbumType? _Type;
		/// <summary>
		/// Title is required: Validate throws if it is null, and the binary form writes it with the
		/// non-optional WriteString.
		/// </summary>
		private string _Title;
		private string _PerformedBy;
		private string _LastFirstPerformedBySortKey;
		private List<Sooid> _AllMainPerformerIds = new List<Sooid>();
		private List<Sooid> _MainPerformerIds = new List<Sooid>();
		/// <summary>
		/// Required like AlbumId. Its presence is tracked by bit 0x2 of _setFlag0, not by
		/// nullability.
		/// </summary>
		private Sooid _MainPerformerId;
		private bool? _IsCompilation;
		private bool? _IsCastRecording;
		private bool? _IsLive;
		private bool? _IsBootleg;
		private bool? _IsDJMix;
		private bool? _IsKaraoke;
		private bool? _IsBoxSet;
		private bool? _IsVideo;
		private bool? _ContainsExplicitContent;
		/// <summary>
		/// Common.DateTime fields are references, and null means absent. Clone, Validate and
		/// Serialize(IMessageWriter) skip them when null.
		/// </summary>
		private Common.DateTime _OriginalReleaseDate;
		private Common.DateTime _RecordingStartDate;
		private Common.DateTime _RecordingEndDate;
		private int? _Rating;
		private int? _SoundRating;
		private int? _PerformanceRating;
		private bool? _IsPick;
		private Review _Review;
		private List<string> _Genres = new List<string>();
		private List<Credit> _Credits = new List<Credit>();
		private List<string> _Labels = new List<string>();
		private List<Image> _Images = new List<Image>();
		private List<AlbumRelationship> _Relationships = new List<AlbumRelationship>();
		private string _SparsCode;
		private Common.DateTime _ReleaseDate;
		private ReleaseMediaFormat? _ReleaseMediaFormat;
		private string _ReleaseTitle;
		private string _ReleaseProductCode;
		private string _ReleaseCountry;
		private string _ReleaseCatalogNumber;
		private AlbumFormat _AlbumFormat;
		private int? _TrackCount;
		private long? _ContentHash;
		private long? _Timestamp;
		/// <summary>
		/// Declared only as IMessage, so MakeObjectField cannot build it, and Clone needs the
		/// runtime object to implement ICloneable.
		/// </summary>
		private IMessage _UserData;
		private double? _Popularity;
		private double? _Weight;
		private List<LocalizedText> _LocalizedTitle = new List<LocalizedText>();
		private List<LocalizedText> _LocalizedAlbumArtist = new List<LocalizedText>();

		/// <summary>
		/// Leaves optional fields null, lists empty and both presence bits clear. A new instance
		/// therefore fails Validate until AlbumId, Title and MainPerformerId are assigned.
		/// </summary>
		public Album()
		{
		}

		/// <summary>
		/// Constant identifier reported for this message type. It is virtual so a derived class can
		/// report its own.
		/// </summary>
		public virtual int TypeId {
			get {
				return 1;
			}
		}

		public virtual int SchemaId {
			get {
				return 2;
			}
		}

		/// <summary>
		/// Returns one instance created once and shared by every caller. It is an ordinary mutable
		/// Album, so a change made through Empty is visible to everyone who reads it.
		/// </summary>
		public static Album Empty
		{
			get
			{
				return Singleton.Instance;
			}
		}

		/// <summary>
		/// Nested holder for the shared instance. Its private constructor prevents anyone from
		/// instantiating the holder itself.
		/// </summary>
		internal class Singleton {
			private Singleton() {

			}
			public static Album Instance = new Album();
		}

		/// <summary>
		/// Uses the runtime type, so an instance of a derived class reports the derived type's full
		/// name.
		/// </summary>
		public string MessageTypeName {
			[DebuggerNonUserCode]
			get {
				return GetType().FullName;
			}
		}

		
		/// <summary>
		/// The setter also records presence in bit 0x1, which Validate requires. The getter returns
		/// the stored value whether or not it was ever set.
		/// </summary>
		public Sooid AlbumId {
			get {
				return this._AlbumId;
			}
			set {
				this._AlbumId = value;
				this._setFlag0 |= 0x1;
			}
		}
		
		public Sooid? ZalsabexReleaseId {
			get {
				return this._ZalsabexReleaseId;
			}
			set {
				this._ZalsabexReleaseId = value;
			}
		}

		/// <summary>
		/// The getter returns the live list, so Add or Clear on it changes this message directly.
		/// The setter copies the given sequence into a new list, so later changes to the source do
		/// not leak in. A null value throws from the List constructor.
		/// </summary>
		public IList<Sooid> SourceAlbumIds {
			get {
				return this._SourceAlbumIds;
			}
			set {
				this._SourceAlbumIds = new List<Sooid>(value);
			}
		}

		public Sooid? ZalsabexAlbumId {
			get {
				return this._ZalsabexAlbumId;
			}
			set {
				this._ZalsabexAlbumId = value;
			}
		}

		public AlbumType? Type {
			get {
				return this._Type;
			}
			set {
				this._Type = value;
			}
		}

		public string Title {
			get {
				return this._Title;
			}
			set {
				this._Title = value;
			}
		}

		public string PerformedBy {
			get {
				return this._PerformedBy;
			}
			set {
				this._PerformedBy = value;
			}
		}

		public string LastFirstPerformedBySortKey {
			get {
				return this._LastFirstPerformedBySortKey;
			}
			set {
				this._LastFirstPerformedBySortKey = value;
			}
		}

		public IList<Sooid> AllMainPerformerIds {
			get {
				return this._AllMainPerformerIds;
			}
			set {
				this._AllMainPerformerIds = new List<Sooid>(value);
			}
		}

		public IList<Sooid> MainPerformerIds {
			get {
				return this._MainPerformerIds;
			}
			set {
				this._MainPerformerIds = new List<Sooid>(value);
			}
		}

		/// <summary>
		/// The setter also sets bit 0x2 of _setFlag0, the presence marker Validate checks for this
		/// required field.
		/// </summary>
		public Sooid MainPerformerId {
			get {
				return this._MainPerformerId;
			}
			set {
				this._MainPerformerId = value;
				this._setFlag0 |= 0x2;
			}
		}

		public bool? IsCompilation {
			get {
				return this._IsCompilation;
			}
			set {
				this._IsCompilation = value;
			}
		}

		public bool? IsCastRecording {
			get {
				return this._IsCastRecording;
			}
			set {
				this._IsCastRecording = value;
			}
		}

		public bool? IsLive {
			get {
				return this._IsLive;
			}
			set {
				this._IsLive = value;
			}
		}

		public bool? IsBootleg {
			get {
				return this._IsBootleg;
			}
			set {
				this._IsBootleg = value;
			}
		}

		public bool? IsDJMix {
			get {
				return this._IsDJMix;
			}
			set {
				this._IsDJMix = value;
			}
		}

		public bool? IsKaraoke {
			get {
				return this._IsKaraoke;
			}
			set {
				this._IsKaraoke = value;
			}
		}

		public bool? IsBoxSet {
			get {
				return this._IsBoxSet;
			}
			set {
				this._IsBoxSet = value;
			}
		}

		public bool? IsVideo {
			get {
				return this._IsVideo;
			}
			set {
				this._IsVideo = value;
			}
		}

		public bool? ContainsExplicitContent {
			get {
				return this._ContainsExplicitContent;
			}
			set {
				this._ContainsExplicitContent = value;
			}
		}

		public Common.DateTime OriginalReleaseDate {
			get {
				return this._OriginalReleaseDate;
			}
			set {
				this._OriginalReleaseDate = value;
			}
		}

		public Common.DateTime RecordingStartDate {
			get {
				return this._RecordingStartDate;
			}
			set {
				this._RecordingStartDate = value;
			}
		}

		public Common.DateTime RecordingEndDate {
			get {
				return this._RecordingEndDate;
			}
			set {
				this._RecordingEndDate = value;
			}
		}

		public int? Rating {
			get {
				return this._Rating;
			}
			set {
				this._Rating = value;
			}
		}

		public int? SoundRating {
			get {
				return this._SoundRating;
			}
			set {
				this._SoundRating = value;
			}
		}

		public int? PerformanceRating {
			get {
				return this._PerformanceRating;
			}
			set {
				this._PerformanceRating = value;
			}
		}

		public bool? IsPick {
			get {
				return this._IsPick;
			}
			set {
				this._IsPick = value;
			}
		}

		public Review Review {
			get {
				return this._Review;
			}
			set {
				this._Review = value;
			}
		}

		public IList<string> Genres {
			get {
				return this._Genres;
			}
			set {
				this._Genres = new List<string>(value);
			}
		}

		public IList<Credit> Credits {
			get {
				return this._Credits;
			}
			set {
				this._Credits = new List<Credit>(value);
			}
		}

		public IList<string> Labels {
			get {
				return this._Labels;
			}
			set {
				this._Labels = new List<string>(value);
			}
		}

		public IList<Image> Images {
			get {
				return this._Images;
			}
			set {
				this._Images = new List<Image>(value);
			}
		}

		public IList<AlbumRelationship> Relationships {
			get {
				return this._Relationships;
			}
			set {
				this._Relationships = new List<AlbumRelationship>(value);
			}
		}

		public string SparsCode {
			get {
				return this._SparsCode;
			}
			set {
				this._SparsCode = value;
			}
		}

		public Common.DateTime ReleaseDate {
			get {
				return this._ReleaseDate;
			}
			set {
				this._ReleaseDate = value;
			}
		}

		public ReleaseMediaFormat? ReleaseMediaFormat {
			get {
				return this._ReleaseMediaFormat;
			}
			set {
				this._ReleaseMediaFormat = value;
			}
		}

		public string ReleaseTitle {
			get {
				return this._ReleaseTitle;
			}
			set {
				this._ReleaseTitle = value;
			}
		}

		public string ReleaseProductCode {
			get {
				return this._ReleaseProductCode;
			}
			set {
				this._ReleaseProductCode = value;
			}
		}

		public string ReleaseCountry {
			get {
				return this._ReleaseCountry;
			}
			set {
				this._ReleaseCountry = value;
			}
		}

		public string ReleaseCatalogNumber {
			get {
				return this._ReleaseCatalogNumber;
			}
			set {
				this._ReleaseCatalogNumber = value;
			}
		}

		public AlbumFormat AlbumFormat {
			get {
				return this._AlbumFormat;
			}
			set {
				this._AlbumFormat = value;
			}
		}

		public int? TrackCount {
			get {
				return this._TrackCount;
			}
			set {
				this._TrackCount = value;
			}
		}

		public long? ContentHash {
			get {
				return this._ContentHash;
			}
			set {
				this._ContentHash = value;
			}
		}

		public long? Timestamp {
			get {
				return this._Timestamp;
			}
			set {
				this._Timestamp = value;
			}
		}

		public IMessage UserData {
			get {
				return this._UserData;
			}
			set {
				this._UserData = value;
			}
		}

		public double? Popularity {
			get {
				return this._Popularity;
			}
			set {
				this._Popularity = value;
			}
		}

		public double? Weight {
			get {
				return this._Weight;
			}
			set {
				this._Weight = value;
			}
		}

		public IList<LocalizedText> LocalizedTitle {
			get {
				return this._LocalizedTitle;
			}
			set {
				this._LocalizedTitle = new List<LocalizedText>(value);
			}
		}

		public IList<LocalizedText> LocalizedAlbumArtist {
			get {
				return this._LocalizedAlbumArtist;
			}
			set {
				this._LocalizedAlbumArtist = new List<LocalizedText>(value);
			}
		}


		/// <summary>
		/// Writes every field positionally in declaration order with no names. Adding, removing or
		/// reordering a write here without mirroring it in Deserialize shifts every later read.
		/// Required fields use the plain writers and optional ones the WriteOptional variants.
		/// Lists are passed to the array writers unconditionally.
		/// </summary>
		public virtual void Serialize(Stream s) {
			BinaryMessageUtils.WriteSooid(AlbumId, s);
			BinaryMessageUtils.WriteOptionalSooid(ZalsabexReleaseId, s);
			BinaryMessageUtils.WriteSooidArray(SourceAlbumIds, s);
			BinaryMessageUtils.WriteOptionalSooid(ZalsabexAlbumId, s);
			
			// Enums are written as nullable integers: null stays null, and otherwise the
			// underlying numeric value is written. Renumbering AlbumType members therefore changes
			// the binary value.
			BinaryMessageUtils.WriteOptionalInteger((int?)(this.Type), s);
			BinaryMessageUtils.WriteString(Title, s);
			BinaryMessageUtils.WriteOptionalString(PerformedBy, s);
			BinaryMessageUtils.WriteOptionalString(LastFirstPerformedBySortKey, s);
			BinaryMessageUtils.WriteSooidArray(AllMainPerformerIds, s);
			BinaryMessageUtils.WriteSooidArray(MainPerformerIds, s);
			BinaryMessageUtils.WriteSooid(MainPerformerId, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsCompilation, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsCastRecording, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsLive, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsBootleg, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsDJMix, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsKaraoke, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsBoxSet, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsVideo, s);
			BinaryMessageUtils.WriteOptionalBoolean(ContainsExplicitContent, s);
			BinaryMessageUtils.WriteOptionalObject(OriginalReleaseDate, s);
			BinaryMessageUtils.WriteOptionalObject(RecordingStartDate, s);
			BinaryMessageUtils.WriteOptionalObject(RecordingEndDate, s);
			BinaryMessageUtils.WriteOptionalInteger(Rating, s);
			BinaryMessageUtils.WriteOptionalInteger(SoundRating, s);
			BinaryMessageUtils.WriteOptionalInteger(PerformanceRating, s);
			BinaryMessageUtils.WriteOptionalBoolean(IsPick, s);
			// Nested objects are passed as they are, null included. Unlike
			// Serialize(IMessageWriter), this method makes no null check of its own.
			BinaryMessageUtils.WriteOptionalObject(this.Review, s);
			BinaryMessageUtils.WriteStringArray(Genres, s);
			BinaryMessageUtils.WriteObjectArray<Credit>(Credits, s);
			BinaryMessageUtils.WriteStringArray(Labels, s);
			BinaryMessageUtils.WriteObjectArray<Image>(Images, s);
			BinaryMessageUtils.WriteObjectArray<AlbumRelationship>(Relationships, s);
			BinaryMessageUtils.WriteOptionalString(SparsCode, s);
			BinaryMessageUtils.WriteOptionalObject(ReleaseDate, s);
			
			// Same nullable-integer encoding as Type.
			BinaryMessageUtils.WriteOptionalInteger((int?)(this.ReleaseMediaFormat), s);
			BinaryMessageUtils.WriteOptionalString(ReleaseTitle, s);
			BinaryMessageUtils.WriteOptionalString(ReleaseProductCode, s);
			BinaryMessageUtils.WriteOptionalString(ReleaseCountry, s);
			BinaryMessageUtils.WriteOptionalString(ReleaseCatalogNumber, s);
			BinaryMessageUtils.WriteOptionalObject(this.AlbumFormat, s);
			BinaryMessageUtils.WriteOptionalInteger(TrackCount, s);
			BinaryMessageUtils.WriteOptionalLong(ContentHash, s);
			BinaryMessageUtils.WriteOptionalLong(Timestamp, s);
			// UserData is declared only as IMessage, so it uses WriteOptionalMessage, which
			// Deserialize mirrors with ReadOptionalMessage.
			BinaryMessageUtils.WriteOptionalMessage(UserData, s);
			BinaryMessageUtils.WriteOptionalDouble(Popularity, s);
			BinaryMessageUtils.WriteOptionalDouble(Weight, s);
			BinaryMessageUtils.WriteObjectArray<LocalizedText>(LocalizedTitle, s);
			BinaryMessageUtils.WriteObjectArray<LocalizedText>(LocalizedAlbumArtist, s);
		}

		/// <summary>
		/// Reads fields in the order Serialize(Stream) wrote them, starting at pos. Each read
		/// advances pos, so on return pos points just past the album's data. Values go through the
		/// property setters, so AlbumId and MainPerformerId set their presence bits. The list
		/// setters replace the current lists with copies of what was read rather than appending to
		/// them.
		/// </summary>
		public virtual void Deserialize(byte[] r, ref int pos) {
			AlbumId = BinaryMessageUtils.ReadSooid(r, ref pos);
			ZalsabexReleaseId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
			SourceAlbumIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
			ZalsabexAlbumId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
			
			{
				// An absent value stays null. A present integer is cast to AlbumType even if no
				// member has that number, because C# enum casts do not check range.
				int? e = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
				Type = (e.HasValue) ? (AlbumType?)e.Value : null;
			}
			// Uses the non-optional reader to mirror WriteString in Serialize.
			Title = BinaryMessageUtils.ReadString(r, ref pos);
			PerformedBy = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			LastFirstPerformedBySortKey = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			AllMainPerformerIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
			MainPerformerIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
			MainPerformerId = BinaryMessageUtils.ReadSooid(r, ref pos);
			IsCompilation = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsCastRecording = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsLive = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsBootleg = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsDJMix = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsKaraoke = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsBoxSet = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			IsVideo = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			ContainsExplicitContent = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			// ReadOptionalObject returns an object, so each result is cast to the declared type.
			// Each nested type is always read with the same type name string and integer pair, and
			// a new field of that type should reuse those values.
			OriginalReleaseDate = (Common.DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
			RecordingStartDate = (Common.DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
			RecordingEndDate = (Common.DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
			Rating = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
			SoundRating = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
			PerformanceRating = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
			IsPick = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
			this.Review = (Review)BinaryMessageUtils.ReadOptionalObject(2, 25, "Eldelin.Msg.Metadata.Review", r, ref pos);
			Genres = BinaryMessageUtils.ReadStringArray(r, ref pos);
			Credits = BinaryMessageUtils.ReadObjectArray<Credit>(2, 4, "Eldelin.Msg.Metadata.Credit", r, ref pos);
			Labels = BinaryMessageUtils.ReadStringArray(r, ref pos);
			Images = BinaryMessageUtils.ReadObjectArray<Image>(2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos);
			Relationships = BinaryMessageUtils.ReadObjectArray<AlbumRelationship>(2, 7, "Eldelin.Msg.Metadata.AlbumRelationship", r, ref pos);
			SparsCode = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			ReleaseDate = (Common.DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
			
			{
				// Same decoding as Type: null stays null, and any other integer is cast to
				// ReleaseMediaFormat without a range check.
				int? e = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
				this.ReleaseMediaFormat = (e.HasValue) ? (ReleaseMediaFormat?)e.Value : null;
			}
			ReleaseTitle = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			ReleaseProductCode = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			ReleaseCountry = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			ReleaseCatalogNumber = BinaryMessageUtils.ReadOptionalString(r, ref pos);
			this.AlbumFormat = (AlbumFormat)BinaryMessageUtils.ReadOptionalObject(2, 36, "Eldelin.Msg.Metadata.AlbumFormat", r, ref pos);
			TrackCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
			ContentHash = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
			Timestamp = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
			UserData = BinaryMessageUtils.ReadOptionalMessage(r, ref pos);
			Popularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
			Weight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
			LocalizedTitle = BinaryMessageUtils.ReadObjectArray<LocalizedText>(2, 40, "Eldelin.Msg.Metadata.LocalizedText", r, ref pos);
			LocalizedAlbumArtist = BinaryMessageUtils.ReadObjectArray<LocalizedText>(2, 40, "Eldelin.Msg.Metadata.LocalizedText", r, ref pos);
		}

		/// <summary>
		/// Formatting is delegated entirely to StringMessageWriter.MessageToStringForLog.
		/// </summary>
		public override string ToString() {
			return StringMessageWriter.MessageToStringForLog(this);
		}

		/// <summary>
		/// Sets one field by name. The first character of the name selects a case, then exact
		/// string comparisons select the field. A null name throws NullReferenceException and an
		/// empty one IndexOutOfRangeException. For a list field each call appends one element, so
		/// three Genres take three calls. Values are unboxed with direct casts, so the boxed type
		/// must match exactly; a boxed long for Rating throws InvalidCastException.
		/// </summary>
		public void SetField(string name, object value) {

			switch (name[0]) {

			case 'A':
				
				if (name == "AlbumId") {
					Sooid AlbumId = (Sooid)value;

					this.AlbumId = AlbumId;
					return;
				}

				// List fields append rather than replace, and the value must be a single Sooid,
				// not a collection.
				if (name == "AllMainPerformerIds") {
					Sooid AllMainPerformerIds = (Sooid)value;
					_AllMainPerformerIds.Add(AllMainPerformerIds);
					return;
				}

				if (name == "AlbumFormat") {
					AlbumFormat AlbumFormat = (AlbumFormat)value;
					this.AlbumFormat = AlbumFormat;
					return;
				}
				break;

			case 'R':
				
				if (name == "ZalsabexReleaseId") {
					Sooid ZalsabexReleaseId = (Sooid)value;
					this.ZalsabexReleaseId = ZalsabexReleaseId;
					return;
				}

				if (name == "ZalsabexAlbumId") {
					Sooid ZalsabexAlbumId = (Sooid)value;
					this.ZalsabexAlbumId = ZalsabexAlbumId;
					return;
				}

				if (name == "RecordingStartDate") {
					Common.DateTime RecordingStartDate = (Common.DateTime)value;
					this.RecordingStartDate = RecordingStartDate;
					return;
				}

				if (name == "RecordingEndDate") {
					Common.DateTime RecordingEndDate = (Common.DateTime)value;
					this.RecordingEndDate = RecordingEndDate;
					return;
				}

				// The value must be a boxed int, which then converts implicitly to int? for the
				// property.
				if (name == "Rating") {
					int Rating = (int)value;
					this.Rating = Rating;
					return;
				}

				if (name == "Review") {
					Review Review = (Review)value;
					this.Review = Review;
					return;
				}

				if (name == "Relationships") {
					AlbumRelationship Relationships = (AlbumRelationship)value;
					_Relationships.Add(Relationships);
					return;
				}

				if (name == "ReleaseDate") {
					Common.DateTime ReleaseDate = (Common.DateTime)value;
					this.ReleaseDate = ReleaseDate;
					return;
				}

				if (name == "ReleaseMediaFormat") {
					// Enum fields go through EnumHelper.SetFieldParse, and its result is cast to
					// ReleaseMediaFormat. The helper receives _dynamicmessage by reference, so it
					// may create or change it.
					ReleaseMediaFormat ReleaseMediaFormat = (ReleaseMediaFormat)Messaging.EnumHelper.SetFieldParse(name, typeof(ReleaseMediaFormat), value, ref _dynamicmessage);
					this.ReleaseMediaFormat = ReleaseMediaFormat;
					return;
				}

				if (name == "ReleaseTitle") {
					string ReleaseTitle = (string)value;
					this.ReleaseTitle = ReleaseTitle;
					return;
				}

				if (name == "ReleaseProductCode") {
					string ReleaseProductCode = (string)value;
					this.ReleaseProductCode = ReleaseProductCode;
					return;
				}

				if (name == "ReleaseCountry") {
					string ReleaseCountry = (string)value;
					this.ReleaseCountry = ReleaseCountry;
					return;
				}

				if (name == "ReleaseCatalogNumber") {
					string ReleaseCatalogNumber = (string)value;
					this.ReleaseCatalogNumber = ReleaseCatalogNumber;
					return;
				}
				break;

			case 'S':
				
				if (name == "SourceAlbumIds") {
					Sooid SourceAlbumIds = (Sooid)value;
					_SourceAlbumIds.Add(SourceAlbumIds);
					return;
				}

				if (name == "SoundRating") {
					int SoundRating = (int)value;
					this.SoundRating = SoundRating;
					return;
				}

				if (name == "SparsCode") {
					string SparsCode = (string)value;
					this.SparsCode = SparsCode;
					return;
				}
				break;

			case 'T':
				
				if (name == "Type") {
					// Parsed through the same EnumHelper path as ReleaseMediaFormat.
					AlbumType Type = (AlbumType)Messaging.EnumHelper.SetFieldParse(name, typeof(AlbumType), value, ref _dynamicmessage);
					this.Type = Type;
					return;
				}

				if (name == "Title") {
					string Title = (string)value;
					this.Title = Title;
					return;
				}

				if (name == "TrackCount") {
					int TrackCount = (int)value;
					this.TrackCount = TrackCount;
					return;
				}

				if (name == "Timestamp") {
					long Timestamp = (long)value;
					this.Timestamp = Timestamp;
					return;
				}
				break;

			case 'P':
				
				if (name == "PerformedBy") {
					string PerformedBy = (string)value;
					this.PerformedBy = PerformedBy;
					return;
				}

				if (name == "PerformanceRating") {
					int PerformanceRating = (int)value;
					this.PerformanceRating = PerformanceRating;
					return;
				}

				if (name == "Popularity") {
					double Popularity = (double)value;
					this.Popularity = Popularity;
					return;
				}
				break;

			case 'L':
				
				if (name == "LastFirstPerformedBySortKey") {
					string LastFirstPerformedBySortKey = (string)value;
					this.LastFirstPerformedBySortKey = LastFirstPerformedBySortKey;
					return;
				}

				if (name == "Labels") {
					string Labels = (string)value;
					_Labels.Add(Labels);
					return;
				}

				if (name == "LocalizedTitle") {
					LocalizedText LocalizedTitle = (LocalizedText)value;
					_LocalizedTitle.Add(LocalizedTitle);
					return;
				}

				if (name == "LocalizedAlbumArtist") {
					LocalizedText LocalizedAlbumArtist = (LocalizedText)value;
					_LocalizedAlbumArtist.Add(LocalizedAlbumArtist);
					return;
				}
				break;

			case 'M':
				
				if (name == "MainPerformerIds") {
					Sooid MainPerformerIds = (Sooid)value;
					_MainPerformerIds.Add(MainPerformerIds);
					return;
				}

				if (name == "MainPerformerId") {
					Sooid MainPerformerId = (Sooid)value;
					this.MainPerformerId = MainPerformerId;
					return;
				}
				break;

			case 'I':
				
				if (name == "IsCompilation") {
					bool IsCompilation = (bool)value;
					this.IsCompilation = IsCompilation;
					return;
				}

				if (name == "IsCastRecording") {
					bool IsCastRecording = (bool)value;
					this.IsCastRecording = IsCastRecording;
					return;
				}

				if (name == "IsLive") {
					bool IsLive = (bool)value;
					this.IsLive = IsLive;
					return;
				}

				if (name == "IsBootleg") {
					bool IsBootleg = (bool)value;
					this.IsBootleg = IsBootleg;
					return;
				}

				if (name == "IsDJMix") {
					bool IsDJMix = (bool)value;
					this.IsDJMix = IsDJMix;
					return;
				}

				if (name == "IsKaraoke") {
					bool IsKaraoke = (bool)value;
					this.IsKaraoke = IsKaraoke;
					return;
				}

				if (name == "IsBoxSet") {
					bool IsBoxSet = (bool)value;
					this.IsBoxSet = IsBoxSet;
					return;
				}

				if (name == "IsVideo") {
					bool IsVideo = (bool)value;
					this.IsVideo = IsVideo;
					return;
				}

				if (name == "IsPick") {
					bool IsPick = (bool)value;
					this.IsPick = IsPick;
					return;
				}

				if (name == "Images") {
					Image Images = (Image)value;
					_Images.Add(Images);
					return;
				}
				break;

			case 'C':
				
				if (name == "ContainsExplicitContent") {
					bool ContainsExplicitContent = (bool)value;
					this.ContainsExplicitContent = ContainsExplicitContent;
					return;
				}

				if (name == "Credits") {
					Credit Credits = (Credit)value;
					_Credits.Add(Credits);
					return;
				}

				if (name == "ContentHash") {
					long ContentHash = (long)value;
					this.ContentHash = ContentHash;
					return;
				}
				break;

			case 'O':
				
				if (name == "OriginalReleaseDate") {
					Common.DateTime OriginalReleaseDate = (Common.DateTime)value;
					this.OriginalReleaseDate = OriginalReleaseDate;
					return;
				}
				break;

			case 'G':
				
				if (name == "Genres") {
					string Genres = (string)value;
					_Genres.Add(Genres);
					return;
				}
				break;

			case 'U':
				
				if (name == "UserData") {
					IMessage UserData = (IMessage)value;
					this.UserData = UserData;
					return;
				}
				break;

			case 'W':
				
				if (name == "Weight") {
					double Weight = (double)value;
					this.Weight = Weight;
					return;
				}
				break;

			}if (_dynamicmessage == null) {
				// Reached for any name that no case returned for, including one whose first letter
				// matched a case. The DynamicMessage is created on first use and keeps the value
				// under its name, so Serialize(IMessageWriter) later emits it and Clone copies it.
				_dynamicmessage = new DynamicMessage();
			}
			_dynamicmessage.SetField(name, value);
		}

		/// <summary>
		/// Builds a deep copy. Scalars and strings are assigned, lists of identifiers and strings
		/// are copied element by element, and nested objects, list items, UserData and the
		/// DynamicMessage are cloned individually. Values go through the setters, so the copy's
		/// AlbumId and MainPerformerId presence bits are set whatever the source's bits were.
		/// </summary>
		public object Clone() {
			Album r = new Album();
			r.AlbumId = AlbumId;
			r.ZalsabexReleaseId = ZalsabexReleaseId;
			// Adds to the new instance's own empty list, so the two messages never share a list
			// object.
			foreach(var f in _SourceAlbumIds) {
				r.SourceAlbumIds.Add(f);
			}
			r.ZalsabexAlbumId = ZalsabexAlbumId;
			r.Type = Type;
			r.Title = Title;
			r.PerformedBy = PerformedBy;
			r.LastFirstPerformedBySortKey = LastFirstPerformedBySortKey;
			foreach(var f in _AllMainPerformerIds) {
				r.AllMainPerformerIds.Add(f);
			}
			foreach(var f in _MainPerformerIds) {
				r.MainPerformerIds.Add(f);
			}
			r.MainPerformerId = MainPerformerId;
			r.IsCompilation = IsCompilation;
			r.IsCastRecording = IsCastRecording;
			r.IsLive = IsLive;
			r.IsBootleg = IsBootleg;
			r.IsDJMix = IsDJMix;
			r.IsKaraoke = IsKaraoke;
			r.IsBoxSet = IsBoxSet;
			r.IsVideo = IsVideo;
			r.ContainsExplicitContent = ContainsExplicitContent;
			// Nested objects are cloned only when present; otherwise the copy keeps its null
			// default.
			if (this._OriginalReleaseDate != null) {
				r.OriginalReleaseDate = (Common.DateTime)OriginalReleaseDate.Clone();
			}
			if (this._RecordingStartDate != null) {
				r.RecordingStartDate = (Common.DateTime)RecordingStartDate.Clone();
			}
			if (this._RecordingEndDate != null) {
				r.RecordingEndDate = (Common.DateTime)RecordingEndDate.Clone();
			}
			r.Rating = Rating;
			r.SoundRating = SoundRating;
			r.PerformanceRating = PerformanceRating;
			r.IsPick = IsPick;
			if (this._Review != null) {
				r.Review = (Review)this.Review.Clone();
			}
			foreach(var f in _Genres) {
				r.Genres.Add(f);
			}
			foreach(var f in _Credits) {
				// Each Credit is cloned, so editing a credit in the copy leaves the original's
				// credit unchanged.
				r.Credits.Add((Credit)f.Clone());
			}
			foreach(var f in _Labels) {
				r.Labels.Add(f);
			}
			foreach(var f in _Images) {
				r.Images.Add((Image)f.Clone());
			}
			foreach(var f in _Relationships) {
				r.Relationships.Add((AlbumRelationship)f.Clone());
			}
			r.SparsCode = SparsCode;
			if (this._ReleaseDate != null) {
				r.ReleaseDate = (Common.DateTime)ReleaseDate.Clone();
			}
			r.ReleaseMediaFormat = this.ReleaseMediaFormat;
			r.ReleaseTitle = ReleaseTitle;
			r.ReleaseProductCode = ReleaseProductCode;
			r.ReleaseCountry = ReleaseCountry;
			r.ReleaseCatalogNumber = ReleaseCatalogNumber;
			if (this._AlbumFormat != null) {
				r.AlbumFormat = (AlbumFormat)this.AlbumFormat.Clone();
			}
			r.TrackCount = TrackCount;
			r.ContentHash = ContentHash;
			r.Timestamp = Timestamp;
			if (this._UserData != null) {
				// Throws InvalidCastException if the UserData object does not implement
				// ICloneable.
				r.UserData = (IMessage)((ICloneable)UserData).Clone();
			}
			r.Popularity = Popularity;
			r.Weight = Weight;
			foreach(var f in _LocalizedTitle) {
				r.LocalizedTitle.Add((LocalizedText)f.Clone());
			}
			foreach(var f in _LocalizedAlbumArtist) {
				r.LocalizedAlbumArtist.Add((LocalizedText)f.Clone());
			}
			if (this._dynamicmessage != null) {
				r._dynamicmessage = (DynamicMessage)this._dynamicmessage.Clone();
			}
			return r;
		}

		/// <summary>
		/// Emits the message as named fields. AlbumId, Title and MainPerformerId are always
		/// written, and nullable fields only when they have a value. Every list is bracketed by
		/// BeginArray and EndArray, so an empty list still appears as an empty array. Nested
		/// objects use WriteObject, UserData uses WriteMessage, and DynamicMessage fields come
		/// last.
		/// </summary>
		public void Serialize(IMessageWriter writer) {
			writer.WriteField("AlbumId", this._AlbumId);
			if (this._ZalsabexReleaseId != null) {
				writer.WriteField("ZalsabexReleaseId", this._ZalsabexReleaseId.Value);
			}
			writer.BeginArray("SourceAlbumIds");
			foreach(var z in this._SourceAlbumIds) {
				writer.WriteField("SourceAlbumIds", z);
			}
			writer.EndArray("SourceAlbumIds");
			if (this._ZalsabexAlbumId != null) {
				writer.WriteField("ZalsabexAlbumId", this._ZalsabexAlbumId.Value);
			}
			
			// Enums are written by member name rather than number. An integer with no matching
			// member converts to its digit string and is written as that. A value named
			// Messaging_Unknown is left out as if absent.
			if (this._Type != null) {
				// ignore unknown enum values.
				if (this._Type.Value.ToString() != "Messaging_Unknown") {
					writer.WriteField("Type", this._Type.Value.ToString());
				}
			}
			// Written without a null check because Title is required; rejecting a null Title is
			// left to Validate.
			writer.WriteField("Title", this._Title);
			if (this._PerformedBy != null) {
				writer.WriteField("PerformedBy", this._PerformedBy);
			}
			if (this._LastFirstPerformedBySortKey != null) {
				writer.WriteField("LastFirstPerformedBySortKey", this._LastFirstPerformedBySortKey);
			}
			writer.BeginArray("AllMainPerformerIds");
			foreach(var z in this._AllMainPerformerIds) {
				writer.WriteField("AllMainPerformerIds", z);
			}
			writer.EndArray("AllMainPerformerIds");
			writer.BeginArray("MainPerformerIds");
			foreach(var z in this._MainPerformerIds) {
				writer.WriteField("MainPerformerIds", z);
			}
			writer.EndArray("MainPerformerIds");
			// Written unconditionally, like AlbumId.
			writer.WriteField("MainPerformerId", this._MainPerformerId);
			if (this._IsCompilation != null) {
				writer.WriteField("IsCompilation", this._IsCompilation.Value);
			}
			if (this._IsCastRecording != null) {
				writer.WriteField("IsCastRecording", this._IsCastRecording.Value);
			}
			if (this._IsLive != null) {
				writer.WriteField("IsLive", this._IsLive.Value);
			}
			if (this._IsBootleg != null) {
				writer.WriteField("IsBootleg", this._IsBootleg.Value);
			}
			if (this._IsDJMix != null) {
				writer.WriteField("IsDJMix", this._IsDJMix.Value);
			}
			if (this._IsKaraoke != null) {
				writer.WriteField("IsKaraoke", this._IsKaraoke.Value);
			}
			if (this._IsBoxSet != null) {
				writer.WriteField("IsBoxSet", this._IsBoxSet.Value);
			}
			if (this._IsVideo != null) {
				writer.WriteField("IsVideo", this._IsVideo.Value);
			}
			if (this._ContainsExplicitContent != null) {
				writer.WriteField("ContainsExplicitContent", this._ContainsExplicitContent.Value);
			}
			// Nested objects go through WriteObject and are omitted when null.
			if (this._OriginalReleaseDate != null) {
				writer.WriteObject("OriginalReleaseDate", this._OriginalReleaseDate);
			}
			if (this._RecordingStartDate != null) {
				writer.WriteObject("RecordingStartDate", this._RecordingStartDate);
			}
			if (this._RecordingEndDate != null) {
				writer.WriteObject("RecordingEndDate", this._RecordingEndDate);
			}
			if (this._Rating != null) {
				writer.WriteField("Rating", this._Rating.Value);
			}
			if (this._SoundRating != null) {
				writer.WriteField("SoundRating", this._SoundRating.Value);
			}
			if (this._PerformanceRating != null) {
				writer.WriteField("PerformanceRating", this._PerformanceRating.Value);
			}
			if (this._IsPick != null) {
				writer.WriteField("IsPick", this._IsPick.Value);
			}
			if (this._Review != null) {
				writer.WriteObject("Review", this._Review);
			}
			writer.BeginArray("Genres");
			foreach(var z in this._Genres) {
				writer.WriteField("Genres", z);
			}
			writer.EndArray("Genres");
			writer.BeginArray("Credits");
			foreach(var z in this._Credits) {
				writer.WriteObject("Credits", z);
			}
			writer.EndArray("Credits");
			writer.BeginArray("Labels");
			foreach(var z in this._Labels) {
				writer.WriteField("Labels", z);
			}
			writer.EndArray("Labels");
			writer.BeginArray("Images");
			foreach(var z in this._Images) {
				writer.WriteObject("Images", z);
			}
			writer.EndArray("Images");
			writer.BeginArray("Relationships");
			foreach(var z in this._Relationships) {
				writer.WriteObject("Relationships", z);
			}
			writer.EndArray("Relationships");
			if (this._SparsCode != null) {
				writer.WriteField("SparsCode", this._SparsCode);
			}
			if (this._ReleaseDate != null) {
				writer.WriteObject("ReleaseDate", this._ReleaseDate);
			}
			
			if (this._ReleaseMediaFormat != null) {
				// ignore unknown enum values.
				if (this._ReleaseMediaFormat.Value.ToString() != "Messaging_Unknown") {
					writer.WriteField("ReleaseMediaFormat", this._ReleaseMediaFormat.Value.ToString());
				}
			}
			if (this._ReleaseTitle != null) {
				writer.WriteField("ReleaseTitle", this._ReleaseTitle);
			}
			if (this._ReleaseProductCode != null) {
				writer.WriteField("ReleaseProductCode", this._ReleaseProductCode);
			}
			if (this._ReleaseCountry != null) {
				writer.WriteField("ReleaseCountry", this._ReleaseCountry);
			}
			if (this._ReleaseCatalogNumber != null) {
				writer.WriteField("ReleaseCatalogNumber", this._ReleaseCatalogNumber);
			}
			if (this._AlbumFormat != null) {
				writer.WriteObject("AlbumFormat", this._AlbumFormat);
			}
			if (this._TrackCount != null) {
				writer.WriteField("TrackCount", this._TrackCount.Value);
			}
			if (this._ContentHash != null) {
				writer.WriteField("ContentHash", this._ContentHash.Value);
			}
			if (this._Timestamp != null) {
				writer.WriteField("Timestamp", this._Timestamp.Value);
			}
			if (this._UserData != null) {
				writer.WriteMessage("UserData", this._UserData);
			}
			if (this._Popularity != null) {
				writer.WriteField("Popularity", this._Popularity.Value);
			}
			if (this._Weight != null) {
				writer.WriteField("Weight", this._Weight.Value);
			}
			writer.BeginArray("LocalizedTitle");
			foreach(var z in this._LocalizedTitle) {
				writer.WriteObject("LocalizedTitle", z);
			}
			writer.EndArray("LocalizedTitle");
			writer.BeginArray("LocalizedAlbumArtist");
			foreach(var z in this._LocalizedAlbumArtist) {
				writer.WriteObject("LocalizedAlbumArtist", z);
			}
			writer.EndArray("LocalizedAlbumArtist");
			// Unknown fields collected by SetField or MakeObjectField are emitted after all
			// declared ones.
			if (this._dynamicmessage != null) {
				this._dynamicmessage.Serialize(writer);
			}
		}

		/// <summary>
		/// Creates an empty nested object for the named field, attaches it, and returns it so the
		/// caller can fill it in. Singular fields are replaced, discarding any earlier object,
		/// while list fields get a new element appended on each call. UserData yields null and can
		/// be assigned with SetField instead. Other names are forwarded to a DynamicMessage created
		/// on first use.
		/// </summary>
		public IMessage MakeObjectField(string name) {
			
			if (name == "OriginalReleaseDate") {
				this._OriginalReleaseDate = new Common.DateTime();
				return this._OriginalReleaseDate;
			}

			if (name == "RecordingStartDate") {
				this._RecordingStartDate = new Common.DateTime();
				return this._RecordingStartDate;
			}

			if (name == "RecordingEndDate") {
				this._RecordingEndDate = new Common.DateTime();
				return this._RecordingEndDate;
			}

			if (name == "Review") {
				this._Review = new Review();
				return this._Review;
			}

			// Each call adds a new Credit, so building three credits takes three calls, each
			// followed by filling the returned object.
			if (name == "Credits") {
				Credit Credits = new Credit();
				this._Credits.Add(Credits);
				return Credits;
			}

			if (name == "Images") {
				Image Images = new Image();
				this._Images.Add(Images);
				return Images;
			}

			if (name == "Relationships") {
				AlbumRelationship Relationships = new AlbumRelationship();
				this._Relationships.Add(Relationships);
				return Relationships;
			}

			if (name == "ReleaseDate") {
				this._ReleaseDate = new Common.DateTime();
				return this._ReleaseDate;
			}

			if (name == "AlbumFormat") {
				this._AlbumFormat = new AlbumFormat();
				return this._AlbumFormat;
			}

			if (name == "UserData") {
				return null;
			}

			if (name == "LocalizedTitle") {
				LocalizedText LocalizedTitle = new LocalizedText();
				this._LocalizedTitle.Add(LocalizedTitle);
				return LocalizedTitle;
			}

			if (name == "LocalizedAlbumArtist") {
				LocalizedText LocalizedAlbumArtist = new LocalizedText();
				this._LocalizedAlbumArtist.Add(LocalizedAlbumArtist);
				return LocalizedAlbumArtist;
			}

			if (_dynamicmessage == null) {
				_dynamicmessage = new DynamicMessage();
			}
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Throws FormatException at the first broken rule. AlbumId and MainPerformerId must have
		/// been set through their setters, Title must be non-null, and present nested objects and
		/// all list elements are validated recursively with an extended path. Optional scalars and
		/// the DynamicMessage are not checked.
		/// </summary>
		public void Validate(string prefix) {
			if ((this._setFlag0 & 0x1) == 0) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/AlbumId is missing", prefix));
			}
			if (this._Title == null) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
			}
			if ((this._setFlag0 & 0x2) == 0) {
				throw new System.FormatException(string.Format("Non-nullable field {0}/MainPerformerId is missing", prefix));
			}
			if (this._OriginalReleaseDate != null) {
				this._OriginalReleaseDate.Validate(prefix + "/OriginalReleaseDate");
			}
			if (this._RecordingStartDate != null) {
				this._RecordingStartDate.Validate(prefix + "/RecordingStartDate");
			}
			if (this._RecordingEndDate != null) {
				this._RecordingEndDate.Validate(prefix + "/RecordingEndDate");
			}
			if (this._Review != null) {
				this._Review.Validate(prefix + "/Review");
			}
			// Reused counter giving each element's index in its list's path.
			int j;

			j = 0;
			foreach(var z in this._Credits) {
				// The index goes before the field name: with prefix "/a", the second Credit is
				// validated as "/a[1]/Credits".
				z.Validate(prefix + "[" + j.ToString() + "]/Credits");
				j++;
			}

			j = 0;
			foreach(var z in this._Images) {
				z.Validate(prefix + "[" + j.ToString() + "]/Images");
				j++;
			}

			j = 0;
			foreach(var z in this._Relationships) {
				z.Validate(prefix + "[" + j.ToString() + "]/Relationships");
				j++;
			}
			if (this._ReleaseDate != null) {
				this._ReleaseDate.Validate(prefix + "/ReleaseDate");
			}
			if (this._AlbumFormat != null) {
				this._AlbumFormat.Validate(prefix + "/AlbumFormat");
			}

			j = 0;
			foreach(var z in this._LocalizedTitle) {
				z.Validate(prefix + "[" + j.ToString() + "]/LocalizedTitle");
				j++;
			}

			j = 0;
			foreach(var z in this._LocalizedAlbumArtist) {
				z.Validate(prefix + "[" + j.ToString() + "]/LocalizedAlbumArtist");
				j++;
			}
		}

		/// <summary>
		/// Resets the declared fields in place. Nullable and reference fields become null, the two
		/// Sooid fields become a newly constructed Sooid, and lists are emptied with List.Clear. A
		/// list reference obtained earlier from a getter is therefore emptied too, not detached.
		/// </summary>
		public void Clear() {
			
			this._AlbumId = new Sooid();
			this._ZalsabexReleaseId = null;
			this._SourceAlbumIds.Clear();
			this._ZalsabexAlbumId = null;
			this._Type = null;
			this._Title = null;
			this._PerformedBy = null;
			this._LastFirstPerformedBySortKey = null;
			this._AllMainPerformerIds.Clear();
			this._MainPerformerIds.Clear();
			this._MainPerformerId = new Sooid();
			this._IsCompilation = null;
			this._IsCastRecording = null;
			this._IsLive = null;
			this._IsBootleg = null;
			this._IsDJMix = null;
			this._IsKaraoke = null;
			this._IsBoxSet = null;
			this._IsVideo = null;
			this._ContainsExplicitContent = null;
			this._OriginalReleaseDate = null;
			this._RecordingStartDate = null;
			this._RecordingEndDate = null;
			this._Rating = null;
			this._SoundRating = null;
			this._PerformanceRating = null;
			this._IsPick = null;
			this._Review = null;
			this._Genres.Clear();
			this._Credits.Clear();
			this._Labels.Clear();
			this._Images.Clear();
			this._Relationships.Clear();
			this._SparsCode = null;
			this._ReleaseDate = null;
			this._ReleaseMediaFormat = null;
			this._ReleaseTitle = null;
			this._ReleaseProductCode = null;
			this._ReleaseCountry = null;
			this._ReleaseCatalogNumber = null;
			this._AlbumFormat = null;
			this._TrackCount = null;
			this._ContentHash = null;
			this._Timestamp = null;
			this._UserData = null;
			this._Popularity = null;
			this._Weight = null;
			this._LocalizedTitle.Clear();
			this._LocalizedAlbumArtist.Clear();
		}
	}
}
