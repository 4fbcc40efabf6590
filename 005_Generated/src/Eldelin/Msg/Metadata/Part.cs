/*
 * Holds one Part message with eight fields and converts it between three forms: a positional
 * binary stream (Serialize and Deserialize on Stream and byte[]), a named-field IMessageWriter,
 * and assignment by field name through SetField. PartId and SequenceNumber are required value
 * types that cannot be null, so their setters record each assignment as a bit in _setFlag0.
 * Validate checks those bits and also requires a non-null Title. Names SetField does not
 * recognise, and every MakeObjectField request, go to a lazily created DynamicMessage. Clone
 * copies that DynamicMessage, and the writer-based Serialize emits it after the known fields.
 */
using System;
using System.IO;
using Messaging;
namespace Eldelin.Msg.Metadata
{
  public class Part: IBinaryMessage, ICloneable
  {
     /// <summary>
     /// Holds the single shared instance that Empty returns; the private constructor only stops the
     /// holder itself from being instantiated.
     /// </summary>
     internal class Singleton
     {
      private Singleton()
      { }
      public static Part Instance = new Part();
     }

    public Part()
    {
    }

    public Sooid PartId
    {
      get
      {
        return _PartId;
      }

      set
      {
        _PartId = value;
        // Bit 1 marks PartId as assigned, because a Sooid field always holds some value and cannot
        // show absence by being null.
        _setFlag0 |= ((uint) 1);
      }
    }

    public int SequenceNumber
    {
      get
      {
        return _SequenceNumber;
      }

      set
      {
        _SequenceNumber = value;
        // Bit 2 marks SequenceNumber; once both setters have run, _setFlag0 is 3. Assigning 0
        // still sets the bit, so zero counts as present.
        _setFlag0 |= ((uint) 2);
      }
    }

    public bool? IsAlternate
    {
      get
      {
        return _IsAlternate;
      }

      set
      {
        _IsAlternate = value;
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

    public Sooid? SectionId
    {
      get
      {
        return _SectionId;
      }

      set
      {
        _SectionId = value;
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

    public int? PartImportance
    {
      get
      {
        return _PartImportance;
      }

      set
      {
        _PartImportance = value;
      }
    }

    
    public virtual int TypeId
    {
      get
      {
        return 16;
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
    /// Every caller gets the same object, so a change made through Empty is seen by all other users
    /// of Empty.
    /// </summary>
    public static Part Empty
    {
      get
      {
        return Singleton.Instance;
      }
    }

    /// <summary>
    /// Fields are written in a fixed order with no names, and Deserialize reads them back in that
    /// same order. Adding, removing or reordering a field in one method and not the other misaligns
    /// every field after it.
    /// </summary>
    public virtual void Serialize(Stream s)
    {
      BinaryMessageUtils.WriteSooid(PartId, s);
      BinaryMessageUtils.WriteInteger(SequenceNumber, s);
      BinaryMessageUtils.WriteOptionalBoolean(IsAlternate, s);
      BinaryMessageUtils.WriteString(Title, s);
      BinaryMessageUtils.WriteOptionalSooid(SectionId, s);
      BinaryMessageUtils.WriteOptionalString(FirstLine, s);
      BinaryMessageUtils.WriteOptionalString(Role, s);
      BinaryMessageUtils.WriteOptionalInteger(PartImportance, s);
    }

    
    /// <summary>
    /// Values go through the property setters, so reading PartId and SequenceNumber sets their
    /// flags and a deserialized Part passes those two Validate checks.
    /// </summary>
    public virtual void Deserialize(byte[] r, ref int pos)
    {
      PartId = BinaryMessageUtils.ReadSooid(r, ref pos);
      SequenceNumber = BinaryMessageUtils.ReadInteger(r, ref pos);
      IsAlternate = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
      Title = BinaryMessageUtils.ReadString(r, ref pos);
      SectionId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
      FirstLine = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      Role = BinaryMessageUtils.ReadOptionalString(r, ref pos);
      PartImportance = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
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
      // Switching on the first character narrows the name to at most two candidates before the
      // full string compare. Each cast unboxes, so value must be exactly the field's type: a boxed
      // long passed for PartImportance throws InvalidCastException.
      switch (name[0])
      {
        case 'P':
          if (name == "PartId")
          {
            Sooid t_PartId = (Sooid) value;
            PartId = t_PartId;
            return;
          }
          if (name == "PartImportance")
          {
            int t_PartImportance = (int) value;
            PartImportance = t_PartImportance;
            return;
          }
          break;
        case 'S':
          if (name == "SequenceNumber")
          {
            int t_SequenceNumber = (int) value;
            SequenceNumber = t_SequenceNumber;
            return;
          }
          if (name == "SectionId")
          {
            Sooid t_SectionId = (Sooid) value;
            SectionId = t_SectionId;
            return;
          }
          break;
        case 'I':
          if (name == "IsAlternate")
          {
            bool t_IsAlternate = (bool) value;
            IsAlternate = t_IsAlternate;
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
      // Unrecognised names are stored rather than rejected; the writer-based Serialize emits them,
      // but the binary Serialize does not.
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      _dynamicmessage.SetField(name, value);
    }

    public object Clone()
    {
      var t = new Part();
      t.PartId = PartId;
      t.SequenceNumber = SequenceNumber;
      t.IsAlternate = IsAlternate;
      t.Title = Title;
      t.SectionId = SectionId;
      t.FirstLine = FirstLine;
      t.Role = Role;
      t.PartImportance = PartImportance;
      if (_dynamicmessage != null)
      {
        t._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      }
      return t;
    }

    /// <summary>
    /// Required fields are always written. Optional ones are written only when they hold a value,
    /// so a null optional field is left out of the output rather than written as null. Dynamic
    /// fields come last.
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      writer.WriteField("PartId", _PartId);
      writer.WriteField("SequenceNumber", _SequenceNumber);
      if (_IsAlternate != null)
      {
        writer.WriteField("IsAlternate", (bool)_IsAlternate);
      }
      writer.WriteField("Title", _Title);
      if (_SectionId != null)
      {
        writer.WriteField("SectionId", (Sooid)_SectionId);
      }
      if (_FirstLine != null)
      {
        writer.WriteField("FirstLine", _FirstLine);
      }
      if (_Role != null)
      {
        writer.WriteField("Role", _Role);
      }
      if (_PartImportance != null)
      {
        writer.WriteField("PartImportance", (int)_PartImportance);
      }
      if (_dynamicmessage != null)
      {
        _dynamicmessage.Serialize(writer);
      }
    }

    /// <summary>
    /// Part declares no nested message fields, so every name is handed to the dynamic message,
    /// which is created on first use.
    /// </summary>
    public IMessage MakeObjectField(string name)
    {
      if (_dynamicmessage == null)
        _dynamicmessage = new DynamicMessage();
      return _dynamicmessage.MakeObjectField(name);
    }

    /// <summary>
    /// prefix is placed before the field name in the error, e.g. prefix "/a" gives "Non-nullable
    /// field /a/Title is missing". The checks stop at the first missing field.
    /// </summary>
    public void Validate(String prefix)
    {
      if ((_setFlag0 & ((uint) 1)) == 0)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/PartId is missing", prefix));
      }
      if ((_setFlag0 & ((uint) 2)) == 0)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/SequenceNumber is missing", prefix));
      }
      if (_Title == null)
      {
        throw new FormatException(String.Format("Non-nullable field {0}/Title is missing", prefix));
      }
    }

    public void Clear()
    {
      _PartId = new Sooid();
      _SequenceNumber = 0;
      _IsAlternate = null;
      _Title = null;
      _SectionId = null;
      _FirstLine = null;
      _Role = null;
      _PartImportance = null;
      // Clearing the flags makes Validate fail again until PartId and SequenceNumber are
      // reassigned.
      _setFlag0 = 0;
      _dynamicmessage = null;
    }

    private DynamicMessage _dynamicmessage;

    /// <summary>
    /// Assignment bits for the required value-type fields: 1 is PartId and 2 is SequenceNumber.
    /// </summary>
    uint _setFlag0;
    private Sooid _PartId;
    private int _SequenceNumber;
    private bool? _IsAlternate;
    private string _Title;
    private Sooid? _SectionId;
    private string _FirstLine;
    private string _Role;
    private int? _PartImportance;
  }
}
