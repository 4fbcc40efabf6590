/*
 * Holds the metadata record of a work and moves it between three forms: a positional binary
 * stream, a named-field writer, and field-by-field building by name. Serialize(Stream) and
 * Deserialize walk the same fields in the same order, while Serialize(IMessageWriter), SetField
 * and MakeObjectField work by field name. Names that SetField and MakeObjectField do not match go
 * to a DynamicMessage that is created on first use, so those values survive Clone and named
 * output. Bits in _setFlag0 track the two required identifiers; only their setters raise them, and
 * Validate checks them together with a non-null Title before validating nested objects. Clear
 * resets every field, the bits and the extra fields so one instance can be reused.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Eldelin.Msg.Common;
using DateTime = Eldelin.Msg.Common.DateTime;

using Messaging;

namespace Eldelin.Msg.Metadata
{

    /// <summary>
    /// Callers create one with the parameterless constructor, then fill it through Deserialize, the
    /// properties, or SetField and MakeObjectField.
    /// </summary>
    public class Work : IBinaryMessage, IMessage, ICloneable
    {
        /// <summary>
        /// Holds values whose names SetField or MakeObjectField do not match. It stays null until
        /// the first such name arrives; Serialize(IMessageWriter) writes its contents after the
        /// known fields, Clone copies it and Clear drops it.
        /// </summary>
        private DynamicMessage _dynamicmessage;

        /// <summary>
        /// Virtual, so a subclass may return other values; Work itself returns these constants.
        /// </summary>
        public virtual int TypeId { get { return 12; } }
        public virtual int SchemaId { get { return 2; } }
        /// <summary>
        /// Every call returns the same shared instance, and Work is mutable, so a change made
        /// through Empty is seen by every other user of Empty.
        /// </summary>
        public static Work Empty {get {  return Singleton.Instance; }}

        /// <summary>
        /// Uses the runtime type, so a subclass instance reports the subclass name rather than
        /// Work.
        /// </summary>
        public string MessageTypeName { get { return this.GetType().FullName; } }

        /// <summary>
        /// Bit 0 records that WorkId was assigned and bit 1 that ComposerId was. Only those two
        /// setters raise them, Clear zeroes them, and Validate reads them to report a missing
        /// identifier.
        /// </summary>
        private uint _setFlag0;

        private Sooid _WorkId;
        public Sooid WorkId
        {
            // Any assignment raises bit 0, even one with the default value.
            set { _WorkId = value; _setFlag0 |= (1 << 0); }
            get { return _WorkId; }
        }

        private Sooid? _ZalsabexWorkId;
        public Sooid? ZalsabexWorkId
        {
            set { _ZalsabexWorkId = value; }
            get { return _ZalsabexWorkId; }
        }

        /// <summary>
        /// The list exists from construction, so the getter is never null after construction and
        /// Clone or SetField can append at once.
        /// </summary>
        private List<Sooid> _SourceWorkIds = new List<Sooid>();
        public IList<Sooid> SourceWorkIds
        {
            // The setter copies the given sequence into a new list, so later changes to the
            // caller's list are not seen here, and passing null makes the List constructor throw
            // ArgumentNullException. The getter returns the live list, so callers who add to it
            // change this message directly.
            set { _SourceWorkIds = new List<Sooid>((IList<Sooid>)value); }
            get { return _SourceWorkIds; }
        }

        private List<Sooid> _ComposerIds = new List<Sooid>();
        public IList<Sooid> ComposerIds
        {
            set { _ComposerIds = new List<Sooid>((IList<Sooid>)value); }
            get { return _ComposerIds; }
        }

        private Sooid _ComposerId;
        public Sooid ComposerId
        {
            // Raises bit 1, which Validate requires along with bit 0.
            set { _ComposerId = value; _setFlag0 |= (1 << 1); }
            get { return _ComposerId; }
        }

        private string _Title;
        public string Title
        {
            set { _Title = value; }
            get { return _Title; }
        }

        private string _Type;
        public string Type
        {
            set { _Type = value; }
            get { return _Type; }
        }

        private List<string> _Genres = new List<string>();
        public IList<string> Genres
        {
            set { _Genres = new List<string>((IList<string>)value); }
            get { return _Genres; }
        }

        private string _Period;
        public string Period
        {
            set { _Period = value; }
            get { return _Period; }
        }

        private string _Form;
        public string Form
        {
            set { _Form = value; }
            get { return _Form; }
        }

        /// <summary>
        /// DateTime here is Eldelin.Msg.Common.DateTime through the using alias, not
        /// System.DateTime. It is a reference that may be null, which the null checks in Clone,
        /// Serialize(IMessageWriter) and Validate rely on.
        /// </summary>
        private DateTime _CompositionStartDate;
        public DateTime CompositionStartDate
        {
            set { _CompositionStartDate = value; }
            get { return _CompositionStartDate; }
        }

        private DateTime _CompositionEndDate;
        public DateTime CompositionEndDate
        {
            set { _CompositionEndDate = value; }
            get { return _CompositionEndDate; }
        }

        private Description _Description;
        public Description Description
        {
            set { _Description = value; }
            get { return _Description; }
        }

        private List<Part> _Parts = new List<Part>();
        public IList<Part> Parts
        {
            set { _Parts = new List<Part>((IList<Part>)value); }
            get { return _Parts; }
        }

        private List<Section> _Sections = new List<Section>();
        public IList<Section> Sections
        {
            set { _Sections = new List<Section>((IList<Section>)value); }
            get { return _Sections; }
        }

        private int? _GlobalWorkImportance;
        public int? GlobalWorkImportance
        {
            set { _GlobalWorkImportance = value; }
            get { return _GlobalWorkImportance; }
        }

        private string _MainClassificationNumber;
        public string MainClassificationNumber
        {
            set { _MainClassificationNumber = value; }
            get { return _MainClassificationNumber; }
        }

        private string _SecondaryClassificationNumber;
        public string SecondaryClassificationNumber
        {
            set { _SecondaryClassificationNumber = value; }
            get { return _SecondaryClassificationNumber; }
        }

        /// <summary>
        /// Kept as a nullable enum. In binary form it travels as its numeric value, and in named
        /// form as the member name.
        /// </summary>
        private WorkMusicType? _MusicType;
        public WorkMusicType? MusicType
        {
            set { _MusicType = value; }
            get { return _MusicType; }
        }

        private int? _PerformanceCount;
        public int? PerformanceCount
        {
            set { _PerformanceCount = value; }
            get { return _PerformanceCount; }
        }

        private List<Image> _Images = new List<Image>();
        public IList<Image> Images
        {
            set { _Images = new List<Image>((IList<Image>)value); }
            get { return _Images; }
        }

        private int? _LengthSeconds;
        public int? LengthSeconds
        {
            set { _LengthSeconds = value; }
            get { return _LengthSeconds; }
        }

        private long? _ContentHash;
        public long? ContentHash
        {
            set { _ContentHash = value; }
            get { return _ContentHash; }
        }

        private long? _Timestamp;
        public long? Timestamp
        {
            set { _Timestamp = value; }
            get { return _Timestamp; }
        }

        /// <summary>
        /// May hold any IMessage. Clone needs the value to also implement ICloneable, and
        /// MakeObjectField never creates one.
        /// </summary>
        private IMessage _UserData;
        public IMessage UserData
        {
            set { _UserData = value; }
            get { return _UserData; }
        }

        private bool? _IsGloballyInteresting;
        public bool? IsGloballyInteresting
        {
            set { _IsGloballyInteresting = value; }
            get { return _IsGloballyInteresting; }
        }

        private List<CatalogNumber> _CatalogNumbers = new List<CatalogNumber>();
        public IList<CatalogNumber> CatalogNumbers
        {
            set { _CatalogNumbers = new List<CatalogNumber>((IList<CatalogNumber>)value); }
            get { return _CatalogNumbers; }
        }

        private List<Sooid> _SampleAlbumCoverIds = new List<Sooid>();
        public IList<Sooid> SampleAlbumCoverIds
        {
            set { _SampleAlbumCoverIds = new List<Sooid>((IList<Sooid>)value); }
            get { return _SampleAlbumCoverIds; }
        }

        private double? _Popularity;
        public double? Popularity
        {
            set { _Popularity = value; }
            get { return _Popularity; }
        }

        private double? _Weight;
        public double? Weight
        {
            set { _Weight = value; }
            get { return _Weight; }
        }

        /// <summary>
        /// Writes each field in a fixed order. Deserialize reads them back in exactly this order,
        /// so any added, removed or reordered field must change in both methods together. Nullable
        /// values use the optional writers, while WorkId, ComposerId and Title use the plain ones.
        /// </summary>
        public virtual void Serialize(Stream s)
        {
            BinaryMessageUtils.WriteSooid(WorkId, s);
            BinaryMessageUtils.WriteOptionalSooid(ZalsabexWorkId, s);
            BinaryMessageUtils.WriteSooidArray(SourceWorkIds, s);
            BinaryMessageUtils.WriteSooidArray(ComposerIds, s);
            BinaryMessageUtils.WriteSooid(ComposerId, s);
            // Title goes through the plain string writer, unlike the optional strings around it.
            // Validate is where a null Title is reported.
            BinaryMessageUtils.WriteString(Title, s);
            BinaryMessageUtils.WriteOptionalString(Type, s);
            BinaryMessageUtils.WriteStringArray(Genres, s);
            BinaryMessageUtils.WriteOptionalString(Period, s);
            BinaryMessageUtils.WriteOptionalString(Form, s);
            BinaryMessageUtils.WriteOptionalObject(CompositionStartDate, s);
            BinaryMessageUtils.WriteOptionalObject(CompositionEndDate, s);
            BinaryMessageUtils.WriteOptionalObject(Description, s);
            BinaryMessageUtils.WriteObjectArray(Parts, s);
            BinaryMessageUtils.WriteObjectArray(Sections, s);
            BinaryMessageUtils.WriteOptionalInteger(GlobalWorkImportance, s);
            BinaryMessageUtils.WriteOptionalString(MainClassificationNumber, s);
            BinaryMessageUtils.WriteOptionalString(SecondaryClassificationNumber, s);
            // Written as the enum's numeric value, or as an absent integer when null. Deserialize
            // casts that number back, so renumbering WorkMusicType members changes what stored
            // data means.
            BinaryMessageUtils.WriteOptionalInteger((MusicType == null ? (int?)null : (int?)MusicType), s);
            BinaryMessageUtils.WriteOptionalInteger(PerformanceCount, s);
            BinaryMessageUtils.WriteObjectArray(Images, s);
            BinaryMessageUtils.WriteOptionalInteger(LengthSeconds, s);
            BinaryMessageUtils.WriteOptionalLong(ContentHash, s);
            BinaryMessageUtils.WriteOptionalLong(Timestamp, s);
            // UserData is written as a general message, since its declared type is only IMessage.
            BinaryMessageUtils.WriteOptionalMessage(UserData, s);
            BinaryMessageUtils.WriteOptionalBoolean(IsGloballyInteresting, s);
            BinaryMessageUtils.WriteObjectArray(CatalogNumbers, s);
            BinaryMessageUtils.WriteSooidArray(SampleAlbumCoverIds, s);
            BinaryMessageUtils.WriteOptionalDouble(Popularity, s);
            BinaryMessageUtils.WriteOptionalDouble(Weight, s);
        }

        /// <summary>
        /// Reads from r starting at pos. Each reader takes pos by reference and moves it past what
        /// it consumed, so on return pos points just after this message and a caller can go on
        /// reading the same buffer. Values go through the property setters. That raises the WorkId
        /// and ComposerId bits, so a decoded message passes those two checks in Validate, and each
        /// returned list is copied into a fresh one.
        /// </summary>
        public virtual void Deserialize(byte[] r, ref int pos)
        {
            WorkId = BinaryMessageUtils.ReadSooid(r, ref pos);
            ZalsabexWorkId = BinaryMessageUtils.ReadOptionalSooid(r, ref pos);
            SourceWorkIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
            ComposerIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
            ComposerId = BinaryMessageUtils.ReadSooid(r, ref pos);
            Title = BinaryMessageUtils.ReadString(r, ref pos);
            Type = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            Genres = BinaryMessageUtils.ReadStringArray(r, ref pos);
            Period = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            Form = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            CompositionStartDate = (DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
            CompositionEndDate = (DateTime)BinaryMessageUtils.ReadOptionalObject(1, 2, "Eldelin.Msg.Common.DateTime", r, ref pos);
            Description = (Description)BinaryMessageUtils.ReadOptionalObject(2, 20, "Eldelin.Msg.Metadata.Description", r, ref pos);
            Parts = BinaryMessageUtils.ReadObjectArray<Part>(2, 16, "Eldelin.Msg.Metadata.Part", r, ref pos);
            Sections = BinaryMessageUtils.ReadObjectArray<Section>(2, 15, "Eldelin.Msg.Metadata.Section", r, ref pos);
            GlobalWorkImportance = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            MainClassificationNumber = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            SecondaryClassificationNumber = BinaryMessageUtils.ReadOptionalString(r, ref pos);
            // The value is read as an optional integer and cast only when present, so an absent
            // value stays null instead of becoming the member with value 0.
            int? tmpEnumRead25 = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            var finalEnumValue25 = tmpEnumRead25 == null ? (WorkMusicType?)null : (WorkMusicType?)tmpEnumRead25;
            MusicType = finalEnumValue25;
            PerformanceCount = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            Images = BinaryMessageUtils.ReadObjectArray<Image>(2, 26, "Eldelin.Msg.Metadata.Image", r, ref pos);
            LengthSeconds = BinaryMessageUtils.ReadOptionalInteger(r, ref pos);
            ContentHash = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
            Timestamp = BinaryMessageUtils.ReadOptionalLong(r, ref pos);
            UserData = BinaryMessageUtils.ReadOptionalMessage(r, ref pos);
            IsGloballyInteresting = BinaryMessageUtils.ReadOptionalBoolean(r, ref pos);
            CatalogNumbers = BinaryMessageUtils.ReadObjectArray<CatalogNumber>(2, 13, "Eldelin.Msg.Metadata.CatalogNumber", r, ref pos);
            SampleAlbumCoverIds = BinaryMessageUtils.ReadSooidArray(r, ref pos);
            Popularity = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
            Weight = BinaryMessageUtils.ReadOptionalDouble(r, ref pos);
        }

        /// <summary>
        /// Text output is delegated to StringMessageWriter, which receives the whole message.
        /// </summary>
        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Assigns one field by name from a boxed value. Switching on the first character narrows
        /// the string comparisons. An empty name throws IndexOutOfRangeException and a null name
        /// throws NullReferenceException before any lookup. The casts are unboxing conversions, so
        /// the boxed type must match exactly: a boxed int passed as Weight throws
        /// InvalidCastException rather than becoming a double.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name[0])
            {
                case 'W':
                {
                    if (name == "WorkId") { Sooid v = (Sooid)value; WorkId = v; return; }
                    if (name == "Weight") { double v = (double)value; Weight = v; return; }
                    break;
                }
                case 'R':
                {
                    if (name == "ZalsabexWorkId") { Sooid v = (Sooid)value; ZalsabexWorkId = v; return; }
                    break;
                }
                case 'S':
                {
                    // List names append one element per call instead of replacing the list. For
                    // example, calling SetField("SourceWorkIds", id) twice leaves two entries, and
                    // earlier entries are kept.
                    if (name == "SourceWorkIds") { Sooid v = (Sooid)value; _SourceWorkIds.Add(v); return; }
                    if (name == "Sections") { Section v = (Section)value; _Sections.Add(v); return; }
                    if (name == "SecondaryClassificationNumber") { string v = (string)value; SecondaryClassificationNumber = v; return; }
                    if (name == "SampleAlbumCoverIds") { Sooid v = (Sooid)value; _SampleAlbumCoverIds.Add(v); return; }
                    break;
                }
                case 'C':
                {
                    if (name == "ComposerIds") { Sooid v = (Sooid)value; _ComposerIds.Add(v); return; }
                    // Goes through the property, so it raises bit 1 just as direct assignment
                    // does.
                    if (name == "ComposerId") { Sooid v = (Sooid)value; ComposerId = v; return; }
                    if (name == "CompositionStartDate") { DateTime v = (DateTime)value; CompositionStartDate = v; return; }
                    if (name == "CompositionEndDate") { DateTime v = (DateTime)value; CompositionEndDate = v; return; }
                    if (name == "ContentHash") { long v = (long)value; ContentHash = v; return; }
                    if (name == "CatalogNumbers") { CatalogNumber v = (CatalogNumber)value; _CatalogNumbers.Add(v); return; }
                    break;
                }
                case 'T':
                {
                    if (name == "Title") { string v = (string)value; Title = v; return; }
                    if (name == "Type") { string v = (string)value; Type = v; return; }
                    if (name == "Timestamp") { long v = (long)value; Timestamp = v; return; }
                    break;
                }
                case 'G':
                {
                    if (name == "Genres") { string v = (string)value; _Genres.Add(v); return; }
                    if (name == "GlobalWorkImportance") { int v = (int)value; GlobalWorkImportance = v; return; }
                    break;
                }
                case 'P':
                {
                    if (name == "Period") { string v = (string)value; Period = v; return; }
                    if (name == "Parts") { Part v = (Part)value; _Parts.Add(v); return; }
                    if (name == "PerformanceCount") { int v = (int)value; PerformanceCount = v; return; }
                    if (name == "Popularity") { double v = (double)value; Popularity = v; return; }
                    break;
                }
                case 'F':
                {
                    if (name == "Form") { string v = (string)value; Form = v; return; }
                    break;
                }
                case 'D':
                {
                    if (name == "Description") { Description v = (Description)value; Description = v; return; }
                    break;
                }
                case 'M':
                {
                    if (name == "MainClassificationNumber") { string v = (string)value; MainClassificationNumber = v; return; }
                    // MusicType is not cast directly. EnumHelper.SetFieldParse converts the value
                    // and receives _dynamicmessage by reference.
                    if (name == "MusicType") { WorkMusicType v = (WorkMusicType)EnumHelper.SetFieldParse(name, typeof(WorkMusicType), value, ref _dynamicmessage); MusicType = v; return; }
                    break;
                }
                case 'I':
                {
                    if (name == "Images") { Image v = (Image)value; _Images.Add(v); return; }
                    if (name == "IsGloballyInteresting") { bool v = (bool)value; IsGloballyInteresting = v; return; }
                    break;
                }
                case 'L':
                {
                    if (name == "LengthSeconds") { int v = (int)value; LengthSeconds = v; return; }
                    break;
                }
                case 'U':
                {
                    if (name == "UserData") { IMessage v = (IMessage)value; UserData = v; return; }
                    break;
                }
            }

            // Reached only when no case returned, meaning the name is not one this method handles.
            // The value is then kept in the dynamic message, which is created on first use.
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Builds an independent copy. Scalars, strings and identifiers are assigned, and each list
        /// is refilled element by element into the new instance's empty list. Parts, Sections,
        /// Images, CatalogNumbers, the two dates, Description and UserData are cloned, so later
        /// edits to nested objects in one copy do not reach the other.
        /// </summary>
        public object Clone()
        {
            Work m = new Work();
            // Assigned through the setters, so the copy has both identifier bits raised whatever
            // the source's bits were.
            m.WorkId = WorkId;
            m.ZalsabexWorkId = ZalsabexWorkId;
            foreach (Sooid x in _SourceWorkIds) { m.SourceWorkIds.Add(x); }
            foreach (Sooid x in _ComposerIds) { m.ComposerIds.Add(x); }
            m.ComposerId = ComposerId;
            m.Title = Title;
            m.Type = Type;
            foreach (string x in _Genres) { m.Genres.Add(x); }
            m.Period = Period;
            m.Form = Form;
            if (_CompositionStartDate != null)
            {
                m.CompositionStartDate = (DateTime)CompositionStartDate.Clone();
            }
            if (_CompositionEndDate != null)
            {
                m.CompositionEndDate = (DateTime)CompositionEndDate.Clone();
            }
            if (Description != null)
            {
                m.Description = (Description)Description.Clone();
            }
            foreach (Part x in _Parts) { m.Parts.Add((Part)x.Clone()); }
            foreach (Section x in _Sections) { m.Sections.Add((Section)x.Clone()); }
            m.GlobalWorkImportance = GlobalWorkImportance;
            m.MainClassificationNumber = MainClassificationNumber;
            m.SecondaryClassificationNumber = SecondaryClassificationNumber;
            m.MusicType = MusicType;
            m.PerformanceCount = PerformanceCount;
            foreach (Image x in _Images) { m.Images.Add((Image)x.Clone()); }
            m.LengthSeconds = LengthSeconds;
            m.ContentHash = ContentHash;
            m.Timestamp = Timestamp;
            // UserData is cast to ICloneable before cloning, and a value that does not implement
            // it throws InvalidCastException here.
            if (_UserData != null)
            {
                m.UserData = (IMessage)((ICloneable)UserData).Clone();
            }
            m.IsGloballyInteresting = IsGloballyInteresting;
            foreach (CatalogNumber x in _CatalogNumbers) { m.CatalogNumbers.Add((CatalogNumber)x.Clone()); }
            foreach (Sooid x in _SampleAlbumCoverIds) { m.SampleAlbumCoverIds.Add(x); }
            m.Popularity = Popularity;
            m.Weight = Weight;
            // Fields kept by the dynamic message are copied too, so the clone writes them out just
            // as the source does.
            if (_dynamicmessage != null)
            {
                m._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            }
            return m;
        }

        /// <summary>
        /// Writes the message as named fields. Nullable and reference fields are skipped when
        /// absent, while every list is wrapped in BeginArray and EndArray even when empty, with
        /// each element written under the list's own name. WorkId, ComposerId and Title are written
        /// unconditionally, so Title is passed as null if it was never set.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            writer.WriteField("WorkId", _WorkId);
            if (_ZalsabexWorkId.HasValue)
            {
                writer.WriteField("ZalsabexWorkId", _ZalsabexWorkId.Value);
            }
            writer.BeginArray("SourceWorkIds");
            foreach (Sooid x in _SourceWorkIds)
            {
                writer.WriteField("SourceWorkIds", x);
            }
            writer.EndArray("SourceWorkIds");
            writer.BeginArray("ComposerIds");
            foreach (Sooid x in _ComposerIds)
            {
                writer.WriteField("ComposerIds", x);
            }
            writer.EndArray("ComposerIds");
            writer.WriteField("ComposerId", _ComposerId);
            writer.WriteField("Title", _Title);
            if (_Type != null)
            {
                writer.WriteField("Type", _Type);
            }
            writer.BeginArray("Genres");
            foreach (string x in _Genres)
            {
                writer.WriteField("Genres", x);
            }
            writer.EndArray("Genres");
            if (_Period != null)
            {
                writer.WriteField("Period", _Period);
            }
            if (_Form != null)
            {
                writer.WriteField("Form", _Form);
            }
            if (_CompositionStartDate != null)
            {
                writer.WriteObject("CompositionStartDate", _CompositionStartDate);
            }
            if (_CompositionEndDate != null)
            {
                writer.WriteObject("CompositionEndDate", _CompositionEndDate);
            }
            if (_Description != null)
            {
                writer.WriteObject("Description", _Description);
            }
            writer.BeginArray("Parts");
            foreach (Part x in _Parts)
            {
                writer.WriteObject("Parts", x);
            }
            writer.EndArray("Parts");
            writer.BeginArray("Sections");
            foreach (Section x in _Sections)
            {
                writer.WriteObject("Sections", x);
            }
            writer.EndArray("Sections");
            if (_GlobalWorkImportance.HasValue)
            {
                writer.WriteField("GlobalWorkImportance", _GlobalWorkImportance.Value);
            }
            if (_MainClassificationNumber != null)
            {
                writer.WriteField("MainClassificationNumber", _MainClassificationNumber);
            }
            if (_SecondaryClassificationNumber != null)
            {
                writer.WriteField("SecondaryClassificationNumber", _SecondaryClassificationNumber);
            }
            // Written by member name, and a value named Messaging_Unknown is left out just like
            // null. A number with no matching member, such as (WorkMusicType)99, is written as
            // "99", because Enum.ToString falls back to the numeric text.
            if (_MusicType.HasValue)
            {
                string temp27 = _MusicType.Value.ToString();
                if (temp27 != "Messaging_Unknown")
                    writer.WriteField("MusicType", _MusicType.Value.ToString());
            }
            if (_PerformanceCount.HasValue)
            {
                writer.WriteField("PerformanceCount", _PerformanceCount.Value);
            }
            writer.BeginArray("Images");
            foreach (Image x in _Images)
            {
                writer.WriteObject("Images", x);
            }
            writer.EndArray("Images");
            if (_LengthSeconds.HasValue)
            {
                writer.WriteField("LengthSeconds", _LengthSeconds.Value);
            }
            if (_ContentHash.HasValue)
            {
                writer.WriteField("ContentHash", _ContentHash.Value);
            }
            if (_Timestamp.HasValue)
            {
                writer.WriteField("Timestamp", _Timestamp.Value);
            }
            if (_UserData != null)
            {
                writer.WriteMessage("UserData", _UserData);
            }
            if (_IsGloballyInteresting.HasValue)
            {
                writer.WriteField("IsGloballyInteresting", _IsGloballyInteresting.Value);
            }
            writer.BeginArray("CatalogNumbers");
            foreach (CatalogNumber x in _CatalogNumbers)
            {
                writer.WriteObject("CatalogNumbers", x);
            }
            writer.EndArray("CatalogNumbers");
            writer.BeginArray("SampleAlbumCoverIds");
            foreach (Sooid x in _SampleAlbumCoverIds)
            {
                writer.WriteField("SampleAlbumCoverIds", x);
            }
            writer.EndArray("SampleAlbumCoverIds");
            if (_Popularity.HasValue)
            {
                writer.WriteField("Popularity", _Popularity.Value);
            }
            if (_Weight.HasValue)
            {
                writer.WriteField("Weight", _Weight.Value);
            }
            // Written last, so unmatched fields follow all known ones in the output.
            if (_dynamicmessage != null)
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Used when a reader meets a nested object. It creates the empty object, attaches it to
        /// this message and returns it, so the caller fills it in place. Single-valued names
        /// replace any existing object. List names append a new element on each call, so three
        /// Parts in the input mean three calls and three entries.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (name == "CompositionStartDate")
            {
                _CompositionStartDate = new DateTime();
                return _CompositionStartDate;
            }
            if (name == "CompositionEndDate")
            {
                _CompositionEndDate = new DateTime();
                return _CompositionEndDate;
            }
            if (name == "Description")
            {
                _Description = new Description();
                return _Description;
            }
            if (name == "Parts")
            {
                Part m = new Part();
                _Parts.Add(m);
                return m;
            }
            if (name == "Sections")
            {
                Section m = new Section();
                _Sections.Add(m);
                return m;
            }
            if (name == "Images")
            {
                Image m = new Image();
                _Images.Add(m);
                return m;
            }
            // No object is created for UserData: null is returned, and the name does not reach the
            // dynamic message.
            if (name == "UserData")
            {
                return null;
            }
            if (name == "CatalogNumbers")
            {
                CatalogNumber m = new CatalogNumber();
                _CatalogNumbers.Add(m);
                return m;
            }
            // Any other name goes to the dynamic message, created if needed, and its result is
            // cast to IMessage.
            if (_dynamicmessage == null)
            {
                _dynamicmessage = new DynamicMessage();
            }
            return (IMessage)_dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Throws FormatException for the first missing required field, checking WorkId, ComposerId
        /// and Title in that order. It then validates each nested object that is present, passing
        /// an extended path. Optional scalars and strings are not checked.
        /// </summary>
        public void Validate(string prefix)
        {
            // The identifiers are checked through their bits rather than their values, so a
            // default identifier assigned through the setter passes.
            if ((_setFlag0 & (1 << 0)) == 0)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
            }
            if ((_setFlag0 & (1 << 1)) == 0)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/ComposerId is missing", prefix));
            }
            if (_Title == null)
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/Title is missing", prefix));
            }
            if (_CompositionStartDate != null)
            {
                _CompositionStartDate.Validate(prefix + "/CompositionStartDate");
            }
            if (_CompositionEndDate != null)
            {
                _CompositionEndDate.Validate(prefix + "/CompositionEndDate");
            }
            if (_Description != null)
            {
                _Description.Validate(prefix + "/Description");
            }
            // List elements get their index before the field name. With prefix "/W", the second
            // Part is validated with "/W[1]/Parts". The same counter is reset to 0 before each
            // list.
            int i31 = 0;
            foreach (Part x in _Parts)
            {
                x.Validate(prefix + "[" + i31.ToString() + "]" + "/Parts");
                i31++;
            }

            i31 = 0;
            foreach (Section x in _Sections)
            {
                x.Validate(prefix + "[" + i31.ToString() + "]" + "/Sections");
                i31++;
            }

            i31 = 0;
            foreach (Image x in _Images)
            {
                x.Validate(prefix + "[" + i31.ToString() + "]" + "/Images");
                i31++;
            }

            i31 = 0;
            foreach (CatalogNumber x in _CatalogNumbers)
            {
                x.Validate(prefix + "[" + i31.ToString() + "]" + "/CatalogNumbers");
                i31++;
            }
        }

        /// <summary>
        /// Returns the instance to the state it had after construction, so it can be reused, for
        /// example before another Deserialize. Lists are emptied in place, so a list reference
        /// taken earlier from a getter is emptied too. Nested objects are dropped, not cleared.
        /// </summary>
        public void Clear()
        {
            _WorkId = default(Sooid);
            _ZalsabexWorkId = default(Sooid?);
            _SourceWorkIds.Clear();
            _ComposerIds.Clear();
            _ComposerId = default(Sooid);
            _Title = null;
            _Type = null;
            _Genres.Clear();
            _Period = null;
            _Form = null;
            _CompositionStartDate = null;
            _CompositionEndDate = null;
            _Description = null;
            _Parts.Clear();
            _Sections.Clear();
            _GlobalWorkImportance = default(int?);
            _MainClassificationNumber = null;
            _SecondaryClassificationNumber = null;
            _MusicType = default(WorkMusicType?);
            _PerformanceCount = default(int?);
            _Images.Clear();
            _LengthSeconds = default(int?);
            _ContentHash = default(long?);
            _Timestamp = default(long?);
            _UserData = null;
            _IsGloballyInteresting = default(bool?);
            _CatalogNumbers.Clear();
            _SampleAlbumCoverIds.Clear();
            _Popularity = default(double?);
            _Weight = default(double?);
            // With the bits zeroed, Validate fails on WorkId again until that identifier is
            // reassigned.
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        /// <summary>
        /// Holds the instance returned by Empty. Its private constructor stops other code from
        /// creating Singleton objects, and the static field is initialized once per application
        /// domain.
        /// </summary>
        internal class Singleton
        {
            private Singleton() { }
            public static Work Instance = new Work();
        }
    }
}
