/*
 * Represents one track as a message with two required ids, a required nested MediaFile, and
 * optional metadata held as nullable values or a nullable array. Values arrive by name through
 * SetField, or through MakeObjectField for the MediaFile. They go out through Serialize, which
 * skips optional fields that hold no value. The required ids are tracked in the _setFlag0 bit
 * mask, and Validate checks them before it validates the MediaFile under a "/MediaFile" path.
 * Unrecognised names are kept in a lazily created DynamicMessage, which is cloned and serialized
 * along with the track.
 */
using Messaging;
using System;
namespace Eldelin.Msg.Music.Dump
{
    public class Track : IMessage, System.ICloneable
    {
        internal class Singleton
        {
            private Singleton()
            {
            }
            /// <summary>
            /// The shared instance returned by Empty; every caller gets the same mutable object.
            /// </summary>
            public static Track Instance = new Track();
        }
        /// <summary>
        /// Extra fields with unrecognised names; null until first needed.
        /// </summary>
        private DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bit 1 records TrackId and bit 2 records StorageBackendId, each set only through its
        /// setter.
        /// </summary>
        private System.UInt32 _setFlag0;
        public Track()
        {
        }
        public static Track Empty
        {
            get
            {
                return Track.Singleton.Instance;
            }
        }
        /// <summary>
        /// Reports the runtime type's full name, so a subclass reports its own name.
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                return GetType().FullName;
            }
        }
        private System.Sooid _TrackId;
        public System.Sooid TrackId
        {
            get
            {
                return _TrackId;
            }
            set
            {
                _TrackId = value;
                // Any assigned value, including the default Sooid, counts as present for Validate.
                _setFlag0 |= 1U;
            }
        }
        private System.Guid _StorageBackendId;
        public System.Guid StorageBackendId
        {
            get
            {
                return _StorageBackendId;
            }
            set
            {
                _StorageBackendId = value;
                _setFlag0 |= 2U;
            }
        }
        private MediaFile _MediaFile;
        public MediaFile MediaFile
        {
            get
            {
                return _MediaFile;
            }
            set
            {
                // No flag is set here; Validate instead checks MediaFile for null.
                _MediaFile = value;
            }
        }
        /// <summary>
        /// The nullable fields from here on are optional: null means absent, and Serialize omits
        /// them.
        /// </summary>
        private System.Sooid? _MetadataTrackId;
        public System.Sooid? MetadataTrackId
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
        private MetadataLookupStatus? _MetadataLookupStatus;
        public MetadataLookupStatus? MetadataLookupStatus
        {
            get
            {
                return _MetadataLookupStatus;
            }
            set
            {
                _MetadataLookupStatus = value;
            }
        }
        private System.Int64? _MetadataLookupStatusTimestamp;
        public System.Int64? MetadataLookupStatusTimestamp
        {
            get
            {
                return _MetadataLookupStatusTimestamp;
            }
            set
            {
                _MetadataLookupStatusTimestamp = value;
            }
        }
        private System.Int64? _MetadataUpdateTimestamp;
        public System.Int64? MetadataUpdateTimestamp
        {
            get
            {
                return _MetadataUpdateTimestamp;
            }
            set
            {
                _MetadataUpdateTimestamp = value;
            }
        }
        private System.Int32? _AmgFingerprintVersion;
        public System.Int32? AmgFingerprintVersion
        {
            get
            {
                return _AmgFingerprintVersion;
            }
            set
            {
                _AmgFingerprintVersion = value;
            }
        }
        /// <summary>
        /// A null array means absent and is not serialized.
        /// </summary>
        private System.Byte[] _AmgFingerprint;
        public System.Byte[] AmgFingerprint
        {
            get
            {
                return _AmgFingerprint;
            }
            set
            {
                _AmgFingerprint = value;
            }
        }
        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }
        /// <summary>
        /// Picks a branch by first character and then by exact name. Several names share 'M' or
        /// 'A', so their checks run in turn. Each cast needs the exact boxed type: a boxed Int32
        /// passed for MetadataUpdateTimestamp throws InvalidCastException. A null value for a
        /// nullable field throws NullReferenceException on unboxing rather than clearing the field.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'T':
                    if ("TrackId" == name)
                    {
                        var value1 = (Sooid)value;
                        TrackId = value1;
                        return;
                    }
                    break;
                case 'S':
                    if ("StorageBackendId" == name)
                    {
                        var value2 = (Guid)value;
                        StorageBackendId = value2;
                        return;
                    }
                    break;
                case 'M':
                    if ("MediaFile" == name)
                    {
                        var value3 = (MediaFile)value;
                        MediaFile = value3;
                        return;
                    }
                    if ("MetadataTrackId" == name)
                    {
                        var value4 = (Sooid)value;
                        MetadataTrackId = value4;
                        return;
                    }
                    if ("MetadataLookupStatus" == name)
                    {
                        // EnumHelper.SetFieldParse receives _dynamicmessage by reference, so it
                        // can replace that field while it converts the value.
                        var value5 = (MetadataLookupStatus)EnumHelper.SetFieldParse(name, typeof(MetadataLookupStatus), value, ref _dynamicmessage);
                        MetadataLookupStatus = value5;
                        return;
                    }
                    if ("MetadataLookupStatusTimestamp" == name)
                    {
                        var value6 = (System.Int64)value;
                        MetadataLookupStatusTimestamp = value6;
                        return;
                    }
                    if ("MetadataUpdateTimestamp" == name)
                    {
                        var value7 = (System.Int64)value;
                        MetadataUpdateTimestamp = value7;
                        return;
                    }
                    break;
                case 'A':
                    if ("AmgFingerprintVersion" == name)
                    {
                        var value8 = (System.Int32)value;
                        AmgFingerprintVersion = value8;
                        return;
                    }
                    if ("AmgFingerprint" == name)
                    {
                        var value9 = (System.Byte[])value;
                        AmgFingerprint = value9;
                        return;
                    }
                    break;
                default:
                    break;
            }
            // Names not matched above are kept for Serialize rather than dropped.
            if (null == _dynamicmessage)
            {
                _dynamicmessage = new DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }
        /// <summary>
        /// The MediaFile is deep-cloned when present, and the DynamicMessage is cloned too. The
        /// AmgFingerprint array is assigned by reference, however, so both tracks hold the same
        /// array.
        /// </summary>
        public object Clone()
        {
            var clone = new Track();
            clone.TrackId = TrackId;
            clone.StorageBackendId = StorageBackendId;
            clone.MediaFile = this.MediaFile == null ? null : (MediaFile)this.MediaFile.Clone();
            clone.MetadataTrackId = MetadataTrackId;
            clone.MetadataLookupStatus = MetadataLookupStatus;
            clone.MetadataLookupStatusTimestamp = MetadataLookupStatusTimestamp;
            clone.MetadataUpdateTimestamp = MetadataUpdateTimestamp;
            clone.AmgFingerprintVersion = AmgFingerprintVersion;
            clone.AmgFingerprint = AmgFingerprint;
            if (null != _dynamicmessage)
            {
                clone._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return clone;
        }
        public void Serialize(IMessageWriter writer)
        {
            // The two ids and MediaFile are written unconditionally. Unset ids go out as their
            // defaults, and a null MediaFile is passed to WriteObject as it is.
            writer.WriteField("TrackId", _TrackId);
            writer.WriteField("StorageBackendId", _StorageBackendId);
            writer.WriteObject("MediaFile", _MediaFile);
            if (_MetadataTrackId.HasValue)
            {
                writer.WriteField("MetadataTrackId", _MetadataTrackId.Value);
            }
            if (_MetadataLookupStatus.HasValue)
            {
                // A status of Messaging_Unknown is left out, exactly like having no status at all.
                if ("Messaging_Unknown" != _MetadataLookupStatus.Value.ToString())
                {
                    writer.WriteField("MetadataLookupStatus", _MetadataLookupStatus.Value.ToString());
                }
            }
            if (_MetadataLookupStatusTimestamp.HasValue)
            {
                writer.WriteField("MetadataLookupStatusTimestamp", _MetadataLookupStatusTimestamp.Value);
            }
            if (_MetadataUpdateTimestamp.HasValue)
            {
                writer.WriteField("MetadataUpdateTimestamp", _MetadataUpdateTimestamp.Value);
            }
            if (_AmgFingerprintVersion.HasValue)
            {
                writer.WriteField("AmgFingerprintVersion", _AmgFingerprintVersion.Value);
            }
            if (null != _AmgFingerprint)
            {
                writer.WriteField("AmgFingerprint", _AmgFingerprint);
            }
            if (null != _dynamicmessage)
            {
                _dynamicmessage.Serialize(writer);
            }
        }
        /// <summary>
        /// "MediaFile" is the only declared child. It replaces any existing MediaFile with a new
        /// empty one and returns it for the caller to fill.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            switch (name)
            {
                case "MediaFile":
                    _MediaFile = new MediaFile();
                    return _MediaFile;
                default:
                    if (null == _dynamicmessage)
                    {
                        _dynamicmessage = new DynamicMessage();
                    }
                    return _dynamicmessage.MakeObjectField(name);
            }
        }
        /// <summary>
        /// Checks TrackId, then StorageBackendId, then that MediaFile exists, and finally validates
        /// MediaFile with the prefix plus "/MediaFile". For example, with prefix "root[0]/Tracks" a
        /// missing StorageBackendId reports "Non-nullable field root[0]/Tracks/StorageBackendId is
        /// missing".
        /// </summary>
        public void Validate(string prefix)
        {
            if (0U == (_setFlag0 & 1U))
                throw new System.FormatException(string.Format("Non-nullable field {0}/TrackId is missing", prefix));
            if (0U == (_setFlag0 & 2U))
                throw new System.FormatException(string.Format("Non-nullable field {0}/StorageBackendId is missing", prefix));
            if (_MediaFile == null)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/MediaFile is missing", prefix));
            }
            _MediaFile.Validate(prefix + "/MediaFile");
        }
        /// <summary>
        /// Resets the ids, MediaFile, optional fields and extra fields to their defaults.
        /// </summary>
        public void Clear()
        {
            _TrackId = default(System.Sooid);
            _StorageBackendId = default(System.Guid);
            _MediaFile = null;
            _MetadataTrackId = default(System.Sooid?);
            _MetadataLookupStatus = default(MetadataLookupStatus?);
            _MetadataLookupStatusTimestamp = default(System.Int64?);
            _MetadataUpdateTimestamp = default(System.Int64?);
            _AmgFingerprintVersion = default(System.Int32?);
            _AmgFingerprint = null;
            _dynamicmessage = null;
        }
    }
}
