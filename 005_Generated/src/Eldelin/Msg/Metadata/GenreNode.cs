/*
 * Represents one node of a genre tree. A node has a required title, optional parent and
 * description strings, sample performer ids, an integer Level and nested child nodes of the same
 * type. Values arrive through SetField, and only Children go through MakeObjectField as nested
 * objects, so a tree is built one child at a time. Because 0 is a legal Level, a bit flag records
 * whether Level was ever assigned. Validate uses that flag and a Title null check to reject
 * incomplete nodes, then recurses into every child.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class GenreNode : IMessage, ICloneable
{
    private global::Messaging.DynamicMessage _dynamicmessage;
    /// <summary>
    /// Bit 0 records that Level has been assigned. Only the Level setter sets it and only Clear
    /// resets it.
    /// </summary>
    private uint _setFlag0;
    private string _Parent;
    private string _Title;
    private string _Description;
    private List<Sooid> _SamplePerformerIds = new List<Sooid>();
    private int _Level;
    private List<GenreNode> _Children = new List<GenreNode>();
    
    public GenreNode() {
    }
    public static GenreNode Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public string Parent {
        get {
            return _Parent;
        }
        set {
            _Parent = value;
        }
    }
    public string Title {
        get {
            return _Title;
        }
        set {
            _Title = value;
        }
    }
    public string Description {
        get {
            return _Description;
        }
        set {
            _Description = value;
        }
    }
    public IList<Sooid> SamplePerformerIds {
        get {
            return _SamplePerformerIds;
        }
        set {
            _SamplePerformerIds = new List<Sooid>(value);
        }
    }
    public int Level {
        get {
            return _Level;
        }
        set {
            _Level = value;
            // Assigning 0 still marks Level as present; a plain comparison of _Level with 0 could
            // not tell this apart from never set.
            _setFlag0 |= 0x00000001;
        }
    }
    public IList<GenreNode> Children {
        get {
            return _Children;
        }
        set {
            _Children = new List<GenreNode>(value);
        }
    }
    public override string ToString() {
        return global::Messaging.StringMessageWriter.MessageToStringForLog(this);
    }
    public void SetField(string name, object value) {
        // Handles six first letters. Any other name, and a name that matches only the first
        // letter, goes to the dynamic message. An empty name throws IndexOutOfRangeException.
        switch(name[0]) {
        case 'P':
            if ("Parent" == name) {
                var fieldValue = (string) value;
                Parent = fieldValue;
                return;
            }
            break;
        case 'T':
            if ("Title" == name) {
                var fieldValue = (string) value;
                Title = fieldValue;
                return;
            }
            break;
        case 'D':
            if ("Description" == name) {
                var fieldValue = (string) value;
                Description = fieldValue;
                return;
            }
            break;
        case 'S':
            if ("SamplePerformerIds" == name) {
                var fieldValue = (Sooid) value;
                // Appends one id per call instead of replacing the list.
                _SamplePerformerIds.Add(fieldValue);
                return;
            }
            break;
        case 'L':
            if ("Level" == name) {
                // The cast unboxes directly, so the value must be a boxed int: a boxed long, for
                // example, throws InvalidCastException.
                var fieldValue = (int) value;
                Level = fieldValue;
                return;
            }
            break;
        case 'C':
            if ("Children" == name) {
                var fieldValue = (GenreNode) value;
                _Children.Add(fieldValue);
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
        var result = new GenreNode();
        result.Parent = Parent;
        result.Title = Title;
        result.Description = Description;
        foreach (var fieldValue in _SamplePerformerIds) {
            // Ids are added as they are, without Clone. The Children below are copied by recursive
            // Clone, so the whole subtree is duplicated.
            result.SamplePerformerIds.Add(fieldValue);
        }
        result.Level = Level;
        foreach (var fieldValue in _Children) {
            result.Children.Add((GenreNode) fieldValue.Clone());
        }
        if (null != _dynamicmessage) {
            result._dynamicmessage = (global::Messaging.DynamicMessage) _dynamicmessage.Clone();
        }
        return result;
    }
    public void Serialize(IMessageWriter writer) {
        // Parent and Description are written only when non-null. Title and Level are always
        // written, and Validate treats those two as required.
        if (null != _Parent) {
            writer.WriteField("Parent", _Parent);
        }
        writer.WriteField("Title", _Title);
        if (null != _Description) {
            writer.WriteField("Description", _Description);
        }
        writer.BeginArray("SamplePerformerIds");
        foreach (var fieldValue in _SamplePerformerIds) {
            writer.WriteField("SamplePerformerIds", fieldValue);
        }
        writer.EndArray("SamplePerformerIds");
        writer.WriteField("Level", _Level);
        writer.BeginArray("Children");
        foreach (var fieldValue in _Children) {
            writer.WriteObject("Children", fieldValue);
        }
        writer.EndArray("Children");
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        // Only Children are nested messages here. Any other name, including the string fields, is
        // handed to the dynamic message.
        if (name == "Children") {
            var result = new GenreNode();
            _Children.Add(result);
            return result;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        if (null == _Title) {
            throw new FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
        }
        // Fails only when Level was never assigned since construction or the last Clear, whatever
        // its current value is.
        if (0 == (_setFlag0 & 0x00000001)) {
            throw new FormatException(string.Format("Non-nullable field {0}/Level is missing", prefix));
        }
        var arrayIndex = 0;
        foreach (var fieldValue in _Children) {
            // Prefixes nest through the recursion: with prefix "/g", child 0's child 1 is checked
            // under "/g[0]/Children[1]/Children". Sample performer ids and the optional strings
            // are not checked.
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/Children");
            ++arrayIndex;
        }    
    }
    public void Clear()
    {
        _Parent = null;
        _Title = null;
        _Description = null;
        _SamplePerformerIds.Clear();
        _Level = 0;
        _Children.Clear();
        // Resetting the flag makes Level count as missing again, so a cleared node fails Validate
        // until Level is set.
        _setFlag0 = 0;
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static GenreNode Instance = new GenreNode();
    }
}
} // End of namespace Eldelin.Msg.Metadata
