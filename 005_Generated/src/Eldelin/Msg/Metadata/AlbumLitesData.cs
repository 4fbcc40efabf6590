/*
 * Holds a page of album summaries, an optional dependency block and optional offset and
 * total-count values as one message. Readers fill it in two ways: SetField assigns typed values,
 * and MakeObjectField creates and attaches child objects for the reader to fill. Field names it
 * does not know go to a DynamicMessage that is created on first use and written out after the
 * known fields.
 */
using Messaging;
using System;
using System.Collections.Generic;
namespace Eldelin.Msg.Metadata {

/// <summary>
///  typeId = 4, schemaId = 2
/// </summary>
public class AlbumLitesData : ICustomLogMessage, IMessage, ICloneable {
 private DynamicMessage _dynamicmessage;

public string ToStringForLog() {
  return "Metadata.AlbumLitesData { <" + Albums.Count + " albums> }";
 }

 private List<AlbumLite> _Albums = new List<AlbumLite>();
 private LiteMetadata _Dependencies;
 private int? _Offset;
 private int? _TotalCount;

 public AlbumLitesData() {
 }


 /// <summary>
 /// Returns the same instance on every call, created once by the nested Singleton class.
 /// </summary>
 public static AlbumLitesData Empty {
  get {
   return Singleton.Instance;
  }
 }

 class Singleton {
  private Singleton() {
  }
  public static AlbumLitesData Instance = new AlbumLitesData();
 }

 public string MessageTypeName { get { return GetType().FullName; } }

 /// <summary>
 /// The setter copies the given sequence into a new list. The getter returns the live list, so Add
 /// through it changes this message.
 /// </summary>
 public IList<AlbumLite> Albums
 {
  set {
   _Albums = new List<AlbumLite>(value);
  }

  get {
   return _Albums;
  }
 }

 public LiteMetadata Dependencies
 {
  set {
   _Dependencies = value;
  }

  get {
   return _Dependencies;
  }
 }

 public int? Offset
 {
  set {
   _Offset = value;
  }

  get {
   return _Offset;
  }
 }

 public int? TotalCount
 {
  set {
   _TotalCount = value;
  }

  get {
   return _TotalCount;
  }
 }

 public override string ToString() {
  return StringMessageWriter.MessageToStringForLog(this);
 }

 /// <summary>
 /// Dispatches on the first character and then on the exact name, so "Offset" and "Other" both
 /// reach case 'O' but only "Offset" is stored. An empty name throws IndexOutOfRangeException. A
 /// null name throws NullReferenceException.
 /// </summary>
 public void SetField(string name, object value) {
 switch (name[0]) {
  case 'A': {
   if (name == "Albums") {
    // Each call appends one album rather than replacing the list.
    AlbumLite typedValue = (AlbumLite)value;
    _Albums.Add(typedValue);
    break;
   }
   goto default;
  }
  case 'D': {
   if (name == "Dependencies") {
    LiteMetadata typedValue = (LiteMetadata)value;
    this.Dependencies = typedValue;
    break;
   }
   goto default;
  }
  case 'O': {
   if (name == "Offset") {
    // Unboxing needs a boxed int. A boxed long or null throws here.
    int typedValue = (int)value;
    this.Offset = typedValue;
    break;
   }
   goto default;
  }
  case 'T': {
   if (name == "TotalCount") {
    int typedValue = (int)value;
    this.TotalCount = typedValue;
    break;
   }
   goto default;
  }
  default: {
    if (_dynamicmessage == null) {
     _dynamicmessage = new DynamicMessage();
    }
    _dynamicmessage.SetField(name, value);
    break;
   }
  }
 }

 /// <summary>
 /// Makes a deep copy: each album and the dependencies are cloned, so changing the copy leaves this
 /// instance alone.
 /// </summary>
 public object Clone() {
  AlbumLitesData copy = new AlbumLitesData();
  foreach (var it in this._Albums) {
   copy.Albums.Add((AlbumLite)it.Clone());
  }
  if (_Dependencies != null) {
   copy.Dependencies = (LiteMetadata)_Dependencies.Clone();
  }
  copy._Offset = _Offset; // Copy primitive value
  copy._TotalCount = _TotalCount; // Copy primitive value
  if (_dynamicmessage != null) {
   copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
  }
  return copy;
 }

 /// <summary>
 /// Albums is always written as an array, even an empty one. Dependencies, Offset and TotalCount
 /// are written only when set.
 /// </summary>
 public void Serialize(IMessageWriter writer) {
 writer.BeginArray("Albums");
 foreach (var it in _Albums) {
  writer.WriteObject("Albums", it);
 }
 writer.EndArray("Albums");
 if (_Dependencies != null) {
  writer.WriteObject("Dependencies", _Dependencies);
 }
 if (_Offset != null) {
    writer.WriteField("Offset", _Offset.Value);
 }
 if (_TotalCount != null) {
    writer.WriteField("TotalCount", _TotalCount.Value);
 }
 if (_dynamicmessage != null) {
    _dynamicmessage.Serialize(writer);
 }
 }

 public IMessage MakeObjectField(string name) {
 if (name == "Albums") {
  var x = new AlbumLite();
  _Albums.Add(x);
  return x;
 }
 if (name == "Dependencies") {
  // Each call replaces any existing dependencies with a fresh, empty object.
  _Dependencies = new LiteMetadata();
  return _Dependencies;
 }
 if (_dynamicmessage == null) {
   _dynamicmessage = new DynamicMessage();
 }
 return _dynamicmessage.MakeObjectField(name);
 }

 public void Validate(string prefix) {
  int index;
  index = 0;
  foreach (var it in _Albums) {
    // With prefix "/m" and the third album, the path passed on is "/m[2]/Albums".
    it.Validate(prefix + "[" + index + "]/Albums");
    index++;
  }
  if (_Dependencies != null) {
    _Dependencies.Validate(prefix + "/Dependencies");
  }
 }

 public void Clear() {
 _Albums.Clear();
 _Dependencies = null;
 _Offset = null;
 _TotalCount = null;
 }

}
}
