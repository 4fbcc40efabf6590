/*
 * Holds an ad-hoc message as a map from field name to a list of tagged values, so a message can be
 * built, serialized and copied without a generated message class. SetField and MakeObjectField
 * append values under a name. Serialize walks every name and value and hands each to the
 * IMessageWriter call that matches its stored type tag. Clone and Clear work on the same map.
 * Setting the same name twice keeps both values, so one name can carry several values, and nothing
 * here checks names against a schema.
 */
using System;
using System.Collections.Generic;

namespace Messaging
{
    /// <summary>
    /// Dynamic, self serializing messages. Used to create adhoc messages on the fly
    /// serializing and dserializing even though there is no predefined message type
    /// </summary>
    public class DynamicMessage: IMessage, ICloneable
    {
        string _mtn;
        /// <summary>
        /// Each name maps to its values in the order they were appended; a name whose list is empty
        /// writes nothing in Serialize.
        /// </summary>
        Dictionary<string, IList<_Variant>> _data = new Dictionary<string, IList<_Variant>>();
        /// <summary>
        /// A tagged union: Type says which single field carries the value, and the other fields
        /// stay at their defaults. Because it is a struct, a copy duplicates the tag and the
        /// scalars but shares any byte array or nested message it points to.
        /// </summary>
        struct _Variant
        {
            public SchemaFieldType Type;
            public bool BooleanValue;
            public int IntegerValue;
            public double RealValue;
            public string StringValue;
            public long Integer64Value;
            public byte[] BytesValue;
            public IMessage ObjectValue;
            public System.Guid GuidValue;
            public System.Sooid SooidValue;
        }
        /// <summary>
        /// constructor
        /// </summary>
        public DynamicMessage()
        {}

        /// <summary>
        /// message type name
        /// </summary>
        public string MessageTypeName
        {
            get { return this._mtn;}
            set { this._mtn = value; }
        }
        /// <summary>
        /// is message valid or not
        /// </summary>
        public bool IsValid
        {
            get { return true;}
        }
        /// <summary>
        /// validate message
        /// </summary>
        /// <param name="prefix"></param>
        public void Validate(string prefix)
        {
            //
            // nothing to validate
            //
        }

        /// <summary>
        /// serialize message 
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(IMessageWriter writer)
        {
            foreach(var i in this._data)
            {
                string fieldname = i.Key;
                foreach(var v in i.Value)
                {
                    // Dispatches on the tag, so a value stored through SetField as an IMessage
                    // goes out via WriteMessage, while one made by MakeObjectField goes out via
                    // WriteObject.
                    switch(v.Type)
                    {
                    case SchemaFieldType.Boolean:
                        writer.WriteField(fieldname, v.BooleanValue);
                        break;
                    case SchemaFieldType.ByteStream:
                        writer.WriteField(fieldname, v.BytesValue);
                        break;
                    case SchemaFieldType.Guid:
                        writer.WriteField(fieldname, v.GuidValue);
                        break;
                    case SchemaFieldType.Sooid:
                        writer.WriteField(fieldname, v.SooidValue);
                        break;
                    case SchemaFieldType.Integer:
                        writer.WriteField(fieldname, v.IntegerValue);
                        break;
                    case SchemaFieldType.Integer64:
                        writer.WriteField(fieldname, v.Integer64Value);
                        break;
                    case SchemaFieldType.Message:
                        writer.WriteMessage(fieldname, v.ObjectValue);
                        break;
                    case SchemaFieldType.Object:
                        writer.WriteObject(fieldname, v.ObjectValue);
                        break;
                    case SchemaFieldType.Real:
                        writer.WriteField(fieldname, v.RealValue);
                        break;
                    case SchemaFieldType.String:
                        writer.WriteField(fieldname, v.StringValue);
                        break;
                    // A tag with no case here is skipped without writing anything.
                    default:
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// sets a field to a value of a known datatype; values of other types are ignored
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetField(string name, object value)
        {
            IList<_Variant> v;
            // The list is created before the value's type is checked, so an unsupported value (a
            // float, a short, null) still leaves the name in the map with no entries under it.
            if(!this._data.TryGetValue(name, out v))
            { 
                v = this._data[name] = new List<_Variant>();
            }
            // Checks run against the boxed runtime type, so SetField("n", 5) stores an Integer
            // entry and SetField("n", 5L) stores an Integer64 entry; calling both leaves two
            // entries under "n".
            if(value is bool)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Boolean, BooleanValue = (bool)value});
            }
            else if(value is Int32)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Integer, IntegerValue = (Int32)value});
            }
            else if(value is Int64)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Integer64, Integer64Value = (Int64)value});
            }
            else if(value is double)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Real, RealValue = (double)value});
            }
            else if(value is string)
            {
                v.Add(new _Variant {Type = SchemaFieldType.String, StringValue = (string)value});
            }
            else if(value is byte[])
            {
                v.Add(new _Variant {Type = SchemaFieldType.ByteStream, BytesValue = (byte[])value});
            }
            else if(value is Guid)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Guid, GuidValue = (Guid)value});
            }
            else if(value is Sooid)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Sooid, SooidValue = (Sooid)value});
            }
            else if (value is IMessage)
            {
                v.Add(new _Variant {Type = SchemaFieldType.Message, ObjectValue = (IMessage)value});
            }
        }

        /// <summary>
        /// add an object to an unnamed object and return the created object
        /// </summary>
        /// <returns>the created object</returns>
        public IMessage MakeObjectField(string name)
        {
            IList<_Variant> v;
            if(!this._data.TryGetValue(name, out v))
            {
                v = new List<_Variant>();
                this._data[name] = v;
            }
            // The child is stored before it is filled, so fields the caller sets on the returned
            // message afterwards become part of this message's serialized output.
            DynamicMessage retval = new DynamicMessage();
            v.Add(new _Variant {Type = SchemaFieldType.Object, ObjectValue = retval});
            return retval;
        }

        /// <summary>
        /// clone message
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            DynamicMessage retval = new DynamicMessage();
            retval.MessageTypeName = MessageTypeName;
            foreach(KeyValuePair<string, IList<_Variant>> i in this._data)
            {
                // Fresh lists keep later SetField calls on either copy from showing up in the
                // other, but the copied structs still point to the same byte arrays and nested
                // messages.
                List<_Variant> l = new List<_Variant>();
                foreach(var v in i.Value)
                {
                    l.Add(v);
                }
                retval._data[i.Key] = l;
            }
            return retval;
        }

        /// <summary>
        /// clear all data in this message
        /// </summary>
        public void Clear()
        {
            // Only the fields are removed; MessageTypeName keeps its value.
            this._data.Clear();
        }
    }
}
