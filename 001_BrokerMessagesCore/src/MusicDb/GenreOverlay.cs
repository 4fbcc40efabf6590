/*
 * Holds one genre's overlay as a message: a required Genre name, optional flags, and an optional
 * parent and description. Any field name the class does not recognise is kept in a DynamicMessage
 * that is created when first needed. A reader fills the object through SetField and
 * MakeObjectField. Validate then checks that Genre is present, and Serialize writes the known
 * fields before the dynamic ones. Clone returns a separate copy, and Clear resets every field to
 * null, the same state as a newly constructed object, so the object can be reused.
 */
using System;
using Messaging;
using Eldelin.Msg.Metadata;

namespace MusicDb
{
    public class GenreOverlay : IMessage, ICloneable
    {
        /// <summary>
        /// Every read of Empty returns this one instance. It is created once, when the nested
        /// class's static field is initialised, and all callers share it.
        /// </summary>
        internal class Singleton
        {
            internal static GenreOverlay Instance = new GenreOverlay();
            private Singleton() { }
        }

        public string MessageTypeName { get { return GetType().FullName; } }
        public static GenreOverlay Empty { get { return Singleton.Instance; } }

        /// <summary>
        /// Stores fields with unrecognised names. It stays null until SetField or MakeObjectField
        /// first needs it, which is why Clone and Serialize check it for null and Clear sets it
        /// back to null.
        /// </summary>
        private DynamicMessage _dynamicmessage;
        private string _Genre;
        /// <summary>
        /// The flags are nullable so that an absent value is different from false. Serialize writes
        /// them only when they have a value.
        /// </summary>
        private bool? _IsUserGenre;
        private bool? _ClearBaseParent;
        private string _Parent;
        private bool? _ClearBaseDescription;
        private string _Description;

        public string Genre { get { return _Genre; } set { _Genre = value; } }
        public bool? IsUserGenre { get { return _IsUserGenre; } set { _IsUserGenre = value; } }
        public bool? ClearBaseParent { get { return _ClearBaseParent; } set { _ClearBaseParent = value; } }
        public string Parent { get { return _Parent; } set { _Parent = value; } }
        public bool? ClearBaseDescription { get { return _ClearBaseDescription; } set { _ClearBaseDescription = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Known names are assigned through their properties. A flag must arrive as a boxed bool,
        /// because unboxing any other type throws InvalidCastException and unboxing null throws
        /// NullReferenceException.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name)
            {
                case "Genre":
                    Genre = (string)value;
                    return;
                case "IsUserGenre":
                    IsUserGenre = (bool)value;
                    return;
                case "ClearBaseParent":
                    ClearBaseParent = (bool)value;
                    return;
                case "ClearBaseDescription":
                    ClearBaseDescription = (bool)value;
                    return;
                case "Parent":
                    Parent = (string)value;
                    return;
                case "Description":
                    Description = (string)value;
                    return;
            }
            // Any other name falls through to the dynamic store, which is created on first use.
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        public object Clone()
        {
            var copy = new GenreOverlay();
            copy.Genre = Genre;
            copy.IsUserGenre = IsUserGenre;
            copy.ClearBaseParent = ClearBaseParent;
            copy.Parent = Parent;
            copy.ClearBaseDescription = ClearBaseDescription;
            copy.Description = Description;
            if (_dynamicmessage != null)
                copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            return copy;
        }

        public void Serialize(IMessageWriter writer)
        {
            // Genre is written even when it is null. Only Validate rejects a missing value.
            writer.WriteField("Genre", _Genre);
            if (_IsUserGenre.HasValue)
                writer.WriteField("IsUserGenre", _IsUserGenre.Value);
            if (_ClearBaseParent.HasValue)
                writer.WriteField("ClearBaseParent", _ClearBaseParent.Value);
            if (_Parent != null)
                writer.WriteField("Parent", _Parent);
            if (_ClearBaseDescription.HasValue)
                writer.WriteField("ClearBaseDescription", _ClearBaseDescription.Value);
            if (_Description != null)
                writer.WriteField("Description", _Description);
            // Unrecognised fields are written last, after all known ones.
            if (_dynamicmessage != null)
                _dynamicmessage.Serialize(writer);
        }

        public IMessage MakeObjectField(string name)
        {
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// With prefix "Root" and a null Genre, the exception text is "Non-nullable field
        /// Root/Genre is missing".
        /// </summary>
        public void Validate(string prefix)
        {
            if (_Genre == null)
                throw new FormatException(string.Format("Non-nullable field {0}/Genre is missing", prefix));
        }

        public void Clear()
        {
            _Genre = null;
            _IsUserGenre = null;
            _ClearBaseParent = null;
            _Parent = null;
            _ClearBaseDescription = null;
            _Description = null;
            _dynamicmessage = null;
        }
    }
}
