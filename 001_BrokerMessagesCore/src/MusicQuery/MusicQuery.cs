/*
 * Defines four query-criteria messages (history, folder item, channel and tag) that share one
 * pattern for building, copying, writing and checking a message. A reader fills an instance one
 * field at a time through SetField, which matches known names exactly. Any other name goes to a
 * DynamicMessage that is created on first need, and Clone and Serialize carry that extra data
 * along. Serialize writes the known fields in a fixed order and then the extra data. Validate
 * checks only that Version was assigned, which the Version setter records in bit 0x1 of _setFlag0.
 */
namespace MusicQuery {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Messaging;

  /// <summary>
  /// Filters a play history with eight require/exclude lists of byte arrays for main performers,
  /// tracks, albums and composers, an optional play-date range with an invert flag, and optional
  /// ordering and direction.
  /// </summary>
  public class HistoryCriteria : IMessage, ICloneable {
    public               HistoryCriteria () { }

    /// <summary>
    /// Every call returns the same instance held by the nested Singleton class. Because that
    /// instance is mutable, a change made through Empty is seen by every other caller of Empty.
    /// </summary>
    public static HistoryCriteria Empty { get { return Singleton.Instance; } }
    /// <summary>
    /// Uses the runtime type, so a derived class would report its own full name rather than this
    /// one.
    /// </summary>
    public string MessageTypeName { get { return GetType ().FullName; } }

    /// <summary>
    /// Besides storing the value, the setter sets bit 0x1 in _setFlag0, and Validate checks only
    /// that bit. Assigning 0 therefore still counts as present, while the default 0 left by the
    /// constructor does not.
    /// </summary>
    public int Version { get { return _Version; } set { _Version = value; _setFlag0 |= 0x00000001; } }
    private int _Version;

    /// <summary>
    /// Null means the field is left out by Serialize. Any int value is accepted, since nothing here
    /// checks a range.
    /// </summary>
    public int? Ordering { get { return _Ordering; } set { _Ordering = value; } }
    private int? _Ordering;

    public int? Direction { get { return _Direction; } set { _Direction = value; } }
    private int? _Direction;

    /// <summary>
    /// The setter copies the incoming sequence into a new list, so later changes to the caller's
    /// collection do not reach this object, although the byte arrays themselves are shared. Passing
    /// null makes the List constructor throw ArgumentNullException. The getter returns the live
    /// list, so an Add through it changes this message.
    /// </summary>
    public IList<byte[]> RequireMainPerformers { get { return _RequireMainPerformers; } set { _RequireMainPerformers = new List<byte[]>(value); } }
    /// <summary>
    /// Starts as an empty list, and every setter call replaces it with a new list, so the field is
    /// never null.
    /// </summary>
    private List<byte[]> _RequireMainPerformers = new List<byte[]>();

    public IList<byte[]> ExcludeMainPerformers { get { return _ExcludeMainPerformers; } set { _ExcludeMainPerformers = new List<byte[]>(value); } }
    private List<byte[]> _ExcludeMainPerformers = new List<byte[]>();

    public IList<byte[]> RequireTracks { get { return _RequireTracks; } set { _RequireTracks = new List<byte[]>(value); } }
    private List<byte[]> _RequireTracks = new List<byte[]>();

    public IList<byte[]> ExcludeTracks { get { return _ExcludeTracks; } set { _ExcludeTracks = new List<byte[]>(value); } }
    private List<byte[]> _ExcludeTracks = new List<byte[]>();

    public IList<byte[]> RequireAlbums { get { return _RequireAlbums; } set { _RequireAlbums = new List<byte[]>(value); } }
    private List<byte[]> _RequireAlbums = new List<byte[]>();

    public IList<byte[]> ExcludeAlbums { get { return _ExcludeAlbums; } set { _ExcludeAlbums = new List<byte[]>(value); } }
    private List<byte[]> _ExcludeAlbums = new List<byte[]>();

    public IList<byte[]> RequireComposers { get { return _RequireComposers; } set { _RequireComposers = new List<byte[]>(value); } }
    private List<byte[]> _RequireComposers = new List<byte[]>();

    public IList<byte[]> ExcludeComposers { get { return _ExcludeComposers; } set { _ExcludeComposers = new List<byte[]>(value); } }
    private List<byte[]> _ExcludeComposers = new List<byte[]>();

    /// <summary>
    /// Each bound is written only when it has a value. Nothing here checks that MinPlayDate is not
    /// greater than MaxPlayDate.
    /// </summary>
    public long? MinPlayDate { get { return _MinPlayDate; } set { _MinPlayDate = value; } }
    private long? _MinPlayDate;

    public long? MaxPlayDate { get { return _MaxPlayDate; } set { _MaxPlayDate = value; } }
    private long? _MaxPlayDate;

    /// <summary>
    /// Stored and serialized as given. Nothing in this class applies it to the range.
    /// </summary>
    public bool? InvertPlayDateRange { get { return _InvertPlayDateRange; } set { _InvertPlayDateRange = value; } }
    private bool? _InvertPlayDateRange;

    /// <summary>
    /// Delegates to StringMessageWriter's log formatting, so the text reflects whatever Serialize
    /// writes.
    /// </summary>
    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog (this);
    }

    /// <summary>
    /// Sets one field by name, switching on the first character and then comparing the full name.
    /// The value must be the exact boxed type: a boxed long passed for Version throws
    /// InvalidCastException, and a null passed for an int field throws NullReferenceException on
    /// unboxing. For list fields each call appends one element instead of replacing the list, so an
    /// array arrives as one call per element.
    /// </summary>
    public void SetField (string name,
                          object value) {
      // An empty name throws IndexOutOfRangeException here and a null name throws
      // NullReferenceException, before the dynamic fallback can be reached.
      switch (name [0]) {
        case 'V':
          if (name == "Version") {
            Version = (int) value;
            return;
          }
          break;
        case 'O':
          if (name == "Ordering") {
            Ordering = (int) value;
            return;
          }
          break;
        case 'D':
          if (name == "Direction") {
            Direction = (int) value;
            return;
          }
          break;
        // Four names share the letter 'R' and are tried in turn. For example, "RequireTracks"
        // fails the first comparison, matches the second and appends its array to _RequireTracks.
        case 'R':
          if (name == "RequireMainPerformers") {
            _RequireMainPerformers.Add ((byte[]) value);
            return;
          }
          if (name == "RequireTracks") {
            _RequireTracks.Add ((byte[]) value);
            return;
          }
          if (name == "RequireAlbums") {
            _RequireAlbums.Add ((byte[]) value);
            return;
          }
          if (name == "RequireComposers") {
            _RequireComposers.Add ((byte[]) value);
            return;
          }
          break;
        case 'E':
          if (name == "ExcludeMainPerformers") {
            _ExcludeMainPerformers.Add ((byte[]) value);
            return;
          }
          if (name == "ExcludeTracks") {
            _ExcludeTracks.Add ((byte[]) value);
            return;
          }
          if (name == "ExcludeAlbums") {
            _ExcludeAlbums.Add ((byte[]) value);
            return;
          }
          if (name == "ExcludeComposers") {
            _ExcludeComposers.Add ((byte[]) value);
            return;
          }
          break;
        // "MinPlayDate" and "MaxPlayDate" both start with 'M'. The value must be a boxed long; a
        // boxed int throws InvalidCastException.
        case 'M':
          if (name == "MinPlayDate") {
            MinPlayDate = (long) value;
            return;
          }
          if (name == "MaxPlayDate") {
            MaxPlayDate = (long) value;
            return;
          }
          break;
        case 'I':
          if (name == "InvertPlayDateRange") {
            InvertPlayDateRange = (bool) value;
            return;
          }
          break;
      }
      // Reached by any name not matched above, including a name such as "Volume" that shares a
      // first letter with a known field but fails the exact comparison.
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      _dynamicmessage.SetField (name,
                                value);
    }

    /// <summary>
    /// Builds a new instance and copies scalars through the property setters. Because Version is
    /// assigned through its setter, the clone's Version counts as set even when the source never
    /// set it.
    /// </summary>
    public object Clone () {
      var clone = new HistoryCriteria ();
      clone.Version = Version;
      clone.Ordering = Ordering;
      clone.Direction = Direction;
      {
        // Each list is copied element by element into the clone's own list, so the lists are
        // independent. The byte arrays are shared, however, so changing an array's contents shows
        // up in both messages.
        var enumerator = _RequireMainPerformers.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.RequireMainPerformers.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _ExcludeMainPerformers.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.ExcludeMainPerformers.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _RequireTracks.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.RequireTracks.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _ExcludeTracks.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.ExcludeTracks.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _RequireAlbums.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.RequireAlbums.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _ExcludeAlbums.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.ExcludeAlbums.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _RequireComposers.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.RequireComposers.Add ((byte[]) enumerator.Current);
      }
      {
        var enumerator = _ExcludeComposers.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.ExcludeComposers.Add ((byte[]) enumerator.Current);
      }
      clone.MinPlayDate = MinPlayDate;
      clone.MaxPlayDate = MaxPlayDate;
      clone.InvertPlayDateRange = InvertPlayDateRange;
      // Extra fields are copied through DynamicMessage.Clone, so the clone does not share that
      // container with the source.
      if (_dynamicmessage != null)
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone ();
      return clone;
    }

    /// <summary>
    /// Writes Version every time, even at its default of 0, and writes nullable fields only when
    /// they have a value. Each list is written as an array even when it is empty. For example, two
    /// required tracks produce BeginArray("RequireTracks"), two WriteField("RequireTracks", …)
    /// calls and EndArray("RequireTracks").
    /// </summary>
    public void Serialize (IMessageWriter writer) {
      writer.WriteField ("Version",
                         _Version);
      if (_Ordering.HasValue)
        writer.WriteField ("Ordering",
                           _Ordering.Value);
      if (_Direction.HasValue)
        writer.WriteField ("Direction",
                           _Direction.Value);
      // Every element is written under the array's own name, and the elements sit between matching
      // BeginArray and EndArray calls with that name.
      writer.BeginArray ("RequireMainPerformers");
      {
        var enumerator = _RequireMainPerformers.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("RequireMainPerformers",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("RequireMainPerformers");
      writer.BeginArray ("ExcludeMainPerformers");
      {
        var enumerator = _ExcludeMainPerformers.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("ExcludeMainPerformers",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("ExcludeMainPerformers");
      writer.BeginArray ("RequireTracks");
      {
        var enumerator = _RequireTracks.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("RequireTracks",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("RequireTracks");
      writer.BeginArray ("ExcludeTracks");
      {
        var enumerator = _ExcludeTracks.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("ExcludeTracks",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("ExcludeTracks");
      writer.BeginArray ("RequireAlbums");
      {
        var enumerator = _RequireAlbums.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("RequireAlbums",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("RequireAlbums");
      writer.BeginArray ("ExcludeAlbums");
      {
        var enumerator = _ExcludeAlbums.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("ExcludeAlbums",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("ExcludeAlbums");
      writer.BeginArray ("RequireComposers");
      {
        var enumerator = _RequireComposers.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("RequireComposers",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("RequireComposers");
      writer.BeginArray ("ExcludeComposers");
      {
        var enumerator = _ExcludeComposers.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("ExcludeComposers",
                             (byte[]) enumerator.Current);
      }
      writer.EndArray ("ExcludeComposers");
      // The play-date fields and the invert flag follow the arrays, in the same order as their
      // declarations.
      if (_MinPlayDate.HasValue)
        writer.WriteField ("MinPlayDate",
                           _MinPlayDate.Value);
      if (_MaxPlayDate.HasValue)
        writer.WriteField ("MaxPlayDate",
                           _MaxPlayDate.Value);
      if (_InvertPlayDateRange.HasValue)
        writer.WriteField ("InvertPlayDateRange",
                           _InvertPlayDateRange.Value);
      // Extra fields are written last, after all known fields.
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize (writer);
    }

    /// <summary>
    /// No field of this class is itself a nested message, so every name is passed to the
    /// DynamicMessage, which is created here if it does not exist yet.
    /// </summary>
    public IMessage MakeObjectField (string name) {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      return _dynamicmessage.MakeObjectField (name);
    }

    /// <summary>
    /// Throws when Version was never assigned, using prefix as the path. For example, the prefix
    /// "query" gives "Non-nullable field query/Version is missing". No other field is required.
    /// </summary>
    public void Validate (string prefix) {
      if ((_setFlag0 & 0x00000001) == 0)
        throw new FormatException (String.Format ("Non-nullable field {0}/Version is missing",
                                                  prefix));
    }

    /// <summary>
    /// Resets the scalars to their defaults and empties the lists in place. A list reference handed
    /// out earlier by a getter therefore sees the emptying.
    /// </summary>
    public void Clear () {
      _Version = default (int);
      _Ordering = default (int?);
      _Direction = default (int?);
      _RequireMainPerformers.Clear ();
      _ExcludeMainPerformers.Clear ();
      _RequireTracks.Clear ();
      _ExcludeTracks.Clear ();
      _RequireAlbums.Clear ();
      _ExcludeAlbums.Clear ();
      _RequireComposers.Clear ();
      _ExcludeComposers.Clear ();
      _MinPlayDate = default (long?);
      _MaxPlayDate = default (long?);
      _InvertPlayDateRange = default (bool?);
    }

    /// <summary>
    /// Holds the shared instance behind Empty. The static field is initialized when the nested type
    /// is first used, and the private constructor stops this holder class from being created.
    /// </summary>
    internal class Singleton {
      private Singleton () { }
      public static HistoryCriteria Instance = new HistoryCriteria ();
    }

    /// <summary>
    /// Holds fields whose names this class does not recognize. It stays null until SetField falls
    /// through or MakeObjectField is called, which saves an allocation for messages that have no
    /// extra fields.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bitmask of required fields that have been assigned. Only bit 0x1, for Version, is used.
    /// </summary>
    private uint _setFlag0;
  }

  /// <summary>
  /// Folder-item query carrying Version, optional ordering and direction, and an optional text
  /// filter. It follows the same SetField, Clone, Serialize and Validate pattern as
  /// HistoryCriteria.
  /// </summary>
  public class FolderItemCriteria : IMessage, ICloneable {
    public               FolderItemCriteria () { }

    public static FolderItemCriteria Empty { get { return Singleton.Instance; } }
    public string MessageTypeName { get { return GetType ().FullName; } }

    public int Version { get { return _Version; } set { _Version = value; _setFlag0 |= 0x00000001; } }
    private int _Version;

    public int? Ordering { get { return _Ordering; } set { _Ordering = value; } }
    private int? _Ordering;

    public int? Direction { get { return _Direction; } set { _Direction = value; } }
    private int? _Direction;

    /// <summary>
    /// A null filter is left out by Serialize, and an empty string counts as a value and is
    /// written.
    /// </summary>
    public string TextFilter { get { return _TextFilter; } set { _TextFilter = value; } }
    private string _TextFilter;

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (string name,
                          object value) {
      switch (name [0]) {
        case 'V':
          if (name == "Version") {
            Version = (int) value;
            return;
          }
          break;
        case 'O':
          if (name == "Ordering") {
            Ordering = (int) value;
            return;
          }
          break;
        case 'D':
          if (name == "Direction") {
            Direction = (int) value;
            return;
          }
          break;
        // The value must be a string or null. A null value sets TextFilter to null and does not
        // reach the dynamic fallback.
        case 'T':
          if (name == "TextFilter") {
            TextFilter = (string) value;
            return;
          }
          break;
      }
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      _dynamicmessage.SetField (name,
                                value);
    }

    /// <summary>
    /// Strings are immutable, so sharing the TextFilter reference with the source is enough for an
    /// independent copy.
    /// </summary>
    public object Clone () {
      var clone = new FolderItemCriteria ();
      clone.Version = Version;
      clone.Ordering = Ordering;
      clone.Direction = Direction;
      clone.TextFilter = TextFilter;
      if (_dynamicmessage != null)
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone ();
      return clone;
    }

    /// <summary>
    /// Writes Version, then each optional field that is non-null, then any extra fields. With only
    /// Version set to 3, the output is just the Version field.
    /// </summary>
    public void Serialize (IMessageWriter writer) {
      writer.WriteField ("Version",
                         _Version);
      if (_Ordering.HasValue)
        writer.WriteField ("Ordering",
                           _Ordering.Value);
      if (_Direction.HasValue)
        writer.WriteField ("Direction",
                           _Direction.Value);
      if (_TextFilter != null)
        writer.WriteField ("TextFilter",
                           _TextFilter);
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize (writer);
    }

    /// <summary>
    /// All names go to the DynamicMessage, because this class has no nested-message fields.
    /// </summary>
    public IMessage MakeObjectField (string name) {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      return _dynamicmessage.MakeObjectField (name);
    }

    public void Validate (string prefix) {
      if ((_setFlag0 & 0x00000001) == 0)
        throw new FormatException (String.Format ("Non-nullable field {0}/Version is missing",
                                                  prefix));
    }

    /// <summary>
    /// Resets the known fields. The Version bit in _setFlag0 and any extra fields are not touched
    /// here.
    /// </summary>
    public void Clear () {
      _Version = default (int);
      _Ordering = default (int?);
      _Direction = default (int?);
      _TextFilter = null;
    }

    internal class Singleton {
      private Singleton () { }
      public static FolderItemCriteria Instance = new FolderItemCriteria ();
    }

    private DynamicMessage _dynamicmessage;
    private uint _setFlag0;
  }

  /// <summary>
  /// Channel query adding two optional flags, RequireIsPlayed and RequireInLibrary, to Version,
  /// ordering, direction and text filter.
  /// </summary>
  public class ChannelCriteria : IMessage, ICloneable {
    public               ChannelCriteria () { }

    public static ChannelCriteria Empty { get { return Singleton.Instance; } }
    public string MessageTypeName { get { return GetType ().FullName; } }

    public int Version { get { return _Version; } set { _Version = value; _setFlag0 |= 0x00000001; } }
    private int _Version;

    public int? Ordering { get { return _Ordering; } set { _Ordering = value; } }
    private int? _Ordering;

    public int? Direction { get { return _Direction; } set { _Direction = value; } }
    private int? _Direction;

    public string TextFilter { get { return _TextFilter; } set { _TextFilter = value; } }
    private string _TextFilter;

    /// <summary>
    /// Null means no constraint is written. True and false are both serialized when set.
    /// </summary>
    public bool? RequireIsPlayed { get { return _RequireIsPlayed; } set { _RequireIsPlayed = value; } }
    private bool? _RequireIsPlayed;

    public bool? RequireInLibrary { get { return _RequireInLibrary; } set { _RequireInLibrary = value; } }
    private bool? _RequireInLibrary;

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (string name,
                          object value) {
      switch (name [0]) {
        case 'V':
          if (name == "Version") {
            Version = (int) value;
            return;
          }
          break;
        case 'O':
          if (name == "Ordering") {
            Ordering = (int) value;
            return;
          }
          break;
        case 'D':
          if (name == "Direction") {
            Direction = (int) value;
            return;
          }
          break;
        case 'T':
          if (name == "TextFilter") {
            TextFilter = (string) value;
            return;
          }
          break;
        // Both flag names start with 'R' and are tried in order. Each value must be a boxed bool.
        case 'R':
          if (name == "RequireIsPlayed") {
            RequireIsPlayed = (bool) value;
            return;
          }
          if (name == "RequireInLibrary") {
            RequireInLibrary = (bool) value;
            return;
          }
          break;
      }
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      _dynamicmessage.SetField (name,
                                value);
    }

    /// <summary>
    /// Every known field here is a value type, a nullable or a string, so plain assignment gives an
    /// independent copy. Only the extra fields need an explicit Clone.
    /// </summary>
    public object Clone () {
      var clone = new ChannelCriteria ();
      clone.Version = Version;
      clone.Ordering = Ordering;
      clone.Direction = Direction;
      clone.TextFilter = TextFilter;
      clone.RequireIsPlayed = RequireIsPlayed;
      clone.RequireInLibrary = RequireInLibrary;
      if (_dynamicmessage != null)
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone ();
      return clone;
    }

    /// <summary>
    /// Writes Version every time, then the optional fields in declaration order when they have a
    /// value, and extra fields last.
    /// </summary>
    public void Serialize (IMessageWriter writer) {
      writer.WriteField ("Version",
                         _Version);
      if (_Ordering.HasValue)
        writer.WriteField ("Ordering",
                           _Ordering.Value);
      if (_Direction.HasValue)
        writer.WriteField ("Direction",
                           _Direction.Value);
      if (_TextFilter != null)
        writer.WriteField ("TextFilter",
                           _TextFilter);
      // A false value is still written, because the test is HasValue and not the flag's value.
      if (_RequireIsPlayed.HasValue)
        writer.WriteField ("RequireIsPlayed",
                           _RequireIsPlayed.Value);
      if (_RequireInLibrary.HasValue)
        writer.WriteField ("RequireInLibrary",
                           _RequireInLibrary.Value);
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize (writer);
    }

    public IMessage MakeObjectField (string name) {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      return _dynamicmessage.MakeObjectField (name);
    }

    /// <summary>
    /// Same check as the other criteria classes: only Version is required.
    /// </summary>
    public void Validate (string prefix) {
      if ((_setFlag0 & 0x00000001) == 0)
        throw new FormatException (String.Format ("Non-nullable field {0}/Version is missing",
                                                  prefix));
    }

    /// <summary>
    /// Returns the optional fields to null and Version to 0.
    /// </summary>
    public void Clear () {
      _Version = default (int);
      _Ordering = default (int?);
      _Direction = default (int?);
      _TextFilter = null;
      _RequireIsPlayed = default (bool?);
      _RequireInLibrary = default (bool?);
    }

    internal class Singleton {
      private Singleton () { }
      public static ChannelCriteria Instance = new ChannelCriteria ();
    }

    private DynamicMessage _dynamicmessage;
    private uint _setFlag0;
  }

  /// <summary>
  /// Tag query with an optional UI language, ordering, direction, text filter, a list of Sooid
  /// profiles and a flag for tags with no profile.
  /// </summary>
  public class TagCriteria : IMessage, ICloneable {
    public               TagCriteria () { }

    public static TagCriteria Empty { get { return Singleton.Instance; } }
    public string MessageTypeName { get { return GetType ().FullName; } }

    public int Version { get { return _Version; } set { _Version = value; _setFlag0 |= 0x00000001; } }
    private int _Version;

    /// <summary>
    /// Sits second in Serialize's order, right after Version, matching its place in this class.
    /// </summary>
    public string UiLanguage { get { return _UiLanguage; } set { _UiLanguage = value; } }
    private string _UiLanguage;

    public int? Ordering { get { return _Ordering; } set { _Ordering = value; } }
    private int? _Ordering;

    public int? Direction { get { return _Direction; } set { _Direction = value; } }
    private int? _Direction;

    public string TextFilter { get { return _TextFilter; } set { _TextFilter = value; } }
    private string _TextFilter;

    /// <summary>
    /// The setter copies the sequence into a new list and throws ArgumentNullException on null. The
    /// getter exposes the live list for in-place Add.
    /// </summary>
    public IList<Sooid> RequireProfiles { get { return _RequireProfiles; } set { _RequireProfiles = new List<Sooid>(value); } }
    private List<Sooid> _RequireProfiles = new List<Sooid>();

    public bool? IncludeTagsWithNoProfile { get { return _IncludeTagsWithNoProfile; } set { _IncludeTagsWithNoProfile = value; } }
    private bool? _IncludeTagsWithNoProfile;

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog (this);
    }

    /// <summary>
    /// Same name dispatch as the other classes. Seven known names start with distinct letters, so
    /// each case needs only one comparison.
    /// </summary>
    public void SetField (string name,
                          object value) {
      switch (name [0]) {
        case 'V':
          if (name == "Version") {
            Version = (int) value;
            return;
          }
          break;
        case 'U':
          if (name == "UiLanguage") {
            UiLanguage = (string) value;
            return;
          }
          break;
        case 'O':
          if (name == "Ordering") {
            Ordering = (int) value;
            return;
          }
          break;
        case 'D':
          if (name == "Direction") {
            Direction = (int) value;
            return;
          }
          break;
        case 'T':
          if (name == "TextFilter") {
            TextFilter = (string) value;
            return;
          }
          break;
        // Appends one Sooid per call. The value must unbox or cast to Sooid, or an exception is
        // thrown.
        case 'R':
          if (name == "RequireProfiles") {
            _RequireProfiles.Add ((Sooid) value);
            return;
          }
          break;
        case 'I':
          if (name == "IncludeTagsWithNoProfile") {
            IncludeTagsWithNoProfile = (bool) value;
            return;
          }
          break;
      }
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      _dynamicmessage.SetField (name,
                                value);
    }

    /// <summary>
    /// Copies the profiles element by element into the clone's own list. Whether elements are
    /// shared depends on Sooid, which is not a type defined here.
    /// </summary>
    public object Clone () {
      var clone = new TagCriteria ();
      clone.Version = Version;
      clone.UiLanguage = UiLanguage;
      clone.Ordering = Ordering;
      clone.Direction = Direction;
      clone.TextFilter = TextFilter;
      {
        var enumerator = _RequireProfiles.GetEnumerator ();
        while (enumerator.MoveNext ())
          clone.RequireProfiles.Add ((Sooid) enumerator.Current);
      }
      clone.IncludeTagsWithNoProfile = IncludeTagsWithNoProfile;
      if (_dynamicmessage != null)
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone ();
      return clone;
    }

    /// <summary>
    /// Writes UiLanguage and TextFilter only when non-null. RequireProfiles is always written as an
    /// array, even when empty, between IncludeTagsWithNoProfile and the earlier scalars.
    /// </summary>
    public void Serialize (IMessageWriter writer) {
      writer.WriteField ("Version",
                         _Version);
      if (_UiLanguage != null)
        writer.WriteField ("UiLanguage",
                           _UiLanguage);
      if (_Ordering.HasValue)
        writer.WriteField ("Ordering",
                           _Ordering.Value);
      if (_Direction.HasValue)
        writer.WriteField ("Direction",
                           _Direction.Value);
      if (_TextFilter != null)
        writer.WriteField ("TextFilter",
                           _TextFilter);
      // Each profile is written under the array name "RequireProfiles", between the BeginArray and
      // EndArray calls.
      writer.BeginArray ("RequireProfiles");
      {
        var enumerator = _RequireProfiles.GetEnumerator ();
        while (enumerator.MoveNext ())
          writer.WriteField ("RequireProfiles",
                             (Sooid) enumerator.Current);
      }
      writer.EndArray ("RequireProfiles");
      if (_IncludeTagsWithNoProfile.HasValue)
        writer.WriteField ("IncludeTagsWithNoProfile",
                           _IncludeTagsWithNoProfile.Value);
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize (writer);
    }

    /// <summary>
    /// Every name is delegated to the lazily created DynamicMessage.
    /// </summary>
    public IMessage MakeObjectField (string name) {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage ();
      return _dynamicmessage.MakeObjectField (name);
    }

    /// <summary>
    /// Only the Version bit is checked. UiLanguage and the other fields may be absent.
    /// </summary>
    public void Validate (string prefix) {
      if ((_setFlag0 & 0x00000001) == 0)
        throw new FormatException (String.Format ("Non-nullable field {0}/Version is missing",
                                                  prefix));
    }

    /// <summary>
    /// Empties the profile list in place, so a reference obtained earlier from RequireProfiles sees
    /// it empty.
    /// </summary>
    public void Clear () {
      _Version = default (int);
      _UiLanguage = null;
      _Ordering = default (int?);
      _Direction = default (int?);
      _TextFilter = null;
      _RequireProfiles.Clear ();
      _IncludeTagsWithNoProfile = default (bool?);
    }

    /// <summary>
    /// Supplies the shared TagCriteria behind Empty, created once when the nested type is first
    /// used.
    /// </summary>
    internal class Singleton {
      private Singleton () { }
      public static TagCriteria Instance = new TagCriteria ();
    }

    /// <summary>
    /// Stays null until an unrecognized field or MakeObjectField needs it.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Only bit 0x1, for Version, is used.
    /// </summary>
    private uint _setFlag0;
  }

}
