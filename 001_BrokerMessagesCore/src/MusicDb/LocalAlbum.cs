using System;
using System.Collections;
using System.Collections.Generic;
using MusicDb;

using Messaging;
namespace MusicDb
{
    /// <summary>
    /// This class provides all the functions of the Local Album message type.
    /// </summary>
    public class LocalAlbum : IMessage, ICloneable
    {
    	private DynamicMessage _dynamicmessage;
    	/// <summary>
    	/// Bit 0x01 records that AlbumId has been assigned. Sooid is a value type, so without this
    	/// flag a default AlbumId cannot be told apart from a missing one. No other bits are used.
    	/// </summary>
    	private uint _setFlag0;
    	
    	/// <summary>
    	/// LocalAlbum.AlbumId field.
    	/// </summary>
    	private Sooid _AlbumId;
    	
    	/// <summary>
    	/// LocalAlbum.Timestamp field.
    	/// </summary>
    	private long? _Timestamp;
    	
    	/// <summary>
    	/// LocalAlbum.LocalMetadata field.
    	/// </summary>
    	private LocalAlbumMetadata _LocalMetadata;
    	
    	/// <summary>
    	/// LocalAlbum.MetadataAlbumId field.
    	/// </summary>
    	private Sooid? _MetadataAlbumId;
    	
    	/// <summary>
    	/// LocalAlbum.AlbumSettingsSeq field.
    	/// </summary>
    	private int? _AlbumSettingsSeq;
    	
    	/// <summary>
    	/// LocalAlbum.AuxFileIds field.
    	/// </summary>
    	private List<Sooid> _AuxFileIds = new List<Sooid>();
    	
    	/// <summary>
    	/// LocalAlbum.BestFolderImageId field.
    	/// </summary>
    	private long? _BestFolderImageId;
    	
    	/// <summary>
    	/// LocalAlbum.Version field.
    	/// </summary>
    	private string _Version;

        #region singleton
        internal class Singleton
        {
            Singleton() {}
            /// <summary>
            /// Every caller of Empty gets this one instance, and its setters are public, so writes
            /// to it affect all users.
            /// </summary>
            public static LocalAlbum Instance = new LocalAlbum();
        }

        /// <summary>
        /// Empty is an instance of LocalAlbum with all fields set to their default values. It is useful when using messages as an alternative
        /// to a nil value, to make code plainer.
        /// </summary>
        public static LocalAlbum Empty
        {
            get
            {
                return LocalAlbum.Singleton.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Creates a LocalAlbum instance with all fields
        /// initialised to their default values.
        /// </summary>
        public LocalAlbum()
        {   
        }

        /// <summary>
        /// MessageTypeName returns a short string uniquely identifying this message type.
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                return GetType().FullName;
            }
        }

        /// <summary>
        /// C# property for the AlbumId field in this message. Must be set.
        /// </summary>
        public Sooid AlbumId
        {
            get
            {
                return this._AlbumId;
            }
            set
            {
                // Any assignment sets the flag, including an assignment of default(Sooid).
                _setFlag0 |= (uint)0x01;
                this._AlbumId = value;
            }
        }

        /// <summary>
        /// C# property for the Timestamp field in this message.
        /// </summary>
        public long? Timestamp
        {
            get
            {
                return this._Timestamp;
            }
            set
            {
                this._Timestamp = value;
            }
        }

        /// <summary>
        /// C# property for the LocalMetadata field in this message.
        /// </summary>
        public LocalAlbumMetadata LocalMetadata
        {
            get
            {
                return this._LocalMetadata;
            }
            set
            {
                this._LocalMetadata = value;
            }
        }

        /// <summary>
        /// C# property for the MetadataAlbumId field in this message.
        /// </summary>
        public Sooid? MetadataAlbumId
        {
            get
            {
                return this._MetadataAlbumId;
            }
            set
            {
                this._MetadataAlbumId = value;
            }
        }

        /// <summary>
        /// C# property for the AlbumSettingsSeq field in this message.
        /// </summary>
        public int? AlbumSettingsSeq
        {
            get
            {
                return this._AlbumSettingsSeq;
            }
            set
            {
                this._AlbumSettingsSeq = value;
            }
        }

        /// <summary>
        /// C# property for the AuxFileIds field in this message.
        /// </summary>
        public IList<Sooid> AuxFileIds
        {
            get
            {
                return this._AuxFileIds;
            }
            set
            {
                // Copies the given sequence so the caller's list is not aliased. A null value
                // throws ArgumentNullException.
                this._AuxFileIds = new List<Sooid>(value);
            }
        }

        /// <summary>
        /// C# property for the BestFolderImageId field in this message.
        /// </summary>
        public long? BestFolderImageId
        {
            get
            {
                return this._BestFolderImageId;
            }
            set
            {
                this._BestFolderImageId = value;
            }
        }

        /// <summary>
        /// C# property for the Version field in this message.
        /// </summary>
        public string Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                this._Version = value;
            }
        }

        /// <summary>
        /// Override of ToString, serialises the message for logging format.
        /// </summary>
        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Set the given field by name.
        /// </summary>
        /// <param name="name">Field name to set.</param>
        /// <param name="value">Value to assign.</param>
        public void SetField(string name, object value)
        {
            // An empty name throws IndexOutOfRangeException. Names with no exact match fall
            // through to the dynamic message.
            switch (name[0])
            {
                case 'A':
                {
                    if (name == "AlbumId")
                    {
                        AlbumId = (Sooid)value;
                        return;
                    }
                    if (name == "AlbumSettingsSeq")
                    {
                        // Unboxing needs the exact type. This cast accepts only a boxed int, and
                        // the long casts below accept only a boxed long. Any other type throws
                        // InvalidCastException, and null throws NullReferenceException.
                        AlbumSettingsSeq = (int)value;
                        return;
                    }
                    if (name == "AuxFileIds")
                    {
                        // Array elements arrive one per call and are appended in arrival order.
                        _AuxFileIds.Add((Sooid)value);
                        return;
                    }
                    break;
                }
                case 'B':
                {
                    if (name == "BestFolderImageId")
                    {
                        BestFolderImageId = (long)value;
                        return;
                    }
                    break;
                }
                case 'L':
                {
                    if (name == "LocalMetadata")
                    {
                        LocalMetadata = (LocalAlbumMetadata)value;
                        return;
                    }
                    break;
                }
                case 'M':
                {
                    if (name == "MetadataAlbumId")
                    {
                        MetadataAlbumId = (Sooid)value;
                        return;
                    }
                    break;
                }
                case 'T':
                {
                    if (name == "Timestamp")
                    {
                        Timestamp = (long)value;
                        return;
                    }
                    break;
                }
                case 'V':
                {
                    if (name == "Version")
                    {
                        Version = (string)value;
                        return;
                    }
                    break;
                }
            }
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// IMessage.Clone implementation returns a deep copy of this instance.
        /// </summary>
        public object Clone()
        {
            LocalAlbum dest = new LocalAlbum();
            // Assigning through the setter marks AlbumId as set on the copy, whatever the source's
            // flag holds.
            dest.AlbumId = this.AlbumId;
            dest.Timestamp = this.Timestamp;
            if (this._LocalMetadata != null)
            {
                // A deep copy, so edits to the clone's metadata do not reach this instance.
                dest.LocalMetadata = (LocalAlbumMetadata)this.LocalMetadata.Clone();
            }
            dest.MetadataAlbumId = this.MetadataAlbumId;
            dest.AlbumSettingsSeq = this.AlbumSettingsSeq;

            foreach (Sooid t in this._AuxFileIds)
            {
                // Sooid is a value type, so each element is copied into the new list.
                dest.AuxFileIds.Add(t);
            }
            dest.BestFolderImageId = this.BestFolderImageId;
            dest.Version = this.Version;

            if (this._dynamicmessage != null)
            {
                dest._dynamicmessage = (DynamicMessage)this._dynamicmessage.Clone();
            }
            return dest;
        }

        /// <summary>
        /// Serialize message to the given IMessageWriter.
        /// </summary>
        /// <param name="writer">Message writer to write data to.</param>
        public void Serialize(IMessageWriter writer)
        {
            // AlbumId is written unconditionally, including a default value.
            writer.WriteField("AlbumId", _AlbumId);
            if (_Timestamp.HasValue)
            {
                writer.WriteField("Timestamp", _Timestamp.Value);
            }

            if (_LocalMetadata != null)
            {
                writer.WriteObject("LocalMetadata", _LocalMetadata);
            }
            if (_MetadataAlbumId.HasValue)
            {
                writer.WriteField("MetadataAlbumId", _MetadataAlbumId.Value);
            }
            if (_AlbumSettingsSeq.HasValue)
            {
                writer.WriteField("AlbumSettingsSeq", _AlbumSettingsSeq.Value);
            }

            // The array markers are written even when the list is empty.
            writer.BeginArray("AuxFileIds");
            foreach (Sooid t in _AuxFileIds)
            {
                writer.WriteField("AuxFileIds", t);
            }
            writer.EndArray("AuxFileIds");

            if (_BestFolderImageId.HasValue)
            {
                writer.WriteField("BestFolderImageId", _BestFolderImageId.Value);
            }
            if (_Version != null)
            {
                writer.WriteField("Version", _Version);
            }
            // Unknown fields are written last, after every known field.
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Partial deserialize of message. Reads the next message field from reader, instantiates any child 
        /// messages and returns then or subsequent fields to read.
        /// </summary>
        /// <param name="name">Name of the field being read.</param>
        /// <returns>A message that should be read in for the named field.</returns>
        public IMessage MakeObjectField(string name)
        {
            if (name == "LocalMetadata")
            {
                // Any existing LocalMetadata is replaced by a fresh instance, which is returned
                // for the reader to fill in place.
                LocalMetadata = new LocalAlbumMetadata();
                return (IMessage)LocalMetadata;
            }
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Validate completeness of message, and for certain messages we can do more
        /// extensive spot checks on received messages. Throws an exception if it detects
        /// bad contents.
        /// </summary>
        public void Validate(string prefix)
        {
            // Tests the set flag rather than the value, because a default Sooid looks the same as
            // a missing one.
            if ((_setFlag0 & 0x01) == 0)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/AlbumId is missing", prefix));
            }

            if (LocalMetadata != null)
            {
                // Nested errors are reported under this message's path. For example, prefix "Root"
                // is passed on as "Root/LocalMetadata".
                LocalMetadata.Validate(prefix + "/LocalMetadata");
            }
        }

        /// <summary>
        /// Clear sets all fields back to their default values.
        /// </summary>
        public void Clear()
        {
            // Resetting the flag makes Validate reject the cleared message until AlbumId is set
            // again.
            _setFlag0 = 0;
            _dynamicmessage = null;
            _AlbumId = default(Sooid);
            _Timestamp = default(long?);
            _LocalMetadata = default(LocalAlbumMetadata);
            _MetadataAlbumId = default(Sooid?);
            _AlbumSettingsSeq = default(int?);
            // Empties the existing list instead of replacing it, so a reference taken earlier from
            // AuxFileIds sees the change.
            _AuxFileIds.Clear();
            _BestFolderImageId = default(long?);
            _Version = default(string);
        }
    }
}
