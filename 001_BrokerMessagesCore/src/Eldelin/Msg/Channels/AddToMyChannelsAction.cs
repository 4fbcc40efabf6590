/*
 * Holds a message with a required ExternalChannelId and a required Display string, plus any
 * unrecognized fields kept in a DynamicMessage that is created on first use. A reader fills it
 * through SetField and MakeObjectField, and Validate then checks the required fields. Serialize
 * writes the typed fields first and the dynamic ones after. Clear resets the values, the set-flags
 * and the dynamic store, so the instance can be filled again.
 */
using System;

namespace Eldelin.Msg.Channels
{
    public class AddToMyChannelsAction : IMessage, ICloneable
    {
        /// <summary>
        /// Stays null until a name arrives that SetField does not match, or until MakeObjectField
        /// is called; Clone, Serialize and Clear all treat null as no extra fields.
        /// </summary>
        private Messaging.DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit 0x1 is set by the ExternalChannelId setter, and Validate reads this bit rather than
        /// the value itself.
        /// </summary>
        private uint _setFlag0;
        private Sooid _ExternalChannelId;
        private string _Display;


        public AddToMyChannelsAction()
        {
        }


        public static AddToMyChannelsAction Empty
        {
            get { return Singleton.Instance; }
        }


        public string MessageTypeName
        {
            get { return GetType().FullName; }
        }


        public Sooid ExternalChannelId
        {
            get { return _ExternalChannelId; }
            set { _ExternalChannelId = value; _setFlag0 |= 0x1; }
        }
        

        public string Display
        {
            get { return _Display; }
            set { _Display = value; }
        }

        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            {
                // An empty name throws IndexOutOfRangeException here; the first-character test
                // lets most names skip the full string compare.
                char firstChar = name[0];
                if (('E' == firstChar) && (name == "ExternalChannelId"))
                {
                    Sooid typedValue = (Sooid) value;
                    this.ExternalChannelId = typedValue;
                    return;
                }
                if (('D' == firstChar) && (name == "Display"))
                {
                    string typedValue = (string) value;
                    this.Display = typedValue;
                    return;
                }
            }
            if (null == _dynamicmessage)
                _dynamicmessage = new Messaging.DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            AddToMyChannelsAction clone = new AddToMyChannelsAction();
            // Assigning through the property sets bit 0x1 on the clone, so the clone passes that
            // check even if this instance never set ExternalChannelId.
            clone.ExternalChannelId = ExternalChannelId;
            clone.Display = Display;
            if (null != _dynamicmessage)
                clone._dynamicmessage = (Messaging.DynamicMessage) _dynamicmessage.Clone();
            return clone;
        }

        public void Serialize(IMessageWriter writer)
        {
            writer.WriteField("ExternalChannelId", _ExternalChannelId);
            writer.WriteField("Display", _Display);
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
            // Required fields are checked in declaration order and the first missing one throws;
            // with prefix "Root" the message reads "Non-nullable field Root/ExternalChannelId is
            // missing".
            if (0 == (_setFlag0 & 0x1))
                throw new FormatException(String.Format("Non-nullable field {0}/ExternalChannelId is missing", prefix));
            if (null == _Display)
                throw new FormatException(String.Format("Non-nullable field {0}/Display is missing", prefix));
        }

        public void Clear()
        {
            _ExternalChannelId = default(Sooid);
            _Display = null;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }


        /// <summary>
        /// Backs Empty, which returns this same instance on every call; it is created once, when
        /// this nested class is initialized.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }


            public static AddToMyChannelsAction Instance = new AddToMyChannelsAction();
        }
    }
}
