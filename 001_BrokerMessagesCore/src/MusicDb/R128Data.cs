/*
 * Carries loudness values as a message, with two required doubles and two lists of doubles, filled
 * by name through SetField and written back through Serialize. A double cannot be null, so the
 * scalar setters record each assignment in the _setFlag0 bitmask. Validate uses that bitmask to
 * reject an instance whose Loudness or LoudnessRange was never set. Unknown names, including every
 * name given to MakeObjectField, go to a lazily created DynamicMessage that is copied and
 * serialized along with the known fields.
 */
namespace MusicDb
{
    using Messaging;
    using System;
    
    
    public class R128Data : IMessage, ICloneable
    {
        
        // Generated message members
        
        private Messaging.DynamicMessage _dynamicmessage;
        
        /// <summary>
        /// Bit 0x1 marks Loudness as assigned and bit 0x2 marks LoudnessRange; the lists have no
        /// bits. Assigning 0 still sets the bit, which is how an explicit zero is told apart from a
        /// missing value.
        /// </summary>
        private uint _setFlag0;

        private double _Loudness;

        private double _LoudnessRange;

        /// <summary>
        /// Both lists are created here and replaced only by their setters with a copy, so they are
        /// never null; Clear empties them in place.
        /// </summary>
        private System.Collections.Generic.List<double> _TruePeak = new System.Collections.Generic.List<double>();

        private System.Collections.Generic.List<double> _SamplePeak = new System.Collections.Generic.List<double>();
        
        public R128Data()
        {
        }

        /// <summary>
        /// Singleton instance representing an uninitialized object of its type
        /// </summary>
        public static R128Data Empty
        {
            get
            {
                return R128Data.Singleton.Instance;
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

        public double Loudness
        {
            get
            {
                return _Loudness;
            }

            set
            {
                _Loudness = value;
                // Setting the flag inside the setter means SetField, Clone and direct assignment
                // all count as providing the value.
                _setFlag0 |= 0x1U;
            }
        }

        public double LoudnessRange
        {
            get
            {
                return _LoudnessRange;
            }

            set
            {
                _LoudnessRange = value;
                _setFlag0 |= 0x2U;
            }
        }

        public System.Collections.Generic.IList<double> TruePeak
        {
            get
            {
                return _TruePeak;
            }

            // Copies the given sequence into a new list; the getter returns the live list that
            // SetField and Clone append to.
            set
            {
                _TruePeak = new System.Collections.Generic.List<double>(value);
            }
        }

        public System.Collections.Generic.IList<double> SamplePeak
        {
            get
            {
                return _SamplePeak;
            }

            set
            {
                _SamplePeak = new System.Collections.Generic.List<double>(value);
            }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Dispatches on the first letter and then on the full name. Values must be boxed doubles,
        /// so a boxed int for Loudness throws InvalidCastException. TruePeak and SamplePeak append
        /// one value per call instead of replacing the list.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'L':
                    {
                        if ((name == "Loudness"))
                        {
                            double civalue = ((double)(value));
                            this.Loudness = civalue;
                            return;
                        }
                        if ((name == "LoudnessRange"))
                        {
                            double civalue = ((double)(value));
                            this.LoudnessRange = civalue;
                            return;
                        }
                    }
                    break;
                case 'T':
                    {
                        if ((name == "TruePeak"))
                        {
                            double civalue = ((double)(value));
                            this._TruePeak.Add(civalue);
                            return;
                        }
                    }
                    break;
                case 'S':
                    {
                        if ((name == "SamplePeak"))
                        {
                            double civalue = ((double)(value));
                            this._SamplePeak.Add(civalue);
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
        /// Assigning through the setters sets both flag bits on the copy. Peak lists are copied
        /// value by value into the copy's own lists.
        /// </summary>
        public object Clone()
        {
            R128Data civar = new R128Data();
            civar.Loudness = this.Loudness;
            civar.LoudnessRange = this.LoudnessRange;
            System.Collections.Generic.IEnumerator<double> cienumerator_value = this._TruePeak.GetEnumerator();
            while (cienumerator_value.MoveNext())
            {
                civar.TruePeak.Add(cienumerator_value.Current);
            }
            System.Collections.Generic.IEnumerator<double> cienumerator_value2 = this._SamplePeak.GetEnumerator();
            while (cienumerator_value2.MoveNext())
            {
                civar.SamplePeak.Add(cienumerator_value2.Current);
            }
            if ((this._dynamicmessage != null))
            {
                civar._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            return civar;
        }

        /// <summary>
        /// Loudness and LoudnessRange are written unconditionally, so an instance whose flags are
        /// clear writes 0 for them; only Validate detects that case. Both peak arrays are always
        /// bracketed, even when empty.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            writer.WriteField("Loudness", _Loudness);
            writer.WriteField("LoudnessRange", _LoudnessRange);
            writer.BeginArray("TruePeak");
            System.Collections.Generic.IEnumerator<double> cienumerator_value = this._TruePeak.GetEnumerator();
            while (cienumerator_value.MoveNext())
            {
                writer.WriteField("TruePeak", cienumerator_value.Current);
            }
            writer.EndArray("TruePeak");
            writer.BeginArray("SamplePeak");
            System.Collections.Generic.IEnumerator<double> cienumerator_value2 = this._SamplePeak.GetEnumerator();
            while (cienumerator_value2.MoveNext())
            {
                writer.WriteField("SamplePeak", cienumerator_value2.Current);
            }
            writer.EndArray("SamplePeak");
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// This type has no nested message fields, so every name is handed to the dynamic message.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            return this._dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks the bits in order and throws at the first missing one, so with both missing only
        /// Loudness is reported. With prefix "/R128" the message reads "Non-nullable field
        /// /R128/Loudness is missing". Peak lists and the dynamic message are not checked.
        /// </summary>
        public void Validate(string prefix)
        {
            if (((this._setFlag0 & 0x1U) 
                        == 0U))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Loudness is missing", prefix));
            }
            if (((this._setFlag0 & 0x2U) 
                        == 0U))
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/LoudnessRange is missing", prefix));
            }
        }

        /// <summary>
        /// Zeroes the flags as well as the values, so a cleared instance fails Validate until both
        /// scalars are assigned again.
        /// </summary>
        public void Clear()
        {
            _Loudness = 0D;
            _LoudnessRange = 0D;
            _TruePeak.Clear();
            _SamplePeak.Clear();
            _setFlag0 = 0U;
            _dynamicmessage = null;
        }

        /// <summary>
        /// Backs Empty. That shared instance has no flag bits set, so calling Validate on it throws
        /// for Loudness.
        /// </summary>
        internal class Singleton
        {
            private Singleton() { }
            public static R128Data Instance = new R128Data();
        }
    }
}
