using System;
using MusicDb;

using Messaging;
namespace MusicDb
{
    /// <summary>
    /// This class provides all the functions of the Local Performer message type.
    /// </summary>
    public class LocalPerformer : IMessage, ICloneable
    {
    	/// <summary>
    	/// Holds fields this class has no property for; SetField, MakeObjectField, Clone and
    	/// Serialize all pass them through.
    	/// </summary>
    	private DynamicMessage _dynamicmessage;
    	/// <summary>
    	/// Bit 0x01 records that PerformerId was assigned through its setter; Validate relies on
    	/// this bit because the field itself always holds some value.
    	/// </summary>
    	private uint _setFlag0;
    	
    	/// <summary>
    	/// LocalPerformer.PerformerId field.
    	/// </summary>
    	private Sooid _PerformerId;
    	
    	/// <summary>
    	/// LocalPerformer.Timestamp field.
    	/// </summary>
    	private long? _Timestamp;
    	
    	/// <summary>
    	/// LocalPerformer.LocalMetadata field.
    	/// </summary>
    	private LocalPerformerMetadata _LocalMetadata;

        #region singleton
        internal class Singleton
        {
            Singleton() {}
            public static LocalPerformer Instance = new LocalPerformer();
        }

        /// <summary>
        /// Empty is an instance of LocalPerformer with all fields set to their default values. It is useful when using messages as an alternative
        /// to a nil value, to make code plainer.
        /// </summary>
        public static LocalPerformer Empty
        {
            // Every caller gets the same instance, so changing it through a setter or SetField
            // changes Empty for all of them.
            get
            {
                return LocalPerformer.Singleton.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Creates a LocalPerformer instance with all fields
        /// initialised to their default values.
        /// </summary>
        public LocalPerformer()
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
        /// C# property for the PerformerId field in this message. Must be set.
        /// </summary>
        public Sooid PerformerId
        {
            get
            {
                return this._PerformerId;
            }
            set
            {
                _setFlag0 |= (uint)0x01;
                this._PerformerId = value;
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
        public LocalPerformerMetadata LocalMetadata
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
            // Dispatches on the first character before comparing the whole name; an empty name
            // throws IndexOutOfRangeException here before anything is stored.
            switch (name[0])
            {
                case 'L':
                {
                    if (name == "LocalMetadata")
                    {
                        LocalMetadata = (LocalPerformerMetadata)value;
                        return;
                    }
                    break;
                }
                case 'P':
                {
                    if (name == "PerformerId")
                    {
                        PerformerId = (Sooid)value;
                        return;
                    }
                    break;
                }
                case 'T':
                {
                    if (name == "Timestamp")
                    {
                        // The value must be a boxed long: a boxed int throws InvalidCastException,
                        // and null cannot be unboxed, so Timestamp cannot be cleared back to null
                        // through SetField.
                        Timestamp = (long)value;
                        return;
                    }
                    break;
                }
            }
            // Names matching no known field, including ones that share a first letter with a known
            // field, are kept in the dynamic message rather than rejected; it is created on first
            // need.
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
            LocalPerformer dest = new LocalPerformer();
            dest.PerformerId = this.PerformerId;
            dest.Timestamp = this.Timestamp;
            if (this._LocalMetadata != null)
            {
                // The child message is cloned so the copy can change its metadata without touching
                // the original; a null child stays null.
                dest.LocalMetadata = (LocalPerformerMetadata)this.LocalMetadata.Clone();
            }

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
            // PerformerId is written even when never set; Timestamp and LocalMetadata are written
            // only when present, and unknown fields go last.
            writer.WriteField("PerformerId", _PerformerId);
            if (_Timestamp.HasValue)
            {
                writer.WriteField("Timestamp", _Timestamp.Value);
            }

            if (_LocalMetadata != null)
            {
                writer.WriteObject("LocalMetadata", _LocalMetadata);
            }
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
                // Any existing LocalMetadata is replaced by a fresh instance for the reader to
                // fill, so a repeated LocalMetadata field keeps only the last one.
                LocalMetadata = new LocalPerformerMetadata();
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
            // The check is on the set bit, not on the value, so a PerformerId explicitly assigned
            // default(Sooid) still passes, and one that arrived only through the dynamic message
            // does not.
            if ((_setFlag0 & 0x01) == 0)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/PerformerId is missing", prefix));
            }

            if (LocalMetadata != null)
            {
                LocalMetadata.Validate(prefix + "/LocalMetadata");
            }
        }

        /// <summary>
        /// Clear sets all fields back to their default values.
        /// </summary>
        public void Clear()
        {
            // Clearing the flag makes Validate fail again until PerformerId is reassigned.
            _setFlag0 = 0;
            _dynamicmessage = null;
            _PerformerId = default(Sooid);
            _Timestamp = default(long?);
            _LocalMetadata = default(LocalPerformerMetadata);
        }
    }
}
