/*
 * Pairs one required Performance record with optional dependency metadata for the message layer.
 * SetField assigns either object whole, MakeObjectField swaps in a fresh empty one for a reader to
 * fill, and unknown names collect in a dynamic message. Validate requires a Performance and checks
 * it and any Dependencies in turn. Serialize writes Performance, then Dependencies if set, then
 * the extra fields.
 */
using System;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class PerformanceData : IMessage, ICloneable
{
    /// <summary>
    /// Holds fields not declared below. It is created on demand and dropped by Clear.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private Performance _Performance;
    private LiteMetadata _Dependencies;
    
    public PerformanceData() {
    }
    public static PerformanceData Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public Performance Performance {
        get {
            return _Performance;
        }
        set {
            // Stores the reference without copying; Clone is what makes an independent copy.
            _Performance = value;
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
        // Dispatches on the first character. A name that matches only that letter, such as
        // "Performances", goes to the dynamic message, and an empty name throws
        // IndexOutOfRangeException.
        switch(name[0]) {
        case 'P':
            if ("Performance" == name) {
                var fieldValue = (Performance) value;
                Performance = fieldValue;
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
        var result = new PerformanceData();
        // A null Performance stays null in the copy instead of being cloned.
        result.Performance = Performance == null ? null : (Performance) Performance.Clone();
        if (null != _Dependencies) {
            result.Dependencies = (LiteMetadata) Dependencies.Clone();
        }
        if (null != _dynamicmessage) {
            result._dynamicmessage = (global::Messaging.DynamicMessage) _dynamicmessage.Clone();
        }
        return result;
    }
    public void Serialize(IMessageWriter writer) {
        // Performance is passed to the writer even when null, while Dependencies is skipped when
        // null.
        writer.WriteObject("Performance", _Performance);
        if (null != _Dependencies) {
            writer.WriteObject("Dependencies", _Dependencies);
        }
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        if (name == "Performance") {
            // Replaces any existing Performance with an empty one, which the caller then fills in
            // place.
            _Performance = new Performance();
            return _Performance;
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
        // This check comes before the nested Validate call, so a missing Performance is reported
        // with its path, for example "/p/Performance".
        if (null == _Performance) {
            throw new FormatException(string.Format("Non-nullable field {0}/Performance is missing", prefix));
        }
        _Performance.Validate(prefix + "/Performance");
        if (null != _Dependencies) {
            _Dependencies.Validate(prefix + "/Dependencies");
        }    
    }
    public void Clear()
    {
        // Also drops the dynamic message, so unknown fields read earlier are gone too.
        _Performance = null;
        _Dependencies = null;
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static PerformanceData Instance = new PerformanceData();
    }
}
} // End of namespace Eldelin.Msg.Metadata
