/*
 * Holds one album query as a message: a required Version plus many optional filters, most of them
 * named Require* or Exclude*, along with min/max bounds and six CriteriaMode codes. Callers fill
 * it through the typed properties or by field name through SetField. SetField routes any name it
 * does not recognise into a DynamicMessage that is created only when needed, so unknown fields are
 * kept rather than lost. Serialize writes the known fields in a fixed order to an IMessageWriter
 * and then appends the dynamic fields. Clone and Clear walk the same set of fields. Validate
 * checks only that Version was assigned through its property, which is recorded as a bit in
 * _setFlag0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IMessageWriter = Messaging.IMessageWriter;
using DynamicMessage = Messaging.DynamicMessage;
using StringMessageWriter = Messaging.StringMessageWriter;
using IMessage = Messaging.IMessage;
using EnumHelper = Messaging.EnumHelper;
namespace MusicQuery
{
  /// <summary>
  /// Optional scalar members use null to mean "not given", and Serialize leaves them out in that
  /// case. List members start as empty Lists. Their setters build a new List from the argument, so
  /// passing null throws ArgumentNullException before the field changes, and the backing lists are
  /// never null through the code shown. The list getters return the backing list itself, so callers
  /// may add to it in place. The class is not sealed, so MessageTypeName reports a subclass's own
  /// full name for a derived instance.
  /// </summary>
  public class AlbumCriteria : IMessage, ICloneable
  {
    /// <summary>
    /// Every call returns the same object held by Singleton, not a fresh one. Every setter and list
    /// getter is public, so anything done to the returned object is seen by all later readers of
    /// Empty. Code that needs a blank criteria to fill in should construct its own instance or
    /// Clone this one.
    /// </summary>
    public static AlbumCriteria Empty { get { return Singleton.Instance; } }
    
    ///<summary>
    /// Gets the type of this message including its namespace qualification.
    ///</summary>
    public String MessageTypeName { get { return GetType().FullName; } }
    
    /// <summary>
    /// The private constructor means the holder type is never instantiated. Its only role is to
    /// host the static field, which the runtime's type initialisation sets up once.
    /// </summary>
    internal class Singleton { private Singleton() {}
      /// <summary>
      /// Built with the default constructor, so its lists are empty, its nullable fields are null,
      /// Version is 0 and bit 0x1 of _setFlag0 is clear. Validate on this object therefore throws
      /// FormatException until someone assigns Version through the property.
      /// </summary>
      public static AlbumCriteria Instance = new AlbumCriteria(); };
    /// <summary>
    /// Overflow store for fields this class has no member for. It stays null until SetField meets
    /// an unknown name, MakeObjectField is called, or the enum parse helper assigns it through its
    /// ref parameter. Clone copies it through DynamicMessage.Clone, Serialize writes it after every
    /// fixed field, and Clear sets it back to null.
    /// </summary>
    private DynamicMessage _dynamicmessage = null;
    /// <summary>
    /// Records which required members have been assigned. In the code shown only bit 0x1 is used:
    /// the Version setter ORs it in and Validate tests it. Nothing here ever clears the bit, so
    /// once Version has been set through the property the bit stays set, even across Clear.
    /// </summary>
    private UInt32 _setFlag0;
    
    ///<summary>
    /// criteria version number
    ///</summary>
    public int Version { get { return _Version; } set { _Version = value; _setFlag0 |= 1; } } private int _Version;
    
    ///<summary>
    /// UI language code
    ///</summary>
    public string UiLanguage { get { return _UiLanguage; } set { _UiLanguage = value; } } private string _UiLanguage;
    
    ///<summary>
    /// List of language codes in preference order
    ///</summary>
    public IList<string> LanguagePreferences { get { return _LanguagePreferences; } set { _LanguagePreferences = new List<string>(value); } } private List<string> _LanguagePreferences = new List<string>();
    
    ///<summary>
    /// Optional AlbumOrder code
    ///</summary>
    public Nullable<int> Ordering { get { return _Ordering; } set { _Ordering = value; } } private Nullable<int> _Ordering;
    
    ///<summary>
    /// Optional SortDirection code
    ///</summary>
    public Nullable<int> Direction { get { return _Direction; } set { _Direction = value; } } private Nullable<int> _Direction;
    
    ///<summary>
    /// Optional text filter
    ///</summary>
    public string TextFilter { get { return _TextFilter; } set { _TextFilter = value; } } private string _TextFilter;
    
    ///<summary>
    /// Optional random seed
    ///</summary>
    public Nullable<int> RandomSeed { get { return _RandomSeed; } set { _RandomSeed = value; } } private Nullable<int> _RandomSeed;
    
    ///<summary>
    /// Use local genres
    ///</summary>
    public Nullable<bool> UseLocalGenres { get { return _UseLocalGenres; } set { _UseLocalGenres = value; } } private Nullable<bool> _UseLocalGenres;
    
    ///<summary>
    /// Use metadata genres
    ///</summary>
    public Nullable<bool> UseMetadataGenres { get { return _UseMetadataGenres; } set { _UseMetadataGenres = value; } } private Nullable<bool> _UseMetadataGenres;
    
    ///<summary>
    /// Require tags
    ///</summary>
    public IList<string> RequireTags { get { return _RequireTags; } set { _RequireTags = new List<string>(value); } } private List<string> _RequireTags = new List<string>();
    
    ///<summary>
    /// Exclude tags
    ///</summary>
    public IList<string> ExcludeTags { get { return _ExcludeTags; } set { _ExcludeTags = new List<string>(value); } } private List<string> _ExcludeTags = new List<string>();
    
    ///<summary>
    /// Require tag IDs
    ///</summary>
    public IList<Sooid> RequireTagIds { get { return _RequireTagIds; } set { _RequireTagIds = new List<Sooid>(value); } } private List<Sooid> _RequireTagIds = new List<Sooid>();
    
    ///<summary>
    /// Exclude tag IDs
    ///</summary>
    public IList<Sooid> ExcludeTagIds { get { return _ExcludeTagIds; } set { _ExcludeTagIds = new List<Sooid>(value); } } private List<Sooid> _ExcludeTagIds = new List<Sooid>();
    
    ///<summary>
    /// Require storage locations
    ///</summary>
    public IList<Guid> RequireLocations { get { return _RequireLocations; } set { _RequireLocations = new List<Guid>(value); } } private List<Guid> _RequireLocations = new List<Guid>();
    
    ///<summary>
    /// Exclude storage locations
    ///</summary>
    public IList<Guid> ExcludeLocations { get { return _ExcludeLocations; } set { _ExcludeLocations = new List<Guid>(value); } } private List<Guid> _ExcludeLocations = new List<Guid>();
    
    ///<summary>
    /// Require downloaded
    ///</summary>
    public IList<Sooid> RequireDownloadedAlbumIds { get { return _RequireDownloadedAlbumIds; } set { _RequireDownloadedAlbumIds = new List<Sooid>(value); } } private List<Sooid> _RequireDownloadedAlbumIds = new List<Sooid>();
    
    ///<summary>
    /// Exclude downloaded
    ///</summary>
    public IList<Sooid> ExcludeDownloadedAlbumIds { get { return _ExcludeDownloadedAlbumIds; } set { _ExcludeDownloadedAlbumIds = new List<Sooid>(value); } } private List<Sooid> _ExcludeDownloadedAlbumIds = new List<Sooid>();
    
    ///<summary>
    /// Genres mode code
    ///</summary>
    public Nullable<CriteriaMode> GenresMode { get { return _GenresMode; } set { _GenresMode = value; } } private Nullable<CriteriaMode> _GenresMode;
    
    ///<summary>
    /// Require genres
    ///</summary>
    public IList<string> RequireGenres { get { return _RequireGenres; } set { _RequireGenres = new List<string>(value); } } private List<string> _RequireGenres = new List<string>();
    
    ///<summary>
    /// Exclude genres
    ///</summary>
    public IList<string> ExcludeGenres { get { return _ExcludeGenres; } set { _ExcludeGenres = new List<string>(value); } } private List<string> _ExcludeGenres = new List<string>();
    
    ///<summary>
    /// Labels mode code
    ///</summary>
    public Nullable<CriteriaMode> LabelsMode { get { return _LabelsMode; } set { _LabelsMode = value; } } private Nullable<CriteriaMode> _LabelsMode;
    
    ///<summary>
    /// Require labels
    ///</summary>
    public IList<string> RequireLabels { get { return _RequireLabels; } set { _RequireLabels = new List<string>(value); } } private List<string> _RequireLabels = new List<string>();
    
    ///<summary>
    /// Exclude labels
    ///</summary>
    public IList<string> ExcludeLabels { get { return _ExcludeLabels; } set { _ExcludeLabels = new List<string>(value); } } private List<string> _ExcludeLabels = new List<string>();
    
    ///<summary>
    /// Main performers mode code
    ///</summary>
    public Nullable<CriteriaMode> MainPerformersMode { get { return _MainPerformersMode; } set { _MainPerformersMode = value; } } private Nullable<CriteriaMode> _MainPerformersMode;
    
    ///<summary>
    /// Require main performers
    ///</summary>
    public IList<byte[]> RequireMainPerformers { get { return _RequireMainPerformers; } set { _RequireMainPerformers = new List<byte[]>(value); } } private List<byte[]> _RequireMainPerformers = new List<byte[]>();
    
    ///<summary>
    /// Exclude main performers
    ///</summary>
    public IList<byte[]> ExcludeMainPerformers { get { return _ExcludeMainPerformers; } set { _ExcludeMainPerformers = new List<byte[]>(value); } } private List<byte[]> _ExcludeMainPerformers = new List<byte[]>();
    
    ///<summary>
    /// Performers mode code
    ///</summary>
    public Nullable<CriteriaMode> PerformersMode { get { return _PerformersMode; } set { _PerformersMode = value; } } private Nullable<CriteriaMode> _PerformersMode;
    
    ///<summary>
    /// Require performers
    ///</summary>
    public IList<byte[]> RequirePerformers { get { return _RequirePerformers; } set { _RequirePerformers = new List<byte[]>(value); } } private List<byte[]> _RequirePerformers = new List<byte[]>();
    
    ///<summary>
    /// Exclude performers
    ///</summary>
    public IList<byte[]> ExcludePerformers { get { return _ExcludePerformers; } set { _ExcludePerformers = new List<byte[]>(value); } } private List<byte[]> _ExcludePerformers = new List<byte[]>();
    
    ///<summary>
    /// Production mode code
    ///</summary>
    public Nullable<CriteriaMode> ProductionMode { get { return _ProductionMode; } set { _ProductionMode = value; } } private Nullable<CriteriaMode> _ProductionMode;
    
    ///<summary>
    /// Require production
    ///</summary>
    public IList<byte[]> RequireProduction { get { return _RequireProduction; } set { _RequireProduction = new List<byte[]>(value); } } private List<byte[]> _RequireProduction = new List<byte[]>();
    
    ///<summary>
    /// Exclude production
    ///</summary>
    public IList<byte[]> ExcludeProduction { get { return _ExcludeProduction; } set { _ExcludeProduction = new List<byte[]>(value); } } private List<byte[]> _ExcludeProduction = new List<byte[]>();
    
    ///<summary>
    /// Composers mode code
    ///</summary>
    public Nullable<CriteriaMode> ComposersMode { get { return _ComposersMode; } set { _ComposersMode = value; } } private Nullable<CriteriaMode> _ComposersMode;
    
    ///<summary>
    /// Require composers
    ///</summary>
    public IList<byte[]> RequireComposers { get { return _RequireComposers; } set { _RequireComposers = new List<byte[]>(value); } } private List<byte[]> _RequireComposers = new List<byte[]>();
    
    ///<summary>
    /// Exclude composers
    ///</summary>
    public IList<byte[]> ExcludeComposers { get { return _ExcludeComposers; } set { _ExcludeComposers = new List<byte[]>(value); } } private List<byte[]> _ExcludeComposers = new List<byte[]>();
    
    ///<summary>
    /// Conductors mode code
    ///</summary>
    public Nullable<CriteriaMode> ConductorsMode { get { return _ConductorsMode; } set { _ConductorsMode = value; } } private Nullable<CriteriaMode> _ConductorsMode;
    
    ///<summary>
    /// Require conductors
    ///</summary>
    public IList<byte[]> RequireConductors { get { return _RequireConductors; } set { _RequireConductors = new List<byte[]>(value); } } private List<byte[]> _RequireConductors = new List<byte[]>();
    
    ///<summary>
    /// Exclude conductors
    ///</summary>
    public IList<byte[]> ExcludeConductors { get { return _ExcludeConductors; } set { _ExcludeConductors = new List<byte[]>(value); } } private List<byte[]> _ExcludeConductors = new List<byte[]>();
    
    ///<summary>
    /// Require IsFavorite=1
    ///</summary>
    public Nullable<bool> RequireIsFavorite { get { return _RequireIsFavorite; } set { _RequireIsFavorite = value; } } private Nullable<bool> _RequireIsFavorite;
    
    ///<summary>
    /// Require IsFavorite=0
    ///</summary>
    public Nullable<bool> ExcludeIsFavorite { get { return _ExcludeIsFavorite; } set { _ExcludeIsFavorite = value; } } private Nullable<bool> _ExcludeIsFavorite;
    
    ///<summary>
    /// Require IsBanned=1
    ///</summary>
    public Nullable<bool> RequireIsBanned { get { return _RequireIsBanned; } set { _RequireIsBanned = value; } } private Nullable<bool> _RequireIsBanned;
    
    ///<summary>
    /// Require IsBanned=0
    ///</summary>
    public Nullable<bool> ExcludeIsBanned { get { return _ExcludeIsBanned; } set { _ExcludeIsBanned = value; } } private Nullable<bool> _ExcludeIsBanned;
    
    ///<summary>
    /// Require IsBanned=1
    ///</summary>
    public Nullable<bool> RequireIsBannedTrack { get { return _RequireIsBannedTrack; } set { _RequireIsBannedTrack = value; } } private Nullable<bool> _RequireIsBannedTrack;
    
    ///<summary>
    /// Require IsBanned=0
    ///</summary>
    public Nullable<bool> ExcludeIsBannedTrack { get { return _ExcludeIsBannedTrack; } set { _ExcludeIsBannedTrack = value; } } private Nullable<bool> _ExcludeIsBannedTrack;
    
    ///<summary>
    /// Require IsAvailableTrack=1
    ///</summary>
    public Nullable<bool> RequireIsAvailableTrack { get { return _RequireIsAvailableTrack; } set { _RequireIsAvailableTrack = value; } } private Nullable<bool> _RequireIsAvailableTrack;
    
    ///<summary>
    /// Require IsAvailableTrack=0
    ///</summary>
    public Nullable<bool> ExcludeIsAvailableTrack { get { return _ExcludeIsAvailableTrack; } set { _ExcludeIsAvailableTrack = value; } } private Nullable<bool> _ExcludeIsAvailableTrack;
    
    ///<summary>
    /// Require IsPick=1
    ///</summary>
    public Nullable<bool> RequireIsPick { get { return _RequireIsPick; } set { _RequireIsPick = value; } } private Nullable<bool> _RequireIsPick;
    
    ///<summary>
    /// Require IsPick=0
    ///</summary>
    public Nullable<bool> ExcludeIsPick { get { return _ExcludeIsPick; } set { _ExcludeIsPick = value; } } private Nullable<bool> _ExcludeIsPick;
    
    ///<summary>
    /// Require IsLive=1
    ///</summary>
    public Nullable<bool> RequireIsLive { get { return _RequireIsLive; } set { _RequireIsLive = value; } } private Nullable<bool> _RequireIsLive;
    
    ///<summary>
    /// Require IsLive=0
    ///</summary>
    public Nullable<bool> ExcludeIsLive { get { return _ExcludeIsLive; } set { _ExcludeIsLive = value; } } private Nullable<bool> _ExcludeIsLive;
    
    ///<summary>
    /// Require IsCompilation=1
    ///</summary>
    public Nullable<bool> RequireIsCompilation { get { return _RequireIsCompilation; } set { _RequireIsCompilation = value; } } private Nullable<bool> _RequireIsCompilation;
    
    ///<summary>
    /// Require IsCompilation=0
    ///</summary>
    public Nullable<bool> ExcludeIsCompilation { get { return _ExcludeIsCompilation; } set { _ExcludeIsCompilation = value; } } private Nullable<bool> _ExcludeIsCompilation;
    
    ///<summary>
    /// Require IsBootleg=1
    ///</summary>
    public Nullable<bool> RequireIsBootleg { get { return _RequireIsBootleg; } set { _RequireIsBootleg = value; } } private Nullable<bool> _RequireIsBootleg;
    
    ///<summary>
    /// Require IsBootleg=0
    ///</summary>
    public Nullable<bool> ExcludeIsBootleg { get { return _ExcludeIsBootleg; } set { _ExcludeIsBootleg = value; } } private Nullable<bool> _ExcludeIsBootleg;
    
    ///<summary>
    /// Require IsExportSupported=1
    ///</summary>
    public Nullable<bool> RequireIsExportSupported { get { return _RequireIsExportSupported; } set { _RequireIsExportSupported = value; } } private Nullable<bool> _RequireIsExportSupported;
    
    ///<summary>
    /// Require IsExportSupported=0
    ///</summary>
    public Nullable<bool> ExcludeIsExportSupported { get { return _ExcludeIsExportSupported; } set { _ExcludeIsExportSupported = value; } } private Nullable<bool> _ExcludeIsExportSupported;
    
    ///<summary>
    /// Require IsDownloadSupported=1
    ///</summary>
    public Nullable<bool> RequireIsDownloadSupported { get { return _RequireIsDownloadSupported; } set { _RequireIsDownloadSupported = value; } } private Nullable<bool> _RequireIsDownloadSupported;
    
    ///<summary>
    /// Require IsDownloadSupported=0
    ///</summary>
    public Nullable<bool> ExcludeIsDownloadSupported { get { return _ExcludeIsDownloadSupported; } set { _ExcludeIsDownloadSupported = value; } } private Nullable<bool> _ExcludeIsDownloadSupported;
    
    ///<summary>
    /// Require IsMQA=1
    ///</summary>
    public Nullable<bool> RequireIsMQA { get { return _RequireIsMQA; } set { _RequireIsMQA = value; } } private Nullable<bool> _RequireIsMQA;
    
    ///<summary>
    /// Require IsMQA=0
    ///</summary>
    public Nullable<bool> ExcludeIsMQA { get { return _ExcludeIsMQA; } set { _ExcludeIsMQA = value; } } private Nullable<bool> _ExcludeIsMQA;
    
    ///<summary>
    /// Require ratings
    ///</summary>
    public IList<int> RequireRatings { get { return _RequireRatings; } set { _RequireRatings = new List<int>(value); } } private List<int> _RequireRatings = new List<int>();
    
    ///<summary>
    /// Exclude ratings
    ///</summary>
    public IList<int> ExcludeRatings { get { return _ExcludeRatings; } set { _ExcludeRatings = new List<int>(value); } } private List<int> _ExcludeRatings = new List<int>();
    
    ///<summary>
    /// Require types
    ///</summary>
    public IList<int> RequireTypes { get { return _RequireTypes; } set { _RequireTypes = new List<int>(value); } } private List<int> _RequireTypes = new List<int>();
    
    ///<summary>
    /// Exclude types
    ///</summary>
    public IList<int> ExcludeTypes { get { return _ExcludeTypes; } set { _ExcludeTypes = new List<int>(value); } } private List<int> _ExcludeTypes = new List<int>();
    
    ///<summary>
    /// Optional min image count
    ///</summary>
    public Nullable<int> MinImageCount { get { return _MinImageCount; } set { _MinImageCount = value; } } private Nullable<int> _MinImageCount;
    
    ///<summary>
    /// Optional max image count
    ///</summary>
    public Nullable<int> MaxImageCount { get { return _MaxImageCount; } set { _MaxImageCount = value; } } private Nullable<int> _MaxImageCount;
    
    ///<summary>
    /// Optional min media count
    ///</summary>
    public Nullable<int> MinMediaCount { get { return _MinMediaCount; } set { _MinMediaCount = value; } } private Nullable<int> _MinMediaCount;
    
    ///<summary>
    /// Optional max media count
    ///</summary>
    public Nullable<int> MaxMediaCount { get { return _MaxMediaCount; } set { _MaxMediaCount = value; } } private Nullable<int> _MaxMediaCount;
    
    ///<summary>
    /// Optional min track count
    ///</summary>
    public Nullable<int> MinTrackCount { get { return _MinTrackCount; } set { _MinTrackCount = value; } } private Nullable<int> _MinTrackCount;
    
    ///<summary>
    /// Optional max track count
    ///</summary>
    public Nullable<int> MaxTrackCount { get { return _MaxTrackCount; } set { _MaxTrackCount = value; } } private Nullable<int> _MaxTrackCount;
    
    ///<summary>
    /// Optional require played since
    ///</summary>
    public Nullable<int> RequirePlayedInLastNDays { get { return _RequirePlayedInLastNDays; } set { _RequirePlayedInLastNDays = value; } } private Nullable<int> _RequirePlayedInLastNDays;
    
    ///<summary>
    /// Optional exclude played since
    ///</summary>
    public Nullable<int> ExcludePlayedInLastNDays { get { return _ExcludePlayedInLastNDays; } set { _ExcludePlayedInLastNDays = value; } } private Nullable<int> _ExcludePlayedInLastNDays;
    
    ///<summary>
    /// Optional require imported since
    ///</summary>
    public Nullable<int> RequireImportedInLastNDays { get { return _RequireImportedInLastNDays; } set { _RequireImportedInLastNDays = value; } } private Nullable<int> _RequireImportedInLastNDays;
    
    ///<summary>
    /// Optional exclude imported since
    ///</summary>
    public Nullable<int> ExcludeImportedInLastNDays { get { return _ExcludeImportedInLastNDays; } set { _ExcludeImportedInLastNDays = value; } } private Nullable<int> _ExcludeImportedInLastNDays;
    
    ///<summary>
    /// Optional play limit
    ///</summary>
    public Nullable<int> RequireInTheMostPlayedN { get { return _RequireInTheMostPlayedN; } set { _RequireInTheMostPlayedN = value; } } private Nullable<int> _RequireInTheMostPlayedN;
    
    ///<summary>
    /// Optional play limit
    ///</summary>
    public Nullable<int> ExcludeInTheMostPlayedN { get { return _ExcludeInTheMostPlayedN; } set { _ExcludeInTheMostPlayedN = value; } } private Nullable<int> _ExcludeInTheMostPlayedN;
    
    ///<summary>
    /// Optional min date
    ///</summary>
    public Nullable<int> MinDate { get { return _MinDate; } set { _MinDate = value; } } private Nullable<int> _MinDate;
    
    ///<summary>
    /// Optional max date
    ///</summary>
    public Nullable<int> MaxDate { get { return _MaxDate; } set { _MaxDate = value; } } private Nullable<int> _MaxDate;
    
    ///<summary>
    /// Optional invert date range
    ///</summary>
    public Nullable<bool> InvertDateRange { get { return _InvertDateRange; } set { _InvertDateRange = value; } } private Nullable<bool> _InvertDateRange;
    
    ///<summary>
    /// Require HasDate=1
    ///</summary>
    public Nullable<bool> RequireHasDate { get { return _RequireHasDate; } set { _RequireHasDate = value; } } private Nullable<bool> _RequireHasDate;
    
    ///<summary>
    /// Require HasDate=0
    ///</summary>
    public Nullable<bool> ExcludeHasDate { get { return _ExcludeHasDate; } set { _ExcludeHasDate = value; } } private Nullable<bool> _ExcludeHasDate;
    
    ///<summary>
    /// Optional min date
    ///</summary>
    public Nullable<int> MinImportDate { get { return _MinImportDate; } set { _MinImportDate = value; } } private Nullable<int> _MinImportDate;
    
    ///<summary>
    /// Optional max date
    ///</summary>
    public Nullable<int> MaxImportDate { get { return _MaxImportDate; } set { _MaxImportDate = value; } } private Nullable<int> _MaxImportDate;
    
    ///<summary>
    /// Optional invert date range
    ///</summary>
    public Nullable<bool> InvertImportDateRange { get { return _InvertImportDateRange; } set { _InvertImportDateRange = value; } } private Nullable<bool> _InvertImportDateRange;
    
    ///<summary>
    /// Optional include hidden
    ///</summary>
    public Nullable<bool> IncludeHidden { get { return _IncludeHidden; } set { _IncludeHidden = value; } } private Nullable<bool> _IncludeHidden;
    
    ///<summary>
    /// Optional find similar albums to the given ID
    ///</summary>
    public IList<byte[]> SimilarToAlbums { get { return _SimilarToAlbums; } set { _SimilarToAlbums = new List<byte[]>(value); } } private List<byte[]> _SimilarToAlbums = new List<byte[]>();
    
    ///<summary>
    /// Require sample rates
    ///</summary>
    public IList<int> RequireSampleRates { get { return _RequireSampleRates; } set { _RequireSampleRates = new List<int>(value); } } private List<int> _RequireSampleRates = new List<int>();
    
    ///<summary>
    /// Exclude sample rates
    ///</summary>
    public IList<int> ExcludeSampleRates { get { return _ExcludeSampleRates; } set { _ExcludeSampleRates = new List<int>(value); } } private List<int> _ExcludeSampleRates = new List<int>();
    
    ///<summary>
    /// Optional min bit rate for lossy formats
    ///</summary>
    public Nullable<int> MinLossyBitRate { get { return _MinLossyBitRate; } set { _MinLossyBitRate = value; } } private Nullable<int> _MinLossyBitRate;
    
    ///<summary>
    /// Optional max bit rate for lossy formats
    ///</summary>
    public Nullable<int> MaxLossyBitRate { get { return _MaxLossyBitRate; } set { _MaxLossyBitRate = value; } } private Nullable<int> _MaxLossyBitRate;
    
    ///<summary>
    /// Optional min loudness range
    ///</summary>
    public Nullable<double> MinLoudnessRange { get { return _MinLoudnessRange; } set { _MinLoudnessRange = value; } } private Nullable<double> _MinLoudnessRange;
    
    ///<summary>
    /// Optional max loudness range
    ///</summary>
    public Nullable<double> MaxLoudnessRange { get { return _MaxLoudnessRange; } set { _MaxLoudnessRange = value; } } private Nullable<double> _MaxLoudnessRange;
    
    ///<summary>
    /// Require bits per sample
    ///</summary>
    public IList<int> RequireBitsPerSample { get { return _RequireBitsPerSample; } set { _RequireBitsPerSample = new List<int>(value); } } private List<int> _RequireBitsPerSample = new List<int>();
    
    ///<summary>
    /// Exclude bits per sample
    ///</summary>
    public IList<int> ExcludeBitsPerSample { get { return _ExcludeBitsPerSample; } set { _ExcludeBitsPerSample = new List<int>(value); } } private List<int> _ExcludeBitsPerSample = new List<int>();
    
    ///<summary>
    /// Require channel layout (Mono, Stereo, Surround, etc...)
    ///</summary>
    public IList<string> RequireChannelLayout { get { return _RequireChannelLayout; } set { _RequireChannelLayout = new List<string>(value); } } private List<string> _RequireChannelLayout = new List<string>();
    
    ///<summary>
    /// Exclude channel layout (Mono, Stereo, Surround, etc...)
    ///</summary>
    public IList<string> ExcludeChannelLayout { get { return _ExcludeChannelLayout; } set { _ExcludeChannelLayout = new List<string>(value); } } private List<string> _ExcludeChannelLayout = new List<string>();
    
    ///<summary>
    /// Require file format
    ///</summary>
    public IList<int> RequireFileFormats { get { return _RequireFileFormats; } set { _RequireFileFormats = new List<int>(value); } } private List<int> _RequireFileFormats = new List<int>();
    
    ///<summary>
    /// Exclude file format
    ///</summary>
    public IList<int> ExcludeFileFormats { get { return _ExcludeFileFormats; } set { _ExcludeFileFormats = new List<int>(value); } } private List<int> _ExcludeFileFormats = new List<int>();
    
    ///<summary>
    /// 0=S, 1=M, 2=L
    ///</summary>
    public IList<int> RequireMainImageSizes { get { return _RequireMainImageSizes; } set { _RequireMainImageSizes = new List<int>(value); } } private List<int> _RequireMainImageSizes = new List<int>();
    
    ///<summary>
    /// 0=S, 1=M, 2=L
    ///</summary>
    public IList<int> ExcludeMainImageSizes { get { return _ExcludeMainImageSizes; } set { _ExcludeMainImageSizes = new List<int>(value); } } private List<int> _ExcludeMainImageSizes = new List<int>();
    
    ///<summary>
    /// Require HasMainImage=1
    ///</summary>
    public Nullable<bool> RequireHasMainImage { get { return _RequireHasMainImage; } set { _RequireHasMainImage = value; } } private Nullable<bool> _RequireHasMainImage;
    
    ///<summary>
    /// Require HasMainImage=0
    ///</summary>
    public Nullable<bool> ExcludeHasMainImage { get { return _ExcludeHasMainImage; } set { _ExcludeHasMainImage = value; } } private Nullable<bool> _ExcludeHasMainImage;
    
    ///<summary>
    /// Require IsIdentified=1
    ///</summary>
    public Nullable<bool> RequireIsIdentified { get { return _RequireIsIdentified; } set { _RequireIsIdentified = value; } } private Nullable<bool> _RequireIsIdentified;
    
    ///<summary>
    /// Require IsIdentified=0
    ///</summary>
    public Nullable<bool> ExcludeIsIdentified { get { return _ExcludeIsIdentified; } set { _ExcludeIsIdentified = value; } } private Nullable<bool> _ExcludeIsIdentified;
    
    ///<summary>
    /// Require HasMultipleFileFormats=1
    ///</summary>
    public Nullable<bool> RequireMultipleFileFormats { get { return _RequireMultipleFileFormats; } set { _RequireMultipleFileFormats = value; } } private Nullable<bool> _RequireMultipleFileFormats;
    
    ///<summary>
    /// Require HasMultipleFileFormats=0
    ///</summary>
    public Nullable<bool> ExcludeMultipleFileFormats { get { return _ExcludeMultipleFileFormats; } set { _ExcludeMultipleFileFormats = value; } } private Nullable<bool> _ExcludeMultipleFileFormats;
    
    ///<summary>
    /// Require HasCorruptTracks=1
    ///</summary>
    public Nullable<bool> RequireHasCorruptTracks { get { return _RequireHasCorruptTracks; } set { _RequireHasCorruptTracks = value; } } private Nullable<bool> _RequireHasCorruptTracks;
    
    ///<summary>
    /// Require HasCorruptTracks=0
    ///</summary>
    public Nullable<bool> ExcludeHasCorruptTracks { get { return _ExcludeHasCorruptTracks; } set { _ExcludeHasCorruptTracks = value; } } private Nullable<bool> _ExcludeHasCorruptTracks;
    
    ///<summary>
    /// Require Duplicates=1
    ///</summary>
    public Nullable<bool> RequireDuplicates { get { return _RequireDuplicates; } set { _RequireDuplicates = value; } } private Nullable<bool> _RequireDuplicates;
    
    ///<summary>
    /// Require IsHidden=1
    ///</summary>
    public Nullable<bool> RequireHidden { get { return _RequireHidden; } set { _RequireHidden = value; } } private Nullable<bool> _RequireHidden;
    
    ///<summary>
    /// Require HasReview=1
    ///</summary>
    public Nullable<bool> RequireHasReview { get { return _RequireHasReview; } set { _RequireHasReview = value; } } private Nullable<bool> _RequireHasReview;
    
    ///<summary>
    /// Require HasReview=0
    ///</summary>
    public Nullable<bool> ExcludeHasReview { get { return _ExcludeHasReview; } set { _ExcludeHasReview = value; } } private Nullable<bool> _ExcludeHasReview;
    
    ///<summary>
    /// Require HasGenres=1
    ///</summary>
    public Nullable<bool> RequireHasGenres { get { return _RequireHasGenres; } set { _RequireHasGenres = value; } } private Nullable<bool> _RequireHasGenres;
    
    ///<summary>
    /// Require HasGenres=0
    ///</summary>
    public Nullable<bool> ExcludeHasGenres { get { return _ExcludeHasGenres; } set { _ExcludeHasGenres = value; } } private Nullable<bool> _ExcludeHasGenres;
    
    ///<summary>
    /// Require HasContiguousTracks=1
    ///</summary>
    public Nullable<bool> RequireContiguousTracks { get { return _RequireContiguousTracks; } set { _RequireContiguousTracks = value; } } private Nullable<bool> _RequireContiguousTracks;
    
    ///<summary>
    /// Require HasContiguousTracks=0
    ///</summary>
    public Nullable<bool> ExcludeContiguousTracks { get { return _ExcludeContiguousTracks; } set { _ExcludeContiguousTracks = value; } } private Nullable<bool> _ExcludeContiguousTracks;
    
    ///<summary>
    /// Require HasBackCover=1
    ///</summary>
    public Nullable<bool> RequireHasBackCover { get { return _RequireHasBackCover; } set { _RequireHasBackCover = value; } } private Nullable<bool> _RequireHasBackCover;
    
    ///<summary>
    /// Require HasBackCover=0
    ///</summary>
    public Nullable<bool> ExcludeHasBackCover { get { return _ExcludeHasBackCover; } set { _ExcludeHasBackCover = value; } } private Nullable<bool> _ExcludeHasBackCover;
    
    ///<summary>
    /// Require HasLinerNotes=1
    ///</summary>
    public Nullable<bool> RequireHasLinerNotes { get { return _RequireHasLinerNotes; } set { _RequireHasLinerNotes = value; } } private Nullable<bool> _RequireHasLinerNotes;
    
    ///<summary>
    /// Require HasLinerNotes=0
    ///</summary>
    public Nullable<bool> ExcludeHasLinerNotes { get { return _ExcludeHasLinerNotes; } set { _ExcludeHasLinerNotes = value; } } private Nullable<bool> _ExcludeHasLinerNotes;
    
    ///<summary>
    /// Require HasAdditionalImages=1
    ///</summary>
    public Nullable<bool> RequireHasAdditionalImages { get { return _RequireHasAdditionalImages; } set { _RequireHasAdditionalImages = value; } } private Nullable<bool> _RequireHasAdditionalImages;
    
    ///<summary>
    /// Require HasAdditionalImages=0
    ///</summary>
    public Nullable<bool> ExcludeHasAdditionalImages { get { return _ExcludeHasAdditionalImages; } set { _ExcludeHasAdditionalImages = value; } } private Nullable<bool> _ExcludeHasAdditionalImages;
    
    ///<summary>
    /// Require HasPdf=1
    ///</summary>
    public Nullable<bool> RequireHasPdf { get { return _RequireHasPdf; } set { _RequireHasPdf = value; } } private Nullable<bool> _RequireHasPdf;
    
    ///<summary>
    /// Require HasPdf=0
    ///</summary>
    public Nullable<bool> ExcludeHasPdf { get { return _ExcludeHasPdf; } set { _ExcludeHasPdf = value; } } private Nullable<bool> _ExcludeHasPdf;
    
    ///<summary>
    /// Dump the contents of this message to a human-readable string.
    ///</summary>
    public override String ToString()
    {
      // Formatting is handed entirely to the messaging library's log formatter with this message
      // as input. The layout of the text comes from that helper, and no field of this class is
      // formatted here.
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }
    
    ///<summary>
    /// Sets a field referenced by field name.
    ///</summary>
    public void SetField(String name, Object value)
    {
      // Dispatch first on the first character, so each name is compared only with the fields that
      // share its letter, then on the exact string. String == is ordinal and case-sensitive, so
      // "version" falls through to the dynamic store. An empty name makes name[0] throw
      // IndexOutOfRangeException, and a null name throws NullReferenceException, in both cases
      // before any field changes.
      switch (name[0])
      {
        // Letters that no known field starts with leave the switch here. A case whose letter
        // matches but whose exact name does not also breaks out, so both kinds of miss reach the
        // same dynamic-store fallback after the switch.
        default:
          break;
        // Version is the only required member. Routing it through the property rather than the
        // backing field is what sets bit 0x1 in _setFlag0, so a message whose Version arrives by
        // name still passes Validate.
        case 'V': if (name == "Version")
          {
            // An unboxing cast needs exactly a boxed int. SetField("Version", 3L) throws
            // InvalidCastException because a boxed long cannot be unboxed as int, and a null value
            // throws NullReferenceException. No numeric conversion happens anywhere in this
            // method.
            int fieldvalue = (int)value;
            Version = fieldvalue;
            return;
          }
          break;
        // Three names share 'U'. Casting null to String is allowed, so UiLanguage can be reset to
        // null by name. The two bool flags unbox their value, so a null there throws instead; to
        // put those flags back to "not given", assign null through their properties.
        case 'U': if (name == "UiLanguage")
          {
            String fieldvalue = (String)value;
            // The language code is stored exactly as given. Nothing here checks its form, length
            // or case.
            UiLanguage = fieldvalue;
            return;
          }
          else if (name == "UseLocalGenres")
          {
            bool fieldvalue = (bool)value;
            // UseLocalGenres and UseMetadataGenres are independent nullables. Setting one leaves
            // the other as it was, and both may be true at once.
            UseLocalGenres = fieldvalue;
            return;
          }
          else if (name == "UseMetadataGenres")
          {
            bool fieldvalue = (bool)value;
            UseMetadataGenres = fieldvalue;
            return;
          }
          break;
        // LanguagePreferences is a list, so each call appends one code rather than replacing the
        // list. Calling with "en" and then "fr" leaves ["en","fr"], and the order of calls becomes
        // the order of the list. LabelsMode is an enum and goes through the parse helper instead
        // of a plain cast.
        case 'L': if (name == "LanguagePreferences")
          {
            String fieldvalue = (String)value;
            // Appends to the backing list rather than calling the property, because the setter
            // would replace the whole list with a copy. A duplicate value is simply added again,
            // since nothing checks for repeats.
            _LanguagePreferences.Add(fieldvalue);
            return;
          }
          else if (name == "LabelsMode")
          {
            // The helper receives the field name, the CriteriaMode type, the raw value and a
            // reference to the dynamic store, and its result is cast to CriteriaMode. Passing
            // _dynamicmessage by ref lets the helper assign that field, so the store can be null
            // before this call and non-null after it.
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            LabelsMode = fieldvalue;
            return;
          }
          break;
        // Ordering is kept as a raw nullable int code. Nothing here checks it against an enum or a
        // range, so any boxed int is stored as given.
        case 'O': if (name == "Ordering")
          {
            int fieldvalue = (int)value;
            // Assigning the unboxed int makes Ordering non-null, and that non-null state is what
            // Serialize tests before writing the field.
            Ordering = fieldvalue;
            return;
          }
          break;
        // Direction is another raw int code, stored without a range check. No other known field
        // starts with 'D', so "DirectionX" goes to the dynamic store.
        case 'D': if (name == "Direction")
          {
            int fieldvalue = (int)value;
            Direction = fieldvalue;
            return;
          }
          break;
        // TextFilter is the only 'T' name. A null value is accepted and clears the filter, because
        // Serialize writes TextFilter only when it is non-null.
        case 'T': if (name == "TextFilter")
          {
            String fieldvalue = (String)value;
            TextFilter = fieldvalue;
            return;
          }
          break;
        // 'R' holds RandomSeed and every Require* member. List-valued requires append one element
        // per call, while flag and number requires replace the stored value. Names are tested one
        // after another, so those near the end of the chain pass through more string comparisons
        // before they match.
        case 'R': if (name == "RandomSeed")
          {
            int fieldvalue = (int)value;
            // A seed of 0 is a real value here: it makes the nullable non-null, so Serialize
            // writes RandomSeed with value 0 rather than leaving it out.
            RandomSeed = fieldvalue;
            return;
          }
          else if (name == "RequireTags") {
            // The (string) cast lets null through, so a null element can be appended to
            // RequireTags. That element is later handed to the writer as it is.
            var fieldValue = (string)value;
            _RequireTags.Add(fieldValue);
            return;
          }
          else if (name == "RequireTagIds") {
            // The value must already be a Sooid. No conversion from other forms is attempted, and
            // a value of another type throws InvalidCastException.
            var fieldValue = (Sooid)value;
            _RequireTagIds.Add(fieldValue);
            return;
          }
          else if (name == "RequireLocations") {
            // Locations must arrive as a boxed Guid. A GUID in text form throws
            // InvalidCastException rather than being parsed.
            var fieldValue = (Guid)value;
            _RequireLocations.Add(fieldValue);
            return;
          }
          else if (name == "RequireDownloadedAlbumIds") {
            // Each call adds one ID to the list of downloaded albums to require. Repeating the
            // same ID adds it twice.
            var fieldValue = (Sooid)value;
            _RequireDownloadedAlbumIds.Add(fieldValue);
            return;
          }
          else if (name == "RequireGenres") {
            var fieldValue = (string)value;
            // Genre names and GenresMode are separate fields. Adding genres by name does not set
            // the mode, so a message can carry RequireGenres entries while GenresMode is still
            // null.
            _RequireGenres.Add(fieldValue);
            return;
          }
          else if (name == "RequireLabels") {
            var fieldValue = (string)value;
            _RequireLabels.Add(fieldValue);
            return;
          }
          else if (name == "RequireMainPerformers") {
            // The array reference is stored as passed, not copied. Later changes the caller makes
            // inside that array show up in this criteria and in anything serialised from it
            // afterwards.
            var fieldValue = (byte[])value;
            _RequireMainPerformers.Add(fieldValue);
            return;
          }
          else if (name == "RequirePerformers") {
            var fieldValue = (byte[])value;
            _RequirePerformers.Add(fieldValue);
            return;
          }
          else if (name == "RequireProduction") {
            var fieldValue = (byte[])value;
            _RequireProduction.Add(fieldValue);
            return;
          }
          else if (name == "RequireComposers") {
            var fieldValue = (byte[])value;
            _RequireComposers.Add(fieldValue);
            return;
          }
          else if (name == "RequireConductors") {
            var fieldValue = (byte[])value;
            _RequireConductors.Add(fieldValue);
            return;
          }
          // A second if-chain starts here, after the list-valued requires. Every branch before it
          // ends in return, so the two chains behave as one: a name that matches nothing in either
          // still reaches the break and then the dynamic store.
          if (name == "RequireIsFavorite")
          {
            // Require and Exclude flags are separate nullables. Nothing here rejects
            // RequireIsFavorite and ExcludeIsFavorite both being true, or both being false.
            bool fieldvalue = (bool)value;
            RequireIsFavorite = fieldvalue;
            return;
          }
          else if (name == "RequireIsBanned")
          {
            bool fieldvalue = (bool)value;
            RequireIsBanned = fieldvalue;
            return;
          }
          else if (name == "RequireIsBannedTrack")
          {
            // RequireIsBannedTrack is a member distinct from RequireIsBanned, with its own name.
            // Setting one leaves the other unchanged.
            bool fieldvalue = (bool)value;
            RequireIsBannedTrack = fieldvalue;
            return;
          }
          else if (name == "RequireIsAvailableTrack")
          {
            bool fieldvalue = (bool)value;
            RequireIsAvailableTrack = fieldvalue;
            return;
          }
          else if (name == "RequireIsPick")
          {
            bool fieldvalue = (bool)value;
            RequireIsPick = fieldvalue;
            return;
          }
          else if (name == "RequireIsLive")
          {
            bool fieldvalue = (bool)value;
            RequireIsLive = fieldvalue;
            return;
          }
          else if (name == "RequireIsCompilation")
          {
            bool fieldvalue = (bool)value;
            RequireIsCompilation = fieldvalue;
            return;
          }
          else if (name == "RequireIsBootleg")
          {
            bool fieldvalue = (bool)value;
            RequireIsBootleg = fieldvalue;
            return;
          }
          else if (name == "RequireIsExportSupported")
          {
            bool fieldvalue = (bool)value;
            RequireIsExportSupported = fieldvalue;
            return;
          }
          else if (name == "RequireIsDownloadSupported")
          {
            bool fieldvalue = (bool)value;
            RequireIsDownloadSupported = fieldvalue;
            return;
          }
          else if (name == "RequireIsMQA")
          {
            bool fieldvalue = (bool)value;
            // Like the other boolean requires, the value must be a boxed bool. A boxed 1 or 0
            // throws InvalidCastException rather than being read as true or false.
            RequireIsMQA = fieldvalue;
            return;
          }
          else if (name == "RequireRatings")
          {
            // Ratings are an int list, and each call appends one boxed int. Three calls with 3, 4
            // and 5 give [3,4,5]. The values are not bounded or sorted here.
            int fieldvalue = (int)value;
            _RequireRatings.Add(fieldvalue);
            return;
          }
          else if (name == "RequireTypes")
          {
            int fieldvalue = (int)value;
            _RequireTypes.Add(fieldvalue);
            return;
          }
          else if (name == "RequirePlayedInLastNDays")
          {
            // Day counts are stored as given. Zero and negative numbers are not rejected by this
            // method.
            int fieldvalue = (int)value;
            RequirePlayedInLastNDays = fieldvalue;
            return;
          }
          else if (name == "RequireImportedInLastNDays")
          {
            int fieldvalue = (int)value;
            RequireImportedInLastNDays = fieldvalue;
            return;
          }
          else if (name == "RequireInTheMostPlayedN")
          {
            // The most-played limit is a single nullable int. A second call replaces the earlier
            // value rather than adding to it.
            int fieldvalue = (int)value;
            RequireInTheMostPlayedN = fieldvalue;
            return;
          }
          else if (name == "RequireHasDate")
          {
            bool fieldvalue = (bool)value;
            // RequireHasDate is independent of MinDate and MaxDate, and all three can be set
            // together.
            RequireHasDate = fieldvalue;
            return;
          }
          else if (name == "RequireSampleRates")
          {
            int fieldvalue = (int)value;
            // Sample rates are appended one int per call, so for example 44100 followed by 96000
            // gives a two-element list. No value is checked here.
            _RequireSampleRates.Add(fieldvalue);
            return;
          }
          else if (name == "RequireBitsPerSample")
          {
            int fieldvalue = (int)value;
            _RequireBitsPerSample.Add(fieldvalue);
            return;
          }
          else if (name == "RequireChannelLayout")
          {
            // Channel layout names are free text. Any string, including null, is appended without
            // being checked against a known set.
            String fieldvalue = (String)value;
            _RequireChannelLayout.Add(fieldvalue);
            return;
          }
          else if (name == "RequireFileFormats")
          {
            int fieldvalue = (int)value;
            _RequireFileFormats.Add(fieldvalue);
            return;
          }
          else if (name == "RequireMainImageSizes")
          {
            // Image sizes are int codes appended without a range check, so a value outside the
            // documented codes is stored like any other.
            int fieldvalue = (int)value;
            _RequireMainImageSizes.Add(fieldvalue);
            return;
          }
          else if (name == "RequireHasMainImage")
          {
            bool fieldvalue = (bool)value;
            RequireHasMainImage = fieldvalue;
            return;
          }
          else if (name == "RequireIsIdentified")
          {
            bool fieldvalue = (bool)value;
            RequireIsIdentified = fieldvalue;
            return;
          }
          else if (name == "RequireMultipleFileFormats")
          {
            bool fieldvalue = (bool)value;
            RequireMultipleFileFormats = fieldvalue;
            return;
          }
          else if (name == "RequireHasCorruptTracks")
          {
            bool fieldvalue = (bool)value;
            RequireHasCorruptTracks = fieldvalue;
            return;
          }
          else if (name == "RequireDuplicates")
          {
            // RequireDuplicates has no Exclude counterpart among the names this method handles. It
            // is a single flag rather than one half of a pair.
            bool fieldvalue = (bool)value;
            RequireDuplicates = fieldvalue;
            return;
          }
          else if (name == "RequireHidden")
          {
            bool fieldvalue = (bool)value;
            // RequireHidden and IncludeHidden are separate members, reached under different first
            // letters ('R' and 'I'). Setting one leaves the other as it was.
            RequireHidden = fieldvalue;
            return;
          }
          else if (name == "RequireHasReview")
          {
            bool fieldvalue = (bool)value;
            RequireHasReview = fieldvalue;
            return;
          }
          else if (name == "RequireHasGenres")
          {
            bool fieldvalue = (bool)value;
            RequireHasGenres = fieldvalue;
            return;
          }
          else if (name == "RequireContiguousTracks")
          {
            bool fieldvalue = (bool)value;
            RequireContiguousTracks = fieldvalue;
            return;
          }
          else if (name == "RequireHasBackCover")
          {
            bool fieldvalue = (bool)value;
            RequireHasBackCover = fieldvalue;
            return;
          }
          else if (name == "RequireHasLinerNotes")
          {
            bool fieldvalue = (bool)value;
            RequireHasLinerNotes = fieldvalue;
            return;
          }
          else if (name == "RequireHasAdditionalImages")
          {
            bool fieldvalue = (bool)value;
            RequireHasAdditionalImages = fieldvalue;
            return;
          }
          else if (name == "RequireHasPdf")
          {
            bool fieldvalue = (bool)value;
            RequireHasPdf = fieldvalue;
            return;
          }
          // Reached by 'R' names that match nothing above, such as "RequireFoo". Those values then
          // go to the dynamic store.
          break;
        // 'E' mirrors the Require side: the same list members append one element per call and the
        // same flag and number members replace their value. There is no exclude counterpart for
        // RequireDuplicates or RequireHidden, so "ExcludeHidden" passes through to the dynamic
        // store.
        case 'E': if (name == "ExcludeTags") {
            var fieldValue = (string)value;
            _ExcludeTags.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeTagIds") {
            var fieldValue = (Sooid)value;
            // Same rule as on the require side: the value must already be a Sooid, or the cast
            // throws.
            _ExcludeTagIds.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeLocations") {
            var fieldValue = (Guid)value;
            _ExcludeLocations.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeDownloadedAlbumIds") {
            var fieldValue = (Sooid)value;
            _ExcludeDownloadedAlbumIds.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeGenres") {
            var fieldValue = (string)value;
            _ExcludeGenres.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeLabels") {
            var fieldValue = (string)value;
            _ExcludeLabels.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeMainPerformers") {
            // Like its require counterpart, this stores the caller's array reference without
            // copying it.
            var fieldValue = (byte[])value;
            _ExcludeMainPerformers.Add(fieldValue);
            return;
          }
          else if (name == "ExcludePerformers") {
            var fieldValue = (byte[])value;
            _ExcludePerformers.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeProduction") {
            var fieldValue = (byte[])value;
            _ExcludeProduction.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeComposers") {
            var fieldValue = (byte[])value;
            _ExcludeComposers.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeConductors") {
            var fieldValue = (byte[])value;
            _ExcludeConductors.Add(fieldValue);
            return;
          }
          else if (name == "ExcludeIsFavorite")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsFavorite = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsBanned")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsBanned = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsBannedTrack")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsBannedTrack = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsAvailableTrack")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsAvailableTrack = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsPick")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsPick = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsLive")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsLive = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsCompilation")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsCompilation = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsBootleg")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsBootleg = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsExportSupported")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsExportSupported = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsDownloadSupported")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsDownloadSupported = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsMQA")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsMQA = fieldvalue;
            return;
          }
          else if (name == "ExcludeRatings")
          {
            // Require and exclude rating lists are independent. The same rating may appear in
            // both, and nothing here removes the overlap.
            int fieldvalue = (int)value;
            _ExcludeRatings.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeTypes")
          {
            int fieldvalue = (int)value;
            _ExcludeTypes.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludePlayedInLastNDays")
          {
            // Require and exclude day windows are independent. RequirePlayedInLastNDays 30
            // together with ExcludePlayedInLastNDays 7 keeps both values, and no ordering between
            // them is enforced.
            int fieldvalue = (int)value;
            ExcludePlayedInLastNDays = fieldvalue;
            return;
          }
          else if (name == "ExcludeImportedInLastNDays")
          {
            int fieldvalue = (int)value;
            ExcludeImportedInLastNDays = fieldvalue;
            return;
          }
          else if (name == "ExcludeInTheMostPlayedN")
          {
            int fieldvalue = (int)value;
            ExcludeInTheMostPlayedN = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasDate")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasDate = fieldvalue;
            return;
          }
          else if (name == "ExcludeSampleRates")
          {
            int fieldvalue = (int)value;
            _ExcludeSampleRates.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeBitsPerSample")
          {
            int fieldvalue = (int)value;
            _ExcludeBitsPerSample.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeChannelLayout")
          {
            String fieldvalue = (String)value;
            _ExcludeChannelLayout.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeFileFormats")
          {
            int fieldvalue = (int)value;
            _ExcludeFileFormats.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeMainImageSizes")
          {
            int fieldvalue = (int)value;
            _ExcludeMainImageSizes.Add(fieldvalue);
            return;
          }
          else if (name == "ExcludeHasMainImage")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasMainImage = fieldvalue;
            return;
          }
          else if (name == "ExcludeIsIdentified")
          {
            bool fieldvalue = (bool)value;
            ExcludeIsIdentified = fieldvalue;
            return;
          }
          else if (name == "ExcludeMultipleFileFormats")
          {
            bool fieldvalue = (bool)value;
            ExcludeMultipleFileFormats = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasCorruptTracks")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasCorruptTracks = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasReview")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasReview = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasGenres")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasGenres = fieldvalue;
            return;
          }
          else if (name == "ExcludeContiguousTracks")
          {
            bool fieldvalue = (bool)value;
            ExcludeContiguousTracks = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasBackCover")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasBackCover = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasLinerNotes")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasLinerNotes = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasAdditionalImages")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasAdditionalImages = fieldvalue;
            return;
          }
          else if (name == "ExcludeHasPdf")
          {
            bool fieldvalue = (bool)value;
            ExcludeHasPdf = fieldvalue;
            return;
          }
          // Reached by 'E' names that match nothing above. Those values go to the dynamic store.
          break;
        // GenresMode is the only known 'G' name. Like the other mode members, its value goes
        // through EnumHelper.SetFieldParse instead of a direct cast to CriteriaMode.
        case 'G': if (name == "GenresMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            GenresMode = fieldvalue;
            return;
          }
          break;
        // 'M' covers MainPerformersMode and every Min/Max bound. Each bound is stored on its own,
        // and no check compares a Min with its Max: MinTrackCount 20 with MaxTrackCount 10 is kept
        // exactly as given.
        case 'M': if (name == "MainPerformersMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            MainPerformersMode = fieldvalue;
            return;
          }
          else if (name == "MinImageCount")
          {
            int fieldvalue = (int)value;
            MinImageCount = fieldvalue;
            return;
          }
          else if (name == "MaxImageCount")
          {
            int fieldvalue = (int)value;
            MaxImageCount = fieldvalue;
            return;
          }
          else if (name == "MinMediaCount")
          {
            int fieldvalue = (int)value;
            MinMediaCount = fieldvalue;
            return;
          }
          else if (name == "MaxMediaCount")
          {
            int fieldvalue = (int)value;
            MaxMediaCount = fieldvalue;
            return;
          }
          else if (name == "MinTrackCount")
          {
            int fieldvalue = (int)value;
            MinTrackCount = fieldvalue;
            return;
          }
          else if (name == "MaxTrackCount")
          {
            int fieldvalue = (int)value;
            MaxTrackCount = fieldvalue;
            return;
          }
          else if (name == "MinDate")
          {
            // Dates are plain nullable ints stored as received. No date encoding is applied or
            // checked here.
            int fieldvalue = (int)value;
            MinDate = fieldvalue;
            return;
          }
          else if (name == "MaxDate")
          {
            int fieldvalue = (int)value;
            MaxDate = fieldvalue;
            return;
          }
          else if (name == "MinImportDate")
          {
            // MinImportDate and MaxImportDate are separate from MinDate and MaxDate. Setting one
            // range leaves the other untouched.
            int fieldvalue = (int)value;
            MinImportDate = fieldvalue;
            return;
          }
          else if (name == "MaxImportDate")
          {
            int fieldvalue = (int)value;
            MaxImportDate = fieldvalue;
            return;
          }
          else if (name == "MinLossyBitRate")
          {
            // Lossy bit-rate bounds are ints. Like the counts, they need exactly a boxed int.
            int fieldvalue = (int)value;
            MinLossyBitRate = fieldvalue;
            return;
          }
          else if (name == "MaxLossyBitRate")
          {
            int fieldvalue = (int)value;
            MaxLossyBitRate = fieldvalue;
            return;
          }
          else if (name == "MinLoudnessRange")
          {
            // Loudness bounds are doubles and need a boxed double. A boxed int such as 7 throws
            // InvalidCastException, so callers must pass 7.0.
            double fieldvalue = (double)value;
            MinLoudnessRange = fieldvalue;
            return;
          }
          else if (name == "MaxLoudnessRange")
          {
            double fieldvalue = (double)value;
            MaxLoudnessRange = fieldvalue;
            return;
          }
          break;
        // 'P' holds two mode members, PerformersMode and ProductionMode. Both are parsed by the
        // same helper and can therefore assign the dynamic store through the ref argument.
        case 'P': if (name == "PerformersMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            PerformersMode = fieldvalue;
            return;
          }
          else if (name == "ProductionMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ProductionMode = fieldvalue;
            return;
          }
          break;
        // 'C' holds ComposersMode and ConductorsMode, handled exactly like the other mode members.
        case 'C': if (name == "ComposersMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ComposersMode = fieldvalue;
            return;
          }
          else if (name == "ConductorsMode")
          {
            CriteriaMode fieldvalue = (CriteriaMode)Messaging.EnumHelper.SetFieldParse(name, typeof(CriteriaMode), value, ref _dynamicmessage);
            ConductorsMode = fieldvalue;
            return;
          }
          break;
        // 'I' holds the two invert switches and IncludeHidden. The invert flags are stored apart
        // from their Min/Max bounds, so setting one changes no bound.
        case 'I': if (name == "InvertDateRange")
          {
            bool fieldvalue = (bool)value;
            InvertDateRange = fieldvalue;
            return;
          }
          else if (name == "InvertImportDateRange")
          {
            bool fieldvalue = (bool)value;
            InvertImportDateRange = fieldvalue;
            return;
          }
          else if (name == "IncludeHidden")
          {
            bool fieldvalue = (bool)value;
            // IncludeHidden replaces any earlier value. A null value throws on unboxing rather
            // than clearing the flag.
            IncludeHidden = fieldvalue;
            return;
          }
          break;
        // Each call adds one byte[] album reference to SimilarToAlbums. As with the people lists,
        // the array itself is kept, not copied.
        case 'S': if (name == "SimilarToAlbums")
          {
            byte[] fieldvalue = (byte[])value;
            _SimilarToAlbums.Add(fieldvalue);
            return;
          }
          break;
      }
      // Every name that matched nothing above ends here. The store is created on first need, so
      // messages that only use known fields never allocate one. A misspelled known name such as
      // "MinDates" is therefore kept as a dynamic field rather than raising an error.
      if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
      // The value is handed to the dynamic store unchanged. Any typing or validation it receives
      // comes from DynamicMessage.
      _dynamicmessage.SetField(name, value);
    }
    
    ///<summary>
    /// Creates a new message object that is a copy of this message.
    ///</summary>
    public object Clone()
    {
      // Starts from a new instance whose lists already exist and whose nullables are null.
      // Elements are then appended into those lists rather than the lists being replaced, and
      // every scalar is copied by assignment.
      AlbumCriteria nmsg = new AlbumCriteria();
      // Copying Version through the property sets bit 0x1 in the copy's _setFlag0 whether or not
      // the source had it. A clone therefore passes Validate even when the original would throw; a
      // clone of Empty has Version 0 and is still valid.
      nmsg.Version = this.Version;
      // Strings are immutable, so sharing the reference between original and copy is enough.
      nmsg.UiLanguage = this.UiLanguage;
      // Elements go into the clone's own list, so adding to or removing from either list
      // afterwards does not affect the other.
      foreach (string cloneitem in this._LanguagePreferences) {
        nmsg._LanguagePreferences.Add(cloneitem);
      }
      nmsg.Ordering = this.Ordering;
      nmsg.Direction = this.Direction;
      nmsg.TextFilter = this.TextFilter;
      nmsg.RandomSeed = this.RandomSeed;
      nmsg.UseLocalGenres = this.UseLocalGenres;
      nmsg.UseMetadataGenres = this.UseMetadataGenres;
      // The clone's public getter returns its backing list, so Add here fills the clone's field
      // directly. This differs from the property setter, which would replace the list.
      foreach (string cloneitem in this._RequireTags) {
        nmsg.RequireTags.Add(cloneitem);
      }
      foreach (string cloneitem in this._ExcludeTags) {
        nmsg.ExcludeTags.Add(cloneitem);
      }
      foreach (Sooid cloneitem in this._RequireTagIds) {
        nmsg.RequireTagIds.Add(cloneitem);
      }
      foreach (Sooid cloneitem in this._ExcludeTagIds) {
        nmsg.ExcludeTagIds.Add(cloneitem);
      }
      // Guid is a value type, so each location is copied into the clone's list.
      foreach (Guid cloneitem in this._RequireLocations) {
        nmsg.RequireLocations.Add(cloneitem);
      }
      foreach (Guid cloneitem in this._ExcludeLocations) {
        nmsg.ExcludeLocations.Add(cloneitem);
      }
      foreach (Sooid cloneitem in this._RequireDownloadedAlbumIds) {
        nmsg.RequireDownloadedAlbumIds.Add(cloneitem);
      }
      foreach (Sooid cloneitem in this._ExcludeDownloadedAlbumIds) {
        nmsg.ExcludeDownloadedAlbumIds.Add(cloneitem);
      }
      // Nullable<CriteriaMode> is a value type, so assignment copies the mode, and null stays
      // null.
      nmsg.GenresMode = this.GenresMode;
      foreach (string cloneitem in this._RequireGenres) {
        nmsg.RequireGenres.Add(cloneitem);
      }
      foreach (string cloneitem in this._ExcludeGenres) {
        nmsg.ExcludeGenres.Add(cloneitem);
      }
      nmsg.LabelsMode = this.LabelsMode;
      foreach (string cloneitem in this._RequireLabels) {
        nmsg.RequireLabels.Add(cloneitem);
      }
      foreach (string cloneitem in this._ExcludeLabels) {
        nmsg.ExcludeLabels.Add(cloneitem);
      }
      nmsg.MainPerformersMode = this.MainPerformersMode;
      // For byte[] lists only the outer list is new. Each array element is the same object in both
      // messages, so writing into an array through one message changes what the other holds.
      foreach (byte[] cloneitem in this._RequireMainPerformers) {
        nmsg.RequireMainPerformers.Add(cloneitem);
      }
      foreach (byte[] cloneitem in this._ExcludeMainPerformers) {
        nmsg.ExcludeMainPerformers.Add(cloneitem);
      }
      nmsg.PerformersMode = this.PerformersMode;
      foreach (byte[] cloneitem in this._RequirePerformers) {
        nmsg.RequirePerformers.Add(cloneitem);
      }
      foreach (byte[] cloneitem in this._ExcludePerformers) {
        nmsg.ExcludePerformers.Add(cloneitem);
      }
      nmsg.ProductionMode = this.ProductionMode;
      foreach (byte[] cloneitem in this._RequireProduction) {
        nmsg.RequireProduction.Add(cloneitem);
      }
      foreach (byte[] cloneitem in this._ExcludeProduction) {
        nmsg.ExcludeProduction.Add(cloneitem);
      }
      nmsg.ComposersMode = this.ComposersMode;
      foreach (byte[] cloneitem in this._RequireComposers) {
        nmsg.RequireComposers.Add(cloneitem);
      }
      foreach (byte[] cloneitem in this._ExcludeComposers) {
        nmsg.ExcludeComposers.Add(cloneitem);
      }
      nmsg.ConductorsMode = this.ConductorsMode;
      foreach (byte[] cloneitem in this._RequireConductors) {
        nmsg.RequireConductors.Add(cloneitem);
      }
      foreach (byte[] cloneitem in this._ExcludeConductors) {
        nmsg.ExcludeConductors.Add(cloneitem);
      }
      // Flags are copied one by one. Each nullable bool carries over true, false or null exactly
      // as it is.
      nmsg.RequireIsFavorite = this.RequireIsFavorite;
      nmsg.ExcludeIsFavorite = this.ExcludeIsFavorite;
      nmsg.RequireIsBanned = this.RequireIsBanned;
      nmsg.ExcludeIsBanned = this.ExcludeIsBanned;
      nmsg.RequireIsBannedTrack = this.RequireIsBannedTrack;
      nmsg.ExcludeIsBannedTrack = this.ExcludeIsBannedTrack;
      nmsg.RequireIsAvailableTrack = this.RequireIsAvailableTrack;
      nmsg.ExcludeIsAvailableTrack = this.ExcludeIsAvailableTrack;
      nmsg.RequireIsPick = this.RequireIsPick;
      nmsg.ExcludeIsPick = this.ExcludeIsPick;
      nmsg.RequireIsLive = this.RequireIsLive;
      nmsg.ExcludeIsLive = this.ExcludeIsLive;
      nmsg.RequireIsCompilation = this.RequireIsCompilation;
      nmsg.ExcludeIsCompilation = this.ExcludeIsCompilation;
      nmsg.RequireIsBootleg = this.RequireIsBootleg;
      nmsg.ExcludeIsBootleg = this.ExcludeIsBootleg;
      nmsg.RequireIsExportSupported = this.RequireIsExportSupported;
      nmsg.ExcludeIsExportSupported = this.ExcludeIsExportSupported;
      nmsg.RequireIsDownloadSupported = this.RequireIsDownloadSupported;
      nmsg.ExcludeIsDownloadSupported = this.ExcludeIsDownloadSupported;
      nmsg.RequireIsMQA = this.RequireIsMQA;
      nmsg.ExcludeIsMQA = this.ExcludeIsMQA;
      // Int elements are copied by value. The clone's rating list is equal in content to the
      // source's but independent of it.
      foreach (int cloneitem in this._RequireRatings) {
        nmsg.RequireRatings.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeRatings) {
        nmsg.ExcludeRatings.Add(cloneitem);
      }
      foreach (int cloneitem in this._RequireTypes) {
        nmsg.RequireTypes.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeTypes) {
        nmsg.ExcludeTypes.Add(cloneitem);
      }
      nmsg.MinImageCount = this.MinImageCount;
      nmsg.MaxImageCount = this.MaxImageCount;
      nmsg.MinMediaCount = this.MinMediaCount;
      nmsg.MaxMediaCount = this.MaxMediaCount;
      nmsg.MinTrackCount = this.MinTrackCount;
      nmsg.MaxTrackCount = this.MaxTrackCount;
      nmsg.RequirePlayedInLastNDays = this.RequirePlayedInLastNDays;
      nmsg.ExcludePlayedInLastNDays = this.ExcludePlayedInLastNDays;
      nmsg.RequireImportedInLastNDays = this.RequireImportedInLastNDays;
      nmsg.ExcludeImportedInLastNDays = this.ExcludeImportedInLastNDays;
      nmsg.RequireInTheMostPlayedN = this.RequireInTheMostPlayedN;
      nmsg.ExcludeInTheMostPlayedN = this.ExcludeInTheMostPlayedN;
      nmsg.MinDate = this.MinDate;
      nmsg.MaxDate = this.MaxDate;
      nmsg.InvertDateRange = this.InvertDateRange;
      nmsg.RequireHasDate = this.RequireHasDate;
      nmsg.ExcludeHasDate = this.ExcludeHasDate;
      nmsg.MinImportDate = this.MinImportDate;
      nmsg.MaxImportDate = this.MaxImportDate;
      nmsg.InvertImportDateRange = this.InvertImportDateRange;
      nmsg.IncludeHidden = this.IncludeHidden;
      // SimilarToAlbums shares its arrays with the source in the same way as the people lists.
      foreach (byte[] cloneitem in this._SimilarToAlbums) {
        nmsg.SimilarToAlbums.Add(cloneitem);
      }
      foreach (int cloneitem in this._RequireSampleRates) {
        nmsg.RequireSampleRates.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeSampleRates) {
        nmsg.ExcludeSampleRates.Add(cloneitem);
      }
      nmsg.MinLossyBitRate = this.MinLossyBitRate;
      nmsg.MaxLossyBitRate = this.MaxLossyBitRate;
      nmsg.MinLoudnessRange = this.MinLoudnessRange;
      nmsg.MaxLoudnessRange = this.MaxLoudnessRange;
      foreach (int cloneitem in this._RequireBitsPerSample) {
        nmsg.RequireBitsPerSample.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeBitsPerSample) {
        nmsg.ExcludeBitsPerSample.Add(cloneitem);
      }
      foreach (string cloneitem in this._RequireChannelLayout) {
        nmsg.RequireChannelLayout.Add(cloneitem);
      }
      foreach (string cloneitem in this._ExcludeChannelLayout) {
        nmsg.ExcludeChannelLayout.Add(cloneitem);
      }
      foreach (int cloneitem in this._RequireFileFormats) {
        nmsg.RequireFileFormats.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeFileFormats) {
        nmsg.ExcludeFileFormats.Add(cloneitem);
      }
      foreach (int cloneitem in this._RequireMainImageSizes) {
        nmsg.RequireMainImageSizes.Add(cloneitem);
      }
      foreach (int cloneitem in this._ExcludeMainImageSizes) {
        nmsg.ExcludeMainImageSizes.Add(cloneitem);
      }
      nmsg.RequireHasMainImage = this.RequireHasMainImage;
      nmsg.ExcludeHasMainImage = this.ExcludeHasMainImage;
      nmsg.RequireIsIdentified = this.RequireIsIdentified;
      nmsg.ExcludeIsIdentified = this.ExcludeIsIdentified;
      nmsg.RequireMultipleFileFormats = this.RequireMultipleFileFormats;
      nmsg.ExcludeMultipleFileFormats = this.ExcludeMultipleFileFormats;
      nmsg.RequireHasCorruptTracks = this.RequireHasCorruptTracks;
      nmsg.ExcludeHasCorruptTracks = this.ExcludeHasCorruptTracks;
      nmsg.RequireDuplicates = this.RequireDuplicates;
      nmsg.RequireHidden = this.RequireHidden;
      nmsg.RequireHasReview = this.RequireHasReview;
      nmsg.ExcludeHasReview = this.ExcludeHasReview;
      nmsg.RequireHasGenres = this.RequireHasGenres;
      nmsg.ExcludeHasGenres = this.ExcludeHasGenres;
      nmsg.RequireContiguousTracks = this.RequireContiguousTracks;
      nmsg.ExcludeContiguousTracks = this.ExcludeContiguousTracks;
      nmsg.RequireHasBackCover = this.RequireHasBackCover;
      nmsg.ExcludeHasBackCover = this.ExcludeHasBackCover;
      nmsg.RequireHasLinerNotes = this.RequireHasLinerNotes;
      nmsg.ExcludeHasLinerNotes = this.ExcludeHasLinerNotes;
      nmsg.RequireHasAdditionalImages = this.RequireHasAdditionalImages;
      nmsg.ExcludeHasAdditionalImages = this.ExcludeHasAdditionalImages;
      nmsg.RequireHasPdf = this.RequireHasPdf;
      nmsg.ExcludeHasPdf = this.ExcludeHasPdf;
      // The dynamic store is copied only when it exists, so fields that arrived under unknown
      // names travel with the copy. Otherwise the copy's store stays null, just as in a fresh
      // instance.
      if (_dynamicmessage != null) nmsg._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      // Returned as object to satisfy ICloneable, so callers cast the result back to
      // AlbumCriteria.
      return nmsg;
    }
    
    ///<summary>
    /// Serialize this message to a message writer.
    ///</summary>
    public void Serialize(IMessageWriter writer)
    {
      // Version is written unconditionally because it is non-nullable. Serialize does not call
      // Validate, so an unassigned Version goes out as 0.
      writer.WriteField("Version", _Version);
      // Reference and nullable members are written only when they hold a value. An absent optional
      // filter therefore produces no field at all rather than a null entry.
      if (_UiLanguage != null) writer.WriteField("UiLanguage", _UiLanguage);
      // Lists are always framed by BeginArray and EndArray, even when empty, and each element is
      // written under the list's own name. With LanguagePreferences ["en","fr"] the writer
      // receives BeginArray, two WriteField calls named LanguagePreferences, then EndArray; with
      // an empty list it receives only the begin/end pair.
      writer.BeginArray("LanguagePreferences");
      foreach (String elem in _LanguagePreferences) {
        writer.WriteField("LanguagePreferences", elem);
      }
      writer.EndArray("LanguagePreferences");
      // The cast reads the value of the nullable. The null check just before it is what stops it
      // throwing InvalidOperationException.
      if (_Ordering != null) writer.WriteField("Ordering", (int)_Ordering);
      if (_Direction != null) writer.WriteField("Direction", (int)_Direction);
      if (_TextFilter != null) writer.WriteField("TextFilter", _TextFilter);
      if (_RandomSeed != null) writer.WriteField("RandomSeed", (int)_RandomSeed);
      if (_UseLocalGenres != null) writer.WriteField("UseLocalGenres", (bool)_UseLocalGenres);
      if (_UseMetadataGenres != null) writer.WriteField("UseMetadataGenres", (bool)_UseMetadataGenres);
      // Each require list is written immediately before its exclude partner, so the writer always
      // sees the pair next to each other and in the same order.
      writer.BeginArray("RequireTags");
      foreach (String elem in _RequireTags) {
        writer.WriteField("RequireTags", elem);
      }
      writer.EndArray("RequireTags");
      writer.BeginArray("ExcludeTags");
      foreach (String elem in _ExcludeTags) {
        writer.WriteField("ExcludeTags", elem);
      }
      writer.EndArray("ExcludeTags");
      writer.BeginArray("RequireTagIds");
      foreach (Sooid elem in _RequireTagIds) {
        writer.WriteField("RequireTagIds", elem);
      }
      writer.EndArray("RequireTagIds");
      writer.BeginArray("ExcludeTagIds");
      foreach (Sooid elem in _ExcludeTagIds) {
        writer.WriteField("ExcludeTagIds", elem);
      }
      writer.EndArray("ExcludeTagIds");
      writer.BeginArray("RequireLocations");
      // Each Guid is passed to the writer's WriteField for that element type. Its textual form, if
      // any, is decided by the writer.
      foreach (Guid elem in _RequireLocations) {
        writer.WriteField("RequireLocations", elem);
      }
      writer.EndArray("RequireLocations");
      writer.BeginArray("ExcludeLocations");
      foreach (Guid elem in _ExcludeLocations) {
        writer.WriteField("ExcludeLocations", elem);
      }
      writer.EndArray("ExcludeLocations");
      writer.BeginArray("RequireDownloadedAlbumIds");
      foreach (Sooid elem in _RequireDownloadedAlbumIds) {
        writer.WriteField("RequireDownloadedAlbumIds", elem);
      }
      writer.EndArray("RequireDownloadedAlbumIds");
      writer.BeginArray("ExcludeDownloadedAlbumIds");
      foreach (Sooid elem in _ExcludeDownloadedAlbumIds) {
        writer.WriteField("ExcludeDownloadedAlbumIds", elem);
      }
      writer.EndArray("ExcludeDownloadedAlbumIds");
      // Mode members are written as the text of the enum value rather than as a number. A value
      // whose name is Messaging_Unknown is left out as though it were null. A value with no named
      // member formats as its digits and is written as that digit string.
      if (_GenresMode != null) {
        if (_GenresMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("GenresMode", _GenresMode.ToString());
        }
      }
      writer.BeginArray("RequireGenres");
      foreach (String elem in _RequireGenres) {
        writer.WriteField("RequireGenres", elem);
      }
      writer.EndArray("RequireGenres");
      writer.BeginArray("ExcludeGenres");
      foreach (String elem in _ExcludeGenres) {
        writer.WriteField("ExcludeGenres", elem);
      }
      writer.EndArray("ExcludeGenres");
      // LabelsMode follows the same rule and is written just before the label lists it goes with.
      if (_LabelsMode != null) {
        if (_LabelsMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("LabelsMode", _LabelsMode.ToString());
        }
      }
      writer.BeginArray("RequireLabels");
      foreach (String elem in _RequireLabels) {
        writer.WriteField("RequireLabels", elem);
      }
      writer.EndArray("RequireLabels");
      writer.BeginArray("ExcludeLabels");
      foreach (String elem in _ExcludeLabels) {
        writer.WriteField("ExcludeLabels", elem);
      }
      writer.EndArray("ExcludeLabels");
      if (_MainPerformersMode != null) {
        if (_MainPerformersMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("MainPerformersMode", _MainPerformersMode.ToString());
        }
      }
      writer.BeginArray("RequireMainPerformers");
      // Each byte[] is passed to the writer as the stored reference. Its current contents are what
      // get written, including any changes made by whoever still holds the array.
      foreach (byte[] elem in _RequireMainPerformers) {
        writer.WriteField("RequireMainPerformers", elem);
      }
      writer.EndArray("RequireMainPerformers");
      writer.BeginArray("ExcludeMainPerformers");
      foreach (byte[] elem in _ExcludeMainPerformers) {
        writer.WriteField("ExcludeMainPerformers", elem);
      }
      writer.EndArray("ExcludeMainPerformers");
      if (_PerformersMode != null) {
        if (_PerformersMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("PerformersMode", _PerformersMode.ToString());
        }
      }
      writer.BeginArray("RequirePerformers");
      foreach (byte[] elem in _RequirePerformers) {
        writer.WriteField("RequirePerformers", elem);
      }
      writer.EndArray("RequirePerformers");
      writer.BeginArray("ExcludePerformers");
      foreach (byte[] elem in _ExcludePerformers) {
        writer.WriteField("ExcludePerformers", elem);
      }
      writer.EndArray("ExcludePerformers");
      if (_ProductionMode != null) {
        if (_ProductionMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("ProductionMode", _ProductionMode.ToString());
        }
      }
      writer.BeginArray("RequireProduction");
      foreach (byte[] elem in _RequireProduction) {
        writer.WriteField("RequireProduction", elem);
      }
      writer.EndArray("RequireProduction");
      writer.BeginArray("ExcludeProduction");
      foreach (byte[] elem in _ExcludeProduction) {
        writer.WriteField("ExcludeProduction", elem);
      }
      writer.EndArray("ExcludeProduction");
      if (_ComposersMode != null) {
        if (_ComposersMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("ComposersMode", _ComposersMode.ToString());
        }
      }
      writer.BeginArray("RequireComposers");
      foreach (byte[] elem in _RequireComposers) {
        writer.WriteField("RequireComposers", elem);
      }
      writer.EndArray("RequireComposers");
      writer.BeginArray("ExcludeComposers");
      foreach (byte[] elem in _ExcludeComposers) {
        writer.WriteField("ExcludeComposers", elem);
      }
      writer.EndArray("ExcludeComposers");
      if (_ConductorsMode != null) {
        if (_ConductorsMode.ToString() != "Messaging_Unknown") {
          writer.WriteField("ConductorsMode", _ConductorsMode.ToString());
        }
      }
      writer.BeginArray("RequireConductors");
      foreach (byte[] elem in _RequireConductors) {
        writer.WriteField("RequireConductors", elem);
      }
      writer.EndArray("RequireConductors");
      writer.BeginArray("ExcludeConductors");
      foreach (byte[] elem in _ExcludeConductors) {
        writer.WriteField("ExcludeConductors", elem);
      }
      writer.EndArray("ExcludeConductors");
      // Each flag is written only when it is set, and a false value is still written. This keeps
      // "false" and "not given" distinct in the output.
      if (_RequireIsFavorite != null) writer.WriteField("RequireIsFavorite", (bool)_RequireIsFavorite);
      if (_ExcludeIsFavorite != null) writer.WriteField("ExcludeIsFavorite", (bool)_ExcludeIsFavorite);
      if (_RequireIsBanned != null) writer.WriteField("RequireIsBanned", (bool)_RequireIsBanned);
      if (_ExcludeIsBanned != null) writer.WriteField("ExcludeIsBanned", (bool)_ExcludeIsBanned);
      if (_RequireIsBannedTrack != null) writer.WriteField("RequireIsBannedTrack", (bool)_RequireIsBannedTrack);
      if (_ExcludeIsBannedTrack != null) writer.WriteField("ExcludeIsBannedTrack", (bool)_ExcludeIsBannedTrack);
      if (_RequireIsAvailableTrack != null) writer.WriteField("RequireIsAvailableTrack", (bool)_RequireIsAvailableTrack);
      if (_ExcludeIsAvailableTrack != null) writer.WriteField("ExcludeIsAvailableTrack", (bool)_ExcludeIsAvailableTrack);
      if (_RequireIsPick != null) writer.WriteField("RequireIsPick", (bool)_RequireIsPick);
      if (_ExcludeIsPick != null) writer.WriteField("ExcludeIsPick", (bool)_ExcludeIsPick);
      if (_RequireIsLive != null) writer.WriteField("RequireIsLive", (bool)_RequireIsLive);
      if (_ExcludeIsLive != null) writer.WriteField("ExcludeIsLive", (bool)_ExcludeIsLive);
      if (_RequireIsCompilation != null) writer.WriteField("RequireIsCompilation", (bool)_RequireIsCompilation);
      if (_ExcludeIsCompilation != null) writer.WriteField("ExcludeIsCompilation", (bool)_ExcludeIsCompilation);
      if (_RequireIsBootleg != null) writer.WriteField("RequireIsBootleg", (bool)_RequireIsBootleg);
      if (_ExcludeIsBootleg != null) writer.WriteField("ExcludeIsBootleg", (bool)_ExcludeIsBootleg);
      if (_RequireIsExportSupported != null) writer.WriteField("RequireIsExportSupported", (bool)_RequireIsExportSupported);
      if (_ExcludeIsExportSupported != null) writer.WriteField("ExcludeIsExportSupported", (bool)_ExcludeIsExportSupported);
      if (_RequireIsDownloadSupported != null) writer.WriteField("RequireIsDownloadSupported", (bool)_RequireIsDownloadSupported);
      if (_ExcludeIsDownloadSupported != null) writer.WriteField("ExcludeIsDownloadSupported", (bool)_ExcludeIsDownloadSupported);
      if (_RequireIsMQA != null) writer.WriteField("RequireIsMQA", (bool)_RequireIsMQA);
      if (_ExcludeIsMQA != null) writer.WriteField("ExcludeIsMQA", (bool)_ExcludeIsMQA);
      // Int lists are framed like the others, so an empty RequireRatings still produces its
      // BeginArray and EndArray.
      writer.BeginArray("RequireRatings");
      foreach (int elem in _RequireRatings) {
        writer.WriteField("RequireRatings", elem);
      }
      writer.EndArray("RequireRatings");
      writer.BeginArray("ExcludeRatings");
      foreach (int elem in _ExcludeRatings) {
        writer.WriteField("ExcludeRatings", elem);
      }
      writer.EndArray("ExcludeRatings");
      writer.BeginArray("RequireTypes");
      foreach (int elem in _RequireTypes) {
        writer.WriteField("RequireTypes", elem);
      }
      writer.EndArray("RequireTypes");
      writer.BeginArray("ExcludeTypes");
      foreach (int elem in _ExcludeTypes) {
        writer.WriteField("ExcludeTypes", elem);
      }
      writer.EndArray("ExcludeTypes");
      // Count bounds are written one by one. A Min can appear without its Max, and the reverse.
      if (_MinImageCount != null) writer.WriteField("MinImageCount", (int)_MinImageCount);
      if (_MaxImageCount != null) writer.WriteField("MaxImageCount", (int)_MaxImageCount);
      if (_MinMediaCount != null) writer.WriteField("MinMediaCount", (int)_MinMediaCount);
      if (_MaxMediaCount != null) writer.WriteField("MaxMediaCount", (int)_MaxMediaCount);
      if (_MinTrackCount != null) writer.WriteField("MinTrackCount", (int)_MinTrackCount);
      if (_MaxTrackCount != null) writer.WriteField("MaxTrackCount", (int)_MaxTrackCount);
      if (_RequirePlayedInLastNDays != null) writer.WriteField("RequirePlayedInLastNDays", (int)_RequirePlayedInLastNDays);
      if (_ExcludePlayedInLastNDays != null) writer.WriteField("ExcludePlayedInLastNDays", (int)_ExcludePlayedInLastNDays);
      if (_RequireImportedInLastNDays != null) writer.WriteField("RequireImportedInLastNDays", (int)_RequireImportedInLastNDays);
      if (_ExcludeImportedInLastNDays != null) writer.WriteField("ExcludeImportedInLastNDays", (int)_ExcludeImportedInLastNDays);
      if (_RequireInTheMostPlayedN != null) writer.WriteField("RequireInTheMostPlayedN", (int)_RequireInTheMostPlayedN);
      if (_ExcludeInTheMostPlayedN != null) writer.WriteField("ExcludeInTheMostPlayedN", (int)_ExcludeInTheMostPlayedN);
      // Date bounds are written next to InvertDateRange and the HasDate flags, in the same order
      // in which the class declares them.
      if (_MinDate != null) writer.WriteField("MinDate", (int)_MinDate);
      if (_MaxDate != null) writer.WriteField("MaxDate", (int)_MaxDate);
      if (_InvertDateRange != null) writer.WriteField("InvertDateRange", (bool)_InvertDateRange);
      if (_RequireHasDate != null) writer.WriteField("RequireHasDate", (bool)_RequireHasDate);
      if (_ExcludeHasDate != null) writer.WriteField("ExcludeHasDate", (bool)_ExcludeHasDate);
      if (_MinImportDate != null) writer.WriteField("MinImportDate", (int)_MinImportDate);
      if (_MaxImportDate != null) writer.WriteField("MaxImportDate", (int)_MaxImportDate);
      if (_InvertImportDateRange != null) writer.WriteField("InvertImportDateRange", (bool)_InvertImportDateRange);
      if (_IncludeHidden != null) writer.WriteField("IncludeHidden", (bool)_IncludeHidden);
      // SimilarToAlbums is framed as an array even when no album is given.
      writer.BeginArray("SimilarToAlbums");
      foreach (byte[] elem in _SimilarToAlbums) {
        writer.WriteField("SimilarToAlbums", elem);
      }
      writer.EndArray("SimilarToAlbums");
      writer.BeginArray("RequireSampleRates");
      foreach (int elem in _RequireSampleRates) {
        writer.WriteField("RequireSampleRates", elem);
      }
      writer.EndArray("RequireSampleRates");
      writer.BeginArray("ExcludeSampleRates");
      foreach (int elem in _ExcludeSampleRates) {
        writer.WriteField("ExcludeSampleRates", elem);
      }
      writer.EndArray("ExcludeSampleRates");
      if (_MinLossyBitRate != null) writer.WriteField("MinLossyBitRate", (int)_MinLossyBitRate);
      if (_MaxLossyBitRate != null) writer.WriteField("MaxLossyBitRate", (int)_MaxLossyBitRate);
      // Loudness bounds go to the writer as doubles, unlike the int bounds around them.
      if (_MinLoudnessRange != null) writer.WriteField("MinLoudnessRange", (double)_MinLoudnessRange);
      if (_MaxLoudnessRange != null) writer.WriteField("MaxLoudnessRange", (double)_MaxLoudnessRange);
      writer.BeginArray("RequireBitsPerSample");
      foreach (int elem in _RequireBitsPerSample) {
        writer.WriteField("RequireBitsPerSample", elem);
      }
      writer.EndArray("RequireBitsPerSample");
      writer.BeginArray("ExcludeBitsPerSample");
      foreach (int elem in _ExcludeBitsPerSample) {
        writer.WriteField("ExcludeBitsPerSample", elem);
      }
      writer.EndArray("ExcludeBitsPerSample");
      writer.BeginArray("RequireChannelLayout");
      foreach (String elem in _RequireChannelLayout) {
        writer.WriteField("RequireChannelLayout", elem);
      }
      writer.EndArray("RequireChannelLayout");
      writer.BeginArray("ExcludeChannelLayout");
      foreach (String elem in _ExcludeChannelLayout) {
        writer.WriteField("ExcludeChannelLayout", elem);
      }
      writer.EndArray("ExcludeChannelLayout");
      writer.BeginArray("RequireFileFormats");
      foreach (int elem in _RequireFileFormats) {
        writer.WriteField("RequireFileFormats", elem);
      }
      writer.EndArray("RequireFileFormats");
      writer.BeginArray("ExcludeFileFormats");
      foreach (int elem in _ExcludeFileFormats) {
        writer.WriteField("ExcludeFileFormats", elem);
      }
      writer.EndArray("ExcludeFileFormats");
      writer.BeginArray("RequireMainImageSizes");
      foreach (int elem in _RequireMainImageSizes) {
        writer.WriteField("RequireMainImageSizes", elem);
      }
      writer.EndArray("RequireMainImageSizes");
      writer.BeginArray("ExcludeMainImageSizes");
      foreach (int elem in _ExcludeMainImageSizes) {
        writer.WriteField("ExcludeMainImageSizes", elem);
      }
      writer.EndArray("ExcludeMainImageSizes");
      // The remaining flags follow the same write-if-set rule. RequireDuplicates and RequireHidden
      // are written alone because they have no exclude partner.
      if (_RequireHasMainImage != null) writer.WriteField("RequireHasMainImage", (bool)_RequireHasMainImage);
      if (_ExcludeHasMainImage != null) writer.WriteField("ExcludeHasMainImage", (bool)_ExcludeHasMainImage);
      if (_RequireIsIdentified != null) writer.WriteField("RequireIsIdentified", (bool)_RequireIsIdentified);
      if (_ExcludeIsIdentified != null) writer.WriteField("ExcludeIsIdentified", (bool)_ExcludeIsIdentified);
      if (_RequireMultipleFileFormats != null) writer.WriteField("RequireMultipleFileFormats", (bool)_RequireMultipleFileFormats);
      if (_ExcludeMultipleFileFormats != null) writer.WriteField("ExcludeMultipleFileFormats", (bool)_ExcludeMultipleFileFormats);
      if (_RequireHasCorruptTracks != null) writer.WriteField("RequireHasCorruptTracks", (bool)_RequireHasCorruptTracks);
      if (_ExcludeHasCorruptTracks != null) writer.WriteField("ExcludeHasCorruptTracks", (bool)_ExcludeHasCorruptTracks);
      if (_RequireDuplicates != null) writer.WriteField("RequireDuplicates", (bool)_RequireDuplicates);
      if (_RequireHidden != null) writer.WriteField("RequireHidden", (bool)_RequireHidden);
      if (_RequireHasReview != null) writer.WriteField("RequireHasReview", (bool)_RequireHasReview);
      if (_ExcludeHasReview != null) writer.WriteField("ExcludeHasReview", (bool)_ExcludeHasReview);
      if (_RequireHasGenres != null) writer.WriteField("RequireHasGenres", (bool)_RequireHasGenres);
      if (_ExcludeHasGenres != null) writer.WriteField("ExcludeHasGenres", (bool)_ExcludeHasGenres);
      if (_RequireContiguousTracks != null) writer.WriteField("RequireContiguousTracks", (bool)_RequireContiguousTracks);
      if (_ExcludeContiguousTracks != null) writer.WriteField("ExcludeContiguousTracks", (bool)_ExcludeContiguousTracks);
      if (_RequireHasBackCover != null) writer.WriteField("RequireHasBackCover", (bool)_RequireHasBackCover);
      if (_ExcludeHasBackCover != null) writer.WriteField("ExcludeHasBackCover", (bool)_ExcludeHasBackCover);
      if (_RequireHasLinerNotes != null) writer.WriteField("RequireHasLinerNotes", (bool)_RequireHasLinerNotes);
      if (_ExcludeHasLinerNotes != null) writer.WriteField("ExcludeHasLinerNotes", (bool)_ExcludeHasLinerNotes);
      if (_RequireHasAdditionalImages != null) writer.WriteField("RequireHasAdditionalImages", (bool)_RequireHasAdditionalImages);
      if (_ExcludeHasAdditionalImages != null) writer.WriteField("ExcludeHasAdditionalImages", (bool)_ExcludeHasAdditionalImages);
      if (_RequireHasPdf != null) writer.WriteField("RequireHasPdf", (bool)_RequireHasPdf);
      if (_ExcludeHasPdf != null) writer.WriteField("ExcludeHasPdf", (bool)_ExcludeHasPdf);
      // Dynamic fields are written last, after every named field, so the fixed layout always comes
      // first and any extra fields follow. When nothing unknown was ever set, this line writes
      // nothing.
      if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
    }
    
    ///<summary>
    /// Induce the field to be created as a DynamicMessage and return the value. If
    /// it is already created as some other subtype of IMessage, once you call this method,
    /// you must use this accessor to retrieve its value.
    ///</summary>
    public IMessage MakeObjectField(string name)
    {
      // Creates the dynamic store on demand, then hands the name to the store's own
      // MakeObjectField. The returned message belongs to that store, which Serialize, Clone and
      // Clear handle as a whole.
      if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
      return _dynamicmessage.MakeObjectField(name);
    }
    
    ///<summary>
    /// Validate bits in a message. Throws a FormatException if we
    /// find out we aren't ready.
    ///</summary>
    public void Validate(string prefix)
    {
      // Only bit 0x1 is tested, so Version is the sole required member and every other field may
      // be absent. With prefix "query", a missing Version raises FormatException with text naming
      // "query/Version". A Version of 0 set through the property still counts as present, because
      // the bit records the assignment, not the value.
      if ((_setFlag0 & 0x1) != 0x1) {
         throw new FormatException(String.Format("Non-nullable field {0}/Version is missing", prefix));
      }
    }
    
    ///<summary>
    /// Clears all fields to their default values.
    ///</summary>
    public void Clear()
    {
      // Writes the backing field rather than the property, so _setFlag0 is left unchanged. A
      // message whose Version was set keeps passing Validate after Clear, and one that never had
      // it set still fails.
      this._Version = 0;
      // Scalar members are reset through their setters, which track nothing, so setting them to
      // null has no effect beyond the field itself.
      this.UiLanguage = null;
      // Lists are emptied in place rather than replaced. Any IList a caller obtained from a getter
      // before Clear is the same object and is now empty too.
      this.LanguagePreferences.Clear();
      this.Ordering = null;
      this.Direction = null;
      this.TextFilter = null;
      this.RandomSeed = null;
      this.UseLocalGenres = null;
      this.UseMetadataGenres = null;
      this.RequireTags.Clear();
      this.ExcludeTags.Clear();
      this.RequireTagIds.Clear();
      this.ExcludeTagIds.Clear();
      this.RequireLocations.Clear();
      this.ExcludeLocations.Clear();
      this.RequireDownloadedAlbumIds.Clear();
      this.ExcludeDownloadedAlbumIds.Clear();
      // Mode members return to null, the state that Serialize skips entirely.
      this.GenresMode = null;
      this.RequireGenres.Clear();
      this.ExcludeGenres.Clear();
      this.LabelsMode = null;
      this.RequireLabels.Clear();
      this.ExcludeLabels.Clear();
      this.MainPerformersMode = null;
      this.RequireMainPerformers.Clear();
      this.ExcludeMainPerformers.Clear();
      this.PerformersMode = null;
      this.RequirePerformers.Clear();
      this.ExcludePerformers.Clear();
      this.ProductionMode = null;
      this.RequireProduction.Clear();
      this.ExcludeProduction.Clear();
      this.ComposersMode = null;
      this.RequireComposers.Clear();
      this.ExcludeComposers.Clear();
      this.ConductorsMode = null;
      this.RequireConductors.Clear();
      this.ExcludeConductors.Clear();
      // Every flag is reset to null, meaning "not given", rather than to false.
      this.RequireIsFavorite = null;
      this.ExcludeIsFavorite = null;
      this.RequireIsBanned = null;
      this.ExcludeIsBanned = null;
      this.RequireIsBannedTrack = null;
      this.ExcludeIsBannedTrack = null;
      this.RequireIsAvailableTrack = null;
      this.ExcludeIsAvailableTrack = null;
      this.RequireIsPick = null;
      this.ExcludeIsPick = null;
      this.RequireIsLive = null;
      this.ExcludeIsLive = null;
      this.RequireIsCompilation = null;
      this.ExcludeIsCompilation = null;
      this.RequireIsBootleg = null;
      this.ExcludeIsBootleg = null;
      this.RequireIsExportSupported = null;
      this.ExcludeIsExportSupported = null;
      this.RequireIsDownloadSupported = null;
      this.ExcludeIsDownloadSupported = null;
      this.RequireIsMQA = null;
      this.ExcludeIsMQA = null;
      this.RequireRatings.Clear();
      this.ExcludeRatings.Clear();
      this.RequireTypes.Clear();
      this.ExcludeTypes.Clear();
      // Bounds return to null, so a cleared message writes no Min or Max fields.
      this.MinImageCount = null;
      this.MaxImageCount = null;
      this.MinMediaCount = null;
      this.MaxMediaCount = null;
      this.MinTrackCount = null;
      this.MaxTrackCount = null;
      this.RequirePlayedInLastNDays = null;
      this.ExcludePlayedInLastNDays = null;
      this.RequireImportedInLastNDays = null;
      this.ExcludeImportedInLastNDays = null;
      this.RequireInTheMostPlayedN = null;
      this.ExcludeInTheMostPlayedN = null;
      this.MinDate = null;
      this.MaxDate = null;
      this.InvertDateRange = null;
      this.RequireHasDate = null;
      this.ExcludeHasDate = null;
      this.MinImportDate = null;
      this.MaxImportDate = null;
      this.InvertImportDateRange = null;
      this.IncludeHidden = null;
      // SimilarToAlbums and the format lists are emptied in place like the other lists. Arrays
      // still held elsewhere are not touched.
      this.SimilarToAlbums.Clear();
      this.RequireSampleRates.Clear();
      this.ExcludeSampleRates.Clear();
      this.MinLossyBitRate = null;
      this.MaxLossyBitRate = null;
      this.MinLoudnessRange = null;
      this.MaxLoudnessRange = null;
      this.RequireBitsPerSample.Clear();
      this.ExcludeBitsPerSample.Clear();
      this.RequireChannelLayout.Clear();
      this.ExcludeChannelLayout.Clear();
      this.RequireFileFormats.Clear();
      this.ExcludeFileFormats.Clear();
      this.RequireMainImageSizes.Clear();
      this.ExcludeMainImageSizes.Clear();
      this.RequireHasMainImage = null;
      this.ExcludeHasMainImage = null;
      this.RequireIsIdentified = null;
      this.ExcludeIsIdentified = null;
      this.RequireMultipleFileFormats = null;
      this.ExcludeMultipleFileFormats = null;
      this.RequireHasCorruptTracks = null;
      this.ExcludeHasCorruptTracks = null;
      this.RequireDuplicates = null;
      this.RequireHidden = null;
      this.RequireHasReview = null;
      this.ExcludeHasReview = null;
      this.RequireHasGenres = null;
      this.ExcludeHasGenres = null;
      this.RequireContiguousTracks = null;
      this.ExcludeContiguousTracks = null;
      this.RequireHasBackCover = null;
      this.ExcludeHasBackCover = null;
      this.RequireHasLinerNotes = null;
      this.ExcludeHasLinerNotes = null;
      this.RequireHasAdditionalImages = null;
      this.ExcludeHasAdditionalImages = null;
      this.RequireHasPdf = null;
      this.ExcludeHasPdf = null;
      // Dropping the store discards every field that arrived under an unknown name and any nested
      // message from MakeObjectField. The next unknown SetField call or MakeObjectField call
      // creates a new store.
      this._dynamicmessage = null;
    }
  }
  
}
