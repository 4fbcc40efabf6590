/*
 * Wraps a list of Lyrics entries for the message layer. Each SetField or MakeObjectField call for
 * "Lyrics" appends one entry, and other names are kept in a dynamic message created on first use.
 * Serialize writes the array followed by those extra fields. The list may be empty, and Validate
 * only checks each entry in turn.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class LyricsData : IMessage, ICloneable
{
    /// <summary>
    /// Holds unknown fields. It is null until one arrives and is dropped by Clear.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private List<Lyrics> _Lyrics = new List<Lyrics>();
    
    public LyricsData() {
    }
    public static LyricsData Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public IList<Lyrics> Lyrics {
        get {
            return _Lyrics;
        }
        set {
            // Copies the elements, so later edits to the passed collection do not show up here.
            _Lyrics = new List<Lyrics>(value);
        }
    }
    public override string ToString() {
        return global::Messaging.StringMessageWriter.MessageToStringForLog(this);
    }
    public void SetField(string name, object value) {
        // Only the exact name "Lyrics" is kept locally; "Lyric" or any other name falls through.
        // An empty name throws IndexOutOfRangeException.
        switch(name[0]) {
        case 'L':
            if ("Lyrics" == name) {
                var fieldValue = (Lyrics) value;
                _Lyrics.Add(fieldValue);
                return;
            }
            break;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        _dynamicmessage.SetField(name, value);
    }
    public Object Clone() {
        var result = new LyricsData();
        foreach (var fieldValue in _Lyrics) {
            // Each entry is cloned, so the copy can be changed without touching this instance's
            // entries.
            result.Lyrics.Add((Lyrics) fieldValue.Clone());
        }
        if (null != _dynamicmessage) {
            result._dynamicmessage = (global::Messaging.DynamicMessage) _dynamicmessage.Clone();
        }
        return result;
    }
    public void Serialize(IMessageWriter writer) {
        writer.BeginArray("Lyrics");
        foreach (var fieldValue in _Lyrics) {
            writer.WriteObject("Lyrics", fieldValue);
        }
        writer.EndArray("Lyrics");
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        if (name == "Lyrics") {
            var result = new Lyrics();
            // Appends a new empty entry and returns it, so the reader fills the entry already
            // stored in the list.
            _Lyrics.Add(result);
            return result;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        var arrayIndex = 0;
        foreach (var fieldValue in _Lyrics) {
            // With prefix "/d", the third entry is validated under "/d[2]/Lyrics".
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/Lyrics");
            ++arrayIndex;
        }    
    }
    public void Clear()
    {
        _Lyrics.Clear();
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static LyricsData Instance = new LyricsData();
    }
}
} // End of namespace Eldelin.Msg.Metadata
