/*
 * Holds the filter, sort and language settings for a query over musical works and moves them
 * through the Messaging layer as a message. A reader fills an instance by calling SetField once
 * per scalar value and once per list element, or MakeObjectField for nested objects. Names it does
 * not recognise go to a lazily created DynamicMessage, so they survive Clone and are written again
 * by Serialize. Serialize writes the typed fields in a fixed order and then the dynamic fields.
 * Version is the only required field: its setter records a presence bit that Validate checks.
 */
using System;
using System.Collections.Generic;
using Messaging;
namespace MusicQuery{
  /// <summary>
  /// Most criteria are nullable scalars or strings where null means "not given", and Serialize
  /// leaves those out. The Require/Exclude lists are always non-null and are always written, even
  /// when empty.
  /// </summary>
  public class WorkCriteria: IMessage, System.ICloneable {
    /// <summary>
    /// Every list field starts as a new empty list and every other field keeps its default, so a
    /// new instance has Version 0 and no presence bit; Validate fails until Version is assigned.
    /// </summary>
    public WorkCriteria(){}
    /// <summary>
    /// Returns the single static instance held by Singleton instead of creating a new one. Every
    /// caller gets the same mutable object, so a change made through it is seen by every later
    /// caller of Empty.
    /// </summary>
    public static WorkCriteria Empty {
      get {
        return Singleton.Instance;
      }
    }
    /// <summary>
    /// Uses the runtime type, so it gives "MusicQuery.WorkCriteria" for this class and the derived
    /// type's full name for an instance of a subclass.
    /// </summary>
    public string MessageTypeName {
      get  {
        return GetType().FullName;
      }
    }
    /// <summary>
    /// The only non-nullable field. Assigning it, even to 0, is what makes Validate pass, because
    /// the setter records that a value was given.
    /// </summary>
    public int Version {
      get {
        return _Version;
      }
      set {
        _Version = value;
        // Bit 0 of _setFlag0 (value 1) means "Version was assigned". Validate tests this bit, not
        // the value of _Version.
        _setFlag0 |= (uint)1;
      }
    }
    public string UiLanguage {
      get {
        return _UiLanguage;
      }
      set {
        _UiLanguage = value;
      }
    }
    /// <summary>
    /// The getter returns the live list, so callers and Clone add to it directly. SetField also
    /// appends here one string at a time.
    /// </summary>
    public IList<string> LanguagePreferences {
      get {
        return _LanguagePreferences;
      }
      set {
        // Copies the given sequence into a new list, so later changes to the caller's collection
        // do not reach this object. Passing null makes the List constructor throw
        // ArgumentNullException, and the field is left as it was.
        _LanguagePreferences = new List<string>(value);
      }
    }
    public Nullable<int> Ordering {
      get {
        return _Ordering;
      }
      set {
        _Ordering = value;
      }
    }
    public Nullable<int> Direction {
      get {
        return _Direction;
      }
      set {
        _Direction = value;
      }
    }
    public Nullable<bool> IncludeUninterestingWorks {
      get {
        return _IncludeUninterestingWorks;
      }
      set {
        _IncludeUninterestingWorks = value;
      }
    }
    /// <summary>
    /// Null means no free-text filter. Serialize writes the field only when it is non-null, so an
    /// empty string is still sent while null is not.
    /// </summary>
    public string TextFilter {
      get {
        return _TextFilter;
      }
      set {
        _TextFilter = value;
      }
    }
    public string WorkTitleTextFilter {
      get {
        return _WorkTitleTextFilter;
      }
      set {
        _WorkTitleTextFilter = value;
      }
    }
    public string WorkComposerTextFilter {
      get {
        return _WorkComposerTextFilter;
      }
      set {
        _WorkComposerTextFilter = value;
      }
    }
    public string WorkPeriodTextFilter {
      get {
        return _WorkPeriodTextFilter;
      }
      set {
        _WorkPeriodTextFilter = value;
      }
    }
    public string WorkFormTextFilter {
      get {
        return _WorkFormTextFilter;
      }
      set {
        _WorkFormTextFilter = value;
      }
    }
    public string WorkInstrumentationTextFilter {
      get {
        return _WorkInstrumentationTextFilter;
      }
      set {
        _WorkInstrumentationTextFilter = value;
      }
    }
    public Nullable<bool> RequireHasClassicalComposer {
      get {
        return _RequireHasClassicalComposer;
      }
      set {
        _RequireHasClassicalComposer = value;
      }
    }
    public Nullable<bool> ExcludeHasClassicalComposer {
      get {
        return _ExcludeHasClassicalComposer;
      }
      set {
        _ExcludeHasClassicalComposer = value;
      }
    }
    /// <summary>
    /// Each of the five CriteriaMode fields is written by its enum member name. Serialize skips a
    /// mode whose name is "Messaging_Unknown", just as it skips a null mode.
    /// </summary>
    public Nullable<CriteriaMode> ComposersMode {
      get {
        return _ComposersMode;
      }
      set {
        _ComposersMode = value;
      }
    }
    /// <summary>
    /// Each element is a raw byte array. The list setter and Clone copy only the array references,
    /// so two instances can share the same arrays.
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
    /// Uses the same copying as RequireComposers: a new list is made, but the byte arrays inside it
    /// are the caller's own objects.
    /// </summary>
    public IList<byte[]> ExcludeComposers {
      get {
        return _ExcludeComposers;
      }
      set {
        _ExcludeComposers = new List<byte[]>(value);
      }
    }
    public Nullable<CriteriaMode> PeriodsMode {
      get {
        return _PeriodsMode;
      }
      set {
        _PeriodsMode = value;
      }
    }
    public IList<string> RequirePeriods {
      get {
        return _RequirePeriods;
      }
      set {
        _RequirePeriods = new List<string>(value);
      }
    }
    public IList<string> ExcludePeriods {
      get {
        return _ExcludePeriods;
      }
      set {
        _ExcludePeriods = new List<string>(value);
      }
    }
    public Nullable<CriteriaMode> GenresMode {
      get {
        return _GenresMode;
      }
      set {
        _GenresMode = value;
      }
    }
    public IList<string> RequireGenres {
      get {
        return _RequireGenres;
      }
      set {
        _RequireGenres = new List<string>(value);
      }
    }
    public IList<string> ExcludeGenres {
      get {
        return _ExcludeGenres;
      }
      set {
        _ExcludeGenres = new List<string>(value);
      }
    }
    public Nullable<CriteriaMode> FormsMode {
      get {
        return _FormsMode;
      }
      set {
        _FormsMode = value;
      }
    }
    public IList<string> RequireForms {
      get {
        return _RequireForms;
      }
      set {
        _RequireForms = new List<string>(value);
      }
    }
    public IList<string> ExcludeForms {
      get {
        return _ExcludeForms;
      }
      set {
        _ExcludeForms = new List<string>(value);
      }
    }
    public Nullable<CriteriaMode> InstrumentationsMode {
      get {
        return _InstrumentationsMode;
      }
      set {
        _InstrumentationsMode = value;
      }
    }
    public IList<string> RequireInstrumentations {
      get {
        return _RequireInstrumentations;
      }
      set {
        _RequireInstrumentations = new List<string>(value);
      }
    }
    public IList<string> ExcludeInstrumentations {
      get {
        return _ExcludeInstrumentations;
      }
      set {
        _ExcludeInstrumentations = new List<string>(value);
      }
    }
    public IList<string> RequireWorkTypes {
      get {
        return _RequireWorkTypes;
      }
      set {
        _RequireWorkTypes = new List<string>(value);
      }
    }
    public IList<string> ExcludeWorkTypes {
      get {
        return _ExcludeWorkTypes;
      }
      set {
        _ExcludeWorkTypes = new List<string>(value);
      }
    }
    public IList<string> RequireTags {
      get {
        return _RequireTags;
      }
      set {
        _RequireTags = new List<string>(value);
      }
    }
    public IList<string> ExcludeTags {
      get {
        return _ExcludeTags;
      }
      set {
        _ExcludeTags = new List<string>(value);
      }
    }
    /// <summary>
    /// Tag ids as Sooid values are kept apart from the string RequireTags list. Each list is
    /// filled, cloned, serialized and cleared separately.
    /// </summary>
    public IList<Sooid> RequireTagIds {
      get {
        return _RequireTagIds;
      }
      set {
        _RequireTagIds = new List<Sooid>(value);
      }
    }
    public IList<Sooid> ExcludeTagIds {
      get {
        return _ExcludeTagIds;
      }
      set {
        _ExcludeTagIds = new List<Sooid>(value);
      }
    }
    /// <summary>
    /// Locations are Guids. Guid is a value type, so each copy into this list or a clone holds its
    /// own value.
    /// </summary>
    public IList<Guid> RequireLocations {
      get {
        return _RequireLocations;
      }
      set {
        _RequireLocations = new List<Guid>(value);
      }
    }
    public IList<Guid> ExcludeLocations {
      get {
        return _ExcludeLocations;
      }
      set {
        _ExcludeLocations = new List<Guid>(value);
      }
    }
    public Nullable<bool> RequireIsFavorite {
      get {
        return _RequireIsFavorite;
      }
      set {
        _RequireIsFavorite = value;
      }
    }
    public Nullable<bool> ExcludeIsFavorite {
      get {
        return _ExcludeIsFavorite;
      }
      set {
        _ExcludeIsFavorite = value;
      }
    }
    public Nullable<bool> RequireIsBanned {
      get {
        return _RequireIsBanned;
      }
      set {
        _RequireIsBanned = value;
      }
    }
    public Nullable<bool> ExcludeIsBanned {
      get {
        return _ExcludeIsBanned;
      }
      set {
        _ExcludeIsBanned = value;
      }
    }
    /// <summary>
    /// This class never compares the Min and Max bounds, so any pair can be stored and sent,
    /// including Min greater than Max. Either bound may also be left null.
    /// </summary>
    public Nullable<int> MinPerformanceCount {
      get {
        return _MinPerformanceCount;
      }
      set {
        _MinPerformanceCount = value;
      }
    }
    public Nullable<int> MaxPerformanceCount {
      get {
        return _MaxPerformanceCount;
      }
      set {
        _MaxPerformanceCount = value;
      }
    }
    public Nullable<bool> RequireHasDescription {
      get {
        return _RequireHasDescription;
      }
      set {
        _RequireHasDescription = value;
      }
    }
    public Nullable<bool> ExcludeHasDescription {
      get {
        return _ExcludeHasDescription;
      }
      set {
        _ExcludeHasDescription = value;
      }
    }
    /// <summary>
    /// Stored and serialized as plain ints, together with InvertCompositionDateRange. Whatever
    /// these values mean is decided by whoever reads the message, not by this class.
    /// </summary>
    public Nullable<int> MinCompositionDate {
      get {
        return _MinCompositionDate;
      }
      set {
        _MinCompositionDate = value;
      }
    }
    public Nullable<int> MaxCompositionDate {
      get {
        return _MaxCompositionDate;
      }
      set {
        _MaxCompositionDate = value;
      }
    }
    public Nullable<bool> InvertCompositionDateRange {
      get {
        return _InvertCompositionDateRange;
      }
      set {
        _InvertCompositionDateRange = value;
      }
    }
    /// <summary>
    /// There is a RequireHidden and an IncludeHidden field but no ExcludeHidden field. SetField,
    /// Clone, Serialize and Clear each handle exactly these two.
    /// </summary>
    public Nullable<bool> RequireHidden {
      get {
        return _RequireHidden;
      }
      set {
        _RequireHidden = value;
      }
    }
    public Nullable<bool> IncludeHidden {
      get {
        return _IncludeHidden;
      }
      set {
        _IncludeHidden = value;
      }
    }
    /// <summary>
    /// All list-valued fields are created with the object and are never set to null by any code in
    /// this class. That is why SetField, Clone, Serialize and Clear call them without null checks.
    /// </summary>
    private List<string> _LanguagePreferences = new List<string>();
    private List<byte[]> _RequireComposers = new List<byte[]>();
    private List<byte[]> _ExcludeComposers = new List<byte[]>();
    private List<string> _RequirePeriods = new List<string>();
    private List<string> _ExcludePeriods = new List<string>();
    private List<string> _RequireGenres = new List<string>();
    private List<string> _ExcludeGenres = new List<string>();
    private List<string> _RequireForms = new List<string>();
    private List<string> _ExcludeForms = new List<string>();
    private List<string> _RequireInstrumentations = new List<string>();
    private List<string> _ExcludeInstrumentations = new List<string>();
    private List<string> _RequireWorkTypes = new List<string>();
    private List<string> _ExcludeWorkTypes = new List<string>();
    private List<string> _RequireTags = new List<string>();
    private List<string> _ExcludeTags = new List<string>();
    private List<Sooid> _RequireTagIds = new List<Sooid>();
    private List<Sooid> _ExcludeTagIds = new List<Sooid>();
    private List<Guid> _RequireLocations = new List<Guid>();
    private List<Guid> _ExcludeLocations = new List<Guid>();
    /// <summary>
    /// Hands the message to StringMessageWriter so that log output uses the messaging layer's own
    /// text format.
    /// </summary>
    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    /// <summary>
    /// Called by a reader once for each incoming value. Scalar names overwrite the stored value,
    /// while list names append one element per call, so an array of three genres needs three calls
    /// with "RequireGenres". Any name not matched below, including one whose first letter matches,
    /// goes to the dynamic message.
    /// </summary>
    public void SetField(string name, object value) {
      // Switching on the first character first means most names are compared against only a few
      // candidates. A null name throws NullReferenceException here, and an empty name throws
      // IndexOutOfRangeException.
      char c0 = name[0];
      if (('V' == c0)) {
        if ((name == "Version")) {
          // An unboxing cast, so value must be a boxed int. A boxed long or short makes this throw
          // InvalidCastException, and the same holds for every bool, string, Sooid and Guid cast
          // below.
          int val = (int)value;
          Version = val;
          return;
        }
      }
      if (('U' == c0)) {
        if ((name == "UiLanguage")) {
          string val = (string)value;
          UiLanguage = val;
          return;
        }
      }
      if (('L' == c0)) {
        if ((name == "LanguagePreferences")) {
          // Appends to the backing list and does not go through the property setter, so earlier
          // elements stay. Two calls with "en" and "de" leave the list as ["en", "de"].
          string val = (string)value;
          _LanguagePreferences.Add(val);
          return;
        }
      }
      if (('O' == c0)) {
        if ((name == "Ordering")) {
          int val = (int)value;
          Ordering = val;
          return;
        }
      }
      if (('D' == c0)) {
        if ((name == "Direction")) {
          int val = (int)value;
          Direction = val;
          return;
        }
      }
      // Four names share the letter 'I'. An unknown name such as "IncludeSomething" fails all four
      // tests and falls through to the dynamic message at the end.
      if (('I' == c0)) {
        if ((name == "IncludeUninterestingWorks")) {
          bool val = (bool)value;
          IncludeUninterestingWorks = val;
          return;
        }
        if ((name == "InstrumentationsMode")) {
          // The raw value and the target enum type go to EnumHelper together with _dynamicmessage
          // by reference, so that call can create or replace the dynamic message. The result is
          // cast and stored as a nullable mode.
          CriteriaMode val = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof (CriteriaMode), value, ref _dynamicmessage);
          InstrumentationsMode = val;
          return;
        }
        if ((name == "InvertCompositionDateRange")) {
          bool val = (bool)value;
          InvertCompositionDateRange = val;
          return;
        }
        if ((name == "IncludeHidden")) {
          bool val = (bool)value;
          IncludeHidden = val;
          return;
        }
      }
      if (('T' == c0)) {
        if ((name == "TextFilter")) {
          string val = (string)value;
          TextFilter = val;
          return;
        }
      }
      if (('W' == c0)) {
        if ((name == "WorkTitleTextFilter")) {
          string val = (string)value;
          WorkTitleTextFilter = val;
          return;
        }
        if ((name == "WorkComposerTextFilter")) {
          string val = (string)value;
          WorkComposerTextFilter = val;
          return;
        }
        if ((name == "WorkPeriodTextFilter")) {
          string val = (string)value;
          WorkPeriodTextFilter = val;
          return;
        }
        if ((name == "WorkFormTextFilter")) {
          string val = (string)value;
          WorkFormTextFilter = val;
          return;
        }
        if ((name == "WorkInstrumentationTextFilter")) {
          string val = (string)value;
          WorkInstrumentationTextFilter = val;
          return;
        }
      }
      if (('R' == c0)) {
        if ((name == "RequireHasClassicalComposer")) {
          bool val = (bool)value;
          RequireHasClassicalComposer = val;
          return;
        }
        if ((name == "RequireComposers")) {
          // The byte array is stored as given, not copied, so the caller must not change it
          // afterwards if the criteria should stay the same.
          byte[] val = (byte[])value;
          _RequireComposers.Add(val);
          return;
        }
        if ((name == "RequirePeriods")) {
          string val = (string)value;
          _RequirePeriods.Add(val);
          return;
        }
        if ((name == "RequireGenres")) {
          string val = (string)value;
          _RequireGenres.Add(val);
          return;
        }
        if ((name == "RequireForms")) {
          string val = (string)value;
          _RequireForms.Add(val);
          return;
        }
        if ((name == "RequireInstrumentations")) {
          string val = (string)value;
          _RequireInstrumentations.Add(val);
          return;
        }
        if ((name == "RequireWorkTypes")) {
          string val = (string)value;
          _RequireWorkTypes.Add(val);
          return;
        }
        if ((name == "RequireTags")) {
          string val = (string)value;
          _RequireTags.Add(val);
          return;
        }
        if ((name == "RequireTagIds")) {
          // Unboxed as Sooid, so the value must already be of that exact type. A string form of
          // the id would fail this cast.
          Sooid val = (Sooid)value;
          _RequireTagIds.Add(val);
          return;
        }
        if ((name == "RequireLocations")) {
          Guid val = (Guid)value;
          _RequireLocations.Add(val);
          return;
        }
        if ((name == "RequireIsFavorite")) {
          bool val = (bool)value;
          RequireIsFavorite = val;
          return;
        }
        if ((name == "RequireIsBanned")) {
          bool val = (bool)value;
          RequireIsBanned = val;
          return;
        }
        if ((name == "RequireHasDescription")) {
          bool val = (bool)value;
          RequireHasDescription = val;
          return;
        }
        if ((name == "RequireHidden")) {
          bool val = (bool)value;
          RequireHidden = val;
          return;
        }
      }
      if (('E' == c0)) {
        if ((name == "ExcludeHasClassicalComposer")) {
          bool val = (bool)value;
          ExcludeHasClassicalComposer = val;
          return;
        }
        if ((name == "ExcludeComposers")) {
          byte[] val = (byte[])value;
          _ExcludeComposers.Add(val);
          return;
        }
        if ((name == "ExcludePeriods")) {
          string val = (string)value;
          _ExcludePeriods.Add(val);
          return;
        }
        if ((name == "ExcludeGenres")) {
          string val = (string)value;
          _ExcludeGenres.Add(val);
          return;
        }
        if ((name == "ExcludeForms")) {
          string val = (string)value;
          _ExcludeForms.Add(val);
          return;
        }
        if ((name == "ExcludeInstrumentations")) {
          string val = (string)value;
          _ExcludeInstrumentations.Add(val);
          return;
        }
        if ((name == "ExcludeWorkTypes")) {
          string val = (string)value;
          _ExcludeWorkTypes.Add(val);
          return;
        }
        if ((name == "ExcludeTags")) {
          string val = (string)value;
          _ExcludeTags.Add(val);
          return;
        }
        if ((name == "ExcludeTagIds")) {
          Sooid val = (Sooid)value;
          _ExcludeTagIds.Add(val);
          return;
        }
        if ((name == "ExcludeLocations")) {
          Guid val = (Guid)value;
          _ExcludeLocations.Add(val);
          return;
        }
        if ((name == "ExcludeIsFavorite")) {
          bool val = (bool)value;
          ExcludeIsFavorite = val;
          return;
        }
        if ((name == "ExcludeIsBanned")) {
          bool val = (bool)value;
          ExcludeIsBanned = val;
          return;
        }
        if ((name == "ExcludeHasDescription")) {
          bool val = (bool)value;
          ExcludeHasDescription = val;
          return;
        }
      }
      if (('C' == c0)) {
        if ((name == "ComposersMode")) {
          CriteriaMode val = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof (CriteriaMode), value, ref _dynamicmessage);
          ComposersMode = val;
          return;
        }
      }
      if (('P' == c0)) {
        if ((name == "PeriodsMode")) {
          CriteriaMode val = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof (CriteriaMode), value, ref _dynamicmessage);
          PeriodsMode = val;
          return;
        }
      }
      if (('G' == c0)) {
        if ((name == "GenresMode")) {
          CriteriaMode val = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof (CriteriaMode), value, ref _dynamicmessage);
          GenresMode = val;
          return;
        }
      }
      if (('F' == c0)) {
        if ((name == "FormsMode")) {
          CriteriaMode val = (CriteriaMode)EnumHelper.SetFieldParse(name, typeof (CriteriaMode), value, ref _dynamicmessage);
          FormsMode = val;
          return;
        }
      }
      if (('M' == c0)) {
        if ((name == "MinPerformanceCount")) {
          int val = (int)value;
          MinPerformanceCount = val;
          return;
        }
        if ((name == "MaxPerformanceCount")) {
          int val = (int)value;
          MaxPerformanceCount = val;
          return;
        }
        if ((name == "MinCompositionDate")) {
          int val = (int)value;
          MinCompositionDate = val;
          return;
        }
        if ((name == "MaxCompositionDate")) {
          int val = (int)value;
          MaxCompositionDate = val;
          return;
        }
      }
      // The dynamic message is created only when the first unknown field arrives. Messages with
      // only known fields never allocate one.
      if ((_dynamicmessage == (DynamicMessage)null)) {
        _dynamicmessage = new DynamicMessage();
      }
      // The unknown field is handed over by name, and Serialize writes it back after all typed
      // fields, so it passes through a read-write round trip.
      _dynamicmessage.SetField(name, value);
    }
    /// <summary>
    /// Makes a new instance and copies each field in turn. Lists get fresh List objects with the
    /// same elements, so adding to the clone's list does not change the original's. Byte-array
    /// elements are shared references.
    /// </summary>
    public object Clone() {
      WorkCriteria clone = new WorkCriteria();
      // Assigning through the property sets the clone's Version presence bit, so the clone passes
      // Validate even when the source never had Version assigned.
      clone.Version = Version;
      clone.UiLanguage = UiLanguage;
      {
        // Adds through the clone's property getter, which returns its own empty list created by
        // its field initializer. The same pattern is used for every list below.
        IEnumerator<string> e = _LanguagePreferences.GetEnumerator();
        while (e.MoveNext()) {
          clone.LanguagePreferences.Add(e.Current);
        }
      }
      clone.Ordering = Ordering;
      clone.Direction = Direction;
      clone.IncludeUninterestingWorks = IncludeUninterestingWorks;
      clone.TextFilter = TextFilter;
      clone.WorkTitleTextFilter = WorkTitleTextFilter;
      clone.WorkComposerTextFilter = WorkComposerTextFilter;
      clone.WorkPeriodTextFilter = WorkPeriodTextFilter;
      clone.WorkFormTextFilter = WorkFormTextFilter;
      clone.WorkInstrumentationTextFilter = WorkInstrumentationTextFilter;
      clone.RequireHasClassicalComposer = RequireHasClassicalComposer;
      clone.ExcludeHasClassicalComposer = ExcludeHasClassicalComposer;
      clone.ComposersMode = ComposersMode;
      {
        IEnumerator<byte[]> e = _RequireComposers.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireComposers.Add(e.Current);
        }
      }
      {
        IEnumerator<byte[]> e = _ExcludeComposers.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeComposers.Add(e.Current);
        }
      }
      clone.PeriodsMode = PeriodsMode;
      {
        IEnumerator<string> e = _RequirePeriods.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequirePeriods.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludePeriods.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludePeriods.Add(e.Current);
        }
      }
      clone.GenresMode = GenresMode;
      {
        IEnumerator<string> e = _RequireGenres.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireGenres.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludeGenres.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeGenres.Add(e.Current);
        }
      }
      clone.FormsMode = FormsMode;
      {
        IEnumerator<string> e = _RequireForms.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireForms.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludeForms.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeForms.Add(e.Current);
        }
      }
      clone.InstrumentationsMode = InstrumentationsMode;
      {
        IEnumerator<string> e = _RequireInstrumentations.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireInstrumentations.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludeInstrumentations.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeInstrumentations.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _RequireWorkTypes.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireWorkTypes.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludeWorkTypes.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeWorkTypes.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _RequireTags.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireTags.Add(e.Current);
        }
      }
      {
        IEnumerator<string> e = _ExcludeTags.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeTags.Add(e.Current);
        }
      }
      {
        IEnumerator<Sooid> e = _RequireTagIds.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireTagIds.Add(e.Current);
        }
      }
      {
        IEnumerator<Sooid> e = _ExcludeTagIds.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeTagIds.Add(e.Current);
        }
      }
      {
        IEnumerator<Guid> e = _RequireLocations.GetEnumerator();
        while (e.MoveNext()) {
          clone.RequireLocations.Add(e.Current);
        }
      }
      {
        IEnumerator<Guid> e = _ExcludeLocations.GetEnumerator();
        while (e.MoveNext()) {
          clone.ExcludeLocations.Add(e.Current);
        }
      }
      clone.RequireIsFavorite = RequireIsFavorite;
      clone.ExcludeIsFavorite = ExcludeIsFavorite;
      clone.RequireIsBanned = RequireIsBanned;
      clone.ExcludeIsBanned = ExcludeIsBanned;
      clone.MinPerformanceCount = MinPerformanceCount;
      clone.MaxPerformanceCount = MaxPerformanceCount;
      clone.RequireHasDescription = RequireHasDescription;
      clone.ExcludeHasDescription = ExcludeHasDescription;
      clone.MinCompositionDate = MinCompositionDate;
      clone.MaxCompositionDate = MaxCompositionDate;
      clone.InvertCompositionDateRange = InvertCompositionDateRange;
      clone.RequireHidden = RequireHidden;
      clone.IncludeHidden = IncludeHidden;
      // The dynamic part is cloned through DynamicMessage.Clone, so unknown fields carry over.
      // When the source has none, the clone also leaves the field null.
      if ((_dynamicmessage != (DynamicMessage)null)) {
        clone._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      }
      return clone;
    }
    /// <summary>
    /// Writes the fields in a fixed order: Version, UiLanguage, LanguagePreferences, the ordering
    /// and text fields, each mode with its two lists, the tag and location lists, the flags and
    /// ranges, and the dynamic fields last. Readers must not rely on any other order.
    /// </summary>
    public void Serialize(IMessageWriter writer) {
      // Written without a check, so a never-assigned Version goes out as 0. Serialize does not
      // call Validate itself.
      writer.WriteField("Version", _Version);
      // A null string is left out entirely rather than written as an empty value. All the other
      // string and nullable fields follow this pattern.
      if ((_UiLanguage != null)) {
        writer.WriteField("UiLanguage", _UiLanguage);
      }
      // Lists are always framed with BeginArray/EndArray, and each element is written under the
      // array's own name. An empty list therefore produces just the begin and end markers.
      writer.BeginArray("LanguagePreferences");
      {
        IEnumerator<string> e = _LanguagePreferences.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("LanguagePreferences", e.Current);
        }
      }
      writer.EndArray("LanguagePreferences");
      if (_Ordering.HasValue) {
        writer.WriteField("Ordering", _Ordering.Value);
      }
      if (_Direction.HasValue) {
        writer.WriteField("Direction", _Direction.Value);
      }
      if (_IncludeUninterestingWorks.HasValue) {
        writer.WriteField("IncludeUninterestingWorks", _IncludeUninterestingWorks.Value);
      }
      if ((_TextFilter != null)) {
        writer.WriteField("TextFilter", _TextFilter);
      }
      if ((_WorkTitleTextFilter != null)) {
        writer.WriteField("WorkTitleTextFilter", _WorkTitleTextFilter);
      }
      if ((_WorkComposerTextFilter != null)) {
        writer.WriteField("WorkComposerTextFilter", _WorkComposerTextFilter);
      }
      if ((_WorkPeriodTextFilter != null)) {
        writer.WriteField("WorkPeriodTextFilter", _WorkPeriodTextFilter);
      }
      if ((_WorkFormTextFilter != null)) {
        writer.WriteField("WorkFormTextFilter", _WorkFormTextFilter);
      }
      if ((_WorkInstrumentationTextFilter != null)) {
        writer.WriteField("WorkInstrumentationTextFilter", _WorkInstrumentationTextFilter);
      }
      if (_RequireHasClassicalComposer.HasValue) {
        writer.WriteField("RequireHasClassicalComposer", _RequireHasClassicalComposer.Value);
      }
      if (_ExcludeHasClassicalComposer.HasValue) {
        writer.WriteField("ExcludeHasClassicalComposer", _ExcludeHasClassicalComposer.Value);
      }
      if (_ComposersMode.HasValue) {
        // The enum is compared and written by its member name. A value that is not a named member
        // turns into its number as a string through ToString, and that string is then written as
        // it is.
        if ((_ComposersMode.Value.ToString() != "Messaging_Unknown")) {
          writer.WriteField("ComposersMode", _ComposersMode.Value.ToString());
        }
      }
      // The composer lists hold byte arrays, so this uses the writer's byte-array WriteField
      // overload, one call per element.
      writer.BeginArray("RequireComposers");
      {
        IEnumerator<byte[]> e = _RequireComposers.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireComposers", e.Current);
        }
      }
      writer.EndArray("RequireComposers");
      writer.BeginArray("ExcludeComposers");
      {
        IEnumerator<byte[]> e = _ExcludeComposers.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeComposers", e.Current);
        }
      }
      writer.EndArray("ExcludeComposers");
      if (_PeriodsMode.HasValue) {
        if ((_PeriodsMode.Value.ToString() != "Messaging_Unknown")) {
          writer.WriteField("PeriodsMode", _PeriodsMode.Value.ToString());
        }
      }
      writer.BeginArray("RequirePeriods");
      {
        IEnumerator<string> e = _RequirePeriods.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequirePeriods", e.Current);
        }
      }
      writer.EndArray("RequirePeriods");
      writer.BeginArray("ExcludePeriods");
      {
        IEnumerator<string> e = _ExcludePeriods.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludePeriods", e.Current);
        }
      }
      writer.EndArray("ExcludePeriods");
      if (_GenresMode.HasValue) {
        if ((_GenresMode.Value.ToString() != "Messaging_Unknown")) {
          writer.WriteField("GenresMode", _GenresMode.Value.ToString());
        }
      }
      writer.BeginArray("RequireGenres");
      {
        IEnumerator<string> e = _RequireGenres.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireGenres", e.Current);
        }
      }
      writer.EndArray("RequireGenres");
      writer.BeginArray("ExcludeGenres");
      {
        IEnumerator<string> e = _ExcludeGenres.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeGenres", e.Current);
        }
      }
      writer.EndArray("ExcludeGenres");
      if (_FormsMode.HasValue) {
        if ((_FormsMode.Value.ToString() != "Messaging_Unknown")) {
          writer.WriteField("FormsMode", _FormsMode.Value.ToString());
        }
      }
      writer.BeginArray("RequireForms");
      {
        IEnumerator<string> e = _RequireForms.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireForms", e.Current);
        }
      }
      writer.EndArray("RequireForms");
      writer.BeginArray("ExcludeForms");
      {
        IEnumerator<string> e = _ExcludeForms.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeForms", e.Current);
        }
      }
      writer.EndArray("ExcludeForms");
      if (_InstrumentationsMode.HasValue) {
        if ((_InstrumentationsMode.Value.ToString() != "Messaging_Unknown")) {
          writer.WriteField("InstrumentationsMode", _InstrumentationsMode.Value.ToString());
        }
      }
      writer.BeginArray("RequireInstrumentations");
      {
        IEnumerator<string> e = _RequireInstrumentations.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireInstrumentations", e.Current);
        }
      }
      writer.EndArray("RequireInstrumentations");
      writer.BeginArray("ExcludeInstrumentations");
      {
        IEnumerator<string> e = _ExcludeInstrumentations.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeInstrumentations", e.Current);
        }
      }
      writer.EndArray("ExcludeInstrumentations");
      writer.BeginArray("RequireWorkTypes");
      {
        IEnumerator<string> e = _RequireWorkTypes.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireWorkTypes", e.Current);
        }
      }
      writer.EndArray("RequireWorkTypes");
      writer.BeginArray("ExcludeWorkTypes");
      {
        IEnumerator<string> e = _ExcludeWorkTypes.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeWorkTypes", e.Current);
        }
      }
      writer.EndArray("ExcludeWorkTypes");
      writer.BeginArray("RequireTags");
      {
        IEnumerator<string> e = _RequireTags.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireTags", e.Current);
        }
      }
      writer.EndArray("RequireTags");
      writer.BeginArray("ExcludeTags");
      {
        IEnumerator<string> e = _ExcludeTags.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeTags", e.Current);
        }
      }
      writer.EndArray("ExcludeTags");
      writer.BeginArray("RequireTagIds");
      {
        IEnumerator<Sooid> e = _RequireTagIds.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireTagIds", e.Current);
        }
      }
      writer.EndArray("RequireTagIds");
      writer.BeginArray("ExcludeTagIds");
      {
        IEnumerator<Sooid> e = _ExcludeTagIds.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeTagIds", e.Current);
        }
      }
      writer.EndArray("ExcludeTagIds");
      writer.BeginArray("RequireLocations");
      {
        IEnumerator<Guid> e = _RequireLocations.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("RequireLocations", e.Current);
        }
      }
      writer.EndArray("RequireLocations");
      writer.BeginArray("ExcludeLocations");
      {
        IEnumerator<Guid> e = _ExcludeLocations.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("ExcludeLocations", e.Current);
        }
      }
      writer.EndArray("ExcludeLocations");
      if (_RequireIsFavorite.HasValue) {
        writer.WriteField("RequireIsFavorite", _RequireIsFavorite.Value);
      }
      if (_ExcludeIsFavorite.HasValue) {
        writer.WriteField("ExcludeIsFavorite", _ExcludeIsFavorite.Value);
      }
      if (_RequireIsBanned.HasValue) {
        writer.WriteField("RequireIsBanned", _RequireIsBanned.Value);
      }
      if (_ExcludeIsBanned.HasValue) {
        writer.WriteField("ExcludeIsBanned", _ExcludeIsBanned.Value);
      }
      if (_MinPerformanceCount.HasValue) {
        writer.WriteField("MinPerformanceCount", _MinPerformanceCount.Value);
      }
      if (_MaxPerformanceCount.HasValue) {
        writer.WriteField("MaxPerformanceCount", _MaxPerformanceCount.Value);
      }
      if (_RequireHasDescription.HasValue) {
        writer.WriteField("RequireHasDescription", _RequireHasDescription.Value);
      }
      if (_ExcludeHasDescription.HasValue) {
        writer.WriteField("ExcludeHasDescription", _ExcludeHasDescription.Value);
      }
      if (_MinCompositionDate.HasValue) {
        writer.WriteField("MinCompositionDate", _MinCompositionDate.Value);
      }
      if (_MaxCompositionDate.HasValue) {
        writer.WriteField("MaxCompositionDate", _MaxCompositionDate.Value);
      }
      if (_InvertCompositionDateRange.HasValue) {
        writer.WriteField("InvertCompositionDateRange", _InvertCompositionDateRange.Value);
      }
      if (_RequireHidden.HasValue) {
        writer.WriteField("RequireHidden", _RequireHidden.Value);
      }
      if (_IncludeHidden.HasValue) {
        writer.WriteField("IncludeHidden", _IncludeHidden.Value);
      }
      // Written after every typed field, so unknown fields that came in through SetField or
      // MakeObjectField appear at the end of the output.
      if ((_dynamicmessage != (DynamicMessage)null)) {
        _dynamicmessage.Serialize(writer);
      }
    }
    /// <summary>
    /// WorkCriteria has no nested message fields of its own, so every object-valued name is sent to
    /// the dynamic message, which is created on first use. The reader then fills the returned
    /// IMessage.
    /// </summary>
    public IMessage MakeObjectField(string name) {
      if ((_dynamicmessage == (DynamicMessage)null)) {
        _dynamicmessage = new DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    /// <summary>
    /// Checks only that Version was assigned. With prefix "Query", a missing Version throws
    /// FormatException with "Non-nullable field Query/Version is missing".
    /// </summary>
    public void Validate(string prefix) {
      // Tests the presence bit, not the value, so Version 0 that was assigned explicitly passes.
      if (((_setFlag0 & 1) == 0)) {
        throw new System.FormatException(System.String.Format("Non-nullable field {0}/Version is missing", prefix));
      }
    }
    /// <summary>
    /// Resets every typed field to its unset state: nullable and string fields become null,
    /// _Version becomes 0, and lists are emptied. It leaves _setFlag0 and _dynamicmessage as they
    /// are.
    /// </summary>
    public void Clear() {
      _Version = 0;
      _UiLanguage = null;
      // Lists are emptied in place, not replaced. Any IList a caller got earlier from a getter is
      // the same object and is now empty.
      _LanguagePreferences.Clear();
      _Ordering = null;
      _Direction = null;
      _IncludeUninterestingWorks = null;
      _TextFilter = null;
      _WorkTitleTextFilter = null;
      _WorkComposerTextFilter = null;
      _WorkPeriodTextFilter = null;
      _WorkFormTextFilter = null;
      _WorkInstrumentationTextFilter = null;
      _RequireHasClassicalComposer = null;
      _ExcludeHasClassicalComposer = null;
      _ComposersMode = null;
      _RequireComposers.Clear();
      _ExcludeComposers.Clear();
      _PeriodsMode = null;
      _RequirePeriods.Clear();
      _ExcludePeriods.Clear();
      _GenresMode = null;
      _RequireGenres.Clear();
      _ExcludeGenres.Clear();
      _FormsMode = null;
      _RequireForms.Clear();
      _ExcludeForms.Clear();
      _InstrumentationsMode = null;
      _RequireInstrumentations.Clear();
      _ExcludeInstrumentations.Clear();
      _RequireWorkTypes.Clear();
      _ExcludeWorkTypes.Clear();
      _RequireTags.Clear();
      _ExcludeTags.Clear();
      _RequireTagIds.Clear();
      _ExcludeTagIds.Clear();
      _RequireLocations.Clear();
      _ExcludeLocations.Clear();
      _RequireIsFavorite = null;
      _ExcludeIsFavorite = null;
      _RequireIsBanned = null;
      _ExcludeIsBanned = null;
      _MinPerformanceCount = null;
      _MaxPerformanceCount = null;
      _RequireHasDescription = null;
      _ExcludeHasDescription = null;
      _MinCompositionDate = null;
      _MaxCompositionDate = null;
      _InvertCompositionDateRange = null;
      _RequireHidden = null;
      _IncludeHidden = null;
    }
    /// <summary>
    /// Holds the instance returned by WorkCriteria.Empty. The private constructor stops code from
    /// creating Singleton objects; only the static field matters.
    /// </summary>
    internal class Singleton {
      private Singleton() {}
      /// <summary>
      /// Created when the nested type is first used. It is a public, non-readonly field, so it can
      /// be reassigned as well as changed.
      /// </summary>
      public static WorkCriteria Instance = new WorkCriteria();
    }
    /// <summary>
    /// Null until SetField meets an unknown name or MakeObjectField is called. Clone, Serialize and
    /// the two lazy-creation sites all check it for null.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit flags for non-nullable fields. Only bit 0, for Version, is used: the Version setter sets
    /// it and Validate reads it.
    /// </summary>
    private uint _setFlag0;
    /// <summary>
    /// A plain int rather than a nullable one. Whether it was given is tracked in _setFlag0, since
    /// 0 alone cannot tell "unset" from "set to 0".
    /// </summary>
    private int _Version;
    private string _UiLanguage;
    private Nullable<int> _Ordering;
    private Nullable<int> _Direction;
    private Nullable<bool> _IncludeUninterestingWorks;
    private string _TextFilter;
    private string _WorkTitleTextFilter;
    private string _WorkComposerTextFilter;
    private string _WorkPeriodTextFilter;
    private string _WorkFormTextFilter;
    private string _WorkInstrumentationTextFilter;
    private Nullable<bool> _RequireHasClassicalComposer;
    private Nullable<bool> _ExcludeHasClassicalComposer;
    /// <summary>
    /// The five CriteriaMode fields are nullable, so "no mode" (null) stays separate from any enum
    /// member. Clear sets all of them back to null.
    /// </summary>
    private Nullable<CriteriaMode> _ComposersMode;
    private Nullable<CriteriaMode> _PeriodsMode;
    private Nullable<CriteriaMode> _GenresMode;
    private Nullable<CriteriaMode> _FormsMode;
    private Nullable<CriteriaMode> _InstrumentationsMode;
    private Nullable<bool> _RequireIsFavorite;
    private Nullable<bool> _ExcludeIsFavorite;
    private Nullable<bool> _RequireIsBanned;
    private Nullable<bool> _ExcludeIsBanned;
    private Nullable<int> _MinPerformanceCount;
    private Nullable<int> _MaxPerformanceCount;
    private Nullable<bool> _RequireHasDescription;
    private Nullable<bool> _ExcludeHasDescription;
    private Nullable<int> _MinCompositionDate;
    private Nullable<int> _MaxCompositionDate;
    private Nullable<bool> _InvertCompositionDateRange;
    private Nullable<bool> _RequireHidden;
    private Nullable<bool> _IncludeHidden;
  }
}
