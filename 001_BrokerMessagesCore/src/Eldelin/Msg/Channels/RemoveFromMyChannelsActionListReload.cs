/*
 * Carries one required ChannelId, plus any unrecognized fields held in a DynamicMessage created on
 * first use. It is filled through SetField and checked with Validate. Serialize writes ChannelId
 * first and the dynamic fields after. Clear resets the value, its set-flag and the dynamic store.
 */
using System;

namespace Eldelin.Msg.Channels
{
    public class RemoveFromMyChannelsActionListReload : IMessage, ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit 0x1 marks ChannelId as assigned; only the setter sets it and only Clear resets it.
        /// </summary>
        private uint _setFlag0;
        private Sooid _ChannelId;


        public RemoveFromMyChannelsActionListReload()
        {
        }


        public static RemoveFromMyChannelsActionListReload Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public Sooid ChannelId
        {
            get { return _ChannelId; }
            set { _ChannelId = value; _setFlag0 |= 0x1; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                // Reading the first character throws IndexOutOfRangeException for an empty name
                // and NullReferenceException for a null one, before any dispatch happens.
                char firstChar = name[0];
                if (('C' == firstChar) && (name == "ChannelId"))
                {
                    Sooid typedValue = (Sooid) value;
                    this.ChannelId = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            RemoveFromMyChannelsActionListReload clone = new RemoveFromMyChannelsActionListReload();
            clone.ChannelId = ChannelId;
            // The clone receives the object returned by DynamicMessage.Clone rather than this
            // instance's reference.
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            writer.WriteField("ChannelId", _ChannelId);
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
            // Fails on a fresh or cleared instance even though _ChannelId then holds
            // default(Sooid), because only the flag is consulted.
            if (0 == (_setFlag0 & 0x1))
                throw new FormatException(String.Format("Non-nullable field {0}/ChannelId is missing", prefix));
        }

        public void Clear()
        {
            _ChannelId = default(Sooid);
            _setFlag0 = 0;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty; Instance is assigned once, when this nested class is initialized.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static RemoveFromMyChannelsActionListReload Instance = new RemoveFromMyChannelsActionListReload();
        }
    }
}
