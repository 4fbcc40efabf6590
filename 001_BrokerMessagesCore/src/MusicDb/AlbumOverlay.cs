/*
 * Carries a set of optional changes to one album as a message that can be built field by field,
 * copied, checked and written out. Scalar values sit in nullable fields, where null means "not
 * supplied". Collections come as Add/Remove list pairs plus a Tags list, and nested objects
 * (dates, credits, review, relationships) are held by reference. Callers fill an instance through
 * the typed properties, or by name through SetField for scalars and list elements and
 * MakeObjectField for nested objects. Any name not recognised goes into a lazily created
 * DynamicMessage. Serialize writes known fields in a fixed order and then those extra fields, and
 * Validate requires that AlbumId was assigned through its property since construction or the last
 * Clear.
 */
using Eldelin.Msg.Common;
using Eldelin.Msg.Metadata;
using System;
using System.Collections.Generic;
using Messaging;

namespace MusicDb
{
  /// <summary>
  /// Implements IMessage for name-based filling, validation and serialization, and ICloneable
  /// through a deep copy that returns object, so callers must cast the result back to AlbumOverlay.
  /// </summary>
  public class AlbumOverlay: IMessage, ICloneable
  {
    /// <summary>
    /// Leaves every field at its initializer: nullable values null, lists empty and the AlbumId
    /// flag unset, so Validate throws on a new instance until AlbumId is assigned.
    /// </summary>
    public AlbumOverlay() {}
    
    /// <summary>
    /// Each call returns the same instance, built once by the Singleton holder's static
    /// initializer, so its fields and lists are shared by every caller that reads Empty.
    /// </summary>
    public static AlbumOverlay Empty
    {
      get { return Singleton.Instance; }
    }
    
    /// <summary>
    /// Uses the runtime type rather than a fixed string, so for this class it yields
    /// "MusicDb.AlbumOverlay", and a derived type would report its own full name.
    /// </summary>
    public string MessageTypeName
    {
      get { return this.GetType().FullName; }
    }
    
    /// <summary>
    /// Holds fields whose names SetField and MakeObjectField do not recognise, plus whatever
    /// EnumHelper does with it for Type; it stays null until first needed, and Serialize, Clone and
    /// Clear all treat null as "no extra fields".
    /// </summary>
    private DynamicMessage _dynamicmessage = null;
    /// <summary>
    /// Bit 0x01 records that the AlbumId setter has run; it is the only bit set or tested here,
    /// Validate reads it, and Clear resets the whole word to zero.
    /// </summary>
    private uint _setFlag0 = 0;
    /// <summary>
    /// AlbumId is the only non-nullable value, so it starts at default(Sooid), and Serialize writes
    /// it even when it was never assigned.
    /// </summary>
    private Sooid _AlbumId = default(Sooid);
    /// <summary>
    /// Null means the timestamp was not supplied, and Serialize then omits it; any long, including
    /// zero or negative, is written as given.
    /// </summary>
    private long? _Timestamp = null;
    /// <summary>
    /// The ClearBase and PreferLocal flags are only stored, copied and serialized by this class;
    /// null drops them from the output, while an explicit false is still written, so false and null
    /// are distinct states.
    /// </summary>
    private bool? _ClearBaseMetadataAlbumId = null;
    /// <summary>
    /// Unlike AlbumId this identifier is nullable, so it may be left out; SetField unboxes a plain
    /// Sooid and wraps it into the nullable form.
    /// </summary>
    private Sooid? _MetadataAlbumId = null;
    /// <summary>
    /// Null strings are omitted by Serialize, but an empty string is not null and is written as a
    /// field.
    /// </summary>
    private string _Title = null;
    private bool? _PreferLocalTitle = null;
    private bool? _ClearBasePerformanceGrouping = null;
    private bool? _PreferLocalPerformanceGrouping = null;
    private bool? _ClearBaseLastFirstPerformedBySortKey = null;
    private string _LastFirstPerformedBySortKey = null;
    private bool? _ClearBaseOriginalReleaseDate = null;
    private bool? _PreferLocalOriginalReleaseDate = null;
    /// <summary>
    /// Fully qualified because both System and Eldelin.Msg.Common are imported and each has a
    /// DateTime type; these are reference objects that Clone copies by calling their Clone and
    /// Validate checks under the field's path.
    /// </summary>
    private Eldelin.Msg.Common.DateTime _OriginalReleaseDate = null;
    private bool? _ClearBaseReleaseDate = null;
    private bool? _PreferLocalReleaseDate = null;
    private Eldelin.Msg.Common.DateTime _ReleaseDate = null;
    private bool? _ClearBaseRecordingStartDate = null;
    private Eldelin.Msg.Common.DateTime _RecordingStartDate = null;
    private bool? _ClearBaseRecordingEndDate = null;
    private Eldelin.Msg.Common.DateTime _RecordingEndDate = null;
    private bool? _ClearBaseMainPerformerIds = null;
    /// <summary>
    /// The list fields start empty, and this class's own code only clears them in place or replaces
    /// them through the setters' copies, so the getters hand out a live list that callers may add
    /// to directly.
    /// </summary>
    private List<Sooid> _AddMainPerformerIds = new System.Collections.Generic.List<Sooid>();
    private List<Sooid> _RemoveMainPerformerIds = new System.Collections.Generic.List<Sooid>();
    private bool? _ClearBaseCredits = null;
    private List<Credit> _AddCredits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>();
    private List<Credit> _RemoveCredits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>();
    private bool? _ClearBaseContainsExplicitContent = null;
    private bool? _ContainsExplicitContent = null;
    private bool? _ClearBaseIsCompilation = null;
    private bool? _IsCompilation = null;
    private bool? _ClearBaseIsLive = null;
    private bool? _IsLive = null;
    private bool? _ClearBaseIsBootleg = null;
    private bool? _IsBootleg = null;
    private bool? _ClearBaseIsPick = null;
    private bool? _IsPick = null;
    private bool? _ClearBaseType = null;
    /// <summary>
    /// Stored as a nullable enum; SetField routes incoming values through EnumHelper.SetFieldParse
    /// rather than a plain cast, and Serialize writes the enum's name instead of its number.
    /// </summary>
    private AlbumType? _Type = null;
    private bool? _ClearBaseRating = null;
    private int? _Rating = null;
    private bool? _ClearBaseGenres = null;
    private List<string> _AddGenres = new System.Collections.Generic.List<string>();
    private List<string> _RemoveGenres = new System.Collections.Generic.List<string>();
    private bool? _ClearBaseLabels = null;
    private bool? _PreferLocalLabels = null;
    private List<string> _AddLabels = new System.Collections.Generic.List<string>();
    private List<string> _RemoveLabels = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Tags is the only list here without a matching Remove list or ClearBase flag; it is copied,
    /// cleared and serialized like the others.
    /// </summary>
    private List<string> _Tags = new System.Collections.Generic.List<string>();
    private bool? _ClearBaseImageIds = null;
    private List<long> _AddImageIds = new System.Collections.Generic.List<long>();
    private List<long> _RemoveImageIds = new System.Collections.Generic.List<long>();
    private bool? _ClearBasePreferLocalMainImage = null;
    private bool? _PreferLocalMainImage = null;
    private bool? _ClearBaseMainImageId = null;
    private long? _MainImageId = null;
    private bool? _ClearBaseReview = null;
    private Review _Review = null;
    private bool? _ClearBaseRelationships = null;
    private List<AlbumRelationship> _AddRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.AlbumRelationship>();
    private List<AlbumRelationship> _RemoveRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.AlbumRelationship>();
    /// <summary>
    /// Stored and serialized on its own, with no ClearBase or PreferLocal companion in this class.
    /// </summary>
    private bool? _IsUserHidden = null;
    private bool? _ClearBaseVersion = null;
    private string _Version = null;
    private bool? _ClearBaseDuplicateOf = null;
    private Sooid? _DuplicateOf = null;
    private bool? _ClearBaseProductCode = null;
    private bool? _PreferLocalProductCode = null;
    private string _ProductCode = null;
    private bool? _ClearBaseCatalogNumber = null;
    private bool? _PreferLocalCatalogNumber = null;
    private string _CatalogNumber = null;
    private bool? _ClearBaseCountry = null;
    private bool? _PreferLocalCountry = null;
    private string _Country = null;
    /// <summary>
    /// PerformedBy has a PreferLocal flag but no ClearBase flag in this class; both are written
    /// only when non-null.
    /// </summary>
    private string _PerformedBy = null;
    private bool? _PreferLocalPerformedBy = null;
    /// <summary>
    /// The only property whose setter does more than store the value: it also marks bit 0x01 in
    /// _setFlag0, which is what Validate tests.
    /// </summary>
    public Sooid AlbumId
    {
      get { return _AlbumId; }
      
      set
      {
        _AlbumId = (Sooid)value;
        
        // The flag records that an assignment happened, not what was assigned, so setting AlbumId
        // to default(Sooid) still satisfies Validate.
        _setFlag0 |= 0x01;
      }
    }
    
    /// <summary>
    /// Assigning null removes the timestamp from the next Serialize call; SetField only ever
    /// assigns a non-null long.
    /// </summary>
    public long? Timestamp
    {
      get { return _Timestamp; }
      set { _Timestamp = (long?)value; }
    }

    public bool? ClearBaseMetadataAlbumId
    {
      get { return _ClearBaseMetadataAlbumId; }
      set { _ClearBaseMetadataAlbumId = (bool?)value; }
    }

    /// <summary>
    /// Reading the property gives null when no identifier was supplied; Clone and Serialize both
    /// keep that null as absent.
    /// </summary>
    public Sooid? MetadataAlbumId
    {
      get { return _MetadataAlbumId; }
      set { _MetadataAlbumId = (Sooid?)value; }
    }

    /// <summary>
    /// Title is copied by reference in Clone, which is sufficient because strings are immutable.
    /// </summary>
    public string Title
    {
      get { return _Title; }
      set { _Title = (string)value; }
    }

    public bool? PreferLocalTitle
    {
      get { return _PreferLocalTitle; }
      set { _PreferLocalTitle = (bool?)value; }
    }

    public bool? ClearBasePerformanceGrouping
    {
      get { return _ClearBasePerformanceGrouping; }
      set { _ClearBasePerformanceGrouping = (bool?)value; }
    }

    public bool? PreferLocalPerformanceGrouping
    {
      get { return _PreferLocalPerformanceGrouping; }
      set { _PreferLocalPerformanceGrouping = (bool?)value; }
    }

    public bool? ClearBaseLastFirstPerformedBySortKey
    {
      get { return _ClearBaseLastFirstPerformedBySortKey; }
      set { _ClearBaseLastFirstPerformedBySortKey = (bool?)value; }
    }

    public string LastFirstPerformedBySortKey
    {
      get { return _LastFirstPerformedBySortKey; }
      set { _LastFirstPerformedBySortKey = (string)value; }
    }

    public bool? ClearBaseOriginalReleaseDate
    {
      get { return _ClearBaseOriginalReleaseDate; }
      set { _ClearBaseOriginalReleaseDate = (bool?)value; }
    }

    public bool? PreferLocalOriginalReleaseDate
    {
      get { return _PreferLocalOriginalReleaseDate; }
      set { _PreferLocalOriginalReleaseDate = (bool?)value; }
    }
    
    /// <summary>
    /// Assigning null removes the date from output and from validation; MakeObjectField replaces
    /// this value with a new empty DateTime when the name arrives as an object.
    /// </summary>
    public Eldelin.Msg.Common.DateTime OriginalReleaseDate
    {
      get { return _OriginalReleaseDate; }
      set { _OriginalReleaseDate = (Eldelin.Msg.Common.DateTime)value; }
    }

    public bool? ClearBaseReleaseDate
    {
      get { return _ClearBaseReleaseDate; }
      set { _ClearBaseReleaseDate = (bool?)value; }
    }

    public bool? PreferLocalReleaseDate
    {
      get { return _PreferLocalReleaseDate; }
      set { _PreferLocalReleaseDate = (bool?)value; }
    }
    
    public Eldelin.Msg.Common.DateTime ReleaseDate
    {
      get { return _ReleaseDate; }
      set { _ReleaseDate = (Eldelin.Msg.Common.DateTime)value; }
    }

    public bool? ClearBaseRecordingStartDate
    {
      get { return _ClearBaseRecordingStartDate; }
      set { _ClearBaseRecordingStartDate = (bool?)value; }
    }
    
    public Eldelin.Msg.Common.DateTime RecordingStartDate
    {
      get { return _RecordingStartDate; }
      set { _RecordingStartDate = (Eldelin.Msg.Common.DateTime)value; }
    }

    public bool? ClearBaseRecordingEndDate
    {
      get { return _ClearBaseRecordingEndDate; }
      set { _ClearBaseRecordingEndDate = (bool?)value; }
    }
    
    public Eldelin.Msg.Common.DateTime RecordingEndDate
    {
      get { return _RecordingEndDate; }
      set { _RecordingEndDate = (Eldelin.Msg.Common.DateTime)value; }
    }

    public bool? ClearBaseMainPerformerIds
    {
      get { return _ClearBaseMainPerformerIds; }
      set { _ClearBaseMainPerformerIds = (bool?)value; }
    }
    
    /// <summary>
    /// The getter returns the live backing list, so Clone and other callers add to it directly. The
    /// setter copies the given sequence into a new list, so later changes to the caller's
    /// collection are not seen here, and passing null makes the List constructor throw
    /// ArgumentNullException.
    /// </summary>
    public IList<Sooid> AddMainPerformerIds
    {
      get { return _AddMainPerformerIds; }
      set { _AddMainPerformerIds = new System.Collections.Generic.List<Sooid>(value); }
    }
    
    /// <summary>
    /// Same contract as AddMainPerformerIds: live list out, copied list in. Nothing stops an
    /// identifier from appearing in both the Add and the Remove list.
    /// </summary>
    public IList<Sooid> RemoveMainPerformerIds
    {
      get { return _RemoveMainPerformerIds; }
      set { _RemoveMainPerformerIds = new System.Collections.Generic.List<Sooid>(value); }
    }

    public bool? ClearBaseCredits
    {
      get { return _ClearBaseCredits; }
      set { _ClearBaseCredits = (bool?)value; }
    }
    
    /// <summary>
    /// Credits are reference objects held as given; the setter copies the list but not the Credit
    /// objects, so the same Credit can be shared with the caller until Clone makes separate copies.
    /// </summary>
    public IList<Credit> AddCredits
    {
      get { return _AddCredits; }
      set { _AddCredits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>(value); }
    }
    
    public IList<Credit> RemoveCredits
    {
      get { return _RemoveCredits; }
      set { _RemoveCredits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>(value); }
    }

    public bool? ClearBaseContainsExplicitContent
    {
      get { return _ClearBaseContainsExplicitContent; }
      set { _ClearBaseContainsExplicitContent = (bool?)value; }
    }

    public bool? ContainsExplicitContent
    {
      get { return _ContainsExplicitContent; }
      set { _ContainsExplicitContent = (bool?)value; }
    }

    public bool? ClearBaseIsCompilation
    {
      get { return _ClearBaseIsCompilation; }
      set { _ClearBaseIsCompilation = (bool?)value; }
    }

    public bool? IsCompilation
    {
      get { return _IsCompilation; }
      set { _IsCompilation = (bool?)value; }
    }

    public bool? ClearBaseIsLive
    {
      get { return _ClearBaseIsLive; }
      set { _ClearBaseIsLive = (bool?)value; }
    }

    public bool? IsLive
    {
      get { return _IsLive; }
      set { _IsLive = (bool?)value; }
    }

    public bool? ClearBaseIsBootleg
    {
      get { return _ClearBaseIsBootleg; }
      set { _ClearBaseIsBootleg = (bool?)value; }
    }

    public bool? IsBootleg
    {
      get { return _IsBootleg; }
      set { _IsBootleg = (bool?)value; }
    }

    public bool? ClearBaseIsPick
    {
      get { return _ClearBaseIsPick; }
      set { _ClearBaseIsPick = (bool?)value; }
    }

    public bool? IsPick
    {
      get { return _IsPick; }
      set { _IsPick = (bool?)value; }
    }

    public bool? ClearBaseType
    {
      get { return _ClearBaseType; }
      set { _ClearBaseType = (bool?)value; }
    }
    
    /// <summary>
    /// Null omits the field. A value whose name is "Messaging_Unknown" is also left out of the
    /// serialized output.
    /// </summary>
    public AlbumType? Type
    {
      get { return _Type; }
      set { _Type = (AlbumType?)value; }
    }

    public bool? ClearBaseRating
    {
      get { return _ClearBaseRating; }
      set { _ClearBaseRating = (bool?)value; }
    }

    /// <summary>
    /// No range is enforced on Rating here; any int, including zero or negative values, is stored
    /// and written.
    /// </summary>
    public int? Rating
    {
      get { return _Rating; }
      set { _Rating = (int?)value; }
    }

    public bool? ClearBaseGenres
    {
      get { return _ClearBaseGenres; }
      set { _ClearBaseGenres = (bool?)value; }
    }
    
    /// <summary>
    /// Genre and label strings are held as given, including duplicates, nulls and empty strings;
    /// Serialize writes each element in list order.
    /// </summary>
    public IList<string> AddGenres
    {
      get { return _AddGenres; }
      set { _AddGenres = new System.Collections.Generic.List<string>(value); }
    }
    
    public IList<string> RemoveGenres
    {
      get { return _RemoveGenres; }
      set { _RemoveGenres = new System.Collections.Generic.List<string>(value); }
    }

    public bool? ClearBaseLabels
    {
      get { return _ClearBaseLabels; }
      set { _ClearBaseLabels = (bool?)value; }
    }

    public bool? PreferLocalLabels
    {
      get { return _PreferLocalLabels; }
      set { _PreferLocalLabels = (bool?)value; }
    }
    
    public IList<string> AddLabels
    {
      get { return _AddLabels; }
      set { _AddLabels = new System.Collections.Generic.List<string>(value); }
    }
    
    public IList<string> RemoveLabels
    {
      get { return _RemoveLabels; }
      set { _RemoveLabels = new System.Collections.Generic.List<string>(value); }
    }
    
    /// <summary>
    /// Each SetField("Tags", ...) call appends one string, so repeated names accumulate rather than
    /// overwrite.
    /// </summary>
    public IList<string> Tags
    {
      get { return _Tags; }
      set { _Tags = new System.Collections.Generic.List<string>(value); }
    }

    public bool? ClearBaseImageIds
    {
      get { return _ClearBaseImageIds; }
      set { _ClearBaseImageIds = (bool?)value; }
    }
    
    /// <summary>
    /// Image identifiers are plain longs; SetField unboxes exactly a long, so a boxed int passed
    /// for "AddImageIds" throws InvalidCastException.
    /// </summary>
    public IList<long> AddImageIds
    {
      get { return _AddImageIds; }
      set { _AddImageIds = new System.Collections.Generic.List<long>(value); }
    }
    
    public IList<long> RemoveImageIds
    {
      get { return _RemoveImageIds; }
      set { _RemoveImageIds = new System.Collections.Generic.List<long>(value); }
    }

    public bool? ClearBasePreferLocalMainImage
    {
      get { return _ClearBasePreferLocalMainImage; }
      set { _ClearBasePreferLocalMainImage = (bool?)value; }
    }

    public bool? PreferLocalMainImage
    {
      get { return _PreferLocalMainImage; }
      set { _PreferLocalMainImage = (bool?)value; }
    }

    public bool? ClearBaseMainImageId
    {
      get { return _ClearBaseMainImageId; }
      set { _ClearBaseMainImageId = (bool?)value; }
    }

    /// <summary>
    /// MainImageId is a nullable long, independent of the AddImageIds and RemoveImageIds lists;
    /// nothing here checks that it appears in either.
    /// </summary>
    public long? MainImageId
    {
      get { return _MainImageId; }
      set { _MainImageId = (long?)value; }
    }

    public bool? ClearBaseReview
    {
      get { return _ClearBaseReview; }
      set { _ClearBaseReview = (bool?)value; }
    }
    
    /// <summary>
    /// Holds the Review object by reference; SetField stores the caller's object as is, while
    /// MakeObjectField replaces it with a new empty Review for the caller to fill.
    /// </summary>
    public Review Review
    {
      get { return _Review; }
      set { _Review = (Review)value; }
    }

    public bool? ClearBaseRelationships
    {
      get { return _ClearBaseRelationships; }
      set { _ClearBaseRelationships = (bool?)value; }
    }
    
    /// <summary>
    /// Relationship elements are reference objects; Validate checks each one, and Clone copies each
    /// through its own Clone.
    /// </summary>
    public IList<AlbumRelationship> AddRelationships
    {
      get { return _AddRelationships; }
      set { _AddRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.AlbumRelationship>(value); }
    }
    
    public IList<AlbumRelationship> RemoveRelationships
    {
      get { return _RemoveRelationships; }
      set { _RemoveRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.AlbumRelationship>(value); }
    }

    public bool? IsUserHidden
    {
      get { return _IsUserHidden; }
      set { _IsUserHidden = (bool?)value; }
    }

    public bool? ClearBaseVersion
    {
      get { return _ClearBaseVersion; }
      set { _ClearBaseVersion = (bool?)value; }
    }

    public string Version
    {
      get { return _Version; }
      set { _Version = (string)value; }
    }

    public bool? ClearBaseDuplicateOf
    {
      get { return _ClearBaseDuplicateOf; }
      set { _ClearBaseDuplicateOf = (bool?)value; }
    }

    /// <summary>
    /// SetField unboxes a plain Sooid and stores it as the nullable value; null here means no
    /// duplicate target was supplied.
    /// </summary>
    public Sooid? DuplicateOf
    {
      get { return _DuplicateOf; }
      set { _DuplicateOf = (Sooid?)value; }
    }

    public bool? ClearBaseProductCode
    {
      get { return _ClearBaseProductCode; }
      set { _ClearBaseProductCode = (bool?)value; }
    }

    public bool? PreferLocalProductCode
    {
      get { return _PreferLocalProductCode; }
      set { _PreferLocalProductCode = (bool?)value; }
    }

    public string ProductCode
    {
      get { return _ProductCode; }
      set { _ProductCode = (string)value; }
    }

    public bool? ClearBaseCatalogNumber
    {
      get { return _ClearBaseCatalogNumber; }
      set { _ClearBaseCatalogNumber = (bool?)value; }
    }

    public bool? PreferLocalCatalogNumber
    {
      get { return _PreferLocalCatalogNumber; }
      set { _PreferLocalCatalogNumber = (bool?)value; }
    }

    public string CatalogNumber
    {
      get { return _CatalogNumber; }
      set { _CatalogNumber = (string)value; }
    }

    public bool? ClearBaseCountry
    {
      get { return _ClearBaseCountry; }
      set { _ClearBaseCountry = (bool?)value; }
    }

    public bool? PreferLocalCountry
    {
      get { return _PreferLocalCountry; }
      set { _PreferLocalCountry = (bool?)value; }
    }

    public string Country
    {
      get { return _Country; }
      set { _Country = (string)value; }
    }

    public string PerformedBy
    {
      get { return _PerformedBy; }
      set { _PerformedBy = (string)value; }
    }

    public bool? PreferLocalPerformedBy
    {
      get { return _PreferLocalPerformedBy; }
      set { _PreferLocalPerformedBy = (bool?)value; }
    }
    
    /// <summary>
    /// Delegates formatting to StringMessageWriter.MessageToStringForLog, so the text depends on
    /// that writer rather than on anything in this class.
    /// </summary>
    public override string ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    
    /// <summary>
    /// Sets one value by field name: scalar names overwrite the property, and list names append a
    /// single element per call, so a list arrives as repeated calls with the same name. Values are
    /// unboxed with exact-type casts, so a wrong boxed type throws InvalidCastException. A null
    /// name throws NullReferenceException at name[0], and an empty name throws
    /// IndexOutOfRangeException. Names that match no case are passed to the dynamic message.
    /// </summary>
    public void SetField(string name, object value)
    {
      // Branching on the first letter narrows the exact string comparisons to one group; a new
      // field must be added under the case for its first letter, or calls for it fall through to
      // the dynamic message.
      switch (name[0])
      {
        case 'A':
          // Goes through the property rather than the field so that the AlbumId flag is set;
          // writing _AlbumId directly would leave Validate throwing.
          if(name == "AlbumId")
          {
            Sooid AlbumId__SET_Value = (Sooid)value;
            this.AlbumId = AlbumId__SET_Value;
            return;
          }
          // Appends rather than replaces, so duplicates are kept; for example two calls with the
          // same id leave a list of length 2.
          if(name == "AddMainPerformerIds")
          {
            Sooid AddMainPerformerIds__ADD_Value = (Sooid)value;
            _AddMainPerformerIds.Add(AddMainPerformerIds__ADD_Value);
            return;
          }
          if(name == "AddCredits")
          {
            Eldelin.Msg.Metadata.Credit AddCredits__ADD_Value = (Eldelin.Msg.Metadata.Credit)value;
            _AddCredits.Add(AddCredits__ADD_Value);
            return;
          }
          if(name == "AddGenres")
          {
            string AddGenres__ADD_Value = (string)value;
            _AddGenres.Add(AddGenres__ADD_Value);
            return;
          }
          if(name == "AddLabels")
          {
            string AddLabels__ADD_Value = (string)value;
            _AddLabels.Add(AddLabels__ADD_Value);
            return;
          }
          if(name == "AddImageIds")
          {
            long AddImageIds__ADD_Value = (long)value;
            _AddImageIds.Add(AddImageIds__ADD_Value);
            return;
          }
          if(name == "AddRelationships")
          {
            Eldelin.Msg.Metadata.AlbumRelationship AddRelationships__ADD_Value = (Eldelin.Msg.Metadata.AlbumRelationship)value;
            _AddRelationships.Add(AddRelationships__ADD_Value);
            return;
          }
          break;
        // Example: SetField("Tags", "rock") enters this case, fails the Timestamp, Title and Type
        // comparisons, matches Tags, and leaves _Tags one element longer.
        case 'T':
          if(name == "Timestamp")
          {
            // Unboxing requires exactly a boxed long; a boxed int such as 5 throws
            // InvalidCastException here rather than being widened.
            long Timestamp__SET_Value = (long)value;
            this.Timestamp = Timestamp__SET_Value;
            return;
          }
          if(name == "Title")
          {
            string Title__SET_Value = (string)value;
            this.Title = Title__SET_Value;
            return;
          }
          if(name == "Type")
          {
            // The enum value is converted by EnumHelper.SetFieldParse rather than cast directly;
            // _dynamicmessage is passed by reference, so the helper can assign it as well as use
            // it.
            Eldelin.Msg.Metadata.AlbumType Type__SET_Value = (Eldelin.Msg.Metadata.AlbumType)EnumHelper.SetFieldParse(name, typeof(Eldelin.Msg.Metadata.AlbumType), value, ref _dynamicmessage);
            this.Type = Type__SET_Value;
            return;
          }
          if(name == "Tags")
          {
            string Tags__ADD_Value = (string)value;
            _Tags.Add(Tags__ADD_Value);
            return;
          }
          break;
        // Grouping is by first letter only, so this case also holds ContainsExplicitContent,
        // CatalogNumber and Country alongside the ClearBase flags.
        case 'C':
          if(name == "ClearBaseMetadataAlbumId")
          {
            // A boxed non-bool value throws InvalidCastException; a null value throws
            // NullReferenceException, because the cast targets bool and not bool?.
            bool ClearBaseMetadataAlbumId__SET_Value = (bool)value;
            this.ClearBaseMetadataAlbumId = ClearBaseMetadataAlbumId__SET_Value;
            return;
          }
          if(name == "ClearBasePerformanceGrouping")
          {
            bool ClearBasePerformanceGrouping__SET_Value = (bool)value;
            this.ClearBasePerformanceGrouping = ClearBasePerformanceGrouping__SET_Value;
            return;
          }
          if(name == "ClearBaseLastFirstPerformedBySortKey")
          {
            bool ClearBaseLastFirstPerformedBySortKey__SET_Value = (bool)value;
            this.ClearBaseLastFirstPerformedBySortKey = ClearBaseLastFirstPerformedBySortKey__SET_Value;
            return;
          }
          if(name == "ClearBaseOriginalReleaseDate")
          {
            bool ClearBaseOriginalReleaseDate__SET_Value = (bool)value;
            this.ClearBaseOriginalReleaseDate = ClearBaseOriginalReleaseDate__SET_Value;
            return;
          }
          if(name == "ClearBaseReleaseDate")
          {
            bool ClearBaseReleaseDate__SET_Value = (bool)value;
            this.ClearBaseReleaseDate = ClearBaseReleaseDate__SET_Value;
            return;
          }
          if(name == "ClearBaseRecordingStartDate")
          {
            bool ClearBaseRecordingStartDate__SET_Value = (bool)value;
            this.ClearBaseRecordingStartDate = ClearBaseRecordingStartDate__SET_Value;
            return;
          }
          if(name == "ClearBaseRecordingEndDate")
          {
            bool ClearBaseRecordingEndDate__SET_Value = (bool)value;
            this.ClearBaseRecordingEndDate = ClearBaseRecordingEndDate__SET_Value;
            return;
          }
          if(name == "ClearBaseMainPerformerIds")
          {
            bool ClearBaseMainPerformerIds__SET_Value = (bool)value;
            this.ClearBaseMainPerformerIds = ClearBaseMainPerformerIds__SET_Value;
            return;
          }
          if(name == "ClearBaseCredits")
          {
            bool ClearBaseCredits__SET_Value = (bool)value;
            this.ClearBaseCredits = ClearBaseCredits__SET_Value;
            return;
          }
          if(name == "ClearBaseContainsExplicitContent")
          {
            bool ClearBaseContainsExplicitContent__SET_Value = (bool)value;
            this.ClearBaseContainsExplicitContent = ClearBaseContainsExplicitContent__SET_Value;
            return;
          }
          if(name == "ContainsExplicitContent")
          {
            bool ContainsExplicitContent__SET_Value = (bool)value;
            this.ContainsExplicitContent = ContainsExplicitContent__SET_Value;
            return;
          }
          if(name == "ClearBaseIsCompilation")
          {
            bool ClearBaseIsCompilation__SET_Value = (bool)value;
            this.ClearBaseIsCompilation = ClearBaseIsCompilation__SET_Value;
            return;
          }
          if(name == "ClearBaseIsLive")
          {
            bool ClearBaseIsLive__SET_Value = (bool)value;
            this.ClearBaseIsLive = ClearBaseIsLive__SET_Value;
            return;
          }
          if(name == "ClearBaseIsBootleg")
          {
            bool ClearBaseIsBootleg__SET_Value = (bool)value;
            this.ClearBaseIsBootleg = ClearBaseIsBootleg__SET_Value;
            return;
          }
          if(name == "ClearBaseIsPick")
          {
            bool ClearBaseIsPick__SET_Value = (bool)value;
            this.ClearBaseIsPick = ClearBaseIsPick__SET_Value;
            return;
          }
          if(name == "ClearBaseType")
          {
            bool ClearBaseType__SET_Value = (bool)value;
            this.ClearBaseType = ClearBaseType__SET_Value;
            return;
          }
          if(name == "ClearBaseRating")
          {
            bool ClearBaseRating__SET_Value = (bool)value;
            this.ClearBaseRating = ClearBaseRating__SET_Value;
            return;
          }
          if(name == "ClearBaseGenres")
          {
            bool ClearBaseGenres__SET_Value = (bool)value;
            this.ClearBaseGenres = ClearBaseGenres__SET_Value;
            return;
          }
          if(name == "ClearBaseLabels")
          {
            bool ClearBaseLabels__SET_Value = (bool)value;
            this.ClearBaseLabels = ClearBaseLabels__SET_Value;
            return;
          }
          if(name == "ClearBaseImageIds")
          {
            bool ClearBaseImageIds__SET_Value = (bool)value;
            this.ClearBaseImageIds = ClearBaseImageIds__SET_Value;
            return;
          }
          if(name == "ClearBasePreferLocalMainImage")
          {
            bool ClearBasePreferLocalMainImage__SET_Value = (bool)value;
            this.ClearBasePreferLocalMainImage = ClearBasePreferLocalMainImage__SET_Value;
            return;
          }
          if(name == "ClearBaseMainImageId")
          {
            bool ClearBaseMainImageId__SET_Value = (bool)value;
            this.ClearBaseMainImageId = ClearBaseMainImageId__SET_Value;
            return;
          }
          if(name == "ClearBaseReview")
          {
            bool ClearBaseReview__SET_Value = (bool)value;
            this.ClearBaseReview = ClearBaseReview__SET_Value;
            return;
          }
          if(name == "ClearBaseRelationships")
          {
            bool ClearBaseRelationships__SET_Value = (bool)value;
            this.ClearBaseRelationships = ClearBaseRelationships__SET_Value;
            return;
          }
          if(name == "ClearBaseVersion")
          {
            bool ClearBaseVersion__SET_Value = (bool)value;
            this.ClearBaseVersion = ClearBaseVersion__SET_Value;
            return;
          }
          if(name == "ClearBaseDuplicateOf")
          {
            bool ClearBaseDuplicateOf__SET_Value = (bool)value;
            this.ClearBaseDuplicateOf = ClearBaseDuplicateOf__SET_Value;
            return;
          }
          if(name == "ClearBaseProductCode")
          {
            bool ClearBaseProductCode__SET_Value = (bool)value;
            this.ClearBaseProductCode = ClearBaseProductCode__SET_Value;
            return;
          }
          if(name == "ClearBaseCatalogNumber")
          {
            bool ClearBaseCatalogNumber__SET_Value = (bool)value;
            this.ClearBaseCatalogNumber = ClearBaseCatalogNumber__SET_Value;
            return;
          }
          if(name == "CatalogNumber")
          {
            string CatalogNumber__SET_Value = (string)value;
            this.CatalogNumber = CatalogNumber__SET_Value;
            return;
          }
          if(name == "ClearBaseCountry")
          {
            bool ClearBaseCountry__SET_Value = (bool)value;
            this.ClearBaseCountry = ClearBaseCountry__SET_Value;
            return;
          }
          if(name == "Country")
          {
            string Country__SET_Value = (string)value;
            this.Country = Country__SET_Value;
            return;
          }
          break;
        // Both names in this group are nullable properties, but SetField can only assign them a
        // value, never null.
        case 'M':
          if(name == "MetadataAlbumId")
          {
            Sooid MetadataAlbumId__SET_Value = (Sooid)value;
            this.MetadataAlbumId = MetadataAlbumId__SET_Value;
            return;
          }
          if(name == "MainImageId")
          {
            long MainImageId__SET_Value = (long)value;
            this.MainImageId = MainImageId__SET_Value;
            return;
          }
          break;
        // Holds every PreferLocal flag plus ProductCode and PerformedBy, which share the same
        // first letter.
        case 'P':
          if(name == "PreferLocalTitle")
          {
            bool PreferLocalTitle__SET_Value = (bool)value;
            this.PreferLocalTitle = PreferLocalTitle__SET_Value;
            return;
          }
          if(name == "PreferLocalPerformanceGrouping")
          {
            bool PreferLocalPerformanceGrouping__SET_Value = (bool)value;
            this.PreferLocalPerformanceGrouping = PreferLocalPerformanceGrouping__SET_Value;
            return;
          }
          if(name == "PreferLocalOriginalReleaseDate")
          {
            bool PreferLocalOriginalReleaseDate__SET_Value = (bool)value;
            this.PreferLocalOriginalReleaseDate = PreferLocalOriginalReleaseDate__SET_Value;
            return;
          }
          if(name == "PreferLocalReleaseDate")
          {
            bool PreferLocalReleaseDate__SET_Value = (bool)value;
            this.PreferLocalReleaseDate = PreferLocalReleaseDate__SET_Value;
            return;
          }
          if(name == "PreferLocalLabels")
          {
            bool PreferLocalLabels__SET_Value = (bool)value;
            this.PreferLocalLabels = PreferLocalLabels__SET_Value;
            return;
          }
          if(name == "PreferLocalMainImage")
          {
            bool PreferLocalMainImage__SET_Value = (bool)value;
            this.PreferLocalMainImage = PreferLocalMainImage__SET_Value;
            return;
          }
          if(name == "PreferLocalProductCode")
          {
            bool PreferLocalProductCode__SET_Value = (bool)value;
            this.PreferLocalProductCode = PreferLocalProductCode__SET_Value;
            return;
          }
          if(name == "ProductCode")
          {
            string ProductCode__SET_Value = (string)value;
            this.ProductCode = ProductCode__SET_Value;
            return;
          }
          if(name == "PreferLocalCatalogNumber")
          {
            bool PreferLocalCatalogNumber__SET_Value = (bool)value;
            this.PreferLocalCatalogNumber = PreferLocalCatalogNumber__SET_Value;
            return;
          }
          if(name == "PreferLocalCountry")
          {
            bool PreferLocalCountry__SET_Value = (bool)value;
            this.PreferLocalCountry = PreferLocalCountry__SET_Value;
            return;
          }
          if(name == "PerformedBy")
          {
            string PerformedBy__SET_Value = (string)value;
            this.PerformedBy = PerformedBy__SET_Value;
            return;
          }
          if(name == "PreferLocalPerformedBy")
          {
            bool PreferLocalPerformedBy__SET_Value = (bool)value;
            this.PreferLocalPerformedBy = PreferLocalPerformedBy__SET_Value;
            return;
          }
          break;
        case 'L':
          if(name == "LastFirstPerformedBySortKey")
          {
            string LastFirstPerformedBySortKey__SET_Value = (string)value;
            this.LastFirstPerformedBySortKey = LastFirstPerformedBySortKey__SET_Value;
            return;
          }
          break;
        case 'O':
          if(name == "OriginalReleaseDate")
          {
            Eldelin.Msg.Common.DateTime OriginalReleaseDate__SET_Value = (Eldelin.Msg.Common.DateTime)value;
            this.OriginalReleaseDate = OriginalReleaseDate__SET_Value;
            return;
          }
          break;
        // Mixes single values (dates, Rating, Review), which overwrite, with Remove lists, which
        // append one element per call.
        case 'R':
          if(name == "ReleaseDate")
          {
            // The DateTime object passed in is stored by reference; unlike MakeObjectField, no new
            // object is created.
            Eldelin.Msg.Common.DateTime ReleaseDate__SET_Value = (Eldelin.Msg.Common.DateTime)value;
            this.ReleaseDate = ReleaseDate__SET_Value;
            return;
          }
          if(name == "RecordingStartDate")
          {
            Eldelin.Msg.Common.DateTime RecordingStartDate__SET_Value = (Eldelin.Msg.Common.DateTime)value;
            this.RecordingStartDate = RecordingStartDate__SET_Value;
            return;
          }
          if(name == "RecordingEndDate")
          {
            Eldelin.Msg.Common.DateTime RecordingEndDate__SET_Value = (Eldelin.Msg.Common.DateTime)value;
            this.RecordingEndDate = RecordingEndDate__SET_Value;
            return;
          }
          if(name == "RemoveMainPerformerIds")
          {
            Sooid RemoveMainPerformerIds__ADD_Value = (Sooid)value;
            _RemoveMainPerformerIds.Add(RemoveMainPerformerIds__ADD_Value);
            return;
          }
          if(name == "RemoveCredits")
          {
            Eldelin.Msg.Metadata.Credit RemoveCredits__ADD_Value = (Eldelin.Msg.Metadata.Credit)value;
            _RemoveCredits.Add(RemoveCredits__ADD_Value);
            return;
          }
          if(name == "Rating")
          {
            int Rating__SET_Value = (int)value;
            this.Rating = Rating__SET_Value;
            return;
          }
          if(name == "RemoveGenres")
          {
            string RemoveGenres__ADD_Value = (string)value;
            _RemoveGenres.Add(RemoveGenres__ADD_Value);
            return;
          }
          if(name == "RemoveLabels")
          {
            string RemoveLabels__ADD_Value = (string)value;
            _RemoveLabels.Add(RemoveLabels__ADD_Value);
            return;
          }
          if(name == "RemoveImageIds")
          {
            long RemoveImageIds__ADD_Value = (long)value;
            _RemoveImageIds.Add(RemoveImageIds__ADD_Value);
            return;
          }
          if(name == "Review")
          {
            Eldelin.Msg.Metadata.Review Review__SET_Value = (Eldelin.Msg.Metadata.Review)value;
            this.Review = Review__SET_Value;
            return;
          }
          if(name == "RemoveRelationships")
          {
            Eldelin.Msg.Metadata.AlbumRelationship RemoveRelationships__ADD_Value = (Eldelin.Msg.Metadata.AlbumRelationship)value;
            _RemoveRelationships.Add(RemoveRelationships__ADD_Value);
            return;
          }
          break;
        // Every name in this group is a nullable bool, set from a boxed bool.
        case 'I':
          if(name == "IsCompilation")
          {
            bool IsCompilation__SET_Value = (bool)value;
            this.IsCompilation = IsCompilation__SET_Value;
            return;
          }
          if(name == "IsLive")
          {
            bool IsLive__SET_Value = (bool)value;
            this.IsLive = IsLive__SET_Value;
            return;
          }
          if(name == "IsBootleg")
          {
            bool IsBootleg__SET_Value = (bool)value;
            this.IsBootleg = IsBootleg__SET_Value;
            return;
          }
          if(name == "IsPick")
          {
            bool IsPick__SET_Value = (bool)value;
            this.IsPick = IsPick__SET_Value;
            return;
          }
          if(name == "IsUserHidden")
          {
            bool IsUserHidden__SET_Value = (bool)value;
            this.IsUserHidden = IsUserHidden__SET_Value;
            return;
          }
          break;
        case 'V':
          if(name == "Version")
          {
            string Version__SET_Value = (string)value;
            this.Version = Version__SET_Value;
            return;
          }
          break;
        case 'D':
          if(name == "DuplicateOf")
          {
            Sooid DuplicateOf__SET_Value = (Sooid)value;
            this.DuplicateOf = DuplicateOf__SET_Value;
            return;
          }
          break;
      }
      
      // Reached only when no case returned, whether the first letter had no case or the name
      // matched nothing in its case; the dynamic message is created on first use and then reused
      // for every later unknown name.
      if(_dynamicmessage == null)
      {
        _dynamicmessage = new DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }
    
    /// <summary>
    /// Builds a new instance and copies every known field. Strings, flags, Sooids and numbers are
    /// assigned directly, while DateTime, Credit, Review, AlbumRelationship and the dynamic message
    /// are copied through their own Clone, so changes to the copy's nested objects do not reach
    /// this instance. Lists are filled by appending to the new object's empty lists through the
    /// getters, keeping element order.
    /// </summary>
    public object Clone()
    {
      AlbumOverlay newobject = new AlbumOverlay();
      // Assigning through the property also sets the new object's AlbumId flag.
      newobject.AlbumId = this.AlbumId;
      newobject.Timestamp = this.Timestamp;
      newobject.ClearBaseMetadataAlbumId = this.ClearBaseMetadataAlbumId;
      newobject.MetadataAlbumId = this.MetadataAlbumId;
      newobject.Title = this.Title;
      newobject.PreferLocalTitle = this.PreferLocalTitle;
      newobject.ClearBasePerformanceGrouping = this.ClearBasePerformanceGrouping;
      newobject.PreferLocalPerformanceGrouping = this.PreferLocalPerformanceGrouping;
      newobject.ClearBaseLastFirstPerformedBySortKey = this.ClearBaseLastFirstPerformedBySortKey;
      newobject.LastFirstPerformedBySortKey = this.LastFirstPerformedBySortKey;
      newobject.ClearBaseOriginalReleaseDate = this.ClearBaseOriginalReleaseDate;
      newobject.PreferLocalOriginalReleaseDate = this.PreferLocalOriginalReleaseDate;
      // A null nested object is skipped, leaving the copy's field at its null initializer.
      if(this.OriginalReleaseDate != null)
      {
        newobject.OriginalReleaseDate = (Eldelin.Msg.Common.DateTime)this.OriginalReleaseDate.Clone();
      }
      newobject.ClearBaseReleaseDate = this.ClearBaseReleaseDate;
      newobject.PreferLocalReleaseDate = this.PreferLocalReleaseDate;
      if(this.ReleaseDate != null)
      {
        newobject.ReleaseDate = (Eldelin.Msg.Common.DateTime)this.ReleaseDate.Clone();
      }
      newobject.ClearBaseRecordingStartDate = this.ClearBaseRecordingStartDate;
      if(this.RecordingStartDate != null)
      {
        newobject.RecordingStartDate = (Eldelin.Msg.Common.DateTime)this.RecordingStartDate.Clone();
      }
      newobject.ClearBaseRecordingEndDate = this.ClearBaseRecordingEndDate;
      if(this.RecordingEndDate != null)
      {
        newobject.RecordingEndDate = (Eldelin.Msg.Common.DateTime)this.RecordingEndDate.Clone();
      }
      newobject.ClearBaseMainPerformerIds = this.ClearBaseMainPerformerIds;
      // Iterates the private field and appends through the copy's public getter, which returns the
      // copy's live list.
      foreach (Sooid item in this._AddMainPerformerIds)
      {
        newobject.AddMainPerformerIds.Add(item);
      }
      foreach (Sooid item in this._RemoveMainPerformerIds)
      {
        newobject.RemoveMainPerformerIds.Add(item);
      }
      newobject.ClearBaseCredits = this.ClearBaseCredits;
      foreach (Credit item in this._AddCredits)
      {
        // Each Credit is cloned one by one, so a null element in the list would throw
        // NullReferenceException here.
        newobject.AddCredits.Add((Eldelin.Msg.Metadata.Credit)item.Clone());
      }
      foreach (Credit item in this._RemoveCredits)
      {
        newobject.RemoveCredits.Add((Eldelin.Msg.Metadata.Credit)item.Clone());
      }
      newobject.ClearBaseContainsExplicitContent = this.ClearBaseContainsExplicitContent;
      newobject.ContainsExplicitContent = this.ContainsExplicitContent;
      newobject.ClearBaseIsCompilation = this.ClearBaseIsCompilation;
      newobject.IsCompilation = this.IsCompilation;
      newobject.ClearBaseIsLive = this.ClearBaseIsLive;
      newobject.IsLive = this.IsLive;
      newobject.ClearBaseIsBootleg = this.ClearBaseIsBootleg;
      newobject.IsBootleg = this.IsBootleg;
      newobject.ClearBaseIsPick = this.ClearBaseIsPick;
      newobject.IsPick = this.IsPick;
      newobject.ClearBaseType = this.ClearBaseType;
      newobject.Type = this.Type;
      newobject.ClearBaseRating = this.ClearBaseRating;
      newobject.Rating = this.Rating;
      newobject.ClearBaseGenres = this.ClearBaseGenres;
      foreach (string item in this._AddGenres)
      {
        newobject.AddGenres.Add(item);
      }
      foreach (string item in this._RemoveGenres)
      {
        newobject.RemoveGenres.Add(item);
      }
      newobject.ClearBaseLabels = this.ClearBaseLabels;
      newobject.PreferLocalLabels = this.PreferLocalLabels;
      foreach (string item in this._AddLabels)
      {
        newobject.AddLabels.Add(item);
      }
      foreach (string item in this._RemoveLabels)
      {
        newobject.RemoveLabels.Add(item);
      }
      foreach (string item in this._Tags)
      {
        newobject.Tags.Add(item);
      }
      newobject.ClearBaseImageIds = this.ClearBaseImageIds;
      foreach (long item in this._AddImageIds)
      {
        newobject.AddImageIds.Add(item);
      }
      foreach (long item in this._RemoveImageIds)
      {
        newobject.RemoveImageIds.Add(item);
      }
      newobject.ClearBasePreferLocalMainImage = this.ClearBasePreferLocalMainImage;
      newobject.PreferLocalMainImage = this.PreferLocalMainImage;
      newobject.ClearBaseMainImageId = this.ClearBaseMainImageId;
      newobject.MainImageId = this.MainImageId;
      newobject.ClearBaseReview = this.ClearBaseReview;
      if(this.Review != null)
      {
        newobject.Review = (Eldelin.Msg.Metadata.Review)this.Review.Clone();
      }
      newobject.ClearBaseRelationships = this.ClearBaseRelationships;
      foreach (AlbumRelationship item in this._AddRelationships)
      {
        newobject.AddRelationships.Add((Eldelin.Msg.Metadata.AlbumRelationship)item.Clone());
      }
      foreach (AlbumRelationship item in this._RemoveRelationships)
      {
        newobject.RemoveRelationships.Add((Eldelin.Msg.Metadata.AlbumRelationship)item.Clone());
      }
      newobject.IsUserHidden = this.IsUserHidden;
      newobject.ClearBaseVersion = this.ClearBaseVersion;
      newobject.Version = this.Version;
      newobject.ClearBaseDuplicateOf = this.ClearBaseDuplicateOf;
      newobject.DuplicateOf = this.DuplicateOf;
      newobject.ClearBaseProductCode = this.ClearBaseProductCode;
      newobject.PreferLocalProductCode = this.PreferLocalProductCode;
      newobject.ProductCode = this.ProductCode;
      newobject.ClearBaseCatalogNumber = this.ClearBaseCatalogNumber;
      newobject.PreferLocalCatalogNumber = this.PreferLocalCatalogNumber;
      newobject.CatalogNumber = this.CatalogNumber;
      newobject.ClearBaseCountry = this.ClearBaseCountry;
      newobject.PreferLocalCountry = this.PreferLocalCountry;
      newobject.Country = this.Country;
      newobject.PerformedBy = this.PerformedBy;
      newobject.PreferLocalPerformedBy = this.PreferLocalPerformedBy;
      // Fields that were routed to the dynamic message are carried over by cloning it; when it is
      // null the copy also has none.
      if(this._dynamicmessage != null)
      {
        newobject._dynamicmessage = (DynamicMessage)this._dynamicmessage.Clone();
      }
      return newobject;
    }
    
    /// <summary>
    /// Writes the message in a fixed order: AlbumId first, then each field in declaration order,
    /// then any dynamic fields. Nullable scalars and null objects are skipped, every list is
    /// written as an array even when empty, and nested objects use WriteObject while plain values
    /// use WriteField.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      // Written unconditionally, so a message whose AlbumId was never set still emits
      // default(Sooid); only Validate detects that case.
      writer.WriteField("AlbumId", _AlbumId);
      if (_Timestamp != null)
      {
        // Writes the unwrapped long, so the writer sees a plain value and never a nullable.
        writer.WriteField("Timestamp", _Timestamp.Value);
      }
      if (_ClearBaseMetadataAlbumId != null)
      {
        writer.WriteField("ClearBaseMetadataAlbumId", _ClearBaseMetadataAlbumId.Value);
      }
      if (_MetadataAlbumId != null)
      {
        writer.WriteField("MetadataAlbumId", _MetadataAlbumId.Value);
      }
      if (_Title != null)
      {
        writer.WriteField("Title", _Title);
      }
      if (_PreferLocalTitle != null)
      {
        writer.WriteField("PreferLocalTitle", _PreferLocalTitle.Value);
      }
      if (_ClearBasePerformanceGrouping != null)
      {
        writer.WriteField("ClearBasePerformanceGrouping", _ClearBasePerformanceGrouping.Value);
      }
      if (_PreferLocalPerformanceGrouping != null)
      {
        writer.WriteField("PreferLocalPerformanceGrouping", _PreferLocalPerformanceGrouping.Value);
      }
      if (_ClearBaseLastFirstPerformedBySortKey != null)
      {
        writer.WriteField("ClearBaseLastFirstPerformedBySortKey", _ClearBaseLastFirstPerformedBySortKey.Value);
      }
      if (_LastFirstPerformedBySortKey != null)
      {
        writer.WriteField("LastFirstPerformedBySortKey", _LastFirstPerformedBySortKey);
      }
      if (_ClearBaseOriginalReleaseDate != null)
      {
        writer.WriteField("ClearBaseOriginalReleaseDate", _ClearBaseOriginalReleaseDate.Value);
      }
      if (_PreferLocalOriginalReleaseDate != null)
      {
        writer.WriteField("PreferLocalOriginalReleaseDate", _PreferLocalOriginalReleaseDate.Value);
      }
      if (_OriginalReleaseDate != null)
      {
        writer.WriteObject("OriginalReleaseDate", _OriginalReleaseDate);
      }
      if (_ClearBaseReleaseDate != null)
      {
        writer.WriteField("ClearBaseReleaseDate", _ClearBaseReleaseDate.Value);
      }
      if (_PreferLocalReleaseDate != null)
      {
        writer.WriteField("PreferLocalReleaseDate", _PreferLocalReleaseDate.Value);
      }
      if (_ReleaseDate != null)
      {
        writer.WriteObject("ReleaseDate", _ReleaseDate);
      }
      if (_ClearBaseRecordingStartDate != null)
      {
        writer.WriteField("ClearBaseRecordingStartDate", _ClearBaseRecordingStartDate.Value);
      }
      if (_RecordingStartDate != null)
      {
        writer.WriteObject("RecordingStartDate", _RecordingStartDate);
      }
      if (_ClearBaseRecordingEndDate != null)
      {
        writer.WriteField("ClearBaseRecordingEndDate", _ClearBaseRecordingEndDate.Value);
      }
      if (_RecordingEndDate != null)
      {
        writer.WriteObject("RecordingEndDate", _RecordingEndDate);
      }
      if (_ClearBaseMainPerformerIds != null)
      {
        writer.WriteField("ClearBaseMainPerformerIds", _ClearBaseMainPerformerIds.Value);
      }
      // The Begin/End pair is emitted even for an empty list, so readers see an empty array rather
      // than a missing field; each element is written under the array's own name.
      writer.BeginArray("AddMainPerformerIds");
      foreach (Sooid item in _AddMainPerformerIds)
      {
        writer.WriteField("AddMainPerformerIds", item);
      }
      writer.EndArray("AddMainPerformerIds");
      writer.BeginArray("RemoveMainPerformerIds");
      foreach (Sooid item in _RemoveMainPerformerIds)
      {
        writer.WriteField("RemoveMainPerformerIds", item);
      }
      writer.EndArray("RemoveMainPerformerIds");
      if (_ClearBaseCredits != null)
      {
        writer.WriteField("ClearBaseCredits", _ClearBaseCredits.Value);
      }
      writer.BeginArray("AddCredits");
      foreach (Credit item in _AddCredits)
      {
        // Credits are nested messages, so each is written with WriteObject under the array name
        // rather than as a scalar field.
        writer.WriteObject("AddCredits", item);
      }
      writer.EndArray("AddCredits");
      writer.BeginArray("RemoveCredits");
      foreach (Credit item in _RemoveCredits)
      {
        writer.WriteObject("RemoveCredits", item);
      }
      writer.EndArray("RemoveCredits");
      if (_ClearBaseContainsExplicitContent != null)
      {
        writer.WriteField("ClearBaseContainsExplicitContent", _ClearBaseContainsExplicitContent.Value);
      }
      if (_ContainsExplicitContent != null)
      {
        writer.WriteField("ContainsExplicitContent", _ContainsExplicitContent.Value);
      }
      if (_ClearBaseIsCompilation != null)
      {
        writer.WriteField("ClearBaseIsCompilation", _ClearBaseIsCompilation.Value);
      }
      if (_IsCompilation != null)
      {
        writer.WriteField("IsCompilation", _IsCompilation.Value);
      }
      if (_ClearBaseIsLive != null)
      {
        writer.WriteField("ClearBaseIsLive", _ClearBaseIsLive.Value);
      }
      if (_IsLive != null)
      {
        writer.WriteField("IsLive", _IsLive.Value);
      }
      if (_ClearBaseIsBootleg != null)
      {
        writer.WriteField("ClearBaseIsBootleg", _ClearBaseIsBootleg.Value);
      }
      if (_IsBootleg != null)
      {
        writer.WriteField("IsBootleg", _IsBootleg.Value);
      }
      if (_ClearBaseIsPick != null)
      {
        writer.WriteField("ClearBaseIsPick", _ClearBaseIsPick.Value);
      }
      if (_IsPick != null)
      {
        writer.WriteField("IsPick", _IsPick.Value);
      }
      if (_ClearBaseType != null)
      {
        writer.WriteField("ClearBaseType", _ClearBaseType.Value);
      }
      if (_Type != null)
      {
        // The test uses the enum's name string. Example: a named value writes its name, a value
        // with no defined name writes its number as text (for example "7"), and a value named
        // "Messaging_Unknown" writes nothing.
        if (_Type.Value.ToString() != "Messaging_Unknown")
        {
          writer.WriteField("Type", _Type.Value.ToString());
        }
      }
      if (_ClearBaseRating != null)
      {
        writer.WriteField("ClearBaseRating", _ClearBaseRating.Value);
      }
      if (_Rating != null)
      {
        writer.WriteField("Rating", _Rating.Value);
      }
      if (_ClearBaseGenres != null)
      {
        writer.WriteField("ClearBaseGenres", _ClearBaseGenres.Value);
      }
      writer.BeginArray("AddGenres");
      foreach (string item in _AddGenres)
      {
        writer.WriteField("AddGenres", item);
      }
      writer.EndArray("AddGenres");
      writer.BeginArray("RemoveGenres");
      foreach (string item in _RemoveGenres)
      {
        writer.WriteField("RemoveGenres", item);
      }
      writer.EndArray("RemoveGenres");
      if (_ClearBaseLabels != null)
      {
        writer.WriteField("ClearBaseLabels", _ClearBaseLabels.Value);
      }
      if (_PreferLocalLabels != null)
      {
        writer.WriteField("PreferLocalLabels", _PreferLocalLabels.Value);
      }
      writer.BeginArray("AddLabels");
      foreach (string item in _AddLabels)
      {
        writer.WriteField("AddLabels", item);
      }
      writer.EndArray("AddLabels");
      writer.BeginArray("RemoveLabels");
      foreach (string item in _RemoveLabels)
      {
        writer.WriteField("RemoveLabels", item);
      }
      writer.EndArray("RemoveLabels");
      writer.BeginArray("Tags");
      foreach (string item in _Tags)
      {
        writer.WriteField("Tags", item);
      }
      writer.EndArray("Tags");
      if (_ClearBaseImageIds != null)
      {
        writer.WriteField("ClearBaseImageIds", _ClearBaseImageIds.Value);
      }
      writer.BeginArray("AddImageIds");
      foreach (long item in _AddImageIds)
      {
        writer.WriteField("AddImageIds", item);
      }
      writer.EndArray("AddImageIds");
      writer.BeginArray("RemoveImageIds");
      foreach (long item in _RemoveImageIds)
      {
        writer.WriteField("RemoveImageIds", item);
      }
      writer.EndArray("RemoveImageIds");
      if (_ClearBasePreferLocalMainImage != null)
      {
        writer.WriteField("ClearBasePreferLocalMainImage", _ClearBasePreferLocalMainImage.Value);
      }
      if (_PreferLocalMainImage != null)
      {
        writer.WriteField("PreferLocalMainImage", _PreferLocalMainImage.Value);
      }
      if (_ClearBaseMainImageId != null)
      {
        writer.WriteField("ClearBaseMainImageId", _ClearBaseMainImageId.Value);
      }
      if (_MainImageId != null)
      {
        writer.WriteField("MainImageId", _MainImageId.Value);
      }
      if (_ClearBaseReview != null)
      {
        writer.WriteField("ClearBaseReview", _ClearBaseReview.Value);
      }
      if (_Review != null)
      {
        writer.WriteObject("Review", _Review);
      }
      if (_ClearBaseRelationships != null)
      {
        writer.WriteField("ClearBaseRelationships", _ClearBaseRelationships.Value);
      }
      writer.BeginArray("AddRelationships");
      foreach (AlbumRelationship item in _AddRelationships)
      {
        writer.WriteObject("AddRelationships", item);
      }
      writer.EndArray("AddRelationships");
      writer.BeginArray("RemoveRelationships");
      foreach (AlbumRelationship item in _RemoveRelationships)
      {
        writer.WriteObject("RemoveRelationships", item);
      }
      writer.EndArray("RemoveRelationships");
      if (_IsUserHidden != null)
      {
        writer.WriteField("IsUserHidden", _IsUserHidden.Value);
      }
      if (_ClearBaseVersion != null)
      {
        writer.WriteField("ClearBaseVersion", _ClearBaseVersion.Value);
      }
      if (_Version != null)
      {
        writer.WriteField("Version", _Version);
      }
      if (_ClearBaseDuplicateOf != null)
      {
        writer.WriteField("ClearBaseDuplicateOf", _ClearBaseDuplicateOf.Value);
      }
      if (_DuplicateOf != null)
      {
        writer.WriteField("DuplicateOf", _DuplicateOf.Value);
      }
      if (_ClearBaseProductCode != null)
      {
        writer.WriteField("ClearBaseProductCode", _ClearBaseProductCode.Value);
      }
      if (_PreferLocalProductCode != null)
      {
        writer.WriteField("PreferLocalProductCode", _PreferLocalProductCode.Value);
      }
      if (_ProductCode != null)
      {
        writer.WriteField("ProductCode", _ProductCode);
      }
      if (_ClearBaseCatalogNumber != null)
      {
        writer.WriteField("ClearBaseCatalogNumber", _ClearBaseCatalogNumber.Value);
      }
      if (_PreferLocalCatalogNumber != null)
      {
        writer.WriteField("PreferLocalCatalogNumber", _PreferLocalCatalogNumber.Value);
      }
      if (_CatalogNumber != null)
      {
        writer.WriteField("CatalogNumber", _CatalogNumber);
      }
      if (_ClearBaseCountry != null)
      {
        writer.WriteField("ClearBaseCountry", _ClearBaseCountry.Value);
      }
      if (_PreferLocalCountry != null)
      {
        writer.WriteField("PreferLocalCountry", _PreferLocalCountry.Value);
      }
      if (_Country != null)
      {
        writer.WriteField("Country", _Country);
      }
      if (_PerformedBy != null)
      {
        writer.WriteField("PerformedBy", _PerformedBy);
      }
      if (_PreferLocalPerformedBy != null)
      {
        writer.WriteField("PreferLocalPerformedBy", _PreferLocalPerformedBy.Value);
      }
      // Unknown fields are written last, after all known fields, so their position does not depend
      // on the order in which they arrived.
      if(_dynamicmessage != null)
      {
        _dynamicmessage.Serialize(writer);
      }
    }
    
    /// <summary>
    /// Creates an empty nested object for the given field name, attaches it to this message and
    /// returns it so the caller can fill it in place. Single-object fields are replaced, discarding
    /// any earlier object, and list fields get a new element appended. Names are matched exactly
    /// and case-sensitively; any other name, including scalar names such as "Title", goes to the
    /// dynamic message.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
      switch (name)
      {
        case "OriginalReleaseDate":
        {
          Eldelin.Msg.Common.DateTime value = new Eldelin.Msg.Common.DateTime();
          // The previous date object, if any, is detached; the returned object is the one
          // Serialize and Validate will see.
          _OriginalReleaseDate = value;
          return value;
        }
        case "ReleaseDate":
        {
          Eldelin.Msg.Common.DateTime value = new Eldelin.Msg.Common.DateTime();
          _ReleaseDate = value;
          return value;
        }
        case "RecordingStartDate":
        {
          Eldelin.Msg.Common.DateTime value = new Eldelin.Msg.Common.DateTime();
          _RecordingStartDate = value;
          return value;
        }
        case "RecordingEndDate":
        {
          Eldelin.Msg.Common.DateTime value = new Eldelin.Msg.Common.DateTime();
          _RecordingEndDate = value;
          return value;
        }
        case "AddCredits":
        {
          Credit value = new Eldelin.Msg.Metadata.Credit();
          // The empty Credit is appended before the caller fills it, so if filling stops partway
          // the partly built element stays in the list and is later validated and serialized.
          _AddCredits.Add(value);
          return value;
        }
        case "RemoveCredits":
        {
          Credit value = new Eldelin.Msg.Metadata.Credit();
          _RemoveCredits.Add(value);
          return value;
        }
        case "Review":
        {
          Review value = new Eldelin.Msg.Metadata.Review();
          _Review = value;
          return value;
        }
        case "AddRelationships":
        {
          AlbumRelationship value = new AlbumRelationship();
          _AddRelationships.Add(value);
          return value;
        }
        case "RemoveRelationships":
        {
          AlbumRelationship value = new AlbumRelationship();
          _RemoveRelationships.Add(value);
          return value;
        }
      }

      // Same lazy creation as in SetField, so known scalar fields and unknown object fields can
      // end up together in one dynamic message.
      if(_dynamicmessage == null)
      {
        _dynamicmessage = new DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    
    /// <summary>
    /// Throws FormatException when AlbumId has not been assigned since construction or the last
    /// Clear, and otherwise validates each nested object under a path built from the prefix. Scalar
    /// values such as Rating, the string fields and the dynamic message are not checked. Example:
    /// with prefix "album", a missing id gives the message "Non-nullable field album/AlbumId is
    /// missing".
    /// </summary>
    public void Validate(string prefix)
    {
      // Checks the setter flag rather than comparing _AlbumId with default(Sooid), so an
      // explicitly assigned default id passes.
      if ((_setFlag0 & 0x01) == 0)
      {
        throw new System.FormatException(String.Format("Non-nullable field {0}/AlbumId is missing", prefix));
      }
      // Null nested objects are skipped, so leaving an optional date out is not an error.
      if (_OriginalReleaseDate != null)
      {
        _OriginalReleaseDate.Validate(prefix + "/OriginalReleaseDate");
      }
      if (_ReleaseDate != null)
      {
        _ReleaseDate.Validate(prefix + "/ReleaseDate");
      }
      if (_RecordingStartDate != null)
      {
        _RecordingStartDate.Validate(prefix + "/RecordingStartDate");
      }
      if (_RecordingEndDate != null)
      {
        _RecordingEndDate.Validate(prefix + "/RecordingEndDate");
      }
      // The counter is reset before each list so paths count from zero within each list. Example:
      // with prefix "album", the second Credit in AddCredits is checked as "album[1]/AddCredits".
      int index;
      index = 0;
      foreach (Credit item in _AddCredits)
      {
        // Validation stops at the first invalid element, because any exception from its Validate
        // call propagates out of this method.
        item.Validate(prefix + "[" + index + "]/AddCredits");
        index += 1;
      }
      index = 0;
      foreach (Credit item in _RemoveCredits)
      {
        item.Validate(prefix + "[" + index + "]/RemoveCredits");
        index += 1;
      }
      if (_Review != null)
      {
        _Review.Validate(prefix + "/Review");
      }
      index = 0;
      foreach (AlbumRelationship item in _AddRelationships)
      {
        item.Validate(prefix + "[" + index + "]/AddRelationships");
        index += 1;
      }
      index = 0;
      foreach (AlbumRelationship item in _RemoveRelationships)
      {
        item.Validate(prefix + "[" + index + "]/RemoveRelationships");
        index += 1;
      }
    }
    
    /// <summary>
    /// Returns the instance to the state of a new one: nullable fields become null, nested objects
    /// are dropped, the AlbumId flag is reset, and the dynamic message is discarded. Lists are
    /// cleared in place rather than replaced, so list references obtained earlier from the getters
    /// stay attached to this instance and become empty.
    /// </summary>
    public void Clear()
    {
      _dynamicmessage = null;
      // Resetting the flag means Validate throws again until AlbumId is reassigned through its
      // property.
      _setFlag0 = 0;
      // Restores the same default as the field initializer, so a cleared instance serializes
      // AlbumId exactly as a new one does.
      _AlbumId = default(Sooid);
      _Timestamp = null;
      _ClearBaseMetadataAlbumId = null;
      _MetadataAlbumId = null;
      _Title = null;
      _PreferLocalTitle = null;
      _ClearBasePerformanceGrouping = null;
      _PreferLocalPerformanceGrouping = null;
      _ClearBaseLastFirstPerformedBySortKey = null;
      _LastFirstPerformedBySortKey = null;
      _ClearBaseOriginalReleaseDate = null;
      _PreferLocalOriginalReleaseDate = null;
      _OriginalReleaseDate = null;
      _ClearBaseReleaseDate = null;
      _PreferLocalReleaseDate = null;
      _ReleaseDate = null;
      _ClearBaseRecordingStartDate = null;
      _RecordingStartDate = null;
      _ClearBaseRecordingEndDate = null;
      _RecordingEndDate = null;
      _ClearBaseMainPerformerIds = null;
      _AddMainPerformerIds.Clear();
      _RemoveMainPerformerIds.Clear();
      _ClearBaseCredits = null;
      _AddCredits.Clear();
      _RemoveCredits.Clear();
      _ClearBaseContainsExplicitContent = null;
      _ContainsExplicitContent = null;
      _ClearBaseIsCompilation = null;
      _IsCompilation = null;
      _ClearBaseIsLive = null;
      _IsLive = null;
      _ClearBaseIsBootleg = null;
      _IsBootleg = null;
      _ClearBaseIsPick = null;
      _IsPick = null;
      _ClearBaseType = null;
      _Type = null;
      _ClearBaseRating = null;
      _Rating = null;
      _ClearBaseGenres = null;
      _AddGenres.Clear();
      _RemoveGenres.Clear();
      _ClearBaseLabels = null;
      _PreferLocalLabels = null;
      _AddLabels.Clear();
      _RemoveLabels.Clear();
      _Tags.Clear();
      _ClearBaseImageIds = null;
      _AddImageIds.Clear();
      _RemoveImageIds.Clear();
      _ClearBasePreferLocalMainImage = null;
      _PreferLocalMainImage = null;
      _ClearBaseMainImageId = null;
      _MainImageId = null;
      _ClearBaseReview = null;
      _Review = null;
      _ClearBaseRelationships = null;
      _AddRelationships.Clear();
      _RemoveRelationships.Clear();
      _IsUserHidden = null;
      _ClearBaseVersion = null;
      _Version = null;
      _ClearBaseDuplicateOf = null;
      _DuplicateOf = null;
      _ClearBaseProductCode = null;
      _PreferLocalProductCode = null;
      _ProductCode = null;
      _ClearBaseCatalogNumber = null;
      _PreferLocalCatalogNumber = null;
      _CatalogNumber = null;
      _ClearBaseCountry = null;
      _PreferLocalCountry = null;
      _Country = null;
      _PerformedBy = null;
      _PreferLocalPerformedBy = null;
    }
    
    /// <summary>
    /// Nested holder for the shared instance returned by Empty; the static field initializer runs
    /// once for the type, so all callers get one object.
    /// </summary>
    internal class Singleton
    {
      /// <summary>
      /// The private constructor stops code outside this holder from creating instances of it; only
      /// its static field is used.
      /// </summary>
      private Singleton() {}
      /// <summary>
      /// Created with the public parameterless constructor, so the shared instance starts with
      /// every field at its initializer and AlbumId unset.
      /// </summary>
      public static AlbumOverlay Instance = new AlbumOverlay();
    }
  }
}
