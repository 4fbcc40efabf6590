/*
 * Carries a list of lite performance records and optional dependency metadata through the message
 * layer. SetField and MakeObjectField append one performance per call or set Dependencies, and any
 * other name goes to a dynamic message created on first use. Serialize writes the performances
 * array, then Dependencies if present, then the extra fields. Validate checks each performance and
 * any Dependencies. An empty list is valid.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class PerformanceLitesData : IMessage, ICloneable
{
    /// <summary>
    /// Holds unknown fields. It stays null until one arrives and is dropped by Clear.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private List<PerformanceLite> _Performances = new List<PerformanceLite>();
    private LiteMetadata _Dependencies;
    
    public PerformanceLitesData() {
    }
    public static PerformanceLitesData Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public IList<PerformanceLite> Performances {
        get {
            return _Performances;
        }
        set {
            // Builds a new list from the given elements, so the caller keeps no handle on the
            // stored list.
            _Performances = new List<PerformanceLite>(value);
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
        // The 'P' case matches only "Performances", so the singular "Performance" falls through to
        // the dynamic message. An empty name throws IndexOutOfRangeException.
        switch(name[0]) {
        case 'P':
            if ("Performances" == name) {
                var fieldValue = (PerformanceLite) value;
                _Performances.Add(fieldValue);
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
        var result = new PerformanceLitesData();
        foreach (var fieldValue in _Performances) {
            // Each element is cloned, so no PerformanceLite object is shared between the two
            // messages.
            result.Performances.Add((PerformanceLite) fieldValue.Clone());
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
        // The array markers are written even when the list is empty.
        writer.BeginArray("Performances");
        foreach (var fieldValue in _Performances) {
            writer.WriteObject("Performances", fieldValue);
        }
        writer.EndArray("Performances");
        if (null != _Dependencies) {
            writer.WriteObject("Dependencies", _Dependencies);
        }
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        if (name == "Performances") {
            var result = new PerformanceLite();
            // Appends a new empty element and returns it for the reader to fill in place.
            _Performances.Add(result);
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
        var arrayIndex = 0;
        foreach (var fieldValue in _Performances) {
            // With prefix "/q", the first element is checked under "/q[0]/Performances".
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/Performances");
            ++arrayIndex;
        }
        if (null != _Dependencies) {
            _Dependencies.Validate(prefix + "/Dependencies");
        }    
    }
    public void Clear()
    {
        // Empties the list in place, so a list obtained earlier from the getter also becomes
        // empty.
        _Performances.Clear();
        _Dependencies = null;
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static PerformanceLitesData Instance = new PerformanceLitesData();
    }
}
} // End of namespace Eldelin.Msg.Metadata
