/*
 * Wraps a single list of TrackPlaybackInfo entries. A reader adds entries either through SetField
 * with a finished entry or through MakeObjectField, which appends an empty one to fill. Clone
 * deep-copies each entry, Serialize always writes the "Infos" array, and Validate checks each
 * entry under an indexed path.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class TrackPlaybackInfoList: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public TrackPlaybackInfoList Empty { get { return TrackPlaybackInfoList.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  TrackPlaybackInfoList ()
    {
    }

    private List<TrackPlaybackInfo> _Infos = new List<TrackPlaybackInfo>();

    public IList<TrackPlaybackInfo> Infos 
    {
      get { return _Infos; }
      // The setter copies into a new list, and null throws ArgumentNullException.
      set { _Infos = new List<TrackPlaybackInfo>(value); }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      switch (name[0]) {
        case 'I':
        // Each call appends one entry.
        if (name == "Infos") {
          TrackPlaybackInfo tmp = (TrackPlaybackInfo)value;
          this._Infos.Add(tmp);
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
      TrackPlaybackInfoList clone = new TrackPlaybackInfoList ();
      foreach (var val in _Infos) {
        clone.Infos.Add((TrackPlaybackInfo)val.Clone ());
      }
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // The array is written even when empty.
      writer.BeginArray ("Infos");
      foreach (TrackPlaybackInfo val in this._Infos) {
        writer.WriteObject ("Infos", val);
      }
      writer.EndArray ("Infos");
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    public IMessage MakeObjectField (String name)
    {
      // The entry is appended before it is returned, so the reader fills it in place.
      if (name == "Infos") {
        TrackPlaybackInfo result = new TrackPlaybackInfo ();
        this._Infos.Add (result);
        return result;
      }
      if (this._dynamicmessage == null) {
        this._dynamicmessage = new Messaging.DynamicMessage ();
      }
      return this._dynamicmessage.MakeObjectField (name);
    }

    public void Validate (String prefix)
    {
      int index = 0;
      foreach (var val in this._Infos) {
        // With prefix "p", the second entry gets "p[1]/Infos".
        val.Validate (prefix + "[" + index + "]/Infos");
        index++;
      }
    }

    public void Clear ()
    {
      // Empties the list in place and leaves the dynamic message.
      _Infos.Clear();
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static TrackPlaybackInfoList Instance = new TrackPlaybackInfoList ();
    }

  } // TrackPlaybackInfoList

} // Eldelin.Msg.Rhapsody
