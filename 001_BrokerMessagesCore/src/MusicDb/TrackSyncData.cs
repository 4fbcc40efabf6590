/*
 * Carries a broker Guid, a track id and a timestamp as a message whose three fields are all
 * required. Each setter records its field in the _setFlag0 bitmask, and Validate throws
 * FormatException for the first field whose bit is still clear. SetField fills the fields by name,
 * Serialize always writes all three, and unrecognised names go to a lazily created DynamicMessage
 * that Clone and Serialize carry along.
 */
namespace MusicDb
{
    using System;
    using Messaging;
    
    public class TrackSyncData : IMessage, ICloneable
    {
        
        /// <summary>
        /// Created only when a name outside the three fields arrives, and stays null otherwise.
        /// </summary>
        private Messaging.DynamicMessage _dynamicmessage;
        
        /// <summary>
        /// Bit 0x1 is BrokerId, 0x2 is TrackId and 0x4 is Timestamp, so a fully set instance holds
        /// 0x7. Assigning Guid.Empty or 0 still sets the bit.
        /// </summary>
        private uint _setFlag0;

        private System.Guid _BrokerId;

        private long _TrackId;

        private long _Timestamp;
        
        public TrackSyncData()
        {
        }

        public static TrackSyncData Empty
        {
            get
            {
                // The shared instance has no bits set, so Validate on it throws for BrokerId.
                return TrackSyncData.Singleton.Instance;
            }
        }

        /// <summary>
        /// Returns a string that identifies the type of this message
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public System.Guid BrokerId
        {
            get
            {
                return _BrokerId;
            }

            set
            {
                _BrokerId = value;
                _setFlag0 |= 0x1U;
            }
        }

        public long TrackId
        {
            get
            {
                return _TrackId;
            }

            set
            {
                _TrackId = value;
                _setFlag0 |= 0x2U;
            }
        }

        public long Timestamp
        {
            get
            {
                return _Timestamp;
            }

            set
            {
                _Timestamp = value;
                _setFlag0 |= 0x4U;
            }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// TrackId and Timestamp must arrive as boxed longs; a boxed int throws
        /// InvalidCastException on unboxing, and a null value throws NullReferenceException.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'B':
                    {
                        if ((name == "BrokerId"))
                        {
                            System.Guid civalue = ((System.Guid)(value));
                            this.BrokerId = civalue;
                            return;
                        }
                    }
                    break;
                case 'T':
                    {
                        if ((name == "TrackId"))
                        {
                            long civalue = ((long)(value));
                            this.TrackId = civalue;
                            return;
                        }
                        if ((name == "Timestamp"))
                        {
                            long civalue = ((long)(value));
                            this.Timestamp = civalue;
                            return;
                        }
                    }
                    break;
            }
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            this._dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// The setters mark all three fields as set on the copy, whatever the source's flags were.
        /// </summary>
        public object Clone()
        {
            TrackSyncData civar = new TrackSyncData();
            civar.BrokerId = this.BrokerId;
            civar.TrackId = this.TrackId;
            civar.Timestamp = this.Timestamp;
            if ((this._dynamicmessage != null))
            {
                civar._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            return civar;
        }

        /// <summary>
        /// All three are written even if never assigned, giving Guid.Empty and 0; only Validate
        /// detects that.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            writer.WriteField("BrokerId", _BrokerId);
            writer.WriteField("TrackId", _TrackId);
            writer.WriteField("Timestamp", _Timestamp);
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        public IMessage MakeObjectField(string name)
        {
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            return this._dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks in the order BrokerId, TrackId, Timestamp. With prefix "/Sync" and only TrackId
        /// missing, the message is "Non-nullable field /Sync/TrackId is missing".
        /// </summary>
        public void Validate(string prefix)
        {
            if (((this._setFlag0 & 0x1U) 
                        == 0U))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/BrokerId is missing", prefix));
            }
            if (((this._setFlag0 & 0x2U) 
                        == 0U))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/TrackId is missing", prefix));
            }
            if (((this._setFlag0 & 0x4U) 
                        == 0U))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Timestamp is missing", prefix));
            }
        }

        /// <summary>
        /// Clearing the flags means the instance fails Validate until all three fields are set
        /// again.
        /// </summary>
        public void Clear()
        {
            _BrokerId = default(System.Guid);
            _TrackId = 0L;
            _Timestamp = 0L;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton() { }
            public static TrackSyncData Instance = new TrackSyncData();
        }
    }
}
