/*
 * Holds one message of per-track override values, where most scalar fields are nullable and null
 * means the field is absent. Values arrive through the typed properties, or by name through
 * SetField for scalars and array elements and MakeObjectField for nested objects. Names those two
 * methods do not recognise go into a DynamicMessage that is created on first use, so those fields
 * still travel through Clone, Serialize and Clear. Serialize writes TrackId, then the non-null
 * fields and every array in a fixed order, then any unrecognised fields. Validate requires only
 * that TrackId was assigned, which a bit flag set by its setter records, and then checks the
 * nested date and credit objects.
 */
namespace MusicDb
{
    #region TrackOverlay message

    using Messaging;
    using Eldelin.Msg.Common;
    using Eldelin.Msg.Metadata;
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// The by-name methods below (SetField, MakeObjectField, Serialize, Validate, Clear) let code
    /// that knows only field names build, write, check and reset the message, and Clone gives a
    /// copy that shares no mutable nested objects with the source.
    /// </summary>
    public class TrackOverlay : IMessage, ICloneable
    {
        /// <summary>
        /// A new message has every nullable field null, the three lists empty and bit 0 of
        /// _setFlag0 clear, so Validate throws until TrackId is assigned.
        /// </summary>
        public TrackOverlay () {}
    
        /// <summary>
        /// Every call returns the same instance, held by the nested Singleton class. It is a
        /// default-constructed message, so its TrackId flag is clear and Validate on it throws
        /// FormatException.
        /// </summary>
        public static TrackOverlay Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }
    
        public string MessageTypeName
        {
            get
            {
                // GetType() gives the runtime type, so an instance of a derived class reports that
                // class's full name, not this one.
                return this.GetType().FullName;
            }
        }
        /// <summary>
        /// Holds the instance that Empty returns. The private constructor stops this helper from
        /// being created; only its static field is used.
        /// </summary>
        internal class Singleton
        {
            private Singleton() {}
            public static TrackOverlay Instance = new TrackOverlay();
        }
    

        /// <summary>
        /// Bit 0 (value 1) records that TrackId was assigned through its setter; no other bit is
        /// used. Assigning default(Sooid) still sets it, so the flag tracks assignment, not value.
        /// Validate tests it and Clear zeroes it.
        /// </summary>
        private uint _setFlag0;
#pragma warning disable 0414
        /// <summary>
        /// Holds the fields whose names SetField or MakeObjectField do not match. It stays null
        /// until the first such field arrives, which is why Clone, Serialize and the fallbacks in
        /// both by-name methods check for null before using it.
        /// </summary>
        private DynamicMessage _dynamicmessage;
#pragma warning restore 0414

        /// <summary>
        /// The only non-nullable field. Serialize writes it even if it was never assigned, and
        /// Validate is what rejects a message whose TrackId was never set.
        /// </summary>
        public Sooid TrackId
        {
            get
            {
                return _TrackId;
            }
            set
            {
                // This setter is the only place that sets bit 0. Writing _TrackId directly, as
                // Clear does, leaves the message counted as missing TrackId.
                this._TrackId = value;
                _setFlag0 |= 1;
            }
        }
        private Sooid _TrackId;

        /// <summary>
        /// Like the other nullable properties below, null means absent. Serialize skips the field
        /// when it is null, and SetField always stores a non-null value here.
        /// </summary>
        public long? Timestamp
        {
            get
            {
                return _Timestamp;
            }
            set
            {
                _Timestamp = value;
            }
        }
        private long? _Timestamp;

        public Guid? ClumpIdOverride
        {
            get
            {
                return _ClumpIdOverride;
            }
            set
            {
                _ClumpIdOverride = value;
            }
        }
        private Guid? _ClumpIdOverride;

        /// <summary>
        /// Stored and written independently of MetadataTrackId. Nothing in this class makes the two
        /// exclusive or reads one when handling the other.
        /// </summary>
        public bool? ClearBaseMetadataTrackId
        {
            get
            {
                return _ClearBaseMetadataTrackId;
            }
            set
            {
                _ClearBaseMetadataTrackId = value;
            }
        }
        private bool? _ClearBaseMetadataTrackId;

        public Sooid? MetadataTrackId
        {
            get
            {
                return _MetadataTrackId;
            }
            set
            {
                _MetadataTrackId = value;
            }
        }
        private Sooid? _MetadataTrackId;

        public bool? ClearBasePerformanceId
        {
            get
            {
                return _ClearBasePerformanceId;
            }
            set
            {
                _ClearBasePerformanceId = value;
            }
        }
        private bool? _ClearBasePerformanceId;

        public Sooid? PerformanceId
        {
            get
            {
                return _PerformanceId;
            }
            set
            {
                _PerformanceId = value;
            }
        }
        private Sooid? _PerformanceId;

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
        private string _Title;

        /// <summary>
        /// Kept apart from Title. Each of the PreferLocal flags is only stored, copied and written
        /// here, and none of them changes how another field is handled.
        /// </summary>
        public bool? PreferLocalTitle
        {
            get
            {
                return _PreferLocalTitle;
            }
            set
            {
                _PreferLocalTitle = value;
            }
        }
        private bool? _PreferLocalTitle;

        public bool? PreferLocalTrackNumber
        {
            get
            {
                return _PreferLocalTrackNumber;
            }
            set
            {
                _PreferLocalTrackNumber = value;
            }
        }
        private bool? _PreferLocalTrackNumber;

        public int? TrackNumber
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
        private int? _TrackNumber;

        public bool? PreferLocalMediaNumber
        {
            get
            {
                return _PreferLocalMediaNumber;
            }
            set
            {
                _PreferLocalMediaNumber = value;
            }
        }
        private bool? _PreferLocalMediaNumber;

        public int? MediaNumber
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
        private int? _MediaNumber;

        /// <summary>
        /// A reference type, so null means absent. Clone copies it with its own Clone, and
        /// MakeObjectField replaces it with a fresh empty object.
        /// </summary>
        public Eldelin.Msg.Common.DateTime ImportDate
        {
            get
            {
                return _ImportDate;
            }
            set
            {
                _ImportDate = value;
            }
        }
        private Eldelin.Msg.Common.DateTime _ImportDate;

        public bool? ClearBaseIsPick
        {
            get
            {
                return _ClearBaseIsPick;
            }
            set
            {
                _ClearBaseIsPick = value;
            }
        }
        private bool? _ClearBaseIsPick;

        public bool? IsPick
        {
            get
            {
                return _IsPick;
            }
            set
            {
                _IsPick = value;
            }
        }
        private bool? _IsPick;

        public bool? ClearBaseContainsExplicitContent
        {
            get
            {
                return _ClearBaseContainsExplicitContent;
            }
            set
            {
                _ClearBaseContainsExplicitContent = value;
            }
        }
        private bool? _ClearBaseContainsExplicitContent;

        public bool? ContainsExplicitContent
        {
            get
            {
                return _ContainsExplicitContent;
            }
            set
            {
                _ContainsExplicitContent = value;
            }
        }
        private bool? _ContainsExplicitContent;

        public bool? ClearBaseIsLive
        {
            get
            {
                return _ClearBaseIsLive;
            }
            set
            {
                _ClearBaseIsLive = value;
            }
        }
        private bool? _ClearBaseIsLive;

        public bool? IsLive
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
        private bool? _IsLive;

        public bool? PreferLocalIsLive
        {
            get
            {
                return _PreferLocalIsLive;
            }
            set
            {
                _PreferLocalIsLive = value;
            }
        }
        private bool? _PreferLocalIsLive;

        /// <summary>
        /// The getter returns the live list, so callers add in place, as Clone does. The setter
        /// copies the given sequence into a new list, so later changes to the caller's list are not
        /// seen. Passing null makes the List constructor throw ArgumentNullException.
        /// </summary>
        public IList<string> Tags
        {
            get
            {
                return _Tags;
            }
            set
            {
                _Tags = new List<string>(value);
            }
        }
        private List<string> _Tags = new List<string>();

        public bool? ClearBaseCredits
        {
            get
            {
                return _ClearBaseCredits;
            }
            set
            {
                _ClearBaseCredits = value;
            }
        }
        private bool? _ClearBaseCredits;

        /// <summary>
        /// The setter copies the Credit references into a new list but shares the Credit objects
        /// themselves. Only Clone makes separate Credit objects.
        /// </summary>
        public IList<Eldelin.Msg.Metadata.Credit> AddCredits
        {
            get
            {
                return _AddCredits;
            }
            set
            {
                _AddCredits = new List<Eldelin.Msg.Metadata.Credit>(value);
            }
        }
        private List<Credit> _AddCredits = new List<Credit>();

        /// <summary>
        /// AddCredits and RemoveCredits may both hold entries at once. Nothing here checks whether
        /// the same credit appears in both lists.
        /// </summary>
        public IList<Eldelin.Msg.Metadata.Credit> RemoveCredits
        {
            get
            {
                return _RemoveCredits;
            }
            set
            {
                _RemoveCredits = new List<Eldelin.Msg.Metadata.Credit>(value);
            }
        }
        private List<Credit> _RemoveCredits = new List<Credit>();

        public bool? ClearBaseLyrics
        {
            get
            {
                return _ClearBaseLyrics;
            }
            set
            {
                _ClearBaseLyrics = value;
            }
        }
        private bool? _ClearBaseLyrics;

        public bool? PreferLocalLyrics
        {
            get
            {
                return _PreferLocalLyrics;
            }
            set
            {
                _PreferLocalLyrics = value;
            }
        }
        private bool? _PreferLocalLyrics;

        public bool? ClearBaseLRC
        {
            get
            {
                return _ClearBaseLRC;
            }
            set
            {
                _ClearBaseLRC = value;
            }
        }
        private bool? _ClearBaseLRC;

        public bool? PreferLocalLRC
        {
            get
            {
                return _PreferLocalLRC;
            }
            set
            {
                _PreferLocalLRC = value;
            }
        }
        private bool? _PreferLocalLRC;

        public bool? ClearBasePerformanceLocation
        {
            get
            {
                return _ClearBasePerformanceLocation;
            }
            set
            {
                _ClearBasePerformanceLocation = value;
            }
        }
        private bool? _ClearBasePerformanceLocation;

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
        private string _PerformanceLocation;

        public bool? PreferLocalPerformanceLocation
        {
            get
            {
                return _PreferLocalPerformanceLocation;
            }
            set
            {
                _PreferLocalPerformanceLocation = value;
            }
        }
        private bool? _PreferLocalPerformanceLocation;

        public bool? ClearBasePerformanceStartDate
        {
            get
            {
                return _ClearBasePerformanceStartDate;
            }
            set
            {
                _ClearBasePerformanceStartDate = value;
            }
        }
        private bool? _ClearBasePerformanceStartDate;

        /// <summary>
        /// Nothing in this class compares PerformanceStartDate with PerformanceEndDate; each one is
        /// set, copied, written and validated on its own.
        /// </summary>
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
        private Eldelin.Msg.Common.DateTime _PerformanceStartDate;

        public bool? PreferLocalPerformanceStartDate
        {
            get
            {
                return _PreferLocalPerformanceStartDate;
            }
            set
            {
                _PreferLocalPerformanceStartDate = value;
            }
        }
        private bool? _PreferLocalPerformanceStartDate;

        public bool? ClearBasePerformanceEndDate
        {
            get
            {
                return _ClearBasePerformanceEndDate;
            }
            set
            {
                _ClearBasePerformanceEndDate = value;
            }
        }
        private bool? _ClearBasePerformanceEndDate;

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
        private Eldelin.Msg.Common.DateTime _PerformanceEndDate;

        public bool? PreferLocalPerformanceEndDate
        {
            get
            {
                return _PreferLocalPerformanceEndDate;
            }
            set
            {
                _PreferLocalPerformanceEndDate = value;
            }
        }
        private bool? _PreferLocalPerformanceEndDate;

        public bool? IsUserHidden
        {
            get
            {
                return _IsUserHidden;
            }
            set
            {
                _IsUserHidden = value;
            }
        }
        private bool? _IsUserHidden;

        /// <summary>
        /// The formatting is done by StringMessageWriter.MessageToStringForLog, which is given the
        /// whole message.
        /// </summary>
        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Sets one field by its serialized name, switching first on the first character and then
        /// on the full name. A name that matches no case drops to the DynamicMessage at the end.
        /// For example, "TrackNumber" goes through 'T' and then its own case, while "Tempo" enters
        /// 'T', matches nothing, breaks out and is stored dynamically. Array names such as "Tags"
        /// append one element per call and never replace the list.
        /// </summary>
        public void SetField(string name, object value)
        {
            // The name must be non-empty. An empty string makes the indexer throw
            // IndexOutOfRangeException, and a null name throws NullReferenceException before any
            // field changes.
            switch (name[0])
            {
            case 'T':
                switch (name)
                {
                case "TrackId":
                    {
                        // Each cast unboxes, so the object must box exactly the cast type. A null
                        // value for a value-type field throws NullReferenceException, and a value
                        // of the wrong type throws InvalidCastException.
                        Sooid casttemp = (Sooid) value;
                        this.TrackId = casttemp;
                        return;
                    }
                case "Timestamp":
                    {
                        // A boxed int for Timestamp would throw InvalidCastException, since only a
                        // boxed long unboxes to long. The result is always non-null, so this path
                        // cannot set Timestamp back to null; use the property or Clear for that.
                        long? casttemp = (long) value;
                        this.Timestamp = casttemp;
                        return;
                    }
                case "Title":
                    {
                        string casttemp = (string) value;
                        this.Title = casttemp;
                        return;
                    }
                case "TrackNumber":
                    {
                        int? casttemp = (int) value;
                        this.TrackNumber = casttemp;
                        return;
                    }
                // Each call appends one string and the list is not cleared first. Three calls with
                // "a", "b" and "c" give Tags = [a, b, c], and reading the same message again into
                // the same object adds to what is already there.
                case "Tags":
                    {
                        string casttemp = (string) value;
                        _Tags.Add(casttemp);
                        return;
                    }

                }
                // Reached when the first letter matched but the full name did not. Control leaves
                // the outer switch and goes to the dynamic fallback, not to an error.
                break;
            case 'C':
                switch (name)
                {
                case "ClumpIdOverride":
                    {
                        // The value must be a boxed Guid. The plain Guid is then converted to
                        // Guid? on assignment, so ClumpIdOverride ends up non-null.
                        Guid casttemp = (Guid) value;
                        this.ClumpIdOverride = casttemp;
                        return;
                    }
                case "ClearBaseMetadataTrackId":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseMetadataTrackId = casttemp;
                        return;
                    }
                case "ClearBasePerformanceId":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBasePerformanceId = casttemp;
                        return;
                    }
                case "ClearBaseIsPick":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseIsPick = casttemp;
                        return;
                    }
                case "ClearBaseContainsExplicitContent":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseContainsExplicitContent = casttemp;
                        return;
                    }
                case "ContainsExplicitContent":
                    {
                        bool? casttemp = (bool) value;
                        this.ContainsExplicitContent = casttemp;
                        return;
                    }
                case "ClearBaseIsLive":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseIsLive = casttemp;
                        return;
                    }
                case "ClearBaseCredits":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseCredits = casttemp;
                        return;
                    }
                case "ClearBaseLyrics":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseLyrics = casttemp;
                        return;
                    }
                case "ClearBaseLRC":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBaseLRC = casttemp;
                        return;
                    }
                case "ClearBasePerformanceLocation":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBasePerformanceLocation = casttemp;
                        return;
                    }
                case "ClearBasePerformanceStartDate":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBasePerformanceStartDate = casttemp;
                        return;
                    }
                case "ClearBasePerformanceEndDate":
                    {
                        bool? casttemp = (bool) value;
                        this.ClearBasePerformanceEndDate = casttemp;
                        return;
                    }

                }
                break;
            case 'M':
                switch (name)
                {
                case "MetadataTrackId":
                    {
                        // Unboxing to plain Sooid also accepts a boxed Sooid? that has a value,
                        // because boxing a nullable with a value boxes the underlying struct. A
                        // null value throws.
                        Sooid? casttemp = (Sooid) value;
                        this.MetadataTrackId = casttemp;
                        return;
                    }
                case "MediaNumber":
                    {
                        int? casttemp = (int) value;
                        this.MediaNumber = casttemp;
                        return;
                    }

                }
                break;
            case 'P':
                switch (name)
                {
                case "PerformanceId":
                    {
                        Sooid? casttemp = (Sooid) value;
                        this.PerformanceId = casttemp;
                        return;
                    }
                case "PreferLocalTitle":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalTitle = casttemp;
                        return;
                    }
                case "PreferLocalTrackNumber":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalTrackNumber = casttemp;
                        return;
                    }
                case "PreferLocalMediaNumber":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalMediaNumber = casttemp;
                        return;
                    }
                case "PreferLocalIsLive":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalIsLive = casttemp;
                        return;
                    }
                case "PreferLocalLyrics":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalLyrics = casttemp;
                        return;
                    }
                case "PreferLocalLRC":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalLRC = casttemp;
                        return;
                    }
                case "PerformanceLocation":
                    {
                        string casttemp = (string) value;
                        this.PerformanceLocation = casttemp;
                        return;
                    }
                case "PreferLocalPerformanceLocation":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalPerformanceLocation = casttemp;
                        return;
                    }
                case "PerformanceStartDate":
                    {
                        // Stores the given object itself, without copying, so later changes to it
                        // show in this message. MakeObjectField is the path that creates a fresh,
                        // empty date.
                        Eldelin.Msg.Common.DateTime casttemp = (Eldelin.Msg.Common.DateTime) value;
                        this.PerformanceStartDate = casttemp;
                        return;
                    }
                case "PreferLocalPerformanceStartDate":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalPerformanceStartDate = casttemp;
                        return;
                    }
                case "PerformanceEndDate":
                    {
                        Eldelin.Msg.Common.DateTime casttemp = (Eldelin.Msg.Common.DateTime) value;
                        this.PerformanceEndDate = casttemp;
                        return;
                    }
                case "PreferLocalPerformanceEndDate":
                    {
                        bool? casttemp = (bool) value;
                        this.PreferLocalPerformanceEndDate = casttemp;
                        return;
                    }

                }
                break;
            case 'I':
                switch (name)
                {
                case "ImportDate":
                    {
                        // The object is stored as given, not validated here. Validate later checks
                        // it under the path prefix + "/ImportDate".
                        Eldelin.Msg.Common.DateTime casttemp = (Eldelin.Msg.Common.DateTime) value;
                        this.ImportDate = casttemp;
                        return;
                    }
                case "IsPick":
                    {
                        bool? casttemp = (bool) value;
                        this.IsPick = casttemp;
                        return;
                    }
                case "IsLive":
                    {
                        bool? casttemp = (bool) value;
                        this.IsLive = casttemp;
                        return;
                    }
                case "IsUserHidden":
                    {
                        bool? casttemp = (bool) value;
                        this.IsUserHidden = casttemp;
                        return;
                    }

                }
                break;
            case 'A':
                switch (name)
                {
                // Appends a reference to a Credit that already exists.
                // MakeObjectField("AddCredits") instead appends a new empty credit for a reader to
                // fill.
                case "AddCredits":
                    {
                        Eldelin.Msg.Metadata.Credit casttemp = (Eldelin.Msg.Metadata.Credit) value;
                        _AddCredits.Add(casttemp);
                        return;
                    }

                }
                break;
            case 'R':
                switch (name)
                {
                case "RemoveCredits":
                    {
                        // Behaves like AddCredits but appends to _RemoveCredits. The two lists
                        // share no storage.
                        Eldelin.Msg.Metadata.Credit casttemp = (Eldelin.Msg.Metadata.Credit) value;
                        _RemoveCredits.Add(casttemp);
                        return;
                    }

                }
                break;
            }
            // Any name that no case handled lands here, including one whose first letter matched.
            // The DynamicMessage is created only at this point, so messages made only of known
            // fields never allocate one.
            if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Returns a copy with its own nested objects. Scalars and strings are assigned, while the
        /// dates, each Credit and the DynamicMessage are cloned. The Tags strings are copied into
        /// the new message's own list.
        /// </summary>
        public object Clone()
        {
            var msg = new TrackOverlay ();
            // Goes through the setter, so the copy's bit 0 is set by this line, not copied from
            // the source's _setFlag0.
            msg.TrackId = this.TrackId;
            msg.Timestamp = this.Timestamp;
            msg.ClumpIdOverride = this.ClumpIdOverride;
            msg.ClearBaseMetadataTrackId = this.ClearBaseMetadataTrackId;
            msg.MetadataTrackId = this.MetadataTrackId;
            msg.ClearBasePerformanceId = this.ClearBasePerformanceId;
            msg.PerformanceId = this.PerformanceId;
            msg.Title = this.Title;
            msg.PreferLocalTitle = this.PreferLocalTitle;
            msg.PreferLocalTrackNumber = this.PreferLocalTrackNumber;
            msg.TrackNumber = this.TrackNumber;
            msg.PreferLocalMediaNumber = this.PreferLocalMediaNumber;
            msg.MediaNumber = this.MediaNumber;
            // Tests the field before calling Clone, which would throw on null. An absent date
            // therefore stays null in the copy.
            if (_ImportDate != null) msg.ImportDate = (Eldelin.Msg.Common.DateTime) this.ImportDate.Clone();
            msg.ClearBaseIsPick = this.ClearBaseIsPick;
            msg.IsPick = this.IsPick;
            msg.ClearBaseContainsExplicitContent = this.ClearBaseContainsExplicitContent;
            msg.ContainsExplicitContent = this.ContainsExplicitContent;
            msg.ClearBaseIsLive = this.ClearBaseIsLive;
            msg.IsLive = this.IsLive;
            msg.PreferLocalIsLive = this.PreferLocalIsLive;
            // Adds to the list the new message created for itself, so the two messages never share
            // a Tags list. Strings cannot change, so copying their references is enough.
            foreach (var val in _Tags)
            {
                msg.Tags.Add(val);
            }
            msg.ClearBaseCredits = this.ClearBaseCredits;
            // Each Credit is cloned, so changing a credit in the copy leaves the source unchanged.
            // The order of the credits is kept.
            foreach (var val in _AddCredits)
            {
                msg.AddCredits.Add((Eldelin.Msg.Metadata.Credit) val.Clone());
            }
            foreach (var val in _RemoveCredits)
            {
                msg.RemoveCredits.Add((Eldelin.Msg.Metadata.Credit) val.Clone());
            }
            msg.ClearBaseLyrics = this.ClearBaseLyrics;
            msg.PreferLocalLyrics = this.PreferLocalLyrics;
            msg.ClearBaseLRC = this.ClearBaseLRC;
            msg.PreferLocalLRC = this.PreferLocalLRC;
            msg.ClearBasePerformanceLocation = this.ClearBasePerformanceLocation;
            msg.PerformanceLocation = this.PerformanceLocation;
            msg.PreferLocalPerformanceLocation = this.PreferLocalPerformanceLocation;
            msg.ClearBasePerformanceStartDate = this.ClearBasePerformanceStartDate;
            if (_PerformanceStartDate != null) msg.PerformanceStartDate = (Eldelin.Msg.Common.DateTime) this.PerformanceStartDate.Clone();
            msg.PreferLocalPerformanceStartDate = this.PreferLocalPerformanceStartDate;
            msg.ClearBasePerformanceEndDate = this.ClearBasePerformanceEndDate;
            if (_PerformanceEndDate != null) msg.PerformanceEndDate = (Eldelin.Msg.Common.DateTime) this.PerformanceEndDate.Clone();
            msg.PreferLocalPerformanceEndDate = this.PreferLocalPerformanceEndDate;
            msg.IsUserHidden = this.IsUserHidden;
            // Fields with unrecognised names travel with the copy; without this they would be lost
            // on Clone.
            if (_dynamicmessage != null) msg._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone();
            return msg;
        }

        /// <summary>
        /// Writes the fields in declaration order, using WriteField for scalars and WriteObject for
        /// nested messages. Nullable fields that are null are skipped. The three arrays are always
        /// written, and unrecognised fields come last.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            // Written unconditionally, so a message whose TrackId was never set still emits
            // default(Sooid) here. Call Validate first to reject that case.
            writer.WriteField("TrackId", this.TrackId);
            if (this.Timestamp != null)
            {
                writer.WriteField("Timestamp", this.Timestamp.Value);
            }
            if (this.ClumpIdOverride != null)
            {
                writer.WriteField("ClumpIdOverride", this.ClumpIdOverride.Value);
            }
            if (this.ClearBaseMetadataTrackId != null)
            {
                writer.WriteField("ClearBaseMetadataTrackId", this.ClearBaseMetadataTrackId.Value);
            }
            if (this.MetadataTrackId != null)
            {
                writer.WriteField("MetadataTrackId", this.MetadataTrackId.Value);
            }
            if (this.ClearBasePerformanceId != null)
            {
                writer.WriteField("ClearBasePerformanceId", this.ClearBasePerformanceId.Value);
            }
            if (this.PerformanceId != null)
            {
                writer.WriteField("PerformanceId", this.PerformanceId.Value);
            }
            if (this.Title != null)
            {
                writer.WriteField("Title", this.Title);
            }
            if (this.PreferLocalTitle != null)
            {
                writer.WriteField("PreferLocalTitle", this.PreferLocalTitle.Value);
            }
            if (this.PreferLocalTrackNumber != null)
            {
                writer.WriteField("PreferLocalTrackNumber", this.PreferLocalTrackNumber.Value);
            }
            if (this.TrackNumber != null)
            {
                writer.WriteField("TrackNumber", this.TrackNumber.Value);
            }
            if (this.PreferLocalMediaNumber != null)
            {
                writer.WriteField("PreferLocalMediaNumber", this.PreferLocalMediaNumber.Value);
            }
            if (this.MediaNumber != null)
            {
                writer.WriteField("MediaNumber", this.MediaNumber.Value);
            }
            // Nested objects go through WriteObject rather than WriteField. The null test on the
            // field keeps absent dates out of the output.
            if (_ImportDate != null)
            {
                writer.WriteObject("ImportDate", this._ImportDate);
            }
            if (this.ClearBaseIsPick != null)
            {
                writer.WriteField("ClearBaseIsPick", this.ClearBaseIsPick.Value);
            }
            if (this.IsPick != null)
            {
                writer.WriteField("IsPick", this.IsPick.Value);
            }
            if (this.ClearBaseContainsExplicitContent != null)
            {
                writer.WriteField("ClearBaseContainsExplicitContent", this.ClearBaseContainsExplicitContent.Value);
            }
            if (this.ContainsExplicitContent != null)
            {
                writer.WriteField("ContainsExplicitContent", this.ContainsExplicitContent.Value);
            }
            if (this.ClearBaseIsLive != null)
            {
                writer.WriteField("ClearBaseIsLive", this.ClearBaseIsLive.Value);
            }
            if (this.IsLive != null)
            {
                writer.WriteField("IsLive", this.IsLive.Value);
            }
            if (this.PreferLocalIsLive != null)
            {
                writer.WriteField("PreferLocalIsLive", this.PreferLocalIsLive.Value);
            }
            // Every array is wrapped in BeginArray and EndArray even when it is empty, so the
            // output shows an empty array rather than a missing one. Each element is written under
            // the array's own name.
            writer.BeginArray("Tags");
            foreach (var val in _Tags)
            {
                writer.WriteField("Tags", val);
            }
            writer.EndArray("Tags");
            if (this.ClearBaseCredits != null)
            {
                writer.WriteField("ClearBaseCredits", this.ClearBaseCredits.Value);
            }
            // Each credit goes out through WriteObject under "AddCredits", in list order, between
            // the array's begin and end markers.
            writer.BeginArray("AddCredits");
            foreach (var val in _AddCredits)
            {
                writer.WriteObject("AddCredits", val);
            }
            writer.EndArray("AddCredits");
            writer.BeginArray("RemoveCredits");
            foreach (var val in _RemoveCredits)
            {
                writer.WriteObject("RemoveCredits", val);
            }
            writer.EndArray("RemoveCredits");
            if (this.ClearBaseLyrics != null)
            {
                writer.WriteField("ClearBaseLyrics", this.ClearBaseLyrics.Value);
            }
            if (this.PreferLocalLyrics != null)
            {
                writer.WriteField("PreferLocalLyrics", this.PreferLocalLyrics.Value);
            }
            if (this.ClearBaseLRC != null)
            {
                writer.WriteField("ClearBaseLRC", this.ClearBaseLRC.Value);
            }
            if (this.PreferLocalLRC != null)
            {
                writer.WriteField("PreferLocalLRC", this.PreferLocalLRC.Value);
            }
            if (this.ClearBasePerformanceLocation != null)
            {
                writer.WriteField("ClearBasePerformanceLocation", this.ClearBasePerformanceLocation.Value);
            }
            if (this.PerformanceLocation != null)
            {
                writer.WriteField("PerformanceLocation", this.PerformanceLocation);
            }
            if (this.PreferLocalPerformanceLocation != null)
            {
                writer.WriteField("PreferLocalPerformanceLocation", this.PreferLocalPerformanceLocation.Value);
            }
            if (this.ClearBasePerformanceStartDate != null)
            {
                writer.WriteField("ClearBasePerformanceStartDate", this.ClearBasePerformanceStartDate.Value);
            }
            if (_PerformanceStartDate != null)
            {
                writer.WriteObject("PerformanceStartDate", this._PerformanceStartDate);
            }
            if (this.PreferLocalPerformanceStartDate != null)
            {
                writer.WriteField("PreferLocalPerformanceStartDate", this.PreferLocalPerformanceStartDate.Value);
            }
            if (this.ClearBasePerformanceEndDate != null)
            {
                writer.WriteField("ClearBasePerformanceEndDate", this.ClearBasePerformanceEndDate.Value);
            }
            if (_PerformanceEndDate != null)
            {
                writer.WriteObject("PerformanceEndDate", this._PerformanceEndDate);
            }
            if (this.PreferLocalPerformanceEndDate != null)
            {
                writer.WriteField("PreferLocalPerformanceEndDate", this.PreferLocalPerformanceEndDate.Value);
            }
            if (this.IsUserHidden != null)
            {
                writer.WriteField("IsUserHidden", this.IsUserHidden.Value);
            }
            // Unrecognised fields are written after all the known ones, so their position in the
            // output does not depend on when they were received.
            if (_dynamicmessage != null) _dynamicmessage.Serialize(writer);
        }

        /// <summary>
        /// Creates an empty nested object for the named field, attaches it to this message and
        /// returns it so the caller can fill it in place. Single-object names replace the current
        /// value, and array names append. For example, two calls with "AddCredits" give a list of
        /// two new credits.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            switch (name)
            {
            // Any ImportDate already held is dropped, not merged. A second call returns a new
            // empty object and the earlier values are lost.
            case "ImportDate":
                    _ImportDate = new Eldelin.Msg.Common.DateTime ();
                    return _ImportDate;
            // Appends before returning, so the credit is already in _AddCredits at its final
            // position while the caller fills it.
            case "AddCredits":
                    Eldelin.Msg.Metadata.Credit casttemp0 = new Eldelin.Msg.Metadata.Credit ();
                    _AddCredits.Add(casttemp0);
                    return casttemp0;
            case "RemoveCredits":
                    Eldelin.Msg.Metadata.Credit casttemp1 = new Eldelin.Msg.Metadata.Credit ();
                    _RemoveCredits.Add(casttemp1);
                    return casttemp1;
            case "PerformanceStartDate":
                    _PerformanceStartDate = new Eldelin.Msg.Common.DateTime ();
                    return _PerformanceStartDate;
            case "PerformanceEndDate":
                    _PerformanceEndDate = new Eldelin.Msg.Common.DateTime ();
                    return _PerformanceEndDate;

            }
            // Unrecognised object names are handed to the DynamicMessage, which is created here if
            // needed, so the caller always gets an object back.
            if (_dynamicmessage == null) _dynamicmessage = new DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Throws FormatException if TrackId was never assigned, then validates each nested date
        /// and credit under a path built from prefix. Every other field may be absent.
        /// </summary>
        public void Validate(string prefix)
        {
            // Tests the assignment flag, not the value of TrackId, so a TrackId explicitly set to
            // its default still passes.
            if ((_setFlag0 & 0x1) == 0)
            {
                throw new System.FormatException(String.Format("Non-nullable field {0}/{1} is missing", prefix, "TrackId"));
            }
            if (_ImportDate != null)
            {
                _ImportDate.Validate(prefix + "/ImportDate");
            }
            // The path puts the index before the field name. With prefix "root", the second
            // AddCredits entry is checked as "root[1]/AddCredits".
            int arraycounter0 = 0;
            foreach (var val in _AddCredits)
            {
                val.Validate(prefix + "[" + arraycounter0.ToString() + "]/AddCredits");
                arraycounter0++;
            }
            // Resetting the counter makes RemoveCredits count from zero, so its first entry is
            // "root[0]/RemoveCredits" whatever AddCredits held.
            arraycounter0 = 0;
            foreach (var val in _RemoveCredits)
            {
                val.Validate(prefix + "[" + arraycounter0.ToString() + "]/RemoveCredits");
                arraycounter0++;
            }
            // Absent dates are skipped, so a null PerformanceStartDate or PerformanceEndDate is
            // allowed.
            if (_PerformanceStartDate != null)
            {
                _PerformanceStartDate.Validate(prefix + "/PerformanceStartDate");
            }
            if (_PerformanceEndDate != null)
            {
                _PerformanceEndDate.Validate(prefix + "/PerformanceEndDate");
            }
        }

        /// <summary>
        /// Returns the message to the state of a new instance, ready for reuse. The list objects
        /// are kept but emptied, so a reference taken earlier from Tags, AddCredits or
        /// RemoveCredits sees the empty list afterwards.
        /// </summary>
        public void Clear()
        {
            // Writes the field directly rather than through the setter, so the flag is not set
            // here. _setFlag0 is then zeroed further down.
            _TrackId = default(Sooid);
            _Timestamp = default(long?);
            _ClumpIdOverride = default(Guid?);
            _ClearBaseMetadataTrackId = default(bool?);
            _MetadataTrackId = default(Sooid?);
            _ClearBasePerformanceId = default(bool?);
            _PerformanceId = default(Sooid?);
            _Title = null;
            _PreferLocalTitle = default(bool?);
            _PreferLocalTrackNumber = default(bool?);
            _TrackNumber = default(int?);
            _PreferLocalMediaNumber = default(bool?);
            _MediaNumber = default(int?);
            // Setting the nested dates to null makes them absent, so Serialize, Clone and Validate
            // skip them until they are set again.
            _ImportDate = null;
            _ClearBaseIsPick = default(bool?);
            _IsPick = default(bool?);
            _ClearBaseContainsExplicitContent = default(bool?);
            _ContainsExplicitContent = default(bool?);
            _ClearBaseIsLive = default(bool?);
            _IsLive = default(bool?);
            _PreferLocalIsLive = default(bool?);
            // Emptied in place rather than replaced, so the field never becomes null, which the
            // SetField, Clone and Serialize paths rely on when they use it without a check.
            _Tags.Clear();
            _ClearBaseCredits = default(bool?);
            _AddCredits.Clear();
            _RemoveCredits.Clear();
            _ClearBaseLyrics = default(bool?);
            _PreferLocalLyrics = default(bool?);
            _ClearBaseLRC = default(bool?);
            _PreferLocalLRC = default(bool?);
            _ClearBasePerformanceLocation = default(bool?);
            _PerformanceLocation = null;
            _PreferLocalPerformanceLocation = default(bool?);
            _ClearBasePerformanceStartDate = default(bool?);
            _PerformanceStartDate = null;
            _PreferLocalPerformanceStartDate = default(bool?);
            _ClearBasePerformanceEndDate = default(bool?);
            _PerformanceEndDate = null;
            _PreferLocalPerformanceEndDate = default(bool?);
            _IsUserHidden = default(bool?);
            // Once the flag is cleared, Validate throws for TrackId until the setter runs again.
            _setFlag0 = 0;
            // Drops every unrecognised field. The next unknown name creates a new DynamicMessage.
            _dynamicmessage = null;
        }
    }

    #endregion
}
