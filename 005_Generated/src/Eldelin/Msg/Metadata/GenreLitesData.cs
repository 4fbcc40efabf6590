/*
 * Carries two lists of genres in lite form, Genres and AncestorGenres, plus optional dependency
 * metadata, and converts them to and from a message stream. Readers build it by calling SetField
 * or MakeObjectField once per element, which appends to the matching list. Validate then walks
 * every element. Serialize writes both arrays in that order, then Dependencies if present, then
 * any unknown fields held in the dynamic message. No field here is required, so an empty instance
 * passes Validate.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class GenreLitesData : IMessage, ICloneable
{
    /// <summary>
    /// Holds fields not declared below. It is created on the first unknown name and discarded by
    /// Clear.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private List<GenreLite> _Genres = new List<GenreLite>();
    private List<GenreLite> _AncestorGenres = new List<GenreLite>();
    private LiteMetadata _Dependencies;
    
    public GenreLitesData() {
    }
    public static GenreLitesData Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public IList<GenreLite> Genres {
        get {
            return _Genres;
        }
        set {
            // Copies the elements into a fresh list, so the caller's collection and this message
            // stay independent afterward.
            _Genres = new List<GenreLite>(value);
        }
    }
    public IList<GenreLite> AncestorGenres {
        get {
            return _AncestorGenres;
        }
        set {
            _AncestorGenres = new List<GenreLite>(value);
        }
    }
    public LiteMetadata Dependencies {
        get {
            return _Dependencies;
        }
        set {
            _Dependencies = value;
        }
    }
    public override string ToString() {
        return global::Messaging.StringMessageWriter.MessageToStringForLog(this);
    }
    public void SetField(string name, object value) {
        // The 'G' case matches only the exact name "Genres", so the singular "Genre" falls through
        // to the dynamic message. An empty name throws IndexOutOfRangeException before any
        // comparison.
        switch(name[0]) {
        case 'G':
            if ("Genres" == name) {
                var fieldValue = (GenreLite) value;
                _Genres.Add(fieldValue);
                return;
            }
            break;
        case 'A':
            if ("AncestorGenres" == name) {
                var fieldValue = (GenreLite) value;
                _AncestorGenres.Add(fieldValue);
                return;
            }
            break;
        case 'D':
            if ("Dependencies" == name) {
                var fieldValue = (LiteMetadata) value;
                Dependencies = fieldValue;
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
        var result = new GenreLitesData();
        foreach (var fieldValue in _Genres) {
            // Each element is cloned, so the copy shares no GenreLite objects with this instance.
            // The copy's lists start empty from the constructor, so adding is enough.
            result.Genres.Add((GenreLite) fieldValue.Clone());
        }
        foreach (var fieldValue in _AncestorGenres) {
            result.AncestorGenres.Add((GenreLite) fieldValue.Clone());
        }
        if (null != _Dependencies) {
            result.Dependencies = (LiteMetadata) Dependencies.Clone();
        }
        if (null != _dynamicmessage) {
            result._dynamicmessage = (global::Messaging.DynamicMessage) _dynamicmessage.Clone();
        }
        return result;
    }
    public void Serialize(IMessageWriter writer) {
        // Both arrays are written with BeginArray and EndArray even when they are empty, while
        // Dependencies is skipped when null.
        writer.BeginArray("Genres");
        foreach (var fieldValue in _Genres) {
            writer.WriteObject("Genres", fieldValue);
        }
        writer.EndArray("Genres");
        writer.BeginArray("AncestorGenres");
        foreach (var fieldValue in _AncestorGenres) {
            writer.WriteObject("AncestorGenres", fieldValue);
        }
        writer.EndArray("AncestorGenres");
        if (null != _Dependencies) {
            writer.WriteObject("Dependencies", _Dependencies);
        }
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        if (name == "Genres") {
            var result = new GenreLite();
            _Genres.Add(result);
            return result;
        }
        if (name == "AncestorGenres") {
            var result = new GenreLite();
            _AncestorGenres.Add(result);
            return result;
        }
        if (name == "Dependencies") {
            // Replaces any earlier Dependencies object instead of merging into it.
            _Dependencies = new LiteMetadata();
            return _Dependencies;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        var arrayIndex = 0;
        foreach (var fieldValue in _Genres) {
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/Genres");
            ++arrayIndex;
        }
        // The index restarts for the second list: with prefix "/r", the first ancestor is checked
        // under "/r[0]/AncestorGenres", not under a number that continues from Genres.
        arrayIndex = 0;
        foreach (var fieldValue in _AncestorGenres) {
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/AncestorGenres");
            ++arrayIndex;
        }
        if (null != _Dependencies) {
            _Dependencies.Validate(prefix + "/Dependencies");
        }    
    }
    public void Clear()
    {
        // The lists are emptied in place rather than replaced, so a list obtained earlier from a
        // getter sees the clear.
        _Genres.Clear();
        _AncestorGenres.Clear();
        _Dependencies = null;
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static GenreLitesData Instance = new GenreLitesData();
    }
}
} // End of namespace Eldelin.Msg.Metadata
