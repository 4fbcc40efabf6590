/*
 * Holds the tag-style metadata of one local track as a message object, with nullable scalars, two
 * lists, and nested message objects for dates and replay gain. Readers fill it by name: SetField
 * takes scalar values and list elements, and MakeObjectField takes nested objects. Serialize walks
 * the same fields in declaration order and hands each present value to an IMessageWriter. Any name
 * the switch does not recognise is kept in a lazily created DynamicMessage, which Clone copies and
 * Serialize writes after the known fields, so unknown data survives a read, copy and write cycle.
 * Clear returns the instance to its freshly constructed state, and Validate checks only nested
 * objects.
 */
namespace MusicDb
{
    using Eldelin.Msg.Common;
    using Eldelin.Msg.Metadata;
    using Messaging;
    using System;
    
    
    public class LocalTrackMetadata : IMessage, ICloneable
    {
        
        // Generated message members
        
        private Messaging.DynamicMessage _dynamicmessage;
        
        /// <summary>
        /// Reference and nullable fields use null to mean "not present": Serialize omits them and
        /// Clear resets them to null. No set flags are kept, so unlike R128Data and TrackSyncData
        /// this type has no required fields.
        /// </summary>
        private string _Title;

        private System.Nullable<bool> _IsTitleReal;

        private System.Nullable<int> _MediaNumber;

        private System.Nullable<int> _TrackNumber;

        /// <summary>
        /// Created here and replaced only by the Credits setter with a new list, so it is never
        /// null; Clear empties it in place instead of replacing it.
        /// </summary>
        private System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit> _Credits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>();

        private System.Nullable<int> _MQASampleRate;

        private string _WorkTag;

        private string _PartTag;

        private string _SectionTag;

        private string _WorkIdTag;

        /// <summary>
        /// ImportDateTag and the two performance dates are nested message objects where null means
        /// absent; MakeObjectField replaces an existing one with a fresh instance rather than
        /// reusing it.
        /// </summary>
        private Eldelin.Msg.Common.DateTime _ImportDateTag;

        /// <summary>
        /// Created by MakeObjectField("ReplayGainData") or assigned directly; Clone copies it
        /// through ReplayGainData.Clone, and Validate hands it the prefix plus "/ReplayGainData".
        /// </summary>
        private MusicDb.ReplayGainData _ReplayGainData;

        private Eldelin.Msg.Common.DateTime _PerformanceStartDate;

        private Eldelin.Msg.Common.DateTime _PerformanceEndDate;

        private string _PerformanceLocation;

        private System.Nullable<bool> _IsLive;

        private string _Lyrics;

        private string _LRC;

        /// <summary>
        /// Same lifetime rules as _Credits: created here, replaced only by the setter's copy,
        /// emptied in place by Clear.
        /// </summary>
        private System.Collections.Generic.List<string> _UserTags = new System.Collections.Generic.List<string>();
        
        /// <summary>
        /// Every scalar starts absent and both lists start empty, which is exactly the state Clear
        /// restores.
        /// </summary>
        public LocalTrackMetadata()
        {
        }

        /// <summary>
        /// Singleton instance representing an uninitialized object of its type
        /// </summary>
        public static LocalTrackMetadata Empty
        {
            // Every call returns the same shared instance; its setters and lists are public, so a
            // change made through Empty is seen by every other caller.
            get
            {
                return LocalTrackMetadata.Singleton.Instance;
            }
        }

        /// <summary>
        /// Returns a string that identifies the type of this message
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                // Uses the runtime type, so for this class it yields "MusicDb.LocalTrackMetadata",
                // and a derived class would report its own full name instead.
                return this.GetType().FullName;
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }

            set
            {
                _Title = value;
            }
        }

        public System.Nullable<bool> IsTitleReal
        {
            get
            {
                return _IsTitleReal;
            }

            set
            {
                _IsTitleReal = value;
            }
        }

        public System.Nullable<int> MediaNumber
        {
            get
            {
                return _MediaNumber;
            }

            set
            {
                _MediaNumber = value;
            }
        }

        public System.Nullable<int> TrackNumber
        {
            get
            {
                return _TrackNumber;
            }

            set
            {
                _TrackNumber = value;
            }
        }

        /// <summary>
        /// The getter hands out the live list, so callers and Clone add to it directly. The setter
        /// instead copies the given sequence into a new list, so later changes to the caller's
        /// collection do not show here, and a null value makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public System.Collections.Generic.IList<Eldelin.Msg.Metadata.Credit> Credits
        {
            get
            {
                return _Credits;
            }

            set
            {
                _Credits = new System.Collections.Generic.List<Eldelin.Msg.Metadata.Credit>(value);
            }
        }

        public System.Nullable<int> MQASampleRate
        {
            get
            {
                return _MQASampleRate;
            }

            set
            {
                _MQASampleRate = value;
            }
        }

        public string WorkTag
        {
            get
            {
                return _WorkTag;
            }

            set
            {
                _WorkTag = value;
            }
        }

        public string PartTag
        {
            get
            {
                return _PartTag;
            }

            set
            {
                _PartTag = value;
            }
        }

        public string SectionTag
        {
            get
            {
                return _SectionTag;
            }

            set
            {
                _SectionTag = value;
            }
        }

        public string WorkIdTag
        {
            get
            {
                return _WorkIdTag;
            }

            set
            {
                _WorkIdTag = value;
            }
        }

        public Eldelin.Msg.Common.DateTime ImportDateTag
        {
            get
            {
                return _ImportDateTag;
            }

            set
            {
                _ImportDateTag = value;
            }
        }

        public MusicDb.ReplayGainData ReplayGainData
        {
            get
            {
                return _ReplayGainData;
            }

            set
            {
                _ReplayGainData = value;
            }
        }

        public Eldelin.Msg.Common.DateTime PerformanceStartDate
        {
            get
            {
                return _PerformanceStartDate;
            }

            set
            {
                _PerformanceStartDate = value;
            }
        }

        public Eldelin.Msg.Common.DateTime PerformanceEndDate
        {
            get
            {
                return _PerformanceEndDate;
            }

            set
            {
                _PerformanceEndDate = value;
            }
        }

        public string PerformanceLocation
        {
            get
            {
                return _PerformanceLocation;
            }

            set
            {
                _PerformanceLocation = value;
            }
        }

        public System.Nullable<bool> IsLive
        {
            get
            {
                return _IsLive;
            }

            set
            {
                _IsLive = value;
            }
        }

        public string Lyrics
        {
            get
            {
                return _Lyrics;
            }

            set
            {
                _Lyrics = value;
            }
        }

        public string LRC
        {
            get
            {
                return _LRC;
            }

            set
            {
                _LRC = value;
            }
        }

        /// <summary>
        /// Same live-on-get, copy-on-set behaviour as Credits.
        /// </summary>
        public System.Collections.Generic.IList<string> UserTags
        {
            get
            {
                return _UserTags;
            }

            set
            {
                _UserTags = new System.Collections.Generic.List<string>(value);
            }
        }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Dispatches on the first character of name and then compares whole names, so only a few
        /// string comparisons run per call. An empty name makes name[0] throw
        /// IndexOutOfRangeException, and a null name throws NullReferenceException. Each value is
        /// unboxed to the field's exact type, so a boxed long for TrackNumber throws
        /// InvalidCastException, and a null value for a nullable field throws
        /// NullReferenceException instead of clearing it.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                // A name that shares a first letter but matches no case, such as "Tempo", leaves
                // the switch through break and is stored in the dynamic message.
                case 'T':
                    {
                        if ((name == "Title"))
                        {
                            string civalue = ((string)(value));
                            this.Title = civalue;
                            return;
                        }
                        if ((name == "TrackNumber"))
                        {
                            int civalue = ((int)(value));
                            this.TrackNumber = civalue;
                            return;
                        }
                    }
                    break;
                case 'I':
                    {
                        if ((name == "IsTitleReal"))
                        {
                            bool civalue = ((bool)(value));
                            this.IsTitleReal = civalue;
                            return;
                        }
                        if ((name == "ImportDateTag"))
                        {
                            Eldelin.Msg.Common.DateTime civalue = ((Eldelin.Msg.Common.DateTime)(value));
                            this.ImportDateTag = civalue;
                            return;
                        }
                        if ((name == "IsLive"))
                        {
                            bool civalue = ((bool)(value));
                            this.IsLive = civalue;
                            return;
                        }
                    }
                    break;
                case 'M':
                    {
                        if ((name == "MediaNumber"))
                        {
                            int civalue = ((int)(value));
                            this.MediaNumber = civalue;
                            return;
                        }
                        if ((name == "MQASampleRate"))
                        {
                            int civalue = ((int)(value));
                            this.MQASampleRate = civalue;
                            return;
                        }
                    }
                    break;
                case 'C':
                    {
                        // List fields take one element per call and append it, so two calls with
                        // "Credits" leave two credits; nothing here replaces or clears the list.
                        if ((name == "Credits"))
                        {
                            Eldelin.Msg.Metadata.Credit civalue = ((Eldelin.Msg.Metadata.Credit)(value));
                            this._Credits.Add(civalue);
                            return;
                        }
                    }
                    break;
                case 'W':
                    {
                        if ((name == "WorkTag"))
                        {
                            string civalue = ((string)(value));
                            this.WorkTag = civalue;
                            return;
                        }
                        if ((name == "WorkIdTag"))
                        {
                            string civalue = ((string)(value));
                            this.WorkIdTag = civalue;
                            return;
                        }
                    }
                    break;
                case 'P':
                    {
                        if ((name == "PartTag"))
                        {
                            string civalue = ((string)(value));
                            this.PartTag = civalue;
                            return;
                        }
                        if ((name == "PerformanceStartDate"))
                        {
                            Eldelin.Msg.Common.DateTime civalue = ((Eldelin.Msg.Common.DateTime)(value));
                            this.PerformanceStartDate = civalue;
                            return;
                        }
                        if ((name == "PerformanceEndDate"))
                        {
                            Eldelin.Msg.Common.DateTime civalue = ((Eldelin.Msg.Common.DateTime)(value));
                            this.PerformanceEndDate = civalue;
                            return;
                        }
                        if ((name == "PerformanceLocation"))
                        {
                            string civalue = ((string)(value));
                            this.PerformanceLocation = civalue;
                            return;
                        }
                    }
                    break;
                case 'S':
                    {
                        if ((name == "SectionTag"))
                        {
                            string civalue = ((string)(value));
                            this.SectionTag = civalue;
                            return;
                        }
                    }
                    break;
                case 'R':
                    {
                        if ((name == "ReplayGainData"))
                        {
                            MusicDb.ReplayGainData civalue = ((MusicDb.ReplayGainData)(value));
                            this.ReplayGainData = civalue;
                            return;
                        }
                    }
                    break;
                case 'L':
                    {
                        if ((name == "Lyrics"))
                        {
                            string civalue = ((string)(value));
                            this.Lyrics = civalue;
                            return;
                        }
                        if ((name == "LRC"))
                        {
                            string civalue = ((string)(value));
                            this.LRC = civalue;
                            return;
                        }
                    }
                    break;
                case 'U':
                    {
                        // Appends one tag per call, like Credits; a null value is appended as a
                        // null entry.
                        if ((name == "UserTags"))
                        {
                            string civalue = ((string)(value));
                            this._UserTags.Add(civalue);
                            return;
                        }
                    }
                    break;
            }
            // Reached for every unmatched name. The dynamic message is created only on the first
            // such name, so instances that see only known fields keep it null, and Clone and
            // Serialize skip it.
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            this._dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Builds a new instance through the public setters, then copies nested objects with their
        /// own Clone. Credits are cloned one by one into the copy's live list, user tags are added
        /// as the same string references, and null nested objects stay null on the copy. The copy
        /// owns new lists, so changing them does not touch this instance.
        /// </summary>
        public object Clone()
        {
            LocalTrackMetadata civar = new LocalTrackMetadata();
            civar.Title = this.Title;
            civar.IsTitleReal = this.IsTitleReal;
            civar.MediaNumber = this.MediaNumber;
            civar.TrackNumber = this.TrackNumber;
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> cienumerator_value = this._Credits.GetEnumerator();
            while (cienumerator_value.MoveNext())
            {
                civar.Credits.Add(((Eldelin.Msg.Metadata.Credit)(cienumerator_value.Current.Clone())));
            }
            civar.MQASampleRate = this.MQASampleRate;
            civar.WorkTag = this.WorkTag;
            civar.PartTag = this.PartTag;
            civar.SectionTag = this.SectionTag;
            civar.WorkIdTag = this.WorkIdTag;
            // The null checks keep Clone from calling Clone on an absent object; the copy's field
            // simply stays null.
            if ((this._ImportDateTag != null))
            {
                civar.ImportDateTag = ((Eldelin.Msg.Common.DateTime)(this._ImportDateTag.Clone()));
            }
            if ((this._ReplayGainData != null))
            {
                civar.ReplayGainData = ((MusicDb.ReplayGainData)(this.ReplayGainData.Clone()));
            }
            if ((this._PerformanceStartDate != null))
            {
                civar.PerformanceStartDate = ((Eldelin.Msg.Common.DateTime)(this._PerformanceStartDate.Clone()));
            }
            if ((this._PerformanceEndDate != null))
            {
                civar.PerformanceEndDate = ((Eldelin.Msg.Common.DateTime)(this._PerformanceEndDate.Clone()));
            }
            civar.PerformanceLocation = this.PerformanceLocation;
            civar.IsLive = this.IsLive;
            civar.Lyrics = this.Lyrics;
            civar.LRC = this.LRC;
            System.Collections.Generic.IEnumerator<string> cienumerator_value2 = this._UserTags.GetEnumerator();
            while (cienumerator_value2.MoveNext())
            {
                civar.UserTags.Add(cienumerator_value2.Current);
            }
            // Unknown fields collected by SetField or MakeObjectField are copied too, so they are
            // written again when the copy is serialized.
            if ((this._dynamicmessage != null))
            {
                civar._dynamicmessage = ((Messaging.DynamicMessage)(this._dynamicmessage.Clone()));
            }
            return civar;
        }

        /// <summary>
        /// Writes fields in declaration order, with nested objects going through WriteObject and
        /// scalars through WriteField. Null strings, absent nullables and null nested objects are
        /// skipped entirely. Both lists are always bracketed by BeginArray and EndArray, even when
        /// empty, and each element is written under the list's own name.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            if ((_Title != null))
            {
                writer.WriteField("Title", _Title);
            }
            if (_IsTitleReal.HasValue)
            {
                writer.WriteField("IsTitleReal", _IsTitleReal.Value);
            }
            if (_MediaNumber.HasValue)
            {
                writer.WriteField("MediaNumber", _MediaNumber.Value);
            }
            if (_TrackNumber.HasValue)
            {
                writer.WriteField("TrackNumber", _TrackNumber.Value);
            }
            // Written even with no credits, so an empty list still produces an array bracket pair
            // rather than no field.
            writer.BeginArray("Credits");
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> cienumerator_value = this._Credits.GetEnumerator();
            while (cienumerator_value.MoveNext())
            {
                writer.WriteObject("Credits", cienumerator_value.Current);
            }
            writer.EndArray("Credits");
            if (_MQASampleRate.HasValue)
            {
                writer.WriteField("MQASampleRate", _MQASampleRate.Value);
            }
            if ((_WorkTag != null))
            {
                writer.WriteField("WorkTag", _WorkTag);
            }
            if ((_PartTag != null))
            {
                writer.WriteField("PartTag", _PartTag);
            }
            if ((_SectionTag != null))
            {
                writer.WriteField("SectionTag", _SectionTag);
            }
            if ((_WorkIdTag != null))
            {
                writer.WriteField("WorkIdTag", _WorkIdTag);
            }
            if ((_ImportDateTag != null))
            {
                writer.WriteObject("ImportDateTag", _ImportDateTag);
            }
            if ((_ReplayGainData != null))
            {
                writer.WriteObject("ReplayGainData", _ReplayGainData);
            }
            if ((_PerformanceStartDate != null))
            {
                writer.WriteObject("PerformanceStartDate", _PerformanceStartDate);
            }
            if ((_PerformanceEndDate != null))
            {
                writer.WriteObject("PerformanceEndDate", _PerformanceEndDate);
            }
            if ((_PerformanceLocation != null))
            {
                writer.WriteField("PerformanceLocation", _PerformanceLocation);
            }
            if (_IsLive.HasValue)
            {
                writer.WriteField("IsLive", _IsLive.Value);
            }
            if ((_Lyrics != null))
            {
                writer.WriteField("Lyrics", _Lyrics);
            }
            if ((_LRC != null))
            {
                writer.WriteField("LRC", _LRC);
            }
            writer.BeginArray("UserTags");
            System.Collections.Generic.IEnumerator<string> cienumerator_value2 = this._UserTags.GetEnumerator();
            while (cienumerator_value2.MoveNext())
            {
                writer.WriteField("UserTags", cienumerator_value2.Current);
            }
            writer.EndArray("UserTags");
            // Dynamic fields come last, after every known field.
            if ((this._dynamicmessage != null))
            {
                this._dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Creates the nested object a reader is about to fill and returns it so the caller can set
        /// its fields. For "Credits" a new Credit is appended, so each call adds one element. For
        /// the date and replay gain fields, any existing object is replaced, not merged. Any other
        /// name goes to the dynamic message, which is created on first use.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if ((name == "Credits"))
            {
                Eldelin.Msg.Metadata.Credit civar = new Eldelin.Msg.Metadata.Credit();
                this._Credits.Add(civar);
                return civar;
            }
            if ((name == "ImportDateTag"))
            {
                this._ImportDateTag = new Eldelin.Msg.Common.DateTime();
                return this._ImportDateTag;
            }
            if ((name == "ReplayGainData"))
            {
                this._ReplayGainData = new MusicDb.ReplayGainData();
                return this._ReplayGainData;
            }
            if ((name == "PerformanceStartDate"))
            {
                this._PerformanceStartDate = new Eldelin.Msg.Common.DateTime();
                return this._PerformanceStartDate;
            }
            if ((name == "PerformanceEndDate"))
            {
                this._PerformanceEndDate = new Eldelin.Msg.Common.DateTime();
                return this._PerformanceEndDate;
            }
            if ((this._dynamicmessage == null))
            {
                this._dynamicmessage = new Messaging.DynamicMessage();
            }
            return this._dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Has no required fields of its own; it builds a path for each nested object that is
        /// present and lets that object throw. Each credit gets its index in the path: with prefix
        /// "/Track" the first credit receives "/Track[0]/Credits" and the import date receives
        /// "/Track/ImportDateTag". Null nested objects and the dynamic message are not checked.
        /// </summary>
        public void Validate(string prefix)
        {
            int cii_Credits = 0;
            System.Collections.Generic.IEnumerator<Eldelin.Msg.Metadata.Credit> cienumerator_Credits = this._Credits.GetEnumerator();
            while (cienumerator_Credits.MoveNext())
            {
                cienumerator_Credits.Current.Validate((prefix + ("[" 
                                + (cii_Credits + ("]/Credits" 
                                + "")))));
                // Counts credits in list order starting at 0, so the index in the path matches the
                // element's position in Credits.
                cii_Credits = (cii_Credits + 1);
            }
            if ((this._ImportDateTag != null))
            {
                this._ImportDateTag.Validate((prefix + "/ImportDateTag"));
            }
            if ((this._ReplayGainData != null))
            {
                this._ReplayGainData.Validate((prefix + "/ReplayGainData"));
            }
            if ((this._PerformanceStartDate != null))
            {
                this._PerformanceStartDate.Validate((prefix + "/PerformanceStartDate"));
            }
            if ((this._PerformanceEndDate != null))
            {
                this._PerformanceEndDate.Validate((prefix + "/PerformanceEndDate"));
            }
        }

        /// <summary>
        /// Restores the constructor state. Both lists are emptied in place, so a list obtained
        /// earlier from Credits or UserTags stays the same object and now reads as empty. Nested
        /// objects and the dynamic message are dropped rather than cleared.
        /// </summary>
        public void Clear()
        {
            _Title = null;
            _IsTitleReal = default(System.Nullable<bool>);
            _MediaNumber = default(System.Nullable<int>);
            _TrackNumber = default(System.Nullable<int>);
            _Credits.Clear();
            _MQASampleRate = default(System.Nullable<int>);
            _WorkTag = null;
            _PartTag = null;
            _SectionTag = null;
            _WorkIdTag = null;
            _ImportDateTag = null;
            _ReplayGainData = null;
            _PerformanceStartDate = null;
            _PerformanceEndDate = null;
            _PerformanceLocation = null;
            _IsLive = default(System.Nullable<bool>);
            _Lyrics = null;
            _LRC = null;
            _UserTags.Clear();
            _dynamicmessage = null;
        }

        /// <summary>
        /// Holds the instance behind Empty; the private constructor stops the holder itself from
        /// being instantiated, and the field is created once by the class's static initialisation.
        /// </summary>
        internal class Singleton
        {
            private Singleton() { }
            public static LocalTrackMetadata Instance = new LocalTrackMetadata();
        }
    }
}
