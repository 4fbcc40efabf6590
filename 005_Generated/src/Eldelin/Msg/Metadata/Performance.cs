/*
 * Holds one Performance message, which has scalar fields, a list of Sooid ids, a nested
 * PerformanceDates, a list of Credit messages and an arbitrary IMessage in UserData. It converts
 * between a positional binary stream, a named-field IMessageWriter, and field-by-field building
 * through SetField and MakeObjectField. During that building, list fields grow by one element per
 * call. PerformanceId and WorkId are required value types tracked by bits in _setFlag0. Validate
 * checks those bits, then recurses into Dates and into every Credit with a path prefix. Clone
 * deep-copies the nested messages and list elements. Clear empties the two lists in place rather
 * than replacing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Messaging;
namespace Eldelin.Msg.Metadata
{
  public class Performance: IBinaryMessage, ICloneable
  {
     internal class Singleton
     {
      private Singleton()
      { }
      public static Performance Instance = new Performance();
     }

    public Performance()
    {
    }

    public Sooid PerformanceId
    {
      get
      {
        return _PerformanceId;
      }

      set
      {
        _PerformanceId = value;
        // Bit 1 records that PerformanceId was assigned; Validate cannot detect its absence any
        // other way.
        _setFlag0 |= ((uint) 1);
      }
    }

    public Sooid? ZalsabexPerformanceId
    {
      get
      {
        return _ZalsabexPerformanceId;
      }

      set
      {
        _ZalsabexPerformanceId = value;
      }
    }

    public IList<Sooid> SourcePerformanceIds
    {
      get
      {
        return _SourcePerformanceIds;
      }

      set
      {
        // The setter copies value into a new list, so later changes to the caller's list do not
        // reach this object, and a null value makes the List constructor throw
        // ArgumentNullException. The getter, by contrast, returns the internal list itself, which
        // Clone uses to add elements directly.
        _SourcePerformanceIds = new List<Sooid>(value);
      }
    }

    public Sooid WorkId
    {
      get
      {
        return _WorkId;
      }

      set
      {
        _WorkId = value;
        // Bit 2 records WorkId; once both required setters have run, _setFlag0 is 3.
        _setFlag0 |= ((uint) 2);
      }
    }

    public string Location
    {
      get
      {
        return _Location;
      }

      set
      {
        _Location = value;
      }
    }

    public PerformanceDates Dates
    {
      get
      {
        return _Dates;
      }

      set
      {
        _Dates = value;
      }
    }

    public int? LengthSeconds
    {
      get
      {
        return _LengthSeconds;
      }

      set
      {
        _LengthSeconds = value;
      }
    }

    public bool? IsPick
    {
      get
      {
        return _IsPick;
      }

      set
      {
        _IsPick = value;
      }
    }

    public string Notes
    {
      get
      {
        return _Notes;
      }

      set
      {
        _Notes = value;
      }
    }

    public IList<Credit> Credits
    {
      get
      {
        return _Credits;
      }

      set
      {
        // Like SourcePerformanceIds, the setter stores a copy of the list, but the Credit objects
        // inside are shared, not cloned.
        _Credits = new List<Credit>(value);
      }
    }

    public int? TrackCount
    {
      get
      {
        return _TrackCount;
      }

      set
      {
        _TrackCount = value;
      }
    }

    public bool? IsComplete
    {
      get
      {
        return _IsComplete;
      }

      set
      {
        _IsComplete = value;
      }
    }

    public long? ContentHash
    {
      get
      {
        return _ContentHash;
      }

      set
      {
        _ContentHash = value;
      }
    }

    public long? Timestamp
    {
      get
      {
        return _Timestamp;
      }

      set
      {
        _Timestamp = value;
      }
    }

    /// <summary>
    /// UserData can hold any message type. Clone requires that it also implement ICloneable, and
    /// MakeObjectField never creates one.
    /// </summary>
    public IMessage UserData
    {
      get
      {
        return _UserData;
      }

      set
      {
        _UserData = value;
      }
    }

    
    public virtual int TypeId
    {
      get
      {
        return 17;
      }
    }

    public virtual int SchemaId
    {
      get
      {
        return 2;
      }
    }

    /// <summary>
    /// Every caller receives the same shared instance, so mutating it affects all users of Empty.
    /// </summary>
    public static Performance Empty
    {
      get
      {
        return Singleton.Instance;
      }
    }

    /// <summary>
    /// The order here must match Deserialize exactly, because fields carry no names in the binary
    /// form. The list fields are written through the array helpers, and the nested objects through
    /// the optional helpers.
    /// </summary>
    public virtual void Serialize(Stream s)
    {
      BinaryMessageUtils.WriteSooid(PerformanceId, s);
      BinaryMessageUtils.WriteOptionalSooid(ZalsabexPerformanceId, s);
      BinaryMessageUtils.WriteSooidArray(SourcePerformanceIds, s);
      BinaryMessageUtils.WriteSooid(WorkId, s);
      BinaryMessageUtils.WriteOptionalString(Location, s);
      BinaryMessageUtils.WriteOptionalObject(Dates, s);
      BinaryMessageUtils.WriteOptionalInteger(LengthSeconds, s);
      BinaryMessageUtils.WriteOptionalBoolean(IsPick, s);
      BinaryMessageUtils.WriteOptionalString(Notes, s);
      BinaryMessageUtils.WriteObjectArray(Credits, s);
      BinaryMessageUtils.WriteOptionalInteger(TrackCount, s);
      BinaryMessageUtils.WriteOptionalBoolean(IsComplete, s);
      BinaryMessageUtils.WriteOptionalLong(ContentHash, s);
      BinaryMessageUtils.WriteOptionalLong(Timestamp, s);
      BinaryMessageUtils.WriteOptionalMessage(UserData, s);
    }

    
    /// <summary>
    /// Each value passes through its property setter, so the required-field flags get set and the
    /// two list setters copy the arrays that were read.
    /// </summary>
    public virtual void Deserialize(byte[] r, ref int pos)
    {
      PerformanceId = BinaryMessageUtils.ReadSooid(r, ref pos);
      ZalsabexPerformanceId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
      SourcePerformanceIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
      WorkId = BinaryMessageUtils.ReadSooid(r, ref pos);
      Location = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      // The nested reader is given two numeric ids and the full type name, and its result is cast
      // to PerformanceDates. The first id equals the SchemaId these classes report.
      Dates = (PerformanceDates) BinaryMessageUtils.ReadOptionalObject(2, 19, "Eldelin.Msg.Metadata.PerformanceDates", r, ref pos);
      LengthSeconds = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
      IsPick = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
      Notes = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      // Credits are read the same way, with their own ids and type name, into a typed list that
      // the setter then copies.
      Credits = BinaryMessageUtils.ReadObjectArray<Credit>(2, 4, "Eldelin.Msg.Metadata.Credit", r, ref pos);
      TrackCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
      IsComplete = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
      ContentHash = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
      Timestamp = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
      UserData = BinaryMessageUtils.ReadOptionalMessage(r, ref pos);
    }

    public string MessageTypeName
    {
      get
      {
        return this.GetType().FullName;
      }
    }

    public override string ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }

    public void SetField(string name, object value)
    {
      // The first character selects a group of candidate names, then the full compare picks the
      // field. Unboxing casts require value to be exactly the field's type, e.g. a boxed int for
      // ContentHash throws InvalidCastException.
      switch (name[0])
      {
        case 'P':
          if (name == "PerformanceId")
          {
            Sooid t_PerformanceId = (Sooid) value;
            PerformanceId = t_PerformanceId;
            return;
          }
          break;
        case 'R':
          if (name == "ZalsabexPerformanceId")
          {
            Sooid t_ZalsabexPerformanceId = (Sooid) value;
            ZalsabexPerformanceId = t_ZalsabexPerformanceId;
            return;
          }
          break;
        case 'S':
          // For a list field, each call appends one element rather than replacing the list, so n
          // calls with this name add n ids.
          if (name == "SourcePerformanceIds")
          {
            Sooid t_SourcePerformanceId = (Sooid) value;
            ((List<Sooid>) _SourcePerformanceIds).Add(t_SourcePerformanceId);
            return;
          }
          break;
        case 'W':
          if (name == "WorkId")
          {
            Sooid t_WorkId = (Sooid) value;
            WorkId = t_WorkId;
            return;
          }
          break;
        case 'L':
          if (name == "Location")
          {
            string t_Location = (string) value;
            Location = t_Location;
            return;
          }
          if (name == "LengthSeconds")
          {
            int t_LengthSeconds = (int) value;
            LengthSeconds = t_LengthSeconds;
            return;
          }
          break;
        case 'D':
          if (name == "Dates")
          {
            PerformanceDates t_Dates = (PerformanceDates) value;
            Dates = t_Dates;
            return;
          }
          break;
        case 'I':
          if (name == "IsPick")
          {
            bool t_IsPick = (bool) value;
            IsPick = t_IsPick;
            return;
          }
          if (name == "IsComplete")
          {
            bool t_IsComplete = (bool) value;
            IsComplete = t_IsComplete;
            return;
          }
          break;
        case 'N':
          if (name == "Notes")
          {
            string t_Notes = (string) value;
            Notes = t_Notes;
            return;
          }
          break;
        case 'C':
          // Appends one Credit per call; a Credit given here is stored as is, not copied.
          if (name == "Credits")
          {
            Credit t_Credit = (Credit) value;
            ((List<Credit>) _Credits).Add(t_Credit);
            return;
          }
          if (name == "ContentHash")
          {
            long t_ContentHash = (long) value;
            ContentHash = t_ContentHash;
            return;
          }
          break;
        case 'T':
          if (name == "TrackCount")
          {
            int t_TrackCount = (int) value;
            TrackCount = t_TrackCount;
            return;
          }
          if (name == "Timestamp")
          {
            long t_Timestamp = (long) value;
            Timestamp = t_Timestamp;
            return;
          }
          break;
        case 'U':
          if (name == "UserData")
          {
            IMessage t_UserData = (IMessage) value;
            UserData = t_UserData;
            return;
          }
          break;
      }
      // Names that match no declared field are kept in the lazily created dynamic message rather
      // than rejected.
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      _dynamicmessage.SetField(name, value);
    }

    public object Clone()
    {
      var t = new Performance();
      t.PerformanceId = PerformanceId;
      t.ZalsabexPerformanceId = ZalsabexPerformanceId;
      // Ids are value copies. Adding them through the clone's getter fills the clone's own list,
      // which its field initializer created.
      foreach (Sooid element in _SourcePerformanceIds)
      {
        t.SourcePerformanceIds.Add(element);
      }
      t.WorkId = WorkId;
      t.Location = Location;
      if (_Dates != null)
      {
        // The nested Dates is cloned rather than shared, so editing the copy leaves the original
        // untouched.
        t.Dates = (PerformanceDates) Dates.Clone();
      }
      t.LengthSeconds = LengthSeconds;
      t.IsPick = IsPick;
      t.Notes = Notes;
      foreach (Credit element in _Credits)
      {
        // Each Credit is cloned, so the two Performance objects share no Credit instance.
        t.Credits.Add((Credit) element.Clone());
      }
      t.TrackCount = TrackCount;
      t.IsComplete = IsComplete;
      t.ContentHash = ContentHash;
      t.Timestamp = Timestamp;
      if (_UserData != null)
      {
        // The cast to ICloneable throws InvalidCastException if the stored UserData does not
        // implement it.
        t.UserData = (IMessage) ((ICloneable) UserData).Clone();
      }
      if (_dynamicmessage != null)
      {
        t._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      }
      return t;
    }

    /// <summary>
    /// Scalar optional fields are written only when non-null. Both lists are always written between
    /// BeginArray and EndArray, so an empty list still appears as an empty array. Each element is
    /// written under the array's own name.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      writer.WriteField("PerformanceId", _PerformanceId);
      if (_ZalsabexPerformanceId != null)
      {
        writer.WriteField("ZalsabexPerformanceId", (Sooid)_ZalsabexPerformanceId);
      }
      writer.BeginArray("SourcePerformanceIds");
      foreach (Sooid element in _SourcePerformanceIds)
      {
        writer.WriteField("SourcePerformanceIds", element);
      }
      writer.EndArray("SourcePerformanceIds");
      writer.WriteField("WorkId", _WorkId);
      if (_Location != null)
      {
        writer.WriteField("Location", _Location);
      }
      if (_Dates != null)
      {
        writer.WriteObject("Dates", _Dates);
      }
      if (_LengthSeconds != null)
      {
        writer.WriteField("LengthSeconds", (int)_LengthSeconds);
      }
      if (_IsPick != null)
      {
        writer.WriteField("IsPick", (bool)_IsPick);
      }
      if (_Notes != null)
      {
        writer.WriteField("Notes", _Notes);
      }
      writer.BeginArray("Credits");
      foreach (Credit element in _Credits)
      {
        writer.WriteObject("Credits", element);
      }
      writer.EndArray("Credits");
      if (_TrackCount != null)
      {
        writer.WriteField("TrackCount", (int)_TrackCount);
      }
      if (_IsComplete != null)
      {
        writer.WriteField("IsComplete", (bool)_IsComplete);
      }
      if (_ContentHash != null)
      {
        writer.WriteField("ContentHash", (long)_ContentHash);
      }
      if (_Timestamp != null)
      {
        writer.WriteField("Timestamp", (long)_Timestamp);
      }
      if (_UserData != null)
      {
        writer.WriteMessage("UserData", _UserData);
      }
      if (_dynamicmessage != null)
      {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Used while building a message from named input: the caller receives a fresh child object and
    /// fills it in place.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
      switch (name)
      {
        case "Dates":
          // A second "Dates" request replaces the earlier object instead of merging into it.
          _Dates = new PerformanceDates();
          return _Dates;
        case "Credits":
          // Each "Credits" request appends a new empty Credit and returns it, so the elements keep
          // the order in which they were requested.
          var arrayElement_Credit = new Credit();
          _Credits.Add(arrayElement_Credit);
          return arrayElement_Credit;
        case "UserData":
          // No object is created for UserData, so the caller receives null for this name.
          return null;
      }
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Checks stop at the first failure. Dates and each Credit are validated with an extended path,
    /// and UserData is not validated.
    /// </summary>
    public void Validate(String prefix)
    {
      if ((_setFlag0 & ((uint) 1)) == 0)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/PerformanceId is missing", prefix));
      }
      if ((_setFlag0 & ((uint) 2)) == 0)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/WorkId is missing", prefix));
      }
      if (_Dates != null)
      {
        _Dates.Validate(prefix + "/Dates");
      }
      int index_Credit = 0;
      foreach (var element in _Credits)
      {
        // With prefix "/p", the second credit is validated with "/p[1]/Credits", so its errors
        // read like "Non-nullable field /p[1]/Credits/... is missing".
        element.Validate(prefix + "[" + index_Credit + "]" + "/Credits");
        index_Credit++;
      }
    }

    public void Clear()
    {
      _PerformanceId = new Sooid();
      _ZalsabexPerformanceId = null;
      // The list is emptied in place, so any reference obtained earlier from the getter sees it
      // become empty too.
      _SourcePerformanceIds.Clear();
      _WorkId = new Sooid();
      _Location = null;
      _Dates = null;
      _LengthSeconds = null;
      _IsPick = null;
      _Notes = null;
      _Credits.Clear();
      _TrackCount = null;
      _IsComplete = null;
      _ContentHash = null;
      _Timestamp = null;
      _UserData = null;
      // Resetting the flags makes Validate fail until PerformanceId and WorkId are set again.
      _setFlag0 = 0;
      _dynamicmessage = null;
    }

    private DynamicMessage _dynamicmessage;

    uint _setFlag0;
    private Sooid _PerformanceId;
    private Sooid? _ZalsabexPerformanceId;
    /// <summary>
    /// Both lists start empty and are never null after construction, which lets SetField, Clone,
    /// Serialize and Validate enumerate or append without null checks.
    /// </summary>
    private List<Sooid> _SourcePerformanceIds = new List<Sooid>();
    private Sooid _WorkId;
    private string _Location;
    private PerformanceDates _Dates;
    private int? _LengthSeconds;
    private bool? _IsPick;
    private string _Notes;
    private List<Credit> _Credits = new List<Credit>();
    private int? _TrackCount;
    private bool? _IsComplete;
    private long? _ContentHash;
    private long? _Timestamp;
    private IMessage _UserData;
  }
}
