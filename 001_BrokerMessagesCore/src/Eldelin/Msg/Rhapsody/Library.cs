/*
 * Groups a TrackList, a ChannelList and a PlaylistList into one message. All three are references,
 * so null marks absence and no flag word is needed. MakeObjectField creates each list for a reader
 * to fill, Validate requires all three and validates each one in turn, and Clone deep-copies them
 * along with any dynamic fields kept for unknown names.
 */
using System;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class Library : IMessage, ICloneable
  {
    /// <summary>
    /// Holds fields set under names other than Tracks, Channels and Playlists; created when the
    /// first such name arrives.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    private TrackList _Tracks;
    private ChannelList _Channels;
    private PlaylistList _Playlists;

    internal class Singleton
    {
      private Singleton()
      {
      }
      public static Library Instance = new Library();
    }

    /// <summary>
    /// Return an instance with no properties assigned
    /// </summary>
    public static Library Empty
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

    public TrackList Tracks
    {
      get { return _Tracks; }
      set { _Tracks = value; }
    }
    
    public ChannelList Channels
    {
      get { return _Channels; }
      set { _Channels = value; }
    }
    
    public PlaylistList Playlists
    {
      get { return _Playlists; }
      set { _Playlists = value; }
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
      // Known names are matched by first letter and then by full name. The direct casts throw
      // InvalidCastException for a value of the wrong type, while a null value is stored as null.
      switch (name[0])
      {
        case 'T':
          switch (name)
          {
            case "Tracks":
              {
                var typedValue = (TrackList)value;
                Tracks = typedValue;
                return;
              }
          }
          break;
        case 'C':
          switch (name)
          {
            case "Channels":
              {
                var typedValue = (ChannelList)value;
                Channels = typedValue;
                return;
              }
          }
          break;
        case 'P':
          switch (name)
          {
            case "Playlists":
              {
                var typedValue = (PlaylistList)value;
                Playlists = typedValue;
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
      // Each list is cloned when present, so the copy shares no list with the original.
      Library copy = new Library
      {
         Tracks = Tracks == null ? null : (TrackList)Tracks.Clone(),
         Channels = Channels == null ? null : (ChannelList)Channels.Clone(),
         Playlists = Playlists == null ? null : (PlaylistList)Playlists.Clone(),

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
      // All three lists are written without null checks, since Validate requires them.
      writer.WriteObject("Tracks", _Tracks);
      writer.WriteObject("Channels", _Channels);
      writer.WriteObject("Playlists", _Playlists);

      if (_dynamicmessage != null)
          _dynamicmessage.Serialize(writer);
    }
    
    /// <summary>
    /// Return an instance based upon name
    /// </summary>
    /// <returns>a non-null instance</returns>
    public IMessage MakeObjectField(String name)
    {
      // Each call replaces the named list with a new, empty one and returns it for the caller to
      // fill.
      if (name == "Tracks")
      {
        _Tracks = new TrackList();
        return _Tracks;
      }

      if (name == "Channels")
      {
        _Channels = new ChannelList();
        return _Channels;
      }

      if (name == "Playlists")
      {
        _Playlists = new PlaylistList();
        return _Playlists;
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
      // Fails on the first missing list. Otherwise each list validates itself under the extended
      // path, for example "Root/Tracks" for prefix "Root".
      if (_Tracks == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Tracks is missing", prefix));
      _Tracks.Validate(prefix + "/Tracks");
      if (_Channels == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Channels is missing", prefix));
      _Channels.Validate(prefix + "/Channels");
      if (_Playlists == null)
        throw new FormatException(String.Format("Non-nullable field {0}/Playlists is missing", prefix));
      _Playlists.Validate(prefix + "/Playlists");
    }

    /// <summary>
    /// Clear the message of any set field and release any references
    /// </summary>
    public void Clear()
    {
      _Tracks = null;
      _Channels = null;
      _Playlists = null;
    }


  }
}
