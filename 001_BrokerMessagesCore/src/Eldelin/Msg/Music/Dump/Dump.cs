/*
 * Defines two broker messages: a key/value Tag, and a MediaFile record that holds a list of Tags.
 * A reader fills either one through SetField, or through MakeObjectField, which creates and
 * attaches a nested object for the reader to fill in place. Names a type does not declare go to a
 * DynamicMessage that is created on first use, and Clone and Serialize carry it along. MediaFile
 * keeps a bit mask of which value-typed required fields were assigned, and Validate checks that
 * mask and then recurses into each Tag with an indexed path prefix.
 */
using System;
using Messaging;
using System.Collections.Generic;

namespace Eldelin.Msg.Music.Dump
{
  public class Tag: IMessage, ICloneable {

    /// <summary>
    /// Holds fields with undeclared names; stays null until SetField or MakeObjectField first meets
    /// such a name.
    /// </summary>
    Messaging.DynamicMessage _dynamicmessage;

    /// <summary>
    /// Every caller gets the same static instance from Singleton, so changing it changes it for all
    /// users of Empty.
    /// </summary>
    static public Tag Empty { get { return Tag.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  Tag ()
    {
    }

    private String _Key;

    public String Key 
    {
      get { return _Key; }
      set { _Key = value; }
    }

    private String _Value;

    public String Value 
    {
      get { return _Value; }
      set { _Value = value; }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      // The first character picks a case before the full comparison; an empty name throws
      // IndexOutOfRangeException here and a null name throws NullReferenceException.
      switch (name[0]) {
        case 'K':
        if (name == "Key") {
          // The cast throws InvalidCastException for a non-string; null passes and leaves Key
          // null, which Validate rejects.
          String tmp = (String)value;
          Key = tmp;
          return;
        }
        break;
        case 'V':
        if (name == "Value") {
          String tmp = (String)value;
          Value = tmp;
          return;
        }
        break;
      }
      // Reached for any name not matched above.
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      this._dynamicmessage.SetField (name, value);
    }

    public object Clone ()
    {
      Tag clone = new Tag ();
      clone.Key = Key;
      clone.Value = Value;
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // Key and Value are written even when null, unlike the optional strings of MediaFile.
      writer.WriteField ("Key", _Key);
      writer.WriteField ("Value", _Value);
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    /// <summary>
    /// Tag declares no object-typed fields, so every name goes to the dynamic message.
    /// </summary>
    public IMessage MakeObjectField (String name)
    {
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    /// <summary>
    /// With prefix "x[0]/Tags", a null Key gives "Non-nullable field x[0]/Tags/Key is missing"; Key
    /// is checked before Value.
    /// </summary>
    public void Validate (String prefix)
    {
      if (_Key == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Key is missing", prefix));
      }
      if (_Value == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Value is missing", prefix));
      }
    }

    /// <summary>
    /// Leaves _dynamicmessage and its fields in place.
    /// </summary>
    public void Clear ()
    {
      _Key = null;
      _Value = null;
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static Tag Instance = new Tag ();
    }

  } // Tag

  public class MediaFile: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public MediaFile Empty { get { return MediaFile.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  MediaFile ()
    {
    }

    /// <summary>
    /// Bits record assignment through the setters: 0x1 FileKey, 0x2 Type, 0x4 Size. Validate checks
    /// these bits instead of the field values.
    /// </summary>
    private uint _setFlag0;

    private Sooid _FileKey;

    public Sooid FileKey 
    {
      get { return _FileKey; }
      set { _FileKey = value; _setFlag0 |= 0x1; }
    }

    private String _UserVisiblePath;

    public String UserVisiblePath 
    {
      get { return _UserVisiblePath; }
      set { _UserVisiblePath = value; }
    }

    private String _ClumpingPath;

    public String ClumpingPath 
    {
      get { return _ClumpingPath; }
      set { _ClumpingPath = value; }
    }

    private MediaFileType _Type;

    public MediaFileType Type 
    {
      get { return _Type; }
      set { _Type = value; _setFlag0 |= 0x2; }
    }

    private long _Size;

    public long Size 
    {
      get { return _Size; }
      set { _Size = value; _setFlag0 |= 0x4; }
    }

    private byte[] _Signature;

    public byte[] Signature 
    {
      get { return _Signature; }
      set { _Signature = value; }
    }

    /// <summary>
    /// The setter copies the given sequence into a new list, so later changes to the caller's list
    /// are not seen here; passing null throws ArgumentNullException.
    /// </summary>
    private List<Tag> _Tags = new List<Tag>();

    public IList<Tag> Tags 
    {
      get { return _Tags; }
      set { _Tags = new List<Tag>(value); }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      switch (name[0]) {
        case 'F':
        if (name == "FileKey") {
          Sooid tmp = (Sooid)value;
          FileKey = tmp;
          return;
        }
        break;
        case 'U':
        if (name == "UserVisiblePath") {
          String tmp = (String)value;
          UserVisiblePath = tmp;
          return;
        }
        break;
        case 'C':
        if (name == "ClumpingPath") {
          String tmp = (String)value;
          ClumpingPath = tmp;
          return;
        }
        break;
        case 'T':
        if (name == "Type") {
          // Type is converted by EnumHelper.SetFieldParse instead of a direct cast, and the
          // dynamic message is passed to it by reference.
          MediaFileType tmp = (MediaFileType)Messaging.EnumHelper.SetFieldParse (name, typeof (MediaFileType), value, ref this._dynamicmessage);
          Type = tmp;
          return;
        }
        // "Tags" shares its first letter with "Type". Each call appends one tag, so a repeated
        // field builds up the array.
        if (name == "Tags") {
          Tag tmp = (Tag)value;
          this._Tags.Add(tmp);
          return;
        }
        break;
        case 'S':
        if (name == "Size") {
          long tmp = (long)value;
          Size = tmp;
          return;
        }
        if (name == "Signature") {
          byte[] tmp = (byte[])value;
          Signature = tmp;
          return;
        }
        break;
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      this._dynamicmessage.SetField (name, value);
    }

    public object Clone ()
    {
      MediaFile clone = new MediaFile ();
      // Assigning through the setters sets all three bits in the clone, even when the source never
      // had them set.
      clone.FileKey = FileKey;
      clone.UserVisiblePath = UserVisiblePath;
      clone.ClumpingPath = ClumpingPath;
      clone.Type = Type;
      clone.Size = Size;
      // The Signature array is shared with the source, while each Tag is cloned on its own.
      clone.Signature = Signature;
      foreach (var val in _Tags) {
        clone.Tags.Add((Tag)val.Clone ());
      }
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // FileKey and Size are always written; the two paths and Signature are skipped when null.
      writer.WriteField ("FileKey", _FileKey);
      if (this._UserVisiblePath != null) {
        writer.WriteField ("UserVisiblePath", this._UserVisiblePath);
      }
      if (this._ClumpingPath != null) {
        writer.WriteField ("ClumpingPath", this._ClumpingPath);
      }
      // Type is left out when its name is "Messaging_Unknown"; the test compares the enum's
      // ToString text.
      if (this._Type.ToString () != "Messaging_Unknown") {
        writer.WriteField ("Type", this._Type.ToString ());
      }
      writer.WriteField ("Size", _Size);
      if (this._Signature != null) {
        writer.WriteField ("Signature", this._Signature);
      }
      // The Tags array is always written, and empty when there are no tags.
      writer.BeginArray ("Tags");
      foreach (Tag val in this._Tags) {
        writer.WriteObject ("Tags", val);
      }
      writer.EndArray ("Tags");
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    public IMessage MakeObjectField (String name)
    {
      // The new Tag is appended before it is returned, so the reader fills it in place.
      if (name == "Tags") {
        Tag result = new Tag ();
        this._Tags.Add (result);
        return result;
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    public void Validate (String prefix)
    {
      // The checks run in the order FileKey, Type, Size, and the first missing field throws.
      if ((this._setFlag0 & 0x1) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/FileKey is missing", prefix));
      }
      if ((this._setFlag0 & 0x2) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Type is missing", prefix));
      }
      if ((this._setFlag0 & 0x4) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Size is missing", prefix));
      }
      int index = 0;
      foreach (var val in this._Tags) {
        // With prefix "p", the third tag gets "p[2]/Tags".
        val.Validate (prefix + "[" + index + "]/Tags");
        index++;
      }
    }

    /// <summary>
    /// Resets the values but not _setFlag0 or the dynamic message, so after Clear, Validate still
    /// treats earlier assigned fields as present; Type resets to Audio_MP3.
    /// </summary>
    public void Clear ()
    {
      _FileKey = new Sooid ();
      _UserVisiblePath = null;
      _ClumpingPath = null;
      _Type = MediaFileType.Audio_MP3;
      _Size = 0;
      _Signature = null;
      _Tags.Clear();
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static MediaFile Instance = new MediaFile ();
    }

  } // MediaFile

} // Eldelin.Msg.Music.Dump
