/*
 * Holds one Section message with six fields and converts it between a positional binary stream, a
 * named-field IMessageWriter, and assignment by field name through SetField. SectionId is the only
 * required value-type field, so its setter sets bit 1 of _setFlag0. Validate checks that bit and
 * also requires a non-null Title. Unknown names in SetField and MakeObjectField go to a lazily
 * created DynamicMessage, which Clone copies and the writer-based Serialize emits last.
 */
using System;
using System.IO;
using Messaging;
namespace Eldelin.Msg.Metadata
{
  public class Section: IBinaryMessage, ICloneable
  {
     internal class Singleton
     {
      private Singleton()
      { }
      public static Section Instance = new Section();
     }

    public Section()
    {
    }

    public Sooid SectionId
    {
      get
      {
        return _SectionId;
      }

      set
      {
        _SectionId = value;
        // Bit 1 is the only flag this class uses; Validate reads it to learn whether SectionId was
        // ever assigned.
        _setFlag0 |= ((uint) 1);
      }
    }

    /// <summary>
    /// SequenceNumber is nullable here, so it needs no assignment flag and Validate does not
    /// require it.
    /// </summary>
    public int? SequenceNumber
    {
      get
      {
        return _SequenceNumber;
      }

      set
      {
        _SequenceNumber = value;
      }
    }

    public string Title
    {
      get
      {
        return _Title;
      }

      set
      {
        _Title = value;
      }
    }

    public string FirstLine
    {
      get
      {
        return _FirstLine;
      }

      set
      {
        _FirstLine = value;
      }
    }

    public string Role
    {
      get
      {
        return _Role;
      }

      set
      {
        _Role = value;
      }
    }

    public int? SectionImportance
    {
      get
      {
        return _SectionImportance;
      }

      set
      {
        _SectionImportance = value;
      }
    }

    
    public virtual int TypeId
    {
      get
      {
        return 15;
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
    /// A single shared instance; any change made through it is visible to every other caller of
    /// Empty.
    /// </summary>
    public static Section Empty
    {
      get
      {
        return Singleton.Instance;
      }
    }

    /// <summary>
    /// Fields are positional, and Deserialize reads them back in this same order, so any change to
    /// one method must be mirrored in the other.
    /// </summary>
    public virtual void Serialize(Stream s)
    {
      BinaryMessageUtils.WriteSooid(SectionId, s);
      BinaryMessageUtils.WriteOptionalInteger(SequenceNumber, s);
      BinaryMessageUtils.WriteString(Title, s);
      BinaryMessageUtils.WriteOptionalString(FirstLine, s);
      BinaryMessageUtils.WriteOptionalString(Role, s);
      BinaryMessageUtils.WriteOptionalInteger(SectionImportance, s);
    }

    
    /// <summary>
    /// Assigning through the setters sets the SectionId flag, so a deserialized Section passes that
    /// check in Validate.
    /// </summary>
    public virtual void Deserialize(byte[] r, ref int pos)
    {
      SectionId = BinaryMessageUtils.ReadSooid(r, ref pos);
      SequenceNumber = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
      Title = BinaryMessageUtils.ReadString(r, ref pos);
      FirstLine = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      Role = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      SectionImportance = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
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
      // Three names share the first letter S, so the full compare decides among them. The int
      // casts unbox, so value must be a boxed int; a boxed long throws InvalidCastException.
      switch (name[0])
      {
        case 'S':
          if (name == "SectionId")
          {
            Sooid t_SectionId = (Sooid) value;
            SectionId = t_SectionId;
            return;
          }
          if (name == "SequenceNumber")
          {
            int t_SequenceNumber = (int) value;
            SequenceNumber = t_SequenceNumber;
            return;
          }
          if (name == "SectionImportance")
          {
            int t_SectionImportance = (int) value;
            SectionImportance = t_SectionImportance;
            return;
          }
          break;
        case 'T':
          if (name == "Title")
          {
            string t_Title = (string) value;
            Title = t_Title;
            return;
          }
          break;
        case 'F':
          if (name == "FirstLine")
          {
            string t_FirstLine = (string) value;
            FirstLine = t_FirstLine;
            return;
          }
          break;
        case 'R':
          if (name == "Role")
          {
            string t_Role = (string) value;
            Role = t_Role;
            return;
          }
          break;
      }
      // Unrecognised names are stored in the dynamic message and reappear only in the writer-based
      // output.
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      _dynamicmessage.SetField(name, value);
    }

    public object Clone()
    {
      var t = new Section();
      t.SectionId = SectionId;
      t.SequenceNumber = SequenceNumber;
      t.Title = Title;
      t.FirstLine = FirstLine;
      t.Role = Role;
      t.SectionImportance = SectionImportance;
      if (_dynamicmessage != null)
      {
        t._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      }
      return t;
    }

    /// <summary>
    /// SectionId and Title are always written, optional fields only when non-null, and dynamic
    /// fields last.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      writer.WriteField("SectionId", _SectionId);
      if (_SequenceNumber != null)
      {
        writer.WriteField("SequenceNumber", (int)_SequenceNumber);
      }
      writer.WriteField("Title", _Title);
      if (_FirstLine != null)
      {
        writer.WriteField("FirstLine", _FirstLine);
      }
      if (_Role != null)
      {
        writer.WriteField("Role", _Role);
      }
      if (_SectionImportance != null)
      {
        writer.WriteField("SectionImportance", (int)_SectionImportance);
      }
      if (_dynamicmessage != null)
      {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Section declares no nested message fields, so every name is handed to the dynamic message.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// Reports the first missing required field with prefix placed before its name, e.g. prefix
    /// "/s" gives "Non-nullable field /s/SectionId is missing".
    /// </summary>
    public void Validate(String prefix)
    {
      if ((_setFlag0 & ((uint) 1)) == 0)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/SectionId is missing", prefix));
      }
      if (_Title == null)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/Title is missing", prefix));
      }
    }

    public void Clear()
    {
      _SectionId = new Sooid();
      _SequenceNumber = null;
      _Title = null;
      _FirstLine = null;
      _Role = null;
      _SectionImportance = null;
      // Clearing bit 1 means Validate fails again until SectionId is reassigned.
      _setFlag0 = 0;
      _dynamicmessage = null;
    }

    private DynamicMessage _dynamicmessage;

    /// <summary>
    /// Only bit 1 is used: it marks SectionId as assigned.
    /// </summary>
    uint _setFlag0;
    private Sooid _SectionId;
    private int? _SequenceNumber;
    private string _Title;
    private string _FirstLine;
    private string _Role;
    private int? _SectionImportance;
  }
}
