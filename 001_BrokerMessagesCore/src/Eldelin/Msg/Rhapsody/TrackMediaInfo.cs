/*
 * Describes one track as a message. It has three required Sooid ids whose presence is tracked
 * through bits in _setFlag0, three required strings checked for null, and three optional Int32?
 * numbers that are written only when they hold a value. SetField maps known names to the typed
 * properties and stores other names in a DynamicMessage created on demand. MakeObjectField always
 * goes to that dynamic message, because no known field is a nested message. Validate checks the
 * six required fields in order and throws FormatException at the first one missing.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class TrackMediaInfo : IMessage, ICloneable
  {
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Presence bits: 1 ArtistId, 2 AlbumId, 4 TrackId. For example, after ArtistId and TrackId are
    /// set the word is 1 | 4 = 5, and Validate fails on AlbumId.
    /// </summary>
    private UInt32 _setFlag0;
    private Sooid _ArtistId;
    private Sooid _AlbumId;
    private Sooid _TrackId;
    /// <summary>
    /// Nullable, so absence is null; TrackNumber, MediaNumber and Length are optional and need no
    /// flag bits.
    /// </summary>
    private Int32? _TrackNumber;
    private Int32? _MediaNumber;
    private String _ArtistName;
    private String _AlbumName;
    private String _Name;
    private Int32? _Length;

    internal class Singleton
    {
      private Singleton()
      {
      }
      public static TrackMediaInfo Instance = new TrackMediaInfo();
    }

    /// <summary>
    /// Return an instance with no properties assigned
    /// </summary>
    public static TrackMediaInfo Empty
    {
      get { return Singleton.Instance; }
    }

    /// <summary>
    /// Get the full message type name
    /// </summary>
    public String MessageTypeName
    {
      get { return GetType().FullName; }
    }

    public Sooid ArtistId
    {
      get { return _ArtistId; }
      set { _ArtistId = value;
        _setFlag0 |= 1; }
    }
    
    public Sooid AlbumId
    {
      get { return _AlbumId; }
      set { _AlbumId = value;
        _setFlag0 |= 2; }
    }
    
    public Sooid TrackId
    {
      get { return _TrackId; }
      set { _TrackId = value;
        _setFlag0 |= 4; }
    }
    
    public Int32? TrackNumber
    {
      get { return _TrackNumber; }
      set { _TrackNumber = value; }
    }
    
    public Int32? MediaNumber
    {
      get { return _MediaNumber; }
      set { _MediaNumber = value; }
    }
    
    public String ArtistName
    {
      get { return _ArtistName; }
      set { _ArtistName = value; }
    }
    
    public String AlbumName
    {
      get { return _AlbumName; }
      set { _AlbumName = value; }
    }
    
    public String Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    
    public Int32? Length
    {
      get { return _Length; }
      set { _Length = value; }
    }
    
    /// <summary>
    /// Return a short debug string containing the message fields
    /// </summary>
    public override String ToString()
    {
      return StringMessageWriter.MessageToStringForLog(this);
    }

    /// <summary>
    /// Set a field by its name
    /// </summary>
    public void SetField(String name, object value)
    {
      // Dispatches on the first character and then on the full name; four names share 'A' and two
      // share 'T'. A null or empty name throws at name[0].
      switch (name[0])
      {
        case 'A':
          switch (name)
          {
            case "ArtistId":
              {
                var typedValue = (Sooid)value;
                ArtistId = typedValue;
                return;
              }
            case "AlbumId":
              {
                var typedValue = (Sooid)value;
                AlbumId = typedValue;
                return;
              }
            case "ArtistName":
              {
                var typedValue = (String)value;
                ArtistName = typedValue;
                return;
              }
            case "AlbumName":
              {
                var typedValue = (String)value;
                AlbumName = typedValue;
                return;
              }
          }
          break;
        case 'T':
          switch (name)
          {
            case "TrackId":
              {
                var typedValue = (Sooid)value;
                TrackId = typedValue;
                return;
              }
            case "TrackNumber":
              {
                // Unboxes to Int32 before the implicit conversion to Int32?. A null value throws
                // NullReferenceException, and a boxed value of another type, such as Int64, throws
                // InvalidCastException, so SetField cannot set this field back to null.
                var typedValue = (Int32)value;
                TrackNumber = typedValue;
                return;
              }
          }
          break;
        case 'M':
          switch (name)
          {
            case "MediaNumber":
              {
                var typedValue = (Int32)value;
                MediaNumber = typedValue;
                return;
              }
          }
          break;
        case 'N':
          switch (name)
          {
            case "Name":
              {
                var typedValue = (String)value;
                Name = typedValue;
                return;
              }
          }
          break;
        case 'L':
          switch (name)
          {
            case "Length":
              {
                var typedValue = (Int32)value;
                Length = typedValue;
                return;
              }
          }
          break;
      }

      // Only names that match no case reach here; they are kept in the dynamic message so
      // Serialize writes them back out.
      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      _dynamicmessage.SetField(name, value);
    }
    
    /// <summary>
    /// Clone this instance.
    /// </summary>
    public object Clone()
    {
      // There are no nested messages to clone, so every known field is copied as it is; only the
      // dynamic part below gets its own clone.
      TrackMediaInfo copy = new TrackMediaInfo
      {
         ArtistId = ArtistId,
         AlbumId = AlbumId,
         TrackId = TrackId,
         TrackNumber = TrackNumber,
         MediaNumber = MediaNumber,
         ArtistName = ArtistName,
         AlbumName = AlbumName,
         Name = Name,
         Length = Length,

      };

      if (_dynamicmessage != null)
          copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();

      return copy;
    }
    
    /// <summary>
    /// Serialize this instance using the supplied IMessageWriter
    /// </summary>
    public void Serialize(IMessageWriter writer)
    {
      // The ids and strings are written unconditionally; each Int32? field goes out only when it
      // holds a value, passed as the unwrapped Int32.
      writer.WriteField("ArtistId", _ArtistId);
      writer.WriteField("AlbumId", _AlbumId);
      writer.WriteField("TrackId", _TrackId);
      if (_TrackNumber != null)
        writer.WriteField("TrackNumber", _TrackNumber.Value);
      if (_MediaNumber != null)
        writer.WriteField("MediaNumber", _MediaNumber.Value);
      writer.WriteField("ArtistName", _ArtistName);
      writer.WriteField("AlbumName", _AlbumName);
      writer.WriteField("Name", _Name);
      if (_Length != null)
        writer.WriteField("Length", _Length.Value);

      if (_dynamicmessage != null)
          _dynamicmessage.Serialize(writer);
    }
    
    /// <summary>
    /// Return an instance based upon name
    /// </summary>
    /// <returns>a non-null instance</returns>
    public IMessage MakeObjectField(String name)
    {
      // No known field holds a nested message, so every name goes to the dynamic message, which is
      // created here if needed.
      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      return _dynamicmessage.MakeObjectField(name);
    }
    
    /// <summary>
    /// Validate required properties have been set
    /// </summary>
    public void Validate(String prefix)
    {
      // The order of checks decides which field is reported when several are missing: the ids
      // first, then ArtistName, AlbumName and Name. TrackNumber, MediaNumber and Length are not
      // checked.
      if ((_setFlag0 & 1) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/ArtistId is missing", prefix));
      if ((_setFlag0 & 2) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/AlbumId is missing", prefix));
      if ((_setFlag0 & 4) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/TrackId is missing", prefix));
      if (_ArtistName == null)
        throw new FormatException(String.Format("Non-nullable field {0}/ArtistName is missing", prefix));
      if (_AlbumName == null)
        throw new FormatException(String.Format("Non-nullable field {0}/AlbumName is missing", prefix));
      if (_Name == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Name is missing", prefix));
    }

    /// <summary>
    /// Clear the message of any set field and release any references
    /// </summary>
    public void Clear()
    {
      _ArtistId = default;
      _AlbumId = default;
      _TrackId = default;
      // The default for an Int32? is null, so the optional numbers become absent again.
      _TrackNumber = default;
      _MediaNumber = default;
      _ArtistName = null;
      _AlbumName = null;
      _Name = null;
      _Length = default;
    }


  }
}
