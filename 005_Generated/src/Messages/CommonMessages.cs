// Catalogue messages that the other messages name and no file held: each in the catalogue's
// generated style, in its plainest form (no file reads a field of them; what they are sent keeps
// its fields through the dynamic message).
namespace Eldelin.Msg.Common
{
    public class DateTime : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        public DateTime()
        {
        }

        public virtual int TypeId
        {
            get { return 2; }
        }

        public virtual int SchemaId
        {
            get { return 1; }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
        }

        public static Eldelin.Msg.Common.DateTime Empty
        {
            get { return Singleton.Instance; }
        }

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
            Eldelin.Msg.Common.DateTime clone = new Eldelin.Msg.Common.DateTime();
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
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

        internal class Singleton
        {
            public static Eldelin.Msg.Common.DateTime Instance = new Eldelin.Msg.Common.DateTime();
        }
    }
}
