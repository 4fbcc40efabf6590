/*
 * Holds two lists, tracks and full playlists, with no scalar fields. A reader adds entries either
 * by passing a finished element to SetField or through MakeObjectField, which appends an empty
 * element to fill. Clone deep-copies each element, Serialize always writes both arrays, and
 * Validate checks each element under an indexed path.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace Eldelin.Msg.Rhapsody
{
  public class LibraryCache: IMessage, ICloneable {

    Messaging.DynamicMessage _dynamicmessage;

    static public LibraryCache Empty { get { return LibraryCache.Singleton.Instance; } }

    public string MessageTypeName { get { return this.GetType().FullName; } }

    public  LibraryCache ()
    {
    }

    /// <summary>
    /// The setter copies into a new list, and null throws ArgumentNullException; the same holds for
    /// Playlists.
    /// </summary>
    private List<Track> _Tracks = new List<Track>();

    public IList<Track> Tracks 
    {
      get { return _Tracks; }
      set { _Tracks = new List<Track>(value); }
    }

    private List<PlaylistFull> _Playlists = new List<PlaylistFull>();

    public IList<PlaylistFull> Playlists 
    {
      get { return _Playlists; }
      set { _Playlists = new List<PlaylistFull>(value); }
    }

    public override string ToString ()
    {
      return Messaging.StringMessageWriter.MessageToStringForLog (this);
    }

    public void SetField (String name, Object value)
    {
      switch (name[0]) {
        case 'T':
        // Each call appends one element instead of replacing the list.
        if (name == "Tracks") {
          Track tmp = (Track)value;
          this._Tracks.Add(tmp);
          return;
        }
        break;
        case 'P':
        if (name == "Playlists") {
          PlaylistFull tmp = (PlaylistFull)value;
          this._Playlists.Add(tmp);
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
      LibraryCache clone = new LibraryCache ();
      foreach (var val in _Tracks) {
        clone.Tracks.Add((Track)val.Clone ());
      }
      foreach (var val in _Playlists) {
        clone.Playlists.Add((PlaylistFull)val.Clone ());
      }
      if (this._dynamicmessage != null) {
        clone._dynamicmessage = (Messaging.DynamicMessage)this._dynamicmessage.Clone ();
      }
      return clone;
    }

    public void Serialize (Messaging.IMessageWriter writer)
    {
      // Arrays are written in the order Tracks then Playlists, each bracketed by Begin/EndArray
      // even when empty.
      writer.BeginArray ("Tracks");
      foreach (Track val in this._Tracks) {
        writer.WriteObject ("Tracks", val);
      }
      writer.EndArray ("Tracks");
      writer.BeginArray ("Playlists");
      foreach (PlaylistFull val in this._Playlists) {
        writer.WriteObject ("Playlists", val);
      }
      writer.EndArray ("Playlists");
      if (this._dynamicmessage != null) {
        _dynamicmessage.Serialize (writer);
      }
    }

    public IMessage MakeObjectField (String name)
    {
      if (name == "Tracks") {
        Track result = new Track ();
        this._Tracks.Add (result);
        return result;
      }
      if (name == "Playlists") {
        PlaylistFull result = new PlaylistFull ();
        this._Playlists.Add (result);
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
      foreach (var val in this._Tracks) {
        // With prefix "p", the first track gets "p[0]/Tracks".
        val.Validate (prefix + "[" + index + "]/Tracks");
        index++;
      }
      // The index is reset so that playlists are numbered from 0 on their own.
      index = 0;
      foreach (var val in this._Playlists) {
        val.Validate (prefix + "[" + index + "]/Playlists");
        index++;
      }
    }

    /// <summary>
    /// Empties both lists in place and leaves the dynamic message.
    /// </summary>
    public void Clear ()
    {
      _Tracks.Clear();
      _Playlists.Clear();
    }

    internal class Singleton {
      private Singleton ()
      {
      }
      public static LibraryCache Instance = new LibraryCache ();
    }

  } // LibraryCache

} // Eldelin.Msg.Rhapsody
