using System;
using System.Collections;
using System.Collections.Generic;
using Eldelin.Msg.Common;
using MusicDb;

using Messaging;
namespace MusicDb
{
    /// <summary>
    /// This class provides all the functions of the Local Album Metadata message type.
    /// </summary>
    public class LocalAlbumMetadata : IMessage, ICloneable
    {
    	/// <summary>
    	/// Holds every field this type does not declare, so those fields are written out again by
    	/// Serialize. It stays null until SetField or MakeObjectField first meets a name with no
    	/// match here.
    	/// </summary>
    	private DynamicMessage _dynamicmessage;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.Title field.
    	/// </summary>
    	private string _Title;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.IsTitleReal field.
    	/// </summary>
    	private bool? _IsTitleReal;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.MainPerformerIds field.
    	/// </summary>
    	private List<Sooid> _MainPerformerIds = new List<Sooid>();
    	
    	/// <summary>
    	/// LocalAlbumMetadata.PerformedBy field.
    	/// </summary>
    	private string _PerformedBy;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.IsPerformedByReal field.
    	/// </summary>
    	private bool? _IsPerformedByReal;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.Date field.
    	/// </summary>
    	private Eldelin.Msg.Common.DateTime _Date;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.OriginalReleaseDate field.
    	/// </summary>
    	private Eldelin.Msg.Common.DateTime _OriginalReleaseDate;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.Country field.
    	/// </summary>
    	private string _Country;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.Labels field.
    	/// </summary>
    	private List<string> _Labels = new List<string>();
    	
    	/// <summary>
    	/// LocalAlbumMetadata.CatalogNumber field.
    	/// </summary>
    	private string _CatalogNumber;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.ProductCode field.
    	/// </summary>
    	private string _ProductCode;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.Genres field.
    	/// </summary>
    	private List<string> _Genres = new List<string>();
    	
    	/// <summary>
    	/// LocalAlbumMetadata.IsPrimaryVersion field.
    	/// </summary>
    	private bool? _IsPrimaryVersion;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.ServiceId field.
    	/// </summary>
    	private Sooid? _ServiceId;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.IsBootleg field.
    	/// </summary>
    	private bool? _IsBootleg;
    	
    	/// <summary>
    	/// LocalAlbumMetadata.UserTags field.
    	/// </summary>
    	private List<string> _UserTags = new List<string>();

        #region singleton
        /// <summary>
        /// The shared instance is built the first time Singleton is touched, not when
        /// LocalAlbumMetadata itself is first used.
        /// </summary>
        internal class Singleton
        {
            Singleton() {}
            public static LocalAlbumMetadata Instance = new LocalAlbumMetadata();
        }

        /// <summary>
        /// Empty is an instance of LocalAlbumMetadata with all fields set to their default values. It is useful when using messages as an alternative
        /// to a nil value, to make code plainer.
        /// </summary>
        public static LocalAlbumMetadata Empty
        {
            get
            {
                // Every call returns the same instance, and its setters and lists stay writable,
                // so a change made through Empty is seen by every other caller of Empty.
                return LocalAlbumMetadata.Singleton.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Creates a LocalAlbumMetadata instance with all fields
        /// initialised to their default values.
        /// </summary>
        public LocalAlbumMetadata()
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
                // value, and a subclass reports its own name.
                return GetType().FullName;
            }
        }

        /// <summary>
        /// C# property for the Title field in this message.
        /// </summary>
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
            }
        }

        /// <summary>
        /// C# property for the IsTitleReal field in this message.
        /// </summary>
        public bool? IsTitleReal
        {
            get
            {
                return this._IsTitleReal;
            }
            set
            {
                this._IsTitleReal = value;
            }
        }

        /// <summary>
        /// C# property for the MainPerformerIds field in this message.
        /// </summary>
        public IList<Sooid> MainPerformerIds
        {
            get
            {
                // Returns the live list, so adding or removing through this getter changes the
                // message itself.
                return this._MainPerformerIds;
            }
            set
            {
                // Copies the given sequence, so later changes to the caller's collection are not
                // seen here. A null value makes the List constructor throw ArgumentNullException.
                this._MainPerformerIds = new List<Sooid>(value);
            }
        }

        /// <summary>
        /// C# property for the PerformedBy field in this message.
        /// </summary>
        public string PerformedBy
        {
            get
            {
                return this._PerformedBy;
            }
            set
            {
                this._PerformedBy = value;
            }
        }

        /// <summary>
        /// C# property for the IsPerformedByReal field in this message.
        /// </summary>
        public bool? IsPerformedByReal
        {
            get
            {
                return this._IsPerformedByReal;
            }
            set
            {
                this._IsPerformedByReal = value;
            }
        }

        /// <summary>
        /// C# property for the Date field in this message.
        /// </summary>
        public Eldelin.Msg.Common.DateTime Date
        {
            get
            {
                return this._Date;
            }
            set
            {
                this._Date = value;
            }
        }

        /// <summary>
        /// C# property for the OriginalReleaseDate field in this message.
        /// </summary>
        public Eldelin.Msg.Common.DateTime OriginalReleaseDate
        {
            get
            {
                return this._OriginalReleaseDate;
            }
            set
            {
                this._OriginalReleaseDate = value;
            }
        }

        /// <summary>
        /// C# property for the Country field in this message.
        /// </summary>
        public string Country
        {
            get
            {
                return this._Country;
            }
            set
            {
                this._Country = value;
            }
        }

        /// <summary>
        /// C# property for the Labels field in this message.
        /// </summary>
        public IList<string> Labels
        {
            get
            {
                return this._Labels;
            }
            set
            {
                this._Labels = new List<string>(value);
            }
        }

        /// <summary>
        /// C# property for the CatalogNumber field in this message.
        /// </summary>
        public string CatalogNumber
        {
            get
            {
                return this._CatalogNumber;
            }
            set
            {
                this._CatalogNumber = value;
            }
        }

        /// <summary>
        /// C# property for the ProductCode field in this message.
        /// </summary>
        public string ProductCode
        {
            get
            {
                return this._ProductCode;
            }
            set
            {
                this._ProductCode = value;
            }
        }

        /// <summary>
        /// C# property for the Genres field in this message.
        /// </summary>
        public IList<string> Genres
        {
            get
            {
                return this._Genres;
            }
            set
            {
                this._Genres = new List<string>(value);
            }
        }

        /// <summary>
        /// C# property for the IsPrimaryVersion field in this message.
        /// </summary>
        public bool? IsPrimaryVersion
        {
            get
            {
                return this._IsPrimaryVersion;
            }
            set
            {
                this._IsPrimaryVersion = value;
            }
        }

        /// <summary>
        /// C# property for the ServiceId field in this message.
        /// </summary>
        public Sooid? ServiceId
        {
            get
            {
                return this._ServiceId;
            }
            set
            {
                this._ServiceId = value;
            }
        }

        /// <summary>
        /// C# property for the IsBootleg field in this message.
        /// </summary>
        public bool? IsBootleg
        {
            get
            {
                return this._IsBootleg;
            }
            set
            {
                this._IsBootleg = value;
            }
        }

        /// <summary>
        /// C# property for the UserTags field in this message.
        /// </summary>
        public IList<string> UserTags
        {
            get
            {
                return this._UserTags;
            }
            set
            {
                this._UserTags = new List<string>(value);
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
            // Switching on the first letter narrows the string comparisons to a few names. A null
            // name throws NullReferenceException and an empty one IndexOutOfRangeException before
            // any field changes.
            switch (name[0])
            {
                case 'C':
                {
                    if (name == "Country")
                    {
                        // A string cast accepts null, which clears the field; a value of any other
                        // type throws InvalidCastException.
                        Country = (string)value;
                        return;
                    }
                    if (name == "CatalogNumber")
                    {
                        CatalogNumber = (string)value;
                        return;
                    }
                    break;
                }
                case 'D':
                {
                    if (name == "Date")
                    {
                        Date = (Eldelin.Msg.Common.DateTime)value;
                        return;
                    }
                    break;
                }
                case 'G':
                {
                    if (name == "Genres")
                    {
                        // List fields append one element per call instead of replacing the list,
                        // so an array arrives as one call per element. Duplicates are kept, and
                        // nothing here empties the list first.
                        _Genres.Add((string)value);
                        return;
                    }
                    break;
                }
                case 'I':
                {
                    if (name == "IsTitleReal")
                    {
                        // Unboxing needs a boxed bool: null throws NullReferenceException and any
                        // other type InvalidCastException. This path can set true or false but
                        // never reset the field to null.
                        IsTitleReal = (bool)value;
                        return;
                    }
                    if (name == "IsPerformedByReal")
                    {
                        IsPerformedByReal = (bool)value;
                        return;
                    }
                    if (name == "IsPrimaryVersion")
                    {
                        IsPrimaryVersion = (bool)value;
                        return;
                    }
                    if (name == "IsBootleg")
                    {
                        IsBootleg = (bool)value;
                        return;
                    }
                    break;
                }
                case 'L':
                {
                    if (name == "Labels")
                    {
                        _Labels.Add((string)value);
                        return;
                    }
                    break;
                }
                case 'M':
                {
                    if (name == "MainPerformerIds")
                    {
                        // Same rule as Genres: one call appends one id.
                        _MainPerformerIds.Add((Sooid)value);
                        return;
                    }
                    break;
                }
                case 'O':
                {
                    if (name == "OriginalReleaseDate")
                    {
                        OriginalReleaseDate = (Eldelin.Msg.Common.DateTime)value;
                        return;
                    }
                    break;
                }
                case 'P':
                {
                    if (name == "PerformedBy")
                    {
                        PerformedBy = (string)value;
                        return;
                    }
                    if (name == "ProductCode")
                    {
                        ProductCode = (string)value;
                        return;
                    }
                    break;
                }
                case 'S':
                {
                    if (name == "ServiceId")
                    {
                        // Unboxing to Sooid fails on null, so ServiceId cannot be cleared by name.
                        ServiceId = (Sooid)value;
                        return;
                    }
                    break;
                }
                case 'T':
                {
                    if (name == "Title")
                    {
                        Title = (string)value;
                        return;
                    }
                    break;
                }
                case 'U':
                {
                    if (name == "UserTags")
                    {
                        _UserTags.Add((string)value);
                        return;
                    }
                    break;
                }
            }
            // Names with no match land here, including those whose first letter hits a case but
            // whose full name does not, such as "Cover" under 'C'.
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
            // Strings and nullable values are copied as they are, list elements go into the
            // destination's own lists, and nested messages and unknown fields are cloned.
            LocalAlbumMetadata dest = new LocalAlbumMetadata();
            dest.Title = this.Title;
            dest.IsTitleReal = this.IsTitleReal;

            foreach (Sooid t in this._MainPerformerIds)
            {
                // The getter returns dest's own list, so this fills it instead of sharing this
                // instance's list.
                dest.MainPerformerIds.Add(t);
            }
            dest.PerformedBy = this.PerformedBy;
            dest.IsPerformedByReal = this.IsPerformedByReal;
            // A null date stays null in the copy, and Clone is never called on null.
            if (this._Date != null)
            {
                dest.Date = (Eldelin.Msg.Common.DateTime)this.Date.Clone();
            }
            if (this._OriginalReleaseDate != null)
            {
                dest.OriginalReleaseDate = (Eldelin.Msg.Common.DateTime)this.OriginalReleaseDate.Clone();
            }
            dest.Country = this.Country;

            foreach (string t in this._Labels)
            {
                dest.Labels.Add(t);
            }
            dest.CatalogNumber = this.CatalogNumber;
            dest.ProductCode = this.ProductCode;

            foreach (string t in this._Genres)
            {
                dest.Genres.Add(t);
            }
            dest.IsPrimaryVersion = this.IsPrimaryVersion;
            dest.ServiceId = this.ServiceId;
            dest.IsBootleg = this.IsBootleg;

            foreach (string t in this._UserTags)
            {
                dest.UserTags.Add(t);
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
            // Optional scalars are written only when set, so an unset field is left out and reads
            // back as null.
            if (_Title != null)
            {
                writer.WriteField("Title", _Title);
            }
            if (_IsTitleReal.HasValue)
            {
                writer.WriteField("IsTitleReal", _IsTitleReal.Value);
            }

            // Arrays are always bracketed, even when empty, and each element is written under the
            // array's own name.
            writer.BeginArray("MainPerformerIds");
            foreach (Sooid t in _MainPerformerIds)
            {
                writer.WriteField("MainPerformerIds", t);
            }
            writer.EndArray("MainPerformerIds");

            if (_PerformedBy != null)
            {
                writer.WriteField("PerformedBy", _PerformedBy);
            }
            if (_IsPerformedByReal.HasValue)
            {
                writer.WriteField("IsPerformedByReal", _IsPerformedByReal.Value);
            }
            if (_Date != null)
            {
                writer.WriteObject("Date", _Date);
            }

            if (_OriginalReleaseDate != null)
            {
                writer.WriteObject("OriginalReleaseDate", _OriginalReleaseDate);
            }
            if (_Country != null)
            {
                writer.WriteField("Country", _Country);
            }

            writer.BeginArray("Labels");
            foreach (string t in _Labels)
            {
                writer.WriteField("Labels", t);
            }
            writer.EndArray("Labels");

            if (_CatalogNumber != null)
            {
                writer.WriteField("CatalogNumber", _CatalogNumber);
            }
            if (_ProductCode != null)
            {
                writer.WriteField("ProductCode", _ProductCode);
            }

            writer.BeginArray("Genres");
            foreach (string t in _Genres)
            {
                writer.WriteField("Genres", t);
            }
            writer.EndArray("Genres");

            if (_IsPrimaryVersion.HasValue)
            {
                writer.WriteField("IsPrimaryVersion", _IsPrimaryVersion.Value);
            }
            if (_ServiceId.HasValue)
            {
                writer.WriteField("ServiceId", _ServiceId.Value);
            }
            if (_IsBootleg.HasValue)
            {
                writer.WriteField("IsBootleg", _IsBootleg.Value);
            }

            writer.BeginArray("UserTags");
            foreach (string t in _UserTags)
            {
                writer.WriteField("UserTags", t);
            }
            writer.EndArray("UserTags");

            if (_dynamicmessage != null)
            {
                // Unknown fields are written after all declared ones.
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
            // The fresh DateTime is stored before it is returned so the reader fills it in place.
            // Any Date already present is replaced, not merged.
            if (name == "Date")
            {
                Date = new Eldelin.Msg.Common.DateTime();
                return (IMessage)Date;
            }
            if (name == "OriginalReleaseDate")
            {
                OriginalReleaseDate = new Eldelin.Msg.Common.DateTime();
                return (IMessage)OriginalReleaseDate;
            }
            // Object fields with any other name are handed to the dynamic message, which is
            // created on demand.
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
            // Only the nested dates are checked, and only when present. The path grows by one
            // segment, so prefix "/A" gives "/A/Date". Every other field passes, null or not.
            if (Date != null)
            {
                Date.Validate(prefix + "/Date");
            }
            if (OriginalReleaseDate != null)
            {
                OriginalReleaseDate.Validate(prefix + "/OriginalReleaseDate");
            }
        }

        /// <summary>
        /// Clear sets all fields back to their default values.
        /// </summary>
        public void Clear()
        {
            // Lists are emptied in place rather than replaced, so a list taken earlier from a
            // getter is emptied too.
            _Title = default(string);
            _IsTitleReal = default(bool?);
            _MainPerformerIds.Clear();
            _PerformedBy = default(string);
            _IsPerformedByReal = default(bool?);
            _Date = default(Eldelin.Msg.Common.DateTime);
            _OriginalReleaseDate = default(Eldelin.Msg.Common.DateTime);
            _Country = default(string);
            _Labels.Clear();
            _CatalogNumber = default(string);
            _ProductCode = default(string);
            _Genres.Clear();
            _IsPrimaryVersion = default(bool?);
            _ServiceId = default(Sooid?);
            _IsBootleg = default(bool?);
            _UserTags.Clear();
        }
    }
}
