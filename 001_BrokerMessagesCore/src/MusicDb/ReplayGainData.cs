/*
 * Holds five optional gain and peak values as a message, each stored as a nullable double where
 * null means absent. SetField fills them by name, Serialize writes only those that have a value,
 * and Clone copies them together with any unknown fields kept in a lazily created DynamicMessage.
 * With no required fields and no nested objects, Validate accepts every instance and
 * MakeObjectField passes every name to the dynamic message. LocalTrackMetadata holds one of these,
 * creating it through its own MakeObjectField and copying it through Clone here.
 */
namespace MusicDb
{
    using Messaging;
    using System;
    
    
    public class ReplayGainData : IMessage, ICloneable
    {
        
        // Generated message members
        
        private Messaging.DynamicMessage _dynamicmessage;
        
        /// <summary>
        /// No set flags are needed, because HasValue itself tells Serialize whether a value was
        /// provided; Clear resets each field to null.
        /// </summary>
        private System.Nullable<double> _TrackGainDb;

        private System.Nullable<double> _TrackPeakLinear;

        private System.Nullable<double> _AlbumGainDb;

        private System.Nullable<double> _AlbumPeakLinear;

        private System.Nullable<double> _ReferenceLoudnessLUFS;
        
        public ReplayGainData()
        {
        }

        /// <summary>
        /// Singleton instance representing an uninitialized object of its type
        /// </summary>
        public static ReplayGainData Empty
        {
            get
            {
                // Returns one shared instance with all values absent; since the setters are
                // public, assigning a value through Empty changes it for every caller.
                return ReplayGainData.Singleton.Instance;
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

        /// <summary>
        /// Each property is a plain nullable pass-through; assigning null here is the way to clear
        /// a single value, since SetField cannot store null.
        /// </summary>
        public System.Nullable<double> TrackGainDb
        {
            get
            {
                return _TrackGainDb;
            }

            set
            {
                _TrackGainDb = value;
            }
        }

        public System.Nullable<double> TrackPeakLinear
        {
            get
            {
                return _TrackPeakLinear;
            }

            set
            {
                _TrackPeakLinear = value;
            }
        }

        public System.Nullable<double> AlbumGainDb
        {
            get
            {
                return _AlbumGainDb;
            }

            set
            {
                _AlbumGainDb = value;
            }
        }

        public System.Nullable<double> AlbumPeakLinear
        {
            get
            {
                return _AlbumPeakLinear;
            }

            set
            {
                _AlbumPeakLinear = value;
            }
        }

        public System.Nullable<double> ReferenceLoudnessLUFS
        {
            get
            {
                return _ReferenceLoudnessLUFS;
            }

            set
            {
                _ReferenceLoudnessLUFS = value;
            }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Dispatches on the first letter and then on the full name. Each value is unboxed as
        /// double, so a boxed float or int throws InvalidCastException, and a null value throws
        /// NullReferenceException instead of clearing the field.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'T':
                    {
                        if ((name == "TrackGainDb"))
                        {
                            double civalue = ((double)(value));
                            this.TrackGainDb = civalue;
                            return;
                        }
                        if ((name == "TrackPeakLinear"))
                        {
                            double civalue = ((double)(value));
                            this.TrackPeakLinear = civalue;
                            return;
                        }
                    }
                    break;
                case 'A':
                    {
                        if ((name == "AlbumGainDb"))
                        {
                            double civalue = ((double)(value));
                            this.AlbumGainDb = civalue;
                            return;
                        }
                        if ((name == "AlbumPeakLinear"))
                        {
                            double civalue = ((double)(value));
                            this.AlbumPeakLinear = civalue;
                            return;
                        }
                    }
                    break;
                case 'R':
                    {
                        if ((name == "ReferenceLoudnessLUFS"))
                        {
                            double civalue = ((double)(value));
                            this.ReferenceLoudnessLUFS = civalue;
                            return;
                        }
                    }
                    break;
            }
            // Names that miss every case, such as "TrackGain", which starts with 'T' but matches
            // neither comparison, end up in the dynamic message.
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            this._dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Nullable doubles are values, so plain assignment gives an independent copy; only the
        /// dynamic message needs its own Clone.
        /// </summary>
        public object Clone()
        {
            ReplayGainData civar = new ReplayGainData();
            civar.TrackGainDb = this.TrackGainDb;
            civar.TrackPeakLinear = this.TrackPeakLinear;
            civar.AlbumGainDb = this.AlbumGainDb;
            civar.AlbumPeakLinear = this.AlbumPeakLinear;
            civar.ReferenceLoudnessLUFS = this.ReferenceLoudnessLUFS;
            if ((this._dynamicmessage != null))
            {
                civar._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            return civar;
        }

        /// <summary>
        /// Absent values are skipped rather than written as zero, so the output holds only fields
        /// that were set. The order is fixed as declared, with dynamic fields written last.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            if (_TrackGainDb.HasValue)
            {
                writer.WriteField("TrackGainDb", _TrackGainDb.Value);
            }
            if (_TrackPeakLinear.HasValue)
            {
                writer.WriteField("TrackPeakLinear", _TrackPeakLinear.Value);
            }
            if (_AlbumGainDb.HasValue)
            {
                writer.WriteField("AlbumGainDb", _AlbumGainDb.Value);
            }
            if (_AlbumPeakLinear.HasValue)
            {
                writer.WriteField("AlbumPeakLinear", _AlbumPeakLinear.Value);
            }
            if (_ReferenceLoudnessLUFS.HasValue)
            {
                writer.WriteField("ReferenceLoudnessLUFS", _ReferenceLoudnessLUFS.Value);
            }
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
        /// Empty because every field is optional, so the call from LocalTrackMetadata.Validate
        /// never throws here.
        /// </summary>
        public void Validate(string prefix)
        {
        }

        /// <summary>
        /// Resets every value to absent and drops the dynamic fields, giving the same state as a
        /// new instance.
        /// </summary>
        public void Clear()
        {
            _TrackGainDb = default(System.Nullable<double>);
            _TrackPeakLinear = default(System.Nullable<double>);
            _AlbumGainDb = default(System.Nullable<double>);
            _AlbumPeakLinear = default(System.Nullable<double>);
            _ReferenceLoudnessLUFS = default(System.Nullable<double>);
            _dynamicmessage = null;
        }

        internal class Singleton
        {
            private Singleton() { }
            /// <summary>
            /// Created once with every value absent; Empty returns this same object on every call.
            /// </summary>
            public static ReplayGainData Instance = new ReplayGainData();
        }
    }
}
