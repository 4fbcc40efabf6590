using System;
using MusicDb;

using Messaging;
namespace MusicDb
{
    /// <summary>
    /// This class provides all the functions of the Metadata Album User Data message type.
    /// </summary>
    public class MetadataAlbumUserData : IMessage, ICloneable
    {
    	/// <summary>
    	/// Holds fields this type does not declare, so they are written out again. It stays null
    	/// until SetField or MakeObjectField first meets an unknown name.
    	/// </summary>
    	private DynamicMessage _dynamicmessage;
    	
    	/// <summary>
    	/// MetadataAlbumUserData.CoverId field.
    	/// </summary>
    	private long? _CoverId;
    	
    	/// <summary>
    	/// MetadataAlbumUserData.CoverNotFound field.
    	/// </summary>
    	private bool? _CoverNotFound;
    	
    	/// <summary>
    	/// MetadataAlbumUserData.CoverFailureTimestamp field.
    	/// </summary>
    	private long? _CoverFailureTimestamp;

        #region singleton
        internal class Singleton
        {
            Singleton() {}
            public static MetadataAlbumUserData Instance = new MetadataAlbumUserData();
        }

        /// <summary>
        /// Empty is an instance of MetadataAlbumUserData with all fields set to their default values. It is useful when using messages as an alternative
        /// to a nil value, to make code plainer.
        /// </summary>
        public static MetadataAlbumUserData Empty
        {
            get
            {
                // Every call returns one shared instance whose setters stay writable, so a change
                // made through Empty is seen by every other caller.
                return MetadataAlbumUserData.Singleton.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Creates a MetadataAlbumUserData instance with all fields
        /// initialised to their default values.
        /// </summary>
        public MetadataAlbumUserData()
        {   
        }

        /// <summary>
        /// MessageTypeName returns a short string uniquely identifying this message type.
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                // Taken from the runtime type, so renaming the class or its namespace changes this
                // value.
                return GetType().FullName;
            }
        }

        /// <summary>
        /// C# property for the CoverId field in this message.
        /// </summary>
        public long? CoverId
        {
            get
            {
                return this._CoverId;
            }
            set
            {
                this._CoverId = value;
            }
        }

        /// <summary>
        /// C# property for the CoverNotFound field in this message.
        /// </summary>
        public bool? CoverNotFound
        {
            get
            {
                return this._CoverNotFound;
            }
            set
            {
                this._CoverNotFound = value;
            }
        }

        /// <summary>
        /// C# property for the CoverFailureTimestamp field in this message.
        /// </summary>
        public long? CoverFailureTimestamp
        {
            get
            {
                return this._CoverFailureTimestamp;
            }
            set
            {
                this._CoverFailureTimestamp = value;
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
            // A null name throws NullReferenceException and an empty one IndexOutOfRangeException.
            // A name starting with 'C' that matches none of the three falls through to the dynamic
            // message.
            switch (name[0])
            {
                case 'C':
                {
                    if (name == "CoverId")
                    {
                        // Unboxing demands a boxed long: a boxed int such as 5 throws
                        // InvalidCastException, and null throws NullReferenceException. This path
                        // can never reset the field to null.
                        CoverId = (long)value;
                        return;
                    }
                    if (name == "CoverNotFound")
                    {
                        // Needs a boxed bool; null or any other type throws, as above.
                        CoverNotFound = (bool)value;
                        return;
                    }
                    if (name == "CoverFailureTimestamp")
                    {
                        CoverFailureTimestamp = (long)value;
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
            // All declared fields are nullable values, so plain assignment copies them fully.
            MetadataAlbumUserData dest = new MetadataAlbumUserData();
            dest.CoverId = this.CoverId;
            dest.CoverNotFound = this.CoverNotFound;
            dest.CoverFailureTimestamp = this.CoverFailureTimestamp;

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
            // Only set fields are written, so an unset one is left out and reads back as null.
            if (_CoverId.HasValue)
            {
                writer.WriteField("CoverId", _CoverId.Value);
            }
            if (_CoverNotFound.HasValue)
            {
                writer.WriteField("CoverNotFound", _CoverNotFound.Value);
            }
            if (_CoverFailureTimestamp.HasValue)
            {
                writer.WriteField("CoverFailureTimestamp", _CoverFailureTimestamp.Value);
            }
            // Unknown fields follow the declared ones in the output.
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
            // This type declares no object fields, so every nested message read for it goes to the
            // dynamic message.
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
        }

        /// <summary>
        /// Clear sets all fields back to their default values.
        /// </summary>
        public void Clear()
        {
            _CoverId = default(long?);
            _CoverNotFound = default(bool?);
            _CoverFailureTimestamp = default(long?);
        }
    }
}
