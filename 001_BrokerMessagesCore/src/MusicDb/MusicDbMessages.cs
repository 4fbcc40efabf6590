/*
 * Defines four message classes for a music database (TagItem, PlaylistFolder, PlaylistItem and
 * Playlist), each implementing IMessage and ICloneable over plain typed fields. A reader fills an
 * instance through SetField, and through MakeObjectField for nested objects. Serialize then hands
 * the fields to an IMessageWriter, Validate checks the required ones, Clone makes a copy and Clear
 * resets the instance for reuse. Any field name a class does not recognise goes into a lazily
 * created DynamicMessage, so it survives cloning and is written back out after the known fields.
 * Required value-type fields are tracked by bits in _setFlag0, which only the property setters
 * turn on.
 */
namespace MusicDb
{
	/// <summary>
	/// A tag entry whose required fields are Type and Timestamp; every other field is nullable, and
	/// null means absent.
	/// </summary>
	public class TagItem : global::Messaging.IMessage, System.ICloneable
	{
		/// <summary>
		/// Stays null until the first unrecognised field name or a MakeObjectField call; it is also
		/// passed by ref to EnumHelper.SetFieldParse, which may therefore assign it.
		/// </summary>
		global::Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Bit 1 records that Type was set and bit 2 that Timestamp was set; writing the backing
		/// fields directly, as Clear does, leaves these bits untouched.
		/// </summary>
		private uint _setFlag0;

		private MusicDb.TagItemType _Type;
		public MusicDb.TagItemType Type
		{
			get { return _Type; }
			// The bit is set even when the value equals the default, so assigning Album still
			// counts as present for Validate.
			set { _Type = value; _setFlag0 |= 1; }
		}

		/// <summary>
		/// Nullable fields carry no flag bit: null is the absent state, Serialize skips them and
		/// Validate never requires them.
		/// </summary>
		private bool? _IsDeleted;
		public bool? IsDeleted
		{
			get { return _IsDeleted; }
			set { _IsDeleted = value; }
		}

		private long _Timestamp;
		public long Timestamp
		{
			get { return _Timestamp; }
			set { _Timestamp = value; _setFlag0 |= 2; }
		}

		private bool? _IsUserTagItem;
		public bool? IsUserTagItem
		{
			get { return _IsUserTagItem; }
			set { _IsUserTagItem = value; }
		}

		private long? _TinyItemId;
		public long? TinyItemId
		{
			get { return _TinyItemId; }
			set { _TinyItemId = value; }
		}

		private System.Sooid? _ItemId;
		public System.Sooid? ItemId
		{
			get { return _ItemId; }
			set { _ItemId = value; }
		}

		private System.Guid? _StorageBackendId;
		public System.Guid? StorageBackendId
		{
			get { return _StorageBackendId; }
			set { _StorageBackendId = value; }
		}

		private System.Sooid? _FileKey;
		public System.Sooid? FileKey
		{
			get { return _FileKey; }
			set { _FileKey = value; }
		}

		private long? _TinyFileKey;
		public long? TinyFileKey
		{
			get { return _TinyFileKey; }
			set { _TinyFileKey = value; }
		}

		private string _Genre;
		public string Genre
		{
			get { return _Genre; }
			set { _Genre = value; }
		}

		/// <summary>
		/// Every call returns the same shared instance, created once by Singleton's static
		/// initialiser, so changes made to it are seen by every later caller of Empty.
		/// </summary>
		public static MusicDb.TagItem Empty
		{
			get
			{ 
				return Singleton.Instance;
			}
		}

		public string MessageTypeName { get { return GetType().FullName; } }

		public override string ToString()
		{
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}

		public void SetField(string name, object value)
		{
			// Switching on the first character limits the string comparisons to a few names; an
			// empty name throws IndexOutOfRangeException here and a null name throws
			// NullReferenceException.
			switch (name[0])
			{
				case 'T':
					// The enum value is parsed by EnumHelper rather than cast, and the result
					// still goes through the setter so that bit 1 is recorded.
					if (name == "Type") { var v = (MusicDb.TagItemType)Messaging.EnumHelper.SetFieldParse(name, typeof(MusicDb.TagItemType), value, ref _dynamicmessage); this.Type = v; return; }
					// Unboxing needs an exact boxed long, so a boxed int such as 5 throws
					// InvalidCastException instead of becoming 5L.
					if (name == "Timestamp") { var v = (long)value; this.Timestamp = v; return; }
					if (name == "TinyItemId") { var v = (long)value; this.TinyItemId = v; return; }
					if (name == "TinyFileKey") { var v = (long)value; this.TinyFileKey = v; return; }
					break;
				case 'I':
					if (name == "IsDeleted") { var v = (bool)value; this.IsDeleted = v; return; }
					if (name == "IsUserTagItem") { var v = (bool)value; this.IsUserTagItem = v; return; }
					if (name == "ItemId") { var v = (System.Sooid)value; this.ItemId = v; return; }
					break;
				case 'S':
					if (name == "StorageBackendId") { var v = (System.Guid)value; this.StorageBackendId = v; return; }
					break;
				case 'F':
					if (name == "FileKey") { var v = (System.Sooid)value; this.FileKey = v; return; }
					break;
				case 'G':
					if (name == "Genre") { var v = (string)value; this.Genre = v; return; }
					break;
			}
			// Names that miss every check land here, including names that share a first letter
			// with a known field: "Title" enters case 'T', matches nothing and breaks out to this
			// fallback.
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			_dynamicmessage.SetField(name, value);
		}

		/// <summary>
		/// Fields are copied through the setters, so the clone gets flag bits 1 and 2 even when the
		/// source never set Type or Timestamp, and the clone then passes Validate where the source
		/// would not.
		/// </summary>
		public object Clone()
		{
			var clone = new MusicDb.TagItem();
			clone.Type = this.Type;
			clone.IsDeleted = this.IsDeleted;
			clone.Timestamp = this.Timestamp;
			clone.IsUserTagItem = this.IsUserTagItem;
			clone.TinyItemId = this.TinyItemId;
			clone.ItemId = this.ItemId;
			clone.StorageBackendId = this.StorageBackendId;
			clone.FileKey = this.FileKey;
			clone.TinyFileKey = this.TinyFileKey;
			clone.Genre = this.Genre;
			if (this._dynamicmessage != null)
			{
				// The dynamic part is cloned rather than shared, so adding unknown fields to the
				// clone later does not affect the original.
				clone._dynamicmessage = (global::Messaging.DynamicMessage)this._dynamicmessage.Clone();
			}
			return clone;
		}

		public void Serialize(global::Messaging.IMessageWriter writer)
		{
			// Type is written as its enum name, and it is left out entirely when that name is
			// "Messaging_Unknown".
			if (_Type.ToString() != "Messaging_Unknown") { writer.WriteField("Type", _Type.ToString()); }
			if (_IsDeleted != null) { writer.WriteField("IsDeleted", _IsDeleted.Value); }
			// Timestamp is written without a presence check, so an instance whose Timestamp was
			// never set still writes 0.
			writer.WriteField("Timestamp", _Timestamp);
			if (_IsUserTagItem != null) { writer.WriteField("IsUserTagItem", _IsUserTagItem.Value); }
			if (_TinyItemId != null) { writer.WriteField("TinyItemId", _TinyItemId.Value); }
			if (_ItemId != null) { writer.WriteField("ItemId", _ItemId.Value); }
			if (_StorageBackendId != null) { writer.WriteField("StorageBackendId", _StorageBackendId.Value); }
			if (_FileKey != null) { writer.WriteField("FileKey", _FileKey.Value); }
			if (_TinyFileKey != null) { writer.WriteField("TinyFileKey", _TinyFileKey.Value); }
			if (_Genre != null) { writer.WriteField("Genre", _Genre); }
			// Unknown fields are written after all known ones, so a round trip keeps them in the
			// output, though not in their original position.
			if (this._dynamicmessage != null)
			{
				this._dynamicmessage.Serialize(writer);
			}
		}

		/// <summary>
		/// TagItem has no nested object fields of its own, so every name is delegated to the
		/// dynamic message.
		/// </summary>
		public global::Messaging.IMessage MakeObjectField(string name)
		{
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Checks run in a fixed order and the first missing field throws; with prefix "tags" and
		/// no Type set, the message reads "Non-nullable field tags/Type is missing".
		/// </summary>
		public void Validate(string prefix)
		{
			if ((_setFlag0 & 1) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix)); }
			if ((_setFlag0 & 2) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/Timestamp is missing", prefix)); }

		}

		/// <summary>
		/// Type is reset to Album rather than its default, and clearing the flags means Validate
		/// fails until Type and Timestamp are assigned again.
		/// </summary>
		public void Clear()
		{
			_Type = MusicDb.TagItemType.Album;
			_IsDeleted = default(bool?);
			_Timestamp = default(long);
			_IsUserTagItem = default(bool?);
			_TinyItemId = default(long?);
			_ItemId = default(System.Sooid?);
			_StorageBackendId = default(System.Guid?);
			_FileKey = default(System.Sooid?);
			_TinyFileKey = default(long?);
			_Genre = default(string);
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		/// <summary>
		/// Holds the shared instance returned by Empty; its private constructor means it is used
		/// only through the static Instance field.
		/// </summary>
		internal class Singleton
		{
			private Singleton()
			{
			}
			public static MusicDb.TagItem Instance = new MusicDb.TagItem();
		}
	}
	/// <summary>
	/// A folder entry whose required fields are PlaylistFolderId, PlaylistFolderType and
	/// ModificationTime (flag bits 1, 2 and 4) plus Name, which is required through a null check.
	/// </summary>
	public class PlaylistFolder : global::Messaging.IMessage, System.ICloneable
	{
		global::Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Bit 1 is PlaylistFolderId, bit 2 PlaylistFolderType and bit 4 ModificationTime.
		/// </summary>
		private uint _setFlag0;

		private System.Sooid _PlaylistFolderId;
		public System.Sooid PlaylistFolderId
		{
			get { return _PlaylistFolderId; }
			set { _PlaylistFolderId = value; _setFlag0 |= 1; }
		}

		/// <summary>
		/// Name has no flag bit; Validate treats null as missing, so an empty string passes.
		/// </summary>
		private string _Name;
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		private MusicDb.PlaylistFolderType _PlaylistFolderType;
		public MusicDb.PlaylistFolderType PlaylistFolderType
		{
			get { return _PlaylistFolderType; }
			set { _PlaylistFolderType = value; _setFlag0 |= 2; }
		}

		private System.Sooid? _ParentId;
		public System.Sooid? ParentId
		{
			get { return _ParentId; }
			set { _ParentId = value; }
		}

		private long _ModificationTime;
		public long ModificationTime
		{
			get { return _ModificationTime; }
			set { _ModificationTime = value; _setFlag0 |= 4; }
		}

		public static MusicDb.PlaylistFolder Empty
		{
			get
			{ 
				return Singleton.Instance;
			}
		}

		public string MessageTypeName { get { return GetType().FullName; } }

		public override string ToString()
		{
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}

		public void SetField(string name, object value)
		{
			// Three names share the letter 'P' and are tried in turn, so "ParentId" is only
			// reached after the first two comparisons fail.
			switch (name[0])
			{
				case 'P':
					if (name == "PlaylistFolderId") { var v = (System.Sooid)value; this.PlaylistFolderId = v; return; }
					if (name == "PlaylistFolderType") { var v = (MusicDb.PlaylistFolderType)Messaging.EnumHelper.SetFieldParse(name, typeof(MusicDb.PlaylistFolderType), value, ref _dynamicmessage); this.PlaylistFolderType = v; return; }
					// Unboxing to a non-nullable Sooid means a null value throws
					// NullReferenceException here, even though ParentId itself may be null.
					if (name == "ParentId") { var v = (System.Sooid)value; this.ParentId = v; return; }
					break;
				case 'N':
					if (name == "Name") { var v = (string)value; this.Name = v; return; }
					break;
				case 'M':
					if (name == "ModificationTime") { var v = (long)value; this.ModificationTime = v; return; }
					break;
			}
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			_dynamicmessage.SetField(name, value);
		}

		public object Clone()
		{
			var clone = new MusicDb.PlaylistFolder();
			clone.PlaylistFolderId = this.PlaylistFolderId;
			clone.Name = this.Name;
			clone.PlaylistFolderType = this.PlaylistFolderType;
			clone.ParentId = this.ParentId;
			clone.ModificationTime = this.ModificationTime;
			if (this._dynamicmessage != null)
			{
				clone._dynamicmessage = (global::Messaging.DynamicMessage)this._dynamicmessage.Clone();
			}
			return clone;
		}

		public void Serialize(global::Messaging.IMessageWriter writer)
		{
			// PlaylistFolderId and Name are written unconditionally, so Name goes to the writer
			// even when it is null.
			writer.WriteField("PlaylistFolderId", _PlaylistFolderId);
			writer.WriteField("Name", _Name);
			// As with the other enums, a type whose name is "Messaging_Unknown" is not written at
			// all.
			if (_PlaylistFolderType.ToString() != "Messaging_Unknown") { writer.WriteField("PlaylistFolderType", _PlaylistFolderType.ToString()); }
			if (_ParentId != null) { writer.WriteField("ParentId", _ParentId.Value); }
			writer.WriteField("ModificationTime", _ModificationTime);
			if (this._dynamicmessage != null)
			{
				this._dynamicmessage.Serialize(writer);
			}
		}

		public global::Messaging.IMessage MakeObjectField(string name)
		{
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Checks follow declaration order and the first missing field throws; Name is checked by
		/// value because strings carry no flag bit.
		/// </summary>
		public void Validate(string prefix)
		{
			if ((_setFlag0 & 1) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/PlaylistFolderId is missing", prefix)); }
			if (_Name == null) { throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix)); }
			if ((_setFlag0 & 2) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/PlaylistFolderType is missing", prefix)); }
			if ((_setFlag0 & 4) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/ModificationTime is missing", prefix)); }

		}

		public void Clear()
		{
			_PlaylistFolderId = default(System.Sooid);
			_Name = default(string);
			// The folder type is reset to Custom, not the enum default, while the flags are
			// cleared so the type still counts as missing.
			_PlaylistFolderType = MusicDb.PlaylistFolderType.Custom;
			_ParentId = default(System.Sooid?);
			_ModificationTime = default(long);
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton
		{
			private Singleton()
			{
			}
			public static MusicDb.PlaylistFolder Instance = new MusicDb.PlaylistFolder();
		}
	}
	/// <summary>
	/// A playlist entry whose only required field is PlaylistItemId; unlike in TagItem, FileKey
	/// here is a nullable long rather than a Sooid.
	/// </summary>
	public class PlaylistItem : global::Messaging.IMessage, System.ICloneable
	{
		global::Messaging.DynamicMessage _dynamicmessage;
		/// <summary>
		/// Only bit 1 is used, recording PlaylistItemId.
		/// </summary>
		private uint _setFlag0;

		private System.Sooid _PlaylistItemId;
		public System.Sooid PlaylistItemId
		{
			get { return _PlaylistItemId; }
			set { _PlaylistItemId = value; _setFlag0 |= 1; }
		}

		private System.Guid? _BrokerId;
		public System.Guid? BrokerId
		{
			get { return _BrokerId; }
			set { _BrokerId = value; }
		}

		private long? _TrackId;
		public long? TrackId
		{
			get { return _TrackId; }
			set { _TrackId = value; }
		}

		private System.Guid? _StorageBackendId;
		public System.Guid? StorageBackendId
		{
			get { return _StorageBackendId; }
			set { _StorageBackendId = value; }
		}

		private long? _FileKey;
		public long? FileKey
		{
			get { return _FileKey; }
			set { _FileKey = value; }
		}

		public static MusicDb.PlaylistItem Empty
		{
			get
			{ 
				return Singleton.Instance;
			}
		}

		public string MessageTypeName { get { return GetType().FullName; } }

		public override string ToString()
		{
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}

		public void SetField(string name, object value)
		{
			// Each first letter maps to exactly one known name, so any other spelling goes to the
			// dynamic message.
			switch (name[0])
			{
				case 'P':
					if (name == "PlaylistItemId") { var v = (System.Sooid)value; this.PlaylistItemId = v; return; }
					break;
				case 'B':
					if (name == "BrokerId") { var v = (System.Guid)value; this.BrokerId = v; return; }
					break;
				case 'T':
					if (name == "TrackId") { var v = (long)value; this.TrackId = v; return; }
					break;
				case 'S':
					if (name == "StorageBackendId") { var v = (System.Guid)value; this.StorageBackendId = v; return; }
					break;
				case 'F':
					// FileKey expects a boxed long here, whereas TagItem's FileKey expects a
					// Sooid; passing the other type throws InvalidCastException.
					if (name == "FileKey") { var v = (long)value; this.FileKey = v; return; }
					break;
			}
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			_dynamicmessage.SetField(name, value);
		}

		public object Clone()
		{
			var clone = new MusicDb.PlaylistItem();
			clone.PlaylistItemId = this.PlaylistItemId;
			clone.BrokerId = this.BrokerId;
			clone.TrackId = this.TrackId;
			clone.StorageBackendId = this.StorageBackendId;
			clone.FileKey = this.FileKey;
			if (this._dynamicmessage != null)
			{
				clone._dynamicmessage = (global::Messaging.DynamicMessage)this._dynamicmessage.Clone();
			}
			return clone;
		}

		public void Serialize(global::Messaging.IMessageWriter writer)
		{
			// PlaylistItemId is written even if it was never set, in which case the default Sooid
			// goes out; Validate is what catches that case.
			writer.WriteField("PlaylistItemId", _PlaylistItemId);
			if (_BrokerId != null) { writer.WriteField("BrokerId", _BrokerId.Value); }
			if (_TrackId != null) { writer.WriteField("TrackId", _TrackId.Value); }
			if (_StorageBackendId != null) { writer.WriteField("StorageBackendId", _StorageBackendId.Value); }
			if (_FileKey != null) { writer.WriteField("FileKey", _FileKey.Value); }
			if (this._dynamicmessage != null)
			{
				this._dynamicmessage.Serialize(writer);
			}
		}

		public global::Messaging.IMessage MakeObjectField(string name)
		{
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			return _dynamicmessage.MakeObjectField(name);
		}

		/// <summary>
		/// Playlist.Validate calls this for each item with an indexed prefix, so the path in the
		/// error message names the failing item.
		/// </summary>
		public void Validate(string prefix)
		{
			if ((_setFlag0 & 1) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/PlaylistItemId is missing", prefix)); }

		}

		public void Clear()
		{
			_PlaylistItemId = default(System.Sooid);
			_BrokerId = default(System.Guid?);
			_TrackId = default(long?);
			_StorageBackendId = default(System.Guid?);
			_FileKey = default(long?);
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton
		{
			private Singleton()
			{
			}
			public static MusicDb.PlaylistItem Instance = new MusicDb.PlaylistItem();
		}
	}
	/// <summary>
	/// The playlist message: PlaylistId, Type and Timestamp are flagged as bits 1, 2 and 4, and
	/// Name is checked for null. It also holds nested PlaylistItem objects, optional sync objects
	/// and two arrays, and Clone, Serialize and Validate descend into the nested objects.
	/// </summary>
	public class Playlist : global::Messaging.IMessage, System.ICloneable
	{
		global::Messaging.DynamicMessage _dynamicmessage;
		private uint _setFlag0;

		private System.Sooid _PlaylistId;
		public System.Sooid PlaylistId
		{
			get { return _PlaylistId; }
			set { _PlaylistId = value; _setFlag0 |= 1; }
		}

		private MusicDb.PlaylistType _Type;
		public MusicDb.PlaylistType Type
		{
			get { return _Type; }
			set { _Type = value; _setFlag0 |= 2; }
		}

		private string _Name;
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		private string _Description;
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private long? _CreateTimestamp;
		public long? CreateTimestamp
		{
			get { return _CreateTimestamp; }
			set { _CreateTimestamp = value; }
		}

		private long _Timestamp;
		public long Timestamp
		{
			get { return _Timestamp; }
			set { _Timestamp = value; _setFlag0 |= 4; }
		}

		private System.Sooid? _ProfileId;
		public System.Sooid? ProfileId
		{
			get { return _ProfileId; }
			set { _ProfileId = value; }
		}

		private bool? _IsReadOnly;
		public bool? IsReadOnly
		{
			get { return _IsReadOnly; }
			set { _IsReadOnly = value; }
		}

		private System.Guid? _StorageBackendId;
		public System.Guid? StorageBackendId
		{
			get { return _StorageBackendId; }
			set { _StorageBackendId = value; }
		}

		private long? _FileKey;
		public long? FileKey
		{
			get { return _FileKey; }
			set { _FileKey = value; }
		}

		private long? _ModificationTime;
		public long? ModificationTime
		{
			get { return _ModificationTime; }
			set { _ModificationTime = value; }
		}

		private long? _CreationTime;
		public long? CreationTime
		{
			get { return _CreationTime; }
			set { _CreationTime = value; }
		}

		private long? _UserModificationTime;
		public long? UserModificationTime
		{
			get { return _UserModificationTime; }
			set { _UserModificationTime = value; }
		}

		private System.Sooid? _PlaylistFolderId;
		public System.Sooid? PlaylistFolderId
		{
			get { return _PlaylistFolderId; }
			set { _PlaylistFolderId = value; }
		}

		/// <summary>
		/// Items is never null: the setter copies the given sequence into a new list, so later
		/// changes to the caller's collection are not seen, and assigning null throws
		/// ArgumentNullException from the List constructor.
		/// </summary>
		private System.Collections.Generic.List<MusicDb.PlaylistItem> _Items = new System.Collections.Generic.List<MusicDb.PlaylistItem>();
		public System.Collections.Generic.IList<MusicDb.PlaylistItem> Items
		{
			get { return _Items; }
			set { _Items = new System.Collections.Generic.List<MusicDb.PlaylistItem>(value); }
		}

		private MusicDb.PlaylistSyncData _SyncData;
		public MusicDb.PlaylistSyncData SyncData
		{
			get { return _SyncData; }
			set { _SyncData = value; }
		}

		private MusicDb.PlaylistSyncQueue _SyncQueue;
		public MusicDb.PlaylistSyncQueue SyncQueue
		{
			get { return _SyncQueue; }
			set { _SyncQueue = value; }
		}

		/// <summary>
		/// Both criteria arrays are stored by reference and are never copied, here or in Clone.
		/// </summary>
		private byte[] _AlbumCriteria;
		public byte[] AlbumCriteria
		{
			get { return _AlbumCriteria; }
			set { _AlbumCriteria = value; }
		}

		private byte[] _TrackCriteria;
		public byte[] TrackCriteria
		{
			get { return _TrackCriteria; }
			set { _TrackCriteria = value; }
		}

		/// <summary>
		/// Uses the same copy-on-set rule as Items; a null assignment throws.
		/// </summary>
		private System.Collections.Generic.List<long> _SeenImprovementIds = new System.Collections.Generic.List<long>();
		public System.Collections.Generic.IList<long> SeenImprovementIds
		{
			get { return _SeenImprovementIds; }
			set { _SeenImprovementIds = new System.Collections.Generic.List<long>(value); }
		}

		public static MusicDb.Playlist Empty
		{
			get
			{ 
				return Singleton.Instance;
			}
		}

		public string MessageTypeName { get { return GetType().FullName; } }

		public override string ToString()
		{
			return Messaging.StringMessageWriter.MessageToStringForLog(this);
		}

		/// <summary>
		/// Repeated fields arrive as one call per element and are appended, so three "Items" calls
		/// give three entries in call order.
		/// </summary>
		public void SetField(string name, object value)
		{
			switch (name[0])
			{
				case 'P':
					if (name == "PlaylistId") { var v = (System.Sooid)value; this.PlaylistId = v; return; }
					if (name == "ProfileId") { var v = (System.Sooid)value; this.ProfileId = v; return; }
					if (name == "PlaylistFolderId") { var v = (System.Sooid)value; this.PlaylistFolderId = v; return; }
					break;
				case 'T':
					// Type goes through EnumHelper like the other enum fields and then the setter,
					// which records bit 2.
					if (name == "Type") { var v = (MusicDb.PlaylistType)Messaging.EnumHelper.SetFieldParse(name, typeof(MusicDb.PlaylistType), value, ref _dynamicmessage); this.Type = v; return; }
					if (name == "Timestamp") { var v = (long)value; this.Timestamp = v; return; }
					if (name == "TrackCriteria") { var v = (byte[])value; this.TrackCriteria = v; return; }
					break;
				case 'N':
					if (name == "Name") { var v = (string)value; this.Name = v; return; }
					break;
				case 'D':
					if (name == "Description") { var v = (string)value; this.Description = v; return; }
					break;
				case 'C':
					if (name == "CreateTimestamp") { var v = (long)value; this.CreateTimestamp = v; return; }
					if (name == "CreationTime") { var v = (long)value; this.CreationTime = v; return; }
					break;
				case 'I':
					if (name == "IsReadOnly") { var v = (bool)value; this.IsReadOnly = v; return; }
					// The item is added to the list directly, with no clone, so the caller's
					// object becomes the list element.
					if (name == "Items") { var v = (MusicDb.PlaylistItem)value; this._Items.Add(v); return; }
					break;
				case 'S':
					if (name == "StorageBackendId") { var v = (System.Guid)value; this.StorageBackendId = v; return; }
					if (name == "SyncData") { var v = (MusicDb.PlaylistSyncData)value; this.SyncData = v; return; }
					if (name == "SyncQueue") { var v = (MusicDb.PlaylistSyncQueue)value; this.SyncQueue = v; return; }
					// Each call appends one id, and duplicates are kept.
					if (name == "SeenImprovementIds") { var v = (long)value; this._SeenImprovementIds.Add(v); return; }
					break;
				case 'F':
					if (name == "FileKey") { var v = (long)value; this.FileKey = v; return; }
					break;
				case 'M':
					if (name == "ModificationTime") { var v = (long)value; this.ModificationTime = v; return; }
					break;
				case 'U':
					if (name == "UserModificationTime") { var v = (long)value; this.UserModificationTime = v; return; }
					break;
				case 'A':
					if (name == "AlbumCriteria") { var v = (byte[])value; this.AlbumCriteria = v; return; }
					break;
			}
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			_dynamicmessage.SetField(name, value);
		}

		public object Clone()
		{
			var clone = new MusicDb.Playlist();
			clone.PlaylistId = this.PlaylistId;
			clone.Type = this.Type;
			clone.Name = this.Name;
			clone.Description = this.Description;
			clone.CreateTimestamp = this.CreateTimestamp;
			clone.Timestamp = this.Timestamp;
			clone.ProfileId = this.ProfileId;
			clone.IsReadOnly = this.IsReadOnly;
			clone.StorageBackendId = this.StorageBackendId;
			clone.FileKey = this.FileKey;
			clone.ModificationTime = this.ModificationTime;
			clone.CreationTime = this.CreationTime;
			clone.UserModificationTime = this.UserModificationTime;
			clone.PlaylistFolderId = this.PlaylistFolderId;
			// Each item is cloned through PlaylistItem.Clone, so the copies do not share item
			// objects with the original.
			foreach (var item in _Items)
			{
				clone.Items.Add((MusicDb.PlaylistItem)item.Clone());
			}
			// The sync objects are cloned only when present, so a null stays null in the copy.
			if (this._SyncData != null)
			{
				clone.SyncData = (MusicDb.PlaylistSyncData)this.SyncData.Clone();
			}
			if (this._SyncQueue != null)
			{
				clone.SyncQueue = (MusicDb.PlaylistSyncQueue)this.SyncQueue.Clone();
			}
			foreach (var item in _SeenImprovementIds)
			{
				clone.SeenImprovementIds.Add(item);
			}
			// The same array instances end up in both objects, so changing a byte in one shows in
			// the other.
			clone.AlbumCriteria = this.AlbumCriteria;
			clone.TrackCriteria = this.TrackCriteria;
			if (this._dynamicmessage != null)
			{
				clone._dynamicmessage = (global::Messaging.DynamicMessage)this._dynamicmessage.Clone();
			}
			return clone;
		}

		public void Serialize(global::Messaging.IMessageWriter writer)
		{
			writer.WriteField("PlaylistId", _PlaylistId);
			if (_Type.ToString() != "Messaging_Unknown") { writer.WriteField("Type", _Type.ToString()); }
			writer.WriteField("Name", _Name);
			if (_Description != null) { writer.WriteField("Description", _Description); }
			if (_CreateTimestamp != null) { writer.WriteField("CreateTimestamp", _CreateTimestamp.Value); }
			writer.WriteField("Timestamp", _Timestamp);
			if (_ProfileId != null) { writer.WriteField("ProfileId", _ProfileId.Value); }
			if (_IsReadOnly != null) { writer.WriteField("IsReadOnly", _IsReadOnly.Value); }
			if (_StorageBackendId != null) { writer.WriteField("StorageBackendId", _StorageBackendId.Value); }
			if (_FileKey != null) { writer.WriteField("FileKey", _FileKey.Value); }
			if (_ModificationTime != null) { writer.WriteField("ModificationTime", _ModificationTime.Value); }
			if (_CreationTime != null) { writer.WriteField("CreationTime", _CreationTime.Value); }
			if (_UserModificationTime != null) { writer.WriteField("UserModificationTime", _UserModificationTime.Value); }
			if (_PlaylistFolderId != null) { writer.WriteField("PlaylistFolderId", _PlaylistFolderId.Value); }
			// Both arrays are wrapped in BeginArray and EndArray even when empty, so an empty list
			// still writes an empty array.
			writer.BeginArray("Items");
			foreach (var item in _Items)
			{
				writer.WriteObject("Items", item);
			}
			writer.EndArray("Items");
			// Nested objects are handed to WriteObject, which serialises them; null ones are
			// skipped.
			if (_SyncData != null) { writer.WriteObject("SyncData", _SyncData); }
			if (_SyncQueue != null) { writer.WriteObject("SyncQueue", _SyncQueue); }
			writer.BeginArray("SeenImprovementIds");
			foreach (var item in _SeenImprovementIds)
			{
				writer.WriteField("SeenImprovementIds", item);
			}
			writer.EndArray("SeenImprovementIds");
			if (_AlbumCriteria != null) { writer.WriteField("AlbumCriteria", _AlbumCriteria); }
			if (_TrackCriteria != null) { writer.WriteField("TrackCriteria", _TrackCriteria); }
			if (this._dynamicmessage != null)
			{
				this._dynamicmessage.Serialize(writer);
			}
		}

		/// <summary>
		/// Creates an empty nested object, attaches it and returns it for the reader to fill.
		/// "Items" appends a new element on each call, while "SyncData" and "SyncQueue" replace any
		/// existing object.
		/// </summary>
		public global::Messaging.IMessage MakeObjectField(string name)
		{
			switch (name)
			{
				case "Items":
					{
						var v = new MusicDb.PlaylistItem(); _Items.Add(v); return v;
					}
				case "SyncData":
					{
						_SyncData = new MusicDb.PlaylistSyncData(); return _SyncData;
					}
				case "SyncQueue":
					{
						_SyncQueue = new MusicDb.PlaylistSyncQueue(); return _SyncQueue;
					}
			}
			if (_dynamicmessage == null) { _dynamicmessage = new global::Messaging.DynamicMessage(); }
			return _dynamicmessage.MakeObjectField(name);
		}

		public void Validate(string prefix)
		{
			if ((_setFlag0 & 1) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/PlaylistId is missing", prefix)); }
			if ((_setFlag0 & 2) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/Type is missing", prefix)); }
			if (_Name == null) { throw new System.FormatException(string.Format("Non-nullable field {0}/Name is missing", prefix)); }
			if ((_setFlag0 & 4) == 0) { throw new System.FormatException(string.Format("Non-nullable field {0}/Timestamp is missing", prefix)); }
			// Counts the items so that each failing item is named by its position in the error
			// path.
			int unusedClashingIndex0 = 0;
			foreach (var item in this.Items)
			{
				// With prefix "p", the second item gets "p[1]/Items", so a missing id there reads
				// "Non-nullable field p[1]/Items/PlaylistItemId is missing".
				item.Validate(prefix + "[" + unusedClashingIndex0.ToString() + "]/Items");
				unusedClashingIndex0++;
			}
			// Sync objects are validated only when present, each under its own path segment.
			if (this._SyncData != null) { this.SyncData.Validate(prefix + "/SyncData"); }
			if (this._SyncQueue != null) { this.SyncQueue.Validate(prefix + "/SyncQueue"); }

		}

		public void Clear()
		{
			_PlaylistId = default(System.Sooid);
			// Type is reset to Eldelin, not the enum default, and clearing the flags still makes
			// it count as missing.
			_Type = MusicDb.PlaylistType.Eldelin;
			_Name = default(string);
			_Description = default(string);
			_CreateTimestamp = default(long?);
			_Timestamp = default(long);
			_ProfileId = default(System.Sooid?);
			_IsReadOnly = default(bool?);
			_StorageBackendId = default(System.Guid?);
			_FileKey = default(long?);
			_ModificationTime = default(long?);
			_CreationTime = default(long?);
			_UserModificationTime = default(long?);
			_PlaylistFolderId = default(System.Sooid?);
			// The lists are emptied in place and keep their instances, so an IList obtained
			// earlier from Items or SeenImprovementIds also becomes empty.
			_Items.Clear();
			_SyncData = default(MusicDb.PlaylistSyncData);
			_SyncQueue = default(MusicDb.PlaylistSyncQueue);
			_SeenImprovementIds.Clear();
			_AlbumCriteria = default(byte[]);
			_TrackCriteria = default(byte[]);
			_setFlag0 = 0;
			_dynamicmessage = null;
		}

		internal class Singleton
		{
			private Singleton()
			{
			}
			public static MusicDb.Playlist Instance = new MusicDb.Playlist();
		}
	}

}
