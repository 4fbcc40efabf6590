using Messaging;
using System;

namespace Eldelin.Msg.Rhapsody {
/// <summary>
///    A category for the artist's playlist to go under.
/// </summary>
public class PlaylistCategory : IMessage, ICloneable { 

internal class Singleton {
Singleton() { }
public static PlaylistCategory Instance = new PlaylistCategory();
}

public static PlaylistCategory Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

string _Name;
public string Name {
get { return _Name; }
set { _Name = value; }
}

public string MessageTypeName {
get { return GetType().FullName; }
}

/// <summary>
///    Returns all fields in a string as (name:value) (name:value)...
///
///    This string contains newlines, so to guarantee it is all on one line, it is
///    enclosed in 'single quotes'. This function cannot guarantee any size limit
///    on the string, so use it with care.
/// </summary>
public override string ToString() {
return StringMessageWriter.MessageToStringForLog(this);
}

public void SetField(string name, object value) {
switch (name) {
case "Name": {
string s = (string)value;
Name = s;
break;
}
default:
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
_dynamicmessage.SetField(name, value);
break;
}
}

public object Clone() {
PlaylistCategory newObject = new PlaylistCategory();
newObject.Name = Name;
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
writer.WriteField("Name", _Name);
if (_dynamicmessage != null) {
_dynamicmessage.Serialize(writer);
}
}

public IMessage MakeObjectField(string name) {
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
return _dynamicmessage.MakeObjectField(name);
}

public void Validate(string prefix) {
if (_Name == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "Name" +
" is missing"
);
}
}

public void Clear() {
_Name = null;
_dynamicmessage = null;
}

} /* class PlaylistCategory */

} /* namespace Eldelin.Msg.Rhapsody */
