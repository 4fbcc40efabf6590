/*
 * Defines six message classes for track tags and ID translations, each built to the same IMessage
 * and ICloneable shape. A caller fills a message by field name: SetField takes scalars and array
 * elements, and MakeObjectField creates nested messages. Validate then checks the required fields,
 * using a slash-separated path prefix in its errors. Any name that no typed field claims goes to a
 * DynamicMessage created on first use, which Serialize writes after the typed fields and which
 * Clone copies and Clear drops. FileInfo nests one Tags, and TranslateIdsResponse holds a list of
 * TranslatedIdItem.
 */
using System.Collections.Generic;
using System;
using Messaging;

namespace Eldelin.Msg.Metadata {
  /// <summary>
  /// Holds an ordered list of integers named Toc and has no required fields, so Validate accepts
  /// any state, including an empty list.
  /// </summary>
  public class CdToc
    : IMessage, ICloneable {
    /// <summary>
    /// Returns the one instance held by Singleton, which every caller shares. It is an ordinary
    /// mutable CdToc, so a SetField or Clear on it is seen by every later Empty call.
    /// </summary>
    public static CdToc Empty {
      get {
        return CdToc.Singleton.Instance;
      }
    }
    /// <summary>
    /// Uses the runtime type, so an instance of a derived class would report the derived class's
    /// full name.
    /// </summary>
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public IList<int> Toc {
      get {
        return _Toc;
      }
      // Copies the given sequence into a new List, so later changes to the caller's collection do
      // not show up here. A null value throws ArgumentNullException from the List constructor.
      set {
        _Toc = new List<int>(value);
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      // Switches on the first character before comparing the full name. A null name throws
      // NullReferenceException here and an empty one throws IndexOutOfRangeException, and the
      // other classes here dispatch the same way.
      switch (name[0]) {
      case 'T':
        if ("Toc" == name) {
          var casted_value = (int) value;
          // Each call appends one element rather than replacing the list: three calls with 150,
          // 20000 and 41000 give [150, 20000, 41000]. The unboxing cast accepts only a boxed int,
          // so a boxed long throws InvalidCastException.
          _Toc.Add(casted_value);
          return;
        }
        break;
      }
      // Any name not matched above goes to the dynamic message, including a name that differs only
      // in case, such as "toc", because the comparison is ordinal.
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new CdToc();
      { // Clone all the repeated fields in Toc
        var e = _Toc.GetEnumerator();
        while (e.MoveNext()) {
          // The elements are ints, so appending copies their values, and the clone's list is
          // independent of this one.
          ret.Toc.Add(e.Current);
        }
      }

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      // BeginArray and EndArray are called even when the list is empty, so an empty Toc is still
      // written as an array.
      writer.BeginArray("Toc");
      {
        var e = _Toc.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteField("Toc", e.Current);
        }
      }
      writer.EndArray("Toc");
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// CdToc has no nested message fields, so every name is forwarded to the dynamic message.
    /// </summary>
    public IMessage MakeObjectField(string name) {
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    public void Validate(string prefix) {}

    /// <summary>
    /// Leaves the same state a new instance has: an empty list and no dynamic extras.
    /// </summary>
    public void Clear() {
      _Toc.Clear();
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private List<int> _Toc = new List<int>();
    internal class Singleton {
      private Singleton() { }
      public static CdToc Instance = new CdToc();
    }
  }
  /// <summary>
  /// Wraps exactly one Tags message, which Validate requires.
  /// </summary>
  public class FileInfo
    : IMessage, ICloneable {
    public static FileInfo Empty {
      get {
        return FileInfo.Singleton.Instance;
      }
    }
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public Tags Tags {
      get {
        return _Tags;
      }
      // Stores the reference as given. Only Clone makes a separate copy of Tags.
      set {
        _Tags = value;
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'T':
        if ("Tags" == name) {
          var casted_value = (Tags) value;
          this.Tags = casted_value;
          return;
        }
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new FileInfo();
      // Deep-copies Tags through its own Clone. A null Tags stays null in the copy.
      if (this.Tags != null) {
        ret.Tags = (Tags) this.Tags.Clone();
      }

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      // Passes _Tags to the writer even when it is null. No presence check happens here; Validate
      // is where a missing Tags is caught.
      writer.WriteObject("Tags", _Tags);
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    public IMessage MakeObjectField(string name) {
      switch (name) {
      // Creates a new Tags and installs it before returning it, so the caller fills the nested
      // message in place. A second call for "Tags" replaces the first one.
      case "Tags": {
          var field = new Tags();
          _Tags = field;
          return field;
        }
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    /// <summary>
    /// With prefix "/Root", a missing Tags reports "Non-nullable field /Root/Tags is missing". If
    /// Tags is present but LengthMs was never set, the nested check reports "Non-nullable field
    /// /Root/Tags/LengthMs is missing".
    /// </summary>
    public void Validate(string prefix) {
      if (_Tags == null) {
        throw new FormatException(String.Format("Non-nullable field {0}/Tags is missing", prefix));
      }
      _Tags.Validate(prefix + "/Tags");
    }

    public void Clear() {
      _Tags = null;
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private Tags _Tags;
    internal class Singleton {
      private Singleton() { }
      public static FileInfo Instance = new FileInfo();
    }
  }
  /// <summary>
  /// Carries per-track text, numbers and ids. Only LengthMs is required; the five strings, the two
  /// Nullable ints and the four Nullable Sooid ids are optional.
  /// </summary>
  public class Tags
    : IMessage, ICloneable {
    public static Tags Empty {
      get {
        return Tags.Singleton.Instance;
      }
    }
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public string OriginalPath {
      get {
        return _OriginalPath;
      }
      set {
        _OriginalPath = value;
      }
    }
    public string Album {
      get {
        return _Album;
      }
      set {
        _Album = value;
      }
    }
    public string Artist {
      get {
        return _Artist;
      }
      set {
        _Artist = value;
      }
    }
    public string AlbumArtist {
      get {
        return _AlbumArtist;
      }
      set {
        _AlbumArtist = value;
      }
    }
    public string Title {
      get {
        return _Title;
      }
      set {
        _Title = value;
      }
    }
    public Nullable<int> MediaNumber {
      get {
        return _MediaNumber;
      }
      set {
        _MediaNumber = value;
      }
    }
    public Nullable<int> TrackNumber {
      get {
        return _TrackNumber;
      }
      set {
        _TrackNumber = value;
      }
    }
    /// <summary>
    /// LengthMs is a plain int, so its value alone cannot show whether it was ever assigned. The
    /// setter records that in _setFlag0, even when the value is 0.
    /// </summary>
    public int LengthMs {
      get {
        return _LengthMs;
      }
      set {
        _LengthMs = value;
        _setFlag0 |= 1U;
      }
    }
    public Nullable<Sooid> TidalTrackId {
      get {
        return _TidalTrackId;
      }
      set {
        _TidalTrackId = value;
      }
    }
    public Nullable<Sooid> QobuzTrackId {
      get {
        return _QobuzTrackId;
      }
      set {
        _QobuzTrackId = value;
      }
    }
    public Nullable<Sooid> HiroTrackId {
      get {
        return _HiroTrackId;
      }
      set {
        _HiroTrackId = value;
      }
    }
    public Nullable<Sooid> KKBoxTrackId {
      get {
        return _KKBoxTrackId;
      }
      set {
        _KKBoxTrackId = value;
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'O':
        if ("OriginalPath" == name) {
          var casted_value = (string) value;
          OriginalPath = casted_value;
          return;
        }
        break;
      // Names that share a first letter go to a nested switch on the full name. For example,
      // "Artist" takes case 'A' and then matches the second inner case.
      case 'A':
        switch (name) {
        case "Album": {
            var casted_value = (string) value;
            this.Album = casted_value;
            return;
          }
        case "Artist": {
            var casted_value = (string) value;
            Artist = casted_value;
            return;
          }
        case "AlbumArtist": {
            var casted_value = (string) value;
            AlbumArtist = casted_value;
            return;
          }
        }
        break;
      case 'T':
        switch (name) {
        case "Title": {
            var casted_value = (string) value;
            Title = casted_value;
            return;
          }
        case "TrackNumber": {
            // Unboxes to int and then wraps the result in Nullable. A null value throws
            // NullReferenceException while unboxing, so TrackNumber cannot be set back to null
            // through SetField.
            var casted_value = (int) value;
            TrackNumber = casted_value;
            return;
          }
        case "TidalTrackId": {
            var casted_value = (Sooid) value;
            TidalTrackId = casted_value;
            return;
          }
        }
        break;
      case 'M':
        if ("MediaNumber" == name) {
          var casted_value = (int) value;
          MediaNumber = casted_value;
          return;
        }
        break;
      case 'L':
        if ("LengthMs" == name) {
          var casted_value = (int) value;
          LengthMs = casted_value;
          return;
        }
        break;
      case 'Q':
        if ("QobuzTrackId" == name) {
          var casted_value = (Sooid) value;
          QobuzTrackId = casted_value;
          return;
        }
        break;
      case 'H':
        if ("HiroTrackId" == name) {
          var casted_value = (Sooid) value;
          HiroTrackId = casted_value;
          return;
        }
        break;
      case 'K':
        if ("KKBoxTrackId" == name) {
          var casted_value = (Sooid) value;
          KKBoxTrackId = casted_value;
          return;
        }
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new Tags();
      ret.OriginalPath = OriginalPath;
      ret.Album = this.Album;
      ret.Artist = Artist;
      ret.AlbumArtist = AlbumArtist;
      ret.Title = Title;
      ret.MediaNumber = MediaNumber;
      ret.TrackNumber = TrackNumber;
      // Assigning through the setter sets the copy's LengthMs flag whether or not this instance
      // had it set.
      ret.LengthMs = LengthMs;
      ret.TidalTrackId = TidalTrackId;
      ret.QobuzTrackId = QobuzTrackId;
      ret.HiroTrackId = HiroTrackId;
      ret.KKBoxTrackId = KKBoxTrackId;

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      // Optional strings and Nullable ints are skipped when absent. LengthMs is always written,
      // and it is 0 if it was never assigned.
      if (_OriginalPath != null) {
        writer.WriteField("OriginalPath", _OriginalPath);
      }
      if (_Album != null) {
        writer.WriteField("Album", _Album);
      }
      if (_Artist != null) {
        writer.WriteField("Artist", _Artist);
      }
      if (_AlbumArtist != null) {
        writer.WriteField("AlbumArtist", _AlbumArtist);
      }
      if (_Title != null) {
        writer.WriteField("Title", _Title);
      }
      if (_MediaNumber.HasValue) {
        writer.WriteField("MediaNumber", _MediaNumber.Value);
      }
      if (_TrackNumber.HasValue) {
        writer.WriteField("TrackNumber", _TrackNumber.Value);
      }
      writer.WriteField("LengthMs", _LengthMs);
      if (_TidalTrackId.HasValue) {
        writer.WriteField("TidalTrackId", _TidalTrackId.Value);
      }
      if (_QobuzTrackId.HasValue) {
        writer.WriteField("QobuzTrackId", _QobuzTrackId.Value);
      }
      if (_HiroTrackId.HasValue) {
        writer.WriteField("HiroTrackId", _HiroTrackId.Value);
      }
      if (_KKBoxTrackId.HasValue) {
        writer.WriteField("KKBoxTrackId", _KKBoxTrackId.Value);
      }
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Tags has no nested message fields, so every name is forwarded to the dynamic message.
    /// </summary>
    public IMessage MakeObjectField(string name) {
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    /// <summary>
    /// Checks only bit 1 of _setFlag0. The optional fields need no check.
    /// </summary>
    public void Validate(string prefix) {
      if ((_setFlag0 & 1U) != 1U) {
        throw new FormatException(String.Format("Non-nullable field {0}/LengthMs is missing", prefix));
      }
    }

    public void Clear() {
      _OriginalPath = null;
      _Album = null;
      _Artist = null;
      _AlbumArtist = null;
      _Title = null;
      _MediaNumber = null;
      _TrackNumber = null;
      _LengthMs = default(int);
      _TidalTrackId = null;
      _QobuzTrackId = null;
      _HiroTrackId = null;
      _KKBoxTrackId = null;
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    /// <summary>
    /// Bit 1 (1U) records that LengthMs was assigned through its setter. No other bit is used in
    /// this class.
    /// </summary>
    private UInt32 _setFlag0;
    private string _OriginalPath;
    private string _Album;
    private string _Artist;
    private string _AlbumArtist;
    private string _Title;
    private Nullable<int> _MediaNumber;
    private Nullable<int> _TrackNumber;
    private int _LengthMs;
    private Nullable<Sooid> _TidalTrackId;
    private Nullable<Sooid> _QobuzTrackId;
    private Nullable<Sooid> _HiroTrackId;
    private Nullable<Sooid> _KKBoxTrackId;
    internal class Singleton {
      private Singleton() { }
      public static Tags Instance = new Tags();
    }
  }
  /// <summary>
  /// Carries one optional Sooid. With no required fields, Validate accepts any state.
  /// </summary>
  public class TranslateAlbumIdResponse
    : IMessage, ICloneable {
    public static TranslateAlbumIdResponse Empty {
      get {
        return TranslateAlbumIdResponse.Singleton.Instance;
      }
    }
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public Nullable<Sooid> TranslatedAlbumId {
      get {
        return _TranslatedAlbumId;
      }
      set {
        _TranslatedAlbumId = value;
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'T':
        if ("TranslatedAlbumId" == name) {
          var casted_value = (Sooid) value;
          TranslatedAlbumId = casted_value;
          return;
        }
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new TranslateAlbumIdResponse();
      ret.TranslatedAlbumId = TranslatedAlbumId;

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      // Writes nothing for the id when none is set, so an empty response serializes only its
      // dynamic extras, if it has any.
      if (_TranslatedAlbumId.HasValue) {
        writer.WriteField("TranslatedAlbumId", _TranslatedAlbumId.Value);
      }
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    public IMessage MakeObjectField(string name) {
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    public void Validate(string prefix) {}

    public void Clear() {
      _TranslatedAlbumId = null;
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private Nullable<Sooid> _TranslatedAlbumId;
    internal class Singleton {
      private Singleton() { }
      public static TranslateAlbumIdResponse Instance = new TranslateAlbumIdResponse();
    }
  }
  public class TranslateIdsResponse
    : IMessage, ICloneable {
    public static TranslateIdsResponse Empty {
      get {
        return TranslateIdsResponse.Singleton.Instance;
      }
    }
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public IList<TranslatedIdItem> Ids {
      get {
        return _Ids;
      }
      set {
        // Copies the references into a new list. The items themselves are shared with the caller's
        // collection, not cloned.
        _Ids = new List<TranslatedIdItem>(value);
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'I':
        if ("Ids" == name) {
          // Appends the item object itself, so later changes to that object show up in this list.
          var casted_value = (TranslatedIdItem) value;
          _Ids.Add(casted_value);
          return;
        }
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new TranslateIdsResponse();
      { // Clone all the repeated fields in Ids
        var e = _Ids.GetEnumerator();
        while (e.MoveNext()) {
          // Unlike the Ids setter, Clone deep-copies each item with TranslatedIdItem.Clone.
          ret.Ids.Add((TranslatedIdItem) e.Current.Clone());
        }
      }

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      writer.BeginArray("Ids");
      {
        var e = _Ids.GetEnumerator();
        while (e.MoveNext()) {
          writer.WriteObject("Ids", e.Current);
        }
      }
      writer.EndArray("Ids");
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    public IMessage MakeObjectField(string name) {
      switch (name) {
      // Each call appends a new empty item and returns it for filling, so the elements keep the
      // order in which they were created.
      case "Ids": {
          var field = new TranslatedIdItem();
          _Ids.Add(field);
          return field;
        }
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    public void Validate(string prefix) {
      {
        var e = _Ids.GetEnumerator();
        var i = 0;
        while (e.MoveNext()) {
          ((IMessage) e.Current).Validate(prefix + "[" + i.ToString() + "]/Ids");
          i++;
        }
      }
    }

    public void Clear() {
      _Ids.Clear();
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private List<TranslatedIdItem> _Ids = new List<TranslatedIdItem>();
    internal class Singleton {
      private Singleton() { }
      public static TranslateIdsResponse Instance = new TranslateIdsResponse();
    }
  }
  /// <summary>
  /// Maps one Sooid in a named collection to another, and all three fields are required.
  /// </summary>
  public class TranslatedIdItem
    : IMessage, ICloneable {
    public static TranslatedIdItem Empty {
      get {
        return TranslatedIdItem.Singleton.Instance;
      }
    }
    public string MessageTypeName {
      get {
        return GetType().FullName;
      }
    }
    public Sooid Id {
      get {
        return _Id;
      }
      set {
        _Id = value;
        // Sooid is a value type, since it is used in Nullable<Sooid>, so an unset field holds
        // default(Sooid) and cannot show that it is absent. Bit 1U marks that Id was assigned and
        // bit 2U marks TranslatedId.
        _setFlag0 |= 1U;
      }
    }
    public string Collection {
      get {
        return _Collection;
      }
      set {
        _Collection = value;
      }
    }
    public Sooid TranslatedId {
      get {
        return _TranslatedId;
      }
      set {
        _TranslatedId = value;
        _setFlag0 |= 2U;
      }
    }

    public override string ToString() {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'I':
        if ("Id" == name) {
          var casted_value = (Sooid) value;
          Id = casted_value;
          return;
        }
        break;
      case 'C':
        if ("Collection" == name) {
          var casted_value = (string) value;
          Collection = casted_value;
          return;
        }
        break;
      case 'T':
        if ("TranslatedId" == name) {
          var casted_value = (Sooid) value;
          TranslatedId = casted_value;
          return;
        }
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    public object Clone() {
      var ret = new TranslatedIdItem();
      ret.Id = Id;
      ret.Collection = Collection;
      ret.TranslatedId = TranslatedId;

      if (_dynamicmessage != null) {
        ret._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
      }
      return ret;
    }

    public void Serialize(IMessageWriter writer) {
      // Writes all three fields without any presence check, including a null Collection. Absence
      // is caught only by Validate.
      writer.WriteField("Id", _Id);
      writer.WriteField("Collection", _Collection);
      writer.WriteField("TranslatedId", _TranslatedId);
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    public IMessage MakeObjectField(string name) {
      if (_dynamicmessage == null) {
        _dynamicmessage = new Messaging.DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }
    public void Validate(string prefix) {
      // Checks the fields in the order Id, Collection, TranslatedId and throws at the first one
      // missing. With only Collection set, the error names Id.
      if ((_setFlag0 & 1U) != 1U) {
        throw new FormatException(String.Format("Non-nullable field {0}/Id is missing", prefix));
      }
      if (_Collection == null) {
        throw new FormatException(String.Format("Non-nullable field {0}/Collection is missing", prefix));
      }
      if ((_setFlag0 & 2U) != 2U) {
        throw new FormatException(String.Format("Non-nullable field {0}/TranslatedId is missing", prefix));
      }
    }

    public void Clear() {
      _Id = default(Sooid);
      _Collection = null;
      _TranslatedId = default(Sooid);
      _dynamicmessage = null;
    }

    private Messaging.DynamicMessage _dynamicmessage;

    private UInt32 _setFlag0;
    private Sooid _Id;
    private string _Collection;
    private Sooid _TranslatedId;
    internal class Singleton {
      private Singleton() { }
      public static TranslatedIdItem Instance = new TranslatedIdItem();
    }
  }
}
