/*
 * Wraps a list of metadata objects whose concrete types vary, each held only as an IMessage. Items
 * arrive through SetField and are written with WriteMessage rather than WriteObject. Unknown
 * fields go to a DynamicMessage that is created on first use.
 */
using Messaging;
using System;
using System.Collections.Generic;
namespace Eldelin.Msg.Metadata {

/// <summary>
///  typeId = 1, schemaId = 2
/// </summary>
public class GetMetadataResponse : ICustomLogMessage, IMessage, ICloneable {
 private DynamicMessage _dynamicmessage;

public string ToStringForLog() {
  return "Metadata.GetMetadataResponse { <" + Objects.Count + " objects> }";
 }

 private List<IMessage> _Objects = new List<IMessage>();

 public GetMetadataResponse() {
 }


 /// <summary>
 /// Returns the one shared instance that the nested Singleton class creates.
 /// </summary>
 public static GetMetadataResponse Empty {
  get {
   return Singleton.Instance;
  }
 }

 class Singleton {
  private Singleton() {
  }
  public static GetMetadataResponse Instance = new GetMetadataResponse();
 }

 public string MessageTypeName { get { return GetType().FullName; } }

 /// <summary>
 /// Assigning copies the sequence. Reading returns the list this message holds.
 /// </summary>
 public IList<IMessage> Objects
 {
  set {
   _Objects = new List<IMessage>(value);
  }

  get {
   return _Objects;
  }
 }

 public override string ToString() {
  return StringMessageWriter.MessageToStringForLog(this);
 }

 public void SetField(string name, object value) {
 switch (name[0]) {
  case 'O': {
   if (name == "Objects") {
    IMessage typedValue = (IMessage)value;
    // Each "Objects" value is appended, keeping the order in which values arrive.
    _Objects.Add(typedValue);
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

 public object Clone() {
  GetMetadataResponse copy = new GetMetadataResponse();
  foreach (var it in this._Objects) {
   // Every element must also implement ICloneable, or the cast throws InvalidCastException.
   copy.Objects.Add((IMessage)((ICloneable)it).Clone());
  }
  if (_dynamicmessage != null) {
   copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
  }
  return copy;
 }

 public void Serialize(IMessageWriter writer) {
 writer.BeginArray("Objects");
 foreach (var it in _Objects) {
  writer.WriteMessage("Objects", it);
 }
 writer.EndArray("Objects");
 if (_dynamicmessage != null) {
    _dynamicmessage.Serialize(writer);
 }
 }

 /// <summary>
 /// For "Objects" it returns null and adds nothing to the list, so elements reach the list only
 /// through SetField.
 /// </summary>
 public IMessage MakeObjectField(string name) {
 if (name == "Objects") {
  return null;
 }
 if (_dynamicmessage == null) {
   _dynamicmessage = new DynamicMessage();
 }
 return _dynamicmessage.MakeObjectField(name);
 }

 public void Validate(string prefix) {
 }

 public void Clear() {
 _Objects.Clear();
 }

}
}
