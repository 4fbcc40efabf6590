/*
 * Holds a lyrics message with one required id and four optional fields, and keeps any field name
 * it doesn't know in a DynamicMessage created on first need. SetField and MakeObjectField send
 * unknown names there, Serialize writes them after the known fields, and Clone copies them.
 * Setting LyricsId through its property marks bit 0x1 of _setFlag0, which Validate checks and
 * Clear resets.
 */
using System;
using Messaging;

namespace MusicDb {

public class LyricsOverlay: IMessage, ICloneable {

private global::Messaging.DynamicMessage _dynamicmessage;
/// <summary>
/// Bit 0x1 records whether LyricsId was assigned; the other property setters leave this field
/// untouched.
/// </summary>
private uint _setFlag0;
private System.Sooid _LyricsId;
private System.Nullable<long> _Timestamp;
private string _Text;
private string _Publisher;
private string _Author;

static internal class Singleton {
public static LyricsOverlay Instance = new LyricsOverlay();
}

public LyricsOverlay() { }
public static LyricsOverlay Empty { get { return Singleton.Instance; } }
public string MessageTypeName { get { return GetType().FullName; } }

public System.Sooid LyricsId {
get { return this._LyricsId; }
set { this._LyricsId = value; this._setFlag0 = this._setFlag0 | 0x1; }}
public System.Nullable<long> Timestamp {
get { return this._Timestamp; }
set { this._Timestamp = value; }}
public string Text {
get { return this._Text; }
set { this._Text = value; }}
public string Publisher {
get { return this._Publisher; }
set { this._Publisher = value; }}
public string Author {
get { return this._Author; }
set { this._Author = value; }}

public override string ToString() { return Messaging.StringMessageWriter.MessageToStringForLog(this); }

public void SetField(string name, object value) {
// Dispatches on the first letter, so an empty name throws before any match; a name that matches no
// case, such as "Title", falls through to the dynamic message below.
switch(name[0]) {
case 'L':
if(name == "LyricsId") {
System.Sooid LyricsId1 = (System.Sooid)value;
this.LyricsId = LyricsId1;
return; }
break;
case 'T':
if(name == "Timestamp") {
// The value must be a boxed long; a boxed int such as 5 fails this unboxing cast.
long Timestamp1 = (long)value;
this.Timestamp = (global::System.Nullable<long>)Timestamp1;
return; }
else if(name == "Text") {
string Text1 = (string)value;
this.Text = Text1;
return; }
break;
case 'P':
if(name == "Publisher") {
string Publisher1 = (string)value;
this.Publisher = Publisher1;
return; }
break;
case 'A':
if(name == "Author") {
string Author1 = (string)value;
this.Author = Author1;
return; }
break;
}
if(this._dynamicmessage == null) this._dynamicmessage = new global::Messaging.DynamicMessage();
this._dynamicmessage.SetField(name, value); }

public object Clone() {
LyricsOverlay R_1 = new LyricsOverlay();
R_1.LyricsId = this.LyricsId;
R_1.Timestamp = this.Timestamp;
R_1.Text = this.Text;
R_1.Publisher = this.Publisher;
R_1.Author = this.Author;
if(this._dynamicmessage != null) {
R_1._dynamicmessage = (global::Messaging.DynamicMessage)this._dynamicmessage.Clone(); }
return R_1; }

public void Serialize(IMessageWriter writer) {
// LyricsId is written even when it was never set, as a default Sooid, while the other fields are
// skipped when null or without a value.
writer.WriteField("LyricsId", this._LyricsId);
if(this._Timestamp.HasValue) {
writer.WriteField("Timestamp", this._Timestamp.Value); }
if(this._Text != null) {
writer.WriteField("Text", this._Text); }
if(this._Publisher != null) {
writer.WriteField("Publisher", this._Publisher); }
if(this._Author != null) {
writer.WriteField("Author", this._Author); }
if(this._dynamicmessage != null) {
this._dynamicmessage.Serialize(writer); }}

public IMessage MakeObjectField(string name) {
if(this._dynamicmessage == null) this._dynamicmessage = new global::Messaging.DynamicMessage();
return this._dynamicmessage.MakeObjectField(name); }

public void Validate(string prefix) {
// Only LyricsId is checked; prefix only names the path in the message text, so "root" gives
// "root/LyricsId".
if((this._setFlag0 & 0x1u) == 0u) throw new System.FormatException(string.Format("Non-nullable field {0}/LyricsId is missing", prefix));
}

public void Clear() {
this._dynamicmessage = null;
// Resetting the flag makes Validate fail again until LyricsId is reassigned.
this._setFlag0 = 0u;
this._LyricsId = new System.Sooid();
this._Timestamp = (global::System.Nullable<long>)null;
this._Text = null;
this._Publisher = null;
this._Author = null; }

}}
