/*
 * Carries a tree of top-level genre nodes together with a content hash that must be present.
 * SetField and MakeObjectField fill it while it is read in. Serialize writes it back out, and
 * Validate checks it. Names it does not recognise go to a DynamicMessage that is created on first
 * use.
 */
using Messaging;
using System;
using System.Collections.Generic;
namespace Eldelin.Msg.Metadata {

/// <summary>
///  typeId = 404, schemaId = 2
/// </summary>
public class GenresUpdate : ICustomLogMessage, IMessage, ICloneable {
 private DynamicMessage _dynamicmessage;

public string ToStringForLog() {
  return "Metadata.GenresUpdate { ContentHash = " + ContentHash + ", <" + Genres.Count + " toplevel genres> }";
 }

 private List<GenreNode> _Genres = new List<GenreNode>();
 private string _ContentHash;

 public GenresUpdate() {
 }


 /// <summary>
 /// Shared instance built once by the nested Singleton class and returned on every call.
 /// </summary>
 public static GenresUpdate Empty {
  get {
   return Singleton.Instance;
  }
 }

 class Singleton {
  private Singleton() {
  }
  public static GenresUpdate Instance = new GenresUpdate();
 }

 public string MessageTypeName { get { return GetType().FullName; } }

 /// <summary>
 /// Setting copies the given sequence. Getting exposes the live list.
 /// </summary>
 public IList<GenreNode> Genres
 {
  set {
   _Genres = new List<GenreNode>(value);
  }

  get {
   return _Genres;
  }
 }

 public string ContentHash
 {
  set {
   _ContentHash = value;
  }

  get {
   return _ContentHash;
  }
 }

 public override string ToString() {
  return StringMessageWriter.MessageToStringForLog(this);
 }

 /// <summary>
 /// Matches on the first letter, then on the full name. A name that does not match goes to the
 /// lazily created DynamicMessage.
 /// </summary>
 public void SetField(string name, object value) {
 switch (name[0]) {
  case 'G': {
   if (name == "Genres") {
    GenreNode typedValue = (GenreNode)value;
    // Appends, so a repeated "Genres" field adds one node each time.
    _Genres.Add(typedValue);
    break;
   }
   goto default;
  }
  case 'C': {
   if (name == "ContentHash") {
    string typedValue = (string)value;
    this.ContentHash = typedValue;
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
 /// Genre nodes are cloned one by one. The hash string is shared, which is safe to do because
 /// strings cannot be changed.
 /// </summary>
 public object Clone() {
  GenresUpdate copy = new GenresUpdate();
  foreach (var it in this._Genres) {
   copy.Genres.Add((GenreNode)it.Clone());
  }
  copy.ContentHash = ContentHash; // Copy string value
  if (_dynamicmessage != null) {
   copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
  }
  return copy;
 }

 public void Serialize(IMessageWriter writer) {
 writer.BeginArray("Genres");
 foreach (var it in _Genres) {
  writer.WriteObject("Genres", it);
 }
 writer.EndArray("Genres");
 // Unlike the list, ContentHash is written even when it is null.
 writer.WriteField("ContentHash", _ContentHash);
 if (_dynamicmessage != null) {
    _dynamicmessage.Serialize(writer);
 }
 }

 public IMessage MakeObjectField(string name) {
 if (name == "Genres") {
  var x = new GenreNode();
  _Genres.Add(x);
  return x;
 }
 if (_dynamicmessage == null) {
   _dynamicmessage = new DynamicMessage();
 }
 return _dynamicmessage.MakeObjectField(name);
 }

 /// <summary>
 /// Checks every genre node first, then throws FormatException if ContentHash is null. For example,
 /// prefix "/g" gives "Non-nullable field /g/ContentHash is missing".
 /// </summary>
 public void Validate(string prefix) {
  int index;
  index = 0;
  foreach (var it in _Genres) {
    it.Validate(prefix + "[" + index + "]/Genres");
    index++;
  }
  if (_ContentHash == null) {
   throw new FormatException(string.Format("Non-nullable field {0}/ContentHash is missing", prefix));
  }
 }

 public void Clear() {
 _Genres.Clear();
 _ContentHash = null;
 }

}
}
