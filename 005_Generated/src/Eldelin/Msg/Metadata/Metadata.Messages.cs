/*
 * Defines two message types, CatalogNumber and WorkLite, each of which can be encoded to and
 * decoded from a positional binary stream, written field by field to an IMessageWriter, filled by
 * name through SetField and MakeObjectField, deep-cloned, and checked for required fields.
 * WorkLite nests CatalogNumber values alongside Description, Image and Common DateTime messages,
 * and its Clone, Validate and both Serialize methods recurse into those nested messages. Field
 * names a type does not declare fall through to a lazily created DynamicMessage, which is then
 * carried along by cloning and by name-based serialization. Binary Serialize and Deserialize must
 * list fields in the same order, because the stream holds no field names.
 */
using System;
using System.IO;
using Eldelin.Msg.Common;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.Metadata {
  /// <summary>
  /// Holds a catalogue system name, a number within it and an optional partial flag; Validate
  /// requires SystemName and Number, while IsPartial may be absent.
  /// </summary>
  public class CatalogNumber : IBinaryMessage, IMessage, ICloneable {
    public CatalogNumber() {
    }
    /// <summary>
    /// TypeId 13 with SchemaId 2 is the pair WorkLite.Deserialize passes when reading its
    /// CatalogNumbers array, so changing either here without the reader would break decoding of
    /// that array.
    /// </summary>
    public virtual int TypeId { get { return 13; } }
    public virtual int SchemaId { get { return 2; } }
    /// <summary>
    /// Every access returns the one instance created when the nested Singleton class initializes,
    /// not a fresh object.
    /// </summary>
    public static CatalogNumber Empty { get { return Singleton.Instance; } }
    public string MessageTypeName { get { return GetType().FullName; } }

    /// <summary>
    /// Stays null until SetField or MakeObjectField meets a name this type does not declare; from
    /// then on it stores those extra fields.
    /// </summary>
    private Messaging.DynamicMessage _dynamicmessage;
    private string _SystemName;
    private string _Number;
    private bool? _IsPartial;

    public string SystemName {
      get { return _SystemName; }
      set { _SystemName = value; }
    }

    public string Number {
      get { return _Number; }
      set { _Number = value; }
    }

    public bool? IsPartial {
      get { return _IsPartial; }
      set { _IsPartial = value; }
    }

    /// <summary>
    /// Writes the three fields in a fixed order with no names or tags; Deserialize must read them
    /// back in exactly this order, so a new field has to be added to both at the same position.
    /// </summary>
    public virtual void Serialize(System.IO.Stream s) {
      BinaryMessageUtils.WriteString(SystemName, s);
      BinaryMessageUtils.WriteString(Number, s);
      BinaryMessageUtils.WriteOptionalBoolean(IsPartial, s);
    }

    /// <summary>
    /// Reads from r starting at pos and advances pos past each field, so on return pos points at
    /// whatever follows this message, letting a containing message continue reading from there.
    /// </summary>
    public virtual void Deserialize(byte[] r, ref int pos) {
      SystemName = BinaryMessageUtils.ReadString(r, ref pos);
      Number = BinaryMessageUtils.ReadString(r, ref pos);
      IsPartial = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
    }

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    /// <summary>
    /// Switches on the first character of name and then compares the full name, so name must be
    /// non-empty; a name that matches no declared field, such as "Label", is handed to the dynamic
    /// message rather than rejected.
    /// </summary>
    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'S':
        if ("SystemName" == name) {
          SystemName = (string) value;
          return;
        }
        break;

      case 'N':
        if ("Number" == name) {
          Number = (string) value;
          return;
        }
        break;

      case 'I':
        if ("IsPartial" == name) {
          // Unboxes to bool, so value must be a boxed bool; null or another type throws here
          // instead of clearing the field.
          IsPartial = (bool) value;
          return;
        }
        break;

      default:
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    /// <summary>
    /// Strings and the nullable bool are copied as references or values, while the dynamic message
    /// is cloned, so later SetField calls on the copy leave the original's extra fields unchanged.
    /// </summary>
    public object Clone() {
      CatalogNumber clone = new CatalogNumber();
      clone.SystemName = SystemName;
      clone.Number = Number;
      clone.IsPartial = IsPartial;
      if (_dynamicmessage != null) {
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone();
      }
      return clone;
    }

    /// <summary>
    /// The required strings are always written, even when null, while IsPartial is written only
    /// when it has a value; dynamic fields follow the declared ones.
    /// </summary>
    public void Serialize(IMessageWriter writer) {
      writer.WriteField("SystemName", _SystemName);
      writer.WriteField("Number", _Number);
      if (_IsPartial.HasValue) writer.WriteField("IsPartial", _IsPartial.Value);
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// CatalogNumber declares no nested message fields, so every name goes to the dynamic message,
    /// which is created on first use.
    /// </summary>
    public IMessage MakeObjectField(string name) {
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Checks only the two required strings; prefix is this message's path inside its parent, so
    /// with prefix "Work[0]/CatalogNumbers" a missing name reports "Non-nullable field
    /// Work[0]/CatalogNumbers/SystemName is missing".
    /// </summary>
    public void Validate(string prefix) {
      if (_SystemName == null) {
        throw new System.FormatException(string.Format("Non-nullable field {0}/SystemName is missing", prefix));
      }
      if (_Number == null) {
        throw new System.FormatException(string.Format("Non-nullable field {0}/Number is missing", prefix));
      }
    }
    /// <summary>
    /// Drops the dynamic message too, so extra fields set by name are lost along with the declared
    /// ones.
    /// </summary>
    public void Clear() {
      _SystemName = null;
      _Number = null;
      _IsPartial = null;
      _dynamicmessage = null;
    }
    /// <summary>
    /// Nested holder whose static field is initialized once and then handed out by Empty.
    /// </summary>
    internal class Singleton {
      private Singleton() { }
      public static CatalogNumber Instance = new CatalogNumber();
    }
  }

  /// <summary>
  /// Summary of a work with required WorkId, ComposerId and Title, optional scalars and nested
  /// messages, and lists of ids and messages.
  /// </summary>
  public class WorkLite : IBinaryMessage, IMessage, ICloneable {
    public WorkLite() {
    }
    /// <summary>
    /// As with CatalogNumber, TypeId 14 and SchemaId 2 identify this type wherever it is read as a
    /// nested object.
    /// </summary>
    public virtual int TypeId { get { return 14; } }
    public virtual int SchemaId { get { return 2; } }
    public static WorkLite Empty { get { return Singleton.Instance; } }
    public string MessageTypeName { get { return GetType().FullName; } }

    private Messaging.DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit 0x1 records that WorkId was assigned and bit 0x2 that ComposerId was; System.Sooid is a
    /// value type here (it is used with Nullable and HasValue), so a null check cannot show whether
    /// these ids were ever set.
    /// </summary>
    private UInt32 _setFlag0;
    private System.Sooid _WorkId;
    private System.Sooid? _ZalsabexWorkId;
    /// <summary>
    /// List fields start empty rather than null, so Serialize, Clone, Validate and SetField can
    /// iterate or append without null checks.
    /// </summary>
    private List<System.Sooid> _SourceWorkIds = new List<System.Sooid>();
    private List<System.Sooid> _ComposerIds = new List<System.Sooid>();
    private System.Sooid _ComposerId;
    private string _Title;
    private int? _PerformanceCount;
    private string _Period;
    private string _Form;
    private Description _Description;
    private List<Image> _Images = new List<Image>();
    private string _MainClassificationNumber;
    private string _SecondaryClassificationNumber;
    private Eldelin.Msg.Common.DateTime _CompositionStartDate;
    private Eldelin.Msg.Common.DateTime _CompositionEndDate;
    private int? _LengthSeconds;
    private bool? _IsGloballyInteresting;
    private List<CatalogNumber> _CatalogNumbers = new List<CatalogNumber>();
    private List<System.Sooid> _SampleAlbumCoverIds = new List<System.Sooid>();
    private double? _Popularity;
    private double? _Weight;

    public System.Sooid WorkId {
      get { return _WorkId; }
      // Every assignment through this setter, including those in Deserialize and Clone, sets bit
      // 0x1, which Validate reads; writing _WorkId directly would not set it.
      set { _WorkId = value; _setFlag0 |= 0x1; }
    }

    public System.Sooid? ZalsabexWorkId {
      get { return _ZalsabexWorkId; }
      set { _ZalsabexWorkId = value; }
    }

    public System.Collections.Generic.IList<System.Sooid> SourceWorkIds {
      get { return _SourceWorkIds; }
      // Copies the given sequence into a new list, so later changes to the caller's collection are
      // not seen here, and a null value throws ArgumentNullException from the List constructor;
      // the getter returns the live list, which Clone and SetField append to directly.
      set { _SourceWorkIds = new List<System.Sooid>(value); }
    }

    public System.Collections.Generic.IList<System.Sooid> ComposerIds {
      get { return _ComposerIds; }
      set { _ComposerIds = new List<System.Sooid>(value); }
    }

    public System.Sooid ComposerId {
      get { return _ComposerId; }
      // Sets bit 0x2 for Validate in the same way the WorkId setter sets 0x1.
      set { _ComposerId = value; _setFlag0 |= 0x2; }
    }

    public string Title {
      get { return _Title; }
      set { _Title = value; }
    }

    public int? PerformanceCount {
      get { return _PerformanceCount; }
      set { _PerformanceCount = value; }
    }

    public string Period {
      get { return _Period; }
      set { _Period = value; }
    }

    public string Form {
      get { return _Form; }
      set { _Form = value; }
    }

    public Description Description {
      get { return _Description; }
      set { _Description = value; }
    }

    public System.Collections.Generic.IList<Image> Images {
      get { return _Images; }
      set { _Images = new List<Image>(value); }
    }

    public string MainClassificationNumber {
      get { return _MainClassificationNumber; }
      set { _MainClassificationNumber = value; }
    }

    public string SecondaryClassificationNumber {
      get { return _SecondaryClassificationNumber; }
      set { _SecondaryClassificationNumber = value; }
    }

    public Eldelin.Msg.Common.DateTime CompositionStartDate {
      get { return _CompositionStartDate; }
      set { _CompositionStartDate = value; }
    }

    public Eldelin.Msg.Common.DateTime CompositionEndDate {
      get { return _CompositionEndDate; }
      set { _CompositionEndDate = value; }
    }

    public int? LengthSeconds {
      get { return _LengthSeconds; }
      set { _LengthSeconds = value; }
    }

    public bool? IsGloballyInteresting {
      get { return _IsGloballyInteresting; }
      set { _IsGloballyInteresting = value; }
    }

    public System.Collections.Generic.IList<CatalogNumber> CatalogNumbers {
      get { return _CatalogNumbers; }
      set { _CatalogNumbers = new List<CatalogNumber>(value); }
    }

    public System.Collections.Generic.IList<System.Sooid> SampleAlbumCoverIds {
      get { return _SampleAlbumCoverIds; }
      set { _SampleAlbumCoverIds = new List<System.Sooid>(value); }
    }

    public double? Popularity {
      get { return _Popularity; }
      set { _Popularity = value; }
    }

    public double? Weight {
      get { return _Weight; }
      set { _Weight = value; }
    }

    /// <summary>
    /// Writes all twenty-one declared fields in declaration order with no names; the Optional
    /// helpers encode values that may be absent and the Array helpers encode lists, Deserialize
    /// must read them in this same order, and the dynamic message is not part of this encoding.
    /// </summary>
    public virtual void Serialize(System.IO.Stream s) {
      BinaryMessageUtils.WriteSooid(WorkId, s);
      BinaryMessageUtils.WriteOptionalSooid(ZalsabexWorkId, s);
      BinaryMessageUtils.WriteSooidArray(SourceWorkIds, s);
      BinaryMessageUtils.WriteSooidArray(ComposerIds, s);
      BinaryMessageUtils.WriteSooid(ComposerId, s);
      BinaryMessageUtils.WriteString(Title, s);
      BinaryMessageUtils.WriteOptionalInteger(PerformanceCount, s);
      BinaryMessageUtils.WriteOptionalString(Period, s);
      BinaryMessageUtils.WriteOptionalString(Form, s);
      BinaryMessageUtils.WriteOptionalObject(Description, s);
      BinaryMessageUtils.WriteObjectArray(Images, s);
      BinaryMessageUtils.WriteOptionalString(MainClassificationNumber, s);
      BinaryMessageUtils.WriteOptionalString(SecondaryClassificationNumber, s);
      BinaryMessageUtils.WriteOptionalObject(CompositionStartDate, s);
      BinaryMessageUtils.WriteOptionalObject(CompositionEndDate, s);
      BinaryMessageUtils.WriteOptionalInteger(LengthSeconds, s);
      BinaryMessageUtils.WriteOptionalBoolean(IsGloballyInteresting, s);
      BinaryMessageUtils.WriteObjectArray(CatalogNumbers, s);
      BinaryMessageUtils.WriteSooidArray(SampleAlbumCoverIds, s);
      BinaryMessageUtils.WriteOptionalDouble(Popularity, s);
      BinaryMessageUtils.WriteOptionalDouble(Weight, s);
    }

    /// <summary>
    /// Each read advances pos; nested messages are read with a schema and type id pair plus a type
    /// name, e.g. CatalogNumbers uses 2 and 13, the same pair CatalogNumber reports. Assigning
    /// through the properties sets both flag bits, so a decoded message passes the WorkId and
    /// ComposerId checks in Validate.
    /// </summary>
    public virtual void Deserialize(byte[] r, ref int pos) {
      WorkId = BinaryMessageUtils.ReadSooid(r, ref pos);
      ZalsabexWorkId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
      // The list setter copies the decoded array into a new list owned by this message.
      SourceWorkIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
      ComposerIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
      ComposerId = BinaryMessageUtils.ReadSooid(r, ref pos);
      Title = BinaryMessageUtils.ReadString(r, ref pos);
      PerformanceCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
      Period = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      Form = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      Description = (Description) BinaryMessageUtils.ReadOptionalObject(2, 20, "Eldelin.Msg.Metadata.Description", r, ref pos);
      Images = BinaryMessageUtils.ReadObjectArray<Image>(2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos);
      MainClassificationNumber = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      SecondaryClassificationNumber = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      CompositionStartDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      CompositionEndDate = (Eldelin.Msg.Common.DateTime) BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
      LengthSeconds = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
      IsGloballyInteresting = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
      CatalogNumbers = BinaryMessageUtils.ReadObjectArray<CatalogNumber>(2, 13, "Eldelin.Msg.Metadata.CatalogNumber", r, ref pos);
      SampleAlbumCoverIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
      Popularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
      Weight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
    }

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    /// <summary>
    /// Scalar names replace the current value, while list names append one element per call, so
    /// setting "ComposerIds" three times yields a list of three ids. Names are grouped by first
    /// character before the full comparison, and unmatched names go to the dynamic message.
    /// </summary>
    public void SetField(string name, object value) {
      switch (name[0]) {
      case 'W':
        if ("WorkId" == name) {
          // Going through the property rather than the field sets the presence bit that Validate
          // checks.
          WorkId = (System.Sooid) value;
          return;
        }
        if ("Weight" == name) {
          // Unboxing requires a boxed double; an int boxed as object, for instance, throws
          // InvalidCastException here.
          Weight = (double) value;
          return;
        }
        break;

      case 'R':
        if ("ZalsabexWorkId" == name) {
          ZalsabexWorkId = (System.Sooid) value;
          return;
        }
        break;

      case 'S':
        if ("SourceWorkIds" == name) {
          // Appends to the existing list instead of replacing it, so the array is built one
          // element per call.
          _SourceWorkIds.Add((System.Sooid) value);
          return;
        }
        if ("SecondaryClassificationNumber" == name) {
          SecondaryClassificationNumber = (string) value;
          return;
        }
        if ("SampleAlbumCoverIds" == name) {
          _SampleAlbumCoverIds.Add((System.Sooid) value);
          return;
        }
        break;

      case 'C':
        if ("ComposerIds" == name) {
          _ComposerIds.Add((System.Sooid) value);
          return;
        }
        if ("ComposerId" == name) {
          ComposerId = (System.Sooid) value;
          return;
        }
        if ("CompositionStartDate" == name) {
          CompositionStartDate = (Eldelin.Msg.Common.DateTime) value;
          return;
        }
        if ("CompositionEndDate" == name) {
          CompositionEndDate = (Eldelin.Msg.Common.DateTime) value;
          return;
        }
        if ("CatalogNumbers" == name) {
          _CatalogNumbers.Add((CatalogNumber) value);
          return;
        }
        break;

      case 'T':
        if ("Title" == name) {
          Title = (string) value;
          return;
        }
        break;

      case 'P':
        if ("PerformanceCount" == name) {
          PerformanceCount = (int) value;
          return;
        }
        if ("Period" == name) {
          Period = (string) value;
          return;
        }
        if ("Popularity" == name) {
          Popularity = (double) value;
          return;
        }
        break;

      case 'F':
        if ("Form" == name) {
          Form = (string) value;
          return;
        }
        break;

      case 'D':
        if ("Description" == name) {
          Description = (Description) value;
          return;
        }
        break;

      case 'I':
        if ("Images" == name) {
          _Images.Add((Image) value);
          return;
        }
        if ("IsGloballyInteresting" == name) {
          IsGloballyInteresting = (bool) value;
          return;
        }
        break;

      case 'M':
        if ("MainClassificationNumber" == name) {
          MainClassificationNumber = (string) value;
          return;
        }
        break;

      case 'L':
        if ("LengthSeconds" == name) {
          LengthSeconds = (int) value;
          return;
        }
        break;

      default:
        break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }

    /// <summary>
    /// Produces a deep copy: list fields are copied element by element into the clone's own lists,
    /// and nested Description, Image, DateTime and CatalogNumber messages are cloned, so editing
    /// the copy's nested messages leaves the original untouched; strings are shared.
    /// </summary>
    public object Clone() {
      WorkLite clone = new WorkLite();
      // Assigning through the properties marks WorkId and ComposerId as set on the clone.
      clone.WorkId = WorkId;
      clone.ZalsabexWorkId = ZalsabexWorkId;
      foreach (var entry in _SourceWorkIds) {
        clone.SourceWorkIds.Add(entry);
      }
      foreach (var entry in _ComposerIds) {
        clone.ComposerIds.Add(entry);
      }
      clone.ComposerId = ComposerId;
      clone.Title = Title;
      clone.PerformanceCount = PerformanceCount;
      clone.Period = Period;
      clone.Form = Form;
      // Nested optional messages are cloned only when present; otherwise the clone keeps its
      // default null.
      if (_Description != null) {
        clone.Description = (Description) Description.Clone();
      }
      foreach (var entry in _Images) {
        clone.Images.Add((Image) entry.Clone());
      }
      clone.MainClassificationNumber = MainClassificationNumber;
      clone.SecondaryClassificationNumber = SecondaryClassificationNumber;
      if (_CompositionStartDate != null) {
        clone.CompositionStartDate = (Eldelin.Msg.Common.DateTime) CompositionStartDate.Clone();
      }
      if (_CompositionEndDate != null) {
        clone.CompositionEndDate = (Eldelin.Msg.Common.DateTime) CompositionEndDate.Clone();
      }
      clone.LengthSeconds = LengthSeconds;
      clone.IsGloballyInteresting = IsGloballyInteresting;
      foreach (var entry in _CatalogNumbers) {
        clone.CatalogNumbers.Add((CatalogNumber) entry.Clone());
      }
      foreach (var entry in _SampleAlbumCoverIds) {
        clone.SampleAlbumCoverIds.Add(entry);
      }
      clone.Popularity = Popularity;
      clone.Weight = Weight;
      if (_dynamicmessage != null) {
        clone._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone();
      }
      return clone;
    }

    /// <summary>
    /// Arrays are always emitted between BeginArray and EndArray, even when empty, and each element
    /// repeats the array name; optional scalars and objects are skipped when absent, while WorkId,
    /// ComposerId and Title are always written. Dynamic fields come last.
    /// </summary>
    public void Serialize(IMessageWriter writer) {
      writer.WriteField("WorkId", _WorkId);
      if (_ZalsabexWorkId.HasValue) writer.WriteField("ZalsabexWorkId", _ZalsabexWorkId.Value);
      writer.BeginArray("SourceWorkIds");
      foreach (var entry in _SourceWorkIds) writer.WriteField("SourceWorkIds", entry);
      writer.EndArray("SourceWorkIds");
      writer.BeginArray("ComposerIds");
      foreach (var entry in _ComposerIds) writer.WriteField("ComposerIds", entry);
      writer.EndArray("ComposerIds");
      writer.WriteField("ComposerId", _ComposerId);
      writer.WriteField("Title", _Title);
      if (_PerformanceCount.HasValue) writer.WriteField("PerformanceCount", _PerformanceCount.Value);
      if (_Period != null) writer.WriteField("Period", _Period);
      if (_Form != null) writer.WriteField("Form", _Form);
      if (_Description != null) writer.WriteObject("Description", _Description);
      writer.BeginArray("Images");
      foreach (var entry in _Images) writer.WriteObject("Images", entry);
      writer.EndArray("Images");
      if (_MainClassificationNumber != null) writer.WriteField("MainClassificationNumber", _MainClassificationNumber);
      if (_SecondaryClassificationNumber != null) writer.WriteField("SecondaryClassificationNumber", _SecondaryClassificationNumber);
      if (_CompositionStartDate != null) writer.WriteObject("CompositionStartDate", _CompositionStartDate);
      if (_CompositionEndDate != null) writer.WriteObject("CompositionEndDate", _CompositionEndDate);
      if (_LengthSeconds.HasValue) writer.WriteField("LengthSeconds", _LengthSeconds.Value);
      if (_IsGloballyInteresting.HasValue) writer.WriteField("IsGloballyInteresting", _IsGloballyInteresting.Value);
      writer.BeginArray("CatalogNumbers");
      foreach (var entry in _CatalogNumbers) writer.WriteObject("CatalogNumbers", entry);
      writer.EndArray("CatalogNumbers");
      writer.BeginArray("SampleAlbumCoverIds");
      foreach (var entry in _SampleAlbumCoverIds) writer.WriteField("SampleAlbumCoverIds", entry);
      writer.EndArray("SampleAlbumCoverIds");
      if (_Popularity.HasValue) writer.WriteField("Popularity", _Popularity.Value);
      if (_Weight.HasValue) writer.WriteField("Weight", _Weight.Value);
      if (_dynamicmessage != null) {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Creates the nested message for the named field and returns it for the caller to fill: a
    /// single field such as Description is replaced by a new empty object, discarding any previous
    /// one, while a list field such as Images gets a new element appended. Other names go to the
    /// dynamic message.
    /// </summary>
    public IMessage MakeObjectField(string name) {
      if ("Description" == name) {
        _Description = new Description();
        return _Description;
      }

      if ("Images" == name) {
        var f = new Image();
        _Images.Add(f);
        return f;
      }

      if ("CompositionStartDate" == name) {
        _CompositionStartDate = new Eldelin.Msg.Common.DateTime();
        return _CompositionStartDate;
      }

      if ("CompositionEndDate" == name) {
        _CompositionEndDate = new Eldelin.Msg.Common.DateTime();
        return _CompositionEndDate;
      }

      if ("CatalogNumbers" == name) {
        var f = new CatalogNumber();
        _CatalogNumbers.Add(f);
        return f;
      }

      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Throws FormatException for the first missing required field, checking WorkId, ComposerId and
    /// Title in that order, then validates each present nested message with a path built from
    /// prefix.
    /// </summary>
    public void Validate(string prefix) {
      if ((_setFlag0 & 0x1) == 0) {
        throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
      }
      if ((_setFlag0 & 0x2) == 0) {
        throw new System.FormatException(string.Format("Non-nullable field {0}/ComposerId is missing", prefix));
      }
      if (_Title == null) {
        throw new System.FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
      }

      if (_Description != null) {
        _Description.Validate(prefix + "/Description");
      }

      // The index goes after the prefix and before the field name; with prefix "Work" the second
      // image is validated as "Work[1]/Images".
      int _iImages = 0;
      foreach (var msg in _Images) {
        msg.Validate(prefix + "[" + _iImages + "]" + "/Images");
        ++_iImages;
      }

      if (_CompositionStartDate != null) {
        _CompositionStartDate.Validate(prefix + "/CompositionStartDate");
      }

      if (_CompositionEndDate != null) {
        _CompositionEndDate.Validate(prefix + "/CompositionEndDate");
      }

      int _iCatalogNumbers = 0;
      foreach (var msg in _CatalogNumbers) {
        msg.Validate(prefix + "[" + _iCatalogNumbers + "]" + "/CatalogNumbers");
        ++_iCatalogNumbers;
      }
    }

    /// <summary>
    /// Resets scalar and optional fields and empties the lists in place, so list references taken
    /// earlier from the getters stay attached and see the empty list; the dynamic message is
    /// dropped.
    /// </summary>
    public void Clear() {
      _WorkId = default(System.Sooid);
      _ZalsabexWorkId = null;
      _SourceWorkIds.Clear();
      _ComposerIds.Clear();
      _ComposerId = default(System.Sooid);
      _Title = null;
      _PerformanceCount = null;
      _Period = null;
      _Form = null;
      _Description = null;
      _Images.Clear();
      _MainClassificationNumber = null;
      _SecondaryClassificationNumber = null;
      _CompositionStartDate = null;
      _CompositionEndDate = null;
      _LengthSeconds = null;
      _IsGloballyInteresting = null;
      _CatalogNumbers.Clear();
      _SampleAlbumCoverIds.Clear();
      _Popularity = null;
      _Weight = null;
      _dynamicmessage = null;
    }
    /// <summary>
    /// Holds the shared instance returned by Empty.
    /// </summary>
    internal class Singleton {
      private Singleton() { }
      public static WorkLite Instance = new WorkLite();
    }
  }

}
