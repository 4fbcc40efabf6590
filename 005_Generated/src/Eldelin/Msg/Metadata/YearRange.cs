/*
 * Holds a pair of required integer years, StartYear and EndYear, with a bit in _setFlag0 for each
 * so that Validate can tell an assigned 0 from one never set. Both encodings write the two ints in
 * the same order. The setters are the only place the bits get set, so Deserialize and SetField
 * mark them as a side effect. Unknown names from SetField or MakeObjectField go to a lazily
 * created DynamicMessage.
 */
namespace Eldelin.Msg.Metadata
{
    using System;
    using Messaging;
    using System.IO;

    public class YearRange : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        /// <summary>
        /// Bit 1 is StartYear and bit 2 EndYear; with both assigned it holds 3.
        /// </summary>
        private uint _setFlag0;

        private int _StartYear;

        private int _EndYear;

        public YearRange()
        {
        }

        public virtual int TypeId
        {
            get
            {
                return 21;
            }
        }

        public virtual int SchemaId
        {
            get
            {
                return 2;
            }
        }

        public static Eldelin.Msg.Metadata.YearRange Empty
        {
            get
            {
                return Eldelin.Msg.Metadata.YearRange.Singleton.Instance;
            }
        }

        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public int StartYear
        {
            get
            {
                return this._StartYear;
            }

            set
            {
                this._StartYear = value;
                // OR-ing keeps EndYear's bit intact, and setting StartYear again changes nothing
                // in the flags.
                this._setFlag0 |= (uint)1;
            }
        }

        public int EndYear
        {
            get
            {
                return this._EndYear;
            }

            set
            {
                this._EndYear = value;
                this._setFlag0 |= (uint)2;
            }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
            // Two plain integers with no tags or presence markers, StartYear first; Deserialize
            // reads them back in the same order.
            BinaryMessageUtils.WriteInteger(this.StartYear, s);
            BinaryMessageUtils.WriteInteger(this.EndYear, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            // Assigning through the setters sets both flag bits, so any decoded YearRange passes
            // Validate.
            this.StartYear = BinaryMessageUtils.ReadInteger(r, ref pos);
            this.EndYear = BinaryMessageUtils.ReadInteger(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            char f0 = name[0];
            if (('S' == f0))
            {
                if ((name == "StartYear"))
                {
                    // Unboxing cast: value must be a boxed int, so a long or string throws
                    // InvalidCastException.
                    int typedvalue = ((int)(value));
                    this.StartYear = typedvalue;
                    return;
                }
            }

            if (('E' == f0))
            {
                if ((name == "EndYear"))
                {
                    int typedvalue = ((int)(value));
                    this.EndYear = typedvalue;
                    return;
                }
            }

            // Not found
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }

            this._dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.YearRange clone = new Eldelin.Msg.Metadata.YearRange();
            clone.StartYear = this.StartYear;
            clone.EndYear = this.EndYear;
            if ((this._dynamicmessage != null))
            {
                clone._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // Both years are written every time, even if never set, in which case they appear as
            // 0.
            writer.WriteField("StartYear", this._StartYear);
            writer.WriteField("EndYear", this._EndYear);
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// No field of YearRange is an object, so every name becomes a nested object in the
        /// DynamicMessage.
        /// </summary>
        public Messaging.IMessage MakeObjectField(string name)
        {
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            
            return this._dynamicmessage.MakeObjectField(name);
        }

        public void Validate(string prefix)
        {
            // Required bits are set
            if (((this._setFlag0 & 1) == 0))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/StartYear is missing", prefix));
            }
            
            // After setting only StartYear the flags are 1, so this test sees 1 & 2 = 0 and
            // reports EndYear missing.
            if (((this._setFlag0 & 2) == 0))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/EndYear is missing", prefix));
            }
        }

        public void Clear()
        {
            this._StartYear = default;
            this._EndYear = default;
            // Zeroing the flags means Validate fails again until both years are reassigned.
            this._setFlag0 = 0;
            this._dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton()
            {
            }

            /// <summary>
            /// Empty returns this one static instance, so setting a year on it changes what every
            /// caller of Empty gets.
            /// </summary>
            public static Eldelin.Msg.Metadata.YearRange Instance = new Eldelin.Msg.Metadata.YearRange();
        }
    }
}
