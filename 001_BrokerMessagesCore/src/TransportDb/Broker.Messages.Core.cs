namespace TransportDb {
/// <summary>
/// Wraps one required AlbumMetadata. Any field name it does not declare goes into a DynamicMessage
/// created on demand, so unknown fields survive SetField, Clone and Serialize.
/// </summary>
public class AlbumMediaContext: Messaging.IMessage, System.ICloneable {
  /// <summary>
  /// Stays null until an undeclared field name arrives through SetField or MakeObjectField. Clone,
  /// Serialize and Clear all check it or reset it.
  /// </summary>
  private Messaging.DynamicMessage _dynamicmessage;
  private AlbumMetadata _Album;
  public AlbumMediaContext() {
  }
  /// <summary>
  /// Returns the same shared instance on every call, so setting Album on it changes what every
  /// later caller of Empty sees.
  /// </summary>
  public static AlbumMediaContext Empty {
    get {
      return AlbumMediaContext.Singleton.Instance;
    }
  }
  /// <summary>
  /// GetType() reports the runtime type, so this class yields "TransportDb.AlbumMediaContext" and a
  /// subclass would report its own full name.
  /// </summary>
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public AlbumMetadata Album {
    get {
      return _Album;
    }
    set {
      _Album = value;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    // The first character picks a branch cheaply and the exact comparison confirms it. "Artist"
    // matches 'A' but fails the check, breaks out and goes to the dynamic message. A null name
    // throws NullReferenceException here, and an empty one throws IndexOutOfRangeException.
    switch (name[0]) {
      case 'A':
        if (name == "Album") {
          // A value of another type throws InvalidCastException. Null passes the cast and leaves
          // Album null, which Validate later rejects.
          var value_cast = (AlbumMetadata) value;
          Album = value_cast;
          return;
        }
        break;
    }
    // The dynamic message is created on first use only, so messages with no unknown fields carry
    // no dynamic storage.
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    _dynamicmessage.SetField(name, value);
  }
  public object Clone() {
    var clone = new AlbumMediaContext();
    // Deep copy: the nested album is cloned, not shared, so editing the clone's album leaves this
    // one untouched. A null album stays null.
    clone.Album = Album == null ? null : (AlbumMetadata) Album.Clone();
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    // Declared fields are written before the dynamic ones. Album is written as it stands, so call
    // Validate first if a complete message is required.
    writer.WriteObject("Album", _Album);
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  /// <summary>
  /// Returns a fresh empty child for the caller to fill. For "Album" it replaces any existing album
  /// rather than reusing it.
  /// </summary>
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
      case "Album":
        _Album = new AlbumMetadata();
        return _Album;
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  /// <summary>
  /// The prefix builds a path for the error text. With prefix "/ctx", a missing album reports
  /// "Non-nullable field /ctx/Album is missing", and the nested checks run under "/ctx/Album". Each
  /// check throws, so only the first failure is reported.
  /// </summary>
  public void Validate(string prefix) {
    if (_Album == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Album is missing", prefix));
    }
    _Album.Validate(prefix + "/Album");
  }
  /// <summary>
  /// After Clear, Album is null, so Validate fails until a new album is set. Dynamic fields are
  /// dropped together with their whole object.
  /// </summary>
  public void Clear() {
    _Album = default(AlbumMetadata);
    _dynamicmessage = null;
  }
  /// <summary>
  /// Holds the instance behind Empty. The private constructor keeps Singleton itself from being
  /// created, and the field is initialized before its first use.
  /// </summary>
  internal class Singleton {
    private Singleton() {
    }
    public static AlbumMediaContext Instance = new AlbumMediaContext();
  }
}
/// <summary>
/// Same shape as AlbumMediaContext, with one required PlaylistMetadata under the field name
/// "Playlist".
/// </summary>
public class PlaylistMediaContext: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  private PlaylistMetadata _Playlist;
  public PlaylistMediaContext() {
  }
  public static PlaylistMediaContext Empty {
    get {
      return PlaylistMediaContext.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public PlaylistMetadata Playlist {
    get {
      return _Playlist;
    }
    set {
      _Playlist = value;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      // Only "Playlist" is declared. A name like "Position" starts with 'P' but fails the exact
      // check and is stored dynamically.
      case 'P':
        if (name == "Playlist") {
          var value_cast = (PlaylistMetadata) value;
          Playlist = value_cast;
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
    var clone = new PlaylistMediaContext();
    // The playlist is cloned, so the clone and the source never share a nested object.
    clone.Playlist = Playlist == null ? null : (PlaylistMetadata) Playlist.Clone();
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    writer.WriteObject("Playlist", _Playlist);
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
      case "Playlist":
        // Replaces the current playlist with a new empty one each time, discarding what was there.
        _Playlist = new PlaylistMetadata();
        return _Playlist;
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  /// <summary>
  /// Dynamic fields are not checked. Only the declared playlist must be present and itself valid.
  /// </summary>
  public void Validate(string prefix) {
    if (_Playlist == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Playlist is missing", prefix));
    }
    _Playlist.Validate(prefix + "/Playlist");
  }
  public void Clear() {
    _Playlist = default(PlaylistMetadata);
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static PlaylistMediaContext Instance = new PlaylistMediaContext();
  }
}
/// <summary>
/// Declares no fields of its own, so every name passed to SetField or MakeObjectField ends up in
/// the dynamic message.
/// </summary>
public class FocusMediaContext: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  public FocusMediaContext() {
  }
  public static FocusMediaContext Empty {
    get {
      return FocusMediaContext.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    // The switch has no cases, so control always falls through to the dynamic message. A null or
    // empty name still throws at name[0].
    switch (name[0]) {
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    _dynamicmessage.SetField(name, value);
  }
  public object Clone() {
    var clone = new FocusMediaContext();
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  /// <summary>
  /// Writes nothing when no dynamic field has been set.
  /// </summary>
  public void Serialize(Messaging.IMessageWriter writer) {
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  /// <summary>
  /// Nothing is required, so every instance passes validation.
  /// </summary>
  public void Validate(string prefix) {
  }
  public void Clear() {
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static FocusMediaContext Instance = new FocusMediaContext();
  }
}
/// <summary>
/// Carries a required id and title plus a list of composers, each a PerformerMetadata with its own
/// checks.
/// </summary>
public class WorkMetadata: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  /// <summary>
  /// Bit 0x1 records that WorkId was assigned, since 0 is a legal id and cannot mark absence. Only
  /// the WorkId setter sets the bit, and Clear resets it.
  /// </summary>
  private uint _setFlag0;
  private long _WorkId;
  /// <summary>
  /// A missing title is shown by null itself, so it needs no presence bit.
  /// </summary>
  private string? _Title;
  /// <summary>
  /// Created with the object and never null. Clear empties it in place rather than replacing it.
  /// </summary>
  private System.Collections.Generic.List<PerformerMetadata> _Composers = new System.Collections.Generic.List<PerformerMetadata>();
  public WorkMetadata() {
  }
  public static WorkMetadata Empty {
    get {
      return WorkMetadata.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public long WorkId {
    get {
      return _WorkId;
    }
    // Setting WorkId to 0 still marks it present, so Validate accepts an explicit zero.
    set {
      _WorkId = value;
      _setFlag0 |= 0x1;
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
  public System.Collections.Generic.IList<PerformerMetadata> Composers {
    get {
      return _Composers;
    }
    // Copies the given items into a new list, so later changes to the caller's list do not reach
    // this message. The getter, by contrast, hands out the live list.
    set {
      _Composers = new System.Collections.Generic.List<PerformerMetadata>(value);
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      case 'W':
        if (name == "WorkId") {
          // Unboxing needs exactly a boxed long: a boxed int throws InvalidCastException and null
          // throws NullReferenceException.
          var value_cast = (long) value;
          WorkId = value_cast;
          return;
        }
        break;
      case 'T':
        if (name == "Title") {
          var value_cast = (string) value;
          Title = value_cast;
          return;
        }
        break;
      case 'C':
        // Each call appends one composer instead of replacing the list, so three calls yield three
        // entries.
        if (name == "Composers") {
          var value_cast = (PerformerMetadata) value;
          _Composers.Add(value_cast);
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
    var clone = new WorkMetadata();
    // Assigning through the property sets the clone's presence bit even when this instance's bit
    // is clear, so the clone passes the WorkId check.
    clone.WorkId = WorkId;
    clone.Title = Title;
    // Each composer is cloned into the clone's own list, giving a deep copy. The adds go through
    // the Composers getter, which returns that live list.
    var iterate1 = _Composers.GetEnumerator();
    while (iterate1.MoveNext()) {
      clone.Composers.Add((PerformerMetadata) iterate1.Current.Clone());
    }
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    // Values are written whether set or not, so an unset WorkId goes out as 0 and an unset Title
    // as null.
    writer.WriteField("WorkId", _WorkId);
    writer.WriteField("Title", _Title);
    // BeginArray and EndArray frame the list, and each element is written under the same field
    // name. An empty list still produces the pair of markers.
    writer.BeginArray("Composers");
    var iterate1 = _Composers.GetEnumerator();
    while (iterate1.MoveNext()) {
      writer.WriteObject("Composers", iterate1.Current);
    }
    writer.EndArray("Composers");
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
      // Appends a new empty composer and returns it, so each call grows the list by one element
      // that the caller then fills.
      case "Composers":
        var compose1 = new PerformerMetadata();
        _Composers.Add(compose1);
        return compose1;
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  public void Validate(string prefix) {
    if ((_setFlag0 & 0x1) == 0) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/WorkId is missing", prefix));
    }
    if (_Title == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Title is missing", prefix));
    }
    // The index counts list position for the error path. With prefix "/w", a bad second composer
    // reports under "/w[1]/Composers", with the index placed before the field name.
    int index1 = 0;
    var iterate1 = _Composers.GetEnumerator();
    while (iterate1.MoveNext()) {
      iterate1.Current.Validate(prefix + "[" + index1 + "]" + "/Composers");
      index1++;
    }
  }
  public void Clear() {
    _WorkId = 0L;
    _Title = default(string?);
    _Composers.Clear();
    _setFlag0 = 0;
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static WorkMetadata Instance = new WorkMetadata();
  }
}
/// <summary>
/// Pairs a required performance id with one required WorkMetadata, which is validated in turn.
/// </summary>
public class PerformanceMetadata: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  private uint _setFlag0;
  private long _PerformanceId;
  private WorkMetadata _Work;
  public PerformanceMetadata() {
  }
  public static PerformanceMetadata Empty {
    get {
      return PerformanceMetadata.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public long PerformanceId {
    get {
      return _PerformanceId;
    }
    set {
      _PerformanceId = value;
      // Marks the id present. Validate relies on this bit rather than on the value.
      _setFlag0 |= 0x1;
    }
  }
  public WorkMetadata Work {
    get {
      return _Work;
    }
    set {
      _Work = value;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      case 'P':
        if (name == "PerformanceId") {
          var value_cast = (long) value;
          PerformanceId = value_cast;
          return;
        }
        break;
      case 'W':
        if (name == "Work") {
          var value_cast = (WorkMetadata) value;
          Work = value_cast;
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
    var clone = new PerformanceMetadata();
    clone.PerformanceId = PerformanceId;
    // Cloning the work also clones its composer list, so the whole tree is copied.
    clone.Work = Work == null ? null : (WorkMetadata) Work.Clone();
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    writer.WriteField("PerformanceId", _PerformanceId);
    writer.WriteObject("Work", _Work);
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
      case "Work":
        // Starts a new empty work, replacing any current one. Its WorkId bit stays clear until the
        // id is set.
        _Work = new WorkMetadata();
        return _Work;
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  public void Validate(string prefix) {
    if ((_setFlag0 & 0x1) == 0) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/PerformanceId is missing", prefix));
    }
    // Checked after the id, so a message missing both reports only the id.
    if (_Work == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Work is missing", prefix));
    }
    _Work.Validate(prefix + "/Work");
  }
  public void Clear() {
    _PerformanceId = 0L;
    _Work = default(WorkMetadata);
    // Clearing the bit matters: without it, a cleared message would still pass the id check with
    // value 0.
    _setFlag0 = 0;
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static PerformanceMetadata Instance = new PerformanceMetadata();
  }
}
/// <summary>
/// Same layout as WorkMetadata, with AlbumId, Title and a MainPerformers list.
/// </summary>
public class AlbumMetadata: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  private uint _setFlag0;
  private long _AlbumId;
  private string? _Title;
  private System.Collections.Generic.List<PerformerMetadata> _MainPerformers = new System.Collections.Generic.List<PerformerMetadata>();
  public AlbumMetadata() {
  }
  public static AlbumMetadata Empty {
    get {
      return AlbumMetadata.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public long AlbumId {
    get {
      return _AlbumId;
    }
    set {
      _AlbumId = value;
      _setFlag0 |= 0x1;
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
  public System.Collections.Generic.IList<PerformerMetadata> MainPerformers {
    get {
      return _MainPerformers;
    }
    set {
      _MainPerformers = new System.Collections.Generic.List<PerformerMetadata>(value);
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      case 'A':
        if (name == "AlbumId") {
          var value_cast = (long) value;
          AlbumId = value_cast;
          return;
        }
        break;
      case 'T':
        if (name == "Title") {
          var value_cast = (string) value;
          Title = value_cast;
          return;
        }
        break;
      case 'M':
        if (name == "MainPerformers") {
          var value_cast = (PerformerMetadata) value;
          // As with Composers, each call adds one performer. The list is reset only by Clear or
          // the MainPerformers setter.
          _MainPerformers.Add(value_cast);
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
    var clone = new AlbumMetadata();
    clone.AlbumId = AlbumId;
    clone.Title = Title;
    var iterate1 = _MainPerformers.GetEnumerator();
    while (iterate1.MoveNext()) {
      clone.MainPerformers.Add((PerformerMetadata) iterate1.Current.Clone());
    }
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    writer.WriteField("AlbumId", _AlbumId);
    writer.WriteField("Title", _Title);
    // Elements are written in list order, so performers are serialized in the order they were
    // added.
    writer.BeginArray("MainPerformers");
    var iterate1 = _MainPerformers.GetEnumerator();
    while (iterate1.MoveNext()) {
      writer.WriteObject("MainPerformers", iterate1.Current);
    }
    writer.EndArray("MainPerformers");
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
      case "MainPerformers":
        var compose1 = new PerformerMetadata();
        _MainPerformers.Add(compose1);
        return compose1;
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  public void Validate(string prefix) {
    if ((_setFlag0 & 0x1) == 0) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/AlbumId is missing", prefix));
    }
    if (_Title == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Title is missing", prefix));
    }
    int index1 = 0;
    var iterate1 = _MainPerformers.GetEnumerator();
    while (iterate1.MoveNext()) {
      // With prefix "/ctx/Album", a first performer that has its id set but no name reports
      // "Non-nullable field /ctx/Album[0]/MainPerformers/Name is missing".
      iterate1.Current.Validate(prefix + "[" + index1 + "]" + "/MainPerformers");
      index1++;
    }
  }
  public void Clear() {
    _AlbumId = 0L;
    _Title = default(string?);
    // Empties the existing list in place, so a reference taken earlier from MainPerformers also
    // sees it emptied.
    _MainPerformers.Clear();
    _setFlag0 = 0;
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static AlbumMetadata Instance = new AlbumMetadata();
  }
}
/// <summary>
/// A leaf message with a required id and name and no nested messages.
/// </summary>
public class PerformerMetadata: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  private uint _setFlag0;
  private long _PerformerId;
  private string? _Name;
  public PerformerMetadata() {
  }
  public static PerformerMetadata Empty {
    get {
      return PerformerMetadata.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public long PerformerId {
    get {
      return _PerformerId;
    }
    set {
      _PerformerId = value;
      _setFlag0 |= 0x1;
    }
  }
  public string Name {
    get {
      return _Name;
    }
    set {
      _Name = value;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      case 'P':
        if (name == "PerformerId") {
          var value_cast = (long) value;
          PerformerId = value_cast;
          return;
        }
        break;
      case 'N':
        if (name == "Name") {
          var value_cast = (string) value;
          Name = value_cast;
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
    var clone = new PerformerMetadata();
    clone.PerformerId = PerformerId;
    clone.Name = Name;
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    writer.WriteField("PerformerId", _PerformerId);
    writer.WriteField("Name", _Name);
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  /// <summary>
  /// No declared field holds a message, so the empty switch sends every name to the dynamic
  /// message.
  /// </summary>
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  public void Validate(string prefix) {
    // The id is checked before the name, so only the id error appears when both are missing.
    if ((_setFlag0 & 0x1) == 0) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/PerformerId is missing", prefix));
    }
    if (_Name == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Name is missing", prefix));
    }
  }
  public void Clear() {
    _PerformerId = 0L;
    _Name = default(string?);
    _setFlag0 = 0;
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static PerformerMetadata Instance = new PerformerMetadata();
  }
}
/// <summary>
/// Like PerformerMetadata, but the id is a System.Sooid value rather than a long.
/// </summary>
public class PlaylistMetadata: Messaging.IMessage, System.ICloneable {
  private Messaging.DynamicMessage _dynamicmessage;
  private uint _setFlag0;
  private System.Sooid _PlaylistId;
  private string? _Name;
  public PlaylistMetadata() {
  }
  public static PlaylistMetadata Empty {
    get {
      return PlaylistMetadata.Singleton.Instance;
    }
  }
  public string MessageTypeName {
    get {
      return GetType().FullName;
    }
  }
  public System.Sooid PlaylistId {
    get {
      return _PlaylistId;
    }
    set {
      _PlaylistId = value;
      // Presence is tracked by the bit, not by comparing with default(System.Sooid), so an
      // explicitly set default value still counts as present.
      _setFlag0 |= 0x1;
    }
  }
  public string Name {
    get {
      return _Name;
    }
    set {
      _Name = value;
    }
  }
  public override string ToString() {
    return Messaging.StringMessageWriter.MessageToStringForLog(this);
  }
  public void SetField(string name, object value) {
    switch (name[0]) {
      case 'P':
        if (name == "PlaylistId") {
          // A value of any other type throws InvalidCastException here.
          var value_cast = (System.Sooid) value;
          PlaylistId = value_cast;
          return;
        }
        break;
      case 'N':
        if (name == "Name") {
          var value_cast = (string) value;
          Name = value_cast;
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
    var clone = new PlaylistMetadata();
    // The id is copied by assignment, which marks the clone's id present regardless of this
    // instance's bit.
    clone.PlaylistId = PlaylistId;
    clone.Name = Name;
    if (_dynamicmessage != null) {
      clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
    }
    return clone;
  }
  public void Serialize(Messaging.IMessageWriter writer) {
    writer.WriteField("PlaylistId", _PlaylistId);
    writer.WriteField("Name", _Name);
    if (_dynamicmessage != null) {
      _dynamicmessage.Serialize(writer);
    }
  }
  public Messaging.IMessage MakeObjectField(string name) {
    switch (name) {
    }
    if (_dynamicmessage == null) {
      _dynamicmessage = new Messaging.DynamicMessage();
    }
    return _dynamicmessage.MakeObjectField(name);
  }
  public void Validate(string prefix) {
    if ((_setFlag0 & 0x1) == 0) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/PlaylistId is missing", prefix));
    }
    if (_Name == null) {
      throw new System.FormatException(System.String.Format("Non-nullable field {0}/Name is missing", prefix));
    }
  }
  public void Clear() {
    // Resets the id to its default. Together with the bit cleared below, this makes Validate
    // report PlaylistId missing again.
    _PlaylistId = default(System.Sooid);
    _Name = default(string?);
    _setFlag0 = 0;
    _dynamicmessage = null;
  }
  internal class Singleton {
    private Singleton() {
    }
    public static PlaylistMetadata Instance = new PlaylistMetadata();
  }
}
}
