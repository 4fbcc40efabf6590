/*
 * Carries what playing one track needs: a media URL, a bitrate, a format, a RadVersion number and
 * the Track itself as a nested message. The two Int32 fields record presence in _setFlag0 because
 * an Int32 cannot be null, while the strings and the Track use null. Validate requires all five
 * and validates the Track under an extended path. MakeObjectField creates the Track for a reader
 * to fill, and other names passed to SetField or MakeObjectField go to a DynamicMessage created on
 * demand.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class TrackPlaybackInfo : IMessage, ICloneable
  {
    private DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bits: 1 Bitrate, 2 RadVersion. A bitrate of 0 assigned through the setter still sets bit 1,
    /// so Validate accepts it, while a bitrate never assigned fails.
    /// </summary>
    private UInt32 _setFlag0;
    private String _MediaUrl;
    private Int32 _Bitrate;
    private String _Format;
    private Int32 _RadVersion;
    private Track _Track;

    internal class Singleton
    {
      private Singleton()
      {
      }
      public static TrackPlaybackInfo Instance = new TrackPlaybackInfo();
    }

    /// <summary>
    /// Return an instance with no properties assigned
    /// </summary>
    public static TrackPlaybackInfo Empty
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

    public String MediaUrl
    {
      get { return _MediaUrl; }
      set { _MediaUrl = value; }
    }
    
    public Int32 Bitrate
    {
      get { return _Bitrate; }
      set { _Bitrate = value;
        _setFlag0 |= 1; }
    }
    
    public String Format
    {
      get { return _Format; }
      set { _Format = value; }
    }
    
    public Int32 RadVersion
    {
      get { return _RadVersion; }
      set { _RadVersion = value;
        _setFlag0 |= 2; }
    }
    
    public Track Track
    {
      get { return _Track; }
      set { _Track = value; }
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
      // Matches the first letter and then the full name. Because of the direct casts, a null or
      // wrongly typed value for Bitrate or RadVersion throws, while a null string or Track is
      // stored as null.
      switch (name[0])
      {
        case 'M':
          switch (name)
          {
            case "MediaUrl":
              {
                var typedValue = (String)value;
                MediaUrl = typedValue;
                return;
              }
          }
          break;
        case 'B':
          switch (name)
          {
            case "Bitrate":
              {
                var typedValue = (Int32)value;
                Bitrate = typedValue;
                return;
              }
          }
          break;
        case 'F':
          switch (name)
          {
            case "Format":
              {
                var typedValue = (String)value;
                Format = typedValue;
                return;
              }
          }
          break;
        case 'R':
          switch (name)
          {
            case "RadVersion":
              {
                var typedValue = (Int32)value;
                RadVersion = typedValue;
                return;
              }
          }
          break;
        case 'T':
          switch (name)
          {
            case "Track":
              {
                var typedValue = (Track)value;
                Track = typedValue;
                return;
              }
          }
          break;
      }

      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      _dynamicmessage.SetField(name, value);
    }
    
    /// <summary>
    /// Clone this instance.
    /// </summary>
    public object Clone()
    {
      // Track is cloned when present; the other fields are copied as they are.
      TrackPlaybackInfo copy = new TrackPlaybackInfo
      {
         MediaUrl = MediaUrl,
         Bitrate = Bitrate,
         Format = Format,
         RadVersion = RadVersion,
         Track = Track == null ? null : (Track)Track.Clone(),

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
      // All five fields are written without checks, so an unset Bitrate or RadVersion goes out as
      // 0; dynamic fields follow after them.
      writer.WriteField("MediaUrl", _MediaUrl);
      writer.WriteField("Bitrate", _Bitrate);
      writer.WriteField("Format", _Format);
      writer.WriteField("RadVersion", _RadVersion);
      writer.WriteObject("Track", _Track);

      if (_dynamicmessage != null)
          _dynamicmessage.Serialize(writer);
    }
    
    /// <summary>
    /// Return an instance based upon name
    /// </summary>
    /// <returns>a non-null instance</returns>
    public IMessage MakeObjectField(String name)
    {
      // Replaces any existing Track with a new, empty one and returns it to be filled.
      if (name == "Track")
      {
        _Track = new Track();
        return _Track;
      }

      if (_dynamicmessage == null)
          _dynamicmessage = new DynamicMessage();

      return _dynamicmessage.MakeObjectField(name);
    }
    
    /// <summary>
    /// Validate required properties have been set
    /// </summary>
    public void Validate(String prefix)
    {
      // Throws at the first missing field in this order. A present Track must also pass its own
      // Validate, which receives "Play/Track" for prefix "Play", for example.
      if (_MediaUrl == null)
        throw new FormatException(String.Format("Non-nullable field {0}/MediaUrl is missing", prefix));
      if ((_setFlag0 & 1) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/Bitrate is missing", prefix));
      if (_Format == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Format is missing", prefix));
      if ((_setFlag0 & 2) == 0)
        throw new FormatException(String.Format("Non-nullable field {0}/RadVersion is missing", prefix));
      if (_Track == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Track is missing", prefix));
      _Track.Validate(prefix + "/Track");
    }

    /// <summary>
    /// Clear the message of any set field and release any references
    /// </summary>
    public void Clear()
    {
      _MediaUrl = null;
      // Zeroing the numbers does not touch _setFlag0, which only the Bitrate and RadVersion
      // setters change.
      _Bitrate = 0;
      _Format = null;
      _RadVersion = 0;
      _Track = null;
    }


  }
}
