/*
 * Returns a list of metadata content hash entries as a message. Each SetField or MakeObjectField
 * call for "MetadataContentHash" appends one entry, and other names are held in a dynamic message
 * created on first use. Serialize writes the array and then any extra fields, Clone deep-copies
 * every entry, and Validate checks each entry. An empty list is valid.
 */
using System;
using System.Collections.Generic;

namespace Eldelin.Msg.Metadata {
// Vanilla message with no deltas.
public class UpdateMetadataResponse : IMessage, ICloneable
{
    /// <summary>
    /// Holds unknown fields. It is null until needed and dropped by Clear.
    /// </summary>
    private global::Messaging.DynamicMessage _dynamicmessage;
    private List<MetadataContentHash> _MetadataContentHash = new List<MetadataContentHash>();
    
    public UpdateMetadataResponse() {
    }
    public static UpdateMetadataResponse Empty {
        get {
            return Singleton.Instance;
        }
    }
    public string MessageTypeName {
        get { return GetType().FullName; }
    }
    public IList<MetadataContentHash> MetadataContentHash {
        get {
            return _MetadataContentHash;
        }
        set {
            // Copies the given elements into a new list, so the stored list is independent of the
            // caller's collection.
            _MetadataContentHash = new List<MetadataContentHash>(value);
        }
    }
    public override string ToString() {
        return global::Messaging.StringMessageWriter.MessageToStringForLog(this);
    }
    public void SetField(string name, object value) {
        // Only names starting with 'M' are compared, and only the exact "MetadataContentHash" is
        // kept locally. An empty name throws IndexOutOfRangeException.
        switch(name[0]) {
        case 'M':
            if ("MetadataContentHash" == name) {
                var fieldValue = (MetadataContentHash) value;
                _MetadataContentHash.Add(fieldValue);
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
        var result = new UpdateMetadataResponse();
        foreach (var fieldValue in _MetadataContentHash) {
            // Entries are cloned one by one, so later edits to the copy do not reach this
            // response.
            result.MetadataContentHash.Add((MetadataContentHash) fieldValue.Clone());
        }
        if (null != _dynamicmessage) {
            result._dynamicmessage = (global::Messaging.DynamicMessage) _dynamicmessage.Clone();
        }
        return result;
    }
    public void Serialize(IMessageWriter writer) {
        // The array is written even when empty, and the extra fields follow it.
        writer.BeginArray("MetadataContentHash");
        foreach (var fieldValue in _MetadataContentHash) {
            writer.WriteObject("MetadataContentHash", fieldValue);
        }
        writer.EndArray("MetadataContentHash");
        if (null!= _dynamicmessage) {
            _dynamicmessage.Serialize(writer);
        }
    }
    public IMessage MakeObjectField(string name) {
        if (name == "MetadataContentHash") {
            var result = new MetadataContentHash();
            // Appends the new entry before returning it, so filling the returned object fills the
            // stored entry.
            _MetadataContentHash.Add(result);
            return result;
        }
        if (null == _dynamicmessage) {
            _dynamicmessage = new global::Messaging.DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
    }

    public void Validate(string prefix) {
        var arrayIndex = 0;
        foreach (var fieldValue in _MetadataContentHash) {
            // With prefix "/u", the second entry is validated under "/u[1]/MetadataContentHash".
            fieldValue.Validate (prefix + "[" + arrayIndex + "]/MetadataContentHash");
            ++arrayIndex;
        }    
    }
    public void Clear()
    {
        // Clears in place, so a list obtained earlier from the getter also becomes empty.
        _MetadataContentHash.Clear();
        _dynamicmessage = null;
    }
    internal class Singleton {
        private Singleton() {
        }
        public static UpdateMetadataResponse Instance = new UpdateMetadataResponse();
    }
}
} // End of namespace Eldelin.Msg.Metadata
