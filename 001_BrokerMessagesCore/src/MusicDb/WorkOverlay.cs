/*
 * Carries one message built around a required WorkId, with optional scalar values, nullable
 * ClearBase flags and paired Add/Remove lists. A caller sets properties directly, or a message
 * reader drives the object by field name: SetField for scalars and single list items, and
 * MakeObjectField to obtain a fresh nested object that the reader then fills. Names that neither
 * method recognises are handed to a DynamicMessage that is created on first need and kept
 * alongside the typed fields. Serialize writes the typed fields in a fixed order and then the
 * dynamic extras. Validate insists that WorkId was assigned and checks the nested objects, and
 * Clone builds an independent copy, including cloned nested objects and catalog numbers.
 */
namespace MusicDb
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Messaging;

    /// <summary>
    /// Implementing IMessage lets the Messaging writers and readers work with this type purely
    /// through field names, and ICloneable is satisfied by the member-by-member Clone below.
    /// </summary>
    public class WorkOverlay : IMessage, ICloneable
    {
        public WorkOverlay()
        {

        }

        /// <summary>
        /// Every call returns the same shared instance held by the nested Singleton class, not a
        /// new object, so a change made through Empty is seen by every other user of Empty.
        /// </summary>
        public static WorkOverlay Empty
        {
            get
            {
                return Singleton.Instance;
            }
        }

        /// <summary>
        /// The name comes from the runtime type, so for a plain instance it is
        /// "MusicDb.WorkOverlay", and a derived type would report its own full name instead.
        /// </summary>
        public string MessageTypeName
        {
            get
            {
                return GetType().FullName;
            }
        }

        /// <summary>
        /// Holds fields whose names SetField or MakeObjectField do not recognise; it stays null
        /// until the first such name arrives. Once it exists, Serialize writes its contents after
        /// all typed fields and Clone clones it onto the copy.
        /// </summary>
        DynamicMessage _dynamicmessage = null;

        /// <summary>
        /// Bit 1 records that WorkId has been assigned through its setter. Sooid is a value type,
        /// since it is used as Sooid?, so _WorkId can never be null, and only this flag lets
        /// Validate tell an assigned id from the default one.
        /// </summary>
        uint _setFlag0 = 0;

        System.Sooid _WorkId;
        /// <summary>
        /// WorkId is the only property with a presence flag, and Validate rejects the message when
        /// the flag is not set.
        /// </summary>
        public System.Sooid WorkId
        {
            get
            {
                return _WorkId;
            }
            set
            {
                _WorkId = value;
                // The bit is OR-ed in and nothing shown clears it, so assigning the default Sooid
                // still counts as set.
                _setFlag0 |= 1;
            }
        }

        /// <summary>
        /// Left null when no timestamp is given, and Serialize then omits the field entirely
        /// instead of writing a zero.
        /// </summary>
        long? _Timestamp;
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

        /// <summary>
        /// Null means no mapping; Serialize writes the field only when a value is present.
        /// </summary>
        System.Sooid? _WorkMapping;
        public System.Sooid? WorkMapping
        {
            get
            {
                return _WorkMapping;
            }
            set
            {
                _WorkMapping = value;
            }
        }

        /// <summary>
        /// Like every ClearBase flag here, this field has three states: null (never set, not
        /// serialized), true or false. Both true and false are written out, so false is distinct
        /// from absent on the wire.
        /// </summary>
        bool? _ClearBaseComposerIds;
        public bool? ClearBaseComposerIds
        {
            get
            {
                return _ClearBaseComposerIds;
            }
            set
            {
                _ClearBaseComposerIds = value;
            }
        }

        /// <summary>
        /// Each list property returns the live backing list, so callers usually add to it in place.
        /// SetField and MakeObjectField also append to these same backing fields.
        /// </summary>
        List<System.Sooid> _AddComposerIds = new List<System.Sooid>();
        public IList<System.Sooid> AddComposerIds
        {
            get
            {
                return _AddComposerIds;
            }
            set
            {
                // Assigning builds a new list from the given sequence, so later changes to the
                // caller's collection do not reach this message. Passing null makes the List
                // constructor throw ArgumentNullException.
                _AddComposerIds = new List<System.Sooid>(value);
            }
        }

        List<System.Sooid> _RemoveComposerIds = new List<System.Sooid>();
        public IList<System.Sooid> RemoveComposerIds
        {
            get
            {
                return _RemoveComposerIds;
            }
            set
            {
                _RemoveComposerIds = new List<System.Sooid>(value);
            }
        }

        /// <summary>
        /// A null title is not serialized; an empty string is non-null and is written.
        /// </summary>
        string _Title;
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

        bool? _ClearBaseType;
        public bool? ClearBaseType
        {
            get
            {
                return _ClearBaseType;
            }
            set
            {
                _ClearBaseType = value;
            }
        }

        string _Type;
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        bool? _ClearBasePeriod;
        public bool? ClearBasePeriod
        {
            get
            {
                return _ClearBasePeriod;
            }
            set
            {
                _ClearBasePeriod = value;
            }
        }

        string _Period;
        public string Period
        {
            get
            {
                return _Period;
            }
            set
            {
                _Period = value;
            }
        }

        bool? _ClearBaseForm;
        public bool? ClearBaseForm
        {
            get
            {
                return _ClearBaseForm;
            }
            set
            {
                _ClearBaseForm = value;
            }
        }

        string _Form;
        public string Form
        {
            get
            {
                return _Form;
            }
            set
            {
                _Form = value;
            }
        }

        bool? _ClearBaseCompositionStartDate;
        public bool? ClearBaseCompositionStartDate
        {
            get
            {
                return _ClearBaseCompositionStartDate;
            }
            set
            {
                _ClearBaseCompositionStartDate = value;
            }
        }

        /// <summary>
        /// Nested message object that may be null; Clone deep-copies it, Validate checks it under
        /// the "/CompositionStartDate" path and Serialize writes it with WriteObject.
        /// </summary>
        Eldelin.Msg.Common.DateTime _CompositionStartDate;
        public Eldelin.Msg.Common.DateTime CompositionStartDate
        {
            get
            {
                return _CompositionStartDate;
            }
            set
            {
                _CompositionStartDate = value;
            }
        }

        bool? _ClearBaseCompositionEndDate;
        public bool? ClearBaseCompositionEndDate
        {
            get
            {
                return _ClearBaseCompositionEndDate;
            }
            set
            {
                _ClearBaseCompositionEndDate = value;
            }
        }

        Eldelin.Msg.Common.DateTime _CompositionEndDate;
        public Eldelin.Msg.Common.DateTime CompositionEndDate
        {
            get
            {
                return _CompositionEndDate;
            }
            set
            {
                _CompositionEndDate = value;
            }
        }

        bool? _ClearBaseDescription;
        public bool? ClearBaseDescription
        {
            get
            {
                return _ClearBaseDescription;
            }
            set
            {
                _ClearBaseDescription = value;
            }
        }

        /// <summary>
        /// Nested message object handled like the composition dates: cloned, validated and written
        /// only when non-null.
        /// </summary>
        Eldelin.Msg.Metadata.Description _Description;
        public Eldelin.Msg.Metadata.Description Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        /// <summary>
        /// Unlike the other nullable bools this one has no matching value field; it is set, cloned
        /// and serialized on its own.
        /// </summary>
        bool? _IsWorkInteresting;
        public bool? IsWorkInteresting
        {
            get
            {
                return _IsWorkInteresting;
            }
            set
            {
                _IsWorkInteresting = value;
            }
        }

        bool? _ClearBaseClassicalGenres;
        public bool? ClearBaseClassicalGenres
        {
            get
            {
                return _ClearBaseClassicalGenres;
            }
            set
            {
                _ClearBaseClassicalGenres = value;
            }
        }

        List<string> _AddClassicalGenres = new List<string>();
        public IList<string> AddClassicalGenres
        {
            get
            {
                return _AddClassicalGenres;
            }
            set
            {
                _AddClassicalGenres = new List<string>(value);
            }
        }

        List<string> _RemoveClassicalGenres = new List<string>();
        public IList<string> RemoveClassicalGenres
        {
            get
            {
                return _RemoveClassicalGenres;
            }
            set
            {
                _RemoveClassicalGenres = new List<string>(value);
            }
        }

        bool? _ClearBaseGenres;
        public bool? ClearBaseGenres
        {
            get
            {
                return _ClearBaseGenres;
            }
            set
            {
                _ClearBaseGenres = value;
            }
        }

        List<string> _AddGenres = new List<string>();
        public IList<string> AddGenres
        {
            get
            {
                return _AddGenres;
            }
            set
            {
                _AddGenres = new List<string>(value);
            }
        }

        List<string> _RemoveGenres = new List<string>();
        public IList<string> RemoveGenres
        {
            get
            {
                return _RemoveGenres;
            }
            set
            {
                _RemoveGenres = new List<string>(value);
            }
        }

        /// <summary>
        /// Tags has no ClearBase flag and no Add/Remove pair; it is a single list that is appended
        /// to, copied and written as one array.
        /// </summary>
        List<string> _Tags = new List<string>();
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

        bool? _ClearBaseCatalogNumbers;
        public bool? ClearBaseCatalogNumbers
        {
            get
            {
                return _ClearBaseCatalogNumbers;
            }
            set
            {
                _ClearBaseCatalogNumbers = value;
            }
        }

        /// <summary>
        /// Catalog numbers are message objects rather than plain values, so Clone clones each one
        /// and Validate checks each one with its index in the path.
        /// </summary>
        List<MusicDb.CatalogNumber> _AddCatalogNumbers = new List<MusicDb.CatalogNumber>();
        public IList<MusicDb.CatalogNumber> AddCatalogNumbers
        {
            get
            {
                return _AddCatalogNumbers;
            }
            set
            {
                _AddCatalogNumbers = new List<MusicDb.CatalogNumber>(value);
            }
        }

        List<MusicDb.CatalogNumber> _RemoveCatalogNumbers = new List<MusicDb.CatalogNumber>();
        public IList<MusicDb.CatalogNumber> RemoveCatalogNumbers
        {
            get
            {
                return _RemoveCatalogNumbers;
            }
            set
            {
                _RemoveCatalogNumbers = new List<MusicDb.CatalogNumber>(value);
            }
        }

        bool? _ClearBaseInstrumentation;
        public bool? ClearBaseInstrumentation
        {
            get
            {
                return _ClearBaseInstrumentation;
            }
            set
            {
                _ClearBaseInstrumentation = value;
            }
        }

        /// <summary>
        /// Nested message object; MakeObjectField replaces it with a fresh instance when a reader
        /// asks for "Instrumentation".
        /// </summary>
        Instrumentation _Instrumentation;
        public Instrumentation Instrumentation
        {
            get
            {
                return _Instrumentation;
            }
            set
            {
                _Instrumentation = value;
            }
        }

        /// <summary>
        /// Formatting is delegated to StringMessageWriter's log formatter, so the text follows that
        /// writer's rules rather than anything defined in this class.
        /// </summary>
        public override string ToString()
        {
            return Messaging.StringMessageWriter.MessageToStringForLog(this);
        }

        /// <summary>
        /// Routes one named value to the matching property or list, so a reader can rebuild the
        /// message field by field. Scalar names overwrite the current value, list names append one
        /// element per call, and any name without a match is passed on to the dynamic message.
        /// </summary>
        public void SetField(string name, object value)
        {
            // Switching on the first letter narrows the string comparisons to one small group. An
            // empty name throws IndexOutOfRangeException and a null name throws
            // NullReferenceException before any field is touched.
            switch ( name[ 0 ] )
            {
            // Within each letter group the exact name is compared. A name that starts with a known
            // letter but matches none of the group leaves via break and falls through to the
            // dynamic message, just like a name with an unknown first letter.
            case 'W':
                if ( name == "WorkId" )
                {
                    // The cast is an unboxing conversion, so the boxed value must be exactly a
                    // Sooid; any other type throws InvalidCastException, and null throws
                    // NullReferenceException.
                    System.Sooid fieldValue = (System.Sooid) value;
                    // Going through the property rather than the field is what sets bit 1 of
                    // _setFlag0, so a WorkId delivered this way satisfies Validate.
                    WorkId = fieldValue;

                    return;
                }

                if ( name == "WorkMapping" )
                {
                    // Although WorkMapping is nullable, this path unboxes to a non-nullable Sooid,
                    // so a null value cannot be used here to clear the mapping.
                    System.Sooid fieldValue = (System.Sooid) value;
                    WorkMapping = fieldValue;

                    return;
                }
                break;
            case 'T':
                if ( name == "Timestamp" )
                {
                    // The cast must match the boxed type exactly: a boxed long of 5 gives
                    // Timestamp 5, while a boxed int 5 throws InvalidCastException even though int
                    // widens to long.
                    long fieldValue = (long) value;
                    Timestamp = fieldValue;

                    return;
                }

                if ( name == "Title" )
                {
                    string fieldValue = (string) value;
                    Title = fieldValue;

                    return;
                }

                if ( name == "Type" )
                {
                    string fieldValue = (string) value;
                    Type = fieldValue;

                    return;
                }

                // This name is reached only after "Timestamp", "Title" and "Type" have failed to
                // match, since all four share the letter T.
                if ( name == "Tags" )
                {
                    string fieldValue = (string) value;
                    // Each call appends one element instead of replacing the list: "Tags" with "a"
                    // and then "b" leaves ["a", "b"], so a reader sends an array as repeated calls
                    // with the same name.
                    _Tags.Add( fieldValue );

                    return;
                }
                break;
            case 'C':
                if ( name == "ClearBaseComposerIds" )
                {
                    // Every ClearBase flag arrives here as a non-nullable bool, so SetField can
                    // set true or false but never reset a flag to null.
                    bool fieldValue = (bool) value;
                    ClearBaseComposerIds = fieldValue;

                    return;
                }

                if ( name == "ClearBaseType" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseType = fieldValue;

                    return;
                }

                if ( name == "ClearBasePeriod" )
                {
                    bool fieldValue = (bool) value;
                    ClearBasePeriod = fieldValue;

                    return;
                }

                if ( name == "ClearBaseForm" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseForm = fieldValue;

                    return;
                }

                if ( name == "ClearBaseCompositionStartDate" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseCompositionStartDate = fieldValue;

                    return;
                }

                if ( name == "CompositionStartDate" )
                {
                    // The incoming object is stored as-is, not cloned, so the caller and this
                    // message share the same DateTime instance afterwards.
                    Eldelin.Msg.Common.DateTime fieldValue = (Eldelin.Msg.Common.DateTime) value;
                    CompositionStartDate = fieldValue;

                    return;
                }

                if ( name == "ClearBaseCompositionEndDate" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseCompositionEndDate = fieldValue;

                    return;
                }

                if ( name == "CompositionEndDate" )
                {
                    Eldelin.Msg.Common.DateTime fieldValue = (Eldelin.Msg.Common.DateTime) value;
                    CompositionEndDate = fieldValue;

                    return;
                }

                if ( name == "ClearBaseDescription" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseDescription = fieldValue;

                    return;
                }

                if ( name == "ClearBaseClassicalGenres" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseClassicalGenres = fieldValue;

                    return;
                }

                if ( name == "ClearBaseGenres" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseGenres = fieldValue;

                    return;
                }

                if ( name == "ClearBaseCatalogNumbers" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseCatalogNumbers = fieldValue;

                    return;
                }

                if ( name == "ClearBaseInstrumentation" )
                {
                    bool fieldValue = (bool) value;
                    ClearBaseInstrumentation = fieldValue;

                    return;
                }
                break;
            case 'A':
                if ( name == "AddComposerIds" )
                {
                    System.Sooid fieldValue = (System.Sooid) value;
                    // Appends without checking for duplicates, so the same id sent twice appears
                    // twice in the list and in the serialized array.
                    _AddComposerIds.Add( fieldValue );

                    return;
                }

                if ( name == "AddClassicalGenres" )
                {
                    string fieldValue = (string) value;
                    _AddClassicalGenres.Add( fieldValue );

                    return;
                }

                if ( name == "AddGenres" )
                {
                    string fieldValue = (string) value;
                    _AddGenres.Add( fieldValue );

                    return;
                }

                if ( name == "AddCatalogNumbers" )
                {
                    MusicDb.CatalogNumber fieldValue = (MusicDb.CatalogNumber) value;
                    // The given catalog number is added by reference; only Clone makes copies of
                    // list items.
                    _AddCatalogNumbers.Add( fieldValue );

                    return;
                }
                break;
            case 'R':
                if ( name == "RemoveComposerIds" )
                {
                    System.Sooid fieldValue = (System.Sooid) value;
                    _RemoveComposerIds.Add( fieldValue );

                    return;
                }

                if ( name == "RemoveClassicalGenres" )
                {
                    string fieldValue = (string) value;
                    _RemoveClassicalGenres.Add( fieldValue );

                    return;
                }

                if ( name == "RemoveGenres" )
                {
                    string fieldValue = (string) value;
                    _RemoveGenres.Add( fieldValue );

                    return;
                }

                if ( name == "RemoveCatalogNumbers" )
                {
                    MusicDb.CatalogNumber fieldValue = (MusicDb.CatalogNumber) value;
                    // Remove lists are filled the same way as Add lists, by appending one element
                    // per call; nothing here checks them against their Add counterparts.
                    _RemoveCatalogNumbers.Add( fieldValue );

                    return;
                }
                break;
            case 'P':
                if ( name == "Period" )
                {
                    string fieldValue = (string) value;
                    Period = fieldValue;

                    return;
                }
                break;
            case 'F':
                if ( name == "Form" )
                {
                    string fieldValue = (string) value;
                    Form = fieldValue;

                    return;
                }
                break;
            case 'D':
                if ( name == "Description" )
                {
                    Eldelin.Msg.Metadata.Description fieldValue = (Eldelin.Msg.Metadata.Description) value;
                    Description = fieldValue;

                    return;
                }
                break;
            case 'I':
                if ( name == "IsWorkInteresting" )
                {
                    bool fieldValue = (bool) value;
                    IsWorkInteresting = fieldValue;

                    return;
                }

                if ( name == "Instrumentation" )
                {
                    MusicDb.Instrumentation fieldValue = (MusicDb.Instrumentation) value;
                    Instrumentation = fieldValue;

                    return;
                }
                break;
            }

            // Reached only when no typed field matched. The dynamic message is created on first
            // use, so a message that never receives an unknown name carries no extra object.
            if ( _dynamicmessage == null )
            {
                _dynamicmessage = new DynamicMessage();
            }

            _dynamicmessage.SetField(name, value);
        }

        /// <summary>
        /// Builds a new instance and copies every typed field. Nested objects, catalog numbers and
        /// the dynamic message are cloned so the copy shares none of them with the source, while
        /// string and value-type members are assigned directly.
        /// </summary>
        public object Clone()
        {
            var newObj = new WorkOverlay();
            newObj.WorkId = WorkId;
            newObj.Timestamp = Timestamp;
            newObj.WorkMapping = WorkMapping;
            newObj.ClearBaseComposerIds = ClearBaseComposerIds;
            // Items are added to the new object's own lists through its getters, so the copy never
            // shares a list instance with the source.
            foreach ( System.Sooid item in _AddComposerIds )
            {
                newObj.AddComposerIds.Add(item);
            }

            foreach ( System.Sooid item in _RemoveComposerIds )
            {
                newObj.RemoveComposerIds.Add(item);
            }

            newObj.Title = Title;
            newObj.ClearBaseType = ClearBaseType;
            newObj.Type = Type;
            newObj.ClearBasePeriod = ClearBasePeriod;
            newObj.Period = Period;
            newObj.ClearBaseForm = ClearBaseForm;
            newObj.Form = Form;
            newObj.ClearBaseCompositionStartDate = ClearBaseCompositionStartDate;
            // Non-null nested objects are cloned and the result is cast back to its concrete type;
            // a null one leaves the copy's field at its default null.
            if ( _CompositionStartDate != null )
            {
                newObj.CompositionStartDate = (Eldelin.Msg.Common.DateTime) CompositionStartDate.Clone();
            }

            newObj.ClearBaseCompositionEndDate = ClearBaseCompositionEndDate;
            if ( _CompositionEndDate != null )
            {
                newObj.CompositionEndDate = (Eldelin.Msg.Common.DateTime) CompositionEndDate.Clone();
            }

            newObj.ClearBaseDescription = ClearBaseDescription;
            if ( _Description != null )
            {
                newObj.Description = (Eldelin.Msg.Metadata.Description) Description.Clone();
            }

            newObj.IsWorkInteresting = IsWorkInteresting;
            newObj.ClearBaseClassicalGenres = ClearBaseClassicalGenres;
            foreach ( string item in _AddClassicalGenres )
            {
                newObj.AddClassicalGenres.Add(item);
            }

            foreach ( string item in _RemoveClassicalGenres )
            {
                newObj.RemoveClassicalGenres.Add(item);
            }

            newObj.ClearBaseGenres = ClearBaseGenres;
            foreach ( string item in _AddGenres )
            {
                newObj.AddGenres.Add(item);
            }

            foreach ( string item in _RemoveGenres )
            {
                newObj.RemoveGenres.Add(item);
            }

            foreach ( string item in _Tags )
            {
                newObj.Tags.Add(item);
            }

            newObj.ClearBaseCatalogNumbers = ClearBaseCatalogNumbers;
            foreach ( MusicDb.CatalogNumber item in _AddCatalogNumbers )
            {
                // Each catalog number is cloned individually, so changing an item in the copy's
                // list does not change the source's item.
                newObj.AddCatalogNumbers.Add((MusicDb.CatalogNumber) item.Clone());
            }

            foreach ( MusicDb.CatalogNumber item in _RemoveCatalogNumbers )
            {
                newObj.RemoveCatalogNumbers.Add((MusicDb.CatalogNumber) item.Clone());
            }

            newObj.ClearBaseInstrumentation = ClearBaseInstrumentation;
            if ( _Instrumentation != null )
            {
                newObj.Instrumentation = (MusicDb.Instrumentation) Instrumentation.Clone();
            }

            // Extra fields kept for unknown names are cloned too, so Serialize on the copy writes
            // the same extras as the source.
            if ( _dynamicmessage != null )
            {
                newObj._dynamicmessage = (DynamicMessage) _dynamicmessage.Clone();
            }

            return newObj;
        }

        /// <summary>
        /// Writes the message through the writer in a fixed order: WorkId first, then each field in
        /// declaration order, then any dynamic extras. Optional scalars and objects are skipped
        /// when null, while every list is always written as an array.
        /// </summary>
        public void Serialize(IMessageWriter writer)
        {
            // WorkId is written unconditionally; if it was never assigned, the default Sooid value
            // is what gets written.
            writer.WriteField("WorkId", _WorkId);
            if ( _Timestamp.HasValue )
            {
                writer.WriteField("Timestamp", _Timestamp.Value);
            }

            if ( _WorkMapping.HasValue )
            {
                writer.WriteField("WorkMapping", _WorkMapping.Value);
            }

            if ( _ClearBaseComposerIds.HasValue )
            {
                writer.WriteField("ClearBaseComposerIds", _ClearBaseComposerIds.Value);
            }

            // Each list is wrapped in BeginArray and EndArray even when it is empty, so an empty
            // list comes out as an empty array rather than a missing field. Every element is
            // written under the array's own name.
            writer.BeginArray("AddComposerIds");
            foreach ( System.Sooid item in _AddComposerIds )
            {
                writer.WriteField("AddComposerIds", item);
            }

            writer.EndArray("AddComposerIds");
            writer.BeginArray("RemoveComposerIds");
            foreach ( System.Sooid item in _RemoveComposerIds )
            {
                writer.WriteField("RemoveComposerIds", item);
            }

            writer.EndArray("RemoveComposerIds");
            if ( _Title != null )
            {
                writer.WriteField("Title", _Title);
            }

            if ( _ClearBaseType.HasValue )
            {
                writer.WriteField("ClearBaseType", _ClearBaseType.Value);
            }

            if ( _Type != null )
            {
                writer.WriteField("Type", _Type);
            }

            if ( _ClearBasePeriod.HasValue )
            {
                writer.WriteField("ClearBasePeriod", _ClearBasePeriod.Value);
            }

            if ( _Period != null )
            {
                writer.WriteField("Period", _Period);
            }

            if ( _ClearBaseForm.HasValue )
            {
                writer.WriteField("ClearBaseForm", _ClearBaseForm.Value);
            }

            if ( _Form != null )
            {
                writer.WriteField("Form", _Form);
            }

            if ( _ClearBaseCompositionStartDate.HasValue )
            {
                writer.WriteField("ClearBaseCompositionStartDate", _ClearBaseCompositionStartDate.Value);
            }

            if ( _CompositionStartDate != null )
            {
                // Nested messages go through WriteObject rather than WriteField, so the writer
                // serializes their own fields inside this one.
                writer.WriteObject("CompositionStartDate", _CompositionStartDate);
            }

            if ( _ClearBaseCompositionEndDate.HasValue )
            {
                writer.WriteField("ClearBaseCompositionEndDate", _ClearBaseCompositionEndDate.Value);
            }

            if ( _CompositionEndDate != null )
            {
                writer.WriteObject("CompositionEndDate", _CompositionEndDate);
            }

            if ( _ClearBaseDescription.HasValue )
            {
                writer.WriteField("ClearBaseDescription", _ClearBaseDescription.Value);
            }

            if ( _Description != null )
            {
                writer.WriteObject("Description", _Description);
            }

            if ( _IsWorkInteresting.HasValue )
            {
                writer.WriteField("IsWorkInteresting", _IsWorkInteresting.Value);
            }

            if ( _ClearBaseClassicalGenres.HasValue )
            {
                writer.WriteField("ClearBaseClassicalGenres", _ClearBaseClassicalGenres.Value);
            }

            writer.BeginArray("AddClassicalGenres");
            foreach ( string item in _AddClassicalGenres )
            {
                writer.WriteField("AddClassicalGenres", item);
            }

            writer.EndArray("AddClassicalGenres");
            writer.BeginArray("RemoveClassicalGenres");
            foreach ( string item in _RemoveClassicalGenres )
            {
                writer.WriteField("RemoveClassicalGenres", item);
            }

            writer.EndArray("RemoveClassicalGenres");
            if ( _ClearBaseGenres.HasValue )
            {
                writer.WriteField("ClearBaseGenres", _ClearBaseGenres.Value);
            }

            writer.BeginArray("AddGenres");
            foreach ( string item in _AddGenres )
            {
                writer.WriteField("AddGenres", item);
            }

            writer.EndArray("AddGenres");
            writer.BeginArray("RemoveGenres");
            foreach ( string item in _RemoveGenres )
            {
                writer.WriteField("RemoveGenres", item);
            }

            writer.EndArray("RemoveGenres");
            writer.BeginArray("Tags");
            foreach ( string item in _Tags )
            {
                writer.WriteField("Tags", item);
            }

            writer.EndArray("Tags");
            if ( _ClearBaseCatalogNumbers.HasValue )
            {
                writer.WriteField("ClearBaseCatalogNumbers", _ClearBaseCatalogNumbers.Value);
            }

            writer.BeginArray("AddCatalogNumbers");
            foreach ( MusicDb.CatalogNumber item in _AddCatalogNumbers )
            {
                // Catalog numbers are objects, so each element is written with WriteObject,
                // whereas the string and Sooid lists above use WriteField per item.
                writer.WriteObject("AddCatalogNumbers", item);
            }

            writer.EndArray("AddCatalogNumbers");
            writer.BeginArray("RemoveCatalogNumbers");
            foreach ( MusicDb.CatalogNumber item in _RemoveCatalogNumbers )
            {
                writer.WriteObject("RemoveCatalogNumbers", item);
            }

            writer.EndArray("RemoveCatalogNumbers");
            if ( _ClearBaseInstrumentation.HasValue )
            {
                writer.WriteField("ClearBaseInstrumentation", _ClearBaseInstrumentation.Value);
            }

            if ( _Instrumentation != null )
            {
                writer.WriteObject("Instrumentation", _Instrumentation);
            }

            // Dynamic extras come last, after all typed fields, and only when an unknown name was
            // ever set.
            if ( _dynamicmessage != null )
            {
                _dynamicmessage.Serialize(writer);
            }
        }

        /// <summary>
        /// Lets a reader ask for a nested object by field name, get back a fresh empty instance
        /// that is already attached to this message, and then fill it. Single object fields are
        /// replaced, list fields gain one new element, and other names are handed to the dynamic
        /// message.
        /// </summary>
        public IMessage MakeObjectField(string name)
        {
            if ( name == "CompositionStartDate" )
            {
                // The assignment expression both stores and returns the new instance, and any
                // DateTime held before is discarded.
                return _CompositionStartDate = new Eldelin.Msg.Common.DateTime();
            }
            if ( name == "CompositionEndDate" )
            {
                return _CompositionEndDate = new Eldelin.Msg.Common.DateTime();
            }
            if ( name == "Description" )
            {
                return _Description = new Eldelin.Msg.Metadata.Description();
            }
            if ( name == "AddCatalogNumbers" )
            {
                // The new item is appended before it is returned, so each call adds one element:
                // three "AddCatalogNumbers" requests give a list of three items, filled in the
                // order requested.
                MusicDb.CatalogNumber item = new MusicDb.CatalogNumber();
                _AddCatalogNumbers.Add(item);

                return item;
            }
            if ( name == "RemoveCatalogNumbers" )
            {
                MusicDb.CatalogNumber item = new MusicDb.CatalogNumber();
                _RemoveCatalogNumbers.Add(item);

                return item;
            }
            if ( name == "Instrumentation" )
            {
                return _Instrumentation = new MusicDb.Instrumentation();
            }

            // Names without a typed object field are delegated, creating the dynamic message on
            // first need, just as SetField does.
            if ( _dynamicmessage == null )
            {
                _dynamicmessage = new DynamicMessage();
            }

            // Whatever the dynamic message returns is handed straight back to the reader as the
            // object to fill.
            return _dynamicmessage.MakeObjectField(name);
        }

        /// <summary>
        /// Checks the required WorkId and then validates each non-null nested object and every
        /// catalog number. Each check receives a path built from prefix so an error message can
        /// name the field; the first failure throws and stops the rest.
        /// </summary>
        public void Validate(string prefix)
        {
            // Bit 1 is set only by the WorkId setter, so a message whose WorkId was never assigned
            // throws FormatException here. With prefix "Root" the message reads "Non-nullable
            // field Root/WorkId is missing".
            if ( ( _setFlag0 & 1 ) == 0 )
            {
                throw new System.FormatException(string.Format("Non-nullable field {0}/WorkId is missing", prefix));
            }

            if ( _CompositionStartDate != null )
            {
                _CompositionStartDate.Validate(prefix + "/CompositionStartDate");
            }

            if ( _CompositionEndDate != null )
            {
                _CompositionEndDate.Validate(prefix + "/CompositionEndDate");
            }

            if ( _Description != null )
            {
                _Description.Validate(prefix + "/Description");
            }

            // The counter adds each item's position to its path: with prefix "Root", the second
            // add entry is validated under "Root[1]/AddCatalogNumbers". The counter is reset
            // before the remove list is checked.
            int i = 0;
            foreach ( MusicDb.CatalogNumber item in _AddCatalogNumbers )
            {
                item.Validate(prefix + "[" + i + "]" + "/AddCatalogNumbers");
                ++i;
            }

            i = 0;
            foreach ( MusicDb.CatalogNumber item in _RemoveCatalogNumbers )
            {
                item.Validate(prefix + "[" + i + "]" + "/RemoveCatalogNumbers");
                ++i;
            }

            if ( _Instrumentation != null )
            {
                _Instrumentation.Validate(prefix + "/Instrumentation");
            }
        }

        /// <summary>
        /// Returns the typed fields to their constructed state: WorkId to the default Sooid,
        /// nullable and reference fields to null, and every list emptied.
        /// </summary>
        public void Clear()
        {
            // Assigning the field directly bypasses the WorkId setter, so the presence flag is not
            // touched here.
            _WorkId = new System.Sooid();
            _Timestamp = null;
            _WorkMapping = null;
            _ClearBaseComposerIds = null;
            // Lists are emptied in place rather than replaced, so a list reference obtained
            // earlier from a getter stays attached to this message and is now empty.
            _AddComposerIds.Clear();
            _RemoveComposerIds.Clear();
            _Title = null;
            _ClearBaseType = null;
            _Type = null;
            _ClearBasePeriod = null;
            _Period = null;
            _ClearBaseForm = null;
            _Form = null;
            _ClearBaseCompositionStartDate = null;
            _CompositionStartDate = null;
            _ClearBaseCompositionEndDate = null;
            _CompositionEndDate = null;
            _ClearBaseDescription = null;
            _Description = null;
            _IsWorkInteresting = null;
            _ClearBaseClassicalGenres = null;
            _AddClassicalGenres.Clear();
            _RemoveClassicalGenres.Clear();
            _ClearBaseGenres = null;
            _AddGenres.Clear();
            _RemoveGenres.Clear();
            _Tags.Clear();
            _ClearBaseCatalogNumbers = null;
            _AddCatalogNumbers.Clear();
            _RemoveCatalogNumbers.Clear();
            _ClearBaseInstrumentation = null;
            _Instrumentation = null;
            return;
            _setFlag0 = 0;
            _dynamicmessage = null;
        }

        /// <summary>
        /// Holds the instance behind Empty. Its private constructor means no Singleton object is
        /// ever created; the class exists only to hold the static field.
        /// </summary>
        internal class Singleton
        {
            private Singleton()
            {
            }

            /// <summary>
            /// The static field is initialized before the Singleton class is first used, so the
            /// first read of Empty creates the instance and later reads return that same object.
            /// </summary>
            public static WorkOverlay Instance = new WorkOverlay();
        }
    }
}
