/*
 * Holds one genre record, its ancestor genres in lite form and optional dependency metadata, and
 * moves them to and from a message stream. A reader fills it through SetField for plain values and
 * MakeObjectField for nested objects. Validate then checks the required parts, and Serialize
 * writes the fields back to an IMessageWriter. Field names it does not know are kept in a dynamic
 * message that is created only when first needed, so Clone and Serialize carry that data along
 * instead of dropping it.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class GenreData : IMessage, ICloneable
{
    /// <summary>
    /// Holds fields not declared below. It stays null until SetField or MakeObjectField meets an
    /// unknown name, and Clear drops it again.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private Genre _Genre;
    private List<GenreLite> _AncestorGenres = new List<GenreLite>();
    private LiteMetadata _Dependencies;
    
    public GenreData() {
    }
    public static GenreData Empty {
        get {
            // Every call returns the same shared instance, so a change made through it is seen by
            // every other user of Empty.
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public Genre Genre {
        get {
            return _Genre;
        }
        set {
            _Genre = value;
        }
    }
    public IList<GenreLite> AncestorGenres {
        get {
            return _AncestorGenres;
        }
        set {
            // Copies the elements into a new list, so later changes to the passed collection do
            // not reach this message. The getter, by contrast, hands out the live list.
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
        // Checks the first character before comparing the full name. An empty name throws
        // IndexOutOfRangeException and a null name throws NullReferenceException. A name that
        // shares only the first letter, such as "Genres", falls through to the dynamic message.
        switch(name[0]) {
        case 'G':
            if ("Genre" == name) {
                var fieldValue = (Genre) value;
                Genre = fieldValue;
                return;
            }
            break;
        case 'A':
            if ("AncestorGenres" == name) {
                var fieldValue = (GenreLite) value;
                // Each call appends one element rather than replacing the list, so three
                // AncestorGenres values in a stream become three items.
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
        var result = new GenreData();
        if (null != _Genre) {
            result.Genre = (Genre) Genre.Clone();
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
        // Genre is passed to the writer even when null, unlike Dependencies below. The
        // AncestorGenres array markers are written even when the list is empty.
        writer.WriteObject("Genre", _Genre);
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
        if (name == "Genre") {
            // Replaces any existing Genre with a fresh empty one, which the caller then fills in
            // place.
            _Genre = new Genre();
            return _Genre;
        }
        if (name == "AncestorGenres") {
            var result = new GenreLite();
            _AncestorGenres.Add(result);
            return result;
        }
        if (name == "Dependencies") {
            _Dependencies = new LiteMetadata();
            return _Dependencies;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        if (null == _Genre) {
            throw new FormatException(string.Format("Non-nullable field {0}/Genre is missing", prefix));
        }
        _Genre.Validate(prefix + "/Genre");
        var arrayIndex = 0;
        foreach (var fieldValue in _AncestorGenres) {
            // The index goes before the field name: with prefix "/r", the second ancestor is
            // validated under "/r[1]/AncestorGenres".
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/AncestorGenres");
            ++arrayIndex;
        }
        if (null != _Dependencies) {
            _Dependencies.Validate(prefix + "/Dependencies");
        }    
    }
    public void Clear()
    {
        _Genre = null;
        _AncestorGenres.Clear();
        _Dependencies = null;
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static GenreData Instance = new GenreData();
    }
}
} // End of namespace Eldelin.Msg.Metadata
