using Messaging;
using System;

namespace Eldelin.Msg.Rhapsody {
/// <summary>
/// A Track is a playback item for an audio file in the Rhapsody catalog.
/// </summary>
public class Track : IMessage, ICloneable { 

internal class Singleton {
Singleton() { }
public static Track Instance = new Track();
}

public static Track Empty {
get { return Singleton.Instance; }
}

DynamicMessage _dynamicmessage;

/// <summary>
/// Bits: 0x1 ArtistId, 0x2 AlbumId, 0x4 TrackId, 0x8 MediaNumber. These fields are value types and
/// cannot be null. The flag is the only way Validate can tell "never assigned" from a default
/// value.
/// </summary>
uint _setFlag0;

Sooid _ArtistId;
/// <summary>
///    The Id of the artist who created this track.
/// </summary>
public Sooid ArtistId {
get { return _ArtistId; }
set { _ArtistId = value;
_setFlag0 |= 0x1;
}
}

Sooid _AlbumId;
/// <summary>
///    The Id of the album where this track is from.
/// </summary>
public Sooid AlbumId {
get { return _AlbumId; }
set { _AlbumId = value;
_setFlag0 |= 0x2;
}
}

Sooid _TrackId;
/// <summary>
///    The unique Id of this track, used for requesting streaming of this track.
/// </summary>
public Sooid TrackId {
get { return _TrackId; }
set { _TrackId = value;
_setFlag0 |= 0x4;
}
}

/// <summary>
/// Nullable and not flagged: null means absent, and Serialize omits it.
/// </summary>
Sooid? _GenreId;
public Sooid? GenreId {
get { return _GenreId; }
set { _GenreId = value; }
}

int? _TrackNumber;
/// <summary>
///    The ordinal identity of this track within the album or other grouping it appears in.
///
///    For example, if this is the 3rd song on the 5th disc of an album, the track_number will be 3.
/// </summary>
public int? TrackNumber {
get { return _TrackNumber; }
set { _TrackNumber = value; }
}

int _MediaNumber;
/// <summary>
///    The ordinal identity of the media (disc) this track is from in the album or other grouping it appears in.
///
///    For example, if this is the 3rd song on the 5th disc of an album, the media_number will be 5.
/// </summary>
public int MediaNumber {
get { return _MediaNumber; }
set { _MediaNumber = value;
_setFlag0 |= 0x8;
}
}

string _ArtistName;
public string ArtistName {
get { return _ArtistName; }
set { _ArtistName = value; }
}

string _AlbumName;
public string AlbumName {
get { return _AlbumName; }
set { _AlbumName = value; }
}

string _Name;
public string Name {
get { return _Name; }
set { _Name = value; }
}

int? _Length;
/// <summary>
///    The duration of the track, in milliseconds.
/// </summary>
public int? Length {
get { return _Length; }
set { _Length = value; }
}

string _CoverUrl;
/// <summary>
///    Returns the Album's cover art.
/// </summary>
public string CoverUrl {
get { return _CoverUrl; }
set { _CoverUrl = value; }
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
case "TrackId": {
Sooid s = (Sooid)value;
TrackId = s;
break;
}
case "GenreId": {
// The value must be a boxed Sooid. It is stored as a Sooid? that has a value.
Sooid s = (Sooid)value;
GenreId = s;
break;
}
case "TrackNumber": {
// Unboxing needs exactly a boxed int; a boxed long or a null value throws.
int s = (int)value;
TrackNumber = s;
break;
}
case "MediaNumber": {
int s = (int)value;
MediaNumber = s;
break;
}
case "ArtistName": {
string s = (string)value;
ArtistName = s;
break;
}
case "AlbumName": {
string s = (string)value;
AlbumName = s;
break;
}
case "Name": {
string s = (string)value;
Name = s;
break;
}
case "Length": {
int s = (int)value;
Length = s;
break;
}
case "CoverUrl": {
string s = (string)value;
CoverUrl = s;
break;
}
// Names not listed above are kept in a DynamicMessage created on first use.
default:
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
_dynamicmessage.SetField(name, value);
break;
}
}

public object Clone() {
Track newObject = new Track();
newObject.ArtistId = ArtistId;
newObject.AlbumId = AlbumId;
newObject.TrackId = TrackId;
newObject.GenreId = GenreId;
newObject.TrackNumber = TrackNumber;
newObject.MediaNumber = MediaNumber;
newObject.ArtistName = ArtistName;
newObject.AlbumName = AlbumName;
newObject.Name = Name;
newObject.Length = Length;
newObject.CoverUrl = CoverUrl;
if (_dynamicmessage != null) {
newObject._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
}
return newObject;
}

public void Serialize(IMessageWriter writer) {
writer.WriteField("ArtistId", _ArtistId);
writer.WriteField("AlbumId", _AlbumId);
writer.WriteField("TrackId", _TrackId);
// Optional fields are written only when present. ArtistId, AlbumId, TrackId and MediaNumber are
// always written.
if (_GenreId != null) {
writer.WriteField("GenreId", (Sooid)_GenreId);
}
if (_TrackNumber != null) {
writer.WriteField("TrackNumber", (int)_TrackNumber);
}
writer.WriteField("MediaNumber", _MediaNumber);
writer.WriteField("ArtistName", _ArtistName);
writer.WriteField("AlbumName", _AlbumName);
writer.WriteField("Name", _Name);
if (_Length != null) {
writer.WriteField("Length", (int)_Length);
}
if (_CoverUrl != null) {
writer.WriteField("CoverUrl", _CoverUrl);
}
if (_dynamicmessage != null) {
_dynamicmessage.Serialize(writer);
}
}

/// <summary>
/// Track has no object-typed fields, so every nested object name goes to the DynamicMessage.
/// </summary>
public IMessage MakeObjectField(string name) {
if (_dynamicmessage == null) {
_dynamicmessage = new DynamicMessage();
}
return _dynamicmessage.MakeObjectField(name);
}

public void Validate(string prefix) {
// Checks run in declaration order and the first missing field throws, so the exception names only
// one field even if several are missing.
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
if ((_setFlag0 & 0x4) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "TrackId" +
" is missing"
);
}
if ((_setFlag0 & 0x8) == 0) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "MediaNumber" +
" is missing"
);
}
// Strings need no flag, because null itself marks them as missing.
if (_ArtistName == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "ArtistName" +
" is missing"
);
}
if (_AlbumName == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "AlbumName" +
" is missing"
);
}
if (_Name == null) {
throw new FormatException(
"Non-nullable field " + prefix + "/" + "Name" +
" is missing"
);
}
}

public void Clear() {
_ArtistId = default;
_AlbumId = default;
_TrackId = default;
_GenreId = default;
_TrackNumber = default;
_MediaNumber = default;
_ArtistName = null;
_AlbumName = null;
_Name = null;
_Length = default;
_CoverUrl = null;
// After Clear, Validate fails until all four flagged fields and the three names are set again.
_setFlag0 = 0;
_dynamicmessage = null;
}

} /* class Track */

} /* namespace Eldelin.Msg.Rhapsody */
