using Messaging;
using System;

namespace Eldelin.Msg.Rhapsody {
/// <summary>
/// An Album is a collection of tracks created by an artist.
/// </summary>
public class Album : IMessage, ICloneable { 

/// <summary>
/// Empty returns this one shared instance, so any change made through Empty is seen by every
/// caller.
/// </summary>
internal class Singleton {
Singleton() { }
public static Album Instance = new Album();
}

public static Album Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

/// <summary>
/// Bits 0x1 ArtistId, 0x2 AlbumId and 0x4 AlbumType. Validate checks these three through the bits
/// rather than through null.
/// </summary>
uint _setFlag0;

string _CoverUrl;
/// <summary>
///    This URL will return the Ablum's cover art.
/// </summary>
public string CoverUrl {
get { return _CoverUrl; }
set { _CoverUrl = value; }
}

Sooid _ArtistId;
public Sooid ArtistId {
get { return _ArtistId; }
set { _ArtistId = value;
// The bit is set on any assignment, even of the default value, so Validate treats an explicit
// default as present.
_setFlag0 |= 0x1;
}
}

Sooid _AlbumId;
/// <summary>
///    The id of the album.
/// </summary>
public Sooid AlbumId {
get { return _AlbumId; }
set { _AlbumId = value;
_setFlag0 |= 0x2;
}
}

string _Name;
public string Name {
get { return _Name; }
set { _Name = value; }
}

string _DisplayName;
/// <summary>
///    The title of the Album
/// </summary>
public string DisplayName {
get { return _DisplayName; }
set { _DisplayName = value; }
}

int? _ReleaseYear;
/// <summary>
///    The year the album was release.
/// </summary>
public int? ReleaseYear {
get { return _ReleaseYear; }
set { _ReleaseYear = value; }
}

string _ArtistName;
public string ArtistName {
get { return _ArtistName; }
set { _ArtistName = value; }
}

AlbumType _AlbumType;
public AlbumType AlbumType {
get { return _AlbumType; }
set { _AlbumType = value;
_setFlag0 |= 0x4;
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
case "CoverUrl": {
string s = (string)value;
CoverUrl = s;
break;
}
case "ArtistId": {
Sooid s = (Sooid)value;
ArtistId = s;
break;
}
case "AlbumId": {
Sooid s = (Sooid)value;
AlbumId = s;
break;
}
case "Name": {
string s = (string)value;
Name = s;
break;
}
case "DisplayName": {
string s = (string)value;
DisplayName = s;
break;
}
case "ReleaseYear": {
// The value must be a boxed int; a null or a boxed long fails the cast.
int s = (int)value;
ReleaseYear = s;
break;
}
case "ArtistName": {
string s = (string)value;
ArtistName = s;
break;
}
case "AlbumType": {
// Conversion is handed to EnumHelper, which also receives the dynamic field store by reference.
AlbumType s = (AlbumType)EnumHelper.SetFieldParse(name, typeof(AlbumType), value, ref _dynamicmessage);
AlbumType = s;
break;
}
// Unknown names are kept in a dynamic store, created on first use, so Clone and Serialize still
// carry them.
default:
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
_dynamicmessage.SetField(name, value);
break;
}
}

public object Clone() {
// Assigning through the setters marks ArtistId, AlbumId and AlbumType as set on the copy, whether
// or not they were set here.
Album newObject = new Album();
newObject.CoverUrl = CoverUrl;
newObject.ArtistId = ArtistId;
newObject.AlbumId = AlbumId;
newObject.Name = Name;
newObject.DisplayName = DisplayName;
newObject.ReleaseYear = ReleaseYear;
newObject.ArtistName = ArtistName;
newObject.AlbumType = AlbumType;
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
// Only CoverUrl and ReleaseYear are left out when absent; the other fields are written even when
// null.
if (_CoverUrl != null) {
writer.WriteField("CoverUrl", _CoverUrl);
}
writer.WriteField("ArtistId", _ArtistId);
writer.WriteField("AlbumId", _AlbumId);
writer.WriteField("Name", _Name);
writer.WriteField("DisplayName", _DisplayName);
if (_ReleaseYear != null) {
writer.WriteField("ReleaseYear", (int)_ReleaseYear);
}
writer.WriteField("ArtistName", _ArtistName);
// The check compares the value's name as text, so the value named Messaging_Unknown is not
// written.
if (_AlbumType.ToString() != "Messaging_Unknown") {
writer.WriteField("AlbumType", _AlbumType.ToString());
}
if (_dynamicmessage != null) {
_dynamicmessage.Serialize(writer);
}
}

/// <summary>
/// Album has no object-valued fields, so every name goes to the dynamic store.
/// </summary>
public IMessage MakeObjectField(string name) {
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
return _dynamicmessage.MakeObjectField(name);
}

/// <summary>
/// Checks run in this order and throw on the first missing field. For prefix "root" the text is
/// "Non-nullable field root/ArtistId is missing".
/// </summary>
public void Validate(string prefix) {
if ((_setFlag0 & 0x1) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "ArtistId" +
" is missing"
);
}
if ((_setFlag0 & 0x2) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "AlbumId" +
" is missing"
);
}
if (_Name == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "Name" +
" is missing"
);
}
if (_DisplayName == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "DisplayName" +
" is missing"
);
}
if (_ArtistName == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "ArtistName" +
" is missing"
);
}
if ((_setFlag0 & 0x4) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "AlbumType" +
" is missing"
);
}
}

public void Clear() {
_CoverUrl = null;
_ArtistId = default;
_AlbumId = default;
_Name = null;
_DisplayName = null;
_ReleaseYear = default;
_ArtistName = null;
// AlbumType becomes MainRelease, but the cleared flag still makes Validate report it missing until
// it is set again.
_AlbumType = AlbumType.MainRelease;
_setFlag0 = 0;
_dynamicmessage = null;
}

} /* class Album */

} /* namespace Eldelin.Msg.Rhapsody */
