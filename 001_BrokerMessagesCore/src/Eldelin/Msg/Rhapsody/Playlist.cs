using Messaging;
using System;

namespace Eldelin.Msg.Rhapsody {
public class Playlist : IMessage, ICloneable { 

internal class Singleton {
Singleton() { }
public static Playlist Instance = new Playlist();
}

public static Playlist Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

uint _setFlag0;

string _Name;
public string Name {
get { return _Name; }
set { _Name = value; }
}

Sooid _PlaylistId;
/// <summary>
///    The id of this playlist.
/// </summary>
public Sooid PlaylistId {
get { return _PlaylistId; }
set { _PlaylistId = value;
_setFlag0 |= 0x1;
}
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
case "PlaylistId": {
Sooid s = (Sooid)value;
PlaylistId = s;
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
Playlist newObject = new Playlist();
newObject.Name = Name;
newObject.PlaylistId = PlaylistId;
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
writer.WriteField("Name", _Name);
writer.WriteField("PlaylistId", _PlaylistId);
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
if ((_setFlag0 & 0x1) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "PlaylistId" +
" is missing"
);
}
}

public void Clear() {
_Name = null;
_PlaylistId = default;
_setFlag0 = 0;
_dynamicmessage = null;
}

} /* class Playlist */

} /* namespace Eldelin.Msg.Rhapsody */
