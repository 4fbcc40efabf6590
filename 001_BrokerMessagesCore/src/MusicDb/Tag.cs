/*
 * Holds one tag as a message: a required id, two timestamps and a name, plus many optional fields,
 * a list of TagItem entries, and optional smart-tag type and criteria bytes. Values arrive by name
 * through SetField. Enum-typed names are parsed by EnumHelper, list entries are appended, and
 * unknown names go to a DynamicMessage that is created when first needed. A bit mask records which
 * of the three non-nullable value fields were assigned, because their types cannot hold null.
 * Validate reads that mask together with a null check on Name, then validates each item. Serialize
 * writes the fields in a fixed order, leaving out absent optional fields and unknown enum values.
 */
using System;
using System.Collections.Generic;
using Messaging;
using Eldelin.Msg.Metadata;

namespace MusicDb
{
    public class Tag : IMessage, ICloneable
    {
        internal class Singleton
        {
            internal static Tag Instance = new Tag();
            private Singleton() { }
        }

        public string MessageTypeName { get { return GetType().FullName; } }
        /// <summary>
        /// Every read of Empty returns the same shared instance, created once by the nested class's
        /// static field.
        /// </summary>
        public static Tag Empty { get { return Singleton.Instance; } }

        private DynamicMessage _dynamicmessage;
        /// <summary>
        /// Bits record which non-nullable value fields were assigned: 1 for TagId, 2 for Timestamp,
        /// 4 for CreateTimestamp. Each setter ORs in its bit. Setting only TagId and Timestamp
        /// leaves the mask at 3, and 3 &amp; 4 is 0, so Validate reports CreateTimestamp as
        /// missing.
        /// </summary>
        private uint _setFlag0;
        private Sooid _TagId;
        private Guid? _BrokerId;
        private Sooid? _ProfileId;
        private TagType? _Type;
        private TagSubtype? _Subtype;
        private string _AnalyticsState;
        /// <summary>
        /// These two timestamps are plain longs, so 0 cannot mean "not set". That is why their
        /// presence is tracked in _setFlag0 and not by the value itself.
        /// </summary>
        private long _Timestamp;
        private long _CreateTimestamp;
        private bool? _IsDeleted;
        private string _Name;
        private long? _ImageId;
        private string _Description;
        private bool? _WasMigrated;
        private bool? _IsShowWhenEmpty;
        private SmartTagType? _SmartType;
        /// <summary>
        /// Holds a reference to the byte array. The property neither copies the array on get nor on
        /// set.
        /// </summary>
        private byte[] _SmartCriteria;
        private Guid? _StorageBackendId;
        private Sooid? _FileKey;
        private long? _ModificationTime;
        private long? _CreationTime;
        /// <summary>
        /// Starts empty. Entries are added through the Items getter, through SetField with the name
        /// "Items", or through MakeObjectField.
        /// </summary>
        private List<TagItem> _Items = new List<TagItem>();

        public Sooid TagId
        {
            get { return _TagId; }
            set { _TagId = value; _setFlag0 |= 1u; }
        }

        public Guid? BrokerId { get { return _BrokerId; } set { _BrokerId = value; } }
        public Sooid? ProfileId { get { return _ProfileId; } set { _ProfileId = value; } }
        public TagType? Type { get { return _Type; } set { _Type = value; } }
        public TagSubtype? Subtype { get { return _Subtype; } set { _Subtype = value; } }
        public string AnalyticsState { get { return _AnalyticsState; } set { _AnalyticsState = value; } }

        public long Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; _setFlag0 |= 2u; }
        }

        public long CreateTimestamp
        {
            get { return _CreateTimestamp; }
            set { _CreateTimestamp = value; _setFlag0 |= 4u; }
        }

        public bool? IsDeleted { get { return _IsDeleted; } set { _IsDeleted = value; } }
        public string Name { get { return _Name; } set { _Name = value; } }
        public long? ImageId { get { return _ImageId; } set { _ImageId = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }
        public bool? WasMigrated { get { return _WasMigrated; } set { _WasMigrated = value; } }
        public bool? IsShowWhenEmpty { get { return _IsShowWhenEmpty; } set { _IsShowWhenEmpty = value; } }

        /// <summary>
        /// The getter returns the live list. The setter copies the given items into a new list, and
        /// passing null throws from the List constructor.
        /// </summary>
        public IList<TagItem> Items
        {
            get { return _Items; }
            set { _Items = new List<TagItem>(value); }
        }

        public SmartTagType? SmartType { get { return _SmartType; } set { _SmartType = value; } }
        public byte[] SmartCriteria { get { return _SmartCriteria; } set { _SmartCriteria = value; } }
        public Guid? StorageBackendId { get { return _StorageBackendId; } set { _StorageBackendId = value; } }
        public Sooid? FileKey { get { return _FileKey; } set { _FileKey = value; } }
        public long? ModificationTime { get { return _ModificationTime; } set { _ModificationTime = value; } }
        public long? CreationTime { get { return _CreationTime; } set { _CreationTime = value; } }

        public override string ToString()
        {
            return StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Dispatches on the field name. Every case returns, so their order has no effect, and only
        /// names that match no case reach the dynamic store.
        /// </summary>
        public void SetField(string name, object value)
        {
            switch (name)
            {
                case "TagId":
                    TagId = (Sooid)value;
                    return;
                case "Type":
                    // The parse helper receives the dynamic store by reference, so it can create
                    // or change it. Its result is cast to TagType. Subtype and SmartType below use
                    // the same helper with their own enum types.
                    Type = (TagType)EnumHelper.SetFieldParse(name, typeof(TagType), value, ref _dynamicmessage);
                    return;
                case "Timestamp":
                    Timestamp = (long)value;
                    return;
                case "BrokerId":
                    BrokerId = (Guid)value;
                    return;
                case "ProfileId":
                    ProfileId = (Sooid)value;
                    return;
                case "Subtype":
                    Subtype = (TagSubtype)EnumHelper.SetFieldParse(name, typeof(TagSubtype), value, ref _dynamicmessage);
                    return;
                case "SmartType":
                    SmartType = (SmartTagType)EnumHelper.SetFieldParse(name, typeof(SmartTagType), value, ref _dynamicmessage);
                    return;
                case "SmartCriteria":
                    SmartCriteria = (byte[])value;
                    return;
                case "StorageBackendId":
                    StorageBackendId = (Guid)value;
                    return;
                case "AnalyticsState":
                    AnalyticsState = (string)value;
                    return;
                case "CreateTimestamp":
                    CreateTimestamp = (long)value;
                    return;
                case "CreationTime":
                    CreationTime = (long)value;
                    return;
                case "IsDeleted":
                    IsDeleted = (bool)value;
                    return;
                case "ImageId":
                    ImageId = (long)value;
                    return;
                case "IsShowWhenEmpty":
                    IsShowWhenEmpty = (bool)value;
                    return;
                // Items arrives one element per call, and each element is appended to the list.
                case "Items":
                    _Items.Add((TagItem)value);
                    return;
                case "Name":
                    Name = (string)value;
                    return;
                case "Description":
                    Description = (string)value;
                    return;
                case "WasMigrated":
                    WasMigrated = (bool)value;
                    return;
                case "FileKey":
                    FileKey = (Sooid)value;
                    return;
                case "ModificationTime":
                    ModificationTime = (long)value;
                    return;
            }
            // Any other name falls through to the dynamic store, which is created on first use.
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Copies every known field through its property, which also sets all three of the copy's
        /// flag bits whatever this object's flags are. Items are cloned one by one, but
        /// SmartCriteria is assigned as the same array, so the copy and this object share its
        /// bytes.
        /// </summary>
        public object Clone()
        {
            var copy = new Tag();
            copy.TagId = TagId;
            copy.BrokerId = BrokerId;
            copy.ProfileId = ProfileId;
            copy.Type = Type;
            copy.Subtype = Subtype;
            copy.AnalyticsState = AnalyticsState;
            copy.Timestamp = Timestamp;
            copy.CreateTimestamp = CreateTimestamp;
            copy.IsDeleted = IsDeleted;
            copy.Name = Name;
            copy.ImageId = ImageId;
            copy.Description = Description;
            copy.WasMigrated = WasMigrated;
            copy.IsShowWhenEmpty = IsShowWhenEmpty;
            foreach (var item in _Items)
                copy.Items.Add((TagItem)item.Clone());
            copy.SmartType = SmartType;
            copy.SmartCriteria = SmartCriteria;
            copy.StorageBackendId = StorageBackendId;
            copy.FileKey = FileKey;
            copy.ModificationTime = ModificationTime;
            copy.CreationTime = CreationTime;
            if (_dynamicmessage != null)
                copy._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
            return copy;
        }

        public void Serialize(IMessageWriter writer)
        {
            // TagId is written whether or not its flag is set. An unassigned id goes out as the
            // default Sooid.
            writer.WriteField("TagId", _TagId);
            if (_BrokerId.HasValue)
                writer.WriteField("BrokerId", _BrokerId.Value);
            if (_ProfileId.HasValue)
                writer.WriteField("ProfileId", _ProfileId.Value);
            // Enums are written as their name strings. A value whose name is "Messaging_Unknown"
            // is left out, the same as an absent value.
            if (_Type.HasValue && _Type.Value.ToString() != "Messaging_Unknown")
                writer.WriteField("Type", _Type.Value.ToString());
            if (_Subtype.HasValue && _Subtype.Value.ToString() != "Messaging_Unknown")
                writer.WriteField("Subtype", _Subtype.Value.ToString());
            if (_AnalyticsState != null)
                writer.WriteField("AnalyticsState", _AnalyticsState);
            // Both timestamps and Name are written unconditionally. The timestamps go out as 0 if
            // never assigned, and Name goes out even when null.
            writer.WriteField("Timestamp", _Timestamp);
            writer.WriteField("CreateTimestamp", _CreateTimestamp);
            if (_IsDeleted.HasValue)
                writer.WriteField("IsDeleted", _IsDeleted.Value);
            writer.WriteField("Name", _Name);
            if (_ImageId.HasValue)
                writer.WriteField("ImageId", _ImageId.Value);
            if (_Description != null)
                writer.WriteField("Description", _Description);
            if (_WasMigrated.HasValue)
                writer.WriteField("WasMigrated", _WasMigrated.Value);
            if (_IsShowWhenEmpty.HasValue)
                writer.WriteField("IsShowWhenEmpty", _IsShowWhenEmpty.Value);

            // The Items array is always wrapped in BeginArray and EndArray, so an empty list still
            // produces an empty array.
            writer.BeginArray("Items");
            foreach (var item in _Items)
                writer.WriteObject("Items", item);
            writer.EndArray("Items");

            if (_SmartType.HasValue && _SmartType.Value.ToString() != "Messaging_Unknown")
                writer.WriteField("SmartType", _SmartType.Value.ToString());
            if (_SmartCriteria != null)
                writer.WriteField("SmartCriteria", _SmartCriteria);
            if (_StorageBackendId.HasValue)
                writer.WriteField("StorageBackendId", _StorageBackendId.Value);
            if (_FileKey.HasValue)
                writer.WriteField("FileKey", _FileKey.Value);
            if (_ModificationTime.HasValue)
                writer.WriteField("ModificationTime", _ModificationTime.Value);
            if (_CreationTime.HasValue)
                writer.WriteField("CreationTime", _CreationTime.Value);
            // Unrecognised fields are written last, after all known ones.
            if (_dynamicmessage != null)
                _dynamicmessage.Serialize(writer);
        }

        /// <summary>
        /// For "Items", a new empty TagItem is appended first and then returned for the caller to
        /// fill. All other names are passed to the dynamic store.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if (name == "Items")
            {
                var item = new TagItem();
                _Items.Add(item);
                return item;
            }
            if (_dynamicmessage == null)
                _dynamicmessage = new DynamicMessage();
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws, so a tag missing both TagId
        /// and Name reports only TagId. Item paths combine the prefix, the index and the list name:
        /// prefix "T" and the first item give "T[0]/Items".
        /// </summary>
        public void Validate(string prefix)
        {
            if ((_setFlag0 & 1u) == 0u)
                throw new FormatException(string.Format("Non-nullable field {0}/TagId is missing", prefix));
            if ((_setFlag0 & 2u) == 0u)
                throw new FormatException(string.Format("Non-nullable field {0}/Timestamp is missing", prefix));
            if ((_setFlag0 & 4u) == 0u)
                throw new FormatException(string.Format("Non-nullable field {0}/CreateTimestamp is missing", prefix));
            if (_Name == null)
                throw new FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix));

            int index = 0;
            foreach (var item in _Items)
            {
                item.Validate(prefix + "[" + index.ToString() + "]/Items");
                index++;
            }
        }

        /// <summary>
        /// Clears the flag mask together with the values, so a cleared tag fails Validate until
        /// TagId, Timestamp, CreateTimestamp and Name are set again. Items is emptied in place, so
        /// references already taken from the getter still point at the tag's list.
        /// </summary>
        public void Clear()
        {
            _setFlag0 = 0u;
            _TagId = default(Sooid);
            _BrokerId = null;
            _ProfileId = null;
            _Type = null;
            _Subtype = null;
            _AnalyticsState = null;
            _Timestamp = 0L;
            _CreateTimestamp = 0L;
            _IsDeleted = null;
            _Name = null;
            _ImageId = null;
            _Description = null;
            _WasMigrated = null;
            _IsShowWhenEmpty = null;
            _Items.Clear();
            _SmartType = null;
            _SmartCriteria = null;
            _StorageBackendId = null;
            _FileKey = null;
            _ModificationTime = null;
            _CreationTime = null;
            _dynamicmessage = null;
        }
    }
}
