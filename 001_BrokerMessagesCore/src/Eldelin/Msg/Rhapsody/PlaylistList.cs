using Messaging;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eldelin.Msg.Rhapsody {
/// <summary>
/// Result page of a playlist query. TotalCount is the only required field. Playlists can hold fewer
/// entries than TotalCount.
/// </summary>
public class PlaylistList : IMessage, ICloneable { 

internal class Singleton {
Singleton() { }
public static PlaylistList Instance = new PlaylistList();
}

/// <summary>
/// Returns one shared instance, so a change made through Empty is seen by every other caller of
/// Empty.
/// </summary>
public static PlaylistList Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

uint _setFlag0;

int _TotalCount;
/// <summary>
///    The total number of results returned by the query.
///
///    This number may be different to the number of entries actually returned in the response
///    because the request only asked for some of the total result set.
/// </summary>
public int TotalCount {
get { return _TotalCount; }
set { _TotalCount = value;
// Bit 0x1 records that TotalCount was assigned. Validate therefore accepts an explicit 0 but
// rejects a count that was never set.
_setFlag0 |= 0x1;
}
}

List<Playlist> _Playlists = new List<Playlist>();
/// <summary>
///    The set of playlists returned.
///
///    The returned list may be smaller than TotalCount if paging was used.
/// </summary>
public IList<Playlist> Playlists {
get { return _Playlists; }
// The getter hands out the live list. The setter copies the supplied sequence, so later changes to
// the caller's list do not reach this message, and a null value throws ArgumentNullException.
set { _Playlists = new List<Playlist>(value); }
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
case "TotalCount": {
int s = (int)value;
TotalCount = s;
break;
}
case "Playlists": {
Playlist s = (Playlist)value;
// Each call appends one element rather than replacing the list, so an array arrives as one
// SetField call per playlist.
_Playlists.Add(s);
break;
}
default:
// Unrecognised names are kept in a DynamicMessage created on first use, so they still travel
// through Clone and Serialize.
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
_dynamicmessage.SetField(name, value);
break;
}
}

public object Clone() {
PlaylistList newObject = new PlaylistList();
newObject.TotalCount = TotalCount;
IEnumerator enum0 = _Playlists.GetEnumerator();
while(enum0.MoveNext()) {
// Each playlist is cloned, so the copy shares no Playlist objects with this message.
newObject.Playlists.Add((Playlist)((Playlist)enum0.Current).Clone());
}
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
writer.WriteField("TotalCount", _TotalCount);
writer.BeginArray("Playlists");
IEnumerator enum0 = _Playlists.GetEnumerator();
while(enum0.MoveNext()) {
writer.WriteObject("Playlists", (Playlist)enum0.Current);
}
writer.EndArray("Playlists");
if (_dynamicmessage != null) {
_dynamicmessage.Serialize(writer);
}
}

public IMessage MakeObjectField(string name) {
switch (name) {
case "Playlists":
Playlist playlists = new Playlist();
_Playlists.Add(playlists);
return playlists;
default:
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
return _dynamicmessage.MakeObjectField(name);
}
}

public void Validate(string prefix) {
if ((_setFlag0 & 0x1) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "TotalCount" +
" is missing"
);
}
{ int ctrVl0 = 0;
IEnumerator enum0 = _Playlists.GetEnumerator();
while(enum0.MoveNext()) {
Playlist playlists = (Playlist)enum0.Current;
// The index goes before the field name. For example, prefix "/r" and the third playlist give
// "/r[2]/Playlists".
playlists.Validate(prefix + "[" + ctrVl0 + "]" + "/" + "Playlists");
ctrVl0++;
}
}
}

public void Clear() {
_TotalCount = 0;
_Playlists.Clear();
// With the flag reset, Validate fails again until TotalCount is reassigned.
_setFlag0 = 0;
_dynamicmessage = null;
}

} /* class PlaylistList */

} /* namespace Eldelin.Msg.Rhapsody */
