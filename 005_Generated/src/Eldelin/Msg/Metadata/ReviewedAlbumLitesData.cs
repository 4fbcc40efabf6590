/*
 * Holds reviewed album summaries together with the performers they refer to. It can be encoded in
 * two ways: a binary form through Stream and byte-array methods, and a field-by-field form through
 * IMessageWriter. The binary form writes and reads Albums and then Performers, and both methods
 * must keep that order. Names it does not recognise fall into a DynamicMessage that is created on
 * first use.
 */
using Messaging;
using System;
using System.Collections.Generic;
namespace Eldelin.Msg.Metadata {

/// <summary>
///  typeId = 27, schemaId = 2
/// </summary>
public class ReviewedAlbumLitesData : ICustomLogMessage, IBinaryMessage, IMessage, ICloneable {
 private DynamicMessage _dynamicmessage;

public string ToStringForLog() {
  return "Metadata.ReviewedAlbumLitesData { <" + Albums.Count + " albums> }";
 }

 private List<ReviewedAlbumLite> _Albums = new List<ReviewedAlbumLite>();
 private List<PerformerLite> _Performers = new List<PerformerLite>();

 public ReviewedAlbumLitesData() {
 }

 /// <summary>
 /// Returns the type and schema numbers given in the class summary.
 /// </summary>
 public virtual int TypeId {
  get { return 27; }
 }

 public virtual int SchemaId {
  get { return 2; }
 }

 /// <summary>
 /// Returns the single shared instance created by the nested Singleton class.
 /// </summary>
 public static ReviewedAlbumLitesData Empty {
  get {
   return Singleton.Instance;
  }
 }

 class Singleton {
  private Singleton() {
  }
  public static ReviewedAlbumLitesData Instance = new ReviewedAlbumLitesData();
 }

 public string MessageTypeName { get { return GetType().FullName; } }

 /// <summary>
 /// The setter copies the sequence into a new list. The getter returns the live list.
 /// </summary>
 public IList<ReviewedAlbumLite> Albums
 {
  set {
   _Albums = new List<ReviewedAlbumLite>(value);
  }

  get {
   return _Albums;
  }
 }

 public IList<PerformerLite> Performers
 {
  set {
   _Performers = new List<PerformerLite>(value);
  }

  get {
   return _Performers;
  }
 }

 /// <summary>
 /// Albums must come before Performers, because Deserialize reads them back in this order.
 /// </summary>
 public virtual void Serialize(System.IO.Stream s) {
  BinaryMessageUtils.WriteObjectArray<ReviewedAlbumLite>(Albums, s);
  BinaryMessageUtils.WriteObjectArray<PerformerLite>(Performers, s);
 }

 /// <summary>
 /// Reads the two arrays in turn from r, starting at pos. Each read moves pos forward for the next
 /// one, and the setters store copies of what is read.
 /// </summary>
 public virtual void Deserialize(byte[] r, ref int pos) {
  Albums = BinaryMessageUtils.ReadObjectArray<ReviewedAlbumLite>(2, 3, "Eldelin.Msg.Metadata.ReviewedAlbumLite", r, ref pos);
  Performers = BinaryMessageUtils.ReadObjectArray<PerformerLite>(2, 10, "Eldelin.Msg.Metadata.PerformerLite", r, ref pos);
 }

 public override string ToString() {
  return StringMessageWriter.MessageToStringForLog(this);
 }

 /// <summary>
 /// Selects a case by first letter and confirms the full name. Matching values are appended to
 /// their list.
 /// </summary>
 public void SetField(string name, object value) {
 switch (name[0]) {
  case 'A': {
   if (name == "Albums") {
    ReviewedAlbumLite typedValue = (ReviewedAlbumLite)value;
    _Albums.Add(typedValue);
    break;
   }
   goto default;
  }
  case 'P': {
   if (name == "Performers") {
    PerformerLite typedValue = (PerformerLite)value;
    _Performers.Add(typedValue);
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
 /// Both lists are copied deeply, element by element.
 /// </summary>
 public object Clone() {
  ReviewedAlbumLitesData copy = new ReviewedAlbumLitesData();
  foreach (var it in this._Albums) {
   copy.Albums.Add((ReviewedAlbumLite)it.Clone());
  }
  foreach (var it in this._Performers) {
   copy.Performers.Add((PerformerLite)it.Clone());
  }
  if (_dynamicmessage != null) {
   copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
  }
  return copy;
 }

 /// <summary>
 /// Both arrays are written even when empty, followed by any dynamic fields.
 /// </summary>
 public void Serialize(IMessageWriter writer) {
 writer.BeginArray("Albums");
 foreach (var it in _Albums) {
  writer.WriteObject("Albums", it);
 }
 writer.EndArray("Albums");
 writer.BeginArray("Performers");
 foreach (var it in _Performers) {
  writer.WriteObject("Performers", it);
 }
 writer.EndArray("Performers");
 if (_dynamicmessage != null) {
    _dynamicmessage.Serialize(writer);
 }
 }

 /// <summary>
 /// Returns a new, empty element that is already appended to the named list.
 /// </summary>
 public IMessage MakeObjectField(string name) {
 if (name == "Albums") {
  var x = new ReviewedAlbumLite();
  _Albums.Add(x);
  return x;
 }
 if (name == "Performers") {
  var x = new PerformerLite();
  _Performers.Add(x);
  return x;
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
    it.Validate(prefix + "[" + index + "]/Albums");
    index++;
  }
  // The counter is reset, so performer paths number from 0 again, separately from the albums.
  index = 0;
  foreach (var it in _Performers) {
    it.Validate(prefix + "[" + index + "]/Performers");
    index++;
  }
 }

 public void Clear() {
 _Albums.Clear();
 _Performers.Clear();
 }

}
}
