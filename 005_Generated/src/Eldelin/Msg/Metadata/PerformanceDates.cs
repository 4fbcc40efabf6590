/*
 * Describes a set of dates by a required DateType plus a list of Common.DateTime values and
 * optional start and end DateTime objects. The Type setter records a bit in _setFlag0, and
 * Validate throws unless that bit is set, then recurses into every nested DateTime with a path
 * prefix. Binary serialization writes the four fields in fixed order with no tags. The named-field
 * path (SetField, MakeObjectField, Serialize(IMessageWriter)) appends list items one per call and
 * routes unknown names to a lazily created DynamicMessage.
 */
namespace Eldelin.Msg.Metadata
{
    using System;
    using Messaging;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;

    public class PerformanceDates : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        /// <summary>
        /// Bit 1 is set by the Type setter. Validate needs it because an unset enum field holds its
        /// default value, which alone cannot show whether Type was ever assigned. Clear resets it
        /// to 0.
        /// </summary>
        private uint _setFlag0;

        private Eldelin.Msg.Metadata.DateType _Type;

        /// <summary>
        /// Initialised at construction and only emptied, never nulled, by Clear, so a reference
        /// taken from the Dates getter stays live until the setter replaces the list.
        /// </summary>
        private System.Collections.Generic.List<Eldelin.Msg.Common.DateTime> _Dates = new System.Collections.Generic.List<Eldelin.Msg.Common.DateTime>();

        private Eldelin.Msg.Common.DateTime _StartDate;

        private Eldelin.Msg.Common.DateTime _EndDate;

        public PerformanceDates()
        {
        }

        public virtual int TypeId
        {
            get
            {
                return 19;
            }
        }

        public virtual int SchemaId
        {
            get
            {
                return 2;
            }
        }

        public static Eldelin.Msg.Metadata.PerformanceDates Empty
        {
            get
            {
                return Eldelin.Msg.Metadata.PerformanceDates.Singleton.Instance;
            }
        }

        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public Eldelin.Msg.Metadata.DateType Type
        {
            get
            {
                return this._Type;
            }

            set
            {
                this._Type = value;
                // Because Deserialize and SetField assign through this setter, decoding or naming
                // a Type also satisfies Validate.
                this._setFlag0 |= (uint)1;
            }
        }

        public System.Collections.Generic.IList<Eldelin.Msg.Common.DateTime> Dates
        {
            get
            {
                return this._Dates;
            }

            set
            {
                // Copies the given sequence into a new list, so later changes to the caller's
                // collection do not reach this message; a null value makes the List constructor
                // throw ArgumentNullException.
                this._Dates = new System.Collections.Generic.List<Eldelin.Msg.Common.DateTime>(value);
            }
        }

        public Eldelin.Msg.Common.DateTime StartDate
        {
            get
            {
                return this._StartDate;
            }

            set
            {
                this._StartDate = value;
            }
        }

        public Eldelin.Msg.Common.DateTime EndDate
        {
            get
            {
                return this._EndDate;
            }

            set
            {
                this._EndDate = value;
            }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
            // The enum is written as its int value and read back by a cast, so the binary form
            // depends on DateType's numeric values, not their names.
            BinaryMessageUtils.WriteInteger(((int)(this.Type)), s);
            BinaryMessageUtils.WriteObjectArray<Eldelin.Msg.Common.DateTime>(this.Dates, s);
            BinaryMessageUtils.WriteOptionalObject(this.StartDate, s);
            BinaryMessageUtils.WriteOptionalObject(this.EndDate, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            this.Type = ((Eldelin.Msg.Metadata.DateType)(BinaryMessageUtils.ReadInteger(r, ref pos)));
            // ReadObjectArray's result passes through the Dates setter, which copies it into a
            // fresh list.
            this.Dates = BinaryMessageUtils.ReadObjectArray<Eldelin.Msg.Common.DateTime>(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
            this.StartDate = ((Eldelin.Msg.Common.DateTime)(BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos)));
            this.EndDate = ((Eldelin.Msg.Common.DateTime)(BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos)));
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            // Each branch narrows by first letter and then compares the whole name. A name that
            // misses every branch ends in _dynamicmessage, and a null or empty name throws here.
            char f0 = name[0];
            if (('T' == f0))
            {
                if ((name == "Type"))
                {
                    // Passes _dynamicmessage by ref, so the field can be reassigned inside the
                    // helper while value is converted to a DateType.
                    Eldelin.Msg.Metadata.DateType typedvalue = ((Eldelin.Msg.Metadata.DateType)(Messaging.EnumHelper.SetFieldParse(name, typeof(Eldelin.Msg.Metadata.DateType), value, ref this._dynamicmessage)));
                    this.Type = typedvalue;
                    return;
                }
            }

            if (('D' == f0))
            {
                if ((name == "Dates"))
                {
                    // Each call appends one element instead of replacing the list, so N calls with
                    // name "Dates" leave N more entries.
                    Eldelin.Msg.Common.DateTime typedvalue = ((Eldelin.Msg.Common.DateTime)(value));
                    this._Dates.Add(typedvalue);
                    return;
                }
            }

            if (('S' == f0))
            {
                if ((name == "StartDate"))
                {
                    Eldelin.Msg.Common.DateTime typedvalue = ((Eldelin.Msg.Common.DateTime)(value));
                    this.StartDate = typedvalue;
                    return;
                }
            }

            if (('E' == f0))
            {
                if ((name == "EndDate"))
                {
                    Eldelin.Msg.Common.DateTime typedvalue = ((Eldelin.Msg.Common.DateTime)(value));
                    this.EndDate = typedvalue;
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
            Eldelin.Msg.Metadata.PerformanceDates clone = new Eldelin.Msg.Metadata.PerformanceDates();
            clone.Type = this.Type;
            // The clone gets its own DateTime instances from each element's Clone call, and a null
            // StartDate or EndDate simply stays null in the copy.
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Common.DateTime> e1 = this._Dates.GetEnumerator();
            while (e1.MoveNext())
            {
                clone.Dates.Add(((Eldelin.Msg.Common.DateTime)(e1.Current.Clone())));
            }
            
            if ((this._StartDate != null))
            {
                clone.StartDate = ((Eldelin.Msg.Common.DateTime)(this.StartDate.Clone()));
            }
            
            if ((this._EndDate != null))
            {
                clone.EndDate = ((Eldelin.Msg.Common.DateTime)(this.EndDate.Clone()));
            }
            
            if ((this._dynamicmessage != null))
            {
                clone._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // Type is left out when its name is "Messaging_Unknown", so that enum member never
            // appears in the named output.
            if ((this._Type.ToString() != "Messaging_Unknown"))
            {
                writer.WriteField("Type", this._Type.ToString());
            }
            
            // The Dates array is opened and closed even when empty, so the writer always sees the
            // field.
            writer.BeginArray("Dates");
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Common.DateTime> e2 = this._Dates.GetEnumerator();
            while (e2.MoveNext())
            {
                writer.WriteObject("Dates", e2.Current);
            }
            
            writer.EndArray("Dates");
            if ((this._StartDate != null))
            {
                writer.WriteObject("StartDate", this._StartDate);
            }
            
            if ((this._EndDate != null))
            {
                writer.WriteObject("EndDate", this._EndDate);
            }
            
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        public Messaging.IMessage MakeObjectField(string name)
        {
            // For Dates each call adds a fresh element and returns it for the caller to fill,
            // while StartDate and EndDate replace any existing object.
            if ((name == "Dates"))
            {
                Eldelin.Msg.Common.DateTime newdates = new Eldelin.Msg.Common.DateTime();
                this._Dates.Add(newdates);
                return newdates;
            }
            
            if ((name == "StartDate"))
            {
                this._StartDate = new Eldelin.Msg.Common.DateTime();
                return this._StartDate;
            }
            
            if ((name == "EndDate"))
            {
                this._EndDate = new Eldelin.Msg.Common.DateTime();
                return this._EndDate;
            }
            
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
                throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix));
            }
            
            // Object fields recurse
            int coindex;
            coindex = 0;
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Common.DateTime> e3 = this._Dates.GetEnumerator();
            while (e3.MoveNext())
            {
                // With prefix "p", the second entry is validated under "p[1]/Dates", since coindex
                // counts from 0.
                e3.Current.Validate(((prefix + "[") 
                            + (coindex.ToString() + "]/Dates")));
                coindex = (coindex + 1);
            }
            
            // Optional objects are checked only when present, so a null StartDate or EndDate
            // passes.
            if ((this._StartDate != null))
            {
                this._StartDate.Validate((prefix + "/StartDate"));
            }
            
            if ((this._EndDate != null))
            {
                this._EndDate.Validate((prefix + "/EndDate"));
            }
        }

        public void Clear()
        {
            this._Type = default;
            // Empties the existing list rather than assigning a new one, keeping references from
            // the Dates getter pointing at this message's list.
            this._Dates.Clear();
            this._StartDate = default;
            this._EndDate = default;
            this._setFlag0 = 0;
            this._dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton()
            {
            }

            public static Eldelin.Msg.Metadata.PerformanceDates Instance = new Eldelin.Msg.Metadata.PerformanceDates();
        }
    }
}
