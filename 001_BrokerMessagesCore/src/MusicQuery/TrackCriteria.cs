/*
 * Holds one track-selection query as a mutable message object and converts it between typed fields
 * and a name-keyed message form. SetField fills it one named value at a time. It overwrites scalar
 * fields, appends one element per call to list fields, and sends any unrecognised name into a
 * DynamicMessage that is created only when first needed. Serialize walks the same fields, in
 * declaration order, out to an IMessageWriter and then appends that dynamic message. Clone copies
 * every field into a new instance and Clear resets one for reuse. Validate checks only that
 * Version was assigned, which is tracked by a bit in _setFlag0 that only the Version setter
 * raises.
 */
using System;
using System.Collections.Generic;
using Sooid = System.Sooid;
using Messaging;

namespace MusicQuery {
  /// <summary>
  /// Criteria for selecting tracks from the music library
  /// </summary>

  public class TrackCriteria : IMessage, ICloneable
  {
    /// <summary>
    /// Catch-all for fields that have no typed slot in this class. It stays null until SetField
    /// meets a name it cannot match or MakeObjectField is called; EnumHelper.SetFieldParse also
    /// receives it by reference, so that helper is able to assign it. Serialize writes its contents
    /// after every typed field, Clone copies it through its own Clone, and Clear sets it back to
    /// null, so any code that reads it has to allow for null.
    /// </summary>
    private Messaging.DynamicMessage _dynamicmessage;

    /// <summary>
    /// Hands back the single instance stored in Singleton, so every caller gets the same object.
    /// That object is mutable and its list getters return the live lists, so a change made through
    /// Empty is seen by every later user of Empty. Its _setFlag0 starts at zero, so Validate on it
    /// throws until Version is assigned.
    /// </summary>
    public static TrackCriteria Empty { get { return Singleton.Instance; } }

    /// <summary>
    /// Built from the runtime type through GetType, so a derived class reports its own full name;
    /// for this class it yields MusicQuery.TrackCriteria.
    /// </summary>
    public string MessageTypeName { get { return GetType().FullName; } }

    /// <summary>
    /// Bit mask of required fields that have been assigned. Only bit 0x1 is used: the Version
    /// setter raises it, Validate tests it and Clear zeroes the whole mask. Because Version is a
    /// plain int that defaults to 0, this bit is the only way to tell an explicit 0 from a value
    /// that was never set.
    /// </summary>
    private uint _setFlag0;

    /// <summary>
    /// Not nullable and not guarded in Serialize, so it is written on every call; an instance whose
    /// Version was never set writes 0.
    /// </summary>
    private int _Version;
    /// <summary>
    /// A null string means unspecified. Serialize leaves the field out in that case, and Clear sets
    /// it back to null.
    /// </summary>
    private string _UiLanguage;
    /// <summary>
    /// Every list field is created here at construction. It cannot become null through the members
    /// shown: Clear empties it in place, and the property setter swaps in a new copy built from a
    /// non-null sequence. Serialize writes it as an array even when it is empty.
    /// </summary>
    private List<string> _LanguagePreferences = new List<string>();
    /// <summary>
    /// Nullable scalar filters use null for unspecified. Serialize writes one only when HasValue is
    /// true and Clear resets it to null. SetField can give it a value but cannot return it to null,
    /// because unboxing null into int throws.
    /// </summary>
    private int? _Ordering;
    private int? _Direction;
    private int? _RandomSeed;
    /// <summary>
    /// UseLocalGenres and UseMetadataGenres are stored as given. The defaults that their property
    /// comments describe are not applied here, so an unset flag stays null and is left out of the
    /// serialized output.
    /// </summary>
    private bool? _UseLocalGenres;
    private bool? _UseMetadataGenres;
    /// <summary>
    /// String filters follow the same rule as the nullable scalars, with a null check in place of
    /// HasValue: only non-null values reach the writer.
    /// </summary>
    private string _TextFilter;
    private bool? _TextFilterIgnoresMainPerformer;
    private string _TrackTitleTextFilter;
    private string _AlbumTitleTextFilter;
    private string _AlbumPerformedByTextFilter;
    private string _TrackMainPerformerTextFilter;
    private string _TrackComposerTextFilter;
    private string _PathTextFilter;
    /// <summary>
    /// Each CriteriaMode? field pairs with the Require and Exclude lists declared after it.
    /// SetField fills it through EnumHelper.SetFieldParse rather than a direct cast. Serialize
    /// writes the enum value's name as text and leaves the field out when that name is
    /// Messaging_Unknown.
    /// </summary>
    private CriteriaMode? _MainPerformersMode;
    /// <summary>
    /// Holds byte-array keys. Clone builds a new list but adds the same array references to it, so
    /// the original and the clone share each key array, and changing the bytes of an array through
    /// one is visible through the other.
    /// </summary>
    private List<byte[]> _RequireMainPerformers = new List<byte[]>();
    private List<byte[]> _ExcludeMainPerformers = new List<byte[]>();
    private CriteriaMode? _PerformersMode;
    private List<byte[]> _RequirePerformers = new List<byte[]>();
    private List<byte[]> _ExcludePerformers = new List<byte[]>();
    private CriteriaMode? _ProductionMode;
    private List<byte[]> _RequireProduction = new List<byte[]>();
    private List<byte[]> _ExcludeProduction = new List<byte[]>();
    private CriteriaMode? _ComposersMode;
    private List<byte[]> _RequireComposers = new List<byte[]>();
    private List<byte[]> _ExcludeComposers = new List<byte[]>();
    private CriteriaMode? _ConductorsMode;
    private List<byte[]> _RequireConductors = new List<byte[]>();
    private List<byte[]> _ExcludeConductors = new List<byte[]>();
    /// <summary>
    /// Tag names and tag ids are kept in separate lists; nothing here links a name to an id or
    /// removes an entry that appears in both the Require and Exclude lists.
    /// </summary>
    private List<string> _RequireTags = new List<string>();
    private List<string> _ExcludeTags = new List<string>();
    /// <summary>
    /// Its element type comes from the Sooid alias in the using directives. SetField adds one
    /// element per call by casting the incoming object to that type.
    /// </summary>
    private List<Sooid> _RequireTagIds = new List<Sooid>();
    private List<Sooid> _ExcludeTagIds = new List<Sooid>();
    /// <summary>
    /// Labels and genres are plain strings rather than byte keys, so Clone copies these lists
    /// without sharing any mutable element.
    /// </summary>
    private CriteriaMode? _LabelsMode;
    private List<string> _RequireLabels = new List<string>();
    private List<string> _ExcludeLabels = new List<string>();
    private CriteriaMode? _GenresMode;
    private List<string> _RequireGenres = new List<string>();
    private List<string> _ExcludeGenres = new List<string>();
    /// <summary>
    /// Guid is a value type, so Clone copies each location key outright, and a later change to a
    /// Guid variable elsewhere cannot affect the stored copy.
    /// </summary>
    private List<Guid> _RequireLocations = new List<Guid>();
    private List<Guid> _ExcludeLocations = new List<Guid>();
    /// <summary>
    /// MinDate and MaxDate are stored and written independently. Nothing here requires MinDate to
    /// be no greater than MaxDate, and InvertDateRange is a separate flag that is only carried
    /// along.
    /// </summary>
    private int? _MinDate;
    private int? _MaxDate;
    private bool? _InvertDateRange;
    /// <summary>
    /// The import-date bounds mirror the release-date bounds: two independent ints plus their own
    /// invert flag, each left out when null.
    /// </summary>
    private int? _MinImportDate;
    private int? _MaxImportDate;
    private bool? _InvertImportDateRange;
    /// <summary>
    /// Day-count filters are plain ints with no range check. A negative count is stored and
    /// serialized as given.
    /// </summary>
    private int? _RequirePlayedInLastNDays;
    private int? _ExcludePlayedInLastNDays;
    private int? _RequireImportedInLastNDays;
    private int? _ExcludeImportedInLastNDays;
    /// <summary>
    /// Ratings are stored as plain ints and are not checked against the three values that the
    /// property comment lists. Duplicates are kept, because SetField only appends and the setter
    /// copies whatever it is given.
    /// </summary>
    private List<int> _RequireRatings = new List<int>();
    private List<int> _ExcludeRatings = new List<int>();
    /// <summary>
    /// Each Require/Exclude boolean pair is made of independent nullable fields. Setting one
    /// neither clears nor checks its partner, so a query can carry both, and each one is written
    /// only when it has a value.
    /// </summary>
    private bool? _RequireIsFavorite;
    private bool? _ExcludeIsFavorite;
    private bool? _RequireIsBanned;
    private bool? _ExcludeIsBanned;
    private bool? _RequireIsBannedAlbum;
    private bool? _ExcludeIsBannedAlbum;
    private bool? _RequireIsPick;
    private bool? _ExcludeIsPick;
    private bool? _RequireIsLive;
    private bool? _ExcludeIsLive;
    private bool? _RequireHasLyrics;
    private bool? _ExcludeHasLyrics;
    /// <summary>
    /// The most-played limits are counts of tracks, stored as given. Zero and negative numbers pass
    /// through unchanged.
    /// </summary>
    private int? _RequireInTheMostPlayedN;
    private int? _ExcludeInTheMostPlayedN;
    /// <summary>
    /// IncludeHidden is a different field from RequireHidden, declared at the end of the field
    /// list. SetField reaches them under different leading letters, and both are serialized
    /// separately.
    /// </summary>
    private bool? _IncludeHidden;
    private bool? _RequireIsRhapsody;
    private bool? _ExcludeIsRhapsody;
    private bool? _RequireIsDeezer;
    private bool? _ExcludeIsDeezer;
    private bool? _RequireIsTidal;
    private bool? _ExcludeIsTidal;
    private bool? _RequireIsQobuz;
    private bool? _ExcludeIsQobuz;
    private bool? _RequireIsLossy;
    private bool? _ExcludeIsLossy;
    private bool? _RequireIsLossless;
    private bool? _ExcludeIsLossless;
    private bool? _RequireIsLocal;
    private bool? _ExcludeIsLocal;
    /// <summary>
    /// The play-count bounds are independent ints. With only MinPlayCount set, just that bound is
    /// serialized and MaxPlayCount stays absent.
    /// </summary>
    private int? _MinPlayCount;
    private int? _MaxPlayCount;
    private bool? _RequireIsExportSupported;
    private bool? _ExcludeIsExportSupported;
    private bool? _RequireIsDownloadSupported;
    private bool? _ExcludeIsDownloadSupported;
    private bool? _RequireIsAvailable;
    private bool? _ExcludeIsAvailable;
    private bool? _RequireIsMQA;
    private bool? _ExcludeIsMQA;
    private List<int> _RequireSampleRates = new List<int>();
    private List<int> _ExcludeSampleRates = new List<int>();
    private int? _MinLossyBitRate;
    private int? _MaxLossyBitRate;
    /// <summary>
    /// These are the only double-typed fields. SetField unboxes them with a double cast, so a boxed
    /// float or int passed in throws InvalidCastException instead of being converted.
    /// </summary>
    private double? _MinLoudnessRange;
    private double? _MaxLoudnessRange;
    private List<int> _RequireBitsPerSample = new List<int>();
    private List<int> _ExcludeBitsPerSample = new List<int>();
    private List<string> _RequireChannelLayout = new List<string>();
    private List<string> _ExcludeChannelLayout = new List<string>();
    /// <summary>
    /// File formats are kept as bare ints with no lookup table here. Each value is written exactly
    /// as it was stored.
    /// </summary>
    private List<int> _RequireFileFormats = new List<int>();
    private List<int> _ExcludeFileFormats = new List<int>();
    /// <summary>
    /// A single directory string rather than a list, so a later SetField or assignment replaces the
    /// previous directory instead of adding a second one.
    /// </summary>
    private string _RequireInDirectory;
    private bool? _RequireIsIdentified;
    private bool? _ExcludeIsIdentified;
    private bool? _RequireIsCorrupt;
    private bool? _ExcludeIsCorrupt;
    /// <summary>
    /// The last declared field. It is also the last typed field that Serialize writes and that
    /// Clear resets.
    /// </summary>
    private bool? _RequireHidden;

  /// <summary>
  /// Optional version number of the query format. If not
  /// specified, this is version 1.0. Absent any other
  /// fields, the query should match all tracks
  /// </summary>

    public int Version {
      get {
        // The getter cannot show whether Version was ever set; only bit 0x1 of _setFlag0 records
        // that.
        return _Version;
      }
      set {
        // Assigning through this setter is what raises bit 0x1. Code inside the class that writes
        // _Version directly skips the flag, and Validate would still throw afterwards.
        _Version = value;
        // The OR keeps any other bits as they are. Setting Version more than once leaves the bit
        // raised and changes only the stored number.
        _setFlag0 |= 0x1;
      }
    }

  /// <summary>
  /// Language to display the query. This affects the
  /// ordering of strings and the case-sensitivity of queries.
  /// The format of this string should be a standard
  /// IETF language tag. Examples: "en-GB", "es"
  /// </summary>

    public string UiLanguage {
      get {
        return _UiLanguage;
      }
      set {
        // No format check is done on the tag; any string, or null, is stored as given.
        _UiLanguage = value;
      }
    }

  /// <summary>
  /// Specifies preferred display languages for track metadata,
  /// in order of priority
  /// </summary>

    public IList<string> LanguagePreferences {
      get {
        // Returns the live list, not a copy. Appending through it has the same effect as SetField
        // with this name, and Clone relies on it to fill the new instance's list.
        return _LanguagePreferences;
      }
      set {
        // Copies the incoming sequence into a new list instead of keeping the caller's collection,
        // so later changes to that collection do not reach this object. A null argument makes the
        // List constructor throw ArgumentNullException.
        _LanguagePreferences = new List<string>(value);
      }
    }

  /// <summary>
  /// Sets the sort order for the query
  /// </summary>

    public int? Ordering {
      get {
        // Returns null when no ordering was given. A caller then sees no ordering value at all,
        // not a zero.
        return _Ordering;
      }
      set {
        _Ordering = value;
      }
    }

  /// <summary>
  /// Reverses sort order
  /// </summary>

    public int? Direction {
      get {
        return _Direction;
      }
      set {
        _Direction = value;
      }
    }

  /// <summary>
  /// For random sorting, specify a seed that will stay the same
  /// over paginated queries
  /// </summary>

    public int? RandomSeed {
      get {
        return _RandomSeed;
      }
      set {
        // The seed is stored as given. A caller that needs the same random order on a later page
        // passes the same value again.
        _RandomSeed = value;
      }
    }

  /// <summary>
  /// If true, include the local genres in this client
  /// as additional genres for the queried tracks.
  /// Defaults to false if unspecified
  /// </summary>

    public bool? UseLocalGenres {
      get {
        return _UseLocalGenres;
      }
      set {
        _UseLocalGenres = value;
      }
    }

  /// <summary>
  /// If true, display genres from the streaming service
  /// as additional genres for the queried tracks.
  /// Defaults to true if unspecified
  /// </summary>

    public bool? UseMetadataGenres {
      get {
        return _UseMetadataGenres;
      }
      set {
        _UseMetadataGenres = value;
      }
    }

  /// <summary>
  /// Filters on text containing substring. If unspecified,
  /// no text filtering is performed
  /// </summary>

    public string TextFilter {
      get {
        return _TextFilter;
      }
      set {
        // Any substring may be stored, including one made only of whitespace; only null counts as
        // absent.
        _TextFilter = value;
      }
    }

  /// <summary>
  /// If true, matching text from main performer should be ignored.
  /// This is designed to be used by a search interface that
  /// applies sorting based on match type.
  /// </summary>

    public bool? TextFilterIgnoresMainPerformer {
      get {
        return _TextFilterIgnoresMainPerformer;
      }
      set {
        _TextFilterIgnoresMainPerformer = value;
      }
    }

  /// <summary>
  /// Filters on track title containing substring. If unspecified,
  /// no track title filtering is performed
  /// </summary>

    public string TrackTitleTextFilter {
      get {
        return _TrackTitleTextFilter;
      }
      set {
        _TrackTitleTextFilter = value;
      }
    }

  /// <summary>
  /// Filters on album title containing substring. If unspecified,
  /// no album title filtering is performed
  /// </summary>

    public string AlbumTitleTextFilter {
      get {
        return _AlbumTitleTextFilter;
      }
      set {
        _AlbumTitleTextFilter = value;
      }
    }

  /// <summary>
  /// Filters on album performed-by containing substring. If unspecified,
  /// no album performed-by filtering is performed
  /// </summary>

    public string AlbumPerformedByTextFilter {
      get {
        return _AlbumPerformedByTextFilter;
      }
      set {
        _AlbumPerformedByTextFilter = value;
      }
    }

  /// <summary>
  /// Filters on track main performer containing substring. If unspecified,
  /// no track main performer filtering is performed
  /// </summary>

    public string TrackMainPerformerTextFilter {
      get {
        return _TrackMainPerformerTextFilter;
      }
      set {
        _TrackMainPerformerTextFilter = value;
      }
    }

  /// <summary>
  /// Filters on track composer containing substring. If unspecified,
  /// no composer filtering is performed
  /// </summary>

    public string TrackComposerTextFilter {
      get {
        return _TrackComposerTextFilter;
      }
      set {
        _TrackComposerTextFilter = value;
      }
    }

  /// <summary>
  /// Filters on path containing substring. If unspecified,
  /// no path text filtering is performed
  /// </summary>

    public string PathTextFilter {
      get {
        return _PathTextFilter;
      }
      set {
        _PathTextFilter = value;
      }
    }

  /// <summary>
  /// Specifies how query is applied to track Main Performers.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? MainPerformersMode {
      get {
        return _MainPerformersMode;
      }
      set {
        // Accepts any CriteriaMode value, including one outside the declared names. Serialize
        // would then write the number text that Enum.ToString gives for such a value.
        _MainPerformersMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified artists
  /// </summary>

    public IList<byte[]> RequireMainPerformers {
      get {
        // Live list, as with LanguagePreferences, so SetField("RequireMainPerformers", key) and
        // RequireMainPerformers.Add(key) leave the same result.
        return _RequireMainPerformers;
      }
      set {
        // Same copy-on-assign as LanguagePreferences. The copy is shallow, so the byte arrays
        // themselves remain shared with the caller's collection.
        _RequireMainPerformers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified artists
  /// </summary>

    public IList<byte[]> ExcludeMainPerformers {
      get {
        return _ExcludeMainPerformers;
      }
      set {
        _ExcludeMainPerformers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to performers.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? PerformersMode {
      get {
        return _PerformersMode;
      }
      set {
        _PerformersMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified artists
  /// </summary>

    public IList<byte[]> RequirePerformers {
      get {
        return _RequirePerformers;
      }
      set {
        _RequirePerformers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified artists
  /// </summary>

    public IList<byte[]> ExcludePerformers {
      get {
        return _ExcludePerformers;
      }
      set {
        _ExcludePerformers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to production staff.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? ProductionMode {
      get {
        return _ProductionMode;
      }
      set {
        _ProductionMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified production staff
  /// </summary>

    public IList<byte[]> RequireProduction {
      get {
        return _RequireProduction;
      }
      set {
        _RequireProduction = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified production staff
  /// </summary>

    public IList<byte[]> ExcludeProduction {
      get {
        return _ExcludeProduction;
      }
      set {
        _ExcludeProduction = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to composers.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? ComposersMode {
      get {
        return _ComposersMode;
      }
      set {
        _ComposersMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified composers
  /// </summary>

    public IList<byte[]> RequireComposers {
      get {
        return _RequireComposers;
      }
      set {
        _RequireComposers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified composers
  /// </summary>

    public IList<byte[]> ExcludeComposers {
      get {
        return _ExcludeComposers;
      }
      set {
        _ExcludeComposers = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to conductor.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? ConductorsMode {
      get {
        return _ConductorsMode;
      }
      set {
        _ConductorsMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified conductors.
  /// You should provide the Zalsabex-assigned \`staff_key'
  /// value from metadata. Providing database key values
  /// is undefined.
  /// </summary>

    public IList<byte[]> RequireConductors {
      get {
        return _RequireConductors;
      }
      set {
        _RequireConductors = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified conductors.
  /// You should provide the Zalsabex-assigned \`staff_key'
  /// value from metadata. Providing database key values
  /// is undefined.
  /// </summary>

    public IList<byte[]> ExcludeConductors {
      get {
        return _ExcludeConductors;
      }
      set {
        _ExcludeConductors = new List<byte[]>(value);
      }
    }

  /// <summary>
  /// Only match tracks with the specified tags. When mixing
  /// RequireTags and RequireTagIds, both restrictions must
  /// match.
  /// </summary>

    public IList<string> RequireTags {
      get {
        return _RequireTags;
      }
      set {
        _RequireTags = new List<string>(value);
      }
    }

  /// <summary>
  /// Exclude tracks with the specified tags. When mixing
  /// ExcludeTags and ExcludeTagIds, both restrictions must
  /// match.
  /// </summary>

    public IList<string> ExcludeTags {
      get {
        return _ExcludeTags;
      }
      set {
        _ExcludeTags = new List<string>(value);
      }
    }

  /// <summary>
  /// Only match tracks with the specified tag ids. When mixing
  /// RequireTags and RequireTagIds, both restrictions must
  /// match.
  /// </summary>

    public IList<Sooid> RequireTagIds {
      get {
        return _RequireTagIds;
      }
      set {
        // Builds a new list from the given ids. Whether each id is copied or shared depends on the
        // Sooid type, not on this code.
        _RequireTagIds = new List<Sooid>(value);
      }
    }

  /// <summary>
  /// Exclude tracks with the specified tag ids. When mixing
  /// ExcludeTags and ExcludeTagIds, both restrictions must
  /// match.
  /// </summary>

    public IList<Sooid> ExcludeTagIds {
      get {
        return _ExcludeTagIds;
      }
      set {
        _ExcludeTagIds = new List<Sooid>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to labels.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? LabelsMode {
      get {
        return _LabelsMode;
      }
      set {
        _LabelsMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified labels
  /// </summary>

    public IList<string> RequireLabels {
      get {
        return _RequireLabels;
      }
      set {
        _RequireLabels = new List<string>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified labels
  /// </summary>

    public IList<string> ExcludeLabels {
      get {
        return _ExcludeLabels;
      }
      set {
        _ExcludeLabels = new List<string>(value);
      }
    }

  /// <summary>
  /// Specifies how query is applied to genres.
  /// If unspecified, behavior is `Any'
  /// </summary>

    public CriteriaMode? GenresMode {
      get {
        return _GenresMode;
      }
      set {
        _GenresMode = value;
      }
    }

  /// <summary>
  /// Only match tracks by the specified genres
  /// </summary>

    public IList<string> RequireGenres {
      get {
        return _RequireGenres;
      }
      set {
        _RequireGenres = new List<string>(value);
      }
    }

  /// <summary>
  /// Exlude tracks by the specified genres
  /// </summary>

    public IList<string> ExcludeGenres {
      get {
        return _ExcludeGenres;
      }
      set {
        _ExcludeGenres = new List<string>(value);
      }
    }

  /// <summary>
  /// Only match tracks in the specified locations
  /// </summary>

    public IList<Guid> RequireLocations {
      get {
        return _RequireLocations;
      }
      set {
        // A new list is built from the given Guids. Since Guid is a value type, this fully
        // separates the stored locations from the caller's collection.
        _RequireLocations = new List<Guid>(value);
      }
    }

  /// <summary>
  /// Exlude tracks in the specified locations
  /// </summary>

    public IList<Guid> ExcludeLocations {
      get {
        return _ExcludeLocations;
      }
      set {
        _ExcludeLocations = new List<Guid>(value);
      }
    }

  /// <summary>
  /// Minimum release or recording year for tracks.
  /// </summary>

    public int? MinDate {
      get {
        return _MinDate;
      }
      set {
        // Not checked against MaxDate. For example, MinDate 2000 with MaxDate 1990 is stored and
        // serialized unchanged.
        _MinDate = value;
      }
    }

  /// <summary>
  /// Maximum release or recording year for tracks.
  /// </summary>

    public int? MaxDate {
      get {
        return _MaxDate;
      }
      set {
        _MaxDate = value;
      }
    }

  /// <summary>
  /// Inverts meaning of date range, i.e., negates
  /// the query for the given range
  /// </summary>

    public bool? InvertDateRange {
      get {
        return _InvertDateRange;
      }
      set {
        _InvertDateRange = value;
      }
    }

  /// <summary>
  /// Minimum import year for tracks.
  /// </summary>

    public int? MinImportDate {
      get {
        return _MinImportDate;
      }
      set {
        _MinImportDate = value;
      }
    }

  /// <summary>
  /// Maximum import date for tracks.
  /// </summary>

    public int? MaxImportDate {
      get {
        return _MaxImportDate;
      }
      set {
        _MaxImportDate = value;
      }
    }

  /// <summary>
  /// Inverts meaning of import date range, i.e., negates
  /// the query for the given range
  /// </summary>

    public bool? InvertImportDateRange {
      get {
        return _InvertImportDateRange;
      }
      set {
        _InvertImportDateRange = value;
      }
    }

  /// <summary>
  /// Only match tracks played in the last N days (0 is today)
  /// </summary>

    public int? RequirePlayedInLastNDays {
      get {
        return _RequirePlayedInLastNDays;
      }
      set {
        _RequirePlayedInLastNDays = value;
      }
    }

  /// <summary>
  /// Exclude tracks played in the last N days (0 is today)
  /// </summary>

    public int? ExcludePlayedInLastNDays {
      get {
        return _ExcludePlayedInLastNDays;
      }
      set {
        _ExcludePlayedInLastNDays = value;
      }
    }

  /// <summary>
  /// Only match tracks imported in the last N days (0 is today)
  /// </summary>

    public int? RequireImportedInLastNDays {
      get {
        return _RequireImportedInLastNDays;
      }
      set {
        _RequireImportedInLastNDays = value;
      }
    }

  /// <summary>
  /// Exclude tracks imported in the last N days (0 is today)
  /// </summary>

    public int? ExcludeImportedInLastNDays {
      get {
        return _ExcludeImportedInLastNDays;
      }
      set {
        _ExcludeImportedInLastNDays = value;
      }
    }

  /// <summary>
  /// Require tracks with rating `0’ (Disliked), `1’ (Neutral), or
  /// `2’ (Liked).
  /// </summary>

    public IList<int> RequireRatings {
      get {
        return _RequireRatings;
      }
      set {
        // Copies whatever ints are given. For example, assigning {2, 2, 5} keeps all three
        // entries, including the repeat and the value outside the range its comment lists.
        _RequireRatings = new List<int>(value);
      }
    }

  /// <summary>
  /// Exclude tracks with rating `0’ (Disliked), `1’ (Neutral), or
  /// `2’ (Liked).
  /// </summary>

    public IList<int> ExcludeRatings {
      get {
        return _ExcludeRatings;
      }
      set {
        _ExcludeRatings = new List<int>(value);
      }
    }

  /// <summary>
  /// Require tracks that are liked favorites
  /// </summary>

    public bool? RequireIsFavorite {
      get {
        return _RequireIsFavorite;
      }
      set {
        _RequireIsFavorite = value;
      }
    }

  /// <summary>
  /// Exclude tracks that are liked favorites
  /// </summary>

    public bool? ExcludeIsFavorite {
      get {
        return _ExcludeIsFavorite;
      }
      set {
        _ExcludeIsFavorite = value;
      }
    }

  /// <summary>
  /// Require tracks that are not thumbs-up banned.
  /// This field and RequireIsBannedAlbum can both be
  /// specified.
  /// </summary>

    public bool? RequireIsBanned {
      get {
        return _RequireIsBanned;
      }
      set {
        _RequireIsBanned = value;
      }
    }

  /// <summary>
  /// Exclude tracks that are not thumbs-up banned.
  /// This field and ExcludeIsBannedAlbum can both be
  /// specified.
  /// </summary>

    public bool? ExcludeIsBanned {
      get {
        return _ExcludeIsBanned;
      }
      set {
        _ExcludeIsBanned = value;
      }
    }

  /// <summary>
  /// Require tracks that are not thumbs-up banned.
  /// If RequireIsBanned and RequireIsBannedAlbum are both
  /// specified, the match will be a disjunction of both
  /// fields.
  /// </summary>

    public bool? RequireIsBannedAlbum {
      get {
        return _RequireIsBannedAlbum;
      }
      set {
        _RequireIsBannedAlbum = value;
      }
    }

  /// <summary>
  /// Exclude tracks that are not thumbs-up banned.
  /// If ExcludeIsBanned and ExcludeIsBannedAlbum are both
  /// specified, the match will be a disjunction of both
  /// fields.
  /// </summary>

    public bool? ExcludeIsBannedAlbum {
      get {
        return _ExcludeIsBannedAlbum;
      }
      set {
        _ExcludeIsBannedAlbum = value;
      }
    }

  /// <summary>
  /// Only match tracks explicitly marked as picks
  /// </summary>

    public bool? RequireIsPick {
      get {
        return _RequireIsPick;
      }
      set {
        _RequireIsPick = value;
      }
    }

  /// <summary>
  /// Exlude tracks explicitly marked as picks
  /// </summary>

    public bool? ExcludeIsPick {
      get {
        return _ExcludeIsPick;
      }
      set {
        _ExcludeIsPick = value;
      }
    }

  /// <summary>
  /// Only match live tracks
  /// </summary>

    public bool? RequireIsLive {
      get {
        return _RequireIsLive;
      }
      set {
        _RequireIsLive = value;
      }
    }

  /// <summary>
  /// Exlude live tracks
  /// </summary>

    public bool? ExcludeIsLive {
      get {
        return _ExcludeIsLive;
      }
      set {
        _ExcludeIsLive = value;
      }
    }

  /// <summary>
  /// Only match tracks with rich sync lyrics
  /// (e.g., Lyricfind)
  /// </summary>

    public bool? RequireHasLyrics {
      get {
        return _RequireHasLyrics;
      }
      set {
        _RequireHasLyrics = value;
      }
    }

  /// <summary>
  /// Exclude tracks with rich sync lyrics
  /// (e.g., Lyricfind)
  /// </summary>

    public bool? ExcludeHasLyrics {
      get {
        return _ExcludeHasLyrics;
      }
      set {
        _ExcludeHasLyrics = value;
      }
    }

  /// <summary>
  /// Only match tracks in the most-played n tracks
  /// </summary>

    public int? RequireInTheMostPlayedN {
      get {
        return _RequireInTheMostPlayedN;
      }
      set {
        _RequireInTheMostPlayedN = value;
      }
    }

  /// <summary>
  /// Exclude tracks in the most-played n tracks
  /// </summary>

    public int? ExcludeInTheMostPlayedN {
      get {
        return _ExcludeInTheMostPlayedN;
      }
      set {
        _ExcludeInTheMostPlayedN = value;
      }
    }

  /// <summary>
  /// Include tracks that are otherwise marked as hidden.
  /// Normally, inbox, recently added, and max bitrate
  /// tracks are removed from the results list because they
  /// represent not-fully-organized tracks.
  /// </summary>

    public bool? IncludeHidden {
      get {
        // Only stored and serialized here; the rules for which tracks count as hidden live with
        // whatever code reads this value.
        return _IncludeHidden;
      }
      set {
        _IncludeHidden = value;
      }
    }

  /// <summary>
  /// Only match tracks that are from Rhapsody
  /// </summary>

    public bool? RequireIsRhapsody {
      get {
        return _RequireIsRhapsody;
      }
      set {
        _RequireIsRhapsody = value;
      }
    }

  /// <summary>
  /// Exlude tracks that are from Rhapsody
  /// </summary>

    public bool? ExcludeIsRhapsody {
      get {
        return _ExcludeIsRhapsody;
      }
      set {
        _ExcludeIsRhapsody = value;
      }
    }

  /// <summary>
  /// Only match tracks that are from Deezer
  /// </summary>

    public bool? RequireIsDeezer {
      get {
        return _RequireIsDeezer;
      }
      set {
        _RequireIsDeezer = value;
      }
    }

  /// <summary>
  /// Exlude tracks that are from Deezer
  /// </summary>

    public bool? ExcludeIsDeezer {
      get {
        return _ExcludeIsDeezer;
      }
      set {
        _ExcludeIsDeezer = value;
      }
    }

  /// <summary>
  /// Only match tracks that are from Tidal
  /// </summary>

    public bool? RequireIsTidal {
      get {
        return _RequireIsTidal;
      }
      set {
        _RequireIsTidal = value;
      }
    }

  /// <summary>
  /// Exlude tracks that are from Tidal
  /// </summary>

    public bool? ExcludeIsTidal {
      get {
        return _ExcludeIsTidal;
      }
      set {
        _ExcludeIsTidal = value;
      }
    }

  /// <summary>
  /// Only match tracks that are from Qobuz
  /// </summary>

    public bool? RequireIsQobuz {
      get {
        return _RequireIsQobuz;
      }
      set {
        _RequireIsQobuz = value;
      }
    }

  /// <summary>
  /// Exlude tracks that are from Qobuz
  /// </summary>

    public bool? ExcludeIsQobuz {
      get {
        return _ExcludeIsQobuz;
      }
      set {
        _ExcludeIsQobuz = value;
      }
    }

  /// <summary>
  /// Only match files that are of lossy formats
  /// </summary>

    public bool? RequireIsLossy {
      get {
        return _RequireIsLossy;
      }
      set {
        _RequireIsLossy = value;
      }
    }

  /// <summary>
  /// Exlude files that are of lossy formats
  /// </summary>

    public bool? ExcludeIsLossy {
      get {
        return _ExcludeIsLossy;
      }
      set {
        _ExcludeIsLossy = value;
      }
    }

  /// <summary>
  /// Only match files that are of lossless formats
  /// </summary>

    public bool? RequireIsLossless {
      get {
        return _RequireIsLossless;
      }
      set {
        _RequireIsLossless = value;
      }
    }

  /// <summary>
  /// Exlude files that are of lossless formats
  /// </summary>

    public bool? ExcludeIsLossless {
      get {
        return _ExcludeIsLossless;
      }
      set {
        _ExcludeIsLossless = value;
      }
    }

  /// <summary>
  /// Only match tracks backed by locally stored files
  /// </summary>

    public bool? RequireIsLocal {
      get {
        return _RequireIsLocal;
      }
      set {
        _RequireIsLocal = value;
      }
    }

  /// <summary>
  /// Exlude tracks backed by locally stored files
  /// </summary>

    public bool? ExcludeIsLocal {
      get {
        return _ExcludeIsLocal;
      }
      set {
        _ExcludeIsLocal = value;
      }
    }

  /// <summary>
  /// Only match tracks that have been played at least n times.
  /// Since play count in Zalsabex represents a number of track
  /// "scrobbles", only tracks which have been played halfway through
  /// or to the end will match this criterion
  /// </summary>

    public int? MinPlayCount {
      get {
        return _MinPlayCount;
      }
      set {
        // Stored without comparing it to MaxPlayCount. A minimum above the maximum is kept as
        // given.
        _MinPlayCount = value;
      }
    }

  /// <summary>
  /// Only match tracks that have been played at most n times.
  /// Since play count in Zalsabex represents a number of track
  /// "scrobbles", only tracks which have been played halfway through
  /// or to the end will match this criterion.
  ///
  /// If both MinPlayCount and MaxPlayCount are specified, the
  /// query is a range query.
  /// </summary>

    public int? MaxPlayCount {
      get {
        return _MaxPlayCount;
      }
      set {
        _MaxPlayCount = value;
      }
    }

  /// <summary>
  /// Only match tracks with is_export_supported == true
  /// </summary>

    public bool? RequireIsExportSupported {
      get {
        return _RequireIsExportSupported;
      }
      set {
        _RequireIsExportSupported = value;
      }
    }

  /// <summary>
  /// Exclude tracks with is_export_supported == true.
  /// Except null matches.
  /// </summary>

    public bool? ExcludeIsExportSupported {
      get {
        return _ExcludeIsExportSupported;
      }
      set {
        _ExcludeIsExportSupported = value;
      }
    }

  /// <summary>
  /// Only match tracks with is_download_supported == true
  /// </summary>

    public bool? RequireIsDownloadSupported {
      get {
        return _RequireIsDownloadSupported;
      }
      set {
        _RequireIsDownloadSupported = value;
      }
    }

  /// <summary>
  /// Exclude tracks with is_download_supported == true.
  /// Except null matches.
  /// </summary>

    public bool? ExcludeIsDownloadSupported {
      get {
        return _ExcludeIsDownloadSupported;
      }
      set {
        _ExcludeIsDownloadSupported = value;
      }
    }

  /// <summary>
  /// Only match tracks with is_available == true
  /// </summary>

    public bool? RequireIsAvailable {
      get {
        return _RequireIsAvailable;
      }
      set {
        _RequireIsAvailable = value;
      }
    }

  /// <summary>
  /// Exclude tracks with is_available == true
  /// </summary>

    public bool? ExcludeIsAvailable {
      get {
        return _ExcludeIsAvailable;
      }
      set {
        _ExcludeIsAvailable = value;
      }
    }

  /// <summary>
  /// Only match tracks with is_mqa == true
  /// </summary>

    public bool? RequireIsMQA {
      get {
        return _RequireIsMQA;
      }
      set {
        _RequireIsMQA = value;
      }
    }

  /// <summary>
  /// Exclude tracks with is_mqa == true
  /// </summary>

    public bool? ExcludeIsMQA {
      get {
        return _ExcludeIsMQA;
      }
      set {
        _ExcludeIsMQA = value;
      }
    }

  /// <summary>
  /// Required sample rates of output file. This corresponds
  /// to the Zalsabex snapshot field ‘sample_rate_hz’ (Hertz).
  /// </summary>

    public IList<int> RequireSampleRates {
      get {
        return _RequireSampleRates;
      }
      set {
        _RequireSampleRates = new List<int>(value);
      }
    }

  /// <summary>
  /// Excluded sample rates of output file. This corresponds
  /// to the Zalsabex snapshot field ‘sample_rate_hz’ (Hertz).
  /// </summary>

    public IList<int> ExcludeSampleRates {
      get {
        return _ExcludeSampleRates;
      }
      set {
        _ExcludeSampleRates = new List<int>(value);
      }
    }

  /// <summary>
  /// Minimum lossy bit rate of file
  /// </summary>

    public int? MinLossyBitRate {
      get {
        return _MinLossyBitRate;
      }
      set {
        _MinLossyBitRate = value;
      }
    }

  /// <summary>
  /// Maximum lossy bit rate of file
  /// </summary>

    public int? MaxLossyBitRate {
      get {
        return _MaxLossyBitRate;
      }
      set {
        _MaxLossyBitRate = value;
      }
    }

  /// <summary>
  /// Minimum loudness range of file, in LUFS dB
  /// </summary>

    public double? MinLoudnessRange {
      get {
        return _MinLoudnessRange;
      }
      set {
        // Any double is accepted, including NaN. Serialize writes it as long as HasValue is true.
        _MinLoudnessRange = value;
      }
    }

  /// <summary>
  /// Maximum loudness range of file, in LUFS dB
  /// </summary>

    public double? MaxLoudnessRange {
      get {
        return _MaxLoudnessRange;
      }
      set {
        _MaxLoudnessRange = value;
      }
    }

  /// <summary>
  /// Required bits per sample of output file. This corresponds
  /// to the Zalsabex snapshot field ‘bits_per_sample’.
  /// </summary>

    public IList<int> RequireBitsPerSample {
      get {
        return _RequireBitsPerSample;
      }
      set {
        _RequireBitsPerSample = new List<int>(value);
      }
    }

  /// <summary>
  /// Excluded bits per sample of output file. This corresponds
  /// to the Zalsabex snapshot field ‘bits_per_sample’.
  /// </summary>

    public IList<int> ExcludeBitsPerSample {
      get {
        return _ExcludeBitsPerSample;
      }
      set {
        _ExcludeBitsPerSample = new List<int>(value);
      }
    }

  /// <summary>
  /// Required channel layout of output file
  /// </summary>

    public IList<string> RequireChannelLayout {
      get {
        return _RequireChannelLayout;
      }
      set {
        _RequireChannelLayout = new List<string>(value);
      }
    }

  /// <summary>
  /// Excluded channel layout of output file
  /// </summary>

    public IList<string> ExcludeChannelLayout {
      get {
        return _ExcludeChannelLayout;
      }
      set {
        _ExcludeChannelLayout = new List<string>(value);
      }
    }

  /// <summary>
  /// Required file formats (MIME constants)
  /// </summary>

    public IList<int> RequireFileFormats {
      get {
        return _RequireFileFormats;
      }
      set {
        _RequireFileFormats = new List<int>(value);
      }
    }

  /// <summary>
  /// Excluded file formats (MIME constants)
  /// </summary>

    public IList<int> ExcludeFileFormats {
      get {
        return _ExcludeFileFormats;
      }
      set {
        _ExcludeFileFormats = new List<int>(value);
      }
    }

  /// <summary>
  /// Only include tracks from this directory
  /// </summary>

    public string RequireInDirectory {
      get {
        return _RequireInDirectory;
      }
      set {
        // Assigning null takes the directory filter back to absent; it is the only way besides
        // Clear to remove it.
        _RequireInDirectory = value;
      }
    }

  /// <summary>
  /// Only include identified or unidentified tracks
  /// </summary>

    public bool? RequireIsIdentified {
      get {
        return _RequireIsIdentified;
      }
      set {
        _RequireIsIdentified = value;
      }
    }

  /// <summary>
  /// Exclude identified or unidentified tracks
  /// </summary>

    public bool? ExcludeIsIdentified {
      get {
        return _ExcludeIsIdentified;
      }
      set {
        _ExcludeIsIdentified = value;
      }
    }

  /// <summary>
  /// Only include corrupt files
  /// </summary>

    public bool? RequireIsCorrupt {
      get {
        return _RequireIsCorrupt;
      }
      set {
        _RequireIsCorrupt = value;
      }
    }

  /// <summary>
  /// Exclude corrupt files
  /// </summary>

    public bool? ExcludeIsCorrupt {
      get {
        return _ExcludeIsCorrupt;
      }
      set {
        _ExcludeIsCorrupt = value;
      }
    }

  /// <summary>
  /// Track is hidden.
  /// </summary>

    public bool? RequireHidden {
      get {
        // Separate from IncludeHidden. Both can hold values at the same time, and neither setter
        // touches the other.
        return _RequireHidden;
      }
      set {
        _RequireHidden = value;
      }
    }

    /// <summary>
    /// Passes this instance to StringMessageWriter.MessageToStringForLog, so the log text is built
    /// by that writer from the message rather than assembled from the fields here.
    /// </summary>
    public override string ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }

    /// <summary>
    /// Applies one named value, the way a reader does while replaying a serialized message. The
    /// switch on the first character narrows the candidates, then exact, case-sensitive string
    /// comparisons pick the field. A name that matches nothing falls out of the switch and is
    /// stored in the dynamic message. Scalar fields are overwritten by each call, while list fields
    /// get one element appended per call, so a three-item list takes three calls.
    /// </summary>
    public void SetField(string name, object value)
    {
      // Indexing the first character throws IndexOutOfRangeException for an empty name and
      // NullReferenceException for a null one, before any field is touched.
      switch( name[0] )
      {
        case 'V':
          if( name == "Version") {
            // This is an unboxing cast, so value must be a boxed int. A boxed long or short throws
            // InvalidCastException, and null throws NullReferenceException.
            var tempValue = (int)value;
            // Going through the Version property rather than _Version is what records the
            // assignment in _setFlag0, so a message read this way passes Validate.
            Version = tempValue;
            return;
          }
          break;
        // Three names share the letter U. A U-name that is none of them, such as a misspelling,
        // reaches the break and lands in the dynamic message without raising an error.
        case 'U':
          if( name == "UiLanguage") {
            var tempValue = (string)value;
            UiLanguage = tempValue;
            return;
          }
          if( name == "UseLocalGenres") {
            // Unboxing to bool. The nullable property then receives a real value, so Serialize
            // will write it even when it is false.
            var tempValue = (bool)value;
            UseLocalGenres = tempValue;
            return;
          }
          if( name == "UseMetadataGenres") {
            var tempValue = (bool)value;
            UseMetadataGenres = tempValue;
            return;
          }
          break;
        case 'L':
          if( name == "LanguagePreferences") {
            var tempValue = (string)value;
            // Appends instead of replacing. Calling twice with "en" gives a two-element list
            // holding "en" twice, and both entries are serialized.
            _LanguagePreferences.Add( tempValue );
            return;
          }
          if( name == "LabelsMode") {
            // The field name, the value and a reference to _dynamicmessage are passed to
            // EnumHelper.SetFieldParse, and the object it returns is unboxed to CriteriaMode. The
            // same pattern is used for all six mode fields.
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            LabelsMode = tempValue;
            return;
          }
          break;
        case 'O':
          if( name == "Ordering") {
            var tempValue = (int)value;
            Ordering = tempValue;
            return;
          }
          break;
        case 'D':
          if( name == "Direction") {
            var tempValue = (int)value;
            Direction = tempValue;
            return;
          }
          break;
        // The largest group, holding every Require name plus RandomSeed. List-backed names append
        // straight to the private field, which skips the property setter and so creates no new
        // list; scalar names go through their properties.
        case 'R':
          if( name == "RandomSeed") {
            var tempValue = (int)value;
            RandomSeed = tempValue;
            return;
          }
          if( name == "RequireMainPerformers") {
            // The array reference is stored, not a copy. A caller that later overwrites the bytes
            // of the same buffer changes the key held here as well.
            var tempValue = (byte[])value;
            _RequireMainPerformers.Add( tempValue );
            return;
          }
          if( name == "RequirePerformers") {
            var tempValue = (byte[])value;
            _RequirePerformers.Add( tempValue );
            return;
          }
          if( name == "RequireProduction") {
            var tempValue = (byte[])value;
            _RequireProduction.Add( tempValue );
            return;
          }
          if( name == "RequireComposers") {
            var tempValue = (byte[])value;
            _RequireComposers.Add( tempValue );
            return;
          }
          if( name == "RequireConductors") {
            var tempValue = (byte[])value;
            _RequireConductors.Add( tempValue );
            return;
          }
          if( name == "RequireTags") {
            var tempValue = (string)value;
            _RequireTags.Add( tempValue );
            return;
          }
          if( name == "RequireTagIds") {
            // The value has to be of the aliased Sooid type; any other object makes this cast
            // throw before the list is touched.
            var tempValue = (Sooid)value;
            _RequireTagIds.Add( tempValue );
            return;
          }
          if( name == "RequireLabels") {
            var tempValue = (string)value;
            _RequireLabels.Add( tempValue );
            return;
          }
          if( name == "RequireGenres") {
            var tempValue = (string)value;
            _RequireGenres.Add( tempValue );
            return;
          }
          if( name == "RequireLocations") {
            // Unboxing to Guid requires a boxed Guid. A string form of a Guid is not parsed here
            // and throws InvalidCastException.
            var tempValue = (Guid)value;
            _RequireLocations.Add( tempValue );
            return;
          }
          if( name == "RequirePlayedInLastNDays") {
            var tempValue = (int)value;
            // The nullable field is assigned from a non-null int, so HasValue becomes true and
            // Serialize will write it. No SetField call can take it back to null.
            RequirePlayedInLastNDays = tempValue;
            return;
          }
          if( name == "RequireImportedInLastNDays") {
            var tempValue = (int)value;
            RequireImportedInLastNDays = tempValue;
            return;
          }
          if( name == "RequireRatings") {
            var tempValue = (int)value;
            // The rating is appended unchecked. Sending 1 and then 1 again leaves two entries,
            // which Serialize writes as two array elements.
            _RequireRatings.Add( tempValue );
            return;
          }
          if( name == "RequireIsFavorite") {
            var tempValue = (bool)value;
            RequireIsFavorite = tempValue;
            return;
          }
          if( name == "RequireIsBanned") {
            var tempValue = (bool)value;
            RequireIsBanned = tempValue;
            return;
          }
          if( name == "RequireIsBannedAlbum") {
            var tempValue = (bool)value;
            RequireIsBannedAlbum = tempValue;
            return;
          }
          if( name == "RequireIsPick") {
            var tempValue = (bool)value;
            RequireIsPick = tempValue;
            return;
          }
          if( name == "RequireIsLive") {
            var tempValue = (bool)value;
            RequireIsLive = tempValue;
            return;
          }
          if( name == "RequireHasLyrics") {
            var tempValue = (bool)value;
            RequireHasLyrics = tempValue;
            return;
          }
          if( name == "RequireInTheMostPlayedN") {
            var tempValue = (int)value;
            RequireInTheMostPlayedN = tempValue;
            return;
          }
          if( name == "RequireIsRhapsody") {
            var tempValue = (bool)value;
            RequireIsRhapsody = tempValue;
            return;
          }
          if( name == "RequireIsDeezer") {
            var tempValue = (bool)value;
            RequireIsDeezer = tempValue;
            return;
          }
          if( name == "RequireIsTidal") {
            var tempValue = (bool)value;
            RequireIsTidal = tempValue;
            return;
          }
          if( name == "RequireIsQobuz") {
            var tempValue = (bool)value;
            RequireIsQobuz = tempValue;
            return;
          }
          if( name == "RequireIsLossy") {
            var tempValue = (bool)value;
            RequireIsLossy = tempValue;
            return;
          }
          if( name == "RequireIsLossless") {
            var tempValue = (bool)value;
            RequireIsLossless = tempValue;
            return;
          }
          if( name == "RequireIsLocal") {
            var tempValue = (bool)value;
            RequireIsLocal = tempValue;
            return;
          }
          if( name == "RequireIsExportSupported") {
            var tempValue = (bool)value;
            RequireIsExportSupported = tempValue;
            return;
          }
          if( name == "RequireIsDownloadSupported") {
            var tempValue = (bool)value;
            RequireIsDownloadSupported = tempValue;
            return;
          }
          if( name == "RequireIsAvailable") {
            var tempValue = (bool)value;
            RequireIsAvailable = tempValue;
            return;
          }
          if( name == "RequireIsMQA") {
            var tempValue = (bool)value;
            RequireIsMQA = tempValue;
            return;
          }
          if( name == "RequireSampleRates") {
            var tempValue = (int)value;
            _RequireSampleRates.Add( tempValue );
            return;
          }
          if( name == "RequireBitsPerSample") {
            var tempValue = (int)value;
            _RequireBitsPerSample.Add( tempValue );
            return;
          }
          if( name == "RequireChannelLayout") {
            var tempValue = (string)value;
            _RequireChannelLayout.Add( tempValue );
            return;
          }
          if( name == "RequireFileFormats") {
            var tempValue = (int)value;
            _RequireFileFormats.Add( tempValue );
            return;
          }
          if( name == "RequireInDirectory") {
            var tempValue = (string)value;
            // A string cast accepts null, so unlike the value-typed branches this one can set the
            // directory back to absent. A value that is not a string throws InvalidCastException.
            RequireInDirectory = tempValue;
            return;
          }
          if( name == "RequireIsIdentified") {
            var tempValue = (bool)value;
            RequireIsIdentified = tempValue;
            return;
          }
          if( name == "RequireIsCorrupt") {
            var tempValue = (bool)value;
            RequireIsCorrupt = tempValue;
            return;
          }
          if( name == "RequireHidden") {
            var tempValue = (bool)value;
            RequireHidden = tempValue;
            return;
          }
          // Reached by any other name that starts with R, for example a misspelt RequireIsLive,
          // which then goes to the dynamic message.
          break;
        case 'T':
          // TextFilter is tested before TextFilterIgnoresMainPerformer. Because the comparison is
          // for whole-string equality, the shorter name never captures the longer one.
          if( name == "TextFilter") {
            var tempValue = (string)value;
            TextFilter = tempValue;
            return;
          }
          if( name == "TextFilterIgnoresMainPerformer") {
            var tempValue = (bool)value;
            TextFilterIgnoresMainPerformer = tempValue;
            return;
          }
          if( name == "TrackTitleTextFilter") {
            var tempValue = (string)value;
            TrackTitleTextFilter = tempValue;
            return;
          }
          if( name == "TrackMainPerformerTextFilter") {
            var tempValue = (string)value;
            TrackMainPerformerTextFilter = tempValue;
            return;
          }
          if( name == "TrackComposerTextFilter") {
            var tempValue = (string)value;
            TrackComposerTextFilter = tempValue;
            return;
          }
          break;
        case 'A':
          if( name == "AlbumTitleTextFilter") {
            var tempValue = (string)value;
            AlbumTitleTextFilter = tempValue;
            return;
          }
          if( name == "AlbumPerformedByTextFilter") {
            var tempValue = (string)value;
            AlbumPerformedByTextFilter = tempValue;
            return;
          }
          break;
        // Mixes a string filter with two enum modes that share the letter P. The modes go through
        // the same EnumHelper path as every other CriteriaMode field.
        case 'P':
          if( name == "PathTextFilter") {
            var tempValue = (string)value;
            PathTextFilter = tempValue;
            return;
          }
          if( name == "PerformersMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            PerformersMode = tempValue;
            return;
          }
          if( name == "ProductionMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ProductionMode = tempValue;
            return;
          }
          break;
        // Collects MainPerformersMode and all the Min and Max bounds. Only the loudness-range pair
        // takes doubles here; every other bound is unboxed as an int.
        case 'M':
          if( name == "MainPerformersMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            MainPerformersMode = tempValue;
            return;
          }
          if( name == "MinDate") {
            var tempValue = (int)value;
            MinDate = tempValue;
            return;
          }
          if( name == "MaxDate") {
            var tempValue = (int)value;
            MaxDate = tempValue;
            return;
          }
          if( name == "MinImportDate") {
            var tempValue = (int)value;
            MinImportDate = tempValue;
            return;
          }
          if( name == "MaxImportDate") {
            var tempValue = (int)value;
            MaxImportDate = tempValue;
            return;
          }
          if( name == "MinPlayCount") {
            var tempValue = (int)value;
            MinPlayCount = tempValue;
            return;
          }
          if( name == "MaxPlayCount") {
            var tempValue = (int)value;
            MaxPlayCount = tempValue;
            return;
          }
          if( name == "MinLossyBitRate") {
            var tempValue = (int)value;
            MinLossyBitRate = tempValue;
            return;
          }
          if( name == "MaxLossyBitRate") {
            var tempValue = (int)value;
            MaxLossyBitRate = tempValue;
            return;
          }
          if( name == "MinLoudnessRange") {
            // A boxed int such as 3 fails here with InvalidCastException, so senders must box
            // loudness values as double, for example 3.0.
            var tempValue = (double)value;
            MinLoudnessRange = tempValue;
            return;
          }
          if( name == "MaxLoudnessRange") {
            var tempValue = (double)value;
            MaxLoudnessRange = tempValue;
            return;
          }
          break;
        // Mirrors the R group for Exclude names. Each boolean here is set independently of its
        // Require partner, so both can end up with values.
        case 'E':
          if( name == "ExcludeMainPerformers") {
            var tempValue = (byte[])value;
            _ExcludeMainPerformers.Add( tempValue );
            return;
          }
          if( name == "ExcludePerformers") {
            var tempValue = (byte[])value;
            _ExcludePerformers.Add( tempValue );
            return;
          }
          if( name == "ExcludeProduction") {
            var tempValue = (byte[])value;
            _ExcludeProduction.Add( tempValue );
            return;
          }
          if( name == "ExcludeComposers") {
            var tempValue = (byte[])value;
            _ExcludeComposers.Add( tempValue );
            return;
          }
          if( name == "ExcludeConductors") {
            var tempValue = (byte[])value;
            _ExcludeConductors.Add( tempValue );
            return;
          }
          if( name == "ExcludeTags") {
            var tempValue = (string)value;
            _ExcludeTags.Add( tempValue );
            return;
          }
          if( name == "ExcludeTagIds") {
            var tempValue = (Sooid)value;
            _ExcludeTagIds.Add( tempValue );
            return;
          }
          if( name == "ExcludeLabels") {
            var tempValue = (string)value;
            _ExcludeLabels.Add( tempValue );
            return;
          }
          if( name == "ExcludeGenres") {
            var tempValue = (string)value;
            _ExcludeGenres.Add( tempValue );
            return;
          }
          if( name == "ExcludeLocations") {
            var tempValue = (Guid)value;
            _ExcludeLocations.Add( tempValue );
            return;
          }
          if( name == "ExcludePlayedInLastNDays") {
            var tempValue = (int)value;
            ExcludePlayedInLastNDays = tempValue;
            return;
          }
          if( name == "ExcludeImportedInLastNDays") {
            var tempValue = (int)value;
            ExcludeImportedInLastNDays = tempValue;
            return;
          }
          if( name == "ExcludeRatings") {
            var tempValue = (int)value;
            // Appended in the same way as RequireRatings. A value present in both rating lists is
            // kept in both.
            _ExcludeRatings.Add( tempValue );
            return;
          }
          if( name == "ExcludeIsFavorite") {
            var tempValue = (bool)value;
            ExcludeIsFavorite = tempValue;
            return;
          }
          if( name == "ExcludeIsBanned") {
            var tempValue = (bool)value;
            ExcludeIsBanned = tempValue;
            return;
          }
          if( name == "ExcludeIsBannedAlbum") {
            var tempValue = (bool)value;
            ExcludeIsBannedAlbum = tempValue;
            return;
          }
          if( name == "ExcludeIsPick") {
            var tempValue = (bool)value;
            ExcludeIsPick = tempValue;
            return;
          }
          if( name == "ExcludeIsLive") {
            var tempValue = (bool)value;
            ExcludeIsLive = tempValue;
            return;
          }
          if( name == "ExcludeHasLyrics") {
            var tempValue = (bool)value;
            ExcludeHasLyrics = tempValue;
            return;
          }
          if( name == "ExcludeInTheMostPlayedN") {
            var tempValue = (int)value;
            ExcludeInTheMostPlayedN = tempValue;
            return;
          }
          if( name == "ExcludeIsRhapsody") {
            var tempValue = (bool)value;
            ExcludeIsRhapsody = tempValue;
            return;
          }
          if( name == "ExcludeIsDeezer") {
            var tempValue = (bool)value;
            ExcludeIsDeezer = tempValue;
            return;
          }
          if( name == "ExcludeIsTidal") {
            var tempValue = (bool)value;
            ExcludeIsTidal = tempValue;
            return;
          }
          if( name == "ExcludeIsQobuz") {
            var tempValue = (bool)value;
            ExcludeIsQobuz = tempValue;
            return;
          }
          if( name == "ExcludeIsLossy") {
            var tempValue = (bool)value;
            ExcludeIsLossy = tempValue;
            return;
          }
          if( name == "ExcludeIsLossless") {
            var tempValue = (bool)value;
            ExcludeIsLossless = tempValue;
            return;
          }
          if( name == "ExcludeIsLocal") {
            var tempValue = (bool)value;
            ExcludeIsLocal = tempValue;
            return;
          }
          if( name == "ExcludeIsExportSupported") {
            var tempValue = (bool)value;
            ExcludeIsExportSupported = tempValue;
            return;
          }
          if( name == "ExcludeIsDownloadSupported") {
            var tempValue = (bool)value;
            ExcludeIsDownloadSupported = tempValue;
            return;
          }
          if( name == "ExcludeIsAvailable") {
            var tempValue = (bool)value;
            ExcludeIsAvailable = tempValue;
            return;
          }
          if( name == "ExcludeIsMQA") {
            var tempValue = (bool)value;
            ExcludeIsMQA = tempValue;
            return;
          }
          if( name == "ExcludeSampleRates") {
            var tempValue = (int)value;
            _ExcludeSampleRates.Add( tempValue );
            return;
          }
          if( name == "ExcludeBitsPerSample") {
            var tempValue = (int)value;
            _ExcludeBitsPerSample.Add( tempValue );
            return;
          }
          if( name == "ExcludeChannelLayout") {
            var tempValue = (string)value;
            _ExcludeChannelLayout.Add( tempValue );
            return;
          }
          if( name == "ExcludeFileFormats") {
            var tempValue = (int)value;
            _ExcludeFileFormats.Add( tempValue );
            return;
          }
          if( name == "ExcludeIsIdentified") {
            var tempValue = (bool)value;
            ExcludeIsIdentified = tempValue;
            return;
          }
          if( name == "ExcludeIsCorrupt") {
            var tempValue = (bool)value;
            ExcludeIsCorrupt = tempValue;
            return;
          }
          break;
        // The composer and conductor modes share the letter C; each pairs with its own Require and
        // Exclude byte-key lists.
        case 'C':
          if( name == "ComposersMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ComposersMode = tempValue;
            return;
          }
          if( name == "ConductorsMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ConductorsMode = tempValue;
            return;
          }
          break;
        case 'G':
          if( name == "GenresMode") {
            var tempValue = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            GenresMode = tempValue;
            return;
          }
          break;
        // InvertDateRange, InvertImportDateRange and IncludeHidden all start with I.
        // RequireHidden, which starts with R, is matched in the earlier group.
        case 'I':
          if( name == "InvertDateRange") {
            var tempValue = (bool)value;
            InvertDateRange = tempValue;
            return;
          }
          if( name == "InvertImportDateRange") {
            var tempValue = (bool)value;
            InvertImportDateRange = tempValue;
            return;
          }
          if( name == "IncludeHidden") {
            var tempValue = (bool)value;
            IncludeHidden = tempValue;
            return;
          }
          break;
      }
      // The fallback for every unmatched name. This includes names whose first letter has no case,
      // and differently cased names such as version in lower case, since all matching is
      // case-sensitive.
      if (_dynamicmessage == null)
        _dynamicmessage = new Messaging.DynamicMessage(  );

      // The value goes in untyped, with no cast applied, so this path accepts any object even
      // though the typed branches would reject the wrong type.
      _dynamicmessage.SetField(name, value);
    }

    /// <summary>
    /// Builds a separate instance field by field. Scalars and strings are assigned through the
    /// properties, list elements are added one by one into the new instance's own lists, and the
    /// dynamic message is copied through its own Clone.
    /// </summary>
    public object Clone()
    {
      var c = new TrackCriteria();
      // Assigning through the Version property raises bit 0x1 on the copy whatever the source's
      // flag says, so a clone of an instance that never had Version set carries 0 and passes
      // Validate.
      c.Version = Version;
      c.UiLanguage = UiLanguage;
      // Adds into the list the new instance already owns, rather than using the setter, which
      // would allocate yet another list.
      using (var enum_LanguagePreferences = _LanguagePreferences.GetEnumerator()) while (enum_LanguagePreferences.MoveNext())
        c.LanguagePreferences.Add(enum_LanguagePreferences.Current);
      c.Ordering = Ordering;
      c.Direction = Direction;
      c.RandomSeed = RandomSeed;
      c.UseLocalGenres = UseLocalGenres;
      c.UseMetadataGenres = UseMetadataGenres;
      c.TextFilter = TextFilter;
      c.TextFilterIgnoresMainPerformer = TextFilterIgnoresMainPerformer;
      c.TrackTitleTextFilter = TrackTitleTextFilter;
      c.AlbumTitleTextFilter = AlbumTitleTextFilter;
      c.AlbumPerformedByTextFilter = AlbumPerformedByTextFilter;
      c.TrackMainPerformerTextFilter = TrackMainPerformerTextFilter;
      c.TrackComposerTextFilter = TrackComposerTextFilter;
      c.PathTextFilter = PathTextFilter;
      c.MainPerformersMode = MainPerformersMode;
      // byte[] elements are added by reference, so a source list holding two keys gives a new list
      // that points at the same two array objects.
      using (var enum_RequireMainPerformers = _RequireMainPerformers.GetEnumerator()) while (enum_RequireMainPerformers.MoveNext())
        c.RequireMainPerformers.Add(enum_RequireMainPerformers.Current);
      using (var enum_ExcludeMainPerformers = _ExcludeMainPerformers.GetEnumerator()) while (enum_ExcludeMainPerformers.MoveNext())
        c.ExcludeMainPerformers.Add(enum_ExcludeMainPerformers.Current);
      c.PerformersMode = PerformersMode;
      using (var enum_RequirePerformers = _RequirePerformers.GetEnumerator()) while (enum_RequirePerformers.MoveNext())
        c.RequirePerformers.Add(enum_RequirePerformers.Current);
      using (var enum_ExcludePerformers = _ExcludePerformers.GetEnumerator()) while (enum_ExcludePerformers.MoveNext())
        c.ExcludePerformers.Add(enum_ExcludePerformers.Current);
      c.ProductionMode = ProductionMode;
      using (var enum_RequireProduction = _RequireProduction.GetEnumerator()) while (enum_RequireProduction.MoveNext())
        c.RequireProduction.Add(enum_RequireProduction.Current);
      using (var enum_ExcludeProduction = _ExcludeProduction.GetEnumerator()) while (enum_ExcludeProduction.MoveNext())
        c.ExcludeProduction.Add(enum_ExcludeProduction.Current);
      c.ComposersMode = ComposersMode;
      using (var enum_RequireComposers = _RequireComposers.GetEnumerator()) while (enum_RequireComposers.MoveNext())
        c.RequireComposers.Add(enum_RequireComposers.Current);
      using (var enum_ExcludeComposers = _ExcludeComposers.GetEnumerator()) while (enum_ExcludeComposers.MoveNext())
        c.ExcludeComposers.Add(enum_ExcludeComposers.Current);
      c.ConductorsMode = ConductorsMode;
      using (var enum_RequireConductors = _RequireConductors.GetEnumerator()) while (enum_RequireConductors.MoveNext())
        c.RequireConductors.Add(enum_RequireConductors.Current);
      using (var enum_ExcludeConductors = _ExcludeConductors.GetEnumerator()) while (enum_ExcludeConductors.MoveNext())
        c.ExcludeConductors.Add(enum_ExcludeConductors.Current);
      // Strings are immutable, so sharing the same string objects between original and clone
      // cannot link later changes.
      using (var enum_RequireTags = _RequireTags.GetEnumerator()) while (enum_RequireTags.MoveNext())
        c.RequireTags.Add(enum_RequireTags.Current);
      using (var enum_ExcludeTags = _ExcludeTags.GetEnumerator()) while (enum_ExcludeTags.MoveNext())
        c.ExcludeTags.Add(enum_ExcludeTags.Current);
      using (var enum_RequireTagIds = _RequireTagIds.GetEnumerator()) while (enum_RequireTagIds.MoveNext())
        c.RequireTagIds.Add(enum_RequireTagIds.Current);
      using (var enum_ExcludeTagIds = _ExcludeTagIds.GetEnumerator()) while (enum_ExcludeTagIds.MoveNext())
        c.ExcludeTagIds.Add(enum_ExcludeTagIds.Current);
      c.LabelsMode = LabelsMode;
      using (var enum_RequireLabels = _RequireLabels.GetEnumerator()) while (enum_RequireLabels.MoveNext())
        c.RequireLabels.Add(enum_RequireLabels.Current);
      using (var enum_ExcludeLabels = _ExcludeLabels.GetEnumerator()) while (enum_ExcludeLabels.MoveNext())
        c.ExcludeLabels.Add(enum_ExcludeLabels.Current);
      c.GenresMode = GenresMode;
      using (var enum_RequireGenres = _RequireGenres.GetEnumerator()) while (enum_RequireGenres.MoveNext())
        c.RequireGenres.Add(enum_RequireGenres.Current);
      using (var enum_ExcludeGenres = _ExcludeGenres.GetEnumerator()) while (enum_ExcludeGenres.MoveNext())
        c.ExcludeGenres.Add(enum_ExcludeGenres.Current);
      // Guid elements are copied by value, so these lists share nothing with the source.
      using (var enum_RequireLocations = _RequireLocations.GetEnumerator()) while (enum_RequireLocations.MoveNext())
        c.RequireLocations.Add(enum_RequireLocations.Current);
      using (var enum_ExcludeLocations = _ExcludeLocations.GetEnumerator()) while (enum_ExcludeLocations.MoveNext())
        c.ExcludeLocations.Add(enum_ExcludeLocations.Current);
      c.MinDate = MinDate;
      c.MaxDate = MaxDate;
      c.InvertDateRange = InvertDateRange;
      c.MinImportDate = MinImportDate;
      c.MaxImportDate = MaxImportDate;
      c.InvertImportDateRange = InvertImportDateRange;
      c.RequirePlayedInLastNDays = RequirePlayedInLastNDays;
      c.ExcludePlayedInLastNDays = ExcludePlayedInLastNDays;
      c.RequireImportedInLastNDays = RequireImportedInLastNDays;
      c.ExcludeImportedInLastNDays = ExcludeImportedInLastNDays;
      using (var enum_RequireRatings = _RequireRatings.GetEnumerator()) while (enum_RequireRatings.MoveNext())
        c.RequireRatings.Add(enum_RequireRatings.Current);
      using (var enum_ExcludeRatings = _ExcludeRatings.GetEnumerator()) while (enum_ExcludeRatings.MoveNext())
        c.ExcludeRatings.Add(enum_ExcludeRatings.Current);
      c.RequireIsFavorite = RequireIsFavorite;
      c.ExcludeIsFavorite = ExcludeIsFavorite;
      c.RequireIsBanned = RequireIsBanned;
      c.ExcludeIsBanned = ExcludeIsBanned;
      c.RequireIsBannedAlbum = RequireIsBannedAlbum;
      c.ExcludeIsBannedAlbum = ExcludeIsBannedAlbum;
      c.RequireIsPick = RequireIsPick;
      c.ExcludeIsPick = ExcludeIsPick;
      c.RequireIsLive = RequireIsLive;
      c.ExcludeIsLive = ExcludeIsLive;
      c.RequireHasLyrics = RequireHasLyrics;
      c.ExcludeHasLyrics = ExcludeHasLyrics;
      c.RequireInTheMostPlayedN = RequireInTheMostPlayedN;
      c.ExcludeInTheMostPlayedN = ExcludeInTheMostPlayedN;
      c.IncludeHidden = IncludeHidden;
      c.RequireIsRhapsody = RequireIsRhapsody;
      c.ExcludeIsRhapsody = ExcludeIsRhapsody;
      c.RequireIsDeezer = RequireIsDeezer;
      c.ExcludeIsDeezer = ExcludeIsDeezer;
      c.RequireIsTidal = RequireIsTidal;
      c.ExcludeIsTidal = ExcludeIsTidal;
      c.RequireIsQobuz = RequireIsQobuz;
      c.ExcludeIsQobuz = ExcludeIsQobuz;
      c.RequireIsLossy = RequireIsLossy;
      c.ExcludeIsLossy = ExcludeIsLossy;
      c.RequireIsLossless = RequireIsLossless;
      c.ExcludeIsLossless = ExcludeIsLossless;
      c.RequireIsLocal = RequireIsLocal;
      c.ExcludeIsLocal = ExcludeIsLocal;
      c.MinPlayCount = MinPlayCount;
      c.MaxPlayCount = MaxPlayCount;
      c.RequireIsExportSupported = RequireIsExportSupported;
      c.ExcludeIsExportSupported = ExcludeIsExportSupported;
      c.RequireIsDownloadSupported = RequireIsDownloadSupported;
      c.ExcludeIsDownloadSupported = ExcludeIsDownloadSupported;
      c.RequireIsAvailable = RequireIsAvailable;
      c.ExcludeIsAvailable = ExcludeIsAvailable;
      c.RequireIsMQA = RequireIsMQA;
      c.ExcludeIsMQA = ExcludeIsMQA;
      using (var enum_RequireSampleRates = _RequireSampleRates.GetEnumerator()) while (enum_RequireSampleRates.MoveNext())
        c.RequireSampleRates.Add(enum_RequireSampleRates.Current);
      using (var enum_ExcludeSampleRates = _ExcludeSampleRates.GetEnumerator()) while (enum_ExcludeSampleRates.MoveNext())
        c.ExcludeSampleRates.Add(enum_ExcludeSampleRates.Current);
      c.MinLossyBitRate = MinLossyBitRate;
      c.MaxLossyBitRate = MaxLossyBitRate;
      c.MinLoudnessRange = MinLoudnessRange;
      c.MaxLoudnessRange = MaxLoudnessRange;
      using (var enum_RequireBitsPerSample = _RequireBitsPerSample.GetEnumerator()) while (enum_RequireBitsPerSample.MoveNext())
        c.RequireBitsPerSample.Add(enum_RequireBitsPerSample.Current);
      using (var enum_ExcludeBitsPerSample = _ExcludeBitsPerSample.GetEnumerator()) while (enum_ExcludeBitsPerSample.MoveNext())
        c.ExcludeBitsPerSample.Add(enum_ExcludeBitsPerSample.Current);
      using (var enum_RequireChannelLayout = _RequireChannelLayout.GetEnumerator()) while (enum_RequireChannelLayout.MoveNext())
        c.RequireChannelLayout.Add(enum_RequireChannelLayout.Current);
      using (var enum_ExcludeChannelLayout = _ExcludeChannelLayout.GetEnumerator()) while (enum_ExcludeChannelLayout.MoveNext())
        c.ExcludeChannelLayout.Add(enum_ExcludeChannelLayout.Current);
      using (var enum_RequireFileFormats = _RequireFileFormats.GetEnumerator()) while (enum_RequireFileFormats.MoveNext())
        c.RequireFileFormats.Add(enum_RequireFileFormats.Current);
      using (var enum_ExcludeFileFormats = _ExcludeFileFormats.GetEnumerator()) while (enum_ExcludeFileFormats.MoveNext())
        c.ExcludeFileFormats.Add(enum_ExcludeFileFormats.Current);
      c.RequireInDirectory = RequireInDirectory;
      c.RequireIsIdentified = RequireIsIdentified;
      c.ExcludeIsIdentified = ExcludeIsIdentified;
      c.RequireIsCorrupt = RequireIsCorrupt;
      c.ExcludeIsCorrupt = ExcludeIsCorrupt;
      c.RequireHidden = RequireHidden;
      // The copy is skipped when the source has no dynamic message, so the clone keeps null rather
      // than an empty one; otherwise the Clone result is cast back to DynamicMessage.
      if (_dynamicmessage != null)
      c._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();

      // Returned as object to satisfy ICloneable, so callers cast the result back to
      // TrackCriteria.
      return c;
    }

    /// <summary>
    /// Writes fields in declaration order. Version is written on every call, while optional scalars
    /// and strings are written only when set. Each list is written as a BeginArray and EndArray
    /// pair with one WriteField per element under the list's own name, and unknown fields from the
    /// dynamic message come last. An empty list still produces its begin and end markers.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      // Written without a check: Serialize does not test _setFlag0, so an instance that was never
      // validated can write Version 0 here.
      writer.WriteField("Version", _Version);

      // Null means absent, so no UiLanguage entry appears at all rather than an entry with an
      // empty value.
      if (_UiLanguage != null)
      {
          writer.WriteField("UiLanguage", _UiLanguage);
      }

      // Opened even when the list is empty, so a reader always sees the array markers for each
      // list field.
      writer.BeginArray("LanguagePreferences");
      using( var enum_LanguagePreferences = _LanguagePreferences.GetEnumerator()) while( enum_LanguagePreferences.MoveNext()) { 
        // Each element is written under the array's own name, so a reader meets repeated
        // LanguagePreferences entries between the markers, which matches SetField's
        // append-per-call handling.
        writer.WriteField("LanguagePreferences", enum_LanguagePreferences.Current);
      }
      writer.EndArray("LanguagePreferences");

      // Only HasValue is tested, so an explicit 0 is written while null is left out.
      if (_Ordering.HasValue)
      {
        writer.WriteField("Ordering", _Ordering.Value);
      }

      if (_Direction.HasValue)
      {
        writer.WriteField("Direction", _Direction.Value);
      }

      if (_RandomSeed.HasValue)
      {
        writer.WriteField("RandomSeed", _RandomSeed.Value);
      }

      if (_UseLocalGenres.HasValue)
      {
        writer.WriteField("UseLocalGenres", _UseLocalGenres.Value);
      }

      if (_UseMetadataGenres.HasValue)
      {
        writer.WriteField("UseMetadataGenres", _UseMetadataGenres.Value);
      }

      if (_TextFilter != null)
      {
          writer.WriteField("TextFilter", _TextFilter);
      }

      if (_TextFilterIgnoresMainPerformer.HasValue)
      {
        writer.WriteField("TextFilterIgnoresMainPerformer", _TextFilterIgnoresMainPerformer.Value);
      }

      if (_TrackTitleTextFilter != null)
      {
          writer.WriteField("TrackTitleTextFilter", _TrackTitleTextFilter);
      }

      if (_AlbumTitleTextFilter != null)
      {
          writer.WriteField("AlbumTitleTextFilter", _AlbumTitleTextFilter);
      }

      if (_AlbumPerformedByTextFilter != null)
      {
          writer.WriteField("AlbumPerformedByTextFilter", _AlbumPerformedByTextFilter);
      }

      if (_TrackMainPerformerTextFilter != null)
      {
          writer.WriteField("TrackMainPerformerTextFilter", _TrackMainPerformerTextFilter);
      }

      if (_TrackComposerTextFilter != null)
      {
          writer.WriteField("TrackComposerTextFilter", _TrackComposerTextFilter);
      }

      if (_PathTextFilter != null)
      {
          writer.WriteField("PathTextFilter", _PathTextFilter);
      }

      // Mode fields are written as the enum member's name. The text comparison skips the member
      // named Messaging_Unknown, so that value is left out just like an unset mode.
      if (_MainPerformersMode.HasValue && (_MainPerformersMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("MainPerformersMode", _MainPerformersMode.Value.ToString());
      }

      writer.BeginArray("RequireMainPerformers");
      using( var enum_RequireMainPerformers = _RequireMainPerformers.GetEnumerator()) while( enum_RequireMainPerformers.MoveNext()) { 
        // Each key array is handed to the writer as a whole, one WriteField per array; how the
        // bytes are encoded is decided by the writer.
        writer.WriteField("RequireMainPerformers", enum_RequireMainPerformers.Current);
      }
      writer.EndArray("RequireMainPerformers");

      writer.BeginArray("ExcludeMainPerformers");
      using( var enum_ExcludeMainPerformers = _ExcludeMainPerformers.GetEnumerator()) while( enum_ExcludeMainPerformers.MoveNext()) { 
        writer.WriteField("ExcludeMainPerformers", enum_ExcludeMainPerformers.Current);
      }
      writer.EndArray("ExcludeMainPerformers");

      if (_PerformersMode.HasValue && (_PerformersMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("PerformersMode", _PerformersMode.Value.ToString());
      }

      writer.BeginArray("RequirePerformers");
      using( var enum_RequirePerformers = _RequirePerformers.GetEnumerator()) while( enum_RequirePerformers.MoveNext()) { 
        writer.WriteField("RequirePerformers", enum_RequirePerformers.Current);
      }
      writer.EndArray("RequirePerformers");

      writer.BeginArray("ExcludePerformers");
      using( var enum_ExcludePerformers = _ExcludePerformers.GetEnumerator()) while( enum_ExcludePerformers.MoveNext()) { 
        writer.WriteField("ExcludePerformers", enum_ExcludePerformers.Current);
      }
      writer.EndArray("ExcludePerformers");

      if (_ProductionMode.HasValue && (_ProductionMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("ProductionMode", _ProductionMode.Value.ToString());
      }

      writer.BeginArray("RequireProduction");
      using( var enum_RequireProduction = _RequireProduction.GetEnumerator()) while( enum_RequireProduction.MoveNext()) { 
        writer.WriteField("RequireProduction", enum_RequireProduction.Current);
      }
      writer.EndArray("RequireProduction");

      writer.BeginArray("ExcludeProduction");
      using( var enum_ExcludeProduction = _ExcludeProduction.GetEnumerator()) while( enum_ExcludeProduction.MoveNext()) { 
        writer.WriteField("ExcludeProduction", enum_ExcludeProduction.Current);
      }
      writer.EndArray("ExcludeProduction");

      if (_ComposersMode.HasValue && (_ComposersMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("ComposersMode", _ComposersMode.Value.ToString());
      }

      writer.BeginArray("RequireComposers");
      using( var enum_RequireComposers = _RequireComposers.GetEnumerator()) while( enum_RequireComposers.MoveNext()) { 
        writer.WriteField("RequireComposers", enum_RequireComposers.Current);
      }
      writer.EndArray("RequireComposers");

      writer.BeginArray("ExcludeComposers");
      using( var enum_ExcludeComposers = _ExcludeComposers.GetEnumerator()) while( enum_ExcludeComposers.MoveNext()) { 
        writer.WriteField("ExcludeComposers", enum_ExcludeComposers.Current);
      }
      writer.EndArray("ExcludeComposers");

      if (_ConductorsMode.HasValue && (_ConductorsMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("ConductorsMode", _ConductorsMode.Value.ToString());
      }

      writer.BeginArray("RequireConductors");
      using( var enum_RequireConductors = _RequireConductors.GetEnumerator()) while( enum_RequireConductors.MoveNext()) { 
        writer.WriteField("RequireConductors", enum_RequireConductors.Current);
      }
      writer.EndArray("RequireConductors");

      writer.BeginArray("ExcludeConductors");
      using( var enum_ExcludeConductors = _ExcludeConductors.GetEnumerator()) while( enum_ExcludeConductors.MoveNext()) { 
        writer.WriteField("ExcludeConductors", enum_ExcludeConductors.Current);
      }
      writer.EndArray("ExcludeConductors");

      writer.BeginArray("RequireTags");
      using( var enum_RequireTags = _RequireTags.GetEnumerator()) while( enum_RequireTags.MoveNext()) { 
        writer.WriteField("RequireTags", enum_RequireTags.Current);
      }
      writer.EndArray("RequireTags");

      writer.BeginArray("ExcludeTags");
      using( var enum_ExcludeTags = _ExcludeTags.GetEnumerator()) while( enum_ExcludeTags.MoveNext()) { 
        writer.WriteField("ExcludeTags", enum_ExcludeTags.Current);
      }
      writer.EndArray("ExcludeTags");

      writer.BeginArray("RequireTagIds");
      using( var enum_RequireTagIds = _RequireTagIds.GetEnumerator()) while( enum_RequireTagIds.MoveNext()) { 
        writer.WriteField("RequireTagIds", enum_RequireTagIds.Current);
      }
      writer.EndArray("RequireTagIds");

      writer.BeginArray("ExcludeTagIds");
      using( var enum_ExcludeTagIds = _ExcludeTagIds.GetEnumerator()) while( enum_ExcludeTagIds.MoveNext()) { 
        writer.WriteField("ExcludeTagIds", enum_ExcludeTagIds.Current);
      }
      writer.EndArray("ExcludeTagIds");

      if (_LabelsMode.HasValue && (_LabelsMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("LabelsMode", _LabelsMode.Value.ToString());
      }

      writer.BeginArray("RequireLabels");
      using( var enum_RequireLabels = _RequireLabels.GetEnumerator()) while( enum_RequireLabels.MoveNext()) { 
        writer.WriteField("RequireLabels", enum_RequireLabels.Current);
      }
      writer.EndArray("RequireLabels");

      writer.BeginArray("ExcludeLabels");
      using( var enum_ExcludeLabels = _ExcludeLabels.GetEnumerator()) while( enum_ExcludeLabels.MoveNext()) { 
        writer.WriteField("ExcludeLabels", enum_ExcludeLabels.Current);
      }
      writer.EndArray("ExcludeLabels");

      if (_GenresMode.HasValue && (_GenresMode.Value.ToString() != "Messaging_Unknown"))
      {
        writer.WriteField("GenresMode", _GenresMode.Value.ToString());
      }

      writer.BeginArray("RequireGenres");
      using( var enum_RequireGenres = _RequireGenres.GetEnumerator()) while( enum_RequireGenres.MoveNext()) { 
        writer.WriteField("RequireGenres", enum_RequireGenres.Current);
      }
      writer.EndArray("RequireGenres");

      writer.BeginArray("ExcludeGenres");
      using( var enum_ExcludeGenres = _ExcludeGenres.GetEnumerator()) while( enum_ExcludeGenres.MoveNext()) { 
        writer.WriteField("ExcludeGenres", enum_ExcludeGenres.Current);
      }
      writer.EndArray("ExcludeGenres");

      writer.BeginArray("RequireLocations");
      using( var enum_RequireLocations = _RequireLocations.GetEnumerator()) while( enum_RequireLocations.MoveNext()) { 
        writer.WriteField("RequireLocations", enum_RequireLocations.Current);
      }
      writer.EndArray("RequireLocations");

      writer.BeginArray("ExcludeLocations");
      using( var enum_ExcludeLocations = _ExcludeLocations.GetEnumerator()) while( enum_ExcludeLocations.MoveNext()) { 
        writer.WriteField("ExcludeLocations", enum_ExcludeLocations.Current);
      }
      writer.EndArray("ExcludeLocations");

      // Bounds are written independently. With only MinDate set to 1990, the output holds MinDate
      // and no MaxDate entry.
      if (_MinDate.HasValue)
      {
        writer.WriteField("MinDate", _MinDate.Value);
      }

      if (_MaxDate.HasValue)
      {
        writer.WriteField("MaxDate", _MaxDate.Value);
      }

      if (_InvertDateRange.HasValue)
      {
        writer.WriteField("InvertDateRange", _InvertDateRange.Value);
      }

      if (_MinImportDate.HasValue)
      {
        writer.WriteField("MinImportDate", _MinImportDate.Value);
      }

      if (_MaxImportDate.HasValue)
      {
        writer.WriteField("MaxImportDate", _MaxImportDate.Value);
      }

      if (_InvertImportDateRange.HasValue)
      {
        writer.WriteField("InvertImportDateRange", _InvertImportDateRange.Value);
      }

      if (_RequirePlayedInLastNDays.HasValue)
      {
        writer.WriteField("RequirePlayedInLastNDays", _RequirePlayedInLastNDays.Value);
      }

      if (_ExcludePlayedInLastNDays.HasValue)
      {
        writer.WriteField("ExcludePlayedInLastNDays", _ExcludePlayedInLastNDays.Value);
      }

      if (_RequireImportedInLastNDays.HasValue)
      {
        writer.WriteField("RequireImportedInLastNDays", _RequireImportedInLastNDays.Value);
      }

      if (_ExcludeImportedInLastNDays.HasValue)
      {
        writer.WriteField("ExcludeImportedInLastNDays", _ExcludeImportedInLastNDays.Value);
      }

      writer.BeginArray("RequireRatings");
      using( var enum_RequireRatings = _RequireRatings.GetEnumerator()) while( enum_RequireRatings.MoveNext()) { 
        writer.WriteField("RequireRatings", enum_RequireRatings.Current);
      }
      writer.EndArray("RequireRatings");

      writer.BeginArray("ExcludeRatings");
      using( var enum_ExcludeRatings = _ExcludeRatings.GetEnumerator()) while( enum_ExcludeRatings.MoveNext()) { 
        writer.WriteField("ExcludeRatings", enum_ExcludeRatings.Current);
      }
      writer.EndArray("ExcludeRatings");

      // False is written too, since the test is HasValue and not the flag's value; only null is
      // left out. RequireIsFavorite set to false therefore still appears in the output.
      if (_RequireIsFavorite.HasValue)
      {
        writer.WriteField("RequireIsFavorite", _RequireIsFavorite.Value);
      }

      if (_ExcludeIsFavorite.HasValue)
      {
        writer.WriteField("ExcludeIsFavorite", _ExcludeIsFavorite.Value);
      }

      if (_RequireIsBanned.HasValue)
      {
        writer.WriteField("RequireIsBanned", _RequireIsBanned.Value);
      }

      if (_ExcludeIsBanned.HasValue)
      {
        writer.WriteField("ExcludeIsBanned", _ExcludeIsBanned.Value);
      }

      if (_RequireIsBannedAlbum.HasValue)
      {
        writer.WriteField("RequireIsBannedAlbum", _RequireIsBannedAlbum.Value);
      }

      if (_ExcludeIsBannedAlbum.HasValue)
      {
        writer.WriteField("ExcludeIsBannedAlbum", _ExcludeIsBannedAlbum.Value);
      }

      if (_RequireIsPick.HasValue)
      {
        writer.WriteField("RequireIsPick", _RequireIsPick.Value);
      }

      if (_ExcludeIsPick.HasValue)
      {
        writer.WriteField("ExcludeIsPick", _ExcludeIsPick.Value);
      }

      if (_RequireIsLive.HasValue)
      {
        writer.WriteField("RequireIsLive", _RequireIsLive.Value);
      }

      if (_ExcludeIsLive.HasValue)
      {
        writer.WriteField("ExcludeIsLive", _ExcludeIsLive.Value);
      }

      if (_RequireHasLyrics.HasValue)
      {
        writer.WriteField("RequireHasLyrics", _RequireHasLyrics.Value);
      }

      if (_ExcludeHasLyrics.HasValue)
      {
        writer.WriteField("ExcludeHasLyrics", _ExcludeHasLyrics.Value);
      }

      if (_RequireInTheMostPlayedN.HasValue)
      {
        writer.WriteField("RequireInTheMostPlayedN", _RequireInTheMostPlayedN.Value);
      }

      if (_ExcludeInTheMostPlayedN.HasValue)
      {
        writer.WriteField("ExcludeInTheMostPlayedN", _ExcludeInTheMostPlayedN.Value);
      }

      if (_IncludeHidden.HasValue)
      {
        writer.WriteField("IncludeHidden", _IncludeHidden.Value);
      }

      if (_RequireIsRhapsody.HasValue)
      {
        writer.WriteField("RequireIsRhapsody", _RequireIsRhapsody.Value);
      }

      if (_ExcludeIsRhapsody.HasValue)
      {
        writer.WriteField("ExcludeIsRhapsody", _ExcludeIsRhapsody.Value);
      }

      if (_RequireIsDeezer.HasValue)
      {
        writer.WriteField("RequireIsDeezer", _RequireIsDeezer.Value);
      }

      if (_ExcludeIsDeezer.HasValue)
      {
        writer.WriteField("ExcludeIsDeezer", _ExcludeIsDeezer.Value);
      }

      if (_RequireIsTidal.HasValue)
      {
        writer.WriteField("RequireIsTidal", _RequireIsTidal.Value);
      }

      if (_ExcludeIsTidal.HasValue)
      {
        writer.WriteField("ExcludeIsTidal", _ExcludeIsTidal.Value);
      }

      if (_RequireIsQobuz.HasValue)
      {
        writer.WriteField("RequireIsQobuz", _RequireIsQobuz.Value);
      }

      if (_ExcludeIsQobuz.HasValue)
      {
        writer.WriteField("ExcludeIsQobuz", _ExcludeIsQobuz.Value);
      }

      if (_RequireIsLossy.HasValue)
      {
        writer.WriteField("RequireIsLossy", _RequireIsLossy.Value);
      }

      if (_ExcludeIsLossy.HasValue)
      {
        writer.WriteField("ExcludeIsLossy", _ExcludeIsLossy.Value);
      }

      if (_RequireIsLossless.HasValue)
      {
        writer.WriteField("RequireIsLossless", _RequireIsLossless.Value);
      }

      if (_ExcludeIsLossless.HasValue)
      {
        writer.WriteField("ExcludeIsLossless", _ExcludeIsLossless.Value);
      }

      if (_RequireIsLocal.HasValue)
      {
        writer.WriteField("RequireIsLocal", _RequireIsLocal.Value);
      }

      if (_ExcludeIsLocal.HasValue)
      {
        writer.WriteField("ExcludeIsLocal", _ExcludeIsLocal.Value);
      }

      if (_MinPlayCount.HasValue)
      {
        writer.WriteField("MinPlayCount", _MinPlayCount.Value);
      }

      if (_MaxPlayCount.HasValue)
      {
        writer.WriteField("MaxPlayCount", _MaxPlayCount.Value);
      }

      if (_RequireIsExportSupported.HasValue)
      {
        writer.WriteField("RequireIsExportSupported", _RequireIsExportSupported.Value);
      }

      if (_ExcludeIsExportSupported.HasValue)
      {
        writer.WriteField("ExcludeIsExportSupported", _ExcludeIsExportSupported.Value);
      }

      if (_RequireIsDownloadSupported.HasValue)
      {
        writer.WriteField("RequireIsDownloadSupported", _RequireIsDownloadSupported.Value);
      }

      if (_ExcludeIsDownloadSupported.HasValue)
      {
        writer.WriteField("ExcludeIsDownloadSupported", _ExcludeIsDownloadSupported.Value);
      }

      if (_RequireIsAvailable.HasValue)
      {
        writer.WriteField("RequireIsAvailable", _RequireIsAvailable.Value);
      }

      if (_ExcludeIsAvailable.HasValue)
      {
        writer.WriteField("ExcludeIsAvailable", _ExcludeIsAvailable.Value);
      }

      if (_RequireIsMQA.HasValue)
      {
        writer.WriteField("RequireIsMQA", _RequireIsMQA.Value);
      }

      if (_ExcludeIsMQA.HasValue)
      {
        writer.WriteField("ExcludeIsMQA", _ExcludeIsMQA.Value);
      }

      writer.BeginArray("RequireSampleRates");
      using( var enum_RequireSampleRates = _RequireSampleRates.GetEnumerator()) while( enum_RequireSampleRates.MoveNext()) { 
        writer.WriteField("RequireSampleRates", enum_RequireSampleRates.Current);
      }
      writer.EndArray("RequireSampleRates");

      writer.BeginArray("ExcludeSampleRates");
      using( var enum_ExcludeSampleRates = _ExcludeSampleRates.GetEnumerator()) while( enum_ExcludeSampleRates.MoveNext()) { 
        writer.WriteField("ExcludeSampleRates", enum_ExcludeSampleRates.Current);
      }
      writer.EndArray("ExcludeSampleRates");

      if (_MinLossyBitRate.HasValue)
      {
        writer.WriteField("MinLossyBitRate", _MinLossyBitRate.Value);
      }

      if (_MaxLossyBitRate.HasValue)
      {
        writer.WriteField("MaxLossyBitRate", _MaxLossyBitRate.Value);
      }

      // The loudness bounds go to the writer as doubles, following the same HasValue rule as the
      // int bounds.
      if (_MinLoudnessRange.HasValue)
      {
        writer.WriteField("MinLoudnessRange", _MinLoudnessRange.Value);
      }

      if (_MaxLoudnessRange.HasValue)
      {
        writer.WriteField("MaxLoudnessRange", _MaxLoudnessRange.Value);
      }

      writer.BeginArray("RequireBitsPerSample");
      using( var enum_RequireBitsPerSample = _RequireBitsPerSample.GetEnumerator()) while( enum_RequireBitsPerSample.MoveNext()) { 
        writer.WriteField("RequireBitsPerSample", enum_RequireBitsPerSample.Current);
      }
      writer.EndArray("RequireBitsPerSample");

      writer.BeginArray("ExcludeBitsPerSample");
      using( var enum_ExcludeBitsPerSample = _ExcludeBitsPerSample.GetEnumerator()) while( enum_ExcludeBitsPerSample.MoveNext()) { 
        writer.WriteField("ExcludeBitsPerSample", enum_ExcludeBitsPerSample.Current);
      }
      writer.EndArray("ExcludeBitsPerSample");

      writer.BeginArray("RequireChannelLayout");
      using( var enum_RequireChannelLayout = _RequireChannelLayout.GetEnumerator()) while( enum_RequireChannelLayout.MoveNext()) { 
        writer.WriteField("RequireChannelLayout", enum_RequireChannelLayout.Current);
      }
      writer.EndArray("RequireChannelLayout");

      writer.BeginArray("ExcludeChannelLayout");
      using( var enum_ExcludeChannelLayout = _ExcludeChannelLayout.GetEnumerator()) while( enum_ExcludeChannelLayout.MoveNext()) { 
        writer.WriteField("ExcludeChannelLayout", enum_ExcludeChannelLayout.Current);
      }
      writer.EndArray("ExcludeChannelLayout");

      writer.BeginArray("RequireFileFormats");
      using( var enum_RequireFileFormats = _RequireFileFormats.GetEnumerator()) while( enum_RequireFileFormats.MoveNext()) { 
        writer.WriteField("RequireFileFormats", enum_RequireFileFormats.Current);
      }
      writer.EndArray("RequireFileFormats");

      writer.BeginArray("ExcludeFileFormats");
      using( var enum_ExcludeFileFormats = _ExcludeFileFormats.GetEnumerator()) while( enum_ExcludeFileFormats.MoveNext()) { 
        writer.WriteField("ExcludeFileFormats", enum_ExcludeFileFormats.Current);
      }
      writer.EndArray("ExcludeFileFormats");

      // The directory string is written as given when it is not null; no path normalisation
      // happens here.
      if (_RequireInDirectory != null)
      {
          writer.WriteField("RequireInDirectory", _RequireInDirectory);
      }

      if (_RequireIsIdentified.HasValue)
      {
        writer.WriteField("RequireIsIdentified", _RequireIsIdentified.Value);
      }

      if (_ExcludeIsIdentified.HasValue)
      {
        writer.WriteField("ExcludeIsIdentified", _ExcludeIsIdentified.Value);
      }

      if (_RequireIsCorrupt.HasValue)
      {
        writer.WriteField("RequireIsCorrupt", _RequireIsCorrupt.Value);
      }

      if (_ExcludeIsCorrupt.HasValue)
      {
        writer.WriteField("ExcludeIsCorrupt", _ExcludeIsCorrupt.Value);
      }

      // RequireHidden is the last typed field written, so anything the dynamic message holds
      // follows it.
      if (_RequireHidden.HasValue)
      {
        writer.WriteField("RequireHidden", _RequireHidden.Value);
      }

      // Dynamic fields come after all typed ones, so the output does not keep the order in which
      // SetField received typed and unknown names mixed together.
      if (_dynamicmessage != null)
      {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Every nested-object field is delegated to the dynamic message, since none of this class's
    /// typed fields is itself a message. The dynamic message is created on first use, so the call
    /// works on a fresh instance.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
      if (_dynamicmessage == null)
        _dynamicmessage = new Messaging.DynamicMessage(  );
      // Whatever object the dynamic message returns is given to the caller, which fills it in
      // place; it is then serialized with the other dynamic fields.
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Checks only the Version bit; every other field is optional. The prefix is placed in front of
    /// the field path, so prefix "request" gives "Non-nullable field request/Version is missing".
    /// </summary>
    public void Validate(string prefix)
    {
      // Only bit 0x1 is tested. Any other bit in the mask has no effect on validation.
      if( (_setFlag0 & 0x1) == 0 )
      {
        // Thrown as FormatException, so a caller that reads a message and then validates it can
        // handle a missing Version like any other malformed input.
        throw new System.FormatException(string.Format("Non-nullable field {0}/Version is missing", prefix));
      }
    }

    /// <summary>
    /// Returns the instance to its freshly constructed state so it can be filled again. Lists are
    /// emptied in place, so a list reference taken earlier from a getter stays attached and now
    /// reads as empty. Scalars and strings go back to null, and Version goes to 0.
    /// </summary>
    public void Clear()
    {
      // Zeroing _Version does not clear the flag bit by itself; the mask is reset separately near
      // the end.
      _Version = default(int);
      _UiLanguage = null;
      // Clearing in place keeps the same List object, unlike the property setter, which replaces
      // it.
      _LanguagePreferences.Clear();
      _Ordering = default(int?);
      _Direction = default(int?);
      _RandomSeed = default(int?);
      _UseLocalGenres = default(bool?);
      _UseMetadataGenres = default(bool?);
      _TextFilter = null;
      _TextFilterIgnoresMainPerformer = default(bool?);
      _TrackTitleTextFilter = null;
      _AlbumTitleTextFilter = null;
      _AlbumPerformedByTextFilter = null;
      _TrackMainPerformerTextFilter = null;
      _TrackComposerTextFilter = null;
      _PathTextFilter = null;
      _MainPerformersMode = default(CriteriaMode?);
      _RequireMainPerformers.Clear();
      _ExcludeMainPerformers.Clear();
      _PerformersMode = default(CriteriaMode?);
      _RequirePerformers.Clear();
      _ExcludePerformers.Clear();
      _ProductionMode = default(CriteriaMode?);
      _RequireProduction.Clear();
      _ExcludeProduction.Clear();
      _ComposersMode = default(CriteriaMode?);
      _RequireComposers.Clear();
      _ExcludeComposers.Clear();
      _ConductorsMode = default(CriteriaMode?);
      _RequireConductors.Clear();
      _ExcludeConductors.Clear();
      _RequireTags.Clear();
      _ExcludeTags.Clear();
      _RequireTagIds.Clear();
      _ExcludeTagIds.Clear();
      _LabelsMode = default(CriteriaMode?);
      _RequireLabels.Clear();
      _ExcludeLabels.Clear();
      _GenresMode = default(CriteriaMode?);
      _RequireGenres.Clear();
      _ExcludeGenres.Clear();
      _RequireLocations.Clear();
      _ExcludeLocations.Clear();
      _MinDate = default(int?);
      _MaxDate = default(int?);
      _InvertDateRange = default(bool?);
      _MinImportDate = default(int?);
      _MaxImportDate = default(int?);
      _InvertImportDateRange = default(bool?);
      _RequirePlayedInLastNDays = default(int?);
      _ExcludePlayedInLastNDays = default(int?);
      _RequireImportedInLastNDays = default(int?);
      _ExcludeImportedInLastNDays = default(int?);
      _RequireRatings.Clear();
      _ExcludeRatings.Clear();
      _RequireIsFavorite = default(bool?);
      _ExcludeIsFavorite = default(bool?);
      _RequireIsBanned = default(bool?);
      _ExcludeIsBanned = default(bool?);
      _RequireIsBannedAlbum = default(bool?);
      _ExcludeIsBannedAlbum = default(bool?);
      _RequireIsPick = default(bool?);
      _ExcludeIsPick = default(bool?);
      _RequireIsLive = default(bool?);
      _ExcludeIsLive = default(bool?);
      _RequireHasLyrics = default(bool?);
      _ExcludeHasLyrics = default(bool?);
      _RequireInTheMostPlayedN = default(int?);
      _ExcludeInTheMostPlayedN = default(int?);
      _IncludeHidden = default(bool?);
      _RequireIsRhapsody = default(bool?);
      _ExcludeIsRhapsody = default(bool?);
      _RequireIsDeezer = default(bool?);
      _ExcludeIsDeezer = default(bool?);
      _RequireIsTidal = default(bool?);
      _ExcludeIsTidal = default(bool?);
      _RequireIsQobuz = default(bool?);
      _ExcludeIsQobuz = default(bool?);
      _RequireIsLossy = default(bool?);
      _ExcludeIsLossy = default(bool?);
      _RequireIsLossless = default(bool?);
      _ExcludeIsLossless = default(bool?);
      _RequireIsLocal = default(bool?);
      _ExcludeIsLocal = default(bool?);
      _MinPlayCount = default(int?);
      _MaxPlayCount = default(int?);
      _RequireIsExportSupported = default(bool?);
      _ExcludeIsExportSupported = default(bool?);
      _RequireIsDownloadSupported = default(bool?);
      _ExcludeIsDownloadSupported = default(bool?);
      _RequireIsAvailable = default(bool?);
      _ExcludeIsAvailable = default(bool?);
      _RequireIsMQA = default(bool?);
      _ExcludeIsMQA = default(bool?);
      _RequireSampleRates.Clear();
      _ExcludeSampleRates.Clear();
      _MinLossyBitRate = default(int?);
      _MaxLossyBitRate = default(int?);
      _MinLoudnessRange = default(double?);
      _MaxLoudnessRange = default(double?);
      _RequireBitsPerSample.Clear();
      _ExcludeBitsPerSample.Clear();
      _RequireChannelLayout.Clear();
      _ExcludeChannelLayout.Clear();
      _RequireFileFormats.Clear();
      _ExcludeFileFormats.Clear();
      _RequireInDirectory = null;
      _RequireIsIdentified = default(bool?);
      _ExcludeIsIdentified = default(bool?);
      _RequireIsCorrupt = default(bool?);
      _ExcludeIsCorrupt = default(bool?);
      _RequireHidden = default(bool?);
      // With the mask zeroed, Validate throws until Version is assigned again, even if the new
      // value is 0.
      _setFlag0 = 0;
      // Unknown fields are discarded along with the dynamic message; SetField or MakeObjectField
      // creates a new one when it is next needed.
      _dynamicmessage = null;
    }

    /// <summary>
    /// Holds the instance behind Empty. The private constructor prevents Singleton objects from
    /// being created, so the class serves only to carry the static field.
    /// </summary>
    internal class Singleton {
      private Singleton() {}
      /// <summary>
      /// Set by the static field initialiser to a default-constructed TrackCriteria. Empty reads
      /// this field on every call, so every caller of Empty receives whatever object it holds.
      /// </summary>
      public static TrackCriteria Instance = new TrackCriteria();
    }
  }
}
