using System;
using MusicDb;

using Messaging;
namespace MusicDb
{
    /// <summary>
    /// This class provides all the functions of the Metadata Performer User Data message type.
    /// </summary>
    public class MetadataPerformerUserData : IMessage, ICloneable
    {
    	/// <summary>
    	/// Holds fields this type does not declare, so they are written out again. It stays null
    	/// until SetField or MakeObjectField first meets an unknown name.
    	/// </summary>
    	private DynamicMessage _dynamicmessage;
    	
    	/// <summary>
    	/// MetadataPerformerUserData.ImageId field.
    	/// </summary>
    	private long? _ImageId;
    	
    	/// <summary>
    	/// MetadataPerformerUserData.ImageNotFound field.
    	/// </summary>
    	private bool? _ImageNotFound;
    	
    	/// <summary>
    	/// MetadataPerformerUserData.ImageFailureTimestamp field.
    	/// </summary>
    	private long? _ImageFailureTimestamp;

        #region singleton
        internal class Singleton
        {
            Singleton() {}
            public static MetadataPerformerUserData Instance = new MetadataPerformerUserData();
        }

        /// <summary>
        /// Empty is an instance of MetadataPerformerUserData with all fields set to their default values. It is useful when using messages as an alternative
        /// to a nil value, to make code plainer.
        /// </summary>
        public static MetadataPerformerUserData Empty
        {
            get
            {
                // Every call returns one shared instance whose setters stay writable, so a change
                // made through Empty is seen by every other caller.
                return MetadataPerformerUserData.Singleton.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Creates a MetadataPerformerUserData instance with all fields
        /// initialised to their default values.
        /// </summary>
        public MetadataPerformerUserData()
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
        /// C# property for the ImageId field in this message.
        /// </summary>
        public long? ImageId
        {
            get
            {
                return this._ImageId;
            }
            set
            {
                this._ImageId = value;
            }
        }

        /// <summary>
        /// C# property for the ImageNotFound field in this message.
        /// </summary>
        public bool? ImageNotFound
        {
            get
            {
                return this._ImageNotFound;
            }
            set
            {
                this._ImageNotFound = value;
            }
        }

        /// <summary>
        /// C# property for the ImageFailureTimestamp field in this message.
        /// </summary>
        public long? ImageFailureTimestamp
        {
            get
            {
                return this._ImageFailureTimestamp;
            }
            set
            {
                this._ImageFailureTimestamp = value;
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
            // A name starting with 'I' that matches none of the three falls through to the dynamic
            // message.
            switch (name[0])
            {
                case 'I':
                {
                    if (name == "ImageId")
                    {
                        // Unboxing demands a boxed long: a boxed int such as 5 throws
                        // InvalidCastException, and null throws NullReferenceException. This path
                        // can never reset the field to null.
                        ImageId = (long)value;
                        return;
                    }
                    if (name == "ImageNotFound")
                    {
                        // Needs a boxed bool; null or any other type throws, as above.
                        ImageNotFound = (bool)value;
                        return;
                    }
                    if (name == "ImageFailureTimestamp")
                    {
                        ImageFailureTimestamp = (long)value;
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
            MetadataPerformerUserData dest = new MetadataPerformerUserData();
            dest.ImageId = this.ImageId;
            dest.ImageNotFound = this.ImageNotFound;
            dest.ImageFailureTimestamp = this.ImageFailureTimestamp;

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
            if (_ImageId.HasValue)
            {
                writer.WriteField("ImageId", _ImageId.Value);
            }
            if (_ImageNotFound.HasValue)
            {
                writer.WriteField("ImageNotFound", _ImageNotFound.Value);
            }
            if (_ImageFailureTimestamp.HasValue)
            {
                writer.WriteField("ImageFailureTimestamp", _ImageFailureTimestamp.Value);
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
            _ImageId = default(long?);
            _ImageNotFound = default(bool?);
            _ImageFailureTimestamp = default(long?);
        }
    }
}
