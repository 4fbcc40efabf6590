/*
 * Holds one collection record: a Sooid id, optional broker and profile ids, update and creation
 * timestamps, a name, an optional image id and description, deleted and migrated flags, and a list
 * of TagItem entries. A reader fills it either with SetField, for scalar values and whole
 * TagItems, or with MakeObjectField, which adds an empty TagItem to Items and returns it to be
 * filled. Validate then checks the required fields, using bits of _setFlag0 for the three
 * value-type ones, and recurses into each item with an indexed prefix. Clone copies items by
 * cloning each TagItem, and Clear resets every field and flag.
 */
using System;
using System.Collections.Generic;
using Messaging;

namespace MusicDb;

public class Collection : IMessage, System.ICloneable
{
   public Collection()
   {
   }
   /// <summary>
   /// Returns the shared Singleton.Instance object, not a new collection.
   /// </summary>
   public static MusicDb.Collection Empty
   {
      get
      {
         return Collection.Singleton.Instance;
      }
   }

   public string MessageTypeName
   {
      get
      {
         return this.GetType().FullName;
      }
   }

   /// <summary>
   /// Bit 1 marks CollectionId, bit 2 marks Timestamp and bit 4 marks CreateTimestamp as assigned.
   /// After setting only CollectionId and Timestamp it holds 3, and 3 &amp; 4 is 0, so Validate
   /// reports CreateTimestamp as missing.
   /// </summary>
   private uint _setFlag0;
   public System.Sooid CollectionId
   {
      get
      {
         return _CollectionId;
      }
      set
      {
         _CollectionId = value;
         _setFlag0 |= 1;
      }
   }
   private System.Sooid _CollectionId;

   public System.Guid? BrokerId
   {
      get
      {
         return _BrokerId;
      }
      set
      {
         _BrokerId = value;
      }
   }
   private System.Guid? _BrokerId;

   public System.Sooid? ProfileId
   {
      get
      {
         return _ProfileId;
      }
      set
      {
         _ProfileId = value;
      }
   }
   private System.Sooid? _ProfileId;

   public long Timestamp
   {
      get
      {
         return _Timestamp;
      }
      set
      {
         _Timestamp = value;
         _setFlag0 |= 2;
      }
   }
   private long _Timestamp;

   public long CreateTimestamp
   {
      get
      {
         return _CreateTimestamp;
      }
      set
      {
         _CreateTimestamp = value;
         _setFlag0 |= 4;
      }
   }
   private long _CreateTimestamp;

   public bool? IsDeleted
   {
      get
      {
         return _IsDeleted;
      }
      set
      {
         _IsDeleted = value;
      }
   }
   private bool? _IsDeleted;

   public string Name
   {
      get
      {
         return _Name;
      }
      set
      {
         _Name = value;
      }
   }
   private string _Name;

   public long? ImageId
   {
      get
      {
         return _ImageId;
      }
      set
      {
         _ImageId = value;
      }
   }
   private long? _ImageId;

   public string Description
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
   private string _Description;

   /// <summary>
   /// The getter returns the stored list itself. The setter copies the given references into a new
   /// List, so the TagItem objects are still shared with the source.
   /// </summary>
   public System.Collections.Generic.IList<MusicDb.TagItem> Items
   {
      get
      {
         return _Items;
      }
      set
      {
         _Items = new System.Collections.Generic.List<MusicDb.TagItem>(value);
      }
   }
   private System.Collections.Generic.List<MusicDb.TagItem> _Items = new System.Collections.Generic.List<MusicDb.TagItem>();

   public bool? WasMigrated
   {
      get
      {
         return _WasMigrated;
      }
      set
      {
         _WasMigrated = value;
      }
   }
   private bool? _WasMigrated;

   public override string ToString()
   {
      return Messaging.StringMessageWriter.MessageToStringForLog(this);
   }

   public void SetField(string name, object value)
   {
      // Names are grouped by their first letter. 'I' covers IsDeleted, ImageId and Items, and a
      // name like "Icon" fails all three checks and falls to default.
      switch (name[0])
      {
      case 'C':
         if (name == "CollectionId")
         {
            var v = (System.Sooid) value;
            this.CollectionId = v;
            break;
         }
         if (name == "CreateTimestamp")
         {
            var v = (long) value;
            this.CreateTimestamp = v;
            break;
         }
         goto default;
      case 'B':
         if (name == "BrokerId")
         {
            var v = (System.Guid) value;
            this.BrokerId = v;
            break;
         }
         goto default;
      case 'P':
         if (name == "ProfileId")
         {
            var v = (System.Sooid) value;
            this.ProfileId = v;
            break;
         }
         goto default;
      case 'T':
         if (name == "Timestamp")
         {
            var v = (long) value;
            this.Timestamp = v;
            break;
         }
         goto default;
      case 'I':
         if (name == "IsDeleted")
         {
            // The value must be a boxed bool. It is stored as a nullable bool, so afterwards
            // IsDeleted.HasValue is true.
            var v = (bool) value;
            this.IsDeleted = v;
            break;
         }
         if (name == "ImageId")
         {
            var v = (long) value;
            this.ImageId = v;
            break;
         }
         if (name == "Items")
         {
            // Appends the given TagItem object itself, not a copy, and each call adds exactly one
            // element.
            var v = (MusicDb.TagItem) value;
            this._Items.Add(v);
            break;
         }
         goto default;
      case 'N':
         if (name == "Name")
         {
            var v = (string) value;
            this.Name = v;
            break;
         }
         goto default;
      case 'D':
         if (name == "Description")
         {
            var v = (string) value;
            this.Description = v;
            break;
         }
         goto default;
      case 'W':
         if (name == "WasMigrated")
         {
            var v = (bool) value;
            this.WasMigrated = v;
            break;
         }
         goto default;
      default:
         if (this._dynamicmessage == null)
            this._dynamicmessage = new Messaging.DynamicMessage();
         this._dynamicmessage.SetField(name, value);
         break;
      }
   }

   public object Clone()
   {
      var m = new MusicDb.Collection();
      m.CollectionId = this.CollectionId;
      m.BrokerId = this.BrokerId;
      m.ProfileId = this.ProfileId;
      m.Timestamp = this.Timestamp;
      m.CreateTimestamp = this.CreateTimestamp;
      m.IsDeleted = this.IsDeleted;
      m.Name = this.Name;
      m.ImageId = this.ImageId;
      m.Description = this.Description;
      m.WasMigrated = this.WasMigrated;
      // Each TagItem is cloned, so editing an item in the copy does not change this message's
      // items.
      using (var it = this._Items.GetEnumerator())
         while (it.MoveNext())
            m.Items.Add((MusicDb.TagItem) it.Current.Clone());

      if (this._dynamicmessage != null)
         m._dynamicmessage = (Messaging.DynamicMessage) this._dynamicmessage.Clone();
      return m;
   }

   public void Serialize(Messaging.IMessageWriter writer)
   {
      // CollectionId, Timestamp, CreateTimestamp and Name are written every time. The other
      // scalars are written only when they hold a value, and Description only when it is not null.
      writer.WriteField("CollectionId", this._CollectionId);
      if (this._BrokerId.HasValue)
         writer.WriteField("BrokerId", this._BrokerId.Value);
      if (this._ProfileId.HasValue)
         writer.WriteField("ProfileId", this._ProfileId.Value);
      writer.WriteField("Timestamp", this._Timestamp);
      writer.WriteField("CreateTimestamp", this._CreateTimestamp);
      if (this._IsDeleted.HasValue)
         writer.WriteField("IsDeleted", this._IsDeleted.Value);
      writer.WriteField("Name", this._Name);
      if (this._ImageId.HasValue)
         writer.WriteField("ImageId", this._ImageId.Value);
      if (this._Description != null)
         writer.WriteField("Description", this._Description);
      if (this._WasMigrated.HasValue)
         writer.WriteField("WasMigrated", this._WasMigrated.Value);
      
      // Items come after all scalar fields, and each one is written as a nested object through
      // WriteObject. The dynamic fields follow last.
      writer.BeginArray("Items");
      using (var it = this._Items.GetEnumerator())
         while (it.MoveNext())
            writer.WriteObject("Items", it.Current);
      writer.EndArray("Items");
      if (this._dynamicmessage != null)
         this._dynamicmessage.Serialize(writer);
   }

   public Messaging.IMessage MakeObjectField(string name)
   {
      // Items is the only name that gets its own object. The new TagItem is added to the list
      // before it is returned, so it stays in Items even if the caller never fills it.
      switch (name)
      {
      case "Items":
      {
         var tmp = new MusicDb.TagItem();
         this._Items.Add(tmp);
         return tmp;
      }
      default:
         if (this._dynamicmessage == null)
            this._dynamicmessage = new Messaging.DynamicMessage();
         return this._dynamicmessage.MakeObjectField(name);
      }
   }

   public void Validate(string prefix)
   {
      // The three flag checks run first and the Name check runs after them. The first missing
      // field throws.
      if ((this._setFlag0 & 1) == 0)
         throw new System.FormatException(string.Format("Non-nullable field {0}/CollectionId is missing", prefix));
      if ((this._setFlag0 & 2) == 0)
         throw new System.FormatException(string.Format("Non-nullable field {0}/Timestamp is missing", prefix));
      if ((this._setFlag0 & 4) == 0)
         throw new System.FormatException(string.Format("Non-nullable field {0}/CreateTimestamp is missing", prefix));
      if (this._Name == null)
         throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix));
      
      int _idx = 0;
      using (var it = this._Items.GetEnumerator())
         while (it.MoveNext())
         {
            // Each item's path is the prefix, then the bracketed index, then /Items. With prefix
            // "c", the second item is validated under "c[1]/Items", and a failing item throws out
            // of this loop.
            it.Current.Validate(prefix + "[" + _idx.ToString() + "]/Items");
            ++_idx;
         }
   }

   public void Clear()
   {
      this._CollectionId = new System.Sooid();
      // These nullables become empty, that is null, as on a fresh instance, while _Items is
      // cleared in place.
      this._BrokerId = new System.Guid?();
      this._ProfileId = new System.Sooid?();
      this._Timestamp = 0L;
      this._CreateTimestamp = 0L;
      this._IsDeleted = new bool?();
      this._Name = null;
      this._ImageId = new long?();
      this._Description = null;
      this._Items.Clear();
      this._WasMigrated = new bool?();
      this._setFlag0 = 0;
      this._dynamicmessage = null;
   }

   Messaging.DynamicMessage _dynamicmessage;

   internal class Singleton
   {
      private Singleton()
      {
      }

      public static MusicDb.Collection Instance = new MusicDb.Collection();
   }
}
