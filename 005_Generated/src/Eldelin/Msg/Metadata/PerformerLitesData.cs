/*
 * Holds a page of performer summaries with optional offset and total-count values. It is filled
 * field by field through SetField or MakeObjectField, copied deeply by Clone, and written by
 * Serialize. Field names it does not know are kept in a DynamicMessage that is created when first
 * needed.
 */
using Messaging;
using System;
using System.Collections.Generic;
namespace Eldelin.Msg.Metadata {

/// <summary>
///  typeId = 19, schemaId = 2
/// </summary>
public class PerformerLitesData : ICustomLogMessage, IMessage, ICloneable {
 private DynamicMessage _dynamicmessage;

public string ToStringForLog() {
  return "Metadata.PerformerLitesData { <" + Performers.Count + " performers> }";
 }

 private List<PerformerLite> _Performers = new List<PerformerLite>();
 private int? _Offset;
 private int? _TotalCount;

 public PerformerLitesData() {
 }


 /// <summary>
 /// The same instance, created by the nested Singleton class, is returned every time.
 /// </summary>
 public static PerformerLitesData Empty {
  get {
   return Singleton.Instance;
  }
 }

 class Singleton {
  private Singleton() {
  }
  public static PerformerLitesData Instance = new PerformerLitesData();
 }

 public string MessageTypeName { get { return GetType().FullName; } }

 /// <summary>
 /// The setter stores a copy of the given sequence. The getter returns the held list itself.
 /// </summary>
 public IList<PerformerLite> Performers
 {
  set {
   _Performers = new List<PerformerLite>(value);
  }

  get {
   return _Performers;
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
 /// Switches on the first character, then compares the whole name. For example, "Page" enters case
 /// 'P' but falls through to the dynamic store.
 /// </summary>
 public void SetField(string name, object value) {
 switch (name[0]) {
  case 'P': {
   if (name == "Performers") {
    PerformerLite typedValue = (PerformerLite)value;
    _Performers.Add(typedValue);
    break;
   }
   goto default;
  }
  case 'O': {
   if (name == "Offset") {
    // Unboxing to int throws unless value is a boxed int.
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
 /// Performer entries are cloned one by one. The nullable ints are value types, so assigning them
 /// copies them.
 /// </summary>
 public object Clone() {
  PerformerLitesData copy = new PerformerLitesData();
  foreach (var it in this._Performers) {
   copy.Performers.Add((PerformerLite)it.Clone());
  }
  copy._Offset = _Offset; // Copy primitive value
  copy._TotalCount = _TotalCount; // Copy primitive value
  if (_dynamicmessage != null) {
   copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
  }
  return copy;
 }

 /// <summary>
 /// The performer array is always emitted. Offset and TotalCount are emitted only when they hold a
 /// value.
 /// </summary>
 public void Serialize(IMessageWriter writer) {
 writer.BeginArray("Performers");
 foreach (var it in _Performers) {
  writer.WriteObject("Performers", it);
 }
 writer.EndArray("Performers");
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

 /// <summary>
 /// Creates a new empty performer, appends it, and returns it for the caller to fill in.
 /// </summary>
 public IMessage MakeObjectField(string name) {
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
  foreach (var it in _Performers) {
    // Index counts from 0, so the first entry under prefix "/p" is checked as "/p[0]/Performers".
    it.Validate(prefix + "[" + index + "]/Performers");
    index++;
  }
 }

 public void Clear() {
 _Performers.Clear();
 _Offset = null;
 _TotalCount = null;
 }

}
}
