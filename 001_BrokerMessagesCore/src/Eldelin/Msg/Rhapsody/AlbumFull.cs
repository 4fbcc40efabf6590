using Messaging;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eldelin.Msg.Rhapsody {
public class AlbumFull : IMessage, ICloneable { 

internal class Singleton {
Singleton() { }
public static AlbumFull Instance = new AlbumFull();
}

public static AlbumFull Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

Album _Basic;
/// <summary>
///    Basic album information.
/// </summary>
public Album Basic {
get { return _Basic; }
set { _Basic = value; }
}

string _Copyright;
/// <summary>
///    The copyright string for the album.
/// </summary>
public string Copyright {
get { return _Copyright; }
set { _Copyright = value; }
}

List<Track> _Tracks = new List<Track>();
public IList<Track> Tracks {
get { return _Tracks; }
// The setter copies the given items into a new list, so later changes to the caller's collection
// do not reach this message.
set { _Tracks = new List<Track>(value); }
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
case "Basic": {
Album s = (Album) value;
Basic = s;
break;
}
case "Copyright": {
string s = (string)value;
Copyright = s;
break;
}
// Each "Tracks" value is appended, so repeated calls build the array in the order the values
// arrive.
case "Tracks": {
Track s = (Track)value;
_Tracks.Add(s);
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
AlbumFull newObject = new AlbumFull();
// Basic is deep-copied only when present, so a null Basic stays null in the copy.
if (Basic != null) {
newObject.Basic = (Album)Basic.Clone();
}
newObject.Copyright = Copyright;
// Each track is cloned, so the copy shares no Track objects with this one.
IEnumerator enum0 = _Tracks.GetEnumerator();
while(enum0.MoveNext()) {
newObject.Tracks.Add((Track)((Track)enum0.Current).Clone());
}
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
writer.WriteObject("Basic", _Basic);
writer.WriteField("Copyright", _Copyright);
// An empty list still writes the BeginArray and EndArray pair.
writer.BeginArray("Tracks");
IEnumerator enum0 = _Tracks.GetEnumerator();
while(enum0.MoveNext()) {
writer.WriteObject("Tracks", (Track)enum0.Current);
}
writer.EndArray("Tracks");
if (_dynamicmessage != null) {
_dynamicmessage.Serialize(writer);
}
}

public IMessage MakeObjectField(string name) {
switch (name) {
case "Basic":
// Any existing Basic is replaced by the new empty Album, which the caller then fills.
_Basic = new Album();
return _Basic;
case "Tracks":
Track tracks = new Track();
// The track is added before it is returned, so values the caller sets on it later land in the
// list.
_Tracks.Add(tracks);
return tracks;
default:
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
return _dynamicmessage.MakeObjectField(name);
}
}

public void Validate(string prefix) {
if (_Basic == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "Basic" +
" is missing"
);
}
// With prefix "msg", a missing ArtistId in Basic is reported as "msg/Basic/ArtistId".
_Basic.Validate(prefix + "/" + "Basic");
if (_Copyright == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "Copyright" +
" is missing"
);
}
{ int ctrVl0 = 0;
IEnumerator enum0 = _Tracks.GetEnumerator();
while(enum0.MoveNext()) {
Track tracks = (Track)enum0.Current;
// The index comes before the field name: the third track under "msg" is checked as
// "msg[2]/Tracks". An empty list passes.
tracks.Validate(prefix + "[" + ctrVl0 + "]" + "/" + "Tracks");
ctrVl0++;
}
}
}

public void Clear() {
_Basic = null;
_Copyright = null;
// The list is emptied in place, not replaced.
_Tracks.Clear();
_dynamicmessage = null;
}

} /* class AlbumFull */

} /* namespace Eldelin.Msg.Rhapsody */
