/*
 * Holds one performer message whose fields are nearly all optional, and moves it to and from the
 * messaging layer. Values arrive through typed properties or by name through SetField and
 * MakeObjectField. Names this class does not recognise go to a lazily created dynamic message, so
 * they still travel through Clone and Serialize. Serialize writes the required PerformerId first,
 * then each value that is set, then every list as a framed array, and the dynamic fields last.
 * Validate requires PerformerId to have been assigned since construction or the last Clear, which
 * a bit in _setFlag0 tracks, and then validates each nested object with a path prefix.
 */
using System;
using System.Collections.Generic;
using Base;

namespace MusicDb
{

   /// <summary>
   /// Instances are mutable and hold their nested objects by reference, so Clone is the only member
   /// here that produces an independent copy.
   /// </summary>
   public class PerformerOverlay : IMessage, System.ICloneable
   {
      /// <summary>
      /// Stays null until SetField or MakeObjectField receives a name that no known field matches;
      /// it is then created once and reused. Clear sets it back to null, Clone copies it, and
      /// Serialize writes its contents after every known field.
      /// </summary>
      private Messaging.DynamicMessage _dynamicmessage;
      /// <summary>
      /// Bit 0x00000001 records that PerformerId was assigned through its setter; no other bit is
      /// used in this class. Only the setter sets the bit, Validate tests it, and Clear zeroes the
      /// whole word.
      /// </summary>
      private System.UInt32 _setFlag0;
      /// <summary>
      /// The only non-nullable scalar field. Its default value can't be told apart from an assigned
      /// one, which is why presence is tracked separately in _setFlag0 rather than by a null check.
      /// </summary>
      private System.Sooid _PerformerId;
      /// <summary>
      /// For every Nullable field here, null means "not set": Serialize skips it and Clear returns
      /// it to null.
      /// </summary>
      private System.Nullable<System.Int64> _Timestamp;
      private System.Nullable<System.Sooid> _PerformerMapping;
      private System.Nullable<System.Boolean> _IsComposerInteresting;
      private System.Nullable<System.Boolean> _IsClassicalComposer;
      /// <summary>
      /// Each ClearBase flag sits directly before the field it is named after, and Serialize writes
      /// the pair in that same order. This class only stores and carries the flag; nothing here
      /// reads it to change the paired value.
      /// </summary>
      private System.Nullable<System.Boolean> _ClearBaseType;
      private System.Nullable<Eldelin.Msg.Metadata.PerformerType> _Type;
      /// <summary>
      /// For string fields, null means unset and Serialize omits them. An empty string is not null,
      /// so it is still written.
      /// </summary>
      private string _Name;
      private System.Nullable<System.Boolean> _ClearBaseLastFirstName;
      private string _LastFirstName;
      private System.Nullable<System.Boolean> _ClearBaseBirthPlace;
      private string _BirthPlace;
      private System.Nullable<System.Boolean> _ClearBaseDeathPlace;
      private string _DeathPlace;
      private System.Nullable<System.Boolean> _ClearBaseCountry;
      private string _Country;
      private System.Nullable<System.Boolean> _ClearBaseBirthDate;
      private Eldelin.Msg.Common.DateTime _BirthDate;
      private System.Nullable<System.Boolean> _ClearBaseDeathDate;
      private Eldelin.Msg.Common.DateTime _DeathDate;
      private System.Nullable<System.Boolean> _ClearBaseBiography;
      private Eldelin.Msg.Metadata.Biography _Biography;
      private System.Nullable<System.Boolean> _ClearBaseClassicalBiography;
      private Eldelin.Msg.Metadata.Biography _ClassicalBiography;
      private System.Nullable<System.Boolean> _ClearBaseYearsActive;
      private Eldelin.Msg.Metadata.YearRange _YearsActive;
      /// <summary>
      /// Every list is created here at construction and is never replaced with null. The property
      /// setters build a new list from their argument, and Clear empties the existing list in
      /// place.
      /// </summary>
      private List<System.String> _Tags = new List<System.String>();
      private System.Nullable<System.Boolean> _ClearBaseImageIds;
      /// <summary>
      /// The Add and Remove lists of each pair are independent, and nothing in this class checks
      /// for overlap, so the same id can appear in both lists.
      /// </summary>
      private List<System.Int64> _AddImageIds = new List<System.Int64>();
      private List<System.Int64> _RemoveImageIds = new List<System.Int64>();
      private System.Nullable<System.Boolean> _ClearBaseMainImageId;
      private System.Nullable<System.Int64> _MainImageId;
      private System.Nullable<System.Boolean> _ClearBaseRelationships;
      private List<Eldelin.Msg.Metadata.PerformerRelationship> _AddRelationships = new List<Eldelin.Msg.Metadata.PerformerRelationship>();
      private List<Eldelin.Msg.Metadata.PerformerRelationship> _RemoveRelationships = new List<Eldelin.Msg.Metadata.PerformerRelationship>();
      private System.Nullable<System.Boolean> _ClearBaseRelatedUrls;
      private List<Eldelin.Msg.Metadata.RelatedUrl> _AddRelatedUrls = new List<Eldelin.Msg.Metadata.RelatedUrl>();
      private List<Eldelin.Msg.Metadata.RelatedUrl> _RemoveRelatedUrls = new List<Eldelin.Msg.Metadata.RelatedUrl>();
      private System.Nullable<System.Boolean> _ClearBaseGenres;
      private List<System.String> _AddGenres = new List<System.String>();
      private List<System.String> _RemoveGenres = new List<System.String>();
      private System.Nullable<System.Boolean> _ClearBaseAlsoKnownAs;
      private List<System.String> _AddAlsoKnownAs = new List<System.String>();
      private List<System.String> _RemoveAlsoKnownAs = new List<System.String>();



      /// <summary>
      /// A fresh instance has every field unset and fails Validate until PerformerId is assigned.
      /// </summary>
      public PerformerOverlay()
      {
      }

      /// <summary>
      /// Returns the same shared instance on every call, created once by the nested Singleton
      /// class. Because the class is mutable, a change or a Clear made through Empty is seen by
      /// every other caller of Empty.
      /// </summary>
      public static PerformerOverlay Empty
      {
         get {
            return Singleton.Instance;
         }
      }

      /// <summary>
      /// Uses the runtime type, so for this class it returns the namespace-qualified name
      /// "MusicDb.PerformerOverlay". A derived type would report its own name instead.
      /// </summary>
      public string MessageTypeName
      {
         get {
            return this.GetType().FullName;
         }
      }

      /// <summary>
      /// The only property whose setter does more than store the value. Assigning it, even with the
      /// default value, marks the field as present for Validate.
      /// </summary>
      public System.Sooid PerformerId
      {
         get {
            return this._PerformerId;
         }
         set {
            this._PerformerId = value;
            // Sets bit 0 of _setFlag0; Validate tests this bit to decide whether PerformerId was
            // supplied.
            this._setFlag0 |= 0x00000001;
         }
      }

      /// <summary>
      /// Like every other Nullable property here, the value is stored as given. Assigning null
      /// makes the field unset again, so Serialize leaves it out.
      /// </summary>
      public System.Nullable<System.Int64> Timestamp
      {
         get {
            return (this._Timestamp);
         }
         set {
            this._Timestamp = value;
         }
      }

      public System.Nullable<System.Sooid> PerformerMapping
      {
         get {
            return (this._PerformerMapping);
         }
         set {
            this._PerformerMapping = value;
         }
      }

      public System.Nullable<System.Boolean> IsComposerInteresting
      {
         get {
            return (this._IsComposerInteresting);
         }
         set {
            this._IsComposerInteresting = value;
         }
      }

      public System.Nullable<System.Boolean> IsClassicalComposer
      {
         get {
            return (this._IsClassicalComposer);
         }
         set {
            this._IsClassicalComposer = value;
         }
      }

      /// <summary>
      /// This flag is plain storage. The Type value below is kept and serialized whether or not the
      /// flag is true.
      /// </summary>
      public System.Nullable<System.Boolean> ClearBaseType
      {
         get {
            return (this._ClearBaseType);
         }
         set {
            this._ClearBaseType = value;
         }
      }

      /// <summary>
      /// Serialize writes this enum by its name as a string and skips a member named
      /// "Messaging_Unknown"; SetField parses it through Messaging.EnumHelper.
      /// </summary>
      public System.Nullable<Eldelin.Msg.Metadata.PerformerType> Type
      {
         get {
            return (this._Type);
         }
         set {
            this._Type = value;
         }
      }

      public System.String Name
      {
         get {
            return this._Name;
         }
         set {
            this._Name = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseLastFirstName
      {
         get {
            return (this._ClearBaseLastFirstName);
         }
         set {
            this._ClearBaseLastFirstName = value;
         }
      }

      public System.String LastFirstName
      {
         get {
            return this._LastFirstName;
         }
         set {
            this._LastFirstName = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseBirthPlace
      {
         get {
            return (this._ClearBaseBirthPlace);
         }
         set {
            this._ClearBaseBirthPlace = value;
         }
      }

      public System.String BirthPlace
      {
         get {
            return this._BirthPlace;
         }
         set {
            this._BirthPlace = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseDeathPlace
      {
         get {
            return (this._ClearBaseDeathPlace);
         }
         set {
            this._ClearBaseDeathPlace = value;
         }
      }

      public System.String DeathPlace
      {
         get {
            return this._DeathPlace;
         }
         set {
            this._DeathPlace = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseCountry
      {
         get {
            return (this._ClearBaseCountry);
         }
         set {
            this._ClearBaseCountry = value;
         }
      }

      public System.String Country
      {
         get {
            return this._Country;
         }
         set {
            this._Country = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseBirthDate
      {
         get {
            return (this._ClearBaseBirthDate);
         }
         set {
            this._ClearBaseBirthDate = value;
         }
      }

      /// <summary>
      /// Object-valued properties store the reference they are given without copying it. Later
      /// changes to that object by the caller show up in this message; only Clone detaches them.
      /// </summary>
      public Eldelin.Msg.Common.DateTime BirthDate
      {
         get {
            return this._BirthDate;
         }
         set {
            this._BirthDate = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseDeathDate
      {
         get {
            return (this._ClearBaseDeathDate);
         }
         set {
            this._ClearBaseDeathDate = value;
         }
      }

      public Eldelin.Msg.Common.DateTime DeathDate
      {
         get {
            return this._DeathDate;
         }
         set {
            this._DeathDate = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseBiography
      {
         get {
            return (this._ClearBaseBiography);
         }
         set {
            this._ClearBaseBiography = value;
         }
      }

      public Eldelin.Msg.Metadata.Biography Biography
      {
         get {
            return this._Biography;
         }
         set {
            this._Biography = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseClassicalBiography
      {
         get {
            return (this._ClearBaseClassicalBiography);
         }
         set {
            this._ClearBaseClassicalBiography = value;
         }
      }

      public Eldelin.Msg.Metadata.Biography ClassicalBiography
      {
         get {
            return this._ClassicalBiography;
         }
         set {
            this._ClassicalBiography = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseYearsActive
      {
         get {
            return (this._ClearBaseYearsActive);
         }
         set {
            this._ClearBaseYearsActive = value;
         }
      }

      public Eldelin.Msg.Metadata.YearRange YearsActive
      {
         get {
            return this._YearsActive;
         }
         set {
            this._YearsActive = value;
         }
      }

      /// <summary>
      /// The getter returns the live list, so callers can add or remove items directly. The setter
      /// copies its argument into a new list, so later changes to the passed collection don't
      /// affect this message. Passing null makes the List constructor throw ArgumentNullException.
      /// </summary>
      public System.Collections.Generic.IList<System.String> Tags
      {
         get {
            return _Tags;
         }
         set {
            _Tags = new System.Collections.Generic.List<System.String>(value);
         }
      }

      public System.Nullable<System.Boolean> ClearBaseImageIds
      {
         get {
            return (this._ClearBaseImageIds);
         }
         set {
            this._ClearBaseImageIds = value;
         }
      }

      /// <summary>
      /// Like the other list properties: the getter exposes the live list and the setter takes a
      /// copy of its argument.
      /// </summary>
      public System.Collections.Generic.IList<System.Int64> AddImageIds
      {
         get {
            return _AddImageIds;
         }
         set {
            _AddImageIds = new System.Collections.Generic.List<System.Int64>(value);
         }
      }

      public System.Collections.Generic.IList<System.Int64> RemoveImageIds
      {
         get {
            return _RemoveImageIds;
         }
         set {
            _RemoveImageIds = new System.Collections.Generic.List<System.Int64>(value);
         }
      }

      public System.Nullable<System.Boolean> ClearBaseMainImageId
      {
         get {
            return (this._ClearBaseMainImageId);
         }
         set {
            this._ClearBaseMainImageId = value;
         }
      }

      /// <summary>
      /// A Nullable long; null means unset. Assigning 0 counts as set, and Serialize writes it.
      /// </summary>
      public System.Nullable<System.Int64> MainImageId
      {
         get {
            return (this._MainImageId);
         }
         set {
            this._MainImageId = value;
         }
      }

      public System.Nullable<System.Boolean> ClearBaseRelationships
      {
         get {
            return (this._ClearBaseRelationships);
         }
         set {
            this._ClearBaseRelationships = value;
         }
      }

      /// <summary>
      /// Elements are held by reference. Clone copies each element, but assigning through this
      /// setter only copies the list of references, not the elements.
      /// </summary>
      public System.Collections.Generic.IList<Eldelin.Msg.Metadata.PerformerRelationship> AddRelationships
      {
         get {
            return _AddRelationships;
         }
         set {
            _AddRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.PerformerRelationship>(value);
         }
      }

      public System.Collections.Generic.IList<Eldelin.Msg.Metadata.PerformerRelationship> RemoveRelationships
      {
         get {
            return _RemoveRelationships;
         }
         set {
            _RemoveRelationships = new System.Collections.Generic.List<Eldelin.Msg.Metadata.PerformerRelationship>(value);
         }
      }

      public System.Nullable<System.Boolean> ClearBaseRelatedUrls
      {
         get {
            return (this._ClearBaseRelatedUrls);
         }
         set {
            this._ClearBaseRelatedUrls = value;
         }
      }

      public System.Collections.Generic.IList<Eldelin.Msg.Metadata.RelatedUrl> AddRelatedUrls
      {
         get {
            return _AddRelatedUrls;
         }
         set {
            _AddRelatedUrls = new System.Collections.Generic.List<Eldelin.Msg.Metadata.RelatedUrl>(value);
         }
      }

      public System.Collections.Generic.IList<Eldelin.Msg.Metadata.RelatedUrl> RemoveRelatedUrls
      {
         get {
            return _RemoveRelatedUrls;
         }
         set {
            _RemoveRelatedUrls = new System.Collections.Generic.List<Eldelin.Msg.Metadata.RelatedUrl>(value);
         }
      }

      public System.Nullable<System.Boolean> ClearBaseGenres
      {
         get {
            return (this._ClearBaseGenres);
         }
         set {
            this._ClearBaseGenres = value;
         }
      }

      public System.Collections.Generic.IList<System.String> AddGenres
      {
         get {
            return _AddGenres;
         }
         set {
            _AddGenres = new System.Collections.Generic.List<System.String>(value);
         }
      }

      public System.Collections.Generic.IList<System.String> RemoveGenres
      {
         get {
            return _RemoveGenres;
         }
         set {
            _RemoveGenres = new System.Collections.Generic.List<System.String>(value);
         }
      }

      public System.Nullable<System.Boolean> ClearBaseAlsoKnownAs
      {
         get {
            return (this._ClearBaseAlsoKnownAs);
         }
         set {
            this._ClearBaseAlsoKnownAs = value;
         }
      }

      public System.Collections.Generic.IList<System.String> AddAlsoKnownAs
      {
         get {
            return _AddAlsoKnownAs;
         }
         set {
            _AddAlsoKnownAs = new System.Collections.Generic.List<System.String>(value);
         }
      }

      public System.Collections.Generic.IList<System.String> RemoveAlsoKnownAs
      {
         get {
            return _RemoveAlsoKnownAs;
         }
         set {
            _RemoveAlsoKnownAs = new System.Collections.Generic.List<System.String>(value);
         }
      }

      /// <summary>
      /// Delegates formatting to the messaging library's log writer, so the text depends on that
      /// writer and not on this class.
      /// </summary>
      public override string ToString()
      {
         return Messaging.StringMessageWriter.MessageToStringForLog(this);
      }

      /// <summary>
      /// Assigns one field by its serialized name. It first branches on the name's first letter and
      /// then compares the full name exactly, so matching is case-sensitive. Scalar fields are
      /// overwritten on each call, while list fields get one element appended per call. Any name
      /// not matched, including one whose first letter matches a case but whose full text does not,
      /// falls through to the dynamic message.
      /// </summary>
      public void SetField(string name, object value)
      {
         // An empty name makes name[0] throw IndexOutOfRangeException, and a null name throws
         // NullReferenceException, before any field is looked at.
         switch (name[0])
         {
         case 'P':
            if (name == "PerformerId")
            {
               // These casts are unboxing conversions, so the boxed type must match exactly. For
               // example, a boxed int passed for an Int64 field throws InvalidCastException, and
               // null passed for any value-typed field throws NullReferenceException.
               System.Sooid typedvalue = (System.Sooid)value;
               this.PerformerId = typedvalue;
               return;
            }
            if (name == "PerformerMapping")
            {
               // The value is unboxed as a plain Sooid and then stored in the Nullable property,
               // so SetField can't clear this field. It always ends up with a value.
               System.Sooid typedvalue = (System.Sooid)value;
               this.PerformerMapping = typedvalue;
               return;
            }
            break;
         case 'T':
            if (name == "Timestamp")
            {
               System.Int64 typedvalue = (System.Int64)value;
               this.Timestamp = typedvalue;
               return;
            }
            if (name == "Type")
            {
               // The enum is converted by Messaging.EnumHelper instead of a direct cast.
               // _dynamicmessage is passed by reference, so the helper is able to create or
               // replace the dynamic message during the call.
               Eldelin.Msg.Metadata.PerformerType typedvalue = (Eldelin.Msg.Metadata.PerformerType)(object)Messaging.EnumHelper.SetFieldParse(name, typeof(Eldelin.Msg.Metadata.PerformerType), value, ref _dynamicmessage);
               this.Type = typedvalue;
               return;
            }
            if (name == "Tags")
            {
               // Each call appends one string. Calling SetField("Tags", "a") and then
               // SetField("Tags", "b") leaves two entries, and duplicates are kept.
               System.String typedvalue = (System.String)value;
               _Tags.Add(typedvalue);
               return;
            }
            break;
         case 'I':
            if (name == "IsComposerInteresting")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.IsComposerInteresting = typedvalue;
               return;
            }
            if (name == "IsClassicalComposer")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.IsClassicalComposer = typedvalue;
               return;
            }
            break;
         // This branch also holds Country and ClassicalBiography, because they share the first
         // letter with the ClearBase flags. Each check compares the full name, so the order of the
         // checks does not matter.
         case 'C':
            if (name == "ClearBaseType")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseType = typedvalue;
               return;
            }
            if (name == "ClearBaseLastFirstName")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseLastFirstName = typedvalue;
               return;
            }
            if (name == "ClearBaseBirthPlace")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseBirthPlace = typedvalue;
               return;
            }
            if (name == "ClearBaseDeathPlace")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseDeathPlace = typedvalue;
               return;
            }
            if (name == "ClearBaseCountry")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseCountry = typedvalue;
               return;
            }
            if (name == "Country")
            {
               System.String typedvalue = (System.String)value;
               this.Country = typedvalue;
               return;
            }
            if (name == "ClearBaseBirthDate")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseBirthDate = typedvalue;
               return;
            }
            if (name == "ClearBaseDeathDate")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseDeathDate = typedvalue;
               return;
            }
            if (name == "ClearBaseBiography")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseBiography = typedvalue;
               return;
            }
            if (name == "ClearBaseClassicalBiography")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseClassicalBiography = typedvalue;
               return;
            }
            if (name == "ClassicalBiography")
            {
               // Object values are stored by reference. A wrong type passed here throws
               // InvalidCastException, while null passes the cast and leaves the field unset.
               Eldelin.Msg.Metadata.Biography typedvalue = (Eldelin.Msg.Metadata.Biography)value;
               this.ClassicalBiography = typedvalue;
               return;
            }
            if (name == "ClearBaseYearsActive")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseYearsActive = typedvalue;
               return;
            }
            if (name == "ClearBaseImageIds")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseImageIds = typedvalue;
               return;
            }
            if (name == "ClearBaseMainImageId")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseMainImageId = typedvalue;
               return;
            }
            if (name == "ClearBaseRelationships")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseRelationships = typedvalue;
               return;
            }
            if (name == "ClearBaseRelatedUrls")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseRelatedUrls = typedvalue;
               return;
            }
            if (name == "ClearBaseGenres")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseGenres = typedvalue;
               return;
            }
            if (name == "ClearBaseAlsoKnownAs")
            {
               System.Boolean typedvalue = (System.Boolean)value;
               this.ClearBaseAlsoKnownAs = typedvalue;
               return;
            }
            break;
         case 'N':
            if (name == "Name")
            {
               System.String typedvalue = (System.String)value;
               this.Name = typedvalue;
               return;
            }
            break;
         case 'L':
            if (name == "LastFirstName")
            {
               System.String typedvalue = (System.String)value;
               this.LastFirstName = typedvalue;
               return;
            }
            break;
         case 'B':
            if (name == "BirthPlace")
            {
               System.String typedvalue = (System.String)value;
               this.BirthPlace = typedvalue;
               return;
            }
            if (name == "BirthDate")
            {
               Eldelin.Msg.Common.DateTime typedvalue = (Eldelin.Msg.Common.DateTime)value;
               this.BirthDate = typedvalue;
               return;
            }
            if (name == "Biography")
            {
               Eldelin.Msg.Metadata.Biography typedvalue = (Eldelin.Msg.Metadata.Biography)value;
               this.Biography = typedvalue;
               return;
            }
            break;
         case 'D':
            if (name == "DeathPlace")
            {
               System.String typedvalue = (System.String)value;
               this.DeathPlace = typedvalue;
               return;
            }
            if (name == "DeathDate")
            {
               Eldelin.Msg.Common.DateTime typedvalue = (Eldelin.Msg.Common.DateTime)value;
               this.DeathDate = typedvalue;
               return;
            }
            break;
         case 'Y':
            if (name == "YearsActive")
            {
               Eldelin.Msg.Metadata.YearRange typedvalue = (Eldelin.Msg.Metadata.YearRange)value;
               this.YearsActive = typedvalue;
               return;
            }
            break;
         case 'A':
            // Each call appends one element to the named list, and duplicates are kept. To replace
            // a whole list, use the property setter instead.
            if (name == "AddImageIds")
            {
               System.Int64 typedvalue = (System.Int64)value;
               _AddImageIds.Add(typedvalue);
               return;
            }
            if (name == "AddRelationships")
            {
               Eldelin.Msg.Metadata.PerformerRelationship typedvalue = (Eldelin.Msg.Metadata.PerformerRelationship)value;
               _AddRelationships.Add(typedvalue);
               return;
            }
            if (name == "AddRelatedUrls")
            {
               Eldelin.Msg.Metadata.RelatedUrl typedvalue = (Eldelin.Msg.Metadata.RelatedUrl)value;
               _AddRelatedUrls.Add(typedvalue);
               return;
            }
            if (name == "AddGenres")
            {
               System.String typedvalue = (System.String)value;
               _AddGenres.Add(typedvalue);
               return;
            }
            if (name == "AddAlsoKnownAs")
            {
               System.String typedvalue = (System.String)value;
               _AddAlsoKnownAs.Add(typedvalue);
               return;
            }
            break;
         case 'R':
            // These Remove lists fill the same way as the Add lists: one element per call. No
            // check is made against the matching Add list.
            if (name == "RemoveImageIds")
            {
               System.Int64 typedvalue = (System.Int64)value;
               _RemoveImageIds.Add(typedvalue);
               return;
            }
            if (name == "RemoveRelationships")
            {
               Eldelin.Msg.Metadata.PerformerRelationship typedvalue = (Eldelin.Msg.Metadata.PerformerRelationship)value;
               _RemoveRelationships.Add(typedvalue);
               return;
            }
            if (name == "RemoveRelatedUrls")
            {
               Eldelin.Msg.Metadata.RelatedUrl typedvalue = (Eldelin.Msg.Metadata.RelatedUrl)value;
               _RemoveRelatedUrls.Add(typedvalue);
               return;
            }
            if (name == "RemoveGenres")
            {
               System.String typedvalue = (System.String)value;
               _RemoveGenres.Add(typedvalue);
               return;
            }
            if (name == "RemoveAlsoKnownAs")
            {
               System.String typedvalue = (System.String)value;
               _RemoveAlsoKnownAs.Add(typedvalue);
               return;
            }
            break;
         case 'M':
            if (name == "MainImageId")
            {
               // Unboxes to a plain Int64, so a value set through SetField is never null. As with
               // other scalars, a second call overwrites the first.
               System.Int64 typedvalue = (System.Int64)value;
               this.MainImageId = typedvalue;
               return;
            }
            break;
         }
         // Reached only when no field matched. The dynamic message is created on first use, and
         // every later unknown name goes into the same instance.
         if (_dynamicmessage == null)
         {
             _dynamicmessage = new Messaging.DynamicMessage();
         }
         _dynamicmessage.SetField(name, value);
      }

      /// <summary>
      /// Builds a deep copy. Scalars and strings are copied directly, each non-null nested object
      /// and each list element that has its own Clone is cloned, and the dynamic message is cloned
      /// if present. Lists in the copy are filled by appending to the copy's own lists, so the two
      /// messages never share a list instance.
      /// </summary>
      public object Clone()
      {
         PerformerOverlay _CloneResult = new PerformerOverlay();
         // The copy is assigned through the setter, so the copy's presence bit for PerformerId is
         // set by this line.
         _CloneResult.PerformerId = this.PerformerId;
         _CloneResult.Timestamp = this.Timestamp;
         _CloneResult.PerformerMapping = this.PerformerMapping;
         _CloneResult.IsComposerInteresting = this.IsComposerInteresting;
         _CloneResult.IsClassicalComposer = this.IsClassicalComposer;
         _CloneResult.ClearBaseType = this.ClearBaseType;
         _CloneResult.Type = this.Type;
         _CloneResult.Name = this.Name;
         _CloneResult.ClearBaseLastFirstName = this.ClearBaseLastFirstName;
         _CloneResult.LastFirstName = this.LastFirstName;
         _CloneResult.ClearBaseBirthPlace = this.ClearBaseBirthPlace;
         _CloneResult.BirthPlace = this.BirthPlace;
         _CloneResult.ClearBaseDeathPlace = this.ClearBaseDeathPlace;
         _CloneResult.DeathPlace = this.DeathPlace;
         _CloneResult.ClearBaseCountry = this.ClearBaseCountry;
         _CloneResult.Country = this.Country;
         _CloneResult.ClearBaseBirthDate = this.ClearBaseBirthDate;
         // Only non-null nested objects are cloned. A null here stays null in the copy because the
         // new instance starts unset.
         if ((this._BirthDate != null))
         {
            _CloneResult.BirthDate = (Eldelin.Msg.Common.DateTime)this.BirthDate.Clone();
         }
         _CloneResult.ClearBaseDeathDate = this.ClearBaseDeathDate;
         if ((this._DeathDate != null))
         {
            _CloneResult.DeathDate = (Eldelin.Msg.Common.DateTime)this.DeathDate.Clone();
         }
         _CloneResult.ClearBaseBiography = this.ClearBaseBiography;
         if ((this._Biography != null))
         {
            _CloneResult.Biography = (Eldelin.Msg.Metadata.Biography)this.Biography.Clone();
         }
         _CloneResult.ClearBaseClassicalBiography = this.ClearBaseClassicalBiography;
         if ((this._ClassicalBiography != null))
         {
            _CloneResult.ClassicalBiography = (Eldelin.Msg.Metadata.Biography)this.ClassicalBiography.Clone();
         }
         _CloneResult.ClearBaseYearsActive = this.ClearBaseYearsActive;
         if ((this._YearsActive != null))
         {
            _CloneResult.YearsActive = (Eldelin.Msg.Metadata.YearRange)this.YearsActive.Clone();
         }
         // Strings and longs are copied as values or shared immutable references, so editing the
         // copy's list does not change the source.
         foreach (System.String item in _Tags)
         {
            _CloneResult.Tags.Add(item);
         }
         _CloneResult.ClearBaseImageIds = this.ClearBaseImageIds;
         foreach (System.Int64 item in _AddImageIds)
         {
            _CloneResult.AddImageIds.Add(item);
         }
         foreach (System.Int64 item in _RemoveImageIds)
         {
            _CloneResult.RemoveImageIds.Add(item);
         }
         _CloneResult.ClearBaseMainImageId = this.ClearBaseMainImageId;
         _CloneResult.MainImageId = this.MainImageId;
         _CloneResult.ClearBaseRelationships = this.ClearBaseRelationships;
         // Each relationship and URL element is cloned one by one, so changing an element in the
         // copy does not reach the source message.
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _AddRelationships)
         {
            _CloneResult.AddRelationships.Add((Eldelin.Msg.Metadata.PerformerRelationship)item.Clone());
         }
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _RemoveRelationships)
         {
            _CloneResult.RemoveRelationships.Add((Eldelin.Msg.Metadata.PerformerRelationship)item.Clone());
         }
         _CloneResult.ClearBaseRelatedUrls = this.ClearBaseRelatedUrls;
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _AddRelatedUrls)
         {
            _CloneResult.AddRelatedUrls.Add((Eldelin.Msg.Metadata.RelatedUrl)item.Clone());
         }
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _RemoveRelatedUrls)
         {
            _CloneResult.RemoveRelatedUrls.Add((Eldelin.Msg.Metadata.RelatedUrl)item.Clone());
         }
         _CloneResult.ClearBaseGenres = this.ClearBaseGenres;
         foreach (System.String item in _AddGenres)
         {
            _CloneResult.AddGenres.Add(item);
         }
         foreach (System.String item in _RemoveGenres)
         {
            _CloneResult.RemoveGenres.Add(item);
         }
         _CloneResult.ClearBaseAlsoKnownAs = this.ClearBaseAlsoKnownAs;
         foreach (System.String item in _AddAlsoKnownAs)
         {
            _CloneResult.AddAlsoKnownAs.Add(item);
         }
         foreach (System.String item in _RemoveAlsoKnownAs)
         {
            _CloneResult.RemoveAlsoKnownAs.Add(item);
         }
         // Unknown fields captured by SetField or MakeObjectField are carried into the copy
         // through the dynamic message's own Clone.
         if ((this._dynamicmessage != null))
         {
            _CloneResult._dynamicmessage = (Messaging.DynamicMessage)_dynamicmessage.Clone();
         }
         return _CloneResult;
      }

      /// <summary>
      /// Writes fields in a fixed order: PerformerId first, then each scalar or object only when it
      /// is set, each ClearBase flag just before its paired field, and every list as a
      /// BeginArray/EndArray pair. Dynamic fields are written last.
      /// </summary>
      public void Serialize(IMessageWriter writer)
      {
         // Written without a presence check, so a message whose PerformerId was never assigned
         // still writes the default value here. Validate is what catches the missing id.
         writer.WriteField("PerformerId", _PerformerId);
         if (_Timestamp.HasValue)
         {
            writer.WriteField("Timestamp", _Timestamp.Value);
         }
         if (_PerformerMapping.HasValue)
         {
            writer.WriteField("PerformerMapping", _PerformerMapping.Value);
         }
         if (_IsComposerInteresting.HasValue)
         {
            writer.WriteField("IsComposerInteresting", _IsComposerInteresting.Value);
         }
         if (_IsClassicalComposer.HasValue)
         {
            writer.WriteField("IsClassicalComposer", _IsClassicalComposer.Value);
         }
         if (_ClearBaseType.HasValue)
         {
            writer.WriteField("ClearBaseType", _ClearBaseType.Value);
         }
         if (_Type.HasValue)
         {
            // The enum is written as its member name, not its number. A member named
            // "Messaging_Unknown" is dropped, so it reads back as an unset Type.
            if (_Type.Value.ToString() != "Messaging_Unknown")
            {
                writer.WriteField("Type", _Type.Value.ToString());
            }
         }
         if (_Name != null)
         {
            writer.WriteField("Name", _Name);
         }
         if (_ClearBaseLastFirstName.HasValue)
         {
            writer.WriteField("ClearBaseLastFirstName", _ClearBaseLastFirstName.Value);
         }
         if (_LastFirstName != null)
         {
            writer.WriteField("LastFirstName", _LastFirstName);
         }
         if (_ClearBaseBirthPlace.HasValue)
         {
            writer.WriteField("ClearBaseBirthPlace", _ClearBaseBirthPlace.Value);
         }
         if (_BirthPlace != null)
         {
            writer.WriteField("BirthPlace", _BirthPlace);
         }
         if (_ClearBaseDeathPlace.HasValue)
         {
            writer.WriteField("ClearBaseDeathPlace", _ClearBaseDeathPlace.Value);
         }
         if (_DeathPlace != null)
         {
            writer.WriteField("DeathPlace", _DeathPlace);
         }
         if (_ClearBaseCountry.HasValue)
         {
            writer.WriteField("ClearBaseCountry", _ClearBaseCountry.Value);
         }
         if (_Country != null)
         {
            writer.WriteField("Country", _Country);
         }
         if (_ClearBaseBirthDate.HasValue)
         {
            writer.WriteField("ClearBaseBirthDate", _ClearBaseBirthDate.Value);
         }
         // Nested messages go through WriteObject, so the writer drives their own serialization,
         // unlike scalars, which go through WriteField.
         if (_BirthDate != null)
         {
            writer.WriteObject("BirthDate", _BirthDate);
         }
         if (_ClearBaseDeathDate.HasValue)
         {
            writer.WriteField("ClearBaseDeathDate", _ClearBaseDeathDate.Value);
         }
         if (_DeathDate != null)
         {
            writer.WriteObject("DeathDate", _DeathDate);
         }
         if (_ClearBaseBiography.HasValue)
         {
            writer.WriteField("ClearBaseBiography", _ClearBaseBiography.Value);
         }
         if (_Biography != null)
         {
            writer.WriteObject("Biography", _Biography);
         }
         if (_ClearBaseClassicalBiography.HasValue)
         {
            writer.WriteField("ClearBaseClassicalBiography", _ClearBaseClassicalBiography.Value);
         }
         if (_ClassicalBiography != null)
         {
            writer.WriteObject("ClassicalBiography", _ClassicalBiography);
         }
         if (_ClearBaseYearsActive.HasValue)
         {
            writer.WriteField("ClearBaseYearsActive", _ClearBaseYearsActive.Value);
         }
         if (_YearsActive != null)
         {
            writer.WriteObject("YearsActive", _YearsActive);
         }
         // Arrays are framed even when they are empty. An empty Tags list still produces a
         // BeginArray("Tags") immediately followed by EndArray("Tags").
         writer.BeginArray("Tags");
         foreach (System.String item in _Tags)
         {
            // Each element is written under the array's own name, which matches how SetField
            // appends one element per call with that same name.
            writer.WriteField("Tags", item);
         }
         writer.EndArray("Tags");
         if (_ClearBaseImageIds.HasValue)
         {
            writer.WriteField("ClearBaseImageIds", _ClearBaseImageIds.Value);
         }
         writer.BeginArray("AddImageIds");
         foreach (System.Int64 item in _AddImageIds)
         {
            writer.WriteField("AddImageIds", item);
         }
         writer.EndArray("AddImageIds");
         writer.BeginArray("RemoveImageIds");
         foreach (System.Int64 item in _RemoveImageIds)
         {
            writer.WriteField("RemoveImageIds", item);
         }
         writer.EndArray("RemoveImageIds");
         if (_ClearBaseMainImageId.HasValue)
         {
            writer.WriteField("ClearBaseMainImageId", _ClearBaseMainImageId.Value);
         }
         if (_MainImageId.HasValue)
         {
            writer.WriteField("MainImageId", _MainImageId.Value);
         }
         if (_ClearBaseRelationships.HasValue)
         {
            writer.WriteField("ClearBaseRelationships", _ClearBaseRelationships.Value);
         }
         writer.BeginArray("AddRelationships");
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _AddRelationships)
         {
            writer.WriteObject("AddRelationships", item);
         }
         writer.EndArray("AddRelationships");
         writer.BeginArray("RemoveRelationships");
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _RemoveRelationships)
         {
            writer.WriteObject("RemoveRelationships", item);
         }
         writer.EndArray("RemoveRelationships");
         if (_ClearBaseRelatedUrls.HasValue)
         {
            writer.WriteField("ClearBaseRelatedUrls", _ClearBaseRelatedUrls.Value);
         }
         writer.BeginArray("AddRelatedUrls");
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _AddRelatedUrls)
         {
            writer.WriteObject("AddRelatedUrls", item);
         }
         writer.EndArray("AddRelatedUrls");
         writer.BeginArray("RemoveRelatedUrls");
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _RemoveRelatedUrls)
         {
            writer.WriteObject("RemoveRelatedUrls", item);
         }
         writer.EndArray("RemoveRelatedUrls");
         if (_ClearBaseGenres.HasValue)
         {
            writer.WriteField("ClearBaseGenres", _ClearBaseGenres.Value);
         }
         writer.BeginArray("AddGenres");
         foreach (System.String item in _AddGenres)
         {
            writer.WriteField("AddGenres", item);
         }
         writer.EndArray("AddGenres");
         writer.BeginArray("RemoveGenres");
         foreach (System.String item in _RemoveGenres)
         {
            writer.WriteField("RemoveGenres", item);
         }
         writer.EndArray("RemoveGenres");
         if (_ClearBaseAlsoKnownAs.HasValue)
         {
            writer.WriteField("ClearBaseAlsoKnownAs", _ClearBaseAlsoKnownAs.Value);
         }
         writer.BeginArray("AddAlsoKnownAs");
         foreach (System.String item in _AddAlsoKnownAs)
         {
            writer.WriteField("AddAlsoKnownAs", item);
         }
         writer.EndArray("AddAlsoKnownAs");
         writer.BeginArray("RemoveAlsoKnownAs");
         foreach (System.String item in _RemoveAlsoKnownAs)
         {
            writer.WriteField("RemoveAlsoKnownAs", item);
         }
         writer.EndArray("RemoveAlsoKnownAs");
         // Fields that came in under unknown names are written after all known ones, so they are
         // not lost when the message is serialized again.
         if (_dynamicmessage != null)
         {
            _dynamicmessage.Serialize(writer);
         }
      }

      /// <summary>
      /// Creates the nested object for the named field and returns it so the caller can fill it in.
      /// For a single-object field the new object replaces any existing one; for a list field it is
      /// appended as a new element. Any other name is passed on to the dynamic message.
      /// </summary>
      public IMessage MakeObjectField(string name)
      {
         // A fresh object overwrites the current one, so a second call with "BirthDate" discards
         // whatever the first object held.
         if (name == "BirthDate")
         {
            this._BirthDate = new Eldelin.Msg.Common.DateTime();
            return _BirthDate;
         }
         if (name == "DeathDate")
         {
            this._DeathDate = new Eldelin.Msg.Common.DateTime();
            return _DeathDate;
         }
         if (name == "Biography")
         {
            this._Biography = new Eldelin.Msg.Metadata.Biography();
            return _Biography;
         }
         if (name == "ClassicalBiography")
         {
            this._ClassicalBiography = new Eldelin.Msg.Metadata.Biography();
            return _ClassicalBiography;
         }
         if (name == "YearsActive")
         {
            this._YearsActive = new Eldelin.Msg.Metadata.YearRange();
            return _YearsActive;
         }
         // Each call adds one empty element and returns it. Three calls with "AddRelationships"
         // leave three elements, each filled through the returned reference.
         if (name == "AddRelationships")
         {
            Eldelin.Msg.Metadata.PerformerRelationship value = new Eldelin.Msg.Metadata.PerformerRelationship();
            _AddRelationships.Add(value);
            return value;
         }
         if (name == "RemoveRelationships")
         {
            Eldelin.Msg.Metadata.PerformerRelationship value = new Eldelin.Msg.Metadata.PerformerRelationship();
            _RemoveRelationships.Add(value);
            return value;
         }
         if (name == "AddRelatedUrls")
         {
            Eldelin.Msg.Metadata.RelatedUrl value = new Eldelin.Msg.Metadata.RelatedUrl();
            _AddRelatedUrls.Add(value);
            return value;
         }
         if (name == "RemoveRelatedUrls")
         {
            Eldelin.Msg.Metadata.RelatedUrl value = new Eldelin.Msg.Metadata.RelatedUrl();
            _RemoveRelatedUrls.Add(value);
            return value;
         }
         // Names without a nested-object field, including scalar names like "Name", are handed to
         // the dynamic message, which is created here if it does not exist yet.
         if (_dynamicmessage == null)
         {
             _dynamicmessage = new Messaging.DynamicMessage();
         }
         return _dynamicmessage.MakeObjectField(name);
      }

      /// <summary>
      /// Checks that PerformerId was assigned, then validates each non-null nested object and each
      /// element of the four object lists, building a path from prefix for error messages. Scalar
      /// and string-list fields are not checked here.
      /// </summary>
      public void Validate(string prefix)
      {
         // Uses the setter's presence bit. With prefix "msg" and no PerformerId, this throws
         // FormatException with the message "Non-nullable field msg/PerformerId is missing".
         if ((_setFlag0 & 0x00000001) == 0)
         {
            throw new System.FormatException(String.Format("Non-nullable field {0}/PerformerId is missing", prefix));
         }
         // A null nested object is allowed and skipped. A non-null one gets a path such as prefix
         // + "/BirthDate".
         if (_BirthDate != null)
         {
            _BirthDate.Validate(prefix + "/BirthDate");
         }
         if (_DeathDate != null)
         {
            _DeathDate.Validate(prefix + "/DeathDate");
         }
         if (_Biography != null)
         {
            _Biography.Validate(prefix + "/Biography");
         }
         if (_ClassicalBiography != null)
         {
            _ClassicalBiography.Validate(prefix + "/ClassicalBiography");
         }
         if (_YearsActive != null)
         {
            _YearsActive.Validate(prefix + "/YearsActive");
         }
         // The index counts from zero for each list, so the Nth element's path is built from its
         // position in that list alone.
         int _Index = 0;
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _AddRelationships)
         {
            // The index goes between the prefix and the field name. With prefix "p", the second
            // relationship becomes "p[1]/AddRelationships".
            item.Validate(prefix + "[" + _Index + "]/AddRelationships");
            _Index++;
         }
         _Index = 0;
         foreach (Eldelin.Msg.Metadata.PerformerRelationship item in _RemoveRelationships)
         {
            item.Validate(prefix + "[" + _Index + "]/RemoveRelationships");
            _Index++;
         }
         _Index = 0;
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _AddRelatedUrls)
         {
            item.Validate(prefix + "[" + _Index + "]/AddRelatedUrls");
            _Index++;
         }
         _Index = 0;
         foreach (Eldelin.Msg.Metadata.RelatedUrl item in _RemoveRelatedUrls)
         {
            item.Validate(prefix + "[" + _Index + "]/RemoveRelatedUrls");
            _Index++;
         }
      }

      /// <summary>
      /// Returns the message to its freshly constructed state. Scalars and objects are nulled, the
      /// presence bit is zeroed, unknown fields are dropped, and every list is emptied.
      /// </summary>
      public void Clear()
      {
         _PerformerId = default(System.Sooid);
         // After this, Validate fails until PerformerId is assigned again through its setter.
         _setFlag0 = 0;
         // Dropping the reference discards all unknown fields. A later unknown name creates a new
         // dynamic message.
         _dynamicmessage = null;
         _Timestamp = null;
         _PerformerMapping = null;
         _IsComposerInteresting = null;
         _IsClassicalComposer = null;
         _ClearBaseType = null;
         _Type = null;
         _Name = null;
         _ClearBaseLastFirstName = null;
         _LastFirstName = null;
         _ClearBaseBirthPlace = null;
         _BirthPlace = null;
         _ClearBaseDeathPlace = null;
         _DeathPlace = null;
         _ClearBaseCountry = null;
         _Country = null;
         _ClearBaseBirthDate = null;
         _BirthDate = null;
         _ClearBaseDeathDate = null;
         _DeathDate = null;
         _ClearBaseBiography = null;
         _Biography = null;
         _ClearBaseClassicalBiography = null;
         _ClassicalBiography = null;
         _ClearBaseYearsActive = null;
         _YearsActive = null;
         // Lists are emptied in place rather than replaced, so a list reference obtained earlier
         // from a getter sees the emptied list.
         _Tags.Clear();
         _ClearBaseImageIds = null;
         _AddImageIds.Clear();
         _RemoveImageIds.Clear();
         _ClearBaseMainImageId = null;
         _MainImageId = null;
         _ClearBaseRelationships = null;
         _AddRelationships.Clear();
         _RemoveRelationships.Clear();
         _ClearBaseRelatedUrls = null;
         _AddRelatedUrls.Clear();
         _RemoveRelatedUrls.Clear();
         _ClearBaseGenres = null;
         _AddGenres.Clear();
         _RemoveGenres.Clear();
         _ClearBaseAlsoKnownAs = null;
         _AddAlsoKnownAs.Clear();
         _RemoveAlsoKnownAs.Clear();
      }

      /// <summary>
      /// Holds the instance returned by Empty. Its private constructor means the class itself is
      /// never instantiated; only its static field is used.
      /// </summary>
      internal class Singleton
      {
         private Singleton()
         {
         }

         /// <summary>
         /// Created when Singleton is first initialised, which happens no later than the first read
         /// of Empty. It is an ordinary mutable instance of the outer class.
         /// </summary>
         public static PerformerOverlay Instance = new PerformerOverlay();
      }
   }
}
