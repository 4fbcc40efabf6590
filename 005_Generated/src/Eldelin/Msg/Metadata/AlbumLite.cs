/*
 * Holds the metadata of one album as a message object that can be encoded in two ways: as a
 * compact positional binary stream (Serialize to a Stream and Deserialize from a byte array, which
 * must visit fields in the same order), or as named fields through an IMessageWriter. A
 * field-by-field reader can rebuild it by calling SetField for scalar values and list elements and
 * MakeObjectField for nested objects, while names it does not know are kept in a lazily created
 * DynamicMessage and written back out after the known fields. Validate checks the required fields,
 * using bit flags for the two required Sooid values, and then descends into nested objects. Clone
 * makes a deep copy, and Clear resets the fields so the instance can be reused.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.Metadata {

  public class AlbumLite : IBinaryMessage, IMessage, ICloneable {
    /// <summary>
    /// Collects fields that SetField or MakeObjectField could not map to a known property; it stays
    /// null until the first unknown name arrives, and Clone and the writer-based Serialize carry it
    /// along.
    /// </summary>
    DynamicMessage _dynamicmessage;
    /// <summary>
    /// Records which required value-type fields have been assigned: bit 0x1 is set by the AlbumId
    /// setter and bit 0x2 by the MainPerformerId setter, and Validate tests these bits because a
    /// struct cannot be checked for null.
    /// </summary>
    uint _setFlag0;
    public AlbumLite () {}
    /// <summary>
    /// Both identifiers are fixed constants and virtual, so a subclass can report different values.
    /// </summary>
    public virtual int TypeId {
      get { return 2; }
    }
    public virtual int SchemaId {
      get { return 2; }
    }
    /// <summary>
    /// Returns one instance shared by every caller; since its properties have public setters, a
    /// change made through Empty is seen everywhere it is used.
    /// </summary>
    public static AlbumLite Empty {
      get { return Singleton.Instance; }
    }
    /// <summary>
    /// The explicit static constructor keeps the C# compiler from marking the class
    /// beforefieldinit, so Instance is created when Singleton is first touched, which happens on
    /// the first read of Empty.
    /// </summary>
    internal class Singleton {
      static Singleton () {}
      private Singleton () {}
      public static AlbumLite Instance = new AlbumLite ();
    }
    public string MessageTypeName {
      get { return GetType ().FullName; }
    }
    Sooid _AlbumId;
    /// <summary>
    /// Writing this property, including through Deserialize or Clone, sets bit 0x1 so that Validate
    /// accepts the message; writing the field directly does not.
    /// </summary>
    public Sooid AlbumId {
      get { return _AlbumId; }
      set { _AlbumId = value; _setFlag0 |= 0x1; }
    }
    Nullable<Sooid> _ZalsabexReleaseId;
    public Nullable<Sooid> ZalsabexReleaseId {
      get { return _ZalsabexReleaseId; }
      set { _ZalsabexReleaseId = value; }
    }
    List<Sooid> _SourceAlbumIds = new List<Sooid> ();
    /// <summary>
    /// The setter copies the given sequence into a new list, so later changes to the caller's
    /// collection do not reach this message, while the getter hands out the live list; passing null
    /// makes the List constructor throw ArgumentNullException.
    /// </summary>
    public IList<Sooid> SourceAlbumIds {
      get { return _SourceAlbumIds; }
      set { _SourceAlbumIds = new List<Sooid> (value); }
    }
    Nullable<Sooid> _ZalsabexAlbumId;
    public Nullable<Sooid> ZalsabexAlbumId {
      get { return _ZalsabexAlbumId; }
      set { _ZalsabexAlbumId = value; }
    }
    string _Title;
    public string Title {
      get { return _Title; }
      set { _Title = value; }
    }
    string _PerformedBy;
    public string PerformedBy {
      get { return _PerformedBy; }
      set { _PerformedBy = value; }
    }
    string _LastFirstPerformedBySortKey;
    public string LastFirstPerformedBySortKey {
      get { return _LastFirstPerformedBySortKey; }
      set { _LastFirstPerformedBySortKey = value; }
    }
    List<Sooid> _AllMainPerformerIds = new List<Sooid> ();
    public IList<Sooid> AllMainPerformerIds {
      get { return _AllMainPerformerIds; }
      set { _AllMainPerformerIds = new List<Sooid> (value); }
    }
    List<Sooid> _MainPerformerIds = new List<Sooid> ();
    public IList<Sooid> MainPerformerIds {
      get { return _MainPerformerIds; }
      set { _MainPerformerIds = new List<Sooid> (value); }
    }
    Sooid _MainPerformerId;
    /// <summary>
    /// Writing this property sets bit 0x2 of _setFlag0, which Validate requires.
    /// </summary>
    public Sooid MainPerformerId {
      get { return _MainPerformerId; }
      set { _MainPerformerId = value; _setFlag0 |= 0x2; }
    }
    Eldelin.Msg.Common.DateTime _Date;
    public Eldelin.Msg.Common.DateTime Date {
      get { return _Date; }
      set { _Date = value; }
    }
    Eldelin.Msg.Common.DateTime _OriginalReleaseDate;
    public Eldelin.Msg.Common.DateTime OriginalReleaseDate {
      get { return _OriginalReleaseDate; }
      set { _OriginalReleaseDate = value; }
    }
    Eldelin.Msg.Common.DateTime _RecordingStartDate;
    public Eldelin.Msg.Common.DateTime RecordingStartDate {
      get { return _RecordingStartDate; }
      set { _RecordingStartDate = value; }
    }
    Eldelin.Msg.Common.DateTime _RecordingEndDate;
    public Eldelin.Msg.Common.DateTime RecordingEndDate {
      get { return _RecordingEndDate; }
      set { _RecordingEndDate = value; }
    }
    List<string> _Labels = new List<string> ();
    public IList<string> Labels {
      get { return _Labels; }
      set { _Labels = new List<string> (value); }
    }
    List<Image> _Images = new List<Image> ();
    public IList<Image> Images {
      get { return _Images; }
      set { _Images = new List<Image> (value); }
    }
    Nullable<bool> _ContainsExplicitContent;
    public Nullable<bool> ContainsExplicitContent {
      get { return _ContainsExplicitContent; }
      set { _ContainsExplicitContent = value; }
    }
    Nullable<Eldelin.Msg.Metadata.AlbumType> _Type;
    public Nullable<Eldelin.Msg.Metadata.AlbumType> Type {
      get { return _Type; }
      set { _Type = value; }
    }
    Nullable<int> _Rating;
    public Nullable<int> Rating {
      get { return _Rating; }
      set { _Rating = value; }
    }
    Nullable<bool> _IsPick;
    public Nullable<bool> IsPick {
      get { return _IsPick; }
      set { _IsPick = value; }
    }
    Nullable<bool> _IsLive;
    public Nullable<bool> IsLive {
      get { return _IsLive; }
      set { _IsLive = value; }
    }
    Nullable<bool> _IsCompilation;
    public Nullable<bool> IsCompilation {
      get { return _IsCompilation; }
      set { _IsCompilation = value; }
    }
    Nullable<bool> _IsBootleg;
    public Nullable<bool> IsBootleg {
      get { return _IsBootleg; }
      set { _IsBootleg = value; }
    }
    Eldelin.Msg.Common.DateTime _ReleaseDate;
    public Eldelin.Msg.Common.DateTime ReleaseDate {
      get { return _ReleaseDate; }
      set { _ReleaseDate = value; }
    }
    Eldelin.Msg.Metadata.AlbumFormat _AlbumFormat;
    public Eldelin.Msg.Metadata.AlbumFormat AlbumFormat {
      get { return _AlbumFormat; }
      set { _AlbumFormat = value; }
    }
    Nullable<int> _TrackCount;
    public Nullable<int> TrackCount {
      get { return _TrackCount; }
      set { _TrackCount = value; }
    }
    Nullable<double> _Popularity;
    public Nullable<double> Popularity {
      get { return _Popularity; }
      set { _Popularity = value; }
    }
    Nullable<double> _Weight;
    public Nullable<double> Weight {
      get { return _Weight; }
      set { _Weight = value; }
    }
    /// <summary>
    /// Writes every field positionally with no names or tags, so the order here must match
    /// Deserialize exactly; adding or reordering a field changes the wire format for both sides.
    /// </summary>
    public virtual void Serialize (System.IO.Stream s) {
      BinaryMessageUtils.WriteSooid (AlbumId, s);
      BinaryMessageUtils.WriteOptionalSooid (ZalsabexReleaseId, s);
      BinaryMessageUtils.WriteSooidArray (SourceAlbumIds, s);
      BinaryMessageUtils.WriteOptionalSooid (ZalsabexAlbumId, s);
      // Title goes through the non-optional string writer, while PerformedBy and the sort key use
      // the optional variants.
      BinaryMessageUtils.WriteString (Title, s);
      BinaryMessageUtils.WriteOptionalString (PerformedBy, s);
      BinaryMessageUtils.WriteOptionalString (LastFirstPerformedBySortKey, s);
      BinaryMessageUtils.WriteSooidArray (AllMainPerformerIds, s);
      BinaryMessageUtils.WriteSooidArray (MainPerformerIds, s);
      BinaryMessageUtils.WriteSooid (MainPerformerId, s);
      BinaryMessageUtils.WriteOptionalObject (Date, s);
      BinaryMessageUtils.WriteOptionalObject (OriginalReleaseDate, s);
      BinaryMessageUtils.WriteOptionalObject (RecordingStartDate, s);
      BinaryMessageUtils.WriteOptionalObject (RecordingEndDate, s);
      BinaryMessageUtils.WriteStringArray (Labels, s);
      BinaryMessageUtils.WriteObjectArray (Images, s);
      BinaryMessageUtils.WriteOptionalBoolean (ContainsExplicitContent, s);
      // The enum is stored as its underlying integer, or as an absent optional integer when Type
      // is null; Deserialize casts it back, so renumbering AlbumType members changes the meaning
      // of data already encoded.
      BinaryMessageUtils.WriteOptionalInteger ((Type.HasValue) ? new Nullable<int> ((int) Type) : new Nullable<int> (), s);
      BinaryMessageUtils.WriteOptionalInteger (Rating, s);
      BinaryMessageUtils.WriteOptionalBoolean (IsPick, s);
      BinaryMessageUtils.WriteOptionalBoolean (IsLive, s);
      BinaryMessageUtils.WriteOptionalBoolean (IsCompilation, s);
      BinaryMessageUtils.WriteOptionalBoolean (IsBootleg, s);
      BinaryMessageUtils.WriteOptionalObject (ReleaseDate, s);
      BinaryMessageUtils.WriteOptionalObject (AlbumFormat, s);
      BinaryMessageUtils.WriteOptionalInteger (TrackCount, s);
      BinaryMessageUtils.WriteOptionalDouble (Popularity, s);
      BinaryMessageUtils.WriteOptionalDouble (Weight, s);
    }
    /// <summary>
    /// Reads fields from r starting at pos, in the same order Serialize wrote them, and leaves pos
    /// just past the last field so a caller can continue reading what follows.
    /// </summary>
    public virtual void Deserialize (byte[] r, ref int pos) {
      // Assigning through the property sets the required-field flag, so a decoded message passes
      // the AlbumId and MainPerformerId checks in Validate.
      AlbumId = BinaryMessageUtils.ReadSooid (r, ref pos);
      ZalsabexReleaseId = BinaryMessageUtils.ReadOptionalSooid (r, ref pos);
      // The list setter copies the returned sequence into a fresh list owned by this message.
      SourceAlbumIds = BinaryMessageUtils.ReadSooidArray (r, ref pos);
      ZalsabexAlbumId = BinaryMessageUtils.ReadOptionalSooid (r, ref pos);
      Title = BinaryMessageUtils.ReadString (r, ref pos);
      PerformedBy = BinaryMessageUtils.ReadOptionalString (r, ref pos);
      LastFirstPerformedBySortKey = BinaryMessageUtils.ReadOptionalString (r, ref pos);
      AllMainPerformerIds = BinaryMessageUtils.ReadSooidArray (r, ref pos);
      MainPerformerIds = BinaryMessageUtils.ReadSooidArray (r, ref pos);
      MainPerformerId = BinaryMessageUtils.ReadSooid (r, ref pos);
      // The reader gets two numeric arguments and the full type name and returns an object that is
      // cast here; an absent date leaves the property null.
      Date = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject (1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      OriginalReleaseDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject (1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      RecordingStartDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject (1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      RecordingEndDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject (1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      Labels = BinaryMessageUtils.ReadStringArray (r, ref pos);
      Images = BinaryMessageUtils.ReadObjectArray<Image> (2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos);
      ContainsExplicitContent = BinaryMessageUtils.ReadOptionalBoolean (r, ref pos);
      // The optional integer is read into a temporary first so that null maps to a null Type and
      // any other value is cast to AlbumType; a number with no matching enum member is still kept
      // as that numeric value.
      int? tmpType = BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
      Type = (tmpType == null) ? new Nullable<Eldelin.Msg.Metadata.AlbumType> () : new Nullable<Eldelin.Msg.Metadata.AlbumType> ((Eldelin.Msg.Metadata.AlbumType) tmpType);
      Rating = BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
      IsPick = BinaryMessageUtils.ReadOptionalBoolean (r, ref pos);
      IsLive = BinaryMessageUtils.ReadOptionalBoolean (r, ref pos);
      IsCompilation = BinaryMessageUtils.ReadOptionalBoolean (r, ref pos);
      IsBootleg = BinaryMessageUtils.ReadOptionalBoolean (r, ref pos);
      ReleaseDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject (1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      AlbumFormat = (Eldelin.Msg.Metadata.AlbumFormat) BinaryMessageUtils.ReadOptionalObject (2, 36, "Eldelin.Msg.Metadata.AlbumFormat", r, ref pos);
      TrackCount = BinaryMessageUtils.ReadOptionalInteger (r, ref pos);
      Popularity = BinaryMessageUtils.ReadOptionalDouble (r, ref pos);
      Weight = BinaryMessageUtils.ReadOptionalDouble (r, ref pos);
    }
    public override string ToString () {
      return StringMessageWriter.MessageToStringForLog (this);
    }
    /// <summary>
    /// Used by readers that supply one named value at a time: a single-valued field is overwritten,
    /// while a repeated field such as SourceAlbumIds, Labels or Images gains one element per call.
    /// The value is cast or unboxed to the exact field type, so, for example, a long passed for
    /// Rating throws InvalidCastException instead of converting.
    /// </summary>
    public void SetField (string name, object value) {
      // Dispatching on the first character narrows the string comparisons to a few names per
      // letter; an empty name throws IndexOutOfRangeException here and a null name throws
      // NullReferenceException.
      switch (name[0]) {
      case 'A':
        if (name == "AlbumId") {
          var _value = (Sooid) value;
          this.AlbumId = _value;
          return;
        } else if (name == "AllMainPerformerIds") {
          var _value = (Sooid) value;
          // Appends to the private list directly, so calling SetField three times with this name
          // yields three entries rather than one.
          this._AllMainPerformerIds.Add (_value);
          return;
        } else if (name == "AlbumFormat") {
          var _value = (Eldelin.Msg.Metadata.AlbumFormat) value;
          this.AlbumFormat = _value;
          return;
        }
        break;
      case 'R':
        if (name == "ZalsabexReleaseId") {
          var _value = (Sooid) value;
          this.ZalsabexReleaseId = _value;
          return;
        } else if (name == "ZalsabexAlbumId") {
          var _value = (Sooid) value;
          this.ZalsabexAlbumId = _value;
          return;
        } else if (name == "RecordingStartDate") {
          var _value = (Eldelin.Msg.Common.DateTime) value;
          this.RecordingStartDate = _value;
          return;
        } else if (name == "RecordingEndDate") {
          var _value = (Eldelin.Msg.Common.DateTime) value;
          this.RecordingEndDate = _value;
          return;
        } else if (name == "Rating") {
          var _value = (int) value;
          this.Rating = _value;
          return;
        } else if (name == "ReleaseDate") {
          var _value = (Eldelin.Msg.Common.DateTime) value;
          this.ReleaseDate = _value;
          return;
        }
        break;
      case 'S':
        if (name == "SourceAlbumIds") {
          var _value = (Sooid) value;
          this._SourceAlbumIds.Add (_value);
          return;
        }
        break;
      case 'T':
        if (name == "Title") {
          var _value = (string) value;
          this.Title = _value;
          return;
        } else if (name == "Type") {
          // Enum values are converted by EnumHelper.SetFieldParse rather than a plain cast, and it
          // receives _dynamicmessage by reference, so it may create or change that object.
          var _value = (Eldelin.Msg.Metadata.AlbumType) EnumHelper.SetFieldParse (name, typeof (Eldelin.Msg.Metadata.AlbumType), value, ref _dynamicmessage);
          this.Type = _value;
          return;
        } else if (name == "TrackCount") {
          var _value = (int) value;
          this.TrackCount = _value;
          return;
        }
        break;
      case 'P':
        if (name == "PerformedBy") {
          var _value = (string) value;
          this.PerformedBy = _value;
          return;
        } else if (name == "Popularity") {
          var _value = (double) value;
          this.Popularity = _value;
          return;
        }
        break;
      case 'L':
        if (name == "LastFirstPerformedBySortKey") {
          var _value = (string) value;
          this.LastFirstPerformedBySortKey = _value;
          return;
        } else if (name == "Labels") {
          var _value = (string) value;
          this._Labels.Add (_value);
          return;
        }
        break;
      case 'M':
        if (name == "MainPerformerIds") {
          var _value = (Sooid) value;
          this._MainPerformerIds.Add (_value);
          return;
        } else if (name == "MainPerformerId") {
          var _value = (Sooid) value;
          this.MainPerformerId = _value;
          return;
        }
        break;
      case 'D':
        if (name == "Date") {
          var _value = (Eldelin.Msg.Common.DateTime) value;
          this.Date = _value;
          return;
        }
        break;
      case 'O':
        if (name == "OriginalReleaseDate") {
          var _value = (Eldelin.Msg.Common.DateTime) value;
          this.OriginalReleaseDate = _value;
          return;
        }
        break;
      case 'I':
        if (name == "Images") {
          var _value = (Eldelin.Msg.Metadata.Image) value;
          this._Images.Add (_value);
          return;
        } else if (name == "IsPick") {
          var _value = (bool) value;
          this.IsPick = _value;
          return;
        } else if (name == "IsLive") {
          var _value = (bool) value;
          this.IsLive = _value;
          return;
        } else if (name == "IsCompilation") {
          var _value = (bool) value;
          this.IsCompilation = _value;
          return;
        } else if (name == "IsBootleg") {
          var _value = (bool) value;
          this.IsBootleg = _value;
          return;
        }
        break;
      case 'C':
        if (name == "ContainsExplicitContent") {
          var _value = (bool) value;
          this.ContainsExplicitContent = _value;
          return;
        }
        break;
      case 'W':
        if (name == "Weight") {
          var _value = (double) value;
          this.Weight = _value;
          return;
        }
        break;
      default:
        break;
      }
      // Any name not matched above, including a known letter with an unknown name, reaches this
      // point and is kept in the dynamic message, which is created on first use.
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage ();
      }
      _dynamicmessage.SetField (name, value);
    }
    /// <summary>
    /// Builds an independent copy: Sooid, nullable and string values are assigned directly, list
    /// contents are copied element by element into the new instance's own lists, and nested
    /// DateTime, Image and AlbumFormat objects are cloned so edits to the copy never reach the
    /// original.
    /// </summary>
    public object Clone () {
      AlbumLite ret = new AlbumLite ();
      // Assigning through the setters also sets the copy's required-field flags, whatever the
      // flags of the source.
      ret.AlbumId = AlbumId;
      ret.ZalsabexReleaseId = ZalsabexReleaseId;
      foreach (var tmpnext in _SourceAlbumIds) {
        ret.SourceAlbumIds.Add (tmpnext);
      }
      ret.ZalsabexAlbumId = ZalsabexAlbumId;
      ret.Title = Title;
      ret.PerformedBy = PerformedBy;
      ret.LastFirstPerformedBySortKey = LastFirstPerformedBySortKey;
      foreach (var tmpnext in _AllMainPerformerIds) {
        ret.AllMainPerformerIds.Add (tmpnext);
      }
      foreach (var tmpnext in _MainPerformerIds) {
        ret.MainPerformerIds.Add (tmpnext);
      }
      ret.MainPerformerId = MainPerformerId;
      // The null check keeps an absent date absent in the copy instead of calling Clone on null.
      if (_Date != null) {
        ret.Date = (Eldelin.Msg.Common.DateTime) Date.Clone ();
      }
      if (_OriginalReleaseDate != null) {
        ret.OriginalReleaseDate = (Eldelin.Msg.Common.DateTime) OriginalReleaseDate.Clone ();
      }
      if (_RecordingStartDate != null) {
        ret.RecordingStartDate = (Eldelin.Msg.Common.DateTime) RecordingStartDate.Clone ();
      }
      if (_RecordingEndDate != null) {
        ret.RecordingEndDate = (Eldelin.Msg.Common.DateTime) RecordingEndDate.Clone ();
      }
      foreach (var tmpnext in _Labels) {
        ret.Labels.Add (tmpnext);
      }
      foreach (var tmpnext in _Images) {
        // Each image is cloned on its own, so the copy's list holds new Image objects rather than
        // shared references.
        ret.Images.Add ((Eldelin.Msg.Metadata.Image) tmpnext.Clone ());
      }
      ret.ContainsExplicitContent = ContainsExplicitContent;
      ret.Type = Type;
      ret.Rating = Rating;
      ret.IsPick = IsPick;
      ret.IsLive = IsLive;
      ret.IsCompilation = IsCompilation;
      ret.IsBootleg = IsBootleg;
      if (_ReleaseDate != null) {
        ret.ReleaseDate = (Eldelin.Msg.Common.DateTime) ReleaseDate.Clone ();
      }
      if (_AlbumFormat != null) {
        ret.AlbumFormat = (Eldelin.Msg.Metadata.AlbumFormat) AlbumFormat.Clone ();
      }
      ret.TrackCount = TrackCount;
      ret.Popularity = Popularity;
      ret.Weight = Weight;
      // Unknown fields are cloned too, so the writer-based Serialize of the copy produces them as
      // well.
      if (_dynamicmessage != null) {
        ret._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone ();
      }
      return ret;
    }
    /// <summary>
    /// Writes fields by name: AlbumId, Title and MainPerformerId are always written, while nullable
    /// values and nested objects are written only when present, so an absent field is missing from
    /// the output rather than written as null.
    /// </summary>
    public void Serialize (IMessageWriter writer) {
      writer.WriteField ("AlbumId", _AlbumId);
      if (_ZalsabexReleaseId.HasValue) {
        writer.WriteField ("ZalsabexReleaseId", _ZalsabexReleaseId.Value);
      }
      // Each repeated field is bracketed by BeginArray and EndArray, with every element written
      // under the array's own name; an empty list still produces the begin and end pair.
      writer.BeginArray ("SourceAlbumIds");
      foreach (var tmpnext in _SourceAlbumIds) {
        writer.WriteField ("SourceAlbumIds", tmpnext);
      }
      writer.EndArray ("SourceAlbumIds");
      if (_ZalsabexAlbumId.HasValue) {
        writer.WriteField ("ZalsabexAlbumId", _ZalsabexAlbumId.Value);
      }
      writer.WriteField ("Title", _Title);
      if (_PerformedBy != null) {
        writer.WriteField ("PerformedBy", _PerformedBy);
      }
      if (_LastFirstPerformedBySortKey != null) {
        writer.WriteField ("LastFirstPerformedBySortKey", _LastFirstPerformedBySortKey);
      }
      writer.BeginArray ("AllMainPerformerIds");
      foreach (var tmpnext in _AllMainPerformerIds) {
        writer.WriteField ("AllMainPerformerIds", tmpnext);
      }
      writer.EndArray ("AllMainPerformerIds");
      writer.BeginArray ("MainPerformerIds");
      foreach (var tmpnext in _MainPerformerIds) {
        writer.WriteField ("MainPerformerIds", tmpnext);
      }
      writer.EndArray ("MainPerformerIds");
      writer.WriteField ("MainPerformerId", _MainPerformerId);
      if (_Date != null) {
        writer.WriteObject ("Date", _Date);
      }
      if (_OriginalReleaseDate != null) {
        writer.WriteObject ("OriginalReleaseDate", _OriginalReleaseDate);
      }
      if (_RecordingStartDate != null) {
        writer.WriteObject ("RecordingStartDate", _RecordingStartDate);
      }
      if (_RecordingEndDate != null) {
        writer.WriteObject ("RecordingEndDate", _RecordingEndDate);
      }
      writer.BeginArray ("Labels");
      foreach (var tmpnext in _Labels) {
        writer.WriteField ("Labels", tmpnext);
      }
      writer.EndArray ("Labels");
      writer.BeginArray ("Images");
      foreach (var tmpnext in _Images) {
        writer.WriteObject ("Images", tmpnext);
      }
      writer.EndArray ("Images");
      if (_ContainsExplicitContent.HasValue) {
        writer.WriteField ("ContainsExplicitContent", _ContainsExplicitContent.Value);
      }
      if (_Type.HasValue) {
        // An enum value whose name is "Messaging_Unknown" is left out, so Type appears in the
        // output only with a name other than that one.
        if (_Type.Value.ToString () != "Messaging_Unknown") {
          writer.WriteField ("Type", _Type.Value.ToString ());
        }
      }
      if (_Rating.HasValue) {
        writer.WriteField ("Rating", _Rating.Value);
      }
      if (_IsPick.HasValue) {
        writer.WriteField ("IsPick", _IsPick.Value);
      }
      if (_IsLive.HasValue) {
        writer.WriteField ("IsLive", _IsLive.Value);
      }
      if (_IsCompilation.HasValue) {
        writer.WriteField ("IsCompilation", _IsCompilation.Value);
      }
      if (_IsBootleg.HasValue) {
        writer.WriteField ("IsBootleg", _IsBootleg.Value);
      }
      if (_ReleaseDate != null) {
        writer.WriteObject ("ReleaseDate", _ReleaseDate);
      }
      if (_AlbumFormat != null) {
        writer.WriteObject ("AlbumFormat", _AlbumFormat);
      }
      if (_TrackCount.HasValue) {
        writer.WriteField ("TrackCount", _TrackCount.Value);
      }
      if (_Popularity.HasValue) {
        writer.WriteField ("Popularity", _Popularity.Value);
      }
      if (_Weight.HasValue) {
        writer.WriteField ("Weight", _Weight.Value);
      }
      // Fields kept from unknown input are written last, after every known field.
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }
    /// <summary>
    /// Creates an empty nested object for the named field, stores it in this message and returns it
    /// so the caller can fill it in place; calling it again for a single-valued field such as Date
    /// replaces the previous object.
    /// </summary>
    public IMessage MakeObjectField (string name) {
      if (name == "Date") {
        _Date = new Eldelin.Msg.Common.DateTime ();
        return _Date;
      }
      if (name == "OriginalReleaseDate") {
        _OriginalReleaseDate = new Eldelin.Msg.Common.DateTime ();
        return _OriginalReleaseDate;
      }
      if (name == "RecordingStartDate") {
        _RecordingStartDate = new Eldelin.Msg.Common.DateTime ();
        return _RecordingStartDate;
      }
      if (name == "RecordingEndDate") {
        _RecordingEndDate = new Eldelin.Msg.Common.DateTime ();
        return _RecordingEndDate;
      }
      // For the repeated Images field each call appends a new Image instead of replacing, so a
      // reader producing three images calls this three times.
      if (name == "Images") {
        Eldelin.Msg.Metadata.Image ret = new Eldelin.Msg.Metadata.Image ();
        _Images.Add (ret);
        return ret;
      }
      if (name == "ReleaseDate") {
        _ReleaseDate = new Eldelin.Msg.Common.DateTime ();
        return _ReleaseDate;
      }
      if (name == "AlbumFormat") {
        _AlbumFormat = new Eldelin.Msg.Metadata.AlbumFormat ();
        return _AlbumFormat;
      }
      // Unknown object names are delegated to the dynamic message, which is created here if no
      // unknown field has arrived yet.
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage ();
      }
      return _dynamicmessage.MakeObjectField (name);
    }
    /// <summary>
    /// Throws FormatException at the first missing required field, with prefix giving the path of
    /// this message inside its parent, then validates each nested object present, extending the
    /// path so an error deeper down names where it occurred.
    /// </summary>
    public void Validate (string prefix) {
      // AlbumId is a struct and cannot be null, so only the flag set by its setter shows whether
      // it was ever assigned.
      if ((_setFlag0 & 0x1) != 0x1) {
        throw new FormatException (string.Format ("Non-nullable field {0}/AlbumId is missing", prefix));
      }
      // Title is the only reference-typed required field and is checked for null; an empty string
      // passes.
      if (_Title == null) {
        throw new FormatException (string.Format ("Non-nullable field {0}/Title is missing", prefix));
      }
      if ((_setFlag0 & 0x2) != 0x2) {
        throw new FormatException (string.Format ("Non-nullable field {0}/MainPerformerId is missing", prefix));
      }
      // Optional nested objects are validated only when present; a null date is accepted.
      if (_Date != null) {
        _Date.Validate (prefix + "/Date");
      }
      if (_OriginalReleaseDate != null) {
        _OriginalReleaseDate.Validate (prefix + "/OriginalReleaseDate");
      }
      if (_RecordingStartDate != null) {
        _RecordingStartDate.Validate (prefix + "/RecordingStartDate");
      }
      if (_RecordingEndDate != null) {
        _RecordingEndDate.Validate (prefix + "/RecordingEndDate");
      }
      // The running index goes into the path of each image, so with prefix "/album" a failure in
      // the third image is reported under "/album[2]/Images".
      int _Images_idx = 0;
      foreach (var tmpnext in _Images) {
        tmpnext.Validate (prefix + "[" + _Images_idx.ToString () + "]/Images");
        ++_Images_idx;
      }
      if (_ReleaseDate != null) {
        _ReleaseDate.Validate (prefix + "/ReleaseDate");
      }
      if (_AlbumFormat != null) {
        _AlbumFormat.Validate (prefix + "/AlbumFormat");
      }
    }
    /// <summary>
    /// Resets every field to its empty state so the instance can be refilled.
    /// </summary>
    public void Clear () {
      // Required Sooid fields return to the default struct value.
      _AlbumId = new Sooid ();
      _ZalsabexReleaseId = new Nullable<Sooid> ();
      // Lists are emptied in place rather than replaced, so a list previously obtained from a
      // getter is emptied too.
      _SourceAlbumIds.Clear ();
      _ZalsabexAlbumId = new Nullable<Sooid> ();
      _Title = null;
      _PerformedBy = null;
      _LastFirstPerformedBySortKey = null;
      _AllMainPerformerIds.Clear ();
      _MainPerformerIds.Clear ();
      _MainPerformerId = new Sooid ();
      _Date = null;
      _OriginalReleaseDate = null;
      _RecordingStartDate = null;
      _RecordingEndDate = null;
      _Labels.Clear ();
      _Images.Clear ();
      // Nullable fields are reset to no value, which the writer-based Serialize then omits.
      _ContainsExplicitContent = new Nullable<bool> ();
      _Type = new Nullable<Eldelin.Msg.Metadata.AlbumType> ();
      _Rating = new Nullable<int> ();
      _IsPick = new Nullable<bool> ();
      _IsLive = new Nullable<bool> ();
      _IsCompilation = new Nullable<bool> ();
      _IsBootleg = new Nullable<bool> ();
      _ReleaseDate = null;
      _AlbumFormat = null;
      _TrackCount = new Nullable<int> ();
      _Popularity = new Nullable<double> ();
      _Weight = new Nullable<double> ();
    }
  }
}
