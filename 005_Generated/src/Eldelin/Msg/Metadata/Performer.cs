/*
 * Holds one performer record as a flat set of fields and moves it between three forms: a compact
 * binary stream, a named-field writer, and field-by-field setting by name. Serialize(Stream) and
 * Deserialize(byte[], ref int) must walk the fields in exactly the same order, because the binary
 * form carries no field names. Serialize(IMessageWriter) is paired with SetField and
 * MakeObjectField, which accept the same names and rebuild the record one field or one list
 * element at a time. Any name these do not know is kept in a lazily created DynamicMessage and
 * written back out at the end. Validate, Clone and Clear each visit every field, so a new field
 * has to be added to all of them as well as to both serializers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eldelin.Msg;
using Eldelin.Msg.Common;
using Messaging;


namespace Eldelin.Msg.Metadata
{


/// <summary>
/// Implements the binary and named-field message contracts plus ICloneable. Most members are
/// nullable or list-valued, so an empty instance is valid apart from the two required fields that
/// Validate checks, PerformerId and Name.
/// </summary>
public  class Performer : IBinaryMessage, IMessage, ICloneable
{
    /// <summary>
    /// Holds fields whose names SetField or MakeObjectField did not recognise. It stays null until
    /// the first such name arrives, is written after all known fields by Serialize(IMessageWriter),
    /// is deep-copied by Clone, and is dropped by Clear.
    /// </summary>
    private DynamicMessage                       _dynamicmessage;
    /// <summary>
    /// Bit 0 records whether PerformerId has been assigned through its setter. Sooid is a value
    /// type here, because the code uses HasValue and .Value on Sooid?, so PerformerId can never be
    /// null and Validate relies on this bit instead of a null check.
    /// </summary>
    private uint                                 _setFlag0;
    private Sooid                                _PerformerId;
    private Sooid?                               _ZalsabexPerformerId;
    private string                               _Name;
    private string                               _LastFirstName;
    private string                               _Description;
    private PerformerType?                       _Type;
    private PerformerGender?                     _Gender;
    private Biography                            _Biography;
    private string                               _BirthPlace;
    private string                               _DeathPlace;
    private Eldelin.Msg.Common.DateTime          _BirthDate;
    private Eldelin.Msg.Common.DateTime          _DeathDate;
    private string                               _Country;
    private Biography                            _ClassicalBiography;
    private int?                                 _ComposerImportance;
    private int?                                 _MainPerformerAlbumCount;
    private int?                                 _WorkCount;
    private int?                                 _GloballyInterestingWorkCount;
    private bool?                                _IsPick;
    private int?                                 _Rating;
    private int?                                 _Popularity;
    private int?                                 _Importance;
    private int?                                 _Quality;
    private bool?                                _IsClassicalComposer;
    private long?                                _ContentHash;
    private long?                                _Timestamp;
    private IMessage                             _UserData;
    private Double?                              _PerformerPopularity;
    private Double?                              _PerformerWeight;
    private Double?                              _ComposerPopularity;
    private Double?                              _ComposerWeight;
    private Double?                              _Classicalness;
    private Double?                              _Composerness;
    private Double?                              _Producerness;
    private Double?                              _AlbumArtistness;
    private Double?                              _Conductorness;
    private Double?                              _Ensembleness;
    private Double?                              _Performerness;
    private bool?                                _IsNameOnly;
    private int?                                 _AvatarCount;
    private int?                                 _PhotoCount;
    /// <summary>
    /// The list fields start out empty rather than null, so the getters, the foreach loops in Clone
    /// and Serialize, and the .Add calls in SetField can use them without any null checks.
    /// </summary>
    private List<Sooid>                          _SourcePerformerIds = new List<Sooid>();
    private List<string>                         _AlsoKnownAs        = new List<string>();
    private List<YearRange>                      _YearsActive        = new List<YearRange>();
    private List<int>                            _DecadesActive      = new List<int>();
    private List<string>                         _Periods            = new List<string>();
    private List<string>                         _Genres             = new List<string>();
    private List<Image>                          _Images             = new List<Image>();
    private List<RelatedUrl>                     _RelatedUrls        = new List<RelatedUrl>();
    private List<PerformerRelationship>          _Relationships      = new List<PerformerRelationship>();
    private List<LocalizedText>                  _LocalizedName      = new List<LocalizedText>();

    public Performer() {
    }

    /// <summary>
    /// Both ids are virtual, so a subclass can report its own values. Nested objects are read back
    /// with a pair of numbers plus a type name; see Deserialize.
    /// </summary>
    public         virtual               int                                     TypeId { get { return 9; } }
    public         virtual               int                                  SchemaId { get { return 2; } }

    /// <summary>
    /// Returns one shared instance held by the nested Singleton class. Every caller gets the same
    /// object, so anything written to it through its setters or lists is seen by all other users of
    /// Empty.
    /// </summary>
    public  static Performer                  Empty                          { get { return Performer.Singleton.Instance; } }
    /// <summary>
    /// Uses the runtime type, so a subclass reports its own full name instead of this class's name.
    /// </summary>
    public  string                            MessageTypeName                { get { return GetType().FullName; } }

    /// <summary>
    /// The only setter that touches _setFlag0. Deserialize, SetField and Clone all assign through
    /// this property, so each of them marks the id as present.
    /// </summary>
    public  Sooid                             PerformerId                    { get { return _PerformerId; } set { _PerformerId = value; _setFlag0 |= (1u << 0); } }
    public  Sooid?                            ZalsabexPerformerId                { get { return _ZalsabexPerformerId; } set { _ZalsabexPerformerId = value; } }
    /// <summary>
    /// The setter copies the given sequence into a new List, so later changes to the caller's
    /// collection do not reach this record. The getter, by contrast, returns the live list, and
    /// adding to it changes the record. Passing null throws from the List constructor.
    /// </summary>
    public  IList<Sooid>                      SourcePerformerIds             { get { return _SourcePerformerIds; } set { _SourcePerformerIds = new List<Sooid>(value); } }
    public  string                            Name                           { get { return _Name; } set { _Name = value; } }
    public  IList<string>                     AlsoKnownAs                    { get { return _AlsoKnownAs; } set { _AlsoKnownAs = new List<string>(value); } }
    public  string                            LastFirstName                  { get { return _LastFirstName; } set { _LastFirstName = value; } }
    public  string                            Description                    { get { return _Description; } set { _Description = value; } }
    /// <summary>
    /// Enum fields are stored as nullable values. Both serializers treat null as absent, and the
    /// binary form carries the enum as its integer value.
    /// </summary>
    public  PerformerType?                    Type                           { get { return _Type; } set { _Type = value; } }
    public  PerformerGender?                  Gender                         { get { return _Gender; } set { _Gender = value; } }
    public  Biography                         Biography                      { get { return _Biography; } set { _Biography = value; } }
    public  string                            BirthPlace                     { get { return _BirthPlace; } set { _BirthPlace = value; } }
    public  string                            DeathPlace                     { get { return _DeathPlace; } set { _DeathPlace = value; } }
    /// <summary>
    /// Held by reference and may be null. Clone copies it through its own Clone method rather than
    /// sharing it.
    /// </summary>
    public  Eldelin.Msg.Common.DateTime       BirthDate                      { get { return _BirthDate; } set { _BirthDate = value; } }
    public  Eldelin.Msg.Common.DateTime       DeathDate                      { get { return _DeathDate; } set { _DeathDate = value; } }
    public  string                            Country                        { get { return _Country; } set { _Country = value; } }
    public  IList<YearRange>                  YearsActive                    { get { return _YearsActive; } set { _YearsActive = new List<YearRange>(value); } }
    public  IList<int>                        DecadesActive                  { get { return _DecadesActive; } set { _DecadesActive = new List<int>(value); } }
    public  IList<string>                     Periods                        { get { return _Periods; } set { _Periods = new List<string>(value); } }
    public  Biography                         ClassicalBiography             { get { return _ClassicalBiography; } set { _ClassicalBiography = value; } }
    public  int?                              ComposerImportance             { get { return _ComposerImportance; } set { _ComposerImportance = value; } }
    public  IList<string>                     Genres                         { get { return _Genres; } set { _Genres = new List<string>(value); } }
    public  IList<Image>                      Images                         { get { return _Images; } set { _Images = new List<Image>(value); } }
    public  IList<RelatedUrl>                 RelatedUrls                    { get { return _RelatedUrls; } set { _RelatedUrls = new List<RelatedUrl>(value); } }
    public  IList<PerformerRelationship>      Relationships                  { get { return _Relationships; } set { _Relationships = new List<PerformerRelationship>(value); } }
    public  int?                              MainPerformerAlbumCount        { get { return _MainPerformerAlbumCount; } set { _MainPerformerAlbumCount = value; } }
    public  int?                              WorkCount                      { get { return _WorkCount; } set { _WorkCount = value; } }
    public  int?                              GloballyInterestingWorkCount   { get { return _GloballyInterestingWorkCount; } set { _GloballyInterestingWorkCount = value; } }
    public  bool?                             IsPick                         { get { return _IsPick; } set { _IsPick = value; } }
    public  int?                              Rating                         { get { return _Rating; } set { _Rating = value; } }
    public  int?                              Popularity                     { get { return _Popularity; } set { _Popularity = value; } }
    public  int?                              Importance                     { get { return _Importance; } set { _Importance = value; } }
    public  int?                              Quality                        { get { return _Quality; } set { _Quality = value; } }
    public  bool?                             IsClassicalComposer            { get { return _IsClassicalComposer; } set { _IsClassicalComposer = value; } }
    public  long?                             ContentHash                    { get { return _ContentHash; } set { _ContentHash = value; } }
    public  long?                             Timestamp                      { get { return _Timestamp; } set { _Timestamp = value; } }
    /// <summary>
    /// Can hold any message type. Clone casts it to ICloneable, so a UserData object that does not
    /// implement ICloneable makes Clone throw InvalidCastException.
    /// </summary>
    public  IMessage                          UserData                       { get { return _UserData; } set { _UserData = value; } }
    public  Double?                           PerformerPopularity            { get { return _PerformerPopularity; } set { _PerformerPopularity = value; } }
    public  Double?                           PerformerWeight                { get { return _PerformerWeight; } set { _PerformerWeight = value; } }
    public  Double?                           ComposerPopularity             { get { return _ComposerPopularity; } set { _ComposerPopularity = value; } }
    public  Double?                           ComposerWeight                 { get { return _ComposerWeight; } set { _ComposerWeight = value; } }
    public  Double?                           Classicalness                  { get { return _Classicalness; } set { _Classicalness = value; } }
    public  Double?                           Composerness                   { get { return _Composerness; } set { _Composerness = value; } }
    public  Double?                           Producerness                   { get { return _Producerness; } set { _Producerness = value; } }
    public  Double?                           AlbumArtistness                { get { return _AlbumArtistness; } set { _AlbumArtistness = value; } }
    public  Double?                           Conductorness                  { get { return _Conductorness; } set { _Conductorness = value; } }
    public  Double?                           Ensembleness                   { get { return _Ensembleness; } set { _Ensembleness = value; } }
    public  Double?                           Performerness                  { get { return _Performerness; } set { _Performerness = value; } }
    public  bool?                             IsNameOnly                     { get { return _IsNameOnly; } set { _IsNameOnly = value; } }
    public  int?                              AvatarCount                    { get { return _AvatarCount; } set { _AvatarCount = value; } }
    public  int?                              PhotoCount                     { get { return _PhotoCount; } set { _PhotoCount = value; } }
    public  IList<LocalizedText>              LocalizedName                  { get { return _LocalizedName; } set { _LocalizedName = new List<LocalizedText>(value); } }


/// <summary>
/// Writes all fields to the stream positionally, with no names or tags. Deserialize reads them back
/// in this same sequence, so inserting, removing or reordering a line here without the matching
/// change there shifts every later field. The fields kept in _dynamicmessage are not written in
/// this form.
/// </summary>
public         virtual     void Serialize(Stream s)
{
    // PerformerId and Name use the non-optional writers. Every other scalar uses an Optional
    // variant, so the reader can tell a missing value from a present one.
    BinaryMessageUtils.WriteSooid( PerformerId   , s);
    BinaryMessageUtils.WriteOptionalSooid(ZalsabexPerformerId , s);
    BinaryMessageUtils.WriteSooidArray(SourcePerformerIds , s);
    BinaryMessageUtils.WriteString(Name          , s);
    BinaryMessageUtils.WriteStringArray( AlsoKnownAs   , s);
    BinaryMessageUtils.WriteOptionalString(LastFirstName , s);
    BinaryMessageUtils.WriteOptionalString(Description , s);
    // The enum is cast to int? so a null Type goes through the same optional-integer path as the
    // plain int? fields, and a set value is written as its numeric value.
    BinaryMessageUtils.WriteOptionalInteger( (int?) Type        ,s);
    BinaryMessageUtils.WriteOptionalInteger( (int?) Gender      ,s);
    BinaryMessageUtils.WriteOptionalObject( Biography     , s);
    BinaryMessageUtils.WriteOptionalString(BirthPlace    , s);
    BinaryMessageUtils.WriteOptionalString(DeathPlace    , s);
    BinaryMessageUtils.WriteOptionalObject(BirthDate     , s);
    BinaryMessageUtils.WriteOptionalObject(DeathDate     , s);
    BinaryMessageUtils.WriteOptionalString(Country       , s);
    // Each list is written in full, including when empty. Deserialize always reads an array at
    // this spot, so an empty list must still be written and cannot be skipped.
    BinaryMessageUtils.WriteObjectArray( YearsActive      , s);
    BinaryMessageUtils.WriteIntegerArray( DecadesActive    , s);
    BinaryMessageUtils.WriteStringArray( Periods         , s);
    BinaryMessageUtils.WriteOptionalObject(ClassicalBiography     , s);
    BinaryMessageUtils.WriteOptionalInteger(ComposerImportance , s);
    BinaryMessageUtils.WriteStringArray( Genres          , s);
    BinaryMessageUtils.WriteObjectArray( Images          , s);
    BinaryMessageUtils.WriteObjectArray( RelatedUrls     , s);
    BinaryMessageUtils.WriteObjectArray( Relationships   , s);
    BinaryMessageUtils.WriteOptionalInteger(MainPerformerAlbumCount , s);
    BinaryMessageUtils.WriteOptionalInteger(WorkCount , s);
    BinaryMessageUtils.WriteOptionalInteger(GloballyInterestingWorkCount , s);
    BinaryMessageUtils.WriteOptionalBoolean(IsPick , s);
    BinaryMessageUtils.WriteOptionalInteger(Rating , s);
    BinaryMessageUtils.WriteOptionalInteger(Popularity , s);
    BinaryMessageUtils.WriteOptionalInteger(Importance , s);
    BinaryMessageUtils.WriteOptionalInteger(Quality , s);
    BinaryMessageUtils.WriteOptionalBoolean(IsClassicalComposer , s);
    BinaryMessageUtils.WriteOptionalLong( ContentHash , s);
    BinaryMessageUtils.WriteOptionalLong( Timestamp , s);
    // UserData goes through the generic message writer because its concrete type is not fixed by
    // this class.
    BinaryMessageUtils.WriteOptionalMessage(UserData , s);
    BinaryMessageUtils.WriteOptionalDouble(PerformerPopularity , s);
    BinaryMessageUtils.WriteOptionalDouble(PerformerWeight , s);
    BinaryMessageUtils.WriteOptionalDouble(ComposerPopularity , s);
    BinaryMessageUtils.WriteOptionalDouble(ComposerWeight , s);
    BinaryMessageUtils.WriteOptionalDouble(Classicalness , s);
    BinaryMessageUtils.WriteOptionalDouble(Composerness , s);
    BinaryMessageUtils.WriteOptionalDouble(Producerness , s);
    BinaryMessageUtils.WriteOptionalDouble(AlbumArtistness , s);
    BinaryMessageUtils.WriteOptionalDouble(Conductorness , s);
    BinaryMessageUtils.WriteOptionalDouble(Ensembleness , s);
    BinaryMessageUtils.WriteOptionalDouble(Performerness , s);
    BinaryMessageUtils.WriteOptionalBoolean(IsNameOnly , s);
    BinaryMessageUtils.WriteOptionalInteger(AvatarCount , s);
    BinaryMessageUtils.WriteOptionalInteger(PhotoCount , s);
    // LocalizedName is the last field in the stream. New fields should go after it here and at the
    // matching spot in Deserialize.
    BinaryMessageUtils.WriteObjectArray(LocalizedName , s);
}




/// <summary>
/// Reads fields from r starting at pos. Each helper advances pos past what it consumed, so when
/// this returns, pos points just after this record and a caller can go on reading the next value
/// from the same buffer. Every value is assigned through its property, so list setters copy the
/// returned arrays and the PerformerId setter marks bit 0 of _setFlag0.
/// </summary>
public         virtual     void Deserialize(Byte[] r, ref int pos)
{
    // The null-forgiving operator only silences a compiler warning. It adds no runtime check, so
    // whatever the reader returns is assigned as it is.
    PerformerId    = BinaryMessageUtils.ReadSooid                   (r, ref pos)!;
    ZalsabexPerformerId = BinaryMessageUtils.ReadOptionalSooid          (r, ref pos);
    // Goes through the list setter, which builds a new List from the returned array. A null here
    // would make the List constructor throw.
    SourcePerformerIds = BinaryMessageUtils.ReadSooidArray          (r, ref pos)!;
    Name           = BinaryMessageUtils.ReadString                  (r, ref pos);
    AlsoKnownAs    = BinaryMessageUtils.ReadStringArray             (r, ref pos)!;
    LastFirstName  = BinaryMessageUtils.ReadOptionalString          (r, ref pos);
    Description   = BinaryMessageUtils.ReadOptionalString           (r, ref pos);
    // The integer is cast straight to the enum type. A number with no named member is still
    // accepted and stored as an unnamed enum value.
    Type          = (PerformerType?) BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
    Gender        = (PerformerGender?) BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
    // For nested objects the reader gets two numbers and the full type name of the expected class.
    // The result is cast to Biography, so a reader that returns another type makes this line
    // throw.
    Biography     = (Biography) BinaryMessageUtils.ReadOptionalObject(2, 22, "Eldelin.Msg.Metadata.Biography", r, ref pos);
    BirthPlace    = BinaryMessageUtils.ReadOptionalString           (r, ref pos);
    DeathPlace    = BinaryMessageUtils.ReadOptionalString           (r, ref pos);
    BirthDate     = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
    DeathDate     = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
    Country       = BinaryMessageUtils.ReadOptionalString           (r, ref pos);
    YearsActive   = BinaryMessageUtils.ReadObjectArray<YearRange>  (2, 21, "Eldelin.Msg.Metadata.YearRange", r, ref pos)!;
    DecadesActive  = BinaryMessageUtils.ReadIntegerArray            (r, ref pos)!;
    Periods       = BinaryMessageUtils.ReadStringArray             (r, ref pos)!;
    ClassicalBiography = (Biography) BinaryMessageUtils.ReadOptionalObject(2, 22, "Eldelin.Msg.Metadata.Biography", r, ref pos);
    ComposerImportance = BinaryMessageUtils.ReadOptionalInteger     (r, ref pos);
    Genres        = BinaryMessageUtils.ReadStringArray             (r, ref pos)!;
    Images        = BinaryMessageUtils.ReadObjectArray<Image>      (2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos)!;
    RelatedUrls   = BinaryMessageUtils.ReadObjectArray<RelatedUrl> (2, 32, "Eldelin.Msg.Metadata.RelatedUrl", r, ref pos)!;
    Relationships = BinaryMessageUtils.ReadObjectArray<PerformerRelationship> (2, 8, "Eldelin.Msg.Metadata.PerformerRelationship", r, ref pos)!;
    MainPerformerAlbumCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
    WorkCount        = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    GloballyInterestingWorkCount = BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
    IsPick           = BinaryMessageUtils.ReadOptionalBoolean        (r, ref pos);
    Rating           = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    Popularity       = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    Importance       = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    Quality          = BinaryMessageUtils.ReadOptionalInteger        (r, ref pos);
    IsClassicalComposer = BinaryMessageUtils.ReadOptionalBoolean      (r, ref pos);
    ContentHash      = BinaryMessageUtils.ReadOptionalLong          (r, ref pos);
    Timestamp        = BinaryMessageUtils.ReadOptionalLong          (r, ref pos);
    // UserData is read without a fixed expected type, matching the WriteOptionalMessage call in
    // Serialize.
    UserData         = BinaryMessageUtils.ReadOptionalMessage       (r, ref pos);
    PerformerPopularity = BinaryMessageUtils.ReadOptionalDouble     (r, ref pos);
    PerformerWeight  = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    ComposerPopularity = BinaryMessageUtils.ReadOptionalDouble      (r, ref pos);
    ComposerWeight   = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Classicalness    = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Composerness     = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Producerness     = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    AlbumArtistness  = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Conductorness    = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Ensembleness     = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    Performerness    = BinaryMessageUtils.ReadOptionalDouble        (r, ref pos);
    IsNameOnly       = BinaryMessageUtils.ReadOptionalBoolean        (r, ref pos);
    AvatarCount      = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    PhotoCount       = BinaryMessageUtils.ReadOptionalInteger       (r, ref pos);
    // Last read, matching the last write in Serialize. After it, pos sits at the end of this
    // record.
    LocalizedName    = BinaryMessageUtils.ReadObjectArray<LocalizedText> (2, 40, "Eldelin.Msg.Metadata.LocalizedText", r, ref pos)!;
}


#region JSON
   /// <summary>
   /// Delegates to the shared log formatter, so string output follows whatever StringMessageWriter
   /// does for messages and is not built by this class.
   /// </summary>
   public override string ToString()                   { 
        return           StringMessageWriter.MessageToStringForLog(this);
    }

    /// <summary>
    /// Sets one field by name, which is how a named-field reader rebuilds the record. Scalar names
    /// replace the current value. List names append one element per call, so an array of three
    /// genres arrives as three "Genres" calls. The value is unboxed or cast to the exact field
    /// type, so a boxed long passed for "Rating" throws InvalidCastException. Names not matched
    /// below are stored in _dynamicmessage.
    /// </summary>
    public void SetField(string name, object value)    {
        // Switches on the first character to cut down the string comparisons, then tests exact
        // names inside each branch. An empty name throws IndexOutOfRangeException and a null name
        // throws NullReferenceException before any matching takes place.
        switch (name[0]) {
            case 'P':
                // The property setter is used rather than the field, so PerformerId also marks bit
                // 0 of _setFlag0 here, exactly as Deserialize does.
                if (name == "PerformerId")                  { var fval = (Sooid)value;         PerformerId = fval;          return   ;}
                // List fields append through the live getter. Repeated calls build the list, and
                // nothing clears it first.
                if (name == "Periods")                      { var fval = (string)value;        Periods.Add(fval)      ;     return   ;}
                if (name == "Popularity")                   { var fval = (int)value;           Popularity = fval;           return   ;}
                if (name == "PerformerPopularity")          { var fval = (Double)value;        PerformerPopularity = fval;  return   ;}
                if (name == "PerformerWeight")              { var fval = (Double)value;        PerformerWeight = fval;      return   ;}
                if (name == "Producerness")                 { var fval = (Double)value;        Producerness = fval;         return   ;}
                if (name == "Performerness")                { var fval = (Double)value;        Performerness = fval;        return   ;}
                if (name == "PhotoCount")                   { var fval = (int)value;           PhotoCount = fval;           return   ;}
                break;
            case 'R':
                if (name == "ZalsabexPerformerId")              { var fval = (Sooid)value;         ZalsabexPerformerId = fval;      return   ;}
                if (name == "RelatedUrls")                  { var fval = (RelatedUrl)value;    RelatedUrls.Add(fval) ;      return   ;}
                if (name == "Relationships")                { var fval = (PerformerRelationship)value;  Relationships.Add(fval) ;  return;}
                if (name == "Rating")                       { var fval = (int)value;           Rating = fval;               return   ;}
                break;
            case 'S':
                if (name == "SourcePerformerIds")           { var fval = (Sooid)value;         SourcePerformerIds.Add(fval)    ;return;}
                break;
            case 'N':
                if (name == "Name")                         { var fval = (string)value;        Name = fval;                 return   ;}
                break;
            case 'A':
                if (name == "AlsoKnownAs")                  { var fval = (string)value;        AlsoKnownAs.Add(fval)    ; return ;}
                if (name == "AlbumArtistness")              { var fval = (Double)value;        AlbumArtistness = fval;      return   ;}
                if (name == "AvatarCount")                  { var fval = (int)value;           AvatarCount = fval;          return   ;}
                break;
            case 'L':
                if (name == "LastFirstName")                { var fval = (string)value;        LastFirstName = fval;        return   ;}
                if (name == "LocalizedName")                { var fval = (LocalizedText)value;  LocalizedName.Add(fval) ;  return ;}
                break;
            case 'D':
                if (name == "Description")                  { var fval = (string)value;        Description = fval;         return    ;}
                if (name == "DeathPlace")                   { var fval = (string)value;        DeathPlace = fval;           return   ;}
                if (name == "DeathDate")                    { var fval = (Eldelin.Msg.Common.DateTime)value;  DeathDate = fval;      return   ;}
                if (name == "DecadesActive")                { var fval = (int)value;           DecadesActive.Add(fval) ;    return   ;}
                break;
            case 'T':
                // Enum values go through EnumHelper.SetFieldParse along with a reference to
                // _dynamicmessage, and the result is cast to PerformerType.
                if (name == "Type")                         { var fval = EnumHelper.SetFieldParse(name, typeof(PerformerType), value, ref _dynamicmessage);       Type = (PerformerType)fval;          return   ;}
                if (name == "Timestamp")                    { var fval = (long)value;          Timestamp = fval;            return   ;}
                break;
            case 'G':
                if (name == "Gender")                       { var fval = EnumHelper.SetFieldParse(name, typeof(PerformerGender), value, ref _dynamicmessage);       Gender = (PerformerGender)fval;          return   ;}
                if (name == "Genres")                       { var fval = (string)value;        Genres.Add(fval)      ;      return  ;}
                if (name == "GloballyInterestingWorkCount") { var fval = (int)value;           GloballyInterestingWorkCount = fval; return   ;}
                break;
            case 'B':
                if (name == "Biography")                    { var fval = (Biography)value;     Biography = fval;            return   ;}
                if (name == "BirthPlace")                   { var fval = (string)value;        BirthPlace = fval;           return   ;}
                if (name == "BirthDate")                    { var fval = (Eldelin.Msg.Common.DateTime)value;  BirthDate = fval;      return   ;}
                break;
            case 'C':
                if (name == "Country")                      { var fval = (string)value;        Country = fval;              return   ;}
                if (name == "ClassicalBiography")           { var fval = (Biography)value;     ClassicalBiography = fval;   return   ;}
                if (name == "ComposerImportance")           { var fval = (int)value;           ComposerImportance = fval;   return   ;}
                if (name == "ContentHash")                  { var fval = (long)value;          ContentHash = fval;          return   ;}
                if (name == "ComposerPopularity")           { var fval = (Double)value;        ComposerPopularity = fval;   return   ;}
                if (name == "ComposerWeight")               { var fval = (Double)value;        ComposerWeight = fval;       return   ;}
                if (name == "Classicalness")                { var fval = (Double)value;        Classicalness = fval;        return   ;}
                if (name == "Composerness")                 { var fval = (Double)value;        Composerness = fval;         return   ;}
                if (name == "Conductorness")                { var fval = (Double)value;        Conductorness = fval;        return   ;}
                break;
            case 'Y':
                if (name == "YearsActive")                  { var fval = (YearRange)value;     YearsActive.Add(fval)   ;    return   ;}
                break;
            case 'I':
                if (name == "Images")                       { var fval = (Image)value;         Images.Add(fval)        ;    return   ;}
                if (name == "IsPick")                       { var fval = (bool)value;          IsPick = fval;               return   ;}
                if (name == "Importance")                   { var fval = (int)value;           Importance = fval;           return   ;}
                if (name == "IsClassicalComposer")          { var fval = (bool)value;          IsClassicalComposer = fval;  return   ;}
                if (name == "IsNameOnly")                   { var fval = (bool)value;          IsNameOnly = fval;           return   ;}
                break;
            case 'M':
                if (name == "MainPerformerAlbumCount")      { var fval = (int)value;           MainPerformerAlbumCount = fval;return ;}
                break;
            case 'W':
                if (name == "WorkCount")                    { var fval = (int)value;           WorkCount = fval;            return   ;}
                break;
            case 'Q':
                if (name == "Quality")                      { var fval = (int)value;           Quality = fval;              return   ;}
                break;
            case 'U':
                if (name == "UserData")                     { var fval = (IMessage)value;      UserData = fval;             return   ;}
                break;
            case 'E':
                if (name == "Ensembleness")                 { var fval = (Double)value;        Ensembleness = fval;         return   ;}
                break;
        }
        
        // This point is reached by a name with no matching branch, or whose first character has no
        // case at all. The dynamic message is created on first need and takes the value under its
        // original name.
        if ( _dynamicmessage == null ) {
            _dynamicmessage = new DynamicMessage();
        }
        _dynamicmessage.SetField(name, value);
    }
    /// <summary>
    /// Builds a new record with the same content. Nested messages and list elements that are
    /// messages are cloned one by one, while strings, numbers and enums are copied as values. Lists
    /// on the new record are filled by Add on its own fresh lists, so the two records never share a
    /// list object.
    /// </summary>
    public  object Clone() { 
         var other = new Performer();
             // Assigning through the property sets bit 0 of the copy's _setFlag0 even when the
             // source never had PerformerId set, so the copy passes the PerformerId check in
             // Validate.
             other.PerformerId               = PerformerId;
             other.ZalsabexPerformerId           = ZalsabexPerformerId;
             foreach (var x in _SourcePerformerIds) {
                    other.SourcePerformerIds  .Add(x) ;
             }
             other.Name                      = Name;
             foreach (var x in _AlsoKnownAs) {
                    other.AlsoKnownAs         .Add(x) ;
             }
             other.LastFirstName             = LastFirstName;
             other.Description              = Description;
             other.Type                     = Type;
             other.Gender                   = Gender;
             // Guarded by a null check because calling Clone on a null Biography would throw. When
             // the source field is null, the copy keeps its default null.
             if ( _Biography != null ) {
             other.Biography                = (Biography) Biography.Clone();
             }
             other.BirthPlace               = BirthPlace;
             other.DeathPlace               = DeathPlace;
             if ( _BirthDate != null ) {
             other.BirthDate                = (Eldelin.Msg.Common.DateTime) BirthDate.Clone();
             }
             if ( _DeathDate != null ) {
             other.DeathDate                = (Eldelin.Msg.Common.DateTime) DeathDate.Clone();
             }
             other.Country                  = Country;
             // YearRange elements are objects, so each one is cloned and cast back. The int and
             // string lists just below copy their elements directly.
             foreach (var x in _YearsActive) {
                    other.YearsActive         .Add( (YearRange) x.Clone()) ;
             }
             foreach (var x in _DecadesActive) {
                    other.DecadesActive       .Add(x) ;
             }
             foreach (var x in _Periods) {
                    other.Periods             .Add(x) ;
             }
             if ( _ClassicalBiography != null ) {
             other.ClassicalBiography       = (Biography) ClassicalBiography.Clone();
             }
             other.ComposerImportance       = ComposerImportance;
             foreach (var x in _Genres) {
                    other.Genres              .Add(x) ;
             }
             foreach (var x in _Images) {
                    other.Images              .Add( (Image) x.Clone()) ;
             }
             foreach (var x in _RelatedUrls) {
                    other.RelatedUrls         .Add( (RelatedUrl) x.Clone()) ;
             }
             foreach (var x in _Relationships) {
                    other.Relationships       .Add( (PerformerRelationship) x.Clone()) ;
             }
             other.MainPerformerAlbumCount  = MainPerformerAlbumCount;
             other.WorkCount                = WorkCount;
             other.GloballyInterestingWorkCount = GloballyInterestingWorkCount;
             other.IsPick                   = IsPick;
             other.Rating                   = Rating;
             other.Popularity               = Popularity;
             other.Importance               = Importance;
             other.Quality                  = Quality;
             other.IsClassicalComposer      = IsClassicalComposer;
             other.ContentHash              = ContentHash;
             other.Timestamp                = Timestamp;
             if ( _UserData != null ) {
             // The cast to ICloneable happens at run time, so a UserData object that does not
             // implement it throws InvalidCastException here.
             other.UserData                 = (IMessage) ((ICloneable) UserData).Clone();
             }
             other.PerformerPopularity      = PerformerPopularity;
             other.PerformerWeight          = PerformerWeight;
             other.ComposerPopularity       = ComposerPopularity;
             other.ComposerWeight           = ComposerWeight;
             other.Classicalness            = Classicalness;
             other.Composerness             = Composerness;
             other.Producerness             = Producerness;
             other.AlbumArtistness          = AlbumArtistness;
             other.Conductorness            = Conductorness;
             other.Ensembleness             = Ensembleness;
             other.Performerness            = Performerness;
             other.IsNameOnly               = IsNameOnly;
             other.AvatarCount              = AvatarCount;
             other.PhotoCount               = PhotoCount;
             foreach (var x in _LocalizedName) {
                    other.LocalizedName       .Add( (LocalizedText) x.Clone()) ;
             }
             // Unknown fields are carried into the copy as well, so a clone writes the same extra
             // fields as the source does.
             if ( _dynamicmessage != null ) {
                other._dynamicmessage         = (DynamicMessage) _dynamicmessage.Clone();
             }
             return other;
    }

    /// <summary>
    /// Writes each field under its own name, the form that SetField and MakeObjectField read back.
    /// Required fields are always written, optional ones only when present, and lists always appear
    /// between BeginArray and EndArray even when empty. Unknown fields from _dynamicmessage come
    /// last.
    /// </summary>
    public               void Serialize(IMessageWriter writer) {
        // Written with no presence check, since Sooid is a value type and always has some value,
        // including default(Sooid) on a record whose id was never set.
        writer.WriteField("PerformerId", _PerformerId);
        if (_ZalsabexPerformerId.HasValue) {
            writer.WriteField("ZalsabexPerformerId", _ZalsabexPerformerId.Value);
        }
        // Each element goes out under the array's own name. This matches SetField, which appends
        // one element for each call that uses that name.
        writer.BeginArray("SourcePerformerIds");
        foreach (var x in _SourcePerformerIds) {
            writer.WriteField("SourcePerformerIds", x);
        }
        writer.EndArray  ("SourcePerformerIds");
        // Name is written even when it is null. Validate is the step that rejects a missing Name.
        writer.WriteField("Name", _Name);
        writer.BeginArray("AlsoKnownAs");
        foreach (var x in _AlsoKnownAs) {
            writer.WriteField("AlsoKnownAs", x);
        }
        writer.EndArray  ("AlsoKnownAs");
        // Optional strings are left out entirely when null, so a reader sees the field as absent
        // rather than as an empty value.
        if (_LastFirstName != null) {
            writer.WriteField("LastFirstName", _LastFirstName);
        }
        if (_Description != null) {
            writer.WriteField("Description", _Description);
        }
        // Enums are written as their member name rather than as a number. An undefined numeric
        // value gives a string of digits from ToString and is written as that string.
        if ( _Type != null ) {
            // A value whose name is "Messaging_Unknown" is left out, so it reads back as an absent
            // field rather than as that member.
            if (_Type.Value.ToString() != "Messaging_Unknown") {
                writer.WriteField("Type", _Type.Value.ToString());
            }
        }
        if ( _Gender != null ) {
            if (_Gender.Value.ToString() != "Messaging_Unknown") {
                writer.WriteField("Gender", _Gender.Value.ToString());
            }
        }
        // Nested messages go through WriteObject, and the writer handles their inner fields.
        if (_Biography != null) {
            writer.WriteObject("Biography", _Biography);
        }
        if (_BirthPlace != null) {
            writer.WriteField("BirthPlace", _BirthPlace);
        }
        if (_DeathPlace != null) {
            writer.WriteField("DeathPlace", _DeathPlace);
        }
        if (_BirthDate != null) {
            writer.WriteObject("BirthDate", _BirthDate);
        }
        if (_DeathDate != null) {
            writer.WriteObject("DeathDate", _DeathDate);
        }
        if (_Country != null) {
            writer.WriteField("Country", _Country);
        }
        writer.BeginArray("YearsActive");
        foreach (var x in _YearsActive) {
            writer.WriteObject("YearsActive", x);
        }
        writer.EndArray  ("YearsActive");
        writer.BeginArray("DecadesActive");
        foreach (var x in _DecadesActive) {
            writer.WriteField("DecadesActive", x);
        }
        writer.EndArray  ("DecadesActive");
        writer.BeginArray("Periods");
        foreach (var x in _Periods) {
            writer.WriteField("Periods", x);
        }
        writer.EndArray  ("Periods");
        if (_ClassicalBiography != null) {
            writer.WriteObject("ClassicalBiography", _ClassicalBiography);
        }
        if (_ComposerImportance.HasValue) {
            writer.WriteField("ComposerImportance", _ComposerImportance.Value);
        }
        writer.BeginArray("Genres");
        foreach (var x in _Genres) {
            writer.WriteField("Genres", x);
        }
        writer.EndArray  ("Genres");
        writer.BeginArray("Images");
        foreach (var x in _Images) {
            writer.WriteObject("Images", x);
        }
        writer.EndArray  ("Images");
        writer.BeginArray("RelatedUrls");
        foreach (var x in _RelatedUrls) {
            writer.WriteObject("RelatedUrls", x);
        }
        writer.EndArray  ("RelatedUrls");
        writer.BeginArray("Relationships");
        foreach (var x in _Relationships) {
            writer.WriteObject("Relationships", x);
        }
        writer.EndArray  ("Relationships");
        if (_MainPerformerAlbumCount.HasValue) {
            writer.WriteField("MainPerformerAlbumCount", _MainPerformerAlbumCount.Value);
        }
        if (_WorkCount.HasValue) {
            writer.WriteField("WorkCount", _WorkCount.Value);
        }
        if (_GloballyInterestingWorkCount.HasValue) {
            writer.WriteField("GloballyInterestingWorkCount", _GloballyInterestingWorkCount.Value);
        }
        if (_IsPick.HasValue) {
            writer.WriteField("IsPick", _IsPick.Value);
        }
        if (_Rating.HasValue) {
            writer.WriteField("Rating", _Rating.Value);
        }
        if (_Popularity.HasValue) {
            writer.WriteField("Popularity", _Popularity.Value);
        }
        if (_Importance.HasValue) {
            writer.WriteField("Importance", _Importance.Value);
        }
        if (_Quality.HasValue) {
            writer.WriteField("Quality", _Quality.Value);
        }
        if (_IsClassicalComposer.HasValue) {
            writer.WriteField("IsClassicalComposer", _IsClassicalComposer.Value);
        }
        if (_ContentHash.HasValue) {
            writer.WriteField("ContentHash", _ContentHash.Value);
        }
        if (_Timestamp.HasValue) {
            writer.WriteField("Timestamp", _Timestamp.Value);
        }
        // UserData uses WriteMessage, the writer's generic message path, rather than WriteObject.
        if (_UserData != null) {
            writer.WriteMessage("UserData", _UserData);
        }
        if (_PerformerPopularity.HasValue) {
            writer.WriteField("PerformerPopularity", _PerformerPopularity.Value);
        }
        if (_PerformerWeight.HasValue) {
            writer.WriteField("PerformerWeight", _PerformerWeight.Value);
        }
        if (_ComposerPopularity.HasValue) {
            writer.WriteField("ComposerPopularity", _ComposerPopularity.Value);
        }
        if (_ComposerWeight.HasValue) {
            writer.WriteField("ComposerWeight", _ComposerWeight.Value);
        }
        if (_Classicalness.HasValue) {
            writer.WriteField("Classicalness", _Classicalness.Value);
        }
        if (_Composerness.HasValue) {
            writer.WriteField("Composerness", _Composerness.Value);
        }
        if (_Producerness.HasValue) {
            writer.WriteField("Producerness", _Producerness.Value);
        }
        if (_AlbumArtistness.HasValue) {
            writer.WriteField("AlbumArtistness", _AlbumArtistness.Value);
        }
        if (_Conductorness.HasValue) {
            writer.WriteField("Conductorness", _Conductorness.Value);
        }
        if (_Ensembleness.HasValue) {
            writer.WriteField("Ensembleness", _Ensembleness.Value);
        }
        if (_Performerness.HasValue) {
            writer.WriteField("Performerness", _Performerness.Value);
        }
        if (_IsNameOnly.HasValue) {
            writer.WriteField("IsNameOnly", _IsNameOnly.Value);
        }
        if (_AvatarCount.HasValue) {
            writer.WriteField("AvatarCount", _AvatarCount.Value);
        }
        if (_PhotoCount.HasValue) {
            writer.WriteField("PhotoCount", _PhotoCount.Value);
        }
        writer.BeginArray("LocalizedName");
        foreach (var x in _LocalizedName) {
            writer.WriteObject("LocalizedName", x);
        }
        writer.EndArray  ("LocalizedName");
        // Extra fields are written after all known ones, so a record that passed through SetField
        // keeps its unknown names on output.
        if (_dynamicmessage != null) {
            _dynamicmessage.Serialize(writer);
        }
    }
    /// <summary>
    /// Supplies an empty nested object for a reader to fill. For a single-valued field the new
    /// object replaces the current one. For a list field it is appended, so each call adds one
    /// element, as with SetField. The caller fills the returned object afterwards, and the field
    /// already holds it.
    /// </summary>
    public   IMessage MakeObjectField(string name) {
        // The old Biography is dropped without being merged into the new one.
        if (name == "Biography") {_Biography = new Biography(); return _Biography;}
        if (name == "BirthDate") {_BirthDate = new Eldelin.Msg.Common.DateTime(); return _BirthDate;}
        if (name == "DeathDate") {_DeathDate = new Eldelin.Msg.Common.DateTime(); return _DeathDate;}
        // The element is added to the list before it is filled, so the list holds it even when the
        // reader stops partway through.
        if (name == "YearsActive") { var newfield = new YearRange(); _YearsActive.Add(newfield);   return newfield;}
        if (name == "ClassicalBiography") {_ClassicalBiography = new Biography(); return _ClassicalBiography;}
        if (name == "Images") { var newfield = new Image(); _Images.Add(newfield);   return newfield;}
        if (name == "RelatedUrls") { var newfield = new RelatedUrl(); _RelatedUrls.Add(newfield);   return newfield;}
        if (name == "Relationships") { var newfield = new PerformerRelationship(); _Relationships.Add(newfield);   return newfield;}
        // UserData has no fixed type to create, so no object is made and null is returned. The
        // name is also not passed on to the dynamic message.
        if (name == "UserData") { return null; }
        if (name == "LocalizedName") { var newfield = new LocalizedText(); _LocalizedName.Add(newfield);   return newfield;}
        // Any other name is passed to the dynamic message, which is created here on first need
        // just as in SetField.
        if ( _dynamicmessage == null ) {
            _dynamicmessage = new DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }


    /// <summary>
    /// Throws FormatException on the first missing required field, then asks each nested object to
    /// validate itself. The prefix builds a path into the error message; with prefix "/p", a
    /// missing Name reports "Non-nullable field /p/Name is missing".
    /// </summary>
    public         void Validate(string prefix) {
        // Checks the flag bit rather than the value, because a default Sooid cannot be told apart
        // from a real one. After Clear, the bit is 0 until PerformerId is assigned again.
        if ((_setFlag0 &  (1u <<  0)) == 0) {throw new FormatException(
            string.Format("Non-nullable field {0}/PerformerId is missing", prefix));}
        // Only null counts as missing, so an empty Name passes.
        if (_Name == null) {throw new FormatException(
            string.Format("Non-nullable field {0}/Name is missing", prefix)); } 
        if (_Biography != null) {
            _Biography.Validate(prefix + "/Biography");
        }
        if (_BirthDate != null) {
            _BirthDate.Validate(prefix + "/BirthDate");
        }
        if (_DeathDate != null) {
            _DeathDate.Validate(prefix + "/DeathDate");
        }
        {int _loopctr = 0;
         // The counter numbers the elements in list order so a failure can be located.
         foreach (var x in _YearsActive) {
            // The index goes straight after the prefix and the field name after the index. With
            // prefix "/p", the second element reports the path "/p[1]/YearsActive".
            x.Validate(prefix + "[" + _loopctr.ToString() + "]/" + "YearsActive");
             _loopctr++ ;
        }}
        if (_ClassicalBiography != null) {
            _ClassicalBiography.Validate(prefix + "/ClassicalBiography");
        }
        {int _loopctr = 0;
         foreach (var x in _Images) {
            x.Validate(prefix + "[" + _loopctr.ToString() + "]/" + "Images");
             _loopctr++ ;
        }}
        {int _loopctr = 0;
         foreach (var x in _RelatedUrls) {
            x.Validate(prefix + "[" + _loopctr.ToString() + "]/" + "RelatedUrls");
             _loopctr++ ;
        }}
        {int _loopctr = 0;
         foreach (var x in _Relationships) {
            x.Validate(prefix + "[" + _loopctr.ToString() + "]/" + "Relationships");
             _loopctr++ ;
        }}
        {int _loopctr = 0;
         foreach (var x in _LocalizedName) {
            x.Validate(prefix + "[" + _loopctr.ToString() + "]/" + "LocalizedName");
             _loopctr++ ;
        }}
    }

    /// <summary>
    /// Puts the record back into its just-constructed state while keeping the same list objects.
    /// Lists are cleared in place, so references obtained earlier from the getters still point at
    /// the record's lists and are now empty.
    /// </summary>
    public  void Clear() {
        // Resets the id value directly, without the setter. The flag is reset separately at the
        // end of this method.
        _PerformerId                   = default(Sooid);
        _ZalsabexPerformerId               = null;
        // Clear, not replacement, so the list object stays the same. Code holding the list from
        // the SourcePerformerIds getter keeps following this record.
        _SourcePerformerIds            .Clear();
        _Name                          = null;
        _AlsoKnownAs                   .Clear();
        _LastFirstName                 = null;
        _Description                   = null;
        _Type                          = null;
        _Gender                        = null;
        _Biography                     = null;
        _BirthPlace                    = null;
        _DeathPlace                    = null;
        _BirthDate                     = null;
        _DeathDate                     = null;
        _Country                       = null;
        _YearsActive                   .Clear();
        _DecadesActive                 .Clear();
        _Periods                       .Clear();
        _ClassicalBiography            = null;
        _ComposerImportance            = null;
        _Genres                        .Clear();
        _Images                        .Clear();
        _RelatedUrls                   .Clear();
        _Relationships                 .Clear();
        _MainPerformerAlbumCount       = null;
        _WorkCount                     = null;
        _GloballyInterestingWorkCount  = null;
        _IsPick                        = null;
        _Rating                        = null;
        _Popularity                    = null;
        _Importance                    = null;
        _Quality                       = null;
        _IsClassicalComposer           = null;
        _ContentHash                   = null;
        _Timestamp                     = null;
        _UserData                      = null;
        _PerformerPopularity           = null;
        _PerformerWeight               = null;
        _ComposerPopularity            = null;
        _ComposerWeight                = null;
        _Classicalness                 = null;
        _Composerness                  = null;
        _Producerness                  = null;
        _AlbumArtistness               = null;
        _Conductorness                 = null;
        _Ensembleness                  = null;
        _Performerness                 = null;
        _IsNameOnly                    = null;
        _AvatarCount                   = null;
        _PhotoCount                    = null;
        _LocalizedName                 .Clear();
        // Without this reset, Validate would still treat PerformerId as present after Clear.
        _setFlag0 = 0;
        // Drops all unknown fields held from earlier SetField or MakeObjectField calls.
        _dynamicmessage = null;
    }
#endregion

    /// <summary>
    /// Holds the single Performer returned by Empty. The private constructor stops other code from
    /// creating Singleton instances.
    /// </summary>
    internal class Singleton {
        private Singleton() {
        }
        /// <summary>
        /// This field is public and not readonly, so any code that can reach it can replace the
        /// instance that Empty returns.
        /// </summary>
        public static Performer Instance = new Performer();
    }
}
}
