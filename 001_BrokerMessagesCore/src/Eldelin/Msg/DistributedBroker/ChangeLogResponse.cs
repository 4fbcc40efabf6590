/*
 * Carries an optional ChangeLog string, and keeps unrecognized fields in a DynamicMessage created
 * on first use. SetField assigns ChangeLog by name. Serialize writes ChangeLog only when it is
 * non-null, then the dynamic fields. Validate accepts any state, including a missing ChangeLog.
 */
using System;

namespace Eldelin.Msg.DistributedBroker
{
    public class ChangeLogResponse : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Optional: null means absent, and Serialize omits the field in that case.
        /// </summary>
        private string _ChangeLog;


        public ChangeLogResponse()
        {
        }


        public static ChangeLogResponse Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public string ChangeLog
        {
            get { return _ChangeLog; }
            set { _ChangeLog = value; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                char firstChar = name[0];
                // Names must match exactly; only "ChangeLog" fills the typed field, and every
                // other name goes to the dynamic store.
                if (('C' == firstChar) && (name == "ChangeLog"))
                {
                    string typedValue = (string) value;
                    this.ChangeLog = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            ChangeLogResponse clone = new ChangeLogResponse();
            // Strings are immutable, so copying the reference is enough for an independent clone.
            clone.ChangeLog = ChangeLog;
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Skipped when null, so a response with no change log writes no ChangeLog field at
            // all.
            if (null != _ChangeLog)
                writer.WriteField("ChangeLog", _ChangeLog);
            if (null != _dynamicmessage)
                _dynamicmessage.Serialize(writer);
        }

        public IMessage MakeObjectField(string name)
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
            _ChangeLog = null;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty, returning the same instance on every call.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static ChangeLogResponse Instance = new ChangeLogResponse();
        }
    }
}
