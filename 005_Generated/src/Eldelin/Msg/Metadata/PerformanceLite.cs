/*
 * Summarises one performance: two required ids, an optional id, a list of source ids, and optional
 * location, dates, length, flags, credits and track count. PerformanceId and WorkId are the fields
 * Validate insists on. They are tracked by bits in _setFlag0 because Sooid is a value type with no
 * null to show absence. The binary pair writes and reads eleven fields in one fixed order, nesting
 * PerformanceDates and Credit messages. The named-field path fills scalars, appends to the two
 * lists one item per call and sends unknown names to a lazily created DynamicMessage; Validate
 * then recurses into Dates and each Credit.
 */
namespace Eldelin.Msg.Metadata
{
    using System;
    using Messaging;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;

    public class PerformanceLite : Messaging.IBinaryMessage, Messaging.IMessage, System.ICloneable
    {
        private Messaging.DynamicMessage _dynamicmessage;

        /// <summary>
        /// Bit 1 marks PerformanceId and bit 2 WorkId. Both setters OR in their bit, so after
        /// setting both the value is 3 and Validate passes its required checks. Clear sets it back
        /// to 0.
        /// </summary>
        private uint _setFlag0;

        private System.Sooid _PerformanceId;

        /// <summary>
        /// Nullable wrapper, so absence is HasValue false rather than a flag bit; the named writer
        /// skips it when empty.
        /// </summary>
        private System.Nullable<System.Sooid> _ZalsabexPerformanceId;

        /// <summary>
        /// Allocated once here. Clear empties it in place, while the setter swaps in a copy, so a
        /// list obtained from the getter is detached after assignment.
        /// </summary>
        private System.Collections.Generic.List<System.Sooid> _SourcePerformanceIds = new System.Collections.Generic.List<System.Sooid>();

        private System.Sooid _WorkId;

        private string _Location;

        private Eldelin.Msg.Metadata.PerformanceDates _Dates;

        private System.Nullable<int> _LengthSeconds;

        private System.Nullable<bool> _IsPick;

        /// <summary>
        /// Same ownership rules as _SourcePerformanceIds: cleared in place, replaced by a copy on
        /// assignment.
        /// </summary>
        private System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit> _Credits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>();

        private System.Nullable<int> _TrackCount;

        private System.Nullable<bool> _IsComplete;

        public PerformanceLite()
        {
        }

        public virtual int TypeId
        {
            get
            {
                return 18;
            }
        }

        public virtual int SchemaId
        {
            get
            {
                return 2;
            }
        }

        public static Eldelin.Msg.Metadata.PerformanceLite Empty
        {
            get
            {
                return Eldelin.Msg.Metadata.PerformanceLite.Singleton.Instance;
            }
        }

        public string MessageTypeName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public System.Sooid PerformanceId
        {
            get
            {
                return this._PerformanceId;
            }

            set
            {
                this._PerformanceId = value;
                // Deserialize and SetField go through this setter, so decoding or naming
                // PerformanceId counts as supplying it for Validate.
                this._setFlag0 |= (uint)1;
            }
        }

        public System.Nullable<System.Sooid> ZalsabexPerformanceId
        {
            get
            {
                return this._ZalsabexPerformanceId;
            }

            set
            {
                this._ZalsabexPerformanceId = value;
            }
        }

        public System.Collections.Generic.IList<System.Sooid> SourcePerformanceIds
        {
            get
            {
                return this._SourcePerformanceIds;
            }

            set
            {
                // The new List copies the values out of the argument; a null argument makes the
                // constructor throw ArgumentNullException.
                this._SourcePerformanceIds = new System.Collections.Generic.List<System.Sooid>(value);
            }
        }

        public System.Sooid WorkId
        {
            get
            {
                return this._WorkId;
            }

            set
            {
                this._WorkId = value;
                this._setFlag0 |= (uint)2;
            }
        }

        public string Location
        {
            get
            {
                return this._Location;
            }

            set
            {
                this._Location = value;
            }
        }

        /// <summary>
        /// The setter stores the reference it is given, so caller and message share the
        /// PerformanceDates object; only Clone makes a separate copy.
        /// </summary>
        public Eldelin.Msg.Metadata.PerformanceDates Dates
        {
            get
            {
                return this._Dates;
            }

            set
            {
                this._Dates = value;
            }
        }

        public System.Nullable<int> LengthSeconds
        {
            get
            {
                return this._LengthSeconds;
            }

            set
            {
                this._LengthSeconds = value;
            }
        }

        public System.Nullable<bool> IsPick
        {
            get
            {
                return this._IsPick;
            }

            set
            {
                this._IsPick = value;
            }
        }

        public System.Collections.Generic.IList<Eldelin.Msg.Metadata.Credit> Credits
        {
            get
            {
                return this._Credits;
            }

            set
            {
                this._Credits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>(value);
            }
        }

        public System.Nullable<int> TrackCount
        {
            get
            {
                return this._TrackCount;
            }

            set
            {
                this._TrackCount = value;
            }
        }

        public System.Nullable<bool> IsComplete
        {
            get
            {
                return this._IsComplete;
            }

            set
            {
                this._IsComplete = value;
            }
        }

        public virtual void Serialize(System.IO.Stream s)
        {
            // Order here is the wire layout, with no tags. Required ids use the plain writers and
            // everything else the optional or array writers, so Deserialize must read in step
            // field for field.
            BinaryMessageUtils.WriteSooid(this.PerformanceId, s);
            BinaryMessageUtils.WriteOptionalSooid(this.ZalsabexPerformanceId, s);
            BinaryMessageUtils.WriteSooidArray(this.SourcePerformanceIds, s);
            BinaryMessageUtils.WriteSooid(this.WorkId, s);
            BinaryMessageUtils.WriteOptionalString(this.Location, s);
            BinaryMessageUtils.WriteOptionalObject(this.Dates, s);
            BinaryMessageUtils.WriteOptionalInteger(this.LengthSeconds, s);
            BinaryMessageUtils.WriteOptionalBoolean(this.IsPick, s);
            BinaryMessageUtils.WriteObjectArray<Eldelin.Msg.Metadata.Credit>(this.Credits, s);
            BinaryMessageUtils.WriteOptionalInteger(this.TrackCount, s);
            BinaryMessageUtils.WriteOptionalBoolean(this.IsComplete, s);
        }

        public virtual void Deserialize(byte[] r, ref int pos)
        {
            // Each Read call moves pos forward past its value, so any difference in order from
            // Serialize would misread every later field.
            this.PerformanceId = BinaryMessageUtils.ReadSooid(r, ref pos);
            this.ZalsabexPerformanceId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
            this.SourcePerformanceIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
            this.WorkId = BinaryMessageUtils.ReadSooid(r, ref pos);
            this.Location = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            // The 2 and 19 passed here match PerformanceDates' SchemaId and TypeId.
            this.Dates = ((Eldelin.Msg.Metadata.PerformanceDates)(BinaryMessageUtils.ReadOptionalObject(2, 19, "Eldelin.Msg.Metadata.PerformanceDates", r, ref pos)));
            this.LengthSeconds = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            this.IsPick = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
            // The list returned by ReadObjectArray is copied again by the Credits setter.
            this.Credits = BinaryMessageUtils.ReadObjectArray<Eldelin.Msg.Metadata.Credit>(2, 4, "Eldelin.Msg.Metadata.Credit", r, ref pos);
            this.TrackCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            this.IsComplete = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        public void SetField(string name, object value)
        {
            char f0 = name[0];
            if (('P' == f0))
            {
                if ((name == "PerformanceId"))
                {
                    System.Sooid typedvalue = ((System.Sooid)(value));
                    this.PerformanceId = typedvalue;
                    return;
                }
            }

            if (('R' == f0))
            {
                if ((name == "ZalsabexPerformanceId"))
                {
                    System.Sooid typedvalue = ((System.Sooid)(value));
                    this.ZalsabexPerformanceId = typedvalue;
                    return;
                }
            }

            if (('S' == f0))
            {
                if ((name == "SourcePerformanceIds"))
                {
                    // Adds a single id per call, so repeated SetField calls with this name build
                    // up the list, duplicates included.
                    System.Sooid typedvalue = ((System.Sooid)(value));
                    this._SourcePerformanceIds.Add(typedvalue);
                    return;
                }
            }

            if (('W' == f0))
            {
                if ((name == "WorkId"))
                {
                    System.Sooid typedvalue = ((System.Sooid)(value));
                    this.WorkId = typedvalue;
                    return;
                }
            }

            if (('L' == f0))
            {
                if ((name == "Location"))
                {
                    string typedvalue = ((string)(value));
                    this.Location = typedvalue;
                    return;
                }
            }

            if (('D' == f0))
            {
                if ((name == "Dates"))
                {
                    // Stores the given object itself rather than a clone, so later edits to it
                    // show up here.
                    Eldelin.Msg.Metadata.PerformanceDates typedvalue = ((Eldelin.Msg.Metadata.PerformanceDates)(value));
                    this.Dates = typedvalue;
                    return;
                }
            }

            if (('L' == f0))
            {
                if ((name == "LengthSeconds"))
                {
                    // The cast is an unboxing conversion, so value must be a boxed int: a long or
                    // string throws InvalidCastException and a null throws NullReferenceException.
                    int typedvalue = ((int)(value));
                    this.LengthSeconds = typedvalue;
                    return;
                }
            }

            if (('I' == f0))
            {
                if ((name == "IsPick"))
                {
                    // Likewise only a boxed bool is accepted here.
                    bool typedvalue = ((bool)(value));
                    this.IsPick = typedvalue;
                    return;
                }
            }

            if (('C' == f0))
            {
                if ((name == "Credits"))
                {
                    // Appends one Credit per call, the same way as SourcePerformanceIds.
                    Eldelin.Msg.Metadata.Credit typedvalue = ((Eldelin.Msg.Metadata.Credit)(value));
                    this._Credits.Add(typedvalue);
                    return;
                }
            }

            if (('T' == f0))
            {
                if ((name == "TrackCount"))
                {
                    int typedvalue = ((int)(value));
                    this.TrackCount = typedvalue;
                    return;
                }
            }

            if (('I' == f0))
            {
                if ((name == "IsComplete"))
                {
                    bool typedvalue = ((bool)(value));
                    this.IsComplete = typedvalue;
                    return;
                }
            }

            // Not found
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }

            // Undeclared names land here and, unlike the declared fields, are not part of the
            // binary form written by Serialize(Stream).
            this._dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            Eldelin.Msg.Metadata.PerformanceLite clone = new Eldelin.Msg.Metadata.PerformanceLite();
            clone.PerformanceId = this.PerformanceId;
            clone.ZalsabexPerformanceId = this.ZalsabexPerformanceId;
            // Sooid is a value type, since it is wrapped in Nullable above, so adding e1.Current
            // copies each id into the clone's own list.
            System.Collections.Generic.IEnumerator<System.Sooid> e1 = this._SourcePerformanceIds.GetEnumerator();
            while (e1.MoveNext())
            {
                clone.SourcePerformanceIds.Add(e1.Current);
            }
            
            clone.WorkId = this.WorkId;
            clone.Location = this.Location;
            if ((this._Dates != null))
            {
                // Nested Dates and each Credit go through their own Clone, so the copy holds
                // separate instances of them.
                clone.Dates = ((Eldelin.Msg.Metadata.PerformanceDates)(this.Dates.Clone()));
            }
            
            clone.LengthSeconds = this.LengthSeconds;
            clone.IsPick = this.IsPick;
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> e2 = this._Credits.GetEnumerator();
            while (e2.MoveNext())
            {
                clone.Credits.Add(((Eldelin.Msg.Metadata.Credit)(e2.Current.Clone())));
            }
            
            clone.TrackCount = this.TrackCount;
            clone.IsComplete = this.IsComplete;
            if ((this._dynamicmessage != null))
            {
                clone._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            
            return clone;
        }

        public void Serialize(Messaging.IMessageWriter writer)
        {
            // Required ids are written unconditionally and optional ones only when HasValue or
            // non-null. Both arrays are always bracketed, even when empty.
            writer.WriteField("PerformanceId", this._PerformanceId);
            if (this._ZalsabexPerformanceId.HasValue)
            {
                writer.WriteField("ZalsabexPerformanceId", this._ZalsabexPerformanceId.Value);
            }
            
            writer.BeginArray("SourcePerformanceIds");
            System.Collections.Generic.IEnumerator<System.Sooid> e3 = this._SourcePerformanceIds.GetEnumerator();
            while (e3.MoveNext())
            {
                // Each id is written as its own field entry named SourcePerformanceIds inside the
                // array bracket.
                writer.WriteField("SourcePerformanceIds", e3.Current);
            }
            
            writer.EndArray("SourcePerformanceIds");
            writer.WriteField("WorkId", this._WorkId);
            if ((this._Location != null))
            {
                writer.WriteField("Location", this._Location);
            }
            
            // Dates is emitted as a nested object through WriteObject, not as a field value.
            if ((this._Dates != null))
            {
                writer.WriteObject("Dates", this._Dates);
            }
            
            if (this._LengthSeconds.HasValue)
            {
                writer.WriteField("LengthSeconds", this._LengthSeconds.Value);
            }
            
            if (this._IsPick.HasValue)
            {
                writer.WriteField("IsPick", this._IsPick.Value);
            }
            
            writer.BeginArray("Credits");
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> e4 = this._Credits.GetEnumerator();
            while (e4.MoveNext())
            {
                // Credits entries are nested objects, so WriteObject is used per element where the
                // id array uses WriteField.
                writer.WriteObject("Credits", e4.Current);
            }
            
            writer.EndArray("Credits");
            if (this._TrackCount.HasValue)
            {
                writer.WriteField("TrackCount", this._TrackCount.Value);
            }
            
            if (this._IsComplete.HasValue)
            {
                writer.WriteField("IsComplete", this._IsComplete.Value);
            }
            
            // Unknown fields come last, after every declared one.
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        public Messaging.IMessage MakeObjectField(string name)
        {
            if ((name == "Dates"))
            {
                // Each call replaces Dates with a new empty PerformanceDates, discarding one made
                // earlier, and returns it for the caller to fill.
                this._Dates = new Eldelin.Msg.Metadata.PerformanceDates();
                return this._Dates;
            }
            
            if ((name == "Credits"))
            {
                // Unlike Dates, each call adds another Credit, so it runs once per Credit to be
                // built.
                Eldelin.Msg.Metadata.Credit newcredits = new Eldelin.Msg.Metadata.Credit();
                this._Credits.Add(newcredits);
                return newcredits;
            }
            
            // Any other name, including the scalar ones, yields a nested object in _dynamicmessage
            // rather than an error.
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
                throw new System.FormatException(string.Format("Non-nullable field {0}/PerformanceId is missing", prefix));
            }
            
            // Checked after PerformanceId, so when both are missing only PerformanceId is
            // reported.
            if (((this._setFlag0 & 2) == 0))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
            }
            
            // Object fields recurse
            if ((this._Dates != null))
            {
                // Nested paths append the field name, so prefix "x" gives "x/Dates".
                this._Dates.Validate((prefix + "/Dates"));
            }
            
            int coindex;
            coindex = 0;
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> e5 = this._Credits.GetEnumerator();
            while (e5.MoveNext())
            {
                // For prefix "x" the third Credit is checked under "x[2]/Credits".
                e5.Current.Validate(((prefix + "[") 
                            + (coindex.ToString() + "]/Credits")));
                coindex = (coindex + 1);
            }
        }

        public void Clear()
        {
            this._PerformanceId = default;
            // Resetting the nullable fields to default clears HasValue, so the named writer omits
            // them again.
            this._ZalsabexPerformanceId = default;
            this._SourcePerformanceIds.Clear();
            this._WorkId = default;
            this._Location = default;
            this._Dates = default;
            this._LengthSeconds = default;
            this._IsPick = default;
            // Both lists are emptied in place, keeping any reference obtained from their getters
            // tied to this message.
            this._Credits.Clear();
            this._TrackCount = default;
            this._IsComplete = default;
            this._setFlag0 = 0;
            this._dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton()
            {
            }

            /// <summary>
            /// Built once as a static field; Empty hands out this same instance every time, so it
            /// is shared by all callers.
            /// </summary>
            public static Eldelin.Msg.Metadata.PerformanceLite Instance = new Eldelin.Msg.Metadata.PerformanceLite();
        }
    }
}
