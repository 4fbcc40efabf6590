/*
 * Describes one track in a channel's playback: two required ids, a required nested
 * TrackPlaybackInfo, a required Skippable flag, and an optional Album and TrackMediaInfo. A reader
 * fills it through SetField, or through MakeObjectField for the three nested objects, and unknown
 * names go to the DynamicMessage created on first use. Serialize and Clone carry that dynamic part
 * along. Validate checks the assignment bits and the nested objects, and extends the path prefix
 * for each nested object.
 */
using System;
using Eldelin.Msg.Metadata;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class ChannelPlaybackInfo: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public ChannelPlaybackInfo Empty { get { return ChannelPlaybackInfo.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  ChannelPlaybackInfo ()
    {
    }

    /// <summary>
    /// Bits: 0x1 ChannelId, 0x2 ChannelTrackId, 0x4 Skippable. Skippable false is a valid value, so
    /// only the bit shows that it was given.
    /// </summary>
    private uint _setFlag0;

    private Sooid _ChannelId;

    public Sooid ChannelId 
    {
      get { return _ChannelId; }
      set { _ChannelId = value; _setFlag0 |= 0x1; }
    }

    private Sooid _ChannelTrackId;

    public Sooid ChannelTrackId 
    {
      get { return _ChannelTrackId; }
      set { _ChannelTrackId = value; _setFlag0 |= 0x2; }
    }

    private TrackPlaybackInfo _TrackPlaybackInfo;

    public TrackPlaybackInfo TrackPlaybackInfo 
    {
      get { return _TrackPlaybackInfo; }
      set { _TrackPlaybackInfo = value; }
    }

    private bool _Skippable;

    public bool Skippable 
    {
      get { return _Skippable; }
      set { _Skippable = value; _setFlag0 |= 0x4; }
    }

    private AlbumFull _Album;

    public AlbumFull Album 
    {
      get { return _Album; }
      set { _Album = value; }
    }

    private TrackMediaInfo _TrackMediaInfo;

    public TrackMediaInfo TrackMediaInfo 
    {
      get { return _TrackMediaInfo; }
      set { _TrackMediaInfo = value; }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      // ChannelId and ChannelTrackId share 'C'; TrackPlaybackInfo and TrackMediaInfo share 'T'
      // below.
      switch (name[0]) {
        case 'C':
        if (name == "ChannelId") {
          Sooid tmp = (Sooid)value;
          ChannelId = tmp;
          return;
        }
        if (name == "ChannelTrackId") {
          Sooid tmp = (Sooid)value;
          ChannelTrackId = tmp;
          return;
        }
        break;
        case 'T':
        if (name == "TrackPlaybackInfo") {
          TrackPlaybackInfo tmp = (TrackPlaybackInfo)value;
          this.TrackPlaybackInfo = tmp;
          return;
        }
        if (name == "TrackMediaInfo") {
          TrackMediaInfo tmp = (TrackMediaInfo)value;
          this.TrackMediaInfo = tmp;
          return;
        }
        break;
        case 'S':
        if (name == "Skippable") {
          // Unboxing throws NullReferenceException for null and InvalidCastException for a value
          // that is not a boxed bool.
          bool tmp = (bool)value;
          Skippable = tmp;
          return;
        }
        break;
        case 'A':
        if (name == "Album") {
          AlbumFull tmp = (AlbumFull)value;
          this.Album = tmp;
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
      ChannelPlaybackInfo clone = new ChannelPlaybackInfo ();
      clone.ChannelId = ChannelId;
      clone.ChannelTrackId = ChannelTrackId;
      // Nested messages are deep-cloned, with null kept as null; the setters used here set all
      // three bits in the clone.
      clone.TrackPlaybackInfo = TrackPlaybackInfo == null ? null : (TrackPlaybackInfo)TrackPlaybackInfo.Clone();
      clone.Skippable = Skippable;
      if (this._Album != null) {
        clone.Album = (AlbumFull)Album.Clone();
      }
      if (this._TrackMediaInfo != null) {
        clone.TrackMediaInfo = (TrackMediaInfo)TrackMediaInfo.Clone();
      }
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      writer.WriteField ("ChannelId", _ChannelId);
      writer.WriteField ("ChannelTrackId", _ChannelTrackId);
      // TrackPlaybackInfo is written even if null, while Album and TrackMediaInfo are skipped when
      // null.
      writer.WriteObject ("TrackPlaybackInfo", _TrackPlaybackInfo);
      writer.WriteField ("Skippable", _Skippable);
      if (this._Album != null) {
        writer.WriteObject ("Album", this._Album);
      }
      if (this._TrackMediaInfo != null) {
        writer.WriteObject ("TrackMediaInfo", this._TrackMediaInfo);
      }
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    public IMessage MakeObjectField (String name)
    {
      // Each call replaces any existing nested object with a new empty one, unlike list fields,
      // which append.
      if (name == "TrackPlaybackInfo") {
        this._TrackPlaybackInfo = new TrackPlaybackInfo ();
        return this._TrackPlaybackInfo;
      }
      if (name == "Album") {
        this._Album = new AlbumFull();
        return this._Album;
      }
      if (name == "TrackMediaInfo") {
        this._TrackMediaInfo = new TrackMediaInfo();
        return this._TrackMediaInfo;
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    public void Validate (String prefix)
    {
      if ((this._setFlag0 & 0x1) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/ChannelId is missing", prefix));
      }
      if ((this._setFlag0 & 0x2) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/ChannelTrackId is missing", prefix));
      }
      // Checks run in the order ids, then TrackPlaybackInfo's presence and contents, then
      // Skippable, so a nested error is reported before a missing Skippable.
      if (this._TrackPlaybackInfo == null) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/TrackPlaybackInfo is missing", prefix));
      }
      // With prefix "p", nested errors read as "p/TrackPlaybackInfo/...".
      this._TrackPlaybackInfo.Validate (prefix + "/TrackPlaybackInfo");
      if ((this._setFlag0 & 0x4) == 0x0) {
        throw new System.FormatException (String.Format ("Non-nullable field {0}/Skippable is missing", prefix));
      }
      if (this._Album != null) {
        this._Album.Validate (prefix + "/Album");
      }
      if (this._TrackMediaInfo != null) {
        this._TrackMediaInfo.Validate (prefix + "/TrackMediaInfo");
      }
    }

    /// <summary>
    /// Does not reset _setFlag0 or the dynamic message, so the bits for the ids and Skippable stay
    /// set.
    /// </summary>
    public void Clear ()
    {
      _ChannelId = new Sooid ();
      _ChannelTrackId = new Sooid ();
      _TrackPlaybackInfo = null;
      _Skippable = false;
      _Album = null;
      _TrackMediaInfo = null;
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static ChannelPlaybackInfo Instance = new ChannelPlaybackInfo ();
    }

  } // ChannelPlaybackInfo

} // Eldelin.Msg.Rhapsody
