// Catalogue messages that the other messages name and no file held, in their plainest form:
// no file reads a field of them, so each is a message with no fields of its own; what it is sent
// keeps its fields through the dynamic message, as in every generated message.
namespace Eldelin.Msg.Common
{
    /// <summary>What every field-less catalogue message does, in the generated messages' way.</summary>
    public abstract class PlainMessage<T> : Messaging.IMessage, System.ICloneable where T : PlainMessage<T>, new()
    {
        /// <summary>
        /// Stays null until a field is first set or made; Clear sets it back to null, and Clone,
        /// Serialize and ToString all accept that null.
        /// </summary>
        private Messaging.DynamicMessage _dynamicmessage;

        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            // new T() gives the clone the concrete message type, which the constraint on T makes
            // possible.
            T clone = new T();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // A message that was never sent a field writes nothing at all.
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public Messaging.IMessage MakeObjectField(string name)
        {
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
        }

        public void Clear()
        {
            _dynamicmessage = null;
        }
    }

    /// <summary>A field-less binary message: its schema and type id, and nothing to write or read.</summary>
    public abstract class PlainBinaryMessage<T> : PlainMessage<T>, Messaging.IBinaryMessage where T : PlainBinaryMessage<T>, new()
    {
        public abstract int SchemaId { get; }
        public abstract int TypeId { get; }

        /// <summary>
        /// No bytes are written, so fields held in the dynamic message do not reach the binary
        /// form.
        /// </summary>
        public virtual void Serialize(System.IO.Stream s)
        {
        }

        /// <summary>
        /// Reads no bytes and leaves pos where it was.
        /// </summary>
        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }
    }

    /// <summary>
    /// Inside this namespace the plain name DateTime means this message, not System.DateTime.
    /// </summary>
    public class DateTime : PlainBinaryMessage<DateTime>
    {
        public override int SchemaId { get { return 1; } }
        public override int TypeId { get { return 2; } }
    }
}
