/*
 * Holds a media-selection message made of twelve lists (long ids, strings and Sooid values), two
 * required flags, four optional flags and five optional byte-array criteria, and carries it
 * through the Messaging writer scheme. Callers fill it by calling SetField once per value, where a
 * repeated list name appends another element, and by calling MakeObjectField for nested objects.
 * Names not handled here are kept in a DynamicMessage created on first need, so they survive Clone
 * and Serialize. Validate belongs after filling, because it checks the bits in _setFlag0 that only
 * the LimitToSeed and PreplayTrackFromSeed setters record. Clear resets every field, including
 * those bits, so an instance can be reused.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Messaging;

namespace TransportDb {
  public class SwimMediaSpec : IMessage, ICloneable {
    /// <summary>
    /// Receives field names this class does not handle; stays null until the first such SetField or
    /// MakeObjectField call, and null means there is nothing extra to clone or serialize.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit 0x1 records that LimitToSeed was assigned and bit 0x2 that PreplayTrackFromSeed was
    /// assigned; only their property setters raise these bits, and Clear resets them to 0.
    /// </summary>
    private uint _setFlag0;
    /// <summary>
    /// Each list starts empty, so reading and serializing never meet a null list; the list setters
    /// copy the given sequence into a new list, and a null value makes the List constructor throw
    /// ArgumentNullException.
    /// </summary>
    private List<long> _TrackIds = new List<long>();
    private List<long> _AlbumIds = new List<long>();
    private List<long> _ComposerIds = new List<long>();
    private List<long> _PerformerIds = new List<long>();
    private List<string> _Styles = new List<string>();
    private List<string> _Genres = new List<string>();
    private List<string> _Labels = new List<string>();
    private List<string> _Tags = new List<string>();
    private List<Sooid> _TagIds = new List<Sooid>();
    private List<Sooid> _Playlists = new List<Sooid>();
    private List<long> _WorkIds = new List<long>();
    private List<long> _PerformanceIds = new List<long>();
    /// <summary>
    /// A plain bool cannot show whether it was given, because false is also its default, so its
    /// presence is tracked in _setFlag0.
    /// </summary>
    private bool _LimitToSeed;
    /// <summary>
    /// Null means the field is absent; Serialize then leaves it out, which keeps "not given" apart
    /// from false.
    /// </summary>
    private bool? _LimitToLibrary;
    private bool _PreplayTrackFromSeed;
    /// <summary>
    /// Criteria arrays are stored by reference, and null means absent.
    /// </summary>
    private byte[] _AlbumCriteria;
    private byte[] _TrackCriteria;
    private byte[] _PerformerCriteria;
    private byte[] _ComposerCriteria;
    private byte[] _WorkCriteria;
    private bool? _UseLocalGenres;
    private bool? _UseMetadataGenres;
    private bool? _IncludeHidden;

    public SwimMediaSpec() {}

    /// <summary>
    /// Returns the same instance on every call, so anything written to it is seen by every other
    /// user of Empty.
    /// </summary>
    public static SwimMediaSpec Empty {
        get { return Singleton.Instance; }
    }

  /// <summary>The canonical type name for messages of this kind.</summary>
  public string MessageTypeName { get { return GetType().FullName; } }

    /// <summary>
    /// The getter hands out the live list, so adding through it changes this message; assigning the
    /// property replaces the list with a copy instead.
    /// </summary>
    public IList<long> TrackIds {
      get { return _TrackIds; }
      set { _TrackIds = new List<long>(value); }
    }
    public IList<long> AlbumIds {
      get { return _AlbumIds; }
      set { _AlbumIds = new List<long>(value); }
    }
    public IList<long> ComposerIds {
      get { return _ComposerIds; }
      set { _ComposerIds = new List<long>(value); }
    }
    public IList<long> PerformerIds {
      get { return _PerformerIds; }
      set { _PerformerIds = new List<long>(value); }
    }
    public IList<string> Styles {
      get { return _Styles; }
      set { _Styles = new List<string>(value); }
    }
    public IList<string> Genres {
      get { return _Genres; }
      set { _Genres = new List<string>(value); }
    }
    public IList<string> Labels {
      get { return _Labels; }
      set { _Labels = new List<string>(value); }
    }
    public IList<string> Tags {
      get { return _Tags; }
      set { _Tags = new List<string>(value); }
    }
    public IList<Sooid> TagIds {
      get { return _TagIds; }
      set { _TagIds = new List<Sooid>(value); }
    }
    public IList<Sooid> Playlists {
      get { return _Playlists; }
      set { _Playlists = new List<Sooid>(value); }
    }
    public IList<long> WorkIds {
      get { return _WorkIds; }
      set { _WorkIds = new List<long>(value); }
    }
    public IList<long> PerformanceIds {
      get { return _PerformanceIds; }
      set { _PerformanceIds = new List<long>(value); }
    }
    public bool LimitToSeed {
      get { return _LimitToSeed; }
      // Raises bit 0x1 even when the value is false, which is what lets Validate accept an
      // explicit false.
      set { _LimitToSeed = value; _setFlag0 |= 0x1; }
    }
    public bool? LimitToLibrary {
      get { return _LimitToLibrary; }
      set { _LimitToLibrary = value; }
    }
    public bool PreplayTrackFromSeed {
      get { return _PreplayTrackFromSeed; }
      set { _PreplayTrackFromSeed = value; _setFlag0 |= 0x2; }
    }
    public byte[] AlbumCriteria {
      get { return _AlbumCriteria; }
      set { _AlbumCriteria = value; }
    }
    public byte[] TrackCriteria {
      get { return _TrackCriteria; }
      set { _TrackCriteria = value; }
    }
    public byte[] PerformerCriteria {
      get { return _PerformerCriteria; }
      set { _PerformerCriteria = value; }
    }
    public byte[] ComposerCriteria {
      get { return _ComposerCriteria; }
      set { _ComposerCriteria = value; }
    }
    public byte[] WorkCriteria {
      get { return _WorkCriteria; }
      set { _WorkCriteria = value; }
    }
    public bool? UseLocalGenres {
      get { return _UseLocalGenres; }
      set { _UseLocalGenres = value; }
    }
    public bool? UseMetadataGenres {
      get { return _UseMetadataGenres; }
      set { _UseMetadataGenres = value; }
    }
    public bool? IncludeHidden {
      get { return _IncludeHidden; }
      set { _IncludeHidden = value; }
    }

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    /// <summary>
    /// Dispatches on the first character and then on the full name. List names append one element
    /// per call, so SetField("Tags", "a") followed by SetField("Tags", "b") gives Tags = ["a",
    /// "b"], while a scalar name overwrites. A value of the wrong type throws InvalidCastException,
    /// and an empty name throws IndexOutOfRangeException at name[0].
    /// </summary>
    public void SetField(string name, object value) {
      switch (name[0]) {
        case 'T':
          if (name == "TrackIds") {
            long item = (long)value;
            _TrackIds.Add(item);
            return;
          }
          else if (name == "Tags") {
            string item = (string)value;
            _Tags.Add(item);
            return;
          }
          else if (name == "TagIds") {
            Sooid item = (Sooid)value;
            _TagIds.Add(item);
            return;
          }
          else if (name == "TrackCriteria") {
            // Scalars go through their properties rather than their fields, so LimitToSeed and
            // PreplayTrackFromSeed record their set bits here.
            TrackCriteria = (byte[])value;
            return;
          }
          break;
        case 'A':
          if (name == "AlbumIds") {
            long item = (long)value;
            _AlbumIds.Add(item);
            return;
          }
          else if (name == "AlbumCriteria") {
            AlbumCriteria = (byte[])value;
            return;
          }
          break;
        case 'C':
          if (name == "ComposerIds") {
            long item = (long)value;
            _ComposerIds.Add(item);
            return;
          }
          else if (name == "ComposerCriteria") {
            ComposerCriteria = (byte[])value;
            return;
          }
          break;
        case 'P':
          if (name == "PerformerIds") {
            long item = (long)value;
            _PerformerIds.Add(item);
            return;
          }
          else if (name == "Playlists") {
            Sooid item = (Sooid)value;
            _Playlists.Add(item);
            return;
          }
          else if (name == "PerformanceIds") {
            long item = (long)value;
            _PerformanceIds.Add(item);
            return;
          }
          else if (name == "PreplayTrackFromSeed") {
            PreplayTrackFromSeed = (bool)value;
            return;
          }
          else if (name == "PerformerCriteria") {
            PerformerCriteria = (byte[])value;
            return;
          }
          break;
        case 'S':
          if (name == "Styles") {
            string item = (string)value;
            _Styles.Add(item);
            return;
          }
          break;
        case 'G':
          if (name == "Genres") {
            string item = (string)value;
            _Genres.Add(item);
            return;
          }
          break;
        case 'L':
          if (name == "Labels") {
            string item = (string)value;
            _Labels.Add(item);
            return;
          }
          else if (name == "LimitToSeed") {
            LimitToSeed = (bool)value;
            return;
          }
          else if (name == "LimitToLibrary") {
            // The value is unboxed as bool first, so a boxed bool is required, and a null value
            // throws instead of clearing the nullable field.
            LimitToLibrary = (bool)value;
            return;
          }
          break;
        case 'W':
          if (name == "WorkIds") {
            long item = (long)value;
            _WorkIds.Add(item);
            return;
          }
          else if (name == "WorkCriteria") {
            WorkCriteria = (byte[])value;
            return;
          }
          break;
        case 'U':
          if (name == "UseLocalGenres") {
            UseLocalGenres = (bool)value;
            return;
          }
          else if (name == "UseMetadataGenres") {
            UseMetadataGenres = (bool)value;
            return;
          }
          break;
        case 'I':
          if (name == "IncludeHidden") {
            IncludeHidden = (bool)value;
            return;
          }
          break;
        default:
          break;
      }
      // Reached by names with no matching case and by names whose first letter matches but whose
      // full name does not; for example "Tempo" enters case 'T', matches nothing, breaks, and is
      // stored here.
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }
    /// <summary>
    /// The twelve lists are rebuilt element by element, so the clone's lists are independent of
    /// this message's lists.
    /// </summary>
    public object Clone() {
      SwimMediaSpec res = new SwimMediaSpec();
      using (List<long>.Enumerator e = _TrackIds.GetEnumerator()) { while (e.MoveNext()) {
        res.TrackIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _AlbumIds.GetEnumerator()) { while (e.MoveNext()) {
        res.AlbumIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _ComposerIds.GetEnumerator()) { while (e.MoveNext()) {
        res.ComposerIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _PerformerIds.GetEnumerator()) { while (e.MoveNext()) {
        res.PerformerIds.Add(e.Current);
      } }
      using (List<string>.Enumerator e = _Styles.GetEnumerator()) { while (e.MoveNext()) {
        res.Styles.Add(e.Current);
      } }
      using (List<string>.Enumerator e = _Genres.GetEnumerator()) { while (e.MoveNext()) {
        res.Genres.Add(e.Current);
      } }
      using (List<string>.Enumerator e = _Labels.GetEnumerator()) { while (e.MoveNext()) {
        res.Labels.Add(e.Current);
      } }
      using (List<string>.Enumerator e = _Tags.GetEnumerator()) { while (e.MoveNext()) {
        res.Tags.Add(e.Current);
      } }
      using (List<Sooid>.Enumerator e = _TagIds.GetEnumerator()) { while (e.MoveNext()) {
        res.TagIds.Add(e.Current);
      } }
      using (List<Sooid>.Enumerator e = _Playlists.GetEnumerator()) { while (e.MoveNext()) {
        res.Playlists.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _WorkIds.GetEnumerator()) { while (e.MoveNext()) {
        res.WorkIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _PerformanceIds.GetEnumerator()) { while (e.MoveNext()) {
        res.PerformanceIds.Add(e.Current);
      } }
      // The scalars are copied through their setters, so the clone always has both _setFlag0 bits
      // raised and passes Validate, even when this message never set those fields.
      res.LimitToSeed = LimitToSeed;
      res.LimitToLibrary = LimitToLibrary;
      res.PreplayTrackFromSeed = PreplayTrackFromSeed;
      // Only the array references are copied, so the clone and this message share the same
      // criteria byte arrays.
      res.AlbumCriteria = AlbumCriteria;
      res.TrackCriteria = TrackCriteria;
      res.PerformerCriteria = PerformerCriteria;
      res.ComposerCriteria = ComposerCriteria;
      res.WorkCriteria = WorkCriteria;
      res.UseLocalGenres = UseLocalGenres;
      res.UseMetadataGenres = UseMetadataGenres;
      res.IncludeHidden = IncludeHidden;
      if (_dynamicmessage != null)
        res._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      return res;
    }
    /// <summary>
    /// Writes the lists first, each between BeginArray and EndArray even when it is empty, then the
    /// two required flags, always written (false when never set), then each optional field only
    /// when it is present, and last the DynamicMessage contents.
    /// </summary>
    public void Serialize(IMessageWriter writer) {
      writer.BeginArray("TrackIds");
      using (List<long>.Enumerator e = _TrackIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("TrackIds", e.Current);
      } }
      writer.EndArray("TrackIds");
      writer.BeginArray("AlbumIds");
      using (List<long>.Enumerator e = _AlbumIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("AlbumIds", e.Current);
      } }
      writer.EndArray("AlbumIds");
      writer.BeginArray("ComposerIds");
      using (List<long>.Enumerator e = _ComposerIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("ComposerIds", e.Current);
      } }
      writer.EndArray("ComposerIds");
      writer.BeginArray("PerformerIds");
      using (List<long>.Enumerator e = _PerformerIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("PerformerIds", e.Current);
      } }
      writer.EndArray("PerformerIds");
      writer.BeginArray("Styles");
      using (List<string>.Enumerator e = _Styles.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("Styles", e.Current);
      } }
      writer.EndArray("Styles");
      writer.BeginArray("Genres");
      using (List<string>.Enumerator e = _Genres.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("Genres", e.Current);
      } }
      writer.EndArray("Genres");
      writer.BeginArray("Labels");
      using (List<string>.Enumerator e = _Labels.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("Labels", e.Current);
      } }
      writer.EndArray("Labels");
      writer.BeginArray("Tags");
      using (List<string>.Enumerator e = _Tags.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("Tags", e.Current);
      } }
      writer.EndArray("Tags");
      writer.BeginArray("TagIds");
      using (List<Sooid>.Enumerator e = _TagIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("TagIds", e.Current);
      } }
      writer.EndArray("TagIds");
      writer.BeginArray("Playlists");
      using (List<Sooid>.Enumerator e = _Playlists.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("Playlists", e.Current);
      } }
      writer.EndArray("Playlists");
      writer.BeginArray("WorkIds");
      using (List<long>.Enumerator e = _WorkIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("WorkIds", e.Current);
      } }
      writer.EndArray("WorkIds");
      writer.BeginArray("PerformanceIds");
      using (List<long>.Enumerator e = _PerformanceIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("PerformanceIds", e.Current);
      } }
      writer.EndArray("PerformanceIds");
      writer.WriteField("LimitToSeed", _LimitToSeed);
      // The nullable flags and the criteria arrays are written only when they hold a value, so an
      // absent field produces no output at all.
      if (_LimitToLibrary.HasValue)
        writer.WriteField("LimitToLibrary", _LimitToLibrary.Value);
      writer.WriteField("PreplayTrackFromSeed", _PreplayTrackFromSeed);
      if (_AlbumCriteria != null)
        writer.WriteField("AlbumCriteria", _AlbumCriteria);
      if (_TrackCriteria != null)
        writer.WriteField("TrackCriteria", _TrackCriteria);
      if (_PerformerCriteria != null)
        writer.WriteField("PerformerCriteria", _PerformerCriteria);
      if (_ComposerCriteria != null)
        writer.WriteField("ComposerCriteria", _ComposerCriteria);
      if (_WorkCriteria != null)
        writer.WriteField("WorkCriteria", _WorkCriteria);
      if (_UseLocalGenres.HasValue)
        writer.WriteField("UseLocalGenres", _UseLocalGenres.Value);
      if (_UseMetadataGenres.HasValue)
        writer.WriteField("UseMetadataGenres", _UseMetadataGenres.Value);
      if (_IncludeHidden.HasValue)
        writer.WriteField("IncludeHidden", _IncludeHidden.Value);
      // Names kept from SetField or MakeObjectField are written after the known fields.
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize(writer);
    }
      /// <summary>
      /// No field of this class is an object type, so every call is handed to the DynamicMessage,
      /// and the caller fills the nested message it returns.
      /// </summary>
      public IMessage MakeObjectField(string name) {
        if (_dynamicmessage == null) {
          _dynamicmessage = new DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
      }
    /// <summary>
    /// The prefix is the path used in the error message; with prefix "root/spec" and LimitToSeed
    /// never set, it throws "Non-nullable field root/spec/LimitToSeed is missing". LimitToSeed is
    /// checked before PreplayTrackFromSeed.
    /// </summary>
    public void Validate(string prefix) {
      if ((_setFlag0 & 0x1) == 0)
        throw new FormatException(string.Format("Non-nullable field {0}/LimitToSeed is missing", prefix));
      if ((_setFlag0 & 0x2) == 0)
        throw new FormatException(string.Format("Non-nullable field {0}/PreplayTrackFromSeed is missing", prefix));
    }

    /// <summary>
    /// Lists are emptied in place, so references taken earlier from the getters now see empty
    /// lists. _setFlag0 returns to 0, so Validate fails until both required flags are set again,
    /// and extra fields are dropped.
    /// </summary>
    public void Clear() {
      _TrackIds.Clear();
      _AlbumIds.Clear();
      _ComposerIds.Clear();
      _PerformerIds.Clear();
      _Styles.Clear();
      _Genres.Clear();
      _Labels.Clear();
      _Tags.Clear();
      _TagIds.Clear();
      _Playlists.Clear();
      _WorkIds.Clear();
      _PerformanceIds.Clear();
      _LimitToSeed = default(bool);
      _LimitToLibrary = default(bool?);
      _PreplayTrackFromSeed = default(bool);
      _AlbumCriteria = null;
      _TrackCriteria = null;
      _PerformerCriteria = null;
      _ComposerCriteria = null;
      _WorkCriteria = null;
      _UseLocalGenres = default(bool?);
      _UseMetadataGenres = default(bool?);
      _IncludeHidden = default(bool?);
      _setFlag0 = 0;
      _dynamicmessage = null;
    }

    /// <summary>
    /// Holds the instance returned by Empty; the private constructor stops the holder class itself
    /// from being created.
    /// </summary>
    internal class Singleton {
      private Singleton() {}
      public static SwimMediaSpec Instance = new SwimMediaSpec();
    }
  }
}
